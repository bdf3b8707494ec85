namespace ZENROTIX.Controller.ShortCut
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Message box without buttons: it closes itself after the given milliseconds, or, with -1,
    /// when its owner closes it.
    /// </summary>
    public class CTimerForm : Form
    {
        private Label lblMessage;
        private Timer timClose;

        public CTimerForm(string text, int milliseconds)
        {
            this.InitializeComponent();
            this.lblMessage.Text = (text ?? string.Empty).Replace("<BR>", Environment.NewLine).Replace("\\n", Environment.NewLine);
            if (milliseconds > 0)
            {
                this.timClose.Interval = milliseconds;
                this.timClose.Enabled = true;
            }
        }

        private void timClose_Tick(object sender, EventArgs e)
        {
            this.timClose.Enabled = false;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.timClose.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblMessage = new Label();
            this.timClose = new Timer();
            base.SuspendLayout();
            this.lblMessage.Dock = DockStyle.Fill;
            this.lblMessage.TextAlign = ContentAlignment.MiddleCenter;
            this.timClose.Tick += new EventHandler(this.timClose_Tick);
            base.ClientSize = new Size(320, 110);
            base.ControlBox = false;
            base.Controls.Add(this.lblMessage);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            base.TopMost = true;
            base.Name = "CTimerForm";
            this.Text = "Controller";
            base.ResumeLayout(false);
        }
    }
}
