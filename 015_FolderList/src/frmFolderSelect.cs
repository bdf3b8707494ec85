/*
 * Shows the folder paths stored in Config.xml for one input media entry in a single-column grid,
 * and lets the user confirm one, ask for a drive change, or go back. Each button stores a code in
 * the shared commonValue.selectResultCode (1 OK, 2 drive change, 0 back) and then closes the form,
 * so the caller reads that value after the dialog ends. Confirming writes the selected path as
 * text to a file, and double-clicking a data row takes the same route as OK.
 */
using System;
using System.Windows.Forms;
using System.IO;
using static FolderList.Common.CCommonLog;
using FolderList.Properties;
using FolderList.Common;
using ZENROTIX.Controller.Common.XMLACC;
using FolderList.Common.XmlFunc;
using XmlAccess = FolderList.Common.XmlFunc.XmlAccess;


namespace FolderList
{
    public partial class frmFolderSelect : Form
    {
        /// <summary>
        /// Encoding of the written folder file; Encoding.Default follows the runtime and system
        /// settings, so the file's bytes can differ between machines.
        /// </summary>
        private System.Text.Encoding mEnc = System.Text.Encoding.Default;
        public frmFolderSelect()
        {
            InitializeComponent();

            FolderListLog.LogToMemory(CConstValue.LOG_LEVEL2, "===== フォルダ選択開始 ===============================================================");
            this.ShowInTaskbar = false;

            // Must run before the getMessage calls below, which replace the designer's placeholder
            // texts.
            CMessageMan.InitializeMessage();
            
            // タイトルを設定
            this.Text = CMessageMan.getMessage(43479, false);
            
            // ドライブヘッダ
            colFolderPath.HeaderText = CMessageMan.getMessage(20113, false);

            // ドライブ変更
            btnDriveChange.Text = CMessageMan.getMessage(43480, false);

            // 確定
            btnOK.Text = CMessageMan.getMessage(20120, false);

            // 戻る
            btnCancel.Text = CMessageMan.getMessage(2257, false );

        }

        private void frmFolderRegist_Load(object sender, EventArgs e)
        {
            // Config.xmlを読み込む
            CONFIGXML tmp;
            // tmp is filled from the Config.xml under the settings path.
            XmlAccess.XMLFile2Struct(CRegAcc.getSettingsPath()+"\\Config.xml", out tmp);

            // 表示するのはCH1のみ -> CH1を探してみる
            foreach(Input_Media_Settings IMSetting_Tmp in tmp.m_VInput_Media_Settings)
            {
                // Only entries whose first media name equals 6613u and whose first CHSID info has
                // folders are shown; the Count checks keep each [0] index in range.
                if (IMSetting_Tmp.m_VInput_Media_Name.Count > 0 &&
                    IMSetting_Tmp.m_VInput_Media_Name[0] == 6613u &&
                    IMSetting_Tmp.m_VInput_Media_CHSID_Info.Count > 0 &&
                    IMSetting_Tmp.m_VInput_Media_CHSID_Info[0].m_VInput_Media_FolderList.Count > 0 )
                {
                    // Every matching entry appends its rows, so several matches give one combined
                    // list.
                    foreach (string tmpDir in IMSetting_Tmp.m_VInput_Media_CHSID_Info[0].m_VInput_Media_FolderList)
                    {
                        dgvFolderPath.Rows.Add(tmpDir);
                        // Configに格納されている値を記録
                        FolderListLog.LogToMemory(CConstValue.LOG_LEVEL2, string.Format("　登録されているパス : {0}", tmpDir));
                    }
                }
            }

        }

        private void btnDriveChange_Click(object sender, EventArgs e)
        {
            // ドライブ変更
            FolderListLog.LogToMemory(CConstValue.LOG_LEVEL2, "フォルダパス変更");

            commonValue.selectResultCode = 2;

            this.Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // OK
            FolderListLog.LogToMemory(CConstValue.LOG_LEVEL2, "OK");

            // フォルダ指定ファイルへ保存する
            if (dgvFolderPath.SelectedCells.Count > 0)
            {
                // MultiSelect is off and there is one column, so SelectedCells[0] is the single
                // chosen path.
                if (!Directory.Exists(dgvFolderPath.SelectedCells[0].Value.ToString()))
                {
                    MessageBox.Show(CMessageMan.getMessage(43481, false));
                    // Returning here keeps the dialog open and leaves selectResultCode unchanged.
                    return;
                }

                // The file name from settings is joined to the folder that holds the install path.
                string SelectFolderInfoFile = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(CRegAcc.getInputControllerInstallPath()), Settings.Default.FolderSelectPathFile);

                string fullpath = System.IO.Path.GetFullPath(SelectFolderInfoFile);

                FolderListLog.LogToMemory(CConstValue.LOG_LEVEL2,
                    string.Format("フォルダ選択情報 : {0} : {1}", fullpath, dgvFolderPath.SelectedCells[0].Value.ToString()));


                var dir = System.IO.Path.GetDirectoryName(fullpath);
                // Creating the parent folder first keeps WriteAllText from failing on a missing
                // directory.
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                // Replaces any earlier content with just the selected path.
                File.WriteAllText(fullpath, dgvFolderPath.SelectedCells[0].Value.ToString(), mEnc);
            }

            // Also reached when no cell is selected; then no file is written.
            commonValue.selectResultCode = 1;

            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // 戻る
            FolderListLog.LogToMemory(CConstValue.LOG_LEVEL2, "Cancel");

            commonValue.selectResultCode = 0;

            this.Close();
        }

        private void dgvFolderPath_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // btnOK_Click()に統一
            FolderListLog.LogToMemory(CConstValue.LOG_LEVEL2, "CellDoubleClick");

            // Row index -1 is the header row, which holds no path.
            if (e.RowIndex != -1)
            {
                btnOK_Click(sender, e);
            }
        }

        private void dgvFolderPath_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // CellDoubleClickを使う
        }
    }
}
