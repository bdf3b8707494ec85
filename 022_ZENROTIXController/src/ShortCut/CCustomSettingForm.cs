namespace ZENROTIX.Controller.ShortCut
{
    using ZENROTIX.Controller.Common;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Choice of the function a custom button of the shortcut menu (M5003) runs, among the
    /// screens of ShortCutSettings.xml; SelectedItem is the current one on entry and the chosen
    /// one after OK.
    /// </summary>
    public class CCustomSettingForm : Form
    {
        private ListBox lstScreen;
        private Button btnOk;
        private Button btnCancel;
        private List<CShortCutScreenInfo> m_screenList;
        private CShortCutScreenInfo m_selectedItem;

        public CCustomSettingForm(List<CShortCutScreenInfo> screenList)
        {
            m_screenList = screenList;
            this.InitializeComponent();
            this.Text = "M5003 " + CMessageMan.getMessage(7528);
            foreach (CShortCutScreenInfo screen in screenList)
            {
                this.lstScreen.Items.Add(screen.Name);
            }
        }

        /// <summary>The function of the button: preselected on entry, the choice after OK.</summary>
        public CShortCutScreenInfo SelectedItem
        {
            get { return m_selectedItem; }
            set
            {
                m_selectedItem = value;
                this.lstScreen.SelectedIndex = m_screenList.IndexOf(value);
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (this.lstScreen.SelectedIndex >= 0)
            {
                m_selectedItem = m_screenList[this.lstScreen.SelectedIndex];
            }
        }

        private void InitializeComponent()
        {
            this.lstScreen = new ListBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            base.SuspendLayout();
            this.lstScreen.Location = new Point(16, 16);
            this.lstScreen.Size = new Size(300, 200);
            this.btnOk.Location = new Point(120, 228);
            this.btnOk.Size = new Size(90, 28);
            this.btnOk.Text = "OK";
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.btnCancel.Location = new Point(226, 228);
            this.btnCancel.Size = new Size(90, 28);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            base.AcceptButton = this.btnOk;
            base.CancelButton = this.btnCancel;
            base.ClientSize = new Size(332, 270);
            base.Controls.AddRange(new Control[] { this.lstScreen, this.btnOk, this.btnCancel });
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            base.Name = "CCustomSettingForm";
            base.ResumeLayout(false);
        }
    }
}
