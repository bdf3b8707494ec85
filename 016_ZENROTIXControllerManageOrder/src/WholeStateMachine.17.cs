/*
 * Handles the price-sheet side of order control: stopping price-sheet output for an order,
 * re-queuing a saved price-sheet message so processing can resume, choosing the print type from
 * the order's output switches, recording price-sheet image items and printed counts, and reporting
 * a receipt result code. Most methods work on two shared lists: wholeData.PriceImageData, with one
 * entry per order or job holding state, print type and items, and orderData.PricePrint, with one
 * record per order. GetOutputKind writes the chosen type into both lists through setePrintTye.
 * UpDatePricePrintNumWhole later reads that type from the entries to decide whether an entry is
 * matched by sub-order or by order ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.OutDeviceIf;
using ZENROTIX.OutImageCreate;
using ZENROTIX.OutImageCreate.Price.PriceSheet;

namespace ZENROTIX.Controller.ManageOrder
{
    public partial class WholeStateMachine
    {
        /// <summary>
        /// Price Sheet Functions
        /// </summary>
        /// <param name="wholeData">管理queueの内容を取得するデータ</param>
        /// <param name="orderData">オーダーの値を取得するテーブル</param>
        /// <param name="orderID">オーダーID</param>
        private void AbortPriceProcChangePrinter(ref tWholeData wholeData, ref tOrderData orderData, string orderID)
        {
            // Resets the order's price-sheet state before any abort request: price records
            // cleared, end mark set to processing, price-sheet output switched off. This reset
            // happens even when no entry matches orderID.
            orderData.PricePrint.Clear();
            orderData.priceTblEndMark = eEndMark.PROCESSING;                        //処理中をセットする
            orderData.orderData.OutPriceSheetSw = eOnOff.NotChange;                 //価格シートは印刷しない
            orderData.PriceSheetState = ePriceState.NONE;
            // Every entry is scanned with no break, so several entries with the same Order_ID can
            // each produce an abort request.
            for (int i = 0; i < wholeData.PriceImageData.Count; i++)
            {
                if (wholeData.PriceImageData[i].Order_ID == orderID)
                {
                    // Entries whose end mark is false are skipped, so nothing is aborted for them.
                    if (wholeData.PriceImageData[i].PriceImageEndMark == true)
                    {
                        // Only the first item's state is checked. If it is complete or printing,
                        // the job is already with the output device and is cancelled there. Any
                        // other state cancels image creation instead.
                        if (wholeData.PriceImageData[i].Item[0].State == ePriceState.PRICE_IMAGE_IS_COMPLETION
                            || wholeData.PriceImageData[i].Item[0].State == ePriceState.PRINTING)
                        {
                            // The device job list is searched only to confirm that a job exists
                            // for this order. The abort request takes its job ID and IP address
                            // from the price entry, not from the matched job-list element.
                            for (int index = 0; index < m_OD4P.JobInfList.Count; index++ )
                            {
                                if (m_OD4P.JobInfList[index].Order_ID == orderID)
                                {
                                    // The range is inclusive. For example, JobID 55101 or 60000
                                    // goes on to the print-type check, while 55100 or 60001 takes
                                    // the else branch, which only logs.
                                    if (55101 <= wholeData.PriceImageData[i].JobID && wholeData.PriceImageData[i].JobID <= 60000)
                                    {
                                        // Only single-media and single-label-index print types are
                                        // cancelled on the device. Every other type in the range
                                        // is only logged.
                                        if (wholeData.PriceImageData[i].PrintType == ePrintType.SINGLE_MEDIA
                                            || wholeData.PriceImageData[i].PrintType == ePrintType.SINGLE_LABELINDEX)
                                        {
                                            m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET]  CALL AbortPriceProc()  単一メディア出力のオーダーなのでキャンセルをする  orderID : {0}, JobID : {1}", orderID, wholeData.PriceImageData[i].JobID));
                                            // The abort request combines the order ID and display
                                            // number from the order with the job ID and printer IP
                                            // address stored in the price entry.
                                            OutDeviceIf.OutDeviceIf.T_ABORT_JOB AbortJob = new OutDeviceIf.OutDeviceIf.T_ABORT_JOB();
                                            AbortJob.Order_ID = orderID;
                                            AbortJob.Order_No_Disp = orderData.dispData.Order_No_Disp;
                                            AbortJob.Job_ID = wholeData.PriceImageData[i].JobID;
                                            AbortJob.ipAdress = wholeData.PriceImageData[i].IPAddress;

                                            m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET]  CALL AbortPriceProc()  Abort PrintOut  orderID : {0}, JobID : {1}", orderID, wholeData.PriceImageData[i].JobID));
                                            OutDeviceIf.OutDeviceIf.E_RET_ERR err;
                                            m_OD4P.AbortJob(AbortJob, out err);       //プリントアウトのキャンセル要求する
                                        }
                                        else
                                        {
                                            m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET]  CALL AbortPriceProc()  価格シート専用オーダーなのでキャンセルはしない  orderID : {0}, JobID : {1}", orderID, wholeData.PriceImageData[i].JobID));
                                        }
                                    }
                                    else
                                    {
                                        m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET]  CALL AbortPriceProc()  通常プリントを含むオーダーなのでキャンセルはしない  orderID : {0}, JobID : {1}", orderID, wholeData.PriceImageData[i].JobID));
                                    }
                                    // Whichever branch ran, the search stops at the first job-list
                                    // element for the order, so each price entry causes at most
                                    // one device abort.
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Image creation is aborted by order ID and display number. This runs
                            // once for each matching ended entry whose first item is not yet
                            // complete or printing.
                            m_outImageCreate.AbortPrint(orderID, orderData.dispData.Order_No_Disp);
                            m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET]  CALL AbortPriceProc()  Abort OutImageCreate  orderID : {0}, JobID : {1}", orderID, wholeData.PriceImageData[i].JobID));
                        }
                    }
                }
            }

        }

        /// <summary>
        /// 価格シートキャンセルプロセス
        /// </summary>
        /// <param name="wholeData">管理queueの内容を取得するデータ</param>
        /// <param name="orderData">オーダーの値を取得するテーブル</param>
        /// <param name="orderID">オーダーID</param>
        private void AbortPriceProcFAS(ref tWholeData wholeData, ref tOrderData orderData, string orderID)
        {
            // Applies the same price-state reset as the change-printer variant. This variant
            // differs in two ways: it also matches entries by SubOrder_ID, and it aborts device
            // jobs with no job-ID range or print-type filter.
            orderData.PricePrint.Clear();
            orderData.priceTblEndMark = eEndMark.PROCESSING;                        //処理中をセットする
            orderData.orderData.OutPriceSheetSw = eOnOff.NotChange;                 //価格シートは印刷しない
            orderData.PriceSheetState = ePriceState.NONE;
            for (int i = 0; i < wholeData.PriceImageData.Count; i++)
            {
                // An entry is a target when either its Order_ID or its SubOrder_ID equals orderID.
                // Order_ID is checked first and only decides which log line is written; both
                // matches are handled the same way.
                bool isTarget = false;
                if (wholeData.PriceImageData[i].Order_ID == orderID)
                {
                    isTarget = true;
                    m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET]  CALL AbortPriceProc()  通常価格シートオーダー  orderID : {0}, JobID : {1}", orderID, wholeData.PriceImageData[i].JobID));
                }
                else if (wholeData.PriceImageData[i].SubOrder_ID == orderID)
                {
                    isTarget = true;
                    m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET]  CALL AbortPriceProc()  複数メディア出力用価格シートオーダー  orderID : {0}, JobID : {1}", orderID, wholeData.PriceImageData[i].JobID));
                }

                if (isTarget)
                {
                    if (wholeData.PriceImageData[i].PriceImageEndMark == true)
                    {
                        if (wholeData.PriceImageData[i].Item[0].State == ePriceState.PRICE_IMAGE_IS_COMPLETION
                            || wholeData.PriceImageData[i].Item[0].State == ePriceState.PRINTING)
                        {
                            for (int index = 0; index < m_OD4P.JobInfList.Count; index++)
                            {
                                // The device job list is still matched on orderID itself, even
                                // when the entry was picked by its SubOrder_ID.
                                if (m_OD4P.JobInfList[index].Order_ID == orderID)
                                {
                                    OutDeviceIf.OutDeviceIf.T_ABORT_JOB AbortJob = new OutDeviceIf.OutDeviceIf.T_ABORT_JOB();
                                    AbortJob.Order_ID = orderID;
                                    AbortJob.Order_No_Disp = orderData.dispData.Order_No_Disp;
                                    AbortJob.Job_ID = wholeData.PriceImageData[i].JobID;
                                    AbortJob.ipAdress = wholeData.PriceImageData[i].IPAddress;

                                    m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET]  CALL AbortPriceProc()  Abort PrintOut  orderID : {0}, JobID : {1}", orderID, wholeData.PriceImageData[i].JobID));
                                    OutDeviceIf.OutDeviceIf.E_RET_ERR err;
                                    // The abort is sent for every matched ended entry whose first
                                    // item is complete or printing. Afterwards the job-list search
                                    // stops for that entry.
                                    m_OD4P.AbortJob(AbortJob, out err);       //プリントアウトのキャンセル要求する

                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Uses the orderID argument, which may be the sub-order ID that
                            // matched, rather than the entry's own Order_ID.
                            m_outImageCreate.AbortPrint(orderID, orderData.dispData.Order_No_Disp);
                            m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET]  CALL AbortPriceProc()  Abort OutImageCreate  orderID : {0}, JobID : {1}", orderID, wholeData.PriceImageData[i].JobID));
                        }
                    }
                }
            }

        }

        /// <summary>
        /// 打ち出し確認画面終了通知の送信 - 通知あり
        /// </summary>
        private void SendCloseDispReq(ref List<object> screenEvent)
        {
            // Appends a close request for the output confirmation screen to the caller's event
            // list. The caller delivers it; this method only adds, so the list must already exist.
            ZENROTIX.Controller.Common.OpeScreenMessageOnly tmpMes = new ZENROTIX.Controller.Common.OpeScreenMessageOnly();

            tmpMes.messageID = eOpeScrnMessage.CHANGE_PRINTER_CLOSEDRQ;
            screenEvent.Add(tmpMes);
        }

        /// <summary>
        /// 打ち出し確認画面終了通知、打ち出し確認画面表示要求、価格シートプリント出力画像作成管理タイマ管理のいづれかのキューを送信する
        /// </summary>
        private void QueuePriceMessge(ref tOrderData orderData)
        {
            // 打ち出し確認画面終了通知　送信問い合わせ
            EventMessage aMsgChange = new EventMessage();
            // A close-screen inquiry is queued first, with the second argument true. At most one
            // saved message is then re-queued after it.
            aMsgChange.MessageID = EvtMsg.CloseDispReqOptional;   //打ち出し確認画面終了通知　送信問い合わせ要求
            m_Queue.EnqueueEvent(aMsgChange, true);  // 停止直後からの再開

            // Saved messages are checked in priority order: close-screen notice, then
            // confirmation-screen request, then price-sheet timer message. Only element 0 of the
            // first non-empty list is re-queued.
            if (0 < orderData.orderData.changePrinterManagement.tEventMessageCloseDisp.Count)                //打ち出し確認画面終了通知 ( EventMessageCloseDisp ) から再開する
            {
                // The newly created object is immediately replaced by the stored message. The
                // saved list is not emptied here, so the same message stays stored after it is
                // re-queued.
                EventMessageCloseDisp mes = new EventMessageCloseDisp();
                mes = orderData.orderData.changePrinterManagement.tEventMessageCloseDisp[0];
                m_Queue.EnqueueEvent(mes);

                m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET]  CALL QueuePriceMessge()  打ち出し確認画面終了通知 ( EventMessageCloseDisp ) から再開する"));
            }
            else if (0 < orderData.orderData.changePrinterManagement.tEventMessageConfirmationDisp.Count)    //打ち出し確認画面表示要求 ( EventMessageConfirmationDisp ) から再開する
            {
                EventMessageConfirmationDisp mes = new EventMessageConfirmationDisp();
                mes = orderData.orderData.changePrinterManagement.tEventMessageConfirmationDisp[0];
                m_Queue.EnqueueEvent(mes);

                m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET]  CALL QueuePriceMessge()  打ち出し確認画面表示要求 ( EventMessageConfirmationDisp ) から再開する"));
            }
            else if (0 < orderData.orderData.changePrinterManagement.tEventMessagePriceSheet.Count)           //価格シートプリント出力画像作成管理タイマ ( tEventMessagePriceSheet ) から再開する
            {
                EventMessagePriceSheet mes = new EventMessagePriceSheet();
                mes = orderData.orderData.changePrinterManagement.tEventMessagePriceSheet[0];
                m_Queue.EnqueueEvent(mes);

                m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET]  CALL QueuePriceMessge()  価格シートプリント出力画像作成管理タイマー ( tEventMessagePriceSheet ) から再開する"));
            }
            else
            {
                m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET]  CALL QueuePriceMessge()  再開するメッセージがない"));
            }
        }

        /// <summary>
        /// Copies order IDs, the single-label flag and the sort XML path from the confirmation
        /// message into entry i. Because isMedia is passed by value, the caller sees the result
        /// only through the return value: true when the message is a media message, otherwise the
        /// value passed in.
        /// </summary>
        private bool DataSet(tWholeData wholeData, EventMessageConfirmationDisp mes, tOrderData orderData, bool isMedia, int i)
        {
            wholeData.PriceImageData[i].orderIDs = mes.orderIDs;
            wholeData.PriceImageData[i].IsSingleLabel = mes.IsSingleLabel;
            wholeData.PriceImageData[i].MediaSortPath = mes.SortXmlPath;

            if (mes.IsMedia == true)
            {
                wholeData.PriceImageData[i].IsMedia = true;
                isMedia = true;

                wholeData.PriceImageData[i].MediaSortPath = mes.SortXmlPath;
                m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET][{0}] Get MediaSortXML : orderID : {0}", orderData.orderData.Order_No_Disp));
            }
            return isMedia;
        }

        /// <summary>
        /// Sends the label-index job for entry i once its price image is ready. Any exception is
        /// logged with its stack trace and not rethrown.
        /// </summary>
        private void ProcPrintWithLabelIndex(ref tWholeData wholeData, int i)
        {
            try
            {
                m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET]  CALL ProcPrintWithLabelIndex()　orderID : {0}  JobID : {1}  LabelJobID : {2}", wholeData.PriceImageData[i].Order_ID, wholeData.PriceImageData[i].JobID, wholeData.PriceImageData[i].LabelJobID));

                // Label job IDs of 64000 or less do nothing here and write no log.
                if (wholeData.PriceImageData[i].LabelJobID > 64000)
                {
                    if (wholeData.PriceImageData[i].Item.Count > 0)
                    {
                        // All three conditions are needed: the first item's image is complete, the
                        // entry is single-label, and it has not been printed yet.
                        if (wholeData.PriceImageData[i].Item[0].State == ePriceState.PRICE_IMAGE_IS_COMPLETION && wholeData.PriceImageData[i].IsSingleLabel == true && wholeData.PriceImageData[i].IsDone == false)
                        {
                            int index = 0;
                            // index is a local passed by reference and is not read after the call.
                            if (this.PrintOutJob(wholeData.PriceImageData[i].Order_ID, wholeData.PriceImageData[i].LabelJobID, ref wholeData, ref index, i) == true)
                            {
                                m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET]  PrintOut for LabelIndex　orderID : {0}  JobID : {1}  LabelJobID : {2}", wholeData.PriceImageData[i].Order_ID, wholeData.PriceImageData[i].JobID, wholeData.PriceImageData[i].LabelJobID));
                                // IsDone is set only on success. A failed print leaves the entry
                                // eligible, so a later call can try again while the other
                                // conditions still hold.
                                wholeData.PriceImageData[i].IsDone = true;
                            }
                            else
                            {
                                m_OrderLog.LogToMemory(1, string.Format("[PRICESHEET]  PrintOut for LabelIndex　orderID : {0}  JobID : {1}  LabelJobID : {2}", wholeData.PriceImageData[i].Order_ID, wholeData.PriceImageData[i].JobID, wholeData.PriceImageData[i].LabelJobID));
                            }

                            // The state moves to price-sheet-print-stop whether the print-out
                            // succeeded or failed.
                            changeStateW(3, 16, eWholeState.PRICESHEETPRINT_STOP);
                        }
                    }
                    else
                    {
                        m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET]  PriceImageData[{0}].Item.Count == 0  orderID : {1}", i, wholeData.PriceImageData[i].Order_ID));
                    }
                }
            }
            catch (Exception e)
            {
                m_OrderLog.LogToMemory(0, "[PRICESHEET]ProcPrintWithLabelIndex() Exception " + e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);

            }
        }

        /// <summary>
        /// Returns true when any item of any entry for orderID is still before creation. The scan
        /// does not stop early; every entry and item is visited.
        /// </summary>
        private bool IsUnMake(ref tWholeData wholeData, string orderID)
        {
            bool isUnmake = false;
            for (int i = 0; i < wholeData.PriceImageData.Count; i++)
            {
                if (wholeData.PriceImageData[i].Order_ID == orderID)
                {
                    for (int j = 0; j < wholeData.PriceImageData[i].Item.Count; j++)
                    {
                        if (wholeData.PriceImageData[i].Item[j].State == ePriceState.BEFORE_MAKE)
                        {
                            isUnmake = true;
                        }
                    }
                }
            }

            tOrderData orderData;
            // Order data is loaded only when an unmade item was found, because of short-circuit
            // evaluation. If the load fails, the result stays true. A loaded order already marked
            // deleted turns the result to false.
            if (isUnmake && OrderDataAcc.LoadOrderData(orderID, out orderData) == true)
            {
                if (orderData.orderData.diskManagement.IsDelete == true)
                {
                    isUnmake = false;
                    m_OrderLog.LogToMemory(3, "[PRICESHEET] [HD_MANAGEMENT]  Already Delete Order");
                }
            }

            return isUnmake;
        }

        /// <summary>
        /// オーダーデータから入力メディアの種類を取得する
        /// </summary>
        public global::OutImageCreate.Price.PriceSettingIf.PriceSettingIf.eInpMediaKind GetInputMediaType(Piece_Info pieceInfo, ref tWholeData wholeData, int idx)
        {
            // Decides from element 0 of the input media list. An empty film-attribute list means a
            // digital-camera input: InpMediaType is set to DSC and the picture kind is returned.
            if (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count == 0)	//フィルム以外の場合
            {	
                wholeData.PriceImageData[idx].InpMediaType = E_MEDIA_TYPE.DSC;
                return global::OutImageCreate.Price.PriceSettingIf.PriceSettingIf.eInpMediaKind.INPUT_PICTURE;	//デジカメ
            }

            // The film code of the first scanning entry picks the kind. InpMediaType is written
            // only for the FILM group and the BR code. ADVANCE, the twin-vision codes and unknown
            // codes return a kind without changing the entry's stored media type.
            switch (CheckFilmCode.FilmCodeAnalysis(pieceInfo.m_VScanning_Info[0].m_FFilm_Code))
            {
                case FilmeType.ADVANCE:
                    return global::OutImageCreate.Price.PriceSettingIf.PriceSettingIf.eInpMediaKind.INPUT_ADVANCE;
                case FilmeType.IX240_SILVER:
                case FilmeType.IX240_COLOR:
                case FilmeType.IX240_B_AND_W:
                case FilmeType.IX240_PRINT:
                case FilmeType.KODAK135:
                case FilmeType.KODAK135B:
                    wholeData.PriceImageData[idx].InpMediaType = E_MEDIA_TYPE.FILM;
                    return global::OutImageCreate.Price.PriceSettingIf.PriceSettingIf.eInpMediaKind.INPUT_135;
                case FilmeType.TWIN_VISION_KALER_ALL:      //トゥインビジョン
                case FilmeType.TWIN_VISION_KALER_80:
                case FilmeType.TWIN_VISION_KALER_ALL_MASTER:
                case FilmeType.TWIN_VISION_KALER_80_MASTER:
                case FilmeType.TWIN_VISION_KALER_ALL_SCANNER:
                case FilmeType.TWIN_VISION_KALER_80_SCANNER:
                case FilmeType.TWIN_VISION_KALER_OTHER:
                    return global::OutImageCreate.Price.PriceSettingIf.PriceSettingIf.eInpMediaKind.INPUT_OTHER; 

                case FilmeType.IX240_C120_COLOR:	//240系
                    wholeData.PriceImageData[idx].InpMediaType = E_MEDIA_TYPE.BR;
                    return global::OutImageCreate.Price.PriceSettingIf.PriceSettingIf.eInpMediaKind.INPUT_BR;

                default:
                    return global::OutImageCreate.Price.PriceSettingIf.PriceSettingIf.eInpMediaKind.INPUT_OTHER;
            }
        }

        /// <summary>
        /// ラベルインデックス状態に応じて　出力種類を決定する
        /// </summary>
        /// <param name="orderData">ラベルインデックス判定をとるオーダーデータ</param>
        /// <param name="labelIndexSW"> 0:無し、1:ラベルインデックスシートのみ</param>
        public static bool GetOutputKind(ref tOrderData orderData, ZENROTIX.COMMON.LOG.CTalmevexLogCommon2 m_OrderLog, ref tWholeData wholeData, uint labelIndexSW, out bool isInpPrice, out bool isPluralMedia)
        {
            // Picks one print type from the single-label flag, the print, index and media switches
            // and the media group. It writes that type to both lists and reports whether
            // input-media pricing or plural-media handling applies.
            try
            {
                // Ensures at least one price record exists. A record created here gets the event's
                // Order_ID, so the search below finds it at position 0.
                if (orderData.PricePrint == null)
                {
                    orderData.PricePrint = new List<tOrderDataPricePrint>();
                }
                if (orderData.PricePrint.Count == 0)
                {
                    orderData.PricePrint.Add(new tOrderDataPricePrint());
                    orderData.PricePrint[0].OrderID = orderData.evtData.Order_ID;
                }

                int lc = 0;

                // After the loop, lc is the position of the first record whose OrderID equals the
                // event's Order_ID.
                for (; lc < orderData.PricePrint.Count; lc++)
                {
                    if (orderData.PricePrint[lc].OrderID == orderData.evtData.Order_ID)
                    {
                        break;
                    }
                }

                // Both out values are assigned before any early return; the catch block assigns
                // them again for exceptions.
                isInpPrice = false;
                isPluralMedia = false;
                m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET][{0}] GetOutputKind()", orderData.orderData.Order_No_Disp));

                // Guarantees an entry exists so that index i is valid. i is the last entry
                // matching the event's Order_ID, because the loop has no break. If no entry
                // matches, entry 0 is used.
                if (wholeData.PriceImageData.Count == 0)
                {
                    wholeData.PriceImageData.Add(new tWholeDataPriceImage());
                }

                int i = 0;
                for (int j = 0; j < wholeData.PriceImageData.Count; j++)
                {
                    if (wholeData.PriceImageData[j].Order_ID == orderData.evtData.Order_ID) { i = j; }
                }

                // For a single-label entry, either the print switch or the index switch gives the
                // label-index print type, plural or single by media group. With both off, a plural
                // order gets the plain plural label-index type.
                if (wholeData.PriceImageData[i].IsSingleLabel == true)
                {
                    // 価格シート出力 ON
                    if (orderData.orderData.OutPrintSw == eOnOff.Change)
                    {
                        // 複数メディアオーダーの場合
                        if (orderData.dispData.mediaGroup == eOpeScreenOrderMediaGroup.PLURAL)
                        {
                            setePrintTye(wholeData, orderData, i, lc, ePrintType.PRINT_PLURAL_LABELINDEX, m_OrderLog);
                            isPluralMedia = true;
                            return true;
                        }
                        // 複数メディアオーダー以外の場合
                        else
                        {
                            setePrintTye(wholeData, orderData, i, lc, ePrintType.PRINT_SINGLE_LABELINDEX, m_OrderLog);
                            return true;
                        }

                    }
                    // 価格シート出力 OFF
                    else
                    {

                        // ラベルインデックスシート出力設定 ON
                        if (orderData.orderData.OutIndexSw == eOnOff.Change)
                        {
                            // 複数メディアオーダーの場合
                            if (orderData.dispData.mediaGroup == eOpeScreenOrderMediaGroup.PLURAL)
                            {
                                setePrintTye(wholeData, orderData, i, lc, ePrintType.PRINT_PLURAL_LABELINDEX, m_OrderLog);
                                isPluralMedia = true;
                                return true;
                            }
                            // 複数メディアオーダー以外の場合
                            else
                            {
                                setePrintTye(wholeData, orderData, i, lc, ePrintType.PRINT_SINGLE_LABELINDEX, m_OrderLog);
                                return true;
                            }

                        }
                        // ラベルインデックスシート出力設定 OFF
                        else
                        {
                            // 複数メディアオーダーの場合
                            if (orderData.dispData.mediaGroup == eOpeScreenOrderMediaGroup.PLURAL)
                            {
                                setePrintTye(wholeData, orderData, i, lc, ePrintType.PLURAL_LABELINDEX, m_OrderLog);
                                isPluralMedia = true;
                                return true;
                            }
                            // 複数メディアオーダー以外の場合
                            else
                            {
                                setePrintTye(wholeData, orderData, i, lc, ePrintType.PRINT_SINGLE_MEDIA, m_OrderLog);
                                // With both switches off on a non-plural order, the entry becomes
                                // single-media output and loses its single-label flag. A later
                                // call then takes the non-single-label branch, and
                                // ProcPrintWithLabelIndex skips the entry.
                                wholeData.PriceImageData[i].IsSingleLabel = false;
                                return true;
                            }
                        }
                    }
                }
                else
                {
                    // 価格シート　ON / ラベルインデックスシート出力設定　ON
                    if (orderData.orderData.OutPrintSw == eOnOff.Change || orderData.orderData.OutIndexSw == eOnOff.Change)
                    {
                        // メディア別出力設定　ON
                        if (orderData.orderData.OutMediaSw == eOnOff.Change)
                        {
                            // 複数メディアオーダーの場合
                            if (orderData.dispData.mediaGroup == eOpeScreenOrderMediaGroup.PLURAL)
                            {
                                // A plural order gets the plural-media type only when a sort XML
                                // path has been stored. Without one it falls back to single-media
                                // output.
                                if (wholeData.PriceImageData[i].MediaSortPath != null)
                                {
                                    setePrintTye(wholeData, orderData, i, lc, ePrintType.PRINT_PLURAL_MEDIA, m_OrderLog);
                                    isPluralMedia = true;
                                }
                                else
                                {
                                    setePrintTye(wholeData, orderData, i, lc, ePrintType.PRINT_SINGLE_MEDIA, m_OrderLog);
                                }
                                return true;
                            }
                            // 複数メディアオーダー以外の場合
                            else
                            {
                                setePrintTye(wholeData, orderData, i, lc, ePrintType.PRINT_SINGLE_MEDIA, m_OrderLog);
                                return true;
                            }
                        }
                        // メディア別出力設定　OFF
                        else
                        {
                            setePrintTye(wholeData, orderData, i, lc, ePrintType.NORMAL_PRINT, m_OrderLog);
                            return true;
                        }
                    }
                    else　// 価格シート　OFF / ラベルインデックスシート出力設定　OFF
                    {
                        // メディア別出力設定　ON
                        if (orderData.orderData.OutMediaSw == eOnOff.Change)
                        {
                            // 複数メディアオーダーの場合
                            if (orderData.dispData.mediaGroup == eOpeScreenOrderMediaGroup.PLURAL)
                            {
                                // With both print and index switches off on a plural order,
                                // labelIndexSW 0 or 1 plus no sort path gives single-media with
                                // input-media pricing. Any other case gives plural-media, for
                                // example labelIndexSW 2 with no path.
                                if ((labelIndexSW == 1) || (labelIndexSW == 0))
                                {
                                    if (wholeData.PriceImageData[i].MediaSortPath == null)
                                    {
                                        setePrintTye(wholeData, orderData, i, lc, ePrintType.SINGLE_MEDIA, m_OrderLog);
                                        isInpPrice = true;
                                        return true;
                                    }
                                }
                                setePrintTye(wholeData, orderData, i, lc, ePrintType.PLURAL_MEDIA, m_OrderLog);
                                isPluralMedia = true;
                                return true;
                            }
                            // 複数メディアオーダー以外の場合
                            else
                            {
                                if (orderData.orderData.OutIndexSw == eOnOff.Change)
                                {
                                    setePrintTye(wholeData, orderData, i, lc, ePrintType.NORMAL_PRINT, m_OrderLog);
                                    return true;
                                }
                                else
                                {
                                    setePrintTye(wholeData, orderData, i, lc, ePrintType.SINGLE_MEDIA, m_OrderLog);
                                    return true;
                                }
                            }
                        }
                        else // メディア別出力設定　OFF
                        {
                            if (orderData.orderData.OutIndexSw == eOnOff.Change)
                            {
                                setePrintTye(wholeData, orderData, i, lc, ePrintType.NORMAL_PRINT, m_OrderLog);
                                return true;
                            }
                            else
                            {
                                // Reached when no switch selects a type: both lists get OTHER and
                                // false is returned, with both out flags left false.
                                m_OrderLog.LogToMemory(1, string.Format("[PRICESHEET][{0}]  GetOutputKind() : ePrintType == ePrintType.OTHER *************", orderData.orderData.Order_No_Disp));
                                wholeData.PriceImageData[i].PrintType = ePrintType.OTHER;
                                orderData.PricePrint[lc].PrintType = ePrintType.OTHER;
                                return false;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception, such as an index that is out of range, returns false with
                // isInpPrice true and isPluralMedia false.
                m_OrderLog.LogToMemory(0, string.Format("[PRICESHEET]GetOutputKind() Exception  {1} : OrderID={0}", orderData.evtData.Order_ID, e.Message));
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);

                isInpPrice = true;
                isPluralMedia = false;
                return false;
            }
        }

        /// <summary>
        /// 価格シートプリント種類を設定する
        /// </summary>
        private static void setePrintTye(tWholeData wholeData, tOrderData orderData, int idx, int lc, ePrintType pType, ZENROTIX.COMMON.LOG.CTalmevexLogCommon2 OrderLog)
        {
            // Writes the same type to the whole-data entry and the order's price record so that
            // both stay in step for later readers.
            wholeData.PriceImageData[idx].PrintType = pType;
            orderData.PricePrint[lc].PrintType = pType;
        }

        /// <summary>
        /// 出力画像作成のアイテムを保存するリストに価格シート画像を追加する
        /// </summary>
        /// <param name="wholeData">追加するqueue情報が入っているデータ</param>
        /// <param name="Job_ID">ジョブID</param>
        /// <param name="Piece_ID">出力アイテムID</param>
        /// <param name="PrinterNo">出力先出力機ID</param>
        /// <param name="PaperNo">出力先用紙サイズID</param>
        /// <param name="CommonInfo">共通情報</param>
        private int AddPriceOutImageListItem(ref tWholeData wholeData, uint Job_ID, uint Piece_ID, int PrinterNo, int PaperNo, ZENROTIX.OutImageCreate.Price.PriceSheet.PriceSheetCmnDataDef.T_PriceSheetCommon CommonInfo)
        {
            // Stores the price-sheet image item for Job_ID and returns the item count the entry
            // had before the store. An exception is logged and 0 is returned.
            try
            {
                int idx = 0;
                //リストの要素数をしらべて、存在しない場合は追加する
                if (wholeData.PriceImageData.Count > 0)
                {
                    // If no entry has Job_ID, a new entry is appended. An empty list always gets
                    // one entry appended.
                    bool check = false;
                    for (int i = 0; i < wholeData.PriceImageData.Count; i++)
                    {
                        if (wholeData.PriceImageData[i].JobID == Job_ID)
                        {
                            check = true;
                            break;
                        }
                    }
                    if (!check)
                    {
                        wholeData.PriceImageData.Add(new tWholeDataPriceImage(false));
                    }
                }
                else
                {
                    wholeData.PriceImageData.Add(new tWholeDataPriceImage(false));
                }


                if (wholeData.PriceImageData.Count > 0)
                {
                    // Only the first entry whose JobID equals Job_ID receives the item.
                    for (int i = 0; i < wholeData.PriceImageData.Count; i++)
                    {
                        if (wholeData.PriceImageData[i].JobID == Job_ID)
                        {
                            // The new item carries the previous item count as its index but is
                            // stored at Item[0], replacing what was there. For example, an entry
                            // with one item builds an item with index 1, puts it in slot 0, and
                            // the method returns 1.
                            idx = wholeData.PriceImageData[i].Item.Count;
                            tWholeDataPriceImage_Item item = new tWholeDataPriceImage_Item((uint)idx, Piece_ID, PrinterNo, PaperNo, CommonInfo.CreatedImagePath, CommonInfo.PaperSizeW, CommonInfo.PaperSizeH, 0, 0);
                            wholeData.PriceImageData[i].Item[0] = item;
                            break;
                        }
                    }
                }

                // Returns 0 when no entry had Job_ID.
                return idx;
            }
            catch (Exception e)
            {
                m_OrderLog.LogToMemory(0, "[PRICESHEET]AddPriceOutImageListItem() Exception " + e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                return 0;

            }
        }

        /// <summary>
        /// 価格シートプリント出力情報の取得の更新
        /// オーダー情報のデータ値を更新する(取得枚数の追加)。
        /// wholeData.SubOrder_IDにオーダーIDが存在する場合のみ更新する。
        /// </summary>
        /// <param name="orderID">更新するオーダーのオーダーID</param>
        /// <param name="mes">出力の完了通知時のqueueで受け取ったデータ</param>
        /// <param name="wholeData">待ち行列に情報を格納するデータ</param>
        /// <returns>価格シートプリント枚数の更新完了通知が成功したかどうか。</returns>
        public bool UpDatePricePrintNumWhole(string orderID, ZENROTIX.Controller.ManageQueue.EventMessageCompletePrint mes, tWholeData wholeData)
        {
            // Adds the output count from the completion message to the order's price-sheet printed
            // total. It returns true at the first matching entry, otherwise false.
            bool isUpdate = false;

            tOrderData orderData;
            // The result of the load is not checked; later code uses whatever orderData holds.
            OrderDataAcc.LoadOrderData(orderID, out orderData);

            for (int i = 0; i < wholeData.PriceImageData.Count; i++)
            {

                // Only the four plural print types can be matched by sub-order.
                if (wholeData.PriceImageData[i].PrintType == ePrintType.PLURAL_LABELINDEX
                || wholeData.PriceImageData[i].PrintType == ePrintType.PLURAL_MEDIA
                || wholeData.PriceImageData[i].PrintType == ePrintType.PRINT_PLURAL_LABELINDEX
                || wholeData.PriceImageData[i].PrintType == ePrintType.PRINT_PLURAL_MEDIA)
                {
                    // For a plural-type media entry, only SubOrder_ID can match. On a miss,
                    // continue skips the Order_ID check. For example, an entry with Order_ID A and
                    // SubOrder_ID B is never counted for orderID A.
                    if (wholeData.PriceImageData[i].IsMedia)
                    {
                        if (orderID == wholeData.PriceImageData[i].SubOrder_ID)
                        {
                            if (orderData.PricePrint == null)
                            {
                                orderData.PricePrint = new List<tOrderDataPricePrint>();
                            }
                            if (orderData.PricePrint.Count == 0)
                            {
                                orderData.PricePrint.Add(new tOrderDataPricePrint());
                            }
                            // Only OutInfo element 0's count is added, always to record 0. The
                            // entry's price setting is copied alongside it.
                            orderData.PricePrint[0].PricingSheetPrintedNum += mes.OutInfo[0].uiOutCnt;
                            orderData.PricePrint[0].PriceSetting = wholeData.PriceImageData[i].PriceSetting;
                            return (true);
                        }
                        continue;
                    }
                }

                // Every other entry, including plural types that are not media entries, is matched
                // on its Order_ID.
                if (orderID == wholeData.PriceImageData[i].Order_ID)
                {
                    if (orderData.PricePrint == null)
                    {
                        orderData.PricePrint = new List<tOrderDataPricePrint>();
                    }
                    if (orderData.PricePrint.Count == 0)
                    {
                        orderData.PricePrint.Add(new tOrderDataPricePrint());
                    }
                    orderData.PricePrint[0].PricingSheetPrintedNum += mes.OutInfo[0].uiOutCnt;
                    orderData.PricePrint[0].PriceSetting = wholeData.PriceImageData[i].PriceSetting;
                    return (true);
                }
            }
            return (isUpdate);
        }

        /// <summary>
        /// パーソナルコンピュータに受付Noの表示指令を行う
        /// </summary>
        /// <param name="orderID">オーダーID</param>
        /// <param name="priceSetting">価格設定のステータス</param>
        /// <param name="isPriceExe">価格算出処理の結果情報</param>
        /// <param name="Order_No_Disp">表示用オーダーナンバー</param>
        public void CallNoticeReceiptResult(string orderID, ePriceSetting priceSetting, bool isPriceExe, string Order_No_Disp)
        {
            //Publisher伝達
            m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET][{0}]CallNoticeReceiptResult() : PriceSetting={1}", Order_No_Disp, (int)priceSetting));

            // Result code 1 is sent for input-media price settings and 2 otherwise. A failed price
            // calculation adds 8, so the possible codes are 1, 2, 9 and 10. For example, an error
            // with an input-media setting sends 9.
            int no = 0;
            if (isPriceExe == false)
            {
                no = 8;     //エラー終了の場合は、８～１４
            }
            switch (priceSetting)
            {
                case ePriceSetting.INPUT_MEDIA_PRICE_WHILE_WAIT:
                case ePriceSetting.INPUT_MEDIA_PRICE_AS_NEEDED:
                case ePriceSetting.INPUT_MEDIA_PRICE:
                case ePriceSetting.PLURAL_INPUT_MEDIA_PRICE_AS_NEEDED:
                    m_OD4Pub.NoticeReceiptResult(orderID, 1 + no, Order_No_Disp);
                    break;
                default:
                    m_OD4Pub.NoticeReceiptResult(orderID, 2 + no, Order_No_Disp);
                    break;
            }
        }
        /// <summary>
        /// オーダーデータのプリント枚数情報を取得する
        /// </summary>
        /// <param name="orderData">書き込むオーダーデータ</param>
        /// <param name="printInfoData">プリント枚数情報を含んだプリント情報</param>
        private void AddPrintCnt2OrderData(ref tOrderData orderData, Print_Info printInfoData)
        {
            // Window-mask prints add nothing to the counts. Print kinds other than PRINT and the
            // wide-border window mask add nothing either.
            if (printInfoData.m_FPrint_Kind != (int)E_PRINT_KIND.PRINT_WMK) //ウィンドウマスク以外(普通のプリント)の場合は枚数更新する。
            {
                if (printInfoData.m_FPrint_Kind == (int)E_PRINT_KIND.PRINT)
                {
                    //フレーム情報から画像の出力サイズを調べる
                    Gui_Info guiInfo;
                    // The size source depends on the template. When template info exists and its
                    // first kind is the Kodak frame template, the frame of the nested created
                    // image supplies the size. Otherwise the top-level created image's frame does.
                    if (printInfoData.m_VCreated_Image[0].m_VTemplete_Info.Count > 0)
                    {

                        if (printInfoData.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind[0] == (int)E_TEMPLATE_KIND.TEMPLATE_KODAK_FRAME)
                        {
                            guiInfo = printInfoData.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0];
                        }
                        else
                        {
                            guiInfo = printInfoData.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0];
                        }
                    }
                    else
                    {
                        guiInfo = printInfoData.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0];
                    }

                    // Print size 1 adds the repeat count to P, 2 adds it to H, and any other value
                    // adds it to C. For example, size 2 with a repeat of 3 adds 3 to HSizeCount.
                    switch (guiInfo.m_Vprintsize[0])
                    {
                        case 1:
                            orderData.PrintSizeCount.PSizeCount += printInfoData.m_FPrintRept;
                            break;
                        case 2:
                            orderData.PrintSizeCount.HSizeCount += printInfoData.m_FPrintRept;
                            break;
                        default:
                            orderData.PrintSizeCount.CSizeCount += printInfoData.m_FPrintRept;
                            break;
                    }
                }
                else if (printInfoData.m_FPrint_Kind == (int)E_PRINT_KIND.PRINT_WMK_WIDE_BORDER)      //ウィンドウマスク印刷
                {
                    orderData.PrintSizeCount.CSizeCount += printInfoData.m_FPrintRept;
                }

                //EZ-LAB マルチメディア対応出力データ
                if (RunningMode.IsEZLabMode() && orderData.orderData.EzLabOutPrintSW == (uint)eOnOff.OFF)
                {
                    // In EZ-Lab mode with print output off, all three totals are zeroed. This
                    // includes counts added by earlier calls, not just the amount added by this
                    // call.
                    orderData.PrintSizeCount.CSizeCount = 0;
                    orderData.PrintSizeCount.PSizeCount = 0;
                    orderData.PrintSizeCount.HSizeCount = 0;
                }

            }
        }

        /// <summary>
        /// オーダーデータに状態に応じて価格シートを作成するかを判断する
        /// </summary>
        /// <param name="printType">印刷に使えるか</param>
        /// <param name="orderData">画像作成の条件になるデータ</param>
        /// <param name="orderID">画像作成もとのオーダーID</param>
        /// <returns>オーダーIDが画像作成出来る場合はtrue</returns>
        public bool IsCreateImage(ePrintType printType, ref tOrderData orderData, string orderID)
        {
            // Returns false in one case: a plural-media order whose print type is not one of the
            // four plural types and whose first price record is set to one of the two plural
            // no-price settings. An empty or null price list throws, and the catch returns false.
            try
            {
                //複数メディアオーダーの場合
                if (orderData.dispData.mediaGroup == eOpeScreenOrderMediaGroup.PLURAL &&
                    printType != ePrintType.PLURAL_LABELINDEX && printType != ePrintType.PLURAL_MEDIA &&
                    printType != ePrintType.PRINT_PLURAL_LABELINDEX && printType != ePrintType.PRINT_PLURAL_MEDIA)
                {
                    if (orderData.PricePrint[0].PriceSetting == ePriceSetting.PLURAL_NOT_INPUT_MEDIA_PRICE
                        || orderData.PricePrint[0].PriceSetting == ePriceSetting.PLURAL_NOT_PRICE_PRINT)
                    {
                        m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET][{0}]  PLURAL_MEDIA Order PriceSetting : {1}  isCreateFlg == false  OrderID : {2}", orderData.orderData.Order_No_Disp, orderData.PricePrint[0].PriceSetting, orderID));
                        return false;
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                m_OrderLog.LogToMemory(0, "[PRICESHEET]IsCreateImage() Exception " + e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);

                return false;
            }
        }
    }

}
