using System.Collections.Generic;

namespace Brabevia.SharpHid
{
    /// <summary>
    /// Device found on Windows, identified by vid, pid and serial; named and identified like
    /// LinHidDevice.
    /// </summary>
    public class WinHidDevice : IHidDevice
    {
        private ushort vid;
        private ushort pid;
        private string serial;
        private List<WinHidInterface> interfaces = new List<WinHidInterface>();

        public WinHidDevice(ushort vid, ushort pid, string serial)
        {
            this.vid = vid;
            this.pid = pid;
            this.serial = serial;
        }

        public string getName()
        {
            return "Vid:" + vid.ToString("x") + " Pid:" + pid.ToString("x");
        }

        public int getVendorID()
        {
            return vid;
        }

        public int getProductID()
        {
            return pid;
        }

        public string getUniqueID()
        {
            return vid.ToString("x") + " Pid:" + pid.ToString("x") + serial;
        }

        /// <summary>
        /// Windows lists each top-level collection with its own path, so every call adds one.
        /// </summary>
        public void addInterface(int iface, string path, int featureReportSize)
        {
            interfaces.Add(new WinHidInterface(this, iface, path, featureReportSize));
        }

        /// <summary>
        /// A fresh WinHidInterface[], so callers on Windows may cast it back to that type.
        /// </summary>
        public IHidInterface[] Interfaces
        {
            get { return interfaces.ToArray(); }
        }
    }
}
