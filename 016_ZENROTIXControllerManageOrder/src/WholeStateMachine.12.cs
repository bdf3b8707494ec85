/*
 * Handles a price-sheet image-creation request event for one order, from waiting for the normal
 * print destination through to dispatching the image request. For a normal print destination it
 * either re-delivers the event through a timer or the queue, or goes on once the destination is
 * known or the tries run out. It then finds or creates the order's entry in
 * wholeData.PriceImageData and fills its print count, price setting and screen display data once
 * per entry. Finally it calls one request routine chosen by print type. Errors become a
 * damage-notify event, an error display, a dispenser-error state or a one-second
 * EVENT_TIMEOUT_PRICESHEET timer.
 */
using System;
using System.Collections.Generic;

using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.TalmevexException;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;
using PriceSettingIf = OutImageCreate.Price.PriceSettingIf.PriceSettingIf;
using priceSheetIf = ZENROTIX.OutImageCreate.Price.PriceSheet.PriceSheetIf;

namespace ZENROTIX.Controller.ManageOrder
{
    public partial class WholeStateMachine
    {
        //**********************************
        //
        //ID=38EF 価格シート番号IF-出力画像作成 - 停止処理 - プリント
        //
        //**********************************
        private void PRICESHEETPRINT_STOP____EVENT_38EF(object inEvent,
                                                    ref tWholeData wholeData,
                                                    ref List<object> screenEvent)
        {
            // These three locals are declared outside the try so the catch handlers at the end can
            // still read them. If an exception is raised before the order is loaded or an entry
            // chosen, they keep these starting values, and imageIndex stays 0.
            tOrderData OrderData = new tOrderData();
            string orderID = string.Empty;
            int imageIndex = 0;

            try
            {
                // The cast requires inEvent to be an EventMessagePriceSheet. Any other object
                // raises InvalidCastException, which only the final general catch handles: it logs
                // the error and starts the one-second price-sheet timeout timer.
                EventMessagePriceSheet evtStruct = (EventMessagePriceSheet)inEvent;

                // A null Order_ID skips all processing and only writes a log line. No entry is
                // created and nothing is re-queued for it.
                if (evtStruct.Order_ID != null)
                {
                    //// オーダーIDの読み込み
                    orderID = evtStruct.Order_ID;

                    // Everything below reads the order's flags, switches, print output table and
                    // display data from this loaded OrderData, so the load must come before the
                    // FAD check and the destination wait.
                    OrderDataAcc.LoadOrderData(orderID, out OrderData);

                    // FADの通常プリント送出用にオーダ指示書のイベント情報を保持する。
                    if (OrderData.orderData.IsFAD)
                    {
                        // Clearing before adding keeps exactly one stored event for a FAD order.
                        // This matters because the same event can come back here many times
                        // through the wait timer or the queue, and each pass would otherwise
                        // append another copy.
                        OrderData.orderData.DispenserInfo.tEventMessagePriceSheet.Clear();
                        OrderData.orderData.DispenserInfo.tEventMessagePriceSheet.Add(evtStruct);
                    }

                    //// 通常プリントの出力先が決定するまで待つ
                    try
                    {
                        // The wait for a print destination applies only when the distribution-unit
                        // setting is 0. With any other value the try count is neither checked nor
                        // reset, and processing goes straight on to image creation.
                        if (CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FDistribution_Unit == 0)
                        {
                            // Only orders with print output or index output switched on need a
                            // destination. Orders with both switched off skip the wait and reach
                            // the counter reset below.
                            if ((eOnOff)1 == OrderData.orderData.OutPrintSw || (eOnOff)1 == OrderData.orderData.OutIndexSw)
                            {
                                // While the stored try count is below PRICESHEET_TRY_COUNT the
                                // handler may still defer the event. Once the count reaches the
                                // limit, the else branch logs a time-over message and processing
                                // continues without a known destination, so an undecided
                                // destination can only delay the image a bounded number of times.
                                if (PRICESHEET_TRY_COUNT > OrderData.orderData.PriceSheetTryCount)
                                {
                                    // The destination counts as undecided when the output table is
                                    // empty or its first entry has an empty IP address. The ||
                                    // short-circuits, so [0] is read only when the table has at
                                    // least one entry.
                                    if (OrderData.printOutImageTbl.Count == 0 || string.Empty == OrderData.printOutImageTbl[0].ipAddress)
                                    {
                                        // If IsTimerEnqueue allows it, the same event is attached
                                        // to the wait timer and comes back after
                                        // PRICESHEET_TRY_TIMEOUT. Otherwise the event is put
                                        // straight back on the queue, which retries it without
                                        // that delay.
                                        if (m_Timer.IsTimerEnqueue(eTimerNumber.Timer_WAIT_PRINT_DISTRIBUT))
                                        {
                                            m_Timer.TimerStart(eTimerNumber.Timer_WAIT_PRINT_DISTRIBUT, PRICESHEET_TRY_TIMEOUT, (object)evtStruct);
                                        }
                                        else
                                        {
                                            m_Queue.EnqueueEvent((object)evtStruct);
                                        }

                                        // The try count is raised before the early return, so this
                                        // counts toward the PRICESHEET_TRY_COUNT limit. The return
                                        // leaves every later step, including entry creation, for
                                        // the re-delivered event.
                                        OrderData.orderData.PriceSheetTryCount++;
                                        return;
                                    }
                                    else
                                    {
                                        // Reached once a destination is known. The log records the
                                        // first output entry's IP address for the order.
                                        m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET][{0}] 通常プリント出力先決定 : IPAddress = {1}, Order_ID = {2}",
                                            OrderData.dispData.Order_No_Disp, OrderData.printOutImageTbl[0].ipAddress, evtStruct.Order_ID));
                                    }
                                }
                                else
                                {
                                    // TryCountをオーバー
                                    m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET][{0}] 通常プリント出力先未決定 Time Over : OrderID={1}, Try Count = {2}",
                                       OrderData.dispData.Order_No_Disp, evtStruct.Order_ID, OrderData.orderData.PriceSheetTryCount));
                                }
                            }
                            // The count is reset whenever the wait ends here, whether no output
                            // needed a destination, a destination was found, or the limit was
                            // reached. A later request for the same order then starts again from
                            // zero tries.
                            OrderData.orderData.PriceSheetTryCount = 0;
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception inside the waiting step is logged with its stack trace but
                        // does not stop the handler. Processing continues to image creation as if
                        // the wait had finished.
                        m_OrderLog.LogToMemory(0, string.Format("[PRICESHEET] PRICESHEETPRINT_STOP____EVENT_38EF() 通常プリント出力先決定待ち処理 Exception {1} : orderID={0}", orderID, ex.Message));
                        CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                    }

                    m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET] RECV messageID == EvtMsg.EVENT_38EF ( Meke Image Req ) : OrderID={0}", evtStruct.Order_ID));

                    ////
                    //// 出力画像作成要求 ( EvtMsg.EVENT_38EF ) 受信フラグオン
                    ////

                    if (wholeData.PriceImageData.Count == 0)
                    {
                        // With an empty list a new entry is appended and used directly. No search
                        // or duplicate cleanup is needed because this is the only entry.
                        wholeData.PriceImageData.Add(new tWholeDataPriceImage());
                        imageIndex = wholeData.PriceImageData.Count - 1;
                        wholeData.PriceImageData[imageIndex].Order_ID = evtStruct.Order_ID;
                    }
                    else
                    {
                        // The search looks for an entry with this Order_ID whose Is38EFRcev flag
                        // is still false, meaning an entry prepared earlier for this order that
                        // has not yet taken a request. Entries already marked as received are
                        // passed over.
                        bool isExist = false;

                        // オーダーIDが存在（同じオーダーIDでイベントを立ち上げている。）するか
                        for (int ii = 0; ii < wholeData.PriceImageData.Count; ii++)
                        {
                            if (wholeData.PriceImageData[ii].Order_ID == evtStruct.Order_ID && !wholeData.PriceImageData[ii].Is38EFRcev)
                            {
                                // Only the first matching entry is claimed: its index becomes
                                // imageIndex, its received flag is set, and the break stops the
                                // loop. An entry with a SubOrder_ID is logged as the plural-order
                                // case, and one without as the single case.
                                isExist = true;
                                imageIndex = ii;
                                wholeData.PriceImageData[ii].Is38EFRcev = true;

                                if (string.IsNullOrEmpty(wholeData.PriceImageData[ii].SubOrder_ID))
                                {
                                    // 自身が単数オーダー場合
                                    m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET] 出力画像作成要求 ( EvtMsg.EVENT_38EF ) 受信フラグオン  Order ID : {0}", wholeData.PriceImageData[ii].Order_ID));
                                }
                                else
                                {
                                    // 自身が複数オーダー場合
                                    m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET] 複数オーダー価格シート出力画像作成要求 ( EvtMsg.EVENT_38EF ) 受信フラグオン  Order ID : {0}", wholeData.PriceImageData[ii].Order_ID));
                                }
                                break;
                            }
                        }

                        // This branch runs when no unclaimed entry exists for this order. Either
                        // there is none with this ID at all, or every one already took a request.
                        // A new entry is appended first, and the steps below then remove surplus
                        // single-order entries with the same ID.
                        if (!isExist)
                        {
                            wholeData.PriceImageData.Add(new tWholeDataPriceImage());
                            imageIndex = wholeData.PriceImageData.Count - 1;
                            wholeData.PriceImageData[imageIndex].Order_ID = evtStruct.Order_ID;

                            // 複数オーダー処理にて、同じＩＤのオーダーが増えるので、余分に作成されたProceImageDataを破壊する。
                            // カウントアップ
                            uint cntImg = 0;
                            // The count includes the entry just appended. For example, one earlier
                            // claimed entry for order A plus the new one gives cntImg = 2.
                            for (int ii = 0; ii < wholeData.PriceImageData.Count; ii++)
                            {
                                if (wholeData.PriceImageData[ii].Order_ID == evtStruct.Order_ID)
                                {
                                    cntImg++;
                                }
                            }

                            // 単一オーダー対策処理
                            if (cntImg > 1)
                            {
                                // Lowering the count by one leaves room for one entry to survive
                                // the removal loop. In the example, cntImg falls from 2 to 1.
                                cntImg--;
                                // 削除
                                int cnt = wholeData.PriceImageData.Count - 1;
                                // The scan runs from the end, so RemoveAt never shifts an index
                                // the loop has yet to visit, and the newest entries go first. In
                                // the example the new last entry, which has no SubOrder_ID, is
                                // removed, cntImg falls to 0 and the loop stops, leaving the
                                // earlier entry.
                                for (int ii = cnt; ii >= 0; ii--)
                                {
                                    if (wholeData.PriceImageData[ii].Order_ID == evtStruct.Order_ID)
                                    {
                                        // Only entries without a SubOrder_ID are removed. Entries
                                        // tied to a sub-order are kept, but they still lower
                                        // cntImg, so they use up part of the removal budget.
                                        if (string.IsNullOrEmpty(wholeData.PriceImageData[ii].SubOrder_ID))
                                        {
                                            wholeData.PriceImageData.RemoveAt(ii);
                                        }

                                        cntImg--;
                                        if (cntImg <= 0)
                                        {
                                            break;
                                        }
                                    }
                                }

                                // インデックスの再取得
                                bool isFind = false;
                                // Removals shift positions, so the index taken when the entry was
                                // appended can no longer be trusted. The first remaining entry
                                // with this Order_ID becomes the working entry.
                                for (int ii = 0; ii < wholeData.PriceImageData.Count; ii++)
                                {
                                    if (wholeData.PriceImageData[ii].Order_ID == evtStruct.Order_ID)
                                    {
                                        imageIndex = ii;
                                        isFind = true;
                                        break;
                                    }
                                }

                                // If no entry with this ID is left, the last entry in the list is
                                // used instead. The Order_ID assignment further down then sets
                                // that entry to this order.
                                if (!isFind)
                                {
                                    imageIndex = wholeData.PriceImageData.Count - 1;
                                }
                            }
                        }
                    }

                    // オーダー確認表示の削除
                    DeleteConfirmationDisp(ref wholeData, orderID);

                    // Setting Order_ID again keeps the chosen entry tied to this order on every
                    // path, including the fallback that took the last entry in the list.
                    wholeData.PriceImageData[imageIndex].Order_ID = evtStruct.Order_ID;

                    //// ジョブIDの決定
                    wholeData.PriceImageData[imageIndex].JobID = wholeData.GetJobID_PricePrint();

                    //// 価格シートアイテムにデータを詰める
                    if (wholeData.PriceImageData[imageIndex].Item.Count == 0)
                    {
                        // Later steps read and write Item[0].State, so an entry that has no items
                        // gets one here. An entry that already has items keeps them.
                        wholeData.PriceImageData[imageIndex].Item.Add(new tWholeDataPriceImage_Item());
                    }

                    //// EVENT_38EFに記入した情報をPrint_CH_Settingsから取る処理が必須
                    // EVENT_38EFから流してくるStructureがNG
                    // DB.dllStructureを作りし直す作業しなければいけないため、故に、DBからで取る必要がある。

                    //// オーダＩＤによるXmlAccessのインスタンスの生成
                    CONFIGXML configXml = new CONFIGXML();
                    // Media copy and re-price print entries carry their own print-channel settings
                    // and use those. For every other print type, the config XML and print-channel
                    // settings are read from the stored order by Order_ID. If either read fails,
                    // the handler returns without an error display, leaving the entry and its new
                    // JobID in place.
                    PrintCH_Settings printChData = new PrintCH_Settings();

                    if (wholeData.PriceImageData[imageIndex].PrintType != ePrintType.MEDIA_COPY && wholeData.PriceImageData[imageIndex].PrintType != ePrintType.PRINT_RE_PRICEPRINT)
                    {
                        if (!m_manageOrderData.selectConfigXmlToStruct(evtStruct.Order_ID, out configXml))
                        {
                            //// Orderのデータから取得出来ない時はそこでプログラムを抜ける。
                            return;
                        }

                        if (!m_manageOrderData.selectPrintCH_SettingsToStruct(evtStruct.Order_ID, ref printChData))
                        {
                            //// Orderのデータから取得出来ない時はそこでプログラムを抜ける。
                            return;
                        }
                    }
                    else if (wholeData.PriceImageData[imageIndex].PrintType == ePrintType.MEDIA_COPY)
                    {
                        // For these two types configXml stays a freshly constructed instance. That
                        // is why the later read of the pricing-sheet print count first checks that
                        // its list is not empty.
                        printChData = wholeData.PriceImageData[imageIndex].MediaCopyImg.PrintChStruct;
                    }
                    else
                    {
                        printChData = wholeData.PriceImageData[imageIndex].RePrintImg.PrintChStruct;
                    }

                    // 継続課金情報取得
                    if (CENetSetting.Info4)
                    {
                        // When CENetSetting.Info4 is set, the print-channel settings are stored in
                        // m_PrintChData3401 only if that list is empty. A repeated request for the
                        // same order does not add a second copy.
                        if (OrderData.m_PrintChData3401.Count == 0)
                        {
                            OrderData.m_PrintChData3401.Add(printChData);
                        }
                    }

                    // IsOrderBarDisp is set once the display setup below finishes, on both the
                    // AUTO and the non-AUTO path. A re-queued or re-timed event for the same entry
                    // therefore skips this whole block and goes straight to image creation.
                    if (!wholeData.PriceImageData[imageIndex].IsOrderBarDisp)
                    {
                        //// イベントメッセージStructureで記入されている情報をそのまま入れる
                        //// 不足していた情報を記入
                        wholeData.PriceImageData[imageIndex].AutoSW = evtStruct.AutoSW;
                        // In AUTO mode the print count and price setting come straight from the
                        // event, not from the stored configuration. That lets the order bar be
                        // registered from the received barcode data.
                        if (evtStruct.AutoSW == eAutoOnOffSW.AUTO)
                        {
                            //// バーコードデータ（WGPromo）受信後、「AUTO」にて、オーダーバー登録を行う。
                            //// 価格シート印刷依頼情報としてPrintNumを格納
                            wholeData.PriceImageData[imageIndex].PrintNum = evtStruct.PrintRept;

                            //// 価格シートアイテムに価格タイプを格納する
                            wholeData.PriceImageData[imageIndex].PriceSetting = evtStruct.priceSetting;

                            ///////////////////////////////////////////////////////////////////////
                            // 表示動作 開始
                            ///////////////////////////////////////////////////////////////////////
                            // 単数オーダ
                            if (wholeData.PriceImageData[imageIndex].PrintType != ePrintType.PLURAL_LABELINDEX &&
                                wholeData.PriceImageData[imageIndex].PrintType != ePrintType.PLURAL_MEDIA &&
                                wholeData.PriceImageData[imageIndex].PrintType != ePrintType.PRINT_PLURAL_LABELINDEX &&
                                wholeData.PriceImageData[imageIndex].PrintType != ePrintType.PRINT_PLURAL_MEDIA)
                            {
                                // Single-order print types turn on the price icon. For media copy
                                // the display totals follow the event's repeat count: PrintRept 3
                                // gives a PRINT maxValue of 6 and a countAll of 3. Plural types
                                // leave the display data unchanged here.
                                OrderData.dispData.isPriceIcon = eIsPriceSheetEnabled.ENABLED;

                                //// 自動処理の場合の分割数によって合計枚数を増加
                                if (wholeData.PriceImageData[imageIndex].PrintType == ePrintType.MEDIA_COPY)
                                {
                                    OrderData.dispData.PRINT.maxValue = (int)evtStruct.PrintRept * 2;
                                    OrderData.dispData.countAll = (int)evtStruct.PrintRept;
                                }
                            }
                            // The display data changed above is sent to
                            // disp_0x0010_WholeStateMachine, which adds to screenEvent, so the
                            // screen reflects the AUTO registration.
                            disp_0x0010_WholeStateMachine(OrderData, ref screenEvent, true);
                        }
                        else
                        {
                            // The non-AUTO path takes the sheet count from the first pricing-sheet
                            // print entry in the config XML and the price system from the first
                            // pricing-sheet setting in the print-channel data. Each value is left
                            // unchanged when its list is empty.
                            OrderData.dispData.isPriceIcon = eIsPriceSheetEnabled.ENABLED;

                            //// WGprintheader内のPrice Sheet Printの枚数をPrintNumに格納。
                            if (configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPricing_Sheet_Print.Count > 0)
                            {
                                wholeData.PriceImageData[imageIndex].PrintNum = configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPricing_Sheet_Print[0].m_FCounts;
                            }

                            //// 価格シートアイテムに価格タイプを格納する
                            if (printChData.m_VPricingSheetPrintSetting.Count != 0)
                            {
                                wholeData.PriceImageData[imageIndex].PriceSetting = (ePriceSetting)printChData.m_VPricingSheetPrintSetting[0].m_FPriceSystem;
                            }

                            // Num is captured before the media-copy branch below overwrites
                            // PrintNum, so the later UpDateDisp call and the maxValue increase use
                            // the count set by the configuration step.
                            int Num = (int)wholeData.PriceImageData[imageIndex].PrintNum;
                            // When barcode and media share a group, SINGLE_MEDIA fixes the PRINT
                            // total at 2 and turns its display on. Other ordinary types add two
                            // per sheet: with Num 2 and an existing maxValue of 4, the new
                            // maxValue is 8. Re-price print and media copy take their counts from
                            // the event instead.
                            if (OrderData.dispData.mediaGroup == eOpeScreenOrderMediaGroup.MediaGroupSame)
                            {
                                if (wholeData.PriceImageData[imageIndex].PrintType != ePrintType.PRINT_RE_PRICEPRINT &&
                                   wholeData.PriceImageData[imageIndex].PrintType != ePrintType.MEDIA_COPY)
                                {
                                    if (wholeData.PriceImageData[imageIndex].PrintType == ePrintType.SINGLE_MEDIA)
                                    {
                                        OrderData.dispData.PRINT.dispFlag = true;
                                        OrderData.dispData.PRINT.maxValue = 2;
                                    }
                                    else
                                    {
                                        OrderData.dispData.PRINT.maxValue += (Num * 2);
                                    }
                                }
                                else if (wholeData.PriceImageData[imageIndex].PrintType == ePrintType.PRINT_RE_PRICEPRINT)
                                {
                                    wholeData.PriceImageData[imageIndex].RePrintImg.PriceSheetCount = evtStruct.PrintRept;
                                }
                                else if (wholeData.PriceImageData[imageIndex].PrintType == ePrintType.MEDIA_COPY)
                                {
                                    // For media copy the event's repeat count sets PrintNum, the
                                    // entry's sheet count and the display totals. PrintRept 3
                                    // gives a maxValue of 6 and a countAll of 3, replacing any
                                    // earlier total.
                                    wholeData.PriceImageData[imageIndex].PrintNum = evtStruct.PrintRept;
                                    wholeData.PriceImageData[imageIndex].MediaCopyImg.PriceSheetCount = evtStruct.PrintRept;

                                    //// 自動処理の場合の分割数によって合計枚数を増加
                                    OrderData.dispData.PRINT.maxValue = (int)evtStruct.PrintRept * 2;
                                    OrderData.dispData.countAll = (int)evtStruct.PrintRept;
                                }
                            }
                            else
                            {
                                // バーコードデータがメディアと別グループならば、表示せず
                                if (wholeData.PriceImageData[imageIndex].IsMedia)
                                {
                                    // When barcode and media are in different groups and the entry
                                    // is media, a new order ID is issued as the sub-order. It gets
                                    // the priority shared with the plural order and is shown as
                                    // its own order bar with the entry's print count. orderID is
                                    // also switched to the entry's Order_ID, which the work-state
                                    // check and the request calls below use.
                                    eOrderKind orderKind = eOrderKind.NORMAL_ORDER;

                                    string subOrderID = GetNewOrderID();

                                    wholeData.PriceImageData[imageIndex].SubOrder_ID = subOrderID;
                                    orderID = wholeData.PriceImageData[imageIndex].Order_ID;

                                    // 価格シートが複数オーダーの選択時は、ALLオーダーのPRIORITYと一致させる必要がある。
                                    wholeData.PriceImageData[imageIndex].priority = GetOrderDataPriority4PluralMedia(ref wholeData, imageIndex);
                                    eOpeScreenOrderPriority disppriority = GetDispDataPriority(wholeData.PriceImageData[imageIndex].priority);

                                    OrderBarDisp(subOrderID, ref wholeData, imageIndex, ref screenEvent, orderKind, (int)wholeData.PriceImageData[imageIndex].PrintNum, string.Empty, disppriority);

                                    // The new sub-order's data is loaded so that, for a FAD order,
                                    // the FAD flag and the price-sheet count can be copied onto
                                    // it. This keeps the dispenser information available to the
                                    // added order.
                                    tOrderData newOrderData = new tOrderData();
                                    OrderDataAcc.LoadOrderData(subOrderID, out newOrderData);

                                    // FADから送られた価格シートのオーダーであれば、Dispenser情報も格納しておく。
                                    if (OrderData.orderData.IsFAD)
                                    {
                                        newOrderData.orderData.IsFAD = OrderData.orderData.IsFAD;
                                        newOrderData.orderData.DispenserInfo.PriceSheetNum = wholeData.PriceImageData[imageIndex].PrintNum;
                                    }
                                }
                                else
                                {
                                    // A non-media entry in a separate group creates no sub-order.
                                    // Only the PRINT display flag is turned on.
                                    OrderData.dispData.PRINT.dispFlag = true;
                                }
                            }

                            ///////////////////////////////////////////////////////////////////////
                            // 表示動作 開始
                            ///////////////////////////////////////////////////////////////////////
                            // 単数オーダーの場合のみ行う  プラルの場合はPriceSheetPluralMediaReq()から  イベント上取得範囲が判定不可のため
                            if (wholeData.PriceImageData[imageIndex].PrintType != ePrintType.PLURAL_LABELINDEX &&
                                wholeData.PriceImageData[imageIndex].PrintType != ePrintType.PLURAL_MEDIA &&
                                wholeData.PriceImageData[imageIndex].PrintType != ePrintType.PRINT_PLURAL_LABELINDEX &&
                                wholeData.PriceImageData[imageIndex].PrintType != ePrintType.PRINT_PLURAL_MEDIA)
                            {
                                // Num is passed as both the first and last count arguments, with
                                // zero for the three in between. Only single-order types are
                                // updated here.
                                UpDateDisp(ref OrderData, Num, ref screenEvent, 0, 0, 0, Num);
                            }

                            disp_0x0010_WholeStateMachine(OrderData, ref screenEvent, true);
                            // Receipt of the request is reported for orderID with the entry's
                            // price setting, after the display update. This happens only once per
                            // entry because of the IsOrderBarDisp guard.
                            CallNoticeReceiptResult(orderID,
                                                    wholeData.PriceImageData[imageIndex].PriceSetting,
                                                    true,
                                                    OrderData.orderData.Order_No_Disp);
                        }
                        // Marking the display as done makes any retry of this event skip the count
                        // and display setup above.
                        wholeData.PriceImageData[imageIndex].IsOrderBarDisp = true;
                    }

                    #region 価格シートに記入

                    /////////////////////////////////////////
                    // 価格シートイベント処理
                    /////////////////////////////////////////
                    for (int ii = 0; ii < wholeData.PriceImageData.Count; ii++)
                    {
                        // The surrounding loop always ends in a break, so this body runs at most
                        // once, for the entry at imageIndex. If IsUnMake reports the order is not
                        // in a workable state, the else branch starts the one-second price-sheet
                        // timeout timer instead of creating the image.
                        if (IsUnMake(ref wholeData, orderID))
                        {
                            //// 印刷箇所の情報を取得
                            ALLPRNXML allPrn;
                            // The printer information file at the registry-supplied path is read
                            // into allPrn. Every request routine below receives it.
                            XmlAccess.XMLFile2Struct(CRegAcc.getAllPrinterInfoPath(), out allPrn);

                            //// 価格情報を設定
                            PRICEXML Price = CCommonPriceXml.priceXml;
                            // The shared price data is set up with this entry's PriceSetting
                            // before any request routine builds the image.
                            priceSettingIf.SetPriceInfo(Price, wholeData.PriceImageData[imageIndex].PriceSetting);
                            List<Piece_Info> pieceInfo = new List<Piece_Info>();

                            // 通常印刷サイズの取得
                            if (wholeData.PriceImageData[imageIndex].PrintType != ePrintType.MEDIA_COPY && wholeData.PriceImageData[imageIndex].PrintType != ePrintType.PRINT_RE_PRICEPRINT)
                            {
                                // Without an orderIDs list the pieces come from this order alone.
                                // Otherwise the pieces of every listed order are added one after
                                // another in list order. Media copy and re-price print leave
                                // pieceInfo empty.
                                if (wholeData.PriceImageData[imageIndex].orderIDs.Count == 0)
                                {
                                    m_manageOrderData.selectPiece_InfosToStruct(evtStruct.Order_ID, out pieceInfo, false);
                                }
                                else
                                { //// 複数オーダ選択時は、上記使用せず、 wholeData.PriceImageData[imageIndex].orderIDsを用いる。
                                    for (int jj = 0; jj < wholeData.PriceImageData[imageIndex].orderIDs.Count; jj++)
                                    {
                                        List<Piece_Info> tmpInfo = new List<Piece_Info>();
                                        m_manageOrderData.selectPiece_InfosToStruct(wholeData.PriceImageData[imageIndex].orderIDs[jj], out tmpInfo, false);
                                        for (int kk = 0; kk < tmpInfo.Count; kk++)
                                        {
                                            pieceInfo.Add(tmpInfo[kk]);
                                        }
                                    }
                                }
                            }

                            //// メディアタイプとCHSIDのセット
                            List<PriceSettingIf.eInpMediaKind> mediaType = new List<PriceSettingIf.eInpMediaKind>();
                            List<uint> CHSID = new List<uint>();
                            // Each piece adds one media kind and the CHSID of its first input
                            // media type, so the two lists stay the same length and line up index
                            // by index. Every piece must have at least one input media type entry.
                            if (pieceInfo != null)
                            {
                                for (int jj = 0; jj < pieceInfo.Count; jj++)
                                {
                                    //// メディアタイプとCHSIDの取得
                                    mediaType.Add(GetInputMediaType(pieceInfo[jj], ref wholeData, imageIndex));
                                    CHSID.Add(pieceInfo[jj].m_VInput_Media_Type[0].m_FInput_Media_CHSID);
                                }
                            }

                            //// 一画像における処理最大長の取得
                            uint PieceLength = priceSheetIf.GetPaperLength(printChData.m_VPricingSheetPrintSetting[0].m_FPricingSheet, OrderData.orderData.WGPromoPrint.FormatFile);

                            // A zero paper length for the pricing-sheet format is treated as a
                            // format error. The exception is raised outside the per-type try
                            // blocks, so it goes straight to the outer handler, which sends a
                            // damage notice or shows an error display.
                            if (PieceLength == 0)
                            {
                                //// 印刷長が取得できない場合はフォーマットエラーとみなす
                                throw new talmevexIndexPrintLengthException();
                            }

                            bool reqResult = true;
                            switch (wholeData.PriceImageData[imageIndex].PrintType)
                            {
                                // All four plural print types share one path that needs a
                                // sub-order. If the entry has none yet, one is created with the
                                // shared plural priority, shown as an order bar and, for FAD
                                // orders, given the dispenser sheet count before the plural
                                // request is made.
                                case ePrintType.PLURAL_MEDIA:
                                case ePrintType.PRINT_PLURAL_MEDIA:
                                case ePrintType.PLURAL_LABELINDEX:
                                case ePrintType.PRINT_PLURAL_LABELINDEX:

                                    try
                                    {
                                        string MediaSortPath = wholeData.PriceImageData[imageIndex].MediaSortPath;
                                        string SubOrderID = wholeData.PriceImageData[imageIndex].SubOrder_ID;

                                        // プラルメディアで処理は、ここに来る。
                                        // サブオーダーなしの、画像作成は、プルラルメディアでの存在しえない。
                                        if (SubOrderID == null)
                                        {
                                            eOrderKind orderKind = eOrderKind.NORMAL_ORDER;

                                            SubOrderID = GetNewOrderID();

                                            wholeData.PriceImageData[imageIndex].SubOrder_ID = SubOrderID;

                                            // 価格シートが複数オーダーの選択時は、ALLオーダーのPRIORITYと一致させる必要がある。
                                            wholeData.PriceImageData[imageIndex].priority = GetOrderDataPriority4PluralMedia(ref wholeData, imageIndex);
                                            eOpeScreenOrderPriority disppriority = GetDispDataPriority(wholeData.PriceImageData[imageIndex].priority);

                                            OrderBarDisp(SubOrderID, ref wholeData, imageIndex, ref screenEvent, orderKind, (int)wholeData.PriceImageData[imageIndex].PrintNum, string.Empty, disppriority);

                                            m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET]  Disp 複数オーダーのオーダーバー表示 ( at 出力画像作成処理 ) Order ID : {0}", orderID));

                                            tOrderData newOrderData = new tOrderData();
                                            OrderDataAcc.LoadOrderData(SubOrderID, out newOrderData);

                                            // FADから送られた価格シートのオーダーであれば、Dispenser情報を新たに追加したオーダーにも格納しておく。
                                            if (OrderData.orderData.IsFAD)
                                            {
                                                newOrderData.orderData.IsFAD = OrderData.orderData.IsFAD;
                                                newOrderData.orderData.DispenserInfo.PriceSheetNum = wholeData.PriceImageData[imageIndex].PrintNum;
                                            }
                                        }

                                        m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET]  OrderID : {0}  SubOrderID : {1}", orderID, SubOrderID));

                                        // The plural request receives both the parent order ID and
                                        // the sub-order ID, together with the collected pieces,
                                        // the media kinds, the CHSID lists and the media sort
                                        // path.
                                        reqResult = PriceSheetPluralMediaReq(orderID,
                                                                                SubOrderID,
                                                                                pieceInfo,
                                                                                ref wholeData,
                                                                                wholeData.PriceImageData[imageIndex].JobID,
                                                                                printChData,
                                                                                allPrn, mediaType, CHSID, OrderData,
                                                                                imageIndex, MediaSortPath, ref screenEvent, PieceLength);
                                    }
                                    catch (talmevexIndexPrintLengthException ex)
                                    {
                                        // The four known exception types are raised again as new
                                        // instances of the same type, the print-length one after
                                        // logging, so that they reach the matching outer handlers.
                                        m_OrderLog.LogToMemory(0, "[PRICESHEET]" + ex.Message + " : " + ex.GetType());
                                        CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                                        throw new talmevexIndexPrintLengthException();
                                    }
                                    catch (talmevexOrderDispenserDistributionException ex)
                                    {
                                        throw new talmevexOrderDispenserDistributionException(ex.Message);
                                    }
                                    catch (talmevexOrderStateMachineException ex)
                                    {
                                        throw new talmevexOrderStateMachineException(ex.Message);
                                    }
                                    catch (talmevexOrderNotExistsDistributionDispenserException ex)
                                    {
                                        throw new talmevexOrderNotExistsDistributionDispenserException(ex.Message);
                                    }
                                    catch (Exception ex)
                                    {
                                        // Any other failure of the request is logged and turned
                                        // into the one-second Timer_TIMEOUT_PRICESHEET_ORDER timer
                                        // carrying an EVENT_TIMEOUT_PRICESHEET message. The break
                                        // leaves the switch.
                                        m_OrderLog.LogToMemory(0, string.Format("[PRICESHEET]PriceSheetPluralMediaReq() Exception {1} : orderID={0}", orderID, ex.Message));
                                        CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);

                                        EventMessagePriceSheet evtMessage = new EventMessagePriceSheet();
                                        evtMessage.MessageID = EvtMsg.EVENT_TIMEOUT_PRICESHEET;

                                        this.m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_PRICESHEET_ORDER, 1000, evtMessage);
                                        break;
                                    }
                                    break;
                                case ePrintType.MEDIA_COPY:
                                    try
                                    {
                                        // A media-copy entry has its input media type set to PRINT
                                        // before the request, and it needs no piece, media-kind or
                                        // CHSID lists.
                                        wholeData.PriceImageData[imageIndex].InpMediaType = OutDeviceIf.E_MEDIA_TYPE.PRINT;
                                        reqResult = PriceSheetMediaCopyReq(orderID,
                                                                            ref wholeData,
                                                                            wholeData.PriceImageData[imageIndex].JobID,
                                                                            printChData,
                                                                            allPrn,
                                                                            imageIndex, ref screenEvent, PieceLength);
                                    }
                                    catch (talmevexIndexPrintLengthException ex)
                                    {
                                        m_OrderLog.LogToMemory(0, "[PRICESHEET]" + ex.Message + " : " + ex.GetType());
                                        CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                                        throw new talmevexIndexPrintLengthException();
                                    }
                                    catch (talmevexOrderDispenserDistributionException ex)
                                    {
                                        throw new talmevexOrderDispenserDistributionException(ex.Message);
                                    }
                                    catch (talmevexOrderStateMachineException ex)
                                    {
                                        throw new talmevexOrderStateMachineException(ex.Message);
                                    }
                                    catch (talmevexOrderNotExistsDistributionDispenserException ex)
                                    {
                                        throw new talmevexOrderNotExistsDistributionDispenserException(ex.Message);
                                    }
                                    catch (Exception ex)
                                    {
                                        m_OrderLog.LogToMemory(0, string.Format("[PRICESHEET]PriceSheetMediaCopyReq() Exception {1} : orderID={0}", orderID, ex.Message));
                                        CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);

                                        EventMessagePriceSheet evtMessage = new EventMessagePriceSheet();
                                        evtMessage.MessageID = EvtMsg.EVENT_TIMEOUT_PRICESHEET;

                                        this.m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_PRICESHEET_ORDER, 1000, evtMessage);
                                        break;
                                    }
                                    break;
                                case ePrintType.PRINT_RE_PRICEPRINT:
                                    try
                                    {
                                        // For re-price print the lists hold only the stored input
                                        // CHSID, because pieceInfo is empty for this type. CHSIDs
                                        // 1 to 4, 17 and 18 choose a kind from FilmType 0 to 3, so
                                        // CHSID 2 with FilmType 1 adds E_IPMEDIA_KIND_240. A
                                        // FilmType outside 0 to 3 adds no kind, and any other
                                        // CHSID adds PAPER.
                                        CHSID.Add(wholeData.PriceImageData[imageIndex].RePrintImg.InputCHSID);
                                        switch (wholeData.PriceImageData[imageIndex].RePrintImg.InputCHSID)
                                        {
                                            case 1:
                                            case 2:
                                            case 3:
                                            case 4:
                                            case 17:
                                            case 18:
                                                if (wholeData.PriceImageData[imageIndex].RePrintImg.FilmType == 0)
                                                {
                                                    mediaType.Add(PriceSettingIf.eInpMediaKind.E_IPMEDIA_KIND_135);
                                                }
                                                else if (wholeData.PriceImageData[imageIndex].RePrintImg.FilmType == 1)
                                                {
                                                    mediaType.Add(PriceSettingIf.eInpMediaKind.E_IPMEDIA_KIND_240);
                                                }
                                                else if (wholeData.PriceImageData[imageIndex].RePrintImg.FilmType == 2)
                                                {
                                                    mediaType.Add(PriceSettingIf.eInpMediaKind.E_IPMEDIA_KIND_CS4);
                                                }
                                                else if (wholeData.PriceImageData[imageIndex].RePrintImg.FilmType == 3)
                                                {
                                                    mediaType.Add(PriceSettingIf.eInpMediaKind.E_IPMEDIA_KIND_CS2);
                                                }
                                                break;
                                            default:
                                                mediaType.Add(PriceSettingIf.eInpMediaKind.E_IPMEDIA_KIND_PAPER);
                                                break;
                                        }

                                        reqResult = RePriceSheetOrderReq(orderID,
                                                            ref wholeData,
                                                            wholeData.PriceImageData[imageIndex].JobID,
                                                            printChData,
                                                            allPrn, mediaType, CHSID, OrderData,
                                                            imageIndex, ref screenEvent, PieceLength);
                                    }
                                    catch (talmevexIndexPrintLengthException ex)
                                    {
                                        m_OrderLog.LogToMemory(0, "[PRICESHEET]" + ex.Message + " : " + ex.GetType());
                                        CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                                        throw new talmevexIndexPrintLengthException();
                                    }
                                    catch (talmevexOrderDispenserDistributionException ex)
                                    {
                                        throw new talmevexOrderDispenserDistributionException(ex.Message);
                                    }
                                    catch (talmevexOrderStateMachineException ex)
                                    {
                                        throw new talmevexOrderStateMachineException(ex.Message);
                                    }
                                    catch (talmevexOrderNotExistsDistributionDispenserException ex)
                                    {
                                        throw new talmevexOrderNotExistsDistributionDispenserException(ex.Message);
                                    }
                                    catch (Exception ex)
                                    {
                                        m_OrderLog.LogToMemory(0, string.Format("[PRICESHEET]RePriceSheetOrderReq() Exception {1} : orderID={0}", orderID, ex.Message));
                                        CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);

                                        EventMessagePriceSheet evtMessage = new EventMessagePriceSheet();
                                        evtMessage.MessageID = EvtMsg.EVENT_TIMEOUT_PRICESHEET;

                                        this.m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_PRICESHEET_ORDER, 1000, evtMessage);
                                        break;
                                    }
                                    break;
                                default:
                                    try
                                    {
                                        // All remaining print types, the single-order ones, go to
                                        // the ordinary order request with the pieces and the media
                                        // lists gathered above.
                                        reqResult = PriceSheetOrderReq(orderID,
                                                            pieceInfo,
                                                            ref wholeData,
                                                            wholeData.PriceImageData[imageIndex].JobID,
                                                            printChData,
                                                            allPrn, mediaType, CHSID, OrderData,
                                                            imageIndex, ref screenEvent, PieceLength);
                                    }
                                    catch (talmevexIndexPrintLengthException ex)
                                    {
                                        m_OrderLog.LogToMemory(0, "[PRICESHEET]" + ex.Message + " : " + ex.GetType());
                                        CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                                        throw new talmevexIndexPrintLengthException();
                                    }
                                    catch (talmevexOrderDispenserDistributionException ex)
                                    {
                                        throw new talmevexOrderDispenserDistributionException(ex.Message);
                                    }
                                    catch (talmevexOrderStateMachineException ex)
                                    {
                                        throw new talmevexOrderStateMachineException(ex.Message);
                                    }
                                    catch (talmevexOrderNotExistsDistributionDispenserException ex)
                                    {
                                        throw new talmevexOrderNotExistsDistributionDispenserException(ex.Message);
                                    }
                                    catch (Exception ex)
                                    {
                                        m_OrderLog.LogToMemory(0, string.Format("[PRICESHEET][{0}]PriceSheetOrderReq() Exception {2} : OrderID={1}", OrderData.dispData.Order_No_Disp, orderID, ex.Message));
                                        CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);

                                        EventMessagePriceSheet evtMessage = new EventMessagePriceSheet();
                                        evtMessage.MessageID = EvtMsg.EVENT_TIMEOUT_PRICESHEET;

                                        this.m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_PRICESHEET_ORDER, 1000, evtMessage);
                                        break;
                                    }
                                    break;
                            }

                            // After a successful request the entry is marked finished, its first
                            // item's state is set, and PriceSheetState[0] becomes CREATED.
                            if (reqResult)
                            {
                                wholeData.PriceImageData[imageIndex].PriceImageEndMark = true;
                                wholeData.PriceImageData[imageIndex].Item[0].State = ePriceState.PRICE_IMAGE_IS_UnMake;
                                m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET][{1}]State -> PRICE_IMAGE_IS_UnMake : orderID={0}", orderID, OrderData.orderData.Order_No_Disp));
                                PriceSheetState[0] = ePriceSheetState.PRICESHEET_STATE_CREATED;
                            }
                            else
                            {
                                // After an unsuccessful request the received flag is cleared, so
                                // the search at the top can claim this same entry again, and the
                                // original event is queued once more. Because IsOrderBarDisp is
                                // already set, that retry skips the display setup.
                                wholeData.PriceImageData[imageIndex].Is38EFRcev = false;
                                wholeData.PriceImageData[imageIndex].Item[0].State = ePriceState.PRICE_IMAGE_IS_UnMake;
                                m_Queue.EnqueueEvent(inEvent);
                            }
                        }
                        else
                        {
                            // 作業状態では無い場合は、リトライ設定でもぶん回す。
                            m_OrderLog.LogToMemory(3, "[PRICESHEET]IsUnMake() == false");

                            // The timeout message carries only its MessageID. It is scheduled 1000
                            // ms ahead on the price-sheet order timer.
                            EventMessagePriceSheet evtMessage = new EventMessagePriceSheet();
                            evtMessage.MessageID = EvtMsg.EVENT_TIMEOUT_PRICESHEET;

                            this.m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_PRICESHEET_ORDER, 1000, evtMessage);
                        }
                        break;
                    }
                    #endregion
                }
                else
                {
                    // Nothing else happens for an event without an order ID: no entry, no timer
                    // and no re-queue.
                    m_OrderLog.LogToMemory(3, "[PRICESHEET]Order_ID == null");
                }
            }
            catch (talmevexIndexPrintLengthException ex)
            {
                // For ordinary print types a print-length failure queues a damage-notify event for
                // orderID. Media copy and re-price print instead mark the order's display as
                // errored and not operable. Both then log the error and show attention 10005.
                if (wholeData.PriceImageData[imageIndex].PrintType != ePrintType.MEDIA_COPY && wholeData.PriceImageData[imageIndex].PrintType != ePrintType.PRINT_RE_PRICEPRINT)
                {
                    ////該オーダーの仕上がり単位と印刷サイズ情報異常
                    EventMessageOrderID damageEvent = new EventMessageOrderID();
                    damageEvent.MessageID = EvtMsg.ORD_0x3000_CTRL____DAMAGE_NOTIFY;
                    damageEvent.Order_ID = orderID;
                    m_Queue.EnqueueEvent(damageEvent);
                }
                else
                {
                    OrderData.dispData.status_Disp = eOpeScreenOrderStatus.Error;
                    OrderData.dispData.status_Proc = eOpeScreenOrderStatus.Error;
                    OrderData.dispData.operationEnable = false;
                    OrderData.dispData.errFlag = 1;
                    disp_0x0010_WholeStateMachine(OrderData, ref screenEvent, true);
                }

                m_OrderLog.LogToMemory(0, "[PRICESHEET] talmevexIndexPrintLengthException " + ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);

                CtrlCommon.DispErrorAttention(10005, 0);
            }
            catch (talmevexOrderDispenserDistributionException)
            {
                // A dispenser distribution failure keeps the event in the order's dispenser
                // information. It also sets the error flags and shows the order as waiting on the
                // dispenser, then raises attention 10035.
                EventMessagePriceSheet message = (EventMessagePriceSheet)inEvent;

                OrderData.orderData.DispenserInfo.EventPriceSheet.Add(message);

                OrderData.orderData.DispenserInfo.DispenserDistributionError = true;
                OrderData.dispData.errFlag = 1;
                OrderData.dispData.status_Disp = eOpeScreenOrderStatus.WaitNet;
                OrderData.dispData.status_Proc = eOpeScreenOrderStatus.Dispenser;
                OrderData.printError = true;
                disp_0x0010_WholeStateMachine(OrderData, ref screenEvent, true);
                CtrlCommon.DispErrorAttention(10035, 0);
            }
            catch (talmevexOrderStateMachineException ex)
            {
                // State-machine failures are raised again for the caller to handle, without any
                // display change here.
                throw new talmevexOrderStateMachineException(ex.Message);
            }
            catch (talmevexOrderNotExistsDistributionDispenserException ex)
            {
                //// このオーダーの仕上がり単位が未対応情報のため、分配処理の準備が保留中

                string chkOrderID = MainControl.GetPriceOrderID(ref wholeData, OrderData.evtData.Order_ID);
                // The order to mark is looked up through GetPriceOrderID from the loaded event
                // data, not taken from orderID. The event is kept only when no error dispenser IP
                // is recorded. In either case the order is flagged as a dispenser distribution
                // error and displayed.
                tOrderData chkOrderData = new tOrderData();

                // オーダーデータ取得
                OrderDataAcc.LoadOrderData(chkOrderID, out chkOrderData);

                // エラーのディスペンサーIPが無ければ、IPアドレス未取得やプリンタ設定未取得によるもののため、
                // 価格シートデータを保持し、FADに払い出すorderdataを作っておく
                if (wholeData.DispenserInfo.ErrorDispenserIPList.Count == 0)
                {
                    EventMessagePriceSheet message = (EventMessagePriceSheet)inEvent;
                    chkOrderData.orderData.DispenserInfo.EventPriceSheet.Add(message);
                }

                chkOrderData.orderData.DispenserInfo.DispenserDistributionError = true;
                chkOrderData.dispData.errFlag = 1;
                chkOrderData.dispData.status_Disp = eOpeScreenOrderStatus.WaitNet;
                chkOrderData.dispData.status_Proc = eOpeScreenOrderStatus.Dispenser;
                chkOrderData.printError = true;
                disp_0x0010_WholeStateMachine(chkOrderData, ref screenEvent, true);
                m_OrderLog.LogToMemory(3, ex.Message);
            }
            catch (Exception ex)
            {
                // Any other failure, including a wrong event type, is logged and handled the same
                // way as a failed request: by the one-second Timer_TIMEOUT_PRICESHEET_ORDER timer.
                m_OrderLog.LogToMemory(0, string.Format("[PRICESHEET]RePriceSheetOrderReq()_2 Exception {0}", ex.Message));
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);

                EventMessagePriceSheet evtMessage = new EventMessagePriceSheet();
                evtMessage.MessageID = EvtMsg.EVENT_TIMEOUT_PRICESHEET;

                this.m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_PRICESHEET_ORDER, 1000, evtMessage);
            }
        }
    }
}
