/*
 * Edits the mouse action of one event-table entry. Three drop-downs set each button to unchanged,
 * press or release, and paired numeric boxes and track bars set signed X, Y and wheel deltas from
 * -128 to 127. SetEventTableEntryPresenter must run before any control changes, because the
 * combo-box and numeric-box handlers write straight into the presenter's entry and then raise
 * EventTableEntryPresenterChanged. A track bar change only sets its numeric box; that box's
 * handler copies the value back to the bar, stores it and notifies.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Selnotor.Bdk.VendorInterface;
using Selnotor.SelriNo.Presenters;
using Selnotor.SelriNo.Utils.Help;

namespace Selnotor.SelriNo.Controls.Actions
{
	public class MouseActionUserControl : UserControl, IActionUserControl
	{
		private IContainer components;
		private GroupBox groupBox1;
		private NumericUpDown numericUpDownX;
		private Label label1;
		private ComboBox mouseLeftButtonComboBox;
		private Label label4;
		private Label label3;
		private NumericUpDown numericUpDownY;
		private Label label2;
		private TrackBar trackBarX;
		private TrackBar trackBarY;
		private Label label6;
		private ComboBox mouseRightButtonComboBox;
		private Label label5;
		private ComboBox mouseMiddleButtonComboBox;
		private GroupBox groupBox3;
		private TrackBar trackBarZ;
		private NumericUpDown numericUpDownZ;
		private GroupBox groupBox2;

		public EventTableEntryPresenter EventTableEntryPresenter { get; set; }

		public event EventTableEntryPresenterChangedHandler EventTableEntryPresenterChanged;

		public MouseActionUserControl()
		{
			// Handlers are attached only after InitializeComponent, so designer setup cannot reach
			// them while EventTableEntryPresenter is still null.
			InitializeComponent();
			mouseLeftButtonComboBox.SelectedIndexChanged += MouseActionButton1Changed;
			mouseRightButtonComboBox.SelectedIndexChanged += MouseActionButton2Changed;
			mouseMiddleButtonComboBox.SelectedIndexChanged += MouseActionButton3Changed;
			numericUpDownX.ValueChanged += NumericUpDownChangedX;
			numericUpDownY.ValueChanged += NumericUpDownChangedY;
			numericUpDownZ.ValueChanged += NumericUpDownChangedZ;
			trackBarX.ValueChanged += TrackBarChangedX;
			trackBarY.ValueChanged += TrackBarChangedY;
			trackBarZ.ValueChanged += TrackBarChangedZ;
		}

		/// <summary>
		/// The help section switches to mouse actions only when the control becomes visible; hiding
		/// leaves the help context as it was.
		/// </summary>
		public void Show(bool show)
		{
			Visible = show;
			if (show)
			{
				HelpContext.SetHelpContext(HelpSectionUri.MouseAction);
			}
		}

		public void SetEventTableEntryPresenter(EventTableEntryPresenter presenter)
		{
			EventTableEntryPresenter = presenter;
			// The presenter is assigned before this check, so after the exception the property
			// still refers to the rejected presenter.
			if (EventTableEntryPresenter.EventTableEntry.ActionType != ActionType.Mouse)
			{
				throw new Exception("Wrong action type for MouseActionUserControl");
			}
			// Each assignment below fires its change handler, which writes the value back into the
			// entry and raises EventTableEntryPresenterChanged. Because of the % 3, a stored
			// Button1 of 4 shows as index 1 ("Press"), and the handler then stores 1.
			mouseLeftButtonComboBox.SelectedIndex = EventTableEntryPresenter.EventTableEntry.MouseAction.Button1 % 3;
			mouseRightButtonComboBox.SelectedIndex = EventTableEntryPresenter.EventTableEntry.MouseAction.Button2 % 3;
			mouseMiddleButtonComboBox.SelectedIndex = EventTableEntryPresenter.EventTableEntry.MouseAction.Button3 % 3;
			numericUpDownX.Value = EventTableEntryPresenter.EventTableEntry.MouseAction.X;
			numericUpDownY.Value = EventTableEntryPresenter.EventTableEntry.MouseAction.Y;
			numericUpDownZ.Value = EventTableEntryPresenter.EventTableEntry.MouseAction.Z;
		}

		private void TrackBarChangedX(object sender, EventArgs e)
		{
			numericUpDownX.Value = trackBarX.Value;
		}

		private void TrackBarChangedY(object sender, EventArgs e)
		{
			// The Y bar runs from -127 to 128, the negation of the box's -128 to 127, so the value
			// is mirrored. A box value of -128 puts the vertical bar at 128, its top, and a box
			// value of 10 puts it at -10.
			numericUpDownY.Value = -1 * trackBarY.Value;
		}

		private void TrackBarChangedZ(object sender, EventArgs e)
		{
			numericUpDownZ.Value = trackBarZ.Value;
		}

		private void NumericUpDownChangedX(object sender, EventArgs e)
		{
			trackBarX.Value = (int)numericUpDownX.Value;
			// The numeric box limits of -128 to 127 keep this cast within sbyte range.
			EventTableEntryPresenter.EventTableEntry.MouseAction.X = (sbyte)numericUpDownX.Value;
			if (EventTableEntryPresenterChanged != null)
			{
				EventTableEntryPresenterChanged(EventTableEntryPresenter);
			}
		}

		private void NumericUpDownChangedY(object sender, EventArgs e)
		{
			trackBarY.Value = -1 * (int)numericUpDownY.Value;
			EventTableEntryPresenter.EventTableEntry.MouseAction.Y = (sbyte)numericUpDownY.Value;
			if (EventTableEntryPresenterChanged != null)
			{
				EventTableEntryPresenterChanged(EventTableEntryPresenter);
			}
		}

		private void NumericUpDownChangedZ(object sender, EventArgs e)
		{
			trackBarZ.Value = (int)numericUpDownZ.Value;
			EventTableEntryPresenter.EventTableEntry.MouseAction.Z = (sbyte)numericUpDownZ.Value;
			if (EventTableEntryPresenterChanged != null)
			{
				EventTableEntryPresenterChanged(EventTableEntryPresenter);
			}
		}

		private void MouseActionButton1Changed(object sender, EventArgs e)
		{
			// SelectedIndex 0, 1 and 2 follow the item order "Unchanged", "Press", "Release", and
			// that index is stored directly as the button code.
			EventTableEntryPresenter.EventTableEntry.MouseAction.Button1 = (byte)mouseLeftButtonComboBox.SelectedIndex;
			if (EventTableEntryPresenterChanged != null)
			{
				EventTableEntryPresenterChanged(EventTableEntryPresenter);
			}
		}

		private void MouseActionButton2Changed(object sender, EventArgs e)
		{
			EventTableEntryPresenter.EventTableEntry.MouseAction.Button2 = (byte)mouseRightButtonComboBox.SelectedIndex;
			if (EventTableEntryPresenterChanged != null)
			{
				EventTableEntryPresenterChanged(EventTableEntryPresenter);
			}
		}

		private void MouseActionButton3Changed(object sender, EventArgs e)
		{
			EventTableEntryPresenter.EventTableEntry.MouseAction.Button3 = (byte)mouseMiddleButtonComboBox.SelectedIndex;
			if (EventTableEntryPresenterChanged != null)
			{
				EventTableEntryPresenterChanged(EventTableEntryPresenter);
			}
		}

		private void InitializeComponent()
		{
			groupBox1 = new System.Windows.Forms.GroupBox();
			groupBox3 = new System.Windows.Forms.GroupBox();
			trackBarZ = new System.Windows.Forms.TrackBar();
			numericUpDownZ = new System.Windows.Forms.NumericUpDown();
			label4 = new System.Windows.Forms.Label();
			groupBox2 = new System.Windows.Forms.GroupBox();
			trackBarY = new System.Windows.Forms.TrackBar();
			trackBarX = new System.Windows.Forms.TrackBar();
			numericUpDownX = new System.Windows.Forms.NumericUpDown();
			numericUpDownY = new System.Windows.Forms.NumericUpDown();
			label3 = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			label6 = new System.Windows.Forms.Label();
			mouseRightButtonComboBox = new System.Windows.Forms.ComboBox();
			label5 = new System.Windows.Forms.Label();
			mouseMiddleButtonComboBox = new System.Windows.Forms.ComboBox();
			label1 = new System.Windows.Forms.Label();
			mouseLeftButtonComboBox = new System.Windows.Forms.ComboBox();
			groupBox1.SuspendLayout();
			groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)trackBarZ).BeginInit();
			((System.ComponentModel.ISupportInitialize)numericUpDownZ).BeginInit();
			groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)trackBarY).BeginInit();
			((System.ComponentModel.ISupportInitialize)trackBarX).BeginInit();
			((System.ComponentModel.ISupportInitialize)numericUpDownX).BeginInit();
			((System.ComponentModel.ISupportInitialize)numericUpDownY).BeginInit();
			SuspendLayout();
			groupBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			groupBox1.Controls.Add(groupBox3);
			groupBox1.Controls.Add(groupBox2);
			groupBox1.Controls.Add(label6);
			groupBox1.Controls.Add(mouseRightButtonComboBox);
			groupBox1.Controls.Add(label5);
			groupBox1.Controls.Add(mouseMiddleButtonComboBox);
			groupBox1.Controls.Add(label1);
			groupBox1.Controls.Add(mouseLeftButtonComboBox);
			groupBox1.Location = new System.Drawing.Point(3, 3);
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new System.Drawing.Size(513, 235);
			groupBox1.TabIndex = 0;
			groupBox1.TabStop = false;
			groupBox1.Text = "Mouse Action";
			groupBox3.Controls.Add(trackBarZ);
			groupBox3.Controls.Add(numericUpDownZ);
			groupBox3.Controls.Add(label4);
			groupBox3.Location = new System.Drawing.Point(259, 46);
			groupBox3.Name = "groupBox3";
			groupBox3.Size = new System.Drawing.Size(248, 181);
			groupBox3.TabIndex = 15;
			groupBox3.TabStop = false;
			groupBox3.Text = "Scroll mouse wheel";
			trackBarZ.BackColor = System.Drawing.SystemColors.Window;
			trackBarZ.Location = new System.Drawing.Point(106, 34);
			trackBarZ.Maximum = 127;
			trackBarZ.Minimum = -128;
			trackBarZ.Name = "trackBarZ";
			trackBarZ.Orientation = System.Windows.Forms.Orientation.Vertical;
			trackBarZ.Size = new System.Drawing.Size(45, 104);
			trackBarZ.TabIndex = 15;
			trackBarZ.TickFrequency = 15;
			numericUpDownZ.Location = new System.Drawing.Point(98, 138);
			numericUpDownZ.Maximum = new decimal(new int[] { 127, 0, 0, 0 });
			numericUpDownZ.Minimum = new decimal(new int[] { 128, 0, 0, int.MinValue });
			numericUpDownZ.Name = "numericUpDownZ";
			numericUpDownZ.Size = new System.Drawing.Size(50, 20);
			numericUpDownZ.TabIndex = 14;
			label4.AutoSize = true;
			label4.Location = new System.Drawing.Point(24, 78);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(73, 13);
			label4.TabIndex = 7;
			label4.Text = "Mouse wheel:";
			groupBox2.Controls.Add(trackBarY);
			groupBox2.Controls.Add(trackBarX);
			groupBox2.Controls.Add(numericUpDownX);
			groupBox2.Controls.Add(numericUpDownY);
			groupBox2.Controls.Add(label3);
			groupBox2.Controls.Add(label2);
			groupBox2.Location = new System.Drawing.Point(7, 46);
			groupBox2.Name = "groupBox2";
			groupBox2.Size = new System.Drawing.Size(246, 181);
			groupBox2.TabIndex = 14;
			groupBox2.TabStop = false;
			groupBox2.Text = "Position change of mouse cursor";
			trackBarY.BackColor = System.Drawing.SystemColors.Window;
			trackBarY.Location = new System.Drawing.Point(35, 51);
			trackBarY.Maximum = 128;
			trackBarY.Minimum = -127;
			trackBarY.Name = "trackBarY";
			trackBarY.Orientation = System.Windows.Forms.Orientation.Vertical;
			trackBarY.RightToLeft = System.Windows.Forms.RightToLeft.No;
			trackBarY.Size = new System.Drawing.Size(45, 104);
			trackBarY.TabIndex = 12;
			trackBarY.TickFrequency = 15;
			trackBarX.BackColor = System.Drawing.SystemColors.Window;
			trackBarX.Location = new System.Drawing.Point(64, 28);
			trackBarX.Maximum = 127;
			trackBarX.Minimum = -128;
			trackBarX.Name = "trackBarX";
			trackBarX.Size = new System.Drawing.Size(104, 45);
			trackBarX.TabIndex = 13;
			trackBarX.TickFrequency = 15;
			numericUpDownX.Location = new System.Drawing.Point(174, 31);
			numericUpDownX.Maximum = new decimal(new int[] { 127, 0, 0, 0 });
			numericUpDownX.Minimum = new decimal(new int[] { 128, 0, 0, int.MinValue });
			numericUpDownX.Name = "numericUpDownX";
			numericUpDownX.Size = new System.Drawing.Size(50, 20);
			numericUpDownX.TabIndex = 2;
			numericUpDownY.Location = new System.Drawing.Point(27, 155);
			numericUpDownY.Maximum = new decimal(new int[] { 127, 0, 0, 0 });
			numericUpDownY.Minimum = new decimal(new int[] { 128, 0, 0, int.MinValue });
			numericUpDownY.Name = "numericUpDownY";
			numericUpDownY.Size = new System.Drawing.Size(50, 20);
			numericUpDownY.TabIndex = 4;
			label3.AutoSize = true;
			label3.Location = new System.Drawing.Point(15, 100);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(17, 13);
			label3.TabIndex = 5;
			label3.Text = "Y:";
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(109, 16);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(17, 13);
			label2.TabIndex = 3;
			label2.Text = "X:";
			label6.AutoSize = true;
			label6.Location = new System.Drawing.Point(346, 22);
			label6.Name = "label6";
			label6.Size = new System.Drawing.Size(68, 13);
			label6.TabIndex = 11;
			label6.Text = "Right button:";
			mouseRightButtonComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			mouseRightButtonComboBox.FormattingEnabled = true;
			mouseRightButtonComboBox.Items.AddRange(new object[3]
			{
				"Unchanged",
				"Press",
				"Release"
			});
			mouseRightButtonComboBox.Location = new System.Drawing.Point(420, 19);
			mouseRightButtonComboBox.Name = "mouseRightButtonComboBox";
			mouseRightButtonComboBox.Size = new System.Drawing.Size(87, 21);
			mouseRightButtonComboBox.TabIndex = 10;
			label5.AutoSize = true;
			label5.Location = new System.Drawing.Point(167, 22);
			label5.Name = "label5";
			label5.Size = new System.Drawing.Size(74, 13);
			label5.TabIndex = 9;
			label5.Text = "Middle button:";
			mouseMiddleButtonComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			mouseMiddleButtonComboBox.FormattingEnabled = true;
			mouseMiddleButtonComboBox.Items.AddRange(new object[3]
			{
				"Unchanged",
				"Press",
				"Release"
			});
			mouseMiddleButtonComboBox.Location = new System.Drawing.Point(247, 19);
			mouseMiddleButtonComboBox.Name = "mouseMiddleButtonComboBox";
			mouseMiddleButtonComboBox.Size = new System.Drawing.Size(87, 21);
			mouseMiddleButtonComboBox.TabIndex = 8;
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(4, 22);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(61, 13);
			label1.TabIndex = 1;
			label1.Text = "Left button:";
			mouseLeftButtonComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			mouseLeftButtonComboBox.FormattingEnabled = true;
			mouseLeftButtonComboBox.Items.AddRange(new object[3]
			{
				"Unchanged",
				"Press",
				"Release"
			});
			mouseLeftButtonComboBox.Location = new System.Drawing.Point(71, 19);
			mouseLeftButtonComboBox.Name = "mouseLeftButtonComboBox";
			mouseLeftButtonComboBox.Size = new System.Drawing.Size(87, 21);
			mouseLeftButtonComboBox.TabIndex = 0;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.Controls.Add(groupBox1);
			base.Name = "MouseActionUserControl";
			base.Size = new System.Drawing.Size(519, 245);
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			groupBox3.ResumeLayout(false);
			groupBox3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)trackBarZ).EndInit();
			((System.ComponentModel.ISupportInitialize)numericUpDownZ).EndInit();
			groupBox2.ResumeLayout(false);
			groupBox2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)trackBarY).EndInit();
			((System.ComponentModel.ISupportInitialize)trackBarX).EndInit();
			((System.ComponentModel.ISupportInitialize)numericUpDownX).EndInit();
			((System.ComponentModel.ISupportInitialize)numericUpDownY).EndInit();
			ResumeLayout(false);
		}

		protected override void Dispose(bool disposing)
		{
			// Components created by InitializeComponent are added as child controls and are
			// disposed by base.Dispose. The components container is never assigned here, so this
			// branch stays unused unless something sets that container.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
