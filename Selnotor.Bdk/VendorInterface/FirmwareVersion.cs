using System;
using System.Runtime.InteropServices;

namespace Selnotor.Bdk.VendorInterface
{
    /// <summary>
    /// The device sends Build big endian; BuddyDevice.GetDeviceVersion swaps it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct FirmwareVersion
    {
        public byte Major;
        public byte Minor;
        public UInt16 Build;
    }
}
