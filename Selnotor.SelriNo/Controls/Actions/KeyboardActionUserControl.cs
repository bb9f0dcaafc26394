/*
 * A keyboard-action editor: it shows one event-table entry's KeyboardAction as an operation
 * choice, nine modifier check boxes and one key drop-down, and writes every user change back into
 * that entry. SetEventTableEntryPresenter stores the entry and calls FromActionToDisplay, which
 * decodes the stored key-code bytes into the controls. Each user change goes through
 * Action_Changed to FromDisplayToAction, which rebuilds a new KeyboardAction, replaces the entry's
 * action and raises EventTableEntryPresenterChanged. The Modifiers and ModifierControls lists are
 * paired by index, and both directions depend on that pairing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Selnotor.Bdk.Utils;
using Selnotor.Bdk.VendorInterface;
using Selnotor.SelriNo.Presenters;
using Selnotor.SelriNo.Utils;
using Selnotor.SelriNo.Utils.Help;

namespace Selnotor.SelriNo.Controls.Actions
{
	public class KeyboardActionUserControl : UserControl, IActionUserControl
	{
		private IContainer components;

        private GroupBox groupBox1;
        private GroupBox modifiersGroupBox;
        private CheckBox AppCheckBox;
        private CheckBox RWinCheckBox;
        private CheckBox LWinCheckBox;
        private CheckBox RAltCheckBox;
        private CheckBox LAltCheckBox;
        private CheckBox RCtrlCheckBox;
        private CheckBox LCtrlCheckBox;
        private CheckBox RShiftCheckBox;
        private CheckBox LShiftCheckBox;
        private Label keyLabel;
        private ComboBox keysComboBox;
        private Label label2;
        private ComboBox operationComboBox;

        /// <summary>
        /// The combo box is bound to this dictionary, so the selected value is the enum key and the
        /// shown text is the string.
        /// </summary>
        private Dictionary<KeyActionOperation, string> keyOperations = new Dictionary<KeyActionOperation, string>
                                                  {
                                                      { KeyActionOperation.KeyClick, "Click" },
                                                      { KeyActionOperation.KeyDown, "Key Down" },
                                                      { KeyActionOperation.ReleaseAll, "Release All" }
                                                  };

        /// <summary>
        /// Every change handler is attached only after its control's DataSource is set, so the
        /// initial binding does not call FromDisplayToAction while EventTableEntryPresenter is
        /// still null.
        /// </summary>
        public KeyboardActionUserControl()
		{
            InitializeComponent();
            
            this.UsbCharTable = new UsbCharTable();

            // Each code here is the one written for the check box at the same index in
            // ModifierControls, so the two lists must keep the same order and length. RemoveByCode
            // is called on the same table that later becomes the key list's data source.
            this.Modifiers = new List<UsbChar>();
            this.Modifiers.Add(this.UsbCharTable.RemoveByCode(0x65));
            this.Modifiers.Add(this.UsbCharTable.RemoveByCode(0xe0));
            this.Modifiers.Add(this.UsbCharTable.RemoveByCode(0xe1));
            this.Modifiers.Add(this.UsbCharTable.RemoveByCode(0xe2));
            this.Modifiers.Add(this.UsbCharTable.RemoveByCode(0xe3));
            this.Modifiers.Add(this.UsbCharTable.RemoveByCode(0xe4));
            this.Modifiers.Add(this.UsbCharTable.RemoveByCode(0xe5));
            this.Modifiers.Add(this.UsbCharTable.RemoveByCode(0xe6));
            this.Modifiers.Add(this.UsbCharTable.RemoveByCode(0xe7));

            // Index 0 (App) pairs with 0x65, index 1 (Left Ctrl) with 0xe0, and so on up to index
            // 8 (Right Win) with 0xe7.
            this.ModifierControls = new List<CheckBox>();
            this.ModifierControls.Add(AppCheckBox);
            this.ModifierControls.Add(LCtrlCheckBox);
            this.ModifierControls.Add(LShiftCheckBox);
            this.ModifierControls.Add(LAltCheckBox);
            this.ModifierControls.Add(LWinCheckBox);
            this.ModifierControls.Add(RCtrlCheckBox);
            this.ModifierControls.Add(RShiftCheckBox);
            this.ModifierControls.Add(RAltCheckBox);
            this.ModifierControls.Add(RWinCheckBox);

            // Click is used rather than CheckedChanged, so setting Checked in code, as
            // FromActionToDisplay does, does not call FromDisplayToAction.
            foreach (CheckBox box in this.ModifierControls)
            {
                box.Click += this.Action_Changed;
            }

            this.keysComboBox.DataSource = this.UsbCharTable;
            this.keysComboBox.SelectedValueChanged += this.Action_Changed;

            // The dictionary is wrapped in a BindingSource so the ComboBox can bind to its
            // KeyValuePair items. The "Value" and "Key" members set here replace the "Name"
            // DisplayMember set in InitializeComponent.
            this.operationComboBox.DataSource = new BindingSource(keyOperations, "");
            this.operationComboBox.DisplayMember = "Value";
            this.operationComboBox.ValueMember = "Key";
            this.operationComboBox.SelectedValueChanged += this.Action_Changed;
        }

        private event EventTableEntryPresenterChangedHandler eventTableEntryPresenterChanged;

		/// <summary>
		/// Handlers are combined into and removed from the private delegate, which FireChangedEvent
		/// invokes with the current presenter.
		/// </summary>
		public event EventTableEntryPresenterChangedHandler EventTableEntryPresenterChanged
		{
			add
            {
				this.eventTableEntryPresenterChanged = (EventTableEntryPresenterChangedHandler) 
                    Delegate.Combine(this.eventTableEntryPresenterChanged, value);
			}
			remove
            {
				this.eventTableEntryPresenterChanged = (EventTableEntryPresenterChangedHandler) 
                    Delegate.Remove(this.eventTableEntryPresenterChanged, value);
			}
		}

        public EventTableEntryPresenter EventTableEntryPresenter { get; set; }
        public UsbCharTable UsbCharTable { get; set; }

        public List<UsbChar> Modifiers { get; set; }
        public List<CheckBox> ModifierControls { get; set; }

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label2 = new System.Windows.Forms.Label();
			this.operationComboBox = new System.Windows.Forms.ComboBox();
			this.modifiersGroupBox = new System.Windows.Forms.GroupBox();
			this.AppCheckBox = new System.Windows.Forms.CheckBox();
			this.RWinCheckBox = new System.Windows.Forms.CheckBox();
			this.LWinCheckBox = new System.Windows.Forms.CheckBox();
			this.RAltCheckBox = new System.Windows.Forms.CheckBox();
			this.LAltCheckBox = new System.Windows.Forms.CheckBox();
			this.RCtrlCheckBox = new System.Windows.Forms.CheckBox();
			this.LCtrlCheckBox = new System.Windows.Forms.CheckBox();
			this.RShiftCheckBox = new System.Windows.Forms.CheckBox();
			this.LShiftCheckBox = new System.Windows.Forms.CheckBox();
			this.keyLabel = new System.Windows.Forms.Label();
			this.keysComboBox = new System.Windows.Forms.ComboBox();
			this.groupBox1.SuspendLayout();
			this.modifiersGroupBox.SuspendLayout();
			this.SuspendLayout();
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.operationComboBox);
			this.groupBox1.Controls.Add(this.modifiersGroupBox);
			this.groupBox1.Controls.Add(this.keyLabel);
			this.groupBox1.Controls.Add(this.keysComboBox);
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(516, 112);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Keyboard Action";
			this.groupBox1.Enter += new System.EventHandler(this.groupBox1_Enter);
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 22);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(53, 13);
			this.label2.TabIndex = 4;
			this.label2.Text = "Operation";
			this.operationComboBox.DisplayMember = "Name";
			this.operationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.operationComboBox.FormattingEnabled = true;
			this.operationComboBox.Location = new System.Drawing.Point(6, 38);
			this.operationComboBox.Name = "operationComboBox";
			this.operationComboBox.Size = new System.Drawing.Size(119, 21);
			this.operationComboBox.TabIndex = 3;
			this.modifiersGroupBox.Controls.Add(this.AppCheckBox);
			this.modifiersGroupBox.Controls.Add(this.RWinCheckBox);
			this.modifiersGroupBox.Controls.Add(this.LWinCheckBox);
			this.modifiersGroupBox.Controls.Add(this.RAltCheckBox);
			this.modifiersGroupBox.Controls.Add(this.LAltCheckBox);
			this.modifiersGroupBox.Controls.Add(this.RCtrlCheckBox);
			this.modifiersGroupBox.Controls.Add(this.LCtrlCheckBox);
			this.modifiersGroupBox.Controls.Add(this.RShiftCheckBox);
			this.modifiersGroupBox.Controls.Add(this.LShiftCheckBox);
			this.modifiersGroupBox.Location = new System.Drawing.Point(131, 30);
			this.modifiersGroupBox.Name = "modifiersGroupBox";
			this.modifiersGroupBox.Size = new System.Drawing.Size(376, 61);
			this.modifiersGroupBox.TabIndex = 2;
			this.modifiersGroupBox.TabStop = false;
			this.modifiersGroupBox.Text = "Modifiers";
			this.AppCheckBox.AutoSize = true;
			this.AppCheckBox.Location = new System.Drawing.Point(320, 29);
			this.AppCheckBox.Name = "AppCheckBox";
			this.AppCheckBox.Size = new System.Drawing.Size(45, 17);
			this.AppCheckBox.TabIndex = 8;
			this.AppCheckBox.Text = "App";
			this.AppCheckBox.UseVisualStyleBackColor = true;
			this.RWinCheckBox.AutoSize = true;
			this.RWinCheckBox.Location = new System.Drawing.Point(240, 42);
			this.RWinCheckBox.Name = "RWinCheckBox";
			this.RWinCheckBox.Size = new System.Drawing.Size(73, 17);
			this.RWinCheckBox.TabIndex = 7;
			this.RWinCheckBox.Text = "Right Win";
			this.RWinCheckBox.UseVisualStyleBackColor = true;
			this.LWinCheckBox.AutoSize = true;
			this.LWinCheckBox.Location = new System.Drawing.Point(240, 19);
			this.LWinCheckBox.Name = "LWinCheckBox";
			this.LWinCheckBox.Size = new System.Drawing.Size(66, 17);
			this.LWinCheckBox.TabIndex = 6;
			this.LWinCheckBox.Text = "Left Win";
			this.LWinCheckBox.UseVisualStyleBackColor = true;
			this.RAltCheckBox.AutoSize = true;
			this.RAltCheckBox.Location = new System.Drawing.Point(168, 43);
			this.RAltCheckBox.Name = "RAltCheckBox";
			this.RAltCheckBox.Size = new System.Drawing.Size(66, 17);
			this.RAltCheckBox.TabIndex = 5;
			this.RAltCheckBox.Text = "Right Alt";
			this.RAltCheckBox.UseVisualStyleBackColor = true;
			this.LAltCheckBox.AutoSize = true;
			this.LAltCheckBox.Location = new System.Drawing.Point(168, 19);
			this.LAltCheckBox.Name = "LAltCheckBox";
			this.LAltCheckBox.Size = new System.Drawing.Size(59, 17);
			this.LAltCheckBox.TabIndex = 4;
			this.LAltCheckBox.Text = "Left Alt";
			this.LAltCheckBox.UseVisualStyleBackColor = true;
			this.RCtrlCheckBox.AutoSize = true;
			this.RCtrlCheckBox.Location = new System.Drawing.Point(93, 42);
			this.RCtrlCheckBox.Name = "RCtrlCheckBox";
			this.RCtrlCheckBox.Size = new System.Drawing.Size(69, 17);
			this.RCtrlCheckBox.TabIndex = 3;
			this.RCtrlCheckBox.Text = "Right Ctrl";
			this.RCtrlCheckBox.UseVisualStyleBackColor = true;
			this.LCtrlCheckBox.AutoSize = true;
			this.LCtrlCheckBox.Location = new System.Drawing.Point(93, 19);
			this.LCtrlCheckBox.Name = "LCtrlCheckBox";
			this.LCtrlCheckBox.Size = new System.Drawing.Size(62, 17);
			this.LCtrlCheckBox.TabIndex = 2;
			this.LCtrlCheckBox.Text = "Left Ctrl";
			this.LCtrlCheckBox.UseVisualStyleBackColor = true;
			this.RShiftCheckBox.AutoSize = true;
			this.RShiftCheckBox.Location = new System.Drawing.Point(12, 42);
			this.RShiftCheckBox.Name = "RShiftCheckBox";
			this.RShiftCheckBox.Size = new System.Drawing.Size(75, 17);
			this.RShiftCheckBox.TabIndex = 1;
			this.RShiftCheckBox.Text = "Right Shift";
			this.RShiftCheckBox.UseVisualStyleBackColor = true;
			this.LShiftCheckBox.AutoSize = true;
			this.LShiftCheckBox.Location = new System.Drawing.Point(12, 19);
			this.LShiftCheckBox.Name = "LShiftCheckBox";
			this.LShiftCheckBox.Size = new System.Drawing.Size(68, 17);
			this.LShiftCheckBox.TabIndex = 0;
			this.LShiftCheckBox.Text = "Left Shift";
			this.LShiftCheckBox.UseVisualStyleBackColor = true;
			this.keyLabel.AutoSize = true;
			this.keyLabel.Location = new System.Drawing.Point(6, 63);
			this.keyLabel.Name = "keyLabel";
			this.keyLabel.Size = new System.Drawing.Size(25, 13);
			this.keyLabel.TabIndex = 1;
			this.keyLabel.Text = "Key";
			this.keysComboBox.DisplayMember = "Name";
			this.keysComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.keysComboBox.FormattingEnabled = true;
			this.keysComboBox.Location = new System.Drawing.Point(6, 79);
			this.keysComboBox.Name = "keysComboBox";
			this.keysComboBox.Size = new System.Drawing.Size(119, 21);
			this.keysComboBox.TabIndex = 0;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.Controls.Add(this.groupBox1);
			base.Name = "KeyboardActionUserControl";
			base.Size = new System.Drawing.Size(519, 116);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.modifiersGroupBox.ResumeLayout(false);
			this.modifiersGroupBox.PerformLayout();
			base.ResumeLayout(false);
		}

        private void Action_Changed(object sender, EventArgs e)
        {
            FromDisplayToAction();
        }

        /// <summary>
        /// The help context is switched only when the control is shown. Hiding it leaves the help
        /// context unchanged.
        /// </summary>
        public void Show(bool show)
        {
            Visible = show;
            if (show)
            {
                HelpContext.SetHelpContext(HelpSectionUri.KeyboardAction);
            }
        }

		/// <summary>
		/// The presenter must be set before any user change, because FromDisplayToAction writes
		/// through EventTableEntryPresenter.EventTableEntry.
		/// </summary>
		public void SetEventTableEntryPresenter(EventTableEntryPresenter presenter)
		{
            EventTableEntryPresenter = presenter;
            FromActionToDisplay();
		}

        /// <summary>
        /// The controls are reset before the bytes are read, so a modifier or key that is not in
        /// the new action does not stay selected from the previous entry.
        /// </summary>
        public void FromActionToDisplay()
        {
            KeyboardAction action = EventTableEntryPresenter.EventTableEntry.KeyboardAction;

            foreach (CheckBox box in this.ModifierControls)
            {
                box.Checked = false;
            }
            // Cleared without its handler, which would write the empty display into the entry.
            // The first clear may only move the bound list to its first key, so it is cleared twice.
            keysComboBox.SelectedValueChanged -= this.Action_Changed;
            keysComboBox.SelectedItem = null;
            keysComboBox.SelectedItem = null;
            keysComboBox.SelectedValueChanged += this.Action_Changed;

            unsafe
            {
                // Only the first five bytes of KeyCodes are read. A zero byte ends the list, so
                // {0xe0, 0x04, 0, …} shows one modifier and one key.
                byte[] keyCodes = new byte[5];
                Marshal.Copy(new IntPtr(action.KeyCodes), keyCodes, 0, 5);
                
                // The lookup uses a fresh table rather than this.UsbCharTable, on which
                // RemoveByCode was called for the modifier codes. Codes that the fresh table does
                // not find are skipped.
                UsbCharTable table = new UsbCharTable();

                foreach (byte code in keyCodes)
                {
                    if (code == 0)
                    {
                        break;
                    }
                    UsbChar usbChar = table.FindByCode(code);
                    if (usbChar != null)
                    {
                        // Modifier keys tick their check box. Any other key becomes the drop-down
                        // selection, so if several non-modifier codes are stored, the last one
                        // wins.
                        switch (usbChar.Key)
                        {
                            case Keys.LControlKey:
                                this.LCtrlCheckBox.Checked = true;
                                break;

                            case Keys.RControlKey:
                                this.RCtrlCheckBox.Checked = true;
                                break;

                            case Keys.LShiftKey:
                                this.LShiftCheckBox.Checked = true;
                                break;

                            case Keys.RShiftKey:
                                this.RShiftCheckBox.Checked = true;
                                break;

                            // The Alt case is split by code: 0xE2 ticks Left Alt and 0xE6 ticks
                            // Right Alt. Any other code under Keys.Alt ticks nothing.
                            case Keys.Alt:
                                switch (usbChar.Code)
                                {
                                    case 0xE2:
                                        this.LAltCheckBox.Checked = true;
                                        break;

                                    case 0xE6:
                                        this.RAltCheckBox.Checked = true;
                                        break;
                                }
                                break;

                            case Keys.LWin:
                                this.LWinCheckBox.Checked = true;
                                break;

                            case Keys.RWin:
                                this.RWinCheckBox.Checked = true;
                                break;

                            case Keys.Apps:
                                this.AppCheckBox.Checked = true;
                                break;

                            default:
                                // The item is looked up again in the bound table, so the selection
                                // is an object from the combo's own list and not the one from the
                                // fresh table.
                                this.keysComboBox.SelectedItem = this.UsbCharTable.FindByCode(usbChar.Code);
                                break;
                        }
                    }
                }

                // SelectedValue is matched against the dictionary keys through ValueMember "Key".
                this.operationComboBox.SelectedValue = action.KeyOperation;

                UpdateControlsVisibility(action.KeyOperation);
            }
        }

        /// <summary>
        /// Example: with Left Ctrl (index 1) and Right Shift (index 6) ticked and key code K
        /// selected, the array becomes {0xe0, 0xe5, K, 0, 0, 0}, i is 2 and Reserved is 3.
        /// </summary>
        public void FromDisplayToAction()
        {
            byte[] keyCodes = new byte[6];

            int i = 0;

            // The loop follows ModifierControls order, so lower indices take the earlier slots.
            foreach (CheckBox box in this.ModifierControls)
            {
                if (box.Checked)
                {
                    keyCodes[i] = Modifiers[this.ModifierControls.IndexOf(box)].Code;

                    ++i;
                    // At most four modifier codes are stored, so the key lands at index 4 or lower
                    // and index 5 stays zero.
                    if (i >= 4)
                    {
                        break;
                    }
                }
            }

            // If no key is selected, slot i stays zero, but Reserved is still set to i + 1 below.
            UsbChar usbChar = keysComboBox.SelectedItem as UsbChar;
            if (usbChar != null)
            {
                keyCodes[i] = usbChar.Code;
            }

            unsafe
            {
                KeyboardAction action = new KeyboardAction();
                action.Reserved = (byte)(i + 1);

                Marshal.Copy(keyCodes, 0, new IntPtr(action.KeyCodes), 6);

                // SelectedValue is null when nothing is selected, and Click is used in that case.
                if (operationComboBox.SelectedValue != null)
                {
                    action.KeyOperation = (KeyActionOperation)operationComboBox.SelectedValue;
                }
                else
                {
                    action.KeyOperation = KeyActionOperation.KeyClick;
                }

                // The entry gets a new action object rather than a change to its existing one.
                EventTableEntryPresenter.EventTableEntry.KeyboardAction = action;

                UpdateControlsVisibility(action.KeyOperation);
            }

            FireChangedEvent();
        }

        /// <summary>
        /// Release All uses no key or modifiers, so their controls are hidden. The stored bytes are
        /// left as they are.
        /// </summary>
        private void UpdateControlsVisibility(KeyActionOperation operation)
        {
            bool visible = !(operation == KeyActionOperation.ReleaseAll);
            keysComboBox.Visible = visible;
            keyLabel.Visible = visible;
            modifiersGroupBox.Visible = visible;
        }

        private void groupBox1_Enter(object sender, EventArgs e)
        {

        }

        private void FireChangedEvent()
        {
            if (this.eventTableEntryPresenterChanged != null)
            {
                this.eventTableEntryPresenterChanged(EventTableEntryPresenter);
            }
        }
	}
}
