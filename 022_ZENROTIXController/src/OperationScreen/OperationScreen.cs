/*
 * Runs the operation screen's event side. Producers call EnqueueEvent, and a pool thread in
 * AsyncDequeue waits on a counting semaphore, takes one object per wake-up, maps its exact runtime
 * type to a message ID and calls the matching handler. The handlers edit the shared
 * OprationScreenValue lists (orders in process, finished orders, search results, printers,
 * scanner) and ask proOperationFrm to redraw. A second pool thread has its own queue and
 * semaphore, so the price-sheet dialog can be shown without stalling the main loop. Order changes
 * go back through ManageQueueBuffer, and print totals go to another module as IPC message 0x3254;
 * the constructor must run first because it creates the semaphores and starts both threads.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;

using ZENROTIX.IPC;
using ZENROTIX.DB.manageOrder;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;

namespace ZENROTIX.Controller.OperationScreen
{
    /// <summary>
    /// OperationScreenクラス
    /// </summary>
	public class OperationScreen
	{
        #region -- define --
        /// <summary>セマフォ名</summary>
        private const string TALMEVEX_OPERATION_SCREEN_SEMAPHO_NAME = "semaphore_ctrlOperationScreen";
        /// <summary>セマフォ名</summary>
        private const string TALMEVEX_ENDING_CHECK_SEMAPHO_NAME = "semaphore_ctrlEndingCheck";
        /// <summary>セマフォ名</summary>
        private const string TALMEVEX_ORDER_INFORMATION_SCN_SEMAPHO_NAME = "semaphore_ctrlOrderInfo";
        /// <summary>価格シート打ち出し確認画面セマフォ名</summary>
        private const string TALMEVEX_PRICE_CHECK_SCREEN_SEMAPHO_NAME = "semaphore_TALMEVEX_PRICE_CHECK_SCREEN_SEMAPHO_NAME";
        #endregion
        #region -- private method --
        /// <summary>価格シート打ち出し確認画面</summary>
        private frmPricingSheetCheck priceCheck = null;
        #endregion

        #region -- private field --
        /// <summary>セマフォ</summary>
        private static Semaphore m_semaphore = null;
        /// <summary>セマフォ</summary>
        private static Semaphore m_opeSemaphore = null;
        /// <summary>operationscreen用セマフォ</summary>
        private static Semaphore m_opeOrderInfoSemaphore = null;
        /// <summary>キュー</summary>
        private static Queue<object> m_ScrnQue = new Queue<object>();
        /// <summary>Message/Eventキュー</summary>
        private ManageQueueBuffer m_QueueBuffer = null;
        /// <summary>関数終了フラグ</summary>
        public bool m_EndFlag = false;
        /// <summary>オペレーション画面表示用情報構造体</summary>
        public OprationScreenValue m_opeScrnVal = null;
        /// <summary>オペレーション画面</summary>
        private proOperationFrm m_proOpeFrm = null;
        /// <summary>価格シート打ち出し確認画面キュー</summary>
		private static Queue<object> m_PriceChekcScreenQueue = new Queue<object>();
        /// <summary>価格シート打ち出し確認画面ロックオブジェクト</summary>
		private readonly object m_PriceChekcScreenLockObject = new object();
        /// <summary>価格シート打ち出し確認画面セマフォ</summary>
        private static Semaphore m_PriceChekcScreenSemaphore = null;
        /// <summary>価格シート打ち出し確認画面関数終了フラグ</summary>
        private bool m_PriceChekcScreenEndFlag = false;
        /// <summary>通信中オーダー待ち(無効化)リスト</summary>
        private List<string> waitResDisableOrder = new List<string>();
        /// <summary>DB情報（(オーダー履歴データベース)</summary>
        private manageOrderData m_dc = null;

        /// <summary>開始チェック画面</summary>
        private frmStartingCheck startingCheckFrm = null;
        #endregion

        #region -- private void updata method --

        /// <summary>まだキューに残っている情報の表示更新要求</summary>
        private void func0x0700(object opeScreenObj) { OpeOrderInfoQueuingFunc(opeScreenObj); }


        /// <summary>
        /// 終業点検用キューイング処理関数
        /// </summary>
        /// <param name="obj">キューに突っ込みたい情報</param>
        /// <returns>正常 : true / 異常 : false</returns>
        private bool OpeOrderInfoQueuingFunc(Object obj)
        {
            // Any failure is turned into a false return, so callers never see an exception from
            // this method. The outer catch covers work outside the inner lock, such as the null
            // test and the final log call.
            try
            {
                bool ret = true;

                // A queue that has not been created counts as a failure here and returns false.
                // QueuingFunc treats the same case differently: it skips the item and still
                // returns true.
                if (OpeOrderInfoQueueDefine.OpeOrderInfoQueue != null)
                {
                    // The queue instance itself is the lock. This pairing only holds with code
                    // that locks the same OpeOrderInfoQueue object around its Dequeue.
                    lock (OpeOrderInfoQueueDefine.OpeOrderInfoQueue)
                    {   // ここから
                        try
                        {
                            OpeOrderInfoQueueDefine.OpeOrderInfoQueue.Enqueue(obj);
                            // Release comes after Enqueue, one per item, so a thread woken by this
                            // semaphore finds at least one item waiting. Release throws once the
                            // count would pass the maximum of 500 set in the constructor. In that
                            // case the item stays queued and the method reports false.
                            m_opeOrderInfoSemaphore.Release(1);
                        }
                        catch (Exception e)
                        {
                            CCommonLog.opeLog.LogToMemory(LogDefine.LOG_ERROR, String.Format("[OperationFunc       ] OpeOrderInfoQueuingFunc "));
                            CCommonLog.opeLog.LogToMemory(LogDefine.LOG_ERROR, "[OperationFunc       ]" + e.Message + " : " + e.GetType().ToString());
                            CCommonLog.putLogStackTrace(CCommonLog.opeLog, e.StackTrace);
                            CCommonLog.opeLog.FileOut();
                            ret = false;
                        }
                    }   // ここまで
                    // This log is written on success and after a caught failure alike, because it
                    // sits outside the inner try.
                    CCommonLog.opeLog.LogToMemory(LogDefine.LOG_INFO, String.Format("[OperationFunc       ] OpeOrderInfoQueuingFunc  Queuing Finished in RequestQueuing"));
                    return ret;
                }
                else
                    return false;
            }
            catch (Exception e)
            {
                CCommonLog.opeLog.LogToMemory(LogDefine.LOG_FUNCTION, String.Format("[OperationFunc       ]終業点検用キューイング関数"));
                CCommonLog.opeLog.LogToMemory(LogDefine.LOG_ERROR, "[OperationFunc       ]" + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.opeLog, e.StackTrace);
                CCommonLog.opeLog.FileOut();
                return false;
            }
        }





        /// <summary>
        /// 価格シート打ち出し確認画面の表示処理
        /// </summary>
        /// <param name="param1"></param>
        public void AsyncPriceChekcScreen(Object param1)
        {
            // Pool threads are reused, and a thread's Name can be set only once. The null test
            // keeps a second run on an already named thread from throwing.
            if (Thread.CurrentThread.Name == null)
                Thread.CurrentThread.Name = "PriceChekcScreen";

            // In this class only the catch at the bottom of the loop sets
            // m_PriceChekcScreenEndFlag. After any exception the thread leaves the loop and no
            // further price-sheet requests are shown.
            while (!m_PriceChekcScreenEndFlag)
            {
                try
                {
				// Each pass blocks on m_PriceChekcScreenSemaphore until
				// PriceChekcScreenEnqueueEvent has released it. One release per queued request
				// means one wake-up takes exactly one request.
				bool rvalue = true;
                Object evt = new Object();

                // セマフォが空くまで待ち
                m_PriceChekcScreenSemaphore.WaitOne();


				// Uses the same lock object as PriceChekcScreenEnqueueEvent, so this instance
				// never reads the queue while it is being written.
				lock (m_PriceChekcScreenLockObject)
				{
					try
					{
							// Queue<T>.Dequeue throws InvalidOperationException on an empty queue.
							// The catch below logs that case and marks the pass as having no
							// request.
							evt = m_PriceChekcScreenQueue.Dequeue();
					}
					catch (InvalidOperationException e)
					{	
						CCommonLog.opeLog.LogToMemory(LogDefine.LOG_ERROR, String.Format("[OperationFunc       ]AsyncPriceChekcScreen() Exception({0}) : {1}", e.GetType().ToString(), e.Message));
						CCommonLog.putLogStackTrace(CCommonLog.opeLog, e.StackTrace);
						rvalue = false;
					}
				}


				// A pass that got nothing from the queue skips the dialog and goes straight back
				// to waiting on the semaphore.
				if (rvalue == true)
				{
					// 価格シート打ち出し確認画面表示要求開始通知送信(ManageQueue処理へ)
					EventMessage evtReq = new EventMessage();
					// The start notice goes to ManageQueue before the dialog is built, and the
					// matching close notice after it is disposed. Together they bracket the
					// dialog's whole lifetime on the queue side.
					evtReq.MessageID = EvtMsg.OPE_PRICE_CHECK_SCREEN;
					m_QueueBuffer.EnqueueEvent(evtReq, true);


					// The request must be an OpeScreenPriceCheck. An object of any other type
					// throws InvalidCastException here, and the outer catch then ends this thread.
					OpeScreenPriceCheck m = (OpeScreenPriceCheck)evt;

					//価格シート打ち出し確認画面
					// Made and shown on the screen's thread (Mono's drawing is not safe from others); this loop waits for it.
					m_proOpeFrm.Invoke((MethodInvoker)delegate
					{
					// The dialog is kept in the priceCheck field so that func0x0402, running on
					// the event thread, can find it and close it while it is open. Invoke blocks
					// this thread until ShowDialog returns and Dispose has run.
					priceCheck = new frmPricingSheetCheck(m_opeScrnVal);
					priceCheck.SetData(this.m_QueueBuffer, m.OrderID, m.OrderDisp, m.PrintNumTotal, m.PrintNumC, m.PrintNumP, m.PrintNumH, m.IndexPrintNum,
						m.MediaOutNum, m.PricingSelect, m.PricingSheetNum, m.printType);
					priceCheck.ShowDialog();
					// After Dispose the field still refers to the closed form. func0x0402 checks
					// Created, which is false once the form's handle has been destroyed, so the
					// old reference is left alone.
					priceCheck.Dispose();  
					});

					// 価格シート打ち出し確認画面表示要求終了通知送信(ManageQueue処理へ)
					EventMessage evtCls = new EventMessage();
					// Sent only after the dialog has closed and been disposed, so ManageQueue
					// learns the screen is gone after it really is.
					evtCls.MessageID = EvtMsg.OPE_PRICE_CHECK_SCREEN_CLS;
					m_QueueBuffer.EnqueueEvent(evtCls, true);
				}
                }
                catch (Exception ex)
                {
                    // Any failure, including a bad cast or a failed Invoke on the screen, is
                    // logged and stops this loop for good. Requests can still be queued
                    // afterwards, but none are shown.
                    CCommonLog.opeLog.LogToMemory(LogDefine.LOG_ERROR, "[OperationFunc       ]AsyncPriceChekcScreen() : " + ex.Message + " : " + ex.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
                    m_PriceChekcScreenEndFlag = true;
                }
            }
        }


		/// <summary>
		/// イベント登録関数
		/// </summary>
		/// <param name="evt">登録情報</param>
		/// <returns>正常終了：true</returns>
		public bool PriceChekcScreenEnqueueEvent(Object evt)
		{
			// Reports false only when Enqueue or Release throws. The normal result is true.
			bool rvalue = true;

			lock (m_PriceChekcScreenLockObject)
			{
				try
				{
					// The item is added before the semaphore is released, so the waiting thread
					// never wakes to an empty queue. If Release throws because the count would
					// exceed 500, the item stays in the queue and false is returned.
					m_PriceChekcScreenQueue.Enqueue(evt);
					m_PriceChekcScreenSemaphore.Release(1);

				}
				catch (Exception e)
				{
				// The log is flushed to file at once with FileOut, so the failure is recorded even
				// if the process stops soon after.
				CCommonLog.opeLog.LogToMemory(LogDefine.LOG_ERROR, "[OperationFunc       ]PriceChekcScreenEnqueueEvent() : " + e.Message + " : " + e.GetType().ToString());
				CCommonLog.putLogStackTrace(CCommonLog.opeLog, e.StackTrace);
				CCommonLog.opeLog.FileOut();

					rvalue = false;
				}
			}
			return rvalue;
		}


        /// <summary>
        /// オペレーションスクリーンの処理件数を後処理に送信
        /// </summary>
        /// <param name="opeScrnValue">オペレーション画面表示用情報構造体</param>
        /// <returns>正常：true／異常：false</returns>
        public static bool CheckProcessingStatus(ref OprationScreenValue opeScrnValue)
        {
            // Locks the shared screen value object, the same lock func0x0500 takes. The
            // read-compare-write of the two stored totals is therefore never interleaved between
            // the two methods.
            bool result;
            lock (opeScrnValue)
            {
                try
                {
                    int totalCount = 0;
                    int totalCountAll = 0;
                    // The count is read once. The loop body only reads the list, so the bound
                    // stays valid throughout.
                    int cntMax = opeScrnValue.opeScrnData.orderInProcess.Count;

                    for (int i = 0; i < cntMax; i++)
                    {
                        // Only orders showing BusyForExec count toward the totals, and none count
                        // while AllStop is set. An all-stop therefore drives both totals to 0, and
                        // the next comparison sends 0 and 0.
                        if (opeScrnValue.opeScrnData.orderInProcess[i].status_Disp == eOpeScreenOrderStatus.OpeScreenStatus_BusyForExec &&
                            !opeScrnValue.AllStop)
                        {
                            // Worked example: one busy order with count 3, countAll 10,
                            // TestPrtPrintedNum 1 and TestPrtPrintNum 2, plus a waiting order that
                            // is skipped. This gives totalCount 3+1=4 and totalCountAll 10+2=12.
                            totalCount += (int)opeScrnValue.opeScrnData.orderInProcess[i].count;
                            totalCountAll += (int)opeScrnValue.opeScrnData.orderInProcess[i].countAll;

                            // テストプリント枚数もプリント枚数に追加
                            totalCount += (int)opeScrnValue.opeScrnData.orderInProcess[i].TestPrtPrintedNum;
                            totalCountAll += (int)opeScrnValue.opeScrnData.orderInProcess[i].TestPrtPrintNum;
                        }
                    }

                    // A message is sent only when either total differs from the pair stored by the
                    // last call. Repeated calls with unchanged orders produce no IPC traffic.
                    if (totalCount != opeScrnValue.opeScrnData.AllOrderTotalCount ||
                        totalCountAll != opeScrnValue.opeScrnData.AllOrderTotalCountAll)
                    {   // 値が変わった場合のみ送信する
                        if (!Send0x3254(totalCount, totalCountAll))
                        {
                            CCommonLog.opeLog.LogToMemory(LogDefine.LOG_INFO, String.Format(
                                "[OperationFunc       ]CheckProcessingStatus()  ◆◆◆ Send ERROR ◆◆◆  " +
                                "totalCount = {0}, totalCountAll = {1},  " +
                                "AllOrderTotalCount = {2}, AllOrderTotalCountAll = {3}",
                                totalCount, totalCountAll, opeScrnValue.opeScrnData.AllOrderTotalCount, opeScrnValue.opeScrnData.AllOrderTotalCountAll));
                        }

                        // The stored totals are updated even when the send failed. A lost send is
                        // not repeated by the next call unless the totals change again.
                        opeScrnValue.opeScrnData.AllOrderTotalCount = totalCount;
                        opeScrnValue.opeScrnData.AllOrderTotalCountAll = totalCountAll;
                    }

                    // A failed send still returns true. Only an exception in the loop or the
                    // comparison returns false.
                    result = true;
                }
                catch (Exception e)
                {
                    CCommonLog.opeLog.LogToMemory(LogDefine.LOG_ERROR, "[OperationFunc       ]Exception : SendProcessingStatusIncrease()");
                    CCommonLog.opeLog.LogToMemory(LogDefine.LOG_ERROR, "[OperationFunc       ]" + e.Message + " : " + e.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.opeLog, e.StackTrace);
                    result = false;
                }
            }
            return (result);
        }

        /// <summary>
        /// Builds an IPC_3254 message carrying the printed and total print counts and serializes it
        /// with XmlAccess. It appends one zero byte and sends it to the module that CRegAcc names
        /// for CTRLPRINTQUEMANAGECONTROLLER. Returns false if the send gives up after its retries
        /// or anything throws.
        /// </summary>
        public static bool Send0x3254(int printedNum, int totalPrintNum)
        {
            try
            {
                IPC_3254 ipc = new IPC_3254();
                ipc.m_FIPC_Header.m_FMessageID = "0x3254";
                // The int counts are cast to uint without a range check. Callers keep them
                // non-negative, and func0x0500 clamps its totals at 0 before calling.
                ipc.m_FIPC_Body_3254.m_FTalmevexXMLVersion = 1;
                ipc.m_FIPC_Body_3254.m_FPrinted_Num = (uint)printedNum;
                ipc.m_FIPC_Body_3254.m_FTotal_Print_Num = (uint)totalPrintNum;

                byte[] temp;
                // XMLStruct2Mem fills temp. The copy goes into a buffer one byte longer, whose
                // last byte is set to 0, so a 120-byte serialization is sent as 121 bytes ending
                // in a zero.
                XmlAccess.XMLStruct2Mem(ipc, out temp);
                Byte[] data1 = new Byte[temp.Length + 1];
                Buffer.BlockCopy(temp, 0, data1, 0, temp.Length);
                data1[temp.Length] = 0; // ７ビット対応版

                // The destination name is looked up on every call, and the module ID is passed
                // again as the message ID.
                if (!sendIPCMessage4OpeScrn(data1, 0x3254, CRegAcc.getIpcName(eRegAcc_MODULE.CTRLPRINTQUEMANAGECONTROLLER)))
                {
                    CCommonLog.opeLog.LogToMemory(LogDefine.LOG_ERROR, "[OperationFunc       ]  ◆◆◆ ERROR ◆◆◆  Send0x3254()  SendIpcMessage() = false  0x3254");
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                CCommonLog.opeLog.LogToMemory(LogDefine.LOG_ERROR, "[OperationFunc       ]Exception : CheckProcessingStatus()");
                CCommonLog.opeLog.LogToMemory(LogDefine.LOG_ERROR, "[OperationFunc       ]" + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.opeLog, e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// IPC通信関数
        /// </summary>
        /// <param name="sendData">送信メッセージ</param>
        /// <param name="messageID">送信メッセージID</param>
        /// <param name="sendIpcName">送信IpcName</param>
        /// <returns>True:正常終了 False:異常終了</returns>
        public static bool sendIPCMessage4OpeScrn(byte[] sendData, UInt32 messageID, string sendIpcName)
        {
            // Each call creates its own CTalmevexIpcClient. Concurrent callers, such as
            // CheckProcessingStatus and func0x0500, do not share a client.
            eTalmevexIpcResult result;
            CTalmevexIpcClient ipcMsg = new CTalmevexIpcClient();

            // One counter covers failures of both stages. The fourth failure of any mix gives up,
            // so there are at most four attempts and three pauses.
            int cntResend = 0;
            while (true)
            {
                // Opens a send session to the named destination. Only TALMEVEX_IPC_ERR_NONE lets
                // the message itself be sent.
                result = ipcMsg.BeginMessageSend(sendIpcName, false, 7);

                if (result == eTalmevexIpcResult.TALMEVEX_IPC_ERR_NONE)
                {
                    // The length is cast to ushort, which keeps only the low 16 bits. The data
                    // must therefore stay below 65536 bytes for the stated length to match the
                    // buffer.
                    result = ipcMsg.SendMessageController(messageID, (ushort)sendData.Length, sendData, null);    //7ビット対応
                    if (result == eTalmevexIpcResult.TALMEVEX_IPC_ERR_NONE)
                    {
                        // The session is closed with EndMessageSend on the success path before
                        // returning true.
                        ipcMsg.EndMessageSend();
                        return (true);
                    }
                    else
                    {
                        // A failure in the send stage waits 500 ms before the session is opened
                        // again. Trace: a begin failure (count 1, 100 ms), another (2, 100 ms),
                        // then a send failure (3, 500 ms). A final send failure makes the count 4,
                        // which is above 3, so the method logs and returns false.
                        cntResend++;
                        if (cntResend > 3)
                        {
                            CCommonLog.opeLog.LogToMemory(LogDefine.LOG_ERROR, "[OperationFunc       ]sendIPCMessage4OpeScrn()  sendIpcMessage()_1 : res = " +
                                result + " : sendData.Length=" + sendData.Length.ToString() +
                                " : messageID=0x" + messageID.ToString("X") + " : sendIpcName=" + sendIpcName.ToString());
                            return (false);
                        }
                        else
                        {
                            Thread.Sleep(500);
                        }
                    }
                }
                else
                {
                    // A failure to open the session waits only 100 ms before the next try. It
                    // shares the same counter and the same limit as send-stage failures.
                    cntResend++;
                    if (cntResend > 3)
                    {
                        CCommonLog.opeLog.LogToMemory(LogDefine.LOG_ERROR, "[OperationFunc       ]sendIPCMessage4OpeScrn()  sendIpcMessage(" + cntResend + ")_2 : res = " +
                            result + " : sendData.Length=" + sendData.Length.ToString() +
                            " : messageID=0x" + messageID.ToString("X") + " : sendIpcName=" + sendIpcName.ToString());
                        return (false);
                    }
                    else
                    {
                        Thread.Sleep(100);
                    }
                }
            }
        }


        /// <summary>
        /// Reads the daily counter from the order history database on the event thread and hands
        /// the result to the form to display. The database call runs before any later queued event
        /// is handled.
        /// </summary>
        private void func0x0030()
        {
            m_proOpeFrm.dispDailyCounter(m_dc.SelectDailyCounter());
        }


        /// <summary>バーコードリーダ表示更新要求</summary>
        private void func0x0110(OpeScreenScannerItemEvent mes)
        {
            // The scanner list holds at most one entry. Any existing entry is cleared before the
            // new one is added, so the latest event always replaces the old state.
            if (m_opeScrnVal.opeScrnData.scanner.Count > 0)
            {
                m_opeScrnVal.opeScrnData.scanner.Clear();
            }
            m_opeScrnVal.opeScrnData.scanner.Add(mes.item);
        }
        /// <summary>バーコードリーダ表示更新要求</summary>
        private void func0x0111(OpeScreenScannerItemEvent mes)
        {
            // Updates only the status and mode-change flag of the single scanner entry, then
            // forwards the same event into the ending-check queue. With no scanner registered, the
            // event is dropped and nothing is queued.
            if (m_opeScrnVal.opeScrnData.scanner.Count > 0)
            {
                m_opeScrnVal.opeScrnData.scanner[0].ScnStatus = mes.item.ScnStatus;
                m_opeScrnVal.opeScrnData.scanner[0].ModeChange = mes.ModeChange;
                QueuingFunc(mes);
            }
        }

        /// <summary>
        /// Disables Start/Pause for the first in-process order whose ID matches. The order is
        /// recorded as waiting for a reply, so func0x0015 knows when every pending order has
        /// answered.
        /// </summary>
        private void func0x0014(OpeScreenOrderID evt)
        {
            if (m_opeScrnVal.opeScrnData.orderInProcess.Count > 0)
            {
                for (int num = 0; num < m_opeScrnVal.opeScrnData.orderInProcess.Count; num++)
                {
                    if (m_opeScrnVal.opeScrnData.orderInProcess[num].Order_ID == evt.Order_ID)
                    {
                        m_opeScrnVal.opeScrnData.orderInProcess[num].operationEnable = false;
                        // operationEnableLev goes down by one and is held at -1. For example, 0
                        // becomes -1, and a second disable from -1 would give -2 and is clamped
                        // back to -1.
                        m_opeScrnVal.opeScrnData.orderInProcess[num].operationEnableLev--;
                        if (m_opeScrnVal.opeScrnData.orderInProcess[num].operationEnableLev < -1)    //一回操作は必要
                        {
                            m_opeScrnVal.opeScrnData.orderInProcess[num].operationEnableLev = -1;
                        }

                        // Duplicate IDs are not added, so one enable reply clears an order even if
                        // several disables arrived first.
                        if (!waitResDisableOrder.Contains(evt.Order_ID))
                        {
                            waitResDisableOrder.Add(evt.Order_ID);
                        }

                        // Every operation button is disabled, not just the order's own, until the
                        // wait list is empty again. An ID not found in process leaves the buttons
                        // unchanged.
                        m_proOpeFrm.threadOperationEnable(false); //ボタン無効化
                        CCommonLog.opeLog.LogToMemory(LogDefine.LOG_INFO, "[OperationFunc       ][" + m_opeScrnVal.opeScrnData.orderInProcess[num].Order_No_Disp + "]Start/Pauseボタンを無効化する");
                        break;
                    }
                }
            }

        }

        /// <summary>
        /// Re-enables Start/Pause for one order, searching in-process orders first and finished
        /// orders second. The full set of operation buttons comes back only when no order is left
        /// waiting for a reply.
        /// </summary>
        private void func0x0015(OpeScreenOrderID evt)
        {
            bool opeEnableFlg = false;

            // The literal "OrderID Not Exists" is a reply with no order. It empties the whole wait
            // list and re-enables every button, whatever was pending.
            if (evt.Order_ID == "OrderID Not Exists")
            {      //該当するオーダーがない場合
                waitResDisableOrder.Clear();

                m_proOpeFrm.threadOperationEnable(true);    //ボタン有効化
                m_proOpeFrm.threadStartPauseEnable(true);    //StartPauseボタンのみ有効にする
                return;
            }


            if (m_opeScrnVal.opeScrnData.orderInProcess.Count > 0)
            {
                for (int num = 0; num < m_opeScrnVal.opeScrnData.orderInProcess.Count; num++)
                {
                    if (m_opeScrnVal.opeScrnData.orderInProcess[num].Order_ID == evt.Order_ID)
                    {
                        m_opeScrnVal.opeScrnData.orderInProcess[num].operationEnable = true;
                        // operationEnableLev goes up by one and is held at 0. For example, -1
                        // becomes 0, and a second enable from 0 would give 1 and is clamped back
                        // to 0, so the level stays within -1..0.
                        m_opeScrnVal.opeScrnData.orderInProcess[num].operationEnableLev++;
                        if (m_opeScrnVal.opeScrnData.orderInProcess[num].operationEnableLev >= 0)
                        {     //一回操作は必要
                            m_opeScrnVal.opeScrnData.orderInProcess[num].operationEnableLev = 0;
                        }
                        if (waitResDisableOrder.Contains(evt.Order_ID))
                        {
                            waitResDisableOrder.Remove(evt.Order_ID);
                        }

                        // The general buttons come back only when this reply was the last
                        // outstanding one. With two orders pending, the first reply removes one ID
                        // and the buttons stay disabled.
                        if (waitResDisableOrder.Count == 0)
                        {
                            m_proOpeFrm.threadOperationEnable(true);
                        }

                        CCommonLog.opeLog.LogToMemory(LogDefine.LOG_INFO, "[OperationFunc       ][" + m_opeScrnVal.opeScrnData.orderInProcess[num].Order_No_Disp + "]Start/Pauseボタンを有効化する(InProcess)");
                        opeEnableFlg = true;
                        break;
                    }
                }
            }


            // The finished list is searched only when the order was not in process. The same level
            // clamp and wait-list bookkeeping apply there.
            if (!opeEnableFlg)
            {
                if (m_opeScrnVal.opeScrnData.orderResult.Count > 0)
                {
                    for (int num = 0; num < m_opeScrnVal.opeScrnData.orderResult.Count; num++)
                    {
                        if (m_opeScrnVal.opeScrnData.orderResult[num].Order_ID == evt.Order_ID)
                        {
                            m_opeScrnVal.opeScrnData.orderResult[num].operationEnable = true;
                            m_opeScrnVal.opeScrnData.orderResult[num].operationEnableLev++;
                            if (m_opeScrnVal.opeScrnData.orderResult[num].operationEnableLev >= 0)
                            {     //一回操作は必要
                                m_opeScrnVal.opeScrnData.orderResult[num].operationEnableLev = 0;
                            }
                            if (waitResDisableOrder.Contains(evt.Order_ID))
                            {
                                waitResDisableOrder.Remove(evt.Order_ID);
                            }

                            if (waitResDisableOrder.Count == 0)
                            {
                                m_proOpeFrm.threadOperationEnable(true);
                            }

                            CCommonLog.opeLog.LogToMemory(LogDefine.LOG_INFO, "[OperationFunc       ][" + m_opeScrnVal.opeScrnData.orderResult[num].Order_No_Disp + "]Start/Pauseボタンを有効化する(Result)");
                            opeEnableFlg = true;
                            break;
                        }
                    }
                }
            }


            // The Start/Pause button is re-enabled only when a matching order was found in one of
            // the two lists. An unknown ID changes nothing.
            if (opeEnableFlg)
            {
                m_proOpeFrm.threadStartPauseEnable(true);    //StartPauseボタンのみ有効にする
            }
        }

        /// <summary>
        /// Rebuilds the print order from the given ID list. Listed orders are numbered from 1 in
        /// list order, get the lock icon, and are moved to the front; the rest keep their relative
        /// order behind them. Example: list [A,B,C] with IDs [C,A] gives C=1 and A=2, and the
        /// result [C,A,B]. Nothing happens when no orders are in process.
        /// </summary>
        private void func0x0017(OpeScreenOrderIDs evt)
        {
            if (m_opeScrnVal.opeScrnData.orderInProcess.Count > 0)
            {
                for (int i = 0; i < m_opeScrnVal.opeScrnData.orderInProcess.Count; i++)
                {
                    // Every order is first reset to printOrder 0 and no lock icon, so orders
                    // missing from the new list lose any earlier number.
                    m_opeScrnVal.opeScrnData.orderInProcess[i].printOrder = 0;
                    m_opeScrnVal.opeScrnData.orderInProcess[i].isLockIcon = eIsPrintLockEnabled.No;
                }

                List<OpeScreenOrder_Item> copyOrderInProcess = new List<OpeScreenOrder_Item>();

                for (int i = 0; i < evt.Order_IDs.Count; i++)
                {
                    for (int j = 0; j < m_opeScrnVal.opeScrnData.orderInProcess.Count; j++)
                    {
                        if (evt.Order_IDs[i] == m_opeScrnVal.opeScrnData.orderInProcess[j].Order_ID)
                        {
                            m_opeScrnVal.opeScrnData.orderInProcess[j].printOrder = (uint)(i + 1);
                            m_opeScrnVal.opeScrnData.orderInProcess[j].isLockIcon = eIsPrintLockEnabled.Yes;

                            CCommonLog.opeLog.LogToMemory(LogDefine.LOG_INFO, "[OperationFunc       ]OrderNo=" + m_opeScrnVal.opeScrnData.orderInProcess[j].Order_No_Disp
                                + " : プリント順 = " + m_opeScrnVal.opeScrnData.orderInProcess[j].printOrder.ToString());

                            copyOrderInProcess.Add(m_opeScrnVal.opeScrnData.orderInProcess[j]);
                            // Removing at j while iterating is harmless here because the loop
                            // breaks straight after. An ID that appears twice is found only once,
                            // since its order has already been moved out.
                            m_opeScrnVal.opeScrnData.orderInProcess.RemoveAt(j);
                            break;
                        }
                    }
                }

                if (copyOrderInProcess.Count > 0)
                {
                    // Inserting at index 0 from the last copied item to the first leaves the moved
                    // orders at the head in the same order as the ID list.
                    for (int k = copyOrderInProcess.Count - 1; k >= 0; k--)
                    {
                        m_opeScrnVal.opeScrnData.orderInProcess.Insert(0, copyOrderInProcess[k]);
                    }
                }

                m_proOpeFrm.dispOrderItem();
            }
        }

        /// <summary>
        /// Marks the first matching finished order and the first matching search result as not
        /// operable. An ID missing from either list is ignored there.
        /// </summary>
        private void func0x0024(OpeScreenOrderID evt)
        {
            if (m_opeScrnVal.opeScrnData.orderResult.Count > 0)
            {
                for (int num = 0; num < m_opeScrnVal.opeScrnData.orderResult.Count; num++)
                {
                    if (m_opeScrnVal.opeScrnData.orderResult[num].Order_ID == evt.Order_ID)
                    {
                        m_opeScrnVal.opeScrnData.orderResult[num].operationEnable = false;
                        break;
                    }
                }
            }

            if (m_opeScrnVal.opeScrnData.orderSearch.Count > 0)
            {
                for (int num = 0; num < m_opeScrnVal.opeScrnData.orderSearch.Count; num++)
                {
                    if (m_opeScrnVal.opeScrnData.orderSearch[num].Order_ID == evt.Order_ID)
                    {
                        m_opeScrnVal.opeScrnData.orderSearch[num].operationEnable = false;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Turns operation back on for the first matching order in the finished list and in the
        /// search list. This undoes func0x0024.
        /// </summary>
        private void func0x0025(OpeScreenOrderID evt)
        {
            if (m_opeScrnVal.opeScrnData.orderResult.Count > 0)
            {
                for (int num = 0; num < m_opeScrnVal.opeScrnData.orderResult.Count; num++)
                {
                    if (m_opeScrnVal.opeScrnData.orderResult[num].Order_ID == evt.Order_ID)
                    {
                        m_opeScrnVal.opeScrnData.orderResult[num].operationEnable = true;
                        break;
                    }
                }
            }

            if (m_opeScrnVal.opeScrnData.orderSearch.Count > 0)
            {
                for (int num = 0; num < m_opeScrnVal.opeScrnData.orderSearch.Count; num++)
                {
                    if (m_opeScrnVal.opeScrnData.orderSearch[num].Order_ID == evt.Order_ID)
                    {
                        m_opeScrnVal.opeScrnData.orderSearch[num].operationEnable = true;
                        break;
                    }
                }
            }
        }

        /// <summary>画面更新指示</summary>
        private void func0x0002(OpeScreenMessageOnly evt)
        {
            // The event carries no data that is used here; it only triggers the redraw.
            m_proOpeFrm.screenUpdate(true);
        }

        /// <summary>オペレーション画面処理継続／中断指示</summary>
		private void func0x0003(bool b)
        {
            // The start/stop change moves orders in or out of the counted state, so the totals are
            // recomputed straight away and sent if they changed.
            m_proOpeFrm.threadStartStop(b);

            // ステータスが変更されたので送信
            CheckProcessingStatus(ref m_opeScrnVal);    //オペレーションスクリーンの処理件数を後処理に送信
        }

        /// <summary>メッセージID取得</summary>
		private eOpeScrnMessage getMessageID(object evtObj)
        {
            // The type tests use exact GetType equality, so a subclass of any listed type is not
            // recognized and falls through as Message_Unknown.
            eOpeScrnMessage eOpeScrnMessageID = eOpeScrnMessage.Message_Unknown;

            if (evtObj.GetType() == typeof(OpeScreenPrinterItemEvent))
            {
                eOpeScrnMessageID = (evtObj as OpeScreenPrinterItemEvent).messageID;
            }
            else if(evtObj.GetType() == typeof(OpeScreenOrderItemEvent))
            {
                eOpeScrnMessageID = (evtObj as OpeScreenOrderItemEvent).messageID;
            }
            else if(evtObj.GetType() == typeof(OpeScreenMessageOnly))
            {
                eOpeScrnMessageID = (evtObj as OpeScreenMessageOnly).messageID;
            }
            else if (evtObj.GetType() == typeof(OpeScreenOrderItemChange))
            {
                eOpeScrnMessageID = (evtObj as OpeScreenOrderItemChange).messageID;
            }
            else if (evtObj.GetType() == typeof(OpeScreenPrinterStatus))
            {
                eOpeScrnMessageID = (evtObj as OpeScreenPrinterStatus).messageID;
            }
            else if (evtObj.GetType() == typeof(OpeScreenOrderID))
            {
                eOpeScrnMessageID = (evtObj as OpeScreenOrderID).messageID;
            }
            else if (evtObj.GetType() == typeof(OpeScreenScannerItemEvent))
            {
                eOpeScrnMessageID = (evtObj as OpeScreenScannerItemEvent).messageID;
            }
            else if (evtObj.GetType() == typeof(OpeScreenEndCheck))
            {
                eOpeScrnMessageID = (evtObj as OpeScreenEndCheck).messageID;
            }
            else if (evtObj.GetType() == typeof(OpeScreenPriceCheck))
            {
                eOpeScrnMessageID = (evtObj as OpeScreenPriceCheck).messageID;
            }
            else if (evtObj.GetType() == typeof(OpeScreenMCopyPriceCheck))
            {
                eOpeScrnMessageID = (evtObj as OpeScreenMCopyPriceCheck).messageID;
            }
            else if (evtObj.GetType() == typeof(OpeScreenTestPrint))
            {
                eOpeScrnMessageID = (evtObj as OpeScreenTestPrint).messageID;
            }
            else if (evtObj.GetType() == typeof(OpeScreenOrderIDs))
            {
                eOpeScrnMessageID = (evtObj as OpeScreenOrderIDs).messageID;
            }
            else if (evtObj.GetType() == typeof(OpeScreenMediaDestinationEvent))
            {
                eOpeScrnMessageID = (evtObj as OpeScreenMediaDestinationEvent).messageID;
            }
            else if (evtObj.GetType() == typeof(OpeScreenFinishTime))
            {
                eOpeScrnMessageID = (evtObj as OpeScreenFinishTime).messageID;
            }
            else if (evtObj.GetType() == typeof(OpeScreenMessageStopAll))
            {
                eOpeScrnMessageID = (evtObj as OpeScreenMessageStopAll).messageID;
            }

            if (eOpeScrnMessageID == eOpeScrnMessage.Message_Unknown)
            {
                // MessageBox.Show blocks the calling thread, here the event thread, until the
                // operator closes the box. Message_Unknown then reaches the default case of the
                // dispatch switch and is dropped.
                MessageBox.Show("定義されていないメッセージ(ProOperation画面)" + evtObj.GetType().ToString());
            }

            return eOpeScrnMessageID;
        }

        #region -プリンタ系
        /// <summary>プリンタ表示更新要求（0x0100）</summary>
		private void func0x0100(OpeScreenPrinterItemEvent evt)
        {
            int PrinterItemNo;

            // The printer row is redrawn only when registration reports success. Registration
            // always reports success, whether it replaced a row or appended one.
            if (registrationPrinterItem(evt, out PrinterItemNo))
            {
                m_proOpeFrm.dispPrinterItem(PrinterItemNo, evt.item);

                // The detail pane is redrawn for the currently selected printer, which
                // registrationPrinterItem may just have changed.
                m_proOpeFrm.DispPrinterItemDetails(m_opeScrnVal.opeScrnData.selectedPrinter);
            }

        }

        /// <summary>プリンタ表示更新要求（0x0101）</summary>
		private void func0x0101(OpeScreenPrinterItemEvent evt)
        {
        }

        /// <summary>
        /// Removes every printer whose UnitNo matches the event. It is shown as not connected
        /// before it is removed, and the selection moves back one place if the removed printer was
        /// selected. The work is done only when DisplaySoft is not in boot mode or the program runs
        /// in EZSM mode.
        /// </summary>
        private void func0x0102(OpeScreenPrinterItemEvent evt)
        {
            if (!DisplaySoft.GetBootMode() || RunningMode.IsEZSMMode())
            {
                CCommonLog.opeLog.LogToMemory(LogDefine.LOG_WARNING, "[OperationFunc       ]×func0x0102(" + evt.item.ToString() + ") called.");

                // Every printer row is redrawn as the loop passes it, including rows before the
                // one being removed.
                for (int i = 0; i < m_opeScrnVal.opeScrnData.printer.Count; i++)
                {
                    m_proOpeFrm.dispPrinterItem(i, m_opeScrnVal.opeScrnData.printer[i]);

                    if (evt.item.UnitNo == m_opeScrnVal.opeScrnData.printer[i].UnitNo)
                    {
                        //  Button1is unselected if you're button2 is selected, and you disconnect button1
                        if (i == m_opeScrnVal.opeScrnData.selectedPrinter)
                        {
                            // Selection steps back one slot and is held at 0. For example,
                            // selected 1 becomes 0; selected 0 would become -1 and is clamped back
                            // to 0.
                            m_opeScrnVal.opeScrnData.selectedPrinter -= 1;
                            if (0 > m_opeScrnVal.opeScrnData.selectedPrinter)
                            {
                                m_opeScrnVal.opeScrnData.selectedPrinter = 0;
                            }

                            m_proOpeFrm.dispPrinterItem(m_opeScrnVal.opeScrnData.selectedPrinter, m_opeScrnVal.opeScrnData.printer[m_opeScrnVal.opeScrnData.selectedPrinter]);

                            m_proOpeFrm.DispPrinterItemDetails(m_opeScrnVal.opeScrnData.selectedPrinter);
                        }

                        // The machine type name is cleared and the status set to not connected
                        // before this last redraw, so the row shows disconnected before it leaves
                        // the list.
                        m_opeScrnVal.opeScrnData.printer[i].Custom_MachineTypeName = "";
                        m_opeScrnVal.opeScrnData.printer[i].PrnStatus = eOpeScreenPrinterStatus.OpeScreenPrinter_NotConnect;
                        m_proOpeFrm.dispPrinterItem(i, m_opeScrnVal.opeScrnData.printer[i]);
                        m_opeScrnVal.opeScrnData.printer.RemoveAt(i);
                    }
                }
            }
        }
        #endregion

        /// <summary>終業点検結果通知</summary>
        private void func0x0200(Object opeEndCheck)
        {
            // Forwards the ending-check result unchanged to the shared ending-check queue. Its
            // consumer runs elsewhere and is woken through m_semaphore.
            QueuingFunc(opeEndCheck);
        }

        /// <summary>後処理終業点検結果通知</summary>
        private void func0x0201(Object opeEndCheck)
        {
            // Forwards the ending-check result from post-processing to the same queue as
            // func0x0200, through the same path.
            QueuingFunc(opeEndCheck);
        }

        /// <summary>フィルム表示更新要求</summary>
		private void func0x0202(Object opeEndCheck)
        {
            // Forwards the film update event to the ending-check queue, like the two handlers
            // above.
            QueuingFunc(opeEndCheck);
        }

        /// <summary>
        /// キュー登録関数
        /// </summary>
        /// <param name="obj">登録情報</param>
        /// <returns>正常終了：true</returns>
        public bool QueuingFunc(Object obj)
		{
			try
			{
                // The lock on EndingQueDefine.m_lockObject pairs with whatever code dequeues
                // EndCheckQue under the same object.
                bool ret = true;

                lock (EndingQueDefine.m_lockObject)
                {   // ここから
                    try
                    {
                        var endingQue = EndingQueDefine.EndCheckQue;
                        // When the shared queue has not been created, the item is dropped and the
                        // method still returns true. Only an exception makes it return false.
                        if (endingQue != null)
                        {
                            endingQue.Enqueue(obj);
                            // Release follows Enqueue so the consumer never wakes to an empty
                            // queue. Release throws once the count would pass the maximum of 500.
                            m_semaphore.Release(1);
                        }
                        return ret;
                    }
                    catch (Exception e)
                    {
                        CCommonLog.opeLog.LogToMemory(LogDefine.LOG_FUNCTION, String.Format("[OperationFunc       ]終業点検用キューイング関数"));
                        CCommonLog.opeLog.LogToMemory(LogDefine.LOG_ERROR, "[OperationFunc       ]" + e.Message + " : " + e.GetType().ToString());
                        CCommonLog.putLogStackTrace(CCommonLog.opeLog, e.StackTrace);
                        CCommonLog.opeLog.FileOut();
                    }
                }   // ここまで
                // This line is reached only after the inner catch has logged a failure.
                return false;
			}
			catch(Exception e)
			{
				CCommonLog.opeLog.LogToMemory(LogDefine.LOG_FUNCTION,String.Format("[OperationFunc       ]終業点検用キューイング関数"));
				CCommonLog.opeLog.LogToMemory(LogDefine.LOG_ERROR,"[OperationFunc       ]" + e.Message +" : "+ e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.opeLog, e.StackTrace);
                CCommonLog.opeLog.FileOut();
                return false;
			}
		}

        /// <summary>プリンタ表示更新要求登録</summary>
		private bool registrationPrinterItem(OpeScreenPrinterItemEvent evt, out int PrinterItemNo)
        {
			// Starts at index 0, which is already correct for the empty-list path, where the first
			// printer is appended at index 0.
			PrinterItemNo = 0;
			bool result = false;
			bool exitFlg = false;
            if(m_opeScrnVal.opeScrnData.printer.Count > 0)
			{
				for(int num = 0; num < m_opeScrnVal.opeScrnData.printer.Count; num++)
				{
					// Printers are keyed by UnitNo. A matching entry is replaced whole by the new
					// item, keeping its position in the list.
					if(m_opeScrnVal.opeScrnData.printer[num].UnitNo == evt.item.UnitNo)
					{
						m_opeScrnVal.opeScrnData.printer[num] = evt.item;
						PrinterItemNo = num;
						result = true;
						exitFlg = true;
						break;
					}
				}
				// An unknown unit is appended, and its index is the last position in the list.
				if(!exitFlg)
				{
					m_opeScrnVal.opeScrnData.printer.Add(evt.item);
					PrinterItemNo = m_opeScrnVal.opeScrnData.printer.Count-1;
					result = true;
				}
			}
			else
			{
				m_opeScrnVal.opeScrnData.printer.Add(evt.item);
				result = true;
			}

            // プリンタが
            //   PSの時
            //   起動中でない時に起動を始めたプリンタが来たら
            // 出力選択はそのプリンタを選択する
            if (!DisplaySoft.GetBootMode() && ViewerCommon.SimPrinteUnitNo == evt.item.UnitNo)
            {
                // Outside boot mode, a printer whose UnitNo equals ViewerCommon.SimPrinteUnitNo
                // becomes the selected output. Every row before it is redrawn so their selection
                // marks update.
                m_opeScrnVal.opeScrnData.selectedPrinter = PrinterItemNo;
                for (int i = 0; i < PrinterItemNo; i++)
                {
                    m_proOpeFrm.dispPrinterItem(i, m_opeScrnVal.opeScrnData.printer[i]);
                }
            }

			// Always true: every path above either replaces or appends.
			return result;
		}

        /// <summary>
        /// Asks the shared screen value to save its data. The storage used is inside
        /// OprationScreenValue.
        /// </summary>
        private void func0x000D()
        {
            m_opeScrnVal.saveOpeScrnData();
        }

        /// <summary>
        /// Acts only when AllStop is set. Otherwise the close-all request is ignored.
        /// </summary>
        private void func0x000E()
        {
            if (m_opeScrnVal.AllStop)
            {
                m_proOpeFrm.threadAllStop(true);
            }
        }


        #region 注文リスト関連処理
        /// <summary>オーダリスト表示更新要求</summary>
        private void func0x0010(OpeScreenOrderItemEvent evt)
        {
            try
            {
                // The returned index is not needed here, because the form redraws the whole order
                // list.
                registrationOrderItem(evt);

                // Without updateFlg the stored list changes but the screen and totals are left
                // alone. A later event that does redraw will show the change.
                if (evt.updateFlg)
                {
                    m_proOpeFrm.dispOrderItem();

                    // While the order-list screen is shown, totals are not recomputed here.
                    if (!m_opeScrnVal.OrdersDispMode)
                    {
                        CheckProcessingStatus(ref m_opeScrnVal);    //オペレーションスクリーンの処理件数を後処理に送信
                    }
                }
            }
            catch (Exception ex)
            {
                CCommonLog.opeLog.LogToMemory(LogDefine.LOG_ERROR, String.Format("func0x0010() Exception : {0} : {1}", ex.Message, ex.GetType().ToString()));
                CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
            }
        }
        /// <summary>オーダリスト削除要求</summary>
        private void func0x0011(OpeScreenOrderID OrderID)
		{
            // Logged as a warning whether or not the order is found.
            CCommonLog.opeLog.LogToMemory(LogDefine.LOG_WARNING, "[OperationFunc       ]×func0x0011(" + OrderID.Order_ID.ToString() + ") called.");
            
            if(m_opeScrnVal.opeScrnData.orderInProcess.Count > 0)
			{
				for(int num = 0; num < m_opeScrnVal.opeScrnData.orderInProcess.Count; num++)
				{
					if(OrderID.Order_ID == m_opeScrnVal.opeScrnData.orderInProcess[num].Order_ID)
					{
						// Only the first matching order is removed. The screen is then redrawn and
						// the totals recomputed, since the removed order may have been counted.
						m_opeScrnVal.opeScrnData.orderInProcess.RemoveAt(num);

						m_proOpeFrm.dispOrderItem();

                        CheckProcessingStatus(ref m_opeScrnVal);    //オペレーションスクリーンの処理件数を後処理に送信

                        break;
					}
				}
			}
		}
        /// <summary>オーダリスト終了通知</summary>
        #region **テスト出力完了処理用の暫定処理**
        private void func0x0012(OpeScreenOrderItemEvent evt)
        {
            CCommonLog.opeLog.LogToMemory(LogDefine.LOG_WARNING, "[OperationFunc       ]●func0x0012(" + evt.item.Order_ID.ToString() + " , " + evt.item.Order_No_Disp
                + ") called.");

            try
            {
                //デバッグログを追加───────────↓
                for (int num = 0; num < m_opeScrnVal.opeScrnData.orderInProcess.Count; num++)
                {
                    // These before and after scans only write log lines. They show where the order
                    // sat in each list around the move.
                    if (m_opeScrnVal.opeScrnData.orderInProcess[num].Order_ID == evt.item.Order_ID)
                    {
                        CCommonLog.opeLog.LogToMemory(LogDefine.LOG_INFO, string.Format("[OperationFunc       ]func0x0012() : Before : InProcess[{0}] : {1} : {2}",
                            num, m_opeScrnVal.opeScrnData.orderInProcess[num].Order_No_Disp, m_opeScrnVal.opeScrnData.orderInProcess[num].Order_ID));
                    }
                }
                for (int num = 0; num < m_opeScrnVal.opeScrnData.orderResult.Count; num++)
                {
                    if (m_opeScrnVal.opeScrnData.orderResult[num].Order_ID == evt.item.Order_ID)
                    {
                        CCommonLog.opeLog.LogToMemory(LogDefine.LOG_INFO, string.Format("[OperationFunc       ]func0x0012() : Before : Result[{0}] : {1} : {2}",
                            num, m_opeScrnVal.opeScrnData.orderResult[num].Order_No_Disp, m_opeScrnVal.opeScrnData.orderResult[num].Order_ID));
                    }
                }
                if (m_opeScrnVal.opeScrnData.orderInProcess.Count > 0)
                {
                    for (int num = 0; num < m_opeScrnVal.opeScrnData.orderInProcess.Count; num++)
                    {
                        // Moves the order from in-process to the head of the finished list. The
                        // incoming event item is inserted, not the stored one, and its selection
                        // and deleting flags are cleared first.
                        if (evt.item.Order_ID == m_opeScrnVal.opeScrnData.orderInProcess[num].Order_ID)
                        {
                            evt.item.SelectFlag = 0;
                            evt.item.DeletingFlg = false;
                            CCommonLog.opeLog.LogToMemory(LogDefine.LOG_INFO, string.Format("[OperationFunc       ]func0x0012() : Change : DeletingFlg={0}", evt.item.DeletingFlg));
                            m_opeScrnVal.opeScrnData.orderResult.Insert(0, evt.item);
                            m_opeScrnVal.opeScrnData.orderInProcess.RemoveAt(num);


                            // In order-list mode the full order list is redrawn. Otherwise only
                            // the finished list on the main screen is refreshed.
                            if (m_opeScrnVal.OrdersDispMode)
                            {
                                m_proOpeFrm.dispOrderItem();     // 注文リスト画面表示中はOrderにも反映
                            }
                            else
                            {
                                m_proOpeFrm.dispResultOrderItem();    //メインに表示しているOrderResultLstを更新
                            }

                            // Recomputed because the moved order was removed from the in-process
                            // list and may have been counted in the totals.
                            CheckProcessingStatus(ref m_opeScrnVal);    //オペレーションスクリーンの処理件数を後処理に送信

                            break;
                        }
                    }
                }
                //デバッグログを追加───────────↓
                for (int num = 0; num < m_opeScrnVal.opeScrnData.orderInProcess.Count; num++)
                {
                    if (m_opeScrnVal.opeScrnData.orderInProcess[num].Order_ID == evt.item.Order_ID)
                    {
                        CCommonLog.opeLog.LogToMemory(LogDefine.LOG_INFO, string.Format("[OperationFunc       ]func0x0012() : After : InProcess[{0}] : {1} : {2}",
                            num, m_opeScrnVal.opeScrnData.orderInProcess[num].Order_No_Disp, m_opeScrnVal.opeScrnData.orderInProcess[num].Order_ID));
                    }
                }
                for (int num = 0; num < m_opeScrnVal.opeScrnData.orderResult.Count; num++)
                {
                    if (m_opeScrnVal.opeScrnData.orderResult[num].Order_ID == evt.item.Order_ID)
                    {
                        CCommonLog.opeLog.LogToMemory(LogDefine.LOG_INFO, string.Format("[OperationFunc       ]func0x0012() : After : Result[{0}] : {1} : {2}",
                            num, m_opeScrnVal.opeScrnData.orderResult[num].Order_No_Disp, m_opeScrnVal.opeScrnData.orderResult[num].Order_ID));
                    }
                }
            }
            catch (Exception e)
            {
                CCommonLog.opeLog.LogToMemory(LogDefine.LOG_ERROR, "[OperationFunc       ]func0x0012() : " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.opeLog, e.StackTrace);
                CCommonLog.opeLog.FileOut();
            }
        }
        #endregion
        /// <summary>オーダリスト状態変更(Status_Vis)</summary>
        private void func0x0013(OpeScreenOrderItemChange evt)
        {
            // Rebuilds the in-process list in the order given by the event's IDs. Orders not named
            // are dropped, and IDs with no order are skipped. Example: [A,B,C] with IDs [C,A]
            // becomes [C,A], and B is removed.
            List<OpeScreenOrder_Item> copyOrderInProcess = new List<OpeScreenOrder_Item>();

            for (int i = 0; i < m_opeScrnVal.opeScrnData.orderInProcess.Count; i++)
            {
                copyOrderInProcess.Add(m_opeScrnVal.opeScrnData.orderInProcess[i]);
            }
            // The list is emptied only after every entry has been copied, so each lookup below
            // searches the old contents.
            m_opeScrnVal.opeScrnData.orderInProcess.Clear();

            if (evt.item.Count > 0)
            {
                for (int i = 0; i < evt.item.Count; i++)
                {
                    if (copyOrderInProcess.Count > 0)
                    {
                        for (int n = 0; n < copyOrderInProcess.Count; n++)
                        {
                            if (evt.item[i] == copyOrderInProcess[n].Order_ID)
                            {
                                m_opeScrnVal.opeScrnData.orderInProcess.Add(copyOrderInProcess[n]);
                                break;
                            }
                        }
                    }
                }
            }

            // When the rebuilt list is empty, including when the event carried no IDs, the screen
            // is not redrawn.
            if (m_opeScrnVal.opeScrnData.orderInProcess.Count > 0)
            {
                m_proOpeFrm.dispOrderItem();
            }
        }
        /// <summary>オーダリスト表示更新要求登録</summary>
        private int registrationOrderItem(OpeScreenOrderItemEvent evt)
        {
            // Adds or replaces an in-process order and returns its index. An order already in the
            // finished list is left untouched and the method returns 0.
            int OrderNum = 0;
            bool exitFlg = false;
            bool orderResultFlg = false;
            try
            {
                // Any failure while scanning the finished list is logged and the order is treated
                // as not finished.
                for (int num = 0; num < m_opeScrnVal.opeScrnData.orderResult.Count; num++)
                {
                    if (m_opeScrnVal.opeScrnData.orderResult[num].Order_ID == evt.item.Order_ID)
                    {
                        orderResultFlg = true;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                CCommonLog.opeLog.LogToMemory(LogDefine.LOG_ERROR, String.Format("registrationOrderItem()_1 Exception : {0} : {1}", e.Message, e.GetType().ToString()));
                CCommonLog.putLogStackTrace(CCommonLog.opeLog, e.StackTrace);
            }
            if (!orderResultFlg)
            {
                if (m_opeScrnVal.opeScrnData.orderInProcess.Count > 0)
                {
                    for (int num = 0; num < m_opeScrnVal.opeScrnData.orderInProcess.Count; num++)
                    {
                        if (m_opeScrnVal.opeScrnData.orderInProcess[num].Order_ID == evt.item.Order_ID)
                        {
                            try
                            {
                                // Screen-side state the sender does not know is carried over from
                                // the stored entry: selection, media group choice, print order,
                                // lock icon, memo and deleting flag.
                                evt.item.SelectFlag = m_opeScrnVal.opeScrnData.orderInProcess[num].SelectFlag;
                                evt.item.mediaGroupSelected = m_opeScrnVal.opeScrnData.orderInProcess[num].mediaGroupSelected;
                                evt.item.printOrder = m_opeScrnVal.opeScrnData.orderInProcess[num].printOrder;
                                evt.item.isLockIcon = m_opeScrnVal.opeScrnData.orderInProcess[num].isLockIcon;
                                evt.item.m_strMemo = m_opeScrnVal.opeScrnData.orderInProcess[num].m_strMemo;
                                evt.item.DeletingFlg = m_opeScrnVal.opeScrnData.orderInProcess[num].DeletingFlg;

                                // The estimated time is saved and put back after the replacement.
                                // Only func0x0600 sets it, and the incoming item would otherwise
                                // overwrite it.
                                DateTime tmpTime = m_opeScrnVal.opeScrnData.orderInProcess[num].estimatedTime;
                                // Called with the stored entry before it is replaced, so the
                                // comparison uses that entry's saved _old values. Any change is
                                // reported to ManageQueue.
                                CheckOrderStatus(evt.item.Order_ID, m_opeScrnVal.opeScrnData.orderInProcess[num], m_opeScrnVal.opeScrnData.orderInProcess[num].estimatedTime); ///状態が変わったorderをManageQueueへ通知

                                m_opeScrnVal.opeScrnData.orderInProcess[num] = evt.item;
                                m_opeScrnVal.opeScrnData.orderInProcess[num].estimatedTime = tmpTime;

                                OrderNum = num;
                                exitFlg = true;

                            }
                            catch (Exception e)
                            {
                                CCommonLog.opeLog.LogToMemory(LogDefine.LOG_ERROR, String.Format("registrationOrderItem()_2 Exception : {0} : {1}", e.Message, e.GetType().ToString()));
                                CCommonLog.putLogStackTrace(CCommonLog.opeLog, e.StackTrace);
                            }
                            break;
                        }
                    }
                    // An order not found in process is appended at the end, and its new index is
                    // returned.
                    if (!exitFlg)
                    {
                        try
                        {
                            m_opeScrnVal.opeScrnData.orderInProcess.Add(evt.item);
                            OrderNum = m_opeScrnVal.opeScrnData.orderInProcess.Count - 1;
                        }
                        catch (Exception e)
                        {
                            CCommonLog.opeLog.LogToMemory(LogDefine.LOG_ERROR, String.Format("registrationOrderItem()_3 Exception : {0} : {1}", e.Message, e.GetType().ToString()));
                            CCommonLog.putLogStackTrace(CCommonLog.opeLog, e.StackTrace);
                        }
                    }
                }
                else
                {
                    try
                    {
                        m_opeScrnVal.opeScrnData.orderInProcess.Add(evt.item);
                        OrderNum = m_opeScrnVal.opeScrnData.orderInProcess.Count - 1;
                    }
                    catch (Exception e)
                    {
                        CCommonLog.opeLog.LogToMemory(LogDefine.LOG_ERROR, String.Format("registrationOrderItem()_4 Exception : {0} : {1}", e.Message, e.GetType().ToString()));
                        CCommonLog.putLogStackTrace(CCommonLog.opeLog, e.StackTrace);
                    }
                }
                // Only newly added orders are logged, together with their deleting flag.
                if (!exitFlg)
                {
                    CCommonLog.opeLog.LogToMemory(LogDefine.LOG_WARNING, "[OperationFunc       ]○func0x0010(" + evt.item.Order_ID + ") called : " + evt.item.DeletingFlg);
                }
            }
            return OrderNum;
        }

        /// <summary>
        /// オーダの状態が変わっていればManageQueueへ通知する
        /// </summary>
        /// <param name="orderID">オーダID</param>
        /// <param name="Item">オーダ情報</param>
        /// <param name="estimateTime">完成予定時間</param>
        public void CheckOrderStatus(string orderID, OpeScreenOrder_Item Item, DateTime estimateTime)
        {
            // Compares the order's current status, total count, estimated time and priority with
            // the values saved on the item. If any of them differ, it saves the new values and
            // enqueues one EventMessageOrderChangeStatus.
            eOrderChangeStatus changeStatus = GetOrderChangeStatus(Item);
            uint filePriority = GetStatusFilePriority(Item);
            // Formatting to the minute means a change only in seconds does not count as a new
            // time.
            string timeState = estimateTime.ToString("yyyy/MM/dd HH:mm");

            if (Item.status_old != (uint)changeStatus ||
                Item.countAll_old != Item.countAll ||
                Item.TimeState_old != timeState ||
                Item.priority_old != filePriority)
            {
                Item.status_old = (uint)changeStatus;
                // countDiff is the change in countAll since the last notice. For example, old 5
                // and new 8 give 3.
                Item.countDiff = (uint)(Item.countAll - Item.countAll_old);
                Item.countAll_old = Item.countAll;
                Item.TimeState_old = timeState;
                Item.priority_old = filePriority;

                EventMessageOrderChangeStatus evtStatus = new EventMessageOrderChangeStatus(orderID, changeStatus, Item);
                // Posted to ManageQueue only when something changed. Otherwise the call has no
                // effect.
                m_QueueBuffer.EnqueueEvent(evtStatus);
            }
        }

        /// <summary>
        /// 通知用のオーダ状態取得
        /// </summary>
        /// <param name="Item">オーダ情報</param>
        /// <returns>オーダ状態</returns>
        public eOrderChangeStatus GetOrderChangeStatus(OpeScreenOrder_Item Item)
        {
            eOrderChangeStatus changeStatus;

            // Maps the processing status to the status reported to ManageQueue. Wait and Ready
            // both count as Waiting.
            switch (Item.status_Proc)
            {
                case eOpeScreenOrderStatus.OpeScreenStatus_Wait:
                case eOpeScreenOrderStatus.OpeScreenStatus_Ready:
                    changeStatus = eOrderChangeStatus.Waiting;
                    break;
                case eOpeScreenOrderStatus.OpeScreenStatus_Complete:
                    changeStatus = eOrderChangeStatus.Complete;
                    // A completed order that is also displayed as Deleting is reported as Deleted
                    // rather than Complete.
                    if (Item.status_Disp == eOpeScreenOrderStatus.OpeScreenStatus_Deleting &&
                        Item.status_Proc == eOpeScreenOrderStatus.OpeScreenStatus_Complete)
                    {
                        changeStatus = eOrderChangeStatus.Deleted;
                    }
                    break;
                case eOpeScreenOrderStatus.OpeScreenStatus_BusyForExec:
                case eOpeScreenOrderStatus.OpeScreenStatus_Pause:
                    // Besides choosing Printing, this sets TempStop on the item for both
                    // BusyForExec and Pause.
                    Item.TempStop = true;
                    changeStatus = eOrderChangeStatus.Printing;
                    break;
                case eOpeScreenOrderStatus.OpeScreenStatus_Error:
                    changeStatus = eOrderChangeStatus.Error;
                    break;
                case eOpeScreenOrderStatus.OpeScreenStatus_Deleting:
                    changeStatus = eOrderChangeStatus.Deleted;
                    break;
                default:
                    // An unmapped status repeats the last reported one, so the comparison in
                    // CheckOrderStatus sees no status change.
                    changeStatus = (eOrderChangeStatus)Item.status_old;
                    break;
            }

            return changeStatus;
        }

        /// <summary>
        /// 通知用の優先度取得
        /// </summary>
        /// <param name="Item">オーダ情報</param>
        /// <returns>優先度</returns>
        public uint GetStatusFilePriority(OpeScreenOrder_Item Item)
        {
            uint filePriority;

            // Maps priority to a number where lower means more urgent, from Urgent 0 to Lowest 4.
            // Any other value is treated as Lowest (4).
            switch (Item.priority)
            {
                case eOpeScreenOrderPriority.Priority_Urgent:
                    filePriority = 0;
                    break;
                case eOpeScreenOrderPriority.Priority_High:
                    filePriority = 1;
                    break;
                case eOpeScreenOrderPriority.Priority_Normal:
                    filePriority = 2;
                    break;
                case eOpeScreenOrderPriority.Priority_Low:
                    filePriority = 3;
                    break;
                case eOpeScreenOrderPriority.Priority_Lowest:
                    filePriority = 4;
                    break;
                default:
                    filePriority = 4;
                    break;
            }

            return filePriority;
        }

        #region 終了画面に表示するオーダリスト情報要求登録処理

        /// <summary>オーダリスト終了画面情報表示更新要求登録</summary>
        private int registrationResultOrderItem(OpeScreenOrderItemEvent evt)
        {
            // Adds or replaces an order in the finished list and returns an index. Orders still in
            // process are left alone and the method returns 0.
            int OrderNum = 0;
            bool exitFlg = false;
            bool orderInProcessFlg = false;

            for (int num = 0; num < m_opeScrnVal.opeScrnData.orderInProcess.Count; num++)
            {
                if (m_opeScrnVal.opeScrnData.orderInProcess[num].Order_ID == evt.item.Order_ID)
                {
                    orderInProcessFlg = true;
                    break;
                }
            }

            if (!orderInProcessFlg)
            {
                if (m_opeScrnVal.opeScrnData.orderResult.Count > 0)
                {
                    for (int num = 0; num < m_opeScrnVal.opeScrnData.orderResult.Count; num++)
                    {
                        if (m_opeScrnVal.opeScrnData.orderResult[num].Order_ID == evt.item.Order_ID)
                        {
                            // An existing finished entry is replaced whole by the incoming item at
                            // the same position.
                            m_opeScrnVal.opeScrnData.orderResult[num] = evt.item;

                            OrderNum = num;
                            exitFlg = true;
                            break;
                        }
                    }
                    if (!exitFlg)
                    {
                        // New finished orders go to the head of the list, so the newest one shows
                        // first.
                        m_opeScrnVal.opeScrnData.orderResult.Insert(0, evt.item);
                        OrderNum = m_opeScrnVal.opeScrnData.orderResult.Count - 1;
                    }
                }
                else
                {
                    // On an empty list the first order is simply added and gets index 0.
                    m_opeScrnVal.opeScrnData.orderResult.Add(evt.item);
                    OrderNum = m_opeScrnVal.opeScrnData.orderResult.Count - 1;
                }
            }

            return OrderNum;
        }

        /// <summary>オーダリスト終了画面情報表示更新要求</summary>
        private void func0x0020(OpeScreenOrderItemEvent evt)
        {
            // The finished list is redrawn even when registration skipped an order that is still
            // in process.
            registrationResultOrderItem(evt);
            m_proOpeFrm.dispResultOrderItem();
        }
        #endregion
        #region 終了画面の削除要求時のオーダリスト情報削除指示処理

        /// <summary>オーダリスト終了画面情報削除要求</summary>
        private void func0x0021(OpeScreenOrderID evt)
        {
            // Removes the order from both the finished list and the search list. The finished list
            // is redrawn only if at least one removal happened.
            bool deleteFlg = false;

            if (m_opeScrnVal.opeScrnData.orderResult.Count > 0)
            {
                for (int num = 0; num < m_opeScrnVal.opeScrnData.orderResult.Count; num++)
                {
                    if (evt.Order_ID == m_opeScrnVal.opeScrnData.orderResult[num].Order_ID)
                    {
                        m_opeScrnVal.opeScrnData.orderResult.RemoveAt(num);
                        deleteFlg = true;
                        break;
                    }
                }
            }

            if (m_opeScrnVal.opeScrnData.orderSearch.Count > 0)
            {
                for (int num = 0; num < m_opeScrnVal.opeScrnData.orderSearch.Count; num++)
                {
                    if (evt.Order_ID == m_opeScrnVal.opeScrnData.orderSearch[num].Order_ID)
                    {
                        m_opeScrnVal.opeScrnData.orderSearch.RemoveAt(num);
                        deleteFlg = true;
                        break;
                    }
                }
            }

            if (deleteFlg)
            {
                m_proOpeFrm.dispResultOrderItem();
            }
        }
        #endregion
        #region 終了画面からオーダをリトライ指示して注文リストに戻す処理

        /// <summary>オーダリトライ要求</summary>
        private void func0x0022(OpeScreenOrderItemEvent evt)
        {
            if (m_opeScrnVal.opeScrnData.orderResult.Count > 0)
            {
                for (int num = 0; num < m_opeScrnVal.opeScrnData.orderResult.Count; num++)
                {
                    if (evt.item.Order_ID == m_opeScrnVal.opeScrnData.orderResult[num].Order_ID)
                    {
                        // The stored finished entry itself is reused for the retry, so its ID,
                        // memo and other identifying fields carry over.
                        OpeScreenOrder_Item retryItem = m_opeScrnVal.opeScrnData.orderResult[num];

                        evt.item.SelectFlag = 0;
                        retryItem.SelectFlag = 0;
                        // All progress is reset: progress bar values and maxima, counts, paper,
                        // output and address lists, icons, media group and estimated time. Both
                        // statuses go back to Ready, so the order starts over.
                        retryItem.PRINT.maxValue = 0;
                        retryItem.MEDIA.maxValue = 0;
                        retryItem.PRINT.value = 0;
                        retryItem.MEDIA.value = 0;
                        retryItem.JUDGE.value = 0;
                        retryItem.count = 0;
                        retryItem.countAll = 0;
                        retryItem.status_Disp = eOpeScreenOrderStatus.OpeScreenStatus_Ready;
                        retryItem.status_Proc = eOpeScreenOrderStatus.OpeScreenStatus_Ready;
                        retryItem.paper.Clear();
                        retryItem.Output.Clear();
                        retryItem.ipAddress.Clear();
                        retryItem.mediaGroupSelected = false;
                        retryItem.JUDGE.dispFlag = false;
                        retryItem.PRINT.dispFlag = false;
                        retryItem.MEDIA.dispFlag = false;
                        retryItem.isIndexIcon = eIsIndexPrintEnabled.None;
                        retryItem.isPriceIcon = eIsPriceSheetEnabled.None;
                        retryItem.mediaGroup = eOpeScreenOrderMediaGroup.None;
                        retryItem.estimatedTime = DateTime.MinValue;
                        retryItem.DeletingFlg = false;

                        // The retried order goes to the end of the in-process list, behind the
                        // orders already waiting.
                        m_opeScrnVal.opeScrnData.orderInProcess.Add(retryItem);
                        m_opeScrnVal.opeScrnData.orderResult.RemoveAt(num);

                        // Only the finished list is redrawn here. The in-process list shows the
                        // retried order at its next redraw.
                        m_proOpeFrm.dispResultOrderItem();

                        CCommonLog.opeLog.LogToMemory(LogDefine.LOG_INFO, string.Format("[OperationFunc       ]func0x0022() : Change : DeletingFlg={0}",
                            m_opeScrnVal.opeScrnData.orderInProcess[m_opeScrnVal.opeScrnData.orderInProcess.Count - 1].DeletingFlg));
                        break;
                    }
                }
            }
        }
        #endregion
        /// <summary>オーダリスト表示更新要求</summary>
        private void func0x0040(OpeScreenOrderItemEvent evt)
        {
            // Updates the order in whichever lists hold it and redraws only the lists that
            // changed. If it is in process, its selection, print order and lock icon are kept.
            bool inFlg = false;
            bool outFlg = false;

            if (m_opeScrnVal.opeScrnData.orderInProcess.Count > 0)
            {
                for (int num = 0; num < m_opeScrnVal.opeScrnData.orderInProcess.Count; num++)
                {
                    if (m_opeScrnVal.opeScrnData.orderInProcess[num].Order_ID == evt.item.Order_ID)
                    {
                        evt.item.SelectFlag = m_opeScrnVal.opeScrnData.orderInProcess[num].SelectFlag;
                        evt.item.printOrder = m_opeScrnVal.opeScrnData.orderInProcess[num].printOrder;
                        evt.item.isLockIcon = m_opeScrnVal.opeScrnData.orderInProcess[num].isLockIcon;

                        m_opeScrnVal.opeScrnData.orderInProcess[num] = evt.item;
                        inFlg = true;
                        break;
                    }
                }
            }

            if (m_opeScrnVal.opeScrnData.orderResult.Count > 0)
            {
                for (int num = 0; num < m_opeScrnVal.opeScrnData.orderResult.Count; num++)
                {
                    if (m_opeScrnVal.opeScrnData.orderResult[num].Order_ID == evt.item.Order_ID)
                    {
                        // The finished entry is replaced without carrying over any stored state.
                        // If both lists match, the same item object ends up in both.
                        m_opeScrnVal.opeScrnData.orderResult[num] = evt.item;
                        outFlg = true;
                        break;
                    }
                }
            }


            // The in-process redraw and total recount follow the same rule as func0x0010: totals
            // are not recomputed in order-list mode.
            if (inFlg)
            {
                m_proOpeFrm.dispOrderItem();

                if (!m_opeScrnVal.OrdersDispMode)
                {
                    CheckProcessingStatus(ref m_opeScrnVal);    //オペレーションスクリーンの処理件数を後処理に送信
                }
            }
            if (outFlg)
            {
                m_proOpeFrm.dispResultOrderItem();
            }
        }

        #region 開始チェック画面表示処理
        /// <summary>
        /// 開始チェックフォームを表示する
        /// </summary>
        private void func0x0300()
        {
            // In EZSM mode no starting-check dialog is shown.
            if (!RunningMode.IsEZSMMode())
            {   // EZSMの場合は表示しない。
                // The dialog runs through a pool thread so the event loop does not wait for it.
                // The callback disposes the form once that thread's Invoke returns.
                DelegateAsync del = new DelegateAsync(StartingCheckFrmDelegate);
                AsyncCallback callback = new AsyncCallback(StartingCheckFrmCallback);
                del.BeginInvoke(null, callback, null);
            }
            else
            {
                // In EZSM mode the close notice is sent at once, so whatever waits for the
                // starting check carries on as if the dialog had closed.
                EventMessage evtReqEnd = new EventMessage();
                evtReqEnd.MessageID = EvtMsg.OPE_STARTING_CHECK_SCREEN_CLS;
                m_QueueBuffer.EnqueueEvent(evtReqEnd);
            } 
        }

        /// <summary>
        /// Runs on a pool thread and blocks there until the modal dialog closes. The dialog is
        /// built and shown on the screen's thread through Invoke.
        /// </summary>
        public void StartingCheckFrmDelegate(Object param1)
        {
            // Made and shown on the screen's thread (Mono's forms share their mouse and caret timers between threads); this pool thread waits for it.
            m_proOpeFrm.Invoke((MethodInvoker)delegate
            {
            // The form is kept in a field so the completion callback can dispose it.
            startingCheckFrm = new frmStartingCheck(m_QueueBuffer, m_opeScrnVal);
            startingCheckFrm.ShowDialog();
            });
        }

        /// <summary>
        /// Called after StartingCheckFrmDelegate finishes. It disposes the form on the screen's
        /// thread, where the form was created.
        /// </summary>
        public void StartingCheckFrmCallback(Object obj)
        {
            m_proOpeFrm.Invoke((MethodInvoker)startingCheckFrm.Dispose);
        }
        #endregion
        /// <summary>価格シート打ち出し確認画面の表示要求</summary>
		private void func0x0400(Object evtObj)
		{
			// Queued to the price-sheet thread instead of shown here, so the event loop keeps
			// running while the dialog is open and can still handle the close request in
			// func0x0402.
			PriceChekcScreenEnqueueEvent(evtObj);
			
		}

        /// <summary>ミニラボコピー用価格シート打ち出し確認画面の表示要求</summary>
        private void func0x0401(Object evtObj)
        {
            // The event must be an OpeScreenMCopyPriceCheck. Any other type throws here, and
            // AsyncDequeue's catch ends the event loop.
            OpeScreenMCopyPriceCheck m = (OpeScreenMCopyPriceCheck)evtObj;

            // Unlike the standard price sheet, the event thread waits for this dialog (shown on the
            // screen's thread), and no other screen events are handled until it closes.
            m_proOpeFrm.Invoke((MethodInvoker)delegate
            {
            // A local form is used, so func0x0402 cannot close this dialog. Only the operator
            // closes it.
            frmPricingSheetCheckMediaCopy priceCheck = new frmPricingSheetCheckMediaCopy();
            priceCheck.SetData(this.m_QueueBuffer, m.OrderID, m.CopyNum, m.PricingSheetNum);
            priceCheck.ShowDialog();
            priceCheck.Dispose();
            });
        }

        /// <summary>価格シート打ち出し確認画面の表示終了要求</summary>
        private void func0x0402(Object evtObj)
        {
            // Closes only the standard price-sheet dialog, and only while its form exists. The
            // Close call runs on the dialog's own thread through Invoke.
            if ((priceCheck != null) && priceCheck.Created)
            {
                priceCheck.Invoke((MethodInvoker)priceCheck.Close);
                CCommonLog.opeLog.LogToMemory(LogDefine.LOG_FUNCTION, "[OperationFunc       ]func0x0402()  価格シート打ち出し確認画面を閉じる");
            }
        }
            
        /// <summary>テストプリントの結果表示（0x500）</summary>
        private void func0x0500(Object evtObj)
        {
            // Takes the same lock as CheckProcessingStatus, so these counter updates do not
            // interleave with a recount.
            lock (m_opeScrnVal)
            {
                try
                {
                    int totalCount = 0;
                    int totalCountAll = 0;
                    int cnt;


                    // Starts from the last stored totals and adjusts them by one instead of
                    // recounting every order.
                    totalCount = m_opeScrnVal.opeScrnData.AllOrderTotalCount;
                    totalCountAll = m_opeScrnVal.opeScrnData.AllOrderTotalCountAll;


                    // オーダリストの検索
                    OpeScreenTestPrint mes = (OpeScreenTestPrint)evtObj;
                    // Finds the in-process order with this ID. If none matches, the index falls
                    // back to 0, so the first order's test counters are the ones adjusted.
                    for (cnt = 0; cnt < m_opeScrnVal.opeScrnData.orderInProcess.Count; cnt++)
                    {
                        if (m_opeScrnVal.opeScrnData.orderInProcess[cnt].Order_ID == mes.Order_ID)
                        {
                            break;
                        }
                    }
                    if (cnt >= m_opeScrnVal.opeScrnData.orderInProcess.Count)
                    {
                        cnt = 0;
                    }

                    if (m_opeScrnVal.opeScrnData.orderInProcess.Count > 0)
                    {
                        // Three cases. With IsRecv0xA006 set, both totals and both test counters
                        // drop by one. Otherwise IsRecv0xA005 raises the printed side by one, and
                        // any other event raises the total side by one. Example: totals 4 and 12
                        // with IsRecv0xA005 become 5 and 12.
                        if (!mes.IsRecv0xA006)
                        {
                            if (mes.IsRecv0xA005)
                            {
                                totalCount++;
                                m_opeScrnVal.opeScrnData.orderInProcess[cnt].TestPrtPrintedNum++;
                            }
                            else
                            {
                                totalCountAll++;
                                m_opeScrnVal.opeScrnData.orderInProcess[cnt].TestPrtPrintNum++;
                            }
                        }
                        else
                        {
                            totalCount--;
                            totalCountAll--;
                            m_opeScrnVal.opeScrnData.orderInProcess[cnt].TestPrtPrintedNum--;
                            m_opeScrnVal.opeScrnData.orderInProcess[cnt].TestPrtPrintNum--;

                            // カウンタが0以下はおかしいので調査のためにログ出力
                            if(0 > totalCount)
                            {
                                // A total that would go below 0 is clamped to 0 and logged.
                                totalCount = 0;
                                CCommonLog.opeLog.LogToMemory(LogDefine.LOG_FUNCTION, "[OperationFunc       ]func0x0500()  m_opeScrnVal.opeScrnData.AllOrderTotalCount < 0");
                            }

                            if(0 > totalCountAll)
                            {
                                totalCountAll = 0;
                                CCommonLog.opeLog.LogToMemory(LogDefine.LOG_FUNCTION, "[OperationFunc       ]func0x0500()  m_opeScrnVal.opeScrnData.AllOrderTotalCountAll < 0");
                            }

                            // If the order's own test counter has gone negative, the matching
                            // overall total is set to 0 and logged. The order's counter itself is
                            // left as is.
                            if(0 > m_opeScrnVal.opeScrnData.orderInProcess[cnt].TestPrtPrintedNum)
                            {
                                totalCount = 0;
                                CCommonLog.opeLog.LogToMemory(LogDefine.LOG_FUNCTION, 
                                    string.Format("[OperationFunc       ]func0x0500()  m_opeScrnVal.opeScrnData.orderInProcess[{0}].TestPrtPrintedNum < 0", cnt));
                            }

                            if (0 > m_opeScrnVal.opeScrnData.orderInProcess[cnt].TestPrtPrintNum)
                            {
                                totalCountAll = 0;
                                CCommonLog.opeLog.LogToMemory(LogDefine.LOG_FUNCTION,
                                    string.Format("[OperationFunc       ]func0x0500()  m_opeScrnVal.opeScrnData.orderInProcess[{0}].TestPrtPrintNum < 0", cnt));
                            }
                        }


                        // The adjusted totals are stored first and then always sent, unlike
                        // CheckProcessingStatus, which sends only on change.
                        m_opeScrnVal.opeScrnData.AllOrderTotalCount = totalCount;
                        m_opeScrnVal.opeScrnData.AllOrderTotalCountAll = totalCountAll;

                        if (!Send0x3254(m_opeScrnVal.opeScrnData.AllOrderTotalCount, m_opeScrnVal.opeScrnData.AllOrderTotalCountAll))
                        {
                            CCommonLog.opeLog.LogToMemory(LogDefine.LOG_FUNCTION, string.Format("[OperationFunc       ]func0x0500()  ◆◆◆ Send ERROR ◆◆◆  Order_ID = {0}", mes.Order_ID));
                        }

                        CCommonLog.opeLog.LogToMemory(LogDefine.LOG_INFO, String.Format(
                            "[OperationFunc       ]func0x0500()  " +
                            "totalCount = {0}, totalCountAll = {1},  " +
                            "AllOrderTotalCount = {2}, AllOrderTotalCountAll = {3},  " +
                            "TestPrtPrintedNum = {4}, TestPrtPrintNum = {5},   " +
                            "IsRecv0xA005 = {6}, IsRecv0xA006 = {7}, Order_ID = {8}",
                            totalCount, totalCountAll, m_opeScrnVal.opeScrnData.AllOrderTotalCount, m_opeScrnVal.opeScrnData.AllOrderTotalCountAll,
                            m_opeScrnVal.opeScrnData.orderInProcess[cnt].TestPrtPrintedNum, m_opeScrnVal.opeScrnData.orderInProcess[cnt].TestPrtPrintNum,
                            mes.IsRecv0xA005, mes.IsRecv0xA006, mes.Order_ID));
                    }
                    else
                    {
                        // With no orders in process nothing is counted, stored or sent.
                        CCommonLog.opeLog.LogToMemory(LogDefine.LOG_INFO, "[OperationFunc       ]func0x0500()  m_opeScrnVal.opeScrnData.orderInProcess.Countt == 0");
                    }
                }
                catch (Exception e)
                {
                    CCommonLog.opeLog.LogToMemory(LogDefine.LOG_ERROR, "[OperationFunc       ]Exception : func0x0500()");
                    CCommonLog.opeLog.LogToMemory(LogDefine.LOG_ERROR, "[OperationFunc       ]" + e.Message + " : " + e.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.opeLog, e.StackTrace);
                }
            }
        }

        /// <summary>
        /// Stores the total waiting time and applies each estimate to every in-process order with
        /// that ID. Changes are reported to ManageQueue, then the list and the status bar are
        /// redrawn.
        /// </summary>
        public void func0x0600(Object evtObj)
        {
            OpeScreenFinishTime mes = (OpeScreenFinishTime)evtObj;
            m_opeScrnVal.opeScrnData.TotalWaitTime = mes.totalWasteTime;
            for (int i = 0; i < mes.estimateList.Count; i++)
            {
                for (int j = 0; j < m_opeScrnVal.opeScrnData.orderInProcess.Count; j++)
                {
                    if (mes.estimateList[i].Order_ID == m_opeScrnVal.opeScrnData.orderInProcess[j].Order_ID)
                    {
                        // A ShowRunout estimate only changes the display state and keeps the
                        // previous estimated time. Any other state stores the new time.
                        if (mes.estimateList[i].TimeState == eFinishTimeState.ShowRunout)
                        {
                            m_opeScrnVal.opeScrnData.orderInProcess[j].finishTimeState = eFinishTimeState.ShowRunout;
                        }
                        else
                        {
                            m_opeScrnVal.opeScrnData.orderInProcess[j].finishTimeState = eFinishTimeState.Normal;
                            m_opeScrnVal.opeScrnData.orderInProcess[j].estimatedTime = mes.estimateList[i].EstimateTime;
                        }
                        // The estimate's own time is passed even in the ShowRunout case, so the
                        // change check compares against the time just received.
                        CheckOrderStatus(m_opeScrnVal.opeScrnData.orderInProcess[j].Order_ID, m_opeScrnVal.opeScrnData.orderInProcess[j], mes.estimateList[i].EstimateTime);///状態が変わればManageQueueへ通知

                    }
                }
            }
            // Both redraws run even when no estimate matched an order.
            m_proOpeFrm.dispOrderItem();
            m_proOpeFrm.dispBarStatusStatus();
        }
		#endregion
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="mqb">Message/Eventキュー</param>
		public OperationScreen(ManageQueueBuffer mqb, AsyncCallback acb, proOperationFrm proOpeFrm, OprationScreenValue opeScrnVal)
		{
			// The queue buffer, screen value and form are shared with the rest of the program.
			// Every handler in this class reads and writes them.
			m_QueueBuffer = mqb;
			m_opeScrnVal = opeScrnVal;
			m_proOpeFrm = proOpeFrm;
            // Opens the order history database connection used by func0x0030. AsyncDequeue closes
            // it when its loop ends.
            m_dc = new manageOrderData();

			// Named semaphores starting at 0, so each consumer blocks until the first item is
			// queued. Maximum counts are 6000 for screen events and 500 for each of the other
			// queues.
			m_opeSemaphore = new Semaphore(0, 6000,TALMEVEX_OPERATION_SCREEN_SEMAPHO_NAME);
			m_semaphore = new Semaphore(0, 500, TALMEVEX_ENDING_CHECK_SEMAPHO_NAME);
            m_opeOrderInfoSemaphore = new Semaphore(0, 500, TALMEVEX_ORDER_INFORMATION_SCN_SEMAPHO_NAME);


            // The event loop is started only after its semaphore exists. The caller's callback
            // runs when AsyncDequeue returns.
            DelegateAsync asyncDisq = new DelegateAsync(AsyncDequeue);
			AsyncCallback callback = new AsyncCallback(acb.Invoke); 
			asyncDisq.BeginInvoke(null, callback, null);

			//価格シート打ち出し確認画面 取得スレッド開始
			//価格シート打ち出し確認画面を表示させるため
			m_PriceChekcScreenSemaphore = new Semaphore(0, 500, TALMEVEX_PRICE_CHECK_SCREEN_SEMAPHO_NAME);
			// The price-sheet thread starts after its semaphore is created, with no completion
			// callback.
			DelegateAsync PriceChekcScreenDisq = new DelegateAsync(AsyncPriceChekcScreen);
			PriceChekcScreenDisq.BeginInvoke(null, null, null);

            CCommonLog.opeLog.LogToMemory(LogDefine.LOG_INFO, "[OperationFunc       ]log出力開始");
		}


		/// <summary>
		/// イベント登録関数
		/// </summary>
		/// <param name="evt">登録情報</param>
		/// <returns>正常終了：true</returns>
		public bool EnqueueEvent(Object evt)
		{
			// Returns false only when Enqueue or Release throws.
			bool rvalue = true;

			// Uses the same lock as AsyncDequeue, so the queue is never read and written at once.
			lock (lockObject)
			{
				try
				{
					// The item is queued before the semaphore is released, one release per item.
					// If Release throws at the maximum count of 6000, the item stays queued and
					// false is returned.
					m_ScrnQue.Enqueue(evt);
					m_opeSemaphore.Release(1);
				}
				catch (Exception e)
				{
					CCommonLog.opeLog.LogToMemory(LogDefine.LOG_ERROR, "[OperationFunc       ]EnqueueEvent() : " + e.Message + " : " + e.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.opeLog, e.StackTrace);
					CCommonLog.opeLog.FileOut();

					rvalue = false;
				}
			}

			return rvalue;
		}

        /// <summary>
        /// Guards m_ScrnQue for EnqueueEvent and AsyncDequeue. It is a separate lock object from
        /// the one used by the price-sheet queue.
        /// </summary>
        readonly object lockObject = new object();
		#region AsyncDequeue を定義
		/// <summary>
		/// キュー取得処理関数
		/// </summary>
		/// <param name="param1">未使用</param>
		public void AsyncDequeue(Object param1)
        {
            // Pool threads are reused and a thread's Name can be set only once, so only an unnamed
            // thread is named.
            if (Thread.CurrentThread.Name == null)
                Thread.CurrentThread.Name = "OperationScreenThread";

            // Only the catch at the bottom of this loop sets m_EndFlag in this class. After it,
            // the loop ends and the database is closed.
            while (!m_EndFlag)
            {
                try
                {
                    bool rvalue = true;
                    Object evt = new Object();
                    // One wake-up per released item, so each pass takes exactly one event.
                    m_opeSemaphore.WaitOne();

                    lock (lockObject)
                    {
                        try
                        {
                            // An empty queue throws InvalidOperationException. It is logged and
                            // the pass skips dispatch.
                            evt = m_ScrnQue.Dequeue();
                        }
                        catch (InvalidOperationException e)
                        {
                            CCommonLog.opeLog.LogToMemory(LogDefine.LOG_ERROR, String.Format("[OperationFunc       ]OperationScreenThread() Exception({0}) : {1}", e.GetType().ToString(), e.Message));
                            CCommonLog.putLogStackTrace(CCommonLog.opeLog, e.StackTrace);
                            rvalue = false;
                        }
                    }


                    if (rvalue == true)
                    {
                        // The message ID comes from the object's exact type. Unknown types show a
                        // message box and then fall into the default case.
                        eOpeScrnMessage MsgID = getMessageID(evt);

                        // The unit-end message only sets the static m_FunctionEndFlg that
                        // checkFunctionEndFlg reports. This loop keeps running after it.
                        switch (MsgID)
                        {
                            //ユニット終了
                            case eOpeScrnMessage.OPESCREEN_MSGID_OPERATIONFUNC_END: m_FunctionEndFlg = true; break;
                            //画面更新指示
                            case eOpeScrnMessage.OPESCREEN_MSGID_SCREEN_LOCK: func0x0002((OpeScreenMessageOnly)evt); break;
                            //オペレーション画面処理継続／中断指示
                            case eOpeScrnMessage.OPESCREEN_MSGID_STARTSTOP_ALL_FLAG: func0x0003(false); break;
                            // After resuming, both flags are set so the Start button ends the
                            // operation screen and fetches the ending-check results.
                            case eOpeScrnMessage.OPESCREEN_MSGID_STARTSTOP_ALL_FLAG_START:
                                func0x0003(true);
                                m_opeScrnVal.StartingCheckFlg = true;   // StartボタンでOpe画面終了する
                                m_opeScrnVal.EndingCheckFlg = true;     // Startボタンで終業点検結果を取得する
                                break;
                            //まとめて止める(外部ソフトから止める)
                            case eOpeScrnMessage.OPESCREEN_MSGID_ALL_STOP_BY_USHK_UNDETECTED: m_proOpeFrm.AllStopByUsbHardwareKeyUndetected((OpeScreenMessageStopAll)evt); break;
                            // These cases pass straight to the form without touching the order
                            // lists. The flags and dialogs are handled by proOperationFrm.
                            case eOpeScrnMessage.OPESCREEN_MSGID_ALL_START_BY_USHK_DETECTED: m_proOpeFrm.AllStartByUsbHardwareKeyDetected(); break;
                            case eOpeScrnMessage.OPESCREEN_MSGID_ORDERSTOP_LINK_TO_PRICECHEKCSCREEN: m_proOpeFrm.threadOrderStopDialog(true); break;
                            case eOpeScrnMessage.OPESCREEN_MSGID_ORDERSTOP_LINK_TO_PRICECHEKCSCREEN_CLS: m_proOpeFrm.threadOrderStopDialog(false); break;
                            case eOpeScrnMessage.OPESCREEN_MSGID_ORDERSTOP_LINK_TO_PRICECHEKCSCREEN_MAIN_ACTIVE: m_proOpeFrm.threadEnableMainScreen(true); break;
                            case eOpeScrnMessage.OPESCREEN_MSGID_ORDERSTOP_LINK_TO_PRICECHEKCSCREEN_MAIN_DEACTIVATE: m_proOpeFrm.threadEnableMainScreen(false); break;
                            case eOpeScrnMessage.OPESCREEN_MSGID_OPERATIONFUNC_SAVEDATA: func0x000D(); break;
                            case eOpeScrnMessage.OPESCREEN_MSGID_SCREEN_CLOSE_ALL: func0x000E(); break;
                            //メディア出力設定による[OUTPUT]ボタン制御
                            case eOpeScrnMessage.OPESCREEN_MSGID_MEDIA_DESTINATION_CHANGE:
                                // The `as` cast gives null for a wrong type. The form then
                                // receives a null dereference, which the catch below turns into
                                // the end of the loop.
                                m_proOpeFrm.EnableMediaOutputBtn((evt as OpeScreenMediaDestinationEvent).Output2Ctrl);
                                break;
                            //オーダリスト表示更新要求登録
                            case eOpeScrnMessage.OPESCREEN_MSGID_ADD_ORDERITEM: func0x0010(evt as OpeScreenOrderItemEvent); break;
                            //オーダリスト削除要求
                            case eOpeScrnMessage.OPESCREEN_MSGID_DELETE_ORDERITEM: func0x0011(evt as OpeScreenOrderID); break;
                            //オーダリスト終了通知
                            case eOpeScrnMessage.OPESCREEN_MSGID_END_ORDERITEM: func0x0012(evt as OpeScreenOrderItemEvent); break;
                            //オーダリスト状態変更(Status_Vis)
                            case eOpeScrnMessage.OPESCREEN_MSGID_CHANGESTLIST_ORDERITEM: func0x0013(evt as OpeScreenOrderItemChange); break;

                            //Start/Pauseボタンボタン連打防止制御-Disable
                            case eOpeScrnMessage.OpeScreen_MSGID_DISABLE_BTNCHANGE: func0x0014(evt as OpeScreenOrderID); break;
                            //Start/Pauseボタンボタン連打防止制御-Enable
                            case eOpeScrnMessage.OpeScreen_MSGID_ENABLE_BTNCHANGE: func0x0015(evt as OpeScreenOrderID); break;

                            //印画順・割込み順制御用情報表示更新要求
                            case eOpeScrnMessage.OPESCREEN_MSGID_UPDATE_VIRTUAL_PRINT_ORDER: func0x0017(evt as OpeScreenOrderIDs); break;

                            //終了画面にオーダリスト表示更新要求登録
                            case eOpeScrnMessage.OPESCREEN_MSGID_ADD_RESULT_ORDERITEM: func0x0020(evt as OpeScreenOrderItemEvent); break;
                            //終了画面のオーダリスト削除要求
                            case eOpeScrnMessage.OPESCREEN_MSGID_DELETE_RESULT_ORDERITEM: func0x0021(evt as OpeScreenOrderID); break;

                            //終了画面からオーダをリトライ指示して注文リストに戻す処理
                            case eOpeScrnMessage.OPESCREEN_MSGID_ORDERRETRY: func0x0022(evt as OpeScreenOrderItemEvent); break;
                            //終了画面後処理削除スケジュール実行
                            case eOpeScrnMessage.EAPI_MSGID_DELETE_ORDERITEM: func0x0024(evt as OpeScreenOrderID); break;
                            //終了画面後処理削除スケジュール実行/キャンセル
                            case eOpeScrnMessage.EAPI_MSGID_CANCEL_DELETE_ORDERITEM: func0x0025(evt as OpeScreenOrderID); break;

                            //日別カウンタ表示更新
                            case eOpeScrnMessage.OPESCREEN_MSGID_DAILY_COUNTER: func0x0030(); break;

                            //オーダリスト表示更新要求（注文リスト用）
                            case eOpeScrnMessage.OPESCREEN_MSGID_ADD_ORDERITEM_FOR_ORDERS: func0x0040(evt as OpeScreenOrderItemEvent); break;

                            //プリンタ表示更新要求
                            case eOpeScrnMessage.OPESCREEN_MSGID_ADD_PRINTERITEM: func0x0100(evt as OpeScreenPrinterItemEvent); break;
                            // Alive-check results go to a handler with an empty body, so they are
                            // accepted and have no effect.
                            case eOpeScrnMessage.OPESCREEN_MSGID_ALIVE_CHECK_RESULT: { func0x0101(evt as OpeScreenPrinterItemEvent); } break;
                            // Printer removal is dispatched here. func0x0102 applies its own
                            // boot-mode and EZSM test.
                            case eOpeScrnMessage.OPESCREEN_MSGID_DELETE_PRINTERITEM: func0x0102(evt as OpeScreenPrinterItemEvent); break;

                            //バーコードリーダ表示更新
                            case eOpeScrnMessage.OPESCREEN_MSGID_SCANNER: func0x0110(evt as OpeScreenScannerItemEvent); break;
                            // The mode change updates the scanner entry and is then forwarded to
                            // the ending-check queue.
                            case eOpeScrnMessage.OPESCREEN_MSGID_MODECHANGE: func0x0111(evt as OpeScreenScannerItemEvent); break;

                            //終業点検結果通知
                            case eOpeScrnMessage.OPESCREEN_MSGID_ENDINGCHECK: func0x0200(evt); break;
                            //後処理の終業点検結果通知
                            case eOpeScrnMessage.OPESCREEN_USH_MSGID_ENDINGCHECK: func0x0201(evt); break;

                            //開始チェック画面表示
                            case eOpeScrnMessage.OPESCREEN_MSGID_STARTING_CHECK_SCREEN: func0x0300(); break;

                            //価格シート打ち出し確認画面
                            case eOpeScrnMessage.OPESCREEN_MSGID_PRICE_CHECK_SCREEN: func0x0400(evt); break;
                            //ミニラボコピー用価格シート打ち出し確認画面
                            case eOpeScrnMessage.OPESCREEN_MSGID_MCOPY_PRICE_CHECK_SCREEN: func0x0401(evt); break;
                            //価格シート打ち出し確認画面終了
                            case eOpeScrnMessage.OPESCREEN_MSGID_PRICE_CHECK_SCREEN_CLS: func0x0402(evt); break;

                            //テストプリント結果
                            case eOpeScrnMessage.OPESCREEN_MSGID_TEST_PRINT_RESULT: func0x0500(evt); break;


                            //完成予定時間情報表示要求更新要求を受信次第表示更新する
                            case eOpeScrnMessage.OPESCREEN_MSGID_UPDATE_FINISH_TIME: func0x0600(evt); break;


                            // まだキューに残っている情報の表示更新要求
                            case eOpeScrnMessage.OPESCREEN_REFLECT_LEFT_AREA: func0x0700(evt); break;

                            // Message_Unknown and every message ID not listed above are dropped
                            // here without a log.
                            default:
                                break;
                        }
                        // Drops the reference to the handled event before the next wait.
                        evt = null;
                    }
                }
                catch (Exception e)
                {
                    // Any exception from a handler is logged and flushed, and it stops the event
                    // loop for good. Events queued later are never dispatched.
                    CCommonLog.opeLog.LogToMemory(LogDefine.LOG_ERROR, "[OperationFunc       ]AsyncDequeue() : " + e.Message + " : " + e.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.opeLog, e.StackTrace);
                    CCommonLog.opeLog.FileOut();
                    m_EndFlag = true;
                }
            }
            // Runs only after the loop has ended, closing the database connection opened in the
            // constructor.
            m_dc.closeDB();
        }
		#endregion


		#region checkFunctionEndFlgを定義
        /// <summary>
        /// 終了フラグ確認関数
        /// </summary>
        /// <returns>bool：処理終了通知</returns>
		public static bool checkFunctionEndFlg()
		{
			// Reports whether a unit-end message has been handled. The flag is static, so it is
			// shared by every instance.
			return m_FunctionEndFlg;
		}
		/// <summary>
		/// Set to true only by the unit-end case in AsyncDequeue, and never reset in this class.
		/// </summary>
		public static bool m_FunctionEndFlg = false;
		#endregion

        /// <summary>
        /// 非同期処理用デリゲート
        /// </summary>
        /// <param name="param1"></param>
		public delegate void DelegateAsync(Object param1);
	}
}
