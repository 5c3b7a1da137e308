using System;
using System.Windows.Forms;
using GarlaLin.PricingService;
using Norrizo.Tools.Log;
using UTSTrace;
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
            Norrizo.Tools.Log.Log.Init();
            try
            {
                Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                Application.Run(new UTS_Bridge());
            }
            finally
            {
                Norrizo.Tools.Log.Log.Dispose();
            }
        }

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Norrizo.Tools.Log.Log.Error(e.Exception);
        }
    }
}
