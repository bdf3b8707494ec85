/*
 * Builds and submits a price-sheet output request for one reprint entry of an order. It looks up
 * input-media and index-print prices through priceSettingIf, picks the output printer and paper,
 * and refreshes the on-screen order display. It then fills the request's common, order,
 * print-output and media-output sections from wholeData.PriceImageData[idx] and the print channel
 * settings, registers the request in the display list and hands it to OutImageCreateReq_Whole.
 * Each section has its own try block that logs and returns false, so false means the request was
 * not sent, while a few order-specific exception types propagate instead. The method writes the IP
 * address, output image path, paper size and, for media output, PriceSetting back into the
 * caller's wholeData, and those writes stay even when a later step fails.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.TalmevexException;
using ZENROTIX.Controller.Common.XMLACC;


using ZENROTIX.COMMON.LOG;
using ZENROTIX.IPC;

using ZENROTIX.OutImageCreate.Price.PriceSheet;
using ZENROTIX.OutImageCreate;

// Add for async

namespace ZENROTIX.Controller.ManageOrder
{
    public partial class WholeStateMachine
    {
        /// <summary>
        /// Shared price lookup object: the input media surcharge, the index print price and every
        /// per-size print price in RePriceSheetOrderReq are all read through this one instance.
        /// </summary>
        public global::OutImageCreate.Price.PriceSettingIf.PriceSettingIf priceSettingIf
                                                 = new global::OutImageCreate.Price.PriceSettingIf.PriceSettingIf();

        // 価格シート Order REQ
        public bool RePriceSheetOrderReq(string orderID, ref tWholeData wholeData, uint jobID,
        PrintCH_Settings printCHData, ALLPRNXML allPrinterInfo,
        List<global::OutImageCreate.Price.PriceSettingIf.PriceSettingIf.eInpMediaKind> mediaType, List<uint> mediaKind,
        tOrderData orderData, int idx, ref List<object> screenEvent, uint paperLength)
        {

            // Outer guard: three order-routing exception types and the index-length exception are
            // rethrown to the caller, and any other exception is logged and turned into a false
            // result. The allPrinterInfo argument is never read as passed; the printer lookup
            // below replaces it through its out parameter before first use.
            try
            {
                m_OrderLog.LogToMemory(3, String.Format("[PRICESHEET] RePriceSheetOrderReq()  OrderID : {0}", orderID));

                // Config.xmlのロード
                CONFIGXML configXml = CCommonConfigXml.configXml;

                //----------------------------------金額情報の設定

                #region Exception
                // メディア入力価格

                List<uint> PrtPrice = new List<uint>();

                try
                {
                    m_OrderLog.LogToMemory(3, String.Format("[PRICESHEET]  RePriceSheetOrderReq()  Get Input Media Price  OrderID : {0}", orderID));

                    // The input media surcharge is looked up only when the price image is not set
                    // to never print; otherwise PrtPrice stays empty, and because the
                    // MediaInputInfo loop runs over PrtPrice, no media input line is sent.
                    if (wholeData.PriceImageData[idx].PriceSetting != ePriceSetting.AlwaysNotPrint
                    && wholeData.PriceImageData[idx].PriceSetting != ePriceSetting.AlwaysNotPrintPDF)
                    {
                        // Only the first media kind and type are priced, so PrtPrice holds at most
                        // one value. An empty mediaKind or mediaType list throws here and the
                        // method returns false.
                        PrtPrice.Add(this.priceSettingIf.GetInpMediaExCharge(mediaKind[0], mediaType[0]));

                    }
                }
                catch (Exception e)
                {
                    m_OrderLog.LogToMemory(0, String.Format("[PRICESHEET]RePriceSheetOrderReq() Exception {1} : Get Input Media Price : OrderID={0}", orderID, e.Message));
                    CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                    // Returning here leaves wholeData unchanged, since nothing has been written to
                    // it yet.
                    return false;
                }

                // インデックスプリント金額
                //---------index & standard price
                List<UInt32> indexPrintPrice = new List<uint>();
                List<UInt32> indexCount = new List<uint>();
                try
                {
                    // Index prices are needed only when index sheets are output; indexPrintPrice
                    // and indexCount are filled together, so both hold zero or one entry and can
                    // be read pairwise when IndexOutputInfo is built.
                    if (wholeData.PriceImageData[idx].RePrintImg.OutIndexCount > 0)
                    {
                        indexCount = new List<UInt32>();
                        string PrintPriceName;
                        // The price name is the first index name of one of three index print
                        // settings, chosen by the first input media type; that name together with
                        // the media type keys the index price lookup.
                        if (mediaType[0] == global::OutImageCreate.Price.PriceSettingIf.PriceSettingIf.eInpMediaKind.FPS_24)
                        { PrintPriceName = printCHData.m_FIndex_Print_Setting.m_FIndex_240.m_VIndex_Name[0]; }
                        else if(mediaType[0] == global::OutImageCreate.Price.PriceSettingIf.PriceSettingIf.eInpMediaKind.FPS_135)
                        { PrintPriceName = printCHData.m_FIndex_Print_Setting.m_FIndex_Media.m_VIndex_Name[0]; }
                        else {
                            PrintPriceName = printCHData.m_FIndex_Print_Setting.m_FIndex_135.m_VIndex_Name[0]; }

                            indexPrintPrice.Add(this.priceSettingIf.GetIndexPrintPrice(PrintPriceName, mediaType[0]));

                            indexCount.Add(wholeData.PriceImageData[idx].RePrintImg.OutIndexCount);
                            m_OrderLog.LogToMemory(3, String.Format("[PRICESHEET]  priceSettingIf.GetIndexPrintPriceFunc"));
                    }
                }
                catch (Exception e)
                {
                    m_OrderLog.LogToMemory(0, String.Format("[PRICESHEET]RePriceSheetOrderReq() Exception {1} : Get Index Price : OrderID={0}", orderID, e.Message));
                    CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                    return false;
                }

                // プリントフォーマットNoの取得
                m_OrderLog.LogToMemory(3, String.Format("[PRICESHEET]  RePriceSheetOrderReq()  Get Paper Length  OrderID : {0}", orderID));
                // Runs before the printer lookup and receives printCHData by reference, so it may
                // adjust the channel settings whose first pricing-sheet paper type number is read
                // next.
                EZSMDistributePriceSheet(ref printCHData);

                // GetOutputPrinterIndexNew returns printer and paper positions inside
                // allPrinterInfo, the distribution IP and the output image count. These positions
                // are indexed below without range checks, and the call sits outside any inner try,
                // so its failures reach the outer catch clauses.
                int GetPrinterIndex, GetPaperIndex;
                string DistributionImgIP, GetPaperInfoIndex;
                int OutPutImgCount = 0;
                // 出力機種／用紙情報
                GetOutputPrinterIndexNew
                (ref orderData, out allPrinterInfo, printCHData.m_VPricingSheetPrintSetting[0].m_FPaper_Type_No, out GetPrinterIndex,
                out GetPaperIndex, printCHData, out DistributionImgIP, out GetPaperInfoIndex, out OutPutImgCount, wholeData);

            m_OrderLog.LogToMemory(3, String.Format("[PRICESHEET][{0}]振り分け－価格シート : {1} : {2}",
                        orderData.orderData.Order_No_Disp, jobID, DistributionImgIP));

            #endregion Exception

            // The order is reloaded by ID into a separate copy used for the display refresh:
            // printer and paper names go onto that copy, while the distribution IP goes onto the
            // orderData argument.
            tOrderData w_OrderData;
            OrderDataAcc.LoadOrderData(orderID, out w_OrderData);

            // The machine name falls back to empty when the chosen printer lists no custom machine
            // type name.
            string str_MachineName01_01 = string.Empty;
            string str_PaperName01_01 = allPrinterInfo.m_VPrinters_Info[GetPrinterIndex].m_VPaper_Info[GetPaperIndex].m_FPaperName;
            if (allPrinterInfo.m_VPrinters_Info[GetPrinterIndex].m_VCustom_MachineTypeName.Count > 0)
            {
                str_MachineName01_01 = allPrinterInfo.m_VPrinters_Info[GetPrinterIndex].m_VCustom_MachineTypeName[0];
            }
            // 印刷機器情報の更新(表示)（出力機器が複数台ある場合はここでこのメソッドが必要になる。）
            MainControl.AddDispPrinterAndPaper(ref w_OrderData, str_MachineName01_01, str_PaperName01_01);
            MainControl.AddDispIpAddress(ref orderData, DistributionImgIP);

        // Refreshes the order display from the reloaded copy; the true flag marks the call as
        // coming from the main control.
        this.disp_0x0010_WholeStateMachine(w_OrderData, ref screenEvent, true	/*メインコントロールから呼ばれている*/);

                // Written before the remaining sections run, so the chosen IP stays in the
                // caller's wholeData even if the method later returns false.
                wholeData.PriceImageData[idx].IPAddress = DistributionImgIP;


                #region ezsm

	            ZENROTIX.Controller.Common.XMLACC.Paper_Info paperinfo = new Paper_Info();
        	    // A bad printer or paper position here is escalated as
        	    // talmevexOrderStateMachineException rather than returning false, and the outer
        	    // catch rethrows that type.
        	    try
                {
	                paperinfo = allPrinterInfo.m_VPrinters_Info[GetPrinterIndex].m_VPaper_Info[GetPaperIndex];
        	    }
                catch (Exception e)
                {
                    m_OrderLog.LogToMemory(0, "[PRICESHEET] AddDispPrinterAndPaper() : talmevexOrderStateMachineException : " + e.Message + " : " + e.GetType());
                    CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
	                throw new talmevexOrderStateMachineException(e.Message);
	            }

                ZENROTIX.OutImageCreate.T_PRICESHEET4ORDER_INFO wPriceSheet
                = new ZENROTIX.OutImageCreate.T_PRICESHEET4ORDER_INFO();

                // The indexed writes below into fid, MediaInputInfo, IndexOutputInfo and
                // MediaOutputInfo line up with the entries just added only while those lists start
                // empty.
                wPriceSheet.RequestInfo = new ZENROTIX.OutImageCreate.Price.PriceSheet.PriceSheetCmnDataDef.T_PriceSheetOrderReq();

                //自社以外のプリンタIP
                Printers_Info PrtOther = new Printers_Info();

                // Looks for the printer whose first IP address equals the distribution IP. With
                // several matches the last one wins, with none PrtOther stays a freshly
                // constructed Printers_Info, and a printer with no IP entries throws, which the
                // outer catch turns into false.
                if (allPrinterInfo.m_VPrinters_Info.Count > 0)
                {
                    for (int i = 0; i < allPrinterInfo.m_VPrinters_Info.Count; i++)
                    {
                        if (allPrinterInfo.m_VPrinters_Info[i].m_VIPAddress[0] == DistributionImgIP)
                        {
                            PrtOther = allPrinterInfo.m_VPrinters_Info[i];
                        }
                    }
                }

                // GetPriceCommonData supplies the common section, including the path of the image
                // to be created and the paper size; both are copied back into wholeData just
                // below.
                wPriceSheet.RequestInfo.CommonSetting = this.GetPriceCommonData(
		        orderID, jobID, printCHData, OutPutImgCount, paperinfo, ref wholeData, PrtOther, paperLength, configXml);

                wholeData.PriceImageData[idx].OutImagePath = wPriceSheet.RequestInfo.CommonSetting.CreatedImagePath;

                // Item[0] must exist before the paper size is stored, so an empty item list first
                // gets one default item.
                if (wholeData.PriceImageData[idx].Item.Count == 0)
                {
                    wholeData.PriceImageData[idx].Item.Add(new tWholeDataPriceImage_Item());
                }

                wholeData.PriceImageData[idx].Item[0].PaperW = wPriceSheet.RequestInfo.CommonSetting.PaperSizeW;
                wholeData.PriceImageData[idx].Item[0].PaperH = wPriceSheet.RequestInfo.CommonSetting.PaperSizeH;

                // The display order number is zero-padded to eight digits; for example 1234
                // becomes "00001234".
                wPriceSheet.RequestInfo.OrderInfo.OrderFidInfo.OrderNo = wholeData.PriceImageData[idx].RePrintImg.OrderNoDisp.ToString("d8");
                wPriceSheet.RequestInfo.OrderInfo.OrderPriority = (int)wholeData.PriceImageData[idx].RePrintImg.Priority;
                #endregion ezsm

        /////////
        // ORDER INFO OrderInfo
        // SetOrderInfo からの移管
        /////////
        #region SetOrderInfo

                #region Exceptions
        try
        {
	        m_OrderLog.LogToMemory(3, String.Format("[PRICESHEET]  RePriceSheetOrderReq()  Set Order Info  OrderID : {0}", orderID));
	        wPriceSheet.RequestInfo.OrderInfo.PchNo = printCHData.m_FPrintChNo;
	        // The channel name is the first entry of m_VMeishou, or empty when that list has none.
	        if(printCHData.m_VMeishou.Count>0){wPriceSheet.RequestInfo.OrderInfo.PchStr = printCHData.m_VMeishou[0];}
	        else{wPriceSheet.RequestInfo.OrderInfo.PchStr = string.Empty;}
            // A film ID is sent only for FPS_24 input and only when the reprint carries one; just
            // the first FID is copied, into fid[0].
            if (mediaType[0] == global::OutImageCreate.Price.PriceSettingIf.PriceSettingIf.eInpMediaKind.FPS_24 && wholeData.PriceImageData[idx].RePrintImg.FIDNo.Count > 0)
	        {
	            wPriceSheet.RequestInfo.OrderInfo.OrderFidInfo.fid.Add(new ZENROTIX.OutImageCreate.Price.PriceSheet.PriceSheetCmnDataDef.T_FidData());
                wPriceSheet.RequestInfo.OrderInfo.OrderFidInfo.fid[0].Upper = wholeData.PriceImageData[idx].RePrintImg.FIDNo[0].Upper;
		        wPriceSheet.RequestInfo.OrderInfo.OrderFidInfo.fid[0].Lower = wholeData.PriceImageData[idx].RePrintImg.FIDNo[0].Lower;
	        }

	        // Index i of PrtPrice pairs with mediaType[i]. Since PrtPrice has at most one entry,
	        // at most one MediaInputInfo is added, and the repeated never-print check matches the
	        // one that filled PrtPrice.
	        for (int i = 0; i < PrtPrice.Count; i++)
	        {
                if (wholeData.PriceImageData[idx].PriceSetting != ePriceSetting.AlwaysNotPrint
                && wholeData.PriceImageData[idx].PriceSetting != ePriceSetting.AlwaysNotPrintPDF)
                {
                    wPriceSheet.RequestInfo.MediaInputInfo.Add(new ZENROTIX.OutImageCreate.Price.PriceSheet.PriceSheetCmnDataDef.T_MediaInputInfo());
                    wPriceSheet.RequestInfo.MediaInputInfo[i].MediaKind = (UInt32)mediaType[i];
                    wPriceSheet.RequestInfo.MediaInputInfo[i].Price = PrtPrice[i];
                }
	        }
        }
        catch (Exception e)
        {
	        m_OrderLog.LogToMemory(0, String.Format("[PRICESHEET]RePriceSheetOrderReq() Exception {1} : Set Order Info : OrderID={0}", orderID, e.Message));
	        CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
	        return false;
        }

        #endregion Exceptions

        #endregion SetOrderInfo

        /////////
        // プリント＋メディア出力情報 このif内で使う変数ppiのみ割り当て。
        /////////
        #region SetPrintOutInfo

        #region Exceptions
        try
        {
            // ppi[0] is only indexed inside the C, P and H blocks, each of which requires a
            // positive count, and any positive count makes sure PrintOutputInfo[0] was created
            // just before.
            var ppi = wPriceSheet.RequestInfo.PrintOutputInfo;

	        int ePrintKind;
	        // The print channel number range picks the numeric print kind: 301–400 gives 3,
	        // 401–500 gives 1, 501–600 gives 2, and anything else gives 0. For example, channel
	        // 450 yields 1.
	        if (printCHData.m_FPrintChNo >= 301 && printCHData.m_FPrintChNo <= 400)
	        { ePrintKind = 3; }
	        else if (printCHData.m_FPrintChNo >= 401 && printCHData.m_FPrintChNo <= 500)
	        { ePrintKind = 1; }
	        else if (printCHData.m_FPrintChNo >= 501 && printCHData.m_FPrintChNo <= 600)
	        { ePrintKind = 2; }
	        else
	        { ePrintKind = 0; }

            //出力プリント枚数情報
            if (wholeData.PriceImageData[idx].RePrintImg.CPHPrintCount[0].C_PrintCount > 0
            || wholeData.PriceImageData[idx].RePrintImg.CPHPrintCount[0].P_PrintCount > 0
            || wholeData.PriceImageData[idx].RePrintImg.CPHPrintCount[0].H_PrintCount > 0
	        || wholeData.PriceImageData[idx].RePrintImg.OutIndexCount > 0)
	        {
                // PrintOutputInfo[0] is created and given the print kind whenever any C, P or H
                // count or the index count is positive. Only the first CPHPrintCount entry is
                // read, and an empty list throws, so the method returns false.
                if (wPriceSheet.RequestInfo.PrintOutputInfo.Count == 0)
		        {
                    wPriceSheet.RequestInfo.PrintOutputInfo.Add(new ZENROTIX.OutImageCreate.Price.PriceSheet.PriceSheetCmnDataDef.T_PrintOutputInfo());
		        }
                wPriceSheet.RequestInfo.PrintOutputInfo[0].PrintKind = ePrintKind; //プリント種類
	        }

	        if (wholeData.PriceImageData[idx].RePrintImg.CPHPrintCount[0].C_PrintCount > 0)
	        {
		        // The C-size unit price uses the same channel ranges mapped to the price kinds
		        // PhotoBook, ClassPhoto, Pano or Normal, so channel 520 is priced as Pano.
		        global::OutImageCreate.Price.PriceSettingIf.PriceSettingIf.ePrintKind PrinterPrintKinds = new global::OutImageCreate.Price.PriceSettingIf.PriceSettingIf.ePrintKind();
		        if (printCHData.m_FPrintChNo >= 301 && printCHData.m_FPrintChNo <= 400)
		        { PrinterPrintKinds = global::OutImageCreate.Price.PriceSettingIf.PriceSettingIf.ePrintKind.PhotoBook; }
		        else if (printCHData.m_FPrintChNo >= 401 && printCHData.m_FPrintChNo <= 500)
		        {	PrinterPrintKinds = global::OutImageCreate.Price.PriceSettingIf.PriceSettingIf.ePrintKind.ClassPhoto;    }
		        else if (printCHData.m_FPrintChNo >= 501 && printCHData.m_FPrintChNo <= 600)
		        { PrinterPrintKinds = global::OutImageCreate.Price.PriceSettingIf.PriceSettingIf.ePrintKind.Pano;    }
		        else
		        { PrinterPrintKinds = global::OutImageCreate.Price.PriceSettingIf.PriceSettingIf.ePrintKind.Normal; }

		        //Cサイズ価格
                ZENROTIX.OutImageCreate.Price.PriceSheet.PriceSheetCmnDataDef.T_PrintSizeOutputInfo Size_c = new ZENROTIX.OutImageCreate.Price.PriceSheet.PriceSheetCmnDataDef.T_PrintSizeOutputInfo();
	            // The name falls back to empty when the C-size setting lists no print name; the P
	            // and H blocks below follow the same rule.
	            Size_c.Name = printCHData.m_FPrint_Setting.m_FPrint_C_Size.m_VPrint_Name.Count > 0 ? printCHData.m_FPrint_Setting.m_FPrint_C_Size.m_VPrint_Name[0] : string.Empty;
		        // Size codes are fixed per slot: 0 for C, 1 for P and 2 for H.
		        Size_c.Size = 0;
                Size_c.Cnt = wholeData.PriceImageData[idx].RePrintImg.CPHPrintCount[0].C_PrintCount; //出力枚数
		        Size_c.Price = this.priceSettingIf.GetPrintPrice(printCHData.m_FPrintChNo, PrinterPrintKinds);	//出力単価c_Kakaku送信するCデータ(C,Pデータが使われる)。
                ppi[0].PrintInfo.Add(Size_c);
	        }

	        if (wholeData.PriceImageData[idx].RePrintImg.CPHPrintCount[0].P_PrintCount > 0)
	        {
		        //Pサイズ価格
                ZENROTIX.OutImageCreate.Price.PriceSheet.PriceSheetCmnDataDef.T_PrintSizeOutputInfo Size_p = new ZENROTIX.OutImageCreate.Price.PriceSheet.PriceSheetCmnDataDef.T_PrintSizeOutputInfo();
		        Size_p.Name = printCHData.m_FPrint_Setting.m_FPrint_P_Size.m_VPrint_Name.Count > 0 ? printCHData.m_FPrint_Setting.m_FPrint_P_Size.m_VPrint_Name[0] : string.Empty;
		        Size_p.Size = 1;
                Size_p.Cnt = wholeData.PriceImageData[idx].RePrintImg.CPHPrintCount[0].P_PrintCount; //Pサイズ出力枚数
		        // Unlike C size, P size is always priced as PhotoBookHagaki and H size as Hard,
		        // whatever the channel range.
		        Size_p.Price = this.priceSettingIf.GetPrintPrice(printCHData.m_FPrintChNo, global::OutImageCreate.Price.PriceSettingIf.PriceSettingIf.ePrintKind.PhotoBookHagaki);	//出力単価c_Kakaku送信するCデータ(C,Pデータが使われる)。
                ppi[0].PrintInfo.Add(Size_p);
	        }

	        if (wholeData.PriceImageData[idx].RePrintImg.CPHPrintCount[0].H_PrintCount > 0)
	        {
		        //Hサイズ価格
                ZENROTIX.OutImageCreate.Price.PriceSheet.PriceSheetCmnDataDef.T_PrintSizeOutputInfo Size_h = new ZENROTIX.OutImageCreate.Price.PriceSheet.PriceSheetCmnDataDef.T_PrintSizeOutputInfo();
		        Size_h.Name = printCHData.m_FPrint_Setting.m_FPrint_H_Size.m_VPrint_Name.Count > 0 ? printCHData.m_FPrint_Setting.m_FPrint_H_Size.m_VPrint_Name[0] : string.Empty;
		        Size_h.Size = 2;
                Size_h.Cnt = wholeData.PriceImageData[idx].RePrintImg.CPHPrintCount[0].H_PrintCount; //Hサイズ出力枚数
		        Size_h.Price = this.priceSettingIf.GetPrintPrice(printCHData.m_FPrintChNo, global::OutImageCreate.Price.PriceSettingIf.PriceSettingIf.ePrintKind.Hard);	//出力単価c_Kakaku送信するCデータ(C,Pデータが使われる)。
                ppi[0].PrintInfo.Add(Size_h);
	        }

            // Makes sure PrintOutputInfo[0] exists even with no prints or index sheets, so the
            // request always carries one print output entry; in that case PrintKind is never
            // assigned.
            if (wPriceSheet.RequestInfo.PrintOutputInfo.Count == 0)
	        {
	   		    wPriceSheet.RequestInfo.PrintOutputInfo.Add(new ZENROTIX.OutImageCreate.Price.PriceSheet.PriceSheetCmnDataDef.T_PrintOutputInfo());
            }
	        if (wholeData.PriceImageData[idx].RePrintImg.OutIndexCount > 0)
	        {
                // indexPrintPrice and indexCount were filled together, so index i is valid in both
                // lists.
                for (int i = 0; i < indexPrintPrice.Count; i++)
		        {
                    wPriceSheet.RequestInfo.PrintOutputInfo[0].IndexOutputInfo.Add(new ZENROTIX.OutImageCreate.Price.PriceSheet.PriceSheetCmnDataDef.T_IndexOutputInfo());
                    wPriceSheet.RequestInfo.PrintOutputInfo[0].IndexOutputInfo[i].Price = indexPrintPrice[i];
                    wPriceSheet.RequestInfo.PrintOutputInfo[0].IndexOutputInfo[i].IndexCnt = indexCount[i];
		        }
	        }
        }
        catch (Exception e)
        {
	        m_OrderLog.LogToMemory(0, String.Format("[PRICESHEET]SetPrintOutInfo() Exception {1} : OrderID={0}", orderID, e.Message));
	        CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
	        return false;
        }

        #endregion Exceptions

        #endregion SetPrintOutInfo

        /////////
        //メディア出力情報	SetOutputMediaInfo からの移管
        /////////
        #region SetOutputMediaInfo

        #region Exceptions
        try
        {
            // Media output is priced only when the reprint has at least one output media entry,
            // and only the first entry is used throughout.
            if (wholeData.PriceImageData[idx].RePrintImg.OutMedia.Count > 0)	//メディア出力の対象がある場合
	        {
                // Media prices come from the loaded media output price XML, and the service type
                // comes from the media output config XML.
                MediaOutPrice mediaOutPrice = CCommonMediaOutPriceXml.MediaOutPriceXml;
                MediaOutConfig mediaOutConfig = CCommonMediaOutConfigXml.MediaOutConfigXml;

                wPriceSheet.RequestInfo.MediaOutputInfo.Add(new ZENROTIX.OutImageCreate.Price.PriceSheet.PriceSheetCmnDataDef.T_MediaOutputInfo());
                // media is the position of the entry just added, which is 0 when MediaOutputInfo
                // was empty.
                int media = wPriceSheet.RequestInfo.MediaOutputInfo.Count - 1;
		        UInt32 price1 = 0;
		        UInt32 price2 = 0;
		        string m_strOutService = string.Empty;

		        //メディアサービス名から、サービスの種類を取得
                if (wholeData.PriceImageData[idx].RePrintImg.OutMedia.Count > 0)	//メディア出力の対象がある場合
		        {
                    // The service type is the m_FType of the config service whose name matches the
                    // first output media's service name. The last match wins, and with no match it
                    // stays empty.
                    for (int idxCfg = 0; idxCfg < mediaOutConfig.m_VMediaOutService.Count; idxCfg++)
			        {
                        if (mediaOutConfig.m_VMediaOutService[idxCfg].m_FName == wholeData.PriceImageData[idx].RePrintImg.OutMedia[0].OutMediaServiceName)
				        {
                            m_strOutService = mediaOutConfig.m_VMediaOutService[idxCfg].m_FType;
				        }
			        }
                }

                // With no price table at all, the media line is still sent with its counts and
                // names, but all three prices are zero.
                if (mediaOutPrice.m_VMediaOutPriceInfo.Count == 0)
		        {
			        //もしサービスを設定するような場合は、CD/DL合計で設定可能なサービスの上限を越えないようにチェックが必要。
                    m_OrderLog.LogToMemory(1, "[PRICESHEET] RePriceSheetOrderReq() : mediaOutPrice.m_VMediaOutPriceInfo.Count == 0");
                    int i = wPriceSheet.RequestInfo.MediaOutputInfo.Count - 1;
                    if (wholeData.PriceImageData[idx].RePrintImg.OutMedia.Count > 0)
			        {
                        wPriceSheet.RequestInfo.MediaOutputInfo[i].MediaCnt = wholeData.PriceImageData[idx].RePrintImg.OutMedia[0].OutMediaRept;
                        wPriceSheet.RequestInfo.MediaOutputInfo[i].ServiceStr = wholeData.PriceImageData[idx].RePrintImg.OutMedia[0].OutMediaServiceName;
                        wPriceSheet.RequestInfo.MediaOutputInfo[i].MediaName = m_strOutService;
                        wPriceSheet.RequestInfo.MediaOutputInfo[i].ImgCnt = wholeData.PriceImageData[idx].RePrintImg.OutMedia[0].OutImageCount;
			        }
                    wPriceSheet.RequestInfo.MediaOutputInfo[i].StdPrice = 0;
                    wPriceSheet.RequestInfo.MediaOutputInfo[i].MediaPrice = 0;
                    wPriceSheet.RequestInfo.MediaOutputInfo[i].ImgPrice = 0;
		        }
		        else
		        {
			        //設定XMLから、指定したメディア出力名の媒体出力価格を取得
                    for (int indx_Price = 0; indx_Price < mediaOutPrice.m_VMediaOutPriceInfo.Count; indx_Price++)
			        {
                        if (wholeData.PriceImageData[idx].RePrintImg.OutMedia.Count > 0)
				        {

                            // A zero repeat count or a zero image count drops media output
                            // completely: the else branch clears MediaOutputInfo, and each later
                            // iteration clears it again.
                            if (wholeData.PriceImageData[idx].RePrintImg.OutMedia[0].OutMediaRept != 0 &&
                                wholeData.PriceImageData[idx].RePrintImg.OutMedia[0].OutImageCount != 0)
					        {
                                //コンフィグと注文情報のメディア出力名の一致チェック
                                if (mediaOutPrice.m_VMediaOutPriceInfo[indx_Price].m_FName == wholeData.PriceImageData[idx].RePrintImg.OutMedia[0].OutMediaServiceName)
							        {
								        //取得した媒体出力名でヒットしたデータの価格設定状態をチェック
                                        if (mediaOutPrice.m_VMediaOutPriceInfo[indx_Price].m_VBasePrice.Count == 0)
								        {
									        //基本価格
                                            mediaOutPrice.m_VMediaOutPriceInfo[indx_Price].m_VBasePrice.Add(new BasePrice());
                                            // Missing base, media, image, video and PC price
                                            // entries are filled with zero-priced entries in the
                                            // loaded price data, so every [0] read below succeeds.
                                            mediaOutPrice.m_VMediaOutPriceInfo[indx_Price].m_VBasePrice[0].m_FPrice1 = 0;
                                            mediaOutPrice.m_VMediaOutPriceInfo[indx_Price].m_VBasePrice[0].m_FPrice2 = 0;
								        }
                                        if (mediaOutPrice.m_VMediaOutPriceInfo[indx_Price].m_VMediaPrice.Count == 0)
								        {
									        //メディア媒体代
                                            mediaOutPrice.m_VMediaOutPriceInfo[indx_Price].m_VMediaPrice.Add(new MediaPrice());
                                            mediaOutPrice.m_VMediaOutPriceInfo[indx_Price].m_VMediaPrice[0].m_FPrice1 = 0;
                                            mediaOutPrice.m_VMediaOutPriceInfo[indx_Price].m_VMediaPrice[0].m_FPrice2 = 0;
								        }
                                        if (mediaOutPrice.m_VMediaOutPriceInfo[indx_Price].m_VImagePrice.Count == 0)
								        {
									        //画像枚数
                                            mediaOutPrice.m_VMediaOutPriceInfo[indx_Price].m_VImagePrice.Add(new ImagePrice());
                                            mediaOutPrice.m_VMediaOutPriceInfo[indx_Price].m_VImagePrice[0].m_FPrice1 = 0;
                                            mediaOutPrice.m_VMediaOutPriceInfo[indx_Price].m_VImagePrice[0].m_FPrice2 = 0;
								        }
                                        // PriceSystem 0 selects the first price column and marks
                                        // the entry OptionOFF; any other value selects the second
                                        // column and marks it OptionON. For example, PriceSystem 1
                                        // with a media Price2 of 300 gives price1 = 300. This
                                        // overwrites PriceSetting after the input-media check at
                                        // the top has already read it.
                                        uint PriceSystem = wholeData.PriceImageData[idx].RePrintImg.PriceSystem;
                                        if (PriceSystem == 0)
								        {
                                            price1 = mediaOutPrice.m_VMediaOutPriceInfo[indx_Price].m_VMediaPrice[0].m_FPrice1;
                                            price2 = mediaOutPrice.m_VMediaOutPriceInfo[indx_Price].m_VImagePrice[0].m_FPrice1;
                                            wholeData.PriceImageData[idx].PriceSetting = ePriceSetting.OptionOFF;
								        }
								        else
								        {
                                            price1 = mediaOutPrice.m_VMediaOutPriceInfo[indx_Price].m_VMediaPrice[0].m_FPrice2;
                                            price2 = mediaOutPrice.m_VMediaOutPriceInfo[indx_Price].m_VImagePrice[0].m_FPrice2;
                                            wholeData.PriceImageData[idx].PriceSetting = ePriceSetting.OptionON;
								        }
                                        if (mediaOutPrice.m_VMediaOutPriceInfo[indx_Price].m_VVideoPrice.Count == 0)
								        {
									        //動画像
                                            mediaOutPrice.m_VMediaOutPriceInfo[indx_Price].m_VVideoPrice.Add(new VideoPrice());
                                            mediaOutPrice.m_VMediaOutPriceInfo[indx_Price].m_VVideoPrice[0].m_FPrice1 = 0;
                                            mediaOutPrice.m_VMediaOutPriceInfo[indx_Price].m_VVideoPrice[0].m_FPrice2 = 0;
								        }
                                        if (mediaOutPrice.m_VMediaOutPriceInfo[indx_Price].m_VPcPrice.Count == 0)
								        {
									        //PCソフトダウンロード
                                            mediaOutPrice.m_VMediaOutPriceInfo[indx_Price].m_VPcPrice.Add(new PcPrice());
                                            mediaOutPrice.m_VMediaOutPriceInfo[indx_Price].m_VPcPrice[0].m_FPrice1 = 0;
                                            mediaOutPrice.m_VMediaOutPriceInfo[indx_Price].m_VPcPrice[0].m_FPrice2 = 0;
								        }

                                        // The standard price comes from GetBasePrice, fed with
                                        // PriceSystem cast to ePriceSetting and both columns of
                                        // the base, video and PC prices.
                                        wPriceSheet.RequestInfo.MediaOutputInfo[0].StdPrice = this.GetBasePrice((ePriceSetting)(int)wholeData.PriceImageData[idx].RePrintImg.PriceSystem,
                                            mediaOutPrice.m_VMediaOutPriceInfo[indx_Price].m_VBasePrice[0].m_FPrice1,
                                            mediaOutPrice.m_VMediaOutPriceInfo[indx_Price].m_VBasePrice[0].m_FPrice2,
                                            mediaOutPrice.m_VMediaOutPriceInfo[indx_Price].m_VVideoPrice[0].m_FPrice1,
                                            mediaOutPrice.m_VMediaOutPriceInfo[indx_Price].m_VVideoPrice[0].m_FPrice2,
                                            mediaOutPrice.m_VMediaOutPriceInfo[indx_Price].m_VPcPrice[0].m_FPrice1,
                                            mediaOutPrice.m_VMediaOutPriceInfo[indx_Price].m_VPcPrice[0].m_FPrice2);
                                        m_OrderLog.LogToMemory(3, String.Format("[PRICESHEET] ServName = {0}", mediaOutPrice.m_VMediaOutPriceInfo[indx_Price].m_FName));
							        }

                                    // These writes run for every price entry while the counts are
                                    // nonzero, not only for the matching one. Because price1 and
                                    // price2 keep their values between iterations, the final write
                                    // carries the matched entry's prices, or zero when no entry
                                    // matched.
                                    wPriceSheet.RequestInfo.MediaOutputInfo[media].MediaCnt = wholeData.PriceImageData[idx].RePrintImg.OutMedia[0].OutMediaRept;
                                    wPriceSheet.RequestInfo.MediaOutputInfo[media].ServiceStr = wholeData.PriceImageData[idx].RePrintImg.OutMedia[0].OutMediaServiceName;
                                    wPriceSheet.RequestInfo.MediaOutputInfo[media].MediaPrice = price1;
                                    wPriceSheet.RequestInfo.MediaOutputInfo[media].ImgPrice = price2;
                                    wPriceSheet.RequestInfo.MediaOutputInfo[media].MediaName = m_strOutService;
                                    wPriceSheet.RequestInfo.MediaOutputInfo[media].ImgCnt = wholeData.PriceImageData[idx].RePrintImg.OutMedia[0].OutImageCount;
					        }
					        else
					        {
                                wPriceSheet.RequestInfo.MediaOutputInfo.Clear();
					        }
				        }
			        }
		        }
	        }
        }
        catch (Exception e)
        {
	        m_OrderLog.LogToMemory(0, String.Format("[PRICESHEET]SetPrintOutInfo() Exception {1} : OrderID={0}", orderID, e.Message));
	        CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
	        return false;
        }

        #endregion Exceptions

        #endregion SetOutputMediaInfo


        ////
        // ここから、単体で依存関係。
        ////
        /////////
        //	表示用情報の保存		SetPriceImgList からの移管
        /////////
        int indexCntendIdex = 0;

	    // 表示用情報設定
        indexCntendIdex = AddPriceOutImageListItem(ref wholeData, jobID, 0, GetPrinterIndex, GetPaperIndex, wPriceSheet.RequestInfo.CommonSetting);


	    // AddPriceOutImageListItem stores the display entry and returns an index used as Print_No.
	    // Order_ID, Job_ID and Print_No are set from price image entries whose order ID matches;
	    // with several matches the last one wins, and with none they keep their defaults.
	    for (int i = 0; i < wholeData.PriceImageData.Count; i++)
	    {
            if (wholeData.PriceImageData[i].Order_ID == orderID)
		    {
			    wPriceSheet.Order_ID = wholeData.PriceImageData[i].Order_ID;	//ユニークなIDを入れるとこだが、としておきましょう。
			    wPriceSheet.Job_ID = wholeData.PriceImageData[i].JobID;			//ジョブＩＤもセット。
			    wPriceSheet.Print_No = indexCntendIdex;							//プリント[Order/No]を入れるのだが、プリントはプリント枚数の概念がない。価格シートは1シートしか上がってこない。よってPrintTotalNoは1しかありえない。
                                                                //PrintTotalNoに本来入る情報は枚数。よって表示用情報に指定されたPrintNoが交差しないように登録する為のダミーのようなもの。
		    }
	    }

        /////////
        // 画像DL情報を取得
        /////////
        List<string> media_disp_Service = new List<string>();
	    List<bool> media_disp_Active = new List<bool>();
	    // MakePrintOutImageList yields parallel lists of media service names and active flags,
	    // which are passed unchanged to the output request.
	    MainControl.MakePrintOutImageList(wholeData, out media_disp_Service, out media_disp_Active);

        /////////
        //	画像変換/出力要求
        /////////

	    ZENROTIX.OutImageCreate.E_RET_ERR ret_err;
	    // Only the boolean result of OutImageCreateReq_Whole decides success; ret_err is not
	    // examined here.
	    if (this.OutImageCreateReq_Whole(wPriceSheet, out ret_err, false
                            , media_disp_Service, media_disp_Active
                            , ref wholeData, ref orderData , ref screenEvent) == false)
	    {
		    return false;
	    }

	    // wPriceSheetの送信
	    // 同期メソッド
	    return true;
        }


        // 例外処理
        catch (talmevexOrderDispenserDistributionException e)
        {
            // These order exceptions are rethrown as new instances that carry only the message, so
            // the original stack trace does not reach the caller.
            throw new talmevexOrderDispenserDistributionException(e.Message);
        }
        catch (talmevexOrderStateMachineException e)
        {
            throw new talmevexOrderStateMachineException(e.Message);
        }
        catch (talmevexOrderNotExistsDistributionDispenserException e)
        {
            throw new talmevexOrderNotExistsDistributionDispenserException(e.Message);
        }
        catch (talmevexIndexPrintLengthException e)
        {
            // The index print length exception is logged with its stack trace, then a new instance
            // is thrown without the original message.
            m_OrderLog.LogToMemory(0, "[PRICESHEET]" + e.Message + " : " + e.GetType());
            CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
            throw new talmevexIndexPrintLengthException();
        }
        catch (Exception e)
        {
            // Any other exception, including failures in the printer lookup or display refresh,
            // which have no inner try, is logged and reported as false.
            m_OrderLog.LogToMemory(0, String.Format("[PRICESHEET]RePriceSheetOrderReq() Exception {1} : OrderID={0}", orderID, e.Message));
            CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
            return false;

        }
    }
}
}
