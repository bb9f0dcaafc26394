using System;
using System.IO;

using Selnotor.Log;

using Xunit;

namespace Selnotor.Bdk.Tests
{
    public class LoggerTests
    {
        [Fact]
        public void AnEnabledLoggerAppendsTheLineToTheDailyFile()
        {
            // Mono fixes the Personal folder at its first lookup, so $HOME can't be moved here.
            string file = Logger.GetLogFileName();
            Assert.Equal(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                "SelriNoLog" + DateTime.Now.ToString("yyyyMMdd") + ".txt"), file);
            bool existed = File.Exists(file);
            string id = Guid.NewGuid().ToString();
            try
            {
                Logger.Enable = true;
                Logger.Log("device answered {0}", id);
                // With the log window on, text that holds braces reaches the window and the file.
                Logger.ShowLogWindow = true;
                Logger.Log("profile {0}", "{" + id + "}");
                Assert.Contains("profile {" + id + "}", Logger.LoggingConsole.Controls[0].Text);
                // Read while the logger still holds the file open: the lines are there at once.
                using (StreamReader reader = new StreamReader(
                    new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    string text = reader.ReadToEnd();
                    Assert.Contains("device answered " + id, text);
                    Assert.Contains("profile {" + id + "}", text);
                }
            }
            finally
            {
                Logger.Enable = false;
                Logger.ShowLogWindow = false;
                if (Logger.LoggingConsole != null)
                {
                    Logger.LoggingConsole.Dispose();
                    Logger.LoggingConsole = null;
                }
                Logger.Output.Dispose();
                Logger.Output = null;
                if (!existed)
                    File.Delete(file);
            }
        }
    }
}
