/*
 * Supports the print flow of one order: it converts extensions and strings, builds CVP index text
 * and bytes, pauses and restarts print jobs, checks image-output and print progress, and issues
 * print and end-job requests. Device calls go to one of three interfaces chosen by RunningMode:
 * EZLab, EZSM, or the default one. The checks share state held in tOrderData. printOutImageTbl
 * entries and printTbl jobs carry end marks that move from NONE to COMPLETION or PROCESSING, and
 * each job's EndJobCommand flag ensures its end-job request is sent once. ProcPrintReq assigns
 * print order numbers and sends finished images to print, while the check methods judge completion
 * from item states and these marks. Several helpers catch exceptions, log them to
 * CCommonLog.outimagelog, and return null, false or nothing instead of throwing.
 */
using ZENROTIX.OutDeviceIf;
using ZENROTIX.OutImageCreate;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.WIN32API;
using System.IO;
using System.Net.NetworkInformation;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.DB.manageOrder;

namespace ZENROTIX.Controller.ManageOrder
{
    #region OrderStateMachine クラス

    public partial class OrderStateMachine
    {

        /// <summary>
        /// 拡張子の変換を行う
        /// </summary>
        /// <param name="orgExtension">変換前のファイル拡張子</param>
        /// <returns>string:変換した拡張子（変換に失敗した場合はnull）</returns>
        public string ChangeExtension(string orgExtension)
        {
            // The input must equal one of four configured values exactly (the comparison is
            // case-sensitive). The input itself is passed to Path.ChangeExtension as the path, so
            // the result is the input with its extension part replaced by the configured short
            // form. Any other input returns null, so callers must treat null as "no mapping".
            string changedExtension = null;
            if (orgExtension == CCommonCtrlConfig.contConfig.CVP.sJPEG)
            {
                changedExtension = Path.ChangeExtension(orgExtension, CCommonCtrlConfig.contConfig.CVP.sJPG);
            }
            else if (orgExtension == CCommonCtrlConfig.contConfig.CVP.lJPEG)
            {
                changedExtension = Path.ChangeExtension(orgExtension, CCommonCtrlConfig.contConfig.CVP.sJPG);
            }
            else if (orgExtension == CCommonCtrlConfig.contConfig.CVP.sTIFF)
            {
                // sJPEG and lJPEG both map to sJPG above; sTIFF and lTIFF both map to sTIF here.
                changedExtension = Path.ChangeExtension(orgExtension, CCommonCtrlConfig.contConfig.CVP.sTIF);
            }
            else if (orgExtension == CCommonCtrlConfig.contConfig.CVP.lTIFF)
            {
                changedExtension = Path.ChangeExtension(orgExtension, CCommonCtrlConfig.contConfig.CVP.sTIF);
            }
            else
            {
                return null;
            }
            return changedExtension;
        }

        /// <summary>
        /// ファイル名から、全角文字を取り除く
        /// </summary>
        /// <param name="orgFileName">変換前ファイル名</param>
        /// <returns>全角文字を除いたファイル名</returns>
        public string WithoutDoubleByteCharacter(string orgFileName)
        {
            // Each char is measured on its own with SjisEnc and kept only if it encodes to exactly
            // one byte. Chars that need two or more bytes, or none, are dropped. The kept
            // characters stay in their original order.
            try
            {
                char[] chars = orgFileName.ToCharArray();
                int length = orgFileName.Length;
                string newFileName = null;

                for (int i = 0; i < length; i++)
                {
                    string chkString = chars[i].ToString();
                    int byteCount = SjisEnc.GetByteCount(chkString);

                    if (byteCount == 1)
                    {
                        // The assign and append branches give the same result even when the first
                        // character is dropped, because appending to a null string yields just the
                        // appended text.
                        if (i != 0)
                        {
                            newFileName += chkString;
                        }
                        else
                        {
                            newFileName = chkString;
                        }
                    }
                }
                // Null means no character was kept. That covers empty input as well as names made
                // only of multi-byte characters, so the result must be checked before being used
                // as a file name.
                if (newFileName != null)
                {
                    return newFileName;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                // A null orgFileName fails at ToCharArray and ends up here. Null therefore comes
                // back both for null input and for input where nothing was kept.
                CCommonLog.outimagelog.LogToMemory(0, "WithoutDoubleByteCharacter() : " + e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                return null;
            }
        }
        /// <summary>
        /// パスから特定のマークのあるところを探す
        /// </summary>
        /// <param name="chkStr"></param>
        /// <param name="SpMark"></param>
        /// <returns>有無判定</returns>
        private bool IsExistSpMark(string chkStr, string SpMark)
        {
            // This is a case-insensitive substring test: both strings are upper-cased with the
            // current culture and then searched with IndexOf. An empty chkStr returns false before
            // the search, even when SpMark is also empty. A non-empty chkStr with an empty SpMark
            // returns true, because IndexOf finds an empty string at position 0.
            try
            {
                if (chkStr == string.Empty)
                {
                    return false;
                }
                string str = chkStr.ToUpper();
                string mark = SpMark.ToUpper();

                if (str.IndexOf(mark) >= 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                // A null chkStr or SpMark throws at ToUpper and is reported as false here, so
                // false does not distinguish "not found" from bad input.
                CCommonLog.outimagelog.LogToMemory(0, "IsExistSpMark() : " + e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                return false;
            }

        }

        /// <summary>
        /// Appends the UTF-8 bytes of str to the end of bt without clearing it, so repeated calls
        /// concatenate. For example, "A" adds one byte and "é" adds two. It returns false after
        /// logging if encoding or adding fails, such as for a null str.
        /// </summary>
        public bool StringToByteList(string str, ref List<byte> bt)
        {
            try
            {
                byte[] byteArray = new byte[Encoding.GetEncoding("utf-8").GetByteCount(str)];
                // The array from GetBytes replaces the one allocated above; its length equals the
                // counted byte size.
                byteArray = Encoding.GetEncoding("utf-8").GetBytes(str);

                for (int i = 0; i < byteArray.Length; i++)
                {
                    bt.Add(byteArray[i]);
                }

                return true;
            }
            catch (Exception e)
            {
                CCommonLog.outimagelog.LogToMemory(0, "StringToByteList() : " + e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                return false;
            }
        }
        /// <summary>
        /// CVP用のインデックス情報を取得
        /// </summary>
        /// <param name="printInfo"></param>
        /// <param name="orderData"></param>
        private void GetIndexCVP(ref Print_Info printInfo, tOrderData orderData)
        {
            // Builds the CVP index text and starts a byte list with one control byte of value 15.
            // StringToByteArray converts the text into that same list, and the finished bytes go
            // to SetBinaryFilePath with the configured CVP binary directory, which receives
            // printInfo by ref. frame_Info reaches StringToByteArray as a newly constructed
            // Frame_Info.
            try
            {
                string str = SetIndexCVPData(orderData);

                Frame_Info frame_Info = new Frame_Info();
                Collect.GetFrameInfo(printInfo);

                byte cTelegram = 15;      // 1byte目電文終端記号
                List<byte> lstbyte = new List<byte>();
                // The control byte is added before the text bytes, so it stays at index 0 of the
                // data handed on.
                lstbyte.Add(cTelegram);

                StringToByteArray(str, ref lstbyte, frame_Info);    //lstbyteにstrをByte配列にして格納

                //全てのデータを格納したList配列をbyte配列に変換する
                byte[] byteArray = lstbyte.ToArray();

                SetBinaryFilePath(CCommonCtrlConfig.contConfig.CVP.BinaryFileDirectory, byteArray, null, ref printInfo);

            }
            catch (Exception e)
            {
                // Failures are logged and swallowed. The method returns nothing, so the caller
                // cannot tell whether SetBinaryFilePath was reached.
                CCommonLog.outimagelog.LogToMemory(0, "GetIndexCVP() : " + e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
            }
        }
        /// <summary>
        /// CVP用のAIFに書き込むインデックス情報を作る
        /// </summary>
        /// <param name="orderData">オーダー情報</param>
        public string SetIndexCVPData(tOrderData orderData)
        {
            // The result has three space-separated fields. First is the displayed order number.
            // Second is the receipt text up to its first space, with every '/' turned into '.';
            // for receipt text "A/B/C hh:mm" this field is "A.B.C". Third is the print channel
            // number padded to at least three digits by "d3", so 7 becomes "007" and 1234 stays
            // "1234". Exceptions are logged and return null.
            try
            {
                string strRecept = orderData.dispData.receipt.ToString();  // 預り時間
                //受付時間から不要な情報を削除する
                string[] strarr = strRecept.Split(' ');
                // If the receipt text has no space, Split returns the whole text as element 0, and
                // the full text is used.
                string strTime = strarr[0].Replace('/', '.');
                PrintCH_Settings printCH_Settings = new PrintCH_Settings();
                // The settings struct is filled through ref by a lookup keyed on the order's
                // Order_ID, and the channel number is read from it.
                m_ManageOrderData.selectPrintCH_SettingsToStruct(orderData.evtData.Order_ID, ref printCH_Settings);
                string strCVPPrintData = orderData.dispData.Order_No_Disp + " " + strTime + " " + printCH_Settings.m_FPrintChNo.ToString("d3");

                return strCVPPrintData;
            }
            catch (Exception e)
            {
                CCommonLog.outimagelog.LogToMemory(0, "SetIndexCVPData() : " + e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);

                return null;
            }
        }

        #region プリンタ関連処理

        /// <summary>
        /// 印刷を再開する
        /// </summary>
        /// <param name="orderData">オーダー情報</param>
        private void RestartPrintListItem(ref tOrderData orderData)
        {
            // Sends a restart for every job in printTbl whose printEndMark is not COMPLETION. The
            // device interface is chosen by RunningMode: EZLab uses RestartJob, while EZSM and the
            // default mode use Restart. Each call gets the job ID and two zero arguments.
            bool isStart = false;
            if (orderData.printTbl.Count > 0)
            {
                for (int countJobID = 0; countJobID < orderData.printTbl.Count; countJobID++)
                {
                    if (orderData.printTbl[countJobID].printEndMark != eEndMark.COMPLETION) //印刷完了したジョブは再開しない
                    {
                        if (RunningMode.IsEZLabMode())
                        {
                            // Magic Number を使用しているが、削除ではなく再開しか無い為、Constの利用を一先ず停止中
                            m_OD4EZLab.RestartJob(orderData.printTbl[countJobID].Job_ID, 0, 0);// 印刷の再開
                        }
                        else if (RunningMode.IsEZSMMode())
                        {
                            // Magic Number を使用しているが、削除ではなく再開しか無い為、Constの利用を一先ず停止中
                            m_OD4EZSM.Restart(orderData.printTbl[countJobID].Job_ID, 0, 0);// 印刷の再開
                        }
                        else
                        {
                            // Magic Number を使用しているが、削除ではなく再開しか無い為、Constの利用を一先ず停止中
                            m_OD4P.Restart(orderData.printTbl[countJobID].Job_ID, 0, 0);// 印刷の再開
                            // isStart is set only in the default branch, so in EZLab and EZSM
                            // modes it stays false.
                            isStart = true;
                        }

                    }

                }
            }

            //印刷分が無くて、Indexのみも再開する
            if (orderData.LabelIndexItems.Count > 0 && !isStart)
            {
                // This block is reached when label index items exist and the default branch
                // restarted nothing. That happens either when every job is COMPLETION or when the
                // mode is EZLab or EZSM. In each such case the last job in printTbl is restarted
                // through m_OD4P, whatever the mode. For example, with jobs [COMPLETION,
                // COMPLETION] in the default mode, the second job is restarted here.
                if (orderData.printTbl.Count > 0)
                {
                    // Magic Number を使用しているが、削除ではなく再開しか無い為、Constの利用を一先ず停止中
                    m_OD4P.Restart(orderData.printTbl[orderData.printTbl.Count - 1].Job_ID, 0, 0);// 印刷の再
                }
            }
        }


        /// <summary>
        /// 印刷を一時停止する
        /// </summary>
        /// <param name="orderData">オーダー情報</param>
        private bool PausePrintListItem(ref tOrderData orderData)
        {
            // Returns false when there are no jobs. Otherwise each job is paused through the
            // mode's interface, and each branch combines the results differently. EZLab ignores
            // the pause result and reports true. EZSM keeps only the last job's result. The
            // default mode returns false if any job failed. For example, two pauses that fail and
            // then succeed give true in EZSM mode but false in the default mode.
            bool ret = true;
            if (orderData.printTbl.Count > 0)
            {
                for (int countJobID = 0; countJobID < orderData.printTbl.Count; countJobID++)
                {
                    if (RunningMode.IsEZLabMode())
                    {
                        // The EZLab pause is addressed by order ID and displayed order number as
                        // well as job ID, and its return value is not read.
                        m_OD4EZLab.PauseJob(orderData.evtData.Order_ID, orderData.orderData.Order_No_Disp, orderData.printTbl[countJobID].Job_ID);
                        ret = true;
                    }
                    else if (RunningMode.IsEZSMMode())
                    {
                        ret = m_OD4EZSM.PauseJob(orderData.printTbl[countJobID].Job_ID);
                    }
                    else
                    {
                        if (!m_OD4P.PauseJob(orderData.printTbl[countJobID].Job_ID))
                        {
                            ret = false;
                        }
                    }

                }
            }
            else //ランダム設定でRETURNしてしまっていた。
            {
                ret = false;
            }
            return ret;
        }
        #endregion

        #region State Transition Chack Methods
        /// <summary>
        /// 印刷状態をチェックする
        /// </summary>
        /// <param name="orderData">オーダー情報</param>
        private eReturnValue eRV_CheckPrinting(tOrderData orderData)
        {
            // Returns FAILURE at once unless image output for the whole order is marked COMPLETION
            // and both printTbl and printOutImageTbl have entries.
            eReturnValue ret = eReturnValue.NONE;
            if (orderData.printOutImageTblEndMark != eEndMark.COMPLETION)
            {
                return eReturnValue.FAILURE;
            }
            if (orderData.printTbl.Count <= 0)
            {
                return eReturnValue.FAILURE;
            }
            if (orderData.printOutImageTbl.Count <= 0)
            {
                return eReturnValue.FAILURE;
            }

            int i;
            // Each image entry still marked NONE that has items is first marked COMPLETION. It is
            // set back to PROCESSING if any item is below OUTPUT_COMPLETE. Only NONE entries are
            // examined, so an entry set to PROCESSING is not re-evaluated by this loop on later
            // calls, and entries with no items stay NONE. The marks are written through the table,
            // so they persist after the call.
            for (i = 0; i < orderData.printOutImageTbl.Count; i++)
            {
                if (orderData.printOutImageTbl[i].printOutImageEndMark == eEndMark.NONE &&
                    orderData.printOutImageTbl[i].item.Count > 0)
                {
                    orderData.printOutImageTbl[i].printOutImageEndMark = eEndMark.COMPLETION;
                    int j;
                    for (j = 0; j < orderData.printOutImageTbl[i].item.Count; j++)
                    {
                        if (orderData.printOutImageTbl[i].item[j].state < ePrintOutImageItemState.OUTPUT_COMPLETE)
                        {
                            orderData.printOutImageTbl[i].printOutImageEndMark = eEndMark.PROCESSING;
                            ret = eReturnValue.FAILURE;
                            break;
                        }
                    }
                }
            }

            // blCompletion is never reset to true, so only printTbl[0] can produce SUCCESS. If all
            // its items are at least PRINT_COMPLETION_OK, or it has none, the result is SUCCESS
            // and the loop stops; this overrides any FAILURE from the image check. Otherwise the
            // result is FAILURE, and later jobs cannot change it. With jobs [complete, printing]
            // the method returns SUCCESS; with [printing, complete] it returns FAILURE.
            bool blCompletion = true;
            for (i = 0; i < orderData.printTbl.Count; i++)
            {
                for (int j = 0; j < orderData.printTbl[i].item.Count; j++)
                {
                    if (orderData.printTbl[i].item[j].state < ePrintItemState.PRINT_COMPLETION_OK)
                    {
                        blCompletion = false;
                        ret = eReturnValue.FAILURE;
                        break;
                    }
                }
                if (blCompletion)
                {
                    ret = eReturnValue.SUCCESS;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// ジョブ終了要求をチェックする
        /// </summary>
        /// <param name="orderData">オーダー情報</param>
        private eReturnValue eRV_RequestEndJob(ref tOrderData orderData)
        {
            // Uses the same entry checks and image-entry marking as eRV_CheckPrinting, but here a
            // finished print job also triggers an end-job request to the device.
            eReturnValue ret = eReturnValue.NONE;
            if (orderData.printOutImageTblEndMark != eEndMark.COMPLETION)
            {
                return eReturnValue.FAILURE;
            }
            if (orderData.printTbl.Count <= 0)
            {
                return eReturnValue.FAILURE;
            }
            if (orderData.printOutImageTbl.Count <= 0)
            {
                return eReturnValue.FAILURE;
            }

            int i;
            for (i = 0; i < orderData.printOutImageTbl.Count; i++)
            {
                if (orderData.printOutImageTbl[i].printOutImageEndMark == eEndMark.NONE &&
                    orderData.printOutImageTbl[i].item.Count > 0)
                {
                    orderData.printOutImageTbl[i].printOutImageEndMark = eEndMark.COMPLETION;
                    for (int j = 0; j < orderData.printOutImageTbl[i].item.Count; j++)
                    {
                        // 画像作成完了か確認し完了していなければ処理を止める
                        if (orderData.printOutImageTbl[i].item[j].state < ePrintOutImageItemState.OUTPUT_COMPLETE)
                        {
                            orderData.printOutImageTbl[i].printOutImageEndMark = eEndMark.PROCESSING;
                            ret = eReturnValue.FAILURE;
                            break;
                        }
                    }
                }
            }

            // 印刷処理が終了したか確認
            bool blCompletion = true;
            // blCompletion is shared across jobs and never reset. Jobs are handled in order while
            // each one is fully at PRINT_COMPLETION_OK; a job with no items counts as complete.
            // From the first incomplete job onward, the result is FAILURE and no further end-job
            // requests are sent in this call.
            for (i = 0; i < orderData.printTbl.Count; i++)
            {
                for (int j = 0; j < orderData.printTbl[i].item.Count; j++)
                {
                    if (orderData.printTbl[i].item[j].state < ePrintItemState.PRINT_COMPLETION_OK)
                    {
                        blCompletion = false;
                        ret = eReturnValue.FAILURE;
                        break;
                    }
                }
                if (blCompletion)
                {
                    m_OrderLog.LogToMemory(3, "[" + orderData.orderData.Order_No_Disp + "]印刷完了(EndOutJob準備)");

                    // An image entry qualifies only if it has the same Job_ID, is marked
                    // COMPLETION, and has no more items than the print job. A non-qualifying match
                    // is logged and the next matching entry is tried. break leaves only this
                    // foreach, so the outer loop moves on to the next job.
                    foreach (tOrderDataPrintOutImage orderImg in orderData.printOutImageTbl)
                    {
                        if (orderData.printTbl[i].Job_ID == orderImg.Job_ID)
                        {
                            if (orderImg.printOutImageEndMark == eEndMark.COMPLETION &&
                                orderData.printTbl[i].item.Count >= orderImg.item.Count)
                            {
                                // Once the request has been sent, later calls report SUCCESS for
                                // this job without sending it again.
                                if (orderData.printTbl[i].EndJobCommand == true)
                                {
                                    ret = eReturnValue.SUCCESS;
                                    m_OrderLog.LogToMemory(3, "[" + orderData.orderData.Order_No_Disp + "]印刷完了(EndOutJob準備) - 発行済");
                                    break;
                                }
                                else
                                {
                                    // The request carries the image entry's Job_ID, the order ID
                                    // from dispData, and the displayed order number.
                                    ZENROTIX.OutDeviceIf.OutDeviceIf.T_END_JOB endJob = new OutDeviceIf.OutDeviceIf.T_END_JOB();
                                    endJob.Job_ID = orderImg.Job_ID;
                                    endJob.Order_ID = orderData.dispData.Order_ID;
                                    endJob.Order_No_Disp = orderData.orderData.Order_No_Disp;
                                    if (RunningMode.IsEZLabMode())
                                    {
                                        OD4EZLab_EndOutJob(endJob);
                                    }
                                    else
                                    {
                                        if (RunningMode.IsEZSMMode())
                                        {
                                            OD4EZSM_EndOutJob(endJob);
                                        }
                                        else
                                        {
                                            OD4P_EndOutJob(endJob);
                                        }

                                        // ラベル指標プリンターが別プリンターである場合には、ラベル指標プリンター用のEndJobを送る
                                        if (orderData.PricePrint.Count > 0 && orderData.PricePrint[0].IPAddress != null)
                                        {
                                            // When the order has price-print entries and the first
                                            // one names a printer address different from this
                                            // job's, a second end-job request is sent for that
                                            // entry's JobID through EZSM or the default interface.
                                            // This step sits inside the non-EZLab branch, so EZLab
                                            // mode never sends it. This second request does not
                                            // set Order_No_Disp.
                                            if (orderData.printTbl[i].ipAddress != orderData.PricePrint[0].IPAddress)
                                            {
                                                ZENROTIX.OutDeviceIf.OutDeviceIf.T_END_JOB endJobIndex = new OutDeviceIf.OutDeviceIf.T_END_JOB();
                                                endJobIndex.Job_ID = orderData.PricePrint[0].JobID;
                                                endJobIndex.Order_ID = orderData.dispData.Order_ID;
                                                if (RunningMode.IsEZSMMode())
                                                {
                                                    OD4EZSM_EndOutJob(endJobIndex);
                                                }
                                                else
                                                {
                                                    OD4P_EndOutJob(endJobIndex);
                                                }
                                            }
                                        }
                                    }

                                    m_OrderLog.LogToMemory(3, "[" + orderData.orderData.Order_No_Disp + "]JOB終了要求を発行 JobID = " + orderImg.Job_ID);
                                    // The flag is set after sending, so a repeat call takes the
                                    // already-issued path above.
                                    orderData.printTbl[i].EndJobCommand = true;
                                    ret = eReturnValue.SUCCESS;
                                    break;
                                }
                            }
                            else
                            {
                                m_OrderLog.LogToMemory(3, "[" + orderData.orderData.Order_No_Disp + "]印刷完了(EndOutJob準備) - 失敗(画像作成中), orderImg.printOutImageEndMark==[" + orderImg.printOutImageEndMark + "],orderData.printTbl[i].item.Count==[" + orderData.printTbl[i].item.Count + "],orderImg.item.Count==[" + orderImg.item.Count + "].");
                            }
                        }
                    }
                }
            }

            // If every job was complete but no matching image entry qualified, the result is
            // whatever the image loop left: NONE or FAILURE.
            return ret;
        }

        /// <summary>
        /// Reports whether printing for the order has finished, and never sends an end-job request.
        /// The early exits set printTblEndMark to PROCESSING and return it. After that the result
        /// starts as COMPLETION, and each check below can only lower it to PROCESSING, so
        /// COMPLETION comes back only when every check passes.
        /// </summary>
        private eEndMark chckPrntTblEndMrkPrntng(tOrderData orderData)
        {
            eEndMark ret = eEndMark.COMPLETION;
            if (orderData.printOutImageTblEndMark != eEndMark.COMPLETION)
            {
                orderData.printTblEndMark = eEndMark.PROCESSING;
                return orderData.printTblEndMark;
            }
            if (orderData.printTbl.Count <= 0)
            {
                orderData.printTblEndMark = eEndMark.PROCESSING;
                return orderData.printTblEndMark;
            }
            if (orderData.printOutImageTbl.Count <= 0)
            {
                orderData.printTblEndMark = eEndMark.PROCESSING;
                return orderData.printTblEndMark;
            }

            int i;
            for (i = 0; i < orderData.printOutImageTbl.Count; i++)
            {
                if (orderData.printOutImageTbl[i].printOutImageEndMark == eEndMark.NONE &&
                    orderData.printOutImageTbl[i].item.Count > 0)
                {
                    orderData.printOutImageTbl[i].printOutImageEndMark = eEndMark.COMPLETION;
                    for (int j = 0; j < orderData.printOutImageTbl[i].item.Count; j++)
                    {
                        if (orderData.printOutImageTbl[i].item[j].state < ePrintOutImageItemState.OUTPUT_COMPLETE)
                        {
                            orderData.printOutImageTbl[i].printOutImageEndMark = eEndMark.PROCESSING;
                            ret = eEndMark.PROCESSING;
                            break;
                        }
                    }
                }
            }

            // Jobs whose end-job request was already sent are skipped here. Any other job with an
            // item below PRINT_COMPLETION_OK keeps the order at PROCESSING.
            for (i = 0; i < orderData.printTbl.Count; i++)
            {
                if (orderData.printTbl[i].EndJobCommand == false)
                {
                    for (int j = 0; j < orderData.printTbl[i].item.Count; j++)
                    {
                        // 画像作成出来てない分のステータスを作れてない
                        if (orderData.printTbl[i].item[j].state < ePrintItemState.PRINT_COMPLETION_OK)
                        {
                            ret = eEndMark.PROCESSING;
                            break;
                        }
                    }
                }
            }

            //---印刷が完了しているかをチェック(印刷完了ジョブを含む)---//
            for (i = 0; i < orderData.printTbl.Count; i++)
            {
                // Only jobs still marked NONE are evaluated and marked. A job already marked
                // PROCESSING or COMPLETION by an earlier call is skipped here and does not change
                // the result.
                if (orderData.printTbl[i].printEndMark == eEndMark.NONE)
                {
                    if (orderData.printTbl[i].item.Count > 0)
                    {
                        orderData.printTbl[i].printEndMark = eEndMark.COMPLETION;
                        for (int j = 0; j < orderData.printTbl[i].item.Count; j++)
                        {
                            // An item at or below PRINTING means the job is still printing. The
                            // job is marked PROCESSING and, no longer being NONE, is not
                            // re-evaluated by this loop afterwards.
                            if (orderData.printTbl[i].item[j].state <= ePrintItemState.PRINTING)
                            {
                                orderData.printTbl[i].printEndMark = eEndMark.PROCESSING;
                                ret = eEndMark.PROCESSING;
                                break;
                            }
                        }
                        if (orderData.printTbl[i].printEndMark == eEndMark.COMPLETION)
                        {
                            foreach (tOrderDataPrintOutImage orderImg in orderData.printOutImageTbl)
                            {
                                if (orderData.printTbl[i].Job_ID == orderImg.Job_ID)
                                {
                                    // A job whose items all passed is still held at PROCESSING
                                    // when its matching image entry is not COMPLETION or holds
                                    // more items than the job does.
                                    if (orderImg.printOutImageEndMark != eEndMark.COMPLETION ||
                        orderData.printTbl[i].item.Count < orderImg.item.Count)
                                    {
                                        ret = eEndMark.PROCESSING;
                                        orderData.printTbl[i].printEndMark = eEndMark.PROCESSING;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        //印刷データが無い場合の動作。
                        //プリンタ固定設定がある場合は、ラベル指標が印刷済みかをチェックする
                        if (orderData.orderData.OutPrintSw != eOnOff.OFF
                            || orderData.orderData.OutIndexSw != eOnOff.OFF
                            || i != 0)
                        {
                            // An item-less job holds the order at PROCESSING only when both of
                            // these are true: its address differs from
                            // strLabelIndexPrinterIpAdress, and it is not the first job with both
                            // OutPrintSw and OutIndexSw OFF. Its printEndMark stays NONE, so it is
                            // checked again on every call.
                            if (orderData.strLabelIndexPrinterIpAdress != orderData.printTbl[i].ipAddress)
                            {
                                ret = eEndMark.PROCESSING;
                            }
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// 印刷終了マークをチェックする
        /// </summary>
        /// <param name="orderData">オーダー情報</param>
        private eEndMark chekcPrintEndMark(tOrderData orderData)
        {
            // Works like chckPrntTblEndMrkPrntng, with two differences. It also sends the end-job
            // request for each job whose items are all at PRINT_COMPLETION_OK and whose matching
            // image entry is complete. Its last loop also computes the result differently.
            eEndMark ret = eEndMark.COMPLETION;
            if (orderData.printOutImageTblEndMark != eEndMark.COMPLETION)
            {
                orderData.printTblEndMark = eEndMark.PROCESSING;
                return orderData.printTblEndMark;
            }
            if (orderData.printTbl.Count <= 0)
            {
                orderData.printTblEndMark = eEndMark.PROCESSING;
                return orderData.printTblEndMark;
            }
            if (orderData.printOutImageTbl.Count <= 0)
            {
                orderData.printTblEndMark = eEndMark.PROCESSING;
                return orderData.printTblEndMark;
            }

            int i;
            for (i = 0; i < orderData.printOutImageTbl.Count; i++)
            {
                if (orderData.printOutImageTbl[i].printOutImageEndMark == eEndMark.NONE &&
                    orderData.printOutImageTbl[i].item.Count > 0)
                {
                    orderData.printOutImageTbl[i].printOutImageEndMark = eEndMark.COMPLETION;
                    for (int j = 0; j < orderData.printOutImageTbl[i].item.Count; j++)
                    {
                        if (orderData.printOutImageTbl[i].item[j].state < ePrintOutImageItemState.OUTPUT_COMPLETE)
                        {
                            orderData.printOutImageTbl[i].printOutImageEndMark = eEndMark.PROCESSING;
                            ret = eEndMark.PROCESSING;
                            break;
                        }
                    }
                }
            }

            // blCompletion is never reset, so end-job requests go out in job order only until the
            // first job that is still printing; jobs after it wait for a later call. Jobs with
            // EndJobCommand already set are skipped and do not affect blCompletion.
            bool blCompletion = true;
            for (i = 0; i < orderData.printTbl.Count; i++)
            {
                if (orderData.printTbl[i].EndJobCommand == false)
                {
                    for (int j = 0; j < orderData.printTbl[i].item.Count; j++)
                    {
                        if (orderData.printTbl[i].item[j].state < ePrintItemState.PRINT_COMPLETION_OK)
                        {
                            blCompletion = false;
                            ret = eEndMark.PROCESSING;
                            break;
                        }
                    }
                    if (blCompletion)
                    {
                        foreach (tOrderDataPrintOutImage orderImg in orderData.printOutImageTbl)
                        {
                            if (orderData.printTbl[i].Job_ID == orderImg.Job_ID)
                            {
                                if (orderImg.printOutImageEndMark == eEndMark.COMPLETION &&
                                    orderData.printTbl[i].item.Count >= orderImg.item.Count)
                                {
                                    // This request carries no Order_No_Disp. Sending it sets
                                    // EndJobCommand, so it is not sent twice, and forces
                                    // PROCESSING for this call.
                                    OutDeviceIf.OutDeviceIf.T_END_JOB endJob = new OutDeviceIf.OutDeviceIf.T_END_JOB();
                                    endJob.Job_ID = orderImg.Job_ID;
                                    endJob.Order_ID = orderData.dispData.Order_ID;
                                    if (RunningMode.IsEZLabMode())
                                    {
                                        OD4EZLab_EndOutJob(endJob);
                                    }
                                    else if (RunningMode.IsEZSMMode())
                                    {
                                        OD4EZSM_EndOutJob(endJob);
                                    }
                                    else
                                    {
                                        OD4P_EndOutJob(endJob);
                                    }
                                    orderData.printTbl[i].EndJobCommand = true;
                                    ret = eEndMark.PROCESSING;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            //---印刷完了要求を発行してない分のチェック---//
            for (i = 0; i < orderData.printTbl.Count; i++)
            {
                if (orderData.printTbl[i].printEndMark == eEndMark.NONE)
                {
                    if (orderData.printTbl[i].item.Count > 0)
                    {
                        orderData.printTbl[i].printEndMark = eEndMark.COMPLETION;
                        for (int j = 0; j < orderData.printTbl[i].item.Count; j++)
                        {
                            if (orderData.printTbl[i].item[j].state <= ePrintItemState.PRINTING)
                            {
                                orderData.printTbl[i].printEndMark = eEndMark.PROCESSING;
                                ret = eEndMark.PROCESSING;
                                break;
                            }
                        }
                        if (orderData.printTbl[i].printEndMark == eEndMark.COMPLETION)
                        {
                            foreach (tOrderDataPrintOutImage orderImg in orderData.printOutImageTbl)
                            {
                                if (orderData.printTbl[i].Job_ID == orderImg.Job_ID)
                                {
                                    if (orderImg.printOutImageEndMark != eEndMark.COMPLETION ||
                                        orderData.printTbl[i].item.Count < orderImg.item.Count)
                                    {
                                        ret = eEndMark.PROCESSING;
                                        orderData.printTbl[i].printEndMark = eEndMark.PROCESSING;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // An item-less job stays NONE, so here it produces PROCESSING on every
                        // call until items appear.
                        ret = eEndMark.PROCESSING;
                    }
                }
                else if (orderData.printTbl[i].printEndMark == eEndMark.COMPLETION)
                {
                    // ret is overwritten in job order, so the last job that writes it decides the
                    // result. For example, if job 0 is newly found still printing and job 1 was
                    // marked COMPLETION on an earlier call, the method returns COMPLETION. A job
                    // marked COMPLETION during this call reaches this branch only on the next
                    // call.
                    ret = eEndMark.COMPLETION;
                }
            }

            return ret;
        }
        #endregion


        /// <summary>
        /// オーダーの印刷要求処理を行う
        /// </summary>
        /// <param name="orderData">オーダー情報</param>
        private void ProcPrintReq(ref tOrderData orderData, tWholeData wholeData)
        {
            // Works in two passes. First it gives every image item whose PrintOrderNo is still -2
            // a print order number, or -1 when the item will not be printed. Then, for each image
            // entry with a printer address, it makes sure a print job exists and sends print
            // requests for items whose image output is finished. orderData is replaced by each
            // helper's return value, so later steps see their changes. An exception is logged, the
            // log is written out, and the remaining entries are left for a later call.
            try
            {
                //印刷順 初期化
                for (int imgCount = 0; imgCount < orderData.printOutImageTbl.Count; imgCount++)
                {
                    for (int itemCount = 0; itemCount < orderData.printOutImageTbl[imgCount].item.Count; itemCount++)
                    {
                        // -2 marks an item with no order yet; once an item holds another value,
                        // this loop does not touch it again.
                        if (orderData.printOutImageTbl[imgCount].item[itemCount].PrintOrderNo == -2)
                        {
                            Print_Info printInfo = new Print_Info();
                            // The print settings for this order, job and Print_No decide whether
                            // the item is printed at all: a repeat count above zero means it is.
                            m_ManageOrderData.selectPrintInfoOutImage(orderData.evtData.Order_ID, orderData.printOutImageTbl[imgCount].Job_ID, orderData.printOutImageTbl[imgCount].item[itemCount].Print_No, ref printInfo);
                            //印刷有り
                            if (printInfo.m_FPrintRept > 0)
                            {
                                //通常プリントの時
                                if (orderData.orderData.IsFAD == false)
                                {
                                    //ItemStateの中にあるPrintOrderNoから一番大きい値を探して
                                    //PrintOrderNoに＋１してやる
                                    int maxPrintOrderNo = -1;
                                    // The maximum starts at -1 and includes the -2 and -1 markers,
                                    // so the first item numbered in an entry gets 0. Each assigned
                                    // number feeds the next search, so items get 0, 1, 2 in table
                                    // order. With existing numbers 0 and 1, the next -2 item gets
                                    // 2.
                                    for (int getCount = 0; getCount < orderData.printOutImageTbl[imgCount].item.Count; getCount++)
                                    {
                                        if (orderData.printOutImageTbl[imgCount].item[getCount].PrintOrderNo > maxPrintOrderNo)
                                        {
                                            maxPrintOrderNo = orderData.printOutImageTbl[imgCount].item[getCount].PrintOrderNo;
                                        }
                                    }
                                    orderData.printOutImageTbl[imgCount].item[itemCount].PrintOrderNo = maxPrintOrderNo + 1;
                                }
                                //FADの時は隠されている値から設定する
                                else
                                {
                                    // 通常コマ
                                    if (20000 > orderData.printOutImageTbl[imgCount].item[itemCount].Print_No)
                                    {
                                        // Print_No values below 20000 are looked up by FrameNo.
                                        // Values of 20000 and above are looked up by Print_No
                                        // minus 20000, so 20003 gives position 3.
                                        orderData.printOutImageTbl[imgCount].item[itemCount].PrintOrderNo = GetPrintOrderNoFAD(orderData, orderData.printOutImageTbl[imgCount].item[itemCount].FrameNo, orderData.printOutImageTbl[imgCount].item[itemCount].Piece_ID, ePrintStyle.NORMAL_PRINT);
                                    }
                                    // インデックスコマ
                                    else
                                    {
                                        orderData.printOutImageTbl[imgCount].item[itemCount].PrintOrderNo = GetPrintOrderNoFAD(orderData, orderData.printOutImageTbl[imgCount].item[itemCount].Print_No - 20000, orderData.printOutImageTbl[imgCount].item[itemCount].Piece_ID, ePrintStyle.INDEX_PRINT);
                                    }

                                }
                            }
                            //印刷無しはスルーするために-１
                            else
                            {
                                orderData.printOutImageTbl[imgCount].item[itemCount].PrintOrderNo = -1;
                            }
                        }
                    }
                }

                if (orderData.printOutImageTbl.Count > 0)
                {
                    for (int countOIT = 0; countOIT < orderData.printOutImageTbl.Count; countOIT++)
                    {
                        // An entry with an empty address is only logged. Only entries that have an
                        // address go on to job registration and output.
                        if (orderData.printOutImageTbl[countOIT].ipAddress != string.Empty)
                        {
                            uint printJobID = orderData.printOutImageTbl[countOIT].Job_ID;
                            #region 未登録型プリント(IP)
                            // blJobList stays true only when no printTbl job has this entry's
                            // Job_ID. ProcPrintReq_Sub1 is then called for an entry with items,
                            // and its result replaces orderData.
                            bool blJobList = true;
                            if (orderData.printTbl.Count > 0)
                            {
                                for (int chkCount2 = 0; chkCount2 < orderData.printTbl.Count; chkCount2++)
                                {
                                    if (orderData.printTbl[chkCount2].Job_ID == printJobID)
                                    {
                                        blJobList = false;
                                        break;
                                    }
                                }
                            }

                            if (blJobList &&
                                orderData.printOutImageTbl[countOIT].item.Count > 0)
                            {
                                orderData = this.ProcPrintReq_Sub1(orderData, countOIT, printJobID, wholeData);
                            }
                            #endregion

                            if (orderData.printOutImageTbl[countOIT].item.Count > 0)
                            {
                                for (int chkCount = 0; chkCount < orderData.printOutImageTbl[countOIT].item.Count; chkCount++)
                                {
                                    // Only items whose state is exactly OUTPUT_IMAGE_IS_COMPLETION
                                    // are sent; items in other states are left for a later call.
                                    // MicroRotateOutReq is used only in EZLab mode for items
                                    // flagged IsMicroRotate, and every other case calls
                                    // ProcPrintReq_Sub2 with false.
                                    if (orderData.printOutImageTbl[countOIT].item[chkCount].state == ePrintOutImageItemState.OUTPUT_IMAGE_IS_COMPLETION)
                                    {
                                        if (RunningMode.IsEZLabMode())
                                        {
                                            if (orderData.printOutImageTbl[countOIT].item[chkCount].IsMicroRotate == true)
                                            {
                                                orderData = MicroRotateOutReq(orderData, countOIT, printJobID, chkCount);
                                            }
                                            else
                                            {
                                                orderData = this.ProcPrintReq_Sub2(orderData, countOIT, chkCount, printJobID, false);
                                            }
                                        }
                                        else
                                        {
                                            orderData = this.ProcPrintReq_Sub2(orderData, countOIT, chkCount, printJobID, false);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            CCommonLog.outimagelog.LogToMemory(0, string.Format("[{0}]ProcPrintReq() : ipAddress==string.Empty", orderData.dispData.Order_No_Disp));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // orderData is passed by ref, so it keeps every change made before the exception.
                CCommonLog.outimagelog.LogToMemory(0, string.Format("[{0}]  Exception : ProcPrintReq()", orderData.dispData.Order_No_Disp));
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                CCommonLog.outimagelog.FileOut();
            }
        }


        /// <summary>
        /// Chooses the ProcPrintReq_Sub2 calls for one image item from EzLabOutMediaSW,
        /// EzLabOutPrintSW and OutIndexSw. Each call made with true is followed by removing the
        /// front EzLabMediaOutPath entry, so each such call uses up one entry in list order. A
        /// combination matching no branch gets no call and comes back unchanged; for example, media
        /// 0 and print 0 with OutIndexSw OFF.
        /// </summary>
        public tOrderData MicroRotateOutReq(tOrderData orderData, int i, uint JobID, int j)
        {
            // With media on, print off and no index, the item gets one true call and uses up one
            // path.
            if (orderData.orderData.EzLabOutMediaSW == 1 && orderData.orderData.EzLabOutPrintSW == 0 && orderData.orderData.OutIndexSw == eOnOff.OFF)
            {
                orderData = this.ProcPrintReq_Sub2(orderData, i, j, JobID, true);
                orderData.orderData.EzLabMediaOutPath.RemoveAt(0);
            }
            else if (orderData.orderData.EzLabOutPrintSW == 1)
            {
                // With the print switch on, the false call always goes out, and a true call
                // follows only while paths remain.
                orderData = this.ProcPrintReq_Sub2(orderData, i, j, JobID, false);
                if (orderData.orderData.EzLabMediaOutPath.Count > 0)
                {
                    orderData = this.ProcPrintReq_Sub2(orderData, i, j, JobID, true);
                    orderData.orderData.EzLabMediaOutPath.RemoveAt(0);
                }
            }
            //メデイアのみ
            else if (orderData.orderData.EzLabOutPrintSW == 0 && orderData.orderData.OutIndexSw == eOnOff.ON)
            {
                //NHF_EX3対応 インデックス印刷無しでプリント有りの場合はロケーション指定が無いので吸い上げない
                if (orderData.printOutImageTbl[i].item[j].Print_No >= 20000)
                {
                    // Print_No 20000 or above gets the false call and uses up no path, so the
                    // paths stay available for lower numbers.
                    orderData = this.ProcPrintReq_Sub2(orderData, i, j, JobID, false);
                }
                else if (orderData.orderData.EzLabMediaOutPath.Count > 0)
                {
                    orderData = this.ProcPrintReq_Sub2(orderData, i, j, JobID, true);
                    orderData.orderData.EzLabMediaOutPath.RemoveAt(0);
                }
                else
                {
                    // With no paths left, an item below 20000 falls back to the false call.
                    orderData = this.ProcPrintReq_Sub2(orderData, i, j, JobID, false);
                }
            }

            return orderData;
        }

    }
    #endregion
}
