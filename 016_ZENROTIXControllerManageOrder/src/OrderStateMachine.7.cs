/*
 * Builds index-print sheets for an order from the frames chosen for indexing. makeIndexPrintSub1
 * walks a range of the judge table and uses makeIndexPrintSub2 to load each qualifying frame's
 * Print_Info. It also reports the piece range, the beta-index flag and the media type, and in beta
 * mode sorts the frames by piece and frame number. Those outputs match the parameters that
 * makeIndexPrintSub3 and makeBetaIndexPrintInfo take. Both of those pack frames into sheet
 * Print_Info objects and pass each full or leftover sheet to makeIndexPrintSub5New. Along the way
 * they edit the shared frame objects (image paths, IndexRept) and orderData, which is passed by
 * ref.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.TalmevexException;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.Controller.ManageOrder
{
    public partial class OrderStateMachine
    {
        /// <summary>
        /// Lays out a beta (contact) index in which every frame in indexPrintInfoTbl goes on each
        /// sheet, and the sheet set is repeated the number of times returned by
        /// IndexPrint.GetCPIndexInfo. Returns how many times makeIndexPrintSub5New was called; 0 is
        /// logged as a failure. Nothing here catches exceptions, so an empty piece index list or an
        /// empty created-image list throws to the caller.
        /// </summary>
        public int makeBetaIndexPrintInfo(ref tOrderData orderData, int startPieceID, System.Collections.Generic.List<ZENROTIX.Controller.Common.XMLACC.Print_Info> indexPrintInfoTbl, ref System.Collections.Generic.List<object> screenEvent, bool IsBetaIndexFlg, uint PieceIDStart, uint PieceIDEnd, tWholeData wholeData, ZENROTIX.Controller.Common.XMLACC.CONFIGXML configXml, ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings PrintCHSettings)
        {
            this.m_OrderLog.LogToMemory(3u, string.Format("[{0}] makeBetaIndexPrintInfo", orderData.dispData.Order_No_Disp));
            ZENROTIX.Controller.Common.XMLACC.Piece_Info piece_Info = new ZENROTIX.Controller.Common.XMLACC.Piece_Info();
            System.Collections.Generic.List<ZENROTIX.Controller.Common.XMLACC.Print_Info> list = new System.Collections.Generic.List<ZENROTIX.Controller.Common.XMLACC.Print_Info>();
            int indexPrintNum = indexPrintInfoTbl.Count;
            System.Collections.Generic.List<ZENROTIX.Controller.Common.XMLACC.Created_Image> list2 = new System.Collections.Generic.List<ZENROTIX.Controller.Common.XMLACC.Created_Image>();
            // list2 keeps one Created_Image per frame. It takes the first nested image when there
            // is one, otherwise the outer image, and is passed unchanged to every
            // makeIndexPrintSub5New call.
            for (int i = 0; i < indexPrintInfoTbl.Count; i++)
            {
                if (indexPrintInfoTbl[i].m_VCreated_Image[0].m_VCreated_Image.Count > 0)
                {
                    list2.Add(indexPrintInfoTbl[i].m_VCreated_Image[0].m_VCreated_Image[0]);
                }
                else
                {
                    list2.Add(indexPrintInfoTbl[i].m_VCreated_Image[0]);
                }
            }
            string text = "";
            // The printer and paper choice come from the first piece of the range (PieceIDStart),
            // using the paper type of its first index entry.
            this.m_ManageOrderData.selectPiece_InfoToStruct(orderData.evtData.Order_ID, PieceIDStart, out text, ref piece_Info);
            ZENROTIX.Controller.Common.XMLACC.ALLPRNXML allprnxml;
            int comp_tnp;
            int complete_size;
            int index;
            // C# does not allow a ref parameter inside a lambda, so the callback captures this
            // local copy taken before the call instead of orderData.
            tOrderData order = orderData;
            m_WSM.GetOutputPrinterIndexNew(ref orderData, out allprnxml, piece_Info.m_VIndex_Info[0].m_VPaper_Type_No[0], out comp_tnp, out complete_size, PrintCHSettings, out string text2, out string fileImageFormat, out int num, wholeData,
                printers => UpdatePriorityList(ref order, printers, PrintCHSettings, configXml, wholeData));
            // Sheets are built one at a time; the current sheet is always list[list.Count - 1],
            // and num2 (0 throughout this method) is passed as the maximum frame count to
            // makeIndexPrintSub4.
            list.Add(new ZENROTIX.Controller.Common.XMLACC.Print_Info());
            int num2 = 0;
            list[0] = this.makeIndexPrintSub4(allprnxml, (uint)comp_tnp, (uint)complete_size, num2, configXml, out index, num, piece_Info, orderData.orderData.Order_No_Disp);
            // Later code reads list[0].m_VCreated_Image[0], so an empty Created_Image is added
            // when makeIndexPrintSub4 returns none.
            if (list[0].m_VCreated_Image.Count == 0)
            {
                list[0].m_VCreated_Image.Add(new ZENROTIX.Controller.Common.XMLACC.Created_Image());
            }
            string destDirName = ZENROTIX.Controller.Common.CCommonCtrlConfig.contConfig.PathReference.TempPath + Path.DirectorySeparatorChar + orderData.evtData.Order_ID + "\\ContactIndexTmp";
            Directory.CreateDirectory(destDirName);
            // The first index ID of the start piece is the piece number handed to GetCPIndexInfo.
            int pieceNo = (int)piece_Info.m_VIndex_Info[0].m_VIndex_ID[0];
            ZENROTIX.OutImageCreate.T_CPIndexPieceInfo t_CPIndexPieceInfo = new ZENROTIX.OutImageCreate.T_CPIndexPieceInfo();
            // Long_Short_Type is filled only when the piece has one; otherwise the count (0) is
            // logged and the field keeps whatever default T_CPIndexPieceInfo has.
            if (piece_Info.m_VLong_Short_Type.Count != 0)
            {
                t_CPIndexPieceInfo.Long_Short_Type = (int)piece_Info.m_VLong_Short_Type[0];
            }
            else
            {
                this.m_OrderLog.LogToMemory(3u, string.Format("＊＊＊＊＊PieceData.m_VLong_Short_Type.Count:{0}", piece_Info.m_VLong_Short_Type.Count));
            }
            t_CPIndexPieceInfo.PieceNum = 0;
            // Counts the acquired pieces whose Piece_ID lies in the inclusive range
            // PieceIDStart..PieceIDEnd and records each one's frame count. For example, pieces 4,
            // 5 and 6 with range 4..5 give PieceNum 2 and two FrameNum entries.
            for (int j = 0; j < orderData.acquireTbl.Count; j++)
            {
                uint piece_ID = orderData.acquireTbl[j].Piece_ID;
                if (PieceIDStart <= piece_ID && piece_ID <= PieceIDEnd)
                {
                    t_CPIndexPieceInfo.FrameNum.Add(orderData.acquireTbl[j].item.Count);
                    t_CPIndexPieceInfo.PieceNum++;
                }
            }
            t_CPIndexPieceInfo.IndexPrintNo = 0;
            t_CPIndexPieceInfo.IsFullPanorama = false;
            // Full panorama is set only when the piece has a media type with a film attribute and
            // scanning info, and its film code analyses to AGFA_1 or AGFA_2. The Count checks stop
            // the indexers from throwing on empty lists.
            if (piece_Info.m_VInput_Media_Type.Count != 0 && piece_Info.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count != 0 && piece_Info.m_VScanning_Info.Count != 0 && (ZENROTIX.Controller.Common.CheckFilmCode.FilmCodeAnalysis(piece_Info.m_VScanning_Info[0].m_FFilm_Code) == FilmeType.AGFA_1 || ZENROTIX.Controller.Common.CheckFilmCode.FilmCodeAnalysis(piece_Info.m_VScanning_Info[0].m_FFilm_Code) == FilmeType.AGFA_2))
            {
                t_CPIndexPieceInfo.IsFullPanorama = true;
            }
            // The table count stored in indexPrintNum earlier is replaced here by the repeat count
            // that GetCPIndexInfo computes.
            indexPrintNum = ZENROTIX.OutImageCreate.IndexPrint.GetCPIndexInfo(pieceNo, t_CPIndexPieceInfo);
            int num3 = 0;
            // A new BetaIndexData entry records this index's repeat count with a printed count of
            // 0; num4 - 1 addresses that new entry for the rest of the method.
            orderData.BetaIndexData.Add(new tOrderDataBetaIndex());
            int num4 = orderData.BetaIndexData.Count;
            orderData.BetaIndexData[num4 - 1].IndexPrintNum = indexPrintNum;
            orderData.BetaIndexData[num4 - 1].IndexPrintCount = 0;
            // Each outer pass adds every frame once to the current sheet. With 3 frames and
            // IndexPrintNum 2, the sheet reaches 3 images at l = 2 in each pass, giving sheets 0
            // and 1, provided makeIndexPrintSub4 starts each sheet with no nested images.
            for (int k = 0; k < orderData.BetaIndexData[num4 - 1].IndexPrintNum; k++)
            {
                for (int l = 0; l < indexPrintInfoTbl.Count; l++)
                {
                    // The file name uses the current indexState count and the frame position. The
                    // same frame object is reused on every pass, so its path is set again with the
                    // same name each time.
                    string str = string.Concat(new string[]
                    {
                        destDirName,
                        "\\ContactIndexTmp_",
                        orderData.indexState.Count.ToString(),
                        "_",
                        l.ToString(),
                        ".bmp"
                    });
                    // Template frames keep their frame data on the first nested image, plain
                    // frames on the outer image. One repeat of 1 is appended per pass, so after n
                    // passes each frame holds n such entries.
                    if (indexPrintInfoTbl[l].m_VCreated_Image[0].m_VTemplete_Info.Count > 0)
                    {
                        indexPrintInfoTbl[l].m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VIndexRept.Add(1u);
                    }
                    else
                    {
                        indexPrintInfoTbl[l].m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VIndexRept.Add(1u);
                    }
                    if (indexPrintInfoTbl[l].m_VCreated_Image[0].m_VTemplete_Info.Count == 0)
                    {
                        indexPrintInfoTbl[l].m_VCreated_Image[0].m_FCreated_Image_Path = Path.GetFullPath(str);
                        list[list.Count - 1].m_VCreated_Image[0].m_VCreated_Image.Add(indexPrintInfoTbl[l].m_VCreated_Image[0]);
                    }
                    else
                    {
                        indexPrintInfoTbl[l].m_VCreated_Image[0].m_VCreated_Image[0].m_FCreated_Image_Path = Path.GetFullPath(str);
                        list[list.Count - 1].m_VCreated_Image[0].m_VCreated_Image.Add(indexPrintInfoTbl[l].m_VCreated_Image[0].m_VCreated_Image[0]);
                    }
                    // The sheet is emitted once it holds at least as many images as the table has
                    // frames. num3 numbers the sheets and a fresh sheet is then started from
                    // makeIndexPrintSub4.
                    if (list[list.Count - 1].m_VCreated_Image[0].m_VCreated_Image.Count >= indexPrintInfoTbl.Count)
                    {
                        this.makeIndexPrintSub5New(text2, list[list.Count - 1], ref orderData, allprnxml, configXml, index, num3, list[list.Count - 1].m_VCreated_Image[0].m_VCreated_Image.Count, num2, destDirName, fileImageFormat, comp_tnp, complete_size, ref screenEvent, indexPrintNum, list2, piece_Info, (uint)startPieceID, IsBetaIndexFlg, PieceIDStart, PieceIDEnd, wholeData, PrintCHSettings, ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintSizeSetting.PSSZ_PrintSizeYoko8in);
                        num3++;
                        list.Add(new ZENROTIX.Controller.Common.XMLACC.Print_Info());
                        list[list.Count - 1] = this.makeIndexPrintSub4(allprnxml, (uint)comp_tnp, (uint)complete_size, num2, configXml, out index, num, piece_Info, orderData.orderData.Order_No_Disp);
                    }
                }
            }
            // A partly filled last sheet is emitted IndexPrintNum times, each call getting the
            // next sheet number.
            if (list[list.Count - 1].m_VCreated_Image[0].m_VCreated_Image.Count > 0)
            {
                for (int m = 0; m < orderData.BetaIndexData[num4 - 1].IndexPrintNum; m++)
                {
                    this.makeIndexPrintSub5New(text2, list[list.Count - 1], ref orderData, allprnxml, configXml, index, num3, list[list.Count - 1].m_VCreated_Image[0].m_VCreated_Image.Count, num2, destDirName, fileImageFormat, comp_tnp, complete_size, ref screenEvent, indexPrintNum, list2, piece_Info, (uint)startPieceID, IsBetaIndexFlg, PieceIDStart, PieceIDEnd, wholeData, PrintCHSettings, ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintSizeSetting.PSSZ_PrintSizeYoko8in);
                    num3++;
                }
            }
            // The log text reads "index creation failed", followed by the table size and the
            // maximum index number (num2, which is 0 here).
            if (num3 == 0)
            {
                this.m_OrderLog.LogToMemory(3u, "＊＊＊＊＊インデックス作成失敗-makeBetaIndexPrintInfo()");
                this.m_OrderLog.LogToMemory(3u, string.Format("＊＊＊＊＊indexPrintInfoTbl.Count:{0}", indexPrintInfoTbl.Count));
                this.m_OrderLog.LogToMemory(3u, string.Format("＊＊＊＊＊maxIndexNum:{0}", num2));
            }
            return num3;
        }
        /// <summary>
        /// Bubble-sorts pieceNo into ascending order and swaps indexPrintInfoTbl entries in step,
        /// so position i of both lists keeps matching. Only strictly greater neighbours are
        /// swapped, so equal keys keep their order. indexPrintInfoTbl must be at least as long as
        /// pieceNo; otherwise the indexer throws. That exception is caught, logged under the name
        /// BetaIndexSort(), and false is returned, possibly after some swaps have already been
        /// made.
        /// </summary>
        public bool BetaIndexPieceSort(ref System.Collections.Generic.List<uint> pieceNo, ref System.Collections.Generic.List<ZENROTIX.Controller.Common.XMLACC.Print_Info> indexPrintInfoTbl, ref tOrderData orderData)
        {
            bool result;
            try
            {
                this.m_OrderLog.LogToMemory(3u, string.Format("[{0}]  BetaIndexPieceSort()", orderData.dispData.Order_No_Disp));
                for (int i = 0; i < pieceNo.Count; i++)
                {
                    // Each inner pass moves the smallest remaining key down to position i, so
                    // after pass i the first i + 1 keys are final. For example, [3, 1, 2] becomes
                    // [1, 3, 2] and then [1, 2, 3].
                    for (int j = pieceNo.Count - 1; j > i; j--)
                    {
                        if (pieceNo[j - 1] > pieceNo[j])
                        {
                            // The three temporaries just exchange the two values; the print info
                            // pair below is exchanged the same way.
                            uint num = pieceNo[j - 1];
                            uint num2 = pieceNo[j];
                            uint num3 = num2;
                            num2 = num;
                            num = num3;
                            pieceNo[j - 1] = num;
                            pieceNo[j] = num2;
                            ZENROTIX.Controller.Common.XMLACC.Print_Info value = indexPrintInfoTbl[j - 1];
                            ZENROTIX.Controller.Common.XMLACC.Print_Info value2 = indexPrintInfoTbl[j];
                            ZENROTIX.Controller.Common.XMLACC.Print_Info value3 = value2;
                            value2 = value;
                            value = value3;
                            indexPrintInfoTbl[j - 1] = value;
                            indexPrintInfoTbl[j] = value2;
                        }
                    }
                }
                result = true;
            }
            catch (System.Exception ex)
            {
                this.m_OrderLog.LogToMemory(3u, string.Format("[{0}]  BetaIndexSort()", orderData.dispData.Order_No_Disp));
                this.m_OrderLog.LogToMemory(0u, ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(this.m_OrderLog, ex.StackTrace);
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Turns each entry of pieceList into a combined key (piece value × 100 + frame number in
        /// insert direction) and bubble-sorts on it, moving indexPrintInfoTbl in step. pieceList is
        /// changed in place, so the caller's list ends up holding the combined keys rather than the
        /// original values. On any exception it logs and returns false.
        /// </summary>
        public bool BetaIndexKomaSort(System.Collections.Generic.List<uint> pieceList, ref System.Collections.Generic.List<ZENROTIX.Controller.Common.XMLACC.Print_Info> indexPrintInfoTbl, ref tOrderData orderData)
        {
            bool result;
            try
            {
                this.m_OrderLog.LogToMemory(3u, string.Format("[{0}]  BetaIndexKomaSort()", orderData.dispData.Order_No_Disp));
                for (int i = 0; i < pieceList.Count; i++)
                {
                    // The frame number comes from the first nested image for template frames and
                    // from the outer image otherwise. For example, piece value 3 and frame 12 give
                    // the key 312. Keys only stay grouped by piece while frame numbers are below
                    // 100.
                    if (indexPrintInfoTbl[i].m_VCreated_Image[0].m_VTemplete_Info.Count > 0)
                    {
                        pieceList[i] = pieceList[i] * 100u + indexPrintInfoTbl[i].m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_VFrame_No_ByInsertDirection[0];
                    }
                    else
                    {
                        pieceList[i] = pieceList[i] * 100u + indexPrintInfoTbl[i].m_VCreated_Image[0].m_VFrame_Info[0].m_VFrame_No_ByInsertDirection[0];
                    }
                }
                // Same stable ascending bubble sort as BetaIndexPieceSort, now on the combined
                // keys.
                for (int j = 0; j < pieceList.Count; j++)
                {
                    for (int k = pieceList.Count - 1; k > j; k--)
                    {
                        if (pieceList[k - 1] > pieceList[k])
                        {
                            uint num = pieceList[k - 1];
                            uint num2 = pieceList[k];
                            uint num3 = num2;
                            num2 = num;
                            num = num3;
                            pieceList[k - 1] = num;
                            pieceList[k] = num2;
                            ZENROTIX.Controller.Common.XMLACC.Print_Info value = indexPrintInfoTbl[k - 1];
                            ZENROTIX.Controller.Common.XMLACC.Print_Info value2 = indexPrintInfoTbl[k];
                            ZENROTIX.Controller.Common.XMLACC.Print_Info value3 = value2;
                            value2 = value;
                            value = value3;
                            indexPrintInfoTbl[k - 1] = value;
                            indexPrintInfoTbl[k] = value2;
                        }
                    }
                }
                result = true;
            }
            catch (System.Exception ex)
            {
                this.m_OrderLog.LogToMemory(3u, string.Format("[{0}]  BetaIndexSort()", orderData.dispData.Order_No_Disp));
                this.m_OrderLog.LogToMemory(0u, ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(this.m_OrderLog, ex.StackTrace);
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Collects index frames for judge-table entries startPiece..endPiece (inclusive) and
        /// returns its results through the ref parameters. It skips entries whose OutIndexSw is not
        /// 1 or that are already flagged createIndexFlg, and it uses the same index into acquireTbl
        /// as into judgeTbl. IsBetaIndexFlg, mediaType and IsAps change only when a qualifying
        /// piece sets them, so if none qualifies they keep the caller's values.
        /// </summary>
        private void makeIndexPrintSub1(ref tOrderData orderData, int startPiece, int endPiece, ref System.Collections.Generic.List<ZENROTIX.Controller.Common.XMLACC.Print_Info> indexPrintInfo, ref ZENROTIX.Controller.Common.XMLACC.Input_Media_Type mediaType, ref bool IsAps, ref int PrintCount, ref int startPieceID, ref bool IsBetaIndexFlg, ref uint PieceIDStart, ref uint PieceIDEnd, ZENROTIX.Controller.Common.XMLACC.CONFIGXML configData, ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings pchData)
        {
            this.m_OrderLog.LogToMemory(3u, "[" + orderData.orderData.Order_No_Disp + "]makeIndexPrintSub1()");
            // flag marks that PieceIDStart is still unset, so it takes the Piece_ID of the first
            // qualifying entry only.
            bool flag = true;
            // In beta mode this list gets the judge-table position i for each frame added, which
            // the sorts below use as the piece key.
            System.Collections.Generic.List<uint> list = new System.Collections.Generic.List<uint>();
            for (int i = startPiece; i <= endPiece; i++)
            {
                if (orderData.judgeTbl[i].OutIndexSw == 1u && !orderData.judgeTbl[i].createIndexFlg)
                {
                    // Beta mode is chosen per piece: the 135 index kind setting must be 1, the
                    // media must be 135, and the film kind must not be Kind_1. The value left
                    // after the loop comes from the last qualifying piece.
                    if (pchData.m_FIndex_Print_Setting.m_FIndex_135.m_FIndex_Kind == 1u && orderData.acquireTbl[i].media == eAcquireItemMedia.eAcquireItemMedia_135 && orderData.acquireTbl[i].filmKind != eAcquireItemFilmKind.eAcquireItemFilmKind_1)
                    {
                        IsBetaIndexFlg = true;
                    }
                    else
                    {
                        IsBetaIndexFlg = false;
                    }
                    for (int j = 0; j < orderData.judgeTbl[i].item.Count; j++)
                    {
                        ZENROTIX.Controller.Common.XMLACC.Print_Info print_Info;
                        if (this.makeIndexPrintSub2(orderData, orderData.judgeTbl[i].Piece_ID, orderData.judgeTbl[i].item[j].Judge_No, out print_Info))
                        {
                            int num;
                            // The APS magnification info count comes from the outer frame info
                            // when present, otherwise from the first nested image; a non-zero
                            // count means an APS frame.
                            if (print_Info.m_VCreated_Image[0].m_VFrame_Info.Count > 0)
                            {
                                num = print_Info.m_VCreated_Image[0].m_VFrame_Info[0].m_VAPSFilm_Frame_Mag_Info.Count;
                            }
                            else
                            {
                                num = print_Info.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_VAPSFilm_Frame_Mag_Info.Count;
                            }
                            if (num == 0)
                            {
                                if (!IsBetaIndexFlg)
                                {
                                    // When the pass-frame print setting is 1, any frame that
                                    // CheckNonImage does not report as having no image is added.
                                    // Otherwise only frames with a print repeat above 0 are added.
                                    if (configData.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_FIndex_Settings.m_FPass_Koma_Print == 1u)
                                    {
                                        if (!this.CheckNonImage(orderData, orderData.judgeTbl[i].Piece_ID, orderData.judgeTbl[i].item[j].Frame_No))
                                        {
                                            this.addIndexPrintInfo(ref indexPrintInfo, print_Info);
                                        }
                                    }
                                    else if (orderData.judgeTbl[i].item[j].PrintRept > 0u)
                                    {
                                        this.addIndexPrintInfo(ref indexPrintInfo, print_Info);
                                    }
                                }
                                else
                                {
                                    // Beta frames are added unconditionally, and their judge-table
                                    // position is kept for sorting.
                                    this.addIndexPrintInfo(ref indexPrintInfo, print_Info);
                                    list.Add((uint)i);
                                }
                            }
                            else
                            {
                                // APS frames are always added and set IsAps, which this method
                                // never resets to false.
                                IsAps = true;
                                this.addIndexPrintInfo(ref indexPrintInfo, print_Info);
                            }
                        }
                    }
                    Piece_Info info = new Piece_Info();
                    // mediaType takes the first input media type of each qualifying piece that has
                    // one, so the last such piece wins.
                    this.m_ManageOrderData.selectPiece_InfoToStruct(orderData.evtData.Order_ID, orderData.judgeTbl[i].Piece_ID, out string text, ref info);
                    if (info.m_VInput_Media_Type.Count != 0)
                    {
                        mediaType = info.m_VInput_Media_Type[0];
                    }
                    // The entry is read into a local, flagged and stored back, so the table itself
                    // records that this piece's index has been built and later calls skip it.
                    tOrderDataJudge value = orderData.judgeTbl[i];
                    value.createIndexFlg = true;
                    orderData.judgeTbl[i] = value;
                    // PrintCount is the running size of indexPrintInfo, including any entries the
                    // caller passed in.
                    PrintCount = indexPrintInfo.Count;
                    if (flag)
                    {
                        PieceIDStart = orderData.judgeTbl[i].Piece_ID;
                        flag = false;
                    }
                    PieceIDEnd = orderData.judgeTbl[i].Piece_ID;
                }
                // startPieceID is set for every entry in the range, qualifying or not, so it ends
                // as the Piece_ID at endPiece.
                startPieceID = (int)orderData.judgeTbl[i].Piece_ID;
            }
            // Sorting by piece and then by combined piece/frame key gives beta frames in
            // piece-then-frame order.
            if (IsBetaIndexFlg)
            {
                this.BetaIndexPieceSort(ref list, ref indexPrintInfo, ref orderData);
                this.BetaIndexKomaSort(list, ref indexPrintInfo, ref orderData);
            }
        }
        /// <summary>
        /// Looks up the output Print_Info for one frame by matching Judge_No and Piece_ID across
        /// every print-out job item. Returns false, with a new empty Print_Info, when nothing
        /// matches. break leaves only the item loop, so later jobs are still searched and another
        /// match calls selectPrintInfoOutImage again on the same object.
        /// </summary>
        private bool makeIndexPrintSub2(tOrderData orderData, uint Piece_ID, int Judge_No, out ZENROTIX.Controller.Common.XMLACC.Print_Info indexPrintInfoOne)
        {
            bool result = false;
            indexPrintInfoOne = new ZENROTIX.Controller.Common.XMLACC.Print_Info();
            for (int i = 0; i < orderData.printOutImageTbl.Count; i++)
            {
                for (int j = 0; j < orderData.printOutImageTbl[i].item.Count; j++)
                {
                    if (orderData.printOutImageTbl[i].item[j].Judge_No == Judge_No && orderData.printOutImageTbl[i].item[j].Piece_ID == Piece_ID)
                    {
                        string orderID = orderData.evtData.Order_ID;
                        uint jobNo = orderData.printOutImageTbl[i].Job_ID;
                        uint printNo = orderData.printOutImageTbl[i].item[j].Print_No;
                        this.m_ManageOrderData.selectPrintInfoOutImage(orderID, jobNo, printNo, ref indexPrintInfoOne);
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Lays out a normal index: frames are packed in order onto sheets of at most num3 images,
        /// and each full sheet plus any partial last sheet goes to makeIndexPrintSub5New. Printer
        /// and paper come from the piece at startPieceID. A zero per-sheet maximum throws
        /// talmevexIndexPrintLengthException before any directory is created. Other exceptions also
        /// propagate.
        /// </summary>
        private void makeIndexPrintSub3(ref tOrderData orderData, System.Collections.Generic.List<ZENROTIX.Controller.Common.XMLACC.Print_Info> indexPrintInfoTbl, int startPieceID, ref System.Collections.Generic.List<object> screenEvent, bool IsBetaIndexFlg, uint PieceIDStart, uint PieceIDEnd, tWholeData wholeData, ZENROTIX.Controller.Common.XMLACC.CONFIGXML configXml, ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings PrintCHSettings)
        {
            ZENROTIX.Controller.Common.XMLACC.Piece_Info piece_Info = new ZENROTIX.Controller.Common.XMLACC.Piece_Info();
            System.Collections.Generic.List<ZENROTIX.Controller.Common.XMLACC.Print_Info> list = new System.Collections.Generic.List<ZENROTIX.Controller.Common.XMLACC.Print_Info>();
            int num = indexPrintInfoTbl.Count;
            System.Collections.Generic.List<ZENROTIX.Controller.Common.XMLACC.Created_Image> list2 = new System.Collections.Generic.List<ZENROTIX.Controller.Common.XMLACC.Created_Image>();
            for (int i = 0; i < indexPrintInfoTbl.Count; i++)
            {
                if (indexPrintInfoTbl[i].m_VCreated_Image[0].m_VCreated_Image.Count > 0)
                {
                    list2.Add(indexPrintInfoTbl[i].m_VCreated_Image[0].m_VCreated_Image[0]);
                }
                else
                {
                    list2.Add(indexPrintInfoTbl[i].m_VCreated_Image[0]);
                }
            }
            string text = "";
            this.m_ManageOrderData.selectPiece_InfoToStruct(orderData.evtData.Order_ID, (uint)startPieceID, out text, ref piece_Info);
            ZENROTIX.Controller.Common.XMLACC.ALLPRNXML allprnxml;
            int comp_tnp;
            int complete_size;
            int index;
            tOrderData order = orderData;
            m_WSM.GetOutputPrinterIndexNew(ref orderData, out allprnxml, piece_Info.m_VIndex_Info[0].m_VPaper_Type_No[0], out comp_tnp, out complete_size, PrintCHSettings, out string text2, out string fileImageFormat, out int num2, wholeData,
                printers => UpdatePriorityList(ref order, printers, PrintCHSettings, configXml, wholeData));
            // In EZLab mode the piece's own image format overrides the printer's file extension:
            // JPEG gives .jpg, FlashPix .fpx, BMP or Bitmap .bmp, TIFF .tif, and any other value,
            // including null, .jpg.
            if (RunningMode.IsEZLabMode() && piece_Info.m_VEZLab_InOut_Info.Count > 0)
            {
                string text3 = piece_Info.m_VEZLab_InOut_Info[0].m_FImageFormat ?? "";
                if (!(text3 == "JPEG"))
                {
                    if (!(text3 == "FlashPix"))
                    {
                        if (text3 == "BMP" || text3 == "Bitmap")
                        {
                            fileImageFormat = ".bmp";
                        }
                        else if (!(text3 == "TIFF"))
                        {
                            fileImageFormat = ".jpg";
                        }
                        else
                        {
                            fileImageFormat = ".tif";
                        }
                    }
                    else
                    {
                        fileImageFormat = ".fpx";
                    }
                }
                else
                {
                    fileImageFormat = ".jpg";
                }
            }
            // Logs the printer name chosen for the index ("distribution – index").
            this.m_OrderLog.LogToMemory(3u, string.Format("[{0}]振り分け－インデックス : {1}", orderData.orderData.Order_No_Disp, text2));
            int num3;
            ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintSizeSetting ePrintSizeSetting;
            // Film with a film attribute uses the 240 index settings and 9-inch landscape size
            // when its code analyses as N_CODE, otherwise the 135 settings and 8-inch. Non-film
            // media uses the media settings with film code 0 and 10-inch. This reads
            // m_VInput_Media_Type[0] and m_VScanning_Info[0] without a Count check.
            if (piece_Info.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count != 0)
            {
                if (ZENROTIX.Controller.Common.CheckFilmCode.FilmCodeAnalysis(piece_Info.m_VScanning_Info[0].m_FFilm_Code) == FilmeType.N_CODE)
                {
                    num3 = ZENROTIX.OutImageCreate.IndexPrint.GetMaxIndexNum((int)PrintCHSettings.m_FIndex_Print_Setting.m_FIndex_240.m_FIndex_ID, configXml, piece_Info.m_VScanning_Info[0].m_FFilm_Code);
                    ePrintSizeSetting = ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintSizeSetting.PSSZ_PrintSizeYoko9in;
                }
                else
                {
                    num3 = ZENROTIX.OutImageCreate.IndexPrint.GetMaxIndexNum((int)PrintCHSettings.m_FIndex_Print_Setting.m_FIndex_135.m_FIndex_ID, configXml, piece_Info.m_VScanning_Info[0].m_FFilm_Code);
                    ePrintSizeSetting = ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintSizeSetting.PSSZ_PrintSizeYoko8in;
                }
            }
            else
            {
                num3 = ZENROTIX.OutImageCreate.IndexPrint.GetMaxIndexNum((int)PrintCHSettings.m_FIndex_Print_Setting.m_FIndex_Media.m_FIndex_ID, configXml, 0u);
                ePrintSizeSetting = ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintSizeSetting.PSSZ_PrintSizeYoko10in;
            }
            if (num3 == 0)
            {
                // Logs "maximum possible index count == 0" before throwing, which also keeps the
                // division below from dividing by zero.
                this.m_OrderLog.LogToMemory(0u, "最大可能インデックス枚数==0");
                throw new talmevexIndexPrintLengthException();
            }
            // num becomes the number of sheets, rounded up. For example, 25 frames with 12 per
            // sheet gives 25 / 12 + 1 = 3, and 24 frames gives 2.
            if (num % num3 == 0)
            {
                num /= num3;
            }
            else
            {
                num = num / num3 + 1;
            }
            int num4 = 0;
            string destDirName = ZENROTIX.Controller.Common.CCommonCtrlConfig.contConfig.PathReference.TempPath + Path.DirectorySeparatorChar + orderData.evtData.Order_ID + "\\indexTmp";
            Directory.CreateDirectory(destDirName);
            list.Add(new ZENROTIX.Controller.Common.XMLACC.Print_Info());
            list[0] = this.makeIndexPrintSub4(allprnxml, (uint)comp_tnp, (uint)complete_size, num3, configXml, out index, num2, piece_Info, orderData.orderData.Order_No_Disp);
            for (int j = 0; j < indexPrintInfoTbl.Count; j++)
            {
                string text4 = string.Concat(new string[]
                {
                    destDirName,
                    "\\indexTemp_",
                    orderData.indexState.Count.ToString(),
                    "_",
                    j.ToString(),
                    ".bmp"
                });
                // Every frame's outer image gets a path under indexTmp built from the indexState
                // count and its position, even when it is a template frame.
                indexPrintInfoTbl[j].m_VCreated_Image[0].m_FCreated_Image_Path = Path.GetFullPath(text4);
                if (indexPrintInfoTbl[j].m_VCreated_Image[0].m_VTemplete_Info.Count > 0)
                {
                    indexPrintInfoTbl[j].m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VIndexRept.Add(1u);
                }
                else
                {
                    indexPrintInfoTbl[j].m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VIndexRept.Add(1u);
                }
                if (indexPrintInfoTbl[j].m_VCreated_Image[0].m_VTemplete_Info.Count == 0)
                {
                    list[list.Count - 1].m_VCreated_Image[0].m_VCreated_Image.Add(indexPrintInfoTbl[j].m_VCreated_Image[0]);
                }
                else
                {
                    // Each nested image of a template frame gets "_" added before its extension,
                    // for example dir\a.jpg becomes dir\a_.jpg. Running this twice on the same
                    // frame adds a second underscore.
                    for (int k = 0; k < indexPrintInfoTbl[j].m_VCreated_Image[0].m_VCreated_Image.Count; k++)
                    {
                        string m_FCreated_Image_Path = indexPrintInfoTbl[j].m_VCreated_Image[0].m_VCreated_Image[k].m_FCreated_Image_Path;
                        string directoryName = Path.GetDirectoryName(m_FCreated_Image_Path);
                        string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(m_FCreated_Image_Path);
                        string extension = Path.GetExtension(m_FCreated_Image_Path);
                        text4 = directoryName + Path.DirectorySeparatorChar.ToString() + fileNameWithoutExtension + "_" + extension;
                        indexPrintInfoTbl[j].m_VCreated_Image[0].m_VCreated_Image[k].m_FCreated_Image_Path = text4;
                    }
                    list[list.Count - 1].m_VCreated_Image[0].m_VCreated_Image.Add(indexPrintInfoTbl[j].m_VCreated_Image[0].m_VCreated_Image[0]);
                }
                // A sheet is emitted as soon as it holds num3 images. With 25 frames and 12 per
                // sheet, sheets 0 and 1 go out at j = 11 and j = 23, and the leftover single frame
                // becomes sheet 2 below.
                if (list[list.Count - 1].m_VCreated_Image[0].m_VCreated_Image.Count >= (int)num3)
                {
                    this.makeIndexPrintSub5New(text2, list[list.Count - 1], ref orderData, allprnxml, configXml, index, num4, list[list.Count - 1].m_VCreated_Image[0].m_VCreated_Image.Count, num3, destDirName, fileImageFormat, comp_tnp, complete_size, ref screenEvent, num, list2, piece_Info, (uint)startPieceID, IsBetaIndexFlg, PieceIDStart, PieceIDEnd, wholeData, PrintCHSettings, ePrintSizeSetting);
                    list.Add(new ZENROTIX.Controller.Common.XMLACC.Print_Info());
                    list[list.Count - 1] = this.makeIndexPrintSub4(allprnxml, (uint)comp_tnp, (uint)complete_size, num3, configXml, out index, num2, piece_Info, orderData.orderData.Order_No_Disp);
                    num4++;
                }
            }
            // The partial last sheet is emitted once, unlike the beta path, which repeats it.
            if (list[list.Count - 1].m_VCreated_Image[0].m_VCreated_Image.Count > 0)
            {
                this.makeIndexPrintSub5New(text2, list[list.Count - 1], ref orderData, allprnxml, configXml, index, num4, list[list.Count - 1].m_VCreated_Image[0].m_VCreated_Image.Count, num3, destDirName, fileImageFormat, comp_tnp, complete_size, ref screenEvent, num, list2, piece_Info, (uint)startPieceID, IsBetaIndexFlg, PieceIDStart, PieceIDEnd, wholeData, PrintCHSettings, ePrintSizeSetting);
                num4++;
            }
            // num4 stays 0 only when no sheet was emitted, for example when indexPrintInfoTbl is
            // empty. The log reads "index creation failed" with the table size and per-sheet
            // maximum.
            if (num4 == 0)
            {
                this.m_OrderLog.LogToMemory(3u, "＊＊＊＊＊インデックス作成失敗-makeIndexPrintSub3");
                this.m_OrderLog.LogToMemory(3u, string.Format("＊＊＊＊＊indexPrintInfoTbl.Count:{0}", indexPrintInfoTbl.Count));
                this.m_OrderLog.LogToMemory(3u, string.Format("＊＊＊＊＊maxIndexNum:{0}", num3));
            }
        }
    }
}
