namespace ZENROTIX.Controller.OperationScreen
{
    using ZENROTIX.Controller.Common;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Start-up screen: the product name and version with a progress bar that the boot thread
    /// advances (threadProgress). In version mode (the Function menu's version button) it shows
    /// the same text without the bar and closes on a click.
    /// </summary>
    public class frmSplashScreen : Form
    {
        private delegate void threadProgress_Callback(int addPercent);

        private Label lblTitle;
        private Label lblVersion;
        private ProgressBar barProgress;
        private bool m_versionMode;

        public frmSplashScreen() : this(false)
        {
        }

        public frmSplashScreen(bool versionMode)
        {
            m_versionMode = versionMode;
            this.InitializeComponent();
            try
            {
                this.lblVersion.Text = "Ver. " + CRegAcc.getSystemVer();
            }
            catch (Exception)
            {
                this.lblVersion.Text = string.Empty;
            }
            this.barProgress.Visible = !versionMode;
            if (versionMode)
            {
                // The version box closes on any click.
                this.Click += new EventHandler(this.CloseOnClick);
                this.lblTitle.Click += new EventHandler(this.CloseOnClick);
                this.lblVersion.Click += new EventHandler(this.CloseOnClick);
            }
        }

        /// <summary>
        /// Adds the given percentage to the boot progress; called from the boot thread. The screen
        /// closes itself once the total reaches 100.
        /// </summary>
        public void threadProgress(int addPercent)
        {
            if (this.IsDisposed)
            {
                return;
            }
            if (this.InvokeRequired)
            {
                this.Invoke(new threadProgress_Callback(threadProgress), new object[] { addPercent });
                return;
            }
            this.barProgress.Value = Math.Min(this.barProgress.Maximum, this.barProgress.Value + addPercent);
            this.barProgress.Refresh();
            if (this.barProgress.Value >= this.barProgress.Maximum && !m_versionMode)
            {
                this.Close();
            }
        }

        private void CloseOnClick(object sender, EventArgs e)
        {
            this.Close();
        }

        private void InitializeComponent()
        {
            this.lblTitle = new Label();
            this.lblVersion = new Label();
            this.barProgress = new ProgressBar();
            base.SuspendLayout();
            this.lblTitle.Font = new Font(FontFamily.GenericSansSerif, 20f, FontStyle.Bold);
            this.lblTitle.Location = new Point(20, 30);
            this.lblTitle.Size = new Size(400, 50);
            this.lblTitle.Text = "EZ Controller";
            this.lblTitle.TextAlign = ContentAlignment.MiddleCenter;
            this.lblVersion.Location = new Point(20, 90);
            this.lblVersion.Size = new Size(400, 24);
            this.lblVersion.TextAlign = ContentAlignment.MiddleCenter;
            this.barProgress.Location = new Point(40, 140);
            this.barProgress.Size = new Size(360, 20);
            this.barProgress.Minimum = 0;
            this.barProgress.Maximum = 100;
            base.ClientSize = new Size(440, 190);
            base.Controls.Add(this.lblTitle);
            base.Controls.Add(this.lblVersion);
            base.Controls.Add(this.barProgress);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.ControlBox = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            base.Name = "frmSplashScreen";
            this.Text = string.Empty;
            base.ResumeLayout(false);
        }
    }
}
