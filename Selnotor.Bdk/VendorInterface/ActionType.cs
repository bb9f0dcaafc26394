namespace Selnotor.Bdk.VendorInterface
{
    /// <summary>
    /// Byte-sized so a value fits one table byte; values are the event table's wire format.
    /// </summary>
    public enum ActionType : byte
    {
        None = 0,
        Keyboard = 1,
        Mouse = 2,
        Joystick = 3,
        Led = 4,
        Volume = 5,
        Keycode = 6,
        ExecSpeech = 7,
        Barcode = 8,
        Codec = 9,
        MouseClick = 10,
        String = 11,
        MultiAction = 12
    }
}
