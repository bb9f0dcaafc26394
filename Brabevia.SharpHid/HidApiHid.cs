using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Brabevia.SharpHid
{
    /// <summary>
    /// Lists devices through hidapi for LinHid and WinHid: one device per vid, pid and serial,
    /// with every interface hidapi reports for it added in hidapi's order.
    /// </summary>
    public abstract class HidApiHid<TDevice> : IHid where TDevice : class, IHidDevice
    {
        protected abstract TDevice newDevice(ushort vid, ushort pid, string serial);

        protected abstract void addInterface(TDevice device, int iface, string path, int featureReportSize);

        /// <summary>
        /// A pid of 0 matches any product. hidapi tells no report lengths: an interface with a
        /// vendor-defined usage page (0xFF00 and above) gets the HID maximum as its feature report
        /// size, the others 0.
        /// </summary>
        public IHidDevice[] listDevices(int iPid, int iVid)
        {
            List<IHidDevice> devices = new List<IHidDevice>();
            Dictionary<string, TDevice> byKey = new Dictionary<string, TDevice>();
            HidApi.hid_init();
            IntPtr first = HidApi.hid_enumerate((ushort)iVid, (ushort)iPid);
            for (IntPtr p = first; p != IntPtr.Zero; )
            {
                HidApi.hid_device_info info = Marshal.PtrToStructure<HidApi.hid_device_info>(p);
                string serial = HidApi.WideString(info.serial_number);
                string key = info.vendor_id + " " + info.product_id + " " + serial;
                TDevice device;
                if (!byKey.TryGetValue(key, out device))
                {
                    device = byKey[key] = newDevice(info.vendor_id, info.product_id, serial);
                    devices.Add(device);
                }
                addInterface(device, info.interface_number, Marshal.PtrToStringAnsi(info.path),
                    info.usage_page >= 0xFF00 ? HidApi.MaxReportSize : 0);
                p = info.next;
            }
            HidApi.hid_free_enumeration(first);
            return devices.ToArray();
        }
    }
}
