/*
 * Holds one Linux HID device, identified by vendor id, product id, bus, device number and serial,
 * along with the interfaces registered on it. Interfaces are added one at a time through
 * addInterface. Each becomes a LinHidInterface linked back to this device with its path and
 * feature report size, and a repeated interface id is dropped. Interfaces hands out an array copy
 * of the list, so callers cannot change it.
 */
using Brabevia.SharpHid;
using Selnotor.Log;

namespace Brabevia.SharpHid
{
    public class LinHidDevice : IHidDevice
    {
        private ushort vid;
        private ushort pid;
        private int busId;
        private int deviceId;
        private string serial = "";
        private string name;
        System.Collections.Generic.List<LinHidInterface> interfaces = new System.Collections.Generic.List<LinHidInterface>();

        public LinHidDevice(ushort vid, ushort pid, int busId, int deviceId, string serial)
        {
            this.vid = vid;
            this.pid = pid;
            this.busId = busId;
            this.deviceId = deviceId;
            this.serial = serial;
        }

        public string getName()
        {
            if (name != null)
                return name;
            else
                return "Vid:" + (vid.ToString("x"))
                        + " Pid:" + (pid.ToString("x"));
        }

        public int getVendorID()
        {
            return vid;
        }

        public int getProductID()
        {
            return pid;
        }

        public string getSerial()
        {
            return serial;
        }

        public void setSerial(string serial)
        {
            this.serial = serial;
        }

        public string getUniqueID()
        {
            // The serial follows the hex pid with no separator, e.g. "1234 Pid:abSN1", and unlike
            // getName there is no Vid: prefix.
            return vid.ToString("x") + " Pid:" + (pid.ToString("x")) + serial;
        }

        /// <summary>
        /// A second call with an id already present is ignored, so the first featureReportSize
        /// and path win; the interface opens that path.
        /// </summary>
        public void addInterface(int iface, string path, int featureReportSize)
        {
            foreach (IHidInterface i in interfaces)
            {
                if (i.getID() == iface)
                    return;
            }
            interfaces.Add(new LinHidInterface(this, iface, path, featureReportSize));
        }

        public IHidInterface[] Interfaces
        {
            get { return interfaces.ToArray(); }
        }

        override
        public string ToString()
        {
            return getName();
        }

    }
}
