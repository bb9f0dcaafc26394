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
                // Read while the logger still holds the file open: the line is there at once.
                using (StreamReader reader = new StreamReader(
                    new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    Assert.Contains("device answered " + id, reader.ReadToEnd());
            }
            finally
            {
                Logger.Enable = false;
                Logger.Output.Dispose();
                Logger.Output = null;
                if (!existed)
                    File.Delete(file);
            }
        }
    }
}
