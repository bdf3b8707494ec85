/*
 * Drives the output-image stage of an order: it builds a creation request for one print and sends
 * it to the image creator, decides whether all of an order's output images are finished, applies
 * completion events to the stored print records, and starts creation for pending judge items.
 * procCreateOutImage walks judgeTbl for OUTIMAGE_NOT_YET items and starts each one, and FAD orders
 * must first pass IsDistributeOK. changePrintOutImageItemState takes a TEvent305A, marks the
 * matching printOutImageTbl items complete and rewrites their Print_Info rows.
 * checkPrintOutImageEnd reads judgeTbl and printOutImageTbl to report completion, or starts any
 * reserved items instead. Shared state is the tOrderData passed by reference and the Print_Info
 * rows read and written through m_ManageOrderData.
 */
using System;
using System.Collections.Generic;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.DB.manageOrder;
using static ZENROTIX.OutImageCreate.Collect;

namespace ZENROTIX.Controller.ManageOrder
{
    using Coordinate = System.Drawing.Point;

    public partial class OrderStateMachine
    {
        /// <summary>
        /// Input Print Image 作成．
        /// </summary>
        private void OutPrintImage(tOrderData orderData, uint Piece_ID, uint Job_ID, int Print_No, int printInfoNo, int paperInfoNo, Print_Info printInfo, ALLPRNXML apInfo, CONFIGXML configXml, Piece_Info pieceData, PrintCH_Settings printCHData, tWholeData wholeData, bool isMicroRotate)
        {
            //写真3枚に必要な情報を全て持っているのはOrder_Info構造体
            //写真3枚に必要な情報から不足している情報をDBから取得
            Order_Info orderInfo;
            // Order_Info is used below only for its printer profile list, which fills
            // printerProfileData.
            m_ManageOrderData.selectOrder_InfoToStruct(orderData.orderData.Order_ID, out orderInfo);

            // APSフィルム寸法情報が存在した場合は画像作成情報として転送
            APSFilm_Mag_Info apsFilmMagInfo;
            m_ManageOrderData.selectAPSFilmMagInfo(orderData.orderData.Order_ID, Piece_ID, out apsFilmMagInfo);
            // The APS film list on pieceData is cleared before the add. After this block it holds
            // exactly the one record found for this order and piece, or nothing when the lookup
            // gives null.
            pieceData.m_VAPSFilm_Mag_Info.Clear();
            if (apsFilmMagInfo != null)
            {
                pieceData.m_VAPSFilm_Mag_Info.Add(apsFilmMagInfo);
            }

            // DiitalDriveの都合上写真512のラベル欄に必要な構図の向きをFrame_Infoとして渡す必要があったので、それを下記に定義
            try
            {
                // フレーム回転情報を格納
                pieceData.m_VFrame_Info = new List<Frame_Info>();
                // With templates, the frame info comes from the first nested image inside the
                // first created image; without templates, it comes from the first created image
                // itself. Only element [0] is copied either way. If an exception is thrown here,
                // the list was already replaced, so m_VFrame_Info is left empty and the method
                // carries on.
                if (printInfo.m_VCreated_Image[0].m_VTemplete_Info.Count > 0)
                {
                    // [0]のみ
                    pieceData.m_VFrame_Info.Add(
                        printInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0]);
                }
                else
                {
                    // [0]のみ
                    pieceData.m_VFrame_Info.Add(
                        printInfo.m_VCreated_Image[0].m_VFrame_Info[0]);
                }
            }
            catch (Exception e)
            {
                // A failure is written to the memory log with its stack trace and flushed to file.
                // It does not stop the request from being built and sent.
                m_OrderLog.LogToMemory(
                    (int)(COMMON.LOG.CTalmevexLogCommon.peLogType.ERR),
                    "OutPrintImage() : " + e.Message + " : " + e.GetType());
                Controller.Common.CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                m_OrderLog.FileOut();
            }

            //OutImageCreateへ渡す構造体
            OutImageCreate.T_CREATEIMAGE_INFO createImageInfo = new OutImageCreate.T_CREATEIMAGE_INFO();
            {
                //Order_ID
                createImageInfo.Order_ID = orderData.orderData.Order_ID;

                //Job_ID
                createImageInfo.Job_ID = (uint)Job_ID;

                //注文受付時のXml(データベースから個別ロード)
                createImageInfo.structConfig = configXml;

                createImageInfo.printCH = printCHData;

                //伝票番号
                createImageInfo.Order_No_Disp = orderData.orderData.Order_No_Disp;

                //画質
                createImageInfo.ImageQuality = orderData.acquireTbl[0].ImageQuality;

                // 回転補正するかどうかを指定もしくは、補正しないかを指定
                createImageInfo.IsMicroRotate = isMicroRotate;

                //OutImageCreateへ渡す構造体
                createImageInfo.structPrintInf = new object[1];        //Job_ID->Print_Exe
                // Each per-print field is a one-element array, so one request carries exactly one
                // print. Slot [0] is filled further down, once the copy of printInfo exists.
                createImageInfo.structAllPrnInf = new object[1];       //eocesを挟まずにアクセス
                createImageInfo.dec_PrinterInf = new int[1];
                createImageInfo.dec_PaperInf = new int[1];
                createImageInfo.Print_No = new int[1];

                //作成済み画像ファイルの保存用ポインタ格納
                createImageInfo.pieceInfo = new Piece_Info[1];
                //Piece_Infoクラスの階層数を減らした構造体変数をupdataしてCreateImageに渡す方法に変更した。
            }

            Print_Info printInfo_IMG;
            //案内文のサイズにするとPrintInfo型だとオーバーフローすることに気付いたので、ハードコピーしてCreateに渡すことにした
            byte[] data;
            // printInfo is written to a byte buffer and read back into printInfo_IMG. That result,
            // not printInfo itself, is what the request carries and what the temporary input image
            // step receives.
            XmlAccess.XMLStruct2Mem(printInfo, out data);
            XmlAccess.XMLMem2Struct(data, out printInfo_IMG);

            ((object[])createImageInfo.structPrintInf)[0] = printInfo_IMG;           //Job_ID->Print_Exe
            ((object[])createImageInfo.structAllPrnInf)[0] = apInfo;                 //eocesを挟まずにアクセス
            // printInfoNo, paperInfoNo and Print_No are placed unchanged into slot [0] of their
            // arrays.
            createImageInfo.dec_PrinterInf[0] = printInfoNo;
            createImageInfo.dec_PaperInf[0] = paperInfoNo;
            createImageInfo.Print_No[0] = Print_No;

            //作成済み画像ファイルの保存用ポインタ格納
            createImageInfo.pieceInfo[0] = pieceData;

            // When the order has no printer profile, an empty PRINTERPROFILEINFOXML is sent
            // instead, so this field is never left unset.
            createImageInfo.printerProfileData =
                (orderInfo.m_VPRINTERPROFILEINFOXML.Count > 0)
                ? orderInfo.m_VPRINTERPROFILEINFOXML[0]
                : new PRINTERPROFILEINFOXML();

            //合成画像
            createImageInfo.stLogoFilePath = orderData.orderData.logoFilePath;
            createImageInfo.SaveCompositeImage = orderData.orderData.SaveCompositeImage;
            //案内文画像
            List<string> infoImagePathList;
            List<bool> isMainList;
            // MakePrintOutImageList fills two parallel lists from wholeData. Both are handed to
            // the creation request.
            MainControl.MakePrintOutImageList(wholeData, out infoImagePathList, out isMainList);

            // The temporary input image is made from the same copy stored in slot [0], read back
            // through the object array, before the creation request is issued.
            CreateInpTmpImage_OutImageCreate_Print(orderData, (Print_Info)((object[])createImageInfo.structPrintInf)[0]);

            // This log records both the order-level and the display-level priority. Only
            // dispData.priority decides the request's priority below.
            m_OrderLog.LogToMemory((int)COMMON.LOG.CTalmevexLogCommon.peLogType.TMP, string.Format("[{0}] 問題点 05811 調査  [出力画像作成]  OutPrintImage()  orderData.orderData.priority : {1}, orderData.dispData.priority : {2}"
                 , orderData.orderData.Order_No_Disp, orderData.orderData.priority, orderData.dispData.priority));

            //出力画像作成要求
            OutImageCreate.E_RET_ERR iErr;
            // The two calls differ only in the third argument: it is true when the operator screen
            // set the order's priority to ON, and false otherwise.
            if (orderData.dispData.priority == eOpeScreenOrderPriority.ON)
            {
                OutImageCreateReq_Order(createImageInfo, out iErr, true, infoImagePathList, isMainList, true);
            }
            else
            {
                OutImageCreateReq_Order(createImageInfo, out iErr, false, infoImagePathList, isMainList, true);
            }

            // The start log is written after the request call returns and names the Job_ID and
            // Print_No.
            m_OrderLog.LogToMemory((int)COMMON.LOG.CTalmevexLogCommon.peLogType.INF, "[" + orderData.orderData.Order_No_Disp + "]出力画像作成開始 : Job_ID = " + Job_ID + " : Print_No = " + Print_No);
        }

        /// <summary>
        /// PrintOutImageが終了しているか確認します。
        /// </summary>
        /// <param name="orderData">オーダ情報</param>
        /// <param name="screenEvent">オペ画表示のイベント</param>
        /// <param name="wholeData"></param>
        /// <returns>true:終了 false:未完了</returns>
        private bool checkPrintOutImageEnd(tOrderData orderData, ref List<object> screenEvent, tWholeData wholeData, out bool IsProcOutImageReserve)
        {
            // ret stays false unless every check below passes. The reserved path returns false by
            // itself, even when nothing is still waiting.
            bool ret = false;
            // Set to true only when at least one reserved item is started during this call.
            IsProcOutImageReserve = false;

            //判定情報,イメージ構造体情報終了しているか
            if (orderData.judgeTblEndMark == eEndMark.COMPLETION)
            {
                //判定情報から未作成のものが残っていないか
                bool WaitFlg = true;
                // WaitFlg turns false at the first OUTIMAGE_NOT_YET item, and both loops break
                // there. In that case existOutImageReserved only reflects the items seen so far.
                // This does not matter, because the flag is only read when WaitFlg stays true, and
                // then the whole table has been scanned.
                bool existOutImageReserved = false;
                if (orderData.judgeTbl.Count > 0)
                {
                    for (int i = 0; i < orderData.judgeTbl.Count; i++)
                    {
                        if (orderData.judgeTbl[i].item.Count > 0)
                        {
                            for (int j = 0; j < orderData.judgeTbl[i].item.Count; j++)
                            {
                                if (orderData.judgeTbl[i].item[j].statePrint == eJudgeItemState.OUTIMAGE_NOT_YET)
                                {
                                    WaitFlg = false;
                                    break;
                                }
                                else if (orderData.judgeTbl[i].item[j].statePrint == eJudgeItemState.OUTIMAGE_RESERVED)
                                {
                                    existOutImageReserved = true;
                                }
                            }
                        }
                        if (WaitFlg == false)
                        {
                            break;
                        }
                    }
                }
                if (WaitFlg == true)
                {
                    // Second condition: no printOutImageTbl item may still be
                    // OUTPUT_IMAGE_IN_PROCESS. An empty table counts as finished.
                    if (orderData.printOutImageTbl.Count > 0)
                    {
                        //printOutImageTblに作成中のものが残っていないか
                        for (int i = 0; i < orderData.printOutImageTbl.Count; i++)
                        {
                            if (orderData.printOutImageTbl[i].item.Count > 0)
                            {
                                for (int j = 0; j < orderData.printOutImageTbl[i].item.Count; j++)
                                {
                                    if (orderData.printOutImageTbl[i].item[j].state == ePrintOutImageItemState.OUTPUT_IMAGE_IN_PROCESS)
                                    {
                                        WaitFlg = false;
                                        break;
                                    }
                                }
                            }
                            if (WaitFlg == false)
                            {
                                break;
                            }
                        }
                    }
                    // At this point ret is true only when judgeTblEndMark is COMPLETION, no judge
                    // item is still not started and no output image is in process.
                    ret = WaitFlg;
                }
                if (WaitFlg == true)
                {
                    //judgeTblにOUTIMAGE_RESERVEDがあった場合、需要予約を出す。
                    if (existOutImageReserved == true)
                    {
                        // Print_Infoを作成し、DBに保存、printOutImageTblにアイテムを追加しreadに変更　OutImageEnd契機とする

                        if (orderData.judgeTbl.Count > 0)
                        {
                            // Every OUTIMAGE_RESERVED item is started, and each one gets its own
                            // makeIndexPrint call first. The last argument is true in both
                            // branches here, unlike the non-EZLab paths in procCreateOutImage.
                            for (int i = 0; i < orderData.judgeTbl.Count; i++)
                            {
                                if (orderData.judgeTbl[i].item.Count > 0)
                                {
                                    for (int j = 0; j < orderData.judgeTbl[i].item.Count; j++)
                                    {
                                        if (orderData.judgeTbl[i].item[j].statePrint == eJudgeItemState.OUTIMAGE_RESERVED)
                                        {
                                            IsProcOutImageReserve = true;
                                            makeIndexPrint(ref orderData, false, ref screenEvent, wholeData);

                                            // EZLab mode uses its own creation routine; every
                                            // other mode uses ProcCreateOutImage.
                                            if (ZENROTIX.Controller.Common.RunningMode.IsEZLabMode()) // [EZISM]
                                            {
                                                ProcCreateOutImage4EZLab(ref orderData, i, j, orderData.judgeTbl[i].item[j].printType, true, ref screenEvent, wholeData);
                                            }
                                            else
                                            {
                                                ProcCreateOutImage(ref orderData, i, j, orderData.judgeTbl[i].item[j].printType, true, ref screenEvent, wholeData);
                                            }
                                        }

                                    }
                                }
                            }
                        }

                        //この時、取りだしたアイテム、createOutImageに渡したオーダを優先的に処理するように優先度リストを作り直す。最後動作カウントではなくなったため次のオーダの動作を邪魔する可能性がある。
                        string order = String.Copy(orderData.PrtPriorityList[0]);
                        // Remove deletes the first equal string, which is the entry just copied
                        // from index 0, so the head of PrtPriorityList moves to its end; e.g. [A,
                        // B, C] becomes [B, C, A]. The list must hold at least one entry, or the
                        // [0] read throws.
                        orderData.PrtPriorityList.Remove(order);
                        orderData.PrtPriorityList.Add(order);

                        // False is returned even though every wait check passed, because the
                        // reserved items were only just started.
                        return false;
                    }

                }
            }
            return ret;
        }


        /// <summary>
        /// For each Print_No in the event, searches printOutImageTbl entries with the event's
        /// Job_ID. In each such entry it takes the first item with that number, writes the reported
        /// resolution and size into the stored Print_Info, and marks the item
        /// OUTPUT_IMAGE_IS_COMPLETION. In EZLab mode it also computes and stores that item's crop.
        /// Print numbers with no matching item are ignored.
        /// </summary>
        private void changePrintOutImageItemState(ref tOrderData orderData, TEvent305A event305A)
        {
            for (int i = 0; i < event305A.Print_No.Length; i++)
            {
                uint PrintNo = event305A.Print_No[i];
                uint jobID = event305A.Job_ID;
                if (orderData.printOutImageTbl.Count > 0)
                {
                    for (int j = 0; j < orderData.printOutImageTbl.Count; j++)
                    {
                        if (orderData.printOutImageTbl[j].Job_ID == jobID)
                        {
                            for (int k = 0; k < orderData.printOutImageTbl[j].item.Count; k++)
                            {
                                if (orderData.printOutImageTbl[j].item[k].Print_No == PrintNo)
                                {
                                    // Resolusion may be null, or zero for an entry; then the
                                    // stored Print_Info is left alone and only the item state
                                    // changes. It is indexed by i like Print_No and ImageSize, so
                                    // those arrays must be at least as long as Print_No.
                                    if (event305A.Resolusion != null && event305A.Resolusion[i] > 0)
                                    {
                                        Print_Info printInfo = new Print_Info();
                                        if (m_ManageOrderData.selectPrintInfoOutImage(orderData.orderData.Order_ID, jobID, PrintNo, ref printInfo))
                                        {
                                            // The event value is stored at one tenth; e.g. 3000
                                            // becomes 300.
                                            printInfo.m_FOutput_Resolution = event305A.Resolusion[i] / 10;
                                            // Target size is replaced by the event's image size
                                            // when the print has no template. With a template it
                                            // is replaced only in EZSM mode; otherwise the
                                            // existing size is kept.
                                            if (printInfo.m_VCreated_Image[0].m_VTemplete_Info.Count == 0)
                                            {
                                                //フレームを使わないデータの場合のみ実画素数を上替える
                                                printInfo.m_VCreated_Image[0].m_FTarget_Size_H = (uint)event305A.ImageSize[i].Height;
                                                printInfo.m_VCreated_Image[0].m_FTarget_Size_W = (uint)event305A.ImageSize[i].Width;
                                            }
                                            else if (ZENROTIX.Controller.Common.RunningMode.IsEZSMMode())
                                            {
                                                // ★ Frame付きでも写真ラボA4, 写真ラボでフレーム削除し、写真は全面表示のオーダーの場合,[SDOE_ALL_PAPER]で変更している
                                                printInfo.m_VCreated_Image[0].m_FTarget_Size_H = (uint)event305A.ImageSize[i].Height;
                                                printInfo.m_VCreated_Image[0].m_FTarget_Size_W = (uint)event305A.ImageSize[i].Width;
                                            }
                                            // The row is written back only when the select
                                            // succeeded.
                                            m_ManageOrderData.UpdatePrint_Info_OutImage(orderData.orderData.Order_ID, jobID, PrintNo, printInfo);
                                        }
                                    }
                                    // The state changes whether or not resolution data came with
                                    // the event.
                                    orderData.printOutImageTbl[j].item[k].state = ePrintOutImageItemState.OUTPUT_IMAGE_IS_COMPLETION;
                                    if (RunningMode.IsEZLabMode())
                                    {
                                        // Print_Info is read again from the database here, after
                                        // the update above, to get the values the crop calculation
                                        // needs.
                                        Print_Info printInfo = new Print_Info();

                                        // ここで改めてPrint_Infoを取得するのは、補正倍率を取得するためと、事前フィルム補正か否か情報を取得したいためである。
                                        m_ManageOrderData.selectPrintInfoOutImage(event305A.Order_ID, event305A.Job_ID, orderData.printOutImageTbl[j].item[k].Print_No, ref printInfo);

                                        bool isNormalPrt = true; // true : トリミング有りプリント

                                        // Print numbers of 20000 and above are prints in the
                                        // untrimmed print column, so isNormalPrt is false for
                                        // them; e.g. 20001 gives false and 19999 gives true.
                                        if (PrintNo >= 20000)
                                        {
                                            isNormalPrt = false; // トリミング有り用紙で編集が付いて、「トリミング無しプリント欄」に印刷されたものに「false」が入るはず。

                                        }
                                        string strDateTimeSetting;
                                        Piece_Info pieceInfo = new Piece_Info();
                                        m_ManageOrderData.selectPiece_InfoToStruct(event305A.Order_ID, orderData.printOutImageTbl[j].item[k].Piece_ID, out strDateTimeSetting, ref pieceInfo);

                                        ALLPRNXML allprnStr = ALLPRNXMLMan.get();

                                        // The paper comes from the global printer list, indexed by
                                        // the item's PrinterNo and PaperNo, so both must be valid
                                        // indexes there.
                                        Paper_Info paperInfo = allprnStr.m_VPrinters_Info[orderData.printOutImageTbl[j].item[k].PrinterNo].m_VPaper_Info[orderData.printOutImageTbl[j].item[k].PaperNo];

                                        // 普通のプリントの場合だけ、画像を回転させる必要があるので、IsMicroRotate を true にする。それ以外は,false にして対応する。
                                        if (printInfo.m_FPrint_Kind != 0 || // 名刺写真プリント
                                             (printInfo.m_FPrint_Kind == 0 && isNormalPrt == false) ||  // トリミング無し普通のプリントのタイプ
                                             (printInfo.m_VCreated_Image[0].m_VTemplete_Info.Count > 0)) // フレームがあれば、作った画像を回転補正をかけない
                                        {
                                            // IsMicroRotate is cleared for a non-zero print kind,
                                            // for a kind-0 print in the untrimmed column, or when
                                            // any template exists. Nothing here sets it back to
                                            // true, and the crop calculation reads the result.
                                            orderData.printOutImageTbl[j].item[k].IsMicroRotate = false;
                                        }

                                        int cdRotate;

                                        // Micro回転、編集された角度に合わせてトリミング
                                        //    プリント欄(A) プリント欄(B)
                                        // ※ プリント欄(B)が存在するのは写真ラボA4用紙のプリント欄割当のみ。
                                        T_CROP_INFO cropInfo;
                                        // The parameters carry the item's rotate flag, column
                                        // kind, Piece_ID and Print_No. printInfo is passed by ref
                                        // and is saved right after the call.
                                        CroppingCoordinateCalcParam prm = new CroppingCoordinateCalcParam();
                                        prm.IsMicroRotate = orderData.printOutImageTbl[j].item[k].IsMicroRotate;
                                        prm.IsNormalPrt = isNormalPrt;
                                        prm.Piece_ID = orderData.printOutImageTbl[j].item[k].Piece_ID;
                                        prm.PrintNo = orderData.printOutImageTbl[j].item[k].Print_No;
                                        CroppingCoordinateCalc(ref printInfo, pieceInfo, paperInfo, out cropInfo, out cdRotate, ref orderData, prm);

                                        //printInfoのみを更新しているからupdateprintinfoで構わない。
                                        m_ManageOrderData.UpdatePrint_Info_OutImage(orderData.orderData.Order_ID, orderData.printOutImageTbl[j].Job_ID, orderData.printOutImageTbl[j].item[k].Print_No, printInfo);

                                        // The crop is stored on the item itself, with Tilt kept at
                                        // one tenth of the computed value, matching the resolution
                                        // scaling above.
                                        orderData.printOutImageTbl[j].item[k].CropInfo = new tOrderDataCropInfo();
                                        orderData.printOutImageTbl[j].item[k].CropInfo.CropRect = cropInfo.CropRect;
                                        orderData.printOutImageTbl[j].item[k].CropInfo.rotate = cropInfo.rotate;
                                        orderData.printOutImageTbl[j].item[k].CropInfo.Tilt = cropInfo.Tilt / 10;
                                        orderData.printOutImageTbl[j].item[k].CropInfo.cdRotate = cdRotate;
                                    }
                                    // break stops the search within this table entry after the
                                    // first match. The loop over entries continues, so another
                                    // entry with the same Job_ID can also be updated.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 出力画像を作成する。
        /// </summary>
        /// <param name="orderData">オーダ情報</param>
        /// <param name="screenEvent">オペ画表示のイベント</param>
        private void procCreateOutImage(ref tOrderData orderData, ref List<object> screenEvent, tWholeData wholeData, OprationScreenValue opeScrnVal)
        {
            // cnt counts every pending item met in this call, including items skipped by the disk
            // check.
            uint cnt = 0;

            if (orderData.judgeTbl.Count > 0)
            {
                for (int i = 0; i < orderData.judgeTbl.Count; i++)
                {
                    if (orderData.judgeTbl[i].item.Count > 0)
                    {
                        for (int j = 0; j < orderData.judgeTbl[i].item.Count; j++)
                        {
                            if (orderData.judgeTbl[i].item[j].statePrint == eJudgeItemState.OUTIMAGE_NOT_YET)
                            {
                                // judgeTblはPの数がそのままカウントアップしていくので
                                // 無限ループになる可能性が出てくるため上限を定める
                                cnt++;
                                // Reaching the 13th pending item ends the call, so at most 12 are
                                // considered per call. The rest are left for a later call.
                                if (cnt > 12)
                                {
                                    return;
                                }

                                //HD容量のチェック
                                if (OutImageCreateCheckHD(ref wholeData, ref orderData, ref screenEvent, opeScrnVal) == true
                                    && commonGlobal.ErrAttnHDCheckSemaphoreDispFlg == false)
                                {
                                    // Indexプリント
                                    if (orderData.orderData.OutIndexSw == eOnOff.ON)
                                    {
                                        // When the order has index printing switched on,
                                        // makeIndexPrint is called before each item is started.
                                        makeIndexPrint(ref orderData, false, ref screenEvent, wholeData);
                                    }
                                    // EZLab mode passes true as the last argument, and the other
                                    // two paths pass false. FAD orders must also pass
                                    // IsDistributeOK before the item is started.
                                    if (ZENROTIX.Controller.Common.RunningMode.IsEZLabMode()) // [EZISM]
                                    {
                                        ProcCreateOutImage4EZLab(ref orderData, i, j, orderData.judgeTbl[i].item[j].printType, true, ref screenEvent, wholeData);
                                    }
                                    else if (!orderData.orderData.IsFAD)
                                    {
                                        ProcCreateOutImage(ref orderData, i, j, orderData.judgeTbl[i].item[j].printType, false, ref screenEvent, wholeData);
                                    }
                                    else
                                    {
                                        if (IsDistributeOK(ref orderData, ref wholeData))
                                        {
                                            ProcCreateOutImage(ref orderData, i, j, orderData.judgeTbl[i].item[j].printType, false, ref screenEvent, wholeData);
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }
        }



        /// <summary>
        /// FAD排出してよいかどうか判定
        /// 
        ///     入力した画像が完了している事
        ///     プリント枚数情報を取ってきている事
        ///     小売店の場合      ：分配したブック情報作成していること
        ///     オペレーション画面：プリント枚数集計未発行チェックが済んでいること
        /// </summary>
        /// <param name="orderData"></param>
        /// <returns></returns>
        public bool IsDistributeOK(ref tOrderData orderData, ref tWholeData wholeData)
        {
            bool isDistributeOK = false;

            //小売店の場合で、ブック情報作成していれば、あとはなにもする必要なし
            if (orderData.orderData.DispenserInfo.IsDistributeOK == true)
            {
                // Once a call has stored true in DispenserInfo.IsDistributeOK, later calls return
                // true at once without reading the database.
                return true;
            }
            //入力画像が終わる前になにかしてもしょうがないので排除
            if (eEndMark.COMPLETION != orderData.judgeTblEndMark ||
                    eEndMark.COMPLETION != orderData.acquireTblEndMark)
            {
                // Both the judge table and the acquire table must be complete. Otherwise false is
                // returned and nothing is stored.
                return false;
            }

            CONFIGXML systemConfig;
            // If any of the three lookups fails, an error is logged and false is returned without
            // changing the stored flag, so the whole check runs again on the next call.
            if (!m_ManageOrderData.selectConfigXmlToStruct(orderData.evtData.Order_ID, out systemConfig))
            {
                m_OrderLog.LogToMemory((int)ZENROTIX.COMMON.LOG.CTalmevexLogCommon.peLogType.ERR, string.Format("[{0}] [FAD]  selectConfigXmlToStruct 取得失敗 OrderID : {1}", orderData.dispData.Order_No_Disp,orderData.evtData.Order_ID));
                return false;
            }
            PrintCH_Settings printCHData = new PrintCH_Settings();
            if (!m_ManageOrderData.selectPrintCH_SettingsToStruct(orderData.evtData.Order_ID, ref printCHData))
            {
                m_OrderLog.LogToMemory((int)ZENROTIX.COMMON.LOG.CTalmevexLogCommon.peLogType.ERR, string.Format("[{0}] [FAD]  PrintCH_Settings 取得失敗 OrderID : {1}", orderData.dispData.Order_No_Disp, orderData.evtData.Order_ID));
                return false;
            }
            Order_Info orderInfo = new Order_Info();
            if (!m_ManageOrderData.selectOrder_InfoToStruct(orderData.evtData.Order_ID, out orderInfo))
            {
                m_OrderLog.LogToMemory((int)ZENROTIX.COMMON.LOG.CTalmevexLogCommon.peLogType.ERR, string.Format("[{0}] [FAD]  selectOrder_InfoToStruct 取得失敗 OrderID : {1}", orderData.dispData.Order_No_Disp, orderData.evtData.Order_ID));
                return false;
            }

            //プラカード印刷する場合
            if (printCHData.m_VPricingSheetPrintSetting.Count > 0 && printCHData.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw == 1)
            {
                //小売店が枚数を発行した場合はFADそのものは取り扱わないのでスルー
                if (systemConfig.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPricing_Sheet_Print.Count > 0 &&
                    systemConfig.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPricing_Sheet_Print[0].m_VIssueProcessing.Count > 0 &&
                    systemConfig.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPricing_Sheet_Print[0].m_VIssueProcessing[0] == 1)
                {
                    // With pricing sheet printing on, an IssueProcessing[0] of 1 in the
                    // configuration sets the flag, takes PriceSheetNum from m_FCounts and makes
                    // the order ready. Otherwise the order is ready only if IsGetPriceSheetNum was
                    // already set elsewhere; if not, the result stays false.
                    orderData.orderData.DispenserInfo.IsGetPriceSheetNum = true;
                    orderData.orderData.DispenserInfo.PriceSheetNum = systemConfig.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPricing_Sheet_Print[0].m_FCounts;
                    isDistributeOK = true;
                }
                //小売り店が発行しない場合は枚数の得てくるタイミングは操作か枚数BMPを作ったタイミングか選べるのでチェックする
                else if (orderData.orderData.DispenserInfo.IsGetPriceSheetNum == true)
                    isDistributeOK = true;
            }
            //プラカード印刷しなかった場合は関係なく判定結果を出す
            else
            {
                // When pricing sheet printing is off (no setting, or a switch other than 1), the
                // two end marks and the successful lookups alone make the result true.
                isDistributeOK = true;
            }

            // The result is stored whether it is true or false. A stored false does not hit the
            // early return, so the next call repeats the whole check.
            orderData.orderData.DispenserInfo.IsDistributeOK = isDistributeOK;
            return isDistributeOK;
        }
    }
}
