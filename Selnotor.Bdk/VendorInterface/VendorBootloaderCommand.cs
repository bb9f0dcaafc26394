using System;

using System.Runtime.InteropServices;

using Selnotor.Bdk;
using Selnotor.Log;

namespace Selnotor.Bdk.VendorInterface
{
    /// <summary>
    /// A bootloader command value. All transfers to and from the device for
    /// the vendor interface must be in this structure.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack=1)]
    public unsafe struct VendorBootloaderCommand
    {
        /// <summary>
        /// Buffer that stores the command, status, value1 and value2.
        /// Value2 is implicitly the same memory as the Buffer field.
        /// </summary>
        [FieldOffset(0)]
        public fixed byte Buffer[64];

        /// <summary>
        /// The type of the command stored in this entry. The command is
        /// the first byte of the value read back from the device on the
        /// vendor interface.
        /// </summary>
        [FieldOffset(0)]
        public VendorCommandType Command;

        /// <summary>
        /// Status of the command. The status is indicated in the second byte
        /// returned from the vendor interface.
        /// </summary>
        [FieldOffset(1)]
        public VendorCommandStatus Status;

        /// <summary>
        /// The first parameter for the command as indicated by the device
        /// specification.
        /// </summary>
        [FieldOffset(2)]
        public UInt16 Param1;

        /// <summary>
        /// The second parameter for the command as indicated by the device
        /// specification.
        /// </summary>
        [FieldOffset(4)]
        public UInt32 Param2;

        // To modify the size of the returned data buffer, this field must be modified
        /// <summary>
        /// The buffer for any reported data. The size of this buffer
        /// determines the maximum number of bytes that can be stored
        /// in returned reports. If the report is larger than this buffer
        /// it will be cropped and Windows will complain about the fact.
        /// This field must always be the last element in this structure.
        /// </summary>
        [FieldOffset(8)]
        public fixed byte ReportBuffer[256];
    }
}
