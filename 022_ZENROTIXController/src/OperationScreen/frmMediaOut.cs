namespace ZENROTIX.Controller.OperationScreen
{
    using ZENROTIX.Controller.Common;
    using ZENROTIX.Controller.ManageQueue;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Media output of the orders in process that write to media (media group LCSS): the operator
    /// checks orders and Execute queues a media-write request for each.
    /// </summary>
    public class frmMediaOut : Form
    {
        private CheckedListBox lstOrder;
        private Button btnExe;
        private Button btnCancel;
        private ManageQueueBuffer m_QueueBuffer;
        private List<string> m_orderIDs = new List<string>();

        public frmMediaOut(ManageQueueBuffer QueueBuffer, OprationScreenValue opeScrnVal)
        {
            m_QueueBuffer = QueueBuffer;
            this.InitializeComponent();
            this.Text = CMessageMan.getMessage((int)UINoMessageID.MediaName);
            this.btnExe.Text = CMessageMan.getMessage(9095);
            this.btnCancel.Text = CMessageMan.getMessage(9161);
            foreach (OpeScreenOrder_Item order in opeScrnVal.opeScrnData.orderInProcess)
            {
                if (order.mediaGroup == eOpeScreenOrderMediaGroup.LCSS)
                {
                    m_orderIDs.Add(order.Order_ID);
                    this.lstOrder.Items.Add(order.Order_No_Disp + "  " + order.OutMediaServiceName);
                }
            }
        }

        private void btnExe_Click(object sender, EventArgs e)
        {
            foreach (int index in this.lstOrder.CheckedIndices)
            {
                CCommonLog.opeLog.LogToMemory(CCommonLog.ID_OPERATION, "[MediaOut            ]メディア出力 : " + m_orderIDs[index]);
                EventMessageOrderID request = new EventMessageOrderID();
                request.MessageID = EvtMsg.EVENT_MEDIA_WRITE_REQUEST;
                request.Order_ID = m_orderIDs[index];
                m_QueueBuffer.EnqueueEvent(request);
            }
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void InitializeComponent()
        {
            this.lstOrder = new CheckedListBox();
            this.btnExe = new Button();
            this.btnCancel = new Button();
            base.SuspendLayout();
            this.lstOrder.CheckOnClick = true;
            this.lstOrder.Location = new Point(16, 16);
            this.lstOrder.Size = new Size(360, 180);
            this.btnExe.Location = new Point(180, 208);
            this.btnExe.Size = new Size(90, 28);
            this.btnExe.Click += new EventHandler(this.btnExe_Click);
            this.btnCancel.Location = new Point(286, 208);
            this.btnCancel.Size = new Size(90, 28);
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            base.CancelButton = this.btnCancel;
            base.ClientSize = new Size(392, 250);
            base.Controls.AddRange(new Control[] { this.lstOrder, this.btnExe, this.btnCancel });
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            base.Name = "frmMediaOut";
            base.ResumeLayout(false);
        }
    }
}
