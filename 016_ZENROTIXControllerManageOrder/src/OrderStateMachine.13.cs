/*
 * Handles the media-output events of one order inside the order state machine: all-pass
 * completion, media output job success or failure, and event 30E5, which turns a stored media
 * result into a queued success or failure message. Each handler works on the order's tOrderData.
 * It reads the completion marks for the media, print and price-sheet tables, and it reloads the
 * price-sheet channel settings with selectPrintCH_SettingsToStruct on each call. When media
 * finishes, a handler either moves the order to WAIT_PRICESHEET_MES and returns early, or marks
 * media complete and fills the progress bar. In the second case it goes on through CheckComplete
 * or OrderCompleteMoveResultProc to set the result shown on screen. Screen updates are collected
 * in the screenEvent list, and messages to other components go out through m_Queue.EnqueueEvent.
 */
using System;
using System.Collections.Generic;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.DB.manageOrder;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.Controller.ManageOrder
{
    public partial class OrderStateMachine
    {
        /// <summary>
        /// Runs when every media item of the order has passed. Media is marked complete first. What
        /// follows depends on the price-sheet channel settings, whether the order is a reorder, the
        /// media group and the order's pass type. A customer result is shown only once the print
        /// side is also finished, or has nothing to print.
        /// </summary>
        private void stateMEDIA_EVENT_MEDIA_ALL_PASS(ref tOrderData orderData, ref List<object> screenEvent)
        {
            // Set before any branch runs, so the media table counts as complete even on paths that
            // change the state again below.
            orderData.mediaTblEndMark = eEndMark.COMPLETION;
            // Records media completion through changeState with phase arguments 2 and 3. The
            // price-sheet path below can still move the state on to other values afterwards.
            changeState(2, 3, eOrderState.MEDIA_COMPLETION, ref orderData);
            // Filling the value up to maxValue shows the media progress as 100% on the refresh
            // that follows.
            orderData.dispData.MEDIA.value = orderData.dispData.MEDIA.maxValue;
            disp_0x0010(orderData, ref screenEvent, true);

            PrintCH_Settings CHSettings = new PrintCH_Settings();
            string OrderID = orderData.orderData.Order_ID;
            // The settings are read fresh from the database for this order ID on each event, not
            // taken from orderData. An empty m_VPricingSheetPrintSetting list means the order has
            // no price-sheet settings at all.
            m_ManageOrderData.selectPrintCH_SettingsToStruct(OrderID, ref CHSettings);
            // With no price-sheet settings the code goes straight to the plain print/index
            // completion check in the final else.
            if (CHSettings.m_VPricingSheetPrintSetting.Count > 0)
            {

                // An order counts as a reorder only when it has at least one ReorderSettings entry
                // and the first entry carries picking-out settings. The Count test comes first, so
                // index 0 is never read from an empty list.
                Boolean isReorder = (orderData.dispData.ReorderSettings.Count > 0) && (orderData.dispData.ReorderSettings[0].m_pickingOutSettings != null);

                // The price-sheet route is taken only when the first setting's output switch is ON
                // and the order is not a reorder. Reorders with price sheets ON fall into the else
                // branch and are handled as if no price sheet were output.
                if (CHSettings.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw == (uint)eOnOff.ON && !isReorder) //プライスシート出力ONの場合(リオーダー以外)
                {

                    // A SINGLE media group does not set a result here. It sends the order-complete
                    // notice and may queue state changes that wait for the price sheet.
                    if (orderData.dispData.mediaGroup == eOpeScreenOrderMediaGroup.SINGLE)//OrderComplete待ち
                    {
                        //プライスシート単独注文完了通知
                        EventMessageConfirmationDisp eventDispMsg = new EventMessageConfirmationDisp();
                        eventDispMsg.Order_ID = OrderID;
                        eventDispMsg.MessageID = EvtMsg.EVENT_DISP_ORDER_COMPLETE;
                        eventDispMsg.IsMedia = false;
                        eventDispMsg.IsMediaCopy = false;
                        eventDispMsg.IsSingleLabel = false;
                        // If the order has any duplex printing info, the notice also asks for the
                        // paired order ID to be removed.
                        if (orderData.orderData.DuplexPrintingInfo.Count > 0)
                        {
                            eventDispMsg.BothOrderIDDelete = true;
                        }
                        // The notice goes through the shared event queue, so it is handled
                        // asynchronously after this method returns.
                        m_Queue.EnqueueEvent(eventDispMsg);

                        Boolean isWaitPriceSheet = false;
                        // Only the ALLPASS pass type switches the order into waiting for the price
                        // sheet. Other pass types keep the state set at the top.
                        if (orderData.orderData.ePassKomaPrint == eAllPath.ALLPASS )
                        {
                            isWaitPriceSheet = true;
                        }

                        if (isWaitPriceSheet)
                        {
                            //プライスシート単独になる場合、必ずこのルートに入る。
                            orderData.mediaCompleteResult = eEndMark.COMPLETION;
                            // These four changeState calls run in the order written, with phase
                            // arguments (2,2), (3,2), (3,3) and (2,3). The last pair repeats the
                            // arguments of the call at the top with MEDIA_WRITING instead of
                            // MEDIA_COMPLETION. Reordering them changes which state each phase
                            // ends up in.
                            changeState(2,  //分離フェーズ
                                      2,  //現在フェーズ
                                      eOrderState.PRINT_PRINTING,  //分離フェーズ
                                      ref orderData);
                            changeState(3,  //分離フェーズ
                                      2,  //現在フェーズ
                                      eOrderState.PRINT_WAIT_PRICESHEET,  //分離フェーズ
                                      ref orderData);
                            changeState(3,  //分離フェーズ
                                      3,  //現在フェーズ
                                      eOrderState.WAIT_PRICESHEET_MES,  //分離フェーズ
                                      ref orderData);
                            changeState(2,  //分離フェーズ
                                      3,  //現在フェーズ
                                      eOrderState.MEDIA_WRITING,  //分離フェーズ
                                      ref orderData);
                            m_OrderLog.LogToMemory(3, String.Format("[PRICESHEET][{0}] <ALLPASS_3>  eOrderState.PRINT_WAIT_PRICESHEET", orderData.dispData.Order_No_Disp));
                        }


                    }
                    else //ロールaor包装
                    {

                        //IE006ハードトラブル・データ削除
                        if (orderData.orderData.ePassKomaPrint == eAllPath.ALLPASS )//データ削除待ち
                        {
                            // For a cancelled ALLPASS order the price-sheet mark is not checked.
                            // The result depends only on whether print output is off or already
                            // finished.
                            if (orderData.IsCancel)
                            {
                                // The same test recurs throughout: a customer result is shown when
                                // neither print nor index output is requested, or when the print
                                // table has already reached COMPLETION. Otherwise nothing is
                                // shown, and the print side's completion presumably shows it
                                // later.
                                if ((orderData.orderData.OutPrintSw == eOnOff.OFF) && (orderData.orderData.OutIndexSw == eOnOff.OFF))
                                {
                                    orderData.dispData.resultProcessing = eOpeScreenOrderResultProcessing.CUSTOMER;
                                    disp_0x0012(ref orderData, ref screenEvent, true, eOpeScreenOrderResultReason.NORMAL);
                                }
                                else if (orderData.printTblEndMark == eEndMark.COMPLETION)
                                {
                                    orderData.dispData.resultProcessing = eOpeScreenOrderResultProcessing.CUSTOMER;
                                    disp_0x0012(ref orderData, ref screenEvent, true, eOpeScreenOrderResultReason.NORMAL);//2017.10.12
                                }
                            }
                            else if (orderData.priceTblEndMark == eEndMark.COMPLETION)
                            {
                                if ((orderData.orderData.OutPrintSw == eOnOff.OFF) && (orderData.orderData.OutIndexSw == eOnOff.OFF))
                                {
                                    orderData.dispData.resultProcessing = eOpeScreenOrderResultProcessing.CUSTOMER;
                                    disp_0x0012(ref orderData, ref screenEvent, true, eOpeScreenOrderResultReason.NORMAL);
                                }
                                else if (orderData.printTblEndMark == eEndMark.COMPLETION)
                                {
                                    orderData.dispData.resultProcessing = eOpeScreenOrderResultProcessing.CUSTOMER;
                                    disp_0x0012(ref orderData, ref screenEvent, true, eOpeScreenOrderResultReason.NORMAL);//2017.10.12
                                }

                            }

                        }
                        else if (orderData.orderData.ePassKomaPrint == eAllPath.KOMA_PRINT )
                        {
                            // With the KOMA_PRINT pass type, a cancelled order gets no result
                            // here, and a non-cancelled one needs the print table complete. The
                            // OFF/OFF shortcut used elsewhere is not applied.
                            if (!orderData.IsCancel)
                            {
                                if (orderData.printTblEndMark == eEndMark.COMPLETION)
                                {
                                    orderData.dispData.resultProcessing = eOpeScreenOrderResultProcessing.CUSTOMER;
                                    disp_0x0012(ref orderData, ref screenEvent, true, eOpeScreenOrderResultReason.NORMAL);
                                }
                            }
                        }

                    }
                }
                else //プライスシート出力しない
                {

                    // The settings are read again into a separate struct. Only its first entry's
                    // m_FPriceSystem is used, to fill in the price setting below.
                    PrintCH_Settings CHSettings2 = new PrintCH_Settings();
                    m_ManageOrderData.selectPrintCH_SettingsToStruct(OrderID, ref CHSettings2);

                    // PricePrint may be null or empty at this point. The null check and the Add
                    // below make sure index 0 exists before it is written.
                    if (orderData.PricePrint == null)//null check
                    {
                        orderData.PricePrint = new List<tOrderDataPricePrint>();//プライスシートタイプ
                    }

                    // A new entry is created only when the list is empty. An existing first entry
                    // keeps its OrderID and has only PriceSetting overwritten.
                    if (orderData.PricePrint.Count == 0)
                    {
                        orderData.PricePrint.Add(new tOrderDataPricePrint());//プライスシートタイプ
                        orderData.PricePrint[0].OrderID = OrderID;
                    }
                    if (CHSettings2.m_VPricingSheetPrintSetting.Count > 0)
                    {
                        // The raw m_FPriceSystem number is cast directly to ePriceSetting with no
                        // range check.
                        orderData.PricePrint[0].PriceSetting = (ePriceSetting)CHSettings2.m_VPricingSheetPrintSetting[0].m_FPriceSystem;
                    }

                    // Same print/index completion test as in the price-sheet route, now applied to
                    // orders that output no price sheet.
                    if ((orderData.orderData.OutPrintSw == eOnOff.OFF) && (orderData.orderData.OutIndexSw == eOnOff.OFF))
                    {
                        orderData.dispData.resultProcessing = eOpeScreenOrderResultProcessing.CUSTOMER;
                        disp_0x0012(ref orderData, ref screenEvent, true, eOpeScreenOrderResultReason.NORMAL);
                    }
                    else if (orderData.printTblEndMark == eEndMark.COMPLETION)
                    {
                        orderData.dispData.resultProcessing = eOpeScreenOrderResultProcessing.CUSTOMER;
                        disp_0x0012(ref orderData, ref screenEvent, true, eOpeScreenOrderResultReason.NORMAL);
                    }
                }
            }
            else//プライスシートなし
            {
                // Orders without any price-sheet settings use the same completion test.
                if ((orderData.orderData.OutPrintSw == eOnOff.OFF) && (orderData.orderData.OutIndexSw == eOnOff.OFF))
                {
                    orderData.dispData.resultProcessing = eOpeScreenOrderResultProcessing.CUSTOMER;
                    disp_0x0012(ref orderData, ref screenEvent, true, eOpeScreenOrderResultReason.NORMAL);
                }
                else if (orderData.printTblEndMark == eEndMark.COMPLETION)
                {
                    orderData.dispData.resultProcessing = eOpeScreenOrderResultProcessing.CUSTOMER;
                    disp_0x0012(ref orderData, ref screenEvent, true, eOpeScreenOrderResultReason.NORMAL);
                }
            }

            // Runs on every path, so mediaCompleteResult ends as COMPLETION even after the ALLPASS
            // branch already set it. Event 30E5 later reads this value to decide which message to
            // queue.
            orderData.mediaCompleteResult = eEndMark.COMPLETION;

        }

        /// <summary>
        /// Handles a failed media output management job. It first records the publisher-side
        /// deletion as aborted. When the two other deletions recorded in waitDeletePRM and
        /// waitDeletePOM have also aborted, it ends the progress display and announces that
        /// reconstruction is complete. It then either waits for the price sheet or closes the media
        /// side with a SHOP or MANAGE result.
        /// </summary>
        private void stateMEDIA_MEDIA_OUT_MANAGEMENT_END_JOB_FAILURE(object inEvent, ref tOrderData orderData, ref List<object> screenEvent)
        {
            m_OrderLog.LogToMemory(3, "⑥messageID==EvtMsg.EVENT_MEDIA_OUT_MANEGEMENT_END_JOB_FAILURE received.");

            // The publisher flag is set before the check below. Whichever of the three abort
            // notices arrives last is the one that triggers the reconstruction-complete steps.
            orderData.waitDeletePublisher = eDeleteResult.ABORT_COMPLETION;
            // Both the PRM and POM marks must already be ABORT_COMPLETION. If either is still
            // pending, only the publisher flag changes here.
            if (orderData.waitDeletePRM == eDeleteResult.ABORT_COMPLETION &&
                orderData.waitDeletePOM == eDeleteResult.ABORT_COMPLETION)
            {
                // Adds a MESSAGE_DISP_PROGRESS_END screen event for this order.
                OpeScreenOrderID tempOpeScreenOrderID = new OpeScreenOrderID();
                tempOpeScreenOrderID.Order_ID = orderData.evtData.Order_ID;
                tempOpeScreenOrderID.messageID = eOpeScrnMessage.MESSAGE_DISP_PROGRESS_END;
                screenEvent.Add(tempOpeScreenOrderID);

                // Re-enables operation on the screen, then refreshes the order row so the change
                // becomes visible.
                orderData.dispData.operationEnable = true;
                disp_0x0010(orderData, ref screenEvent, true);
                // Queues EVENT_COMPLETION_ORDER_RECONSTRUCTION with the event's order ID for other
                // handlers.
                EventMessageOrderID tempEvtMsg = new EventMessageOrderID();
                tempEvtMsg.MessageID = EvtMsg.EVENT_COMPLETION_ORDER_RECONSTRUCTION;
                tempEvtMsg.Order_ID = orderData.evtData.Order_ID;
                m_Queue.EnqueueEvent(tempEvtMsg);

            }
            // In a SINGLE group whose channel outputs price sheets, and when the order's
            // OutPriceSheetSw is still NONE (undecided), the handler parks the order instead of
            // finishing media.
            if ((orderData.dispData.mediaGroup == eOpeScreenOrderMediaGroup.SINGLE))//単独時でプライスシート出力もあるとき
            {
                PrintCH_Settings CHSettings = new PrintCH_Settings();
                m_ManageOrderData.selectPrintCH_SettingsToStruct(orderData.evtData.Order_ID, ref CHSettings);
                if (((CHSettings.m_VPricingSheetPrintSetting.Count > 0) && (CHSettings.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw == (uint)eOnOff.ON)) && (orderData.orderData.OutPriceSheetSw == eOnOff.NONE))
                {
                    // INCONPLETION is stored so that when event 30E5 arrives later, it queues the
                    // FAILURE message again rather than SUCCESS1.
                    orderData.mediaCompleteResult = eEndMark.INCONPLETION;
                    changeState(3,  //分離フェーズ
                                 3,  //現在フェーズ
                                 eOrderState.WAIT_PRICESHEET_MES,  //分離フェーズ
                                 ref orderData);
                    m_OrderLog.LogToMemory(3, string.Format("[{0}]★★★★ \t\torderData.orderData.OutPriceSheetSw == eOnOff.NONE && orderData.mediaCompleteResult = eEndMark.INCONPLETION", orderData.orderData.Order_No_Disp));
                    // Returns before the media table is marked complete and before A006Result is
                    // read.
                    return; //パッケージ書き込みと、プライスシート書き込み完了まで待ち
                }
            }
            //単独パッケージ通過のみの場合（プライスシートなし単独）、こちらの処理へ
            m_OrderLog.LogToMemory(3, "[" + orderData.orderData.Order_No_Disp + "]★★★★ メディア書き込み完了");
            // The event object is cast to EventMessageOrderID. Any other event type raises
            // InvalidCastException here. A006Result is compared with ePackageErrorNG.OK below.
            int A006Result = ((EventMessageOrderID)inEvent).A006Result;
            // The media table is marked complete even though the job failed. The failure shows up
            // only through mediaCompleteResult and the MANAGE result chosen below.
            orderData.mediaTblEndMark = eEndMark.COMPLETION;
            changeState(2,  //分離フェーズ
                             3,  //現在フェーズ
                             eOrderState.MEDIA_COMPLETION,  //分離フェーズ
                             ref orderData);
            orderData.dispData.MEDIA.value = orderData.dispData.MEDIA.maxValue;
            disp_0x0010(orderData, ref screenEvent, true);
            // Set after the refresh. INCONPLETION marks this media outcome as failed for later
            // readers such as event 30E5 and CheckComplete.
            orderData.mediaCompleteResult = eEndMark.INCONPLETION;
            m_OrderLog.LogToMemory(3, string.Format("[{0}]★★★★ \t\torderData.mediaCompleteResult = eEndMark.INCONPLETION", orderData.orderData.Order_No_Disp));
            //単独かつ出力なしの場合
            if ((orderData.orderData.OutPrintSw == eOnOff.OFF) && (orderData.orderData.OutIndexSw == eOnOff.OFF) && (orderData.orderData.OutPriceSheetSw == eOnOff.OFF))
            {

                // In each of the three branches, an A006Result equal to OK gives a SHOP result,
                // and any other value gives MANAGE. Both use the OUT_MEDIA reason.
                if (A006Result == (int)ePackageErrorNG.OK)
                {
                    OrderCompleteMoveResultProc(ref orderData, ref screenEvent,
                             eOpeScreenOrderResultProcessing.SHOP,
                             eOpeScreenOrderResultReason.OUT_MEDIA);
                }
                else
                {
                    OrderCompleteMoveResultProc(ref orderData, ref screenEvent,
                            eOpeScreenOrderResultProcessing.MANAGE,
                            eOpeScreenOrderResultReason.OUT_MEDIA);
                }

            }//単独かつプライスシートだけ印刷の場合
            else if ((orderData.orderData.OutPrintSw == eOnOff.OFF) && (orderData.orderData.OutIndexSw == eOnOff.OFF) && (orderData.orderData.OutPriceSheetSw == eOnOff.ON))
            {
                // Print and index off with the price sheet ON resolves the same way as the branch
                // above.
                if (A006Result == (int)ePackageErrorNG.OK)
                {
                    OrderCompleteMoveResultProc(ref orderData, ref screenEvent,
                             eOpeScreenOrderResultProcessing.SHOP,
                             eOpeScreenOrderResultReason.OUT_MEDIA);
                }
                else
                {
                    OrderCompleteMoveResultProc(ref orderData, ref screenEvent,
                            eOpeScreenOrderResultProcessing.MANAGE,
                            eOpeScreenOrderResultReason.OUT_MEDIA);
                }

            }
            else if (orderData.printTblEndMark == eEndMark.COMPLETION) //プリント[MakeDataOrder]3016受信済みかつメディア[MakeDataOrder]3016受信
            {
                // Reached when print or index output is requested, or when OutPriceSheetSw is
                // neither OFF nor ON. A result is set only once the print table is complete;
                // otherwise the order stays open.
                if (A006Result == (int)ePackageErrorNG.OK)
                {
                    OrderCompleteMoveResultProc(ref orderData, ref screenEvent,
                             eOpeScreenOrderResultProcessing.SHOP,
                             eOpeScreenOrderResultReason.OUT_MEDIA);
                }
                else
                {
                    OrderCompleteMoveResultProc(ref orderData, ref screenEvent,
                            eOpeScreenOrderResultProcessing.MANAGE,
                            eOpeScreenOrderResultReason.OUT_MEDIA);
                }

            }

        }

        /// <summary>
        /// Handles a successful media output job. The handler accepts both the plain SUCCESS
        /// message and SUCCESS1, which is the one stateMEDI_EVENT_30E5 and stateMEDI_EVENT_30E5_2
        /// queue. It may park the order in WAIT_PRICESHEET_MES; otherwise it marks media complete
        /// and hands the decision to CheckComplete.
        /// </summary>
        private void stateMEDIA_EVENT_MEDIA_OUT_MANAGEMENT_END_JOB_SUCCESS(
         EvtMsg messageID, object inEvent,
         ref tOrderData orderData, ref List<object> screenEvent)
        {

            m_OrderLog.LogToMemory(3, string.Format("[{0}]★★★★\tRECV EvtMsg.EVENT_MEDIA_OUT_MANEGEMENT_END_JOB_SUCCESS", orderData.orderData.Order_No_Disp));

            // The channel settings are loaded once here and passed on to CheckComplete at the end.
            PrintCH_Settings CHSettings = new PrintCH_Settings();
            m_ManageOrderData.selectPrintCH_SettingsToStruct(orderData.evtData.Order_ID, ref CHSettings);


            // SUCCESS1 with the channel's price sheet ON leads to the wait decision directly,
            // without looking at PricePrint entries.
            if ((messageID == EvtMsg.EVENT_MEDIA_OUT_MANEGEMENT_END_JOB_SUCCESS1) &&
                ((CHSettings.m_VPricingSheetPrintSetting.Count > 0) && (CHSettings.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw == (uint)eOnOff.ON)))
            {
                Boolean bWaitPriceSheet = false;
                // The order waits when OutPriceSheetSw is NONE, or when it is ON but the price
                // table is not complete. For example, ON with priceTblEndMark INCONPLETION waits,
                // while OFF never waits.
                if (orderData.orderData.OutPriceSheetSw == eOnOff.NONE)
                {
                    bWaitPriceSheet = true;
                }
                else if (orderData.orderData.OutPriceSheetSw == eOnOff.ON && orderData.priceTblEndMark != eEndMark.COMPLETION)
                {
                    bWaitPriceSheet = true;
                }

                if (bWaitPriceSheet)
                {

                    // Unlike the failure handler, COMPLETION is stored here. A later 30E5 event
                    // then queues SUCCESS1 again, and that message comes back through this
                    // handler.
                    orderData.mediaCompleteResult = eEndMark.COMPLETION;
                    changeState(3,  //分離フェーズ
                                 3,  //現在フェーズ
                                 eOrderState.WAIT_PRICESHEET_MES,  //分離フェーズ
                                 ref orderData);
                    m_OrderLog.LogToMemory(3, string.Format("[{0}]★★★★ \t\torderData.orderData.OutPriceSheetSw == eOnOff.NONE && orderData.mediaCompleteResult = eEndMark.COMPLETION", orderData.orderData.Order_No_Disp));
                    return;//パッケージ書き込みとプライスシート印刷開始の完了を待ちに遷移
                }

            }

            // For the plain SUCCESS message, the wait applies only when the PricePrint list has an
            // entry for the event's order ID with a matching print type.
            if ((messageID == EvtMsg.EVENT_MEDIA_OUT_MANEGEMENT_END_JOB_SUCCESS))
            {

                // The event is cast to EventMessageOrderID to read its Order_ID. Any other type
                // throws.
                EventMessageOrderID msg = (EventMessageOrderID)inEvent;
                Boolean isCheck = false;
                if ((CHSettings.m_VPricingSheetPrintSetting.Count > 0) && (CHSettings.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw == (uint)eOnOff.ON))
                {
                    // The loop stops at the first entry whose OrderID matches and whose PrintType
                    // is PLURAL_LABELINDEX, PLURAL_MEDIA or SINGLE_MEDIA. A matching ID with any
                    // other type keeps the search going.
                    for (int ii = 0; ii < orderData.PricePrint.Count; ii++)
                    {
                        if (orderData.PricePrint[ii].OrderID == msg.Order_ID)
                        {
                            if (orderData.PricePrint[ii].PrintType == ePrintType.PLURAL_LABELINDEX) //プリント側でプリント対象にならなかった注文が有る
                            {
                                isCheck = true;
                                m_OrderLog.LogToMemory(3, string.Format("[{0}]★★★★ \t\tisCheck = true,  Order_ID = {1}", orderData.orderData.Order_No_Disp, orderData.evtData.Order_ID));
                                break;
                            }
                            else if (orderData.PricePrint[ii].PrintType == ePrintType.PLURAL_MEDIA) //プリント側でプリント対象にならなかった注文が有る
                            {
                                isCheck = true;
                                m_OrderLog.LogToMemory(3, string.Format("[{0}]★★★★ \t\tisCheck = true,  Order_ID = {1}", orderData.orderData.Order_No_Disp, orderData.evtData.Order_ID));
                                break;
                            }
                            else if (orderData.PricePrint[ii].PrintType == ePrintType.SINGLE_MEDIA) //プリント側でプリント対象にならなかった注文が有る
                            {
                                isCheck = true;
                                m_OrderLog.LogToMemory(3, string.Format("[{0}]★★★★ \t\tisCheck = true,  Order_ID = {1}", orderData.orderData.Order_No_Disp, orderData.evtData.Order_ID));
                                break;
                            }

                        }
                    }
                }
                // Same wait rule as for SUCCESS1. The only difference is that the log line
                // includes the event's order ID.
                if (isCheck) //プライスシート　出力あり
                {
                    Boolean bWaitPriceSheet = false;
                    if (orderData.orderData.OutPriceSheetSw == eOnOff.NONE)
                    {
                        bWaitPriceSheet = true;
                    }
                    else if (orderData.orderData.OutPriceSheetSw == eOnOff.ON && orderData.priceTblEndMark != eEndMark.COMPLETION)
                    {
                        bWaitPriceSheet = true;
                    }

                    if (bWaitPriceSheet)
                    {

                        orderData.mediaCompleteResult = eEndMark.COMPLETION;
                        changeState(3,  //分離フェーズ
                                     3,  //現在フェーズ
                                     eOrderState.WAIT_PRICESHEET_MES,  //分離フェーズ
                                     ref orderData);
                        m_OrderLog.LogToMemory(3, string.Format("[{0}]★★★★ \t\torderData.orderData.OutPriceSheetSw == eOnOff.NONE && orderData.mediaCompleteResult = eEndMark.COMPLETION,  Order_ID = {1}", orderData.orderData.Order_No_Disp, msg.Order_ID));
                        return;//プリント処理とプライスシート印刷開始の完了を待ちに遷移

                    }
                    else
                    {
                        // Logs the switch and mark values when no wait is needed, and then the
                        // code falls through to mark media complete.
                        m_OrderLog.LogToMemory(3, string.Format("[{0}]★★★★ \t\tbWaitPriceSheet = fasle,  OutPriceSheetSw = {1},  priceTblEndMark = {2},  Order_ID = {3}", orderData.orderData.Order_No_Disp, orderData.orderData.OutPriceSheetSw, orderData.priceTblEndMark, msg.Order_ID));
                    }


                }


            }

            // Reached when no wait applies: media is marked complete, the progress bar is filled
            // and the order row is refreshed.
            orderData.mediaTblEndMark = eEndMark.COMPLETION;
            changeState(2,  //分離フェーズ
                             3,  //現在フェーズ
                             eOrderState.MEDIA_COMPLETION,  //分離フェーズ
                             ref orderData);
            orderData.dispData.MEDIA.value = orderData.dispData.MEDIA.maxValue;
            disp_0x0010(orderData, ref screenEvent, true);


            // COMPLETION must be stored before CheckComplete runs, because its device-19 branch
            // compares mediaCompleteResult with INCONPLETION. CheckComplete's return value
            // replaces orderData, so the result fields it sets are kept.
            orderData.mediaCompleteResult = eEndMark.COMPLETION;

            //メディア正常処理より、画面表示する。
            orderData = CheckComplete(orderData, CHSettings, ref screenEvent);
        }

        /// <summary>
        /// Converts the stored media outcome into a queued job message for the same order:
        /// COMPLETION queues SUCCESS1 and INCONPLETION queues FAILURE. Any other value queues
        /// nothing, but the log line is still written.
        /// </summary>
        private void stateMEDI_EVENT_30E5(tOrderData orderData)
        {
            // The value tested here was written earlier by the media handlers in this class.
            if (orderData.mediaCompleteResult == eEndMark.COMPLETION)
            {
                EventMessageOrderID tmpEvtMsg;
                tmpEvtMsg = new EventMessageOrderID();
                tmpEvtMsg.MessageID = EvtMsg.EVENT_MEDIA_OUT_MANEGEMENT_END_JOB_SUCCESS1;
                tmpEvtMsg.Order_ID = orderData.evtData.Order_ID;
                this.m_Queue.EnqueueEvent(tmpEvtMsg);
            }
            else if (orderData.mediaCompleteResult == eEndMark.INCONPLETION)
            {
                EventMessageOrderID tmpEvtMsg;
                tmpEvtMsg = new EventMessageOrderID();
                tmpEvtMsg.MessageID = EvtMsg.EVENT_MEDIA_OUT_MANEGEMENT_END_JOB_FAILURE;
                tmpEvtMsg.Order_ID = orderData.evtData.Order_ID;
                this.m_Queue.EnqueueEvent(tmpEvtMsg);

            }

            // The log line records mediaCompleteResult whichever branch was taken, including when
            // no message was queued.
            m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET][{0}] RECV EvtMsg.EVENT_30E5 mediaCompleteResult == {1}", orderData.dispData.Order_No_Disp, orderData.mediaCompleteResult.ToString()));

        }

        /// <summary>
        /// Queues SUCCESS1 and sets MEDIA_WRITING only for a PLURAL group with print and index
        /// output both OFF, and only when IsAllPass returns false for the order. In every other
        /// case it does nothing.
        /// </summary>
        private void stateMEDI_EVENT_30E5_2(tOrderData orderData)
        {
            //パス時
            if ((orderData.orderData.OutPrintSw == eOnOff.OFF) && (orderData.orderData.OutIndexSw == eOnOff.OFF) && (orderData.dispData.mediaGroup == eOpeScreenOrderMediaGroup.PLURAL) && (!IsAllPass(orderData)))
            {
                EventMessageOrderID tmpEvtMsg;
                tmpEvtMsg = new EventMessageOrderID();
                tmpEvtMsg.MessageID = EvtMsg.EVENT_MEDIA_OUT_MANEGEMENT_END_JOB_SUCCESS1;
                tmpEvtMsg.Order_ID = orderData.evtData.Order_ID;
                this.m_Queue.EnqueueEvent(tmpEvtMsg);

                // The state change follows the enqueue. The queued message is handled later, after
                // this method returns.
                changeState(2,
                              3,
                              eOrderState.MEDIA_WRITING,
                              ref orderData);
            }

        }


        /// <summary>
        /// Decides whether the order can be shown as finished once media is done. For each mix of
        /// print, index and price-sheet switches, media group, label output and print completion
        /// marks, it picks CUSTOMER/NORMAL or MANAGE/OUT_MEDIA and calls
        /// OrderCompleteMoveResultProc. Some combinations match no branch and leave the order open.
        /// Results are written to the parameter and handed back through the return value, which the
        /// caller assigns.
        /// </summary>
        private tOrderData CheckComplete(tOrderData orderData, PrintCH_Settings printCHData, ref List<object> screenEvent)
        {

            // First case: no print and no index output.
            if ((orderData.orderData.OutPrintSw == eOnOff.OFF) && (orderData.orderData.OutIndexSw == eOnOff.OFF))
            {

                // Taken when the price sheet is OFF or NONE, or when the group is PLURAL. Every
                // path inside ends at the return after this block, so the checks further down are
                // not reached for these orders.
                if ((orderData.orderData.OutPriceSheetSw == eOnOff.OFF) ||
                    (orderData.dispData.mediaGroup == eOpeScreenOrderMediaGroup.PLURAL) || (orderData.orderData.OutPriceSheetSw == eOnOff.NONE))//差分プライスシートを考慮
                {
                    // In EZLab mode these orders always get CUSTOMER/NORMAL, with no label or
                    // price-sheet checks.
                    if (RunningMode.IsEZLabMode())
                    {
                        OrderCompleteMoveResultProc(ref orderData, ref screenEvent,
                                   eOpeScreenOrderResultProcessing.CUSTOMER,
                                   eOpeScreenOrderResultReason.NORMAL);
                    }
                    else
                    {

                        Order_Info orderInfo;
                        // Only the first media-out entry's first label is consulted here and
                        // below. selectOrder_InfoToStruct must fill both lists, because both are
                        // indexed at 0 with no Count check.
                        m_ManageOrderData.selectOrder_InfoToStruct(orderData.orderData.Order_ID, out orderInfo);

                        // Label output OFF: whether the order finishes depends on the channel
                        // price-sheet switch together with the order's own switch.
                        if (orderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_FOutLabelSw == (uint)eOnOff.OFF) //ラベルの出力設定がOFF
                        {
                            // Channel price sheet ON: the order finishes if its own price sheet is
                            // OFF, or if it is PLURAL with its price sheet ON. A SINGLE order with
                            // OutPriceSheetSw NONE matches neither and falls through to the
                            // single-route check below.
                            if ((printCHData.m_VPricingSheetPrintSetting.Count > 0) && (printCHData.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw == (uint)eOnOff.ON))//プライスシートの出力設定がONである場合
                            {
                                if (orderData.orderData.OutPriceSheetSw == eOnOff.OFF)//プライスシートの出力設定がOFFである場合
                                {
                                    OrderCompleteMoveResultProc(ref orderData, ref screenEvent,
                                                        eOpeScreenOrderResultProcessing.CUSTOMER,
                                                        eOpeScreenOrderResultReason.NORMAL);
                                    return orderData;
                                }
                                else if ((orderData.dispData.mediaGroup == eOpeScreenOrderMediaGroup.PLURAL) && (orderData.orderData.OutPriceSheetSw == eOnOff.ON))//差分プライスシートを考慮
                                {
                                    OrderCompleteMoveResultProc(ref orderData, ref screenEvent,
                                                        eOpeScreenOrderResultProcessing.CUSTOMER,
                                                        eOpeScreenOrderResultReason.NORMAL);
                                    return orderData;
                                }

                            }
                            else//プライスシートの出力設定がONでない場合
                            {
                                // No ON price-sheet setting on the channel, so nothing is left to
                                // wait for and the order finishes.
                                OrderCompleteMoveResultProc(ref orderData, ref screenEvent,
                                                    eOpeScreenOrderResultProcessing.CUSTOMER,
                                                    eOpeScreenOrderResultReason.NORMAL);
                                return orderData;
                            }

                        }
                        else if (orderData.dispData.mediaGroup == eOpeScreenOrderMediaGroup.PLURAL)  //複数パス注文の場合
                        {

                            // Label output ON in a PLURAL group: an empty settings list or an OFF
                            // switch finishes at once. The Count test guards index 0.
                            if ((printCHData.m_VPricingSheetPrintSetting.Count == 0) || (printCHData.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw == (uint)eOnOff.OFF))
                            {
                                //プライスシートの出力設定がなく、フラグがOFFの場合
                                OrderCompleteMoveResultProc(ref orderData, ref screenEvent,
                                                        eOpeScreenOrderResultProcessing.CUSTOMER,
                                                        eOpeScreenOrderResultReason.NORMAL);
                                return orderData;

                            }
                            else//プライスシート有り
                            {
                                // With price sheets configured, the order finishes when its own
                                // price sheet is OFF, or when it is ON and the print table is
                                // already complete. Otherwise it falls through without a result.
                                if (orderData.orderData.OutPriceSheetSw == eOnOff.OFF)//プライスシート出力なし
                                {
                                    OrderCompleteMoveResultProc(ref orderData, ref screenEvent,
                                                            eOpeScreenOrderResultProcessing.CUSTOMER,
                                                            eOpeScreenOrderResultReason.NORMAL);
                                    return orderData;
                                }
                                else if ((orderData.orderData.OutPriceSheetSw == eOnOff.ON && orderData.printTblEndMark == eEndMark.COMPLETION))//差分プライスシート
                                {
                                    OrderCompleteMoveResultProc(ref orderData, ref screenEvent,
                                                            eOpeScreenOrderResultProcessing.CUSTOMER,
                                                            eOpeScreenOrderResultReason.NORMAL);
                                    return orderData;
                                }

                            }
                        }

                        //プライスシート単独ルートで、パスする
                        if ((orderData.orderData.OutPriceSheetSw == eOnOff.OFF) && (orderData.dispData.mediaGroup == eOpeScreenOrderMediaGroup.SINGLE))//パット通過後に他の処理が走っていないかどうかを確認する
                        {

                            // SINGLE group with the price sheet OFF: a finished print table is
                            // enough. Otherwise a null label/index printer address leads to the
                            // label checks below.
                            if (orderData.printTblEndMark == eEndMark.COMPLETION)
                            {
                                OrderCompleteMoveResultProc(ref orderData, ref screenEvent,
                                                        eOpeScreenOrderResultProcessing.CUSTOMER,
                                                        eOpeScreenOrderResultReason.NORMAL);
                            }
                            else if (orderData.strLabelIndexPrinterIpAdress == null)
                            {
                                // Label output ON: the order finishes when IsAllPass is false, or
                                // when it is all-pass with MediaOutDevice 19 and
                                // mediaCompleteResult INCONPLETION. Any other combination leaves
                                // it open.
                                if (orderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_FOutLabelSw == (uint)eOnOff.ON)
                                {
                                    // This mediaCompleteResult test is reached from the failure
                                    // path, where INCONPLETION is stored. The success handler sets
                                    // COMPLETION before calling, so on that path the device-19
                                    // case never matches.
                                    if (!IsAllPass(orderData))
                                    {
                                        OrderCompleteMoveResultProc(ref orderData, ref screenEvent,
                                                               eOpeScreenOrderResultProcessing.CUSTOMER,
                                                               eOpeScreenOrderResultReason.NORMAL);
                                    }
                                    else if ((orderData.orderData.MediaOutDevice == 19) && (orderData.mediaCompleteResult == eEndMark.INCONPLETION))
                                    {
                                        OrderCompleteMoveResultProc(ref orderData, ref screenEvent,
                                                               eOpeScreenOrderResultProcessing.CUSTOMER,
                                                               eOpeScreenOrderResultReason.NORMAL);
                                    }
                                }
                                else
                                {
                                    OrderCompleteMoveResultProc(ref orderData, ref screenEvent,
                                                           eOpeScreenOrderResultProcessing.CUSTOMER,
                                                           eOpeScreenOrderResultReason.NORMAL);
                                }
                            }
                        }
                    }
                    return orderData;
                }
            }

            // Second case: print and index OFF with the price sheet ON. Because of the early
            // return above, this is reached only for groups other than PLURAL.
            if ((orderData.orderData.OutPrintSw == eOnOff.OFF) && (orderData.orderData.OutIndexSw == eOnOff.OFF) &&
                (orderData.orderData.OutPriceSheetSw == eOnOff.ON))
            {
                if (RunningMode.IsEZLabMode())
                {
                    OrderCompleteMoveResultProc(ref orderData, ref screenEvent,
                               eOpeScreenOrderResultProcessing.CUSTOMER,
                               eOpeScreenOrderResultReason.NORMAL);
                }
                else
                {

                    // Outside EZLab mode nothing happens until the print table is complete.
                    // printCompleteResult then picks CUSTOMER for COMPLETION or MANAGE for
                    // INCONPLETION.
                    if (orderData.printTblEndMark == eEndMark.COMPLETION)
                    {
                        if (orderData.printCompleteResult == eEndMark.COMPLETION)
                        {
                            OrderCompleteMoveResultProc(ref orderData, ref screenEvent,
                                                   eOpeScreenOrderResultProcessing.CUSTOMER,
                                                   eOpeScreenOrderResultReason.NORMAL);
                        }
                        else if (orderData.printCompleteResult == eEndMark.INCONPLETION)
                        {
                            OrderCompleteMoveResultProc(ref orderData, ref screenEvent,
                                                    eOpeScreenOrderResultProcessing.MANAGE,
                                                    eOpeScreenOrderResultReason.OUT_MEDIA);
                        }
                        // Runs after the branch above, so a SINGLE order can get a second
                        // OrderCompleteMoveResultProc call. The resultProcessing set by the last
                        // call is what remains on orderData.
                        if (orderData.dispData.mediaGroup == eOpeScreenOrderMediaGroup.SINGLE)
                        {
                            Order_Info orderInfo;
                            m_ManageOrderData.selectOrder_InfoToStruct(orderData.orderData.Order_ID, out orderInfo);
                            // Label output is read again from the first media-out entry's first
                            // label. Label OFF finishes as CUSTOMER whatever printCompleteResult
                            // is.
                            if (orderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_FOutLabelSw == (uint)eOnOff.OFF)
                            {
                                OrderCompleteMoveResultProc(ref orderData, ref screenEvent,
                                                              eOpeScreenOrderResultProcessing.CUSTOMER,
                                                              eOpeScreenOrderResultReason.NORMAL);
                            }
                            else if (orderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_FOutLabelSw == (uint)eOnOff.ON)
                            {
                                // Label ON finishes only when printCompleteResult, taken as an
                                // int, is nonzero.
                                if ((int)orderData.printCompleteResult != 0)
                                {
                                    OrderCompleteMoveResultProc(ref orderData, ref screenEvent,
                                                                   eOpeScreenOrderResultProcessing.CUSTOMER,
                                                                   eOpeScreenOrderResultReason.NORMAL);
                                }
                            }

                        }
                    }
                }

            }
            else if (orderData.printTblEndMark == eEndMark.COMPLETION)
            {
                // Reached mainly when print or index output is requested. The result waits for the
                // print table, and printCompleteResult then chooses CUSTOMER or MANAGE. Any other
                // printCompleteResult sets nothing.
                if (orderData.printCompleteResult == eEndMark.COMPLETION)
                {
                    OrderCompleteMoveResultProc(ref orderData, ref screenEvent,
                                       eOpeScreenOrderResultProcessing.CUSTOMER,
                                       eOpeScreenOrderResultReason.NORMAL);
                }
                else if (orderData.printCompleteResult == eEndMark.INCONPLETION)
                {
                    OrderCompleteMoveResultProc(ref orderData, ref screenEvent,
                                            eOpeScreenOrderResultProcessing.MANAGE,
                                            eOpeScreenOrderResultReason.OUT_MEDIA);
                }
            }
            // Returns the parameter, including any result fields set through ref in the calls
            // above.
            return orderData;
        }


        /// <summary>
        /// Common ending for a finished order: it stores the result category, emits the result
        /// screen event and then deletes the full-scan image files for the order.
        /// </summary>
        private void OrderCompleteMoveResultProc(ref tOrderData orderData, ref List<object> screenEvent,
            eOpeScreenOrderResultProcessing resultProcessing, eOpeScreenOrderResultReason resultReason)
        {

            // Assigned before disp_0x0012, so the result category is already on orderData when
            // that method receives it by ref.
            orderData.dispData.resultProcessing = resultProcessing;
            disp_0x0012(ref orderData, ref screenEvent, true, resultReason);

            // Runs after the result has been queued for the screen, and only for orders that
            // reached a final result through this method.
            DeleteFullScanImage_4_EditCh(orderData); //フルスキャンファイル削除

        }
    }

}//namespace
