/*
 * Runs the function menu dialog of the operation screen: eleven buttons that open check, setup,
 * tool, mail, version and result screens, or ask the machine-control side to stop or shut down.
 * Load fills m_funcBtnTbl in the same order as the designer Tag values, and the shared Enter/Leave
 * handlers use a button's Tag to find and recolor it. Button handlers read the order list in the
 * shared OprationScreenValue, show modal dialogs and send event objects through ManageQueueBuffer.
 * Error prompts are shown with CtrlCommon.DispErrorAttention, and the UI thread then blocks on a
 * commonGlobal semaphore until the answer arrives. Two native functions check or delete passwords,
 * and the level they grant is stored back into the shared screen value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.Common;
using System.Runtime.InteropServices;
using System.Threading;
using System.IO;
using System.Diagnostics;

namespace ZENROTIX.Controller.OperationScreen
{
    public partial class frmFunction : Form
    {
        /// <summary>
        /// Static, so one mail viewer process is tracked across all instances of this form;
        /// btnMail_Click starts a new one only when this is null or the last one has exited.
        /// </summary>
        private static Process m_mailProcess;

        #region member
        /// <summary>
        /// Queue through which each request to the rest of the controller is sent as an event
        /// object; it stays null when the parameterless constructor is used.
        /// </summary>
        private ManageQueueBuffer m_QueueBuffer = null;
        /// <summary>
        /// Shared screen state: the in-process order list read by the checks below, the
        /// StartingCheckFlg and EndingCheckFlg flags, and ServiceLevel, which password checks
        /// update and StartSettngModuleRequest sends on.
        /// </summary>
        private OprationScreenValue m_opeScrnVal = null;
        /// <summary>
        /// Running state passed in at construction and never refreshed here; only the
        /// starting-check path reads it, while the ending-check path asks
        /// m_proOpeFrm.IsAllStopped() at click time instead.
        /// </summary>
        private bool m_StartStopFlg = false;
        /// <summary>
        /// Owning operation form; used to stop its threads after the starting check, to ask whether
        /// all is stopped, and to change its title after an F9 password check.
        /// </summary>
        private proOperationFrm m_proOpeFrm = null;
        /// <summary>
        /// Eleven buttons indexed by their designer Tag (0 to 10). Load fills it, and both the
        /// Enter/Leave handlers and the enumFUNC_BTN_ORDER lookups index into it, so each button's
        /// Tag and its slot here must stay the same.
        /// </summary>
        private Button[] m_funcBtnTbl = new Button[11];
        /// <summary>
        /// Set by F1 as a one-key prefix: the next F2 or F9 acts only when it is true, and any
        /// handled key other than F1 clears it.
        /// </summary>
        private bool m_F1KeyPush = false;
        #endregion

        #region Dll
        /// <summary>
        /// Native password check: it takes a password name, a folder and the language text, returns
        /// a status code and writes the granted level through ServiceLevel. Callers here accept 0
        /// or 2 for OWNER; for SERVICE they treat 0 as success and 3 as leaving the level
        /// unchanged.
        /// </summary>
        [DllImport("talmevexCore280.dll", EntryPoint = "talmevexCore2_CheckPass")]
        private extern static Int32 talmevexCore2_CheckPass(
            string PassName,
            string FolderName,
            ref Int32 ServiceLevel,
            string LocalName
            );

        /// <summary>
        /// Native password delete with the same name, folder and language arguments; the F1+F2 key
        /// path ignores its return value.
        /// </summary>
        [DllImport("talmevexCore280.dll", EntryPoint = "talmevexCore2_DeletePass")]
        private extern static Int32 talmevexCore2_DeletePass(
            string PassName,
            string FolderName,
            string LocalName
            );
        #endregion
        /// <summary>
        /// Only builds the controls; all member references stay null and the end-check timer stays
        /// off.
        /// </summary>
        public frmFunction()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Main constructor: stores the queue, the shared screen state, the running flag and the
        /// owning form, then turns on the end-check timer so the dialog can close itself when told
        /// to.
        /// </summary>
        public frmFunction(ManageQueueBuffer QueueBuffe, OprationScreenValue opeScrnVal, bool StartStopFlg, proOperationFrm proOpeFrm)
        {
            CCommonLog.opeLog.LogToMemory(CCommonLog.INT_LOG_LEVEL.DEBUG_1, "[FuncScreen          ]Functionダイアログ コンストラクタ");
            InitializeComponent();
            m_QueueBuffer = QueueBuffe;
            m_opeScrnVal = opeScrnVal;
            m_StartStopFlg = StartStopFlg;
            m_proOpeFrm = proOpeFrm;
            // Enabled only after InitializeComponent has created the timer. The designer sets no
            // Interval, so ticks use the WinForms default of 100 ms, and each tick polls
            // OperationScreen.checkFunctionEndFlg().
            timEndCheckTimer.Enabled = true;
        }
        /// <summary>
        /// Runs once before the form is first shown. It builds the button table, sets localized
        /// captions and fonts, then applies the mode-dependent enabling rules in a fixed order, so
        /// a later rule overrides an earlier one.
        /// </summary>
        private void frmFunction_Load(object sender, EventArgs e)
        {
            // Slot order equals each button's designer Tag; for example btnPrinterSetting has Tag
            // "10" and goes into slot 10. The Enter/Leave handlers rely on this match.
            m_funcBtnTbl[0] = btnStartingCheck;
            m_funcBtnTbl[1] = btnDairySetup;
            m_funcBtnTbl[2] = btnSettingModule;
            m_funcBtnTbl[3] = btnTools;
            m_funcBtnTbl[4] = btnEndingCheck;
            m_funcBtnTbl[5] = btnMail;
            m_funcBtnTbl[6] = btnSystemEnd;
            m_funcBtnTbl[7] = btnClose;
            m_funcBtnTbl[8] = btnVersion;
            m_funcBtnTbl[9] = btnResult;
            m_funcBtnTbl[10] = btnPrinterSetting;

            // Each caption is fetched from CMessageMan by message number, so the text follows the
            // configured language.
            m_funcBtnTbl[0].Text = CMessageMan.getMessage(3002);    //始業点検
            m_funcBtnTbl[1].Text = CMessageMan.getMessage(2042);    //デイリーセットアップ
            m_funcBtnTbl[2].Text = CMessageMan.getMessage(40153);   //管理ツール
            m_funcBtnTbl[3].Text = CMessageMan.getMessage(40694);   //ツール
            m_funcBtnTbl[4].Text = CMessageMan.getMessage(2040);    //終業点検
            m_funcBtnTbl[5].Text = CMessageMan.getMessage(2050);    //メール
            m_funcBtnTbl[6].Text = CMessageMan.getMessage(3123);    //アプリケーションの終了
            m_funcBtnTbl[7].Text = CMessageMan.getMessage(20125);   //閉じる
            m_funcBtnTbl[8].Text = CMessageMan.getMessage(40017);   //バージョン表示
            m_funcBtnTbl[9].Text = CMessageMan.getMessage(41401);   //処理結果情報
            m_funcBtnTbl[10].Text = CMessageMan.getMessage(40260);  //プリンター設定

            //Title
            this.Text = CMessageMan.getMessage(2736);

            //ミニラボの場合、デイリー設定ボタンをグレーアウトする処理
            if (CRegAcc.System == SYSTEM_MODE.eSystem_MINI_LAB)
            {
                // ミニラボの場合はデイリー設定を無効にする
                m_funcBtnTbl[(int)enumFUNC_BTN_ORDER.DAIRY_SETUP].Enabled = false;
            }

            //フォームが半分はみ出して表示されてしまうので、フォームサイズを変更
            if (CRegAcc.System == SYSTEM_MODE.eSystem_MINI_LAB)
            {
                // The mail button is hidden and three buttons move up by 47 pixels. Height shrinks
                // by the same 47, so 400 becomes 353, and MinimumSize and MaximumSize are both
                // pinned to the new size so the form cannot be resized back.
                int hei = this.Height - 47;
                int wid = this.Width;
                btnMail.Visible = false;
                btnVersion.Top -= 47;
                btnSystemEnd.Top -= 47;
                btnClose.Top -= 47;
                this.MinimumSize = new Size(wid, hei);
                this.MaximumSize = new Size(wid, hei);
                this.Height = hei;
            }

            // Message 3000 supplies a font family name. Each button, and then the form, gets a new
            // Font with that family at the form's current font size, so the size is kept and only
            // the family changes.
            string fontName = CMessageMan.getMessage(3000);
            for (int i = 0; i < m_funcBtnTbl.Length; i++)
            {
                m_funcBtnTbl[i].Font = new Font(fontName, this.Font.Size);
            }
            this.Font = new Font(fontName, this.Font.Size);

            //メール機能一時暫定処理着手
            try
            {
                // The mail button's state depends on the SystemDir value under this HKLM key, the
                // same value btnMail_Click reads to locate the mail program.
                string regKey = "SOFTWARE\\Noritsukoki\\Zenrotix-eNET";
                string regValueName = "SystemDir";

                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(regKey);

                // Key absent disables mail; key present with a non-null value enables it; key
                // present but value missing leaves the button as the designer set it.
                if (key != null)
                {
                    string MailPath = (string)key.GetValue(regValueName);
                    key.Close();

                    if (MailPath != null)
                    {
                        m_funcBtnTbl[(int)enumFUNC_BTN_ORDER.MAIL].Enabled = true;
                    }
                }
                else
                {
                    m_funcBtnTbl[(int)enumFUNC_BTN_ORDER.MAIL].Enabled = false;
                }

                //EZSMは始業、デイリーセットアップ使用不可、メール使用可
                if (RunningMode.IsEZSMMode())
                {
                    // This EZSM rule sits inside the try, so if the registry read throws, it is
                    // skipped and the two buttons keep their earlier state.
                    m_funcBtnTbl[(int)enumFUNC_BTN_ORDER.START_CHECK].Enabled = false;
                    m_funcBtnTbl[(int)enumFUNC_BTN_ORDER.DAIRY_SETUP].Enabled = false;
                }
            }
            catch (Exception ex)
            {
                // Failures here are logged with the stack trace and flushed to file; loading then
                // continues with the remaining steps.
                CCommonLog.opeLog.LogToMemory(
                    CCommonLog.INT_LOG_LEVEL.FORCE,
                    "[FuncScreen          ]" + ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
                CCommonLog.opeLog.FileOut();
            }
            //メール機能一時暫定処理着手

            //EZラボの場合始業点検、デイリーセットアップは使用できない
            if (RunningMode.IsEZLabMode())
            {
                // Applied after the try, so in EZ lab mode these two buttons are disabled even
                // when the registry read failed.
                m_funcBtnTbl[(int)enumFUNC_BTN_ORDER.START_CHECK].Enabled = false;
                m_funcBtnTbl[(int)enumFUNC_BTN_ORDER.DAIRY_SETUP].Enabled = false;

            }

            // 管理ツールボタンが裏に隠れる為、常に最前面表示させる
            BringToFront();

        }

        /// ------------------------------------------------------------
        /// <summary>
        ///     btnStartingCheck_Enter の処理 </summary>
        /// <remarks>
        ///     始業点検ボタンにカーソルが入った時の操作
        ///     ボタンを目立たせるように、背景色はシアン
        /// </remarks>
        /// <param name="sender">   : object      : cursor位置のボタン</param>
        /// <param name="e">        : EventArgs   : なし</param>
        /// <returns>
        ///     なし</returns>
        /// ------------------------------------------------------------
        private void btnStartingCheck_Enter(object sender, EventArgs e)
        {
            // Shared by ten of the eleven buttons; printer setting has its own identical pair. The
            // sender's Tag is parsed as an index into m_funcBtnTbl, so for example btnTools, Tag
            // "3", colors slot 3.
            Button obj = (Button)sender;
            try
            {
                int tag = Int32.Parse(obj.Tag.ToString());
                // Cyan marks the focused button; the Leave handler restores the gray.
                m_funcBtnTbl[tag].BackColor = Color.FromArgb(0, 0xff, 0xff);
            }
            catch (Exception ex)
            {
                // A missing or non-numeric Tag, or an index outside 0 to 10, lands here and is
                // only logged; the color stays unchanged.
                CCommonLog.opeLog.LogToMemory(
                    CCommonLog.INT_LOG_LEVEL.FORCE,
                    "[FuncScreen          ]" +
                    "btnStartingCheck_Enter() : " + ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
                CCommonLog.opeLog.FileOut();
            }
        }


        /// ------------------------------------------------------------
        /// <summary>
        ///     btnStartingCheck_Leave の処理 </summary>
        /// <remarks>
        ///     始業点検ボタンにカーソルが外れた時の操作
        ///     色を元に戻す。 Enterのリバース
        /// </remarks>
        /// <param name="sender">   : object      : cursor位置のボタン</param>
        /// <param name="e">        : EventArgs   : なし</param>
        /// <returns>
        ///     なし</returns>
        /// ------------------------------------------------------------
        private void btnStartingCheck_Leave(object sender, EventArgs e)
        {
            Button obj = (Button)sender;
            try
            {
                int tag = Int32.Parse(obj.Tag.ToString());
                // Restores the same RGB 212, 208, 200 gray that the designer gives every button,
                // which undoes the Enter highlight.
                m_funcBtnTbl[tag].BackColor = Color.FromArgb(0xd4, 0xd0, 0xc8);
            }
            catch (Exception ex)
            {
                CCommonLog.opeLog.LogToMemory(
                    CCommonLog.INT_LOG_LEVEL.FORCE,
                    "[FuncScreen          ]" +
                    "btnStartingCheck_Leave() : " + ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
                CCommonLog.opeLog.FileOut();
            }
        }

        /// ------------------------------------------------------------
        /// <summary>
        ///     btnStartingCHeck_Click の処理 </summary>
        /// <remarks>
        ///     始業点検ボタンがクリックされた時の処理
        /// </remarks>
        /// <param name="sender">   : object      : cursor位置のボタン</param>
        /// <param name="e">        : EventArgs   : なし</param>
        /// <returns>
        ///     なし</returns>
        /// ------------------------------------------------------------
        private void btnStartingCHeck_Click(object sender, EventArgs e)
        {
            CCommonLog.opeLog.LogToMemory(
                     CCommonLog.INT_LOG_LEVEL.DEBUG_1,
                     "[FuncScreen          ]Functionダイアログ操作 : 始業点検ボタン押下");
            try
            {
                //タイマー動作停止
                timFront.Enabled = false;
                
                // Scans the in-process orders for one that is both processing and has duplex
                // display entries; the first match stops the scan.
                bool isDuplexPrintingDispInfo = false;
                for (int i = 0; i < m_opeScrnVal.opeScrnData.orderInProcess.Count; i++)
                {
                    if (0 < m_opeScrnVal.opeScrnData.orderInProcess[i].DuplexPrintingDispInfo.Count &&
                       m_opeScrnVal.opeScrnData.orderInProcess[i].OrderProcessing)
                    {
                        // 両面印刷中のオーダが見つかった
                        isDuplexPrintingDispInfo = true;
                        break;
                    }
                }
                // When such an order exists, an error prompt is shown and the UI thread blocks in
                // WaitOne until the semaphore is released elsewhere; the starting check is then
                // abandoned.
                if (true == isDuplexPrintingDispInfo)
                {
                    //  両面印刷中は始業点検画面を表示できないので、表示せずにメッセージを表示にする。
                    CtrlCommon.DispErrorAttention(10022, 0 );
                    
                    //  利用メールボックス：エラー「10022」応答通知
                    commonGlobal.ErrAttn10022Semaphore.WaitOne();
                    return;
                }

                //  マシンが稼動中であれば、始業点検画面を開くと同時に、正常停止する
                if (true == this.m_StartStopFlg)
                {
                    //  停止前の情報取得
                    if (false == ConfirmationInProcessOrderStop())
                    {
                        // A false answer to the confirmation stops nothing and the starting-check
                        // dialog is not opened.
                        return; 
                    }

                    // The flag is cleared before the stop event is queued. The waiting dialog gets
                    // the same screen value and true, and this handler stays blocked in ShowDialog
                    // until that dialog closes.
                    this.m_opeScrnVal.StartingCheckFlg = false;
                    
                    //  イベント「15363」送信メールボックス
                    EventMessage ev3 = new EventMessage();
                    ev3.MessageID = EvtMsg.AFTER_Key_Operation;
                    this.m_QueueBuffer.EnqueueEvent((Object)ev3);
                    frmWaitingDialog diag = new frmWaitingDialog(this.m_opeScrnVal, true);
                    diag.ShowDialog();
                    diag.Dispose();

                }

                // Reached directly when the machine was not running, or after the waiting dialog
                // closes; the starting-check dialog is modal and is disposed right after it
                // closes.
                frmStartingCheck dialog = new frmStartingCheck(m_QueueBuffer, m_opeScrnVal);
                dialog.ShowDialog();
                dialog.Dispose();

                // Only after the starting-check dialog closes is the owning form told to stop all
                // its threads, with true.
                m_proOpeFrm.threadAllStop(true);

            }
            catch (Exception ex)
            {
                // Any exception in the sequence is logged and flushed; steps already done, such as
                // a queued stop event, are not undone.
                CCommonLog.opeLog.LogToMemory(
                    CCommonLog.INT_LOG_LEVEL.FORCE,
                    "[FuncScreen          ]" + ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
                CCommonLog.opeLog.FileOut();
            }
        }

        /// ------------------------------------------------------------
        /// <summary>
        ///     btnDairySetup_Click の処理 </summary>
        /// <remarks>
        ///     デイリーセットアップボタンがクリックされた時の処理
        /// </remarks>
        /// <param name="sender">   : object      : cursor位置のボタン</param>
        /// <param name="e">        : EventArgs   : なし</param>
        /// <returns>
        ///     なし</returns>
        /// ------------------------------------------------------------
        private void btnDairySetup_Click(object sender, EventArgs e)
        {
            CCommonLog.opeLog.LogToMemory(
                     CCommonLog.INT_LOG_LEVEL.DEBUG_1,
                     "[FuncScreen          ]Functionダイアログ操作 : デイリーセットアップボタン押下");
            
            //タイマー動作停止
            timFront.Enabled = false;
            
            // Unlike the other dialogs opened here, this one needs only the shared screen value;
            // it is modal, so this handler returns after it closes.
            frmDailySetup dailysetup = new frmDailySetup(m_opeScrnVal);
            dailysetup.ShowDialog();
            dailysetup.Dispose();
        }

        /// ------------------------------------------------------------
        /// <summary>
        ///     btnSettingModule_Click の処理 </summary>
        /// <remarks>
        ///     管理ツールボタンがクリックされた時の処理
        /// </remarks>
        /// <param name="sender">   : object      : cursor位置のボタン</param>
        /// <param name="e">        : EventArgs   : なし</param>
        /// <returns>
        ///     なし</returns>
        /// ------------------------------------------------------------
        private void btnSettingModule_Click(object sender, EventArgs e)
        {
            CCommonLog.opeLog.LogToMemory(
                    CCommonLog.INT_LOG_LEVEL.DEBUG_1,
                    "[FuncScreen          ]Functionダイアログ操作 : 管理ツールボタン押下");
            
            try
            {
                //タイマー動作停止
                timFront.Enabled = false;

                //管理者権限が無い場合、認証を行う
                // 保守権限以下かを確認
                if (132 > m_opeScrnVal.ServiceLevel)
                {
                    // Only a level below 132 triggers the OWNER password check; at 132 or higher
                    // the request goes straight to StartSettngModuleRequest. The check uses the
                    // backup path as folder and the first configured language text.
                    Int32 ServiceLevel = 0;
                    string VMesage = CCommonConfigXml.configXml.m_FSystem_Settings.m_VMsg_Data[0];
                    string backPath = CRegAcc.getBackupPath();

                    Int32 result = talmevexCore2_CheckPass("OWNER", backPath, ref ServiceLevel, VMesage);

                    // Statuses 0 and 2 count as accepted; any other status returns silently, with
                    // no message and no request sent.
                    if ((0 != result) & (2 != result))
                    {

                        return;
                    }

                    // The level written by the native call is kept in the shared screen value, so
                    // any holder of that value sees it, and the request below for screen "510000 "
                    // (trailing space included) carries it.
                    m_opeScrnVal.ServiceLevel = ServiceLevel;
                }

                //モジュールが存在するかどうかの確認
                StartSettngModuleRequest("510000 ");

            }
            catch (Exception ex)
            {
                CCommonLog.opeLog.LogToMemory(
                    CCommonLog.INT_LOG_LEVEL.FORCE,
                    "[FuncScreen          ]" +
                    "btnSettingModule_Click() : " + ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
                CCommonLog.opeLog.FileOut();

            }
        }    

        /// ------------------------------------------------------------
        /// <summary>
        ///     btnTools_Click の処理 </summary>
        /// <remarks>
        ///     ツールボタンがクリックされた時の処理
        /// </remarks>
        /// <param name="sender">   : object      : cursor位置のボタン</param>
        /// <param name="e">        : EventArgs   : なし</param>
        /// <returns>
        ///     なし</returns>
        /// ------------------------------------------------------------
        private void btnTools_Click(object sender, EventArgs e)
        {
            CCommonLog.opeLog.LogToMemory(
                    CCommonLog.INT_LOG_LEVEL.DEBUG_1,
                    "[FuncScreen          ]Functionダイアログ操作 : ツールボタン押下");

            // No password check here, unlike the management tool and printer buttons; the stored
            // ServiceLevel is sent as it is, with screen "510500 ".
            try
            {
                //タイマー動作停止
                timFront.Enabled = false;

                //モジュールが存在するかどうかの確認
                StartSettngModuleRequest("510500 ");

            }
            catch (Exception ex)
            {
                CCommonLog.opeLog.LogToMemory(
                    CCommonLog.INT_LOG_LEVEL.FORCE,
                    "[FuncScreen          ]" +
                    "btnTools_Click() : " + ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
                CCommonLog.opeLog.FileOut();

            }
        }

        /// ------------------------------------------------------------
        /// <summary>
        ///     btnMail_Click の処理 </summary>
        /// <remarks>
        ///     メールボタンがクリックされた時の処理
        /// </remarks>
        /// <param name="sender">   : object      : cursor位置のボタン</param>
        /// <param name="e">        : EventArgs   : なし</param>
        /// <returns>
        ///     なし</returns>
        /// ------------------------------------------------------------
        private void btnMail_Click(object sender, EventArgs e)
        {
            CCommonLog.opeLog.LogToMemory(
                     CCommonLog.INT_LOG_LEVEL.DEBUG_1,
                     "[FuncScreen          ]Functionダイアログ操作 : メールボタン押下");
            
            try
            {
                //タイマー動作停止
                timFront.Enabled = false;
                
                // レジストリから情報を取得する。
                string regKey = "SOFTWARE\\Noritsukoki\\Zenrotix-eNET";
                string regValueName = "SystemDir";

                // Reads the same SystemDir value that Load used to enable this button; if the key
                // or the value is missing, nothing happens and no message is shown.
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(regKey);

                if (key != null)
                {
                    // キーの値を取得する
                    string MailPath = (string)key.GetValue(regValueName);
                    key.Close();

                    if (MailPath != null)
                    {
                        // The program is expected directly under SystemDir; for example, a
                        // SystemDir of C:\X gives C:\X\Mail_Disp.exe.
                        string execPath = MailPath + "\\Mail_Disp.exe";
                        string Language = CCommonConfigXml.configXml.m_FSystem_Settings.m_VMsg_Data[0];

                        // Language is the only argument passed. It is upper-cased, then anything
                        // other than JAPANESE becomes ENGLISH: "japanese" gives "JAPANESE" and
                        // "German" gives "ENGLISH".
                        Language = Language.ToUpper();

                        if (Language != "JAPANESE")
                        {
                            Language = "ENGLISH";
                        }

                        // exe起動
                        if (m_mailProcess == null || (m_mailProcess.Id != 0 && m_mailProcess.HasExited))
                        {
                            // Started only when no process is tracked or the tracked one has
                            // exited, so repeated clicks while the viewer runs start nothing new.
                            m_mailProcess = Process.Start(execPath, Language);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CCommonLog.opeLog.LogToMemory(
                                CCommonLog.INT_LOG_LEVEL.FORCE,
                                "[FuncScreen          ]" + ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
                CCommonLog.opeLog.FileOut();
            }
        }

        /// ------------------------------------------------------------
        /// <summary>
        ///     btnEndingCheck_Click の処理 </summary>
        /// <remarks>
        ///     終業点検ボタンがクリックされた時の処理
        /// </remarks>
        /// <param name="sender">   : object      : cursor位置のボタン</param>
        /// <param name="e">        : EventArgs   : なし</param>
        /// <returns>
        ///     なし</returns>
        /// ------------------------------------------------------------
        private void btnEndingCheck_Click(object sender, EventArgs e)
        {
            CCommonLog.opeLog.LogToMemory(
                     CCommonLog.INT_LOG_LEVEL.DEBUG_1,
                     "[FuncScreen          ]Functionダイアログ操作 : 終業点検ボタン押下");

            //タイマー動作停止
            timFront.Enabled = false;

            // 予約オーダが存在する場合は終業点検をできなくする
            if (IsThereReservedOrder() == true)
            {
                //「1982」を表示
                CtrlCommon.DispErrorAttention(1982 , 1);
                CCommonLog.opeLog.LogToMemory(
                            CCommonLog.INT_LOG_LEVEL.DEBUG_1,
                            "[FuncScreen          ]予約オーダーが残っているため終了キャンセル");
                return;
            }
            
            // Same rule as in btnStartingCHeck_Click: an order that is processing and has duplex
            // entries blocks the ending check. Here this scan and the reserved-order check above
            // both run before the try block.
            bool isDuplexPrintingDispInfo = false;
            for (int i = 0; i < m_opeScrnVal.opeScrnData.orderInProcess.Count; i++)
            {
                if (0 < m_opeScrnVal.opeScrnData.orderInProcess[i].DuplexPrintingDispInfo.Count &&
                    m_opeScrnVal.opeScrnData.orderInProcess[i].OrderProcessing)
                {
                    // 両面印刷中のオーダが見つかった
                    isDuplexPrintingDispInfo = true;
                    break;
                }
            }
            if (true == isDuplexPrintingDispInfo)
            {
                //  両面印刷中は終業点検画面を表示できないので、表示せずにメッセージを表示にする。
                CtrlCommon.DispErrorAttention(10022, 0);

                //  利用メールボックス：エラー「10022」応答通知
                commonGlobal.ErrAttn10022Semaphore.WaitOne();
                return;
            }

            try
            {
                //  マシンが稼動中であれば、許可を得て正常停止する
                if (m_proOpeFrm.IsAllStopped() == false)
                {
                    // The running state is asked from the owning form at click time rather than
                    // taken from m_StartStopFlg; a declined confirmation returns without stopping.
                    if (!ConfirmationInProcessOrderStop())
                    {
                        return;
                    }
                    // Mirrors the starting-check path, but clears EndingCheckFlg, sends
                    // AFTER_Key_Operation_OnEvent instead of AFTER_Key_Operation, and opens the
                    // waiting dialog with false.
                    this.m_opeScrnVal.EndingCheckFlg = false;

                    //  イベント「15362」送信メールボックス
                    EventMessage ev3 = new EventMessage();
                    ev3.MessageID = EvtMsg.AFTER_Key_Operation_OnEvent;
                    this.m_QueueBuffer.EnqueueEvent((Object)ev3);

                    frmWaitingDialog diag = new frmWaitingDialog(this.m_opeScrnVal, false);
                    diag.ShowDialog();
                    diag.Dispose();
                }

                // Checked after any stop has completed. If update archives are waiting,
                // WGPOS_RemotelyVerUp has already queued the shutdown request, so this menu closes
                // and the ending-check dialog is skipped.
                if (WGPOS_RemotelyVerUp() == true)
                {
                    //画面を閉じる
                    Close();
                }
                else
                {
                    frmEndingCheck dialog = new frmEndingCheck(m_QueueBuffer, m_opeScrnVal, m_proOpeFrm);
                    dialog.ShowDialog();
                    dialog.Dispose();
                }
            }
            catch (Exception ex)
            {
                CCommonLog.opeLog.LogToMemory(
                    CCommonLog.INT_LOG_LEVEL.FORCE,
                    "[FuncScreen          ]" + ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
            }
        }

        /// ------------------------------------------------------------
        /// <summary>
        ///     WGPOS_RemotelyVerUp の処理 </summary>
        /// <remarks>
        ///     Updatesリモートアップデートを行う
        /// </remarks>
        /// <returns>
        ///     true    : リモートアップデートあり</returns>
        /// ------------------------------------------------------------
        private bool WGPOS_RemotelyVerUp()
        {
            // Returns true when at least one file matching Updates*.lzh exists in the fixed update
            // folder; a missing folder or an I/O exception leaves it false.
            bool ret = false;

            try
            {
                // リモートアップデート
                if (Directory.Exists(@"c:\NkData\Updates"))
                {
                    //指定したフォルダ内のアーカイブファイルー覧
                    string[] bfnArry = Directory.GetFiles(@"c:\NkData\Updates", "Updates*.lzh");
                    if (bfnArry.Length >= 1)
                    {
                        ret = true;
                    }
                }
            }
            catch (Exception ex)
            {
                CCommonLog.opeLog.LogToMemory(
                    CCommonLog.INT_LOG_LEVEL.FORCE,
                    "[FuncScreen          ]" + ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
            }

            // Only when updates are present: the prompt is shown, the UI thread waits for its
            // semaphore, then a shutdown request is queued with normal completion, remote-update
            // end mode and Defrag 0. No answer value is read after WaitOne, so the request is
            // queued whatever the answer was.
            if (ret == true)
            {
                CtrlCommon.DispErrorAttention(1993, 0);
                
                //  利用メールボックス：エラー「1993」応答通知
                commonGlobal.ErrAttn1993Semaphore.WaitOne();

                //  MachineCtrlmanのシャットダウンを依頼するイベントMsgを送信する。
                EventMessageResult ev = new EventMessageResult();
                ev.MessageID = EvtMsg.RESULT_Request_of_Shutdown;
                ev.Result = (uint)EvtRes.RESULT_Result_Normal_Completion;
                ev.End_Mode = (uint)EvtEndMode.Endmode_Remote_VerUp;
                ev.Defrag = 0;
                m_QueueBuffer.EnqueueEvent((Object)ev);
            }
            return ret;
        }

        /// ------------------------------------------------------------
        /// <summary>
        ///     btnSystemEnd_Click の処理 </summary>
        /// <remarks>
        ///     アプリケーの終了ボタンがクリックされた時の処理
        /// </remarks>
        /// <param name="sender">   : object      : cursor位置のボタン</param>
        /// <param name="e">        : EventArgs   : なし</param>
        /// <returns>
        ///     なし</returns>
        /// ------------------------------------------------------------
        private void btnSystemEnd_Click(object sender, EventArgs e)
        {
            CCommonLog.opeLog.LogToMemory(
                     CCommonLog.INT_LOG_LEVEL.DEBUG_1,
                     "[FuncScreen          ]Functionダイアログ操作 : アプリケーションの終了ボタン押下");

            //タイマー動作停止
            timFront.Enabled = false;

            //  予約オーダが存在する場合はアプリ終了出来なくする
            if (IsThereReservedOrder() == true)
            {
                //「1982」を表示
                CtrlCommon.DispErrorAttention(1982, 1);
                CCommonLog.opeLog.LogToMemory(
                            CCommonLog.INT_LOG_LEVEL.DEBUG_1,
                            "予約オーダーが残っているため終了キャンセル");
                return;
            }

            // Reserved orders block this the same way as the ending check. Otherwise only the F15
            // key event is queued; this handler does not close the form itself, and closing can
            // come from timEndCheckTimer once checkFunctionEndFlg() reports true.
            EventMessage ev5 = new EventMessage();
            ev5.MessageID = EvtMsg.AFTER_Key_Operation_F15;
            m_QueueBuffer.EnqueueEvent((Object)ev5);

        }

        /// ------------------------------------------------------------
        /// <summary>
        ///     btnClose_Click の処理 </summary>
        /// <remarks>
        ///     閉じるボタンがクリックされた時の処理
        /// </remarks>
        /// <param name="sender">   : object      : cursor位置のボタン</param>
        /// <param name="e">        : EventArgs   : なし</param>
        /// <returns>
        ///     なし</returns>
        /// ------------------------------------------------------------
        private void btnClose_Click(object sender, EventArgs e)
        {
            // Only logs. The designer gives this button DialogResult.Cancel, and a click on such a
            // button sets the form's DialogResult, which ends a ShowDialog call on this form.
            CCommonLog.opeLog.LogToMemory(
                     CCommonLog.INT_LOG_LEVEL.DEBUG_1,
                     "[FuncScreen          ]Functionダイアログ操作 : 閉じるボタン押下");

        }


        /// ------------------------------------------------------------
        /// <summary>
        ///     timEndCheckTimer_Tick の処理 </summary>
        /// <remarks>
        ///     終了フラグON時画面を閉じる
        /// </remarks>
        /// <param name="sender">   : object      :なし</param>
        /// <param name="e">        : EventArgs   : なし</param>
        /// <returns>
        ///     なし</returns>
        /// ------------------------------------------------------------
        private void timEndCheckTimer_Tick(object sender, EventArgs e)
        {
            // 終了指定時は終わる
            if (OperationScreen.checkFunctionEndFlg())
            {
                // Polled by the timer started in the constructor; once the shared end flag is set,
                // the menu closes without any user action.
                this.Close();
            }
        }

        /// ------------------------------------------------------------
        /// <summary>
        ///     ProcessCmdKey の処理 </summary>
        /// <remarks>
        ///     キー入力に対応する処理
        /// </remarks>
        /// <param name="msg">      : Message     : キー入力情報</param>
        /// <param name="keyData">  : Keys        : どのキーを押したか</param>
        /// <returns>
        ///     なし</returns>
        /// ------------------------------------------------------------
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // F2 が カレントユーザーパスワード等の削除
            if (msg.Msg == 256 || msg.Msg == 260)
            {
                // Only WM_KEYDOWN (256) and WM_SYSKEYDOWN (260) reach the switch. F1 arms the
                // prefix, and any other key clears it after its own action.
                switch (keyData)
                {
                    case Keys.F1:
                        {
                            // A toggle rather than a plain set, so pressing F1 twice clears the
                            // prefix again.
                            m_F1KeyPush = !m_F1KeyPush;
                            break;
                        }
                    case Keys.F2:
                        {
                            if (m_F1KeyPush)
                            {
                                // With the prefix armed, F2 deletes the OWNER password stored
                                // under the backup path; the status is ignored and nothing is
                                // shown.
                                string VMesage = CCommonConfigXml.configXml.m_FSystem_Settings.m_VMsg_Data[0];
                                string backPath = CRegAcc.getBackupPath();
                                talmevexCore2_DeletePass("OWNER", backPath, VMesage);
                            }
                            m_F1KeyPush = false; 
                            break;
                        }
                    case Keys.F9:
                        {
                            if (m_F1KeyPush)
                            {
                                // With the prefix armed, F9 checks the SERVICE password, passing
                                // null as the folder.
                                Int32 ServiceLevel = 0;
                                string VMesage = CCommonConfigXml.configXml.m_FSystem_Settings.m_VMsg_Data[0];
                                Int32 result = talmevexCore2_CheckPass("SERVICE", null, ref ServiceLevel, VMesage);
                                // Status 0 takes the granted level, 3 keeps the current level, and
                                // any other status sets 129, which maps to 0 below. For example,
                                // status 1 gives ServiceLevel 129 and event level 0.
                                switch (result)
                                {
                                    case 0: // 正常終了
                                        {
                                            m_opeScrnVal.ServiceLevel = ServiceLevel;
                                            break;
                                        }
                                    case 3: //パスワードの有効期限
                                        break;
                                    default:
                                        {
                                            m_opeScrnVal.ServiceLevel = 129;
                                            break;
                                        }
                                }

                                // The stored level is sent whatever the status was, including when
                                // status 3 left it unchanged.
                                EventMessagePassword ev = new EventMessagePassword();
                                ev.MessageID = EvtMsg.PASSWORD_INFORMATION_NOTICE;
                                // Maps the stored level to the event level: 132 to 1, 134 to 2,
                                // 136 to 3, and 128, 130 or any other value to 0. The raw level
                                // also goes into PasswordLevelMainte.
                                switch (m_opeScrnVal.ServiceLevel)
                                {
                                    case 128:
                                        {
                                            ev.ServiceLevel = 0;
                                            break;
                                        }
                                    case 130:
                                        {
                                            ev.ServiceLevel = 0;
                                            break;
                                        }
                                    case 132:
                                        {
                                            ev.ServiceLevel = 1;
                                            break;
                                        }
                                    case 134:
                                        {
                                            ev.ServiceLevel = 2;
                                            break;
                                        }
                                    case 136:
                                        {
                                            ev.ServiceLevel = 3;
                                            break;
                                        }
                                    default:
                                        {
                                            ev.ServiceLevel = 0;
                                            break;

                                        }
                                }
                                ev.PasswordLevelMainte = m_opeScrnVal.ServiceLevel;
                                m_QueueBuffer.EnqueueEvent((Object)ev);

                                // The owning form's title gains [SP] for 132 or 134 and [PP] for
                                // 136; other levels get the plain title, which also removes a
                                // suffix set earlier.
                                switch (m_opeScrnVal.ServiceLevel)
                                {
                                    case 132:
                                    case 134:
                                        {
                                            m_proOpeFrm.Text = "M5001 " + CMessageMan.getMessage(40553) + "[SP]"; //M5001 自動現像機
                                            break;
                                        }
                                    case 136:
                                        {
                                            m_proOpeFrm.Text = "M5001 " + CMessageMan.getMessage(40553) + "[PP]";
                                            break;
                                        }
                                    default:
                                        {
                                            m_proOpeFrm.Text = "M5001 " + CMessageMan.getMessage(40553); //M5001 自動現像機
                                            break;
                                        }
                                }


                            }
                            m_F1KeyPush = false;
                            break;
                        }
                    case Keys.F12:
                        {
                            CCommonLog.opeLog.LogToMemory(CCommonLog.INT_LOG_LEVEL.DEBUG_1,
                                "[FuncScreen          ]Functionダイアログ操作 : F12キー押下");
                            // ドアが開いているときはフォーカスが取れないので、直接とじる
                            m_F1KeyPush = false;
                            // Calling Close() on a form shown with ShowDialog ends it with
                            // DialogResult.Cancel.
                            this.Close();
                            break;
                        }
                    default:
                        {
                            m_F1KeyPush = false;
                            break;
                        }
                }
            }

            // The base call runs for every key, so keys handled above, F12 included, are still
            // passed on, and this method returns whatever the base reports.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// ------------------------------------------------------------
        /// <summary>
        ///     btnVersion_Click の処理 </summary>
        /// <remarks>
        ///     バージョン表示ボタンがクリックされた時の処理
        /// </remarks>
        /// <param name="sender">   : object      : cursor位置のボタン</param>
        /// <param name="e">        : EventArgs   : なし</param>
        /// <returns>
        ///     なし</returns>
        /// ------------------------------------------------------------
        private void btnVersion_Click(object sender, EventArgs e)
        {
            CCommonLog.opeLog.LogToMemory(
                     CCommonLog.INT_LOG_LEVEL.DEBUG_1,
                     "[FuncScreen          ]Functionダイアログ操作 : バージョン表示ボタン押下");
            
            //タイマー動作停止
            timFront.Enabled = false;
            
            // The splash form is reused as a version window by passing true; ShowDialog(this)
            // makes this form its owner.
            frmSplashScreen dialog = new frmSplashScreen(true);

            // 呼び出し元の画面の中央に表示する
            dialog.ShowDialog(this);
            dialog.Dispose();
        }

        /// <summary>
        /// タイマ発生時に最前面に表示する
        /// </summary>
        private void timFront_Tick(object sender, EventArgs e)
        {
            // Setting TopMost to true and then false raises the window above others once without
            // leaving it always on top. The timer disables itself, so this runs once per enable.
            TopMost = true;
            TopMost = false;
            timFront.Enabled = false;
        }

        /// <summary>
        /// Shownイベント 
        /// 最初のFunctionダイアログ表示時は最前面に表示させる
        /// </summary>
        private void frmFunction_Shown(object sender, EventArgs e)
        {
            // The form is raised once when first shown, then again by timFront after its 1000 ms
            // interval. Every button handler except Close disables timFront first, so an early
            // click prevents the second raise.
            TopMost = true;
            TopMost = false;

            //約1秒後に再度最前面に表示する
            timFront.Enabled = true;
        }

        /// ------------------------------------------------------------
        /// <summary>
        ///     btnResult_Click の処理 </summary>
        /// <remarks>
        ///     処理結果ボタンがクリックされた時の処理
        /// </remarks>
        /// <param name="sender">   : object      : cursor位置のボタン</param>
        /// <param name="e">        : EventArgs   : なし</param>
        /// <returns>
        ///     なし</returns>
        /// ------------------------------------------------------------
        private void btnResult_Click(object sender, EventArgs e)
        {
            CCommonLog.opeLog.LogToMemory(
                     CCommonLog.INT_LOG_LEVEL.DEBUG_1,
                     "[FuncScreen          ]Functionダイアログ操作 : 処理結果情報ボタン押下");
            try
            {
                //タイマー動作停止
                timFront.Enabled = false;

                // Same path as the tools button: no password check, and screen "512900 " is
                // requested with the stored level.
                StartSettngModuleRequest("512900 ");
            }
            catch (Exception ex)
            {
                CCommonLog.opeLog.LogToMemory(
                    CCommonLog.INT_LOG_LEVEL.FORCE,
                    "[FuncScreen          ]" +
                    "btnResult_Click() : " + ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
                CCommonLog.opeLog.FileOut();

            }
        }

        /// ------------------------------------------------------------
        /// <summary>
        ///     終業点検可否確認処理（機能呼び出し）</summary>
        /// <remarks>
        ///     予約オーダが存在するかどうかを確認する。
        /// </remarks>
        /// <returns>
        ///     true    : 予約オーダが存在する
        ///     false   : 予約オーダが存在しない</returns>
        /// ------------------------------------------------------------
        private bool IsThereReservedOrder()
        {
            bool returnValue = false;   //返り値

            // Walks the order list from last to first and stops at the first order whose
            // RESERVE.dispFlag is set; an empty list gives false, and the walk order does not
            // change the result.
            for (int i = m_opeScrnVal.opeScrnData.orderInProcess.Count; i > 0; i--)
            {
                // 予約中に設定されていたら存在すると見なす
                if (m_opeScrnVal.opeScrnData.orderInProcess[i - 1].RESERVE.dispFlag == true)
                {
                    returnValue = true;
                    break;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Returns true when stopping may proceed. An empty order list, or no order in
        /// OPEORDER_PROC status, gives true with no prompt; otherwise prompt 10007 is shown and its
        /// answer is returned.
        /// </summary>
        private bool ConfirmationInProcessOrderStop()
        {
            //処理結果
            bool resultFunction = true;

            if (0 < m_opeScrnVal.opeScrnData.orderInProcess.Count)
            {
                //  処理中表示
                bool procDispTermEnd = false;

                // The shared screen value is locked only while the statuses are scanned; the
                // prompt and its blocking WaitOne come after the lock is released, so other users
                // of the lock are not held while the operator answers.
                lock (m_opeScrnVal)
                {
                    try
                    {
                        for (int ii = 0; ii < m_opeScrnVal.opeScrnData.orderInProcess.Count; ii++)
                        {
                            eOpeScreenOrderStatus procStatus
                                = m_opeScrnVal.opeScrnData.orderInProcess[ii].status_Proc;

                            // The scan does not stop at the first match; any single processing
                            // order is enough to require the prompt.
                            if (eOpeScreenOrderStatus.OPEORDER_PROC == procStatus)
                            {
                                //  処理中表示あり
                                procDispTermEnd = true;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // If the scan throws, the flag keeps whatever it had reached, so the
                        // prompt appears only if a processing order was seen before the exception.
                        CCommonLog.opeLog.LogToMemory(
                            CCommonLog.INT_LOG_LEVEL.FORCE,
                            "[FuncScreen          ]" +
                            "ConfirmationInProcessOrderStop() : " + ex.Message + " : " +  ex.GetType().ToString());
                        CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
                    }
                }

                //処理中オーダ表示の場合、確認を取る
                if (procDispTermEnd)
                {
                    // 「10007」表示
                    CtrlCommon.DispErrorAttention(10007, 0);

                    //利用メールボックス：エラー「10007」応答通知
                    commonGlobal.ErrAttn10007Semaphore.WaitOne();

                    // The answer is whatever commonGlobal.ErrAttn10007SemaphoreResult holds once
                    // WaitOne returns.
                    resultFunction = commonGlobal.ErrAttn10007SemaphoreResult; 
                }
            }

            return resultFunction;
        }

        /// ------------------------------------------------------------
        /// <summary>
        ///     モジュール情報要求処理 </summary>
        /// <remarks>
        ///     管理ツール、ツール、処理結果情報、プリンター設定の
        ///     モジュール情報要求処理
        /// </remarks>
        /// <param name="screenNo">   : string   :画面番号 </param>
        /// <returns>
        ///     なし</returns>
        /// ------------------------------------------------------------
        private void StartSettngModuleRequest(string screenNo)
        {
            // 管理ツール起動
            string path = CRegAcc.getExeName(eRegAcc_MODULE.BrilanixLinkerExe);

            // Called by the management tool, tools, result and printer buttons, with screenNo
            // passed through unchanged, trailing space included. If the linker executable named in
            // the registry is missing, an error is shown and nothing is queued.
            if (!File.Exists(path))
            {
                CCommonLog.opeLog.LogToMemory(CCommonLog.INT_LOG_LEVEL.FORCE, "Not Found" + path);
                CCommonLog.opeLog.FileOut();

                // A new named semaphore, with initial count 0 and maximum 10, is stored in slot 4
                // on each call. Prompt 15012 with index 4 is then shown, and the UI thread waits
                // on the semaphore until it is released.
                commonGlobal.ErrAttn15012Semaphore[4] = new Semaphore(0, 10, "ErrAttn15012Semaphore_4");
                CtrlCommon.DispErrorAttention(15012, 4);
                commonGlobal.ErrAttn15012Semaphore[4].WaitOne();

                return;
            }

            // When the executable exists, the only action is to queue an event carrying the
            // current ServiceLevel and the screen number; this method starts no process itself.
            EventMessagePassword pass = new EventMessagePassword();
            pass.MessageID = EvtMsg.PASSWORD_INFORMATION_NOTICE_MANAGETOOL;
            pass.ServiceLevel = m_opeScrnVal.ServiceLevel;
            pass.screenNo = screenNo;
            m_QueueBuffer.EnqueueEvent(pass);
        }

        /// ------------------------------------------------------------
        /// <summary>
        ///     btnPrinterSetting_Click </summary>
        /// <remarks>
        ///     プリンターボタンがクリックされた時の処理
        /// </remarks>
        /// <param name="sender">   : object      : cursor位置のボタン</param>
        /// <param name="e">        : EventArgs   : なし</param>
        /// <returns>
        ///     なし</returns>
        /// ------------------------------------------------------------
        private void btnPrinterSetting_Click(object sender, EventArgs e)
        {
            CCommonLog.opeLog.LogToMemory(
                    CCommonLog.INT_LOG_LEVEL.DEBUG_1,
                    "[FuncScreen          ]Functionダイアログ操作 : プリンター設定ボタン押下");

            try
            {
                //タイマー動作停止
                timFront.Enabled = false;

                //管理者権限が無い場合、認証を行う
                // 保守権限以下かを確認
                if (132 > m_opeScrnVal.ServiceLevel)
                {
                    // Same OWNER password rule as the management tool button: below 132 a check is
                    // required, statuses 0 and 2 pass, and any other status returns silently.
                    Int32 ServiceLevel = 0;
                    string VMesage = CCommonConfigXml.configXml.m_FSystem_Settings.m_VMsg_Data[0];
                    string backPath = CRegAcc.getBackupPath();

                    Int32 result = talmevexCore2_CheckPass("OWNER", backPath, ref ServiceLevel, VMesage);

                    if ((0 != result) & (2 != result))
                    {

                        return;
                    }

                    // Stored before the request for screen "511400 ", so the request carries the
                    // new level.
                    m_opeScrnVal.ServiceLevel = ServiceLevel;
                }

                //モジュールが存在するかどうかの確認
                StartSettngModuleRequest("511400 ");

            }
            catch (Exception ex)
            {
                CCommonLog.opeLog.LogToMemory(
                    CCommonLog.INT_LOG_LEVEL.FORCE,
                    "[FuncScreen          ]" +
                    "btnSettingModule_Click() : " + ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
                CCommonLog.opeLog.FileOut();

            }
        }

        /// ------------------------------------------------------------
        /// <summary>
        ///     btnPrinterSetting_Enter </summary>
        /// <remarks>
        ///     プリンター設定ボタンにカーソルが入った時の操作
        ///     ボタンを目立たせるように、背景色はシアン
        /// </remarks>
        /// <param name="sender">   : object      : cursor位置のボタン</param>
        /// <param name="e">        : EventArgs   : なし</param>
        /// <returns>
        ///     なし</returns>
        /// ------------------------------------------------------------
        private void btnPrinterSetting_Enter(object sender, EventArgs e)
        {
            // Identical to the shared Enter handler, but wired only to btnPrinterSetting, whose
            // Tag "10" selects slot 10 of m_funcBtnTbl.
            Button obj = (Button)sender;
            try
            {
                int tag = Int32.Parse(obj.Tag.ToString());
                m_funcBtnTbl[tag].BackColor = Color.FromArgb(0, 0xff, 0xff);
            }
            catch (Exception ex)
            {
                CCommonLog.opeLog.LogToMemory(
                    CCommonLog.INT_LOG_LEVEL.FORCE,
                    "[FuncScreen          ]" +
                    "btnPrinterSetting_Enter() : " + ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
                CCommonLog.opeLog.FileOut();
            }
        }

        /// ------------------------------------------------------------
        /// <summary>
        ///     btnPrinterSetting_Leave </summary>
        /// <remarks>
        ///     プリンター設定ボタンにカーソルが外れた時の操作
        ///     色を元に戻す。 Enterのリバース
        /// </remarks>
        /// <param name="sender">   : object      : cursor位置のボタン</param>
        /// <param name="e">        : EventArgs   : なし</param>
        /// <returns>
        ///     なし</returns>
        /// ------------------------------------------------------------
        private void btnPrinterSetting_Leave(object sender, EventArgs e)
        {
            // Restores the designer gray on slot 10; a bad Tag is logged and ignored, as in the
            // shared Leave handler.
            Button obj = (Button)sender;
            try
            {
                int tag = Int32.Parse(obj.Tag.ToString());
                m_funcBtnTbl[tag].BackColor = Color.FromArgb(0xd4, 0xd0, 0xc8);
            }
            catch (Exception ex)
            {
                CCommonLog.opeLog.LogToMemory(
                    CCommonLog.INT_LOG_LEVEL.FORCE,
                    "[FuncScreen          ]" +
                    "btnPrinterSetting_Leave() : " + ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
                CCommonLog.opeLog.FileOut();
            }
        }

    }

    
}
