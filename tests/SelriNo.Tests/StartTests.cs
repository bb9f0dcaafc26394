using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using Xunit;

namespace Selnotor.SelriNo.Tests
{
    /// <summary>
    /// Program.Main's start under Mono, with SelriNo.exe from beside the tests running as its own
    /// process on its own stand-in device, its data in a fresh folder.
    /// </summary>
    public class StartTests : IDisposable
    {
        readonly string dataHome = Path.Combine(Path.GetTempPath(), "SelriNo.Tests." + Guid.NewGuid().ToString("N"));
        readonly string oldDataHome;

        public StartTests()
        {
            Ui.Prepare();
            oldDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            Directory.CreateDirectory(dataHome);
            // Mono reads XDG_DATA_HOME on every LocalApplicationData lookup.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", oldDataHome);
            Directory.Delete(dataHome, true);
        }

        static Process Start(string file, string arguments)
        {
            var start = new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            // The startup update check goes to a closed local port.
            start.EnvironmentVariables["http_proxy"] = "http://127.0.0.1:1/";
            return Process.Start(start);
        }

        static string Output(string file, string arguments)
        {
            using (Process process = Start(file, arguments))
            {
                return process.StandardOutput.ReadToEnd();
            }
        }

        static Process StartSelriNo(string arguments)
        {
            return Start("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SelriNo.exe") + "\" " + arguments);
        }

        static void Stop(Process process)
        {
            process.Kill();
            process.WaitForExit();
            process.Dispose();
        }

        [Fact]
        public void AMinimizedStartEndsWithTheWindowIconic()
        {
            // Only a window manager iconifies a window; openbox runs the command once it is ready.
            string ready = Path.Combine(dataHome, "openbox-ready");
            Process windowManager = Start("openbox", "--sm-disable --startup \"touch " + ready + "\"");
            try
            {
                Assert.True(SpinWait.SpinUntil(() => File.Exists(ready), 20000));
                Process copy = StartSelriNo("MINIMIZED");
                try
                {
                    Func<bool> iconic = () => Output("xprop", "-name SelriNo WM_STATE").Contains("Iconic");
                    Assert.True(SpinWait.SpinUntil(iconic, 20000));
                    // A state set too early is undone once the window is up.
                    Thread.Sleep(1000);
                    Assert.True(iconic());
                }
                finally
                {
                    Stop(copy);
                }
            }
            finally
            {
                Stop(windowManager);
            }
        }

        /// <summary>
        /// The Linux part of the single-copy check, as a second copy in this process takes it.
        /// </summary>
        static bool LockFile()
        {
            return (bool)typeof(Program).GetMethod("LockFile", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
        }

        [Fact]
        public void ASecondCopyIsRefusedUntilTheFirstEnds()
        {
            Process first = StartSelriNo("");
            try
            {
                // /proc/locks lists the first copy's lock once it holds it.
                Assert.True(SpinWait.SpinUntil(() => File.ReadAllText("/proc/locks").Contains(" " + first.Id + " "), 20000));
                Assert.False(LockFile());
            }
            finally
            {
                Stop(first);
            }
            Assert.True(LockFile());
        }
    }
}
