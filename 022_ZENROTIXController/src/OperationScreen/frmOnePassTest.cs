namespace ZENROTIX.Controller.OperationScreen
{
    using ZENROTIX.Controller.Common;
    using ZENROTIX.Controller.ManageQueue;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Test dialog of the one-pass processing (shown when Debug.ONE_PASS_TEST_DLG_SW is on): it
    /// queues the chosen order event for the selected order.
    /// </summary>
    public class frmOnePassTest : Form
    {
        private Label lblOrder;
        private ComboBox cmbEvent;
        private Button btnSend;
        private Button btnClose;
        private string m_orderID;
        private ManageQueueBuffer m_QueueBuffer;

        public frmOnePassTest(string orderID, ManageQueueBuffer QueueBuffer)
        {
            m_orderID = orderID;
            m_QueueBuffer = QueueBuffer;
            this.InitializeComponent();
            this.lblOrder.Text = orderID;
            this.cmbEvent.Items.AddRange(Enum.GetNames(typeof(EvtMsg)));
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            if (this.cmbEvent.SelectedItem == null)
            {
                return;
            }
            EventMessageOrderID evt = new EventMessageOrderID();
            evt.MessageID = (EvtMsg)Enum.Parse(typeof(EvtMsg), this.cmbEvent.SelectedItem.ToString());
            evt.Order_ID = m_orderID;
            CCommonLog.opeLog.LogToMemory(CCommonLog.ID_OPERATION, "[OnePassTest         ]" + evt.MessageID.ToString() + " : " + m_orderID);
            m_QueueBuffer.EnqueueEvent(evt);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void InitializeComponent()
        {
            this.lblOrder = new Label();
            this.cmbEvent = new ComboBox();
            this.btnSend = new Button();
            this.btnClose = new Button();
            base.SuspendLayout();
            this.lblOrder.Location = new Point(16, 12);
            this.lblOrder.Size = new Size(340, 20);
            this.cmbEvent.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbEvent.Location = new Point(16, 40);
            this.cmbEvent.Size = new Size(340, 21);
            this.btnSend.Location = new Point(160, 76);
            this.btnSend.Size = new Size(90, 28);
            this.btnSend.Text = "Send";
            this.btnSend.Click += new EventHandler(this.btnSend_Click);
            this.btnClose.Location = new Point(266, 76);
            this.btnClose.Size = new Size(90, 28);
            this.btnClose.Text = "Close";
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            base.ClientSize = new Size(372, 118);
            base.Controls.AddRange(new Control[] { this.lblOrder, this.cmbEvent, this.btnSend, this.btnClose });
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            base.Name = "frmOnePassTest";
            this.Text = "OnePass Test";
            base.ResumeLayout(false);
        }
    }
}
