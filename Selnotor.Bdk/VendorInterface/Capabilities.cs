using System.Runtime.InteropServices;

namespace Selnotor.Bdk.VendorInterface
{
    /// <summary>
    /// The peripherals the device supports.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct Capabilities
    {
        public Peripheral Peripherals;
    }
}
