/*
 * Starts the desktop application as a single instance. Main reads the command-line switches, takes
 * a named mutex and, on Linux, also a byte lock on a file, and only then builds and runs the main
 * form. The mutex is held until Application.Run returns, so a second copy that waits its one
 * second for it gets a notice and exits. UI-thread exceptions that escape go to a handler that
 * logs them and opens an error window, and the application keeps running.
 */
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("SelriNo.Tests")]
namespace Selnotor.SelriNo
{
    using System;
    using System.IO;
    using System.Threading;
    using System.Security.AccessControl;
    using System.Windows.Forms;
    using Selnotor.SelriNo.Utils;
    using Selnotor.SelriNo.Windows;
    using Selnotor.Log;
    using Brabevia.SharpHid;

    internal static class Program
    {
        const string mutex_id = "SelriNo Application";

        /// <summary>
        /// Under Mono a named mutex is local to its process, so on Linux a copy also locks this
        /// file for its whole life; the system drops the lock when the process ends, also when it
        /// is killed.
        /// </summary>
        static FileStream lockFile;

        [STAThread]
        static void Main( string[] args )
        {
            // Must run before any window is created; it sends UI-thread exceptions to the
            // ThreadException event below instead of the default dialog.
            Application.SetUnhandledExceptionMode( UnhandledExceptionMode.CatchException );

            Application.ThreadException += Application_ThreadException;

            bool minimized = false;

            // Switches match case-insensitively, so "debug" and "Minimized" both count; any other
            // argument is ignored.
            foreach( var item in args )
            {
                if( item.ToUpper() == "DEBUG" )
                {
                    Logger.Enable = true;
                }

                if( item.ToUpper() == "MINIMIZED" )
                {
                    minimized = true;
                }
            }

            using( var mutex = new Mutex( false, mutex_id ) )
            {
                if( ExecutingPlatform.Platform == Platform.Windows )
                {
                    // Grants the Everyone group full control, so processes under other accounts
                    // can open and wait on the same mutex.
                    var mutexRule = new MutexAccessRule( "Everyone", MutexRights.FullControl, AccessControlType.Allow );
                    var mutexSecurity = new MutexSecurity();
                    mutexSecurity.AddAccessRule( mutexRule );
                    mutex.SetAccessControl( mutexSecurity );
                }

                bool hasHandle = false;
                try
                {
                    try
                    {
                        // Waits up to one second, which gives a copy that is shutting down time to
                        // release the mutex.
                        hasHandle = mutex.WaitOne( 1000, false );
                        // The || short-circuits, so the lock file is only tried once the mutex is
                        // held.
                        if( !hasHandle || !LockFile() )
                        {
                            MessageBox.Show("Another version of SelriNo is already running.", "SelriNo", MessageBoxButtons.OK, MessageBoxIcon.Information );
                            return;
                        }
                    }
                    catch( AbandonedMutexException )
                    {
                        // The previous owner ended without releasing the mutex, but the wait still
                        // hands ownership to this thread, so it must be released below.
                        hasHandle = true;
                    }

                    RunApp( minimized );
                }
                finally
                {
                    // Also runs on the early return above, so a mutex taken before a failed Linux
                    // file lock is still released.
                    if( hasHandle )
                        mutex.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Returns false when another copy holds the lock. Only Linux needs it.
        /// </summary>
        static bool LockFile()
        {
            if( ExecutingPlatform.Platform != Platform.Linux )
                return true;

            // FileShare.ReadWrite lets a second copy open the file, so only the byte lock below
            // decides which copy runs.
            lockFile = new FileStream( Path.Combine( SpecialFolders.Local, "SelriNo.lock" ), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite );
            try
            {
                // Locks the first byte; while another process holds it, this throws IOException.
                lockFile.Lock( 0, 1 );
                return true;
            }
            catch( IOException )
            {
                return false;
            }
        }

        static void RunApp( bool minimized )
        {
            Application.EnableVisualStyles( );
            Application.SetCompatibleTextRenderingDefault( false );

            var mainForm = new MainForm();
            mainForm.ShowMinimized = minimized;

            // Blocks until the main form closes, which keeps the mutex and the file lock held for
            // the whole session.
            Application.Run( mainForm );
        }

        static void Application_ThreadException( object sender, ThreadExceptionEventArgs e )
        {
            Logger.Log("Error: {0}", e.Exception.Message);

            var errorMessageWindow = new ErrorMessageWindow();

            errorMessageWindow.StartPosition = FormStartPosition.CenterScreen;
            errorMessageWindow.ErrorMessageRichTextBox.Text = e.Exception.Message + e.Exception.StackTrace;
            // Shown modeless, so the handler returns and the message loop goes on.
            errorMessageWindow.Show();
        }
    }
}
