/*
 * Plain data for one device profile: name, product id, raw event table, version and custom flag.
 */
using System;

namespace Selnotor.SelriNo.Configuration
{
    public class DeviceProfile
    {
        public string Version { get; set; }
        public string ProfileName { get; set; }
        public int ProductId { get; set; }
        public byte[] RawEventTable { get; set; }
        public bool Custom { get; set; }
    }
}
