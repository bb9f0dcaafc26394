using System;
using System.IO;

namespace Brabevia.SharpHid
{
    /// <summary>
    /// One interface reached through a hidapi handle. hidapi's report-id byte (0) is added in
    /// front of a sent feature report and removed from a received one.
    /// </summary>
    public abstract class HidApiInterface : IHidInterface
    {
        private IHidDevice device;
        private int iface;
        private string path;
        private int featureReportSize;
        protected IntPtr handle = IntPtr.Zero;

        protected HidApiInterface(IHidDevice device, int iface, string path, int featureReportSize)
        {
            this.device = device;
            this.iface = iface;
            this.path = path;
            this.featureReportSize = featureReportSize;
        }

        public int getID()
        {
            return iface;
        }

        public IHidDevice getDevice()
        {
            return device;
        }

        public int getFeatureReportSize()
        {
            return featureReportSize;
        }

        public bool isVendorInterface()
        {
            return featureReportSize > 0;
        }

        /// <summary>
        /// Throws IOException when hidapi cannot open the path.
        /// </summary>
        public void open()
        {
            handle = HidApi.hid_open_path(path);
            if (handle == IntPtr.Zero)
                throw new IOException("Cannot open HID interface " + path);
        }

        public void close()
        {
            if (handle != IntPtr.Zero)
                HidApi.hid_close(handle);
            handle = IntPtr.Zero;
        }

        public void setFeatureReport(byte[] report)
        {
            byte[] buffer = new byte[report.Length + 1];
            Array.Copy(report, 0, buffer, 1, report.Length);
            if (HidApi.hid_send_feature_report(handle, buffer, (UIntPtr)buffer.Length) < 0)
                throw new IOException("Cannot send feature report to " + path);
        }

        /// <summary>
        /// Returns exactly the bytes the device sent, without the report-id byte.
        /// </summary>
        public byte[] getFeatureReport()
        {
            byte[] buffer = new byte[featureReportSize + 1];
            int count = HidApi.hid_get_feature_report(handle, buffer, (UIntPtr)buffer.Length);
            if (count < 1)
                throw new IOException("Cannot get feature report from " + path);
            byte[] report = new byte[count - 1];
            Array.Copy(buffer, 1, report, 0, report.Length);
            return report;
        }
    }
}
