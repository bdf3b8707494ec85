/*
 * Handles three price-sheet events that arrive while the whole state machine is stopping
 * price-sheet printing. An image-complete event first records the tax it carries against the
 * matching main or sub order in the loaded order data. Then, depending on the result byte, it
 * either marks the image entry as failed, or moves it from creating to completed and starts
 * printing or label-index handling. A timeout handler checks the order's pricing-sheet print
 * switch, re-queues the event as a price-complete message when the switch is on, and re-arms its
 * own timer on every pass. A third handler gives the matching image entry a price-print job ID and
 * passes that entry's price setting to the price interface. All three work on the PriceImageData
 * list inside the whole data.
 */
using System;
using System.Collections.Generic;

using System.ServiceProcess;

using ZENROTIX.COMMON.LOG;
using ZENROTIX.IPC;

using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.OperationScreen;

using ZENROTIX.DB.manageOrder;

using ZENROTIX.OutImageCreate;


namespace ZENROTIX.Controller.ManageOrder
{
    public partial class WholeStateMachine
    {
        /// <summary>
        /// 作成中止
        /// </summary>
        private void PRICESHEETPRINT_STOP__EVENT_PRICE_IMAGE_COMPLETE(Object inEvent, ref tWholeData wholeData, ref List<Object> screenEvent)
        {
            // The event's Order_ID may name either a main order or a sub order, and the first loop
            // may rewrite it to the main order ID so that the later failure and finish loops find
            // the main entry.
            TEvent305A ev305 = (TEvent305A)inEvent;
            String orderID = string.Empty ;
            int uori;

            // Searches the image entries for one whose tax has not been taken yet. A main-order
            // match with tax already set is skipped so a later entry with the same ID can take it.
            // A sub-order match with tax set only rewrites the event ID and keeps searching. If
            // nothing matches, orderID stays empty and the order load below uses the empty ID.
            for (uori = 0; uori < wholeData.PriceImageData.Count; uori++)
            {
                if (ev305.Order_ID == wholeData.PriceImageData[uori].Order_ID)
                {
                    // 解像度
                    if (ev305.Resolusion != null && ev305.Resolusion[0] > 0)
                    {
                        // The stored resolution is the event value divided by ten, so 3000 in the
                        // event gives 300.
                        wholeData.PriceImageData[uori].Resolution = ev305.Resolusion[0] / 10;
                    }

                    if (wholeData.PriceImageData[uori].IsTaxSet)
                    {
                        ///タックスはセット済み
                        continue;
                    }
                    // Tax is recorded under the main order ID, and the break ends the search at
                    // the first entry that still needed it.
                    orderID = ev305.Order_ID;
                    wholeData.PriceImageData[uori].IsTaxSet = true;
                    break;
                }
                else if (ev305.Order_ID == wholeData.PriceImageData[uori].SubOrder_ID)
                {
                    // 解像度
                    if (ev305.Resolusion != null && ev305.Resolusion[0] > 0)
                    {
                        wholeData.PriceImageData[uori].Resolution = ev305.Resolusion[0] / 10;
                    }

                    if (!wholeData.PriceImageData[uori].IsTaxSet)
                    {
                        ///タックスのセット(サブに書き込み) まだセットされていないのでサブのオーダー名でセットする
                        orderID = wholeData.PriceImageData[uori].SubOrder_ID;
                        // From here on the event carries the main order ID while orderID keeps the
                        // sub order ID, so tax goes to the sub order's record and the image state
                        // changes below go to the main entry.
                        ev305.Order_ID = wholeData.PriceImageData[uori].Order_ID;
                        wholeData.PriceImageData[uori].IsTaxSet = true;
                        break;
                    }
                    else
                    {
                        ///もうセットされているので、イベント電文にメイン名足して次の項目へ
                        orderID = wholeData.PriceImageData[uori].SubOrder_ID;
                        // The event ID is rewritten but the loop does not break, so later entries
                        // are now compared against the main ID.
                        ev305.Order_ID = wholeData.PriceImageData[uori].Order_ID;
                    }
                }
            }

            tOrderData detailWork;
            // The load result is only used in the exception log below; the loaded order data is
            // used either way.
            bool resloadorderdata = OrderDataAcc.LoadOrderData(orderID, out detailWork);

            // Any exception while preparing the price-print list is logged with the order ID and
            // load result, and the whole event is dropped, so no image state changes.
            try
            {
                if (detailWork.PricePrint == null)
                {
                    detailWork.PricePrint = new List<tOrderDataPricePrint>();
                }
            }
            catch (Exception e)
            {
                m_OrderLog.LogToMemory(0, string.Format("PRICESHEETPRINT_STOP__EVENT_PRICE_IMAGE_COMPLETE()_2 Exception : {0} : {1} : OrderID={2} : res={3}", e.Message, e.GetType(), orderID, resloadorderdata));
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                return;
            }

            // An empty list gets a single entry for this order holding both tax values.
            if (detailWork.PricePrint.Count == 0)
            {
                detailWork.PricePrint.Add(new tOrderDataPricePrint());
                detailWork.PricePrint[0].OrderID = orderID;
                detailWork.PricePrint[0].Tax = ev305.tax;
                detailWork.PricePrint[0].TaxWithoutMOut = ev305.taxwithoutMOut;
                m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET] No.0 Get Tax : {0} 　orderID : {1}", ev305.tax, ev305.Order_ID));
            }
            else
            {
                ///タックスをセット
                for (uori = 0; uori < detailWork.PricePrint.Count; uori++)
                {
                    // Every entry with no order ID is claimed for this order, and every entry
                    // already for this order has its tax overwritten; entries for other orders are
                    // left alone.
                    if (detailWork.PricePrint[uori].OrderID == null ||
                        detailWork.PricePrint[uori].OrderID == string.Empty)
                    {
                        // 今回は OrderID「は」orederID
                        detailWork.PricePrint[uori].OrderID = orderID;
                        detailWork.PricePrint[uori].Tax = ev305.tax;
                        detailWork.PricePrint[uori].TaxWithoutMOut = ev305.taxwithoutMOut;
                        m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET] No.1 Get Tax : {0} 　orderID : {1}", ev305.tax, ev305.Order_ID));
                    }
                    else if (detailWork.PricePrint[uori].OrderID == orderID)
                    {
                        detailWork.PricePrint[uori].Tax = ev305.tax;
                        detailWork.PricePrint[uori].TaxWithoutMOut = ev305.taxwithoutMOut;
                        m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET][{2}] No2. Get Tax {0} 　orderID : {1}", ev305.tax, ev305.Order_ID, detailWork.orderData.Order_No_Disp));
                    }
                }
            }

            m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET][{1}]RECV messageID == EvtMsg.EVENT_PRICE_IMAGE_COMPLETE ( Create Image ) : orderID={0} : JobID={2}", ev305.Order_ID, detailWork.orderData.Order_No_Disp,ev305.Job_ID));

            //エラー発生
            if (ev305.result[0] == (byte)MAKE_RESULT.Failure)
            {
                // On a failure result the tax has already been recorded, but every image entry for
                // the possibly rewritten main order has its first item set to the error state, and
                // no printing starts.
                for (uori = 0; uori < wholeData.PriceImageData.Count; uori++)
                {
                    if (ev305.Order_ID == wholeData.PriceImageData[uori].Order_ID)
                    {
                        if (wholeData.PriceImageData[uori].Item.Count > 0)
                        {
                            wholeData.PriceImageData[uori].Item[0].State = ePriceState.PRICE_IMAGE_IS_ERROR;
                            m_OrderLog.LogToMemory(0, string.Format("[PRICESHEET] OutImageCreate Error  result == MAKE_RESULT.Failure　orderID : {0}", ev305.Order_ID));
                        }
                    }
                }
                return;
            }

            //正常終了
            if (ev305.result[0] == (byte)MAKE_RESULT.Finish)
            {
                // Only a finish result reaches here; a result that is neither failure nor finish
                // leaves the method with only the tax recorded.
                if (wholeData.PricePrintData == null)
                {
                    wholeData.PricePrintData = new List<tWholeDataPricePrint>();
                }

                int ori;
                // Only the first entry for this order whose first item is still creating is
                // completed and printed, and the break stops after it; entries already completed
                // or printing are only logged.
                for (ori = 0; ori < wholeData.PriceImageData.Count; ori++)
                {
                    if (ev305.Order_ID == wholeData.PriceImageData[ori].Order_ID)
                    {
                        if (wholeData.PriceImageData[ori].Item.Count > 0)
                        {
                            if ( wholeData.PriceImageData[ori].Item[0].State == ePriceState.PRICE_IMAGE_IS_CREATING )
                            {
                                ///既にプリント中・作成済みの場合はステータスを再度書き換えない
                            
                                wholeData.PriceImageData[ori].Item[0].State = ePriceState.PRICE_IMAGE_IS_COMPLETION;
                                // Only the first image size in the event is kept, and only when
                                // the event carries one.
                                if (0 < ev305.ImageSize.Length) { wholeData.PriceImageData[ori].Item[0].ImageSize = ev305.ImageSize[0]; }
                                m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET][{1}]State -> PRICE_IMAGE_IS_COMPLETION : orderID={0}", ev305.Order_ID, detailWork.orderData.Order_No_Disp));

                                tOrderData tOrderDataOrg;
                                // The main order is reloaded by the event's order ID to read its
                                // media group setting.
                                OrderDataAcc.LoadOrderData(ev305.Order_ID, out tOrderDataOrg);

                                //M単体とM混注対応デバイス(MP600,MP700,MP720,MP750,MA700)は、
                                //作成完了(プリント前)で以下の共通情報を画面に表示させる必要があります。
                                if (tOrderDataOrg.dispData.mediaGroup == eOpeScreenOrderMediaGroup.ON
                                    && wholeData.PriceImageData[ori].SubOrder_ID != null)
                                {
                                    // For a mixed-media order that has a sub order, the sub
                                    // order's data is loaded and passed with screenEvent to the
                                    // display routine.
                                    tOrderData tOrderDataOrgSub;
                                    //サブオーダー情報取得
                                    OrderDataAcc.LoadOrderData(wholeData.PriceImageData[ori].SubOrder_ID, out tOrderDataOrgSub);
                                    //サブオーダー名表示と作成指示ログ出力
                                    disp_0x0010_WholeStateMachine(tOrderDataOrgSub, ref screenEvent, true);
                                }

                                // res is passed by reference to PrintOutJob and is not read again
                                // here.
                                int res = 0;
                                uint jobId = wholeData.PriceImageData[ori].JobID;
                                if (wholeData.PriceImageData[ori].Item.Count > 0)
                                {
                                    wholeData.PriceImageData[ori].Item[0].State = ePriceState.PRICE_IMAGE_IS_COMPLETION;

                                    // Chooses the print path from IsSingleLabel and PrintType.
                                    // Without single label, SINGLE_LABELINDEX goes to label-index
                                    // handling and any other type prints directly. With single
                                    // label, only PRINT_SINGLE_LABELINDEX prints directly and
                                    // every other type goes to label-index handling.
                                    if (!wholeData.PriceImageData[ori].IsSingleLabel)
                                    {
                                            if (wholeData.PriceImageData[ori].PrintType != ePrintType.SINGLE_LABELINDEX)
                                            {
                                            m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET][{0}] Call PrintOutJob() : orderNo = {1} : JobID = {2}",
                                                                        detailWork.orderData.Order_No_Disp, ev305.Order_ID, jobId ));
                                            PrintOutJob(ev305.Order_ID, jobId, ref wholeData, ref res, ori);
                                        }
                                        else
                                        {
                                            ProcPrintWithLabelIndex(ref wholeData, ori);
                                            m_OrderLog.LogToMemory(3, "[PRICESHEET] LabelIndex Wait JobID 1　orderID : " + ev305.Order_ID + "");
                                        }

                                    }
                                    else
                                    {
                                        if ( (wholeData.PriceImageData[ori].PrintType == ePrintType.PRINT_SINGLE_LABELINDEX) ||
                                            (wholeData.PriceImageData[ori].PrintType == ePrintType.SINGLE_LABELINDEX) )
                                        {
                                            ///ラベル集約指定のあるもの
                                            ///Case4000044の指摘は自動PF処理抜けが原因
                                            if (wholeData.PriceImageData[ori].PrintType == ePrintType.PRINT_SINGLE_LABELINDEX)
                                            {
                                                PrintOutJob(ev305.Order_ID, jobId, ref wholeData, ref res, ori);
                                            }
                                            else
                                            {
                                                ProcPrintWithLabelIndex(ref wholeData, ori);
                                                m_OrderLog.LogToMemory(3, "[PRICESHEET] LabelIndex Wait JobID 2　orderID : " + ev305.Order_ID + "");
                                            }
                                        }
                                        else
                                        {
                                            ProcPrintWithLabelIndex(ref wholeData, ori);
                                            m_OrderLog.LogToMemory(3, "[PRICESHEET] LabelIndex Wait JobID 3　orderID : " + ev305.Order_ID + "");
                                        }
                                    }
                                }
                                break;
                            }
                            else
                            {
                                // The entry is no longer creating, so its state is kept and the
                                // loop moves on to any later entry with the same order ID.
                                m_OrderLog.LogToMemory(3, "[PRICESHEET] Image is Created　orderID : " + ev305.Order_ID + "");
                            }
                        }
                        else
                        {
                            m_OrderLog.LogToMemory(3, "[PRICESHEET] PriceImage.item.Count == 0　orderID : " + ev305.Order_ID + "");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// プリンティングタイムアウト
        /// </summary>
        private void PRICESHEETPRINT_STOP__TIMEOUT_PRICESHEET_ORDER(Object inEvent)
        {
            // Every path, the exception path included, ends by re-arming the same timeout timer
            // with a print-stop message and a value of 1000, so this check keeps repeating.
            try
            {
                EventMessagePriceSheet evmPriceSheet = new EventMessagePriceSheet();
                // evmEv is the message that fired this timeout and is reused and re-queued when it
                // has an order ID; evmPriceSheet is a fresh message used only to re-arm the timer.
                EventMessagePriceSheet evmEv = (EventMessagePriceSheet)inEvent;

                if (evmEv.Order_ID != null)
                {
                    //価格表のプリント設定を取得する
                    PrintCH_Settings prCH_setting = new PrintCH_Settings();
                    m_manageOrderData.selectPrintCH_SettingsToStruct(evmEv.Order_ID, ref prCH_setting);
                    // Only the first pricing-sheet setting is checked; if there are none, nothing
                    // is queued.
                    if (prCH_setting.m_VPricingSheetPrintSetting.Count > 0)
                    {
                        uint u = prCH_setting.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw;

                        //Sw．ON？
                        if (u == 1)
                        {
                            // Changing the message ID turns the same message, order ID unchanged,
                            // into a price-complete event before it is put on the event queue.
                            evmEv.MessageID = EvtMsg.MC_EVENT_PRICE_COMPLETE;
                            m_Queue.EnqueueEvent(evmEv);//価格表の処理再開
                        }
                    }
                }
                evmPriceSheet.MessageID = EvtMsg.EVENT_LC_PRINT_STOP;
                m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_PRICESHEET_ORDER, 1000, (Object)evmPriceSheet);
            }
            catch (Exception e)
            {
                m_OrderLog.LogToMemory(0, string.Format("[PRICESHEET]PRICESHEETPRINT_STOP__TIMEOUT_PRICESHEET_ORDER() Exception {0}", e.Message));
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                EventMessagePriceSheet evmPriceSheet = new EventMessagePriceSheet();
                evmPriceSheet.MessageID = EvtMsg.EVENT_LC_PRINT_STOP;
                m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_PRICESHEET_ORDER, 1000, (Object)evmPriceSheet);
            }
        }

        /// <summary>
        /// Gives the image entry for the event's order a price-print job ID, then sends that
        /// entry's price setting, together with the common price XML, to the price interface.
        /// Nothing happens when the order ID is null.
        /// </summary>
        private void PRICESHEETPRINT_STOP__EVENT_38E6(Object inEvent, tWholeData wholeData)
        {
            EventMessagePriceSheet evt38e6 = (EventMessagePriceSheet)inEvent;

            if (evt38e6.Order_ID != null)
            {
                ///価格表プリント指定があるときのみ脱出する
                int no = 0;

                // The last entry with a matching order ID wins; if none matches, no stays 0 and
                // the first entry is the one updated.
                for (int uori = 0; uori < wholeData.PriceImageData.Count; uori++)
                {
                    if (wholeData.PriceImageData[uori].Order_ID == evt38e6.Order_ID)
                    {
                        no = uori;
                    }
                }

                //価格表プリントのJobIDを取得する
                wholeData.PriceImageData[no].JobID = wholeData.GetJobID_PricePrint();

                // Runs after the job ID is assigned and uses the same entry's price setting.
                priceSettingIf.SetPriceInfo(CCommonPriceXml.priceXml, wholeData.PriceImageData[no].PriceSetting);
            }
        }
    }
}
