/*
 * Lets the operator pick printers, starts each picked printer's maintenance application, and keeps
 * this dialog open until all those processes have exited. Load puts the designer controls into
 * three tables where index i is slot i: the selection button, the output-state label and the
 * starting-state label. It also sets localized text and fills one slot per printer. Execute starts
 * a process for each checked slot and then starts the one-second timer. Each tick refreshes the
 * printer status and closes the form once every started process has exited. The execute, cancel,
 * timer and activation handlers share the per-slot process list m_mainteApp.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

using ZENROTIX.Controller.Common;

// frmDailySetup:
//      プリンター選択/デイリーセットアップ 実行/デイリーセットアップ 中止ダイアログ

namespace ZENROTIX.Controller.OperationScreen
{
    public partial class frmDailySetup : System.Windows.Forms.Form
    {
        #region メンバ

        /// <summary>
        /// Load, execute and the status update read the printer list and ServiceLevel from here, so
        /// it must be set before the form loads; only the one-argument constructor sets it.
        /// </summary>
        OprationScreenValue m_opeScrnVal;   // メンテナンス情報
        /// <summary>
        /// Holds the eight selection buttons in slot order 0 to 7. It is empty until Load fills it,
        /// so the handlers that index it rely on Load having run.
        /// </summary>
        private System.Collections.Generic.List<System.Windows.Forms.RadioButton> m_btnOutputTbl = new System.Collections.Generic.List<System.Windows.Forms.RadioButton>();   // プリンター選択ボタンリスト
        /// <summary>
        /// Slot i maps to lbl0i; UpdateStartingCheckScreen and WriteOutputDeviceInfoText write the
        /// printer status here.
        /// </summary>
        private Label[] m_lblOutputState = new Label[8];        // 出力機器エリア - 状態
        /// <summary>
        /// Slot i maps to lbl1i; it shows whether the slot is not yet output, manual, or finished.
        /// </summary>
        private Label[] m_lblStartingState = new Label[8];      // 出力機器エリア - 起動状態

        /// <summary>
        /// Holds one entry per printer, in slot order. An entry is null until bootMainteApp starts
        /// a process for that checked slot, and it stays null if the start fails. Every loop over
        /// the list skips null entries.
        /// </summary>
        private System.Collections.Generic.List<System.Diagnostics.Process> m_mainteApp = new System.Collections.Generic.List<System.Diagnostics.Process>();  // メンテアプリ接続用

        /// <summary>
        /// Set to true by execute. From then on, cancel closes the running applications and each
        /// timer tick checks whether they have exited.
        /// </summary>
        private Boolean m_CancelMode;       // 中止モード
        #endregion

        #region コンストラクタ
        /// <summary>
        /// Leaves m_opeScrnVal unset.
        /// </summary>
        public frmDailySetup()
        {
            InitializeComponent();
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="opeScrnVal">オンライン情報</param>
        public frmDailySetup(OprationScreenValue opeScrnVal)
        {
            CCommonLog.opeLog.LogToMemory(3, "[DairySetup          ]" + "デイリーセットアップダイアログ" + "　" + "コンストラクタ");

            InitializeComponent();
            // The log entry and InitializeComponent above run before this assignment; Load is the
            // first code that reads the value.
            m_opeScrnVal = opeScrnVal;
        }
        #endregion

        #region フォームイベント
        /// <summary>
        /// ロードイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmDailySetup_Load(object sender, EventArgs e)
        {
            // Binds the designer controls into the index-aligned tables; the rest of the class
            // addresses slots only through these tables.
            m_btnOutputTbl.Add(this.btnOutput0);
            m_btnOutputTbl.Add(this.btnOutput1);
            m_btnOutputTbl.Add(this.btnOutput2);
            m_btnOutputTbl.Add(this.btnOutput3);
            m_btnOutputTbl.Add(this.btnOutput4);
            m_btnOutputTbl.Add(this.btnOutput5);
            m_btnOutputTbl.Add(this.btnOutput6);
            m_btnOutputTbl.Add(this.btnOutput7);
            m_lblOutputState[0] = this.lbl00;
            m_lblOutputState[1] = this.lbl01;
            m_lblOutputState[2] = this.lbl02;
            m_lblOutputState[3] = this.lbl03;
            m_lblOutputState[4] = this.lbl04;
            m_lblOutputState[5] = this.lbl05;
            m_lblOutputState[6] = this.lbl06;
            m_lblOutputState[7] = this.lbl07;
            m_lblStartingState[0] = this.lbl10;
            m_lblStartingState[1] = this.lbl11;
            m_lblStartingState[2] = this.lbl12;
            m_lblStartingState[3] = this.lbl13;
            m_lblStartingState[4] = this.lbl14;
            m_lblStartingState[5] = this.lbl15;
            m_lblStartingState[6] = this.lbl16;
            m_lblStartingState[7] = this.lbl17;
            // Takes the font family from message 3000 and keeps the designer size of 12 pt, then
            // gives the same font to each control below.
            this.Font = new Font(CMessageMan.getMessage(3000), this.Font.Size);
            this.label1.Font = this.Font;
            this.label2.Font = this.Font;
            // m_btnOutputTbl.Count is 8 here, which matches the length of both label arrays.
            for (Int32 i = 0; i < m_btnOutputTbl.Count; ++i)
            {
                this.m_btnOutputTbl[i].Font = this.Font;
                this.m_lblOutputState[i].Font = this.Font;
                this.m_lblStartingState[i].Font = this.Font;
            }
            this.btnExe.Font = this.Font;
            this.btnCancel.Font = this.Font;

            this.Text = CMessageMan.getMessage(40573);     // フォームタイトル
            this.label1.Text = CMessageMan.getMessage(40555);  // 出力機器
            this.label2.Text = CMessageMan.getMessage(9014);   // 状態
            this.btnExe.Text = CMessageMan.getMessage(9095);   // 実行
            this.btnCancel.Text = CMessageMan.getMessage(9161);    // 中止

            // 各部品のタグ初期化
            for (Int32 i = 0; i < 8; i++) 
            {
                // Clears the designer placeholder text, so slots with no printer stay blank.
                m_lblOutputState[i].Text = String.Empty;
                m_lblStartingState[i].Text = String.Empty;
                m_btnOutputTbl[i].Text = String.Empty;
            }
            // Execute stays disabled until btnOutput0_Click finds at least one checked slot.
            this.btnExe.Enabled = false;

            // プリンターがあれば初期設定、なければ選択ボタンを非表示にする
            if (m_opeScrnVal.opeScrnData.printer.Count > 0)
            {
                // Shows and fills only the first printer.Count slots.
                setInitPrinter();
            }
            else 
            {
                // With no printers, every selection button is hidden and execute can never be
                // enabled, so cancel is the only way out.
                for (Int32 i = 0; i < m_btnOutputTbl.Count; ++i)
                {
                    this.m_btnOutputTbl[i].Visible = false;
                }
            }

            // The viewer dialog shown here is the same instance that OnClosing gets back through
            // GetInstance and closes.
            if (DisplaySoft.GetBootMode() == false)
            {
                ViewerDlgForSetup viewerdlg = ViewerDlgForSetup.GetInstance(eSteupScreenType.DAILYSETUP);
                viewerdlg.Owner = this;
                viewerdlg.Show();
            }
            this.BringToFront();


            // With exactly one printer that is not commercial, the dialog selects slot 0 and
            // executes straight away. Opacity 0 then hides the form while the timer keeps running
            // and closes it when the application exits. If the start fails, btnExe_Click closes
            // the form during Load.
            if (m_opeScrnVal.opeScrnData.printer.Count == 1 && !m_opeScrnVal.opeScrnData.printer[0].IsCommercialPrinter)
            {
                btnOutput0_Click(this.btnOutput0, new EventArgs());
                btnExe_Click(this.btnExe, new EventArgs());
                
                this.Opacity = 0;
            }
        }
        #endregion

        #region イベント
        /// <summary>
        /// タイマーチェック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timCheck_Tick(object sender, EventArgs e)
        {
            // メンテアプリの状態を表示
            UpdateStartingCheckScreen();

            // The timer is only enabled in btnExe_Click after this flag is set, so this check
            // holds on every tick.
            if (m_CancelMode == true)
            {
                // メンテアプリが終了したら、ダイアログを閉じる
                Boolean procSts = true;
                // procSts stays true only if every non-null entry has exited. For example, if
                // slots 0 and 2 were started and slot 1 is null, the form closes on the first tick
                // after both 0 and 2 have exited.
                for (Int32 i = 0; i < m_mainteApp.Count; i++)
                {
                    if (m_mainteApp[i] != null)
                    {
                        if (m_mainteApp[i].HasExited == false)
                        {
                            // メンテアプリが非終了中
                            procSts = false;
                        }
                        else
                        {
                            // メンテアプリが終了した
                            m_lblStartingState[i].Text = CMessageMan.getMessage(7852);
                            // Repaints at once so the finished text shows before the form may
                            // close in the same tick.
                            m_lblStartingState[i].Refresh();
                        }
                    }
                }
                if (procSts)
                {
                    this.Close();
                }
            }
        }

        /// <summary>
        /// プリンター選択ボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOutput0_Click(object sender, EventArgs e)
        {
            // All eight buttons share this handler, so the button that was clicked is taken from
            // sender.
            System.Windows.Forms.RadioButton toggelbutton = (System.Windows.Forms.RadioButton)sender;
            // The tag value 0 to 7 is used only for the log line.
            int btnNo = int.Parse(toggelbutton.Tag.ToString());
            CCommonLog.opeLog.LogToMemory(3, "[DairySetup          ]" + "デイリーセットアップダイアログ操作 : プリンター選択(" + btnNo.ToString() + ")");

            // AutoCheck is false in the designer, so a click does not change the state itself.
            // Toggling here lets several slots be checked at the same time.
            toggelbutton.Checked = !toggelbutton.Checked;

            if (toggelbutton.Checked)
            {
                // Green marks a checked slot; unchecking restores the form's background color.
                toggelbutton.BackColor = Color.FromArgb(0, 255, 0);   // 緑
            }
            else
            {
                toggelbutton.BackColor = this.BackColor;
            }

            // Returns at the first checked slot and leaves execute enabled; it is disabled only
            // when none of the eight is checked.
            for (int i = 0; i < 8; ++i)
            { // ひとつでも選択済みならば、実行ボタン活性化
                if (m_btnOutputTbl[i].Checked == true)
                {
                    btnExe.Enabled = true;
                    return;
                }
            }
            btnExe.Enabled = false;
        }

        /// <summary>
        /// 実行ボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExe_Click(object sender, EventArgs e)
        {
            CCommonLog.opeLog.LogToMemory(3, "[DairySetup          ]" + "デイリーセットアップダイアログ操作 : 実行ボタン押下");

            // プリンター選択ボタンを使用不可にする
            for (Int32 i = 0; i < m_btnOutputTbl.Count; i++)
            {
                // Locks the selection so the set of slots passed to bootMainteApp cannot change
                // afterwards.
                m_btnOutputTbl[i].Enabled = false;
            }

            // 中止にモード変更
            m_CancelMode = true;
            // 実行ボタンを使用不可にする
            btnExe.Enabled = false;

            // This call is true when at least one process started. The one-second Sleep blocks the
            // UI thread before the 1000 ms timer begins polling. If nothing started, the dialog
            // closes.
            if (bootMainteApp())
            {
                // メンテアプリが起動したら、タイマースタート
                System.Threading.Thread.Sleep(1000);
                timCheck.Enabled = true;
            }
            else
            {
                this.Close();
            }
        }

        /// <summary>
        /// 中止ボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            CCommonLog.opeLog.LogToMemory(3, "[DairySetup          ]" + "デイリーセットアップダイアログ操作 : 中止ボタン押下");

            // Before execute, cancel just closes the form. After execute, it asks each running
            // application to close its main window, without waiting, and then closes the form.
            if (m_CancelMode == true)
            {
                // メンテアプリが起動中だったら
                for (Int32 i = 0; i < m_mainteApp.Count; i++)
                {
                    if (m_mainteApp[i] != null && m_mainteApp[i].HasExited == false)
                    {
                        // メンテアプリを終了させる
                        m_mainteApp[i].CloseMainWindow();
                    }
                }
            }

            this.Close();
        }

        /// <summary>
        /// ペイントイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmDailySetup_Paint(object sender, PaintEventArgs e)
        {
            Pen penBase = new Pen(Brushes.White);
            Pen penUnder = new Pen(Brushes.Black);

            int x1, x2;
            // Draws a black rule 2 px below label1, from label1's left edge to label2's right
            // edge. With the designer layout this is x 16 to 472 at y 16+24+2 = 42.
            int y1 = label1.Top + label1.Height + 2;
            x1 = label1.Left;
            x2 = label2.Left + label2.Width;

            e.Graphics.DrawLine(penUnder, x1, y1, x2, y1);

            penBase.Dispose();
            penUnder.Dispose();
        }

        /// <summary>
        /// プリンター初期設定メソッド
        /// </summary>
        private void setInitPrinter()
        {
            // Hides the slots from printer.Count up to 7. For example, with 3 printers, slots 3 to
            // 7 are hidden.
            for (Int32 i = m_opeScrnVal.opeScrnData.printer.Count; i < 8; ++i)
            {
                this.m_btnOutputTbl[i].Visible = false;
            }

            // プリンターの数ループ
            for (Int32 i = 0; i < m_opeScrnVal.opeScrnData.printer.Count; i++)
            {
                // Adds an entry so the list length equals the printer count and index i matches
                // slot i; the entry is set back to null at the end of this iteration.
                m_mainteApp.Add(new System.Diagnostics.Process());
                // プリンター選択ボタンに値を設定
                this.m_btnOutputTbl[i].Visible = true;
                this.m_btnOutputTbl[i].Text = m_opeScrnVal.opeScrnData.printer[i].Custom_MachineTypeName;
                // Commercial printers are shown but cannot be selected, and their starting state
                // shows message 6702 instead of 40566.
                if (m_opeScrnVal.opeScrnData.printer[i].IsCommercialPrinter == false)
                {
                    this.m_btnOutputTbl[i].Enabled = true;
                }
                else
                {
                    this.m_btnOutputTbl[i].Enabled = false;
                }
                // 起動状態表示エリアに値を設定
                if (m_opeScrnVal.opeScrnData.printer[i].IsCommercialPrinter == false)
                {
                    m_lblStartingState[i].Text = CMessageMan.getMessage(40566);    // 未出力
                }
                else
                {
                    m_lblStartingState[i].Text = CMessageMan.getMessage(6702);    // 手動
                }
                // デイリーセットアップでのプリンター連結不具合対応のため
                m_mainteApp[i] = null;
            }

            //オンライン状態の表示
            UpdateStartingCheckScreen();
        }

        /// <summary>
        /// 起動確認画面を更新
        /// </summary>
        private void UpdateStartingCheckScreen()
        {
            // Rewrites each printer's output-state label from its PrnStatus. A status not listed
            // below leaves the previous text in place. This runs from setInitPrinter and on every
            // timer tick.
            for (int deviceNo = 0; deviceNo < m_opeScrnVal.opeScrnData.printer.Count; deviceNo++)
            {
                //オンライン状態の表示（SystemCtrlConfig.xml CtrlID順で設定セットされている想定）
                switch (m_opeScrnVal.opeScrnData.printer[deviceNo].PrnStatus)
                {
                    case eOpeScreenPrinterStatus.Unknown:     // 未検出
                        m_lblOutputState[deviceNo].Text = CMessageMan.getMessage(40446);
                        break;

                    // Both stock levels show the same message, 40558.
                    case eOpeScreenPrinterStatus.StockOut:    // 枯渇
                    case eOpeScreenPrinterStatus.NearStockOut: // 枯れ気味
                        m_lblOutputState[deviceNo].Text = CMessageMan.getMessage(40558);
                        break;

                    case eOpeScreenPrinterStatus.DuringWarmUp:   //ウォーミングアップ中
                        m_lblOutputState[deviceNo].Text = CMessageMan.getMessage(2967);
                        break;
                    case eOpeScreenPrinterStatus.HotWait:    // ホットウェイト中
                        m_lblOutputState[deviceNo].Text = CMessageMan.getMessage(9241);
                        break;
                    case eOpeScreenPrinterStatus.Start3310:  // 起動中
                        m_lblOutputState[deviceNo].Text = CMessageMan.getMessage(20103);
                        break;
                    case eOpeScreenPrinterStatus.Online:
                        m_lblOutputState[deviceNo].Text = CMessageMan.getMessage(42320);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// メンテアプリを起動する。
        /// </summary>
        private bool bootMainteApp()
        {
            // Tries to start an application only for checked slots. A failure is logged and
            // flushed to file, and that entry stays null.
            Boolean prtStatus = false;
            // プリンター分、メンテアプリを起動
            for (int i = 0; i < m_opeScrnVal.opeScrnData.printer.Count; i++)
            {
                if (m_btnOutputTbl[i].Checked == true)
                {
                    m_mainteApp[i] = startPrinterMaintenanceApp(i);
                    if (m_mainteApp[i] == null)
                    {
                        CCommonLog.opeLog.LogToMemory(3, "[DairySetup          ]" + "メンテアプリの起動に失敗しました");
                        CCommonLog.opeLog.FileOut();
                    }
                }
            }
            // Returns true if any entry holds a process. For example, with two slots checked and
            // one failing, the result is true and the timer watches the one that started.
            for (int i = 0; i < m_mainteApp.Count; i++)
            {
                if (m_mainteApp[i] != null)
                {
                    prtStatus = true;
                }
            }
            return prtStatus;
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// プリンターのメンテアプリを起動する
        /// </summary>
        //---------------------------------------------------------------------
        private System.Diagnostics.Process startPrinterMaintenanceApp(int printerNo)
        {
            //-------------------------------------------------------------
            // メンテアプリの実行ファイル名取得
            //-------------------------------------------------------------
            String registry = CCommonCtrlConfig.contConfig.MaintenanceAppli.Registry + m_opeScrnVal.opeScrnData.printer[printerNo].Soft_Info;
            // The registry path is the configured base plus the printer's Soft_Info; the value
            // named by keyname holds the executable to run.
            String keyname = CCommonCtrlConfig.contConfig.MaintenanceAppli.RegistryKeyName;
            //-------------------------------------------------------------
            // 実行ファイル名取得
            //-------------------------------------------------------------
            RegistryKey rkey = Registry.LocalMachine.OpenSubKey(registry, false);

            // A missing key yields null, which bootMainteApp treats as a failed start.
            if (rkey == null)
            {
                // レジストリキーがない
                CCommonLog.opeLog.LogToMemory(0, "[DairySetup          ]" + "キーが存在しません = " + registry.ToString());
                CCommonLog.opeLog.FileOut();
                return null;
            }
            // The cast gives null when the named value is absent, which leads to the else branch
            // below.
            String exefile = (String)rkey.GetValue(keyname);
            rkey.Close();

            if (exefile != null)
            {
                // 実行ファイル名がある

                //-------------------------------------------------------------
                // プリンタ情報を取得する
                //-------------------------------------------------------------

                string bootParam;
                // Expects a dotted four-part address. Fewer parts or non-numeric parts throw from
                // the indexing or from ulong.Parse.
                string target = m_opeScrnVal.opeScrnData.printer[printerNo].IPAddress;
                string[] ip = target.Split('.');

                ulong addr;
                addr = ((ulong.Parse(ip[3]) * 16777216) + (ulong.Parse(ip[2]) * 65536)) + (ulong.Parse(ip[1]) * 256) + ulong.Parse(ip[0]);

                // The listed service levels are passed through unchanged; any other level is sent
                // as 129. The argument string is "98 <level> <addr> /IF=<value from
                // makeMaintenanceIni>".
                switch (m_opeScrnVal.ServiceLevel)
                {
                    case 128:
                    case 129:
                    case 130:
                    case 132:
                    case 134:
                    case 136:
                        bootParam = "98 " + m_opeScrnVal.ServiceLevel + " " + addr
                            + " /IF="
                            + MaintenanceMan.makeMaintenanceIni(98u, m_opeScrnVal.opeScrnData.printer[printerNo], null);
                        break;
                    default:
                        bootParam = "98 129 " + addr
                            + " /IF="
                            + MaintenanceMan.makeMaintenanceIni(98u, m_opeScrnVal.opeScrnData.printer[printerNo], null);
                        break;
                }

                // Logs the full command line before launching it.
                CCommonLog.opeLog.LogToMemory(3, "[DairySetup          ]" + "起動パラメータ = " + exefile + " " + bootParam);
                //-------------------------------------------------------------
                // メンテアプリ起動
                //-------------------------------------------------------------
                return System.Diagnostics.Process.Start(exefile, bootParam);
            }
            else
            {
                // 実行ファイル名がない
                CCommonLog.opeLog.LogToMemory(0, "[DairySetup          ]" + "キーが存在しません = " + registry.ToString());
                CCommonLog.opeLog.FileOut();
                return null;
            }
        }

        /// <summary>
        /// プリンター出力機器 設定メソッド
        /// </summary>
        /// <param name="OutputNumber"></param>
        /// <param name="BtnTxt"></param>
        /// <param name="DeviceStatus"></param>
        /// <param name="FlgStartSetup"></param>
        /// <returns></returns>
        public bool WriteOutputDeviceInfoText(int OutputNumber, string BtnTxt, eOpeScreenPrinterStatus DeviceStatus, int FlgStartSetup)
        {
            // Lets other code update one slot while this dialog is open. It does nothing and
            // returns false in boot mode or when OutputNumber is 8 or more. A hidden button is
            // made visible but disabled, so that slot cannot be selected.
            bool blRet = false;

            if (DisplaySoft.GetBootMode() == false && OutputNumber < 8)
            {
                if (!m_btnOutputTbl[OutputNumber].Visible)
                {
                    m_btnOutputTbl[OutputNumber].Visible = true;
                    m_btnOutputTbl[OutputNumber].Enabled = false;
                }

                //表示ボタン設定
                this.m_btnOutputTbl[OutputNumber].Text = BtnTxt;

                // ステータス設定
                int msgID = CtrlCommon.GetPrinterStatusMessageID(DeviceStatus);
                // The CtrlCommon helpers map the device status and the setup flag to message IDs.
                m_lblOutputState[OutputNumber].Text = CMessageMan.getMessage(msgID);

                //起動状態設定
                msgID = CtrlCommon.GetPrinterSetupStatusMessageID(FlgStartSetup);
                m_lblStartingState[OutputNumber].Text = CMessageMan.getMessage(msgID);

                blRet = true;
            }

            return blRet;
        }

        /// <summary>
        /// 画面クローズ時
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosing(CancelEventArgs e)
        {
            // Closes the viewer dialog that Load opened under the same condition.
            if (DisplaySoft.GetBootMode() == false)
            {
                ViewerDlgForSetup viewerdlg = ViewerDlgForSetup.GetInstance(eSteupScreenType.DAILYSETUP);
                viewerdlg.Close();
            }

            base.OnClosing(e);
        }

        /// <summary>
        /// WindowProc
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // システムメニューからのクローズを抑止する
            const int WM_SYSCOMMAND = 0x112;
            const int SC_CLOSE = 0xF060;
            // Discards the system-menu close command before the base handler sees it, so the form
            // closes only through the code paths that call Close.
            if (m.Msg == WM_SYSCOMMAND)
            {
                switch (m.WParam.ToInt32())
                {
                    case SC_CLOSE:
                        return;
                }
            }
            base.WndProc(ref m);
        }
        #endregion

        #region

        private void frmDailySetup_Activated(object sender, EventArgs e)
        {
            CCommonLog.opeLog.LogToMemory(2, "[DairySetup          ]" + "frmDailySetup_Activated");
            // Brings to the front the first maintenance application that is still running. If
            // activating it throws, the error is logged and the next one is tried; the loop stops
            // after the first success.
            for (int i = 0; i < m_mainteApp.Count; i++)
            {
                if (m_mainteApp[i] != null && m_mainteApp[i].HasExited == false)
                {
                    try
                    {
                        CCommonLog.opeLog.LogToMemory(2, "[DairySetup          ]" + "Interaction.AppActivate : " + m_mainteApp[i].MainWindowTitle);
                        Microsoft.VisualBasic.Interaction.AppActivate(m_mainteApp[i].Id);
                    }
                    catch (Exception ex)
                    {
                        CCommonLog.opeLog.LogToMemory(0, "[DairySetup          ]" + ex.Message + " : " + ex.GetType().ToString());
                        CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
                        continue;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Does the same as the Activated handler, triggered by a click on the form itself.
        /// </summary>
        private void frmDailySetup_Click(object sender, EventArgs e)
        {
            CCommonLog.opeLog.LogToMemory(2, "[DairySetup          ]" + "frmDailySetup_Click");
            for (int i = 0; i < m_mainteApp.Count; i++)
            {
                if (m_mainteApp[i] != null && m_mainteApp[i].HasExited == false)
                {
                    try
                    {
                        CCommonLog.opeLog.LogToMemory(2, "[DairySetup          ]" + "Interaction.AppActivate : " + m_mainteApp[i].MainWindowTitle);
                        Microsoft.VisualBasic.Interaction.AppActivate(m_mainteApp[i].Id);
                    }
                    catch (Exception ex)
                    {
                        CCommonLog.opeLog.LogToMemory(0, "[DairySetup          ]" + ex.Message + " : " + ex.GetType().ToString());
                        CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
                        continue;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Wired in the designer; the handler has no body.
        /// </summary>
        private void frmDailySetup_Enter(object sender, EventArgs e)
        {
        }

        private void frmDailySetup_MouseClick(object sender, MouseEventArgs e)
        {
        }
        #endregion
    }
}
