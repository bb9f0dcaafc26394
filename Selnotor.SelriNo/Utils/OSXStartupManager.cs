/*
 * Implements the startup-manager interface for macOS, but both methods throw
 * PlatformNotSupportedException.
 */
using System;

namespace Selnotor.SelriNo.Utils
{
    public class OSXStartupManager : IStartupManager
    {        
        public void RunOnStartup(bool run)
        {
            throw new PlatformNotSupportedException();
        }

        public bool RunsOnStartup()
        {
            throw new PlatformNotSupportedException();
        }
    }
}
