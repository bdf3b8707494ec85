/*
 * Adds handlers and helpers to the operation form, plus two helper classes in other namespaces.
 * The in-process order panel's context menu can request a printer change, which is ignored while a
 * configured interval has not yet passed since the last change. It can also switch the judge mode
 * for the selected order. CForegroundWndInfo keeps a list of window titles and checks whether the
 * foreground window's top-level owner has one of them as its exact title. CMaintenanceAppCtrl
 * keeps one maintenance-application process per printer item: it starts the executable named in
 * the registry with the screen ID, service level and packed printer IP, or brings an already
 * tracked process to the front.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;			//List用
using Microsoft.VisualBasic;

using ZENROTIX.Controller.Common;

namespace ZENROTIX.Controller.OperationScreen
{
    public partial class proOperationFrm :Form 
    {
        #region インナークラス

        protected partial class CInProcessOrderElementPanel : COrderElementPanel
        {

            protected partial class CInProcessContextMenuStrip : CContextMenuStrip
            {
                /// <summary>
                /// A click is dropped if the last change-printer event was sent less than
                /// ChangePrinterInterval seconds ago. For example, with an interval of 3 and the
                /// last send at 10:00:00, a click at 10:00:02 gives 09:59:59 on the left, which is
                /// earlier than the send time, so the click returns early.
                /// </summary>
                private void ChangePrinterToolStripMenuItem_Click(object sender, EventArgs e)
                {
                    if(DateTime.Now.AddSeconds(-CCommonCtrlConfig.contConfig.Debug.ChangePrinterInterval) < commonGlobal.sendEVENT_CHANGE_PRINTER_Time){
                        // プリンタ変更連打防止
                        return;
                    }
                    // The change itself is handed to the main form's printer-change controller,
                    // keyed by this menu's order ID.
                    m_mainForm.ChangePrinterCtrl.ChangePrinter(m_strOrderID);
                }

                void ChangeJudgeModeToolStripMenuItem_Click(object sender, EventArgs e)
                {
                    // The cast gives null when the owning panel is not an in-process panel, and
                    // the click then does nothing.
                    CInProcessOrderElementPanel instance = Panel as CInProcessOrderElementPanel;

                    if(instance != null) instance.ChangeJudgeMode(m_strOrderID);
                }
            }
        }

        /// <summary>
        /// Pairs a display status with the process it refers to, so a caller can hold both in one
        /// field.
        /// </summary>
        public class SHOW_FUNCTION
        {
            public FUNCTION_STATUS FuncStatus;
            public System.Diagnostics.Process ShowProcess;

            /// <summary>
            /// Starts as displayable with a new Process object that has not been started.
            /// </summary>
            public SHOW_FUNCTION()
            {
                FuncStatus = FUNCTION_STATUS.POSSIBLE_DISP;
                ShowProcess = new System.Diagnostics.Process();
            }
            
            /// <summary>
            /// Stores both arguments exactly as passed; a null process is accepted.
            /// </summary>
            public SHOW_FUNCTION(FUNCTION_STATUS efunc, System.Diagnostics.Process eprocess)
            {
                FuncStatus = efunc;
                ShowProcess = eprocess;
            }
        }

        /// <summary>
        /// The explicit values run 0 to 3, with 0 meaning display is possible and the other values
        /// naming what blocks it.
        /// </summary>
        public enum FUNCTION_STATUS
        {
            POSSIBLE_DISP = 0,
            STARTING_MAIL = 1,
            STARTING_SETTING_MODULE = 2,
            NOT_POSSIBLE_OTHER = 3,
        }
        #endregion

        #region 外部ウィンドウ表示連携用変数

        // プリンタ枠クリック処理 b体印確認中
        private delegate void DispPrinterItemDetails_Callback(int PrinterItemNo);
        // 締め中表示設定
        private delegate void EnableMediaOutputBtn_Callback(bool bEnable); 

        #endregion

        #region //────────────────────────────────
        // Win32 API
        //─────────────────────────────────────────
        #region // 【SPECIAL概要調査】 タスクトレイ非表示 [-2015/02/14]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
        private struct APPBARDATA
        {
            /// <summary>
            /// Sequential layout keeps the fields in the order of the Win32 APPBARDATA structure;
            /// cbSize is where that API expects the structure's byte size.
            /// </summary>
            public int cbSize;
            public IntPtr hWnd;
            public Int32 uCallbackMessage;
            public Int32 uEdge;
            public RECT rc;
            public IntPtr lParam;
        }

        /// <summary>
        /// The field order matches the Win32 RECT, whose edges are left, top, right, bottom.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
        private struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }
        #endregion
        #endregion

        #region // 外部ソフトメニュー処理

        /// <summary>
        /// スレッド呼び出し用デリゲート
        /// </summary>
        /// <param name="b"></param>
        private delegate void threadOperationEnable_Callback(Boolean b);
        #endregion

        #region // 別ソフト連携

        #region CPIM対応の為、さくっと
        /// <summary>
        /// 技中の入力不可処理
        /// </summary>
        /// <param name="b"></param>
        private delegate void threadCPIMDialog_Callback(Boolean b);
        #endregion        


        #region // CPaperInfoManager連携
        /// <summary>
        /// CPaperInfoMAnager無効化のデリゲード
        /// </summary>
        /// <param name="b"></param>
        private delegate void threadEnableMainScreen_Callback(Boolean b);
        #endregion

        #endregion

        #region // OperationScreenからのイベント受信

        #region // Usb鍵
        /// <summary>
        /// Carries the stop-all message for the case where the USB hardware key is no longer
        /// detected; the detected counterpart below takes no argument.
        /// </summary>
        private delegate void AllStopByUsbHardwareKeyUndetected_Callback(OpeScreenMessageStopAll eventStopAll);

        private delegate void AllStartByUsbHardwareKeyDetected_Callback();
        #endregion

        #endregion

        #region // バー状態別処理

        /// <summary>
        /// 状態絵一覧表示
        /// </summary>
        private delegate void dispBarStatusStatus_Callback();
        

        #endregion

        #region // オーダー一覧 200/60

        /// <summary>
        /// コールバック指定用
        /// </summary>
        private delegate void dispOrderItem_Callback();

        #endregion

        #region // リザルトオーダー一覧 200/60
        /// <summary>
        /// OperationScreenの状態に変化があった時に呼出されます。
        /// </summary>
        /// <remarks></remarks>
        private delegate void dispResultOrderItem_Callback();


        #endregion

        #region // プリンター枠設定 200/60
        /// <summary>
        /// プリンター枠表示用デリゲート
        /// </summary>
        /// <remarks></remarks>
        private delegate void dispPrinterItem_Callback(Int32 PrinterItemNo, OpeScreenPrinter_Item item);
        #endregion

        #region // 通紙一時停止/開始ボタン切替
        /// <summary>
        /// 通紙一時停止/開始ボタン切替
        /// </summary>
        /// <param name="b"></param>
        private delegate void threaStartPauseEnable_Callback(Boolean b);

        /// <summary>
        /// 停止ボタン切替
        /// </summary>
        /// <param name="b"></param>
        private delegate void threaStartStop_Callback(Boolean b);

        #region ExportImportConsole
        /// <summary>
        /// AllStop
        /// </summary>
        /// <param name="b"></param>
        private delegate void threadAllStop_Callback(Boolean b); 
        #endregion
        #endregion

        #region // encore情報設定 200/58
        /// <summary>
        /// 日処理枚数更新デリゲート
        /// </summary>
        /// <remarks></remarks>
        private delegate void dispDailyCounter_Callback(Int32 dailyCount);
        #endregion

        #region // フォーム切替時

        /// <summary>
        /// フォームの変換要求有効化/無効化デリゲートint開始
        /// </summary>
        /// <param name="bEnable"></param>
        private delegate void FormActivate_Callback(Boolean bEnable);

        #endregion

        #region // 別ウィンドウハンドル取得

        private delegate void ScreenUpDate_Callback(Boolean b);
        #endregion

        #region // オーダー停止数変更処理

        /// <summary>
        /// オーダー停止時のデリゲード
        /// </summary>
        /// <param name="b"></param>
        private delegate void threadOrderStopDialog_Callback(Boolean b);
        #endregion


        #region // ブートフォームを、別ウィンドウに対して表示しないよう処理

        /// <summary>
        /// 自Formのみ表示、非表示するためのデリゲード
        /// </summary>
        /// <param name="b"></param>
        private delegate void threadVisible_Callback(Boolean b);
        #endregion

        #region // プリンター表示状態別処理

        #region // プリンタ枠クリック処理

        /// <summary>
        /// Without explicit values, NOT_REGISTERED is 0 and each later name counts up by one,
        /// ending with SPC at 6.
        /// </summary>
        private enum ePrintType { NOT_REGISTERED, NORMAL, EDIT, PACKAGE, ALBUM, LONG, SPC}

        #endregion
        #endregion
    }
}

namespace AMNameSpace
{
    /// <summary>
    /// フォアグラウンドウィンドウ情報
    /// </summary>
    public class CForegroundWndInfo
    {
        /// <summary>
        /// Titles to compare against. Duplicates are allowed and do no harm, because the search
        /// stops at the first match.
        /// </summary>
        private List<string> m_strTargetWndNameList = new List<string>();

        public void ClearTargetWndList()
        {
            m_strTargetWndNameList.Clear();
        }

        /// <summary>
        /// The name is appended without any checks; it must equal the whole window title to match
        /// later.
        /// </summary>
        public void AddTargetWnd(string strWindowName)
        {
            m_strTargetWndNameList.Add(strWindowName);
        }

        /// <summary>
        /// Fetches the foreground owner title once, then does an exact, case-sensitive comparison
        /// against each stored name. It returns false when the list is empty.
        /// </summary>
        public bool IsForegroundWndTarget()
        {
            string strOwnerText = GetTopLevelOwnerText();
            foreach (string strTargetName in m_strTargetWndNameList)
            {
                if (strOwnerText == strTargetName)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns an empty string when there is no foreground window. Otherwise it reads the title
        /// of the outermost owner, so a dialog reports the title of the window that owns it.
        /// </summary>
        public static string GetTopLevelOwnerText()
        {
            IntPtr hWnd = Win32API.GetForegroundWindow();
            if (hWnd == IntPtr.Zero)
            {
                return string.Empty;
            }
            hWnd = GetTopLevelOwner(hWnd);
            if (hWnd == IntPtr.Zero)
            {
                return string.Empty;
            }
            // The buffer holds 1024 characters, so longer titles come back truncated.
            System.Text.StringBuilder sbText = new System.Text.StringBuilder(1024);
            Win32API.GetWindowText(hWnd, sbText, sbText.Capacity);
            return sbText.ToString();
        }

        /// <summary>
        /// Follows GW_OWNER links until a window with no owner is reached and returns it. A window
        /// that has no owner returns itself; a dialog owned by a main form returns the main form.
        /// </summary>
        private static IntPtr GetTopLevelOwner(IntPtr hWnd)
        {
            if (hWnd == IntPtr.Zero)
            {
                return IntPtr.Zero;
            }
            IntPtr hCurrent = hWnd;
            IntPtr hOwner;
            while ((hOwner = Win32API.GetWindow(hCurrent, Win32API.eGetWindowConstants.GW_OWNER)) != IntPtr.Zero)
            {
                hCurrent = hOwner;
            }
            return hCurrent;
        }

        /// <summary>
        /// user32 P/Invoke declarations used only by the owner-title lookup above.
        /// </summary>
        private static class Win32API
        {
            /// <summary>
            /// 指定されたウインドウのハンドルを取得します。
            /// </summary>
            /// <param name="lpClassName">クラス名（NULLで省略可）</param>
            /// <param name="lpWindowName">ウィンドウ名（NULLで省略可）</param>
            /// <returns>ハンドル</returns>
            [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "FindWindow")]
            public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

            /// <summary>
            /// フォアグラウンドウインドウのハンドルを返します。
            /// </summary>
            /// <remarks></remarks>
            [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetForegroundWindow")]
            public static extern IntPtr GetForegroundWindow();

            /// <summary>
            /// GetWindow
            /// </summary>
            /// <remarks></remarks>
            [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetWindow")]
            public static extern IntPtr GetWindow(IntPtr hWnd, eGetWindowConstants uCmd);
            /// <summary>
            /// 4 is the Win32 value of GW_OWNER for GetWindow.
            /// </summary>
            public enum eGetWindowConstants : uint
            {
                GW_OWNER = 4
            }

            /// <summary>
            /// GetWindowText
            /// </summary>
            /// <remarks></remarks>
            [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetWindowText")]
            public static extern int GetWindowText(IntPtr hWnd, System.Text.StringBuilder lpString, int nMaxCount);
        }
    }
}

namespace ZENROTIX.Controller.ShortCut
{
    /// <summary>
    /// メンテナンスアプリケーション起動制御
    /// </summary>
    static class CMaintenanceAppCtrl
    {
        #region SW命令定数定義

        /// <summary>
        /// 1 is the Win32 show command that restores a minimized or maximized window to its normal
        /// size and position.
        /// </summary>
        private const int SW_NORMAL = 1;
        private const int SW_SHOW = 5;

        #endregion

        #region 関数定義
        [System.Runtime.InteropServices.DllImport("USER32.DLL", EntryPoint = "ShowWindow", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern int ShowWindow(IntPtr hWnd, int nCmdShow);
        [System.Runtime.InteropServices.DllImport("USER32.DLL", EntryPoint = "SetForegroundWindow", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern bool SetForegroundWindow(IntPtr hWnd);
        #endregion

        /// <summary>
        /// メンテ画面表示処理
        /// </summary>
        /// <param name="opeScrnVal">設定値情報</param>
        /// <param name="item">プリンター情報</param>
        /// <param name="strScreenID">画面ID</param>
        /// <returns>起動プロセスインスタンス</returns>
        public static System.Diagnostics.Process Run(OprationScreenValue opeScrnVal, OpeScreenPrinter_Item item, string strScreenID)
        {
            // Any exception from lookup, launch or window calls is logged with its stack trace,
            // and null is returned. item.PrinterInfoProcess then keeps whatever it held before the
            // failure.
            try
            {
                // Launches when nothing is tracked, or when the tracked process has a nonzero Id
                // and has exited. In every other case the tracked process is treated as live and
                // its window is brought forward.
                if (null == item.PrinterInfoProcess || (0 != item.PrinterInfoProcess.Id && item.PrinterInfoProcess.HasExited))
                {
                    // dispPrinterInfo can return null, and that null is stored too, so the next
                    // call tries to launch again.
                    item.PrinterInfoProcess = dispPrinterInfo(opeScrnVal, item, strScreenID);
                }
                else
                {
                    // The window is restored first, so a minimized window is visible before it is
                    // given the foreground.
                    ShowWindow(item.PrinterInfoProcess.MainWindowHandle, SW_NORMAL);
                    SetForegroundWindow(item.PrinterInfoProcess.MainWindowHandle);
                }
            }
            catch (Exception ex)
            {
                CCommonLog.opeLog.LogToMemory(0, string.Format("Exception : {0} : {1}", ex.Message, ex.GetType().ToString()));
                CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
                return null;
            }

            // The same object is returned that is stored on the item, and it may be null.
            return item.PrinterInfoProcess;
        }



        /// <summary>
        /// プリンタ情報表示処理
        /// </summary>
        /// <param name="opeScrnVal">設定値情報</param>
        /// <param name="item">プリンター情報</param>
        /// <param name="strScreenID">画面ID</param>
        /// <returns>起動プロセスインスタンス</returns>
        private static System.Diagnostics.Process dispPrinterInfo(OprationScreenValue opeScrnVal, OpeScreenPrinter_Item item, string strScreenID)
        {

            //-------------------------------
            // メンテナンスアプリケーションのパスを作る

            string strFullPath = GetAppPath(item);
            // With no registry path there is nothing to start, so null is returned and nothing is
            // launched.
            if (string.IsNullOrEmpty(strFullPath))
            {
                return null;
            }

            //-------------------------------------
            // 1つのアプリケーションを1台のプリンターで使っていれば、起動中の場合の処理は不要
            // だが、TargetCinasもMHLも、協業が無い想定
            // 毎回、メンテナンス画面が立ち上がるのもおかしいので、
            // 立ち上がっているかどうかを確認してすでに立ち上がっていると
            // 立ち上がっているものにフォーカスを当てて画面を表示させる。
            System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcessesByName(
                System.IO.Path.GetFileNameWithoutExtension(strFullPath)
                );

            // Candidates are found by file name without extension. Only a candidate whose main
            // module path equals the configured full path, ignoring case, counts as already
            // running.
            foreach (System.Diagnostics.Process p in processes)
            {
                //------------------------------
                // フルパスで一致すれば、メンテナンスは起動済みであることを確証できる。

                if (string.Compare(p.MainModule.FileName, System.IO.Path.GetFullPath(strFullPath), true /*ignoreCase*/) != 0)
                {
                    continue;
                }

                // A matching instance means no second copy is started; null is returned, and that
                // null becomes the item's tracked process.
                return null;
            }

            //-------------------------------
            // プリンター情報を長整数に変換

            string[] strIpAddField = item.IPAddress.Split('.');		// アドレスフィールドを取得
            // The IPv4 text a.b.c.d is packed as d×2^24 + c×2^16 + b×2^8 + a, so the first octet
            // lands in the lowest byte. A ulong holds the largest result, 2^32−1, without
            // overflow. Fewer than four fields or a non-numeric field throws, and Run catches it.
            ulong longIpAddress;
            longIpAddress = ulong.Parse(strIpAddField[3]) * 0x1000000 +
                    (ulong.Parse(strIpAddField[2]) * 0x10000) +
                    (ulong.Parse(strIpAddField[1]) * 0x100) +
                    ulong.Parse(strIpAddField[0]);

            //-------------------------------
            // アプリケーションパスとパラメータを作る
            string strArguments = string.Format("{0} {1} {2} /IF={3}"
                , strScreenID, opeScrnVal.ServiceLevel, longIpAddress
                , MaintenanceMan.makeMaintenanceIni(System.UInt32.Parse(strScreenID), item, null));
            // The full command line is logged at level 2 before the start, so it is recorded even
            // if the start fails.
            CCommonLog.opeLog.LogToMemory(2,
                   "メンテ起動パラメータ : " + strFullPath + " : " + strArguments
                   );

            //-------------------------------
            // アプリケーションを起動する
            System.Diagnostics.Process process = System.Diagnostics.Process.Start(strFullPath, strArguments);
            // The Process returned by Start is handed back to Run, which stores it on the printer
            // item.
            return process;

        }

        /// <summary>
        /// メンテ画面パス取得
        /// </summary>
        /// <param name="item">プリンター情報</param>
        /// <returns>メンテ画面ファイルパス</returns>
        public static string GetAppPath(OpeScreenPrinter_Item item)
        {
            //-------------------------------
            // アプリケーションのパスを探す

            using (Microsoft.Win32.RegistryKey regkey =
                    Microsoft.Win32.Registry.LocalMachine.OpenSubKey(CCommonCtrlConfig.contConfig.MaintenanceAppli.Registry + item.Soft_Info, false)
                )
            {
                // The key is opened read-only under HKEY_LOCAL_MACHINE at the configured base path
                // with the item's Soft_Info appended. A missing key gives null, which
                // dispPrinterInfo treats as nothing to launch.
                if (null == regkey)
                {
                    return null;
                }
                // A missing value gives null; a value stored with a non-string type makes the cast
                // throw.
                string strFullPath = (string)regkey.GetValue(CCommonCtrlConfig.contConfig.MaintenanceAppli.RegistryKeyName);
                regkey.Close();
                return strFullPath;
            }     
        }
    }
}
