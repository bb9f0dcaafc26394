/*
 * Keeps one entry's ExecSpeechAction and these controls in step. SetEventTableEntryPresenter fills
 * the controls while the presenter is null and stores it last, so the change handlers wired in the
 * constructor write only after loading ends. ActionChanged rebuilds the whole action from the
 * controls on each change. Add and remove change the database, save the file, then update the list
 * box.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Selnotor.Bdk.VendorInterface;
using Selnotor.SelriNo.Configuration;
using Selnotor.SelriNo.Presenters;
using Selnotor.SelriNo.Utils;
using Selnotor.SelriNo.Utils.Help;

namespace Selnotor.SelriNo.Controls.Actions
{
	/// <summary>
	/// Edits the speech action of one event table entry: a voice command (SpeechData is its Id)
	/// or an engine mic state (1 On, 2 Off, 3 Sleeping). Voice commands can be added to and
	/// removed from the database here; each such change is saved at once. Every change of the
	/// action writes to the entry and raises EventTableEntryPresenterChanged.
	/// </summary>
	public class ExecSpeechActionUserControl : UserControl, IActionUserControl
	{
		private IContainer components;
		private GroupBox groupBox1;
		private RadioButton voiceCommandRadioButton;
		private ListBox voiceCommandListBox;
		private TextBox newVoiceCommandTextBox;
		private Button addButton;
		private Button removeButton;
		private RadioButton micStateRadioButton;
		private ComboBox micStateComboBox;

		/// <summary>
		/// Its Database fills the list box at construction and supplies the Ids of added commands.
		/// </summary>
		private VoiceCommandDatabaseManager voiceCommandDatabaseManager = new VoiceCommandDatabaseManager();

		/// <summary>
		/// Null while the controls are being set from an entry, so their change handler writes
		/// nothing then.
		/// </summary>
		public EventTableEntryPresenter EventTableEntryPresenter { get; set; }

		public event EventTableEntryPresenterChangedHandler EventTableEntryPresenterChanged;

		public ExecSpeechActionUserControl()
		{
			InitializeComponent();
			// ToArray copies the list once; later adds and removes update the list box and the
			// database separately.
			voiceCommandListBox.Items.AddRange(voiceCommandDatabaseManager.Database.VoiceCommands.ToArray());
			// Checking one radio button unchecks the other, so one handler sees every switch.
			voiceCommandRadioButton.CheckedChanged += ActionChanged;
			voiceCommandListBox.SelectedIndexChanged += ActionChanged;
			micStateComboBox.SelectedIndexChanged += ActionChanged;
		}

		/// <summary>
		/// Showing the editor also points the help at the speech action section.
		/// </summary>
		public void Show(bool show)
		{
			Visible = show;
			if (show)
			{
				HelpContext.SetHelpContext(HelpSectionUri.ExecSpeechAction);
			}
		}

		public void SetEventTableEntryPresenter(EventTableEntryPresenter presenter)
		{
			// The control writes below fire ActionChanged, which returns early while this is null.
			EventTableEntryPresenter = null;
			ExecSpeechAction action = presenter.EventTableEntry.ExecSpeechAction;
			bool mic = action.SpeechCommand == SpeechVoiceCommand.AT_SPEECH_MIC_CMD;
			voiceCommandRadioButton.Checked = !mic;
			micStateRadioButton.Checked = mic;
			// A missing Id selects nothing.
			voiceCommandListBox.SelectedItem = mic ? null : voiceCommandDatabaseManager.GetForId(action.SpeechData);
			// SpeechData 1 to 3 maps to index 0 to 2, so 3 (Sleeping) picks 2; voice mode or any
			// other value shows On.
			micStateComboBox.SelectedIndex = mic && action.SpeechData >= 1 && action.SpeechData <= 3 ? action.SpeechData - 1 : 0;
			voiceCommandListBox.Enabled = !mic;
			micStateComboBox.Enabled = mic;
			// Set last, so only changes from here on write to the entry.
			EventTableEntryPresenter = presenter;
		}

		private void ActionChanged(object sender, EventArgs e)
		{
			if (EventTableEntryPresenter == null)
			{
				return;
			}
			// A fresh struct, so nothing of the previous action survives a switch of mode.
			ExecSpeechAction action = new ExecSpeechAction();
			if (voiceCommandRadioButton.Checked)
			{
				VoiceCommand command = voiceCommandListBox.SelectedItem as VoiceCommand;
				action.SpeechCommand = SpeechVoiceCommand.AT_SPEECH_VOICE_CMD;
				// No selected command writes Id 0.
				action.SpeechData = (ushort)(command == null ? 0 : command.Id);
			}
			else
			{
				action.SpeechCommand = SpeechVoiceCommand.AT_SPEECH_MIC_CMD;
				// Index back to state number: Off at index 1 writes 2.
				action.SpeechData = (ushort)(micStateComboBox.SelectedIndex + 1);
			}
			// Set here as well, since a radio switch reaches only this handler.
			voiceCommandListBox.Enabled = voiceCommandRadioButton.Checked;
			micStateComboBox.Enabled = !voiceCommandRadioButton.Checked;
			EventTableEntryPresenter.EventTableEntry.ExecSpeechAction = action;
			if (EventTableEntryPresenterChanged != null)
			{
				EventTableEntryPresenterChanged(EventTableEntryPresenter);
			}
		}

		private void addButton_Click(object sender, EventArgs e)
		{
			// Blank or whitespace-only text adds nothing.
			string text = newVoiceCommandTextBox.Text.Trim();
			if (text.Length == 0)
			{
				return;
			}
			VoiceCommand command = new VoiceCommand();
			command.Id = voiceCommandDatabaseManager.GetNextUniqueId();
			command.Text = text;
			voiceCommandDatabaseManager.AddVoiceCommand(command);
			// The database file is written at every add, not when the editor closes.
			voiceCommandDatabaseManager.SaveVoiceCommandDatabaseToFile();
			newVoiceCommandTextBox.Clear();
			voiceCommandListBox.Items.Add(command);
			// In voice command mode this makes the new command the action's.
			voiceCommandListBox.SelectedItem = command;
		}

		/// <summary>
		/// An action still naming the removed command's Id sends nothing and has an empty
		/// description.
		/// </summary>
		private void removeButton_Click(object sender, EventArgs e)
		{
			VoiceCommand command = voiceCommandListBox.SelectedItem as VoiceCommand;
			if (command == null)
			{
				return;
			}
			voiceCommandDatabaseManager.RemoveVoiceCommand(command);
			voiceCommandDatabaseManager.SaveVoiceCommandDatabaseToFile();
			// Removing the selected item leaves no selection, so in voice mode the call below
			// writes Id 0.
			voiceCommandListBox.Items.Remove(command);
			// The edited action no longer names the removed command.
			ActionChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Lays out the group box; only the button clicks are wired here, the change handlers in
		/// the constructor.
		/// </summary>
		private void InitializeComponent()
		{
			groupBox1 = new System.Windows.Forms.GroupBox();
			voiceCommandRadioButton = new System.Windows.Forms.RadioButton();
			voiceCommandListBox = new System.Windows.Forms.ListBox();
			newVoiceCommandTextBox = new System.Windows.Forms.TextBox();
			addButton = new System.Windows.Forms.Button();
			removeButton = new System.Windows.Forms.Button();
			micStateRadioButton = new System.Windows.Forms.RadioButton();
			micStateComboBox = new System.Windows.Forms.ComboBox();
			groupBox1.SuspendLayout();
			SuspendLayout();
			groupBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			groupBox1.Controls.Add(voiceCommandRadioButton);
			groupBox1.Controls.Add(voiceCommandListBox);
			groupBox1.Controls.Add(newVoiceCommandTextBox);
			groupBox1.Controls.Add(addButton);
			groupBox1.Controls.Add(removeButton);
			groupBox1.Controls.Add(micStateRadioButton);
			groupBox1.Controls.Add(micStateComboBox);
			groupBox1.Location = new System.Drawing.Point(3, 3);
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new System.Drawing.Size(513, 185);
			groupBox1.TabIndex = 0;
			groupBox1.TabStop = false;
			groupBox1.Text = "Speech Action";
			voiceCommandRadioButton.AutoSize = true;
			voiceCommandRadioButton.Location = new System.Drawing.Point(6, 19);
			voiceCommandRadioButton.Name = "voiceCommandRadioButton";
			voiceCommandRadioButton.Size = new System.Drawing.Size(100, 17);
			voiceCommandRadioButton.TabIndex = 0;
			voiceCommandRadioButton.Text = "Voice command";
			voiceCommandRadioButton.UseVisualStyleBackColor = true;
			voiceCommandListBox.DisplayMember = "Text";
			voiceCommandListBox.FormattingEnabled = true;
			voiceCommandListBox.Location = new System.Drawing.Point(24, 42);
			voiceCommandListBox.Name = "voiceCommandListBox";
			voiceCommandListBox.Size = new System.Drawing.Size(250, 95);
			voiceCommandListBox.TabIndex = 1;
			newVoiceCommandTextBox.Location = new System.Drawing.Point(24, 150);
			newVoiceCommandTextBox.Name = "newVoiceCommandTextBox";
			newVoiceCommandTextBox.Size = new System.Drawing.Size(169, 20);
			newVoiceCommandTextBox.TabIndex = 2;
			addButton.Location = new System.Drawing.Point(199, 148);
			addButton.Name = "addButton";
			addButton.Size = new System.Drawing.Size(75, 23);
			addButton.TabIndex = 3;
			addButton.Text = "Add";
			addButton.UseVisualStyleBackColor = true;
			addButton.Click += new System.EventHandler(addButton_Click);
			removeButton.Location = new System.Drawing.Point(280, 42);
			removeButton.Name = "removeButton";
			removeButton.Size = new System.Drawing.Size(75, 23);
			removeButton.TabIndex = 4;
			removeButton.Text = "Remove";
			removeButton.UseVisualStyleBackColor = true;
			removeButton.Click += new System.EventHandler(removeButton_Click);
			micStateRadioButton.AutoSize = true;
			micStateRadioButton.Location = new System.Drawing.Point(370, 19);
			micStateRadioButton.Name = "micStateRadioButton";
			micStateRadioButton.Size = new System.Drawing.Size(110, 17);
			micStateRadioButton.TabIndex = 5;
			micStateRadioButton.Text = "Engine mic state";
			micStateRadioButton.UseVisualStyleBackColor = true;
			micStateComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			micStateComboBox.FormattingEnabled = true;
			micStateComboBox.Items.AddRange(new object[3]
			{
				"On",
				"Off",
				"Sleeping"
			});
			micStateComboBox.Location = new System.Drawing.Point(388, 42);
			micStateComboBox.Name = "micStateComboBox";
			micStateComboBox.Size = new System.Drawing.Size(100, 21);
			micStateComboBox.TabIndex = 6;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.Controls.Add(groupBox1);
			base.Name = "ExecSpeechActionUserControl";
			base.Size = new System.Drawing.Size(519, 195);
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
