/*
 * Starts the Windows Forms application as a single instance and sends unhandled exceptions to one
 * logging and message path. Main first registers the two exception handlers. It then tries to take
 * a named mutex without waiting and runs the main form only if it got the mutex. Both handlers end
 * in ShowErrorMessage, which appends the exception details to a log file beside the executable and
 * then shows a message box.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace BrabeNix
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Visual styles and the text-rendering default must be set before the first window is
            // created; SetCompatibleTextRenderingDefault throws once a window exists.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // ThreadException receives exceptions raised inside the UI message loop, and the loop
            // keeps running after the handler returns.
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            // The current domain's UnhandledException sees the exceptions the UI handler does not,
            // such as those on other threads or thrown before Application.Run, but the process
            // still ends after it runs.
            Thread.GetDomain().UnhandledException += new UnhandledExceptionEventHandler(Application_UnhandledException);

            // The mutex name is built from the product name, so every copy of the same product
            // uses the same mutex. With a zero timeout, WaitOne returns at once: true when this
            // process now owns the mutex, false when another instance holds it.
            Mutex appMutex = new Mutex(false, @"Double_start_" + Application.ProductName);
            // アプリケーションが既に立ち上がっていた場合は起動しない
            if (appMutex.WaitOne(0, false))
            {
                // Blocks until the main form closes, and the mutex stays owned for that whole
                // time.
                Application.Run(new BrabeNix.Main.frmMain());
            }

            // Keeps the mutex reachable until here, so a garbage collection during the long Run
            // call cannot finalize it and free the name for a second instance.
            GC.KeepAlive(appMutex);
            appMutex.Close();
        }

        /// <summary>
        /// ハンドルされない例外発生時の処理
        /// </summary>
        /// <param name="ex">例外</param>
        /// <param name="extraMessage">例外時に表示するメッセージ</param>
        public static void ShowErrorMessage(Exception ex, string extraMessage)
        {
            // Logging runs first, so if writing the log file throws, the message box is not shown.
            // The box shows a fixed code line followed by extraMessage.
            putLogMessage(extraMessage, ex);
            MessageBox.Show("15010-00003" + Environment.NewLine + extraMessage);
        }

        /// <summary>
        /// エラーのハンドリング
        /// </summary>
        public static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            {
                // Both checks use exact GetType equality, so a subclass such as
                // ArgumentNullException matches neither special branch and ends the application in
                // the last branch.
                if (e.Exception.GetType() == typeof(System.ArgumentOutOfRangeException))
                {
                    // This exception is logged and shown, but the application keeps running.
                    ShowErrorMessage(e.Exception, "System error.");
                }
                else
                {
                	if (e.Exception.GetType() == typeof(System.ArgumentException))
	                {
	                    // A plain ArgumentException is neither logged nor shown; the handler only
	                    // forces a full collection and waits for finalizers, then the message loop
	                    // continues.
	                    GC.Collect();
	                    GC.WaitForPendingFinalizers();
	                }
	                else
	                {
	                    // Any other exception is logged and shown, then Exit closes all forms and
	                    // ends the message loop.
	                    ShowErrorMessage(e.Exception, "System error.");
	                    // Closeで対応できるようにするとコードが読みにくくなるため、Exitで対応する
	                    Application.Exit();
					}
				}
            }
        }

        /// <summary>
        /// ハンドルされない例外発生時のイベント
        /// ハンドルする例外はハンドル出来ずにアプリケーションが終了していた事象を回避するための最終処理
        /// </summary>
        public static void Application_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            {
                // ExceptionObject is typed as object and may not be an Exception; such values
                // produce no log entry and no message.
                Exception ex = e.ExceptionObject as Exception;
                if (ex != null) ShowErrorMessage(ex, "System error.");
            }
        }

        /// <summary>
        /// ロギング処理を行います。
        /// </summary>
        /// <param name="extraMessage">ログ出力を行う追加のメッセージ。</param>
        /// <param name="ex">例外</param>
        private static void putLogMessage(string extraMessage, Exception ex)
        {
            // The log lives in the executable's startup folder and is only appended to, so it
            // grows across runs.
            var logFilePath = System.IO.Path.GetFullPath(System.IO.Path.Combine(Application.StartupPath, "Application_ThreadException.log"));
            // The header is extraMessage followed directly by the local time in yyyy/MM/dd
            // HH:mm:ss.fff form, with no separator, so "System error." runs straight into the
            // timestamp.
            System.IO.File.AppendAllText(logFilePath, extraMessage + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff") + Environment.NewLine);
            // Message and stack trace are written with no line break between them, and only the
            // last append ends the entry. Each AppendAllText call opens and closes the file on its
            // own.
            System.IO.File.AppendAllText(logFilePath, ex.Message);
            System.IO.File.AppendAllText(logFilePath, ex.StackTrace);
            System.IO.File.AppendAllText(logFilePath, Environment.NewLine);
        }
    }
}
