/*
 * Picks the startup manager for the running platform. Windows and Linux each get their own, while
 * macOS and any other platform get null, so callers must check for null.
 */
using Brabevia.SharpHid;

namespace Selnotor.SelriNo.Utils
{
    public class StartupManagerFactory
    {
        public static IStartupManager Create()
        {
            switch( ExecutingPlatform.Platform )
            {
                case Platform.Windows:
                    return new WindowsStartupManager();
     
                case Platform.Linux:
                    return new LinuxStartupManager();

                case Platform.MacOS:
                    return null;

                default:
                    return null;
            }
        }
    }
}
