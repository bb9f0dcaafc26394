using System.Runtime.InteropServices;

namespace Selnotor.Bdk.VendorInterface
{
    /// <summary>
    /// Holds nothing; the details are read as BootloaderDeviceDetails.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct DeviceDetails
    {
    }
}
