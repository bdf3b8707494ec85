/*
 * Builds and submits price-sheet output requests for orders that write images to media; both
 * methods are part of the partial WholeStateMachine. PriceSheetPluralMediaReq prices from the
 * MediaOutInfo files in a sort directory and also collects order numbers and film FIDs.
 * PriceSheetMediaCopyReq prices one media-copy entry from the global media-out price and config
 * settings. Both follow the same path: choose the printer and paper with GetOutputPrinterIndexNew,
 * push display data through disp_0x0010_WholeStateMachine, fill CommonSetting with
 * GetPriceCommonData, fill price fields, register an output image with AddPriceOutImageListItem,
 * build the print queue and submit through OutImageCreateReq_Whole. Each method updates
 * wholeData.PriceImageData[idx] in place. Four specific exception types are rethrown as new
 * instances, and any other failure is logged and returns false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using TalmevexException = ZENROTIX.Controller.Common.TalmevexException;

namespace ZENROTIX.Controller.ManageOrder
{
    //全体状態遷移
    public partial class WholeStateMachine
    {
        #region 価格シート複数媒体出力要求

        /// <summary>
        /// 価格シート複数媒体出力要求
        /// </summary>
        /// <param name="orderID"></param>
        /// <param name="subOrderID"></param>
        /// <param name="wholeData"></param>
        /// <returns></returns>
        public bool PriceSheetPluralMediaReq(string orderID, string subOrderID, List<Piece_Info> pieceInfoDatas, ref tWholeData wholeData, uint jobID, PrintCH_Settings printCHData,
            ALLPRNXML allPrinterInfo, List<global::OutImageCreate.Price.PriceSettingIf.PriceSettingIf.eInpMediaKind> mediaType, List<uint> mediaKind, tOrderData orderData, int idx, string mediaSortPath, ref List<object> screenEvent, uint paperLength)
        {
            try
            {
                // Trace entry at level 3; the failure paths below log at level 0.
                m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET] PriceSheetPluralMediaReq()  OrderID : {0}", orderID));

                List<string> PrtInfo = new List<string>();

                m_manageOrderData.selectPrintInfoAll(orderID, ref PrtInfo);

                CONFIGXML configxml;
                // The configuration is loaded for this order from stored order data and is used
                // only later, as the last argument of GetPriceCommonData.
                m_manageOrderData.selectConfigXmlToStruct(orderID, out configxml);

                for (int i = 0; i < PrtInfo.Count; ++i)
                {
                    byte[] PrtInfoMem = XmlAccess.XMLString2Mem(PrtInfo[i]);

                    Print_Info prtInfoStruct;
                    XmlAccess.XMLMem2Struct(PrtInfoMem, out prtInfoStruct);
                }

                List<uint> plularIndexPrintMedia;
                // Only entries printed as PLURAL_LABELINDEX call CallGetIndexPrintPriceFunc; any
                // other print type skips it.
                if (wholeData.PriceImageData[idx].PrintType == ePrintType.PLURAL_LABELINDEX)
                {
                    plularIndexPrintMedia = new List<uint>();
                    // mediaKind receives a new list through out here, but the parameter is passed
                    // by value, so the new list stays inside this method.
                    CallGetIndexPrintPriceFunc(ref plularIndexPrintMedia, printCHData, mediaType, pieceInfoDatas, out mediaKind, ref orderData);
                }

                int iPrinterID_p, iPaperID_p;
                string ipaddres_p;
                string clientid;
                int WorkFlowChannel;
                // Printer selection keys on the paper type of the first pricing-sheet print
                // setting, so m_VPricingSheetPrintSetting needs at least one element.
                // allPrinterInfo is an out argument, so the printer list passed in by the caller
                // is replaced by the one this call returns. The call also returns the two indexes,
                // the IP address, the client id and the workflow channel.
                GetOutputPrinterIndexNew(ref orderData, out allPrinterInfo, printCHData.m_VPricingSheetPrintSetting[0].m_FPaper_Type_No, out iPrinterID_p, out iPaperID_p, 
                        printCHData, out ipaddres_p, out clientid, out WorkFlowChannel,wholeData);
                m_OrderLog.LogToMemory(3, 
                    string.Format("[PRICESHEET][{0}]振り分け－価格シート : {1} : {2}", orderData.orderData.Order_No_Disp, jobID, ipaddres_p));

                // Both indexes come straight from the call above and are used without a range
                // check; an invalid pair throws and ends in the outer catch, which returns false.
                Paper_Info paperinfo = allPrinterInfo.m_VPrinters_Info[iPrinterID_p].m_VPaper_Info[iPaperID_p];


                // The chosen printer's IP address is stored on the price image entry before the
                // request is built, so it stays set even if a later step fails.
                wholeData.PriceImageData[idx].IPAddress = ipaddres_p;
                OutImageCreate.T_PRICESHEET4FLURALMEDIAOUT_INFO pricesheetinfo = new OutImageCreate.T_PRICESHEET4FLURALMEDIAOUT_INFO();
                pricesheetinfo.RequestInfo = new OutImageCreate.Price.PriceSheet.PriceSheetCmnDataDef.T_PriceSheetFluralMediaOutReq();

                // This inner try catches every exception type, including the four custom types the
                // outer catches would rethrow. Any failure while the request is being built is
                // therefore logged and returns false without submitting.
                try
                {
                    Printers_Info printinfo = new Printers_Info();
                    if (allPrinterInfo.m_VPrinters_Info.Count > 0)
                    {
                        // Looks up the full printer record whose first IP address equals the
                        // chosen one. If several match, the last match wins. If none match,
                        // printinfo stays a new, empty Printers_Info. Each printer must have at
                        // least one IP address, because element 0 is read without a check.
                        for (int i = 0; i < allPrinterInfo.m_VPrinters_Info.Count; i++)
                        {
                            if (allPrinterInfo.m_VPrinters_Info[i].m_VIPAddress[0] == ipaddres_p)
                            {
                                printinfo = allPrinterInfo.m_VPrinters_Info[i];
                            }
                        }
                    }
                    // The common part of the request is built for the sub-order, not for orderID.
                    // It supplies the image path and paper size that are copied onto the entry
                    // below.
                    pricesheetinfo.RequestInfo.CommonSetting = GetPriceCommonData(subOrderID, jobID, printCHData, WorkFlowChannel, paperinfo,
                         ref wholeData, printinfo, paperLength, configxml);

                    wholeData.PriceImageData[idx].OutImagePath = pricesheetinfo.RequestInfo.CommonSetting.CreatedImagePath;
                    // Item[0] is created if it is missing, so the paper width and height always
                    // have a slot to go into.
                    if (wholeData.PriceImageData[idx].Item.Count == 0)
                    {
                        wholeData.PriceImageData[idx].Item.Add(new tWholeDataPriceImage_Item());
                    }

                    wholeData.PriceImageData[idx].Item[0].PaperW = pricesheetinfo.RequestInfo.CommonSetting.PaperSizeW;
                    wholeData.PriceImageData[idx].Item[0].PaperH = pricesheetinfo.RequestInfo.CommonSetting.PaperSizeH;

                    tOrderData tmpOrderInfo;
                    // Display data is loaded for the entry's SubOrder_ID and kept apart from
                    // orderData.
                    OrderDataAcc.LoadOrderData(wholeData.PriceImageData[idx].SubOrder_ID, out tmpOrderInfo);

                    // A null dispData is replaced with an empty item so the display helpers below
                    // have an object to write into.
                    if (tmpOrderInfo.dispData == null)
                    {
                        tmpOrderInfo.dispData = new OpeScreenOrder_Item();
                    }

                    string machinename = string.Empty;
                    string papername = allPrinterInfo.m_VPrinters_Info[iPrinterID_p].m_VPaper_Info[iPaperID_p].m_FPaperName;
                    // The machine name stays empty when the printer has no custom machine type
                    // name.
                    if (allPrinterInfo.m_VPrinters_Info[iPrinterID_p].m_VCustom_MachineTypeName.Count > 0)
                    {
                        machinename = allPrinterInfo.m_VPrinters_Info[iPrinterID_p].m_VCustom_MachineTypeName[0];
                    }
                    // Printer and paper names go into the sub-order's display data, but the IP
                    // address goes into the caller's orderData, which is returned through ref.
                    MainControl.AddDispPrinterAndPaper(ref tmpOrderInfo, machinename, papername);
                    MainControl.AddDispIpAddress(ref orderData, ipaddres_p);
                    // Only tmpOrderInfo is passed here; the IP added to orderData is not part of
                    // this display update.
                    disp_0x0010_WholeStateMachine(tmpOrderInfo, ref screenEvent, true);
                    // The entry keeps its previous MachineName when the printer lists no custom
                    // type name. PaperName is checked only for a non-empty paper list, and the
                    // earlier iPaperID_p index is reused.
                    if (allPrinterInfo.m_VPrinters_Info.Count > 0)
                    {
                        if (allPrinterInfo.m_VPrinters_Info[iPrinterID_p].m_VCustom_MachineTypeName.Count > 0)
                        {
                            wholeData.PriceImageData[idx].MachineName = allPrinterInfo.m_VPrinters_Info[iPrinterID_p].m_VCustom_MachineTypeName[0];
                        }
                        if (allPrinterInfo.m_VPrinters_Info[iPrinterID_p].m_VPaper_Info.Count > 0)
                        {
                            wholeData.PriceImageData[idx].PaperName = allPrinterInfo.m_VPrinters_Info[iPrinterID_p].m_VPaper_Info[iPaperID_p].m_FPaperName;
                        }
                    }

                    // 注文番号セットしれっとばれないよーに
                    pricesheetinfo.RequestInfo.OrderFidInfo.Add(new OutImageCreate.Price.PriceSheet.PriceSheetCmnDataDef.T_OrderFid());

                    // When the entry groups several orders, each order j gets its own
                    // OrderFidInfo[j]. Slot 0 already exists, and each j greater than 0 appends
                    // exactly one more, so the indexes stay aligned. Example: three orderIDs give
                    // slots 0, 1 and 2, with order numbers in the same order.
                    if (wholeData.PriceImageData[idx].orderIDs.Count > 0)
                    {
                        for (int j = 0; j < wholeData.PriceImageData[idx].orderIDs.Count; j++)
                        {
                            tOrderData orderdata;
                            OrderDataAcc.LoadOrderData(wholeData.PriceImageData[idx].orderIDs[j], out orderdata);

                            if(j == 0)
                            {
                                pricesheetinfo.RequestInfo.OrderFidInfo[0].OrderNo = orderdata.orderData.Order_No_Disp;
                            }
                            else
                            {
                                pricesheetinfo.RequestInfo.OrderFidInfo.Add(new OutImageCreate.Price.PriceSheet.PriceSheetCmnDataDef.T_OrderFid());
                                pricesheetinfo.RequestInfo.OrderFidInfo[j].OrderNo = orderdata.orderData.Order_No_Disp;
                            }


                            List<Piece_Info> pieceInfos;
                            // Piece data for order j is read from stored data; the pieceInfoDatas
                            // parameter is not used on this branch.
                            m_manageOrderData.selectPiece_InfosToStruct(wholeData.PriceImageData[idx].orderIDs[j], out pieceInfos, false);

                            // Only pieces whose first input media type has film attributes, and
                            // whose first scanning record's film code is analysed as Film, add an
                            // FID. Element 0 of both lists is read without a check.
                            for (int i = 0; i < pieceInfos.Count; i++)
                            {
                                // フィルムのみの時のFID
                                if (pieceInfos[i].m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count != 0 &&
                                    CheckFilmCode.FilmCodeAnalysis(pieceInfos[i].m_VScanning_Info[0].m_FFilm_Code) == FilmeType.Film)
                                {

                                    uint iPiece_PieceOrderNo_Upper_p = 0;
                                    uint iPiece_PieceOrderNo_Lower_p = 0;

                                    // GetFIDCode fills the upper and lower parts through ref; both
                                    // start at 0.
                                    GetFIDCode(pieceInfos[i], ref iPiece_PieceOrderNo_Upper_p, ref iPiece_PieceOrderNo_Lower_p);

                                    pricesheetinfo.RequestInfo.OrderFidInfo[j].fid.Add(new OutImageCreate.Price.PriceSheet.PriceSheetCmnDataDef.T_FidData());
                                    // fidCount is the index of the element just appended. Example:
                                    // after the third Add, the count is 3 and fidCount is 2.
                                    int fidCount = pricesheetinfo.RequestInfo.OrderFidInfo[j].fid.Count - 1;

                                    pricesheetinfo.RequestInfo.OrderFidInfo[j].fid[fidCount].Upper = iPiece_PieceOrderNo_Upper_p;
                                    pricesheetinfo.RequestInfo.OrderFidInfo[j].fid[fidCount].Lower = iPiece_PieceOrderNo_Lower_p;
                                 }
                            }
                        }
                    }
                    else
                    {
                        // 注文番号セットしれっとばれないよーに
                        pricesheetinfo.RequestInfo.OrderFidInfo[0].OrderNo = orderData.orderData.Order_No_Disp;
                        // FID情報
                        for (int i = 0; i < pieceInfoDatas.Count; i++)
                        {
                            // フィルムのみの時のFID
                            if (pieceInfoDatas[i].m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count != 0 &&
                                CheckFilmCode.FilmCodeAnalysis(pieceInfoDatas[i].m_VScanning_Info[0].m_FFilm_Code) == FilmeType.Film)
                            {

                                uint iPiece_PieceOrderNo_Upper_p = 0;
                                uint iPiece_PieceOrderNo_Lower_p = 0;

                                GetFIDCode(pieceInfoDatas[i], ref iPiece_PieceOrderNo_Upper_p, ref iPiece_PieceOrderNo_Lower_p);

                                pricesheetinfo.RequestInfo.OrderFidInfo[0].fid.Add(new OutImageCreate.Price.PriceSheet.PriceSheetCmnDataDef.T_FidData());
                                int fidCount = pricesheetinfo.RequestInfo.OrderFidInfo[0].fid.Count - 1;
                                pricesheetinfo.RequestInfo.OrderFidInfo[0].fid[fidCount].Upper = iPiece_PieceOrderNo_Upper_p;
                                pricesheetinfo.RequestInfo.OrderFidInfo[0].fid[fidCount].Lower = iPiece_PieceOrderNo_Lower_p;
                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    // The message is labelled MakeImageReqStruct, not with this method's name.
                    m_OrderLog.LogToMemory(0, string.Format("[PRICESHEET]MakeImageReqStruct() Exception {1} : OrderID={0}", orderID, ex.Message));
                    CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                    return false;
                }

                // GetFiles lists only the top-level files of mediaSortPath. A missing directory
                // throws here, outside the inner try, so the outer catch logs it and returns
                // false.
                DirectoryInfo di = new DirectoryInfo(mediaSortPath);
                FileInfo[] fiAry = di.GetFiles();

                // Failures from here on are logged only. Execution then continues to submission
                // with whatever MediaOutputInfo has been filled so far.
                try
                {
                    for (int i = 0; i < fiAry.Length; i++)
                    {
                        MediaOutInfo MediaCopySetting;
                        // Each file is parsed as MediaOutInfo XML, and only its first price-info
                        // element is read.
                        XmlAccess.XMLFile2Struct(fiAry[i].FullName, out MediaCopySetting);

                        // Files with no price info add nothing to MediaOutputInfo.
                        if (MediaCopySetting.m_VMediaOutOrderPriceInfo.Count > 0)
                        {
                            pricesheetinfo.RequestInfo.MediaOutputInfo.Add(new OutImageCreate.Price.PriceSheet.PriceSheetCmnDataDef.T_MediaOutputInfo());
                            pricesheetinfo.RequestInfo.MediaOutputInfo[0].MediaName = string.Empty;
                            pricesheetinfo.RequestInfo.MediaOutputInfo[0].ServiceStr = string.Empty;
                            // i3 is the last index of this file's price-info list and picks the
                            // MediaOutputInfo slot to write. With one price-info element, i3 is 0.
                            int i3 = MediaCopySetting.m_VMediaOutOrderPriceInfo.Count - 1;
                            pricesheetinfo.RequestInfo.MediaOutputInfo[i3].ImgCnt = MediaCopySetting.m_VMediaOutOrderPriceInfo[0].m_FTotalImageNum;
                            pricesheetinfo.RequestInfo.MediaOutputInfo[i3].MediaCnt = MediaCopySetting.m_VMediaOutOrderPriceInfo[0].m_FOutDiskNum;
                            pricesheetinfo.RequestInfo.MediaOutputInfo[i3].MediaName = MediaCopySetting.m_VMediaOutOrderPriceInfo[0].m_FMedia;
                            pricesheetinfo.RequestInfo.MediaOutputInfo[i3].ServiceStr = MediaCopySetting.m_VMediaOutOrderPriceInfo[0].m_FName;

                            // Prices come from every price image entry with the same Order_ID as
                            // orderData. If several match, each writes the same slot and the last
                            // one decides.
                            for (int j = 0; j < wholeData.PriceImageData.Count; j++)
                            {
                                if (wholeData.PriceImageData[j].Order_ID == orderData.orderData.Order_ID)
                                {
                                    // Zenrotix, Partner, Remake and VirtuallyZenrotix read Price1.
                                    // KISS and every other setting, including values added to the
                                    // enum later, read Price2.
                                    switch (wholeData.PriceImageData[j].PriceSetting)
                                    {
                                        case ePriceSetting.ePriceSetting_Zenrotix:
                                        case ePriceSetting.ePriceSetting_Partner:
                                        case ePriceSetting.ePriceSetting_Remake:
                                        case ePriceSetting.ePriceSetting_VirtuallyZenrotix:
                                            pricesheetinfo.RequestInfo.MediaOutputInfo[i3].MediaPrice = MediaCopySetting.m_VMediaOutOrderPriceInfo[0].m_VMediaPrice[0].m_FPrice1;
                                            pricesheetinfo.RequestInfo.MediaOutputInfo[i3].ImgPrice = MediaCopySetting.m_VMediaOutOrderPriceInfo[0].m_VImagePrice[0].m_FPrice1;
                                            break;
                                        case ePriceSetting.ePriceSetting_KISS:
                                        default:
                                            pricesheetinfo.RequestInfo.MediaOutputInfo[i3].MediaPrice = MediaCopySetting.m_VMediaOutOrderPriceInfo[0].m_VMediaPrice[0].m_FPrice2;
                                            pricesheetinfo.RequestInfo.MediaOutputInfo[i3].ImgPrice = MediaCopySetting.m_VMediaOutOrderPriceInfo[0].m_VImagePrice[0].m_FPrice2;
                                            break;
                                    }

                                    // Missing video and PC price lists get one zero-valued
                                    // element, so the [0] reads passed to GetBasePrice below have
                                    // an element to read.
                                    if (MediaCopySetting.m_VMediaOutOrderPriceInfo[0].m_VVideoPrice.Count == 0)
                                    {
                                        MediaCopySetting.m_VMediaOutOrderPriceInfo[0].m_VVideoPrice.Add(new VideoPrice());
                                        MediaCopySetting.m_VMediaOutOrderPriceInfo[0].m_VVideoPrice[0].m_FPrice1 = new uint();
                                        MediaCopySetting.m_VMediaOutOrderPriceInfo[0].m_VVideoPrice[0].m_FPrice2 = new uint();
                                    }

                                    if (MediaCopySetting.m_VMediaOutOrderPriceInfo[0].m_VPcPrice.Count == 0)
                                    {
                                        MediaCopySetting.m_VMediaOutOrderPriceInfo[0].m_VPcPrice.Add(new PcPrice());
                                        MediaCopySetting.m_VMediaOutOrderPriceInfo[0].m_VPcPrice[0].m_FPrice1 = new uint();
                                        MediaCopySetting.m_VMediaOutOrderPriceInfo[0].m_VPcPrice[0].m_FPrice2 = new uint();
                                    }

                                    // 規格外写真指示代金を含まない基本代金
                                    pricesheetinfo.RequestInfo.MediaOutputInfo[i3].StdPrice =
                                        GetBasePrice(
                                        wholeData.PriceImageData[j].PriceSetting,
                                        MediaCopySetting.m_VMediaOutOrderPriceInfo[0].m_VBasePrice[0].m_FPrice1,
                                        MediaCopySetting.m_VMediaOutOrderPriceInfo[0].m_VBasePrice[0].m_FPrice2,
                                        MediaCopySetting.m_VMediaOutOrderPriceInfo[0].m_VVideoPrice[0].m_FPrice1,
                                        MediaCopySetting.m_VMediaOutOrderPriceInfo[0].m_VVideoPrice[0].m_FPrice2,
                                        MediaCopySetting.m_VMediaOutOrderPriceInfo[0].m_VPcPrice[0].m_FPrice1,
                                        MediaCopySetting.m_VMediaOutOrderPriceInfo[0].m_VPcPrice[0].m_FPrice2);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The exception type is logged with the message; the method does not return
                    // here.
                    m_OrderLog.LogToMemory(0, string.Format("[PRICESHEET]PriceSheetPluralMediaReq_1() Exception {0} : {1}", ex.Message, ex.GetType()));
                    CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                }

                // The returned list index becomes the request's Job_ID below.
                int outImageListIdx = AddPriceOutImageListItem(ref wholeData, jobID, 0, iPrinterID_p, iPaperID_p, pricesheetinfo.RequestInfo.CommonSetting);
                for (int i = 0; i < wholeData.PriceImageData.Count; i++)
                {
                    // Order_ID takes the SubOrder_ID of the matching entries, and the last match
                    // wins. If no entry matches, Order_ID and Job_ID keep their initial values.
                    if (wholeData.PriceImageData[i].Order_ID == orderData.orderData.Order_ID)
                    {
                        pricesheetinfo.Order_ID = wholeData.PriceImageData[i].SubOrder_ID;
                        pricesheetinfo.Job_ID = (uint)wholeData.PriceImageData[i].JobID;
                     
                        // The final Job_ID is the output image list index returned above,
                        // replacing the entry's JobID assigned just before.
                        pricesheetinfo.Job_ID = (uint)outImageListIdx;
                    }
                }


                //印刷キュー生成
                List<string> diskNameArray;
                List<bool> rawOriginalCritical;
                // The print queue lists are built from wholeData only after every update above has
                // been made to it.
                MainControl.MakePrintOutImageList(wholeData, out diskNameArray, out rawOriginalCritical);
                OutImageCreate.E_RET_ERR retCode;
                // The method's result is the submission result. retCode is not read, and false is
                // passed as the third argument.
                return OutImageCreateReq_Whole(pricesheetinfo, out retCode, false, diskNameArray, rawOriginalCritical, ref wholeData, ref orderData, ref screenEvent);

            }
            catch (TalmevexException.talmevexIndexPrintLengthException ex)
            {
                // The message and stack are logged here, and then a new exception with no message
                // is thrown.
                m_OrderLog.LogToMemory(0, "[PRICESHEET]" + ex.Message + " : " + ex.GetType()); 
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                throw new TalmevexException.talmevexIndexPrintLengthException();
            }
            catch (TalmevexException.talmevexOrderDispenserDistributionException ex)
            {
                // Each of these three types is rethrown as a new instance carrying only the
                // message, so the caller sees this method as the throw site.
                throw new TalmevexException.talmevexOrderDispenserDistributionException(ex.Message);
            }
            catch (TalmevexException.talmevexOrderStateMachineException ex2)
            {
                throw new TalmevexException.talmevexOrderStateMachineException(ex2.Message);
            }
            catch (TalmevexException.talmevexOrderNotExistsDistributionDispenserException ex3)
            {
                throw new TalmevexException.talmevexOrderNotExistsDistributionDispenserException(ex3.Message);
            }
            catch (Exception ex)
            {
                // Any other failure, including one from the directory listing, the print queue
                // build or the submission, is logged and returns false.
                m_OrderLog.LogToMemory(0, string.Format("[PRICESHEET]PriceSheetPluralMediaReq() Exception {1} : OrderID={0}", orderID, ex.Message));
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                return false;
            }
        }

        #endregion

        #region 価格シート媒体出力要求		
        /// <summary>
        /// 価格シート媒体出力要求
        /// </summary>
        /// <param name="orderID"></param>
        /// <param name="subOrderID"></param>
        /// <param name="wholeData"></param>
        /// <returns></returns>
        public bool PriceSheetMediaCopyReq(string orderID, ref tWholeData wholeData, uint jobID, PrintCH_Settings printCHData,
            ALLPRNXML allPrinterInfo, int idx, ref List<object> screenEvent, uint paperLength)
        {
            try
            {
                // Unlike the plural-media method, this one uses only orderID; there is no
                // sub-order parameter.
                m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET] PriceSheetMediaCopyReq()  OrderID : {0}", orderID));
                List<string> PrtInfo = new List<string>();

                m_manageOrderData.selectPrintInfoAll(orderID, ref PrtInfo);

                // Prices, service types and configuration come from the shared global settings,
                // not from per-order files.
                MediaOutPrice pmediaOutPriceSettingXml = CCommonMediaOutPriceXml.MediaOutPriceXml;
                MediaOutConfig mediaOutConfigSettingXml = CCommonMediaOutConfigXml.MediaOutConfigXml;

                CONFIGXML configxml;
                configxml = CCommonConfigXml.configXml;

                for (int i = 0; i < PrtInfo.Count; ++i)
                {
                    byte[] PrtInfoMem = XmlAccess.XMLString2Mem(PrtInfo[i]);

                    Print_Info prtInfoStruct;
                    XmlAccess.XMLMem2Struct(PrtInfoMem, out prtInfoStruct);
                }
                // 媒体出力のデータのみ
                printCHData = wholeData.PriceImageData[idx].MediaCopyImg.PrintChStruct;

                tOrderData orderDataOne;
                // orderDataOne is loaded here and is later passed by ref to the submission, in
                // place of a caller-supplied order.
                OrderDataAcc.LoadOrderData(orderID, out orderDataOne);

                // 総合評価出力の振り分けと同じ
                EZSMDistributePriceSheet(ref printCHData);

                int iPrinterID_p, iPaperID_p;
                string ipaddres_p;
                string clientid;
                int WorkFlowChannel;
                // Same selection as in the plural-media method. m_VPricingSheetPrintSetting[0]
                // must exist, and the caller's allPrinterInfo is replaced.
                GetOutputPrinterIndexNew(ref orderDataOne, out allPrinterInfo, printCHData.m_VPricingSheetPrintSetting[0].m_FPaper_Type_No, out iPrinterID_p, out iPaperID_p,
                        printCHData, out ipaddres_p, out clientid, out WorkFlowChannel,wholeData);

                m_OrderLog.LogToMemory(3, 
                    string.Format("[{0}]振り分け－価格シート : {1} : {2}", orderDataOne.orderData.Order_No_Disp, jobID, ipaddres_p));

                // The indexes are used unchecked; a bad pair lands in the outer catch and returns
                // false.
                Paper_Info paperinfo = allPrinterInfo.m_VPrinters_Info[iPrinterID_p].m_VPaper_Info[iPaperID_p];

                wholeData.PriceImageData[idx].IPAddress = ipaddres_p;

                if (orderDataOne.dispData == null)
                {
                    orderDataOne.dispData = new OpeScreenOrder_Item();
                }

                string machinename = string.Empty;
                string papername = allPrinterInfo.m_VPrinters_Info[iPrinterID_p].m_VPaper_Info[iPaperID_p].m_FPaperName;
                if (allPrinterInfo.m_VPrinters_Info[iPrinterID_p].m_VCustom_MachineTypeName.Count > 0)
                {
                    machinename = allPrinterInfo.m_VPrinters_Info[iPrinterID_p].m_VCustom_MachineTypeName[0];
                }
                MainControl.AddDispPrinterAndPaper(ref orderDataOne, machinename, papername);
                // Here the printer, paper and IP address all go into the same orderDataOne before
                // it is displayed.
                MainControl.AddDispIpAddress(ref orderDataOne, ipaddres_p);

                disp_0x0010_WholeStateMachine(orderDataOne, ref screenEvent, true);


                // As in the plural-media method, MachineName is updated only when a custom type
                // name exists.
                if (allPrinterInfo.m_VPrinters_Info.Count > 0)
                {
                    if (allPrinterInfo.m_VPrinters_Info[iPrinterID_p].m_VCustom_MachineTypeName.Count > 0)
                    {
                        wholeData.PriceImageData[idx].MachineName = allPrinterInfo.m_VPrinters_Info[iPrinterID_p].m_VCustom_MachineTypeName[0];
                    }
                    if (allPrinterInfo.m_VPrinters_Info[iPrinterID_p].m_VPaper_Info.Count > 0)
                    {
                        wholeData.PriceImageData[idx].PaperName = allPrinterInfo.m_VPrinters_Info[iPrinterID_p].m_VPaper_Info[iPaperID_p].m_FPaperName;
                    }
                }
                OutImageCreate.T_PRICESHEET4MEDIACOPY_INFO pricesheetmediacopyinfo = new OutImageCreate.T_PRICESHEET4MEDIACOPY_INFO();
                pricesheetmediacopyinfo.RequestInfo = new OutImageCreate.Price.PriceSheet.PriceSheetCmnDataDef.T_PriceSheetMediaCopyReq();
                Printers_Info printinfo = new Printers_Info();
                if (allPrinterInfo.m_VPrinters_Info.Count > 0)
                {
                    // The last printer whose first IP address matches is used; if none match, an
                    // empty Printers_Info is passed on.
                    for (int i = 0; i < allPrinterInfo.m_VPrinters_Info.Count; i++)
                    {
                        if (allPrinterInfo.m_VPrinters_Info[i].m_VIPAddress[0] == ipaddres_p)
                        {
                            printinfo = allPrinterInfo.m_VPrinters_Info[i];
                        }
                    }
                }

                // This call is outside the inner try. Its custom exceptions therefore reach the
                // outer catches and are rethrown, instead of being turned into false.
                pricesheetmediacopyinfo.RequestInfo.CommonSetting = GetPriceCommonData(orderID, jobID, printCHData, WorkFlowChannel, paperinfo,
                    ref wholeData, printinfo, paperLength, configxml);

                try
                {
                    // Both prices stay 0 when no price entry matches the service name.
                    uint mediaPrice = 0;
                    uint stdPrice = 0;

                    string mediaName = string.Empty;

                    for (int i = 0; i < pmediaOutPriceSettingXml.m_VMediaOutPriceInfo.Count; i++)
                    {
                        // Price entries are matched by service name; if several match, the last
                        // one sets the prices.
                        if (pmediaOutPriceSettingXml.m_VMediaOutPriceInfo[i].m_FName == wholeData.PriceImageData[idx].MediaCopyImg.ServName)
                        {
                            // ゼロ初期化
                            if (pmediaOutPriceSettingXml.m_VMediaOutPriceInfo[i].m_VBasePrice.Count == 0)
                            {
                                pmediaOutPriceSettingXml.m_VMediaOutPriceInfo[i].m_VBasePrice.Add(new BasePrice());
                                pmediaOutPriceSettingXml.m_VMediaOutPriceInfo[i].m_VBasePrice[0].m_FPrice1 = new uint();
                                pmediaOutPriceSettingXml.m_VMediaOutPriceInfo[i].m_VBasePrice[0].m_FPrice2 = new uint();
                            }
                            if (pmediaOutPriceSettingXml.m_VMediaOutPriceInfo[i].m_VMediaPrice.Count == 0)
                            {
                                pmediaOutPriceSettingXml.m_VMediaOutPriceInfo[i].m_VMediaPrice.Add(new MediaPrice());
                                pmediaOutPriceSettingXml.m_VMediaOutPriceInfo[i].m_VMediaPrice[0].m_FPrice1 = new uint();
                                pmediaOutPriceSettingXml.m_VMediaOutPriceInfo[i].m_VMediaPrice[0].m_FPrice2 = new uint();
                            }
                            if (pmediaOutPriceSettingXml.m_VMediaOutPriceInfo[i].m_VImagePrice.Count == 0)
                            {
                                pmediaOutPriceSettingXml.m_VMediaOutPriceInfo[i].m_VImagePrice.Add(new ImagePrice());
                                pmediaOutPriceSettingXml.m_VMediaOutPriceInfo[i].m_VImagePrice[0].m_FPrice1 = new uint();
                                pmediaOutPriceSettingXml.m_VMediaOutPriceInfo[i].m_VImagePrice[0].m_FPrice2 = new uint();
                            }
                            uint priceSystem = wholeData.PriceImageData[idx].MediaCopyImg.PriceSystem;

                            // PriceSystem 0 reads Price1, and any other value reads Price2.
                            // Example: PriceSystem 1 takes m_FPrice2 and sets the second setting.
                            // The PriceSetting written here is what GetBasePrice reads just below.
                            if (priceSystem == 0)
                            {
                                mediaPrice = pmediaOutPriceSettingXml.m_VMediaOutPriceInfo[i].m_VMediaPrice[0].m_FPrice1;
                                wholeData.PriceImageData[idx].PriceSetting = ePriceSetting.ePriceSetting_Zenrotix;// 自社扱い
                            }
                            else
                            {
                                mediaPrice = pmediaOutPriceSettingXml.m_VMediaOutPriceInfo[i].m_VMediaPrice[0].m_FPrice2;
                                wholeData.PriceImageData[idx].PriceSetting = ePriceSetting.ePriceSetting_KISS;// KISS
                            }

                            // 規格外写真指示代金を含まない基本代金
                            // ゼロ初期化
                            if (pmediaOutPriceSettingXml.m_VMediaOutPriceInfo[i].m_VVideoPrice.Count == 0)
                            {
                                pmediaOutPriceSettingXml.m_VMediaOutPriceInfo[i].m_VVideoPrice.Add(new VideoPrice());
                                pmediaOutPriceSettingXml.m_VMediaOutPriceInfo[i].m_VVideoPrice[0].m_FPrice1 = new uint();
                                pmediaOutPriceSettingXml.m_VMediaOutPriceInfo[i].m_VVideoPrice[0].m_FPrice2 = new uint();
                            }
                            if (pmediaOutPriceSettingXml.m_VMediaOutPriceInfo[i].m_VPcPrice.Count == 0)
                            {
                                pmediaOutPriceSettingXml.m_VMediaOutPriceInfo[i].m_VPcPrice.Add(new PcPrice());
                                pmediaOutPriceSettingXml.m_VMediaOutPriceInfo[i].m_VPcPrice[0].m_FPrice1 = new uint();
                                pmediaOutPriceSettingXml.m_VMediaOutPriceInfo[i].m_VPcPrice[0].m_FPrice2 = new uint();
                            }

                            // The price setting was just set from PriceSystem, so the base price
                            // follows the same Price1 or Price2 choice as mediaPrice.
                            stdPrice =
                                GetBasePrice(
                                wholeData.PriceImageData[idx].PriceSetting,
                                pmediaOutPriceSettingXml.m_VMediaOutPriceInfo[i].m_VBasePrice[0].m_FPrice1,
                                pmediaOutPriceSettingXml.m_VMediaOutPriceInfo[i].m_VBasePrice[0].m_FPrice2,
                                pmediaOutPriceSettingXml.m_VMediaOutPriceInfo[i].m_VVideoPrice[0].m_FPrice1,
                                pmediaOutPriceSettingXml.m_VMediaOutPriceInfo[i].m_VVideoPrice[0].m_FPrice2,
                                pmediaOutPriceSettingXml.m_VMediaOutPriceInfo[i].m_VPcPrice[0].m_FPrice1,
                                pmediaOutPriceSettingXml.m_VMediaOutPriceInfo[i].m_VPcPrice[0].m_FPrice2);

                            m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET] ServName = {0}",
                                pmediaOutPriceSettingXml.m_VMediaOutPriceInfo[i].m_FName));
                        }
                    }
                    // The media name is the type of the last configured service with the same
                    // name; it stays empty when none matches.
                    for (int i = 0; i < mediaOutConfigSettingXml.m_VMediaOutService.Count; i++)
                    {
                        if (mediaOutConfigSettingXml.m_VMediaOutService[i].m_FName == wholeData.PriceImageData[idx].MediaCopyImg.ServName)
                        {
                            mediaName = mediaOutConfigSettingXml.m_VMediaOutService[i].m_FType;
                        }
                    }

                    // MediaName and ServiceStr are cleared first and then overwritten below, with
                    // the media name and the service name.
                    pricesheetmediacopyinfo.RequestInfo.MediaCopyInfo.MediaName = string.Empty;
                    pricesheetmediacopyinfo.RequestInfo.MediaCopyInfo.ServiceStr = string.Empty;
                    // The medium count comes from the entry's media-copy data, not from a price
                    // file.
                    pricesheetmediacopyinfo.RequestInfo.MediaCopyInfo.MediaCnt = wholeData.PriceImageData[idx].MediaCopyImg.MediaNum;
                    pricesheetmediacopyinfo.RequestInfo.MediaCopyInfo.ServiceStr = wholeData.PriceImageData[idx].MediaCopyImg.ServName;
                    pricesheetmediacopyinfo.RequestInfo.MediaCopyInfo.MediaPrice = mediaPrice;
                    pricesheetmediacopyinfo.RequestInfo.MediaCopyInfo.StdPrice = stdPrice;
                    pricesheetmediacopyinfo.RequestInfo.MediaCopyInfo.MediaName = mediaName;

                    // The output path and paper size are copied onto the entry as in the
                    // plural-media method, and Item[0] is created if it is missing.
                    wholeData.PriceImageData[idx].OutImagePath = pricesheetmediacopyinfo.RequestInfo.CommonSetting.CreatedImagePath;
                    if (wholeData.PriceImageData[idx].Item.Count == 0)
                    {
                        wholeData.PriceImageData[idx].Item.Add(new tWholeDataPriceImage_Item());
                    }

                    wholeData.PriceImageData[idx].Item[0].PaperW = pricesheetmediacopyinfo.RequestInfo.CommonSetting.PaperSizeW;
                    wholeData.PriceImageData[idx].Item[0].PaperH = pricesheetmediacopyinfo.RequestInfo.CommonSetting.PaperSizeH;

                    // The returned list index becomes the request's Job_ID below.
                    int outImageListIdx = AddPriceOutImageListItem(ref wholeData, jobID, 0, iPrinterID_p, iPaperID_p, pricesheetmediacopyinfo.RequestInfo.CommonSetting);
                    for (int i = 0; i < wholeData.PriceImageData.Count; i++)
                    {
                        // Matching on orderID means Order_ID ends up equal to orderID itself. With
                        // no match, both fields keep their initial values.
                        if (wholeData.PriceImageData[i].Order_ID == orderID)
                        {
                            pricesheetmediacopyinfo.Order_ID = wholeData.PriceImageData[i].Order_ID;
                            pricesheetmediacopyinfo.Job_ID = (uint)wholeData.PriceImageData[i].JobID;

                            // The final Job_ID is the output image list index, replacing the
                            // entry's JobID assigned just before.
                            pricesheetmediacopyinfo.Job_ID = (uint)outImageListIdx;

                        }
                    }

                }
                catch (Exception ex)
                {
                    // The message is labelled SetMediaPrice. Returning false here skips the print
                    // queue and the submission.
                    m_OrderLog.LogToMemory(0, string.Format("[PRICESHEET]SetMediaPrice() Exception {1} : OrderID={0}", orderID, ex.Message));
                    CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                    return false;
                }



                //印刷キュー生成
                List<string> diskNameArray;
                List<bool> rawOriginalCritical;
                // The print queue is built from wholeData after the new output image item has been
                // registered.
                MainControl.MakePrintOutImageList(wholeData, out diskNameArray, out rawOriginalCritical);
                OutImageCreate.E_RET_ERR retCode;
                // Returns the submission result; orderDataOne is the order passed by ref to the
                // submission.
                return OutImageCreateReq_Whole(pricesheetmediacopyinfo, out retCode, false, diskNameArray, rawOriginalCritical, ref wholeData, ref orderDataOne, ref screenEvent);

            }
            catch (TalmevexException.talmevexOrderDispenserDistributionException ex)
            {
                // Each of these three types is rethrown as a new instance carrying only the
                // message.
                throw new TalmevexException.talmevexOrderDispenserDistributionException(ex.Message);
            }
            catch (TalmevexException.talmevexOrderStateMachineException ex2)
            {
                throw new TalmevexException.talmevexOrderStateMachineException(ex2.Message);
            }
            catch (TalmevexException.talmevexOrderNotExistsDistributionDispenserException ex3)
            {
                throw new TalmevexException.talmevexOrderNotExistsDistributionDispenserException(ex3.Message);
            }
            catch (TalmevexException.talmevexIndexPrintLengthException ex3)
            {
                // The index print length error is logged with its stack and then thrown again as a
                // new instance with no message.
                m_OrderLog.LogToMemory(0, "[PRICESHEET]" + ex3.Message + " : " + ex3.GetType()); 
                CCommonLog.putLogStackTrace(m_OrderLog, ex3.StackTrace);
                throw new TalmevexException.talmevexIndexPrintLengthException();
            }
            catch (Exception ex)
            {
                // Any other failure that escapes the inner try, such as one from printer selection
                // or GetPriceCommonData, is logged and returns false.
                m_OrderLog.LogToMemory(0, string.Format("[PRICESHEET]PriceSheetMediaCopyReq() Exception {1} :OrderID={0}", orderID, ex.Message));
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                return false;
            }
        }
        #endregion

    }
}
