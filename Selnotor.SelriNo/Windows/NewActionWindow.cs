/*
 * Builds one new event table entry for a given device object. The event list holds every EventType
 * value, and the action list holds a fixed set of ActionType values, both shown by display name.
 * OK fills the entry's event with the object's index and object type, wraps the entry in a
 * presenter and closes the dialog with OK. Cancel leaves EventTableEntryPresenter null, so callers
 * read it only after ShowDialog returns OK.
 */
using System;
using System.Windows.Forms;

using Selnotor.Bdk.VendorInterface;
using Selnotor.SelriNo.Configuration;
using Selnotor.SelriNo.Presenters;

namespace Selnotor.SelriNo.Windows
{
    /// <summary>
    /// Asks for the event and the action type of a new event table entry on one device object. OK
    /// leaves the entry, with its action zeroed, in EventTableEntryPresenter.
    /// </summary>
    public class NewActionWindow : Form
    {
        private System.ComponentModel.IContainer components;

        private Label label1;
        private ComboBox eventTypeComboBox;
        private Label label2;
        private ComboBox actionTypeComboBox;
        private Button okButton;
        private Button cancelButton;

        public DeviceObject DeviceObject { get; private set; }

        public EventTableEntryPresenter EventTableEntryPresenter { get; private set; }

        public NewActionWindow(DeviceObject deviceObject)
        {
            InitializeComponent();
            DeviceObject = deviceObject;
            this.Text = "New Action for " + deviceObject.Name;

            // Every value of the enum is offered, in the order Enum.GetValues returns them.
            foreach (EventType eventType in Enum.GetValues(typeof(EventType)))
            {
                eventTypeComboBox.Items.Add(eventType);
            }
            // Only the types with an editor are offered; a multi action is made of several entries
            // and cannot start as a single one.
            actionTypeComboBox.Items.AddRange(new object[] {
                ActionType.None, ActionType.Keyboard, ActionType.Mouse, ActionType.Joystick,
                ActionType.Keycode, ActionType.Led, ActionType.Volume, ActionType.ExecSpeech });
            // The first items are selected so the lists, which cannot be typed into, never reach
            // OK without a selection.
            eventTypeComboBox.SelectedIndex = 0;
            actionTypeComboBox.SelectedIndex = 0;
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
            this.eventTypeComboBox = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.actionTypeComboBox = new System.Windows.Forms.ComboBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // label1
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(38, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Event:";
            // eventTypeComboBox
            this.eventTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.eventTypeComboBox.FormattingEnabled = true;
            this.eventTypeComboBox.Location = new System.Drawing.Point(90, 12);
            this.eventTypeComboBox.Name = "eventTypeComboBox";
            this.eventTypeComboBox.Size = new System.Drawing.Size(160, 21);
            this.eventTypeComboBox.TabIndex = 1;
            this.eventTypeComboBox.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.eventTypeComboBox_Format);
            // label2
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 42);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(40, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Action:";
            // actionTypeComboBox
            this.actionTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.actionTypeComboBox.FormattingEnabled = true;
            this.actionTypeComboBox.Location = new System.Drawing.Point(90, 39);
            this.actionTypeComboBox.Name = "actionTypeComboBox";
            this.actionTypeComboBox.Size = new System.Drawing.Size(160, 21);
            this.actionTypeComboBox.TabIndex = 3;
            this.actionTypeComboBox.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.actionTypeComboBox_Format);
            // okButton
            this.okButton.Location = new System.Drawing.Point(94, 74);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 4;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // cancelButton
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(175, 74);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // NewActionWindow
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(262, 109);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.actionTypeComboBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.eventTypeComboBox);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewActionWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New Action";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void eventTypeComboBox_Format(object sender, ListControlConvertEventArgs e)
        {
            e.Value = Utils.Convert.ToDisplayName((EventType)e.ListItem);
        }

        private void actionTypeComboBox_Format(object sender, ListControlConvertEventArgs e)
        {
            e.Value = Utils.Convert.ToDisplayName((ActionType)e.ListItem);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            EventTableEntry entry = new EventTableEntry();
            // The event stores the index as a byte, so only indexes 0 to 255 keep their value.
            entry.Event.Index = (byte)DeviceObject.Index;
            entry.Event.ObjectType = DeviceObject.ObjectType;
            entry.Event.EventType = (EventType)eventTypeComboBox.SelectedItem;
            entry.ActionType = (ActionType)actionTypeComboBox.SelectedItem;

            // The presenter is set before DialogResult, so the caller finds it as soon as
            // ShowDialog returns.
            EventTableEntryPresenter = new EventTableEntryPresenter(entry);
            // Setting DialogResult closes the modal dialog, and ShowDialog then returns OK.
            this.DialogResult = DialogResult.OK;
        }
    }
}
