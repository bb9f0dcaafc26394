/*
 * Operating systems that ExecutingPlatform reports; Windows is the enum's default value.
 */
namespace Brabevia.SharpHid
{
    public enum Platform
    {
        Windows,
        Linux,
        MacOS
    }
}
