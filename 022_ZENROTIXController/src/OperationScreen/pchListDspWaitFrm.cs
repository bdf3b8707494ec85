namespace ZENROTIX.Controller.OperationScreen
{
    using ZENROTIX.Controller.Common;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>Modeless "loading" box the print-channel list shows over itself while it reads the channels.</summary>
    public class pchListDspWaitFrm : Form
    {
        private Label lblMessage;

        public pchListDspWaitFrm()
        {
            this.lblMessage = new Label();
            base.SuspendLayout();
            this.lblMessage.Dock = DockStyle.Fill;
            this.lblMessage.TextAlign = ContentAlignment.MiddleCenter;
            this.lblMessage.Text = CMessageMan.getMessage(1115).Replace("\\n", "\n");
            base.ClientSize = new Size(297, 90);
            base.ControlBox = false;
            base.Controls.Add(this.lblMessage);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.Manual;
            base.Name = "pchListDspWaitFrm";
            this.Text = "Controller";
            base.ResumeLayout(false);
        }
    }
}
