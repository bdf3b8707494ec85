/*
 * Computes and publishes the estimated finish time of each print job in the processing queue
 * whenever a relevant order event arrives. checkEstimateTime screens the event, loads the affected
 * order, and asks getWasteTime for that job's duration in milliseconds. It then walks
 * wholeData.acqImage in list order, adding each flagged job's duration to a running clock that
 * starts at the current time. Changed finish times go to the operator screen. getWasteTime builds
 * per-paper-size sheet counts from helpers that share tWholeData and the print settings returned
 * by GetPrintCHSettings, then hands the totals to calcWasteTime. IsPriceSpecialOrder,
 * GetTotalWasteTime and GetPaperSize are small lookups used along the way.
 */
using System;
using System.Collections.Generic;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using static ZENROTIX.OutDeviceIf.OutDeviceRenveRex;
using ZENROTIX.WIN32API;

namespace ZENROTIX.Controller.ManageOrder
{
    public partial class MainControl
    {
        // ==============================================================================
        //! <summary>
        //!プリント所要時間計算処理
        //! </summary>
        //!
        //! <param name="inEvent">           イベント内容</param>
        //! <param name="messageID">         メッセージID</param>
        //! <param name="orderData">         注文情報</param>
        //! <param name="wholeData">         受付情報</param>
        //! <param name="screenEvent">       オペ画面に通知するイベント内容</param>
        //!
        //! <remarks>
        //! <para>[機能]仕上り予想時刻を計算する処理</para>
        //! </remarks>
        // ==============================================================================
        public static void checkEstimateTime(
            object inEvent,
            EvtMsg messageID,
            tOrderData orderData,
            ref tWholeData wholeData,
            ref List<object> screenEvent,
            ZENROTIX.DB.manageOrder.manageOrderData manageOrderData
            )
        {
            // Entry point for finish-time updates: it adjusts the shared wholeData in place and,
            // when something visible changed, appends one OpeScreenFinishTime to screenEvent. Any
            // exception is only logged, so wholeData may be left partly updated and no screen
            // event is added.
            try
            {
                // Gate on the event type: the listed IDs fall through unconditionally, two IDs
                // pass only when a field of the event matches, and every other ID returns without
                // touching anything.
                switch (messageID)
                {
                    case EvtMsg.EVENT_3015:
                    case EvtMsg.EVENT_3019:
                    case EvtMsg.EVENT_301F:
                    case EvtMsg.EVENT_305D:
                    case EvtMsg.EVENT_305E:
                    case EvtMsg.EVENT_306A:
                    case EvtMsg.EVENT_3075:
                    case EvtMsg.EVENT_3084:
                    case EvtMsg.EVENT_30B2:
                    case EvtMsg.EVENT_30C3:
                    case EvtMsg.EVENT_30C4:
                    case EvtMsg.EVENT_30C5:
                    case EvtMsg.EVENT_30C6:
                    case EvtMsg.EVENT_3111:
                    case EvtMsg.EVENT_3115:
                    case EvtMsg.EVENT_38E0:
                    case EvtMsg.EVENT_38E1:
                    case EvtMsg.EVENT_38E8:
                    case EvtMsg.EVENT_38EF:
                    case EvtMsg.EVENT_3AF3:
                    case EvtMsg.EVENT_3B01:
                    case EvtMsg.EVENT_3B31:
                    case EvtMsg.EVENT_3B3B:
                    case EvtMsg.EVENT_3BE3:
                    case EvtMsg.EVENT_3D11:
                    case EvtMsg.EVENT_3D21:
                    case EvtMsg.EVENT_3D2C:
                    case EvtMsg.EVENT_3D2F:
                    case EvtMsg.EVENT_3D30:
                    case EvtMsg.EVENT_3D31:
                    case EvtMsg.EVENT_3D50:
                    case EvtMsg.EVENT_3E84:
                    case EvtMsg.EVENT_3E88:
                        break;
                    // For this event, only the ExInfo value PAGE_SUCCESS4PRINTIND triggers a
                    // recalculation; any other ExInfo returns at once.
                    case EvtMsg.EVENT_3D29:
                        EventMessageOrderID msg2 = (EventMessageOrderID)inEvent;
                        if (msg2.ExInfo != eEventMessageOrderID.PAGE_SUCCESS4PRINTIND)
                            return;
                        break;
                    // This change-order event is acted on only when regOrderType is SECOND_ORDER;
                    // it is reloaded by its Order_ID further down.
                    case EvtMsg.EVENT_3E81:
                        EventMessageChangeOrder msg3 = (EventMessageChangeOrder)inEvent;
                        if (msg3.regOrderType != eRegOrderType.SECOND_ORDER)
                            return;
                        break;
                    // Unlisted events leave the estimates unchanged.
                    default:
                        return;
                }

                // The start time is captured once so that every finish time in this pass is
                // measured from the same instant. The unchanged copy in nowTimeBack is later
                // compared with the advanced calculateTime to tell whether any duration was added.
                DateTime nowTimeBack = DateTime.Now;
                OpeScreenFinishTime screenData = new OpeScreenFinishTime();
                DateTime calculateTime = nowTimeBack;
                // The batch event carries several order IDs, so it has its own loop and returns
                // before the single-order path below.
                if ((int)EvtMsg.EVENT_3D31 == (int)messageID)
                {
                    EventMessageOrderIDs msg = (EventMessageOrderIDs)inEvent;
                    for (int i = 0; i < msg.Order_IDs.Count; ++i)
                    {
                        // A fresh container per ID, filled by LoadOrderData; it is separate from
                        // the orderData parameter, which this branch does not use.
                        tOrderData orderDataTmp = new tOrderData();
                        // 注文情報の読み込み
                        if (OrderDataAcc.LoadOrderData(msg.Order_IDs[i], out orderDataTmp) == false)
                        {
                            // A single failed load ends the whole batch: acqImage entries already
                            // updated for earlier IDs keep their new values, but no screen event
                            // is queued.
                            CCommonLog.ctrCommonLog.LogToMemory(eCommonLog_Type.LOG_NORMAL,
                                "[FINISH TIME]  checkEstimateTime() [RECV] EvtMsg.EVENT_3D31  OrderDataAcc.LoadOrderData() == false");
                            // Returning here also skips the total-time update.
                            return;
                        }
                        // 終了データか確認
                        if (eEndMark.COMPLETION == orderDataTmp.acquireTblEndMark)
                        {
                            // メインオーダー判定
                            if (false == CheckMainOrder4Media(ref wholeData, msg.Order_IDs[i]))
                            {
                                // Clearing IsUpdateOrder for an order that is not the main one
                                // makes getWasteTime skip media-output counting, since its media
                                // branch requires this flag.
                                orderDataTmp.orderData.IsUpdateOrder = false;
                            }
                            // Marking the order as part of a multi-media set makes getWasteTime
                            // skip the label-index sheet count, which applies only when this flag
                            // is false.
                            orderDataTmp.orderData.IsPluralMediaOrder = true;
                            for (int j = 0; j < wholeData.acqImage.Count; ++j)
                            {
                                if (wholeData.acqImage[j].Order_ID == msg.Order_IDs[i])
                                {
                                    // 処理アイテム
                                    tWholeData_ACQUIRE_IMAGE_ITEM acqImageTmp = wholeData.acqImage[i];
                                    wholeData.acqImage[i].WasteTime = getWasteTime(inEvent, messageID, ref orderDataTmp, wholeData.acqImage[i].Order_ID, ref wholeData, ref acqImageTmp, false, manageOrderData);
                                }
                                // メディアプリントの仕上り予想時刻算出
                                {
                                    calculateTime = calculateTime.AddMilliseconds(wholeData.acqImage[i].WasteTime);
                                    // 値が変更されるときだけ値をセット
                                    string nowTime = wholeData.acqImage[i].FinishTime.ToString("MM/dd HH:mm");
                                    string calTime = calculateTime.ToString("MM/dd HH:mm");
                                    // Same change rule as the main loop below: report only when
                                    // the minute-level text differs or the state differs from the
                                    // last state reported.
                                    if (nowTime != calTime || wholeData.acqImage[i].FinishTimeState != wholeData.acqImage[i].BeforeTimeSate)
                                    {
                                        wholeData.acqImage[i].FinishTime = calculateTime;
                                        wholeData.acqImage[i].BeforeTimeSate = wholeData.acqImage[i].FinishTimeState;
                                        screenData.estimateList.Add(new EstimateList(wholeData.acqImage[i].Order_ID, calculateTime, wholeData.acqImage[i].FinishTimeState));
                                    }
                                }
                            }
                        }
                    }
                    // If nothing advanced the clock, totalWasteTime keeps the value given by the
                    // OpeScreenFinishTime constructor.
                    if (calculateTime != nowTimeBack)
                    {
                        screenData.totalWasteTime = GetTotalWasteTime(nowTimeBack, calculateTime);
                    }
                    // A notice is sent either when any entry changed or when the overall total
                    // differs from the one stored after the last notice.
                    if (0 < screenData.estimateList.Count || wholeData.TotalWasteTime != screenData.totalWasteTime)
                    {
                        // オペ画面通知
                        wholeData.TotalWasteTime = screenData.totalWasteTime;
                        screenData.messageID = eOpeScrnMessage.OPE_EVENT_NOTICE_BUISSINESS;
                        screenEvent.Add(screenData);
                    }

                    // The batch event never reaches the single-order loop below.
                    return;
                }

                // From here on, each event type decides which order to load into orderData. Event
                // types not matched below keep the orderData passed in by the caller.
                if ((int)EvtMsg.EVENT_3D50 == (int)messageID)
                {
                    EventMessageOrderID msg = (EventMessageOrderID)inEvent;
                    if (!OrderDataAcc.LoadOrderData(msg.Order_ID, out orderData))
                    {
                        CCommonLog.ctrCommonLog.LogToMemory(eCommonLog_Type.LOG_NORMAL,
                            string.Format("[FINISH TIME]  checkEstimateTime() [RECV] {0}  OrderDataAcc.LoadOrderData() == false",
                                messageID.ToString()));
                        return; ;
                    }
                }
                else if ((int)EvtMsg.EVENT_3B3B == (int)messageID)
                {
                    // A copy-result event is tied to a media-output group, so the estimate is
                    // based on the group's last order ID rather than on the event's own ID.
                    EventMessageCopyResult msg = (EventMessageCopyResult)inEvent;
                    int mediaOutIdx;

                    // GetMediaOutIndex reports -1 when no mediaOut entry holds this order; that
                    // case is logged and abandoned.
                    GetMediaOutIndex(msg.OrderID, ref wholeData, out mediaOutIdx);
                    if (mediaOutIdx == -1)
                    {
                        CCommonLog.ctrCommonLog.LogToMemory(eCommonLog_Type.LOG_NORMAL,
                            string.Format("[FINISH TIME]  checkEstimateTime() [RECV] {0}  OrderDataAcc.LoadOrderData() == false",
                                messageID.ToString()));
                        return;
                    }
                    // Picks the final element of the group's Order_IDs list. An empty list here
                    // would make the index -1 and throw, and the outer catch would then log the
                    // exception.
                    string last_order_ID = wholeData.mediaOut[mediaOutIdx].Order_IDs[wholeData.mediaOut[mediaOutIdx].Order_IDs.Count - 1];
                    OrderDataAcc.LoadOrderData(last_order_ID, out orderData);
                }
                else if ((int)EvtMsg.EVENT_38EF == (int)messageID)
                {
                    // The price-sheet event's ID may refer to a parent order that is not loadable
                    // yet. In that case the sub-order ID recorded in PriceImageData is used to
                    // load a provisional order.
                    EventMessagePriceSheet msg = (EventMessagePriceSheet)inEvent;

                    // Only the first PriceImageData entry with this Order_ID and a non-empty
                    // SubOrder_ID is used; the loop stops there.
                    for (int idx = 0; idx < wholeData.PriceImageData.Count; idx++)
                    {
                        if ((wholeData.PriceImageData[idx].SubOrder_ID != string.Empty) &&
                            (wholeData.PriceImageData[idx].SubOrder_ID != null) &&
                            (wholeData.PriceImageData[idx].Order_ID == msg.Order_ID))
                        {
                            msg.Order_ID = wholeData.PriceImageData[idx].SubOrder_ID; //プリント実開始までまだ注文情報取得できない場合はsubOrderで仮注文取得する
                            break;
                        }
                    }

                    if (!OrderDataAcc.LoadOrderData(msg.Order_ID, out orderData))
                    {
                        CCommonLog.ctrCommonLog.LogToMemory(eCommonLog_Type.LOG_NORMAL,
                            "[FINISH TIME]  checkEstimateTime() [RECV] EvtMsg.EVENT_38EF  OrderDataAcc.LoadOrderData() == false");
                        return; ;
                    }

                }
                else if ((int)EvtMsg.EVENT_3AF3 == (int)messageID)
                {
                    // Print-complete event: recalculation uses the freshly loaded record, so
                    // prints already done can show up in the counts.
                    EventMessageCompletePrint msg = (EventMessageCompletePrint)inEvent;
                    if (!OrderDataAcc.LoadOrderData(msg.Order_ID, out orderData))
                    {
                        CCommonLog.ctrCommonLog.LogToMemory(eCommonLog_Type.LOG_NORMAL,
                            "[FINISH TIME]  checkEstimateTime() [RECV] EvtMsg.EVENT_3AF3  OrderDataAcc.LoadOrderData() == false");
                        return; ;
                    }

                }
                else if ((int)EvtMsg.EVENT_38E0 == (int)messageID || (int)EvtMsg.EVENT_38E1 == (int)messageID)
                {
                    // These two events also force a state change in the main loop: 38E1 zeroes the
                    // duration with STOP, and 38E0 restores NORMAL.
                    EventMessageOrderID msg = (EventMessageOrderID)inEvent;
                    if (!OrderDataAcc.LoadOrderData(msg.Order_ID, out orderData))
                    {
                        CCommonLog.ctrCommonLog.LogToMemory(eCommonLog_Type.LOG_NORMAL,
                            string.Format("[FINISH TIME]  checkEstimateTime() [RECV] {0}  OrderDataAcc.LoadOrderData() == false",
                                messageID.ToString()));
                        return; ;
                    }
                }
                else if ((int)EvtMsg.EVENT_3B31 == (int)messageID)
                {
                    // An end-of-output event with a true result needs no recalculation. Only a
                    // false result goes on to be handled as a media error.
                    EventMessageEndOutJob msg = (EventMessageEndOutJob)inEvent;
                    if (msg.result)
                    {
                        return;
                    }
                    // As with the copy-result event, the group's last order is the one whose
                    // estimate is refreshed.
                    int mediaOutIdx;
                    GetMediaOutIndex(msg.Order_ID, ref wholeData, out mediaOutIdx);
                    if (mediaOutIdx == -1)
                    {
                        CCommonLog.ctrCommonLog.LogToMemory(eCommonLog_Type.LOG_NORMAL,
                            string.Format("[FINISH TIME]  checkEstimateTime() [RECV] {0}  idx = -1",
                                messageID.ToString()));
                        return;
                    }
                    string last_order_ID = wholeData.mediaOut[mediaOutIdx].Order_IDs[wholeData.mediaOut[mediaOutIdx].Order_IDs.Count - 1];
                    OrderDataAcc.LoadOrderData(last_order_ID, out orderData);
                    // Setting IsMediaError on the loaded record is presumably read by
                    // IsStopOrErrorOrder inside getWasteTime; that helper's body is not shown
                    // here.
                    orderData.orderData.IsMediaError = true;
                }
                else if ((int)EvtMsg.EVENT_38E8 == (int)messageID)
                {
                    // Close-display events for price-sheet special orders are ignored; only
                    // ordinary orders are reloaded.
                    EventMessageCloseDisp msg = (EventMessageCloseDisp)inEvent;
                    int index = int.MinValue;
                    if (IsPriceSpecialOrder(wholeData, msg.Order_ID, out index))
                    {
                        CCommonLog.ctrCommonLog.LogToMemory(eCommonLog_Type.LOG_MESSAGE,
                            string.Format("[FINISH TIME]  checkEstimateTime() [RECV] {0}  IsPriceSpecialOrder() == true",
                                messageID.ToString()));
                        return;
                    }
                    if (!OrderDataAcc.LoadOrderData(msg.Order_ID, out orderData))
                    {
                        CCommonLog.ctrCommonLog.LogToMemory(eCommonLog_Type.LOG_NORMAL,
                            string.Format("[FINISH TIME]  checkEstimateTime() [RECV] {0}  OrderDataAcc.LoadOrderData() == false",
                                messageID.ToString()));
                        return; ;
                    }
                }
                // This is an independent if rather than part of the chain above, but it cannot
                // collide because messageID matches only one branch. Only INSERT change-orders
                // reload; other procType values keep the caller's orderData.
                if ((int)EvtMsg.EVENT_3E84 == (int)messageID)
                {
                    EventMessageChangeOrder msg = (EventMessageChangeOrder)inEvent;
                    if (EventMessageChangeOrder_procType.INSERT == msg.procType)
                    {
                        if (!OrderDataAcc.LoadOrderData(msg.Order_ID, out orderData))
                        {
                            CCommonLog.ctrCommonLog.LogToMemory(eCommonLog_Type.LOG_NORMAL,
                                string.Format("[FINISH TIME]  checkEstimateTime() [RECV] {0}  OrderDataAcc.LoadOrderData() == false",
                                    messageID.ToString()));
                            return; ;
                        }
                    }
                }
                // The SECOND_ORDER condition was already enforced by the switch at the top, so
                // this simply reloads the order.
                if ((int)EvtMsg.EVENT_3E81 == (int)messageID)
                {
                    EventMessageChangeOrder msg = (EventMessageChangeOrder)inEvent;
                    if (!OrderDataAcc.LoadOrderData(msg.Order_ID, out orderData))
                    {
                        CCommonLog.ctrCommonLog.LogToMemory(eCommonLog_Type.LOG_NORMAL,
                            string.Format("[FINISH TIME]  checkEstimateTime() [RECV] {0}  OrderDataAcc.LoadOrderData() == false",
                                messageID.ToString()));
                        return; ;
                    }
                }

                // Walks the whole queue in list order. Only the entry matching the loaded order is
                // recalculated, but every entry flagged IsUpDate, including ones flagged on
                // earlier calls, adds its stored WasteTime to the running clock. Finish times
                // therefore stack up: with a 10:00 start, jobs of 300000 ms and 600000 ms finish
                // at 10:05 and 10:15.
                for (int i = 0; i < wholeData.acqImage.Count; ++i)
                {
                    // orderData may be null when the caller passed none and no branch above loaded
                    // one; then no entry is recalculated, but the clock still accumulates.
                    if (null != orderData && orderData.dispData.Order_ID == wholeData.acqImage[i].Order_ID)
                    {
                        // 終了データか確認
                        if (eEndMark.COMPLETION == orderData.acquireTblEndMark)
                        {
                            // Once set, the flag stays on, so the entry keeps contributing to
                            // later accumulations.
                            wholeData.acqImage[i].IsUpDate = true; // 画面の表示に必要な情報に変更がないかcheckフラグ【テーブルでは管理してません】
                            // 処理アイテム
                            tWholeData_ACQUIRE_IMAGE_ITEM acqImageTmp = wholeData.acqImage[i];
                            // A development-complete event (3019) for an order whose acquire table
                            // includes stylus media marks development as finished. getWasteTime
                            // then stops adding the extra development step.
                            for (int j = 0; j < orderData.acquireTbl.Count; j++)
                            {
                                if (eAcquireItemMedia.STYLUS_MEDIA == orderData.acquireTbl[j].media && (int)EvtMsg.EVENT_3019 == (int)messageID)
                                {
                                    orderData.orderData.IsDevelopmentComp = true;
                                    break;
                                }
                            }
                            // isDevelopOrder is false for completed orders. The development step
                            // then depends only on the first acquire-table item, as decided inside
                            // getWasteTime.
                            wholeData.acqImage[i].WasteTime = getWasteTime(inEvent, messageID, ref orderData, wholeData.acqImage[i].Order_ID, ref wholeData, ref acqImageTmp, false, manageOrderData);
                            // These events force the job to a stopped state with zero duration,
                            // overriding whatever getWasteTime just computed, so later jobs move
                            // forward in time.
                            if ((int)EvtMsg.EVENT_30C5 == (int)messageID || (int)EvtMsg.EVENT_38E1 == (int)messageID)
                            {
                                acqImageTmp.FinishTimeState = eFinishTimeState.STOP;
                                wholeData.acqImage[i].WasteTime = 0;
                            }
                            // The resume events put the state back to NORMAL but keep the duration
                            // computed above.
                            if ((int)EvtMsg.EVENT_30C6 == (int)messageID || (int)EvtMsg.EVENT_38E0 == (int)messageID)
                            {
                                acqImageTmp.FinishTimeState = eFinishTimeState.NORMAL;
                            }
                        }
                        else if (eOpeScreenOrderPriority.AFTER_PRIORITY == orderData.dispData.priority)
                        {
                            // 再プリント判定
                            wholeData.acqImage[i].IsUpDate = true; // 画面の表示に必要な情報に変更がないかcheckフラグ【テーブルでは管理してません】
                            // 処理アイテム
                            tWholeData_ACQUIRE_IMAGE_ITEM acqImageTmp = wholeData.acqImage[i];
                            // Re-print orders that have not completed acquisition are estimated
                            // with isDevelopOrder true. With an empty acquire table, getWasteTime
                            // then counts one development step unless development is already
                            // complete.
                            wholeData.acqImage[i].WasteTime = getWasteTime(inEvent, messageID, ref orderData, wholeData.acqImage[i].Order_ID, ref wholeData, ref acqImageTmp, true, manageOrderData);
                        }
                    }
                    if (wholeData.acqImage[i].IsUpDate)
                    {
                        // WasteTime is in milliseconds, so it advances the clock directly.
                        calculateTime = calculateTime.AddMilliseconds(wholeData.acqImage[i].WasteTime);
                        // 値が変更されるときだけ値をセット
                        string nowTime = wholeData.acqImage[i].FinishTime.ToString("MM/dd HH:mm");
                        string calTime = calculateTime.ToString("MM/dd HH:mm");
                        // Comparing the "MM/dd HH:mm" text means a shift within the same minute is
                        // not reported unless the state changed. BeforeTimeSate remembers the
                        // state last sent, so a state flip alone also triggers a report.
                        if (nowTime != calTime || wholeData.acqImage[i].FinishTimeState != wholeData.acqImage[i].BeforeTimeSate)
                        {
                            wholeData.acqImage[i].FinishTime = calculateTime;
                            wholeData.acqImage[i].BeforeTimeSate = wholeData.acqImage[i].FinishTimeState;
                            screenData.estimateList.Add(new EstimateList(wholeData.acqImage[i].Order_ID, calculateTime, wholeData.acqImage[i].FinishTimeState));
                        }
                    }
                }

                // If every job has zero duration or none is flagged, the clock is unchanged and
                // the total is left at its default.
                if (calculateTime != nowTimeBack)
                {
                    screenData.totalWasteTime = GetTotalWasteTime(nowTimeBack, calculateTime);
                }
                // Event 3BE3 always produces a notice, even when no time or total changed.
                if (0 < screenData.estimateList.Count || EvtMsg.EVENT_3BE3 == messageID
                    || wholeData.TotalWasteTime != screenData.totalWasteTime)
                {
                    // オペ画面通知
                    wholeData.TotalWasteTime = screenData.totalWasteTime;
                    screenData.messageID = eOpeScrnMessage.OPE_EVENT_NOTICE_BUISSINESS;
                    screenEvent.Add(screenData);
                }
            }
            catch (Exception e)
            {
                // Errors are logged but not rethrown, so the caller gets no signal and screenEvent
                // stays without this pass's notice.
                CCommonLog.ctrCommonLog.LogToMemory(eCommonLog_Type.LOG_NORMAL,
                      "[FINISH TIME]  Exception : checkEstimateTime()");
                CCommonLog.ctrCommonLog.LogToMemory(eCommonLog_Type.LOG_NORMAL,
                    e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);
            }
        }
        // ==============================================================================
        //!
        //! <summary>
        //! 総所要時間の取得
        //! </summary>
        //!
        //! <param name="orgNowTime">   変更前時刻</param>
        //! <param name="timeTmp">      仕上り予想時刻</param>
        //!
        //! <remarks>
        //! <para>[機能]総所要時間を取得する</para>
        //! </remarks>
        // ==============================================================================
        public static uint GetTotalWasteTime(DateTime orgNowTime, DateTime timeTmp)
        {
            // Both times are cut to whole minutes by formatting without seconds and parsing back
            // with the same pattern. Example: 10:00:40 to 10:05:10 becomes 10:00 to 10:05, which
            // is 300000 ms.
            string timeTmpStr = timeTmp.ToString("yyyy/MM/dd HH:mm");
            string orgNowStr = orgNowTime.ToString("yyyy/MM/dd HH:mm");

            DateTime totalTimeTmp = DateTime.ParseExact(timeTmpStr, "yyyy/MM/dd HH:mm", null);
            DateTime nowTimeTmp = DateTime.ParseExact(orgNowStr, "yyyy/MM/dd HH:mm", null);

            TimeSpan wkTimeSpan = totalTimeTmp - nowTimeTmp;
            // When both times fall in the same minute the truncated gap is 0, so the exact gap is
            // used instead. For 10:00:10 to 10:00:50 that gives 40000 ms rather than 0.
            if (wkTimeSpan.TotalMilliseconds == 0)
            {
                // 分より少ない時間はミリ秒で合わせる
                wkTimeSpan = timeTmp - orgNowTime;
            }

            // The result is in milliseconds; fractional milliseconds are dropped by the cast.
            uint notCalcResult = 0;
            notCalcResult += (uint)wkTimeSpan.TotalMilliseconds;
            return notCalcResult;
        }
        // ==============================================================================
        //!
        //! <summary>
        //!単価票印刷注文かどうか判定
        //! </summary>
        //!
        //! <param name="wholeData">全体情報</param>
        //! <param name="orderID">  プリント注文ID</param>
        //! <param name="idx">  情報が格納されているインデックス</param>
        //!
        //! <remarks>
        //! <para>[機能]単価の有無を判定する</para>
        //! </remarks>
        // ==============================================================================
        public static bool IsPriceSpecialOrder(tWholeData wholeData, string orderID, out int idx)
        {
            // Two passes: the first matches the ID as a sub-order, and the second matches it as a
            // parent order restricted to certain print types.
            idx = 0;
            // A match on SubOrder_ID identifies the order as a price-sheet special order at once,
            // whatever its print type.
            for (int i = 0; i < wholeData.PriceImageData.Count; i++)
            {
                if (orderID == wholeData.PriceImageData[i].SubOrder_ID)
                {
                    return true;
                }
            }
            // Second pass, reached only when no sub-order matched.
            for (int i = 0; i < wholeData.PriceImageData.Count; i++)
            {
                if (orderID == wholeData.PriceImageData[i].Order_ID) // タイミングによって、判定できない場合があるようなので処理を追加
                {
                    // Only the first entry with this Order_ID decides. If its PrintType is none of
                    // the six copy, re-price-print, label-index and plural-media types, the search
                    // stops and the method returns false.
                    if ((ePrintType.MEDIA_COPY != wholeData.PriceImageData[i].PrintType) &&
                        (ePrintType.PRINT_RE_PRICEPRINT != wholeData.PriceImageData[i].PrintType) &&
                        (ePrintType.PLURAL_LABELINDEX != wholeData.PriceImageData[i].PrintType) &&
                        (ePrintType.PLURAL_MEDIA != wholeData.PriceImageData[i].PrintType) &&
                        (ePrintType.PRINT_PLURAL_LABELINDEX != wholeData.PriceImageData[i].PrintType) &&
                        (ePrintType.PRINT_PLURAL_MEDIA != wholeData.PriceImageData[i].PrintType))
                    {
                        break;
                    }
                    // idx points at the PriceImageData entry that GetPrintCHSettings reads next.
                    idx = i;
                    return true;
                }
            }
            // False also covers an empty PriceImageData list.
            return false;
        }
        // ==============================================================================
        //!
        //!
        //! <summary>
        //! プリントセッティング情報取得
        //! </summary>
        //!
        //! <param name="orderID">      注文ID</param>
        //! <param name="wholeData">    全体情報</param>
        //!
        //! <remarks>
        //! <para>[機能]プリント設定情報を取得する</para>
        //! </remarks>
        // ==============================================================================
        public static PrintCH_Settings GetPrintCHSettings(string orderID, ref tWholeData wholeData, ZENROTIX.DB.manageOrder.manageOrderData manageOrderData)
        {
            // On any exception the caller receives this struct as it stands, either
            // default-constructed or partly filled.
            PrintCH_Settings printSettingsStruct = new PrintCH_Settings();
            try
            {
                Int32 idx = Int32.MinValue;
                // Special price-sheet orders take their settings from the image data kept in
                // wholeData rather than from their own ID.
                if (IsPriceSpecialOrder(wholeData, orderID, out idx))
                {
                    // Re-price-print and media-copy entries carry their own settings struct. When
                    // that object is null, the default struct is returned unchanged.
                    if (wholeData.PriceImageData[idx].PrintType == ePrintType.PRINT_RE_PRICEPRINT)
                    {
                        if (wholeData.PriceImageData[idx].RePrintImg != null)
                        {
                            printSettingsStruct = wholeData.PriceImageData[idx].RePrintImg.PrintChStruct;
                        }
                    }
                    else if (wholeData.PriceImageData[idx].PrintType == ePrintType.MEDIA_COPY)
                    {
                        if (wholeData.PriceImageData[idx].MediaCopyImg != null)
                        {
                            printSettingsStruct = wholeData.PriceImageData[idx].MediaCopyImg.PrintChStruct;
                        }
                    }
                    else
                    {
                        // Other special types query the database under the parent Order_ID of the
                        // matched entry, not under the ID passed in.
                        manageOrderData.selectPrintCH_SettingsToStruct(wholeData.PriceImageData[idx].Order_ID, ref printSettingsStruct);
                    }
                }
                else
                {
                    // Ordinary orders are looked up directly by their own ID.
                    manageOrderData.selectPrintCH_SettingsToStruct(orderID, ref printSettingsStruct);
                }
            }
            catch (Exception e)
            {
                // Logged and swallowed; getWasteTime then carries on with whatever settings were
                // obtained.
                CCommonLog.ctrCommonLog.LogToMemory(eCommonLog_Type.LOG_NORMAL,
                    "[FINISH TIME]  Exception : GetPrintCHSettings()");
                CCommonLog.ctrCommonLog.LogToMemory(eCommonLog_Type.LOG_NORMAL,
                    e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);
            } return printSettingsStruct;
        }
        // ==============================================================================
        //!
        //!
        //! <summary>
        //! プリント用紙判定
        //! </summary>
        //!
        //! <param name="paperW">    プリント用紙情報 幅</param>
        //! <param name="paperH">    プリント用紙情報 高</param>
        //!
        //! <remarks>
        //! <para>[機能]プリント用紙の判定をする</para>
        //! </remarks>
        // ==============================================================================
        public static ePAPERSIZE GetPaperSize(uint paperW, uint paperH)
        {
            ePAPERSIZE paperSize;
            // The first size applies only when both width and height are within 1780, checked
            // inclusively.
            if (1780 >= paperW && 1780 >= paperH)
            {// E判
                paperSize = ePAPERSIZE.NORMAL;
            }
            else if (3050 >= paperH)
            {// N1判
                // Otherwise height alone decides. For example, 2000 x 1000 fails the first test on
                // width and lands here because its height is within 3050.
                paperSize = ePAPERSIZE.N1;
            }
            else
            {
                // Any height above 3050 falls through to this size.
                paperSize = ePAPERSIZE.N6;
            }
            return paperSize;
        }
        // ==============================================================================
        //! <summary>
        //!仕上り予想時間計算
        //! </summary>
        //!
        //! <param name="acqImage">      プリント情報　工程情報テーブル</param>
        //! <param name="orderData">     注文情報</param>
        //!
        //! <remarks>
        //! <para>[機能]仕上り予想時間計算</para>
        //! </remarks>
        // ==============================================================================
        public static uint getWasteTime(object inEvent, EvtMsg messageID, ref tOrderData orderData, string orderID, ref tWholeData wholeData, ref tWholeData_ACQUIRE_IMAGE_ITEM acqImage, bool isDevelopOrder, ZENROTIX.DB.manageOrder.manageOrderData manageOrderData)
        {
            // Turns an order's remaining work into a duration. It first fills per-paper-size sheet
            // counts, then media-output and development counts, and passes them to calcWasteTime.
            // It also sets acqImage.FinishTimeState. Any early exit or exception returns 0, which
            // in the queue means the job adds no time.
            try
            {
                // The sheet counters are passed by ref to several helpers, each of which adds to
                // or subtracts from them. Their initial value of zero therefore matters.
                uint wasteTime = 0;         // プリント所要時間
                int numE = 0;               // 仕上り数量N1判
                int numNormal = 0;          // 仕上り数量E判
                int numN1 = 0;              // 仕上り数量N1判
                int mediaOutNum = 0;        // 付属物出力枚数
                int developNum = 0;         // 未現像カット数
                // With no loaded order, no state is set and the job contributes no time.
                if (null == orderData)
                {
                    CCommonLog.ctrCommonLog.LogToMemory(eCommonLog_Type.LOG_NORMAL,
                        string.Format("[FINISH TIME]  [{0}]  getWasteTime() orderData == null", orderID));
                    return 0;
                }

                // Stopped or errored orders are marked STOP and contribute no time. The
                // copy-result events still update the fixed media-output count first, so that
                // bookkeeping is not lost while the order is stopped.
                if (IsStopOrErrorOrder(ref orderData))
                {// 停止中 or エラー中だった場合
                    CCommonLog.ctrCommonLog.LogToMemory(eCommonLog_Type.LOG_MESSAGE,
                         string.Format("[FINISH TIME]  [{0}]  getWasteTime() Stop Or Error Order", orderData.dispData.Order_No_Disp));
                    acqImage.FinishTimeState = eFinishTimeState.STOP;
                    // Only these two events carry an EventMessageCopyResult; casting any other
                    // event here would throw.
                    switch (messageID)
                    {
                        case EvtMsg.EVENT_30B2:
                        case EvtMsg.EVENT_3B3B:
                            EventMessageCopyResult msg = (EventMessageCopyResult)inEvent;
                            GetFixMediaOutNum(ref orderData, ref wholeData, msg);
                            break;
                    }
                    return 0;
                }

                // This event resets the state to NORMAL but returns 0, so the job briefly adds no
                // time to the queue.
                if ((int)EvtMsg.EVENT_30C4 == (int)messageID)
                {
                    CCommonLog.ctrCommonLog.LogToMemory(eCommonLog_Type.LOG_MESSAGE,
                        string.Format("[FINISH TIME]  [{0}]  getWasteTime() Stop Or Error Order", orderData.dispData.Order_No_Disp));
                    acqImage.FinishTimeState = eFinishTimeState.NORMAL;
                    return 0;
                }

                // Every path past this point leaves the state NORMAL; only the early returns above
                // set STOP.
                acqImage.FinishTimeState = eFinishTimeState.NORMAL;
                //プリント設定情報取得
                PrintCH_Settings printSettingsStruct = GetPrintCHSettings(orderID, ref wholeData, manageOrderData);
                {// プリント枚数取得
                    // Reserve-develop-only orders skip every sheet count. Each output switch adds
                    // its own sheets to the same three counters.
                    if (eOnOff.ON == orderData.orderData.OutPrintSw && !orderData.orderData.IsReserveDevelopOnly)
                    {
                        GetNormalPrtNumPerPaperSize(ref orderData, ref numE, ref numNormal, ref numN1, printSettingsStruct, isDevelopOrder);
                    }
                    if (eOnOff.ON == orderData.orderData.OutIndexSw && !orderData.orderData.IsReserveDevelopOnly)
                    {
                        GetIndexPrtNumPerPaperSize(ref orderData, orderID, ref numE, ref numNormal, ref numN1, printSettingsStruct, isDevelopOrder, manageOrderData);
                    }
                    // Media output is counted only for orders still marked for update. In the
                    // batch event, non-main orders of a multi-media set have this flag cleared.
                    if ((eOnOff.ON == orderData.orderData.OutMediaSw) && !orderData.orderData.IsReserveDevelopOnly && orderData.orderData.IsUpdateOrder)
                    {
                        GetMediaOutNum(messageID, inEvent, ref orderData, ref wholeData, ref mediaOutNum, orderID);
                        Order_Info printInfo = new Order_Info();
                        manageOrderData.selectOrder_InfoToStruct(orderID, out printInfo);
                        // Label-index sheets are added only when the first media-output entry has
                        // a label entry with its output switch on, and the order is not part of a
                        // multi-media set.
                        if (0 < printInfo.m_VMediaOut_Info.Count &&
                            0 < printInfo.m_VMediaOut_Info[0].m_VLabel_Info.Count &&
                           (uint)eOnOff.ON == printInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_FOutLabelSw &&
                            !orderData.orderData.IsPluralMediaOrder)//ラベルインデックス出力ありかつ複数メディアではない場合に処理する
                        {
                            uint labelPrintNum = 0;
                            {// ラベルインデックス出力枚数算出
                                // The area count comes from the COUNT entry under LabelSection in
                                // LabelTemplateName, with 0 as the fallback.
                                uint areaNum = CTalmevexWin32API.PreGetPrivateProfileInt(orderData.orderData.LabelSection, "COUNT", 0, orderData.orderData.LabelTemplateName); // ラベリングエリア数取得
                                // Zero areas would make the division below fail, so the whole
                                // estimate is abandoned with 0.
                                if (0 == areaNum)
                                {
                                    CCommonLog.ctrCommonLog.LogToMemory(eCommonLog_Type.LOG_WARNING,
                                        "[FINISH TIME]  getWasteTime()  areaNum = 0");
                                    return 0;
                                }
                                // Label sheets are ceil(images / areas). For example, 25 images
                                // over 12 areas gives 2 with remainder 1, so 3 sheets.
                                uint imageNum = orderData.orderData.MediaOutKomaNum;
                                uint extra = 0;
                                if (areaNum < imageNum)
                                {
                                    labelPrintNum = imageNum / areaNum;
                                    extra = imageNum % areaNum;
                                    if (0 < extra)
                                    {
                                        labelPrintNum += 1;
                                    }
                                }
                                else
                                {
                                    // When the images fit in one set of areas, including the case
                                    // of zero images, exactly one sheet is counted.
                                    labelPrintNum += 1;
                                }
                            }

                            // GetLabelPrtNumPerPaperSize reports through outLabelPaperSize which
                            // counter the label sheets belong to. The already-printed adjustment
                            // below uses the same size.
                            ePAPERSIZE outLabelPaperSize = ePAPERSIZE.NORMAL;
                            if (!GetLabelPrtNumPerPaperSize(ref orderData, ref wholeData, ref numE, ref numNormal, ref numN1, printSettingsStruct, printInfo, labelPrintNum, ref outLabelPaperSize))
                            {
                                CCommonLog.ctrCommonLog.LogToMemory(eCommonLog_Type.LOG_NORMAL,
                                    string.Format("[FINISH TIME]  [{0}]  getWasteTime()  EXception : GetLabelPrtNumPerPaperSize()_1",
                                        orderData.dispData.Order_No_Disp));
                                return 0;
                            }
                            // ラベルインデックス印刷枚数加算
                            uint labelIdxPrintedNum = orderData.orderData.LabelIndexPrintedNum;
                            // Already-printed label sheets are applied to the counter of the
                            // label's paper size. The final flag's effect is decided inside
                            // UpdateNum4PrintSize.
                            if (0 < labelIdxPrintedNum)
                            {
                                UpdateNum4PrintSize(ref numE, ref numNormal, ref numN1, outLabelPaperSize, labelIdxPrintedNum, true);
                            }
                        }
                    }

                    // Taken only when print, index and media output are all OFF, the price-sheet
                    // switch is UNKNOWN and CT media is off.
                    if ((eOnOff.OFF == orderData.orderData.OutPrintSw)
                        && ((eOnOff.OFF == orderData.orderData.OutIndexSw))
                        && (eOnOff.OFF == orderData.orderData.OutMediaSw)
                        && (eOnOff.UNKNOWN == orderData.orderData.OutPriceSheetSw)
                        && (!orderData.orderData.OutCTMediaSW))
                    {// 塗り絵のラベルプリントは子注文にメディア出力の情報が格納されていないので、ここで取得する
                        // The parent order's load result is not checked, so orderDataTmp is used
                        // as LoadOrderData left it.
                        tOrderData orderDataTmp;
                        // 注文情報の読み込み
                        OrderDataAcc.LoadOrderData(orderData.orderData.OriginalOrderID, out orderDataTmp);
                        Order_Info printInfoTmp;
                        manageOrderData.selectOrder_InfoToStruct(orderData.orderData.OriginalOrderID, out printInfoTmp);
                        // Here the label count is the total number of images across all print-out
                        // entries. For example, two entries of 3 and 4 items give 7.
                        uint imageNum = 0;
                        for (int j = 0; j < orderData.printOutImageTbl.Count; j++)
                        {
                            imageNum += (uint)orderData.printOutImageTbl[j].item.Count;
                        }

                        ePAPERSIZE outLabelPaperSize = ePAPERSIZE.NORMAL;
                        // Labels are sized from the parent's order and media settings, but the
                        // counts land in this order's counters.
                        if (!GetLabelPrtNumPerPaperSize(ref orderDataTmp, ref wholeData, ref numE, ref numNormal, ref numN1, printSettingsStruct, printInfoTmp, imageNum, ref outLabelPaperSize))
                        {
                            CCommonLog.ctrCommonLog.LogToMemory(eCommonLog_Type.LOG_NORMAL,
                                string.Format("[FINISH TIME]  [{0}]  getWasteTime()  EXception : GetLabelPrtNumPerPaperSize()_2",
                                    orderData.dispData.Order_No_Disp));
                            return 0;
                        }
                        // ラベルインデックス印刷枚数加算
                        uint labelIdxPrintedNum = orderData.orderData.LabelIndexPrintedNum;
                        if (0 < labelIdxPrintedNum)
                        {
                            UpdateNum4PrintSize(ref numE, ref numNormal, ref numN1, outLabelPaperSize, labelIdxPrintedNum, true);
                        }
                    }
                    // 価格表印刷枚数
                    if ((0 < printSettingsStruct.m_VPricingSheetPrintSetting.Count && 1 == printSettingsStruct.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw)
                            || IsPriceSpecialOrder(wholeData, orderID, out int idx))
                    {
                        // Price-sheet sheets are counted when the first pricing-sheet setting has
                        // its switch at 1, or when the order is a special price-sheet order.
                        // Reserve-develop-only orders still skip them.
                        if (!orderData.orderData.IsReserveDevelopOnly)  // 現元単価だけの場合は減らさない。
                        {
                            GetPricePrtNumPerPaperSize(wholeData, ref numE, ref numNormal, ref numN1, printSettingsStruct, orderData.dispData.Order_ID, orderData);
                        }
                    }
                }
                // プリント枚数減算
                GetPrtNumPerPaperSizeReduce(orderData, orderID, ref numE, ref numNormal, ref numN1, printSettingsStruct, wholeData);

                // 特殊な制御用処理追加
                switch (messageID)
                {
                    // Copy-result events refine the media-output bookkeeping after all the sheet
                    // counts are in place.
                    case EvtMsg.EVENT_30B2:
                    case EvtMsg.EVENT_3B3B:
                        EventMessageCopyResult msg = (EventMessageCopyResult)inEvent;
                        GetFixMediaOutNum(ref orderData, ref wholeData, msg);
                        break;
                }
                // At most one development step is ever counted: on the first acquire item being
                // stylus media, or, for re-print orders with no acquire items, on isDevelopOrder.
                // Either way it is counted only while development is not yet complete.
                if (0 < orderData.acquireTbl.Count)
                {
                    if (eAcquireItemMedia.STYLUS_MEDIA == orderData.acquireTbl[0].media && !orderData.orderData.IsDevelopmentComp)
                    {
                        developNum += 1;
                    }
                }
                else if (isDevelopOrder && !orderData.orderData.IsDevelopmentComp)
                {
                    developNum++;
                }
                // 仕上り予想時刻計算
                wasteTime = (uint)calcWasteTime((uint)numE, (uint)numNormal, (uint)numN1, (uint)mediaOutNum, (uint)developNum);
                return wasteTime;
            }
            catch (Exception e)
            {
                // Any helper exception yields 0, which makes the job add no time to the queue.
                CCommonLog.ctrCommonLog.LogToMemory(eCommonLog_Type.LOG_NORMAL,
                       "[FINISH TIME]  Exception : getWasteTime()");
                CCommonLog.ctrCommonLog.LogToMemory(eCommonLog_Type.LOG_NORMAL,
                    e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);
                return 0;
            }
        }
    }
}
