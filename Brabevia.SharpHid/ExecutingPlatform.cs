/*
 * Detects which operating system the process runs on, and caches the answer in static fields so
 * that later reads of Platform skip the work. When the runtime reports a Unix-family id, it runs
 * uname -a and picks macOS if the output mentions Darwin, otherwise Linux; an id containing win
 * maps to Windows.
 */
using System;

namespace Brabevia.SharpHid
{
    public class ExecutingPlatform
    {
        /// <summary>
        /// Set only after _cached has been filled on the first read of Platform.
        /// </summary>
        private static bool initialized = false;
        private static Platform _cached;

        private static string RunUname()
        {
          var p = new System.Diagnostics.Process();
          p.StartInfo.UseShellExecute = false;
          p.StartInfo.RedirectStandardOutput = true;
          p.StartInfo.FileName = "uname";
          p.StartInfo.Arguments = "-a";
          p.Start();
          // Reading all output before WaitForExit keeps the child from stalling on a full
          // redirected pipe.
          string output = p.StandardOutput.ReadToEnd();
          p.WaitForExit();

          return output;
        }

        public static Platform Platform
        {
            get
            {
                if (initialized)
                {
                    return _cached;
                }

                string PlatformId = Environment.OSVersion.Platform.ToString();

                if (PlatformId.ToLower().Contains("unix")) {
                  string uname = RunUname();

                  if (uname.ToLower().Contains("darwin")) {
                    _cached = Platform.MacOS;
                  } else {
                    _cached = Platform.Linux;
                  }
                } else if (PlatformId.ToLower().Contains("win")) {
                  _cached = Platform.Windows;
                }

                initialized = true;

                return _cached;
            }
        }
    }
}
