/*
 * Turns device reports into speech-engine actions: Start spawns one thread per instance, and each
 * thread runs EventLoop on that instance's device. The engine, the mic-button object and the
 * voice-command database are static, so every instance shares them. The first thread to call
 * Initialize sets them up, and no thread tries again. EventLoop finds the interface that follows
 * the vendor interface and reads it in a loop. Each 9-byte report whose second byte is 1 or 2
 * becomes an 8-byte ExecSpeechAction, which ProcessExecSpeechAction turns into a mimicked
 * recognition or a mic-state change.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using DNSTools;
using System.Windows.Forms;
using Selnotor.SelriNo.Configuration;
using Selnotor.Bdk.VendorInterface;
using Selnotor.Bdk.Utils;
using System.Reflection;
using Selnotor.Log;
using Brabevia.SharpHid;

namespace Selnotor.SelriNo.Utils
{
    class VoiceCommandEngine
    {
        /// <summary>
        /// Sets up the shared flags and lock object before any instance exists, so that Initialize
        /// can always lock on _sync_.
        /// </summary>
        static VoiceCommandEngine()
        {
            _DgnEngineInitialized = false;
            _TriedToInitialize = false;
            _sync_ = new object();
            // Threads made by Start are foreground threads by default. Ending the process at
            // application exit stops polling loops that would otherwise keep it alive.
            Application.ApplicationExit += new EventHandler(Application_ApplicationExit);
        }

        public VoiceCommandEngine(DeviceManager manager)
        {
            // On other platforms DeviceManager stays null. Start returns early in the same case,
            // so EventLoop never touches the null value.
            if (ExecutingPlatform.Platform != Brabevia.SharpHid.Platform.Windows) return;
            this.DeviceManager = manager;
        }

        private DeviceManager DeviceManager { get; set; }

        static List<Thread> Threads { get; set; }

        static VoiceCommandDatabaseManager VoiceCommandDbManager { get; set; }

        static DgnEngineControlClass DgnEngine { get; set; }

        static DgnMicBtnClass DgnMicBtn { get; set; }

        static bool _DgnEngineInitialized ;
        static bool _TriedToInitialize;

        static object _sync_;

        static void Initialize()
        {
            // Several device threads can reach Initialize at the same moment. The lock lets only
            // the first one build the shared objects, and the others wait and then see the flag.
            lock (_sync_)
            {
                if (_TriedToInitialize)
                    return;
                // The flag is set before the attempt, so a failure is not retried. Later callers
                // return here and find _DgnEngineInitialized still false.
                _TriedToInitialize = true;
                try
                {
                    // Whenever the command database changes, the handler replaces the shared
                    // manager, so lookups in ProcessExecSpeechAction use the new data.
                    VoiceCommandDatabaseManager.VoiceCommandDatabaseChanged += new VoiceCommandDatabaseChangedHandler(LoadVoiceCmdDbMgr);

                    LoadVoiceCmdDbMgr();

                    Logger.Log("trying to load DgnEngineControlClass...");
                    DgnEngine = new DgnEngineControlClass();
                    Logger.Log("DgnEngineControlClass created, trying to register it...");
                    DgnEngine.Register(Missing.Value);
                    Logger.Log("DgnEngineControlClass registered");

                    Logger.Log("trying to load DgnMicBtnClass...");
                    DgnMicBtn = new DgnMicBtnClass();
                    Logger.Log("DgnMicBtnClass created, trying to register it...");
                    DgnMicBtn.Register(Missing.Value);
                    Logger.Log("DgnMicBtnClass registered");


                    // This is reached only if both objects were created and registered without
                    // throwing. Any exception skips it and leaves every device thread unable to
                    // proceed.
                    _DgnEngineInitialized = true;
                }
                catch
                {
                    Logger.Log("Failed to load DgnEngineControlClass");
                }
            }
        }

        static void LoadVoiceCmdDbMgr()
        {
            Logger.Log("Loading VoiceCommandDatabaseManager...");
            VoiceCommandDbManager = new VoiceCommandDatabaseManager();
            Logger.Log("Loaded VoiceCommandDatabaseManager...");
        }

        public void Start()
        {
            if (ExecutingPlatform.Platform != Brabevia.SharpHid.Platform.Windows) return;

            Logger.Log("Creating ThreadStart...");
            var ts = new ThreadStart(this.EventLoop);
            Logger.Log("Creating Thread...");
            var t = new Thread(ts);
            Logger.Log("Running Thread...");
            // Each call starts a separate thread, so calling Start twice polls the same device
            // twice.
            t.Start();
        }

        static void Application_ApplicationExit(object sender, EventArgs e)
        {
            Environment.Exit(0);
        }

        void EventLoop()
        {
            Logger.Log("Started event loop for device \"{0}\"", this.DeviceManager.DeviceConfiguration.Name);

            Initialize();

            // This is checked after Initialize returns, which also covers threads that arrived
            // after a failed first attempt.
            if (!_DgnEngineInitialized)
            {
                Logger.Log("Dragon didn't initialize correctly, suspending thread.");
                return;
            }

            // Find the Joystick interface for this device. We know
            // it is the following HID interface to the normally
            // inactive Vendor interface.
            WinHidInterface joystickIf = null;
            var ifaces = (WinHidInterface[])DeviceManager.BuddyDevice.IHidDevice.Interfaces;
            for (int index = 0; index < ifaces.Length; index++)
            {
                // The bounds check skips a vendor interface that is the last entry, which leaves
                // joystickIf null.
                if (ifaces[index].isVendorInterface() && index + 1 < ifaces.Length)
                {
                    joystickIf = ifaces[index + 1];
                    break;
                }
            }

            if (joystickIf == null)
            {
                Logger.Log("Didn't find joystick interface for device \"{0}\"", DeviceManager.DeviceConfiguration.Name);
                return;
            }
            else
            {
                Logger.Log("Found joystick interface for device \"{0}\", starting event polling", DeviceManager.DeviceConfiguration.Name);
            }

            // The interface is opened before the loop because read is called on it repeatedly.
            joystickIf.openSync();

            while (true)
            {
                byte[] data = joystickIf.read();
                // A null read and an empty read both end the thread, without processing any
                // further data.
                if (data == null) break;

                if (data.Length == 0)
                {
                    // If we get something of zero length, it is time to end
                    return;
                }

                // Check if the data source is the joystick report or the vendor report
                if (data.Length == 9 &&
                    (data[1] == 0x01 || data[1] == 0x02))
                {
                    // The leading byte is dropped and the next 8 bytes are deserialized, e.g.
                    // data[1..8] become actionBytes[0..7].
                    var actionBytes = new byte[8];
                    Array.Copy(data, 1, actionBytes, 0, actionBytes.Length);

                    var action = BinarySerializer.FromByteArray<ExecSpeechAction>(actionBytes);

                    ProcessExecSpeechAction(action);
                }
            }
        }

        void ProcessExecSpeechAction(ExecSpeechAction action)
        {
            switch (action.SpeechCommand)
            {
                case SpeechVoiceCommand.AT_SPEECH_VOICE_CMD:
                    // SpeechData is used as the id of a stored voice command.
                    var voiceCommand = VoiceCommandDbManager.GetForId(action.SpeechData);

                    try
                    {
                        Logger.Log("Trying to mimic recognition");
                        // The command's text, not its id, is handed to the engine. A failure here
                        // is logged, and the polling loop keeps running.
                        DgnEngine.RecognitionMimic(voiceCommand.Text, 1);
                        Logger.Log("Successfully mimiced recognition");
                    }
                    catch
                    {
                        Logger.Log("Failed to mimic recognition");
                    }
                    break;
                case SpeechVoiceCommand.AT_SPEECH_MIC_CMD:

                    // The table maps the device's mic codes to engine states. It is rebuilt for
                    // every mic report.
                    var micStates = new Dictionary<int, DgnMicStateConstants>();

                    micStates.Add((int)SpeechMicCMDData.AT_SPEECH_MICON, DgnMicStateConstants.dgnmsOn);
                    micStates.Add((int)SpeechMicCMDData.AT_SPEECH_MICOFF, DgnMicStateConstants.dgnmsOff);
                    micStates.Add((int)SpeechMicCMDData.AT_SPEECH_SLEEPING, DgnMicStateConstants.dgnmsSleeping);

                    try
                    {
                        Logger.Log("Trying to change mic status");
                        // A SpeechData value with no entry in the table throws
                        // KeyNotFoundException. The catch below logs it, and the mic state is left
                        // unchanged.
                        DgnMicBtn.MicState = micStates[action.SpeechData];
                        Logger.Log("Changed mic status");

                    }
                    catch
                    {
                        Logger.Log("Failed to change mic status");
                    }
                    break;
            }
        }
    }
}
