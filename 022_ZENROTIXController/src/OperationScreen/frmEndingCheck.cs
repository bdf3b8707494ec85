namespace ZENROTIX.Controller.OperationScreen
{
    using ZENROTIX.Controller.Common;
    using ZENROTIX.Controller.ManageQueue;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// End-of-day check (終業点検): the printers and scanners with their state and end-check
    /// state. While the screen is open, the screen-event consumer queues the end-check results
    /// (OPESCREEN_MSGID_ENDINGCHECK ...) in EndingQueDefine.EndCheckQue; the screen takes them
    /// and marks each printer (by serial number) done. Once every printer is done, a wait message
    /// shown by LoadMesageBox is let close (MsgBoxDspFlg).
    /// </summary>
    public class frmEndingCheck : Form
    {
        private const int OUTPUT_ROWS = 8;
        private const int INPUT_ROWS = 4;
        private const string TALMEVEX_ENDING_CHECK_SEMAPHO_NAME = "semaphore_ctrlEndingCheck";

        /// <summary>True while the end-check wait message (EndCheckMessage) is to stay open.</summary>
        public static bool MsgBoxDspFlg = false;

        private Label lblDevice;
        private Label lblState;
        private Label[] m_lblName = new Label[OUTPUT_ROWS + INPUT_ROWS];
        private Label[] m_lblStatus = new Label[OUTPUT_ROWS + INPUT_ROWS];
        private Label[] m_lblEnd = new Label[OUTPUT_ROWS + INPUT_ROWS];
        private Button btnClose;
        private System.Windows.Forms.Timer timCheck;
        private ManageQueueBuffer m_QueueBuffer;
        private OprationScreenValue m_opeScrnVal;
        private proOperationFrm m_proOpeFrm;
        private Semaphore m_semaphore;

        public frmEndingCheck(ManageQueueBuffer QueueBuffer, OprationScreenValue opeScrnVal, proOperationFrm proOpeFrm)
        {
            CCommonLog.opeLog.LogToMemory(3, "[EndingCheck         ]終業点検ダイアログ コンストラクタ");
            m_QueueBuffer = QueueBuffer;
            m_opeScrnVal = opeScrnVal;
            m_proOpeFrm = proOpeFrm;
            this.InitializeComponent();
            this.Font = new Font(CMessageMan.getMessage(3000), this.Font.Size);
            this.Text = CMessageMan.getMessage(2040);
            this.lblDevice.Text = CMessageMan.getMessage(40555);
            this.lblState.Text = CMessageMan.getMessage(9014);
            this.btnClose.Text = CMessageMan.getMessage(20125);

            lock (EndingQueDefine.m_lockObject)
            {
                EndingQueDefine.EndCheckQue = new Queue<object>();
            }
            m_semaphore = new Semaphore(0, 500, TALMEVEX_ENDING_CHECK_SEMAPHO_NAME);
            UpdateScreen();
            this.timCheck.Enabled = true;
        }

        /// <summary>Writes one output-device row (display-software viewer).</summary>
        public bool WriteOutputDeviceInfoText(int OutputNumber, string BtnTxt, eOpeScreenPrinterStatus DeviceStatus, int FlgEndCheck)
        {
            if (DisplaySoft.GetBootMode() || OutputNumber >= OUTPUT_ROWS)
            {
                return false;
            }
            m_lblName[OutputNumber].Text = BtnTxt;
            m_lblStatus[OutputNumber].Text = CMessageMan.getMessage(CtrlCommon.GetPrinterStatusMessageID(DeviceStatus));
            m_lblEnd[OutputNumber].Text = CMessageMan.getMessage(CtrlCommon.GetPrinterSetupStatusMessageID(FlgEndCheck));
            return true;
        }

        /// <summary>Writes one input-device row (display-software viewer).</summary>
        public bool WriteInputDeviceInfoText(int InputNumber, string BtnTxt, eOpeScreenScannerStatus DeviceStatus, int FlgEndCheck)
        {
            if (DisplaySoft.GetBootMode() || InputNumber >= INPUT_ROWS)
            {
                return false;
            }
            int row = OUTPUT_ROWS + InputNumber;
            m_lblName[row].Text = BtnTxt;
            m_lblStatus[row].Text = CMessageMan.getMessage(CtrlCommon.GetScannerStatusMessageID(DeviceStatus));
            m_lblEnd[row].Text = CMessageMan.getMessage(CtrlCommon.GetPrinterSetupStatusMessageID(FlgEndCheck));
            return true;
        }

        /// <summary>Shows the end-check wait message until every printer has answered.</summary>
        public void LoadMesageBox()
        {
            MsgBoxDspFlg = true;
            using (new EndCheckMessage(ref MsgBoxDspFlg))
            {
            }
        }

        private void UpdateScreen()
        {
            for (int i = 0; i < m_opeScrnVal.opeScrnData.printer.Count && i < OUTPUT_ROWS; i++)
            {
                OpeScreenPrinter_Item printer = m_opeScrnVal.opeScrnData.printer[i];
                m_lblName[i].Text = printer.Custom_MachineTypeName;
                m_lblStatus[i].Text = CMessageMan.getMessage(CtrlCommon.GetPrinterStatusMessageID(printer.PrnStatus));
                m_lblEnd[i].Text = CMessageMan.getMessage(CtrlCommon.GetPrinterSetupStatusMessageID(printer.IsEndCheck ? 2 : 1));
            }
            for (int i = 0; i < m_opeScrnVal.opeScrnData.scanner.Count && i < INPUT_ROWS; i++)
            {
                OpeScreenScanner_Item scanner = m_opeScrnVal.opeScrnData.scanner[i];
                m_lblName[OUTPUT_ROWS + i].Text = scanner.Input_Media_Sub_Name;
                m_lblStatus[OUTPUT_ROWS + i].Text = CMessageMan.getMessage(CtrlCommon.GetScannerStatusMessageID(scanner.ScnStatus));
            }
        }

        /// <summary>Takes the queued end-check results, one per semaphore count.</summary>
        private void timCheck_Tick(object sender, EventArgs e)
        {
            while (m_semaphore.WaitOne(0))
            {
                object evt = null;
                lock (EndingQueDefine.m_lockObject)
                {
                    if (EndingQueDefine.EndCheckQue != null && EndingQueDefine.EndCheckQue.Count > 0)
                    {
                        evt = EndingQueDefine.EndCheckQue.Dequeue();
                    }
                }
                OpeScreenEndCheck endCheck = evt as OpeScreenEndCheck;
                if (endCheck == null)
                {
                    continue;
                }
                // The helper's data-writing notice (C301 type 9) shows the wait dialog that its 0xC302 closes (016 WholeStateMachine.41).
                if (endCheck.MachineType == (uint)ZENROTIX.Controller.ManageOrder.CCommonLogEvent.eSoftEndCheckType.NOTIFY_WRIT_STATUS)
                {
                    EndCheckDataWritting.m_bIsClose = false;
                    commonGlobal.g_IsEndCheckDataWrittingDisp = true;
                    new EndCheckDataWritting().Show(this);
                    continue;
                }
                CCommonLog.opeLog.LogToMemory(3, string.Format("[EndingCheck         ]終業点検結果 SerialNo={0} Result={1}", endCheck.SerialNo, endCheck.Result));
                foreach (OpeScreenPrinter_Item printer in m_opeScrnVal.opeScrnData.printer)
                {
                    if (!string.IsNullOrEmpty(endCheck.SerialNo) && printer.SerialNumber == endCheck.SerialNo)
                    {
                        printer.IsEndCheck = true;
                    }
                }
            }
            UpdateScreen();
            if (MsgBoxDspFlg && m_opeScrnVal.opeScrnData.printer.TrueForAll(p => p.IsEndCheck))
            {
                MsgBoxDspFlg = false;
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void frmEndingCheck_Load(object sender, EventArgs e)
        {
            if (!DisplaySoft.GetBootMode())
            {
                ViewerDlgForSetup viewerdlg = ViewerDlgForSetup.GetInstance(eSteupScreenType.ENDINGCHECK);
                viewerdlg.Owner = this;
                viewerdlg.Show();
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            this.timCheck.Enabled = false;
            lock (EndingQueDefine.m_lockObject)
            {
                EndingQueDefine.EndCheckQue = null;
            }
            if (!DisplaySoft.GetBootMode())
            {
                ViewerDlgForSetup.GetInstance(eSteupScreenType.ENDINGCHECK).Close();
            }
            base.OnClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.timCheck.Dispose();
                m_semaphore.Close();
            }
            base.Dispose(disposing);
        }

        private Label NewLabel(int x, int y, int width)
        {
            Label label = new Label();
            label.Location = new Point(x, y);
            label.Size = new Size(width, 24);
            label.TextAlign = ContentAlignment.MiddleLeft;
            base.Controls.Add(label);
            return label;
        }

        private void InitializeComponent()
        {
            base.SuspendLayout();
            this.lblDevice = NewLabel(16, 12, 180);
            this.lblState = NewLabel(204, 12, 160);
            for (int i = 0; i < OUTPUT_ROWS + INPUT_ROWS; i++)
            {
                int y = 44 + (i * 28) + (i >= OUTPUT_ROWS ? 12 : 0);
                m_lblName[i] = NewLabel(16, y, 180);
                m_lblStatus[i] = NewLabel(204, y, 160);
                m_lblEnd[i] = NewLabel(372, y, 140);
            }
            this.btnClose = new Button();
            this.btnClose.Location = new Point(416, 396);
            this.btnClose.Size = new Size(96, 30);
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            this.timCheck = new System.Windows.Forms.Timer();
            this.timCheck.Interval = 500;
            this.timCheck.Tick += new EventHandler(this.timCheck_Tick);
            base.Controls.Add(this.btnClose);
            base.ClientSize = new Size(528, 440);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.ShowIcon = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            base.Name = "frmEndingCheck";
            base.Load += new EventHandler(this.frmEndingCheck_Load);
            base.ResumeLayout(false);
        }
    }
}
