/*
 * Builds the output records (COutputInfoForClick) for printed items and for media output, and
 * drives the print-stage transitions of an order in OrderStateMachine. The two Set...ForClickData
 * methods first fill the common fields through SetCommonInfoForClickData, then add kind, repeat
 * count, input source and printer details from the lookup helpers below them. The event handlers
 * read the order's settings from the DB and the RV printing state. From these they decide whether
 * to wait for the label index, wait for the price sheet, request the end job or queue the
 * print-end message, and they count received job completions on orderData. Most methods catch
 * every exception, log it to m_OrderLog and fall back to a default result instead of throwing.
 */
using System;
using System.Linq;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.Common;
using static ZENROTIX.OutDeviceIf.OutDeviceRenveRex;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.OperationScreen;
using ZENROTIX.DB.manageOrder;


namespace ZENROTIX.Controller.ManageOrder
{
    public partial class OrderStateMachine
    {
        #region [汎用] プリント情報

        /// <summary>
        /// 出力物情報を作成する
        /// DB格納用の構造体へ情報をセットする
        /// </summary>
        /// <param name="OutputInfoForClick"></param>
        private Boolean SetPrintInfoForClickData(tOrderData orderData, tWholeData wholeData, EventMessageOutputInfo eventPrint, ref COutputInfoForClick OutputInfoForClick, string usrCID)
        {
            // Returns false only when an exception is caught. A failed common-info step or a
            // missing media-out order is only logged, and the method still returns true.
            try
            {
                // Starts as the event's own order. The block below may replace it with a media-out
                // order ID, and the final value is used by both SetCommonInfoForClickData and
                // GetPrintInputSource.
                string originalOrderID = eventPrint.Order_ID;

                // コールブレイクサンプルとLIイメージは、印刷先、サイズが一緒なので、オーダーが混ざるケースがある。
                if (LABEL_INDEX_PRINT_NO <= eventPrint.printOutInfo.PrintNo && eventPrint.printOutInfo.PrintNo < PRICE_PRINT_NO)
                {
                    // Only orders that carry an OriginalOrderID are redirected. For other orders
                    // in this PrintNo range, originalOrderID stays eventPrint.Order_ID.
                    if (!string.IsNullOrEmpty(orderData.orderData.OriginalOrderID))
                    {
                        tOrderData originalOrderData;

                        // The return value of LoadOrderData is ignored. Any exception raised while
                        // reading originalOrderData is handled by the catch, which makes the
                        // method return false.
                        OrderDataAcc.LoadOrderData(orderData.orderData.OriginalOrderID, out originalOrderData);

                        // Only the first media-out order ID is used. With an empty list the event
                        // keeps its own order ID, and only a log entry is written.
                        if (originalOrderData.orderData.EZiSClickInfo.MediaOut_OrderIDs.Count > 0)
                        {
                            originalOrderID = originalOrderData.orderData.EZiSClickInfo.MediaOut_OrderIDs[0];

                            tOrderData mediaOutOrderData;  // メディアアウト元のオーダー
                            OrderDataAcc.LoadOrderData(originalOrderID, out mediaOutOrderData);
                            // Overwrites the display number on the event object itself, so the log
                            // lines later in this method show the media-out order's number, not
                            // the one the event arrived with.
                            eventPrint.Order_No_Disp = mediaOutOrderData.dispData.Order_No_Disp;
                        }
                        else
                        {
                            m_OrderLog.LogToMemory((int)eLogType.Info, string.Format("[EZiS Click][{0}]  ERROR  SetPrintInfoForClickData  メディア出力したオーダーIDが取得できなかった", eventPrint.Order_No_Disp));
                        }
                    }
                }

                // A false result is only logged. Filling continues, so the record still gets the
                // paper, printer, kind, repeat and input-source fields.
                if (!SetCommonInfoForClickData(orderData, wholeData, eventPrint, ref OutputInfoForClick, usrCID, originalOrderID))
                {
                    m_OrderLog.LogToMemory((int)eLogType.Info, string.Format("[EZiS Click][{0}]  ERROR  SetPrintInfoForClickData  SetCommonInfoForClickData", eventPrint.Order_No_Disp));
                }

                // Runs after the common fields are filled. It sets paper size, feed, paper name,
                // printer model, printer serial and print type from the event and from the printer
                // in wholeData whose IP matches.
                SetPrintOutInfo(wholeData, eventPrint, OutputInfoForClick);
                
                // The kind comes from the PrintNo range or, outside the external-printer ranges,
                // from the order's edit mode. Print_Repeat is the printed count reported in the
                // event.
                OutputInfoForClick.Print_Kind = (int)GetPrintCommodityMaterialKind(orderData, eventPrint);
                OutputInfoForClick.Print_Repeat = (int)eventPrint.printOutInfo.PrintedNum;
                // Looked up with originalOrderID, so a redirected break sample takes the input
                // source of the media-out order's piece. The helper yields 0 instead of -1 when
                // the lookup fails.
                OutputInfoForClick.Input_Source = GetPrintInputSource(eventPrint, originalOrderID);
            }
            catch (Exception e)
            {
                m_OrderLog.LogToMemory((int)eLogType.Error, string.Format("EXCEPTION : SetPrintInfoForClickData"));
                m_OrderLog.LogToMemory((int)eLogType.Error, string.Format("MESSAGE : {0},  TYPE : {1}", e.Message, e.GetType()));
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                return false;
            }

            return true;
        }
        /// <summary>
        /// 出力物情報を作成する
        /// DB格納用の構造体へ情報をセットする
        /// </summary>
        /// <param name="OutputInfoForClick"></param>
        private Boolean SetMediaInfoForClickData(tOrderData orderData, tWholeData wholeData, EventMessageOutputInfo eventPrint, ref COutputInfoForClick OutputInfoForClick, string usrCID)
        {
            // Fills the record for a media-output event. Returns false only when an exception is
            // caught; a failed piece lookup, a failed common-info step or an empty acquireTbl are
            // only logged.
            try
            {
                // Every media field depends on the first acquired piece. When acquireTbl is empty
                // nothing is written to OutputInfoForClick, and the method still returns true.
                if (orderData.acquireTbl.Count > 0)
                {
                    string szretPieceId = string.Empty;
                    Piece_Info pieceInfo = new Piece_Info();
                    // Looks up the event's order ID with the first acquired piece's ID. On
                    // failure, pieceInfo keeps the values of a freshly constructed Piece_Info, and
                    // those are what Input_Source receives below.
                    if (!m_ManageOrderData.selectPiece_InfoToStruct(eventPrint.Order_ID, orderData.acquireTbl[0].Piece_ID, out szretPieceId, ref pieceInfo))
                    {
                        m_OrderLog.LogToMemory((int)eLogType.Info, string.Format("[EZiS Click][{0}]  ERROR  SetMediaInfoForClickData  selectPiece_InfoToStruct", eventPrint.Order_No_Disp));
                    }

                    // Unlike the print path, the media path always passes the event's own Order_ID
                    // for the common fields.
                    if (!SetCommonInfoForClickData(orderData, wholeData, eventPrint, ref OutputInfoForClick, usrCID, eventPrint.Order_ID))
                    {
                        m_OrderLog.LogToMemory((int)eLogType.Info, string.Format("[EZiS Click][{0}]  ERROR  SetMediaInfoForClickData  SetCommonInfoForClickData", eventPrint.Order_No_Disp));
                    }

                    OutputInfoForClick.Input_Source = (int)pieceInfo.m_FInput_Src_ID;
                    // The media kind depends on the output device named in the event and, for DVD
                    // devices, on the order's media type. Print_Repeat is the media output count,
                    // not a printed count.
                    OutputInfoForClick.Print_Kind = (int)GetMediaCommodityMaterialKind(eventPrint, orderData);
                    OutputInfoForClick.Print_Repeat = (int)eventPrint.mediaOutInfo.MediaOutNum;

                    // A fixed serial of eight zeros is written first, so the field has a value
                    // when the configuration supplies none.
                    OutputInfoForClick.Printer_Serial = "00000000";

                    // Only the first configured serial number is used, and only when the list is
                    // non-empty and that entry is not an empty string.
                    if (CCommonConfigXml.configXml.m_FSystem_Settings.m_VSerialNumber.Count >0 && CCommonConfigXml.configXml.m_FSystem_Settings.m_VSerialNumber[0] != "")
                    {
                        OutputInfoForClick.Printer_Serial = CCommonConfigXml.configXml.m_FSystem_Settings.m_VSerialNumber[0];
                    }
                }
                else
                {
                    m_OrderLog.LogToMemory((int)eLogType.Info, string.Format("[EZiS Click][{0}]  ERROR  SetMediaInfoForClickData  orderData.acquireTbl.Count が 0 ", eventPrint.Order_No_Disp));
                }
            }
            catch (Exception e)
            {
                m_OrderLog.LogToMemory((int)eLogType.Error, string.Format("EXCEPTION : SetMediaInfoForClickData"));
                m_OrderLog.LogToMemory((int)eLogType.Error, string.Format("MESSAGE : {0},  TYPE : {1}", e.Message, e.GetType()));
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                return false;
            }

            return true;
        }
        /// <summary>
        /// 入力ソースの取得
        /// </summary>
        /// <param name="eventPrint"></param>
        /// <returns></returns>
        int GetPrintInputSource(EventMessageOutputInfo eventPrint, string orderID)
        {
            // -1 only marks "not found yet" inside this method. It is never returned, because both
            // the failed-lookup path and the catch replace it with 0.
            int iRetInputSource = -1;

            try
            {
                string szretPieceId = string.Empty;
                Piece_Info pieceInfo = new Piece_Info();
                // The lookup uses the orderID argument, not eventPrint.Order_ID, so
                // SetPrintInfoForClickData can point it at a media-out order. The piece ID always
                // comes from the event.
                if (m_ManageOrderData.selectPiece_InfoToStruct(orderID, eventPrint.PieceID, out szretPieceId, ref pieceInfo))
                {
                    iRetInputSource = (int)pieceInfo.m_FInput_Src_ID;
                }
                else
                {
                    m_OrderLog.LogToMemory((int)eLogType.Info, string.Format("[EZiS Click][{0}]  ERROR  GetPrintInputSource  Piece_Info 取得失敗  PrintNo : {1},  OrderID : {2},  PieceID : {3}", eventPrint.Order_No_Disp, eventPrint.printOutInfo.PrintNo, eventPrint.Order_ID, eventPrint.PieceID));
                }

                // This also catches a successful lookup whose value becomes -1 after the int cast.
                // Callers therefore get 0 or a value other than -1.
                if (iRetInputSource == -1)
                {
                    iRetInputSource = 0;
                    m_OrderLog.LogToMemory((int)eLogType.Info, string.Format("[EZiS Click][{0}]  ERROR  GetPrintInputSource  InputSource 取得失敗  PrintNo : {1},  OrderID : {2},  PieceID : {3}", eventPrint.Order_No_Disp, eventPrint.printOutInfo.PrintNo, eventPrint.Order_ID, eventPrint.PieceID));
                }
            }
            catch (Exception e)
            {
                m_OrderLog.LogToMemory((int)eLogType.Error, string.Format("EXCEPTION : GetPrintInputSource"));
                m_OrderLog.LogToMemory((int)eLogType.Error, string.Format("MESSAGE : {0},  TYPE : {1}", e.Message, e.GetType()));
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);

                iRetInputSource = 0;
            }

            return iRetInputSource;
        }

        /// <summary>
        /// 印刷する商品物コードを取得
        /// </summary>
        /// <param name="orderData"></param>
        /// <param name="eventPrint"></param>
        /// <returns></returns>
        eCommodityMaterialKind GetPrintCommodityMaterialKind(tOrderData orderData, EventMessageOutputInfo eventPrint)
        {
            // NONE is the result for a PrintNo outside the external-printer ranges when the
            // order's Printtype is not NORMAL. It is also the result after an exception.
            eCommodityMaterialKind commodityKind = eCommodityMaterialKind.NONE;

            try
            {
                // The ranges are tested in order, and the first three are half-open. So a PrintNo
                // equal to LABEL_INDEX_PRINT_NO counts as a break sample, and one equal to
                // PRICE_PRINT_NO as a pricing sheet. The dry-lab range 40000 to 44999 includes
                // both ends.
                if (INDEX_PRINT_NO <= eventPrint.printOutInfo.PrintNo && eventPrint.printOutInfo.PrintNo < LABEL_INDEX_PRINT_NO)
                {
                    // 外部プリンタ　ラベルインデックス物
                    commodityKind = eCommodityMaterialKind.PRINT_LABEL_INDEX;

                }
                else if (LABEL_INDEX_PRINT_NO <= eventPrint.printOutInfo.PrintNo && eventPrint.printOutInfo.PrintNo < PRICE_PRINT_NO)
                {
                    // 外部プリンタ　コールブレークサンプル
                    commodityKind = eCommodityMaterialKind.PRINT_LABEL_BREAK_SAMPLE;
                }
                else if (PRICE_PRINT_NO <= eventPrint.printOutInfo.PrintNo && eventPrint.printOutInfo.PrintNo < 40000)
                {
                    // 外部プリンタ　値段メモ
                    commodityKind = eCommodityMaterialKind.PRINT_PRICING_SHEET;
                }
                else if ((40000 <= eventPrint.printOutInfo.PrintNo) && (eventPrint.printOutInfo.PrintNo <= 44999))
                {
                    // 外部プリンタ　ドライラボ
                    commodityKind = eCommodityMaterialKind.PRINT_DRYLAB;
                }
                else
                {
                    // Any other PrintNo is treated as an ordinary print. The result stays NONE
                    // unless Printtype is NORMAL, in which case the edit mode of the first
                    // m_PrintChData3401 entry picks the kind.
                    commodityKind = eCommodityMaterialKind.NONE;

                    // If reading the first m_PrintChData3401 entry throws, the catch below sets
                    // the result back to NONE.
                    if (orderData.orderData.Printtype == (int)ePrintCategory.NORMAL)
                    {
                        //編集設定・編集機能ごとに取得
                        switch ((ePCH_EditType)orderData.m_PrintChData3401[0].m_FEditModeNo)
                        {
                            case ePCH_EditType.EditNoEdit:
                                //自動仕上り
                                commodityKind = eCommodityMaterialKind.PRINT_AUTO_FINISHED;
                                break;
                            case ePCH_EditType.EditTrimming:
                                //トリミング
                                commodityKind = eCommodityMaterialKind.PRINT_TRIMING;
                                break;
                            case ePCH_EditType.EditTwoUp:
                                //2面付
                                commodityKind = eCommodityMaterialKind.PRINT_TOW_UP;
                                break;
                            case ePCH_EditType.EditUnsharpMask:
                                //アンシャープマスク
                                commodityKind = eCommodityMaterialKind.PRINT_UNSHARP_MASK;
                                break;
                            // Edit modes without their own case map to PRINT_PRINTING_OTHER, so a
                            // NORMAL print gets a kind other than NONE whenever the edit mode can
                            // be read.
                            default:
                                //その他
                                commodityKind = eCommodityMaterialKind.PRINT_PRINTING_OTHER;
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                commodityKind = eCommodityMaterialKind.NONE;

                m_OrderLog.LogToMemory((int)eLogType.Error, string.Format("EXCEPTION : GetPrintCommodityMaterialKind"));
                m_OrderLog.LogToMemory((int)eLogType.Error, string.Format("MESSAGE : {0},  TYPE : {1}", e.Message, e.GetType()));
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
            }

            return commodityKind;
        }

        /// <summary>
        /// 印刷先からメディア物　出力物種別を作成
        /// </summary>
        /// <param name="eventPrint"></param>
        /// <returns></returns>
        eCommodityMaterialKind GetMediaCommodityMaterialKind(EventMessageOutputInfo eventPrint, tOrderData orderData)
        {
            eCommodityMaterialKind commodityKind = eCommodityMaterialKind.OTHER;

            try
            {
                // MediaKind is cast directly to MediaOutDevice. Values that match no case,
                // including numbers outside the enum, fall to the default branch and give OTHER.
                MediaOutDevice mediaOutDevice = (MediaOutDevice)eventPrint.mediaOutInfo.MediaKind;

                switch (mediaOutDevice)
                {
                    case MediaOutDevice.UDI_POD:
                        commodityKind = eCommodityMaterialKind.MEDIA_EZISBOMB;
                        break;
                    // Both EOS device variants are reported as the same optical-media kind.
                    case MediaOutDevice.UDI_EOS_01:
                    case MediaOutDevice.CTP_EOS1:
                        commodityKind = eCommodityMaterialKind.MEDIA_MO_OR_BD_OR_DVD;
                        break;
                    case MediaOutDevice.DVD_R:
                    case MediaOutDevice.DVD_RW:
                        // For DVD_R and DVD_RW devices, the device alone does not decide the kind.
                        // IsDVD checks the order's requested media type, so a DVD device writing a
                        // media type outside the six DVD types counts as MEDIA_EZISBOMB.
                        if (IsDVD(orderData))
                        {
                            commodityKind = eCommodityMaterialKind.MEDIA_MO_OR_BD_OR_DVD;
                        }
                        else
                        {
                            commodityKind = eCommodityMaterialKind.MEDIA_EZISBOMB;
                        }
                        break;
                    default:
                        commodityKind = eCommodityMaterialKind.OTHER;
                        break;
                }
            }
            catch (Exception e)
            {
                commodityKind = eCommodityMaterialKind.OTHER;

                m_OrderLog.LogToMemory((int)eLogType.Error, string.Format("EXCEPTION : GetMediaCommodityMaterialKind"));
                m_OrderLog.LogToMemory((int)eLogType.Error, string.Format("MESSAGE : {0},  TYPE : {1}", e.Message, e.GetType()));
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
            }

            return commodityKind;
        }

        /// <summary>
        /// Fills the printer-specific fields of the record. Errors are only logged and not
        /// reported, so fields set before an exception stay set and the rest keep their earlier
        /// values.
        /// </summary>
        private void SetPrintOutInfo(tWholeData wholeData, EventMessageOutputInfo eventPrint, COutputInfoForClick OutputInfoForClick)
        {
            try
            {
                //プリントサイズ
                OutputInfoForClick.Paper_Width = (int)eventPrint.printOutInfo.PaperW;
                OutputInfoForClick.Paper_Height = (int)eventPrint.printOutInfo.PaperH;

                //給紙部
                OutputInfoForClick.Paper_Supply = (int)eventPrint.printOutInfo.Feed;

                //用紙名
                OutputInfoForClick.Paper_Name = eventPrint.printOutInfo.PaperName;

                // Printers are matched by IP address, and the loop does not stop at the first hit.
                // If two entries share an address, the last one supplies the model and serial.
                // With no match, both fields keep their previous values.
                for (int i = 0; i < wholeData.printer.Count; i++)
                {
                    if (wholeData.printer[i].IPAddress == eventPrint.printOutInfo.IpAddress)
                    {
                        //印刷先からプリンタ型式
                        OutputInfoForClick.Printer = wholeData.printer[i].MachineTypeName;

                        //印刷先からプリンタシリアルNo
                        OutputInfoForClick.Printer_Serial = wholeData.printer[i].SerialNumber;
                    }
                }

                //印刷方式
                OutputInfoForClick.Print_Type = 0;          //UV

                // Print_Type is set to 1 only when PrintNo is below the first external-printer
                // range and both the printer and the print channel report duplex. Otherwise it
                // stays 0.
                if (eventPrint.printOutInfo.PrintNo < INDEX_PRINT_NO && eventPrint.printOutInfo.IsDuplexPrinter && eventPrint.printOutInfo.IsDuplexPrintCh)
                {
                    OutputInfoForClick.Print_Type = 1;      //DP
                }
            }
            catch (Exception e)
            {
                m_OrderLog.LogToMemory((int)eLogType.Error, string.Format("EXCEPTION : SetPrintOutInfo"));
                m_OrderLog.LogToMemory((int)eLogType.Error, string.Format("MESSAGE : {0},  TYPE : {1}", e.Message, e.GetType()));
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
            }
        }

        #endregion

        /// <summary>
        /// メディアがDVDであるか
        /// </summary>
        /// <param name="orderdata"></param>
        /// <returns>true:DVD  false:その他</returns>
        public bool IsDVD(tOrderData orderdata)
        {
            // Returns true as soon as MediaOutMediaType equals one of the six DVD types listed
            // below. Any other value gives false.
            bool rtnVal = false;

            eNKPBMediaType[] dvdType = {
                eNKPBMediaType.DVD_R,
                eNKPBMediaType.DVD_RW,
                eNKPBMediaType.DVD_PLUSR,
                eNKPBMediaType.DVD_PLUSRW,
                eNKPBMediaType.DVD_PLUSR_DL,
                eNKPBMediaType.DVD_PLUSRW_DL
            };

            foreach (eNKPBMediaType type in dvdType)
            {
                if (orderdata.orderData.MediaOutMediaType == (int)type)
                {
                    rtnVal = true;
                    break;
                }
            }
            return rtnVal;
        }

        /// <summary>
        /// 印刷・印画リクエスト受信処理
        /// </summary>
        /// <param name="orderData"></param>
        private void procPRINT_PRINTING_PRINT__EVENT_ACQUIRE_PRINT_OUTIMAGE_LIST(ref tOrderData orderData, tWholeData wholeData)
        {
            // RVに印刷要求
            if (orderData.state02[2] != eOrderState.PRINT_INTERRUPTION && orderData.state02[2] != eOrderState.PRINT_ALL_INTERRUPTION)
            {
                // The print request is skipped while the order is in either interruption state,
                // but the end-of-print checks below still run for this event.
                ProcPrintReq(ref orderData, wholeData);
            }

            #region 印刷区分を見て 印刷終了の処理

            // When chekcAllPass is true, this block decides the end of printing and always
            // returns. The block after it handles orders that have not all passed.
            if (chekcAllPass(orderData))
            {
                Order_Info orderInfo;

                // If Order_Info cannot be read, no state changes and the method returns.
                if (m_ManageOrderData.selectOrder_InfoToStruct(orderData.evtData.Order_ID, out orderInfo))
                {
                    // Label-media condition: media output ON, label output ON, first label repeat
                    // above zero and media group 0. Only the first MediaOut_Info entry and its
                    // first Label_Info entry are checked.
                    if ((orderInfo.m_VMediaOut_Info[0].m_FOutMediaSw == (uint)eOnOff.ON) && (orderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_FOutLabelSw == (uint)eOnOff.ON) && (orderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_VOutLabelRept[0] > 0) && (orderData.dispData.mediaGroup == eOpeScreenOrderMediaGroup.mediaGroup0))
                    {
                        // Nothing happens until the print table's end mark is COMPLETION. Then an
                        // all-passed media output queues the print-end message, NONE moves the
                        // order to wait for the label index, and OFF leaves the state unchanged.
                        if (chckPrntTblEndMrkPrntng(orderData) == eEndMark.COMPLETION)
                        {
                            if (orderData.eOON_MediaOutIsAllPass == eOnOffNone.eONOFFNONE_ON)
                            {
                                // すべて通過してる場合
                                SendOrderComplete_mes3084(orderData);
                            }
                            else if (orderData.eOON_MediaOutIsAllPass == eOnOffNone.eONOFFNONE_NONE)
                            {
                                changeState(3, 2, eOrderState.PRINT_WAIT_LABELINDEX, ref orderData);
                            }
                        }
                    }
                    else
                    {
                        #region 印刷区分判定　価格表印刷判定

                        PrintCH_Settings printChSetting = new PrintCH_Settings();

                        string szOrderId = orderData.orderData.Order_ID;

                        //印刷区分(DB)の取得
                        m_ManageOrderData.selectPrintCH_SettingsToStruct(szOrderId, ref printChSetting);

                        // A price sheet is due only when a pricing-sheet setting exists and the
                        // switch of its first entry is not zero. An empty list and a zero switch
                        // both give false.
                        bool bPrintPriceSheet = true;

                        if (printChSetting.m_VPricingSheetPrintSetting.Count > 0)
                        {
                            if (printChSetting.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw == 0)
                            {
                                bPrintPriceSheet = false;
                            }
                        }
                        else
                        {
                            bPrintPriceSheet = false;
                        }

                        #endregion

                        // 印刷終了判定
                        if (bPrintPriceSheet == true)
                        {
                            #region 価格表 有りの場合

                            // A result of 0 means the RV is not printing. Any other value leaves
                            // the order's state unchanged for this event.
                            if (eRV_CheckPrinting(orderData) == 0)
                            {
                                if (!orderData.IsCancel)
                                {
                                    // RVが印刷中でない場合は、「価格表印刷終了待ち」状態へ（EVENT_OUTPUT_COMPLETE_JOBとRETUREN_FEEDER_LIST受信待ち）
                                    changeState(3, 2,
                                            eOrderState.PRINT_WAIT_PRICESHEET, ref orderData);
                                    m_OrderLog.LogToMemory((int)eLogType.Info, string.Format("[PRICESHEET][{0}] PRINT_WAIT_PRICESHEET No.1", orderData.dispData.Order_No_Disp));

                                    return;     // ここで処理を抜ける
                                }
                                else if (orderData.IsCancel)
                                {
                                    // RVが印刷完了するタイミングでキャンセルしたパターン

                                    // 印刷終了状態の場合は、印刷終了とする
                                    if (eRV_RequestEndJob(ref orderData) == 0)
                                    {
                                        // This runs only when eRV_RequestEndJob returns 0. A
                                        // cancelled order with print or index output, media
                                        // output, label output and media group 1 gets a successful
                                        // print-end message directly. Every other cancelled order
                                        // moves to wait for the job response.
                                        if ((orderData.orderData.OutPrintSw == eOnOff.ON
                                            || orderData.orderData.OutIndexSw == eOnOff.ON)
                                            && orderData.orderData.OutMediaSw == eOnOff.ON
                                            && orderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_FOutLabelSw == (uint)eOnOff.ON
                                            && orderData.dispData.mediaGroup == eOpeScreenOrderMediaGroup.mediaGroup1)
                                        {
                                            Send_mes3084(orderData.evtData.Order_ID, true);
                                        }
                                        else
                                        {
                                            changeState(3, 2,
                                                        eOrderState.PRINT_PRINTING_WAIT_JOB_RESPONSE, ref orderData);
                                            m_OrderLog.LogToMemory((int)eLogType.Info, string.Format("[PRICESHEET][{0}] PRINT_PRINTING_WAIT_JOB_RESPONSE", orderData.dispData.Order_No_Disp));
                                        }
                                    }

                                    m_OrderLog.LogToMemory((int)eLogType.Info, string.Format("[PRICESHEET][{0}] Cancel", orderData.dispData.Order_No_Disp));
                                    return;     // ここで処理を抜ける
                                }
                            }

                            #endregion
                        }
                        else
                        {
                            #region 価格表 なしの場合

                            //価格印刷はなしの設定。印刷終了へ。
                            if (chckPrntTblEndMrkPrntng(orderData) == eEndMark.COMPLETION)
                            {
                                // Without a price sheet, the order completes only once the print
                                // table is marked COMPLETION. Otherwise this event changes
                                // nothing.
                                SendOrderComplete_mes3084(orderData);
                            }

                            #endregion
                        }
                    }
                }

                // Reached for every all-passed event that did not return earlier, whether or not a
                // state change happened above.
                return;     // 印刷終了のため、ここで終了。
            }

            #endregion



            // プリンタ印刷以外の出力要求があれば送る
            // 印刷終了判定
            {
                // Reached only when not every output has passed. The same label-media test as
                // above selects the first branch; all other orders go to the price-sheet branch.
                Order_Info orderInfo;

                if (m_ManageOrderData.selectOrder_InfoToStruct(orderData.evtData.Order_ID, out orderInfo))
                {
                    PrintCH_Settings printChSetting = new PrintCH_Settings();

                    string szOrderId = orderData.orderData.Order_ID;

                    //印刷区分(DB)の取得
                    m_ManageOrderData.selectPrintCH_SettingsToStruct(szOrderId, ref printChSetting);

                    #region ドライラボ状態のときの処理

                    if ((orderInfo.m_VMediaOut_Info[0].m_FOutMediaSw == (int)eOnOff.ON) && (orderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_FOutLabelSw == (int)eOnOff.ON)
                        && (orderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_VOutLabelRept[0] > 0) && (orderData.dispData.mediaGroup == eOpeScreenOrderMediaGroup.mediaGroup0))
                    {
                        // Every label-media transition here needs the RV to report that it is not
                        // printing. Otherwise the state stays as it is.
                        if (eRV_CheckPrinting(orderData) == 0)
                        {
                            // In EZLab mode without controller media mode, the order waits for the
                            // price sheet unless the pricing-sheet switch is 0, in which case the
                            // end job is requested instead. An empty setting list still leads to
                            // PRINT_WAIT_PRICESHEET here, unlike in the branch further down.
                            if (ZENROTIX.Controller.Common.RunningMode.IsEZLabMode() && !ZENROTIX.Controller.Common.CCommonConfigXml.IsControllerMediaMode())
                            {
                                // 「価格表印刷終了待ち」状態へ（EVENT_OUTPUT_COMPLETE_JOBとRETUREN_FEEDER_LIST受信待ち）
                                bool bChangeState = true;

                                if (printChSetting.m_VPricingSheetPrintSetting.Count > 0)
                                {
                                    if (printChSetting.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw == 0)
                                    {
                                        // 印刷終了状態の場合は、印刷終了とする
                                        if (eRV_RequestEndJob(ref orderData) == 0)
                                        {
                                            changeState(3, 2,
                                                        eOrderState.PRINT_PRINTING_WAIT_JOB_RESPONSE, ref orderData);
                                            m_OrderLog.LogToMemory((int)eLogType.Info, string.Format("[{0}][EZLab]PRINT_PRINTING_WAIT_JOB_RESPONSE", orderData.dispData.Order_No_Disp));
                                        }
                                        bChangeState = false;
                                    }
                                }

                                if (bChangeState == true)
                                {
                                    changeState(3,
                                                    2,
                                                    eOrderState.PRINT_WAIT_PRICESHEET, ref orderData);
                                    return;
                                }
                            }
                            else
                            {
                                // ラベルインデックス待ち状態に遷移する
                                changeState(3,
                                            2,
                                            eOrderState.PRINT_WAIT_LABELINDEX, ref orderData);

                                return;
                            }
                        }
                    }

                    #endregion

                    #region ドライラボでないときの処理

                    else
                    {
                        // bContinue is cleared when no price sheet is due (no setting, or a switch
                        // of 0). Those orders request the end job, move to wait for the job
                        // response on a 0 result, and never reach the price-sheet wait.
                        bool bContinue = true;

                        if (!(printChSetting.m_VPricingSheetPrintSetting.Count > 0))
                        {
                            // 印刷終了状態の場合は、印刷終了とする
                            if (eRV_RequestEndJob(ref orderData) == 0)
                            {
                                changeState(3, 2,
                                            eOrderState.PRINT_PRINTING_WAIT_JOB_RESPONSE, ref orderData);
                            }
                            bContinue = false;
                        }
                        else
                        {
                            if (printChSetting.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw == 0)
                            {
                                // 印刷終了状態の場合は、印刷終了とする
                                if (eRV_RequestEndJob(ref orderData) == 0)
                                {
                                    changeState(3, 2,
                                                eOrderState.PRINT_PRINTING_WAIT_JOB_RESPONSE, ref orderData);
                                }
                                bContinue = false;
                            }
                        }

                        if (bContinue == true)
                        {
                            // With a price sheet due, the RV must not be printing before any
                            // transition. A cancelled order then ends the job instead of waiting
                            // for the price sheet.
                            if (eRV_CheckPrinting(orderData) == 0)
                            {
                                if (!orderData.IsCancel)
                                {
                                    // RVが印刷中でない場合は、「価格表印刷終了待ち」状態へ（EVENT_OUTPUT_COMPLETE_JOBとRETUREN_FEEDER_LIST受信待ち）
                                    changeState(3, 2,
                                            eOrderState.PRINT_WAIT_PRICESHEET, ref orderData);
                                    m_OrderLog.LogToMemory((int)eLogType.Info, string.Format("[PRICESHEET][{0}] PRINT_WAIT_PRICESHEET No.2", orderData.dispData.Order_No_Disp));
                                    return;
                                }
                                else if (orderData.IsCancel)
                                {
                                    // RVが印刷完了するタイミングでキャンセルしたパターン
                                    // 印刷終了状態の場合は、印刷終了とする
                                    if (eRV_RequestEndJob(ref orderData) == 0)
                                    {
                                        changeState(3, 2,
                                                    eOrderState.PRINT_PRINTING_WAIT_JOB_RESPONSE, ref orderData);
                                        m_OrderLog.LogToMemory((int)eLogType.Info, string.Format("[PRICESHEET][{0}] PRINT_PRINTING_WAIT_JOB_RESPONSE", orderData.dispData.Order_No_Disp));
                                    }
                                    m_OrderLog.LogToMemory((int)eLogType.Info, string.Format("[PRICESHEET][{0}] Cancel", orderData.dispData.Order_No_Disp));
                                }
                            }
                        }
                    }

                    #endregion
                }
            }
        }

        /// <summary>
        /// 印刷終了メッセージ受信処理(印刷中)
        /// </summary>
        /// <param name="inEvent"></param>
        /// <param name="orderData"></param>
        private void procPRINT_PRINTING_PRINT__EVENT_OUTPUT_COMPLETE_JOB(object inEvent, ref tOrderData orderData)
        {
            // inEvent must be an EventMessageCompleteJob. Any other object makes the cast throw,
            // and this method has no catch.
            EventMessageCompleteJob evt = (EventMessageCompleteJob)inEvent;

            // Events whose Job_ID is not valid for this order, and cancellations caused by a
            // change of print destination, are dropped before any state is touched.
            if (GetPrintCompleteValidJobID(orderData, evt.Job_ID))
            {
                if (ChkDuringPrtChgCancel(evt.Job_ID, evt.Status, orderData, "procPRINT_PRINTING_PRINT__EVENT_OUTPUT_COMPLETE_JOB"))
                {
                    // 印刷先変更によるキャンセルった物は処理を抜ける
                    return;
                }

                //印刷状態
                if (evt.Status != 1)
                {
                    // Any status other than 1 marks the order display as POD2ERROR before the
                    // status is dispatched below.
                    orderData.dispData.m_printState = OpeScreenOrder_Item.ePrintState.POD2ERROR;
                }

                if (evt.Status == (int)eOutputComplete.NORMALEND || evt.Status == (int)eOutputComplete.ABORT)
                {
                    {
                        // Counts the planned sheets for this job. It adds the PrintRep of every
                        // item in the first printTbl entry with the matching Job_ID. It then adds
                        // LabelPrintCount for each entry of that job sent to the label-index
                        // printer's IP. For example, items of 3 and 2 on a label-index job with
                        // LabelPrintCount 1 give 6.
                        uint uPrintTblRep = 0;

                        for (int index1 = 0; index1 < orderData.printTbl.Count; index1++)
                        {// 印刷指示された予定の枚数を集計
                            if (orderData.printTbl[index1].Job_ID == evt.Job_ID)
                            {
                                if (orderData.printTbl[index1].item.Count > 0)
                                {
                                    for (int index2 = 0; index2 < orderData.printTbl[index1].item.Count; index2++)
                                    {
                                        uPrintTblRep += orderData.printTbl[index1].item[index2].PrintRep;
                                    }
                                }

                                break;
                            }
                        }

                        foreach (tOrderDataPrint print in orderData.printTbl)
                        {// インデックスの枚数も加算
                            if (print.ipAddress == orderData.strLabelIndexPrinterIpAdress && print.Job_ID == evt.Job_ID)
                            {
                                uPrintTblRep += orderData.LabelPrintCount;
                            }
                        }

                        // The receive counter rises by one per event, not by the sheet total. A
                        // job with no planned sheets (total 0) leaves it unchanged.
                        if (uPrintTblRep != 0) // 印刷物指示がないなら回数は加算しない。
                        {
                            orderData.iEventOutputCompleteJobReceiveCount++;
                            m_OrderLog.LogToMemory((int)eLogType.Info, "[" + orderData.orderData.Order_No_Disp + "]" + "RECV  EVENT_OUTPUT_COMPLETE_JOB  1  orderData.iEventOutputCompleteJobReceiveCount==[" + orderData.iEventOutputCompleteJobReceiveCount + "].");
                        }
                    }
                }

                EventMessageCompleteJob messageCompleteJob;

                // For test prints, a copy of the event with the same order, job and status is
                // queued as OUTPUTCOMPLETE_JOB_TEST, in addition to the normal handling below.
                if (orderData.orderData.TestPrintSw == eOnOff.ON)
                {
                    messageCompleteJob = new EventMessageCompleteJob();

                    messageCompleteJob.MessageID = EvtMsg.OUTPUTCOMPLETE_JOB_TEST;
                    messageCompleteJob.Order_ID = string.Copy(evt.Order_ID);
                    messageCompleteJob.Job_ID = evt.Job_ID;
                    messageCompleteJob.Status = evt.Status;

                    m_Queue.EnqueueEvent(messageCompleteJob);
                }

                // PRINT_STOP goes to exception handling. Every other status except NORMALEND,
                // ABORT included, goes to pause handling. Only NORMALEND reaches the completion
                // check.
                if (evt.Status == (int)eOutputComplete.PRINT_STOP)
                {
                    // 例外
                    Proc_ORDER_EXCEPTION(evt.Job_ID, orderData);
                }
                else if (evt.Status != (int)eOutputComplete.NORMALEND)
                {
                    // PAUSE
                    Proc_ORDER_PAUSE(evt.Job_ID, orderData, evt.Status);
                }
                else
                {
                    // 終了
                    Proc_ORDER_COMPLETE_Chk(evt.Job_ID, orderData, 2);
                }
            }
        }

        /// <summary>
        /// 印刷終了メッセージ受信処理(RV動作実行中)
        /// </summary>
        /// <param name="inEvent"></param>
        /// <param name="orderData"></param>
        private bool procPRINT_PRINTING_WAIT_JOB_RESPONSE__EVENT_OUTPUT_COMPLETE_JOB(object inEvent, ref tOrderData orderData)
        {

            // Handles the event as in the printing state, with two differences. The planned-sheet
            // total also includes the first price-print entry's printed count. The return value
            // tells the caller whether the event was fully consumed.
            EventMessageCompleteJob evt = (EventMessageCompleteJob)inEvent;

            if (GetPrintCompleteValidJobID(orderData, evt.Job_ID))
            {
                if (ChkDuringPrtChgCancel(evt.Job_ID, evt.Status, orderData, "procPRINT_PRINTING_WAIT_JOB_RESPONSE__EVENT_OUTPUT_COMPLETE_JOB"))
                {
                    // 印刷先変更によるキャンセルった物は処理を抜ける
                    return true;
                }

                //印刷状態
                if (evt.Status != 1)
                {
                    orderData.dispData.m_printState = OpeScreenOrder_Item.ePrintState.POD2ERROR;
                }

                if (evt.Status == (int)eOutputComplete.NORMALEND || evt.Status == (int)eOutputComplete.ABORT)
                {
                    uint uPrintTblRep = 0;

                    for (int index1 = 0; index1 < orderData.printTbl.Count; index1++)
                    {// 印刷指示された予定の枚数を集計
                        if (orderData.printTbl[index1].Job_ID == evt.Job_ID)
                        {
                            if (orderData.printTbl[index1].item.Count > 0)
                            {
                                for (int index2 = 0; index2 < orderData.printTbl[index1].item.Count; index2++)
                                {
                                    uPrintTblRep += orderData.printTbl[index1].item[index2].PrintRep;
                                }
                            }
                            break;
                        }
                    }

                    foreach (tOrderDataPrint print in orderData.printTbl)
                    {// インデックスの枚数も加算
                        if (print.ipAddress == orderData.strLabelIndexPrinterIpAdress && print.Job_ID == evt.Job_ID)
                        {
                            uPrintTblRep += orderData.LabelPrintCount;
                        }
                    }

                    // Only the first PricePrint entry counts. For example, items totalling 4 plus
                    // a PricingSheetPrintedNum of 1 give 5, and the counter still rises by just
                    // one.
                    if (0 < orderData.PricePrint.Count)
                    {// プライスシート枚数も加算

                        uPrintTblRep += orderData.PricePrint[0].PricingSheetPrintedNum;
                    }

                    if (uPrintTblRep != 0) // 印刷物指示がないなら回数は加算しない。
                    {
                        orderData.iEventOutputCompleteJobReceiveCount++;
                        m_OrderLog.LogToMemory((int)eLogType.Info, "[" + orderData.orderData.Order_No_Disp + "]" + "RECV  EVENT_OUTPUT_COMPLETE_JOB  3  orderData.iEventOutputCompleteJobReceiveCount==[" + orderData.iEventOutputCompleteJobReceiveCount + "].");
                    }
                }

                // During either interruption state, a normal end returns true only if
                // Proc_ORDER_COMPLETE_Chk reports completion. PAPER_JAM is ignored, PRINT_STOP
                // goes to exception handling, and any other status, ABORT included, is handled as
                // a pause.
                if (orderData.state02[2] == eOrderState.PRINT_INTERRUPTION || orderData.state02[2] == eOrderState.PRINT_ALL_INTERRUPTION) //一部保留印刷中
                {
                    if (evt.Status == (int)eOutputComplete.NORMALEND)
                    {
                        if ((Proc_ORDER_COMPLETE_Chk(evt.Job_ID, orderData, 4)))
                        {// ここで完了するなら抜ける
                            return true;
                        }
                    }
                    else if (evt.Status == (int)eOutputComplete.PRINT_STOP)
                    {
                        Proc_ORDER_EXCEPTION(evt.Job_ID, orderData);
                    }
                    else if (evt.Status != (int)eOutputComplete.PAPER_JAM)
                    {
                        Proc_ORDER_PAUSE(evt.Job_ID, orderData, evt.Status);
                    }
                }
                else
                {// 通常印刷中フロー
                    // Outside interruption, ABORT is treated like NORMALEND and goes to the
                    // completion check, whereas the printing-state handler pauses on ABORT.
                    if (evt.Status == (int)eOutputComplete.PRINT_STOP)
                    {
                        Proc_ORDER_EXCEPTION(evt.Job_ID, orderData);
                    }
                    else if (evt.Status != (int)eOutputComplete.NORMALEND && evt.Status != (int)eOutputComplete.ABORT)
                    {
                        Proc_ORDER_PAUSE(evt.Job_ID, orderData, evt.Status);
                    }
                    else
                    {
                        //「印刷・印画中→印刷完了」状態へ（ORDER_COMPLETE受信待ち状態に移行）
                        //すでに受信済みだったら完了処理へ
                        Proc_ORDER_COMPLETE_Chk(evt.Job_ID, orderData, 5);
                    }
                }
            }

            // false is returned on every path that did not return above, including events rejected
            // by GetPrintCompleteValidJobID.
            return false;
        }

        /// <summary>
        /// 印刷終了メッセージ送信
        /// </summary>
        /// <param name="orderData">オーダーデータ</param>
        private void SendOrderComplete_mes3084(tOrderData orderData)
        {
            // Puts the whole-data state for this order back to PRINT_BEFORE, then marks the print
            // table complete and moves the order to PRINT_COMPLETION before the message is queued.
            changeWholeState(EvtMsg.PRINT_STATE_RESPONSE, orderData.evtData.Order_ID, orderData.orderData.Order_No_Disp, eWholeDataState.PRINT_BEFORE);
            orderData.printTblEndMark = eEndMark.COMPLETION; // 印刷終了状態を作る
            changeState(2, 2,
                                            eOrderState.PRINT_COMPLETION, ref orderData);

            bool result = true;

            // The message reports failure only when the first entry of listOrderIDs is the literal
            // LABELINDEX_CANCEL. An empty list or any other first entry gives success.
            if (orderData.listOrderIDs.Count > 0)
            {
                if (orderData.listOrderIDs[0] == "LABELINDEX_CANCEL")
                {
                    result = false;
                }
            }

            Send_mes3084(orderData.evtData.Order_ID, result);   // 印刷終了メッセージ送信
        }

        /// <summary>
        /// Builds a PRINTING_END result for the given order ID and hands it to m_Queue. false comes
        /// from SendOrderComplete_mes3084 on a label-index cancellation; the direct call in the
        /// cancel branch above passes true.
        /// </summary>
        private void Send_mes3084(string Order_ID, bool result)
        {
            EventMessageOrderResult messageOrderResult;

            messageOrderResult = new EventMessageOrderResult();

            messageOrderResult.MessageID = EvtMsg.PRINTING_END;       // 印刷終了メッセージ
            messageOrderResult.Order_ID = Order_ID;// オーダID
            messageOrderResult.result = result;// 結果（印刷終了か印刷失敗(用紙サイズエラー))
            m_Queue.EnqueueEvent(messageOrderResult);// 印刷終了メッセージ送信
        }
    }

}
