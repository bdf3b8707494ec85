/*
 * Runs the image-creation dispatcher for print orders and handles its abort and shutdown requests.
 * StartProcess is the main loop. It waits on eventPause and semaphore, takes one request from the
 * printer queue admin, and either holds PDF frames in m_cPFDPrint until CreateOutImageFromPDF
 * converts them, or sizes the job and hands it to a worker slot. Slots are tracked in ThreadMsg,
 * where null means idle. A dispatch writes the request into the slot and releases that slot's
 * semaphoreMsg, while semaphoreThread counts how many slots may be claimed. AbortPrint waits on
 * AutoResetEvents for busy slots, End raises the end flags, and reads of ThreadMsg and
 * deleteOrderIDs are guarded by m_lockObject.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.TALMEVEXImgIFCs;

namespace ZENROTIX.OutImageCreate
{
    public partial class OutImageCreate
    {
        public void AbortPrint(string Order_ID, string Order_No_Disp)
        {
            CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("[Order Abort][{0}]プリント画像作成中止要求受信  ComQue.Count : {1}",
                                                                   Order_No_Disp, m_cPrinterQueueAdmin.GetAllComQueCnt()));

            // Cancels pending PDF conversion for the order first, and clears the converting flag
            // only when the PDF side reports it actually aborted something.
            if (m_cPFDPrint.Abort(Order_ID))
            {
                m_cPrinterQueueAdmin.SetPDFConvertingFlgOFF();
            }

            AbortComSub(Order_ID, Order_No_Disp);
            AbortExpSub(Order_ID, Order_No_Disp);

            // Marks the slots that are already idle (null ThreadMsg) so the wait loop below skips
            // them; the snapshot is taken under m_lockObject because workers clear their slot
            // concurrently.
            bool[] ResetEventsFlg = new bool[ThreadMsg.Length];
            for (int i = 0; i < ResetEventsFlg.Length; i++)
            {
                ResetEventsFlg[i] = false;
            }
            lock (m_lockObject)
            {
                for (int i = 0; i < ThreadMsg.Length; i++)
                {
                    if(ThreadMsg[i] == null)
                    {
                        ResetEventsFlg[i] = true;
                    }
                }
            }

            // Index 2 of m_bAbortTimeouted is the flag this method owns; it is cleared before
            // waiting and set again below when the final wait did not see an event.
            m_bAbortTimeouted[2] = false;

            CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("[Abort      ][{0}]OutImageCreate.AbortPrint() : WaitAll Start", Order_No_Disp));

            bool bEvent = false;
            for (int i = 0; i < ThreadMsg.Length; i++)
            {
                if (!ResetEventsFlg[i])
                {
                    CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("[Abort      ][{0}]OutImageCreate.AbortPrint() : WaitOne Start : {1}", Order_No_Disp, i));

                    // i1 counts 10-second waits, allowing at most 55 of them (i1 runs 0..54), so a
                    // busy slot is waited on for roughly 550 seconds at most.
                    int i1 = 0;

                    do
                    {
                        // Returns early as soon as the worker for slot i signals its
                        // AutoResetEvent; false means the 10-second timeout expired.
                        bEvent = AutoResetEvents[i].WaitOne(10000, false);
                        if (bEvent)
                        {
                            break;
                        }

                        lock (m_lockObject)
                        {
                            try
                            {
                                // If the slot became idle without signalling, i1 is forced to 54
                                // so the increment below makes it 55 and the do-while ends on this
                                // pass.
                                if (ThreadMsg[i] == null)
                                {
                                    i1 = 54;
                                }
                            }
                            catch(Exception err)
                            {
                                CCommonLog.outimageCreateLog.LogToMemory(0, string.Format("Exception : {0} : {1}", err.Message, err.GetType().ToString()));
                                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, err.StackTrace);
                            }
                        }
                        i1++;
                    }
                    while (i1 <= 54);

                    CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("[Abort      ][{0}]OutImageCreate.AbortPrint() : WaitOne End", Order_No_Disp));
                }
                else
                {
                    CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("[Abort      ][{0}]OutImageCreate.AbortPrint() : WaitOne : ResetEventsFlg = true : {1}", Order_No_Disp, i));
                }
            }

            CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("[Abort      ][{0}]OutImageCreate.AbortPrint() : WaitAll End", Order_No_Disp));
            // bEvent holds only the result of the most recent WaitOne, so this tests whether the
            // last slot waited on signalled in time.
            if (!bEvent)
            {
                m_bAbortTimeouted[2] = true;
            }

            // Abort handling is complete, so AbortFlag is lowered for the next order.
            AbortFlag = false;
        }

        /// <summary>
        /// Flags each worker slot to end and calls Execute with the "End" command once per slot,
        /// then sets EndFlag and calls Execute once more so the main loop can exit. The two lists
        /// are shared across all calls and uiErrCode is overwritten with ERR_SUCCESS, so the method
        /// always returns true.
        /// </summary>
        public bool End(out E_RET_ERR uiErrCode)
        {
            CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("[OTHER QUEUE]画像作成スレッド終了要求受信"));

            List<string> deleteOrderIDLists = new List<string>();
            List<bool> reJoins = new List<bool>();

            for (int i = 0; i < m_ImageThreadNum; i++)
            {
                EndThreadFlag[i] = true;
                Execute("End", out uiErrCode, true, deleteOrderIDLists, reJoins);
            }

            EndFlag = true;
            Execute("End", out uiErrCode, true, deleteOrderIDLists, reJoins);

            uiErrCode = E_RET_ERR.ERR_SUCCESS;

            return true;
        }

        /// <summary>
        /// Reads Order_ID from any of six request types and returns an empty string for every other
        /// type. Matching uses exact GetType equality, so a derived type falls through to the empty
        /// result, and a null Request throws on GetType.
        /// </summary>
        private string GetOrderInfo(object Request)
        {
            string sOrderID = string.Empty;

            if (Request.GetType() == typeof(T_CREATEIMAGE_INFO))
            {
                sOrderID = ((T_CREATEIMAGE_INFO)Request).Order_ID;
            }
            else if (Request.GetType() == typeof(M_CREATEIMAGE_INFO))
            {
                sOrderID = ((M_CREATEIMAGE_INFO)Request).Order_ID;
            }
            else if (Request.GetType() == typeof(T_PRICESHEET4ORDER_INFO))
            {
                sOrderID = ((T_PRICESHEET4ORDER_INFO)Request).Order_ID;
            }
            else if (Request.GetType() == typeof(T_PRICESHEET4MEDIACOPY_INFO))
            {
                sOrderID = ((T_PRICESHEET4MEDIACOPY_INFO)Request).Order_ID;
            }
            else if (Request.GetType() == typeof(T_PRICESHEET4FLURALMEDIAOUT_INFO))
            {
                sOrderID = ((T_PRICESHEET4FLURALMEDIAOUT_INFO)Request).Order_ID;
            }
            else if (Request.GetType() == typeof(M_CREATE_PRINTIMAGE_INFO))
            {
                sOrderID = ((M_CREATE_PRINTIMAGE_INFO)Request).Order_ID;
            }

            return sOrderID;
        }
        private void StartProcess()
        {
            // Names the dispatcher thread only once, since a thread's Name cannot be set a second
            // time.
            if (Thread.CurrentThread.Name == null)
            {
                Thread.CurrentThread.Name = "OutImageCreateMainThread";
            }

            // Seeds semaphoreThread with one count per image worker slot; each dispatch consumes a
            // count, and the count is handed back when a request is dropped.
            semaphoreThread.Release(m_ImageThreadNum);

            // Polls once a second until EndThreadFlag has been allocated elsewhere, then clears
            // every slot's end flag before dispatching starts.
            while (true)
            {
                if (this.EndThreadFlag != null)
                {
                    for (int i = 0; i < this.m_ImageThreadNum; i++)
                    {
                        EndThreadFlag[i] = false;
                    }
                    break;
                }
                Thread.Sleep(1000);
            }

            CCommonLog.outimageCreateLog.LogToMemory(3, "▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼");
            while (!EndFlag)
            {
                try
                {
                    // eventPause gates the loop, and semaphore is signalled once per queued
                    // request, so each pass handles at most one request.
                    eventPause.WaitOne();
                    semaphore.WaitOne();
                }
                catch (InvalidOperationException)
                {
                    // An InvalidOperationException from either wait skips this pass and waits
                    // again.
                    continue;
                }
                catch (AbandonedMutexException err)
                {
                    CCommonLog.outimageCreateLog.LogToMemory(0, "Already thread end" + err.Message + " : " + err.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, err.StackTrace);
                    CCommonLog.outimageCreateLog.FileOut();

                    this.EndFlag = true;

                    // Shows error attention 15010 with index 6 and blocks on a named semaphore
                    // created with count 0 until another party releases it; EndFlag is already
                    // set, so the loop stops after this pass.
                    commonGlobal.ErrAttn15010Semaphore[6] = new Semaphore(0, 10, "ErrAttn15010Semaphore_6");
                    CtrlCommon.DispErrorAttention(15010, 6);
                    commonGlobal.ErrAttn15010Semaphore[6].WaitOne();
                }

                object pEventObj = null;
                lock (m_lockObject)
                {
                    try
                    {
                        // イベント取得
                        pEventObj = m_cPrinterQueueAdmin.EjectCreateImgData();
                    }
                    catch (Exception ex)
                    {
                        CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, ex.StackTrace);
                    }
                }

                // そもそもイベントが無い、取りに行ったらアボートか画質設定がされていなかった場合
                if (pEventObj == null)
                {
                    // An empty dequeue re-opens eventPause so the next pass is not blocked by it,
                    // and waits for the next semaphore signal.
                    eventPause.Set();
                    continue;
                }

                if (pEventObj.GetType() == typeof(T_CREATEIMAGE_INFO))
                {
                    T_CREATEIMAGE_INFO pCreateImage = ((T_CREATEIMAGE_INFO)pEventObj);
                    Print_Info structPrintInf = ((Print_Info)pCreateImage.structPrintInf[0]);

                    Frame_Info pFrame = null;
                    // フレーム情報を取得
                    if (structPrintInf.m_VCreated_Image[0].m_VFrame_Info.Count > 0)
                    {
                        pFrame = structPrintInf.m_VCreated_Image[0].m_VFrame_Info[0];
                    }
                    else if (structPrintInf.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info.Count > 0)
                    {
                        pFrame = structPrintInf.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0];
                    }

                    //PDF Check TrueColor
                    if ((structPrintInf.m_FPrint_Kind == 0) && (pFrame.m_FOriginal_Image_Source.m_VPDF_Info.Count > 0))
                    {
                        short iPDFColorMode = PDF_CONV_OFF;

                        //現在処理中のプリントフレームNo 取得
                        m_sActiveFrameNo = (uint)pFrame.m_FFrame_No;

                        //裏がある時の制御
                        short iBlr = (short)0;
                        // A non-empty m_VDBLRept list marks a double-sided job, which changes when
                        // conversion may start.
                        if (pFrame.m_VGui_Info[0].m_VDBLRept.Count > 0)
                        {
                            iBlr = (short)1;
                        }
                        if (iBlr == (short)1)
                        {
                            // With an odd frame amount, conversion is allowed when the front side
                            // is marked duplex (side value 1), or when this is the last frame and
                            // m_FPrintRept is 0. For example, with 3 frames, frame 3 and
                            // m_FPrintRept 0 turns it on. An even amount always turns it on.
                            if (pCreateImage.pieceInfo[0].m_FFrame_Amount % 2 != 0)
                            {
                                // 表はFALSEで裏はTRUEの為、表面に両面指定されているか調べる
                                if (pFrame.m_VGui_Info[0].m_VDuplex_Printing_Side[0] == 1)
                                {
                                    iPDFColorMode = PDF_CONV_ON;
                                }

                                if (pCreateImage.pieceInfo[0].m_FFrame_Amount == pFrame.m_FFrame_No)
                                {
                                    if (structPrintInf.m_FPrintRept == 0)
                                    {
                                        iPDFColorMode = PDF_CONV_ON;
                                    }
                                }
                            }
                            else
                            {
                                // 裏はTRUEで表はFALSE
                                iPDFColorMode = PDF_CONV_ON;
                            }
                        }
                        else
                        {
                            iPDFColorMode = PDF_CONV_ON;
                        }

                        // The first frame of a job resets the input-abort tracking, using an empty
                        // order ID and uint.MaxValue so the third condition below cannot match
                        // until new values are stored.
                        if (pFrame.m_FFrame_No == 1)
                        {
                            //PDF中断チェック用初期化
                            m_sPreInpAbortOrderID = "";
                            m_uiPreInpAbortAmountNum = uint.MaxValue;
                        }

                        //入力済み中断チェック
                        bool bExistInpAbortOrder = false;
                        // Searches the input-abort notices for this order. Index j in
                        // m_lstuiFrameAmount holds the shortened frame count for piece j+1, and
                        // that count replaces the piece's m_FFrame_Amount so a job cut short is
                        // treated as finished sooner.
                        for (int i = 0; i < m_AryInputAbortInf.Count; i++)
                        {
                            InputAbortData onePackInpAbortInfo = ((InputAbortData)m_AryInputAbortInf[i]);

                            for (int j = 0; j < onePackInpAbortInfo.m_lstuiFrameAmount.Count; j++)
                            {
                                if (onePackInpAbortInfo.m_sOrderID == pCreateImage.Order_ID &&
                                    j + 1 == pCreateImage.pieceInfo[0].m_FPiece_ID)
                                {
                                    pCreateImage.pieceInfo[0].m_FFrame_Amount = onePackInpAbortInfo.m_lstuiFrameAmount[j];

                                    // 入力中断通知のFrame 数が、現在の枚数以下になったら、リストから削除
                                    if (pCreateImage.pieceInfo[0].m_FFrame_Amount <= pFrame.m_FFrame_No)
                                    {
                                        CCommonLog.outimageCreateLog.LogToMemory(3,
                                                                              string.Format(
                                                                                  "[StartProcess] 入力中断通知リストから削除: OrderID=[{0}], 残=[{1}]",
                                                                                  onePackInpAbortInfo.m_sOrderID,
                                                                                  (m_AryInputAbortInf.Count - 1)));
                                        m_AryInputAbortInf.RemoveAt(i);
                                        bExistInpAbortOrder = true;
                                    }

                                    break;
                                }
                            }

                            if (bExistInpAbortOrder == true)
                            {
                                // 削除したので、ループ抜ける
                                break;
                            }
                        }

                        // Because && binds tighter than ||, conversion starts if any of these
                        // holds: conversion is allowed and this frame is at or past the piece's
                        // frame amount; the PDF queue already holds more than PDF_CONV_MAX items;
                        // or this order matches the recorded input-abort order and the frame is
                        // past the recorded amount. For example, with 4 frames on a single-sided
                        // job, frames 1 to 3 are only queued and frame 4 triggers the batch.
                        if (iPDFColorMode == PDF_CONV_ON && pCreateImage.pieceInfo[0].m_FFrame_Amount <= pFrame.m_FFrame_No
                            || m_cPFDPrint.GetPdfQueLength() > PDF_CONV_MAX
                            || (pCreateImage.Order_ID == m_sPreInpAbortOrderID && pFrame.m_FFrame_No > m_uiPreInpAbortAmountNum)
                            )
                        {
                            //PDFConvertingFlg ON
                            m_cPFDPrint.PdfAdd(pEventObj, true);

                            //PDF→TIFF変換スレッド呼び出し
                            CreateOutImageFromPDF();
                        }
                        else
                        {
                            // Queues the frame without converting and gives back this request's
                            // hold on the printer and media queues; conversion later adds the hold
                            // again for each converted file.
                            m_cPFDPrint.PdfAdd(pEventObj, false);

                            //変換処理スキップ
                            m_cPrinterQueueAdmin.PrinterQueRefCntMinus();
                            m_cPrinterQueueAdmin.MediaQueRefFlgOff();
                        }
                        continue;   // 次イベント
                    }
                }

                // Publishes the total of the exp and com queue lengths to the shared stock counter
                // before blocking on a worker slot.
                ZENROTIX.Controller.VelleBex.TALMEVEXImgCommon.stockNum = m_cPrinterQueueAdmin.GetAllExpQueCnt() + 
                                        m_cPrinterQueueAdmin.GetAllComQueCnt();

                CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("[QUEUE      ]画像作成スレッド待ち状態"));

                try
                {
                    // Blocks until a worker slot can be claimed; the count is returned by whatever
                    // frees the slot, or by setPicture2Semapho when the request is dropped.
                    semaphoreThread.WaitOne();
                }
                catch (InvalidOperationException err)
                {
                    CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, err.StackTrace);
                    continue;
                }
                catch (AbandonedMutexException err)
                {
                    CCommonLog.outimageCreateLog.LogToMemory(0, "Already thread end" + err.Message + " : " + err.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, err.StackTrace);
                    CCommonLog.outimageCreateLog.FileOut();

                    this.EndFlag = true;

                    commonGlobal.ErrAttn15010Semaphore[6] = new Semaphore(0, 10, "ErrAttn15010Semaphore_6");
                    CtrlCommon.DispErrorAttention(15010, 6);
                    commonGlobal.ErrAttn15010Semaphore[6].WaitOne();
                }

                FreeMemoryLogOutout();
                if (pEventObj.GetType() == typeof(T_CREATEIMAGE_INFO) ||
                    pEventObj.GetType() == typeof(M_CREATEIMAGE_INFO) ||
                    pEventObj.GetType() == typeof(M_CREATE_PRINTIMAGE_INFO))
                {
                    // totalDot is the image area in units of 10,000 pixels and drives the
                    // thread-count choice. The defaults of 1000 and 300 DPI apply only until a
                    // value is read below.
                    uint totalDot = 1000;
                    int iTargetDPI = 300;
                    if (pEventObj.GetType() == typeof(T_CREATEIMAGE_INFO))
                    {
                        T_CREATEIMAGE_INFO pCreateImage = (T_CREATEIMAGE_INFO)pEventObj;

                        int iPaperPrinterSettingIndex = 0;
                        int iPrinterForPaperIndex = 0;
                        // Index 0 of dec_PaperInf and dec_PrinterInf selects the paper setting and
                        // the printer inside the all-printer info; an empty array keeps index 0.
                        iPaperPrinterSettingIndex = pCreateImage.dec_PaperInf.Length > 0 ? pCreateImage.dec_PaperInf[0] : iPaperPrinterSettingIndex;
                        iPrinterForPaperIndex = pCreateImage.dec_PrinterInf.Length > 0 ? pCreateImage.dec_PrinterInf[0] : iPrinterForPaperIndex;

                        Print_Info pCreatedInf = (Print_Info)pCreateImage.structPrintInf[0];

                        try
                        {
                            // The order's quality setting takes priority: the resolution for this
                            // print size is divided by 10 to give DPI, so a setting of 3000 gives
                            // 300. Otherwise the all-printer info supplies the resolution in the
                            // same form.
                            if (pCreateImage.printCH.m_FImage_Quality_Setting.m_VPrint_Quality_Setting.Count > 0)
                            {
                                int iPrintSizeID = (int)pCreatedInf.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_Vprintsize[0];
                                uint uiSetResolution = pCreateImage.printCH.m_FImage_Quality_Setting.m_VPrint_Quality_Setting[0].m_VPaper_Type_PQ[iPrintSizeID].m_FSetResolusion;
                                iTargetDPI = (int)uiSetResolution / 10;
                            }
                            else
                            {
                                ALLPRNXML allPrn = (ALLPRNXML)pCreateImage.structAllPrnInf[0];
                                iTargetDPI = allPrn.m_VPrinters_Info[iPrinterForPaperIndex].m_VPaper_Info[iPaperPrinterSettingIndex].m_VSetResolusion[0] / 10;
                            }
                        }
                        catch (Exception err)
                        {
                            // Any failure while reading these nested lists falls back to 300 DPI
                            // and logs why, so sizing always gets a value.
                            iTargetDPI = 300;
                            CCommonLog.outimageCreateLog.LogToMemory(1, "ImageThreadThreshold: Couldn't get the print dpi from AllPrinterInfo, so set DPI = 300dpi");
                            CCommonLog.outimageCreateLog.LogToMemory(1, "ImageThreadThreshold: " + err.Message + ":" + err.GetType().ToString());
                        }

                        // Converts each side of the paper to dots at the target DPI by multiplying
                        // by the DPI and dividing by 254, then scales the product down by 10,000.
                        // For example, sides of 1520 and 1020 at 300 DPI give about 1795 and 1204
                        // dots, so totalDot is about 216.
                        totalDot = (uint)(pCreatedInf.m_FPaper_Size_H * iTargetDPI / 254 * (pCreatedInf.m_FPaper_Size_W * iTargetDPI / 254) / 10000);
                    }
                    else if (pEventObj.GetType() == typeof(M_CREATEIMAGE_INFO))
                    {
                        M_CREATEIMAGE_INFO pCreateImage = (M_CREATEIMAGE_INFO)pEventObj;
                        // These request types already carry their size, so the area is taken
                        // directly, and a DPI of -1 marks that no resolution was looked up; the
                        // value is only logged afterwards.
                        totalDot = (uint)(pCreateImage.Size_H * pCreateImage.Size_W) / 10000;
                        iTargetDPI = -1;
                    }
                    else if (pEventObj.GetType() == typeof(M_CREATE_PRINTIMAGE_INFO))
                    {
                        M_CREATE_PRINTIMAGE_INFO pCreatePrintImage = (M_CREATE_PRINTIMAGE_INFO)pEventObj;
                        totalDot = (uint)(pCreatePrintImage.PrnSize_H * pCreatePrintImage.PrnSize_W) / 10000;
                        iTargetDPI = -1;
                    }

                    // Configuration picks the strategy: a single large-image worker, or a thread
                    // count scaled by image size.
                    if (!m_UseMuitiCPU)
                    {
                        DoNotUseMutipleCPU_setPicture2Semapho(pEventObj, totalDot, iTargetDPI);
                    }
                    else
                    {
                        UseMutipleCPU_setPicture2Semapho(pEventObj, totalDot, iTargetDPI);
                    }
                }
                else
                {
                    // Other request types, such as the price sheets, are only offered to slots 0
                    // and 1, and go to the first of those that is idle.
                    for (int i = 0; i < 2; i++)
                    {
                        if (ThreadMsg[i] == null)
                        {
                            setPicture2Semapho(i, pEventObj, false);
                            break;
                        }
                    }
                }

                // Drops the reference so the next pass starts clean.
                pEventObj = null;
            }

            // After EndFlag stops the loop, both queues are cleared and both flags reset so the
            // dispatcher can be started again, and EV_OUTIMAGE_THREAD_END tells listeners it has
            // stopped.
            m_cPrinterQueueAdmin.AllComQueClear();
            m_cPrinterQueueAdmin.AllExpQueClear();
            EndFlag = false;
            AbortFlag = false;
            CCommonLog.outimageCreateLog.LogToMemory(3, "画像作成スレッド終了");
            CCommonLog.outimageCreateLog.LogToMemory(3, "▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲");

            EventMessage outputMessage = new EventMessage();
            outputMessage.MessageID = EvtMsg.EV_OUTIMAGE_THREAD_END;
            queBuffer.EnqueueEvent(outputMessage);

            TALMEVEXImgIFCs.EndTALMEVEXImgIFCs();
        }

        /// <summary>
        /// Sends large images to slot 0 alone, waiting for it with 500 ms polls, and sends other
        /// images to the first idle slot among m_ImageThreadNum.
        /// </summary>
        private void DoNotUseMutipleCPU_setPicture2Semapho(object obj, uint totalDot, int iTargetDPI)
        {
            bool DoNotUseMuitiCPUFlg = false;

            // An image above the single-CPU threshold always uses one worker.
            if (totalDot > CCommonCtrlConfig.contConfig.MultiCPU.DoNotUseMultipleCPUs.ImageThreadThreshold)
            {
                DoNotUseMuitiCPUFlg = true;
            }
            else
            {
                // Below the threshold, a request whose IP matches this machine's address or
                // loopback still goes to one worker when its machine type ID is 1; every other
                // request may use any slot.
                string ip = this.getIpAdress(obj);
                if (ip == this.m_IPAdress || ip == "127.0.0.1")
                {
                    if (getMachineTypeID(obj) == 1)
                    {
                        DoNotUseMuitiCPUFlg = true;
                    }
                    else
                    {
                        DoNotUseMuitiCPUFlg = false;
                    }
                }
                else
                {
                    DoNotUseMuitiCPUFlg = false;
                }
            }

            if (DoNotUseMuitiCPUFlg)
            {
                while (true)
                {
                    if (ThreadMsg[0] == null)
                    {
                        setPicture2Semapho(0, obj, true);
                        break;
                    }
                    else
                    {
                        Thread.Sleep(500);
                    }
                }
            }
            else
            {
                // This path does not wait: if every slot is busy, the request is not assigned to
                // any slot.
                for (int i = 0; i < m_ImageThreadNum; i++)
                {
                    if (ThreadMsg[i] == null)
                    {
                        setPicture2Semapho(i, obj, false);
                        break;
                    }
                }
            }
            CCommonLog.outimageCreateLog.LogToMemory(3,
                                                  string.Format(
                                                      "[CPUコアをたくさん使わない]シングルスレッドかどうか={0} : プリント用画像ピクセル数={1} : 出力解像度={2}",
                                                      DoNotUseMuitiCPUFlg,
                                                      totalDot, iTargetDPI));
        }

        /// <summary>
        /// Chooses how many of the leading slots an image may use from five configured size bands,
        /// checked in ascending order. For example, a totalDot of 216 at or below
        /// ImageThreadThreshold1 uses ImageThreadThreshold1_Thread slots. It then polls every 500
        /// ms until one of those slots is idle. The configured thread counts must not exceed the
        /// length of ThreadMsg.
        /// </summary>
        private void UseMutipleCPU_setPicture2Semapho(object obj, uint totalDot, int iTargetDPI)
        {
            int maxImageThread = 2;

            if (totalDot <= CCommonCtrlConfig.contConfig.MultiCPU.UseMultipleCPUs.ImageThreadThreshold1)
            {
                maxImageThread = CCommonCtrlConfig.contConfig.MultiCPU.UseMultipleCPUs.ImageThreadThreshold1_Thread;
            }
            else if (totalDot <= CCommonCtrlConfig.contConfig.MultiCPU.UseMultipleCPUs.ImageThreadThreshold2)
            {
                maxImageThread = CCommonCtrlConfig.contConfig.MultiCPU.UseMultipleCPUs.ImageThreadThreshold2_Thread;
            }
            else if (totalDot <= CCommonCtrlConfig.contConfig.MultiCPU.UseMultipleCPUs.ImageThreadThreshold3)
            {
                maxImageThread = CCommonCtrlConfig.contConfig.MultiCPU.UseMultipleCPUs.ImageThreadThreshold3_Thread;
            }
            else if (totalDot <= CCommonCtrlConfig.contConfig.MultiCPU.UseMultipleCPUs.ImageThreadThreshold4)
            {
                maxImageThread = CCommonCtrlConfig.contConfig.MultiCPU.UseMultipleCPUs.ImageThreadThreshold4_Thread;
            }
            else
            {
                maxImageThread = CCommonCtrlConfig.contConfig.MultiCPU.UseMultipleCPUs.ImageThreadThreshold5_Thread;
            }

            CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("[CPUコアをたくさん使う]最大スレッド数={0} : プリント用画像ピクセル数={1} : 出力解像度={2}", maxImageThread, totalDot, iTargetDPI));

            bool setFlg = false;
            while (true)
            {
                for (int i = 0; i < maxImageThread; i++)
                {
                    if (ThreadMsg[i] == null)
                    {
                        setPicture2Semapho(i, obj, false);
                        setFlg = true;
                        break;
                    }
                }
                if (setFlg)
                {
                    return;
                }
                else
                {
                    Thread.Sleep(500);
                }
            }
        }

        /// <summary>
        /// Hands a request to worker slot ThreadID by storing it and releasing that slot's
        /// semaphore. If the order is on the delete list, the request is dropped and the
        /// semaphoreThread count the caller consumed is returned instead. The parallel flag is
        /// recorded for the slot in both cases.
        /// </summary>
        private void setPicture2Semapho(int ThreadID, object obj, bool NumCpuParallelFlg)
        {
            if (!isDeleteOrderIDsExsist(obj))
            {
                ThreadMsg[ThreadID] = obj;
                semaphoreMsg[ThreadID].Release();
            }
            else
            {
                semaphoreThread.Release();
            }

            m_NumCpuParallelFlg[ThreadID] = NumCpuParallelFlg;
        }

        /// <summary>
        /// Converts every queued PDF file and dispatches each page object to a worker, using the
        /// same wait, sizing and slot rules as StartProcess. The converting flag stays on for the
        /// whole run, and the method always returns 0.
        /// </summary>
        private int CreateOutImageFromPDF()
        {
            CCommonLog.outimageCreateLog.LogToMemory(3,
            string.Format("[PDFConv    ] PDF→TIFF変換処理開始:変換コマ数={0}",
                           m_cPFDPrint.GetPdfQueLength().ToString()));

            //PDFConverting ON
            m_cPrinterQueueAdmin.SetPDFConvertingFlgON();

            //PDF取得
            int iPDFQue = m_cPFDPrint.GetPDFFileQueNum();
            CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("[PDFConv    ] 変換対象のPDFファイル数:{0}", iPDFQue.ToString()));

            for (int iLoop = 0; iLoop < iPDFQue; iLoop++)
            {
                //PDF変換
                int PdfObjCount = m_cPFDPrint.DoConvert(iLoop);
                // An abort during DoConvert returns at once, so the InitSub and flag reset at the
                // end of this method do not run on this path.
                if (m_cPFDPrint.RefAbortFlg() == 1)
                {
                    return 0;
                }
                // Each converted file adds the printer and media queue hold back for the objects
                // it produces.
                m_cPrinterQueueAdmin.PrinterQueRefCntPlus();
                m_cPrinterQueueAdmin.MediaQueRefFlgOn();

                for (int i = 0; i < PdfObjCount; i++)
                {
                    if (m_cPFDPrint.RefAbortFlg() == 1)
                    {
                        break;
                    }
                    object pEventObj = m_cPFDPrint.GetPdfObject(i);
                    if (pEventObj != null)
                    {
                        T_CREATEIMAGE_INFO pCreateImage = ((T_CREATEIMAGE_INFO)pEventObj);
                        Print_Info structPrintInf = ((Print_Info)pCreateImage.structPrintInf[0]);

                        ZENROTIX.Controller.VelleBex.TALMEVEXImgCommon.stockNum = m_cPrinterQueueAdmin.GetAllExpQueCnt() +
                                                m_cPrinterQueueAdmin.GetAllComQueCnt();

                        //PDFアボートチェック
                        if (m_cPFDPrint.RefAbortFlg() == 1)
                        {
                            m_cPFDPrint.InitSub(true);  //強制初期化
                            m_cPrinterQueueAdmin.SetPDFConvertingFlgOFF();
                            CCommonLog.outimageCreateLog.LogToMemory(3,
                                                                    string.Format(
                                                                        "[PDFConv    ] PDF→TIFF変換処理終了"));
                            break;
                        }

                        CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("[QUEUE      ]画像作成スレッド待ち状態"));
                        try
                        {
                            // Claims a worker slot just as StartProcess does; an
                            // InvalidOperationException skips this object, and an
                            // AbandonedMutexException ends the dispatcher and also clears the
                            // converting flag.
                            semaphoreThread.WaitOne();
                        }
                        catch (InvalidOperationException err)
                        {
                            CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, err.StackTrace);
                            continue;
                        }
                        catch (AbandonedMutexException err)
                        {
                            CCommonLog.outimageCreateLog.LogToMemory(0,
                                                                  "Already thread end" + err.Message + " : " +
                                                                  err.GetType().ToString());
                            CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, err.StackTrace);
                            CCommonLog.outimageCreateLog.FileOut();

                            this.EndFlag = true;

                            commonGlobal.ErrAttn15010Semaphore[6] = new Semaphore(0, 10, "ErrAttn15010Semaphore_6");
                            CtrlCommon.DispErrorAttention(15010, 6);
                            commonGlobal.ErrAttn15010Semaphore[6].WaitOne();

                            m_cPrinterQueueAdmin.SetPDFConvertingFlgOFF();
                        }

                        FreeMemoryLogOutout();

                        int iPaperPrinterSettingIndex = 0;
                        int iPrinterForPaperIndex = 0;
                        iPaperPrinterSettingIndex = pCreateImage.dec_PaperInf.Length > 0 ? pCreateImage.dec_PaperInf[0] : iPaperPrinterSettingIndex;
                        iPrinterForPaperIndex = pCreateImage.dec_PrinterInf.Length > 0 ? pCreateImage.dec_PrinterInf[0] : iPrinterForPaperIndex;

                        // Unlike StartProcess, the DPI here comes only from the all-printer info,
                        // with the same fallback to 300.
                        int iTargetDPI = 300;
                        try
                        {
                            ALLPRNXML allPrn = (ALLPRNXML)pCreateImage.structAllPrnInf[0];
                            iTargetDPI = allPrn.m_VPrinters_Info[iPrinterForPaperIndex].m_VPaper_Info[iPaperPrinterSettingIndex].m_VSetResolusion[0] / 10;
                        }
                        catch (Exception err)
                        {
                            iTargetDPI = 300;
                            CCommonLog.outimageCreateLog.LogToMemory(1, "ImageThreadThreshold: Couldn't get the print dpi from AllPrinterInfo, so set DPI = 300dpi");
                            CCommonLog.outimageCreateLog.LogToMemory(1, "ImageThreadThreshold: " + err.Message + ":" + err.GetType().ToString());
                        }

                        //画像作成スレッド確認
                        uint totalDot = (uint)(structPrintInf.m_FPaper_Size_H * iTargetDPI / 254 * (structPrintInf.m_FPaper_Size_W * iTargetDPI / 254) / 10000);

                        // Large pages wait for slot 0 alone; smaller pages take the first idle
                        // slot and are not assigned if every slot is busy.
                        if (totalDot > CCommonCtrlConfig.contConfig.MultiCPU.DoNotUseMultipleCPUs.ImageThreadThreshold)
                        {
                            while (true)
                            {
                                if (ThreadMsg[0] == null)
                                {
                                    if (!isDeleteOrderIDsExsist(pEventObj))
                                    {
                                        ThreadMsg[0] = pEventObj;
                                        semaphoreMsg[0].Release();
                                        Thread.Sleep(50);//画像作成完了通知スレッド対策（セマフォの内容クリア保障）
                                        break;
                                    }
                                    else
                                    {
                                        semaphoreThread.Release();
                                        break;
                                    }
                                }
                                else
                                {
                                    Thread.Sleep(500);
                                }
                            }
                        }
                        else
                        {
                            for (int j = 0; j < m_ImageThreadNum; j++)
                            {
                                if (ThreadMsg[j] == null)
                                {
                                    if (!isDeleteOrderIDsExsist(pEventObj))
                                    {
                                        ThreadMsg[j] = pEventObj;
                                        semaphoreMsg[j].Release();
                                        break;
                                    }
                                    else
                                    {
                                        semaphoreThread.Release();
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                // InitSub(false) runs after each file, and InitSub(true) once after all files,
                // before the converting flag is cleared.
                m_cPFDPrint.InitSub(false);
            }
            m_cPFDPrint.InitSub(true);
            m_cPrinterQueueAdmin.SetPDFConvertingFlgOFF();

            return 0;
        }

        /// <summary>
        /// Reports whether the request's order is listed in deleteOrderIDs. The search runs under
        /// m_lockObject because the list is shared with other threads. An empty order ID, an
        /// unknown request type or any exception gives false, so such requests are dispatched
        /// normally.
        /// </summary>
        private bool isDeleteOrderIDsExsist(object obj)
        {
            bool bExist = false;

            lock (m_lockObject)
            {
                try
                {
                    string sOrderID = GetOrderInfo(obj);

                    if (sOrderID != string.Empty)
                    {
                        for (int i = 0; i < deleteOrderIDs.Count; i++)
                        {
                            if (sOrderID == deleteOrderIDs[i])
                            {
                                CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("isDeleteOrderIDsExsist() : OrderID={0}", sOrderID));
                                bExist = true;
                                break;
                            }
                        }
                    }
                }
                catch (Exception err)
                {
                    CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("isDeleteOrderIDsExsist() : {0} : {1}", err.Message, err.GetType().ToString()));
                    CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, err.StackTrace);
                }
            }

            return bExist;
        }
    }
}
