/*
 * Builds the picture pick-out wizard from four pages and exposes the user's choices through
 * read-only properties that forward to those pages. The properties read the pages' controls
 * directly, so they report the current selection. SaveData writes the selections back to the
 * shared settings through each page's own SaveData.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZENROTIX.Controller.Common;

namespace AMNameSpace
{
    public class CPickOutWizardSheet : CWizardSheet
    {
        private IContainer components;

        //Page
        CPickOutWizardDirPage m_dirPage = new CPickOutWizardDirPage();
        CPickOutWizardFormatPage m_formatPage = new CPickOutWizardFormatPage();
        CPickOutWizardNamePage m_namePage = new CPickOutWizardNamePage();
        CPickOutWizardFinishPage m_finishPage = new CPickOutWizardFinishPage();

        //* Function *

        //コンストラクタ
        public CPickOutWizardSheet()
        {
            //デザイナの構築メソッド
            InitializeComponent();

            // Pages are added in this order, which is the order the wizard shows them: destination
            // directory, format, file name, finish.
            AddPage(m_dirPage);
            AddPage(m_formatPage);
            AddPage(m_namePage);
            AddPage(m_finishPage);
        }

        //出力先ディレクトリ取得
        public string DstDir
        {
            get
            {
                return m_dirPage.DstDir;
            }
        }

        //取り出しフォーマット取得
        public CPickOutWizardFormatPage.eFormat Format
        {
            get
            {
                return m_formatPage.Format;
            }
        }

        //ファイル名フォーマット取得
        public CPickOutWizardNamePage.eNameFormat NameFormat
        {
            get
            {
                // Ctrl when its radio button is checked, otherwise CtrlOrg; the name page stores
                // this as 0 or 1.
                return m_namePage.NameFormat;
            }
        }

        /// <summary>
        /// ファイル名フォーマットの文言取得
        /// </summary>
        public string GetNameFormatString()
        {
            return m_namePage.GetNameFormatString();
        }

        private void CPickOutWizardSheet_Load(object sender, EventArgs e)
        {
            // Runs on the Load event wired in InitializeComponent, so button and title texts come
            // from the message table instead of the designer defaults.
            SetMessages();
        }

        protected virtual void SetMessages()
        {
            //button
            buttonBack.Text = CMessageMan.getMessage(42044);
            buttonNext.Text = CMessageMan.getMessage(42045);
            buttonFinish.Text = CMessageMan.getMessage(42046);
            buttonCancel.Text = CMessageMan.getMessage(20018);
            this.Text = CMessageMan.getMessage(42047);
        }

        public void SaveData()
        {
            // The foreach casts each entry to CPickOutWizardBasePage, so a page of another type
            // would throw here.
            foreach (CPickOutWizardBasePage page in m_pageList)
            {
                page.SaveData();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CPickOutWizardSheet
            // 
            this.ClientSize = new System.Drawing.Size(580, 337);
            this.Name = "CPickOutWizardSheet";
            this.Text = "画像取り出し";
            this.Load += new System.EventHandler(this.CPickOutWizardSheet_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
