/*
 * Gathers the data for a pricing sheet and works out the prices and print counts that go on it.
 * The data comes from the operator configuration, the print-channel settings, stored order records
 * and the price-setting interface `priceSettingIf`. `GetPriceCommonData` fills the shared sheet
 * header, paths and settings. The `Call...Func` methods append per-piece or per-print prices to
 * caller-owned lists, so each list lines up with the piece or print it was built from. Index print
 * counts come from `GetIndexPrintNumInOrder`, which cuts the order's pieces into runs and hands
 * each run to `GetIndexPrintNum` for frame counting and sheet arithmetic. Most failures are logged
 * to `m_OrderLog` and turned into a false, zero or partly filled return value instead of an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Net.Sockets;
using System.Diagnostics;
using System.ServiceProcess;
using System.Drawing;
using System.Windows.Forms;
using Npgsql;
using ZENROTIX.Controller.Common;

using ZENROTIX.COMMON;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.DB.manageOrder;
using ZENROTIX.Controller.Common.XMLACC;

using ZENROTIX.OutImageCreate;
using OutImageCreate.Price.PriceSettingIf;
using ZENROTIX.OutImageCreate.Price.PriceSheet;

namespace ZENROTIX.Controller.ManageOrder
{
    public partial class WholeStateMachine
    {

        #region 関数

        /// <summary>
        /// 価格表で使用する共通データを取得
        /// </summary>
        public PriceSheetCmnDataDef.T_PriceSheetCommon
            GetPriceCommonData(string orderID, uint jobID,
                                PrintCH_Settings printCHData, int paperW,
                                Paper_Info paperInfo, ref tWholeData wholeData,
                                Printers_Info printerInfo, uint paperLength, CONFIGXML configData)
        {
            // The standard price setting from this shared price XML is copied into the result
            // further down.
            PRICEXML priceXml  = CCommonPriceXml.priceXml;
            // Built before the try block, so a caller still gets this object back, partly filled,
            // if any later step throws.
            PriceSheetCmnDataDef.T_PriceSheetCommon priceData = new PriceSheetCmnDataDef.T_PriceSheetCommon();
            try
            {
                // The order ID is logged first so that any error entry below can be matched to the
                // call that produced it.
                m_OrderLog.LogToMemory(CTalmevexLogCommon2.FATALLEVEL_INFORMATION, String.Format("[PRICESHEET]  Call GetPriceCommonData()  OrderID : {0}", orderID));
                
                // Only the first pricing-sheet entry is used. If the list is empty, the header
                // strings, fit flag and background colour keep the defaults of a new
                // `T_PriceSheetCommon`.
                if(configData.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPricing_Sheet_Print.Count > 0)
                {
                    if (configData.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPricing_Sheet_Print[0].m_VCaption.Count > 0)
                    {
                        // Each header field takes the first element of its list, or an empty
                        // string when that list has no elements.
                        priceData.Head.TitleString = configData.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPricing_Sheet_Print[0].m_VCaption[0];
                    }
                    else
                    {
                        priceData.Head.TitleString = String.Empty;
                    }
                    
                    if (configData.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPricing_Sheet_Print[0].m_VCaption.Count > 0)
                    {
                        priceData.Head.FreeSpaceStringLine1 = configData.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPricing_Sheet_Print[0].m_VCaption[0];
                    }
                    else
                    {
                        priceData.Head.TitleString = String.Empty;
                    }
                    // This assignment runs after the caption-based assignment above, so whatever
                    // m_VFreePrintNum1 gives is the final value of FreeSpaceStringLine1.
                    if (configData.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPricing_Sheet_Print[0].m_VFreePrintNum1.Count > 0)
                    {
                        priceData.Head.FreeSpaceStringLine1 = configData.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPricing_Sheet_Print[0].m_VFreePrintNum1[0];
                    }
                    else
                    {
                        priceData.Head.FreeSpaceStringLine1 = String.Empty;
                    }
                    if(configData.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPricing_Sheet_Print[0].m_VFreePrintNum2.Count > 0)
                    {
                        priceData.Head.FreeSpaceStringLine2 = configData.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPricing_Sheet_Print[0].m_VFreePrintNum2[0];
                    }
                    else
                    {
                        priceData.Head.FreeSpaceStringLine2 = String.Empty;
                    }
                    if (configData.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPricing_Sheet_Print[0].m_VFreePrintNum3.Count > 0)
                    {
                        priceData.Head.FreeSpaceStringLine3 = configData.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPricing_Sheet_Print[0].m_VFreePrintNum3[0];
                    }
                    else
                    {
                        priceData.Head.FreeSpaceStringLine3 = String.Empty;
                    }
                   
                    // The background colour is copied one channel at a time from the configured
                    // colour.
                    priceData.ImgFit = configData.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPricing_Sheet_Print[0].m_FFitting;
                    priceData.BackColorR = configData.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPricing_Sheet_Print[0].m_FPU_Print_Background_Color.m_FRed;
                    priceData.BackColorG = configData.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPricing_Sheet_Print[0].m_FPU_Print_Background_Color.m_FGreen;
                    priceData.BackColorB = configData.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPricing_Sheet_Print[0].m_FPU_Print_Background_Color.m_FBlue;
                }

                // Read outside the pricing-sheet block, so the calendar display style is set even
                // when no pricing-sheet entry exists.
                priceData.CalStyle = configData.m_FSystem_Settings.m_FCal_Dsp_Style;
                
                priceData.PapInfo   = paperInfo;
                // Assumes printCHData has at least one pricing-sheet print setting; an empty list
                // throws here and the catch returns the header-only data.
                priceData.FormatNo  = printCHData.m_VPricingSheetPrintSetting[0].m_FPricingSheet;
                priceData.PaperSizeW = (uint)paperW;
                priceData.PaperSizeH = paperLength;
                //---------------------------------------------------------------
                // 特殊設定
                //---------------------------------------------------------------
                // 出力先
                string path = CCommonCtrlConfig.contConfig.PathReference.TempPath + @"\" + orderID + @"\PriceSheet_"
                              + jobID.ToString() + @"_Outimage";
                // The output folder is created before any file name is chosen, and nothing in the
                // path depends on the file type. For example, temp path C:\T, order A1 and job 5
                // give the folder C:\T\A1\PriceSheet_5_Outimage and, by default, the file 5_0.bmp
                // inside it.
                Directory.CreateDirectory(path);
                //[TALMEVEX4520]TALMEVEX_ImageMagick_PP対応
                if (RemotePJP.IsRemotePJPMode() && RemotePJP.BmpToJpeg)
                {
                    // Remote mode with bitmap-to-JPEG conversion switched on changes only the
                    // extension, giving 5_0.jpg for job 5.
                    priceData.CreatedImagePath = Path.GetFullPath(path) + @"\" + jobID.ToString() + "_0" + ".jpg";
                }
                else
                {
                    priceData.CreatedImagePath = Path.GetFullPath(path) + @"\" + jobID.ToString() + "_0" + ".bmp";
                }

                // EZLab対応（出力先を指定）
                if (RunningMode.IsEZLabMode())
                {
                    // In EZLab mode the job-based name is replaced by a fixed PRICE file name. The
                    // .jpg set here stays when no EZLab output type is configured.
                    priceData.CreatedImagePath = Path.GetFullPath(path) + @"\PRICE.jpg";
                    // 画像ファイル形式によってパスを変更
                    if (configData.m_VEZLab_Settings.Count > 0 &&
                        configData.m_VEZLab_Settings[0].m_FEZLab_Output_Setting.m_VsOutputImgType.Count > 0)
                    {
                        // Only the exact strings "JPEG" and "Bitmap" are matched. Any other value,
                        // including a different letter case, falls to the default and gets a .jpg
                        // name.
                        switch (configData.m_VEZLab_Settings[0].m_FEZLab_Output_Setting.m_VsOutputImgType[0])
                        {
                            case "JPEG":
                                priceData.CreatedImagePath = Path.GetFullPath(path) + Path.DirectorySeparatorChar + "PRICE.jpg";
                                break;
                            case "Bitmap":
                                priceData.CreatedImagePath = Path.GetFullPath(path) + Path.DirectorySeparatorChar + "PRICE.bmp";
                                break;
                            default:
                                priceData.CreatedImagePath = Path.GetFullPath(path) + Path.DirectorySeparatorChar + "PRICE.jpg";
                                break;
                        }
                    }
                }
                // EZLab対応（出力先を指定）終
                
                priceData.PriceSetting = priceXml.m_FStandardPriceSetting;
                // The caller's printer info is stored as given; it is not read here.
                priceData.PrinterInfo  = printerInfo; 

                Order_Info orderInfo;                
                // The stored order record is read only to pick the printer profile.
                m_manageOrderData.selectOrder_InfoToStruct(orderID, out orderInfo);
                // A profile saved with the order takes priority. Otherwise the common
                // printer-profile XML is used.
                if(orderInfo.m_VPRINTERPROFILEINFOXML.Count > 0)
                {
                    priceData.PrinterProfile = orderInfo.m_VPRINTERPROFILEINFOXML[0];
                }
                else
                {
                    priceData.PrinterProfile = CCommonPRINTERPROFILEINFOxml.printerProfileXml;
                }
                
                // printCHData is written to XML bytes and read back into a new struct, so
                // pchSetting holds a value rebuilt from serialization rather than the caller's
                // variable itself.
                byte[] tempCHData = null;                
                XmlAccess.XMLStruct2Mem(printCHData, out tempCHData);
                
                PrintCH_Settings chData;
                XmlAccess.XMLMem2Struct(tempCHData, out chData);
                priceData.pchSetting = chData;
                tempCHData = null;
            }
            catch (Exception ex)
            {
                // The error is logged with the order ID and stack trace, and then execution
                // continues to the return with whatever was filled before the throw.
                m_OrderLog.LogToMemory(CTalmevexLogCommon2.FATALLEVEL_ERROR,
                String.Format("[PRICESHEET]GetPriceCommonData() Exception {1} : OrderID={0}", orderID, ex.Message));
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
            }                        
            // Returned in every case; callers cannot tell from the result alone whether an
            // exception happened.
            return priceData;
        }

        /// <summary>
        /// 挿入媒体のチャージ額取得
        /// </summary>
        public bool CallGetInpMediaExChargeFunc(ref List<uint> inpMediaPrice, List<PriceSettingIf.eInpMediaKind> mediaType, List<uint> mediaKind, List<Piece_Info> pieceInfoDatas)
        {
            // Appends one charge per piece to inpMediaPrice, so mediaKind and mediaType must have
            // at least as many entries as pieceInfoDatas. There is no try block, so a short list
            // or a failing price lookup throws to the caller, and any charges already appended
            // stay in the list.
            for (int ii = 0; ii < pieceInfoDatas.Count; ii++)
            {
                inpMediaPrice.Add(priceSettingIf.GetInpMediaExCharge(mediaKind[ii], mediaType[ii]));
            }
            m_OrderLog.LogToMemory(CTalmevexLogCommon2.FATALLEVEL_INFORMATION, "[PRICESHEET] Call GetInpMediaExCharge");
            // True is returned whenever the loop finishes, including when pieceInfoDatas is empty
            // and nothing is added.
            return true;
        }

        /// <summary>
        /// プリント価格取得処理
        /// </summary>
        public bool CallGetPrintPriceFunc(ref PrintSizeInfo printSizeInfo, Print_Info printInfoData, PrintCH_Settings printCHData, out List<PriceSettingIf.ePrintKind> printKind, out List<int> kind, ref tWholeData wholeData, int idx)
        {
            // getprintsize, kind and printKind record the size code and kind chosen. PrintSizeC,
            // PrintSizeP and PrintSizeH each hold an index into price (always 0 here), and that
            // index decides which group of printSizeInfo receives the price.
            List<int> getprintsize = new List<int>();
            printKind = new List<PriceSettingIf.ePrintKind>();
            kind = new List<int>();
            List<int> PrintSizeC = new List<int>();
            List<int> PrintSizeP = new List<int>();
            List<int> PrintSizeH = new List<int>();
            try
            {
                // A default frame is used when the print has no created image. In that case the
                // template check below indexes an empty list and the catch returns false.
                Frame_Info frameData = new Frame_Info();
                if (printInfoData.m_VCreated_Image.Count > 0)
                {
                    if (printInfoData.m_VCreated_Image[0].m_VCreated_Image.Count > 0)
                    {
                        // A nested created image takes priority, and its first frame supplies the
                        // size. Otherwise the outer image's own first frame is used.
                        frameData = printInfoData.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0];
                    }
                    else
                    {
                        frameData = printInfoData.m_VCreated_Image[0].m_VFrame_Info[0];
                    }
                }
                List<UInt32> price = new List<UInt32>(); 

                // Template info decides the print kind when it is present. Without it, the print's
                // own m_FPrint_Kind decides.
                if (printInfoData.m_VCreated_Image[0].m_VTemplete_Info.Count > 0)
                {
                    if (printInfoData.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind.Count > 0)
                    {
                        // SINGLE is tested on its own, not as part of the else-if chain below. A
                        // single template therefore gets its kind from the frame's print size.
                        if (printInfoData.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind[0] == (uint)PrintKind.SINGLE)
                        {
                            GetPrintSize(frameData, ref printKind, ref kind);
                        }
                        if (printInfoData.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind[0] == (uint)PrintKind.TEMPLATE)
                        {
                            printKind.Add(PriceSettingIf.ePrintKind.TEMPLATE);
                            kind.Add(2);
                        }
                        else if (printInfoData.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind[0] == (uint)PrintKind.INDEX)
                        {
                            printKind.Add(PriceSettingIf.ePrintKind.INDEX_A);
                            kind.Add(1);
                        }
                        else if (printInfoData.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind[0] == (uint)PrintKind.APS)
                        {
                            // APS prints return success at once, with no kind, price or size
                            // added.
                            return true;
                        }

                    }
                    else
                    {
                        // Print-template kind with an empty template-kind list adds a kind but no
                        // price, so the price.Count check below logs and nothing is added to
                        // printSizeInfo.
                        if (printInfoData.m_FPrint_Kind == (uint)PrintKind.TEMPLATE)
                        {
                            printKind.Add(PriceSettingIf.ePrintKind.PRINT_TEMPLATE);
                            kind.Add(3);
                        }
                    }
                }
                else
                {
                    if (printInfoData.m_FPrint_Kind == (uint)PrintKind.TEMPLATE)
                    {
                        printKind.Add(PriceSettingIf.ePrintKind.PRINT_TEMPLATE);
                        kind.Add(3);
                        getprintsize.Add(0);                       
                        PrintSizeC.Add(0);
                        // This is the only price lookup outside the SINGLE block. It prices
                        // PRINT_TEMPLATE under the channel number, and PrintSizeC points at it, so
                        // it is stored in the C group.
                        price.Add(priceSettingIf.GetPrintPrice((uint)printCHData.m_FPrintChNo, printKind[0]));
                    }
                    else if (printInfoData.m_FPrint_Kind == (uint)PrintKind.SINGLE
                             && frameData.m_VGui_Info[0].m_Vprintsize.Count > 0)
                    {
                        // SINGLE prints without template info get their kind from the frame only
                        // when a print size is present.
                        GetPrintSize(frameData, ref printKind, ref kind);
                    }
                }

                // Every single print is priced here using printKind[0]. If no kind was added
                // above, for example because the size is not C, H or N, indexing printKind throws
                // and the method returns false.
                if (printInfoData.m_FPrint_Kind == (uint)PrintKind.SINGLE)
                {
                    #region Print
                    // TYPE_C is recorded with size code 1 in the P group, TYPE_H with code 2 in
                    // the H group, and TYPE_N with code 0 in the C group. The three branches below
                    // follow this mapping.
                    if (frameData.m_VGui_Info[0].m_Vprintsize[0] == (uint)PageSize.TYPE_C)
                    {
                        getprintsize.Add(1);
                        PrintSizeP.Add(0);
                    }
                    else if (frameData.m_VGui_Info[0].m_Vprintsize[0] == (uint)PageSize.TYPE_H)
                    {
                        getprintsize.Add(2);
                        PrintSizeH.Add(0);
                    }
                    else if (frameData.m_VGui_Info[0].m_Vprintsize[0] == (uint)PageSize.TYPE_N)
                    {
                        getprintsize.Add(0);
                        PrintSizeC.Add(0);
                    }
                    price.Add(priceSettingIf.GetPrintPrice((uint)printCHData.m_FPrintChNo, printKind[0]));
                    #endregion
                }

                // At most one of the three groups is filled per call. Each filled group gets the
                // price, a fixed size code (0, 1 or 2) and, when configured, the channel's first
                // paper name for that size.
                if (price.Count != 0)
                {
                    if (PrintSizeC.Count > 0)
                    {
                        printSizeInfo.PrintPrice_C.Add(price[PrintSizeC[0]]);
                        printSizeInfo.PrintSize_C.Add(0);
                        if (printCHData.m_FPrint_Setting.m_FPrint_C_Size.m_VPrint_Name.Count > 0)
                        {
                            printSizeInfo.PaperName_C.Add(printCHData.m_FPrint_Setting.m_FPrint_C_Size.m_VPrint_Name[0]);
                        }
                    }
                    if (PrintSizeP.Count > 0)
                    {
                        printSizeInfo.PrintPrice_P.Add(price[PrintSizeP[0]]);
                        printSizeInfo.PrintSize_P.Add(1);
                        if (printCHData.m_FPrint_Setting.m_FPrint_P_Size.m_VPrint_Name.Count > 0)
                        {
                            printSizeInfo.PaperName_P.Add(printCHData.m_FPrint_Setting.m_FPrint_P_Size.m_VPrint_Name[0]);
                        }
                    }
                    if (PrintSizeH.Count > 0)
                    {
                        printSizeInfo.PrintPrice_H.Add(price[PrintSizeH[0]]);
                        printSizeInfo.PrintSize_H.Add(2);
                        if (printCHData.m_FPrint_Setting.m_FPrint_H_Size.m_VPrint_Name.Count > 0)
                        {
                            printSizeInfo.PaperName_H.Add(printCHData.m_FPrint_Setting.m_FPrint_H_Size.m_VPrint_Name[0]);
                        }
                    }
                }
                else
                {
                    // No price was found, so printSizeInfo is left unchanged and true is still
                    // returned.
                    m_OrderLog.LogToMemory(1,
                                "[PRICESHEET] price.Count == 0");
                }
                return true;
            }
            catch (Exception ex)
            {
                m_OrderLog.LogToMemory(CTalmevexLogCommon2.FATALLEVEL_ERROR,
                                "[PRICESHEET]CallGetPrintPriceFunc() Exception " + ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                // False means the output lists may hold only part of the entries; anything already
                // added is not removed.
                return false;
            }
        }

        /// <summary>
        /// インデックス価格取得処理
        /// </summary>
        public bool CallGetIndexPrintPriceFunc(ref List<uint> indexPrice, PrintCH_Settings printCHData, List<PriceSettingIf.eInpMediaKind> mediaType, List<Piece_Info> pieceInfoDatas, out List<uint> indexCount, ref tOrderData orderData)
        {
            // indexCount is always a new list, so the caller's earlier contents are discarded even
            // on failure.
            indexCount = new List<uint>();            

            //[TALMEVEX3538]
            string indexPrintSource = null;
            try
            {
                // The index print count is worked out once for the whole order. If it is zero, no
                // piece gets a price or count and both lists stay empty.
                UInt32 indexPrintNum = GetIndexPrintNumInOrder(ref orderData, printCHData, pieceInfoDatas);
                if (indexPrintNum > 0)
                {
                    // One price and one count are appended per piece, and every piece gets the
                    // same order-wide count. With 3 pieces and a count of 2, indexCount becomes
                    // [2, 2, 2].
                    for (int ii = 0; ii < pieceInfoDatas.Count; ii++)
                    {

                        // The index name comes from the 240 setting for movie media, the media
                        // setting for media input, and the 135 setting for every other kind. Each
                        // setting must have at least one name or the index throws.
                        if (mediaType[ii] == PriceSettingIf.eInpMediaKind.MOVIE)
                        {
                            indexPrintSource = printCHData.m_FIndex_Print_Setting.m_FIndex_240.m_VIndex_Name[0];
                        }
                        else if (mediaType[ii] == PriceSettingIf.eInpMediaKind.MEDIA)
                        {
                            indexPrintSource = printCHData.m_FIndex_Print_Setting.m_FIndex_Media.m_VIndex_Name[0];
                        }
                        else
                        {
                            indexPrintSource = printCHData.m_FIndex_Print_Setting.m_FIndex_135.m_VIndex_Name[0];
                        }
                        indexPrice.Add(priceSettingIf.GetIndexPrintPrice(indexPrintSource, mediaType[ii]));

                        indexCount.Add(indexPrintNum);
                    }
                }
                m_OrderLog.LogToMemory(CTalmevexLogCommon2.FATALLEVEL_INFORMATION, "[PRICESHEET]  Call CallGetIndexPrintPriceFunc");
                return true;
            }
            catch (Exception ex)
            {
                m_OrderLog.LogToMemory(CTalmevexLogCommon2.FATALLEVEL_ERROR,
                                "[PRICESHEET]CallGetIndexPrintPriceFunc() Exception " + ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                // On failure, indexPrice and indexCount may be left with fewer entries than there
                // are pieces.
                return false;
            }
        }

        /// <summary>
        /// テンプレート情報を取得
        /// </summary>
        public bool GetTempleteInfo(Print_Info printInfo, out Templete_Info templeteInfo)
        {
            // templeteInfo always has a value, even when the method returns false.
            templeteInfo = new Templete_Info();

            // Which template list is tested depends on whether a nested created image exists. The
            // value returned is always the outer created image's first template info.
            if (printInfo.m_VCreated_Image[0].m_VCreated_Image.Count > 0)
            {
                if (printInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VTemplete_Info.Count != 0)
                {
                    templeteInfo = printInfo.m_VCreated_Image[0].m_VTemplete_Info[0];
                    return true;
                }
            }
            else
            {
                if (printInfo.m_VCreated_Image[0].m_VTemplete_Info.Count != 0)
                {
                    templeteInfo = printInfo.m_VCreated_Image[0].m_VTemplete_Info[0];
                    return true;
                }
            }

            // False also covers a print whose created image has no template info. An empty
            // m_VCreated_Image throws instead, because this method has no try block.
            return false;
        }
        
        /// <summary>
        /// プリント用紙名取得
        /// </summary>
        public string GetPaperName(PrintCH_Settings printCHData, uint paperTypeNo)
        {
            // Linear search; the first paper type whose number matches wins, and its first name is
            // returned.
            for (int ii = 0; ii < printCHData.m_FPaper_Setting.m_VPaper_Type.Count; ii++)
            {
                if (printCHData.m_FPaper_Setting.m_VPaper_Type[ii].m_FPaper_Type_No == paperTypeNo)
                {
                    return printCHData.m_FPaper_Setting.m_VPaper_Type[ii].m_VPaperName[0];
                }
            }
            // An unknown paper type number gives an empty string rather than an error.
            return string.Empty;
        }

        /// <summary> FIDコードの取得処理 </summary>
        public bool GetFIDCode(Piece_Info pieceInf, ref uint upper, ref uint lower)
        {
            try
            {
            // A method-wide try block turns any parse failure into a logged false result.
            string   strNullFidCode;                                          //ヌルFIDコード
            string   strFIDCode;                                              //FIDコードを格納

            // The stored code is upper-cased before this comparison, so 0xffffffff and 0XFFFFFFFF
            // both count as the null code.
            strNullFidCode  = "0XFFFFFFFF";
            strFIDCode      = pieceInf.m_VScanning_Info[0].m_FFID_Code.ToUpper();
                    
            //FIDコードが有効な場合
            if (((string)strFIDCode) != strNullFidCode)
            {
                m_OrderLog.LogToMemory(CTalmevexLogCommon2.FATALLEVEL_INFORMATION,
                        String.Format( "[PRICESHEET]FID : {0}", pieceInf.m_VScanning_Info[0].m_FFID_Code));
                // The split uses the stored code as it is and a lowercase 'x'. A code without a
                // lowercase x leaves ss with one element, so ss[1] throws, and the catch returns
                // false with upper and lower unchanged.
                string[] ss = pieceInf.m_VScanning_Info[0].m_FFID_Code.Split('x');
                // The text after the x is converted using m_ciEZCSerialPlusIPAddrLen as the number
                // base.
                uint firstId = Convert.ToUInt32(ss[1], m_ciEZCSerialPlusIPAddrLen);

                // upper is digits 4–6 from the right and lower is the last three digits. For
                // 12345678, 12345678 % 1000000 = 345678, 345678 / 1000 = 345, and 12345678 % 1000
                // = 678.
                upper = (firstId % 1000000) / 1000;
                lower = firstId % 1000;
                
                return true;
            }
            else
            {
                // A null FID clears both outputs, whereas the exception path leaves them as the
                // caller passed them.
                upper = 0;
                lower = 0;
                return false;
            }
            }
            catch (Exception ex)
            {
                    m_OrderLog.LogToMemory(CTalmevexLogCommon2.FATALLEVEL_ERROR,
                                            "[PRICESHEET]GetFIDCode() Exception " + ex.Message + " : " + ex.GetType());
                    CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
            }
            return false;
        }

        // モードに合わせて、Price.txtから取得したベース価格を返す
        // 引　数：ePriceSetting priceSetting　価格改定のモード
        //         uint BasePrice1 基準価格１
        //         uint BasePrice2 基準価格２
        //         uint VideoPrice1 ビデオ撮影価格１
        //         uint VideoPrice2 ビデオ撮影価格２
        //         uint PCPrice1 PC撮影価格１
        //         uint PCPrice2 PC撮影価格２
        // 戻り値：uint               取得結果
        public uint GetBasePrice(ePriceSetting priceSetting, uint basePrice1, uint basePrice2,
                                uint videoPrice1, uint videoPrice2,
                                uint pcPrice1, uint pcPrice2)
        {
            // Callers supply two complete price sets; the mode chooses which set is added up.
            uint result = 0;

            // NORMAL1, PRICE1, NORMAL2 and PRICE2 all add up base, video and PC price 1. Every
            // other mode adds up the price 2 values. For example, 100 + 20 + 30 gives 150. uint
            // addition is unchecked by default, so a very large sum wraps around.
            switch (priceSetting)
            {
                case ePriceSetting.NORMAL1:
                    result = basePrice1 + videoPrice1 + pcPrice1;
                    break;
                case ePriceSetting.PRICE1:
                    result = basePrice1 + videoPrice1 + pcPrice1;
                    break;
                case ePriceSetting.NORMAL2:
                    result = basePrice1 + videoPrice1 + pcPrice1;
                    break;
                case ePriceSetting.PRICE2:
                    result = basePrice1 + videoPrice1 + pcPrice1;
                    break;
                default:
                    result = basePrice2 + videoPrice2 + pcPrice2;
                    break;
            }

            return result;
        }
        /// <summary>
        /// インデックスプリント枚数を取得(注文単位)
        /// </summary>
        public uint GetIndexPrintNumInOrder(ref tOrderData orderData,
                                            PrintCH_Settings printCHData,
                                            List<Piece_Info> pieceInfoDatas)
        {
            // Pieces are cut into runs, and each run's count is computed separately and added to
            // the total; any exception gives 0.
            try
            {
                // EZLabの場合、インデックス出力判定を別途行うので、この処理を抜ける
                if (RunningMode.IsEZLabMode()
                    && (CCommonConfigXml.configXml.m_VEZLab_Settings.Count > 0)
                    && (CCommonConfigXml.configXml.m_VEZLab_Settings[0].m_FEZLab_Output_Setting.m_FsMakeIndexType == 1))
                {
                    // EZLab with make-index type 1 decides index output elsewhere, so no index
                    // sheets are counted here.
                    return 0;
                }
                UInt32 indexPrintNum = 0;
                // Holds the current run of pieces. It is passed to GetIndexPrintNum and cleared
                // before the next run starts.
                List<Piece_Info> tmpPieceInfo = new List<Piece_Info>();
                for (int ii = 0; ii < pieceInfoDatas.Count; ii++)
                {
                    // Pieces with no index info or with the index switch off are logged and
                    // skipped entirely; they neither join nor end a run.
                    if (pieceInfoDatas[ii].m_VIndex_Info.Count == 0)
                    {
                        m_OrderLog.LogToMemory(CTalmevexLogCommon2.FATALLEVEL_INFORMATION,
                        String.Format("[PRICESHEET] SetNormalOrderPriceCheckDisp() IndexInf not Exist " +
                                        "orderID={0},PieceID={1} ", orderData.orderData.Order_ID, pieceInfoDatas[ii].m_FPiece_ID));
                        continue;
                    }
                    //----------------------------
                    //フラグ判定(インデックスSW)
                    //----------------------------
                    if (pieceInfoDatas[ii].m_VIndex_Info[0].m_FOutIndexSw != 1)
                    {// OFFの場合はインデックスを出力しない
                        m_OrderLog.LogToMemory(CTalmevexLogCommon2.FATALLEVEL_INFORMATION,
                        String.Format("[PRICESHEET] SetNormalOrderPriceCheckDisp() Index SW OFF " +
                                        "orderID={0},PieceID={1} ", orderData.orderData.Order_ID, pieceInfoDatas[ii].m_FPiece_ID));
                        continue;
                    }

                    #region プリントサイズ計算対象
                    // Bit 0 of the first index-launch value starts a new run, but only after at
                    // least one piece is collected. For pieces A(0), B(1), C(0), the runs are [A]
                    // and [B, C], and the total is the sum of both counts.
                    if (((pieceInfoDatas[ii].m_VIndex_Info[0].m_VIndexLaunch[0] & 1) != 0) && tmpPieceInfo.Count > 0)
                    {
                        //インデックス開始フラグが1の時は、取込単位の並びが変わるためプリント枚数計算を
                        //それまでにある取込の単位で行う
                        indexPrintNum       += GetIndexPrintNum(ref orderData, printCHData, tmpPieceInfo);
                        //リストの初期化
                        tmpPieceInfo.Clear();
                    }
                    // Each counted piece joins the run that is open when it is reached, including
                    // the piece that starts a new run.
                    tmpPieceInfo.Add(pieceInfoDatas[ii]);
                    #endregion
                }
                if (tmpPieceInfo.Count > 0)
                {
                    // The last run is never closed by a launch flag, so it is counted here after
                    // the loop.
                    indexPrintNum           += GetIndexPrintNum(ref orderData, printCHData, tmpPieceInfo);
                    tmpPieceInfo.Clear();
                }

                return indexPrintNum;
            }
            catch (Exception ex)
            {
                m_OrderLog.LogToMemory(CTalmevexLogCommon2.FATALLEVEL_ERROR,
                                        "[PRICESHEET]GetIndexPrintNumInOrder() Exception " + ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
            }
            return 0;
        }
        /// <summary>
        /// インデックスプリント枚数の取得処理
        /// </summary>
        public uint GetIndexPrintNum(ref tOrderData orderData, PrintCH_Settings printCHData, List<Piece_Info> pieceInfoDatas)
        {

            try
            {
                // The result is worked out in two steps: sheets per run, then multiplied by the
                // repeat count.
                uint returnValue;

                CONFIGXML configData;

                //オペセレのインデックス設定情報の取得
                m_manageOrderData.selectConfigXmlToStruct(orderData.orderData.Order_ID, out configData);
                Index_Settings indexSettings = configData.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_FIndex_Settings;

                int indexID;
                uint FilmCode = 0;
                bool isCartNegativeFilm135 = false;
                bool isFullPanorama = false;
                
                // The repeat count comes from the first piece only and scales the final result; a
                // repeat of 0 makes the result 0.
                uint rept = pieceInfoDatas[0].m_VIndex_Info[0].m_VIndexRept[0];
                #region Index ID
                // The first piece decides the index layout for the whole run. Film pieces use the
                // 240 or 135 layout depending on their film code, and other media use the media
                // layout.
                if (pieceInfoDatas[0].m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count != 0)
                {
                    FilmCode = pieceInfoDatas[0].m_VScanning_Info[0].m_FFilm_Code;
                    if (CheckFilmCode.FilmCodeAnalysis(FilmCode) == FilmeType._240)
                    {
                        indexID = (int)printCHData.m_FIndex_Print_Setting.m_FIndex_240.m_FIndex_ID;
                    }
                    else
                    {
                        indexID = (int)printCHData.m_FIndex_Print_Setting.m_FIndex_135.m_FIndex_ID;

                        // A cartridge-kind 135 setting switches to a separate calculation below.
                        // Half-panorama film codes also mark the run as full panorama.
                        if (printCHData.m_FIndex_Print_Setting.m_FIndex_135.m_FIndex_Kind == (uint)PieceAttribute.CARTRIDGE)
                        {
                            isCartNegativeFilm135 = true;
                            switch (CheckFilmCode.FilmCodeAnalysis(pieceInfoDatas[0].m_VScanning_Info[0].m_FFilm_Code))
                            {
                                case FilmeType._135H_PAN:
                                case FilmeType._135HB_PAN:
                                    isFullPanorama = true;
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    indexID = (int)printCHData.m_FIndex_Print_Setting.m_FIndex_Media.m_FIndex_ID;
                }
                #endregion
                #region PrintSize
                // With pass-frame printing on, or for cartridge 135, every frame is counted.
                // Otherwise a frame is counted only if its first repeat value is above 0.
                bool isPassKommaPrint = false;
                if (indexSettings.m_FPass_Koma_Print == 1
                    || isCartNegativeFilm135 == true)
                {
                    isPassKommaPrint = true;
                }

                uint indexFrameNum = 0;
                List<uint> indexFrameNumeachPiece = new List<uint>();
                List<string> needPrintPieceInfo = new List<string>();
                for (int ii = 0; ii < pieceInfoDatas.Count; ii++)
                {
                    uint tempIndexFrameNum = 0;

                    // The print records for each piece are loaded as XML strings, rebuilt into
                    // structs, and filtered to the ones that belong on the index.
                    m_manageOrderData.selectPrintInfoAllFromPieceNo(orderData.orderData.Order_ID, pieceInfoDatas[ii].m_FPiece_ID, ref needPrintPieceInfo);

                    List<Print_Info> tmpPrintInfo = new List<Print_Info>();
                    for (int jj = 0; jj < needPrintPieceInfo.Count; jj++)
                    {
                        byte[] tempPrintInfoMem = XmlAccess.XMLString2Mem(needPrintPieceInfo[jj]);
                        Print_Info tempPrintInfo = new Print_Info();
                        XmlAccess.XMLMem2Struct(tempPrintInfoMem, out tempPrintInfo);
                        // Only prints accepted by IsIndexPrintInfo are counted; tmpPrintInfo is
                        // passed by reference and collects what that check records.
                        if (MainControl.IsIndexPrintInfo(ref tmpPrintInfo, tempPrintInfo))
                        {
                            // The frame number comes from the first frame of the outer created
                            // image, or else from the nested image. It stays 0 if neither has a
                            // frame.
                            int frameNo=0;
                            if (tempPrintInfo.m_VCreated_Image.Count > 0)
                            {
                                if (tempPrintInfo.m_VCreated_Image[0].m_VFrame_Info.Count > 0)
                                {
                                    frameNo = (int)tempPrintInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No;
                                }
                                else if (tempPrintInfo.m_VCreated_Image[0].m_VCreated_Image.Count > 0)
                                {
                                    if (tempPrintInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info.Count > 0)
                                    {
                                        frameNo = (int)tempPrintInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No;
                                    }
                                }
                            }
                            #region 未取込み画像は除外
                            // Frames that IsCheckNonImageData flags for this piece's acquire table
                            // entry are excluded. Index prints are never counted as frames.
                            if (!MainControl.IsCheckNonImageData(orderData.acquireTbl[ii], frameNo))
                            {
                                if (tempPrintInfo.m_FPrint_Kind != (uint)PrintKind.INDEX)
                                {
                                    if (isPassKommaPrint
                                        || tempPrintInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_Vrept[0] > 0)
                                    {
                                        tempIndexFrameNum++;
                                    }
                                }
                            }
                            #endregion
                        }
                    }
                    needPrintPieceInfo.Clear();
                    // Per-piece counts are kept for the cartridge calculation and also added up
                    // into indexFrameNum below.
                    indexFrameNumeachPiece.Add(tempIndexFrameNum);
                }

                //トータルコマ数の計算
                for (int ii = 0; ii < indexFrameNumeachPiece.Count; ii++)
                {
                    indexFrameNum += indexFrameNumeachPiece[ii];
                }
                // Except for cartridge 135, a run with fewer frames than the minimum frame count
                // (when that option is on) gives 0 sheets before the repeat is applied.
                if (isCartNegativeFilm135==false                                // [TALMEVEX3851対応] 135PAN CASEを除外
                    && indexSettings.m_FMinimum_Koma == 1
                    && indexFrameNum < indexSettings.m_FMinimum_Koma_Count)
                {
                    //指定したコマ数より少ない場合は0とする
                    return 0;
                }

                uint maxIndex;
                if (isCartNegativeFilm135)
                {
                    // For cartridge 135 the sheet count comes from GetCPIndexInfo. It receives the
                    // per-piece frame counts, the piece count, the panorama flag and the first
                    // piece's long/short type, defaulting to SHORT.
                    ZENROTIX.OutImageCreate.T_CPIndexPieceInfo iPieceInfo = new ZENROTIX.OutImageCreate.T_CPIndexPieceInfo();
                    iPieceInfo.Long_Short_Type = pieceInfoDatas[0].m_VLong_Short_Type.Count != 0
                        ? (int)pieceInfoDatas[0].m_VLong_Short_Type[0] : (int)PieceType.SHORT;
                    for (int ii = 0; ii < indexFrameNumeachPiece.Count; ii++)
                    {
                        iPieceInfo.FrameNum.Add((int)indexFrameNumeachPiece[ii]);
                    }
                    iPieceInfo.PieceNum = pieceInfoDatas.Count;
                    iPieceInfo.IndexPrintNo = 0;
                    iPieceInfo.IsFullPanorama = isFullPanorama;

                    //プリント枚数算出
                    returnValue = (uint)ZENROTIX.OutImageCreate.IndexPrint.GetCPIndexInfo(indexID, iPieceInfo);
                }
                else
                {
                    // Other layouts use ceiling division by the number of frames per sheet. With
                    // 25 frames and 12 per sheet, 25 % 12 = 1, so the result is 25 / 12 + 1 = 3.
                    maxIndex = (uint)ZENROTIX.OutImageCreate.IndexPrint.GetMaxIndexNum(indexID, configData, FilmCode);
                    //プリント枚数算出
                    if (maxIndex != 0)
                    {
                        if (indexFrameNum % maxIndex == 0)
                        {
                            returnValue = indexFrameNum / maxIndex;
                        }
                        else
                        {
                            returnValue = (indexFrameNum / maxIndex) + 1;
                        }
                    }
                    else
                    {
                        // A zero maximum would make division impossible, so it is logged and the
                        // run counts as 0 sheets.
                        m_OrderLog.LogToMemory(CTalmevexLogCommon2.FATALLEVEL_ERROR,
                                        "[PRICESHEET]GetIndexPrintNum() : インデックス情報取得失敗.インデックス枚数は0枚に設定する");
                        returnValue = 0;
                    }
                }
                #endregion

                // For example, 3 sheets with a repeat of 2 give 6.
                returnValue = returnValue * rept;

                return returnValue;
            }
            catch (Exception ex)
            {
                m_OrderLog.LogToMemory(CTalmevexLogCommon2.FATALLEVEL_ERROR,
                                        "[PRICESHEET]GetIndexPrintNum() Exception " + ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);

                // Any failure, such as a piece without index, scanning or media entries, makes
                // this run count as 0 sheets and does not affect other runs.
                return 0;
            }
        }
        /// <summary>
        /// Appends PRINT_C, PRINT_H or PRINT_N with kind 0 for the first print size of the first
        /// GUI info. Nothing is appended when there is no size or the size is another type, yet
        /// true is always returned, so callers must check the list rather than the result.
        /// </summary>
        public bool GetPrintSize(Frame_Info frameInfo, ref List<PriceSettingIf.ePrintKind> printKind, ref List<int> kind)
        {
            if (frameInfo.m_VGui_Info[0].m_Vprintsize.Count > 0)
            {
                #region Print
                if (frameInfo.m_VGui_Info[0].m_Vprintsize[0] == (uint)PageSize.TYPE_C)
                {
                    printKind.Add(PriceSettingIf.ePrintKind.PRINT_C);
                    kind.Add(0);
                }
                else if (frameInfo.m_VGui_Info[0].m_Vprintsize[0] == (uint)PageSize.TYPE_H)
                {
                    printKind.Add(PriceSettingIf.ePrintKind.PRINT_H);
                    kind.Add(0);
                }
                else if (frameInfo.m_VGui_Info[0].m_Vprintsize[0] == (uint)PageSize.TYPE_N)
                {
                    printKind.Add(PriceSettingIf.ePrintKind.PRINT_N);
                    kind.Add(0);
                }
                #endregion
            }
            return true;
        }
        #endregion
    }
}
