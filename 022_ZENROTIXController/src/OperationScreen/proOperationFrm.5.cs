/*
 * Turns mouse presses on the operation screen's picture buttons into queued event messages for the
 * orders the operator has selected. Start/Pause, Delete and High Priority each walk
 * m_opeScrnVal.opeScrnData.orderInProcess and act only on entries whose SelectFlag is 1 or more.
 * Each message is built as an event object carrying the Order_ID and handed to
 * m_QueueBuffer.EnqueueEvent, so the work itself happens elsewhere. The message chosen depends on
 * the order's status, its OrderKind and whether RESERVE.dispFlag is set. The printer-information
 * button instead starts or brings forward a per-printer process kept on the printer entry.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.ManageQueue;
using OperationScreen.Properties;
using System.Diagnostics;
using Microsoft.Win32;

namespace ZENROTIX.Controller.OperationScreen
{
    public partial class proOperationFrm : System.Windows.Forms.Form
    {
        #region 画像の状態遷移操作
        #region Start/Pauseボタン押下時
        /// <summary>
        /// Handles release of the Start/Pause button: for each selected order it queues either a
        /// resume set of messages or a pause set, then greys out the button row if any regular
        /// order was paused.
        /// </summary>
        private void picStartPause_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // A right click, or a release while OrderStartStop is false, does nothing at all, not
            // even the image change.
            if (e.Button == System.Windows.Forms.MouseButtons.Left && m_opeScrnVal.OrderStartStop)
            {
                try
                {
                    // Any exception while swapping the image is swallowed so that the order
                    // handling below still runs.
                    picStartPause.Image = global::OperationScreen.Properties.Resources.BTN_Play_Pause_N;
                }
                catch
                {
                }
                // Set only on the regular-order pause path; after the loop it decides whether the
                // button row is greyed and start/stop is disabled.
                bool pauseFlag = false;
                if (this.m_opeScrnVal.opeScrnData.orderInProcess.Count > 0)
                {
                    // One press handles every selected order, and each order gets its own
                    // resume-or-pause decision from its own status.
                    for (int i = 0; i < this.m_opeScrnVal.opeScrnData.orderInProcess.Count; i++)
                    {
                        if (this.m_opeScrnVal.opeScrnData.orderInProcess[i].SelectFlag >= 1)
                        {
                            // Both permission values are logged before the gate below, so the log
                            // shows why an order was skipped.
                            CCommonLog.opeLog.LogToMemory(CCommonLog.ID_OPERATION, "[ProOperation        ]" + string.Format("操作許可フラグ:{0}", this.m_opeScrnVal.opeScrnData.orderInProcess[i].operationEnable.ToString()));
                            CCommonLog.opeLog.LogToMemory(CCommonLog.ID_OPERATION, "[ProOperation        ]" + string.Format("オーダー操作許可フラグ:{0}", this.m_opeScrnVal.opeScrnData.orderInProcess[i].operationEnableLev));
                            //指定オーダーに対してかつ 製造機動作不許可でなければオーダー処理はやる
                            if (this.m_opeScrnVal.opeScrnData.orderInProcess[i].operationEnable &&
                                this.m_opeScrnVal.opeScrnData.orderInProcess[i].operationEnableLev >= 0)
                            {
                                // Direction is chosen from status_Proc alone: OrderStatus_Pause
                                // means resume, and every other status value falls to the default
                                // branch and is treated as a pause request.
                                switch (this.m_opeScrnVal.opeScrnData.orderInProcess[i].status_Proc)
                                {
                                    case eOpeScreenOrderStatus.OrderStatus_Pause:
                                        EventMessageFASHeatupPrinter evtMsg3;
                                        // The printer heat-up event is queued first for every
                                        // paused order being resumed, whatever its OrderKind,
                                        // before any kind-specific start message.
                                        evtMsg3 = new EventMessageFASHeatupPrinter( this.m_opeScrnVal.opeScrnData.orderInProcess[i].Order_ID);
                                        this.m_QueueBuffer.EnqueueEvent(evtMsg3);

                                        // PriceSheetは専用EvtMsgを使用する
                                        if (this.m_opeScrnVal.opeScrnData.orderInProcess[i].OrderKind == eOrderKind.PriceSheet
                                        || this.m_opeScrnVal.opeScrnData.orderInProcess[i].OrderKind == eOrderKind.FailureAreaMode
                                        || this.m_opeScrnVal.opeScrnData.orderInProcess[i].OrderKind == eOrderKind.TectusCsv)
                                        {

                                            // PriceSheet, FailureAreaMode and TectusCsv orders
                                            // share one dedicated start message and skip both the
                                            // reserve and the regular paths.
                                            EventMessageOrderID evtMsgPrice = new EventMessageOrderID();
                                            evtMsgPrice.MessageID = EvtMsg.CONT_START_PSHEET;
                                            evtMsgPrice.Order_ID = this.m_opeScrnVal.opeScrnData.orderInProcess[i].Order_ID;
                                            this.m_QueueBuffer.EnqueueEvent(evtMsgPrice);

                                        }
                                        else
                                        {
                                            // Orders with RESERVE.dispFlag set are driven by their
                                            // RESERVE.State instead of the two regular resume
                                            // messages.
                                            if (this.m_opeScrnVal.opeScrnData.orderInProcess[i].RESERVE.dispFlag == true)
                                            {
                                                //リプリントオーダーの場合は常に画像読込開始を実行させる
                                                if (!this.m_opeScrnVal.opeScrnData.orderInProcess[i].onePassManualScanStartFlg)
                                                {
                                                    // onePassManualScanStartFlg is set on the first
                                                    // handled press in either direction and never
                                                    // cleared in this method, so once set, later presses
                                                    // send nothing for this order. Otherwise
                                                    // RESERVE.State is cast to eNKRSVOrderStatus to pick
                                                    // the message.
                                                    switch ((Common.eNKRSVOrderStatus)this.m_opeScrnVal.opeScrnData.orderInProcess[i].RESERVE.State)
                                                    {
                                                        case Common.eNKRSVOrderStatus.PreScanClean:			// スキャン準備
                                                        case Common.eNKRSVOrderStatus.Pause_PreScanClean:	// スキャン準備：停止
                                                        case Common.eNKRSVOrderStatus.RequestScan:			// 読込中
                                                        case Common.eNKRSVOrderStatus.Pause_OrderChange:	// オーダー切り替え中:停止
                                                        case Common.eNKRSVOrderStatus.WaitContinue:			// 再開待ち:切り替え技以外
                                                        case Common.eNKRSVOrderStatus.Pause_ScanClean:		// 読込み後の掃除:停止
                                                        case Common.eNKRSVOrderStatus.ScanCheckIO_LDTableAfterPause:
                                                        case Common.eNKRSVOrderStatus.Pause_ScanCheckIO_LDTable:  //画像チェック準備：停止
                                                        case Common.eNKRSVOrderStatus.Pause_ScanCheckWait:  //画像チェック：停止
                                                        case Common.eNKRSVOrderStatus.Pause_ScanEditWait:   //画像編集中:停止
                                                        case Common.eNKRSVOrderStatus.ScanCheckIO_LDTable:  //画像チェック準備(再開されたら即お知らせ書を発行する)
                                                        case Common.eNKRSVOrderStatus.ManualScanPause:      //画像編集中:停止
                                                            // The one-pass flag is set before the message is
                                                            // queued; states in this group ask for the manual
                                                            // scan to continue.
                                                            this.m_opeScrnVal.opeScrnData.orderInProcess[i].onePassManualScanStartFlg = true;
                                                            EventMessageOrderID evtMsg4;
                                                            evtMsg4 = new EventMessageOrderID();
                                                            evtMsg4.MessageID = EvtMsg.SCAN_CONT_MANUAL;
                                                            evtMsg4.Order_ID = this.m_opeScrnVal.opeScrnData.orderInProcess[i].Order_ID;
                                                            this.m_QueueBuffer.EnqueueEvent(evtMsg4);
                                                            CCommonLog.opeLog.LogToMemory(CCommonLog.ID_OPERATION, "[ProOperation        ]" + "メインダイアログ : Start/Pauseボタン押下[予約オーダー] - [" + this.m_opeScrnVal.opeScrnData.orderInProcess[i].Order_No_Disp + "]");
                                                            break;
                                                        // Orders still before processing ask for a fresh
                                                        // manual scan start rather than a continue.
                                                        case Common.eNKRSVOrderStatus.PreProc:					// 処理準備中
                                                        case Common.eNKRSVOrderStatus.Pause_PreTransferClean:	// 処理準備中:停止
                                                            this.m_opeScrnVal.opeScrnData.orderInProcess[i].onePassManualScanStartFlg = true;
                                                            EventMessageOrderID evtMsg5;
                                                            evtMsg5 = new EventMessageOrderID();
                                                            evtMsg5.MessageID = EvtMsg.SCAN_START_MANUAL;
                                                            evtMsg5.Order_ID = this.m_opeScrnVal.opeScrnData.orderInProcess[i].Order_ID;
                                                            this.m_QueueBuffer.EnqueueEvent(evtMsg5);
                                                            CCommonLog.opeLog.LogToMemory(CCommonLog.ID_OPERATION, "[ProOperation        ]" + "メインダイアログ : Start/Pauseボタン押下[予約オーダー] - [" + this.m_opeScrnVal.opeScrnData.orderInProcess[i].Order_No_Disp + "]");
                                                            break;
                                                        // Any other reserve state queues nothing and leaves
                                                        // the one-pass flag false, so a later press can
                                                        // still act once the state moves into a listed
                                                        // group.
                                                        default:
                                                            break;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // A regular order resumes with two messages queued
                                                // in this order: PP_START_BTN, then
                                                // SCAN_CONTINUEPROCESSING.
                                                EventMessageOrderID evtMsg1;
                                                evtMsg1 = new EventMessageOrderID();
                                                evtMsg1.MessageID = EvtMsg.PP_START_BTN;
                                                evtMsg1.Order_ID = this.m_opeScrnVal.opeScrnData.orderInProcess[i].Order_ID;
                                                this.m_QueueBuffer.EnqueueEvent(evtMsg1);
                                                EventMessageOrderID evtMsg2;
                                                evtMsg2 = new EventMessageOrderID();
                                                evtMsg2.MessageID = EvtMsg.SCAN_CONTINUEPROCESSING;
                                                evtMsg2.Order_ID = this.m_opeScrnVal.opeScrnData.orderInProcess[i].Order_ID;
                                                this.m_QueueBuffer.EnqueueEvent(evtMsg2);
                                            }
                                        }
                                        // This resume log line is written for every enabled paused
                                        // order, even when the reserve switch queued nothing.
                                        CCommonLog.opeLog.LogToMemory(CCommonLog.ID_OPERATION, "[ProOperation        ]" + "メインダイアログ : Start/Pauseボタン押下[再開状態] - [" + this.m_opeScrnVal.opeScrnData.orderInProcess[i].Order_No_Disp + "]");
                                        break;
                                    // Pause path: reached for any status other than
                                    // OrderStatus_Pause.
                                    default:
                                        if (this.m_opeScrnVal.opeScrnData.orderInProcess[i].OrderKind == eOrderKind.PriceSheet
                                       || this.m_opeScrnVal.opeScrnData.orderInProcess[i].OrderKind == eOrderKind.FailureAreaMode
                                       || this.m_opeScrnVal.opeScrnData.orderInProcess[i].OrderKind == eOrderKind.TectusCsv)
                                        {
                                            // PriceSheetは専用EvtMsgを使用する
                                            EventMessageOrderID evtMsgPrice = new EventMessageOrderID();
                                            // The special kinds get their dedicated pause message;
                                            // pauseFlag stays false, so the button row is not
                                            // greyed for them.
                                            evtMsgPrice.MessageID = EvtMsg.CONT_PAUSE_PSHEET;
                                            evtMsgPrice.Order_ID = this.m_opeScrnVal.opeScrnData.orderInProcess[i].Order_ID;
                                            this.m_QueueBuffer.EnqueueEvent(evtMsgPrice);
                                        }
                                        else
                                        {
                                            if (this.m_opeScrnVal.opeScrnData.orderInProcess[i].RESERVE.dispFlag == true)
                                            {
                                                //リプリントオーダーの場合は常に画像読込停止を実行させる
                                                if (!this.m_opeScrnVal.opeScrnData.orderInProcess[i].onePassManualScanStartFlg)
                                                {
                                                    // In the pause direction most reserve states cancel
                                                    // the manual scan. ScanCheckIO_LDTableAfterPause,
                                                    // which continues the scan on the resume path, is
                                                    // grouped here with the start-manual states.
                                                    switch ((Common.eNKRSVOrderStatus)this.m_opeScrnVal.opeScrnData.orderInProcess[i].RESERVE.State)
                                                    {
                                                        case Common.eNKRSVOrderStatus.PreScanClean:			// スキャン準備
                                                        case Common.eNKRSVOrderStatus.RequestScan:			// 読込中
                                                        case Common.eNKRSVOrderStatus.Pause_OrderChange:	// オーダー切り替え中:停止
                                                        case Common.eNKRSVOrderStatus.WaitContinue:			// 再開待ち:切り替え技以外
                                                        case Common.eNKRSVOrderStatus.Pause_PreScanClean:	// スキャン準備:停止
                                                        case Common.eNKRSVOrderStatus.Pause_ScanClean:		// 読込み後の掃除:停止
                                                        case Common.eNKRSVOrderStatus.Pause_ScanCheckIO_LDTable:  //画像チェック準備：停止
                                                        case Common.eNKRSVOrderStatus.Pause_ScanCheckWait:  //画像チェック：停止
                                                        case Common.eNKRSVOrderStatus.Pause_ScanEditWait:   //画像編集中:停止
                                                        case Common.eNKRSVOrderStatus.ScanCheckIO_LDTable:  //画像チェック準備(再開されたら即お知らせ書を発行する)
                                                        case Common.eNKRSVOrderStatus.ManualScanPause:      //画像編集中:停止
                                                            // Same one-pass rule as the resume path: the flag is
                                                            // set before SCAN_CANCEL_MANUAL is queued.
                                                            this.m_opeScrnVal.opeScrnData.orderInProcess[i].onePassManualScanStartFlg = true;
                                                            EventMessageOrderID evtMsg4;
                                                            evtMsg4 = new EventMessageOrderID();
                                                            evtMsg4.MessageID = EvtMsg.SCAN_CANCEL_MANUAL;
                                                            evtMsg4.Order_ID = this.m_opeScrnVal.opeScrnData.orderInProcess[i].Order_ID;
                                                            this.m_QueueBuffer.EnqueueEvent(evtMsg4);
                                                            CCommonLog.opeLog.LogToMemory(CCommonLog.ID_OPERATION, "[ProOperation        ]" + "メインダイアログ : Start/Pauseボタン押下[予約オーダー] - [" + this.m_opeScrnVal.opeScrnData.orderInProcess[i].Order_No_Disp + "]");
                                                            break;

                                                        // Pre-processing states, and
                                                        // ScanCheckIO_LDTableAfterPause, send
                                                        // SCAN_START_MANUAL even on a pause press.
                                                        case Common.eNKRSVOrderStatus.PreProc:				// 処理準備中
                                                        case Common.eNKRSVOrderStatus.Pause_PreTransferClean:	// 処理準備中:停止
                                                        case Common.eNKRSVOrderStatus.ScanCheckIO_LDTableAfterPause:
                                                            this.m_opeScrnVal.opeScrnData.orderInProcess[i].onePassManualScanStartFlg = true;
                                                            EventMessageOrderID evtMsg5;
                                                            evtMsg5 = new EventMessageOrderID();
                                                            evtMsg5.MessageID = EvtMsg.SCAN_START_MANUAL;
                                                            evtMsg5.Order_ID = this.m_opeScrnVal.opeScrnData.orderInProcess[i].Order_ID;
                                                            this.m_QueueBuffer.EnqueueEvent(evtMsg5);
                                                            CCommonLog.opeLog.LogToMemory(CCommonLog.ID_OPERATION, "[ProOperation        ]" + "メインダイアログ : Start/Pauseボタン押下[予約オーダー] - [" + this.m_opeScrnVal.opeScrnData.orderInProcess[i].Order_No_Disp + "]");
                                                            break;
                                                        // Unlisted reserve states send nothing and leave the
                                                        // flag unset.
                                                        default:
                                                            break;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // A regular order pauses with PP_STOP_BTN, then
                                                // SCAN_PAUSEPROCESSING. This is the only place
                                                // pauseFlag becomes true.
                                                EventMessageOrderID evtMsg1;
                                                evtMsg1 = new EventMessageOrderID();
                                                evtMsg1.MessageID = EvtMsg.PP_STOP_BTN;
                                                evtMsg1.Order_ID = this.m_opeScrnVal.opeScrnData.orderInProcess[i].Order_ID;
                                                this.m_QueueBuffer.EnqueueEvent(evtMsg1);
                                                EventMessageOrderID evtMsg2;
                                                evtMsg2 = new EventMessageOrderID();
                                                evtMsg2.MessageID = EvtMsg.SCAN_PAUSEPROCESSING;
                                                evtMsg2.Order_ID = this.m_opeScrnVal.opeScrnData.orderInProcess[i].Order_ID;
                                                this.m_QueueBuffer.EnqueueEvent(evtMsg2);
                                                pauseFlag = true;
                                            }
                                        }
                                        // Written for every enabled order that took the pause
                                        // branch, whichever sub-path it followed.
                                        CCommonLog.opeLog.LogToMemory(CCommonLog.ID_OPERATION, "[ProOperation        ]" + "メインダイアログ : Start/Pauseボタン押下[PAUSE状態、無効化] - [" + this.m_opeScrnVal.opeScrnData.orderInProcess[i].Order_No_Disp + "]");
                                        break;
                                }
                                // The selection is cleared only for orders that passed the
                                // permission gate. Disabled orders stay selected and are tried
                                // again on the next press.
                                this.m_opeScrnVal.opeScrnData.orderInProcess[i].SelectFlag = 0;
                                // Recomputes processing status from m_opeScrnVal, passed by ref,
                                // after each handled order, so it runs once per handled order and
                                // not once per press.
                                OperationScreen.CheckProcessingStatus(ref this.m_opeScrnVal);
                            }
                            else
                            {
                                // Selected but not permitted: only a log entry, with no message
                                // and no selection change.
                                CCommonLog.opeLog.LogToMemory(CCommonLog.ID_OPERATION, "[ProOperation        ]" + "Start/Pauseボタンが押されたが無効");
                            }
                        }
                    }
                }
                // Runs once after the loop if at least one regular order was paused; pressing with
                // two regular orders selected still greys the row only once.
                if (pauseFlag)
                {
                    try
                    {
                        // The whole button row is switched to interrupt/grey images. An image
                        // failure is logged with its stack trace and flushed to file, but the
                        // control changes below still run.
                        picMediaOut.Image = global::OperationScreen.Properties.Resources.BTN_Interrrupt;//media out⇒中止
                        picUp.Image = bitmap_BTN_UP_DISABLE;
                        picStartPause.Image = global::OperationScreen.Properties.Resources.BTN_Play_Pause_Gray;
                        picDown.Image = bitmap_BTN_DOWN_DISABLE;
                        picHighPriority.Image = Resources.BTN_Interrrupt_Gray;
                        picDelete.Image = global::OperationScreen.Properties.Resources.BTN_DELETE_Gray;
                    }
                    catch (Exception ex)
                    {
                        CCommonLog.opeLog.LogToMemory(CCommonLog.ID_ERROR, ex.Message + " : " + ex.GetType());
                        CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
                        CCommonLog.opeLog.FileOut();
                    }
                    CCommonLog.opeLog.LogToMemory(CCommonLog.ID_DEBUG, string.Format("picStartPause_MouseUp() picStartStop.Enabled = false"));
                    // Both start/stop controls are disabled together.
                    this.picStartStop.Enabled = false;
                    this.picStartStopR.Enabled = false;
                    // When AllStop is true the start/stop image is left as it is; the controls are
                    // disabled in either case.
                    if (this.m_opeScrnVal.AllStop == false)
                    {
                        changePicStartStopImage(ref bitmap_BTN_START_DISABLE);
                    }
                    // Called last, after images and controls have been updated.
                    this.m_opeScrnVal.setOrderStartStop(false, "1");
                }
            }
        }
        #endregion

        #region 削除ボタン押下時
        /// <summary>
        /// Shows the pressed Delete image only under the same left-button and OrderStartStop
        /// condition that MouseUp checks.
        /// </summary>
        private void picDelete_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left && m_opeScrnVal.OrderStartStop)
            {
                try
                {
                    picDelete.Image = global::OperationScreen.Properties.Resources.BTN_DELETE_P;
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Handles release of Delete: it asks for confirmation once, then, if the shared result
        /// flag is true, queues cancel messages for each selected order according to its kind.
        /// </summary>
        private void picDelete_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (this.m_opeScrnVal.OrderStartStop)
                {
                    // The normal image is restored before the order list is examined, even when
                    // nothing is selected.
                    ChangePicDeleteImage_BTN_DELETE_N();
                    if (this.m_opeScrnVal.opeScrnData.orderInProcess.Count > 0)
                    {
                        // Records that the confirmation was shown and the button disabled, so the
                        // button is enabled again at the end.
                        bool bdelIssue = false;
                        // The confirmation is shown at most once per press, for the first selected
                        // order not already being deleted; break stops the search there.
                        for (int i = 0; i < this.m_opeScrnVal.opeScrnData.orderInProcess.Count; i++)
                        {
                            if (this.m_opeScrnVal.opeScrnData.orderInProcess[i].SelectFlag >= 1 && !this.m_opeScrnVal.opeScrnData.orderInProcess[i].DeletingFlg)
                            {
                                CCommonLog.opeLog.LogToMemory(CCommonLog.ID_OPERATION, "[ProOperation        ]" + "メインダイアログ : 処理中削除ボタン押下(処理中オーダーあり : " + this.m_opeScrnVal.opeScrnData.orderInProcess[i].Order_No_Disp + ")");
                                // Shows attention 10001, marks it as displayed and disables
                                // Delete. WaitOne then blocks this handler until something else
                                // releases ErrAttn10001Semaphore.
                                CtrlCommon.DispErrorAttention(ErrCode.ERR_CODE_10001, 0);
                                commonGlobal.ErrAttn10001SemaphoreDispFlg = true;
                                this.picDelete.Enabled = false;
                                commonGlobal.ErrAttn10001Semaphore.WaitOne();
                                bdelIssue = true;
                                break;
                            }
                        }
                        // The shared result flag decides whether any cancel messages are sent; it
                        // is checked whether or not the confirmation was shown in this press.
                        if (commonGlobal.ErrAttn10001SemaphoreResult)
                        {
                            // Walks every order; only selected ones get messages, but the 10037
                            // clean-up at the end of the body runs for each one.
                            for (int i = 0; i < this.m_opeScrnVal.opeScrnData.orderInProcess.Count; i++)
                            {
                                // Special kinds get CONT_CANCEL_PSHEET for each selected order.
                                // DeletingFlg is neither checked nor set for them.
                                if (this.m_opeScrnVal.opeScrnData.orderInProcess[i].OrderKind == eOrderKind.PriceSheet
                                || this.m_opeScrnVal.opeScrnData.orderInProcess[i].OrderKind == eOrderKind.FailureAreaMode
                                || this.m_opeScrnVal.opeScrnData.orderInProcess[i].OrderKind == eOrderKind.TectusCsv)
                                {
                                    // PriceSheetは専用EvtMsgを使用する
                                    if (this.m_opeScrnVal.opeScrnData.orderInProcess[i].SelectFlag >= 1)
                                    {
                                        CCommonLog.opeLog.LogToMemory(CCommonLog.ID_OPERATION, "[ProOperation        ]" + "メインダイアログ : Deleteボタン押下 ( 価格シートオーダー )[" + this.m_opeScrnVal.opeScrnData.orderInProcess[i].Order_ID + "]");
                                        EventMessageOrderID evtMsg1 = new EventMessageOrderID();
                                        evtMsg1.MessageID = EvtMsg.CONT_CANCEL_PSHEET;
                                        evtMsg1.Order_ID = this.m_opeScrnVal.opeScrnData.orderInProcess[i].Order_ID;
                                        this.m_QueueBuffer.EnqueueEvent(evtMsg1);
                                    }
                                }
                                else
                                {
                                    // Reserve orders get SCAN_CANCEL_MANUAL when selected.
                                    // DeletingFlg is not used, so each Delete press queues it
                                    // again.
                                    if (this.m_opeScrnVal.opeScrnData.orderInProcess[i].RESERVE.dispFlag == true)
                                    {
                                        if (this.m_opeScrnVal.opeScrnData.orderInProcess[i].SelectFlag >= 1)
                                        {
                                            //リプリントオーダーの場合は削除後に排出までする
                                            EventMessageOrderID evtMsg1 = new EventMessageOrderID();
                                            evtMsg1.MessageID = EvtMsg.SCAN_CANCEL_MANUAL;
                                            evtMsg1.Order_ID = this.m_opeScrnVal.opeScrnData.orderInProcess[i].Order_ID;
                                            this.m_QueueBuffer.EnqueueEvent(evtMsg1);
                                        }
                                    }
                                    else
                                    {
                                        // Regular orders queue SCAN_CANCEL, PP_CANCEL_BTN and
                                        // ORDER_DELETE_NOTICE in that order. The notice also
                                        // carries Order_No_Disp for display.
                                        if (this.m_opeScrnVal.opeScrnData.orderInProcess[i].SelectFlag >= 1 && !this.m_opeScrnVal.opeScrnData.orderInProcess[i].DeletingFlg)
                                        {
                                            CCommonLog.opeLog.LogToMemory(CCommonLog.ID_OPERATION, "[ProOperation        ]" + "メインダイアログ : Deleteボタン押下[" + this.m_opeScrnVal.opeScrnData.orderInProcess[i].Order_No_Disp + "]");
                                            EventMessageOrderID evtMsg1;
                                            evtMsg1 = new EventMessageOrderID();
                                            evtMsg1.MessageID = EvtMsg.SCAN_CANCEL;
                                            evtMsg1.Order_ID = this.m_opeScrnVal.opeScrnData.orderInProcess[i].Order_ID;
                                            this.m_QueueBuffer.EnqueueEvent(evtMsg1);
                                            EventMessageOrderID evtMsg2;
                                            evtMsg2 = new EventMessageOrderID();
                                            evtMsg2.MessageID = EvtMsg.PP_CANCEL_BTN;
                                            evtMsg2.Order_ID = this.m_opeScrnVal.opeScrnData.orderInProcess[i].Order_ID;
                                            this.m_QueueBuffer.EnqueueEvent(evtMsg2);


                                            EventMessageOrderID evtMsg3;
                                            evtMsg3 = new EventMessageOrderID();
                                            evtMsg3.MessageID = EvtMsg.ORDER_DELETE_NOTICE;
                                            evtMsg3.Order_ID = this.m_opeScrnVal.opeScrnData.orderInProcess[i].Order_ID;
                                            evtMsg3.Order_No_Disp = this.m_opeScrnVal.opeScrnData.orderInProcess[i].Order_No_Disp;
                                            this.m_QueueBuffer.EnqueueEvent(evtMsg3);
                                            // Set after queuing, so later presses skip this order
                                            // both in the confirmation search and here, and its
                                            // delete messages are not sent twice.
                                            this.m_opeScrnVal.opeScrnData.orderInProcess[i].DeletingFlg = true;
                                        }
                                    }
                                }
                                // Called with each order's Order_ID, selected or not, on every
                                // pass of this loop.
                                CtrlCommon.DeleteErr10037SemaphoeResult(this.m_opeScrnVal.opeScrnData.orderInProcess[i].Order_ID);
                            }                            
                        }
                        // Re-enables Delete only if this press disabled it.
                        if (bdelIssue)
                        {
                            this.picDelete.Enabled = true;
                        }
                    }
                    else
                    {
                        // An empty order list only logs; no confirmation is shown.
                        CCommonLog.opeLog.LogToMemory(CCommonLog.ID_OPERATION, "[ProOperation        ]" + "メインダイアログ : 処理中削除ボタン押下(処理中オーダー無し)");
                    }
                }
                else
                {
                    // With OrderStartStop false the press is only logged, and the image is not
                    // restored here.
                    CCommonLog.opeLog.LogToMemory(CCommonLog.ID_OPERATION, "[ProOperation        ]" + "メインダイアログ : 処理中削除ボタン押下(m_opeScrnVal.OrderStartStop != true)");
                }
            }
            else
            {
                // Non-left buttons are only logged.
                CCommonLog.opeLog.LogToMemory(CCommonLog.ID_OPERATION, "[ProOperation        ]" + "メインダイアログ : 処理中削除右ボタン押下");
            }
        }
        #endregion

        #region 割り込みボタン押下時
        /// <summary>
        /// Shows the pressed High Priority image under the same condition that MouseUp checks.
        /// </summary>
        private void picHighPriority_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left && m_opeScrnVal.OrderStartStop)
            {
                try
                {
                    picHighPriority.Image = global::OperationScreen.Properties.Resources.BTN_20061129_down;
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Handles release of High Priority: each selected non-reserve order whose interrupt is
        /// allowed and whose priority state calls for it gets interrupt messages queued.
        /// </summary>
        private void picHighPriority_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left && (this.m_opeScrnVal.OrderStartStop))
            {
                try
                {
                    // Restores the released image; a failure is ignored so the interrupt logic
                    // still runs.
                    picHighPriority.Image = global::OperationScreen.Properties.Resources.BTN_20061129_up;
                }
                catch
                {
                }
                // The whole scan of orders holds the lock on m_opeScrnVal, so any other code
                // locking the same object waits until every selected order is handled.
                lock (this.m_opeScrnVal)
                {
                    try
                    {
                        if (this.m_opeScrnVal.opeScrnData.orderInProcess.Count > 0)
                        {
                            for (int i = 0; i < this.m_opeScrnVal.opeScrnData.orderInProcess.Count; i++)
                            {
                                // Reserve orders are excluded. This method does not clear
                                // SelectFlag, so orders stay selected after the press.
                                if (this.m_opeScrnVal.opeScrnData.orderInProcess[i].SelectFlag >= 1 && !this.m_opeScrnVal.opeScrnData.orderInProcess[i].RESERVE.dispFlag)
                                {
                                    string oderID = this.m_opeScrnVal.opeScrnData.orderInProcess[i].Order_ID;
                                    CCommonLog.opeLog.LogToMemory(CCommonLog.ID_OPERATION, "[ProOperation        ]" + "m_opeScrnVal.opeScrnData.orderInProcess[i].eIsHghPrrtyEnbld==[" + this.m_opeScrnVal.opeScrnData.orderInProcess[i].eIsHghPrrtyEnbld + "].");

                                    // Only eNo and eYes are handled; any other
                                    // eIsHighPriorityEnabled value does nothing for that order.
                                    switch (this.m_opeScrnVal.opeScrnData.orderInProcess[i].eIsHghPrrtyEnbld)
                                    {
                                        case Common.eIsHighPriorityEnabled.eNo:
                                            // Shown once for every selected order that may not be
                                            // interrupted, so two such orders show it twice.
                                            CtrlCommon.DispErrorAttention(ErrCode.ERR_CODE_10004, 0);
                                            CCommonLog.opeLog.LogToMemory(CCommonLog.ID_OPERATION, "[ProOperation        ]" + "CtrlCommon.DispErrorAttention(10004, 0) passed.");
                                            break;
                                        case Common.eIsHighPriorityEnabled.eYes:
                                            bool notPriority = false;

                                            // With setting 0, an interrupt is sent only when
                                            // priority is not OrderPriorityNone. With any other
                                            // setting it is also sent when HighPriorityReason is
                                            // false. Example: setting 1, priority None,
                                            // HighPriorityReason true gives notPriority false and
                                            // nothing is queued.
                                            if (CCommonConfigXml.getOrderPriority() == 0)
                                            {
                                                if (this.m_opeScrnVal.opeScrnData.orderInProcess[i].priority != eOpeScreenOrderPriority.OrderPriorityNone)
                                                {
                                                    notPriority = true;
                                                }
                                            }
                                            else
                                            {
                                                if (this.m_opeScrnVal.opeScrnData.orderInProcess[i].priority != eOpeScreenOrderPriority.OrderPriorityNone)
                                                {
                                                    notPriority = true;
                                                }
                                                else if (this.m_opeScrnVal.opeScrnData.orderInProcess[i].HighPriorityReason == false)
                                                {
                                                    notPriority = true;
                                                }
                                            }

                                            // Everything below runs only for orders chosen above;
                                            // others are skipped without a message.
                                            if (notPriority == true)
                                            {
                                                // PriceSheetは専用EvtMsg
                                                if (this.m_opeScrnVal.opeScrnData.orderInProcess[i].OrderKind == eOrderKind.PriceSheet
                                                || this.m_opeScrnVal.opeScrnData.orderInProcess[i].OrderKind == eOrderKind.FailureAreaMode
                                                || this.m_opeScrnVal.opeScrnData.orderInProcess[i].OrderKind == eOrderKind.TectusCsv)
                                                {
                                                    CCommonLog.opeLog.LogToMemory(CCommonLog.ID_OPERATION, "[ProOperation        ]" + string.Format("メインダイアログ : 割り込みボタン押下 [PRICESHEET]  OrderID : {0}", oderID));

                                                    // Special kinds queue CONT_INTERRUPT_PSHEET first,
                                                    // then ORDER_INTERRUPT_NOTICE marked BtnPress, both
                                                    // through the single-argument EnqueueEvent. Their
                                                    // priority field is left unchanged.
                                                    EventMessageOrderID evtMsg = new EventMessageOrderID();
                                                    evtMsg.MessageID = EvtMsg.CONT_INTERRUPT_PSHEET;
                                                    evtMsg.Order_ID = oderID;
                                                    this.m_QueueBuffer.EnqueueEvent(evtMsg);

                                                    EventMessageOrderID evtMsg2 = new EventMessageOrderID();
                                                    evtMsg2.MessageID = EvtMsg.ORDER_INTERRUPT_NOTICE;
                                                    evtMsg2.Order_ID = oderID;
                                                    evtMsg2.Order_No_Disp = this.m_opeScrnVal.opeScrnData.orderInProcess[i].Order_No_Disp;
                                                    evtMsg2.highPriorityReason = ManageQueue.eHighPriorityReason.BtnPress;
                                                    this.m_QueueBuffer.EnqueueEvent(evtMsg2);
                                                }
                                                else
                                                {
                                                    CCommonLog.opeLog.LogToMemory(CCommonLog.ID_OPERATION, "[ProOperation        ]" + "メインダイアログ : 割り込みボタン押下[" + this.m_opeScrnVal.opeScrnData.orderInProcess[i].Order_No_Disp + "]");

                                                    // Regular orders queue the notice first, then
                                                    // SCAN_INTERRUPT. Both go through the EnqueueEvent
                                                    // overload with true, unlike the special-kind path.
                                                    EventMessageOrderID evtMsg2;
                                                    evtMsg2 = new EventMessageOrderID();
                                                    evtMsg2.MessageID = EvtMsg.ORDER_INTERRUPT_NOTICE;
                                                    evtMsg2.Order_ID = oderID;
                                                    evtMsg2.Order_No_Disp = this.m_opeScrnVal.opeScrnData.orderInProcess[i].Order_No_Disp;
                                                    evtMsg2.highPriorityReason = ManageQueue.eHighPriorityReason.BtnPress;
                                                    this.m_QueueBuffer.EnqueueEvent(evtMsg2, true);

                                                    EventMessageOrderID evtMsg;
                                                    evtMsg = new EventMessageOrderID();
                                                    evtMsg.MessageID = EvtMsg.SCAN_INTERRUPT;
                                                    evtMsg.Order_ID = oderID;
                                                    this.m_QueueBuffer.EnqueueEvent(evtMsg, true);

                                                    //強制割り込みフラグを落とす
                                                    this.m_opeScrnVal.opeScrnData.orderInProcess[i].priority = eOpeScreenOrderPriority.OrderPriorityNone;

                                                }
                                            }

                                            break;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception ends handling of the remaining orders for this press. It is
                        // logged with its stack trace and flushed, and the lock is released when
                        // the block exits.
                        CCommonLog.opeLog.LogToMemory(CCommonLog.ID_ERROR, "[ProOperation        ]" + "picHighPriority_MouseUp() : " + ex.Message + " : " + ex.GetType().ToString());
                        CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
                        CCommonLog.opeLog.FileOut();
                    }
                }
            }
        }
        #endregion

        #region プリンタ情報押下
        /// <summary>
        /// Shows the pressed info image on both printer-information controls, unless
        /// RunningMode.IsEZLabMode() returns true, in which case it returns first.
        /// </summary>
        private void picPrinterInformation_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                //23-001_プリンター情報画面抑止機能(EZLAB)_v0.2 プリンター情報ボタンを表示しない：Start
                if (RunningMode.IsEZLabMode())
                    return;
                //23-001_プリンター情報画面抑止機能(EZLAB)_v0.2 プリンター情報ボタンを表示しない：End
                try
                {
                    // Both controls share one bitmap; an exception while setting it is ignored.
                    picPrinterInformation.Image = bitmap_BTN_info_P;
                    picPrinterInformationR.Image = bitmap_BTN_info_P;
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Handles release of the printer-information button: it launches the selected printer's
        /// information process, or brings its window forward if that process is still running.
        /// </summary>
        private void picPrinterInformation_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // メモ編集中の場合は、先に記入欄外をクリックして編集を確定する
                this.pnlResultOrderBase.FixMemo();
                // The press is logged before the mode check, so the log records it even in that
                // mode.
                CCommonLog.opeLog.LogToMemory(CCommonLog.ID_OPERATION, "[ProOperation        ]" + "メインダイアログ : プリンター情報ボタン押下");

                //23-001_プリンター情報画面抑止機能(EZLAB)_v0.2 プリンター情報ボタンを表示しない：Start
                if (RunningMode.IsEZLabMode())
                    return;
                //23-001_プリンター情報画面抑止機能(EZLAB)_v0.2 プリンター情報ボタンを表示しない：End

                try
                {
                    // Reached only when the mode check did not return; restores the normal image
                    // on both controls.
                    picPrinterInformation.Image = bitmap_BTN_info_N;
                    picPrinterInformationR.Image = bitmap_BTN_info_N;
                }
                catch
                {
                }
                // With no printers the press has no further effect.
                if (this.m_opeScrnVal.opeScrnData.printer.Count > 0)
                {
                    //eレビュー 修正(I-ME-26118)_オペレーション表示画面より、Ver.5対応機の状態確認画面が起動しない：Start
                    CCommonLog.opeLog.LogToMemory(CCommonLog.ID_OPERATION, "[ProOperation        ]" + "プリンター情報ボタン押下 SelectPrinterNo = " + m_opeScrnVal.opeScrnData.selectedPrinter + " : AllPrinterCount = " + this.m_opeScrnVal.opeScrnData.printer.Count);

                    // selectedPrinter is used as a list index; a value equal to or above the
                    // printer count skips the launch entirely.
                    if (this.m_opeScrnVal.opeScrnData.printer.Count > this.m_opeScrnVal.opeScrnData.selectedPrinter)
                    {
                        try
                        {
                            // A new process is started when none is stored, or when the stored one
                            // has a nonzero Id and has exited. A stored process that is still
                            // running is reused instead.
                            if (this.m_opeScrnVal.opeScrnData.printer[this.m_opeScrnVal.opeScrnData.selectedPrinter].PrinterInfoProcess == null
                              || (this.m_opeScrnVal.opeScrnData.printer[this.m_opeScrnVal.opeScrnData.selectedPrinter].PrinterInfoProcess.Id != 0 &&
                                  this.m_opeScrnVal.opeScrnData.printer[this.m_opeScrnVal.opeScrnData.selectedPrinter].PrinterInfoProcess.HasExited))
                            {
                                CCommonLog.opeLog.LogToMemory(CCommonLog.ID_OPERATION, "[ProOperation        ]" + "picPrinterInformation_MouseUp() メンテアプリ起動 Start");
                                // The value returned by dispPrinterInfo is stored on the printer
                                // entry, so the next press finds it and reuses it while it runs.
                                this.m_opeScrnVal.opeScrnData.printer[this.m_opeScrnVal.opeScrnData.selectedPrinter].PrinterInfoProcess = this.dispPrinterInfo(this.m_opeScrnVal.opeScrnData.printer[this.m_opeScrnVal.opeScrnData.selectedPrinter]);
                                CCommonLog.opeLog.LogToMemory(CCommonLog.ID_OPERATION, "[ProOperation        ]" + "picPrinterInformation_MouseUp() メンテアプリ起動 End");
                            }
                            else
                            {
                                // For a running process, its main window is shown with command 1
                                // and then brought to the foreground.
                                ShowWindow(this.m_opeScrnVal.opeScrnData.printer[this.m_opeScrnVal.opeScrnData.selectedPrinter].PrinterInfoProcess.MainWindowHandle, 1);
                                SetForegroundWindow(this.m_opeScrnVal.opeScrnData.printer[this.m_opeScrnVal.opeScrnData.selectedPrinter].PrinterInfoProcess.MainWindowHandle);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Exceptions from the Process checks, the launch or the window calls
                            // are logged with their stack trace and flushed to file, not rethrown.
                            CCommonLog.opeLog.LogToMemory(CCommonLog.ID_ERROR, "[ProOperation        ]" + "picPrinterInformation_MouseUp() : " + ex.Message + " : " + ex.GetType().ToString());
                            CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
                            CCommonLog.opeLog.FileOut();
                        }
                    }
                    //eレビュー 修正(I-ME-26118)_オペレーション表示画面より、Ver.5対応機の状態確認画面が起動しない：End
                }
            }
        }
        #endregion

        #endregion
    }
}
