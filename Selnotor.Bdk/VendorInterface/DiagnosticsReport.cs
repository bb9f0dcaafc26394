using System;
using System.Runtime.InteropServices;

namespace Selnotor.Bdk.VendorInterface
{
    /// <summary>
    /// The device's counters; the bytes after them are reserved.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1, Size=56)]
    public struct DiagnosticsReport
    {
        /// <summary>
        /// Commands handled so far, the diagnostics command that reads it included.
        /// </summary>
        public UInt32 CommandsHandled;
        /// <summary>
        /// Commands answered with a status other than VENDOR_STATUS_PASS.
        /// </summary>
        public UInt32 CommandsFailed;
        public UInt32 FirmwarePagesWritten;
    }
}
