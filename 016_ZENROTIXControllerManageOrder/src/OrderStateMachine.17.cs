/*
 * Handles the end of an order: tallying totals for the order, then removing it or moving it to the
 * completed list. disp_0x0012 drives the sequence. It removes corrected images, runs totalCountUp,
 * and then takes one of two paths: moveResultOrderTab (result tab plus queued registration and
 * deletion events) or deleteAllData (delete event plus a queued total-up event). It then deletes
 * status, temp, full-scan and label-printer data. totalCountUp turns the print, index-print and
 * input-media details held in orderData into a per-channel count array and a list of index-print
 * records, and hands them to m_manageTotalData.CountUp. The other methods queue screen-move
 * events, measure image folder sizes in MB, or set the error display status.
 */
using System;
using System.IO;
using System.Collections.Generic;

using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;

using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.DB.manageOrder;
using ZENROTIX.DB.manageTotalData;

using System.Xml.Serialization;

namespace ZENROTIX.Controller.ManageOrder
{
    public partial class OrderStateMachine
    {
        /// <summary>
        /// POPクリア時に集計情報を更新する
        /// </summary>
        /// <param name="orderData"></param>
        /// <returns></returns>
        public bool totalCountUp(ref tOrderData orderData)
        {
            // Every path through this method returns true, including both early exits, so callers
            // cannot use the result to tell a skipped tally from a completed one.
            if (orderData.orderData.IsPhotoBookCorrectOrder)
            {
                //フォトブックでの仕上がりのオマカセ補正の受付データの場合、ここで受付処理を行うと本受付の
                //価格が集計されない 為、この受付に限りは集計処理の実行対象から排除する
                return true;
            }

            if (RunningMode.IsEZLabMode())
            {
                // Applies only in EZLab mode and only when acquireTbl has at least one entry; both
                // flags on the first entry must be non-zero for the order to be skipped.
                if ((0 < orderData.acquireTbl.Count) &&
                    ((0 != orderData.acquireTbl[0].IsEZLabIn) &&
                    (0 != orderData.acquireTbl[0].IsEZLabOut)))
                {
                    //EZLab＋で保護していないデータの場合、ここで受付処理を行うと負担金額と機械代金額が集計されない。
                    //この受付に限りは集計処理の実行対象から排除する。
                    return true;
                }
            }

            // The start time serves only the elapsed-time log line at the end.
            DateTime Time_Start = DateTime.Now;
            TimeSpan Time;

            //機械代
            uint PricePrintedNum = 0;
            // These defaults (FILE_4R, zero sheets, zero tax) are what CountUp receives when the
            // order has no pricing-sheet entry.
            ePriceSetting PriceSetting_MK = ePriceSetting.FILE_4R;
            uint Tax_MK = 0;

            // Only the first PricePrint entry is read; any later entries do not affect the totals.
            if (0 < orderData.PricePrint.Count)
            {//機械代
                PricePrintedNum = orderData.PricePrint[0].PricingSheetPrintedNum;
                PriceSetting_MK = orderData.PricePrint[0].PriceSetting;
                // When IsMOutAbort is set, the tax recorded is TaxWithoutMOut instead of Tax.
                if (orderData.PricePrint[0].IsMOutAbort)
                {
                    Tax_MK = orderData.PricePrint[0].TaxWithoutMOut;
                }
                else
                {
                    Tax_MK = orderData.PricePrint[0].Tax;
                }

                m_OrderLog.LogToMemory((int)LOGLV.INFO, "[" + orderData.orderData.Order_No_Disp + "]集計処理 価格シート PricingSheetPrintedNum(" + PricePrintedNum + ") PriceSetting(" + PriceSetting_MK + ") Tax(" + Tax_MK + ")");
            }

            uint PrintChNo = orderData.orderData.PrintChNo;
            // The first index is the CHSID and the second the print kind. The third holds 0 =
            // printed count, 1 = amount, 2 = normal-print total from changePrinterManagement. A
            // CHSID of 600 or more, or a kind of 20 or more, makes the indexing throw.
            uint[,,] CountInfo = new uint[600, 20, 3];    //CHNo(4/5/2013)を配列に変更 20是为了有更多的空间


            //インデックスプリント
            List<tTotalIndexPrintData> IndexPrintRec = new List<tTotalIndexPrintData>();

            //今回印刷データ
            for (int i = 0; i < orderData.printTbl.Count; i++)
            {
                // Each print item goes to exactly one of two places: Print_No below 20000 is
                // tallied into CountInfo, anything else becomes an index-print record.
                for (int j = 0; j < orderData.printTbl[i].item.Count; j++)
                {
                    uint PrintedNum = orderData.printTbl[i].item[j].PrintedNum;
                    uint CHSID = orderData.printTbl[i].item[j].CHSID;

                    if (orderData.printTbl[i].item[j].Print_No < 20000)
                    {
                        //2012/09/28 MantisNo=0002925
                        uint PrintKind = GetPrintKind(CHSID, orderData.orderData.Printtype, orderData.printTbl[i].item[j].PrintSize);


                        // Counts and amounts are added, so several items with the same CHSID and
                        // kind accumulate; for example, 3 and 2 prints give 5.
                        CountInfo[CHSID, PrintKind, 0] += PrintedNum;                                                           //印刷枚数
                        // The price lookup takes PrintKind - 1, while CountInfo is indexed by
                        // PrintKind itself, so the two use kind numbers offset by one.
                        CountInfo[CHSID, PrintKind, 1] += PrintedNum * GetPrintPrice(PrintChNo, PrintKind - 1, PriceSetting_MK);   //金額

                        //ここからMantisNo=0003270の為に追加
                        int CPIndex = GetChangePrinterNormalPrintCountIndex(ref orderData, CHSID);
                        // Slot 2 is assigned, not added, so the last item seen for a given CHSID
                        // and kind decides the value; the size picks which of the three running
                        // totals is copied.
                        switch (orderData.printTbl[i].item[j].PrintSize)
                        {
                            case 0://C
                                CountInfo[CHSID, PrintKind, 2] = orderData.orderData.changePrinterManagement.ChangePrinterNormalPrintCount[CPIndex].totalNormalPrintedNum_C;
                                break;
                            case 1://P
                                CountInfo[CHSID, PrintKind, 2] = orderData.orderData.changePrinterManagement.ChangePrinterNormalPrintCount[CPIndex].totalNormalPrintedNum_P;
                                break;
                            default://H
                                CountInfo[CHSID, PrintKind, 2] = orderData.orderData.changePrinterManagement.ChangePrinterNormalPrintCount[CPIndex].totalNormalPrintedNum_H;
                                break;
                        }
                        //MantisNo=0003270 ここまで
                    }
                    else
                    {
                        //2012/09/28 MantisNo=0002925
                        //ここからインデックスプリント集計
                        eAcquireItemMedia Media2 = new eAcquireItemMedia();
                        eAcquireItemFilmKind FilmKind2 = new eAcquireItemFilmKind();

                        // Media2 and FilmKind2 start at their enum defaults and are overwritten
                        // only when a matching acquired frame is found, so the price lookup below
                        // may see the defaults.
                        uint IndexPrintPriceType = GetIndexPrintPriceType(ref orderData, PriceSetting_MK, orderData.printTbl[i], j, CHSID, ref Media2, ref FilmKind2);


                        tTotalIndexPrintData data = new tTotalIndexPrintData();
                        data.IndexID = orderData.printTbl[i].item[j].IndexID;
                        data.IndexPrintPriceType = IndexPrintPriceType;
                        data.Printed = PrintedNum;
                        // For current prints, Printed, Sales and TotalPrintedNum are all filled;
                        // for example, 4 prints at a price of 50 give Sales 200.
                        data.Sales = PrintedNum * GetIndexPrintPrice(orderData.printTbl[i].item[j].IndexName, Media2, FilmKind2, PriceSetting_MK);
                        data.TotalPrintedNum = PrintedNum;
                        IndexPrintRec.Add(data);
                    }
                }
            }



            //旧インデックスプリント集計データから
            for (int CntJoOld = 0; CntJoOld < orderData.orderData.changePrinterManagement.indexPrintTblOld.Count; CntJoOld++)
            {
                // bRet becomes true when this old job's Job_ID also appears in the current
                // printTbl.
                bool bRet = false;
                for (int CntJoCurrent = 0; CntJoCurrent < orderData.printTbl.Count; CntJoCurrent++)
                {
                    //今回印刷データを先に集計したので、今回印刷データに存在する場合、集計が重複しないように集計を行わない
                    if (orderData.orderData.changePrinterManagement.indexPrintTblOld[CntJoOld].Job_ID == orderData.printTbl[CntJoCurrent].Job_ID)
                    {
                        bRet = true;
                        break;
                    }
                }
                if (!bRet)
                {//今回印刷データに存在しない場合は集計を行う
                    for (int CntItemOld = 0; CntItemOld < orderData.orderData.changePrinterManagement.indexPrintTblOld[CntJoOld].item.Count; CntItemOld++)
                    {
                        uint PrintedNum = orderData.orderData.changePrinterManagement.indexPrintTblOld[CntJoOld].item[CntItemOld].PrintedNum;
                        uint CHSID = orderData.orderData.changePrinterManagement.indexPrintTblOld[CntJoOld].item[CntItemOld].CHSID;

                        // Old index entries use a closed range, 20000 up to 24999, while current
                        // prints treat every Print_No from 20000 up as an index print.
                        if (orderData.orderData.changePrinterManagement.indexPrintTblOld[CntJoOld].item[CntItemOld].Print_No >= 20000
                            && orderData.orderData.changePrinterManagement.indexPrintTblOld[CntJoOld].item[CntItemOld].Print_No < 25000)
                        {//22000
                            //ここからインデックスプリント集計
                            eAcquireItemMedia Media2 = new eAcquireItemMedia();
                            eAcquireItemFilmKind FilmKind2 = new eAcquireItemFilmKind();

                            uint IndexPrintPriceType = GetIndexPrintPriceType(ref orderData, PriceSetting_MK, orderData.orderData.changePrinterManagement.indexPrintTblOld[CntJoOld], CntItemOld, CHSID, ref Media2, ref FilmKind2);


                            tTotalIndexPrintData data = new tTotalIndexPrintData();
                            data.IndexID = orderData.orderData.changePrinterManagement.indexPrintTblOld[CntJoOld].item[CntItemOld].IndexID;
                            data.IndexPrintPriceType = IndexPrintPriceType;
                            // Printed and Sales are not assigned here, so an old job adds to
                            // TotalPrintedNum only; because data is new, += acts as a plain
                            // assignment.
                            data.TotalPrintedNum += orderData.orderData.changePrinterManagement.indexPrintTblOld[CntJoOld].item[CntItemOld].PrintedNum;
                            IndexPrintRec.Add(data);
                        }
                    }
                }
            }

            //入力メディア
            uint CHSID_InputMedia = 0;
            uint ProductID_InputMedia = 0;
            uint InputMediaExtraPrice = 0;
            // When the acquire table is empty or the end mark is not COMPLETION, CHSID, product ID
            // and extra price all stay 0 when passed to CountUp.
            if ((orderData.acquireTbl.Count > 0) && (eEndMark.COMPLETION == orderData.judgeTblEndMark))
            {//判定テーブルの終了区分が完了、ドロップ完了の場合に集計
                CHSID_InputMedia = orderData.acquireTbl[0].CHSID;
                eAcquireItemMedia Media1 = orderData.acquireTbl[0].media;
                eAcquireItemFilmKind FilmKind1 = orderData.acquireTbl[0].filmKind;
                // The CHSID is still recorded for these price settings; only the product ID is
                // forced to 0.
                if (ePriceSetting.PRINT == PriceSetting_MK || ePriceSetting.SIZE_PRINT == PriceSetting_MK)
                {//価格設定が海外PRINTの場合は集計を行わない
                    ProductID_InputMedia = 0;
                }
                else if (15 == CHSID_InputMedia)
                {//フィルムスキャン
                    // This branch sets no extra price, because only the final else below looks one
                    // up.
                    ProductID_InputMedia = 31;
                }
                else
                {
                    uint CntW1 = 0;
                    // A film kind outside the four listed cases leaves CntW1 at 0, the same as
                    // GENUINE; every non-film medium maps to 4.
                    if (eAcquireItemMedia.FILM == orderData.acquireTbl[0].media)
                    {///* ミニラボ変更 モード不一致メッセージを非表示に要望対応 */
                        switch (orderData.acquireTbl[0].filmKind)
                        {
                            case eAcquireItemFilmKind.GENUINE:
                                CntW1 = 0;
                                break;
                            case eAcquireItemFilmKind.DRYMOUNT:
                                CntW1 = 1;
                                break;
                            case eAcquireItemFilmKind.REDUCTION_NEGATIVE:
                                CntW1 = 2;
                                break;
                            case eAcquireItemFilmKind.REDUCTION_POSITIVE:
                                CntW1 = 3;
                                break;
                        }
                    }
                    else
                    {
                        CntW1 = 4;
                    }
                    uint CntW2 = 0;
                    // PRINT and SIZE_PRINT never reach this switch, since they were handled above;
                    // any other unlisted setting leaves CntW2 at 0.
                    switch (PriceSetting_MK)
                    {
                        case ePriceSetting.FILE_4R:
                            CntW2 = 0;
                            break;
                        case ePriceSetting.FILE_L:
                            CntW2 = 1;
                            break;
                        case ePriceSetting.FILE_NHL:
                            CntW2 = 2;
                            break;
                        case ePriceSetting.FILE_5L:
                            CntW2 = 3;
                            break;
                        case ePriceSetting.JPN_PRINT_WITHOUT_PREORDER:
                            CntW2 = 4;
                            break;
                        case ePriceSetting.JPN_PRINT:
                            CntW2 = 5;
                            break;
                    }
                    // Worked example: DRYMOUNT film (CntW1 1) with FILE_NHL (CntW2 2) gives
                    // 1*6+2+1 = 9, and non-film media with JPN_PRINT gives 4*6+5+1 = 30. The range
                    // is therefore 1 to 30, which never overlaps the 31 set above.
                    ProductID_InputMedia = CntW1 * 6 + CntW2 + 1;
                    // The extra input-media price is looked up only when at least one pricing
                    // sheet was printed; otherwise it stays 0.
                    if (0 < PricePrintedNum)
                    {
                        InputMediaExtraPrice = GetInputMediaExtraPrice(CHSID_InputMedia, Media1, FilmKind1, PriceSetting_MK);
                    }
                }
            }


            // The value passed to CountUp as the new-printer normal count is taken from
            // totalLabelIndexPrintedNum. CountUp is the only place the gathered data is written,
            // and the EZLab mode flag is passed along with it.
            uint NewPrinterNormalPrintedNum = orderData.orderData.changePrinterManagement.totalLabelIndexPrintedNum;
            //集計ファイルへの書き込み
            m_manageTotalData.CountUp(PrintChNo, CHSID_InputMedia, ProductID_InputMedia, InputMediaExtraPrice, CountInfo, IndexPrintRec,
                NewPrinterNormalPrintedNum, PricePrintedNum, PriceSetting_MK, Tax_MK, RunningMode.IsEZLabMode());

            // Time covers everything from the start of the tally through the CountUp write.
            Time = DateTime.Now - Time_Start;
            m_OrderLog.LogToMemory((int)LOGLV.INFO, "[" + orderData.orderData.Order_No_Disp + "]集計処理 TimeSpan(" + Time + ")-PrintChNo(" + PrintChNo + ")");

            return true;
        }
        /// <summary>
        /// Returns the index-print price type: CHSID 15 gives 19, and every other case comes from
        /// the formula below. It also reports the matched frame's media and film kind through
        /// Media2 and FilmKind2 so the caller can price the print. printTbl and CntFrame pick the
        /// item, and its PieceID is matched against acquireTbl.
        /// </summary>
        private static uint GetIndexPrintPriceType(ref tOrderData orderData, ePriceSetting PriceSetting, tOrderDataPrint printTbl, int CntFrame, uint CHSID_FRAME, ref eAcquireItemMedia Media2, ref eAcquireItemFilmKind FilmKind2)
        {
            uint IndexPrintPriceType;
            uint CntW = new uint();

            if (15 == CHSID_FRAME)
            {
                IndexPrintPriceType = 19;//フィルム32.9-42ミラー9
            }
            else
            {
                // CntW stays 4 in three cases: no acquired frame matches the PieceID, the frame is
                // not film, or its film kind is not one of the four listed.
                CntW = 4;
                for (int CntFrame2 = 0; CntFrame2 < orderData.acquireTbl.Count; CntFrame2++)
                {
                    //今回印刷データのコマ情報と受付データのコマ情報が一致する場合
                    if (printTbl.item[CntFrame].PieceID == orderData.acquireTbl[CntFrame2].Piece_ID)
                    {
                        Media2 = orderData.acquireTbl[CntFrame2].media;
                        FilmKind2 = orderData.acquireTbl[CntFrame2].filmKind;
                        if (eAcquireItemMedia.FILM != orderData.acquireTbl[CntFrame2].media)
                        {///* ミニラボ変更 モード不一致メッセージを非表示に要望対応 */
                            break;
                        }
                        switch (orderData.acquireTbl[CntFrame2].filmKind)
                        {
                            // The film-kind order here (REDUCTION_NEGATIVE 1, DRYMOUNT 2) differs
                            // from the input-media mapping in totalCountUp (DRYMOUNT 1,
                            // REDUCTION_NEGATIVE 2), so the two numbering schemes must be edited
                            // separately.
                            case eAcquireItemFilmKind.GENUINE:  CntW = 0; break;
                            case eAcquireItemFilmKind.REDUCTION_NEGATIVE: CntW = 1; break;
                            case eAcquireItemFilmKind.DRYMOUNT: CntW = 2; break;
                            case eAcquireItemFilmKind.REDUCTION_POSITIVE: CntW = 3; break;
                        }
                        // Only the first acquired frame with a matching PieceID is used.
                        break;
                    }
                }
                uint CntW2 = 0;
                if (4 == CntW)//Mediaが紙の場合
                {
                    // Paper entries have two price columns, PRINT and SIZE_PRINT included, while
                    // film has four; an unlisted setting gives 0 in either table.
                    switch (PriceSetting)
                    {
                        case ePriceSetting.FILE_4R:
                        case ePriceSetting.FILE_NHL:
                        case ePriceSetting.JPN_PRINT_WITHOUT_PREORDER:
                        case ePriceSetting.PRINT:
                            CntW2 = 0;
                            break;
                        case ePriceSetting.FILE_L:
                        case ePriceSetting.FILE_5L:
                        case ePriceSetting.JPN_PRINT:
                        case ePriceSetting.SIZE_PRINT:
                            CntW2 = 1;
                            break;
                    }
                }
                else//Mediaがフィルムの場合
                {
                    switch (PriceSetting)
                    {
                        case ePriceSetting.FILE_4R:
                        case ePriceSetting.FILE_NHL:
                        case ePriceSetting.JPN_PRINT_WITHOUT_PREORDER:
                            CntW2 = 0;
                            break;
                        case ePriceSetting.FILE_L:
                        case ePriceSetting.FILE_5L:
                        case ePriceSetting.JPN_PRINT:
                            CntW2 = 1;
                            break;
                        case ePriceSetting.PRINT:
                            CntW2 = 2;
                            break;
                        case ePriceSetting.SIZE_PRINT:
                            CntW2 = 3;
                            break;
                    }
                }
                // Worked example: REDUCTION_NEGATIVE film (1) with PRINT (2) gives 1*4+2+1 = 7.
                // Film results span 1 to 16 and paper gives 17 or 18, so neither range overlaps
                // the fixed 19.
                IndexPrintPriceType = CntW * 4 + CntW2 + 1;
            }

            return IndexPrintPriceType;
        }



        /// <summary>
        /// Popクリアボタンを押下した場合と、完了タブに移動させる場合(true)
        /// </summary>
        private void disp_0x0012(ref tOrderData orderData, ref List<object> screenEvent, bool stateProc, eOpeScreenOrderResultReason resultReason)
        {
            try
            {
                // Everything below sits inside one try block: an exception at any step is logged,
                // and the remaining steps, including the state change, are skipped.
                m_OrderLog.LogToMemory((int)LOGLV.MESSAGE, "[" + orderData.orderData.Order_No_Disp + "]★★★★★in OrderStateMachine disp_0x0012().");
                //ゴミフォルダからファイルを削除
                try
                {
                    // A failure to abort corrected images is logged only, and processing continues
                    // with the tally.
                    m_TalmevexImgIfCs.AbortCorrectImg(orderData.orderData.Order_ID, orderData.orderData.Order_No_Disp);
                }
                catch (Exception ex)
                {
                    m_OrderLog.LogToMemory((int)LOGLV.ERROR, string.Format("Exception : {0} : {1}", ex.Message, ex.GetType().ToString()));
                    CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                }

                // Info4 being true is the only condition for updating the end flag.
                if (CENetSetting.Info4)
                {
                    //EZiSのときだけ予約情報を更新する
                    m_manageEZiSClickData.SetEzcEndFlg(orderData.orderData.Order_ID);
                }

                //集計処理
                totalCountUp(ref orderData);

                //画面描画用データ移動
                orderData.state01[0] = eOrderState.NONE;

                // Path summary: in EZLab mode with IsEZLabIn 0, label+index orders are deleted.
                // Other orders go to the result tab, unless the first EZLab setting has
                // m_FbSaveImgInCtl other than 1, in which case they are deleted. IsEZLabIn
                // non-zero means delete. Outside EZLab mode, Order_Memory 0 means result tab,
                // anything else means delete.
                if (RunningMode.IsEZLabMode())
                {
                    // acquireTbl[0] is read without a count check, so in EZLab mode an empty
                    // acquire table throws and control jumps to the outer catch.
                    if (0 == orderData.acquireTbl[0].IsEZLabIn)
                    {
                        if (orderData.orderData.IsLabelIndexOrder)
                        {//ラベル+INDEX受付は完了タブに移動しない
                            deleteAllData(orderData.evtData.Order_ID, ref screenEvent, ref orderData);
                        }
                        else if (CCommonConfigXml.configXml.m_VEZLab_Settings.Count > 0)
                        {
                            if (CCommonConfigXml.configXml.m_VEZLab_Settings[0].m_FEZLab_Output_Setting.m_FbSaveImgInCtl == 1)
                            {
                                // The full-scan folder is removed before the order moves to the
                                // result tab; the delete path does not call this method.
                                DeleteEZController_Orders_Tmp(orderData);
                                moveResultOrderTab(ref orderData, ref screenEvent, stateProc, resultReason);
                            }
                            else
                            {
                                deleteAllData(orderData.evtData.Order_ID, ref screenEvent, ref orderData);
                            }
                        }
                        else
                        {
                            DeleteEZController_Orders_Tmp(orderData);
                            moveResultOrderTab(ref orderData, ref screenEvent, stateProc, resultReason);
                        }
                    }
                    else
                    {
                        deleteAllData(orderData.evtData.Order_ID, ref screenEvent, ref orderData);
                    }
                }
                else if (0 == orderData.orderData.Order_Memory)
                {
                    DeleteEZController_Orders_Tmp(orderData);
                    moveResultOrderTab(ref orderData, ref screenEvent, stateProc, resultReason);
                }
                else
                {
                    deleteAllData(orderData.evtData.Order_ID, ref screenEvent, ref orderData);
                }

                // The status XML is deleted only when no scheduler is installed and the setting
                // file exists.
                if (!StatusFileManagement.IsSchedulerInstalled() &&
                    (StatusFileManagement.IsSettingFileExists()))
                {
                    DeleteOrderStatusXML(orderData, resultReason);
                }

                // The comparison is exact and case-sensitive, so any value other than "Off", for
                // example "off", still deletes the temp folder.
                if (CCommonCtrlConfig.contConfig.Debug.Temp_Folder_Delete_SW != "Off")
                {
                    DeleteControllerTempFolder(orderData.evtData.Order_ID);
                }

                DeleteFilmFullScanImage(orderData, true, 0, 0);

                //ラベルプリンタの情報の削除
                if (resultReason != 0)
                {
                    CLabelPrinterOutput labelPrinterOutput = new CLabelPrinterOutput(m_ManageOrderData, m_OrderLog);
                    labelPrinterOutput.DeleteLabelPrintInfo(ref orderData);
                }

                if (RunningMode.IsEZSMMode())
                {
                    COrderEZSMDataAcc.RemoveOrderEZSMData(orderData.evtData.Order_ID);
                }

            }
            catch (Exception ex)
            {
                m_OrderLog.LogToMemory((int)LOGLV.ERROR, string.Format("[{0}] disp_0x0012() Exception : {1} : {2}", orderData.orderData.Order_No_Disp, ex.Message, ex.GetType()));
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
            }
        }

        /// <summary>
        /// Deletes the order's folder under the full-scan image path, including subfolders, only
        /// when the folder exists and the order has at least one frame record; a failed delete is
        /// logged and not rethrown.
        /// </summary>
        private void DeleteEZController_Orders_Tmp(tOrderData orderData)
        {
            string fullScanFolderPath = CCommonConfigXml.getFullScanImageFolderPath() + Path.DirectorySeparatorChar +
                orderData.evtData.Order_ID;
            if (Directory.Exists(fullScanFolderPath))
            {
                List<Frame_Info> tmpFrm_Info;
                m_ManageOrderData.selectFrame_InfosToStruct(orderData.evtData.Order_ID, out tmpFrm_Info);
                if (tmpFrm_Info.Count > 0)
                {
                    try
                    {
                        //注文フォルダDEL
                        Directory.Delete(fullScanFolderPath, true);
                    }
                    catch (Exception ex)
                    {
                        m_OrderLog.LogToMemory((int)LOGLV.ERROR, string.Format("[{0}] DeleteEZController_Orders_Tmp() Exception : {1} : {2}", orderData.orderData.Order_No_Disp, ex.Message, ex.GetType()));
                        CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                    }
                }

            }
        }

        /// <summary>
        /// Removes the order from the screen rather than moving it to the result tab, queues a
        /// total-up event, and moves both states to completion no matter what stateProc was. There
        /// is no try block here, so exceptions surface in disp_0x0012's catch.
        /// </summary>
        private void deleteAllData(string Order_ID, ref List<object> screenEvent, ref tOrderData orderData)
        {
            //EZQA受付の場合、orderdata.EZQA_orderGUIDの値が""以外となっている
            if (orderData.orderData.EZQA_orderGUID != "")
            {
                //テンポラリーパス
                string temporaryStatusDirectory = @"C:\Talnovex\EZQuickAccess\Tmp\Status";
                //ディレクトリ無ければ作成する
                if (!System.IO.Directory.Exists(temporaryStatusDirectory))
                {
                    // Directory creation happens before the path is reassigned; from here on the
                    // variable holds the path of a marker file, not a directory.
                    System.IO.Directory.CreateDirectory(temporaryStatusDirectory);
                }

                //対象のフォルダ作成 
                if (orderData.dispData.status_Disp == eOpeScreenOrderStatus.DELETING ||
                    orderData.dispData.status_Disp == eOpeScreenOrderStatus.PRINT_ERROR)
                {
                    // The suffix carries the display status: DELETING or PRINT_ERROR writes
                    // GUID_2.txt, and every other status writes GUID_1.txt.
                    temporaryStatusDirectory = System.IO.Path.Combine(temporaryStatusDirectory,
                                                                      string.Format("{0}_2.txt", orderData.orderData.EZQA_orderGUID));
                }
                else
                {
                    temporaryStatusDirectory = System.IO.Path.Combine(temporaryStatusDirectory,
                                                                      string.Format("{0}_1.txt", orderData.orderData.EZQA_orderGUID));
                }

                m_OrderLog.LogToMemory((int)LOGLV.INFO,
                                   string.Format("EZQA ステイタスファイル出力  : {0}", temporaryStatusDirectory));

                //存在確認せず、無条件に処理する
                System.IO.FileStream fs = System.IO.File.Create(temporaryStatusDirectory);
                // The file is created empty and closed at once; File.Create overwrites an existing
                // file of the same name, so a repeat call leaves one empty marker.
                fs.Close();
            }

            //受付データの削除
            OpeScreenOrderID sendData = new OpeScreenOrderID();
            sendData.messageID = eOpeScrnMessage.DELETE_ORDER;
            sendData.Order_ID = Order_ID;
            screenEvent.Add(sendData);

            //集計書き込みデータセット
            EventMessageOrderID wData = new EventMessageOrderID();
            // This queues a total-up event for the order even though disp_0x0012 has already
            // called totalCountUp directly.
            wData.MessageID = EvtMsg.SET_QUEUE_TOTAL_UP;
            wData.Order_ID = Order_ID;
            wData.ExInfo = eEventMessageOrderID.TOTALCNTUP;
            m_Queue.EnqueueEvent(wData);

            //登録処理完了
            changeState(0, 0, eOrderState.COMPLETION, ref orderData);
            // State slot 0 is set before slot 1, the same order moveResultOrderTab uses.
            changeState(1, 0, eOrderState.COMPLETION_COMPLETION, ref orderData);

        }

        /// <summary>
        /// Sets the display size, finish time, reason and flags, writes the marker file for orders
        /// that have an EZQA GUID, and sends the result-tab and complete-count screen events. It
        /// then sets the completion states and queues the register and delete events. Any exception
        /// is logged and stops the remaining steps.
        /// </summary>
        private void moveResultOrderTab(ref tOrderData orderData, ref List<object> screenEvent, bool stateProc, eOpeScreenOrderResultReason resultReason)
        {
            try
            {
                //画面描画用データ移動
                OpeScreenOrderItemEvent IDs = new OpeScreenOrderItemEvent();

                // Size sources, each in MB: the edit image folders when IsEditImageLoad is 1, the
                // first ISO file for DVD orders, and otherwise the DB file total if no size is set
                // yet.
                if (1 == orderData.acquireTbl[0].IsEditImageLoad)
                {
                    orderData.dispData.Size = getEditImageFolderSize(orderData.evtData.Order_ID);
                }
                else if (orderData.dispData.IsWGDVDOrder)
                {
                    //WinGoldの場合はDVDファイルが大きくここで集計すると時間が延びるので、ISOのファイルサイズを取得する
                    try
                    {
                        if (0 < orderData.orderData.WGOrderInfo.ISOImagePath.Count)
                        {
                            FileInfo fileInfo = new FileInfo(orderData.orderData.WGOrderInfo.ISOImagePath[0]);
                            // Bytes become MB by dividing twice by 1024; for example, 52428800
                            // bytes gives 50.0.
                            orderData.dispData.Size = fileInfo.Length / 1024.0 / 1024.0;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure here leaves Size at its prior value and the method carries on.
                        m_OrderLog.LogToMemory((int)LOGLV.ERROR, string.Format("Exception : {0} : {1}", ex.Message, ex.GetType().ToString()));
                        CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                    }
                }
                else
                {
                    // A non-zero size computed earlier is kept; it is only filled in when still
                    // exactly 0.0.
                    if (0.0 == orderData.dispData.Size)
                    {
                        //画像フォルダの合計サイズを取得(単位は[MB])
                        orderData.dispData.Size = m_dbFunc.getTotalFileSize(orderData.evtData.Order_ID)
                            / 1024.0 / 1024.0;
                    }
                }

                orderData.dispData.finished = DateTime.Now;     // Set the completion time
                orderData.dispData.resultReason = resultReason;

                orderData.dispData.DeletingFlg = false;         // Because the process was completed
                orderData.dispData.OrderProcessing = false; // Because the process was completed

                // Assigned after the size, time and flags are updated, so the screen event carries
                // the final values.
                IDs.item = orderData.dispData;
                IDs.messageID = eOpeScrnMessage.MOVE_RESULT_ORDER_TAB;
                //EZQA受付の場合、orderdata.EZQA_orderGUIDの値が""以外となっている
                if (orderData.orderData.EZQA_orderGUID != "")
                {
                    //テンポラリーパス
                    string temporaryStatusDirectory = @"C:\Talnovex\EZQuickAccess\Tmp\Status";
                    //ディレクトリ無ければ作成する
                    if (!System.IO.Directory.Exists(temporaryStatusDirectory))
                    {
                        System.IO.Directory.CreateDirectory(temporaryStatusDirectory);
                    }

                    //対象のフォルダ作成 
                    if (orderData.dispData.status_Disp == eOpeScreenOrderStatus.DELETING ||
                        orderData.dispData.status_Disp == eOpeScreenOrderStatus.PRINT_ERROR)
                    {
                        temporaryStatusDirectory = System.IO.Path.Combine(temporaryStatusDirectory,
                                                                          string.Format("{0}_2.txt", orderData.orderData.EZQA_orderGUID));
                    }
                    else
                    {
                        temporaryStatusDirectory = System.IO.Path.Combine(temporaryStatusDirectory,
                                                                          string.Format("{0}_1.txt", orderData.orderData.EZQA_orderGUID));
                    }

                    m_OrderLog.LogToMemory((int)LOGLV.INFO,
                                       string.Format("EZQA ステイタスファイル出力  : {0}", temporaryStatusDirectory));

                    //存在確認せず、無条件に処理する
                    System.IO.FileStream fs = System.IO.File.Create(temporaryStatusDirectory);
                    fs.Close();
                }

                // The call takes only the order ID, so it is made once per entry, and not at all
                // when printOutImageTbl is empty.
                for (int Cnt3 = 0; Cnt3 < orderData.printOutImageTbl.Count; Cnt3++)
                {
                    m_OD4P.DeleteJobInfList(orderData.evtData.Order_ID);
                }
                // MOVE_RESULT_ORDER_TAB is added before SET_COMPLETE_COUNT, so the screen sees the
                // move before the count refresh.
                screenEvent.Add(IDs);

                OpeScreenMessageOnly wEv = new OpeScreenMessageOnly();
                wEv.messageID = eOpeScrnMessage.SET_COMPLETE_COUNT;
                screenEvent.Add(wEv);

                //登録処理完了
                changeState(0, 0, eOrderState.COMPLETION, ref orderData);
                // stateProc picks the second state: true gives COMPLETION_COMPLETION, false gives
                // COMPLETION_INCOMPLETION.
                if (stateProc)
                {
                    changeState(1, 0, eOrderState.COMPLETION_COMPLETION, ref orderData);
                }
                else
                {
                    changeState(1, 0, eOrderState.COMPLETION_INCOMPLETION, ref orderData);
                }

                //集計書き込みデータセット
                EventMessageOrderID wData = new EventMessageOrderID();
                EventMessageOrderID wDataDEL = new EventMessageOrderID();
                wData.MessageID = EvtMsg.SET_REGINFO_ALL_BYTABLE;
                wDataDEL.MessageID = EvtMsg.DELETE_ORDERINFO_BYTABLE;
                wData.Order_ID = orderData.evtData.Order_ID;
                wDataDEL.Order_ID = orderData.evtData.Order_ID;
                wData.Order_No_Disp = orderData.orderData.Order_No_Disp;
                wDataDEL.Order_No_Disp = orderData.orderData.Order_No_Disp;
                // The register-all event is queued before the delete-info event for the same
                // order.
                m_Queue.EnqueueEvent(wData);
                m_Queue.EnqueueEvent(wDataDEL);


                //1回ボタン押下受付のみ、Update日付をセット
                if (resultReason == 0)
                {
                    EventMessageOrderID wDataUp = new EventMessageOrderID();
                    wDataUp.MessageID = EvtMsg.UPDATE_TOTALCNTUP_DATE;
                    wDataUp.Order_ID = orderData.evtData.Order_ID;
                    m_Queue.EnqueueEvent(wDataUp);
                }

            }
            catch (Exception ex)
            {
                m_OrderLog.LogToMemory((int)LOGLV.ERROR, "moveResultOrderTab() Exception : " + ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
            }
        }

        /// <summary>
        /// 第1表示順へ移動させる場合(true)
        /// </summary>
        private void disp_0x0010(tOrderData orderData, ref List<object> screenEvent, bool updateFlg)
        {
            // An order already in COMPLETION in state slot 0 produces no move event.
            if (orderData.state00[0] != eOrderState.COMPLETION)
            {
                OpeScreenOrderItemEvent IDs = new OpeScreenOrderItemEvent();
                IDs.item = orderData.dispData;
                IDs.updateFlg = updateFlg;
                IDs.messageID = eOpeScrnMessage.MOVE_IN_LINE_NUMBER;
                screenEvent.Add(IDs);
            }
        }

        /// <summary>
        /// 第3表示順へ強制的に移動させる場合(true)
        /// </summary>
        private void disp_0x0040(tOrderData orderData, ref List<object> screenEvent, bool updateFlg)
        {
            // Unlike disp_0x0010, this has no state check, so the move event is always queued.
            OpeScreenOrderItemEvent IDs = new OpeScreenOrderItemEvent();
            IDs.item = orderData.dispData;
            IDs.updateFlg = updateFlg;
            IDs.messageID = eOpeScrnMessage.MOVE_INCOMPLETION_NUMBER_FORCE;
            screenEvent.Add(IDs);
        }

        /// <summary>
        /// Sums the sizes of each frame's original image source folder and returns MB; for example,
        /// two folders of 1048576 bytes give 2.0. A frame that fails is logged and skipped, and the
        /// others still count.
        /// </summary>
        private double getEditImageFolderSize(string Order_ID)
        {
            double editImageFileSize = 0;
            try
            {
                List<ZENROTIX.Controller.Common.XMLACC.Frame_Info> frm_Infos;
                m_ManageOrderData.selectFrame_InfosToStruct(Order_ID, out frm_Infos);

                //ShootCoverから渡された特定のフォルダ配下のみ
                for (int Cnt1 = 0; Cnt1 < frm_Infos.Count; ++Cnt1)
                {
                    // The shared disk lock is taken and released once per frame rather than around
                    // the whole loop.
                    lock (CDiskManagement.m_CDiskManagementLockObject)
                    {
                        try
                        {
                            uint iClusterSize = 0;
                            uint iSectorSize = 0;

                            // The cluster and sector sizes are read first and passed to the size
                            // routine, so each folder is measured with its own volume's values.
                            CDiskManagement.GetClusterInfo(frm_Infos[Cnt1].m_FOriginal_Image_Source.m_FFile_Path + Path.DirectorySeparatorChar, ref iClusterSize, ref iSectorSize);
                            editImageFileSize += CDiskManagement.GetDirectoryFileSize(frm_Infos[Cnt1].m_FOriginal_Image_Source.m_FFile_Path,
                                iClusterSize, iSectorSize);
                        }
                        catch (Exception ex)
                        {
                            m_OrderLog.LogToMemory((int)LOGLV.ERROR, "getEditImageFolderSize(lock) : " + ex.Message + " : " + ex.GetType());
                            CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                m_OrderLog.LogToMemory((int)LOGLV.ERROR, "getEditImageFolderSize() : " + ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
            }

            //[MB]単位に統一
            return editImageFileSize / 1024.0 / 1024.0;
        }

        /// <summary>
        /// Recursively deletes the order's folder under ..\tmp; GetFullPath resolves this against
        /// the process's current directory. A missing folder or other error is only logged, and no
        /// stack trace is written.
        /// </summary>
        private void DeleteControllerTempFolder(string Order_ID)
        {
            try
            {
                string strDeleteFolderPath = System.IO.Path.GetFullPath("..\\tmp\\" + Order_ID);
                System.IO.Directory.Delete(strDeleteFolderPath, true);

            }
            catch (Exception ex)
            {
                m_OrderLog.LogToMemory((int)LOGLV.ERROR, "DeleteControllerTempFolder() : " + ex.Message + " : " + ex.GetType());
            }
        }



        /// <summary>
        /// Print error shows PRINT_ERROR and sets errFlag to 1; otherwise both statuses become
        /// INCOMPLETION and errFlag is left as it was.
        /// </summary>
        private void procPrinterError(tOrderData orderData)
        {
            if (orderData.printError)
            {
                orderData.dispData.status_Disp = eOpeScreenOrderStatus.PRINT_ERROR;
                orderData.dispData.status_Proc = eOpeScreenOrderStatus.INCOMPLETION;
                orderData.dispData.errFlag = 1;
            }
            else
            {
                orderData.dispData.status_Disp = eOpeScreenOrderStatus.INCOMPLETION;
                orderData.dispData.status_Proc = eOpeScreenOrderStatus.INCOMPLETION;
            }
        }


    }
}
