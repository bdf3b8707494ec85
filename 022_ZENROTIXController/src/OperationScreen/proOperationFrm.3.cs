/*
 * Runs the main operation window: it builds the form, restores its saved size and place, switches
 * between the InProcess and Result order views, and handles hotkeys, wheel scrolling and the
 * clock. The constructor stores the shared event queue (m_QueueBuffer) and the screen state
 * (m_opeScrnVal), and handlers post EventMessage objects to that queue instead of acting directly.
 * Load saves the taskbar state in m_statusBarHide before it may set the taskbar to auto-hide on
 * small screens. FormClosed hands that saved state back, so Load must run before close for the
 * restore to be right. The lock button toggles hold-on-save for the selected orders and keeps a
 * running total of held image size against a configured capacity.
 */
namespace ZENROTIX.Controller.OperationScreen
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.Diagnostics;

    using global::OperationScreen.Properties;

    using ZENROTIX.COMMON.LOG;

    using ZENROTIX.Controller.Common;
    using ZENROTIX.Controller.ManageQueue;
    using ZENROTIX.DB.manageOrder;

    /// <summary>proOpeFrm 基底フォームクラス</summary>
    public partial class proOperationFrm : Form
    {
        #region フィールド

        /// <summary>Order検索</summary>
        private CSearchOrder m_searchOrder = new CSearchOrder();

        /// <summary>プリンタ用消耗品用プログレスバーテーブル</summary>
        PictureBox[] picPrinterPaperTbl = new PictureBox[5]; 

        /// <summary>プリンタ用消耗品用表示内容用ラベルテーブル</summary>
        Label[] lblPrinterPaperTbl = new Label[5];

        /// <summary>プリントカウンタテーブル（８個しか表示できません）</summary>
        Label[] lblDailyCounterTbl = new Label[8];

        /// <summary>用紙管理/プリンタ名表示ボタンテーブル</summary>
        Label[] btnPrinterTbl = new Label[8];

        #region Result
        /// <summary>プリンタ用消耗品用プログレスバーテーブル</summary>
        PictureBox[] picPrinterPaperRTbl = new PictureBox[5];

        /// <summary>プリンタ用消耗品用表示内容用ラベルテーブル</summary>
        Label[] lblPrinterPaperRTbl = new Label[5];

        /// <summary>プリントカウンタテーブル（８個しか表示できません）</summary>
        Label[] lblDailyCounterRTbl = new Label[8];

        /// <summary>用紙管理/プリンタ名表示ボタンテーブル</summary>
        Label[] btnPrinterRTbl = new Label[8];
        #endregion

        #region LoadBMP
        /// <summary>START Onの画像ビットマップ</summary>
        Bitmap bitmap_BTN_START_ON = LoadBitmap(@"..\Data\bmp\BTN_START_ON.bmp");
        /// <summary>↑N状態の画像ビットマップ</summary>
        Bitmap bitmap_BTN_UP_N = LoadBitmap(@"..\Data\bmp\BTN_UP_N.bmp");
        /// <summary>↓N状態の画像ビットマップ</summary>
        Bitmap bitmap_BTN_DOWN_N = LoadBitmap(@"..\Data\bmp\BTN_DOWN_N.bmp");
        /// <summary>INFON状態の画像ビットマップ</summary>
        Bitmap bitmap_BTN_info_N = LoadBitmap(@"..\Data\bmp\BTN_info_N.bmp");
        /// <summary>START Offの画像ビットマップ</summary>
        Bitmap bitmap_BTN_START_OFF = LoadBitmap(@"..\Data\bmp\BTN_START_OFF.bmp");
        /// <summary>↑P状態の画像ビットマップ</summary>
        Bitmap bitmap_BTN_UP_P = LoadBitmap(@"..\Data\bmp\BTN_UP_P.bmp");
        /// <summary>↓P状態の画像ビットマップ</summary>
        Bitmap bitmap_BTN_DOWN_P = LoadBitmap(@"..\Data\bmp\BTN_DOWN_P.bmp");
        /// <summary>INFOP状態の画像ビットマップ</summary>
        Bitmap bitmap_BTN_info_P = LoadBitmap(@"..\Data\bmp\BTN_info_P.bmp");
        /// <summary>infoボタングレー</summary>
        Bitmap bitmap_BTN_info_Gray = LoadBitmap(@"..\Data\bmp\BTN_info_Gray.bmp");
        #endregion

        #region disableLoadBMP
        /// <summary>STARTボタン（disable）の画像ビットマップ</summary>
        Bitmap bitmap_BTN_START_DISABLE = LoadBitmap(@"..\Data\bmp\BTN_Stop05.BMP");
        /// <summary>↑ボタン（disable）の画像ビットマップ</summary>
        Bitmap bitmap_BTN_UP_DISABLE = LoadBitmap(@"..\Data\bmp\BTN_UP_Gray.BMP");
        /// <summary>↓ボタン（disable）の画像ビットマップ</summary>
        Bitmap bitmap_BTN_DOWN_DISABLE = LoadBitmap(@"..\Data\bmp\BTN_DOWN_Gray.BMP");
        #endregion

        #region Result
        /// <summary>印画紙管理ボタン状態（選択）の画像ビットマップ</summary>
        Bitmap bitmap_ILST_MachineName_Bk_S = LoadBitmap(@"..\Data\bmp\ILST_MachineName_Bk_S.bmp");
        /// <summary>印画紙管理ボタン状態（印画紙残量通常）の画像ビットマップ</summary>
        Bitmap bitmap_ILST_MachineName_Bk_N = LoadBitmap(@"..\Data\bmp\ILST_MachineName_Bk_N.bmp");
        /// <summary>印画紙管理ボタン状態（印画紙残量あと少し）の画像ビットマップ</summary>
        Bitmap bitmap_ILST_MachineName_Bk_Att = LoadBitmap(@"..\Data\bmp\ILST_MachineName_Bk_Att.bmp");
        /// <summary>印画紙管理ボタン状態（印画紙残量インク無し）の画像ビットマップ</summary>
        Bitmap bitmap_ILST_MachineName_Bk_Err = LoadBitmap(@"..\Data\bmp\ILST_MachineName_Bk_Err.bmp");
        #endregion     

        /// <summary>プロオペレーションメインフォーム生成時のプロセス終了強制ダイアログを生成するオブジェクト</summary>
        frmWaitingDialog m_endWaitDialog = new frmWaitingDialog();
        private bool selectAllMode = true;

        CommonFunction m_cFunc = new CommonFunction();  // CommonFunctionクラスのインスタンス化

        string logKey = string.Empty;                   // ログのKey項目を保持

        #endregion

        #region コンストラクタ

        /// <summary>
        /// Parameterless constructor: only builds the designer controls, leaves m_QueueBuffer and
        /// m_opeScrnVal unset and does not start the clock timer.
        /// </summary>
        public proOperationFrm()
        {
            // m_bFormLoaded stays false until the last step of proOperationFrm_Load, marking the
            // form as not yet fully set up.
            m_bFormLoaded = false;
            this.InitializeComponent();
        }

        /// <summary>
        /// Main constructor: the queue buffer and screen values stored here are what the later
        /// handlers use to post events (hotkeys, hold-on-save) and to read the order and printer
        /// lists.
        /// </summary>
        public proOperationFrm(ManageQueueBuffer QueueBuffer, OprationScreenValue opeScrnVal)
        {
            m_bFormLoaded = false;
            this.InitializeComponent();

            m_QueueBuffer = QueueBuffer;
            m_opeScrnVal = opeScrnVal;

            //時刻表示タイマーの開始
            timTime.Enabled = true;
            // Shows the time at once instead of leaving the label blank until the first tick; the
            // form-level MouseWheel handler is then attached in code.
            DispNowTime(); //時分

            //マウスホイールの設定
            this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseWheel);
        }

        #endregion

        #region CreateParams【W】

        /// <summary>ウィンドウ作成時のパラメータのオーバーライド</summary>
        /// <remarks>CS_NOCLOSEスタイルを追加</remarks>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Adds CS_NOCLOSE (0x200) to the window class style, which greys out Close in the
                // system menu and disables the title-bar close button; Windows reads this when the
                // window handle is created.
                cp.ClassStyle |= 0x200;
                return cp;
            }
        }

        #endregion

        #region formイベント

        /// <summary>フォームクローズ時の処理</summary>
        /// <remarks>設定XMLを更新（Save）する</remarks>
        private void proOperationFrm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Window state, size and location go to the user settings; proOperationFrm_Load reads
            // these same three values back on the next start.
            Settings.Default.WindowState = WindowState;
            Settings.Default.Size = Size;
            Settings.Default.Location = Location;
            Settings.Default.Save();
        }


        #region Load【P】

        /// <summary>フォームロード時に実行される処理</summary>
        private void proOperationFrm_Load(object sender, EventArgs e)
        {
            // Both panels get their backgrounds here; only one is visible at a time, InProcess at
            // start and then toggled by the Result and InProcess buttons.
            this.pnlInProcess.BackgroundImage = Resources.BK_OrderCtrl_InProcess5;
            this.pnlResult.BackgroundImage = Resources.BK_OrderCtrl_Result5;

            // ダブルバッファリングの有効化
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            // ビットマップをWM_ERASEBKGNDの前にフックして処理する。
            this.SetStyle(ControlStyles.UserPaint, true);
            // WM_PAINTの前でフックして処理する。
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            #region ビットマップ透過色の設定
            // Red pixels in each button bitmap become transparent, so the red area acts as the
            // mask when drawn over the panel background; the four ILST_MachineName bitmaps are not
            // treated here.
            this.bitmap_BTN_START_ON.MakeTransparent(Color.Red);
            this.bitmap_BTN_UP_N.MakeTransparent(Color.Red);
            this.bitmap_BTN_DOWN_N.MakeTransparent(Color.Red);
            this.bitmap_BTN_info_N.MakeTransparent(Color.Red);
            this.bitmap_BTN_info_Gray.MakeTransparent(Color.Red);
            this.bitmap_BTN_START_OFF.MakeTransparent(Color.Red);
            this.bitmap_BTN_UP_P.MakeTransparent(Color.Red);
            this.bitmap_BTN_DOWN_P.MakeTransparent(Color.Red);
            this.bitmap_BTN_info_P.MakeTransparent(Color.Red);
            this.bitmap_BTN_START_DISABLE.MakeTransparent(Color.Red);
            this.bitmap_BTN_UP_DISABLE.MakeTransparent(Color.Red);
            this.bitmap_BTN_DOWN_DISABLE.MakeTransparent(Color.Red);
            #endregion

            // フォントを設定する
            this.Font = new Font(CMessageMan.getMessage(3000), this.Font.Size);
            // The text of message 3000 is used as the font family name; m_magazineSmallFont uses
            // the same family one unit smaller, e.g. size 9 becomes 8.
            m_magazineSmallFont = new Font(CMessageMan.getMessage(3000), this.Font.Size - 1);

            MakeCtrlTbl();

            // バーステータスの表示
            dispBarStatusStatus();

            // コントロール位置の初期化
            initCtrlPositionInProcess();             
            // Both panels are laid out now, although only InProcess is shown next.
            initCtrlPositionResult();

            this.pnlInProcess.Visible = true;
            this.pnlResult.Visible = false;

            #region フォームキャプションの表示
            this.Text = "M5001 " + CMessageMan.getMessage(40553);
            #endregion

            // タスクバー表示状態のチェックと変更
            try
            {
                // The taskbar is changed only when the primary working area is at most 1024 wide
                // and 768 high, e.g. a 1024x728 area qualifies while 1280x1024 does not.
                if (Screen.PrimaryScreen.WorkingArea.Height <= 768)
                {
                    if (Screen.PrimaryScreen.WorkingArea.Width <= 1024)
                    {
                        // APPBARDATA for SHAppBarMessage: cbSize must hold the struct size, hWnd
                        // is the taskbar found by its window class Shell_TrayWnd, and lParam 3 is
                        // the wanted state, auto-hide (1) plus always-on-top (2).
                        APPBARDATA abd = new APPBARDATA();
                        abd.cbSize = Marshal.SizeOf(abd);
                        abd.hWnd = FindWindowEx(IntPtr.Zero, IntPtr.Zero, "Shell_TrayWnd", IntPtr.Zero);
                        abd.lParam = (IntPtr)3;
                        //状態を保存

                        m_statusBarHide = SHAppBarMessage(0x00000004, ref abd);

                        // ABM_GETSTATE (0x4) has put the current taskbar state in m_statusBarHide
                        // before anything changes; proOperationFrm_FormClosed passes it back as
                        // lParam to restore the taskbar.
                        CCommonLog.opeLog.LogToMemory(3, "[ProOperation        ]ステイタスバーの状態を保存(" + m_statusBarHide.ToString() + ")");
                        // Windows 9x is skipped; on NT 5.0 control 1102 of the taskbar window gets
                        // BM_SETSTATE and no app-bar call; every other NT version and any other
                        // platform get ABM_SETSTATE (0xA) with the lParam state.
                        switch (Environment.OSVersion.Platform)
                        {
                            // Win9x系は対象外
                            case PlatformID.Win32Windows:
                                break;
                            case PlatformID.Win32NT:
                                if (Environment.OSVersion.Version.Major == 5)
                                {
                                    if (Environment.OSVersion.Version.Minor == 0)
                                    {
                                        // NT 5.0 path: the break leaves the switch, so nothing is
                                        // logged and ABM_SETSTATE is not sent.
                                        IntPtr hwnd_Button = GetDlgItem(abd.hWnd, 1102);
                                        SendMessage(hwnd_Button, 0xF1, 1, 0);  // BM_SETSTATE
                                        break;
                                    }
                                    //状態を変更
                                    long ret = SHAppBarMessage(0x0000000A, ref abd);
                                    CCommonLog.opeLog.LogToMemory(3, "[ProOperation        ]ステイタスバーの状態を変更(" + ret.ToString() + ")");
                                }
                                else
                                {
                                    long ret = SHAppBarMessage(0x0000000A, ref abd);
                                    CCommonLog.opeLog.LogToMemory(3, "[ProOperation        ]ステイタスバーの状態を変更(" + ret.ToString() + ")");
                                }
                                break;
                            //状態を変更
                            default:
                                // Platforms other than Win32Windows and Win32NT also get the state
                                // change.
                                long ret2 = SHAppBarMessage(0x0000000A, ref abd);
                                CCommonLog.opeLog.LogToMemory(3, "[ProOperation        ]ステイタスバーの状態を変更(" + ret2.ToString() + ")");
                                break;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // A failure anywhere in the taskbar step is logged with its stack trace and
                // flushed to file, and loading continues.
                CCommonLog.opeLog.LogToMemory(3, "[ProOperation        ]ステイタスバーの状態を変更" + exp.Message + " : " + exp.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.opeLog, exp.StackTrace);
                CCommonLog.opeLog.FileOut();
            }

            // テストモード時の印画紙残量監視をとめる
            pnlInProcess.Enabled = false;
            // Both panels start disabled; F1 and right-click call ShowProcess only while
            // pnlInProcess.Enabled is true, so they do nothing until it is enabled.
            pnlResult.Enabled = false;

            // EZLab mode: picMediaOut shows the interrupt image unless the controller config is in
            // media mode, and both printer-information buttons show the gray info bitmap; any
            // exception in this block is ignored.
            if (RunningMode.IsEZLabMode())
            {
                #region 簡易的なメディアモードの設定
                // Mediaモード時の設定
                try
                {
                    // コントローラがメディアモードではない場合のみ
                    if (!CCommonConfigXml.IsControllerMediaMode()) 
                    {
                        picMediaOut.Image = Resources.BTN_Interrrupt;
                    }

                    // The same gray bitmap goes on the InProcess and Result copies of the
                    // information button.
                    picPrinterInformation.Image = bitmap_BTN_info_Gray;
                    picPrinterInformationR.Image = bitmap_BTN_info_Gray;
                }
                catch
                {
                }
                #endregion
            }

            // Independent of the EZLab check, so both can apply; in EZSM mode the high-priority
            // and start/pause buttons get gray images and are disabled, so they raise no mouse
            // events.
            if (RunningMode.IsEZSMMode())
            {
                this.picHighPriority.Image = Resources.BTN_Interrrupt_Gray;
                this.picHighPriority.Enabled = false;
                this.picStartPause.Image = Resources.BTN_Play_Pause_Gray;
                this.picStartPause.Enabled = false;
            }

            #region プリンタ変更処理初期化
            try
            {
                // The order database object is created here and passed, with the screen values,
                // queue buffer and this form, to CChangePrinterCtrl; FormClosed closes its DB
                // whenever it is not null. A failure is logged and loading goes on.
                m_manageOrderData = new manageOrderData();
                m_changePrinterCtrl = new CChangePrinterCtrl(m_opeScrnVal, m_QueueBuffer, m_manageOrderData, this);
                CContextMenuStrip.MainForm = this;
            }
            catch (Exception exp)
            {
                CCommonLog.opeLog.LogToMemory(3, "[ProOperation        ]プリンタ変更処理初期化: " + exp.Message + " : " + exp.GetType().ToString());
            }
            #endregion

            #region フォームのサイズ設定
            // m_rate is reset to 1.0 and m_width/m_height are set below before Form_Resize is
            // called.
            m_rate = 1.0f;

            // フォームのサイズ設定
            try
            {
                // When the saved state is Maximized, the reference size is fixed at 1024x768 and
                // the form is sized to the working area plus 8 pixels each way, e.g. a 1024x728
                // area gives 1032x736.
                Size = Settings.Default.Size;

                // ウインドウが最大化状態の場合
                if (Settings.Default.WindowState == FormWindowState.Maximized)
                {
                    // 基準サイズを登録
                    m_width = 1024;
                    m_height = 768;

                    // 最大化時は作業領域に Frameの Border の幅を加えたサイズを指定する
                    Size = new Size(SystemInformation.WorkingArea.Width + 8, SystemInformation.WorkingArea.Height + 8);
                }
                else
                {
                    // Otherwise the restored size itself becomes the reference size.
                    m_width = this.Width;
                    m_height = this.Height;
                }

                // フォームの位置を保持
                Location = Settings.Default.Location;
                // Location and state are applied after the size, then Form_Resize is called
                // directly to work from the values set above.
                WindowState = Settings.Default.WindowState;

                // フォームサイズ変更時のイベントハンドラ
                Form_Resize();
            }
            catch (Exception exp)
            {
                // If restoring the settings throws, every user.config anywhere under the folder
                // two levels above LocalUserAppDataPath is deleted, so the next start uses default
                // settings; the exception is then rethrown, leaving m_bFormLoaded false.
                string settingsFilePath = System.IO.Directory.GetParent(System.IO.Directory.GetParent(Application.LocalUserAppDataPath).ToString()).ToString();
                foreach (string file in System.IO.Directory.GetFiles(settingsFilePath,
                                                                          "user.config", System.IO.SearchOption.AllDirectories))
                {
                    System.IO.File.Delete(file);
                }
                throw exp;
            }
            #endregion

            // Set last, so it becomes true only when every step above finished without the
            // settings exception being rethrown.
            m_bFormLoaded = true;
        }
        #endregion

        #region Close【P】

        /// <summary>
        /// フォームが閉じられた後に呼び出される。
        /// </summary>
        /// <remarks>
        /// DBのクローズ、プリンタ情報プロセスの終了、タスクバー状態の復元を行う
        /// </remarks>
        /// <param name="sender">Object型のオブジェクトを示す（イベントの発生源）</param>
        /// <param name="e">System.Windows.Forms.FormClosedEventArgsのインスタンスを示す（イベントのデータ）</param>
        private void proOperationFrm_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // 接続先DBのクローズ開始
                if (m_manageOrderData != null)
                {
                    m_manageOrderData.closeDB();
                }
                //表示させていたプリンタ情報プロセスを終了させる
                if (m_opeScrnVal.opeScrnData.printer.Count > 0)
                {
                    // Each printer whose information process is still running gets
                    // CloseMainWindow, which only posts a close request to its main window; it
                    // neither waits nor kills the process.
                    for (int i = 0; i < m_opeScrnVal.opeScrnData.printer.Count; i++)
                    {
                        if (m_opeScrnVal.opeScrnData.printer[i].PrinterInfoProcess != null)
                        {
                            if (m_opeScrnVal.opeScrnData.printer[i].PrinterInfoProcess.HasExited != true)
                            {
                                m_opeScrnVal.opeScrnData.printer[i].PrinterInfoProcess.CloseMainWindow();
                            }
                        }
                    }
                }

                // タスクバー表示状態のチェックと変更
                if (Screen.PrimaryScreen.WorkingArea.Height <= 768)
                {
                    if (Screen.PrimaryScreen.WorkingArea.Width <= 1024)
                    {
                        // Same taskbar lookup as in Load, but lParam now carries the state read by
                        // ABM_GETSTATE in Load, so ABM_SETSTATE puts the taskbar back as it was.
                        APPBARDATA abd = new APPBARDATA();
                        abd.cbSize = Marshal.SizeOf(abd);
                        abd.hWnd = FindWindowEx(IntPtr.Zero, IntPtr.Zero, "Shell_TrayWnd", IntPtr.Zero);
                        abd.lParam = (IntPtr)m_statusBarHide;
                        switch (Environment.OSVersion.Platform)
                        {
                            // Win9x系は対象外
                            case PlatformID.Win32Windows:
                                break;
                            case PlatformID.Win32NT:
                                if (Environment.OSVersion.Version.Major == 5)
                                {
                                    // On NT 5.0 only minor versions other than 0 are restored,
                                    // matching the versions that Load changed with ABM_SETSTATE.
                                    if (Environment.OSVersion.Version.Minor != 0)
                                    {
                                        //状態を元に戻す
                                        long ret = SHAppBarMessage(0x0000000A, ref abd);
                                        CCommonLog.opeLog.LogToMemory(3, "[ProOperation        ]ステイタスバーの状態を元に戻す(" + ret.ToString() + ")");
                                    }
                                }
                                else
                                {
                                    long ret = SHAppBarMessage(0x0000000A, ref abd);
                                    CCommonLog.opeLog.LogToMemory(3, "[ProOperation        ]ステイタスバーの状態を元に戻す(" + ret.ToString() + ")");
                                }
                                break;
                            // Platforms other than Win32Windows and Win32NT are restored the same
                            // way, as Load changed them.
                            default:
                                //状態を元に戻す
                                long ret2 = SHAppBarMessage(0x0000000A, ref abd);
                                CCommonLog.opeLog.LogToMemory(3, "[ProOperation        ]ステイタスバーの状態を元に戻す(" + ret2.ToString() + ")");
                                break;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // A failure in any close step (DB, printer processes or taskbar) skips the steps
                // after it; it is logged at level 0 with its stack trace and flushed to file.
                CCommonLog.opeLog.LogToMemory(0,
                             "[ProOperation        ]proOperationFrm_FormClosed() : " 
                             + exp.Message + " : " + exp.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.opeLog, exp.StackTrace);
                CCommonLog.opeLog.FileOut();
            }
        }
        #endregion

        #region MouseClick【P】

        /// <summary>フォームクリック時の処理</summary>
        /// <remarks>プロセス画面更新</remarks>
        private void proOperationFrm_MouseClick(object sender, MouseEventArgs e)
        {
            // A right click on the form background opens the progress display, the same action as
            // F1, and only while pnlInProcess is enabled.
            if (e.Button == MouseButtons.Right)
            {
                if (this.pnlInProcess.Enabled == true)
                {
                    ShowProcess();
                }
            }
        }
        #endregion

        #region Activated【P】

        /// <summary>フォームがアクティブ状態になったときに発生するイベント</summary>
        /// <remarks>起動処理中の場合は動作しない</remarks>
        private void proOperationFrm_Activated(object sender, EventArgs e)
        {
            Form form = (Form)sender;

            // Until commonGlobal.StartingComplete is set, each activation hides the form again;
            // the Invalidated and Paint handlers do the same, so activating, invalidating or
            // repainting it during startup hides it.
            if (!commonGlobal.StartingComplete)
            {
                CCommonLog.opeLog.LogToMemory(3, "◆●proOperationFrm_Activated() -- 起動処理中のため画面は非表示にする。");
                form.Visible = false;
            }
        }
        #endregion

        #region Enter【P】

        /// <summary>フォームがアクティブ状態になったときに発生するイベント</summary>
        /// <remarks>なにもしない</remarks>
        private void proOperationFrm_Enter(object sender, EventArgs e)
        {
        }
        #endregion

        #region Invalidated【P】

        /// <summary>フォームが無効になった場合に発生するイベント</summary>
        /// <remarks>起動処理中の場合は動作しない</remarks>
        private void proOperationFrm_Invalidated(object sender, System.Windows.Forms.InvalidateEventArgs e)
        {
            Form form = (Form)sender;

            // An invalidate request during startup hides the form instead of leading to a redraw.
            if (!commonGlobal.StartingComplete)
            {
                CCommonLog.opeLog.LogToMemory(3, "◆▲proOperationFrm_Invalidated() -- 起動処理中のため画面は非表示にする。");
                form.Visible = false;
            }
        }
        #endregion

        #region Paint【P】

        /// <summary>フォームの再描写が必要な場合に発生するイベント</summary>
        /// <remarks>起動処理中の場合は動作しない</remarks>
        private void proOperationFrm_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Form form = (Form)sender;

            // Hiding from inside Paint means a paint during startup ends with the form hidden
            // rather than drawn.
            if (!commonGlobal.StartingComplete)
            {
                CCommonLog.opeLog.LogToMemory(3, "◆■proOperationFrm_Paint() -- 起動処理中のため画面は非表示にする。");
                form.Visible = false;
            }
        }
        #endregion

        #region Deactivate【P】

        /// <summary>フォームが非アクティブ状態になったときに発生するイベント</summary>
        /// <remarks>なにもしない</remarks>
        private void proOperationFrm_Deactivate(object sender, System.EventArgs e)
        {
        }

        #endregion
        #endregion

        #region パネルイベント

        #region MouseWheel【P】

        /// <summary>マウスホイール操作時の処理</summary>
        /// <remarks>OrderListのスクロール</remarks>
        private void panel1_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The wheel scrolls whichever order list is shown: InProcess when
            // pnlInProcessOrderBase is visible, Result otherwise.
            if (this.pnlInProcessOrderBase.Visible == true)
            {
                // Wheel up (positive Delta) lowers the bar value by one and wheel down raises it
                // by one, kept within Minimum and Maximum; one step per event whatever the Delta
                // size, e.g. Delta 240 still moves 1.
                if (e.Delta > 0)
                {
                    if (this.barOrderCount.Value > this.barOrderCount.Minimum)
                    {
                        this.barOrderCount.Value -= 1;
                    }
                }
                else
                {
                    if (this.barOrderCount.Value < this.barOrderCount.Maximum)
                    {
                        this.barOrderCount.Value += 1;
                    }
                }
            }
            else
            {
                if (e.Delta > 0)
                {
                    if (this.barOrderCountR.Value > this.barOrderCountR.Minimum)
                    {
                        this.barOrderCountR.Value -= 1;
                        // The Result list is repainted right after each step; the InProcess branch
                        // does not repaint here.
                        this.pnlResultOrderBase.Refresh();
                    }
                }
                else
                {
                    if (this.barOrderCountR.Value < this.barOrderCountR.Maximum)
                    {
                        this.barOrderCountR.Value += 1;
                        this.pnlResultOrderBase.Refresh();
                    }
                }
            }
        }

        #endregion
        #endregion

        #region ボタンイベント

        #region 時計設定

        /// <summary>タイマーイベント</summary>
        /// <remarks>1秒毎に現在時刻を更新表示する</remarks>
        private void timTime_Tick(object sender, EventArgs e)
        {
            DispNowTime();
        }

        /// <summary>現在時刻の表示</summary>
        /// <remarks>barStatusTimeに現在時刻を「時 : 分」形式で表示</remarks>
        private void DispNowTime()
        {
            System.DateTime ti = System.DateTime.Now;

            // HH is the 24-hour clock, so 2:05 pm shows as 14:05.
            string hmNow = ti.ToString("HH:mm");
            // The label is written only when the minute text changes, e.g. from 09:59 to 10:00, so
            // it changes once a minute, not on every tick.
            if (hmNow != this.barStatusTime.Text)
            {
                this.barStatusTime.Text = hmNow;
            }
        }

        #endregion

        #region PorcessCmdKey【O】

        /// <summary> キーの押下によるメッセージ処理
        /// 
        /// 「F1」キー      ProcessDlg[進捗表示]
        /// 「Alt」+「b」キー  DisplaySoft起動フラグ設定
        /// 「Alt」+「q」キー  ファイルメンテナンス起動
        ///     
        /// </summary>
        /// <param name="msg"> Windowsメッセージ</param>
        /// <param name="keyData"> 押されたキー情報</param>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // WM_KEYDOWN / WM_SYSKEYDOWN
            if (msg.Msg == 0x0100 || msg.Msg == 0x0104)
            {
                // Only key-down messages are matched (WM_KEYDOWN 0x100, and WM_SYSKEYDOWN 0x104
                // sent while Alt is held); keyData includes modifiers, so Ctrl+Alt+B does not
                // match Alt+B.
                switch (keyData)
                {
                    case Keys.F1:
                        if (this.pnlInProcess.Enabled == true)
                        {
                            ShowProcess();
                        }
                        break;

                    case Keys.Alt | Keys.B:
                        // 本ｽﾀｰﾄ
                        if (DisplaySoft.GetBootMode() == false)
                        {
                            // Alt+B sets DspSoftFlg.flg only when DisplaySoft is not in boot mode.
                            DspSoftFlg.flg = true;
                        }
                        break;
                    case Keys.Alt | Keys.Q:  // ファイルメンテナンスモード用Hotkey
                        // 本ｽﾀｰﾄ
                        if (DisplaySoft.GetBootMode() == false)
                        {
                            // Alt+Q posts a FILEMTNSTARTUP event to the shared queue rather than
                            // starting maintenance itself, again only outside DisplaySoft boot
                            // mode.
                            EventMessage msgBuffer = new EventMessage();
                            msgBuffer.MessageID = EvtMsg.FILEMTNSTARTUP;
                            m_QueueBuffer.EnqueueEvent(msgBuffer);
                        }
                        break;
                }
            }
            // The base method is always called and its result returned, so these hotkeys do not
            // mark the key as handled themselves.
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        #region Result【P】

        /// <summary>Resultボタンの画像を選択状態にし、文字をずらす</summary>
        private void picResult_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                try
                {
                    // A failure loading the pressed image is ignored, so the label shift below
                    // still happens.
                    this.picResult.Image = global::OperationScreen.Properties.Resources.BTN_Change_P;
                }
                catch { }
                // The label moves 3 pixels right and down to look pressed; MouseUp moves it back
                // by 3, so press and release must come in pairs or the label drifts.
                lblResult.Top += 3;
                lblResult.Left += 3;
            }
        }

        /// <summary>Resultボタンの画像を通常状態に戻し、文字の位置も戻す</summary>
        /// <remarks>Resultを表示する</remarks>
        private void picResult_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                CCommonLog.opeLog.LogToMemory(3, "[ProOperation        ]メインダイアログ : Resultボタン押下");
                try
                {
                    this.picResult.Image = global::OperationScreen.Properties.Resources.BTN_Change_N;
                }
                catch { }
                lblResult.Top -= 3;
                lblResult.Left -= 3;

                // Result panel shown, InProcess hidden, and OrdersDispMode false records Result as
                // the current view in the shared screen state.
                pnlResult.Visible = true;
                pnlInProcess.Visible = false;
                m_opeScrnVal.OrdersDispMode = false;
                
                //ViewerのOpeScreen状態切替
                if (DisplaySoft.GetBootMode() == false)
                {
                    // The viewer dialog learns of the switch only outside DisplaySoft boot mode
                    // and only when its single instance exists.
                    ViewerDlgForProOperation viewer = ViewerDlgForProOperation.GetInstance;
                    if (viewer != null)
                    {
                        viewer.SetOpeScreenState(eProOperationScreenState.ProOpeResult);
                    }
                }
            }
        }
        #endregion

        #region InProcess【P】

        /// <summary>InProcessボタンの画像を選択状態にし、文字をずらす</summary>
        private void picInProcessR_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                try
                {
                    this.picInProcessR.Image = global::OperationScreen.Properties.Resources.BTN_Change_P;
                }
                catch { }
                lblInProcessR.Top += 3;
                lblInProcessR.Left += 3;
            }
        }

        /// <summary>InProcesボタンの画像を通常状態に戻し、文字の位置も戻す</summary>
        /// <remarks>InProcesを表示する</remarks>
        private void picInProcessR_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                CCommonLog.opeLog.LogToMemory(3, "[ProOperation        ]メインダイアログ : InProcessボタン押下");

                this.pnlResultOrderBase.FixMemo();

                try
                {
                    this.picInProcessR.Image = global::OperationScreen.Properties.Resources.BTN_Change_N;
                }
                catch { }
                lblInProcessR.Top -= 3;
                lblInProcessR.Left -= 3;

                pnlInProcess.Visible = true;
                pnlResult.Visible = false;
                // OrdersDispMode true records InProcess as the current view, the reverse of the
                // Result button.
                m_opeScrnVal.OrdersDispMode = true;

                //ViewerのOpeScreen状態切替
                if (DisplaySoft.GetBootMode() == false)
                {
                    ViewerDlgForProOperation viewer = ViewerDlgForProOperation.GetInstance;
                    if (viewer != null)
                    {
                        viewer.SetOpeScreenState(eProOperationScreenState.ProOpeInProcess);
                    }
                }

            }
        }
        #endregion

        #region 固定Order保存ボタン
        /// <summary>
        /// Left press shows the pressed lock image; the hold-on-save action runs on release.
        /// </summary>
        private void picFixedOrderR_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                try
                {
                    this.picFixedOrderR.Image = global::OperationScreen.Properties.Resources.BTN_LOCK_P;
                }
                catch { }
            }
        }
        /// <summary>
        /// Left release toggles hold-on-save for the selected orders of the list the Result view
        /// shows: orderResult when resultMode is IN_PROCESS, otherwise orderSearch.
        /// </summary>
        private void picFixedOrderR_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                CCommonLog.opeLog.LogToMemory(3, "[ProOperation        ]メインダイアログ : 固定保存ボタン押下");
                if (this.m_opeScrnVal.opeScrnData.resultMode == eOpeScreenOrderResultDispMode.IN_PROCESS)
                {
                    //-------------------
                    // In Process の場合
                    //-------------------
                    eOpeScreenHoldOnSave HoldOnSave = getHoldOnSave(m_opeScrnVal.opeScrnData.orderResult);
                    // getHoldOnSave returns Disable when no order is selected, and then nothing
                    // changes.
                    if (HoldOnSave != eOpeScreenHoldOnSave.Disable)
                    {
                        changeOrderHoldOnSave(m_opeScrnVal.opeScrnData.orderResult, HoldOnSave);
                    }
                }
                else
                {
                    //-------------------
                    // Retrieving  の場合
                    //-------------------
                    eOpeScreenHoldOnSave HoldOnSave = getHoldOnSave(m_opeScrnVal.opeScrnData.orderSearch);
                    if (HoldOnSave != eOpeScreenHoldOnSave.Disable)
                    {
                        changeOrderHoldOnSave(m_opeScrnVal.opeScrnData.orderSearch, HoldOnSave);
                    }
                }
            }
        }

        /// <summary>
        /// Sums the DB image sizes of every held order (HoldOnSave Able) in orderInProcess and
        /// orderResult. Order_IDs and ImageSize come back as parallel lists, index j of one
        /// matching index j of the other, and are also handed to the caller so it need not query
        /// again. Example: held orders sized 300 and 500 give 800.
        /// </summary>
        private long getHoldOnSaveImageSizeSum(out List<string> Order_IDs, out List<long> ImageSize)
        {
            long ImageSizeSum = 0;
            //DBからOrderごとの画像サイズを取得
            ManageOrderData.SelectOrderdataImageSize(out Order_IDs, out ImageSize);

            //固定保存中のOrderの画像サイズを合計
            for (int i = 0; i < m_opeScrnVal.opeScrnData.orderInProcess.Count; i++)
            {
                // Each order in the list is compared with every DB row by Order_ID.
                for (int j = 0; j < Order_IDs.Count; j++)
                {
                    if (m_opeScrnVal.opeScrnData.orderInProcess[i].Order_ID == Order_IDs[j])
                    {
                        if (m_opeScrnVal.opeScrnData.orderInProcess[i].HoldOnSave == eOpeScreenHoldOnSave.Able)
                        {
                            ImageSizeSum = ImageSizeSum + ImageSize[j];
                        }
                    }
                }
            }
            for (int i = 0; i < m_opeScrnVal.opeScrnData.orderResult.Count; i++)
            {
                for (int j = 0; j < Order_IDs.Count; j++)
                {
                    if (m_opeScrnVal.opeScrnData.orderResult[i].Order_ID == Order_IDs[j])
                    {
                        if (m_opeScrnVal.opeScrnData.orderResult[i].HoldOnSave == eOpeScreenHoldOnSave.Able)
                        {
                            ImageSizeSum = ImageSizeSum + ImageSize[j];
                        }
                    }
                }
            }
            return ImageSizeSum;
        }
        /// <summary>
        /// Returns the HoldOnSave of the order with the smallest positive SelectFlag, taken as the
        /// first one selected, or Disable when no item has SelectFlag above 0. Example: flags 0, 3,
        /// 1 with states Able, Unable, Able collect flags [3,1] and return Able. With equal flags
        /// the earlier item wins, as the compare is strict.
        /// </summary>
        private eOpeScreenHoldOnSave getHoldOnSave(List<OpeScreenOrder_Item> items)
        {
            List<eOpeScreenHoldOnSave> lstHoldOnSave = new List<eOpeScreenHoldOnSave>();
            List<int> lstFlag = new List<int>();

            eOpeScreenHoldOnSave HoldOnSave = eOpeScreenHoldOnSave.Disable;

            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].SelectFlag > 0)
                {
                    lstFlag.Add(items[i].SelectFlag);
                    lstHoldOnSave.Add(items[i].HoldOnSave);
                }
            }

            //最初に選択されたOrderの状態を記憶
            if (lstFlag.Count > 0)
            {
                int minIndex = lstFlag[0];
                HoldOnSave = lstHoldOnSave[0];

                for (int i = 0; i < lstFlag.Count; i++)
                {
                    if (minIndex > lstFlag[i])
                    {
                        minIndex = lstFlag[i];
                        HoldOnSave = lstHoldOnSave[i];
                    }
                }
            }
            return HoldOnSave;
        }
        /// <summary>
        /// Applies the opposite of the first-selected state to every selected item: if it was held
        /// (Able), all selected become Unable and leave the running total; otherwise each is held
        /// in list order while the total stays within capacity. An event is queued for each
        /// selected order, and the Result panel is repainted once at the end.
        /// </summary>
        private void changeOrderHoldOnSave(List<OpeScreenOrder_Item> items, eOpeScreenHoldOnSave HoldOnSave)
        {
            List<string> Order_IDs;
            List<long> ImageSize;

            // ImageSizeSum starts as the total of all held orders and is updated per item, so each
            // capacity check sees the holds granted earlier in this loop.
            long ImageSizeSum = getHoldOnSaveImageSizeSum(out Order_IDs, out ImageSize);

            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].SelectFlag > 0)
                {
                    EventMessageHoldOnSave msgBuffer = new EventMessageHoldOnSave();
                    msgBuffer.MessageID = EvtMsg.ORDER_HOLD_ON_SAVE_EVENT;
                    msgBuffer.Order_ID = items[i].Order_ID;
                    msgBuffer.Order_No_Disp = items[i].Order_No_Disp;

                    // Size of this order from the parallel lists, or 0 when the DB has no row for
                    // it.
                    long ImageSizeTemp = 0;
                    for (int j = 0; j < Order_IDs.Count; j++)
                    {
                        if (Order_IDs[j] == items[i].Order_ID)
                        {
                            ImageSizeTemp = ImageSize[j];
                            break;
                        }
                    }

                    if (HoldOnSave == eOpeScreenHoldOnSave.Able)
                    {
                        if (items[i].HoldOnSave != eOpeScreenHoldOnSave.Unable)
                        {
                            // Releasing subtracts the size only when the item was not already
                            // Unable, so a size is never removed twice.
                            items[i].HoldOnSave = eOpeScreenHoldOnSave.Unable;
                            ImageSizeSum = ImageSizeSum - ImageSizeTemp;
                        }
                    }
                    else
                    {
                        // When a capacity is configured, its first value is scaled by 1024^3 in
                        // long arithmetic, e.g. 10 gives 10,737,418,240. With 9 GiB held, a 2 GiB
                        // order against 10 gives 11 > 10, so message 10023 is shown and the item
                        // keeps its state. Without a configured value there is no limit.
                        if (CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_VImg_fixed_Keeping_Capacity.Count > 0)
                        {
                            if (ImageSizeSum + ImageSizeTemp >
                                CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_VImg_fixed_Keeping_Capacity[0] * 1024L * 1024L * 1024L)
                            {
                                CtrlCommon.DispErrorAttention(10023, 0);
                            }
                            else if (items[i].HoldOnSave != eOpeScreenHoldOnSave.Able)
                            {
                                // The size is added only when the item was not already Able.
                                items[i].HoldOnSave = eOpeScreenHoldOnSave.Able;
                                ImageSizeSum = ImageSizeSum + ImageSizeTemp;
                            }
                        }
                        else if (items[i].HoldOnSave != eOpeScreenHoldOnSave.Able)
                        {
                            items[i].HoldOnSave = eOpeScreenHoldOnSave.Able;
                            ImageSizeSum = ImageSizeSum + ImageSizeTemp;
                        }
                    }


                    // The event carries the item's state after this step, changed or not,
                    // including an item left as it was after the capacity error.
                    msgBuffer.HoldOnSave = items[i].HoldOnSave;

                    m_QueueBuffer.EnqueueEvent(msgBuffer, true);
                }
            }
            // One repaint after all items, so the Result list shows the new hold states.
            this.pnlResult.Refresh();
        }
        #endregion

        #region Function【P】

        /// <summary>ファンクションボタンの画像を選択状態にする</summary>
        /// <remarks>InProcess画面とResult画面の両方のFunctionボタンを切り替える</remarks>
        private void picFunction_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                try
                {
                    // Both copies of the F button change together, so the press shows on whichever
                    // panel is visible.
                    this.picFunction.Image = global::OperationScreen.Properties.Resources.BTN_F_P;
                    this.picFunctionR.Image = global::OperationScreen.Properties.Resources.BTN_F_P;
                }
                catch { }
            }
        }

        /// <summary>ファンクションボタンの画像を通常状態に戻す</summary>
        /// <remarks>InProcess画面とResult画面の両方のFunctionボタンを切り替える</remarks>
        private void picFunction_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                CCommonLog.opeLog.LogToMemory(3, "[ProOperation        ]メインダイアログ : Fボタン押下");
                try
                {
                    this.picFunction.Image = global::OperationScreen.Properties.Resources.BTN_F_N;
                    this.picFunctionR.Image = global::OperationScreen.Properties.Resources.BTN_F_N;
                }
                catch { }
                // Release opens the progress display without checking pnlInProcess.Enabled, unlike
                // F1 and right click.
                ShowProcess();
            }
        }
        #endregion
        #endregion

        #region サブメソッド
        #region setBarOrderCountValue【O】

        /// <summary>バーのValue値にvalueを設定する。</summary>
        /// <param name="value">設定する値（範囲外の場合は最小値または最大値）</param>
        private void setBarOrderCountValue(int value)
        {
            try
            {
                // Example with range 0..20: 25 sets 20, -3 sets 0 and 7 sets 7.
                if (value < this.barOrderCount.Minimum)
                {
                    this.barOrderCount.Value = this.barOrderCount.Minimum;
                }
                else if (value > this.barOrderCount.Maximum)
                {
                    this.barOrderCount.Value = this.barOrderCount.Maximum;
                }
                else
                {
                    this.barOrderCount.Value = value;
                }
            }
            catch (Exception exp)
            {
                // Any exception from the assignment is logged at level 0 with its stack trace and
                // flushed to file; it is not passed to the caller.
                CCommonLog.opeLog.LogToMemory(0,
                             "[ProOperation        ]setBarOrderCountValue() : "
                             + exp.Message + " : " + exp.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.opeLog, exp.StackTrace);
                CCommonLog.opeLog.FileOut();
            }
        }
        #endregion
        #endregion
    }
}
