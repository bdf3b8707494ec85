/*
 * Builds a media output image request for one print piece of an order and decides when an order's
 * media output is finished. OutPrintMediaImage loads the all-printer XML and the order's print
 * channel settings, then calls GetPrintImagePaperInfo to choose the output printer and its paper
 * entry. For normal prints it may recompute the paper length, then fills an
 * M_CREATE_PRINTIMAGE_INFO and submits it through OutImageCreateReq_Order. GetPrintImagePaperInfo
 * falls back on GetIPAdrsAndPrnInfoNoManageOrder, which finds the group's master printer, when no
 * printer's custom machine type name matches the paper type. CheckMediaState sets the order's
 * media end mark and calls mediaOutImageCompletion once the media output images are done.
 */
namespace ZENROTIX.Controller.ManageOrder
{
    using System;
    using System.Collections.Generic;
    using ZENROTIX.COMMON.LOG;
    using ZENROTIX.Controller.Common;
    using ZENROTIX.Controller.Common.XMLACC;
    using ZENROTIX.OutImageCreate;

    /// <summary>
    /// class about OrderStateMachine
    /// </summary>
    public partial class OrderStateMachine
    {
        #region 画像作成用情報取得共通メソッド
        /// <summary>
        /// OutPrintMediaImage
        /// </summary>
        /// <param name="Order_ID">Order_ID</param>
        /// <param name="Job_ID">Job_ID</param>
        /// <param name="Media_No">Media_No</param>
        /// <param name="printInfo">printInfo</param>
        /// <param name="orderData">orderData</param>
        /// <param name="Piece_ID">Piece_ID</param>
        /// <param name="printKind">printKind</param>
        /// <param name="PrintRept">PrintRept</param>
        /// <param name="wholeData">wholeData</param>
        /// <param name="printType">printType</param>
        private void OutPrintMediaImage(string Order_ID, uint Job_ID, int Media_No, ref Print_Info printInfo, tOrderData orderData, uint Piece_ID, uint printKind, int PrintRept, tWholeData wholeData, eOrderDataJudge_PrintType printType)
        {
            // Any exception here ends the method after logging, so no image request is sent for
            // this piece.
            try
            {
                // The request struct starts at its default value, and each field it needs is
                // filled in below before submission.
                ZENROTIX.OutImageCreate.M_CREATE_PRINTIMAGE_INFO m_CREATE_PRINTIMAGE_INFO = default(ZENROTIX.OutImageCreate.M_CREATE_PRINTIMAGE_INFO);
                ZENROTIX.OutImageCreate.E_RET_ERR e_RET_ERR;
                CONFIGXML configStruct = default(CONFIGXML);
                Piece_Info pieceInfo = new Piece_Info();

                ALLPRNXML apcmXmlStruct;
                // The all-printer XML file is read again on every call; the method does not keep a
                // cached copy.
                XmlAccess.XMLFile2Struct(CRegAcc.getAllPrinterInfoPath(), out apcmXmlStruct);
                PrintCH_Settings printCHSetting = new PrintCH_Settings();
                // The channel settings are looked up by the order ID in the event data, not by the
                // Order_ID parameter.
                m_ManageOrderData.selectPrintCH_SettingsToStruct(orderData.evtData.Order_ID, ref printCHSetting);

                Paper_Info paperInfo = new Paper_Info();
                Printers_Info printerInfo = new Printers_Info();
                // If GetPrintImagePaperInfo finds no printer or no matching paper, or it fails,
                // paperInfo and printerInfo remain the empty instances created just above.
                GetPrintImagePaperInfo(printInfo, apcmXmlStruct, printCHSetting, ref paperInfo, ref printerInfo);

                // メディア画像作成時は画像データに基づいて用紙用紙印刷長を計算しPrint_Info.m_FPaper_Size_Hの値を変更する
                if (printType == eOrderDataJudge_PrintType.NORMAL_PRINT)
                {
                    // Zero here means "no new length", so the check after the fit leaves
                    // m_FPaper_Size_H unchanged.
                    uint paperSizeH = 0;
                    eAcquireItemMedia media = eAcquireItemMedia.NO_SERVER;
                    int cnt;
                    // Only the first acquire entry with this Piece_ID is used; if none matches,
                    // media stays NO_SERVER and no fit is attempted.
                    for (cnt = 0; cnt < orderData.acquireTbl.Count; cnt++)
                    {
                        if (orderData.acquireTbl[cnt].Piece_ID == Piece_ID)
                        {
                            media = orderData.acquireTbl[cnt].media;
                            break;
                        }
                    }
                    if (media == eAcquireItemMedia.NOT_VARIETY)
                    {
                        // The fit runs only for NOT_VARIETY media, and outSize is used only when
                        // the call returns true.
                        if (VarietyFit.ExecVarietyFitIF(printInfo, paperInfo, out VarietyFit.CSize outSize, 0))
                        {
                            // With this option set, the length-limit step may change both
                            // printInfo and outSize before the height is taken.
                            if (commonGlobal.IsOption_PaperLengthLimit12)
                            {
                                VarietyFit.VarietyFitIF_LengthLimit12(ref printInfo, paperInfo, ref outSize);
                            }
                            paperSizeH = (uint)outSize.cy;
                        }
                    }
                    // Example: if the fit returned false, paperSizeH is still 0 and the printInfo
                    // height from the order is kept.
                    if (paperSizeH != 0)
                    {
                        printInfo.m_FPaper_Size_H = paperSizeH;
                    }
                }

                // The config XML is loaded once per order and cached in the first slot of
                // m_ConfigXmlData3401; later calls reuse that entry.
                if (orderData.m_ConfigXmlData3401.Count == 0)
                {
                    CONFIGXML configData;
                    m_ManageOrderData.selectConfigXmlToStruct(orderData.orderData.Order_ID, out configData);
                    orderData.m_ConfigXmlData3401.Add(configData);
                }

                // Index 0 exists at this point, because the block above adds an entry whenever the
                // list is empty.
                configStruct = orderData.m_ConfigXmlData3401[0];

                string logType = string.Empty;
                // Fills pieceInfo from the stored data for this order and piece; logType is not
                // used afterwards.
                m_ManageOrderData.selectPiece_InfoToStruct(Order_ID, Piece_ID, out logType, ref pieceInfo);

                m_CREATE_PRINTIMAGE_INFO.Order_ID = Order_ID;
                m_CREATE_PRINTIMAGE_INFO.Job_ID = Job_ID;

                // A nonzero height supplied by the order means both stored dimensions are taken as
                // they are; the width is copied without its own check.
                if (orderData.orderData.PrnImageInfo.PrnSize_H != 0)
                {
                    m_CREATE_PRINTIMAGE_INFO.PrnSize_H = orderData.orderData.PrnImageInfo.PrnSize_H;
                    m_CREATE_PRINTIMAGE_INFO.PrnSize_W = orderData.orderData.PrnImageInfo.PrnSize_W;
                }
                else
                {
                    // Otherwise the pixel size is derived from the paper: the paper type, then its
                    // resolution, then the margins, then the final width and height.
                    Frame_Info frameStruct = ZENROTIX.OutImageCreate.Collect.GetFrameInfo(printInfo);
                    //プリント用紙情報からMedia用サイズ取得
                    uint paperTypeMedia = Collect.GetNormalPrintPaperType(frameStruct.m_VGui_Info[0].m_Vprintsize[0], printCHSetting);
                    Collect.EOutImageType outImageType = Collect.EOutImageType.Media;
                    uint getRcpGroupNo = 0;
                    // Resolves the real paper data for the Media image type; of its outputs, only
                    // the resolution is used below.
                    Collect.SetRealPaperInfo(paperTypeMedia, printInfo, printCHSetting, printerInfo, paperInfo, outImageType, out Paper_Info outPaperInfo, out uint dummy0, out getRcpGroupNo);
                    // Only the first resolution entry of the resolved paper is used.
                    int _paperTypeMediaResolusion = outPaperInfo.m_VSetResolusion[0];
                    Allocation_Info allocationInfo = ZENROTIX.OutImageCreate.Collect.GetAllocationInfo
                        (printInfo.m_FPaper_Size_H,
                        paperInfo
                        );
                    // The margins are passed in the order top, left, bottom, right, and all four
                    // image counts are zero.
                    var newImgMargin = new int[] { allocationInfo.m_FTop, allocationInfo.m_FLeft, allocationInfo.m_FBottom, allocationInfo.m_FRight };
                    var newImgCount = new[] { 0, 0, 0, 0 };

                    // The second width is the first virtual paper width when one exists, otherwise
                    // the physical paper width; the size uses the possibly recomputed paper
                    // height.
                    var prnSize = ZENROTIX.OutImageCreate.Collect.GetPrintPixelSizeIf((int)printInfo.m_FPaper_Size_W, (int)(printInfo.m_VVirtual_Paper_Size_W.Count == 0 ? printInfo.m_FPaper_Size_W : printInfo.m_VVirtual_Paper_Size_W[0]), (int)printInfo.m_FPaper_Size_H, _paperTypeMediaResolusion, newImgMargin, newImgCount);
                    m_CREATE_PRINTIMAGE_INFO.PrnSize_W = prnSize.Width;
                    m_CREATE_PRINTIMAGE_INFO.PrnSize_H = prnSize.Height;
                }
                m_CREATE_PRINTIMAGE_INFO.Quality = orderData.orderData.MediaOutimageQuality;
                // Each per-piece field is a one-element array, so a request carries exactly one
                // piece.
                m_CREATE_PRINTIMAGE_INFO.objPrintInfo = new object[1];
                m_CREATE_PRINTIMAGE_INFO.Media_No = new int[1];
                m_CREATE_PRINTIMAGE_INFO.PieceInfo = new Piece_Info[1];
                m_CREATE_PRINTIMAGE_INFO.PrintRept = new int[1];
                ((object[])m_CREATE_PRINTIMAGE_INFO.objPrintInfo)[0] = printInfo;
                m_CREATE_PRINTIMAGE_INFO.Media_No[0] = Media_No;
                m_CREATE_PRINTIMAGE_INFO.ConfigStruct = configStruct;
                m_CREATE_PRINTIMAGE_INFO.PieceInfo[0] = pieceInfo;
                m_CREATE_PRINTIMAGE_INFO.IsPictureCD = orderData.orderData.IsPictureCD;
                m_CREATE_PRINTIMAGE_INFO.PictureCDVolume = orderData.orderData.PictureCDVolume;
                m_CREATE_PRINTIMAGE_INFO.PrintKind = printKind;
                m_CREATE_PRINTIMAGE_INFO.PrintRept[0] = PrintRept;
                m_CREATE_PRINTIMAGE_INFO.Order_No_Disp = orderData.orderData.Order_No_Disp;

                m_CREATE_PRINTIMAGE_INFO.PaperInfo = paperInfo;
                m_CREATE_PRINTIMAGE_INFO.printCH = printCHSetting;
                m_CREATE_PRINTIMAGE_INFO.printerInfo = printerInfo;

                m_CREATE_PRINTIMAGE_INFO.OutImageForm = orderData.orderData.OutImageForm;
                // The temporary input image is created from the Print_Info read back out of the
                // request's first slot.
                CreateInpTmpImage_OutImageCreate_Print(orderData, (Print_Info)((object[])m_CREATE_PRINTIMAGE_INFO.objPrintInfo)[0]);

                // Both branches build the same lists; they differ only in the third argument to
                // OutImageCreateReq_Order, which is true for normal priority and false for any
                // other priority.
                if (orderData.dispData.priority == eOpeScreenOrderPriority.PRIORITY_NORMAL)
                {
                    MainControl.MakeMediaOutImageList(wholeData, out List<string> orderMediaInfoList, out List<bool> outFlagList);
                    OutImageCreateReq_Order(m_CREATE_PRINTIMAGE_INFO, out e_RET_ERR, true, orderMediaInfoList, outFlagList, false);
                }
                else
                {
                    MainControl.MakeMediaOutImageList(wholeData, out List<string> orderMediaInfoList, out List<bool> outFlagList);
                    OutImageCreateReq_Order(m_CREATE_PRINTIMAGE_INFO, out e_RET_ERR, false, orderMediaInfoList, outFlagList, false);
                }
            }
            catch (Exception ex)
            {
                // The log lines record the method name, then the message and exception type, then
                // the stack trace.
                m_OrderLog.LogToMemory(0, "[PRINT IMAGE MEDIA]  Exception : OutPrintMediaImage()");
                m_OrderLog.LogToMemory(0, ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
            }
        }
        /// <summary>
        /// GetPrintImagePaperInfo
        /// </summary>
        /// <param name="printInfo">printInfo</param>
        /// <param name="apcmXmlStruct">apcmXmlStruct</param>
        /// <param name="printCHSetting">printCHSetting</param>
        /// <param name="paperInfo">paperInfo</param>
        /// <param name="printerInfo">printerInfo</param>
        private void GetPrintImagePaperInfo(Print_Info printInfo, ALLPRNXML apcmXmlStruct, PrintCH_Settings printCHSetting, ref Paper_Info paperInfo, ref Printers_Info printerInfo)
        {
            // On an exception, paperInfo and printerInfo keep whatever was assigned to them before
            // the failure.
            try
            {
                // paperTypeNo stays 0 when the frame has no GUI entry or no print size.
                uint paperTypeNo = 0;
                Frame_Info frameInfo = ZENROTIX.OutImageCreate.Collect.GetFrameInfo(printInfo);

                if (frameInfo.m_VGui_Info.Count > 0)
                {
                    if (frameInfo.m_VGui_Info[0].m_Vprintsize.Count > 0)
                    {
                        // Print size 0 takes the C size paper type, 1 the P size, and any other
                        // value the H size.
                        if (frameInfo.m_VGui_Info[0].m_Vprintsize[0] == 0)
                        {
                            paperTypeNo = printCHSetting.m_FPrint_Setting.m_FPrint_C_Size.m_FPaper_Type_No;
                        }
                        else if (frameInfo.m_VGui_Info[0].m_Vprintsize[0] == 1)
                        {
                            paperTypeNo = printCHSetting.m_FPrint_Setting.m_FPrint_P_Size.m_FPaper_Type_No;
                        }
                        else
                        {
                            paperTypeNo = printCHSetting.m_FPrint_Setting.m_FPrint_H_Size.m_FPaper_Type_No;
                        }
                    }
                }
                string myName = string.Empty;
                string paperName = string.Empty;
                // The first paper type with this number that has at least one paper name supplies
                // paperName and, if present, myName; a matching type without names is skipped.
                for (var i = 0; i < printCHSetting.m_FPaper_Setting.m_VPaper_Type.Count; i++)
                {
                    if (printCHSetting.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No == paperTypeNo)
                    {
                        if (printCHSetting.m_FPaper_Setting.m_VPaper_Type[i].m_VPaperName.Count > 0)
                        {
                            paperName = printCHSetting.m_FPaper_Setting.m_VPaper_Type[i].m_VPaperName[0];
                            if (printCHSetting.m_FPaper_Setting.m_VPaper_Type[i].m_VCustom_MachineTypeName.Count > 0)
                            {
                                myName = printCHSetting.m_FPaper_Setting.m_VPaper_Type[i].m_VCustom_MachineTypeName[0];
                            }
                            break;
                        }
                    }
                }

                //printCHSettingから出力プリンタの割り出し
                bool masterFlag = true;
                string ipAddress = string.Empty;
                foreach (var prn in apcmXmlStruct.m_VPrinters_Info)
                {
                    var masterPrnCustomMachineName = prn.m_VCustom_MachineTypeName.Count > 0
                                                            ? prn.m_VCustom_MachineTypeName[0]
                                                            : string.Empty;
                    if (prn.m_VCustom_MachineTypeName.Count > 0 && masterPrnCustomMachineName == myName)
                    {
                        masterFlag = false;
                        // The matched printer's first IP is taken, or an empty string if it has
                        // none.
                        ipAddress = prn.m_VIPAddress.Count > 0
                                    ? prn.m_VIPAddress[0]
                                    : string.Empty;
                        break;
                    }
                }

                //カレントプリンタが見つからない場合
                if (masterFlag)
                {
                    // If no group master is found either, the method returns with paperInfo and
                    // printerInfo unchanged.
                    if (!GetIPAdrsAndPrnInfoNoManageOrder(printCHSetting, apcmXmlStruct, out ipAddress, out int ct))
                    {
                        m_OrderLog.LogToMemory(0, "[PRINT IMAGE]  Exception : GetIPAdrsAndPrnInfoNoManageOrder() == false");
                        return;
                    }
                }

                //ライター情報を探す
                bool paperSearch = false;
                {
                    string EZmachineGroup = string.Empty;
                    // In EZLab mode only a printer whose m_FIF_Kind is 4 has its paper list
                    // searched; in the other mode any printer with the IP is searched.
                    if (RunningMode.IsEZLabMode())
                    {
                        for (int i = 0; i < apcmXmlStruct.m_VPrinters_Info.Count; i++)
                        {
                            if (apcmXmlStruct.m_VPrinters_Info[i].m_VIPAddress.Count > 0)
                            {
                                if (apcmXmlStruct.m_VPrinters_Info[i].m_VIPAddress[0] == ipAddress)
                                {
                                    // printerInfo is set on every IP match, so a later printer
                                    // with the same IP replaces it until a paper is found.
                                    printerInfo = apcmXmlStruct.m_VPrinters_Info[i];
                                    // The group of the last IP-matched printer is recorded for the
                                    // fallback search below.
                                    EZmachineGroup = apcmXmlStruct.m_VPrinters_Info[i].m_VGroupName[0];
                                    if (apcmXmlStruct.m_VPrinters_Info[i].m_FIF_Kind == 4)
                                    {
                                        for (int x = 0; x < apcmXmlStruct.m_VPrinters_Info[i].m_VPaper_Info.Count; x++)
                                        {
                                            if (apcmXmlStruct.m_VPrinters_Info[i].m_VPaper_Info[x].m_FPaperName == paperName)
                                            {
                                                paperInfo = apcmXmlStruct.m_VPrinters_Info[i].m_VPaper_Info[x];
                                                paperSearch = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                                if (paperSearch)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < apcmXmlStruct.m_VPrinters_Info.Count; i++)
                        {
                            if (apcmXmlStruct.m_VPrinters_Info[i].m_VIPAddress.Count > 0)
                            {
                                if (apcmXmlStruct.m_VPrinters_Info[i].m_VIPAddress[0] == ipAddress)
                                {
                                    printerInfo = apcmXmlStruct.m_VPrinters_Info[i];
                                    EZmachineGroup = apcmXmlStruct.m_VPrinters_Info[i].m_VGroupName[0];
                                    for (int x = 0; x < apcmXmlStruct.m_VPrinters_Info[i].m_VPaper_Info.Count; x++)
                                    {
                                        if (apcmXmlStruct.m_VPrinters_Info[i].m_VPaper_Info[x].m_FPaperName == paperName)
                                        {
                                            paperInfo = apcmXmlStruct.m_VPrinters_Info[i].m_VPaper_Info[x];
                                            paperSearch = true;
                                            break;
                                        }
                                    }
                                }
                                if (paperSearch)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    // If the IP-matched printer lacks the paper, the first printer in the same
                    // group that has a paper with this name supplies both printerInfo and
                    // paperInfo.
                    if (!paperSearch)
                    {
                        for (int i = 0; i < apcmXmlStruct.m_VPrinters_Info.Count; i++)
                        {
                            if (apcmXmlStruct.m_VPrinters_Info[i].m_VGroupName[0] == EZmachineGroup)
                            {
                                for (int x = 0; x < apcmXmlStruct.m_VPrinters_Info[i].m_VPaper_Info.Count; x++)
                                {
                                    if (apcmXmlStruct.m_VPrinters_Info[i].m_VPaper_Info[x].m_FPaperName == paperName)
                                    {
                                        printerInfo = apcmXmlStruct.m_VPrinters_Info[i];
                                        paperInfo = apcmXmlStruct.m_VPrinters_Info[i].m_VPaper_Info[x];
                                        paperSearch = true;
                                        break;
                                    }
                                }
                            }
                            if (paperSearch)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_OrderLog.LogToMemory(0, "[PRINT IMAGE]  Exception : GetPrintImagePaperInfo()");
                m_OrderLog.LogToMemory(0, ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
            }
        }
        /// <summary>
        /// プリンタIPアドレス(マスター)取得メソッド
        /// </summary>
        public bool GetIPAdrsAndPrnInfoNoManageOrder(PrintCH_Settings printChStruct, ALLPRNXML apcmXmlStruct, out string ipAddress, out int printInfoNo)
        {
            // A null ipAddress marks "not found", and the return value is derived from it at the
            // end.
            ipAddress = null;
            printInfoNo = 0;
            try
            {
                // When the channel has no group name, no printer is examined and the method
                // returns false.
                if (printChStruct.m_FPaper_Setting.m_VGroup_Name.Count > 0)
                {
                    for (int i = 0; i < apcmXmlStruct.m_VPrinters_Info.Count; i++)
                    {
                        if (apcmXmlStruct.m_VPrinters_Info[i].m_VGroupName.Count > 0)
                        {
                            // Only the first group name of the channel and of each printer is
                            // compared.
                            if (printChStruct.m_FPaper_Setting.m_VGroup_Name[0] == apcmXmlStruct.m_VPrinters_Info[i].m_VGroupName[0])
                            {
                                // The first master printer in the matching group wins, and the
                                // loop stops.
                                if (apcmXmlStruct.m_VPrinters_Info[i].m_VIsMasterPrinter[0] == 1) //IsMasterPrinter
                                {
                                    ipAddress = apcmXmlStruct.m_VPrinters_Info[i].m_VIPAddress[0];
                                    printInfoNo = i;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // A printer with no group name supplies its IP and index, but the loop
                            // continues, so a later group master or another ungrouped printer
                            // replaces it.
                            ipAddress = apcmXmlStruct.m_VPrinters_Info[i].m_VIPAddress[0];
                            printInfoNo = i;

                            m_OrderLog.LogToMemory(1, "************* GetIPAdrsAndPrnInfoNoManageOrder() apcmXmlStruct.m_VPrinters_Info[i].m_VGroupName.Count == 0 *************");
                        }
                    }
                }

                if (ipAddress == null)
                {
                    m_OrderLog.LogToMemory(1, "************* GetIPAdrsAndPrnInfoNoManageOrder() ipAddress = null *************");
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                m_OrderLog.LogToMemory(0, "Exception : GetIPAdrsAndPrnInfoNoManageOrder()");
                m_OrderLog.LogToMemory(0, ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                return false;
            }
        }
        #endregion
        #region MediaState関連
        /// <summary>
        /// メディア終了処理呼び出し判定
        /// </summary>
        /// <param name="orderData">対象order情報</param>
        /// <param name="screenEvent">イベント格納バッファ</param>
        /// <param name="orderState">呼び出し元order排出ステート</param>
        private void CheckMediaState(ref tOrderData orderData, ref List<object> screenEvent, eOrderState orderState)
        {
            // Only FAD orders go through this check; for any other order it returns at once.
            if (!orderData.orderData.IsFAD)
            {
                return;
            }
            // メディア済み判定
            bool MediaCompletion = false;
            // An order whose display status is STATUS_MEDIAED counts as media-completed.
            if (orderData.dispData.status_Disp == eOpeScreenOrderStatus.STATUS_MEDIAED &&
                orderData.dispData.status_Disp == eOpeScreenOrderStatus.STATUS_MEDIAED)
            {
                MediaCompletion = true;
                // The end mark is set to COMPLETION even when the output images are not yet
                // finished.
                orderData.mediaTblEndMark = eEndMark.COMPLETION;
            }
            // ND & FULL
            else if (orderData.orderData.DispenserInfo.IsOutputDispenserFull &&
                    orderData.orderData.DispenserInfo.bIsMediaComplete)
            {
                MediaCompletion = true;
                orderData.mediaTblEndMark = eEndMark.COMPLETION;
            }

            // Completion handling runs only when the media output images have also ended;
            // orderState is used only in the log line.
            if (MediaCompletion && checkMediaOutImageEnd(orderData))
            {
                // ステイトジャーナル
                m_OrderLog.LogToMemory(3, string.Format("★[MEDIA_OUT_IMAGE][{0}]  ***** ステイト変更 state : {1} *****", orderData.dispData.Order_No_Disp, orderState.ToString()));
                mediaOutImageCompletion(ref orderData, ref screenEvent);
            }
        }
        #endregion
    }
}
