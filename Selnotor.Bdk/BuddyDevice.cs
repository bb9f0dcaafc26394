/*
 * Wraps the vendor-specific HID interface of each attached device with vendor ID 0x1773 and turns
 * high-level operations into sequences of vendor commands sent through VendorAPI. The
 * parameter-page and buffer transfers share one pattern. A first command with zero parameters
 * returns the chunk size in Param1 and the total size in Param2. Repeated commands then carry that
 * chunk size and a byte offset. A static timer re-enumerates devices every 2000 ms and compares
 * them against a static list of tracked instances, matched by Equals on vendor ID, product ID and
 * unique ID, to raise plugged-in and plugged-out events. Firmware writes go through the bootloader
 * command path, while RequestBootloader and most other methods use the ordinary one.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

using Brabevia.SharpHid;

using System.Timers;

using Selnotor.Bdk.VendorInterface;
using Selnotor.Bdk.Utils;

namespace Selnotor.Bdk
{
    public class BuddyDevice
    {
        /// <summary>
        /// Product IDs that IsBootloader treats as bootloader mode. The static constructor fills
        /// it, and because it is a public static field, callers can replace it.
        /// </summary>
        public static List<int> BOOTLOADER_PRODUCTIDs = null;

        /// <summary>
        /// Devices reported by the last polling pass. Timer_Elapsed diffs each new enumeration
        /// against it, and ManuallyRemovePluggedInDevice removes from it. Membership is decided by
        /// Equals, not by reference identity.
        /// </summary>
        private static List<BuddyDevice> _internalList = new List<BuddyDevice>();

        public IHidInterface IHidInterface { get; private set; }
        public IHidDevice IHidDevice { get; private set; }

        private DeviceDetails _deviceDetails;
        private bool _deviceDetailsLoaded;

        /// <summary>
        /// Accepts only an interface that reports itself as the vendor interface, and opens it
        /// immediately, so every constructed instance holds an open handle. A non-vendor interface
        /// throws a plain Exception, and an open failure is logged and rethrown.
        /// </summary>
        private BuddyDevice(IHidDevice hidDevice, IHidInterface hidIface)
        {
            if (!hidIface.isVendorInterface())
                throw new Exception("Only use vendor interface device.");
            this.IHidDevice = hidDevice;
            this.IHidInterface = hidIface;
            try
            {
                IHidInterface.open();
            }
            catch (Exception ex)
            {
                Log.Logger.Log("new BuddyDevice " + ex.ToString());
                throw ex;
            }
        }

        static BuddyDevice()
        {
            List<int> productIDs = new List<int>();
            productIDs.Add(0x7002);
            productIDs.Add(0x7102);
            BOOTLOADER_PRODUCTIDs = productIDs;
        }

        /// <summary>
        /// Compares the live product ID against BOOTLOADER_PRODUCTIDs; an empty list gives false.
        /// </summary>
        public bool IsBootloader
        {
            get
            {
                int productId = GetProductId();
                foreach (int bootloaderProductId in BOOTLOADER_PRODUCTIDs)
                {
                    if (bootloaderProductId == productId)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Sends VENDOR_VERSION and maps the report buffer onto FirmwareVersion. The two bytes of
        /// Build are exchanged before returning, so a raw 0x0312 is returned as 0x1203.
        /// </summary>
        public FirmwareVersion GetDeviceVersion()
        {
            // Create version command
            VendorCommand vc = new VendorCommand
            {
                Command
                    = VendorCommandType.VENDOR_VERSION
            };

            // Execute command
            FirmwareVersion version
                = VendorAPI.ExecuteCommandAndCastReportBuffer<FirmwareVersion>(
                    IHidInterface, vc);
            // Swap bytes
            version.Build = (UInt16)(((version.Build << 8) & 0xFF00)
                | ((version.Build >> 8) & 0x00FF));
            return version;
        }

        public int GetProductId()
        {
            return IHidDevice.getProductID();
        }

        public int GetVendorId()
        {
            return IHidDevice.getVendorID();
        }

        public string Description { get { return IHidDevice.getName(); } }
        public string UniqueID { get { return IHidDevice.getUniqueID(); } }

        /// <summary>
        /// Builds one BuddyDevice per vendor interface, so a device exposing several such
        /// interfaces yields several entries. Each entry is opened by the constructor, and an open
        /// failure aborts the whole enumeration with that exception.
        /// </summary>
        public static List<BuddyDevice> GetBuddyDevices()
        {
            // List all HID devices only with the vendor, disregard the product
            IHid hid = HidFactory.getHid();
            IHidDevice[] devs = hid.listDevices(0x00, 0x1773);
            List<BuddyDevice> retList = new List<BuddyDevice>();
            // List all matching devices

            foreach (IHidDevice dev in devs)
            {
                // Filter the vendor interface
                foreach (IHidInterface iface in dev.Interfaces)
                {
                    if (iface.isVendorInterface())
                    {
                        retList.Add(new BuddyDevice(dev, iface));
                    }
                }
            }
            return retList;
        }

        /// <summary>
        /// Returns the first enumerated entry. With no device attached the list is empty, and
        /// indexing it throws ArgumentOutOfRangeException.
        /// </summary>
        public static BuddyDevice GetFirstBuddyDevice()
        {
            List<BuddyDevice> devs = GetBuddyDevices();
            return devs[0];
        }

        /// <summary>
        /// Sent through the ordinary command path, unlike the firmware methods below, which use
        /// VendorBootloaderCommand and ExecuteBootloaderCommand.
        /// </summary>
        public void RequestBootloader()
        {
            // Create bootloader request command
            VendorCommand vc = new VendorCommand
            {
                Command
                    = VendorCommandType.VENDOR_REQUEST_BOOTLOADER,
            };
            VendorAPI.ExecuteCommand(this.IHidInterface, vc);
        }

        public void PrepareForFirmwareUpdate()
        {
            VendorBootloaderCommand vc = new VendorBootloaderCommand
            {
                Command
                    = VendorCommandType.VENDOR_FIRMWARE_PREPARE,
            };
            VendorAPI.ExecuteBootloaderCommand(this.IHidInterface,
                vc);
        }

        /// <summary>
        /// True when every byte in the range equals 0xFF, the fill value WriteFirmwareImage pads
        /// with. A size of zero gives true.
        /// </summary>
        private bool isEmpty(byte[] buff, int offset, int size)
        {
            for (int i = offset; i < offset + size; ++i)
            {
                if (buff[i] != 0xFF)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Copies the image over a 114688-byte buffer prefilled with 0xFF and sends it as 448 pages
        /// of 256 bytes. Page i goes to address 16384 + i*256, so page 2 goes to 16896. An image
        /// longer than 114688 bytes throws IndexOutOfRangeException during the copy.
        /// </summary>
        public unsafe void WriteFirmwareImage(byte[] image)
        {
            try
            {
                // Do padding
                byte[] paddedImage = new byte[114688];
                for (int i = 0; i < paddedImage.Length; ++i)
                {
                    paddedImage[i] = 0xFF;
                }
                for (int i = 0; i < image.Length; ++i)
                {
                    paddedImage[i] = image[i];
                }
                int packageSize = 256;

                // 114688 is a multiple of 256, so the division loses nothing and the Math.Min
                // below always yields 256.
                for (int i = 0; i < paddedImage.Length / packageSize; ++i)
                {
                    // Do write firmware page
                    VendorBootloaderCommand vc = new VendorBootloaderCommand
                    {
                        Command
                            = VendorCommandType.VENDOR_FIRMWARE_WRITE,
                        // Firmware is at that address
                        Param2 = (UInt32)(16384 + i * packageSize),
                    };

                    // Copy report buffer content
                    Marshal.Copy(paddedImage, i * packageSize,
                        (IntPtr)vc.ReportBuffer, Math.Min(packageSize,
                            paddedImage.Length - i * packageSize));

                        // Skips pages holding only 0xFF bytes, whether from padding or from the
                        // image itself, so only pages with other data cost a command.
                        if (!isEmpty(paddedImage, i * packageSize, packageSize))
                        {
                            VendorAPI.ExecuteBootloaderCommand(
                                this.IHidInterface, vc);
                        }
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sends VENDOR_RESET through the bootloader path. Reset sends the same command type
        /// through the ordinary path.
        /// </summary>
        public void StartNewFirmware()
        {
            // Create reset command
            VendorBootloaderCommand vc = new VendorBootloaderCommand
            {
                Command
                    = VendorCommandType.VENDOR_RESET,
            };
            VendorAPI.ExecuteBootloaderCommand(this.IHidInterface, vc);
        }

        public void Reset()
        {
            // Create command structure
            VendorCommand command = new VendorCommand
            {
                Command
                    = VendorCommandType.VENDOR_RESET,
            };

            // Perform command
            VendorAPI.ExecuteCommand(this.IHidInterface, command);
        }

        /// <summary>
        /// Reads the block with the size-negotiating chunk loop and then deserializes it. The byte
        /// count comes from the device, not from the size of MiscBlock.
        /// </summary>
        public MiscBlock ReadMiscBlock()
        {
            byte[] buff
                = ReadBufferFromDevice(VendorCommandType.VENDOR_READ_MISC_BLOCK);

            return BinarySerializer
                .FromByteArray<MiscBlock>(buff);
        }

        /// <summary>
        /// Sends at most the smaller of the device-reported size and the serialized length.
        /// </summary>
        public void WriteMiscBlock(MiscBlock miscBlock)
        {
            WriteBufferToDevice(VendorCommandType.VENDOR_WRITE_MISC_BLOCK,
                    BinarySerializer.ToByteArray(miscBlock));
        }

        #region Polling and events
        /// <summary>
        /// Null while polling is stopped. Timer_Elapsed checks it before toggling Enabled, so a
        /// stop made during a pass is respected.
        /// </summary>
        private static System.Timers.Timer Timer { get; set; }

        public static event BuddyDevicePluggedInHandler BuddyDevicePluggedIn;
        public static event BuddyDevicePluggedOutHandler BuddyDevicePluggedOut;

        /// <summary>
        /// Replaces any existing timer with a new one firing every 2000 ms. System.Timers.Timer
        /// raises Elapsed on a thread-pool thread, so the plug events reach subscribers there
        /// rather than on the caller's thread.
        /// </summary>
        public static void StartDevicePolling()
        {
            Selnotor.Log.Logger.Log("Starting device polling");
            if (Timer != null)
            {
                Timer.Dispose();
            }
            BuddyDevice.Timer = new System.Timers.Timer();
            Timer.Elapsed += new ElapsedEventHandler(Timer_Elapsed);
            Timer.Interval = 2000;
            Timer.Enabled = true;
            Selnotor.Log.Logger.Log("Device polling started");
        }

        /// <summary>
        /// Does nothing when polling is not running.
        /// </summary>
        public static void StopDevicePolling()
        {
            if (Timer == null)
                return;
            Timer.Enabled = false;
            Timer.Dispose();
            Timer = null;
            Selnotor.Log.Logger.Log("Stopped device polling");
        }

        private static void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Disabled while enumerating so that passes cannot overlap, and re-enabled at the end
            // unless polling was stopped meanwhile.
            if (Timer != null)
                Timer.Enabled = false;
            Selnotor.Log.Logger.Log("Polling timer elapsed");

            // Stays empty if enumeration throws, in which case the pass reports every tracked
            // device as removed.
            List<BuddyDevice> currentList
                = new List<BuddyDevice>();

            // Get all attached devices
            try
            {
                currentList = BuddyDevice.GetBuddyDevices();
            }
            catch (Exception ex)
            {
                Selnotor.Log.Logger.Log(ex.StackTrace);
            }

            Selnotor.Log.Logger.Log("Found {0} devices", currentList.Count);
            // Change all removed devices
            for (int i = _internalList.Count - 1; i >= 0; --i)
            {
                BuddyDevice bd = _internalList[i];
                // Is not in current list
                if (!currentList.Contains(bd))
                {
                    // Remove it from internal list
                    _internalList.RemoveAt(i);
                    Selnotor.Log.Logger.Log("Removed device from list");
                    // Notify the delegate
                    try
                    {
                        // Handler exceptions are swallowed so that one failing subscriber cannot
                        // end the pass early or leave the timer disabled.
                        if (BuddyDevice.BuddyDevicePluggedOut != null)
                            BuddyDevice.BuddyDevicePluggedOut(bd);
                    }
                    catch
                    {
                    }
                }
            }
            // Check all new devices
            foreach (BuddyDevice bd in currentList)
            {
                // Is not in internal list
                if (!_internalList.Contains(bd))
                {
                    // Add it
                    _internalList.Add(bd);
                    Selnotor.Log.Logger.Log("Added device (vendor id: 0x{0:X}, product id 0x{1:X}) to list", bd.GetVendorId(), bd.GetProductId());
                    // Notify the delegate
                    try
                    {
                        if (BuddyDevice.BuddyDevicePluggedIn != null)
                            BuddyDevice.BuddyDevicePluggedIn(bd);
                    }
                    catch { }
                }
                else
                {
                    // Only the tracked instance is kept, so this pass's copy closes its handle.
                    bd.IHidInterface.close();
                }
            }
            if (Timer != null)
                Timer.Enabled = true;
        }

        /// <summary>
        /// Removes a tracked device and raises PluggedOut directly, without the try/catch the
        /// poller uses, so handler exceptions reach the caller. If the device is still attached,
        /// the next poll finds it missing from the list and reports it plugged in again.
        /// </summary>
        public static void ManuallyRemovePluggedInDevice(BuddyDevice bd)
        {
            if (_internalList.Contains(bd))
            {
                _internalList.Remove(bd);
                if (BuddyDevice.BuddyDevicePluggedOut != null)
                    BuddyDevice.BuddyDevicePluggedOut(bd);
            }
        }
        #endregion

        #region Event handling

        /// <summary>
        /// Negotiates the chunk size and table size, then reads chunks at increasing offsets. With
        /// a size of 100 and a chunk of 56, reads cover offset 0 (56 bytes) and offset 56 (44
        /// bytes).
        /// </summary>
        public unsafe List<EventTableEntry> LoadDeviceEventTable()
        {
            // Read db
            VendorCommand cmd = new VendorCommand
            {
                Command = VendorCommandType.VENDOR_READ_PARAM_PAGE,
                Param1 = 0,
                Param2 = 0,
            };

            VendorCommand retInfo = VendorAPI.ExecuteCommand(this.IHidInterface, cmd);
            UInt16 maxpl = retInfo.Param1;
            UInt32 size = retInfo.Param2;

            // Allocated maxpl bytes longer than size; that tail is never written and reaches
            // DeSerialize as zeros.
            byte[] parameters = new byte[size + maxpl];

            UInt32 loc = 0;

            while (loc < size)
            {
                VendorCommand rpg = new VendorCommand
                {
                    Command = VendorCommandType.VENDOR_READ_PARAM_PAGE,
                    Param1 = maxpl,
                    Param2 = loc,
                };

                VendorCommand retInfo1 = VendorAPI.ExecuteCommand(this.IHidInterface, rpg);
                Marshal.Copy((IntPtr)retInfo1.ReportBuffer, parameters, (int)loc, (int)Math.Min(maxpl, size
                    - loc));
                loc += maxpl;
            }

            return EventTableSerializer.DeSerialize(parameters);
        }

        /// <summary>
        /// Serializes first, then asks the device for its page size and capacity. Only
        /// min(capacity, serialized length) bytes are sent, each chunk copied into a fresh array of
        /// exactly the bytes remaining. CommitDeviceEventTable sends the separate
        /// VENDOR_UPDATE_PARAM command.
        /// </summary>
        public unsafe void SaveDeviceEventTable(List<EventTableEntry> eventTable)
        {
            byte[] parameters = EventTableSerializer.Serialize(eventTable);

            VendorCommand cmd = new VendorCommand
            {
                Command = VendorCommandType.VENDOR_WRITE_PARAM_PAGE,
                Param1 = 0,
                Param2 = 0,
            };

            VendorCommand retInfo = VendorAPI.ExecuteCommand(this.IHidInterface, cmd);
            UInt16 maxpl = retInfo.Param1;
            UInt32 size = retInfo.Param2;

            size = Math.Min(size, (uint)parameters.Length);

            UInt32 loc = 0;

            while (loc < size)
            {
                byte[] writeBp = new byte[Math.Min(maxpl, size - loc)];

                VendorCommand wpg = new VendorCommand
                {
                    Command = VendorCommandType.VENDOR_WRITE_PARAM_PAGE,
                    Param1 = maxpl,
                    Param2 = loc,
                };

                Array.Copy(parameters, loc, writeBp, 0, writeBp.Length);
                Marshal.Copy(writeBp, 0, (IntPtr)wpg.ReportBuffer, writeBp.Length);
                VendorAPI.ExecuteCommand(this.IHidInterface, wpg);
                loc += maxpl;
            }
        }

        /// <summary>
        /// Sends the same command as WriteToFlash: VENDOR_UPDATE_PARAM with zero parameters.
        /// </summary>
        public void CommitDeviceEventTable()
        {
            VendorCommand cmd = new VendorCommand
            {
                Command = VendorCommandType.VENDOR_UPDATE_PARAM,
                Param1 = 0,
                Param2 = 0,
            };

            VendorAPI.ExecuteCommand(this.IHidInterface, cmd);
        }
        #endregion

        /// <summary>
        /// Equal when vendor ID, product ID and unique ID all match, and any exception while
        /// querying them yields false. Polling relies on this to match a fresh enumeration against
        /// the tracked instances.
        /// </summary>
        public override bool Equals(object obj)
        {
            try
            {
                // If parameter is null return false.
                if (obj == null)
                {
                    return false;
                }

                // If parameter cannot be cast to BuddyDevice return false.
                BuddyDevice p = obj as BuddyDevice;
                if ((object)p == null)
                {
                    return false;
                }

                // Return true if the fields match:
                if (p.GetVendorId() != GetVendorId())
                    return false;

                if (p.GetProductId() != GetProductId())
                    return false;

                if (p.IHidDevice.getUniqueID() != IHidDevice.getUniqueID())
                    return false;

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Handles null operands here; two non-null operands defer to Equals.
        /// </summary>
        public static bool operator == (BuddyDevice bd1, BuddyDevice bd2)
        {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(bd1, bd2))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)bd1 == null) || ((object)bd2 == null))
            {
                return false;
            }

            // Return true if the fields match:
            return bd1.Equals(bd2);
        }

        public static bool operator !=(BuddyDevice bd1, BuddyDevice bd2)
        {
            return !(bd1 == bd2);
        }

        /// <summary>
        /// Uses only the unique ID, which Equals also requires to match, so equal devices hash
        /// alike.
        /// </summary>
        public override int GetHashCode()
        {
            return IHidDevice.getUniqueID().GetHashCode();
        }

        BootloaderDeviceDetails _bootloaderDeviceDetails;
        bool _bootloaderDeviceDetailsLoaded;
        /// <summary>
        /// Cached per instance after the first call. Reads a fixed 256 bytes in 56-byte requests at
        /// offsets 0, 56, 112, 168 and 224, the last copying only 32 bytes. The first 236
        /// DetailsData bytes are then XORed with Key[i % 16] before being mapped onto
        /// BootloaderDeviceDetails.
        /// </summary>
        public unsafe BootloaderDeviceDetails GetBootloaderDeviceDetails()
        {
            if (_bootloaderDeviceDetailsLoaded)
                return _bootloaderDeviceDetails;
            UInt16 chunkSize = 56;
            UInt32 size = 256;

            byte[] data = new byte[size];

            UInt32 loc = 0;

            while (loc < size)
            {
                VendorCommand rpg = new VendorCommand
                {
                    Command = VendorCommandType.VENDOR_GET_DEVICE_DETAILS,
                    Param1 = chunkSize,
                    Param2 = loc,
                };

                VendorCommand retInfo = VendorAPI.ExecuteCommand(this.IHidInterface, rpg);
                Marshal.Copy((IntPtr)retInfo.ReportBuffer, data, (Int32)loc, (Int32)Math
                    .Min(chunkSize, size - loc));
                loc += chunkSize;
            }
            unsafe
            {
                DeviceDetailsRaw rawDetail = BinarySerializer.FromByteArray<DeviceDetailsRaw>(data);
                for (int i = 0; i < 236; ++i)
                {
                    rawDetail.DetailsData[i] = ((Byte)(rawDetail.DetailsData[i] ^ rawDetail.Key[i % 16]));
                }
                _bootloaderDeviceDetails = BinarySerializer.FromBytePointer<BootloaderDeviceDetails>
                 (rawDetail.DetailsData);
                _bootloaderDeviceDetailsLoaded = true;
                return _bootloaderDeviceDetails;
            }
        }

        Capabilities _capabilities;
        bool _capabilitiesLoaded;
        /// <summary>
        /// Cached per instance after the first successful call. A failed call throws before the
        /// flag is set, so the next call sends the command again.
        /// </summary>
        public Capabilities GetDeviceCapabilities()
        {
            if (_capabilitiesLoaded)
                return _capabilities;
            VendorCommand capabilitiesCommand = new VendorCommand
            {
                Command
                    = VendorCommandType.VENDOR_GET_CAPABILITIES
            };

            _capabilities = VendorAPI.ExecuteCommandAndCastReportBuffer<Capabilities>
                (IHidInterface, capabilitiesCommand);
            _capabilitiesLoaded = true;
            return _capabilities;
        }

        /// <summary>
        /// Sends one request for 56 bytes at offset 0, with no size negotiation, unlike the
        /// parameter-page reads.
        /// </summary>
        public unsafe DiagnosticsReport GetDeviceDiagnosticsReport()
        {
            UInt16 chunkSize = 56;
            UInt32 size = 56;
            byte[] data = new byte[size];
            VendorCommand diagCommand = new VendorCommand
            {
                Command
                    = VendorCommandType.VENDOR_DIAGNOSTICS_REPORT,
                Param1
                    = chunkSize,
                Param2
                    = 0,
            };
            VendorCommand retInfo = VendorAPI.ExecuteCommand(this.IHidInterface, diagCommand);
            Marshal.Copy((IntPtr)retInfo.ReportBuffer, data, 0, (Int32)Math
                .Min(chunkSize, size));

            return BinarySerializer.FromByteArray<DiagnosticsReport>(data);
        }

        /// <summary>
        /// Sends the forget command before the reset, both through the ordinary path. If the forget
        /// command throws, the reset is not sent.
        /// </summary>
        public void RestoreFactorySettings()
        {
            // Forget saved data
            VendorCommand forgetCommand = new VendorCommand
            {
                Command
                    = VendorCommandType.VENDOR_FORGET_STORED_DATA
            };
            VendorAPI.ExecuteCommand(this.IHidInterface, forgetCommand);

            // Reset device
            VendorCommand resetCommand = new VendorCommand
            {
                Command
                    = VendorCommandType.VENDOR_RESET
            };

            VendorAPI.ExecuteCommand(this.IHidInterface, resetCommand);
        }

        /// <summary>
        /// Pads with zero bytes up to the next multiple of blockSize and returns the same array
        /// when it is already aligned. For example, 100 bytes with a block of 56 becomes 112.
        /// </summary>
        private byte[] padToBlockSize(byte[] image, int blockSize)
        {
            if (image.Length % blockSize == 0)
                return image;
            byte[] retval = new byte[(image.Length / blockSize + 1) * blockSize];
            for (int i = 0; i < image.Length; ++i)
                retval[i] = image[i];
            return retval;
        }

        /// <summary>
        /// Writes the zero-padded image in 56-byte pages at offsets i*56, with Param1 carrying 56.
        /// An empty image sends nothing, and each page is also printed to the console.
        /// </summary>
        public unsafe void WriteAuxStorage(byte[] image)
        {
            int packageSize = 56;

            // pad image to be at complete 56bytes
            image = padToBlockSize(image, packageSize);

            for (var i = 0; i < image.Length / packageSize; ++i)
            {
                VendorCommand auxWrite = new VendorCommand
                {
                    Command = VendorCommandType.VENDOR_WRITE_AUX_STORAGE,
                    Param2 = (UInt32)(i * packageSize),
                    Param1 = (UInt16)packageSize
                };

                Marshal.Copy(image, i * packageSize, (System.IntPtr)auxWrite.ReportBuffer, Math.Min(packageSize, image.Length - i * packageSize));
                Console.WriteLine("Page:" + i + " loc " + i * packageSize);
                VendorAPI.ExecuteCommand(this.IHidInterface, auxWrite);
            }
        }
        #region Utility

        /// <summary>
        /// The first zero-parameter reply gives the chunk size and total length. Chunks are then
        /// read at offsets 0, maxpl, 2*maxpl and so on, with the last copy trimmed to the bytes
        /// left. A reported length of zero returns an empty array after one command.
        /// </summary>
        private unsafe byte[] ReadBufferFromDevice(VendorCommandType commandType)
        {
            VendorCommand command = new VendorCommand
            {
                Command = commandType,
                Param1 = 0,
                Param2 = 0,
            };

            VendorCommand retInfo = VendorAPI.ExecuteCommand(this.IHidInterface, command);
            UInt16 maxpl = retInfo.Param1;
            byte[] buffer = new byte[retInfo.Param2];

            UInt32 loc = 0;

            while (loc < buffer.Length)
            {
                VendorCommand bc = new VendorCommand
                {
                    Command = commandType,
                    Param1 = maxpl,
                    Param2 = loc,
                };

                VendorCommand retInfo1 = VendorAPI.ExecuteCommand(this.IHidInterface, bc);
                Marshal.Copy((IntPtr)retInfo1.ReportBuffer, buffer, (int)loc, (int)
                    Math.Min(maxpl, buffer.Length - loc));
                loc += maxpl;
            }

            return buffer;
        }

        /// <summary>
        /// Mirrors ReadBufferFromDevice for writes, sending only min(device size, buffer length)
        /// bytes.
        /// </summary>
        private unsafe void WriteBufferToDevice(VendorCommandType commandType, byte[] buffer)
        {
            VendorCommand command = new VendorCommand
            {
                Command = commandType,
                Param1 = 0,
                Param2 = 0,
            };

            VendorCommand retInfo = VendorAPI.ExecuteCommand(this.IHidInterface, command);
            UInt16 maxpl = retInfo.Param1;
            UInt32 size = retInfo.Param2;

            size = Math.Min(size, (uint)buffer.Length);

            UInt32 loc = 0;

            while (loc < size)
            {
                byte[] writeBp = new byte[Math.Min(maxpl, size - loc)];

                VendorCommand wpg = new VendorCommand
                {
                    Command = commandType,
                    Param1 = maxpl,
                    Param2 = loc,
                };

                Array.Copy(buffer, loc, writeBp, 0, writeBp.Length);
                Marshal.Copy(writeBp, 0, (IntPtr)wpg.ReportBuffer, writeBp.Length);
                VendorAPI.ExecuteCommand(this.IHidInterface, wpg);
                loc += maxpl;
            }
        }

        /// <summary>
        /// Sends VENDOR_UPDATE_PARAM, the same command CommitDeviceEventTable sends.
        /// </summary>
        public void WriteToFlash()
        {
            VendorCommand command = new VendorCommand
            {
                Command = VendorCommandType.VENDOR_UPDATE_PARAM,
                Param1 = 0,
                Param2 = 0,
            };
            VendorAPI.ExecuteCommand(this.IHidInterface, command);
        }

        #endregion
    }
}
