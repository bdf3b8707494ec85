/*
 * Handles the events for the print-out-image stage of the whole-order state machine. It keeps
 * per-order states in wholeData.printOutImage for pause, resume, transfer and report, and reorders
 * that list for priority and insert commands. After most reorders it hands the rebuilt queue to
 * m_outImageCreate. While state[2, 2] is PRINT_OUTIMAGE_LOOP, a timer-driven sub-loop chosen by
 * state[3, 2] runs, and each of its timeout branches restarts Timer_TIMEOUT_PRINT_OUTIMAGE_ORDER
 * so that the next tick arrives. Two counters compared on each EVENT_STATE_INITIALIZE decide when
 * a printer change ends.
 */
namespace ZENROTIX.Controller.ManageOrder
{
    using ZENROTIX.COMMON.LOG;
    using ZENROTIX.Controller.Common;
    using ZENROTIX.Controller.ManageQueue;
    using System;
    using System.Collections.Generic;

    public partial class WholeStateMachine
    {
        /// <summary>
        /// Saves the state that resume and report later restore. It logs the old and new values to
        /// memory at level 3, then assigns. pos must be a valid index into printOutImage. Assigning
        /// a field through the List indexer compiles only because the item type is a reference
        /// type. So the change lands on the shared item, and it follows the item if the item later
        /// moves to another list.
        /// </summary>
        private void changeWholeStatePrintOutImageOrderOldState(tWholeData wholeData, int pos, eWholeDataState oldState)
        {
            var log = m_OrderLog;
            var logLevel = 3;
            var message = $"[{wholeData.printOutImage[pos].Order_No_Disp}]wholeData.printOutImage.oldState変更 : {wholeData.printOutImage[pos].oldState} => {oldState}";

            log.LogToMemory(logLevel, message);
            wholeData.printOutImage[pos].oldState = oldState;
        }

        /// <summary>
        /// This is the single write path for an entry's current state, and it logs the old and new
        /// values first. Unlike some direct assignments elsewhere, it does not touch oldState. A
        /// caller that needs the prior state restored later must call
        /// changeWholeStatePrintOutImageOrderOldState first.
        /// </summary>
        private void changeWholeStatePrintOutImageOrderState(tWholeData wholeData, int pos, eWholeDataState state)
        {
            var log = m_OrderLog;
            var logLevel = 3;
            var message = $"[{wholeData.printOutImage[pos].Order_No_Disp}]wholeData.printOutImage.state変更 : {wholeData.printOutImage[pos].state} => {state}";

            log.LogToMemory(logLevel, message);
            wholeData.printOutImage[pos].state = state;
        }

        /// <summary>
        /// Reached from the PAUSE sub-state when a disk-attention timeout or clear arrives. If the
        /// install drive passes the space check, every print-out entry whose acquisition order is
        /// flagged IsErrOrder goes back to READY. The sub-state then moves to LOOP_STOP and the
        /// timer is re-armed. If the drive fails the check, nothing changes and the sub-state stays
        /// PAUSE.
        /// </summary>
        private void ChangePrintOutImageStateTimeOut(ref tWholeData wholeData)
        {
            m_OrderLog.LogToMemory(3, "[HD_MANAGEMENT]  CALL ChangePrintOutImageStateTimeOut()");

            // The drive part is the text before the first backslash, so a path such as
            // "C:\App\Bin" gives "C:".
            var str = CRegAcc.getInstallPath();
            var arr = new[] { '\\' };
            var str2 = str.Split(arr)[0];
            string str3 = string.Empty;

            // Only the boolean result matters here; the out value is discarded and str3 is not
            // read afterwards.
            if (MainControl.IsDrvFSpaceLarge(str2, out _, ref str3))
            {
                // The scan walks acqImage rather than printOutImage, and it loads each order's
                // stored data to read its disk-management error flag.
                for (var i = 0; i < wholeData.acqImage.Count; i++)
                {
                    tOrderData data;

                    if (OrderDataAcc.LoadOrderData(wholeData.acqImage[i].Order_ID, out data))
                    {
                        if (data.orderData.diskManagement.IsErrOrder)
                        {
                            // The inner loop has no break, so every print-out entry sharing the
                            // erroneous Order_ID is reset. READY is written directly, so the
                            // oldState saved earlier is kept.
                            for (var j = 0; j < wholeData.printOutImage.Count; j++)
                            {
                                if (data.evtData.Order_ID == wholeData.printOutImage[j].Order_ID)
                                {
                                    changeWholeStatePrintOutImageOrderState(wholeData, j, eWholeDataState.READY);
                                }
                            }
                        }
                    }
                    else
                    {
                        m_OrderLog.LogToMemory(3, "[HD_MANAGEMENT]  CALL ChangePrintOutImageStateTimeOut()  not disp error/attention order");
                    }
                }

                // Switching to LOOP_STOP and starting the timer hands control back to the polling
                // loop. The STOP branch then calls checkProcPrintOutImageOrder on the next tick.
                changeStateW(3, 2, eWholeState.PRINT_OUTIMAGE_LOOP_STOP);
                var eventMessage = new EventMessage {
                    MessageID = EvtMsg.EVENT_TIMEOUT_PRINT_OUTIMAGE_ORDER
                };
                m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_PRINT_OUTIMAGE_ORDER, 0x3e8, eventMessage);
                m_OrderLog.LogToMemory(3, "[HD_MANAGEMENT]  CALL ChangePrintOutImageStateTimeOut() change state");
            }
        }

        /// <summary>
        /// Exposes the flag that the CHANGE_PRINTER branch sets when EVENT_STATE_INITIALIZE
        /// arrives. Nothing shown here clears it, so it stays true until a caller sets it through
        /// this property.
        /// </summary>
        public bool IsPOI_STATE_INITIALIZE_received
        {
            get
            {
                return m_bPOI_STATE_INITIALIZE_received;
            }
            set
            {
                m_bPOI_STATE_INITIALIZE_received = value;
            }
        }

        /// <summary>
        /// Pause, resume, transfer, report and high-priority events are handled whatever the
        /// level-2 state is. Every other event is considered only while state[2, 2] is
        /// PRINT_OUTIMAGE_LOOP. Within that, change-order, insert and change-printer events are
        /// handled in any sub-state, and the rest are dispatched on state[3, 2]. Events that match
        /// no branch are ignored without logging.
        /// </summary>
        private void stateMachine_PRINT_OUTIMAGE(EvtMsg messageID, object inEvent, ref tWholeData wholeData)
        {
            // Pause holds every entry that is not TRANSFER, HOL or COMPLETE. oldState is written
            // before state; in the reverse order the saved value would be HOL. For example, WAIT
            // gives oldState WAIT and state HOL. An entry that is already HOL is skipped, so a
            // second pause does not overwrite its saved state with HOL.
            if (messageID == EvtMsg.EVENT_PAUSE_WHOLE)
            {
                int num = 0;
                // This is a plain index loop over printOutImage, ending once num reaches Count.
                while (true)
                {
                    if (num < wholeData.printOutImage.Count)
                    {
                        if ((wholeData.printOutImage[num].state != eWholeDataState.TRANSFER) && ((wholeData.printOutImage[num].state != eWholeDataState.HOL) && (wholeData.printOutImage[num].state != eWholeDataState.COMPLETE)))
                        {
                            this.changeWholeStatePrintOutImageOrderOldState(wholeData, num, wholeData.printOutImage[num].state);
                            this.changeWholeStatePrintOutImageOrderState(wholeData, num, eWholeDataState.HOL);
                        }
                        num++;
                        continue;
                    }
                    break;
                }
            }
            else if (messageID == EvtMsg.EVENT_RESUME_WHOLE)
            {
                // Resume gives every entry except TRANSFER and COMPLETE its oldState back, whether
                // or not pause held it. An entry that was never held takes whatever oldState was
                // last saved for it.
                for (int i = 0; i < wholeData.printOutImage.Count; i++)
                {
                    if ((wholeData.printOutImage[i].state != eWholeDataState.TRANSFER) && (wholeData.printOutImage[i].state != eWholeDataState.COMPLETE))
                    {
                        this.changeWholeStatePrintOutImageOrderState(wholeData, i, wholeData.printOutImage[i].oldState);
                    }
                }
            }
            else if (messageID == EvtMsg.EVENT_TRANSFER_DATA)
            {
                // The cast throws InvalidCastException if inEvent is not an EventMessageOrderID.
                EventMessageOrderID orderEvent = (EventMessageOrderID) inEvent;
                // Only the first entry with the matching Order_ID is handled, and a COMPLETE entry
                // is left alone. oldState is saved only when the entry is not already TRANSFER or
                // HOL. This keeps the pre-pause state of a held entry, and a repeated transfer
                // does not store TRANSFER as the state to return to.
                for (int i = 0; i < wholeData.printOutImage.Count; i++)
                {
                    if (wholeData.printOutImage[i].Order_ID == orderEvent.Order_ID)
                    {
                        if (wholeData.printOutImage[i].state != eWholeDataState.COMPLETE)
                        {
                            switch (wholeData.printOutImage[i].state)
                            {
                                case eWholeDataState.TRANSFER:
                                case eWholeDataState.HOL:
                                    break;

                                default:
                                    this.changeWholeStatePrintOutImageOrderOldState(wholeData, i, wholeData.printOutImage[i].state);
                                    break;
                            }
                            this.changeWholeStatePrintOutImageOrderState(wholeData, i, eWholeDataState.TRANSFER);
                        }
                        break;
                    }
                }
            }
            else if (messageID == EvtMsg.EVENT_REPORT_DATA)
            {
                EventMessageOrderID orderEvent = (EventMessageOrderID) inEvent;
                tOrderData data;
                OrderDataAcc.LoadOrderData(orderEvent.Order_ID, out data);
                // Each stored copy-result event is handed to m_Queue in list order for later
                // processing, before the entry's state is updated.
                if (0 < data.orderData.DispenserInfo.tEventMessageCopyResult.Count)
                {
                    for (int i = 0; i < data.orderData.DispenserInfo.tEventMessageCopyResult.Count; i++)
                    {
                        this.m_Queue.EnqueueEvent(data.orderData.DispenserInfo.tEventMessageCopyResult[i]);
                    }
                }
                // For the first entry matching the ID that is not COMPLETE: under AllStop the
                // entry becomes HOL without saving, so oldState still holds the value saved at
                // transfer. Otherwise the entry restores oldState. The exception is an entry in
                // WAIT with DispenserDistributionError set, which stays in WAIT.
                for (int i = 0; i < wholeData.printOutImage.Count; i++)
                {
                    if (wholeData.printOutImage[i].Order_ID == orderEvent.Order_ID)
                    {
                        if (wholeData.printOutImage[i].state != eWholeDataState.COMPLETE)
                        {
                            if (wholeData.AllStop)
                            {
                                this.changeWholeStatePrintOutImageOrderState(wholeData, i, eWholeDataState.HOL);
                            }
                            else if ((wholeData.printOutImage[i].state != eWholeDataState.WAIT) || !data.orderData.DispenserInfo.DispenserDistributionError)
                            {
                                this.changeWholeStatePrintOutImageOrderState(wholeData, i, wholeData.printOutImage[i].oldState);
                            }
                        }
                        break;
                    }
                }
            }
            else if (messageID == EvtMsg.EVENT_HIGH_PRIORITY_WHOLE)
            {
                // Rebuilds printOutImage so that entries whose Order_ID appears in acqImage come
                // first, in acqImage order, followed by the rest in their previous order. For
                // example, [A, B, C] with acqImage [C, A] becomes [C, A, B]. RemoveAt followed by
                // an immediate break keeps the inner index valid, and only one entry is taken per
                // acquisition item.
                List<tWholeData_PRINT_OUTIMAGE_ITEM> item;
                int num;
                int num3;
                item = new List<tWholeData_PRINT_OUTIMAGE_ITEM>();
                for (num = 0; num < wholeData.acqImage.Count; num++)
                {
                    for (num3 = 0; num3 < wholeData.printOutImage.Count; num3++)
                    {
                        if (wholeData.acqImage[num].Order_ID == wholeData.printOutImage[num3].Order_ID)
                        {
                            item.Add(wholeData.printOutImage[num3]);
                            wholeData.printOutImage.RemoveAt(num3);
                            break;
                        }
                    }
                }
                if (wholeData.printOutImage.Count > 0)
                {
                    for (int i = 0; i < wholeData.printOutImage.Count; i++)
                    {
                        item.Add(wholeData.printOutImage[i]);
                    }
                }
                // wholeData arrives by ref, so the caller sees the new list instance.
                wholeData.printOutImage = item;
                EventMessageOrderID orderEvent = (EventMessageOrderID) inEvent;
                // deleteFlg starts false and is passed into CheckDeleteOrder. With an empty
                // Order_ID, the check is skipped and ReloadQue4ExpressOrder runs with the empty
                // ID.
                bool deleteFlg = false;
                if (orderEvent.Order_ID != string.Empty)
                {
                    deleteFlg = this.m_outImageCreate.CheckDeleteOrder(deleteFlg, orderEvent.Order_ID);
                    this.m_OrderLog.LogToMemory(3, $"[{orderEvent.Order_No_Disp}]RECV  EvtMsg.EVENT_HIGH_PRIORITY_WHOLE  /CALL CheckDeleteOrder() : deleteFlg = {deleteFlg}");
                }
                if (!deleteFlg)
                {
                    this.m_outImageCreate.ReloadQue4ExpressOrder(orderEvent.Order_ID);
                    this.m_OrderLog.LogToMemory(3, $"[{orderEvent.Order_No_Disp}]RECV  EvtMsg.EVENT_HIGH_PRIORITY_WHOLE  CALL ReloadQue4ExpressOrder() : deleteFlg = {deleteFlg}");
                }
                List<string> printQueue;
                List<bool> used;
                // The queue and used lists are derived from the reordered wholeData, so
                // m_outImageCreate follows the new order.
                MainControl.MakePrintOutImageList(wholeData, out printQueue, out used);
                this.m_outImageCreate.ChangePrintQueue(printQueue, used);
            }
            else
            {
                // The sub-loop and the order edits below run only while the level-2 slot is
                // PRINT_OUTIMAGE_LOOP.
                if (this.state[2, 2] == eWholeState.PRINT_OUTIMAGE_LOOP)
                {
                    if (messageID == EvtMsg.EVENT_CHANGE_ORDER_WHOLE)
                    {
                        EventMessageChangeOrder order = (EventMessageChangeOrder) inEvent;
                        this.m_OrderLog.LogToMemory(3, $"[{order.Order_No_Disp}]オーダーの登録・変更(PRINT_OUTIMAGE) : procType={order.procType} : state={order.state}");
                        // Only registration and key change are acted on; any other procType is
                        // logged here and otherwise ignored.
                        switch (order.procType)
                        {
                            case EventMessageChangeOrder_procType.J_REGIST:
                                this.registrationPrintOutImageState(order, ref wholeData);
                                break;

                            case EventMessageChangeOrder_procType.J_KEY_CHANGE:
                                this.changePrintOutImageState(order.Order_ID, order.state, ref wholeData);
                                break;
                        }
                    }
                    else if (messageID == EvtMsg.EVENT_INSERT_BEFORE_WHOLE)
                    {
                        EventMessageOrderID orderEvent = (EventMessageOrderID) inEvent;
                        // Insert-before swaps the matching entry with its predecessor. The search
                        // starts at index 1, so the head cannot move up. For example, [A, B, C]
                        // with C gives [A, C, B]. If the ID is missing or is at the head, the list
                        // is unchanged, but the reorder call and the queue push still run.
                        if (wholeData.printOutImage.Count > 1)
                        {
                            for (int num = 1; num < wholeData.printOutImage.Count; num++)
                            {
                                if (wholeData.printOutImage[num].Order_ID == orderEvent.Order_ID)
                                {
                                    tWholeData_PRINT_OUTIMAGE_ITEM item = wholeData.printOutImage[num - 1];
                                    wholeData.printOutImage[num - 1] = wholeData.printOutImage[num];
                                    wholeData.printOutImage[num] = item;
                                    break;
                                }
                            }
                            this.changePrintOutImageOrder(ref wholeData);
                            List<string> printQueue;
                            List<bool> used;
                            MainControl.MakePrintOutImageList(wholeData, out printQueue, out used);
                            this.m_outImageCreate.ChangePrintQueue(printQueue, used);
                        }
                    }
                    else if (messageID == EvtMsg.EVENT_INSERT_AFTER_WHOLE)
                    {
                        EventMessageOrderID orderEvent = (EventMessageOrderID) inEvent;
                        // Insert-after swaps the matching entry with its successor. The search
                        // stops before the last index, so the tail cannot move down. For example,
                        // [A, B, C] with A gives [B, A, C].
                        if (wholeData.printOutImage.Count > 1)
                        {
                            for (int num = 0; num < (wholeData.printOutImage.Count - 1); num++)
                            {
                                if (wholeData.printOutImage[num].Order_ID == orderEvent.Order_ID)
                                {
                                    tWholeData_PRINT_OUTIMAGE_ITEM item = wholeData.printOutImage[num + 1];
                                    wholeData.printOutImage[num + 1] = wholeData.printOutImage[num];
                                    wholeData.printOutImage[num] = item;
                                    break;
                                }
                            }
                            this.changePrintOutImageOrder(ref wholeData);
                            List<string> printQueue;
                            List<bool> used;
                            MainControl.MakePrintOutImageList(wholeData, out printQueue, out used);
                            this.m_outImageCreate.ChangePrintQueue(printQueue, used);
                        }
                    }
                    else if (messageID == EvtMsg.EVENT_INSERT_TOP_WHOLE)
                    {
                        EventMessageOrderID orderEvent = (EventMessageOrderID) inEvent;
                        // Moves the matching entry out of printOutImage to the front of
                        // ResultPrintOutImage. Unlike the swap events, this does not push a
                        // rebuilt queue to m_outImageCreate.
                        for (int num = 0; num < wholeData.printOutImage.Count; num++)
                        {
                            if (wholeData.printOutImage[num].Order_ID == orderEvent.Order_ID)
                            {
                                tWholeData_PRINT_OUTIMAGE_ITEM item = wholeData.printOutImage[num];
                                wholeData.ResultPrintOutImage.Insert(0, item);
                                wholeData.printOutImage.RemoveAt(num);
                                break;
                            }
                        }
                    }
                    else if (messageID == EvtMsg.EVENT_INSERT_TOP_CANCEL_WHOLE)
                    {
                        EventMessageOrderID orderEvent = (EventMessageOrderID) inEvent;
                        // The cancelled entry is appended at the end of printOutImage rather than
                        // put back where it was. For example, [B, C] plus A gives [B, C, A].
                        for (int num = 0; num < wholeData.ResultPrintOutImage.Count; num++)
                        {
                            if (wholeData.ResultPrintOutImage[num].Order_ID == orderEvent.Order_ID)
                            {
                                wholeData.printOutImage.Add(wholeData.ResultPrintOutImage[num]);
                                wholeData.ResultPrintOutImage.RemoveAt(num);
                                break;
                            }
                        }
                    }
                    else if ((messageID == EvtMsg.EVENT_CHANGE_PRINTER_WHOLE) || (messageID == EvtMsg.EVENT_CHANGE_PRINTER_HD))
                    {
                        // This branch comes before the sub-state dispatch, so a printer change
                        // interrupts any sub-state. Each request increments
                        // m_nPRINT_OUTIMAGE_LOOP_CHANGE_PRINTER, and the CHANGE_PRINTER branch
                        // later compares that count with the initializations received.
                        this.changeStateW(3, 2, eWholeState.PRINT_OUTIMAGE_LOOP_CHANGE_PRINTER);
                        this.m_nPRINT_OUTIMAGE_LOOP_CHANGE_PRINTER++;
                        this.m_OrderLog.LogToMemory(3, $"[CHANGE_PRINTER]  RECV  EVENT_CHANGE_PRINTER_WHOLE  ( statePRINT_OUTIMAGE )");
                    }
                    else
                    {
                        if (this.state[3, 2] == eWholeState.PRINT_OUTIMAGE_LOOP_STOP)
                        {
                            // In STOP, a tick moves to START only when checkProcPrintOutImageOrder
                            // reports work. Either way the timer is re-armed and the method
                            // returns.
                            if (messageID == EvtMsg.EVENT_TIMEOUT_PRINT_OUTIMAGE_ORDER)
                            {
                                if (this.checkProcPrintOutImageOrder(ref wholeData))
                                {
                                    this.changeStateW(3, 2, eWholeState.PRINT_OUTIMAGE_LOOP_START);
                                }
                                EventMessage eventMessage = new EventMessage {
                                    MessageID = EvtMsg.EVENT_TIMEOUT_PRINT_OUTIMAGE_ORDER
                                };
                                this.m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_PRINT_OUTIMAGE_ORDER, 0x3e8, eventMessage);
                                return;
                            }
                            // A stop request parks the loop in PAUSE but keeps the tick running.
                            // Execution then falls through to the initialize check, which cannot
                            // match this message ID.
                            if (messageID == EvtMsg.EVENT_POI_STOP_REQ)
                            {
                                this.changeStateW(3, 2, eWholeState.PRINT_OUTIMAGE_LOOP_PAUSE);
                                EventMessage eventMessage2 = new EventMessage {
                                    MessageID = EvtMsg.EVENT_TIMEOUT_PRINT_OUTIMAGE_ORDER
                                };
                                this.m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_PRINT_OUTIMAGE_ORDER, 0x3e8, eventMessage2);
                            }
                            // Re-registers the order as WAIT by enqueuing a J_REGIST change-order
                            // event, but only when out-print or out-index is ON. That event comes
                            // back through the EVENT_CHANGE_ORDER_WHOLE branch above.
                            if (messageID == EvtMsg.EVENT_STATE_INITIALIZE)
                            {
                                EventMessageOrderID orderEvent = (EventMessageOrderID) inEvent;
                                tOrderData data;
                                OrderDataAcc.LoadOrderData(orderEvent.Order_ID, out data);
                                if ((data.orderData.OutPrintSw == eOnOff.ON) || (data.orderData.OutIndexSw == eOnOff.ON))
                                {
                                    EventMessageChangeOrder order = new EventMessageChangeOrder {
                                        MessageID = EvtMsg.EVENT_CHANGE_ORDER_WHOLE,
                                        procType = EventMessageChangeOrder_procType.J_REGIST,
                                        state = eWholeDataState.WAIT,
                                        Order_ID = data.evtData.Order_ID,
                                        Order_No_Disp = data.orderData.Order_No_Disp,
                                        priority = data.orderData.priority,
                                        scheduleTime = data.orderData.scheduleTime,
                                        nowTime = data.orderData.nowTime
                                    };
                                    this.m_Queue.EnqueueEvent(order);
                                }
                            }
                        }
                        else if (this.state[3, 2] == eWholeState.PRINT_OUTIMAGE_LOOP_START)
                        {
                            // If checkProcPrintOutImageOrder reports work, procJudgeListReq runs.
                            // If it reports none but checkProcPrintOutImageOrderComplete is true,
                            // procJudgeListReq still runs. If both are false, the loop drops back
                            // to STOP. The timer is re-armed in all three cases.
                            if (messageID == EvtMsg.EVENT_TIMEOUT_PRINT_OUTIMAGE_ORDER)
                            {
                                if (!this.checkProcPrintOutImageOrder(ref wholeData))
                                {
                                    if (!this.checkProcPrintOutImageOrderComplete(wholeData))
                                    {
                                        this.changeStateW(3, 2, eWholeState.PRINT_OUTIMAGE_LOOP_STOP);
                                    }
                                    else
                                    {
                                        this.procJudgeListReq(wholeData);
                                    }
                                }
                                else
                                {
                                    this.procJudgeListReq(wholeData);
                                }
                                EventMessage eventMessage3 = new EventMessage {
                                    MessageID = EvtMsg.EVENT_TIMEOUT_PRINT_OUTIMAGE_ORDER
                                };
                                this.m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_PRINT_OUTIMAGE_ORDER, 0x3e8, eventMessage3);
                            }
                            else if (messageID == EvtMsg.EVENT_POI_STOP_REQ)
                            {
                                this.changeStateW(3, 2, eWholeState.PRINT_OUTIMAGE_LOOP_PAUSE);
                                EventMessage eventMessage4 = new EventMessage {
                                    MessageID = EvtMsg.EVENT_TIMEOUT_PRINT_OUTIMAGE_ORDER
                                };
                                this.m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_PRINT_OUTIMAGE_ORDER, 0x3e8, eventMessage4);
                            }
                        }
                        else if (this.state[3, 2] == eWholeState.PRINT_OUTIMAGE_LOOP_PAUSE)
                        {
                            // In PAUSE a tick does no work; it only re-arms the timer, so polling
                            // resumes as soon as the sub-state leaves PAUSE.
                            if (messageID == EvtMsg.EVENT_TIMEOUT_PRINT_OUTIMAGE_ORDER)
                            {
                                EventMessage eventMessage6 = new EventMessage {
                                    MessageID = EvtMsg.EVENT_TIMEOUT_PRINT_OUTIMAGE_ORDER
                                };
                                this.m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_PRINT_OUTIMAGE_ORDER, 0x3e8, eventMessage6);
                                return;
                            }
                            // The two overwrite responses both call ChangePrintOutImageState, and
                            // any other response leaves the state unchanged. The cast throws if
                            // inEvent is not an EventMessageHDCheckAttnRes.
                            if (messageID == EvtMsg.EVENT_HDCOMPLETE_ATTN_WHOLE)
                            {
                                EventMessageHDCheckAttnRes res = (EventMessageHDCheckAttnRes) inEvent;
                                if (res.Response == eATTENTION_RESPONSE.NOZI_OUTPORG_EVT_OVERWRITE)
                                {
                                    this.ChangePrintOutImageState(ref wholeData);
                                }
                                else if (res.Response == eATTENTION_RESPONSE.NOZI_OUTPORG_EVT_OVERWRITE_RETRY_CREATE)
                                {
                                    this.ChangePrintOutImageState(ref wholeData);
                                }
                            }
                            else if (messageID == EvtMsg.EVENT_EXCEED_ATTENTION_TIMEOUT_DISK_WHOLE_TIME)
                            {
                                // The disk-attention timeout and the clear event both try to leave
                                // PAUSE. That succeeds only if the drive-space check in
                                // ChangePrintOutImageStateTimeOut passes.
                                this.ChangePrintOutImageStateTimeOut(ref wholeData);
                            }
                            else if (messageID == EvtMsg.EVENT_CLEAR_ATTENTION_DISK_WHOLE_TIME)
                            {
                                this.ChangePrintOutImageStateTimeOut(ref wholeData);
                            }
                        }
                        else if (this.state[3, 2] == eWholeState.PRINT_OUTIMAGE_LOOP_CHANGE_PRINTER)
                        {
                            // Each initialization received during a printer change sets the flag,
                            // counts the initialization, and re-registers the order as in STOP. It
                            // then decides whether the change is finished.
                            if (messageID == EvtMsg.EVENT_STATE_INITIALIZE)
                            {
                                this.m_bPOI_STATE_INITIALIZE_received = true;
                                this.m_nEVENT_STATE_INITIALIZE_outimage = this.m_nEVENT_STATE_INITIALIZE_outimage + 1;
                                EventMessageOrderID orderEvent = (EventMessageOrderID) inEvent;
                                tOrderData data2;
                                OrderDataAcc.LoadOrderData(orderEvent.Order_ID, out data2);
                                if ((data2.orderData.OutPrintSw == eOnOff.ON) || (data2.orderData.OutIndexSw == eOnOff.ON))
                                {
                                    EventMessageChangeOrder order2 = new EventMessageChangeOrder {
                                        MessageID = EvtMsg.EVENT_CHANGE_ORDER_WHOLE,
                                        procType = EventMessageChangeOrder_procType.J_REGIST,
                                        state = eWholeDataState.WAIT,
                                        Order_ID = data2.evtData.Order_ID,
                                        Order_No_Disp = data2.orderData.Order_No_Disp,
                                        priority = data2.orderData.priority,
                                        scheduleTime = data2.orderData.scheduleTime,
                                        nowTime = data2.orderData.nowTime
                                    };
                                    this.m_Queue.EnqueueEvent(order2);
                                }
                                // The change finishes when the initialization count reaches the
                                // number of change-printer requests. For example, with two
                                // requests the first initialization gives 1, which does not match,
                                // and the second gives 2, which exits to LOOP/STOP. Exiting resets
                                // both counters. The ChangePrinterCount cleared here belongs to
                                // the local data2.
                                if (this.m_nPRINT_OUTIMAGE_LOOP_CHANGE_PRINTER == this.m_nEVENT_STATE_INITIALIZE_outimage)
                                {
                                    this.changeStateW(2, 2, eWholeState.PRINT_OUTIMAGE_LOOP);
                                    this.changeStateW(3, 2, eWholeState.PRINT_OUTIMAGE_LOOP_STOP);
                                    this.m_nEVENT_STATE_INITIALIZE_outimage = 0;
                                    this.m_nPRINT_OUTIMAGE_LOOP_CHANGE_PRINTER = 0;
                                    data2.orderData.DispenserInfo.ChangePrinterCount = 0;
                                }
                                else if (data2.orderData.DispenserInfo.ChangeOutImageCount == this.m_nEVENT_STATE_INITIALIZE_outimage)
                                {
                                    this.changeStateW(2, 2, eWholeState.PRINT_OUTIMAGE_LOOP);
                                    this.changeStateW(3, 2, eWholeState.PRINT_OUTIMAGE_LOOP_STOP);
                                    this.m_nEVENT_STATE_INITIALIZE_outimage = 0;
                                    this.m_nPRINT_OUTIMAGE_LOOP_CHANGE_PRINTER = 0;
                                }
                                else
                                {
                                    // Neither count matched, so the sub-state stays CHANGE_PRINTER
                                    // and both counters are logged.
                                    this.m_OrderLog.LogToMemory(3, $"***** m_nPRINT_OUTIMAGE_LOOP_CHANGE_PRINTER : {this.m_nPRINT_OUTIMAGE_LOOP_CHANGE_PRINTER},  m_nEVENT_STATE_INITIALIZE_outimage : {this.m_nEVENT_STATE_INITIALIZE_outimage} *****");
                                }
                                EventMessage eventMessage5 = new EventMessage {
                                    MessageID = EvtMsg.EVENT_TIMEOUT_PRINT_OUTIMAGE_ORDER
                                };
                                // The timer is re-armed whether or not the change finished, so
                                // after an exit to STOP the next tick resumes polling.
                                this.m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_PRINT_OUTIMAGE_ORDER, 0x3e8, eventMessage5);
                                this.m_OrderLog.LogToMemory(3, $"[CHANGE_PRINTER]  RECV  EVENT_STATE_INITIALIZE  ( statePRINT_OUTIMAGE )");
                            }
                        }
                    }
                }
            }
        }
    }
}
