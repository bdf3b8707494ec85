/*
 * Handles events that change the per-order judge entries in wholeData.judge, runs the label index
 * management state, and sends printer preheat and serial number checks. Pause and all-stop save an
 * entry's current state in oldState, and start and all-start restore it. A saved JUDGE_PRM_WAIT is
 * replaced by PRM_COLLECTION_WAIT on the way, so a resumed order collects its PRM data again.
 * Follow-up work is posted as events on m_Queue rather than called directly, and changeStateW
 * moves the judge loop to pause or stop when the order being judged leaves. The label path
 * collects output image info per order and builds a label order only once every order of a label
 * group has reported.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ZENROTIX.Controller.ManageOrder
{
	/// <summary>
	/// 全体状態遷移クラス
	/// </summary>
	public partial class WholeStateMachine
	{
        // ***** イベント処理{ *****
        #region JUDGE_EVENT関連メソッド

        /// <summary>
        /// EVENT_3D_33のイベント処理(WHOLE)
        /// </summary>
        /// <param name="inEvent">メッセージ受信部より受けたeventデータ</param>
        /// <param name="wholeData">全体情報</param>
        private static void JUDGE__EVENT_3D33(object inEvent, tWholeData wholeData)
        {
            // The explicit cast throws InvalidCastException if the event object is not an
            // EventMessageAutoOrManual.
            ManageQueue.EventMessageAutoOrManual inEvent_local = (ManageQueue.EventMessageAutoOrManual)inEvent;

            //プリント価格画面へ移行する場合
            if (wholeData.PriceImageData.Count == 0)
            {
                // With an empty list, one new default entry is added and AutoSW is taken from the
                // event without any Order_ID check; the return skips the matching loop below.
                wholeData.PriceImageData.Add(new tWholeDataPriceImage());
                wholeData.AutoSW = inEvent_local.AutoSW;

                return;
            }
            // Otherwise AutoSW changes only when some entry's Order_ID equals the event's. With no
            // match it keeps its value. The loop does not break, so duplicate IDs simply set the
            // same value again.
            for (int i = 0; i < wholeData.PriceImageData.Count; i++)
            {
                if (wholeData.PriceImageData[i].Order_ID == inEvent_local.Order_ID)
                {
                    wholeData.AutoSW = inEvent_local.AutoSW;
                }
            }
        }

        /// <summary>
        /// EVENT_HIGH_PRIORITY_ORDERのイベント処理(WHOLE)
        /// {画像取得待機,PRM待機}の優先度を高に設定
        /// </summary>
        /// <param name="inEvent">メッセージ受信部より受けたeventデータ</param>
        /// <param name="wholeData">全体情報</param>
        private void JUDGE__EVENT_3D2B(object inEvent, tWholeData wholeData)
        {
            // The cast throws InvalidCastException if the event object is of another type.
            ManageQueue.EventMessageOrderID inEvent_local = (ManageQueue.EventMessageOrderID)inEvent;

            int i;
            int j;
            int m;
            // Only the first judge entry with the event's Order_ID is raised and possibly moved.
            // The break below ends the search after that entry.
            for (i = 0; i < wholeData.judge.Count; i++)
            {
                if (wholeData.judge[i].Order_ID == inEvent_local.Order_ID)
                {
                    //遷移優先度を優に設定
                    wholeData.judge[i].priority = ManageQueue.eWholeDataPriority.HIGH;
                    wholeData.judge[i].highPriorityReason = inEvent_local.highPriorityReason;

                    // A move happens only when the entry is not already first and the acqImage
                    // entry at i - 1 is not HIGH. The condition indexes acqImage with the judge
                    // index, so acqImage needs at least i entries here.
                    if (i > 0 && wholeData.acqImage[i - 1].priority != ManageQueue.eWholeDataPriority.HIGH)
                    {
                        if (wholeData.judge[0].priority != ManageQueue.eWholeDataPriority.HIGH)
                        {
                            // When the head is not HIGH, the entry jumps to the front. Example:
                            // judge [A, B, C] with C raised at i = 2 becomes [C, A, B].
                            tWholeData_JUDGE_ITEM item = wholeData.judge[i];
                            wholeData.judge.RemoveAt(i);
                            wholeData.judge.Insert(0, item);
                        }
                        else
                        {
                            // When the head is already HIGH, the entry is placed at the first
                            // non-HIGH slot j, just after the leading HIGH entries. Example: [H,
                            // A, C] with C raised at i = 2 gives j = 1 and becomes [H, C, A]. If j
                            // is beyond i the entry stays where it is.
                            for (j = 0; j < wholeData.judge.Count; j++)
                            {
                                if (wholeData.judge[j].priority != ManageQueue.eWholeDataPriority.HIGH)
                                {
                                    tWholeData_JUDGE_ITEM item = wholeData.judge[i];
                                    if (i > j)
                                    {
                                        wholeData.judge.RemoveAt(i);
                                        wholeData.judge.Insert(j, item);
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    break;
                }
            }

            // The second pass runs over every entry after any reordering. It looks up the print
            // channel settings per entry, and the lookup's return value is not checked.
            for (m = 0; m < wholeData.judge.Count; m++)
            {
                tWholeData_JUDGE_ITEM temp = wholeData.judge[m];

                //プリントチャネル設定を取得
                Common.XMLACC.PrintCH_Settings cH_Settings = new Common.XMLACC.PrintCH_Settings();
                m_manageOrderData.selectPrintCH_SettingsToStruct(wholeData.judge[m].Order_ID, ref cH_Settings);

                // An entry is moved out of PRM waiting only if its print type is not 2, it is not
                // STOP, it is not HIGH and it is in JUDGE_PRM_WAIT. The HIGH entry raised above is
                // therefore left waiting.
                if ((cH_Settings.m_FPrinttype != 2) &&
                    wholeData.judge[m].state != ManageQueue.eWholeDataState.STOP && wholeData.judge[m].priority != ManageQueue.eWholeDataPriority.HIGH
                    && temp.state == ManageQueue.eWholeDataState.JUDGE_PRM_WAIT)
                {
                    //オーダーを取得
                    tOrderData orderData;
                    OrderDataAcc.LoadOrderData(temp.Order_ID, out orderData);

                    // Only orders without duplex printing info are moved on. For each such entry,
                    // the judge loop is paused and one EVENT_FINISHED_JUDGE_PRINT_PRICE_DISP_EXIT
                    // is queued, so several entries queue several events.
                    if (orderData.orderData.DuplexPrintingInfo.Count == 0)
                    {
                        temp.state = setJudgeState(temp, ManageQueue.eWholeDataState.PRM_COLLECTION_WAIT);
                        changeStateW(3, 1, eWholeState.JUDGE_LOOP_PAUSE);
                        ManageQueue.EventMessageOrderID evtwork = new ManageQueue.EventMessageOrderID();
                        evtwork.MessageID = ManageQueue.EvtMsg.EVENT_FINISHED_JUDGE_PRINT_PRICE_DISP_EXIT;
                        evtwork.Order_ID = wholeData.judge[m].Order_ID;
                        m_Queue.EnqueueEvent(evtwork);
                    }
                }
            }

        }

        /// <summary>
        /// EVENT_IN_PROCESS_ORDER_START_ALOのイベント処理(WHOLE)
        /// </summary>
        /// <param name="inEvent">メッセージ受信部より受けたeventデータ</param>
        /// <param name="wholeData">全体情報</param>
        private void JUDGE__EVENT_IN_PROCESS_ORDER_START_WHOLE(object inEvent, tWholeData wholeData)
        {
            //集積スタートの場合
            ManageQueue.EventMessageOrderID inEvent_local = (ManageQueue.EventMessageOrderID)inEvent;

            // Only the first non-STOP entry with the event's Order_ID is handled. The return and
            // break below end the loop in both branches.
            for (int i = 0; i < wholeData.judge.Count; i++)
            {
                if (wholeData.judge[i].Order_ID == inEvent_local.Order_ID && wholeData.judge[i].state != ManageQueue.eWholeDataState.STOP)
                {
                    // While AllStop is set, a start request does not resume the order; it is
                    // parked in JUDGE_ALL_STOP instead, so a later all-start can pick it up.
                    if (wholeData.AllStop == true)
                    {
                        wholeData.judge[i].state = setJudgeState(wholeData.judge[i], ManageQueue.eWholeDataState.JUDGE_ALL_STOP);
                        return;
                    }
                    else
                    {
                        // The state saved by pause or all-stop is restored. A restored
                        // JUDGE_PRM_WAIT becomes PRM_COLLECTION_WAIT, so PRM data is gathered
                        // again rather than waited on.
                        wholeData.judge[i].state = setJudgeState(wholeData.judge[i], wholeData.judge[i].oldState);
                        if (wholeData.judge[i].state == ManageQueue.eWholeDataState.JUDGE_PRM_WAIT)
                        {
                            wholeData.judge[i].state = setJudgeState(wholeData.judge[i], ManageQueue.eWholeDataState.PRM_COLLECTION_WAIT);
                        }
                        // For an entry that still has HIGH priority, EVENT_3D_2B is queued for the
                        // same order with reason NO_HIGH. The priority request is thereby issued
                        // again after the resume.
                        if (wholeData.judge[i].priority == ManageQueue.eWholeDataPriority.HIGH)
                        {
                            ManageQueue.EventMessageOrderID evtwork = new ManageQueue.EventMessageOrderID();
                            evtwork.MessageID = ManageQueue.EvtMsg.EVENT_3D_2B;
                            evtwork.Order_ID = inEvent_local.Order_ID;
                            evtwork.Order_No_Disp = inEvent_local.Order_No_Disp;
                            evtwork.highPriorityReason = ManageQueue.eHighPriorityReason.NO_HIGH;
                            m_Queue.EnqueueEvent(evtwork);
                        }
                        break;
                    }
                }
            }

        }

        /// <summary>
        /// EVENT_IN_PROCESS_ORDER_PAUSE_ALOのイベント処理(WHOLE)
        /// </summary>
        /// <param name="inEvent">メッセージ受信部より受けたeventデータ</param>
        /// <param name="wholeData">全体情報</param>
        private void JUDGE__EVENT_IN_PROCESS_ORDER_PAUSE_WHOLE(object inEvent, tWholeData wholeData)
        {
            // The cast throws InvalidCastException if the event object is not an
            // EventMessageOrderID.
            ManageQueue.EventMessageOrderID inEvent_local = (ManageQueue.EventMessageOrderID)inEvent;

            for (int i = 0; i < wholeData.judge.Count; i++)
            {
                if (wholeData.judge[i].state != ManageQueue.eWholeDataState.STOP && wholeData.judge[i].Order_ID == inEvent_local.Order_ID)
                {
                    // The current state is saved only if the entry is not already paused or
                    // all-stopped. A second pause, or a pause during all-stop, therefore keeps the
                    // older saved state instead of saving the pause state itself.
                    if (wholeData.judge[i].state != ManageQueue.eWholeDataState.JUDGE_PAUSE && wholeData.judge[i].state != ManageQueue.eWholeDataState.JUDGE_ALL_STOP)
                    {
                        wholeData.judge[i].oldState = setJudgeOldState(wholeData.judge[i], wholeData.judge[i].state);
                    }
                    // The entry is set to JUDGE_PAUSE even when it was in JUDGE_ALL_STOP, so a
                    // later all-start skips it until its own start event arrives.
                    wholeData.judge[i].state = setJudgeState(wholeData.judge[i], ManageQueue.eWholeDataState.JUDGE_PAUSE);
                    // A saved JUDGE_PRM_WAIT is rewritten to PRM_COLLECTION_WAIT, matching the
                    // mapping done on start. Both branches break, so only the first matching entry
                    // is paused.
                    if (wholeData.judge[i].oldState == ManageQueue.eWholeDataState.JUDGE_PRM_WAIT)
                    {
                        //遷移先に使います。
                        wholeData.judge[i].oldState = setJudgeOldState(wholeData.judge[i], ManageQueue.eWholeDataState.PRM_COLLECTION_WAIT);
                        break;
                    }
                    break;
                }
            }
            // This check runs whether or not a judge entry matched. If the paused order is the one
            // currently being judged, it is cleared and the judge loop is stopped.
            if (wholeData.JudgeProcOrder == inEvent_local.Order_ID)
            {
                wholeData.JudgeProcOrder = string.Empty;
                changeStateW(3, 1, eWholeState.JUDGE_LOOP_STOP);
            }
        }

        /// <summary>
        /// EVENT_RESULT_END_PRMのイベント処理(WHOLE)
        /// </summary>
        /// <param name="wholeData">全体情報</param>
        private void JUDGE__EVENT_END_PRM_ABORT(tWholeData wholeData)
        {
            //PRM処理が終了している場合
            //全項目,JUDGE_PRM_WAITが対象
            for (int i = 0; i < wholeData.judge.Count; i++)
            {
                // Every entry in JUDGE_PRM_WAIT is sent back to PRM_COLLECTION_WAIT, whatever its
                // order.
                if (wholeData.judge[i].state == ManageQueue.eWholeDataState.JUDGE_PRM_WAIT)
                {
                    wholeData.judge[i].state = setJudgeState(wholeData.judge[i], ManageQueue.eWholeDataState.PRM_COLLECTION_WAIT);
                }
            }
            // The judge loop is stopped unconditionally, even when no entry was waiting or the
            // list is empty.
            changeStateW(3, 1, eWholeState.JUDGE_LOOP_STOP);
        }

        /// <summary>
        /// EVENT_ALL_START_WHOLEのイベント処理(WHOLE)
        /// </summary>
        /// <param name="wholeData">全体情報</param>
        private void JUDGE__EVENT_ALL_START_WHOLE(tWholeData wholeData)
        {
            // Entries paused one by one and STOP entries are skipped, so an order pause outlasts
            // an all-start.
            for (int i = 0; i < wholeData.judge.Count; i++)
            {
                if (wholeData.judge[i].state != ManageQueue.eWholeDataState.JUDGE_PAUSE &&
                    wholeData.judge[i].state != ManageQueue.eWholeDataState.STOP)
                {
                    // Entries in JUDGE_PRM_WAIT or JUDGE_ALL_STOP go to PRM_COLLECTION_WAIT rather
                    // than to their saved oldState. Every other remaining entry gets its oldState
                    // back.
                    if (wholeData.judge[i].state == ManageQueue.eWholeDataState.JUDGE_PRM_WAIT ||
                        wholeData.judge[i].state == ManageQueue.eWholeDataState.JUDGE_ALL_STOP)
                    {
                        //遷移先に使います。
                        wholeData.judge[i].state = setJudgeState(wholeData.judge[i], ManageQueue.eWholeDataState.PRM_COLLECTION_WAIT);

                    }
                    else
                    {
                        wholeData.judge[i].state = setJudgeState(wholeData.judge[i], wholeData.judge[i].oldState);
                    }

                    // Each resumed entry gets its own EVENT_NHF_OUTPUT_PRICE_INFORM, so N resumed
                    // entries queue N events.
                    ManageQueue.EventMessageOrderID evtwork = new ManageQueue.EventMessageOrderID();
                    evtwork.MessageID = ManageQueue.EvtMsg.EVENT_NHF_OUTPUT_PRICE_INFORM;
                    evtwork.Order_ID = wholeData.judge[i].Order_ID;
                    m_Queue.EnqueueEvent(evtwork);

                }
            }
        }

        /// <summary>
        /// EVENT_ALL_STOP_WHOLEのイベント処理(WHOLE)
        /// </summary>
        /// <param name="wholeData">全体情報</param>
        private void JUDGE__EVENT_ALL_STOP_WHOLE(tWholeData wholeData)
        {
            // Entries already paused, all-stopped or STOP are left untouched. This keeps their
            // oldState from being overwritten by a stop state.
            for (int i = 0; i < wholeData.judge.Count; i++)
            {
                if (wholeData.judge[i].state != ManageQueue.eWholeDataState.JUDGE_PAUSE &&
                    wholeData.judge[i].state != ManageQueue.eWholeDataState.JUDGE_ALL_STOP &&
                    wholeData.judge[i].state != ManageQueue.eWholeDataState.STOP)
                {
                    // The state is saved before the change, and the saved JUDGE_PRM_WAIT is
                    // swapped for PRM_COLLECTION_WAIT just below, as the pause handler does.
                    wholeData.judge[i].oldState = setJudgeOldState(wholeData.judge[i], wholeData.judge[i].state);
                    wholeData.judge[i].state = setJudgeState(wholeData.judge[i], ManageQueue.eWholeDataState.JUDGE_ALL_STOP);

                    if (wholeData.judge[i].oldState == ManageQueue.eWholeDataState.JUDGE_PRM_WAIT)
                    {
                        //遷移先に使います。
                        wholeData.judge[i].oldState = setJudgeOldState(wholeData.judge[i], ManageQueue.eWholeDataState.PRM_COLLECTION_WAIT);

                    }
                }
            }
            // When an order is being judged, its ID is put into
            // EVENT_NHF_END_PRINTPRICE_AFTER_ALL_STOP before JudgeProcOrder is cleared. The loop
            // is then stopped; reversing these steps would queue an empty ID.
            if (wholeData.JudgeProcOrder != string.Empty)
            {
                ManageQueue.EventMessageOrderID evtwork = new ManageQueue.EventMessageOrderID();
                evtwork.MessageID = ManageQueue.EvtMsg.EVENT_NHF_END_PRINTPRICE_AFTER_ALL_STOP;
                evtwork.Order_ID = wholeData.JudgeProcOrder;
                m_Queue.EnqueueEvent(evtwork);
                wholeData.JudgeProcOrder = string.Empty;
                changeStateW(3, 1, eWholeState.JUDGE_LOOP_STOP);
            }
        }

        /// <summary>
        /// EVENT_NHF_PLUS_OUTPUT_I_REASONのイベント処理(WHOLE)
        /// </summary>
        /// <param name="inEvent">メッセージ受信部より受けたeventデータ</param>
        /// <param name="wholeData">全体情報</param>
        private void JUDGE__EVENT_NHF_PLUS_OUTPUT_I_REASON_WHOLE(object inEvent, tWholeData wholeData)
        {
            // The cast throws InvalidCastException if the event object is not an
            // EventMessageInpIReason. Only its IsProc value is passed on; its Order_ID is not used
            // here.
            ManageQueue.EventMessageInpIReason eventPacket = (ManageQueue.EventMessageInpIReason)inEvent;
            int count = 0;

            // Orders whose data fails to load are skipped silently.
            for (int i = 0; i < wholeData.judge.Count; i++)
            {
                tOrderData orderData;
                if (OrderDataAcc.LoadOrderData(wholeData.judge[i].Order_ID, out orderData))
                {
                    //オーダーIにて、未受信の場合のみ
                    if (orderData.orderData.inpIInfo.IsInpIFlg && !orderData.orderData.inpIInfo.IsInpRcvIFlg)
                    {
                        ManageQueue.EventMessageInpIReason inEvente = new ManageQueue.EventMessageInpIReason();

                        inEvente.MessageID = ManageQueue.EvtMsg.EVENT_NHF_OUTPUT_I_REASON;
                        inEvente.Order_ID = wholeData.judge[i].Order_ID;
                        inEvente.IsProc = eventPacket.IsProc;
                        this.m_Queue.EnqueueEvent(inEvente);

                        count++;
                    }
                }
            }

            //システムチェックモード時にこのメソッドが２つ以上呼ばれていたら警告
            if (Common.CRegAcc.GetSystemCheckMode && count > 1)
            {
                // In system check mode a modal error box appears when two or more orders were
                // queued. It blocks the thread running this handler until OK is pressed.
                MessageBox.Show(
                    "EVENT_NHF_PLUS_OUTPUT_I_REASONが2オーダー以上処理されています",
                    "システムチェックモード[メインC-003]",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        #endregion
        // ***** }イベント処理 *****

        // ***** 状態遷移処理 *****

        #region stateMachine_名前標記置管理関連メソッド

        /// <summary>
        /// 名前標記置管理１（状態：名前標記置管理実行中）
        /// </summary>
        /// <param name="messageID">messageID</param>
        /// <param name="inEvent">メッセージ受信部より受けたeventデータ</param>
        /// <param name="wholeData">全体状態遷移情報</param>
        /// <param name="screenEvent">スクリーンイベント格納用</param>
        private void stateMachine_LABEL_INDEX_MANAGEMENT(ManageQueue.EvtMsg messageID, object inEvent, ref tWholeData wholeData, ref List<object> screenEvent)
        {
            // Events are handled only while this state slot holds LABEL_INDEX_MANAGEMENT_LOOP. In
            // any other state, every message falls to the default and is ignored.
            eWholeState assignment_fromState = state[2, 18];

            switch (assignment_fromState)
            {
                case eWholeState.LABEL_INDEX_MANAGEMENT_LOOP:         //名前標記置管理実行中
                    switch (messageID)
                    {
                        #region 【解析情報受信(14490)】

                        // Each case except distribute-end updates wholeData and then reruns
                        // checkIsLabelIndexPrintStart, so a label group starts as soon as the
                        // change lets it.
                        case ManageQueue.EvtMsg.EVENT_PRINT_REQUEST_4_LABEL:
                            LABEL_INDEX_MANAGEMENT_LOOP__EVENT_PRINT_REQUEST_4_LABEL(inEvent, ref wholeData);
                            checkIsLabelIndexPrintStart(ref wholeData, ref screenEvent);
                            break;

                        #endregion

                        #region 【準備ＯＫ(15665)】

                        case ManageQueue.EvtMsg.EVENT_3D_31:
                            LABEL_INDEX_MANAGEMENT_LOOP__EVENT_3D31(inEvent, ref wholeData);
                            checkIsLabelIndexPrintStart(ref wholeData, ref screenEvent);
                            break;

                        #endregion

                        #region 【オーダー中止完了(16007)】

                        // The abort-completion and abnormal-end cases both cast to
                        // EventMessageOrderID and remove the order with deleteOrder.
                        case ManageQueue.EvtMsg.EVENT_3D_07:
                            ManageQueue.EventMessageOrderID evNan = (ManageQueue.EventMessageOrderID)inEvent;
                            this.deleteOrder(evNan.Order_ID, ref wholeData);
                            checkIsLabelIndexPrintStart(ref wholeData, ref screenEvent);
                            break;
                        #endregion

                        #region 【異常終了(15657)】

                        case ManageQueue.EvtMsg.EVENT_ABNORMAL_END_REQUEST:
                            ManageQueue.EventMessageOrderID evAbnormalEnd = (ManageQueue.EventMessageOrderID)inEvent;
                            this.deleteOrder(evAbnormalEnd.Order_ID, ref wholeData);
                            checkIsLabelIndexPrintStart(ref wholeData, ref screenEvent);
                            break;

                        #endregion

                        #region 【ディスペンサー全斜線(15152)】

                        // This event removes the order with deleteOrder2 rather than deleteOrder.
                        case ManageQueue.EvtMsg.EVENT_NHF_PLUS_OUTPUT_I_REASON:
                            ManageQueue.EventMessageInpIReason evIreason = (ManageQueue.EventMessageInpIReason)inEvent;
                            this.deleteOrder2(evIreason.Order_ID, ref wholeData);
                            checkIsLabelIndexPrintStart(ref wholeData, ref screenEvent);
                            break;

                        #endregion

                        #region 【プリント分配完了(14491)】

                        // A distribute-end only goes to CheckPrintDistribute and does not trigger
                        // the print-start check.
                        case ManageQueue.EvtMsg.EVENT_PRINT_DISTRIBUTE_END_REQUEST:
                            CheckPrintDistribute(inEvent);
                            break;
                        #endregion
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// 名前標記置出力開始チェックメソッド
        /// </summary>
        /// <param name="wholeData">全体状態遷移情報</param>
        /// <param name="screenEvent">スクリーンイベント格納用</param>
        private void checkIsLabelIndexPrintStart(
            ref tWholeData wholeData,
            ref List<object> screenEvent)
        {
            // 名前表示枝情報格納用
            int i;
            int j;
            int b;
            // The first pass marks each group item whose Order_ID has an output image entry. Once
            // IsExist is true it is never cleared or checked again here.
            for (i = 0; i < wholeData.labelIndexGroupInfo.Count; i++)
            {
                for (j = 0; j < wholeData.labelIndexGroupInfo[i].item.Count; j++)
                {
                    if (!wholeData.labelIndexGroupInfo[i].item[j].IsExist)
                    {
                        for (b = 0; b < wholeData.labelIndexOutImageInfo.Count; b++)
                        {
                            if (wholeData.labelIndexGroupInfo[i].item[j].Order_ID == wholeData.labelIndexOutImageInfo[b].Order_ID)
                            {
                                wholeData.labelIndexGroupInfo[i].item[j].IsExist = true;
                                break;
                            }
                        }
                    }
                }
            }
            

            // Groups are walked from last to first, so RemoveAt(y) below only shifts groups
            // already visited.
            int z = wholeData.labelIndexGroupInfo.Count;

            for (int y = z - 1; y >= 0; y--)
            {
                // A group is printable only if it has items and every item IsExist. The matching
                // output image entries are collected in item order, and an order can contribute
                // several entries.
                bool IsPrintable = true;

				List<CLabelIndexOutImageInfo> labelIndexOutImageInfoTemp = new List<CLabelIndexOutImageInfo>();

                if (wholeData.labelIndexGroupInfo[y].item.Count > 0)
                {
                    for (int x = 0; x < wholeData.labelIndexGroupInfo[y].item.Count; x++)
                    {
                        if (!wholeData.labelIndexGroupInfo[y].item[x].IsExist)
                        {
                            IsPrintable = false;
                            break;
                        }
                        else
                        {
                            for (int c = 0; c < wholeData.labelIndexOutImageInfo.Count; c++)
                            {
                                if (wholeData.labelIndexGroupInfo[y].item[x].Order_ID == wholeData.labelIndexOutImageInfo[c].Order_ID)
                                {
                                    labelIndexOutImageInfoTemp.Add(wholeData.labelIndexOutImageInfo[c]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // An empty group is never printable and is never removed by this method.
                    IsPrintable = false;
                }

                // すべて存在していたら
                if (IsPrintable && labelIndexOutImageInfoTemp.Count > 0)
                {
                    tOrderData orderDataTemp;
                    // The last collected entry decides the path. Its order is loaded and its end
                    // mark and FAD flag are read, and the load result is not checked.
                    OrderDataAcc.LoadOrderData(labelIndexOutImageInfoTemp[labelIndexOutImageInfoTemp.Count - 1].Order_ID, out orderDataTemp);

                    // The normal path is taken unless the order is FAD and its media table end
                    // mark is COMPLETION.
                    if (orderDataTemp.mediaTblEndMark != eEndMark.COMPLETION || !orderDataTemp.orderData.IsFAD) // 機能拡張 FAD対応
                    {

                        // A fresh order object is filled by sub01. Only when sub01 returns true
                        // does it pass through sub02 and sub03, raise a screen event, and get
                        // saved under the Order_ID sub01 set in it.
                        tOrderData labelOrderData = new tOrderData();

                        //Label台帳情報取得
                        if (this.checkIsLabelIndexPrintStart_sub01(wholeData, labelOrderData, labelIndexOutImageInfoTemp, orderDataTemp))
                        {
                            this.checkIsLabelIndexPrintStart_sub02(labelOrderData);
                            this.checkIsLabelIndexPrintStart_sub03(labelOrderData);
                            this.disp_0x0010_WholeStateMachine(labelOrderData, ref screenEvent, true);
                            OrderDataAcc.UpdateOrderData(labelOrderData.orderData.Order_ID, labelOrderData);
                        }
                    }
                    else // 機能拡張 FAD対応
                    {
                        // The FAD path looks for an order in acqImage whose dispenser copy results
                        // name any collected Order_ID.
                        tOrderData labelOrderData = null;

                        // プリント運用の候補オーダーをながめて、
                        // FA2ページ目のOrder_IDと一致しているものを見つける
                        bool Flag = false;
                        for (int num = 0; num < wholeData.acqImage.Count; num++)
                        {
                            // The breaks stop at the first match. With no match, labelOrderData
                            // holds whatever the last load left, and with an empty acqImage it
                            // stays null.
                            OrderDataAcc.LoadOrderData(wholeData.acqImage[num].Order_ID, out labelOrderData);
                            
                            for (int y1 = 0; y1 < labelOrderData.orderData.DispenserInfo.tEventMessageCopyResult.Count; y1++)
                            {
                                for (int x1 = 0; x1 < labelIndexOutImageInfoTemp.Count; x1++)
                                {

                                    if (labelOrderData.orderData.DispenserInfo.tEventMessageCopyResult[y1].OrderID == labelIndexOutImageInfoTemp[x1].Order_ID)
                                    {
                                        Flag = true;
                                        break;
                                    }
                                }
                                if (Flag) break;
                            }
                            if (Flag) break;
                        }

                        if (labelOrderData != null)
                        {
                            // In this path the result of sub01 is ignored, and no sub02, sub03,
                            // screen event or update follows.
                            this.checkIsLabelIndexPrintStart_sub01(wholeData, labelOrderData, labelIndexOutImageInfoTemp, orderDataTemp);
                        }
                        else
                        {
                            m_OrderLog.LogToMemory(0, string.Format("[FAD LABEL][{0}] ***** labelOrderData が null ***** Order_ID : {1}", orderDataTemp.dispData.Order_No_Disp, orderDataTemp.evtData.Order_ID));
                        }
                    }
                    // 出力が完了のプリント運用より後で出力が完了したFAオーダまで含めててデータを削除する
                    for (int num2 = 0; num2 < wholeData.labelIndexGroupInfo[y].item.Count; num2++)
                    {
                        // For each group item, only the first output image entry with its Order_ID
                        // is removed per pass.
                        for (int x2 = 0; x2 < wholeData.labelIndexOutImageInfo.Count; x2++)
                        {
                            if (wholeData.labelIndexGroupInfo[y].item[num2].Order_ID == wholeData.labelIndexOutImageInfo[x2].Order_ID)
                            {
                                wholeData.labelIndexOutImageInfo.RemoveAt(x2);
                                break;
                            }
                        }
                    }

                    // The group is dropped once handled, whichever path was taken and whether or
                    // not sub01 succeeded.
                    wholeData.labelIndexGroupInfo.RemoveAt(y);
                }
            }
        }

        #endregion

        #region WholeStateMachineのComfirm系以下

        /// <summary>
        /// FASプリンタの予熱要求
        /// オーダーの出力先となるプリンタを求め、予熱を実行する
        /// </summary>
        /// <param name="Info">予熱要求イベント情報</param>
        private void FASHeatupPrinterRequest(ManageQueue.EventMessageFASHeatupPrinter Info)
        {
            // 対象外の運用モード
            if (Common.RunningMode.IsEZLabMode())
            {
                // No preheat is done in EZLab or EZSM running mode.
                return;
            }
            if (Common.RunningMode.IsEZSMMode())
            {
                return;
            }

            // プリントチャネル設定を取得
            Common.XMLACC.PrintCH_Settings chSettings = new Common.XMLACC.PrintCH_Settings();
            // A failed settings lookup is logged and ends the request. A channel without a group
            // name also ends it, silently, even when machine type names would have been used.
            if (!m_manageOrderData.selectPrintCH_SettingsToStruct(Info.OrderID, ref chSettings) || chSettings == null)
            {
                m_OrderLog.LogToMemory(1, string.Format("[PREHEAT][{0}] Execute error.", Info.OrderID));
                return;
            }
            if (chSettings.m_FPaper_Setting.m_VGroup_Name == null || chSettings.m_FPaper_Setting.m_VGroup_Name.Count <= 0)
            {
                return;
            }

            // オーダーを取得
            tOrderData orderData = new tOrderData();
            if (!OrderDataAcc.LoadOrderData(Info.OrderID, out orderData))
            {
                m_OrderLog.LogToMemory(1, string.Format("[PREHEAT][{0}] Execute error.", Info.OrderID));
                return;
            }

            // オーダー情報を取得
            Common.XMLACC.Order_Info orderInfo;
            if (!m_manageOrderData.selectOrder_InfoToStruct(Info.OrderID, out orderInfo))
            {
                m_OrderLog.LogToMemory(1, string.Format("[PREHEAT][{0}] Execute error.", Info.OrderID));
                return;
            }

            // 出力内容の判定
            bool isOutPrint = (orderData.orderData.OutPrintSw == Common.eOnOff.ON);
            bool isOutIndex = (orderData.orderData.OutIndexSw == Common.eOnOff.ON);
            bool isOutMedia = (orderData.orderData.OutMediaSw == Common.eOnOff.ON);

            // A label counts only from the first label info of the first media output entry. Its
            // switch must be exactly 1, and any missing list along the way makes it false.
            bool isOutLabel = isOutMedia &&
                orderInfo.m_VMediaOut_Info != null &&
                orderInfo.m_VMediaOut_Info.Count > 0 &&
                orderInfo.m_VMediaOut_Info[0].m_VLabel_Info != null &&
                orderInfo.m_VMediaOut_Info[0].m_VLabel_Info.Count > 0 &&
                orderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_FOutLabelSw == 1u;

            // A pricing sheet counts only if the first pricing sheet setting has its switch set to
            // 1.
            bool isOutPricingSheet = chSettings.m_VPricingSheetPrintSetting != null &&
                chSettings.m_VPricingSheetPrintSetting.Count > 0 &&
                chSettings.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw == 1u;

            // メディア出力のみでプリンタを使わない場合は予熱しない
            if (!isOutPrint && !isOutIndex && isOutMedia && !isOutLabel && !isOutPricingSheet)
            {
                return;
            }

            // プリンタ情報格納ファイルを読み込む
            Common.XMLACC.ALLPRNXML allPrinterXml;
            // The printer info file is read fresh on every request, and the read result is not
            // checked.
            Common.XMLACC.XmlAccess.XMLFile2Struct<Common.XMLACC.ALLPRNXML>(Common.CRegAcc.getAllPrinterInfoPath(), out allPrinterXml);

            List<Common.XMLACC.Printers_Info> targetPrinters = new List<Common.XMLACC.Printers_Info>();
            bool useGroupName = false;

            // 用紙種類ごとの機種名からプリンタを求める
            for (int paperIndex = 0; paperIndex < chSettings.m_FPaper_Setting.m_VPaper_Type.Count; paperIndex++)
            {
                // One paper type without a machine type name switches the whole lookup to the
                // group name. Printers already collected for earlier paper types are kept.
                if (chSettings.m_FPaper_Setting.m_VPaper_Type[paperIndex].m_VCustom_MachineTypeName == null ||
                    chSettings.m_FPaper_Setting.m_VPaper_Type[paperIndex].m_VCustom_MachineTypeName.Count <= 0)
                {
                    // 機種名の指定がなければグループ名で求める
                    useGroupName = true;
                    break;
                }

                string paperMachineName = chSettings.m_FPaper_Setting.m_VPaper_Type[paperIndex].m_VCustom_MachineTypeName[0];

                for (int printerIndex = 0; printerIndex < allPrinterXml.m_VPrinters_Info.Count; printerIndex++)
                {
                    Common.XMLACC.Printers_Info printer = allPrinterXml.m_VPrinters_Info[printerIndex];

                    if (printer.m_VIPAddress == null || printer.m_VIPAddress.Count <= 0 ||
                        printer.m_VCustom_MachineTypeName == null || printer.m_VCustom_MachineTypeName.Count <= 0 ||
                        paperMachineName != printer.m_VCustom_MachineTypeName[0])
                    {
                        continue;
                    }

                    // 同じIPアドレスのプリンタは重複して登録しない
                    bool isNewPrinter = true;
                    for (int targetIndex = 0; targetIndex < targetPrinters.Count; targetIndex++)
                    {
                        if (targetPrinters[targetIndex].m_VIPAddress != null &&
                            targetPrinters[targetIndex].m_VIPAddress.Count > 0 &&
                            printer.m_VIPAddress[0] == targetPrinters[targetIndex].m_VIPAddress[0])
                        {
                            isNewPrinter = false;
                            break;
                        }
                    }
                    if (isNewPrinter)
                    {
                        targetPrinters.Add(printer);
                    }
                    break;
                }
            }

            // グループ名からプリンタを求める
            if (useGroupName)
            {
                // Unlike the machine name search, the group search takes every printer whose first
                // group name matches, skipping only repeated first IPs.
                string groupName = chSettings.m_FPaper_Setting.m_VGroup_Name[0];

                for (int printerIndex = 0; printerIndex < allPrinterXml.m_VPrinters_Info.Count; printerIndex++)
                {
                    Common.XMLACC.Printers_Info printer = allPrinterXml.m_VPrinters_Info[printerIndex];

                    if (printer.m_VIPAddress == null || printer.m_VIPAddress.Count <= 0 ||
                        printer.m_VGroupName == null || printer.m_VGroupName.Count <= 0 ||
                        groupName != printer.m_VGroupName[0])
                    {
                        continue;
                    }

                    // 同じIPアドレスのプリンタは重複して登録しない
                    bool isNewPrinter = true;
                    for (int targetIndex = 0; targetIndex < targetPrinters.Count; targetIndex++)
                    {
                        if (targetPrinters[targetIndex].m_VIPAddress != null &&
                            targetPrinters[targetIndex].m_VIPAddress.Count > 0 &&
                            printer.m_VIPAddress[0] == targetPrinters[targetIndex].m_VIPAddress[0])
                        {
                            isNewPrinter = false;
                            break;
                        }
                    }
                    if (isNewPrinter)
                    {
                        targetPrinters.Add(printer);
                    }
                }
            }

            // 対象プリンタの予熱を実行
            for (int targetIndex = 0; targetIndex < targetPrinters.Count; targetIndex++)
            {
                Common.XMLACC.Printers_Info target = targetPrinters[targetIndex];

                // Only printers whose first machine type ID is 1 and that have an IP are
                // preheated; all others are skipped.
                if (target.m_VIPAddress == null || target.m_VIPAddress.Count <= 0 ||
                    target.m_VMachineTypeID == null || target.m_VMachineTypeID.Count <= 0 ||
                    target.m_VMachineTypeID[0] != 1)
                {
                    continue;
                }

                // The printer must also appear in m_OD4P.MultiPrnInf under the same IP with a
                // nonzero prnState. Only the first such slot is prepared and logged.
                for (int prnIndex = 0; prnIndex < m_OD4P.MultiPrnInf.Length; prnIndex++)
                {
                    if (target.m_VIPAddress[0] == m_OD4P.MultiPrnInf[prnIndex].IN_IpAddr &&
                        m_OD4P.MultiPrnInf[prnIndex].prnState != 0)
                    {
                        m_OD4P.PreparationPrinter(m_OD4P.MultiPrnInf[prnIndex].IN_IpAddr);
                        Common.CCommonLog.outimagelog.LogToMemory(2, string.Format("[PREHEAT][{0}] Execute. [{1}]", Info.OrderID, m_OD4P.MultiPrnInf[prnIndex].IN_IpAddr));
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 各セラミカオーダーのIPアドレスを取得して、シリアル番号の確認を行う
        /// </summary>
        /// <param name="IPAddress">プリンタのIPアドレス</param>
        private void CheckSerialNumber( string IPAddress )
        {

            // Result starts at 0, and only 1 counts as valid. With no configured serial number the
            // check is never called, and the attention is shown.
            int result = 0;

            // [セラミカ]専用ルーチン
            if( Common.CRegAcc.IsEZiSInstalled() )
            {

				// シリアル番号を取得
				if( Common.CCommonConfigXml.configXml.m_FSystem_Settings.m_VSerialNumber.Count != 0 )
				{
					// The serial number is checked against the printer at this IP, using the
					// printer info file and the first configured serial number.
					result = ManageAPCM.manageAPCM.IsValidSerialNumber(
						IPAddress,
						Common.CRegAcc.getAllPrinterInfoPath(),
						Common.CCommonConfigXml.configXml.m_FSystem_Settings.m_VSerialNumber[ 0 ] );
				}
                // ログ出力
                m_OrderLog.LogToMemory(3, "IsValidSerialNumber : IpAdress=" + IPAddress + ", result=" + result.ToString());
                // NGだった場合、アテンション
                if( result != 1 )
                {
                    string strModel = string.Empty;
                    string strTypeName = string.Empty;
                    Common.XMLACC.ALLPRNXML xmlFile;
                    string strPath = "";

					// プリンタ情報格納ファイルのPath取得
					strPath = Common.CRegAcc.getAllPrinterInfoPath();

                    List<string> strList = new List<string>();

                    // XMLファイル
                    Common.XMLACC.XmlAccess.XMLFile2Struct<Common.XMLACC.ALLPRNXML>(strPath, out xmlFile);

                    // Model and type names come from the printer entries whose first IP equals the
                    // given one; a later matching entry overwrites an earlier one. With no match
                    // both stay empty.
                    for (int i = 0; i < xmlFile.m_VPrinters_Info.Count; i++)
                    {
                        if (xmlFile.m_VPrinters_Info[i].m_VIPAddress.Count > 0 &&
                            xmlFile.m_VPrinters_Info[i].m_VIPAddress[0] == IPAddress )
                        {
                            if (xmlFile.m_VPrinters_Info[i].m_VCustom_MachineTypeName.Count > 0)
                            {
                                strModel = xmlFile.m_VPrinters_Info[i].m_VCustom_MachineTypeName[0];
                            }
                            if (xmlFile.m_VPrinters_Info[i].m_VMachineTypeName.Count > 0)
                            {
                                strTypeName = xmlFile.m_VPrinters_Info[i].m_VMachineTypeName[0];
                            }
                        }
                    }
                    strList.Add(strModel);
                    strList.Add(strTypeName);
                    strList.Add(IPAddress);

                    // The attention gets three values in a fixed order: model name, machine type
                    // name, then IP address.
                    Common.CtrlCommon.DispErrorAttention(10009, 1u, strList);
                }
            }

        }

        #endregion
    }

}
