using System;
using System.Windows.Forms;
using BrabeNix.Common;
using BrabeNix.Common.XML;

namespace BrabeNix.Main.Setting
{
    /// <summary>
    /// Settings dialog (Tool > Settings, and at start when setting.xml is missing): shows the file's
    /// values, or the defaults when there is none, and on OK writes them back to the file. The preset
    /// list is filled up to Settings.TargetDpofNum entries, the count frmMain needs for its buttons.
    /// </summary>
    public partial class frmSetting : Form
    {
        //設定ファイル
        private string mSettingFilePath;
        //環境設定クラス
        private SettingXML mSettingXML;

        public frmSetting(string settingFilePath)
        {
            InitializeComponent();

            mSettingFilePath = settingFilePath;
            //XMLファイルを構造体へ展開します(ないときは初期値)
            XmlAccess.XMLFile2Struct<SettingXML>(mSettingFilePath, out mSettingXML);
            for (int i = mSettingXML.mTargetDPOF.Count; i < Properties.Settings.Default.TargetDpofNum; i++)
            {
                mSettingXML.mTargetDPOF.Add(new TargetDPOF(i + 1, ""));
            }

            //設定
            this.Text = CMessageMan.getMessage(43466);

            this.cmbTargetDPOFType.Items.AddRange(Enum.GetNames(typeof(eTargetDPOFType)));
            this.cmbTargetDPOFType.SelectedIndex = (int)mSettingXML.mTargetDPOFType;
            this.txtOrderFolderForPrintAcceptance.Text = mSettingXML.OrderFolderForPrintAcceptance;
            this.txtExcludedDPOFFile.Text = mSettingXML.ExcludedDPOFFile;
            this.txtExcludedNetworkName.Text = mSettingXML.idpass_ExcludedDPOFFile.Network_Name;
            this.txtExcludedNetworkPassword.Text = mSettingXML.idpass_ExcludedDPOFFile.Network_Password;
            this.txtImageFileExportRootFolder.Text = mSettingXML.ImageFileExportRootFolder;

            //プリセット(1～)とプリントチャンネル指定の出力先
            foreach (TargetDPOF target in mSettingXML.mTargetDPOF)
            {
                AddTargetRow(target.number.ToString(), target);
            }
            AddTargetRow("PCH", mSettingXML.mTargetDPOFSelectPCH);
        }

        private void AddTargetRow(string title, TargetDPOF target)
        {
            IdPassInfo idpass = target.idpass_OutputFolder ?? new IdPassInfo();
            int row = this.dgvTargetDPOF.Rows.Add(
                new object[]{
                    title,
                    target.IsUse == eIsUse.Use,
                    target.name,
                    target.PCHNumber,
                    target.OutputFolder,
                    target.IsSort == eIsSort.Sort,
                    target.IsRenama == eIsRename.Rename,
                    idpass.Network_Name,
                    idpass.Network_Password});
            this.dgvTargetDPOF.Rows[row].Tag = target;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.dgvTargetDPOF.EndEdit();

            mSettingXML.mTargetDPOFType = (eTargetDPOFType)this.cmbTargetDPOFType.SelectedIndex;
            mSettingXML.OrderFolderForPrintAcceptance = this.txtOrderFolderForPrintAcceptance.Text;
            mSettingXML.ExcludedDPOFFile = this.txtExcludedDPOFFile.Text;
            mSettingXML.idpass_ExcludedDPOFFile.Network_Name = this.txtExcludedNetworkName.Text;
            mSettingXML.idpass_ExcludedDPOFFile.Network_Password = this.txtExcludedNetworkPassword.Text;
            mSettingXML.ImageFileExportRootFolder = this.txtImageFileExportRootFolder.Text;

            foreach (DataGridViewRow row in this.dgvTargetDPOF.Rows)
            {
                TargetDPOF target = (TargetDPOF)row.Tag;
                target.IsUse = Convert.ToBoolean(row.Cells["colIsUse"].Value) ? eIsUse.Use : eIsUse.DoNotUse;
                target.name = Convert.ToString(row.Cells["colName"].Value);
                target.PCHNumber = Convert.ToInt32(row.Cells["colPCHNumber"].Value);
                target.OutputFolder = Convert.ToString(row.Cells["colOutputFolder"].Value);
                target.IsSort = Convert.ToBoolean(row.Cells["colIsSort"].Value) ? eIsSort.Sort : eIsSort.DoNotSort;
                target.IsRenama = Convert.ToBoolean(row.Cells["colIsRename"].Value) ? eIsRename.Rename : eIsRename.DoNotRename;
                if (target.idpass_OutputFolder == null)
                {
                    target.idpass_OutputFolder = new IdPassInfo();
                }
                target.idpass_OutputFolder.Network_Name = Convert.ToString(row.Cells["colNetworkName"].Value);
                target.idpass_OutputFolder.Network_Password = Convert.ToString(row.Cells["colNetworkPassword"].Value);
            }

            //構造体をXMLファイルへ(フォルダがなければ作成)
            XmlAccess.XMLStruct2File<SettingXML>(mSettingXML, mSettingFilePath, false);
            this.DialogResult = DialogResult.OK;
        }
    }
}
