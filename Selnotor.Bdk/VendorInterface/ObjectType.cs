/*
 * Byte-sized object kinds numbered 0 to 7, with OB_NONE as the zero default.
 */
namespace Selnotor.Bdk.VendorInterface
{
    public enum ObjectType : byte
    {
        OB_NONE = 0,
        OB_BUTTON = 1,
        OB_MIC = 2,
        OB_SPEAKER = 3,
        OB_LED = 4,
        OB_SYSTEM = 5,
        OB_USBAUDIO = 6,
        OB_BARCODE = 7,
    }
}
