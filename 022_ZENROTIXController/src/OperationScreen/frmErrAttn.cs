namespace ZENROTIX.Controller
{
    using ZENROTIX.Controller.Common;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Support screen of the display-software mode: raises an error attention by its main and
    /// sub number through the error module (CtrlCommon.DispErrorAttention) and clears the last
    /// one raised (CtrlCommon.ClearErrorAttention).
    /// </summary>
    public class frmErrAttn : Form
    {
        private Label lblMain;
        private Label lblSub;
        private TextBox txtMain;
        private TextBox txtSub;
        private Button btnDisp;
        private Button btnClear;
        private Button btnClose;
        private string m_lastPath = string.Empty;

        public frmErrAttn()
        {
            this.InitializeComponent();
        }

        private void btnDisp_Click(object sender, EventArgs e)
        {
            uint main;
            uint sub;
            if (!uint.TryParse(this.txtMain.Text.Trim(), out main) || !uint.TryParse(this.txtSub.Text.Trim(), out sub))
            {
                MessageBox.Show("Main and sub numbers must be numbers.", this.Text);
                return;
            }
            CtrlCommon.DispErrorAttention(main, sub, out m_lastPath);
            this.btnClear.Enabled = !string.IsNullOrEmpty(m_lastPath);
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            CtrlCommon.ClearErrorAttention(m_lastPath);
            m_lastPath = string.Empty;
            this.btnClear.Enabled = false;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void InitializeComponent()
        {
            this.lblMain = new Label();
            this.lblSub = new Label();
            this.txtMain = new TextBox();
            this.txtSub = new TextBox();
            this.btnDisp = new Button();
            this.btnClear = new Button();
            this.btnClose = new Button();
            base.SuspendLayout();
            this.lblMain.Location = new Point(16, 20);
            this.lblMain.Size = new Size(100, 20);
            this.lblMain.Text = "Main number";
            this.txtMain.Location = new Point(120, 18);
            this.txtMain.Size = new Size(100, 20);
            this.lblSub.Location = new Point(16, 52);
            this.lblSub.Size = new Size(100, 20);
            this.lblSub.Text = "Sub number";
            this.txtSub.Location = new Point(120, 50);
            this.txtSub.Size = new Size(100, 20);
            this.txtSub.Text = "0";
            this.btnDisp.Location = new Point(16, 90);
            this.btnDisp.Size = new Size(100, 28);
            this.btnDisp.Text = "Display";
            this.btnDisp.Click += new EventHandler(this.btnDisp_Click);
            this.btnClear.Location = new Point(124, 90);
            this.btnClear.Size = new Size(100, 28);
            this.btnClear.Text = "Clear";
            this.btnClear.Enabled = false;
            this.btnClear.Click += new EventHandler(this.btnClear_Click);
            this.btnClose.Location = new Point(232, 90);
            this.btnClose.Size = new Size(100, 28);
            this.btnClose.Text = "Close";
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            base.ClientSize = new Size(350, 134);
            base.Controls.AddRange(new Control[] { this.lblMain, this.txtMain, this.lblSub, this.txtSub, this.btnDisp, this.btnClear, this.btnClose });
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            base.Name = "frmErrAttn";
            this.Text = "Error Attention";
            base.ResumeLayout(false);
        }
    }
}
