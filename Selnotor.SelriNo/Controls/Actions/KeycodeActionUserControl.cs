/*
 * Lists the entry's key codes as UsbChar items and lets keys be picked from a UsbCharTable
 * drop-down. SetEventTableEntryPresenter fills the list from the codes up to the first zero. It
 * stores the presenter first, as nothing in that fill writes back. Add and Remove change the list,
 * then WriteKeyCodes builds a whole new action from the list order, replaces the entry's action,
 * updates the Add button and raises the event. The Add button and the count check keep the list at
 * eight keys or fewer.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Selnotor.Bdk.VendorInterface;
using Selnotor.SelriNo.Presenters;
using Selnotor.SelriNo.Utils;
using Selnotor.SelriNo.Utils.Help;

namespace Selnotor.SelriNo.Controls.Actions
{
	/// <summary>
	/// Edits the keycode action of one event table entry: the list of up to eight keys it sends
	/// one after another. Every Add or Remove writes the list to the entry and raises
	/// EventTableEntryPresenterChanged.
	/// </summary>
	public class KeycodeActionUserControl : UserControl, IActionUserControl
	{
		private IContainer components;
		private GroupBox groupBox1;
		private ListBox keysListBox;
		private ComboBox keysComboBox;
		private Button addButton;
		private Button removeButton;

		public EventTableEntryPresenter EventTableEntryPresenter { get; set; }

		public event EventTableEntryPresenterChangedHandler EventTableEntryPresenterChanged;

		public KeycodeActionUserControl()
		{
			InitializeComponent();
			keysComboBox.DataSource = new UsbCharTable();
		}

		public void Show(bool show)
		{
			Visible = show;
			if (show)
			{
				HelpContext.SetHelpContext(HelpSectionUri.KeycodeAction);
			}
		}

		/// <summary>
		/// A code missing from UsbCharTable is listed by its number, so it is written back as it
		/// was.
		/// </summary>
		public unsafe void SetEventTableEntryPresenter(EventTableEntryPresenter presenter)
		{
			EventTableEntryPresenter = presenter;
			KeycodeAction action = presenter.EventTableEntry.KeycodeAction;
			UsbCharTable table = new UsbCharTable();
			keysListBox.Items.Clear();
			// A zero code ends the list.
			for (int i = 0; i < 8 && action.KeyCodes[i] != 0; i++)
			{
				byte code = action.KeyCodes[i];
				// For example, a code of 200 missing from the table is listed as 0xC8, and its
				// UsbChar keeps 200 as Code.
				keysListBox.Items.Add(table.FindByCode(code) ?? new UsbChar(code, Keys.None, string.Format("0x{0:X2}", code)));
			}
			addButton.Enabled = keysListBox.Items.Count < 8;
		}

		private void addButton_Click(object sender, EventArgs e)
		{
			// The count check keeps WriteKeyCodes within the eight KeyCodes slots that
			// SetEventTableEntryPresenter reads.
			if (keysComboBox.SelectedItem != null && keysListBox.Items.Count < 8)
			{
				keysListBox.Items.Add(keysComboBox.SelectedItem);
				WriteKeyCodes();
			}
		}

		private void removeButton_Click(object sender, EventArgs e)
		{
			if (keysListBox.SelectedIndex >= 0)
			{
				keysListBox.Items.RemoveAt(keysListBox.SelectedIndex);
				WriteKeyCodes();
			}
		}

		private unsafe void WriteKeyCodes()
		{
			// KeyCodes is a fixed buffer, so KeycodeAction is a struct and starts all zero; slots
			// past the list stay 0 and end it. Removing the second of three keys thus leaves codes
			// in slots 0 and 1 and a zero in slot 2.
			KeycodeAction action = new KeycodeAction();
			for (int i = 0; i < keysListBox.Items.Count; i++)
			{
				action.KeyCodes[i] = ((UsbChar)keysListBox.Items[i]).Code;
			}
			EventTableEntryPresenter.EventTableEntry.KeycodeAction = action;
			addButton.Enabled = keysListBox.Items.Count < 8;
			if (EventTableEntryPresenterChanged != null)
			{
				EventTableEntryPresenterChanged(EventTableEntryPresenter);
			}
		}

		private void InitializeComponent()
		{
			groupBox1 = new System.Windows.Forms.GroupBox();
			keysListBox = new System.Windows.Forms.ListBox();
			keysComboBox = new System.Windows.Forms.ComboBox();
			addButton = new System.Windows.Forms.Button();
			removeButton = new System.Windows.Forms.Button();
			groupBox1.SuspendLayout();
			SuspendLayout();
			groupBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			groupBox1.Controls.Add(keysListBox);
			groupBox1.Controls.Add(keysComboBox);
			groupBox1.Controls.Add(addButton);
			groupBox1.Controls.Add(removeButton);
			groupBox1.Location = new System.Drawing.Point(3, 3);
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new System.Drawing.Size(513, 140);
			groupBox1.TabIndex = 0;
			groupBox1.TabStop = false;
			groupBox1.Text = "Keycode Action";
			keysListBox.DisplayMember = "Name";
			keysListBox.FormattingEnabled = true;
			keysListBox.Location = new System.Drawing.Point(6, 19);
			keysListBox.Name = "keysListBox";
			keysListBox.Size = new System.Drawing.Size(150, 108);
			keysListBox.TabIndex = 0;
			keysComboBox.DisplayMember = "Name";
			keysComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			keysComboBox.FormattingEnabled = true;
			keysComboBox.Location = new System.Drawing.Point(170, 19);
			keysComboBox.Name = "keysComboBox";
			keysComboBox.Size = new System.Drawing.Size(119, 21);
			keysComboBox.TabIndex = 1;
			addButton.Location = new System.Drawing.Point(295, 18);
			addButton.Name = "addButton";
			addButton.Size = new System.Drawing.Size(75, 23);
			addButton.TabIndex = 2;
			addButton.Text = "Add";
			addButton.UseVisualStyleBackColor = true;
			addButton.Click += new System.EventHandler(addButton_Click);
			removeButton.Location = new System.Drawing.Point(170, 104);
			removeButton.Name = "removeButton";
			removeButton.Size = new System.Drawing.Size(75, 23);
			removeButton.TabIndex = 3;
			removeButton.Text = "Remove";
			removeButton.UseVisualStyleBackColor = true;
			removeButton.Click += new System.EventHandler(removeButton_Click);
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.Controls.Add(groupBox1);
			base.Name = "KeycodeActionUserControl";
			base.Size = new System.Drawing.Size(519, 150);
			groupBox1.ResumeLayout(false);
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
