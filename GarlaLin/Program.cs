/*
 * Initializes logging, runs the UTS_Bridge form until it closes, and disposes the log afterwards,
 * logging any unhandled UI-thread exception.
 */
using System;
using System.Windows.Forms;
using GarlaLin.PricingService;
using Norrizo.Tools.Common;
using System.Threading;

namespace GarlaLin
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Log.Init();
            try
            {
                // Registered before Application.Run so UI-thread exceptions reach the log instead
                // of the default error dialog.
                Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                Application.Run(new UTS_Bridge());
            }
            finally
            {
                // Runs even when Run throws, so the log is always released.
                Log.Dispose();
            }
        }

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Log.Error(e.Exception);
        }
    }
}
