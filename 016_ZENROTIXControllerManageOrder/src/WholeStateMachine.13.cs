/*
 * Handles the price-sheet steps of the whole-order state machine: handing queued price images to
 * printing, rolling a price sheet back when its order is reinitialized, recording printed sheets
 * in the click data, and pausing or aborting price print jobs on stop events. The methods share
 * the caller's tWholeData, whose PriceImageData list is the central record. Entries in that list
 * are matched to an order either by Order_ID or by SubOrder_ID, so most handlers search both keys.
 * Several handlers end by moving the whole state to PRICESHEETPRINT_STOP through changeStateW, and
 * the event handlers add operator-screen messages to a list the caller passes in. The input source
 * for a click record is worked out by GetPriceInputSource, which hands channel and film type to
 * ConvertInputSource.
 */
using System;
using System.Collections.Generic;


using ZENROTIX.Controller.Common;

using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageOrder;
using ZENROTIX.Controller.ManageQueue;

using System.Net.NetworkInformation;





namespace ZENROTIX.Controller.ManageOrder
{
    /// <summary>
    /// WholeStateMachine
    /// WHOLE STATE MACHINE
    /// </summary>
    public partial class WholeStateMachine
    {

        /// <summary>
        /// プライスシートプリント待ち処理
        /// </summary>
        private tWholeData PRICESHEETPRINTING_WAIT__DO(
                    tWholeData wholeData)
        {
            // Logs how many price image entries are queued before any of them is handed on, which
            // is the count the loop below starts from.
            m_OrderLog.LogToMemory(
                (int)ZENROTIX.COMMON.LOG.LOG_FILTER_LEVEL.LOG_FILTER_LEVEL_3,
                string.Format("[PRICESHEET]  wholeData.PriceImageData.Count : {0}", wholeData.PriceImageData.Count));

            // Each entry is handed on by index; the bound reads Count on every pass, so if
            // ProcPrintWithLabelIndex adds or removes entries the loop follows the new count.
            for (int i = 0; i < wholeData.PriceImageData.Count; i++)
            {
                // wholeData is passed by ref, so any change or replacement made inside reaches
                // this method's variable, which is what gets returned.
                ProcPrintWithLabelIndex(ref wholeData, i);
            }

            // The state moves to PRICESHEETPRINT_STOP only after every entry has been handed on;
            // from here the machine waits for the job IDs, as the log below records.
            changeStateW(
                3,
                16,
                eWholeState.PRICESHEETPRINT_STOP);

            // プライス印画待ち
            // Make.->Print.->JobID.->
            m_OrderLog.LogToMemory(
                (int)ZENROTIX.COMMON.LOG.LOG_FILTER_LEVEL.LOG_FILTER_LEVEL_3,
                "[PRICESHEET]  LabelIndex Wait JobID");

            // Returns the whole data so the caller picks up what the print calls changed.
            return wholeData;
        }

        #region プライスシートプリント確認

        /// <summary>
        /// メディア複数面枚数による優先順を設定
        /// </summary>
        private eWholeDataPriority GetOrderDataPriority4PluralMedia(ref tWholeData wholeData, int idx)
        {
            eWholeDataPriority priority = eWholeDataPriority.Normal;
            // Starts at 5 and keeps the smallest numeric priority among the entry's orders, so a
            // lower value wins; if orderIDs is empty the result is simply 5 cast to the enum.
            int priorityValue = 5;
            for (int i = 0; i < wholeData.PriceImageData[idx].orderIDs.Count; i++)
            {
                tOrderData orDat;
                // Each order ID of the price image entry at idx is loaded in turn to read its
                // priority.
                OrderDataAcc.LoadOrderData(wholeData.PriceImageData[idx].orderIDs[i], out orDat);
                // Example: orders with priorities 4 and 2 take priorityValue from 5 to 4 to 2, and
                // the entry gets priority 2.
                if (priorityValue > (int)orDat.orderData.priority)
                {
                    priorityValue = (int)orDat.orderData.priority;
                }
            }
            // The smallest value found is cast back to eWholeDataPriority.
            priority = (eWholeDataPriority)priorityValue;
            return priority;
        }

        /// <summary>
        /// 優先順→オペレーション画面表示用優先順(プライスシート)に変更
        /// </summary>
        private eOpeScreenOrderPriority GetDispDataPriority(eWholeDataPriority priority)
        {
            // Any priority not listed in the switch keeps this NORMAL default.
            eOpeScreenOrderPriority priority2 = eOpeScreenOrderPriority.NORMAL;
            switch (priority)
            {
                case eWholeDataPriority.Normal:
                    priority2 = eOpeScreenOrderPriority.NORMAL;
                    break;
                case eWholeDataPriority.High:
                    priority2 = eOpeScreenOrderPriority.HIGH;
                    break;
                case eWholeDataPriority.Highest:
                    priority2 = eOpeScreenOrderPriority.HIGHEST;
                    break;
                case eWholeDataPriority.FAD:
                    priority2 = eOpeScreenOrderPriority.FAD;
                    break;
                // Reserve is the one case whose screen value has a different name: it is shown as
                // HOLD.
                case eWholeDataPriority.Reserve:
                    priority2 = eOpeScreenOrderPriority.HOLD;
                    break;
            }

            return priority2;
        }

        #endregion

        #region プライスシートステート初期化
        /// <summary>
        /// プライスシートステートの初期化
        /// HD PRINT MODEに移る
        /// </summary>
        private void PriceSheetStateInitialize(
            object inEvent,
            tWholeData wholeData)
        {
            // The event is expected to carry an order ID; any other event type makes this cast
            // throw.
            EventMessageOrderID mes = (EventMessageOrderID)inEvent;

            //ログ
            string subOrderID = MainControl.GetPriceOrderID(ref wholeData, mes.Order_ID);
            tOrderData orData;
            // The order is loaded both for its display number in the log and for its dispenser
            // info, which this method edits.
            OrderDataAcc.LoadOrderData(mes.Order_ID, out orData);
            m_OrderLog.LogToMemory((int)ZENROTIX.COMMON.LOG.LOG_FILTER_LEVEL.LOG_FILTER_LEVEL_3,
                string.Format("[FAD][{0}]  RECV  EVENT_STATE_INITIALIZE  ( statePRICE_SHEET_PRINT )",
                orData.dispData.Order_No_Disp));
            //初期化
            orData.orderData.DispenserInfo.bIsSendPriceIni = false;

            // 印刷DATAから削除
            for (int i = 0; i < wholeData.PriceDispData.Count; i++)
            {
                // Only the first display entry for this order is removed; the break also keeps the
                // index from running past an entry shifted by RemoveAt.
                if (wholeData.PriceDispData[i].Order_ID == mes.Order_ID)
                {
                    wholeData.PriceDispData.RemoveAt(i);
                    break;
                }
            }

            // 印刷IMAGE DATAから削除
            for (int i = 0; i < wholeData.PriceImageData.Count; i++)
            {
                bool changeFlag = false;
                // An image entry matches directly by Order_ID or through the sub-order by
                // SubOrder_ID; entries without items are skipped because Item[0] is written below.
                if ((wholeData.PriceImageData[i].Order_ID == mes.Order_ID) &&
                    (0 < wholeData.PriceImageData[i].Item.Count))
                {
                    changeFlag = true;
                }
                else if ((wholeData.PriceImageData[i].SubOrder_ID == subOrderID) &&
                    (0 < wholeData.PriceImageData[i].Item.Count))
                {
                    tOrderData orDat1;
                    // When matched through the sub-order, the order that owns that entry is loaded
                    // and its stored price sheet events are taken over, so the re-send step at the
                    // end of this method finds them.
                    OrderDataAcc.LoadOrderData(wholeData.PriceImageData[i].Order_ID, out orDat1);
                    orData.orderData.DispenserInfo.tEventMessagePriceSheet = orDat1.orderData.DispenserInfo.tEventMessagePriceSheet;
                    changeFlag = true;
                }
                // A matched entry is rolled back: not executing, tax not set, and its first item
                // back in the UnMake state, so the image can be made again.
                if (changeFlag)
                {
                    //印刷完了しているより、プライスシートに何か出したとか〜
                    wholeData.PriceImageData[i].IsExecute = false;
                    wholeData.PriceImageData[i].IsTaxSet = false;
                    wholeData.PriceImageData[i].Item[0].State = ePriceState.PRICE_IMAGE_IS_UnMake;
                    // 排紙トレー固着の場合は削除しない
                    if (false == orData.orderData.DispenserInfo.IsOutputDispenserFull)
                    {
                        // With the output tray not full, countAll is reset to the sheet count that
                        // fits the print type: the reprint count, the media copy count, or
                        // PrintNum for every other type.
                        if (ePrintType.PRINT_RE_PRICEPRINT == wholeData.PriceImageData[i].PrintType)
                        {
                            // Example: a PRINT_RE_PRICEPRINT entry whose
                            // RePrintImg.PriceSheetCount is 3 sets countAll to 3.
                            orData.dispData.countAll = (int)wholeData.PriceImageData[i].RePrintImg.PriceSheetCount;
                        }
                        else if (ePrintType.MEDIA_COPY == wholeData.PriceImageData[i].PrintType)
                        {
                            orData.dispData.countAll = (int)wholeData.PriceImageData[i].MediaCopyImg.PriceSheetCount;
                        }
                        else
                        {
                            orData.dispData.countAll = (int)wholeData.PriceImageData[i].PrintNum;
                        }
                        // The break sits inside the tray-not-full branch, so with a free tray only
                        // the first match is reset, while with a full tray the loop goes on and
                        // rolls back every matching entry without touching countAll.
                        break;
                    }
                }
            }
            // The whole state returns to PRICESHEETPRINT_STOP after the entries are rolled back
            // and before queued work for the order is cleared.
            changeStateW(
                3,
                16,
                eWholeState.PRICESHEETPRINT_STOP);
            //送り作業
            //印刷待ち削除
            //イメージ削除
            m_outImageCreate.AbortClear(mes.Order_ID);
            m_OD4P.AbortClear(mes.Order_ID);
            // Stored price sheet events are re-sent only when the output tray is not full;
            // otherwise they stay stored in the order's dispenser info.
            if (false == orData.orderData.DispenserInfo.IsOutputDispenserFull)
            {
                // Only the first stored event is re-sent, and afterwards the whole stored list is
                // cleared.
                if (0 < orData.orderData.DispenserInfo.tEventMessagePriceSheet.Count)
                {
                    EventMessagePriceSheet ev = new EventMessagePriceSheet();
                    byte[] conByte;
                    // The stored event is written to XML bytes and read back, so the queued event
                    // is a new object built from that content rather than the list entry that is
                    // cleared below.
                    XmlAccess.XMLStruct2Mem<EventMessagePriceSheet>(
                        orData.orderData.DispenserInfo.tEventMessagePriceSheet[0],
                        out conByte);
                    XmlAccess.XMLMem2Struct<EventMessagePriceSheet>(
                        conByte,
                        out ev);
                    // The rebuilt event goes to the event queue before the stored list is cleared.
                    m_Queue.EnqueueEvent(ev);
                    orData.orderData.DispenserInfo.tEventMessagePriceSheet.Clear();
                }
            }
        }
        #endregion

        #region プライスシートプリント実行中
        /// <summary>
        /// プライスシートプリントexe loop
        /// 印刷されたプライスシートのカウント
        /// </summary>
        private void PRICESHEETPRINT_LOOP__EVENT_OUTPUT_PRINT_FOR_CLICK(
            object inEvent,
            ref tWholeData wholeData)
        {
            // The event must be an EventMessageOutputInfo; this cast sits outside the try block,
            // so a wrong type is not caught here.
            EventMessageOutputInfo ev = (EventMessageOutputInfo)inEvent;
            //EventMessageOutputInfoに複数面プライスシートのチャンネル名を格納する処理を記述していないためPrintNoは常に１になる
            //(リモートEZiS Client　集計でのみ使用する情報なので、、、)

            m_OrderLog.LogToMemory((int)ZENROTIX.COMMON.LOG.LOG_FILTER_LEVEL.LOG_FILTER_LEVEL_3,
                string.Format("[EZiS Click][{0}]  CALL PRICESHEETPRINT_LOOP__EVENT_OUTPUT_PRINT_FOR_CLICK", ev.Order_No_Disp));
            // Failures from here on are logged with their stack trace and swallowed; if one
            // happens before PrintInfoUpdate, no click record is written for this print.
            try
            {
                // プリント情報の取得
                //複数面の場合、SubOrder_IDが登録されているので
                string tmpRootOrderID = MainControl.GetFirstOrderIDForPrice(ref wholeData, ev.Order_ID);

                tOrderData m_orData;
                // Without a loadable root order nothing is recorded; the else branch only logs.
                if (OrderDataAcc.LoadOrderData(tmpRootOrderID, out m_orData))
                {
                    //データベースから情報を取得
                    Order_Info order_Info = new Order_Info();
                    m_manageOrderData.selectOrder_InfoToStruct(tmpRootOrderID, out order_Info);
                    COutputInfoForClick outputInfo = new COutputInfoForClick();
                    outputInfo.Order_ID = ev.Order_ID;
                    // The customer ID defaults to the string "0" and is replaced by the first VCID
                    // of the first VFAD entry only when both lists are non-empty.
                    outputInfo.Usr_Cid = "0";
                    if (0 < order_Info.m_VFAD_Order_Info.Count)
                    {
                        if (0 < order_Info.m_VFAD_Order_Info[0].m_VCID.Count)
                        {

                            outputInfo.Usr_Cid = order_Info.m_VFAD_Order_Info[0].m_VCID[0];
                        }
                    }
                    //複数面プライスシートの場合にOrderNoとして00000000を入力する
                    ePrintType printtype = ePrintType.OTHER;
                    //プリントタイプはev.Order_IDで格納されているとは限らない
                    for (int WholeInd = 0; WholeInd < wholeData.PriceImageData.Count; ++WholeInd)
                    {
                        //wholeData.PriceImageData[i].Order_IDが子の場合
                        if (wholeData.PriceImageData[WholeInd].SubOrder_ID == ev.Order_ID)
                        {
                            // Entries are scanned in list order and the first that matches by
                            // SubOrder_ID or by root Order_ID decides the print type; with no
                            // match it stays OTHER.
                            printtype = wholeData.PriceImageData[WholeInd].PrintType;
                            break;
                        }

                        //wholeData.PriceImageData[i].Order_IDが親の場合
                        if (wholeData.PriceImageData[WholeInd].Order_ID == tmpRootOrderID)
                        {
                            printtype = wholeData.PriceImageData[WholeInd].PrintType;
                            break;
                        }
                    }

                    //該当プリントタイプがMEDIA_COPYの場合、OrderNoを00000000にする
                    if (printtype == ePrintType.MEDIA_COPY)
                    {
                        // Media copy prints record the literal eight-zero string as order number
                        // instead of a real one.
                        outputInfo.Order_No_Disp = "00000000";
                    }
                    //該当プリントタイプがPLURAL_XXXの場合、親プライスシートのOrderNoを設定する
                    else if (printtype == ePrintType.PLURAL_LABELINDEX ||
                        printtype == ePrintType.PLURAL_MEDIA ||
                        printtype == ePrintType.PRINT_PLURAL_LABELINDEX ||
                        printtype == ePrintType.PRINT_PLURAL_MEDIA)
                    {
                        // For the four plural print types the root order's display number is used
                        // instead of the event's.
                        outputInfo.Order_No_Disp = m_orData.dispData.Order_No_Disp;
                    }
                    else
                    {
                        // Every other type, OTHER included, keeps the number carried by the event.
                        outputInfo.Order_No_Disp = ev.Order_No_Disp;
                    }

                    outputInfo.Print_Datetime = ev.PrintDatetime;
                    PrintCH_Settings settings = new PrintCH_Settings();
                    // Channel settings come from the root order's first stored channel entry when
                    // there is one, otherwise from the database by ev.Order_ID.
                    if (0 < m_orData.m_PrintChData3401.Count)
                    {
                        settings = m_orData.m_PrintChData3401[0];
                    }
                    else
                    {
                        m_manageOrderData.selectPrintCH_SettingsToStruct(ev.Order_ID, ref settings);
                    }
                    outputInfo.Pch_No = (int)settings.m_FPrintChNo;

                    // A missing channel name is only logged; Pch_Name is then left unset and the
                    // record is still sent.
                    if (0 < settings.m_VMeishou.Count)
                    {
                        outputInfo.Pch_Name = settings.m_VMeishou[0];
                    }
                    else
                    {
                        m_OrderLog.LogToMemory((int)ZENROTIX.COMMON.LOG.LOG_FILTER_LEVEL.LOG_FILTER_LEVEL_3,
                            string.Format("[EZiS Click][{0}]  ERROR  SetCommonInfoForClickData  チャンネル名称取得失敗  PrintNo : {1},  OrderID : {2}",
                            ev.Order_No_Disp, ev.printOutInfo.PrintNo, ev.Order_ID));
                    }

                    // Paper size, feed and name are copied straight from the event's print-out
                    // info.
                    outputInfo.Paper_Width = ev.printOutInfo.PaperW;
                    outputInfo.Paper_Height = ev.printOutInfo.PaperH;
                    outputInfo.Paper_Supply = ev.printOutInfo.Feed;
                    outputInfo.Paper_Name = ev.printOutInfo.PaperName;
                    // The printer is found by the event's IP address; there is no break, so if
                    // several printers share the address the last one wins, and with no match
                    // Printer and Printer_Serial stay unset.
                    for (int i = 0; i < wholeData.printer.Count; ++i)
                    {
                        if (wholeData.printer[i].IPAddress == ev.printOutInfo.IpAddress)
                        {
                            outputInfo.Printer = wholeData.printer[i].MachineTypeName;
                            outputInfo.Printer_Serial = wholeData.printer[i].SerialNumber;
                        }
                    }

                    // Price sheet prints are always recorded with Print_Type 0 and kind
                    // NORMAL_PRICE; only the repeat count comes from the event.
                    outputInfo.Print_Type = 0;
                    outputInfo.Print_Kind = (int)eSageType.NORMAL_PRICE;
                    outputInfo.Print_Repeat = (int)ev.printOutInfo.PrintedNum;
                    // The input source uses the print type found above, so an OTHER type goes to
                    // the piece info lookup in GetPriceInputSource.
                    outputInfo.Input_Source = GetPriceInputSource(wholeData, tmpRootOrderID, settings, printtype);
                    // The finished record goes to the click data manager in a single call.
                    m_manageEZiSClickData.PrintInfoUpdate(outputInfo);
                }
                else
                {
                    m_OrderLog.LogToMemory((int)ZENROTIX.COMMON.LOG.LOG_FILTER_LEVEL.LOG_FILTER_LEVEL_3,
                        string.Format("[EZiS Click][{0}]  ERROR  PRICESHEETPRINT_LOOP__EVENT_OUTPUT_PRINT_FOR_CLICK  tOrderData の取得に失敗しました。。。 OrderID : {1}",
                        ev.Order_No_Disp, ev.Order_ID));
                }

            }
            catch (Exception lException)
            {
                m_OrderLog.LogToMemory((int)ZENROTIX.COMMON.LOG.LOG_FILTER_LEVEL.LOG_FILTER_LEVEL_0, string.Format("EXCEPTION : PRICESHEETPRINT_LOOP__EVENT_OUTPUT_PRINT_FOR_CLICK"));
                m_OrderLog.LogToMemory((int)ZENROTIX.COMMON.LOG.LOG_FILTER_LEVEL.LOG_FILTER_LEVEL_0, string.Format("MESSAGE : {0},  TYPE : {1}", lException.Message, lException.GetType()));
                CCommonLog.putLogStackTrace(m_OrderLog, lException.StackTrace);
            }
        }

        /// <summary>
        /// Works out the input source ID for a price print: NONE and every lookup failure return 0,
        /// media copy and reprint go through ConvertInputSource, and all other types read the
        /// source from piece info.
        /// </summary>
        private int GetPriceInputSource(tWholeData wholeData, string orderID, PrintCH_Settings printCh, ePrintType printType)
        {
            // -1 marks "not found yet" and is turned into 0 further down; if an exception is
            // caught, the method returns whatever sourceID held, which is -1 if nothing had been
            // set.
            int sourceID = -1;
            try
            {

                if (printType == ePrintType.NONE)
                {
                    m_OrderLog.LogToMemory((int)ZENROTIX.COMMON.LOG.LOG_FILTER_LEVEL.LOG_FILTER_LEVEL_0,
                    string.Format("[EZiS Click]  ERROR  GetPriceInputSouece プリントタイプ取得失敗"));
                    return 0;
                }
                else if (printType == ePrintType.MEDIA_COPY)
                {
                    // Media copy uses the channel's own input media CHSID with film type NONE, so
                    // for the size-dependent channels ConvertInputSource falls to their default
                    // source.
                    sourceID = (int)ConvertInputSource(printCh.m_FInput_Media_Type.m_FInput_Media_CHSID,
                         ePriceReprintFilmType.PriceReprintFilmType_NONE);

                }
                else if (printType == ePrintType.PRINT_RE_PRICEPRINT)
                {
                    // Only the first entry whose Order_ID matches the root order is used; if none
                    // matches, sourceID stays -1 and the method returns 0.
                    for (int i = 0; i < wholeData.PriceImageData.Count; ++i)
                    {
                        if (wholeData.PriceImageData[i].Order_ID == orderID)
                        {
                            //PPC1〜PPC4,COMP,PP1の時はチャンネルマスタが採用
                            if (wholeData.PriceImageData[i].RePrintImg.InputCHSID == (uint)ePCH_InputMediaCHSID.PPC1 ||
                                wholeData.PriceImageData[i].RePrintImg.InputCHSID == (uint)ePCH_InputMediaCHSID.PPC2 ||
                                wholeData.PriceImageData[i].RePrintImg.InputCHSID == (uint)ePCH_InputMediaCHSID.PPH3 ||
                                wholeData.PriceImageData[i].RePrintImg.InputCHSID == (uint)ePCH_InputMediaCHSID.PPC4 ||
                                wholeData.PriceImageData[i].RePrintImg.InputCHSID == (uint)ePCH_InputMediaCHSID.COMPUTER ||
                                wholeData.PriceImageData[i].RePrintImg.InputCHSID == (uint)ePCH_InputMediaCHSID.PP1)
                            {
                                // For the six listed channels the channel master's CHSID is used,
                                // combined with the reprint's own film type.
                                sourceID = (int)ConvertInputSource(printCh.m_FInput_Media_Type.m_FInput_Media_CHSID,
                                    (ePriceReprintFilmType)wholeData.PriceImageData[i].RePrintImg.FilmType);
                                break;
                            }
                            // Any other reprint CHSID is converted as stored in the reprint image,
                            // again with its film type.
                            sourceID = (int)ConvertInputSource(wholeData.PriceImageData[i].RePrintImg.InputCHSID,
                                 (ePriceReprintFilmType)wholeData.PriceImageData[i].RePrintImg.FilmType);
                            break;
                        }
                    }
                }
                else
                {
                    string name;
                    Piece_Info pInfo = new Piece_Info();
                    // Other print types read piece info for the order with index 1 and take its
                    // input source ID as is.
                    if (m_manageOrderData.selectPiece_InfoToStruct(orderID, 1, out name, ref pInfo))
                    {
                        sourceID = (int)pInfo.m_FInput_Src_ID;

                    }
                    else
                    {
                        m_OrderLog.LogToMemory((int)ZENROTIX.COMMON.LOG.LOG_FILTER_LEVEL.LOG_FILTER_LEVEL_0,
                    string.Format("[EZiS Click]  ERROR  GetPriceInputSouece Piece Info 取得失敗"));
                        return 0;
                    }

                }

                // Any path that left sourceID at -1, such as a reprint with no matching entry, is
                // reported and turned into 0.
                if (sourceID == -1)
                {
                    m_OrderLog.LogToMemory((int)ZENROTIX.COMMON.LOG.LOG_FILTER_LEVEL.LOG_FILTER_LEVEL_3,
                        string.Format("[EZiS Click]  ERROR  GetPriceInputSouece  InputSource 取得失敗"));
                    return 0;
                }

            }
            catch (Exception lException)
            {
                m_OrderLog.LogToMemory((int)ZENROTIX.COMMON.LOG.LOG_FILTER_LEVEL.LOG_FILTER_LEVEL_0, string.Format("EXCEPTION : GetPriceInputSouece"));
                m_OrderLog.LogToMemory((int)ZENROTIX.COMMON.LOG.LOG_FILTER_LEVEL.LOG_FILTER_LEVEL_0, string.Format("MESSAGE : {0},  TYPE : {1}", lException.Message, lException.GetType()));
                CCommonLog.putLogStackTrace(m_OrderLog, lException.StackTrace);
            }
            return sourceID;
        }

        /// <summary>
        /// メディア入力CHとプリントサイズに対応したソースIDを取得する。
        /// </summary>
        public eSourcID ConvertInputSource(uint mediaCHSID, ePriceReprintFilmType filmSize)
        {
            // 念のため初期化
            eSourcID SourceID = eSourcID.SEL_ID_MAIN_ASSY_PPC1_PAPER;

            try
            {
                // Six channels (PPC1, PPC2, PPH3, PPC4, COMPUTER, PP1) choose among four sources
                // by film size: L, 2L, 8UPPC1, or a default for any other size; every other listed
                // channel ignores filmSize, and an unlisted channel keeps the initial
                // main-assembly PPC1 source.
                switch ((ePCH_InputMediaCHSID)mediaCHSID)
                {
                    case ePCH_InputMediaCHSID.PPC1:
                        // Example: PPC1 with film type 2L gives SEL_ID_2P4PPC1_PAPER, while PPC1
                        // with NONE gives SEL_ID_MAIN_ASSY_PPC1_PAPER.
                        if (filmSize == ePriceReprintFilmType.PriceReprintFilmType_L)
                        {
                            SourceID = eSourcID.SEL_ID_PPC1_PAPER;
                        }
                        else if (filmSize == ePriceReprintFilmType.PriceReprintFilmType_2L)
                        {
                            SourceID = eSourcID.SEL_ID_2P4PPC1_PAPER;
                        }
                        else if (filmSize == ePriceReprintFilmType.PriceReprintFilmType_8UPPC1)
                        {
                            SourceID = eSourcID.SEL_ID_8UPPC1_PAPER;
                        }
                        else
                        {
                            SourceID = eSourcID.SEL_ID_MAIN_ASSY_PPC1_PAPER;
                        }
                        break;
                    case ePCH_InputMediaCHSID.PPC2:
                        if (filmSize == ePriceReprintFilmType.PriceReprintFilmType_L)
                        {
                            SourceID = eSourcID.SEL_ID_PPC2_PAPER;
                        }
                        else if (filmSize == ePriceReprintFilmType.PriceReprintFilmType_2L)
                        {
                            SourceID = eSourcID.SEL_ID_2PPPC2_PAPER;
                        }
                        else if (filmSize == ePriceReprintFilmType.PriceReprintFilmType_8UPPC1)
                        {
                            SourceID = eSourcID.SEL_ID_8UPPC2_PAPER;
                        }
                        else
                        {
                            SourceID = eSourcID.SEL_ID_MAIN_ASSY_PPC2_PAPER;
                        }
                        break;
                    case ePCH_InputMediaCHSID.PPH3:
                        if (filmSize == ePriceReprintFilmType.PriceReprintFilmType_L)
                        {
                            SourceID = eSourcID.SEL_ID_PPH3_PAPER;
                        }
                        else if (filmSize == ePriceReprintFilmType.PriceReprintFilmType_2L)
                        {
                            SourceID = eSourcID.SEL_ID_2P4PPH3_PAPER;
                        }
                        else if (filmSize == ePriceReprintFilmType.PriceReprintFilmType_8UPPC1)
                        {
                            SourceID = eSourcID.SEL_ID_8UPPH3_PAPER;
                        }
                        else
                        {
                            // The PPH3 default maps to the source named MAIN_ASSY_PPC3.
                            SourceID = eSourcID.SEL_ID_MAIN_ASSY_PPC3_PAPER;
                        }
                        break;
                    case ePCH_InputMediaCHSID.PPC4:
                        if (filmSize == ePriceReprintFilmType.PriceReprintFilmType_L)
                        {
                            SourceID = eSourcID.SEL_ID_PPC4_PAPER;
                        }
                        else if (filmSize == ePriceReprintFilmType.PriceReprintFilmType_2L)
                        {
                            SourceID = eSourcID.SEL_ID_2P4PPC4_PAPER;
                        }
                        else if (filmSize == ePriceReprintFilmType.PriceReprintFilmType_8UPPC1)
                        {
                            SourceID = eSourcID.SEL_ID_8UPPC4_PAPER;
                        }
                        else
                        {
                            SourceID = eSourcID.SEL_ID_MAIN_ASSY_PPC4_PAPER;
                        }
                        break;
                    // The add-slot, BW and HD channels each map to one fixed source whatever
                    // filmSize is.
                    case ePCH_InputMediaCHSID._50MM_ADD_SLOT_1:
                        SourceID = eSourcID.SEL_ID_50MMADDPPC1_PAPER;
                        break;
                    case ePCH_InputMediaCHSID._65MM_ADD_SLOT_1:
                        SourceID = eSourcID.SEL_ID_DFUWPPC1_6_5MM_PAPER;
                        break;
                    case ePCH_InputMediaCHSID._70MM_ADD_SLOT:
                        SourceID = eSourcID.SEL_ID_BWPPC2_7MM_PAPER;
                        break;
                    case ePCH_InputMediaCHSID._50MM_ADD_SLOT_2:
                        SourceID = eSourcID.SEL_ID_50MMADDPPC2_PAPER;
                        break;
                    case ePCH_InputMediaCHSID._65MM_ADD_SLOT_2:
                        SourceID = eSourcID.SEL_ID_DFUWPPC2_6_5MM_PAPER;
                        break;
                    case ePCH_InputMediaCHSID._70MM_ADD_SLOT_2:
                        SourceID = eSourcID.SEL_ID_BWPPC1_7MM_PAPER;
                        break;
                    case ePCH_InputMediaCHSID.BWSC1:
                        SourceID = eSourcID.SEL_ID_BWSC1_PAPER;
                        break;
                    case ePCH_InputMediaCHSID.BWSC2:
                        SourceID = eSourcID.SEL_ID_BWSC2_PAPER;
                        break;
                    case ePCH_InputMediaCHSID.BWADDPPC2_7MM:
                        SourceID = eSourcID.SEL_ID_BWADDSC1_7MM_PAPER;
                        break;
                    case ePCH_InputMediaCHSID.COMPUTER:
                        if (filmSize == ePriceReprintFilmType.PriceReprintFilmType_L)
                        {
                            SourceID = eSourcID.SEL_ID_CP1_PAPER;
                        }
                        else if (filmSize == ePriceReprintFilmType.PriceReprintFilmType_2L)
                        {
                            SourceID = eSourcID.SEL_ID_2PCP1_PAPER;
                        }
                        else if (filmSize == ePriceReprintFilmType.PriceReprintFilmType_8UPPC1)
                        {
                            SourceID = eSourcID.SEL_ID_8UPCP1_PAPER;
                        }
                        else
                        {
                            SourceID = eSourcID.SEL_ID_COMPUTER_PAPER;
                        }
                        break;
                    case ePCH_InputMediaCHSID.HD1:
                        SourceID = eSourcID.SEL_ID_HighDp_PAPER;
                        break;
                    case ePCH_InputMediaCHSID.HD2:
                        SourceID = eSourcID.SEL_ID_HighDp2_PAPER;
                        break;
                    case ePCH_InputMediaCHSID.PP1:
                        if (filmSize == ePriceReprintFilmType.PriceReprintFilmType_L)
                        {
                            SourceID = eSourcID.SEL_ID_PrintPPC1_PAPER;
                        }
                        else if (filmSize == ePriceReprintFilmType.PriceReprintFilmType_2L)
                        {
                            SourceID = eSourcID.SEL_ID_2PPrintPPC1_PAPER;
                        }
                        else if (filmSize == ePriceReprintFilmType.PriceReprintFilmType_8UPPC1)
                        {
                            SourceID = eSourcID.SEL_ID_8UPPrintPPC1_PAPER;
                        }
                        else
                        {
                            SourceID = eSourcID.SEL_ID_Printer1_PAPER;
                        }
                        break;
                    // The user paper and N-prefixed channels also map one to one.
                    case ePCH_InputMediaCHSID.USER_PAPER:
                        SourceID = eSourcID.SEL_ID_USER_PAPER;
                        break;
                    case ePCH_InputMediaCHSID.NPPC1:
                        SourceID = eSourcID.SEL_ID_NPPC1_PAPER;
                        break;
                    case ePCH_InputMediaCHSID.NPPC2:
                        SourceID = eSourcID.SEL_ID_NPPC2_PAPER;
                        break;
                    case ePCH_InputMediaCHSID.NPPC4:
                        SourceID = eSourcID.SEL_ID_NPPC4_PAPER;
                        break;
                    case ePCH_InputMediaCHSID.NPPH3:
                        SourceID = eSourcID.SEL_ID_NPPH3_PAPER;
                        break;
                    case ePCH_InputMediaCHSID.NPPF5:
                        SourceID = eSourcID.SEL_ID_NPPF5_PAPER;
                        break;
                    case ePCH_InputMediaCHSID.NPPP1:
                        SourceID = eSourcID.SEL_ID_NPPP1_PAPER;
                        break;
                    case ePCH_InputMediaCHSID.NPPP2:
                        SourceID = eSourcID.SEL_ID_NPPP2_PAPER;
                        break;
                    case ePCH_InputMediaCHSID.NPPP3:
                        SourceID = eSourcID.SEL_ID_NPPP3_PAPER;
                        break;
                    case ePCH_InputMediaCHSID.NPPP4:
                        SourceID = eSourcID.SEL_ID_NPPP4_PAPER;
                        break;                        
                    case ePCH_InputMediaCHSID.TCADD38_PPC1:
                        SourceID = eSourcID.SEL_ID_TCADD38PPC1_PAPER;
                        break;
                }
            }
            catch (Exception lException)
            {
                m_OrderLog.LogToMemory((int)ZENROTIX.COMMON.LOG.LOG_FILTER_LEVEL.LOG_FILTER_LEVEL_0, string.Format("EXCEPTION : ConvertInputSource"));
                m_OrderLog.LogToMemory((int)ZENROTIX.COMMON.LOG.LOG_FILTER_LEVEL.LOG_FILTER_LEVEL_0, string.Format("MESSAGE : {0},  TYPE : {1}", lException.Message, lException.GetType()));
                CCommonLog.putLogStackTrace(m_OrderLog, lException.StackTrace);
            }

            // Returns the mapped source, or the initial default when the channel is unlisted or an
            // exception was caught.
            return SourceID;
        }

        #endregion


        #region eventプライスシート印刷到着

        /// <summary>
        /// プライスシート印刷中のエラー対応(パーシャルストップ)
        /// called from prend( main )
        /// </summary>
        
        private List<object> PRICESHEETPRINT_LOOP__EVENT_38E1(
                    object inEvent,
                    tWholeData wholeData,
                    List<object> screenEvent)
        {
            // The stop event carries the order ID; any other event type makes this cast throw.
            EventMessageOrderID ev = (EventMessageOrderID)inEvent;

            m_OrderLog.LogToMemory(
                (int)ZENROTIX.COMMON.LOG.LOG_FILTER_LEVEL.LOG_FILTER_LEVEL_3,
                string.Format("[PRICESHEET]\tRECV EvtMsg.EVENT_38E1 ( Stop ): orderID : {0}", ev.Order_ID));
            tOrderData orData;
            // The order is loaded so the printer error can be handled for it and its screen row
            // refreshed.
            OrderDataAcc.LoadOrderData(ev.Order_ID, out orData);
            procPrinterError(orData);
            // state00 is replaced by a one-element array holding NONE before the screen update is
            // built from the order.
            orData.state00 = new eOrderState[1];
            orData.state00[0] = eOrderState.NONE;
            // The screen update is added to the screenEvent list, which is the same list this
            // method returns.
            disp_0x0010_WholeStateMachine(orData, ref screenEvent, true);

            // Every image entry is checked with no break, so all entries for the order are
            // stopped; an entry's key is its SubOrder_ID when set and its Order_ID otherwise.
            for (int i = 0; i < wholeData.PriceImageData.Count; ++i)
            {
                string subOrderID;
                if (wholeData.PriceImageData[i].SubOrder_ID != null)
                {
                    subOrderID = wholeData.PriceImageData[i].SubOrder_ID;
                }
                else
                {
                    subOrderID = wholeData.PriceImageData[i].Order_ID;
                }
                if (subOrderID == ev.Order_ID)
                {
                    uint jobID = wholeData.PriceImageData[i].JobID;
                    // IsStop is set on every matching entry, but the job is paused only when the
                    // first item is complete or printing.
                    wholeData.PriceImageData[i].IsStop = true;
                    if (0 < wholeData.PriceImageData[i].Item.Count && wholeData.PriceImageData[i].Item != null)
                    {
                        if (wholeData.PriceImageData[i].Item[0].State == ePriceState.PRICE_IMAGE_IS_COMPLETION ||
                            wholeData.PriceImageData[i].Item[0].State == ePriceState.PRINTING)
                        {
                            // For such an entry the screen gets a PRINT_STOP message and the print
                            // side pauses the job by its job ID.
                            OpeScreenOrderID screenEv = new OpeScreenOrderID();
                            screenEv.Order_ID = ev.Order_ID;
                            screenEv.messageID = eOpeScrnMessage.PRINT_STOP;
                            screenEvent.Add(screenEv);
                            m_OD4P.PauseJob(jobID);
                            m_OrderLog.LogToMemory(
                                (int)ZENROTIX.COMMON.LOG.LOG_FILTER_LEVEL.LOG_FILTER_LEVEL_3,
                                string.Format("[PRICESHEET]  Call PauseJob()  orderID : {0}  JobID : {1}", ev.Order_ID, jobID));
                        }
                    }
                    // The job ID is logged for each matching entry whether or not it was paused.
                    m_OrderLog.LogToMemory(
                        (int)ZENROTIX.COMMON.LOG.LOG_FILTER_LEVEL.LOG_FILTER_LEVEL_3,
                        string.Format("[PRICESHEET]  Get JobID  EvtMsg.mes38E1  orderID : {0}  JobID : {1}", ev.Order_ID, jobID));
                }
            }
            // The list passed in, now holding any added screen events, is handed back to the
            // caller.
            return screenEvent;
        }

        #endregion


        #region プライスシートプリント停止中

        #region eventプライスシート固着リトライイベントでプリント終了イベント送信

        /// <summary>
        /// プライスシートプリント中断
        /// //PRINTING_STOPの時に送られるEVENT
        /// Called from prend
        /// </summary>
        
        private void PRICESHEETPRINT_LOOP__EVENT_38E2(
            object inEvent,
            ref tWholeData wholeData,
            ref List<object> screenEvent)
        {
            EventMessageOrderID ev = (EventMessageOrderID)inEvent;

            //プライス印刷エラー発生時に再度起動させないように画面を再起動
            OpeScreenOrderID screenEv = new OpeScreenOrderID();
            // PRINT_STOP is posted first and PRINT_STOP_END near the end, so the screen sees the
            // stop begin and finish around the abort.
            screenEv.Order_ID = ev.Order_ID;
            screenEv.messageID = eOpeScrnMessage.PRINT_STOP;
            screenEvent.Add(screenEv);

            m_OrderLog.LogToMemory(
                (int)ZENROTIX.COMMON.LOG.LOG_FILTER_LEVEL.LOG_FILTER_LEVEL_3,
                string.Format("[PRICESHEET]  RECV EvtMsg.EVENT_38E2  orderID : {0}", ev.Order_ID));

            // Starts from the job ID that GetJobID_PricePrint gives; it is overwritten when an
            // image entry for the order is found.
            uint jobID = wholeData.GetJobID_PricePrint();

            //プライスシート印画を中止するとき、JobIDにより同じジョブのみを中止できるように処理を変更
            bool flagDeleted = false;
            string ipAddress = string.Empty;
            // The first pass matches by Order_ID; job ID and IP address are read before RemoveAt
            // because the entry is gone after it, and only the first match is removed.
            for (int i = 0; i < wholeData.PriceImageData.Count; i++)
            {
                if (wholeData.PriceImageData[i].Order_ID == ev.Order_ID)
                {
                    jobID = wholeData.PriceImageData[i].JobID;
                    ipAddress = wholeData.PriceImageData[i].IPAddress;
                    wholeData.PriceImageData.RemoveAt(i);

                    m_OrderLog.LogToMemory(
                        (int)ZENROTIX.COMMON.LOG.LOG_FILTER_LEVEL.LOG_FILTER_LEVEL_3,
                        string.Format("[PRICESHEET]  Get JobID  EvtMsg.EVENT_38E2  OrderID : {0}, JobID : {1}", ev.Order_ID, jobID));
                    flagDeleted = true;
                    break;
                }
            }
            // The SubOrder_ID pass runs only when the Order_ID pass found nothing, so at most one
            // entry is removed.
            if (false == flagDeleted)
            {
                for (int i = 0; i < wholeData.PriceImageData.Count; i++)
                {
                    if (wholeData.PriceImageData[i].SubOrder_ID == ev.Order_ID)
                    {
                        jobID = wholeData.PriceImageData[i].JobID;
                        ipAddress = wholeData.PriceImageData[i].IPAddress;
                        wholeData.PriceImageData.RemoveAt(i);
                        m_OrderLog.LogToMemory(
                            (int)ZENROTIX.COMMON.LOG.LOG_FILTER_LEVEL.LOG_FILTER_LEVEL_3,
                            string.Format("[PRICESHEET]  Get JobID  EvtMsg.EVENT_38E2  ( PLURAL_MEDIA )  OrderID : {0}, JobID : {1}", ev.Order_ID, jobID));
                        break;
                    }
                }
            }
            //印刷中のジョブ取得
            for (int i = 0; i < m_OD4P.JobInfList.Count; i++)
            {
                // Every running job for this order ID gets an abort request using the job ID and
                // IP address captured above, which stay at the GetJobID_PricePrint value and an
                // empty string when no image entry matched.
                if (m_OD4P.JobInfList[i].Order_ID == ev.Order_ID)
                {
                    //この時点ではm_OD4P.JobInfList[i].IpAddressは取得できてないので、外部で取得したをもらってくる		
                    OutDeviceIf.OutDeviceIf.T_ABORT_JOB param = new OutDeviceIf.OutDeviceIf.T_ABORT_JOB();
                    param.Order_ID = ev.Order_ID;
                    param.Order_No_Disp = ev.Order_No_Disp;
                    param.Job_ID = jobID;
                    param.ipAdress = ipAddress;

                    //プライスシート印画を中止
                    m_OrderLog.LogToMemory(
                        (int)ZENROTIX.COMMON.LOG.LOG_FILTER_LEVEL.LOG_FILTER_LEVEL_3,
                        string.Format("[PRICESHEET]  Cancel.nhf  orderID : {0}, JobID : {1}", ev.Order_ID, jobID));
                    OutDeviceIf.OutDeviceIf.E_RET_ERR ret;
                    m_OD4P.AbortJob(param, out ret);
                }
            }

            // Price print data for the chosen job ID is removed after the abort requests have been
            // sent.
            RemoveAtPricePrintData(ref wholeData, jobID);

            //プライスシート印画を中止終了
            screenEv = new OpeScreenOrderID();
            screenEv.Order_ID = ev.Order_ID;
            screenEv.messageID = eOpeScrnMessage.PRINT_STOP_END;
            screenEvent.Add(screenEv);

            tOrderData orData = new tOrderData();
            OrderDataAcc.LoadOrderData(ev.Order_ID, out orData);
            // Only FAD orders move the whole state to PRICESHEETPRINT_STOP; for other orders the
            // state is left as it is.
            if (orData.orderData.IsFAD)
            {
                // プライスシートプリント停止中 へ移行
                changeStateW(3,
                16,
                eWholeState.PRICESHEETPRINT_STOP);
            }

            // The order's bar is removed last, with the same screen event list passed on by ref.
            OrderBarDelete(ev.Order_ID, ref screenEvent);
        }

        #endregion 

        #endregion
    }
}
