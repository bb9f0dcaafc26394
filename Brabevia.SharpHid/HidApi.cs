using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Brabevia.SharpHid
{
    /// <summary>
    /// The hidapi calls used on Linux and Windows. The name "hidapi" is hidapi.dll on Windows and
    /// is mapped to libhidapi-hidraw.so.0 on Linux by Brabevia.SharpHid.dll.config.
    /// </summary>
    internal static class HidApi
    {
        private const string Library = "hidapi";

        /// <summary>
        /// The largest HID report; the feature report size of a vendor interface.
        /// </summary>
        internal const int MaxReportSize = 4096;

        /// <summary>
        /// One entry of the list hid_enumerate returns, as laid out by hidapi.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct hid_device_info
        {
            public IntPtr path;
            public ushort vendor_id;
            public ushort product_id;
            public IntPtr serial_number;
            public ushort release_number;
            public IntPtr manufacturer_string;
            public IntPtr product_string;
            public ushort usage_page;
            public ushort usage;
            public int interface_number;
            public IntPtr next;
        }

        [DllImport(Library)]
        internal static extern int hid_init();

        [DllImport(Library)]
        internal static extern IntPtr hid_enumerate(ushort vendor_id, ushort product_id);

        [DllImport(Library)]
        internal static extern void hid_free_enumeration(IntPtr devs);

        [DllImport(Library)]
        internal static extern IntPtr hid_open_path(string path);

        [DllImport(Library)]
        internal static extern void hid_close(IntPtr device);

        [DllImport(Library)]
        internal static extern int hid_send_feature_report(IntPtr device, byte[] data, UIntPtr length);

        [DllImport(Library)]
        internal static extern int hid_get_feature_report(IntPtr device, [In, Out] byte[] data, UIntPtr length);

        [DllImport(Library)]
        internal static extern int hid_read(IntPtr device, [Out] byte[] data, UIntPtr length);

        /// <summary>
        /// Reads a wchar_t string: UTF-16 on Windows, UTF-32 elsewhere. A null pointer gives "".
        /// </summary>
        internal static string WideString(IntPtr p)
        {
            if (p == IntPtr.Zero)
                return "";
            if (ExecutingPlatform.Platform == Platform.Windows)
                return Marshal.PtrToStringUni(p);
            StringBuilder s = new StringBuilder();
            for (int i = 0, c; (c = Marshal.ReadInt32(p, i)) != 0; i += 4)
                s.Append(char.ConvertFromUtf32(c));
            return s.ToString();
        }
    }
}
