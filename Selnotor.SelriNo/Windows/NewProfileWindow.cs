/*
 * A small fixed-size dialog that asks for a profile name and enables OK only while the trimmed
 * name is non-empty. Enter goes to OK and Escape to Cancel. The caller reads ProfileName after the
 * dialog closes with a result of OK.
 */
using System;
using System.Windows.Forms;

namespace Selnotor.SelriNo.Windows
{
    /// <summary>
    /// Asks for a profile name; OK is offered only while the name is not empty.
    /// </summary>
    public class NewProfileWindow : Form
    {
        private System.ComponentModel.IContainer components;

        private Label label1;
        private TextBox profileNameTextBox;
        private Button okButton;
        private Button cancelButton;

        /// <summary>
        /// The name as typed, without leading and trailing blanks.
        /// </summary>
        public string ProfileName
        {
            get { return profileNameTextBox.Text.Trim(); }
            set { profileNameTextBox.Text = value; }
        }

        public NewProfileWindow()
        {
            InitializeComponent();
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
            this.profileNameTextBox = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // label1
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(68, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Profile name:";
            // profileNameTextBox
            this.profileNameTextBox.Location = new System.Drawing.Point(90, 12);
            this.profileNameTextBox.Name = "profileNameTextBox";
            this.profileNameTextBox.Size = new System.Drawing.Size(200, 20);
            this.profileNameTextBox.TabIndex = 1;
            this.profileNameTextBox.TextChanged += new System.EventHandler(this.profileNameTextBox_TextChanged);
            // okButton
            this.okButton.Enabled = false;
            this.okButton.Location = new System.Drawing.Point(134, 45);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // cancelButton
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(215, 45);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // NewProfileWindow
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(302, 80);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.profileNameTextBox);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewProfileWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Profile Name";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void profileNameTextBox_TextChanged(object sender, EventArgs e)
        {
            // The name is trimmed first, so a name made only of spaces keeps OK disabled: "  "
            // trims to "" and its Length is 0.
            okButton.Enabled = ProfileName.Length > 0;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Enter presses the accept button; without a name the window stays.
            if (ProfileName.Length == 0)
            {
                return;
            }
            // okButton has no DialogResult of its own, so the form closes with OK only through
            // this line.
            this.DialogResult = DialogResult.OK;
        }
    }
}
