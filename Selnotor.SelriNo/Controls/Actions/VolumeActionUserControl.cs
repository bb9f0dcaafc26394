/*
 * Maps the entry's VolumeAction to two mute drop-downs and four step check boxes, one row each for
 * microphone and speaker. SetEventTableEntryPresenter copies the action into the controls while
 * the presenter property is null, then stores it. All six controls share ActionChanged, which
 * reads every control, builds a new VolumeAction and replaces the entry's action. Step counts
 * therefore round-trip only as 0 or 1: a MicVolumeInc of 3 shows checked and is written as 1 at
 * the next change in this editor.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Selnotor.Bdk.VendorInterface;
using Selnotor.SelriNo.Presenters;
using Selnotor.SelriNo.Utils.Help;

namespace Selnotor.SelriNo.Controls.Actions
{
	/// <summary>
	/// Edits the volume action of one event table entry: mute state and volume steps of the
	/// microphone and the speaker. Every change rebuilds the action from the controls, writes it
	/// to the entry and raises EventTableEntryPresenterChanged.
	/// </summary>
	public class VolumeActionUserControl : UserControl, IActionUserControl
	{
		private IContainer components;
		private GroupBox groupBox1;
		private Label label1;
		private ComboBox micMuteComboBox;
		private CheckBox micVolumeIncCheckBox;
		private CheckBox micVolumeDecCheckBox;
		private Label label2;
		private ComboBox speakerMuteComboBox;
		private CheckBox speakerVolumeIncCheckBox;
		private CheckBox speakerVolumeDecCheckBox;

		/// <summary>
		/// Null while the controls are being set from an entry, so their change handler writes
		/// nothing then.
		/// </summary>
		public EventTableEntryPresenter EventTableEntryPresenter { get; set; }

		public event EventTableEntryPresenterChangedHandler EventTableEntryPresenterChanged;

		public VolumeActionUserControl()
		{
			InitializeComponent();
			// One shared handler means a change in any control rewrites all six fields together.
			micMuteComboBox.SelectedIndexChanged += ActionChanged;
			micVolumeIncCheckBox.CheckedChanged += ActionChanged;
			micVolumeDecCheckBox.CheckedChanged += ActionChanged;
			speakerMuteComboBox.SelectedIndexChanged += ActionChanged;
			speakerVolumeIncCheckBox.CheckedChanged += ActionChanged;
			speakerVolumeDecCheckBox.CheckedChanged += ActionChanged;
		}

		public void Show(bool show)
		{
			Visible = show;
			if (show)
			{
				HelpContext.SetHelpContext(HelpSectionUri.VolumeAction);
			}
		}

		public void SetEventTableEntryPresenter(EventTableEntryPresenter presenter)
		{
			EventTableEntryPresenter = null;
			VolumeAction action = presenter.EventTableEntry.VolumeAction;
			// The mute items are in value order: 0 Unchanged, 1 Mute, 2 Unmute, 3 Toggle.
			micMuteComboBox.SelectedIndex = action.MicMute;
			micVolumeIncCheckBox.Checked = action.MicVolumeInc > 0;
			micVolumeDecCheckBox.Checked = action.MicVolumeDec > 0;
			speakerMuteComboBox.SelectedIndex = action.SpeakerMute;
			speakerVolumeIncCheckBox.Checked = action.SpeakerVolumeInc > 0;
			speakerVolumeDecCheckBox.Checked = action.SpeakerVolumeDec > 0;
			EventTableEntryPresenter = presenter;
		}

		private void ActionChanged(object sender, EventArgs e)
		{
			if (EventTableEntryPresenter == null)
			{
				return;
			}
			// Fields are taken only from the controls, so nothing of the entry's old action
			// carries over.
			VolumeAction action = new VolumeAction();
			action.MicMute = (byte)micMuteComboBox.SelectedIndex;
			action.MicVolumeInc = (byte)(micVolumeIncCheckBox.Checked ? 1 : 0);
			action.MicVolumeDec = (byte)(micVolumeDecCheckBox.Checked ? 1 : 0);
			action.SpeakerMute = (byte)speakerMuteComboBox.SelectedIndex;
			action.SpeakerVolumeInc = (byte)(speakerVolumeIncCheckBox.Checked ? 1 : 0);
			action.SpeakerVolumeDec = (byte)(speakerVolumeDecCheckBox.Checked ? 1 : 0);
			// The whole action is replaced in one assignment rather than field by field.
			EventTableEntryPresenter.EventTableEntry.VolumeAction = action;
			if (EventTableEntryPresenterChanged != null)
			{
				EventTableEntryPresenterChanged(EventTableEntryPresenter);
			}
		}

		private void InitializeComponent()
		{
			groupBox1 = new System.Windows.Forms.GroupBox();
			label1 = new System.Windows.Forms.Label();
			micMuteComboBox = new System.Windows.Forms.ComboBox();
			micVolumeIncCheckBox = new System.Windows.Forms.CheckBox();
			micVolumeDecCheckBox = new System.Windows.Forms.CheckBox();
			label2 = new System.Windows.Forms.Label();
			speakerMuteComboBox = new System.Windows.Forms.ComboBox();
			speakerVolumeIncCheckBox = new System.Windows.Forms.CheckBox();
			speakerVolumeDecCheckBox = new System.Windows.Forms.CheckBox();
			groupBox1.SuspendLayout();
			SuspendLayout();
			groupBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			groupBox1.Controls.Add(label1);
			groupBox1.Controls.Add(micMuteComboBox);
			groupBox1.Controls.Add(micVolumeIncCheckBox);
			groupBox1.Controls.Add(micVolumeDecCheckBox);
			groupBox1.Controls.Add(label2);
			groupBox1.Controls.Add(speakerMuteComboBox);
			groupBox1.Controls.Add(speakerVolumeIncCheckBox);
			groupBox1.Controls.Add(speakerVolumeDecCheckBox);
			groupBox1.Location = new System.Drawing.Point(3, 3);
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new System.Drawing.Size(513, 85);
			groupBox1.TabIndex = 0;
			groupBox1.TabStop = false;
			groupBox1.Text = "Volume Action";
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(6, 22);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(66, 13);
			label1.TabIndex = 6;
			label1.Text = "Microphone:";
			micMuteComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			micMuteComboBox.FormattingEnabled = true;
			micMuteComboBox.Items.AddRange(new object[4]
			{
				"Unchanged",
				"Mute",
				"Unmute",
				"Toggle mute"
			});
			micMuteComboBox.Location = new System.Drawing.Point(80, 19);
			micMuteComboBox.Name = "micMuteComboBox";
			micMuteComboBox.Size = new System.Drawing.Size(100, 21);
			micMuteComboBox.TabIndex = 0;
			micVolumeIncCheckBox.AutoSize = true;
			micVolumeIncCheckBox.Location = new System.Drawing.Point(200, 21);
			micVolumeIncCheckBox.Name = "micVolumeIncCheckBox";
			micVolumeIncCheckBox.Size = new System.Drawing.Size(100, 17);
			micVolumeIncCheckBox.TabIndex = 1;
			micVolumeIncCheckBox.Text = "Increase volume";
			micVolumeIncCheckBox.UseVisualStyleBackColor = true;
			micVolumeDecCheckBox.AutoSize = true;
			micVolumeDecCheckBox.Location = new System.Drawing.Point(330, 21);
			micVolumeDecCheckBox.Name = "micVolumeDecCheckBox";
			micVolumeDecCheckBox.Size = new System.Drawing.Size(105, 17);
			micVolumeDecCheckBox.TabIndex = 2;
			micVolumeDecCheckBox.Text = "Decrease volume";
			micVolumeDecCheckBox.UseVisualStyleBackColor = true;
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(6, 55);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(50, 13);
			label2.TabIndex = 7;
			label2.Text = "Speaker:";
			speakerMuteComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			speakerMuteComboBox.FormattingEnabled = true;
			speakerMuteComboBox.Items.AddRange(new object[4]
			{
				"Unchanged",
				"Mute",
				"Unmute",
				"Toggle mute"
			});
			speakerMuteComboBox.Location = new System.Drawing.Point(80, 52);
			speakerMuteComboBox.Name = "speakerMuteComboBox";
			speakerMuteComboBox.Size = new System.Drawing.Size(100, 21);
			speakerMuteComboBox.TabIndex = 3;
			speakerVolumeIncCheckBox.AutoSize = true;
			speakerVolumeIncCheckBox.Location = new System.Drawing.Point(200, 54);
			speakerVolumeIncCheckBox.Name = "speakerVolumeIncCheckBox";
			speakerVolumeIncCheckBox.Size = new System.Drawing.Size(100, 17);
			speakerVolumeIncCheckBox.TabIndex = 4;
			speakerVolumeIncCheckBox.Text = "Increase volume";
			speakerVolumeIncCheckBox.UseVisualStyleBackColor = true;
			speakerVolumeDecCheckBox.AutoSize = true;
			speakerVolumeDecCheckBox.Location = new System.Drawing.Point(330, 54);
			speakerVolumeDecCheckBox.Name = "speakerVolumeDecCheckBox";
			speakerVolumeDecCheckBox.Size = new System.Drawing.Size(105, 17);
			speakerVolumeDecCheckBox.TabIndex = 5;
			speakerVolumeDecCheckBox.Text = "Decrease volume";
			speakerVolumeDecCheckBox.UseVisualStyleBackColor = true;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.Controls.Add(groupBox1);
			base.Name = "VolumeActionUserControl";
			base.Size = new System.Drawing.Size(519, 95);
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			ResumeLayout(false);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
