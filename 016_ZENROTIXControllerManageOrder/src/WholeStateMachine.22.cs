/*
 * Handles the test-print side of order processing. It finds printer and paper entries by address
 * and paper name, stops or cancels test prints when their order is deleted, and writes a binary
 * file carrying a date, time and serial-number line. It also asks the output-image builder to
 * render a test print. MakeTestPrintImageRequest loads the order, print settings, config and
 * printer list, then resolves an IP address. It calls GetPrintAndPaperInfo and
 * makeTestPrintInitialData, stores the print info, and hands everything to OutTestPrintImage.
 * SetTestPrintCVP chains makeTestPrintStringData, GetDateFormat, StringToByteArrayTestPrint and
 * SetBinaryFilePathTestPrint. The shared state is wholeData.ResultTestPrintImage, whose stored
 * printer address is later read back by the delete handler, and the m_OrderLog memory log.
 */
using Npgsql;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.ServiceProcess;
using System.Text;


namespace ZENROTIX.Controller.ManageOrder
{
    // Class WholeStateMachine(Class type Definition)
    public partial class WholeStateMachine
    {
        /// <summary>
        /// Searches the printer list in order for the first printer whose first IP entry equals
        /// prtIP, then searches that printer's papers for the first name equal to paperName. On a
        /// hit it returns true with both indexes. ext stays ".jpg" unless the printer's first image
        /// info has a first bitmap flag of 1, which gives ".bmp". In EZLab mode a printer is only
        /// considered when its kind value is 4; a matching address with another kind is skipped and
        /// the search moves on.
        /// </summary>
        private bool GetPrintAndPaperInfo(string prtIP, ZENROTIX.Controller.Common.XMLACC.ALLPRNXML apcmXmlStruct, string paperName, out int printInfoNo, out int paperInfoNo, out string ext)
        {
            // Preset so the out value is assigned even when no printer matches and the paper loop
            // never runs.
            paperInfoNo = 0;
            // Default extension for every path, including the failure return.
            ext = string.Copy(".jpg");

            if(ZENROTIX.Controller.Common.RunningMode.IsEZLabMode())
            {
                for (printInfoNo = 0; printInfoNo < apcmXmlStruct.m_VPrinters_Info.Count; printInfoNo++)
                {
                    // Only the first address of each printer is compared, so a printer reachable
                    // under a second address is not found by it.
                    if (prtIP == apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VIPAddress[0])
                    {
                        // In EZLab mode a printer with a matching address but a kind other than 4
                        // is passed over; a later printer with the same address can still match.
                        if (apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_FIF_Kind == 4)
                        {
                            for (paperInfoNo = 0; paperInfoNo < apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VPaper_Info.Count; paperInfoNo++)
                            {
                                if (apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VPaper_Info[paperInfoNo].m_FPaperName == paperName)
                                {
                                    // The && chain short-circuits, so the bitmap list is indexed
                                    // only after both lists are known to be non-empty.
                                    if ((apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VImage_Info.Count != 0)
                                        && (apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VImage_Info[0].m_VBitmap.Count != 0)
                                        && (apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VImage_Info[0].m_VBitmap[0] == 1))
                                    {
                                        ext = string.Copy(".bmp");
                                    }

                                    // Returns at the first matching paper name, so duplicate paper
                                    // names further down the list are never reached.
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Non-EZLab search: same address and paper matching as above, but with no check on
                // the printer kind.
                for (printInfoNo = 0; printInfoNo < apcmXmlStruct.m_VPrinters_Info.Count; printInfoNo++)
                {
                    if (prtIP == apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VIPAddress[0])
                    {
                        for (paperInfoNo = 0; paperInfoNo < apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VPaper_Info.Count; paperInfoNo++)
                        {
                            if (apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VPaper_Info[paperInfoNo].m_FPaperName == paperName)
                            {
                                // Same bitmap-flag rule as the EZLab branch; only the first image
                                // info's first flag decides the extension.
                                if ((apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VImage_Info.Count != 0)
                                    && (apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VImage_Info[0].m_VBitmap.Count != 0)
                                    && (apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VImage_Info[0].m_VBitmap[0] == 1))
                                {
                                    ext = string.Copy(".bmp");
                                }
                                // With remote PJP and its BmpToJpeg switch on, a ".bmp" choice is
                                // turned back into ".jpg". This override exists only in this
                                // branch, not in the EZLab one. MakeTestPrintImageRequest then
                                // renames a created ".bmp" image path to match.
                                if (ZENROTIX.Controller.Common.RemotePJP.IsRemotePJPMode() && ZENROTIX.Controller.Common.RemotePJP.BmpToJpeg && ".bmp" == ext)
                                {
                                    ext = ".jpg";
                                }
                                // Both indexes now point at the matched printer and paper and are
                                // used directly by the caller to index the printer list.
                                return true;
                            }
                        }
                    }
                }
            }
            // On a miss the printer index has run to the printer count, so the caller must not
            // index the list with it; both callers return false first.
            return false;
        }
		
		/// <summary>
        /// 【みためし注残】オーダー削除処理
        /// </summary>
        /// <param name="wholeData">オーダー状態</param>
        /// <param name="inEvent">発生EVENT</param>
        public void TESTPRINT_LOOP__EVENT__DELETE_TESTPRINT(ref tWholeData wholeData, object inEvent)
        {
            // Every failure inside, including a wrong event type in the cast below, is caught and
            // logged here and never rethrown to the state machine.
            try
            {
                // The event must be an order-ID message; any other type throws and ends in the
                // catch block with nothing aborted.
                ZENROTIX.Controller.ManageQueue.EventMessageOrderID eventMessageOrderID 
                          = (ZENROTIX.Controller.ManageQueue.EventMessageOrderID)inEvent;

                // テストプリント結果がnullの場合は、リターン
                if ((null == wholeData.ResultTestPrintImage) || (wholeData.ResultTestPrintImage.Count == 0))
                {
                    // Nothing was requested for test printing on this order state, so there is
                    // nothing to stop or cancel.
                    m_OrderLog.LogToMemory((uint)ZENROTIX.COMMON.LOG.LogLevel.e_INFO, "[TESTPRINT] TESTPRINT_LOOP__EVENT__DELETE_TESTPRINT() テストプリント情報がないため中断処理を行わない");
                    return;
                }

                // The order data is loaded only to decide whether the order is a PDF order.
                tOrderData orderData;
                if (ZENROTIX.Controller.ManageOrder.OrderDataAcc.LoadOrderData((string)eventMessageOrderID.Order_ID, out orderData) == false)
                {
                    // Without order data the PDF check cannot be made, so the handler stops before
                    // touching any job.
                    m_OrderLog.LogToMemory((uint)ZENROTIX.COMMON.LOG.LogLevel.e_INFO, "[TESTPRINT] TESTPRINT_LOOP__EVENT__DELETE_TESTPRINT() tOrderData 取得エラー");
                    return;
                }

                /* PDFの場合は終了 */
                if (0 < orderData.m_PrintChData3401.Count)
                {
                    // Only the first print-channel setting decides the PDF case; an empty list
                    // skips the check and processing continues.
                    if (ZENROTIX.Controller.Common.RunningMode.IsPDFOrder((ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings)orderData.m_PrintChData3401[0]))
                    {
                        m_OrderLog.LogToMemory((uint)ZENROTIX.COMMON.LOG.LogLevel.e_INFO, "[TESTPRINT] TESTPRINT_LOOP__EVENT__DELETE_TESTPRINT() PDF オーダーであるため中断処理を行わない");
                        return;
                    }
                }

                // Checked after the order load, so in EZSM or EZLab mode no abort or cancel
                // message is ever sent from here.
                if (ZENROTIX.Controller.Common.RunningMode.IsEZLabMode() || ZENROTIX.Controller.Common.RunningMode.IsEZSMMode())
                {
                    // The mode log records why nothing was stopped for this order.
                    m_OrderLog.LogToMemory((uint)ZENROTIX.COMMON.LOG.LogLevel.e_INFO, "[TESTPRINT] TESTPRINT_LOOP__EVENT__DELETE_TESTPRINT() EZSM Mode or EZLab Mode");
                    return;
                }

                // テストプリントリストのループ
                for(int pos = 0; pos < wholeData.ResultTestPrintImage.Count; pos++)
                {
                    // オーダー情報が一致する場合
                    if (wholeData.ResultTestPrintImage[pos].Order_ID == eventMessageOrderID.Order_ID)
                    {
                        // jobルール判定
                        if ((JobID_Lower <= wholeData.ResultTestPrintImage[pos].Job_ID) 
                                          && (wholeData.ResultTestPrintImage[pos].Job_ID <= JobID_Upper))
                        {
                            // 通常オーダー
                            m_OrderLog.LogToMemory((uint)ZENROTIX.COMMON.LOG.LogLevel.e_INFO, 
                                                   string.Format("[TESTPRINT][{0}] Order Delete  OrderID : " 
                                                                                             + "{1}, JobID : {2}, JudgeNo : {3}, IsPrintRequested : {4}", 
                                                                 eventMessageOrderID.Order_No_Disp,
                                                                 wholeData.ResultTestPrintImage[pos].Order_ID,
                                                                 wholeData.ResultTestPrintImage[pos].Job_ID,
                                                                 wholeData.ResultTestPrintImage[pos].Judge_No,
                                                                 wholeData.ResultTestPrintImage[pos].IsPrintReq));

                            /* 出力画像作成に中断要求 */
                            m_outImageCreate.Abort(eventMessageOrderID.Order_ID, eventMessageOrderID.Order_No_Disp);

                            /* プリンタ制御に出力中断要求 */
                            ZENROTIX.OutDeviceIf.OutDeviceIf.E_RET_ERR retAbortJob;
                            // Abort request for the printer side, filled from the test-print entry
                            // rather than from the event.
                            ZENROTIX.OutDeviceIf.OutDeviceIf.T_ABORT_JOB inJobAbort = new ZENROTIX.OutDeviceIf.OutDeviceIf.T_ABORT_JOB();

                            // The order and job identify which job on the printer side is aborted.
                            inJobAbort.Order_ID  = wholeData.ResultTestPrintImage[pos].Order_ID;
                            inJobAbort.Job_ID    = wholeData.ResultTestPrintImage[pos].Job_ID;
                            // This address was stored on the entry by MakeTestPrintImageRequest,
                            // so the abort goes to the printer the test print was actually sent
                            // to.
                            inJobAbort.ipAdress  = wholeData.ResultTestPrintImage[pos].TstPrnPrinterIpAdress;
                            // The display number travels with the request only for identification
                            // in logs.
                            inJobAbort.Order_No_Disp = eventMessageOrderID.Order_No_Disp;
                            // Called once for each matching entry in the normal job-ID range;
                            // image creation is also aborted once per such entry.
                            m_OD4P.AbortJob(inJobAbort, out retAbortJob);

                            // A failed abort is only logged; the loop keeps going with the
                            // remaining entries.
                            if (retAbortJob != ZENROTIX.OutDeviceIf.OutDeviceIf.E_RET_ERR.ERR_NORMAL)
                            {
                                // Logged at info level, so a failed abort does not raise an error
                                // state.
                                m_OrderLog.LogToMemory((uint)ZENROTIX.COMMON.LOG.LogLevel.e_INFO,
                                                         "[TESTPRINT] TESTPRINT_LOOP__EVENT__DELETE_TESTPRINT() AbortJob ERROR");
                            }
                        }
                        else
                        {
                            // テストプリントの印刷終了通知発行
                            m_OrderLog.LogToMemory((uint)ZENROTIX.COMMON.LOG.LogLevel.e_INFO,
                                                   string.Format("[TESTPRINT][{0}] 超特急オーダーのテストプリントのため、中断要求は行わない" 
                                                                                             + "  OrderID : " 
                                                                                             + "{1}, JobID : {2}, JudgeNo : {3}, IsPrintRequested : {4}", 
                                                                 eventMessageOrderID.Order_No_Disp,
                                                                 wholeData.ResultTestPrintImage[pos].Order_ID,
                                                                 wholeData.ResultTestPrintImage[pos].Job_ID,
                                                                 wholeData.ResultTestPrintImage[pos].Judge_No,
                                                                 wholeData.ResultTestPrintImage[pos].IsPrintReq));

                            // Outside the job-ID range the job is not aborted. Instead a
                            // completion report with cancel status is queued, so the state machine
                            // processes the job as finished through its normal event path.
                            ZENROTIX.Controller.ManageQueue.EventMessageCompleteJob tmpMsgCompJob 
                                              = new ZENROTIX.Controller.ManageQueue.EventMessageCompleteJob();

                            // Uses the same message ID a printer completion report would carry, so
                            // the cancel runs through the existing completion handling.
                            tmpMsgCompJob.MessageID = ZENROTIX.Controller.ManageQueue.EvtMsg.HPRNKIT_COMPLETE_REPORT;
                            // Order and job ID tell the completion handling which test print is
                            // finished.
                            tmpMsgCompJob.Order_ID = wholeData.ResultTestPrintImage[pos].Order_ID;
                            tmpMsgCompJob.Job_ID = wholeData.ResultTestPrintImage[pos].Job_ID;
                            // The cancel status separates this from a job that really finished
                            // printing.
                            tmpMsgCompJob.Status = (int)ZENROTIX.Controller.ManageQueue.OutResultState.IsCompleteJobCancel;  // 中断ステータス
                            // Carried only for logging and display, as with the abort request.
                            tmpMsgCompJob.Order_No_Disp = eventMessageOrderID.Order_No_Disp;

                            // Queued rather than handled inline, so the report is processed after
                            // this handler returns.
                            m_Queue.EnqueueEvent(tmpMsgCompJob);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The same three-part error log (name, message with type, stack trace) is used by
                // every catch block in this partial class.
                this.m_OrderLog.LogToMemory((uint)ZENROTIX.COMMON.LOG.LogLevel.e_ERR, "Exception : TESTPRINT_LOOP__EVENT__DELETE_TESTPRINT()");
                // Message and exception type together identify the failure.
                this.m_OrderLog.LogToMemory((uint)ZENROTIX.COMMON.LOG.LogLevel.e_ERR, e.Message + " : " + e.GetType().ToString());
                // The stack trace is written through the shared log helper.
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(this.m_OrderLog, e.StackTrace);
            }
        }

        /// <summary>
        /// テストプリントCVPバイナリファイル出力
        /// </summary>
        /// <param name="strPrintInfo">Print_Info構造体</param>
        /// <param name="strConfig">設定ファイル(Config.xml)構造体</param>
        /// <returns>true：成功、false：失敗</returns> 
        public bool SetTestPrintCVP(ref ZENROTIX.Controller.Common.XMLACC.Print_Info strPrintInfo, 
                                      ZENROTIX.Controller.Common.XMLACC.CONFIGXML strConfig)
        {
            // First byte of the file; set just before it is written.
            byte cmdCode = 0;
            string stCharaClterList;

            // Exceptions from frame lookup, string building or file writing all fall into the
            // catch and give false.
            try
            {
                // コマンド⽤フレーム情報
                ZENROTIX.Controller.Common.XMLACC.Frame_Info strFrameInfo = ZENROTIX.OutImageCreate.Collect.GetFrameInfo(strPrintInfo);

                // テストプリント枠印刷情報取得
                stCharaClterList = makeTestPrintStringData(strFrameInfo, strConfig);

                // Null means there was no test-print info in the frame or string building failed;
                // no file is written then.
                if (stCharaClterList != null)
                {
                    // Characters are encoded one by one in the loop below.
                    char[] charArray = stCharaClterList.ToCharArray();
                    // Shared buffer that StringToByteArrayTestPrint appends into by reference.
                    List<Byte> byteData = new List<byte>();

                    // 行先⾏コード
                    cmdCode = (byte)0x0F;

                    // バイナリファイルデータ
                    byteData.Add(cmdCode);

                    // Byte layout is 0x0F followed by each character's encoding in order. For
                    // example, a 3-character text gives 1 + 3 bytes when each character encodes to
                    // one byte.
                    for (int i = 0; i < stCharaClterList.Length; i++)
                    {
                        // ⽂字列をバイト列に変換
                        StringToByteArrayTestPrint(charArray[i].ToString(), ref byteData, strFrameInfo);
                    }

                    // The directory is joined to the file name by plain concatenation, so the
                    // configured value must already end with a separator.
                    string strDirectryPath = ZENROTIX.Controller.Common.CCommonCtrlConfig.contConfig.CVP.BinaryFileDirectory;

                    // TestPrint&シャッタオープン行先情報設定
                    if (SetBinaryFilePathTestPrint(strDirectryPath, byteData.ToArray(), ref strPrintInfo))
                    {
                        // Success is only reported once the file is written and its path is stored
                        // in the print info.
                        m_OrderLog.LogToMemory((uint)ZENROTIX.COMMON.LOG.LogLevel.e_INFO, "CVP TestPrint Binary File Create!!");
                        // The path is now held in the print info passed by ref.
                        return true;
                    }
                }

                // Reached when the text was null or the file could not be written or its path not
                // stored.
                return false;
            }
            catch (Exception e)
            {
                // Logs the failure; unlike GetDateFormat, this catch also calls FileOut on the
                // log.
                this.m_OrderLog.LogToMemory((uint)ZENROTIX.COMMON.LOG.LogLevel.e_ERR, "CVP TestPrint Exception : makeTestPrintCVP()");
                this.m_OrderLog.LogToMemory((uint)ZENROTIX.COMMON.LOG.LogLevel.e_ERR, e.Message + " : " + e.GetType().ToString());
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(this.m_OrderLog, e.StackTrace);
                // Called here and in makeTestPrintStringData, but not in the other catch blocks.
                this.m_OrderLog.FileOut();
                // Caller sees the same false as for a missing string.
                return false;
            }
        }

        /// <summary>
        /// CVPテストプリント文字列データ作成処理
        /// </summary>
        /// <param name="strFameInfo">Frame_Info構造体</param>
        /// <param name="strConfig">設定ファイル(Config.xml)構造体</param>
        /// <returns>変化データ(文字)</returns> 
        public string makeTestPrintStringData(ZENROTIX.Controller.Common.XMLACC.Frame_Info strFameInfo,
                                                ZENROTIX.Controller.Common.XMLACC.CONFIGXML strConfig)
        {
            // All parts are zero-padded strings joined into one fixed-layout line.
            string stCharData;
            string stYear;
            string stMonth;
            string stDay;
            string stDate;
            string stHour;
            string stMinute;
            string stTime;
            string stTestPrintNo;
            string stPrintNo;

            // A frame with no GUI info makes the [0] index throw, which is caught and returns
            // null.
            try
            {
                // Only the first GUI info and its first test-print entry are used.
                if (strFameInfo.m_VGui_Info[0].m_VTestPrintInfo.Count != 0)
                {
                    // Fixed marker that starts the line.
                    stCharData = "<--";                                                                                            // 開始位置
                    // "d4" pads to four digits; a value of 5 becomes "0005".
                    stYear = strFameInfo.m_VGui_Info[0].m_VTestPrintInfo[0].m_FYear.ToString("d4");                                // 年
                    // "d2" pads to two digits; 3 becomes "03".
                    stMonth = strFameInfo.m_VGui_Info[0].m_VTestPrintInfo[0].m_FMonth.ToString("d2");                              // 月
                    // Two digits, same as the month.
                    stDay = strFameInfo.m_VGui_Info[0].m_VTestPrintInfo[0].m_FDay.ToString("d2");                                  // 日
                    // The calendar style from the system settings chooses the field order; "/" is
                    // the separator.
                    stDate = GetDateFormat(stYear, stMonth, stDay, strConfig.m_FSystem_Settings.m_FCal_Dsp_Style, "/");            // 表示形式を付けた日付
                    // Hours and minutes are two digits each; hour 9 and minute 5 give "09:05".
                    stHour = strFameInfo.m_VGui_Info[0].m_VTestPrintInfo[0].m_FHour.ToString("d2");                                // 時
                    stMinute = strFameInfo.m_VGui_Info[0].m_VTestPrintInfo[0].m_FMinute.ToString("d2");                            // 分
                    stTime = stHour + ":" + stMinute;                                                                              // 印刷時刻
                    // Serial number padded to four digits; 12 becomes "0012" and shows as
                    // "<0012>".
                    stTestPrintNo = strFameInfo.m_VGui_Info[0].m_VTestPrintInfo[0].m_FTestPrintNo.ToString("d4");                  // テストプリント通し番号
                    stPrintNo = "<" + stTestPrintNo + ">";                                                                         // 印刷通し番号

                    // Layout is marker, two spaces, date, one space, time, then the bracketed
                    // serial with no space. With 09:05 and serial 12 it ends in " 09:05<0012>".
                    return stCharData + "  " + stDate + " " + stTime + stPrintNo;
                }
                // Missing test-print info is an error; the null return makes SetTestPrintCVP skip
                // the file.
                m_OrderLog.LogToMemory((uint)(ZENROTIX.COMMON.LOG.LogLevel.e_ERR), "CVP makeTestPrintStringData()  FameInfo.m_VGui_Info[0].m_VTestPrintInfo.Count == 0");
                return null;
            }
            catch (Exception e)
            {
                // The exception path also returns null, like the missing-info case.
                this.m_OrderLog.LogToMemory((uint)ZENROTIX.COMMON.LOG.LogLevel.e_ERR, "CVP TestPrint Exception : makeTestPrintStringData()");
                this.m_OrderLog.LogToMemory((uint)ZENROTIX.COMMON.LOG.LogLevel.e_ERR, e.Message + " : " + e.GetType().ToString());
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(this.m_OrderLog, e.StackTrace);
                // Calls FileOut on the log, as SetTestPrintCVP does.
                this.m_OrderLog.FileOut();
                // Caller cannot tell an exception from missing info; both give null.
                return null;
            }
        }

        /// <summary>
        /// CVP画面⽇付フォーマット変換処理
        /// </summary>
        /// <param name="stYear">年</param>
        /// <param name="stMonth">月</param>
        /// <param name="stDay">日</param>
        /// <param name="format">日付表示形式</param>
        /// <param name="dateFrm">日付区切り文字</param>
        /// <returns>日付</returns> 
        public string GetDateFormat(string stYear, string stMonth, string stDay, uint format, string dateFrm)
        {
            // The three fields are joined in an order chosen by the style value.
            try
            {
                // Style 0: year first, e.g. YYYY/MM/DD.
                if (format == 0U)
                {
                    // Year, month, day, each separated by dateFrm.
                    return (stYear + dateFrm + stMonth + dateFrm + stDay);
                }
                else if (format == 1U)
                {
                    // Style 1: month, day, year.
                    return (stMonth + dateFrm + stDay + dateFrm + stYear);
                }
                // Any other style value, not just 2, gives day, month, year.
                return (stDay + dateFrm + stMonth + dateFrm + stYear);
            }
            catch (Exception e)
            {
                this.m_OrderLog.LogToMemory((uint)ZENROTIX.COMMON.LOG.LogLevel.e_ERR, "CVP TestPrint Exception : GetDateFormat()");
                this.m_OrderLog.LogToMemory((uint)ZENROTIX.COMMON.LOG.LogLevel.e_ERR, e.Message + " : " + e.GetType().ToString());
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(this.m_OrderLog, e.StackTrace);
                // An empty date still lets the caller build the rest of the line.
                return string.Empty;
            }
        }

        /// <summary>
        /// CVP文字列をByte配列に変換
        /// </summary>
        /// <param name="stChageData">変化データ(文字)</param>
        /// <param name="byteData">バイナリデータ</param>
        /// <param name="frameInfo">Frame_info構造体</param>
        /// <returns>true：成功、false：失敗</returns> 
        public bool StringToByteArrayTestPrint(string stChageData, ref List<byte> byteData, ZENROTIX.Controller.Common.XMLACC.Frame_Info frameInfo)
        {
            // Only the character count of the input is used to size the copy below.
            int textCnt;
            byte[] changeByteArray;

            // An encoding or index failure is logged and turns into false.
            try
            {
                // 文字列をバイト列に変換
                textCnt = stChageData.Length;
                // Encodes with the class's SjisEnc encoder.
                changeByteArray = SjisEnc.GetBytes(stChageData);

                // 文字列データ
                for (int i = 0; i < textCnt; i++)
                {
                    // Appends into the caller's list, so bytes build up across calls in call
                    // order.
                    byteData.Add(changeByteArray[i]);
                }
            }
            catch (Exception e)
            {
                this.m_OrderLog.LogToMemory((uint)ZENROTIX.COMMON.LOG.LogLevel.e_ERR, "CVP Exception : StringToByteArrayTestPrint()");
                this.m_OrderLog.LogToMemory((uint)ZENROTIX.COMMON.LOG.LogLevel.e_ERR, e.Message + " : " + e.GetType().ToString());
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(this.m_OrderLog, e.StackTrace);
                // Bytes added before the failure stay in the caller's list.
                return false;
            }
            // The caller in SetTestPrintCVP ignores this result.
            return true;
        }

        /// <summary>
        /// テストプリント&シャッタオープン行先バイナリファイルパス生成
        /// </summary>
        /// <param name="directryPath">バイナリファイル格納ディレクトリパス</param>
        /// <param name="binaryData">CVP制御AP依存のプロトコルに変換したデータ</param>
        /// <param name="printInfo">Print_Info構造体</param>
        /// <returns>true：成功、false：失敗</returns>
        public bool SetBinaryFilePathTestPrint(string directryPath, byte[] binaryData, ref ZENROTIX.Controller.Common.XMLACC.Print_Info printInfo)
        {
            // Final file path, chosen from the timestamp name below.
            string tempFilePath;
            // A failure anywhere stores nothing further and returns false.
            try
            {
                // バイナリ情報(テストプリント)
                if (null != binaryData)
                {
                    // テストプリント印刷情報の格納場所にバイナリファイルのパスを格納
                    if (File.Exists(directryPath + MakeFilePathTestPrint()))
                    {
                        // Resulting form: directory + "_" + timestamp name.
                        tempFilePath = directryPath + "_" + MakeFilePathTestPrint();
                    }
                    else
                    {
                        // Normal case: directory + timestamp name.
                        tempFilePath = directryPath + MakeFilePathTestPrint();
                    }
                    // On a successful write, the path goes into string slot 0 of back-print entry
                    // 0. The entry and the slot are created when missing and overwritten when
                    // present.
                    if (MakeBainaryFile(tempFilePath, binaryData))
                    {
                        // Creates the first back-print entry when the list is empty.
                        if (printInfo.m_VBack_Print_Info.Count == 0)
                        {
                            // New entry; its string list gets the path below.
                            printInfo.m_VBack_Print_Info.Add(new ZENROTIX.Controller.Common.XMLACC.Back_Print_Info());
                        }
                        // Adds the slot when empty, otherwise overwrites it.
                        if (printInfo.m_VBack_Print_Info[0].m_VString.Count == 0)
                        {
                            // The slot holds the path to the written file.
                            printInfo.m_VBack_Print_Info[0].m_VString.Add(tempFilePath);
                        }
                        else
                        {
                            // An existing slot is overwritten in place.
                            printInfo.m_VBack_Print_Info[0].m_VString[0] = tempFilePath;
                        }
                    }
                    else
                    {
                        // A failed write leaves a null path in the same slot and returns before
                        // the shutter entry is added.
                        if (printInfo.m_VBack_Print_Info.Count == 0)
                        {
                            // Same entry creation as on success.
                            printInfo.m_VBack_Print_Info.Add(new ZENROTIX.Controller.Common.XMLACC.Back_Print_Info());
                        }
                        if (printInfo.m_VBack_Print_Info[0].m_VString.Count == 0)
                        {
                            // Null marks that no file exists.
                            printInfo.m_VBack_Print_Info[0].m_VString.Add(null);
                        }
                        else
                        {
                            // Overwrites any earlier path with null.
                            printInfo.m_VBack_Print_Info[0].m_VString[0] = null;
                        }
                        // Logged at info level, not error.
                        m_OrderLog.LogToMemory((uint)(ZENROTIX.COMMON.LOG.LogLevel.e_INFO), "CVP 1 行目バイナリファイルパス格納失敗");
                        // Returns before the shutter entry below is added.
                        return false;
                    }
                }
                else
                {
                    // With no data an entry is appended unconditionally and slot 0 of entry 0
                    // receives null.
                    printInfo.m_VBack_Print_Info.Add(new ZENROTIX.Controller.Common.XMLACC.Back_Print_Info());
                    // Null path: no file was written.
                    printInfo.m_VBack_Print_Info[0].m_VString.Add(null);
                }

                // シャッタオープン情報(使用しないためnullを格納)
                printInfo.m_VBack_Print_Info.Add(new ZENROTIX.Controller.Common.XMLACC.Back_Print_Info());
                // The shutter-open entry is index 1 and always gets a null path. It is reached on
                // a successful write and on null data, but not on a failed write.
                printInfo.m_VBack_Print_Info[1].m_VString.Add(null);

                // バイナリ情報がnullだった場合
                if (null == binaryData)
                {
                    // Null data still returns false after the entries are filled.
                    return false;
                }
                // File written, path stored, shutter slot set to null.
                return true;
            }
            catch (Exception e)
            {
                // Standard error logging; nothing written is undone.
                this.m_OrderLog.LogToMemory((uint)ZENROTIX.COMMON.LOG.LogLevel.e_ERR, "CVP Exception : SetBinaryFilePathTestPrint()");
                this.m_OrderLog.LogToMemory((uint)ZENROTIX.COMMON.LOG.LogLevel.e_ERR, e.Message + " : " + e.GetType().ToString());
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(this.m_OrderLog, e.StackTrace);
                // Entries added before the exception stay in the print info.
                return false;
            }
        }

        /// <summary>
        /// ファイル名作成（通常排出オーダ情報ファイルと同様）
        /// </summary>
        /// <returns>ファイル名</returns>
        private string MakeFilePathTestPrint()
        {
            try
            {
                // The name comes only from the current local time.
                DateTime dtNow = System.DateTime.Now;
                // The configured name is a DateTime format string; its format specifiers are
                // replaced by time parts and the rest is copied literally.
                string fileDateTime = dtNow.ToString(ZENROTIX.Controller.Common.CCommonCtrlConfig.contConfig.CVP.BinaryFileName);
                // Returned without extension handling; the configured format supplies the whole
                // name.
                return fileDateTime;
            }
            catch (Exception e)
            {
                this.m_OrderLog.LogToMemory((uint)ZENROTIX.COMMON.LOG.LogLevel.e_ERR, "CVP Exception : MakeFilePathTestPrint()");
                this.m_OrderLog.LogToMemory((uint)ZENROTIX.COMMON.LOG.LogLevel.e_ERR, e.Message + " : " + e.GetType().ToString());
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(this.m_OrderLog, e.StackTrace);
                // Null here makes the caller's concatenation yield the bare directory path.
                return null;
            }
        }

        /// <summary>
        /// バイナリファイルを作成する
        /// </summary>
        /// <param name="filePath">バイナリファイルのパス</param>
        /// <param name="fileData">バイナリファイルに格納するデータ</param>
        /// <returns>true：成功、false：失敗</returns>
        public bool MakeBainaryFile(string filePath, byte[] fileData)
        {
            try
            {
                // The array is boxed as an object for serialization.
                Object obj = fileData;
                // FileMode.Create replaces any existing file at this path.
                System.IO.FileStream fs = new System.IO.FileStream(filePath, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                // BinaryFormatter writes its serialization framing around the array, so the file
                // is not the raw byte sequence. A reader must deserialize it the same way.
                bf.Serialize(fs, obj);
                // The file is closed only on this success path.
                fs.Close();
                // Write succeeded.
                return true;
            }
            catch (Exception e)
            {
                this.m_OrderLog.LogToMemory((uint)ZENROTIX.COMMON.LOG.LogLevel.e_ERR, "CVP Exception : MakeBainaryFile()");
                this.m_OrderLog.LogToMemory((uint)ZENROTIX.COMMON.LOG.LogLevel.e_ERR, e.Message + " : " + e.GetType().ToString());
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(this.m_OrderLog, e.StackTrace);
                // Makes SetBinaryFilePathTestPrint store a null path.
                return false;
            }
        }

        /// <summary>
        /// テストプリントの出力画像作成要求
        /// </summary>
        /// <param name="strPrintInfo">Print_Info構造体</param>
        /// <param name="strOrderID">オーダーID</param>
        /// <param name="wholeData">オーダ状態</param>
        /// <param name="screenEvent">画面イベント</param>
        /// <param name="pieceID">ピースID</param>
        /// <param name="jobID">JobID</param>
        /// <returns>true：成功、false：失敗</returns>
        public bool MakeTestPrintImageRequest(ZENROTIX.Controller.Common.XMLACC.Print_Info strPrintInfo,
                                                       string strOrderID,
                                                       ref tWholeData wholeData,
                                                       ref List<object> screenEvent,
                                                       uint pieceID,
                                                       uint jobID)
        {
            // Any failure from loading through the image request returns false after logging.
            try
            {
                // Filled by reference from the order's stored settings below.
                ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings printCHSettings = new ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings();
                // Filled from the printer-info file read below.
                ZENROTIX.Controller.Common.XMLACC.ALLPRNXML stAllPrinterInfo;
                // Filled by the config lookup below.
                ZENROTIX.Controller.Common.XMLACC.CONFIGXML strConfig;

                // Loaded order data; its order ID and display number are used further down.
                tOrderData strOrderData;
                // The load result is not checked here.
                OrderDataAcc.LoadOrderData(strOrderID, out strOrderData);

                // Filled by the order-info lookup.
                ZENROTIX.Controller.Common.XMLACC.Order_Info orderinfo;
                // Reads the order info for this order.
                m_manageOrderData.selectOrder_InfoToStruct(strOrderID, out orderinfo);

                // Print-channel settings are used both to pick the printer and for paper fitting.
                m_manageOrderData.selectPrintCH_SettingsToStruct(strOrderID, ref printCHSettings);
                // Config for this order.
                m_manageOrderData.selectConfigXmlToStruct(strOrderID, out strConfig);
                // The full printer list is read from the file whose path the registry accessor
                // supplies.
                ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLFile2Struct(
                          ZENROTIX.Controller.Common.CRegAcc.getAllPrinterInfoPath(), out stAllPrinterInfo);

                // Indexes are later overwritten by GetPrintAndPaperInfo before use.
                int printerInfoNo = 0;
                // Paper index, also overwritten by the lookup.
                int paperInfoNo = 0;
                // Final address sent to the printer side.
                string ipAddress = null;
                // Address from the fallback lookup.
                string ipAddress01 = null;
                // Extension chosen by GetPrintAndPaperInfo.
                string ext = null;
                // Address chosen on the user interface, if any.
                string prtIP = null;
                // Stays 0 when no entry has the job ID, so entry 0 is used then.
                int selectIndex = 0;

                // The last matching entry wins. With job IDs [5, 7, 5] and jobID 5, selectIndex
                // becomes 2.
                for (int selctNo = 0; selctNo < wholeData.ResultTestPrintImage.Count; selctNo++)
                {
                    // Matches only on the job ID, not on the order ID.
                    if ((wholeData.ResultTestPrintImage[selctNo].Job_ID == jobID))
                    {
                        // Later matches overwrite earlier ones.
                        selectIndex = selctNo;
                    }
                }

                // ユーザーが各店舗で設定したIPアドレスを取得
                if (GetUserNameSetPrinter(printCHSettings, stAllPrinterInfo, ref wholeData, selectIndex) == true)
                {
                    // 出力プリンタ用 IPアドレスを取得する。（ユーザIF上で設定したプリンタ ）
                    prtIP = GetOutPrinterIP(wholeData, selectIndex, strPrintInfo);

                    // The address chosen on the user interface wins over the one derived from the
                    // print-channel settings.
                    if (prtIP != null)
                    {
                        // The printer the user set is used.
                        ipAddress = prtIP;
                    }
                    else
                    {
                        // Falls back to the settings-derived address and printer index.
                        if (GetIPAdrsAndPrnInfoNo(printCHSettings, stAllPrinterInfo, out ipAddress01, out printerInfoNo) == false)
                        {
                            // Without any printer address the request cannot go on.
                            m_OrderLog.LogToMemory((uint)(ZENROTIX.COMMON.LOG.LogLevel.e_ERR), "Exception : GetIPAdrsAndPrnInfoNo() _1 == false");
                            // No address could be resolved at all.
                            return false;
                        }
                        // Address from the fallback lookup.
                        ipAddress = ipAddress01;
                    }
                }
                else
                {
                    // Same fallback, used when the user-set printer lookup fails.
                    if (GetIPAdrsAndPrnInfoNo(printCHSettings, stAllPrinterInfo, out ipAddress01, out printerInfoNo) == false)
                    {
                        // Distinct suffix from the first fallback, to tell the two paths apart in
                        // the log.
                        m_OrderLog.LogToMemory((uint)(ZENROTIX.COMMON.LOG.LogLevel.e_ERR), "Exception : GetIPAdrsAndPrnInfoNo() _2 == false");
                        // Stops here before any state is changed.
                        return false;
                    }
                    // Address from the fallback lookup.
                    ipAddress = ipAddress01;
                }

                // IPアドレスがぬるの場合は下記処理を実施しない
                if (ipAddress == null)
                {
                    // Stops before any state is changed on the test-print entry.
                    m_OrderLog.LogToMemory((uint)(ZENROTIX.COMMON.LOG.LogLevel.e_ERR), "Exception : (ipAddress == null) || (ipAddress == String.Empty)");
                    // No further state has been changed at this point.
                    return false;
                }

                // Both branches look up the same address, because ipAddress equals prtIP whenever
                // prtIP is set. Only the log text differs.
                if (prtIP != null)
                {
                    // Only the first paper name of the print info is matched.
                    if (GetPrintAndPaperInfo(prtIP, stAllPrinterInfo, strPrintInfo.m_VPaperName[0], out printerInfoNo, out paperInfoNo, out ext) == false)
                    {
                        // Logged with the _1 suffix.
                        m_OrderLog.LogToMemory((uint)(ZENROTIX.COMMON.LOG.LogLevel.e_ERR), "Exception : GetPrintAndPaperInfo() _1 == false");
                        // No printer or paper match for the user-set address.
                        return false;
                    }
                }
                else
                {
                    // Same lookup with the fallback address.
                    if (GetPrintAndPaperInfo(ipAddress, stAllPrinterInfo, strPrintInfo.m_VPaperName[0], out printerInfoNo, out paperInfoNo, out ext) == false)
                    {
                        // Logged with the _2 suffix.
                        m_OrderLog.LogToMemory((uint)(ZENROTIX.COMMON.LOG.LogLevel.e_ERR), "Exception : GetPrintAndPaperInfo() _2 == false");
                        // No printer or paper match for the fallback address.
                        return false;
                    }
                }

                // Keeps the created image path in line with the extension forced to ".jpg" by
                // GetPrintAndPaperInfo.
                if ((ZENROTIX.Controller.Common.RemotePJP.IsRemotePJPMode() && ZENROTIX.Controller.Common.RemotePJP.BmpToJpeg))
                {
                    // Only a JPEG target triggers the rename.
                    if ((".jpg" == ext) || (".JPG" == ext))
                    {
                        // Lower-cased so ".BMP" is treated like ".bmp".
                        string src = System.IO.Path.GetExtension(strPrintInfo.m_VCreated_Image[0].m_FCreated_Image_Path).ToLower();

                        // Only a bitmap source is renamed.
                        if (".bmp" == src)
                        {
                            // Changes just the extension of the stored path; no file is touched
                            // here.
                            strPrintInfo.m_VCreated_Image[0].m_FCreated_Image_Path
                                = System.IO.Path.ChangeExtension(strPrintInfo.m_VCreated_Image[0].m_FCreated_Image_Path, ext);
                        }
                    }
                }

                // IPアドレスの取得
                wholeData.ResultTestPrintImage[selectIndex].TstPrnPrinterIpAdress = ipAddress;

                // 解像度
                int wResolution = 0;

                // 解像度の取得
                wResolution = stAllPrinterInfo.m_VPrinters_Info[printerInfoNo].m_VPaper_Info[paperInfoNo].m_VSetResolusion[0];

                // Filled from the stored piece. The resolution read just above is passed on and
                // divided by 10 in makeTestPrintInitialData; 3000 becomes 300.
                ZENROTIX.Controller.Common.XMLACC.Piece_Info hogepieceInfo = new ZENROTIX.Controller.Common.XMLACC.Piece_Info();
                // Receives the piece's file path, which is not used afterwards.
                string stFilePath;
                // The piece's input media list decides whether paper fitting is applied.
                m_manageOrderData.selectPiece_InfoToStruct(strOrderData.evtData.Order_ID, pieceID, out stFilePath, ref hogepieceInfo);

                // 初期データ作成
                makeTestPrintInitialData(ref strPrintInfo, wResolution, stAllPrinterInfo.m_VPrinters_Info[printerInfoNo].m_VPaper_Info[paperInfoNo], printCHSettings, hogepieceInfo);
                // UpdatePrint_Info(第2引数)には Order_No_Disp を指定する
                m_manageOrderData.UpdatePrint_Info(
                    wholeData.ResultTestPrintImage[selectIndex].Order_ID, strOrderData.dispData.Order_No_Disp,
                    wholeData.ResultTestPrintImage[selectIndex].Piece_ID, (int)wholeData.ResultTestPrintImage[selectIndex].Judge_No, 1, 1, strPrintInfo);

                // EZレイアウトソフト情報生成
                if (ZENROTIX.Controller.Common.RunningMode.IsEZSMMode())
                {
                    // Only in EZSM mode is the layout data for this test print built as well.
                    MainControl.ProcMakeOrderEZSM_Data_TestPrint(strOrderID, pieceID, printCHSettings, strPrintInfo);
                }

                // 出力⽤画像作成制御へ出力する情報の設定
                return OutTestPrintImage(strOrderID, jobID, 0,
                    printerInfoNo, paperInfoNo, strPrintInfo, stAllPrinterInfo, pieceID, strOrderData, wholeData, ref screenEvent);

            }
            catch (Exception e)
            {
                m_OrderLog.LogToMemory((uint)ZENROTIX.COMMON.LOG.LogLevel.e_ERR, "Exception : MakeTestPrintImageRequest()");
                m_OrderLog.LogToMemory((uint)ZENROTIX.COMMON.LOG.LogLevel.e_ERR, e.Message + " : " + e.GetType().ToString());
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(this.m_OrderLog, e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// m_OutImageCreate.OutImageCreateReq_Whole()により出力画像作成を指示する
        /// </summary>
        /// <param name="Order_ID">オーダID</param>
        /// <param name="Job_ID">JobID</param>
        /// <param name="Print_No">Print_No</param>
        /// <param name="printInfoNo">Print_Info配列位置</param>
        /// <param name="paperInfoNo">Paper_Info配列位置</param>
        /// <param name="printInfo">PrintInfo構造体</param>
        /// <param name="apInfo">AllPrinterInfo構造体</param>
        /// <param name="Piece_ID">Piece_ID(セットで固定)</param>
        /// <param name="orderData">オーダデータ</param>
        /// <param name="wholeData">注文状態</param>
        /// <param name="screenEvent">操作画面通知イベント</param>
        /// <returns>true：成功、false：失敗</returns>
        private bool OutTestPrintImage(string        Order_ID,
            uint          Job_ID,
            int           Print_No,
            int           printInfoNo,
            int           paperInfoNo,
            ZENROTIX.Controller.Common.XMLACC.Print_Info printInfo,
            ZENROTIX.Controller.Common.XMLACC.ALLPRNXML  apInfo,
            uint          Piece_ID,
            tOrderData    orderData,
            tWholeData    wholeData,
            ref List<object> screenEvent)
        {
            // Any failure outside the inner frame try returns false after logging.
            try
            {
                // Request buffer for the image builder.
                ZENROTIX.OutImageCreate.T_CREATEIMAGE_INFO concreateBuf = new ZENROTIX.OutImageCreate.T_CREATEIMAGE_INFO();
                // Result code set by OutImageCreateReq_Whole.
                ZENROTIX.OutImageCreate.E_RET_ERR concreateRet;
                // Filled by reference below.
                ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings printCH = new ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings();
                // Order info for the printer profile.
                ZENROTIX.Controller.Common.XMLACC.Order_Info odrInfo;
                // Config for the request.
                ZENROTIX.Controller.Common.XMLACC.CONFIGXML cfgInfo;
                // Null when the piece has no DPOF info; checked below.
                ZENROTIX.Controller.Common.XMLACC.DPOF_Info dpOfInfo;
                // Null when the piece has no film info; checked below.
                ZENROTIX.Controller.Common.XMLACC.APSFilm_Mag_Info apsFilmMagInfo;
                // Piece data copied into the request.
                ZENROTIX.Controller.Common.XMLACC.Piece_Info pieceInfo = new ZENROTIX.Controller.Common.XMLACC.Piece_Info();
                // Receives the piece's file path, which is not used here.
                string stFilePath;

                // オーダ情報・ＤＰＯＦ情報・ＡＰＳフィルムマグ情報・PrintCH情報 を取得
                m_manageOrderData.selectOrder_InfoToStruct(Order_ID, out odrInfo);
                // DPOF info for this piece.
                m_manageOrderData.selectDpofInfo(Order_ID, Piece_ID, out dpOfInfo);
                // Film magazine info for this piece.
                m_manageOrderData.selectAPSFilmMagInfo(Order_ID, Piece_ID, out apsFilmMagInfo);
                // Print-channel settings copied into the request.
                m_manageOrderData.selectPrintCH_SettingsToStruct(Order_ID, ref printCH);
                // The stored piece is the base; its film, DPOF and frame lists are replaced below.
                m_manageOrderData.selectPiece_InfoToStruct(Order_ID, Piece_ID, out stFilePath, ref pieceInfo);
                // APSFilm_Mag_Info 情報、DPOF情報を pieceInfo に反映
                pieceInfo.m_VAPSFilm_Mag_Info.Clear();
                // Missing infos leave the lists empty rather than holding a null.
                if (apsFilmMagInfo != null)
                {
                    // Exactly one film entry when present.
                    pieceInfo.m_VAPSFilm_Mag_Info.Add(apsFilmMagInfo);
                }
                // Cleared so only the freshly loaded DPOF info remains.
                pieceInfo.m_VDPOF_Info.Clear();
                // Same null rule as the film info.
                if (dpOfInfo != null)
                {
                    // Exactly one DPOF entry when present.
                    pieceInfo.m_VDPOF_Info.Add(dpOfInfo);
                }

                // A frame lookup failure is only logged, and the request continues with an empty
                // frame list.
                try
                {
                    // ファイルの拡張子に合わせて申込画像を切り替える
                    pieceInfo.m_VFrame_Info = new List<ZENROTIX.Controller.Common.XMLACC.Frame_Info>();
                    // With template info the frame comes from the nested created image; otherwise
                    // from the created image itself.
                    if (printInfo.m_VCreated_Image[0].m_VTemplete_Info.Count > 0)
                    {
                        // Template case: the first frame of the first nested image.
                        pieceInfo.m_VFrame_Info.Add(printInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0]);
                    }
                    else
                    {
                        // Non-template case: the first frame of the created image.
                        pieceInfo.m_VFrame_Info.Add(printInfo.m_VCreated_Image[0].m_VFrame_Info[0]);
                    }
                }
                catch (Exception e)
                {
                    // Logged with the _1 suffix; processing continues.
                    this.m_OrderLog.LogToMemory((uint)ZENROTIX.COMMON.LOG.LogLevel.e_ERR, "OutTestPrintImage() _ 1");
                    // Message and type of the frame failure.
                    this.m_OrderLog.LogToMemory((uint)ZENROTIX.COMMON.LOG.LogLevel.e_ERR, e.Message + " : " + e.GetType().ToString());
                    // Stack trace of the frame failure.
                    ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(this.m_OrderLog, e.StackTrace);
                }


                // Config情報 取得
                m_manageOrderData.selectConfigXmlToStruct(Order_ID, out cfgInfo);

                // Order and job ID identify the request for the image builder.
                concreateBuf.Order_ID = Order_ID;
                // Job ID the image is built for.
                concreateBuf.Job_ID = Job_ID;
                // Every per-print field is an array with one slot, because a test print is a
                // single print.
                concreateBuf.structPrintInf = new object[1];
                // One printer-list slot.
                concreateBuf.structAllPrnInf = new object[1];
                // One printer-index slot.
                concreateBuf.dec_PrinterInf = new int[1];      // 印刷・用紙 情報格納位置
                // One paper-index slot.
                concreateBuf.dec_PaperInf = new int[1];        // 用紙 情報格納位置
                // One print-number slot.
                concreateBuf.Print_No = new int[1];
                // One piece slot.
                concreateBuf.pieceInfo = new ZENROTIX.Controller.Common.XMLACC.Piece_Info[1];

                // All slot-0 values describe the same single print.
                concreateBuf.structPrintInf[0] = printInfo;
                // Printer list for the index below.
                concreateBuf.structAllPrnInf[0] = apInfo;
                // Printer index from GetPrintAndPaperInfo.
                concreateBuf.dec_PrinterInf[0] = printInfoNo;
                // Paper index from GetPrintAndPaperInfo.
                concreateBuf.dec_PaperInf[0] = paperInfoNo;
                // Caller passes 0.
                concreateBuf.Print_No[0] = Print_No;
                // Config is a single value, not an array.
                concreateBuf.structConfig = cfgInfo;
                // Piece with the film, DPOF and frame lists set above.
                concreateBuf.pieceInfo[0] = pieceInfo;
                // Print-channel settings for the request.
                concreateBuf.printCH = printCH;

                // プリンタプロファイル情報
                if (0 < odrInfo.m_VPRINTERPROFILEINFOXML.Count)
                {
                    // Uses only the first printer profile of the order.
                    concreateBuf.printerProfileData = odrInfo.m_VPRINTERPROFILEINFOXML[0];
                }
                else
                {
                    // An empty profile is sent when the order has none.
                    concreateBuf.printerProfileData = new ZENROTIX.Controller.Common.XMLACC.PRINTERPROFILEINFOXML();
                }

                // ロゴファイルパス
                concreateBuf.stLogoFilePath = orderData.orderData.logoFilePath;

                // Logs the image path the request will use.
                m_OrderLog.LogToMemory((uint)ZENROTIX.COMMON.LOG.LogLevel.e_INFO, string.Format(
                    "[TESTPRINT] OutTestPrintImage() CreateImagePath : [{0}]", printInfo.m_VCreated_Image[0].m_FCreated_Image_Path));

                // 出力画像作成制御へ出力画像作成中であることを通知
                List<string> outImageOrderId;
                // Filled together with the order list by MakePrintOutImageList.
                List<bool> isFrameInfoList;
                // The lists are built from the current order states and go with the request.
                MainControl.MakePrintOutImageList(wholeData, out outImageOrderId, out isFrameInfoList);

                // The image builder's result becomes this method's result; the log below is
                // written either way.
                bool ret = OutImageCreateReq_Whole(concreateBuf, out concreateRet, true, outImageOrderId,isFrameInfoList, ref wholeData, ref orderData, ref screenEvent);

                // 経緯ログ
                m_OrderLog.LogToMemory((uint)(ZENROTIX.COMMON.LOG.LogLevel.e_WARN),
                    "出力画像作成開始 : オーダー = " + orderData.orderData.Order_No_Disp + " : JobID = " + Job_ID.ToString() + " : PrintNo = " + Print_No.ToString());

                // Result of OutImageCreateReq_Whole.
                return ret;

            }
            catch (Exception e)
            {
                // Logged with the _2 suffix.
                this.m_OrderLog.LogToMemory((uint)ZENROTIX.COMMON.LOG.LogLevel.e_ERR, "OutTestPrintImage() _ 2");
                // Only the message is logged here, without the type.
                this.m_OrderLog.LogToMemory((uint)ZENROTIX.COMMON.LOG.LogLevel.e_ERR, e.Message);
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(this.m_OrderLog, e.StackTrace);
                // Caller sees false.
                return false;
            }
        }

        /// <summary>
        /// テストプリントの初期状態データ作成
        /// </summary>
        /// <param name="strPrintInfo">PrintInfo構造体</param>
        /// <param name="resolution">解像度情報</param>
        /// <param name="paperInfo">Paper_Info構造</param>
        /// <param name="printCHSettings">PrintCH_Settings構造体</param>
        /// <param name="pieceInfo">Piece_Info構造体</param>
        /// <returns>true：成功、false：失敗</returns>
        public bool makeTestPrintInitialData(ref ZENROTIX.Controller.Common.XMLACC.Print_Info strPrintInfo,
                                             int resolution,
                                             ZENROTIX.Controller.Common.XMLACC.Paper_Info paperInfo,
                                             ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings printCHSettings,
                                             ZENROTIX.Controller.Common.XMLACC.Piece_Info pieceInfo)
        {
            // 作成した画像情報を追加
            if (0 == strPrintInfo.m_VCreated_Image.Count)
            {
                // Guarantees created image 0 exists for the frame and path handling that follows.
                strPrintInfo.m_VCreated_Image.Add(new ZENROTIX.Controller.Common.XMLACC.Created_Image());
            }
            // An empty nested image list is given a new list.
            if (0 == strPrintInfo.m_VCreated_Image[0].m_VCreated_Image.Count)
            {
                // New list for the nested created images.
                strPrintInfo.m_VCreated_Image[0].m_VCreated_Image = new System.Collections.Generic.List<ZENROTIX.Controller.Common.XMLACC.Created_Image>();
            }
            // Same handling for the template list.
            if (0 == strPrintInfo.m_VCreated_Image[0].m_VTemplete_Info.Count)
            {
                // New list for the template info.
                strPrintInfo.m_VCreated_Image[0].m_VTemplete_Info = new System.Collections.Generic.List<ZENROTIX.Controller.Common.XMLACC.Templete_Info>();
            }


            // 初期値設定
            strPrintInfo.m_VSizeRate.Add(1000);
            // Size rate 1000 is appended, not set, so each call adds one more entry; print repeat
            // is 1.
            strPrintInfo.m_FPrintRept = 1;

            // 初期値
            strPrintInfo.m_FPaper_Fitting = 0;

            // オフセットの初期値
            strPrintInfo.m_FOffset_Position_X = 0;
            // Offsets start at zero.
            strPrintInfo.m_FOffset_Position_Y = 0;

            // ホワイトバランスオフ
            strPrintInfo.m_VWbHaba.Add(0);

            // 余白色情報(背景色)は白
            strPrintInfo.m_VSpace_Color_R.Add(255);
            // White background: red, green and blue are all 255.
            strPrintInfo.m_VSpace_Color_G.Add(255);
            // Blue channel, completing the white background.
            strPrintInfo.m_VSpace_Color_B.Add(255);

            // 文字解像度
            strPrintInfo.m_FOutput_Resolution = (uint)resolution / 10;

            // ペーパーフィッティング機能⽤の情報付加
            if ((pieceInfo.m_VInput_Media_Type.Count > 0))
            {
                // Paper fitting is only applied when the first input media type has no film
                // attributes; otherwise fitting stays 0.
                if ((pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count == 0))

                {
                    // ペーパーフィッティング情報からprintInfoにサイズ情報を付加
                    strPrintInfo.m_FPaper_Fitting = printCHSettings.m_FPrint_Setting.m_FPaperFitting;  // ペーパーフィットの設定を取得

                    // Output size from the fitting call.
                    ZENROTIX.OutImageCreate.VarietyFit.CSize cSize = new ZENROTIX.OutImageCreate.VarietyFit.CSize();
                    // Stays 0 unless fitting succeeds.
                    int nPaperSizeY = 0;

                    // On success the fitted height cy becomes the paper height; on failure the
                    // height is left as it was.
                    if (ZENROTIX.OutImageCreate.VarietyFit.ExecVarietyFitIF(strPrintInfo, paperInfo, out cSize, 0))
                    {
                        // Fitted height from the result.
                        nPaperSizeY = cSize.cy;
                        // Height written back to the print info.
                        strPrintInfo.m_FPaper_Size_H = (uint)nPaperSizeY;
                    }
                }
            }
            // Always returns true; the caller does not check it.
            return true;
        }
    }
}
