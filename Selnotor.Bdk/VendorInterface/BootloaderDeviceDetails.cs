using System;
using System.Runtime.InteropServices;

namespace Selnotor.Bdk.VendorInterface
{
    /// <summary>
    /// Read from the start of the decoded details data. SerialNumber is ASCII, zero padded.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public unsafe struct BootloaderDeviceDetails
    {
        public fixed byte SerialNumber[32];
        public UInt16 HardwareRevision;
    }
}
