namespace ZENROTIX.Controller.OperationScreen
{
    using ZENROTIX.Controller.Common;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Modal "please wait" box shown while the orders stop. Built with a screen value it closes
    /// itself once the engine reports the stop done: the caller clears StartingCheckFlg (start of
    /// day, shortcut) or EndingCheckFlg (end of day) before it queues the stop, and the consumer
    /// sets both again on OPESCREEN_MSGID_STARTSTOP_ALL_FLAG_START. Built without one it stays
    /// until its owner closes it (proOperationFrm.threadOrderStopDialog).
    /// </summary>
    public class frmWaitingDialog : Form
    {
        private Label lblMessage;
        private Timer timCheck;
        private OprationScreenValue m_opeScrnVal;
        private bool m_startingCheck;

        public frmWaitingDialog()
        {
            this.InitializeComponent();
            this.lblMessage.Text = CMessageMan.getMessage(1115).Replace("\\n", "\n");
        }

        public frmWaitingDialog(OprationScreenValue opeScrnVal, bool startingCheck) : this()
        {
            m_opeScrnVal = opeScrnVal;
            m_startingCheck = startingCheck;
            this.timCheck.Enabled = true;
        }

        private void timCheck_Tick(object sender, EventArgs e)
        {
            bool stopped = m_startingCheck ? m_opeScrnVal.StartingCheckFlg : m_opeScrnVal.EndingCheckFlg;
            if (stopped)
            {
                this.timCheck.Enabled = false;
                this.Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.timCheck.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblMessage = new Label();
            this.timCheck = new Timer();
            base.SuspendLayout();
            this.lblMessage.Location = new Point(12, 9);
            this.lblMessage.Size = new Size(273, 106);
            this.lblMessage.TextAlign = ContentAlignment.MiddleCenter;
            this.timCheck.Interval = 500;
            this.timCheck.Tick += new EventHandler(this.timCheck_Tick);
            base.ClientSize = new Size(297, 124);
            base.ControlBox = false;
            base.Controls.Add(this.lblMessage);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            base.Name = "frmWaitingDialog";
            this.Text = "Controller";
            base.ResumeLayout(false);
        }
    }
}
