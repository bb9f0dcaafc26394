using System.Diagnostics.CodeAnalysis;

namespace Selnotor.Bdk.VendorInterface
{
    /// <summary>
    /// The set of commands that are sent to the device over the
    /// vendor interface. These commands are sent in the command byte
    /// of the report sent to the vendor interface.
    /// </summary>
    public enum VendorCommandType : byte
    {
        /// <summary>
        /// No command is inited to the device.
        /// </summary>
        VENDOR_NOP=0,
        /// <summary>
        /// Each value is written into the first byte of the report, so the enum is byte-sized and
        /// codes above 255 cannot exist.
        /// </summary>
        VENDOR_RESET=1,
        VENDOR_GET_LAST_COMMAND_STATUS=2,
        VENDOR_VERSION=3,
        VENDOR_READ_PARAM_PAGE=4,
        VENDOR_WRITE_PARAM_PAGE=5,
        VENDOR_UPDATE_PARAM=6,
        VENDOR_READ_MEM_PAGE=7,
        VENDOR_WRITE_FLASH_PAGE=8,
        VENDOR_WRITE_RAM_PAGE=9,
        VENDOR_ERASE_FLASH_SECTOR=10,
        VENDOR_CODEC_WRITE=11,
        VENDOR_FIRMWARE_PREPARE=12,
        VENDOR_FIRMWARE_WRITE=13,
        VENDOR_FIRMWARE_READ=14,
        VENDOR_FIRMWARE_ERASE=15,
        VENDOR_FIRMWARE_START=16,
        /// <summary>
        /// The bootloader exchange uses the 264-byte VendorBootloaderCommand layout instead of the
        /// 64-byte VendorCommand one.
        /// </summary>
        VENDOR_REQUEST_BOOTLOADER=17,
        VENDOR_CODEC_READ=18,
        VENDOR_FORGET_STORED_DATA=19,
        VENDOR_WRITE_SCRIPT_PAGE=20,
        VENDOR_READ_SCRIPT_PAGE=21,
        VENDOR_EXEC_SCRIPT=22,
        VENDOR_READ_MISC=23,
        VENDOR_WRITE_MISC=24,
        VENDOR_STYLUS_PACKET=25,
        VENDOR_SET_DEVICE_DETAILS=26,
        VENDOR_GET_DEVICE_DETAILS=27,
        VENDOR_READ_RAW_BARCODE=28,
        VENDOR_READ_DSP_PARAMS=29,
        VENDOR_WRITE_DSP_PARAMS=30,
        VENDOR_GET_CAPABILITIES=31,
        VENDOR_EXEC_ACTION=32,

        /// <summary>
        /// Sends a request to the device to playback the 4KB buffer
        /// of DSP diagnostics.
        /// </summary>
        VENDOR_DIAGNOSTICS_REPORT = 33,

        /// <summary>
        /// Values are the command byte on the wire and must match the device firmware exactly.
        /// </summary>
        VENDOR_WRITE_AUX_STORAGE = 34,
        VENDOR_READ_AUX_STORAGE = 35,
        /// <summary>
        /// Code 36 is skipped; the device assigns these numbers, so never renumber to close the
        /// gap.
        /// </summary>
        VENDOR_READ_MISC_BLOCK=37,
        VENDOR_WRITE_MISC_BLOCK=38,
    }
}
