/*
 * Public update entry points of the operation screen, which other threads call to keep the window
 * in step with order, result and printer state. Each method first checks InvokeRequired and, if
 * needed, re-enters itself on the UI thread through a delegate and Invoke, so the calling thread
 * waits until the UI work has finished. Most display work is done twice, once for the in-process
 * layout and once for its mirrored "R" layout of the result side. State shared across calls is
 * held in m_opeScrnVal (selected printer, in-process order list) and in m_endWaitDialogDispFlg,
 * which pairs the show and close calls of the order-stop wait dialog.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.DB.manageOrder;
using ZENROTIX.OutDeviceIf;

namespace ZENROTIX.Controller.OperationScreen
{
	//*********************************************************************
	//	オペレーション画面クラス
	//*********************************************************************
	public partial class proOperationFrm : Form
	{
		//@@@@@@@@@********** 定数定義(S) **********@@@@@@@@@
		
		// TalmevexMessages定数定義
		private const int MSECOND_PER_MINUTE = 60000;				// 1分あたりのミリ秒
		private const int MINUTE_PER_HOUR = 60;						// 1時間あたりの分
		
		private const Int32 SW_NORMAL = 1;
		//
		private const int m_shiftWidth    =  3;
		
		/// <summary>
		/// Window message number for turning redraw on or off through SendMessage.
		/// </summary>
		public  const int WM_SETREDRAW    = 11;

		/// <summary>
		/// Rebuilt by screenUpdate one point smaller than the form font, using the same localized
		/// font name.
		/// </summary>
		private Font m_magazineSmallFont;
		private ToolTip m_toolTipSearch;
		private ManageQueueBuffer m_QueueBuffer;
		private OprationScreenValue m_opeScrnVal;
		private long m_statusBarHide;
		/// <summary>
		/// Set just before the wait dialog is shown and cleared when it is closed, so
		/// threadOrderStopDialog(false) only closes a dialog that was actually opened.
		/// </summary>
		private bool m_endWaitDialogDispFlg;
		private int m_tagCountUpDown;
		private bool m_StartSoptEnableFlg;
		private int m_StartMousePosFlg;
		private float m_rate;
		private float m_rate_def;
		private int m_width;
		private int m_height;
		private CChangePrinterCtrl m_changePrinterCtrl;
		private bool m_bFormLoaded;
		private manageOrderData m_manageOrderData;
		private OutDevice4TalmevexPrinter m_OD4P;

		private IContainer components;
		private StatusStrip barStatus;
		private CInProcessOrderBasePanel pnlInProcessOrderBase;
		private VScrollBar barOrderCount;
		private ToolStripStatusLabel barStatusStatus;
		private ToolStripStatusLabel barStatusTime;
		private System.Windows.Forms.Timer timTime;
		private PictureBox picStartStop;
		private PictureBox picStartPause;
		private PictureBox picOrderInformation;
		private PictureBox picPrinterInformation;
		private PictureBox picPrinterIndicator;
		private PictureBox picDailyCounter;
		private PictureBox picPrinterPaper00;
		private PictureBox picPrinterPaper03;
		private PictureBox picPrinterPaper02;
		private PictureBox picPrinterPaper01;
		private PictureBox picUp;
		private PictureBox picDown;
		private PictureBox picDelete;
		private Panel pnlPrinter;
		private TalmevexPanel pnlInProcess;
		private TalmevexPanel pnlResult;
		private CResultOrderBasePanel pnlResultOrderBase;
		private PictureBox picStartStopR;
		private PictureBox picReorderR;
		private PictureBox picOrderInformationR;
		private PictureBox picPrinterInformationR;
		private PictureBox picPrinterIndicatorR;
		private PictureBox picDailyCounterR;
		private PictureBox picPrinterPaperR00;
		private PictureBox picPrinterPaperR03;
		private PictureBox picPrinterPaperR02;
		private PictureBox picPrinterPaperR01;
		private PictureBox picSearchR;
		private PictureBox picClearR;
		private PictureBox picDeleteR;
		private Panel pnlPrinterR;
		private Label lblPrinterPaper01;
		private Label lblPrinterPaper02;
		private Label lblPrinterPaper03;
		private Label lblNumberOfOrders;
		private Label lblFreeSpace;
		private Label lblCustomMachineName;
		private Label lblMachineName;
		private Label lblPrinterPaper00;
		private VScrollBar barOrderCountR;
		private PictureBox picSelectAllR;
		private PictureBox picFunctionR;
		private PictureBox picInProcessR;
		private PictureBox picResultR;
		private PictureBox picResult;
		private PictureBox picFunction;
		private PictureBox picInProcess;
		private Label lblDailyCounter00;
		private Label lblDailyCounter01;
		private Label lblDailyCounter02;
		private Label lblDailyCounter03;
		private Label lblDailyCounter04;
		private Label lblDailyCounter05;
		private Label lblDailyCounter06;
		private Label lblDailyCounter07;
		private Label lblResult;
		private Label lblInProcess;
		private Label lblFreeSpaceR;
		private Label lblPrinterPaperR00;
		private Label lblPrinterPaperR01;
		private Label lblPrinterPaperR02;
		private Label lblPrinterPaperR03;
		private Label lblCustomMachineNameR;
		private Label lblMachineNameR;
		private Label lblNumberOfOrdersR;
		private TextBox txtSearchR;
		private Label lblDailyCounterR06;
		private Label lblDailyCounterR05;
		private Label lblDailyCounterR04;
		private Label lblDailyCounterR03;
		private Label lblDailyCounterR02;
		private Label lblDailyCounterR01;
		private Label lblDailyCounterR00;
		private Label lblDailyCounterR07;
		private Label lblResultR;
		private Label lblInProcessR;
		private Panel pnlPrinterInfo;
		private Panel pnlPrinterInfoR;
		private System.Windows.Forms.Timer timFreeSpace;
		private PictureBox picMediaOut;
		private PictureBox picHighPriority;
		private System.Windows.Forms.Timer timUpDown;
		private System.Windows.Forms.Timer timGC;
		private Label btnPrinter00;
		private Label btnPrinter07;
		private Label btnPrinter06;
		private Label btnPrinter05;
		private Label btnPrinter04;
		private Label btnPrinter03;
		private Label btnPrinter02;
		private Label btnPrinter01;
		private Label btnPrinterR07;
		private Label btnPrinterR06;
		private Label btnPrinterR05;
		private Label btnPrinterR04;
		private Label btnPrinterR03;
		private Label btnPrinterR02;
		private Label btnPrinterR01;
		private Label btnPrinterR00;
		private Button button1;
		private PictureBox picSetting;
		private Button btnOnePassTest;
		private Button Btn_ViewerDlg;
		private PictureBox picFixedOrderR;
		private LabelFitting lblPrinterState;
		private LabelFitting lblPrinterStateR;
		private Label lblSystemCheckR;
		private Label lblSystemCheck;
		private Label lblPrinterPaper04;
		private PictureBox picPrinterPaper04;
		private Label lblPrinterPaperR04;
		private PictureBox picPrinterPaperR04;
		private PictureBox picOrderStartStop;

		/// <summary>
		/// Shell application-bar message call; the APPBARDATA structure is passed by reference and
		/// may be filled in by the call.
		/// </summary>
		[DllImport("SHELL32", CallingConvention=CallingConvention.StdCall)]
		private static extern uint SHAppBarMessage(int dwMessage, ref APPBARDATA pData);

		[DllImport("user32.dll")]
		private static extern IntPtr GetDlgItem(IntPtr hDlg, int nIDDlgItem);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		static extern int SendMessage(IntPtr hWnd, uint Msg, int wParam, int lParam);

		[DllImport("USER32.DLL", CharSet = CharSet.Auto)]
		extern static int ShowWindow(IntPtr hWnd, int nCmdShow);

		[DllImport("USER32.DLL", CharSet = CharSet.Auto)]
		extern static bool SetForegroundWindow(IntPtr hWnd);

		[DllImport("user32.dll", SetLastError = true)]
		public static extern IntPtr FindWindowEx(IntPtr parentHandle, IntPtr childAfter, string className, IntPtr windowTitle);

		[DllImport("talmevexCore280.dll")]
		private static extern int talmevexCore2_CheckHeadKey(int num, int tim, int ADType);

		//@@@@@@@@@********** 処理 (S) *********@@@@@@@@@
		//----------------------------------------

		//--- public
		
		//*******************************************
		// screenUpdate 関数
		// 全体の文面更新(フリースペース以外）
		//
		// 戻り値：なし
		// 引数：なし
		//*******************************************
		public void screenUpdate(bool b)
		{
			// Called from a worker thread: re-run this same method on the UI thread, blocking the
			// caller until it returns.
			if(this.InvokeRequired)
			{
				ScreenUpDate_Callback d = new ScreenUpDate_Callback(screenUpdate);
				this.Invoke(d, new object[] { b });
			}
			else
			{
				// active画面を更新する
				if (pnlInProcess.Visible == true)
				{
					// The two panels are treated as alternatives; only the one currently visible
					// is repainted.
					pnlInProcess.Refresh();
				}
				else
				{
					pnlResult.Refresh();
				}
				
				// The font name is read from the message table on every call, so a language change
				// also switches the font, while the current size is kept.
				this.Font = new Font(CMessageMan.getMessage((int)ManageKeyId.general_msgId_0290), //"Arial Unicode MS"
										this.Font.Size);

				// Example: a 9 pt form font gives an 8 pt small font.
				m_magazineSmallFont = new Font(CMessageMan.getMessage((int)ManageKeyId.general_msgId_0290), //"Arial Unicode MS"
					this.Font.Size -1 );

				// The title always starts with the fixed screen code, followed by the localized
				// screen name.
				this.Text = "M5001 " + CMessageMan.getMessage((int)ManageKeyId.general_msgId_1003);	//"統合オペレーション"
				lblInProcess.Text = CMessageMan.getMessage((int)ManageKeyId.general_msgId_0754); //"処理中"
				lblResult.Text	  = CMessageMan.getMessage((int)ManageKeyId.general_msgId_1040); //"実績"
				
				// The mirrored labels get the same two texts so both layouts stay in the same
				// language.
				lblInProcessR.Text = CMessageMan.getMessage((int)ManageKeyId.general_msgId_0754); //"処理中"
				lblResultR.Text	  = CMessageMan.getMessage((int)ManageKeyId.general_msgId_1040); //"実績"

				//枚数カウンター再セット
				DispPrinterItemDetails(m_opeScrnVal.opeScrnData.selectedPrinter);

				//メディア出しMode多言語表記
				if( RunningMode.IsEZLabMode()) {
					try{
						// Chooses the media-out button image from the controller media-mode
						// setting; if reading the setting throws, the exception is dropped and the
						// previous image stays.
						if(CCommonConfigXml.IsControllerMediaMode())
						{
							picMediaOut.Image = global::OperationScreen.Properties.Resources.BTN_mediaout_up;
						}
						else
						{
							picMediaOut.Image = global::OperationScreen.Properties.Resources.BTN_Interrrupt;
						}
					}catch(System.Exception e){}
				}
			}
		}
		//*******************************************
		// threadVisible
		// 作業中　あるいは　停止後の表示を切り換える
		// 戻り値：なし
		// 引数：なし
		//*******************************************
		public void threadVisible(bool b)
		{
			// Any failure while showing or hiding is written to the operation log with its stack
			// trace and flushed to file, and is not passed to the caller.
			try
			{
				if (this.InvokeRequired)
				{
					threadVisible_Callback d = new threadVisible_Callback(threadVisible);
					this.Invoke(d, new object[] { b });
				}
				else
				{
					if (b == true)
					{
						//Application起動時の画面のちらつき防止
						this.Opacity = 0;
						// Repaints while still fully transparent, so the window only becomes
						// visible after it has been moved to its final place.
						this.Refresh();
						this.Visible = b;
						this.ShowInTaskbar = b;

						int	currPosX = 0;
						int	currPosY = 0;
						// Both saved coordinates at -1 means no position has been stored yet, so
						// the form is centred in the primary screen's working area. Example:
						// working area 1920x1040, form 1024x768 gives X = 896/2 = 448 and Y =
						// 272/2 = 136.
						if( CCommonEzTalmevexCtrl.ezMainCBkData.MainCBkData.DlgPosLeft == -1
								&& CCommonEzTalmevexCtrl.ezMainCBkData.MainCBkData.DlgPosTop == -1) {
							//初回起動でまだ値が存在しないとき =-1
							currPosX = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - this.Width;
							currPosX = currPosX / 2;
							currPosY = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - this.Height;
							currPosY = currPosY / 2;
						} else {
							//最前回の表示位置を取得する
							currPosX = CCommonEzTalmevexCtrl.ezMainCBkData.MainCBkData.DlgPosLeft;
							currPosY = CCommonEzTalmevexCtrl.ezMainCBkData.MainCBkData.DlgPosTop;
						}

						//表示位置のpaddingチェック
						if( currPosX < 0 ) {
							currPosX = 0;
						}
						if( currPosY < 0 ) {
							currPosY = 0;
						}

						//求めた表示位置に画面を移動する
						this.Left		= currPosX;
						this.Top		= currPosY;
						//Application起動時の画面のちらつき防止
						this.Opacity = 1;
					}
					else
					{
						// Hiding saves the current position and writes the settings, which is
						// where the next show reads DlgPosLeft/DlgPosTop from.
						this.Visible = b;
						this.ShowInTaskbar = b;

						//位置情報を保存する
						CCommonEzTalmevexCtrl.ezMainCBkData.MainCBkData.DlgPosLeft = this.Left;
						CCommonEzTalmevexCtrl.ezMainCBkData.MainCBkData.DlgPosTop = this.Top;
						CCommonEzTalmevexCtrl.writeEzTalmevexCtrl();
					}
				}
			}
			catch (Exception e)
			{
				CCommonLog.opeLog.LogToMemory(eLogLevel.ERROR, "[ProOperation        ]threadVisible() : " + e.Message + " : " + e.GetType().ToString());
				CCommonLog.putLogStackTrace(CCommonLog.opeLog, e.StackTrace);
				CCommonLog.opeLog.FileOut();
			}
		}

		//*******************************************
		// CPIMDialog_Callback
		//  chass印刷制御中を示す表示を出す
		//  chass印刷が終了したら、そのメッセージを自動的に閉じる
		// 戻り値：なし
		// 引数：b - 多分もう使われていないフラグ
		//*******************************************
		public void CPIMDialog_Callback(bool b)
		{
			try
			{
				if (this.InvokeRequired)
				{
					threadCPIMDialog_Callback d = new threadCPIMDialog_Callback(CPIMDialog_Callback);
					this.Invoke(d, new object[] { b });
				}
				else
				{
					String mesg = CMessageMan.getMessage((int)ManageKeyId.general_msgId_2325); //ＣＨＡＳＳ印刷制御中です。<BR>ＣＨＡＳＳ印刷専用機へ切り換えを行います。<BR>画面を閉じるまでしばらくお待ち下さい。
					// Modal single-button message box; TopMost keeps it above other windows while
					// it is open, and the thread that called through Invoke stays blocked until
					// the user closes it. The parameter b is not read.
					using (TalmevexMessageBox mbox = new TalmevexMessageBox("EZ Controller", mesg, eTalmevexMessageBoxButtonType.YES_ONLY))
					{
						mbox.TopMost = true;
						mbox.ShowDialog();
						mbox.TopMost = false;
					}
				}
			}
			catch (Exception e)
			{
				CCommonLog.opeLog.LogToMemory(eLogLevel.ERROR, "[ProOperation        ]CPIMDialog_Callback() : " + e.Message + " : " + e.GetType().ToString());
				CCommonLog.putLogStackTrace(CCommonLog.opeLog, e.StackTrace);
				CCommonLog.opeLog.FileOut();
			}
		}

		//*******************************************
		// threadOrderStopDialog
		// オーダーストップ処理中を表す待機ダイアログを表示する
		//
		// 戻り値：なし
		// 引数：なし
		//*******************************************
		public void threadOrderStopDialog(bool b)
		{
			// b true shows the wait dialog, b false closes it; the close call arrives later from
			// another thread and runs inside the dialog's modal message loop.
			if (this.InvokeRequired)
			{
				threadOrderStopDialog_Callback d = new threadOrderStopDialog_Callback(threadOrderStopDialog);
				this.Invoke(d, new object[] { b });
			}
			else
			{
				//Orderオーダーストップのとき
				if (b)
				{
					//start/stop buttonの表示が off 状態である場合はダイアログを表示しない
					if (picStartStop.Image != bitmap_BTN_START_OFF)
					{
						//ダイアログを表示
						m_endWaitDialogDispFlg = true;	//ダイアログ表示中フラグをON 
						// The flag must be set before ShowDialog, because ShowDialog does not
						// return until the dialog is closed by a later call with b false.
						m_endWaitDialog.ShowDialog();
					}
				}
				else			//初期状態に戻ったとき
				{
					//ダイアログが表示されていたら非表示にする
					if (m_endWaitDialogDispFlg)
					{
						m_endWaitDialog.Close();
						m_endWaitDialogDispFlg = false;	//ダイアログ表示中フラグをOFF
					}
				}
			}
		}

		//*******************************************
		// threadEnableMainScreen
		//   印刷予約作成中メッセージが出ている間は、ボタンがクリック出来ないように
		//   disableする機能を追加
		//
		// 戻り値：なし
		// 引数：なし
		//*******************************************
		public void threadEnableMainScreen(bool b)
		{
			if (this.InvokeRequired)
			{
				threadEnableMainScreen_Callback d = new threadEnableMainScreen_Callback(threadEnableMainScreen);
				this.Invoke(d, new object[] { b });
			}
			else
			{
				// Marks that the call reached the UI thread; disabling a panel also disables every
				// control inside it.
				CCommonLog.opeLog.LogToMemory(eLogLevel.DEBUG, "threadEnableMainScreen() Check Point");
				pnlInProcess.Enabled = b;
				pnlResult.Enabled = b;
			}
		}

		//*******************************************
		// dispOrderItem
		// ＤＢ処理中データを画面処理中注文情報枠に表示
		// 
		// 戻り値：なし
		// 引数：なし
		//*******************************************
		public void dispOrderItem()
		{
			// The check is made on the panel but the delegate runs through the form's Invoke; both
			// belong to the UI thread.
			if (pnlInProcessOrderBase.InvokeRequired)
			{
				dispOrderItem_Callback d = new dispOrderItem_Callback(dispOrderItem);
				this.Invoke(d, new object[] {});
			}
			else
			{
				// The scan leaves selectPos on the last selected row and counts all selected rows;
				// scrolling is only adjusted when exactly one row is selected.
				int selectPos = -1;		//選択した行のテーブル位置
				int selectCount = 0;	//複数行を選択したときの行カウンター

				for (int i = 0; i < m_opeScrnVal.opeScrnData.orderInProcess.Count; i++)
				{
					//選択フラグがたっていたら
					if (m_opeScrnVal.opeScrnData.orderInProcess[i].SelectFlag > 0)
					{
						selectPos = i;
						selectCount++;
					}
				}
				//選択された行が一行のみだったとき
				if (selectCount == 1)
				{
					//selectPos に選択行の配列位置が入っている
					if (picUp.Image == bitmap_BTN_UP_P)	//UPがクリックされた
					{
						if (barOrderCount.Maximum > 0)
						{
							//画面に入っていなかったら
							if (selectPos < barOrderCount.Value)
							{
								// A selected row above the window becomes the top row.
								setBarOrderCountValue(selectPos);
							}
							//一番下の行まであったら
							else if (selectPos > barOrderCount.Value + 10)
							{
								// Example: Value 20 and selectPos 31 (31 > 30) sets Value to 22,
								// so the row appears as the tenth visible row.
								setBarOrderCountValue(selectPos - 9);
							}
						}
					}
					else if (picDown.Image == bitmap_BTN_DOWN_P)	//DOWNがクリックされた
					{
						if (barOrderCount.Maximum > 0)
						{
							//画面に入っていなかったら
							if (selectPos < barOrderCount.Value)
							{
								setBarOrderCountValue(selectPos);
							}
							//一番下の行まであったら
							else if (selectPos > barOrderCount.Value + 9)
							{
								// The down check uses +9: Value 20 and selectPos 30 (30 > 29) sets
								// Value to 21, bringing the row to the bottom line.
								setBarOrderCountValue(selectPos - 9);
							}
						}
					}
				}
				// The panel is repainted whether or not the scroll position changed.
				pnlInProcessOrderBase.Refresh();
			}
		}
		
		//*******************************************
		// dispResultOrderItem
		// ＤＢ実績データを画面実績注文情報枠に表示
		// 
		// 戻り値：なし
		// 引数：なし
		//*******************************************
		public void dispResultOrderItem()
		{
			if (pnlResultOrderBase.InvokeRequired)
			{
				dispResultOrderItem_Callback d = new dispResultOrderItem_Callback(dispResultOrderItem);
				this.Invoke(d, new object[] {});
			}
			else
			{
				// Only a repaint is requested; the panel draws the result data itself.
				pnlResultOrderBase.Refresh();
			}
		}
		
		//*******************************************
		// dispDailyCounter
		// 指定された値をDailyカウンタ枠に表示
		// 
		// 戻り値：なし
		// 引数：なし
		//*******************************************
		public void dispDailyCounter(int dailyCount)
		{
			//API(orepanel) からのコールバックメソッド
			//EZPanel表示では、ツールtipsの箇所が表示されていないので、内容を転記する START
			//EZPanelでの、Applicationを閉じるエラーメッセージ表示で落ちる現象を回避するためにtthis.InvokeRequired を利用する
			//OperationScreenコールバック
			if (picDailyCounter.InvokeRequired)
			{
				dispDailyCounter_Callback d = new dispDailyCounter_Callback(dispDailyCounter);
				this.Invoke(d, new object[] { dailyCount });
			}
			else
			{
				// The count is padded to eight digits and table index i takes character 7-i, so
				// index 0 holds the ones digit. Example: 1234 gives "00001234", index 0 shows 4,
				// index 3 shows 1 and indexes 4 to 7 show 0. A count of nine or more digits is not
				// padded, so the eight characters taken are then counted from the left and the
				// ones digit is not shown.
				String		wk = dailyCount.ToString("00000000");
				for (int i = 0; i < 8; i++)
				{
					lblDailyCounterTbl[i].Text	= wk.Substring(7-i, 1);
					// The mirrored counter copies each digit from the main label, so both show the
					// same value.
					lblDailyCounterRTbl[i].Text = lblDailyCounterTbl[i].Text;
				}
			}
		}
		
		//*******************************************
		// dispPrinterItem
		// 指定されたプリンタの自動ジョブ生成での動作情報を
		// プリンタ動作情報表示枠に表示
		// 
		// 戻り値：なし
		// 引数：
		//*******************************************
		public void dispPrinterItem(int PrinterItemNo, OpeScreenPrinter_Item item)
		{
			//プリンタ動作情報アイテムの表示領域 Panelへ描画更新通知してもよいが、スレッド#->他メソッドの為、面倒
			if (pnlPrinter.InvokeRequired)
			{
				dispPrinterItem_Callback d = new dispPrinterItem_Callback(dispPrinterItem);
				this.Invoke(d, new object[] { PrinterItemNo, item });
			}
			else
			{
				// PrinterItemNo must be a valid index into both button tables; this part runs
				// outside the try below, so a bad index is raised to the caller.
				String	wk = m_cFunc.getDispString(item.Custom_MachineTypeName, 12);
				// Text, visibility and enabled state change only when the display name changes, so
				// the first call for a slot makes its button appear and later calls with the same
				// name skip this.
				if(btnPrinterTbl[PrinterItemNo].Text != wk)
				{
					btnPrinterTbl[PrinterItemNo].Text  = wk;
					btnPrinterTbl[PrinterItemNo].Visible  = true;
					btnPrinterTbl[PrinterItemNo].Enabled = true;
				

					// The mirrored button gets the same display string, computed again with the
					// same width.
					btnPrinterRTbl[PrinterItemNo].Text = m_cFunc.getDispString(item.Custom_MachineTypeName, 12);
					btnPrinterRTbl[PrinterItemNo].Visible  = true;
					btnPrinterRTbl[PrinterItemNo].Enabled = true;
				
				}

				//20040421 id 41-870 change start
				try
				{
                    // The selected printer always gets the select background, whatever its status;
                    // the other printers get a background that depends on their status.
                    if (PrinterItemNo == m_opeScrnVal.opeScrnData.selectedPrinter) {
						//現在選択しているプリンタにはSELECT背景を表示
						btnPrinterTbl[PrinterItemNo].Image = new Bitmap(bitmap_ILST_MachineName_Bk_S, RunningMode.msf(114), RunningMode.msf(21));
						btnPrinterRTbl[PrinterItemNo].Image = new Bitmap(bitmap_ILST_MachineName_Bk_S, RunningMode.msf(114), RunningMode.msf(21));
					} else {
						//20040421 id 41-870 change end
						switch (item.PrnStatus)
						{
							case eOpeScreenPrinterStatus.NORMAL:
							case eOpeScreenPrinterStatus.INLINE:
							case eOpeScreenPrinterStatus.INLINE_STOP:
							case eOpeScreenPrinterStatus.DIFFERENT_LABMODE:
							// Normal, inline, inline-stop, different-lab-mode and no-connection
							// all share the normal background.
							case eOpeScreenPrinterStatus.NO_CONNECTION:
								//ONLINE, INLINE, NO_CONNECTIONの場合はNORMAL背景を表示
								btnPrinterTbl[PrinterItemNo].Image = new Bitmap(bitmap_ILST_MachineName_Bk_N, RunningMode.msf(114), RunningMode.msf(21));
								btnPrinterRTbl[PrinterItemNo].Image = new Bitmap(bitmap_ILST_MachineName_Bk_N, RunningMode.msf(114), RunningMode.msf(21));
								break;

							case eOpeScreenPrinterStatus.ATTENTION:
								//ATTENTIONの場合はATT背景を表示
								btnPrinterTbl[PrinterItemNo].Image = new Bitmap(bitmap_ILST_MachineName_Bk_Att, RunningMode.msf(114), RunningMode.msf(21));
								btnPrinterRTbl[PrinterItemNo].Image = new Bitmap(bitmap_ILST_MachineName_Bk_Att, RunningMode.msf(114), RunningMode.msf(21));
								break;

							case eOpeScreenPrinterStatus.ERROR:
								//ERRORの場合はERR背景を表示
								btnPrinterTbl[PrinterItemNo].Image = new Bitmap(bitmap_ILST_MachineName_Bk_Err, RunningMode.msf(114), RunningMode.msf(21));
								btnPrinterRTbl[PrinterItemNo].Image = new Bitmap(bitmap_ILST_MachineName_Bk_Err, RunningMode.msf(114), RunningMode.msf(21));
								// A status not listed here leaves the current background
								// unchanged.
								break;
						}
					}
				}
				catch{}
			}
		}
	}
}
