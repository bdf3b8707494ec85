/*
 * Builds the output request for one item of an order's print-out image table, sends it to the
 * output device interface, and records the item in the order's print table. ProcPrintReq_Sub2
 * reads the print, channel-setting, configuration, piece, film-magazine and order records for the
 * order through m_ManageOrderData. It works out the multiple-copy and CVP settings and passes them
 * to setCVP, then fills a T_OUT_IMAGE field by field. The request then goes to the EZ lab
 * sub-step, to OD4EZSM_OutImage or to OD4P_OutImage, depending on the running mode. Afterwards a
 * tOrderDataPrint_Item is appended, and the matching image-table items are marked PRINTING.
 * GetOriginalFileName supplies the original file name that is attached only on the EZSM path.
 */
using System;
using System.Linq;
using System.Text;
using System.Timers;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.IO;
using System.Runtime.CompilerServices;
using System.Diagnostics;


////////////////////////////////////////////////////////////////////////////////
//
// 環境設定
//
////////////////////////////////////////////////////////////////////////////////
namespace ZENROTIX.Controller.ManageOrder
{
    ///////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 受付ステートの定義
    /// </summary>
    public partial class OrderStateMachine
    {
        /// <summary>
        /// Handles one item, addressed by printOutImageTblPos (which table) and itemPos (which item
        /// in it). JobID is used both to look up the print info and to find the image-table entries
        /// to mark PRINTING. isMedia only matters for micro-rotate data, where it suppresses the
        /// first print-table addition. Changes made by setCVP (passed orderData by ref) and by the
        /// EZ lab sub-step are carried in the returned orderData, so callers must use the return
        /// value.
        /// </summary>
        private tOrderData ProcPrintReq_Sub2(tOrderData orderData, int printOutImageTblPos, int itemPos, UInt32 JobID, bool isMedia)
        {
            // One request object is built per call and is only filled when the print count is
            // positive.
            ZENROTIX.OutDeviceIf.OutDeviceIf.T_OUT_IMAGE outImage;
            outImage = new ZENROTIX.OutDeviceIf.OutDeviceIf.T_OUT_IMAGE();

            // The order, piece, print number and printer index all come from the selected
            // image-table item. printer_no is later used directly as an index into the printer
            // settings list.
            string orderID = orderData.evtData.Order_ID;
            UInt32 pieceID = orderData.printOutImageTbl[printOutImageTblPos].item[itemPos].Piece_ID;
            UInt32 printNo = orderData.printOutImageTbl[printOutImageTblPos].item[itemPos].Print_No;
            int printer_no = orderData.printOutImageTbl[printOutImageTblPos].item[itemPos].PrinterNo;

            //印刷条件更新
            ZENROTIX.Controller.Common.XMLACC.Print_Info info = new ZENROTIX.Controller.Common.XMLACC.Print_Info();
            // The channel settings stay at their defaults when the print count is zero, because
            // they are only read inside the positive-count branch.
            ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings newPrintChSetting = new ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings();
            // All later decisions (print count, created image, paper sizes, back-print text) come
            // from the info filled here for this order, job and print number.
            m_ManageOrderData.selectPrintInfoOutImage(orderID, JobID, printNo, ref info);
            // Computed before the count check so that both the normal item and the "nothing to
            // print" item record the same micro-rotate flag.
            bool isMicroRotateData = IsMicroRotate(info);

            ZENROTIX.Controller.Common.XMLACC.CONFIGXML printer_settings;
            ZENROTIX.Controller.Common.XMLACC.Piece_Info pieceInfo = new ZENROTIX.Controller.Common.XMLACC.Piece_Info();

            // A print count of zero or less skips building and sending a request entirely; the
            // else branch records the item as already completed instead.
            if (info.m_FPrintRept > 0)
            {
                m_ManageOrderData.selectPrintCH_SettingsToStruct(orderID, ref newPrintChSetting);

                // printer_settings is only assigned inside this branch, which is the only place it
                // is used (setCVP and the EZ lab sub-step).
                m_ManageOrderData.selectConfigXmlToStruct(orderID, out printer_settings);
                string strPiece = string.Empty;
                m_ManageOrderData.selectPiece_InfoToStruct(orderID, pieceID, out strPiece, ref pieceInfo);

                ZENROTIX.Controller.Common.XMLACC.APSFilm_Mag_Info fmInfo;
                // A read failure is only logged and processing continues; the null check before
                // adding fmInfo keeps a missing record out of the piece info.
                if (!m_ManageOrderData.selectAPSFilmMagInfo(orderID, pieceID, out fmInfo))
                {
                    //APSFilmデータの取得に失敗
                    m_OrderLog.LogToMemory(0, string.Format("■■■ [{0}]  ProcPrintReq_Sub2()  APSFilmData Read ERROR from DB  OrderID = {1}, PieceID = {2}", orderData.dispData.Order_No_Disp, orderID, pieceID));
                }

                // Printer definitions shared by the whole controller; the entry at printer_no
                // supplies CVP line counts, paper info, IP address and paper names below.
                ZENROTIX.Controller.Common.XMLACC.ALLPRNXML prn_setting = ZENROTIX.Controller.Common.ALLPRNXMLMan.get();

                ZENROTIX.Controller.Common.XMLACC.Order_Info orderInfo;
                // Only the source host name from this record is passed on, to setCVP.
                m_ManageOrderData.selectOrder_InfoToStruct(orderID, out orderInfo);


                // The magazine list is cleared first so pieceInfo carries at most the single
                // record read above for this piece, whatever the stored piece info held.
                pieceInfo.m_VAPSFilm_Mag_Info.Clear();
                if (fmInfo != null)
                {
                    pieceInfo.m_VAPSFilm_Mag_Info.Add(fmInfo);
                }

                // Either condition sets the flag: the printer's first CVP line number entry is
                // greater than 1, or the controller runs in EZ lab mode. For example, a printer
                // whose m_VCvpLineNum starts with 2 enables multiple copies even outside EZ lab
                // mode.
                bool multipleCopyFlag = false;
                // CVP-2L-Qが1台でも接続されていればCVP2L複数枚弾きフラグをtrueに
                if (prn_setting.m_VPrinters_Info[printer_no].m_VCvpLineNum.Count > 0 && prn_setting.m_VPrinters_Info[printer_no].m_VCvpLineNum[0] > 1)
                {
                    multipleCopyFlag = true;
                }

                // EZコンポーネントは全機種複数枚弾きフラグをtrueに
                if (ZENROTIX.Controller.Common.RunningMode.IsEZLabMode())
                {
                    multipleCopyFlag = true;
                }

                // When the first created image has template info, the frame comes from its nested
                // created image; otherwise it comes from the top-level frame list. Only its first
                // work color space is used, for the factory CVP check.
                ZENROTIX.Controller.Common.XMLACC.Frame_Info frameInfo = (info.m_VCreated_Image[0].m_VTemplete_Info.Count > 0) ? info.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0] : info.m_VCreated_Image[0].m_VFrame_Info[0];

                // The result is stored in the field m_isFactoryCVPWrite, not a local, and is
                // overwritten on every call, so it reflects the most recently processed item.
                m_isFactoryCVPWrite = this.IsFactoryCVPWrite(prn_setting.m_VPrinters_Info[printer_no], prn_setting.m_VPrinters_Info[printer_no].m_VPaper_Info[orderData.printOutImageTbl[printOutImageTblPos].item[itemPos].PaperNo],
                                                             ZENROTIX.OutImageCreate.Collect.GetWorkColorSpace(frameInfo.m_VWorkColorSpac[0]), newPrintChSetting);

                // This local starts with m_ like a field but is only a shortcut to the printer
                // entry for this item.
                ZENROTIX.Controller.Common.XMLACC.Printers_Info m_printerInfo = prn_setting.m_VPrinters_Info[printer_no];

                // イメットカットプリンタかどうかを判定します
                this.m_isImettoPrinter = this.IsImettoPrinter(m_printerInfo);

                // setCVP takes info and orderData by ref, so it can change both. It therefore has
                // to run before the request fields are copied from info below.
                setCVP
                    (orderData.orderData.Order_No_Disp,
                     ref info,
                     newPrintChSetting,
                     printer_settings,
                     pieceInfo,
                     orderData.orderData.PrintMenuNo,
                     orderInfo.m_VSrc_Host_Name,
                     multipleCopyFlag,
                     orderData.orderData.WGOrderInfo.OrderType,
                     orderData.orderData.WGOrderInfo.OrderRefID,
                    ref orderData,
                    printOutImageTblPos,
                     itemPos);

                // フレーム情報設定
                ZENROTIX.Controller.Common.XMLACC.Frame_Info frame_info;

                // Request header: order, job and piece identify the output, and every later
                // PrtInf[0] access refers to the single entry added here.
                outImage.Order_ID = orderData.evtData.Order_ID;
                outImage.Job_ID = JobID;
                outImage.PrtInf.Add(new ZENROTIX.OutDeviceIf.OutDeviceIf.T_PRINT_INFO());
                outImage.PieceID = pieceInfo.m_FPiece_ID;

                outImage.PrtInf[0].CvpDataLine1Path = null;
                if (info.m_VBack_Print_Info.Count > 0)
                {
                    if (info.m_VBack_Print_Info[0].m_VString.Count > 0)
                    {
                        outImage.PrtInf[0].CvpDataLine1Path = info.m_VBack_Print_Info[0].m_VString[0];
                    }
                }

                outImage.PrtInf[0].CvpDataLine2Path = null;
                if (info.m_VBack_Print_Info.Count == 2)
                {
                    if (info.m_VBack_Print_Info[1].m_VString.Count > 0)
                    {
                        outImage.PrtInf[0].CvpDataLine2Path = info.m_VBack_Print_Info[1].m_VString[0];
                    }
                }

                // CVP layout values are copied only when the CVP switch is 1, each from the first
                // element of its list. The two font sizes fall back to 0 when their list is empty,
                // while line count and unified font size keep their default values.
                if (1 == newPrintChSetting.m_FPrint_Setting.m_FCvpSw)
                {
                    if (0 < newPrintChSetting.m_FPrint_Setting.m_VCvpNumberOfLines.Count)
                    {
                        outImage.PrtInf[0].CvpNumberOfLines = (int)newPrintChSetting.m_FPrint_Setting.m_VCvpNumberOfLines[0];
                    }

                    if (0 < newPrintChSetting.m_FPrint_Setting.m_VCvpUnifiedFontSize.Count)
                    {
                        outImage.PrtInf[0].CvpUnifiedFontSize = (int)newPrintChSetting.m_FPrint_Setting.m_VCvpUnifiedFontSize[0];
                    }

                    if (0 < newPrintChSetting.m_FPrint_Setting.m_VCvpFontSize1stLine.Count)
                    {
                        outImage.PrtInf[0].CvpFontSize1stLine = newPrintChSetting.m_FPrint_Setting.m_VCvpFontSize1stLine[0];
                    }
                    else
                    {
                        outImage.PrtInf[0].CvpFontSize1stLine = 0;
                    }

                    if (0 < newPrintChSetting.m_FPrint_Setting.m_VCvpFontSize2ndLine.Count)
                    {
                        outImage.PrtInf[0].CvpFontSize2ndLine = newPrintChSetting.m_FPrint_Setting.m_VCvpFontSize2ndLine[0];
                    }
                    else
                    {
                        outImage.PrtInf[0].CvpFontSize2ndLine = 0;
                    }

                    // CVP設定テスト用
                    if (System.IO.File.Exists(@"c:\cvptest.ini"))
                    {
                        // The same buffer is reused for each key; GetPrivateProfileString
                        // overwrites its content on every call.
                        StringBuilder sb = new StringBuilder(200);

                        ZENROTIX.WIN32API.CTalmevexWin32API.GetPrivateProfileString(string.Format("{0:0000}", itemPos), "CvpNumberOfLines", "-1", sb, (uint)sb.Capacity, "c:\\cvptest.ini");
                        int numberOfLines = int.Parse(sb.ToString());
                        if (numberOfLines > -1)
                        {
                            outImage.PrtInf[0].CvpNumberOfLines = int.Parse(sb.ToString());
                        }

                        ZENROTIX.WIN32API.CTalmevexWin32API.GetPrivateProfileString(string.Format("{0:0000}", itemPos), "CvpUnifiedFontSize", "-1", sb, (uint)sb.Capacity, "c:\\cvptest.ini");
                        int unifiedFontSize = int.Parse(sb.ToString());
                        if (unifiedFontSize > -1)
                        {
                            outImage.PrtInf[0].CvpUnifiedFontSize = int.Parse(sb.ToString());
                        }

                        ZENROTIX.WIN32API.CTalmevexWin32API.GetPrivateProfileString(string.Format("{0:0000}", itemPos), "CvpFontSize1stLine", "-1", sb, (uint)sb.Capacity, "c:\\cvptest.ini");
                        int fontSize1stLine = int.Parse(sb.ToString());
                        if (fontSize1stLine > -1)
                        {
                            outImage.PrtInf[0].CvpFontSize1stLine = (UInt32)int.Parse(sb.ToString());
                        }

                        ZENROTIX.WIN32API.CTalmevexWin32API.GetPrivateProfileString(string.Format("{0:0000}", itemPos), "CvpFontSize2ndLine", "-1", sb, (uint)sb.Capacity, "c:\\cvptest.ini");
                        int fontSize2ndLine = int.Parse(sb.ToString());
                        if (fontSize2ndLine > -1)
                        {
                            outImage.PrtInf[0].CvpFontSize2ndLine = (UInt32)int.Parse(sb.ToString());
                        }
                    }
                }
                // CvpSize is 1 only when the piece has a film attribute and scanning info, and its
                // film code analyses as Film60x65; in all other cases it is 0.
                outImage.PrtInf[0].CvpSize = 0;
                if (0 < pieceInfo.m_VInput_Media_Type.Count && 0 < pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count && 0 < pieceInfo.m_VScanning_Info.Count
                    && ZENROTIX.Controller.Common.FilmeType.Film60x65 == ZENROTIX.Controller.Common.CheckFilmCode.FilmCodeAnalysis(pieceInfo.m_VScanning_Info[0].m_FFilm_Code))
                {
                    outImage.PrtInf[0].CvpSize = 1;
                }
                // The ESP correction comes from the printer-setting block for the frame's first
                // print size: 0 uses the C-size setting, 1 the P-size setting, 2 the H-size
                // setting, and any other value gives 0.
                try
                {
                    frame_info = ZENROTIX.OutImageCreate.Collect.GetFrameInfo(info);
                    switch (frame_info.m_VGui_Info[0].m_Vprintsize[0])
                    {
                        case 0: //JOBP
                            outImage.PrtInf[0].ESPCorrection = newPrintChSetting.m_FPrint_Setting.m_FPrint_C_Size.m_FRokouichHosei;
                            break;
                        case 1: //JOBP
                            outImage.PrtInf[0].ESPCorrection = newPrintChSetting.m_FPrint_Setting.m_FPrint_P_Size.m_FRokouichHosei;
                            break;
                        case 2: //JOBP
                            outImage.PrtInf[0].ESPCorrection = newPrintChSetting.m_FPrint_Setting.m_FPrint_H_Size.m_FRokouichHosei;
                            break;
                        default:
                            outImage.PrtInf[0].ESPCorrection = 0;
                            break;
                    }
                }
                catch (Exception e)
                {
                    ZENROTIX.COMMON.LOG.CTalmevexLogCommon2 loglocal = ZENROTIX.Controller.Common.CCommonLog.outimagelog;
                    loglocal.LogToMemory(0, "OutImageData(ESPCorrection) : " + e.Message + " : " + e.GetType().ToString());
                    ZENROTIX.Controller.Common.CCommonLog.outimagelog.LogToMemory(0, "OutImageData(ESPCorrection) : " + e.StackTrace);
                    ZENROTIX.Controller.Common.CCommonLog.outimagelog.FileOut();
                }

                // The print number goes into the request as an int, after being read as UInt32
                // from the item.
                outImage.PrtInf[0].Print_No = (int)printNo;

                // プリント禁・紙の無駄抑制
                if (orderData.printOutImageTbl[printOutImageTblPos].item[itemPos].IsBlankImage.Count > 0)
                {
                    if (orderData.printOutImageTbl[printOutImageTblPos].item[itemPos].IsBlankImage[0] == 0)
                    {
                        outImage.PrtInf[0].OutImagePath = info.m_VCreated_Image[0].m_FCreated_Image_Path;
                    }
                    else
                    {
                        outImage.PrtInf[0].OutImagePath = string.Empty;
                    }
                }
                else
                {
                    outImage.PrtInf[0].OutImagePath = info.m_VCreated_Image[0].m_FCreated_Image_Path;
                }

                // Image size is the created image's target size; paper size comes from the print
                // info, and paper details come from the printer's paper entry selected by the
                // item's PaperNo.
                outImage.PrtInf[0].ImageWidth = info.m_VCreated_Image[0].m_FTarget_Size_W;
                outImage.PrtInf[0].ImageHeight = info.m_VCreated_Image[0].m_FTarget_Size_H;


                outImage.PrtInf[0].Paper_H = info.m_FPaper_Size_H;
                outImage.PrtInf[0].Paper_W = info.m_FPaper_Size_W;
                outImage.PrtInf[0].paperInfo = prn_setting.m_VPrinters_Info[printer_no].m_VPaper_Info[orderData.printOutImageTbl[printOutImageTblPos].item[itemPos].PaperNo];
                outImage.PrtInf[0].PrintRept = info.m_FPrintRept;

                // Checked only in system check mode: with duplex on and sorting off, a print count
                // that differs from the configured output count shows a modal error box. The
                // request is still built and sent after the box is closed.
                if (ZENROTIX.Controller.Common.CRegAcc.GetSystemCheckMode
                    && 0 < newPrintChSetting.m_VOption_Setting.Count
                    && 1 == newPrintChSetting.m_VOption_Setting[0].m_FDuplex_Printing
                    && 0 == newPrintChSetting.m_VOption_Setting[0].m_FSorting
                    && outImage.PrtInf[0].PrintRept != newPrintChSetting.m_FPrint_Setting.m_FOutPrintCount)
                {
                    MessageBox.Show("部数設定に誤りがあります", "システムチェックモード[メインC-010]", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // PrintOrder gets one entry. Test prints shift it, for example PrintOrderNo 5 with
                // TestPrintNum 2 gives 7, so the real prints come after the test prints.
                outImage.PrintOrder.Add(0);

                if (0 < orderData.TestPrintNum)
                {
                    outImage.PrintOrder[0] = orderData.printOutImageTbl[printOutImageTblPos].item[itemPos].PrintOrderNo + (int)orderData.TestPrintNum;
                }
                else
                {
                    outImage.PrintOrder[0] = orderData.printOutImageTbl[printOutImageTblPos].item[itemPos].PrintOrderNo;
                }

                // The printing method follows the same nested-or-top-level rule as the frame
                // choice above. It is left at its default when the chosen GUI info has no printing
                // method.
                if (0 < info.m_VCreated_Image[0].m_VCreated_Image.Count)
                {
                    if (0 < info.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VPrintingMethod.Count)
                    {
                        outImage.PrtInf[0].PrintingMethod = (ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintingMethod)(int)info.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VPrintingMethod[0];
                    }
                }
                else if (0 < info.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VPrintingMethod.Count)
                {
                    outImage.PrtInf[0].PrintingMethod = (ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintingMethod)(int)info.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VPrintingMethod[0];
                }

                // With no virtual paper width, the real paper width is used.
                if (0 < info.m_VVirtual_Paper_Size_W.Count)
                {
                    outImage.PrtInf[0].VirPaper_W = info.m_VVirtual_Paper_Size_W[0];
                }
                else
                {
                    outImage.PrtInf[0].VirPaper_W = info.m_FPaper_Size_W;
                }

                outImage.Order_No_Disp = orderData.orderData.Order_No_Disp;

                // With duplex info on the order, the per-item collate flag set during duplex
                // sorting is used. Otherwise the flag follows the sorting option (nonzero means
                // collate). With neither, it is left untouched.
                if (0 < orderData.orderData.DuplexPrintingInfo.Count)
                {
                    //両面指定をしている時は振り分けしている。振り分けた情報を使用する。
                    outImage.PrtInf[0].CollateFrame = orderData.printOutImageTbl[printOutImageTblPos].item[itemPos].CollateFrame[0];
                }
                else if (0 < newPrintChSetting.m_VOption_Setting.Count)
                {
                    outImage.PrtInf[0].CollateFrame = false;
                    if (0 != newPrintChSetting.m_VOption_Setting[0].m_FSorting)
                    {
                        outImage.PrtInf[0].CollateFrame = true;
                    }
                }
                
                // In EZ lab mode the rest of the request is completed and sent by the EZ lab
                // sub-step. Its returned orderData replaces the local one, and the
                // printer-specific fields below are skipped.
                if (ZENROTIX.Controller.Common.RunningMode.IsEZLabMode())
                {
                    orderData = ProcPrintReq_Sub2_EzLab(orderData, printOutImageTblPos, itemPos, outImage, info, newPrintChSetting, printer_settings, pieceInfo, isMedia);
                }
                else
                {
                    // The extended frame setting path is picked by the item's PrinterEx_Frame,
                    // taking only the first path configured for that size. Sizes with no path, or
                    // sizes not listed here, leave the field unset.
                    if (newPrintChSetting.m_VPrinterEx_Setting.Count > 0)
                    {
                        switch ((int)orderData.printOutImageTbl[printOutImageTblPos].item[itemPos].PrinterEx_Frame)
                        {
                            case (int)ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintSizeSetting.E_PRINT_C_SIZE:
                                if (newPrintChSetting.m_VPrinterEx_Setting[0].m_VPrinterEx_Frame_SizeC_Path.Count > 0)
                                    outImage.PrtInf[0].PrinterSettingExFrame = newPrintChSetting.m_VPrinterEx_Setting[0].m_VPrinterEx_Frame_SizeC_Path[0];
                                break;
                            case (int)ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintSizeSetting.E_PRINT_P_SIZE:
                                if (newPrintChSetting.m_VPrinterEx_Setting[0].m_VPrinterEx_Frame_SizeP_Path.Count > 0)
                                    outImage.PrtInf[0].PrinterSettingExFrame = newPrintChSetting.m_VPrinterEx_Setting[0].m_VPrinterEx_Frame_SizeP_Path[0];
                                break;
                            case (int)ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintSizeSetting.E_PRINT_H_SIZE:
                                if (newPrintChSetting.m_VPrinterEx_Setting[0].m_VPrinterEx_Frame_SizeH_Path.Count > 0)
                                    outImage.PrtInf[0].PrinterSettingExFrame = newPrintChSetting.m_VPrinterEx_Setting[0].m_VPrinterEx_Frame_SizeH_Path[0];
                                break;
                            case (int)ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintSizeSetting.E_PRINT_FILMSIZE_135:
                                if (newPrintChSetting.m_VPrinterEx_Setting[0].m_VPrinterEx_Frame_Idx135_Path.Count > 0)
                                    outImage.PrtInf[0].PrinterSettingExFrame = newPrintChSetting.m_VPrinterEx_Setting[0].m_VPrinterEx_Frame_Idx135_Path[0];
                                break;
                            case (int)ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintSizeSetting.E_PRINT_FILMSIZE_240:
                                if (newPrintChSetting.m_VPrinterEx_Setting[0].m_VPrinterEx_Frame_Idx240_Path.Count > 0)
                                    outImage.PrtInf[0].PrinterSettingExFrame = newPrintChSetting.m_VPrinterEx_Setting[0].m_VPrinterEx_Frame_Idx240_Path[0];
                                break;
                            case (int)ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintSizeSetting.E_PRINT_MEDIASIZE:
                                if (newPrintChSetting.m_VPrinterEx_Setting[0].m_VPrinterEx_Frame_IdxMedia_Path.Count > 0)
                                    outImage.PrtInf[0].PrinterSettingExFrame = newPrintChSetting.m_VPrinterEx_Setting[0].m_VPrinterEx_Frame_IdxMedia_Path[0];
                                break;
                            default:
                                break;
                        }
                    }

                    // Output resolution is only set on the non-EZ-lab path.
                    outImage.PrtInf[0].Resolution = info.m_FOutput_Resolution;
                    // Label index orders always use the tone index print type. Otherwise Printtype
                    // 4 selects company printing, 3 selects panorama, and any other value uses the
                    // item's PrinterEx_Frame.
                    if (!orderData.orderData.IsLabelIndexOrder)
                    {
                        // 社名印字印刷
                        if (orderData.orderData.Printtype == 4)
                        {
                            outImage.PrtInf[0].printType = ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintSizeSetting.E_PRINT_COMPANYPRINT;
                        }
                        // パノラマ（レタックス用）印刷
                        else if (orderData.orderData.Printtype == 3)
                        {
                            outImage.PrtInf[0].printType = ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintSizeSetting.E_PRINT_PANORAMA;
                        }
                        else
                        {
                            outImage.PrtInf[0].printType = orderData.printOutImageTbl[printOutImageTblPos].item[itemPos].PrinterEx_Frame;
                        }
                    }
                    else
                    {
                        // トーンインデックスプリント
                        outImage.PrtInf[0].printType = ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintSizeSetting.E_PRINT_INDEX_TONEINDEX;
                    }

                    if (info.m_VIsEditQRCodePrint.Count > 0)
                    {
                        // For print kind 3 with QR code editing set to 1, a paper width above 1270
                        // forces the paper height to 890. For example, width 1300 gives height
                        // 890, while width 1270 keeps the original height.
                        if (info.m_FPrint_Kind == 3 && info.m_VIsEditQRCodePrint[0] == 1 && outImage.PrtInf[0].Paper_W > 1270)
                        {
                            outImage.PrtInf[0].Paper_H = 890;
                        }
                    }

                    // In EZSM mode the printer profile is looked up from the printer's first IP
                    // address and the paper info. It is skipped when the printer has no IP
                    // address.
                    if (ZENROTIX.Controller.Common.RunningMode.IsEZSMMode())
                    {
                        if (prn_setting.m_VPrinters_Info[printer_no].m_VIPAddress.Count > 0)
                        {
                            outImage.PtnCms = ZENROTIX.Controller.Common.COrderEZSMDataAcc.GetUsePrinterProfile(prn_setting.m_VPrinters_Info[printer_no].m_VIPAddress[0], outImage.PrtInf[0].paperInfo);
                        }

                        //イメージングLEから連絡のあった作り込み時のColorSpaceを設定します。(IPL設定値→JOB予約→IPL定型文でColorSpaceが設定された場合でも作り込み時のColorSpaceで上書きされます。)
                        ZENROTIX.Controller.Common.XMLACC.Frame_Info f_Info = ZENROTIX.OutImageCreate.Collect.GetFrameInfo(info);
                        // The frame's work color space overrides any earlier setting, but only
                        // when the frame has one.
                        if (0 < f_Info.m_VWorkColorSpac.Count)
                        {
                            outImage.WorkColorSpace = f_Info.m_VWorkColorSpac[0];
                        }
                        // Only regular frames, with print numbers below INDEX_PRINT_NO, get an
                        // original file name; index prints go out without one.
                        if (outImage.PrtInf[0].Print_No < INDEX_PRINT_NO)
                        {
                            outImage.PrtInf[0].OriginalFileName = GetOriginalFileName(pieceInfo, info, f_Info, newPrintChSetting);

                        }
                        // Sending happens here, after every request field is filled, so any new
                        // field must be set above this call.
                        OD4EZSM_OutImage(outImage);
                    }
                    else
                    {
                        // Every non-EZSM, non-EZ-lab request goes through this call.
                        OD4P_OutImage(outImage);
                    }
                }

                string pname;

                // The paper name for the print table is the info's first paper name. When the
                // channel's net attribute is 1, it is replaced by the name of the printer's paper
                // entry for this item. When the info has no paper name, it is "paper".
                if (0 < info.m_VPaperName.Count)
                {
                    pname = info.m_VPaperName[0];
                    if (0 < newPrintChSetting.m_FInput_Media_Type.m_VInput_Media_NetAttribute.Count)
                    {
                        if (1 == newPrintChSetting.m_FInput_Media_Type.m_VInput_Media_NetAttribute[0])
                        {
                            pname = prn_setting.m_VPrinters_Info[printer_no].m_VPaper_Info[orderData.printOutImageTbl[printOutImageTblPos].item[itemPos].PaperNo].m_FPaperName;
                        }
                    }
                }
                else
                {
                    pname = "paper";
                }

                // These stay 0 or empty unless the branches below find a value, and they are then
                // stored in the print-table item.
                UInt32 film_Type = 0;
                UInt32 frameSetting = 0;
                UInt32 indexID = 0;
                string indexName = "";
                string templateName = "";

                // The film type is the first input media's CHSID.
                if (0 < pieceInfo.m_VInput_Media_Type.Count)
                {
                    film_Type = pieceInfo.m_VInput_Media_Type[0].m_FInput_Media_CHSID;
                }

                // Print numbers below INDEX_PRINT_NO are frames: frameSetting comes from the
                // top-level frame, or from the nested created image when there is no top-level
                // frame. templateName comes from the first DPOF template name.
                if (printNo < INDEX_PRINT_NO)
                {
                    if (0 < info.m_VCreated_Image.Count)
                    {
                        if (0 < info.m_VCreated_Image[0].m_VFrame_Info.Count) //JOBP
                        {
                            if (0 < info.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_Vprintsize.Count) //JOBP
                            {
                                frameSetting = info.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_Vprintsize[0]; //JOBP
                            }

                            // DPOF情報が設定されているならDPOF情報のテーブル名をセット
                            if (0 < info.m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VFrame_DPOF_Info.Count)
                            {
                                if (0 < info.m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VFrame_DPOF_Info[0].m_VTemplate_Name.Count)
                                {
                                    templateName = info.m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VFrame_DPOF_Info[0].m_VTemplate_Name[0];
                                }
                            }
                        }
                        else if (0 < info.m_VCreated_Image[0].m_VCreated_Image.Count && 0 < info.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info.Count)
                        {
                            if (0 < info.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_Vprintsize.Count)
                            {
                                frameSetting = info.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_Vprintsize[0];
                            }
                        }
                    }
                }
                else
                {
                    // Index prints use the piece's first index ID and name. A template ID on the
                    // created image then replaces indexID but keeps indexName.
                    if (0 < pieceInfo.m_VIndex_Info.Count)
                    {
                        if (0 < pieceInfo.m_VIndex_Info[0].m_VIndex_ID.Count)
                        {
                            indexID = pieceInfo.m_VIndex_Info[0].m_VIndex_ID[0];

                            if (0 < pieceInfo.m_VIndex_Info[0].m_VIndex_Name.Count)
                            {
                                indexName = pieceInfo.m_VIndex_Info[0].m_VIndex_Name[0];
                            }
                        }
                    }

                    if (0 < info.m_VCreated_Image.Count && 0 < info.m_VCreated_Image[0].m_VTemplete_Info.Count)
                    {
                        if (0 < info.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTempleteID.Count)
                        {
                            indexID = (UInt32)info.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTempleteID[0];
                        }
                    }
                }
                /////////////////////////////////////////////////////////////////////////////////// 2014/10/29 os3.1
                if (isMicroRotateData == true)
                {
                    // ここから下にメディア用の情報は追加しない
                    if (!isMedia)
                    {
                        // For micro-rotate data the item is added here unless isMedia is set. The
                        // switch branch below can add a further item for the same print number.
                        orderData.printTbl[printOutImageTblPos].item.Add(new tOrderDataPrint_Item(printNo, pname, ePrintItemState.COPYING, false, pieceInfo.m_FPiece_ID, film_Type, frameSetting, indexID, indexName, info.m_FPrintRept, templateName, isMicroRotateData, orderData.printOutImageTbl[printOutImageTblPos].item[itemPos].IsBlankImage, orderData.printOutImageTbl[printOutImageTblPos].item[itemPos].Duplex_Printing_Side));
                    }

                    // イージーオーダープリントでアクション指定の印刷出力がある場合はDD/EXPのタイミングで追加する。
                    if (0 == orderData.orderData.EzLabOutPrintSW)
                    {
                        // Extra additions depend on the index and media switches. With index
                        // output off (OutIndexSw 1), only frame prints are added, whatever the
                        // media switch. With index output on and media on, every print is added.
                        // Index on with media off adds nothing here.
                        if (1 == (int)orderData.orderData.OutIndexSw && 0 == orderData.orderData.EzLabOutMediaSW)
                        {
                            // インデックスプリント出力禁止とメディア出力禁止が両方:禁止
                            if (printNo < INDEX_PRINT_NO)
                            {
                                orderData.printTbl[printOutImageTblPos].item.Add(new tOrderDataPrint_Item(printNo, pname, ePrintItemState.COPYING, false, pieceInfo.m_FPiece_ID, film_Type, frameSetting, indexID, indexName, info.m_FPrintRept, templateName, isMicroRotateData, orderData.printOutImageTbl[printOutImageTblPos].item[itemPos].IsBlankImage, orderData.printOutImageTbl[printOutImageTblPos].item[itemPos].Duplex_Printing_Side));
                            }

                        }
                        else if (1 == (int)orderData.orderData.OutIndexSw && 1 == orderData.orderData.EzLabOutMediaSW)
                        {
                            // インデックスプリント出力禁止:禁止、メディア出力禁止解除:許可	
                            if (printNo < INDEX_PRINT_NO)
                            {
                                orderData.printTbl[printOutImageTblPos].item.Add(new tOrderDataPrint_Item(printNo, pname, ePrintItemState.COPYING, false, pieceInfo.m_FPiece_ID, film_Type, frameSetting, indexID, indexName, info.m_FPrintRept, templateName, isMicroRotateData, orderData.printOutImageTbl[printOutImageTblPos].item[itemPos].IsBlankImage, orderData.printOutImageTbl[printOutImageTblPos].item[itemPos].Duplex_Printing_Side));
                            }
                        }
                        else if (0 == (int)orderData.orderData.OutIndexSw && 1 == orderData.orderData.EzLabOutMediaSW)
                        {
                            // インデックスプリント出力禁止解除:許可、メディア出力禁止解除:許可	
                            orderData.printTbl[printOutImageTblPos].item.Add(new tOrderDataPrint_Item(printNo, pname, ePrintItemState.COPYING, false, pieceInfo.m_FPiece_ID, film_Type, frameSetting, indexID, indexName, info.m_FPrintRept, templateName, isMicroRotateData, orderData.printOutImageTbl[printOutImageTblPos].item[itemPos].IsBlankImage, orderData.printOutImageTbl[printOutImageTblPos].item[itemPos].Duplex_Printing_Side));
                        }
                    }

                }
                else
                {
                    // Without micro-rotate data, exactly one COPYING item is added for this print.
                    orderData.printTbl[printOutImageTblPos].item.Add(new tOrderDataPrint_Item(printNo, pname, ePrintItemState.COPYING, false, pieceInfo.m_FPiece_ID, film_Type, frameSetting, indexID, indexName, info.m_FPrintRept, templateName, isMicroRotateData, orderData.printOutImageTbl[printOutImageTblPos].item[itemPos].IsBlankImage, orderData.printOutImageTbl[printOutImageTblPos].item[itemPos].Duplex_Printing_Side));
                }
                ///////////////////////////////////////////////////////////////////////////////////
            }
            else
            {
                // 印刷するレシートが存在しない場合は印刷完了として追加する
                orderData.printTbl[printOutImageTblPos].item.Add(new tOrderDataPrint_Item(printNo, "-", ePrintItemState.PRINT_COMPLETION_OK, true, 0, 0, 0, 0, null, info.m_FPrintRept, null, isMicroRotateData, orderData.printOutImageTbl[printOutImageTblPos].item[itemPos].IsBlankImage, orderData.printOutImageTbl[printOutImageTblPos].item[itemPos].Duplex_Printing_Side));
            }

            // 印刷中にする
            if (orderData.printOutImageTbl.Count > 0)
            {
                // Every image table with a matching Job_ID has its item at itemPos marked
                // PRINTING, not only the table at printOutImageTblPos. The same itemPos is used in
                // each of those tables.
                for (int i = 0; i < orderData.printOutImageTbl.Count; i++)
                {
                    if (orderData.printOutImageTbl[i].Job_ID == JobID)
                    {
                        orderData.printOutImageTbl[i].item[itemPos].state = ePrintOutImageItemState.PRINTING;
                    }
                }
            }

            // Callers replace their order data with this value, so changes made by setCVP and by
            // the EZ lab sub-step are kept.
            return orderData;
        }

        /// <summary>
        /// pieceInfoとprintInfoの情報をよみ、オリジナルファイル名を返す。
        /// </summary>
        public string GetOriginalFileName(ZENROTIX.Controller.Common.XMLACC.Piece_Info pieceInfo, ZENROTIX.Controller.Common.XMLACC.Print_Info printInfo, ZENROTIX.Controller.Common.XMLACC.Frame_Info frameInfo, ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings printCHSettings)
        {
            // An empty string is the result for every case that carries no original name,
            // including errors.
            string originalFileName = string.Empty;
            try
            {
                
                // Print kinds 1 and 2 always give an empty name. Kind 3 continues only when the
                // channel edit mode is 3; for example, kind 3 with edit mode 1 gives an empty
                // name. Any other kind gives an empty name when the first template kind is 2.
                if (printInfo.m_FPrint_Kind == 1 || printInfo.m_FPrint_Kind == 2)
                {
                    return originalFileName;
                }
                else if (printInfo.m_FPrint_Kind == 3)
                {
                    if (printCHSettings.m_FEditModeNo != 3)
                    {
                        return originalFileName;
                    }
                }
                else if (printInfo.m_VCreated_Image.Count > 0 && printInfo.m_VCreated_Image[0].m_VTemplete_Info.Count > 0 && printInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind.Count > 0 && printInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind[0] == 2)
                {
                    return originalFileName;
                }

                // A piece with no input media type gives an empty name. Film media use the frame's
                // first frame number string, or empty when there is none. Other media use the
                // original image source's file name.
                if (pieceInfo.m_VInput_Media_Type.Count != 0 )
                {
                    if (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count > 0)
                    {
                        if (frameInfo.m_VFrame_No_Str.Count > 0)
                        {
                            originalFileName = frameInfo.m_VFrame_No_Str[0];
                        }
                    }
                    else
                    {
                        originalFileName = frameInfo.m_FOriginal_Image_Source.m_FFile_Name;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the lookups are logged with their stack trace and the result is
                // reset to an empty string, so the EZSM caller gets an empty name instead of an
                // exception.
                m_OrderLog.LogToMemory(0, string.Format("[OD4EZSM ]GetOriginalFileName() Exception : {0} : {1}", ex.Message, ex.GetType().ToString()));
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                originalFileName = string.Empty;
            }
            return originalFileName;
        }
    }
}
