/*
 * Static helpers of MainControl that size an order's output: how many index sheets an order needs,
 * how long its printing is expected to take, how many records each kind of print adds, and how
 * long index and label feeds are. GetIndexPrintNum reads each piece's print info from the database
 * and filters it through IsIndexPrintInfo and IsCheckNonImageData. It then turns the frame total
 * into a sheet count. calcWasteTime turns per-size sheet counts into milliseconds through
 * GetWasteTimePerPaperSize, and those counts are kept up to date by UpdateNum4PrintSize and
 * GetPrcSheetNum4FTime. The ProcMakeOrderEZSM_Data_* methods each call
 * COrderEZSMDataAcc.AddOrderEZSMData for normal, index, label index, price sheet and test prints.
 */
using System;
using System.Collections.Generic;

using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.OutImageCreate;
using ZENROTIX.OutImageCreate.Price;
using ZENROTIX.OutImageCreate.Price.PriceSheet;
using ZENROTIX.DB.manageOrder;

namespace ZENROTIX.Controller.ManageOrder
{
    /// <summary>
    /// メインクラス
    /// </summary>
    public partial class MainControl
    {
        #region "public関数"

        /// <summary>
        /// Returns the shortest print length for a paper, taken from the first resolution entry of
        /// the matching paper in the printer definition XML. When paperType carries a custom
        /// machine type name, the printer is matched on that name. Otherwise the master printer of
        /// the channel's group is used. The paper is then matched by name. Returns 0 when nothing
        /// matches or an exception occurs, and both cases are logged.
        /// </summary>
        public static int GetPaperLengthMin4Index(ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings printCH, ZENROTIX.Controller.Common.XMLACC.Paper_Type paperType)
        {
            int paperH = 0;

            try
            {
                ZENROTIX.Controller.Common.XMLACC.ALLPRNXML allPrnXmlData;
                // The printer definition file is read again on every call, from the path held in
                // the registry helper.
                ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLFile2Struct<ZENROTIX.Controller.Common.XMLACC.ALLPRNXML>(ZENROTIX.Controller.Common.CRegAcc.getAllPrinterInfoPath(), out allPrnXmlData);

                // The inner break only leaves the paper loop, so this flag also stops the printer
                // loop after the first hit.
                bool isSetPaperLength = false;
                // Custom machine type mode: only the first name of the printer and the first name
                // of the paper type are compared.
                if (0 != paperType.m_VCustom_MachineTypeName.Count)
                {
                    for (int i1 = 0; i1 < allPrnXmlData.m_VPrinters_Info.Count; i1++)
                    {
                        if (0 < allPrnXmlData.m_VPrinters_Info[i1].m_VCustom_MachineTypeName.Count)
                        {
                            if (allPrnXmlData.m_VPrinters_Info[i1].m_VCustom_MachineTypeName[0] == paperType.m_VCustom_MachineTypeName[0])
                            {
                                for (int j1 = 0; j1 < allPrnXmlData.m_VPrinters_Info[i1].m_VPaper_Info.Count; j1++)
                                {
                                    // If paperType has no paper name, no paper can match and the
                                    // result stays 0.
                                    if (0 < paperType.m_VPaperName.Count
                                     && allPrnXmlData.m_VPrinters_Info[i1].m_VPaper_Info[j1].m_FPaperName == paperType.m_VPaperName[0])
                                    {
                                        // 印画紙定義情報の解像度情報から最短印刷長さを設定
                                        paperH = allPrnXmlData.m_VPrinters_Info[i1].m_VPaper_Info[j1].m_VResol_Info[0].m_FLengthMin;
                                        isSetPaperLength = true;
                                        break;
                                    }
                                }
                            }
                        }

                        // The first printer with a matching paper wins, and later printers with
                        // the same paper are not looked at.
                        if (isSetPaperLength)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // Group mode: a printer qualifies only if its first group name equals the
                    // channel's first group name and its first master flag is 1.
                    for (int i2 = 0; i2 < allPrnXmlData.m_VPrinters_Info.Count; i2++)
                    {
                        if ((0 < allPrnXmlData.m_VPrinters_Info[i2].m_VGroupName.Count)
                         && (allPrnXmlData.m_VPrinters_Info[i2].m_VGroupName[0] == printCH.m_FPaper_Setting.m_VGroup_Name[0])
                         && (0 < allPrnXmlData.m_VPrinters_Info[i2].m_VIsMasterPrinter.Count)
                         && (1 == allPrnXmlData.m_VPrinters_Info[i2].m_VIsMasterPrinter[0]))
                        {
                            for (int j2 = 0; j2 < allPrnXmlData.m_VPrinters_Info[i2].m_VPaper_Info.Count; j2++)
                            {
                                if (0 < paperType.m_VPaperName.Count &&
                                    allPrnXmlData.m_VPrinters_Info[i2].m_VPaper_Info[j2].m_FPaperName == paperType.m_VPaperName[0])
                                {
                                    // 印画紙定義情報の解像度情報から最短印刷長さを設定
                                    paperH = allPrnXmlData.m_VPrinters_Info[i2].m_VPaper_Info[j2].m_VResol_Info[0].m_FLengthMin;
                                    isSetPaperLength = true;
                                    break;
                                }
                            }
                        }

                        if (isSetPaperLength)
                        {
                            break;
                        }
                    }
                }

                // A zero length means no printer and paper pair matched. It is logged and still
                // returned to the caller.
                if (0 == paperH)
                {
                    // エラー
                    ZENROTIX.Controller.Common.CCommonLog.ctrCommonLog.LogToMemory((uint)CH_COMBINE_LOG_MESSAGE.ORDERSTATE, "[FINISH TIME]  GetPaperLengthMin4Index() Paper_H==0");
                }
            }
            catch (Exception ex)
            {
                // Any exception, for example from an empty resolution list, is logged with its
                // stack trace, and the current paperH value is returned.
                ZENROTIX.Controller.Common.CCommonLog.ctrCommonLog.LogToMemory((uint)CH_COMBINE_LOG_MESSAGE.ORDERSTATE, string.Format("[FINISH TIME]  Exception : GetPaperLengthMin4Index()"));
                ZENROTIX.Controller.Common.CCommonLog.ctrCommonLog.LogToMemory((uint)CH_COMBINE_LOG_MESSAGE.ORDERSTATE, string.Format("{0} : {1}", ex.Message, ex.GetType()));
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.ctrCommonLog, ex.StackTrace);
            }

            return paperH;
        }

        /// <summary>
        /// Adds rept to the counter picked by paper size: standard goes to lSizeNum, medium to
        /// sixCutNum, and large to longSizeNum. With isReduce it subtracts instead and floors the
        /// result at 0. For example, lSizeNum 3, rept 5 and isReduce true give -2, which is clamped
        /// to 0. Any other size changes no counter and is only logged.
        /// </summary>
        public static void UpdateNum4PrintSize(ref int lSizeNum, ref int sixCutNum, ref int longSizeNum, ZENROTIX.Controller.Common.ePAPERSIZE ePaperSize, uint rept, bool isReduce)
        {
            if (false == isReduce)
            {
                if (ePAPERSIZE.PAPER_STD == ePaperSize)
                {
                    lSizeNum = lSizeNum + (int)rept;
                }
                else if (ePAPERSIZE.PAPER_MIDIUM == ePaperSize)
                {
                    sixCutNum = sixCutNum + (int)rept;
                }
                else if (ePAPERSIZE.PAPER_LARGE == ePaperSize)
                {
                    longSizeNum = longSizeNum + (int)rept;
                }
                else
                {
                    ZENROTIX.Controller.Common.CCommonLog.ctrCommonLog.LogToMemory((uint)CH_COMBINE_LOG_MESSAGE.ORDERSTATE, "[FINISH TIME]  UpdateNum4PrintSize() ePaperSize Not Exist  isReduce = false");
                }
            }
            else
            {
                if (ePAPERSIZE.PAPER_STD == ePaperSize)
                {
                    lSizeNum = lSizeNum - (int)rept;
                    // The floor at 0 keeps a removal larger than what was counted from leaving a
                    // negative sheet count.
                    if (0 > lSizeNum)
                    {
                        lSizeNum = 0;
                    }
                }
                else if (ePAPERSIZE.PAPER_MIDIUM == ePaperSize)
                {
                    sixCutNum = sixCutNum - (int)rept;
                    if (0 > sixCutNum)
                    {
                        sixCutNum = 0;
                    }
                }
                else if (ePAPERSIZE.PAPER_LARGE == ePaperSize)
                {
                    longSizeNum = longSizeNum - (int)rept;
                    if (0 > longSizeNum)
                    {
                        longSizeNum = 0;
                    }
                }
                else
                {
                    ZENROTIX.Controller.Common.CCommonLog.ctrCommonLog.LogToMemory((uint)CH_COMBINE_LOG_MESSAGE.ORDERSTATE, "[FINISH TIME]  UpdateNum4PrintSize() ePaperSize Not Exist  isReduce = true");
                }
            }
        }

        /// <summary>
        /// Returns the width (m_FHaba) of the first paper type in the channel whose number equals
        /// paperTypeNo, or 0 when none does.
        /// </summary>
        public static uint GetPaperWidth(ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings printCH, uint paperTypeNo)
        {
            uint paperWidth = 0;
            for (int i = 0; i < printCH.m_FPaper_Setting.m_VPaper_Type.Count; i++)
            {
                if (paperTypeNo == printCH.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No)
                {
                    paperWidth = printCH.m_FPaper_Setting.m_VPaper_Type[i].m_FHaba;
                    break;
                }
            }

            return paperWidth;
        }


        /// <summary>
        /// インデックス印画枚数取得
        /// </summary>
        /// <param name="orderData">受付データ</param>
        /// <param name="printCHData">CH設定情報</param>
        /// <param name="pieceInfo">ピース情報</param>
        /// <param name="configData">コンフィグ情報</param>
        /// <param name="manageOrderData">DBデータベース</param>
        /// <returns>インデックス印画枚数</returns>
        public static uint GetIndexPrintNum(ref tOrderData orderData, ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings printCHData,
                                            ZENROTIX.Controller.Common.XMLACC.Piece_Info pieceInfo, ZENROTIX.Controller.Common.XMLACC.CONFIGXML configData,
                                            manageOrderData manageOrderData)
        {
            // The whole calculation runs inside the try. Any exception is logged and the method
            // returns 0 index sheets.
            try
            {
                // 印画頁数のカウント
                uint printKomaNum = 0;

                // 返却値
                uint ret = 0;

                // インデックスの設定情報を取得
                Index_Settings indexSetting = configData.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_FIndex_Settings;

                // indexID selects the index layout handed to IndexPrint. filmCode stays 0 for
                // media orders, so GetMaxIndexNum gets 0 in that case.
                int indexID = 0;
                uint filmCode = 0;

                // b240Index is set only for non-240 film whose 135 index kind is 1. It makes every
                // frame count and sends the sheet count through GetCPIndexInfo instead of the
                // division below.
                bool b240Index = false;
                bool b135FullPanoramaIndex = false;

                // The first index repeat of the piece is read up front, and the final sheet count
                // is multiplied by it.
                uint filmKind = pieceInfo.m_VIndex_Info[0].m_VIndexRept[0];
                // A piece with film attributes is treated as film input, and its scanned film code
                // decides between the 240 and 135 index settings. A piece without them uses the
                // media index setting.
                if (0 != pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count)
                {
                    filmCode = pieceInfo.m_VScanning_Info[0].m_FFilm_Code;
                    if (FilmeType.FILM_TYPE240 == CheckFilmCode.FilmCodeAnalysis(filmCode))
                    {
                        indexID = (Int32)printCHData.m_FIndex_Print_Setting.m_FIndex_240.m_FIndex_ID;
                    }
                    else
                    {
                        indexID = (Int32)printCHData.m_FIndex_Print_Setting.m_FIndex_135.m_FIndex_ID;

                        if (1 == printCHData.m_FIndex_Print_Setting.m_FIndex_135.m_FIndex_Kind)
                        {
                            b240Index = true;

                            // The same film code is classified again. Only the 6F_H and 28F_H
                            // types set the full panorama flag passed to GetCPIndexInfo.
                            switch (CheckFilmCode.FilmCodeAnalysis(pieceInfo.m_VScanning_Info[0].m_FFilm_Code))
                            {
                                case FilmeType.FILM_TYPE135_6F_H:
                                case FilmeType.FILM_TYPE135_28F_H:
                                    b135FullPanoramaIndex = true;
                                    break;

                                default:
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    // メディア受付
                    indexID = (Int32)printCHData.m_FIndex_Print_Setting.m_FIndex_Media.m_FIndex_ID;
                }

                // 全駒印画の場合を判断
                bool bPassPrint = false;
                // When bPassPrint is set, every non-blank frame counts. Otherwise a frame counts
                // only when its first repeat value is above 0.
                if ((1 == indexSetting.m_FPass_Koma_Print) || (true == b240Index))
                {
                    bPassPrint = true;
                }

                // 出力コマ数取得
                List<uint> pieceKomaNumList = new List<uint>();
                {
                    int pieceNum = 0;

                    // ピース数ループ
                    pieceNum = 0;
                    // One frame count is produced per entry of acquireTbl, in the same order. The
                    // list is later handed to GetCPIndexInfo as FrameNum.
                    for (; pieceNum < orderData.acquireTbl.Count; pieceNum++)
                    {
                        // ピース内コマ数を取得する
                        uint pieceKomaNum = 0;

                        // 受付データに指定ピースIDが含まれているかチェック
                        List<string> vPrintInfoStr = new List<string>();
                        // Fetches every print info XML string stored for this order and piece.
                        manageOrderData.selectPrintInfoAllFromPieceNo(orderData.orderData.Order_ID, orderData.acquireTbl[pieceNum].Piece_ID, ref vPrintInfoStr);

                        // A new list is made for each piece, so IsIndexPrintInfo only finds
                        // duplicates within a piece.
                        List<Print_Info> indexPrintInfo = new List<Print_Info>();
                        // 全駒印画 or 1駒以上の印画条件
                        for (int pintInfoNum = 0; pintInfoNum < vPrintInfoStr.Count; pintInfoNum++)
                        {
                            Print_Info stPrint_Info = new Print_Info();
                            byte[] vbData = XmlAccess.XMLString2Mem(vPrintInfoStr[pintInfoNum]);
                            // Each XML string is turned back into a Print_Info struct before it is
                            // checked.
                            XmlAccess.XMLMem2Struct<Print_Info>(vbData, out stPrint_Info);

                            // IsIndexPrintInfo drops blank images, and also drops an entry whose
                            // source file is the same as the entry accepted just before it.
                            if (true == IsIndexPrintInfo(ref indexPrintInfo, stPrint_Info))
                            {
                                // For orders marked as having no images, the frame number is read
                                // from the first frame info, or else from the first nested created
                                // image. It stays 0 if neither exists.
                                if (true == orderData.dispData.IsNoneImageOrder)
                                {
                                    int Frame_No = 0;
                                    if (stPrint_Info.m_VCreated_Image.Count > 0)
                                    {
                                        if (stPrint_Info.m_VCreated_Image[0].m_VFrame_Info.Count > 0)
                                        {
                                            Frame_No = (Int32)stPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No;
                                        }
                                        else if (stPrint_Info.m_VCreated_Image[0].m_VCreated_Image.Count > 0 && stPrint_Info.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info.Count > 0)
                                        {
                                            Frame_No = (Int32)stPrint_Info.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No;
                                        }
                                    }
                                    // 非静止画判定
                                    if (true == IsCheckNonImageData(orderData.acquireTbl[pieceNum], Frame_No))
                                    {
                                        // Frames that the acquire table marks as non-image are
                                        // left out of the count.
                                        continue;
                                    }
                                }

                                // インデックス以外の印画情報をカウント
                                if (stPrint_Info.m_FPrint_Kind != (uint)ePRINT_SIZE_INFO.SIZE_INDEX)
                                {
                                    // Entries of the index print kind itself are never counted.
                                    // Other kinds count when the pass flag is set or their first
                                    // GUI repeat is positive.
                                    if ((true == bPassPrint) || (0 < stPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_Vrept[0]))
                                    {
                                        pieceKomaNum++;
                                    }
                                }
                            }
                        }
                        // A piece with no qualifying entries still adds a 0, so the list stays
                        // aligned with acquireTbl.
                        pieceKomaNumList.Add(pieceKomaNum);
                    }
                }

                // 全ピースのコマ数を合計
                for (int komaIdx = 0; komaIdx < pieceKomaNumList.Count; komaIdx++)
                {
                    // printKomaNum is the sum of the frames counted across all pieces.
                    printKomaNum += pieceKomaNumList[komaIdx];
                }

                // 最小コマ数以下の場合、インデックスは印画しない
                if ((false == b240Index) && (1 == indexSetting.m_FMinimum_Koma) && (printKomaNum < indexSetting.m_FMinimum_Koma_Count))
                {
                    // The minimum frame rule applies only outside the b240Index path. For example,
                    // a minimum of 5 with 3 counted frames returns 0 before the repeat multiplier
                    // is applied.
                    return 0;
                }

                // 駒数に応じてインデックス枚数取得
                if (true == b240Index)
                {
                    // Builds the per-piece frame counts, the piece total, and the panorama and
                    // long/short flags that GetCPIndexInfo needs.
                    T_CPIndexPieceInfo cpIndexPieceInfo = new T_CPIndexPieceInfo();

                    // When the piece has no long/short type, 0 is used.
                    cpIndexPieceInfo.Long_Short_Type = (0 != pieceInfo.m_VLong_Short_Type.Count) ? (int)pieceInfo.m_VLong_Short_Type[0] : 0;

                    // ピース内の駒数を設定する
                    {
                        int pieceNum = 0;

                        // ピース数ループ
                        pieceNum = 0;
                        for (; pieceNum < pieceKomaNumList.Count; pieceNum++)
                        {
                            // ピース内コマ数情報を追加する
                            cpIndexPieceInfo.FrameNum.Add((Int32)pieceKomaNumList[pieceNum]);
                        }
                    }

                    // ピース総数を取得する
                    cpIndexPieceInfo.PieceNum = orderData.acquireTbl.Count;

                    // ピース内に更にインデックスを持っているか
                    cpIndexPieceInfo.IndexPrintNo = 0;

                    // ピース内に全景印が有りか
                    cpIndexPieceInfo.IsFullPanorama = b135FullPanoramaIndex;

                    // In this path the sheet count is taken as returned by GetCPIndexInfo.
                    ret = (uint)ZENROTIX.OutImageCreate.IndexPrint.GetCPIndexInfo(indexID, cpIndexPieceInfo);
                }
                else
                {
                    // 最大のインデックス枚数取得
                    uint frameMaxNum = (uint)ZENROTIX.OutImageCreate.IndexPrint.GetMaxIndexNum(indexID, configData, filmCode);
                    // The division rounds up. For example, 25 frames with 12 per sheet give 25 /
                    // 12 = 2 with a remainder of 1, so 3 sheets. A capacity of 0 is logged and
                    // gives 0 sheets.
                    if (0 != frameMaxNum)
                    {
                        // 駒数に応じてインデックス数決定
                        if ((printKomaNum % frameMaxNum) == 0)
                        {
                            ret = printKomaNum / frameMaxNum;
                        }
                        else
                        {
                            ret = (printKomaNum / frameMaxNum) + 1;
                        }
                    }
                    else
                    {
                        // 枚数取得失敗
                        ZENROTIX.Controller.Common.CCommonLog.ctrCommonLog.LogToMemory((uint)CH_COMBINE_LOG_MESSAGE.ORDERSTATE, "[FINISH TIME]  GetIndexPrintNum() : インデックス情報取得失敗.インデックス枚数は0枚に設定する");
                        ret = 0;
                    }
                }

                // インデックス部数を掛ける
                ret *= filmKind;

                // ret has already been multiplied by filmKind at this point. For example, 3 sheets
                // with a repeat of 2 return 6.
                return ret;
            }
            catch (Exception ex)
            {
                ZENROTIX.Controller.Common.CCommonLog.ctrCommonLog.LogToMemory((uint)CH_COMBINE_LOG_MESSAGE.ORDERSTATE, string.Format("[FINISH TIME]  Exception : GetIndexPrintNum()"));
                ZENROTIX.Controller.Common.CCommonLog.ctrCommonLog.LogToMemory((uint)CH_COMBINE_LOG_MESSAGE.ORDERSTATE, string.Format("{0} : {1}", ex.Message, ex.GetType()));
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.ctrCommonLog, ex.StackTrace);

                return 0;
            }
        }

        /// <summary>
        /// Decides whether a print info counts toward the index and records it in indexPrintInfo.
        /// Blank images return false and are not recorded. An entry is compared only with the last
        /// recorded one: when both have the same original file path, the last one is replaced and
        /// false is returned. Otherwise the entry is appended and true is returned. Duplicates that
        /// are not next to each other are therefore counted again.
        /// </summary>
        public static bool IsIndexPrintInfo(ref List<ZENROTIX.Controller.Common.XMLACC.Print_Info> indexPrintInfo, ZENROTIX.Controller.Common.XMLACC.Print_Info indexPrintInfoOne)
        {
            // ブランク画像の場合はインデックスに加えない
            if (indexPrintInfoOne.m_VCreated_Image[0].m_VFrame_Info.Count > 0)
            {
                // The blank flag is read from the direct frame info when one exists. Otherwise it
                // is read from the first nested created image. A missing flag counts as not blank.
                if (indexPrintInfoOne.m_VCreated_Image[0].m_VFrame_Info[0].m_VIsBlankImage.Count > 0)
                {
                    if (indexPrintInfoOne.m_VCreated_Image[0].m_VFrame_Info[0].m_VIsBlankImage[0] != 0)
                    {
                        return false;
                    }
                }
            }
            else if (indexPrintInfoOne.m_VCreated_Image[0].m_VCreated_Image.Count > 0)
            {
                if (indexPrintInfoOne.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info.Count > 0)
                {
                    if (indexPrintInfoOne.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_VIsBlankImage.Count > 0)
                    {
                        if (indexPrintInfoOne.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_VIsBlankImage[0] != 0)
                        {
                            return false;
                        }
                    }
                }
            }

            // The original file path of each side is taken from the direct frame info when
            // present, else from the nested created image.
            if (indexPrintInfo.Count > 0)
            {
                int index = indexPrintInfo.Count - 1;
                // OriginalImageFileの重複をチェック
                string orgImageFilePath;
                if (indexPrintInfo[index].m_VCreated_Image[0].m_VFrame_Info.Count > 0)
                {
                    orgImageFilePath = indexPrintInfo[index].m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_FFile_Path;
                }
                else
                {
                    orgImageFilePath = indexPrintInfo[index].m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_FFile_Path;
                }
                string orgImageFilePathOne;
                if (indexPrintInfoOne.m_VCreated_Image[0].m_VFrame_Info.Count > 0)
                {
                    orgImageFilePathOne = indexPrintInfoOne.m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_FFile_Path;
                }
                else
                {
                    orgImageFilePathOne = indexPrintInfoOne.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_FFile_Path;
                }
                // Replacing the last entry keeps the newest of a run of same-file entries as the
                // comparison base, while only the first of the run is counted.
                if (orgImageFilePath == orgImageFilePathOne)
                {
                    indexPrintInfo.RemoveAt(index);
                    indexPrintInfo.Add(indexPrintInfoOne);
                    return false;
                }

                indexPrintInfo.Add(indexPrintInfoOne);
            }
            else
            {
                // The first non-blank entry of a piece is always accepted.
                indexPrintInfo.Add(indexPrintInfoOne);
            }

            return true;
        }

        /// <summary>
        /// Returns true only when the first acquire item with the given frame number is marked
        /// IsNoneImage. Returns false when the first match is not marked, when no item matches, or
        /// when an exception occurs, which is logged to the database log.
        /// </summary>
        public static bool IsCheckNonImageData(tOrderDataAcquire OrderDataAcquire, Int32 Frame_No)
        {
            bool ret = false;
            try
            {
                for (int idx = 0; idx < OrderDataAcquire.item.Count; idx++)
                {
                    if (Frame_No == OrderDataAcquire.item[idx].Frame_No)
                    {
                        if (false == OrderDataAcquire.item[idx].IsNoneImage)
                        {
                            // Only the first item with this frame number decides the result, and
                            // later items with the same number are ignored.
                            break;
                        }
                        ret = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                CCommonLog.dbLog.LogToMemory((uint)CH_COMBINE_LOG_MESSAGE.ORDERSTATE, "非静止画判断 例外発生 : " + ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.dbLog, ex.StackTrace);
            }

            return ret;
        }

        /// <summary>
        /// 浪費時間算出
        /// </summary>
        public static int calcWasteTime(uint uLSizeNum, uint uSixCutNum, uint uLongSizeNum, uint uMediaNum, uint uReserveNum)
        {
            // Sums, in milliseconds, the reservation time, the fixed other time and the time for
            // each paper size and for media, using the operator settings of the shared config. All
            // arithmetic is uint and the total is cast to int. On an exception the total is never
            // assigned, so 0 is returned.
            uint ret = 0;
            // 追加額印画時間
            uint pricingLSizeOutTime = 0;
            uint pricingSixCutOutTime = 0;
            uint pricingLongSizeOutTime = 0;
            uint pricingMediaOutTime = 0;
            uint pricingReserveOutTime = 0;
            uint otherTime = 0;
            try
            {
                // 浪費時間算出
                // オペレータ設定情報より印画紙設定を取得
                ZENROTIX.Controller.Common.XMLACC.Order_Control stOrdCon = ZENROTIX.Controller.Common.CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control;

                // Each reservation adds a fixed 1,020,000 ms, so 2 reservations add 2,040,000 ms.
                if (0 < uReserveNum)
                {
                    // ラベルプリント1枚印刷時間(17分 = 17000 x 60ミリ秒)
                    pricingReserveOutTime += 17000u * 60 * uReserveNum;
                }

                // 印画開始以外の処理に要する時間
                if (0 < stOrdCon.m_VFinishTime_Others.Count)
                {
                    // The other time counts as one sheet at a rate of one per unit, so it is the
                    // configured minutes times 60000.
                    otherTime = MainControl.GetWasteTimePerPaperSize(1, 1, stOrdCon.m_VFinishTime_Others[0]);
                }

                // 印画紙サイズに応じた浪費時間を加算
                // L判時間
                if ((0 < stOrdCon.m_VFinishTime_PrintStd.Count) && (0 < uLSizeNum))
                {
                    // Each size is added only when its setting exists and its count is positive.
                    // Standard and large sizes use their own sheet-per-period constants, long size
                    // uses 8 and media uses 1.
                    pricingLSizeOutTime = MainControl.GetWasteTimePerPaperSize(uLSizeNum, L_SETTING_NUM, stOrdCon.m_VFinishTime_PrintStd[0]);
                }
                // 6切時間
                if (0 < stOrdCon.m_VFinishTime_PrintLrg.Count && (0 < uSixCutNum))
                {
                    pricingSixCutOutTime = MainControl.GetWasteTimePerPaperSize(uSixCutNum, SIX_SETTING_NUM, stOrdCon.m_VFinishTime_PrintLrg[0]);
                }
                // 長尺時間
                if (0 < stOrdCon.m_VFinishTime_PrintEtr.Count && (0 < uLongSizeNum))
                {
                    pricingLongSizeOutTime = MainControl.GetWasteTimePerPaperSize(uLongSizeNum, 8, stOrdCon.m_VFinishTime_PrintEtr[0]);
                }
                // メディア時間
                if ((0 < stOrdCon.m_VFinishTime_MediaOut.Count) && (0 < uMediaNum))
                {
                    pricingMediaOutTime = MainControl.GetWasteTimePerPaperSize(uMediaNum, 1, stOrdCon.m_VFinishTime_MediaOut[0]);
                }
                // その他の時間
                uint pricingOtherTime = otherTime;

                // Sizes whose setting is missing contribute 0 to the sum.
                ret = pricingReserveOutTime + pricingLSizeOutTime + pricingSixCutOutTime + pricingLongSizeOutTime + pricingMediaOutTime + pricingOtherTime;
            }
            catch (Exception ex)
            {
                ZENROTIX.Controller.Common.CCommonLog.ctrCommonLog.LogToMemory((uint)CH_COMBINE_LOG_MESSAGE.ORDERSTATE, string.Format("[FINISH TIME]  Exception : calcWasteTime()"));
                ZENROTIX.Controller.Common.CCommonLog.ctrCommonLog.LogToMemory((uint)CH_COMBINE_LOG_MESSAGE.ORDERSTATE, string.Format("{0} : {1}", ex.Message, ex.GetType()));
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.ctrCommonLog, ex.StackTrace);
            }

            // The uint total is cast to int for the caller.
            return (int)ret;
        }

        /// <summary>
        /// 紙サイズ毎の時間取得
        /// </summary>
        /// <param name="printNum">印画枚数</param>
        /// <param name="num">印画枚数設定値</param>
        /// <param name="configTime">オペレータ設定情報の値</param>
        /// <returns>計算した時間</returns>
        public static uint GetWasteTimePerPaperSize(uint printNum, uint num, uint configTime)
        {
            // A configured time of 0 means the time is not counted, and 0 is returned whatever the
            // sheet count.
            if (0 == configTime)
            {
                return 0;
            }

            // 印画時間取得
            // configTimeは分単位のためミリ秒に換算する
            uint printTime = configTime * 60000;
            // 要印画時間 ＝ オペレータ設定情報値(分) x 60000ミリ秒 ÷ 印画枚数設定(枚数)
            uint paperSizeTime = (uint)(printTime / (float)num);
            // The time per sheet is truncated before it is multiplied. For example, 3 minutes for
            // 8 sheets gives 180000 / 8 = 22500 ms, and 5 sheets give 112500 ms. With 7 sheets per
            // period, the per-sheet time becomes 8571 ms instead of 8571.43.
            uint retTime = paperSizeTime * printNum;

            return retTime;
        }

        /// <summary>
        /// 待たされ時間算出の印画紙設定取得
        /// </summary>
        /// <param name="printCH"></param>
        /// <param name="rept"></param>
        /// <param name="uLSizeNum"></param>
        /// <param name="uSixCutNum"></param>
        /// <param name="uLongSizeNum"></param>
        public static void GetPrcSheetNum4FTime(ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings printCH, uint rept, ref int uLSizeNum, ref int uSixCutNum, ref int uLongSizeNum, bool IsReduce, tOrderData orderData)
        {
            // Classifies the price sheet into a paper size and adds or removes rept on the
            // matching counter. The paper number and sheet definition come from the first pricing
            // sheet setting, the length from PriceSheetIf using the order's promo format file, and
            // the width from GetPaperWidth. An exception before the update leaves all counters
            // unchanged.
            try
            {
                uint paperTypeNo = printCH.m_VPricingSheetPrintSetting[0].m_FPaper_Type_No;
                uint paperLength = PriceSheetIf.GetPaperLength(printCH.m_VPricingSheetPrintSetting[0].m_FPricingSheet, orderData.orderData.WGPromoPrint.FormatFile);
                uint paperWidth = GetPaperWidth(printCH, paperTypeNo);
                ePAPERSIZE paperType = GetPaperSize(paperWidth, paperLength);

                // L判、キャビネ判、長尺の各枚数データ更新
                MainControl.UpdateNum4PrintSize(ref uLSizeNum, ref uSixCutNum, ref uLongSizeNum, paperType, rept, IsReduce);
            }
            catch (Exception ex)
            {
                ZENROTIX.Controller.Common.CCommonLog.ctrCommonLog.LogToMemory((uint)CH_COMBINE_LOG_MESSAGE.ORDERSTATE, string.Format("[FINISH TIME]  Exception : GetPrcSheetNum4FTime()"));
                ZENROTIX.Controller.Common.CCommonLog.ctrCommonLog.LogToMemory((uint)CH_COMBINE_LOG_MESSAGE.ORDERSTATE, string.Format("{0} : {1}", ex.Message, ex.GetType()));
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.ctrCommonLog, ex.StackTrace);
            }
        }
        #endregion "public関数"


        /// <summary>
        /// When the order's print switch is on, adds one NORMAL_PRINT record for every judge item
        /// whose PrintRept is not 0. This is one record per item, not one per repeat. The paper
        /// follows CPHSize: 1 uses the P size paper, 2 the H size paper, and any other value the C
        /// size paper.
        /// </summary>
        public static void ProcMakeOrderEZSM_Data_Normal(tOrderData orderData, ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings printCHData, Print_Info printInfo)
        {

            if (orderData.orderData.OutPrintSw == ZENROTIX.Controller.Common.eOnOff.ON)
            {
                //画像取得完了した枚数分印画
                for (int acquireCnt = 0; (acquireCnt < orderData.judgeTbl.Count); acquireCnt++)
                {
                    for (int j = 0; (j < orderData.judgeTbl[acquireCnt].item.Count); j++)
                    {
                        if (0 != orderData.judgeTbl[acquireCnt].item[j].PrintRept)
                        {
                            uint paperId = 1;
                            switch (orderData.judgeTbl[acquireCnt].item[j].CPHSize)
                            {
                                case 1:
                                    paperId = printCHData.m_FPrint_Setting.m_FPrint_P_Size.m_FPaper_Type_No;
                                    break;

                                case 2:
                                    paperId = printCHData.m_FPrint_Setting.m_FPrint_H_Size.m_FPaper_Type_No;
                                    break;

                                default:
                                    paperId = printCHData.m_FPrint_Setting.m_FPrint_C_Size.m_FPaper_Type_No;
                                    break;
                            }

                            // The frame number comes from the printInfo argument, not from the
                            // judge item, so every record made in one call gets the same frame
                            // number.
                            Frame_Info frameInfo = Collect.GetFrameInfo(printInfo);

                            COrderEZSMDataAcc.AddOrderEZSMData(orderData.orderData.Order_ID, ZENROTIX.Controller.Common.ePrintStyle.NORMAL_PRINT, orderData.judgeTbl[acquireCnt].Piece_ID, frameInfo.m_FFrame_No, printCHData, paperId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When the index switch is on, adds INDEX_PRINT records for each piece whose first
        /// IndexLaunch value has bit 0 set. The sheet count for each piece comes from the state
        /// machine. Nothing is added in EZLab mode when the first EZLab output setting has index
        /// type 1.
        /// </summary>
        public static void ProcMakeOrderEZSM_Data_Index(tOrderData orderData, ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings printCHData, OrderStateMachine cOrderStateMachine, manageOrderData cManageOrderData)
        {
            if (orderData.orderData.OutIndexSw == ZENROTIX.Controller.Common.eOnOff.ON)
            {
                uint pieceId = 0;
                uint indexId = 1; // インデックスNo.とpaperid(ID配列)を兼ねた1始まり

                bool doNotMakeEzsmIndexData = false;
                if (RunningMode.IsEZLabMode()
                    && (0 < CCommonConfigXml.configXml.m_VEZLab_Settings.Count)
                    && (1 == CCommonConfigXml.configXml.m_VEZLab_Settings[0].m_FEZLab_Output_Setting.m_FsMakeIndexType))
                {
                    doNotMakeEzsmIndexData = true;       // EZlabかつ出力設定でインデックス出力しない設定のときＥＺＳＭデータを作成しないフラグをONに設定
                }

                if (!doNotMakeEzsmIndexData)
                {
                    //画像取得完了した枚数分印画
                    for (int acquireCnt = 0; (acquireCnt < orderData.judgeTbl.Count); acquireCnt++)
                    {
                        // A judge entry with the same Piece_ID as the previous one is skipped.
                        // Because pieceId starts at 0, a first entry with Piece_ID 0 is skipped as
                        // well.
                        if (pieceId == orderData.judgeTbl[acquireCnt].Piece_ID)
                        {
                            continue;
                        }

                        pieceId = orderData.judgeTbl[acquireCnt].Piece_ID;

                        string evtstr;
                        Piece_Info pieceInfo = new Piece_Info();
                        // Loads the piece's stored info for this order so its index launch flags
                        // and scanning info can be read.
                        cManageOrderData.selectPiece_InfoToStruct(orderData.evtData.Order_ID, pieceId, out evtstr, ref pieceInfo);
                        if ((pieceInfo.m_VIndex_Info[0].m_VIndexLaunch[0] & 1) != 0)
                        {
                            // インデックス印画枚数取得
                            uint indexPrintNum = cOrderStateMachine.GetIndexNumTieupPiece(ref orderData, printCHData, pieceInfo);

                            // インデックス印刷回数
                            for (int j = 0; j < indexPrintNum; j++)
                            {
                                // 印画紙ID
                                uint paperid = 1;

                                // ジョブ情報取得
                                CSortJobInfo detail = new CSortJobInfo();

                                // イメージプリンタに接続されているMediaとFilmCheck
                                if (ZENROTIX.Controller.Common.eAcquireItemMedia.MEDIA == orderData.acquireTbl[acquireCnt].media)
                                {
                                    paperid = printCHData.m_FIndex_Print_Setting.m_FIndex_Media.m_FPaper_Type_No;
                                }
                                else
                                {
                                    if (0 < pieceInfo.m_VScanning_Info.Count)
                                    {
                                        uint filmCode = pieceInfo.m_VScanning_Info[0].m_FFilm_Code;
                                    }

                                    // 240専用TieUpインデックスに対応
                                    if (ZENROTIX.Controller.Common.eAcquireItemFilmKind.FILM240 == orderData.acquireTbl[acquireCnt].filmKind)
                                    {
                                        // The 240 index paper is used only when the acquire
                                        // entry's film kind is FILM240. All other film uses the
                                        // 135 index paper.
                                        paperid = printCHData.m_FIndex_Print_Setting.m_FIndex_240.m_FPaper_Type_No;
                                    }
                                    else
                                    {
                                        paperid = printCHData.m_FIndex_Print_Setting.m_FIndex_135.m_FPaper_Type_No;
                                    }
                                }

                                COrderEZSMDataAcc.AddOrderEZSMData(orderData.orderData.Order_ID, ZENROTIX.Controller.Common.ePrintStyle.INDEX_PRINT, pieceId, indexId, printCHData, paperid);
                                // indexId is not reset between pieces, so records across the whole
                                // order are numbered 1, 2, 3 and so on.
                                indexId++; // 枚数を設定
                            }
                        }
                    }
                }
            }

        }
        /// <summary>
        /// When media output is on and the first label of the first media output has its label
        /// switch set to 1, adds LABELINDEX_PRINT records. The records are numbered from 1, all use
        /// piece number 1, and all use the output media paper.
        /// </summary>
        public static void ProcMakeOrderEZSM_Data_LabelIndex(tOrderData orderData, ZENROTIX.Controller.Common.XMLACC.Order_Info orderInfo, ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings printCHData)
        {
            if ((ZENROTIX.Controller.Common.eOnOff.ON == orderData.orderData.OutMediaSw) && //印画ON状態
                0 < orderInfo.m_VMediaOut_Info.Count &&
                0 < orderInfo.m_VMediaOut_Info[0].m_VLabel_Info.Count &&
                1 == orderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_FOutLabelSw)
            {
                // ラベルのインデックス印刷枚数を取得
                uint printLabelId = 0;
                uint labelIndexNum = 1; // ラベルIndex印刷枚数

                printLabelId = 1; // ラベルない場合は１をセットする
                // The count from GetLabelIndexPrintNum replaces the initial value of 1.
                labelIndexNum = GetLabelIndexPrintNum(ref orderData, orderInfo);

                // 印刷部数取得(打ち出しはない想定)
                uint labelRept = 0;
                if (0 < orderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_VOutLabelRept.Count)
                {
                    labelRept = orderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_VOutLabelRept[0];
                    if (0 < labelRept)
                    {
                        // 注文部数で割ることで枚数を求める
                        labelIndexNum /= labelRept;
                    }
                }

                // The division is integer division. For example, 7 sheets with a repeat of 2 give
                // 3 records, and a repeat of 0 leaves the count undivided.
                for (int idx = 0; idx < labelIndexNum; idx++)
                {
                    ZENROTIX.Controller.Common.COrderEZSMDataAcc.AddOrderEZSMData(orderData.orderData.Order_ID, 
                                                                                 ZENROTIX.Controller.Common.ePrintStyle.LABELINDEX_PRINT, 
                                                                                 printLabelId,
                                                                                 (uint)(idx + 1),
                                                                                 printCHData, 
                                                                                 printCHData.m_FOutput_Media_Setting.m_FPaper_Type_No);
                }
            }
        }
        /// <summary>
        /// Adds a single PRICESHEET_PRINT record, with piece number 1 and index 1, when the first
        /// pricing sheet setting has its output switch set to 1.
        /// </summary>
        public static void ProcMakeOrderEZSM_Data_PriceSheet(tOrderData orderData, ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings printCHData)
        {
            // 追加額カバーの印刷条件
            if (0 < printCHData.m_VPricingSheetPrintSetting.Count && 1 == printCHData.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw)
            {
                uint paperID = 1;

                if (printCHData.m_VPricingSheetPrintSetting.Count > 0) {
                    paperID = printCHData.m_VPricingSheetPrintSetting[0].m_FPaper_Type_No;
                }
                ZENROTIX.Controller.Common.COrderEZSMDataAcc.AddOrderEZSMData(orderData.orderData.Order_ID,
                                                                             ZENROTIX.Controller.Common.ePrintStyle.PRICESHEET_PRINT,
                                                                             (uint)1,
                                                                             (uint)1,
                                                                             printCHData,
                                                                             paperID);
            }

        }
        /// <summary>
        /// Adds one TESTPRINT record with index 1. The paper follows the first printsize of the
        /// first GUI info: 1 uses the P size paper, 2 the H size paper, and any other value the C
        /// size paper. Without GUI info the paper number stays 1.
        /// </summary>
        public static void ProcMakeOrderEZSM_Data_TestPrint(string orderID, uint pieceID, ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings printCHData, ZENROTIX.Controller.Common.XMLACC.Print_Info printInfo)
        {
            uint paperId = 1;

            Frame_Info frameInfo = Collect.GetFrameInfo(printInfo);
            if (0 < frameInfo.m_VGui_Info.Count && 0 < frameInfo.m_VGui_Info[0].m_Vprintsize.Count)
            {
                switch (frameInfo.m_VGui_Info[0].m_Vprintsize[0])
                {
                    case 1:
                        paperId = printCHData.m_FPrint_Setting.m_FPrint_P_Size.m_FPaper_Type_No;
                        break;

                    case 2:
                        paperId = printCHData.m_FPrint_Setting.m_FPrint_H_Size.m_FPaper_Type_No;
                        break;

                    default:
                        paperId = printCHData.m_FPrint_Setting.m_FPrint_C_Size.m_FPaper_Type_No;
                        break;
                }
            }
            // The local ePrintStyle value is cast to the Common namespace enum that
            // AddOrderEZSMData takes.
            COrderEZSMDataAcc.AddOrderEZSMData(orderID, (ZENROTIX.Controller.Common.ePrintStyle)ePrintStyle.TESTPRINT, pieceID, (uint)1, printCHData, paperId);
        }

        /// <summary>
        ///インデックス印画長さの最小・最大を取得
        /// </summary>
        /// <param name="printChSettings"></param>
        /// <param name="orderData"></param>
        /// <param name="lengthMin"></param>
        /// <param name="lengthMax"></param>
        public static void GetIndexPaperLengthMaxMin(ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings printChSettings, tOrderData orderData, ref uint lengthMin, ref uint lengthMax, ZENROTIX.DB.manageOrder.manageOrderData ManageOrderData)
        {
            // When index output is off, the method returns at once and lengthMin and lengthMax
            // keep the caller's values.
            if (orderData.orderData.OutIndexSw == ZENROTIX.Controller.Common.eOnOff.OFF)
            {
                return;
            }

            // From here on, both values are rebuilt across the order's pieces. If the pieces
            // cannot be loaded, both stay 0.
            lengthMin = 0;
            lengthMax = 0;

            ALLPRNXML allPrinterInfo = ALLPRNXMLMan.get();
            int indexNum = 0;
            CONFIGXML configInfo = CCommonConfigXml.configXml;
            List<Piece_Info> piceInfo = new List<Piece_Info>();
            if (ManageOrderData.selectPiece_InfosToStruct(orderData.evtData.Order_ID,
                                                                  out piceInfo,
                                                                  false))
            {
                // Piceループ
                for (int i = 0; i < piceInfo.Count; i++)
                {
                    // Each piece looks up its own index paper, width and length limits. A piece
                    // whose lookup fails is logged and left out of the range.
                    uint paperTypeNo = GetIndexPaperTypeNo(printChSettings, piceInfo[i]);

                    uint paperWidth = 0;
                    uint lengthMax4Paper = 0;
                    int paperLengthMin = 0;
                    int paperLengthMinMax = 0;
                    if (GetPaperWidthAndLengthMinMax(printChSettings, allPrinterInfo, paperTypeNo, ref paperWidth, ref lengthMax4Paper, ref paperLengthMin, ref paperLengthMinMax))
                    {
                        // The indexNum left by the previous piece is passed in and replaced by the
                        // result for this piece.
                        indexNum = GetMaxIndexNum(printChSettings, indexNum, configInfo, piceInfo[i]);

                        // フィルムコード
                        uint filmCode = 0;
                        // filmCode stays 0 for pieces without film attributes, as in
                        // GetIndexPrintNum.
                        if (0 != piceInfo[i].m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count)
                        {
                            filmCode = piceInfo[i].m_VScanning_Info[0].m_FFilm_Code;
                        }

                        // インデックス印画長さを取得
                        int indexPrintLength = ZENROTIX.OutImageCreate.IndexPrint.GetIndexPrintLength((int)piceInfo[i].m_VIndex_Info[0].m_VIndex_ID[0], indexNum, configInfo, (int)paperWidth, paperLengthMin, filmCode);

                        // When the paper's min/max flag is 1, the length is clamped between the
                        // paper width and the paper's maximum. For example, with width 89 and
                        // maximum 300, a length of 60 becomes 89 and a length of 400 becomes 300.
                        if (1 == paperLengthMinMax)
                        {
                            if (indexPrintLength < paperWidth)
                            {
                                indexPrintLength = (int)paperWidth;
                            }
                            if (lengthMax4Paper < indexPrintLength)
                            {
                                indexPrintLength = (int)lengthMax4Paper;
                            }
                        }

                        // Both values at 0 means no length has been taken yet. If the first length
                        // is 0, the next piece is again treated as the first.
                        if ((0 == lengthMin) && (0 == lengthMax))
                        {
                            // 初回は取得値を設定する
                            lengthMin = (uint)indexPrintLength;
                            lengthMax = (uint)indexPrintLength;
                        }
                        else
                        {
                            if (indexPrintLength < lengthMin)
                            {
                                lengthMin = (uint)indexPrintLength;
                            }
                            if (lengthMax < indexPrintLength)
                            {
                                lengthMax = (uint)indexPrintLength;
                            }
                        }
                    }
                    else
                    {
                        ZENROTIX.Controller.Common.CCommonLog.ctrCommonLog.LogToMemory(2, "GetIndexPaperLengthMaxMin() 最小、最大送り長さ取得失敗");
                    }
                }
            }
        }

        /// <summary>
        ///ラベル印刷の印画長さ取得
        /// </summary>
        /// <param name="printChSettings"></param>
        /// <param name="orderData"></param>
        /// <param name="length"></param>
        private static void GetLabelPaperLength(ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings printChSettings, tOrderData orderData, ref uint length)
        {
            // Without a label section or template name, length is left as the caller passed it.
            if ((null == orderData.orderData.LabelSection) ||
                (null == orderData.orderData.LabelTemplateName))
            {
                return;
            }

            ALLPRNXML allPrinterInfo = ALLPRNXMLMan.get();
            // 出力メディアの用紙を取得
            uint paperTypeNo = printChSettings.m_FOutput_Media_Setting.m_FPaper_Type_No;

            uint paperWidth = 0;
            uint lengthMax4Paper = 0;
            int paperLengthMin = 0;
            int paperLengthMinMax = 0;
            // A failed paper lookup is only logged. The length is then computed with width 0 and
            // minimum 0.
            if (false == GetPaperWidthAndLengthMinMax(printChSettings, allPrinterInfo, paperTypeNo, ref paperWidth, ref lengthMax4Paper, ref paperLengthMin, ref paperLengthMinMax))
            {
                ZENROTIX.Controller.Common.CCommonLog.ctrCommonLog.LogToMemory(2, "GetLabelPaperLength() 最小、最大送り長さ取得失敗");
            }

            // ラベル印画長さを取得
            length = (uint)ZENROTIX.OutImageCreate.IndexPrint.GetIndexPrintLength(orderData.orderData.LabelSection.ToUpper(), orderData.orderData.LabelTemplateName, (int)paperWidth, paperLengthMin);

            // The same clamping as for index paper applies: the length is raised to the paper
            // width and capped at the paper maximum when the min/max flag is 1.
            if (1 == paperLengthMinMax)
            {
                if (length < paperWidth)
                {
                    length = paperWidth;
                }
                if (lengthMax4Paper < length)
                {
                    length = lengthMax4Paper;
                }
            }
        }
    }
}
