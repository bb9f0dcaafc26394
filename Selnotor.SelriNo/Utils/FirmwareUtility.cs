using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using Selnotor.Bdk;
using Selnotor.Bdk.VendorInterface;
using Selnotor.Firmware;

namespace Selnotor.SelriNo.Utils
{
    /// <summary>
    /// Finds the firmware files (XML-serialized BuddyFirmware, *.xml) shipped with the program or
    /// put in the local firmware folder, and writes one to a device through its bootloader.
    /// </summary>
    class FirmwareUtility
    {
        public static Version ToVersion(FirmwareVersion version)
        {
            return new Version(version.Major, version.Minor, version.Build);
        }

        /// <summary>
        /// The newest firmware file when it is newer than the device's firmware version, else null.
        /// </summary>
        public static BuddyFirmware FindNewerFirmware(Version deviceVersion)
        {
            var firmwares = new List<BuddyFirmware>();
            var serializer = new XmlSerializer(typeof(BuddyFirmware));
            foreach (string folder in new[] { SpecialFolders.InstallationFirmware, SpecialFolders.LocalFirmware })
            {
                // The installation folder may not exist.
                if (!Directory.Exists(folder))
                {
                    continue;
                }
                foreach (string fileName in Directory.GetFiles(folder, "*.xml"))
                {
                    using (var stream = File.OpenRead(fileName))
                    {
                        firmwares.Add((BuddyFirmware)serializer.Deserialize(stream));
                    }
                }
            }
            firmwares.Sort(new FirmwareComparer());

            if (firmwares.Count == 0 || new Version(firmwares[0].Version) <= deviceVersion)
            {
                return null;
            }
            return firmwares[0];
        }

        /// <summary>
        /// Sends the device to its bootloader, writes the image there and starts it; returns the
        /// version the device reports when it is back as the normal device.
        /// </summary>
        public static Version UpdateFirmware(BuddyDevice device, BuddyFirmware firmware)
        {
            string idBase = UniqueIdBase(device);

            device.RequestBootloader();
            BuddyDevice bootloader = WaitForDevice(idBase, true);
            bootloader.PrepareForFirmwareUpdate();
            bootloader.WriteFirmwareImage(firmware.Image);
            bootloader.StartNewFirmware();

            Version version = ToVersion(WaitForDevice(idBase, false).GetDeviceVersion());
            // The old instance's handle is gone; the next poll announces the device again.
            BuddyDevice.ManuallyRemovePluggedInDevice(device);
            return version;
        }

        /// <summary>
        /// The unique id without the product id, which changes when the device enters or leaves
        /// its bootloader.
        /// </summary>
        static string UniqueIdBase(BuddyDevice device)
        {
            return device.UniqueID.Replace("Pid:" + device.GetProductId().ToString("x"), "");
        }

        /// <summary>
        /// Waits up to 10 seconds for the device to appear in the given mode.
        /// </summary>
        static BuddyDevice WaitForDevice(string idBase, bool bootloader)
        {
            for (int i = 0; i < 100; i++)
            {
                BuddyDevice found = BuddyDevice.GetBuddyDevices().Find(d => d.IsBootloader == bootloader && UniqueIdBase(d) == idBase);
                if (found != null)
                {
                    return found;
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException(bootloader ? "The device did not enter its bootloader." : "The device did not come back after the update.");
        }
    }
}
