/*
 * Turns starting at login on or off on Windows by copying the installed shortcut into the startup
 * folder or deleting it there. The shortcut's presence is the only state, so calls that would
 * change nothing return early.
 */
using System.IO;

namespace Selnotor.SelriNo.Utils
{
    public class WindowsStartupManager : IStartupManager
    {
        public void RunOnStartup( bool run )
        {
            if(run)
            {
                if (RunsOnStartup())
                {
                    return;
                }

                File.Copy(SpecialFiles.StartupScriptInstallationFileName, SpecialFiles.StartupScriptFileName);
            }
            else
            {
                if( !RunsOnStartup() )
                {
                    return;
                }
                
                File.Delete( SpecialFiles.StartupScriptFileName );
            }
        }

        public bool RunsOnStartup()
        {
            return File.Exists( SpecialFiles.StartupScriptFileName );
        }
    }
}
