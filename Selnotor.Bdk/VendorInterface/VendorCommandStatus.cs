using System.Diagnostics.CodeAnalysis;

namespace Selnotor.Bdk.VendorInterface
{
    /// <summary>
    /// Status that indicates that the recent command represents the
    /// result of recent commands issued to the device.
    /// </summary>
    public enum VendorCommandStatus : byte
    {
        /// <summary>
        /// The command sent was handled without an error.
        /// </summary>
        VENDOR_STATUS_PASS,
        /// <summary>
        /// The command is currently being processed.
        /// </summary>
        VENDOR_STATUS_BUSY,
        /// <summary>
        /// The params sent with the command was in error.
        /// </summary>
        VENDOR_STATUS_PARAM_ERROR,
        /// <summary>
        /// There is some hardware/software issue that is blocking the
        /// execution of the command.
        /// </summary>
        VENDOR_STATUS_FAULT,
        /// <summary>
        /// The command was not processed.
        /// </summary>
        VENDOR_STATUS_NOT_PROCESSED=0xA
    }
}
