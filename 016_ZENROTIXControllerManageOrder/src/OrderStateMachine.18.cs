/*
 * Part of the order state machine that keeps an order's in-memory acquisition table in step with
 * frame and image-processing events, and turns those changes into messages for other components.
 * Most methods read from and write to the tOrderData passed in, query order, piece, frame and
 * config records through m_ManageOrderData, and report progress by enqueuing event messages on
 * m_Queue or by adding entries to the caller's screenEvent list. Pieces are registered in
 * acquireTbl first, and frames are then appended under them. Image-processing results later mark
 * those frames, and once every piece carries a COMPLETION end mark the order leaves whole-data
 * management. Separate helpers clean up the per-order status file, rename the EZLab analysis XML,
 * and send the judge-order-fix notification at most once per order.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Imaging;
using System.IO.Compression;
using System.Timers;
using System.Xml.Serialization;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.DB.manageOrder;
using XMLACC = ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.Controller.ManageOrder
{
    public partial class OrderStateMachine
    {
        /// <summary>
        /// Updates the order's entry in its "_Accept.log" status XML under the install path and
        /// removes the file once every device entry is finished; it does nothing if that file does
        /// not exist.
        /// </summary>
        private void DeleteOrderStatusXML(tOrderData orderdata, eOpeScreenOrderResultReason resultReason)
        {
            XMLACC.Order_Info xmlOrderInfo = new XMLACC.Order_Info();
            XMLACC.OrderStateAdvice xmlOsAdv = new XMLACC.OrderStateAdvice();
            // The file name appended below depends on the print channel, the reorder count and the
            // order's CID, so the directory and file name are built separately.
            string installPath = CRegAcc.getInstallPath() + "\\LogExtern\\OrderStatus";
            // Default file name, used unless one of the branches below picks a different key.
            string dateFile = string.Format("\\{0}_Accept.log", orderdata.orderData.Order_ID);
            int cntDevAll = 0;
            // Order info is read before the branches because both the file-name choice and the
            // DivAll check after deletion depend on its first FAD entry.
            m_ManageOrderData.selectOrder_InfoToStruct(orderdata.orderData.Order_ID, out xmlOrderInfo);

            // COMPLETE is checked first, so a completed order gets COMPLETE even when DeletingFlg
            // is set; any other reason without the deleting flag leaves ProcessStatus unchanged.
            if (resultReason == eOpeScreenOrderResultReason.COMPLETE)
            {
                orderdata.orderData.ProcessStatus = (uint)ORDER_STATUS.COMPLETE;
            }
            else if ((orderdata.dispData.DeletingFlg == true) || (resultReason == eOpeScreenOrderResultReason.REMOVE))
            {
                orderdata.orderData.ProcessStatus = (uint)ORDER_STATUS.REMOVE;
            }

            // For PrintChNo 9999 the file is keyed by the display reference id when one is set,
            // and by Order_No_Disp otherwise.
            if (orderdata.orderData.PrintChNo == 9999u)
            {
                if (string.IsNullOrEmpty(orderdata.dispData.m_strRefIdDisp) == false)
                {
                    dateFile = string.Format("\\{0}_Accept.log", orderdata.dispData.m_strRefIdDisp);
                }
                else
                {
                    dateFile = string.Format("\\{0}_Accept.log", orderdata.orderData.Order_No_Disp);
                }
            }
            else
            {
                // If there is no FAD order info entry, the Order_ID name from the default is kept.
                if (xmlOrderInfo.m_VFAD_Order_Info.Count > 0)
                {
                    // A reordered order (ReOrder_Count > 0) keeps the Order_ID file name; only a
                    // first-time order can switch to the CID-based name.
                    if (orderdata.ReOrder_Count > 0)
                    {
                        dateFile = string.Format("\\{0}_Accept.log", orderdata.orderData.Order_ID);
                    }
                    else
                    {
                        // The CID is used only if the list has an element and that element is not
                        // empty; otherwise the Order_ID name stays.
                        if ((xmlOrderInfo.m_VFAD_Order_Info[0].m_VCID.Count > 0) && (xmlOrderInfo.m_VFAD_Order_Info[0].m_VCID[0] != string.Empty))
                        {
                            dateFile = string.Format("\\{0}_Accept.log", xmlOrderInfo.m_VFAD_Order_Info[0].m_VCID[0]);
                        }
                    }
                }
            }

            // For example, Order_ID "A1" with no other key yields
            // "<install>\LogExtern\OrderStatus\A1_Accept.log".
            installPath += dateFile;

            // The read, update and delete steps below all sit inside one try block, so a failure
            // in any of them takes the catch path.
            if (File.Exists(installPath) == true)
            {

                try
                {
                    XMLACC.XmlAccess.XMLFile2Struct<XMLACC.OrderStateAdvice>(installPath, out xmlOsAdv);

                    // A status file without barcode data is returned from as-is: it is neither
                    // rewritten nor deleted.
                    if (xmlOsAdv.m_VBarCodeData.Count == 0)
                    {
                        return;
                    }
                    // One pass both updates the entry for this order and counts entries that are
                    // in a finished state.
                    for (int i = 0; i < xmlOsAdv.m_VOrderInfo.Count; i++)
                    {
                        // Only the entry whose first order ID matches is changed; entries for
                        // other orders keep the status already stored in the file.
                        if (xmlOsAdv.m_VOrderInfo[i].m_VOrderID[0] == orderdata.orderData.Order_ID)
                        {
                            if (resultReason == eOpeScreenOrderResultReason.COMPLETE)
                            {
                                xmlOsAdv.m_VOrderInfo[i].m_FOrderStatus = (uint)BCOrderStatus.OSA_ORDER_COMPLETE;
                            }
                            else if ((orderdata.dispData.DeletingFlg == true) || (resultReason == eOpeScreenOrderResultReason.REMOVE))
                            {
                                xmlOsAdv.m_VOrderInfo[i].m_FOrderStatus = (uint)BCOrderStatus.OSA_ORDER_ACCEPT_CANCEL;
                            }

                        }
                        // Every entry is counted, not just the matching one, so entries finished
                        // earlier also add to cntDevAll.
                        if ((xmlOsAdv.m_VOrderInfo[i].m_FOrderStatus == (uint)BCOrderStatus.OSA_ORDER_COMPLETE) || (xmlOsAdv.m_VOrderInfo[i].m_FOrderStatus == (uint)BCOrderStatus.OSA_ORDER_ACCEPT_CANCEL))
                        {
                            cntDevAll++;
                        }
                    }

                    // The file is removed only when the count of finished entries equals
                    // m_FDevAll. For example, m_FDevAll = 2 with one entry already COMPLETE and
                    // this order set to ACCEPT_CANCEL gives cntDevAll = 2 and triggers deletion.
                    // With only one finished entry, the updated XML is written back instead.
                    if (xmlOsAdv.m_FDevAll == cntDevAll)
                    {
                        // 全デバイス完了
                        File.Delete(installPath);

                        // The guard needs order info plus either DivAll or CID entries before the
                        // first DivAll and CID values are read.
                        if (   (xmlOrderInfo.m_VFAD_Order_Info.Count > 0)
                            && (   (xmlOrderInfo.m_VFAD_Order_Info[0].m_VDivAll.Count > 0)
                                || (xmlOrderInfo.m_VFAD_Order_Info[0].m_VCID.Count      > 0)))
                        {
                            // When DivAll is above 1, an EventMessageAddOrder with AddID set to
                            // false is queued for this order and its CID.
                            if (xmlOrderInfo.m_VFAD_Order_Info[0].m_VDivAll[0] > 1)
                            {
                                EventMessageAddOrder deletemes = new EventMessageAddOrder();
                                deletemes.OrderCID = xmlOrderInfo.m_VFAD_Order_Info[0].m_VCID[0];
                                deletemes.OrderID = orderdata.orderData.Order_ID;
                                deletemes.AddID = false;
                                m_Queue.EnqueueEvent(deletemes);
                            }
                        }

                        //送信タイミングを踏まえると、CTRLの受付レスポンスが来た後で消さなければならない。
                        //apcmが要求ファイルを削除するタイミングが、OSA送信要求が行われる前になっているため。
                        if (File.Exists(installPath) == true)
                        {
                            // If the file is still present after File.Delete, a delete-status-file
                            // event is queued with the path and a TryCount starting at 0.
                            EventMessageDeleteStatusFile evt = new EventMessageDeleteStatusFile();
                            evt.MessageID = EvtMsg.EVENT_DELETE_STATUSFILE;
                            evt.DeletePath = installPath;
                            evt.TryCount = 0;
                            m_Queue.EnqueueEvent(evt);
                        }
                    }
                    else
                    {
                        // When not all devices are finished, the updated statuses are saved back
                        // into the same file for the next call to count against.
                        XMLACC.XmlAccess.XMLStruct2File(xmlOsAdv, installPath);
                    }

                }
                catch (Exception e)
                {
                    // Any exception from loading, updating, deleting or saving queues the same
                    // delete-status-file event as the success path, provided the file still
                    // exists, and then logs the error and its stack trace.
                    if (File.Exists(installPath) == true)
                    {
                        EventMessageDeleteStatusFile evt = new EventMessageDeleteStatusFile();
                        evt.MessageID = EvtMsg.EVENT_DELETE_STATUSFILE;
                        evt.DeletePath = installPath;
                        evt.TryCount = 0;
                        m_Queue.EnqueueEvent(evt);
                    }

                    CCommonLog.aqulog.LogToMemory(0, installPath + string.Format("\\{0}_Accept.log", dateFile) + " Delete file failure :" + e.Message + " : " + e.GetType());
                    CCommonLog.putLogStackTrace(CCommonLog.aqulog, e.StackTrace);
                }

            }
        }

        /// <summary>
        /// Marks the acquire item that matches the current event's Piece_ID and Frame_No as
        /// DEVICE_COMPLETION; if nothing matches, the table is left unchanged.
        /// </summary>
        private void changeAcquireFilmImageStatus(
            ref tOrderData orderData)
        {
            if (orderData.acquireTbl.Count > 0)
            {
                for (int i = 0; i < orderData.acquireTbl.Count; i++)
                {
                    if (orderData.acquireTbl[i].Piece_ID == orderData.evtData.Piece_ID)
                    {
                        if (orderData.acquireTbl[i].item.Count > 0)
                        {
                            for (int j = 0; j < orderData.acquireTbl[i].item.Count; j++)
                            {
                                if (orderData.acquireTbl[i].item[j].Frame_No == orderData.evtData.Frame_No)
                                {
                                    orderData.acquireTbl[i].item[j].filmImageStatus = eAcquireFilmImageStatus.DEVICE_COMPLETION;
                                    // The return ends both loops at the first match, so a
                                    // duplicate Piece_ID or Frame_No later in the table is never
                                    // touched.
                                    return; // 発見したのでループ終了
                                }
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        ///　全体データ管理状態通知
        /// </summary>
        ///
        private void registWholeStatus(tOrderData orderData, OprationScreenValue opeScrnVal)
        {
            // Queues one whole-data state change for the order and then, depending on its output
            // switches, further messages that move print, index and media processing to their
            // start-waiting states.
            EventMessageChangeOrder mesOrder = new EventMessageChangeOrder();

            mesOrder.MessageID = EvtMsg.EVENT_CHANGE_ORDER;
            mesOrder.procType = EventMessageChangeOrder_procType.EVENTMESSAGECHANGEORDER;
            // ある程度たまったか、注文設定されない:0/チャンネル一番
            if (orderData.orderData.Order_Operation == 0)
            {
                // Whatever Order_Operation is, AllStop takes priority and gives
                // PROCESS_STOP_WAITING. Only when AllStop is false does Order_Operation choose
                // between PROCESSING (value 0) and COMPLETION (any other value).
                if (opeScrnVal.AllStop == true)
                {
                    mesOrder.state = eWholeDataState.AQUIRE_FILM_MODE_PROCESS_STOP_WAITING;
                }
                else
                {
                    mesOrder.state = eWholeDataState.AQUIRE_FILM_MODE_PROCESSING;
                }
            }
            else
            {
                if (opeScrnVal.AllStop == true)
                {
                    mesOrder.state = eWholeDataState.AQUIRE_FILM_MODE_PROCESS_STOP_WAITING;
                }
                else
                {
                    mesOrder.state = eWholeDataState.AQUIRE_FILM_MODE_COMPLETION;
                }
            }
            // Order_ID is taken from evtData, while the display number, priority and times come
            // from orderData.
            mesOrder.Order_ID = orderData.evtData.Order_ID;
            mesOrder.Order_No_Disp = orderData.orderData.Order_No_Disp;
            mesOrder.priority = orderData.orderData.priority;
            mesOrder.scheduleTime = orderData.orderData.scheduleTime;
            mesOrder.nowTime = orderData.orderData.nowTime;
            // oldState is fixed at AQUIRE_FILM_IMAGE, so the message always describes a transition
            // out of film-image acquisition.
            mesOrder.oldState = eWholeDataState.AQUIRE_FILM_IMAGE;

            m_Queue.EnqueueEvent(mesOrder);

            // Either switch being ON queues both the print and the index message together; neither
            // is queued when both switches are off.
            if ((orderData.orderData.OutPrintSw == eOnOff.ON) || (orderData.orderData.OutIndexSw == eOnOff.ON))
            {
                EventMessageChangeOrder mesPrint = new EventMessageChangeOrder();
                EventMessageChangeOrder mesIndex = new EventMessageChangeOrder();

                mesPrint.MessageID = EvtMsg.EVENT_CHANGE_PRINT_ORDER;
                mesPrint.procType = EventMessageChangeOrder_procType.EVENTMESSAGECHANGEORDER;
                mesPrint.state = eWholeDataState.PRINT_PAPER_PRINT_START_WAITING;
                mesPrint.Order_ID = orderData.evtData.Order_ID;
                mesPrint.Order_No_Disp = orderData.orderData.Order_No_Disp;
                mesPrint.priority = orderData.orderData.priority;
                mesPrint.scheduleTime = orderData.orderData.scheduleTime;
                mesPrint.nowTime = orderData.orderData.nowTime;

                m_Queue.EnqueueEvent(mesPrint);

                mesIndex.MessageID = EvtMsg.EVENT_CHANGE_INDEX_ORDER;
                mesIndex.procType = EventMessageChangeOrder_procType.EVENTMESSAGECHANGEORDER;
                mesIndex.state = eWholeDataState.INDEX_PRINT_PRINT_START_WAITING;
                mesIndex.Order_ID = orderData.evtData.Order_ID;
                mesIndex.Order_No_Disp = orderData.orderData.Order_No_Disp;
                mesIndex.priority = orderData.orderData.priority;
                mesIndex.scheduleTime = orderData.orderData.scheduleTime;
                mesIndex.nowTime = orderData.orderData.nowTime;

                m_Queue.EnqueueEvent(mesIndex);
            }

            // The media message depends only on OutMediaSw and is queued after the print and index
            // messages when they are sent.
            if (orderData.orderData.OutMediaSw == eOnOff.ON)
            {
                EventMessageChangeOrder mesMedia = new EventMessageChangeOrder();

                mesMedia.MessageID = EvtMsg.EVENT_CHANGE_MEDIA_ORDER;
                mesMedia.procType = EventMessageChangeOrder_procType.EVENTMESSAGECHANGEORDER;
                mesMedia.state = eWholeDataState.MEDIA_WRITE_WRITING_START_WAITING;
                mesMedia.Order_ID = orderData.evtData.Order_ID;
                mesMedia.Order_No_Disp = orderData.orderData.Order_No_Disp;
                mesMedia.priority = orderData.orderData.priority;
                mesMedia.scheduleTime = orderData.orderData.scheduleTime;
                mesMedia.nowTime = orderData.orderData.nowTime;

                m_Queue.EnqueueEvent(mesMedia);
            }

        }

        /// <summary>
        /// Returns PROCESSING as soon as any piece is still processing; an empty table or one with
        /// no PROCESSING entry gives COMPLETION.
        /// </summary>
        private eEndMark checkAcquireTblEndMark(ref tOrderData orderData)
        {
            eEndMark result = eEndMark.COMPLETION;
            for (int i = 0; i < orderData.acquireTbl.Count; i++)
            {
                if (orderData.acquireTbl[i].AcquireEndMark == eEndMark.PROCESSING)
                {
                    // フィルム処理中
                    result = eEndMark.PROCESSING;
                    break;
                }
            }
            // The result is also cached in acquireTblEndMark, which JudgeOrderFixSend reads, so
            // this method must run before that check is meaningful.
            orderData.acquireTblEndMark = result;
            return result;
        }

        //************************************************
        //  機　能　名　：自動補正処理終了時の状態更新
        //  戻　り　値　：なし
        //************************************************
        private void changeAcquireItemStateTbl(
            ref tOrderData orderData,
            EventMessageOutputImage event3058,
            eAcquireItemState state)
        {
            // Sets the state of the frame named by the event and then checks whether its piece can
            // be closed; every table entry with a matching Piece_ID goes through this.
            for (int i = 0; i < orderData.acquireTbl.Count; i++)
            {
                if (orderData.acquireTbl[i].Piece_ID == event3058.Piece_ID)
                {
                    int j = 0;
                    // Only the first item with a matching Frame_No is updated; if there is none,
                    // the state is left as it was but the completion check still runs.
                    for (j = 0; j < orderData.acquireTbl[i].item.Count; j++)
                    {
                        if (orderData.acquireTbl[i].item[j].Frame_No == event3058.Frame_No)
                        {
                            orderData.acquireTbl[i].item[j].state = state;
                            break;
                        }
                    }

                    bool ispass = true;
                    // A piece is completed only when it holds as many items as Frame_Amount and
                    // none of them is still NONE. For example, Frame_Amount 3 with items in states
                    // CALCULATION_END, CALCULATION_END and NONE stays open; two items out of three
                    // also stays open, whatever their states.
                    if (orderData.acquireTbl[i].item.Count == orderData.acquireTbl[i].Frame_Amount)
                    {
                        for (int k = 0; k < orderData.acquireTbl[i].item.Count; k++)
                        {
                            if (orderData.acquireTbl[i].item[k].state == eAcquireItemState.NONE)
                            {
                                ispass = false;
                                break;
                            }
                        }
                        if (ispass)
                        {
                            orderData.acquireTbl[i].AcquireEndMark = eEndMark.COMPLETION;
                        }
                    }

                }
            }
        }


        /// <summary>
        /// Builds an output-image request for one frame, with its ICCS data, and hands it to
        /// m_TalmevexImgIfCs; it returns false only when no frame info was loaded, and true
        /// otherwise.
        /// </summary>
        private bool mathCorrParam(string Order_ID, string Order_No_Disp, uint Piece_ID, uint Frame_No, tOrderData orderData)
        {
            XMLACC.Frame_Info        frameData = new XMLACC.Frame_Info();            
            EventMessageOutputImage  mes       = new EventMessageOutputImage();            
            StringBuilder            iccs      = new StringBuilder();

            m_ManageOrderData.selectFrameInfoToStruct(Order_ID, Piece_ID, Frame_No, ref frameData);

            // Because frameData is passed by ref, the select call can replace it with null; no
            // message is built or sent in that case.
            if (frameData == null)
                return false;

            mes.MessageID = EvtMsg.EVENT_OUTPUT_IMAGE;
            mes.Order_ID = Order_ID;
            mes.Piece_ID = Piece_ID;
            mes.Frame_No = Frame_No;
            mes.Order_No_Disp = Order_No_Disp;
            // FILM is the fallback media when no table entry matches Piece_ID; otherwise the first
            // matching entry's media is used.
            mes.media = eAcquireItemMedia.FILM;

            for (int i = 0; i < orderData.acquireTbl.Count; i++)
            {
                if (orderData.acquireTbl[i].Piece_ID == Piece_ID)
                {
                    mes.media = orderData.acquireTbl[i].media;
                    break;
                }
            }

            mes.ReOrder_Count = orderData.ReOrder_Count;

            // イメージデータ編集＞編集結果をDPに送信
            uint isImgEdit = 0;
            for (int i = 0; i < orderData.acquireTbl.Count; i++)
            {
                if (orderData.acquireTbl[i].Piece_ID == Piece_ID)
                {
                    isImgEdit = orderData.acquireTbl[i].IsEditImageLoad;
                    break;
                }
            }
            // procFlg is false when the piece loads an edited image, or when the frame has neither
            // a full-scan nor a thumbnail image; otherwise it is true.
            if (isImgEdit == 1)
            {
                mes.procFlg = false;
            }
            else if ((frameData.m_FFullScanImage == 0) && (frameData.m_FThumbnailImage == 0))
            {
                mes.procFlg = false;
            }
            else
                mes.procFlg = true;



            // Outside EZLab mode, and for EZLab pieces that are not EZLab-in EZMODE, ICCS is read
            // for the requested frame itself.
            if (RunningMode.IsEZLabMode())
            {
                //EZModeの場合は新規採番したフレームからではなく、元フレームからICCSデータを取ってくる必要あり
                int listindx = 0;
                for (int i = 0; i < orderData.acquireTbl.Count; i++)
                {
                    if (orderData.acquireTbl[i].Piece_ID == Piece_ID)
                    {
                        listindx = i;
                        break;
                    }
                }

                // If no entry matches Piece_ID, listindx stays 0 and the first table entry decides
                // the branch.
                if (orderData.acquireTbl[listindx].IsEZLabIn == 1 && orderData.acquireTbl[listindx].media == eAcquireItemMedia.EZMODE)
                {
                    //複数回Inで解析しているケースでは、先頭Frame_NOから情報をとってくる
                    uint originalFrameNo = frameData.m_VEZLabIn_Frame_Info[0].m_FOriginal_Frame_No;
                    // For EZLab-in EZMODE pieces, ICCS comes from the original frame number stored
                    // in the frame's first EZLabIn record instead of the renumbered frame.
                    m_ManageOrderData.selectIccs(Order_ID, Piece_ID, originalFrameNo, ref iccs);
                }
                else
                {
                    m_ManageOrderData.selectIccs(Order_ID, Piece_ID, Frame_No, ref iccs);
                }

            }
            else
            {
                m_ManageOrderData.selectIccs(Order_ID, Piece_ID, Frame_No, ref iccs);
            }


            mes.IPSXML = iccs.ToString();


            // HIGH display priority passes true as the second EnqueueEvent argument, and every
            // other priority passes false.
            if (orderData.dispData.priority == eOpeScreenOrderPriority.HIGH)
            {
                m_TalmevexImgIfCs.EnqueueEvent(mes, true, Order_ID);
            }
            else
            {
                m_TalmevexImgIfCs.EnqueueEvent(mes, false, Order_ID);
            }
            return true;
        }

        /// <summary>
        /// Handles the end of automatic correction for one frame: on a NORMAL result it records the
        /// 3401 command data on the frame and may close acquisition for the whole order; on any
        /// other result it logs and ends the order's jam handling.
        /// </summary>
        private void RecvEVENT_OUTPUT_COMPLETE_IMAGE_PROCESSING(
            object inEvent,
            ref tOrderData orderData,
            ref List<Object> screenEvent,
            bool endCheck)
        {
            EventMessageOutputImage event3058 = (EventMessageOutputImage)inEvent;
            if (event3058.Result == RESULT.NORMAL)
            {
                // Only the first frame of the first piece drives the whole-data state change and
                // the priority notification to the PLC.
                if (( event3058.Piece_ID == 1 )&&(event3058.Frame_No == 1))
                {
                    if (orderData.orderData.Order_Operation == 0)
                    {
                        if (orderData.ReOrder_Count == 0)
                        {
                            // For a reorder (ReOrder_Count above 0) this whole-state change is
                            // skipped.
                            changeWholeState(EvtMsg.EVENT_CHANGE_ORDER, orderData.evtData.Order_ID, orderData.orderData.Order_No_Disp, eWholeDataState.AQUIRE_FILM_IMAGE);
                        }

                        //カスタマーサポートからの設定で1枚目の画像が取れたら詰まり解消完了を送る。                        
                        //取りこみ順序設定がオーダー指定 かつ 優先オーダー → 詰まり解消完了をPLCへ送信
                        if (CCommonConfigXml.getOrderPriority() == 0 && orderData.orderData.priority == eWholeDataPriority.PRIORITY)
                        {
                            // Two messages are queued in order: an ODSTOPCOMMUNICATION with reason
                            // PRESCAN_FINISHED, followed by an EVENT_ODSTOP_COMMUNICATION for the
                            // same order.
                            EventMessageOrderID mesPLC = new EventMessageOrderID();
                            mesPLC.MessageID = EvtMsg.ODSTOPCOMMUNICATION;
                            mesPLC.Order_ID = orderData.evtData.Order_ID;
                            mesPLC.Order_No_Disp = orderData.orderData.Order_No_Disp;
                            mesPLC.highPriorityReason = eHighPriorityReason.PRESCAN_FINISHED;
                            m_Queue.EnqueueEvent(mesPLC);

                            EventMessageOrderID mes = new EventMessageOrderID();
                            mes.MessageID = EvtMsg.EVENT_ODSTOP_COMMUNICATION;
                            mes.Order_ID = orderData.evtData.Order_ID;
                            m_Queue.EnqueueEvent(mes);
                        }
                    }
                    else
                    {
                        changeWholeState(EvtMsg.EVENT_CHANGE_ORDER, orderData.evtData.Order_ID, eWholeDataState.AQUIRE_FILM_MODE_COMPLETION, eWholeDataState.AQUIRE_FILM_IMAGE);
                    }

                }

                // The config XML and print-channel settings are loaded once per order and cached
                // in these lists; later frames reuse element 0 without querying again.
                string res3401 = "";
                // 3401決め打ち対応(パターン1)
                if (orderData.m_ConfigXmlData3401.Count == 0)
                {
                    XMLACC.CONFIGXML configXml;
                   m_ManageOrderData.selectConfigXmlToStruct(orderData.orderData.Order_ID, out configXml);


                  
                        orderData.m_ConfigXmlData3401.Add(configXml);
                 
                }

                // In EZSM mode the print-channel settings are read with an extra true argument;
                // the result is cached in the same list either way.
                if (orderData.m_PrintChData3401.Count == 0)
                {
                    XMLACC.PrintCH_Settings config = new XMLACC.PrintCH_Settings();
                    if (!RunningMode.IsEZSMMode())//EZ/XpressLはここ
                    {                       
                    m_ManageOrderData.selectPrintCH_SettingsToStruct(orderData.orderData.Order_ID, ref config);
                    orderData.m_PrintChData3401.Add(config);
                    }
                    else//EZ/XpressだけどEZ/XpressSの解析でOrderが作られた場合　コレを入れないとXpress側で正常に動かない。
                    {
                        m_ManageOrderData.selectPrintCH_SettingsToStruct(orderData.orderData.Order_ID, ref config, true);
                        orderData.m_PrintChData3401.Add(config);
                    }
                }
                // In EZLab mode the first entry whose Piece_ID matches supplies the EZLab-in flag
                // and the media, falling back to entry 0 if none matches; in other modes entry 0
                // is used for every piece.
                if (RunningMode.IsEZLabMode())
                {
                    int listindx=0;
                    for (int i = 0; i < orderData.acquireTbl.Count; i++)
                    {
                        if (orderData.acquireTbl[i].Piece_ID == event3058.Piece_ID)
                        {
                            listindx = i;
                            break;
                        }
                    }
                    res3401 = m_ManageOrderData.Make3401Data(event3058.Order_ID, event3058.Piece_ID, event3058.Frame_No, orderData.acquireTbl[listindx].IsEZLabIn, orderData.acquireTbl[listindx].media, orderData.m_ConfigXmlData3401[0], orderData.m_PrintChData3401[0], orderData.ReOrder_Count);
                }
                else
                {
                    res3401 = m_ManageOrderData.Make3401Data(event3058.Order_ID, event3058.Piece_ID, event3058.Frame_No,
                        orderData.acquireTbl[0].IsEZLabIn, orderData.acquireTbl[0].media, orderData.m_ConfigXmlData3401[0],
                        orderData.m_PrintChData3401[0], orderData.ReOrder_Count);
                }

                // The temporary input image for this frame is created after the 3401 data is built
                // and before the result is stored on the item.
                CreateInpTmpImage_3401(orderData, event3058.Piece_ID, event3058.Frame_No);

                // ショートパス対応
                for (int i = 0; i < orderData.acquireTbl.Count; i++)
                {
                    // The 3401 result string is saved on the matching item as its judge-request
                    // command path.
                    if (orderData.acquireTbl[i].Piece_ID == event3058.Piece_ID)
                    {
                        for (int j = 0; j < orderData.acquireTbl[i].item.Count; j++)
                        {
                            if (orderData.acquireTbl[i].item[j].Frame_No == event3058.Frame_No)
                            {
                                orderData.acquireTbl[i].item[j].judgeReqCommandPath = res3401;
                                // Setting j to Count ends the inner loop after the first matching
                                // frame, but the outer loop keeps going, so another entry with the
                                // same Piece_ID also gets its matching frame updated.
                                j = orderData.acquireTbl[i].item.Count; // 発見したのでループ終了
                            }
                        }
                    }
                }

                // The frame is marked CALCULATION_END, which can complete its piece; the
                // order-level check below depends on that.
                changeAcquireItemStateTbl(ref orderData, event3058, eAcquireItemState.CALCULATION_END);

                if (endCheck == true)
                {

                    // The order is closed only when the caller asks for endCheck and every piece
                    // now has a COMPLETION end mark.
                    if (checkAcquireTblEndMark(ref orderData) == eEndMark.COMPLETION)
                    {
                        // 全体管理から除外
                        changeWholeState(EvtMsg.EVENT_DELETE_ORDER, orderData.evtData.Order_ID, orderData.orderData.Order_No_Disp, eWholeDataState.DATA_ANALYSYS_COMPLETE);

                        // The closing steps run in this order: removal from whole-data management,
                        // the state change to ACQUIRE_IMAGE_COMPLETION, the queued completion
                        // event, and finally the screen message that all images were acquired.
                        changeState(2, 0, eOrderState.ACQUIRE_IMAGE_COMPLETION, ref orderData);

                        EventMessageOrderID mes = new EventMessageOrderID();
                        mes.MessageID = EvtMsg.EVENT_ACQUIRE_IMAGE_COMPLETION;
                        mes.Order_ID = orderData.evtData.Order_ID;
                        m_Queue.EnqueueEvent(mes);

                        OpeScreenMessageOnly screen = new OpeScreenMessageOnly();
                        screen.messageID = eOpeScrnMessage.ODMSG_ALL_ACQUIRE_IMAGE;
                        screenEvent.Add(screen);
                    }
                }
            }
            else
            {
                // A non-NORMAL result does not update the acquire table; it is logged with the
                // order, piece, frame and result.
                m_OrderLog.LogToMemory(2, string.Format("[{0}]自動補正計算終了 : Piece_ID = {1} : Frame_No = {2} : res = {3}",
                                                                 orderData.orderData.Order_No_Disp,
                                                                 event3058.Piece_ID.ToString(),
                                                                 event3058.Frame_No.ToString(),
                                                                 event3058.Result));
                // A reserved order gets a cancel XML and an EVENT_JAM_END; any other order gets
                // EVENT_OUTPUT_COMPLETE.
                if (orderData.orderData.IsReserveOrder)
                {
                    // 予約オーダーは3407キャンセル
                    setCancelXml(orderData);
                    EventMessagePathReason mes = new EventMessagePathReason();
                    mes.MessageID = EvtMsg.EVENT_JAM_END;
                    mes.Order_ID = orderData.orderData.Order_ID;
                    m_Queue.EnqueueEvent(mes);
                }
                else
                {
                    // 詰まり終了通知
                    EventMessageOrderID mes = new EventMessageOrderID();
                    mes.MessageID = EvtMsg.EVENT_OUTPUT_COMPLETE;
                    mes.Order_ID = orderData.evtData.Order_ID;
                    m_Queue.EnqueueEvent(mes);
                }
            }
        }

        /// <summary>
        /// AQ画面のオーダー一覧に出す為に、オーダー情報内部テーブルに保存する。
        /// </summary>
        private void registAcquireItemTbl(ref tOrderData orderData, EventMessageNhfPlusFrameInfo mes)
        {
            // Makes sure a piece entry exists for evtData.Piece_ID and then appends one item for
            // evtData.Frame_No; calling it twice for the same frame adds the item twice.
            bool bTblFind = false;
            if (orderData.acquireTbl.Count == 0)
            {
                // The piece is looked up by evtData.Piece_ID, so the event data must already
                // describe the incoming frame when this is called.
                registAcquireItemTbl_Sub1(ref orderData, mes);
            }
            else if (orderData.acquireTbl.Count > 0)
            {
                for (int i = 0; i < orderData.acquireTbl.Count; i++)
                {
                    if (orderData.acquireTbl[i].Piece_ID == orderData.evtData.Piece_ID)
                    {
                        bTblFind = true;
                        break;
                    }
                }
                if (!bTblFind)
                {
                    registAcquireItemTbl_Sub1(ref orderData, mes);
                }
            }

            //オーダー情報内部テーブル内のオーダー情報を更新する。
            for (int i = 0; i < orderData.acquireTbl.Count; i++)
            {
                // Only the first entry with a matching Piece_ID receives the new item.
                if (orderData.acquireTbl[i].Piece_ID == orderData.evtData.Piece_ID)
                {
                    // リオーダー時に高画質か否かを詰まり終了後にConfig.xmlから取得できないことに対応
                    XMLACC.CONFIGXML xmlData = new XMLACC.CONFIGXML();
                    // Config XML is read again on every call to choose between the high-quality
                    // item constructor, which also takes the order data, and the plain one.
                    m_ManageOrderData.selectConfigXmlToStruct(orderData.orderData.Order_ID, out xmlData);
                    if (ConfigSettings.IsHighQuality(xmlData))
                        orderData.acquireTbl[i].item.Add(new tOrderDataAcquire_Item(orderData.evtData.Frame_No, eOrderDataJudge_OrderType.NORMAL, orderData.orderData));
                    else
                        orderData.acquireTbl[i].item.Add(new tOrderDataAcquire_Item(orderData.evtData.Frame_No, eOrderDataJudge_OrderType.NORMAL));

                    // The no-image flag goes on the item just added (the last one) and also marks
                    // the whole order for display.
                    if (mes.IsNoneImage)
                    {
                        orderData.acquireTbl[i].item[orderData.acquireTbl[i].item.Count - 1].IsNoneImage = true;
                        orderData.dispData.IsNoneImageOrder = true;
                    }

                    break;
                }
            }
            // The display's edit-image flag is overwritten from each registered frame message, so
            // the latest frame decides it.
            orderData.dispData.IsEditImageLoad = mes.IsEditImageLoad;
        }

        /// <summary>
        /// Adds a new piece entry to acquireTbl. Only Order_Register_Kind 4 with at least one judge
        /// method gets its judge mode derived from that method and written back to the stored piece
        /// info; every other case takes JudgeMode from evtData.
        /// </summary>
        private void registAcquireItemTbl_Sub1(ref tOrderData orderData, EventMessageNhfPlusFrameInfo mes)
        {
            // Speed対応
            if (orderData.orderData.Order_Register_Kind == 4)
            {
                if (orderData.orderData.IPC3C58_Judge_Method.Count > 0)
                {
                    eAcquireItemJudgeMode judgeMode = eAcquireItemJudgeMode.LIGHT;
                    UInt32 judgeType = 0;
                    bool judgeTypeVisibility = true;
                    // The mapping used here: nomal gives mode LIGHT, stored type light and a
                    // hidden judge column; light gives mode NORMAL, stored type nomal and a
                    // visible column; after gives AFTER, stored after and visible. Any other value
                    // keeps LIGHT, stored type 0 and visible.
                    switch (orderData.orderData.IPC3C58_Judge_Method[0])
                    {
                        case (uint)CcommonOpeScreen.eOpeScreenJudgeMethod.nomal:
                            judgeMode = eAcquireItemJudgeMode.LIGHT;
                            judgeType = (uint)CcommonOpeScreen.eOpeScreenJudgeMethod.light;
                            judgeTypeVisibility = false;
                            break;
                        case (uint)CcommonOpeScreen.eOpeScreenJudgeMethod.light:
                            judgeMode = eAcquireItemJudgeMode.NORMAL;
                            judgeType = (uint)CcommonOpeScreen.eOpeScreenJudgeMethod.nomal;
                            judgeTypeVisibility = true;
                            break;
                        case (uint)CcommonOpeScreen.eOpeScreenJudgeMethod.after:
                            judgeMode = eAcquireItemJudgeMode.AFTER;
                            judgeType = (uint)CcommonOpeScreen.eOpeScreenJudgeMethod.after;
                            judgeTypeVisibility = true;
                            break;
                    }
                    
                    // The new entry is appended at the end, which is why the code below refers to
                    // it as acquireTbl[Count - 1].
                    orderData.acquireTbl.Add(
                        new tOrderDataAcquire(
                            orderData.evtData.Piece_ID,
                            judgeMode,
                            orderData.evtData.Media,
                            orderData.evtData.Frame_Amount,
                            mes.IsEditImageLoad,
                            mes.CHSID,
                            mes.IsEZLabIn,
                            mes.IsEZLabOut,
                            mes.ImageFormat,
                            mes.ImageQuality,
                            mes.EZLabInXMLFilePath,
                            mes.FilmKind)
                        );


                    // A separate manageOrderData instance is opened for this read-update pair and
                    // closed afterwards, instead of using m_ManageOrderData.
                    manageOrderData manageOrderData = new manageOrderData();
                    XMLACC.Piece_Info piece_info = new XMLACC.Piece_Info();
                    string piecepath;
                    // The piece info and its path are read so that only m_FJudgeMode changes
                    // before the record is written back to the same path.
                    manageOrderData.selectPiece_InfoToStruct(orderData.orderData.Order_ID, orderData.acquireTbl[orderData.acquireTbl.Count - 1].Piece_ID, out piecepath, ref piece_info);
                    piece_info.m_FJudgeMode = judgeType;
                    manageOrderData.UpdatePiece_Info(orderData.orderData.Order_ID, piecepath, orderData.acquireTbl[orderData.acquireTbl.Count - 1].Piece_ID, piece_info);
                    orderData.dispData.JUDGE.dispFlag = judgeTypeVisibility;

                    manageOrderData.closeDB();
                }
                else
                {
                    // With kind 4 but no judge method, the judge mode comes from evtData, the same
                    // as for the other kinds.
                    orderData.acquireTbl.Add(
                        new tOrderDataAcquire(
                            orderData.evtData.Piece_ID,
                            orderData.evtData.JudgeMode,
                            orderData.evtData.Media,
                            orderData.evtData.Frame_Amount,
                            mes.IsEditImageLoad,
                            mes.CHSID,
                            mes.IsEZLabIn,
                            mes.IsEZLabOut,
                            mes.ImageFormat,
                            mes.ImageQuality,
                            mes.EZLabInXMLFilePath,
                            mes.FilmKind)
                        );

                }
            }
            else
            {
                orderData.acquireTbl.Add(
                        new tOrderDataAcquire(
                            orderData.evtData.Piece_ID,
                            orderData.evtData.JudgeMode,
                            orderData.evtData.Media,
                            orderData.evtData.Frame_Amount,
                            mes.IsEditImageLoad,
                            mes.CHSID,
                            mes.IsEZLabIn,
                            mes.IsEZLabOut,
                            mes.ImageFormat,
                            mes.ImageQuality,
                            mes.EZLabInXMLFilePath,
                            mes.FilmKind)
                    );
            }
        }

        /// <summary>
        /// Deletes an order before it is confirmed. In order, it tells the screen, deletes the
        /// stored order data, queues the data-delete event, and, for EZQuickAccess orders, leaves
        /// an empty status file.
        /// </summary>
        private void DeleteAllData(string Order_ID, string Order_No_Disp, 
            ref List<Object> screenEvent, ref tOrderData orderData)
        {
            OpeScreenOrderID screen = new OpeScreenOrderID();
            screen.messageID = eOpeScrnMessage.ODMSG_DECIDE_DATA_DELETE;
            screen.Order_ID = Order_ID;
            screenEvent.Add(screen);

            // The screen message is added before the data is deleted, and the queue event after.
            OrderDataAcc.DeleteOrderData(Order_ID);

            EventMessageOrderID mes = new EventMessageOrderID();
            mes.MessageID = EvtMsg.EVENT_OPE_SCRN_DATA_DELETE;
            mes.Order_ID = Order_ID;
            mes.Order_No_Disp = Order_No_Disp;
            m_Queue.EnqueueEvent(mes);

            m_OrderLog.LogToMemory(2, string.Format("オーダー確定前の処理  : orderGUID={0}", orderData.orderData.EZQA_orderGUID));

            // An EZQA status file is written only when the order carries a non-empty EZQA GUID.
            if (orderData.orderData.EZQA_orderGUID != "")
            {
                string dir;
                string filepath;
                dir = @"C:\Talnovex\EZQuickAccess\Tmp\Status";
                if (Directory.Exists(dir) == false)
                {
                    //ディレクトリが存在しなければ、作成する
                    Directory.CreateDirectory(dir);
                }
                // The file is named "<GUID>_1.txt" in a fixed status directory, which is created
                // if it does not exist.
                filepath = System.IO.Path.Combine(dir, string.Format("{0}_1.txt", orderData.orderData.EZQA_orderGUID));

                m_OrderLog.LogToMemory(2, string.Format("EZQA ステイタスファイル出力  : {0}", filepath));

                // File.Create makes an empty file, or truncates one that already exists, and the
                // stream is closed straight away so only its presence remains.
                FileStream fs1 = File.Create(filepath);
                fs1.Close();
            }

        }

        //************************************************
        //  機　能　名　：撮り込みモード確定後、EZLAB解析XMLファイル拡張子を書きかえるメソッド
        //  パ ラ メ タ　：tOrderData orderData
        //  戻　り　値　：なし
        //************************************************
        private void ChangeXMLExtension(ref tOrderData orderData)
        {
            // Works only in EZLab mode: when any piece of the order is an EZLab-in piece, renames
            // the acquire table's EZLab-in XML file to the .xml extension.
            if (RunningMode.IsEZLabMode())
            {
                m_OrderLog.LogToMemory(3, "          [EZLab]CALL ChangeXMLExtension()");

                List<XMLACC.Piece_Info> m_vPieceInfo;
                m_ManageOrderData.selectPiece_InfosToStruct(orderData.evtData.Order_ID, out m_vPieceInfo, false);

                bool flg = false;
                // flg is cleared at the end of every iteration, so each piece is judged on its own
                // EZLab-in flag.
                for (int i = 0; i < m_vPieceInfo.Count; i++)
                {
                    if (m_vPieceInfo[i].m_VEZLab_InOut_Info.Count > 0)
                    {
                        if (m_vPieceInfo[i].m_VEZLab_InOut_Info[0].m_FIsEZLabIn == 1)//Inの場合のみ
                            flg = true;
                    }

                    if (flg)
                    {
                        // The file path always comes from acquireTbl[0], whichever piece set the
                        // flag.
                        if (orderData.acquireTbl.Count > 0)
                        {
                            //拡張子に影響を与える解析完了ボタンが押されているので、ファイルの拡張子を取り出す。
                            string strFileName = orderData.acquireTbl[0].EZLabInXMLFilePath;

                            //拡張子を.xmlに変更する
                            string strTmpFileName = System.IO.Path.ChangeExtension(strFileName, ".xml");

                            // The rename is skipped if the source file is missing; File.Move
                            // throws if a file with the .xml name already exists.
                            if (File.Exists(strFileName))
                            {
                                File.Move(strFileName, strTmpFileName);
                            }
                        }
                        // The loop stops at the first EZLab-in piece, so at most one rename
                        // happens per call.
                        break;                        
                    }
                    flg = false;
                }
            }
        }

        //************************************************
        //  機　能　名　：ジャッジオーダー確定通知＞NHFPlus
        //  パ ラ メ タ　：tOrderData orderData
        //  戻　り　値　：なし
        //************************************************
        private void JudgeOrderFixSend(ref tOrderData orderData)
        {        
            // Sends the 3406 judge-order-fix data at most once per order; judgeOrderFixSendFlg is
            // set only after a send, so calls that fail these checks can be repeated later.
            if (!orderData.judgeOrderFixSendFlg)
            {
                if (orderData.acquireTblEndMark == eEndMark.COMPLETION)
                {
                    // It sends only when the cached end mark (set by checkAcquireTblEndMark) is
                    // COMPLETION and the judge type check returns ALL_AFTER.
                    eAcquireItemJudgeMode judgeMode = chekcJudgeType2(orderData);
                    if (judgeMode == eAcquireItemJudgeMode.ALL_AFTER)
                    {
                        XMLACC.Order_Info orderInfo;
                        m_ManageOrderData.selectOrder_InfoToStruct(orderData.orderData.Order_ID, out orderInfo);

                        // If the order info has a reorder count, the data is sent only for count
                        // 0. If it has none, the else branch sends anyway.
                        if (orderInfo.m_VReOrder_Count.Count > 0)
                        {
                            if (orderInfo.m_VReOrder_Count[0] == 0)
                            {
                                string mesPLC = m_ManageOrderData.Make3406Data( orderData.orderData.Order_ID);
                                sendDataToPRM( mesPLC, (uint)XMLEventList_Base.XMLEvent.JudgeOrderFixCompletion, orderData.orderData.Order_No_Disp);
                                orderData.judgeOrderFixSendFlg = true;
                            }
                        }
                        else
                        {
                            string mesPLC = m_ManageOrderData.Make3406Data(orderData.orderData.Order_ID);
                            sendDataToPRM(mesPLC, (uint)XMLEventList_Base.XMLEvent.JudgeOrderFixCompletion, orderData.orderData.Order_No_Disp);
                            orderData.judgeOrderFixSendFlg = true;
                        }
                    }
                }
            }
        }
    }
}
