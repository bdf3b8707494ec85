namespace ZENROTIX.Controller.OperationScreen
{
    using ZENROTIX.Controller.Common;
    using ZENROTIX.Controller.ManageQueue;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Start-of-day check (始業点検): the printers with their state, start-up state and daily
    /// setup state, refreshed every second. Execute starts each printer's start-check tool
    /// (StartingCheck.StartCheck); closing the screen tells the engine
    /// (OPE_STARTING_CHECK_SCREEN_CLS).
    /// </summary>
    public class frmStartingCheck : Form
    {
        private const int ROWS = 8;

        private Label lblDevice;
        private Label lblState;
        private Label[] m_lblName = new Label[ROWS];
        private Label[] m_lblStatus = new Label[ROWS];
        private Label[] m_lblStartUp = new Label[ROWS];
        private Label[] m_lblSetup = new Label[ROWS];
        private Button btnExe;
        private Button btnClose;
        private Timer timCheck;
        private ManageQueueBuffer m_QueueBuffer;
        private OprationScreenValue m_opeScrnVal;

        public frmStartingCheck(ManageQueueBuffer QueueBuffer, OprationScreenValue opeScrnVal)
        {
            CCommonLog.opeLog.LogToMemory(3, "[StartingCheck       ]始業点検ダイアログ コンストラクタ");
            m_QueueBuffer = QueueBuffer;
            m_opeScrnVal = opeScrnVal;
            this.InitializeComponent();
            this.Font = new Font(CMessageMan.getMessage(3000), this.Font.Size);
            this.Text = CMessageMan.getMessage(3002);
            this.lblDevice.Text = CMessageMan.getMessage(40555);
            this.lblState.Text = CMessageMan.getMessage(9014);
            this.btnExe.Text = CMessageMan.getMessage(9095);
            this.btnClose.Text = CMessageMan.getMessage(20125);
            UpdateScreen();
            this.timCheck.Enabled = true;
        }

        /// <summary>Writes one output-device row (display-software viewer).</summary>
        public bool WriteOutputDeviceInfoText(int OutputNumber, string BtnTxt, eOpeScreenPrinterStatus DeviceStatus, uint StartUp, int FlgStartSetup)
        {
            if (DisplaySoft.GetBootMode() || OutputNumber >= ROWS)
            {
                return false;
            }
            m_lblName[OutputNumber].Text = BtnTxt;
            m_lblStatus[OutputNumber].Text = CMessageMan.getMessage(CtrlCommon.GetPrinterStatusMessageID(DeviceStatus));
            m_lblStartUp[OutputNumber].Text = CMessageMan.getMessage(CtrlCommon.GetStartUpStatusMessageID(StartUp));
            m_lblSetup[OutputNumber].Text = CMessageMan.getMessage(CtrlCommon.GetPrinterSetupStatusMessageID(FlgStartSetup));
            return true;
        }

        private void UpdateScreen()
        {
            for (int i = 0; i < m_opeScrnVal.opeScrnData.printer.Count && i < ROWS; i++)
            {
                OpeScreenPrinter_Item printer = m_opeScrnVal.opeScrnData.printer[i];
                m_lblName[i].Text = printer.Custom_MachineTypeName;
                m_lblStatus[i].Text = CMessageMan.getMessage(CtrlCommon.GetPrinterStatusMessageID(printer.PrnStatus));
                m_lblStartUp[i].Text = CMessageMan.getMessage(CtrlCommon.GetStartUpStatusMessageID(printer.StartUp));
                m_lblSetup[i].Text = CMessageMan.getMessage(CtrlCommon.GetPrinterSetupStatusMessageID((int)printer.DailySetup));
            }
        }

        private void frmStartingCheck_Load(object sender, EventArgs e)
        {
            if (!DisplaySoft.GetBootMode())
            {
                ViewerDlgForSetup viewerdlg = ViewerDlgForSetup.GetInstance(eSteupScreenType.STARTINGCHECK);
                viewerdlg.Owner = this;
                viewerdlg.Show();
            }
        }

        private void timCheck_Tick(object sender, EventArgs e)
        {
            UpdateScreen();
        }

        private void btnExe_Click(object sender, EventArgs e)
        {
            CCommonLog.opeLog.LogToMemory(3, "[StartingCheck       ]始業点検ダイアログ操作 : 実行ボタン押下");
            StartingCheck.StartCheck();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            this.timCheck.Enabled = false;
            if (!DisplaySoft.GetBootMode())
            {
                ViewerDlgForSetup.GetInstance(eSteupScreenType.STARTINGCHECK).Close();
            }
            CCommonLog.opeLog.LogToMemory(3, "[StartingCheck       ]始業点検ダイアログ 終了通知");
            EventMessage evtReqEnd = new EventMessage();
            evtReqEnd.MessageID = EvtMsg.OPE_STARTING_CHECK_SCREEN_CLS;
            m_QueueBuffer.EnqueueEvent(evtReqEnd);
            base.OnClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.timCheck.Dispose();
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
            this.lblState = NewLabel(204, 12, 140);
            for (int i = 0; i < ROWS; i++)
            {
                int y = 44 + (i * 28);
                m_lblName[i] = NewLabel(16, y, 180);
                m_lblStatus[i] = NewLabel(204, y, 140);
                m_lblStartUp[i] = NewLabel(352, y, 120);
                m_lblSetup[i] = NewLabel(480, y, 120);
            }
            this.btnExe = new Button();
            this.btnExe.Location = new Point(400, 280);
            this.btnExe.Size = new Size(96, 30);
            this.btnExe.Click += new EventHandler(this.btnExe_Click);
            this.btnClose = new Button();
            this.btnClose.Location = new Point(504, 280);
            this.btnClose.Size = new Size(96, 30);
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            this.timCheck = new Timer();
            this.timCheck.Interval = 1000;
            this.timCheck.Tick += new EventHandler(this.timCheck_Tick);
            base.Controls.Add(this.btnExe);
            base.Controls.Add(this.btnClose);
            base.ClientSize = new Size(616, 324);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.ShowIcon = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            base.Name = "frmStartingCheck";
            base.Load += new EventHandler(this.frmStartingCheck_Load);
            base.ResumeLayout(false);
        }
    }
}
