/*
 * Drives the price-sheet and test-print branches of the whole-order state machine, and runs the
 * startup check that reconciles saved order data with the database and the order folders. Each
 * dispatcher reads a two-level state from the shared state array: row 2 is the outer state and row
 * 3 the inner one, with column 16 for price sheets and 15 for test prints. Events handled at the
 * outer level are tried first, and only unmatched ones reach the inner switch. Handlers talk to
 * each other by queuing follow-up events on m_Queue and arming m_Timer, so many steps finish on a
 * later pass through these methods. OrderDataValidityCheck loads the last saved whole data,
 * rebuilds wholeData, deletes orders and folders that are no longer referenced or whose printer
 * setting is gone, then saves both data sets and closes its own database handle.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZENROTIX.Controller.Common;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common;
using System.IO;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.ManageOrder;
using ZENROTIX.OutDeviceIf;
using ZENROTIX.OutImageCreate;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.DB.manageOrder;
using System.Drawing.Printing;

namespace ZENROTIX.Controller.ManageOrder
{
    /// <summary>
    /// WholeStateMachineクラス
    /// </summary>
    public partial class WholeStateMachine
    {
        #region 全体ステートマシン 価格シート出力管理

        /// <summary>
        /// 全体ステートマシン 価格シート出力管理
        /// </summary>
        /// <param name="messageID">EvtMsg</param>
        /// <param name="inEvent">各ステートへ登録するオブジェクト</param>
        /// <param name="wholeData">tWholeData構造体</param>
        /// <param name="screenEvent">List型のobject</param>
        private void stateMachine_PRICE_SHEET_MANAGEMENT(EvtMsg messageID, object inEvent, ref tWholeData wholeData, ref List<object> screenEvent)
        {
            // Both strings stay empty unless a printer-change or dispenser event fills them. An
            // empty strPrinterIP further down is what separates the FAD path from the
            // printer-change path.
            string strOrderID = string.Empty;
            string strPrinterIP = string.Empty;
            // Only the printer-change branch reads nextState, and it overwrites this initial LOOP
            // value before using it.
            eWholeState nextState = eWholeState.PRICESHEETPRINT_LOOP;

            // Outer price-sheet state. In LOOP the events tested first are handled whatever the
            // inner state is, and anything they do not match falls to the inner switch on state[3,
            // 16]. In CHANGE_PRINTER only a handful of events are acted on and every other event
            // is dropped.
            switch (this.state[2, 16])
            {
                //価格シートプリント出力管理 -> ループ
                case eWholeState.PRICESHEETPRINT_LOOP:

                    // シーケンスステップへの効果
                    // ステップSS_706_3AF3
                    if (messageID == EvtMsg.EVENT_3AF3)
                    {
                        // 価格シート印刷可能
                        screenEvent = PRICESHEETPRINT_LOOP__EVENT_3AF3(inEvent, wholeData, screenEvent);
                    }
                    // ステップSS_706_3AF2
                    else if (messageID == EvtMsg.EVENT_3AF2)
                    {
                        // 価格シート印刷不可
                        screenEvent = PRICESHEETPRINT_LOOP__EVENT_3AF2(inEvent, wholeData, screenEvent);
                    }
                    // ステップSS_706_3AF1
                    else if (messageID == EvtMsg.EVENT_3AF1)
                    {
                        // PBチェック要求
                        PRICESHEETPRINT_LOOP__EVENT_3AF1(inEvent, ref wholeData, ref screenEvent);
                    }
                    // ステップ0706_38E9
                    else if (messageID == EvtMsg.EVENT_38E9)
                    {
                        // 価格シートプリント出力ボタン押下
                        PRICESHEETPRINT_LOOP__EVENT_38E9(inEvent, ref wholeData, ref screenEvent);
                    }
                    // ステップ0706_38EA
                    else if (messageID == EvtMsg.EVENT_38EA)
                    {
                        // 価格シートプリント再出力ボタン押下
                        PRICESHEETPRINT_LOOP__EVENT_38EA(inEvent, ref wholeData, ref screenEvent);
                    }
                    // ステップ0706_38E8
                    else if (messageID == EvtMsg.EVENT_38E8)
                    {
                        // 価格シート確認画面終了
                        PRICESHEETPRINT_LOOP__EVENT_38E8(inEvent, ref wholeData, ref screenEvent);
                    }
                    // ステップ0706_38E7
                    else if (messageID == EvtMsg.EVENT_38E7)
                    {
                        // OK ボタンが押下された
                        PRICESHEETPRINT_LOOP__EVENT_38E7(inEvent, ref wholeData, ref screenEvent);
                    }
                    // ステップ0706_38E5
                    else if (messageID == EvtMsg.EVENT_38E5)
                    {
                        // プリントドライバから情報
                        PRICESHEETPRINT_LOOP__EVENT_38E5(inEvent, ref wholeData, ref screenEvent);
                    }
                    // ステップ0706_38E2
                    else if (messageID == EvtMsg.EVENT_38E2)
                    {
                        // 印刷結果
                        PRICESHEETPRINT_LOOP__EVENT_38E2(inEvent, ref wholeData, ref screenEvent);
                    }
                    // ステップ0706_38E1
                    else if (messageID == EvtMsg.EVENT_38E1)
                    {
                        // プリントドライバから完了
                        screenEvent = PRICESHEETPRINT_LOOP__EVENT_38E1(inEvent, wholeData, screenEvent);
                    }
                    // ステップ0706_38E0
                    else if (messageID == EvtMsg.EVENT_38E0)
                    {
                        // メディア搬送時に写真が搬送経路途中で検知
                        PRICESHEETPRINT_LOOP__EVENT_38E0(inEvent, ref wholeData, ref screenEvent);
                    }
                    // ステップ0706_38DF
                    else if (messageID == EvtMsg.EVENT_38DF)
                    {
                        // メディア搬送時にメディア検知で搬送失敗
                        PRICESHEETPRINT_LOOP__EVENT_38DF(inEvent, ref wholeData, ref screenEvent);
                    }
                    // ステップ0706_38DE
                    else if (messageID == EvtMsg.EVENT_38DE)
                    {
                        // 価格シート印刷可能時のパワーボタンが押下
                        screenEvent = PRICESHEETPRINT_LOOP__EVENT_38DE(inEvent, wholeData, screenEvent);
                    }
                    else if (messageID == EvtMsg.EVENT_MEDIA_MOVE_IN_PROCESS_TO_RESULT)
                    {
                        // Unlike its neighbours, this handler gets no screenEvent and gets
                        // wholeData without ref. It therefore adds no screen messages and cannot
                        // replace the caller's wholeData.
                        PRICESHEETPRINT_LOOP__EVENT_MEDIA_MOVE_IN_PROCESS_TO_RESULT(inEvent, wholeData);
                    }
                    else if (messageID == EvtMsg.EVENT_38E3)
                    {
                        //価格シートの確認画面が表示された
                        IsDispPriceSheetScreen = true;
                    }
                    else if (messageID == EvtMsg.EVENT_38E4)
                    {
                        //価格シートの確認画面が消された
                        IsDispPriceSheetScreen = false;
                    }
                    else if (messageID == EvtMsg.EVENT_IS_DISP_PRICE_SHEET_SCREEN)
                    {
                        //キューに入れた後に価格シートの確認画面の確認。
                        //表示されていなければ、14565、14570が残っているので再出力
                        if (this.waitEVENT_38E5.Count > 0
                            && !(IsDispPriceSheetScreen))
                        {
                            // Only the first waiting entry is re-queued, and it is not removed
                            // from waitEVENT_38E5 here. If the screen is still not shown on the
                            // next poll, the same event is queued again.
                            this.m_Queue.EnqueueEvent(this.waitEVENT_38E5[0]);
                        }

                        // Re-arms a 3000 ms timer that delivers this same event. While the outer
                        // state stays LOOP the check therefore repeats about every three seconds;
                        // the timer is armed only in this branch, so the chain lasts only while
                        // each tick lands here.
                        EventMessage em = new EventMessage();
                        em.MessageID = EvtMsg.EVENT_IS_DISP_PRICE_SHEET_SCREEN;
                        this.m_Timer.TimerStart(
                            eTimerNumber.Timer_IS_DISP_PRICE_SHEET_SCREEN,
                            3000,
                            em);

                    }
                    else if ((messageID == EvtMsg.EVENT_CHANGE_PRINTER_WHOLE) || (messageID == EvtMsg.EVENT_DISPENSER_FULL_WHOLE))
                    {
                        //プリンタ変更かFAD

                        strOrderID = string.Empty;
                        strPrinterIP = string.Empty;
                        // Target outer state for a printer change. The FAD path below keeps the
                        // outer state at LOOP and moves the inner state instead.
                        nextState = eWholeState.PRICESHEETPRINT_CHANGE_PRINTER;

                        // The path is chosen by the exact runtime type of inEvent. Because
                        // typeof(...) == GetType() is used, derived types match neither branch.
                        if (typeof(EventMessagePrinter) == inEvent.GetType())
                        {
                            //プリンタ変更
                            EventMessagePrinter em = (EventMessagePrinter)inEvent;
                            strOrderID = em.Order_ID;
                            strPrinterIP = em.m_strPrinterIP;
                            // Moving the outer state to CHANGE_PRINTER routes later events to the
                            // CHANGE_PRINTER case instead of the LOOP handlers. This covers
                            // EVENT_38E5, EVENT_38E8, EVENT_38EF, EVENT_38E6,
                            // EVENT_PRICE_IMAGE_COMPLETE and EVENT_STATE_INITIALIZE.
                            changeStateW(2, 16, nextState);


                            //価格シート確認画面を，表示抑止をして閉じる。
                            SendCloseDispReq(ref screenEvent);

                            // プリンタ変更が開始される
                            this.m_OrderLog.LogToMemory(
                                (int)eLogLevel.DEBUG,
                                string.Format("[CHANGE_PRINTER]  RECV  EVENT_CHANGE_PRINTER_WHOLE  OrderID : {0}, IPAddress : {1}  ( statePRICE_SHEET_PRINT )",
                                    strOrderID,
                                    strPrinterIP));
                        }
                        else if (typeof(EventMessageDispenser) == inEvent.GetType())
                        {
                            //FAD
                            //OrderQueueにてFAD対象注文を毎回初期状態に戻すため、EVENT_DISPENSER_FULL_WHOLEが
                            //入ったら、ステートそのものをFAD対応ステートに移行し、EVENT_DISPENSER_FULL_WHOLEを無視する
                            EventMessageDispenser em = (EventMessageDispenser)inEvent;
                            // strPrinterIP stays empty on this path, which later selects
                            // AbortPriceProcFAS and the dispenser-full check. Only the inner state
                            // moves, to DISPENSER_FULL, so the EVENT_STATE_INITIALIZE queued below
                            // reaches PriceSheetStateInitialize through the inner switch.
                            strOrderID = em.Order_ID;

                            //価格シート確認画面は，ここでは閉じない。

                            this.changeStateW(3, 16, eWholeState.PRICESHEETPRINT_DISPENSER_FULL);

                            this.m_OrderLog.LogToMemory(
                                (int)eLogLevel.DEBUG,
                                string.Format("[FAD]  RECV  EVENT_DISPENSER_FULL_WHOLE  OrderID : {0}  ( statePRICE_SHEET_PRINT )",
                                    strOrderID));
                        }
                        else
                        {
                            // Any other event type leaves here. This break exits the whole outer
                            // switch, so no state is changed and nothing is aborted.
                            break;
                        }

                        //価格シートが無ければ処理しない
                        PrintCH_Settings setting = new PrintCH_Settings();
                        // The order's print channel settings decide whether there is a price sheet
                        // to abort. The state moves made above are undone further down when there
                        // is none.
                        m_manageOrderData.selectPrintCH_SettingsToStruct(strOrderID, ref setting);

                        // A price sheet counts as present only when the first pricing-sheet entry
                        // has its output switch equal to 1. An empty list, or any other value,
                        // takes the else branch.
                        if ((0 < setting.m_VPricingSheetPrintSetting.Count) && (1 == setting.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw))
                        {
                            //注文情報を取得
                            tOrderData orderData;
                            // The loaded order data is passed by ref to the abort routine and then
                            // read to decide whether an initialise event is queued.
                            OrderDataAcc.LoadOrderData(strOrderID, out orderData);

                            //選択したのがPrinterの場合だけ　価格シートのプリンタIPアドレスを更新
                            if (string.Empty != strPrinterIP)
                            {
                                // The new price-sheet printer address is written into the order
                                // before AbortPriceProcChangePrinter receives the order by ref.
                                orderData.orderData.changePrinterManagement.changedPriceIPAddress = strPrinterIP;

                                //処理中の注文を中止して、発注順に戻す
                                AbortPriceProcChangePrinter(ref wholeData, ref orderData, strOrderID);
                            }
                            else
                            {
                                AbortPriceProcFAS(ref wholeData, ref orderData, strOrderID);
                            }
                            // bIsCompletePrint is true exactly when OutPrintSw and OutIndexSw are
                            // both ON. The two branches differ only in OutMediaSw, so ON or OFF
                            // there does not change the result. Example: print ON, index ON, media
                            // OFF gives true; print ON, index OFF gives false, and then no
                            // EVENT_STATE_INITIALIZE is queued.
                            bool bIsCompletePrint = false;
                            if ((orderData.orderData.OutPrintSw == eOnOff.ON) &&
                                (orderData.orderData.OutIndexSw == eOnOff.ON) &&
                                (orderData.orderData.OutMediaSw == eOnOff.OFF))
                            {
                                bIsCompletePrint = true;
                            }
                            else if ((orderData.orderData.OutPrintSw == eOnOff.ON) &&
                                     (orderData.orderData.OutIndexSw == eOnOff.ON) &&
                                     (orderData.orderData.OutMediaSw == eOnOff.ON))
                            {
                                bIsCompletePrint = true;
                            }
                            if (bIsCompletePrint)
                            {
                                //プリンタ変更

                                if (string.Empty != strPrinterIP)
                                {
                                    // The initialise request is queued rather than handled at
                                    // once. It is picked up by the CHANGE_PRINTER case, which
                                    // clears this order's price display and image entries, clears
                                    // its queues and returns the outer state to LOOP.
                                    EventMessageOrderID emStateInitialize = new EventMessageOrderID();
                                    emStateInitialize.MessageID = EvtMsg.EVENT_STATE_INITIALIZE;
                                    emStateInitialize.Order_ID = strOrderID;
                                    emStateInitialize.bIsCompletePrint = false;
                                    this.m_Queue.EnqueueEvent(emStateInitialize);

                                    this.m_OrderLog.LogToMemory((int)eLogLevel.DEBUG,
                                        string.Format("[CHANGE_PRINTER]  SEND  EVENT_STATE_INITIALIZE  ( statePRICE_SHEET_PRINT )"));
                                }
                                //FAD, プリンタ変更処理用ステートに移行済み
                                else
                                {
                                    // When at least one dispenser can still take orders, the same
                                    // initialise event is queued. The outer state is still LOOP
                                    // and the inner state is DISPENSER_FULL, so the event reaches
                                    // PriceSheetStateInitialize in the inner switch.
                                    if (!IsAllOutDispenserFull(ref orderData))
                                    {
                                        EventMessageOrderID emStateInitialize = new EventMessageOrderID();
                                        emStateInitialize.MessageID = EvtMsg.EVENT_STATE_INITIALIZE;
                                        emStateInitialize.Order_ID = strOrderID;
                                        emStateInitialize.bIsCompletePrint = false;
                                        this.m_Queue.EnqueueEvent(emStateInitialize);
                                        // 処理中の全て中止して、発行順に戻す
                                        this.m_OrderLog.LogToMemory((int)eLogLevel.DEBUG, string.Format("[FAD]  SEND  EVENT_STATE_INITIALIZE  ( statePRICE_SHEET_PRINT )"));
                                    }
                                    else
                                    {
                                        // 全ディスペンサフル時は EVENT_STATE_INITIALIZEを送らない
                                        changeStateW(3, 16, eWholeState.PRICESHEETPRINT_STOP);
                                        // With every dispenser full, no initialise event is sent.
                                        // Instead the inner state returns to STOP and the order's
                                        // countAll is set to zero.
                                        orderData.dispData.countAll = 0;
                                    }
                                }
                            }

                            // Set for every FAD event that reaches this point, whether or not an
                            // initialise event was queued.
                            if (typeof(EventMessageDispenser) == inEvent.GetType())
                            {
                                orderData.orderData.DispenserInfo.IsReDistributing = true;
                            }
                        }
                        else
                        {
                            // With no price sheet, the two levels go back to LOOP and STOP,
                            // undoing the CHANGE_PRINTER or DISPENSER_FULL move made above. For a
                            // printer change, the close request sent earlier is not undone.
                            this.m_OrderLog.LogToMemory((int)eLogLevel.DEBUG,
                                string.Format("[FAD]  価格シートなしのため、ステイトを戻す  ( statePRICE_SHEET_PRINT )"));

                            //価格シートが無い場合は、価格シート管理ステートとFAD対応ステートは
                            //そのまま、価格シートプリント出力管理ステートに戻す
                            this.changeStateW(2, 16, eWholeState.PRICESHEETPRINT_LOOP);
                            this.changeStateW(3, 16, eWholeState.PRICESHEETPRINT_STOP);

                        }
                    }
                    else if (messageID == EvtMsg.EVENT_DISP_ALL_CLEAR)
                    {
                        //価格情報初期化要求

                        if (typeof(EventMessageOrderID) == inEvent.GetType())
                        {
                            // FADが成功した場合は次の価格シートの指示情報を出力
                            EventMessageOrderID em = (EventMessageOrderID)inEvent;

                            // This runs only when inEvent is exactly EventMessageOrderID. The
                            // distribution error flag is cleared and the first stored price-sheet
                            // event is queued again; the entry itself is left in EventPriceSheet
                            // here.
                            tOrderData orderDataPfDistribute;
                            OrderDataAcc.LoadOrderData(em.Order_ID, out orderDataPfDistribute);


                            // FAD成功の次の処理を初期化
                            orderDataPfDistribute.orderData.DispenserInfo.DispenserDistributionError = false;
                            if (0 < orderDataPfDistribute.orderData.DispenserInfo.EventPriceSheet.Count)
                            {
                                // 次の処理のキューを入れる。
                                this.m_Queue.EnqueueEvent(orderDataPfDistribute.orderData.DispenserInfo.EventPriceSheet.First());
                            }
                        }
                    }
                    else if (messageID == EvtMsg.EVENT_OUTPUT_PRINT_FOR_CLICK)
                    {
                        // When the CENetSetting.Info4 switch is off, this event is consumed and
                        // ignored.
                        if (CENetSetting.Info4)
                        {
                            // ★ 特性No.4対応
                            //価格情報一括受け取り時 ( EVENT_OUTPUT_PRINT_FOR_CLICK ) 
                            PRICESHEETPRINT_LOOP__EVENT_OUTPUT_PRINT_FOR_CLICK(inEvent, ref wholeData);
                        }
                    }
                    else
                    {
                        // Inner price-sheet state, reached only by events that none of the LOOP
                        // branches above matched.
                        switch (this.state[3, 16])
                        {
                            //全体ステートマシン 価格シート印刷管理
                            //停止
                            case eWholeState.PRICESHEETPRINT_STOP:


                                if (messageID == EvtMsg.TIMEOUT_PRICESHEET_ORDER)
                                {
                                    // The timeout is processed only when its payload is exactly
                                    // EventMessagePriceSheet. Any other payload with this ID is
                                    // dropped.
                                    if (typeof(EventMessagePriceSheet) == inEvent.GetType())
                                    {
                                        this.PRICESHEETPRINT_STOP__TIMEOUT_PRICESHEET_ORDER(inEvent);
                                    }
                                }
                                else if (messageID == EvtMsg.EVENT_38EF)
                                {
                                    // While commonGlobal.ErrAttnHDCheckSemaphoreDispFlg is set,
                                    // the image request is put back on the queue unchanged and
                                    // tried again on a later pass. It is deferred, not lost.
                                    if (!commonGlobal.ErrAttnHDCheckSemaphoreDispFlg)
                                    {
                                        this.PRICESHEETPRINT_STOP____EVENT_38EF(inEvent, ref wholeData, ref screenEvent);
                                    }
                                    else
                                    {
                                        this.m_Queue.EnqueueEvent(inEvent);
                                    }
                                }
                                else if (messageID == EvtMsg.EVENT_38E6)
                                {
                                    // This request runs in STOP without checking any flag, unlike
                                    // EVENT_38EF.
                                    this.PRICESHEETPRINT_STOP__EVENT_38E6(inEvent, wholeData);
                                }
                                else if (messageID == EvtMsg.EVENT_PRICE_IMAGE_COMPLETE)
                                {
                                    // 注文受付に来ていれば実施
                                    if (this.PriceSheetState[0] == ePriceSheetState.PRICESHEET_STATE_CREATED)
                                    {
                                        // The completion is applied only when PriceSheetState[0]
                                        // is CREATED. In any other sheet state the event is
                                        // dropped, not re-queued.
                                        this.PRICESHEETPRINT_STOP__EVENT_PRICE_IMAGE_COMPLETE(inEvent, ref wholeData, ref screenEvent);
                                    }
                                }
                                //カセットサイズ変更時に価格シートの初期化
                                if (messageID == EvtMsg.EVENT_STATE_INITIALIZE)
                                {
                                    // This is a separate if, not part of the chain above, but the
                                    // message IDs differ, so at most one of them runs. The direct
                                    // cast throws InvalidCastException if inEvent is not an
                                    // EventMessageOrderID.
                                    EventMessageOrderID em = (EventMessageOrderID)inEvent;
                                    MainControl.GetPriceOrderID(ref wholeData, em.Order_ID);
                                    tOrderData orderData;
                                    OrderDataAcc.LoadOrderData(em.Order_ID, out orderData);
                                    // In STOP the reset runs only when the order's bIsSendPriceIni
                                    // flag is set. The DISPENSER_FULL case below resets without
                                    // that check.
                                    if (orderData.orderData.DispenserInfo.bIsSendPriceIni)
                                    {
                                        this.PriceSheetStateInitialize(inEvent, wholeData);
                                    }
                                }
                                break;

                            //印刷待機
                            case eWholeState.PRICESHEETPRINTING_WAIT:
                                {
                                    // Every event arriving in WAIT runs the WAIT step, whatever
                                    // its message ID, and the returned value replaces wholeData.
                                    wholeData = this.PRICESHEETPRINTING_WAIT__DO(wholeData);
                                }
                                break;

                            //ディスペンサに入れる注文がなくなった
                            case eWholeState.PRICESHEETPRINT_DISPENSER_FULL:

                                //価格情報初期化要求
                                if (messageID == EvtMsg.EVENT_STATE_INITIALIZE)
                                {
                                    // Resets the price-sheet state for the order unconditionally,
                                    // with no bIsSendPriceIni check.
                                    PriceSheetStateInitialize(inEvent, wholeData);
                                }
                                else if (messageID == EvtMsg.EVENT_38EF)
                                {
                                    //ステートを抜けた後、ステート変更のための通信が終わっていないと元に戻る（EIPで実現すれば、出ない問題だと思うが・・・）
                                    this.m_Queue.EnqueueEvent(inEvent);
                                }
                                break;

                            default: break;
                        }
                    }
                    break;
                // In this state, events are mostly recorded on the order or filtered while the
                // printer change is under way. Only EVENT_STATE_INITIALIZE returns the outer state
                // to LOOP.
                case eWholeState.PRICESHEETPRINT_CHANGE_PRINTER:
                    #region プリンタ変更により、用紙なし、EVENT_38E8
                    if (messageID == EvtMsg.EVENT_STATE_INITIALIZE)
                    {
                        //プリンタ変更により，再発注
                        this.m_OrderLog.LogToMemory((int)eLogLevel.DEBUG,
                            string.Format("[CHANGE_PRINTER]  RECV  EVENT_STATE_INITIALIZE  ( statePRICE_SHEET_PRINT )"));
                        //価格シート情報を初期化（価格シートIP情報）
                        EventMessageOrderID em = (EventMessageOrderID)inEvent;
                        // Removes only the first PriceDispData entry for the order. The break
                        // stops the loop right after RemoveAt, so the shifted list is not walked
                        // further, and any second entry with the same ID stays.
                        for (int i = 0; i < wholeData.PriceDispData.Count; ++i)
                        {
                            if (wholeData.PriceDispData[i].Order_ID == em.Order_ID)
                            {
                                wholeData.PriceDispData.RemoveAt(i);
                                break;
                            }

                        }

                        // Every PriceImageData entry for the order that has at least one item is
                        // reset to an unmade, not-yet-executed state. Only Item[0] is set to
                        // UnMake, and IsOrderBarDisp is cleared only when AutoSW is OFF.
                        for (int imageCnt = 0; imageCnt < wholeData.PriceImageData.Count; ++imageCnt)
                        {
                            if (wholeData.PriceImageData[imageCnt].Order_ID == em.Order_ID)
                            {
                                if (0 < wholeData.PriceImageData[imageCnt].Item.Count)
                                {
                                    this.m_OrderLog.LogToMemory((int)eLogLevel.DEBUG,
                                    string.Format("[CHANGE_PRINTER]  RECV  EVENT_STATE_INITIALIZE  価格シート情報初期化 OrderID : {0}, JobID : {1}, SubOrderID (無いはず・・・) : {2}",
                                        wholeData.PriceImageData[imageCnt].Order_ID,
                                        wholeData.PriceImageData[imageCnt].JobID,
                                        wholeData.PriceImageData[imageCnt].SubOrder_ID));
                                    wholeData.PriceImageData[imageCnt].IsExecute = false;
                                    wholeData.PriceImageData[imageCnt].IsTaxSet = false;
                                    wholeData.PriceImageData[imageCnt].Item[0].State = ePriceState.PRICE_IMAGE_IS_UnMake;
                                    wholeData.PriceImageData[imageCnt].Is38EFRcev = false;
                                    if (wholeData.PriceImageData[imageCnt].AutoSW == eAutoOnOffSW.OFF)
                                    {
                                        wholeData.PriceImageData[imageCnt].IsOrderBarDisp = false;
                                    }
                                }
                            }
                        }

                        tOrderData orderData;
                        // Loaded so that QueuePriceMessge can send the image reset for this order
                        // after the queues are cleared.
                        OrderDataAcc.LoadOrderData(em.Order_ID, out orderData);

                        // The outer state returns to LOOP first. After that, the image-creation
                        // and output queues for the order are cleared and the reset is queued, so
                        // the re-issued work goes through the normal LOOP handlers.
                        this.changeStateW(2, 16, eWholeState.PRICESHEETPRINT_LOOP);
                        m_outImageCreate.AbortClear(em.Order_ID);    //画像作成キュー削除
                        m_OD4P.AbortClear(em.Order_ID);      //DLLにオーダーを渡したが失敗してやり直す場合ここを通る
                        //変更後の設定に即時に反映するために、画像情報初期化を画像管理に送る
                        QueuePriceMessge(ref orderData);
                    }
                    else if (messageID == EvtMsg.EVENT_38E5)
                    {
                        //プリントドライバからの情報を正常系の画面遷移で、削除を行う
                        EventMessageConfirmationDisp em = (EventMessageConfirmationDisp)inEvent;
                        // During a printer change, the driver's notice is only stored on the
                        // order. The list is emptied first, so after this step it holds just this
                        // event.
                        tOrderData orderData;
                        OrderDataAcc.LoadOrderData(em.Order_ID, out orderData);
                        if (0 < orderData.orderData.changePrinterManagement.tEventMessageConfirmationDisp.Count)
                        {
                            orderData.orderData.changePrinterManagement.tEventMessageConfirmationDisp.Clear();
                        }
                        orderData.orderData.changePrinterManagement.tEventMessageConfirmationDisp.Add(em);

                        this.m_OrderLog.LogToMemory((int)eLogLevel.DEBUG,
                        string.Format("[CHANGE_PRINTER]  RECV  EVENT_38E5  state : eWholeState.PRICESHEETPRINT_CHANGE_PRINTER"));
                    }
                    else if (messageID == EvtMsg.EVENT_38E8)
                    {
                        //プリンタ変更により、用紙なし注文を強制終了させた旨を通知
                        EventMessageCloseDisp em = (EventMessageCloseDisp)inEvent;
                        // Stores this close notice as the only entry of tEventMessageCloseDisp and
                        // drops any stored EVENT_38E5 notice.
                        tOrderData orderData;
                        OrderDataAcc.LoadOrderData(em.Order_ID, out orderData);
                        if (0 < orderData.orderData.changePrinterManagement.tEventMessageConfirmationDisp.Count)
                        {
                            orderData.orderData.changePrinterManagement.tEventMessageConfirmationDisp.Clear();
                        }
                        if (0 < orderData.orderData.changePrinterManagement.tEventMessageCloseDisp.Count)
                        {
                            orderData.orderData.changePrinterManagement.tEventMessageCloseDisp.Clear();
                        }
                        orderData.orderData.changePrinterManagement.tEventMessageCloseDisp.Add(em);

                        this.m_OrderLog.LogToMemory((int)eLogLevel.DEBUG,
                                                    string.Format("[CHANGE_PRINTER]  RECV  EVENT_38E8  state : eWholeState.PRICESHEETPRINT_CHANGE_PRINTER"));
                    }
                    else if (messageID == EvtMsg.EVENT_38EF)
                    {
                        //プリンタ変更処理中の場合は、EVENT_38EFを無視する。
                        EventMessagePriceSheet em = (EventMessagePriceSheet)inEvent;
                        tOrderData orderData;
                        OrderDataAcc.LoadOrderData(em.Order_ID, out orderData);
                        // The request is processed only when isChangePrinterProcessing is false;
                        // otherwise it is dropped without re-queuing. When it is processed, it
                        // follows the same semaphore deferral as in STOP.
                        if (!orderData.orderData.changePrinterManagement.isChangePrinterProcessing)
                        {
                            this.m_OrderLog.LogToMemory((int)eLogLevel.DEBUG,
                                       string.Format("[CHANGE_PRINTER]  プリンタ変更処理中  価格シートプリント出力画像作成要求 ( EVENT_38EF )  orderID : " + em.Order_ID));
                            if (!commonGlobal.ErrAttnHDCheckSemaphoreDispFlg)
                            {
                                this.PRICESHEETPRINT_STOP____EVENT_38EF(inEvent, ref wholeData, ref screenEvent);
                            }
                            else
                            {
                                this.m_Queue.EnqueueEvent(inEvent);
                            }
                        }
                        break;
                    }
                    else if (messageID == EvtMsg.EVENT_38E6)
                    {
                        //プリンタ変更処理中の場合は、EVENT_38E6を無視する。
                        EventMessagePriceSheet em = (EventMessagePriceSheet)inEvent;
                        tOrderData orderData;
                        OrderDataAcc.LoadOrderData(em.Order_ID, out orderData);
                        // Same filter as for EVENT_38EF: the media-copy image request runs only
                        // when isChangePrinterProcessing is false.
                        if (!orderData.orderData.changePrinterManagement.isChangePrinterProcessing)
                        {
                            this.m_OrderLog.LogToMemory((int)eLogLevel.DEBUG,
                                       string.Format("[CHANGE_PRINTER]  プリンタ変更処理中  メディアコピー時の出力画像作成要求 ( EVENT_38E6 )  orderID : " + em.Order_ID));
                            this.PRICESHEETPRINT_STOP__EVENT_38E6(inEvent, wholeData);
                        }
                    }
                    else if (messageID == EvtMsg.EVENT_PRICE_IMAGE_COMPLETE)
                    {
                        //プリンタ変更処理中の場合は、EVENT_PRICE_IMAGE_COMPLETEを無視する。
                        TEvent305A em = (TEvent305A)inEvent;
                        tOrderData orderData;
                        OrderDataAcc.LoadOrderData(em.Order_ID, out orderData);
                        // The completion needs both isChangePrinterProcessing false and
                        // PriceSheetState[0] CREATED; otherwise it is dropped.
                        if (!orderData.orderData.changePrinterManagement.isChangePrinterProcessing)
                        {
                            this.m_OrderLog.LogToMemory((int)eLogLevel.DEBUG,
                                       string.Format("[CHANGE_PRINTER][" + orderData.dispData.Order_No_Disp + "]  プリンタ変更処理中  価格シートプリント出力画像作成完了 ( EVENT_PRICE_IMAGE_COMPLETE )  orderID : " + em.Order_ID));
                            // 注文受付に来ていれば実施
                            if (this.PriceSheetState[0] == ePriceSheetState.PRICESHEET_STATE_CREATED)
                            {
                                this.PRICESHEETPRINT_STOP__EVENT_PRICE_IMAGE_COMPLETE(inEvent, ref wholeData, ref screenEvent);
                            }
                        }
                    }
                    #endregion
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 全体ステートマシン テストプリント管理
        /// </summary>
        /// <param name="messageID">EvtMsg</param>
        /// <param name="inEvent">各ステートへ登録するオブジェクト</param>
        /// <param name="wholeData">tWholeData構造体</param>
        /// <param name="screenEvent">List型のobject</param>
        private void stateMachine_TESTPRINT_OUT_MANAGEMENT(EvtMsg messageID, object inEvent, ref tWholeData wholeData, ref List<object> screenEvent)
        {
            // Test-print outer state. As with price sheets, unmatched events in TESTPRINT_LOOP
            // fall to the inner switch on state[3, 15], and any other outer state ignores every
            // event.
            switch (this.state[2, 15])
            {
                //テストプリント管理 -> ループ
                case eWholeState.TESTPRINT_LOOP:
                    // The auto, manual and select-print requests, the button, the screen end and
                    // the delete are handled in LOOP whatever the inner state is.
                    if (messageID == EvtMsg.EVENT_AUTO_TEST_PRINT)
                    {
                        //オートテスト・プリント指定
                        TESTPRINT_LOOP__EVENT_3AF5(inEvent, wholeData);
                    }
                    else if (messageID == EvtMsg.EVENT_MANUAL_TEST_PRINT)
                    {
                        //マニュアルテスト・プリント指定
                        TESTPRINT_LOOP__EVENT_3AF6(inEvent, wholeData);
                    }
                    else if (messageID == EvtMsg.EVENT_BTN_SELECT_PRINT)
                    {
                        //色指示選択・プリント指定
                        TESTPRINT_LOOP__EVENT_3AF7(inEvent, ref wholeData);
                    }
                    else if (messageID == EvtMsg.EVENT_38FD)
                    {
                        //テストプリントボタン押下
                        TESTPRINT_LOOP__EVENT_38FD(inEvent, wholeData);
                    }
                    else if (messageID == EvtMsg.EVENT_38FE)
                    {
                        //テストプリント画面終了
                        TESTPRINT_LOOP__EVENT__38FE();
                    }
                    else if (messageID == EvtMsg.EVENT_DELETE_TESTPRINT)
                    {
                        //テストプリント削除
                        TESTPRINT_LOOP__EVENT__DELETE_TESTPRINT(ref wholeData, inEvent);
                    }
                    else
                    {
                        // Inner test-print state. Only TESTPRINT_STOP acts on events.
                        switch (this.state[3, 15])
                        {
                            //テストプリント管理 -> テストプリント停止
                            case eWholeState.TESTPRINT_STOP:
                                {
                                    if (messageID == EvtMsg.TIMEOUT_TESTPRINT_ORDER)
                                    {
                                        // Processed only for an exact EventMessageTestPrint. The
                                        // timers armed below send that type, so their ticks pass
                                        // this check.
                                        if (typeof(EventMessageTestPrint) == inEvent.GetType())
                                        {
                                            this.TESTPRINT_STOP__TIMEOUT_TESTPRINT_ORDER(inEvent, ref wholeData);
                                        }
                                    }
                                    else if (messageID == EvtMsg.EVENT_38FF)
                                    {
                                        //プリンタ画像作成要求
                                        if (!wholeData.bCheckHDPause && !commonGlobal.ErrAttnHDCheckSemaphoreDispFlg)
                                        {
                                            // The image request runs only when
                                            // wholeData.bCheckHDPause and the semaphore display
                                            // flag are both clear. Otherwise it is put back on the
                                            // queue unchanged for a later pass.
                                            this.TESTPRINT_STOP__EVENT_38FF(inEvent, ref wholeData, ref screenEvent);
                                        }
                                        else
                                        {
                                            this.m_Queue.EnqueueEvent(inEvent);
                                        }
                                    }
                                    else if (this.eTestPrintStatus4[1]
                                        == eTestPrintStateLevel4.TESTPRINT_STATE_CREATED)
                                    {
                                        // Reached when eTestPrintStatus4[1] is CREATED. The
                                        // image-complete handler returns a wholeData that replaces
                                        // the caller's.
                                        if (messageID == EvtMsg.EVENT_TEST_PRINT_IMAGE_COMPLETE)
                                        {
                                            wholeData = this.TESTPRINT_STOP__EVENT_TEST_PRINT_IMAGE_COMPLETE(inEvent, wholeData);
                                        }
                                        else
                                        {
                                            // Any other event while the image is CREATED arms a
                                            // 1000 ms TIMEOUT_TESTPRINT_ORDER. The order then
                                            // keeps moving through the timeout handler even if no
                                            // image request has arrived.
                                            EventMessageTestPrint em = new EventMessageTestPrint();
                                            em.MessageID = EvtMsg.TIMEOUT_TESTPRINT_ORDER;

                                            // 画像作成要求未来信していてもタイマーで処理継続
                                            this.m_Timer.TimerStart(
                                                            eTimerNumber.Timer_TIMEOUT_TESTPRINT_ORDER,
                                                            1000,
                                                            em);
                                        }
                                    }
                                    else
                                    {
                                        //テストプリント画像作成が作成中ならタイマーセット
                                        EventMessageTestPrint em = new EventMessageTestPrint();
                                        // When the status is not CREATED, any event not matched
                                        // above also arms the same 1000 ms timeout, so processing
                                        // resumes from the timer tick. Each such event calls
                                        // TimerStart again.
                                        em.MessageID = EvtMsg.TIMEOUT_TESTPRINT_ORDER;

                                        this.m_Timer.TimerStart(
                                        eTimerNumber.Timer_TIMEOUT_TESTPRINT_ORDER,
                                        1000,
                                        em);
                                    }
                                }
                                break;

                            default: break;
                        }
                    }
                    break;
                default: break;
            }
        }

        /// <summary>
        /// 全体ステートマシン アクセサリー管理
        /// </summary>
        /// <param name="messageID">EvtMsg</param>
        /// <param name="inEvent">各ステートへ登録するオブジェクト</param>
        /// <param name="wholeData">tWholeData構造体</param>
        /// <param name="screenEvent">List型のobject</param>
        private void stateMachine_WGPOS(EvtMsg messageID, object inEvent, ref List<object> screenEvent, ref tWholeData wholeData)
        {
            // Both cases do nothing, so every event reaching this dispatcher is ignored whatever
            // state[2, 17] holds. In this signature screenEvent comes before wholeData, the
            // reverse of the other dispatchers.
            switch (this.state[2, 17])
            {
                case eWholeState.WGPOS_MANAGEMENT_PROCESSING:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Startup reconciliation, and the order of calls matters. wholeData is first assigned by
        /// wholeDataValidityCheck, after the in-process and result checks, and
        /// opeScrnValValidityCheck and every deletion step then read it. Saving happens only after
        /// all deletions, and deleteDB, created here, is closed last.
        /// </summary>
        private void OrderDataValidityCheck(out tWholeData wholeData, OprationScreenValue opeScrnVal, string fileName, WholeStateMachine WSM)
        {

            // The count is taken from opeScrnVal before any of the checks below change its result
            // list.
            String output = String.Format("=DataChk= ResultNum({0})", opeScrnVal.opeScrnData.orderResult.Count);
            CCommonLog.ctrCommonLog.LogToMemory((int)eLogLevel.ERROR, output);

            //・ 最後正常終了時のＤＢをロードする
            tWholeData wholeDataInDB = new tWholeData();
            // wholeDataInDB holds the data saved in fileName. The in-process and result checks
            // compare it with opeScrnVal and collect records into deleteDB, and
            // wholeDataValidityCheck builds the returned wholeData from both.
            XmlAccess.XMLFile2Struct<tWholeData>(fileName, out wholeDataInDB);

            //----- 「処理中の注文」と「ウインドウ操作用預かりデータ」の比較(Close漏れデータをウインドウ操作用から消去)
            manageOrderData deleteDB = new manageOrderData();

            // 処理中の注文
            this.checkInProcessOrder(wholeDataInDB, opeScrnVal, WSM, deleteDB);

            // 履歴データ
            this.checkResultOrder(wholeDataInDB, opeScrnVal, deleteDB);

            // Acc
            this.wholeDataValidityCheck(out wholeData, opeScrnVal, wholeDataInDB);

            // OpeScrn
            this.opeScrnValValidityCheck(wholeData, opeScrnVal);

            //---------- 上記で追加したキューで不要なフォルダ削除
            try 
            {
                // An IOException from this step is logged with its stack trace, and the remaining
                // clean-up steps still run.
                this.deleteDbAndFolderData(ref wholeData, opeScrnVal, deleteDB);
            }
            catch(IOException ioe)
            {
                this.m_OrderLog.LogToMemory((int)eLogLevel.ERROR, string.Format("OrderDataValidityCheck() Exception : {0} : {1}",
                                                ioe.Message, ioe.GetType()));
                CCommonLog.putLogStackTrace(this.m_OrderLog, ioe.StackTrace);
            }

            //ProdListPrint-iniで無効にしてあるプリンタの注文を削除
            this.InvalidPrinterName(ref wholeData, opeScrnVal, deleteDB);

            // EZControlのOrdersTmpフォルダ配下の空フォルダの削除
            deleteEzControllerOrdersTmpFolder(opeScrnVal);

            // 消せるデータの消去
            this.deleteDb(wholeData, opeScrnVal, deleteDB);
            // ComTxData-,ComRxData-,ResultImage-,ResultXML-
            this.deleteUndeltedOrder(wholeData, opeScrnVal, deleteDB);

            //・ 上記で淘汰したＤＢをプログラムの終了時のためセーブする
            //--- WholeDataのSAVE
            this.saveWholeData(wholeData);

            //--- OpeScenarioDataのSAVE
            opeScrnVal.saveOpeScrnData();

            //・ 準備しておいたDBの終了
            deleteDB.closeDB();
        }

        /// <summary>
        /// EZControlのOrdersTmpフォルダ配下の空フォルダの削除
        /// 処理中の注文がない場合のみ
        /// </summary>
        /// <param name="opeScrnVal"></param>
        private static void deleteEzControllerOrdersTmpFolder(OprationScreenValue opeScrnVal)
        {
            // Runs only when no order is in process, so this method removes scan-image contents
            // only while nothing is active.
            if (opeScrnVal.opeScrnData.orderInProcess.Count == 0)
            {
                try
                {
                    string scanImagePath = CCommonConfigXml.getFullScanImageFolderPath();
                    DirectoryInfo di = new DirectoryInfo(scanImagePath);
                    // The subdirectory list is read before the files are deleted. Top-level files
                    // are removed first, then each subfolder with all its contents.
                    DirectoryInfo[] dir = di.GetDirectories();

                    //フォルダ内のファイル（cdf,glx）を削除する
                    FileInfo[] remainFiles = di.GetFiles();
                    for (int j = 0; j < remainFiles.Length; ++j)
                    {
                        try
                        {
                            // Each file has its own try, so a locked or missing file is logged and
                            // the remaining files are still deleted.
                            System.IO.File.Delete(remainFiles[j].FullName);
                        }
                        catch (Exception err)
                        {
                            CCommonLog.ctrCommonLog.LogToMemory((int)eLogLevel.ERROR,
                                   string.Format("Exception : {0} : {1}", err.Message, err.GetType().ToString()));
                            CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, err.StackTrace);
                        }
                    }

                    //オーダーフォルダを削除する
                    for (int i = 0; i < dir.Length; ++i)
                    {
                        try
                        {
                            // Recursive delete. A failure on one order folder is logged and the
                            // loop moves on to the next.
                            System.IO.Directory.Delete(dir[i].FullName, true);
                        }
                        catch (Exception err)
                        {
                            CCommonLog.ctrCommonLog.LogToMemory((int)eLogLevel.ERROR,
                                   string.Format("Exception : {0} : {1}", err.Message, err.GetType().ToString()));
                            CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, err.StackTrace);
                        }
                    }
                }
                catch (Exception err)
                {
                    // Reached when the folder itself cannot be listed, for example a
                    // DirectoryNotFoundException when the configured path does not exist.
                    CCommonLog.ctrCommonLog.LogToMemory((int)eLogLevel.ERROR,
                        string.Format("Exception : {0} : {1}", err.Message, err.GetType().ToString()));
                    CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, err.StackTrace);
                }
            }
        }

        /// <summary>
        /// 消せるデータの消去 正常データの中にCloseされていないORDERデータはここで消される。
        /// </summary>
        /// <param name="wholeData"></param>
        /// <param name="opeScrnVal"></param>
        /// <param name="deleteDB"></param>
        private void deleteDb(tWholeData wholeData, OprationScreenValue opeScrnVal, manageOrderData deleteDB)
        {
            try
            {
                List<string> DBOrderList;
                // Every order ID in the database is compared with the order IDs in
                // wholeData.acqImage and wholeData.ResultAcqImage, and an ID found in neither is
                // deleted with its folder. Example: the DB holds A, B and C, acqImage has A,
                // ResultAcqImage has C, so only B is deleted.
                deleteDB.selectOrderDataAllOrderID(out DBOrderList);
                // 各ステート管理にOrderIDが無い場合、ＤＢ情報削除

                for (int i = 0; i < DBOrderList.Count; ++i)
                {
                    // isFind is reset for each database order, and a match in either list keeps
                    // that order.
                    bool isFind = false;
                    {
                        for (int j = 0; j < wholeData.acqImage.Count; ++j)
                        {
                            if (DBOrderList[i] == wholeData.acqImage[j].Order_ID)
                            {
                                isFind = true;
                                break;
                            }
                        }
                    }
                    {
                        for (int j = 0; j < wholeData.ResultAcqImage.Count; ++j)
                        {
                            if (DBOrderList[i] == wholeData.ResultAcqImage[j].Order_ID)
                            {
                                isFind = true;
                                break;
                            }
                        }
                    }

                    // Mode 1 is passed here, while InvalidPrinterName passes 2 for its deletions.
                    if (isFind == false)
                    {
                        // DB情報とフォルダを削除する。
                        deleteDbAndFolderData_sub1(deleteDB, DBOrderList[i], ref wholeData, opeScrnVal, 1);
                    }
                }

            }
            catch (Exception err)
            {
                // Any exception stops the remaining comparisons, so orders not yet reached are not
                // deleted by this call.
                this.m_OrderLog.LogToMemory((int)eLogLevel.ERROR, "deleteDb() : " + err.Message + " : " + err.GetType());
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(this.m_OrderLog, err.StackTrace);
            }

        }

        /// <summary>
        /// ProdListPrint-iniで無効にしてあるプリンタの注文を削除
        /// </summary>
        /// <param name="wholeData"></param>
        /// <param name="opeScrnVal"></param>
        /// <param name="deleteDB"></param>
        private void InvalidPrinterName(ref tWholeData wholeData, OprationScreenValue opeScrnVal, manageOrderData deleteDB)
        {
            //すべてのプリンタ一覧情報
            ALLPRNXML allPrinterInfo;
            // The printer list is read from the path returned by CRegAcc.getAllPrinterInfoPath(),
            // and every acqImage order is checked against it.
            XmlAccess.XMLFile2Struct<ALLPRNXML>(CRegAcc.getAllPrinterInfoPath(), out allPrinterInfo);

            // Walks acqImage from the end, so that if deleting an order removes its entry, the
            // indexes not yet visited still point at the same orders.
            for (int i = wholeData.acqImage.Count - 1; 0 <= i; --i)
            {
                //メディアアウト情報
                PrintCH_Settings setting = new PrintCH_Settings();
                m_manageOrderData.selectPrintCH_SettingsToStruct(wholeData.acqImage[i].Order_ID, ref setting);

                // validFlg counts matches between the order's paper types and the printer list.
                // The order is kept only if this count reaches the number of paper types.
                int validFlg = 0;
                try
                {
                    // When the media channel ID is 30, no matching is done and validFlg stays 0.
                    // Such an order is kept only if it has no paper types.
                    if (30 != setting.m_FInput_Media_Type.m_FInput_Media_CHSID)
                    {
                        // The debug logging reads element 0 of several lists. An empty list throws
                        // here, and the catch below turns that into validFlg 0.
                        this.m_OrderLog.LogToMemory((int)eLogLevel.DEBUG, "InvalidPrinterName() : GroupName = " + setting.m_FPaper_Setting.m_VGroup_Name[0]);
                        for (int j = 0; j < setting.m_FPaper_Setting.m_VPaper_Type.Count; ++j)
                        {
                            if (setting.m_FPaper_Setting.m_VPaper_Type[j].m_VCustom_MachineTypeName.Count == 0)
                            {
                                this.m_OrderLog.LogToMemory((int)eLogLevel.DEBUG, "InvalidPrinterName() : マシン名無し  :" + setting.m_FPaper_Setting.m_VPaper_Type[j].m_VPaperName[0]);
                            }
                            else
                            {
                                this.m_OrderLog.LogToMemory((int)eLogLevel.DEBUG, "InvalidPrinterName() : " + setting.m_FPaper_Setting.m_VPaper_Type[j].m_VCustom_MachineTypeName[0] + " :" + setting.m_FPaper_Setting.m_VPaper_Type[j].m_VPaperName[0]);
                            }
                        }

                        for (int j = 0; j < setting.m_FPaper_Setting.m_VPaper_Type.Count; ++j)
                        {
                            //OutPrnList( NX S 等 のインデックス)
                            for (int p_Printer = 0; p_Printer < allPrinterInfo.m_VPrinters_Info.Count; ++p_Printer)
                            {
                                // A paper type with a machine name is matched by machine name,
                                // then by paper name against each paper on that printer. A paper
                                // type without one is matched by group name only, one count per
                                // matching printer.
                                if (0 < setting.m_FPaper_Setting.m_VPaper_Type[j].m_VCustom_MachineTypeName.Count)
                                {
                                    //---- マシン名指定系
                                    //選択されたプリンタ（CHに保存してある）とマシン名比較
                                    if ((0 < allPrinterInfo.m_VPrinters_Info[p_Printer].m_VCustom_MachineTypeName.Count) &&
                                        (setting.m_FPaper_Setting.m_VPaper_Type[j].m_VCustom_MachineTypeName[0] == allPrinterInfo.m_VPrinters_Info[p_Printer].m_VCustom_MachineTypeName[0]))
                                    {
                                        for (int p_Paper = 0; p_Paper < allPrinterInfo.m_VPrinters_Info[p_Printer].m_VPaper_Info.Count; ++p_Paper)
                                        {
                                            //用紙名比較
                                            if (setting.m_FPaper_Setting.m_VPaper_Type[j].m_VPaperName[0] == allPrinterInfo.m_VPrinters_Info[p_Printer].m_VPaper_Info[p_Paper].m_FPaperName)
                                            {

                                                // Counts once for every printer paper with the same
                                                // name, so a paper type found on two matching
                                                // printers adds 2.
                                                ++validFlg;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    //---- グループ名指定系
                                    //グループ名
                                    if ((0 < allPrinterInfo.m_VPrinters_Info[p_Printer].m_VGroupName.Count) &&
                                        (setting.m_FPaper_Setting.m_VGroup_Name[0] == allPrinterInfo.m_VPrinters_Info[p_Printer].m_VGroupName[0]))
                                    {
                                        ++validFlg;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception err)
                {
                    this.m_OrderLog.LogToMemory((int)eLogLevel.ERROR, "InvalidPrinterName() : " + err.Message + " : " + err.GetType());
                    ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(this.m_OrderLog, err.StackTrace);
                    // A settings error resets the count, so the order is treated as having no
                    // valid printer and is deleted if it has any paper type.
                    validFlg = 0;
                }
                this.m_OrderLog.LogToMemory((int)eLogLevel.DEBUG, "InvalidPrinterName() : validFlg=" + validFlg.ToString());

                //タブとプリンタの組み合わせが無くなっていれば消す
                //マシンなし/用紙なしは判定していない
                if (validFlg < setting.m_FPaper_Setting.m_VPaper_Type.Count)
                {
                    // Example: two paper types, each matched once, give validFlg 2, which is not
                    // below 2, so the order stays. If only one matched, 1 < 2 and the order's data
                    // and folder are deleted with mode 2.
                    deleteDbAndFolderData_sub1(deleteDB, wholeData.acqImage[i].Order_ID, ref wholeData, opeScrnVal, 2);
                }
            }
        }
        #endregion
    }
}
