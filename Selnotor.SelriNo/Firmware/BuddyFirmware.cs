namespace Selnotor.Firmware
{
    /// <summary>
    /// A firmware image and the version it carries.
    /// </summary>
    public class BuddyFirmware
    {
        public string Version { get; set; }

        public byte[] Image { get; set; }
    }
}
