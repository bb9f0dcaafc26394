/*
 * Maps the entry's joystick Buttons mask to a drop-down index and back.
 * SetEventTableEntryPresenter picks the item from the mask's lowest set bit through GetButtonIndex
 * while the presenter property is null, then stores the presenter. ButtonChanged turns the chosen
 * index into a single-bit mask. A mask with several bits set shows only its lowest button, and the
 * entry keeps that mask until a new choice is made.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Selnotor.SelriNo.Presenters;
using Selnotor.SelriNo.Utils.Help;

namespace Selnotor.SelriNo.Controls.Actions
{
	/// <summary>
	/// Edits the joystick action of one event table entry: one of the 32 buttons, or Release
	/// (Buttons = 0). Every choice writes to the entry and raises EventTableEntryPresenterChanged.
	/// </summary>
	public class JoystickActionUserControl : UserControl, IActionUserControl
	{
		private IContainer components;
		private GroupBox groupBox1;
		private Label label1;
		private ComboBox buttonComboBox;

		/// <summary>
		/// Null while the controls are being set from an entry, so their change handler writes
		/// nothing then.
		/// </summary>
		public EventTableEntryPresenter EventTableEntryPresenter { get; set; }

		public event EventTableEntryPresenterChangedHandler EventTableEntryPresenterChanged;

		public JoystickActionUserControl()
		{
			InitializeComponent();
			// Item 0 is Release, item n is button n.
			for (int i = 1; i <= 32; i++)
			{
				buttonComboBox.Items.Add("Button " + i);
			}
			buttonComboBox.SelectedIndexChanged += ButtonChanged;
		}

		/// <summary>
		/// The index of the lowest set bit of the mask, 0 for bit 0; -1 when no bit is set.
		/// </summary>
		public static int GetButtonIndex(uint buttons)
		{
			// Scans from bit 0 upward, so the lowest bit wins: 0x0C (bits 2 and 3) gives 2, and 0
			// gives -1.
			for (int i = 0; i < 32; i++)
			{
				if ((buttons & (1u << i)) != 0)
				{
					return i;
				}
			}
			return -1;
		}

		public void Show(bool show)
		{
			Visible = show;
			if (show)
			{
				HelpContext.SetHelpContext(HelpSectionUri.JoystickAction);
			}
		}

		public void SetEventTableEntryPresenter(EventTableEntryPresenter presenter)
		{
			EventTableEntryPresenter = null;
			// The +1 shifts past Release: mask 0 gives -1 + 1 = 0 (Release), and mask 4 gives 2 +
			// 1 = 3 (Button 3). The presenter must not be null, as its entry is read here.
			buttonComboBox.SelectedIndex = GetButtonIndex(presenter.EventTableEntry.JoystickAction.Buttons) + 1;
			EventTableEntryPresenter = presenter;
		}

		private void ButtonChanged(object sender, EventArgs e)
		{
			if (EventTableEntryPresenter == null)
			{
				return;
			}
			int index = buttonComboBox.SelectedIndex;
			// The inverse of the +1 in SetEventTableEntryPresenter: index 3 gives 1u << 2 = 4, and
			// Button 32 (index 32) gives 1u << 31, the top bit.
			EventTableEntryPresenter.EventTableEntry.JoystickAction.Buttons = index == 0 ? 0 : 1u << (index - 1);
			if (EventTableEntryPresenterChanged != null)
			{
				EventTableEntryPresenterChanged(EventTableEntryPresenter);
			}
		}

		private void InitializeComponent()
		{
			groupBox1 = new System.Windows.Forms.GroupBox();
			label1 = new System.Windows.Forms.Label();
			buttonComboBox = new System.Windows.Forms.ComboBox();
			groupBox1.SuspendLayout();
			SuspendLayout();
			groupBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			groupBox1.Controls.Add(label1);
			groupBox1.Controls.Add(buttonComboBox);
			groupBox1.Location = new System.Drawing.Point(3, 3);
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new System.Drawing.Size(513, 55);
			groupBox1.TabIndex = 0;
			groupBox1.TabStop = false;
			groupBox1.Text = "Joystick Action";
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(6, 22);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(41, 13);
			label1.TabIndex = 1;
			label1.Text = "Button:";
			buttonComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			buttonComboBox.FormattingEnabled = true;
			buttonComboBox.Items.AddRange(new object[1]
			{
				"Release"
			});
			buttonComboBox.Location = new System.Drawing.Point(71, 19);
			buttonComboBox.Name = "buttonComboBox";
			buttonComboBox.Size = new System.Drawing.Size(119, 21);
			buttonComboBox.TabIndex = 0;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.Controls.Add(groupBox1);
			base.Name = "JoystickActionUserControl";
			base.Size = new System.Drawing.Size(519, 65);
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
