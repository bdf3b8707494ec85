/*
 * Works out whether a price sheet is produced for an order, and how: either it fills a price-check
 * message for an operator confirmation screen, or it queues an automatic price-sheet print event.
 * It also keeps the per-order price display list and price print list in the shared whole data up
 * to date. ReadyToConfirmationDisp is the entry point. It reads the print channel settings,
 * configuration and order info from the order database, then calls StartConfirmationDisp (which
 * fills the screen message through SetNormalOrderPriceCheckDisp) or SetManualPriceData for the
 * automatic path. Both fill routines read per-size totals from orderData.PrintSizeCount after
 * AddPrintCnt2OrderData, and their callers zero those counters afterwards. CheckConfirmationDisp,
 * WaitConfirmationDisp and DeleteConfirmationDisp add, consume and remove PriceDispData entries
 * keyed by order ID.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.DB.manageOrder;
using ZENROTIX.Controller.Common;
using static ZENROTIX.OutDeviceIf.OutDeviceRenveRex;

using ZENROTIX.Controller.Common.XMLACC;



using Npgsql;


namespace ZENROTIX.Controller.ManageOrder
{
    public partial class WholeStateMachine
    {
        /// <summary>
        /// Removes the price print entry whose JobID equals job_ID. If no entry matches, or the
        /// list is null, nothing changes.
        /// </summary>
        public void RemoveAtPricePrintData(ref tWholeData wholeData, UInt32 job_ID)
        {
            try
            {
                if (wholeData.PricePrintData != null)
                {
                    for (int i = 0; i < wholeData.PricePrintData.Count; i++)
                    {
                        if (wholeData.PricePrintData[i].JobID == job_ID)
                        {
                            // Only the first match is removed. Breaking right after RemoveAt also
                            // avoids stepping past the element that shifts down into index i.
                            wholeData.PricePrintData.RemoveAt(i);
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The exception is logged with its stack trace and not rethrown, so the caller
                // cannot tell a failed removal from a successful one.
                m_OrderLog.LogToMemory(0, "[PRICESHEET]RemoveAtPricePrintData() Exception " + e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
            }
        }

        /// <summary>
        /// Registers orderID in the price display list and returns orderID when a new entry was
        /// appended. It returns null when an entry for that order already blocks a new one.
        /// isMediaCopy is read but never changed here.
        /// </summary>
        public string CheckConfirmationDisp(ref tWholeData wholeData, string orderID, ref bool isMediaCopy, bool isMedia)
        {
            // Disp画面が０のとき
            if (wholeData.PriceDispData.Count == 0)
            {
                // With an empty list the order is always accepted, and a new entry at index 0
                // carries orderID with both media flags cleared until set below.
                wholeData.PriceDispData.Add(new tWholePriceDispData());
                wholeData.PriceDispData[0].Order_ID = orderID;
                wholeData.PriceDispData[0].IsMediaCopy = false;
                wholeData.PriceDispData[0].IsMedia = false;
                // Media copy wins over media: when both flags are passed, only IsMediaCopy is set
                // on the new entry.
                if (isMediaCopy)
                {
                    wholeData.PriceDispData[0].IsMediaCopy = true;
                    return wholeData.PriceDispData[0].Order_ID;
                }
                if (isMedia)
                {
                    wholeData.PriceDispData[0].IsMedia = true;
                }
                return wholeData.PriceDispData[0].Order_ID = orderID;
            }

            // Disp画面が１以上の場合、同じオーダーがあったらnullを返す。
            int spot = wholeData.PriceDispData.Count - 1;
            // spot is the last index before anything is appended, so spot + 1 addresses the entry
            // that Add creates. For example, with two entries spot is 1 and the new entry is at
            // index 2.
            for ( int i = 0; i < wholeData.PriceDispData.Count; i++ )
            {
                if (wholeData.PriceDispData[i].Order_ID == orderID)
                {
                    // 既に同じオーダーIDが存在している場合

                    // 既に同じオーダーIDのメディアが存在しているならば
                    if (wholeData.PriceDispData[i].IsMedia)
                    {
                        // An existing media entry for the same order blocks any further
                        // registration for it.
                        return null;
                    }
                    // 表示している場合
                    if (wholeData.PriceDispData[i].IsDisplay)
                    {
                        // A displayed entry that is a media copy also blocks the order.
                        if (wholeData.PriceDispData[i].IsMediaCopy)
                        {
                            return null;
                        }
                        if (!wholeData.PriceDispData[i].IsMedia)
                        {
                            // A displayed, non-media entry for the same order gets a separate
                            // media entry appended. For example, list [A displayed] called with A
                            // and isMedia true appends [A media] at index 1 and returns "A".
                            if (isMedia)
                            {
                                wholeData.PriceDispData.Add(new tWholePriceDispData());
                                wholeData.PriceDispData[spot + 1].IsMedia = true;
                                wholeData.PriceDispData[spot + 1].IsMediaCopy = false;
                                return wholeData.PriceDispData[spot + 1].Order_ID = orderID;
                            }
                        }

                    }
                    // Every other case with a matching order ID, such as an entry not yet
                    // displayed or a non-media request, is treated as a duplicate.
                    return null;
                }
                else
                {
                    // Any earlier match has already returned, so reaching the last index without a
                    // match means the order is new. For example, list [A] called with B appends B
                    // at index 1 and returns "B".
                    if (i == spot)
                    {
                        // 同じオーダーIDがいない場合
                        wholeData.PriceDispData.Add(new tWholePriceDispData());
                        // Flag precedence is the same as in the empty-list case: media copy first,
                        // then media, otherwise a plain entry.
                        if (isMediaCopy)
                        {
                            wholeData.PriceDispData[spot + 1].IsMedia = false;
                            wholeData.PriceDispData[spot + 1].IsMediaCopy = true;
                            return wholeData.PriceDispData[spot + 1].Order_ID = orderID;
                        }
                        if (isMedia)
                        {
                            wholeData.PriceDispData[spot + 1].IsMedia = true;
                            wholeData.PriceDispData[spot + 1].IsMediaCopy = false;
                            return wholeData.PriceDispData[spot + 1].Order_ID = orderID;
                        }
                        wholeData.PriceDispData[spot + 1].IsMedia = false;
                        wholeData.PriceDispData[spot + 1].IsMediaCopy = false;
                        return wholeData.PriceDispData[spot + 1].Order_ID = orderID;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Removes the first display entry for orderID and reports whether one was found. Later
        /// entries with the same ID stay in the list.
        /// </summary>
        public bool DeleteConfirmationDisp(ref tWholeData wholeData, string orderID)
        {
            for (int i = 0; i < wholeData.PriceDispData.Count; i++)
            {
                if (wholeData.PriceDispData[i].Order_ID == orderID)
                {
                    wholeData.PriceDispData.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Consumes the first display entry for orderID that is not currently showing and returns
        /// true. It returns false if every matching entry is showing or none exists. isMediaCopy is
        /// reset to false on every call.
        /// </summary>
        public bool WaitConfirmationDisp(tWholeData wholeData, ref bool isMediaCopy, string orderID)
        {
            // 初期化
            isMediaCopy = false;
            if (wholeData.PriceDispData.Count > 0)
            {
                for ( int i = 0; i < wholeData.PriceDispData.Count; i++ )
                {
                    // Entries still marked IsShowing are skipped, so a later entry for the same
                    // order, such as a media entry, can be the one removed.
                    if (wholeData.PriceDispData[i].Order_ID == orderID && !wholeData.PriceDispData[i].IsShowing)
                    {
                        wholeData.PriceDispData.RemoveAt(i);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Decides how the price sheet for an order is produced. On the confirmation path it fills
        /// opePriceCheck and appends it to screenEvent as a PRICE_SHEET_REPLY. On the automatic
        /// path it queues a MANAGE_PRICE_SHEET event and stores a copy in changePrinterManagement.
        /// It returns false when no price sheet is requested, when a step fails, or on an
        /// exception.
        /// </summary>
        public bool ReadyToConfirmationDisp(string orderID, ref tOrderData orderData, ref tWholeData wholeData, ref List<object> screenEvent)
        {
            try
            {
                bool ret = false;
                List<string> orderIDs = new List<string>();
                OpeScreenPriceCheck opePriceCheck = new OpeScreenPriceCheck();
                string orderDateOrderID = orderID;

                // orderIDs is created empty just above and never filled, so this log line always
                // reports a count of 0.
                m_OrderLog.LogToMemory(3, String.Format("[PRICESHEET][{0}] orderIDs.Count == {1}", orderData.orderData.Order_No_Disp, orderIDs.Count));
                    PrintCH_Settings printCHData = new PrintCH_Settings();
                    m_manageOrderData.selectPrintCH_SettingsToStruct(orderDateOrderID, ref printCHData);
                    CONFIGXML configData;
                    if (!m_manageOrderData.selectConfigXmlToStruct(orderDateOrderID, out configData))
                    {
                        return false;
                    }
                    Order_Info orderInfoData;
                    // Order info here is looked up by orderData.evtData.Order_ID, not by the
                    // orderID parameter used for the settings and config lookups.
                    m_manageOrderData.selectOrder_InfoToStruct(orderData.evtData.Order_ID, out orderInfoData);
                    uint mediaOutPath = 0;
                    // mediaOutPath is the first label's output switch of the first media output,
                    // or 0 when either list is empty. It is passed on as the label switch to
                    // GetOutputKind.
                    if (orderInfoData.m_VMediaOut_Info.Count > 0 && orderInfoData.m_VMediaOut_Info[0].m_VLabel_Info.Count > 0)
                    {
                        mediaOutPath = orderInfoData.m_VMediaOut_Info[0].m_VLabel_Info[0].m_FOutLabelSw;
                    }

                    // 価格表出力するかしないか
                    if (printCHData.m_VPricingSheetPrintSetting.Count > 0)
                    {
                        // A switch value of 1 requests a price sheet. The confirmation screen path
                        // is taken only when the first issue-processing setting is 0 and the promo
                        // print is disabled; every other combination goes to the automatic path
                        // below.
                        if (printCHData.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw == 1)
                        {
                            // 印刷処理と同時に出力or自動カット終了後に印刷処理or一時保留&確認画面表示or自動排出
                            if (configData.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPricing_Sheet_Print[0].m_VIssueProcessing[0] == 0 && !orderData.orderData.WGPromoPrint.bEnable)
                            {
                                // メディアソートか否か
                                if (orderData.dispData.mediaGroup == eOpeScreenOrderMediaGroup.SORT)
                                {
                                    // 複数部単位で出力
                                    if (wholeData.mediaOut.Count > 0)
                                    {
                                        // In media-sort mode with a media output group,
                                        // StartConfirmationDisp runs once per order ID in the
                                        // first group, always with the same orderID and
                                        // opePriceCheck. If the group lists no IDs, ret stays
                                        // false, and the reply is still added below while false is
                                        // returned.
                                        int mediaOutOrderNum = wholeData.mediaOut[0].Order_IDs.Count;
                                        for (int i = 0; i < mediaOutOrderNum; i++)
                                        {
                                            // 確認画面の表示を送る
                                            // 複数のオーダーの価格確認用の印刷処理表示を行う
                                            ret = StartConfirmationDisp(orderDateOrderID, ref orderData, ref wholeData, ref screenEvent, printCHData, configData, ref opePriceCheck, mediaOutPath);
                                            // The first failing call stops the loop, and no screen
                                            // event is added for this order.
                                            if (!ret)
                                            {
                                                m_OrderLog.LogToMemory(3, String.Format("[PRICESHEET][{0}] StartConfirmationDisp() == false", orderData.orderData.Order_No_Disp));
                                                return ret;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Media sort without any media output group falls back to
                                        // a single call, as for a normal order.
                                        ret = StartConfirmationDisp(orderDateOrderID, ref orderData, ref wholeData, ref screenEvent, printCHData, configData, ref opePriceCheck, mediaOutPath);
                                        if (!ret)
                                        {
                                            m_OrderLog.LogToMemory(3, String.Format("[PRICESHEET][{0}] StartConfirmationDisp() == false", orderData.orderData.Order_No_Disp));
                                            return ret;
                                        }
                                    }
                                }
                                else
                                {
                                    // ユーザーに確認する画面表示を送る
                                    // 単一オーダー用の確認用印刷画面表示設定を行う
                                    ret = StartConfirmationDisp(orderDateOrderID, ref orderData, ref wholeData, ref screenEvent, printCHData, configData, ref opePriceCheck, mediaOutPath);
                                    if (!ret)
                                    {
                                        m_OrderLog.LogToMemory(3, String.Format("[PRICESHEET][{0}] StartConfirmationDisp() == false", orderData.orderData.Order_No_Disp));
                                        return ret;
                                    }
                                }
                            }
                            else
                            {
                                // 出力方式を判別してからキューの中にデータを入れる。
                                bool isInpMediaPrice;
                                bool isAllOut;
                                // Automatic path: the print event is built only if GetOutputKind
                                // succeeds. It supplies whether media prices are included.
                                if (GetOutputKind(ref orderData, m_OrderLog, ref wholeData, mediaOutPath, out isInpMediaPrice, out isAllOut))
                                {
                                    // ManageOrderからPrintJob()へのEvent
                                    EventMessagePriceSheet mesPriceTmp = new EventMessagePriceSheet();
                                    // The piece ID comes from the last judge table entry, so
                                    // judgeTbl must not be empty here.
                                    int judgeTblNum = orderData.judgeTbl.Count - 1;

                                    mesPriceTmp.MessageID = EvtMsg.MANAGE_PRICE_SHEET;
                                    mesPriceTmp.Order_ID = orderDateOrderID;
                                    mesPriceTmp.Piece_ID = orderData.judgeTbl[judgeTblNum].Piece_ID;
                                    mesPriceTmp.priority = orderData.orderData.priority;
                                    mesPriceTmp.status = eWholeDataState.AUTOMODE_FINISH;
                                    mesPriceTmp.AutoSW = eAutoOnOffSW.OFF;
                                    mesPriceTmp.IsInpMeidaPrice = isInpMediaPrice;

                                    // 印刷DATA取り出し
                                    string orderDateNoDisp = String.Empty;
                                    // SetManualPriceData fills the repeat counts, media and index
                                    // numbers and the per-size totals of the message, and writes
                                    // those totals back to the order's price image entry.
                                    ret = SetManualPriceData(ref mesPriceTmp, configData, ref orderData, ref orderDateNoDisp, printCHData, ref wholeData);
                                    // The event is queued and the state changed before ret is
                                    // checked, so a failed fill still sends a message with
                                    // whatever fields were set.
                                    m_Queue.EnqueueEvent(mesPriceTmp);

                                    m_OrderLog.LogToMemory(3, String.Format("[PRICESHEET][{0}] Auto Start Disp", orderData.orderData.Order_No_Disp));
                                    // The whole state moves to PRICESHEETPRINT_STOP on the
                                    // automatic path, whether or not the fill succeeded.
                                    changeStateW(3, 16, eWholeState.PRICESHEETPRINT_STOP);
                                    if (!ret)
                                    {
                                        m_OrderLog.LogToMemory(3, String.Format("[PRICESHEET][{0}] StartConfirmationDisp() == false", orderData.orderData.Order_No_Disp));
                                        return ret;
                                    }
                                    // The size counters are zeroed after being copied into the
                                    // message, so the next calculation for this order does not
                                    // start from these totals.
                                    orderData.PrintSizeCount.CSizeCount = 0;
                                    orderData.PrintSizeCount.PSizeCount = 0;
                                    orderData.PrintSizeCount.HSizeCount = 0;
                                    // 注文処理結果マネージャで使用する値
                                    orderData.orderData.OutPriceSheetSw = eOnOff.ON;
                                    // キューに注文履歴・結果通知用のデータがある場合は開放する
                                    if (0 < orderData.orderData.changePrinterManagement.tEventMessageConfirmationDisp.Count )
                                    {
                                        // Old confirmation, close and price-sheet messages are
                                        // discarded so that tEventMessagePriceSheet holds only the
                                        // message built in this call.
                                        orderData.orderData.changePrinterManagement.tEventMessageConfirmationDisp.Clear();
                                    }
                                    if (0 < orderData.orderData.changePrinterManagement.tEventMessageCloseDisp.Count )
                                    {
                                        orderData.orderData.changePrinterManagement.tEventMessageCloseDisp.Clear();
                                    }
                                    if (0 < orderData.orderData.changePrinterManagement.tEventMessagePriceSheet.Count )
                                    {
                                        orderData.orderData.changePrinterManagement.tEventMessagePriceSheet.Clear();
                                    }

                                    // 注文処理結果マネージャで使用したいのでキューに登録せず、すぐに使用するものを変数に保存
                                    orderData.orderData.changePrinterManagement.tEventMessagePriceSheet.Add(mesPriceTmp);
                                    return true;
                                }
                                // A failed GetOutputKind on the automatic path queues nothing and
                                // changes no state.
                                m_OrderLog.LogToMemory(1, String.Format("[PRICESHEET][{0}] GetOutputKind == false  ( Auto ) *************", orderData.orderData.Order_No_Disp));
                                return false;
                            }
                            // Reached only after the confirmation path succeeded (or its
                            // media-sort loop did not run); the filled price check is handed to
                            // the operator screen.
                            opePriceCheck.messageID = eOpeScrnMessage.PRICE_SHEET_REPLY;
                            screenEvent.Add(opePriceCheck);
                        }
                        else
                        {
                            // The switch is not 1, so nothing is produced and ret stays false. A
                            // false return therefore also means no price sheet was requested.
                            m_OrderLog.LogToMemory(3, String.Format("[PRICESHEET][{0}] PriceSheet No Req", orderData.orderData.Order_No_Disp));
                        }
                    }
                m_OrderLog.LogToMemory(3, String.Format("[PRICESHEET][{0}] ReadyToConfirmationDisp()  return {1}", orderData.orderData.Order_No_Disp, ret));
                // Also reached with false when the print channel has no pricing sheet settings.
                return ret;
            }
            catch (Exception e)
            {
                // Any exception, including an out-of-range index on the config or judge table
                // lists, ends here and yields false.
                m_OrderLog.LogToMemory(0, "[PRICESHEET]ReadyToConfirmationDisp() Exception " + e.Message + " : orderID=" + orderID);
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                return false;
            }
        }
        
        /// <summary>
        /// Fills opePriceCheck for the confirmation screen from the order's print records and the
        /// PriceImageData entry matching orderID. The caller adds it to the screen events.
        /// labelIndexSW is only passed through to GetOutputKind, and its isAllOut result decides
        /// whether per-print counts and index counts are gathered.
        /// </summary>
        public bool StartConfirmationDisp(string orderID, ref tOrderData orderData, ref tWholeData wholeData, ref List<object> screenEvent
            , PrintCH_Settings printCHData, CONFIGXML configData, ref OpeScreenPriceCheck opePriceCheck, uint labelIndexSW)
        {
            try
            {
                bool isInpMediaPrice;
                bool isAllOut;
                // If GetOutputKind fails, nothing is filled and false is returned.
                if (GetOutputKind(ref orderData, m_OrderLog, ref wholeData, labelIndexSW, out isInpMediaPrice, out isAllOut))
                {
                    m_OrderLog.LogToMemory(3, String.Format("[PRICESHEET][{0}] GetOutputKind == true", orderData.orderData.Order_No_Disp));
                    string orderNoDisp = orderData.orderData.Order_No_Disp;

                    List<string> stPrintInfo = new List<string>();
                    // Both the print record strings and the order info must load; otherwise the
                    // method returns false before touching the display data.
                    if (!m_manageOrderData.selectPrintInfoAll(orderID, ref stPrintInfo))
                    {
                            return false;
                    }

                    Order_Info orderInfoData;
                    if (!m_manageOrderData.selectOrder_InfoToStruct(orderID, out orderInfoData))
                    {
                        return false;
                    }

                    List<Piece_Info> pieceInfoData;
                    // The result of the piece lookup is not checked, so pieceInfoData is used as
                    // returned.
                    m_manageOrderData.selectPiece_InfosToStruct(orderID, out pieceInfoData, false);

                    // Only entries whose Order_ID equals orderID are processed.
                    for (int i = 0; i < wholeData.PriceImageData.Count; i++)
                    {
                        bool isSucceed = true;
                        if (orderID == wholeData.PriceImageData[i].Order_ID)
                        {
                            m_OrderLog.LogToMemory(3, String.Format("[PRICESHEET][{0}]  Match OrderID : {1}   wholeData.PriceImageData[{2}].Order_ID : {3}  PrintKind : {4}", orderData.orderData.Order_No_Disp, orderID, i, wholeData.PriceImageData[i].Order_ID, wholeData.PriceImageData[i].PrintType));
                            // An OTHER print type is only logged; the entry is processed like any
                            // other.
                            if (wholeData.PriceImageData[i].PrintType == ePrintType.OTHER)
                            {
                                m_OrderLog.LogToMemory(1, String.Format("[PRICESHEET][{0}] PrintType == OTHER", orderData.orderData.Order_No_Disp));
                            }
                            // メディアソートがあるか無いか
                            if (orderData.dispData.mediaGroup == eOpeScreenOrderMediaGroup.SORT)
                            {
                                // In media-sort mode every matching entry is processed. The
                                // counters are only zeroed after the loop, and the fill result is
                                // not used to stop.
                                if (wholeData.PriceImageData[i].MediaSortPath != null)
                                {
                                    isSucceed = SetNormalOrderPriceCheckDisp(ref orderData, ref opePriceCheck, stPrintInfo, configData, orderInfoData, pieceInfoData, printCHData, orderNoDisp, wholeData.PriceImageData[i].MediaSortPath, isAllOut);
                                }
                                else
                                {
                                    if (orderID == wholeData.PriceImageData[i].Order_ID)
                                    {
                                        // Entries without a sort path also get the calculated C, P
                                        // and H counts stored back, so later steps can read them
                                        // from the whole data.
                                        isSucceed = SetNormalOrderPriceCheckDisp(ref orderData, ref opePriceCheck, stPrintInfo, configData, orderInfoData, pieceInfoData, printCHData, orderNoDisp, wholeData.PriceImageData[i].MediaSortPath, isAllOut);

                                        wholeData.PriceImageData[i].C_Num = opePriceCheck.PrintNumC;
                                        wholeData.PriceImageData[i].P_Num = opePriceCheck.PrintNumP;
                                        wholeData.PriceImageData[i].H_Num = opePriceCheck.PrintNumH;
                                    }
                                }
                            }
                            else
                            {
                                if (orderID == wholeData.PriceImageData[i].Order_ID)
                                {
                                    // For a normal order only the first matching entry is used:
                                    // its counts are stored, the counters zeroed and true returned
                                    // at once.
                                    isSucceed = SetNormalOrderPriceCheckDisp(ref orderData, ref opePriceCheck, stPrintInfo, configData, orderInfoData, pieceInfoData, printCHData, orderNoDisp, wholeData.PriceImageData[i].MediaSortPath, isAllOut);
                                    if (!isSucceed)
                                    {
                                        return false;
                                    }
                                    wholeData.PriceImageData[i].C_Num = opePriceCheck.PrintNumC;
                                    wholeData.PriceImageData[i].P_Num = opePriceCheck.PrintNumP;
                                    wholeData.PriceImageData[i].H_Num = opePriceCheck.PrintNumH;

                                    orderData.PrintSizeCount.CSizeCount = 0;
                                    orderData.PrintSizeCount.PSizeCount = 0;
                                    orderData.PrintSizeCount.HSizeCount = 0;
                                    return true;
                                }
                                // Logged when the entry's ID differs from orderID inside the
                                // non-sort branch.
                                m_OrderLog.LogToMemory(1, String.Format("[PRICESHEET][{0}] orderID != wholeData.PriceImageData[i].Order_ID *************", orderData.orderData.Order_No_Disp));
                            }
                        }
                    }
                    // Reached in media-sort mode or when no entry matched. The method still
                    // returns true, leaving opePriceCheck with only what earlier calls set.
                    orderData.PrintSizeCount.CSizeCount = 0;
                    orderData.PrintSizeCount.PSizeCount = 0;
                    orderData.PrintSizeCount.HSizeCount = 0;
                    return true;
                }
                m_OrderLog.LogToMemory(1, String.Format("[PRICESHEET][{0}] GetOutputKind == false *************", orderData.orderData.Order_No_Disp));
                return false;
            }
            catch (Exception e)
            {
                m_OrderLog.LogToMemory(0, "[PRICESHEET]StartConfirmationDisp() Exception " + e.Message + " : orderID=" + orderID);
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                return false;
            }
        }


        /// <summary>
        /// Builds the price check for a media copy order and queues it as an
        /// MCOPY_PRICE_SHEET_REPLY screen event.
        /// </summary>
        public bool StartConfirmationMCopyDisp(string orderID, ref tWholeData wholeData, ref List<object> screenEvent)
        {
            try
            {
                OpeScreenMCopyPriceCheck opePriceCheck = new OpeScreenMCopyPriceCheck();
                // SetMediaCopyPriceCheckDisp as shown returns true in every case, so the event is
                // added unless an exception is thrown.
                if (SetMediaCopyPriceCheckDisp(orderID, ref opePriceCheck, ref wholeData))
                {
                    opePriceCheck.messageID = eOpeScrnMessage.MCOPY_PRICE_SHEET_REPLY;
                    screenEvent.Add(opePriceCheck);
                    return true;
                }
                m_OrderLog.LogToMemory(1, "[PRICESHEET]    StartConfirmationMCopyDisp() *************");
                return false;
            }
            catch (Exception e)
            {
                m_OrderLog.LogToMemory(0, "[PRICESHEET]StartConfirmationMCopyDisp() Exception " + e.Message + " : orderID=" + orderID);
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                return false;
            }
        }
        // SortDataNormal
        public bool SetNormalOrderPriceCheckDisp(ref tOrderData orderData
            , ref OpeScreenPriceCheck opePriceCheck, List<string> stPrintInfo, CONFIGXML configData, Order_Info orderInfoData
            , List<Piece_Info> pieceInfoData, PrintCH_Settings printCHData, string orderNoDisp, string sortPath, bool isPluralMedia)
        {
            // Copies order identity, sheet repeat count, index count, media output count, price
            // system and per-size print counts into opePriceCheck. isPluralMedia true skips both
            // the index count and the print-record counting, so the print numbers then come only
            // from counters already in orderData.
            try
            {
                m_OrderLog.LogToMemory(3, String.Format("[PRICESHEET]CALL SetNormalOrderPriceCheckDisp()"));

                opePriceCheck.OrderID = orderData.orderData.Order_ID;
                opePriceCheck.OrderDisp = orderNoDisp;

                if (configData.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPricing_Sheet_Print.Count > 0)
                {
                    // With no pricing sheet entries in the config, PricingSheetNum keeps its
                    // previous value.
                    opePriceCheck.PricingSheetNum = configData.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPricing_Sheet_Print[0].m_FCounts;
                }
                opePriceCheck.IndexPrintNum = 0;
                // IndexPrintNum is reset to 0 first, so it is non-zero only for a single-media
                // order with index output switched on.
                if (!isPluralMedia)
                {
                    if (orderData.orderData.OutIndexSw == eOnOff.ON)
                    {
                        opePriceCheck.IndexPrintNum = GetIndexPrintNumInOrder(ref orderData, printCHData, pieceInfoData);
                    }
                }
                if (orderData.orderData.OutMediaSw == eOnOff.ON)
                {
                    // With media output on but no sort path, MediaOutNum is left unchanged rather
                    // than set to 0.
                    if (sortPath != null && sortPath.Length > 0)
                    {
                        
                        System.IO.DirectoryInfo di = new DirectoryInfo(sortPath);
                       
                        System.IO.FileInfo[] files = di.GetFiles();
                        MediaOutInfo mediaOutInfo;
                        // The media output details are read from the first file in the sort
                        // directory. An empty directory makes files[0] throw, and the catch below
                        // turns that into false.
                        XmlAccess.XMLFile2Struct<MediaOutInfo>(files[0].FullName, out mediaOutInfo);

                        if (orderInfoData.m_VMediaOut_Info.Count > 0 && mediaOutInfo.m_VMediaOutOrderPriceInfo.Count > 0)
                        {
                            // The disk count is taken only when both the order's media output list
                            // and the file's price info list have entries.
                            opePriceCheck.MediaOutNum = mediaOutInfo.m_VMediaOutOrderPriceInfo[0].m_FOutDiskNum;
                        }
                    }
                }
                else
                {
                    opePriceCheck.MediaOutNum = 0;
                }
                // The price system is read from the first pricing sheet setting of the print
                // channel, which the caller has already checked to exist.
                opePriceCheck.PricingSelect = printCHData.m_VPricingSheetPrintSetting[0].m_FPriceSystem;

                // PricePrint gets a first entry if missing, so index 0 can always be written.
                if (orderData.PricePrint.Count == 0)
                {
                    orderData.PricePrint.Add(new tOrderDataPricePrint());
                }
                orderData.PricePrint[0].PriceSetting = (ePriceSetting)(int)opePriceCheck.PricingSelect;

               

                // Each stored print record is parsed from its XML string into Print_Info and added
                // into orderData.PrintSizeCount.
                if (!isPluralMedia)
                {
                    for (int i = 0; i < stPrintInfo.Count; i++)
                    {
                        Print_Info stPrint;
                        byte[] bData = XmlAccess.XMLString2Mem(stPrintInfo[i]);
                        XmlAccess.XMLMem2Struct<Print_Info>(bData, out stPrint);
                        AddPrintCnt2OrderData(ref orderData, stPrint);
                    }
                }

                if (orderData.orderData.DuplexPrintingInfo.Count > 0)
                {
                    // For duplex orders the C-size count is halved with integer division. For
                    // example, 7 becomes 3, while P and H counts stay as they are.
                    orderData.PrintSizeCount.CSizeCount = orderData.PrintSizeCount.CSizeCount / 2;
                }

                opePriceCheck.PrintNumC = orderData.PrintSizeCount.CSizeCount;
                opePriceCheck.PrintNumP = orderData.PrintSizeCount.PSizeCount;
                opePriceCheck.PrintNumH = orderData.PrintSizeCount.HSizeCount;
                // For example, C 3, P 2 and H 1 give PrintNumTotal 6.
                opePriceCheck.PrintNumTotal = opePriceCheck.PrintNumC + opePriceCheck.PrintNumP + opePriceCheck.PrintNumH;

                // A price check with nothing to print, no media and no index is only logged; the
                // method still returns true.
                if (opePriceCheck.PrintNumTotal == 0 && opePriceCheck.MediaOutNum == 0 && opePriceCheck.IndexPrintNum == 0)
                {
                    m_OrderLog.LogToMemory(3, String.Format("[PRICESHEET] SetNormalOrderPriceCheckDisp() Print Items All=0"));
                }
                return true;
            }
            catch (Exception e)
            {
                m_OrderLog.LogToMemory(0, "[PRICESHEET]SetNormalOrderPriceCheckDisp() Exception " + e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Fills a price-sheet event for the automatic path from the database records of
        /// orderData.evtData.Order_ID. It also writes the resulting per-size counts into that
        /// order's PriceImageData entry. orderNoDisp is returned to the caller through the piece
        /// lookup.
        /// </summary>
        public bool SetManualPriceData(ref EventMessagePriceSheet mesPrice, CONFIGXML configData, ref tOrderData orderData
            , ref string orderNoDisp, PrintCH_Settings printCHData, ref tWholeData wholeData)
        {
            try
            {
                string orderID;
                string sortPath = null;
                int num = 0;

                orderID = orderData.evtData.Order_ID;
                orderNoDisp = orderData.orderData.Order_No_Disp;
                // The loop does not break, so the last matching entry supplies sortPath and num.
                // With no match, sortPath stays null and num stays 0.
                for (int i = 0; i < wholeData.PriceImageData.Count; i++)
                {
                    if (orderID == wholeData.PriceImageData[i].Order_ID)
                    {
                        sortPath = wholeData.PriceImageData[i].MediaSortPath;
                        num = i;
                    }
                }

                List<String> stPrintInfo = new List<String>();
                if (!m_manageOrderData.selectPrintInfoAll(orderID, ref stPrintInfo))
                {
                    return false;
                }
                
                Order_Info orderInfoData;
                if (!m_manageOrderData.selectOrder_InfoToStruct(orderID, out orderInfoData))
                {
                    return false;
                }

                Piece_Info piece_InfoData = new Piece_Info();
                // The piece looked up is that of the first judge table entry, and its out
                // parameter overwrites the orderNoDisp set just above.
                if (!m_manageOrderData.selectPiece_InfoToStruct(orderID, orderData.judgeTbl[0].Piece_ID, out orderNoDisp, ref piece_InfoData))
                {
                    return false;
                }

                if (configData.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPricing_Sheet_Print.Count > 0)
                {
                    // PrintRept keeps its previous value when the config has no pricing sheet
                    // entries.
                    mesPrice.PrintRept = configData.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPricing_Sheet_Print[0].m_FCounts;
                }
                mesPrice.IndexNum = 0;
                if (orderData.orderData.OutIndexSw == eOnOff.ON)
                {
                    // The index count is the first repeat value of the piece's first index info,
                    // or stays 0 when either list is empty or index output is off.
                    if (piece_InfoData.m_VIndex_Info.Count > 0 && piece_InfoData.m_VIndex_Info[0].m_VIndexRept.Count > 0)
                    {
                        mesPrice.IndexNum = (UInt32)piece_InfoData.m_VIndex_Info[0].m_VIndexRept[0];
                    }
                }
                if (orderData.orderData.OutMediaSw == eOnOff.ON)
                {
                    if (sortPath != null && sortPath.Length > 0)
                    {
                        DirectoryInfo di = new System.IO.DirectoryInfo(sortPath);
                        System.IO.FileInfo[] files = di.GetFiles();
                        MediaOutOrder mediaOutOrderInfo;

                        // The first file of the sort directory is parsed, so an empty directory
                        // throws and ends in the catch with false. The media count itself comes
                        // from the order info, not from this file.
                        XmlAccess.XMLFile2Struct<MediaOutOrder>(files[0].FullName, out mediaOutOrderInfo);

                        if (orderInfoData.m_VMediaOut_Info.Count > 0 && orderInfoData.m_VMediaOut_Info[0].m_VOutMediaRept.Count > 0)
                        {
                            mesPrice.MediaNum = orderInfoData.m_VMediaOut_Info[0].m_VOutMediaRept[0];
                        }
                    }
                }
                else
                {
                    // With media output off, MediaNum is forced to 0. With it on but no sort path,
                    // MediaNum keeps its previous value.
                    mesPrice.MediaNum = 0;
                }

                // The price system is stored both in the message and in the order's first
                // PricePrint entry, which is created if missing.
                mesPrice.priceSetting = (ePriceSetting)(UInt32)printCHData.m_VPricingSheetPrintSetting[0].m_FPriceSystem;
                if ( orderData.PricePrint.Count == 0 )
                {
                    orderData.PricePrint.Add( new tOrderDataPricePrint() );
                }
                orderData.PricePrint[0].PriceSetting = mesPrice.priceSetting;

                // For duplex orders only the first half of the print records is counted. For
                // example, 5 records give LoopSpot 2.
                if (orderData.orderData.DuplexPrintingInfo.Count > 0)
                {
                    int LoopSpot = stPrintInfo.Count / 2;
                    for ( int i = 0; i < LoopSpot; i++)
                    {
                        Print_Info printInfo;
                        byte[] bData = XmlAccess.XMLString2Mem(stPrintInfo[i]);
                        XmlAccess.XMLMem2Struct<Print_Info>(bData, out printInfo);

                        // In the duplex case each record's repeat count is replaced by the print
                        // channel's output print count before it is added.
                        printInfo.m_FPrintRept = printCHData.m_FPrint_Setting.m_FOutPrintCount;

                        AddPrintCnt2OrderData(ref orderData, printInfo);
                       
                    }
                }
                else 
                {
                    for (int i = 0; i < stPrintInfo.Count; i++)
                    {
                        Print_Info stPrint;
                        byte[] bData = XmlAccess.XMLString2Mem(stPrintInfo[i]);
                        XmlAccess.XMLMem2Struct<Print_Info>(bData, out stPrint);
                        AddPrintCnt2OrderData(ref orderData, stPrint);
                    }
                }
                

                // The totals are read from orderData.PrintSizeCount, which this method does not
                // zero; ReadyToConfirmationDisp zeroes it after a successful fill.
                mesPrice.C_Num = orderData.PrintSizeCount.CSizeCount;
                mesPrice.P_Num = orderData.PrintSizeCount.PSizeCount;
                mesPrice.H_Num = orderData.PrintSizeCount.HSizeCount;

                // num is 0 when no entry matched, so the counts then land on the first entry. An
                // empty PriceImageData list throws here and returns false.
                wholeData.PriceImageData[num].C_Num = mesPrice.C_Num;
                wholeData.PriceImageData[num].P_Num = mesPrice.P_Num;
                wholeData.PriceImageData[num].H_Num = mesPrice.H_Num;

                // For example, C 4, P 1 and H 0 give TotalPrintNum 5.
                mesPrice.TotalPrintNum = mesPrice.C_Num + mesPrice.P_Num + mesPrice.H_Num;
                return true;
            }
            catch (Exception e)
            {
                m_OrderLog.LogToMemory(0, "[PRICESHEET]SetManualPriceData() Exception " + e.Message + " : OrderID=" + orderData.evtData.Order_ID);
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Copies the price-sheet count and media copy number of the order's PriceImageData entry
        /// into opePriceCheck. It returns true even when no entry matches, leaving both fields
        /// unchanged.
        /// </summary>
        public bool SetMediaCopyPriceCheckDisp(string orderID, ref OpeScreenMCopyPriceCheck opePriceCheck, ref tWholeData wholeData)
        {
            opePriceCheck.OrderID = orderID;

            // The loop does not break, so with several matching entries the last one's values
            // remain.
            for (int i = 0; i < wholeData.PriceImageData.Count; i++)
            {
                if (wholeData.PriceImageData[i].Order_ID == opePriceCheck.OrderID)
                {
                    opePriceCheck.PricingSheetNum = wholeData.PriceImageData[i].MediaCopyImg.PriceSheetCount;
                    opePriceCheck.CopyNum = wholeData.PriceImageData[i].MediaCopyImg.MediaNum;
                }
            }
            return true;
        }

        /// <summary>
        /// Logs the transition from the current state to the new one before overwriting it. pos
        /// must be a valid index into wholeData.print.
        /// </summary>
        private void changeWholeStatePrintOrderState(tWholeData wholeData, int pos, eWholeDataState state)
        {
            m_OrderLog.LogToMemory(3, string.Format("[{0}]WholeData.print.state変更 : {1} => {2}", wholeData.print[pos].Order_No_Disp, wholeData.print[pos].state, state));
            wholeData.print[pos].state = state;
        }

        /// <summary>
        /// Same as the state setter, but for oldState: the previous and new values are logged
        /// before the assignment.
        /// </summary>
        private void changeWholeStatePrintOrderOldState(tWholeData wholeData, int pos, eWholeDataState oldState)
        {
            m_OrderLog.LogToMemory(3, string.Format("[{0}]WholeData.print.oldState変更 : {1} => {2}", wholeData.print[pos].Order_No_Disp, wholeData.print[pos].oldState, oldState));
            wholeData.print[pos].oldState = oldState;
        }
    }
}
