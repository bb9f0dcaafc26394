/*
 * A fixed-size dialog with a read-only grid of device facts. The grid is filled once in the
 * constructor, from the manager's configuration and from its connected device, and does not update
 * while the dialog stays open.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using Selnotor.Bdk;
using Selnotor.SelriNo.Controls;
using Selnotor.SelriNo.Utils;

namespace Selnotor.SelriNo.Windows
{
    /// <summary>
    /// Shows the selected device's properties, read from its configuration and from the device.
    /// </summary>
    public class DevicePropertiesWindow : Form
    {
        private System.ComponentModel.IContainer components;

        private DataGridView propertiesDataGridView;
        private Button closeButton;

        public DevicePropertiesWindow(DeviceManager manager)
        {
            InitializeComponent();
            propertiesDataGridView.DataSource = GetDeviceProperties(manager);
        }

        /// <summary>
        /// Name, manufacturer, vendor and product id, unique id, firmware version and peripherals.
        /// </summary>
        public static List<DeviceProperty> GetDeviceProperties(DeviceManager manager)
        {
            // Five of the seven values come from the device object and two from the stored
            // configuration. Ids print as four hex digits after "0x", so 26 becomes "0x001A". The
            // firmware version goes through FirmwareUtility.ToVersion, so it shows as
            // Major.Minor.Build.
            BuddyDevice device = manager.BuddyDevice;
            return new List<DeviceProperty>
            {
                new DeviceProperty("Name", manager.DeviceConfiguration.Name),
                new DeviceProperty("Manufacturer", manager.DeviceConfiguration.Manufacturer),
                new DeviceProperty("Vendor id", "0x" + device.GetVendorId().ToString("X4")),
                new DeviceProperty("Product id", "0x" + device.GetProductId().ToString("X4")),
                new DeviceProperty("Unique id", device.UniqueID),
                new DeviceProperty("Firmware version", FirmwareUtility.ToVersion(device.GetDeviceVersion()).ToString()),
                new DeviceProperty("Peripherals", device.GetDeviceCapabilities().Peripherals.ToString())
            };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The close button carries DialogResult.OK and is the AcceptButton, so when the dialog is
        /// shown with ShowDialog, a click or Enter closes it without a handler of its own.
        /// </summary>
        private void InitializeComponent()
        {
            this.propertiesDataGridView = new System.Windows.Forms.DataGridView();
            this.closeButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.propertiesDataGridView)).BeginInit();
            this.SuspendLayout();
            // propertiesDataGridView
            this.propertiesDataGridView.AllowUserToAddRows = false;
            this.propertiesDataGridView.AllowUserToDeleteRows = false;
            this.propertiesDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.propertiesDataGridView.Location = new System.Drawing.Point(12, 12);
            this.propertiesDataGridView.Name = "propertiesDataGridView";
            this.propertiesDataGridView.ReadOnly = true;
            this.propertiesDataGridView.RowHeadersVisible = false;
            this.propertiesDataGridView.Size = new System.Drawing.Size(400, 200);
            this.propertiesDataGridView.TabIndex = 0;
            // closeButton
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.closeButton.Location = new System.Drawing.Point(337, 222);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.TabIndex = 1;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            // DevicePropertiesWindow
            this.AcceptButton = this.closeButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(424, 257);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.propertiesDataGridView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DevicePropertiesWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Device Properties";
            ((System.ComponentModel.ISupportInitialize)(this.propertiesDataGridView)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
