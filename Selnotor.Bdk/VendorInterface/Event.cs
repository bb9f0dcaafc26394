using System.Runtime.InteropServices;

namespace Selnotor.Bdk.VendorInterface
{
    /// <summary>
    /// The device object (index and type) and the event it raises.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct Event
    {
        public byte Index;
        public ObjectType ObjectType;
        public EventType EventType;
    }
}
