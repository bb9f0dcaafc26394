using System;

namespace Brabevia.SharpHid
{
    /// <summary>
    /// Interface of a WinHidDevice; besides feature reports it reads input reports.
    /// </summary>
    public class WinHidInterface : HidApiInterface
    {
        public WinHidInterface(WinHidDevice device, int iface, string path, int featureReportSize)
            : base(device, iface, path, featureReportSize)
        {
        }

        /// <summary>
        /// A hidapi handle blocks in hid_read unless set otherwise, so this is a plain open.
        /// </summary>
        public void openSync()
        {
            open();
        }

        /// <summary>
        /// Blocks for one input report and returns it as hidapi gives it; null once the device is
        /// gone.
        /// </summary>
        public byte[] read()
        {
            byte[] buffer = new byte[HidApi.MaxReportSize];
            int count = HidApi.hid_read(handle, buffer, (UIntPtr)buffer.Length);
            if (count < 0)
                return null;
            Array.Resize(ref buffer, count);
            return buffer;
        }
    }
}
