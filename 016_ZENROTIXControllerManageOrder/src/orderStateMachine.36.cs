/*
 * Builds, for one order, the list of print jobs (SortJobInfos) used by the FAD print output, kept
 * ordered from the widest paper to the narrowest, and later reports where a given job sits in that
 * list. ProcMakePrintSizeSortList walks four kinds of output, each gated by its own switch: normal
 * frame prints, index sheets, label-index sheets and one price sheet. Paper widths come from
 * lookups in the channel's paper-type list, and lengths come from feed values or the IndexPrint
 * and PriceSheet helpers. Every job goes through AddPrintSizeSortList, which appends it and
 * re-sorts the shared list, and GetIndexNumTieupPiece counts index sheets per piece from the
 * stored print records. Most methods log and swallow exceptions, leaving zero or partial results.
 */
using System;
using System.Collections.Generic;

using System.Diagnostics;

using ZENROTIX.Controller.Common;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.DB.manageOrder;

using System.Windows.Forms;
using ZENROTIX.NHFplus;

namespace ZENROTIX.Controller.ManageOrder
{
    public partial class OrderStateMachine
    {
        /// <summary>
        /// Fills orderData.orderData.SortJobInfos and adds to the dispenser counters IndexNum and
        /// LabelIndexNum. The four sections run in a fixed order: normal prints, index, label
        /// index, price sheet. Because every add re-sorts by width, this order only decides the
        /// position of jobs that share a width. A failure in any section is logged, and jobs added
        /// before the failure stay in the list.
        /// </summary>
        private void ProcMakePrintSizeSortList(ref tOrderData orderData, Order_Info orderInfo, PrintCH_Settings printCHData)
        {
            try
            {
				// A null channel setting means the caller had none at hand, so one is read from
				// the database by the order ID. The local copy is used by every section below.
				if (printCHData == null)
				{
                    printCHData = new PrintCH_Settings();
                    m_ManageOrderData.selectPrintCH_SettingsToStruct(orderData.evtData.Order_ID, ref printCHData);
				}
				// プリントラインFAD印刷指示有りの時
				if (eOnOff.ON == orderData.orderData.OutPrintSw)
                {
                   // Resolved once per order and shared by all frames. A size whose paper type
                   // number matches no entry in the paper-type list keeps width 0.
                   uint nPaperWidthC;
                   uint nPaperWidthP;
                   uint nPaperWidthH;
                   // Widths come from the paper-type table, while lengths are taken directly from
                   // each size's feed value.
                   GetCPHPaperWidth(printCHData, out nPaperWidthC, out nPaperWidthP, out nPaperWidthH);

                   uint nPaperLengthC;
                   uint nPaperLengthP;
                   uint nPaperLengthH;
                   GetCPHPaperLength(printCHData, out nPaperLengthC, out nPaperLengthP, out nPaperLengthH);

                   // Each judgeTbl row is one piece and each item is one frame. Only frames with a
                   // nonzero PrintRept become jobs, and PrintRept is passed on as the job's repeat
                   // count.
                   for (int i = 0; i < orderData.judgeTbl.Count; ++i)
                   {//通常プリント枚数分ループ
                       for (int j = 0; j < orderData.judgeTbl[i].item.Count; ++j)
                        {// Frame 毎
                            if (orderData.judgeTbl[i].item[j].PrintRept != 0)
                            {//通常プリントの設定がある場合
                                // CPHSize 1 selects the P size and 2 the H size. Any other value,
                                // 0 included, falls to the C size, so an unexpected code still
                                // yields a C job rather than none.
                                switch (orderData.judgeTbl[i].item[j].CPHSize)
                                {
                                    case 1:		// P
                                        AddPrintSizeSortList(ref orderData, orderData.judgeTbl[i].item[j].Frame_No, orderData.judgeTbl[i].Piece_ID, nPaperWidthP, nPaperLengthP, orderData.judgeTbl[i].item[j].PrintRept, ePrintStyle.NORMAL_PRINT);
                                        break;
                                    case 2:		// H
                                        AddPrintSizeSortList(ref orderData, orderData.judgeTbl[i].item[j].Frame_No, orderData.judgeTbl[i].Piece_ID, nPaperWidthH, nPaperLengthH, orderData.judgeTbl[i].item[j].PrintRept, ePrintStyle.NORMAL_PRINT);
                                        break;
                                    default:
                                        AddPrintSizeSortList(ref orderData, orderData.judgeTbl[i].item[j].Frame_No, orderData.judgeTbl[i].Piece_ID, nPaperWidthC, nPaperLengthC, orderData.judgeTbl[i].item[j].PrintRept, ePrintStyle.NORMAL_PRINT);
                                        break;
                                }
                            }
                        }
                    }
                    // Logs the resolved widths even when no frame produced a job, so a 0 here
                    // points to an unmatched paper type number.
                    m_OrderLog.LogToMemory((byte)CTalmevexLogCommon2.enumLogLevel.SIGNIFICANT_PATH, "[FAD]  nPaperWidthC : " + nPaperWidthC + ", nPaperWidthP : " + nPaperWidthP + ", nPaperWidthH : "
                         + nPaperWidthH);
                }

                // 番号順ソートリストの作成（インデックスプリント：IndexPrint）
                if (eOnOff.ON == orderData.orderData.OutIndexSw)
                {
                    // Three widths cover the three index sources: images from media, 135/half
                    // film, and 240 film.
                    uint nPaperWidthMedia;
                    uint nPaperWidth135;
                    uint nPaperWidth240;
                    GetIndexPaperWidth(printCHData, out nPaperWidthMedia, out nPaperWidth135, out nPaperWidth240);
                    // Left unassigned here and set through the out parameter of
                    // GetIndexPaperLength in every branch before it is used.
                    uint nPaperLength;

                    // The index number is not reset between pieces, so index jobs are numbered 0,
                    // 1, 2 and so on across the whole order. That number, together with the piece
                    // ID, later identifies the job in GetPrintOrderNoFAD.
                    uint nFrameNo = 0;             // インデックス番号
                    // judgeTbl rows for one piece are handled once, when the Piece_ID changes from
                    // the previous row. A piece that appears again after a different piece is
                    // handled again. A row whose Piece_ID equals the starting value 0 is treated
                    // as already seen.
                    uint PieceID_old = 0;
                    for (int i = 0; i < orderData.judgeTbl.Count; ++i)
                    {
                        #region EZLab3.8No37
                        // The condition does not depend on i, so when it holds the loop ends on
                        // its first pass and no index jobs are made for the whole order. IndexNum
                        // is not raised in that case, and the width log below still runs.
                        if (ZENROTIX.Controller.Common.RunningMode.IsEZLabMode() == true && CCommonConfigXml.configXml.m_VEZLab_Settings.Count > 0
                            && CCommonConfigXml.configXml.m_VEZLab_Settings[0].m_FEZLab_Output_Setting.m_FsMakeIndexType == 1)
                        {//EZLabの場合はドナーに、0:データあり、1:データなし、でもしOutIndexSwをONにしていても、
                            //作らない機能を追加（デフォルトは0:従来機能。1追加機能。現状工場へは出荷しない）
                            break;
                        }
                        #endregion
                        if (PieceID_old != orderData.judgeTbl[i].Piece_ID)
                        {
                            PieceID_old = orderData.judgeTbl[i].Piece_ID;

                            string szOrderId;
                            Piece_Info pieceInfo = new Piece_Info();

                            // The piece record is read fresh from the database. Its first index
                            // info decides whether an index print was requested and how often it
                            // repeats.
                            m_ManageOrderData.selectPiece_InfoToStruct(orderData.evtData.Order_ID, PieceID_old, out szOrderId, ref pieceInfo);
                            // Bit 0 of the first launch value marks an index print. Other bits are
                            // ignored here.
                            if (0 != (pieceInfo.m_VIndex_Info[0].m_VIndexLaunch[0] & 1))//インデックスプリント
                            {
                                // The number of index sheets this piece needs, based on how many
                                // frames it has. A result of 0 means the piece adds no jobs and no
                                // dispenser count.
                                uint nIndexNum = GetIndexNumTieupPiece(ref orderData, printCHData, pieceInfo);
                                uint nRept = 0;
                                // The repeat list may be empty, and then the dispenser count grows
                                // by 0.
                                if (0 < pieceInfo.m_VIndex_Info[0].m_VIndexRept.Count)
                                {
                                    nRept = pieceInfo.m_VIndex_Info[0].m_VIndexRept[0];
                                }
                                // Counts physical index sheets. For example, 2 sheets repeated 3
                                // times adds 6.
                                orderData.orderData.DispenserInfo.IndexNum += (nIndexNum * nRept);
                                // One job per index sheet. Each sheet gets its own index number
                                // but the same paper width and length as the other sheets of the
                                // piece.
                                for (int j = 0; j < nIndexNum; ++j)
                                {
                                    uint nFilmCode = 0;
                                    CSortJobInfo sortJobInfo = new CSortJobInfo();
                                    // acquireTbl is read at the same index i as judgeTbl, so the
                                    // two tables must line up row for row. An image taken from
                                    // media selects the media index paper regardless of film type.
                                    if(orderData.acquireTbl[i].media == eAcquireItemMedia.MEDIA)
                                    {//Media画像取得済みの場合
                                        // In the media branch nFilmCode stays 0 when it is passed
                                        // to the length calculation.
                                        Paper_Type pType = GetPaperType(printCHData, printCHData.m_FIndex_Print_Setting.m_FIndex_Media.m_FPaper_Type_No);
                                        GetIndexPaperLength(out nPaperLength, printCHData, pieceInfo, pType, nFilmCode, printCHData.m_FIndex_Print_Setting.m_FIndex_Media.m_FIndex_ID, nPaperWidthMedia);
                                        AddPrintSizeSortList(ref orderData, nFrameNo, PieceID_old, nPaperWidthMedia, nPaperLength, pieceInfo.m_VIndex_Info[0].m_VIndexRept[0], ePrintStyle.INDEX_PRINT);
                                    }
                                    else
                                    {
                                        // The film code comes from the first scan record. With no
                                        // scan record it stays 0.
                                        if (0 < pieceInfo.m_VScanning_Info.Count)
                                        {
                                            nFilmCode = pieceInfo.m_VScanning_Info[0].m_FFilm_Code;
                                        }

                                        // Only 240 film selects the 240 paper. Every other film
                                        // kind, including half frame, uses the 135 settings.
                                        if (orderData.acquireTbl[i].filmKind == eAcquireItemFilmKind.F240)
                                        {//フィルム形式が240の場合
                                            Paper_Type pType = GetPaperType(printCHData, printCHData.m_FIndex_Print_Setting.m_FIndex_240.m_FPaper_Type_No);
                                            GetIndexPaperLength(out nPaperLength, printCHData, pieceInfo, pType, nFilmCode, printCHData.m_FIndex_Print_Setting.m_FIndex_240.m_FIndex_ID, nPaperWidth240);
                                            AddPrintSizeSortList(ref orderData, nFrameNo, PieceID_old, nPaperWidth240, nPaperLength, pieceInfo.m_VIndex_Info[0].m_VIndexRept[0], ePrintStyle.INDEX_PRINT);
                                        }
                                        else
                                        {//フィルム形式が135orFILM_HALFの場合
                                            Paper_Type pType = GetPaperType(printCHData, printCHData.m_FIndex_Print_Setting.m_FIndex_135.m_FPaper_Type_No);
                                            GetIndexPaperLength(out nPaperLength, printCHData, pieceInfo, pType, nFilmCode, printCHData.m_FIndex_Print_Setting.m_FIndex_135.m_FIndex_ID, nPaperWidth135);
                                            AddPrintSizeSortList(ref orderData, nFrameNo, PieceID_old, nPaperWidth135, nPaperLength, pieceInfo.m_VIndex_Info[0].m_VIndexRept[0], ePrintStyle.INDEX_PRINT);
                                        }
                                    }
                                    // Incremented after each sheet is added, so the first index
                                    // job of the order has number 0.
                                    nFrameNo++;
                                }
                            }
                        }
                    }
                    m_OrderLog.LogToMemory((byte)CTalmevexLogCommon2.enumLogLevel.SIGNIFICANT_PATH, "[FAD]  nPaperWidthMedia : " + nPaperWidthMedia + ", nPaperWidth135 : " + nPaperWidth135 + ", nPaperWidth240 : "
                         + nPaperWidth240);
                }

                // 番号順ソートリストの作成（ラベルとインデックスプリント：LabelIndexPrint）
                if (eOnOff.ON == orderData.orderData.OutMediaSw
                    && 0 < orderInfo.m_VMediaOut_Info.Count && 0 < orderInfo.m_VMediaOut_Info[0].m_VLabel_Info.Count
                    && (uint)eOnOff.ON == orderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_FOutLabelSw)
                {// ラベル・インデックス印刷有り指示でラベルインデックス指定有りの時
                    // The label-index job is added only when media output is on and the order's
                    // first media-out record has its label switch set. Both lists are checked for
                    // entries first, so an empty list skips the section instead of throwing.
                    uint nPaperLabelWidth = 0;          // Label・Index 印刷用紙幅
                    uint nLabelPrintFrameNo = 0;             // インデックスプリント番号
                    uint nLabelPrintPieceID = 0;
                    uint nPrintNum = 1;
                    uint nPaperLength = 0;

                    // nPaperLabelWidth starts at 0 and stays 0 if the output-media paper type
                    // matches no paper-type entry.
                    GetLabelIndexPaperWidth(printCHData, ref nPaperLabelWidth);
                    nLabelPrintPieceID = 1;
                    // Every label-index job uses piece ID 1, so jobs are told apart only by their
                    // frame numbers, which run 1..n.
                    nPrintNum = MainControl.GetLabelIndexPrintNum(ref orderData, orderInfo);
                    // The dispenser count gets the total before it is divided by the repeat value
                    // below, so it counts physical cuts.
                    orderData.orderData.DispenserInfo.LabelIndexNum += nPrintNum;		// 作りたいラベル・インデックスカット枚数を算出
                    Paper_Type pType = GetPaperType(printCHData, printCHData.m_FOutput_Media_Setting.m_FPaper_Type_No);
                    int nPaperLengthMin = MainControl.GetPaperLengthMin4Index(printCHData, pType);
                    // The length depends on the label section and template name stored on the
                    // order, with the paper's minimum feed as the lower input.
                    nPaperLength = (uint)OutImageCreate.IndexPrint.GetIndexPrintLength(orderData.orderData.LabelSection, orderData.orderData.LabelTemplateName, nPaperLengthMin, (int)nPaperLabelWidth);
                    uint Repeat = 0;
                    // nPrintNum is turned into distinct sheets by dividing by the repeat count.
                    // For example, 6 cuts with a repeat of 2 give 3 jobs, each with repeat 2.
                    // Integer division drops any remainder: 7 cuts with a repeat of 2 also give 3
                    // jobs.
                    if (0 < orderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_VOutLabelRept.Count)
                    {
                        Repeat = orderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_VOutLabelRept[0];
                        if (0 < Repeat)
                        {
                            nPrintNum = nPrintNum / Repeat;
                        }
                    }
                    // With no repeat entry, or a repeat of 0, nPrintNum is not divided and every
                    // job carries repeat 0.
                    for (int i = 0; i < nPrintNum; ++i)
                    {
                        AddPrintSizeSortList(ref orderData, (uint)(i + 1), nLabelPrintPieceID, nPaperLabelWidth, nPaperLength, Repeat, ePrintStyle.LABELINDEX_PRINT);
                    }

                    m_OrderLog.LogToMemory((byte)CTalmevexLogCommon2.enumLogLevel.SIGNIFICANT_PATH, "[FAD]  nLabelIndexWidth : " + nPaperLabelWidth);
                }

                // 番号順ソートリストの作成（プライスシートプリント：PriceSheetPrint）
                if (0 < printCHData.m_VPricingSheetPrintSetting.Count
                    && (uint)eOnOff.ON == printCHData.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw)
                {
                    // A price sheet is a single job with frame 1 and piece 1. The first
                    // pricing-sheet setting of the channel must exist and be switched on.
                    uint nPaperPriceWidth = 0;
                    uint nPaperLength = 0;
                    uint nBlock = 0;
                    GetPriceSheetPaperWidth(printCHData, ref nPaperPriceWidth);
                    // The length is decided by the pricing-sheet setting and the promo format file
                    // on the order, not by the paper-type table.
                    nPaperLength = OutImageCreate.Price.PriceSheet.PriceSheetIf.GetPaperLength(printCHData.m_VPricingSheetPrintSetting[0].m_FPricingSheet, orderData.orderData.WGPromoPrint.FormatFile);
                    // The job's repeat count is the configured count from the system settings, or
                    // 0 when that list is empty.
                    if(0 < CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPricing_Sheet_Print.Count)
                    {
                        nBlock = CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPricing_Sheet_Print[0].m_FCounts;
                    }
                    AddPrintSizeSortList(ref orderData, 1, 1, nPaperPriceWidth, nPaperLength, nBlock, ePrintStyle.PRICESHEET_PRINT);

                    m_OrderLog.LogToMemory((byte)CTalmevexLogCommon2.enumLogLevel.SIGNIFICANT_PATH, "[FAD]  nPriceWidth : " + nPaperPriceWidth);
                }
            }//try文終了
            catch (Exception e)
            {
                // Only logged: the caller gets no signal, and SortJobInfos keeps whatever was
                // added before the exception.
                m_OrderLog.LogToMemory((byte)CTalmevexLogCommon2.enumLogLevel.COMMON_PATH, "[FAD]  ProcPrintSizeSortList() Message : " + e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
            }
        }

		/// <summary>
		/// ソートリストが作成する処理
		/// </summary>
		/// <param name="orderData"> ソートリストが作成する元になるデータの入った構造体リストへの参照</param>
		/// <param name="nFrameNo"> Frame 番号</param>
		/// <param name="nPieceID"> Piece ID</param>
		/// <param name="nPaperWidth"> 用紙の幅（mm）</param>
		/// <param name="nPaperLength"> 用紙の長さ（mm）</param>
		/// <param name="nPrintRept"> 印刷枚数</param>
		/// <param name="printStyle"> プリントスタイル</param>
		/// <returns>成功：true, 失敗：false</returns>
		public bool AddPrintSizeSortList(ref tOrderData orderData, uint nFrameNo, uint nPieceID, uint nPaperWidth, uint nPaperLength, uint nPrintRept, ePrintStyle printStyle)
        {
            // Returns false only when the append or the sort throws. The list is then left as far
            // as it got.
            bool ret = true;

            try
            {
                // The new job is appended at the end and the whole list is re-sorted, so the list
                // is ordered by width after every call, not only after the last one.
                orderData.orderData.SortJobInfos.Add(new CSortJobInfo(nPieceID, nFrameNo, nPaperWidth, nPaperLength, nPrintRept, printStyle));
                // 枚数分ソートリストに印刷枚数を書き込む

                // 番号順ソートリストの作成
                // ソートリストに用紙幅でソートする
                for (int i = 0; i < orderData.orderData.SortJobInfos.Count; ++i)
                {
                    // A bubble sort that moves wider paper toward the front. It swaps only when
                    // the earlier entry is strictly narrower, so jobs of equal width keep the
                    // order in which they were added. For widths added as 89, 127, 89, the pass
                    // gives 127, 89 (first), 89 (second).
                    for (int j = orderData.orderData.SortJobInfos.Count - 1; j > i; --j)
                    {
                        if (orderData.orderData.SortJobInfos[j - 1].nPaperWidth < orderData.orderData.SortJobInfos[j].nPaperWidth)
                        {
                            // The three temporaries end up swapping the entries at j-1 and j.
                            CSortJobInfo work = orderData.orderData.SortJobInfos[j - 1];
                            CSortJobInfo tmp = orderData.orderData.SortJobInfos[j];
                            CSortJobInfo temp = tmp;
                            tmp = work;
                            work = temp;
                            orderData.orderData.SortJobInfos[j - 1] = work;
                            orderData.orderData.SortJobInfos[j] = tmp;
                        }
                    }
                }
            }//try文終了
            catch (Exception e)
            {
                m_OrderLog.LogToMemory((byte)CTalmevexLogCommon2.enumLogLevel.COMMON_PATH, "[FAD]  MakePrintSizeSortList() Message : " + e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                ret = false;
            }

            return ret;
        }
        

		#region [Function]印刷指示の印刷順番取得（共通）
		/// <summary>
		/// 印刷指示の印刷順番取得する処理
		/// </summary>
		/// <param name="orderData">オーダーデータ</param>
		/// <param name="nFrameNo">フレーム番号</param>
		/// <param name="nPieceID">ピースID</param>
		/// <param name="printStyle">プリントスタイル</param>
		/// <returns></returns>
		public int GetPrintOrderNoFAD(tOrderData orderData, uint nFrameNo, uint nPieceID, ePrintStyle printStyle)
        {
            // Stays 0 when no entry matches, which is the same value returned for a match at the
            // first position.
            int nPrintOrderNo = 0;
            try
            {
                // The first entry with the same piece ID, frame number and print style wins. Its
                // position in the width-sorted list is the print order.
                for (int count = 0; count < orderData.orderData.SortJobInfos.Count; ++count)
                {
                    if ((nPieceID == orderData.orderData.SortJobInfos[count].nPieceID) 
                        && (nFrameNo == orderData.orderData.SortJobInfos[count].nFrameNo) 
                        && (printStyle == orderData.orderData.SortJobInfos[count].ePrintStyle))
                    {
                        nPrintOrderNo = count;
                        break;
                    }
                }
                m_OrderLog.LogToMemory((byte)CTalmevexLogCommon2.enumLogLevel.NOTIFY_VERBOSE_PATH, "[FAD]  GetPrintOrderNoFAD() nFrmeNo : " + nFrameNo + ", printStyle : " + printStyle.ToString() + ", PrintOrderNo : " + nPrintOrderNo);
            }
            catch (Exception e)
            {
                m_OrderLog.LogToMemory((byte)CTalmevexLogCommon2.enumLogLevel.COMMON_PATH, "[FAD]  GetPrintOrderNoFAD() Message : " + e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                // Any exception also yields position 0.
                nPrintOrderNo = 0;
            }

            return nPrintOrderNo;
        }
        #endregion

 
        /// <summary>
        /// CPH印刷用紙幅の取得
        /// </summary>
        /// <param name="printCHData"> 印刷チャンネル情報</param>
        /// <param name="nPaperWidthC"> C 印刷用紙幅(mm)</param>
        /// <param name="nPaperWidthP"> P 印刷用紙幅(mm)</param>
        /// <param name="nPaperWidthH"> H 印刷用紙幅(mm)</param>
        public void GetCPHPaperWidth(PrintCH_Settings printCHData, out uint nPaperWidthC, out uint nPaperWidthP, out uint nPaperWidthH)
        {
            // All three outputs start at 0 so that an unmatched size, or an exception, leaves 0
            // and not an unassigned value.
            nPaperWidthC = 0;
            nPaperWidthP = 0;
            nPaperWidthH = 0;
            try
            {
                // Every entry is checked against all three sizes, so several sizes may share one
                // paper type. If one type number occurs more than once, the last matching entry's
                // m_FHaba wins.
                for (int i = 0; i < printCHData.m_FPaper_Setting.m_VPaper_Type.Count; ++i)
                {
                    if (printCHData.m_FPrint_Setting.m_FPrint_C_Size.m_FPaper_Type_No == printCHData.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No)
                    {// C サイズ印刷指示
                        nPaperWidthC = printCHData.m_FPaper_Setting.m_VPaper_Type[i].m_FHaba;
                    }
                    if (printCHData.m_FPrint_Setting.m_FPrint_P_Size.m_FPaper_Type_No == printCHData.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No)
                    {// P サイズ印刷指示
                        nPaperWidthP = printCHData.m_FPaper_Setting.m_VPaper_Type[i].m_FHaba;
                    }
                    if (printCHData.m_FPrint_Setting.m_FPrint_H_Size.m_FPaper_Type_No == printCHData.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No)
                    {// H サイズ印刷指示
                        nPaperWidthH = printCHData.m_FPaper_Setting.m_VPaper_Type[i].m_FHaba;
                    }
                }
			}
			catch (Exception e)
			{
				m_OrderLog.LogToMemory((byte)CTalmevexLogCommon2.enumLogLevel.COMMON_PATH, "[FAD]  GetCPHPaperWidth() Message : " + e.Message + " : " + e.GetType());
				CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
			}
		}


        /// <summary>
        /// Index印刷用紙幅の取得
        /// </summary>
        /// <param name="printCHData"> 印刷チャンネル情報</param>
        /// <param name="nPaperWidthMedia"> Media 印刷用紙幅(mm)</param>
        /// <param name="nPaperWidth135"> 135 印刷用紙幅(mm)</param>
        /// <param name="nPaperWidth240"> 240 印刷用紙幅(mm)</param>
        public void GetIndexPaperWidth(PrintCH_Settings printCHData, out uint nPaperWidthMedia, out uint nPaperWidth135, out uint nPaperWidth240)
        {
            // Same lookup as for the C/P/H sizes, but keyed by the three index-print paper type
            // numbers.
            nPaperWidthMedia = 0;
            nPaperWidth135 = 0;
            nPaperWidth240 = 0;
            try
            {
                for (int i = 0; i < printCHData.m_FPaper_Setting.m_VPaper_Type.Count; ++i)
                {
                    if (printCHData.m_FIndex_Print_Setting.m_FIndex_Media.m_FPaper_Type_No == printCHData.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No)
                    {// Media印刷指示
                        nPaperWidthMedia = printCHData.m_FPaper_Setting.m_VPaper_Type[i].m_FHaba;
                    }
                    if (printCHData.m_FIndex_Print_Setting.m_FIndex_135.m_FPaper_Type_No == printCHData.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No)
                    {// 135印刷指示
                        nPaperWidth135 = printCHData.m_FPaper_Setting.m_VPaper_Type[i].m_FHaba;
                    }
                    if (printCHData.m_FIndex_Print_Setting.m_FIndex_240.m_FPaper_Type_No == printCHData.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No)
                    {// 240印刷指示
                        nPaperWidth240 = printCHData.m_FPaper_Setting.m_VPaper_Type[i].m_FHaba;
                    }
                }
			}
			catch (Exception e)
			{
				m_OrderLog.LogToMemory((byte)CTalmevexLogCommon2.enumLogLevel.COMMON_PATH, "[FAD]  GetIndexPaperWidth() Message : " + e.Message + " : " + e.GetType());
				CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
			}
		}

        /// <summary>
        /// Label Index印刷用紙幅の取得
        /// </summary>
        /// <param name="nPaperLabelWidth"> Label 印刷用紙幅(mm)</param>
		public void GetLabelIndexPaperWidth(PrintCH_Settings printCHData, ref uint nPaperLabelWidth)
        {
            // The width is passed by ref and is written only on a match, so the caller's starting
            // value survives when no paper type matches.
            try
            {
                for (int i = 0; i < printCHData.m_FPaper_Setting.m_VPaper_Type.Count; ++i)
                {
                    if (printCHData.m_FOutput_Media_Setting.m_FPaper_Type_No == printCHData.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No)
                    {// Media印刷指示
                        nPaperLabelWidth = printCHData.m_FPaper_Setting.m_VPaper_Type[i].m_FHaba;
                    }
                }
			}
			catch (Exception e)
			{
				m_OrderLog.LogToMemory((byte)CTalmevexLogCommon2.enumLogLevel.COMMON_PATH, "[FAD]  GetLabelIndexPaperWidth() Message : " + e.Message + " : " + e.GetType());
				CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
			}
		}

        /// <summary>
        /// プライスシート印刷用紙幅の取得
        /// </summary>
        /// <param name="nPaperPriceWidth"> プライスシート印刷用紙幅(mm)</param>
        public void GetPriceSheetPaperWidth(PrintCH_Settings printCHData, ref uint nPaperPriceWidth)
        {
            try
            {
                // Without a pricing-sheet setting the width is left as passed in, and the method
                // returns early with a log entry.
                if (printCHData.m_VPricingSheetPrintSetting.Count == 0)
                {
                    m_OrderLog.LogToMemory((byte)CTalmevexLogCommon2.enumLogLevel.COMMON_PATH, "[FAD]  GetPriceSheetPaperWidth() " + "m_VPricingSheetPrintSetting.Count が 0");
                    return;
                }

                // The last paper-type entry whose number matches the first pricing-sheet setting
                // gives the width.
                for (int i = 0; i < printCHData.m_FPaper_Setting.m_VPaper_Type.Count; ++i)
                {
                    if (printCHData.m_VPricingSheetPrintSetting[0].m_FPaper_Type_No == printCHData.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No)
                    {// プライスシート印刷指示
                        nPaperPriceWidth = printCHData.m_FPaper_Setting.m_VPaper_Type[i].m_FHaba;
                    }
                }
                
			}
			catch (Exception e)
			{
				m_OrderLog.LogToMemory((byte)CTalmevexLogCommon2.enumLogLevel.COMMON_PATH, "[FAD]  GetPriceSheetPaperWidth() Message : " + e.Message + " : " + e.GetType());
				CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
			}
		}

        /// <summary>
        /// 用紙の長さの取得
        /// </summary>
        /// <param name="printCHData"> 印刷チャンネル情報</param>
        /// <param name="nPaperLengthC"> C 用紙の長さ(mm)</param>
        /// <param name="nPaperLengthP"> P 用紙の長さ(mm)</param>
        /// <param name="nPaperLengthH"> H 用紙の長さ(mm)</param>
        public void GetCPHPaperLength(PrintCH_Settings printCHData, out uint nPaperLengthC, out uint nPaperLengthP, out uint nPaperLengthH)
        {
            // Lengths are the feed values of each size setting. No lookup and no error handling
            // happen here.
            nPaperLengthC = printCHData.m_FPrint_Setting.m_FPrint_C_Size.m_FFeed;		// C 印刷用紙の長さ(mm)
            nPaperLengthP = printCHData.m_FPrint_Setting.m_FPrint_P_Size.m_FFeed;		// P 印刷用紙の長さ(mm)
            nPaperLengthH = printCHData.m_FPrint_Setting.m_FPrint_H_Size.m_FFeed;      // H 印刷用紙の長さ(mm)
        }

        /// <summary>
        /// インデックスシートの用紙の長さの算出に必要な情報を取得
        /// </summary>
        /// <param name="nPaperLength"> 用紙の長さ(mm)</param>
        public void GetIndexPaperLength(out uint nPaperLength, PrintCH_Settings printCHData, Piece_Info pieceInfo, Paper_Type paperType, uint nFilmCode, uint indexID, uint nPaperWidth)
        {
            // nPaperLength stays 0 when the minimum feed is 0, when the maximum index count is 0,
            // or when an exception occurs.
            nPaperLength = 0;
            try
            {
                // プリント形態毎の長さの取得
                int nPaperLengthMin = MainControl.GetPaperLengthMin4Index(printCHData, paperType);//Index用紙長さ取得
                // A minimum feed of 0 means no length could be found for the paper type, so the
                // length is not computed.
                if (0 == nPaperLengthMin)
                {//用紙長さが取れなかった時
                    m_OrderLog.LogToMemory((byte)CTalmevexLogCommon2.enumLogLevel.COMMON_PATH, "[FAD]  GetIndexPaperLength() 最小送り長さが 0 ");
                    return;
                }
                // indexID and the film code decide how many index images fit on one sheet, which
                // feeds the length calculation below.
                int nIndexNum = OutImageCreate.IndexPrint.GetMaxIndexNum((int)indexID, CCommonConfigXml.configXml, nFilmCode);//最大可能インデックス枚数数
                if (0 == nIndexNum)
                {// インデックス可能枚数が0枚の時
                    m_OrderLog.LogToMemory((byte)CTalmevexLogCommon2.enumLogLevel.COMMON_PATH, "[FAD]  GetIndexPaperLength() 最大可能インデックス枚数が 0");
                    return;
                }
                // The layout ID is taken from the piece's first index info rather than from
                // indexID, and the paper width and minimum feed are passed in as bounds.
                nPaperLength = (uint)OutImageCreate.IndexPrint.GetIndexPrintLength((int)pieceInfo.m_VIndex_Info[0].m_VIndex_ID[0], nIndexNum, CCommonConfigXml.configXml, nPaperLengthMin, (int)nPaperWidth, nFilmCode);
            }//try分終了
            catch (Exception e)
            {
                m_OrderLog.LogToMemory((byte)CTalmevexLogCommon2.enumLogLevel.COMMON_PATH, "[FAD]  GetIndexPaperLength() Message : " + e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
            }
		}
		/// <summary>
		/// 用紙属性を取得する
		/// </summary>
		/// <param name="printCH"></param>
		/// <param name="iPaperTypeNo"></param>
		/// <returns></returns>
		public Paper_Type GetPaperType(PrintCH_Settings printCH, uint iPaperTypeNo)
        {
            // When no paper type has the number, the freshly made default Paper_Type is returned
            // instead of null.
            Paper_Type pType = new Paper_Type();

            for (int i = 0; i < printCH.m_FPaper_Setting.m_VPaper_Type.Count; ++i)
            {
                // Stops at the first match, unlike the width lookups above, which keep the last
                // match.
                if (printCH.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No == iPaperTypeNo)
                {
                    pType = printCH.m_FPaper_Setting.m_VPaper_Type[i];
                    break;
                }
            }

            return pType;
        }

        /// <summary>
        /// インデックスシートの枚数の算出
        /// ※インデックス関係チェック済みのオーダーのみ対象
        /// </summary>
        /// <param name="orderData"> </param>
        /// <param name="printCHData"> 現在の印刷チャンネルの情報</param>
        /// <param name="pieceInfo"> ピース情報</param>
        public uint GetIndexNumTieupPiece(ref tOrderData orderData, PrintCH_Settings printCHData, Piece_Info pieceInfo)
        {
            try
            {
                // Any exception returns 0 sheets, the same as a piece below the minimum frame
                // count.
                uint nIndexNum = 0;
                CONFIGXML configXml = CCommonConfigXml.configXml;
                Index_Settings indexSetting = configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_FIndex_Settings;
                int indexPaperType = 0;//紙ID

                uint nFilmCode = 0;
                bool is135 = false;
                bool isFullPan = false;
                #region 紙ID
                // A piece with film attributes on its first input media is film. Its first scan
                // record's film code picks 240 or 135 paper. Without film attributes the media
                // index paper is used.
                if (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count != 0)//プリントあり
                {
                    nFilmCode = pieceInfo.m_VScanning_Info[0].m_FFilm_Code;
                    if (FilmeType.FILM_F240 == CheckFilmCode.FilmCodeAnalysis(nFilmCode))
                    {//F240の場合
                        indexPaperType = (int)printCHData.m_FIndex_Print_Setting.m_FIndex_240.m_FIndex_ID;
                    }
                    else//F135orFILM_HALF-F、INSTANTの場合
                    {
                        // 135, half frame and instant film share the 135 index settings.
                        indexPaperType = (int)printCHData.m_FIndex_Print_Setting.m_FIndex_135.m_FIndex_ID;
                        // Index kind 1 on the 135 settings turns on the per-piece layout
                        // calculated by GetCPIndexInfo below. It also treats every frame as
                        // counted whatever its repeat.
                        if (1 == printCHData.m_FIndex_Print_Setting.m_FIndex_135.m_FIndex_Kind)
                        {//SmartPan有だった場合
                            is135 = true;
                            FilmeType filmType = CheckFilmCode.FilmCodeAnalysis(pieceInfo.m_VScanning_Info[0].m_FFilm_Code);
                            // Full-panorama 135 film, 36 or 24 exposures, is flagged so the layout
                            // calculation can take it into account.
                            if((filmType == FilmeType.FILM_135_36_FULL_PAN) || (filmType == FilmeType.FILM_135_24_FULL_PAN))
                            {
                                isFullPan = true;
                            }
                        }
                    }
                }
                else//プリントが無い場合
                {
                    indexPaperType = (int)printCHData.m_FIndex_Print_Setting.m_FIndex_Media.m_FIndex_ID;
                }
                #endregion
                #region インデックスシートの枚数計算
                //フレーム数を算出
                bool bPass_Koma_Print = false;
                // When this flag is on, every frame with an image counts. When it is off, a frame
                // counts only if its first repeat value is above 0.
                if (1 == indexSetting.m_FPass_Koma_Print || is135)
                {
                    bPass_Koma_Print = true;
                }
                int nLoopNum = 0;
                uint nFrameNum = 0;             // 総フレームNO数
                List<uint> FrameNumList = new List<uint>();
                List<string> printInfoStr = new List<string>();
                // Every acquireTbl row of this piece adds one entry to FrameNumList. The 135
                // layout keeps the per-row counts, and the other path uses only their sum.
                for (nLoopNum = 0; nLoopNum < orderData.acquireTbl.Count; ++nLoopNum)
                {
                    if (pieceInfo.m_FPiece_ID == orderData.acquireTbl[nLoopNum].Piece_ID)
                    {
                         uint nAddedFrameNum = 0;
                         // Loads every print record of the piece as XML strings into the shared
                         // list, which is cleared after each row.
                         m_ManageOrderData.selectPrintInfoAllFromPieceNo(orderData.orderData.Order_ID, orderData.acquireTbl[nLoopNum].Piece_ID, ref printInfoStr);
                            List<Print_Info> printInfoAll = new List<Print_Info>();
                            for (int loop = 0; loop < printInfoStr.Count; ++loop)
                            {
                                Print_Info tmpP = new Print_Info();
                                // Each record is parsed from XML into a Print_Info before it is
                                // filtered.
                                byte[] data = XmlAccess.XMLString2Mem(printInfoStr[loop]);
                                XmlAccess.XMLMem2Struct(data, out tmpP);

                                // IsIndexPrintInfo also receives printInfoAll, a list that starts
                                // empty for each row, as it decides whether the record takes part
                                // in the index.
                                if (MainControl.IsIndexPrintInfo(ref printInfoAll, tmpP))
                                {//いずれかのフレーム印刷を行うインデックス対象情報の場合
                                    int nFrameNo = 0;
                                    // The frame number comes from the first created image's frame
                                    // info or, failing that, from its first nested created image.
                                    // It stays 0 when neither has a frame.
                                    if (tmpP.m_VCreated_Image.Count > 0)
                                    {
                                        if (tmpP.m_VCreated_Image[0].m_VFrame_Info.Count > 0)
                                        {
                                            nFrameNo = (int)tmpP.m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No;
                                        }
                                        else if (tmpP.m_VCreated_Image[0].m_VCreated_Image.Count > 0
                                            && tmpP.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info.Count > 0)
                                        {
                                            nFrameNo = (int)tmpP.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No;
                                        }
                                    }

                                    // Frames without image data and records that are themselves
                                    // index prints are not counted.
                                    if (!MainControl.IsCheckNonImageData(orderData.acquireTbl[nLoopNum], nFrameNo)
                                        && (tmpP.m_FPrint_Kind != (byte)ePRINT_SIZE_INFO.SIZE_INDEX)
                                       )
                                    {//画像保有分の場合
                                        if (true == bPass_Koma_Print
                                            || 0 < tmpP.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_Vrept[0])
                                        {//コマ飛ばし有りかつ回数が1以上の場合か、コマ飛ばし無しの場合
                                            nAddedFrameNum++;
                                        }
                                    }
                                }
                            }
                            // Emptied so that the next row's query starts with no strings from
                            // this row.
                            printInfoStr.Clear();//メモリ開放
                        FrameNumList.Add(nAddedFrameNum);
                       }
                }

                for (nLoopNum = 0; nLoopNum < FrameNumList.Count; ++nLoopNum)
                {
                    nFrameNum += FrameNumList[nLoopNum];
                }
                // Outside the 135 layout, a configured minimum frame count that is not reached
                // means no index sheet at all. For example, with a minimum of 5 and 3 frames, the
                // result is 0.
                if (false == is135 && 1 == indexSetting.m_FMinimum_Koma && nFrameNum < indexSetting.m_FMinimum_Koma_Count)
                {//コマ数が設定に行かない場合
                    return 0;
                }
                // インデックス枚数の算出
                if (true == is135)
                {
                    // The 135 layout gets the per-row frame counts, the number of acquire rows,
                    // the long/short type (0 when absent) and the panorama flag. The sheet count
                    // comes from GetCPIndexInfo.
                    OutImageCreate.T_CPIndexPieceInfo cpindex = new OutImageCreate.T_CPIndexPieceInfo();
                    cpindex.Long_Short_Type = pieceInfo.m_VLong_Short_Type.Count != 0 ? (int)pieceInfo.m_VLong_Short_Type[0] : 0;
                    for (nLoopNum = 0; nLoopNum < FrameNumList.Count; ++nLoopNum)
                    {
                        cpindex.FrameNum.Add((int)FrameNumList[nLoopNum]);
                    }
                    cpindex.PieceNum = orderData.acquireTbl.Count;      // ブース数
                    cpindex.IndexPrintNo = 0;
                    cpindex.IsFullPanorama = isFullPan;
                    nIndexNum = (uint)OutImageCreate.IndexPrint.GetCPIndexInfo(indexPaperType, cpindex);      // インデックス枚数
                }
                else
                {
                    // The other path divides the total frame count by the number of frames that
                    // fit on one sheet.
                    uint nMaxIndexNum = (uint)OutImageCreate.IndexPrint.GetMaxIndexNum(indexPaperType, configXml, nFilmCode);	// インデックスシート一枚当たりの最大インデックス数
                    if (0 != nMaxIndexNum)
                    {// インデックスシート一枚当たりの最大インデックス数有りの時
                        // Rounds up. For example, 37 frames with 20 per sheet give 37/20 + 1 = 2
                        // sheets, and 40 frames give exactly 2.
                        if (0 == nFrameNum % nMaxIndexNum)
                        {// フレーム数がインデックス数の割り切れる数の時
                            nIndexNum = nFrameNum / nMaxIndexNum;
                        }
                        else
                        {// フレーム数がインデックス数の割り切れない数の時
                            nIndexNum = nFrameNum / nMaxIndexNum + 1;
                        }
                    }
                    else
                    {
                        // A capacity of 0 would make the division impossible, so 0 sheets is
                        // returned and the cause is logged.
                        m_OrderLog.LogToMemory((byte)CTalmevexLogCommon2.enumLogLevel.COMMON_PATH, "[FAD]  GetIndexNumTieupPiece() : インデックス情報取得失敗.インデックス枚数は0枚に設定する");
                        nIndexNum = 0;
                    }
                }
                #endregion
                return nIndexNum;
            }
            catch (Exception e)
            {
                m_OrderLog.LogToMemory((byte)CTalmevexLogCommon2.enumLogLevel.COMMON_PATH, "[FAD]  Exception : GetIndexNumTieupPiece()");
                m_OrderLog.LogToMemory((byte)CTalmevexLogCommon2.enumLogLevel.COMMON_PATH, e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                return 0;
            }
        }

		/// <summary>
        /// オーバーオールソートリスト作成処理
		/// </summary>
		/// <param name="orderData">オーダーデータ</param>
		/// <param name="orderInfo">オーダー情報</param>
		/// <param name="printCHData">プリントデータ</param>
		private void ProcMakeOrderEZSM_Data(tOrderData orderData, Order_Info orderInfo, PrintCH_Settings printCHData)
		{

			// As in ProcMakePrintSizeSortList, a null channel setting is replaced by one read from
			// the database. Index, label-index and price-sheet data are then built by MainControl
			// in that order, and all three get the same settings object.
			if (printCHData == null)
			{
                printCHData = new PrintCH_Settings();
                m_ManageOrderData.selectPrintCH_SettingsToStruct(orderData.evtData.Order_ID, ref printCHData);
			}
            //インデックスプリントの設定
            MainControl.ProcMakeOrderEZSM_Data_Index(orderData, printCHData, this, m_ManageOrderData);
            // ラベルインデックスプリントの設定
            MainControl.ProcMakeOrderEZSM_Data_LabelIndex(orderData, orderInfo, printCHData);
            //プライスシートプリントの設定
            MainControl.ProcMakeOrderEZSM_Data_PriceSheet(orderData, printCHData);
		}
    }
}
