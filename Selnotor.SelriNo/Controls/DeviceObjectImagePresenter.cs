/*
 * Puts one device object on the device picture as a bordered label with a hand cursor, sized and
 * placed from the object's ImagePosition rectangle. A click on it raises a selection event that
 * carries the presenter itself, so a listener can reach its DeviceObject.
 */
using System;
using System.Windows.Forms;
using Selnotor.SelriNo.Configuration;

namespace Selnotor.SelriNo.Controls
{
	public delegate void DeviceObjectImagePresenterSelectedHandler(DeviceObjectImagePresenter presenter);

	/// <summary>
	/// One device object on the device picture: placed at the object's ImagePosition, showing its
	/// name; a click raises DeviceObjectImagePresenterSelected.
	/// </summary>
	public class DeviceObjectImagePresenter : Label
	{
		public DeviceObject DeviceObject { get; private set; }

		public event DeviceObjectImagePresenterSelectedHandler DeviceObjectImagePresenterSelected;

		public DeviceObjectImagePresenter(DeviceObject deviceObject)
		{
			DeviceObject = deviceObject;
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			SuspendLayout();
			BackColor = System.Drawing.SystemColors.Info;
			BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			Cursor = System.Windows.Forms.Cursors.Hand;
			Location = new System.Drawing.Point(DeviceObject.ImagePosition.X, DeviceObject.ImagePosition.Y);
			Name = "DeviceObjectImagePresenter";
			Size = new System.Drawing.Size(DeviceObject.ImagePosition.Width, DeviceObject.ImagePosition.Height);
			Text = DeviceObject.Name;
			TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			Click += new System.EventHandler(DeviceObjectImagePresenter_Click);
			ResumeLayout(false);
		}

		private void DeviceObjectImagePresenter_Click(object sender, EventArgs e)
		{
			// With no subscriber, a click does nothing.
			if (DeviceObjectImagePresenterSelected != null)
			{
				DeviceObjectImagePresenterSelected(this);
			}
		}
	}
}
