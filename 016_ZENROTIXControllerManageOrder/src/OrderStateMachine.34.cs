/*
 * Builds and submits one index-print output-image request for an order, then records the job's
 * state in the order data and the database. It reads order and APS film magazine data, fills a
 * T_CREATEIMAGE_INFO whose arrays each hold one entry, and for contact (beta) index prints adds
 * piece and frame counts plus a rolling print counter kept in the last BetaIndexData entry. A
 * print job entry is reused per printer IP address or created with the next JobID. The print and
 * piece structures are deep-copied through XML serialization before OutImageCreateReq_Order is
 * called with a flag set by display priority. Afterwards the request is written to the database,
 * the consumed created-image list is cleared, items are appended to printOutImageTbl and
 * indexState (two of each for duplex orders), and countAll grows by the print repeat count.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZENROTIX.Controller;
using ZENROTIX.Controller.ManageOrder;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.DB.manageOrder;
using ZENROTIX.Controller.OperationScreen;
using ZENROTIX.OutDeviceIf;
using ZENROTIX.OutImageCreate;

namespace ZENROTIX.Controller.ManageOrder
{
    public partial class OrderStateMachine
    {
        #region 【インデックスプリントサブルーチン５】

        // インデックスプリントの出力画像要求作成を行います.(パノラマ用)
        #region 【makeIndexPrintSub5】
        /// <summary>
        /// インデックスプリントの出力画像要求作成を行います.
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="indexPrintInfo"></param>
        /// <param name="orderData"></param>
        /// <param name="allPrinterInfo"></param>
        /// <param name="configXml"></param>
        /// <param name="paperLength"></param>
        /// <param name="paperCount"></param>
        /// <param name="count"></param>
        /// <param name="maxIndexNum"></param>
        /// <param name="outTmpFolder"></param>
        /// <param name="ext"></param>
        /// <param name="printerNo"></param>
        /// <param name="paperNo"></param>
        /// <param name="screenEvent"></param>
        /// <param name="IndexTotalCount"></param>
        /// <param name="totalCreatedImage"></param>
        /// <param name="pieceData"></param>
        /// <param name="Piece_ID"></param>
        /// <param name="IsBetaIndex"></param>
        /// <param name="PieceIDStart"></param>
        /// <param name="PieceIDEnd"></param>
        /// <param name="wholeData"></param>
        /// <param name="printChStruct"></param>
        /// <param name="PrinterEx_Frame"></param>
        private void makeIndexPrintSub5New(string ipAddress, Print_Info indexPrintInfo, ref tOrderData orderData, ALLPRNXML allPrinterInfo, CONFIGXML configXml, int paperLength,
            int paperCount, int count, int maxIndexNum, string outTmpFolder, string ext, int printerNo, int paperNo,
            ref List<object> screenEvent, int IndexTotalCount, List<Created_Image> totalCreatedImage, Piece_Info pieceData, uint Piece_ID, bool IsBetaIndex, uint PieceIDStart, uint PieceIDEnd,
            tWholeData wholeData, PrintCH_Settings printChStruct, OutDeviceIf.OutDeviceIf.ePrintSizeSetting PrinterEx_Frame)
        {
            // Request handed to OutImageCreateReq_Order; it carries exactly one print, printer,
            // paper and piece, so every later write goes to index 0.
            T_CREATEIMAGE_INFO indexPrintOutImageReq = new T_CREATEIMAGE_INFO();
            Order_Info orderInfo;
            // orderInfo supplies the source host name and the printer profile used further down.
            m_ManageOrderData.selectOrder_InfoToStruct(orderData.evtData.Order_ID, out orderInfo);
            E_RET_ERR ret;

            APSFilm_Mag_Info apsFilmMagInfo;
            string orderId = orderData.evtData.Order_ID;
            // Film magazine information is looked up for this one Piece_ID, not for the whole
            // order.
            m_ManageOrderData.selectAPSFilmMagInfo(orderId, Piece_ID, out apsFilmMagInfo);

            // Each array is sized to one element; the later [0] assignments depend on this.
            indexPrintOutImageReq.structPrintInf = new object[1];
            indexPrintOutImageReq.structAllPrnInf = new Object[1];
            indexPrintOutImageReq.dec_PrinterInf = new int[1];
            indexPrintOutImageReq.dec_PaperInf = new int[1];
            indexPrintOutImageReq.Print_No = new int[1];
            indexPrintOutImageReq.pieceInfo = new Piece_Info[1];

            // パノラマフィルム情報
            indexPrintOutImageReq.apsFilmMagInfo = new APSFilm_Mag_Info();
            indexPrintOutImageReq.apsFilmMagInfo = apsFilmMagInfo;

            // Offset added to indexState.Count to form the print number, so contact and normal
            // index prints use BETA_INDEX_PRINT_NO and INDEX_PRINT_NO as separate bases. With
            // indexState.Count 2, Print_No is base + 2, and the same value goes to the database
            // row and the new indexState entry.
            int PrintNoStart = 0;

            T_CPIndexPieceInfo CPIndPiecInf = new T_CPIndexPieceInfo();

            if (IsBetaIndex)
            {
                uint Piece_ID2;
                //// べた焼きインデックスプリント　付加情報の追加
                // べた焼き終わりカウント
                int ndxc = orderData.BetaIndexData.Count;
                // Only the first long/short type is used; when the list is empty the field keeps
                // its default and the count is only logged.
                if (pieceData.m_VLong_Short_Type.Count != 0)
                {
                    CPIndPiecInf.Long_Short_Type = (int)pieceData.m_VLong_Short_Type[0];
                }
                else
                {
                    m_OrderLog.LogToMemory(CTalmevexLogCommon2.LOGLEVEL_DETAIL, "＊＊＊＊＊PieceData.m_VLong_Short_Type.Count:" + pieceData.m_VLong_Short_Type.Count.ToString());
                }

                CPIndPiecInf.PieceNum = 0;
                // Counts the acquired pieces whose Piece_ID lies in the inclusive range
                // PieceIDStart..PieceIDEnd and records each one's frame count. With start 2, end 4
                // and pieces 1 to 5 in acquireTbl, PieceNum becomes 3 and FrameNum gets three
                // entries.
                for (int i = 0; i < orderData.acquireTbl.Count; i++)
                {
                    Piece_ID2 = orderData.acquireTbl[i].Piece_ID;

                    if (PieceIDStart <= Piece_ID2 && Piece_ID2 <= PieceIDEnd)
                    {
                        CPIndPiecInf.FrameNum.Add(orderData.acquireTbl[i].item.Count);
                        CPIndPiecInf.PieceNum++;
                    }
                }

                // IndexPrintNo is one-based: the stored count before incrementing, plus one. A
                // count of 0 gives IndexPrintNo 1 and leaves the count at 1.
                CPIndPiecInf.IndexPrintNo = orderData.BetaIndexData[ndxc - 1].IndexPrintCount + 1;
                orderData.BetaIndexData[ndxc - 1].IndexPrintCount++;

                indexPrintOutImageReq.CPIndexPieceInfo = CPIndPiecInf;

                CPIndPiecInf.IsFullPanorama = false;
                // Full panorama is set only for 110 and AS 110 film codes, and only when the media
                // type, its film attribute list and the scanning info are all non-empty; otherwise
                // it stays false.
                if ((pieceData.m_VInput_Media_Type.Count != 0) && (pieceData.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count != 0) && (pieceData.m_VScanning_Info.Count != 0))
                {
                    switch (CheckFilmCode.FilmCodeAnalysis(pieceData.m_VScanning_Info[0].m_FFilm_Code))
                    {
                        case FilmeType.FilmType_110:
                        case FilmeType.FilmType_AS_110:
                            {
                                CPIndPiecInf.IsFullPanorama = true;
                            }
                            break;

                        default:
                            break;
                    }
                }

                // 一部分の印刷が終わった場合 カウントをクリア
                if (CPIndPiecInf.IndexPrintNo == orderData.BetaIndexData[ndxc - 1].IndexPrintNum)
                {
                    // Resets the counter once the last sheet of the batch is reached. With
                    // IndexPrintNum 3, successive calls give 1, 2, 3 and then start again at 1.
                    orderData.BetaIndexData[ndxc - 1].IndexPrintCount = 0;
                }
                PrintNoStart = BETA_INDEX_PRINT_NO;
            }
            else
            {
                PrintNoStart = INDEX_PRINT_NO;
            }

            // インデックスの受付番号追加
            if (0 < orderInfo.m_VSrc_Host_Name.Count)
            {
                // Only the first source host name is copied; with none, strSrcHostName is left
                // unset.
                indexPrintOutImageReq.strSrcHostName = orderInfo.m_VSrc_Host_Name[0];
            }
            indexPrintOutImageReq.printCH = printChStruct;

            // 消し込みオペ印刷 1印刷画像情報の印画紙長情報作成
            indexPrintInfo.m_FPaper_Size_H = (uint)paperLength;

            // 出力用画像作成要求に渡すデータを作成 : オーダーIDを画像作成用構造体にコピー
            indexPrintOutImageReq.Order_ID = orderData.evtData.Order_ID;

            // Zero means no job was found; new IDs are always JobID + 1 or higher, so 0 acts as
            // the not-found marker here.
            uint printReqID = 0;

            // 直前の印刷指示のJob_IDを探索
            if (orderData.printOutImageTbl.Count > 0)
            {
                // The first table entry with the same printer IP address is reused, so index
                // prints sent to one printer within an order share one Job_ID.
                for (int i = 0; i < orderData.printOutImageTbl.Count; i++)
                {
                    if (orderData.printOutImageTbl[i].ipAddress == ipAddress)
                    {
                        printReqID = orderData.printOutImageTbl[i].Job_ID;
                        break;
                    }
                }
            }

            if (printReqID == 0)
            {
                // A new Job_ID is the order's JobID plus one, and JobID advances to match. With
                // JobID 4 the new entry gets 5 and JobID becomes 5.
                printReqID = orderData.JobID + 1;
                orderData.JobID++;
                orderData.printOutImageTbl.Add(new tOrderDataPrintOutImage(printReqID));

                m_OrderLog.LogToMemory(CTalmevexLogCommon2.LOGLEVEL_DETAIL, "[" + orderData.orderData.Order_No_Disp + "]orderData.printOutImageTbl.Add3 Count = " + orderData.printOutImageTbl.Count.ToString() + " : JobID = "
                    + orderData.printOutImageTbl[orderData.printOutImageTbl.Count - 1].Job_ID.ToString());
            }

            // Stays 0 if no entry matches, which points at the first table entry.
            int printOutImageTblNo = 0;   //印刷リクエスト番号

            // Finds the entry for printReqID and stamps it with the IP address. A newly added
            // entry has no address until this point, and the next call's search depends on it.
            for (int i = 0; i < orderData.printOutImageTbl.Count; i++)
            {
                if (orderData.printOutImageTbl[i].Job_ID == printReqID)
                {
                    orderData.printOutImageTbl[i].ipAddress = ipAddress;
                    printOutImageTblNo = i;
                    break;
                }
            }

            // Job_ID is read back from the table entry found above.
            indexPrintOutImageReq.Job_ID = orderData.printOutImageTbl[printOutImageTblNo].Job_ID;
            (indexPrintOutImageReq.structAllPrnInf as Object[])[0] = allPrinterInfo;

            //// 出力用画像作成要求に渡すデータを作成 : オーダーの駒情報を画像作成用構造体にコピー
            indexPrintOutImageReq.pieceInfo[0] = pieceData;

            //// 出力用画像作成要求に渡すデータを作成 : プリンタープロファイル情報を画像作成用構造体にコピー
            if (0 < orderInfo.m_VPRINTERPROFILEINFOXML.Count)
            {
                // The first printer profile is used, or an empty profile when the order has none.
                indexPrintOutImageReq.printerProfileData = orderInfo.m_VPRINTERPROFILEINFOXML[0];
            }
            else
            {
                indexPrintOutImageReq.printerProfileData = new PRINTERPROFILEINFOXML();
            }



            //// オーダー番号情報のコピー                        
            indexPrintOutImageReq.Order_No_Disp = orderData.orderData.Order_No_Disp;


            // 出力エリアにインデックス用Tmpフォルダ追加
            // インデックスプリントの一時出力先情報を印画情報に追加する
            if (IsBetaIndex)
            {
                // The temporary image path includes indexState.Count, which grows with every
                // request, so each index image gets its own file (for example ContactIndexTmp_0
                // and then ContactIndexTmp_1). GetFullPath turns the combined string into an
                // absolute path.
                string tempDirBeta = outTmpFolder + "\\ContactIndexTmp_" + orderData.indexState.Count.ToString() + ext;
                indexPrintInfo.m_VCreated_Image[0].m_FCreated_Image_Path = System.IO.Path.GetFullPath(tempDirBeta);
                m_OrderLog.LogToMemory(CTalmevexLogCommon2.LOGLEVEL_DETAIL, "べた焼きインデックス出力先フォルダ [" + indexPrintInfo.m_VCreated_Image[0].m_FCreated_Image_Path + "]");
            }
            else
            {
                string tempDirIdx = outTmpFolder + "\\index_" + orderData.indexState.Count.ToString() + ext;
                indexPrintInfo.m_VCreated_Image[0].m_FCreated_Image_Path = System.IO.Path.GetFullPath(tempDirIdx);
            }

            // 出力用画像作成要求に渡すデータを作成 : インデックス情報を画像作成用構造体にコピー
            // indexPrintInfo の印刷情報構造体のディープコピーを行う
            Print_Info printtmp;
            // The XML round trip makes a separate copy of indexPrintInfo. The request and the
            // database row keep this copy, while the created-image list of indexPrintInfo is
            // cleared after submission.
            Byte[] XmlByteArray;
            XmlAccess.XMLStruct2Mem<Print_Info>(indexPrintInfo, out XmlByteArray);
            XmlAccess.XMLMem2Struct<Print_Info>(XmlByteArray, out printtmp);
            // Records the printer, paper and IP address in the order's display data before the
            // request is sent.
            MainControl.AddDispPrinterAndPaper(ref orderData, printerNo, paperNo, allPrinterInfo);
            MainControl.AddDispIpAddress(ref orderData, ipAddress);
            (indexPrintOutImageReq.structPrintInf as Object[])[0] = printtmp;

            // 出力用画像作成要求に渡すデータを作成 : プリンター番号、印画紙番号を画像作成用構造体にコピー
            indexPrintOutImageReq.dec_PrinterInf[0] = printerNo;
            // The printer and paper numbers are also stored with each table item added after
            // submission.
            indexPrintOutImageReq.dec_PaperInf[0] = paperNo;

            // 出力用画像作成要求に渡すデータを作成 : インデックスのナンバー情報を画像作成用構造体にコピー
            indexPrintOutImageReq.Print_No[0] = orderData.indexState.Count + PrintNoStart;

            indexPrintOutImageReq.bIsLblIdx = false;
            indexPrintOutImageReq.IndexCount = new int[1];
            indexPrintOutImageReq.IndexTotalCount = new int[1];
            // paperCount is zero-based, so the first sheet is reported as IndexCount 1 out of
            // IndexTotalCount.
            indexPrintOutImageReq.IndexCount[0] = paperCount + 1;
            indexPrintOutImageReq.IndexTotalCount[0] = IndexTotalCount;
            indexPrintOutImageReq.TotalCreateImage = totalCreatedImage; // 画像作成情報コピー

            // The micro-rotate flag comes from the print info and is stored in both the request
            // and every table item added below.
            bool isMicroRotate = IsMicroRotate(indexPrintInfo);
            indexPrintOutImageReq.IsMicroRotate = isMicroRotate;

            // The first sheet carries count frames. Later sheets are filled with maxIndexNum
            // frames, the same number as a full first sheet.
            if (paperCount == 0)  // 1枚目
            {
                //最初の印画部数を格納する                      
                indexPrintOutImageReq.numKomaFirstPrint = count;
            }
            else // リピート印刷時、(注文部数が印画紙1枚の駒数で割り切れない時、) 1枚目と同じ駒数で印刷
            {
                indexPrintOutImageReq.numKomaFirstPrint = maxIndexNum;
            }

            indexPrintOutImageReq.structConfig = configXml;

            //-------------------------LOGO-------->>
            indexPrintOutImageReq.stLogoFilePath = null;

            // システム構成情報変更
            if (configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_VUse_LogoData.Count > 0 &&
                configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_VUse_LogoData[0] == 1
                && !IsBetaIndex)
            {
                // Logos apply only to normal index prints with logo use enabled. The first logo
                // entry whose set state is 1 and which has a file name wins, and its name is
                // appended to the install path.
                for (int LogoDataIdx = 0; LogoDataIdx < configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_VLogoData.Count; LogoDataIdx++)
                {
                    if (configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_VLogoData[LogoDataIdx].m_VIndex_SetState.Count > 0 &&
                        configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_VLogoData[LogoDataIdx].m_VIndex_SetState[0] == 1 &&
                        0 < configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_VLogoData[LogoDataIdx].m_VIndex_Filename.Count)
                    {
                        indexPrintOutImageReq.stLogoFilePath = CRegAcc.getInstallPath() + configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_VLogoData[LogoDataIdx].m_VIndex_Filename[0];
                        m_OrderLog.LogToMemory(CTalmevexLogCommon2.LOGLEVEL_DETAIL, "[" + orderData.orderData.Order_No_Disp + "]Index LOGO : {" + indexPrintOutImageReq.stLogoFilePath + "} PrintNo = " + indexPrintOutImageReq.Print_No[0].ToString());
                        break;
                    }
                }
            }
            //-------------------------LOGO--------<<



            try
            {
                if (0 < indexPrintOutImageReq.pieceInfo.Length)
                {
                    // The piece data is deep-copied the same way as the print info. If
                    // serialization throws, the error is logged and the request keeps the caller's
                    // pieceData object.
                    Piece_Info pieceCopy;
                    XmlAccess.XMLStruct2Mem<Piece_Info>(indexPrintOutImageReq.pieceInfo[0], out XmlByteArray);
                    XmlAccess.XMLMem2Struct<Piece_Info>(XmlByteArray, out pieceCopy);
                    indexPrintOutImageReq.pieceInfo[0] = pieceCopy;
                }
            }
            catch (Exception e)
            {
                m_OrderLog.LogToMemory(CTalmevexLogCommon2.LOGLEVEL_ERROR, "ReqImageHelper() Exception : " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
            }

            // 画像出力実行
            m_OrderLog.LogToMemory(CTalmevexLogCommon2.LOGLEVEL_DETAIL, "[" + orderData.orderData.Order_No_Disp + "] 問題点 05811 調査  [出力画像作成]  makeIndexPrintSub5New()  orderData.orderData.priority : " + orderData.orderData.priority.ToString() + ", orderData.dispData.priority : " + orderData.dispData.priority.ToString());

            // The two branches differ only in the third argument: true for NORMAL display
            // priority, false for any other. Both build the light-control ID list and the
            // last-image flags from wholeData.
            if (orderData.dispData.priority == eOpeScreenOrderPriority.NORMAL)
            {
                List<string> lightControllIDList;
                List<bool> IsMakeLastImages;
                MainControl.MakePrintOutImageList(wholeData, out lightControllIDList, out IsMakeLastImages);
                this.OutImageCreateReq_Order(indexPrintOutImageReq
                                       , out ret
                                       , true
                                       , lightControllIDList
                                       , IsMakeLastImages
                                       , true);
            }
            else
            {
                List<string> lightControllIDList;
                List<bool> IsMakeLastImages;
                MainControl.MakePrintOutImageList(wholeData, out lightControllIDList, out IsMakeLastImages);
                this.OutImageCreateReq_Order(indexPrintOutImageReq
                                       , out ret
                                       , false
                                       , lightControllIDList
                                       , IsMakeLastImages
                                       , true);
            }


            // After this log line the request is stored in the database under "index" with the
            // same print number as Print_No[0], and the created-image list of indexPrintInfo is
            // cleared so it is not submitted again.
            m_OrderLog.LogToMemory(CTalmevexLogCommon2.LOGLEVEL_DETAIL, "[" + orderData.orderData.Order_No_Disp + "]インデックス画像作成開始 PrintNo = " + indexPrintOutImageReq.Print_No[0].ToString());

            // DB登録
            m_ManageOrderData.InsertPrint_OutImage_Info(orderData.evtData.Order_ID, "index", indexPrintOutImageReq.Job_ID, (uint)(orderData.indexState.Count + PrintNoStart), printtmp);

            //// 出力イメージ作成要求済みのインデックスプリント情報を破棄
            indexPrintInfo.m_VCreated_Image[0].m_VCreated_Image.Clear();

            //// 印刷ジョブ完成状態管理(リトライ用)テーブルと指定インデックス印刷状態管理テーブルに，情報を登録
            if (0 < orderData.orderData.DuplexPrintingInfo.Count)
            {
                // For duplex orders the item gets front and back numbers of 0 and one "not both
                // processed" flag. Non-duplex items get empty lists. The constructor call is
                // otherwise the same.
                List<uint> duplexFrontNum;
                List<uint> duplexBackNum;
                List<bool> isDuplexBothProcessed;
                duplexFrontNum = new List<uint>();
                duplexBackNum = new List<uint>();
                isDuplexBothProcessed = new List<bool>();
                duplexFrontNum.Add(0);
                duplexBackNum.Add(0);
                isDuplexBothProcessed.Add(false);
                orderData.printOutImageTbl[printOutImageTblNo].item.Add(new tOrderDataPrintOutImage_Item((uint)indexPrintOutImageReq.Print_No[0], Piece_ID,
                                                                     PrintNoStart, printerNo, paperNo, isMicroRotate,
                                                                     PrinterEx_Frame, duplexFrontNum, duplexBackNum, isDuplexBothProcessed, 0));
            }
            else
            {
                List<uint> duplexFrontNum;
                List<uint> duplexBackNum;
                List<bool> isDuplexBothProcessed;
                duplexFrontNum = new List<uint>();
                duplexBackNum = new List<uint>();
                isDuplexBothProcessed = new List<bool>();
                orderData.printOutImageTbl[printOutImageTblNo].item.Add(new tOrderDataPrintOutImage_Item((uint)indexPrintOutImageReq.Print_No[0], Piece_ID,
                                                                         PrintNoStart, printerNo, paperNo, isMicroRotate,
                                                                         PrinterEx_Frame, duplexFrontNum, duplexBackNum, isDuplexBothProcessed, 0));
            }

            // システムデータ管理のインデックス情報に登録
            orderData.indexState.Add(new tOrderIndexState((uint)(orderData.indexState.Count + PrintNoStart)));

            // Duplex orders get a second record at Print_No + 1 that is marked complete at once,
            // in the table, the database and indexState. The first indexState entry has already
            // raised the count, so both numbers match. With indexState.Count 0 and base B, the
            // entries become B and B + 1.
            if (0 < orderData.orderData.DuplexPrintingInfo.Count)
            {
                List<uint> duplexFrontNum;
                List<uint> duplexBackNum;
                List<bool> isDuplexBothProcessed;
                duplexFrontNum = new List<uint>();
                duplexBackNum = new List<uint>();
                isDuplexBothProcessed = new List<bool>();
                duplexFrontNum.Add(1);
                duplexBackNum.Add(1);
                isDuplexBothProcessed.Add(false);

                orderData.printOutImageTbl[printOutImageTblNo].item.Add(
                    new tOrderDataPrintOutImage_Item((uint)(indexPrintOutImageReq.Print_No[0] + 1), Piece_ID,
                                                      PrintNoStart, printerNo, paperNo, isMicroRotate,
                                                      PrinterEx_Frame, duplexFrontNum, duplexBackNum, isDuplexBothProcessed, 0));

                // The completion state goes on the item just appended, the last one in the entry's
                // item list.
                orderData.printOutImageTbl[printOutImageTblNo].item[orderData.printOutImageTbl[printOutImageTblNo].item.Count - 1].state = ePrintOutImageItemState.OUTPUT_IMAGE_IS_COMPLETION;
                m_ManageOrderData.InsertPrint_OutImage_Info(orderData.evtData.Order_ID, "index", indexPrintOutImageReq.Job_ID, (uint)(orderData.indexState.Count + PrintNoStart), printtmp);
                orderData.indexState.Add(new tOrderIndexState((uint)(orderData.indexState.Count + PrintNoStart)));
                // The second index entry is marked complete both as an image and as print output,
                // so it is never waited on. Finally, countAll grows by the print repeat count of
                // indexPrintInfo.
                orderData.indexState[orderData.indexState.Count - 1].state = eIndexState.INDEX_IMAGE_IS_COMPLETION;
                orderData.indexState[orderData.indexState.Count - 1].OutputPtintImageComplete = true;
            }

            //// 駒数合計(累計)の更新 : 印刷枚数 * １枚当たりの枚数
            orderData.dispData.countAll += (int)indexPrintInfo.m_FPrintRept;
        }
        #endregion
        #endregion
    }

}
