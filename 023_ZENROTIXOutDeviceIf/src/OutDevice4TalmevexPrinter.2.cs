/*
 * Handles printer notifications (status, output count, print start, frame end, job end) by turning
 * each received buffer into a typed structure with XmlAccess.XMLMem2Struct over BufCopy(obj). The
 * handlers then update shared state under locks: the printer table MultiPrnInf, the job list
 * JobInfList and the print-number list m_PrintNoList. They also queue event messages on
 * m_queBuffer for other parts of the controller. In EZSM mode most handlers return at once, and
 * only Callback0xA002_EZSM acts, by marking a printer online. A job-end message that does not
 * carry a pause, abort or error status removes the JOB_INFO, so any later frame-end message for
 * that job finds nothing and is only logged. Exceptions are logged and swallowed rather than
 * passed to the caller.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

using ZENROTIX.COMMON.LOG;

using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;                    // for NQA2XML


using ZENROTIX.Controller.ManageQueue;                        // for EventMessage---n


using System.Security.Principal;
using System.Reflection.Emit;

using ICSharpCode.SharpZipLib.Zip;




namespace ZENROTIX.OutDeviceIf
{
    /// <summary>OutDevice4TalmevexPrinter クラスの定義を行います。</summary>
	public partial class OutDevice4TalmevexPrinter : OutDeviceIf
    {
        #region[JOBどの状態某監視通知受信] -- Message Received
        /// <summary>
        /// Ev512:(0xA002)プリント状態通知受信
        /// </summary>
        /// <param name="obj">受信データ</param>
        public int Callback0xA002(Object obj)
        {
            // Status notification handler: queues a printer-status event, updates the matching
            // MultiPrnInf entry, then syncs the online flag in the all-printer info file. In EZSM
            // mode it returns 1, not the SUCCESS value returned on every other path.
            NQA2XML_A002 NormalItem;
            ALLPRNXML AllPrinterStatusXML;

            EventMessageChangePrinterStatus QueueMessage;           // GUIへ通知するイベント
            int index;                                              // プリンタの配列index

            bool bUpdate;
            int i;

            try
            {
                if (RunningMode.IsEZSMMode())
                {
                    return 1;
                }
                

                // The sender host string (first header, first source info, first host) is the key
                // used both for the GUI event and for matching printer entries and file records
                // below.
                XmlAccess.XMLMem2Struct<NQA2XML_A002>(BufCopy(obj), out NormalItem);
                // EvXXX　ステータス情報をManageQueue経由でGUIに通知
                QueueMessage = new EventMessageChangePrinterStatus();
                // The event is queued before the printer table or the info file is touched, so it
                // is delivered even if a later step throws.
                QueueMessage.MessageID = ZENROTIX.Controller.ManageQueue.EvtMsg.EVENT_PRINTER_STATUS;
                QueueMessage.IPAddress = string.Copy(NormalItem.m_VIPC_Header_NQA[0].m_VSource_Info_NQA[0].m_Vhost[0]);
                QueueMessage.PrnState = (int)NormalItem.m_FIPC_Body_A002.m_FPrnState;
                QueueMessage.RcvState = (int)NormalItem.m_FIPC_Body_A002.m_FRcvState;
                QueueMessage.ControlStrip = NormalItem.m_FIPC_Body_A002.m_FControlStrip;
                QueueMessage.DailySetup = NormalItem.m_FIPC_Body_A002.m_FDailySetup;
                QueueMessage.RefillWater = NormalItem.m_FIPC_Body_A002.m_FRefillWater;
                QueueMessage.StartUp = NormalItem.m_FIPC_Body_A002.m_FStartUp;
                QueueMessage.PrcState = (int)NormalItem.m_FIPC_Body_A002.m_FPrcState;
                QueueMessage.MachineTypeName = NormalItem.m_FIPC_Body_A002.m_VMachineTypeName;
                QueueMessage.IsProPrinter = NormalItem.m_FIPC_Body_A002.m_VIsProPrinter;
                QueueMessage.FadAttachNo = NormalItem.m_FIPC_Body_A002.m_VFadAttachNo;

                QueueMessage.FASstate = NormalItem.m_FIPC_Body_A002.m_VFasState;

                m_queBuffer.EnqueueEvent(QueueMessage);

                // Only the first entry whose IN_IpAddr equals the sender host is updated, because
                // the loop breaks on the first match; a later entry with the same address is left
                // unchanged.
                lock (MultiPrnInf)
                {


                    if (MultiPrnInf != null)
                    {
                        // IPアドレスに対応するプリンタ情報があるか検索する。
                        for (index = 0; index < MultiPrnInf.Length; index++)
                        {
                            if (MultiPrnInf[index].IN_IpAddr == NormalItem.m_VIPC_Header_NQA[0].m_VSource_Info_NQA[0].m_Vhost[0])
                            {
                                MultiPrnInf[index].prnState = (int)NormalItem.m_FIPC_Body_A002.m_FPrnState;

                                // The dispenser flag is 1 only when the attach list exists, is
                                // non-empty and its first element is above zero. For example, [0,
                                // 3] gives 0 because only element 0 is checked, and a null or
                                // empty list also gives 0.
                                if (NormalItem.m_FIPC_Body_A002.m_VFadAttachNo != null && 0 < NormalItem.m_FIPC_Body_A002.m_VFadAttachNo.Count)
                                {
                                    if (NormalItem.m_FIPC_Body_A002.m_VFadAttachNo[0] > 0)
                                    {
                                        MultiPrnInf[index].IsDispenserConnect = 1;
                                    }
                                    else
                                    {
                                        MultiPrnInf[index].IsDispenserConnect = 0;
                                    }
                                }
                                else
                                {
                                    MultiPrnInf[index].IsDispenserConnect = 0;
                                }
                                break;
                            }
                        }
                    }
                }

                // プリンタのエラーが解消した場合は、予めオンラインにしておく
                bUpdate = false;

                // If the all-printer info file cannot be read into the structure, the online-flag
                // sync is skipped and nothing is written.
                if (XmlAccess.XMLFile2Struct<ALLPRNXML>(CRegAcc.getAllPrinterInfoPath(), out AllPrinterStatusXML))
                {
                    if (AllPrinterStatusXML.m_VPrinters_Info.Count > 0)
                    {                        
                        for (i = 0; i < AllPrinterStatusXML.m_VPrinters_Info.Count; i++)
                        {
                            // アドレスが一致したプリンタ情報
                            if (AllPrinterStatusXML.m_VPrinters_Info[i].m_VIPAddress[0] == NormalItem.m_VIPC_Header_NQA[0].m_VSource_Info_NQA[0].m_Vhost[0])
                            {
                                // A print state of 0 maps m_FIsExist to 0, and any other state
                                // maps it to 1. bUpdate is set only on a real change: state 2 with
                                // m_FIsExist 0 flips it to 1 and triggers a write, while state 2
                                // with m_FIsExist already 1 writes nothing.
                                switch (NormalItem.m_FIPC_Body_A002.m_FPrnState)
                                {
                                    case 0:
                                        if (AllPrinterStatusXML.m_VPrinters_Info[i].m_FIsExist != 0)   // オンラインのままだったら、オフラインに変更
                                        {
                                            AllPrinterStatusXML.m_VPrinters_Info[i].m_FIsExist = 0;
                                            bUpdate = true;
                                            break;
                                        }
                                        break;
                                    default:

                                        if (AllPrinterStatusXML.m_VPrinters_Info[i].m_FIsExist != 1)   // オフラインのままだったら、オンラインに変更
                                        {
                                            AllPrinterStatusXML.m_VPrinters_Info[i].m_FIsExist = 1;
                                            bUpdate = true;
                                            break;
                                        }
                                        break;
                                }

                                // Only the first record with a matching address is considered.
                                break;
                            }
                        }
                        // 実際に更新があった場合
                        if (bUpdate)
                        {
                            // The whole modified structure is written back, and only when a flag
                            // actually changed.
                            ALLPRNXMLMan.setWithoutBuffer(AllPrinterStatusXML);
                        }

                    }
                }
            }
            catch (Exception e)
            {
                // The failure is logged with its stack trace to memory only, and the caller still
                // receives SUCCESS.
                CCommonLog.outimagelog.LogToMemory(ZENROTIX.COMMON.LOG.LOG_KIND.FAT, "Message reception failure(Callback0xA002) : " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
            }

            return (int)ERROR_CODE.SUCCESS;
        }

        /// <summary>
        /// EZSM counterpart of the status handler. It sends no events and does not touch the info
        /// file. It sets IsOnline on the first matching printer only when the print state is 2; any
        /// other state leaves IsOnline as it was, and nothing here sets it to false.
        /// </summary>
        public int Callback0xA002_EZSM(Object obj)
        {
            NQA2XML_A002 NormalItem;
            int index;                                                  // プリンタの配列index

            try
            {
                XmlAccess.XMLMem2Struct<NQA2XML_A002>(BufCopy(obj), out NormalItem);

                lock (MultiPrnInf)
                {


                    if (MultiPrnInf != null)
                    {
                        // IPアドレスに対応するプリンタ情報があるか検索する。
                        for (index = 0; index < MultiPrnInf.Length; index++)
                        {
                            if (MultiPrnInf[index].IN_IpAddr == NormalItem.m_VIPC_Header_NQA[0].m_VSource_Info_NQA[0].m_Vhost[0])
                            {
                                if (NormalItem.m_FIPC_Body_A002.m_FPrnState != 2)
                                {
                                    // オンラインでない場合は何もしない。
                                    break;
                                }

                                MultiPrnInf[index].IsOnline = true;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CCommonLog.outimagelog.LogToMemory(ZENROTIX.COMMON.LOG.LOG_KIND.FAT, "Message reception failure(Callback0xA002) : " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
            }

            return (int)ERROR_CODE.SUCCESS;
        }

        /// <summary>
        /// Ev513:(0xA003)出力枚数通知受信
        /// </summary>
        /// <param name="obj">受信データ</param>
        public int Callback0xA003(Object obj)
        {
            // Output-count handler: finds the printer by sender host, stores the magazine value in
            // its Out_Magagine under the table lock, then queues a magazine event carrying the
            // same value.
            NQA2XML_A003 NormalItem;
            int index;                                              // プリンタの配列index

            try
            {
                if (RunningMode.IsEZSMMode())
                {
                    return (int)ERROR_CODE.SUCCESS;
                }
                

                XmlAccess.XMLMem2Struct<NQA2XML_A003>(BufCopy(obj), out NormalItem);

                // IPアドレスから、該当プリンタ情報をMultiPrnInfから引っ張ってくる。
                index = GetPrinterIndex(NormalItem.m_VIPC_Header_NQA[0].m_VSource_Info_NQA[0].m_Vhost[0]);
                            
                // A result of -1 is treated as no matching printer. The log is flushed to file,
                // and the method returns without an event.
                if (index == -1)
                {
                    CCommonLog.outimagelog.LogToMemory(LOG_KIND.FAT, "[PRINTER     ]Callback0xA003()プリンタ情報取得不能");
                    CCommonLog.outimagelog.LogToMemory(LOG_KIND.FAT, string.Format("[PRINTER     ]IPアドレス:{0}", NormalItem.m_VIPC_Header_NQA[0].m_VSource_Info_NQA[0].m_Vhost[0]));
                    CCommonLog.outimagelog.FileOut();
                    return (int)ERROR_CODE.SUCCESS;
                }

                // ProcSts101 出力枚数情報更新
                lock (MultiPrnInf)
                {
                    // The lock covers only this table write; the event below is built and queued
                    // outside it.
                    MultiPrnInf[index].Out_Magagine = NormalItem.m_FIPC_Body_A003.m_VMagazine_A003;
                }
                // EvXXX　マガジン受取数をManageQueue経由でGUIに通知
                EventMessageChangeMagazine QueueMessage = new EventMessageChangeMagazine();
                QueueMessage.MessageID = ZENROTIX.Controller.ManageQueue.EvtMsg.EVENT_MAGAZIZE_STATUS;
                QueueMessage.IPAddress = string.Copy(NormalItem.m_VIPC_Header_NQA[0].m_VSource_Info_NQA[0].m_Vhost[0]);
                QueueMessage.Out_Magagine = NormalItem.m_FIPC_Body_A003.m_VMagazine_A003;
                m_queBuffer.EnqueueEvent(QueueMessage);
            }
            catch (Exception e)
            {
                CCommonLog.outimagelog.LogToMemory(ZENROTIX.COMMON.LOG.LOG_KIND.FAT, "Message reception failure(Callback0xA003) : " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                CCommonLog.outimagelog.FileOut();
                return (int)ERROR_CODE.SUCCESS;
            }

            return (int)ERROR_CODE.SUCCESS;
        }

        /// <summary>
        /// Ev514:(0xA004)プリント開始通知受信
        /// </summary>
        /// <param name="obj">受信データ</param>
        public int Callback0xA004(Object obj)
        {
            // Print-start handler: after parsing, it only writes the job ID to the debug log. No
            // state changes and no events.
            NQA2XML_A004 NormalItem;

            try
            {
                if (RunningMode.IsEZSMMode())
                {
                    return (int)ERROR_CODE.SUCCESS;
                }
                

                XmlAccess.XMLMem2Struct<NQA2XML_A004>(BufCopy(obj), out NormalItem);
                CCommonLog.outimagelog.LogToMemory(LOG_KIND.DBG, string.Format("[A004 Rcv    ][{0}]プリント開始通知受信", NormalItem.m_FIPC_Body_A004.m_FJobID));

            }
            catch (Exception e)
            {
                // On failure the message is logged and flushed to file, with no stack trace.
                CCommonLog.outimagelog.LogToMemory(ZENROTIX.COMMON.LOG.LOG_KIND.FAT, "Message reception failure(Callback0xA004)" + e.Message + " : " + e.GetType().ToString());
                CCommonLog.outimagelog.FileOut();
                return (int)ERROR_CODE.SUCCESS;
            }

            return (int)ERROR_CODE.SUCCESS;
        }

        /// <summary>
        /// Ev515:(0xA005)コマのプリント終了通知受信
        /// </summary>
        /// <param name="obj">受信データ</param>
        public int Callback0xA005(Object obj)
        {
            // Frame-end handler. The mode check happens before the lock. Parsing and all job
            // handling then run inside the JobInfList lock, so the job-end handler cannot remove
            // this JOB_INFO while it is being read or updated.
            if (RunningMode.IsEZSMMode())
            {
                return (int)ERROR_CODE.SUCCESS;
            }

            NQA2XML_A005 NormalItem;
            UInt32 uiJobID;
            JOB_INFO jobInfo;
            int PrintNo;
            string FileNo;
            int FrameNo;
            bool bFront;

            #region[JOBが未だ存在終了]
            lock (JobInfList)
            {
                try
                {
                    XmlAccess.XMLMem2Struct<NQA2XML_A005>(BufCopy(obj), out NormalItem);

                    // The job ID must be numeric here. A non-numeric ID throws and ends in the
                    // catch below, unlike the job-end handler, which resolves path-like IDs.
                    uiJobID = UInt32.Parse(NormalItem.m_FIPC_Body_A005.m_FJobID);

                    /// <summary>プリント対象のJob情報の取得</summary>
                    jobInfo = GetJobInfList(uiJobID);
                    if (jobInfo != null)
                    {
                        FrameNo = int.Parse(NormalItem.m_FIPC_Body_A005.m_VFrameNum[0]);
                        FileNo = Path.GetFileNameWithoutExtension(NormalItem.m_FIPC_Body_A005.m_VCmdFilePath[0]);
                        // The print number comes from the last four characters of the command file
                        // name without its extension. For example, A0013.cmd gives A0013, then
                        // 0013, then 13. A name shorter than four characters throws.
                        PrintNo = int.Parse(FileNo.Substring(FileNo.Length - 4));
                        // 両面プリントの場合、ファイル番号が奇数なら表面
                        bFront = jobInfo.IsDuplexPrinting && PrintNo % 2 == 1;

                        // A frame number of 20000 or more that equals some frame's Print_No forces
                        // bFront to false. For example, frame 20001 from file A0013 is treated as
                        // not-front even though 13 is odd.
                        if (20000 <= FrameNo)                                                               // 20000以上は片面ずつプリント指定したもの値。
                        {
                            for (int i = 0; i < jobInfo.KomaInfList.Count; i++)
                            {
                                if ((uint)FrameNo == jobInfo.KomaInfList[i].Print_No)
                                {
                                    bFront = false;
                                    CCommonLog.outimagelog.LogToMemory(LOG_KIND.DBG, string.Format( "[{0}]OutImageData() FmameNo : {1}  片面ずつプリント完了通知を送信する", jobInfo.Job_ID, jobInfo.KomaInfList[i].Print_No));
                                    break;
                                }
                            }
                        }

                        // The per-frame output event is queued whenever this setting is on, before
                        // the abort flag is checked.
                        if (CENetSetting.Info4)
                        {
                            sendEVENT_OUTPUT_FOR_CLICK(NormalItem, jobInfo, FrameNo);
                        }
                        // Once an abort has been received for the job, no completion events are
                        // queued and PrintedNum is not incremented; the frame is only logged.
                        if (jobInfo.RecieveAbortFlg == eOnOff.OFF)
                        {
                            ///プリント終了通知をマネージャーキューに積む。
                            EventMessageCompletePrint QueueMessage = new EventMessageCompletePrint();

                            QueueMessage.Order_ID = jobInfo.Order_ID;
                            QueueMessage.Order_No_Disp = jobInfo.Order_No_Disp;
                            QueueMessage.Job_ID = uiJobID;
                            QueueMessage.OutInfo = new T_OUTINFO[1];
                            QueueMessage.OutInfo[0].Print_No = FrameNo;
                            QueueMessage.OutInfo[0].uiOutCnt = NormalItem.m_FIPC_Body_A005.m_VPrintCnt[0];
                            QueueMessage.m_bFront = bFront;


                            // Routing by job ID and frame number. IDs 55001–55100, or any frame of
                            // 40000 and above, go to EVENT_BTN_SELECT_PRINT; IDs 55101–60000 go to
                            // EVENT_3AF3; all others go to EVENT_OUT_COMPLETE_JOB. Because of the
                            // OR, job 55200 with frame 40001 takes the first branch.
                            if ((55001 <= uiJobID && uiJobID <= 55100) || (FrameNo >= 40000))
                            {
                                // テストプリントのジョブ
                                QueueMessage.MessageID = ZENROTIX.Controller.ManageQueue.EvtMsg.EVENT_BTN_SELECT_PRINT;
                                m_queBuffer.EnqueueEvent(QueueMessage);
                            }
                            else if (55101 <= uiJobID && uiJobID <= 60000)
                            {
                                // ReservePrintで送信したのジョブ
                                QueueMessage.MessageID = ZENROTIX.Controller.ManageQueue.EvtMsg.EVENT_3AF3;
                                // For a duplex job in this range only non-front frames are queued.
                                // An odd file such as A0013 is skipped, and A0014 is queued.
                                if (jobInfo.IsDuplexPrinting)
                                {
                                    if (bFront == false)
                                    {
                                        m_queBuffer.EnqueueEvent(QueueMessage);
                                    }
                                }
                                else
                                {
                                    m_queBuffer.EnqueueEvent(QueueMessage);
                                }
                            }
                            else
                            {
                                // 通常のプリントジョブ
                                QueueMessage.MessageID = ZENROTIX.Controller.ManageQueue.EvtMsg.EVENT_OUT_COMPLETE_JOB;
                                // 両面対応
                                if (jobInfo.IsDuplexPrinting)
                                {
                                    // On a printer whose IsDuplexPrinter is not 1, every duplex
                                    // frame is handled as not-front, so each one reports through
                                    // Send305E. QueueMessage.m_bFront was assigned earlier, so
                                    // this reassignment changes only whether Send305E runs.
                                    if (jobInfo.IsDuplexPrinter != 1)
                                    {
                                        bFront = false;
                                    }
                                    if (bFront == false)
                                    {
                                        /// #20397 print result info
                                        /// send message to print log
                                        Send305E(jobInfo.Order_ID, uiJobID, NormalItem.m_FIPC_Body_A005.m_VPrintCnt[0], FrameNo);
                                    }
                                }
                                else
                                {
                                    /// #20397 print result info
                                    /// send message to print log
                                    Send305E(jobInfo.Order_ID, uiJobID, NormalItem.m_FIPC_Body_A005.m_VPrintCnt[0], FrameNo);
                                }
                                // In the ordinary-job route the completion event is queued for
                                // every frame, front or back, after any Send305E.
                                m_queBuffer.EnqueueEvent(QueueMessage);
                            }

                            CCommonLog.outimagelog.LogToMemory(LOG_KIND.DBG, string.Format("[A005 Rcv    ][{0}]コマのプリント終了通知受信 : Print_No = {1}  : プリント枚数 = {2}", uiJobID, QueueMessage.OutInfo[0].Print_No, NormalItem.m_FIPC_Body_A005.m_VPrintCnt[0]));

                            // PrintedNum grows for every non-aborted frame in all three routes,
                            // including duplex front frames that were not queued.
                            jobInfo.PrintedNum++;
                        }
						/// <summary> プリント中断により対象コマの出力が終了しない場合</summary>
                        else
                        {
                            CCommonLog.outimagelog.LogToMemory(LOG_KIND.DBG, string.Format("[A005 Rcv    ][{0}]コマのプリント終了通知受信(RecieveAbortFlg = eOnOff.On) : Print_No = {1} : プリント枚数 = {2}", uiJobID, FrameNo, NormalItem.m_FIPC_Body_A005.m_VPrintCnt[0]));
                        }
                    }
                    else
                    {
                        // A frame for a job no longer in JobInfList, for example after the job-end
                        // handler removed it, is only logged.
                        CCommonLog.outimagelog.LogToMemory(LOG_KIND.DBG, string.Format("[A005 Rcv    ][{0}]コマのプリント終了通知受信 : JobInfLisにJobIDが存在しない : Frame_No = {1} : プリント枚数 = {2}", uiJobID, NormalItem.m_FIPC_Body_A005.m_VFrameNo[0], NormalItem.m_FIPC_Body_A005.m_VPrintCnt[0]));
                    }
                }
                catch (Exception e)
                {
                    // Logged with its stack trace to memory only; the lock is released as the
                    // method returns.
                    CCommonLog.outimagelog.LogToMemory(ZENROTIX.COMMON.LOG.LOG_KIND.FAT, "[A005 Rcv    ]Message reception failure(Callback0xA005) : " + e.Message + " : " + e.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                    return (int)ERROR_CODE.SUCCESS;
                }
            }

            #endregion
            return (int)ERROR_CODE.SUCCESS;
        }
                
        /// <summary>
        /// Builds the per-frame output event. Job IDs 55101–60000 get EVENT_OUTPUT_PRINT_FOR_CLICK,
        /// and every other ID, including 55001–55100, keeps EVENT_PRINT_FOR_CLICK.
        /// </summary>
        private void sendEVENT_OUTPUT_FOR_CLICK(NQA2XML_A005 A005Msg, JOB_INFO JobInfo, int printNo)
        {
            try
            {
                EventMessageOutputInfo QueueMessage = new EventMessageOutputInfo();
                QueueMessage.MessageID = ZENROTIX.Controller.ManageQueue.EvtMsg.EVENT_PRINT_FOR_CLICK;
                if ((55101 <= JobInfo.Job_ID) && (JobInfo.Job_ID <= 60000))
                {
                    // ReservePrintで送信したのジョブ
                    QueueMessage.MessageID = ZENROTIX.Controller.ManageQueue.EvtMsg.EVENT_OUTPUT_PRINT_FOR_CLICK;
                }
                QueueMessage.Order_ID = JobInfo.Order_ID;
                QueueMessage.Order_No_Disp = JobInfo.Order_No_Disp;
                QueueMessage.Job_ID = JobInfo.Job_ID;
                QueueMessage.printOutInfo.PrintNo = printNo;
                QueueMessage.printOutInfo.PrintedNum = A005Msg.m_FIPC_Body_A005.m_VPrintCnt[0];

                QueueMessage.printOutInfo.IsDuplexPrintCh = JobInfo.IsDuplexPrinting;
                // IsDuplexPrinter 0 becomes false and any other value becomes true.
                if (JobInfo.IsDuplexPrinter == 0)
                {
                    QueueMessage.printOutInfo.IsDuplexPrinter = false;
                }
                else
                {
                    QueueMessage.printOutInfo.IsDuplexPrinter = true;
                }

                QueueMessage.printOutInfo.IpAddress = JobInfo.IPAddress;
                // The loop does not break, so if several frames share printNo the last match
                // supplies the paper values, and PieceID keeps the last non-zero value. With no
                // match, these fields stay as the new message left them.
                for (int i = 0; i < JobInfo.KomaInfList.Count; i++)
                {
                    if (JobInfo.KomaInfList[i].Print_No == printNo)
                    {
                        if (JobInfo.KomaInfList[i].PieceID != 0)
                        {
                            QueueMessage.PieceID = JobInfo.KomaInfList[i].PieceID;
                        }
                        /// <summary>印画情報</summary>
                        QueueMessage.printOutInfo.Feed               = JobInfo.KomaInfList[i].PrtInf.paperInfo.m_FFeed;
                        // The paper length is the value clamped by GetHandlePaperLength, not the
                        // raw Paper_H.
                        QueueMessage.printOutInfo.PaperH             = GetHandlePaperLength(JobInfo.KomaInfList[i].PrtInf, JobInfo.Job_ID);
                        QueueMessage.printOutInfo.PaperW             = (int)JobInfo.KomaInfList[i].PrtInf.Paper_W;
                        QueueMessage.printOutInfo.PaperName          = JobInfo.KomaInfList[i].PrtInf.paperInfo.m_FPaperName;
                    }
                }

                QueueMessage.IsPrintComplete = true;

                m_queBuffer.EnqueueEvent(QueueMessage);
                CCommonLog.outimagelog.LogToMemory(LOG_KIND.DBG, string.Format("[A005 Rcv    ][{0}] send EvtMsg.EVENT_PRINT_FOR_CLICK  Order_No : {1}, Print_No : {2}", JobInfo.Job_ID, JobInfo.Order_No_Disp, printNo));
            }
            catch(Exception e)
            {
                CCommonLog.outimagelog.LogToMemory(ZENROTIX.COMMON.LOG.LOG_KIND.FAT, "[A005 Rcv    ] sendEVENT_OUTPUT_PRINT_FOR_CLICK : " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.outimagelog.LogToMemory(ZENROTIX.COMMON.LOG.LOG_KIND.FAT, string.Format("MESSAGE : {0},  TYPE : {1}", e.Message , e.GetType().ToString()));
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
            }
        }

        /// <summary>
        /// Returns Paper_H truncated to int and clamped to the min/max of the first resolution
        /// entry whose resolution equals the first set resolution. For example, with min 178 and
        /// max 1000, 150 becomes 178 and 1200 becomes 1000. With no matching entry the value is
        /// unchanged. If min exceeds max, max wins because it is applied second.
        /// </summary>
        public int GetHandlePaperLength(OutDeviceIf.T_PRINT_INFO PrintInf, uint JobID)
        {
            int handlingLength;
            
            handlingLength = (int)PrintInf.Paper_H;

            if (PrintInf.paperInfo.m_VSetResolusion.Count > 0)
            { 
                int set_resol = PrintInf.paperInfo.m_VSetResolusion[0];
                for (int i = 0; i < PrintInf.paperInfo.m_VResol_Info.Count; i++)
                {
                    if (set_resol == PrintInf.paperInfo.m_VResol_Info[i].m_FResolusion)
                    {
                        if (PrintInf.paperInfo.m_VResol_Info[i].m_FLengthMin > handlingLength)
                        {
                            handlingLength = PrintInf.paperInfo.m_VResol_Info[i].m_FLengthMin;
                        }

                        if (PrintInf.paperInfo.m_VResol_Info[i].m_FLengthMax < handlingLength)
                        {
                            handlingLength = PrintInf.paperInfo.m_VResol_Info[i].m_FLengthMax;
                        }
                        break;      
                    }
                }
            }
            else
            {
                // With no set resolution the length is returned unclamped, and this is only
                // logged.
                CCommonLog.outimagelog.LogToMemory(LOG_KIND.DBG, string.Format("[A005 Rcv    ][{0}] SetResolusion が存在しないため、送り長さを丸めない  Print_No : {1}", JobID, PrintInf.Print_No));
            }
            
            return handlingLength;

        }

        /// <summary>
        /// 2012/08/13 #20397 A005受信時に305Eコマンドを送信する
        /// </summary>
        /// <param name="strOrderID"></param>
        /// <param name="JobID"></param>
        /// <param name="uiPrintCnt"></param>
        /// <param name="printNo"></param>
        private void Send305E(string strOrderID, uint JobID, uint uiPrintCnt, int printNo)
        {
            /// #20397 report to print log
            /// push back 305E queue
            EventMessageCompletePrint EventData = new EventMessageCompletePrint();
            // Queues an EVENT_COMPLETE_PRINT message with one output entry holding the count and
            // print number. Order_No_Disp and m_bFront are not set on it.
            EventData.OutInfo = new T_OUTINFO[1];
            EventData.MessageID = ZENROTIX.Controller.ManageQueue.EvtMsg.EVENT_COMPLETE_PRINT;
            EventData.Order_ID = strOrderID;
            EventData.Job_ID = JobID;
            EventData.OutInfo[0].uiOutCnt = uiPrintCnt;
            EventData.OutInfo[0].Print_No = printNo;
            m_queBuffer.EnqueueEvent(EventData);
        }

        /// <summary>
        /// Ev516:(0xA006)プリント終了通知受信
        /// </summary>
        /// <param name="obj">受信データ</param>
        public int Callback0xA006(Object obj)
        {
            // Job-end handler. Parsing, ID resolution, event queuing and removal of the JOB_INFO
            // all run inside the JobInfList lock.
            NQA2XML_A006 NormalItem;
            #region[JOBが未だ存在終了]
            try
            {
                if (RunningMode.IsEZSMMode())
                {
                    return (int)ERROR_CODE.SUCCESS;
                }

                lock (JobInfList)
                {
                    XmlAccess.XMLMem2Struct<NQA2XML_A006>(BufCopy(obj), out NormalItem);

                    try
                    {
                        // A non-numeric ID is treated as a path: its extension is replaced with
                        // "f", and the result is compared with the full path of each job's
                        // subFolderPath. For example, dir/job.abc becomes dir/job.f. On a match
                        // the numeric Job_ID replaces it; with no match the parse below throws and
                        // the outer catch logs it. A numeric ID too large for uint raises
                        // OverflowException, which this inner handler does not catch.
                        uint.Parse(NormalItem.m_FIPC_Body_A006.m_FJobID);
                    }
                    catch (FormatException)
                    {
                        string strPartOfFilePath = Path.ChangeExtension(NormalItem.m_FIPC_Body_A006.m_FJobID, "f");

                        for (int i = 0; i < JobInfList.Count; i++)
                        {
                            string strTempPath = Path.GetFullPath(JobInfList[i].subFolderPath);
                            if (strTempPath == strPartOfFilePath)
                            {
                                NormalItem.m_FIPC_Body_A006.m_FJobID = JobInfList[i].Job_ID.ToString();
                                break;
                            }
                        }
                    }


                    JOB_INFO jobInfo = GetJobInfList(UInt32.Parse(NormalItem.m_FIPC_Body_A006.m_FJobID));
                    if (jobInfo != null)
                    {

                        /// <summary>プリント対象のJob情報の取得</summary>
                        CCommonLog.outimagelog.LogToMemory(LOG_KIND.DBG, string.Format("[A006 Rcv    ][{0}]プリント終了通知受信 : Status = {1}", UInt32.Parse(NormalItem.m_FIPC_Body_A006.m_FJobID), NormalItem.m_FIPC_Body_A006.m_FStatus));
                       
                        /// <summary>プリント終了通知をマネージャーキューに積む。</summary>
                        EventMessageCompleteJob QueueMessage = new EventMessageCompleteJob();

                        QueueMessage.Order_ID = string.Copy(jobInfo.Order_ID);
                        QueueMessage.Job_ID = uint.Parse(NormalItem.m_FIPC_Body_A006.m_FJobID);
                        QueueMessage.Status = NormalItem.m_FIPC_Body_A006.m_FStatus;
                        QueueMessage.Order_No_Disp = jobInfo.Order_No_Disp; //JOB_INFOからOrder_No値を取ってくる 

                    // 通常ジョブか、テストプリントか確認し、別のEvtMagを投げる。
                        if ((uint.Parse(NormalItem.m_FIPC_Body_A006.m_FJobID) >= 55001) && (uint.Parse(NormalItem.m_FIPC_Body_A006.m_FJobID) <= 55100))
                        {
                            // テストプリントのジョブ
                            QueueMessage.MessageID = ZENROTIX.Controller.ManageQueue.EvtMsg.EVENT_AUTO_TEST_PRINT;

                            if (NormalItem.m_FIPC_Body_A006.m_FStatus == 4)
                            {
                                /// プリンタに対して中止要求を出す
                                Abort(uint.Parse(NormalItem.m_FIPC_Body_A006.m_FJobID), 0);
                            }
                        }
                        else if ((uint.Parse(NormalItem.m_FIPC_Body_A006.m_FJobID) >= 55101) && (uint.Parse(NormalItem.m_FIPC_Body_A006.m_FJobID) <= 60000))
                        {
                            // 補正枚数対応 ReservePrintのジョブ
                            QueueMessage.MessageID = ZENROTIX.Controller.ManageQueue.EvtMsg.EVENT_3AF1;
                            if (NormalItem.m_FIPC_Body_A006.m_FStatus == (int)eStatus.ABORT)
                            {
                                //プリンタに対して中止要求を出す
                                Abort(uint.Parse(NormalItem.m_FIPC_Body_A006.m_FJobID), 0);
                            }
                        }
                        else
                        {
                            // 通常ジョブの場合
                            QueueMessage.MessageID = ZENROTIX.Controller.ManageQueue.EvtMsg.EVENT_OUT_COMPLETE_SHEET;
                        }
                        // The job-end event is queued before the print-number cleanup and before
                        // the job is removed.
                        m_queBuffer.EnqueueEvent(QueueMessage);

                        // #20397
                        lock (m_PrintNoList)
                        {
                            // Locks are taken in the order JobInfList, then m_PrintNoList.
                            sendPrintNo(NormalItem, jobInfo);
                        }
                        
                        // With a pause, abort or error status the JOB_INFO stays in JobInfList, so
                        // later messages for the job still find it. Any other status removes it.
                        switch (QueueMessage.Status)
                        {
                            case (uint)eStatus.PAUSE:
                            case (uint)eStatus.ABORT:
                            case (uint)eStatus.ERROR:
                                break;

                            default:

                                int newindex = GetJobInfIndex(uint.Parse(NormalItem.m_FIPC_Body_A006.m_FJobID));

                                // Only on SUCCESS, and only if the job-start file is still in the
                                // job's subfolder, is that subfolder's image data deleted through
                                // deleteImageFile.
                                if ((QueueMessage.Status == (uint)eStatus.SUCCESS) &&
                                    System.IO.File.Exists(jobInfo.subFolderPath + System.IO.Path.DirectorySeparatorChar + "cmd_order_start.txt"))
                                {//ジョブ開始指示ファイルが残っている場合      
                                    /// <summary>ファイルの削除</summary>
                                    deleteImageFile(jobInfo.subFolderPath);
                                }

                                // The index was looked up before the file check. A result below
                                // zero skips removal, and after a removal the remaining jobs are
                                // dumped to the debug log.
                                if (newindex >= 0)
                                {
                                    CCommonLog.outimagelog.LogToMemory(LOG_KIND.DBG, string.Format("[A006 Rcv    ][{0}]JOB_INFO を削除 : ReplyTo[{1}] ", NormalItem.m_FIPC_Body_A006.m_FJobID, NormalItem.m_VIPC_Header_NQA[0].m_VSource_Info_NQA[0].m_VReply_To[0]));
                                        JobInfList.RemoveAt(newindex);
                                    if (JobInfList.Count > 0)
                                    {
                                        for (int i = 0; i < JobInfList.Count; i++)
                                        {
                                            CCommonLog.outimagelog.LogToMemory(LOG_KIND.DBG, string.Format("[A006 Rcv    ]JobInfList[{0}]の情報 : JobID={1} : PrinterIndex={2} : StartFlg={3} : IsPause={4} : RecieveA30C_Count={5} : m_uiA30EReceivedCount={6}", i, JobInfList[i].Job_ID, JobInfList[i].IndexPrinter, JobInfList[i].PrintStartFlg, JobInfList[i].IsPauseJobFlg, JobInfList[i].RecieveA30C_Count, JobInfList[i].m_uiA30EReceivedCount));
                                        }
                                    }
                                }
                                break;
                        }
                }
                    else
                    {
                        // When the job is unknown, only IDs 55001–55100 still queue
                        // EVENT_AUTO_TEST_PRINT. That message has no Order_ID or Order_No_Disp,
                        // and a status of 4 still sends Abort. Other IDs are only logged.
                        CCommonLog.outimagelog.LogToMemory(LOG_KIND.DBG, string.Format("[A006 Rcv    ][{0}]プリント終了通知受信 : JobInfLisにJobIDが存在しない : Status = {1}", NormalItem.m_FIPC_Body_A006.m_FJobID, NormalItem.m_FIPC_Body_A006.m_FStatus));

                        // 通常ジョブか、テストプリントか確認し、別のEvtMagを投げる。
                        if ((uint.Parse(NormalItem.m_FIPC_Body_A006.m_FJobID) >= 55001) && (uint.Parse(NormalItem.m_FIPC_Body_A006.m_FJobID) <= 55100))
                        {
                            CCommonLog.outimagelog.LogToMemory(LOG_KIND.DBG, "[A006 Rcv    ][{0}]プリント終了通知受信 : 該当オーダーが処理済担ってしまっているようだが、テストプリント用処理を続行。");
                            // テストプリントのジョブ
                            EventMessageCompleteJob QueueMessage = new EventMessageCompleteJob();
                            QueueMessage.Job_ID = uint.Parse(NormalItem.m_FIPC_Body_A006.m_FJobID);
                            QueueMessage.Status = NormalItem.m_FIPC_Body_A006.m_FStatus;
                            QueueMessage.MessageID = ZENROTIX.Controller.ManageQueue.EvtMsg.EVENT_AUTO_TEST_PRINT;

                            if (NormalItem.m_FIPC_Body_A006.m_FStatus == 4)
                            {
                                Abort(uint.Parse(NormalItem.m_FIPC_Body_A006.m_FJobID), 0);
                            }
                            m_queBuffer.EnqueueEvent(QueueMessage);
                        }
                    }
                }
                #endregion
            }
            catch (Exception e)
            {
                // Parse failures land here too. They are logged with a stack trace and flushed to
                // file, and the caller still receives SUCCESS.
                CCommonLog.outimagelog.LogToMemory(ZENROTIX.COMMON.LOG.LOG_KIND.FAT, "[A006 Rcv    ]Message reception failure(Callback0xA006) " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                CCommonLog.outimagelog.FileOut();
                return (int)ERROR_CODE.SUCCESS;
            }

            return (int)ERROR_CODE.SUCCESS;
        }

        /// <summary>
        /// #20397
        /// 終了したジョブの print No をリストから削除し、画面へ同期する
        /// </summary>
        /// <param name="A006Msg">A006 message item</param>
        /// <param name="JobInfo">Job info</param>
        private void sendPrintNo(NQA2XML_A006 A006Msg, JOB_INFO JobInfo)
        {
            // Walks m_PrintNoList.item from the end, so RemoveAt(i) never shifts an entry not yet
            // visited. Every entry matching both the job's printer address and the job ID is
            // removed. For example, [A/10, B/10, A/10] for printer A and job 10 leaves only B/10.
            try
            {
                /// <summary>
                /// remove every PrintNo list entry that matches the printer and the job
                /// </summary>
                if (m_PrintNoList.item.Count > 0)
                {
                    int count = m_PrintNoList.item.Count;

                    for (int i = (count - 1); i >= 0; i--)
                    {
                        // The printer address comes from MultiPrnInf at the job's IndexPrinter,
                        // and the job ID is parsed as int for the comparison.
                        if ((MultiPrnInf[JobInfo.IndexPrinter].IN_IpAddr == m_PrintNoList.item[i].IPAdress) &&
                            (int.Parse(A006Msg.m_FIPC_Body_A006.m_FJobID) == m_PrintNoList.item[i].Job_ID))
                        {
                            m_PrintNoList.item.RemoveAt(i);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // After a failure here is logged and flushed, the list is still synced to the
                // screen afterwards, so the screen may show a partly cleaned list.
                CCommonLog.outimagelog.LogToMemory(ZENROTIX.COMMON.LOG.LOG_KIND.FAT, "[A006 Rcv    ]Message reception failure(Callback0xA006_2) " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.Message);
                CCommonLog.outimagelog.FileOut();
            }

            /// <summary>
            /// Sync PrintNo list over
            /// </summary>
            sendPrintNoToScreen();
        }
        #endregion
    }
}
