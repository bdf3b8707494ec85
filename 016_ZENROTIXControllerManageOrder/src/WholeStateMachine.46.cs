/*
 * Routes incoming events for four parts of the whole-order state machine: acquire-image
 * management, the film scanner, the judge queue and printer information. Each handler compares
 * messageID against a chain of event IDs and either hands off to a helper or acts inline. The
 * inline code changes the shared tWholeData and appends operation-screen messages to screenEvent.
 * Gates on the state array (state[2,11], state[2,1], state[3,1], state[2,7]) drop events unless
 * the matching sub-state is active. Several branches re-arm a 1000 ms timer with their own event
 * ID, so that event keeps coming back as a polling loop. AcquireImageOrder_ID holds the single
 * order whose full image is being created, and several branches empty it when a matching
 * completion, pause, error or abort notice arrives.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common;
using XMLACC = ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.NHFplus;


namespace ZENROTIX.Controller.ManageOrder
{
    public partial class WholeStateMachine
    {
        #region メソッド

        /// <summary>
        /// ACQUIRE IMAGE 管理のイベント処理
        /// </summary>
        private void stateMachine_ACQUIRE_IMAGE_MANAGEMENT(EvtMsg messageID, Object inEvent, ref tWholeData wholeData, ref List<Object> screenEvent)
        {
            // Only the CMD_RESPONSE sub-state handles anything. For any other value every message
            // is dropped, including the WG order timeout, so that polling timer is not re-armed
            // and stops.
            if (state[2, 11]
                    != eWholeState.ACQUIRE_IMAGE_MANAGEMENT_CMD_RESPONSE)
                return;

            if (messageID == EvtMsg.EVENT_CHANGE_ORDER_IN_ACQUIRE_IAMGE)     //オーダー変更
            {
                // This is the only delegate in this handler that receives both wholeData and
                // screenEvent by ref, so the helper may replace either one.
                AQUIRE_IMAGE_MANAGEMENT_CMD_RESPONSE__EVENT_CHANGE_ORDER_IN_ACQUIRE_IAMGE_LIST(inEvent, ref wholeData, ref screenEvent);
            }
            else if (messageID == EvtMsg.EVENT_ORDER_UP_AQCUIRE_IMAGE)
            {
                ACQUIRE_IMAGE_MANAGEMENT_CMD_RESPONSE__EVENT_ORDER_UP_AQCUIRE_IMAGE(inEvent, wholeData, screenEvent);
            }
            else if (messageID == EvtMsg.EVENT_ORDER_DOWN_AQCUIRE_IMAGE)
            {
                ACQUIRE_IMAGE_MANAGEMENT_CMD_RESPONSE__EVENT_ORDER_DOWN_AQCUIRE_IMAGE(inEvent, wholeData, screenEvent);
            }
            else if (messageID == EvtMsg.EVENT_ACQUIRE_IMAGE_MOVE_IN_PROCESS_TO_RESULT) //オーダー移動(進行中→終了)
            {
                ACQUIRE_IMAGE_MANAGEMENT_CMD_RESPONSE__EVENT_ACQUIRE_IMAGE_MOVE_IN_PROCESS_TO_RESULT(inEvent, wholeData);
            }
            else if (messageID == EvtMsg.EVENT_ACQUIRE_IMAGE_MOVE_RESULT_TO_IN_PROCESS) // オーダー移動(終了→進行中)
            {
                ACQUIRE_IMAGE_MANAGEMENT_CMD_RESPONSE__EVENT_ACQUIRE_IMAGE_MOVE_RESULT_TO_IN_PROCESS(inEvent, wholeData);
            }
            else if (messageID == EvtMsg.EVENT_NEW_ACQUERED_PRINT_NO_UPDATE)     // オーダー異常通知(プリント#未更新)
            {
                // The new-acquired and processing print-number notices share one helper, and the
                // list it returns replaces screenEvent.
                screenEvent = ACQUIRE_IMAGE_MANAGEMENT_CMD_RESPONSE__EVENT_PRINT_NO_UPDATE(inEvent, wholeData, screenEvent);
            }
            else if (messageID == EvtMsg.EVENT_PROCESSING_PRINT_NO_UPDATE)      // オーダー異常通知(プリント#未更新)
            {
                screenEvent = ACQUIRE_IMAGE_MANAGEMENT_CMD_RESPONSE__EVENT_PRINT_NO_UPDATE(inEvent, wholeData, screenEvent);
            }
            else if (messageID == EvtMsg.EVENT_ABORT_CREATE_FULL_IMG)             // フル画像作成中断通知
            {
                // The cast assumes the payload is an EventMessageOrderID; any other payload throws
                // InvalidCastException, which nothing in this method catches.
                EventMessageOrderID msg = (EventMessageOrderID)inEvent;
                m_orderSubThread.AbortCreateFullImg(msg.Order_ID, msg.Order_No_Disp);
                // The slot is emptied only when the aborted order is the one held there, so an
                // abort for another order leaves the current full-image job tracked.
                if( wholeData.AcquireImageOrder_ID == msg.Order_ID )
                {
                    wholeData.AcquireImageOrder_ID = String.Empty;
                }
            }
            else if (messageID == EvtMsg.EVENT_TIMEOUT_ACQUIRE_IMAGE_WG_ORDER)   //フル画像取込タイマタイムアウト
            {
                // Each one-second timeout starts WG order processing and counts the tick. The
                // passing-time icon is refreshed only every PRICESHEET_TRY_COUNT ticks; with a
                // limit of 5, ticks 1 to 4 only start orders, and tick 5 refreshes the icon and
                // resets the count to 0.
                WGOrderStart(wholeData);
                PassingTimeIconCount++;
                if (PassingTimeIconCount >= PRICESHEET_TRY_COUNT)
                {
                    setPassingTimeIcon(wholeData, ref screenEvent);
                    PassingTimeIconCount = 0;
                }

                // Re-arming the timer with the same event ID makes this branch run again in one
                // second, which turns a one-shot timer into a periodic poll.
                EventMessage eventMessage = new EventMessage();

                eventMessage.MessageID = EvtMsg.EVENT_TIMEOUT_ACQUIRE_IMAGE_WG_ORDER; 

                // タイマスタート
                m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_ACQUIRE_IMAGE_ORDER,
                        1000, eventMessage);
            }
            else if (messageID == EvtMsg.EVENT_NEW_ACQUERED_ORDER_READ_FINISH_3D2B)      // フル画像受信通知(3D2B)
            {
                ACQUIRE_IMAGE_MANAGEMENT_CMD_RESPONSE__EVENT_3D2B(inEvent, wholeData, screenEvent);
            }
            else if (messageID == EvtMsg.EVENT_COUNT_CHANGED)                     // オーダー項目変化通知
            {
                // The item list follows acqImage order; an empty queue still sends the message
                // with an empty list.
                OpeScreenOrderItemChange orderItems = new OpeScreenOrderItemChange();
                orderItems.messageID = eOpeScrnMessage.MSG_ORDER_ITEM_CHANGED;
                for (int loop = 0; loop < wholeData.acqImage.Count; loop++ )
                {
                    orderItems.item.Add(wholeData.acqImage[loop].Order_ID);
                }
                screenEvent.Add(orderItems);
            }
            else if (messageID == EvtMsg.EVENT_STOP_WHOLE_ALL_ORDER)             // 全状態停止
            {
                // The loop counts down from Count to 1 and indexes with loop-1, so it visits every
                // entry from the last to the first; an empty queue does nothing.
                for (int loop = wholeData.acqImage.Count; loop > 0; loop--)
                {
                    // Only orders in ACQUERED or ACQUERED_2 state are switched to the aborting
                    // display; entries in any other state are left as they are.
                    if ((   (wholeData.acqImage[loop-1].state == eWholeDataState.ACQUERED)   ||
                            (wholeData.acqImage[loop-1].state == eWholeDataState.ACQUERED_2))  )
                    {
                        // オーダーの状態を 取込停止中 に変更
                        tOrderData tempOrderData;
                        // A failure on one order is logged and the loop moves on, so one bad order
                        // does not stop the others from being marked.
                        try
                        {
                            OrderDataAcc.LoadOrderData(wholeData.acqImage[loop-1].Order_ID, out tempOrderData);
                            // The screen status, the reserve state and the reserve state's message
                            // ID are set together, and the message ID is derived from the state
                            // just assigned.
                            tempOrderData.dispData.status_Disp = eOpeScreenOrderStatus.ACQUIRE_IMAGE_ABORT;         // 画面表示用のオーダー状態
                            tempOrderData.dispData.RESERVE.State = (uint)eNKRSVOrderStatus.NKRSV_OrderStatus_Aborting;
                            tempOrderData.dispData.RESERVE.StateMessageID = CtrlCommon.GetReserveStatusMessageID((int)tempOrderData.dispData.RESERVE.State, true);
                            // The eject reason is reset to None, and its message ID is derived the
                            // same way so that the reason and its text stay consistent.
                            tempOrderData.dispData.RESERVE.nReason = (uint)eNKRSVReason.NKRSV_Reason_None;  // 中間排出理由
                            tempOrderData.dispData.RESERVE.ReasonMessageID = (uint)CtrlCommon.GetReserveEjectReasonMessageID((int)tempOrderData.dispData.RESERVE.nReason);
                            
                            // Sends the updated order to the screen by appending to screenEvent.
                            disp_0x0010_WholeStateMachine(tempOrderData, ref screenEvent, true);
                        }
                        catch (Exception ex)
                        {
                            m_OrderLog.LogToMemory(0, String.Format("Exception : {0} : {1}", ex.Message, ex.GetType().ToString()));
                            CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                        }
                    }
                }
            }
            else if (messageID == EvtMsg.EVENT_STOP_MESSAGE_FIRST_EXEC)         //受注停止の通知
            {
                // Produces only a screen notice; no queue or order data changes here.
                OpeScreenMessageOnly tempMessage = new OpeScreenMessageOnly();
                tempMessage.messageID = eOpeScrnMessage.MSG_RECEIVING_STOP_INFORM;  //受注停止の通知
                screenEvent.Add(tempMessage);
            }
            else if (messageID == EvtMsg.EVENT_HD_MANAGEMENT_ATTN_END)          //HD空き容量(REQ:終了) 
            {
                // The HD free-space attention sequence runs through the next four branches: the
                // end request, the response, and the 60-second and 10-second timeouts.
                ACQUIRE_IMAGE_MANAGEMENT_CMD_RESPONSE__EVENT_HD_ATTN();
            }
            else if (messageID == EvtMsg.EVENT_HD_MANAGEMENT_ATTN_EXIT)         //HD空き容量(RES)
            {
                ACQUIRE_IMAGE_MANAGEMENT_CMD_RESPONSE__EVENT_HD_ATTN_RES(inEvent, ref wholeData);
            }
            else if (messageID == EvtMsg.EVENT_TIMEOUT_HD_MANAGEMENT_60SECOND)    // タイマータイムアウト(HD ATTN 60秒)
            {
                ACQUIRE_IMAGE_MANAGEMENT_CMD_RESPONSE__TIMEOUT_HD_MANAGEMENT_60SECOND(ref wholeData);
            }
            else if (messageID == EvtMsg.EVENT_TIMEOUT_HD_MANAGEMENT_10SECOND)    // タイマータイムアウト(HD ATTN 10秒)
            {
                ACQUIRE_IMAGE_MANAGEMENT_CMD_RESPONSE__TIMEOUT_HD_MANAGEMENT_10SECOND(ref wholeData);
            }
            else if (messageID == EvtMsg.EVENT_IN_PROCESS_ORDER_START_WHOLE)                        // オーダー再開通知
            {
                // The order is loaded by ID, and nothing more happens if loading fails.
                EventMessageOrderID msg = (EventMessageOrderID)inEvent;
                tOrderData tempOrderData;
                if( OrderDataAcc.LoadOrderData( msg.Order_ID, out tempOrderData) )
                {
                    // Only orders whose Order_Register_Kind equals 4 get the WG status changed to
                    // proceeding.
                    if( (4 == tempOrderData.orderData.Order_Register_Kind ) )
                    {
                        tempOrderData.AcquireImageWGOrderStatus = eOpeScreenOrderStatus.ACQUIRE_IMAGE_PROCEEDING;
                    }
                }
            }
            else if (messageID == EvtMsg.EVENT_IN_PROCESS_ORDER_PAUSE_WHOLE)                                    // オーダー中止通知
            {
                // The pause handler mirrors the resume handler above, setting the stopping status
                // for kind-4 orders.
                EventMessageOrderID msg = (EventMessageOrderID)inEvent;
                tOrderData tempOrderData;
                if (OrderDataAcc.LoadOrderData(msg.Order_ID, out tempOrderData))
                {
                    if ((4 == tempOrderData.orderData.Order_Register_Kind))
                    {
                        tempOrderData.AcquireImageWGOrderStatus = eOpeScreenOrderStatus.ACQUIRE_IMAGE_STOPPING;
                    }
                }
                // フル画像作成中なら要求を送信
                if( wholeData.AcquireImageOrder_ID == msg.Order_ID )
                {
                    // The request goes to m_obf, not to m_Queue. The slot is not emptied here;
                    // that happens later, when the IPC2312 send notice or an error, timeout or
                    // abort for the full image arrives.
                    NhfPlusEventMessage evt = default(NhfPlusEventMessage);
                    evt.MessageID = eNhfPlusMessage.EVENT_REQ_FULLIMAGE;
                    evt.Order_ID = wholeData.AcquireImageOrder_ID;
                    this.m_obf.EnqueueEvent(evt);
                }
            }
            else if (messageID == EvtMsg.EVENT_NHFPLUS_POST_STATUS_REQ)                    // IPC2312(フル画像作成要求)送信通知
            {
                EventMessageOrderID msg = (EventMessageOrderID)inEvent;
                // The send notice empties the slot only if it refers to the order held there.
                if (msg.Order_ID == wholeData.AcquireImageOrder_ID)
                {
                    wholeData.AcquireImageOrder_ID = String.Empty;
                }
            }
            else if (messageID == EvtMsg.EVENT_NHFPLUS_FULLIMAGE_ERROR ||
                     messageID == EvtMsg.EVENT_NHFPLUS_FULLIMAGE_TIMEOUT ||
                     messageID == EvtMsg.EVENT_NHFPLUS_FULLIMAGE_ABORT)
            {
                // Error, timeout and abort all empty the slot without checking which order they
                // concern.
                wholeData.AcquireImageOrder_ID = String.Empty;
            }
            else if (messageID == EvtMsg.EVENT_IPC_RECV_2330H)                              // IPC2330(フル画像生成状態)受信
            {
                // [1] 受信電文取得
                ManageQueue.TEventIPC eventMessageCustom = (ManageQueue.TEventIPC)inEvent;

                // [2] 情報用データを格納する配列
                byte[] tempData = new byte[eventMessageCustom.IpcData.dataLen];

                // [3] IPCデータをコピー
                System.Buffer.BlockCopy(eventMessageCustom.IpcData.data, 0, tempData, 0, eventMessageCustom.IpcData.dataLen);

                // The IPC bytes are decoded to a string with Encoding.Default and then converted
                // back to memory form before parsing. The film-scanner telegrams below skip this
                // step and pass the copied bytes straight to XMLMem2Struct.
                byte[] value = XMLACC.XmlAccess.XMLString2Mem(System.Text.Encoding.Default.GetString(tempData));

                XMLACC.IPC_2330 IPC_2330;
                XMLACC.XmlAccess.XMLMem2Struct<XMLACC.IPC_2330>(value, out IPC_2330);

                NhfPlusEventMessage msg = default(NhfPlusEventMessage);
                // A result of 0 counts as normal. Within the normal case, request 0 means wait and
                // any other request value means complete.
                if (IPC_2330.m_FIPC_Body_2330.m_FResult == 0)   // 正常
                {
                    if (IPC_2330.m_FIPC_Body_2330.m_FRequest == 0)  // 送信待機
                    {
                        msg.MessageID = eNhfPlusMessage.EVENT_WAIT_FULLIMAGE;
                        // The forwarded Order_ID is the order held in the slot, not the order ID
                        // carried in the telegram.
                        msg.Order_ID = wholeData.AcquireImageOrder_ID;
                        this.m_obf.EnqueueEvent(msg);
                    }
                    else    // その他・未定義
                    {
                        msg.MessageID = eNhfPlusMessage.EVENT_FULLIMAGE_CPL;
                        msg.Order_ID = wholeData.AcquireImageOrder_ID;
                        this.m_obf.EnqueueEvent(msg);
                        // After completion the slot is emptied only if the telegram's order
                        // matches it, so a completion for another order keeps the current job
                        // tracked.
                        if (IPC_2330.m_FIPC_Body_2330.m_FOrder_ID == wholeData.AcquireImageOrder_ID)
                        {
                            wholeData.AcquireImageOrder_ID = String.Empty;
                        }
                    }
                }
                else    // 異常
                {
                    tOrderData tempOrderData;
                    // On a non-zero result the failure is logged with the order's display number,
                    // but only if the held order still loads.
                    if (OrderDataAcc.LoadOrderData(wholeData.AcquireImageOrder_ID, out tempOrderData))
                    {
                        m_OrderLog.LogToMemory(0, String.Format("[{0}]EVENT_IPC_RECV_2330H : Result={1}",
                            tempOrderData.orderData.Order_No_Disp,
                            IPC_2330.m_FIPC_Body_2330.m_FResult.ToString()
                            ));
                    }
                    // The slot is emptied on any non-zero result, whether or not the order could
                    // be loaded.
                    wholeData.AcquireImageOrder_ID = String.Empty;
                }
            }
            else if (messageID == EvtMsg.EVENT_NHFPLUS_IMAGE_SIZE)                          // 画像サイズ通知
            {
                EventMessageNhfPlusImageSize msg = (EventMessageNhfPlusImageSize)inEvent;
                tOrderData tempOrderData;
                // The size is stored only for an order that still loads.
                if (OrderDataAcc.LoadOrderData(msg.Order_ID, out tempOrderData))
                {
                    OrderDataAcc.UpdateOrderDataImageSize(tempOrderData.evtData.Order_ID, msg.imageSize);
                }
                // オーダを削除した直後のためOrderData からの合計を使用
                CDiskManagement.m_TotalFileSize = OrderDataAcc.SelectOrderDataImageSum();
            }
        }

        /// <summary>
        /// フィルムスキャナのイベント処理
        /// </summary>
        private void stateMachine_FILM_SCAN(EvtMsg messageID, Object inEvent, ref List<Object> screenEvent)
        {
            // No state gate applies, so scanner telegrams are handled in any whole-machine state.
            if (messageID == EvtMsg.EVENT_IPC_RECV_8006H)
            {
                // 8006解析
                try
                {
                    // The payload is copied into an array of exactly dataLen bytes, so any
                    // trailing buffer space is not parsed.
                    ManageQueue.TEventIPC eventMessageCustom = (ManageQueue.TEventIPC)inEvent;
                    byte[] tempData = new byte[eventMessageCustom.IpcData.dataLen];
                    System.Buffer.BlockCopy(eventMessageCustom.IpcData.data, 0, tempData, 0, eventMessageCustom.IpcData.dataLen);

                    XMLACC.IPC_8006 IPC_8006;
                    XMLACC.XmlAccess.XMLMem2Struct<XMLACC.IPC_8006>(tempData, out IPC_8006);

                    m_OrderLog.LogToMemory(3, String.Format("RECV  EVENT_IPC_RECV_8006H : Scanner Status : {0}",
                                             IPC_8006.m_FIPC_Body_8006.m_FScannerStatus_8006.m_FOperationStatus));

                    OpeScreenScannerItemEvent scanner = new OpeScreenScannerItemEvent();
                    // The raw operation status is cast directly to the screen enum, so a value
                    // with no named member passes through unchanged.
                    scanner.item.ScnStatus = (eOpeScreenScannerStatus)IPC_8006.m_FIPC_Body_8006.m_FScannerStatus_8006.m_FOperationStatus;

                    // Only the first mode-change entry is used. An empty list gives 0, so the
                    // screen message always carries a value.
                    if (IPC_8006.m_FIPC_Body_8006.m_FScannerStatus_8006.m_VModeChange.Count > 0)
                    {
                        scanner.ModeChange = IPC_8006.m_FIPC_Body_8006.m_FScannerStatus_8006.m_VModeChange[0];
                    }
                    else
                    {
                        scanner.ModeChange = (UInt32)0;
                    }

                    scanner.messageID = eOpeScrnMessage.MSG_SCANNER_STATUS;
                    screenEvent.Add(scanner);
                
                }
                catch (Exception ex)
                {
                    // When parsing fails, the error is logged and no scanner message is added to
                    // screenEvent.
                    m_OrderLog.LogToMemory(0, "Exception : RECV  EVENT_IPC_RECV_8006H");
                    m_OrderLog.LogToMemory(0, ex.Message + " : " + ex.GetType());
                    CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                }
            }
            else if (messageID == EvtMsg.EVENT_IPC_RECV_3805H)
            {
                // 3805解析
                try
                {
                    ManageQueue.TEventIPC eventMessageCustom = (ManageQueue.TEventIPC)inEvent;
                    byte[] tempData = new byte[eventMessageCustom.IpcData.dataLen];
                    System.Buffer.BlockCopy(eventMessageCustom.IpcData.data, 0, tempData, 0, eventMessageCustom.IpcData.dataLen);

                    XMLACC.IPC_3805 IPC_3805;
                    XMLACC.XmlAccess.XMLMem2Struct<XMLACC.IPC_3805>(tempData, out IPC_3805);

                    // A CloseDownChecks value of 0 gives a true result; any other value gives
                    // false.
                    if (IPC_3805.m_FIPC_Body_3805.m_FCloseDownChecks == 0)
                    {
                        // The result is stored in the shared commonGlobal before the semaphore is
                        // released, so a thread waiting on IPC3805Semaphore reads the value for
                        // this telegram.
                        commonGlobal.IPC3805Result = true;
                    }
                    else
                    {
                        commonGlobal.IPC3805Result = false;
                    }

                    commonGlobal.IPC3805Semaphore.Release(1);
                }
                catch (Exception ex)
                {
                    m_OrderLog.LogToMemory(0, "Exception : RECV  EVENT_IPC_RECV_3805H : " + ex.Message + " : " + ex.GetType());
                    CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                }
            }
            else if (messageID == EvtMsg.EVENT_IPC_RECV_3806H)
            {
                try
                {
                    // The 3806 telegram content is not read; its arrival only releases the waiter
                    // on IPC3806Semaphore.
                    commonGlobal.IPC3806Semaphore.Release(1);
                }
                catch (Exception ex)
                {
                    m_OrderLog.LogToMemory(0, "Exception : RECV  EVENT_IPC_RECV_3806H : " + ex.Message + " : " + ex.GetType());
                    CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// JUDGE のイベント処理
        /// </summary>
        private void stateMachine_JUDGE(EvtMsg messageID, Object inEvent, ref tWholeData wholeData, ref List<Object> screenEvent)
        {
            // The events in this first group are handled in any judge sub-state. The list and
            // timer events below are acted on only while state[2,1] is JUDGE_LOOP.
            if (messageID == EvtMsg.EVENT_STOP_WHOLE_ALL)
            {
                JUDGE__EVENT_ALL_STOP_WHOLE(wholeData);
            }
            else if (messageID == EvtMsg.EVENT_START_WHOLE_ALL)
            {
                JUDGE__EVENT_ALL_START_WHOLE(wholeData);
            }
            else if (messageID == EvtMsg.EVENT_ISBREAKING_ORDER_YES)
            {
                JUDGE__EVENT_END_PRM_ABORT(wholeData);
            }
            else if (messageID == EvtMsg.EVENT_IN_PROCESS_ORDER_PAUSE_WHOLE) //IN PROCESS ORDER PAUSE
            {
                JUDGE__EVENT_IN_PROCESS_ORDER_PAUSE_WHOLE(inEvent, wholeData);
            }
            else if (messageID == EvtMsg.EVENT_IN_PROCESS_ORDER_START_WHOLE) //IN PROCESS ORDER START
            {
                JUDGE__EVENT_IN_PROCESS_ORDER_START_WHOLE(inEvent, wholeData);
            }
            else if (messageID == EvtMsg.EVENT_NEW_ACQUERED_ORDER_READ_FINISH_3D2B)     //FULL IMG RECEIVED
            {
                JUDGE__EVENT_3D2B(inEvent, wholeData);
            }
            else if (messageID == EvtMsg.EVENT_TIMEOUT_JUDGE_JUDGE)
            {
                JUDGE__EVENT_3D33(inEvent, wholeData);
            }
            else if (messageID == EvtMsg.EVENT_STOP_WHOLE)                  // NHFL_OUT_CONTROL_I_REASON : ステータス異常時の動作要求
            {
                JUDGE__EVENT_NHF_PLUS_OUTPUT_I_REASON_WHOLE(inEvent, wholeData);
            }
            else if (state[2, 1] == eWholeState.JUDGE_LOOP)
            {
                // Other events reach this point only when state[2,1] is JUDGE_LOOP.
                if (messageID == EvtMsg.EVENT_CHANGE_ORDER_IN_JUDGEQ)      //オーダー変更イベント
                {
                    // Registration and Change are the only procType values with a case; any other
                    // value is logged and then ignored.
                    EventMessageChangeOrder eventMessage = (EventMessageChangeOrder)inEvent;

                    m_OrderLog.LogToMemory(3, String.Format("[{0}]オーダーの登録・変更(JUDGE) : procType={1} : state={2}", eventMessage.Order_No_Disp, eventMessage.procType, eventMessage.state));   //[OrderLog]

                    switch (eventMessage.procType)
                    {
                        case EventMessageChangeOrder_procType.Registration:
                            {
                                // After registration, the screen item list is built from acqImage,
                                // not from the judge queue.
                                registrationJudgeState(eventMessage, ref wholeData);

                                OpeScreenOrderItemChange newMessage = new OpeScreenOrderItemChange();
                                newMessage.messageID = eOpeScrnMessage.MSG_ORDER_ITEM_CHANGED;
                                for (int loop = 0; loop < wholeData.acqImage.Count; loop++)
                                {
                                    newMessage.item.Add(wholeData.acqImage[loop].Order_ID);
                                }
                                screenEvent.Add(newMessage);
                            }
                            break;

                        case EventMessageChangeOrder_procType.Change:
                            {
                                // Only the order ID and the new state are passed on, so the change
                                // is applied by ID.
                                changeJudgeState(eventMessage.Order_ID, eventMessage.state, ref wholeData);
                            }
                            break;
                    }
                }
                else if (messageID == EvtMsg.EVENT_ORDER_UP_JUDGEQ)         //オーダーアップ
                {
                    EventMessageOrderID msg = (EventMessageOrderID)inEvent;

                    // Move up swaps the order with the entry before it. The search starts at index
                    // 1, so the head cannot move, and an order that is not found changes nothing.
                    // For example, [A,B,C] with B moved up becomes [B,A,C].
                    if (wholeData.judge.Count > 1)
                    {
                        for (int loop = 1; loop < wholeData.judge.Count; loop++)
                        {
                            if (wholeData.judge[loop].Order_ID == msg.Order_ID)
                            {
                                tWholeData_JUDGE_ITEM tempData = wholeData.judge[loop - 1];
                                wholeData.judge[loop - 1] = wholeData.judge[loop];
                                wholeData.judge[loop] = tempData;

                                break;
                            }
                        }
                    }
                }
                else if (messageID == EvtMsg.EVENT_ORDER_DOWN_JUDGEQ)       //オーダー↓
                {
                    EventMessageOrderID msg = (EventMessageOrderID)inEvent;

                    // Move down swaps with the next entry. The search stops before the last index,
                    // so the tail cannot move; for example, [A,B,C] with B moved down becomes
                    // [A,C,B].
                    if (wholeData.judge.Count > 1)
                    {
                        for (int loop = 0; loop < (wholeData.judge.Count - 1); loop++)
                        {
                            if (wholeData.judge[loop].Order_ID == msg.Order_ID)
                            {
                                tWholeData_JUDGE_ITEM tempData = wholeData.judge[loop + 1];
                                wholeData.judge[loop + 1] = wholeData.judge[loop];
                                wholeData.judge[loop] = tempData;

                                break;
                            }
                        }
                    }
                }
                else if (messageID == EvtMsg.EVENT_CHANGE_JUDGE_TO_WAITTING_JUDGE)
                {
                    // The matched order leaves the judge queue and is inserted at the front of
                    // ResultJudge, so the most recent one comes first there.
                    EventMessageOrderID msg = (EventMessageOrderID)inEvent;
                    for (int loop = 0; loop < wholeData.judge.Count; loop++)
                    {
                        if (wholeData.judge[loop].Order_ID == msg.Order_ID)
                        {
                            tWholeData_JUDGE_ITEM temp = wholeData.judge[loop];
                            wholeData.ResultJudge.Insert(0, temp);
                            wholeData.judge.RemoveAt(loop);

                            break;
                        }
                    }
                }
                else if (messageID == EvtMsg.EVENT_CHANGE_JUDGE_TO_HIGH_PRIORITY_JUDGE)         //抜き待ちオーダの優先度キャンセル
                {
                    // This reverses the move above. The high-priority reason is cleared, and the
                    // order is appended to the end of the judge queue rather than returned to its
                    // old position.
                    EventMessageOrderID msg = (EventMessageOrderID)inEvent;
                    for (int loop = 0; loop < wholeData.ResultJudge.Count; loop++)
                    {
                        if (wholeData.ResultJudge[loop].Order_ID == msg.Order_ID)
                        {
                            // Assigning a member through the list indexer compiles only for a
                            // reference type, so the same object that was changed here is the one
                            // moved to judge.
                            wholeData.ResultJudge[loop].highPriorityReason = eHighPriorityReason.NONE;
                            wholeData.judge.Add(wholeData.ResultJudge[loop]);
                            wholeData.ResultJudge.RemoveAt(loop);

                            break;
                        }
                    }
                }
                else if (state[3, 1] == eWholeState.JUDGE_LOOP_PAUSE)
                {
                    //チェック周期用タイマスタート
                    if (messageID == EvtMsg.EVENT_TIMEOUT_JUDGE_ORDER)
                    {
                        //タイマスタート
                        EventMessage eventMessage = new EventMessage();
                        eventMessage.MessageID = EvtMsg.EVENT_TIMEOUT_JUDGE_ORDER;
                        m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_JUDGE_ORDER,
                                1000, eventMessage);

                        // On every tick while acqImage is empty, the stored order data for all
                        // ResultAcqImage IDs is cleared; an empty list is passed when
                        // ResultAcqImage is empty.
                        if (wholeData.acqImage.Count == 0)
                        {                    
                            // ACQUIRE IMAGE のキューにオーダがなければ、OrderDataの削除
                            List<string> orderIDs = new List<string>();
                            for (int loop = 0; loop < wholeData.ResultAcqImage.Count; loop++)
                            {
                                orderIDs.Add(wholeData.ResultAcqImage[loop].Order_ID);
                            }
                            OrderDataAcc.ClearOrderDatas(orderIDs);
                        }
                    }
                }
                else if (state[3, 1] == eWholeState.JUDGE_LOOP_STOP)
                {
                    //チェック周期用タイマスタート
                    if (messageID == EvtMsg.EVENT_TIMEOUT_JUDGE_ORDER)
                    {
                        // From STOP, the loop moves to JUDGE only when checkJudgeOk reports true.
                        // The timer is re-armed either way, so the check repeats every second.
                        if (checkJudgeOk(ref wholeData) == true)
                        {
                            //JUDGE中状態へ遷移
                            changeStateW(3, 1, eWholeState.JUDGE_LOOP_JUDGE);
                        }

                        //タイマスタート
                        EventMessage eventMessage = new EventMessage();
                        eventMessage.MessageID = EvtMsg.EVENT_TIMEOUT_JUDGE_ORDER;
                        m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_JUDGE_ORDER,
                                1000, eventMessage);

                        // This is the same cleanup as in the pause branch, run on every STOP tick.
                        if (wholeData.acqImage.Count == 0)
                        {
                            // ACQUIRE IMAGE のキューにオーダがなければ、OrderDataの削除
                            List<string> orderIDs = new List<string>();
                            for (int loop = 0; loop < wholeData.ResultAcqImage.Count; loop++)
                            {
                                orderIDs.Add(wholeData.ResultAcqImage[loop].Order_ID);
                            }
                            OrderDataAcc.ClearOrderDatas(orderIDs);
                        }
                    }

                }
                else if (state[3, 1] == eWholeState.JUDGE_LOOP_JUDGE)
                {
                    //チェック周期用タイマスタート
                    if (messageID == EvtMsg.EVENT_TIMEOUT_JUDGE_ORDER)
                    {
                        // When checkJudgeEnd reports no judging left, the current order is cleared
                        // and the loop returns to STOP. Otherwise a judge-data set request for
                        // JudgeProcOrder goes onto m_Queue.
                        if (checkJudgeEnd(ref wholeData) == true)   // JUDGE無し
                        {
                            wholeData.JudgeProcOrder = String.Empty;

                            //STOP中状態へ遷移
                            changeStateW(3, 1, eWholeState.JUDGE_LOOP_STOP);
                        }
                        else                                        // JUDGE有り
                        {
                            //JUDGEデータセット要求
                            EventMessageJudge msg = new EventMessageJudge();
                            msg.MessageID = EvtMsg.EVENT_REND_JUDGEDATA_SET;
                            // The request carries whatever JudgeProcOrder holds after
                            // checkJudgeEnd; this branch does not set it itself.
                            msg.Order_ID = wholeData.JudgeProcOrder;
                            this.m_Queue.EnqueueEvent(msg);
                        }

                        //タイマスタート
                        EventMessage eventMessage = new EventMessage();
                        eventMessage.MessageID = EvtMsg.EVENT_TIMEOUT_JUDGE_ORDER;
                        m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_JUDGE_ORDER,
                                1000, eventMessage);
                    }
                }
            }
        }

        /// <summary>
        /// プリンタ情報のイベント処理
        /// </summary>
        private void stateMachine_PRINTER(EvtMsg messageID,
                                    Object inEvent,
                                    ref tWholeData wholeData, ref List<Object> screenEvent)
        {
            // Printer events are acted on only in the PRINTER_DSP_INFO display state; in any other
            // state every printer event is dropped.
            if (state[2, 7] == eWholeState.PRINTER_DSP_INFO)
            {
                if (messageID == EvtMsg.EVENT_PRINTER_STATUS)
                {
                    // 状態変化あり
                    changePrinterStatus(inEvent, ref screenEvent, ref wholeData);

                    // After a printer status change, papers are re-sorted only when
                    // MakeValidMagazineList returns false.
                    if (!this.MakeValidMagazineList(wholeData))
                    {
                        WholeData_PaperSort(wholeData, ref screenEvent);
                    }
                }
                else if (messageID == EvtMsg.EVENT_MAGAZIZE_STATUS)
                {
                    // 状態変化あり
                    changeMagazineStatus(inEvent, ref screenEvent, ref wholeData);

                    // Magazine status changes follow the same re-sort rule as printer status
                    // changes.
                    if (!this.MakeValidMagazineList(wholeData))
                    {
                        WholeData_PaperSort(wholeData, ref screenEvent);
                    }
                }
                else if (messageID == EvtMsg.EVENT_CHANGE_ORDER_IN_PRINTERQ)  //オーダー変更
                {
                    SendOrderState(inEvent, ref wholeData);
                }
                else if (messageID == EvtMsg.EVENT_DISPENSER_FULL)
                {
                    ProcRecvDispenserFullMsg(inEvent, wholeData);
                }
                else if (messageID == EvtMsg.EVENT_ERROR_DISPENSER)
                {
                    ProcRecvDispenserError(inEvent, ref wholeData);
                }
                else if (messageID == EvtMsg.EVENT_IN_PROCESS_ORDER_START_WHOLE || 
                         messageID == EvtMsg.EVENT_GET_DISPENSER_FREE_SHELF  ||
                         messageID == EvtMsg.EVENT_SHELF_PAPER)
                {
                    // A resume notice, a free-shelf request and a shelf-paper notice all go to the
                    // same free-shelf request handler.
                    ProcRecvGetDispenserFreeShelf(inEvent, ref wholeData);
                }
                else if (messageID == EvtMsg.IPC_RECV_DISPENSER_FREE_SHELF)
                {
                    ProcRecvDispenserFreeShelf(inEvent, ref wholeData);
                }
                else if (messageID == EvtMsg.EVENT_FAST_HEAT_UP_PRINTER_REQ)
                {
                    // The payload is cast to the heat-up request type; any other type throws
                    // InvalidCastException here.
                    FASHeatupPrinterRequest((EventMessageFASHeatupPrinter)inEvent);
                }
                else if (messageID == EvtMsg.EVENT_ADJUSTING_CHEKC_ALL_ORDER_CLEAR)
                {
                    ReciveEventPrinterCheckAdjusting(wholeData);
                }

            }
        }

        #endregion
    }
}
