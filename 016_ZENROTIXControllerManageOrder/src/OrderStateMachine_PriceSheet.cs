/*
 * Builds and sends a price-sheet print job for one order, then decides what an order in the
 * label/index print wait state does next. PriceSheetPrintOutputReq picks a printer job ID, starts
 * a new output job unless a recorded job on the price image's printer can be reused, looks up
 * paper info for the configured price-sheet paper type, and then sends the image with a computed
 * print order. Job starts and image output go to the EZLab, EZSM or default output-device
 * routines, chosen by RunningMode. The ref structs carry results back to the caller:
 * orderData.printTbl and orderData.PricePrint[0] are updated, and so are matching
 * wholeData.PricePrintData entries. procPRINT_WAIT_LABELINDEX__EVENT_ACQUIRE_PRINT_OUTIMAGE_LIST
 * either hands the order to ProcLabelIndexPrint or, once eRV_CheckPrinting returns 0, moves it to
 * PRINT_WAIT_PRICESHEET or requests the end of the job.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using Npgsql;
using NpgsqlTypes;

using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.ManageAPCM;
using ZENROTIX.DB;
using ZENROTIX.DB.manageOrder;
using ZENROTIX.OutDeviceIf;
using ZENROTIX.OutImageCreate;

namespace ZENROTIX.Controller.ManageOrder
{
    /// <summary>
    /// OrderStateMachine の動作状態に関する処理を担当するクラス
    /// </summary>
    public partial class OrderStateMachine
    {
        #region パブリックメソッド：プリントアウト(フィニッシャー)に関するメソッド
        /// <summary>
        /// 価格シートの印刷指示を出します。
        /// </summary>
        public bool PriceSheetPrintOutputReq(
            string orderID                                  // 指定申込ID
            , ref tWholeData wholeData                      // 指定全体データ構造体
            , PrintCH_Settings printChData                  // テーブルデータは変化しないため変更対象から除外（Settings）
            , ref tOrderData orderData                      // 指定申し込みデータ構造体
            , tWholeDataPriceImage priceImage               // テーブルデータは変化しないため変更対象から除外（価格シートファイル出力データ）
            )
        {

            #region ペーパー関連

            // 印刷用に渡すペーパー情報
            Paper_Info lPrinterPaperKind = new Paper_Info();

            // Job ID shared by the start-job request and the image request; it is chosen in stages
            // below, and each later stage may replace the value set by an earlier one.
            uint uInitPrinterJobID = 0;

            // With no print job recorded yet for the order, print types 4 and 2 get a fresh ID.
            // AddJobID_Print runs before GetJobID_Print, so the value read reflects that call, and
            // 10 is added to it (a returned 100 gives 110). Other print types use the price
            // image's own JobID.
            if (orderData.printTbl.Count == 0)
            {
                // 毎回新規でAddJobIDを作る
                if ((orderData.orderData.Printtype == 4) || (orderData.orderData.Printtype == 2))
                {
                    wholeData.AddJobID_Print();
                    uInitPrinterJobID = wholeData.GetJobID_Print() + 10u;
                }
                else
                {
                    uInitPrinterJobID = priceImage.JobID;
                }
            }
            else
            {
                // When jobs are recorded, the starting value is the first recorded job's ID plus
                // 10 (200 gives 210). The printer searches below may still replace it.
                uInitPrinterJobID = orderData.printTbl[0].Job_ID + 10;
            }

            // 全パス
            if ((orderData.orderData.ePassKomaPrint == eAllPath.PRICE_SHEET_PRINT_ON) && (55101 <= uInitPrinterJobID) && (0 < orderData.printOutImageTbl.Count))
            {
                // In all-pass mode, when the chosen ID is at least 55101 and an output image is
                // already recorded, the first recorded output image's job ID is used instead. Both
                // values are logged.
                uint before_printerJobID = uInitPrinterJobID;
                uInitPrinterJobID = orderData.printOutImageTbl[0].Job_ID;
                this.m_OrderLog.LogToMemory(eLogLevel.verbose, string.Format("[PRICESHEET][{0}] PriceSheetPrintOutputReq()  *-*-*- 全パス -*-*-*   変更前の JobID : {1},  変更後の JobID : {2}"
                                                                            , orderData.dispData.Order_No_Disp, before_printerJobID, uInitPrinterJobID));
            }
            // ペーパーの情報を価格シート表示の印刷で使用するプリンタが保持しているかどうか
            bool bFindedPrinter = false;

            #endregion

            // プリンターの取得
            try
            {
                this.m_OrderLog.LogToMemory(eLogLevel.verbose, string.Format("[PRICESHEET][{0}] PriceSheetPrintOutputReq()", orderData.dispData.Order_No_Disp));

                // 先行印刷を行っているかどうか
                bFindedPrinter = false;

                // 先行印刷が行われているかどうかに依存
                if ((orderData.orderData.OutPrintSw == eOnOff.OFF) && (orderData.orderData.OutIndexSw == eOnOff.OFF))
                {
                    // With neither OutPrintSw nor OutIndexSw on, a recorded job on the price
                    // image's IP address is reused. The loop does not break, so the last matching
                    // entry wins.
                    for (int ii = 0; ii < orderData.printTbl.Count; ii++)
                    {
                        if (orderData.printTbl[ii].ipAddress == priceImage.IPAddress)
                        {
                            uInitPrinterJobID = orderData.printTbl[ii].Job_ID;
                            bFindedPrinter = true;
                        }
                    }

                    // If no job matched, the order info is loaded. The printer counts as found
                    // when the first media-out entry's first label has m_FOutLabelSw equal to 1
                    // and the label/index printer IP equals the price image's IP. This holds even
                    // if printTbl has no entry for that IP, in which case the ID from above is
                    // kept.
                    if (bFindedPrinter == false)
                    {
                        Order_Info orderinfo;
                        m_ManageOrderData.selectOrder_InfoToStruct(orderData.orderData.Order_ID, out orderinfo);

                        if (orderinfo.m_VMediaOut_Info.Count > 0 && orderinfo.m_VMediaOut_Info[0].m_VLabel_Info.Count > 0 && orderinfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_FOutLabelSw == 1 && orderData.strLabelIndexPrinterIpAdress == priceImage.IPAddress)
                        {
                            // Unlike the searches above and below, this one takes the first
                            // matching entry.
                            for (int ix = 0; ix < orderData.printTbl.Count; ix++)
                            {
                                if (orderData.printTbl[ix].ipAddress == priceImage.IPAddress)
                                {
                                    uInitPrinterJobID = orderData.printTbl[ix].Job_ID;
                                    break;
                                }
                            }
                            bFindedPrinter = true;
                        }
                    }
                }
                else
                {
                    // With either switch on, the last recorded job on the same IP is reused, with
                    // no label check.
                    for (int ix = 0; ix < orderData.printTbl.Count; ix++)
                    {
                        if (orderData.printTbl[ix].ipAddress == priceImage.IPAddress)
                        {
                            uInitPrinterJobID = orderData.printTbl[ix].Job_ID;
                            bFindedPrinter = true;
                        }
                    }
                }
                
                // 全パスの場合は強制的にfalseにする
                if (orderData.orderData.ePassKomaPrint == eAllPath.PRICE_SHEET_PRINT_ON)
                {
                    // All-pass mode always starts a new job, even when a job on this printer was
                    // found.
                    bFindedPrinter = false;
                }

                #region 印刷スタート

                // A start-job request is built only when no existing job is reused. Otherwise the
                // image sent further down joins the job found above.
                if (bFindedPrinter == false)
                {
                    // A failure anywhere in this block is only logged. The method still goes on to
                    // the paper lookup and the image output.
                    try
                    {
                        // This indexes PricePrint[0], so that list must already hold an entry.
                        // Otherwise the exception is caught below and no job is started.
                        orderData.PricePrint[0].JobID = uInitPrinterJobID;

                        OutDeviceIf.OutDeviceIf.T_START_JOB atStart = new OutDeviceIf.OutDeviceIf.T_START_JOB();
                        this.m_OrderLog.LogToMemory(eLogLevel.verbose, string.Format("[{0}] 問題点 05811 調査  PriceSheetPrintOutputReq()  orderData.orderData.priority : {1}, orderData.dispData.priority : {2}", orderData.orderData.Order_No_Disp, orderData.orderData.priority, orderData.dispData.priority));
                        if (orderData.dispData.Order_No_Disp == string.Empty) { atStart.Order_No_Disp = string.Empty; }
                        else { atStart.Order_No_Disp = orderData.dispData.Order_No_Disp; }
                        if (orderData.orderData == null) { atStart.priority = 2; }
                        else { atStart.priority = (int)orderData.orderData.priority; }
                        atStart.Job_ID = uInitPrinterJobID;
                        atStart.Order_ID = priceImage.Order_ID;
                        atStart.printChStruct = printChData;
                        atStart.ipAddr = priceImage.IPAddress;
                        // Jobの優先度
                        if (priceImage.priority == eWholeDataPriority.IMMEDIATE)
                        {
                            atStart.immediate = true;
                        }
                        else
                        {
                            atStart.immediate = false;
                        }

                        atStart.CopyNum = (int)priceImage.PrintNum;
                        // The job is flagged as neither a label index nor an index print, and not
                        // as a test print or a paused job.
                        atStart.LabelIndexFlag = false;
                        atStart.IndexFlag = false;

                        // 試し印刷 かどうか
                        atStart.IsTestPrint = false;
                        atStart.MediaType = priceImage.InpMediaType;
                        atStart.IsPauseJobFlg = false;        // 一時停止指示

                        Order_Info orderInfo = null;

                        // オーダー情報のプリンタを初期化
                        PRINTERPROFILEINFOXML printerProfileXml = null;

                        // The CMS flag comes from the order's first printer profile when the order
                        // info loads and holds one. Otherwise the common profile from
                        // CCommonPRINTERPROFILEINFOxml is used. Either way the flag is looked up
                        // by the price image's IP.
                        if (m_ManageOrderData.selectOrder_InfoToStruct(orderData.orderData.Order_ID, out orderInfo))
                        {
                            if (orderInfo.m_VPRINTERPROFILEINFOXML != null && orderInfo.m_VPRINTERPROFILEINFOXML.Count > 0)
                            {
                                printerProfileXml = orderInfo.m_VPRINTERPROFILEINFOXML[0];
                            }
                            else
                            {
                                printerProfileXml = CCommonPRINTERPROFILEINFOxml.printerProfileXml;
                            }
                        }
                        else
                        {
                            printerProfileXml = CCommonPRINTERPROFILEINFOxml.printerProfileXml;
                        }

                        CmsData lCmsData = new CmsData(printerProfileXml);

                        atStart.PrinterCmsFlag = lCmsData.GetPrinterCmsFlag(priceImage.IPAddress);

                        // PrinterSettingExOrder stays empty unless the first PrinterEx setting has
                        // at least one order path; only the first path is used.
                        atStart.PrinterSettingExOrder = string.Empty;
                        if (printChData.m_VPrinterEx_Setting.Count > 0 && printChData.m_VPrinterEx_Setting[0].m_VPrinterEx_Order_Path.Count > 0)
                        {
                            atStart.PrinterSettingExOrder = printChData.m_VPrinterEx_Setting[0].m_VPrinterEx_Order_Path[0];
                        }

                        // 両面設定
                        if (0 < orderData.orderData.DuplexPrintingInfo.Count)
                        {
                            // Any duplex printing info makes the job duplex. A Sorting value of 0
                            // turns collate off and any other value turns it on. The duplex copy
                            // count comes from the print settings' m_FOutPrintCount, not from the
                            // price image.
                            atStart.IsDuplexPrinting = true;
                            if (0 == orderData.orderData.DuplexPrintingInfo[0].Sorting)
                                atStart.Collate = false;
                            else
                                atStart.Collate = true;
                            atStart.DuplexPrintingCopyNum = printChData.m_FPrint_Setting.m_FOutPrintCount;
                        }

                        // FAD対応
                        atStart.IsFADJob = orderData.orderData.IsFAD;

                        // In EZLab mode, the device is set to the first configured host name when
                        // one exists. In EZSM mode, the special-print paper length is set on
                        // atStart before the start. Every other mode uses the default route, which
                        // also receives wholeData and orderData.
                        if (RunningMode.IsEZLabMode())
                        {
                            if (0 < CCommonConfigXml.configXml.m_FSystem_Settings.m_VHost_Name.Count)
                            {
                                atStart.ezlab.Device = CCommonConfigXml.configXml.m_FSystem_Settings.m_VHost_Name[0];
                            }
                            this.OD4EZLab_StartOutJob(atStart);
                        }
                        else if (RunningMode.IsEZSMMode())
                        {
                            // スペシャルプリント
                            MainControl.SetSpPrintPaperLength(ref atStart, orderData, wholeData, this.m_ManageOrderData);
                            this.OD4EZSM_StartOutJob(atStart, wholeData);
                        }
                        else
                        {
                            this.OD4P_StartOutJob(atStart, wholeData, orderData);
                        }

                        // The started job is added to printTbl only if no entry already has its
                        // Job_ID, so repeated starts with the same ID do not duplicate entries.
                        bool bGetFlg = false;
                        for (int ii = 0; ii < orderData.printTbl.Count; ii++)
                        {
                            if (orderData.printTbl[ii].Job_ID == atStart.Job_ID)
                            {
                                bGetFlg = true;
                            }
                        }
                        if (false == bGetFlg)
                        {
                            orderData.printTbl.Add(new tOrderDataPrint(atStart.Job_ID, atStart.ipAddr));
                        }
                        // In all-pass mode, each printTbl entry with this job ID gets a new item
                        // whose PrintRep is the price image's PrintNum. The new item is the last
                        // in the list, so its index is Count - 1.
                        if (orderData.orderData.ePassKomaPrint == eAllPath.PRICE_SHEET_PRINT_ON)
                        {
                            for (int ii = 0; ii < orderData.printTbl.Count; ii++)
                            {
                                if (uInitPrinterJobID == orderData.printTbl[ii].Job_ID)
                                {
                                    orderData.printTbl[ii].item.Add(new tOrderDataPrint_Item());
                                    int iPriceItemNo = orderData.printTbl[ii].item.Count - 1;
                                    orderData.printTbl[ii].item[iPriceItemNo].PrintRep = priceImage.PrintNum;
                                }
                            }
                        }
                    }
                    catch (System.Exception excpt)
                    {
                        // The start failure is logged with its type and stack trace, but the
                        // method does not return here.
                        this.m_OrderLog.LogToMemory(eLogLevel.error, "Exception : PriceSheetPrintStartJobReq() StartJob");
                        this.m_OrderLog.LogToMemory(eLogLevel.error, excpt.Message + " : " + excpt.GetType());
                        CCommonLog.putLogStackTrace(this.m_OrderLog, excpt.StackTrace);
                    }
                }
                #endregion

                #region プロファイルコードの取得

                // This finds the paper type whose number equals the first pricing-sheet setting's
                // paper type number and takes its first paper name. The name is then searched for
                // among the printers from ALLPRNXMLMan. An empty m_VPricingSheetPrintSetting or
                // m_VPaperName throws, and the outer catch then returns false.
                for (int i = 0; i < printChData.m_FPaper_Setting.m_VPaper_Type.Count; i++)
                {
                    if (printChData.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No == printChData.m_VPricingSheetPrintSetting[0].m_FPaper_Type_No)
                    {
                        string strPaperName = printChData.m_FPaper_Setting.m_VPaper_Type[i].m_VPaperName[0];
                        ALLPRNXML ainf = ALLPRNXMLMan.get();

                        for (int printerNo = 0; printerNo < ainf.m_VPrinters_Info.Count; printerNo++)
                        {
                            // Outside EZLab mode, a printer matches when its first IP address
                            // equals the price image's IP. In EZLab mode, the IP is ignored and a
                            // printer matches when its first custom machine type name is "EZ
                            // Printer".
                            if ((!RunningMode.IsEZLabMode() && (ainf.m_VPrinters_Info[printerNo].m_VIPAddress[0] == priceImage.IPAddress))
                              || (RunningMode.IsEZLabMode() && (0 < ainf.m_VPrinters_Info[printerNo].m_VCustom_MachineTypeName.Count)
                                                            && (ainf.m_VPrinters_Info[printerNo].m_VCustom_MachineTypeName[0] == "EZ Printer")))
                            {
                                // The first paper on the matched printer with the same name is
                                // stored. The break here leaves only the paper loop.
                                for (int paperNo = 0; paperNo < ainf.m_VPrinters_Info[printerNo].m_VPaper_Info.Count; paperNo++)
                                {
                                    if (ainf.m_VPrinters_Info[printerNo].m_VPaper_Info[paperNo].m_FPaperName == strPaperName)
                                    {
                                        lPrinterPaperKind = ainf.m_VPrinters_Info[printerNo].m_VPaper_Info[paperNo];
                                        break;
                                    }
                                }
                            }

                            // A non-null m_FPaperName is taken as the sign that a paper was found.
                            // It ends the printer loop here and the paper-type loop below.
                            if (lPrinterPaperKind.m_FPaperName != null)
                            {
                                break;
                            }
                        }
                    }

                    if (lPrinterPaperKind.m_FPaperName != null)
                    {
                        break;
                    }
                }

                // In system check mode, a missing paper shows a blocking error box. In any mode,
                // the image is still sent with the Paper_Info as it stands.
                if (CRegAcc.GetSystemCheckMode)
                {
                    if (null == lPrinterPaperKind.m_FPaperName)
                    {
                        System.Windows.Forms.MessageBox.Show("価格シートのペーパー情報がセットされていません",
                                          "システムチェックモード[メインC-010]",
                                          System.Windows.Forms.MessageBoxButtons.OK,
                                          System.Windows.Forms.MessageBoxIcon.Error);
                    }
                }

                #endregion
            }
            catch (Exception excpt)
            {
                // Any exception during printer or paper handling ends the method with false before
                // the image is sent. A job may already have been started above.
                this.m_OrderLog.LogToMemory(eLogLevel.error, "Exception : [PRICEHSEET] PriceSheetPrintOutputReq() Get Printer Info");
                this.m_OrderLog.LogToMemory(eLogLevel.error, excpt.Message + " : " + excpt.GetType());
                CCommonLog.putLogStackTrace(this.m_OrderLog, excpt.StackTrace);
                return false;
            }

            // 印刷開始
            try
            {
                OutDeviceIf.OutDeviceIf.T_OUT_IMAGE atOutImage = new OutDeviceIf.OutDeviceIf.T_OUT_IMAGE();
                atOutImage.Order_ID = orderData.orderData.Order_ID;
                // The image carries the order ID from orderData and the final job ID chosen above.
                atOutImage.Job_ID = uInitPrinterJobID;

                #region ワーク構造体へジョブＩＤを保持
                // Each PricePrintData entry that matches the price image's order and old JobID is
                // rewritten to the final ID. priceImage.JobID is updated only after this loop,
                // because the loop matches on the old value.
                for (int ii = 0; ii < wholeData.PricePrintData.Count; ii++)
                {
                    if (priceImage.Order_ID == wholeData.PricePrintData[ii].Order_ID &&
                        priceImage.JobID == wholeData.PricePrintData[ii].JobID)
                    {
                        wholeData.PricePrintData[ii].JobID = uInitPrinterJobID;
                    }
                }

                priceImage.JobID = uInitPrinterJobID;

                #endregion

                // One print-order slot is created here and filled below.
                atOutImage.PrintOrder.Add(0);
                if (false == orderData.orderData.IsFAD)
                {
                    // プリント済みの出力画像で最大のものを見つけてくる
                    int nTemp = -1;
                    bool bAddFlag = false;
                    // For non-FAD orders, the highest PrintOrderNo among recorded output images on
                    // the same IP is found. nTemp starts at -1, so any number from 0 up counts as
                    // found.
                    for (int i = 0; i < orderData.printOutImageTbl.Count; i++)
                    {
                        if (orderData.printOutImageTbl[i].ipAddress == priceImage.IPAddress)
                        {
                            for (int j = 0; j < orderData.printOutImageTbl[i].item.Count; j++)
                            {
                                // 同じプリンタの中で最も大きな番号 = 最後に印刷された画像の印刷順番+1
                                if (nTemp < orderData.printOutImageTbl[i].item[j].PrintOrderNo)
                                {
                                    nTemp = orderData.printOutImageTbl[i].item[j].PrintOrderNo;
                                    bAddFlag = true;
                                }
                            }
                        }
                    }
                    if (true == bAddFlag)
                    {
                        // The price sheet is placed after that image, with room left for label
                        // prints and test prints. Example: highest 5, LabelPrintCount 1,
                        // TestPrintNum 2 gives 5+1+1+2+1 = 10 for duplex and 5+1+2+1 = 9 for
                        // single-sided.
                        if (0 < orderData.orderData.DuplexPrintingInfo.Count)
                        {
                            atOutImage.PrintOrder[0] = nTemp + (int)orderData.LabelPrintCount + ((int)orderData.LabelPrintCount * 1)
                                                            + (int)orderData.TestPrintNum + 1;
                        }
                        else
                        {
                            atOutImage.PrintOrder[0] = nTemp + (int)orderData.LabelPrintCount
                                                            + (int)orderData.TestPrintNum + 1;
                        }
                    }
                    else
                    {
                        // If this printer has no recorded output image, the fixed PRICE_PRINT_NO
                        // is used as the order.
                        atOutImage.PrintOrder[0] = PRICE_PRINT_NO;
                    }
                    
                    
                }
                else
                {
                    // FAD orders get their order from GetPrintOrderNoFAD, using 1u, 1u and the
                    // price-sheet print style.
                    atOutImage.PrintOrder[0] = GetPrintOrderNoFAD(orderData, 1u, 1u, ePrintStyle.PRICESHEET_PRINT);
                }

                // 全パスの場合は0
                if (orderData.orderData.ePassKomaPrint == eAllPath.PRICE_SHEET_PRINT_ON)
                {
                    // All-pass mode overrides any value above with 0.
                    atOutImage.PrintOrder[0] = 0;
                }

                this.m_OrderLog.LogToMemory(eLogLevel.verbose, string.Format("[{0}]Get PriceSheet : PrintOrder={1}", orderData.orderData.Order_No_Disp, atOutImage.PrintOrder[0]));

                // A single print-info entry is used. The CVP paths are null with size 0, the
                // correction comes from the print settings, and Print_No is PRICE_PRINT_NO.
                atOutImage.PrtInf.Add(new OutDeviceIf.OutDeviceIf.T_PRINT_INFO());
                atOutImage.PrtInf[0].Resolution = priceImage.Resolution;
                atOutImage.PrtInf[0].CvpDataLine1Path = null;
                atOutImage.PrtInf[0].CvpDataLine2Path = null;
                atOutImage.PrtInf[0].CvpSize = 0;
                atOutImage.PrtInf[0].ESPCorrection = printChData.m_FPrint_Setting.m_FPrint_C_Size.m_FRokouichHosei;

                atOutImage.PrtInf[0].Print_No = PRICE_PRINT_NO;

                // 印刷用サイズ
                for (int ii = 0; ii < priceImage.Item.Count; ii++)
                {
                    // Paper height and width come from the first item, and the virtual width
                    // equals the paper width. When Item is empty, these fields are left as
                    // constructed.
                    atOutImage.PrtInf[0].Paper_H = priceImage.Item[0].PaperH;
                    atOutImage.PrtInf[0].Paper_W = priceImage.Item[0].PaperW;
                    atOutImage.PrtInf[0].VirPaper_W = priceImage.Item[0].PaperW;
                }

                atOutImage.PrtInf[0].OutImagePath = priceImage.OutImagePath;

                // The paper from the lookup is attached even if none was found. PrintRept repeats
                // the price image's PrintNum.
                atOutImage.PrtInf[0].paperInfo = lPrinterPaperKind;
                atOutImage.PrtInf[0].PrintRept = priceImage.PrintNum;

                // The frame setting is set only when the first PrinterEx setting has a price frame
                // path.
                if (printChData.m_VPrinterEx_Setting.Count > 0 && printChData.m_VPrinterEx_Setting[0].m_VPrinterEx_Frame_Price_Path.Count > 0)
                {
                    atOutImage.PrtInf[0].PrinterSettingExFrame = printChData.m_VPrinterEx_Setting[0].m_VPrinterEx_Frame_Price_Path[0];
                }

                if (RunningMode.IsEZLabMode())
                {
                    // In EZLab mode, the price sheet is sent as a single index image from media
                    // with fixed print options, and CropInfo is created if it is missing.
                    atOutImage.PrtInf[0].EzLabPrtInf = new OutDeviceIf.OutDeviceIf.T_EZLAB_PRINT_INFO();
                    atOutImage.PrtInf[0].EzLabPrtInf.GuiInfo = new Gui_Info();
                    atOutImage.PrtInf[0].EzLabPrtInf.ImgType = "INDEX";
                    atOutImage.PrtInf[0].EzLabPrtInf.PID = 1;
                    atOutImage.PrtInf[0].EzLabPrtInf.FID = 35001u;
                    atOutImage.PrtInf[0].EzLabPrtInf.SrcType = "MEDIA";
                    atOutImage.PrtInf[0].EzLabPrtInf.PrtType = "NORMAL";
                    atOutImage.PrtInf[0].EzLabPrtInf.dac = "DAC_OFF";
                    atOutImage.PrtInf[0].EzLabPrtInf.BorderWidth = 0.0;
                    atOutImage.PrtInf[0].EzLabPrtInf.EZLabPrintSW = 0;
                    atOutImage.PrtInf[0].EzLabPrtInf.EZLabMediaSW = 0;
                    atOutImage.PrtInf[0].EzLabPrtInf.IsIndex = 1;
                    if (null == atOutImage.PrtInf[0].EzLabPrtInf.CropInfo)
                    {
                        atOutImage.PrtInf[0].EzLabPrtInf.CropInfo = new OutDeviceIf.OutDeviceIf.T_CROP_INFO();
                    }
                    OutImageCreate.OutImageCreate.BitmapInfoStruct lBitmapInfo;
                    // bmp画像のサイズを取得
                    if (false == OutImageCreate.OutImageCreate.GetBitmapImgSize(atOutImage.PrtInf[0].OutImagePath, out lBitmapInfo))
                    {
                        this.m_OrderLog.LogToMemory(eLogLevel.error, string.Format("          [EZLab] DoMicroRotateCropping()  GetBitmapImgSize() Return value : false"));
                    }
                    atOutImage.PrtInf[0].EzLabPrtInf.CropInfo.CropRect[0] = 0;
                    atOutImage.PrtInf[0].EzLabPrtInf.CropInfo.CropRect[1] = 0;
                    atOutImage.PrtInf[0].EzLabPrtInf.CropInfo.CropRect[2] = lBitmapInfo.bmpHeight;
                    atOutImage.PrtInf[0].EzLabPrtInf.CropInfo.CropRect[3] = lBitmapInfo.bmpWidth;
                    // The EZLab media is the paper's first kind, when it has one.
                    if (0 < atOutImage.PrtInf[0].paperInfo.m_VKind.Count)
                    {
                        atOutImage.PrtInf[0].EzLabPrtInf.Media = atOutImage.PrtInf[0].paperInfo.m_VKind[0];
                    }
                    this.OD4EZLab_OutImage(atOutImage);
                }
                else
                {
                    atOutImage.PrtInf[0].printType = OutDeviceIf.OutDeviceIf.ePrintSizeSetting.PRINT_SINGLE_SHEET_SIZE;
                    // In duplex, the front page is sent first and then a second page built from
                    // it.
                    if (0 < orderData.orderData.DuplexPrintingInfo.Count)
                    {
                        atOutImage.PrtInf[0].CollateFrame = false;

                        if (RunningMode.IsEZSMMode())
                        {
                            atOutImage.PtnCms = COrderEZSMDataAcc.GetUsePrinterProfile(priceImage.IPAddress, atOutImage.PrtInf[0].paperInfo);
                            atOutImage.WorkColorSpace = 0;
                            this.OD4EZSM_OutImage(atOutImage);
                        }
                        else
                        {
                            this.OD4P_OutImage(atOutImage);
                        }
                        // ２ページ目
                        OutDeviceIf.OutDeviceIf.T_OUT_IMAGE duplexOutImage2;
                        duplexOutImage2 = new OutDeviceIf.OutDeviceIf.T_OUT_IMAGE();
                        // 値渡し
                        byte[] BufferIn;
                        XmlAccess.XMLStruct2Mem<OutDeviceIf.OutDeviceIf.T_OUT_IMAGE>(atOutImage, out BufferIn);
                        // The second page is filled from atOutImage through a byte buffer and then
                        // edited below.
                        XmlAccess.XMLMem2Struct<OutDeviceIf.OutDeviceIf.T_OUT_IMAGE>(BufferIn, out duplexOutImage2);

                        // The back page takes the next print order and the next Print_No, and has
                        // no image path. For example, order 9 becomes 10.
                        duplexOutImage2.PrintOrder[0]++;
                        duplexOutImage2.PrtInf[0].CollateFrame = false;
                        duplexOutImage2.PrtInf[0].OutImagePath = string.Empty;
                        duplexOutImage2.PrtInf[0].Print_No++;

                        // In EZSM mode, the back page gets its own printer profile, looked up from
                        // its own paper info.
                        if (RunningMode.IsEZSMMode())
                        {
                            duplexOutImage2.PtnCms = COrderEZSMDataAcc.GetUsePrinterProfile(priceImage.IPAddress, duplexOutImage2.PrtInf[0].paperInfo);
                            duplexOutImage2.WorkColorSpace = 0;
                            atOutImage.PrtInf[0].ImageWidth = (uint)priceImage.Item[0].ImageSize.Width;
                            atOutImage.PrtInf[0].ImageHeight = (uint)priceImage.Item[0].ImageSize.Height;
                            this.OD4EZSM_OutImage(duplexOutImage2);
                        }
                        else
                        {
                            this.OD4P_OutImage(duplexOutImage2);
                        }
                    }
                    else
                    {
                        // For single-sided output, EZSM mode sets the printer profile, colour
                        // space 0 and the image size from the first item before sending. Other
                        // modes send the request as is.
                        if (RunningMode.IsEZSMMode())
                        {
                            atOutImage.PtnCms = COrderEZSMDataAcc.GetUsePrinterProfile(priceImage.IPAddress, atOutImage.PrtInf[0].paperInfo);
                            atOutImage.WorkColorSpace = 0;
                            atOutImage.PrtInf[0].ImageWidth = (uint)priceImage.Item[0].ImageSize.Width;
                            atOutImage.PrtInf[0].ImageHeight = (uint)priceImage.Item[0].ImageSize.Height;
                            this.OD4EZSM_OutImage(atOutImage);
                        }
                        else
                        {
                            this.OD4P_OutImage(atOutImage);
                        }
                    }
                }

                // True means the image request was handed to the output device routine without an
                // exception.
                return true;

            }
            catch (System.Exception excpt)
            {
                // Exceptions while building or sending the image are logged with a stack trace and
                // return false.
                this.m_OrderLog.LogToMemory(eLogLevel.error, "Exception : [PRICEHSEET] PriceSheetPrintOutputReq() OutImage");
                this.m_OrderLog.LogToMemory(eLogLevel.error, excpt.Message + " : " + excpt.GetType());
                CCommonLog.putLogStackTrace(this.m_OrderLog, excpt.StackTrace);
                return false;
            }
        }
        #endregion

        #region プライベートメソッド：INDEX ラベルの開始

        /// <summary>
        /// Handles the output-image-list event while the order waits for label/index printing.
        /// Depending on the media-out all-pass setting and the price-sheet switch, it either prints
        /// the label index, moves to waiting for the price sheet, or requests the end of the job.
        /// Any change to orderData is written back through the ref parameter.
        /// </summary>
        private void procPRINT_WAIT_LABELINDEX__EVENT_ACQUIRE_PRINT_OUTIMAGE_LIST(
            ref tOrderData orderData                // 指定申し込みデータ構造体
            , tWholeData wholeData                  // テーブルデータは変化しないため変更対象から除外(Settings)
            )
        {
            // While the output dispenser is reported full, the method returns with no printing and
            // no state change.
            if (orderData.orderData.DispenserInfo.IsOutputDispenserFull)
            {
                // 仕分け棚満杯を検知しているときは、Index ラベル印刷をさせない
                return;
            }
            // 価格シート発行しないかどうか
            if (orderData.eOON_MediaOutIsAllPass == eOnOffNone.Off)
            {
                // When media-out all-pass is Off, the order's print settings are loaded. A price
                // sheet is needed only if at least one pricing-sheet setting exists and the first
                // one's m_FOutPricingSheetSw is nonzero.
                PrintCH_Settings lPrintChSettings = new PrintCH_Settings();
                string strOrderID = orderData.orderData.Order_ID;
                this.m_ManageOrderData.selectPrintCH_SettingsToStruct(strOrderID, ref lPrintChSettings);
                bool bPrinting = true;
                if (0 < lPrintChSettings.m_VPricingSheetPrintSetting.Count)
                {
                    if (0 == lPrintChSettings.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw)
                    {
                        bPrinting = false;
                    }
                }
                else
                {
                    bPrinting = false;
                }
                
                if (bPrinting)
                {
                    // 出力中か？
                    if ((int)eRV_CheckPrinting(orderData) == 0)
                    {
                        // 価格シート必要出力物が指定場所から排出　or 管理上排出済みならスルー・指定場所以外なら「価格シート印刷待ち」へ
                        // Note_0468Comment: CANCEL 判定を TR 後に実施していましたが、価格シートを印刷しなかった場合も終了要求を発行できるように
                        // TR 前に CANCEl 判定を行うように変更しました
                        // CANCEL 判定を Tr 前に持って来た

                        // まだキャンセルしてなかったら、
                        if (orderData.IsCancel == false)
                        {
                            // When eRV_CheckPrinting returns 0 and the order is not cancelled, the
                            // order moves to wait for the price sheet. A nonzero result leaves the
                            // state unchanged for this event.
                            this.changeState(3, 2, eOrderState.PRINT_WAIT_PRICESHEET, ref orderData); // 価格シート発行待ちへの移行

                            this.m_OrderLog.LogToMemory(eLogLevel.verbose, string.Format("[PRICESHEET][{0}] eOrderState.PRINT_WAIT_PRICESHEET No.3", orderData.dispData.Order_No_Disp));

                        }
                        // キャンセルしていたら
                        else if (true == orderData.IsCancel)
                        {
                            // EvtMsg enumeration: Type of event occurring in the system
                            if ((int)eRV_RequestEndJob(ref orderData) == 0)
                            {
                                // For a cancelled order, the job end is requested. Only when
                                // eRV_RequestEndJob returns 0 is the whole state set to END_REQ,
                                // the print table marked complete and the order moved to wait for
                                // the job response. The cancel log line is written either way.
                                changeWholeState(EvtMsg.REQ_SLOW_AND_SORTING_OUTPUT_ORDER, orderData.evtData.Order_ID, orderData.orderData.Order_No_Disp, eWholeDataState.END_REQ);

                                orderData.printTblEndMark = eEndMark.COMPLETION;
                                changeState(3, 2, eOrderState.PRINT_PRINTING_WAIT_JOB_RESPONSE, ref orderData);  //終了完了
                            }
                            this.m_OrderLog.LogToMemory(eLogLevel.verbose, string.Format("[PRICESHEET][{0}] Cancel", orderData.dispData.Order_No_Disp));
                        }

                    }
                }
                else
                {
                    // 出力中か？
                    if ((int)eRV_CheckPrinting(orderData) == 0)
                    {
                        // EvtMsg enumeration: Type of event occurring in the system
                        if ((int)eRV_RequestEndJob(ref orderData) == 0)
                        {
                            // With no price sheet to print, the order follows the same end-job
                            // path as a cancelled order once printing checks out.
                            changeWholeState(EvtMsg.REQ_SLOW_AND_SORTING_OUTPUT_ORDER, orderData.evtData.Order_ID, orderData.orderData.Order_No_Disp, eWholeDataState.END_REQ);

                            orderData.printTblEndMark = eEndMark.COMPLETION;
                            changeState(3, 2, eOrderState.PRINT_PRINTING_WAIT_JOB_RESPONSE, ref orderData);  //終了完了
                        }

                        this.m_OrderLog.LogToMemory(eLogLevel.verbose, string.Format("[PRICESHEET][{0}] Cancel", orderData.dispData.Order_No_Disp));

                    }
                }
            }
            else
            {
                // For any all-pass value other than Off, ProcLabelIndexPrint runs only when the
                // order's ID equals the event's order ID. Its returned struct replaces orderData.
                if (orderData.strOrderID == orderData.evtData.Order_ID)
                {
                    orderData = this.ProcLabelIndexPrint(orderData, wholeData);
                }
            }
        }

        #endregion
    }
}
