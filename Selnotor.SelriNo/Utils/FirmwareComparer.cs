/*
 * Orders firmware by parsed version, newest first, because y is compared to x; a malformed version
 * string throws.
 */
using System;
using System.Collections.Generic;
using Selnotor.Firmware;

namespace Selnotor.SelriNo.Utils
{
    class FirmwareComparer : IComparer<BuddyFirmware>
    {
        public int Compare( BuddyFirmware x, BuddyFirmware y )
        {
            Version v1 = new Version(x.Version);

            Version v2 = new Version(y.Version);

            return v2.CompareTo(v1);
        }
    }
}
