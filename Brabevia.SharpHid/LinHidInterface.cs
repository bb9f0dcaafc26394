namespace Brabevia.SharpHid
{
    /// <summary>
    /// Interface of a LinHidDevice, opened through hidapi by its hidraw path.
    /// </summary>
    public class LinHidInterface : HidApiInterface
    {
        public LinHidInterface(LinHidDevice device, int iface, string path, int featureReportSize)
            : base(device, iface, path, featureReportSize)
        {
        }
    }
}
