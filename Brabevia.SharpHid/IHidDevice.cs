/*
 * Read-only view of a HID device: its name, ids and interfaces.
 */
using Selnotor.Log;

namespace Brabevia.SharpHid
{
    public interface IHidDevice
    {
        string getName();
        int getVendorID();
        int getProductID();
        string getUniqueID();
        IHidInterface[] Interfaces { get; }
    }
}
