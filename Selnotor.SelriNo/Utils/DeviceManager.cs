/*
 * Moves the event table between a BuddyDevice and an in-memory EventTableEntryList. Loading clears
 * the list and then fills it from the device, and saving writes the list to the device and then
 * commits it. BuddyDevice and EventTableEntryList must be assigned first.
 */
using Selnotor.Bdk;
using Selnotor.SelriNo.Configuration;
using Selnotor.SelriNo.Presenters;
using Selnotor.Bdk.VendorInterface;
using Selnotor.Log;

namespace Selnotor.SelriNo.Utils
{
	public class DeviceManager
	{
		#region Public members

		public DeviceConfiguration DeviceConfiguration { get; set; }

		public BuddyDevice BuddyDevice { get; set; }

        public EventTableEntryList EventTableEntryList { get; set; }

		#endregion

        #region Methods

        public void LoadEventsFromDevice()
        {
            this.EventTableEntryList.Clear();

            this.EventTableEntryList.LoadFromList(this.BuddyDevice.LoadDeviceEventTable());
        }

        public void SaveEventsToDevice()
        {
            this.BuddyDevice.SaveDeviceEventTable(this.EventTableEntryList.SaveToList());
            // Runs only after SaveDeviceEventTable has returned without throwing.
            this.BuddyDevice.CommitDeviceEventTable();
        }

        #endregion
    }
}
