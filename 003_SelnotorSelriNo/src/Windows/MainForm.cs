using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Selnotor.Bdk;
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

        public static MainForm MainFormReference { get; private set; }

        private System.ComponentModel.IContainer components;

        private MenuStrip menuStrip;
        private Panel leftPanel;
        private GroupBox devicesGroupBox;
        private ListBox devicesListBox;
        private GroupBox deviceGroupBox;
        private PictureBox devicePictureBox;
        private DeviceConfigurationControl deviceConfigurationControl;
        private HelpUserControl helpUserControl;

        private DeviceManager selectedDevice;

        /// <summary>
        /// Set before the window is shown to start it minimized.
        /// </summary>
        public bool ShowMinimized { get; set; }

        public MainForm()
        {
            MainFormReference = this;
            InitializeComponent();

            HelpContext.Initialize(helpUserControl);
            HelpContext.SetHelpContext(HelpSectionUri.DeviceConfiguration);

            // Read here so a broken configurations file stops the start with its error, instead of
            // failing on the polling thread, where every device would be dropped unseen.
            Logger.Log("Read {0} device configurations", StaticUtility.Configurations.Count);

            ShowDevicePicture(null);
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
            this.SuspendLayout();
            // menuStrip
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(960, 24);
            this.menuStrip.TabIndex = 0;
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
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            if (ShowMinimized)
            {
                this.WindowState = FormWindowState.Minimized;
            }

            BuddyDevice.BuddyDevicePluggedIn += BuddyDevice_BuddyDevicePluggedIn;
            BuddyDevice.BuddyDevicePluggedOut += BuddyDevice_BuddyDevicePluggedOut;
            BuddyDevice.StartDevicePolling();
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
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

            int productId = device.GetProductId();
            // An exact product id wins over a configuration for any product (0).
            DeviceConfiguration configuration = StaticUtility.Configurations.Find(c => c.ProductIds.Contains(productId))
                ?? StaticUtility.Configurations.Find(c => c.ProductIds.Contains(0));
            if (configuration == null)
            {
                Logger.Log("No configuration for product id 0x{0:X}", productId);
                return;
            }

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

            new VoiceCommandEngine(manager).Start();

            BeginInvoke(new Action<DeviceManager>(AddDevice), manager);
        }

        private void BuddyDevice_BuddyDevicePluggedOut(BuddyDevice device)
        {
            BeginInvoke(new Action<BuddyDevice>(RemoveDevice), device);
        }

        private void AddDevice(DeviceManager manager)
        {
            devicesListBox.Items.Add(manager);
            if (devicesListBox.SelectedIndex < 0)
            {
                devicesListBox.SelectedIndex = 0;
            }
        }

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
            e.Value = ((DeviceManager)e.ListItem).DeviceConfiguration.Name;
        }

        private void devicesListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            SelectDevice(devicesListBox.SelectedItem as DeviceManager);
        }

        private void SelectDevice(DeviceManager manager)
        {
            if (manager == selectedDevice)
            {
                return;
            }
            selectedDevice = manager;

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
            while (devicePictureBox.Controls.Count > 0)
            {
                devicePictureBox.Controls[0].Dispose();
            }

            Image oldImage = devicePictureBox.Image;
            if (manager == null)
            {
                deviceGroupBox.Text = "Device";
                devicePictureBox.Image = Image.FromFile(SpecialFiles.NoDevicePictureFileName);
            }
            else
            {
                deviceGroupBox.Text = manager.DeviceConfiguration.Name + " (" + manager.DeviceConfiguration.Manufacturer + ")";
                devicePictureBox.Image = Image.FromFile(Path.Combine(SpecialFolders.InstallationConfiguration, manager.DeviceConfiguration.ImageFileName));

                foreach (DeviceObject deviceObject in manager.DeviceConfiguration.DeviceObjects)
                {
                    var presenter = new DeviceObjectImagePresenter(deviceObject);
                    presenter.DeviceObjectImagePresenterSelected += presenter_DeviceObjectImagePresenterSelected;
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
            deviceConfigurationControl.presenter_DeviceObjectImagePresenterSelected(presenter);
        }
    }
}
