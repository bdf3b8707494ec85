/*
 * Handles two print-module requests received in the price-sheet print loop state: a price-sheet
 * reprint (38EA) and a media copy (38E9). Each handler decodes the XML IPC payload into its
 * request structure and appends a work entry to wholeData.PriceImageData. It then settles the
 * order ID, sends a confirmation reply with a result code to the print module and shows the order
 * bar. When the sheet count allows, it moves the whole state to PRICESHEETPRINT_STOP and queues a
 * 38EF price-sheet event. If the order data loads, the handlers add a dispenser sort job, the
 * sheet count, duplex info and EZSM data to it. The print channel settings are stored under the
 * order ID, and GetPriceSheetPaperWidth is the shared lookup for the selected paper width.
 */
#region Using ディレクティブ

using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;

using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.ShortCut;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;

using ZENROTIX.DB.manageOrder;
using ZENROTIX.COMMON;
using ZENROTIX.COMMON.LOG;

using ZENROTIX.OutImageCreate.Price.PriceSheet;
#endregion

namespace ZENROTIX.Controller.ManageOrder
{
    /// <summary>
    /// 全体管理ステートマシンクラス
    /// </summary>
    public partial class WholeStateMachine
    {
        /// <summary>
        /// 再プライスシート印画状態時のイベント処理
        /// </summary>
        /// <param name="inEvent">入力イベント</param>
        /// <param name="wholeData">全体情報</param>
        /// <param name="screenEvent">チェーンイベント</param>
        private void PRICESHEETPRINT_LOOP__EVENT_38EA(object inEvent, ref tWholeData wholeData, ref List<object> screenEvent)
        {
            m_OrderLog.LogToMemory(3, "[PRICESHEET] RECV EvtMsg.EVENT_38EA ( RePrint Disp Req )");

            // The attention and 3AD2 step runs only when everything is stopped and no order is in
            // process; the rest of the handler runs in either case.
            if ((m_opeScrnVal.AllStop) && (m_opeScrnVal.opeScrnData.orderInProcess.Count == 0))
            {
                // When registration is not activated and the head-key check returns nonzero,
                // attention 15001 is shown and this thread blocks on the shared semaphore until it
                // is released; otherwise attention 10011 may be shown and event 3AD2 is queued.
                if (!CRegAcc.IsActivate() && talmevexCore2_CheckHeadKey(0, PRICESHEET_TRY_TIMEOUT, 7) != 0)
                {
                    // The global display flag stops a second request from showing 15001 and
                    // waiting again while a wait is already open; it is cleared once WaitOne
                    // returns.
                    if (!commonGlobal.ErrAttn15001SemaphoreDispFlg)
                    {
                        CtrlCommon.DispErrorAttention(15001, 1);
                        commonGlobal.ErrAttn15001SemaphoreDispFlg = true;
                        commonGlobal.ErrAttn15001Semaphore.WaitOne();
                        commonGlobal.ErrAttn15001SemaphoreDispFlg = false;
                    }
                }
                else
                {
                    if (!ZENROTIX.Controller.ShortCut.CShortCutCtrl.IsShortCutRunning)
                    {
                        // ショートカットが稼動中は[10011]操作画面で経由してください：を表示しない
                        CtrlCommon.DispErrorAttention(10011, 0);
                    }

                    // 3AD2 is placed on the event queue rather than handled inline, so it is
                    // processed after this handler returns.
                    Controller.ManageQueue.EventMessage eventMsg = new Controller.ManageQueue.EventMessage();
                    eventMsg.MessageID = EvtMsg.EVENT_3AD2;
                    m_Queue.EnqueueEvent(eventMsg);
                }
                
            }

            // 領域確保
            wholeData.PriceImageData.Add(new tWholeDataPriceImage());

            // Printイベント取得
            TEventIPC ievt = (TEventIPC)inEvent;

            // IPC構造体取得
            Common.XMLACC.IPC_B30B ipc;

            // データを復元
            byte[] ipcData = new byte[ievt.IpcData.dataLen - 1];
            // Only dataLen - 1 bytes are copied, so the last byte of the payload is left out
            // before decoding; dataLen must be at least 1, since a size of -1 makes the array
            // allocation throw.
            Buffer.BlockCopy(ievt.IpcData.data, 0, ipcData, 0, ievt.IpcData.dataLen - 1);

            // バイト列を文字列に変換する。
            String ipcDatastr = Encoding.Default.GetString(ipcData);

            // XMLをIPC構造体(IPC_B30B)に変換
            XmlAccess.XMLFile2Struct<Common.XMLACC.IPC_B30B>(ipcDatastr, out ipc);

            // The entry just added is always the last one: with three entries before the Add,
            // tempCount is 3.
            int tempCount = (int)wholeData.PriceImageData.Count - 1;         //生成したワーク領域を向く値を抽出

            wholeData.PriceImageData[tempCount].PrintType = ePrintType.PRINT_RE_PRICEPRINT;

            // A reprint always gets a freshly issued order ID, whereas 38E9 can reuse the ID sent
            // in its request.
            string orderID = GetNewOrderID();                                   //オーダーIDの振り出し

            wholeData.PriceImageData[tempCount].Order_ID = orderID;



            // Any exception while filling RePrintImg sets the result to 1; that result is sent
            // back to the print module and also keeps the state from moving to price-sheet stop
            // below.
            try
            {
                wholeData.PriceImageData[tempCount].RePrintImg = new RePrintImageInfo();
                wholeData.PriceImageData[tempCount].RePrintImg.OrderNoDisp = (UInt32)(ipc.m_FIPC_Body_B30B.m_FOrderNo);
                // Numeric request fields are cast to UInt32 and the channel settings structure is
                // assigned as is.
                wholeData.PriceImageData[tempCount].RePrintImg.OutIndexCount = (UInt32)(ipc.m_FIPC_Body_B30B.m_FOutIndexCount);
                wholeData.PriceImageData[tempCount].RePrintImg.InputCHSID = (UInt32)(ipc.m_FIPC_Body_B30B.m_FInput_Media_CHSID);
                wholeData.PriceImageData[tempCount].RePrintImg.PriceSheetCount = (UInt32)(ipc.m_FIPC_Body_B30B.m_FPriceSheetCount);
                wholeData.PriceImageData[tempCount].RePrintImg.PriceSystem = (UInt32)(ipc.m_FIPC_Body_B30B.m_FPriceSystem);
                wholeData.PriceImageData[tempCount].RePrintImg.PrintChStruct = ipc.m_FIPC_Body_B30B.m_FPrintCH_Settings;

                wholeData.PriceImageData[tempCount].RePrintImg.FilmType = (UInt32)(ipc.m_FIPC_Body_B30B.m_FFilmType);
                wholeData.PriceImageData[tempCount].RePrintImg.Priority = (UInt32)(ipc.m_FIPC_Body_B30B.m_FOrderPriority);

                // Only the first element of each request list is taken over; an empty list leaves
                // the matching RePrintImg list unchanged, and further elements are ignored.
                if (ipc.m_FIPC_Body_B30B.m_VCPH_PrintCount.Count > 0)
                {
                    wholeData.PriceImageData[tempCount].RePrintImg.CPHPrintCount.Add(new CPH_PrintCount());
                    wholeData.PriceImageData[tempCount].RePrintImg.CPHPrintCount[0].C_PrintCount = ipc.m_FIPC_Body_B30B.m_VCPH_PrintCount[0].m_FC_PrintCount;
                    wholeData.PriceImageData[tempCount].RePrintImg.CPHPrintCount[0].P_PrintCount = ipc.m_FIPC_Body_B30B.m_VCPH_PrintCount[0].m_FP_PrintCount;
                    wholeData.PriceImageData[tempCount].RePrintImg.CPHPrintCount[0].H_PrintCount = ipc.m_FIPC_Body_B30B.m_VCPH_PrintCount[0].m_FH_PrintCount;
                }

                if (ipc.m_FIPC_Body_B30B.m_VFIDNo.Count > 0)
                {
                    wholeData.PriceImageData[tempCount].RePrintImg.FIDNo.Add(new FID_No());
                    wholeData.PriceImageData[tempCount].RePrintImg.FIDNo[0].Upper = (UInt32)ipc.m_FIPC_Body_B30B.m_VFIDNo[0].m_FUpper;
                    wholeData.PriceImageData[tempCount].RePrintImg.FIDNo[0].Lower = (UInt32)ipc.m_FIPC_Body_B30B.m_VFIDNo[0].m_FLower;
                }

                if (ipc.m_FIPC_Body_B30B.m_VOutMedia.Count > 0)
                {
                    wholeData.PriceImageData[tempCount].RePrintImg.OutMedia.Add(new Out_Media());
                    wholeData.PriceImageData[tempCount].RePrintImg.OutMedia[0].OutImageCount = ipc.m_FIPC_Body_B30B.m_VOutMedia[0].m_FOutImageCount;
                    wholeData.PriceImageData[tempCount].RePrintImg.OutMedia[0].OutMediaRept = ipc.m_FIPC_Body_B30B.m_VOutMedia[0].m_FOutMediaCount;
                    wholeData.PriceImageData[tempCount].RePrintImg.OutMedia[0].OutMediaServiceName = ipc.m_FIPC_Body_B30B.m_VOutMedia[0].m_FOutMediaServiceName;
                }

                ipc.m_FIPC_Body_B30B.m_FResult = 0;
            }
            catch
            {
                ipc.m_FIPC_Body_B30B.m_FResult = 1;
            }

            //現像用のヒートアップ解除追加
            EventMessageFASHeatupPrinter eventMsgFASHeatupPrinter = new EventMessageFASHeatupPrinter(orderID);
            // The heat-up release event is queued with the new order ID whether or not the request
            // was filled in successfully.
            m_Queue.EnqueueEvent(eventMsgFASHeatupPrinter);
            //現像用のヒートアップ解除追加

            //Printからの返信処理
            //XMLに変換
            byte[] temptemp;
            // The structure, now carrying m_FResult, is serialized back to XML; those bytes are
            // treated as UTF-8 and converted to the system default encoding before sending.
            XmlAccess.XMLStruct2Mem(ipc, out temptemp);

            //エンコード
            byte[] temp = Encoding.Convert(Encoding.UTF8, Encoding.Default, temptemp);

            // The print module gets its confirmation reply before the order bar is shown and
            // before any state change.
            sendMessage(CRegAcc.getIpcName(eRegAcc_MODULE.REGACC_PRINT), (UInt32)IpcNoPrintCs.EV_PRINT_WR_PRICESHEET_CONFIRM, temp);

            eOrderKind atILevel = eOrderKind.CMD_REPRINT;

            // The order number is shown as eight zero-padded digits, so 1234 becomes 00001234, and
            // the price sheet count is passed as the bar's count.
            OrderBarDisp(orderID, ref wholeData, tempCount, ref screenEvent, atILevel, (int)wholeData.PriceImageData[tempCount].RePrintImg.PriceSheetCount,
                         wholeData.PriceImageData[tempCount].RePrintImg.OrderNoDisp.ToString("d8"), eOpeScreenOrderPriority.OPE_SCREEN_ORDER_PRIORITY_NORMAL);

            // The state moves to price-sheet stop only on a successful copy with a nonzero sheet
            // count. Otherwise the state stays as it is, while the 38EF event below is still
            // queued.
            if ((0 == ipc.m_FIPC_Body_B30B.m_FResult) && (0 != wholeData.PriceImageData[tempCount].RePrintImg.PriceSheetCount))
            { 
                // プライスシート停止状態へ移行
                changeStateW(3, 16, eWholeState.PRICESHEETPRINT_STOP);

                m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET] EvtMsg.EVENT_38E7(RePrint) : eExecCancel.EXCECUTE\u3000orderID : {0}", orderID));
            }

            EventMessagePriceSheet eventData = new EventMessagePriceSheet();
            eventData.MessageID = EvtMsg.EVENT_38EF;
            eventData.Order_ID = orderID;

            // Sheet count and price system go into the event unchanged; the price system is cast
            // straight to ePriceSetting, while the receipt notice in 38E9 adds 1 before casting.
            eventData.PrintRept = ipc.m_FIPC_Body_B30B.m_FPriceSheetCount;
            eventData.priceSetting = (ZENROTIX.Controller.Common.ePriceSetting)ipc.m_FIPC_Body_B30B.m_FPriceSystem;

            //自動印画判定
            eventData.AutoSW = eAutoOnOffSW.AUTO_ON;

            // This 38EF event is queued on every path through the handler, including a result of 1
            // or a sheet count of 0.
            m_Queue.EnqueueEvent(eventData);

            m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET] EvtMsg.EVENT_38E8(Disp) : eExecCancel.EXCECUTE\u3000orderID : {0}", eventData.Order_ID));

            byte[] PrintCH_Settings;
            tOrderData order;

            // When the order cannot be loaded, the dispenser, duplex and EZSM steps are skipped,
            // but the print channel settings are still stored at the end.
            if (OrderDataAcc.LoadOrderData(orderID, out order))
            {
                var printCHData = ipc.m_FIPC_Body_B30B.m_FPrintCH_Settings;
                // The dispenser path is taken only when the flag list exists, is non-empty and its
                // first value is 1.
                if (printCHData.m_FPaper_Setting.m_VIsUseDispenser != null && 
                    0 < printCHData.m_FPaper_Setting.m_VIsUseDispenser.Count && 
                    1 == printCHData.m_FPaper_Setting.m_VIsUseDispenser[0])
                {
                    // The paper width starts at 0 and stays 0 if no paper type matches; the length
                    // lookup reads m_VPricingSheetPrintSetting[0], so that list needs at least one
                    // entry on this path.
                    order.orderData.IsFAD = true;

                    // 紙幅
                    UInt32 paperPriceWidth = 0;

                    // 選択されている紙種区分の取得
                    GetPriceSheetPaperWidth(printCHData, ref paperPriceWidth);

                    // プライスシートの長さを取得する
                    UInt32 printLength = PriceSheetIf.GetPaperLength(printCHData.m_VPricingSheetPrintSetting[0].m_FPricingSheet,
                                                                                     order.orderData.WGPromoPrint.FormatFile);


                    // 連続フラグ、混合連続フラグ、紙巾、長さ、オーダ単位印刷枚数、印刷の黒枠つけ指定
                    order.orderData.SortJobInfos.Add(new CSortJobInfo(1, 1, paperPriceWidth, printLength,
                        ipc.m_FIPC_Body_B30B.m_FPriceSheetCount, ePrintStyle.PRICESHEET_PRINT));

                    // ギロチンカットで使用する用に印刷枚数を保存
                    order.orderData.DispenserInfo.PriceSheetNum = ipc.m_FIPC_Body_B30B.m_FPriceSheetCount;

                    //更新処理追加s
                    UpdatePriceSheetNum(ipc.m_FIPC_Body_B30B.m_FPriceSheetCount, order);
                    //更新処理追加e
                }
                // Duplex info is added only when the first option entry has duplex printing set to
                // 1; any other value or an empty option list adds nothing.
                if (ipc.m_FIPC_Body_B30B.m_FPrintCH_Settings.m_VOption_Setting.Count > 0)
                {
                    if (ipc.m_FIPC_Body_B30B.m_FPrintCH_Settings.m_VOption_Setting[0].m_FDuplex_Printing == 1 )
                    {
                        order.orderData.DuplexPrintingInfo.Add(new CDuplexPrintingInfo(0));
                    }
                }

                // EZSMモードの場合は、EZSM伝票を作成する。
                if (RunningMode.IsEZSMMode())
                {
                    MainControl.ProcMakeOrderEZSM_Data_PriceSheet(order, ipc.m_FIPC_Body_B30B.m_FPrintCH_Settings);
                }
            }

            // XMLに変換
            XmlAccess.XMLStruct2Mem(ipc.m_FIPC_Body_B30B.m_FPrintCH_Settings, out PrintCH_Settings);

            // Settings are stored in tbl_print_ch_settings under the new order ID after the order
            // work, whatever the result code was.
            m_manageOrderData.InsertCommandOrderData("tbl_print_ch_settings", orderID, string.Empty, string.Empty, PrintCH_Settings);
        }




        /// <summary>
        /// プライスシート印画時のプリント情報から選択されている紙種区分を取得
        /// </summary>
        /// <param name="printCHData">印画設定情報</param>
        /// <param name="nPaperPriceWidth">選択された紙幅</param>
        public void GetPriceSheetPaperWidth(Common.XMLACC.PrintCH_Settings printCHData, ref UInt32 nPaperPriceWidth)
        {
            try
            {
                // With no pricing sheet setting the method logs and returns, leaving the width as
                // the caller passed it, which is 0 from both handlers.
                if( 0 == printCHData.m_VPricingSheetPrintSetting.Count )
                {
                   m_OrderLog.LogToMemory(0, "[FAD]  GetPriceSheetPaperWidth() m_VPricingSheetPrintSetting.Count が 0" );
                   return;
                }
                int iPaperTypeNo = (int)printCHData.m_VPricingSheetPrintSetting[0].m_FPaper_Type_No;

                // The loop has no break, so if several paper types carry the selected number the
                // last one wins; for entries (2, 89) and (5, 127) with selected number 5 the width
                // becomes 127.
                for (int i = 0; i < printCHData.m_FPaper_Setting.m_VPaper_Type.Count; i++)
                {
                    if( iPaperTypeNo == (int)printCHData.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No )
                    {
                        nPaperPriceWidth = printCHData.m_FPaper_Setting.m_VPaper_Type[i].m_FHaba;
                    }
                }
            }
            catch (Exception err)
            {
                // Exceptions are logged with message, type and stack trace and not rethrown, so
                // the caller goes on with whatever width was last set.
                m_OrderLog.LogToMemory(0, "[FAD]  GetPriceSheetPaperWidth() Message : " + err.Message + " : " + err.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, err.StackTrace);
            }

        }


        /// <summary>
        /// プライスシート印字状態時のイベント処理
        /// </summary>
        /// <param name="inEvent">入力イベント</param>
        /// <param name="wholeData">全体情報</param>
        /// <param name="screenEvent">チェーンイベント</param>
        private void PRICESHEETPRINT_LOOP__EVENT_38E9(object inEvent, ref tWholeData wholeData, ref List<object> screenEvent)
        {

            m_OrderLog.LogToMemory(3, "[PRICESHEET] RECV EvtMsg.EVENT_38E9 ( Media Copy Disp Req )");

            // Same stop check as in the reprint handler; here it also runs before the request is
            // decoded, and the handler continues afterwards either way.
            if ((m_opeScrnVal.AllStop) && (m_opeScrnVal.opeScrnData.orderInProcess.Count == 0))
            {
                if (!CRegAcc.IsActivate() && talmevexCore2_CheckHeadKey(0, PRICESHEET_TRY_TIMEOUT, 7) != 0)
                {
                    if (!commonGlobal.ErrAttn15001SemaphoreDispFlg)
                    {
                        CtrlCommon.DispErrorAttention(15001, 1);
                        commonGlobal.ErrAttn15001SemaphoreDispFlg = true;
                        commonGlobal.ErrAttn15001Semaphore.WaitOne();
                        commonGlobal.ErrAttn15001SemaphoreDispFlg = false;
                    }
                }
                else
                {
                    if (!ZENROTIX.Controller.ShortCut.CShortCutCtrl.IsShortCutRunning)
                    {
                        // ショートカットが稼動中は[10011]操作画面で経由してください：を表示しない
                        CtrlCommon.DispErrorAttention(10011, 0);
                    }

                    Controller.ManageQueue.EventMessage eventMsg = new Controller.ManageQueue.EventMessage();
                    eventMsg.MessageID = EvtMsg.EVENT_3AD2;
                    m_Queue.EnqueueEvent(eventMsg);
                }
            }

            // Printイベント取得
            TEventIPC ievt = (TEventIPC)inEvent;

            Common.XMLACC.IPC_B30C ipc;

            // データを復元
            byte[] ipcData = new byte[ievt.IpcData.dataLen - 1];
            // As in 38EA, dataLen - 1 bytes are decoded, so the payload's final byte is dropped
            // and dataLen must be at least 1.
            Buffer.BlockCopy(ievt.IpcData.data, 0, ipcData, 0, ievt.IpcData.dataLen - 1);

            // バイト列を文字列に変換する。
            String ipcDatastr = Encoding.Default.GetString(ipcData);

            // XMLをIPC構造体(IPC_B30C)に変換
            XmlAccess.XMLFile2Struct<Common.XMLACC.IPC_B30C>(ipcDatastr, out ipc);

            //領域確保
            if (wholeData.PriceImageData == null)
            {
                // The work list is created here when it is null, so the Add and the Count - 1
                // index below always refer to a valid entry.
                wholeData.PriceImageData = new List<tWholeDataPriceImage>();
            }
            wholeData.PriceImageData.Add(new tWholeDataPriceImage());

            //生成したワーク領域を向く値を抽出
            int tempCount = (int)wholeData.PriceImageData.Count - 1;

            //オーダーIDの振り出し
            string orderID;

            // Request 0 takes the first order ID from the request, so m_VOrderID must be
            // non-empty, and marks the entry as a real media copy; any other request value issues
            // a new ID.
            if (ipc.m_FIPC_Body_B30C.m_FRequest == 0)
            {
                orderID = ipc.m_FIPC_Body_B30C.m_VOrderID[0];
                wholeData.PriceImageData[tempCount].Order_ID = ipc.m_FIPC_Body_B30C.m_VOrderID[0];
                wholeData.PriceImageData[tempCount].IsMediaCopyReal = true;
            }
            else
            {
                orderID = GetNewOrderID();
                wholeData.PriceImageData[tempCount].Order_ID = orderID;
            }

            byte[] PrintCH_Settings;
            // XMLに変換
            XmlAccess.XMLStruct2Mem(ipc.m_FIPC_Body_B30C.m_FPrintCH_Settings, out PrintCH_Settings);
            // In this handler the print channel settings are stored first, before the reply is
            // sent and before the order is loaded.
            m_manageOrderData.InsertCommandOrderData("tbl_print_ch_settings", orderID, string.Empty, string.Empty, PrintCH_Settings);

            //チャンネル情報
            wholeData.PriceImageData[tempCount].PrintType = ePrintType.MEDIA_COPY;

            wholeData.PriceImageData[tempCount].MediaCopyImg = new MediaCopyImageInfo();
            wholeData.PriceImageData[tempCount].MediaCopyImg.PriceSheetCount = (UInt32)ipc.m_FIPC_Body_B30C.m_FPriceSheetCount;
            wholeData.PriceImageData[tempCount].MediaCopyImg.PriceSystem = (UInt32)ipc.m_FIPC_Body_B30C.m_FPriceSystem;
            wholeData.PriceImageData[tempCount].MediaCopyImg.PrintChStruct = ipc.m_FIPC_Body_B30C.m_FPrintCH_Settings;

            wholeData.PriceImageData[tempCount].MediaCopyImg.ServName = ipc.m_FIPC_Body_B30C.m_FOutMediaCopy.m_FOutMediaServiceName;
            wholeData.PriceImageData[tempCount].MediaCopyImg.MediaNum = ipc.m_FIPC_Body_B30C.m_FOutMediaCopy.m_FOutMediaCount;

            wholeData.PriceImageData[tempCount].PrintType = ePrintType.MEDIA_COPY;

            // The result is always 0 here, so the print module always receives a success reply for
            // a media copy.
            ipc.m_FIPC_Body_B30C.m_FResult = 0;
            byte[] temptemp;
            XmlAccess.XMLStruct2Mem(ipc, out temptemp);

            //エンコード
            byte[] temp = Encoding.Convert(Encoding.UTF8, Encoding.Default, temptemp);

            //正常結果を送信
            sendMessage(CRegAcc.getIpcName(eRegAcc_MODULE.REGACC_PRINT), (UInt32)IpcNoPrintCs.EV_PRINT_MEDIA_COPY_CONFIRM, temp);

            eOrderKind atILevel = eOrderKind.CMD_MEDIA_COPY;

            // The bar is shown with a count of 0 and an empty order number, unlike the reprint
            // bar.
            OrderBarDisp(orderID, ref wholeData, tempCount, ref screenEvent, atILevel, 0, string.Empty, eOpeScreenOrderPriority.OPE_SCREEN_ORDER_PRIORITY_NORMAL);

            tOrderData order;

            // When the order cannot be loaded, only the dispenser step is skipped; the duplex,
            // config and EZSM steps below still run.
            if (OrderDataAcc.LoadOrderData(orderID, out order))
            {
                var printCHData = ipc.m_FIPC_Body_B30C.m_FPrintCH_Settings;
                if (printCHData.m_FPaper_Setting.m_VIsUseDispenser != null &&
                    0 < printCHData.m_FPaper_Setting.m_VIsUseDispenser.Count &&
                    1 == printCHData.m_FPaper_Setting.m_VIsUseDispenser[0])
                {
                    order.orderData.IsFAD = true;

                    // 紙幅
                    UInt32 paperPriceWidth = 0;

                    // 選択されている紙種区分の取得
                    GetPriceSheetPaperWidth(printCHData, ref paperPriceWidth);

                    // プライスシートの長さを取得する
                    UInt32 printLength = PriceSheetIf.GetPaperLength(printCHData.m_VPricingSheetPrintSetting[0].m_FPricingSheet,
                                                                                     order.orderData.WGPromoPrint.FormatFile);


                    // 連続フラグ、混合連続フラグ、紙巾、長さ、オーダ単位印刷枚数、印刷の黒枠つけ指定
                    order.orderData.SortJobInfos.Add(new CSortJobInfo(1, 1, paperPriceWidth, printLength,
                        ipc.m_FIPC_Body_B30C.m_FPriceSheetCount, ePrintStyle.PRICESHEET_PRINT));

                    // The sheet count is saved for the dispenser and written through
                    // UpdatePriceSheetNum only for request 1; request 0 adds the sort job without
                    // them.
                    if (1 == ipc.m_FIPC_Body_B30C.m_FRequest)
                    {
                        // ギロチンカットで使用する用に印刷枚数を保存
                        order.orderData.DispenserInfo.PriceSheetNum = ipc.m_FIPC_Body_B30C.m_FPriceSheetCount;

                        //更新処理追加s
                        UpdatePriceSheetNum(ipc.m_FIPC_Body_B30C.m_FPriceSheetCount, order);
                        //更新処理追加e
                    }
                }
            }

            //orderDataにduplex入れる
            if (ipc.m_FIPC_Body_B30C.m_FPrintCH_Settings.m_VOption_Setting.Count > 0)
            {
                // This duplex step sits outside the load check, so it runs whether or not
                // LoadOrderData succeeded.
                if (ipc.m_FIPC_Body_B30C.m_FPrintCH_Settings.m_VOption_Setting[0].m_FDuplex_Printing == 1 )
                {
                    order.orderData.DuplexPrintingInfo.Add(new CDuplexPrintingInfo(0));
                }
            }

            //価格設定判定
            ZENROTIX.Controller.Common.XMLACC.CONFIGXML configsheet = CCommonConfigXml.configXml;

            // This reads the first entry of both configuration lists, so each must hold at least
            // one element. On this return no 38EF event is queued and no receipt notice is sent.
            if ((0 == ipc.m_FIPC_Body_B30C.m_FRequest) && (0 == configsheet.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPricing_Sheet_Print[0].m_VIssueProcessing[0]))
            {
                // 価格設定・価格印画自動発行SWが「しない」のときは、価格表印字状態でストップ状態になるのでここで処理を返す
                StartConfirmationMCopyDisp(orderID, ref wholeData, ref screenEvent);
                return;
            }

            EventMessagePriceSheet eventData = new EventMessagePriceSheet();
            
            eventData.MessageID = EvtMsg.EVENT_38EF;

            // For request 0 the receipt result is reported with the price system plus 1, so a
            // request value of 0 becomes ePriceSetting value 1.
            if (0 == ipc.m_FIPC_Body_B30C.m_FRequest) 
            {
                //伝票返却の呼び出しAPI
                CallNoticeReceiptResult(orderID, (ePriceSetting)(ipc.m_FIPC_Body_B30C.m_FPriceSystem + 1), true, string.Empty);
            }

            // EZSM data is made for every request that gets past the configuration check, whether
            // or not the order was loaded.
            if (RunningMode.IsEZSMMode()) // EZSMモード
            {
                // EZSM用オーダーリスト作成
                // EZSMデータ登録処理
                MainControl.ProcMakeOrderEZSM_Data_PriceSheet(order, ipc.m_FIPC_Body_B30C.m_FPrintCH_Settings);
            }

            eventData.Order_ID = orderID;
            // PrintRept and priceSetting come from the work entry, which holds the request's sheet
            // count and price system unchanged.
            eventData.PrintRept = wholeData.PriceImageData[tempCount].MediaCopyImg.PriceSheetCount;

            eventData.priceSetting = (ZENROTIX.Controller.Common.ePriceSetting)wholeData.PriceImageData[tempCount].MediaCopyImg.PriceSystem;//選択された方式を入力

            //自動印画判定
            eventData.AutoSW = eAutoOnOffSW.AUTO_ON;

            //再印画イベントではなく、MediaCopy
            if (0 != eventData.PrintRept)
            {
                //現像用のヒートアップ解除追加
                EventMessageFASHeatupPrinter eventMsgFASHeatupPrinter = new EventMessageFASHeatupPrinter(eventData.Order_ID);
                // With a nonzero sheet count the heat-up release, the move to price-sheet stop and
                // the 38EF event happen in that order; changeStateW is called in this handler only
                // on this path.
                m_Queue.EnqueueEvent(eventMsgFASHeatupPrinter); //現像用のヒートアップ解除追加
                // プライスシート停止状態へ移行
                changeStateW(3, 16, eWholeState.PRICESHEETPRINT_STOP);

                m_Queue.EnqueueEvent(eventData);
                m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET] EvtMsg.EVENT_38E7(MediaCopy Disp) : eExecCancel.EXCECUTE\u3000orderID : {0}", eventData.Order_ID));
            }
            else
            {
                // A zero sheet count is only logged: no heat-up release or 38EF event is queued
                // and the state is left as it is here.
                m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET] EvtMsg.EVENT_38E7(MediaCopy Disp) : PrintRept == 0\u3000orderID : {0}", eventData.Order_ID));
            }
        }
    }
}
