using System;
using System.Threading;
using System.Windows.Forms;

using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.OperationScreen;

namespace ZENROTIX.Controller
{
    /// <summary>
    /// Entry point of the controller: runs frmMain, which closes itself when the controller ends.
    /// Unexpected errors are logged and shown as 15010-00003.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            Thread.GetDomain().UnhandledException += new UnhandledExceptionEventHandler(Application_UnhandledException);

            frmMain form = new frmMain();
            try
            {
                Application.Run(form);
            }
            catch (ObjectDisposedException) when (form.IsDisposed)
            {
                // Mono makes the main form visible after its Load; when Load has closed it (boot refused or failed),
                // that throws here, where .NET's Run simply returns.
            }
        }

        /// <summary>
        /// UI-thread exceptions (frmMain_Load rethrows its failures): shown, then the program ends.
        /// </summary>
        public static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            ShowErrorMessage(e.Exception, "Application_ThreadException!!!");
            Application.Exit();
        }

        /// <summary>
        /// Exceptions on other threads; the process ends after this handler.
        /// </summary>
        public static void Application_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception ex = e.ExceptionObject as Exception;
            if (ex != null) ShowErrorMessage(ex, "Application_UnhandledException!!!");
        }

        private static void ShowErrorMessage(Exception ex, string extraMessage)
        {
            CTalmevexLogCommon2 log = CCommonLog.ctrCommonLog;
            if (log != null)
            {
                log.LogToMemory(LogLevel.ERROR, extraMessage + " " + ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(log, ex.StackTrace ?? string.Empty);
                log.FileOut();
            }
            using (TalmevexMessageBox box = new TalmevexMessageBox("EZ Controller", "15010-00003" + Environment.NewLine + extraMessage, eTalmevexMessageBoxButtonType.OK_ONLY))
            {
                box.ShowDialog();
            }
        }
    }
}
