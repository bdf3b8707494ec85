/*
 * Handles the price-sheet print loop events for one order at a time and includes a helper that
 * writes a repeat count into the order's sort jobs. The confirmation-display event handler holds
 * back requests while a price-sheet screen is open. It then stores the request on the order,
 * creates or refreshes the order's entry in wholeData.PriceImageData, opens a media-copy or normal
 * confirmation display and arms a timer. The two close handlers take the operator's execute or
 * cancel choice, remove the order's display entry and start the next waiting display. On execute
 * they enqueue a print event carrying the repeat count; on cancel they remove the order's price
 * image entry and send cancel notices. wholeData and the screen-event list are shared through ref
 * parameters, and each handler reloads the order by ID through OrderDataAcc before changing it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.OperationScreen;
using ZENROTIX.Controller.ShortCut;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.DB;
using ZENROTIX.DB.manageOrder;

namespace ZENROTIX.Controller.ManageOrder
{
    public partial class WholeStateMachine
    {
        /// <summary>
        /// Receives the event as object and casts it to EventMessageConfirmationDisp, so any other
        /// event type throws here. The result is a PriceImageData entry for the order, an optional
        /// display start and a timer that always ends the call unless the event was parked.
        /// </summary>
        private void PRICESHEETPRINT_LOOP__EVENT_38E5(object inEvent, ref  tWholeData wholeData, ref List<object> screenEvent)
        {
            ZENROTIX.Controller.ManageQueue.EventMessageConfirmationDisp et38E5 = (ZENROTIX.Controller.ManageQueue.EventMessageConfirmationDisp)inEvent;
            //■リモートオーダー対応バグ修正 Mantis：1910
            string orderId = et38E5.Order_ID;
            // While a price-sheet screen is shown, the event is only parked in waitEVENT_38E5 and
            // the method returns. A later call takes parked events out one at a time, oldest
            // first.
            if (this.IsDispPriceSheetScreen)
            {
                waitEVENT_38E5.Add(et38E5);
                return;
            }
            // With parked events, the oldest parked event is handled instead of the incoming one.
            // Both are turned into XML strings, and the incoming event is queued only if its
            // string differs. Example: parked [A] and incoming B: A is handled; if B serialises
            // the same as A the queue ends empty and B is dropped, otherwise the queue becomes
            // [B].
            if (waitEVENT_38E5.Count > 0)
            {
                // Despite their names, these buffers are filled by XMLStruct2Mem and turned into
                // strings by XMLMem2String, so the comparison below is a full text comparison of
                // the two events.
                byte[] CreatePriceSheetEVENT38E5Hash, exitsPriceSheetEVENT38E5Hash;
                XmlAccess.XMLStruct2Mem<ZENROTIX.Controller.ManageQueue.EventMessageConfirmationDisp>(et38E5, out CreatePriceSheetEVENT38E5Hash);
                XmlAccess.XMLStruct2Mem<ZENROTIX.Controller.ManageQueue.EventMessageConfirmationDisp>(waitEVENT_38E5[0], out exitsPriceSheetEVENT38E5Hash);
                string CreatePriceSheetEVENT38E5 = XmlAccess.XMLMem2String(CreatePriceSheetEVENT38E5Hash);
                string exitsPriceSheetEVENT38E5 = XmlAccess.XMLMem2String(exitsPriceSheetEVENT38E5Hash);
                // From here on et38E5 may be the parked event rather than inEvent, so every later
                // read (order ID, flags, sort path) uses the parked one.
                et38E5 = waitEVENT_38E5[0];
                ////add by V470 for [Mantis : 1855] v4.71以前の機種でリモートオーダー、印画紙切り換え価格表テンデータ処理の動作不良
                waitEVENT_38E5.RemoveAt(0);
                // A distinct incoming event goes to the end of the queue, behind any other parked
                // events. It is not handled in this call.
                if (CreatePriceSheetEVENT38E5 != exitsPriceSheetEVENT38E5)
                {
                    waitEVENT_38E5.Add((ZENROTIX.Controller.ManageQueue.EventMessageConfirmationDisp)inEvent);
                }
            }
            // Read again because et38E5 may have been swapped for the parked event above, which
            // can belong to a different order.
            orderId = et38E5.Order_ID;
            //■リモートオーダー対応バグ修正 ここまで
            tOrderData orderData;
            OrderDataAcc.LoadOrderData(orderId, out orderData);

            // The order keeps a single stored confirmation event. Any earlier one is cleared and
            // the event now being handled is added, so the list holds exactly one item afterwards.
            if (0 < orderData.orderData.changePrinterManagement.tEventMessageConfirmationDisp.Count)
            {
                orderData.orderData.changePrinterManagement.tEventMessageConfirmationDisp.Clear();
            }
            orderData.orderData.changePrinterManagement.tEventMessageConfirmationDisp.Add(et38E5);

            this.m_OrderLog.LogToMemory(TalmevexLog2CSDef.LogLv.ALWAYS, string.Format("[PRICESHEET][{0}] RECV EvtMsg.EVENT_38E5    orderID : {1}", orderData.dispData.Order_No_Disp, orderId));

            // isMCopy comes from the event but is passed by ref to CheckConfirmationDisp below,
            // which can change which display path is taken.
            bool isMCopy = et38E5.IsMediaCopy;
            bool isSortBar = false;
            // Creates the list on first use so the loops and Add below never work on null.
            if (wholeData.PriceImageData == null)
            {
                wholeData.PriceImageData = new List<tWholeDataPriceImage>();
            }

            // For an output-media order in the plural-media-image group whose event carries a sort
            // XML path, BothOrderIDDelete is forced off. The order's existing price image entry is
            // then not removed first.
            if (orderData.orderData.OutMediaSw == ZENROTIX.Controller.Common.eOnOff.ON)
            {
                if (orderData.dispData.mediaGroup == ZENROTIX.Controller.Common.eOpeScreenOrderMediaGroup.ID_PLURAL_MEDIA_IMAGE)
                {
                    if (et38E5.SortXmlPath != null)
                    {
                        et38E5.BothOrderIDDelete = false;
                    }
                }
            }
            int delete = 0;
            // With the flag set, only the first entry for this order is removed (the loop breaks
            // at the first match). A fresh entry is then built by the append step below unless
            // another match remains.
            if (et38E5.BothOrderIDDelete == true)
            {
                for (delete = 0; delete < wholeData.PriceImageData.Count; delete++)
                {
                    if (orderId == wholeData.PriceImageData[delete].Order_ID)
                    {
                        //■リモートオーダー対応バグ修正 Mantis：1910
                        wholeData.PriceImageData.RemoveAt(delete);
                        break; //find have break; MT3
                    }
                }//for
            }//if (delete == true)

            bool isExistingPriceImageData = false;
            int PriceImageDataNo = 0;
            // Every entry for this order is refreshed through DataSet and PriceImageDataNo ends on
            // the last one refreshed. When the event has a sort XML path and a non-empty orderIDs
            // list, matching entries are skipped instead.
            for (int i = 0; i < wholeData.PriceImageData.Count; i++)
            {
                if (orderId == wholeData.PriceImageData[i].Order_ID)
                {
                    // A skipped match leaves isExistingPriceImageData false, so a sorted event
                    // with an order list always gets a new entry appended rather than reusing one.
                    if (et38E5.SortXmlPath != null &&
                        et38E5.orderIDs.Count > 0)
                    {
                        continue;
                    }
                    // DataSet takes the current isSortBar and returns the updated value, so the
                    // flag reflects the last entry filled.
                    isSortBar = DataSet(wholeData, et38E5, orderData, isSortBar, i);
                    PriceImageDataNo = i;
                    isExistingPriceImageData = true;
                }
            } //for

            // No entry was refreshed, so one is appended and filled. PriceImageDataNo is Count -
            // 1; with two entries already present the new one sits at index 2, and that index is
            // the one removed if the normal display cannot start.
            if (isExistingPriceImageData == false)
            {
                wholeData.PriceImageData.Add(new tWholeDataPriceImage());
                PriceImageDataNo = (wholeData.PriceImageData.Count - 1);
                wholeData.PriceImageData[PriceImageDataNo].Order_ID = orderId;
                isSortBar = DataSet(wholeData, et38E5, orderData, isSortBar, PriceImageDataNo);
            }

            // et38E8 is used only as the payload of the timer started at the end of this method.
            ZENROTIX.Controller.ManageQueue.EventMessagePriceSheet et38E8 = new EventMessagePriceSheet();
            et38E8 = new EventMessagePriceSheet();

            //■QA課問題対策　2012.07
            //■価格表出力中にオーダーレジュームをした場合にDispが開かない不具合対策
            if (this.CheckConfirmationDisp(ref wholeData, orderId, ref isMCopy, isSortBar) != null)
            {
                // Reached when CheckConfirmationDisp returns non-null for this order. Only then is
                // a display opened, and isMCopy may have been changed by that call.
                this.m_OrderLog.LogToMemory(TalmevexLog2CSDef.LogLv.ALWAYS, string.Format("[PRICESHEET][{0}]CheckConfirmationDisp() != null", orderData.orderData.Order_No_Disp));

                //過去ジョブの取り忘れを防ぐために画像を取り出す表示が出ているか確認 2012/10/15 
                int dispdata = (wholeData.PriceDispData.Count - 1);
                // dispdata is the index of the newest PriceDispData entry (Count - 1, e.g. 2 for
                // three entries). That entry is flagged as displayed and showing before either
                // display is started.
                wholeData.PriceDispData[dispdata].IsDisplay = true;
                wholeData.PriceDispData[dispdata].IsShowing = true;

                // The media-copy display is started directly. The normal display goes through
                // ReadyToConfirmationDisp, whose result decides the cleanup below.
                if (isMCopy)
                {
                    this.m_OrderLog.LogToMemory(TalmevexLog2CSDef.LogLv.ALWAYS, string.Format("[PRICESHEET][{0}] WaitDisp ( MediaCopy ) ", orderData.orderData.Order_No_Disp));
                    StartConfirmationMCopyDisp(orderId, ref wholeData, ref screenEvent);
                }
                else
                {
                    bool ret = ReadyToConfirmationDisp(orderId, ref orderData, ref wholeData, ref screenEvent);
                    // When the normal display does not start, the price image entry built or
                    // refreshed above is removed. The newest display entry is removed too, but
                    // only if it belongs to this order.
                    if (ret == false)
                    {
                        wholeData.PriceImageData.RemoveAt(PriceImageDataNo);
                        this.m_OrderLog.LogToMemory(TalmevexLog2CSDef.LogLv.ALWAYS, string.Format("[PRICESHEET][{0}] StartConfirmationDisp() == false   Auto Start Disp??", orderData.orderData.Order_No_Disp));
                        if (wholeData.PriceDispData.Count > 0)
                        {
                            if (wholeData.PriceDispData[dispdata].Order_ID == orderId)
                            {
                                wholeData.PriceDispData.RemoveAt(dispdata);
                            }
                        }
                    }
                }//if (MCopy)
            }

            // Whatever the display outcome, a timer is started carrying an EVENT_3B16 message. The
            // same timer and message are used by both cancel paths further down.
            et38E8.MessageID = EvtMsg.EVENT_3B16;
            this.m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_PRICESHEET_ORDER, 1 * 1000, et38E8);

            this.m_OrderLog.LogToMemory (TalmevexLog2CSDef.LogLv.ALWAYS,string.Format("[PRICESHEET][{0}] CheckConfirmationDisp() == null", orderData.orderData.Order_No_Disp));

        }//void PRICESHEETPRINT_LOOP__EVENT_38E5(object inEvent, ref  tWholeData wholeData, ref List<object> screenEvent)

        /// <summary>
        /// Casts the event to EventMessageCloseDispMCopy and acts on the operator's choice. Execute
        /// starts printing with the returned repeat count, cancel tears down the order's price
        /// sheet, and FAD orders get their dispenser info updated afterwards.
        /// </summary>
        private void PRICESHEETPRINT_LOOP__EVENT_38E7(object inEvent, ref  tWholeData wholeData, ref List<object> screenEvent)
        {
            this.m_OrderLog.LogToMemory(TalmevexLog2CSDef.LogLv.ALWAYS, string.Format("[PRICESHEET] RECV EvtMsg.EVENT_38E7 ( Media Copy Disp Close )"));
            ZENROTIX.Controller.ManageQueue.EventMessagePriceSheet et38E8 = new EventMessagePriceSheet();

            ZENROTIX.Controller.ManageQueue.EventMessageCloseDispMCopy ey38E7 = (ZENROTIX.Controller.ManageQueue.EventMessageCloseDispMCopy)inEvent;
            string orderId = ey38E7.Order_ID;
            tOrderData orderData;
            OrderDataAcc.LoadOrderData(orderId, out orderData);

            // The order's display entry is deleted both before and after the waiting-display
            // check, bracketing the start of the next display.
            this.DeleteConfirmationDisp(ref wholeData, orderId);

            ////Mantis1738 メディア面と用紙面が入れ替わる不具合
            ////v4.50　最初の印刷待ち画面表示は、メディア確認表示側が先
            bool isMCopyWaitOrder = false;
            // WaitConfirmationDisp reports whether a display is waiting and sets isMCopyWaitOrder
            // by ref, which picks the media-copy display or the normal one.
            if (this.WaitConfirmationDisp(wholeData, ref isMCopyWaitOrder, orderId) == true)
            {
                if (isMCopyWaitOrder)
                {
                    this.StartConfirmationMCopyDisp(orderId, ref wholeData, ref screenEvent);
                }
                else
                {
                    this.ReadyToConfirmationDisp(orderId, ref orderData, ref wholeData, ref screenEvent);
                }
            }
            this.DeleteConfirmationDisp(ref wholeData, orderId);

            // Execute path: a heat-up event is queued first, then the order's price-sheet switch
            // is set on. A print event is built with the returned repeat count and price setting
            // and with AutoSW off.
            if (ey38E7.execOrCancel == ZENROTIX.Controller.ManageQueue.eExecCancel.EXCECUTE)
            {
                ZENROTIX.Controller.ManageQueue.EventMessageFASHeatupPrinter et1180 = new EventMessageFASHeatupPrinter(orderId);
                m_Queue.EnqueueEvent(et1180);

                orderData.orderData.OutPriceSheetSw = ZENROTIX.Controller.Common.eOnOff.ON;

                et38E8.MessageID = ZENROTIX.Controller.ManageQueue.EvtMsg.EVENT_38EF;
                et38E8.Order_ID = orderId;
                et38E8.PrintRept = ey38E7.PrintRept;
                et38E8.priceSetting = ey38E7.priceSetting;
                et38E8.AutoSW = eAutoOnOffSW.Off;
                // Only a nonzero repeat count changes the state to PRICESHEETPRINT_STOP and queues
                // the print event. A count of 0 is only logged, and nothing is printed.
                if (et38E8.PrintRept != 0)
                {
                    changeStateW(3, 16, eWholeState.PRICESHEETPRINT_STOP);
                    m_Queue.EnqueueEvent (et38E8);
                    this.m_OrderLog.LogToMemory(TalmevexLog2CSDef.LogLv.ALWAYS, string.Format("[PRICESHEET] EvtMsg.EVENT_38E7(MediaCopy Disp) : eExecCancel.EXCECUTE　orderID : {0}", et38E8.Order_ID));
                }
                else
                {
                    this.m_OrderLog.LogToMemory(TalmevexLog2CSDef.LogLv.ALWAYS, string.Format("[PRICESHEET] EvtMsg.EVENT_38E7(MediaCopy Disp) : PrintRept == 0　orderID : {0}", et38E8.Order_ID));
                }
                // ■2013/6/13
                // EZSMオペレーション系イベント作成
                if (RunningMode.IsEZSMMode())
                {
                    // In EZSM mode the order's print channel settings are loaded and passed,
                    // together with the order, to build the EZSM price-sheet data.
                    ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings  PrintChSetting = new PrintCH_Settings();
                    m_manageOrderData.selectPrintCH_SettingsToStruct(orderId, ref PrintChSetting);
                    MainControl.ProcMakeOrderEZSM_Data_PriceSheet(orderData, PrintChSetting);
                }
                // ■ここまで

                //■リモートオーダー対応 Mantis：1461（テンデータ処理 No.897 テンプレート選択をして、レセプト用紙（上）で出力した際に、通知が行われない）
                CallNoticeReceiptResult(orderId, ey38E7.priceSetting, true, orderData.orderData.Order_No_Disp);
            }//if (ey38E7.execOrCancel == ZENROTIX.Controller.ManageQueue.eExecCancel.EXCECUTE)
            else
            {
                // Cancel path: the order bar is removed and OutPriceSheetSw becomes
                // FORCIBLY_DELETED. The normal-display cancel path checks for this value to mark
                // an order as cancelled.
                OrderBarDelete(ey38E7.Order_ID, ref screenEvent);
                orderData.orderData.OutPriceSheetSw = ZENROTIX.Controller.Common.eOnOff.FORCIBLY_DELETED;

                // Removes this order's entries from the shared PriceImageData list.
                for (int i = 0; i < wholeData.PriceImageData.Count; i++)
                {
                    if (ey38E7.Order_ID == wholeData.PriceImageData[i].Order_ID)
                    {
                        wholeData.PriceImageData.RemoveAt(i);
                    }
                }
                //TSS対応　メッセージキャンセル イベントを通知
                ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings PrintChSetting = new PrintCH_Settings();
                m_manageOrderData.selectPrintCH_SettingsToStruct(orderId, ref PrintChSetting);
                // The cancel notice uses the price system of the first price-sheet print setting,
                // cast to ePriceSetting. With no such setting, no notice is sent.
                if (PrintChSetting.m_VPricingSheetPrintSetting.Count > 0)
                {
                    //レセプトプリンタ動作（上下）
                    CallNoticeReceiptResult(orderId, (ePriceSetting)PrintChSetting.m_VPricingSheetPrintSetting[0].m_FPriceSystem, false, orderData.orderData.Order_No_Disp);
                }
                //■オーダーバーに戻さないためにEVENT_15118(ContinuePrint)発行　20130711 インド向けの処理　v4.20
                ZENROTIX.Controller.ManageQueue.EventMessagePriceSheet contimet38 = new EventMessagePriceSheet();
                // Same timer and EVENT_3B16 message as the confirmation handler, armed again after
                // a cancel.
                contimet38.MessageID = EvtMsg.EVENT_3B16;
                m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_PRICESHEET_ORDER, 1 * 1000, contimet38);
                //■ここまで
                this.m_OrderLog.LogToMemory(TalmevexLog2CSDef.LogLv.ALWAYS, string.Format("[PRICESHEET] EvtMsg.EVENT_38E7(MediaCopy Disp) : eExecCancel.CANCEL　orderID : {0}", et38E8.Order_ID));
            }//if (ey38E7.execOrCancel == ZENROTIX.Controller.ManageQueue.eExecCancel.EXECUTE)

            // For FAD orders the dispenser is marked as having its price-sheet count. On execute
            // the repeat count is stored and copied into the price-sheet sort job. The first
            // stored copy-result event is forwarded and the list is then cleared, so it is sent
            // only once.
            if (orderData.orderData.IsFAD)
            {
                orderData.orderData.DispenserInfo.IsGetPriceSheetNum = true;
                if (ey38E7.execOrCancel == ZENROTIX.Controller.ManageQueue.eExecCancel.EXCECUTE)
                {
                    orderData.orderData.DispenserInfo.PriceSheetNum = ey38E7.PrintRept;
                    this.UpdatePriceSheetNum(ey38E7.PrintRept, orderData);
                }

                if (0 < orderData.orderData.DispenserInfo.tEventMessageCopyResult.Count)
                {
                    // Dispenserへの通知
                    this.m_Queue.EnqueueEvent(orderData.orderData.DispenserInfo.tEventMessageCopyResult[0]);
                    orderData.orderData.DispenserInfo.tEventMessageCopyResult.Clear();
                }
            }

        }//void PRICESHEETPRINT_LOOP__EVENT_38E7(object inEvent, ref  tWholeData wholeData,  ref List<object> screenEvent)

        /// <summary>
        /// Casts the event to EventMessageCloseDisp and acts on the operator's choice. It first
        /// checks whether all stop is set with no order running, then stores the close event on the
        /// order, starts the next waiting display and runs the execute or cancel path, each inside
        /// its own try block.
        /// </summary>
        private void PRICESHEETPRINT_LOOP__EVENT_38E8(object inEvent, ref  tWholeData wholeData, ref List<object> screenEvent)
        {
            this.m_OrderLog.LogToMemory(TalmevexLog2CSDef.LogLv.ALWAYS, string.Format("[PRICESHEET] RECV EvtMsg.EVENT_38E8 ( Nomal Disp Close )"));
            ZENROTIX.Controller.ManageQueue.EventMessagePriceSheet et38E8 = new EventMessagePriceSheet();

            ZENROTIX.Controller.ManageQueue.EventMessageCloseDisp ey38E8 = (ZENROTIX.Controller.ManageQueue.EventMessageCloseDisp)inEvent;
            // Runs only when all stop is set and the list of orders in process is empty; otherwise
            // the attention handling is skipped entirely.
            if (this.m_opeScrnVal.AllStop == true && this.m_opeScrnVal.opeScrnData.orderInProcess.Count == 0)
            {
                // The head-key check runs only when CRegAcc.IsActivate() is false, and a nonzero
                // result leads to the 15001 attention. Otherwise the 10011 path below is taken.
                if (!ZENROTIX.Controller.Common.CRegAcc.IsActivate() && talmevexCore2_CheckHeadKey(0, PRICESHEET_TRY_TIMEOUT, 7) != 0)
                {
                    //Notebookでメンテナンス作業ができないために対策処置 2013/08/20
                    //Mantis：1817
                    //10011：アテンション情報
                    //ErrorNo:15001 HeadError　途中終了
                    //ヘッドエラーの場合、1回目の15001エラーは閉じられない。システム終了しても15001エラー表示が残る。再度システム起動させないと画面に表示しない。
                    //その為、ヘッドエラーの場合、1回だけ15001エラー表示し、その場合はループを回さない様に下記処理を追加。
                    //スレット処理の為、以下flagを用いて、表示制御していたが、判定前に割り込みが入り、sendstateが交互に繰り返し実行されていた。
                    //手動操作以外はいかなるヘッドエラーも無条件にシステム終了させる設計との事だった為、15001エラー部分を直接display、メッセージ待ちとする。16:20
                    if (!ZENROTIX.Controller.Common.commonGlobal.ErrAttn15001SemaphoreDispFlg)
                    {
                        // The flag is set before WaitOne and cleared after it, so other calls
                        // arriving while this thread is blocked see it set and do not show 15001
                        // again.
                        CtrlCommon.DispErrorAttention(15001, 1);

                        ZENROTIX.Controller.Common.commonGlobal.ErrAttn15001SemaphoreDispFlg = true;
                        // WaitOne blocks this handler until the semaphore is released elsewhere.
                        // The rest of the close handling waits until then.
                        Common.commonGlobal.ErrAttn15001Semaphore.WaitOne();
                        ZENROTIX.Controller.Common.commonGlobal.ErrAttn15001SemaphoreDispFlg = false;
                    }
                }
                else
                {
                    if (!CShortCutCtrl.IsShortCutRunning)
                    {
                        // The 10011 attention is skipped while a shortcut is running, but the
                        // EVENT_3B12 message below is queued either way.
                        CtrlCommon.DispErrorAttention(10011, 0);
                    }

                    ZENROTIX.Controller.ManageQueue.EventMessage et99 = new ZENROTIX.Controller.ManageQueue.EventMessage();
                    et99.MessageID = EvtMsg.EVENT_3B12;
                    m_Queue.EnqueueEvent(et99);
                }
            } //if all stop and no have order

            // All steps after the attention handling run for this order ID, whether or not that
            // handling ran.
            string orderId = ey38E8.Order_ID;

            this.DeleteConfirmationDisp(ref wholeData, orderId);

            tOrderData orderData;
            OrderDataAcc.LoadOrderData(orderId, out orderData);

            // Both stored lists are cleared so the order keeps only this close event. A stored
            // confirmation event from the confirmation handler is dropped here.
            if (0 < orderData.orderData.changePrinterManagement.tEventMessageConfirmationDisp.Count)
            {
                orderData.orderData.changePrinterManagement.tEventMessageConfirmationDisp.Clear();
            }
            if (0 < orderData.orderData.changePrinterManagement.tEventMessageCloseDisp.Count)
            {
                orderData.orderData.changePrinterManagement.tEventMessageCloseDisp.Clear();
            }
            orderData.orderData.changePrinterManagement.tEventMessageCloseDisp.Add(ey38E8);

            bool isMCopyWaitOrder = false;
            // As in the media-copy close handler, WaitConfirmationDisp chooses which display
            // starts next through isMCopyWaitOrder.
            if (this.WaitConfirmationDisp(wholeData, ref isMCopyWaitOrder, orderId) == true)
            {
                if (isMCopyWaitOrder)
                {
                    this.StartConfirmationMCopyDisp(orderId, ref wholeData, ref screenEvent);
                }
                else
                {
                    this.ReadyToConfirmationDisp(orderId, ref orderData, ref wholeData, ref screenEvent);
                }
                
            }

            // Execute path. Any exception is logged with its stack trace and swallowed, so steps
            // already done, such as the state change, stay in place.
            if (ey38E8.execOrCancel == ZENROTIX.Controller.ManageQueue.eExecCancel.EXCECUTE)
            {
                try
                {
                    changeStateW(3, 16, eWholeState.PRICESHEETPRINT_STOP);

                    // Makes sure PricePrint[0] exists before the price setting is written into it.
                    if (orderData.PricePrint.Count == 0)
                    {
                        orderData.PricePrint.Add(new tOrderDataPricePrint());
                    }
                    orderData.PricePrint[0].PriceSetting = ey38E8.priceSetting;
                    this.m_OrderLog.LogToMemory(TalmevexLog2CSDef.LogLv.ALWAYS, string.Format("[PRICESHEET][{0}]  Get PriceSetting : {1}　orderID : {2}", orderData.orderData.Order_No_Disp, orderData.PricePrint[0].PriceSetting, orderId));

                    // The loop picks the first entry for this order that is not yet executed, then
                    // marks it IsExecute so a later close does not pick it again. If none is
                    // found, index stays 0 and isfind stays false.
                    int index = 0;
                    bool isfind = false;
                    orderData.IsCancel = false;

                    for (int i = 0; i < wholeData.PriceImageData.Count; i++)
                    {
                        if (wholeData.PriceImageData[i].Order_ID == orderId)
                        {
                            if (!wholeData.PriceImageData[i].IsExecute)
                            {
                                index = i;
                                isfind = true;
                                // Plural print types store the price setting and repeat count on
                                // PricePrint[0]. SINGLE_MEDIA instead sets up the PRINT display
                                // counter from 0 up to the repeat count and turns the price-sheet
                                // switch on.
                                if (wholeData.PriceImageData[i].PrintType == ePrintType.PLURAL_LABELINDEX ||
                                    wholeData.PriceImageData[i].PrintType == ePrintType.PLURAL_MEDIA ||
                                    wholeData.PriceImageData[i].PrintType == ePrintType.PRINT_PLURAL_LABELINDEX ||
                                    wholeData.PriceImageData[i].PrintType == ePrintType.PRINT_PLURAL_MEDIA)
                                {
                                    orderData.PricePrint[0].PriceSetting = ey38E8.priceSetting;
                                    orderData.PricePrint[0].PrintRept = ey38E8.PrintRept;
                                }
                                else if (wholeData.PriceImageData[i].PrintType == ePrintType.SINGLE_MEDIA)
                                {
                                    orderData.dispData.PRINT.dispFlag = true;
                                    // The unsigned repeat count is cast to int for the display
                                    // maximum; e.g. 3 copies give maxValue 3 with value 0.
                                    orderData.dispData.PRINT.maxValue = (int)ey38E8.PrintRept;
                                    orderData.dispData.PRINT.value = 0;
                                    orderData.orderData.OutPriceSheetSw = ZENROTIX.Controller.Common.eOnOff.ON;
                                }
                                wholeData.PriceImageData[i].IsExecute = true;
                                break;
                            }
                        }
                    }//for

                    //find target order need exit
                    //XML Output -> Alt disp
                    if (orderData.orderData.priority == eWholeDataPriority.NORMAL)
                    {
                        // A NORMAL order keeps NORMAL priority on the chosen entry, and every
                        // other order priority becomes REMOTE_AND_ALT.
                        wholeData.PriceImageData[index].priority = eWholeDataPriority.NORMAL;
                    }
                    else
                    {
                        wholeData.PriceImageData[index].priority = eWholeDataPriority.REMOTE_AND_ALT;
                    }

                    // Three paths by print type: plural types with IsMedia create a sub-order,
                    // other non-single types update the display only if an entry was found, and
                    // SINGLE_MEDIA goes to the final branch.
                    if (wholeData.PriceImageData[index].PrintType != ePrintType.SINGLE_MEDIA)
                    {
                        if (wholeData.PriceImageData[index].PrintType == ePrintType.PLURAL_LABELINDEX ||
                            wholeData.PriceImageData[index].PrintType == ePrintType.PLURAL_MEDIA ||
                            wholeData.PriceImageData[index].PrintType == ePrintType.PRINT_PLURAL_LABELINDEX ||
                            wholeData.PriceImageData[index].PrintType == ePrintType.PRINT_PLURAL_MEDIA)
                        {
                            if (wholeData.PriceImageData[index].IsMedia)
                            {
                                // A sub-order is created under a new ID. Its priority comes from
                                // GetOrderDataPriority4PluralMedia and its order bar is shown with
                                // PLURAL_MEDIA kind and the repeat count. Its ID is appended to
                                // the parent's SubOrder_ID list and stored on the entry.
                                ZENROTIX.Controller.Common.eOrderKind orderKindSave = eOrderKind.PLURAL_MEDIA;
                                //■リモートオーダー対応バグ修正 Mantis：1910
                                string targetOrderIDSave = GetNewOrderID();

                                wholeData.PriceImageData[index].priority = this.GetOrderDataPriority4PluralMedia(ref wholeData, index);
                                ZENROTIX.Controller.Common.eOpeScreenOrderPriority dispPrioritySave = GetDispDataPriority(wholeData.PriceImageData[index].priority);
                                this.OrderBarDisp(targetOrderIDSave, ref wholeData, index, ref screenEvent, orderKindSave, (int)ey38E8.PrintRept, string.Empty, dispPrioritySave);
                                //0x0001のところでChainOrderリストに書き込んでいても同一オーダーしか見ていないので、
                                //Dispなどオーダー追加するたびにリストを都度更新する
                                //一度Dispがあがってるところからはサブオーダーが作られる前に消されることなどがあるので
                                //dispData.SubOrder_IDにはDispのたびにバッファのIDが追加される
                                orderData.dispData.SubOrder_ID.Add(targetOrderIDSave);
                                
                                wholeData.PriceImageData[index].SubOrder_ID = targetOrderIDSave;
                                //■故障解析用バグ出し用
                                this.m_OrderLog.LogToMemory(TalmevexLog2CSDef.LogLv.ALWAYS, string.Format("[PRICESHEET][{0}] Order_ID : {1}  SubOrder_ID : {2}", orderData.orderData.Order_No_Disp, orderId, targetOrderIDSave));
                                // The sub-order's data is loaded by its new ID so the FAD flag and
                                // price-sheet count can be copied from the parent.
                                tOrderData PlurialImageOrderData = new tOrderData();

                                OrderDataAcc.LoadOrderData(targetOrderIDSave, out PlurialImageOrderData);
                                //FAD対応
                                if (orderData.orderData.IsFAD)
                                {
                                    PlurialImageOrderData.orderData.IsFAD = orderData.orderData.IsFAD;
                                    PlurialImageOrderData.orderData.DispenserInfo.PriceSheetNum = ey38E8.PrintRept;
                                }

                                // The parent's print channel settings are serialised and inserted
                                // into tbl_print_ch_settings under the sub-order ID, so the
                                // sub-order prints with the same channel settings.
                                ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings PrintChSettingTemp = new PrintCH_Settings();
                                byte[] CreatePrintCH_SettingHash;
                                m_manageOrderData.selectPrintCH_SettingsToStruct(orderId, ref PrintChSettingTemp);
                                XmlAccess.XMLStruct2Mem<ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings>(PrintChSettingTemp, out CreatePrintCH_SettingHash);
                                //10/14 追加
                                this.m_manageOrderData.InsertCommandOrderData("tbl_print_ch_settings",
                                                                              targetOrderIDSave,
                                                                              string.Empty,
                                                                              string.Empty,
                                                                              CreatePrintCH_SettingHash);
                            }
                        }
                        else
                        {
                            // Without a found entry, index 0 could point at another order, so the
                            // display update and price-sheet switch are applied only when isfind
                            // is true.
                            if (isfind)
                            {
                                UpDateDisp(ref orderData, (int)wholeData.PriceImageData[index].PrintNum, ref screenEvent, 0, 0, 0, (int)ey38E8.PrintRept);
                                orderData.orderData.OutPriceSheetSw = ZENROTIX.Controller.Common.eOnOff.ON;
                                disp_0x0010_WholeStateMachine(orderData, ref screenEvent, true);
                            }
                        }
                    }
                    else
                    {
                        // pagePrice is the entry's PrintNum as int. For SINGLE_MEDIA the else-if
                        // condition holds, so UpDateDisp gets the repeat count in both its fourth
                        // and last arguments; e.g. 3 copies pass 3 and 3.
                        int pagePrice = (int)wholeData.PriceImageData[index].PrintNum;
                        if (wholeData.PriceImageData[index].PrintType != ePrintType.SINGLE_MEDIA)
                        {
                            orderData.dispData.PRINT.dispFlag = true;
                            UpDateDisp(ref orderData, pagePrice, ref screenEvent, 0, 2, 0, (int)ey38E8.PrintRept);
                            orderData.orderData.OutPriceSheetSw = ZENROTIX.Controller.Common.eOnOff.ON;
                        }
                        else if (wholeData.PriceImageData[index].PrintType != ePrintType.SINGLE_LABELINDEX)
                        {
                            UpDateDisp(ref orderData, pagePrice, ref screenEvent, 0, (int)ey38E8.PrintRept, 0, (int)ey38E8.PrintRept);
                            orderData.orderData.OutPriceSheetSw = ZENROTIX.Controller.Common.eOnOff.ON;
                        }
                        disp_0x0010_WholeStateMachine(orderData, ref screenEvent, true);
                    }

                    // Execute sends EVENT_2FDE with IsCancel false, since it was reset above. The
                    // cancel path sends the same event, possibly with true.
                    ZENROTIX.Controller.ManageQueue.EventMessagePriceCancel evPriceCancel = new EventMessagePriceCancel();
                    evPriceCancel.MessageID = EvtMsg.EVENT_2FDE;
                    evPriceCancel.OrderID = orderId;
                    evPriceCancel.IsCancel = orderData.IsCancel;

                    m_Queue.EnqueueEvent(evPriceCancel);
                    this.m_OrderLog.LogToMemory(TalmevexLog2CSDef.LogLv.ALWAYS, string.Format("[PRICESHEET][{0}]EvtMsg.EVENT_38E8(Disp) : eExecCancel.EXCECUTE　orderID : {1}", orderData.orderData.Order_No_Disp, orderId));

                    // Unlike the media-copy close handler, this print event is sent with AutoSW on
                    // and with no check for a zero repeat count.
                    et38E8.MessageID = ZENROTIX.Controller.ManageQueue.EvtMsg.EVENT_38EF;
                    et38E8.Order_ID = orderId;
                    et38E8.PrintRept = ey38E8.PrintRept;
                    et38E8.priceSetting = ey38E8.priceSetting;
                    et38E8.AutoSW = eAutoOnOffSW.On;
                    m_Queue.EnqueueEvent(et38E8);
                    this.m_OrderLog.LogToMemory(TalmevexLog2CSDef.LogLv.ALWAYS, string.Format("[PRICESHEET] EvtMsg.EVENT_38E8(Disp)    eExecCancel.EXCECUTE　orderID : {0}", et38E8.Order_ID));

                    // The receipt notice goes to plural-media-image orders only when the entry has
                    // a media sort path. Other orders get it only when media output is on.
                    if (orderData.dispData.mediaGroup == ZENROTIX.Controller.Common.eOpeScreenOrderMediaGroup.ID_PLURAL_MEDIA_IMAGE)
                    {
                        if (wholeData.PriceImageData[index].MediaSortPath != null)
                        {
                            //■リモートオーダー対応 Mantis：1461（テンデータ処理 No.897 テンプレート選択をして、レセプト用紙（上）で出力した際に、通知が行われない）
                            CallNoticeReceiptResult(orderId, ey38E8.priceSetting, true, orderData.orderData.Order_No_Disp);
                        }
                    }
                    else
                    {
                        if (orderData.orderData.OutMediaSw == eOnOff.ON)
                        {
                            //■リモートオーダー対応 Mantis：1461（テンデータ処理 No.897 テンプレート選択をして、レセプト用紙（上）で出力した際に、通知が行われない）
                            CallNoticeReceiptResult(orderId, ey38E8.priceSetting, true, orderData.orderData.Order_No_Disp);
                        }
                    }
                }
                catch (Exception e)
                {
                    this.m_OrderLog.LogToMemory(TalmevexLog2CSDef.LogLv.ERROR, string.Format("[PRICESHEET]PRICESHEETPRINT_LOOP__EVENT_38E8()_1 Exception " + e.Message));
                    CCommonLog.putLogStackTrace(this.m_OrderLog, e.StackTrace);
                }
            } //if (ey38E8.execOrCancel == ZENROTIX.Controller.ManageQueue.eExecCancel.EXCECUTE)
            else
            {
                // Cancel path, also guarded: an exception is logged and swallowed after whatever
                // steps already ran.
                try
                {
                    // ■キャンセル時に価格表SortJobInfos削除 2011.02.24 追加
                    if (orderData.orderData.IsFAD)
                    {
                        // Every PRICESHEET_PRINT sort job is removed. iSort-- after RemoveAt
                        // rechecks the item shifted into the freed slot; e.g. [P, P, X] ends as
                        // [X].
                        for (int iSort = 0; iSort < orderData.orderData.SortJobInfos.Count; iSort++)
                        {
                            if (ePrintStyle.PRICESHEET_PRINT == orderData.orderData.SortJobInfos[iSort].ePrintStyle)
                            {
                                orderData.orderData.SortJobInfos.RemoveAt(iSort);
                                iSort--;
                            }
                        }
                    }
                    // ■EVENT_15078発行
                    ZENROTIX.Controller.ManageQueue.eOrderChangeStatus orderStatus = this.m_OpeScreen.GetOrderChangeStatus(orderData.dispData);
                    // The order's change status is taken from the operation screen for its display
                    // data and queued as a status event.
                    ZENROTIX.Controller.ManageQueue.EventMessageOrderChangeStatus evOrderChange = new EventMessageOrderChangeStatus(orderId, orderStatus, orderData.dispData);
                    m_Queue.EnqueueEvent(evOrderChange);

                    // A price-sheet switch of FORCIBLY_DELETED, set by the media-copy cancel path,
                    // turns into IsCancel true, and the switch is reset to OFF before EVENT_2FDE
                    // reports it.
                    if (orderData.orderData.OutPriceSheetSw == ZENROTIX.Controller.Common.eOnOff.FORCIBLY_DELETED)
                    {
                        orderData.IsCancel = true;
                        orderData.orderData.OutPriceSheetSw = eOnOff.OFF;
                        this.m_OrderLog.LogToMemory(TalmevexLog2CSDef.LogLv.ALWAYS, string.Format("[PRICESHEET][{0}] OutPriceSheetSw = {1},  Order_ID = {2}", orderData.orderData.Order_No_Disp, orderData.orderData.OutPriceSheetSw, orderData.orderData.Order_ID));
                    }

                    ZENROTIX.Controller.ManageQueue.EventMessagePriceCancel evPriceCancel = new EventMessagePriceCancel();
                    evPriceCancel.MessageID = EvtMsg.EVENT_2FDE;
                    evPriceCancel.OrderID = orderId;
                    evPriceCancel.IsCancel = orderData.IsCancel;

                    m_Queue.EnqueueEvent(evPriceCancel);

                    int index = 0;

                    // Handles only the first entry of this order that is not yet executed, then
                    // breaks. index records it for the notice and removal below.
                    for (int i = 0; i < wholeData.PriceImageData.Count; i++)
                    {
                        if (wholeData.PriceImageData[i].Order_ID == orderId)
                        {
                            if (!wholeData.PriceImageData[i].IsExecute)
                            {

                                // EVENT_2FDD is sent for single print types and for any entry of a
                                // plural-media-image order.
                                if (wholeData.PriceImageData[i].PrintType == ePrintType.SINGLE_MEDIA ||
                                    wholeData.PriceImageData[i].PrintType == ePrintType.PRINT_SINGLE_LABELINDEX ||
                                    wholeData.PriceImageData[i].PrintType == ePrintType.PRINT_SINGLE_MEDIA ||
                                    orderData.dispData.mediaGroup == ZENROTIX.Controller.Common.eOpeScreenOrderMediaGroup.ID_PLURAL_MEDIA_IMAGE ||
                                    wholeData.PriceImageData[i].PrintType == ePrintType.SINGLE_LABELINDEX)
                                {
                                    ZENROTIX.Controller.ManageQueue.EventMessageOrderID ey12517 = new EventMessageOrderID();
                                    ey12517.MessageID = EvtMsg.EVENT_2FDD;
                                    ey12517.Order_ID = orderId;
                                    m_Queue.EnqueueEvent(ey12517);
                                }

                                if (orderData.dispData.mediaGroup == ZENROTIX.Controller.Common.eOpeScreenOrderMediaGroup.ID_PRINT_MEDIA_IMAGE)
                                {
                                    if (wholeData.PriceImageData[i].PrintType == ePrintType.PRINT_SINGLE_LABELINDEX ||
                                        wholeData.PriceImageData[i].PrintType == ePrintType.SINGLE_LABELINDEX)
                                    {
                                        // For print-media-image orders with a label-index type, a
                                        // complete-print event is queued with a one-element
                                        // OutInfo array.
                                        ZENROTIX.Controller.ManageQueue.EventMessageCompletePrint ey35D7 = new EventMessageCompletePrint();
                                        ey35D7.MessageID = EvtMsg.EVENT_3AD7;
                                        ey35D7.Order_ID = orderId;
                                        ey35D7.Order_No_Disp = orderData.orderData.Order_No_Disp;
                                        ey35D7.OutInfo = new T_OUTINFO[1];
                                        //COMPLETE of print.
                                        m_Queue.EnqueueEvent(ey35D7);
                                    }
                                }

                                if (wholeData.PriceImageData[i].PrintType == ePrintType.PLURAL_LABELINDEX ||
                                    wholeData.PriceImageData[i].PrintType == ePrintType.PLURAL_MEDIA ||
                                    wholeData.PriceImageData[i].PrintType == ePrintType.PRINT_PLURAL_LABELINDEX ||
                                    wholeData.PriceImageData[i].PrintType == ePrintType.PRINT_PLURAL_MEDIA)
                                {
                                    //価格表だけの注文の場合、後続の出力が出来ない為条件追加　20131016
                                    //■EZLabとEZMediaの二枚刷りの場合にデータベースに更新保存されていない。 　Mantis0002851
                                    if (wholeData.PriceImageData[i].IsMedia && RunningMode.IsEZLabMode() && 0 < CCommonConfigXml.configXml.m_VEZLab_Settings.Count
                                           && CCommonConfigXml.configXml.m_VEZLab_Settings[0].m_FEZLab_Output_Setting.m_FbSaveImgInCtl == 0)
                                    {
                                        // Each order listed on the entry is marked COMPLETION for
                                        // its price-sheet-only end mark. Its deletion is queued
                                        // only when this order's media table end mark is
                                        // COMPLETION.
                                        for (int j = 0; j < wholeData.PriceImageData[i].orderIDs.Count; ++j)
                                        {
                                            string orderIDTemp = wholeData.PriceImageData[i].orderIDs[j];
                                            tOrderData olderDataTemp;
                                            OrderDataAcc.LoadOrderData(orderIDTemp, out olderDataTemp);
                                            olderDataTemp.PriceSheetOnlyEndMark = eEndMark.COMPLETION;
                                            if (orderData.mediaTblEndMark == eEndMark.COMPLETION)
                                            {
                                                //オーダーデータ削除
                                                COrderProcDeleteOrderDB order = new COrderProcDeleteOrderDB();
                                                order.Order_ID = orderIDTemp;
                                                m_orderSubThread.EnqueueEvent(order, true);
                                            }
                                        }
                                    }
                                }

                                // Set only for a matching entry that is not yet executed;
                                // otherwise index stays 0.
                                index = i;

                                this.m_OrderLog.LogToMemory(TalmevexLog2CSDef.LogLv.ALWAYS, string.Format("[PRICESHEET] EvtMsg.EVENT_38E8(Disp)  Delete　orderID : {0}", orderId));
                                break; //find have break;
                            }

                        }

                    }//for

                    //TSS対応　レセプトプリント取り消し
                    ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings PrintChSetting = new PrintCH_Settings();
                    m_manageOrderData.selectPrintCH_SettingsToStruct(orderId, ref PrintChSetting);
                    // Receipt cancel notices need at least one price-sheet print setting and then
                    // follow the same group and media-output rules as the execute path, using the
                    // stored price system.
                    if (PrintChSetting.m_VPricingSheetPrintSetting.Count > 0)
                    {
                        if (orderData.dispData.mediaGroup == ZENROTIX.Controller.Common.eOpeScreenOrderMediaGroup.ID_PLURAL_MEDIA_IMAGE)
                        {
                            // The count check keeps the index within the list before MediaSortPath
                            // is read.
                            if ((wholeData.PriceImageData.Count > index) && (wholeData.PriceImageData[index].MediaSortPath != null))
                            {
                                //■リモートオーダー対応 Mantis：1461（テンデータ処理 No.897 テンプレート選択をして、レセプト用紙（上）で出力した際に、通知が行われない）
                                CallNoticeReceiptResult(orderId, (ePriceSetting)PrintChSetting.m_VPricingSheetPrintSetting[0].m_FPriceSystem, false, orderData.orderData.Order_No_Disp);
                            }
                        }
                        else
                        {
                            if (orderData.orderData.OutMediaSw == eOnOff.ON)
                            {
                                //■リモートオーダー対応 Mantis：1461（テンデータ処理 No.897 テンプレート選択をして、レセプト用紙（上）で出力した際に、通知が行われない）
                                CallNoticeReceiptResult(orderId, (ePriceSetting)PrintChSetting.m_VPricingSheetPrintSetting[0].m_FPriceSystem, false, orderData.orderData.Order_No_Disp);
                            }
                        }
                    }

                    // The same timer and EVENT_3B16 message as in the other handlers, armed after
                    // a cancel.
                    ZENROTIX.Controller.ManageQueue.EventMessagePriceSheet contimet38 = new EventMessagePriceSheet();
                    contimet38.MessageID = EvtMsg.EVENT_3B16;
                    m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_PRICESHEET_ORDER, 1 * 1000, contimet38);
                    this.m_OrderLog.LogToMemory(TalmevexLog2CSDef.LogLv.ALWAYS, string.Format("[PRICESHEET] EvtMsg.EVENT_38E8(Disp) : eExecCancel.CANCEL　orderID : {0}", et38E8.Order_ID));

                    // The entry at index is removed only if it exists and belongs to this order.
                    // With the default index 0 and no match, another order's entry is left alone.
                    if (wholeData.PriceImageData.Count > index)
                    {
                        if (wholeData.PriceImageData[index].Order_ID == orderId)
                        {
                            wholeData.PriceImageData.RemoveAt(index);
                            this.m_OrderLog.LogToMemory(TalmevexLog2CSDef.LogLv.ALWAYS, string.Format("[PRICESHEET][{0}] wholeData.PriceImageData.RemoveAt({1})  No.1", orderData.orderData.Order_No_Disp, index));
                        }
                    }

                }
                catch (Exception e)
                {
                    this.m_OrderLog.LogToMemory(TalmevexLog2CSDef.LogLv.ERROR, string.Format("[PRICESHEET]PRICESHEETPRINT_LOOP__EVENT_38E8()_2 Exception " + e.Message));
                    CCommonLog.putLogStackTrace(this.m_OrderLog, e.StackTrace);
                }
            }//if (ey38E8.execOrCancel == ZENROTIX.Controller.ManageQueue.eExecCancel.EXECUTE)

            // Same FAD handling as in the media-copy close handler: mark the count as obtained,
            // store and copy the repeat count on execute, and forward the first stored copy result
            // once.
            if (orderData.orderData.IsFAD)
            {
                orderData.orderData.DispenserInfo.IsGetPriceSheetNum = true;
                if (ey38E8.execOrCancel == ZENROTIX.Controller.ManageQueue.eExecCancel.EXCECUTE)
                {
                    orderData.orderData.DispenserInfo.PriceSheetNum = ey38E8.PrintRept;
                    this.UpdatePriceSheetNum(ey38E8.PrintRept, orderData);
                }

                if (0 < orderData.orderData.DispenserInfo.tEventMessageCopyResult.Count)
                {
                    // Dispenserへの通知
                    this.m_Queue.EnqueueEvent(orderData.orderData.DispenserInfo.tEventMessageCopyResult[0]);
                    orderData.orderData.DispenserInfo.tEventMessageCopyResult.Clear();
                }
            }
        }//void PRICESHEETPRINT_LOOP__EVENT_38E8(object inEvent, ref  tWholeData wholeData, ref List<object> screenEvent)

        //メモリが2回ほどおかしかたっため実装
        public void UpdatePriceSheetNum(uint nPrintRept, tOrderData orderData)
        {
            // Writes the repeat count into the first sort job whose print style is
            // PRICESHEET_PRINT and stops there. With no such job, nothing changes.
            for (int i = 0; i < orderData.orderData.SortJobInfos.Count; i++)
            {
                if (ePrintStyle.PRICESHEET_PRINT == orderData.orderData.SortJobInfos[i].ePrintStyle)
                {
                    orderData.orderData.SortJobInfos[i].nPrintRept = nPrintRept;

                    break;
                }
            }
        }

    }
}
