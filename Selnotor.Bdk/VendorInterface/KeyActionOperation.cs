/*
 * Byte-sized KeyboardAction.KeyOperation values, as the event table stores them.
 */
namespace Selnotor.Bdk.VendorInterface
{
    public enum KeyActionOperation : byte
    {
        KeyClick = 0,
        KeyDown = 1,
        ReleaseAll = 2
    }
}
