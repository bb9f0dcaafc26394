using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The stand-in device and the program's static state are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Selnotor.SelriNo.Tests
{
    /// <summary>
    /// Runs the program's forms and controls on one UI thread with its own message loop, as the
    /// program does, and answers its modal dialogs with a timer. Its first use prepares the
    /// process: the program finds its shipped files beside Application.ExecutablePath and keeps
    /// its own (settings, profiles, voice commands) in a data folder beside the tests.
    /// </summary>
    public static class Ui
    {
        [DllImport("__Internal")]
        static extern int mono_runtime_set_main_args(int argc, string[] argv);

        static Control invoker;

        static Ui()
        {
            // The test host is started from the SDK; pointing the command line's first argument
            // at the SelriNo.exe copied beside the tests gives the program its Configuration and
            // Help folders there.
            string[] args = Environment.GetCommandLineArgs();
            args[0] = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SelriNo.exe");
            if (Type.GetType("Mono.Runtime") != null)
            {
                mono_runtime_set_main_args(args.Length, args);
            }
            // Mono reads XDG_DATA_HOME on every LocalApplicationData lookup; each run starts empty.
            string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData");
            if (Directory.Exists(data))
            {
                Directory.Delete(data, true);
            }
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", data);

            // The thread must not touch this class's statics before this constructor ends.
            var ready = new ManualResetEvent(false);
            Control control = null;
            var thread = new Thread(() =>
            {
                control = new Control();
                control.CreateControl();
                ready.Set();
                Application.Run();
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            invoker = control;
        }

        /// <summary>
        /// Prepares the process for a test that needs no UI thread.
        /// </summary>
        public static void Prepare()
        {
        }

        public static void Run(Action action)
        {
            Exception error = null;
            IAsyncResult done = invoker.BeginInvoke(new Action(() =>
            {
                try { action(); }
                catch (Exception e) { error = e; }
            }));
            // A dialog nobody answers must not hang the run.
            if (!done.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(60)))
            {
                throw new TimeoutException("The UI thread is blocked, e.g. by an unanswered dialog.");
            }
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        public static T Run<T>(Func<T> func)
        {
            T result = default(T);
            Run(() => { result = func(); });
            return result;
        }

        /// <summary>
        /// Waits (at most 20 s) until the condition, checked on the UI thread, holds.
        /// </summary>
        public static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 200; i++)
            {
                if (Run(condition))
                {
                    return true;
                }
                Thread.Sleep(100);
            }
            return false;
        }

        /// <summary>
        /// Call on the UI thread before the code that opens a modal dialog: the next modal form
        /// (a window or a message box) is handed to answer, which sets its DialogResult. A dialog
        /// left open, or not answered within 5 s, is cancelled, so no test hangs. Returns the
        /// answered dialog's caption (null if none came); an error in answer is thrown by Check.
        /// </summary>
        public static Func<string> Answer(Action<Form> answer)
        {
            string caption = null;
            Exception error = null;
            int ticks = 0;
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form dialog = null;
                foreach (Form form in Application.OpenForms)
                {
                    if (form.Modal && form.Visible)
                    {
                        dialog = form;
                    }
                }
                if (dialog == null && ++ticks < 100)
                {
                    return;
                }
                timer.Stop();
                if (dialog == null)
                {
                    return;
                }
                caption = dialog.Text;
                try { answer(dialog); }
                catch (Exception exception) { error = exception; }
                if (dialog.Visible && dialog.DialogResult == DialogResult.None)
                {
                    dialog.DialogResult = DialogResult.Cancel;
                }
            };
            timer.Start();
            return () =>
            {
                timer.Stop();
                if (error != null)
                {
                    ExceptionDispatchInfo.Capture(error).Throw();
                }
                return caption;
            };
        }

        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// A private field or property of the program's object, as its own handlers see it.
        /// </summary>
        public static T Get<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, All);
                if (f != null) return (T)f.GetValue(o);
                PropertyInfo p = t.GetProperty(name, All);
                if (p != null) return (T)p.GetValue(o, null);
            }
            throw new MissingMemberException(o.GetType().Name, name);
        }

        /// <summary>
        /// Calls a private event handler (sender, EventArgs) as its control would.
        /// </summary>
        public static void Call(object o, string handler)
        {
            o.GetType().GetMethod(handler, All).Invoke(o, new object[] { o, EventArgs.Empty });
        }
    }
}
