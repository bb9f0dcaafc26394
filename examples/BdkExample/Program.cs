/*
 * A console example that lists the attached devices and prints each one's description and ids. For
 * a device in normal mode it then prints the firmware version, capabilities, every event table
 * entry, the count of commands handled, and the serial number and hardware revision from the
 * bootloader details. A device in bootloader mode gets only its header line and a note, because
 * the remaining queries are skipped for it.
 */
using System;
using System.Collections.Generic;

using Selnotor.Bdk;
using Selnotor.Bdk.VendorInterface;

namespace BdkExample
{
    /// <summary>
    /// Lists the attached devices and reads from each what the program reads.
    /// </summary>
    class Program
    {
        /// <summary>
        /// unsafe is needed to read the fixed SerialNumber buffer through an sbyte pointer.
        /// </summary>
        static unsafe void Main(string[] args)
        {
            List<BuddyDevice> devices = BuddyDevice.GetBuddyDevices();
            Console.WriteLine("{0} device(s) attached", devices.Count);
            foreach (BuddyDevice device in devices)
            {
                Console.WriteLine("{0} (vendor id 0x{1:X4}, product id 0x{2:X4}, unique id {3})",
                    device.Description, device.GetVendorId(), device.GetProductId(), device.UniqueID);
                if (device.IsBootloader)
                {
                    Console.WriteLine("  In bootloader mode");
                    continue;
                }

                FirmwareVersion version = device.GetDeviceVersion();
                Console.WriteLine("  Firmware version: {0}.{1}.{2}", version.Major, version.Minor, version.Build);
                Console.WriteLine("  Capabilities: {0}", device.GetDeviceCapabilities().Peripherals);

                List<EventTableEntry> eventTable = device.LoadDeviceEventTable();
                Console.WriteLine("  Event table: {0} entries", eventTable.Count);
                foreach (EventTableEntry entry in eventTable)
                {
                    Console.WriteLine("    {0} {1} {2}: {3}", entry.Event.ObjectType, entry.Event.Index,
                        entry.Event.EventType, entry.ActionType);
                }

                Console.WriteLine("  Commands handled: {0}", device.GetDeviceDiagnosticsReport().CommandsHandled);

                BootloaderDeviceDetails details = device.GetBootloaderDeviceDetails();
                Console.WriteLine("  Serial number: {0}, hardware revision: {1}",
                    new string((sbyte*)details.SerialNumber, 0, 32).TrimEnd('\0'), details.HardwareRevision);

                // Closes the device's HID interface once all of its queries are done.
                device.IHidInterface.close();
            }
        }
    }
}
