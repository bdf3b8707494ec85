/*
 * Builds and sends a price sheet image request for one order. PriceSheetOrderReq gathers
 * input-media unit prices, per-size print prices and index print prices through helper calls. It
 * then picks an output printer and paper, records that choice in the whole data entry at idx and
 * in the display order, and fills a T_PRICESHEET4ORDER_INFO request section by section: common
 * settings, order and FID data, print output, and package media output. Each of these sections
 * sits in its own try block that logs and carries on, so a failure there sends a request with that
 * section only partly filled. The request is added to the output image list before it is sent, so
 * it carries a print number, and the method returns what OutImageCreateReq_Whole returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.ManageOrder;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.Common.TalmevexException;
using ZENROTIX.DB.manageOrder;
using ZENROTIX.DB;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using ZENROTIX.OutImageCreate;
using System.Drawing;

namespace ZENROTIX.Controller.ManageOrder
{
	public partial class WholeStateMachine
	{
        #region PriceSheetOrderReq 価格シート作成処理
        
        /// <summary>
        /// 注文情報通知。
        /// </summary>
        /// <param name="orderID"></param>
		/// <param name="jobID"></param>
		/// <param name="pieceInfoDatas"></param>
		/// <param name="wholeData"></param>
		/// <param name="printCHData"></param>
		/// <param name="allPrinterInfo"></param>
		/// <param name="mediaType"></param>
		/// <param name="mediaKind"></param>
		/// <param name="orderData"></param>
		/// <param name="idx"></param>
		/// <param name="screenEvent"></param>
        /// <param name="paperLength"></param>
        /// <returns>価格シート作成依頼結果</returns>
		public bool PriceSheetOrderReq(string orderID, List<Controller.Common.XMLACC.Piece_Info> pieceInfoDatas, ref tWholeData wholeData, uint jobID, PrintCH_Settings printCHData, ALLPRNXML allPrinterInfo, List<global::OutImageCreate.Price.PriceSettingIf.PriceSettingIf.eInpMediaKind> mediaType, List<uint> mediaKind, tOrderData orderData, int idx, ref List<Object> screenEvent, uint paperLength)
        {
            // Logs on entry with both the internal order ID and the display order number, so later
            // PRICESHEET log lines for this order can be matched to this call.
            m_OrderLog.LogToMemory((int)talmevexLogCommonCs.talmevexLog.eTargetLogLevel.INFORMATION_LOG, string.Format("[PRICESHEET][{1}]Call PriceSheetOrderReq() : OrderID = {0}", orderID, orderData.orderData.Order_No_Disp));

            // Four TalmevexException types are caught and rethrown below, so they reach the
            // caller. Any other exception that escapes the inner blocks is logged and turns into a
            // false return.
            try
            {
                // Filled by selectPrintInfoAll with one XML string per print record, but only for
                // print types that count prints.
                List<string> main_Str = new List<string>();
                // The configuration read here is used only later, when GetPriceCommonData builds
                // the common settings of the request.
                CONFIGXML config_Xml = new CONFIGXML();
                m_manageOrderData.selectConfigXmlToStruct(orderID, out config_Xml);

                //-No.1034 ミニラボ用価格シート機能追加対応 2010/10/26
                List<uint> InpMediaUnitPrice = new List<uint>();
                // プリセットメニュー時、UPDATEを待っていると算出できないので対象外とする
                if (wholeData.PriceImageData[idx].PriceSetting != ePriceSetting.PriceSettingPresetOmvData            // プリセットメニュー時：CM
                    && wholeData.PriceImageData[idx].PriceSetting != ePriceSetting.PriceSettingPresetOmvDataNoJudge)  // プリセットメニュー時：EDGE
                {
                    // 入力メディア単価算出処理
                    CallGetInpMediaExChargeFunc(ref InpMediaUnitPrice, mediaType, mediaKind, pieceInfoDatas);
                }

                // プリント数
                PrintSizeInfo printSizeInfo = new PrintSizeInfo();
                // Both lists are out arguments of CallGetPrintPriceFunc, so each call replaces
                // them. After the loop they hold what the last call produced. They stay empty if
                // no call is made.
                List<global::OutImageCreate.Price.PriceSettingIf.PriceSettingIf.ePrintKind> lstPrintKind = new List<global::OutImageCreate.Price.PriceSettingIf.PriceSettingIf.ePrintKind>();
                // Only element 0 of this list is read later, as the PrintKind of the print output
                // entry. If no print price call filled it, that read fails inside the print info
                // try block and the print section is dropped.
                List<int> newPaperInfoBeltNoByPicture = new List<int>();
                // For the three media print types no print records are read. printSizeInfo then
                // stays empty, so the request gets no C, P or H print rows further down.
                if (wholeData.PriceImageData[idx].PrintType != ePrintType.PLURAL_MEDIA &&           // 全コマメディア時
                    wholeData.PriceImageData[idx].PrintType != ePrintType.SINGLE_MEDIA &&           // 選択コマメディア時
                    wholeData.PriceImageData[idx].PrintType != ePrintType.SINGLE_LABELINDEX)        // セレクトプリント時
                {
                    // プリント数
                    m_manageOrderData.selectPrintInfoAll(orderID, ref main_Str);
                    // Each record is parsed separately: the XML string is turned into bytes and
                    // then into a Print_Info structure before its price is added.
                    for (Int32 i = 0; i < main_Str.Count; i++)
                    {
                        Byte[] printData = XmlAccess.XMLString2Mem(main_Str[i]);
                        Print_Info printInfo = new Print_Info();
                        XmlAccess.XMLMem2Struct(printData, out printInfo);

                        //ＥＺラボ外部出力OFF
                        if (false == RunningMode.IsEZLabMode()
                            || 0 != orderData.orderData.EzLabOutPrintSW)
                        {
                            // Records with a repeat count of zero add no print price.
                            if (printInfo.m_FPrintRept != 0)
                            {
                                // printSizeInfo is passed by ref and grows across records, so it
                                // ends up holding the sizes, prices and paper names of every
                                // record that passed the checks above. wholeData is also passed by
                                // ref, so the helper may update the entry at idx.
                                CallGetPrintPriceFunc(ref printSizeInfo, printInfo, printCHData, out lstPrintKind, out newPaperInfoBeltNoByPicture, ref wholeData, idx);
                            }
                        }
                    }
                   
                }

                //-No.1034 ミニラボ用価格シート機能追加対応 2010/10/26
                // インデックス費用算出処理

                List<uint> indexPrice = new List<uint>();
                // indexPrice and indexCnt are read in step by index later on. The loop there
                // assumes indexCnt has at least as many entries as indexPrice.
                List<uint> indexCnt = new List<uint>();
                // When index output is off, both lists stay empty and no index rows are added. The
                // same flag is checked again when the print output section is built.
                if (orderData.orderData.OutIndexSw == eOnOff.ON)
                {

                    // orderData is passed by ref, so this helper may change the order data that is
                    // used by every later step.
                    CallGetIndexPrintPriceFunc(ref indexPrice, printCHData, mediaType, pieceInfoDatas, out indexCnt, ref orderData);
                }

                // These outputs describe the chosen destination. OutPrinter and OutPaper are
                // indexes into allPrinterInfo.m_VPrinters_Info and that printer's m_VPaper_Info
                // list. OutIPAddress identifies the printer in the search loop further down.
                int OutPrinter;
                int OutPaper;
                string OutIPAddress;
                string OutMachinName;
                int outpapercnt;
                // allPrinterInfo is an out argument here, so the printer table passed in by the
                // caller is replaced by the one this call returns, and every later lookup uses the
                // replacement. The paper type comes from the first pricing sheet print setting, so
                // that setting must exist.
                GetOutputPrinterIndexNew(ref orderData, out allPrinterInfo, printCHData.m_VPricingSheetPrintSetting[0].m_FPaper_Type_No, out OutPrinter, out OutPaper, printCHData, out OutIPAddress, out OutMachinName, out outpapercnt, wholeData);
                // The log line records which IP address the price sheet job was sent to, with the
                // job ID, for tracing where sheets were printed.
                m_OrderLog.LogToMemory((int)talmevexLogCommonCs.talmevexLog.eTargetLogLevel.INFORMATION_LOG, string.Format("[{0}]振り分け－価格シート : {1} : {2}", orderData.orderData.Order_No_Disp, jobID, OutIPAddress));

                //振り分け情報を追加
                wholeData.PriceImageData[idx].IPAddress = OutIPAddress;
                // A fresh copy of the order is loaded from the store to update the display. The
                // printer and paper are added to this copy, while the IP address below goes into
                // the caller's orderData, which is passed by ref.
                tOrderData dispOrderData;
                OrderDataAcc.LoadOrderData(orderID, out dispOrderData);
                MainControl.AddDispPrinterAndPaper(ref dispOrderData, OutPrinter, OutPaper, allPrinterInfo);
                MainControl.AddDispIpAddress(ref orderData, OutIPAddress);
                // The screen event is built from the reloaded copy, so it shows the chosen printer
                // and paper.
                disp_0x0010_WholeStateMachine(dispOrderData, ref screenEvent, true);

                // The inner check repeats the machine type count test. Paper data is read only
                // when the printer reports at least one paper.
                if (allPrinterInfo.m_VPrinters_Info.Count > 0 && allPrinterInfo.m_VPrinters_Info[OutPrinter].m_VMachineTypeName.Count > 0)
                {
                    if (allPrinterInfo.m_VPrinters_Info[OutPrinter].m_VMachineTypeName.Count > 0)
                    {
                        wholeData.PriceImageData[idx].MachineName = allPrinterInfo.m_VPrinters_Info[OutPrinter].m_VCustom_MachineTypeName[0];
                    }
                    if (allPrinterInfo.m_VPrinters_Info[OutPrinter].m_VPaper_Info.Count > 0)
                    {
                        // OutPaper is used as an index into the chosen printer's paper list. An
                        // out-of-range value throws here and goes to the final catch, which
                        // returns false.
                        wholeData.PriceImageData[idx].PaperName = allPrinterInfo.m_VPrinters_Info[OutPrinter].m_VPaper_Info[OutPaper].m_FPaperName;

                    }
                }
                // The paper entry is fetched again with an explicit guard, because
                // GetPriceCommonData needs it and cannot proceed without it.
                Controller.Common.XMLACC.Paper_Info paperInfo = new Controller.Common.XMLACC.Paper_Info();
                // Unlike the sections below, a failure here is not swallowed. It is rethrown as
                // talmevexOrderStateMachineException, which the outer catch passes on to the
                // caller instead of returning false.
                try
                {
                    paperInfo = allPrinterInfo.m_VPrinters_Info[OutPrinter].m_VPaper_Info[OutPaper];
                }
                catch (Exception e)
                {
                    // The trailing note marks this failure as a device configuration that has not
                    // been set up.
                    m_OrderLog.LogToMemory((int)talmevexLogCommonCs.talmevexLog.eTargetLogLevel.ERROR_LOG, "[PRICESHEET] AddDispPrinterAndPaper() : talmevexOrderStateMachineException : " + e.Message + " : " + e.GetType());//装置構成設定未
                    ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                    // Only the message is kept in the new exception. The original stack trace is
                    // logged by the line above.
                    throw new ZENROTIX.Controller.Common.TalmevexException.talmevexOrderStateMachineException(e.Message);
                }

                //画像作成スタート
                ZENROTIX.OutImageCreate.T_PRICESHEET4ORDER_INFO imageData = new OutImageCreate.T_PRICESHEET4ORDER_INFO();
                // RequestInfo is created empty here and filled by the sections that follow. Any
                // section that fails leaves its parts at their defaults.
                imageData.RequestInfo = new OutImageCreate.Price.PriceSheet.PriceSheetCmnDataDef.T_PriceSheetOrderReq();
                // Stays a new, empty Printers_Info if no printer matches the chosen IP address.
                Printers_Info PrintersInfo = new Printers_Info();
                // Common settings, order data, FID data and input media rows are built together
                // here. An exception is logged by the catch below and the method goes on with
                // whatever was already filled.
                try
                {
                    if (allPrinterInfo.m_VPrinters_Info.Count > 0)
                    {
                        // The loop does not stop at the first match. If several printers share the
                        // same first IP address, the last one wins, and each printer must have at
                        // least one address.
                        for (Int32 i = 0; i < allPrinterInfo.m_VPrinters_Info.Count; i++)
                        {
                            if (allPrinterInfo.m_VPrinters_Info[i].m_VIPAddress[0] == OutIPAddress)
                            {
                                PrintersInfo = allPrinterInfo.m_VPrinters_Info[i];
                            }
                        }
                    }
                    
                    // CommonSetting holds the output paper count, paper, printer and paper length.
                    // Its created image path and paper size are copied back into the whole data
                    // entry so later steps can find the output image.
                    imageData.RequestInfo.CommonSetting = GetPriceCommonData(orderID, jobID, printCHData, outpapercnt, paperInfo, ref wholeData, PrintersInfo, paperLength, config_Xml);
                    wholeData.PriceImageData[idx].OutImagePath = imageData.RequestInfo.CommonSetting.CreatedImagePath;
                    // The entry is made to hold at least one item first, so the paper size can
                    // always be written to Item[0].
                    if (wholeData.PriceImageData[idx].Item.Count == 0)
                    {
                        wholeData.PriceImageData[idx].Item.Add(new tWholeDataPriceImage_Item());
                    }
                    wholeData.PriceImageData[idx].Item[0].PaperW = imageData.RequestInfo.CommonSetting.PaperSizeW;
                    wholeData.PriceImageData[idx].Item[0].PaperH = imageData.RequestInfo.CommonSetting.PaperSizeH;
                    
                    // The display order number, not the internal ID, is what appears on the sheet.
                    imageData.RequestInfo.OrderInfo.OrderFidInfo.OrderNo = orderData.orderData.Order_No_Disp;
                    // Priority maps to a number sent to the image library: priority 0, normal 1,
                    // postpone 2, interruption 3, re-collecting 4. Any other value leaves the
                    // field at its default.
                    switch (orderData.orderData.priority)
                    {
                        //優先
                        case eWholeDataPriority.ePriority_Priority:
                            imageData.RequestInfo.OrderInfo.OrderPriority = 0;
                            break;
                        //通常
                        case eWholeDataPriority.ePriority_Normal:
                            imageData.RequestInfo.OrderInfo.OrderPriority = 1;
                            break;
                        //後回し
                        case eWholeDataPriority.ePriority_Postpone:
                            imageData.RequestInfo.OrderInfo.OrderPriority = 2;
                            break;
                        //割込
                        case eWholeDataPriority.ePriority_Interruption:
                            imageData.RequestInfo.OrderInfo.OrderPriority = 3;
                            break;
                        //再集配中
                        case eWholeDataPriority.ePriority_ReCollecting:
                            imageData.RequestInfo.OrderInfo.OrderPriority = 4;
                            break;
                    }

                    // The print channel number always goes in. The name is added only when the
                    // channel has at least one name entry, and otherwise it is set to empty.
                    imageData.RequestInfo.OrderInfo.PchNo = printCHData.m_FPrintChNo;
                    //-No.1034 ミニラボ用価格シート機能追加対応 2010/10/26
                    //-No.1093 価格シート作成処理で引き受け割引きの価格が反映されるように修正 2010/11/29
                    //画像作成ライブラリへのPCH名での出力はそのまま
                    if (printCHData.m_VMeishou.Count > 0)
                    {
                        imageData.RequestInfo.OrderInfo.PchStr = printCHData.m_VMeishou[0];
                    }
                    else
                    {
                        imageData.RequestInfo.OrderInfo.PchStr = string.Empty;
                    }

                    // Reset to zero for each APS piece before GetFIDCode fills them, so one
                    // piece's values never carry over to the next.
                    UInt32 Fid_Upper;
                    UInt32 Fid_Lower;
                    // Each piece needs a first input media type and a first scanning info entry. A
                    // missing one throws and ends this section through the catch below, leaving
                    // later pieces without FID or media rows.
                    for (Int32 i = 0; i < pieceInfoDatas.Count; i++)
                    {
                      
                        // FID data is added only for pieces whose first input media type has film
                        // attributes and whose film code reads as APS.
                        if (pieceInfoDatas[i].m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count != 0)
                        {
                            //フィルム種を調べる
                           
                           ZENROTIX.Controller.Common.FilmeType FilmType = ZENROTIX.Controller.Common.CheckFilmCode.FilmCodeAnalysis(pieceInfoDatas[i].m_VScanning_Info[0].m_FFilm_Code);

                            // A new FID entry is added first and then filled through its index,
                            // Count - 1. Only APS pieces add entries, so the list can be shorter
                            // than the list of pieces.
                            if (FilmType == ZENROTIX.Controller.Common.FilmeType.APS)
                            {
                                Fid_Upper = 0;
                                Fid_Lower = 0;
                                imageData.RequestInfo.OrderInfo.OrderFidInfo.fid.Add(new OutImageCreate.Price.PriceSheet.PriceSheetCmnDataDef.T_FidData());
                                GetFIDCode(pieceInfoDatas[i], ref Fid_Upper, ref Fid_Lower);

                                // For example, if two APS pieces came before this one, Count is 3
                                // after the Add and fididx is 2.
                                Int32 fididx = imageData.RequestInfo.OrderInfo.OrderFidInfo.fid.Count - 1;
                                imageData.RequestInfo.OrderInfo.OrderFidInfo.fid[fididx].Upper = Fid_Upper;
                                imageData.RequestInfo.OrderInfo.OrderFidInfo.fid[fididx].Lower = Fid_Lower;
                            }

                        }
                      

                        //-No.1034 ミニラボ用価格シート機能追加対応 2010/10/26
                        //-No.1093 価格シート作成処理で引き受け割引きの価格が反映されるように修正 2010/11/29
                        //見積書印刷機能追加を考慮した形で修正(見積書に見積番号を記入するなら印刷データには注文NO、そうでないなら注文NO、見積番号は両方とも見積番号の可能性あり)

                        if (wholeData.PriceImageData[idx].PriceSetting != ePriceSetting.PriceSettingPresetOmvData &&        // プリセットメニュー時：CM
                            wholeData.PriceImageData[idx].PriceSetting != ePriceSetting.PriceSettingPresetOmvDataNoJudge)   // プリセットメニュー時：EDGE
                        {
                            // The condition is the same for every piece, so either every piece
                            // adds a row or none does. That keeps row i in step with piece i.
                            imageData.RequestInfo.MediaInputInfo.Add(new OutImageCreate.Price.PriceSheet.PriceSheetCmnDataDef.T_MediaInputInfo());
                            // mediaType and InpMediaUnitPrice are read by piece index, so each
                            // must have one entry per piece. InpMediaUnitPrice is filled under the
                            // same preset-menu condition, at the start of the method.
                            imageData.RequestInfo.MediaInputInfo[i].MediaKind = (UInt32)mediaType[i];
                            //-No.1034 ミニラボ用価格シート機能追加対応 2010/10/26
                            imageData.RequestInfo.MediaInputInfo[i].Price = InpMediaUnitPrice[i];

                        }
                    }
                }
                catch (Exception e)
                {
                    // The log names the section that failed (order information) and both order
                    // identifiers. The request is still sent later without the missing parts.
                    m_OrderLog.LogToMemory((int)talmevexLogCommonCs.talmevexLog.eTargetLogLevel.ERROR_LOG, string.Format("[PRICESHEET][{0}]SetOrderInfo() Exception {2} :   OrderID : {1}", orderData.dispData.Order_No_Disp,orderID,e.Message));
                    ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                }

                // The print output section is built here. A failure is logged and the request is
                // sent without the print rows not yet added.
                try
                {
                    
                    //プリント情報取得
                    if (printSizeInfo.PrintSize_C.Count > 0)
                    {
                        // Each size group that has data appends its own PrintOutputInfo entry. Its
                        // size row, however, is added to PrintOutputInfo[0], so all size rows and
                        // the print kind end up on the first entry.
                        imageData.RequestInfo.PrintOutputInfo.Add(new OutImageCreate.Price.PriceSheet.PriceSheetCmnDataDef.T_PrintOutputInfo());
                        imageData.RequestInfo.PrintOutputInfo[0].PrintInfo.Add(new OutImageCreate.Price.PriceSheet.PriceSheetCmnDataDef.T_PrintSizeOutputInfo());
                        // srcidx points at the row just added. With C and P both present, for
                        // example, the C row is at index 0 and the P row at index 1 of
                        // PrintOutputInfo[0].PrintInfo.
                        int srcidx = imageData.RequestInfo.PrintOutputInfo[0].PrintInfo.Count - 1;
                        // Only the first size, price and paper name of each group are sent, even
                        // when the helper collected more.
                        imageData.RequestInfo.PrintOutputInfo[0].PrintKind = newPaperInfoBeltNoByPicture[0];
                        imageData.RequestInfo.PrintOutputInfo[0].PrintInfo[srcidx].Size = printSizeInfo.PrintSize_C[0];
                        if (printSizeInfo.PrintPrice_C.Count > 0)
                        {
                            //-No.1034 ミニラボ用価格シート機能追加対応 2010/10/26
                            imageData.RequestInfo.PrintOutputInfo[0].PrintInfo[srcidx].Price = printSizeInfo.PrintPrice_C[0];

                        }
                        //-No.1093 2010/11/29 価格シート作成処理
                        //ペーパー名をセット
                        if (printSizeInfo.PaperName_C.Count > 0)
                        {
                            imageData.RequestInfo.PrintOutputInfo[0].PrintInfo[srcidx].Name = printSizeInfo.PaperName_C[0];
                        }
                        else
                        {
                            imageData.RequestInfo.PrintOutputInfo[0].PrintInfo[srcidx].Name = String.Empty;
                        }

                        // A count of zero in the whole data entry means no stored count, so the
                        // number of collected C prices is used. For example, three prices with
                        // C_Num 0 give Cnt 3, while C_Num 5 gives Cnt 5.
                        if (wholeData.PriceImageData[idx].C_Num == 0)
                        {
                            imageData.RequestInfo.PrintOutputInfo[0].PrintInfo[srcidx].Cnt = (uint)(printSizeInfo.PrintPrice_C.Count);
                        }
                        else
                        {
                            imageData.RequestInfo.PrintOutputInfo[0].PrintInfo[srcidx].Cnt = (uint)(wholeData.PriceImageData[idx].C_Num);
                        }
                    }

                    // Same pattern as the C group, using the P lists and P_Num.
                    if (printSizeInfo.PrintSize_P.Count > 0)
                    {
                        imageData.RequestInfo.PrintOutputInfo.Add(new OutImageCreate.Price.PriceSheet.PriceSheetCmnDataDef.T_PrintOutputInfo());
                        imageData.RequestInfo.PrintOutputInfo[0].PrintInfo.Add(new OutImageCreate.Price.PriceSheet.PriceSheetCmnDataDef.T_PrintSizeOutputInfo());
                        int srcidx = imageData.RequestInfo.PrintOutputInfo[0].PrintInfo.Count - 1;
                        imageData.RequestInfo.PrintOutputInfo[0].PrintKind = newPaperInfoBeltNoByPicture[0];
                        imageData.RequestInfo.PrintOutputInfo[0].PrintInfo[srcidx].Size = printSizeInfo.PrintSize_P[0];
                        if (printSizeInfo.PrintPrice_P.Count > 0)
                        {
                            //-No.1034 ミニラボ用価格シート機能追加対応 2010/10/26
                            imageData.RequestInfo.PrintOutputInfo[0].PrintInfo[srcidx].Price = printSizeInfo.PrintPrice_P[0];
                        }

                        //-No.1093 2010/11/29 価格シート作成処理
                        //ペーパー名をセット
                        if (printSizeInfo.PaperName_P.Count > 0)
                        {
                            imageData.RequestInfo.PrintOutputInfo[0].PrintInfo[srcidx].Name = printSizeInfo.PaperName_P[0];
                        }
                        else
                        {
                            imageData.RequestInfo.PrintOutputInfo[0].PrintInfo[srcidx].Name = String.Empty;
                        }


                        // Zero in P_Num falls back to the number of P prices collected.
                        if (wholeData.PriceImageData[idx].P_Num == 0)
                        {
                            imageData.RequestInfo.PrintOutputInfo[0].PrintInfo[srcidx].Cnt = (uint)(printSizeInfo.PrintPrice_P.Count);
                        }
                        else
                        {
                            imageData.RequestInfo.PrintOutputInfo[0].PrintInfo[srcidx].Cnt = (uint)(wholeData.PriceImageData[idx].P_Num);
                        }
                    }

                    // Same pattern again, for the H lists and H_Num.
                    if (printSizeInfo.PrintSize_H.Count > 0)
                    {
                        imageData.RequestInfo.PrintOutputInfo.Add(new OutImageCreate.Price.PriceSheet.PriceSheetCmnDataDef.T_PrintOutputInfo());
                        imageData.RequestInfo.PrintOutputInfo[0].PrintInfo.Add(new OutImageCreate.Price.PriceSheet.PriceSheetCmnDataDef.T_PrintSizeOutputInfo());
                        int srcidx = imageData.RequestInfo.PrintOutputInfo[0].PrintInfo.Count - 1;
                        imageData.RequestInfo.PrintOutputInfo[0].PrintKind = newPaperInfoBeltNoByPicture[0];
                        imageData.RequestInfo.PrintOutputInfo[0].PrintInfo[srcidx].Size = printSizeInfo.PrintSize_H[0];
                        if (printSizeInfo.PrintPrice_H.Count > 0)
                        {
                            //-No.1034 ミニラボ用価格シート機能追加対応 2010/10/26
                            imageData.RequestInfo.PrintOutputInfo[0].PrintInfo[srcidx].Price = printSizeInfo.PrintPrice_H[0];
                        }
                        //-No.1093 2010/11/29 価格シート作成処理
                        //ペーパー名をセット
                        if (printSizeInfo.PaperName_H.Count > 0)
                        {
                            imageData.RequestInfo.PrintOutputInfo[0].PrintInfo[srcidx].Name = printSizeInfo.PaperName_H[0];
                        }
                        else
                        {
                            imageData.RequestInfo.PrintOutputInfo[0].PrintInfo[srcidx].Name = String.Empty;
                        }

                        // Zero in H_Num falls back to the number of H prices collected.
                        if (wholeData.PriceImageData[idx].H_Num == 0)
                        {
                            imageData.RequestInfo.PrintOutputInfo[0].PrintInfo[srcidx].Cnt = (uint)(printSizeInfo.PrintPrice_H.Count);
                        }
                        else
                        {
                            imageData.RequestInfo.PrintOutputInfo[0].PrintInfo[srcidx].Cnt = (uint)(wholeData.PriceImageData[idx].H_Num);
                        }
                    }

                    //-No.1034 ミニラボ用価格シート機能追加対応 2010/10/26
                    if (orderData.orderData.OutIndexSw == eOnOff.ON)
                    {
                        // An extra PrintOutputInfo entry is appended, but the index rows go into
                        // PrintOutputInfo[0].IndexOutputInfo.
                        imageData.RequestInfo.PrintOutputInfo.Add(new OutImageCreate.Price.PriceSheet.PriceSheetCmnDataDef.T_PrintOutputInfo());

                        // Index rows are filled by position, so i also indexes the IndexOutputInfo
                        // list. This holds only while that list is empty when the loop starts.
                        for (Int32 i = 0; i < indexPrice.Count; i++)
                        {

                            imageData.RequestInfo.PrintOutputInfo[0].IndexOutputInfo.Add(new OutImageCreate.Price.PriceSheet.PriceSheetCmnDataDef.T_IndexOutputInfo());
                            imageData.RequestInfo.PrintOutputInfo[0].IndexOutputInfo[i].Price = indexPrice[i];
                            imageData.RequestInfo.PrintOutputInfo[0].IndexOutputInfo[i].IndexCnt = indexCnt[i];

                        }
                    }




                }
                catch (Exception ex)
                {
                    // A failure in the print section is logged under its own section name and does
                    // not stop the request.
                    m_OrderLog.LogToMemory((int)talmevexLogCommonCs.talmevexLog.eTargetLogLevel.ERROR_LOG, string.Format("[PRICESHEET][{0}]SetPrintInfo() Exception {2} : OrderID : {1}", orderData.dispData.Order_No_Disp, orderID, ex.Message));
                    ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                }

                // The package media section is built here. Reading the media directory or the XML
                // file can fail; such failures are logged by the catch below and the request is
                // sent without the media rows.
                try
                {
                    // PKGメディア取得
                    bool PkgSw = false;
                    // PKG指定 or CT注文
                    if (orderData.orderData.OutMediaSw == eOnOff.ON)
                    {
                        // Media output is priced when media output is switched on for the order or
                        // when IsCtOrderSw reports the order as a CT order.
                        PkgSw = true;
                    }
                    else if (IsCtOrderSw(orderID))
                    {
                        PkgSw = true;
                    }
                    if (PkgSw)
                    {
                        // Every whole data entry for this order adds a media row, not just the one
                        // at idx. Entries with no media sort path are skipped.
                        for (Int32 i = 0; i < wholeData.PriceImageData.Count; i++)
                        {
                            if (orderID == wholeData.PriceImageData[i].Order_ID)
                            {
                                if ((wholeData.PriceImageData[i].MediaSortPath != null) &&
                                    (0 < wholeData.PriceImageData[i].MediaSortPath.Length))
                                {
                                    // The row is appended with empty names first, so it always
                                    // exists even if the file holds no price information.
                                    imageData.RequestInfo.MediaOutputInfo.Add(new OutImageCreate.Price.PriceSheet.PriceSheetCmnDataDef.T_MediaOutputInfo());
                                    int srcidx = imageData.RequestInfo.MediaOutputInfo.Count - 1;
                                    imageData.RequestInfo.MediaOutputInfo[srcidx].MediaName = string.Empty;
                                    imageData.RequestInfo.MediaOutputInfo[srcidx].ServiceStr = string.Empty;

                                    string path = wholeData.PriceImageData[i].MediaSortPath;
                                    DirectoryInfo cDirInfo = new DirectoryInfo(path);
                                    // Only the first file in the sort directory is read. An empty
                                    // directory throws here and ends the media section through its
                                    // catch.
                                    FileInfo[] files = cDirInfo.GetFiles();
                                    MediaOutInfo mediaOutInfo = new MediaOutInfo();
                                    Common.XMLACC.XmlAccess.XMLFile2Struct(files[0].FullName, out mediaOutInfo);
                                    // When the file has price data, its first price record
                                    // supplies the image count, disc count, media name and service
                                    // name.
                                    if (mediaOutInfo.m_VMediaOutOrderPriceInfo.Count > 0)
                                    {
                                        imageData.RequestInfo.MediaOutputInfo[srcidx].MediaName = string.Empty;
                                        imageData.RequestInfo.MediaOutputInfo[srcidx].ServiceStr = string.Empty;

                                        imageData.RequestInfo.MediaOutputInfo[srcidx].ImgCnt = mediaOutInfo.m_VMediaOutOrderPriceInfo[0].m_FTotalImageNum;
                                        imageData.RequestInfo.MediaOutputInfo[srcidx].MediaCnt = mediaOutInfo.m_VMediaOutOrderPriceInfo[0].m_FOutDiskNum;
                                        imageData.RequestInfo.MediaOutputInfo[srcidx].MediaName = mediaOutInfo.m_VMediaOutOrderPriceInfo[0].m_FMedia;
                                        imageData.RequestInfo.MediaOutputInfo[srcidx].ServiceStr = mediaOutInfo.m_VMediaOutOrderPriceInfo[0].m_FName;

                                        // ePriceSetting 「0:CM通常価格」or「4:プリセット通常価格」の場合はm_VCmMediaPrice等に保持したエクセルデータが通常設定1であるためm_Price1等にセットする
                                        // それ以外はm_Price2等にセットする
                                        switch (wholeData.PriceImageData[i].PriceSetting)
                                        {
                                            // These four settings take Price1 from the image and
                                            // media price lists. Every other setting takes Price2.
                                            // Each price is read only when its list is non-empty
                                            // and is otherwise left at its default.
                                            case ePriceSetting.PriceSettingCmNormalData:
                                            case ePriceSetting.PriceSettingPresetNormalData:
                                            case ePriceSetting.PriceSettingEvent1NormalData:
                                            case ePriceSetting.PriceSettingPresetOmvData:
                                                if (0 < mediaOutInfo.m_VMediaOutOrderPriceInfo[0].m_VImagePrice.Count)
                                                {
                                                    imageData.RequestInfo.MediaOutputInfo[srcidx].ImgPrice = mediaOutInfo.m_VMediaOutOrderPriceInfo[0].m_VImagePrice[0].m_FPrice1;
                                                }
                                                if (0 < mediaOutInfo.m_VMediaOutOrderPriceInfo[0].m_VMediaPrice.Count)
                                                {
                                                    imageData.RequestInfo.MediaOutputInfo[srcidx].MediaPrice = mediaOutInfo.m_VMediaOutOrderPriceInfo[0].m_VMediaPrice[0].m_FPrice1;
                                                }
                                                break;
                                            default:
                                                if (0 < mediaOutInfo.m_VMediaOutOrderPriceInfo[0].m_VImagePrice.Count)
                                                {
                                                    imageData.RequestInfo.MediaOutputInfo[srcidx].ImgPrice = mediaOutInfo.m_VMediaOutOrderPriceInfo[0].m_VImagePrice[0].m_FPrice2;
                                                }
                                                if (0 < mediaOutInfo.m_VMediaOutOrderPriceInfo[0].m_VMediaPrice.Count)
                                                {
                                                    imageData.RequestInfo.MediaOutputInfo[srcidx].MediaPrice = mediaOutInfo.m_VMediaOutOrderPriceInfo[0].m_VMediaPrice[0].m_FPrice2;
                                                }
                                                break;
                                        }

                                        // ビデオ画像と、PC画像の場合は初期化して値を入れる
                                        if (mediaOutInfo.m_VMediaOutOrderPriceInfo[0].m_VVideoPrice.Count == 0)
                                        {
                                            // Missing video or PC prices are filled in as zero, so
                                            // GetBasePrice below always gets a value for both
                                            // price columns.
                                            mediaOutInfo.m_VMediaOutOrderPriceInfo[0].m_VVideoPrice.Add(new VideoPrice());
                                            mediaOutInfo.m_VMediaOutOrderPriceInfo[0].m_VVideoPrice[0].m_FPrice1 = 0;
                                            mediaOutInfo.m_VMediaOutOrderPriceInfo[0].m_VVideoPrice[0].m_FPrice2 = 0;
                                        }
                                        if (mediaOutInfo.m_VMediaOutOrderPriceInfo[0].m_VPcPrice.Count == 0)
                                        {
                                            mediaOutInfo.m_VMediaOutOrderPriceInfo[0].m_VPcPrice.Add(new PcPrice());
                                            mediaOutInfo.m_VMediaOutOrderPriceInfo[0].m_VPcPrice[0].m_FPrice1 = 0;
                                            mediaOutInfo.m_VMediaOutOrderPriceInfo[0].m_VPcPrice[0].m_FPrice2 = 0;
                                        }

                                        //-No.1062 2010/11/25 PKG件数の入った価格シートを作成、DVD-RデータでPkg発行枚数等設定しPkg単価を乗算した値
                                        //基本料金については各ソフトでの単価設定を推奨します。
                                        //但し、最低限の料金を徴収するように各設定の基本料金＋pkg料金＋静止画料金＋動画像料金＋PC画像料金を
                                        //合算した値がPkg基本単価＋各ソフトでの単価設定となるように処理してください。

                                        imageData.RequestInfo.MediaOutputInfo[0].StdPrice = GetBasePrice(
                                            wholeData.PriceImageData[i].PriceSetting,
                                            mediaOutInfo.m_VMediaOutOrderPriceInfo[0].m_VBasePrice[0].m_FPrice1,
                                            mediaOutInfo.m_VMediaOutOrderPriceInfo[0].m_VBasePrice[0].m_FPrice2,
                                            mediaOutInfo.m_VMediaOutOrderPriceInfo[0].m_VVideoPrice[0].m_FPrice1,
                                            mediaOutInfo.m_VMediaOutOrderPriceInfo[0].m_VVideoPrice[0].m_FPrice2,
                                            mediaOutInfo.m_VMediaOutOrderPriceInfo[0].m_VPcPrice[0].m_FPrice1,
                                            mediaOutInfo.m_VMediaOutOrderPriceInfo[0].m_VPcPrice[0].m_FPrice2
                                            );

                                    }
                                    else if (IsCtOrderSw(orderID))
                                    {
                                        // When the file has no price data and the order is a CT
                                        // order, only the media name is set. It is taken from the
                                        // configured media output service whose name matches the
                                        // order's service name, and the last match wins.
                                        MediaOutConfig manageMediaOutConfig = CCommonMediaOutConfigXml.MediaOutConfigXml;
                                        for (Int32 j = 0; j < manageMediaOutConfig.m_VMediaOutService.Count; j++)
                                        {
                                            if (manageMediaOutConfig.m_VMediaOutService[j].m_FName == orderData.orderData.OutMediaServiceName)
                                            {
                                                imageData.RequestInfo.MediaOutputInfo[srcidx].MediaName = manageMediaOutConfig.m_VMediaOutService[j].m_FType;

                                            }

                                        }
                                    }
                                }
                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure in the media section is logged under its own section name and does
                    // not stop the request.
                    m_OrderLog.LogToMemory((int)talmevexLogCommonCs.talmevexLog.eTargetLogLevel.ERROR_LOG, string.Format("[PRICESHEET][{0}]SetMediaInfo() Exception {2}: OrderID : {1}", orderData.dispData.Order_No_Disp, orderID, ex.Message));
                    ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                }

                // 画像作成スタートを送る前にリストに登録する(画像作成用の管理番号を先に取得するため)
                int PrintNo = AddPriceOutImageListItem(ref wholeData, jobID, 0, OutPrinter, OutPaper, imageData.RequestInfo.CommonSetting);
                //価格シート作成処理用にOrderID,JobID,Pritno登録
                for (Int32 i = 0; i < wholeData.PriceImageData.Count; i++)
                {
                    // Matching uses the order data's own ID. If several entries match, the last
                    // one's order and job IDs are kept, and all matches get the same print number.
                    if (wholeData.PriceImageData[i].Order_ID == orderData.orderData.Order_ID)
                    {
                        imageData.Order_ID = wholeData.PriceImageData[i].Order_ID;
                        imageData.Job_ID = wholeData.PriceImageData[i].JobID;
                        imageData.Print_No = PrintNo;
                    }

                }

                //-No.1141 プロモーションプリント機能対応 2010/01/07
                if (orderData.orderData.WGPromoPrint.bEnable == true)
                {
                    // The promotion fields are set in both branches, so the request always carries
                    // defined strings: the configured files when promotion printing is on, and
                    // empty strings when it is off.
                    imageData.RequestInfo.CommonSetting.PromoPrint.File = orderData.orderData.WGPromoPrint.PromoPrintFile;
                    imageData.RequestInfo.CommonSetting.PromoPrint.FormatFile = orderData.orderData.WGPromoPrint.FormatFile;
                }
                else
                {
                    imageData.RequestInfo.CommonSetting.PromoPrint.File = "";
                    imageData.RequestInfo.CommonSetting.PromoPrint.FormatFile = "";
                }
                // ---end---

                List<string> OtherInfoFilelist;
                List<bool> OtherInfoExistsw;
                // Called after the list item is added, so it reads wholeData in its updated state.
                // The two output lists go with the request as its other-information files and
                // their existence flags.
                MainControl.MakePrintOutImageList(wholeData, out OtherInfoFilelist, out OtherInfoExistsw);


                // otherInfo is filled by the request call but is not read afterwards.
                ZENROTIX.OutImageCreate.E_RET_ERR otherInfo;
                // 価格シート作成依頼
                return OutImageCreateReq_Whole(imageData, out otherInfo, false, OtherInfoFilelist, OtherInfoExistsw, ref wholeData, ref orderData, ref screenEvent);
            }
            catch (ZENROTIX.Controller.Common.TalmevexException.talmevexIndexPrintLengthException e)
            {
                // The index print length error is logged with its type and rethrown as a new
                // exception without a message, so callers can react to this case by type.
                m_OrderLog.LogToMemory((int)talmevexLogCommonCs.talmevexLog.eTargetLogLevel.ERROR_LOG, "[PRICESHEET]" + e.Message + " : " + e.GetType());
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                throw new ZENROTIX.Controller.Common.TalmevexException.talmevexIndexPrintLengthException();
            }
            catch (ZENROTIX.Controller.Common.TalmevexException.talmevexOrderDispenserDistributionException e)
            {
                // The dispenser distribution, state machine and no-dispenser errors are rethrown
                // with their messages and no extra logging. These include the paper lookup failure
                // raised above.
                throw new ZENROTIX.Controller.Common.TalmevexException.talmevexOrderDispenserDistributionException(e.Message);
            }
            catch (ZENROTIX.Controller.Common.TalmevexException.talmevexOrderStateMachineException e)
            {
                throw new ZENROTIX.Controller.Common.TalmevexException.talmevexOrderStateMachineException(e.Message);
            }
            catch (ZENROTIX.Controller.Common.TalmevexException.talmevexOrderNotExistsDistributionDispenserException e)
            {
                throw new ZENROTIX.Controller.Common.TalmevexException.talmevexOrderNotExistsDistributionDispenserException(e.Message);
            }
            catch (Exception e)
            {
                // Errors not handled elsewhere, such as an index error while picking the printer
                // or reading the print records, are logged and stack-traced. The method then
                // returns false instead of throwing.
                m_OrderLog.LogToMemory((int)talmevexLogCommonCs.talmevexLog.eTargetLogLevel.ERROR_LOG, string.Format("[PRICESHEET][{0}]GetPriceCommonData() Exception {2} : OrderID : {1}", orderData.dispData.Order_No_Disp, orderID, e.Message));
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                return false;
            }
        }
        #endregion PriceSheetOrderReq 価格シート作成処理
    }
}
