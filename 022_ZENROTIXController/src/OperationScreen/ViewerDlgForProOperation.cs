/*
 * Builds simulated order, printer, pricing-sheet and message events from the user's choices in a
 * single shared test dialog and enqueues them on an OperationScreen. MakeInstance creates the one
 * instance and stores the screen in static fields. SetOpeScreenState switches between in-process
 * and result modes, which decides both the enabled control groups and the message IDs sent.
 * Btn_Occur_Click dispatches on the selected tab. The last order and printer events are remembered
 * so that DeleteOrder and DeletePrinter can withdraw them before a new order is sent, and again
 * when the dialog is hidden, cancelled or closed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZENROTIX.Controller.Common;

namespace ZENROTIX.Controller.OperationScreen
{
	public partial class ViewerDlgForProOperation : Form
	{
		// インスタンス
		private static ViewerDlgForProOperation m_instance = null;		// インスタンス生成

		// OperationScreen
		private static OperationScreen		m_OpeScreen = null;			// OperationScreenクラスの参照

		// ProOperation画面ステータス
		private static eProOperationScreenState	m_OpeScreenState;		// 結果画面IN_PROCESS,RESULT

		// 最後に発生したオブジェクト
		private OpeScreenOrderItemEvent		m_LastOrder;				// 直前のorder
		/// <summary>
		/// Both remembered events are null until something is sent and are reset to null once their
		/// delete messages are enqueued; null means there is nothing to withdraw.
		/// </summary>
		private OpeScreenPrinterItemEvent	m_LastPrinter;				// 直前のprinter

		/// <summary>
		/// インスタンスを作る
		/// </summary>
		public static bool MakeInstance(OperationScreen OperationScrn)
		{
			bool ret = false;

			// A second call while an instance exists, or a call with a null screen, leaves the
			// existing instance and screen untouched.
			if ((m_instance == null) && (OperationScrn != null))
			{
				m_instance = new ViewerDlgForProOperation(OperationScrn);
				ret = false;
			}

			return ret;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		private ViewerDlgForProOperation( OperationScreen OperationScrn )
		{
			// The screen reference and the mode are static, so they are shared with the static
			// members and last until OnClosing clears them.
			m_OpeScreen		= OperationScrn;				// OpeScreen
			m_OpeScreenState= eProOperationScreenState.ProOpeInProcess;	// 初期値IN_PROCESS
			m_LastOrder		= null;							// 直前order
			m_LastPrinter	= null;							// 直前printe

			this.InitializeComponent();
		}

		/// <summary>
		/// ロード
		/// </summary>
		private void ViewerDlgForProOperation_Load(object sender, EventArgs e)
		{
			// オーダーステータスセット(OrderItem)
			string[] OrderStatus = Enum.GetNames(typeof(eOpeScreenOrderStatus));				//	OrderStatusを文字列制へ
			// Each combo box is filled with the member names of its enum; the Occur handlers turn
			// the selected name back into a value with Enum.Parse, so the items must stay exact
			// enum names.
			ViewerCommon.CmbBox_Load(Cmb_OrderState, OrderStatus);
			Cmb_OrderState.Enabled = true;

			// オーダープライオリティセット(OrderItem)
			string[] OrderPriority = Enum.GetNames(typeof(eOpeScreenOrderPriority));
			ViewerCommon.CmbBox_Load(Cmb_Priority, OrderPriority);
			Cmb_Priority.Enabled = true;

			// フィニッシュタイムセット(OrderItem)
			string[] OrderFinishTime = Enum.GetNames(typeof(eOpeScreenOrderFinishTime));
			ViewerCommon.CmbBox_Load(Cmb_FinishTime, OrderFinishTime);
			Cmb_FinishTime.Enabled = true;

			// リザルトプロセスセット(OrderItem)
			string[] OrderResultProcessed = Enum.GetNames(typeof(eOpeScreenOrderResultProcessing));
			ViewerCommon.CmbBox_Load(Cmb_ProseccedState, OrderResultProcessed);
			Cmb_ProseccedState.Enabled = true;

			// ReservationEX (eNKRSVOrderStatus) 
			Chk_Reserve.Enabled	 = true;
			Chk_Reserve.Checked	 = false;
			string[] ReserveStatus = Enum.GetNames(typeof(eNKRSVOrderStatus));
			ViewerCommon.CmbBox_Load(Cmb_OrderReserveState, ReserveStatus);
			// The reserve combo starts disabled to match the unchecked Reserve box, the same state
			// Chk_Reserve_CheckedChanged produces for an unchecked box.
			Cmb_OrderReserveState.Enabled	= false;

			// Icon 
			Chk_IndexIcon.Enabled		= true;
			Chk_IndexIcon.Checked		= false;
			Chk_PricingSheetIcon.Enabled = true;
			Chk_PricingSheetIcon.Checked = false;
			Chk_MediaGroupIcon.Enabled	 = true;											// PrintSeparated 
			Chk_MediaGroupIcon.Checked   = false;

			// Retrieve
			SetGroupControll();

			// PrinterStatus
			string[] PrinterStatus = Enum.GetNames(typeof(eOpeScreenPrinterStatus));
			ViewerCommon.CmbBox_Load(Cmb_PrinterStatus, PrinterStatus);

			// PrinterName
			textBox_PrinterName.Text = ViewerCommon.TestDeviceStr;

			// MachineType
			textBox_MachineType.Text = ViewerCommon.MachineTypeStr;

			// forMediaCopy
			Check_ForMediaCopy.Checked = false;


			// MessageBoxに使用する値をセット
			//　タイトル
			string[] MessageTitle = Enum.GetNames(typeof(eMessageTitleType));
			ViewerCommon.CmbBox_Load(Cmb_MessageTitle, MessageTitle);

			// テキスト
			string[] MessageText = Enum.GetNames(typeof(eMessageTextType));
			ViewerCommon.CmbBox_Load(Cmb_MessageText, MessageText);

			//ボタン
			string[] MessageButton = Enum.GetNames(typeof(eTalmevexMessageBoxButtonType));
			ViewerCommon.CmbBox_Load(Cmb_ButtonType, MessageButton);
		}

		/// <summary>
		/// ステータスに応じた、グループの取扱い
		/// <para>タブOrderItemで表示する、ProceedingとProceedが状況に合わせた運用を可能にする</para>
		/// </summary>
		private void SetGroupControll()
		{
			// In-process mode enables only the Proceeding group, result mode enables only the
			// Processed group, and any other state disables both.
			switch (m_OpeScreenState)
			{
				case eProOperationScreenState.ProOpeInProcess:		// 進行中
					Gr_Proceeding.Enabled = true;
					Gr_Processed.Enabled = false;
					break;

				case eProOperationScreenState.ProOpeResult:			// 結果

					Gr_Proceeding.Enabled = false;
					Gr_Processed.Enabled = true;
					break;
				default:
					Gr_Proceeding.Enabled = false;
					Gr_Processed.Enabled = false;
					break;
			}
		}

		/// <summary>
		/// インスタンスを取得
		/// </summary>
		public static ViewerDlgForProOperation GetInstance
		{
			get
			{
				return m_instance;
			}
		}

		/// <summary>
		/// ProScreenからみた状態をセット
		/// </summary>
		/// <param name="State"></param>
		public void SetOpeScreenState(eProOperationScreenState State)
		{
			// Changing the mode also changes which branch OrderItem_Occer takes and which message
			// IDs it sends.
			m_OpeScreenState = State;
			SetGroupControll();
		}

		/// <summary>
		/// reserveStatusのカンニート
		/// </summary>
		private void Chk_Reserve_CheckedChanged(object sender, EventArgs e)
		{
			// Reserve orders never set the index or pricing-sheet icons, so those boxes are
			// disabled while Reserve is checked and the reserve status combo is enabled instead.
			if ( !Chk_Reserve.Checked )
			{
				Cmb_OrderReserveState.Enabled = false;
				Chk_IndexIcon.Enabled = true;
				Chk_PricingSheetIcon.Enabled = true;
			}
			else
			{
				Cmb_OrderReserveState.Enabled = true;
				Chk_IndexIcon.Enabled = false;
				Chk_PricingSheetIcon.Enabled = false;
			}
		}

		/// <summary>
		/// OccerButtonを押した時の処理
		/// </summary>
		private void Btn_Occur_Click(object sender, EventArgs e)
		{
			// Tabs are matched by reference; if no tab matches, nothing is sent.
			if ( Object.ReferenceEquals( tab_ViewerProOperation.SelectedTab, tabOrderItem ) )
			{	// OrderItemタブ
				OrderItem_Occer();
			}
			else if ( Object.ReferenceEquals( tab_ViewerProOperation.SelectedTab, tabPrinterInfo ) )
			{	// PrinterInfoタブ
				PrinterInfo_Occer();
			}
			else if ( Object.ReferenceEquals( tab_ViewerProOperation.SelectedTab, tabPricingSheet ) )
			{	// PricingSheetタブ
				PricingSheet_Occur();
			}
			else if (Object.ReferenceEquals(tab_ViewerProOperation.SelectedTab, tabMessage))
			{	// メッセージタブ
				MessageBox_Occur();
			}
		}

		/// <summary>
		/// Light_OrderItem表示指示
		/// </summary>
		private void OrderItem_Occer()
		{
			// 追加するオーダーアイテムを作る
			OpeScreenOrderItemEvent item = new OpeScreenOrderItemEvent();

			// オーダーIDを作る
			OpeScreenOrderID delItem = new OpeScreenOrderID();

			// 追加するオーダーID
			{
				// This Order_ID is also used by delItem below, and DeleteOrder later uses it to
				// withdraw this order.
				item.item.Order_ID				= ViewerCommon.SimOrderID;
				item.item.Order_No_Disp			= ViewerCommon.AddAt(ViewerCommon.SimOrderID);
				item.item.Src_Host_Name			= ViewerCommon.AddAt("1.2.3");
				item.item.Name					= ViewerCommon.AddAt(ViewerCommon.SimOrderID);
				item.item.OutMediaServiceName	= ViewerCommon.AddAt(ViewerCommon.SimOrderID);

				item.item.SubOrder_ID.Add(ViewerCommon.AddAt(ViewerCommon.SimOrderID));
				item.item.printOrder			= 30;
				item.item.operationEnable		= false;
				item.item.operationEnableLev	= 0;
				item.item.SelectFlag			= 0;
				item.item.isLockIcon			= eIsPrintLockEnabled.ON;
				item.item.count					= 0;
				item.item.countAll				= 100;

				item.item.Output.Add(ViewerCommon.AddAt( ViewerCommon.TestDeviceStr ));
				item.item.paper.Add(ViewerCommon.AddAt(ViewerCommon.PaperTypeStr));

				item.item.scheduleTime			= DateTime.Now;
				item.item.finished				= DateTime.Now;
				item.item.receipt				= DateTime.Now;
			}

			switch (m_OpeScreenState)
			{
				// Enum.Parse on SelectedItem.ToString() needs a selection in each combo it reads;
				// with no selection SelectedItem is null and the call throws
				// NullReferenceException.
				case eProOperationScreenState.ProOpeInProcess:		// 進行中

					// オーダー
					item.item.status_Disp = 
							(eOpeScreenOrderStatus)Enum.Parse(typeof(eOpeScreenOrderStatus), Cmb_OrderState.SelectedItem.ToString());
					// errFlag is 1 only for ERROR_STOPPED and 0 for every other status.
					item.item.errFlag = 0;
					if (item.item.status_Disp == eOpeScreenOrderStatus.ERROR_STOPPED)
					{
						item.item.errFlag = 1;
					}

					item.item.priority	 = 
							(eOpeScreenOrderPriority)Enum.Parse(typeof(eOpeScreenOrderPriority), Cmb_Priority.SelectedItem.ToString());
					item.item.finishTime = 
							(eOpeScreenOrderFinishTime)Enum.Parse(typeof(eOpeScreenOrderFinishTime), Cmb_FinishTime.SelectedItem.ToString());

					// リザベーション
					if (Chk_Reserve.Checked)
					{
						// Reserve orders are marked ORDER_KIND_RSV; State stores the numeric value
						// of the chosen reserve status, and its message ID is looked up from that
						// value.
						item.item.OrderKind					 = eOrderKind.ORDER_KIND_RSV;
						item.item.RESERVE.dispFlag			 = Chk_Reserve.Checked;
						eNKRSVOrderStatus eReserveStatus	 = 
							(eNKRSVOrderStatus)Enum.Parse(typeof(eNKRSVOrderStatus), Cmb_OrderReserveState.SelectedItem.ToString());
						item.item.RESERVE.State				 = (uint)eReserveStatus;
						item.item.RESERVE.StateMessageID	 = CtrlCommon.GetReserveStatusMessageID((int)eReserveStatus, true);
						item.item.onePassManualScanStartFlg  = true;
					}
					else
					{
						// レギュラー
						item.item.OrderKind	     = eOrderKind.ORDER_KIND_NORMAL;
						// Regular orders show the judge, print and media parts; the Retrieve step
						// after the switch can turn judge and print off again.
						item.item.JUDGE.dispFlag = true;
						item.item.PRINT.dispFlag = true;
						item.item.MEDIA.dispFlag = true;

						// インデックスプリントアイコン
						if ( Chk_IndexIcon.Checked )
						{
							item.item.isIndexIcon = eIsIndexPrintEnabled.ON;
						}
						else
						{
							item.item.isIndexIcon = eIsIndexPrintEnabled.OFF;
						}

						// ヒンシートアイコン
						if ( Chk_PricingSheetIcon.Checked )
						{
							item.item.isPriceIcon = eIsPriceSheetEnabled.ON;
						}
						else
						{
							item.item.isPriceIcon = eIsPriceSheetEnabled.OFF;
						}
					}

					// PrintSeparatedアイコン
					if (Chk_MediaGroupIcon.Checked)
					{
						// The media-group icon is applied to both regular and reserve orders.
						item.item.mediaGroup = eOpeScreenOrderMediaGroup.ON;
					}
					else
					{
						item.item.mediaGroup = eOpeScreenOrderMediaGroup.OFF;
					}

					// 以下共通
					item.messageID = eOpeScrnMessage.SCR_M_ORDER_ITEM;
					// delItem is enqueued right after the order and carries the same Order_ID.
					delItem.messageID = eOpeScrnMessage.SC_DELETE_MESSAGE_ACCESS;
					delItem.Order_ID = item.item.Order_ID;

					break;

				case eProOperationScreenState.ProOpeResult:			// 結果

					// リザルトプロセスの種類設定
					item.item.resultProcessing = (eOpeScreenOrderResultProcessing)Enum.Parse(typeof(eOpeScreenOrderResultProcessing), Cmb_ProseccedState.SelectedItem.ToString());
					// Result mode sets only the processing kind, reason NOTHING and size 0; the
					// in-process fields are left as constructed.
					item.item.resultReason = eOpeScreenOrderResultReason.NOTHING;

					item.item.Size   = 0;

					// 以下共通
					item.messageID    = eOpeScrnMessage.SCR_M_ORDER_ITEM_RESULT;
					delItem.messageID = eOpeScrnMessage.SC_DELETE_MESSAGE_RESULT_ACCESS;
					break;

				default:
					// Any other mode returns before anything is deleted or enqueued.
					return;				// 何もしないで返す
			}
			
			// リリースオーダーするかの設定
			if ( checkBox_Retrieve.Checked )
			{
				// Retrieve runs after the mode switch, so it overrides the JUDGE and PRINT flags
				// set for regular orders; each send adds one new reorder setting.
				T_REORDER_REGIST_SETTINGS newReorderSettings = new T_REORDER_REGIST_SETTINGS();
				newReorderSettings.m_pickingOutSettings = new CPickingOutSettings();
				item.item.ReorderSettings.Add( newReorderSettings );
				// 再出力のばあはプリントとジャッジを消す
				item.item.JUDGE.dispFlag = false;
				item.item.PRINT.dispFlag = false;
			}
			else
			{
				item.item.ReorderSettings.Clear();
			}


			//-------------送信処理　
			// 前メッセージがあるか否か
			DeleteOrder();

			// MessageQueueの件数を調べる
			int count = ((proOperationFrm)Owner).GetOrderItemCount( m_OpeScreenState );

			// 書く
			if ( 0 == count  )
			{	// 送信メッセージが送れるとき
				// The new order is sent only when the owner, which must be a proOperationFrm,
				// reports no order items for the current mode; DeleteOrder has already withdrawn
				// the previous order even if this one is refused.
				m_OpeScreen.EnqueueEvent(item);
				m_OpeScreen.EnqueueEvent(delItem);

				// 最新のオーダーを記憶
				if ( null == m_LastOrder )
				{
					m_LastOrder = new OpeScreenOrderItemEvent();
				}
				// m_LastOrder refers to the very event object that was enqueued.
				m_LastOrder = item;

			}
			else
			{	// 送れないとき
				// When the queue is not empty nothing is sent, and m_LastOrder stays null because
				// DeleteOrder has already cleared it.
				MessageBox.Show("Delete all the orders and retry, please" , "@ViewerDlg",
										MessageBoxButtons.OK , MessageBoxIcon.Asterisk );
			}

		}

		/// <summary>
		/// プリンター表示指示
		/// </summary>
		private void PrinterInfo_Occer()
		{
			OpeScreenPrinterItemEvent item = new OpeScreenPrinterItemEvent();

			item.messageID = eOpeScrnMessage.SCR_M_PRINTER_INFO;

			// MachineType
			item.item.MachineTypeName = ViewerCommon.AddAt(textBox_MachineType.Text);

			// CustomName
			item.item.Custom_MachineTypeName = ViewerCommon.AddAt(textBox_PrinterName.Text);

			// ステータス
			item.item.PrnStatus =
					(eOpeScreenPrinterStatus)Enum.Parse(typeof(eOpeScreenPrinterStatus), Cmb_PrinterStatus.SelectedItem.ToString());

			// マガジン
			item.item.magazine.Add(new OpeScreenMagazine_Item());
			// Exactly four magazines are added, indexes 0 to 3, each taking its paper name
			// straight from its text box without AddAt.
			item.item.magazine[0].PaperName = textBox_Magazine1.Text;
			item.item.magazine.Add(new OpeScreenMagazine_Item());
			item.item.magazine[1].PaperName = textBox_Magazine2.Text;
			item.item.magazine.Add(new OpeScreenMagazine_Item());
			item.item.magazine[2].PaperName = textBox_Magazine3.Text;
			item.item.magazine.Add(new OpeScreenMagazine_Item());
			item.item.magazine[3].PaperName = textBox_Magazine4.Text;

			item.item.UnitNo = ViewerCommon.SimPrinteUnitNo;

			// キューの件数のチェック
			int count = ((proOperationFrm)Owner).GetPrinterItemCount();

			// 送信メッセージを送ってよいか　件数制限
			if ( (0 <= count )&& (8 > count ) )
			{
				// A printer event is enqueued only while the owner reports 0 to 7 printer items;
				// at 8 or more it is dropped without a message and m_LastPrinter keeps its earlier
				// value.
				m_OpeScreen.EnqueueEvent( item );

				// 最新のプリンターを記憶
				if ( null == m_LastPrinter )
				{
					m_LastPrinter = new OpeScreenPrinterItemEvent();
				}
				m_LastPrinter = item;
			}
		}

		/// <summary>
		/// ヒンシート表示指示
		/// </summary>
		private void PricingSheet_Occur()
		{
			// forMediaCopyがOFFなら

			if ( !Check_ForMediaCopy.Checked )
			{
				// With forMediaCopy off a regular price check is sent; its print counts are the
				// hash codes of ViewerCommon.ePrintNum members cast to uint. Price checks are not
				// remembered, so no delete path withdraws them.
				OpeScreenPriceCheck item = new OpeScreenPriceCheck();

				item.messageID = eOpeScrnMessage.SCR_M_PRICE_CHECK;
				item.PricingSheetNum = 1;
				item.OrderID = ViewerCommon.SimOrderID;
				item.OrderDisp = ViewerCommon.AddAt(ViewerCommon.SimOrderID);
				item.PrintNumTotal	= (uint)ViewerCommon.ePrintNum.PrintNumTotal.GetHashCode();
				item.PrintNumC		= (uint)ViewerCommon.ePrintNum.PrintNumC.GetHashCode();
				item.PrintNumP		= (uint)ViewerCommon.ePrintNum.PrintNumP.GetHashCode();
				item.PrintNumH		= (uint)ViewerCommon.ePrintNum.PrintNumP.GetHashCode();
				item.IndexPrintNum	= (uint)ViewerCommon.ePrintNum.IndexPrintNum.GetHashCode();
				item.MediaOutNum	= (uint)ViewerCommon.ePrintNum.MediaOutNum.GetHashCode();

				m_OpeScreen.EnqueueEvent( item );
			}
			else
			{
				// With forMediaCopy on, a media-copy price check with one sheet and one copy is
				// sent instead.
				OpeScreenMCopyPriceCheck item = new OpeScreenMCopyPriceCheck();

				item.messageID			= eOpeScrnMessage.SCR_M_MC_PRICE_CHECK;		// メッセージ
				item.PricingSheetNum		= 1;										//　PricingSheet
				item.OrderID				= ViewerCommon.SimOrderID;					//  オーダーID
				item.CopyNum				= 1;

				m_OpeScreen.EnqueueEvent( item );
			}

		}

		/// <summary>
		/// MessageBox指示
		/// </summary>
		private void MessageBox_Occur()
		{
			// When the waiting-dialog box is checked, the title, text and button combos are
			// ignored and a frmWaitingDialog is shown modally instead.
			if ( !Chk_waitingDialogCheck.Checked )
			{
				// MessageBoxに入れるタイトル
				string MessageBoxTitle = "title";
				// A title value other than TITLE_0 or TITLE_1 keeps the placeholder "title"; in
				// the same way, an unmatched text value keeps "text".
				switch ( (eMessageTitleType)Enum.Parse( typeof(eMessageTitleType), Cmb_MessageTitle.SelectedItem.ToString() ) )
				{
					case eMessageTitleType.TITLE_0:							//　固定
						MessageBoxTitle = "EZ_Controller";
						break;

					case eMessageTitleType.TITLE_1:							//　リソース
						MessageBoxTitle = CMessageMan.getMessage( 40574 );
						break;
				}

				// MessageBoxに入れるMessage
				string MessageBoxMessage = "text";
				switch ( (eMessageTextType)Enum.Parse( typeof(eMessageTextType), Cmb_MessageText.SelectedItem.ToString() ) )
				{
					case eMessageTextType.TEXT_0:							//　固定
						MessageBoxMessage = "15001-00001" + System.Environment.NewLine + CMessageMan.getMessage( 55066 );
						break;

					case eMessageTextType.TEXT_1:							//　MuitiBox判定
						// These two texts hold a literal backslash followed by n, not a line
						// break, unlike TEXT_0, which uses Environment.NewLine.
						MessageBoxMessage = "15010-00003\\nApplication_ThreadException!!!";
						break;

					case eMessageTextType.TEXT_2:							//　MuitiBox判定
						MessageBoxMessage = "15010-00003\\nApplication_UnhandledException!!!";
						break;

					case eMessageTextType.TEXT_3:							//　リソース
						MessageBoxMessage = CMessageMan.getMessage( 41005 );
						break;

					case eMessageTextType.TEXT_4:							//　リソース
						MessageBoxMessage = CMessageMan.getMessage( 10572 );
						break;
				}

				// MessageBoxに入れるボタンの種類
				eTalmevexMessageBoxButtonType eButtonType = (eTalmevexMessageBoxButtonType)Enum.Parse( typeof(eTalmevexMessageBoxButtonType), Cmb_ButtonType.SelectedItem.ToString() );

				// MessageBoxを作る
				TalmevexMessageBox MessageShow = new TalmevexMessageBox( MessageBoxTitle, MessageBoxMessage, eButtonType );

				// MessageBoxを表示
				MessageShow.ShowDialog();

				// MessageBoxをメモリから追放する
				MessageShow.Dispose();
			}
			else
			{
				// Both dialogs are disposed by hand because a form shown with ShowDialog is not
				// disposed when it closes.
				frmWaitingDialog waitingDialog = new frmWaitingDialog();
				waitingDialog.ShowDialog();
				waitingDialog.Dispose();
			}
		}

		/// <summary>
		/// DELETE処理
		/// </summary>
		public void DeleteOrder()
		{
			// 直前のオーダーがあればDELETE
			if ( m_LastOrder != null )
			{
				// 直前のオーダーに対応する
				OpeScreenOrderID DELETE = new OpeScreenOrderID();
				// The release and delete messages both carry the last order's ID, and the release
				// is enqueued before the delete.
				DELETE.Order_ID = m_LastOrder.item.Order_ID;
				OpeScreenOrderID Release = new OpeScreenOrderID();
				Release.Order_ID = DELETE.Order_ID;


				// オーダーのステータス
				if ( m_LastOrder.messageID == eOpeScrnMessage.SCR_M_ORDER_ITEM )
				{
					// The message IDs follow the mode the last order was sent in, not the current
					// mode, so a mode switch between sends still withdraws the right kind.
					DELETE.messageID  = eOpeScrnMessage.SCR_M_DELETE_ORDER_ITEM;
					Release.messageID = eOpeScrnMessage.SC_RELEASE_MESSAGE_ACCESS;
				}
				else if( m_LastOrder.messageID == eOpeScrnMessage.SCR_M_ORDER_ITEM_RESULT )
				{
					DELETE.messageID  = eOpeScrnMessage.SCR_M_DELETE_ORDER_ITEM_RESULT;
					Release.messageID = eOpeScrnMessage.SC_RELEASE_MESSAGE_RESULT_ACCESS;
				}

				// オーダーのデリート
				m_OpeScreen.EnqueueEvent( Release);
				m_OpeScreen.EnqueueEvent( DELETE );

				// メンバを破棄
				m_LastOrder = null;
			}
		}

		/// <summary>
		/// DELETE処理
		/// </summary>
		public void DeletePrinter()
		{
			// 直前のプリンターがあればDELETE
			if ( m_LastPrinter != null )
			{
				OpeScreenPrinterItemEvent DELETE = new OpeScreenPrinterItemEvent();

				// 直前のプリンターに対応する
				DELETE = m_LastPrinter;

				// The enqueued printer event object itself is re-tagged with the delete ID and
				// enqueued again, so the delete carries the same printer data and unit number.
				DELETE.messageID = eOpeScrnMessage.SCR_M_DELETE_PRINTER_INFO;


				// プリンターのデリート
				m_OpeScreen.EnqueueEvent( DELETE );

				// メンバを破棄
				m_LastPrinter = null;
			}
		}

		/// <summary>
		/// メッセージのみ送る
		/// </summary>
		public void MessageOnly()
		{
			// Sent on every withdrawal path, even when there was no order or printer to delete.
			OpeScreenMessageOnly message = new OpeScreenMessageOnly();
			message.messageID = eOpeScrnMessage.SCR_MESSAGE_ONLY;
			m_OpeScreen.EnqueueEvent(message);
		}

		/// <summary>
		/// ViewerCommon画面非表示時の処理
		/// </summary>
		private void InvisibledDlg(object sender, EventArgs e)
		{
			// 画面が生きており
			if ( m_instance != null )
			{
				// VisibleChanged also fires on showing, and only the hidden case withdraws; the
				// m_instance check skips all of this once OnClosing has set it to null.
				if ( !Visible )
				{	// 非表示となった場合
					// OrderやPrinterのDELETE処理
					DeleteOrder();
					DeletePrinter();
					MessageOnly();
				}
			}
		}

		/// <summary>
		/// アクティベート時の処理
		/// </summary>
		private void ViewerDlgForProOperation_Activated(object sender, EventArgs e)
		{
			// 濃く表示する
			Opacity = 0.95;
		}

		/// <summary>
		/// デアクト時の処理
		/// </summary>
		private void ViewerDlgForProOperation_Deactivate(object sender, EventArgs e)
		{
			// 薄く表示する
			Opacity = 0.6;
		}

		/// <summary>
		/// キャンセルボタンの処理
		/// </summary>
		private void Btn_Cancel_Click(object sender, EventArgs e)
		{
			// 画面が生きており
			if ( m_instance != null )
			{
				// OrderやPrinterのDELETE処理
				DeleteOrder();
				// Hide below raises VisibleChanged, so InvisibledDlg runs as well; by then both
				// remembered events are null, so it only enqueues another message-only event.
				DeletePrinter();
				MessageOnly();
			}

			// 画面非表示
			Hide();
		}

		/// <summary>
		/// 画面Close時の処理
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			// 直前のオーダーがあればDELETE	（※画面強制終了時に必要な処理の為）
			DeleteOrder();
			// These calls use m_OpeScreen, so they must run before it is cleared; clearing
			// m_instance lets MakeInstance create a new dialog later.
			DeletePrinter();
			MessageOnly();

			// インスタンスのOpeScreenを破棄
			m_instance = null;
			m_OpeScreen = null;
			base.OnClosing(e);
		}

		private void Chk_waitingDialogCheck_CheckedChanged(object sender, EventArgs e)
		{
			// The message combos are disabled while the waiting dialog is selected, because
			// MessageBox_Occur ignores them in that case.
			if( !Chk_waitingDialogCheck.Checked )
			{
				Cmb_MessageTitle.Enabled = true;
				Cmb_MessageText.Enabled = true;
				Cmb_ButtonType.Enabled = true;
			}
			else
			{
				Cmb_MessageTitle.Enabled = false;
				Cmb_MessageText.Enabled = false;
				Cmb_ButtonType.Enabled = false;
			}
		}

		/// <summary>
		/// retrieveのOrderItemコントロール
		/// </summary>
		private void checkBox_Retrieve_CheckedChanged(object sender, EventArgs e)
		{
			// Turning Retrieve on disables Reserve and all three icon boxes; SetGroupControll then
			// reapplies the group enabling for the current mode.
			bool check = checkBox_Retrieve.Checked;
			// true:Retrieve ON	/ false:Retrieve OFF
			Chk_Reserve.Enabled	= !check;
			Chk_IndexIcon.Enabled		= !check;
			Chk_PricingSheetIcon.Enabled = !check;
			Chk_MediaGroupIcon.Enabled	= !check;
			SetGroupControll();
		}
	}
}
