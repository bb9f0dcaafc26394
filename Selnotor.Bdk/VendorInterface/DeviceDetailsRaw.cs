using System.Runtime.InteropServices;

namespace Selnotor.Bdk.VendorInterface
{
    /// <summary>
    /// The device details block as read: DetailsData is XORed with Key in rotation.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public unsafe struct DeviceDetailsRaw
    {
        public fixed byte Key[16];
        public fixed byte DetailsData[236];
    }
}
