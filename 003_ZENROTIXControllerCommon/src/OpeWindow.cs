/*
 * Brings another window to the front, typically the main window of a module's running process.
 * ShowProcess maps the module to its exe name through CRegAcc.getExeName and looks up running
 * processes by that name without its extension. It then passes the first match's MainWindowHandle
 * to Common_SetForegroundWindow. That method briefly attaches this thread's input to the thread
 * that owns the current foreground window, because Windows limits SetForegroundWindow for threads
 * that do not own the foreground. While attached it calls SetForegroundWindow, SetActiveWindow and
 * BringWindowToTop, then detaches. The attach must always be paired with the detach that follows
 * it.
 */
namespace ZENROTIX.Controller.Common
{
    using System;
    using ZENROTIX.COMMON.LOG;
    using System.Runtime.InteropServices;
    using System.Diagnostics;
    using System.IO;

    /// <summary>
    /// Window操作Class
    /// </summary>
    public class OpeWindow
    {
        #region Win32API

        /// <summary>
        /// 指定されたウィンドウをフォアグラウンド ウィンドウに設定し、
        /// キーボード入力のフォーカスをそのウィンドウに設定します
        /// </summary>
        /// <param name="hWnd">ウィンドウのハンドル</param>
        /// <returns>成功した場合はTrueを返す。</returns>
        [DllImport("USER32.DLL")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);
        /// <summary>
        /// ウィンドウの作成済みスレッドのスレッド識別子 (ID)
        /// </summary>
        /// <param name="hWnd">ウィンドウのハンドル</param>
        /// <param name="lpdwProcessId">プロセス識別子を返すポインタ</param>
        /// <returns>ウィンドウの作成済みスレッドのスレッド識別子 (ID)</returns>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern uint GetWindowThreadProcessId(IntPtr hWnd,out uint lpdwProcessId);
        /// <summary>
        /// フォアグラウンド ウィンドウ(最前面のウィンドウ)へのハンドルを取得します
        /// </summary>
        /// <returns>フォアグラウンド ウィンドウのハンドル</returns>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// 他のスレッドのキューを自分に切り替えるか、戻す。
        /// </summary>
        /// <param name="idAttach">キューを切り替えたいスレッドの識別子</param>
        /// <param name="idAttachTo">キューを取り込むスレッドの識別子</param>
        /// <param name="fAttach">接続か切断かを表す。</param>
        /// <returns>成功した場合はTrue</returns>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern bool AttachThreadInput(uint idAttach,uint idAttachTo,bool fAttach);
        /// <summary>
        /// 現在（呼び出し時点）のスレッドの識別子（ID）を取得する
        /// </summary>
        /// <returns>スレッドの識別子</returns>
        [DllImport("Kernel32.dll")]
        static extern uint GetCurrentThreadId();
        /// <summary>
        /// ウィンドウをアクティブ化する
        /// </summary>
        /// <param name="hWnd">アクティブ化するウィンドウのハンドル</param>
        /// <returns>関数が成功すると、直前にアクティブだったウィンドウのハンドルを返し、直前にアクティブだったウィンドウが無かった場合はNULL。 失敗した場合もNULLを返す。</returns>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern IntPtr SetActiveWindow(IntPtr hWnd);
        /// <summary>
        /// ウィンドウをスタック順を一番上に上げる
        /// </summary>
        /// <param name="hWnd">アクティブ化するウィンドウのハンドル</param>
        /// <returns>関数が成功すると、直前にアクティブだったウィンドウのハンドルを返し、直前にアクティブだったウィンドウが無かった場合はNULL。 失敗した場合もNULLを返す。</returns>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern bool BringWindowToTop(IntPtr hWnd);
        
        #endregion

        /// <summary>
        /// Window操作関数
        /// </summary>
        /// <param name="hWnd">前記したいウィンドウハンドル</param>
        /// <returns>成功:true 失敗:false</returns>
        public static bool Common_SetForegroundWindow(IntPtr hWnd)
        {
            // Starts as true, so when there is no foreground window or hWnd is zero, the method
            // returns true without doing anything.
            bool rtnVal = true;
            //最前面にあるウィンドウのハンドルを取得
            IntPtr foreWindow = OpeWindow.GetForegroundWindow();
            //NULLチェック
            if (foreWindow != IntPtr.Zero)
            {
                //スレッド取得
                uint foreThread = OpeWindow.GetWindowThreadProcessId(foreWindow, out uint foreProcessId);
                //スレッド取得
                uint myThread = OpeWindow.GetCurrentThreadId();

                // A zero handle, such as a process without a main window, skips every window call.
                if (hWnd != IntPtr.Zero)
                {
                    // If attaching fails, no window is moved and the result stays true.
                    if (AttachThreadInput(myThread, foreThread, true))
                    {
                        rtnVal = OpeWindow.SetForegroundWindow(hWnd);
                        if (!rtnVal)
                        {
                            CCommonLog.ctrCommonLog.LogToMemory(CTalmevexLogCommon.LOG_LEVEL.ERROR, "Common_SetForegroundWindow() : SetForegroundWindow()" + rtnVal.ToString());
                        }
                        // The result of SetActiveWindow is not checked.
                        OpeWindow.SetActiveWindow(hWnd);
                        // This overwrites the SetForegroundWindow result, and the detach below
                        // overwrites it again. The returned value is therefore the detach result,
                        // and earlier failures appear only in the log.
                        rtnVal = OpeWindow.BringWindowToTop(hWnd);
                        if (!rtnVal)
                        {
                            CCommonLog.ctrCommonLog.LogToMemory(CTalmevexLogCommon.LOG_LEVEL.ERROR, "Common_SetForegroundWindow() : BringWindowToTop()" + rtnVal.ToString());
                        }
                        // Detaching undoes the attach above so that this thread's input queue is
                        // separate again.
                        rtnVal = AttachThreadInput(myThread, foreThread, false);
                        if (!rtnVal)
                        {
                            CCommonLog.ctrCommonLog.LogToMemory(CTalmevexLogCommon.LOG_LEVEL.ERROR, "Common_SetForegroundWindow() : AttachThreadInput()" + rtnVal.ToString());
                        }
                    }
                }
            };
            return rtnVal;
        }
        /// <summary>
        /// Processを取り出してウィンドウを手前にもってくる
        /// </summary>
        /// <param name="moduleName">モジュール名(この場所はexeの実行ファイル名みたいなのが入るionikon.exeとか)</param>
        /// <returns>成功:true 失敗:false</returns>
        public static bool ShowProcess(eRegAcc_MODULE moduleName)
        {
            bool rtnVal = true;
            String exeName = CRegAcc.getExeName(moduleName);
            //プロセス取得
            Process[] processes = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(exeName));//指定したプロセスを全て取得
            if (processes.Length > 0)
            {
                // Only the first matching process is used, and the order of the returned array is
                // not specified.
                rtnVal=OpeWindow.Common_SetForegroundWindow(processes[0].MainWindowHandle);//指定したプロセスのMainWindowハンドルを使って登録
            }
            else
            {
                // No running process is logged at level 2, and the method still returns true.
                CCommonLog.ctrCommonLog.LogToMemory(2, "ShowProcess() : GetProcessesByName()失敗");
            }
            return rtnVal;
        }
    }
}
