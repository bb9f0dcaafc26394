/*
 * Edits the LED colour and blink rate, with colour choices that follow the device selected in
 * MainForm. The static DeviceSelectionChanged event refills deviceColors with the distinct colours
 * of the device's LEDs and reloads the current entry. That reload rebuilds the drop-down as Off
 * followed by those colours. While items and values are reset the presenter property is null, so
 * ColorChanged and BlinkRateChanged, which each write one field of LedAction, ignore those
 * programmatic changes. Until a device is selected only Off is offered.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Selnotor.SelriNo.Configuration;
using Selnotor.SelriNo.Presenters;
using Selnotor.SelriNo.Utils;
using Selnotor.SelriNo.Utils.Help;
using Selnotor.SelriNo.Windows;

namespace Selnotor.SelriNo.Controls.Actions
{
	/// <summary>
	/// Edits the LED action of one event table entry: Off or one of the colours the selected
	/// device's LEDs have, and the blink rate. Every change writes to the entry and raises
	/// EventTableEntryPresenterChanged.
	/// </summary>
	public class LedActionUserControl : UserControl, IActionUserControl
	{
		private IContainer components;
		private GroupBox groupBox1;
		private Label label1;
		private ComboBox colorComboBox;
		private Label label2;
		private NumericUpDown blinkRateNumericUpDown;

		/// <summary>
		/// The colours of all LEDs of the selected device, each once; empty with no device.
		/// </summary>
		private List<Color> deviceColors = new List<Color>();

		/// <summary>
		/// Null while the controls are being set from an entry, so their change handlers write
		/// nothing then.
		/// </summary>
		public EventTableEntryPresenter EventTableEntryPresenter { get; set; }

		public event EventTableEntryPresenterChangedHandler EventTableEntryPresenterChanged;

		public LedActionUserControl()
		{
			InitializeComponent();
			MainForm.DeviceSelectionChanged += MainForm_DeviceSelectionChanged;
			colorComboBox.SelectedIndexChanged += ColorChanged;
			blinkRateNumericUpDown.ValueChanged += BlinkRateChanged;
		}

		public static Color FromIntToColor(int color)
		{
			return (Color)color;
		}

		public void Show(bool show)
		{
			Visible = show;
			if (show)
			{
				HelpContext.SetHelpContext(HelpSectionUri.LedAction);
			}
		}

		/// <summary>
		/// A colour the device does not offer shows as no selection; the entry keeps it.
		/// </summary>
		public void SetEventTableEntryPresenter(EventTableEntryPresenter presenter)
		{
			EventTableEntryPresenter = null;
			colorComboBox.Items.Clear();
			colorComboBox.Items.Add("Off");
			foreach (Color color in deviceColors)
			{
				colorComboBox.Items.Add(color);
			}
			int value = presenter.EventTableEntry.LedAction.Color;
			// Off is matched by value 0, not by search. Any other number is turned into a Color
			// and looked up among the items: with deviceColors [X, Y] and the entry holding Y, the
			// index is 2. A colour that is not offered gives -1.
			colorComboBox.SelectedIndex = value == 0 ? 0 : colorComboBox.Items.IndexOf(FromIntToColor(value));
			// BlinkRate fits the control's range of 0 to 255 set in InitializeComponent.
			blinkRateNumericUpDown.Value = presenter.EventTableEntry.LedAction.BlinkRate;
			EventTableEntryPresenter = presenter;
		}

		private void MainForm_DeviceSelectionChanged(DeviceManager deviceManager)
		{
			// Each colour is added at its first appearance across the LEDs in order: LEDs with {X,
			// Y} and {Y, Z} give [X, Y, Z]. A null manager leaves the list empty.
			deviceColors.Clear();
			if (deviceManager != null)
			{
				foreach (LedDeviceObject led in deviceManager.DeviceConfiguration.LedDeviceObjects)
				{
					foreach (Color color in led.Colors)
					{
						if (!deviceColors.Contains(color))
						{
							deviceColors.Add(color);
						}
					}
				}
			}
			// Offer the new colours for the entry being edited.
			if (EventTableEntryPresenter != null)
			{
				SetEventTableEntryPresenter(EventTableEntryPresenter);
			}
		}

		private void ColorChanged(object sender, EventArgs e)
		{
			if (EventTableEntryPresenter == null)
			{
				return;
			}
			// Item 0 is the string "Off"; the others are colours.
			object item = colorComboBox.SelectedItem;
			EventTableEntryPresenter.EventTableEntry.LedAction.Color = item is Color ? (byte)(Color)item : (byte)0;
			if (EventTableEntryPresenterChanged != null)
			{
				EventTableEntryPresenterChanged(EventTableEntryPresenter);
			}
		}

		private void BlinkRateChanged(object sender, EventArgs e)
		{
			if (EventTableEntryPresenter == null)
			{
				return;
			}
			// The control's range of 0 to 255 makes the byte cast exact.
			EventTableEntryPresenter.EventTableEntry.LedAction.BlinkRate = (byte)blinkRateNumericUpDown.Value;
			if (EventTableEntryPresenterChanged != null)
			{
				EventTableEntryPresenterChanged(EventTableEntryPresenter);
			}
		}

		private void InitializeComponent()
		{
			groupBox1 = new System.Windows.Forms.GroupBox();
			label1 = new System.Windows.Forms.Label();
			colorComboBox = new System.Windows.Forms.ComboBox();
			label2 = new System.Windows.Forms.Label();
			blinkRateNumericUpDown = new System.Windows.Forms.NumericUpDown();
			groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)blinkRateNumericUpDown).BeginInit();
			SuspendLayout();
			groupBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			groupBox1.Controls.Add(label1);
			groupBox1.Controls.Add(colorComboBox);
			groupBox1.Controls.Add(label2);
			groupBox1.Controls.Add(blinkRateNumericUpDown);
			groupBox1.Location = new System.Drawing.Point(3, 3);
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new System.Drawing.Size(513, 55);
			groupBox1.TabIndex = 0;
			groupBox1.TabStop = false;
			groupBox1.Text = "LED Action";
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(6, 22);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(34, 13);
			label1.TabIndex = 2;
			label1.Text = "Color:";
			colorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			colorComboBox.FormattingEnabled = true;
			colorComboBox.Location = new System.Drawing.Point(71, 19);
			colorComboBox.Name = "colorComboBox";
			colorComboBox.Size = new System.Drawing.Size(119, 21);
			colorComboBox.TabIndex = 0;
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(210, 22);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(57, 13);
			label2.TabIndex = 3;
			label2.Text = "Blink rate:";
			blinkRateNumericUpDown.Location = new System.Drawing.Point(275, 20);
			blinkRateNumericUpDown.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			blinkRateNumericUpDown.Name = "blinkRateNumericUpDown";
			blinkRateNumericUpDown.Size = new System.Drawing.Size(50, 20);
			blinkRateNumericUpDown.TabIndex = 1;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.Controls.Add(groupBox1);
			base.Name = "LedActionUserControl";
			base.Size = new System.Drawing.Size(519, 65);
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)blinkRateNumericUpDown).EndInit();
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
