namespace Selnotor.Bdk.VendorInterface
{
    /// <summary>
    /// The events a device object raises; values are the event table's wire format.
    /// </summary>
    public enum EventType : byte
    {
        Press = 1,
        Release = 2
    }
}
