/*
 * A dialog that saves the device's current event table into a stored profile, either as a new
 * profile or over an existing one. The list shows only profiles for the connected device's product
 * id. Each successful path serializes DeviceManager.EventTableEntryList, marks the profile Custom,
 * writes ProfilesManager to file and sets DialogResult, which closes the modal form.
 * Double-clicking a list item runs the same handler as the overwrite button.
 */
using System;
using System.Windows.Forms;

using Selnotor.Bdk.Utils;
using Selnotor.SelriNo.Configuration;
using Selnotor.SelriNo.Utils;

namespace Selnotor.SelriNo.Windows
{
	public class SaveActionsToProfileWindow : Form
	{
        private System.ComponentModel.IContainer components;

        private ListBox profilesListBox;
        private Label label1;
        private Button overwriteProfileButton;
        private Button createNewProfileButton;
        private Button cancelButton;

		public DeviceManager DeviceManager { get; private set; }
		
		/// <summary>
		/// One ProfilesManager instance both fills the list and saves the file, so in-place edits
		/// to listed profiles reach SaveToFile.
		/// </summary>
		private ProfilesManager ProfilesManager { get; set; }

        public SaveActionsToProfileWindow(DeviceManager manager)
		{
            InitializeComponent();
			DeviceManager = manager;

            ProfilesManager = new ProfilesManager();
			profilesListBox.DataSource = ProfilesManager.FilterForProductId(DeviceManager.BuddyDevice.GetProductId());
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveActionsToProfileWindow));
            this.profilesListBox = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.overwriteProfileButton = new System.Windows.Forms.Button();
            this.createNewProfileButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // profilesListBox
            this.profilesListBox.DisplayMember = "ProfileName";
            this.profilesListBox.FormattingEnabled = true;
            this.profilesListBox.Location = new System.Drawing.Point(12, 29);
            this.profilesListBox.Name = "profilesListBox";
            this.profilesListBox.Size = new System.Drawing.Size(186, 225);
            this.profilesListBox.TabIndex = 2;
            this.profilesListBox.DoubleClick += new System.EventHandler(this.overwriteProfileButton_Click);
            // label1
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(252, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Choose a profile to overwrite or create a new profile:";
            // overwriteProfileButton
            this.overwriteProfileButton.Location = new System.Drawing.Point(204, 58);
            this.overwriteProfileButton.Name = "overwriteProfileButton";
            this.overwriteProfileButton.Size = new System.Drawing.Size(139, 23);
            this.overwriteProfileButton.TabIndex = 4;
            this.overwriteProfileButton.Text = "Overwrite existing profile";
            this.overwriteProfileButton.UseVisualStyleBackColor = true;
            this.overwriteProfileButton.Click += new System.EventHandler(this.overwriteProfileButton_Click);
            // createNewProfileButton
            this.createNewProfileButton.Location = new System.Drawing.Point(204, 29);
            this.createNewProfileButton.Name = "createNewProfileButton";
            this.createNewProfileButton.Size = new System.Drawing.Size(139, 23);
            this.createNewProfileButton.TabIndex = 5;
            this.createNewProfileButton.Text = "Create new profile";
            this.createNewProfileButton.UseVisualStyleBackColor = true;
            this.createNewProfileButton.Click += new System.EventHandler(this.createNewProfileButton_Click);
            // cancelButton
            this.cancelButton.Location = new System.Drawing.Point(268, 231);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 6;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // SaveActionsToProfileWindow
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(354, 272);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.createNewProfileButton);
            this.Controls.Add(this.overwriteProfileButton);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.profilesListBox);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SaveActionsToProfileWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Save Actions To Profile";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Setting DialogResult closes the dialog when it is shown modally, and no profile is
        /// changed.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void createNewProfileButton_Click(object sender, EventArgs e)
        {
            NewProfileWindow newProfileWindow = new NewProfileWindow();
            // Cancelling the name prompt leaves this dialog open, so the user can pick another
            // option.
            if (newProfileWindow.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }

            DeviceProfile profile = new DeviceProfile();

            profile.ProductId = DeviceManager.BuddyDevice.GetProductId();
            profile.ProfileName = newProfileWindow.ProfileName;
            profile.RawEventTable = EventTableSerializer.Serialize(this.DeviceManager.EventTableEntryList.SaveToList());

            this.ProfilesManager.AddDeviceProfile(profile);
            // Custom is set after the profile is added but before SaveToFile is called.
            profile.Custom = true;

            this.ProfilesManager.SaveToFile();

            this.DialogResult = DialogResult.OK;
        }

        private void overwriteProfileButton_Click(object sender, EventArgs e)
        {
            // A double-click on an empty area of the list can also arrive here with no selection,
            // and this check handles that case.
            DeviceProfile profile = profilesListBox.SelectedItem as DeviceProfile;
            if (profile == null)
            {
                MessageBox.Show("Please select a device profile to overwrite.", "Error");
                return;
            }

            if (MessageBox.Show("Are you sure you want to overwrite existing profile "
                + "\"" + profile.ProfileName + "\"?", "Warning", MessageBoxButtons.OKCancel) != DialogResult.OK)
            {
                return;
            }

            // The selected profile object is changed in place. Its name and product id are kept,
            // and only its event table is replaced.
            profile.RawEventTable = EventTableSerializer.Serialize(this.DeviceManager.EventTableEntryList.SaveToList());
            profile.Custom = true;

            this.ProfilesManager.SaveToFile();
            
            // DialogResult is set to OK only after SaveToFile is called, so the caller sees OK
            // only after the save has run.
            this.DialogResult = DialogResult.OK;
        }
	}
}
