/*
 * Drives the program's main window on the shared UI thread to check the device it finds, the
 * action grid and its toolbar, each action editor, help switching, writing the event table to the
 * device and back, and device profiles. One MainWindowFixture is shared by all tests in
 * MainWindowTests, so each test first clears or replaces the device's EventTableEntryList rather
 * than relying on earlier tests. Most UI work runs inside Ui.Run, and private members and handlers
 * are reached by name through Ui.Get and Ui.Call. A modal dialog is answered by calling Ui.Answer
 * before the click that opens it and calling the returned function afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Selnotor.Bdk;
using Selnotor.Bdk.Utils;
using Selnotor.Bdk.VendorInterface;
using Selnotor.SelriNo.Configuration;
using Selnotor.SelriNo.Controls;
using Selnotor.SelriNo.Controls.Actions;
using Selnotor.SelriNo.Presenters;
using Selnotor.SelriNo.Utils;
using Selnotor.SelriNo.Utils.Help;
using Selnotor.SelriNo.Windows;
using Xunit;

namespace Selnotor.SelriNo.Tests
{
    /// <summary>
    /// One main window for a test class: shown, it polls the stand-in device in; closing it stops
    /// the polling, and forgetting the device lets the next window's polling announce it again.
    /// </summary>
    public class MainWindowFixture : IDisposable
    {
        public MainForm Form;
        public ListBox Devices;
        public DeviceManager Device;
        public DeviceConfigurationControl Config;

        public MainWindowFixture()
        {
            Ui.Run(() =>
            {
                Form = new MainForm();
                Form.Show();
                Devices = Ui.Get<ListBox>(Form, "devicesListBox");
                Config = Ui.Get<DeviceConfigurationControl>(Form, "deviceConfigurationControl");
            });
            // WaitFor sleeps on the test thread between checks, so it is called outside Ui.Run;
            // this leaves the UI thread free to handle the polling that fills the list.
            Ui.WaitFor(() => Devices.Items.Count > 0);
            Device = Ui.Run(() => Devices.SelectedItem as DeviceManager);
        }

        public void Dispose()
        {
            Ui.Run(() => Form.Close());
            // Device stays null when the list has no selected DeviceManager, and then there is
            // nothing to remove.
            if (Device != null)
            {
                BuddyDevice.ManuallyRemovePluggedInDevice(Device.BuddyDevice);
            }
        }
    }

    public class MainWindowTests : IClassFixture<MainWindowFixture>
    {
        readonly MainWindowFixture fx;

        public MainWindowTests(MainWindowFixture fixture)
        {
            fx = fixture;
        }

        /// <summary>
        /// The grid is looked up again on every access, so it always reflects the control the
        /// configuration control currently holds.
        /// </summary>
        DataGridView Grid { get { return Ui.Get<DataGridView>(fx.Config, "deviceObjectEventsDataGrid"); } }

        ToolStripButton Button(string name) { return Ui.Get<ToolStripButton>(fx.Config, name); }

        List<EventTableEntryPresenter> Rows()
        {
            return Grid.Rows.Cast<DataGridViewRow>().Select(r => (EventTableEntryPresenter)r.DataBoundItem).ToList();
        }

        /// <summary>
        /// Single throws unless exactly one row is selected, so any read of this also asserts
        /// single selection.
        /// </summary>
        int SelectedRow { get { return Grid.SelectedRows.Cast<DataGridViewRow>().Single().Index; } }

        string HelpText { get { return Ui.Get<RichTextBox>(Ui.Get<HelpUserControl>(fx.Form, "helpUserControl"), "helpRichTextBox").Text; } }

        /// <summary>
        /// Clicks the device object's presenter on the device picture, as the user does.
        /// </summary>
        List<EventTableEntryPresenter> Choose(string objectName)
        {
            var picture = Ui.Get<PictureBox>(fx.Form, "devicePictureBox");
            // Ui.Call passes the presenter itself as sender with EventArgs.Empty, matching the
            // click handler's signature.
            Ui.Call(picture.Controls.Cast<Control>().Single(c => c.Text == objectName), "DeviceObjectImagePresenter_Click");
            return Rows();
        }

        /// <summary>
        /// Builds a presenter for an entry with only the event fields and action type set; the
        /// event type defaults to Press.
        /// </summary>
        static EventTableEntryPresenter Entry(byte index, ObjectType type, ActionType action, EventType eventType = EventType.Press)
        {
            var entry = new EventTableEntry();
            entry.Event.Index = index;
            entry.Event.ObjectType = type;
            entry.Event.EventType = eventType;
            entry.ActionType = action;
            return new EventTableEntryPresenter(entry);
        }

        static byte[] ActionBytes(EventTableEntry entry)
        {
            // Keeps every serialized byte after the first four; the expected action arrays in the
            // editor test are compared against this tail.
            return BinarySerializer.ToByteArray(entry).Skip(4).ToArray();
        }

        [Fact]
        public void TheDeviceAppearsInTheMainWindowAfterPolling()
        {
            Assert.NotNull(fx.Device);
            Ui.Run(() =>
            {
                Assert.Single(fx.Devices.Items);
                Assert.Equal(0x7001, fx.Device.BuddyDevice.GetProductId());
                Assert.Equal("Speech Microphone", fx.Devices.GetItemText(fx.Device));
                Assert.Equal("Speech Microphone (SelnoTor Speech)", Ui.Get<GroupBox>(fx.Form, "deviceGroupBox").Text);
                // One presenter per device object on the device's picture.
                var picture = Ui.Get<PictureBox>(fx.Form, "devicePictureBox");
                // The presenters appear in the same order as the configuration's device objects,
                // matched by their text.
                Assert.Equal(fx.Device.DeviceConfiguration.DeviceObjects.Select(o => o.Name), picture.Controls.Cast<Control>().Select(c => c.Text));
                // The selection reached the configuration control.
                Assert.Same(fx.Device, fx.Config.CurrentDevice);
                Assert.True(Ui.Get<ToolStrip>(fx.Config, "toolStrip1").Enabled);
            });
        }

        [Fact]
        public void ChoosingADeviceObjectListsItsActions()
        {
            Ui.Run(() =>
            {
                var press = Entry(0, ObjectType.OB_BUTTON, ActionType.Keyboard);
                var mic = Entry(0, ObjectType.OB_MIC, ActionType.Volume);
                var other = Entry(1, ObjectType.OB_BUTTON, ActionType.Led);
                var release = Entry(0, ObjectType.OB_BUTTON, ActionType.Joystick, EventType.Release);
                fx.Device.EventTableEntryList.Clear();
                fx.Device.EventTableEntryList.AddRange(new[] { press, mic, other, release });

                // Same index, other object type: the microphone's action is not the button's.
                Assert.Equal(new[] { press, release }, Choose("Button 1"));
                Assert.Equal("Actions for: Button 1", Ui.Get<GroupBox>(fx.Config, "actionListGroupBox").Text);
                // Row 1 is the release entry; its cells are the event type, the action type and
                // the grid's description text.
                Assert.Equal(new object[] { "Release", "Joystick", "Send joystick button release to the host." },
                             Grid.Rows[1].Cells.Cast<DataGridViewCell>().Select(c => c.Value));
                Assert.Equal(new[] { mic }, Choose("Microphone"));
            });
        }

        [Fact]
        public void TheToolbarAddsRemovesAndMovesActions()
        {
            Ui.Run(() =>
            {
                fx.Device.EventTableEntryList.Clear();
                // After the clear, Button 2 has no rows, and the remove button is disabled because
                // nothing can be selected.
                Assert.Empty(Choose("Button 2"));
                Assert.False(Button("removeActionToolStripButton").Enabled);

                // The handler runs inside the dialog's modal message loop, where the Answer timer
                // keeps ticking; it sets Release and the given action type, then presses OK.
                Func<ActionType, Func<string>> newAction = type => Ui.Answer(d =>
                {
                    Ui.Get<ComboBox>(d, "eventTypeComboBox").SelectedItem = EventType.Release;
                    Ui.Get<ComboBox>(d, "actionTypeComboBox").SelectedItem = type;
                    Ui.Call(d, "okButton_Click");
                });
                var answered = newAction(ActionType.Joystick);
                Button("addActionToolStripButton").PerformClick();
                // The returned value is the caption of the dialog that was answered.
                Assert.Equal("New Action for Button 2", answered());
                var first = Rows().Single();
                // The new entry takes index 1 and OB_BUTTON from the chosen object (Button 1 uses
                // index 0, as in the previous test), and its event and action types from the
                // dialog.
                Assert.Equal(new object[] { (byte)1, ObjectType.OB_BUTTON, EventType.Release, ActionType.Joystick },
                             new object[] { first.EventTableEntry.Event.Index, first.EventTableEntry.Event.ObjectType, first.EventTableEntry.Event.EventType, first.EventTableEntry.ActionType });

                // Cancel adds nothing.
                answered = Ui.Answer(d => d.DialogResult = DialogResult.Cancel);
                Button("addActionToolStripButton").PerformClick();
                // Calling the returned function stops the timer and rethrows any error from the
                // answer, even when the caption is not needed.
                answered();
                Assert.Single(Rows());

                answered = newAction(ActionType.Mouse);
                Button("addActionToolStripButton").PerformClick();
                answered();
                var second = Rows()[1];
                // The new action is selected; it is last, so it can move up only.
                Assert.Equal(1, SelectedRow);
                Assert.True(Button("moveActionUpToolStripButton").Enabled);
                Assert.False(Button("moveActionDownToolStripButton").Enabled);

                Button("moveActionUpToolStripButton").PerformClick();
                Assert.Equal(new[] { second, first }, Rows());
                Assert.Equal(new[] { second, first }, fx.Device.EventTableEntryList);
                Assert.Equal(0, SelectedRow);
                Assert.False(Button("moveActionUpToolStripButton").Enabled);
                Button("moveActionDownToolStripButton").PerformClick();
                Assert.Equal(new[] { first, second }, Rows());
                Assert.Equal(1, SelectedRow);

                // "No" keeps the action, "Yes" removes it.
                answered = Ui.Answer(d => d.DialogResult = DialogResult.No);
                Button("removeActionToolStripButton").PerformClick();
                answered();
                Assert.Equal(2, Rows().Count);
                answered = Ui.Answer(d => d.DialogResult = DialogResult.Yes);
                Button("removeActionToolStripButton").PerformClick();
                answered();
                Assert.Equal(new[] { first }, Rows());
                Assert.Equal(new[] { first }, fx.Device.EventTableEntryList);

                // With the last action gone, help returns to the device configuration section.
                Grid.CurrentCell = Grid.Rows[0].Cells[0];
                answered = Ui.Answer(d => d.DialogResult = DialogResult.Yes);
                Button("removeActionToolStripButton").PerformClick();
                answered();
                Assert.Empty(fx.Device.EventTableEntryList);
                Assert.StartsWith("Device configuration\n", HelpText);
            });
        }

        [Fact]
        public void EachEditorWritesItsActionAndTheGridDescriptionFollows()
        {
            // Each case gives an action type, the steps that set its editor, the expected action
            // bytes and the expected description in grid column 2.
            var cases = new List<Tuple<ActionType, Action<Control>, byte[], string>>
            {
                Tuple.Create<ActionType, Action<Control>, byte[], string>(ActionType.Keyboard, c =>
                {
                    Ui.Get<CheckBox>(c, "LCtrlCheckBox").Checked = true;
                    var keys = Ui.Get<ComboBox>(c, "keysComboBox");
                    keys.SelectedItem = ((UsbCharTable)keys.DataSource).FindByCode(0x05);
                }, new byte[] { 0, 2, 0xE0, 0x05, 0, 0, 0, 0 }, "Send key stroke to the host."),
                Tuple.Create<ActionType, Action<Control>, byte[], string>(ActionType.Mouse, c =>
                {
                    Ui.Get<ComboBox>(c, "mouseLeftButtonComboBox").SelectedIndex = 1;
                    Ui.Get<ComboBox>(c, "mouseRightButtonComboBox").SelectedIndex = 2;
                    Ui.Get<ComboBox>(c, "mouseMiddleButtonComboBox").SelectedIndex = 1;
                    // The value -5 is stored as one byte in two's complement, 0xFB, the fifth
                    // action byte below.
                    Ui.Get<NumericUpDown>(c, "numericUpDownY").Value = -5;
                }, new byte[] { 1, 2, 1, 0, 0xFB, 0, 0, 0 },
                "Send mouse left button pressed, middle button pressed, right button released to the host. Change mouse position for x: 0, y: -5, mouse wheel: 0."),
                Tuple.Create<ActionType, Action<Control>, byte[], string>(ActionType.Joystick, c =>
                {
                    Ui.Get<ComboBox>(c, "buttonComboBox").SelectedIndex = 3;
                }, new byte[] { 4, 0, 0, 0, 0, 0, 0, 0 }, "Send joystick button 3 click to the host."),
                Tuple.Create<ActionType, Action<Control>, byte[], string>(ActionType.Keycode, c =>
                {
                    var keys = Ui.Get<ComboBox>(c, "keysComboBox");
                    keys.SelectedItem = ((UsbCharTable)keys.DataSource).FindByCode(0x05);
                    Ui.Call(c, "addButton_Click");
                }, new byte[] { 5, 0, 0, 0, 0, 0, 0, 0 }, "Sends string to the host."),
                // The colours offered are the selected device's LED colours.
                Tuple.Create<ActionType, Action<Control>, byte[], string>(ActionType.Led, c =>
                {
                    Ui.Get<ComboBox>(c, "colorComboBox").SelectedItem = Color.Blue;
                    Ui.Get<NumericUpDown>(c, "blinkRateNumericUpDown").Value = 2;
                }, new byte[] { 4, 2, 0, 0, 0, 0, 0, 0 }, "Turn LED on (blue color). Blink rate 2."),
                Tuple.Create<ActionType, Action<Control>, byte[], string>(ActionType.Volume, c =>
                {
                    Ui.Get<ComboBox>(c, "micMuteComboBox").SelectedIndex = 3;
                    Ui.Get<CheckBox>(c, "speakerVolumeDecCheckBox").Checked = true;
                }, new byte[] { 3, 0, 0, 0, 1, 0, 0, 0 }, "Toggle (mute/unmute) microphone. Speaker unchanged. Decrease speaker volume. "),
                Tuple.Create<ActionType, Action<Control>, byte[], string>(ActionType.ExecSpeech, c =>
                {
                    var list = Ui.Get<ListBox>(c, "voiceCommandListBox");
                    list.SelectedItem = list.Items.Cast<VoiceCommand>().Single(v => v.Id == 2);
                }, new byte[] { 1, 0, 2, 0, 0, 0, 0, 0 }, "Voice command: \"new line\"."),
            };
            Ui.Run(() =>
            {
                fx.Device.EventTableEntryList.Clear();
                // All entries use index 2, so choosing Button 3 lists them in case order and row i
                // belongs to case i.
                fx.Device.EventTableEntryList.AddRange(cases.Select(c => Entry(2, ObjectType.OB_BUTTON, c.Item1)));
                var rows = Choose("Button 3");
                for (int i = 0; i < cases.Count; i++)
                {
                    Grid.CurrentCell = Grid.Rows[i].Cells[0];
                    // Making a row current puts its editor into Panel2, and Single checks that
                    // exactly one editor is shown.
                    var editor = fx.Config.splitContainer.Panel2.Controls.OfType<IActionUserControl>().Single();
                    // The editor's class name is the action type's name with "ActionUserControl"
                    // appended, e.g. Mouse gives MouseActionUserControl.
                    Assert.Equal(cases[i].Item1.ToString() + "ActionUserControl", editor.GetType().Name);
                    cases[i].Item2((Control)editor);
                    // rows was captured before the edits, so this checks that the editor wrote
                    // into the listed entry itself.
                    Assert.Equal(cases[i].Item3, ActionBytes(rows[i].EventTableEntry));
                    Assert.Equal(cases[i].Item4, Grid.Rows[i].Cells[2].Value);
                }

                // Moving from the entry with key B to one with only Left Shift leaves the latter as it is,
                // shows no key, and a click on a modifier then stores none.
                var bytes = BinarySerializer.ToByteArray(Entry(2, ObjectType.OB_BUTTON, ActionType.Keyboard).EventTableEntry);
                // Offset 5 and offset 6 of the full serialization are action bytes 1 and 2 after
                // ActionBytes drops four, which the assertion on the unchanged entry expects as 2
                // and 0xE1.
                bytes[5] = 2;
                bytes[6] = 0xE1;
                var shift = new EventTableEntryPresenter(BinarySerializer.FromByteArray<EventTableEntry>(bytes));
                fx.Device.EventTableEntryList.Add(shift);
                Choose("Button 3");
                // Row 0 is the Keyboard case's entry with a key chosen, so the keyboard editor is
                // switched from one keyboard entry to another.
                Grid.CurrentCell = Grid.Rows[0].Cells[0];
                Grid.CurrentCell = Grid.Rows[cases.Count].Cells[0];
                Assert.Equal(new byte[] { 0, 2, 0xE1, 0, 0, 0, 0, 0 }, ActionBytes(shift.EventTableEntry));
                var keyboard = fx.Config.splitContainer.Panel2.Controls.OfType<KeyboardActionUserControl>().Single();
                Assert.Null(Ui.Get<ComboBox>(keyboard, "keysComboBox").SelectedItem);
                Ui.Get<CheckBox>(keyboard, "LCtrlCheckBox").Checked = true;
                // The handler is called directly to make the editor write its current state into
                // the entry.
                Ui.Call(keyboard, "Action_Changed");
                Assert.Equal(new byte[] { 0, 3, 0xE0, 0xE1, 0, 0, 0, 0 }, ActionBytes(shift.EventTableEntry));
            });
        }

        [Fact]
        public void ShowingAnEditorSwitchesHelpToItsSection()
        {
            // Help sections are loaded from the help file and indexed by HelpSectionUri to get the
            // expected headings.
            var sections = HelpSerializer.DeSerialize(SpecialFiles.HelpFileName);
            Ui.Run(() =>
            {
                var utility = Ui.Get<ActionUserControlUtility>(fx.Config, "ActionUserControlUtility");
                foreach (ActionType type in utility.ActionsUserControlDictionary.Keys)
                {
                    HelpSectionUri section;
                    // A section name is the action type's name plus "Action", e.g. KeyboardAction;
                    // types with no such member fall back to NoneAction.
                    if (!Enum.TryParse(type + "Action", out section))
                    {
                        section = HelpSectionUri.NoneAction;
                    }
                    utility.ShowActionUserControl(Entry(0, ObjectType.OB_BUTTON, type));
                    // The expected heading is the first h3 of the section's HTML, compared with
                    // the first line of the displayed help text.
                    string heading = Regex.Match(sections[section].HelpHtml, "<h3>(.*?)</h3>").Groups[1].Value;
                    Assert.Equal(heading, HelpText.Split('\n')[0]);
                }
                utility.ShowActionUserControl(null);
            });
        }

        [Fact]
        public void SaveToDeviceThenLoadFromDeviceKeepsTheTableAndItsMultiActionGroups()
        {
            var device = fx.Device.BuddyDevice;
            // The device's current table is read first so that the finally block can restore it.
            var original = device.LoadDeviceEventTable();
            try
            {
                var entries = new[]
                {
                    Entry(0, ObjectType.OB_BUTTON, ActionType.Joystick),
                    Entry(1, ObjectType.OB_BUTTON, ActionType.MultiAction),
                    Entry(1, ObjectType.OB_BUTTON, ActionType.MultiAction),
                    Entry(2, ObjectType.OB_BUTTON, ActionType.MultiAction),
                }.Select(p => p.EventTableEntry).ToList();
                for (int i = 0; i < entries.Count; i++)
                {
                    var e = entries[i];
                    // The bit values 1, 2, 4 and 8 make each entry distinct, and the changed entry
                    // is stored back at position i.
                    e.JoystickAction.Buttons = (uint)(1 << i);
                    entries[i] = e;
                }
                var list = fx.Device.EventTableEntryList;
                list.Clear();
                // The two consecutive MultiAction entries with index 1 form one group, which is
                // why four entries come back as three list items.
                list.LoadFromList(entries);
                fx.Device.SaveEventsToDevice();

                // Loading replaces what the list held.
                list.Add(Entry(0, ObjectType.OB_MIC, ActionType.None));
                fx.Device.LoadEventsFromDevice();
                Assert.Equal(3, list.Count);
                Assert.Equal(2, list[1].EventTableEntries.Count);
                // Entries and presenters differ in type, so the tables are compared through their
                // serialized bytes.
                Assert.Equal(EventTableSerializer.Serialize(entries), EventTableSerializer.Serialize(list.SaveToList()));
            }
            finally
            {
                device.SaveDeviceEventTable(original);
                // Writing and committing the original table runs even if an assertion fails, so
                // later tests and runs find the device as before.
                device.CommitDeviceEventTable();
            }
        }

        [Fact]
        public void AProfileIsSavedLoadedRenamedAndDeleted()
        {
            // The "N" format gives 32 hex digits, making the name unique so profiles from other
            // runs cannot match it.
            string name = "Profile " + Guid.NewGuid().ToString("N");
            // A new ProfilesManager is created for each call, so each check sees the profiles as a
            // freshly created manager lists them.
            Func<List<string>> names = () => new ProfilesManager().FilterForProductId(0x7001).Select(p => p.ProfileName).ToList();
            Ui.Run(() =>
            {
                var list = fx.Device.EventTableEntryList;
                list.Clear();
                list.Add(Entry(2, ObjectType.OB_BUTTON, ActionType.Joystick));
                var table = EventTableSerializer.Serialize(list.SaveToList());

                var save = new SaveActionsToProfileWindow(fx.Device);
                save.Show();
                // The dialog is cast to NewProfileWindow to set the name before OK is pressed.
                var answered = Ui.Answer(d => { ((NewProfileWindow)d).ProfileName = name; Ui.Call(d, "okButton_Click"); });
                Ui.Call(save, "createNewProfileButton_Click");
                answered();
                save.Close();
                var stored = DeviceProfileSerializer.DeSerialize(SpecialFiles.DeviceProfilesLocalFileName).Single(p => p.ProfileName == name);
                Assert.Equal(0x7001, stored.ProductId);
                Assert.Equal(table, stored.RawEventTable);

                // This extra entry must disappear when the profile is loaded, showing that loading
                // replaces the list.
                list.Add(Entry(0, ObjectType.OB_MIC, ActionType.None));
                var load = new LoadActionsFromProfileWindow(fx.Device);
                load.Show();
                var profiles = Ui.Get<ListBox>(load, "profilesListBox");
                // StartsWith matches both the original name and the renamed one, so the same
                // selector serves before and after the rename.
                Action select = () => profiles.SelectedItem = profiles.Items.Cast<DeviceProfile>().Single(p => p.ProfileName.StartsWith(name));
                select();
                Ui.Call(load, "loadButton_Click");
                Assert.Equal(table, EventTableSerializer.Serialize(list.SaveToList()));

                // The user's own profile can be renamed and deleted.
                Assert.True(Ui.Get<Button>(load, "renameButton").Enabled);
                answered = Ui.Answer(d => { ((NewProfileWindow)d).ProfileName = name + " renamed"; Ui.Call(d, "okButton_Click"); });
                Ui.Call(load, "renameButton_Click");
                answered();
                Assert.Contains(name + " renamed", names());
                Assert.DoesNotContain(name, names());

                select();
                // The delete confirmation is answered with OK.
                answered = Ui.Answer(d => d.DialogResult = DialogResult.OK);
                Ui.Call(load, "deleteButton_Click");
                answered();
                load.Close();
                Assert.DoesNotContain(name + " renamed", names());

                // A profile added and listed before the save is kept, and its empty table reads back.
                var manager = new ProfilesManager();
                // Custom marks the profile the same way as the user's own profiles; the empty
                // table checks that a zero-length table survives saving and reading back.
                manager.AddDeviceProfile(new DeviceProfile { ProductId = 0x7001, ProfileName = name + " empty", RawEventTable = new byte[0], Custom = true });
                Assert.Contains(name + " empty", manager.FilterForProductId(0x7001).Select(p => p.ProfileName));
                manager.SaveToFile();
                // A new manager reads the profiles again, so the following lookup checks what
                // SaveToFile stored.
                manager = new ProfilesManager();
                var empty = manager.FilterForProductId(0x7001).Single(p => p.ProfileName == name + " empty");
                Assert.Empty(empty.RawEventTable);
                // The profile is deleted so that no test profile is left behind.
                manager.DeleteProfile(empty);
            });
        }
    }
}
