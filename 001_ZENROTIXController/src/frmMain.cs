/*
 * Boots the controller application. The constructor moves the working directory to the install
 * path from the registry and opens the log files. Load reads the settings files and messages, then
 * either boots operation at once or shows a support dialog with three buttons. bootOperation
 * builds the hidden operation screen and the splash screen, runs a native key check, and then
 * hands both screens to MainControl and starts the shortcut hook. A one-second timer closes the
 * form once MainControl reports its end flag, and FormClosed stops the hook, closes the screens
 * and flushes every log.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

using Microsoft.Win32;
using System.ComponentModel;
using ZENROTIX.Controller.ManageOrder;
using ZENROTIX.Controller.OperationScreen;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.ShortCut;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.TALMEVEXImgIFCs;
using ZENROTIX.Controller.VelleBex;
using ZENROTIX.Controller.Common;

namespace ZENROTIX.Controller
{
    /// <summary>
    /// メインフォームクラス
    /// </summary>
    public class frmMain :  System.Windows.Forms.Form
    {
        /// <summary>
        /// メインコントローラ
        /// </summary>
        private MainControl m_mainC;
        
        /// <summary>
        /// プロ運用スクリーン
        /// </summary>
        private proOperationFrm m_proOpeFrm;

        /// <summary>
        /// スプラッシュスクリーン
        /// </summary>
        private frmSplashScreen m_splashFrm;

        /// <summary>
        /// ログ
        /// </summary>
        private readonly CTalmevexLogCommon2 m_log;

        /// <summary>
        /// Created at most once, in bootOperation, and reused if operation is booted again;
        /// frmMain_FormClosed stops its hook when it is not null.
        /// </summary>
        private static CShortCutCtrl m_scCtrl;

        /// <summary>
        /// Static so the same buffer instance is passed to proOperationFrm, MainControl and
        /// CShortCutCtrl in bootOperation.
        /// </summary>
        public static ManageQueueBuffer m_QueueBuffer = new ManageQueueBuffer();

        /// <summary>
        /// Shared in the same way as m_QueueBuffer: the operation screen, MainControl and the
        /// shortcut hook all receive this one instance.
        /// </summary>
        public static OprationScreenValue m_opeScrnVal = new OprationScreenValue();

        /// <summary>
        /// 高速ボタンＯＮ確認
        /// </summary>
        /// <param name="num">検知数</param>
        /// <param name="tim">検知時間</param>
        /// <param name="ADType">アドバンスキットルート</param>
        /// <returns>TRUE OK,FALSE NG</returns>
        [DllImport("talmevexCore280.dll")]
        private static extern int talmevexCore2_CheckHeadKey(int num, int tim, int ADType);

        /// <summary>
        /// Controller起動状態
        /// false：ErrAttn画面       
        /// true：Controller画面
        /// </summary>
        private static bool m_bootMode = false;
        /// <summary>
        /// Owns the two timers; Dispose releases it.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Enabled from the start with a 1000 ms interval, so it polls MainControl's end flag in
        /// both boot modes.
        /// </summary>
        private System.Windows.Forms.Timer timEndCheck;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnErrAttn;
        private System.Windows.Forms.Button btnBootController;
        /// <summary>
        /// Enabled only in the display-soft branch of frmMain_Load and ticks every 2000 ms.
        /// </summary>
        private System.Windows.Forms.Timer timDspSoft;

        /// <summary>
        /// Stays true in product mode, so frmMain_Activated keeps the form fully transparent; Load
        /// sets it false in display-soft mode so the dialog can be seen.
        /// </summary>
        private bool m_BoolModeFlg = true;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public frmMain()
        {
            // Builds the controls and wires the Load, Activated and FormClosed handlers before any
            // other setup.
            this.InitializeComponent();

            // main thread
            if (Thread.CurrentThread.Name == null)
                Thread.CurrentThread.Name = "MainControler_MainThread";         // スレッド名を設定

            // The log ini files below are resolved from "..\data" relative to the working
            // directory, so the directory change must come before any log is created.
            try
            {

                // レジストリよりカレントディレクトリに設置
                string strPath = @"SOFTWARE\Talnovex\EZ Controller\Controller\InstallInfo";
                string strKey = "InstallPath";
                // Opened read-only; when the key is missing, the working directory is left
                // unchanged.
                RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(strPath);
                if (registryKey != null)
                {
                    // registryKey is closed right after the value is read, since only this one
                    // value is needed.
                    string strRegValue = (string)registryKey.GetValue(strKey);
                    registryKey.Close();

                    // GetDirectoryName drops the last path segment, e.g. "C:\App\Bin\ctrl.exe"
                    // gives "C:\App\Bin".
                    string sPathName = Path.GetDirectoryName(strRegValue);
                    string sPathCurrent = Directory.GetCurrentDirectory();

                    // Both paths are upper-cased so the comparison ignores case, matching how
                    // Windows treats paths.
                    sPathName = sPathName.ToUpper();
                    sPathCurrent = sPathCurrent.ToUpper();

                    if (sPathName != sPathCurrent)
                    {
                        //レジストリとカレントフォルダが異なる時に、レジストリに設定されているフォルダに移動する
                        Directory.SetCurrentDirectory(sPathName);
                    }
                }
                // ログ
                m_log = new CTalmevexLogCommon2(Path.GetFullPath("..\\data\\controller.ini"));
                // Each shared log in CCommonLog gets its own ini file under ..\data; the close
                // handler flushes all of them.
                CCommonLog.ctrCommonLog = new CTalmevexLogCommon2(Path.GetFullPath("..\\data\\ctrlCommon.ini"));
                CCommonLog.dbLog = new CTalmevexLogCommon2(Path.GetFullPath("..\\data\\database.ini"));
                CCommonLog.opeLog = new CTalmevexLogCommon2(Path.GetFullPath("..\\data\\OperationScreen.ini"));
                CCommonLog.outimagelog = new CTalmevexLogCommon2(Path.GetFullPath("..\\data\\OutDevice.ini"));
                CCommonLog.aqulog = new CTalmevexLogCommon2(Path.GetFullPath("..\\data\\NHFplus.ini"));
                CCommonLog.outimageCreateLog = new CTalmevexLogCommon2(Path.GetFullPath("..\\data\\OutImageCreate.ini"));
                CCommonLog.timerLog = new CTalmevexLogCommon2(Path.GetFullPath("..\\data\\ManageTimer.ini"));

                //comaboアプリのログに、起動時のバージョン情報を残す
                m_log.LogToMemory((int)LogLevel.WORNING, "<==== Log output beginning ========================>");

                // The controller version, the runtime the assembly was built against and the
                // runtime actually running are written once per start.
                string strControlVer = CRegAcc.getSystemVer();

                //現在の.Net Frameworkのバージョンを取得
                string strFwVer = System.Reflection.Assembly.GetExecutingAssembly().ImageRuntimeVersion;
                //実際に実行している.Net Frameworkのバージョンを取得
                string strRunVer = System.Runtime.InteropServices.RuntimeEnvironment.GetSystemVersion();

                m_log.LogToMemory((int)LogLevel.WORNING, string.Format("EZ Controller Ver{0} : .NetFramework Build {1} : Execute {2}",
                                                                        strControlVer, strFwVer, strRunVer));

                if (CRegAcc.GetSystemCheck() == true)
                {
                    m_log.LogToMemory((int)LogLevel.WORNING, string.Format("システムチェックモード = On"));
                }
                else
                {
                    m_log.LogToMemory((int)LogLevel.WORNING, string.Format("システムチェックモード = Off"));
                }


                // A start marker goes into every shared log so each run can be told apart in the
                // files.
                CCommonLog.ctrCommonLog.LogToMemory((int)LogLevel.WORNING, "<==== Log output beginning ========================>");
                CCommonLog.dbLog.LogToMemory((int)LogLevel.WORNING, "<==== Log output beginning ========================>");
                CCommonLog.opeLog.LogToMemory((int)LogLevel.WORNING, "<==== Log output beginning ========================>");
                CCommonLog.outimagelog.LogToMemory((int)LogLevel.WORNING, "<==== Log output beginning ========================>");
                CCommonLog.aqulog.LogToMemory((int)LogLevel.WORNING, "<==== Log output beginning ========================>");
                CCommonLog.outimageCreateLog.LogToMemory((int)LogLevel.WORNING, "<==== Log output beginning ========================>");
                CCommonLog.timerLog.LogToMemory((int)LogLevel.WORNING, "<==== Log output beginning ========================>");


            }
            catch (Exception ex)
            {
                // Only the first part of setup is logged and flushed here; the constructor returns
                // normally and Load still runs.
                m_log.LogToMemory((int)LogLevel.ERROR, ex.Message);
                CCommonLog.putLogStackTrace(m_log, ex.StackTrace);
                m_log.FileOut();
            }
        }

        /// <summary>
        /// フォームクローズ処理
        /// </summary>
        private void frmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Null when operation was never booted, for example when the display-soft dialog was
            // closed without pressing start.
            if (m_scCtrl != null)
            {
                m_scCtrl.StopHook();
            }

            // Closing the operation screen here is what tears it down; the splash screen is
            // disposed first.
            try
            {
                m_log.LogToMemory((int)LogLevel.CONFIG, "frmMain_FormClosed() : スプラッシュ画面終了");
                m_splashFrm.Dispose();
                m_log.LogToMemory((int)LogLevel.CONFIG, "frmMain_FormClosed() : Proオペレーション画面終了");
                m_proOpeFrm.Close();
            }
            catch (Exception ex)
            {
                m_log.LogToMemory((int)LogLevel.ERROR, ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(m_log, ex.StackTrace);
                m_log.FileOut();
            }

            // The end marker is written to m_log only, then every log is flushed to file.
            m_log.LogToMemory((int)LogLevel.WORNING, "log end");
            // Any flush failure is swallowed so the form still finishes closing.
            try
            {
                this.m_log.FileOut();
                CCommonLog.dbLog.FileOut();
                CCommonLog.ctrCommonLog.FileOut();
                CCommonLog.opeLog.FileOut();
                CCommonLog.outimagelog.FileOut();
                CCommonLog.aqulog.FileOut();
                CCommonLog.outimageCreateLog.FileOut();
                CCommonLog.timerLog.FileOut();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// コントローラが終了したかチェックするタイマー
        /// </summary>
        private void timEndCheck_Tick(object sender, System.EventArgs e)
        {
            // Polled once a second; Close raises FormClosed, which runs the teardown above.
            if (MainControl.checkMainControllEndFlg())
            {
                // 制御画面が閉じたら終了
                m_log.LogToMemory((int)LogLevel.WORNING, "timEndCheck_Tick() : Execute Close");
                Close();
            }
        }

        #region 2008.02.29 ボタン追加に対応
        //サポート用にダイアログの機能追加
        private void btnBootController_Click(object sender, System.EventArgs e)
        {
            // After a boot, m_bootMode makes btnClose hide the form instead of closing it, and the
            // start button is disabled so operation can't be booted twice from the dialog.
            bootOperation();
            m_bootMode = true;
            btnBootController.Enabled = false;
            btnClose.Text = "Delete this Dialog";
        }

        private void btnErrAttn_Click(object sender, System.EventArgs e)
        {
            // Shown modally and disposed as soon as it returns.
            frmErrAttn frmErrorAttn = new frmErrAttn();
            frmErrorAttn.ShowDialog();
            frmErrorAttn.Dispose();
        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            // Once operation is running, closing this form would run frmMain_FormClosed and close
            // the operation screen, so the form is only hidden.
            if (m_bootMode == true)
            {
                this.Hide();
                return;
            }
            this.Close();

        }

        private void timDspSoft_Tick(object sender, EventArgs e)
        {
            // Clearing the flag after Show means each request shows the form once, even though the
            // timer keeps polling.
            if (DspSoftFlg.flg == true)
            {
                this.Show();
                DspSoftFlg.flg = false;
            }
        }
        #endregion

        /// <summary>
        /// 運用開始処理
        /// </summary>
        private void bootOperation()
        {
            // The dialog is hidden before the screens are built, so only the splash screen is seen
            // during boot.
            this.Hide();
            try
            {
                // 運用スクリーン作成
                m_proOpeFrm = new proOperationFrm(m_QueueBuffer, m_opeScrnVal);
                // Show creates the form and its window handle; hiding it right after keeps it off
                // screen while it is handed to MainControl.
                m_proOpeFrm.Show();
                m_proOpeFrm.Visible = false;

                // スプラッシュスクリーン
                m_splashFrm = new frmSplashScreen();
                m_splashFrm.Show();

                m_log.LogToMemory((int)LogLevel.CONFIG, "frmMain 透明度 = 100");

                this.Opacity = 100.0;

                try
                {
                    // ハイスピードボタン厳重チェック 2004/08/20
                    if (!CRegAcc.IsActivate() && talmevexCore2_CheckHeadKey(0, 500, 7) != 0)
                    {
                        string sMeasges = "15001-00001" + Environment.NewLine + CMessageMan.getMessage(55066);
                        TalmevexMessageBox nskMsgBox = new TalmevexMessageBox("EZ Controller", sMeasges, eTalmevexMessageBoxButtonType.OK_ONLY);

                        nskMsgBox.ShowDialog();
                        nskMsgBox.Dispose();

                        m_splashFrm.Close();
                        m_proOpeFrm.Close();

                        this.Close();
                        return;
                    }

                }
                catch (Exception ex)
                {
                    // Any exception from the check, including a failure to load the native
                    // library, also ends the boot. This path shows the same message but closes
                    // only this form, leaving the screens to frmMain_FormClosed.
                    m_log.LogToMemory((int)LogLevel.ERROR, ex.Message);
                    CCommonLog.putLogStackTrace(m_log, ex.StackTrace);

                    string sMeasges = "15001-00001" + Environment.NewLine + CMessageMan.getMessage(55066);
                    TalmevexMessageBox nskMsgBox = new TalmevexMessageBox("EZ Controller", sMeasges, eTalmevexMessageBoxButtonType.OK_ONLY);

                    nskMsgBox.ShowDialog();
                    nskMsgBox.Dispose();

                    this.Close();
                    return;
                }

                SYSTEM_MODE strSubsystem = CRegAcc.System;
            }
            catch (Exception ex)
            {
                // Errors while creating the screens end the boot like a failed key check, so
                // MainControl never starts without it. The screens are left to frmMain_FormClosed.
                m_log.LogToMemory((int)LogLevel.ERROR, ex.Message);
                CCommonLog.putLogStackTrace(m_log, ex.StackTrace);
                m_log.FileOut();

                this.Close();
                return;
            }

            // Reached only when the screens were created and the key check passed.
            m_log.LogToMemory((int)LogLevel.CONFIG, "メインスレッド開始");

            // コントローラ開始
            m_mainC = new MainControl(m_proOpeFrm, m_QueueBuffer, m_opeScrnVal, m_splashFrm);

            try
            {
                //ショートカットキーを無効に
                if (m_scCtrl == null)
                {
                    m_scCtrl = new CShortCutCtrl(m_opeScrnVal, m_proOpeFrm, m_QueueBuffer, new CShortCutCtrl.IsOrderUppedDelegate(OrderDataAcc.IsOrderUpped));
                }
                m_scCtrl.StartHook();
            }
            catch (Exception ex)
            {
                // A hook failure is logged and flushed, but operation keeps running without the
                // hook.
                m_log.LogToMemory((int)LogLevel.ERROR, ex.Message);
                CCommonLog.putLogStackTrace(m_log, ex.StackTrace);
                m_log.FileOut();
            }
        }

        /// <summary>
        /// Show On Bar ON/OFF
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmMain_Activated(object sender, EventArgs e)
        {
            // Runs on every activation; in product mode it forces opacity back to 0 so the form
            // never shows over the operation screen.
            if (m_BoolModeFlg == true)
            {
                m_log.LogToMemory((int)LogLevel.CONFIG, "frmMain_Activated() : 透明度 = 0");

                this.Opacity = 0.0;
            }

        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            // Settings are read in a fixed order; messages are initialised before the boot-mode
            // branch because both that branch and bootOperation call CMessageMan.getMessage.
            try
            {
                #region パラメータ読み込み

                // EzTalmevexCtrl設定読み込み
                m_log.LogToMemory((int)LogLevel.WORNING, "frmMain_Load() start.");
                CCommonEzTalmevexCtrl.readEzTalmevexCtrl();

                // ｺﾝﾄﾛｰﾗ運用条件設定(ctrl_config.xml)読込
                CCommonCtrlConfig.readCtrlConfigXml();

                // logData フォルダ作成
                if (System.IO.Directory.Exists(Path.GetFullPath(@"..\logData")) == false)
                {
                    // Created relative to the working directory set in the constructor.
                    Directory.CreateDirectory(Path.GetFullPath(@"..\logData"));
                }

                // Config設定読み込み
                CCommonConfigXml.readConfigXml();
                CCommonConfigXml.UpdateStartEZC();
                
                // Price設定読み込み
                CCommonPriceXml.readPriceXml();

                //MediaOutput Price設定読み込み
                CCommonMediaOutPriceXml.readMediaOutPriceXml();

                //MediaOutput Config設定読み込み
                CCommonMediaOutConfigXml.readMediaOutConfigXml();
                CCommonMediaOutConfigXml.UpdateStartEZC();

                //printerprofileinfo.iniから情報読込
                CCommonPRINTERPROFILEINFOxml.readprinterProfileXml();

                // ImageQuality画質設定読み込み
                //画質切り替え要素の読み込みを実施
                //2010/10/21から順序を変更チェックは中で行っている
                CCommonImageQualityConfig.Judge((CCommonImageQualityConfig.CImgQlInf)GetImageQualityList());

                //----------------------------------------------
                // メッセージ初期化
                CMessageMan.InitializeMessage();
                #endregion

                // SetBootMode must run before GetBootMode; true boots straight into operation,
                // false shows the support dialog.
                DisplaySoft.SetBootMode();
                if (DisplaySoft.GetBootMode() == true)
                {
                    m_log.LogToMemory((int)LogLevel.CONFIG, "frmMain_Load() : 製品モードで起動");
                    this.bootOperation();
                }
                else
                {
                    m_log.LogToMemory((int)LogLevel.CONFIG, "frmMain_Load() : 表示ソフトモードで起動");
                    // Stops frmMain_Activated from zeroing the opacity, so the dialog stays
                    // visible.
                    m_BoolModeFlg = false;

                    this.groupBox1.Text = CMessageMan.getMessage(2656);
                    this.btnBootController.Text = CMessageMan.getMessage(40656);
                    this.btnErrAttn.Text = CMessageMan.getMessage(40658);
                    this.btnClose.Text = CMessageMan.getMessage(3943);
                    // The dialog, the taskbar entry and the normal window state replace the
                    // designer's minimized, hidden-from-taskbar defaults.
                    this.timDspSoft.Enabled = true;
                    this.ShowInTaskbar = true;
                    this.WindowState = FormWindowState.Normal;
                    // Startup is marked complete here because MainControl is not started in this
                    // mode.
                    commonGlobal.StartingComplete = true;
                }

                //2010/09/20 OP「用紙ロング」チェック
                RunningMode.CheckOptionInstalled_PaperLengthLimit();
                if (commonGlobal.IsOption_PaperLengthLimit12 == true)
                {
                    m_log.LogToMemory((int)LogLevel.CONFIG, "OptionSoft[PaperLengthLimitationSoftware(12)] 検出");
                }

            }
            catch (Exception ex)
            {
                m_log.LogToMemory((int)LogLevel.CONFIG, "frmMain_Load() Exception : " + ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(m_log, ex.StackTrace);
                m_log.FileOut();
                // Rethrown after logging, so a Load failure reaches the caller instead of leaving
                // a half-set-up form.
                throw;
            }
        }

        /// <summary>
        /// Returns the first entry of m_VImgQlInf, or null when GetIccsInfo returns null or the
        /// list is empty.
        /// </summary>
        private ImgQlInf GetImageQualityList()
        {

            TALMEVEXImgIFCs.TALMEVEXImgIFCs objImgIFC = new TALMEVEXImgIFCs.TALMEVEXImgIFCs();
            // The info is read after EndTALMEVEXImgIFCs, so InitCorrImg must have filled it before
            // the end call.
            objImgIFC.InitCorrImg(ref TALMEVEXImgCommon.objTALMEVEXCorrImg, 0);
            TALMEVEXImgIFCs.TALMEVEXImgIFCs.EndTALMEVEXImgIFCs();

            // GetIccsInfo is called up to three times instead of being held in a local variable.
            if (TALMEVEXImgIFCs.TALMEVEXImgIFCs.GetIccsInfo() != null)
            {
                if (TALMEVEXImgIFCs.TALMEVEXImgIFCs.GetIccsInfo().m_VImgQlInf.Count > 0)
                {
                    return TALMEVEXImgIFCs.TALMEVEXImgIFCs.GetIccsInfo().m_VImgQlInf[0];
                }
                else
                {
                    return null;
                }

            }
            else
            {
                return null;
            }


        }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only components, which holds the timers, is disposed here; the operation and splash
            // screens are handled in frmMain_FormClosed.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード 
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.timEndCheck = new System.Windows.Forms.Timer(this.components);
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnErrAttn = new System.Windows.Forms.Button();
            this.btnBootController = new System.Windows.Forms.Button();
            this.timDspSoft = new System.Windows.Forms.Timer(this.components);
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // timEndCheck
            // 
            this.timEndCheck.Enabled = true;
            this.timEndCheck.Interval = 1000;
            this.timEndCheck.Tick += new System.EventHandler(this.timEndCheck_Tick);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnClose);
            this.groupBox1.Controls.Add(this.btnErrAttn);
            this.groupBox1.Controls.Add(this.btnBootController);
            this.groupBox1.Location = new System.Drawing.Point(12, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(600, 266);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Function";
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(20, 184);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(561, 56);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "End";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnErrAttn
            // 
            this.btnErrAttn.Location = new System.Drawing.Point(20, 108);
            this.btnErrAttn.Name = "btnErrAttn";
            this.btnErrAttn.Size = new System.Drawing.Size(561, 56);
            this.btnErrAttn.TabIndex = 2;
            this.btnErrAttn.Text = "Go to error screen";
            this.btnErrAttn.UseVisualStyleBackColor = true;
            this.btnErrAttn.Click += new System.EventHandler(this.btnErrAttn_Click);
            // 
            // btnBootController
            // 
            this.btnBootController.Location = new System.Drawing.Point(20, 32);
            this.btnBootController.Name = "btnBootController";
            this.btnBootController.Size = new System.Drawing.Size(561, 56);
            this.btnBootController.TabIndex = 0;
            this.btnBootController.Text = "Start Ez Controller";
            this.btnBootController.UseVisualStyleBackColor = true;
            this.btnBootController.Click += new System.EventHandler(this.btnBootController_Click);
            // 
            // timDspSoft
            // 
            this.timDspSoft.Interval = 2000;
            this.timDspSoft.Tick += new System.EventHandler(this.timDspSoft_Tick);
            // 
            // frmMain
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(624, 284);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "frmMain";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "@Ez Controller";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmMain_FormClosed);
            this.Activated += new System.EventHandler(this.frmMain_Activated);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
