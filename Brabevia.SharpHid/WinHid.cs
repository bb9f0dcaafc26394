/*
 * Gives HidApiHid's device listing the Windows types: each new vid, pid and serial becomes a
 * WinHidDevice, which gets one WinHidInterface per listed interface.
 */
namespace Brabevia.SharpHid
{
    /// <summary>
    /// Lists devices through hidapi.dll.
    /// </summary>
    public class WinHid : HidApiHid<WinHidDevice>
    {
        protected override WinHidDevice newDevice(ushort vid, ushort pid, string serial)
        {
            return new WinHidDevice(vid, pid, serial);
        }

        protected override void addInterface(WinHidDevice device, int iface, string path, int featureReportSize)
        {
            device.addInterface(iface, path, featureReportSize);
        }
    }
}
