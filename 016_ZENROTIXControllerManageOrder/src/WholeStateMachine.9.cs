/*
 * Handles media-output events in the whole-state machine. When an output job ends, it refreshes
 * the operator screen for the orders in the same output batch, or falls back to scanning per-order
 * XML files under a temp folder. When an order moves from in-process to result, it drops the
 * order's batch from wholeData.mediaOut, re-queues the move event for the batch's other orders,
 * and may stop the media management loop behind a timeout timer. Screen updates are appended as
 * OpeScreenOrderItemEvent objects to the caller's screenEvent list rather than sent directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;

namespace ZENROTIX.Controller.ManageOrder
{
    public partial class WholeStateMachine
    {
        /// <summary>
        /// End-of-output-job handler: inEvent must be an EventMessageEndOutJob or the cast throws.
        /// </summary>
        private void procEVENT_3B31_ex(
          object inEvent,
          ref tWholeData wholeData,
          ref List<object> screenEvent)
        {
            ZENROTIX.OutDeviceIf.OutDeviceRenveRex.EventMessageEndOutJob eventMessageEndOutJob = (ZENROTIX.OutDeviceIf.OutDeviceRenveRex.EventMessageEndOutJob)inEvent;
            this.m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT][" + eventMessageEndOutJob.Order_No_Disp + "]EvtMsg.EVENT_3B31_ex received, mes.Order_ID==[" + eventMessageEndOutJob.Order_ID + "]");
            // The fallback runs only when SearchMediaOutList reports no match, but the batch loop
            // below still runs either way.
            if (!this.SearchMediaOutList(eventMessageEndOutJob.Order_ID, ref wholeData))
                this.CheckMediaFinishedOrders(eventMessageEndOutJob.Order_ID, ref screenEvent);
            for (int index1 = 0; index1 < wholeData.mediaOut.Count; ++index1)
            {
                for (int index2 = 0; index2 < wholeData.mediaOut[index1].Order_IDs.Count; ++index2)
                {
                    if (wholeData.mediaOut[index1].Order_IDs[index2] == eventMessageEndOutJob.Order_ID)
                    {
                        // Refreshes every order in the first batch that contains the event's ID,
                        // the event's own order included, then returns, so later batches holding
                        // the same ID are not visited.
                        for (int index3 = 0; index3 < wholeData.mediaOut[index1].Order_IDs.Count; ++index3)
                            this.UpdateScreenOrderInfo(wholeData.mediaOut[index1].Order_IDs[index3], ref screenEvent);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Marks the given order as media-finished on screen, then also marks every order whose
        /// output XML is stored in a matching folder under the temp media-out directory.
        /// </summary>
        private void CheckMediaFinishedOrders(string strOrderID, ref List<object> screenEvent)
        {
            this.m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT] CheckMediaFinishedOrders called. " + strOrderID);
            try
            {
                this.UpdateScreenOrderInfo(strOrderID, ref screenEvent);
                // The path is resolved against the process's current directory, so the result
                // depends on where the program was started.
                DirectoryInfo directoryInfo1 = new DirectoryInfo(Path.GetFullPath("..\\Tmp\\MEDIA_OUT"));
                // The pattern matches any folder whose name starts with the order ID, so ID "A1"
                // also picks up a folder named "A12".
                foreach (FileSystemInfo directory in directoryInfo1.GetDirectories(strOrderID + "*"))
                {
                    DirectoryInfo directoryInfo2 = new DirectoryInfo(directory.FullName);
                    foreach (FileSystemInfo file in directoryInfo2.GetFiles("*.xml"))
                    {
                        MediaOutInfo item;
                        // Files that fail to load into MediaOutInfo are skipped without logging.
                        if (XmlAccess.XMLFile2Struct<MediaOutInfo>(file.FullName, out item))
                            this.UpdateScreenOrderInfo(item.m_FstrOrderNo, ref screenEvent);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as a missing MEDIA_OUT directory, is logged and swallowed;
                // screen events added before the failure stay in the list.
                this.m_OrderLog.LogToMemory(0, string.Format("Exception : {0} : {1}", ex.Message, ex.GetType().ToString()));
                CCommonLog.putLogStackTrace(this.m_OrderLog, ex.StackTrace);
                this.m_OrderLog.LogToMemory(0, "★[MEDIA_OUT_MANAGEMENT] CheckMediaFinishedOrders error: " + strOrderID);
            }
        }

        /// <summary>
        /// Does nothing when the order's stored data cannot be loaded, so unknown IDs produce no
        /// screen event.
        /// </summary>
        private void UpdateScreenOrderInfo(string strOrderID, ref List<object> screenEvent)
        {
            tOrderData orderData;
            if (!OrderDataAcc.LoadOrderData(strOrderID, out orderData))
                return;
            this.Send0x0040(orderData, ref screenEvent);
        }

        private void Send0x0040(tOrderData orderData, ref List<object> screenEvent)
        {
            // The media-finished flag is set on the display data that goes into the screen event;
            // nothing here writes it back to stored order data.
            orderData.dispData.m_bMediaFinished = true;
            OpeScreenOrderItemEvent scrnEv = new OpeScreenOrderItemEvent();
            scrnEv.item = orderData.dispData;
            scrnEv.updateFlg = true;
            scrnEv.messageID = eOpeScrnMessage.TALMEVEX_NORMALITY_INFORMATION_UPDATE_HAS_CHANGED;
            screenEvent.Add(scrnEv);
            this.m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT] m_bMediaFinished=true: " + orderData.orderData.Order_ID);
        }

        /// <summary>
        /// In-process-to-result handler: finds the batch holding the order and acts on that batch's
        /// state; SendMediaNo is called afterwards whether or not a batch matched.
        /// </summary>
        private void procEVENT_MEDIA_MOVE_IN_PROCESS_TO_RESULT(
          object inEvent,
          tWholeData wholeData)
        {
            EventMessageOrderID eventMessageOrderID = (EventMessageOrderID)inEvent;
            this.m_OrderLog.LogToMemory(3, string.Format("★[MEDIA_OUT_MANAGEMENT][{0}]EvtMsg.EVENT_MEDIA_MOVE_IN_PROCESS_TO_RESULT received", eventMessageOrderID.Order_No_Disp));
            // Logs every batch's state before any is removed, to trace which branch is taken
            // below.
            for (int index = 0; index < wholeData.mediaOut.Count; ++index)
                this.m_OrderLog.LogToMemory(3, string.Format("★[MEDIA_OUT_MANAGEMENT][{0}]wholeData.mediaOut[{1}].state={2}", eventMessageOrderID.Order_No_Disp, index, wholeData.mediaOut[index].state));
            bool flag = false;
            for (int index1 = 0; index1 < wholeData.mediaOut.Count; ++index1)
            {
                for (int index2 = 0; index2 < wholeData.mediaOut[index1].Order_IDs.Count; ++index2)
                {
                    if (wholeData.mediaOut[index1].Order_IDs[index2] == eventMessageOrderID.Order_ID)
                    {
                        tOrderData orderData;
                        // The load result is ignored; state03[3] is read from whatever orderData
                        // holds afterwards.
                        OrderDataAcc.LoadOrderData(eventMessageOrderID.Order_ID, out orderData);
                        this.m_OrderLog.LogToMemory(3, string.Format("★[MEDIA_OUT_MANAGEMENT][{0}]orderData.state03[3] = {1}", eventMessageOrderID.Order_No_Disp, orderData.state03[3]));
                        // In the normal process state the batch is removed unconditionally and the
                        // other orders in it each get their own EVENT_3B35 queued.
                        if (wholeData.mediaOut[index1].state == eWholeDataState.MEDIA_OUT_PROCESS)
                        {
                            for (int index3 = 0; index3 < wholeData.mediaOut[index1].Order_IDs.Count; ++index3)
                            {
                                if (wholeData.mediaOut[index1].Order_IDs[index3] != eventMessageOrderID.Order_ID)
                                {
                                    EventMessageOrderID eventMessageOrderID1 = new EventMessageOrderID();
                                    eventMessageOrderID1.MessageID = EvtMsg.EVENT_3B35_MEDIA_MOVE_IN_PROCESS_TO_RESULT;
                                    eventMessageOrderID1.Order_ID = wholeData.mediaOut[index1].Order_IDs[index3];
                                    this.m_Queue.EnqueueEvent(eventMessageOrderID1);
                                }
                            }
                            wholeData.mediaOut.RemoveAt(index1);
                            // The loop is stopped only when this order's state03[3] is 0 and no
                            // batches remain; otherwise management keeps running for the rest.
                            if ((int)orderData.state03[3] == 0 && wholeData.mediaOut.Count == 0)
                            {
                                this.changeStateW(3, 13, eWholeState.MEDIA_OUT_MANAGEMENT_LOOP_STOP);
                                EventMessage eventMessage = new EventMessage();
                                eventMessage.MessageID = EvtMsg.EVENT_3B77_MEDIA_MANAGE_TIMEOUT;
                                // The timeout event EVENT_3B77 is delivered later through the
                                // timer, with 1000 as the duration argument.
                                this.m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_MEDIA_MANAGE, 1000, (object)eventMessage);
                            }
                            flag = true;
                            break;
                        }
                        // During the file-update state the batch is released only once state03[3]
                        // is 0; this branch never stops the management loop.
                        if (wholeData.mediaOut[index1].state == eWholeDataState.MEDIA_OUT_FILE_UPDATE_PROCESS && (int)orderData.state03[3] == 0)
                        {
                            for (int index3 = 0; index3 < wholeData.mediaOut[index1].Order_IDs.Count; ++index3)
                            {
                                if (wholeData.mediaOut[index1].Order_IDs[index3] != eventMessageOrderID.Order_ID)
                                {
                                    EventMessageOrderID eventMessageOrderID1 = new EventMessageOrderID();
                                    eventMessageOrderID1.MessageID = EvtMsg.EVENT_3B35_MEDIA_MOVE_IN_PROCESS_TO_RESULT;
                                    eventMessageOrderID1.Order_ID = wholeData.mediaOut[index1].Order_IDs[index3];
                                    this.m_Queue.EnqueueEvent(eventMessageOrderID1);
                                }
                            }
                            wholeData.mediaOut.RemoveAt(index1);
                            flag = true;
                            break;
                        }
                        // A batch already at process end is removed and the loop stopped
                        // regardless of state03[3] or remaining batches.
                        if (wholeData.mediaOut[index1].state == eWholeDataState.MEDIA_OUT_PROCESS_END)
                        {
                            wholeData.mediaOut.RemoveAt(index1);
                            this.changeStateW(3, 13, eWholeState.MEDIA_OUT_MANAGEMENT_LOOP_STOP);
                            EventMessage eventMessage = new EventMessage();
                            eventMessage.MessageID = EvtMsg.EVENT_3B77_MEDIA_MANAGE_TIMEOUT;
                            this.m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_MEDIA_MANAGE, 1000, (object)eventMessage);
                            flag = true;
                            break;
                        }
                        // Reached when the matching batch is in none of the handled states, or in
                        // file update with a non-zero state03[3]; a dialog appears only in system
                        // check mode, and the search continues.
                        if (CRegAcc.GetSystemCheckMode)
                            MessageBox.Show("メディア出力中断処理が正常に実行されませんでした。", "システムチェックモード[メインC-009]", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
                // Breaking out is required because RemoveAt has shifted the list, so continuing
                // with the same indexes would skip or misread entries.
                if (flag)
                    break;
            }
            this.SendMediaNo(wholeData);
        }

        /// <summary>
        /// Takes wholeData by value and returns the updated copy, so the caller must store the
        /// return value to keep the changes.
        /// </summary>
        private tWholeData procEVENT_3B32(
          object inEvent,
          tWholeData wholeData)
        {
            EventMessageOrderID eventMessageOrderID = (EventMessageOrderID)inEvent;
            this.m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT]EvtMsg.EVENT_3B32 received, mes.Order_ID==[" + eventMessageOrderID.Order_ID + "]");
            int iProcessingOrderIdIndex;
            this.iFindProcessingOrderIdIndex(eventMessageOrderID.Order_ID, ref wholeData, out iProcessingOrderIdIndex);
            // Only indexes above zero are set to reserved; index 0 is logged but left unchanged,
            // and -1 (not found) skips both steps.
            if (iProcessingOrderIdIndex > 0)
                wholeData.listLabelIndexItem[iProcessingOrderIdIndex].eStage = e_STAGE.STAGE_RESERVED;
            if (iProcessingOrderIdIndex != -1)
                this.m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT]wholeData.listLabelIndexItem[iProcessingOrderIdIndex].eStage==[" + (object)wholeData.listLabelIndexItem[iProcessingOrderIdIndex].eStage + "]");
            // Counts every received event, including ones whose order ID was not found.
            ++wholeData.mediaOutRecieveCount;
            this.mediaOutEndProc2(ref wholeData, eventMessageOrderID.Order_ID);
            return wholeData;
        }
    }
}
