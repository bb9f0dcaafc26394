namespace Brabevia.SharpHid
{
    /// <summary>
    /// Entry point for enumerating devices on the current platform.
    /// </summary>
    public interface IHid
    {
        /// <summary>
        /// list all hid devices matching vid/pid
        /// </summary>
        /// <param name="iPid">pid to match</param>
        /// <param name="iVid">vid of your devices</param>
        /// <returns>all matching devices</returns>
        IHidDevice[] listDevices(int iPid, int iVid);
    }
}
