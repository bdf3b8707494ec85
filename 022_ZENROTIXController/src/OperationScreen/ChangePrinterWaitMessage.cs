namespace ZENROTIX.Controller.OperationScreen
{
    using ZENROTIX.Controller.Common;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Wait box of a printer change. It closes itself once the engine has handled the change,
    /// which clears commonGlobal.IsDispChangePrinterWaitDialog.
    /// </summary>
    public class ChangePrinterWaitMessage : Form
    {
        private Label lblMessage;
        private Timer timCheck;

        public ChangePrinterWaitMessage()
        {
            this.InitializeComponent();
            this.lblMessage.Text = CMessageMan.getMessage(1115).Replace("\\n", "\n");
            this.timCheck.Enabled = true;
        }

        private void timCheck_Tick(object sender, EventArgs e)
        {
            if (!commonGlobal.IsDispChangePrinterWaitDialog)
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
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            base.Name = "ChangePrinterWaitMessage";
            this.Text = "Controller";
            base.ResumeLayout(false);
        }
    }
}
