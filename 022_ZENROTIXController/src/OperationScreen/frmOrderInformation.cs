/*
 * Shows one order in a modal detail dialog with header, order, image, output, reservation and
 * print tabs, and in reorder mode lets the operator choose what to reprint. The constructor loads
 * the order record and the PDF-read flag from the database. The Load handler localizes text,
 * removes tabs that do not apply and, if SetReorderData was called before showing, builds the
 * reorder tab from m_ReorderData. When the reprint button is pressed, tabReorder_DataSet copies
 * the UI choices back into m_ReorderData, and the caller reads them with GetReprderData after an
 * OK result. In reorder mode a pool thread waits on a named semaphore and a shared static queue so
 * that a channel-change notice can close the channel list dialog; FormClosed stops that thread and
 * waits for it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using System.IO;
using ZENROTIX.WIN32API;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.DB.manageOrder;
using ZENROTIX.DB.OperationScreenData;
using AMNameSpace;
using System.Threading;

namespace ZENROTIX.Controller.OperationScreen
{
	/// <summary>
	/// オーダー詳細表示ダイアログクラス.
	/// </summary>
	public class frmOrderInformation : Form
	{
		#region 変数定義
		/// <summary>処理種別</summary>
		/// <remarks>true:処理中 false:処理対象外</remarks>
		private bool m_ProcType = false;

		/// <summary>オーダー詳細表示用オーダー情報構造体</summary>
		private OpeScreenOrder_Item m_orderItem;

		/// <summary>オーダー詳細表示用オーダー情報構造体</summary>
		private OpeScreenOrderInfo_Item m_itemData;

		/// <summary>リオーダーフラグ</summary>
		private bool m_bReorder = false;

		/// <summary>ISOリオーダーフラグ</summary>
		private bool m_bIsISOReorder = false;

		/// <summary>読込PDFファイルの有無
		/// m_IsReadPDF == 1 読込PDFファイルあり
		/// m_IsReadPDF == 0 読込PDFファイルなし
		/// </summary>
		private uint m_IsReadPDF = 0;

		/// <summary>
		/// リオーダー登録処理に使う構造体
		/// </summary>
		private T_REORDER_REGIST_SETTINGS m_ReorderData;

		/// <summary>
		/// 選択されたプリントチャンネル設定
		/// </summary>
		public PrintCH_Settings m_PrintCH_Settings;

		/// <summary>
		/// メッセージ処理用セマフォ
		/// </summary>
		private static Semaphore m_opeOrderInfoSemaphore;

		/// <summary>
		/// チャンネル一覧表示画面
		/// </summary>
		private static pchListFrm m_frmPchList;

		/// <summary>
		/// 初回オーダー設定
		/// </summary>
		private T_REORDER_FIRST_ORDER_SETTINGS m_FirstOrderSettings;

		/// <summary>
		/// 初期の仕上がり
		/// </summary>
		private eReorderPriority m_ePriority;

		/// <summary>コンボボックスに登録するジャッジモードのリスト</summary>
		/// <remarks>CAU用ではない</remarks>
		private List<T_COMBO_JUDGEMODE> m_listComboJudgeMode;

		/// <summary>コンボボックスに登録する仕上がりのリスト</summary>
		/// <remarks>CAU用ではない</remarks>
		private List<T_COMBO_PRIORITY> m_listComboPriority;

		/// <summary>CAU Judg モード</summary>
		private eAcquireItemJudgeMode m_eJudgeMode;

		/// <summary>メッセージ処理スレッド終了フラグ</summary>
		private bool m_bIsThreadStop = false;

		/// <summary>オーダー情報　スレッド管理クラス作成</summary>
		private ProcessThread m_OpeOrderInfoMessageThread;

		/// <summary>オーダー情報　スレッド IAsync クラス作成</summary>
		private IAsyncResult m_IAsync;

		/// <summary>
		/// Name of a system-wide named semaphore. Every dialog instance that opens the reorder tab
		/// creates or opens the same kernel object under this name, so its count is shared across
		/// instances.
		/// </summary>
		private const String TALMEVEX_ORDER_INFORMATION_SCN_SEMAPHO_NAME = "semaphore_ctrlOrderInfo";

		/// <summary>
		/// Set by ChekcIsUploadReorder when the chosen channel's first media service has type
		/// UPLOAD. While it is true, tabReorder_DataCheck keeps the media launch checkbox disabled
		/// even when media output is checked.
		/// </summary>
		private bool isChangePrintChUpload = false;

		/// <summary>仕上がりチェック完了ボタン表示状態</summary>
		private bool m_bPickOutButton;

		/// <summary>仕上がりチェック完了情報</summary>
		private CPickingOutSettings m_pickingOutSettings;

		/// <summary>フレームプリンタ変更制御</summary>
		private CChangePrinterCtrl m_changePrinterCtrl;

		/// <summary>メディア枚数変更可否</summary>
		private bool m_bEnableMediaCounts = true;

		/// <summary>フォント名のメッセージID</summary>
		private const int FontResourceMessageId = 3000;

		/// <summary>CAU非対応の入力メディアCHSID</summary>
		private const uint CAU_UNSUPPORTED_CHSID = 16;

		/// <summary>受付不明のチャンネル番号</summary>
		private const uint UNKNOWN_PRINT_CH_NO = 9999;

		/// <summary>
		/// Win32 key down and system key down message codes. ProcessCmdKey reacts to F12 only when
		/// the message is one of these two.
		/// </summary>
		private const int WM_KEYDOWN = 0x0100;
		private const int WM_SYSKEYDOWN = 0x0104;

		#endregion   // 変数定義

		/// <summary>
		/// ISOリオーダーフラグ
		/// </summary>
		public bool IsISOReorder
		{
			// The backing field is tested in SetReorderTabResources and tabReorder_DataCheck, and
			// both run from Load, so set this before the dialog is shown for the judge mode and
			// media launch locks to apply.
			get
			{
				return m_bIsISOReorder;
			}
			set
			{
				m_bIsISOReorder = value;
			}
		}

		/// <summary>
		/// frmOrderInformation コンストラクタ
		/// </summary>
		public frmOrderInformation()
		{
            // Builds only the controls. m_orderItem and m_itemData stay at their defaults, yet
            // Load and every paint handler read them.
            InitializeComponent();
		}

		/// <summary>
		/// frmOrderInformation コンストラクタ
		/// </summary>
		/// <param name="procType">処理種別</param>
		/// <param name="orderItem">オーダー詳細表示用オーダー情報</param>
		/// <remarks>
		/// procType
		/// true:処理中
		/// false:処理済み
		///
		/// 引き渡された「プロセスフラグ」の内容により、表示される内容が変わります。
		/// </remarks>
		public frmOrderInformation(bool procType, OpeScreenOrder_Item orderItem)
		{
			// Reads everything the dialog shows before any handler runs: the PDF-read flag from
			// the channel settings, and the order record into m_itemData. The paint handlers later
			// only read these fields.
			CCommonLog.opeLog.LogToMemory(CCommonLog.LOG_LEVEL_DEBUG, "[orderInfoScreen     ]" + "オーダー詳細表示ダイアログコンストラクタ");

            InitializeComponent();

			// 引数を変数にセットする
			this.m_ProcType = procType;
			this.m_orderItem = orderItem;
			// Created before the try so that CloseProc after the catch runs whether loading
			// succeeded or threw.
			OperationScreenData clsOpeScnDB = new OperationScreenData();

			try
			{
				// 読込PDFファイルの有無 確認処理
				manageOrderData clsManageOrderDB = new manageOrderData();
				// Scratch settings filled by the select below. Only its m_VIsReadPDF list is used,
				// to decide the PDF-read flag.
				PrintCH_Settings clsPchSettings = new PrintCH_Settings();
				this.m_IsReadPDF = 0;

				// The PDF-read flag becomes 1 only when the channel settings row is found and its
				// first m_VIsReadPDF entry equals 1. An empty list or a failed select leaves it 0.
				// Load and the reorder tab use this flag to disable pick-out and lock the
				// priority.
				if (clsManageOrderDB.selectPrintCH_SettingsToStruct(orderItem.Order_ID, ref clsPchSettings))
				{
					if ((clsPchSettings.m_VIsReadPDF.Count > 0) && (clsPchSettings.m_VIsReadPDF[0] == 1))
					{
						this.m_IsReadPDF = 1;
					}
				}

				// The order database connection is closed before the screen data is read, so only
				// one of the two is open at a time here.
				clsManageOrderDB.closeDB();

				// オーダー情報テーブル取得
				clsOpeScnDB.getOrderData(orderItem.Order_ID, out this.m_itemData, this.m_orderItem.IsEditImageLoad, (this.m_orderItem.DuplexPrintingDispInfo.Count > 0), this.m_orderItem.IsWGDVDOrder, this.m_orderItem, procType);

                // When the app is not in boot mode and this order is the simulated one held by
                // ViewerCommon, the database result is extended with fixed test values. These are
                // one media type and one file, one paper, printer and media entry each with count
                // 1, an index count of 2 and a media count of 1. The print counts come from hash
                // codes of ViewerCommon.ePrintNum members.
                if (!DisplaySoft.GetBootMode() && (ViewerCommon.SimOrderID == orderItem.Order_ID))
                {
                    // 疑似プリントの時のみ表示
                    m_itemData.inputMediaTypeName.Add(ViewerCommon.AddAt(ViewerCommon.MediaTypeStr));
                    m_itemData.ID.Add(ViewerCommon.AddAt(ViewerCommon.SimOrderID));
                    m_itemData.totalCount = ViewerCommon.ePrintNum.PrintNumTotal.GetHashCode();
                    m_itemData.C = ViewerCommon.ePrintNum.PrintNumC.GetHashCode();
                    m_itemData.P = ViewerCommon.ePrintNum.PrintNumP.GetHashCode();
                    m_itemData.H = ViewerCommon.ePrintNum.PrintNumP.GetHashCode();
                    m_itemData.indexCount = 2;
                    m_itemData.mediaCount = 1;
                    m_itemData.mediaService = ViewerCommon.AddAt(ViewerCommon.MediaTypeStr);
                    // Size is stored here in bytes. pnlOrderInfo_Paint divides by 1024 twice, so
                    // Size 3 gives 3145728 bytes and shows "3.0MB".
                    m_itemData.totalFileSize = ViewerCommon.Size * 1024 * 1024;
                    m_itemData.fileName.Add(ViewerCommon.AddAt(ViewerCommon.finenameStr));
                    // The size column text is built as "NxN" from the same Size value, for example
                    // "3x3".
                    m_itemData.size.Add(ViewerCommon.AddAt(ViewerCommon.Size.ToString() + "x" + ViewerCommon.Size.ToString()));
                    m_itemData.paperCounter.Add(1);
                    m_itemData.paperName.Add(ViewerCommon.AddAt(ViewerCommon.PaperTypeStr));
                    m_itemData.printerCounter.Add(1);
                    m_itemData.printerName.Add(ViewerCommon.AddAt(ViewerCommon.TestDeviceStr));
                    m_itemData.mediaCounter.Add(1);
                    m_itemData.mediaName.Add(ViewerCommon.AddAt(ViewerCommon.TestDeviceStr));
                }

				// The memo box starts at x = 190, the same value column left used in
				// pnlOrderInfo_Paint, and stretches to 15 pixels short of the panel width. With a
				// 500-pixel panel it is 485 − 190 = 295 wide. Its Top is set later in
				// pnlOrderInfo_Paint, which knows how many rows come first.
				int ofs = 235 - 45;
				int w = pnlOrderInfo.Width - 15;
				textBox_memo.Width = (w - ofs);
				textBox_memo.Left = ofs;
				textBox_memo.Text = m_orderItem.m_strMemo;
				this.textBox_memo.Show();
			}
			catch (Exception e)
			{
				// Any failure while loading is logged with its stack trace and flushed to file,
				// and construction continues. The dialog then shows whatever m_itemData held when
				// the exception occurred.
				CCommonLog.opeLog.LogToMemory(CCommonLog.LOG_NONE, "[orderInfoScreen     ]frmOrderInformation() : " + e.Message + " : " + e.GetType().ToString());
				CCommonLog.putLogStackTrace(CCommonLog.opeLog, e.StackTrace);
				CCommonLog.opeLog.FileOut();
			}

			// Always runs, because the catch above does not rethrow.
			clsOpeScnDB.CloseProc();
		}

		/// <summary>
		/// Extra pixels between text rows. Every paint handler adds this to Font.Height to get its
		/// row pitch.
		/// </summary>
		private int m_fontSpace = 2;	//フォント間のスペース
		/// <summary>
		/// Top and bottom padding of the header panel. It is counted twice in the header height
		/// computed in Load.
		/// </summary>
		private int m_offsetY = 5;	// ヘッダパネル高さの上下余白

        // ------------------
        // リオーダー用の設定
        // ------------------
		/// <summary>
		/// リオーダー設定をセットする
		/// </summary>
		/// <param name="ReorderData">リオーダー設定</param>
		/// <param name="bEnableMediaCounts">メディア枚数変更可否</param>
        public void SetReorderData(T_REORDER_REGIST_SETTINGS ReorderData, bool bEnableMediaCounts)
        {
            // Call this before the dialog loads. It switches the dialog into reorder mode, so Load
            // builds the reorder tab and starts the message thread instead of removing the tab.
            m_ReorderData = ReorderData;
            m_bEnableMediaCounts = bEnableMediaCounts;
            m_bReorder = true;
			// Priority and judge mode are kept aside because, after a channel change,
			// SetReorderSettingsWrapper lets CommonFunction.SetReorderSettings overwrite
			// m_ReorderData and then restores these two values.
			m_ePriority = ReorderData.Priority;
			m_eJudgeMode = ReorderData.JudgeMode;
			// The flag always starts cleared here. Only an OK from the channel list in
			// buttonPchSelect_Click sets it again.
			m_ReorderData.bIsChannelChange = false;	// チャンネル変更フラグOFF
        }

		/// <summary>
		/// 初回オーダー設定をセットする
		/// </summary>
		/// <param name="FirstOrderSetting"></param>
		public void SetFirstOrderSettings(T_REORDER_FIRST_ORDER_SETTINGS FirstOrderSetting)
		{
			// Needed before the reorder tab is built. SetReorderTabResources may overwrite
			// InputMediaCHSID, and IsChannelChangeButtonEnable, ChekcIsUploadReorder and
			// SetReorderSettingsWrapper all read these settings.
			m_FirstOrderSettings = FirstOrderSetting;
		}

		/// <summary>
		/// 初回オーダー設定を取得する
		/// </summary>
		/// <returns></returns>
		public T_REORDER_FIRST_ORDER_SETTINGS GetFirstOrderSettings()
		{
			// Returns the settings including any CHSID that SetReorderTabResources replaced for
			// the unknown channel 9999.
			return m_FirstOrderSettings;
		}

		/// <summary>
		/// リオーダー設定を取得する
		/// </summary>
		/// <returns></returns>
		public T_REORDER_REGIST_SETTINGS GetReprderData()
		{
			// Holds the operator's choices only after btnClose_Click has run tabReorder_DataSet,
			// so read it after the dialog returns OK.
			return m_ReorderData;
		}

		#region frmOrderInformation_Load
		/// <summary>
		/// イベント - フォーム読込時に発生<br/>
		/// </summary>
		/// <param name="sender">イベントの発生元</param>
		/// <param name="e">発生したイベントのデータが格納されているEventArgs</param>
		private void frmOrderInformation_Load(object sender, System.EventArgs e)
		{
			// 言語設定
			this.Font = new Font(CMessageMan.getMessage(FontResourceMessageId), this.Font.Size);

			// Static fonts for the print information panel, 16 and 10 points. They are rebuilt
			// each time a dialog loads and are shared by all instances.
			m_FontL = new Font(CMessageMan.getMessage(FontResourceMessageId), 16f);
			m_FontS = new Font(CMessageMan.getMessage(FontResourceMessageId), 10f);

			// The image tab, close button and image list follow the localized font set just above;
			// the reorder controls get it later in SetReorderTabResources.
			tabImageInfo.Font = this.Font;
			btnClose.Font = this.Font;
			lstImageInfo.Font = this.Font;

			this.Text = CMessageMan.getMessage((int)UINoMessageID.PCHListInformation);
            //タブ名の文言変更(複写用データ → リオーダー)
            tabReorderInfo.Text = CMessageMan.getMessage((int)UINoMessageID.Repreint);
            //タブ名の文言変更(リオーダー→オーダー情報)
            tabOrderInfo.Text = CMessageMan.getMessage((int)UINoMessageID.OrderInformation);
			tabImageInfo.Text = CMessageMan.getMessage((int)UINoMessageID.ImageInformation);
			tabOutputInfo.Text = CMessageMan.getMessage((int)UINoMessageID.OutputInformation);
			this.tabReserveInfo.Text = CMessageMan.getMessage((int)UINoMessageID.ReserveInfo);	// 予約情報
			this.tabPrintInfo.Text = CMessageMan.getMessage((int)UINoMessageID.OpeScnPrintInfoTabTitle);	// プリント情報
			// The print information panel is hidden and its tab is removed right below.
			this.pnlPrintInfo.Visible = false;

			// プリント情報は使用しないためタブを削除
			{
				// Tab indexes follow the order the designer adds them: reorder 0, order 1, image
				// 2, output 3, reserve 4, print 5. The print tab (5) is removed first and the
				// reserve tab (4) next, so lower indexes stay valid. Example: with reservation off
				// and no reorder data, only the order, image and output tabs remain.
				TabPage tabRemove = this.tabInformation.TabPages[5];
				this.tabInformation.TabPages.Remove(tabRemove);
				tabRemove.Dispose();
			}

			// 予約機能OFFの場合は予約情報タブを削除
			if (!this.m_orderItem.RESERVE.dispFlag)
			{
				this.pnlReserveInfo.Visible = false;

				// Index 4 is still the reserve tab here because only index 5 has been removed so
				// far.
				TabPage tabRemove = this.tabInformation.TabPages[4];
				this.tabInformation.TabPages.Remove(tabRemove);
				tabRemove.Dispose();
			}

			// [戻る] ボタン
			btnClose.Text = CMessageMan.getMessage((int)UINoMessageID.GoBack);
            //「仕上がりチェック完了」ボタン
            buttonPickOut.Text = CMessageMan.getMessage((int)UINoMessageID.Error_20067);

            // AM用の調整ページの場合、[仕上がりチェック完了] ボタンを無効にする
            if (this.m_orderItem.IsPhotoBookCorrectOrder)
            {
                // Photo book correction orders cannot use local pick-out.
                buttonPickOut.Enabled = false;
            }
            // 読込PDFファイルがある場合には、ローカルPickOutを行わない
            if (this.m_IsReadPDF == 1)
            {
                // Orders with a PDF read file also cannot use local pick-out.
                this.buttonPickOut.Enabled = false;
            }

            // Any frame flagged as having no image disables pick-out. The loop stops at the first
            // such frame.
            for (int index = 0; index < this.m_itemData.IsNoneImage.Count; index++)
            {
                if (this.m_itemData.IsNoneImage[index] == true)
                {
                    this.buttonPickOut.Enabled = false;
                    break;
                }
            }
			
			//「フレームプリンタの変更」ボタン
			this.buttonChangePrinter.Text = CMessageMan.getMessage((int)UINoMessageID.ChangePrinter);

			// [フィルム] リストビューヘッダ
			colID.Text = CMessageMan.getMessage((int)UINoMessageID.PrintListHeaderID);
			colFileName.Text = CMessageMan.getMessage((int)UINoMessageID.PrintListHeaderFileName);
			colSize.Text = CMessageMan.getMessage((int)UINoMessageID.PrintListHeaderSize);

			if (this.m_ProcType == true)
			{
				// The header bar is green for orders in processing and orange for finished orders.
				picBar.BackColor = Color.FromArgb(158, 202, 34);
			}
			else
			{
				picBar.BackColor = Color.FromArgb(231, 101, 31);
			}

			//パネルの高さを求める
			int height = this.Font.Height;
			if (m_ProcType == true)
			{
				// Processing orders show two header rows and finished orders three, because the
				// status row is added. With a 12-pixel font, processing gives 24 + 4 + 10 = 38
				// pixels and finished gives 36 + 2 + 10 = 48.
				pnlHeder.Height = ((height * 2) + (m_fontSpace * 2)) + (m_offsetY * 2);
			}
			else
			{
				pnlHeder.Height = ((height * 3) + (m_fontSpace)) + (m_offsetY * 2);
			}

			//リストビューに画像情報を表示。
			if ((this.m_orderItem.IsWGDVDOrder == false) && (this.m_itemData.ID.Count > 0))
			{
				// One list row per image ID. fileName and size are indexed in step with ID, so the
				// lists filled by getOrderData must stay the same length.
				for (int i = 0; i < this.m_itemData.ID.Count; i++)
				{
					string[] str = new string[3];
					str[0] = this.m_itemData.ID[i];
					str[1] = this.m_itemData.fileName[i];

					// When image loading is turned off (IsEditImageLoad is nonzero), the size
					// column shows "---" instead of a size.
					if (this.m_orderItem.IsEditImageLoad == 0)
					{
					    str[2] = this.m_itemData.size[i];
					}
					else
					{
						str[2] = "---"; // 画像読み込まない指定だったらリンク切れとするため
					}

					ListViewItem listitem = new ListViewItem(str);
					lstImageInfo.Items.Add(listitem);
				}
			}

			// リオーダー関係の処理
			if (m_bReorder)
			{
				// リオーダータブ生成
				tabReorder_Load(sender, e);
			}
			else
			{
				// リオーダー非表示
				btnCancel.Visible = false;

				// Without reorder data, the cancel button is hidden and the reorder tab at index 0
				// is removed. This runs after the removals at indexes 5 and 4, which is why those
				// indexes were still valid.
				TabPage tabRemove = tabInformation.TabPages[0];
				tabInformation.TabPages.Remove(tabRemove);
				tabRemove.Dispose();
			}
			// 前面表示
			this.BringToFront();
		}
		#endregion // frmOrderInformation_Load
		#region btnClose_Click
		/// <summary>
		/// イベント - 指定されたコントロールがクリックされたときに発生<br/>
		/// </summary>
		/// <param name="sender">イベントの発生元</param>
		/// <param name="e">発生したイベントのデータが格納されているEventArgs</param>
		private void btnClose_Click(object sender, System.EventArgs e)
		{
			// In reorder mode this is the reprint button, since SetReorderTabResources replaces
			// its text. Otherwise it just closes the dialog.
			CCommonLog.opeLog.LogToMemory(CCommonLog.LOG_LEVEL_DEBUG, "[orderInfoScreen     ]" + string.Format("オーダー詳細表示ダイアログ操作 : 戻るボタン押下"));

			// The UI values are copied into m_ReorderData before validation, so the check below
			// sees the operator's current choice.
			if (this.m_bReorder)
			{
				tabReorder_DataSet();

                // When media output is chosen, the service name must exactly match a configured
                // media out service. Otherwise error 10012 is shown, this thread blocks on
                // commonGlobal.ErrAttn10012Semaphore until it is released elsewhere, and the
                // dialog stays open.
                if (m_ReorderData.bMedia == true && !CheckServiceName())
                {
                    CtrlCommon.DispErrorAttention((uint)ErrorNo.Err10012, 0);
                    commonGlobal.ErrAttn10012Semaphore.WaitOne();
                    return;
                }
            }
			// OK tells the caller to read GetReprderData. Outside reorder mode, the result only
			// signals a normal close.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
		#endregion // btnClose_Click


        /// <summary>
        /// メディアサービス名のチェック
        /// </summary>
        /// <returns></returns>
        private bool CheckServiceName()
        {
            // Compares the reorder service name with each service in the loaded media out config,
            // using exact, case-sensitive string equality. It returns true on the first match, and
            // false when nothing matches or when reading the config throws.
            bool bRet;
            try
            {
                foreach (MediaOutService service in CCommonMediaOutConfigXml.MediaOutConfigXml.m_VMediaOutService)
                {
                    if (service.m_FName == m_ReorderData.strServiceName)
                    {
                        return true;
                    }
                }
                CCommonLog.opeLog.LogToMemory(CCommonLog.LOG_LEVEL_DEBUG, string.Format("Service Name is NOT EXISTS!!  ServiceName : {0}", m_ReorderData.strServiceName));
                bRet = false;
            }
            catch (Exception e)
            {
                CCommonLog.opeLog.LogToMemory(CCommonLog.LOG_NONE, string.Format("Exception : CheckServiceName()  Message : {0}", e.Message));
                CCommonLog.putLogStackTrace(CCommonLog.opeLog, e.StackTrace);
                bRet = false;
            }

            return bRet;
        }

		#region pnlHeder_Paint
		/// <summary>
		/// イベント - 表示されるときに発生<br/>
		/// オーダー詳細表示用オーダー情報テーブル<br/>
		/// ヘッダ表示<br/>
		/// </summary>
		/// <description>
		/// 処理状態 (処理済みの場合のみ)
		/// 終了理由 (処理済みの場合のみ)
		/// </description>
		/// <param name="sender">イベントの発生元</param>
		/// <param name="e">発生したイベントのデータが格納されているEventArgs</param>
		private void pnlHeder_Paint(object sender, PaintEventArgs e)
		{
			// Header rows sit at y = 0, one pitch and two pitches, with labels at x = 0 and values
			// at x = 120. With a 12-pixel font the rows are at 0, 14 and 28.
			int height = this.Font.Height;
			int top = height + m_fontSpace;
			int top2 = (height + m_fontSpace) * 2;

			int hitariLeft = 120;

			e.Graphics.DrawString(
								CMessageMan.getMessage((int)UINoMessageID.OutputManageNo),
								this.Font,
								Brushes.White,
								0, 0);

			// オーダーNo
			e.Graphics.DrawString(
				this.m_orderItem.Order_No_Disp,
				this.Font,
				Brushes.White,
				hitariLeft,
				0);

			e.Graphics.DrawString(
								CMessageMan.getMessage((int)UINoMessageID.HostInformation),
								this.Font,
								Brushes.White,
								0, top);

			e.Graphics.DrawString(
								this.m_orderItem.Src_Host_Name,
								this.Font,
								Brushes.White,
								hitariLeft, top);


			// The status row is drawn only for finished orders, matching the three-row height set
			// in Load. A reason other than the three listed draws the label with no value.
			if (m_ProcType == false)
			{
				e.Graphics.DrawString(
					CMessageMan.getMessage((int)UINoMessageID.State),
					this.Font,
					Brushes.White,
					0, top2);

				switch (this.m_orderItem.resultReason)
				{
					case eOpeScreenOrderResultReason.OpeScreenOrderResultReasonNormalFinish:
						{
							e.Graphics.DrawString(
								CMessageMan.getMessage((int)UINoMessageID.Normal),
								this.Font, Brushes.White, hitariLeft, top2);
							break;
						}
					case eOpeScreenOrderResultReason.OpeScreenOrderResultReasonError:
						{
							e.Graphics.DrawString(
								CMessageMan.getMessage((int)UINoMessageID.Error),
								this.Font, Brushes.White, hitariLeft, top2);
							break;
						}
					case eOpeScreenOrderResultReason.OpeScreenOrderResultReasonSave:
						{
							e.Graphics.DrawString(
								CMessageMan.getMessage((int)UINoMessageID.WaitToTransfer),
								this.Font, Brushes.White, hitariLeft, top2);
							break;
						}
				}
			}

		}
		#endregion // pnlHeder_Paint
		#region pnlOrderInfo_Paint
		/// <summary>
		/// イベント - 表示されるときに発生<br/>
		/// オーダー詳細表示用オーダー情報テーブル<br/>
		/// オーダー情報パネル描画パラメータ<br/>
		/// </summary>
		/// <param name="sender">イベントの発生元</param>
		/// <param name="e">発生したイベントのデータが格納されているEventArgs</param>
		private void pnlOrderInfo_Paint(object sender, PaintEventArgs e)
		{
			// Rows are multiples of the pitch offset by t, the number of input media type lines
			// (at least 1). Row t holds the image count and t+2 the total; t+3 to t+5 hold C, P
			// and H, then index, media, service, priority (t+10), size (t+12), dates (t+14, t+15)
			// and memo (t+17). Separators sit half a row below t+1, t+9, t+11, t+13 and t+16.
			int height = this.Font.Height;
			int height2 = height / 2;
			int heightPlus = height + m_fontSpace;

			// This value column x matches the 190 the constructor uses to place the memo box.
			int left = 190;

			Pen pen = new Pen(Brushes.White);

			int t = 0;
			int i = 0;

			int x = 5;
			int w = pnlOrderInfo.Width - 15;
			//媒体
			for (i = 0; i < this.m_itemData.inputMediaTypeName.Count; i++)
			{
				e.Graphics.DrawString(
								this.m_itemData.inputMediaTypeName[i],
									  this.Font,
									  Brushes.White,
									  left,
									  (heightPlus * i));

			}
			e.Graphics.DrawString(
								CMessageMan.getMessage((int)UINoMessageID.MediaTypeIndicate),
								this.Font,
								Brushes.White,
								0, 0);
			// With no media type lines, t is forced to 1, so the first value row never overlaps
			// the media label at row 0. Example: two media type names put the image count on row
			// 2, at y = 28 with a 14-pixel pitch.
			t = this.m_itemData.inputMediaTypeName.Count;
			if (t == 0)
			{
				t = 1;
			}

			e.Graphics.DrawString(
				CMessageMan.getMessage((int)UINoMessageID.TotalNumberOfPrintsIndicate),
				this.Font,
				Brushes.White,
				0, (heightPlus * t));

			e.Graphics.DrawString(
								CMessageMan.getMessage((int)UINoMessageID.PrintOrderNumberHeader),
									  this.Font,
									  Brushes.White,
									  0,
									  (heightPlus * (t + 2)));

			e.Graphics.DrawString(
				CMessageMan.getMessage((int)UINoMessageID.PL15ClassPrintPreferenceType),
				this.Font,
				Brushes.White,
				30, (heightPlus * (t + 3)));

			e.Graphics.DrawString(
				CMessageMan.getMessage((int)UINoMessageID.Reorder),
				this.Font,
				Brushes.White,
				30, (heightPlus * (t + 4)));

			e.Graphics.DrawString(
				CMessageMan.getMessage((int)UINoMessageID.PrintFail),
				this.Font,
				Brushes.White,
				30, (heightPlus * (t + 5)));

			e.Graphics.DrawString(
				CMessageMan.getMessage((int)UINoMessageID.IndexesNum),
				this.Font,
				Brushes.White,
				0, (heightPlus * (t + 6)));

			e.Graphics.DrawString(
				CMessageMan.getMessage((int)UINoMessageID.MediaNum),
				this.Font,
				Brushes.White,
				0, (heightPlus * (t + 7)));

			e.Graphics.DrawString(
				CMessageMan.getMessage((int)UINoMessageID.ServiceName),
				this.Font,
				Brushes.White,
				0, (heightPlus * (t + 8)));

			e.Graphics.DrawString(
				CMessageMan.getMessage((int)UINoMessageID.PriorityIndicate),
				this.Font,
				Brushes.White,
				0, (heightPlus * (t + 10)));

			e.Graphics.DrawString(
				CMessageMan.getMessage((int)UINoMessageID.TotalFilesSize),
				this.Font,
				Brushes.White,
				0, (heightPlus * (t + 12)));

			e.Graphics.DrawString(
				CMessageMan.getMessage((int)UINoMessageID.PrintlistHeaderReceipt),
				this.Font,
				Brushes.White,
				0, (heightPlus * (t + 14)));

			if (m_ProcType == false)
			{
				e.Graphics.DrawString(
					CMessageMan.getMessage((int)UINoMessageID.FinishDateTime),
					this.Font,
					Brushes.White,
					0, (heightPlus * (t + 15)));
			}
			// Each separator is drawn half a font height below its row, so it falls between two
			// text rows.
			e.Graphics.DrawLine(pen, x, (heightPlus * (t + 1)) + height2, w, (heightPlus * (t + 1)) + height2);
			e.Graphics.DrawLine(pen, x, (heightPlus * (t + 9)) + height2, w, (heightPlus * (t + 9)) + height2);
			e.Graphics.DrawLine(pen, x, (heightPlus * (t + 11)) + height2, w, (heightPlus * (t + 11)) + height2);
			e.Graphics.DrawLine(pen, x, (heightPlus * (t + 13)) + height2, w, (heightPlus * (t + 13)) + height2);

			// 媒体 = DVD時は 0 を表示
			if (this.m_orderItem.IsWGDVDOrder)
			{
				e.Graphics.DrawString(
					"0",
					this.Font,
					Brushes.White,
					left, heightPlus * t);
			}
			else
			{
				// The image count shown is the number of frames whose IsNoneImage flag is false,
				// not ID.Count. For example, flags [false, true, false] show 2.
				int TotalCnt;
				TotalCnt = 0;
				for (int p = 0; p < m_itemData.IsNoneImage.Count; p++)
				{
					if (m_itemData.IsNoneImage[p] == false)
					{
						TotalCnt++;
					}
				}
				e.Graphics.DrawString(
					TotalCnt.ToString(),
					this.Font,
					Brushes.White,
					left, heightPlus * t);
			}

			// 枚数
			int DuplexSizePrintQty = 0;
			// For duplex orders (any DuplexPrintingDispInfo entry), each print count is halved
			// with integer division. A total of 10 shows 5, and 7 shows 3.
			if (this.m_orderItem.DuplexPrintingDispInfo.Count <= 0)
			{
				DuplexSizePrintQty = m_itemData.totalCount;
			}
			else
			{
				DuplexSizePrintQty = m_itemData.totalCount / 2;
			}
			e.Graphics.DrawString(
				DuplexSizePrintQty.ToString(),
				this.Font,
				Brushes.White,
				left, heightPlus * (t + 2));

			// Cプリント数
			if (this.m_orderItem.DuplexPrintingDispInfo.Count <= 0)
			{
				DuplexSizePrintQty = m_itemData.C;
			}
			else
			{
				DuplexSizePrintQty = m_itemData.C / 2;
			}
			e.Graphics.DrawString(
				DuplexSizePrintQty.ToString(),
				this.Font,
				Brushes.White,
				left, heightPlus * (t + 3));

			// Pプリント数
			if (this.m_orderItem.DuplexPrintingDispInfo.Count <= 0)
			{
				DuplexSizePrintQty = m_itemData.P;
			}
			else
			{
				DuplexSizePrintQty = m_itemData.P / 2;
			}
			e.Graphics.DrawString(
				DuplexSizePrintQty.ToString(),
				this.Font,
				Brushes.White,
				left, heightPlus * (t + 4));

			// Hプリント数
			if (this.m_orderItem.DuplexPrintingDispInfo.Count <= 0)
			{
				DuplexSizePrintQty = m_itemData.H;
			}
			else
			{
				DuplexSizePrintQty = m_itemData.H / 2;
			}
			e.Graphics.DrawString(
				DuplexSizePrintQty.ToString(),
				this.Font,
				Brushes.White,
				left, heightPlus * (t + 5));

			// インデックス数
			if (m_itemData.indexCount > 0)
			{
				e.Graphics.DrawString(
					m_itemData.indexCount.ToString(),
					this.Font,
					Brushes.White,
					left, heightPlus * (t + 6));
			}

			// メディア枚数
			if (m_itemData.mediaCount > 0)
			{
				e.Graphics.DrawString(
					m_itemData.mediaCount.ToString(),
					this.Font,
					Brushes.White,
					left, heightPlus * (t + 7));

				// サービス名称
				e.Graphics.DrawString(
					m_itemData.mediaService,
					this.Font,
					Brushes.White,
					left, heightPlus * (t + 8));
			}

			// 仕上がり
			switch (this.m_orderItem.priority)
			{
				case eOpeScreenOrderPriority.OPESCREENORDER_NORMAL:
					{
						e.Graphics.DrawString(
							CMessageMan.getMessage((int)UINoMessageID.Emergency),
							this.Font,
							Brushes.White,
							left, heightPlus * (t + 10));
						break;
					}
				case eOpeScreenOrderPriority.OPESCREENORDER_EMERGENCY:
					{
						e.Graphics.DrawString(
							CMessageMan.getMessage((int)UINoMessageID.OpnScn_Normal),
							this.Font,
							Brushes.White,
							left, heightPlus * (t + 10));
						break;
					}
				case eOpeScreenOrderPriority.OPESCREENORDER_INTERRUPT:
					{
						e.Graphics.DrawString(
							CMessageMan.getMessage((int)UINoMessageID.OpnScn_Interruption),
							this.Font,
							Brushes.White,
							left, heightPlus * (t + 10));
						break;
					}
				case eOpeScreenOrderPriority.OPESCREENORDER_FIRST:
					{
						e.Graphics.DrawString(
							CMessageMan.getMessage((int)UINoMessageID.OrderTypePrearrange),
							this.Font,
							Brushes.White,
							left, heightPlus * (t + 10));
						break;
					}
			}

			// 総ファイルサイズ
			double size = m_itemData.totalFileSize / 1024.0 / 1024.0;
            e.Graphics.DrawString(
								size.ToString("0.0") + "MB",
									  this.Font,
									  Brushes.White,
									  left, heightPlus * (t + 12));

			uint ConfigFCalDspStyle;
			// The date format comes from the system settings: 0 is year/month/day, 1 is
			// month/day/year and 2 is day/month/year. Any other value leaves both date rows empty.
			// The finish time is drawn only for finished orders.
			ConfigFCalDspStyle = (uint)CCommonConfigXml.configXml.m_FSystem_Settings.m_FCal_Dsp_Style;
			switch (ConfigFCalDspStyle)
			{
				// 受付日時/処理完了
				case 0:
					// 受付日時
					e.Graphics.DrawString(
						m_orderItem.receipt.ToString("yyyy/MM/dd HH:mm:ss"),
						this.Font,
						Brushes.White,
						left, heightPlus * (t + 14));

					if (m_ProcType == false)
					{
						// 完了日時
						e.Graphics.DrawString(
							m_orderItem.finished.ToString("yyyy/MM/dd HH:mm:ss"),
							this.Font,
							Brushes.White,
							left, heightPlus * (t + 15));
					}
					break;

				// 受付日時/処理完了
				case 1:
					{
						// 受付日時
						e.Graphics.DrawString(
							m_orderItem.receipt.ToString("MM/dd/yyyy HH:mm:ss"),
							this.Font,
							Brushes.White,
							left, heightPlus * (t + 14));

						if (m_ProcType == false)
						{
							// 完了日時
							e.Graphics.DrawString(
								m_orderItem.finished.ToString("MM/dd/yyyy HH:mm:ss"),
								this.Font,
								Brushes.White,
								left, heightPlus * (t + 15));
						}
						break;
					}

				// 受付日時/処理完了
				case 2:
					{
						// 受付日時
						e.Graphics.DrawString(
							m_orderItem.receipt.ToString("dd/MM/yyyy HH:mm:ss"),
							this.Font,
							Brushes.White,
							left, heightPlus * (t + 14));

						if (m_ProcType == false)
						{
							// 完了日時
							e.Graphics.DrawString(
								m_orderItem.finished.ToString("dd/MM/yyyy HH:mm:ss"),
								this.Font,
								Brushes.White,
								left, heightPlus * (t + 15));
						}
						break;
					}
			}

			//線を描画
			int yukai;
			// The line below the finish time row separates the dates from the memo.
			yukai = (heightPlus * (t + 16)) + height2;
			 e.Graphics.DrawLine(pen, x, yukai, w, yukai);

			e.Graphics.DrawString(
								CMessageMan.getMessage((int)UINoMessageID.Memo),
								this.Font,
								Brushes.White,
								0, heightPlus * (t + 17));
			// The memo box follows the row count, so more media type lines push it further down.
			// It is repositioned on every repaint.
			this.textBox_memo.Top = heightPlus * (t + 17);
		}
		#endregion // pnlOrderInfo_Paint
		#region pnlImageInfo_Paint
		#region pnlOutputInfo_Paint
		/// <summary>
		/// イベント - 表示されるときに発生<br/>
		/// オーダー詳細表示用オーダー情報テーブル<br/>
		/// 出力情報パネル描画パラメータ<br/>
		/// </summary>
		/// <param name="sender">イベントの発生元</param>
		/// <param name="e">発生したイベントのデータが格納されているEventArgs</param>
		private void pnlOutputInfo_Paint(object sender, PaintEventArgs e)
		{
			try
			{
				// Paper rows start at row 2, frame printer rows at row 8 and media rows at row 19,
				// with counts drawn at x = 150. The media section, its unit label and its
				// separator are all skipped in EZLab mode.
				int height = this.Font.Height;
				int height2 = height / 2;
				int heightPlus = height + m_fontSpace;

				int left = 150;

				// 用紙
				e.Graphics.DrawString(
				CMessageMan.getMessage((int)UINoMessageID.Paper),
				this.Font,
				Brushes.White,
				0, 0);

				// フレームプリンタ
				e.Graphics.DrawString(
				CMessageMan.getMessage((int)UINoMessageID.Printer),
				this.Font,
				Brushes.White,
				0, heightPlus * 6);
				// メディアプリンタ
				if(RunningMode.IsEZLabMode() == false)
				{
					e.Graphics.DrawString(
						CMessageMan.getMessage((int)UINoMessageID.MediaOutputStatus),
						this.Font,
						Brushes.White,
						0, heightPlus * 17);
				}

				e.Graphics.DrawString(
					CMessageMan.getMessage((int)UINoMessageID.Unit),
									  this.Font,
									  Brushes.White,
									  left,
										  heightPlus * 6);

				if (RunningMode.IsEZLabMode() == false)
				{
					e.Graphics.DrawString(
						CMessageMan.getMessage((int)UINoMessageID.Unit),
										  this.Font,
										  Brushes.White,
										  left,
											  heightPlus * 17);
				}

				Pen pen = new Pen(Brushes.White);

				int x = 5;
				int w = pnlOrderInfo.Width - 15;
				e.Graphics.DrawLine(pen, x, heightPlus + height2, w, heightPlus + height2);
				e.Graphics.DrawLine(pen, x, (heightPlus * 7) + height2, w, (heightPlus * 7) + height2);
				if(RunningMode.IsEZLabMode() == false)
				{
					e.Graphics.DrawLine(pen, x, (heightPlus * 18) + height2, w, (heightPlus * 18) + height2);
				}

				// The widest paper name is measured first. If it plus 15 pixels exceeds 150, the
				// paper count column moves to x = 300; a 140-pixel name gives 155, so the counts
				// move.
				int i = 0;
				float max = 0;
				float buf = 0;
				//用紙名が長い場合は枚数の表示位置を離す。
                for (i = 0; i < this.m_itemData.paperName.Count; i++)
				{
					buf = e.Graphics.MeasureString(this.m_itemData.paperName[i], this.Font).Width;
					if (buf > max)
					{
						max = buf;
					}
				}

				int paperLeft = left;
				if (max + 15 > paperLeft)
				{
					paperLeft = 300;
				}
                e.Graphics.DrawString(
                           CMessageMan.getMessage((int)UINoMessageID.Unit),
                           this.Font,
                           Brushes.White,
                           paperLeft,
                               0);

                // The counter lists are indexed in step with their name lists. A shorter counter
                // list throws, which the catch below logs, and the rest of the panel stays
                // undrawn.
                if (this.m_itemData.paperCounter != null)
				{
					//用紙名
					if(this.m_itemData.paperName.Count > 0)
					{
						//用紙印刷数
						for (i = 0; i < this.m_itemData.paperName.Count; i++)
						{
							// Names are clipped into a rectangle that ends at the count column, so
							// long names cannot overlap the counts.
							e.Graphics.DrawString(
								this.m_itemData.paperName[i],
								this.Font,
								Brushes.White,
								new Rectangle(20, (heightPlus * (2 + i)), paperLeft - 20, Font.Height));
							e.Graphics.DrawString(
								this.m_itemData.paperCounter[i].ToString(),
								this.Font,
								Brushes.White,
								paperLeft,
								(heightPlus * (2 + i)));
						}
					}

					//フレームプリンタ名
					if (this.m_itemData.printerName.Count > 0)
					{
						//フレームプリンタ印刷数
						for (i = 0; i < this.m_itemData.printerName.Count; i++)
						{
							e.Graphics.DrawString(
								this.m_itemData.printerName[i],
														  this.Font,
														  Brushes.White,
														  20,
															  (heightPlus * (8 + i)));
							e.Graphics.DrawString(
																  this.m_itemData.printerCounter[i].ToString(),
																  this.Font,
																  Brushes.White,
																  left,
																  (heightPlus * (8 + i)));
						}
					}

					//メディアプリンタ名
					if (this.m_itemData.mediaName.Count > 0 && !RunningMode.IsEZLabMode())
					{
						//メディアプリンタ印刷数
						for (i = 0; i < this.m_itemData.mediaName.Count; i++)
						{
							e.Graphics.DrawString(
								this.m_itemData.mediaName[i],
																  this.Font,
																  Brushes.White,
																  20,
																  (heightPlus * (19 + i)));
							e.Graphics.DrawString(
																  this.m_itemData.mediaCounter[i].ToString(),
																  this.Font,
																  Brushes.White,
																  left,
																  (heightPlus * (19 + i)));
						}
					}
				}
			}
			catch (Exception ee)
			{
				// Drawing errors are logged and not rethrown, so a bad repaint does not end the
				// dialog.
				CCommonLog.opeLog.LogToMemory(CCommonLog.LOG_NONE, "[orderInfoScreen     ]" + ee.Message + " : " + ee.GetType().ToString());
				CCommonLog.putLogStackTrace(CCommonLog.opeLog, ee.StackTrace);
			}
		}
		#endregion // pnlOutputInfo_Paint

		#region Override : processCmdKey
		/// <summary>
		/// 現在のフォームで、特定のキーが押されると呼び出されます ( F12 等 )
		/// </summary>
		/// <param name="msg"></param>
		/// <param name="keyData"></param>
		/// <returns></returns>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// F12 closes the dialog. With no DialogResult set, a modal form closed this way
			// reports Cancel, so tabReorder_DataSet is not run. Base key processing still runs
			// afterward.
			if (msg.Msg == WM_KEYDOWN
				|| msg.Msg == WM_SYSKEYDOWN)
			{
				switch (keyData)
				{
					// [F12] Escape
					case Keys.F12:
						{
							this.Close();
							break;
						}
				}
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}
		#endregion // Override : processCmdKey

		#region pnlReserveInfo_Paint
		/// <summary>
		/// イベント - 表示されるときに発生<br/>
		/// オーダー詳細表示用オーダー情報テーブル<br/>
		/// 予約情報パネル描画パラメータ<br/>
		/// </summary>
		/// <param name="sender">イベントの発生元</param>
		/// <param name="e">発生したイベントのデータが格納されているEventArgs</param>
		private void pnlReserveInfo_Paint(object sender, PaintEventArgs e)
		{
			try
			{
				int height = this.Font.Height;
				int height2 = height / 2;
				int heightPlus = height + m_fontSpace;

				// Values start at x = 100 and indented notes at x = 190. Rows are offsets from y =
				// 5 in whole and half-row steps; with a 14-pixel pitch, 3/2 rows gives 21 pixels
				// after integer division.
				int left		= 100;				// 値描画 X 座標
				int nIndent		= 190;				// インデント X 座標 OFFSET
				int nPosY		= 5;				// 文字列描画 開始 Y 座標

				Pen pen = new Pen(Brushes.White);
				int x = 5;
				int w = pnlReserveInfo.Width - 15;

				// 予約状態指示
				e.Graphics.DrawString(
					CMessageMan.getMessage((int)UINoMessageID.ReserveStateIndicate),
					this.Font,
					Brushes.White,
					0, nPosY);

				e.Graphics.DrawLine(pen, x, heightPlus + height2, w, heightPlus + height2);

				// StateMessageID is a message ID, resolved through CMessageMan just like the fixed
				// labels.
				e.Graphics.DrawString(
					CMessageMan.getMessage(this.m_orderItem.RESERVE.StateMessageID),
					this.Font,
					Brushes.White,
					left, nPosY + heightPlus * 3 / 2);

				e.Graphics.DrawString(
					CMessageMan.getMessage((int)UINoMessageID.ReserveReasonIndicate),
					this.Font,
					Brushes.White,
					0, nPosY + heightPlus * 4);

				// A nonzero reason draws the detail label, a separator, a version note beside the
				// reason row and the reason message itself. A zero reason draws only the
				// unknown-reason note in that spot.
				if (this.m_orderItem.RESERVE.nReason != 0)
				{
					e.Graphics.DrawString(
						CMessageMan.getMessage((int)UINoMessageID.ReserveReasonDetailIndicate),
						this.Font,
						Brushes.White,
						0, nPosY + heightPlus * 6);

					e.Graphics.DrawLine(pen, x, (heightPlus * 7) + height2, w, (heightPlus * 7) + height2);

					// バージョンによっては非対応
					e.Graphics.DrawString(
						CMessageMan.getMessage((int)UINoMessageID.NotCompatibleThisVersion),
						this.Font,
						Brushes.White,
						nIndent, nPosY + heightPlus * 4);

					e.Graphics.DrawString(
						CMessageMan.getMessage((int)this.m_orderItem.RESERVE.ReasonMessageID),
						this.Font,
						Brushes.White,
						left, nPosY + heightPlus * 15 / 2);
				}
				else
				{
					// 理由不明
					e.Graphics.DrawString(
						CMessageMan.getMessage((int)UINoMessageID.NotSureReason),
						this.Font,
						Brushes.White,
						nIndent, nPosY + heightPlus * 4);
				}

				e.Graphics.DrawString(
					CMessageMan.getMessage((int)UINoMessageID.FileType),
					this.Font,
					Brushes.White,
					0, nPosY + heightPlus * 10);

				e.Graphics.DrawString(
					CMessageMan.getMessage((int)this.m_orderItem.RESERVE.FileTypeMessageID),
					this.Font,
					Brushes.White,
					nIndent, nPosY + heightPlus * 10);
			}
			catch (Exception ee)
			{
				CCommonLog.opeLog.LogToMemory(CCommonLog.LOG_NONE, "[orderInfoScreen     ]" + ee.Message + " : " + ee.GetType().ToString());
				CCommonLog.putLogStackTrace(CCommonLog.opeLog, ee.StackTrace);
			}
		}
		#endregion // pnlReserveInfo_Paint
		#endregion // pnlImageInfo_Paint

		#region CAU Reorder 関連
		/// <summary>
		/// [Cancel] ボタンクリック
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void btnCancel_Click(object sender, EventArgs e)
		{
			CCommonLog.opeLog.LogToMemory(CCommonLog.LOG_LEVEL_DEBUG, "[orderInfoScreen     ]" + "オーダー詳細表示ダイアログ操作 : キャンセルボタン押下");

			// Cancel tells the caller to ignore m_ReorderData, which still holds the values passed
			// to SetReorderData.
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// リオーダータブ生成
		/// </summary>
		void tabReorder_Load(object sender, EventArgs e)
		{
			// The controls are built from m_ReorderData first, and checkbox dependencies are
			// applied afterward to the resulting state.
			SetReorderTabResources();
			tabReorder_DataCheck();

			// Orders with a PDF read file get a locked priority, and tabReorder_DataSet also
			// forces Normal for them.
			if (m_IsReadPDF == 1)
			{
				// 読込PDFファイルがあった時は、処理優先度は使用不可に固定
				this.labelReorderPriority.Enabled = false;
				this.comboReorderPriority.Enabled = false;
			}

			//メッセージ処理用のキュー生成
			OpeOrderInfoQueueDefine.OpeOrderInfoQueue = new Queue<object>();

			//メッセージ受信スレッド開始
			this.m_OpeOrderInfoMessageThread = new ProcessThread(ReceiveOpeOrderInfoMessage);
			// BeginInvoke on the delegate runs ReceiveOpeOrderInfoMessage on a pool thread, and
			// the handle is kept so FormClosed can EndInvoke it. The queue above is a static slot
			// shared with whatever posts messages, so it is replaced for each dialog. The named
			// semaphore created next starts at 0 with a maximum of 500.
			this.m_IAsync = this.m_OpeOrderInfoMessageThread.BeginInvoke(null, null);
			//オーダー情報セマフォ作成
			frmOrderInformation.m_opeOrderInfoSemaphore = new Semaphore(0, 500, TALMEVEX_ORDER_INFORMATION_SCN_SEMAPHO_NAME);

		}

		/// <summary>
		/// リオーダータブの表示内容を設定する
		/// </summary>
        public void SetReorderTabResources()
        {
			// Rebuilds the whole reorder tab from m_ReorderData. It runs from Load and again after
			// a channel change, so every control state is reset from the data rather than from the
			// control's previous state.
			CCommonLog.opeLog.LogToMemory(CCommonLog.LOG_LEVEL_DEBUG, "[orderInfoScreen     ] " +
				string.Format("リオーダータブ生成 チャンネル番号 : {0},  OrderNo : {1},  OrderID : {2} ",
				this.m_ReorderData.nPrintChNo.ToString("000"),
				this.m_orderItem.Order_No_Disp,
				this.m_orderItem.Order_ID
				));
			// フォント設定
			labelReorderPrintCh.Font				= this.Font;
			labelReorderPrintChSelect.Font			= this.Font;
			labelReorderPrintTypeSelect.Font		= this.Font;
			labelReorderPrintType.Font				= this.Font;
			labelReorderJudgeMode.Font				= this.Font;
			labelReorderPriority.Font				= this.Font;
			checkReorderPrint.Font					= this.Font;
            checkReorderPrintRept.Font              = this.Font;
			checkReorderIndex.Font					= this.Font;
			checkReorderMedia.Font					= this.Font;
			checkReorderMediaLaunch.Font			= this.Font;
			checkReorderLabel.Font					= this.Font;
			numericReorderIndex.Font				= this.Font;
			numericReorderMedia.Font				= this.Font;
			numericReorderLabel.Font				= this.Font;
			comboReorderJudgeMode.Font				= this.Font;
			comboReorderPriority.Font				= this.Font;

			// 文字列設定
			this.Text								= CMessageMan.getMessage((int)UINoMessageID.Repreint);

			labelReorderPrintCh.Text				= CMessageMan.getMessage((int)UINoMessageID.ReorderPrintChLabel);
			labelReorderPrintType.Text				= CMessageMan.getMessage((int)UINoMessageID.ReorderPrintTypeLabel);
			labelReorderJudgeMode.Text				= CMessageMan.getMessage((int)UINoMessageID.RePrintJudgMode);
			labelReorderPriority.Text				= CMessageMan.getMessage((int)UINoMessageID.PriorityIndicate);

			checkReorderPrint.Text					= CMessageMan.getMessage((int)UINoMessageID.ReorderPrint);
            // Duplex orders label the repeat checkbox with the duplex count text instead of the
            // print repeat text.
            if (this.m_orderItem.DuplexPrintingDispInfo.Count > 0)
            {
                checkReorderPrintRept.Text = CMessageMan.getMessage((int)UINoMessageID.DuplexNumber);
            }
            else
            {
                checkReorderPrintRept.Text = CMessageMan.getMessage((int)UINoMessageID.ReorderPrintRept);
            }
			checkReorderIndex.Text					= CMessageMan.getMessage((int)UINoMessageID.ReorderIndex);
			checkReorderMedia.Text					= CMessageMan.getMessage((int)UINoMessageID.ReorderMedia);
			checkReorderMediaLaunch.Text			= CMessageMan.getMessage((int)UINoMessageID.ReorderMediaLaunch);
			checkReorderLabel.Text					= CMessageMan.getMessage((int)UINoMessageID.ReorderLabel);

			// In reorder mode the close button becomes the reprint button, and btnClose_Click
			// treats it that way.
			btnClose.Text							= CMessageMan.getMessage((int)UINoMessageID.Reprint);
			btnCancel.Text							= CMessageMan.getMessage((int)UINoMessageID.Cancel);
			buttonPchSelect.Text					= CMessageMan.getMessage((int)UINoMessageID.ChangePCH);

			bool bIsPchSelectButtonVisible			= false;
			bool bNoLabelRept						= false;
			bool bNoIndexRept						= false;
			bool bNoMedia							= false;
			bool bNoJudgeMode						= false;

			// The channel number picks the input type label and hides sections. Up to 300 is
			// normal output; 301–400 is PDF (hides print repeat, index, judge mode); 401–500 CSV;
			// 501–600 PC/OTF (hides index, media); 701–900 mobile; 9999 unknown intake. 601–700
			// and 901–9998 match no branch, so the label keeps its previous text and nothing is
			// hidden.
			if (this.m_ReorderData.nPrintChNo <= 300)
			{
				// 300番台 通常のプリントチャンネル
				labelReorderPrintTypeSelect.Text	= CMessageMan.getMessage((int)UINoMessageID.OutputOrder);
			}
			else if (this.m_ReorderData.nPrintChNo <= 400)
			{
				// 400番台 PDF受付
				labelReorderPrintTypeSelect.Text	= CMessageMan.getMessage((int)UINoMessageID.PDFReception);
				bNoLabelRept						= true;
				bNoIndexRept						= true;
				bNoJudgeMode						= true;
			}
			else if (this.m_ReorderData.nPrintChNo <= 500)
			{
				// 500番台 CSV受付
				labelReorderPrintTypeSelect.Text	= CMessageMan.getMessage((int)UINoMessageID.CSVFileReception);
			}
			else if (this.m_ReorderData.nPrintChNo <= 600)
			{
				// 600番台 PC/OTF受付
				labelReorderPrintTypeSelect.Text	= CMessageMan.getMessage((int)UINoMessageID.PC_OTFReception);
				bNoIndexRept						= true;
				bNoMedia							= true;
			}
			// 700番台
			else if (700 < this.m_ReorderData.nPrintChNo)
			{
				if (this.m_ReorderData.nPrintChNo <= 900)
				{
					// 700番台 モバイル受付
				    labelReorderPrintTypeSelect.Text = CMessageMan.getMessage((int)UINoMessageID.OutputOrder);
				}
				else if (this.m_ReorderData.nPrintChNo == UNKNOWN_PRINT_CH_NO) // CAU ＮＴＯ受付
			   {
					// For the unknown channel 9999, the channel number is hidden and the
					// first-order CHSID is replaced with 16. buttonPchSelect_Click passes the same
					// 16 to the channel list in this case.
					labelReorderPrintTypeSelect.Text = CMessageMan.getMessage((int)UINoMessageID.UnknownPrintType);
					bIsPchSelectButtonVisible = true;
					bNoMedia = true;
					bNoJudgeMode = false;

					// CAU非対応フラグを設定する
					m_FirstOrderSettings.InputMediaCHSID = CAU_UNSUPPORTED_CHSID;
				}
			}

			// Everything is made visible before the flags hide parts. This lets a second call
			// after a channel change show controls that the previous channel had hidden.
			labelReorderPrintCh.Visible						= true;
			labelReorderPrintChSelect.Visible				= true;
			checkReorderPrintRept.Visible					= true;
			numericReorderPrint.Visible						= true;
			checkReorderIndex.Visible						= true;
			numericReorderIndex.Visible						= true;
			checkReorderMedia.Visible						= true;
			checkReorderMediaLaunch.Visible					= true;
			checkReorderLabel.Visible						= true;
			numericReorderMedia.Visible						= true;
			numericReorderLabel.Visible						= true;
			labelReorderJudgeMode.Visible					= true;
			comboReorderJudgeMode.Visible					= true;
			checkReorderMediaLaunch.Visible					= true;

			// チャンネル番号の表示なし
			if (bIsPchSelectButtonVisible == true)
			{
				labelReorderPrintCh.Visible					= false;
				labelReorderPrintChSelect.Visible			= false;
			}
			else
			{
				labelReorderPrintChSelect.Text				= m_ReorderData.nPrintChNo.ToString("000");
			}

			// チャンネル番号による表示状態の変更
			if (bNoLabelRept == true)
			{
				checkReorderPrintRept.Visible				= false;
				numericReorderPrint.Visible					= false;
			}
			if (bNoIndexRept == true)
			{
				checkReorderIndex.Visible					= false;
				numericReorderIndex.Visible					= false;
			}
			if (bNoMedia == true)
			{
				checkReorderMedia.Visible					= false;
				checkReorderMediaLaunch.Visible				= false;
				checkReorderLabel.Visible					= false;
				numericReorderMedia.Visible					= false;
				numericReorderLabel.Visible					= false;
			}
			if (bNoJudgeMode == true)
			{
				labelReorderJudgeMode.Visible				= false;
				comboReorderJudgeMode.Visible				= false;
			}

			// EZ-Lab で MediaLaunch がない場合はCheckBoxを表示しない
			if (RunningMode.IsEZLabMode() == true)
			{
				// In EZLab mode without controller media mode, the media launch box is hidden.
				if (CCommonConfigXml.IsControllerMediaMode() == false)
			{
				checkReorderMediaLaunch.Visible				= false;
			}
			}

			// 枚数表示
            if (m_ReorderData.bPrint_Org)
            {
                // The _Org flags record which outputs the original order had, and only those can
                // be checked for reprint. The print count is loaded only when original prints
                // existed.
                checkReorderPrint.Enabled = true;
                numericReorderPrint.Value = (uint)m_ReorderData.nPrintRept;
            }
            else
            {
                checkReorderPrint.Enabled = false;
            }
			if (m_ReorderData.bIndex_Org)
			{
				checkReorderIndex.Enabled						= true;
			}
			else
			{
				checkReorderIndex.Enabled						= false;
				numericReorderIndex.Enabled						= false;
			}
			if (m_ReorderData.bMedia_Org)
			{
				checkReorderMedia.Enabled                       = true;

				// Media is also locked when the original media repeat is zero or all original
				// media copies are already done. For example, nMediaRept_Org 2 with nMediaReptDone
				// 2 disables the media box, launch and count.
				if ((m_ReorderData.nMediaRept_Org == 0) || (m_ReorderData.nMediaRept_Org == m_ReorderData.nMediaReptDone))
				{
					checkReorderMedia.Enabled					= false;
					checkReorderMediaLaunch.Enabled				= false;
					numericReorderMedia.Enabled					= false;
				}

				// The caller can fix the media count by passing false to SetReorderData, while the
				// media box itself stays usable.
				if (m_bEnableMediaCounts == false)
				{
					numericReorderMedia.Enabled					= false;
				}
			}
			else
			{
				checkReorderMedia.Enabled						= false;
				checkReorderMediaLaunch.Enabled					= false;
				numericReorderMedia.Enabled						= false;
			}
			if (m_ReorderData.bLabel_Org)
			{
				checkReorderLabel.Enabled						= true;
				numericReorderLabel.Enabled						= true;
			}
			else
			{
				checkReorderLabel.Enabled						= false;
				numericReorderLabel.Enabled						= false;
			}

			// ComboBoxの設定
			m_listComboJudgeMode = new List<T_COMBO_JUDGEMODE>();
			// Three judge modes are listed, and the one equal to m_ReorderData.JudgeMode is
			// selected. If none matches, the combo stays unselected after Clear, and
			// tabReorder_DataSet then keeps the existing judge mode.
			m_listComboJudgeMode.Add(new T_COMBO_JUDGEMODE((int)UINoMessageID.Nomal, eAcquireItemJudgeMode.Nomal));
			m_listComboJudgeMode.Add(new T_COMBO_JUDGEMODE((int)UINoMessageID.Simple, eAcquireItemJudgeMode.Simple));
			m_listComboJudgeMode.Add(new T_COMBO_JUDGEMODE((int)UINoMessageID.NoIO, eAcquireItemJudgeMode.NoIO));

			int i = 0;
			comboReorderJudgeMode.Items.Clear();
			foreach (T_COMBO_JUDGEMODE param in m_listComboJudgeMode)
			{
				comboReorderJudgeMode.Items.Add(CMessageMan.getMessage((int)param.StringID));
				if (param.JudgeMode == this.m_ReorderData.JudgeMode)
				{
					this.comboReorderJudgeMode.SelectedIndex = i;
				}
				++i;
			}

			// ISOリオーダーはジャッジモードを変更不可にする
			if (m_bIsISOReorder)
			{
				// ISO reorders keep the judge mode that came in with the reorder data.
				this.comboReorderJudgeMode.Enabled = false;
			}

			// Non-FAD orders offer Emergency and FirstArrange, while FAD orders offer Normal,
			// Interruption and FirstArrange. List position equals combo index, which
			// tabReorder_DataSet uses to map the selection back.
			m_listComboPriority = new List<T_COMBO_PRIORITY>();
			if (!this.m_orderItem.IsFAD)
			{
				m_listComboPriority.Add(new T_COMBO_PRIORITY((int)UINoMessageID.Emergency, eReorderPriority.Emergency));
			}
			else
			{
				// 通常
				m_listComboPriority.Add(new T_COMBO_PRIORITY((int)UINoMessageID.OpnScn_Normal, eReorderPriority.Normal));
				// 優先
				m_listComboPriority.Add(new T_COMBO_PRIORITY((int)UINoMessageID.OpnScn_Interruption, eReorderPriority.Interruption));
			}
			// 事前
			m_listComboPriority.Add(new T_COMBO_PRIORITY((int)UINoMessageID.OpnScn_FirstArrange, eReorderPriority.FirstArrange));

			comboReorderPriority.Items.Clear();
			bool bSeted = false;
			i = 0;
			foreach (T_COMBO_PRIORITY param in m_listComboPriority)
			{
				comboReorderPriority.Items.Add(CMessageMan.getMessage((int)param.StringID));
				if (param.Priority == this.m_ReorderData.Priority)
				{
					this.comboReorderPriority.SelectedIndex = i;
					bSeted = true;
				}
				++i;
			}
			// もしセットされていなかった場合は事前を選択する
			if (!bSeted)
			{
				// If the stored priority is not in the list, FirstArrange is selected. For
				// example, a non-FAD order stored as Normal selects index 1.
				i = 0;
				foreach (T_COMBO_PRIORITY param0 in m_listComboPriority)
				{
					if (param0.Priority == eReorderPriority.FirstArrange)
					{
						this.comboReorderPriority.SelectedIndex = i;
					}

					++i;
				}
			}

			// 初期値設定
			this.checkReorderPrint.Checked					= this.m_ReorderData.bPrint;
            this.checkReorderPrintRept.Checked              = this.m_ReorderData.bPrintRept;
			this.checkReorderIndex.Checked					= this.m_ReorderData.bIndex;
			this.checkReorderMedia.Checked					= this.m_ReorderData.bMedia;
			// The media launch box shows the inverse of bMediaLaunch, and tabReorder_DataSet
			// inverts it back, so checked means launch off.
			this.checkReorderMediaLaunch.Checked					= !(this.m_ReorderData.bMediaLaunch);
			this.checkReorderLabel.Checked					= this.m_ReorderData.bLabel;

			// The media boxes are cleared when no media repeat is requested or all original media
			// are done, even if bMedia was true.
			if ((m_ReorderData.nMediaRept == 0) || (m_ReorderData.nMediaRept_Org == m_ReorderData.nMediaReptDone))
			{
				checkReorderMedia.Checked					= false;
				checkReorderMediaLaunch.Checked					= false;
			}

			// Zero repeat counts fall back to 1, the minimum the designer sets on these up-down
			// controls.
			if (m_ReorderData.nIndexRept > 0)
			{
				this.numericReorderIndex.Value				= m_ReorderData.nIndexRept;
			}
			else
			{
				numericReorderIndex.Value					= 1;
			}
			if(m_ReorderData.nMediaRept > 0)
			{
				this.numericReorderMedia.Value				= m_ReorderData.nMediaRept;
			}
			else
			{
				numericReorderMedia.Value					= 1;

			}
			if(m_ReorderData.nLabelRept > 0)
			{
				this.numericReorderLabel.Value				= m_ReorderData.nLabelRept;
			}
			else
			{
				numericReorderLabel.Value					= 1;
			}

			buttonPchSelect.Visible							= true;
			// The enabled state is recomputed here and again on each switch to the reorder tab.
			buttonPchSelect.Enabled							= IsChannelChangeButtonEnable();
        }

		/// <summary>
		/// UIより設定値を取得し設定
		/// </summary>
		private void tabReorder_DataSet()
		{
			// Copies the control state into m_ReorderData. In this class it runs only from
			// btnClose_Click, so Cancel or F12 leaves the data as it was passed in.
			this.m_ReorderData.bPrint						= checkReorderPrint.Checked;
            this.m_ReorderData.bPrintRept                   = checkReorderPrintRept.Checked;
			this.m_ReorderData.bIndex						= checkReorderIndex.Checked;
			this.m_ReorderData.bMedia						= checkReorderMedia.Checked;
			this.m_ReorderData.bMediaLaunch					= !(checkReorderMediaLaunch.Checked);
			this.m_ReorderData.bLabel						= checkReorderLabel.Checked;
			// Up-down values are decimals cast to uint. The designer ranges keep them within
			// 0–9999 for prints, 1–999 for index and 1–99 for media and label.
			this.m_ReorderData.nPrintRept					= (uint)numericReorderPrint.Value;
			this.m_ReorderData.nIndexRept					= (uint)numericReorderIndex.Value;
			this.m_ReorderData.nMediaRept					= (uint)numericReorderMedia.Value;
			this.m_ReorderData.nLabelRept					= (uint)numericReorderLabel.Value;

			// An index of −1 means nothing is selected, so the previous judge mode is kept.
			if (comboReorderJudgeMode.SelectedIndex >= 0)
			{
				this.m_ReorderData.JudgeMode				= this.m_listComboJudgeMode[comboReorderJudgeMode.SelectedIndex].JudgeMode;
			}
                   
			// PDF読込直後のサービスは、通常のみ設定可
			if (this.m_IsReadPDF == 1)
			{
				// A PDF read order always reprints with Normal priority, whatever the combo shows.
				this.m_ReorderData.Priority					= eReorderPriority.Normal;
			}
			else if (comboReorderPriority.SelectedIndex >= 0)
			{
				this.m_ReorderData.Priority					= this.m_listComboPriority[comboReorderPriority.SelectedIndex].Priority;
			}

			// ラベルインデックスのみの場合はメディアをONにする
			if ((this.m_ReorderData.bLabel) && (this.m_ReorderData.bMedia == false))
			{
				// A label index alone requires media output. Media is turned on with launch on,
				// and the media repeat is set to the number already done.
				this.m_ReorderData.bMedia = true;
				this.m_ReorderData.bMediaLaunch = true;
				this.m_ReorderData.nMediaRept = this.m_ReorderData.nMediaReptDone;
			}
			// Pick-out settings are not carried into a reorder.
			m_ReorderData.m_pickingOutSettings = null;
		}

		/// <summary>
		/// CheckBoxの操作に合わせてCheckBoxの有効無効を切り替える
		/// </summary>
		private void tabReorder_DataCheck()
		{
			// Enforces the dependencies: the repeat box needs print, the print count needs the
			// repeat box, index and label counts need their boxes, and media count and launch need
			// media. The method is wired to CheckedChanged of the print, repeat, index, media and
			// label boxes, so unchecking a box here re-enters it with the new state.
			if (this.checkReorderPrint.Checked == true)
			{
				this.checkReorderPrintRept.Enabled		= true;
				if (this.checkReorderPrintRept.Checked == true)
				{
					this.numericReorderPrint.Enabled	= true;
				}
				else
				{
					this.numericReorderPrint.Enabled	= false;
				}
			}
			else
			{
				this.checkReorderPrintRept.Checked			= false;
                this.checkReorderPrintRept.Enabled          = false;
				this.numericReorderPrint.Enabled			= false;
			}

			if (this.checkReorderIndex.Checked == true)
			{
				this.numericReorderIndex.Enabled			= true;
			}
			else
			{
				this.numericReorderIndex.Enabled			= false;
			}

			if (this.checkReorderMedia.Checked == true)
			{
				if (m_bEnableMediaCounts == true)
				{
					this.numericReorderMedia.Enabled		= true;
				}
				else
				{
					this.numericReorderMedia.Enabled		= false;
				}
				// Upload channels, as found by ChekcIsUploadReorder, keep media launch disabled.
				if (isChangePrintChUpload == true)
				{
					this.checkReorderMediaLaunch.Enabled = false;
				}
				else
				{
					this.checkReorderMediaLaunch.Enabled = true;
				}
				// ISOリオーダーはメディアランチを無効にする
				if (m_bIsISOReorder)
				{
					// ISO reorders enable the media count even when media counts were locked by
					// the caller, and force launch off.
					this.numericReorderMedia.Enabled = true;
					this.checkReorderMediaLaunch.Checked = false;
					this.checkReorderMediaLaunch.Enabled = false;
				}
			}
			else
			{
				this.checkReorderMediaLaunch.Checked		= false;
				this.numericReorderMedia.Enabled			= false;
				this.checkReorderMediaLaunch.Enabled		= false;
			}
			if (this.checkReorderLabel.Checked == true)
			{
				this.numericReorderLabel.Enabled			= true;
			}
			else
			{
				this.numericReorderLabel.Enabled			= false;
			}
			// With all four outputs unchecked there is nothing to reprint, so the reprint button
			// is disabled.
			if ((checkReorderPrint.Checked == false) && (checkReorderIndex.Checked == false) && (checkReorderMedia.Checked == false) && (checkReorderLabel.Checked == false))
			{
				// どれもチェックOFFならばリオーダーボタン無効
				btnClose.Enabled = false;
			}
			else
			{
				 btnClose.Enabled = true;
			}
		}

		/// <summary>
		/// CheckBoxの操作に合わせてCheckBoxの有効無効を切り替える
		/// </summary>
		private void tabReorder_DataCheck(object sender, EventArgs e)
		{
			// Event adapter with the EventHandler signature, used for the designer's
			// CheckedChanged wiring.
			tabReorder_DataCheck();
		}
		#endregion   // CAU Reorder 関連

		#region CAU表示用構造体
		/// <summary>
		/// Pairs the message ID shown in the combo with the judge mode it stands for. Its position
		/// in m_listComboJudgeMode equals the combo index.
		/// </summary>
		private struct T_COMBO_JUDGEMODE
		{
			public int StringID;
			public eAcquireItemJudgeMode JudgeMode;
			public T_COMBO_JUDGEMODE(int setStringID, eAcquireItemJudgeMode setJudgeMode)
			{
				this.StringID = setStringID;
				this.JudgeMode = setJudgeMode;
			}
		}

		/// <summary>
		/// Pairs the message ID shown in the combo with the priority it stands for. Its position in
		/// m_listComboPriority equals the combo index.
		/// </summary>
		private struct T_COMBO_PRIORITY
		{
			public int StringID;
			public eReorderPriority Priority;
			public T_COMBO_PRIORITY(int setStringID, eReorderPriority setPriority)
			{
				this.StringID = setStringID;
				this.Priority = setPriority;
			}
		}
		#endregion

		#region CAU Reorder 関連
		/// <summary>
		/// panel Paint線追記
		/// </summary>
		void panel1_Paint(object sender, PaintEventArgs e)
		{
			// Draws a separator halfway between the print type label and the print checkbox. With
			// a label bottom of 40 and a checkbox top of 60, it is drawn at y = 50.
			Pen pen = new Pen(Brushes.White);

			int x = 5;
			int w = panel1.Width - 15;
			int y = (labelReorderPrintType.Bottom + checkReorderPrint.Top) / 2;
			e.Graphics.DrawLine(pen, x, y, w, y);
		}
        #endregion  CAU Reorder 関連

		#region 仕上がりチェック完了関連
		/// <summary>
		/// 仕上がりチェック完了ボタン表示状態
		/// </summary>
		public bool IsPickOutButton
		{
			get
			{
				// Set by the caller. When true, tabInformation_SelectedIndexChanged shows the
				// pick-out button only while the image tab is selected.
				return m_bPickOutButton;
			}
			set
			{
				m_bPickOutButton = value;
			}
		}

		/// <summary>
		/// 仕上がりチェック完了情報
		/// </summary>
		public CPickingOutSettings PickingOutSettings
		{
			get
			{
				// Null unless the pick-out wizard ended with OK.
				return m_pickingOutSettings;
			}
		}

		/// <summary>
		/// 仕上がりチェック完了ボタン 押下時コールバック
		/// </summary>
		void buttonPickOut_Click(object sender, EventArgs e)
		{
			// Cleared first so that a cancelled wizard leaves PickingOutSettings null.
			m_pickingOutSettings = null;

			using (AMNameSpace.CPickOutWizardSheet sheet = new AMNameSpace.CPickOutWizardSheet())
			{
				if (sheet.ShowDialog() == DialogResult.OK)
				{
					m_pickingOutSettings												= new ZENROTIX.Controller.Common.CPickingOutSettings();
					m_pickingOutSettings.m_strDstDir									= sheet.DstDir;
					// The wizard's format is cast by numeric value, so both enums must keep
					// matching values.
					m_pickingOutSettings.m_eFormat										= (ZENROTIX.Controller.Common.CPickingOutSettings.eFormat)sheet.Format;
					m_pickingOutSettings.m_bChangeFileName								= (sheet.NameFormat == AMNameSpace.CPickOutWizardNamePage.eNameFormat.Ctrl);
					sheet.SaveData();
					// Setting DialogResult on a modal form closes it, so OK here ends the dialog
					// with the pick-out settings ready for the caller.
					DialogResult														= DialogResult.OK;
				}
			}
		}

		/// <summary>
		/// タブ選択時 ボタンの表示切替
		/// </summary>
		void tabInformation_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// 仕上がりチェック完了
			if (m_bPickOutButton == true)
			{
				// Each extra button belongs to one tab: pick-out to the image tab, printer change
				// to the output tab and channel change to the reorder tab.
				if (((TabControl)sender).SelectedTab.Equals(tabImageInfo) == true)
				{
					this.buttonPickOut.Show();
				}
				else
				{
					this.buttonPickOut.Hide();
				}
			}

			// フレームプリンタ変更
			if (m_changePrinterCtrl != null)
			{
				if (((TabControl)sender).SelectedTab.Equals(this.tabOutputInfo) == true)
				{
					this.buttonChangePrinter.Show();
				}
				else
				{
					this.buttonChangePrinter.Hide();
				}
			}

			// チャンネル変更
			if (((TabControl)sender).SelectedTab.Equals(this.tabReorderInfo) == true)
			{
				this.buttonPchSelect.Show();
				// The enabled state is recomputed on every visit because it depends on the
				// first-order settings and the order flags.
				this.buttonPchSelect.Enabled = IsChannelChangeButtonEnable();
			}
			else
			{
				this.buttonPchSelect.Hide();
			}
		}

		#endregion // 仕上がりチェック完了関連
		#region チャンネル変更関連

		/// <summary>
		/// フレームプリンタ変更制御をセットし、ボタンの有効状態を設定する
		/// </summary>
		public void SetChangePrinterCtrl(CChangePrinterCtrl changePrinterCtrl)
		{
			m_changePrinterCtrl = changePrinterCtrl;

			// The button is enabled only if at least ChangePrinterInterval seconds have passed
			// since the last change-printer event and the control says this order can change. For
			// example, an interval of 30 with the last event 10 seconds ago disables it.
			if (DateTime.Now.AddSeconds(-CCommonCtrlConfig.contConfig.Debug.ChangePrinterInterval) >= commonGlobal.sendEVENT_CHANGE_PRINTER_Time)
			{
				this.buttonChangePrinter.Enabled = m_changePrinterCtrl.IsChangeableOrder(this.m_orderItem.Order_ID);
			}
			else
			{
				this.buttonChangePrinter.Enabled = false;
			}
		}

		/// <summary>
		/// フレームプリンタ変更ボタン 押下時コールバック
		/// </summary>
		void buttonChangePrinter_Click(object sender, EventArgs e)
		{
			// NONE closes the dialog with OK, and ERROR disables the button. Any other result
			// leaves the dialog as it is.
			CChangePrinterCtrl.eChangePrinterResult changePrinter = m_changePrinterCtrl.ChangePrinter(this.m_orderItem.Order_ID);

			if (changePrinter == CChangePrinterCtrl.eChangePrinterResult.NONE)
			{
				DialogResult = System.Windows.Forms.DialogResult.OK;
			}
			else if (changePrinter == CChangePrinterCtrl.eChangePrinterResult.ERROR)
			{
				// 変更処理失敗
				this.buttonChangePrinter.Enabled = false;
			}
		}
		#endregion

		#region チャンネル変更(CAU)

		/// <summary>
		/// チャンネル一覧表示ボタン押下 時コールバック
		/// </summary>
		void buttonPchSelect_Click(object sender, EventArgs e)
		{
			CCommonLog.opeLog.LogToMemory(CCommonLog.LOG_LEVEL_DEBUG, "[CAU TYPE2           ] " + string.Format("チャンネル一覧画面表示  チャンネル番号 : {0},  両面印刷 : {1},  CHSID : {2}",
																								this.m_ReorderData.nPrintChNo,
																								this.m_FirstOrderSettings.IsDuplexPrinting,
																								this.m_FirstOrderSettings.InputMediaCHSID));

			// チャンネル番号が9999(受付不明)以外の場合
			if (this.m_ReorderData.nPrintChNo != UNKNOWN_PRINT_CH_NO)
			{
			// チャンネル一覧画面表示
			frmOrderInformation.m_frmPchList = new pchListFrm((int)m_ReorderData.nPrintChNo);
				// The list dialog is held in a static field so the message thread can close it
				// when a channel-change notice arrives.
				frmOrderInformation.m_frmPchList.IsDuplexPrinting = m_FirstOrderSettings.IsDuplexPrinting;
				frmOrderInformation.m_frmPchList.InputMediaType_CHSID = m_FirstOrderSettings.InputMediaCHSID;
				frmOrderInformation.m_frmPchList.StartPosition = FormStartPosition.CenterScreen;
				frmOrderInformation.m_frmPchList.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			}
			// チャンネル番号が9999(受付不明)の場合
			else
			{
				// For channel 9999, the list opens at channel 1 and with CHSID 16.
				CCommonLog.opeLog.LogToMemory(CCommonLog.LOG_LEVEL_DEBUG, "[CAU TYPE2           ] NTO 入力のためチャンネル番号を丸めます");

				// チャンネル一覧画面表示
				frmOrderInformation.m_frmPchList = new pchListFrm(1);
				frmOrderInformation.m_frmPchList.IsDuplexPrinting = m_FirstOrderSettings.IsDuplexPrinting;
				frmOrderInformation.m_frmPchList.InputMediaType_CHSID = CAU_UNSUPPORTED_CHSID;
				frmOrderInformation.m_frmPchList.StartPosition = FormStartPosition.CenterScreen;
				frmOrderInformation.m_frmPchList.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			}


			bool bIsSigmentError = false;
			// A Cancel result also comes from the message thread closing the list, and that path
			// only logs.
			if ((frmOrderInformation.m_frmPchList).ShowDialog() == DialogResult.OK)
			{
				// チャンネル一覧画面でOKボタンが押下された
				this.m_PrintCH_Settings = frmOrderInformation.m_frmPchList.GetSelectedPCH_SettingInfo();
				CCommonLog.opeLog.LogToMemory(CCommonLog.LOG_LEVEL_DEBUG, "[CAU TYPE2           ] " + string.Format("プリントチャンネル変更  変更前 : {0}, 変更後 : {1}", m_ReorderData.nPrintChNo, m_PrintCH_Settings.m_FPrintChNo));

				// Order matters here. The settings are rebuilt from the new channel, the tab is
				// redrawn from them, the checkbox dependencies are applied, and only then is the
				// change flag set.
				SetReorderSettingsWrapper();

				// パラメータセット
				SetReorderTabResources();
				tabReorder_DataCheck();

				m_ReorderData.bIsChannelChange = true;	// チャンネル変更フラグON
			}
			else
			{
				// チャンネル一覧画面でキャンセルボタンが押下された
				CCommonLog.opeLog.LogToMemory(CCommonLog.LOG_LEVEL_DEBUG, "[CAU TYPE2           ] チャンネル一覧画面でキャンセルボタンが押下されました。");
			}

			// 後始末
			frmOrderInformation.m_frmPchList.Dispose();
			// The static field is cleared so the message thread finds no list to close.
			frmOrderInformation.m_frmPchList = null;

			if (bIsSigmentError)
			{
				this.DialogResult = DialogResult.Cancel;
				this.Close();
			}

		}

		#region  CAU 
		private bool ChekcIsUploadReorder()
		{
			// Returns false only for upload services whose order has too many frames or, with JPEG
			// output, an oversized or non-JPEG frame; every other case returns true. It also
			// records in isChangePrintChUpload whether the channel's first service is an upload
			// service.
			if (m_FirstOrderSettings.IsMediaOut == false)		// 初回オーダーがメディア出力無の場合はチェック無し
			{
				return true;
			}

			// The frame limit defaults to 200 and is replaced by the Upload/LimitNum value of the
			// settings ini when that file exists.
			int nLimitNum 	= 200;	// 制限値

			if (File.Exists("C:\\talnovex\\Common\\Data\\SettingUpload.ini"))
			{
				StringBuilder sbBuf = new StringBuilder(1024);
				CTalmevexWin32API.PreGetPrivateProfileString("Upload", "LimitNum", "200", sbBuf, (UInt32)sbBuf.Capacity, "C:\\talnovex\\Common\\Data\\SettingUpload.ini");
				nLimitNum = int.Parse(sbBuf.ToString());
			}

			string path = Path.Combine(CRegAcc.getSettingsPath(), @"MediaOutConfig.xml");

			// MediaOutConfig.xml が無ければ無条件でOK
			if (File.Exists(path) == false)
			{
				return true;
			}

			MediaOutConfig mediaOutConfig;
			XmlAccess.XMLFile2Struct<MediaOutConfig>(path, out mediaOutConfig);
			MediaOutService mediaOutService = null;

			foreach (MediaOutService service in mediaOutConfig.m_VMediaOutService)
			{
				// Only the first output service name of the selected channel is matched.
				if (m_PrintCH_Settings.m_FOutput_Media_Setting.m_VOutMediaServiceName.Count > 0 && service.m_FName == m_PrintCH_Settings.m_FOutput_Media_Setting.m_VOutMediaServiceName[0])
				{
					mediaOutService = service;
					break;
				}
			}

			// 登録サービスが見つからない場合は無条件でOK
			if (mediaOutService == null)
			{
				return true;
			}

			// アップロードサービス以外はチェック無し
			if (mediaOutService.m_FType != "UPLOAD")
			{
				// The upload flag is cleared only here; the earlier returns leave it unchanged.
				isChangePrintChUpload = false;
				return true;
			}
			isChangePrintChUpload = true;

			// JPEG判定
			bool bIsJpeg = false;
			if (mediaOutService.m_FOutImageForm == "JPEG")
			{
				bIsJpeg = true;
			}
			manageOrderData clsManageOrder = new manageOrderData();

			List<Frame_Info> fr_Infos;		// フレームインフォ配列
			// Frame rows for this order are read here. If the select fails, no limit is applied.
			if (clsManageOrder.selectFrame_InfosToStruct(m_orderItem.Order_ID, out fr_Infos))
			{
				if (fr_Infos.Count > 0)
				{
					// For example, 250 frames with the default limit returns false.
					if (fr_Infos.Count > nLimitNum)		// 制限値超過
					{
						return false;
					}

					bool bIsDataExist = true;		//指定のデータが漏れなく揃っていればtrue
					if (bIsJpeg)	// JPEG変換サイズ制限確認
					{
						foreach (Frame_Info fr_Info in fr_Infos)
						{
							if (fr_Info.m_FOriginal_Image_Source.m_VFullScan_Image_Size_H.Count > 0 && fr_Info.m_FOriginal_Image_Source.m_VFullScan_Image_Size_W.Count > 0)
							{
								switch (Path.GetExtension(fr_Info.m_FOriginal_Image_Source.m_FFile_Name).ToUpper())
								{
									case ".JPEG":
									case ".JPG":
										// Portrait frames (height greater than width) may be at
										// most 13000 high and 5120 wide. Others, including square
										// ones, may be at most 13000 wide and 5120 high. Example:
										// a 14000 × 4000 portrait frame fails, and a 6000 × 6000
										// frame passes.
										if (fr_Info.m_FOriginal_Image_Source.m_VFullScan_Image_Size_H[0] > fr_Info.m_FOriginal_Image_Source.m_VFullScan_Image_Size_W[0])
										{
											// 縦画像
											if ((fr_Info.m_FOriginal_Image_Source.m_VFullScan_Image_Size_H[0] > 13000) || (fr_Info.m_FOriginal_Image_Source.m_VFullScan_Image_Size_W[0] > 5120))
											{
												return false;
											}
										}
										else
										{
											// 横画像 
											if ((fr_Info.m_FOriginal_Image_Source.m_VFullScan_Image_Size_W[0] > 13000) || (fr_Info.m_FOriginal_Image_Source.m_VFullScan_Image_Size_H[0] > 5120))
											{
												return false;
											}
										}
										break;

									default:
										{
											// A frame with size data but an extension other than
											// .JPG or .JPEG fails the check. Frames without size
											// data skip the switch.
											bIsDataExist = false;
										}
										break;
								}
							}
							if (bIsDataExist == false)		// JPEG以外のデータがあった場合はfalseを返す
							{
								return false;
							}
						}
					}
				}
			}
			// Reached only when no early false return happened.
			clsManageOrder.closeDB();


			return true;
		}
		#endregion  CAU

		/// <summary>
		/// m_ReorderData 情報をチャンネル再選択後、再セット
		/// </summary>
		private void SetReorderSettingsWrapper()
		{
			// Refills m_ReorderData from the chosen channel's settings, then pulls the media and
			// label flags back to what the first order had.
			CommonFunction.SetReorderSettings(ref m_ReorderData, m_PrintCH_Settings, null, null, true);

			if (m_FirstOrderSettings.IsMediaOut == false)		// 初回オーダーがメディア出力無の場合はメディア出力無設定にする
			{
				// When the first order had no media output, the media and label flags and their
				// _Org twins are all cleared, so SetReorderTabResources disables them.
				m_ReorderData.bMedia							= m_FirstOrderSettings.IsMediaOut;
				m_ReorderData.bMedia_Org						= m_FirstOrderSettings.IsMediaOut;
				m_ReorderData.bLabel							= m_FirstOrderSettings.IsMediaOut;
				m_ReorderData.bLabel_Org						= m_FirstOrderSettings.IsMediaOut;

				CCommonLog.opeLog.LogToMemory(CCommonLog.LOG_LEVEL_DEBUG, "[CAU TYPE2           ] " + string.Format("初回オーダー処理時にメディア出力なしで処理している  初回チャンネル番号 : {0}", m_FirstOrderSettings.PrintChNo));
			}

			// 初回サービスのラベルインデックス出力設定に合わせる
			if (m_ReorderData.bLabel == true)
			{
				// The label index stays on only if the first order's service printed label
				// indexes.
				m_ReorderData.bLabel							= m_FirstOrderSettings.IsLabelIndexPrint;
				m_ReorderData.bLabel_Org						= m_FirstOrderSettings.IsLabelIndexPrint;

				CCommonLog.opeLog.LogToMemory(CCommonLog.LOG_LEVEL_DEBUG, "[CAU TYPE2           ] " + string.Format("初回オーダー処理時のサービスでラベルインデックスが OFF になっている  初回チャンネル番号 : {0}, 初回サービス名称 : {1}", m_FirstOrderSettings.PrintChNo, m_FirstOrderSettings.ServiceName));
			}

			// 初期値を再セット
			m_ReorderData.Priority							= m_ePriority;
			m_ReorderData.JudgeMode							= m_eJudgeMode;
		}

		/// <summary>
		/// チャンネル変更ボタンの有効・無効を判定する
		/// </summary>
		private bool IsChannelChangeButtonEnable()
		{
			// The channel change button is disabled for PDF, commercial printer, FAD and
			// DVD-writing orders, checked in that order. Each refusal is logged with the channel
			// number.
			if (this.m_FirstOrderSettings.IsPDFOrder == true)
			{
				// PDF 入力のためチャンネル変更ボタン無効
				CCommonLog.opeLog.LogToMemory(CCommonLog.LOG_LEVEL_DEBUG, "[" + this.m_orderItem.Order_No_Disp + "][CAU TYPE2           ] " + string.Format("PDF 入力のためチャンネル変更ボタン無効  チャンネル番号 : {0}", m_ReorderData.nPrintChNo));
				return false;
			}

			if (this.m_FirstOrderSettings.IsCommercialOrder == true)
			{
				// 市販プリンタ出力のためチャンネル変更ボタン無効
				CCommonLog.opeLog.LogToMemory(CCommonLog.LOG_LEVEL_DEBUG, "[" + this.m_orderItem.Order_No_Disp + "][CAU TYPE2           ] " + string.Format("市販プリンタ出力のためチャンネル変更ボタン無効  チャンネル番号 : {0}", m_ReorderData.nPrintChNo));
				return false;
			}

			if (this.m_orderItem.IsFAD)
			{
				// フルオートシステムのオーダーのためチャンネル変更ボタン無効
				CCommonLog.opeLog.LogToMemory(CCommonLog.LOG_LEVEL_DEBUG, "[" + this.m_orderItem.Order_No_Disp + "][CAU TYPE2 ]" + string.Format("フルオートシステムのオーダーのためチャンネル変更ボタン無効  チャンネル番号 : {0}", m_ReorderData.nPrintChNo));
				return false;
			}

			if (this.m_orderItem.IsWGDVDOrder)
			{
				// DVD 書き込みオーダーのためチャンネル変更ボタン無効
				CCommonLog.opeLog.LogToMemory(CCommonLog.LOG_LEVEL_DEBUG, "[" + this.m_orderItem.Order_No_Disp + "][CAU TYPE2 ]" + string.Format("AVINC DVD 書き込みオーダーのためチャンネル変更ボタン無効  チャンネル番号 : {0}", m_ReorderData.nPrintChNo));
				return false;
			}
			return true;
		}
        #endregion 
		#region ReceiveOpeOrderInfoMessage
		/// <summary>
		/// メッセージ処理キューを監視し、キューにデータが入ったらメッセージを処理する。
		/// </summary>
		public void ReceiveOpeOrderInfoMessage()
		{
			// Runs on the pool thread started in tabReorder_Load until m_bIsThreadStop is set.
			// Each pass blocks on the named semaphore, then takes one object from the shared
			// queue.
			CCommonLog.opeLog.LogToMemory(CCommonLog.LOG_LEVEL_DEBUG, "[orderInfoScreen     ] " + "メッセージ処理スレッド起動");
			//メッセージ処理スレッド停止命令受信まで処理を続ける
			while (!m_bIsThreadStop)
			{
				//メッセージ処理用のキューが入れられるまでブロック
				try
				{
					// Errors from the wait are logged, and the loop goes on to the dequeue.
					frmOrderInformation.m_opeOrderInfoSemaphore.WaitOne();
				}
				catch (Exception ee)
				{
					CCommonLog.opeLog.LogToMemory(CCommonLog.LOG_NONE, "[orderInfoScreen     ] " + ee.Message + " : " + ee.GetType().ToString());
					CCommonLog.putLogStackTrace(CCommonLog.opeLog, ee.StackTrace);
					CCommonLog.opeLog.FileOut();
				}
				//キューからデータをデキューする

				object o = null;
				try
				{
					// An empty or nulled queue throws, which is logged before the loop rechecks
					// the stop flag. FormClosed relies on this, because it nulls the queue before
					// releasing the semaphore.
					o = OpeOrderInfoQueueDefine.OpeOrderInfoQueue.Dequeue();
				}
				catch (Exception ee)
				{
					CCommonLog.opeLog.LogToMemory(CCommonLog.LOG_NONE, "[orderInfoScreen     ] " + ee.Message + " : " + ee.GetType().ToString());
					continue;
				}

				// Only OpeScreenOrderItemChange objects cause action, and other types are dropped.
				// The open channel list is closed with Cancel, so ShowDialog in
				// buttonPchSelect_Click returns.
				if (typeof(OpeScreenOrderItemChange) == o.GetType())
				{
					//チャンネル変更通知を受信したのでチャンネル一覧画面を閉じる
					if (frmOrderInformation.m_frmPchList != null)
					{
						frmOrderInformation.m_frmPchList.DialogResult = DialogResult.Cancel;
						frmOrderInformation.m_frmPchList.Close();
						frmOrderInformation.m_frmPchList.Dispose();
						CCommonLog.opeLog.LogToMemory(CCommonLog.LOG_LEVEL_DEBUG, "[orderInfoScreen     ] " + "OpeScreenOrderItemChange 受信 : チャンネル変更通知受信　一覧画面を閉じます");

					}
				}
			}
		}
		#endregion // ReceiveOpeOrderInfoMessage
		#region frmOrderInformation_FormClosed
		/// <summary>
		/// close
		/// </summary>
        private void frmOrderInformation_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Shutdown order: the queue is nulled and the stop flag set first, then the semaphore
			// is released once so the waiting thread wakes, fails its dequeue and exits. EndInvoke
			// then waits for it to finish. Releasing before setting the flag could let the thread
			// wait again.
			OpeOrderInfoQueueDefine.OpeOrderInfoQueue = null;
			this.m_bIsThreadStop = true;

			if (frmOrderInformation.m_opeOrderInfoSemaphore != null)
			{
				frmOrderInformation.m_opeOrderInfoSemaphore.Release(1);
			}

			// The thread handle is null outside reorder mode, so there is nothing to wait for.
			if (this.m_OpeOrderInfoMessageThread != null)
			{
				this.m_OpeOrderInfoMessageThread.EndInvoke(this.m_IAsync);
			}
		}
		#endregion // frmOrderInformation_FormClosed
		#region pnlPrintInfo_Paint
		/// <summary>
		/// イベント - 表示されるときに発生<br/>
		/// プリント情報パネル描画パラメータ<br/>
		/// </summary>
		/// <param name="sender">イベントの発生元</param>
		/// <param name="e">発生したイベントのデータが格納されているEventArgs</param>
		private void pnlPrintInfo_Paint(object sender, PaintEventArgs e)
		{
			// Draws one row per PrintInfo entry, then a subtotal. Each row holds the printer name,
			// the paper names stacked and centred, first and last page thumbnails, a dotted gap
			// for middle pages, and the quantity. It uses the static fonts made in Load.
			int top = 0;
			int textTop = 0;
			Pen pen = new Pen(Brushes.White);	//罫線
			Pen dashPen = new Pen(Brushes.White);	//点線
			dashPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

			int w = pnlPrintInfo.Width - 8;
			uint total = 0;		//合計枚数
			uint qty = 0;		//一行の出力枚数
			string orderNo = this.m_orderItem.Order_No_Disp;

			// オーダー番号表示
			e.Graphics.DrawString(orderNo, frmOrderInformation.m_FontL, Brushes.White, 10, 0);
			top = 22;
				e.Graphics.DrawLine(pen, 5, top, w, top);
				top = 24;
				e.Graphics.DrawString(
				CMessageMan.getMessage((int)UINoMessageID.MediaName),
				frmOrderInformation.m_FontS,
					Brushes.White,
					5,
					top);
				e.Graphics.DrawString(
					CMessageMan.getMessage((int)UINoMessageID.PaperName),
					frmOrderInformation.m_FontS,
					Brushes.White,
					100,
					top);
				e.Graphics.DrawString(
					CMessageMan.getMessage((int)UINoMessageID.PrintThumbnail),
					frmOrderInformation.m_FontS,
					Brushes.White,
					195,
					top);
				e.Graphics.DrawString(
				CMessageMan.getMessage((int)UINoMessageID.PrintTumbnail),
					frmOrderInformation.m_FontS,Brushes.White,
					295,
				top);
				e.Graphics.DrawString(
					CMessageMan.getMessage((int)UINoMessageID.ReorderPrintRept),
					frmOrderInformation.m_FontS,
					Brushes.White,
					395,
				top);

			top = 42;
			// Rows are 50 pixels high, or 38 when there are more than 5 entries, plus 5 pixels of
			// spacing and separator.
			int h = (m_itemData.PrintInfo.Count > 5) ? 38 : 50;
			int drw_w = 0;
			int drw_h = 0;
			int pos_x = 0;
			int pos_y = 0;

			// プリント枚数表示
			for (int i = 0; i  < m_itemData.PrintInfo.Count; i++)
			{
				qty = m_itemData.PrintInfo[i].Quantity;

				// 両面
				if (m_itemData.PrintInfo[i].Duplex == 1u)
				{
					// Duplex quantities round up to sheets: 7 pages give 3 + 1 = 4.
					qty = (qty / 2) + (qty % 2);
				}

				// メディア名
				textTop = ((h - (frmOrderInformation.m_FontS).Height) / 2) + top;
				e.Graphics.DrawString(m_itemData.PrintInfo[i].PrinterName, frmOrderInformation.m_FontS, Brushes.White, 5, textTop + 2);
				//上下の中央に合わせる
				textTop = ((h - ((frmOrderInformation.m_FontS).Height * m_itemData.PrintInfo[i].PaperName.Length)) / 2) + top;

				for (int j = 0; j < m_itemData.PrintInfo[i].PaperName.Length; j++)
				{
					e.Graphics.DrawString(
								m_itemData.PrintInfo[i].PaperName[j],
								this.Font, Brushes.White,
								100,
									  textTop + ((frmOrderInformation.m_FontS).Height * j));
				}

				// 1ページ目サムネイル描画
				if (File.Exists(m_itemData.PrintInfo[i].firstImgPath))
				{
					Image img = Image.FromFile(m_itemData.PrintInfo[i].firstImgPath);
					// Thumbnails are fitted into an h-by-h square keeping aspect ratio, rounded
					// half up, and centred in it. With h = 50 and a 400 × 300 image, the width is
					// 50, the height is 300·50/400 + 0.5 = 38, and the offsets are 0 and 6.
					drw_w 	= (img.Width > img.Height) ? h : (int)(((double)img.Width *(double)h / (double)img.Height) + 0.5); 	// 四捨五入
					drw_h 	= (img.Width > img.Height) ? (int)(((double)img.Height * (double)h / (double)img.Width) + 0.5) : h;	// 四捨五入
					pos_x 	= (h - drw_w) / 2;
					pos_y 	= (h - drw_h) / 2;
					e.Graphics.DrawImage(img, 200 + pos_x, top + pos_y , drw_w , drw_h);
					// The image is disposed right after drawing so its file is not held open
					// between repaints.
					img.Dispose();
				}

				// 3枚以上の場合は中間ページを点線で表す
				uint blank_page;
				// When a row has more than 2 pages, five short segments 9 pixels apart stand for
				// the pages between the first and last.
				blank_page = (qty > 2) ? qty - 2 : 0;
				if (blank_page > 0)
				{
					for (int k = 0; k < 5; k++)
					{
						e.Graphics.DrawLine(pen, 255 + (k * 9),top + (h / 2), 257 + (k * 9), top + (h / 2));
					}
				}

				// 最終ページサムネイル描画
				if (File.Exists(m_itemData.PrintInfo[i].lastImgPath))
				{
					Image img = Image.FromFile(m_itemData.PrintInfo[i].lastImgPath);
					drw_w 	= (img.Width > img.Height) ? h : (int)(((double)img.Width *(double)h / (double)img.Height) + 0.5); 	// 四捨五入
					drw_h 	= (img.Width > img.Height) ? (int)(((double)img.Height * (double)h / (double)img.Width) + 0.5) : h;	// 四捨五入
					pos_x 	= (h - drw_w) / 2;
					pos_y 	= (h - drw_h) / 2;
					e.Graphics.DrawImage(img, 300 + pos_x, top + pos_y , drw_w , drw_h);
					img.Dispose();
				}

				// The subtotal sums the adjusted quantities, so duplex rows count sheets.
				total += qty;

				e.Graphics.DrawString(
					qty.ToString(),
				frmOrderInformation.m_FontL,
					Brushes.White,
					420,
					top + (h - (frmOrderInformation.m_FontL).Height) / 2);

				top += h + 2;
				// A solid line follows the last row and dotted lines separate the rows before it.
				e.Graphics.DrawLine(((i == m_itemData.PrintInfo.Count - 1)? pen : dashPen), 5, top, w, top);
				top += 3;
			}
			e.Graphics.DrawString(CMessageMan.getMessage((int)UINoMessageID.Subtotal), this.Font, Brushes.White, 250, top + 5);
			e.Graphics.DrawString(
				total.ToString(),
				frmOrderInformation.m_FontL,
				Brushes.White,
				420,
				top + 1);
		}
		#endregion // pnlPrintInfo_Paint

		#region
		/// <summary>
		/// オーダー情報　スレッド管理クラス
		/// </summary>
		private delegate void ProcessThread();
		/// <summary>
		/// Static fonts shared by all instances. Load replaces them each time a dialog opens.
		/// </summary>
		private static Font m_FontL = null;
		private static Font m_FontS = null;
		#endregion

		#region Windows フォーム デザイナで生成されたコード

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.TabControl tabInformation;
		private System.Windows.Forms.TabPage tabOrderInfo;
		private System.Windows.Forms.TabPage tabImageInfo;
		private System.Windows.Forms.TabPage tabOutputInfo;
		private System.Windows.Forms.Panel pnlHeder;
		private System.Windows.Forms.PictureBox picBar;
		private System.Windows.Forms.Panel pnlOrderInfo;
		private System.Windows.Forms.Panel pnlOutputInfo;
		private System.Windows.Forms.ListView lstImageInfo;
		private System.Windows.Forms.ColumnHeader colID;
		private System.Windows.Forms.ColumnHeader colFileName;
		private System.Windows.Forms.ColumnHeader colSize;
		private System.Windows.Forms.TabPage tabReserveInfo;
		private System.Windows.Forms.Panel pnlReserveInfo;
		private System.Windows.Forms.TabPage tabReorderInfo;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label labelReorderPrintType;
		private System.Windows.Forms.ComboBox comboReorderPriority;
		private System.Windows.Forms.ComboBox comboReorderJudgeMode;
		private NumericUpDownCustom numericReorderLabel;
		private NumericUpDownCustom numericReorderMedia;
		private NumericUpDownCustom numericReorderIndex;
		private NumericUpDownCustom numericReorderPrint;
		private System.Windows.Forms.CheckBox checkReorderLabel;
		private System.Windows.Forms.CheckBox checkReorderMediaLaunch;
		private System.Windows.Forms.CheckBox checkReorderMedia;
		private System.Windows.Forms.CheckBox checkReorderIndex;
		private System.Windows.Forms.CheckBox checkReorderPrintRept;
		private System.Windows.Forms.CheckBox checkReorderPrint;
		private System.Windows.Forms.Label labelReorderPriority;
		private System.Windows.Forms.Label labelReorderJudgeMode;
		private System.Windows.Forms.Label labelReorderPrintTypeSelect;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label labelReorderPrintChSelect;
		private System.Windows.Forms.Label labelReorderPrintCh;
		private System.Windows.Forms.Button buttonPickOut;
		private System.Windows.Forms.TextBox textBox_memo;
		private System.Windows.Forms.Button buttonChangePrinter;
		private System.Windows.Forms.Button buttonPchSelect;
		private System.Windows.Forms.TabPage tabPrintInfo;
		private System.Windows.Forms.Panel pnlPrintInfo;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true</param>
		protected override void Dispose(bool disposing)
		{
			// Only the designer container is disposed here; the fonts and pens created in the
			// handlers are not tracked by it.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmOrderInformation));
			this.btnClose = new System.Windows.Forms.Button();
			this.tabInformation = new System.Windows.Forms.TabControl();
			this.tabReorderInfo = new System.Windows.Forms.TabPage();
			this.panel1 = new System.Windows.Forms.Panel();
			this.labelReorderPrintChSelect = new System.Windows.Forms.Label();
			this.labelReorderPrintCh = new System.Windows.Forms.Label();
			this.comboReorderPriority = new System.Windows.Forms.ComboBox();
			this.comboReorderJudgeMode = new System.Windows.Forms.ComboBox();
			this.numericReorderLabel = new NumericUpDownCustom();
			this.numericReorderMedia = new NumericUpDownCustom();
			this.numericReorderIndex = new NumericUpDownCustom();
			this.numericReorderPrint = new NumericUpDownCustom();
			this.checkReorderLabel = new System.Windows.Forms.CheckBox();
			this.checkReorderMediaLaunch = new System.Windows.Forms.CheckBox();
			this.checkReorderMedia = new System.Windows.Forms.CheckBox();
			this.checkReorderIndex = new System.Windows.Forms.CheckBox();
			this.checkReorderPrintRept = new System.Windows.Forms.CheckBox();
			this.checkReorderPrint = new System.Windows.Forms.CheckBox();
			this.labelReorderPriority = new System.Windows.Forms.Label();
			this.labelReorderJudgeMode = new System.Windows.Forms.Label();
			this.labelReorderPrintTypeSelect = new System.Windows.Forms.Label();
			this.labelReorderPrintType = new System.Windows.Forms.Label();
			this.tabOrderInfo = new System.Windows.Forms.TabPage();
			this.pnlOrderInfo = new System.Windows.Forms.Panel();
			this.textBox_memo = new System.Windows.Forms.TextBox();
			this.tabImageInfo = new System.Windows.Forms.TabPage();
			this.lstImageInfo = new System.Windows.Forms.ListView();
			this.colID = new System.Windows.Forms.ColumnHeader();
			this.colFileName = new System.Windows.Forms.ColumnHeader();
			this.colSize = new System.Windows.Forms.ColumnHeader();
			this.tabOutputInfo = new System.Windows.Forms.TabPage();
			this.pnlOutputInfo = new System.Windows.Forms.Panel();
			this.tabReserveInfo = new System.Windows.Forms.TabPage();
			this.pnlReserveInfo = new System.Windows.Forms.Panel();
			this.tabPrintInfo = new System.Windows.Forms.TabPage();
			this.pnlPrintInfo = new System.Windows.Forms.Panel();
			this.pnlHeder = new System.Windows.Forms.Panel();
			this.picBar = new System.Windows.Forms.PictureBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.buttonPickOut = new System.Windows.Forms.Button();
			this.buttonChangePrinter = new System.Windows.Forms.Button();
			this.buttonPchSelect = new System.Windows.Forms.Button();
			this.tabInformation.SuspendLayout();
			this.tabReorderInfo.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericReorderLabel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericReorderMedia)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericReorderIndex)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericReorderPrint)).BeginInit();
			this.tabOrderInfo.SuspendLayout();
			this.pnlOrderInfo.SuspendLayout();
			this.tabImageInfo.SuspendLayout();
			this.tabOutputInfo.SuspendLayout();
			this.tabReserveInfo.SuspendLayout();
			this.tabPrintInfo.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picBar)).BeginInit();
			this.SuspendLayout();
			//
			// btnClose
			//
			resources.ApplyResources(this.btnClose, "btnClose");
			this.btnClose.Name = "btnClose";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			//
			// tabInformation
			//
			this.tabInformation.Controls.Add(this.tabReorderInfo);
			this.tabInformation.Controls.Add(this.tabOrderInfo);
			this.tabInformation.Controls.Add(this.tabImageInfo);
			this.tabInformation.Controls.Add(this.tabOutputInfo);
			this.tabInformation.Controls.Add(this.tabReserveInfo);
			this.tabInformation.Controls.Add(this.tabPrintInfo);
			resources.ApplyResources(this.tabInformation, "tabInformation");
			this.tabInformation.Name = "tabInformation";
			this.tabInformation.SelectedIndex = 0;
			this.tabInformation.SelectedIndexChanged += new System.EventHandler(this.tabInformation_SelectedIndexChanged);
			//
			// tabReorderInfo
			//
			this.tabReorderInfo.Controls.Add(this.panel1);
			resources.ApplyResources(this.tabReorderInfo, "tabReorderInfo");
			this.tabReorderInfo.Name = "tabReorderInfo";
			this.tabReorderInfo.UseVisualStyleBackColor = true;
			//
			// panel1
			//
			this.panel1.BackColor = System.Drawing.Color.Black;
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Controls.Add(this.labelReorderPrintChSelect);
			this.panel1.Controls.Add(this.labelReorderPrintCh);
			this.panel1.Controls.Add(this.comboReorderPriority);
			this.panel1.Controls.Add(this.comboReorderJudgeMode);
			this.panel1.Controls.Add(this.numericReorderLabel);
			this.panel1.Controls.Add(this.numericReorderMedia);
			this.panel1.Controls.Add(this.numericReorderIndex);
			this.panel1.Controls.Add(this.numericReorderPrint);
			this.panel1.Controls.Add(this.checkReorderLabel);
			this.panel1.Controls.Add(this.checkReorderMediaLaunch);
			this.panel1.Controls.Add(this.checkReorderMedia);
			this.panel1.Controls.Add(this.checkReorderIndex);
			this.panel1.Controls.Add(this.checkReorderPrintRept);
			this.panel1.Controls.Add(this.checkReorderPrint);
			this.panel1.Controls.Add(this.labelReorderPriority);
			this.panel1.Controls.Add(this.labelReorderJudgeMode);
			this.panel1.Controls.Add(this.labelReorderPrintTypeSelect);
			this.panel1.Controls.Add(this.labelReorderPrintType);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
			//
			// labelReorderPrintChSelect
			//
			resources.ApplyResources(this.labelReorderPrintChSelect, "labelReorderPrintChSelect");
			this.labelReorderPrintChSelect.BackColor = System.Drawing.Color.Transparent;
			this.labelReorderPrintChSelect.ForeColor = System.Drawing.Color.White;
			this.labelReorderPrintChSelect.Name = "labelReorderPrintChSelect";
			//
			// labelReorderPrintCh
			//
			resources.ApplyResources(this.labelReorderPrintCh, "labelReorderPrintCh");
			this.labelReorderPrintCh.BackColor = System.Drawing.Color.Transparent;
			this.labelReorderPrintCh.ForeColor = System.Drawing.Color.White;
			this.labelReorderPrintCh.Name = "labelReorderPrintCh";
			//
			// comboReorderPriority
			//
			this.comboReorderPriority.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboReorderPriority.FormattingEnabled = true;
			resources.ApplyResources(this.comboReorderPriority, "comboReorderPriority");
			this.comboReorderPriority.Name = "comboReorderPriority";
			//
			// comboReorderJudgeMode
			//
			this.comboReorderJudgeMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboReorderJudgeMode.FormattingEnabled = true;
			resources.ApplyResources(this.comboReorderJudgeMode, "comboReorderJudgeMode");
			this.comboReorderJudgeMode.Name = "comboReorderJudgeMode";
			//
			// numericReorderLabel
			//
			resources.ApplyResources(this.numericReorderLabel, "numericReorderLabel");
			this.numericReorderLabel.Maximum = new decimal(new int[] { 99, 0, 0, 0 });
			this.numericReorderLabel.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numericReorderLabel.Name = "numericReorderLabel";
			this.numericReorderLabel.Value = new decimal(new int[] { 1, 0, 0, 0 });
			//
			// numericReorderMedia
			//
			resources.ApplyResources(this.numericReorderMedia, "numericReorderMedia");
			this.numericReorderMedia.Maximum = new decimal(new int[] { 99, 0, 0, 0 });
			this.numericReorderMedia.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numericReorderMedia.Name = "numericReorderMedia";
			this.numericReorderMedia.Value = new decimal(new int[] { 1, 0, 0, 0 });
			//
			// numericReorderIndex
			//
			resources.ApplyResources(this.numericReorderIndex, "numericReorderIndex");
			this.numericReorderIndex.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
			this.numericReorderIndex.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numericReorderIndex.Name = "numericReorderIndex";
			this.numericReorderIndex.Value = new decimal(new int[] { 1, 0, 0, 0 });
			//
			// numericReorderPrint
			//
			resources.ApplyResources(this.numericReorderPrint, "numericReorderPrint");
			this.numericReorderPrint.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
			this.numericReorderPrint.Name = "numericReorderPrint";
			//
			// checkReorderLabel
			//
			resources.ApplyResources(this.checkReorderLabel, "checkReorderLabel");
			this.checkReorderLabel.BackColor = System.Drawing.Color.Transparent;
			this.checkReorderLabel.ForeColor = System.Drawing.Color.White;
			this.checkReorderLabel.Name = "checkReorderLabel";
			this.checkReorderLabel.UseVisualStyleBackColor = false;
			this.checkReorderLabel.CheckedChanged += new System.EventHandler(this.tabReorder_DataCheck);
			//
			// checkReorderMediaLaunch
			//
			resources.ApplyResources(this.checkReorderMediaLaunch, "checkReorderMediaLaunch");
			this.checkReorderMediaLaunch.BackColor = System.Drawing.Color.Transparent;
			this.checkReorderMediaLaunch.ForeColor = System.Drawing.Color.White;
			this.checkReorderMediaLaunch.Name = "checkReorderMediaLaunch";
			this.checkReorderMediaLaunch.UseVisualStyleBackColor = false;
			//
			// checkReorderMedia
			//
			resources.ApplyResources(this.checkReorderMedia, "checkReorderMedia");
			this.checkReorderMedia.BackColor = System.Drawing.Color.Transparent;
			this.checkReorderMedia.ForeColor = System.Drawing.Color.White;
			this.checkReorderMedia.Name = "checkReorderMedia";
			this.checkReorderMedia.UseVisualStyleBackColor = false;
			this.checkReorderMedia.CheckedChanged += new System.EventHandler(this.tabReorder_DataCheck);
			//
			// checkReorderIndex
			//
			resources.ApplyResources(this.checkReorderIndex, "checkReorderIndex");
			this.checkReorderIndex.BackColor = System.Drawing.Color.Transparent;
			this.checkReorderIndex.ForeColor = System.Drawing.Color.White;
			this.checkReorderIndex.Name = "checkReorderIndex";
			this.checkReorderIndex.UseVisualStyleBackColor = false;
			this.checkReorderIndex.CheckedChanged += new System.EventHandler(this.tabReorder_DataCheck);
			//
			// checkReorderPrintRept
			//
			resources.ApplyResources(this.checkReorderPrintRept, "checkReorderPrintRept");
			this.checkReorderPrintRept.BackColor = System.Drawing.Color.Transparent;
			this.checkReorderPrintRept.ForeColor = System.Drawing.Color.White;
			this.checkReorderPrintRept.Name = "checkReorderPrintRept";
			this.checkReorderPrintRept.UseVisualStyleBackColor = false;
			this.checkReorderPrintRept.CheckedChanged += new System.EventHandler(this.tabReorder_DataCheck);
			//
			// checkReorderPrint
			//
			resources.ApplyResources(this.checkReorderPrint, "checkReorderPrint");
			this.checkReorderPrint.BackColor = System.Drawing.Color.Transparent;
			this.checkReorderPrint.ForeColor = System.Drawing.Color.White;
			this.checkReorderPrint.Name = "checkReorderPrint";
			this.checkReorderPrint.UseVisualStyleBackColor = false;
			this.checkReorderPrint.CheckedChanged += new System.EventHandler(this.tabReorder_DataCheck);
			//
			// labelReorderPriority
			//
			resources.ApplyResources(this.labelReorderPriority, "labelReorderPriority");
			this.labelReorderPriority.BackColor = System.Drawing.Color.Transparent;
			this.labelReorderPriority.ForeColor = System.Drawing.Color.White;
			this.labelReorderPriority.Name = "labelReorderPriority";
			//
			// labelReorderJudgeMode
			//
			resources.ApplyResources(this.labelReorderJudgeMode, "labelReorderJudgeMode");
			this.labelReorderJudgeMode.BackColor = System.Drawing.Color.Transparent;
			this.labelReorderJudgeMode.ForeColor = System.Drawing.Color.White;
			this.labelReorderJudgeMode.Name = "labelReorderJudgeMode";
			//
			// labelReorderPrintTypeSelect
			//
			resources.ApplyResources(this.labelReorderPrintTypeSelect, "labelReorderPrintTypeSelect");
			this.labelReorderPrintTypeSelect.BackColor = System.Drawing.Color.Transparent;
			this.labelReorderPrintTypeSelect.ForeColor = System.Drawing.Color.White;
			this.labelReorderPrintTypeSelect.Name = "labelReorderPrintTypeSelect";
			//
			// labelReorderPrintType
			//
			resources.ApplyResources(this.labelReorderPrintType, "labelReorderPrintType");
			this.labelReorderPrintType.BackColor = System.Drawing.Color.Transparent;
			this.labelReorderPrintType.ForeColor = System.Drawing.Color.White;
			this.labelReorderPrintType.Name = "labelReorderPrintType";
			//
			// tabOrderInfo
			//
			this.tabOrderInfo.Controls.Add(this.pnlOrderInfo);
			resources.ApplyResources(this.tabOrderInfo, "tabOrderInfo");
			this.tabOrderInfo.Name = "tabOrderInfo";
			this.tabOrderInfo.UseVisualStyleBackColor = true;
			//
			// pnlOrderInfo
			//
			this.pnlOrderInfo.BackColor = System.Drawing.Color.Black;
			this.pnlOrderInfo.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnlOrderInfo.Controls.Add(this.textBox_memo);
			resources.ApplyResources(this.pnlOrderInfo, "pnlOrderInfo");
			this.pnlOrderInfo.Name = "pnlOrderInfo";
			this.pnlOrderInfo.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlOrderInfo_Paint);
			//
			// textBox_memo
			//
			this.textBox_memo.BackColor = System.Drawing.Color.Black;
			this.textBox_memo.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox_memo.ForeColor = System.Drawing.Color.White;
			resources.ApplyResources(this.textBox_memo, "textBox_memo");
			this.textBox_memo.Name = "textBox_memo";
			this.textBox_memo.ReadOnly = true;
			//
			// tabImageInfo
			//
			this.tabImageInfo.Controls.Add(this.lstImageInfo);
			resources.ApplyResources(this.tabImageInfo, "tabImageInfo");
			this.tabImageInfo.Name = "tabImageInfo";
			this.tabImageInfo.UseVisualStyleBackColor = true;
			//
			// lstImageInfo
			//
			this.lstImageInfo.BackColor = System.Drawing.Color.Black;
			this.lstImageInfo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.colID,
			this.colFileName,
			this.colSize});
			resources.ApplyResources(this.lstImageInfo, "lstImageInfo");
			this.lstImageInfo.ForeColor = System.Drawing.Color.White;
			this.lstImageInfo.FullRowSelect = true;
			this.lstImageInfo.Name = "lstImageInfo";
			this.lstImageInfo.UseCompatibleStateImageBehavior = false;
			this.lstImageInfo.View = System.Windows.Forms.View.Details;
			//
			// colID
			//
			resources.ApplyResources(this.colID, "colID");
			//
			// colFileName
			//
			resources.ApplyResources(this.colFileName, "colFileName");
			//
			// colSize
			//
			resources.ApplyResources(this.colSize, "colSize");
			//
			// tabOutputInfo
			//
			this.tabOutputInfo.Controls.Add(this.pnlOutputInfo);
			resources.ApplyResources(this.tabOutputInfo, "tabOutputInfo");
			this.tabOutputInfo.Name = "tabOutputInfo";
			this.tabOutputInfo.UseVisualStyleBackColor = true;
			//
			// pnlOutputInfo
			//
			this.pnlOutputInfo.BackColor = System.Drawing.Color.Black;
			this.pnlOutputInfo.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.pnlOutputInfo, "pnlOutputInfo");
			this.pnlOutputInfo.Name = "pnlOutputInfo";
			this.pnlOutputInfo.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlOutputInfo_Paint);
			//
			// tabReserveInfo
			//
			this.tabReserveInfo.Controls.Add(this.pnlReserveInfo);
			resources.ApplyResources(this.tabReserveInfo, "tabReserveInfo");
			this.tabReserveInfo.Name = "tabReserveInfo";
			this.tabReserveInfo.UseVisualStyleBackColor = true;
			//
			// pnlReserveInfo
			//
			this.pnlReserveInfo.BackColor = System.Drawing.Color.Black;
			resources.ApplyResources(this.pnlReserveInfo, "pnlReserveInfo");
			this.pnlReserveInfo.Name = "pnlReserveInfo";
			this.pnlReserveInfo.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlReserveInfo_Paint);
			//
			// tabPrintInfo
			//
			this.tabPrintInfo.Controls.Add(this.pnlPrintInfo);
			resources.ApplyResources(this.tabPrintInfo, "tabPrintInfo");
			this.tabPrintInfo.Name = "tabPrintInfo";
			this.tabPrintInfo.UseVisualStyleBackColor = true;
			//
			// pnlPrintInfo
			//
			this.pnlPrintInfo.BackColor = System.Drawing.Color.Black;
			resources.ApplyResources(this.pnlPrintInfo, "pnlPrintInfo");
			this.pnlPrintInfo.Name = "pnlPrintInfo";
			this.pnlPrintInfo.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlPrintInfo_Paint);
			//
			// pnlHeder
			//
			this.pnlHeder.BackColor = System.Drawing.Color.Black;
			this.pnlHeder.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.pnlHeder, "pnlHeder");
			this.pnlHeder.Name = "pnlHeder";
			this.pnlHeder.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlHeder_Paint);
			//
			// picBar
			//
			this.picBar.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.picBar, "picBar");
			this.picBar.Name = "picBar";
			this.picBar.TabStop = false;
			//
			// btnCancel
			//
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			//
			// buttonPickOut
			//
			resources.ApplyResources(this.buttonPickOut, "buttonPickOut");
			this.buttonPickOut.Name = "buttonPickOut";
			this.buttonPickOut.UseVisualStyleBackColor = true;
			this.buttonPickOut.Click += new System.EventHandler(this.buttonPickOut_Click);
			//
			// buttonChangePrinter
			//
			resources.ApplyResources(this.buttonChangePrinter, "buttonChangePrinter");
			this.buttonChangePrinter.Name = "buttonChangePrinter";
			this.buttonChangePrinter.UseVisualStyleBackColor = true;
			this.buttonChangePrinter.Click += new System.EventHandler(this.buttonChangePrinter_Click);
			//
			// buttonPchSelect
			//
			resources.ApplyResources(this.buttonPchSelect, "buttonPchSelect");
			this.buttonPchSelect.Name = "buttonPchSelect";
			this.buttonPchSelect.UseVisualStyleBackColor = true;
			this.buttonPchSelect.Click += new System.EventHandler(this.buttonPchSelect_Click);
			//
			// frmOrderInformation
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.buttonPchSelect);
			this.Controls.Add(this.buttonChangePrinter);
			this.Controls.Add(this.buttonPickOut);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.picBar);
			this.Controls.Add(this.pnlHeder);
			this.Controls.Add(this.tabInformation);
			this.Controls.Add(this.btnClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmOrderInformation";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.frmOrderInformation_Load);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmOrderInformation_FormClosed);
			this.tabInformation.ResumeLayout(false);
			this.tabReorderInfo.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericReorderLabel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericReorderMedia)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericReorderIndex)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericReorderPrint)).EndInit();
			this.tabOrderInfo.ResumeLayout(false);
			this.pnlOrderInfo.ResumeLayout(false);
			this.pnlOrderInfo.PerformLayout();
			this.tabImageInfo.ResumeLayout(false);
			this.tabOutputInfo.ResumeLayout(false);
			this.tabReserveInfo.ResumeLayout(false);
			this.tabPrintInfo.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picBar)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
