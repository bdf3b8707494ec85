/*
 * Handles the media-output events of the whole-order state machine: the timeout sub-steps, a copy
 * result, a stop request and an end-of-output notice. Every handler works on the shared
 * tWholeData. Its mediaOut holds groups of orders, each with Order_IDs and a parallel
 * Order_No_Disps list. It also keeps listLabelIndexItem, the pending FrameSortXmlPath and three
 * counters. procEVENT_3B3B stores the frame sort path and adds to the XML counts. procEVENT_3B31
 * later compares those counts with the group size to decide whether output is finished.
 * procEVENT_39FC and the failure branch of procEVENT_3B31 remove list entries. Most paths end by
 * calling changeStateW, enqueuing events on m_Queue, or re-arming Timer_TIMEOUT_MEDIA_MANAGE, so
 * the timeout handler keeps being driven.
 */
using System;
using System.Collections.Generic;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.OperationScreen;
using ZENROTIX.Controller.Common;
using System.Windows.Forms;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.DB.manageOrder;
using ZENROTIX.COMMON.LOG;

namespace ZENROTIX.Controller.ManageOrder
{
    /// <summary>
    /// 注文全体の状態を管理するクラスです。
    /// </summary>
    public partial class WholeStateMachine
    {
        /// <summary>
        /// 25B2_TIMEOUT_MEDIA_MANAGE
        /// </summary>
        /// <param name="wholeData"></param>
        /// <param name="Order_ID"></param>
        /// <returns></returns>
        private bool procTIMEOUT_MEDIA_MANAGE_Sub2(ref tWholeData wholeData, string Order_ID)
        {
            // If IsMediaOutOrder passes, the machine moves to the writing state and the method
            // returns false without arming the timer. Every other case builds label entries,
            // re-arms the timer and returns true.
            if (IsMediaOutOrder(ref wholeData, Order_ID))
            {
                m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT]IsMediaOutOrder() passed.");
                // The receive count is zeroed before the state change, so counting in the writing
                // stage starts from nothing.
                wholeData.mediaOutRecieveCount = 0;

                changeStateW(4, 13, eWholeState.MEDIA_OUT_MANAGEMENT_PROCESSING_WRITING);
            }
            else
            {
                // The result is used directly as an index into mediaOut, so Order_ID must resolve
                // to an existing group.
                int iOrderIDNum = GetOrderIDNum(wholeData, Order_ID);

                // Only the output type of this order's group is tested. When it is PLURAL_ORDERs,
                // though, the loops below walk every group and every order in it, not just this
                // group.
                if (wholeData.mediaOut[iOrderIDNum].outputType == eMEDIA_OUT_ITEM_OUTPUT_TYPE.PLURAL_ORDERs)
                {
                    for (int mediaOut_index = 0; mediaOut_index < wholeData.mediaOut.Count; mediaOut_index++)
                    {
                        // Order_No_Disps is read at the same index as Order_IDs, so the two lists
                        // must stay the same length and in the same order.
                        for (int index = 0; index < wholeData.mediaOut[mediaOut_index].Order_IDs.Count; index++)
                        {
                            // ラべ一覧データ作成
                            bool flag = false;
                            // A linear search by order ID keeps an order from being listed twice,
                            // even when it appears in more than one group or this handler runs
                            // again.
                            for (int index4 = 0; index4 < wholeData.listLabelIndexItem.Count; index4++)
                            {
                                if (wholeData.listLabelIndexItem[index4].strOrderID == wholeData.mediaOut[mediaOut_index].Order_IDs[index])
                                {
                                    flag = true;
                                    break;
                                }
                            }
                            if (flag == false)
                            {
                                // A new label item starts at STAGE_NONE with all counters zero and
                                // not aborted. Its stage only advances if a frame sort XML path is
                                // waiting.
                                tWholeData_LABELINDEX_ITEM item = new tWholeData_LABELINDEX_ITEM();
                                item.strOrderID = wholeData.mediaOut[mediaOut_index].Order_IDs[index];
                                item.Order_No_Disp = wholeData.mediaOut[mediaOut_index].Order_No_Disps[index];
                                item.eStage = e_STAGE.STAGE_NONE;
                                item.iReadyToResult = 0;
                                // The pending path goes only to the first new item, because it is
                                // cleared below. Example: orders A and B are unlisted and path p
                                // is pending. A gets p and STAGE_FRAME_SORT_XML_RECEIVED; B gets
                                // an empty path and STAGE_NONE.
                                if (wholeData.FrameSortXmlPath != String.Empty)
                                {
                                    item.strMediaOutXmlFilePath = wholeData.FrameSortXmlPath;
                                    item.eStage = e_STAGE.STAGE_FRAME_SORT_XML_RECEIVED;
                                }
                                else
                                {
                                    item.strMediaOutXmlFilePath = String.Empty;
                                }
                                item.iLabelIndexCountByOrder = 0;
                                item.iLabelIndexCount = 0;
                                item.iLabelIndexRecvCount = 0;
                                item.bIsAborted = false;
                                wholeData.listLabelIndexItem.Add(item);
                                m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT] PLURAL_ORDERs wholeData.listLabelIndexItem.Add() passed.");
                                wholeData.FrameSortXmlPath = String.Empty;
                                m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT] PLURAL_ORDERs wholeData.FrameSortXmlPath==[" + wholeData.FrameSortXmlPath + "].");
                                // The label count and both XML and done-complete counters are
                                // reset each time an item is added. Counting for the next output
                                // then starts from zero.
                                wholeData.labelIndexCount = 0;
                                wholeData.iMediaOutXmlRecieveCount = 0;
                                wholeData.iMediaOutDoneCompleteRecieveCount = 0;
                            }
                        }
                    }
                }
                
                // The timer is re-armed, so EVENT_TIMEOUT_MEDIA_MANAGE comes back and the
                // media-manage timeout keeps polling.
                EventMessage timer = new EventMessage();
                timer.MessageID = (EvtMsg)EvtMsg.EVENT_TIMEOUT_MEDIA_MANAGE;
                m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_MEDIA_MANAGE, 1000, timer);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 25B2_TIMEOUT_MEDIA_MANAGE
        /// </summary>
        /// <param name="wholeData"></param>
        /// <param name="Order_ID"></param>
        /// <returns></returns>
        private bool procTIMEOUT_MEDIA_MANAGE_Sub1(ref tWholeData wholeData, string Order_ID, string Order_No_Disp)
        {
            // Print settings and order data are loaded for the handler's order. The order's
            // OutPrintSw and OutIndexSw decide below whether END_JOB_SUCCESS events are sent.
            PrintCH_Settings printSetting = new PrintCH_Settings();

            m_manageOrderData.selectPrintCH_SettingsToStruct(Order_ID, ref printSetting);
            tOrderData orderData;
            OrderDataAcc.LoadOrderData(Order_ID, out orderData);
		 // If the first pricing-sheet setting has its switch ON, OutPriceSheetSw gets the raw
		 // value 2 cast to eOnOff. If the switch is off, or there is no setting, it gets OFF.
		 if(printSetting.m_VPricingSheetPrintSetting.Count > 0) {
               if(printSetting.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw == ((uint)eOnOff.ON)){
                 orderData.orderData.OutPriceSheetSw = (eOnOff)2;
               }else{
                 orderData.orderData.OutPriceSheetSw = eOnOff.OFF;
              }
           } else {
               orderData.orderData.OutPriceSheetSw = eOnOff.OFF;
           }
            // Order_ID is passed by ref, so the value used below for the label switch check and
            // the ENDMEDIA event is whatever this call leaves in it.
            if (IsMediaOutDoneOrder(ref wholeData, ref Order_ID))
            {
                m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT]IsMediaOutDoneOrder() passed.");


                if (wholeData.mediaOut.Count > 0)
                {
                    bool bDeleteFinished = true;
                    int deleteIndex = 0;
                    // Each pass scans all groups. For every group in LOOP_PROCESSING it enqueues
                    // WRITING_DONE for each of its orders, then removes one such group and scans
                    // again. The loop ends on a pass that finds none.
                    while (true)
                    {
                        bDeleteFinished = true;
                        deleteIndex = 0;
                        for (int write_index = 0; write_index < wholeData.mediaOut.Count; write_index++)
                        {
                            // Example: G0 and G1 are both processing, with one order each. Pass
                            // one enqueues for G0 and G1 and removes G1. Pass two enqueues for G0
                            // again and removes G0. Pass three finds nothing and breaks.
                            if (wholeData.mediaOut[write_index].state == eWholeDataState.MEDIA_OUT_MANAGEMENT_LOOP_PROCESSING)
                            {
                                for (int orderid_index = 0; orderid_index < wholeData.mediaOut[write_index].Order_IDs.Count; orderid_index++)
                                {
                                    EventMessageOrderID msgWriteDone = new EventMessageOrderID();
                                    msgWriteDone.MessageID = (EvtMsg)EvtMsg.EVENT_MEDIA_OUT_WRITING_DONE;
                                    msgWriteDone.Order_ID = wholeData.mediaOut[write_index].Order_IDs[orderid_index];
                                    m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT]CTメディア出力済み通知(0x30B0)送信");
                                    m_Queue.EnqueueEvent(msgWriteDone);

                                    // deleteIndex ends as the last processing group that has at
                                    // least one order. A processing group with no Order_IDs never
                                    // clears bDeleteFinished, so it is not removed.
                                    bDeleteFinished = false;
                                    deleteIndex = write_index;

                                    // The label switch is checked with the handler's Order_ID, and
                                    // the print and index switches come from orderData loaded for
                                    // that order. The END_JOB_SUCCESS event, however, is addressed
                                    // to each order in the group.
                                    if (bCheckLabelindexSwInMediaOut(Order_ID, wholeData) == true)
                                    {
                                        if (orderData.orderData.OutPrintSw == eOnOff.ON || orderData.orderData.OutIndexSw == eOnOff.ON)  // 印画紙ラベルが出力される場合メディア回収ラベル出力
                                        {
                                            EventMessageOrderID msgEnd = new EventMessageOrderID();
                                            msgEnd.MessageID = EvtMsg.EVENT_MEDIA_OUT_MANEGEMENT_END_JOB_SUCCESS;
                                            msgEnd.Order_ID = wholeData.mediaOut[write_index].Order_IDs[orderid_index];
                                            m_Queue.EnqueueEvent(msgEnd);
                                            m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT][" + wholeData.mediaOut[write_index].Order_No_Disps[orderid_index] + "]" + "m_Queue.EnqueueEvent(endJob) passed, endJob.MessageID==[EvtMsg.EVENT_MEDIA_OUT_MANEGEMENT_END_JOB_SUCCESS].");
                                        }

                                    }
                                }
                            }
                        }
                        if (bDeleteFinished)
                        {
                            break;
                        }
                        else
                        {
                            wholeData.mediaOut.RemoveAt(deleteIndex);
                        }
                    }
                }
                // After the processing groups are gone, the receive count is reset and the state
                // returns to writing. Then the media-output-complete event is sent for the
                // handler's order.
                wholeData.mediaOutRecieveCount = 0;

                changeStateW(4, 13, eWholeState.MEDIA_OUT_MANAGEMENT_PROCESSING_WRITING);

                #region 基本指針_845　no.43

                EventMessageOrderID msgendmedia = new EventMessageOrderID();
                msgendmedia.MessageID = (EvtMsg)EvtMsg.EVENT_MEDIA_OUT_ENDMEDIA;
                msgendmedia.Order_ID = Order_ID;
                msgendmedia.Order_No_Disp = Order_No_Disp;
                m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT][" + Order_No_Disp + "]メディア出力完了通知送信");
                m_Queue.EnqueueEvent(msgendmedia);

                #endregion

                // Both paths re-arm the same timer and return true, so this method never returns
                // false.
                EventMessage msgEEE = new EventMessage();
                msgEEE.MessageID = EvtMsg.EVENT_TIMEOUT_MEDIA_MANAGE;
                m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_MEDIA_MANAGE, 1000, msgEEE);
                return true;

            }
            EventMessage msgFFF = new EventMessage();
            msgFFF.MessageID = EvtMsg.EVENT_TIMEOUT_MEDIA_MANAGE;
            m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_MEDIA_MANAGE, 1000, msgFFF);
            return true;
        }

        /// <summary>
        /// 3B3B CD１データ出力完了
        /// </summary>
        /// <param name="inEvent"></param>
        /// <param name="wholeData"></param>
        private void procEVENT_3B3B(object inEvent, ref tWholeData wholeData)
        {
            // The event must be a copy-result message; a cast to any other type throws.
            OutDeviceIf.OutDeviceRenveRex.EventMessageCopyResult mes =
                (OutDeviceIf.OutDeviceRenveRex.EventMessageCopyResult)inEvent;

            m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT][" + mes.Order_No_Disp + "]EvtMsg.EVENT_3B3B received");

            bool bisSingleLabel = false;

            int iMOInsideIdx;
            iFindMediaOutInsideIndex(mes.OrderID, ref wholeData, out iMOInsideIdx);
            // An order that is in no media-out group is ignored entirely.
            if (iMOInsideIdx == -1)
            {
                return;
            }
            // 回収表リストの最後のオーダー
            String strLastOrderID = wholeData.mediaOut[iMOInsideIdx].Order_IDs[wholeData.mediaOut[iMOInsideIdx].Order_IDs.Count - 1];

            // Only a new, non-empty frame sort path is processed. A repeat of the stored path, or
            // an empty one, skips list building, counting and label printing.
            if (mes.pCopyResult.szFrameSortXmlPath != wholeData.FrameSortXmlPath &&
                mes.pCopyResult.szFrameSortXmlPath.Length > 0)
            {
                //ラベル一覧作成
                m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT][" + mes.Order_No_Disp + "]FrameSortXmlPath = " + mes.pCopyResult.szFrameSortXmlPath);

                // Label entries are built from the XML, and its file count is added to the running
                // receive count. Example: a receive count of 2 plus 3 new files gives 5, which
                // procEVENT_3B31 compares with the group size.
                iMakeListMediaOutXml(mes.pCopyResult.szFrameSortXmlPath, ref wholeData.listLabelIndexItem, out wholeData.iMediaOutXmlFilesCount);
                
                wholeData.iMediaOutXmlRecieveCount = wholeData.iMediaOutXmlRecieveCount + wholeData.iMediaOutXmlFilesCount;

                int iPrcssngOrdrIdIndx;
                // The order's label item, if found, is marked as having received its frame sort
                // XML.
                iFindProcessingOrderIdIndex(mes.OrderID, ref wholeData, out iPrcssngOrdrIdIndx);
                if (iPrcssngOrdrIdIndx >= 0)
                {
                    wholeData.listLabelIndexItem[iPrcssngOrdrIdIndx].eStage = e_STAGE.STAGE_FRAME_SORT_XML_RECEIVED;
                }
                // Storing the path makes a later copy result with the same path a no-op. It also
                // lets procTIMEOUT_MEDIA_MANAGE_Sub2 attach the path to newly added label items.
                wholeData.FrameSortXmlPath = mes.pCopyResult.szFrameSortXmlPath;

                if (bCheckLabelindexSwInMediaOut(mes.OrderID, wholeData) == true)
                {
                    bisSingleLabel = true;
                }

                tOrderData orderData_local;
                String mediaOutXmlOID = strLastOrderID;
                // SleepPrintSwitch stays true when the pricing sheet goes through the confirmation
                // display. It becomes false when the switch is off or missing, and then the
                // fallback below records price settings instead.
                bool SleepPrintSwitch = true;

                bool sel = OrderDataAcc.LoadOrderData(mediaOutXmlOID, out orderData_local);

                #region   価格シート印刷
                PrintCH_Settings printSetting = new PrintCH_Settings();
                m_manageOrderData.selectPrintCH_SettingsToStruct(mediaOutXmlOID, ref printSetting);
                // If the order data cannot be loaded, all pricing-sheet handling is skipped.
                if (sel)
                {
                    if (printSetting.m_VPricingSheetPrintSetting.Count > 0)
                    {
                        if (printSetting.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw == ((uint)eOnOff.ON))
                        {
                            // The confirmation display is only requested while donePsDisp4MOut is
                            // false, and the flag is set after the request is enqueued.
                            if (!orderData_local.donePsDisp4MOut)
                            {
                                String order_medcopy = String.Empty;

                                if (wholeData.mediaOut.Count > 0)
                                {
                                    int mOutIdx, ordrIdx, outCopyIdx;
                                    outCopyIdx = 0;
                                    // The break leaves only the inner loop, so outCopyIdx ends as
                                    // the last group containing this order. If no group contains
                                    // it, outCopyIdx stays 0.
                                    for (mOutIdx = 0; mOutIdx < wholeData.mediaOut.Count; mOutIdx++)
                                    {
                                        for (ordrIdx = 0; ordrIdx < wholeData.mediaOut[mOutIdx].Order_IDs.Count; ordrIdx++)
                                        {
                                            if (wholeData.mediaOut[mOutIdx].Order_IDs[ordrIdx] == mes.OrderID)
                                            {
                                                outCopyIdx = mOutIdx;
                                                break;
                                            }
                                        }
                                    }
                                    //価格シート発行も伝票番号管理は最後に印刷されたオーダに行っているのでそれと同じメディア回収表データを使う
                                    order_medcopy = wholeData.mediaOut[outCopyIdx].Order_IDs[wholeData.mediaOut[outCopyIdx].Order_IDs.Count - 1];

                                }
                                #region 価格シート送信
                                // The confirmation request targets the last order of that group.
                                // It is flagged as media output that is not a media copy and
                                // carries the new frame sort path.
                                EventMessageConfirmationDisp message = new EventMessageConfirmationDisp();
                                message.Order_ID = order_medcopy;
                                message.MessageID = (EvtMsg)EvtMsg.CALL_OPEIII_CONFIRMATION_DISPLAY;
                                message.IsMedia = true;
                                message.IsMediaCopy = false;
                                message.SortXmlPath = mes.pCopyResult.szFrameSortXmlPath;
                                message.IsSingleLabel = false;
                                // A duplex setting of Single sets BothOrderIDDelete.
                                if (printSetting.m_VOption_Setting.Count > 0 && printSetting.m_VOption_Setting[0].m_FDuplex_Printing == ((int)eDuplex.Single))
                                {
                                    message.BothOrderIDDelete = true;
                                }
                                // EXPRESS orders only take the single-label flag. Other media
                                // groups instead get orderIDs set to the order list of the group
                                // holding the last order, and a later matching group overwrites an
                                // earlier one.
                                if (orderData_local.dispData.mediaGroup == eOpeScreenOrderMediaGroup.EXPRESS)
                                {
                                    if (bisSingleLabel == true)
                                    {
                                        message.IsSingleLabel = true;
                                    }
                                }
                                else
                                {
                                    for (int i = 0; i < wholeData.mediaOut.Count; i++)
                                    {
                                        for (int j = 0; j < wholeData.mediaOut[i].Order_IDs.Count; j++)
                                        {
                                            if (wholeData.mediaOut[i].Order_IDs[j] == mediaOutXmlOID)
                                            {
                                                message.orderIDs = wholeData.mediaOut[i].Order_IDs;
                                                m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT]" + "  GetOrderIDs" + "  orderID : " + mediaOutXmlOID + "  IsLabelIndex == " + message.IsSingleLabel);
                                                break;
                                            }
                                        }
                                    }
                                }
                                m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT][" + mes.Order_No_Disp + "]Send EvtMsg.EVENT_38E5" + "  orderID : " + mediaOutXmlOID + "  IsLabelIndex == " + message.IsSingleLabel);

                                m_Queue.EnqueueEvent((object)message);
                                orderData_local.donePsDisp4MOut = true;
                                #endregion
                            }
                        }
                        else
                        {
                            // With the pricing-sheet switch off, no confirmation is sent and the
                            // fallback runs.
                            SleepPrintSwitch = false;
                        }
                    }
                    else
                    {
                        //価格シート印刷スイッチがONでないので、指定より印刷されているはず
                        SleepPrintSwitch = false;
                    }
                    // If the switch is ON but donePsDisp4MOut is already set, SleepPrintSwitch
                    // stays true and nothing more is done for pricing.
                    if (SleepPrintSwitch == false)
                    {
                        // The fallback makes sure PricePrint has a first entry keyed by the last
                        // order. It copies the price system into that entry and turns the price
                        // sheet switch off.
                        if (orderData_local.PricePrint == null)
                        {
                            orderData_local.PricePrint = new List<tOrderDataPricePrint>();
                        }
                        if (orderData_local.PricePrint.Count == 0)
                        {
                            orderData_local.PricePrint.Add(new tOrderDataPricePrint());
                            //伝票番号を指定します
                            orderData_local.PricePrint[0].OrderID = mediaOutXmlOID;
                        }
                        if (printSetting.m_VPricingSheetPrintSetting.Count > 0)
                        {
                            orderData_local.PricePrint[0].PriceSetting = (ePriceSetting)printSetting.m_VPricingSheetPrintSetting[0].m_FPriceSystem;
                        }
                        orderData_local.orderData.OutPriceSheetSw = eOnOff.OFF;
                        //価格シート発行していない場合、返却伝票一覧をクリアする DownloadOrderメッセージを送信する
                        if (printSetting.m_VPricingSheetPrintSetting.Count > 0)
                        {
                            // The receipt-result notice is only sent when a pricing setting
                            // exists, using its price system and false.
                            CallNoticeReceiptResult(mediaOutXmlOID, (ePriceSetting)printSetting.m_VPricingSheetPrintSetting[0].m_FPriceSystem, false, orderData_local.orderData.Order_No_Disp);
                        }

                    }
                }

                #endregion

                // The label printer runs only when media output is ON and OutMediaLaunch equals 1.
                // It uses the order data loaded above and this copy result.
                if ((eOnOff.ON == orderData_local.orderData.OutMediaSw) &&
                    (1 == orderData_local.orderData.OutMediaLaunch))
                {
                    CLabelPrinterOutput labelPrinterOutput = new CLabelPrinterOutput(m_manageOrderData, m_OrderLog, mes.pCopyResult);
                    labelPrinterOutput.ExecuteLabelPrint(ref orderData_local);
                }

            }
        }

        /// <summary>
        /// 39FC
        /// 一連の処理が終わるまで大本のオーダーを止める必要がある場合等に使用しています
        /// </summary>
        /// <param name="inEvent"></param>
        /// <param name="wholeData"></param>
        private void procEVENT_39FC(object inEvent, ref tWholeData wholeData)
        {
            // The event must carry an order ID; a cast to any other type throws.
            EventMessageOrderID mes = (EventMessageOrderID)inEvent;

           // 乾板直接出力対応
        m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT][" + mes.Order_No_Disp + "]EvtMsg.EVENT_39FC received");
        // This line is logged every time, whatever the label switch actually is.
        m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT]bCheckLabelindexSwInMediaOut(mes.Order_ID, wholeData)==false.");

            // The state moves to LOOP_STOP and the timer is re-armed before any list cleanup, so
            // the next timeout sees the cleaned lists.
            changeStateW(3, 13, eWholeState.MEDIA_OUT_MANAGEMENT_LOOP_STOP);

            EventMessage timerMessage = new EventMessage();
            timerMessage.MessageID = (EvtMsg)EvtMsg.EVENT_TIMEOUT_MEDIA_MANAGE;
            m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_MEDIA_MANAGE, 1000, timerMessage);
            // A single order has its label entries and group entries removed directly. Multiple
            // orders go through the selective label removal below.
            if (bIsSingleOrder(mes.Order_ID, ref wholeData) == true)
            {
                int iPrcssngOrdrIdIndx;

                //中断していないか確認
                iFindProcessingOrderIdIndex(mes.Order_ID, ref wholeData, out iPrcssngOrdrIdIndx);


                // The processing index is looked up here only to log its stage.
                if (iPrcssngOrdrIdIndx >= 0)
                {
                    m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT]" + "eStage==[" + wholeData.listLabelIndexItem[iPrcssngOrdrIdIndx].eStage + "]");
                }

                //不要ラベルの削除
                vRemoveListLabelIndexItem(mes.Order_ID, ref wholeData);
                m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT]vRemoveListLabelIndexItem() passed.");

                //回収表からOrderID_IN(abcde)を抜き取っておく。
                vRemoveListMediaOut(mes.Order_ID, ref wholeData);

                m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT]vRemoveListMediaOut() passed.");

                // Clearing the stored path lets the next copy result with any non-empty path be
                // processed again.
                wholeData.FrameSortXmlPath = String.Empty;
                m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT]" + "wholeData.FrameSortXmlPath==[" + wholeData.FrameSortXmlPath + "].");
            }
            else
            {
                int iMOInsideIdx;
                iFindMediaOutInsideIndex(mes.Order_ID, ref wholeData, out iMOInsideIdx);
                if (iMOInsideIdx >= 0)
                {
                    m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT]" + "procEVENT_39FC" + 
                        " wholeData.listLabelIndexItem.Count=" + wholeData.listLabelIndexItem.Count +
                        " : wholeData.mediaOut[iMOInsideIdx].Order_IDs.Count=" + wholeData.mediaOut[iMOInsideIdx].Order_IDs.Count);
                    // Each order in this group is checked against the label list, which is walked
                    // from the end so RemoveAt does not shift entries not yet visited.
                    for (int i = 0; i < wholeData.mediaOut[iMOInsideIdx].Order_IDs.Count; i++)
                    {
                        if (wholeData.listLabelIndexItem.Count > 0)
                        {
                            // The bound j > 0-1 is the same as j >= 0, so index 0 is included.
                            for (int j = wholeData.listLabelIndexItem.Count-1; j > 0-1; j--)
                            {
                                if (wholeData.listLabelIndexItem[j].strOrderID ==
                                    wholeData.mediaOut[iMOInsideIdx].Order_IDs[i])
                                {
                                    // ラベルはリストの終端ではなくオーダの終端で初期化する。
                                    if ((wholeData.listLabelIndexItem[j].strMediaOutXmlFilePath != String.Empty && wholeData.listLabelIndexItem[j].iReadyToResult == 0) || wholeData.listLabelIndexItem[j].eStage > 0)
                                    {
                                        // 次の回収表書き込みのために初期化する
                                        m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT]"+
                                            " : index="+j+ 
                                            " : eStage=="+wholeData.listLabelIndexItem[j].eStage+
                                            " : FrameSortXmlPath="+ wholeData.FrameSortXmlPath);
                                        wholeData.listLabelIndexItem.RemoveAt(j);
                                        wholeData.FrameSortXmlPath = String.Empty;
                                    }
                                }
                            }
                        }
                    }
                }

                //回収表からOrderID_IN(abcde)を抜き取っておく。
                vRemoveListMediaOut(mes.Order_ID, ref wholeData);

                m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT]vRemoveListMediaOut() passed.");

                wholeData.FrameSortXmlPath = String.Empty;
                m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT]" + "wholeData.FrameSortXmlPath==[" + wholeData.FrameSortXmlPath + "].");
            }
        }

        /// <summary>
        /// 3B31 メディア出力終了通知
        /// </summary>
        /// <param name="inEvent"></param>
        /// <param name="wholeData"></param>
        private void procEVENT_3B31(object inEvent, ref tWholeData wholeData, ref List<object> screenEvent)
        {
            // The done-complete counter is increased before any check, so every end notice counts,
            // including failures and orders in no group.
            wholeData.iMediaOutDoneCompleteRecieveCount++;

            OutDeviceIf.OutDeviceRenveRex.EventMessageEndOutJob mes =
                (OutDeviceIf.OutDeviceRenveRex.EventMessageEndOutJob)inEvent;
            m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT][" + mes.Order_No_Disp + "]" + "EvtMsg.EVENT_3B31 received, mes.Order_ID==[" + mes.Order_ID + "]");

            tOrderData orderData_local;
            // bIsMediaComplete is set on the loaded data even when loading fails. sel only guards
            // the pricing work in the failure branch.
            bool sel = OrderDataAcc.LoadOrderData(mes.Order_ID, out orderData_local);

            orderData_local.orderData.DispenserInfo.bIsMediaComplete = true;
            // When the order is in no media-out group, finished orders are checked through
            // CheckMediaFinishedOrders instead.
            if (!SearchMediaOutList(mes.Order_ID, ref wholeData))
            {
                CheckMediaFinishedOrders(mes.Order_ID, ref screenEvent);
            }

            bool bNeedBreak = false;
            // Only the first group containing this order is handled, and bNeedBreak stops both
            // loops after it. Every order in that group then gets the 0x0040 display event.
            for (int i = 0; i < wholeData.mediaOut.Count; i++)
            {
                for (int index = 0; index < wholeData.mediaOut[i].Order_IDs.Count; index++)
                {
                    if (wholeData.mediaOut[i].Order_IDs[index] == mes.Order_ID)
                    {
                        //マルチトレイ対応　↑のOrderIDではなく出力しているOrder_IDSに対して行う
                        for (int kk = 0; kk < wholeData.mediaOut[i].Order_IDs.Count; kk++)
                        {
                            tOrderData orderData;
                            if (OrderDataAcc.LoadOrderData(wholeData.mediaOut[i].Order_IDs[kk],
                                                     out orderData))
                            {
                                Send0x0040(orderData, ref screenEvent);
                                // The media value is set to its maximum before the 0x0010 display
                                // is built. OutputMediaNum is set after that call.
                                orderData.dispData.MEDIA.value = orderData.dispData.MEDIA.maxValue;		//プリント終了時のディスプレイ表示値
                                disp_0x0010_WholeStateMachine(orderData, ref screenEvent, true);
                                orderData.dispData.OutputMediaNum = mes.OutMediaNum;
                            }
                        }
                        bNeedBreak = true;
                        break;
                    }
                }
                if (bNeedBreak == true)
                {
                    break;
                }
            }

            // On success, output is finished once either XML count reaches the group size. With
            // the label switch off and no XML received, the done count must instead reach the
            // group size or be zero.
            if (mes.result)
            {
                int iMOInsideIdx;
                iFindMediaOutInsideIndex(mes.Order_ID, ref wholeData, out iMOInsideIdx);

                // Example: a group of 2 with the label switch off and no XML. The first notice
                // leaves the done count at 1, so nothing happens. The second brings it to 2, and
                // mediaOutEndProc runs.
                if(iMOInsideIdx >= 0 &&
                    ( !mes.result ||
                      wholeData.iMediaOutXmlRecieveCount>= wholeData.mediaOut[iMOInsideIdx].Order_IDs.Count ||
                      wholeData.iMediaOutXmlFilesCount>= wholeData.mediaOut[iMOInsideIdx].Order_IDs.Count ||
                      (!bCheckLabelindexSwInMediaOut(mes.Order_ID, wholeData) && 
                       wholeData.iMediaOutXmlRecieveCount==0 &&
                       wholeData.iMediaOutXmlFilesCount==0 &&
                       (wholeData.iMediaOutDoneCompleteRecieveCount >= wholeData.mediaOut[iMOInsideIdx].Order_IDs.Count ||
                        wholeData.iMediaOutDoneCompleteRecieveCount==0 )
                      )
                    )
                  )
                {
                    mediaOutEndProc(ref wholeData, mes.Order_ID, mes.result);

                    m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT]mediaOutEndProc() passed.");
                }
            }
            else
            {
                int iPrcssngOrdrIdIndx;

                // The processing index is found before the abort and delete calls change the
                // lists. It is used only for logging.
                iFindProcessingOrderIdIndex(mes.Order_ID, ref wholeData, out iPrcssngOrdrIdIndx);

                vAbortAllOrderByMediaOut(mes.Order_ID, ref wholeData);

                m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT]vAbortAllOrderByMediaOut() passed.");

                if (iPrcssngOrdrIdIndx >= 0)
                {
                    m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT]" + "wholeData.listLabelIndexItem[iPrcssngOrdrIdIndx].eStage==[" + wholeData.listLabelIndexItem[iPrcssngOrdrIdIndx].eStage + "]");
                }

                // The entries are deleted before the pricing check below. That check therefore
                // finds this order only if it is still in some group afterwards.
                mediaOutEndProcDelete(ref wholeData, mes.Order_ID, mes.result);

                m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT]mediaOutEndProcDelete() passed.");

                PrintCH_Settings printSetting = new PrintCH_Settings();
                m_manageOrderData.selectPrintCH_SettingsToStruct(mes.Order_ID, ref printSetting);

                if (sel)
                {
                    m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT]" + "orderData.PricePrint.Count==[" + (orderData_local.PricePrint != null ? orderData_local.PricePrint.Count : 0) + "].");

                    if(orderData_local.PricePrint != null &&
                       orderData_local.PricePrint.Count>0)
                    {
                        // The first price print entry, if any, is marked as aborted by media
                        // output.
                        orderData_local.PricePrint[0].IsMOutAbort = true;
                    }

                    // HighSpeed orders skip all pricing-sheet handling on failure.
                    if (orderData_local.dispData.mediaGroup != eOpeScreenOrderMediaGroup.HighSpeed)
                    {
                        if (printSetting.m_VPricingSheetPrintSetting.Count > 0)
                        {
                            bool bwriteCheckLabel = false;
                            if (printSetting.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw == (uint)eOnOff.ON)
                            {
                                // bwriteCheckLabel is true only when the order still appears in
                                // some media-out group.
                                if(wholeData.mediaOut.Count > 0)
                                {
                                    for (int i = 0; i < wholeData.mediaOut.Count; i++)
                                    {
                                        for (int index = 0; index < wholeData.mediaOut[i].Order_IDs.Count; index++)
                                        {
                                            if (wholeData.mediaOut[i].Order_IDs[index] == mes.Order_ID)
                                            {
                                                bwriteCheckLabel = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                                // In system check mode, a modal error box is shown and blocks this
                                // thread until it is closed. This happens when the switch is ON
                                // but the order is in no group.
                                if (CRegAcc.GetSystemCheckMode == true && bwriteCheckLabel == false )
                                {
                                    // 単数枚の場合の警告追加 for SystemCheckMode
                                    MessageBox.Show("メディア出力終了での価格シート発行できません",
                                                    "システムチェックモード[メインC-004]",
                                                    MessageBoxButtons.OK,
                                                    MessageBoxIcon.Error
                                                    );
                                }
                            }

                            if (bwriteCheckLabel)
                            {
                                // As in procEVENT_3B3B, the confirmation goes to the last order of
                                // the last group holding this order. It always sets IsSingleLabel
                                // true and carries no frame sort path.
                                if (!orderData_local.donePsDisp4MOut)
                                {
                                    String order_medcopy = String.Empty;
                                    if (wholeData.mediaOut.Count > 0)
                                    {
                                        int mOutIdx, ordrIdx, outCopyIdx;
                                        outCopyIdx = 0;
                                        for (mOutIdx = 0; mOutIdx < wholeData.mediaOut.Count; mOutIdx++)
                                        {
                                            for (ordrIdx = 0; ordrIdx < wholeData.mediaOut[mOutIdx].Order_IDs.Count; ordrIdx++)
                                            {
                                                if (wholeData.mediaOut[mOutIdx].Order_IDs[ordrIdx] == mes.Order_ID)
                                                {
                                                    outCopyIdx = mOutIdx;
                                                    break;
                                                }
                                            }
                                        }
                                        //価格シート発行も伝票番号管理は最後に印刷されたオーダに行っているのでそれと同じメディア回収表データを使う
                                        order_medcopy = wholeData.mediaOut[outCopyIdx].Order_IDs[wholeData.mediaOut[outCopyIdx].Order_IDs.Count - 1];
                                    }

                                    EventMessageConfirmationDisp message = new EventMessageConfirmationDisp();
                                    message.Order_ID = order_medcopy;
                                    message.MessageID = (EvtMsg)EvtMsg.CALL_OPEIII_CONFIRMATION_DISPLAY;
                                    message.IsMedia = true;
                                    message.IsMediaCopy = false;
                                    message.IsSingleLabel = true;
                                    if (printSetting.m_VOption_Setting.Count > 0 && printSetting.m_VOption_Setting[0].m_FDuplex_Printing == ((int)eDuplex.Single))
                                    {
                                        message.BothOrderIDDelete = true;
                                    }
                                if (orderData_local.dispData.mediaGroup == eOpeScreenOrderMediaGroup.HighSpeed)
                                {
                                    for (int i = 0; i < wholeData.mediaOut.Count; i++)
                                    {
                                        for (int index = 0; index < wholeData.mediaOut[i].Order_IDs.Count; index++)
                                        {
                                            if (wholeData.mediaOut[i].Order_IDs[index] == order_medcopy)
                                            {
                                                message.orderIDs = wholeData.mediaOut[i].Order_IDs;
                                                m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT]" + "  GetOrderIDs" + "  orderID : " + order_medcopy + "  IsLabelIndex == " + message.IsSingleLabel);
                                                break;
                                            }
                                        }
                                    }
                                }
                                m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT]" + " Send EvtMsg.EVENT_38E5 << MEDIA CANCEL >>" + "  orderID : " + mes.Order_ID + "  IsLabelIndex == " + message.IsSingleLabel);
                                    m_Queue.EnqueueEvent((object)message);
                                orderData_local.donePsDisp4MOut = true;
                                }
                            }
                            else
                            {
                                //メディア回収表が出力されない場合
                                if (orderData_local.PricePrint == null)
                                {
                                    orderData_local.PricePrint = new List<tOrderDataPricePrint>();
                                }
                                if (orderData_local.PricePrint.Count == 0)
                                {
                                    orderData_local.PricePrint.Add(new tOrderDataPricePrint());
                                    //伝票番号を指定します
                                    orderData_local.PricePrint[0].OrderID = mes.Order_ID;
                                }
                                if (printSetting.m_VPricingSheetPrintSetting.Count > 0)
                                {
                                    orderData_local.PricePrint[0].PriceSetting = (ePriceSetting)printSetting.m_VPricingSheetPrintSetting[0].m_FPriceSystem;
                                }
                                orderData_local.orderData.OutPriceSheetSw = eOnOff.OFF;
                                //価格シート発行していない場合、返却伝票一覧をクリアする DownloadOrderメッセージを送信する
                                if (printSetting.m_VPricingSheetPrintSetting.Count > 0)
                                {
                                    CallNoticeReceiptResult(mes.Order_ID, (ePriceSetting)printSetting.m_VPricingSheetPrintSetting[0].m_FPriceSystem, false, orderData_local.orderData.Order_No_Disp);
                                }

                            }
                        }
                        else
                        {
                            //メディア回収表が出力されない場合
                            if (orderData_local.PricePrint == null)
                            {
                                orderData_local.PricePrint = new List<tOrderDataPricePrint>();
                            }
                            if (orderData_local.PricePrint.Count == 0)
                            {
                                orderData_local.PricePrint.Add(new tOrderDataPricePrint());
                                //伝票番号を指定します
                                orderData_local.PricePrint[0].OrderID = mes.Order_ID;
                            }
                            if (printSetting.m_VPricingSheetPrintSetting.Count > 0)
                            {
                                orderData_local.PricePrint[0].PriceSetting = (ePriceSetting)printSetting.m_VPricingSheetPrintSetting[0].m_FPriceSystem;
                            }
                            orderData_local.orderData.OutPriceSheetSw = eOnOff.OFF;
                            //価格シート発行していない場合、返却伝票一覧をクリアする DownloadOrderメッセージを送信する
                            if (printSetting.m_VPricingSheetPrintSetting.Count > 0)
                            {
                                CallNoticeReceiptResult(
                                    mes.Order_ID, (ePriceSetting)printSetting.m_VPricingSheetPrintSetting[0].m_FPriceSystem, false, orderData_local.orderData.Order_No_Disp);
                                
                            }
                        }
                    }
                }
            }

            int iEndMOInsideIdx;

            // The group is looked up again after the failure-branch deletes. An order that was
            // removed there takes the else branch.
            iFindMediaOutInsideIndex(mes.Order_ID, ref wholeData, out iEndMOInsideIdx);

            if (iEndMOInsideIdx >= 0)
            {
                // Any failure completes the order if it is still in a group. Success repeats the
                // count test used before mediaOutEndProc.
                if ( !mes.result || 
                    wholeData.iMediaOutXmlRecieveCount >= wholeData.mediaOut[iEndMOInsideIdx].Order_IDs.Count ||
                    wholeData.iMediaOutXmlFilesCount >= wholeData.mediaOut[iEndMOInsideIdx].Order_IDs.Count ||
                    (!bCheckLabelindexSwInMediaOut(mes.Order_ID, wholeData) &&
                    wholeData.iMediaOutXmlRecieveCount == 0 &&
                    wholeData.iMediaOutXmlFilesCount == 0 &&
                    (wholeData.iMediaOutDoneCompleteRecieveCount >= wholeData.mediaOut[iEndMOInsideIdx].Order_IDs.Count ||
                    wholeData.iMediaOutDoneCompleteRecieveCount == 0 )
                 )
                )
                {
                    // On completion, the state moves to PROCESSING_COMPLETED and the
                    // media-output-complete event is sent for this order. The timer is not
                    // re-armed on this path.
                    changeStateW(4, 13, eWholeState.MEDIA_OUT_MANAGEMENT_PROCESSING_COMPLETED);

                
                    EventMessageOrderID msgCompleted = new EventMessageOrderID();
                    msgCompleted.MessageID = (EvtMsg)EvtMsg.EVENT_MEDIA_OUT_ENDMEDIA;
                    msgCompleted.Order_ID = mes.Order_ID;
                    msgCompleted.Order_No_Disp = mes.Order_No_Disp;
                    m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT][" + mes.Order_No_Disp + "]メディア出力完了通知送信");
                    m_Queue.EnqueueEvent(msgCompleted);
                    return;
                }
            }
            else
            {
                // When the order is in no group, the state returns to LOOP_STOP and the timer is
                // re-armed. An order that is in a group but fails the test changes no state and
                // arms no timer.
                changeStateW(3, 13, eWholeState.MEDIA_OUT_MANAGEMENT_LOOP_STOP);

                EventMessage msg = new EventMessage();
                msg.MessageID = (EvtMsg)EvtMsg.EVENT_TIMEOUT_MEDIA_MANAGE;
                m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_MEDIA_MANAGE, 1000, msg);
            }
        }

        /// <summary>
        /// @brief : 回収表リストにOrder_IDが存在するか確認する
        /// @param[in] : 判定するOrder_ID
        /// @param[in] : wholeData
        /// @return : bool ( true : 存在する false : 存在しない
        /// @note : なし
        /// @attention : なし
        /// </summary>
        private bool SearchMediaOutList(String strOrderID, ref tWholeData wholeData)
        {
            // Scans every group's order list and returns true on the first exact match. An empty
            // mediaOut, or an ID found nowhere, returns false.
            for (int i = 0; i < wholeData.mediaOut.Count; i++)
            {
                for (int index = 0; index < wholeData.mediaOut[i].Order_IDs.Count; index++)
                {
                    if (wholeData.mediaOut[i].Order_IDs[index] == strOrderID)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
