namespace Selnotor.SelriNo.Configuration
{
    /// <summary>
    /// LED colours, one bit each, as a LedDeviceObject's Colors mask and a LedAction's Color hold
    /// them.
    /// </summary>
    public enum Color
    {
        Red = 0x01,
        Green = 0x02,
        Blue = 0x04
    }
}
