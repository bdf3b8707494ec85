/*
 * Handles the print-stage events of the order state machine: the operator's pause, delete, restart
 * and start actions; pause and abort acknowledgements from the print output manager (POM); job and
 * print completion reports; and output records for the click data store. Each handler reads and
 * updates one tOrderData record. The handlers track progress through shared flags: WaitPOM, the
 * per-job stop and delete marks in printTbl, the waitDelete* results, and the print-stage states
 * set through changeState. A pause or delete from the screen sends requests to the printers and
 * disables the order's buttons. Later acknowledgement events mark jobs one by one, and the buttons
 * are re-enabled only once every relevant job has answered. Screen updates are collected in
 * screenEvent, and follow-up work is posted as events on m_Queue instead of being run directly.
 */
using System;
using System.Collections.Generic;

using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.OutDeviceIf;

using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.Controller.ManageOrder
{
    public partial class OrderStateMachine
    {
        #region 印刷OS
        /// <summary>
        /// Handles the pause button while printing. PausePrintListItem returns true when at least
        /// one job is still waiting for a pause acknowledgement from POM. That result decides
        /// whether the buttons are re-enabled now or stay disabled until PRINT__EVENT_OUTPUT_PAUSE
        /// has collected every acknowledgement.
        /// </summary>
        private void PRINT__EVENT_IN_PROCESS_ORDER_PAUSE(ref tOrderData orderData,tWholeData wholeData,ref List<object> screenEvent)
        {
            // POM からの一時停止応答待ちのJobが存在するか確認し、存在した場合は
            // 「処理済み」に移動、存在しない場合は「印刷中断」へ遷移する
            bool bWaitPomNotZero = PausePrintListItem(ref orderData);

            // No job is waiting for a pause acknowledgement, so WaitPOM is cleared at once and the
            // order can be made operable in this same call.
            if (bWaitPomNotZero == false)
            {
                // ==============================================================
                // POMからの一時停止応答待ちのJobがない場合
                orderData.WaitPOM = false;

                m_OrderLog.LogToMemory(3,
                    string.Format("[{0}]PAUSEボタン押下処理 : POM 一時停止応答(WaitPRM:{1}, オーダーWaitPOM:{2})",
                        orderData.orderData.Order_No_Disp, wholeData.WaitPRM.ToString(), orderData.WaitPOM.ToString()));
                // If the whole system is waiting on PRM and the judge stage (state02[1]) is in one
                // of these four interruption or preparing states, nothing is sent to the screen.
                // The buttons keep their current disabled state, so a POM answer alone cannot
                // unlock an order that PRM still holds.
                if (wholeData.WaitPRM == true &&
                    (orderData.state02[1] == eOrderState.JUDGE_INTERRUPTION_PRM ||
                     orderData.state02[1] == eOrderState.JUDGE_ALL_INTERRUPTION ||
                     orderData.state02[1] == eOrderState.JUDGE_INTERRUPTION ||
                     orderData.state02[1] == eOrderState.JUDGE_IMMEDIATE_PREPARING))
                {
                    // PRM 一時停止中は操作禁止
                }
                else
                {
                    // 操作許可を画面に送る。
                    m_OrderLog.LogToMemory(3,
                        string.Format("[{0}]POM 一時停止応答→操作許可(WaitPRM:{1}, オーダーWaitPOM:{2}, ジャッジステイト:{3})",
                            orderData.orderData.Order_No_Disp, wholeData.WaitPRM.ToString(), orderData.WaitPOM.ToString(),
                            orderData.state02[1]));

                    // The order of steps matters: the enable message is queued, printer errors are
                    // checked, and operationEnable is set before disp_0x0010, so the summary sent
                    // to the screen already shows the order as operable.
                    var e = new OpeScreenOrderID();
                    e.Order_ID = orderData.evtData.Order_ID;
                    e.messageID = eOpeScrnMessage.OPEONEORDER_ENABLE_own;
                    screenEvent.Add(e);
                    // 印刷機エラー チェック
                    procPrinterError(orderData);
                    orderData.dispData.operationEnable = true;
                    // オーダー全体のエラーフラグを計算して画面に送る
                    disp_0x0010(orderData, ref screenEvent, true);
                }
            }
            else
            {
                // POMからの一時停止応答待ちのJobがある場合
                // 印刷中断中はCancel・Restartボタンを無効にする
                // オーダー一覧の Orderボタンのネガティブ表示にする
                orderData.WaitPOM = true;

                m_OrderLog.LogToMemory(3,
                    string.Format("[{0}]PAUSEボタン押下処理 : 操作禁止要求(印刷) : (WaitPRM:{1}, オーダーWaitPOM:{2})",
                        orderData.orderData.Order_No_Disp, wholeData.WaitPRM.ToString(), orderData.WaitPOM.ToString()));
                m_OrderLog.LogToMemory(3,
                    string.Format("[{0}]PAUSEボタン押下処理 : ボタン無効表示要求(印刷)", orderData.orderData.Order_No_Disp));

                // Jobs are still awaiting POM. The disable message keeps Cancel and Restart
                // unusable until PRINT__EVENT_OUTPUT_PAUSE sees acknowledgements from all jobs
                // with items and clears WaitPOM.
                var e = new OpeScreenOrderID();
                e.Order_ID = orderData.evtData.Order_ID;
                e.messageID = eOpeScrnMessage.OPEONEORDER_DISABLE_own;
                screenEvent.Add(e);
                // 印刷機エラー チェック
                procPrinterError(orderData);
                orderData.dispData.operationEnable = false;
                // オーダー全体のエラーフラグを計算して画面に送る
                disp_0x0010(orderData, ref screenEvent, true);
            }
            // Both branches end in PRINT_INTERRUPTION. PRINT__EVENT_ORDER_START_FOR_PRINT checks
            // this state and ignores START, so a paused order can only resume through
            // PRINT__EVENT_IN_PROCESS_ORDER_START.
            changeState(2, 2, eOrderState.PRINT_INTERRUPTION, ref orderData);
        }

        /// <summary>
        /// Handles the delete button during the print stage. Abort requests go to every printer job
        /// when the stage is printing or interrupted. A completion event is then posted on the
        /// queue, followed by an optional tray check and the order-deleted event, and the stage is
        /// finally set to PRINT_COMPLETION.
        /// </summary>
        private void PRINT__IN_PROCESS_ORDER_DELETE(EvtMsg messageID, ref tOrderData orderData,
                                                   ref List<object> screenEvent)
        {
            m_OrderLog.LogToMemory(3, string.Format("[{0}]削除ボタン押下処理(印刷)", orderData.orderData.Order_No_Disp));
            // A single T_ABORT_JOB instance is reused for all jobs. Its fields are overwritten on
            // each loop pass before AbortJob is called.
            OutDeviceIf.OutDeviceIf.T_ABORT_JOB s_ABORT_JOB = new OutDeviceIf.OutDeviceIf.T_ABORT_JOB();
            // 現在の状態を調査して、印刷中で印刷中断後でないオーダーは　印刷中断要求を出す
            // 未印刷の時は　自ら 中断応答を出す
            // 印刷機に発信したのは Abort要求
            // 注文操作ボタンを無効にする
            var e = new OpeScreenOrderID();
            // The order's buttons are disabled and the display refreshed before any abort is sent,
            // so the operator cannot act on the order while the deletion is in progress.
            e.Order_ID = orderData.evtData.Order_ID;
            e.messageID = eOpeScrnMessage.OPEONEORDER_DISABLE_own;
            screenEvent.Add(e);
            m_OrderLog.LogToMemory(3, string.Format("[{0}]オーダー操作ボタン無効化", orderData.orderData.Order_No_Disp));
            orderData.dispData.operationEnable = false;
            // オーダー全体のエラーフラグを計算して画面に送る
            disp_0x0010(orderData, ref screenEvent, true);
            m_OrderLog.LogToMemory(2,
                "[" + orderData.orderData.Order_No_Disp + "] < RECV > " + messageID.ToString() +
                "   < SEND > MESSAGE_0x0010  Order_ID = " + orderData.evtData.Order_ID);
            // Abort requests are sent only in these three print states, and only when printTbl has
            // entries. In any other state, no device is contacted.
            if (orderData.state02[2] == eOrderState.PRINT_PRINTING ||
                orderData.state02[2] == eOrderState.PRINT_INTERRUPTION ||
                orderData.state02[2] == eOrderState.PRINT_ALL_INTERRUPTION)
            {
                m_OrderLog.LogToMemory(3, string.Format("[{0}]印刷中断要求(印刷)", orderData.orderData.Order_No_Disp));
                // 印刷に発注しRx-900に発行なしの場合は自ら中断応答を出す。
                if (orderData.printTbl.Count > 0)
                {
                    // 中断要求を出す
                    orderData.waitDeletePOM = eDeleteResult.SEND_ABORT_REQ;
                    // 各印刷機に中断要求を出す。
                    for (int i = 0; i < orderData.printTbl.Count; i++)
                    {
                        // One abort request per print table entry, each carrying that entry's
                        // Job_ID and printer IP address together with the order's ID and display
                        // number.
                        s_ABORT_JOB.Order_ID = orderData.evtData.Order_ID;
                        s_ABORT_JOB.Job_ID = orderData.printTbl[i].Job_ID;
                        s_ABORT_JOB.ipAdress = orderData.printTbl[i].ipAddress;
                        s_ABORT_JOB.Order_No_Disp = orderData.orderData.Order_No_Disp;
                        // The running mode selects which output device interface receives the
                        // abort. The out result of AbortJob is not examined.
                        if (RunningMode.IsEZLabMode())
                        {
                            ((OutDeviceIf.OutDeviceIf)m_OD4EZLab).AbortJob(s_ABORT_JOB, out var ret);
                        }
                        else if (RunningMode.IsEZSMMode())
                        {
                            ((OutDeviceIf.OutDeviceIf)m_OD4EZSM).AbortJob(s_ABORT_JOB, out var ret);
                        }
                        else
                        {
                            ((OutDeviceIf.OutDeviceIf)m_OD4P).AbortJob(s_ABORT_JOB, out var ret);
                        }
                    }
                }
            }
            // waitDeletePOM is set to ABORT_COMPLETION here whether or not aborts were sent. The
            // check below therefore holds, and a POM_COMPLETE_JOB_3173 with Job_ID 0 is queued on
            // every delete.
            orderData.waitDeletePOM = eDeleteResult.ABORT_COMPLETION;
            // 自ら中断応答を出す
            if (orderData.waitDeletePOM == eDeleteResult.ABORT_COMPLETION)
            {
                m_OrderLog.LogToMemory(3, string.Format("[{0}]中断要求が出ないので自ら中断応答を出す(印刷)", orderData.orderData.Order_No_Disp));
                EventMessageCompleteJob msgJob = new EventMessageCompleteJob() { MessageID = EvtMsg.POM_COMPLETE_JOB_3173, Job_ID = 0, Order_ID = orderData.evtData.Order_ID };
                m_Queue.EnqueueEvent(msgJob);
            }
            // フォトアルバム自動選別機バインダ満杯チェック
            if (orderData.orderData.IsFAD && orderData.orderData.DispenserInfo.IsOutputDispenserFull)
            {
                // For an order with an output dispenser that reports full, a discharge tray check
                // is queued with bIsCompletePrint false, because this path ends the order without
                // completing the print.
                EventMessageOrderID msg = new EventMessageOrderID() { MessageID = EvtMsg.CHECK_CHANGE_DISCHARGE_TRAY_4216, Order_ID = orderData.evtData.Order_ID, bIsCompletePrint = false };
                m_Queue.EnqueueEvent(msg);
            }
            // オーダー削除イベント
            EventMessageOrderID msg1 = new EventMessageOrderID() { MessageID = EvtMsg.ORDER_DELETED_3594, Order_ID = orderData.orderData.Order_ID, Order_No_Disp = orderData.orderData.Order_No_Disp };
            // The order-deleted event is queued after the completion and tray events, so queue
            // consumers see them in that order.
            m_Queue.EnqueueEvent(msg1);

            // PRINT_COMPLETION is also what PRINT__EVENT_OUTPUT_PRINT_FOR_CLICK checks to skip
            // database updates for print-complete reports that arrive late.
            changeState(
                2, 2, eOrderState.PRINT_COMPLETION, ref orderData);
        }

        /// <summary>
        /// Handles the restart button. It clears the print error and the error flag, sets the
        /// display status to printing, runs the WG promo check once if it is pending, puts paused
        /// list items back to be printed, and sends the print request. It then chooses the next
        /// stage based on the label and index output switches.
        /// </summary>
        private void PRINT__EVENT_IN_PROCESS_ORDER_START(ref tOrderData orderData,
                                                       ref List<object> screenEvent, tWholeData wholeData)
        {
            m_OrderLog.LogToMemory(3, string.Format("[{0}]再開ボタン押下処理(印刷)", orderData.orderData.Order_No_Disp));
            //オーダー印刷エラー初期化
            orderData.printError = false;
            //表示ステータス＆操作ボタンステータス変更
            orderData.dispData.status_Disp = eOpeScreenOrderStatus.STS_PRINTING;
            // The display status and the processing status are both set to STS_PRINTING, so the
            // screen and the internal status agree after the restart.
            orderData.dispData.status_Proc = eOpeScreenOrderStatus.STS_PRINTING;
            orderData.dispData.operationEnable = true;
            //オーダー全体のエラーフラグを計算して画面に送る
            orderData.dispData.errFlag = 0;
            // bNeedCheckRestart is cleared right after the check, so the WG promo check runs only
            // once per restart that requested it.
            if (orderData.orderData.WGPromoPrint.bNeedCheckRestart)
            {
                // WGプロモ印刷チェック
                WGPromoPrintCheck(ref orderData, m_OrderLog, m_ManageOrderData);
                orderData.orderData.WGPromoPrint.bNeedCheckRestart = false;
            }
            // disp_0x0010 runs after errFlag has been reset to 0 and operationEnable has been set
            // to true, so the screen receives a clean state.
            disp_0x0010(orderData, ref screenEvent, true);

            // 印刷中断中のリストアイテムを印刷ありに変更
            RestartPrintListItem(ref orderData);

            // 印刷開始要求
            ProcPrintReq(ref orderData, wholeData);

            // ラベルインデックス紙出力開始
            if (orderData.orderData.OutPrintSw == eOnOff.OFF
                && orderData.orderData.OutIndexSw == eOnOff.OFF)
            {
                // This is the case where both OutPrintSw and OutIndexSw are OFF. The stage moves
                // to printing only if the order's first media output has a first label whose
                // m_FOutLabelSw is 1. Otherwise the state is left unchanged.
                Order_Info orderInfo;
                m_ManageOrderData.selectOrder_InfoToStruct(orderData.orderData.Order_ID, out orderInfo);
                if (orderInfo.m_VMediaOut_Info.Count > 0
                    && orderInfo.m_VMediaOut_Info[0].m_VLabel_Info.Count > 0
                    && orderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_FOutLabelSw == 1u)
                {
                    changeState(
                        2, 2, eOrderState.PRINT_PRINTING, ref orderData);
                    // Unless the sub-state is already waiting for a job response, the order waits
                    // in PRINT_WAIT_LABELINDEX for the label index output to begin.
                    if (orderData.state03[2] != eOrderState.PRINT_PRINTING_WAIT_JOB_RESPONSE)
                    {
                        // 印刷機全てからの延長機能利用要求受信待ち
                        changeState(
                            3, 2, eOrderState.PRINT_WAIT_LABELINDEX,
                            ref orderData);
                    }
                }
            }
            // ラベルインデックス紙出力開始
            else
            {
                // At least one of the print or index switches is ON, so the order goes straight
                // back to PRINT_PRINTING.
                changeState(
                    2, 2, eOrderState.PRINT_PRINTING, ref orderData);
                // A raw sub-state value of 0 means no print sub-state has been set yet, so the
                // print sub-state is started. A sub-state that is already set is kept as it is.
                if ((int)orderData.state03[2] == 0)
                {
                    // ポンドの印刷要求
                    changeState(
                        3, 2, eOrderState.PRINT_PRINTING_PRINT, ref orderData);
                }
            }
        }

        /// <summary>
        /// Handles START for the print stage. While the order is in PRINT_INTERRUPTION, START does
        /// nothing, and the record is returned as received. The updated record is returned so the
        /// caller can take it over.
        /// </summary>
        private tOrderData PRINT__EVENT_ORDER_START_FOR_PRINT(tOrderData orderData, tWholeData wholeData)
        {
            if (orderData.state02[2] != eOrderState.PRINT_INTERRUPTION)
            {
                // The print request is sent before the state changes to PRINT_PRINTING. The
                // sub-state is then set only when it is still 0, in the same way as on restart.
                m_OrderLog.LogToMemory(3, string.Format("[{0}]STARTボタン押下処理(印刷)", orderData.orderData.Order_No_Disp));
                // 印刷開始要求
                ProcPrintReq(ref orderData, wholeData);
                changeState(
                    2, 2, eOrderState.PRINT_PRINTING, ref orderData);
                if ((int)orderData.state03[2] == 0)
                {
                    // ポンドの印刷要求
                    changeState(
                        3, 2, eOrderState.PRINT_PRINTING_PRINT, ref orderData);
                }
            }
            return orderData;
        }
		
        private List<object> PRINT__EVENT_OUTPUT_PAUSE(object inEvent, tOrderData orderData, tWholeData wholeData,
                                                      List<object> screenEvent)
        {
            // A null printTbl marks the price sheet print. Here the pause acknowledgement is not
            // tracked per job; a POM_CHECK_EXIST_INFO_4153 event is queued for the order instead.
            if (orderData.printTbl == null)
            {
                // 料金表印刷の一時停止
                EventMessageCompleteJob eventComp = (EventMessageCompleteJob)inEvent;
                // inEvent is expected to be an EventMessageCompleteJob. Any other type makes the
                // cast throw.
                EventMessageOrderID msg1 = new EventMessageOrderID() {
                    MessageID = EvtMsg.POM_CHECK_EXIST_INFO_4153,
                    Order_ID = eventComp.Order_ID
                };
                m_Queue.EnqueueEvent(msg1);

                m_OrderLog.LogToMemory(3,
                    string.Format("[PRICESHEET][{0}]POMからの一時停止応答(印刷)-全てのJOB受付-ボタン有効表示要求", orderData.orderData.Order_No_Disp));
            }
            else
            {
                // 通常印刷の場合
                bool bCheckOut = true; // 全てのJOBから受付：true
                // If printTbl is empty, bCheckOut stays true, and the order is treated as fully
                // acknowledged.
                if (orderData.printTbl.Count > 0)
                {
                    EventMessageCompleteJob eventComp = (EventMessageCompleteJob)inEvent;
                    for (int i = 0; i < orderData.printTbl.Count; i++)
                    {
                        // Jobs with no items are neither marked nor counted. For example, with
                        // jobs A, B and C where B has no items, acknowledgements from A and C are
                        // enough to pass.
                        if (orderData.printTbl[i].item.Count > 0)
                        {
                            if (orderData.printTbl[i].Job_ID == eventComp.Job_ID)
                            {
                                // 一時停止応答を受け取ったJOBを受付済みにする
                                orderData.printTbl[i].stop = true;
                            }
                            // This check runs after the current job has been marked, so the
                            // acknowledgement being processed counts in the same pass. Only when
                            // every job with items has stop set does bCheckOut stay true.
                            if (orderData.printTbl[i].stop == false)
                            {
                                // 一時停止応答を受け取っていないJOBがある
                                bCheckOut = false;
                            }
                        }
                    }
                }
                // Once every job has answered, all stop flags are reset, including those of jobs
                // without items, so the next pause cycle starts from a clean state. WaitPOM is
                // then cleared.
                if (bCheckOut == true)
                {
                    // 全てのJOBから受付
                    for (int i = 0; i < orderData.printTbl.Count; i++)
                    {
                        orderData.printTbl[i].stop = false;
                    }
                    orderData.WaitPOM = false;

                    m_OrderLog.LogToMemory(3,
                        string.Format(
                            "[{0}]POMからの一時停止応答 : 全てのJOBから受付 : (WaitPRM:{1}, オーダーWaitPOM:{2})",
                            orderData.orderData.Order_No_Disp, wholeData.WaitPRM.ToString(),
                            orderData.WaitPOM.ToString()));
                    // This uses the same PRM gate as the pause button. If PRM is still busy with
                    // an order that was paused during preparation, the POM acknowledgement must
                    // not lift the lock on the buttons.
                    if (wholeData.WaitPRM == true &&
                        (orderData.state02[1] == eOrderState.JUDGE_INTERRUPTION_PRM ||
                         orderData.state02[1] == eOrderState.JUDGE_ALL_INTERRUPTION ||
                         orderData.state02[1] == eOrderState.JUDGE_INTERRUPTION ||
                         orderData.state02[1] == eOrderState.JUDGE_IMMEDIATE_PREPARING))
                    {
                        // PRM 一時停止中は操作禁止
                        // 静止時、予約画像登録中に一時停止実行ののち発注したオーダーが
                        // 予約画像登録中・加工中の一時停止応答受信時の操作禁止解除禁止制御のため
                    }
                    else
                    {
                        m_OrderLog.LogToMemory(3,
                            string.Format(
                                "[{0}]POM 一時停止応答→操作許可(WaitPRM:{1}, オーダーWaitPOM:{2}, ジャッジステイト:{3})",
                                orderData.orderData.Order_No_Disp, wholeData.WaitPRM.ToString(),
                                orderData.WaitPOM.ToString(),
                                orderData.state02[1]));
                        // 操作許可を画面に送る。
                        OpeScreenOrderID e = new OpeScreenOrderID();
                        e.Order_ID = orderData.evtData.Order_ID;
                        e.messageID = eOpeScrnMessage.OPEONEORDER_ENABLE_own;
                        screenEvent.Add(e);
                        // 印刷機エラー チェック
                        procPrinterError(orderData);
                        orderData.dispData.operationEnable = true;
                        // オーダー全体のエラーフラグを計算して画面に送る
                        disp_0x0010(orderData, ref screenEvent, true);

                        // Duplex orders also queue CHECK_STOP_CHANGE_TRAY_4215 once the order is
                        // operable again.
                        if (orderData.orderData.DuplexPrintingInfo.Count > 0)
                        {
                            EventMessageOrderID msg1 = new EventMessageOrderID() { MessageID = EvtMsg.CHECK_STOP_CHANGE_TRAY_4215, Order_ID = orderData.orderData.Order_ID };
                            m_Queue.EnqueueEvent(msg1);
                        }
                    }
                }
                else
                {
                    // Some jobs have not yet answered. Only a log entry is written, WaitPOM stays
                    // set and the buttons stay disabled until a later acknowledgement completes
                    // the set.
                    m_OrderLog.LogToMemory(3,
                        string.Format(
                            "[{0}]POMからの一時停止応答 : 全てのJOBから受付していない : (WaitPRM:{1}, オーダーWaitPOM:{2})",
                            orderData.orderData.Order_No_Disp, wholeData.WaitPRM.ToString(),
                            orderData.WaitPOM.ToString()));
                }
            }

            // The same list instance that was passed in is returned, with any new screen messages
            // added to it.
            return screenEvent;
        }

        // 影響を最小限にする為に個別のメソッドで実装
        private List<object> PRINT__EVENT_OUTPUT_PAUSE2(object inEvent, tOrderData orderData, tWholeData wholeData,
                                                      List<object> screenEvent)
        {
                // Unlike PRINT__EVENT_OUTPUT_PAUSE, this path enables the order unconditionally.
                // It has no PRM gate, no printer error check and no per-job tracking; inEvent and
                // wholeData are not read.
                m_OrderLog.LogToMemory(3,
                    string.Format("POM 一時停止応答→操作許可(処理済みに移動後のメッセージ処理)"));
                // 操作許可を画面に送る。
                var e = new OpeScreenOrderID();
                e.Order_ID = orderData.evtData.Order_ID;
                e.messageID = eOpeScrnMessage.OPEONEORDER_ENABLE_own;
                screenEvent.Add(e);
                orderData.dispData.operationEnable = true;
                // オーダー全体のエラーフラグを計算して画面に送る
                disp_0x0010(orderData, ref screenEvent, true);
            return screenEvent;
        }

        private tOrderData notPRINT_PRINTING__EVENT_OUTPUT_COMPLETE_JOB(object inEvent, tOrderData orderData)
        {
            // Handles a job completion while the order is not in PRINT_PRINTING. Job IDs that
            // GetPrintCompleteValidJobID rejects are ignored, as are completions that
            // ChkDuringPrtChgCancel claims for a cancel or change in progress.
            EventMessageCompleteJob eventComp = (EventMessageCompleteJob)inEvent;
            // 処理済みの印刷IDの場合は処理しない
            if (GetPrintCompleteValidJobID(orderData, eventComp.Job_ID) == true)
            {
                // キャンセル・チェンジ処理完了後の処理の場合はここで処理を抜ける
                if (ChkDuringPrtChgCancel(eventComp.Job_ID, eventComp.Status, orderData, nameof(notPRINT_PRINTING__EVENT_OUTPUT_COMPLETE_JOB)) == true)
                {
                    return orderData;
                }

                // Status 0 and status 2 both count toward the job completion total, but only if
                // the job produced output. Example: items with PrintRep 2 and 3 give 5, so the
                // count goes up by 1. A job with no items and no label output gives 0 and is not
                // counted.
                if (eventComp.Status == 0u ||
                    eventComp.Status == 2u)
                {
                    UInt32 wTotalPrintNum = 0;
                    for (int i = 0; i < orderData.printTbl.Count; i++)
                    {
                        // Only the first table entry with this Job_ID adds its items' PrintRep
                        // values; the break stops the search there.
                        if (orderData.printTbl[i].Job_ID == eventComp.Job_ID)
                        {
                            if (orderData.printTbl[i].item.Count > 0)
                            {
                                for (int j = 0; j < orderData.printTbl[i].item.Count; j++)
                                {
                                    wTotalPrintNum += orderData.printTbl[i].item[j].PrintRep;
                                }
                            }
                            break;
                        }
                    }
                    foreach (var printItem in orderData.printTbl)
                    {
                        // インデックスラベルを出した印刷機かつJobが同じ
                        if (printItem.ipAddress == orderData.strLabelIndexPrinterIpAdress
                            && printItem.Job_ID == eventComp.Job_ID)
                        {
                            // The label count is added when the entry's printer is the one that
                            // printed the label index and the job matches, so a label-only job
                            // still counts as output.
                            wTotalPrintNum += orderData.LabelPrintCount;
                        }
                    }

                    if (wTotalPrintNum != 0)
                    {
                        // 2.完成品の出力完了状態
                        // 印刷完了数を加算
                        orderData.iEventOutputCompleteJobReceiveCount++;
                        m_OrderLog.LogToMemory(3,
                            "[" + orderData.orderData.Order_No_Disp + "]RECV  EVENT_OUTPUT_COMPLETE_JOB  6  orderData.iEventOutputCompleteJobReceiveCount==[" + orderData.iEventOutputCompleteJobReceiveCount + "].");
                    }

                }
                // Status 0 marks every item of the matching job PRINT_COMPLETION_OK. The
                // completion message 3084 is sent only when chckPrntTblEndMrkPrntng reports that
                // the table's end mark is COMPLETION.
                if (eventComp.Status == 0u)
                {
                    for (int i = 0; i < orderData.printTbl.Count; i++)
                    {
                        if (orderData.printTbl[i].Job_ID == eventComp.Job_ID)
                        {
                            for (int j = 0; j < orderData.printTbl[i].item.Count; j++)
                            {
                                orderData.printTbl[i].item[j].state = ePrintItemState.PRINT_COMPLETION_OK;
                            }
                        }
                    }

                    // 印刷テーブルの末尾がオーダー完了か
                    if (chckPrntTblEndMrkPrntng(orderData) == eEndMark.COMPLETION)
                    {
                        // オーダー完了通知を発行
                        SendOrderComplete_mes3084(orderData);
                    }
                }
                else if (eventComp.Status == 1u) // 一時停止応答
                {
                    // 一時停止
                    Proc_ORDER_PAUSE(eventComp.Job_ID, orderData, eventComp.Status);
                }
                else if (eventComp.Status == 4u)
                {
                    // 例外 (印刷機側で終了している可能性がある)
                    Proc_ORDER_EXCEPTION(eventComp.Job_ID, orderData);
                }
            }
            return orderData;
        }

        /// <summary>
        /// Proc_ORDER_COMPLETE_Chk　ロジック解析による追加メソッド
        /// </summary>
        /// <param name="Job_ID"></param>
        /// <param name="orderData"></param>
        private bool Proc_ORDER_COMPLETE_Chk(UInt32 Job_ID, tOrderData orderData,int call)
        {
            //受付したProductに該当する印刷IDを格納する
            int validPrintTbl = GetValidPrintTbl(orderData);
            // Compares the number of job completions received with GetValidPrintTbl's count and
            // sends the order completion once they match. Example: with 2 valid tables, the second
            // counted completion sends 3084 and returns true. The call argument appears only in
            // the log text.
            m_OrderLog.LogToMemory(3,
                "[" + orderData.orderData.Order_No_Disp + "]RECV  EVENT_OUTPUT_COMPLETE_JOB" + call + "orderData.iEventOutputCompleteJobReceiveCount==[" + orderData.iEventOutputCompleteJobReceiveCount + "], validPrintTbl==[" + validPrintTbl + "]");

            // The check is an exact equality, so it fires only when the count reaches the total,
            // not when it passes it.
            if (orderData.iEventOutputCompleteJobReceiveCount == validPrintTbl)
            {
                // オーダー完了通知を発行
                SendOrderComplete_mes3084(orderData);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Proc_ORDER_EXCEPTION　ロジック解析による追加メソッド
        /// </summary>
        /// <param name="Job_ID"></param>
        /// <param name="orderData"></param>
        private void Proc_ORDER_EXCEPTION(UInt32 Job_ID, tOrderData orderData)
        {
            // 例外 (印刷機側で終了している可能性がある)
            for (int j = 0; j < orderData.printTbl.Count; j++)
            {
                // 印刷IDが一致
                if (Job_ID == orderData.printTbl[j].Job_ID)
                {
                    // オーダーパラメータ生成
                    EventMessageOrderID message = new EventMessageOrderID();
                    // イベントで回す。
                    message.MessageID = EvtMsg.POM_EXCEPTION_3174;
                    // One POM_EXCEPTION_3174 is queued for each table entry whose Job_ID matches.
                    // The event carries the Order_ID from the stored order data, not from the
                    // incoming event.
                    message.Order_ID = orderData.orderData.Order_ID;

                    // 登録
                    m_Queue.EnqueueEvent(message);
                }
            }
        }

        /// <summary>
        /// Proc_ORDER_PAUSE　ロジック解析による追加メソッド
        /// </summary>
        /// <param name="Job_ID"></param>
        /// <param name="orderData"></param>
        /// <param name="Status"></param>
        private void Proc_ORDER_PAUSE(UInt32 Job_ID, tOrderData orderData, UInt32 Status)
        {
            // A pause that belongs to a cancel or change in progress is left to that path, and
            // nothing is queued.
            if (ChkDuringPrtChgCancel(Job_ID, Status, orderData, nameof(Proc_ORDER_PAUSE)) == true)
            {
                return;
            }

            // For each table entry matching the job, two events are queued in order: the
            // resume-button check and then POM_PAUSE_3173. Both use dispData.Order_ID.
            for (int j = 0; j < orderData.printTbl.Count; j++)
            {
            
                if (Job_ID == orderData.printTbl[j].Job_ID)
                {
                    m_OrderLog.LogToMemory(3,
            string.Format("[{0}]POM Pause処理 : JobID={1} : Status={2}",
                orderData.orderData.Order_No_Disp, Job_ID, Status));
                    EventMessageOrderID message = new EventMessageOrderID();
                    message.MessageID = EvtMsg.CHECK_RESUME_PROCESS_BUTTON;
                    message.Order_ID = orderData.dispData.Order_ID;
                    m_Queue.EnqueueEvent(message);
                    // printError is set so the order is shown as stopped by an error. Restart
                    // clears it again in PRINT__EVENT_IN_PROCESS_ORDER_START.
                    orderData.printError = true;

                    EventMessageOrderID msg = new EventMessageOrderID();
                    msg.MessageID = EvtMsg.POM_PAUSE_3173;
                    msg.Order_ID = orderData.dispData.Order_ID;
                    m_Queue.EnqueueEvent(msg);
                }
            }
        }

        private tOrderData PRINT_PRINTING__EVENT_OUTPUT_COMPLETE_PRINT(object inEvent, tOrderData orderData)
        {
            // 発振元に完了通知する
            EventMessageCompletePrint eventCompPrint = (EventMessageCompletePrint)inEvent;
            // The item state is updated for every print completion before the price sheet checks
            // below.
            updatePrintListItemState(eventCompPrint, ref orderData, ePrintItemState.PRINT_COMPLETION_OK);

            // The price sheet count is updated only after the price sheet has been ordered
            // (PriceSheetState COMPLETION). Only the first OutInfo entry's Print_No is checked
            // against PRICE_PRINT_NO.
            if (orderData.PriceSheetState == ePriceState.COMPLETION &&
                eventCompPrint.OutInfo[0].Print_No >= PRICE_PRINT_NO)
            {
                bool bChk = false;
                // For simplex orders, every completed print counts. For duplex orders, only the
                // back side (m_bFront false) counts, so each sheet is counted once.
                if (orderData.orderData.DuplexPrintingInfo.Count == 0)
                {
                    UpDatePricePrintNumOrder(eventCompPrint, ref orderData);
                    // 料金表シート発注部数を印刷し終わった場合
                    if (orderData.PricePrint[0].PricingSheetPrintedNum >= orderData.PricePrint[0].PrintRept)
                    {
                        bChk = true;
                    }
                }
                else
                {
                    if (!eventCompPrint.m_bFront)
                    {
                        UpDatePricePrintNumOrder(eventCompPrint, ref orderData);
                        // 料金表シート発注部数を印刷し終わった場合
                        if (orderData.PricePrint[0].PricingSheetPrintedNum >= orderData.PricePrint[0].PrintRept)
                        {
                            bChk = true;
                        }
                    }
                }

                if (bChk)
                {
                    // A job completion with Status 4 is created and queued for the same Job_ID.
                    // This closes the price sheet job through the normal job completion event
                    // handling.
                    EventMessageCompleteJob msg = new EventMessageCompleteJob();
                    msg.Order_ID = eventCompPrint.Order_ID;
                    msg.MessageID = EvtMsg.POP_COMPLETE_JOB_3171;
                    msg.Job_ID = eventCompPrint.Job_ID;
                    msg.Status = 4u;
                    m_Queue.EnqueueEvent(msg);
                    m_OrderLog.LogToMemory(3,"[PRICESHEET] orderData.PriceSheetState == ePriceState.COMPLETION");
                }
            }
            return orderData;
        }
        private List<object> PRINT__EVENT_OUTPUT_ABORT_TMP(object inEvent, tOrderData orderData, tWholeData wholeData, List<object> screenEvent)
        {
            m_OrderLog.LogToMemory(3, string.Format("[{0}]中断応答(印刷)", orderData.orderData.Order_No_Disp));
            // 全出力機の中断処理ができたら中断応答処理をする。
            bool bCheckOut = true;// 全部のジョブがジョブ削除より返答があった
            // If printTbl is empty, or the event carries Job_ID 0 (the value the delete handler
            // queues itself), no job is marked and bCheckOut stays true, so the abort is treated
            // as complete at once.
            if (orderData.printTbl.Count > 0)
            {
                EventMessageCompleteJob eventComp = (EventMessageCompleteJob)inEvent;
                if (eventComp.Job_ID != 0)
                {
                    for (int i = 0; i < orderData.printTbl.Count; i++)
                    {
                        if (orderData.printTbl[i].Job_ID == eventComp.Job_ID)
                        {
                            // 中断応答が返って来た
                            orderData.printTbl[i].delete = true;
                        }
                        // Unlike the pause tracking, jobs without items are included here. Every
                        // table entry needs its delete flag set, with the current acknowledgement
                        // counted in the same pass.
                        if (orderData.printTbl[i].delete == false)
                        {
                            // 応答が返ってきてない Job がある
                            bCheckOut = false;
                        }
                    }
                }
            }
            if (bCheckOut == true)
            {
                // 全部のジョブがジョブ削除より返答があった
                orderData.waitDeletePOM = eDeleteResult.ABORT_COMPLETION;
                // The order becomes operable only when the PRM and publisher deletions have also
                // finished. Otherwise, waitDeletePOM is recorded as complete and the other parts
                // are left to finish first.
                if ((orderData.waitDeletePRM == eDeleteResult.ABORT_COMPLETION)
                   && (orderData.waitDeletePublisher == eDeleteResult.ABORT_COMPLETION))
                {
                    m_OrderLog.LogToMemory(3,
                        string.Format("[{0}]POM 中断応答→操作許可(WaitPRM:{1}, WaitPOM:{2})",
                            orderData.orderData.Order_No_Disp, wholeData.WaitPRM.ToString(),
                            wholeData.WaitPOM.ToString()));
                    // 操作許可を画面に送る。

                    OpeScreenOrderID e = new OpeScreenOrderID();
                    e.Order_ID = orderData.evtData.Order_ID;
                    e.messageID = eOpeScrnMessage.OPEONEORDER_ENABLE_own;
                    screenEvent.Add(e);
                    orderData.dispData.operationEnable = true;
                    // オーダー全体のエラーフラグを計算して画面に送る
                    disp_0x0010(orderData, ref screenEvent, true);

                    // POM_ABORT_COMPLETE is queued after the screen has been updated, so further
                    // abort handling is driven through the event queue.
                    EventMessageOrderID message = new EventMessageOrderID() { MessageID = EvtMsg.POM_ABORT_COMPLETE, Order_ID = orderData.evtData.Order_ID };
                    m_Queue.EnqueueEvent(message);
                }
            }
            return screenEvent;
        }
        private void PRINT__EVENT_OUTPUT_PRINT_FOR_CLICK(object inEvent, tOrderData orderData, tWholeData wholeData)
        {
            try
            {
                var eventPrint = (EventMessageOutputInfo)inEvent;

                // A print-complete report for an order already in PRINT_COMPLETION, for example
                // after a delete, is logged and skipped. Media reports are processed in any state.
                if (eventPrint.IsPrintComplete && orderData.state02[2] == eOrderState.PRINT_COMPLETION)
                {
                    m_OrderLog.LogToMemory(3, string.Format("[EZiS Click][{0}]  PRINT_COMPLETION になっているため、DBの更新処理等は行わない  JobID : {1}, PrintNo : {2}", eventPrint.Order_No_Disp, eventPrint.Job_ID, eventPrint.printOutInfo.PrintNo));
                    return;
                }

                if (eventPrint.IsPrintComplete)
                {
                    m_OrderLog.LogToMemory(3, string.Format("[EZiS Click][{0}]  プリント出力完了通知受信  JobID : {1}, PrintNo : {2}", eventPrint.Order_No_Disp, eventPrint.Job_ID, eventPrint.printOutInfo.PrintNo));
                }
                else
                {
                    m_OrderLog.LogToMemory(3, string.Format("[EZiS Click][{0}]  メディア出力完了通知受信  JobID : {1}", eventPrint.Order_No_Disp, eventPrint.Job_ID));
                }

                Order_Info order_info = new Order_Info();
                m_ManageOrderData.selectOrder_InfoToStruct(eventPrint.Order_ID, out order_info);

                // The customer ID defaults to "0" when the order has no FAD order info or that
                // info has no CID.
                string _usrCID = "0";
                if (order_info.m_VFAD_Order_Info.Count > 0 && order_info.m_VFAD_Order_Info[0].m_VCID.Count > 0)
                {
                    _usrCID = order_info.m_VFAD_Order_Info[0].m_VCID[0];
                }

                var OutputInfo = new COutputInfoForClick();

                if (eventPrint.IsPrintComplete)
                {
                    // The click record is written only if SetPrintInfoForClickData fills it
                    // successfully. A failure is logged and no record is written.
                    if (SetPrintInfoForClickData(orderData, wholeData, eventPrint, ref OutputInfo, _usrCID))
                    {
                        m_manageEZiSClickData.PrintInfoUpdate(OutputInfo);
                    }
                    else
                    {
                        m_OrderLog.LogToMemory(3, string.Format("[EZiS Click]  ERROR  PRINT__EVENT_OUTPUT_PRINT_FOR_CLICK  (PRINT)  PrintInfoForClick の追加に失敗しました。。。"));
                    }
                }
                else
                {
                    // Media output uses its own fill method but writes through the same
                    // PrintInfoUpdate call.
                    if (SetMediaInfoForClickData(orderData, wholeData, eventPrint, ref OutputInfo, _usrCID))
                    {
                        m_manageEZiSClickData.PrintInfoUpdate(OutputInfo);
                    }
                    else
                    {
                        m_OrderLog.LogToMemory(3, string.Format("[EZiS Click]  ERROR  PRINT__EVENT_OUTPUT_PRINT_FOR_CLICK  (MEDIA)  PrintInfoForClick の追加に失敗しました。。。"));
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged at level 0 with its stack trace and not rethrown, so a
                // failure to write a click record does not stop the state machine.
                m_OrderLog.LogToMemory(0, string.Format("EXCEPTION : PRINT__EVENT_OUTPUT_PRINT_FOR_CLICK"));
                m_OrderLog.LogToMemory(0, string.Format("MESSAGE : {0},  TYPE : {1}", ex.Message, ex.GetType()));
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
            }
        }
        private bool SetCommonInfoForClickData(tOrderData orderData, tWholeData wholeData, EventMessageOutputInfo eventPrint, ref COutputInfoForClick OutputInfoForClick, string usrCID, string orderID)
        {
            try
            {
                // Fills the fields shared by print and media records. It returns false only when
                // an exception occurs; a missing channel name is logged but still returns true.
                OutputInfoForClick.Order_ID = eventPrint.Order_ID;

                OutputInfoForClick.Usr_Cid = usrCID;
                OutputInfoForClick.Order_No_Disp = eventPrint.Order_No_Disp;

                OutputInfoForClick.Print_Datetime = eventPrint.PrintDatetime;

                PrintCH_Settings printCH_Settings = new PrintCH_Settings();
                // The print channel settings held on the order data are used first. The database
                // lookup, by the orderID argument rather than by eventPrint, is used only when
                // none are held.
                if (orderData.m_PrintChData3401.Count > 0)
                {
                    printCH_Settings = orderData.m_PrintChData3401[0];
                }
                else
                {
                    m_ManageOrderData.selectPrintCH_SettingsToStruct(orderID, ref printCH_Settings);
                }

                // When m_FPrintChNo is 9999, the channel number and name are written as 0 and an
                // empty string. Otherwise, the number is copied and the first name entry is used
                // if one exists.
                if (printCH_Settings.m_FPrintChNo != 9999)
                {
                    OutputInfoForClick.Pch_No = (int)printCH_Settings.m_FPrintChNo;

                    if (printCH_Settings.m_VMeishou.Count > 0)
                    {
                        OutputInfoForClick.Pch_Name = printCH_Settings.m_VMeishou[0];
                    }
                    else
                    {
                        m_OrderLog.LogToMemory(3, string.Format("[EZiS Click][{0}]  ERROR  SetCommonInfoForClickData  チャンネル名称取得失敗  PrintNo : {1},  OrderID : {2}", eventPrint.Order_No_Disp, eventPrint.printOutInfo.PrintNo, eventPrint.Order_ID));
                    }
                }
                else
                {
                    OutputInfoForClick.Pch_No = 0;
                    OutputInfoForClick.Pch_Name = string.Empty;
                }
            }
            catch (Exception ex)
            {
                m_OrderLog.LogToMemory(0, string.Format("EXCEPTION : SetCommonInfoForClickData"));
                m_OrderLog.LogToMemory(0, string.Format("MESSAGE : {0},  TYPE : {1}", ex.Message, ex.GetType()));
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                // On any exception the caller receives false and skips the record update.
                return false;
            }
            return true;
        }
		#endregion
     }
}
