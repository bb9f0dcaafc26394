/*
 * Settings, update checks, startup registration, device properties and firmware updates are tested
 * by calling the program's classes directly. The minimized start and the single-copy lock are
 * tested against real child processes. The constructor points XDG_DATA_HOME at a unique temporary
 * folder, and Dispose restores the old value and deletes that folder, so local files from one test
 * never reach the next. Update checks are answered by a local HttpListener installed as the
 * default web proxy. Firmware tests write serialized firmware files into the local firmware folder
 * that FindNewerFirmware reads.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using Selnotor.Bdk;
using Selnotor.Firmware;
using Selnotor.SelriNo.Configuration;
using Selnotor.SelriNo.Utils;
using Selnotor.SelriNo.Windows;
using Xunit;

namespace Selnotor.SelriNo.Tests
{
    /// <summary>
    /// The program's own jobs: its start under Mono, with SelriNo.exe from beside the tests running
    /// as its own process, and the main window's menu items, through the classes they call, on the
    /// stand-in device. Each test keeps the program's local files in a fresh folder.
    /// </summary>
    public class MainWindowJobsTests : IDisposable
    {
        /// <summary>
        /// May be null. Dispose writes it back, and setting null removes the variable again.
        /// </summary>
        readonly string oldDataHome;
        /// <summary>
        /// A new GUID per instance gives each test its own folder. The folder may never be created,
        /// which is why Dispose checks that it exists.
        /// </summary>
        readonly string dataHome = Path.Combine(Path.GetTempPath(), "SelriNo.Tests." + Guid.NewGuid().ToString("N"));

        public MainWindowJobsTests()
        {
            Ui.Prepare();
            oldDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            // Mono reads XDG_DATA_HOME on every LocalApplicationData lookup.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", oldDataHome);
            if (Directory.Exists(dataHome))
            {
                // The recursive delete removes every file the test wrote in the folder.
                Directory.Delete(dataHome, true);
            }
        }

        [Fact]
        public void SettingsAreSavedAndReadBack()
        {
            // In the fresh folder, the loaded settings have CheckForUpdatesOnStartup set to true,
            // which is the value this test then flips.
            Assert.True(SettingsUtility.LoadSettings().CheckForUpdatesOnStartup);

            SettingsUtility.SaveSettings(new Settings { CheckForUpdatesOnStartup = false });

            // The settings path lies under the redirected folder, which shows that the save wrote
            // there and not to the user's real data.
            Assert.StartsWith(dataHome, SettingsUtility.GetSettingsFileName());
            Assert.False(SettingsUtility.LoadSettings().CheckForUpdatesOnStartup);
        }

        /// <summary>
        /// The version of the program's own assembly, found through MainForm. The update checks are
        /// compared against it.
        /// </summary>
        static readonly Version ProgramVersion = typeof(MainForm).Assembly.GetName().Version;

        /// <summary>
        /// Serves the version text (null: 404) as the proxy of the update checks, asks both ways
        /// and returns the version read (the startup check must read the same).
        /// </summary>
        static Version LatestVersionServed(string versionText)
        {
            // Binding to port 0 lets the OS pick a free port. The probe is then stopped at once so
            // that HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            var listener = new HttpListener();
            // Mono matches a proxied request by the host in its URL, so any host is taken.
            listener.Prefixes.Add("http://*:" + port + "/");
            listener.Start();
            // Serves requests until listener.Close makes GetContext throw, which ends the loop
            // through the catch. As a background thread, it cannot keep the test process alive.
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = listener.GetContext();
                        // Every request gets the same answer whatever its URL: either a 404 with
                        // an empty body, or the version text plus a newline, such as "9.1.2\n".
                        if (versionText == null)
                        {
                            context.Response.StatusCode = 404;
                        }
                        else
                        {
                            byte[] body = Encoding.ASCII.GetBytes(versionText + "\n");
                            context.Response.OutputStream.Write(body, 0, body.Length);
                        }
                        // Closing the response sends it and lets the client's request complete.
                        context.Response.Close();
                    }
                }
                catch (Exception)
                {
                    // The listener was closed.
                }
            }) { IsBackground = true }.Start();

            IWebProxy oldProxy = WebRequest.DefaultWebProxy;
            // Both checks go through the default proxy, so this routes them to the local listener.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port + "/");
            try
            {
                Version onStartup = null;
                // The asynchronous check reports through LatestVersionCompleted, whose handler
                // stores the version and signals. WaitOne fails the test if no answer arrives
                // within 10 s.
                var completed = new ManualResetEvent(false);
                var updateManager = new UpdateManager();
                updateManager.LatestVersionCompleted += version => { onStartup = version; completed.Set(); };
                updateManager.GetLatestVersionAsync();
                Assert.True(completed.WaitOne(10000));

                // The synchronous check must agree with the asynchronous one; with a 404 both are
                // null.
                Version latest = UpdateManager.GetLatestVersion();
                Assert.Equal(latest, onStartup);
                return latest;
            }
            finally
            {
                // Runs even when an assertion throws. Closing the listener also ends the serving
                // thread.
                WebRequest.DefaultWebProxy = oldProxy;
                listener.Close();
            }
        }

        [Fact]
        public void UpdateCheckFindsANewerVersion()
        {
            Version latest = LatestVersionServed("9.1.2");

            Assert.Equal(new Version(9, 1, 2), latest);
            // "9.1.2" parses to Version(9, 1, 2), which must be greater than the program's
            // version.
            Assert.True(latest > ProgramVersion);
        }

        [Fact]
        public void UpdateCheckFindsTheSameVersion()
        {
            // Serving the program's own version must not count as newer, because equal versions do
            // not compare greater.
            Version latest = LatestVersionServed(ProgramVersion.ToString());

            Assert.False(latest > ProgramVersion);
        }

        [Fact]
        public void UpdateCheckGivesNullWhenTheVersionCannotBeRead()
        {
            // A 404 means no version can be read, so both checks yield null.
            Assert.Null(LatestVersionServed(null));
        }

        [Fact]
        public void RunOnStartupTurnsOnAndOff()
        {
            IStartupManager startupManager = StartupManagerFactory.Create();
            // Records the current state so that finally can restore it.
            bool before = startupManager.RunsOnStartup();
            try
            {
                try
                {
                    startupManager.RunOnStartup(true);
                }
                catch (UnauthorizedAccessException)
                {
                    // Only where the test may write the autostart folder.
                    return;
                }
                Assert.True(startupManager.RunsOnStartup());
                // The startup script runs the executable with the MINIMIZED argument, the same one
                // the minimized-start test passes.
                Assert.Contains("SelriNo.exe MINIMIZED", File.ReadAllText(SpecialFiles.LinuxStartupScriptFileName));

                startupManager.RunOnStartup(false);
                Assert.False(startupManager.RunsOnStartup());
                // Turning the option off deletes the script rather than emptying it.
                Assert.False(File.Exists(SpecialFiles.LinuxStartupScriptFileName));
            }
            finally
            {
                // Restores the state found at the start, even after a failed assertion.
                startupManager.RunOnStartup(before);
            }
        }

        [Fact]
        public void DevicePropertiesOfTheStandIn()
        {
            // The hand-made configuration supplies the name and manufacturer lines, and the first
            // attached device supplies the rest.
            var manager = new DeviceManager
            {
                BuddyDevice = BuddyDevice.GetFirstBuddyDevice(),
                DeviceConfiguration = new DeviceConfiguration { Name = "Speech Microphone", Manufacturer = "SelnoTor Speech" }
            };

            // Each property becomes "Name: Value", so the whole list is compared at once, in
            // order.
            var shown = DevicePropertiesWindow.GetDeviceProperties(manager).ConvertAll(p => p.Name + ": " + p.Value);

            Assert.Equal(new[]
            {
                "Name: Speech Microphone",
                "Manufacturer: SelnoTor Speech",
                "Vendor id: 0x1773",
                "Product id: 0x7001",
                "Unique id: 1773 Pid:7001SN0001",
                "Firmware version: 1.2.300",
                "Peripherals: Joystick, Speaker, Microphone, Dsp"
            }, shown);
        }

        /// <summary>
        /// A firmware file in the local firmware folder whose image starts with its version.
        /// </summary>
        static void WriteLocalFirmware(byte major, byte minor, ushort build)
        {
            // The image bytes are major, minor, the build's high byte, the build's low byte, then
            // 0x55 and 0xAA. For example, 7.8.9 gives 07 08 00 09 55 AA. The device later reports
            // these leading bytes as its version.
            var firmware = new BuddyFirmware
            {
                Version = major + "." + minor + "." + build,
                Image = new byte[] { major, minor, (byte)(build >> 8), (byte)build, 0x55, 0xAA }
            };
            // The file is named by its version, for example 7.8.9.xml.
            using (var stream = File.Create(Path.Combine(SpecialFolders.LocalFirmware, firmware.Version + ".xml")))
            {
                new XmlSerializer(typeof(BuddyFirmware)).Serialize(stream, firmware);
            }
        }

        [Fact]
        public void FirmwareUpdateBringsTheDeviceBackWithTheNewVersion()
        {
            // One file is older and one is newer than the device, which reports 1.2.300 when
            // HIDAPI_STUB_VERSION is unset, so only 7.8.9 may be offered.
            WriteLocalFirmware(0, 9, 0);
            WriteLocalFirmware(7, 8, 9);
            BuddyDevice device = BuddyDevice.GetFirstBuddyDevice();
            Version before = FirmwareUtility.ToVersion(device.GetDeviceVersion());

            BuddyFirmware firmware = FirmwareUtility.FindNewerFirmware(before);
            Assert.Equal("7.8.9", firmware.Version);
            try
            {
                // UpdateFirmware returns the version read back after the update.
                Assert.Equal(new Version(7, 8, 9), FirmwareUtility.UpdateFirmware(device, firmware));

                // A fresh lookup is needed because the device leaves and comes back during the
                // update.
                BuddyDevice back = BuddyDevice.GetFirstBuddyDevice();
                Assert.False(back.IsBootloader);
                Version after = FirmwareUtility.ToVersion(back.GetDeviceVersion());
                Assert.Equal(new Version(7, 8, 9), after);
                // Once the device is at 7.8.9, no local file offers anything newer.
                Assert.Null(FirmwareUtility.FindNewerFirmware(after));
            }
            finally
            {
                // An empty image writes no page, so the stand-in reports its own version again.
                Assert.Equal(before, FirmwareUtility.UpdateFirmware(BuddyDevice.GetFirstBuddyDevice(), new BuddyFirmware { Image = new byte[0] }));
            }
        }

        [Fact]
        public void OlderFirmwareIsNotOffered()
        {
            // Saved so that finally can restore it, or remove it if it was null.
            string oldVersion = Environment.GetEnvironmentVariable("HIDAPI_STUB_VERSION");
            // Newer than the shipped firmware file as well.
            Environment.SetEnvironmentVariable("HIDAPI_STUB_VERSION", "2.0.0");
            try
            {
                // 1.9.999 has a larger minor and build than 2.0.0 but a smaller major, so it
                // counts as older.
                WriteLocalFirmware(1, 9, 999);

                // The device version read here follows the HIDAPI_STUB_VERSION value just set.
                Assert.Null(FirmwareUtility.FindNewerFirmware(FirmwareUtility.ToVersion(BuddyDevice.GetFirstBuddyDevice().GetDeviceVersion())));
            }
            finally
            {
                Environment.SetEnvironmentVariable("HIDAPI_STUB_VERSION", oldVersion);
            }
        }

        static Process Start(string file, string arguments)
        {
            // UseShellExecute must be false to redirect output and to set environment variables
            // for the child.
            var start = new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            // The startup update check goes to a closed local port.
            start.EnvironmentVariables["http_proxy"] = "http://127.0.0.1:1/";
            return Process.Start(start);
        }

        static string Output(string file, string arguments)
        {
            using (Process process = Start(file, arguments))
            {
                // ReadToEnd returns only when the child closes its output, so it is used only with
                // short-lived commands such as xprop.
                return process.StandardOutput.ReadToEnd();
            }
        }

        static Process StartSelriNo(string arguments)
        {
            // Runs the executable from the test output folder under mono. Quoting the path keeps
            // any spaces in it from splitting the arguments.
            return Start("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SelriNo.exe") + "\" " + arguments);
        }

        static void Stop(Process process)
        {
            // Waiting after Kill ensures the process is gone before the next step, such as the
            // lock check after Stop(first).
            process.Kill();
            process.WaitForExit();
            process.Dispose();
        }

        [Fact]
        public void AMinimizedStartEndsWithTheWindowIconic()
        {
            // Only a window manager iconifies a window; openbox runs the command once it is ready.
            string ready = Path.Combine(dataHome, "openbox-ready");
            // The folder must exist before openbox can create the ready file in it.
            Directory.CreateDirectory(dataHome);
            Process windowManager = Start("openbox", "--sm-disable --startup \"touch " + ready + "\"");
            try
            {
                // Waits up to 20 s for openbox's startup command to create the file.
                Assert.True(SpinWait.SpinUntil(() => File.Exists(ready), 20000));
                Process copy = StartSelriNo("MINIMIZED");
                try
                {
                    // xprop prints the window's WM_STATE, and "Iconic" there means the window
                    // manager holds it minimized.
                    Func<bool> iconic = () => Output("xprop", "-name SelriNo WM_STATE").Contains("Iconic");
                    Assert.True(SpinWait.SpinUntil(iconic, 20000));
                    // A state set too early is undone once the window is up.
                    Thread.Sleep(1000);
                    Assert.True(iconic());
                }
                finally
                {
                    Stop(copy);
                }
            }
            finally
            {
                Stop(windowManager);
            }
        }

        /// <summary>
        /// The Linux part of the single-copy check, as a second copy in this process takes it.
        /// </summary>
        static bool LockFile()
        {
            // Calls the program's private static LockFile by reflection, so that this test process
            // acts as a second copy. It returns true when the lock is taken.
            return (bool)typeof(Program).GetMethod("LockFile", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
        }

        [Fact]
        public void ASecondCopyIsRefusedUntilTheFirstEnds()
        {
            Process first = StartSelriNo("");
            try
            {
                // /proc/locks lists the first copy's lock once it holds it.
                Assert.True(SpinWait.SpinUntil(() => File.ReadAllText("/proc/locks").Contains(" " + first.Id + " "), 20000));
                // While the first copy runs, its lock is held, so LockFile returns false.
                Assert.False(LockFile());
            }
            finally
            {
                Stop(first);
            }
            // Once the first process has exited, its lock is released and this process gets it.
            Assert.True(LockFile());
        }
    }
}
