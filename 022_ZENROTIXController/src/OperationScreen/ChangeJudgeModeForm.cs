namespace ZENROTIX.Controller.OperationScreen
{
    using ZENROTIX.Controller.Common;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Choice of the judge mode of an order in process (context menu of the in-process list); the
    /// same three modes as the reorder's judge combo of frmOrderInformation. OK leaves the choice
    /// in JudgeMode.
    /// </summary>
    public class ChangeJudgeModeForm : Form
    {
        private static readonly eAcquireItemJudgeMode[] Modes = { eAcquireItemJudgeMode.Nomal, eAcquireItemJudgeMode.Simple, eAcquireItemJudgeMode.NoIO };
        private static readonly UINoMessageID[] ModeTexts = { UINoMessageID.Nomal, UINoMessageID.Simple, UINoMessageID.NoIO };

        private ComboBox cmbJudgeMode;
        private Button btnOk;
        private Button btnCancel;
        private eAcquireItemJudgeMode m_judgeMode;

        public ChangeJudgeModeForm(eAcquireItemJudgeMode judgeMode)
        {
            m_judgeMode = judgeMode;
            this.InitializeComponent();
            this.Text = CMessageMan.getMessage((int)UINoMessageID.RePrintJudgMode);
            for (int i = 0; i < Modes.Length; i++)
            {
                this.cmbJudgeMode.Items.Add(CMessageMan.getMessage((int)ModeTexts[i]));
                if (Modes[i] == judgeMode)
                {
                    this.cmbJudgeMode.SelectedIndex = i;
                }
            }
        }

        /// <summary>The judge mode chosen (the one given while nothing else is chosen).</summary>
        public eAcquireItemJudgeMode JudgeMode
        {
            get { return m_judgeMode; }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (this.cmbJudgeMode.SelectedIndex >= 0)
            {
                m_judgeMode = Modes[this.cmbJudgeMode.SelectedIndex];
            }
        }

        private void InitializeComponent()
        {
            this.cmbJudgeMode = new ComboBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            base.SuspendLayout();
            this.cmbJudgeMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbJudgeMode.Location = new Point(16, 16);
            this.cmbJudgeMode.Size = new Size(240, 21);
            this.btnOk.Location = new Point(60, 56);
            this.btnOk.Size = new Size(90, 28);
            this.btnOk.Text = "OK";
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.btnCancel.Location = new Point(166, 56);
            this.btnCancel.Size = new Size(90, 28);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            base.AcceptButton = this.btnOk;
            base.CancelButton = this.btnCancel;
            base.ClientSize = new Size(272, 100);
            base.Controls.AddRange(new Control[] { this.cmbJudgeMode, this.btnOk, this.btnCancel });
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            base.Name = "ChangeJudgeModeForm";
            base.ResumeLayout(false);
        }
    }
}
