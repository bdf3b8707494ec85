/*
 * Lists orders in a grid and lets the operator send the selected order to one of ten preset
 * destinations, to a print channel picked in a dialog, or to an export folder. The constructor
 * resolves the Data and Tmp folders one level above the executable's folder, empties or creates
 * Tmp, loads setting.xml into mSettingXML (or opens the settings dialog when the file is missing),
 * and sets captions from CMessageMan. On Load the shortcut buttons are captioned from the
 * configured DPOF targets, and two watchers are created that share mOrderList, mExcludedOrderList
 * and the grid. Each action handler first checks under OrderList.OrderListLock that the selected
 * order is not in a status other than ProcessEnded, then disables the form while it calls
 * mOrderFolderForPrintAcceptance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using BrabeNix.Common;
using BrabeNix.Common.XML;

namespace BrabeNix.Main
{
    public partial class frmMain : Form
    {
        //テンポラリーフォルダ
        private string mTempFolder;
        //データフォルダ
        private string mDataFolder;
        //設定ファイル
        private string mSettingFilePath;
        //環境設定クラス
        private SettingXML mSettingXML;
        //オーダーリスト
        private OrderList mOrderList = new OrderList();
        //除外オーダーリスト
        private OrderList mExcludedOrderList = new OrderList();
        //入口フォルダ監視
        private Watch.OrderFolderForPrintAcceptance mOrderFolderForPrintAcceptance;
        //ショートカットボタンリスト
        private List<Button> mBtnShortCutList = new List<Button>();
        //ピックアップフォルダー監視
        private Watch.OutputToInputControllerDpof mOutputToInputControllerDpof;

        /// <summary>
        /// Order matters here: InitializeComponent must run before any control is touched, and
        /// mSettingXML must be assigned before frmMain_Load, which reads it without a null check.
        /// </summary>
        public frmMain()
        {
            //ログの初期化
            CCommonLog.logger.Info("======== Start ==============================================");

            //画面初期化
            InitializeComponent();

            //データフォルダ
            System.Reflection.Assembly myAssembly = System.Reflection.Assembly.GetEntryAssembly();
            // The base is the entry assembly's folder, and GetFullPath resolves the ".." segment,
            // so an executable in C:\App\Bin gives C:\App\Data.
            mDataFolder = System.IO.Path.GetFullPath(System.IO.Path.GetDirectoryName(myAssembly.Location) + @"\\..\Data");

            //テンポラリフォルダ
            mTempFolder = System.IO.Path.GetFullPath(System.IO.Path.GetDirectoryName(myAssembly.Location) + @"\\..\Tmp");
            // Leftovers in Tmp are cleared on every start: first every file at any depth, then the
            // top-level subfolders.
            if (System.IO.Directory.Exists(mTempFolder))
            {
                System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(mTempFolder);
                // Exceptions from File.Delete are not caught here and leave the constructor,
                // unlike the folder deletions below.
                foreach (var file in dir.GetFiles("*.*", System.IO.SearchOption.AllDirectories))
                {
                    System.IO.File.Delete(file.FullName);
                }
                // Only first-level subfolders are listed, because the recursive Delete removes
                // everything beneath each of them.
                foreach (string dirPath in System.IO.Directory.GetDirectories(mTempFolder))
                {
                    try
                    {
                        System.IO.Directory.Delete(dirPath, true);
                    }
                    catch (Exception ex)
                    {
                        // A folder that cannot be removed is logged, and the loop goes on with the
                        // next one.
                        CCommonLog.putLogStackTrace(ex);
                    }
                }
            }
            else
            {
                // On the first run Tmp does not exist yet; the path is later handed to
                // ProcDistribute as its working folder.
                System.IO.Directory.CreateDirectory(mTempFolder);
            }

            //Messageの初期化
            CMessageMan.InitializeMessage();

            //設定ファイル（存在しないとき入力容易に）
            mSettingFilePath = System.IO.Path.Combine(mDataFolder, "setting.xml");
            if (System.IO.File.Exists(mSettingFilePath))
            {
                //XMLファイルを構造体へ展開します
                BrabeNix.Common.XmlAccess.XMLFile2Struct<SettingXML>(mSettingFilePath, out mSettingXML);

                // The print-channel button is turned off here when that target is DoNotUse;
                // frmMain_Load turns it back on only for Use.
                if (mSettingXML.mTargetDPOFSelectPCH.IsUse == eIsUse.DoNotUse)
                {
                    this.btnSelectPCH.Enabled = false;
                }

                // Only an empty path disables export; a path that is set but missing leaves the
                // button enabled, and btnFileExport_Click rejects it with its Directory.Exists
                // check.
                if (mSettingXML.ImageFileExportRootFolder == "")
                {
                    this.btnFileExport.Enabled = false;
                }
            }
            else
            {
                // A default object keeps frmMain_Load from reading a null mSettingXML; the
                // constructor does not read the file again after the dialog closes.
                mSettingXML = new SettingXML();
                using (Setting.frmSetting fmSetting = new Setting.frmSetting(mSettingFilePath))
                {
                    fmSetting.ShowDialog();
                }
            }

            //メイン画面
            this.Text = CMessageMan.getMessage(43442);

            //メニュー

            //工具
            this.mnuTool.Text = CMessageMan.getMessage(43450);
            //設定
            this.mnuToolSetting.Text = CMessageMan.getMessage(43466);

            //オーダーリスト
            this.label1.Text = CMessageMan.getMessage(43445);

            //処理メニュー
            this.groupBox2.Text = CMessageMan.getMessage(43463);

            //プリセットメニュー
            this.groupBox1.Text = CMessageMan.getMessage(43451);

            //プリントチャンネル指定
            this.btnSelectPCH.Text = CMessageMan.getMessage(43453);

            //取出しフォルダ指定
            this.btnFileExport.Text = CMessageMan.getMessage(43455);

            //オーダーリスト欄＞ステイタス
            this.colStatus.HeaderText = CMessageMan.getMessage(40554);

            //オーダーリスト欄＞オーダー番号
            this.colOrderNumber.HeaderText = CMessageMan.getMessage(43446);

            //オーダーリスト欄＞登録日時
            this.colRegistrationDateTime.HeaderText = CMessageMan.getMessage(43469);

            //メイン画面
            this.Text = CMessageMan.getMessage(43442);

            //メニュー

            //工具
            this.mnuTool.Text = CMessageMan.getMessage(43450);
            //設定
            this.mnuToolSetting.Text = CMessageMan.getMessage(43466);

            //オーダーリスト
            this.label1.Text = CMessageMan.getMessage(43445);

            //処理メニュー
            this.groupBox2.Text = CMessageMan.getMessage(43463);

            //プリセットメニュー
            this.groupBox1.Text = CMessageMan.getMessage(43451);

            //プリントチャンネル指定
            this.btnSelectPCH.Text = CMessageMan.getMessage(43453);

            //取出しフォルダ指定
            this.btnFileExport.Text = CMessageMan.getMessage(43455);

            //オーダーリスト欄＞ステイタス
            this.colStatus.HeaderText = CMessageMan.getMessage(40554);

            //オーダーリスト欄＞オーダー番号
            this.colOrderNumber.HeaderText = CMessageMan.getMessage(43446);

            //オーダーリスト欄＞登録日時
            this.colRegistrationDateTime.HeaderText = CMessageMan.getMessage(43469);

            //ボタンリスト
            this.mBtnShortCutList.Add(btnShortCut01);
            // A button's position in this list must match its Tag and its mTargetDPOF index:
            // btnShortCut02 is at index 1 and has Tag "1".
            this.mBtnShortCutList.Add(btnShortCut02);
            this.mBtnShortCutList.Add(btnShortCut03);
            this.mBtnShortCutList.Add(btnShortCut04);
            this.mBtnShortCutList.Add(btnShortCut05);
            this.mBtnShortCutList.Add(btnShortCut06);
            this.mBtnShortCutList.Add(btnShortCut07);
            this.mBtnShortCutList.Add(btnShortCut08);
            this.mBtnShortCutList.Add(btnShortCut09);
            this.mBtnShortCutList.Add(btnShortCut10);

            // Users can neither add nor delete rows; the grid only shows what the watchers put in
            // it.
            dgvOrderList.AllowUserToAddRows = false;
            // With whole-row selection, and MultiSelect off in the designer, SelectedRows[0] is
            // the one row the handlers read the hidden colGUID cell from.
            dgvOrderList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvOrderList.AllowUserToDeleteRows = false;
            // Alternating gray shades tell neighbouring rows apart.
            dgvOrderList.RowsDefaultCellStyle.BackColor = Color.Gray;
            dgvOrderList.AlternatingRowsDefaultCellStyle.BackColor = Color.LightGray;
        }

        //===========================================================================
        //処理名　：frmMain_Load
        //
        //処理説明：フォームロード時
        //            
        //引数　　：なし
        //
        //特記事項：
        //===========================================================================
        private void frmMain_Load(object sender, EventArgs e)
        {
            if (mSettingXML.mTargetDPOFSelectPCH.IsUse == eIsUse.Use)
            {
                btnSelectPCH.Enabled = true;
            }

            // TargetDpofNum comes from application settings and indexes the ten-button list, so it
            // must not exceed 10. When mTargetDPOF has a different count, nothing in the loop runs
            // and every button keeps its designer caption and enabled state.
            for (int i = 0; i < BrabeNix.Properties.Settings.Default.TargetDpofNum; i++)
            {
                if (mSettingXML.mTargetDPOF.Count == BrabeNix.Properties.Settings.Default.TargetDpofNum)
                {
                    // A target in use shows its configured name on an active button. Any other
                    // target leaves its button disabled and shows a fixed message text.
                    if (mSettingXML.mTargetDPOF[i].IsUse == eIsUse.Use)
                    {
                        this.mBtnShortCutList[i].Enabled = true;
                        this.mBtnShortCutList[i].Text = mSettingXML.mTargetDPOF[i].name;
                    }
                    else
                    {
                        this.mBtnShortCutList[i].Enabled = false;
                        this.mBtnShortCutList[i].Text = CMessageMan.getMessage(43471);
                    }
                }
            }

            //入口フォルダ（スーパー側）
            mOrderFolderForPrintAcceptance = new Watch.OrderFolderForPrintAcceptance(mSettingXML, mOrderList, mExcludedOrderList, this.dgvOrderList);

            //出口フォルダ
            mOutputToInputControllerDpof = new Watch.OutputToInputControllerDpof(mSettingXML, mOrderList, mExcludedOrderList, this.dgvOrderList);
        }

        //===========================================================================
        //処理名　：mnuToolSetting_Click
        //
        //処理説明：ツール＞設定
        //            
        //引数　　：object sender： コントロールハンドル
        //          EventArgs e ： イベント
        //
        //特記事項：
        //===========================================================================
        private void mnuToolSetting_Click(object sender, EventArgs e)
        {
            // Modal, so the main form waits. mSettingXML is not reloaded afterwards here, so the
            // watchers and buttons keep the values loaded at startup.
            using (Setting.frmSetting fmSetting = new Setting.frmSetting(mSettingFilePath))
            {
                fmSetting.ShowDialog();
            }
        }

        //===========================================================================
        //処理名　：btnFileExport_Click
        //
        //処理説明：処理メニュー［画像データの取出し］押下
        //            
        //引数　　：object sender： コントロールハンドル
        //          EventArgs e ： イベント
        //
        //特記事項：
        //===========================================================================
        private void btnFileExport_Click(object sender, EventArgs e)
        {

            //オーダーリスト未選択時チェック
            if (this.dgvOrderList.SelectedRows.Count > 0)
            {
                // mOrderList is also given to both watchers, so it is enumerated under the shared
                // OrderList.OrderListLock.
                lock ((OrderList.OrderListLock))
                {
                    foreach (var w_OrderItem in mOrderList.items)
                    {
                        // Example: if the selected row has GUID "A" and the item with GUID "A" is
                        // in any status other than ProcessEnded, the user is warned and nothing is
                        // exported. If no item has that GUID, the check passes.
                        if ((w_OrderItem.GUID == this.dgvOrderList.SelectedRows[0].Cells["colGUID"].Value.ToString() && w_OrderItem.mOrderStatus != eOrderStatus.ProcessEnded))
                        {
                            MessageBox.Show(CMessageMan.getMessage(43447));
                            return;
                        }
                    }
                }

                //作業フォルダ指定が有効か確認
                if (System.IO.Directory.Exists(this.mSettingXML.ImageFileExportRootFolder))
                {
                    //処理中フォルダから作業フォルダ内へコピー
                    try
                    {
                        // Disabling the whole form blocks further clicks during the synchronous
                        // export; the finally block re-enables it even if ProcFileExport throws.
                        this.Enabled = false;
                        // ProcFileExport takes the export root and the selected GUID, and returns
                        // the folder it wrote to, which is shown to the user.
                        string w_outputTargetFolder = mOrderFolderForPrintAcceptance.ProcFileExport(this.mSettingXML.ImageFileExportRootFolder, this.dgvOrderList.SelectedRows[0].Cells["colGUID"].Value.ToString());
                        System.Windows.Forms.MessageBox.Show(string.Format(CMessageMan.getMessage(43460) + Environment.NewLine + "{0}", w_outputTargetFolder));
                    }
                    finally
                    {
                        this.Enabled = true;
                    }
                }
                else
                {
                    // The configured export root does not exist, so the export does not run.
                    MessageBox.Show(CMessageMan.getMessage(43436));
                    return;
                }
            }
            else
            {
                // Nothing is selected, so the user is told to pick an order first.
                MessageBox.Show(CMessageMan.getMessage(43444));
            }
        }

        //===========================================================================
        //処理名　：setSelectedPCHNo
        //
        //処理説明：選択されたプリントチャンネル番号の設定
        //            
        //引数　　：なし
        //
        //特記事項：
        //===========================================================================
        public string setSelectedPCHNo { set { this.txtSelectedPCHNo.Text = value; } }

        //===========================================================================
        //処理名　：btnShortCut01_Click
        //
        //処理説明：プリセットメニュー［ショートカットXX］押下
        //            
        //引数　　：object sender： コントロールハンドル
        //          EventArgs e ： イベント
        //
        //特記事項：
        //===========================================================================
        private void btnShortCut01_Click(object sender, EventArgs e)
        {

            //オーダーリスト未選択時チェック
            if (this.dgvOrderList.SelectedRows.Count > 0)
            {
                // Same check as in btnFileExport_Click: an order whose status is not ProcessEnded
                // blocks the action.
                lock ((OrderList.OrderListLock))
                {
                    foreach (var w_OrderItem in mOrderList.items)
                    {
                        if ((w_OrderItem.GUID == this.dgvOrderList.SelectedRows[0].Cells["colGUID"].Value.ToString() && w_OrderItem.mOrderStatus != eOrderStatus.ProcessEnded))
                        {
                            MessageBox.Show(CMessageMan.getMessage(43447));
                            return;
                        }
                    }
                }

                //出口フォルダ（DPOF監視側）へ出力
                try
                {
                    this.Enabled = false;

                    // All ten shortcut buttons are wired to this handler, so sender is the clicked
                    // button and its Tag gives the index. Example: btnShortCut06 has Tag "5",
                    // which selects mTargetDPOF[5] and its PCHNumber.
                    Button btnshortcut = (Button)sender;
                    CCommonLog.logger.Info(string.Format("{0}番目のボタンが押されました", btnshortcut.Tag.ToString()));

                    // The GUID picks the order, the DPOF entry picks the destination settings, the
                    // channel number comes from that same entry, and mTempFolder is the working
                    // folder cleared at startup.
                    mOrderFolderForPrintAcceptance.ProcDistribute(
                                                                    this.dgvOrderList.SelectedRows[0].Cells["colGUID"].Value.ToString()
                                                                  , mSettingXML.mTargetDPOF[int.Parse(btnshortcut.Tag.ToString())]
                                                                  , mSettingXML.mTargetDPOF[int.Parse(btnshortcut.Tag.ToString())].PCHNumber
                                                                  , mTempFolder
                                                                 );

                    // The same completion message as for export, but without a folder path.
                    MessageBox.Show(CMessageMan.getMessage(43460));
                }
                finally
                {
                    // Runs on success and on exception, so the form never stays disabled.
                    this.Enabled = true;
                }
            }
            else
            {
                MessageBox.Show(CMessageMan.getMessage(43444));
            }
        }

        //===========================================================================
        //処理名　：btnSelectPCH_Click
        //
        //処理説明：プリセットメニュー［プリントチャンネル指定］押下
        //            
        //引数　　：object sender： コントロールハンドル
        //          EventArgs e ： イベント
        //
        //特記事項：
        //===========================================================================
        private void btnSelectPCH_Click(object sender, EventArgs e)
        {

            //オーダーリスト未選択時チェック
            if (this.dgvOrderList.SelectedRows.Count > 0)
            {
                // Same lock and status check as the other action handlers.
                lock ((OrderList.OrderListLock))
                {
                    foreach (var w_OrderItem in mOrderList.items)
                    {
                        if ((w_OrderItem.GUID == this.dgvOrderList.SelectedRows[0].Cells["colGUID"].Value.ToString() && w_OrderItem.mOrderStatus != eOrderStatus.ProcessEnded))
                        {
                            MessageBox.Show(CMessageMan.getMessage(43447));
                            return;
                        }
                    }
                }

                //PCH指定画面
                using (frmSelectPCH fmSelectPCH = new frmSelectPCH())
                {

                    // The dialog gets this form as owner. In this form txtSelectedPCHNo, which is
                    // hidden, is written through the setSelectedPCHNo property; int.Parse below
                    // throws if it holds no number.
                    if (fmSelectPCH.ShowDialog(this) == DialogResult.OK)
                    {
                        //出口フォルダ（DPOF監視側）へ出力
                        try
                        {
                            this.Enabled = false;
                            // Unlike a preset, the destination is the single mTargetDPOFSelectPCH
                            // entry, and the channel number comes from the dialog instead of from
                            // the entry.
                            mOrderFolderForPrintAcceptance.ProcDistribute(
                                                                            this.dgvOrderList.SelectedRows[0].Cells["colGUID"].Value.ToString()
                                                                          , mSettingXML.mTargetDPOFSelectPCH
                                                                          , int.Parse(this.txtSelectedPCHNo.Text)
                                                                          , mTempFolder
                                                                         );

                            MessageBox.Show(CMessageMan.getMessage(43460));
                        }
                        finally
                        {
                            this.Enabled = true;
                        }
                    }
                }
            }
            else
            {
                // No row is selected, so the dialog is not opened.
                MessageBox.Show(CMessageMan.getMessage(43444));
            }
        }

        //===========================================================================
        //処理名　：frmMain_FormClosing
        //
        //処理説明：フォームクロージング時
        //            
        //引数　　：なし
        //
        //特記事項：
        //===========================================================================
        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
        }
    }
}
