/*
 * Handles the notifications that the printers send over IPC. Each CallbackXXXX casts the argument
 * with BufCopy, deserializes it into its NQA2XML message struct, and logs it. It then updates the
 * shared state (JobInfList, m_PrintNoList, MultiPrnInf) under locks and queues events on
 * m_queBuffer for the rest of the controller. In EZSM mode every callback except
 * Callback0xA001_EZSM returns at once, before touching any state. A30B keeps the print-number list
 * ordered and pushes it to the screen through sendPrintNoToScreen. A30C triggers CheckStart on a
 * job's first frame-1 notice. A001 and A309 each queue one completion event once every printer has
 * answered.
 */
using System;
using System.Threading;
using ZENROTIX.Controller.ManageQueue;
using System.Collections.Generic;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.Common;
using ZENROTIX.IPC;
using System.Diagnostics;

namespace ZENROTIX.OutDeviceIf
{
    /*! DCSにシングル、NQAにマルチでプリント出力連携モジュール(ZQ1000-A)
     * 
     */
    public partial class OutDevice4TalmevexPrinter : OutDeviceIf
    {
        /// <summary>
        /// Per-printer state, one entry per printer, found by comparing IN_IpAddr with the sender
        /// host in a message header. Callback0xA001, Callback0xA001_EZSM and Callback0xA309 lock on
        /// this array itself while they read and change stop and Out_Result.
        /// </summary>
        public MultiPrinterInf[] MultiPrnInf;
        private string OutlogPath;
        /// <summary>
        /// Created with an initial and maximum count of 1, so at most one holder can be inside it
        /// at a time.
        /// </summary>
        private Semaphore semaphore_commandque = new Semaphore(1, 1);

        /// <summary>共通バッファ </summary>
        private ManageQueueBuffer m_queBuffer;

        private bool EndFlag;
        /// <summary>
        /// Set to true by Callback0xA001 and Callback0xA001_EZSM when a printer reports connect
        /// result 0, and never cleared by them. It is volatile so that other threads see the write
        /// without taking a lock.
        /// </summary>
        private volatile bool StartFlag;


        /// <summary>
        /// Callback for A009: deserializes the payload and reads the error code from its body. A
        /// false return from XMLMem2Struct is logged as a serialization failure, and any exception
        /// is logged with its stack trace and flushed with FileOut. Returns 1 on every path,
        /// including the EZSM early exit inside the try.
        /// </summary>
        public int Callback0xA009(object obj)
        {
            try
            {
                if (RunningMode.IsEZSMMode()) return 1;
                NQA2XML_A009 object0xA009;
                if (XmlAccess.XMLMem2Struct<NQA2XML_A009>(BufCopy(obj), out object0xA009))
                {
                    uint FErrorCode;
                    FErrorCode = object0xA009.m_FIPC_Body_A009.m_FErrorCode;
                }
                else
                {
                    //シリアライズに失敗しました。
                    CCommonLog.outimagelog.LogToMemory(LogManagerDefC.ERROR, "[A009 Rcv    ]シリアライズに失敗しました。");
                }
                
            }
            catch (System.Exception exc)
            {
                //Message reception failure
                CCommonLog.outimagelog.LogToMemory(LogManagerDefC.ERROR, "Message reception failure(Callback0xA009)" +
                    exc.Message + " : " + exc.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, exc.StackTrace);
                CCommonLog.outimagelog.FileOut();
            }

            return 1;
        }
        /// <summary>
        /// ディスペンサーエラーメッセージ送信
        /// </summary>
        /// <param name="A009Msg"></param>
        /// <param name="MessageID"></param>
        public void SendDispenserErrorMessage(NQA2XML_A009 A009Msg,EvtMsg MessageID)
        {
            // Each of the three nested lists must hold at least one element before the [0] reads
            // below. If any of them is empty, no event is queued and only an info line is logged.
            if(A009Msg.m_VIPC_Header_NQA.Count > 0 && A009Msg.m_VIPC_Header_NQA[0].m_VSource_Info_NQA.Count > 0 && A009Msg.m_VIPC_Header_NQA[0].m_VSource_Info_NQA[0].m_Vhost.Count > 0)
            {
                EventMessageFullAutoDispenser errorMsg = new EventMessageFullAutoDispenser();
                errorMsg.MessageID = MessageID;
                errorMsg.IPAddress = A009Msg.m_VIPC_Header_NQA[0].m_VSource_Info_NQA[0].m_Vhost[0];
                uint act = A009Msg.m_FIPC_Body_A009.m_FAction;
                // Only action 1 maps to ERROR_OCCOR. Every other value, including 0 or an unknown
                // code, maps to ERROR_RELEASE.
                switch (act)
                {
                    case 1:
                        errorMsg.Action = eDispenserErrorAction.ERROR_OCCOR;
                        break;
                    default:
                        errorMsg.Action = eDispenserErrorAction.ERROR_RELEASE;
                        break;

                }

                // The log line is written after queuing, so it reports the Action that was
                // actually sent.
                m_queBuffer.EnqueueEvent(errorMsg);
                CCommonLog.outimagelog.LogToMemory(LogManagerDefC.INFO, string.Format("[A009 Rcv    ]{0} 送信  Action : {1}, IP Address : {2}",MessageID,errorMsg.Action,errorMsg.IPAddress));
            }
            else
            {
                CCommonLog.outimagelog.LogToMemory(LogManagerDefC.INFO, "[A009 Rcv    ]SendDispenserErrorMessage IP Address が存在しません。");
            }

        }
        /// <summary>
        /// コマの露光終了イベントコールバック
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int Callback0xA30E(object obj)
        {
            if (RunningMode.IsEZSMMode()) return 1;
            try
            {
                NQA2XML_A30E object0xA30E;
                XmlAccess.XMLMem2Struct<NQA2XML_A30E>(BufCopy(obj), out object0xA30E);
                uint printNo;

                // JobInfList is locked because A30B, A30C and A308 read and update the same
                // entries from their own callbacks.
                lock (JobInfList)
                {
                    try
                    {
                        // The job ID arrives as a string. A non-numeric value throws here, and the
                        // inner catch logs it, so the frame-end log line after the lock still
                        // runs.
                        printNo = UInt32.Parse(object0xA30E.m_FIPC_Body_A30E.m_FJobID);
                        foreach (JOB_INFO val in JobInfList)
                        {
                            // Only the first entry with a matching Job_ID is counted, because the
                            // loop breaks on it.
                            if (val.Job_ID == printNo)
                            {
                                val.m_uiA30EReceivedCount++;
                                break;
                            }
                        }
                    }
                    catch (System.Exception exc)
                    {
                        //Message reception failure
                        CCommonLog.outimagelog.LogToMemory(LogManagerDefC.ERROR, "Message reception failure2(Callback0xA30E)" + 
                            exc.Message + " : " + exc.GetType().ToString());
                        CCommonLog.putLogStackTrace(CCommonLog.outimagelog, exc.StackTrace);
                        CCommonLog.outimagelog.FileOut();
                    }
                }
                //コマの露光状態終了通知
                CCommonLog.outimagelog.LogToMemory(LogManagerDefC.INFO, string.Format("[A30E Rcv    ][{0}]コマの露光終了通知 : Print_No = {1}",
                    object0xA30E.m_FIPC_Body_A30E.m_FJobID, object0xA30E.m_FIPC_Body_A30E.m_FFrameNo));
            }
            catch (System.Exception exc)
            {
                //Message reception failure
                CCommonLog.outimagelog.LogToMemory(LogManagerDefC.ERROR, "Message reception failure(Callback0xA30E) : "+ 
                    exc.Message + " : " + exc.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, exc.StackTrace);
            }
            return 1;
        }

        /// <summary>
        /// オーダーの状況通知(開始)イベントコールバック
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int Callback0xA30B(object obj)
        {
            if (RunningMode.IsEZSMMode()) return 1;
            JOB_INFO info = null;

            NQA2XML_A30B object0xA30B;
            XmlAccess.XMLMem2Struct<NQA2XML_A30B>(BufCopy(obj), out object0xA30B);
            // The whole A30B handling runs under the JobInfList lock, and m_PrintNoList is locked
            // inside it, so the nesting order here is JobInfList first, then m_PrintNoList.
            lock (JobInfList)
            {
                // The start branch runs when the first Result or the first FadError is something
                // other than 2. The else-if runs when either first value is 2. For example, Result
                // [0] goes to the start branch and Result [2] goes to the stop branch. Result [2]
                // with FadError [0] still takes the start branch, because the first test already
                // holds for FadError. With both lists empty, neither branch runs.
                if (((object0xA30B.m_FIPC_Body_A30B.m_VResult.Count != 0) && (2u != object0xA30B.m_FIPC_Body_A30B.m_VResult[0])) ||
                    ((0 < object0xA30B.m_FIPC_Body_A30B.m_VFadError.Count) && (2u != object0xA30B.m_FIPC_Body_A30B.m_VFadError[0])))
                {
                    // This flag only controls the print-number list update. Result [0] keeps it
                    // true, while Result [1] or [3] clears it. If the branch was entered through
                    // FadError alone (no Result entry), it stays true.
                    bool StartPrintReasonFlg = true;
                    try
                    {
                        if (object0xA30B.m_FIPC_Body_A30B.m_VResult.Count > 0)
                        {
                            CCommonLog.outimagelog.LogToMemory(LogManagerDefC.INFO, string.Format("[A30B Rcv    ][{0}]オーダーの状況通知(開始) : Result={1}",
                                object0xA30B.m_FIPC_Body_A30B.m_FJobID,object0xA30B.m_FIPC_Body_A30B.m_VResult[0]));
                            if (0u != object0xA30B.m_FIPC_Body_A30B.m_VResult[0]) StartPrintReasonFlg = false;
                        }
                        else
                        {
                            CCommonLog.outimagelog.LogToMemory(LogManagerDefC.INFO, string.Format("[A30B Rcv    ][{0}]オーダーの状況通知(開始)",
                                object0xA30B.m_FIPC_Body_A30B.m_FJobID));
                        }
                        // If the parse or lookup throws, the catch logs it and info keeps its
                        // earlier value, null.
                        info = GetJobInfList(uint.Parse(object0xA30B.m_FIPC_Body_A30B.m_FJobID));
                    }
                    catch (System.Exception exc)
                    {
                        //Message reception failure
                        CCommonLog.outimagelog.LogToMemory(LogManagerDefC.ERROR, "Message reception failure(Callback0xA30B) : GetJobInfList() : " + 
                            exc.Message + " : " + exc.GetType().ToString());
                        CCommonLog.putLogStackTrace(CCommonLog.outimagelog, exc.StackTrace);
                    }


                    if (StartPrintReasonFlg)
                    {
                        // m_PrintNoList is shared with sendPrintNoToScreen, which reads item while
                        // this lock is still held.
                        lock (m_PrintNoList)
                        {
                            try
                            {
                                //ジョブの開始
                                if (m_PrintNoList.item.Count > 0)
                                {
                                    //1～99の注文はジョブIDが使い回しされるため、重複ジョブ削除重複が必要
                                    int cnt = m_PrintNoList.item.Count;
                                    // The list is walked from the end so that RemoveAt does not
                                    // shift the indexes still to be checked.
                                    for (int i = cnt - 1; i >= 0; i--)
                                    {
                                        // A stale entry is removed only when both the printer IP
                                        // and the job number match, so the same number on another
                                        // printer stays in the list.
                                        if ((MultiPrnInf[info.IndexPrinter].IN_IpAddr == m_PrintNoList.item[i].IPAdress)
                                            && (int.Parse(object0xA30B.m_FIPC_Body_A30B.m_FJobID) == m_PrintNoList.item[i].Job_ID))
                                        {
                                                m_PrintNoList.item.RemoveAt(i);
                                        }
                                    }
                                }
                                // The new item takes its IP from the MultiPrnInf entry selected by
                                // info.IndexPrinter, and its order fields from the job info.
                                PrintNoListItem toAdd = new PrintNoListItem();
                                toAdd.IPAdress = MultiPrnInf[info.IndexPrinter].IN_IpAddr;
                                toAdd.Job_ID = (int)info.Job_ID;
                                toAdd.Order_ID = info.Order_ID;
                                toAdd.Order_No_Disp = info.Order_No_Disp;
                                toAdd.IsExpress = info.Express;
                                // 対象のIDのみ水切り画面用リストに追加する
                                if ((info.Job_ID < 55001) || (info.Job_ID > 55100))
                                {
                                    // 水切り画面用の外注印刷リストへ追加
                                    if (m_PrintNoList.item.Count > 0)
                                    {
                                        //エクスプレス印刷の場合
                                        if (toAdd.IsExpress)
                                        {
                                            bool isAdded = false;

                                            int i;
                                            // The scan runs from the end to find the last express
                                            // item, and the new express item goes right after it.
                                            // For example, [E1, E2, N1] becomes [E1, E2, E3, N1],
                                            // and [E1, E2] becomes [E1, E2, E3] through Add.
                                            for (i = m_PrintNoList.item.Count - 1; i >= 0; i--)
                                            {
                                                if (m_PrintNoList.item[i].IsExpress)
                                                {
                                                    if (m_PrintNoList.item.Count > (i + 1))
                                                    {
                                                        m_PrintNoList.item.Insert(i + 1, toAdd);
                                                    }
                                                    else
                                                    {
                                                        m_PrintNoList.item.Add(toAdd);
                                                    }
                                                    isAdded = true;
                                                    break;
                                                }
                                            }
                                            // エクスプレス注文がリストにない ⇒ 入力したエクスプレス注文が先頭に入る
                                            if (!isAdded)
                                            {
                                                // With no express item present, the new one goes to
                                                // index 0, ahead of every normal item. For example,
                                                // [N1, N2] becomes [E1, N1, N2].
                                                m_PrintNoList.item.Insert(0, toAdd);  
                                            }
                                        }
                                        // 通常注文
                                        else 
                                        {
                                            // Normal orders always go to the end, behind all
                                            // express items.
                                            m_PrintNoList.item.Add(toAdd);
                                        }
                                    }
                                    // 外注印刷リストにデータがない ⇒ 追加
                                    else
                                    {
                                        m_PrintNoList.item.Add(toAdd);
                                    }

                                    // 水切り画面へ外注印刷開始情報を送信
                                    sendPrintNoToScreen();
                                }
                            }
                            catch (System.Exception exc)
                            {
                                //Message reception failure
                                CCommonLog.outimagelog.LogToMemory(LogManagerDefC.ERROR, "Message reception failure(Callback0xA30B) : " + 
                                    exc.Message + " : " + exc.GetType().ToString());
                                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, exc.StackTrace);
                            }
                        }

                    }

                    // The FAD start check depends only on the job being found and flagged as FAD,
                    // not on StartPrintReasonFlg, so Result [1] still queues it.
                    if ((null != info) && info.IsFADJob)
                    {
                        CCommonLog.outimagelog.LogToMemory(LogManagerDefC.INFO, string.Format("[FAD] ディスペンサに投入可能  IPAddress : {0}, JobID : {1}", info.IPAddress, info.Job_ID));
                        EventMessageDispenser StartEventMsg = new EventMessageDispenser();
                        StartEventMsg.MessageID = EvtMsg.FULLAUTO_START_CHECK;
                        StartEventMsg.IPAddress = info.IPAddress;
                        StartEventMsg.JobID = info.Job_ID;
                        StartEventMsg.Order_ID = info.Order_ID;
                        m_queBuffer.EnqueueEvent(StartEventMsg);
                    }
                }
                else if (((object0xA30B.m_FIPC_Body_A30B.m_VResult.Count != 0) && (2u == object0xA30B.m_FIPC_Body_A30B.m_VResult[0])) ||
                    ((0 < object0xA30B.m_FIPC_Body_A30B.m_VFadError.Count) && (2u == object0xA30B.m_FIPC_Body_A30B.m_VFadError[0])))
                {
                    //ディスペンサ連携用
                    info = GetJobInfList(uint.Parse(object0xA30B.m_FIPC_Body_A30B.m_FJobID));
                    // In the stop branch, a job that is not found, or is not a FAD job, produces
                    // no events.
                    if ((null != info) && (info.IsFADJob))
                    {
                        CCommonLog.outimagelog.LogToMemory(LogManagerDefC.INFO, string.Format("[FAD] ディスペンサに投入不可能  IPAddress : {0}, JobID : {1}", info.IPAddress, info.Job_ID));

                        EventMessageDispenser StopEvent = new EventMessageDispenser();

                        // Two events are queued in this order: first not-dispense, then not-lathe.
                        // Both carry the same IP, job and order.
                        StopEvent.MessageID = EvtMsg.FULLAUTO_NOT_DISPENSE;
                        StopEvent.IPAddress = info.IPAddress;
                        StopEvent.JobID = info.Job_ID;
                        StopEvent.Order_ID = info.Order_ID;
                        m_queBuffer.EnqueueEvent(StopEvent);

                        EventMessageDispenser LatheStopEvent = new EventMessageDispenser();
                        LatheStopEvent.MessageID = EvtMsg.FULLAUTO_NOT_LATHE;
                        LatheStopEvent.IPAddress = info.IPAddress;
                        LatheStopEvent.JobID = info.Job_ID;
                        LatheStopEvent.Order_ID = info.Order_ID;
                        m_queBuffer.EnqueueEvent(LatheStopEvent);

                        // The job's PrintStartFlg is cleared only after both stop events have been
                        // queued.
                        info.PrintStartFlg = false;
                    }
                }
            }
            return 1;
        }

        /// <summary>
        /// コマのプリント状況通知コールバック
        /// </summary>
        /// <param name="obj">通知情報</param>
        /// <returns></returns>
        public int Callback0xA30C(object obj)
        {
            if (RunningMode.IsEZSMMode()) return 1;
            try
            {
                NQA2XML_A30C object0xA30C;
                XmlAccess.XMLMem2Struct<NQA2XML_A30C>(BufCopy(obj), out object0xA30C);


                CCommonLog.outimagelog.LogToMemory(LogManagerDefC.INFO, string.Format("[A30C Rcv    ][{0}]コマのプリント状況通知 : Frame_No = {1}", 
                    object0xA30C.m_FIPC_Body_A30C.m_FJobID, object0xA30C.m_FIPC_Body_A30C.m_FFrameNo));
                // index stays 0 when no job matches, so CheckStart is skipped.
                uint index = 0;

                // PrintShort開始通知受信後、初めて引き取ったコマ以外はコマの状況通知は処理しない
                if (object0xA30C.m_FIPC_Body_A30C.m_FFrameNo == (uint)1)
                {
                    lock (JobInfList)
                    {
                        try
                        {
                            // The loop has no break, so every entry with this Job_ID is counted
                            // and gets its own COUNTUP_PRINTOUT event. index ends with the count
                            // of the last match.
                            for (int i = 0; i < JobInfList.Count; i++)
                            {
                                // The string job ID is parsed again on each pass. A non-numeric
                                // value throws, and the inner catch logs it and flushes to file.
                                if (JobInfList[i].Job_ID == UInt32.Parse((string)object0xA30C.m_FIPC_Body_A30C.m_FJobID))
                                {
                                    JobInfList[i].RecieveA30C_Count += 1;
                                    index = JobInfList[i].RecieveA30C_Count;
                                    // プリントアウト更新通知
                                    EventMessageOrderResult Event = new EventMessageOrderResult();
                                    Event.MessageID = EvtMsg.COUNTUP_PRINTOUT;
                                    Event.Order_ID = JobInfList[i].Order_ID;
                                    m_queBuffer.EnqueueEvent(Event);
                                }
                            }
                        }
                        catch (System.Exception exc)
                        {
                            //Message reception failure
                            CCommonLog.outimagelog.LogToMemory(LogManagerDefC.ERROR, "Message reception failure(Callback0xA30C)" + 
                                exc.Message + " : " + exc.GetType().ToString());
                            CCommonLog.putLogStackTrace(CCommonLog.outimagelog, exc.StackTrace);
                            CCommonLog.outimagelog.FileOut();
                        }
                    }
                    // CheckStart runs outside the JobInfList lock, and only when the count has
                    // just become exactly 1. A second frame-1 notice for the same job raises it to
                    // 2 and does not trigger CheckStart again.
                    if (1 == index) CheckStart(eCmdOrderStartReason.A30C);
                }
            }
            catch (System.Exception exc)
            {
                //Message reception failure
                CCommonLog.outimagelog.LogToMemory(LogManagerDefC.ERROR, "[A30C Rcv    ]Message reception failure : " + 
                    exc.Message + " : " + exc.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, exc.StackTrace);
            }
            return 1;

        }

        /// <summary>
        /// オーダーの状況通知コールバック
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int Callback0xA30D(object obj)
        {
            if (RunningMode.IsEZSMMode()) return 1;

            try
            {
                NQA2XML_A30D object0xA30D;
                // A30D is logged only: no job state changes and no event is queued.
                XmlAccess.XMLMem2Struct<NQA2XML_A30D>(BufCopy(obj), out object0xA30D);
                //オーダーの状況通知(終了)
                CCommonLog.outimagelog.LogToMemory(LogManagerDefC.INFO, string.Format("[A30D Rcv    ][{0}]オーダーの状況通知(終了)",object0xA30D.m_FIPC_Body_A30D.m_FJobID));
            }
            catch (System.Exception exc)
            {
                //Message reception failure
                CCommonLog.outimagelog.LogToMemory(LogManagerDefC.ERROR, "Message reception failure(Callback0xA30D)" + 
                    exc.Message + " : " + exc.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, exc.StackTrace);
                CCommonLog.outimagelog.FileOut();
            }
            return 1;
        }

        /// <summary>
        /// プリント一時停止応答通知
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int Callback0xA308(object obj)
        {
            if (RunningMode.IsEZSMMode()) return 1;

            // The lookup and the enqueue both run under the JobInfList lock, so the job entry
            // cannot change between them.
            lock (JobInfList)
            {
                try
                {
                    NQA2XML_A308 object0xA308;
                    XmlAccess.XMLMem2Struct<NQA2XML_A308>(BufCopy(obj), out object0xA308);
                    JOB_INFO info = GetJobInfList(uint.Parse(object0xA308.m_FIPC_Body_A308.m_FJobID));
                    // プリント一時停止応答通知受信通知
                    EventMessageCompleteJob Event = new EventMessageCompleteJob();
                    Event.MessageID = EvtMsg.COMP_JOB;
                    // Order_ID comes from the stored job info, while Job_ID is parsed again from
                    // the message. Status is always sent as 0.
                    Event.Order_ID = string.Copy(info.Order_ID);
                    Event.Job_ID = uint.Parse(object0xA308.m_FIPC_Body_A308.m_FJobID);
                    Event.Status = 0u;
                    m_queBuffer.EnqueueEvent(Event);

                    CCommonLog.outimagelog.LogToMemory(LogManagerDefC.INFO, "[A308 Rcv    ][" + object0xA308.m_FIPC_Body_A308.m_FJobID + "]プリント一時停止応答");
                }
                catch (System.Exception exc)
                {
                    //Message reception failure
                    CCommonLog.outimagelog.LogToMemory(LogManagerDefC.ERROR, "Message reception failure(Callback0xA308)" + 
                        exc.Message + " : " + exc.GetType().ToString());
                    CCommonLog.outimagelog.FileOut();
                }
            }

            return 1;
        }

        /// <summary>
        /// プリント全停止応答
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int Callback0xA309(object obj)
        {
            if (RunningMode.IsEZSMMode()) return 1;

            try
            {
                NQA2XML_A309 object0xA309;
                XmlAccess.XMLMem2Struct<NQA2XML_A309>(BufCopy(obj), out object0xA309);

                // The sender host is read from index [0] of each header list. If any of those
                // lists is empty, the exception lands in the catch below and is logged.
                CCommonLog.outimagelog.LogToMemory(LogManagerDefC.INFO, string.Format("[A309 Rcv    ]プリント全停止応答(プリンタ:{0})", 
                    object0xA309.m_VIPC_Header_NQA[0].m_VSource_Info_NQA[0].m_Vhost[0]));

                lock (MultiPrnInf)
                {
                    for (int printNo = 0; printNo < MultiPrnInf.Length; printNo++)
                    {
                        // Every MultiPrnInf entry whose IP matches the sender is marked STOP.
                        if (MultiPrnInf[printNo].IN_IpAddr == object0xA309.m_VIPC_Header_NQA[0].m_VSource_Info_NQA[0].m_Vhost[0])
                        {
                            MultiPrnInf[printNo].stop = Status.STOP;
                        }
                    }

                    for (int j = 0; j < MultiPrnInf.Length; j++)
                    {
                        // If any printer is still OPERATE, the method returns here, releasing the
                        // lock, and queues no event.
                        if (MultiPrnInf[j].stop == Status.OPERATE)
                        {
                            return 1;
                        }
                    }
                    for (int j = 0; j < MultiPrnInf.Length; j++)
                    {
                        // Once no printer is OPERATE, every STOP entry is reset to OPERATE, ready
                        // for the next pause round. For example, with printers A, B and C,
                        // responses from A and B return early, and C's response resets all three
                        // and queues one EVENT_PAUSE_ALL_RES_W.
                        if (MultiPrnInf[j].stop == Status.STOP)
                        {
                            MultiPrnInf[j].stop = Status.OPERATE;
                        }
                    }
                }
                // The event is queued after the lock on MultiPrnInf is released.
                EventMessage Event = new EventMessage();
                Event.MessageID = EvtMsg.EVENT_PAUSE_ALL_RES_W;
                m_queBuffer.EnqueueEvent(Event);
            }
            catch (System.Exception exc)
            {
                //Message reception failure
                CCommonLog.outimagelog.LogToMemory(LogManagerDefC.ERROR, "[A309 Rcv    ]Message reception failure(Callback0xA309)" + 
                    exc.Message + " : " + exc.GetType().ToString());
                CCommonLog.outimagelog.FileOut();
            }
            return 1;
        }

        /// <summary>
        /// プリント中断応答
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int Callback0xA30A(object obj)
        {
            if (RunningMode.IsEZSMMode()) return 1;

            try
            {
                NQA2XML_A30A object0xA30A;
                XmlAccess.XMLMem2Struct<NQA2XML_A30A>(BufCopy(obj), out object0xA30A);
                // A30A is logged only. The job ID and sender host are formatted into the line, and
                // an empty header list ends in the catch.
                CCommonLog.outimagelog.LogToMemory(LogManagerDefC.INFO, string.Format("[A30A Rcv    ][{0}]プリント中断応答(プリンタ:{1})",
                    object0xA30A.m_FIPC_Body_A30A.m_FJobID, object0xA30A.m_VIPC_Header_NQA[0].m_VSource_Info_NQA[0].m_Vhost[0]));
            }
            catch (System.Exception exc)
            {
                //Message reception failure
                CCommonLog.outimagelog.LogToMemory(LogManagerDefC.ERROR, "[A30A Rcv    ]Message reception failure" +
                    exc.Message + " : " + exc.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, exc.StackTrace);
            }

            return 1;
        }

        /// <summary>
        /// dotNETの機能でインスタンスのコピーができない場合に使用
        /// </summary>
        /// <param name="stObj"></param>
        /// <returns></returns>
        public byte[] BufCopy(object stObj)
        {
            // Unwraps the IPC argument by casting it to TIpcData and returning its data array,
            // which the callbacks pass straight to XMLMem2Struct. A null or wrong-type argument
            // ends in the catch, which logs the error, flushes the log and returns null.
            try
            {
                TIpcData ipcDataObject;
                ipcDataObject = (TIpcData)stObj;
                return ipcDataObject.data;
            }
            catch (System.Exception exc)
            {
                CCommonLog.outimagelog.LogToMemory(LogManagerDefC.ERROR, "Buffer copy error" + exc.Message + " : " + exc.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, exc.StackTrace);
                CCommonLog.outimagelog.FileOut();
                return null;
            }
        }

        /// <summary>
        /// 外注印刷リスト内容を水切り(印刷No.表示）画面へ送信
        /// </summary>
        private void sendPrintNoToScreen()
        {
            // Builds three parallel lists from m_PrintNoList, so index k of Order_IDs,
            // Order_No_Disps and IsExpress all describe the same order. The callers shown hold the
            // m_PrintNoList lock.
            Event_PRINT_NO_UPDATE msg = new Event_PRINT_NO_UPDATE();
            msg.MessageID = EvtMsg.EVENT_PROCESSING_PRINT_NO_UPDATE;
            msg.Order_IDs = new List<string>();
            msg.Order_No_Disps = new List<string>();
            msg.IsExpress = new List<bool>();
            msg.IsPrint = true;
            if (m_PrintNoList.item.Count > 0)
            {
                // Items are deduplicated by Order_ID, and the first occurrence fixes the position.
                // For example, items with order IDs [X, Y, X] give Order_IDs [X, Y], with X's
                // display number and express flag taken from its first item.
                for (int i=0; i< m_PrintNoList.item.Count; i++)
                {
                    bool isFind = false;
                    // The inner check is a linear scan of the IDs collected so far.
                    for (int j = 0; j < msg.Order_IDs.Count; j++)
                    {
                        if (m_PrintNoList.item[i].Order_ID == msg.Order_IDs[j])
                        {
                            isFind = true;
                            break;
                        }
                    }
                    if (!isFind)
                    {
                        msg.Order_IDs.Add(m_PrintNoList.item[i].Order_ID);
                        msg.Order_No_Disps.Add(m_PrintNoList.item[i].Order_No_Disp);
                        msg.IsExpress.Add(m_PrintNoList.item[i].IsExpress);
                    }
                }
            }
            // The event is queued even when the list is empty, which sends empty lists with
            // IsPrint still true.
            m_queBuffer.EnqueueEvent(msg);
        }

        /// <summary>
        /// Linear search that returns the index of the first entry whose Job_ID matches. It does
        /// not take the JobInfList lock itself.
        /// </summary>
        public int GetJobInfIndex(uint JobID)
        {
            for (int i = 0; i < JobInfList.Count; i++)
            {
                if (JobInfList[i].Job_ID == JobID)
                {
                    return i;
                }
            }
            // When nothing matches, it logs the requested ID and every stored Job_ID, then returns
            // -1.
            CCommonLog.outimagelog.LogToMemory(LogManagerDefC.INFO, string.Format("GetJobInfIndex() JobID無効 : JobID={0}",JobID));
            for (uint j = 0; j < JobInfList.Count; j++)
            {
                CCommonLog.outimagelog.LogToMemory(LogManagerDefC.INFO, string.Format("---JobInfList[{0}]:{1}",j,JobInfList[(int)j].Job_ID));
            }
            return -1;
        }

        private string NQAStartupXmlPath;
        private string HotFoldePath;

        /// <summary>
        /// Startup notification from a printer's output module. It records that printer's connect
        /// result, and once no printer is left unconfirmed, it queues EVENT_PRINT_START_COMPLETION
        /// carrying MultiPrnInf.
        /// </summary>
        public int Callback0xA001(object obj)
        {
            if (RunningMode.IsEZSMMode()) return 1;

            NQA2XML_A001 object0xA001;
            XmlAccess.XMLMem2Struct<NQA2XML_A001>(BufCopy(obj), out object0xA001);
            CCommonLog.outimagelog.LogToMemory(LogManagerDefC.INFO, "[A001 Rcv    ]プリント出力モジュール起動通知受信 : " + object0xA001.m_VIPC_Header_NQA[0].m_VSource_Info_NQA[0].m_Vhost[0]);
            lock (MultiPrnInf)
            {
                for (int printNo = 0; printNo < MultiPrnInf.Length; printNo++)
                {
                    // The matching printer is set to OPERATE whatever its result. Only
                    // m_VResult[0] decides between success and failure.
                    if (MultiPrnInf[printNo].IN_IpAddr == object0xA001.m_VIPC_Header_NQA[0].m_VSource_Info_NQA[0].m_Vhost[0])
                    {
                        MultiPrnInf[printNo].stop = Status.OPERATE;
                        if (0u == object0xA001.m_FIPC_Body_A001.m_VResult[0])
                        {
                            // One successful printer is enough to set StartFlag. A later failure
                            // from another printer does not clear it.
                            StartFlag = true;
                            MultiPrnInf[printNo].Out_Result = (int)TALMEVEX_CommonDefC.eCONNECT_RESULT.PRINTER_CONNECT_SUCCESS;
                        }
                        else
                        {
                            MultiPrnInf[printNo].Out_Result = (int)TALMEVEX_CommonDefC.eCONNECT_RESULT.PRINTER_CONNECT_FAILED;
                        }
                    }

                }
                // While any printer is still PRINTER_CONNECT_UNCONFIRM, the method returns without
                // an event. For example, with two printers, the first A001 returns here, and the
                // second queues the completion event whether its result was success or failure.
                foreach (MultiPrinterInf outpobj in MultiPrnInf)
                {
                    if (outpobj.Out_Result == (uint)TALMEVEX_CommonDefC.eCONNECT_RESULT.PRINTER_CONNECT_UNCONFIRM) { return 1; }
                }

                EventMessageStartPrint Event=new EventMessageStartPrint();
                Event.MessageID = EvtMsg.EVENT_PRINT_START_COMPLETION;
                Event.MultiPrnInf = MultiPrnInf;
                m_queBuffer.EnqueueEvent(Event);
            }

            return 1;
        }

        /// <summary>
        /// EZSM counterpart of Callback0xA001. It runs without the EZSM check and performs the same
        /// per-printer OPERATE, Out_Result and StartFlag updates. It queues no completion event.
        /// </summary>
        public int Callback0xA001_EZSM(object obj)
        {
            NQA2XML_A001 object0xA001;
            XmlAccess.XMLMem2Struct<NQA2XML_A001>(BufCopy(obj), out object0xA001);
            CCommonLog.outimagelog.LogToMemory(LogManagerDefC.INFO, "[A001 Rcv    ]プリント出力モジュール起動通知受信 : " + object0xA001.m_VIPC_Header_NQA[0].m_VSource_Info_NQA[0].m_Vhost[0]);
            lock (MultiPrnInf)
            {
                for (int printNo = 0; printNo < MultiPrnInf.Length; printNo++)
                {
                    if (MultiPrnInf[printNo].IN_IpAddr == object0xA001.m_VIPC_Header_NQA[0].m_VSource_Info_NQA[0].m_Vhost[0])
                    {
                        MultiPrnInf[printNo].stop = Status.OPERATE;
                        // As in Callback0xA001, result 0 means success and any other first value
                        // means failure.
                        if (0u == object0xA001.m_FIPC_Body_A001.m_VResult[0])
                        {
                            StartFlag = true;
                            MultiPrnInf[printNo].Out_Result = (int)TALMEVEX_CommonDefC.eCONNECT_RESULT.PRINTER_CONNECT_SUCCESS;
                        }
                        else
                        {
                            MultiPrnInf[printNo].Out_Result = (int)TALMEVEX_CommonDefC.eCONNECT_RESULT.PRINTER_CONNECT_FAILED;
                        }
                    }

                }
            }

            return 1;
        }

    }
}
