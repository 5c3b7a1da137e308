using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace GarlaLin.Tests.Gui
{
    /// <summary>
    /// Runs a test as a WinForms program's main thread (an STA thread of its own) and lets it act
    /// on the windows it opens, modal ones included, from timers of that thread.
    /// </summary>
    static class GuiThread
    {
        /// <summary>
        /// Mono posts the work of every WindowsFormsSynchronizationContext to one control, made on
        /// the first thread of the process that used one: each test thread posts to a control of
        /// its own instead, so that BackgroundWorker's events come back to it.
        /// </summary>
        sealed class ThreadContext : SynchronizationContext
        {
            readonly Control invoker;
            public ThreadContext(Control invoker) { this.invoker = invoker; }
            public override void Post(SendOrPostCallback d, object state) { invoker.BeginInvoke(d, state); }
            public override void Send(SendOrPostCallback d, object state) { invoker.Invoke(d, state); }
            public override SynchronizationContext CreateCopy() { return this; }
        }

        static Exception tickFailure;

        public static void Run(Action body)
        {
            Exception failure = null;
            tickFailure = null;
            Thread thread = new Thread(() =>
            {
                bool autoInstall = WindowsFormsSynchronizationContext.AutoInstall;
                WindowsFormsSynchronizationContext.AutoInstall = false;
                Control invoker = new Control();
                invoker.CreateControl();
                SynchronizationContext.SetSynchronizationContext(new ThreadContext(invoker));
                try { body(); }
                catch (Exception e) { failure = e; }
                finally
                {
                    WindowsFormsSynchronizationContext.AutoInstall = autoInstall;
                    invoker.Dispose();
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(60000), "The GUI thread did not end");
            failure = tickFailure ?? failure;
            if (failure != null)
                ExceptionDispatchInfo.Capture(failure).Throw();
        }

        public static Form ShownForm(int width = 600, int height = 400)
        {
            Form form = new Form();
            form.StartPosition = FormStartPosition.Manual;
            form.Bounds = new System.Drawing.Rectangle(0, 0, width, height);
            form.Show();
            return form;
        }

        /// <summary>
        /// Pumps the messages until the condition holds (10 s at most).
        /// </summary>
        public static void Pump(Func<bool> until)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!until())
            {
                Assert.True(watch.ElapsedMilliseconds < 10000, "Timed out");
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        public static void Wait(int milliseconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            Pump(() => watch.ElapsedMilliseconds >= milliseconds);
        }

        /// <summary>
        /// Once the condition holds, runs the action from a timer of this thread, which also ticks
        /// inside a modal loop. A failure closes the open windows, so that the test ends.
        /// </summary>
        public static void When(Func<bool> ready, Action act)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 20;
            timer.Tick += delegate
            {
                try
                {
                    if (!ready())
                        return;
                    timer.Dispose();
                    act();
                }
                catch (Exception e)
                {
                    timer.Dispose();
                    tickFailure = e;
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                        form.Close();
                }
            };
            timer.Start();
        }

        public static void WhenShown<T>(Action<T> act) where T : Form
        {
            When(() => Shown<T>() != null, () => act(Shown<T>()));
        }

        public static T Shown<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
        }

        public static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true).Single();
        }

        public static void Click(Control root, string name)
        {
            Find<Button>(root, name).PerformClick();
        }
    }
}
