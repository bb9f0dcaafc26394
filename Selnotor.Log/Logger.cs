/*
 * Writes timestamped log lines, tagged with the current process name and id, to a per-day text
 * file in the user's Personal folder, and optionally to a LoggingConsole window. All state is
 * static and nothing happens until Enable is true. The first enabled Log call opens the file, and
 * the window is opened on whichever call first finds ShowLogWindow set. The file name is fixed
 * when Output is created, so a run that passes midnight keeps writing to the earlier day's file.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using Selnotor.Log.Windows;

namespace Selnotor.Log
{
    public class Logger
    {
        public static bool Enable { get; set; }
        public static bool ShowLogWindow { get; set; }
        public static LoggingConsole LoggingConsole { get; set; }
        public static StreamWriter Output { get; set; }
        private static int ProcessId { get; set; }
        private static string ProcessName { get; set; }

        static Logger()
        {
            Enable = false;
            ShowLogWindow = false;
            // Both values are read once here, since they stay the same for the life of the
            // process.
            ProcessId = Process.GetCurrentProcess().Id;
            ProcessName = Process.GetCurrentProcess().ProcessName;
        }

        private static void DoLazyInitialization()
        {
            if (ShowLogWindow && LoggingConsole == null)
            {
                LoggingConsole = new LoggingConsole();
                LoggingConsole.Show();
            }

            if (Output == null)
            {
                // Append creates the file if it is missing, and ReadWrite sharing lets other
                // processes open the same daily file at once.
                var fileStream = new FileStream(
                    GetLogFileName(),
                    FileMode.Append, FileAccess.Write,
                    FileShare.ReadWrite);

                Output = new StreamWriter(fileStream, System.Text.Encoding.UTF8);
            }
        }

        public static void Log(string format, params object[] args)
        {
            if (Enable == true)
            {
                DoLazyInitialization();

                if (ShowLogWindow == true)
                {
                    LoggingConsole.OutputText("{0}", FormatLogMessage(format, args));
                }

                Output.WriteLine(FormatLogMessage(format, args));
                // Flushing after each line puts the text in the file at once rather than leaving
                // it in the writer's buffer.
                Output.Flush();
            }
        }

        private static string FormatLogMessage(string format, params object[] args)
        {
            var message = string.Format(format, args);

            // For example, message "started" in process app with id 42 at 14:05:09 gives "14:05:09
            // - app(42): started".
            return string.Format("{0:HH:mm:ss} - {1}({2}): {3}",
                DateTime.Now, ProcessName, ProcessId, message);
        }

        public static string GetLogFileName()
        {
            var directory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // Example: a call made on day 20240305 gives SelriNoLog20240305.txt.
            return Path.Combine(directory, "SelriNoLog" + DateTime.Now.ToString("yyyyMMdd") + ".txt");
        }
    }
}
