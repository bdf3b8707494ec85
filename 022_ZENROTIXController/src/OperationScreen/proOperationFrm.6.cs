/*
 * Mouse handlers for the operation screen's picture buttons (start/stop, media out, search, clear,
 * order information and reorder), each showing a pressed bitmap on press and acting on release.
 * Start/stop splits its work: MouseDown classifies the press into m_StartMousePosFlg and switches
 * the button image and order start state, and MouseUp reads that flag and the already switched
 * image to decide whether to start, stop or refuse. Every handler reads the order lists in
 * m_opeScrnVal.opeScrnData, and actions leave the form as events put on m_QueueBuffer. The order
 * information and reorder paths pick selected items, load their stored settings through
 * ManageOrderData, let the user edit them in frmOrderInformation, and queue a reorder
 * registration.
 */
namespace ZENROTIX.Controller.OperationScreen {
public partial class proOperationFrm : System.Windows.Forms.Form {
	/// <summary>
	/// Right-clicks on a pixel that is fully transparent in bitmap_BTN_START_ON are passed to the
	/// form's own click handler, so the shaped button only claims clicks on its drawn area.
	/// Dividing e.X and e.Y by m_rate maps control coordinates onto the bitmap's pixel grid.
	/// </summary>
	private void picStartStop_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e) {
		ZENROTIX.Controller.Common.CCommonLog.opeLog.LogToMemory(2, "picStartStop_MouseClick");
		if (e.Button == System.Windows.Forms.MouseButtons.Right) {
			ZENROTIX.Controller.Common.CCommonLog.opeLog.LogToMemory(2, "picStartStop_MouseClick : MouseButtons.Right");
			System.Drawing.Color pixel = bitmap_BTN_START_ON.GetPixel((int) (e.X / m_rate), (int) (e.Y / m_rate));
			System.Drawing.Color color = System.Drawing.Color.FromArgb(0, 0, 0, 0);
			if ((pixel == color)) {
				ZENROTIX.Controller.Common.CCommonLog.opeLog.LogToMemory(2, "picStartStop_MouseClick : proOperationFrm_MouseClick");
				this.proOperationFrm_MouseClick(sender, e);
			}
		}
	}
	
	/// <summary>
	/// Classifies the press into m_StartMousePosFlg for picStartStop_MouseUp: 0 for a transparent
	/// pixel (ignored on release), 1 when an in-process order is processing and has duplex display
	/// info (release shows attention 10022), 2 otherwise. Only in case 2 does the press act,
	/// switching the button image so MouseUp sees the new state.
	/// </summary>
	private void picStartStop_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
		ZENROTIX.Controller.Common.CCommonLog.opeLog.LogToMemory(2, "picStartStop_MouseDown");
		if (e.Button == System.Windows.Forms.MouseButtons.Left) {
			ZENROTIX.Controller.Common.CCommonLog.opeLog.LogToMemory(2, "picStartStop_MouseDown : MouseButtons.Left");
			// flag becomes true at the first in-process order that has at least one
			// DuplexPrintingDispInfo entry and OrderProcessing set; an empty orderInProcess leaves
			// it false.
			bool flag = false;
			for (int i = 0; (i < this.m_opeScrnVal.opeScrnData.orderInProcess.Count); i = (i + 1)) {
				if (((this.m_opeScrnVal.opeScrnData.orderInProcess[i].DuplexPrintingDispInfo.Count > 0) 
							&& this.m_opeScrnVal.opeScrnData.orderInProcess[i].OrderProcessing)) {
					ZENROTIX.Controller.Common.CCommonLog.opeLog.LogToMemory(2, "picStartStop_MouseDown : OrderProcessing");
					flag = true;
					break;
				}
			}
			System.Drawing.Color pixel = bitmap_BTN_START_ON.GetPixel((int)(e.X / this.m_rate), (int)(e.Y / this.m_rate));
			System.Drawing.Color color = System.Drawing.Color.FromArgb(0, 0, 0, 0);
			// The transparency test is checked before the duplex flag, so a press outside the
			// drawn button never leads to attention 10022.
			if (pixel == color) {
				ZENROTIX.Controller.Common.CCommonLog.opeLog.LogToMemory(2, "picStartStop_MouseDown : m_StartMousePosFlg = 0");
				this.m_StartMousePosFlg = 0;
			}
			else if (flag) {
				ZENROTIX.Controller.Common.CCommonLog.opeLog.LogToMemory(2, "picStartStop_MouseDown : m_StartMousePosFlg = 1");
				this.m_StartMousePosFlg = 1;
			}
			else {
				ZENROTIX.Controller.Common.CCommonLog.opeLog.LogToMemory(2, "picStartStop_MouseDown : else");
				this.m_StartMousePosFlg = 2;
				// The image instance is the run state, compared by identity: ON means running, so
				// this press stops. The image becomes DISABLE before setOrderStartStop(false), and
				// MouseUp then takes its stop branch because it sees DISABLE.
				if (((object) (this.picStartStop.Image) == (object) (this.bitmap_BTN_START_ON))) {
					ZENROTIX.Controller.Common.CCommonLog.opeLog.LogToMemory(2, "picStartStop_MouseDown : picStartStop.Image == bitmap_BTN_START_ON");
					this.changePicStartStopImage(ref this.bitmap_BTN_START_DISABLE);
					// While stopped the other buttons get their gray or disabled bitmaps; an
					// exception while assigning an image is swallowed so the state change below
					// still runs.
					try {
						this.picMediaOut.Image = global::OperationScreen.Properties.Resources.BTN_Interrrupt;
						this.picUp.Image = this.bitmap_BTN_UP_DISABLE;
						this.picStartPause.Image = global::OperationScreen.Properties.Resources.BTN_Play_Pause_Gray;
						this.picDown.Image = this.bitmap_BTN_DOWN_DISABLE;
						this.picHighPriority.Image = global::OperationScreen.Properties.Resources.BTN_Interrrupt_Gray;
						this.picDelete.Image = global::OperationScreen.Properties.Resources.BTN_DELETE_Gray;
					}
					catch {
					}
					this.m_opeScrnVal.setOrderStartStop(false, "2");
					// True here tells MouseUp that this press changed the state, so it queues the
					// stop event instead of showing attention 1903.
					this.m_StartSoptEnableFlg = true;
				}
				else if ((this.picStartStop.Image == this.bitmap_BTN_START_OFF)) {
					// OFF means stopped, so this press tries to start; starting needs
					// CRegAcc.IsActivate() to be true or talmevexCore2_CheckHeadKey(0, 500, 7) to
					// return 0.
					ZENROTIX.Controller.Common.CCommonLog.opeLog.LogToMemory(2, "picStartStop_MouseDown : picStartStop.Image == bitmap_BTN_START_OFF");
					if ((!ZENROTIX.Controller.Common.CRegAcc.IsActivate() && (talmevexCore2_CheckHeadKey(0, 500, 7) != 0))) {
						// ErrAttn15001SemaphoreDispFlg is true only while this handler waits, so a
						// call arriving during the wait skips both the display and the wait.
						// WaitOne blocks here until ErrAttn15001Semaphore is signalled.
						if (!ZENROTIX.Controller.Common.commonGlobal.ErrAttn15001SemaphoreDispFlg) {
							ZENROTIX.Controller.Common.CtrlCommon.DispErrorAttention(15001, 1);
							ZENROTIX.Controller.Common.commonGlobal.ErrAttn15001SemaphoreDispFlg = true;
							ZENROTIX.Controller.Common.commonGlobal.ErrAttn15001Semaphore.WaitOne();
							ZENROTIX.Controller.Common.commonGlobal.ErrAttn15001SemaphoreDispFlg = false;
						}
						// The same condition is tested again after the wait; only if it now passes
						// is AllStartByUsbHardwareKeyDetected called, otherwise the image stays
						// OFF and MouseUp takes its OFF branch.
						if ((ZENROTIX.Controller.Common.CRegAcc.IsActivate() || (talmevexCore2_CheckHeadKey(0, 500, 7) == 0))) {
							this.AllStartByUsbHardwareKeyDetected();
						}
					}
					else {
						ZENROTIX.Controller.Common.CCommonLog.opeLog.LogToMemory(2, "picStartStop_MouseDown : USBハードキーチェックOK");
						// Setting ON before setOrderStartStop(true) makes MouseUp take its start
						// branch.
						this.changePicStartStopImage(ref this.bitmap_BTN_START_ON);
						try {
							// In EZLab mode without controller media mode the media-out button
							// gets the interrupt bitmap, matching the picMediaOut handlers, which
							// ignore presses in that mode.
							if ((ZENROTIX.Controller.Common.RunningMode.IsEZLabMode() 
										&& !ZENROTIX.Controller.Common.CCommonConfigXml.IsControllerMediaMode())) {
								this.picMediaOut.Image = global::OperationScreen.Properties.Resources.BTN_Interrrupt;
							}
							else {
								this.picMediaOut.Image = global::OperationScreen.Properties.Resources.BTN_mediaout_up;
							}
							this.picUp.Image = this.bitmap_BTN_UP_N;
							this.picStartPause.Image = global::OperationScreen.Properties.Resources.BTN_Play_Pause_N;
							this.picDown.Image = this.bitmap_BTN_DOWN_N;
							this.picHighPriority.Image = global::OperationScreen.Properties.Resources.BTN_20061129_up;
						}
						catch {
						}
						this.ChangePicDeleteImage_BTN_DELETE_N();
						this.m_opeScrnVal.setOrderStartStop(true, "3");
						this.m_StartSoptEnableFlg = true;
						// A CHECK_DUPLEX_REGIST_COMP event is queued on each successful start.
						ZENROTIX.Controller.ManageQueue.EventMessage pEventMessageData = new ZENROTIX.Controller.ManageQueue.EventMessage();
						pEventMessageData.MessageID = ZENROTIX.Controller.ManageQueue.EvtMsg.CHECK_DUPLEX_REGIST_COMP;
						this.m_QueueBuffer.EnqueueEvent(pEventMessageData);
					}
				}
				else if (((object) (this.picStartStop.Image) 
							== (object) (this.bitmap_BTN_START_DISABLE))) {
					// A press while the image is already DISABLE clears m_StartSoptEnableFlg, so
					// MouseUp shows attention 1903 instead of sending another stop.
					this.m_StartSoptEnableFlg = false;
				}
				// The in-process panel is repainted after every case 2 press, including ones that
				// changed nothing.
				this.pnlInProcess.Refresh();
			}
		}
	}
	
	private void picStartStop_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
		ZENROTIX.Controller.Common.CCommonLog.opeLog.LogToMemory(2, "picStartStop_MouseUp");
		if (e.Button == System.Windows.Forms.MouseButtons.Left) {
			ZENROTIX.Controller.Common.CCommonLog.opeLog.LogToMemory(2, "picStartStop_MouseUp : MouseButtons.Left");
			this.pnlResultOrderBase.FixMemo();
			if (this.m_StartMousePosFlg == 2) {
				if (((object) (this.picStartStop.Image) 
							== (object) (this.bitmap_BTN_START_ON))) {
					ZENROTIX.Controller.Common.CCommonLog.opeLog.LogToMemory(3, "[ProOperation        ]メインダイアログ : Start/Stopボタン押下[STARTにする]");
					// One FASHeatupPrinter event is queued per in-process order whose status_Proc
					// is not DardError; for example three orders with one in DardError queue two
					// events.
					for (int i = 0; (i < this.m_opeScrnVal.opeScrnData.orderInProcess.Count); i = (i + 1)) {
						if ((ZENROTIX.Controller.Common.eOpeScreenOrderStatus.DardError 
									!= this.m_opeScrnVal.opeScrnData.orderInProcess[i].status_Proc)) {
							ZENROTIX.Controller.ManageQueue.EventMessageFASHeatupPrinter evtMesFHP 
								= new ZENROTIX.Controller.ManageQueue.EventMessageFASHeatupPrinter(
										this.m_opeScrnVal.opeScrnData.orderInProcess[i].Order_ID);
							this.m_QueueBuffer.EnqueueEvent(evtMesFHP);
						}
					}
					// AllStop is cleared after the heat-up events are queued and before the eject
					// event and CheckProcessingStatus, which receives m_opeScrnVal by reference.
					this.m_opeScrnVal.AllStop = false;
					ZENROTIX.Controller.ManageQueue.EventMessageOrderID pEventMessageOrderID = new ZENROTIX.Controller.ManageQueue.EventMessageOrderID();
					pEventMessageOrderID.MessageID = ZENROTIX.Controller.ManageQueue.EvtMsg.DAEWOO_OUT_PAPER_END_EJECT;
					this.m_QueueBuffer.EnqueueEvent(pEventMessageOrderID);
					try {
						// Counter icons ON and free-space labels in color 149,190,36 mark the
						// running state; the stop and OFF branches set ILST_Counter_OFF and
						// LightGray instead.
						this.picDailyCounter.Image = global::OperationScreen.Properties.Resources.ILST_Counter_ON;
						this.picDailyCounterR.Image = global::OperationScreen.Properties.Resources.ILST_Counter_ON;
					}
					catch {
					}
					this.lblFreeSpace.ForeColor = System.Drawing.Color.FromArgb(149, 190, 36);
					this.lblFreeSpaceR.ForeColor = System.Drawing.Color.FromArgb(149, 190, 36);
					OperationScreen.CheckProcessingStatus(ref this.m_opeScrnVal);
					ZENROTIX.Controller.Common.CCommonLog.opeLog.LogToMemory(2, "[picStartStop_MouseUp]Call BlinkMainControllerIcon() アイコン点滅解除");
					ZENROTIX.Controller.Common.SwitcherIcon.BlinkMainControllerIcon(ZENROTIX.Controller.Common.SwitcherIcon.BLINK_STATE.OFF);
				}
				else if (((object) (this.picStartStop.Image) == (object) (this.bitmap_BTN_START_DISABLE))) {
					// m_StartSoptEnableFlg separates a press that just stopped processing (true)
					// from a press on a button that was already disabled (false).
					if (this.m_StartSoptEnableFlg) {
						ZENROTIX.Controller.Common.CCommonLog.opeLog.LogToMemory(3, "[ProOperation        ]メインダイアログ : Start/Stopボタン押下[STOPにする]");
						// AllStop is set before the PRG_STOP StopAll event is queued.
						this.m_opeScrnVal.AllStop = true;
						ZENROTIX.Controller.ManageQueue.EventMessageStopAll pEventMessageStopAll 
							= new ZENROTIX.Controller.ManageQueue.EventMessageStopAll(
									ZENROTIX.Controller.ManageQueue.EventMessageStopAll.eModeStopAll.PRG_STOP);
						this.m_QueueBuffer.EnqueueEvent(pEventMessageStopAll);
					}
					else {
						ZENROTIX.Controller.Common.CtrlCommon.DispErrorAttention(1903, 0);
					}
					try {
						this.picDailyCounter.Image = global::OperationScreen.Properties.Resources.ILST_Counter_OFF;
						this.picDailyCounterR.Image = global::OperationScreen.Properties.Resources.ILST_Counter_OFF;
					}
					catch {
					}
					this.lblFreeSpace.ForeColor = System.Drawing.Color.LightGray;
					this.lblFreeSpaceR.ForeColor = System.Drawing.Color.LightGray;
					// Blinking starts only when SwitcherIcon.IsExistModuleName finds no module
					// named Controller.exe; the start branch always turns blinking off.
					string aName = "Controller.exe";
					if (!ZENROTIX.Controller.Common.SwitcherIcon.IsExistModuleName(aName)) {
						ZENROTIX.Controller.Common.CCommonLog.opeLog.LogToMemory(2, "[picStartStop_MouseUp]Call BlinkMainControllerIcon() アイコン点滅開始");
						ZENROTIX.Controller.Common.SwitcherIcon.BlinkMainControllerIcon(ZENROTIX.Controller.Common.SwitcherIcon.BLINK_STATE.ON);
					}
				}
				else if (((object) (this.picStartStop.Image) == (object) (this.bitmap_BTN_START_OFF))) {
					// Reached when MouseDown's start check failed and left the image OFF; only the
					// counter icons and label colors are reset.
					ZENROTIX.Controller.Common.CCommonLog.opeLog.LogToMemory(2, "picStartStop_MouseUp : picStartStop.Image == bitmap_BTN_START_OFF");
					try {
						this.picDailyCounter.Image = global::OperationScreen.Properties.Resources.ILST_Counter_OFF;
						this.picDailyCounterR.Image = global::OperationScreen.Properties.Resources.ILST_Counter_OFF;
					}
					catch {
					}
					this.lblFreeSpace.ForeColor = System.Drawing.Color.LightGray;
					this.lblFreeSpaceR.ForeColor = System.Drawing.Color.LightGray;
				}
			}
			else if (this.m_StartMousePosFlg == 1) {
				// Case 1 comes from MouseDown finding a processing order with duplex display info.
				ZENROTIX.Controller.Common.CtrlCommon.DispErrorAttention(10022, 0);
			}
		}
	}
	
	/// <summary>
	/// Read-only access to m_manageOrderData, used below to read and update stored print settings
	/// for reorders.
	/// </summary>
	public ZENROTIX.DB.manageOrder.manageOrderData ManageOrderData {
		get {
			return this.m_manageOrderData;
		}
	}
	
	/// <summary>
	/// The pressed media-out bitmap is shown only when orders are started; in EZLab mode without
	/// controller media mode the press is ignored.
	/// </summary>
	private void picMediaOut_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
		if (e.Button == System.Windows.Forms.MouseButtons.Left) {
			if (ZENROTIX.Controller.Common.RunningMode.IsEZLabMode() 
						&& !ZENROTIX.Controller.Common.CCommonConfigXml.IsControllerMediaMode()) {
				return;
			}
			if (this.m_opeScrnVal.OrderStartStop) {
				try {
					this.picMediaOut.Image = global::OperationScreen.Properties.Resources.BTN_mediaout_down;
				}
				catch {
				}
			}
		}
	}
	
	private void picMediaOut_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
		if (e.Button == System.Windows.Forms.MouseButtons.Left) {
			// Logged before the mode check, so a release is logged even when the button is
			// inactive.
			ZENROTIX.Controller.Common.CCommonLog.opeLog.LogToMemory(3, "[ProOperation        ]メインダイアログ : MediaOutボタン押下");
			if (ZENROTIX.Controller.Common.RunningMode.IsEZLabMode() 
						&& !ZENROTIX.Controller.Common.CCommonConfigXml.IsControllerMediaMode()) {
				return;
			}
			if (this.m_opeScrnVal.OrderStartStop) {
				try {
					this.picMediaOut.Image = global::OperationScreen.Properties.Resources.BTN_mediaout_up;
				}
				catch {
				}
				// With in-process orders the dialog opens only if one of them is in the LCSS media
				// group, and it receives the whole m_opeScrnVal rather than that order; if none is
				// LCSS nothing is shown.
				if ((this.m_opeScrnVal.opeScrnData.orderInProcess.Count > 0)) {
					for (int i = 0; (i < this.m_opeScrnVal.opeScrnData.orderInProcess.Count); i = (i + 1)) {
						if ((ZENROTIX.Controller.Common.eOpeScreenOrderMediaGroup.LCSS 
									== this.m_opeScrnVal.opeScrnData.orderInProcess[i].mediaGroup)) {
							frmMediaOut dlg 
								= new frmMediaOut(this.m_QueueBuffer, this.m_opeScrnVal);
							dlg.ShowDialog();
							dlg.Dispose();
							return;
						}
					}
				}
				else {
					// With no in-process orders and boot mode off, a separate OprationScreenValue
					// is loaded and given one LCSS item built from ViewerCommon.SimOrderID and
					// TestDeviceStr; the item goes into that instance, not into m_opeScrnVal.
					if (!ZENROTIX.Controller.Common.DisplaySoft.GetBootMode()) {
						ZENROTIX.Controller.Common.OprationScreenValue val 
							= new ZENROTIX.Controller.Common.OprationScreenValue();
						val.loadOpeScrnData();
						ZENROTIX.Controller.Common.OpeScreenOrder_Item item 
							= new ZENROTIX.Controller.Common.OpeScreenOrder_Item();
						item.Order_ID = ViewerCommon.SimOrderID;
						item.Order_No_Disp = ViewerCommon.AddAt(ViewerCommon.SimOrderID);
						item.OutMediaServiceName = ViewerCommon.AddAt(ViewerCommon.TestDeviceStr);
						item.mediaGroup = ZENROTIX.Controller.Common.eOpeScreenOrderMediaGroup.LCSS;
						val.opeScrnData.orderInProcess.Add(item);
						frmMediaOut dlg 
							= new frmMediaOut(this.m_QueueBuffer, val);
						dlg.ShowDialog();
						dlg.Dispose();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Search and clear show a pressed bitmap on press and run on release; picClearR shows its
	/// pressed bitmap only when resultMode is not RCM_DEFAULT.
	/// </summary>
	private void picSearchR_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
		if (e.Button == System.Windows.Forms.MouseButtons.Left) {
			try {
				this.picSearchR.Image = global::OperationScreen.Properties.Resources.BTN_Search_P;
			}
			catch {
			}
		}
	}
	
	private void picSearchR_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
		if (e.Button == System.Windows.Forms.MouseButtons.Left) {
			ZENROTIX.Controller.Common.CCommonLog.opeLog.LogToMemory(3, "[ProOperation        ]メインダイアログ : 検索ボタン押下");
			// chekcReorderCount is called after resultSearch here, and after resultClear in
			// picClearR_MouseUp.
			this.resultSearch();
			this.chekcReorderCount();
		}
	}
	
	private void picClearR_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
		if (e.Button == System.Windows.Forms.MouseButtons.Left) {
			try {
				if ((this.m_opeScrnVal.opeScrnData.resultMode != 
							ZENROTIX.Controller.Common.eOpeScreenOrderResultDispMode.RCM_DEFAULT)) {
					this.picClearR.Image = global::OperationScreen.Properties.Resources.BTN_Clear_RED_P;
				}
			}
			catch {
			}
		}
	}
	
	private void picClearR_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
		if (e.Button == System.Windows.Forms.MouseButtons.Left) {
			ZENROTIX.Controller.Common.CCommonLog.opeLog.LogToMemory(3, "[ProOperation        ]メインダイアログ : 検索クリアーボタン押下");
			this.resultClear();
			this.chekcReorderCount();
		}
	}
	
	private void picOrderInformationR_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
		if (e.Button == System.Windows.Forms.MouseButtons.Left) {
			try {
				this.picOrderInformationR.Image = this.bitmap_BTN_info_P;
			}
			catch {
			}
		}
	}
	
	private void picOrderInformationR_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
		if (e.Button == System.Windows.Forms.MouseButtons.Left) {
			ZENROTIX.Controller.Common.CCommonLog.opeLog.LogToMemory(3, "[ProOperation        ]メインダイアログ : オーダー詳細(Result)ボタン押下");
			// The list passed follows resultMode: orderResult in RCM_DEFAULT, otherwise
			// orderSearch. False means no item in that list is selected; outside boot mode a
			// ViewerDlgForOrderInfo owned by this form is shown instead.
			bool ret 
				= this.ShowOrderInfoDlg((this.m_opeScrnVal.opeScrnData.resultMode 
							== ZENROTIX.Controller.Common.eOpeScreenOrderResultDispMode.RCM_DEFAULT) ? 
					this.m_opeScrnVal.opeScrnData.orderResult : this.m_opeScrnVal.opeScrnData.orderSearch);
			if ((!ZENROTIX.Controller.Common.DisplaySoft.GetBootMode() && !ret)) {
				ViewerDlgForOrderInfo OrderInfoDlg = new ViewerDlgForOrderInfo(false);
				OrderInfoDlg.Owner = this;
				OrderInfoDlg.ShowDialog();
			}
			try {
				// The normal info bitmap is restored after whichever dialog has closed.
				this.picOrderInformationR.Image = this.bitmap_BTN_info_N;
			}
			catch {
			}
		}
	}
	
	/// <summary>
	/// Opens frmOrderInformation for the selected item with the smallest SelectFlag of at least 1
	/// and returns true; returns false when the list is empty or no item has SelectFlag &gt;= 1.
	/// For flags 0, 3, 1, 2 the loop keeps index 2 with flag 1; on a tie the earlier item wins
	/// because the test is strictly less-than.
	/// </summary>
	private bool ShowOrderInfoDlg(System.Collections.Generic.List<ZENROTIX.Controller.Common.OpeScreenOrder_Item> orderList) {
		if ((orderList.Count > 0)) {
			int minFlag = int.MaxValue;
			int minFlagIndex = 0;
			for (int i = 0; (i < orderList.Count); i = (i + 1)) {
				if (((orderList[i].SelectFlag >= 1) && (orderList[i].SelectFlag < minFlag))) {
					minFlag = orderList[i].SelectFlag;
					minFlagIndex = i;
				}
			}
			if ((minFlag < int.MaxValue)) {
				ZENROTIX.Controller.Common.OpeScreenOrder_Item orderListItem = orderList[minFlagIndex];
				frmOrderInformation dlg = new frmOrderInformation(false, orderListItem);
				// Outside boot mode an item that already has ReorderSettings opens with the
				// pick-out button on, and PickingOutSettings from that dialog are not read.
				if ((!ZENROTIX.Controller.Common.DisplaySoft.GetBootMode() 
							&& (orderListItem.ReorderSettings.Count > 0))) {
					dlg.IsPickOutButton = true;
					dlg.ShowDialog();
					dlg.Dispose();
					return true;
				}
				bool IsPickOut = false;
				// Otherwise pick-out is offered only outside WGPOS and EZLab modes, for items that
				// are not WGDVD orders and whose print type is NORMAL, PACKAGE or SPC.
				if (((!this.IsWGPOSMode() && !ZENROTIX.Controller.Common.RunningMode.IsEZLabMode()) 
							&& !orderListItem.IsWGDVDOrder)) {
					proOperationFrm.ePrintType ptype 
						= this.GetPrintType(orderListItem.Order_ID);
					if (((((ptype == proOperationFrm.ePrintType.NORMAL) 
									|| (ptype == proOperationFrm.ePrintType.PACKAGE)) 
								|| (ptype == proOperationFrm.ePrintType.SPC)))) {
						IsPickOut = true;
					}
				}
				dlg.IsPickOutButton = IsPickOut;
				dlg.ShowDialog();
				// The print type is queried again after the dialog closes; Retrieve runs only if
				// it is still NORMAL, PACKAGE or SPC, and in system check mode any other type
				// shows a message box.
				if ((dlg.PickingOutSettings != null)) {
					proOperationFrm.ePrintType ptype = this.GetPrintType(orderListItem.Order_ID);
					if ((((ptype == proOperationFrm.ePrintType.NORMAL) 
								|| (ptype == proOperationFrm.ePrintType.PACKAGE)) 
								|| (ptype == proOperationFrm.ePrintType.SPC))) {
						this.Retrieve(orderListItem, dlg.PickingOutSettings);
					}
					else if (ZENROTIX.Controller.Common.CRegAcc.GetSystemCheckMode) {
						System.Windows.Forms.MessageBox.Show("オーダーが削除されているため画像取り出ししません", 
							"システムチェックモード[メインC-008]", System.Windows.Forms.MessageBoxButtons.OK, 
							System.Windows.Forms.MessageBoxIcon.Hand);
					}
				}
				dlg.Dispose();
				return true;
			}
		}
		return false;
	}
	
	private void picReorderR_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
		if (e.Button == System.Windows.Forms.MouseButtons.Left) {
			try {
				this.picReorderR.Image = global::OperationScreen.Properties.Resources.BTN_Reorder_P;
			}
			catch {
			}
		}
	}
	
	/// <summary>
	/// Reorders every selected order: in WGPOS mode each is queued at once without a dialog,
	/// otherwise each goes through frmOrderInformation. OrderID and OrderNoDisp are filled together
	/// by GetSelectedOrderIDs and read with the same index.
	/// </summary>
	private void picReorderR_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
		if (e.Button == System.Windows.Forms.MouseButtons.Left) {
			try {
				this.picReorderR.Image = global::OperationScreen.Properties.Resources.BTN_Reorder_N;
			}
			catch {
			}
			// Both lists stay empty when orderResult is empty, which leads to the
			// ViewerDlgForOrderInfo shown at the end.
			System.Collections.Generic.List<string> OrderID = new System.Collections.Generic.List<string>();
			System.Collections.Generic.List<string> OrderNoDisp = new System.Collections.Generic.List<string>();
			if (this.m_opeScrnVal.opeScrnData.orderResult.Count > 0) {
				this.GetSelectedOrderIDs(ref OrderID, ref OrderNoDisp);
				if (this.IsWGPOSMode()) {
					for (int i = 0; (i < OrderID.Count); i = (i + 1)) {
						this.EnqueueResultReorder(OrderID[i], OrderNoDisp[i]);
					}
				}
				else {
					for (int i = 0; (i < OrderID.Count); i = (i + 1)) {
						if ((this.m_opeScrnVal.opeScrnData.orderResult.Count > 0)) {
							// GetSeletedMinItem resolves the ID to an item; a null result skips
							// that ID with no message.
							ZENROTIX.Controller.Common.OpeScreenOrder_Item OrderListItem 
								= this.GetSeletedMinItem(OrderID[i]);
							if ((OrderListItem != null)) {
								// An order whose media output is unfinished is refused with
								// attention 10025 and the loop moves on to the next ID.
								if (!OrderListItem.m_bMediaFinished) {
									ZENROTIX.Controller.Common.CCommonLog.opeLog.LogToMemory(2, "[ProOperation        ]メディア未完了のためリオーダー不可 : " + OrderID[i]);
									ZENROTIX.Controller.Common.CtrlCommon.DispErrorAttention(10025, 0);
								}
								else {
									// IsFAD is set from the dispenser check before the dialog is
									// built from the item.
									OrderListItem.IsFAD = this.SetReorderDispenserConnect(OrderListItem.Order_ID);
									frmOrderInformation OrderInfoDlg = new frmOrderInformation(false, OrderListItem);
									ZENROTIX.Controller.Common.T_REORDER_REGIST_SETTINGS ReorederData 
										= new ZENROTIX.Controller.Common.T_REORDER_REGIST_SETTINGS();
									ZENROTIX.Controller.Common.T_REORDER_FIRST_ORDER_SETTINGS FirstOrderData 
										= new ZENROTIX.Controller.Common.T_REORDER_FIRST_ORDER_SETTINGS();
									// Photo book correction orders are queued without settings and
									// without showing the dialog.
									if ((OrderListItem.IsPhotoBookCorrectOrder == true)) {
										this.EnqueueResultReorder(OrderID[i], OrderNoDisp[i]);
									}
									else {
										ZENROTIX.Controller.Common.XMLACC.Order_Info OrderInfo;
										ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings settings;
										System.Collections.Generic.List<ZENROTIX.Controller.Common.XMLACC.Piece_Info> PieceList;
										// Stored ReorderSettings are used when present;
										// first-order settings come from FirstOrderSettings[0] if
										// any, otherwise both structures are rebuilt from stored
										// data, which can overwrite the ReorederData just taken.
										if ((OrderListItem.ReorderSettings.Count > 0)) {
											ReorederData = OrderListItem.ReorderSettings[0];
											if ((OrderListItem.FirstOrderSettings.Count > 0)) {
												FirstOrderData = OrderListItem.FirstOrderSettings[0];
											}
											else {
												ZENROTIX.Controller.Common.CCommonLog.opeLog.LogToMemory(3, "[ProOperation        ]リオーダー情報設定（旧Verでリオーダーしたオーダー）");
												if (!OrderListItem.IsWGDVDOrder) {
													PieceList 
														= new System.Collections.Generic.List<ZENROTIX.Controller.Common.XMLACC.Piece_Info>();
													// Non-DVD orders rebuild from GetSettings; when it
													// returns false both structures keep what they held,
													// and IsISOReorder is still set false.
													if (this.ManageOrderData.GetSettings(OrderID[i], 
																out settings, out OrderInfo, out PieceList)) {
														CommonFunction.SetReorderSettings(ref ReorederData, 
															settings, OrderInfo, PieceList, false);
														CommonFunction.SetFirstOrderSettings(ref FirstOrderData, 
															settings);
													}
													OrderInfoDlg.IsISOReorder = false;
												}
												else {
													// WGDVD orders load ISO reorder settings and mark
													// the dialog IsISOReorder; FirstOrderData is left
													// unchanged.
													this.ManageOrderData.GetDVDISOReorderSettings(OrderID[i], ref ReorederData);
													OrderInfoDlg.IsISOReorder = true;
												}
											}
										}
										else if (!OrderListItem.IsWGDVDOrder) {
											// Without stored ReorderSettings the same rebuild runs
											// into the default-constructed structures.
											PieceList = new System.Collections.Generic.List<ZENROTIX.Controller.Common.XMLACC.Piece_Info>();
											if (this.ManageOrderData.GetSettings(OrderID[i], out settings, out OrderInfo, out PieceList)) {
												CommonFunction.SetReorderSettings(ref ReorederData, settings, OrderInfo, PieceList, false);
												CommonFunction.SetFirstOrderSettings(ref FirstOrderData, settings);
											}
											OrderInfoDlg.IsISOReorder = false;
										}
										else {
											this.ManageOrderData.GetDVDISOReorderSettings(OrderID[i], ref ReorederData);
											OrderInfoDlg.IsISOReorder = true;
										}
										// bBindCheckSet becomes false only when the original order
										// had media with a nonzero nMediaRept_Org and the
										// media-out service named by strServiceName is found with
										// m_FMediaType "none"; in every other case, an unknown
										// service included, it stays true.
										bool bBindCheckSet = true;
										if (ReorederData.bMedia_Org 
												&& (ReorederData.nMediaRept_Org != 0)) {
											ZENROTIX.Controller.Common.XMLACC.MediaOutService MediaOutData 
												= new ZENROTIX.Controller.Common.XMLACC.MediaOutService();
											if ((ZENROTIX.Controller.Common.CCommonMediaOutConfigXml
														.GetMediaOutService(ReorederData.strServiceName, 
															ref MediaOutData) 
														&& (MediaOutData.m_FMediaType == "none"))) {
												bBindCheckSet = false;
											}
										}
										OrderInfoDlg.SetReorderData(ReorederData, bBindCheckSet);
										OrderInfoDlg.SetFirstOrderSettings(FirstOrderData);
										OrderInfoDlg.ShowDialog();
										// Only OK applies anything: the edited settings are read
										// back, new print channel settings are saved, and the
										// reorder is queued with them.
										if ((OrderInfoDlg.DialogResult == System.Windows.Forms.DialogResult.OK)) {
											ReorederData = OrderInfoDlg.GetReprderData();
											FirstOrderData = OrderInfoDlg.GetFirstOrderSettings();
											if ((OrderInfoDlg.m_PrintCH_Settings != null)) {
												this.ManageOrderData.UpdatePrintCH_Settings(OrderID[i], 
													OrderInfoDlg.m_PrintCH_Settings);
											}
											// In sim mode an order whose stored print settings
											// CheckSimPrinterNG flags is skipped with continue, so
											// nothing is queued for it.
											if (ZENROTIX.Controller.Common.DisplaySoft.GetSimMode()) {
												ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings cur 
													= new ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings();
												if ((this.ManageOrderData.selectPrintCH_SettingsToStruct(OrderListItem.Order_ID, 
															ref cur) 
															&& ZENROTIX.Controller.Common.DisplaySoft.CheckSimPrinterNG(cur))) {
													continue;
												}
											}
											this.EnqueueResultReorder(OrderID[i], OrderNoDisp[i], 
												ref ReorederData, ref FirstOrderData);
											// In search mode the reordered item is removed from
											// orderSearch; the break right after Remove stops the
											// foreach from advancing over the changed list, which
											// would throw.
											if ((this.m_opeScrnVal.opeScrnData.resultMode 
														== ZENROTIX.Controller.Common.eOpeScreenOrderResultDispMode.RCM_SEARCH)) {
												foreach (ZENROTIX.Controller.Common.OpeScreenOrder_Item Order 
														in this.m_opeScrnVal.opeScrnData.orderSearch) {
													if ((OrderListItem.Order_ID == Order.Order_ID)) {
														this.m_opeScrnVal.opeScrnData.orderSearch.Remove(OrderListItem);
														break;
													}
												}
											}
										}
										OrderInfoDlg.Dispose();
									}
								}
							}
						}
					}
				}
			}
			// When nothing was selected and boot mode is off, a ViewerDlgForOrderInfo set to
			// reorder mode is shown instead.
			if ((!ZENROTIX.Controller.Common.DisplaySoft.GetBootMode() && (OrderID.Count == 0))) {
                ViewerDlgForOrderInfo OrderInfoDlg = new ViewerDlgForOrderInfo(false);
                OrderInfoDlg.SetReorder();
				ViewerDlgForOrderInfo oi = OrderInfoDlg;
				oi.Owner = this;
				oi.ShowDialog();
			}
		}
	}

	/// <summary>
	/// Returns true when a printer matching the order's print group reports a connected dispenser
	/// (m_VIsDispenserConnect[0] == 1), false when the order's print settings cannot be read or no
	/// printer matches. Only printers whose first unit number is above 0 and whose first group name
	/// equals the order's first group name are considered.
	/// </summary>
	private bool SetReorderDispenserConnect(string orderID) {
		ZENROTIX.Controller.Common.XMLACC.ALLPRNXML allPrinterInfo 
			= ZENROTIX.Controller.Common.ALLPRNXMLMan.get();
		ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings pcSettings = null;
		pcSettings = new ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings();
		if (this.ManageOrderData.selectPrintCH_SettingsToStruct(orderID, ref pcSettings)) {
			string printGroupName = string.Empty;
			bool isPaperTypeCe = false;
			if ((0 < pcSettings.m_FPaper_Setting.m_VGroup_Name.Count)) {
				printGroupName = pcSettings.m_FPaper_Setting.m_VGroup_Name[0];
			}
			// isPaperTypeCe turns true at the first paper type that lists no custom machine type
			// name; it picks the matching rule below.
			for (int j = 0; (j < pcSettings.m_FPaper_Setting.m_VPaper_Type.Count); j = (j + 1)) {
				if ((pcSettings.m_FPaper_Setting.m_VPaper_Type[j].m_VCustom_MachineTypeName.Count == 0)) {
					isPaperTypeCe = true;
					break;
				}
			}
			for (int i = 0; (i < allPrinterInfo.m_VPrinters_Info.Count); i = (i + 1)) {
				if (((allPrinterInfo.m_VPrinters_Info[i].m_VUnitNo.Count != 0) 
							&& ((0 < allPrinterInfo.m_VPrinters_Info[i].m_VUnitNo[0]) 
								&& (allPrinterInfo.m_VPrinters_Info[i].m_VGroupName[0] == printGroupName)))) {
					// With isPaperTypeCe true any matching printer with a connected dispenser
					// qualifies. Otherwise every paper type has at least one custom machine type
					// name, so [0] can be read, and the printer must share its first name with one
					// of them. For paper types A and B and a printer of type B with unit 1, a
					// matching group and dispenser flag 1, the inner loop returns true at j = 1.
					if (isPaperTypeCe) {
						if (((allPrinterInfo.m_VPrinters_Info[i].m_VIsDispenserConnect.Count != 0) 
									&& (allPrinterInfo.m_VPrinters_Info[i].m_VIsDispenserConnect[0] == 1))) {
							return true;
						}
					}
					else if ((0 < allPrinterInfo.m_VPrinters_Info[i].m_VCustom_MachineTypeName.Count)) {
						for (int j = 0; (j < pcSettings.m_FPaper_Setting.m_VPaper_Type.Count); j = (j + 1)) {
							if (((pcSettings.m_FPaper_Setting.m_VPaper_Type[j].m_VCustom_MachineTypeName[0] == allPrinterInfo.m_VPrinters_Info[i].m_VCustom_MachineTypeName[0]) 
										&& ((0 < allPrinterInfo.m_VPrinters_Info[i].m_VIsDispenserConnect.Count) 
											&& (allPrinterInfo.m_VPrinters_Info[i].m_VIsDispenserConnect[0] == 1)))) {
								return true;
							}
						}
					}
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Queues a PRODUCT_SELECT_SIZE_PRODUCT_COMPLETED reorder registration carrying only the order
	/// ID and display number, passing true as EnqueueEvent's second argument, then logs the display
	/// number.
	/// </summary>
	private void EnqueueResultReorder(string orderID, string orderNoDisp) {
		ZENROTIX.Controller.ManageQueue.EventMessageReorderRegist pEvtMes = new ZENROTIX.Controller.ManageQueue.EventMessageReorderRegist();
		pEvtMes.MessageID = ZENROTIX.Controller.ManageQueue.EvtMsg.PRODUCT_SELECT_SIZE_PRODUCT_COMPLETED;
		pEvtMes.Order_ID = orderID;
		pEvtMes.Order_No_Disp = orderNoDisp;
		this.m_QueueBuffer.EnqueueEvent(pEvtMes, true);
		ZENROTIX.Controller.Common.CCommonLog.opeLog.LogToMemory(3, 
			("[ProOperation        ]メインダイアログ : リオーダーボタン押下[" 
						+ (orderNoDisp + "]")));
	}
	
	/// <summary>
	/// Same message as the two-argument overload, but with RegistSettings.bSettingsEnable set and
	/// the dialog-edited reorder and first-order settings attached; the ref parameters are only
	/// read, and no log line is written.
	/// </summary>
	private void EnqueueResultReorder(string orderID, string orderNoDisp, 
										ref ZENROTIX.Controller.Common.T_REORDER_REGIST_SETTINGS reorderData, 
										ref ZENROTIX.Controller.Common.T_REORDER_FIRST_ORDER_SETTINGS firstOrderSettings) {
		ZENROTIX.Controller.ManageQueue.EventMessageReorderRegist pEvtMes = new ZENROTIX.Controller.ManageQueue.EventMessageReorderRegist();
		pEvtMes.MessageID = ZENROTIX.Controller.ManageQueue.EvtMsg.PRODUCT_SELECT_SIZE_PRODUCT_COMPLETED;
		pEvtMes.Order_ID = orderID;
		pEvtMes.Order_No_Disp = orderNoDisp;
		pEvtMes.RegistSettings.bSettingsEnable = true;
		pEvtMes.RegistSettings.ReorderSettings = reorderData;
		pEvtMes.RegistSettings.FirstOrderSettings = firstOrderSettings;
		this.m_QueueBuffer.EnqueueEvent(pEvtMes, true);
	}
}
}
