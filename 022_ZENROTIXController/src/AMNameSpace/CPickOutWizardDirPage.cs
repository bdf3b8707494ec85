namespace AMNameSpace
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using ZENROTIX.Controller.Common;

    /// <summary>
    /// First page of the pick-out wizard: the folder the images are written to (default: the
    /// last one used, MainCBkData.m_strPickOutDstDir). Next is refused while the folder does not
    /// exist.
    /// </summary>
    public class CPickOutWizardDirPage : CPickOutWizardBasePage
    {
        private TextBox textBoxDir;
        private Button buttonBrowse;

        public CPickOutWizardDirPage()
        {
            this.textBoxDir = new TextBox();
            this.buttonBrowse = new Button();
            this.SuspendLayout();
            this.textBoxDir.Location = new Point(62, 150);
            this.textBoxDir.Size = new Size(380, 19);
            this.buttonBrowse.Location = new Point(450, 148);
            this.buttonBrowse.Size = new Size(88, 23);
            this.buttonBrowse.Text = "...";
            this.buttonBrowse.Click += new EventHandler(this.buttonBrowse_Click);
            this.Controls.Add(this.textBoxDir);
            this.Controls.Add(this.buttonBrowse);
            this.Icon = global::OperationScreen.Properties.Resources.ICON_PICKOUT;
            this.Name = "CPickOutWizardDirPage";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>Folder the images are written to.</summary>
        public string DstDir
        {
            get { return this.textBoxDir.Text.Trim(); }
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.Description = this.Description;
                if (Directory.Exists(DstDir))
                {
                    dialog.SelectedPath = DstDir;
                }
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.textBoxDir.Text = dialog.SelectedPath;
                }
            }
        }

        public override int OnWizardNext()
        {
            // -1 keeps the page until an existing folder is chosen.
            return Directory.Exists(DstDir) ? 0 : -1;
        }

        protected override void SetMessages()
        {
            labelTitle.Text = CMessageMan.getMessage(42048);
            labelDescription.Text = CMessageMan.getMessage(42049);
        }

        protected override void LoadData()
        {
            this.textBoxDir.Text = CCommonEzTalmevexCtrl.ezMainCBkData.MainCBkData.m_strPickOutDstDir;
        }

        public override void SaveData()
        {
            CCommonEzTalmevexCtrl.ezMainCBkData.MainCBkData.m_strPickOutDstDir = DstDir;
        }
    }
}
