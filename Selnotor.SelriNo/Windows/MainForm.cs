/*
 * Runs the main window, where a polling thread reports devices as they are plugged in and out.
 * Each usable device gets a DeviceManager built from its matching configuration, has its event
 * table read, and gets a voice command engine, all before the manager is passed to the UI thread
 * and added to the list. Selecting a list entry redraws the picture with one presenter per device
 * object and raises the static DeviceSelectionChanged event, and a presenter click goes on to the
 * configuration control. The menu works on the selected device and on the saved settings,
 * start-with-login and update checks. Polling starts in Load and stops in FormClosed.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using Brabevia.SharpHid;
using Selnotor.Bdk;
using Selnotor.Firmware;
using Selnotor.Log;
using Selnotor.SelriNo.Configuration;
using Selnotor.SelriNo.Controls;
using Selnotor.SelriNo.Presenters;
using Selnotor.SelriNo.Utils;
using Selnotor.SelriNo.Utils.Help;

namespace Selnotor.SelriNo.Windows
{
    /// <summary>
    /// Lists the attached devices and shows the selected one's picture with its device objects;
    /// the configuration control edits the actions of the chosen object.
    /// </summary>
    public class MainForm : Form
    {
        public delegate void DeviceSelectionChangedHandler(DeviceManager deviceManager);

        /// <summary>
        /// Raised with the newly selected device, or null when none is left.
        /// </summary>
        public static event DeviceSelectionChangedHandler DeviceSelectionChanged;

        /// <summary>
        /// Set by the constructor to the last instance made, so code without a reference to the
        /// window can still reach it.
        /// </summary>
        public static MainForm MainFormReference { get; private set; }

        private System.ComponentModel.IContainer components;

        private MenuStrip menuStrip;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem devicePropertiesToolStripMenuItem;
        private ToolStripMenuItem firmwareUpdateToolStripMenuItem;
        private ToolStripSeparator fileToolStripSeparator1;
        private ToolStripMenuItem runOnStartupToolStripMenuItem;
        private ToolStripMenuItem checkForUpdatesOnStartupToolStripMenuItem;
        private ToolStripSeparator fileToolStripSeparator2;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem helpIndexToolStripMenuItem;
        private ToolStripMenuItem logWindowToolStripMenuItem;
        private ToolStripMenuItem checkForUpdatesToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private Panel leftPanel;
        private GroupBox devicesGroupBox;
        private ListBox devicesListBox;
        private GroupBox deviceGroupBox;
        private PictureBox devicePictureBox;
        private DeviceConfigurationControl deviceConfigurationControl;
        private HelpUserControl helpUserControl;

        /// <summary>
        /// The manager shown now, or null. SelectDevice compares against it to skip a selection
        /// that did not change.
        /// </summary>
        private DeviceManager selectedDevice;

        /// <summary>
        /// Loaded in the constructor and written back each time the update-on-startup item is
        /// clicked.
        /// </summary>
        private Settings settings;
        /// <summary>
        /// Null where the platform has no start-with-login manager.
        /// </summary>
        private IStartupManager startupManager;

        /// <summary>
        /// Set before the window is shown to start it minimized.
        /// </summary>
        public bool ShowMinimized { get; set; }

        public MainForm()
        {
            MainFormReference = this;
            InitializeComponent();

            // The control is handed over first, and the next line then picks the section shown at
            // start.
            HelpContext.Initialize(helpUserControl);
            HelpContext.SetHelpContext(HelpSectionUri.DeviceConfiguration);

            // Read here so a broken configurations file stops the start with its error, instead of
            // failing on the polling thread, where every device would be dropped unseen.
            Logger.Log("Read {0} device configurations", StaticUtility.Configurations.Count);

            // selectedDevice starts as null, so SelectDevice(null) would return early and draw
            // nothing; this call draws the no-device picture for the empty start.
            ShowDevicePicture(null);

            settings = SettingsUtility.LoadSettings();
            checkForUpdatesOnStartupToolStripMenuItem.Checked = settings.CheckForUpdatesOnStartup;

            startupManager = StartupManagerFactory.Create();
            // With no manager the item stays disabled, so its click handler, which uses the
            // manager, cannot run.
            runOnStartupToolStripMenuItem.Enabled = startupManager != null;
            runOnStartupToolStripMenuItem.Checked = startupManager != null && startupManager.RunsOnStartup();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.devicePropertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.firmwareUpdateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileToolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.runOnStartupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkForUpdatesOnStartupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileToolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpIndexToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.logWindowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkForUpdatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.leftPanel = new System.Windows.Forms.Panel();
            this.devicesGroupBox = new System.Windows.Forms.GroupBox();
            this.devicesListBox = new System.Windows.Forms.ListBox();
            this.deviceGroupBox = new System.Windows.Forms.GroupBox();
            this.devicePictureBox = new System.Windows.Forms.PictureBox();
            this.deviceConfigurationControl = new Selnotor.SelriNo.Controls.DeviceConfigurationControl();
            this.helpUserControl = new Selnotor.SelriNo.Controls.HelpUserControl();
            this.leftPanel.SuspendLayout();
            this.devicesGroupBox.SuspendLayout();
            this.deviceGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.devicePictureBox)).BeginInit();
            this.menuStrip.SuspendLayout();
            this.SuspendLayout();
            // menuStrip
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(960, 24);
            this.menuStrip.TabIndex = 0;
            // fileToolStripMenuItem
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.devicePropertiesToolStripMenuItem,
            this.firmwareUpdateToolStripMenuItem,
            this.fileToolStripSeparator1,
            this.runOnStartupToolStripMenuItem,
            this.checkForUpdatesOnStartupToolStripMenuItem,
            this.fileToolStripSeparator2,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Text = "&File";
            // devicePropertiesToolStripMenuItem
            this.devicePropertiesToolStripMenuItem.Enabled = false;
            this.devicePropertiesToolStripMenuItem.Name = "devicePropertiesToolStripMenuItem";
            this.devicePropertiesToolStripMenuItem.Text = "Device &properties...";
            this.devicePropertiesToolStripMenuItem.Click += new System.EventHandler(this.devicePropertiesToolStripMenuItem_Click);
            // firmwareUpdateToolStripMenuItem
            this.firmwareUpdateToolStripMenuItem.Enabled = false;
            this.firmwareUpdateToolStripMenuItem.Name = "firmwareUpdateToolStripMenuItem";
            this.firmwareUpdateToolStripMenuItem.Text = "&Firmware update...";
            this.firmwareUpdateToolStripMenuItem.Click += new System.EventHandler(this.firmwareUpdateToolStripMenuItem_Click);
            // fileToolStripSeparator1
            this.fileToolStripSeparator1.Name = "fileToolStripSeparator1";
            // runOnStartupToolStripMenuItem
            this.runOnStartupToolStripMenuItem.Name = "runOnStartupToolStripMenuItem";
            this.runOnStartupToolStripMenuItem.Text = "&Run on startup";
            this.runOnStartupToolStripMenuItem.Click += new System.EventHandler(this.runOnStartupToolStripMenuItem_Click);
            // checkForUpdatesOnStartupToolStripMenuItem
            this.checkForUpdatesOnStartupToolStripMenuItem.CheckOnClick = true;
            this.checkForUpdatesOnStartupToolStripMenuItem.Name = "checkForUpdatesOnStartupToolStripMenuItem";
            this.checkForUpdatesOnStartupToolStripMenuItem.Text = "Check for &updates on startup";
            this.checkForUpdatesOnStartupToolStripMenuItem.Click += new System.EventHandler(this.checkForUpdatesOnStartupToolStripMenuItem_Click);
            // fileToolStripSeparator2
            this.fileToolStripSeparator2.Name = "fileToolStripSeparator2";
            // exitToolStripMenuItem
            this.exitToolStripMenuItem.Image = global::Selnotor.SelriNo.Properties.Resources.shutdown;
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // helpToolStripMenuItem
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpIndexToolStripMenuItem,
            this.logWindowToolStripMenuItem,
            this.checkForUpdatesToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Text = "&Help";
            // helpIndexToolStripMenuItem
            this.helpIndexToolStripMenuItem.Image = global::Selnotor.SelriNo.Properties.Resources.help;
            this.helpIndexToolStripMenuItem.Name = "helpIndexToolStripMenuItem";
            this.helpIndexToolStripMenuItem.Text = "&Help contents";
            this.helpIndexToolStripMenuItem.Click += new System.EventHandler(this.helpIndexToolStripMenuItem_Click);
            // logWindowToolStripMenuItem
            this.logWindowToolStripMenuItem.Image = global::Selnotor.SelriNo.Properties.Resources.console;
            this.logWindowToolStripMenuItem.Name = "logWindowToolStripMenuItem";
            this.logWindowToolStripMenuItem.Text = "&Log window";
            this.logWindowToolStripMenuItem.Click += new System.EventHandler(this.logWindowToolStripMenuItem_Click);
            // checkForUpdatesToolStripMenuItem
            this.checkForUpdatesToolStripMenuItem.Image = global::Selnotor.SelriNo.Properties.Resources.checkupdates;
            this.checkForUpdatesToolStripMenuItem.Name = "checkForUpdatesToolStripMenuItem";
            this.checkForUpdatesToolStripMenuItem.Text = "Check for &updates";
            this.checkForUpdatesToolStripMenuItem.Click += new System.EventHandler(this.checkForUpdatesToolStripMenuItem_Click);
            // aboutToolStripMenuItem
            this.aboutToolStripMenuItem.Image = global::Selnotor.SelriNo.Properties.Resources.about;
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Text = "&About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // leftPanel
            this.leftPanel.Controls.Add(this.deviceGroupBox);
            this.leftPanel.Controls.Add(this.devicesGroupBox);
            this.leftPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.leftPanel.Name = "leftPanel";
            this.leftPanel.Padding = new System.Windows.Forms.Padding(6, 3, 3, 3);
            this.leftPanel.Size = new System.Drawing.Size(340, 466);
            this.leftPanel.TabIndex = 1;
            // devicesGroupBox
            this.devicesGroupBox.Controls.Add(this.devicesListBox);
            this.devicesGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.devicesGroupBox.Name = "devicesGroupBox";
            this.devicesGroupBox.Size = new System.Drawing.Size(331, 110);
            this.devicesGroupBox.TabIndex = 0;
            this.devicesGroupBox.TabStop = false;
            this.devicesGroupBox.Text = "Devices";
            // devicesListBox
            this.devicesListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.devicesListBox.FormattingEnabled = true;
            this.devicesListBox.Name = "devicesListBox";
            this.devicesListBox.TabIndex = 0;
            this.devicesListBox.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.devicesListBox_Format);
            this.devicesListBox.SelectedIndexChanged += new System.EventHandler(this.devicesListBox_SelectedIndexChanged);
            // deviceGroupBox
            this.deviceGroupBox.Controls.Add(this.devicePictureBox);
            this.deviceGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.deviceGroupBox.Name = "deviceGroupBox";
            this.deviceGroupBox.Size = new System.Drawing.Size(331, 350);
            this.deviceGroupBox.TabIndex = 1;
            this.deviceGroupBox.TabStop = false;
            this.deviceGroupBox.Text = "Device";
            // devicePictureBox
            this.devicePictureBox.Location = new System.Drawing.Point(10, 20);
            this.devicePictureBox.Name = "devicePictureBox";
            this.devicePictureBox.Size = new System.Drawing.Size(300, 300);
            this.devicePictureBox.TabIndex = 0;
            this.devicePictureBox.TabStop = false;
            // deviceConfigurationControl
            this.deviceConfigurationControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.deviceConfigurationControl.Name = "deviceConfigurationControl";
            this.deviceConfigurationControl.Size = new System.Drawing.Size(620, 466);
            this.deviceConfigurationControl.TabIndex = 2;
            // helpUserControl
            this.helpUserControl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.helpUserControl.Name = "helpUserControl";
            this.helpUserControl.Padding = new System.Windows.Forms.Padding(6, 0, 6, 6);
            this.helpUserControl.Size = new System.Drawing.Size(960, 150);
            this.helpUserControl.TabIndex = 3;
            // MainForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(960, 640);
            // Docked in reverse order of adding: the menu, the help, the left panel, then the
            // configuration control takes the rest.
            this.Controls.Add(this.deviceConfigurationControl);
            this.Controls.Add(this.leftPanel);
            this.Controls.Add(this.helpUserControl);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.MinimumSize = new System.Drawing.Size(700, 560);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SelriNo";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.leftPanel.ResumeLayout(false);
            this.devicesGroupBox.ResumeLayout(false);
            this.deviceGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.devicePictureBox)).EndInit();
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // ShowMinimized has to be set before Load runs, because it is read only here.
            if (ShowMinimized)
            {
                // Set once the window is up: Mono drops a window state set before it is mapped.
                BeginInvoke((MethodInvoker)(() => this.WindowState = FormWindowState.Minimized));
            }

            // Both handlers are attached before StartDevicePolling, so devices found by the first
            // poll reach them.
            BuddyDevice.BuddyDevicePluggedIn += BuddyDevice_BuddyDevicePluggedIn;
            BuddyDevice.BuddyDevicePluggedOut += BuddyDevice_BuddyDevicePluggedOut;
            BuddyDevice.StartDevicePolling();

            // The check runs in the background, and its result arrives in
            // updateManager_LatestVersionCompleted off the UI thread.
            if (settings.CheckForUpdatesOnStartup)
            {
                var updateManager = new UpdateManager();
                updateManager.LatestVersionCompleted += updateManager_LatestVersionCompleted;
                updateManager.GetLatestVersionAsync();
            }
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Polling is stopped before the handlers are detached, so no plug event from a poll
            // still running lands on a closed window.
            BuddyDevice.StopDevicePolling();
            BuddyDevice.BuddyDevicePluggedIn -= BuddyDevice_BuddyDevicePluggedIn;
            BuddyDevice.BuddyDevicePluggedOut -= BuddyDevice_BuddyDevicePluggedOut;
        }

        /// <summary>
        /// Runs on the polling thread, which waits meanwhile, so the device's table is read here
        /// and only the finished manager is handed to the UI thread.
        /// </summary>
        private void BuddyDevice_BuddyDevicePluggedIn(BuddyDevice device)
        {
            // A device in its bootloader has no event table to configure.
            if (device.IsBootloader)
            {
                return;
            }

            // The lookup goes by list order with Find. For example, with configuration A listing
            // 0x1234 and B listing 0, product 0x1234 gets A and product 0x9999 gets B. If no
            // configuration lists 0, product 0x9999 is logged and never listed.
            int productId = device.GetProductId();
            // An exact product id wins over a configuration for any product (0).
            DeviceConfiguration configuration = StaticUtility.Configurations.Find(c => c.ProductIds.Contains(productId))
                ?? StaticUtility.Configurations.Find(c => c.ProductIds.Contains(0));
            if (configuration == null)
            {
                Logger.Log("No configuration for product id 0x{0:X}", productId);
                return;
            }

            // Each plug-in makes a new manager with an empty entry list, which
            // LoadEventsFromDevice then fills from the device.
            var manager = new DeviceManager
            {
                BuddyDevice = device,
                DeviceConfiguration = configuration,
                EventTableEntryList = new EventTableEntryList()
            };
            try
            {
                manager.LoadEventsFromDevice();
            }
            catch (Exception exception)
            {
                // The device is still offered; "Load actions" can try again.
                Logger.Log("Error loading events from device: {0}", exception.Message);
            }

            // Started here for every configured device, even one whose events failed to load, and
            // before the device shows in the list.
            new VoiceCommandEngine(manager).Start();

            // BeginInvoke queues AddDevice on the UI thread without waiting, because controls may
            // only be touched there.
            BeginInvoke(new Action<DeviceManager>(AddDevice), manager);
        }

        private void BuddyDevice_BuddyDevicePluggedOut(BuddyDevice device)
        {
            // Queued on the UI thread like AddDevice. Since the queue keeps its order, a removal
            // runs after the addition of the same device.
            BeginInvoke(new Action<BuddyDevice>(RemoveDevice), device);
        }

        private void AddDevice(DeviceManager manager)
        {
            // Setting SelectedIndex raises SelectedIndexChanged, which leads to SelectDevice. Only
            // the first device is selected this way; later ones leave the current selection alone.
            devicesListBox.Items.Add(manager);
            if (devicesListBox.SelectedIndex < 0)
            {
                devicesListBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Finds the device by reference. A device never listed, such as one in its bootloader or
        /// one without a configuration, matches nothing, and the final SelectDevice then returns
        /// early.
        /// </summary>
        private void RemoveDevice(BuddyDevice device)
        {
            for (int i = 0; i < devicesListBox.Items.Count; i++)
            {
                if (((DeviceManager)devicesListBox.Items[i]).BuddyDevice == device)
                {
                    devicesListBox.Items.RemoveAt(i);
                    // The selection moves to the device that took its place, or the one before.
                    if (devicesListBox.SelectedIndex < 0 && devicesListBox.Items.Count > 0)
                    {
                        // Example: with [A, B, C] and B selected at index 1, removing B selects C,
                        // now at 1. Removing a selected C at index 2 selects Math.Min(2, 1) = 1,
                        // which is B. An emptied list keeps index -1.
                        devicesListBox.SelectedIndex = Math.Min(i, devicesListBox.Items.Count - 1);
                    }
                    break;
                }
            }
            // A removal does not always raise SelectedIndexChanged, so the selection is applied
            // here as well.
            SelectDevice(devicesListBox.SelectedItem as DeviceManager);
        }

        private void devicesListBox_Format(object sender, ListControlConvertEventArgs e)
        {
            // Shows the configuration's name, so two devices of the same kind get the same text.
            e.Value = ((DeviceManager)e.ListItem).DeviceConfiguration.Name;
        }

        private void devicesListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            SelectDevice(devicesListBox.SelectedItem as DeviceManager);
        }

        private void SelectDevice(DeviceManager manager)
        {
            // Both RemoveDevice and SelectedIndexChanged can call this for one change, and this
            // check makes the second call do nothing.
            if (manager == selectedDevice)
            {
                return;
            }
            selectedDevice = manager;
            // The properties and firmware handlers use selectedDevice, so they are only reachable
            // while a device is selected.
            devicePropertiesToolStripMenuItem.Enabled = manager != null;
            firmwareUpdateToolStripMenuItem.Enabled = manager != null;

            ShowDevicePicture(manager);

            if (DeviceSelectionChanged != null)
            {
                DeviceSelectionChanged(manager);
            }
        }

        /// <summary>
        /// Shows the device's picture with one presenter per device object, or the no-device
        /// picture for null.
        /// </summary>
        private void ShowDevicePicture(DeviceManager manager)
        {
            // Disposing a control takes it out of its parent's Controls, so index 0 walks through
            // every presenter. A foreach would fail here because the collection shrinks.
            while (devicePictureBox.Controls.Count > 0)
            {
                devicePictureBox.Controls[0].Dispose();
            }

            // The old image is kept until the new one is set and then disposed, so the picture box
            // never holds a disposed image.
            Image oldImage = devicePictureBox.Image;
            if (manager == null)
            {
                deviceGroupBox.Text = "Device";
                devicePictureBox.Image = Image.FromFile(SpecialFiles.NoDevicePictureFileName);
            }
            else
            {
                deviceGroupBox.Text = manager.DeviceConfiguration.Name + " (" + manager.DeviceConfiguration.Manufacturer + ")";
                // The image file name in the configuration is resolved against the installation
                // configuration folder.
                devicePictureBox.Image = Image.FromFile(Path.Combine(SpecialFolders.InstallationConfiguration, manager.DeviceConfiguration.ImageFileName));

                foreach (DeviceObject deviceObject in manager.DeviceConfiguration.DeviceObjects)
                {
                    var presenter = new DeviceObjectImagePresenter(deviceObject);
                    presenter.DeviceObjectImagePresenterSelected += presenter_DeviceObjectImagePresenterSelected;
                    // The presenters are children of the picture box, so the disposal loop above
                    // removes them on the next redraw.
                    devicePictureBox.Controls.Add(presenter);
                }
            }
            if (oldImage != null)
            {
                oldImage.Dispose();
            }
        }

        private void presenter_DeviceObjectImagePresenterSelected(DeviceObjectImagePresenter presenter)
        {
            // The configuration control shows and edits the actions of the object whose presenter
            // was chosen.
            deviceConfigurationControl.presenter_DeviceObjectImagePresenterSelected(presenter);
        }

        #region Menu

        private static Version ProgramVersion
        {
            // This is the assembly version that both the update checks and About compare or show.
            get { return Assembly.GetExecutingAssembly().GetName().Version; }
        }

        /// <summary>
        /// Runs on the update manager's thread.
        /// </summary>
        private void updateManager_LatestVersionCompleted(Version version)
        {
            BeginInvoke(new Action<Version>(ShowNewerVersion), version);
        }

        private void ShowNewerVersion(Version version)
        {
            if (version != null && version > ProgramVersion)
            {
                FeedbackUtil.Positive("SelriNo " + version + " is available (this is " + ProgramVersion + ").");
            }
        }

        private void devicePropertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The using block disposes the dialog once ShowDialog returns.
            using (var window = new DevicePropertiesWindow(selectedDevice))
            {
                window.ShowDialog(this);
            }
        }

        private void firmwareUpdateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BuddyDevice device = selectedDevice.BuddyDevice;
            // The raw device version is turned into a Version so FindNewerFirmware can compare it.
            // A null result means nothing newer exists.
            Version deviceVersion = FirmwareUtility.ToVersion(device.GetDeviceVersion());
            BuddyFirmware firmware = FirmwareUtility.FindNewerFirmware(deviceVersion);
            if (firmware == null)
            {
                FeedbackUtil.Positive("The device's firmware " + deviceVersion + " is up to date.");
                return;
            }
            if (MessageBox.Show("Firmware " + firmware.Version + " is available; the device has " + deviceVersion + ".\n\n"
                + "Update the device now? Keep it plugged in until the update has finished.",
                "SelriNo", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            // The update runs on the UI thread, so the window does not respond until it ends. The
            // finally block restores the cursor even when the update fails.
            Cursor = Cursors.WaitCursor;
            try
            {
                // The version in the message is the one UpdateFirmware returns, not the one the
                // firmware was offered as.
                FeedbackUtil.Positive("The firmware update has finished: the device now has firmware " + FirmwareUtility.UpdateFirmware(device, firmware) + ".");
            }
            catch (Exception exception)
            {
                FeedbackUtil.Negative("The firmware update failed: " + exception.Message);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void runOnStartupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The state is flipped and then read back, so the check mark shows what the manager
            // reports rather than the intended state.
            startupManager.RunOnStartup(!startupManager.RunsOnStartup());
            runOnStartupToolStripMenuItem.Checked = startupManager.RunsOnStartup();
        }

        private void checkForUpdatesOnStartupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // With CheckOnClick, Checked has already flipped when Click fires, so this reads the
            // new choice.
            settings.CheckForUpdatesOnStartup = checkForUpdatesOnStartupToolStripMenuItem.Checked;
            SettingsUtility.SaveSettings(settings);
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Close raises FormClosed, which stops device polling.
            Close();
        }

        private void helpIndexToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Mono runs the file itself instead of its handler, so Linux names the handler.
                if (ExecutingPlatform.Platform == Platform.Linux)
                {
                    // The path is quoted so a path with spaces stays a single argument.
                    Process.Start("xdg-open", "\"" + SpecialFiles.HelpIndexFileName + "\"");
                }
                else
                {
                    Process.Start(SpecialFiles.HelpIndexFileName);
                }
            }
            catch (Exception exception)
            {
                // The path is shown so the user can open the help by hand.
                FeedbackUtil.Negative("The help could not be opened: " + exception.Message + "\n\n" + SpecialFiles.HelpIndexFileName);
            }
        }

        private void logWindowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A closed log window is disposed; without it the next line opens a new one.
            if (Logger.LoggingConsole != null && Logger.LoggingConsole.IsDisposed)
            {
                Logger.LoggingConsole = null;
            }
            Logger.Enable = true;
            Logger.ShowLogWindow = true;
            // Logged here, on the UI thread, so the log window is made on this thread.
            Logger.Log("Log window opened");
        }

        private void checkForUpdatesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // This runs synchronously on the UI thread. Unlike the check at startup, it also
            // reports a failed read and an up-to-date program.
            Version version = UpdateManager.GetLatestVersion();
            if (version == null)
            {
                FeedbackUtil.Negative("The latest version could not be read.");
            }
            else if (version > ProgramVersion)
            {
                ShowNewerVersion(version);
            }
            else
            {
                FeedbackUtil.Positive("SelriNo " + ProgramVersion + " is up to date.");
            }
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show("SelriNo\nVersion " + ProgramVersion, "About SelriNo", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        #endregion
    }
}
