namespace Brabevia.SharpHid
{
    /// <summary>
    /// Lists devices through hidapi's hidraw library. hidapi tells no bus or device number, so
    /// both are 0.
    /// </summary>
    public class LinHid : HidApiHid<LinHidDevice>
    {
        protected override LinHidDevice newDevice(ushort vid, ushort pid, string serial)
        {
            return new LinHidDevice(vid, pid, 0, 0, serial);
        }

        protected override void addInterface(LinHidDevice device, int iface, string path, int featureReportSize)
        {
            device.addInterface(iface, path, featureReportSize);
        }
    }
}
