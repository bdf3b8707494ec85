/*
 * Tallies how many sheets an order puts on each of three paper-size counters (L size, six-cut and
 * long), passed in by ref, by sending each group of prints through UpdateNum4PrintSize. Separate
 * methods feed normal prints, index prints, labels and price sheets. GetPrtNumPerPaperSizeReduce
 * counts only finished prints and passes true as the last UpdateNum4PrintSize argument, where all
 * the other tallies pass false. The counters carry over between calls, so a caller can run several
 * of these methods on the same three variables. Helpers also work out media output counts, and
 * whether an order is the last one in its media group, from the shared tOrderData and tWholeData.
 * Most methods catch their own exceptions and log them, so a failure leaves the counters holding
 * whatever had been added up to that point.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using System.IO;

using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using static ZENROTIX.OutDeviceIf.OutDeviceRenveRex;
using ZENROTIX.Controller.ManageQueue;
namespace ZENROTIX.Controller.ManageOrder
{
    public partial class MainControl
    {
        /// <summary>
        /// オーダー情報が異常終了かを調べて返す
        /// </summary>
        /// <param name="orderData">オーダー情報</param>
        /// <returns>true:異常終了オーダー / false:それ以外</returns>
        public static bool IsStopOrErrorOrder(ref tOrderData orderData)
        {
            // Starts false, so any display status other than the three listed below gives false.
            bool ret = false;

            // Only the display status is tested; the judge and acquire tables have no effect on
            // the result.
            if ((eOpeScreenOrderStatus.TENPONAIDENSAN == orderData.dispData.status_Disp) ||
                (eOpeScreenOrderStatus.TENPONAIRYOSYUUKYU == orderData.dispData.status_Disp) ||
                (eOpeScreenOrderStatus.SAGYOU == orderData.dispData.status_Disp))
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Adds the order's normal prints to the counters. Judged items are used once the judge
        /// table is complete, and acquired items with deemed C-size settings are used before that;
        /// both paths pass false to UpdateNum4PrintSize.
        /// </summary>
        public static void GetNormalPrtNumPerPaperSize(ref tOrderData orderData, 
            ref int uLSizeNum, ref int uSixCutNum, ref int uLongSizeNum,
            PrintCH_Settings printCH, bool isDevelopOrder)
        {
            try
            {
                // Working values for the paper lookup, reused for every item in the loops below.
                uint uPaperTypeNum = 0;
                uint uPaperWidthImg = 0;
                uint uFeed = 0;
                ePAPERSIZE ePaperSize;

                // Once judging has finished, each judged item's own CPHSize decides its paper;
                // until then only the acquire table exists, and the else branch estimates.
                if (eEndMark.COMPLETION == orderData.judgeTblEndMark)
                {
                    // Every item in every judge entry is counted on its own, so an order with 2
                    // entries of 3 items makes 6 UpdateNum4PrintSize calls.
                    for (int j = 0; j < orderData.judgeTbl.Count; j++)
                    {
                        for (int k = 0; k < orderData.judgeTbl[j].item.Count; k++)
                        {
                            //標準仕様選択
                            switch (orderData.judgeTbl[j].item[k].CPHSize)
                            {
                                // The C and P sizes each read their own print settings; paper type
                                // number and feed come from the same settings block.
                                case (uint)eCPHSizeSelect.LABSIZE_C:
                                    uPaperTypeNum = printCH.m_FPrint_Setting.m_FPrint_C_Size.m_FPaper_Type_No;
                                    uPaperWidthImg = GetPaperWidth(printCH, uPaperTypeNum);
                                    uFeed = printCH.m_FPrint_Setting.m_FPrint_C_Size.m_FFeed;
                                    break;

                                case (uint)eCPHSizeSelect.LABSIZE_P:
                                    uPaperTypeNum = printCH.m_FPrint_Setting.m_FPrint_P_Size.m_FPaper_Type_No;
                                    uPaperWidthImg = GetPaperWidth(printCH, uPaperTypeNum);
                                    uFeed = printCH.m_FPrint_Setting.m_FPrint_P_Size.m_FFeed;
                                    break;

                                // Any CPHSize value other than C or P, including unknown ones,
                                // falls back to the H-size settings.
                                default:
                                    uPaperTypeNum = printCH.m_FPrint_Setting.m_FPrint_H_Size.m_FPaper_Type_No;
                                    uPaperWidthImg = GetPaperWidth(printCH, uPaperTypeNum);
                                    uFeed = printCH.m_FPrint_Setting.m_FPrint_H_Size.m_FFeed;
                                    break;
                            }
                            // Paper width from the paper type table, together with the feed
                            // length, picks the ePAPERSIZE bucket for this item.
                            ePaperSize = GetPaperSize(uPaperWidthImg, uFeed);

                            //出力枚数
                            uint prtNum = 0;
                            // Album prints take their count from albumPrintRep; every other print
                            // type uses PrintRept.
                            if (eOrderDataJudge_PrintType.ALBUM_PRINT == orderData.judgeTbl[j].item[k].printType)
                            {
                                prtNum = orderData.judgeTbl[j].item[k].albumPrintRep;
                            }
                            else
                            {
                                prtNum = orderData.judgeTbl[j].item[k].PrintRept;
                            }

                            //更新
                            UpdateNum4PrintSize(ref uLSizeNum, ref uSixCutNum, ref uLongSizeNum, ePaperSize, prtNum, false);
                        }
                    }
                }
                else
                {
                    // A develop order is counted as one fixed C-size tally of L_SETTING_NUM and
                    // returns at once, so its acquire table is never read here.
                    if (isDevelopOrder)
                    {//現像オーダの場合：読み飛ばし対応
                        // The deemed size always comes from the C-size settings (see
                        // GetDeemedData4NormalPrint).
                        GetDeemedData4NormalPrint(printCH, out ePaperSize);//標準仕様決定：読み飛ばしオーダ専用
                        UpdateNum4PrintSize(ref uLSizeNum, ref uSixCutNum, ref uLongSizeNum, ePaperSize, L_SETTING_NUM, false);//更新
                        return;
                    }

                    // Before judging has finished, the sizes are estimated from the acquire table.
                    for (int j = 0; j < orderData.acquireTbl.Count; j++)
                    {
                        // An INDEX-mode acquire entry counts exactly one C-size sheet, whatever
                        // the size of its item list.
                        if (eAcquireItemJudgeMode.INDEX == orderData.acquireTbl[j].JudgeMode)
                        {
                            GetDeemedData4NormalPrint(printCH, out ePaperSize);//標準仕様決定：インデックス
                            UpdateNum4PrintSize(ref uLSizeNum, ref uSixCutNum, ref uLongSizeNum, ePaperSize, 1, false);//更新
                            continue;
                        }

                        // For other entries, each acquired item counts as one print group at the
                        // deemed C size.
                        for (int k = 0; k < orderData.acquireTbl[j].item.Count; k++)
                        {
                            //標準仕様選択
                            GetDeemedData4NormalPrint(printCH, out ePaperSize);

                            //出力枚数
                            uint prtNum = printCH.m_FPrint_Setting.m_FOutPrintCount;
                            // The print count defaults to the configured output count. It is
                            // replaced by the first reorder setting's nPrintRept only when a
                            // reorder setting exists and its bPrintRept flag is set; later reorder
                            // entries are ignored.
                            if ((0 < orderData.dispData.ReorderSettings.Count) && (orderData.dispData.ReorderSettings[0].bPrintRept))
                            {
                                prtNum = orderData.dispData.ReorderSettings[0].nPrintRept;
                            }
                            //更新
                            UpdateNum4PrintSize(ref uLSizeNum, ref uSixCutNum, ref uLongSizeNum, ePaperSize, prtNum, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the tally here, and prints added before it stay in the
                // counters.
                CCommonLog.ctrCommonLog.LogToMemory(ZENROTIX.COMMON.LOG.LogLevel.ERR_LOG, "[FINISH TIME]  Exception : GetNormalPrtNumPerPaperSize()");
                CCommonLog.ctrCommonLog.LogToMemory(ZENROTIX.COMMON.LOG.LogLevel.ERR_LOG, ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, ex.StackTrace);
            }
        }

        /// <summary>
        /// Adds index sheets to the counters. The paper for a develop order comes from the film
        /// code of piece 1; for other orders each acquire entry picks its paper from its media and
        /// film kind. GetIndexPaperSize must succeed before anything is added for an entry.
        /// </summary>
        public static void GetIndexPrtNumPerPaperSize(ref tOrderData orderData, string orderID,
            ref int uLSizeNum, ref int uSixCutNum, ref int uLongSizeNum, 
            PrintCH_Settings printCH, bool isDevelopOrder, ZENROTIX.DB.manageOrder.manageOrderData manageOrderData)
        {
            try
            {
                uint uPaperTypeNum = 0;
                uint uPaperWidthImg = 0;
                Int32 iPaperTypeID = 0;
                uint uIndexPrtNum = 0;
                Int32 iMaxIndexNum = 0;
                uint uFilmCode = 0;
                ePAPERSIZE ePaperSize = default(ePAPERSIZE);


                CONFIGXML configData;
                // The configuration saved for this order is loaded once and reused for every
                // paper-size and index-count lookup below.
                manageOrderData.selectConfigXmlToStruct(orderID, out configData);

                // A develop order is handled as a single piece with ID 1 and returns without
                // reading the acquire table.
                if (isDevelopOrder)
                {//現像オーダへの対応
                    Piece_Info pieceInfo = new Piece_Info();
                    string xmlPath;
                    // Only the first scanning info of the piece is read to get the film code.
                    manageOrderData.selectPiece_InfoToStruct(orderID, 1, out xmlPath, ref pieceInfo);
                    uFilmCode = pieceInfo.m_VScanning_Info[0].m_FFilm_Code;
                    FilmeType filmType = CheckFilmCode.FilmCodeAnalysis(uFilmCode);
                    // A film code that analyses as eOther stops the method, and no index sheets
                    // are counted for the order.
                    if (FilmeType.eOther == filmType)
                    {
                        CCommonLog.ctrCommonLog.LogToMemory(
                            ZENROTIX.COMMON.LOG.LogLevel.ERR_LOG, "[FINISH TIME]  GetPaperLengthMin4Index() FilmeType.eOther == filmType");
                        return;
                    }

                    // 240 film uses the 240 index settings; every other recognised film type uses
                    // the 135 settings.
                    if (FilmeType.e240Film == filmType)
                    {
                        uPaperTypeNum = printCH.m_FIndex_Print_Setting.m_FIndex_240.m_FPaper_Type_No;
                        iPaperTypeID = (int)printCH.m_FIndex_Print_Setting.m_FIndex_240.m_FIndex_ID;
                    }
                    else
                    {
                        uPaperTypeNum = printCH.m_FIndex_Print_Setting.m_FIndex_135.m_FPaper_Type_No;
                        iPaperTypeID = (int)printCH.m_FIndex_Print_Setting.m_FIndex_135.m_FIndex_ID;
                    }

                    // Width is read once; the loop below then finds the matching paper type
                    // entries, which GetIndexPaperSize needs for the minimum length.
                    uPaperWidthImg = GetPaperWidth(printCH, uPaperTypeNum);
                    // Each paper type entry whose number matches is processed, so if two entries
                    // matched, the sheets would be counted twice.
                    for (int i = 0; i < printCH.m_FPaper_Setting.m_VPaper_Type.Count; i++)
                    {
                        if (printCH.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No == uPaperTypeNum)
                        {
                            // A failed size lookup (minimum length or maximum index count of zero)
                            // returns with nothing counted for this order.
                            if (false == GetIndexPaperSize(printCH, uPaperWidthImg, iPaperTypeID, uFilmCode, pieceInfo,
                                printCH.m_FPaper_Setting.m_VPaper_Type[i], configData,
                                ref ePaperSize, ref iMaxIndexNum))
                            {
                                CCommonLog.ctrCommonLog.LogToMemory(
                                    ZENROTIX.COMMON.LOG.LogLevel.ERR_LOG, 
                                    "[FINISH TIME]  GetPaperLengthMin4Index() GetIndexPaperSize == false DevelopOrder");
                                return;
                            }

                            //最大印画枚数で、用紙長さ割る列数
                            int iIdxPrintNumInPaperSize = 0;
                            // Turns the maximum number of frames per index sheet into a sheet
                            // count for 24 frames, rounding up. For example, a maximum of 6 gives
                            // 24/6 = 4, and a maximum of 5 gives 24/5 = 4 with remainder 4, so 5.
                            if (0 != iMaxIndexNum)
                            {
                                // The zero check above keeps this modulo and the division from
                                // failing; a maximum of 0 leaves the count at 0.
                                if ((0 == (24 % iMaxIndexNum)))
                                {
                                    iIdxPrintNumInPaperSize = 24 / iMaxIndexNum;
                                }
                                else
                                {
                                    iIdxPrintNumInPaperSize = (24 / iMaxIndexNum) + 1;
                                }
                            }

                            // Sheets per index times the first index repeat of the piece; for
                            // example 5 sheets with a repeat of 2 counts 10.
                            uIndexPrtNum = (uint)(((uint)pieceInfo.m_VIndex_Info[0].m_VIndexRept[0]) * iIdxPrintNumInPaperSize);

                            UpdateNum4PrintSize(ref uLSizeNum, ref uSixCutNum, ref uLongSizeNum, ePaperSize, uIndexPrtNum, false);
                        }
                    }
                }
                else
                {
                    // Each acquire entry is looked up by its own Piece_ID and counted on its own.
                    for (int k = 0; k < orderData.acquireTbl.Count; k++)
                    {
                        Piece_Info pieceInfo = new Piece_Info();
                        string xmlPath;
                        manageOrderData.selectPiece_InfoToStruct(orderID, orderData.acquireTbl[k].Piece_ID, out xmlPath, ref pieceInfo);

                        // Network and CD media choose 240 or 135 index settings by film kind and
                        // read the film code of the piece; other media use the media index
                        // settings with a film code of 0.
                        if ((eAcquireItemMedia.NETWORK == orderData.acquireTbl[k].media) || (eAcquireItemMedia.CD == orderData.acquireTbl[k].media))
                        {
                            if (eAcquireItemFilmKind._240FILM == orderData.acquireTbl[k].filmKind)
                            {
                                uPaperTypeNum = printCH.m_FIndex_Print_Setting.m_FIndex_240.m_FPaper_Type_No;
                                iPaperTypeID = (int)printCH.m_FIndex_Print_Setting.m_FIndex_240.m_FIndex_ID;
                            }
                            else
                            {
                                uPaperTypeNum = printCH.m_FIndex_Print_Setting.m_FIndex_135.m_FPaper_Type_No;
                                iPaperTypeID = (int)printCH.m_FIndex_Print_Setting.m_FIndex_135.m_FIndex_ID;
                            }
                            uFilmCode = pieceInfo.m_VScanning_Info[0].m_FFilm_Code;
                        }
                        else
                        {
                            uPaperTypeNum = printCH.m_FIndex_Print_Setting.m_FIndex_Media.m_FPaper_Type_No;
                            iPaperTypeID = (int)printCH.m_FIndex_Print_Setting.m_FIndex_Media.m_FIndex_ID;
                            uFilmCode = 0;
                        }


                        uPaperWidthImg = GetPaperWidth(printCH, uPaperTypeNum);

                        // As in the develop branch, each matching paper type entry adds its own
                        // count.
                        for (int i = 0; i < printCH.m_FPaper_Setting.m_VPaper_Type.Count; i++)
                        {
                            if (printCH.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No == uPaperTypeNum)
                            {
                                // A failure here returns at once, and entries already counted in
                                // earlier iterations stay in the counters.
                                if (false == GetIndexPaperSize(printCH, uPaperWidthImg, iPaperTypeID, uFilmCode, pieceInfo,
                                    printCH.m_FPaper_Setting.m_VPaper_Type[i], configData,
                                    ref ePaperSize, ref iMaxIndexNum))
                                {
                                    CCommonLog.ctrCommonLog.LogToMemory(
                                        ZENROTIX.COMMON.LOG.LogLevel.ERR_LOG, 
                                        "[FINISH TIME]  GetPaperLengthMin4Index() GetIndexPaperSize == false NormalOrder");

                                    return;
                                }

                                //最終結果を待って、最大可能インデックス枚数受信してから、用紙サイズを計算する 
                                if (eEndMark.COMPLETION == orderData.judgeTblEndMark)
                                {
                                    // After judging, the index count for acquire position k is
                                    // cached in m_IndexPrintNum on the order passed by ref, so
                                    // later calls reuse it instead of calling GetIndexPrintNum
                                    // again. A position not yet cached is computed and appended.
                                    if ( orderData.m_IndexPrintNum.Count <= k )
                                    {
                                        //最大枚数取得
                                        uIndexPrtNum = GetIndexPrintNum(ref orderData, printCH, pieceInfo, configData, manageOrderData);
                                        //次回のためにリスト化
                                        orderData.m_IndexPrintNum.Add( uIndexPrtNum );
                                    }
                                    else if ( orderData.m_IndexPrintNum.Count > k )
                                    {
                                        //最大枚数取得
                                        uIndexPrtNum = orderData.m_IndexPrintNum[k];
                                    }
                                    else
                                    {
                                        //最大枚数取得
                                        uIndexPrtNum = GetIndexPrintNum(ref orderData, printCH, pieceInfo, configData, manageOrderData);
                                    }

                                }
                                else
                                {
                                    // Before judging has finished, the first index repeat of the
                                    // piece stands in for the final count.
                                    uIndexPrtNum = pieceInfo.m_VIndex_Info[0].m_VIndexRept[0];
                                }

                                // As with normal prints, index sheets are added with false as the
                                // last argument.
                                UpdateNum4PrintSize(ref uLSizeNum, ref uSixCutNum, ref uLongSizeNum, ePaperSize, uIndexPrtNum, false);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CCommonLog.ctrCommonLog.LogToMemory(ZENROTIX.COMMON.LOG.LogLevel.ERR_LOG, "[FINISH TIME]  Exception : GetIndexPrtNumPerPaperSize()");
                CCommonLog.ctrCommonLog.LogToMemory(ZENROTIX.COMMON.LOG.LogLevel.ERR_LOG, ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, ex.StackTrace);
            }
        }

        /// <summary>
        /// インデックスのプリントサイズを取得
        /// </summary>
        /// <param name="printCH"></param>
        /// <param name="idxPaperW"></param>
        /// <param name="indexID"></param>
        /// <param name="filmCode"></param>
        /// <param name="pieceInfo"></param>
        /// <param name="paperType"></param>
        /// <param name="configData"></param>
        /// <param name="paperSize"></param>
        /// <param name="maxIndexNum"></param>
        /// <returns></returns>
        public static bool GetIndexPaperSize(PrintCH_Settings printCH,
            uint idxPaperW, Int32 indexID, uint filmCode, Piece_Info pieceInfo, Paper_Type paperType, CONFIGXML configData,
            ref ePAPERSIZE paperSize, ref Int32 maxIndexNum)
        {
            // A minimum feed length of zero for this paper type makes the lookup fail, and
            // paperSize is left unchanged.
            int iPaperLengthMin = GetPaperLengthMin4Index(printCH, paperType);
            if (0 == iPaperLengthMin)
            {
                CCommonLog.ctrCommonLog.LogToMemory(ZENROTIX.COMMON.LOG.LogLevel.ERR_LOG, "[FINISH TIME]  GetIndexPaperSize() 最小送り長さ == 0");
                return false;
            }

            // The maximum number of index frames per sheet depends on the index ID, the order's
            // configuration and the film code; zero also makes the lookup fail.
            maxIndexNum = ZENROTIX.OutImageCreate.IndexPrint.GetMaxIndexNum(indexID, configData, filmCode);
            if (0 == maxIndexNum)
            {
                CCommonLog.ctrCommonLog.LogToMemory(ZENROTIX.COMMON.LOG.LogLevel.ERR_LOG, "[FINISH TIME]  GetIndexPaperSize() 最大可能インデックス枚数 == 0");
                return false;
            }

            // The sheet length is computed from the first index ID of the piece's first index
            // info, the frame maximum, the minimum length and the paper width.
            uint paperLength = (uint)ZENROTIX.OutImageCreate.IndexPrint.GetIndexPrintLength((Int32)pieceInfo.m_VIndex_Info[0].m_VIndex_ID[0],
                maxIndexNum, configData, iPaperLengthMin, (int)idxPaperW, filmCode);

            uint FFeed = printCH.m_FPrint_Setting.m_FPrint_C_Size.m_FFeed;

            // Width and computed length pick the bucket, which goes back through the ref
            // paperSize; maxIndexNum has already been set for the caller's sheet count.
            paperSize = GetPaperSize(idxPaperW, paperLength);

            return true;
        }


        /// <summary>
        /// OrderDataの案分ステータスに応じて、用紙サイズ毎の媒体出力枚数を決定
        /// </summary>
        /// <param name="messageID"></param>
        /// <param name="inEvent"></param>
        /// <param name="orderData"></param>
        /// <param name="wholeData"></param>
        /// <param name="mediaRept"></param>
        /// <param name="orderID"></param>
        public static void GetMediaOutNum(ManageQueue.EvtMsg messageID, object inEvent, ref tOrderData orderData, ref tWholeData wholeData, ref int mediaRept, string orderID)
        {
            // Sets mediaRept to the number of media copies still to be output for this order. Zero
            // is returned for orders that are not shared-order updates or that have a media error.
            try
            {
                // Both early exits set mediaRept to 0 before returning, so the caller never keeps
                // a stale value.
                if (!orderData.orderData.IsUpdateOrder)
                {//共有オーダー処理でないオーダー
                    mediaRept = 0;
                    return;
                }

                if (orderData.orderData.IsMediaError)
                {//媒体出力エラーオーダー
                    mediaRept = 0;
                    return;
                }

                //オーダ全体の媒体枚数
                if (0 != orderData.orderData.FixedMediaOutNum)
                {//このオーダは、案分ステータスである。
                    // When a fixed total exists (the split case), the remaining count is that
                    // total minus what has already been written.
                    mediaRept = (int)orderData.orderData.FixedMediaOutNum;

                    //MCPPの案分場合は、出力結果を貯めておく
                    if ((MessageID.PRICEPRINT_COPY_RESULT_OK == (MessageID)messageID) || (MessageID.PRICEPRINT_COPY_RESULT_NG == (MessageID)messageID))
                    {
                        //枚数出力
                        EventMessageCopyResult eventData = (EventMessageCopyResult)inEvent;
                        // For a price-print copy result, OK or NG, the copies written by this
                        // event are added to MediaOutNum. This changes the order passed by ref, so
                        // each call with a result event adds again.
                        orderData.orderData.MediaOutNum += eventData.pCopyResult.nWroteNum;
                    }
                    //出力枚数を減らす
                    if (0 < orderData.orderData.MediaOutNum)
                    {
                        // For example, a fixed total of 10 with 3 already written, plus 2 in this
                        // event, gives MediaOutNum 5 and mediaRept 5; nothing checks whether the
                        // result goes below zero.
                        mediaRept = mediaRept - (int)orderData.orderData.MediaOutNum;
                    }
                }
                else
                {
                    //このオーダは、非案分。オーダ全体の媒体枚数を媒体用紙のサイズ毎に出すときは、オーダー全体の出力枚数設定を取る
                    mediaRept = (int)orderData.orderData.OutMediaRept;
                }
            }
            catch (Exception ex)
            {
                CCommonLog.ctrCommonLog.LogToMemory(ZENROTIX.COMMON.LOG.LogLevel.ERR_LOG, "[FINISH TIME]  Exception : GetMediaOutNum()");
                CCommonLog.ctrCommonLog.LogToMemory(ZENROTIX.COMMON.LOG.LogLevel.ERR_LOG, ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, ex.StackTrace);
            }
        }

        /// <summary>
        /// このオーダーは、メイン媒体ジョブなのかを判定
        /// サブオーダー分割において、最終オーダーだけが、メイン媒体ジョブである。
        /// </summary>
        /// <param name="wholeData"></param>
        /// <param name="orderID"></param>
        public static bool CheckMainOrder4Media(ref tWholeData wholeData, string orderID)
        {
            // Index of the media group that holds orderID; it stays -1 if no group contains it.
            int mediaOutIdx = -1;
            bool isContain = false;
            string finalOrderID = string.Empty;

            //媒体ジョブかどうか、メイン媒体ジョブかどうか
            bool isMainMediaJob = true;

            try
            {
                //もし、媒体ジョブだったら、メイン媒体ジョブかどうか判定する
                if ( 0 < wholeData.mediaOut.Count )
                {
                    // Searches the groups in order and stops at the first group that contains
                    // orderID, so only that group decides the result.
                    for ( int idx = 0; idx < wholeData.mediaOut.Count; idx++ )
                    {
                        for ( int idx2 = 0; idx2 < wholeData.mediaOut[ idx ].Order_IDs.Count; idx2++ )
                        {
                            if ( wholeData.mediaOut[ idx ].Order_IDs[ idx2 ] == orderID )
                            {
                                mediaOutIdx = idx;
                                isContain = true;
                                break;
                            }
                        }
                        if ( isContain )
                        {
                            break;
                        }
                    }
                }

                // An order is a sub-job only when it sits in a media group and is not the last ID
                // in it. With Order_IDs A, B, C, the ID B gives false, while C, or an order in no
                // group, gives true.
                if ( isContain )// 媒体ジョブだったら
                {
                    finalOrderID = wholeData.mediaOut[ mediaOutIdx ].Order_IDs[ wholeData.mediaOut[ mediaOutIdx ].Order_IDs.Count - 1 ];
                    if ( finalOrderID != orderID )
                    {
                        isMainMediaJob = false;
                    }
                }
            }
            catch ( Exception ex )
            {
                CCommonLog.ctrCommonLog.LogToMemory( ZENROTIX.COMMON.LOG.LogLevel.ERR_LOG, "[FINISH TIME]  Exception : CheckMainOrder4Media()" );
                CCommonLog.ctrCommonLog.LogToMemory( ZENROTIX.COMMON.LOG.LogLevel.ERR_LOG, ex.Message + " : " + ex.GetType() );
                CCommonLog.putLogStackTrace( CCommonLog.ctrCommonLog, ex.StackTrace );
            }

            // If an exception occurs, it is logged and the value reached so far is returned, which
            // is true unless the comparison above already cleared it.
            return isMainMediaJob;
        }


        /// <summary>
        /// 用紙サイズ毎のラベル印画枚数を取得する
        /// </summary>
        /// <param name="orderData"></param>
        /// <param name="wholeData"></param>
        /// <param name="uLSizeNum"></param>
        /// <param name="uSixCutNum"></param>
        /// <param name="uLongSizeNum"></param>
        /// <param name="printCH"></param>
        /// <param name="orderInfo"></param>
        /// <param name="labelRept"></param>
        /// <param name="eLbPaperSize"></param>
        /// <returns></returns>
        public static bool GetLabelPrtNumPerPaperSize(ref tOrderData orderData, ref tWholeData wholeData,
            ref int uLSizeNum, ref int uSixCutNum, ref int uLongSizeNum,
            PrintCH_Settings printCH, Order_Info orderInfo, uint labelRept, ref ePAPERSIZE eLbPaperSize)
        {
            try
            {
                uint uPaperTypeNum = 0;
                uint uPaperWidthImg = 0;

                // Labels always use the paper type set in the output media settings, whatever the
                // order's print sizes are.
                uPaperTypeNum = printCH.m_FOutput_Media_Setting.m_FPaper_Type_No;

                uPaperWidthImg = GetPaperWidth(printCH, uPaperTypeNum);

                // Each paper type entry with a matching number adds its own label count.
                for (int i = 0; i < printCH.m_FPaper_Setting.m_VPaper_Type.Count; i++)
                {
                    if (printCH.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No == uPaperTypeNum)
                    {
                        // Both branches multiply by the first label repeat of the first media
                        // output info, then size and count the labels the same way.
                        if ((eEndMark.COMPLETION == orderData.judgeTblEndMark) && (0 < orderData.orderData.MediaOutKomaNum))
                        {//解析終了後プリント
                            // labelRept is a parameter passed by value, so it is multiplied afresh
                            // for each matching entry. With labelRept 2 and a repeat of 3, each
                            // entry counts 6, and the caller's value is unchanged.
                            labelRept = labelRept * orderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_VOutLabelRept[0];
                            eLbPaperSize = GetPaperSize4Label(orderData, wholeData, printCH, labelRept, uPaperWidthImg, printCH.m_FPaper_Setting.m_VPaper_Type[i]);
                            UpdateNum4PrintSize(ref uLSizeNum, ref uSixCutNum, ref uLongSizeNum, eLbPaperSize, (uint)labelRept, false);
                        }
                        else
                        {
                            labelRept = labelRept * orderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_VOutLabelRept[0];
                            eLbPaperSize = GetPaperSize4Label(orderData, wholeData, printCH, labelRept, uPaperWidthImg, printCH.m_FPaper_Setting.m_VPaper_Type[i]);
                            UpdateNum4PrintSize(ref uLSizeNum, ref uSixCutNum, ref uLongSizeNum, eLbPaperSize, (uint)labelRept, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CCommonLog.ctrCommonLog.LogToMemory(ZENROTIX.COMMON.LOG.LogLevel.ERR_LOG, "[FINISH TIME]  Exception : GetLabelPrtNumPerPaperSize()");
                CCommonLog.ctrCommonLog.LogToMemory(ZENROTIX.COMMON.LOG.LogLevel.ERR_LOG, ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, ex.StackTrace);

                return false;
            }
            return true;
        }

        /// <summary>
        /// ラベルの用紙サイズ取得
        /// </summary>
        /// <param name="orderData"></param>
        /// <param name="wholeData"></param>
        /// <param name="printCH"></param>
        /// <param name="labelRept"></param>
        /// <param name="lbPaperW"></param>
        /// <param name="paperType"></param>
        /// <returns></returns>
        public static ePAPERSIZE GetPaperSize4Label(tOrderData orderData, tWholeData wholeData,
            PrintCH_Settings printCH, uint labelRept, uint lbPaperW, Paper_Type paperType)
        {
            ePAPERSIZE ePaperSize;

            // The label sheet length is computed from the order's label section and template name,
            // the minimum feed length of the paper type and the paper width. labelRept does not
            // take part in the size lookup.
            int iPaperLengthMin = GetPaperLengthMin4Index(printCH, paperType);
            uint labelPaperLength = (uint)ZENROTIX.OutImageCreate.IndexPrint.GetIndexPrintLength(orderData.orderData.LabelSection, orderData.orderData.LabelTemplateName, iPaperLengthMin, (int)lbPaperW);

            // Width and label length pick the bucket that GetLabelPrtNumPerPaperSize counts the
            // labels under.
            ePaperSize = GetPaperSize(lbPaperW, labelPaperLength);

            return ePaperSize;
        }

        /// <summary>
        /// 用紙サイズ毎の印画枚数を取得する
        /// </summary>
        /// <param name="wholeData"></param>
        /// <param name="uLSizeNum"></param>
        /// <param name="uSixCutNum"></param>
        /// <param name="uLongSizeNum"></param>
        /// <param name="printCH"></param>
        /// <param name="orderID"></param>
        /// <param name="orderData"></param>
        public static void GetPricePrtNumPerPaperSize(tWholeData wholeData, ref int uLSizeNum, ref int uSixCutNum, ref int uLongSizeNum,
            PrintCH_Settings printCH, string orderID, tOrderData orderData)
        {
            try
            {
                uint PriceSheetPrintRept = 0;

                bool isFind = false;

                // A cancelled order adds no price sheets.
                if ( true == orderData.IsCancel )
                {
                    return;
                }

                // Looks for the sheet count in this order: a price image entry whose SubOrder_ID
                // matches, then one whose Order_ID matches, then the order's own first PricePrint
                // entry, then the first pricing sheet print entry in the system config. The first
                // one found is used.
                for ( int idx = 0; idx < wholeData.PriceImageData.Count; idx++ )
                {
                    if ( orderID == wholeData.PriceImageData[ idx ].SubOrder_ID )
                    {
                        PriceSheetPrintRept = wholeData.PriceImageData[ idx ].PrintNum;
                        isFind = true;

                        break;
                    }
                }

                // Reached only when no entry has a matching SubOrder_ID; the first entry with a
                // matching Order_ID is used.
                if ( false == isFind )
                {
                    //一致するサブオーダが無かった場合はオーダー単位で印刷リクエストされているので
                    //オーダ単位でもう一度検索してみる
                    for ( int idx = 0; idx < wholeData.PriceImageData.Count; idx++ )
                    {
                        if ( orderID == wholeData.PriceImageData[ idx ].Order_ID )
                        {
                            PriceSheetPrintRept = wholeData.PriceImageData[ idx ].PrintNum;
                            isFind = true;
                            break;
                        }
                    }
                }

                //プライスシート単独印刷の出力枚数はオーダ情報から取得する
                if ( ( false == isFind ) && ( 0 < orderData.PricePrint.Count ) )
                {
                    // Applies only when neither price image search found a match and the order has
                    // at least one PricePrint entry.
                    PriceSheetPrintRept = orderData.PricePrint[ 0 ].PrintRept;
                    isFind = true;
                }

                //どれにも引っかからなければコンフィグから取得する
                if ( ( false == isFind )
                    && ( 0 < Common.CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPricing_Sheet_Print.Count ) )
                {
                    // The config fallback does not set isFind, because nothing after it reads the
                    // flag.
                    PriceSheetPrintRept = Common.CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPricing_Sheet_Print[ 0 ].m_FCounts;
                }

                // A count of zero, including when no source matched and the config list is empty,
                // adds nothing to the counters.
                if ( 0 < PriceSheetPrintRept )
                {
                    GetPrcSheetNum4FTime( printCH, PriceSheetPrintRept, ref uLSizeNum, ref uSixCutNum, ref uLongSizeNum, false, orderData);
                }
            }
            catch (Exception ex)
            {
                CCommonLog.ctrCommonLog.LogToMemory(ZENROTIX.COMMON.LOG.LogLevel.ERR_LOG, "[FINISH TIME]  Exception : GetPricePrtNumPerPaperSize()");
                CCommonLog.ctrCommonLog.LogToMemory(ZENROTIX.COMMON.LOG.LogLevel.ERR_LOG, ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, ex.StackTrace);
            }
        }       

        /// <summary>
        /// このオーダコピーにおける案分後の媒体枚数の確定を行う
        /// 媒体に焼き込めていた枚数と、 このオーダーの出力枚数を足して、案分を行うための総枚数を求める
        /// </summary>
        /// <param name="orderData"></param>
        /// <param name="wholeData"></param>
        /// <param name="mesGetSortXML"></param>
        public static void GetFixMediaOutNum(ref tOrderData orderData, ref tWholeData wholeData, EventMessageCopyResult mesGetSortXML)
        {
            // Works out the final split media total by reading every file in the folder given by
            // the copy result. The total and the frame count are then set on the last order of the
            // media group that holds this order.
            try
            {
                //指定XmlのPathを取得
                if ((string.Empty != mesGetSortXML.pCopyResult.szFrameSortXmlPath)
                    && (null != mesGetSortXML.pCopyResult.szFrameSortXmlPath))
                {
                    // A null or empty path skips all of the work below.
                    DirectoryInfo di = new DirectoryInfo(mesGetSortXML.pCopyResult.szFrameSortXmlPath);
                    //全媒体データ用フォルダ内のファイルを取得(正規表現では表せない部分があった為)
                    FileInfo[] fileArr = di.GetFiles();

                    ZENROTIX.Controller.Common.XMLACC.MediaOutInfo mediaInfo;
                    int iSumMediaPrtNum = 0;
                    uint uSumOutKoma = 0;
                    for (int j = 0; j < fileArr.Length; j++)
                    {
                        // Every file in the folder is parsed as MediaOutInfo, whatever its
                        // extension, so any other file there goes through the same parse.
                        ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLFile2Struct<ZENROTIX.Controller.Common.XMLACC.MediaOutInfo>(fileArr[j].FullName, out mediaInfo);
                        if (0 < mediaInfo.m_VMediaOutOrderPriceInfo.Count)
                        {
                            // Only the first price info of each file adds to the disk total; a
                            // file with none adds no disks but still adds its images.
                            iSumMediaPrtNum = iSumMediaPrtNum + (int)mediaInfo.m_VMediaOutOrderPriceInfo[0].m_FOutDiskNum;
                        }
                        // The frame count is the total number of image infos across all files.
                        uSumOutKoma = uSumOutKoma + (uint)mediaInfo.m_VMediaOutImageInfo.Count;
                    }

                    int iMediaOutIndex;
                    //メイン媒体オーダの位置情報取得
                    GetMediaOutIndex(orderData.evtData.Order_ID, ref wholeData, out iMediaOutIndex);
                    // If the order is in no media group, the method logs and returns without
                    // loading any order.
                    if (-1 == iMediaOutIndex)
                    {
                        CCommonLog.ctrCommonLog.LogToMemory(ZENROTIX.COMMON.LOG.LogLevel.EVT_MSG, "[FINISH TIME] *************  GetFixMediaOutNum() idx = -1  *************");
                        return;
                    }

                    //メインのViewerorderIDを取得
                    string mainViewerorderID = wholeData.mediaOut[iMediaOutIndex].Order_IDs[wholeData.mediaOut[iMediaOutIndex].Order_IDs.Count - 1];
                    //参照オーダーをメインオーダレベルでロードして案分に必要な値をセットする
                    tOrderData mainViewerorderData;
                    // The last order ID in the group is the main order, matching the rule in
                    // CheckMainOrder4Media; it is loaded by that ID.
                    OrderDataAcc.LoadOrderData(mainViewerorderID, out mainViewerorderData);
                    //最終枚数をセット
                    mainViewerorderData.orderData.FixedMediaOutNum = (uint)iSumMediaPrtNum;
                    mainViewerorderData.orderData.MediaOutKomaNum = uSumOutKoma;
                }
            }
            catch (Exception ex)
            {
                CCommonLog.ctrCommonLog.LogToMemory(ZENROTIX.COMMON.LOG.LogLevel.ERR_LOG, "[FINISH TIME]  Exception : GetFixMediaOutNum()");
                CCommonLog.ctrCommonLog.LogToMemory(ZENROTIX.COMMON.LOG.LogLevel.ERR_LOG, ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, ex.StackTrace);
            }
        }

        /// <summary>
        /// Counts finished prints and price sheets for the order and passes true as the last
        /// argument to UpdateNum4PrintSize, where the other tallies in this class pass false.
        /// </summary>
        public static void GetPrtNumPerPaperSizeReduce(tOrderData orderData, string orderID,
            ref int uLSizeNum, ref int uSixCutNum, ref int uLongSizeNum, PrintCH_Settings printCH ,tWholeData wholeData)
        {
            try
            {
                uint uPaperTypeNum = 0;
                uint uPaperWidthImg = 0;
                uint uFeed = 0;

                // Printed items are read only when the print or index output switch is on; price
                // sheets are checked separately below.
                if ((eOnOff.ON == orderData.orderData.OutPrintSw) || (eOnOff.ON == orderData.orderData.OutIndexSw))
                {
                    for (int j = 0; j < orderData.printTbl.Count; j++)
                    {
                        for (int k = 0; k < orderData.printTbl[j].item.Count; k++)
                        {
                            // Only items whose state is completion OK or completion NG are
                            // counted, using their PrintedNum rather than a requested count.
                            if (ePrintItemState.PRINT_COMPLETION_OK == orderData.printTbl[j].item[k].state ||
                                ePrintItemState.PRINT_COMPLETION_NG == orderData.printTbl[j].item[k].state)
                            {
                                switch (orderData.printTbl[j].item[k].PrintSize)
                                {
                                    case (uint)eCPHSizeSelect.LABSIZE_C:
                                        uPaperTypeNum = printCH.m_FPrint_Setting.m_FPrint_C_Size.m_FPaper_Type_No;
                                        uPaperWidthImg = GetPaperWidth(printCH, uPaperTypeNum);
                                        uFeed = printCH.m_FPrint_Setting.m_FPrint_C_Size.m_FFeed;
                                        break;

                                    case (uint)eCPHSizeSelect.LABSIZE_P:
                                        uPaperTypeNum = printCH.m_FPrint_Setting.m_FPrint_P_Size.m_FPaper_Type_No;
                                        uPaperWidthImg = GetPaperWidth(printCH, uPaperTypeNum);
                                        uFeed = printCH.m_FPrint_Setting.m_FPrint_P_Size.m_FFeed;
                                        break;

                                    default:
                                        uPaperTypeNum = printCH.m_FPrint_Setting.m_FPrint_H_Size.m_FPaper_Type_No;
                                        uPaperWidthImg = GetPaperWidth(printCH, uPaperTypeNum);
                                        uFeed = printCH.m_FPrint_Setting.m_FPrint_H_Size.m_FFeed;
                                        break;
                                }

                                // The bucket is chosen the same way as in
                                // GetNormalPrtNumPerPaperSize, but from the PrintSize of the print
                                // table item.
                                ePAPERSIZE ePaperSize = GetPaperSize(uPaperWidthImg, uFeed);
                                UpdateNum4PrintSize(ref uLSizeNum, ref uSixCutNum, ref uLongSizeNum, ePaperSize, (uint)orderData.printTbl[j].item[k].PrintedNum, true);
                            }
                        }
                    }
                }

                // Price sheets are read only when the price sheet output switch is on.
                if (eOnOff.ON == orderData.orderData.OutPriceSheetSw)
                {
                    uint priceSheetNum = 0;
                    bool isFind = false;

                    bool isGet = false;
                    // If orderID matches a price image SubOrder_ID, it is replaced with that
                    // entry's Order_ID, so the search below runs at order level.
                    for (int i = 0; i < wholeData.PriceImageData.Count; i++)
                    {
                        if (orderID == wholeData.PriceImageData[i].SubOrder_ID)
                        {
                            orderID = wholeData.PriceImageData[i].Order_ID;
                            isGet = true;

                            break;
                        }
                    }

                    //枚数を集計する順番は、プラプリなどのメディアカウントありの
                    //印刷リクエストを優先チェックする
                    for (int idx = 0; idx < wholeData.PriceImageData.Count; idx++)
                    {
                        // Only media-related print types count. There is no break, so when several
                        // entries match, the last one in the list sets priceSheetNum.
                        if (orderID == wholeData.PriceImageData[idx].Order_ID)
                        {
                            if ((ePrintType.MEDIA_COPY == wholeData.PriceImageData[idx].PrintType)
                                || (ePrintType.PRINT_RE_PRICEPRINT == wholeData.PriceImageData[idx].PrintType)
                                || (ePrintType.PLURAL_LABELINDEX == wholeData.PriceImageData[idx].PrintType)
                                || (ePrintType.PLURAL_MEDIA == wholeData.PriceImageData[idx].PrintType)
                                || (ePrintType.SINGLE_LABELINDEX == wholeData.PriceImageData[idx].PrintType)
                                || (ePrintType.SINGLE_MEDIA == wholeData.PriceImageData[idx].PrintType))
                            {
                                isFind = true;
                                priceSheetNum = wholeData.PriceImageData[idx].PrintedNum;
                            }
                        }

                        // When no sub-order match was found, the loop stops after its first
                        // iteration, so only entry 0 is checked against orderID.
                        if (!isGet)
                        {
                            break;
                        }
                    }

                    // With no matching media-type entry, the printed count comes from the order's
                    // first PricePrint entry.
                    if ((false == isFind) && (0 < orderData.PricePrint.Count))
                    {
                        priceSheetNum = orderData.PricePrint[0].PricingSheetPrintedNum;
                    }

                    // Zero printed sheets add nothing; otherwise GetPrcSheetNum4FTime receives
                    // true, matching the print items above.
                    if (0 < priceSheetNum)
                    {
                        GetPrcSheetNum4FTime( printCH, priceSheetNum, ref uLSizeNum, 
                            ref uSixCutNum, ref uLongSizeNum, true, orderData);
                    }
                }
            }
            catch (Exception ex)
            {
                CCommonLog.ctrCommonLog.LogToMemory(ZENROTIX.COMMON.LOG.LogLevel.ERR_LOG, "[FINISH TIME]  Exception : GetPrtNumPerPaperSizeReduce()");
                CCommonLog.ctrCommonLog.LogToMemory(ZENROTIX.COMMON.LOG.LogLevel.ERR_LOG, ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns through idx the position of the first media group whose Order_IDs list contains
        /// orderID, or -1 if no group does.
        /// </summary>
        public static void GetMediaOutIndex(string orderID, ref tWholeData wholeData, out int idx)
        {
            // Set before the try block, so a caller sees -1 even if an exception is logged.
            idx = -1;

            try
            {
                for (int count = 0; count < wholeData.mediaOut.Count; count++)
                {
                    for (int count2 = 0; count2 < wholeData.mediaOut[count].Order_IDs.Count; count2++)
                    {
                        if (wholeData.mediaOut[count].Order_IDs[count2] == orderID)
                        {
                            idx = count;
                            return;
                        }
                    }
                }

                // Reached only when the search finds nothing; the order ID is logged with the
                // miss.
                if (idx == -1)
                {
                    CCommonLog.ctrCommonLog.LogToMemory(ZENROTIX.COMMON.LOG.LogLevel.EVT_MSG, "*************  GetMediaOutIndex() idx = -1  *************");
                    CCommonLog.ctrCommonLog.LogToMemory(ZENROTIX.COMMON.LOG.LogLevel.EVT_MSG, string.Format(" GetMediaOutIndex()  orderID : [{0}]", orderID));
                }
            }
            catch (Exception ex)
            {
                CCommonLog.ctrCommonLog.LogToMemory(ZENROTIX.COMMON.LOG.LogLevel.ERR_LOG, "[FINISH TIME]  Exception : GetMediaOutIndex()");
                CCommonLog.ctrCommonLog.LogToMemory(ZENROTIX.COMMON.LOG.LogLevel.ERR_LOG, ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, ex.StackTrace);
            }
        }

        /// <summary>
        /// 標準仕様の印刷用紙情報を取得する(読み飛ばしオーダへの対応)
        /// </summary>
        /// <param name="printCH"></param>
        /// <param name="ePaperSize"></param>
        public static void GetDeemedData4NormalPrint(PrintCH_Settings printCH, out ePAPERSIZE ePaperSize)
        {
            //標準仕様 ：用紙Ａ、Ｃサイズ
            uint uPaperTypeNum = printCH.m_FPrint_Setting.m_FPrint_C_Size.m_FPaper_Type_No;
            // Always uses the C-size paper type and feed, so every deemed normal print goes into
            // the same bucket whatever size is requested later.
            uint uPaperWidthImg = GetPaperWidth(printCH, uPaperTypeNum);
            uint uFeed = printCH.m_FPrint_Setting.m_FPrint_C_Size.m_FFeed;
            ePaperSize = GetPaperSize(uPaperWidthImg, uFeed);
        }
    }
}
