/*
 * A placeholder editor that only shows a fixed label and switches help when shown; it keeps no
 * presenter and has nothing to write back.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Selnotor.SelriNo.Presenters;
using Selnotor.SelriNo.Utils.Help;

namespace Selnotor.SelriNo.Controls.Actions
{
	/// <summary>
	/// Shown for action types that have nothing to edit. It never changes the entry, so it never
	/// raises EventTableEntryPresenterChanged.
	/// </summary>
	public class NoneActionUserControl : UserControl, IActionUserControl
	{
		private IContainer components;
		private GroupBox groupBox1;
		private Label label1;

		/// <summary>
		/// Empty accessors drop every subscribed handler, so the control needs no backing field for
		/// the event.
		/// </summary>
		public event EventTableEntryPresenterChangedHandler EventTableEntryPresenterChanged
		{
			add { }
			remove { }
		}

		public NoneActionUserControl()
		{
			InitializeComponent();
		}

		public void Show(bool show)
		{
			Visible = show;
			if (show)
			{
				HelpContext.SetHelpContext(HelpSectionUri.NoneAction);
			}
		}

		/// <summary>
		/// The presenter is ignored, so any value, null included, is accepted.
		/// </summary>
		public void SetEventTableEntryPresenter(EventTableEntryPresenter presenter)
		{
		}

		private void InitializeComponent()
		{
			groupBox1 = new System.Windows.Forms.GroupBox();
			label1 = new System.Windows.Forms.Label();
			groupBox1.SuspendLayout();
			SuspendLayout();
			groupBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			groupBox1.Controls.Add(label1);
			groupBox1.Location = new System.Drawing.Point(3, 3);
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new System.Drawing.Size(513, 50);
			groupBox1.TabIndex = 0;
			groupBox1.TabStop = false;
			groupBox1.Text = "None Action";
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(6, 22);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(150, 13);
			label1.TabIndex = 0;
			label1.Text = "This action has no settings.";
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.Controls.Add(groupBox1);
			base.Name = "NoneActionUserControl";
			base.Size = new System.Drawing.Size(519, 60);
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
