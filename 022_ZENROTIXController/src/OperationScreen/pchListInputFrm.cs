namespace ZENROTIX.Controller.OperationScreen
{
    using ZENROTIX.Controller.Common;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>Free-text filter input of the print-channel list; OK leaves the text in m_sFilterStr.</summary>
    public class pchListInputFrm : Form
    {
        /// <summary>The text entered, set when the dialog closes with OK.</summary>
        public string m_sFilterStr = string.Empty;

        private TextBox txtFilter;
        private Button btnOk;
        private Button btnCancel;

        public pchListInputFrm()
        {
            this.InitializeComponent();
            this.Text = CMessageMan.getMessage((int)eMsgSetId.MSG_ID_INPUT);
            this.btnOk.Text = CMessageMan.getMessage((int)eMsgDspId.MSG_ID_YESOK);
            this.btnCancel.Text = CMessageMan.getMessage((int)eMsgDspId.MSG_ID_NOCANCEL);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            m_sFilterStr = this.txtFilter.Text;
        }

        private void InitializeComponent()
        {
            this.txtFilter = new TextBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            base.SuspendLayout();
            this.txtFilter.Location = new Point(16, 16);
            this.txtFilter.Size = new Size(300, 20);
            this.btnOk.Location = new Point(120, 52);
            this.btnOk.Size = new Size(90, 28);
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.btnCancel.Location = new Point(226, 52);
            this.btnCancel.Size = new Size(90, 28);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            base.AcceptButton = this.btnOk;
            base.CancelButton = this.btnCancel;
            base.ClientSize = new Size(332, 94);
            base.Controls.AddRange(new Control[] { this.txtFilter, this.btnOk, this.btnCancel });
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            base.Name = "pchListInputFrm";
            base.ResumeLayout(false);
        }
    }
}
