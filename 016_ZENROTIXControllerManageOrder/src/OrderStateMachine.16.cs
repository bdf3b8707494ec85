/*
 * Part of the order state machine that handles image-disk capacity, judge-mode switching,
 * print-completion bookkeeping and events for reserve orders. chekcHDFreeSpace adds each incoming
 * frame's image size to the order's stored size and compares the shared total in
 * CDiskManagement.m_TotalFileSize with the configured limit. When the limit is exceeded, it asks
 * DevelopedOrderDelete_Order to free space before it shows an operator warning.
 * SetChangeJudgeModeFlag uses CheckEnableChangeJudgeMode and then hands the chosen mode to
 * UpdateJudgeInfo. GetValidPrintTbl, GetPrintCompleteValidJobID, UpDatePricePrintNumOrder and
 * PrintComplete read and update the order's print and price-sheet tables and end marks, and
 * PrintComplete picks the result passed to OrderCompleteMoveResultProc. stateMachine_RESERVE turns
 * reserve-order events into events for the one-pass processor, the main queue and the screenEvent
 * list, working on the tOrderData passed by ref.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.DB.manageOrder;
using ZENROTIX.Controller.Common;
using System.Windows.Forms;
using ZENROTIX.Controller.Common.XMLACC;
using Npgsql;

namespace ZENROTIX.Controller.ManageOrder
{
    public partial class OrderStateMachine
    {
        #region HD_Management

        /// <summary>
        /// Returns true once IsOverImgSize accepts the current total, and also when the pass limit
        /// runs out. Returns false only when an earlier capacity warning is still flagged in
        /// commonGlobal.ErrAttnHDCheckSemaphoreDispFlg. The frame's size is written to the database
        /// before any check, so a caller that gets false already has that size recorded for the
        /// order.
        /// </summary>
        private bool chekcHDFreeSpace(tWholeData wholeData, OprationScreenValue opeScrnVal, ref tOrderData orderData, EventMessageNhfPlusFrameInfo messageInfo, ref List<object> screenEvent)
        {
            // The configured capacity is in gigabytes: a setting of 10 gives 10 * 1024^3 =
            // 10,737,418,240 bytes. The 1024L literals make the product a long, so large settings
            // do not overflow int arithmetic.
            long limitByte = CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FImg_Keeping_Capacity * 1024L * 1024L * 1024L;
            bool retFreeSpace = true;
            List<string> developedOrders = new List<string>();
            int iretry = 0;

            // The frame's size is added to the order's stored running size. The total across all
            // orders is then read back from the database into the static
            // CDiskManagement.m_TotalFileSize, which every later pass compares with the limit.
            long beforeDiskSize = OrderDataAcc.SelectOrderDataImageSize(orderData.orderData.Order_ID);
            OrderDataAcc.UpdateOrderDataImageSize(orderData.orderData.Order_ID, beforeDiskSize + messageInfo.ImageFileSize);
            CDiskManagement.m_TotalFileSize = OrderDataAcc.SelectOrderDataImageSum();

            // Each pass either returns or makes one deletion attempt. Because iretry is
            // incremented before the test, it runs from 1 to 101, so at most 101 passes are made
            // before control falls through to the log at the end.
            do
            {
                iretry++;
                long computedDiskSize = CDiskManagement.m_TotalFileSize;
                string overSize = string.Empty;
                // Keeps only the drive part of the image folder path, so "D:\Images" gives "D:".
                // The value is passed by ref and may be rewritten by IsOverImgSize before it is
                // used in the warning arguments.
                string imgDrive = CCommonConfigXml.getImageFolderPath().Split('\\')[0];

                // A true result ends the check at once with true. overSize may be filled by this
                // call; it is reused later as the fallback size text for the warning.
                if (MainControl.IsOverImgSize(limitByte, computedDiskSize, ref overSize, ref imgDrive))
                {
                    return retFreeSpace;
                }
                else
                {
                    // While an earlier warning is still flagged, no deletion is tried and the
                    // frame is refused with false.
                    if (!commonGlobal.ErrAttnHDCheckSemaphoreDispFlg)
                    {
                        // On SUCCESS nothing else happens in this pass, and the loop checks the
                        // total again. Any other return value raises one warning and sets the
                        // flag, so the next pass either passes the size check or returns false.
                        int warnming = DevelopedOrderDelete_Order(ref wholeData, ref orderData, ref developedOrders, ref screenEvent, opeScrnVal);
                        if (warnming != (int)CCommonConfigXml.eDevelopedOrderDelRet.SUCCESS)
                        {
                            List<string> aguments = new List<string>();
                            aguments.Add(imgDrive.Split(':')[0]);
                            aguments.Add(overSize);
                            aguments.Add(orderData.dispData.Order_No_Disp);
                            // The flag is set before either warning is shown and is not cleared
                            // anywhere in this method. From then on, every call returns false
                            // unless IsOverImgSize accepts the total.
                            commonGlobal.ErrAttnHDCheckSemaphoreDispFlg = true;

                            // The no-developed message receives the drive letter ("D" from "D:"),
                            // the size text from IsOverImgSize and the order number. Other
                            // failures report how far the shared total is over the limit.
                            if (warnming == (int)CCommonConfigXml.eDevelopedOrderDelRet.NOT_FIND_DEVLOPED)
                            {
                                CtrlCommon.DispErrorAttention((uint)eMessage.ORDER_ERR_IMAGE_DEL_NO_DEVELOPED, 0, aguments);
                            }
                            else
                            {
                                // The unit is chosen by thresholds. 800 gives "800byte". 5,000
                                // gives 5000 / 1024 = "4.88Kbyte". 2,000,000 is not below 1024 *
                                // 1204 = 1,232,896, so it becomes 2,000,000 / 1,048,576 =
                                // "1.91Mbyte". Only values at or above 1024 * 1024 * 1204 are
                                // shown in Gbyte.
                                long overDispSize = CDiskManagement.m_TotalFileSize - limitByte;
                                string overSizeString = string.Empty;
                                if (overDispSize > 0)
                                {
                                    if (overDispSize < 1024)
                                    {
                                        overSizeString = overDispSize + "byte";
                                    }
                                    else if (overDispSize < (1024 * 1204))
                                    {
                                        overSizeString = ((double)(overDispSize / (double)1024)).ToString("0.00") + "Kbyte";
                                    }
                                    else if (overDispSize < (1024 * 1024 * 1204))
                                    {
                                        overSizeString = ((double)(overDispSize / (double)1024 / (double)1024)).ToString("0.00") + "Mbyte";
                                    }
                                    else
                                    {
                                        overSizeString = ((double)(overDispSize / (double)1024 / (double)1024 / (double)1024)).ToString("0.00") + "Gbyte"; ;
                                    }
                                }
                                else
                                {
                                    // When the shared total is not above the limit, the text from
                                    // IsOverImgSize is shown instead, or "--Mbyte" if that call
                                    // left it empty.
                                    if (overSize != string.Empty)
                                    {
                                        overSizeString = overSize;
                                    }
                                    else
                                    {
                                        overSizeString = "--Mbyte";
                                    }
                                }
                                CtrlCommon.DispErrorAttention((uint)eMessage.ORDER_ERR_IMAGE_DEL_CAPACITY_OVER, 0, overSizeString);
                            }
                            // Marks the order as an error order. AcquireMesInfo is replaced by a
                            // new list that holds only this frame message, dropping any earlier
                            // list.
                            orderData.orderData.diskManagement.IsErrOrder = true;
                            orderData.orderData.diskManagement.AcquireMesInfo = new List<object>();
                            orderData.orderData.diskManagement.AcquireMesInfo.Add(messageInfo);
                            // Takes the refused frame back out of the in-memory total; a total of
                            // 12 GB with a 3 MB frame drops by 3 MB. The order's stored size in
                            // the database keeps the addition made above.
                            CDiskManagement.m_TotalFileSize -= messageInfo.ImageFileSize;
                        }
                    }
                    else
                    {
                        retFreeSpace = false;
                        return retFreeSpace;
                    }
                }
            } while (iretry <= 100);

            // Reached only after 101 passes with neither a passing size check nor a blocking flag.
            // That happens when every deletion call reports SUCCESS yet the total stays over the
            // limit; the result is still true.
            m_OrderLog.LogToMemory(2, "[HD_Management]  chekcHDFreeSpace() : Limit(Folder deletion)");
            return retFreeSpace;
        }
        #endregion

        #region CHANGE_JUDGE_MODE
        /* 事前調整ジャッジの対応 Start */
        /// <summary>
        /// NHF+からのEVENT_NHF_PLUS_CANCEL_FRAME/EVENT_NHF_PLUS_CREATE_SUB_TANK/EVENT_CANCEL_QUESTION/EVENT_UPDATE_NOTICEを待機時、
        /// ジャッジモード変更可能かチェックをする
        /// </summary>
        /// <param name="orderData"></param>
        public void SetChangeJudgeModeFlag(ref tOrderData orderData, EventMessageNhfPlusFrameInfo mes, ref List<object> screenEvent)
        {
            // The enable flag is computed from the order's current state before the judge mode
            // below is changed.
            orderData.dispData.IsEnableChangeJudgeMode = CheckEnableChangeJudgeMode( orderData );

            // Order_Register_Kind が 4:マニュアル生成オーダー( EZLab の Ripオーダー取得、Accounting Interface オーダー取得 )のとき
            // フレーム情報からのマニュアル倍率はジャッジ画面での指定を優先
            if( orderData.orderData.Order_Register_Kind == 4 )
            {
                // For register kind 4, the mode already held for the screen wins. A differing mode
                // in mes is overwritten in both mes and evtData, so a screen mode A and a frame
                // mode B leave all three at A.
                if( mes.JudgeMode != orderData.dispData.JudgeMode )
                {
                    mes.JudgeMode = orderData.dispData.JudgeMode;
                    orderData.evtData.JudgeMode = orderData.dispData.JudgeMode;
                }
            }
            else
            {
                // For every other register kind, the frame's mode replaces the screen's.
                orderData.dispData.JudgeMode   = mes.JudgeMode;
            }

            // UpdateJudgeInfo always receives the mode settled above: from the screen for kind 4
            // and from the frame otherwise.
            UpdateJudgeInfo(ref orderData, mes.Order_ID, orderData.dispData.JudgeMode, ref screenEvent);

            return;
        }

        /// <summary>
        /// 現在ジャッジモードを変更可能か確認する
        /// </summary>
        /// <param name="orderData"></param>
        /// <returns></returns>
        public bool CheckEnableChangeJudgeMode(tOrderData orderData)
        {
            // The checks run in a fixed order, and the first one that matches logs its reason and
            // returns false. Only an order that passes all eight checks reaches true.
            m_OrderLog.LogToMemory(2, string.Format("[CHANGE_JUDGE_MODE][{0}]  CheckEnableChangeJudgeMode() ジャッジモード変更可能かチェックをする", orderData.dispData.Order_No_Disp));
            
            // Judging counts as started once the first judge table entry holds any item. An empty
            // judge table, or a first entry with no items, does not block the change.
            if (0 < orderData.judgeTbl.Count && 0 < orderData.judgeTbl[0].item.Count)
            {
                m_OrderLog.LogToMemory(2, string.Format("[CHANGE_JUDGE_MODE][{0}]  IsEnableChangeJudgeMode() 1 既にジャッジが開始されているため、ジャッジモード変更不可", orderData.dispData.Order_No_Disp));
                return false;
            }

            // Only orders whose display status is JUDGE_WAIT may change mode.
            if (orderData.dispData.status_Disp != eOpeScreenOrderStatus.JUDGE_WAIT)
            {
                m_OrderLog.LogToMemory(2, string.Format("[CHANGE_JUDGE_MODE][{0}]  IsEnableChangeJudgeMode() 2-1 一時停止オーダーでないため、ジャッジモード変更不可", orderData.dispData.Order_No_Disp));
                return false;
            }

            // Printtype 2 is rejected here. The same value gates the deletion done in
            // DeleteFullScanImage_4_EditCh.
            if (orderData.orderData.Printtype == 2)
            {
                m_OrderLog.LogToMemory(2, string.Format("[CHANGE_JUDGE_MODE][{0}]  IsEnableChangeJudgeMode() 3 エディットプリントであるため、ジャッジモード変更不可", orderData.dispData.Order_No_Disp));
                return false;
            }

            if (orderData.dispData.OrderKind == eOrderKind.REINSTALL_PRICE)
            {
                m_OrderLog.LogToMemory(2, string.Format("[CHANGE_JUDGE_MODE][{0}]  IsEnableChangeJudgeMode() 4 価格シートの再発行オーダーであるため、ジャッジモード変更不可", orderData.dispData.Order_No_Disp));
                return false;
            }
            if (orderData.dispData.OrderKind == eOrderKind.MEDIA_COPY)
            {
                m_OrderLog.LogToMemory(2, string.Format("[CHANGE_JUDGE_MODE][{0}]  IsEnableChangeJudgeMode() 5 メディアコピーの価格シートオーダーであるため、ジャッジモード変更不可", orderData.dispData.Order_No_Disp));
                return false;
            }
            if (orderData.dispData.OrderKind == eOrderKind.MULTIMEDIA)
            {
                m_OrderLog.LogToMemory(2, string.Format("[CHANGE_JUDGE_MODE][{0}]  IsEnableChangeJudgeMode() 6 複数メディア出力の価格シートオーダーであるため、ジャッジモード変更不可", orderData.dispData.Order_No_Disp));
                return false;
            }
            if (orderData.dispData.OrderKind == eOrderKind.LABEL_INDEX_ONLY)
            {
                m_OrderLog.LogToMemory(2, string.Format("[CHANGE_JUDGE_MODE][{0}]  IsEnableChangeJudgeMode() 7 ラベルインデックス専用オーダーであるため、ジャッジモード変更不可", orderData.dispData.Order_No_Disp));
                return false;
            }
            // A reserve order whose reserve panel is shown is refused whatever its register kind;
            // the kind is only written to the log.
            if (orderData.dispData.RESERVE.dispFlag)
            {
                m_OrderLog.LogToMemory(2, string.Format("[CHANGE_JUDGE_MODE][{0}]  IsEnableChangeJudgeMode() 8 予約オーダーであるため、ジャッジモード変更不可  Order_Register_Kind : {1}", orderData.dispData.Order_No_Disp, orderData.orderData.Order_Register_Kind));
                return false;
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Returns a count built from the order's print table. An entry counts when its end-job
        /// command has not arrived, when its devices report sheets printed, or when it is the named
        /// price-sheet device. One more is added for each of the price-sheet and label-index flags
        /// that is still false after the scan.
        /// </summary>
        private int GetValidPrintTbl( tOrderData orderData )
        {
            // EZLabの場合
            if( RunningMode.IsEZLabMode() )
            {
                // In the mode tested just above, the count of received output-complete job events
                // is returned as it stands and the table is not filtered.
                return orderData.iEventOutputCompleteJobReceiveCount;
            }

            int      iRetCount = 0;
            bool     bWfpLpmPrint;
            bool     bPricePrint;

            bWfpLpmPrint = false;
            bPricePrint  = false;

            // Entries without an IP address are removed from printTbl itself. The loop walks
            // backward so that RemoveAt does not shift entries it has not yet visited.
            for (int i = orderData.printTbl.Count - 1; i >= 0; i--)
            {
                if (null == orderData.printTbl[i].ipAddress)
                {
                    orderData.printTbl.RemoveAt(i);
                }
            }

            // 全ütパスで前告知枚数分のみのオーダー情報を受けた場合
            if (orderData.orderData.ePassKomaPrint == eAllPath.ALLPASS &&
                0 == orderData.printTbl.Count)
            {
                // An all-pass order whose table ends up empty counts as 1. Without this check, an
                // empty table would return 2, because neither flag is set when the loop below does
                // not run.
                return 1;
            }

            for (int i = 0; i < orderData.printTbl.Count; i++)
            {
                bool bPricePrintOK = false;

                // (1)受けているか
                if (false == orderData.printTbl[i].EndJobCommand)   // 受けていない
                {
                    // An entry whose end-job command has not arrived always counts.
                    iRetCount++;
                }
                else                    // 受けている
                {
                    UInt32 iSum = 0;

                    // 全デバイスの途中終了枚数/印刷済み枚数の合計を算出
                    for(int iDev = 0; iDev < orderData.printTbl[i].item.Count; iDev++)
                    {
                        // PrintRep is summed as UInt32 over every device of the entry, and any
                        // non-zero sum counts the entry.
                        iSum += orderData.printTbl[i].item[iDev].PrintRep;
                    }

                    if (iSum > 0)       // 途中終了した場合 もしくは WFP以外で枚数消費済の場合
                    {
                        iRetCount++;
                    }
                    else                // 途中終了でない場合
                    {
                        // 価格シート出力かつ指定されたデバイスの場合
                        if (orderData.PricePrint.Count > 0)
                        {
                            if (null != orderData.PricePrint[0].IPAddress)
                            {
                                if (orderData.printTbl[i].ipAddress == orderData.PricePrint[0].IPAddress)
                                {
                                    iRetCount++;
                                    bPricePrintOK = true;
                                }
                            }
                            else
                            {
                                if(orderData.strLabelIndexPrinterIpAdress != null)
                                { 
                                    if( (orderData.strLabelIndexPrinterIpAdress == orderData.PricePrint[0].IPAddress) &&
                                        (orderData.printTbl[i].ipAddress == orderData.strLabelIndexPrinterIpAdress) )
                                    {
                                        iRetCount++;
                                    }
                                }
                            }
                        }
                    }
                }

                // 価格シート出力がある場合
                if (orderData.PricePrint != null)
                {
                    // The price flag can be rewritten on each pass, so its final value comes from
                    // the last entry that touched it. No price sheet, or a sheet left to any
                    // device, sets it true. With a named device, the matching entry sets it true
                    // when that entry has devices or was counted above as the price device, and
                    // false otherwise.
                    if (orderData.PricePrint.Count > 0)
                    {
                        if (orderData.PricePrint[0].IPAddress == null)  // 全デバイスから選択された場合
                        {
                            bPricePrint = true;
                        }
                        else                                // デバイス指定
                        {
                            // When a device is named, entries at other addresses leave bPricePrint
                            // unchanged.
                            if (orderData.printTbl[i].ipAddress == orderData.PricePrint[0].IPAddress) // 価格シート出力デバイスの場合
                            {
                                if (orderData.printTbl[i].item.Count > 0)       // 価格シート出力デバイスにWFP/LPMがある場合
                                {
                                    bPricePrint = true;
                                }
                                else
                                {
                                    if (false == bPricePrintOK)   // 全デバイスから選択された場合
                                    {
                                        bPricePrint = false;
                                    }
                                    else                                // デバイス指定
                                    {
                                        bPricePrint = true;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        bPricePrint = true;
                    }
                }
                else
                {
                    bPricePrint = true;
                }
                
                // ラベルインデックス
                if (null != orderData.strLabelIndexPrinterIpAdress)
                {
                    // The label flag follows the same pattern. With no label-index printer it is
                    // set true on every pass. Otherwise only the entry at that printer's address
                    // sets it: true when the entry has devices, or when the label printer is also
                    // the named price-sheet device.
                    if (orderData.strLabelIndexPrinterIpAdress == orderData.printTbl[i].ipAddress)
                    {
                        if (orderData.printTbl[i].item.Count > 0)       // ラベルインデックスデバイスにWFP/LPMがある場合
                        {
                            bWfpLpmPrint = true;
                        }
                        else
                        {
                            if (null != orderData.PricePrint)
                            {
                                if (orderData.PricePrint.Count > 0)
                                {
                                    if (orderData.strLabelIndexPrinterIpAdress == orderData.PricePrint[0].IPAddress) // 価格シートでラベル印刷デバイスにＺ状態スタートリクエストを送信
                                    {
                                        bWfpLpmPrint = true;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    bWfpLpmPrint = true;
                }
            }

            // Two entries, one still waiting for its end-job command and one finished with 3
            // sheets printed, with no price sheet and no label printer, give 2 with both flags
            // true. If a label printer is named and its only entry has no devices while the price
            // sheet goes elsewhere, the label flag stays false and one more is added.
            if (!bPricePrint)
            {
                iRetCount++;
            }

            if (!bWfpLpmPrint)
            {
                iRetCount++;
            }

            return iRetCount;
        }

        /// <summary>
        /// Runs only for Printtype 2. It reads every print-info XML of the order, and for each
        /// entry with print kind 3 it deletes the file at the first full-scan path of the first
        /// frame of the first created image. A missing file is skipped. A parse or index exception
        /// ends the whole loop in the catch below, so later entries are not processed.
        /// </summary>
        public void DeleteFullScanImage_4_EditCh(tOrderData orderData)
        {
            try
            {
                if (2 == orderData.orderData.Printtype)
                {
                    List<string> printInfos = new List<string>();
                    // selectPrintInfoAll fills printInfos by ref; when it returns false, nothing
                    // is deleted.
                    if (m_ManageOrderData.selectPrintInfoAll(orderData.evtData.Order_ID, ref printInfos))
                    {
                        for (int i = 0; i < printInfos.Count; i++)
                        {
                            Print_Info printInfo;
                            // Each stored XML string is converted to a byte buffer, and the buffer
                            // into the Print_Info structure that is read below.
                            Byte[] buf = XmlAccess.XMLString2Mem(printInfos[i]);
                            XmlAccess.XMLMem2Struct(buf, out printInfo);

                            if (3 == printInfo.m_FPrint_Kind)
                            {
                                string fieldImagePath = printInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VFullScan_Image_Path[0];
                                if (File.Exists(fieldImagePath))
                                {
                                    File.Delete(fieldImagePath);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged with the order number and stack trace and are not rethrown, so
                // callers see no failure.
                m_OrderLog.LogToMemory(0, string.Format("[{0}] DeleteFullScanImage() Exception : {1} : {2}", orderData.orderData.Order_No_Disp, ex.Message, ex.GetType()));
                CCommonLog.putLogStackTrace(this.m_OrderLog, ex.StackTrace);
            }
        }

        /// <summary>
        /// 価格シート印刷枚数更新
        /// </summary>
        /// <param name="mes3AF3"></param>
        /// <param name="orderData"></param>
        /// <returns></returns>
        public bool UpDatePricePrintNumOrder(EventMessageCompletePrint mes3AF3, ref tOrderData orderData)
        {
            // Creates the first price-print entry when none exists, so the addition below always
            // has an entry at index 0.
            if (orderData.PricePrint.Count == 0)
            {
                orderData.PricePrint.Add(new tOrderDataPricePrint());
            }

            // Adds only the count from the first OutInfo record, so 5 already printed plus a
            // uiOutCnt of 2 gives 7. The price table is then marked complete, and the method
            // always returns true.
            orderData.PricePrint[0].PricingSheetPrintedNum += mes3AF3.OutInfo[0].uiOutCnt;
            //20120518 add start
            orderData.priceTblEndMark = eEndMark.COMPLETION;
            //20120518 add end

            return true;
        }

        /// <summary>
        /// 印刷完了時の処理
        /// </summary>
        /// <param name="mes"></param>
        /// <param name="orderData"></param>
        /// <param name="screenEvent"></param>
        public void PrintComplete(EventMessageOrderResult mes, ref tOrderData orderData, ref List<object> screenEvent)
        {   
            try
            {
                m_OrderLog.LogToMemory(3, "[" + orderData.dispData.Order_No_Disp + "]" + "PrintComplete()");

                // The raw print result is kept in printCompleteResult whichever branch follows.
                if (mes.result)
                {
                    orderData.printCompleteResult = eEndMark.COMPLETION;
                }
                else
                {
                    orderData.printCompleteResult = eEndMark.INCONPLETION;
                }

                //↓2012/02/21 オールΜパスか
                if (orderData.orderData.OutMediaSw == eOnOff.OFF)
                {
                    // With media output switched off, the print result alone decides. Success
                    // completes the order; failure ends it as incomplete with reason
                    // CANCEL_PRINTOUT.
                    if (mes.result)
                    {
                        OrderCompleteMoveResultProc(ref orderData, ref screenEvent,
                            eOpeScreenOrderResultProcessing.COMPLETION,
                            eOpeScreenOrderResultReason.NONE); 
                    }
                    else
                    {
                        OrderCompleteMoveResultProc(ref orderData, ref screenEvent,
                            eOpeScreenOrderResultProcessing.INCOMPLETION,
                            eOpeScreenOrderResultReason.CANCEL_PRINTOUT);
                    }
                }
                else if (IsAllPass(orderData) == false && (orderData.dispData.mediaGroup == eOpeScreenOrderMediaGroup.ALLPASS))
                {
                    // An order shown in the all-pass media group for which IsAllPass returns false
                    // completes even when mes.result is false.
                    OrderCompleteMoveResultProc(ref orderData, ref screenEvent,
                        eOpeScreenOrderResultProcessing.COMPLETION,
                        eOpeScreenOrderResultReason.NONE);
                }

                //↑2012/02/21
                else
                {
                    //メディア出力もあったら
                    if (orderData.mediaTblEndMark == eEndMark.COMPLETION)
                    {
                        //20130422 結果と媒体出力結果をみて結果を完了か未完了で判定する
                        if (mes.result && orderData.mediaCompleteResult == eEndMark.COMPLETION)
                        {
                            // With media output already finished, the order completes only when
                            // both the print result and mediaCompleteResult are successes. Any
                            // other pair ends it as incomplete with reason CANCEL_PRINTOUT.
                            OrderCompleteMoveResultProc(ref orderData, ref screenEvent,
                                eOpeScreenOrderResultProcessing.COMPLETION,
                                eOpeScreenOrderResultReason.NONE);
                        }
                        else
                        {
                            OrderCompleteMoveResultProc(ref orderData, ref screenEvent,
                                eOpeScreenOrderResultProcessing.INCOMPLETION,
                                eOpeScreenOrderResultReason.CANCEL_PRINTOUT);
                        }
                    }
                    else
                    {
                        // Media output is not finished yet, so no result processing starts here.
                        // The order is only marked as not processing, and its screen row is
                        // refreshed.
                        orderData.dispData.OrderProcessing = false;
                        disp_0x0010(orderData, ref screenEvent, true);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one thrown inside OrderCompleteMoveResultProc, is
                // logged with its stack trace and swallowed.
                m_OrderLog.LogToMemory(0, "[" + orderData.orderData.Order_No_Disp + "]" + "PrintComplete() "
                    +"Exception : " + ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(this.m_OrderLog, ex.StackTrace);
            }
        }

        /// <summary>
        /// 印刷完了イベント内のJob_IDを確認する
        /// </summary>
        /// <param name="orderData"></param>
        /// <param name="Job_ID"></param>
        /// <returns></returns>
        private bool GetPrintCompleteValidJobID(tOrderData orderData, uint Job_ID)
        {
            // Linear search over printTbl. Returns true on the first entry with the same Job_ID,
            // and false for an empty table or no match.
            bool exist_valid_JobID = false;

            for (int jobCount = 0; jobCount < orderData.printTbl.Count; jobCount++)
            {
                if (orderData.printTbl[jobCount].Job_ID == Job_ID)
                {
                    exist_valid_JobID = true;
                    break;
                }
            }
            return exist_valid_JobID;
        }

        /// <summary>
        /// 予約オーダーの状態遷移
        /// </summary>
        private void stateMachine_RESERVE(EvtMsg messageID, object inEvent, ref tOrderData orderData, OprationScreenValue opeScrnVal, ref List<object> screenEvent, ref tWholeData wholeData)
        {
            // Handles one event per call for an order in reserve state; message IDs not listed
            // below are ignored. ORDER_END reads back the paths stored by ORDER_PATH and
            // FRAME_INFO, so those events must arrive first for the start request to carry them.
            switch (messageID)
            {
                case EvtMsg.EVENT_NHF_PLUS_ORDER_PATH:
                    {
                        EventMessagePathOrderID pathMes = (EventMessagePathOrderID)inEvent;
                        // The command order XML path is stored before the kind check, so it is
                        // kept even for orders that go no further here.
                        orderData.orderData.strCmdOdrXmlPath = pathMes.commandOrderXmlPath;
                        // Only register kind 2 continues to order detection and the scan status
                        // report.
                        if (pathMes.Order_Register_Kind != 2)
                        {
                            return;
                        }
                        ProcDetectOrder_Normal(ref orderData, pathMes, false);

                        EventReaserveOrder scanStatusEvent = new EventReaserveOrder();
                        scanStatusEvent.MessageID = EvtMsg.EVENT_RESERVE_SCAN_STATUS;
                        scanStatusEvent.Order_ID = orderData.orderData.Order_ID;
                        scanStatusEvent.iScanStatus = 1;
                        // Scan status 1 is sent to the one-pass processor only after
                        // ProcDetectOrder_Normal has run for this order.
                        m_OnePassProc.EnqueueEvent(scanStatusEvent, false);
                    }
                    break;

                case EvtMsg.EVENT_NHF_PLUS_FRAME_INFO:
                    {
                        EventMessageNhfPlusFrameInfo frameMes = (EventMessageNhfPlusFrameInfo)inEvent;
                        // Only the frame XML path is kept; this state does nothing else with the
                        // frame message.
                        orderData.orderData.strCmdFrmXmlPath = frameMes.commandFrameXmlPath;
                    }
                    break;

                case EvtMsg.EVENT_NHF_PLUS_ORDER_END:
                    {
                        // Starts the reserve order with the two stored XML paths and isDevelopOnly
                        // set to false. It then sets the screen row to RESERVE with state 1 and
                        // hides the judge, media and print panels.
                        EventReaserveOrder startEvent = new EventReaserveOrder();
                        startEvent.MessageID = EvtMsg.EVENT_RESERVE_ORDER_START;
                        startEvent.Order_ID = orderData.orderData.Order_ID;
                        startEvent.isDevelopOnly = false;
                        startEvent.szOrderXmlPath = orderData.orderData.strCmdOdrXmlPath;
                        startEvent.szFrameXmlPath = orderData.orderData.strCmdFrmXmlPath;
                        m_OnePassProc.EnqueueEvent(startEvent, false);

                        orderData.dispData.status_Disp = eOpeScreenOrderStatus.RESERVE;
                        orderData.dispData.RESERVE.dispFlag = true;
                        orderData.dispData.RESERVE.State = 1;
                        orderData.dispData.RESERVE.StateMessageID = 5280;
                        orderData.dispData.JUDGE.dispFlag = false;
                        orderData.dispData.MEDIA.dispFlag = false;
                        orderData.dispData.PRINT.dispFlag = false;
                    }
                    break;

                case EvtMsg.EVENT_NHF_PLUS_CANCEL_ORDER:
                    {
                        m_OrderLog.LogToMemory(2, "EVENT_NHF_PLUS_CANCEL_ORDER received.");

                        // Cancellation is reported to the one-pass processor as scan status 256,
                        // and setCancelXml is then called with the order.
                        EventReaserveOrder cancelEvent = new EventReaserveOrder();
                        cancelEvent.MessageID = EvtMsg.EVENT_RESERVE_SCAN_STATUS;
                        cancelEvent.Order_ID = orderData.orderData.Order_ID;
                        cancelEvent.iScanStatus = 256;
                        m_OnePassProc.EnqueueEvent(cancelEvent, false);
                        setCancelXml(orderData);
                    }
                    break;

                case EvtMsg.EVENT_RESERVE_UPDATE_SCREEN:
                    {
                        EventReaserveOrderUpdateScreen updateMes = (EventReaserveOrderUpdateScreen)inEvent;
                        // Any screen update clears the manual scan start flag that the scan and
                        // film-insert requests below set.
                        orderData.dispData.onePassManualScanStartFlg = false;

                        switch ((eNKRSVOrderStatus)updateMes.iReserveStatus)
                        {
                            // Release hides the reserve panel and restores the display priority
                            // from the order's own priority.
                            case eNKRSVOrderStatus.NK_RSV_RELEASE:
                                orderData.dispData.RESERVE.dispFlag = false;
                                orderData.dispData.priority = (eOpeScreenOrderPriority)orderData.orderData.priority;
                                disp_0x0010(orderData, ref screenEvent, true);
                                break;

                            // Cancel and delete both remove the row from the screen and queue
                            // EVENT_ORDER_DELETE with the order's ID and number.
                            case eNKRSVOrderStatus.NK_RSV_CANCEL:
                            case eNKRSVOrderStatus.NK_RSV_DELETE:
                                {
                                    OpeScreenOrderID screenOrder = new OpeScreenOrderID();
                                    screenOrder.messageID = eOpeScrnMessage.DELETE_ORDER;
                                    screenOrder.Order_ID = orderData.evtData.Order_ID;
                                    screenEvent.Add(screenOrder);

                                    EventMessageOrderID deleteEvent = new EventMessageOrderID();
                                    deleteEvent.MessageID = EvtMsg.EVENT_ORDER_DELETE;
                                    deleteEvent.Order_ID = orderData.evtData.Order_ID;
                                    deleteEvent.Order_No_Disp = orderData.orderData.Order_No_Disp;
                                    m_Queue.EnqueueEvent(deleteEvent);
                                }
                                break;

                            case eNKRSVOrderStatus.NK_RSV_FILM_WAIT:
                            case eNKRSVOrderStatus.NK_RSV_FILM_INSERTED:
                                // Film wait and film inserted update only the reserve state and
                                // its message. The message ID also depends on whether a film
                                // insert is being waited for.
                                orderData.dispData.RESERVE.State = (uint)updateMes.iReserveStatus;
                                orderData.dispData.RESERVE.StateMessageID = CtrlCommon.GetReserveStatusMessageID(updateMes.iReserveStatus, orderData.dispData.RESERVE.bWaitingFilmInsert);
                                disp_0x0010(orderData, ref screenEvent, true);
                                break;

                            default:
                                // Every other status shows the order as a reserve and refreshes
                                // all reserve details from the message. attnFlag is raised only
                                // when the derived status is JUDGE_WAIT.
                                orderData.dispData.priority = eOpeScreenOrderPriority.RESERVE;
                                orderData.dispData.status_Disp = GetReserveStatusDispFlag(updateMes.iReserveStatus, orderData.orderData.IsReserveDevelopOnly, updateMes.iReason);
                                orderData.dispData.status_Proc = orderData.dispData.status_Disp;
                                orderData.dispData.attnFlag = (orderData.dispData.status_Disp == eOpeScreenOrderStatus.JUDGE_WAIT) ? 1 : 0;
                                orderData.dispData.RESERVE.dispFlag = true;
                                orderData.dispData.RESERVE.State = (uint)updateMes.iReserveStatus;
                                orderData.dispData.RESERVE.StateMessageID = CtrlCommon.GetReserveStatusMessageID(updateMes.iReserveStatus, orderData.dispData.RESERVE.bWaitingFilmInsert);
                                orderData.dispData.RESERVE.nGuidSetting = (uint)updateMes.iGuidSetting;
                                orderData.dispData.RESERVE.nReason = (uint)updateMes.iReason;
                                orderData.dispData.RESERVE.ReasonMessageID = (uint)CtrlCommon.GetReserveEjectReasonMessageID(updateMes.iReason);
                                orderData.dispData.RESERVE.nFilmType = (uint)updateMes.iFilmType;
                                orderData.dispData.RESERVE.FileTypeMessageID = (uint)CtrlCommon.GetReserveFilmTypeMessageID(updateMes.iFilmType);
                                orderData.dispData.JUDGE.dispFlag = false;
                                orderData.dispData.MEDIA.dispFlag = false;
                                orderData.dispData.PRINT.dispFlag = false;

                                // At reserve status 2, the schedule time is reset from now
                                // according to OcPriorityType. Types 0 to 3 use the configured
                                // finish minutes plus 17, so a normal finish of 30 gives now + 47
                                // minutes; type 4 gives one day. Any other type keeps the existing
                                // time.
                                if (2 == updateMes.iReserveStatus)
                                {
                                    switch (orderData.orderData.OcPriorityType)
                                    {
                                        case 0:
                                            orderData.orderData.scheduleTime = DateTime.Now.AddMinutes(CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FNormal_Finish + 17);
                                            break;
                                        case 1:
                                            orderData.orderData.scheduleTime = DateTime.Now.AddMinutes(CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FSpecial_express_Finish + 17);
                                            break;
                                        case 2:
                                            orderData.orderData.scheduleTime = DateTime.Now.AddMinutes(CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FImmediately_Finish + 17);
                                            break;
                                        case 3:
                                            orderData.orderData.scheduleTime = DateTime.Now.AddMinutes(CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FSlow_Finsh + 17);
                                            break;
                                        case 4:
                                            orderData.orderData.scheduleTime = DateTime.Now.AddDays(1);
                                            break;
                                    }
                                }
                                // The display copy of the schedule time is updated in every case
                                // of this branch, whether or not a new time was set.
                                orderData.dispData.scheduleTime = orderData.orderData.scheduleTime;
                                disp_0x0010(orderData, ref screenEvent, true);
                                break;
                        }

                        // These checks test the numeric status after the switch, whichever case
                        // handled it. Status 2 sends IMAGE_LIST as CHANGE with RESERVE_END; status
                        // 1 sends RESERVE_CHANGE with RESERVE. Both carry the current priority and
                        // times.
                        if (updateMes.iReserveStatus == 2)
                        {
                            EventMessageChangeOrder changeEvent = new EventMessageChangeOrder();
                            changeEvent.MessageID = EvtMsg.EVENT_IMAGE_LIST;
                            changeEvent.Order_ID = orderData.evtData.Order_ID;
                            changeEvent.procType = EventMessageChangeOrder_procType.CHANGE;
                            changeEvent.state = eWholeDataState.RESERVE_END;
                            changeEvent.priority = orderData.orderData.priority;
                            changeEvent.scheduleTime = orderData.orderData.scheduleTime;
                            changeEvent.nowTime = orderData.orderData.nowTime;
                            m_OrderLog.LogToMemory(1, "Send  IMAGE_LIST(CHANGE) Order_ID=" + orderData.evtData.Order_ID.ToString());
                            m_Queue.EnqueueEvent(changeEvent);
                        }

                        if (updateMes.iReserveStatus == 1)
                        {
                            EventMessageChangeOrder reserveChangeEvent = new EventMessageChangeOrder();
                            reserveChangeEvent.MessageID = EvtMsg.EVENT_IMAGE_LIST;
                            reserveChangeEvent.Order_ID = orderData.evtData.Order_ID;
                            reserveChangeEvent.procType = EventMessageChangeOrder_procType.RESERVE_CHANGE;
                            reserveChangeEvent.state = eWholeDataState.RESERVE;
                            reserveChangeEvent.priority = orderData.orderData.priority;
                            reserveChangeEvent.scheduleTime = orderData.orderData.scheduleTime;
                            reserveChangeEvent.nowTime = orderData.orderData.nowTime;
                            reserveChangeEvent.Order_No_Disp = orderData.orderData.Order_No_Disp;
                            m_OrderLog.LogToMemory(1, "Send  IMAGE_LIST(RESERVE_CHANGE) Order_ID=" + orderData.evtData.Order_ID.ToString());
                            m_Queue.EnqueueEvent(reserveChangeEvent);
                        }

                        // A non-numeric Order_No_Disp leaves orderNoDisp at 0, because TryParse
                        // sets its output to 0 on failure.
                        uint orderNoDisp = 0;
                        uint.TryParse(orderData.orderData.Order_No_Disp, out orderNoDisp);
                        // The guide message ID is computed from the screen values for this order
                        // and status. A send failure is logged and ends handling, so the success
                        // log is skipped.
                        if (!SepIpc3227H(updateMes.iUnderDevNum, updateMes.iRsvOrderNum, updateMes.iExhaustTime,
                                GetInpcGuideDispMessageID(opeScrnVal, updateMes.Order_ID, updateMes.iReserveStatus),
                                orderNoDisp, (uint)updateMes.iReserveStatus))
                        {
                            m_OrderLog.LogToMemory(1, "!SepIpc3227H()送信失敗");
                            return;
                        }
                        m_OrderLog.LogToMemory(2, string.Format("SepIpc3227H(UDevNum={0},RsvOdrNum={1},ExhTime={2}, iRsvStatus={3}, OrderNoDisp={4})送信",
                            updateMes.iUnderDevNum, updateMes.iRsvOrderNum, updateMes.iExhaustTime, updateMes.iReserveStatus, orderNoDisp));
                    }
                    break;

                case EvtMsg.EVENT_RESERVE_FILM_INSERT_REQUEST:
                    {
                        // Marks the manual scan as started and a film insert as awaited before
                        // asking the one-pass processor to start it. FILM_INSERT_END clears the
                        // awaited flag.
                        orderData.dispData.onePassManualScanStartFlg = true;
                        EventReaserveOrder filmInsertEvent = new EventReaserveOrder();
                        filmInsertEvent.MessageID = EvtMsg.EVENT_RESERVE_FILM_INSERT_START;
                        filmInsertEvent.Order_ID = orderData.orderData.Order_ID;
                        orderData.dispData.RESERVE.bWaitingFilmInsert = true;
                        m_OnePassProc.EnqueueEvent(filmInsertEvent, false);
                    }
                    break;

                case EvtMsg.EVENT_RESERVE_SCAN_REQUEST:
                case EvtMsg.EVENT_RESERVE_RESCAN_REQUEST:
                    {
                        // Scan and rescan requests produce the same scan start event.
                        orderData.dispData.onePassManualScanStartFlg = true;
                        EventReaserveOrder scanEvent = new EventReaserveOrder();
                        scanEvent.MessageID = EvtMsg.EVENT_RESERVE_SCAN_START;
                        scanEvent.Order_ID = orderData.orderData.Order_ID;
                        m_OnePassProc.EnqueueEvent(scanEvent, false);
                    }
                    break;

                case EvtMsg.EVENT_RESERVE_ONEPASS_FORWARD:
                    // The event object is forwarded to the one-pass processor unchanged.
                    m_OnePassProc.EnqueueEvent(inEvent, false);
                    break;

                case EvtMsg.EVENT_RESERVE_FILM_INSERT_END:
                    // The wait flag must be cleared first, because the state message ID is
                    // recomputed from it together with the stored reserve state.
                    orderData.dispData.RESERVE.bWaitingFilmInsert = false;
                    orderData.dispData.RESERVE.StateMessageID = CtrlCommon.GetReserveStatusMessageID((int)orderData.dispData.RESERVE.State, orderData.dispData.RESERVE.bWaitingFilmInsert);
                    disp_0x0010(orderData, ref screenEvent, true);
                    break;
            }
        }

    }
}
