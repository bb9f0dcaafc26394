/*
 * Lists the stored profiles that match the connected device's product id and enables the buttons
 * according to the selection. Loading swaps the device manager's event table entries for the
 * chosen profile's deserialized ones and then closes with OK. Rename and delete go through
 * ProfilesManager and then reload the list. The manager must already hold a BuddyDevice when the
 * window is built, because the constructor reads its product id.
 */
using System;
using System.Windows.Forms;

using Selnotor.Bdk.Utils;
using Selnotor.SelriNo.Configuration;
using Selnotor.SelriNo.Utils;

namespace Selnotor.SelriNo.Windows
{
    /// <summary>
    /// Replaces the device's event table with a profile's; the user's own profiles can also be
    /// renamed and deleted here.
    /// </summary>
    public class LoadActionsFromProfileWindow : Form
    {
        private System.ComponentModel.IContainer components;

        private Label label1;
        private ListBox profilesListBox;
        private Button loadButton;
        private Button renameButton;
        private Button deleteButton;
        private Button cancelButton;

        public DeviceManager DeviceManager { get; private set; }

        private ProfilesManager ProfilesManager { get; set; }

        public LoadActionsFromProfileWindow(DeviceManager manager)
        {
            InitializeComponent();
            DeviceManager = manager;

            ProfilesManager = new ProfilesManager();
            RefreshProfiles();
        }

        private void RefreshProfiles()
        {
            // Rebinding reloads the list after a rename or delete. SetButtons is called directly
            // so the buttons match whatever selection the new binding leaves, including none when
            // the list is empty.
            profilesListBox.DataSource = ProfilesManager.FilterForProductId(DeviceManager.BuddyDevice.GetProductId());
            SetButtons();
        }

        private DeviceProfile SelectedProfile
        {
            // Null when nothing is selected, so callers check it before use.
            get { return profilesListBox.SelectedItem as DeviceProfile; }
        }

        /// <summary>
        /// Shipped profiles can only be loaded; rename and delete are for the user's own.
        /// </summary>
        private void SetButtons()
        {
            // With a shipped profile selected (Custom false), only Load is enabled; a custom
            // profile enables all three buttons, and no selection disables them all.
            loadButton.Enabled = SelectedProfile != null;
            renameButton.Enabled = SelectedProfile != null && SelectedProfile.Custom;
            deleteButton.Enabled = renameButton.Enabled;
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
            this.label1 = new System.Windows.Forms.Label();
            this.profilesListBox = new System.Windows.Forms.ListBox();
            this.loadButton = new System.Windows.Forms.Button();
            this.renameButton = new System.Windows.Forms.Button();
            this.deleteButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // label1
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(200, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Choose a profile to load:";
            // profilesListBox
            this.profilesListBox.DisplayMember = "ProfileName";
            this.profilesListBox.FormattingEnabled = true;
            this.profilesListBox.Location = new System.Drawing.Point(12, 29);
            this.profilesListBox.Name = "profilesListBox";
            this.profilesListBox.Size = new System.Drawing.Size(186, 225);
            this.profilesListBox.TabIndex = 1;
            this.profilesListBox.SelectedIndexChanged += new System.EventHandler(this.profilesListBox_SelectedIndexChanged);
            this.profilesListBox.DoubleClick += new System.EventHandler(this.loadButton_Click);
            // loadButton
            this.loadButton.Location = new System.Drawing.Point(204, 29);
            this.loadButton.Name = "loadButton";
            this.loadButton.Size = new System.Drawing.Size(139, 23);
            this.loadButton.TabIndex = 2;
            this.loadButton.Text = "Load profile";
            this.loadButton.UseVisualStyleBackColor = true;
            this.loadButton.Click += new System.EventHandler(this.loadButton_Click);
            // renameButton
            this.renameButton.Location = new System.Drawing.Point(204, 58);
            this.renameButton.Name = "renameButton";
            this.renameButton.Size = new System.Drawing.Size(139, 23);
            this.renameButton.TabIndex = 3;
            this.renameButton.Text = "Rename profile";
            this.renameButton.UseVisualStyleBackColor = true;
            this.renameButton.Click += new System.EventHandler(this.renameButton_Click);
            // deleteButton
            this.deleteButton.Location = new System.Drawing.Point(204, 87);
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.Size = new System.Drawing.Size(139, 23);
            this.deleteButton.TabIndex = 4;
            this.deleteButton.Text = "Delete profile";
            this.deleteButton.UseVisualStyleBackColor = true;
            this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
            // cancelButton
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(268, 231);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // LoadActionsFromProfileWindow
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(354, 272);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.deleteButton);
            this.Controls.Add(this.renameButton);
            this.Controls.Add(this.loadButton);
            this.Controls.Add(this.profilesListBox);
            this.Controls.Add(this.label1);
            this.Name = "LoadActionsFromProfileWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Load Actions From Profile";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void profilesListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetButtons();
        }

        /// <summary>
        /// This handler also runs on a double-click in the list, so it checks for a selection
        /// itself instead of relying on the disabled button.
        /// </summary>
        private void loadButton_Click(object sender, EventArgs e)
        {
            DeviceProfile profile = SelectedProfile;
            if (profile == null)
            {
                return;
            }

            // The device's own list is refilled, so the grid and a later save see the profile's
            // entries.
            var entries = EventTableSerializer.DeSerialize(profile.RawEventTable);
            // Deserializing happens before Clear, so if DeSerialize throws, the current entries
            // are still intact.
            DeviceManager.EventTableEntryList.Clear();
            DeviceManager.EventTableEntryList.LoadFromList(entries);

            // Setting DialogResult closes the modal form and tells the caller that the entries
            // changed; Cancel leaves them as they were.
            this.DialogResult = DialogResult.OK;
        }

        private void renameButton_Click(object sender, EventArgs e)
        {
            // There is no null check here because the button is enabled only while a custom
            // profile is selected.
            DeviceProfile profile = SelectedProfile;
            NewProfileWindow newProfileWindow = new NewProfileWindow();
            newProfileWindow.ProfileName = profile.ProfileName;
            // Cancelling the name dialog keeps the old name.
            if (newProfileWindow.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            ProfilesManager.RenameProfile(profile, newProfileWindow.ProfileName);
            RefreshProfiles();
        }

        private void deleteButton_Click(object sender, EventArgs e)
        {
            DeviceProfile profile = SelectedProfile;
            // Any answer other than OK leaves the profile in place.
            if (MessageBox.Show("Are you sure you want to delete profile "
                + "\"" + profile.ProfileName + "\"?", "Warning", MessageBoxButtons.OKCancel) != DialogResult.OK)
            {
                return;
            }

            ProfilesManager.DeleteProfile(profile);
            RefreshProfiles();
        }
    }
}
