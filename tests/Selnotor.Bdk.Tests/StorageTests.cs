/*
 * Round-trip tests of the device's persistent storage: the event table, the 128-byte misc block
 * and the factory reset. Table() builds a fixed six-entry table with keyboard, mouse, volume,
 * speech and two MultiAction entries. Bytes() flattens entries through BinarySerializer, so
 * comparisons are made byte for byte over every field rather than by struct equality. Each test
 * first reads the current contents and writes them back at the end.
 */
using System.Collections.Generic;
using System.Linq;

using Selnotor.Bdk.Utils;
using Selnotor.Bdk.VendorInterface;

using Xunit;

namespace Selnotor.Bdk.Tests
{
    /// <summary>
    /// The event table and the misc block; each test puts back what it found.
    /// </summary>
    public class StorageTests
    {
        /// <summary>
        /// Sets only the event fields and the action type and leaves all action data at its
        /// default. Callers fill the action member that matches ActionType.
        /// </summary>
        static EventTableEntry Entry(ObjectType type, byte index, EventType evt, ActionType action)
        {
            return new EventTableEntry
            {
                Event = new Event { ObjectType = type, Index = index, EventType = evt },
                ActionType = action,
            };
        }

        /// <summary>
        /// Entries of several action types and a MultiAction group (consecutive entries of one event).
        /// </summary>
        static unsafe List<EventTableEntry> Table()
        {
            EventTableEntry key = Entry(ObjectType.OB_BUTTON, 1, EventType.Press, ActionType.Keyboard);
            // Only slots 0 and 5 of KeyCodes are set, so slots 1 to 4 stay zero and any shift or
            // truncation of the array would show in the byte comparison.
            key.KeyboardAction.KeyOperation = KeyActionOperation.KeyDown;
            key.KeyboardAction.KeyCodes[0] = 0xE1;
            key.KeyboardAction.KeyCodes[5] = 0x04;
            EventTableEntry mouse = Entry(ObjectType.OB_BUTTON, 1, EventType.Release, ActionType.Mouse);
            mouse.MouseAction.Button1 = 2;
            // A negative X checks that the signed value survives the round trip.
            mouse.MouseAction.X = -5;
            EventTableEntry volume = Entry(ObjectType.OB_MIC, 0, EventType.Press, ActionType.Volume);
            volume.VolumeAction.SpeakerVolumeInc = 1;
            EventTableEntry speech = Entry(ObjectType.OB_BUTTON, 3, EventType.Press, ActionType.ExecSpeech);
            speech.ExecSpeechAction.SpeechCommand = SpeechVoiceCommand.AT_SPEECH_VOICE_CMD;
            speech.ExecSpeechAction.SpeechData = 0x1234;
            // The led and joystick entries share the event button 2 Press and sit next to each
            // other, so together they form one MultiAction group of two entries.
            EventTableEntry led = Entry(ObjectType.OB_BUTTON, 2, EventType.Press, ActionType.MultiAction);
            led.LedAction.Color = 3;
            led.LedAction.BlinkRate = 4;
            EventTableEntry joystick = Entry(ObjectType.OB_BUTTON, 2, EventType.Press, ActionType.MultiAction);
            joystick.JoystickAction.Buttons = 0x80000001;
            return new List<EventTableEntry> { key, mouse, volume, speech, led, joystick };
        }

        static byte[] Bytes<T>(IEnumerable<T> items)
        {
            // Concatenates each item's serialized bytes in list order. Assert.Equal on arrays
            // compares element by element, so both entry order and every field count.
            return items.SelectMany(i => BinarySerializer.ToByteArray(i)).ToArray();
        }

        [Fact]
        public void EventTableReadsBackWhatWasCommitted()
        {
            BuddyDevice device = DeviceTests.Device();
            List<EventTableEntry> found = device.LoadDeviceEventTable();
            List<EventTableEntry> table = Table();
            // Saving alone is not enough for Load to return the table; a commit must follow, as
            // the block below shows.
            device.SaveDeviceEventTable(table);
            device.CommitDeviceEventTable();
            Assert.Equal(Bytes(table), Bytes(device.LoadDeviceEventTable()));

            // Saved but not committed does not show; committed, the shorter table reads back short.
            List<EventTableEntry> shorter = table.GetRange(0, 2);
            // shorter holds the first two entries, key and mouse.
            device.SaveDeviceEventTable(shorter);
            Assert.Equal(Bytes(table), Bytes(device.LoadDeviceEventTable()));
            device.CommitDeviceEventTable();
            Assert.Equal(Bytes(shorter), Bytes(device.LoadDeviceEventTable()));

            // Writes back the table read at the start, so later tests find the device as it was.
            device.SaveDeviceEventTable(found);
            device.CommitDeviceEventTable();
        }

        [Fact]
        public unsafe void MiscBlockReadsBackWhatWasWritten()
        {
            BuddyDevice device = DeviceTests.Device();
            MiscBlock found = device.ReadMiscBlock();
            MiscBlock block = new MiscBlock();
            // Fills all 128 bytes with i*7+1 wrapped by the byte cast. For example, i=1 gives 8,
            // and i=127 gives 890, which is stored as 890-768=122.
            for (int i = 0; i < 128; i++)
                block.Data[i] = (byte)(i * 7 + 1);
            device.WriteMiscBlock(block);
            // Compares the serialized blocks, so all 128 bytes must match.
            Assert.Equal(BinarySerializer.ToByteArray(block), BinarySerializer.ToByteArray(device.ReadMiscBlock()));
            device.WriteMiscBlock(found);
        }

        [Fact]
        public unsafe void RestoreFactorySettingsClearsTableAndMiscBlock()
        {
            BuddyDevice device = DeviceTests.Device();
            List<EventTableEntry> foundTable = device.LoadDeviceEventTable();
            MiscBlock found = device.ReadMiscBlock();
            MiscBlock block = new MiscBlock();
            // Only the last byte is non-zero, so the all-zero check after the reset depends on
            // byte 127 being cleared.
            block.Data[127] = 0xAA;
            device.WriteMiscBlock(block);
            device.SaveDeviceEventTable(Table());
            device.CommitDeviceEventTable();

            // After the reset the table loads empty and the misc block reads back as 128 zero
            // bytes.
            device.RestoreFactorySettings();
            Assert.Empty(device.LoadDeviceEventTable());
            Assert.Equal(new byte[128], BinarySerializer.ToByteArray(device.ReadMiscBlock()));

            // Puts back the table and block found at the start; the table needs a commit to take
            // effect, while the block does not.
            device.SaveDeviceEventTable(foundTable);
            device.CommitDeviceEventTable();
            device.WriteMiscBlock(found);
        }
    }
}
