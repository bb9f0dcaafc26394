/*
 * Turns starting at login on or off by copying the installed desktop-entry file into the Linux
 * startup folder or deleting it there. The copy's existence is the only state, so either call
 * returns early when nothing needs to change.
 */
using System.IO;

namespace Selnotor.SelriNo.Utils
{
    public class LinuxStartupManager : IStartupManager
    {
        public void RunOnStartup(bool run)
        {
            if (run)
            {
                if (RunsOnStartup())
                {
                    return;
                }

                File.Copy(SpecialFiles.LinuxStartupScriptInstallationFileName, SpecialFiles.LinuxStartupScriptFileName);
            }
            else
            {
                if (!RunsOnStartup())
                {
                    return;
                }

                File.Delete(SpecialFiles.LinuxStartupScriptFileName);
            }
        }

        public bool RunsOnStartup()
        {
            return File.Exists(SpecialFiles.LinuxStartupScriptFileName);
        }
    }
}
