/*
 * Handles price-sheet orders for the workflow controller. MakeNewOrderData and OrderBarDisp create
 * such an order and show it on the reception screen, and PriceSheetPrintOutImgReq turns its
 * finished price image into output requests for the configured printer. ReStartReq, EnableAction,
 * UpDateDisp and OrderBarDelete then restart, re-enable, update or remove the order. Screen
 * changes go into the caller's screenEvent list, and state changes are queued as events through
 * m_Queue. Price image entries in wholeData.PriceImageData are matched to an order by Order_ID or
 * by SubOrder_ID, and their IsStop flag is the state shared by the restart and enable paths. Two
 * further helpers build a serial string from an IP address and copy a directory tree.
 */
namespace ZENROTIX.Controller.ManageOrder
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using ZENROTIX.Controller.Common;           //Add 110825
    using ZENROTIX.Controller.Common.XMLACC;    //Add 110825
    using ZENROTIX.Controller.ManageQueue;      //Add 110825
    using ZENROTIX.OutDeviceIf;                 //Add 110825
    using ZENROTIX.Controller.ManageOrder;
    using System.Net;
    using ZENROTIX.COMMON.LOG;
    using ZENROTIX.DB.manageOrder;
    using ZENROTIX.DB;
    using System.Diagnostics;
    ///<summary>WorkFlow Controller</summary>
    public partial class WholeStateMachine
    {
        #region ネットワーク接続機種 EZClick+ 用
        /// <summary>
        /// Builds a serial-number string from IP address text by writing each address byte in the
        /// radix m_ciEZCSerialPlusIPAddrLen and joining the pieces; sSerialNo is the only output.
        /// An IPv6 address yields sixteen pieces instead of four.
        /// </summary>
        private void GetSerialNumber(string qsIPAddress, out string sSerialNo)
        {
            // IPAddress.Parse throws on null or unparsable text, and nothing here catches it.
            IPAddress wIPAddress = IPAddress.Parse(qsIPAddress);

            // Reset before the loop appends to it, so the out value always starts empty.
            sSerialNo = "";

            byte[] IpBytes = wIPAddress.GetAddressBytes();

            // Convert IPAddress Type --> String Type
            string[] ip = new string[IpBytes.Length];
            // The loop walks the bytes from last to first, so for an address a.b.c.d the piece for
            // d comes first and the piece for a last; changing the loop direction would change
            // every serial produced.
            for (int i = IpBytes.Length - 1; i >= 0; i--)
            {
                // Convert.ToString(byte, int) accepts only radix 2, 8, 10 or 16 and throws
                // ArgumentException for any other base.
                string tmp = Convert.ToString(IpBytes[i], m_ciEZCSerialPlusIPAddrLen);
                // Single-digit pieces get a leading zero so each byte adds at least two
                // characters, e.g. "5" becomes "05"; pieces of two or more digits are kept as they
                // are, so the width is not fixed once a radix produces three digits.
                if (tmp.Length == 1)
                {
                    ip[i] = "0" + tmp;
                }
                else
                {
                    ip[i] = tmp;
                }

                // ip keeps each piece at its byte index, but only the joined sSerialNo leaves the
                // method.
                sSerialNo += ip[i];
            }
        }
        #endregion

        /// <summary> ディレクトリを再帰的にコピーする </summary>
        /// <param name="sSrcDirPath">コピー元</param>
        /// <param name="sDstDirPath">コピー先</param>
        public static void CopyDirectory(string sSrcDirPath, string sDstDirPath)
        {
            // コピー先ディレクトリが存在しなければ作成する
            if (Directory.Exists(sDstDirPath) == false)
            {
                // Source attributes are copied only when the target directory is newly created; an
                // existing target keeps its own attributes.
                Directory.CreateDirectory(sDstDirPath);
                //属性もコピー
                File.SetAttributes(sDstDirPath, File.GetAttributes(sSrcDirPath));
            }
            //文字列の最後の文字が'\\'でなかったら'\\'を追加する
            if (sDstDirPath[sDstDirPath.Length - 1] != Path.DirectorySeparatorChar)
            {
                // The trailing separator lets file and subdirectory names be appended below by
                // plain string concatenation.
                sDstDirPath += Path.DirectorySeparatorChar;
            }
            //sSrcDirPathにあるファイルをコピーする
            string[] sFiles = Directory.GetFiles(sSrcDirPath);
            foreach (string file in sFiles)
            {
                // Same-named files in the target are overwritten because the overwrite flag is
                // true; files present only in the target are left in place.
                File.Copy(file, sDstDirPath + Path.GetFileName(file), true);
            }

            //sSrcDirPathにあるディレクトリについて、再帰的に呼び出す
            string[] sDirs = Directory.GetDirectories(sSrcDirPath);
            foreach (string dir in sDirs)
            {
                // Each subdirectory recurses with a target path under sDstDirPath, so the whole
                // tree is rebuilt to any depth, each call creating its own missing target
                // directory first.
                CopyDirectory(dir, sDstDirPath + Path.GetFileName(dir));
            }
        }

        /// <summary>
        /// 画像出力要求
        /// </summary>
        /// <param name="orderID">オーダーID</param>
        /// <param name="wholeData">メモリテーブルデータ</param>
        /// <param name="printChData">プリント設定データ</param>
        /// <param name="jobID">ジョブID</param>
        /// <param name="orderData">注文データ</param>
        /// <param name="orderNoDisp">表示用受付番号</param>
        /// <param name="imgIdx">価格表印刷用wholeDataインデックス</param>
        /// <returns>true=処理成功/false=処理失敗</returns>
        public bool PriceSheetPrintOutImgReq(string orderID, ref tWholeData wholeData, PrintCH_Settings printChData,
            uint jobID, tOrderData orderData, string orderNoDisp, int idx, int imgIdx)
        {
            // The whole request runs inside one try, so any exception, including an out-of-range
            // idx, imgIdx or list index below, is logged and turned into a false return.
            try
            {
                m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET] PriceSheetPrintOutImgReq()  OrderID : {0}  JobID : {1}", orderID, jobID));

                // When no price print list exists, one default entry is created, so in that case
                // only idx 0 is a valid index.
                if (wholeData.PricePrintData == null)
                {
                    wholeData.PricePrintData = new List<tWholeDataPricePrint>();
                    wholeData.PricePrintData.Add(new tWholeDataPricePrint());
                }
                // is1LabelWithPrc and wholeDataPriceImage keep these default values when no
                // completed image for orderID is found.
                Boolean is1LabelWithPrc = false;
                tWholeDataPriceImage wholeDataPriceImage = new tWholeDataPriceImage();

                // The loop has no break, so when several completed entries match orderID, the last
                // one in the list decides the print count, media type, IP address and image used.
                for (int i = 0; i < wholeData.PriceImageData.Count; i++)
                {
                    // An entry counts only when its Order_ID equals orderID and its first Item has
                    // state PRICE_IMAGE_IS_COMPLETION; SubOrder_ID plays no part in this match.
                    if ((orderID == wholeData.PriceImageData[i].Order_ID) && (wholeData.PriceImageData[i].Item.Count > 0) &&
                        (wholeData.PriceImageData[i].Item[0].State == ePriceState.PRICE_IMAGE_IS_COMPLETION))
                    {
                        wholeData.PricePrintData[idx].PriceSheetPrtNum = wholeData.PriceImageData[i].PrintNum;    //価格表印刷数セット
                        wholeData.PricePrintData[idx].InpMediaType = wholeData.PriceImageData[i].InpMediaType;
                        wholeData.PricePrintData[idx].IPAddress = wholeData.PriceImageData[i].IPAddress;
                        is1LabelWithPrc = wholeData.PriceImageData[i].IsSingleLabel;
                        wholeDataPriceImage = wholeData.PriceImageData[i];
                        m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET] Get Print Info  OrderID : {0}  JobID : {1}  IPAddress : {2}", orderID, jobID, wholeDataPriceImage.IPAddress));

                    }
                }

                // paper keeps this default Paper_Info unless the lookup below finds a match, and
                // every break test stops only once m_FPaperName is non-null.
                var paper = new Paper_Info();
                var outPut = new ZENROTIX.OutDeviceIf.OutDeviceIf.T_OUT_IMAGE();

                #region 出力情報セット
                //用紙設定Index取得
                for (int pIdx = 0; pIdx < printChData.m_FPaper_Setting.m_VPaper_Type.Count; pIdx++)
                {
                    //価格表用紙取得
                    if (printChData.m_VPricingSheetPrintSetting.Count > 0)
                    {
                        // When pricing-sheet print settings exist, the paper type comes from the
                        // first of them; otherwise the branch below falls back to the print C size
                        // paper type.
                        if(printChData.m_FPaper_Setting.m_VPaper_Type[pIdx].m_FPaper_Type_No == 
                            printChData.m_VPricingSheetPrintSetting[0].m_FPaper_Type_No)//受付票紙サイズと価格表紙サイズが異なるときがあるため
                        {
                            // Only the first name of the matched paper type is used to look up the
                            // printer's paper list.
                            string paperName = printChData.m_FPaper_Setting.m_VPaper_Type[pIdx].m_VPaperName[0];   //用紙名

                            ALLPRNXML allPrnXml;
                            // The all-printer XML is read from disk again each time a paper type
                            // matches, not once per call.
                            XmlAccess.XMLFile2Struct(CRegAcc.getAllPrinterInfoPath(), out allPrnXml);

                            for (int allPrnIdx = 0; allPrnIdx < allPrnXml.m_VPrinters_Info.Count; allPrnIdx++)
                            {
                                // A printer is chosen when the first entry of its IP address list
                                // equals the IP taken from the price image; other addresses of
                                // that printer are not compared.
                                if (allPrnXml.m_VPrinters_Info[allPrnIdx].m_VIPAddress[0] == wholeData.PricePrintData[idx].IPAddress)//プリンタ名が一致した時点で中断できるように
                                {
                                    for (int paperIdx = 0; paperIdx < allPrnXml.m_VPrinters_Info[allPrnIdx].m_VPaper_Info.Count; paperIdx++)
                                    {
                                        if (allPrnXml.m_VPrinters_Info[allPrnIdx].m_VPaper_Info[paperIdx].m_FPaperName == paperName)
                                        {
                                            paper = allPrnXml.m_VPrinters_Info[allPrnIdx].m_VPaper_Info[paperIdx];
                                            break;
                                        }
                                    }
                                }
                                // Printer scanning stops once a paper is found; a printer with the
                                // right IP but no paper of that name lets the scan continue.
                                if (paper.m_FPaperName != null)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    else if (printChData.m_FPaper_Setting.m_VPaper_Type[pIdx].m_FPaper_Type_No == printChData.m_FPrint_Setting.m_FPrint_C_Size.m_FPaper_Type_No)
                    {
                        // Fallback without pricing-sheet settings: the same printer and paper-name
                        // lookup as above, with the paper type taken from the print C size
                        // setting.
                        string paperName = printChData.m_FPaper_Setting.m_VPaper_Type[pIdx].m_VPaperName[0];   //用紙名

                        ALLPRNXML allPrnXml;
                        XmlAccess.XMLFile2Struct(CRegAcc.getAllPrinterInfoPath(), out allPrnXml);

                        for (int allPrnIdx = 0; allPrnIdx < allPrnXml.m_VPrinters_Info.Count; allPrnIdx++)
                        {
                            if (allPrnXml.m_VPrinters_Info[allPrnIdx].m_VIPAddress[0] == wholeData.PricePrintData[idx].IPAddress)//プリンタ名が一致した時点で中断できるように
                            {
                                for (int paperIdx = 0; paperIdx < allPrnXml.m_VPrinters_Info[allPrnIdx].m_VPaper_Info.Count; paperIdx++)
                                {
                                    if (allPrnXml.m_VPrinters_Info[allPrnIdx].m_VPaper_Info[paperIdx].m_FPaperName == paperName)
                                    {
                                        paper = allPrnXml.m_VPrinters_Info[allPrnIdx].m_VPaper_Info[paperIdx];
                                        break;
                                    }
                                }
                            }
                            if (paper.m_FPaperName != null)
                            {
                                break;
                            }
                        }
                    }

                    // Ends the paper-type loop at the first type that produced a paper; if none
                    // does, paper keeps its default and is still passed on in the request.
                    if (paper.m_FPaperName != null)
                    {
                        break;
                    }
                }
                // imgIdx picks the entry whose SubOrder_ID, when neither null nor empty, becomes
                // the output Order_ID in place of orderID; imgIdx is separate from the entry
                // chosen by the loop above.
                if ((wholeData.PriceImageData[imgIdx].SubOrder_ID != string.Empty) &&
                    (wholeData.PriceImageData[imgIdx].SubOrder_ID != null))//サブオーダーIDが設定されてる場合
                {
                    outPut.Order_ID = wholeData.PriceImageData[imgIdx].SubOrder_ID;
                }
                else
                {
                    outPut.Order_ID = orderID;
                }

                //出力要求の情報設定(01)
                outPut.Job_ID = jobID;
                // PrintOrder needs an element before index 0 is assigned below.
                outPut.PrintOrder.Add(0);

                // Both branches set PrintOrder[0] to 0; only the single-label branch also marks
                // the order's first price print entry as not label-with-price and stores jobID on
                // it.
                if (is1LabelWithPrc == false)
                {
                    outPut.PrintOrder[0] = 0;
                }
                else
                {
                    outPut.PrintOrder[0] = 0;
                    //出力要求の情報設定(01)
                    orderData.PricePrint[0].IsLblWithPrc = false;
                    orderData.PricePrint[0].JobID = jobID;

                    m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET] Not Same IPAddress  OrderID : {0}  JobID : {1}  IPAddress : {2}",
                             orderID, jobID, wholeDataPriceImage.IPAddress));
                }

                //情報出力要求の情報設定(02)
                outPut.PrtInf.Add(new ZENROTIX.OutDeviceIf.OutDeviceIf.T_PRINT_INFO());
                // Exactly one print info entry is built; its values come from the selected price
                // image, printChData, or fixed values such as PRICE_PRINT_NO.
                outPut.PrtInf[0].Resolution = wholeDataPriceImage.Resolution;
                // No Cvp data goes with a price sheet, so both paths are null and the size is
                // zero.
                outPut.PrtInf[0].CvpDataLine1Path = null;
                outPut.PrtInf[0].CvpDataLine2Path = null;
                outPut.PrtInf[0].CvpSize = 0;
                outPut.PrtInf[0].ESPCorrection = printChData.m_FPrint_Setting.m_FPrint_C_Size.m_FRokouichHosei;
                outPut.PrtInf[0].Print_No = PRICE_PRINT_NO;
                // Every pass reads Item[0], so the image path and paper size always come from the
                // first item; with an empty Item list these fields stay unset.
                for (int item = 0; item < wholeDataPriceImage.Item.Count; item++)
                {
                    outPut.PrtInf[0].OutImagePath = wholeDataPriceImage.Item[0].OutImagePath;
                    outPut.PrtInf[0].Paper_H = wholeDataPriceImage.Item[0].PaperH;
                    outPut.PrtInf[0].Paper_W = wholeDataPriceImage.Item[0].PaperW;
                    // The virtual paper width is set equal to the real paper width taken from the
                    // item.
                    outPut.PrtInf[0].VirPaper_W = wholeDataPriceImage.Item[0].PaperW;
                }
                outPut.PrtInf[0].paperInfo = paper;
                // PrintRept is the selected image's PrintNum, the same value stored above as
                // PriceSheetPrtNum.
                outPut.PrtInf[0].PrintRept = wholeDataPriceImage.PrintNum;
                outPut.Order_No_Disp = orderNoDisp;
                // The printing method and the extra frame path are copied only when their lists
                // are non-empty; otherwise the T_PRINT_INFO defaults remain.
                if (printChData.m_FPrint_Setting.m_VPrintingMethod.Count > 0)
                {
                    outPut.PrtInf[0].PrintingMethod = (ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintingMethod)printChData.m_FPrint_Setting.m_VPrintingMethod[0];//印刷方式受け渡し
                }
                if (printChData.m_VPrinterEx_Setting.Count > 0 && printChData.m_VPrinterEx_Setting[0].m_VPrinterEx_Frame_Price_Path.Count > 0)
                {
                    outPut.PrtInf[0].PrinterSettingExFrame = printChData.m_VPrinterEx_Setting[0].m_VPrinterEx_Frame_Price_Path[0];
                }
                #endregion

                // Three output routes follow: EZLab mode sends through OD4EZLab_OutImage, EZSM
                // mode through OD4EZSM_OutImage, and any other mode through OD4P_OutImage.
                if (RunningMode.IsEZLabMode())//EZLab機能ON時は別処理
                {
                    //出力要求のEZLab情報セット
                    outPut.PrtInf[0].EzLabPrtInf = new ZENROTIX.OutDeviceIf.OutDeviceIf.T_EZLAB_PRINT_INFO();
                    outPut.PrtInf[0].EzLabPrtInf.GuiInfo = new Gui_Info();
                    // The EZLab fields are fixed for every price sheet: index image type, media
                    // source, normal print, DAC off and no border.
                    outPut.PrtInf[0].EzLabPrtInf.ImgType = "INDEX";	//画像タイプ
                    outPut.PrtInf[0].EzLabPrtInf.PID = 01;		//プリンタ番号 
                    outPut.PrtInf[0].EzLabPrtInf.FID = 35001;				//フレーム番号
                    outPut.PrtInf[0].EzLabPrtInf.SrcType = "MEDIA";		//接続の種類
                    outPut.PrtInf[0].EzLabPrtInf.PrtType = "NORMAL";		//プリントの種類
                    outPut.PrtInf[0].EzLabPrtInf.dac = "DAC_OFF";
                    outPut.PrtInf[0].EzLabPrtInf.BorderWidth = 0.0;		//ボーダー幅
                    outPut.PrtInf[0].EzLabPrtInf.EZLabPrintSW = 0;
                    outPut.PrtInf[0].EzLabPrtInf.EZLabMediaSW = 0;
                    outPut.PrtInf[0].EzLabPrtInf.IsIndex = 1;
                    // CropInfo is created only if absent, so an existing instance is reused and
                    // its CropRect entries are overwritten.
                    if (outPut.PrtInf[0].EzLabPrtInf.CropInfo == null)
                    {

                        outPut.PrtInf[0].EzLabPrtInf.CropInfo = new ZENROTIX.OutDeviceIf.OutDeviceIf.T_CROP_INFO();
                    }

                    OutImageCreate.OutImageCreate.BitmapInfoStruct bmpInfo;
                    // A failed size read is only logged; the crop rectangle below is still filled
                    // from bmpInfo.
                    if (!OutImageCreate.OutImageCreate.GetBitmapImgSize(outPut.PrtInf[0].OutImagePath, out bmpInfo))
                    {
                        m_OrderLog.LogToMemory(0,
                            "[PRICESHEET][EZLab] DoMicroRotateCropping()  GetBitmapImgSize() Return value : false");
                    }

                    // The crop starts at 0,0 and its extent comes from the bitmap dimensions read
                    // above.
                    outPut.PrtInf[0].EzLabPrtInf.CropInfo.CropRect[0] = 0;		    // r_x
                    outPut.PrtInf[0].EzLabPrtInf.CropInfo.CropRect[1] = 0;		    // r_y
                    outPut.PrtInf[0].EzLabPrtInf.CropInfo.CropRect[2] = bmpInfo.bmpHeight;		// r_w
                    outPut.PrtInf[0].EzLabPrtInf.CropInfo.CropRect[3] = bmpInfo.bmpWidth; 		// r_h

                    OD4EZLab_OutImage(outPut);
                }
                else
                {
                    // Print channel settings for this order are loaded again through
                    // m_manageOrderData; their option settings, not those of printChData, decide
                    // the duplex handling below.
                    PrintCH_Settings cPrintCH_Settings = new PrintCH_Settings();
                    m_manageOrderData.selectPrintCH_SettingsToStruct(orderID, ref cPrintCH_Settings);
                    // Every non-EZLab price sheet uses the LLONG_SIZE print size.
                    outPut.PrtInf[0].printType = ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintSizeSetting.LLONG_SIZE;
                    if (cPrintCH_Settings.m_VOption_Setting.Count > 0)
                    {
                        // Duplex value 1 sends two requests: the image job first, then a second
                        // job derived from a copy of it.
                        if (cPrintCH_Settings.m_VOption_Setting[0].m_FDuplex_Printing == 1)//両面印字の場合(1P)
                        {
                            outPut.PrtInf[0].CollateFrame = false;
                            if (RunningMode.IsEZSMMode())
                            {
                                // In EZSM mode the colour profile is chosen from the printer IP
                                // and paper, the working colour space is RGB, and the image size
                                // comes from the first item.
                                outPut.PtnCms = COrderEZSMDataAcc.GetUsePrinterProfile(wholeData.PricePrintData[idx].IPAddress, outPut.PrtInf[0].paperInfo);
                                outPut.WorkColorSpace = (uint)eWorkColorSpace.WCS_RGB;
                                outPut.PrtInf[0].ImageWidth = (uint)wholeDataPriceImage.Item[0].ImageSize.Width;
                                outPut.PrtInf[0].ImageHeight = (uint)wholeDataPriceImage.Item[0].ImageSize.Height;

                                OD4EZSM_OutImage(outPut);

                            }
                            else
                            {
                                OD4P_OutImage(outPut);
                            }

                            // EZ-Click+用 TEXT 書く画像を出力要求
                            var outPut2ndJob = new ZENROTIX.OutDeviceIf.OutDeviceIf.T_OUT_IMAGE();

                            // Serialising outPut to XML in memory and reading it back gives
                            // outPut2ndJob all values of the first request, so only the fields
                            // changed below differ.
                            XmlAccess.XMLStruct2Mem(outPut, out byte[] srcEPData);
                            XmlAccess.XMLMem2Struct(srcEPData, out outPut2ndJob);

                            // The second job follows the first: PrintOrder goes from 0 to 1,
                            // Print_No from PRICE_PRINT_NO to PRICE_PRINT_NO + 1, and it carries
                            // no image path.
                            outPut2ndJob.PrintOrder[0]++;
                            outPut2ndJob.PrtInf[0].CollateFrame = false;
                            outPut2ndJob.PrtInf[0].OutImagePath = string.Empty;
                            outPut2ndJob.PrtInf[0].Print_No++;
                            if (RunningMode.IsEZSMMode())
                            {
                                // The EZSM second job gets its profile again but keeps the image
                                // width and height copied from the first request.
                                outPut2ndJob.PtnCms = COrderEZSMDataAcc.GetUsePrinterProfile(wholeData.PricePrintData[idx].IPAddress, outPut2ndJob.PrtInf[0].paperInfo);
                                outPut2ndJob.WorkColorSpace = (uint)eWorkColorSpace.WCS_RGB;
                                OD4EZSM_OutImage(outPut2ndJob);

                            }
                            else
                            {
                                OD4P_OutImage(outPut2ndJob);
                            }
                        }
                        else//片面印字の場合(2P)
                        {
                            // Single-sided printing sends one request, set up like the first
                            // duplex job.
                            if (RunningMode.IsEZSMMode())
                            {
                                outPut.PtnCms = COrderEZSMDataAcc.GetUsePrinterProfile(wholeData.PricePrintData[idx].IPAddress, outPut.PrtInf[0].paperInfo);
                                outPut.WorkColorSpace = (uint)eWorkColorSpace.WCS_RGB;
                                outPut.PrtInf[0].ImageWidth = (uint)wholeDataPriceImage.Item[0].ImageSize.Width;
                                outPut.PrtInf[0].ImageHeight = (uint)wholeDataPriceImage.Item[0].ImageSize.Height;

                                OD4EZSM_OutImage(outPut);
                            }
                            else
                            {
                                OD4P_OutImage(outPut);
                            }
                        }
                    }
                    else
                    {
                        // Without option settings, the order is sent as in the single-sided case.
                        if (RunningMode.IsEZSMMode())
                        {
                            outPut.PtnCms = COrderEZSMDataAcc.GetUsePrinterProfile(wholeData.PricePrintData[idx].IPAddress, outPut.PrtInf[0].paperInfo);
                            outPut.WorkColorSpace = (uint)eWorkColorSpace.WCS_RGB;
                            outPut.PrtInf[0].ImageWidth = (uint)wholeDataPriceImage.Item[0].ImageSize.Width;
                            outPut.PrtInf[0].ImageHeight = (uint)wholeDataPriceImage.Item[0].ImageSize.Height;

                            OD4EZSM_OutImage(outPut);
                        }
                        else
                        {
                            OD4P_OutImage(outPut);
                        }
                    }
                }

                // Logs the display number, the output Order_ID (which may be the sub-order ID) and
                // the Order_ID held in the price print entry.
                m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET] OutImage()  OrderID : {0},{1},{2} : JobID : {3}",
                    orderNoDisp, outPut.Order_ID, wholeData.PricePrintData[idx].Order_ID, jobID));

                return true;
            }
            catch (Exception excpt)
            {
                // The message and exception type are logged at level 0, then the stack trace; the
                // caller sees only false.
                m_OrderLog.LogToMemory(0, "[PRICESHEET]PriceSheetPrintOutImgReq() OutImage Exception " + excpt.Message + " : " + excpt.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, excpt.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// 受付画面にオーダー情報を表示
        /// </summary>
        /// <param name="orderID">オーダーID</param>
        /// <param name="wholeData">メモリテーブルデータ</param>
        /// <param name="idx">インデックス</param>
        /// <param name="screenEvent">操作画面メッセージリスト</param>
        /// <param name="orderKind">オーダー種別</param>
        /// <param name="priceSheetCount">印刷件数</param>
        /// <param name="orderNoDisp">表示用受付番号</param>
        /// <returns>true=処理成功/false=処理失敗</returns>
        public bool OrderBarDisp(string orderID, ref tWholeData wholeData, int idx, ref List<object> screenEvent, ZENROTIX.Controller.Common.eOrderKind orderKind, int priceSheetCount, string orderNoDisp, ZENROTIX.Controller.Common.eOpeScreenOrderPriority priority)
        {
            try
            {
                m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET] OrderBarDisp() OrderKind : [{0}]\tMCOPY_ORDER = 2 PLURAL_ORDER = 3 REPRT_ORDER = 4  OrderID : {1}", (uint)orderKind, orderID));
                tOrderData priceOrderData;
                // Builds fresh display and order data for the price-sheet order; its scheduleTime
                // comes from GetEndTime for the given priority and is reused in the CHANGE_ORDER
                // event.
                MakeNewOrderData(out priceOrderData, orderID, priceSheetCount, orderNoDisp, priority);
                m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET][{2}] OrderBarDisp() OrderKind : [{0}]\tMCOPY_ORDER = 2 PLURAL_ORDER = 3 REPRT_ORDER = 4  OrderID : {1}", (uint)orderKind, orderID, priceOrderData.orderData.Order_No_Disp));

                priceOrderData.dispData.OrderKind = orderKind;           // オーダー種別セット

                // Both end marks start as COMPLETION for this order, which shows only the print
                // stage.
                priceOrderData.acquireTblEndMark = eEndMark.COMPLETION;
                priceOrderData.judgeTblEndMark = eEndMark.COMPLETION;
                //オーダー情報表示
                ZENROTIX.Controller.ManageQueue.EventMessageChangeOrder msg;
                // The CHANGE_ORDER event is queued before the screen update; its priority is
                // always NORMAL, since the priority argument affects only the display data and
                // schedule time.
                msg = new EventMessageChangeOrder();
                msg.MessageID = EvtMsg.CHANGE_ORDER;
                msg.Order_ID = orderID;
                msg.procType = EventMessageChangeOrder_procType.CHANGE_STATE;
                msg.state = eWholeDataState.WDS_NONE;
                msg.priority = eWholeDataPriority.NORMAL;
                msg.scheduleTime = priceOrderData.dispData.scheduleTime;
                msg.regOrderType = eRegOrderType.COPY;
                m_Queue.EnqueueEvent(msg);

                // state00 is replaced by a one-element array set to NONE before the display
                // routine reads it.
                priceOrderData.state00 = new eOrderState[1];
                priceOrderData.state00[0] = eOrderState.NONE;
                disp_0x0010_WholeStateMachine(priceOrderData, ref screenEvent, true);

                //メモリテーブル更新(印刷時間更新)
                ZENROTIX.Controller.ManageQueue.EventMessageOrderID orderMsg;
                // ORDER_REV for the same orderID is queued after the display update.
                orderMsg = new EventMessageOrderID();
                orderMsg.MessageID = EvtMsg.ORDER_REV;
                orderMsg.Order_ID = orderID;
                orderMsg.priority = eWholeDataPriority.NORMAL;
                m_Queue.EnqueueEvent(orderMsg);

                // The order data is stored through OrderDataAcc last, after both events are
                // queued; an exception at any earlier step skips the store and returns false.
                OrderDataAcc.UpdateOrderData(orderID, priceOrderData);
                return true;
            }
            catch (Exception excpt)
            {
                m_OrderLog.LogToMemory(0, string.Format("[PRICESHEET][{0}] Exception : OrderBarDisp() : {1}", orderNoDisp, excpt.Message));
                CCommonLog.putLogStackTrace(m_OrderLog, excpt.StackTrace);
                return false;
            }
        }
        /// <summary>オーダーID取得</summary>
        /// <returns>新規オーダーID</returns>
        public string GetNewOrderID()
        {
            // NewGuid yields a random GUID, and ToString uses the default format of 32 hex digits
            // in hyphen-separated groups, 36 characters in total.
            Guid guid = Guid.NewGuid();
            string orderID = guid.ToString();

            return orderID;
        }

        /// <summary>
        /// オーダー情報初期化(価格表オーダー用)
        /// </summary>
        /// <param name="priceOrderData">オーダー情報</param>
        /// <param name="orderID">オーダーID</param>
        /// <param name="priceSheetCount">印刷枚数</param>
        /// <param name="orderNo">表示用受付番号</param>
        /// <returns>true=処理成功/false=処理失敗</returns>
        public bool MakeNewOrderData(out tOrderData priceOrderData, string orderID, int priceSheetCount, string orderNo, ZENROTIX.Controller.Common.eOpeScreenOrderPriority priority)
        {
            // Always returns true; every field not set here keeps the default from the tOrderData
            // and OpeScreenOrder_Item constructors.
            priceOrderData = new tOrderData();
            priceOrderData.dispData = new ZENROTIX.Controller.Common.OpeScreenOrder_Item();
            priceOrderData.dispData.Order_ID = orderID;
            priceOrderData.dispData.Order_No_Disp = orderNo;
            // countAll is the number of sheets and count starts at 0; UpDateDisp later adds to
            // both.
            priceOrderData.dispData.countAll = priceSheetCount;
            priceOrderData.dispData.PRINT.maxValue = 2;
            priceOrderData.dispData.count = 0;
            // Only the PRINT progress is displayed; MEDIA and JUDGE are hidden for price-sheet
            // orders.
            priceOrderData.dispData.PRINT.dispFlag = true;
            priceOrderData.dispData.MEDIA.dispFlag = false;
            priceOrderData.dispData.JUDGE.dispFlag = false;
            priceOrderData.dispData.priority = priority;
            priceOrderData.dispData.Src_Host_Name = "";
            priceOrderData.dispData.eIsHghPrrtyEnbld = ZENROTIX.Controller.Common.eIsHighPriorityEnabled.VALID_HIGH_PRIORITY_FUNCTION;
            priceOrderData.dispData.status_Disp = ZENROTIX.Controller.Common.eOpeScreenOrderStatus.PENDING;//処理中
            priceOrderData.dispData.status_Proc = ZENROTIX.Controller.Common.eOpeScreenOrderStatus.PENDING;//処理中
            // GetEndTime must run after the priority is assigned, because it chooses the schedule
            // time from that priority; an unhandled priority leaves scheduleTime at its default.
            GetEndTime(ref priceOrderData, priceOrderData.dispData.priority);
            // orderData is created only if the constructor left it null; an existing instance is
            // kept and only the fields below are set.
            if (priceOrderData.orderData == null)
            {
                priceOrderData.orderData = new tOrderData_OrderData();
            }
            priceOrderData.orderData.OutPriceSheetSw = ZENROTIX.Controller.Common.eOnOff.ON;    // 価格表印刷スイッチ
            priceOrderData.dispData.isPriceIcon = ZENROTIX.Controller.Common.eIsPriceSheetEnabled.ENABLE;
            priceOrderData.dispData.eIsHghPrrtyEnbld = ZENROTIX.Controller.Common.eIsHighPriorityEnabled.VALID_HIGH_PRIORITY_FUNCTION;
            priceOrderData.dispData.printOrder = 0;
            priceOrderData.orderData.priority = eWholeDataPriority.NORMAL;
            // IsFAD is copied from orderData, so the display flag matches whatever value orderData
            // already holds.
            priceOrderData.dispData.IsFAD = priceOrderData.orderData.IsFAD;

            return true;
        }

        /// <summary>完了予定時刻の取得</summary>
        /// <param name="priceOrderData">オーダー情報</param>
        /// <param name="priority">優先度</param>
        public void GetEndTime(ref tOrderData priceOrderData, ZENROTIX.Controller.Common.eOpeScreenOrderPriority priority)
        {
            // Schedule time is local now plus a minute count from the operator order-control
            // configuration; e.g. at 10:00 with 30 configured minutes, NORMAL gives 10:30.
            // PENDING_EXPRESS is fixed at one day later, and any other priority leaves
            // scheduleTime unchanged.
            switch (priority)
            {
                case ZENROTIX.Controller.Common.eOpeScreenOrderPriority.NORMAL:
                    priceOrderData.dispData.scheduleTime = DateTime.Now.AddMinutes((double)ZENROTIX.Controller.Common.CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FNormal_Finish);
                    break;
                case ZENROTIX.Controller.Common.eOpeScreenOrderPriority.EXPRESS:
                    priceOrderData.dispData.scheduleTime = DateTime.Now.AddMinutes((double)ZENROTIX.Controller.Common.CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FSpecial_express_Finish);
                    break;
                case ZENROTIX.Controller.Common.eOpeScreenOrderPriority.IMMEDIATELY:
                    priceOrderData.dispData.scheduleTime = DateTime.Now.AddMinutes((double)ZENROTIX.Controller.Common.CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FImmediately_Finish);
                    break;
                case ZENROTIX.Controller.Common.eOpeScreenOrderPriority.SLOW:
                    priceOrderData.dispData.scheduleTime = DateTime.Now.AddMinutes((double)ZENROTIX.Controller.Common.CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FSlow_Finsh);
                    break;
                case ZENROTIX.Controller.Common.eOpeScreenOrderPriority.PENDING_EXPRESS:
                    priceOrderData.dispData.scheduleTime = DateTime.Now.AddDays(1);
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// 受付画面からオーダー情報を削除
        /// </summary>
        /// <param name="orderID">オーダーID</param>
        /// <param name="screenEvent">操作画面メッセージリスト</param>
        /// <returns>true=処理成功/false=処理失敗</returns>
        public bool OrderBarDelete(string orderID, ref List<object> screenEvent)
        {
            try
            {
                // The EZC end flag is set only when CENetSetting.Info4 is true; the delete steps
                // below run either way.
                if (CENetSetting.Info4)
                {
                    m_manageEZiSClickData.SetEzcEndFlg(orderID);    //EZC:完了フラグをセットする
                }
                ZENROTIX.Controller.Common.OpeScreenOrderID opeOrderID = new ZENROTIX.Controller.Common.OpeScreenOrderID();
                opeOrderID.messageID = ZENROTIX.Controller.Common.eOpeScrnMessage.A17_ORDER_DELETE;
                opeOrderID.Order_ID = orderID;
                // The screen delete message goes into the caller's list first, then the
                // ORDER_DELETE event is queued with ExInfo NOT_ORDER_WIN.
                screenEvent.Add(opeOrderID);

                ZENROTIX.Controller.ManageQueue.EventMessageOrderID msg;
                msg = new EventMessageOrderID();
                msg.MessageID = EvtMsg.ORDER_DELETE;
                msg.Order_ID = orderID;
                msg.ExInfo = eEventMessageOrderID.NOT_ORDER_WIN;
                m_Queue.EnqueueEvent(msg);

                return true;
            }
            catch (Exception excpt)
            {
                m_OrderLog.LogToMemory(0, string.Format("[PRICESHEET]OrderBarDelete() Exception {1} : orderID={0}", orderID, excpt.Message));
                CCommonLog.putLogStackTrace(m_OrderLog, excpt.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// ラボ再開要求
        /// </summary>
        /// <param name="wholeData">メモリテーブルデータ</param>
        /// <param name="orderID">オーダーID</param>
        /// <param name="orderData">注文データ</param>
        /// <param name="screenEvent">操作画面メッセージリスト</param>
        /// <returns>true=処理成功/false=処理失敗</returns>
        public bool ReStartReq(ref tWholeData wholeData, string orderID, ref tOrderData orderData, ref List<object> screenEvent)
        {
            try
            {
                // Each entry is matched by SubOrder_ID when it is not null, otherwise by Order_ID;
                // unlike PriceSheetPrintOutImgReq, an empty SubOrder_ID is still used as the key,
                // so such an entry matches only an empty orderID.
                for (int index = 0; index < wholeData.PriceImageData.Count; index++)
                {
                    string id;
                    if (wholeData.PriceImageData[index].SubOrder_ID != null)//サブオーダーIDが設定されてる場合
                    {
                        id = wholeData.PriceImageData[index].SubOrder_ID;
                    }
                    else
                    {
                        id = wholeData.PriceImageData[index].Order_ID;
                    }
                    if (id == orderID)
                    {
                        // For each match, the stop flag is cleared, the printer error is handled
                        // and the job is restarted through m_OD4P with the entry's JobID before
                        // the screen is updated; several matching entries repeat all of these
                        // steps.
                        wholeData.PriceImageData[index].IsStop = false;
                        this.procPrinterError(orderData);
                        m_OD4P.Restart(wholeData.PriceImageData[index].JobID, (ushort)0, (ushort)0);
                        orderData.dispData.status_Disp = ZENROTIX.Controller.Common.eOpeScreenOrderStatus.PENDING;//処理中
                        orderData.dispData.status_Proc = ZENROTIX.Controller.Common.eOpeScreenOrderStatus.PENDING;//処理中
                        // state00 becomes a one-element array holding PROCESSING and the error
                        // flag is cleared, so the display routine receives the order as running
                        // and operable.
                        orderData.state00 = new eOrderState[1];
                        orderData.dispData.operationEnable = true;
                        orderData.dispData.errFlag = 0;
                        orderData.state00[0] = eOrderState.PROCESSING;
                        disp_0x0010_WholeStateMachine(orderData, ref screenEvent, true);
                    }
                }
                // Returns true even when no entry matched, in which case nothing is restarted.
                return true;
            }
            catch (Exception excpt)
            {
                m_OrderLog.LogToMemory(0, string.Format("[PRICESHEET]ReStartReq() Exception {1} : orderID={0}", orderID, excpt.Message));
                CCommonLog.putLogStackTrace(m_OrderLog, excpt.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// オーダー情報を有効表示
        /// </summary>
        /// <param name="orderID">オーダーID</param>
        /// <param name="wholeData">メモリテーブルデータ</param>
        /// <param name="screenEvent">操作画面メッセージリスト</param>
        /// <param name="isGreen">緑操作かどうか</param>
        /// <returns>true=処理成功/false=処理失敗</returns>
        public bool EnableAction(string orderID, ref tWholeData wholeData, ref List<object> screenEvent, bool isGreen)
        {
            try
            {
                // Entries are matched by the same SubOrder_ID-or-Order_ID rule as in ReStartReq.
                for (int index = 0; index < wholeData.PriceImageData.Count; index++)
                {
                    string orderId;
                    if (wholeData.PriceImageData[index].SubOrder_ID != null)//サブオーダーIDが設定されてる場合
                    {
                        orderId = wholeData.PriceImageData[index].SubOrder_ID;
                    }
                    else
                    {
                        orderId = wholeData.PriceImageData[index].Order_ID;
                    }
                    if (orderId == orderID)
                    {
                        // The A21 message is sent only for a stopped entry, and IsStop is cleared
                        // with it, so a second call sends nothing until the entry is stopped
                        // again.
                        if (wholeData.PriceImageData[index].IsStop)
                        {
                            ZENROTIX.Controller.Common.OpeScreenOrderID enableActionMsg = new ZENROTIX.Controller.Common.OpeScreenOrderID();
                            enableActionMsg.Order_ID = orderID;
                            enableActionMsg.messageID = ZENROTIX.Controller.Common.eOpeScrnMessage.A21_ENABLE_ACTIVE_ORDER;
                            screenEvent.Add(enableActionMsg);
                            wholeData.PriceImageData[index].IsStop = false;
                            m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET] 操作有効 : orderID : {0}", orderID));
                        }
                    }
                }
                // Returns true whether or not any entry matched.
                return true;
            }
            catch (Exception excpt)
            {
                m_OrderLog.LogToMemory(0, string.Format("[PRICESHEET]EnableAction() Exception {1} : orderID={0}", orderID, excpt.Message));
                CCommonLog.putLogStackTrace(m_OrderLog, excpt.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Adds each delta to the order's display counters instead of replacing them; e.g.
        /// PRINT.value 1 with value 1 becomes 2, and countAll 3 with countAll 0 stays 3. Negative
        /// arguments lower the counters, and the result is always true.
        /// </summary>
        public bool UpDateDisp(ref tOrderData orderData, int priceNum, ref List<object> screenEvent,
            int value, int maxValue, int count, int countAll)
        {
            orderData.dispData.PRINT.value += value;
            orderData.dispData.PRINT.maxValue += maxValue;
            orderData.dispData.count += count;
            orderData.dispData.countAll += countAll;
            return true;
        }
    }
}
