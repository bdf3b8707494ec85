/*
 * A fixed-size form that collects an order number and a folder path. The constructor fills
 * captions from CMessageMan message IDs and uses the current directory when the given path is an
 * empty string. The folder button opens FolderBrowserDialogEx, whose selection-change event runs
 * CallbackProc to disable OK and New Folder on CD-ROM drives. The OK button then copies the spin
 * box value and the full folder path into the fields read by callers.
 */
using System;
using System.Windows.Forms;
using System.Security.Permissions;

using ZENROTIX.TOOL.ezcDBM.Plugin.DBAccess;


namespace ZENROTIX.TOOL.ezcDBM.Plugin.Dialog
{
    public partial class frmConfDlg : System.Windows.Forms.Form
    {
        /// <summary>
        /// Set from the constructor argument, replaced by the spin box value in btnOK_Click, and
        /// returned by GetOrderNo.
        /// </summary>
        private int m_orderNo;
        public int GetOrderNo()
        {
            return m_orderNo;
        }

        /// <summary>
        /// Only an exact empty string falls back to the current directory. A null argument takes
        /// the else branch and stays null.
        /// </summary>
        public string m_folderPath = string.Empty;

        public frmConfDlg()
        {
            InitializeComponent();
        }

        public frmConfDlg(bool dispOrderIDFlg, int pOrderNo, string pFolderPath)
        {
            InitializeComponent();


            m_orderNo = pOrderNo;
            m_folderPath = pFolderPath;

            this.Font = new System.Drawing.Font(CMessageMan.getMessage(3000), this.Font.Size);

            btnOK.Text = CMessageMan.getMessage(20120);
            btnCancel.Text = CMessageMan.getMessage(2027);
            this.Text = CMessageMan.getMessage(42039);
            lblFolder.Text = CMessageMan.getMessage(40118);
            btnFolder.Text = "...";

            // The designer limits the spin box to 0 through 99999999. NumericUpDown throws
            // ArgumentOutOfRangeException for values outside that range.
            txtOrderID.Value = m_orderNo;

            if (pFolderPath == string.Empty)
            {
                m_folderPath = System.Environment.CurrentDirectory;
            }
            else
            {
                m_folderPath = pFolderPath;
            }
            txtFolder.Text = m_folderPath;
            this.dlgFolder.SelectedPath = m_folderPath;

            if (dispOrderIDFlg)
            {
                // When dispOrderIDFlg is false, the label and spin box are hidden instead of
                // captioned.
                lblOrderID.Text = CMessageMan.getMessage(5666);
            }
            else
            {
                lblOrderID.Visible = false;
                txtOrderID.Visible = false;
            }

            //が(ボタン)の位置をここで再调整する
            // ※デザイナ生成のは使わない→いろんあ环境でフォント
            // サイズが异なるため、原因不明の位置ズレが生じる
            btnFolder.Top = txtFolder.Top;
            // With the designer sizes, Left 30 plus Width 512 places the button at Left 542, flush
            // against the text box.
            btnFolder.Left = txtFolder.Left + txtFolder.Width;
            btnFolder.Height = txtFolder.Height;

        }

        /// <summary>
        /// フォルダボタン押下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFolder_Click(object sender, EventArgs e)
        {

            // A new dialog is built on each click. IniPath is not set, so the dialog does not
            // preselect the text box path.
            AMNameSpace.FolderBrowserDialogEx selfbd =
                new AMNameSpace.FolderBrowserDialogEx();
            selfbd.OnSelChanged += new EventHandler(this.CallbackProc);

            // Only OK updates the text box. m_folderPath changes only when the form's OK button is
            // pressed.
            if (selfbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                txtFolder.Text = selfbd.Path;
            }

        }

        /// <summary>
        /// コールバック関数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CallbackProc(object sender, EventArgs e)
        {
            // イベントを受け取る
            AMNameSpace.FolderBrowserDialogEx.SelChangedEventArgs  selE = 
                (AMNameSpace.FolderBrowserDialogEx.SelChangedEventArgs)e;

            // UNCパスはドライブ情報を取得できないため対象外とする
            if (selE.Dir.StartsWith(@"\\"))
            {
                // UNC paths skip the drive check, so OK and New Folder stay enabled.
                return;
            }

            // DriveInfo uses the path's root, so "D:\data" is checked as drive D.
            System.IO.DriveInfo drvInfo = new System.IO.DriveInfo(selE.Dir);

            if (drvInfo.DriveType == System.IO.DriveType.CDRom)
            {
                //使用不可に设定する
                selE.IsEnableOK     = false;        //OK
                // The dialog reads both flags back from these args after the event returns.
                selE.IsEnableNewDir = false;        //新しいフォルダ
            }

        }


        /// <summary>
        /// OKボタン押下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // If GetFullPath throws, m_orderNo is already updated but the folder stays as before.
            try
            {
                // フォームへ反映
                m_orderNo = (int)this.txtOrderID.Value;
                this.txtFolder.Text = System.IO.Path.GetFullPath(this.txtFolder.Text);
                m_folderPath = this.txtFolder.Text;
            }
            catch (Exception)
            {
            }

        }

        private void frmConfDlg_Load(object sender, EventArgs e)
        {
        }

    }
}
