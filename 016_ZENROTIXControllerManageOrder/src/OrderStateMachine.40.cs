/*
 * Drives one order through its image-acquisition phase by reacting to incoming event messages and
 * changing the order's state, its display data and the queued follow-up events. A cancel message
 * first aborts image correction. The method then branches on the level-1 state and, inside
 * ACQUIRE_IMAGE, on the level-2 state (start, normal, completion, error, cancel). Frame-info
 * events register each frame and start or defer correction; completion and communication-error
 * events either finish, cancel or hand the order to final cleanup. Screen updates are collected in
 * the caller's screenEvent list, and the order record is changed in place through ref. The shared
 * helper at the end writes the cancel XML and then either deletes the order's in-memory data or
 * shows it as cancelled.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;

using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.TALMEVEXImgIFCs;

namespace ZENROTIX.Controller.ManageOrder
{
    public partial class OrderStateMachine
    {
        /* * * * * * * * * * * * * * * * * *
         * オーダー状態遷移                *
         * * * * * * * * * * * * * * * * * */
        /// <summary>
        /// 画像取得
        /// </summary>
        /// <param name="messageID"></param>
        /// <param name="inEvent"></param>
        /// <param name="orderData"></param>
        /// <param name="screenEvent"></param>
        private void stateMachine_ACQUIRE_IMAGE(
            EvtMsg messageID,
            object inEvent,
            ref tOrderData orderData,
            ref List<object> screenEvent,
            ZENROTIX.Controller.Common.OprationScreenValue opeScrnVal,
            tWholeData wholeData)
        {
            // Runs before any state check, so every PRC_CANCEL_ORDER or
            // NKCIMGIFCS_CANCEL_COMPLETION asks for correction to be aborted whatever state the
            // order is in. The same message can then also reach the ACQUIRE_IMAGE_NORMAL cancel
            // branch further down.
            if (messageID == EvtMsg.PRC_CANCEL_ORDER || messageID == EvtMsg.NKCIMGIFCS_CANCEL_COMPLETION)
            {
                //未取得を中断に変更 
                //autoFix.dllの取得待ちにも流しているため、同オーダーに対してのCANCEL要求が複数含まれてしまい不正に未取得の中断→取得中止に変わる
                //kcimgifcsの画像取得中止処理で判定を行わせる
                m_TalmevexImgIfCs.AbortCorrectImg(orderData.evtData.Order_ID, orderData.orderData.Order_No_Disp);
            }

            // Only ACQUIRE_IMAGE has a case here, so in any other level-1 state this method does
            // nothing beyond the abort call above.
            switch (orderData.state01[0])
            {
                case eOrderState.ACQUIRE_IMAGE:
                    #region [ オーダー状態[01] 画像取得中(ACQUIRE_IMAGE) 関連処理 ]

                    // These first three messages are checked before the level-2 state, so they are
                    // handled the same way whether the order is starting, normal, complete or in
                    // error.
                    if (messageID == EvtMsg.NHF_PLUS_ORDER_END)
                    {
                        // The reserve-order check below uses evtData.Frame_No, which is the frame
                        // data last stored in the order, not a field of the incoming event.
                        changeAcquireFilmImageStatus(ref orderData);   //*

                        //D2モデル
                        if (orderData.evtData.Frame_No == 1 && orderData.orderData.IsReserveOrder == true)
                        {
                            // The one-pass processor is told about the end of a reorder scan only
                            // once, for frame 1 of a reserve order. Other frames, and orders that
                            // are not reserve orders, only get the status change above.
                            EventReaserveOrder evt = new EventReaserveOrder();
                            evt.MessageID = EvtMsg.ONEPASS_REORDERED_SCAN;              //ワンパスXMLを更新
                            evt.Order_ID = orderData.orderData.Order_ID;
                            evt.iScanStatus = (int)eReserveScan.reorderEnd;
                            m_OnePassProc.EnqueueEvent(evt, false);
                        }
                    }

                    else if (messageID == EvtMsg.NKCIMGIFCS_CORRECTIMG_DIFF_MTYPE_ERROR)
                    {
                        // On a media-type mismatch the order is locked for the operator. Its
                        // buttons are disabled, both status fields are set to error and errFlag is
                        // set, so the operator cannot act on the order until a cancel result
                        // arrives.
                        m_OrderLog.LogToMemory(LOG_INFO.ORDER, String.Format("[{0}]オーダー操作ボタン無効化", orderData.orderData.Order_No_Disp));
                        //オーダー操作ボタン無効化
                        OpeScreenOrderID event_Opnscrr__ope_btn_disable = new OpeScreenOrderID();
                        // The disable request is addressed by Order_ID and added to screenEvent,
                        // so the caller sends it together with the status refresh from disp_0x0010
                        // below.
                        event_Opnscrr__ope_btn_disable.Order_ID = orderData.evtData.Order_ID;
                        event_Opnscrr__ope_btn_disable.messageID = eOpeScrnMessage.OPNSCRR__OPE_BTN_DISABLE;           // オーダー操作ボタン無効化
                        screenEvent.Add(event_Opnscrr__ope_btn_disable);
                        orderData.dispData.status_Disp = eOpeScreenOrderStatus.OPNSCRR_ORDER_ST_ERROR;
                        orderData.dispData.status_Proc = eOpeScreenOrderStatus.OPNSCRR_ORDER_ST_ERROR;
                        // operationEnable is cleared here and set back to true only by the NG
                        // cancel-completion branch in ACQUIRE_IMAGE_ERROR.
                        orderData.dispData.operationEnable = false;
                        orderData.dispData.errFlag = 1;
                        disp_0x0010(orderData, ref screenEvent, true);


                        //「M_DPE」から「L_PAPER」にコントローラー軸補正(70→64)するとBaseDataが書き変わってしまう原因となったため、ここでバグ回避(H29.6.27 サービスメール)
                        //[ご参照]DTS1806081602366
                        setCancelXml(orderData); //キャンセルXMLを作成する

                        //*M_DPE改造で追加 状態遷移を画像取得エラーにする 全て取得済み状態にしない
                        changeState(2, 0, eOrderState.ACQUIRE_IMAGE_ERROR, ref orderData);
                    }

                    else if (messageID == EvtMsg.KITCHENPRINT_EXPAND_COMPLETION)
                    {
                        //キッチンペーパー対応で追加
                        orderData.dispData.priority = eOpeScreenOrderPriority.OPNSCRN_ORDER_PRIORITY_NORMAL;
                        // Priority is lowered in two places, the display copy and the order
                        // record, so the screen and the order stay in agreement before the
                        // refresh.
                        orderData.orderData.priority = eWholeDataPriority.eWholeDataPriority_NORMAL;
                        disp_0x0010(orderData, ref screenEvent, true);
                    }
                    //キッチンペーパー対応で追加ここまで
                    else
                    {
                        // Any message not handled above is dispatched on the level-2 state. A
                        // level-2 state with no case here ignores the message.
                        switch (orderData.state02[0])
                        {
                            // Reached after the media-type mismatch above. In this state only the
                            // two cancel-completion results are acted on, and every other message
                            // is dropped.
                            case eOrderState.ACQUIRE_IMAGE_ERROR:
                                {
                                    // An NG cancel result turns the buttons back on but keeps the
                                    // error status, so the operator can act on the order that is
                                    // still shown in error.
                                    if (messageID == EvtMsg.NKCIMGIFCS_CORRECTIMG_CANCEL_COMPLATE_NGERROR)
                                    {
                                        //オーダー操作ボタン有効化
                                        OpeScreenOrderID event_Opnscrr__ope_btn_enable = new OpeScreenOrderID();
                                        // This is the counterpart of the disable request sent for
                                        // a media-type mismatch, and it uses the same Order_ID.
                                        event_Opnscrr__ope_btn_enable.Order_ID = orderData.evtData.Order_ID;
                                        event_Opnscrr__ope_btn_enable.messageID = eOpeScrnMessage.OPNSCRR__OPE_BTN_ENABLE;          // オーダー操作ボタン有効化
                                        screenEvent.Add(event_Opnscrr__ope_btn_enable);
                                        orderData.dispData.status_Disp = eOpeScreenOrderStatus.OPNSCRR_ORDER_ST_ERROR;
                                        orderData.dispData.status_Proc = eOpeScreenOrderStatus.OPNSCRR_ORDER_ST_ERROR;
                                        orderData.dispData.operationEnable = true;
                                        disp_0x0010(orderData, ref screenEvent, true);
                                    }
                                    else if (messageID == EvtMsg.NKCIMGIFCS_CORRECTIMG_CANCEL_COMPLATE_OK)
                                    {
                                        //印刷出力待ちや誤配信時などの場合、未中断オーダーはこの流れを通るのでここで中断正常終了した場合オーダー削除
                                        stateACQUIRE_IMAGE_EVENT_IN_PROCESS_ORDER_DELETE_COMPLETION(ref orderData, ref screenEvent);
                                    }
                                    // An OK cancel result in the error state goes through the same
                                    // delete-completion helper used by the other cancel paths.
                                    break;
                                }
                            // The start state waits for the first frame information of the order.
                            // It also checks at each message whether a Cancel.xml has already been
                            // written for the order.
                            case eOrderState.ACQUIRE_IMAGE_START:
                                {
                                    //取得の中断
                                    string sXMLFileName = Path.GetDirectoryName(orderData.orderData.NHF_Plus_Folder) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(orderData.orderData.NHF_Plus_Folder) + ".x\\Cancel.xml";
                                    // The path is built from NHF_Plus_Folder: its directory, then
                                    // its file name without extension plus ".x\Cancel.xml". For
                                    // example, C:\w\A01.nhf gives C:\w\A01.x\Cancel.xml. If the
                                    // file exists, the order is treated as cancelled and no frame
                                    // handling happens.
                                    if (File.Exists(sXMLFileName))
                                    {
                                        // An end mark of 0 means the data is removed from memory.
                                        // Any other value keeps the order and shows it with the
                                        // cancel reason. This is the same split as the helper at
                                        // the end, but without writing the cancel XML again or
                                        // calling ChangeXMLExtension.
                                        if (orderData.acquireTblEndMark == 0)
                                        {

                                            //メモリ上の情報を削除
                                            DeleteAllData(orderData.evtData.Order_ID, orderData.orderData.Order_No_Disp, ref screenEvent, ref orderData);
                                        }
                                        else
                                        {
                                            //中断として表示して削除
                                            disp_0x0012(
                                                ref orderData,
                                                ref screenEvent,
                                                true,
                                                eOpeScreenOrderResultReason.OPNSCRN_ORDER_R_REASON_CANCEL);
                                        }
                                        // Leaves the ACQUIRE_IMAGE_START case, so the reorder and
                                        // frame-info handling below is skipped for a cancelled
                                        // order.
                                        break;
                                    }

                                    //リオーダーで送られてくるメッセージ
                                    if (orderData.acquireTbl.Count > 0 &&
                                        orderData.acquireTbl[0].item.Count > 0 &&
                                        orderData.acquireTbl[0].item[0].orderType == eOrderDataJudge_OrderType.REORDER)
                                    {
                                        // Reached only when the first item of the first
                                        // acquisition entry is a reorder. The count checks above
                                        // make sure the [0] indexing has elements to read.
                                        if (messageID == EvtMsg.REORDER_CORRECT_EXCUTE)
                                        {
                                            // The cast requires that REORDER_CORRECT_EXCUTE always
                                            // comes with an EventMessageReorder.
                                            EventMessageReorder evt = (EventMessageReorder)inEvent;

                                            //計算開始
                                            for (int cCnt = 0; cCnt < orderData.acquireTbl.Count; cCnt++)
                                            {
                                                // The break only leaves the frame loop. Every
                                                // acquisition entry with the same Piece_ID is still
                                                // scanned, and in each of them the first matching
                                                // frame is marked CALCULATING.
                                                if (orderData.acquireTbl[cCnt].Piece_ID == evt.Piece_ID)
                                                {
                                                    for (int dCnt = 0; dCnt < orderData.acquireTbl[cCnt].item.Count; dCnt++)
                                                    {
                                                        if (orderData.acquireTbl[cCnt].item[dCnt].Frame_No == evt.Frame_No)
                                                        {
                                                            // Marking the frame CALCULATING and REORDER before
                                                            // the correction request lets the table show the
                                                            // recalculation even if the request fails.
                                                            orderData.acquireTbl[cCnt].item[dCnt].state = eAcquireItemState.CALCULATING;
                                                            orderData.acquireTbl[cCnt].item[dCnt].orderType = eOrderDataJudge_OrderType.REORDER;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }

                                            m_OrderLog.LogToMemory(LOG_INFO.ORDER, String.Format("[{0}]リオーダー用再計算要求 : Piece_ID = {1} : Frame_No = {2}",
                                                orderData.orderData.Order_No_Disp, evt.Piece_ID, evt.Frame_No));

                                            // If the correction request cannot be sent, a
                                            // PRC_CANCEL_ORDER for this order is put on m_Queue
                                            // rather than handled inline. The state change below
                                            // still takes place in both cases.
                                            if (!mathCorrParam(orderData.evtData.Order_ID, orderData.orderData.Order_No_Disp, evt.Piece_ID, evt.Frame_No, orderData))
                                            {
                                                //補正開始コマンドの送信に失敗した場合
                                                EventMessageOrderID eventChange = new EventMessageOrderID();
                                                eventChange.MessageID = EvtMsg.PRC_CANCEL_ORDER;
                                                eventChange.Order_ID = orderData.evtData.Order_ID;
                                                m_Queue.EnqueueEvent(eventChange);
                                            }

                                            // Moves the order to ACQUIRE_IMAGE_NORMAL, the case
                                            // handled further down in this switch, with level-3
                                            // state ACQUIRE_IMAGE_NORMAL_PROCESSING.
                                            changeState(2, 0, eOrderState.ACQUIRE_IMAGE_NORMAL, ref orderData);
                                            changeState(3, 0, eOrderState.ACQUIRE_IMAGE_NORMAL_PROCESSING, ref orderData);
                                        }
                                        else if (messageID == EvtMsg.NKCIMGIFCS_CORRECTIMG_CANCEL_COMPLATE_OK)
                                        {
                                            // An OK cancel result during a reorder finishes the
                                            // order through the shared helper.
                                            stateACQUIRE_IMAGE_EVENT_IN_PROCESS_ORDER_DELETE_COMPLETION(ref orderData, ref screenEvent);
                                        }
                                    }

                                    // This is a separate if, not an else, so it is checked even
                                    // for reorder orders. Because the message IDs differ, at most
                                    // one of the two branches acts on a given message.
                                    if (messageID == EvtMsg.NHF_PLUS_ORDER_START)
                                    {
                                        // The cast requires that NHF_PLUS_ORDER_START carries an
                                        // EventMessageNhfPlusFrameInfo.
                                        EventMessageNhfPlusFrameInfo evt = (EventMessageNhfPlusFrameInfo)inEvent;
                                        // Nothing below runs unless chekcHDFreeSpace returns true.
                                        // It receives screenEvent and the order by ref, so it can
                                        // add screen events and change the order itself.
                                        if (chekcHDFreeSpace(wholeData, opeScrnVal, ref orderData, evt, ref screenEvent))
                                        {
                                            // When this global flag is set, the case is left
                                            // before the frame is registered, so the frame is not
                                            // added to the acquisition table and no correction is
                                            // started.
                                            if (commonGlobal.ErrAttnHDCheckSemaphoreDispFlg)
                                            {
                                                break;
                                            }
                                            // The frame is registered before the first-frame
                                            // checks and before registWholeStatus, so those steps
                                            // see the new frame.
                                            registAcquireItemTbl(ref orderData, evt);

                                            // Only the very first frame of the order (piece 1,
                                            // frame 1) fixes the judge mode and reads the
                                            // bulk-upload data. Later frames skip this.
                                            if (evt.Frame_No == 1 && evt.Piece_ID == 1)
                                            {
                                                // 「取得進行中」はじめて取得画像群を受信した際に、状態を確定し、モード切り替え監視の判定を行う
                                                SetChangeJudgeModeFlag(ref orderData, evt, ref screenEvent);

                                                // The GUID is stored whether or not the bulk-upload
                                                // XML exists.
                                                orderData.orderData.EZQA_orderGUID = evt.EZQA_orderGUID;

                                                if (File.Exists(evt.EZQA_orderBlkPath))
                                                {
                                                    // XMLFile2Struct fills orderData.orderData.EZQA_Blk
                                                    // from the file through an out parameter. Without
                                                    // the file, EZQA_Blk is left unchanged and only a
                                                    // log line is written.
                                                    ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLFile2Struct<BulkuploadXml>(evt.EZQA_orderBlkPath, out orderData.orderData.EZQA_Blk);
                                                    m_OrderLog.LogToMemory(LOG_INFO.ORDER, String.Format("[{0}]一括アップロード用のXMLが見つかった : {0}", evt.EZQA_orderBlkPath));
                                                }
                                                else
                                                {
                                                    m_OrderLog.LogToMemory(LOG_INFO.ORDER, String.Format("[{0}]一括アップロード用のXMLが見つからない : {0}", evt.EZQA_orderBlkPath));
                                                }

                                            }
                                            else if (evt.Frame_No == 1 && evt.Piece_ID > 1)
                                            {
                                                //後続ピースがあった場合、1 ピース目のジャッジ方式に合わせる
                                                Piece_Info info = new Piece_Info();
                                                // The first frame of every later piece rewrites that
                                                // piece's stored judge mode to dispData.JudgeMode,
                                                // which piece 1 set. For example, if piece 2 was
                                                // stored with BUFFER and piece 1 chose another mode,
                                                // piece 2 is updated to piece 1's mode.
                                                string sOrder_No;
                                                m_ManageOrderData.selectPiece_InfoToStruct(evt.Order_ID, evt.Piece_ID, out sOrder_No, ref info);
                                                // The log line records the old stored mode and the
                                                // new one before the overwrite, so the change can be
                                                // traced.
                                                m_OrderLog.LogToMemory(2, String.Format("[CHANGE_JUDGE_MODE][{0}]  {1} ピース目のジャッジ方式を 1 ピース目のジャッジ方式に合わせる  JudgeMode : {2} ⇒ {3}", sOrder_No, evt.Piece_ID, (eAcquireItemJudgeMode)info.m_FJudgeMode, orderData.dispData.JudgeMode));
                                                info.m_FJudgeMode = (uint)orderData.dispData.JudgeMode;
                                                // The updated Piece_Info is written back under the
                                                // order number returned by selectPiece_InfoToStruct.
                                                m_ManageOrderData.UpdatePiece_Info(evt.Order_ID, sOrder_No, evt.Piece_ID, info);
                                            }
                                            registWholeStatus(orderData, opeScrnVal);  //*全体情報のアップデートはここだけにする

                                            // Frame_Amount is added once per piece, on its frame
                                            // 1, using the frame data stored in evtData. For
                                            // example, pieces of 12 and 8 frames give
                                            // TotalFrameCount 12, then 20.
                                            if (orderData.evtData.Frame_No == 1)
                                            {
                                                orderData.orderData.TotalFrameCount += orderData.evtData.Frame_Amount;
                                            }
                                            // The JUDGE progress display is decided only for
                                            // orders whose register kind is not JUDGE, and it is
                                            // hidden for the buffer judge mode. For JUDGE orders
                                            // the flag is left as it was.
                                            if (orderData.orderData.Order_Register_Kind != (uint)eOrderDataJudge_OrderKind.JUDGE)
                                            {
                                                //バッファモードの時は青画面上の情報は出さない
                                                if (orderData.evtData.JudgeMode == eAcquireItemJudgeMode.BUFFER)
                                                {
                                                    orderData.dispData.JUDGE.dispFlag = false;
                                                }
                                                else
                                                {
                                                    orderData.dispData.JUDGE.dispFlag = true;
                                                }
                                            }

                                            // FAD orders have high priority disabled on the
                                            // screen. The flag is only ever set here, never
                                            // cleared.
                                            if (orderData.orderData.IsFAD)
                                            {
                                                orderData.dispData.HighPriorityDisableFlg = true;
                                            }

                                            // The progress maximum grows as pieces arrive, and the
                                            // current value is reset to 0 on every registered
                                            // frame.
                                            orderData.dispData.JUDGE.maxValue = (int)orderData.orderData.TotalFrameCount;   //取得画像数
                                            orderData.dispData.JUDGE.value = 0;

                                            // The order's stored info is read to find out whether
                                            // a label is printed after output.
                                            Order_Info eventOrder = new Order_Info();
                                            m_ManageOrderData.selectOrder_InfoToStruct(orderData.evtData.Order_ID, out eventOrder);

                                            //後出力のラベルのオン、オフの取得
                                            UInt32 OutLabelSw = 0;
                                            // All five conditions must hold. The count checks come
                                            // before each [0] index, so if any list is empty
                                            // OutLabelSw stays 0.
                                            if (eventOrder.m_VMediaOut_Info.Count > 0 &&
                                                eventOrder.m_VMediaOut_Info[0].m_FOutMediaSw == 1 &&
                                                eventOrder.m_VMediaOut_Info[0].m_VLabel_Info.Count > 0 &&
                                                eventOrder.m_VMediaOut_Info[0].m_VOutMeidaLaunch.Count > 0 &&
                                                eventOrder.m_VMediaOut_Info[0].m_VOutMeidaLaunch[0] == 1)
                                            {
                                                OutLabelSw = eventOrder.m_VMediaOut_Info[0].m_VLabel_Info[0].m_FOutLabelSw;
                                            }

                                            // The index icon is shown if either the index output
                                            // switch is on or the label switch found above is 1.
                                            if (orderData.orderData.OutIndexSw == eOnOff.ON || OutLabelSw == 1)
                                            {
                                                orderData.dispData.isIndexIcon = eIsIndexPrintEnabled.ON;
                                            }

                                            if (OutLabelSw == 1)
                                            {
                                                orderData.dispData.PRINT.dispFlag = true;
                                            }

                                            // The display is refreshed before correction is
                                            // requested, so the screen shows the new frame count
                                            // even if the request fails.
                                            disp_0x0010(orderData, ref screenEvent, false);
                                            m_OrderLog.LogToMemory(2, "[" + orderData.orderData.Order_No_Disp + "] 自動補正計算開始 : PieceID = " + orderData.evtData.Piece_ID + " : FrameNo = " + orderData.evtData.Frame_No);

                                            // Correction starts right away for this frame. A
                                            // failed request queues a PRC_CANCEL_ORDER, and the
                                            // state still moves to NORMAL/PROCESSING below.
                                            if (!mathCorrParam(orderData.evtData.Order_ID, orderData.orderData.Order_No_Disp, orderData.evtData.Piece_ID, orderData.evtData.Frame_No, orderData))
                                            {
                                                //補正開始コマンドの送信に失敗した場合
                                                EventMessageOrderID eventChange = new EventMessageOrderID();
                                                eventChange.MessageID = EvtMsg.PRC_CANCEL_ORDER;
                                                eventChange.Order_ID = orderData.evtData.Order_ID;
                                                m_Queue.EnqueueEvent(eventChange);
                                            }

                                            changeState(2, 0, eOrderState.ACQUIRE_IMAGE_NORMAL, ref orderData);
                                            changeState(3, 0, eOrderState.ACQUIRE_IMAGE_NORMAL_PROCESSING, ref orderData);
                                        }

                                    }
                                    else if (messageID == EvtMsg.NHF_PLUS_ORDER_RECEIVED)
                                    {
                                        //大容量画像のケース CT対応で追加
                                        // 取得画像情報を受信
                                        EventMessageNhfPlusFrameInfo evt = (EventMessageNhfPlusFrameInfo)inEvent;

                                        // Follows the same steps as the NHF_PLUS_ORDER_START
                                        // branch, with three differences: no GUID or bulk-upload
                                        // XML is read, reserve orders skip the label and display
                                        // block, and no correction is requested here. Correction
                                        // for these frames is started per piece by
                                        // NHF_PLUS_PIECE_INFO in ACQUIRE_IMAGE_NORMAL.
                                        if (chekcHDFreeSpace(wholeData, opeScrnVal, ref orderData, evt, ref screenEvent))
                                        {
                                            // As in the start branch, the global flag stops the
                                            // frame from being registered.
                                            if (commonGlobal.ErrAttnHDCheckSemaphoreDispFlg)
                                            {
                                                break;
                                            }

                                            registAcquireItemTbl(ref orderData, evt);

                                            if (evt.Frame_No == 1 && evt.Piece_ID == 1)
                                            {
                                                // 「取得進行中」はじめて取得画像群を受信した際に、状態を確定し、モード切り替え監視の判定を行う
                                                SetChangeJudgeModeFlag(ref orderData, evt, ref screenEvent);
                                            }
                                            else if (evt.Frame_No == 1 && evt.Piece_ID > 1)
                                            {
                                                //後続ピースがあった場合、1 ピース目のジャッジ方式に合わせる
                                                Piece_Info info = new Piece_Info();
                                                string sOrder_No;
                                                m_ManageOrderData.selectPiece_InfoToStruct(evt.Order_ID, evt.Piece_ID, out sOrder_No, ref info);
                                                m_OrderLog.LogToMemory(2, String.Format("[CHANGE_JUDGE_MODE][{0}]  {1} ピース目のジャッジ方式を 1 ピース目のジャッジ方式に合わせる  JudgeMode : {2} ⇒ {3}", sOrder_No, evt.Piece_ID, (eAcquireItemJudgeMode)info.m_FJudgeMode, orderData.dispData.JudgeMode));
                                                info.m_FJudgeMode = (uint)orderData.dispData.JudgeMode;
                                                m_ManageOrderData.UpdatePiece_Info(evt.Order_ID, sOrder_No, evt.Piece_ID, info);
                                            }
                                            // This is the other call to registWholeStatus, made
                                            // after the frame is registered, as in the start
                                            // branch.
                                            registWholeStatus(orderData, opeScrnVal);   //*全体情報のアップデートはここだけにする

                                            if (orderData.evtData.Frame_No == 1)
                                            {
                                                orderData.orderData.TotalFrameCount += orderData.evtData.Frame_Amount;
                                            }
                                            if (orderData.orderData.Order_Register_Kind != (uint)eOrderDataJudge_OrderKind.JUDGE)
                                            {
                                                //バッファモードの時は青画面上の情報は出さない
                                                if (orderData.evtData.JudgeMode == eAcquireItemJudgeMode.BUFFER)
                                                {
                                                    orderData.dispData.JUDGE.dispFlag = false;
                                                }
                                                else
                                                {
                                                    orderData.dispData.JUDGE.dispFlag = true;
                                                }
                                            }

                                            if (orderData.orderData.IsFAD)
                                            {
                                                orderData.dispData.HighPriorityDisableFlg = true;
                                            }

                                            orderData.dispData.JUDGE.maxValue = (int)orderData.orderData.TotalFrameCount;   //取得画像数
                                            orderData.dispData.JUDGE.value = 0;

                                            // For reserve orders the label lookup and the
                                            // disp_0x0010 refresh are skipped entirely, so this
                                            // message does not update their screen.
                                            if (!orderData.orderData.IsReserveOrder)
                                            {
                                                Order_Info eventOrder = new Order_Info();
                                                m_ManageOrderData.selectOrder_InfoToStruct(orderData.evtData.Order_ID, out eventOrder);

                                                //後出力のラベルのオン、オフの取得
                                                UInt32 OutLabelSw = 0;
                                                if (eventOrder.m_VMediaOut_Info.Count > 0 &&
                                                    eventOrder.m_VMediaOut_Info[0].m_FOutMediaSw == 1 &&
                                                    eventOrder.m_VMediaOut_Info[0].m_VLabel_Info.Count > 0 &&
                                                    eventOrder.m_VMediaOut_Info[0].m_VOutMeidaLaunch.Count > 0 &&
                                                    eventOrder.m_VMediaOut_Info[0].m_VOutMeidaLaunch[0] == 1)
                                                {
                                                    OutLabelSw = eventOrder.m_VMediaOut_Info[0].m_VLabel_Info[0].m_FOutLabelSw;
                                                }

                                                if (orderData.orderData.OutIndexSw == eOnOff.ON || OutLabelSw == 1)
                                                {
                                                    orderData.dispData.isIndexIcon = eIsIndexPrintEnabled.ON;
                                                }

                                                if (OutLabelSw == 1)
                                                {
                                                    orderData.dispData.PRINT.dispFlag = true;

                                                    // This count check covers the extra [0] read that
                                                    // this branch needs for the label repeat count. If
                                                    // the list is empty, PRINT.maxValue is left
                                                    // unchanged.
                                                    if (eventOrder.m_VMediaOut_Info[0].m_VLabel_Info[0].m_VOutLabelRept.Count > 0)
                                                    {
                                                        // The first entry of m_VOutLabelRept becomes the
                                                        // PRINT progress maximum. For example, a stored
                                                        // value of 3 gives a maximum of 3.
                                                        orderData.dispData.PRINT.maxValue = (int)eventOrder.m_VMediaOut_Info[0].m_VLabel_Info[0].m_VOutLabelRept[0];
                                                    }
                                                }

                                                disp_0x0010(orderData, ref screenEvent, false);
                                            }


                                            // The state is advanced even for reserve orders, which
                                            // had no display refresh above.
                                            changeState(2, 0, eOrderState.ACQUIRE_IMAGE_NORMAL, ref orderData);
                                            changeState(3, 0, eOrderState.ACQUIRE_IMAGE_NORMAL_PROCESSING, ref orderData);

                                        }

                                    }
                                    else if (messageID == EvtMsg.PRC_COMM_ERROR)
                                    {
                                        //CT対応で追加
                                        stateACQUIRE_IMAGE_EVENT_IN_PROCESS_ORDER_DELETE_COMPLETION(ref orderData, ref screenEvent);

                                        // After the order data has been cleared or shown as
                                        // cancelled, the whole-data state is set to WK_START
                                        // through the CONTROL_BASE message.
                                        changeWholeState(EvtMsg.CONTROL_BASE, orderData.evtData.Order_ID, orderData.orderData.Order_No_Disp, eWholeDataState.WK_START);

                                    }

                                    else if (messageID == EvtMsg.NKCIMGIFCS_CORRECTIMG_CANCEL_COMPLATE_OK)
                                    {
                                        // An OK cancel result before any frame has arrived also
                                        // finishes through the shared helper.
                                        stateACQUIRE_IMAGE_EVENT_IN_PROCESS_ORDER_DELETE_COMPLETION(ref orderData, ref screenEvent);
                                    }

                                    else if (messageID == EvtMsg.NHF_PLUS_ORDER_RECEIVE_COMPLETION)
                                    {
                                        //受信完了フレーム数確認部

                                        if (orderData.orderData.diskManagement.AcquireMesInfo.Count > 0)
                                        {
                                            // Receive completion in the start state moves the
                                            // order to ACQUIRE_IMAGE_COMPLETION only if at least
                                            // one acquisition message was recorded. Otherwise the
                                            // order stays in ACQUIRE_IMAGE_START.
                                            changeState(2, 0, eOrderState.ACQUIRE_IMAGE_COMPLETION, ref orderData);
                                        }
                                    }

                                    // Any other message in the start state is ignored.
                                    break;
                                }

                            // The normal state requests correction, handles reorders, and turns
                            // completion, error and cancel messages into follow-up events.
                            // Anything not listed is passed to the media handler.
                            case eOrderState.ACQUIRE_IMAGE_NORMAL:
                                {
                                    // Piece info starts correction for every frame of every
                                    // acquisition entry with that Piece_ID. These include frames
                                    // registered through NHF_PLUS_ORDER_RECEIVED, which did not
                                    // request correction themselves.
                                    if (messageID == EvtMsg.NHF_PLUS_PIECE_INFO)
                                    {
                                        EventMessageNhfPlusPieceInfo evt = (EventMessageNhfPlusPieceInfo)inEvent;
                                        uint pieceID = evt.Piece_ID;

                                        //ピース内の全画像について計算開始
                                        for (int cCnt = 0; cCnt < orderData.acquireTbl.Count; cCnt++)
                                        {
                                            if (orderData.acquireTbl[cCnt].Piece_ID == pieceID)
                                            {
                                                for (int dCnt = 0; dCnt < orderData.acquireTbl[cCnt].item.Count; dCnt++)
                                                {
                                                    // The correction request uses the event's Order_ID,
                                                    // while a failure queues a cancel under the order's
                                                    // stored evtData.Order_ID.
                                                    string sOrder_ID = evt.Order_ID;
                                                    uint frameNo = orderData.acquireTbl[cCnt].item[dCnt].Frame_No;
                                                    m_OrderLog.LogToMemory(2, "[" + orderData.orderData.Order_No_Disp + "] 自動補正計算開始 : PieceID = " + pieceID + " : FrameNo = " + frameNo);

                                                    // Each failed frame queues its own PRC_CANCEL_ORDER.
                                                    // For example, three failed frames put three cancel
                                                    // events on m_Queue.
                                                    if (!mathCorrParam(sOrder_ID, orderData.orderData.Order_No_Disp, pieceID, frameNo, orderData))
                                                    {
                                                        //補正開始コマンドの送信に失敗した場合
                                                        EventMessageOrderID eventChange = new EventMessageOrderID();
                                                        eventChange.MessageID = EvtMsg.PRC_CANCEL_ORDER;
                                                        eventChange.Order_ID = orderData.evtData.Order_ID;
                                                        m_Queue.EnqueueEvent(eventChange);
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    else if (messageID == EvtMsg.REORDER_CORRECT_EXCUTE)
                                    {
                                        // Unlike the start-state reorder path, this one does not
                                        // check whether the first table item is a reorder, and it
                                        // leaves the state unchanged.
                                        EventMessageReorder evt = (EventMessageReorder)inEvent;

                                        //計算開始
                                        for (int cCnt = 0; cCnt < orderData.acquireTbl.Count; cCnt++)
                                        {
                                            if (orderData.acquireTbl[cCnt].Piece_ID == evt.Piece_ID)
                                            {
                                                for (int dCnt = 0; dCnt < orderData.acquireTbl[cCnt].item.Count; dCnt++)
                                                {
                                                    if (orderData.acquireTbl[cCnt].item[dCnt].Frame_No == evt.Frame_No)
                                                    {
                                                        // As above, the break leaves only the frame loop, so
                                                        // each acquisition entry with the same Piece_ID has
                                                        // its first matching frame marked.
                                                        orderData.acquireTbl[cCnt].item[dCnt].state = eAcquireItemState.CALCULATING;
                                                        orderData.acquireTbl[cCnt].item[dCnt].orderType = eOrderDataJudge_OrderType.REORDER;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        m_OrderLog.LogToMemory(LOG_INFO.ORDER, string.Format("[{0}]リオーダー用再計算要求 : Piece_ID = {1} : Frame_NO = {2}",
                                                orderData.orderData.Order_No_Disp, evt.Piece_ID, evt.Frame_No));

                                        //補正
                                        if (!mathCorrParam(orderData.evtData.Order_ID, orderData.orderData.Order_No_Disp, evt.Piece_ID, evt.Frame_No, orderData))
                                        {
                                            //補正開始コマンドの送信に失敗した場合
                                            EventMessageOrderID eventChange = new EventMessageOrderID();
                                            eventChange.MessageID = EvtMsg.PRC_CANCEL_ORDER;
                                            eventChange.Order_ID = orderData.evtData.Order_ID;
                                            m_Queue.EnqueueEvent(eventChange);
                                        }
                                    }

                                    else if (messageID == EvtMsg.NHF_PLUS_ORDER_RECEIVE_COMPLETION || messageID == EvtMsg.NHF_PLUS_ORDER_ERROR)
                                    {
                                        //画像取得完了イベント
                                        if (orderData.orderData.IsReserveOrder)
                                        {
                                            //「OnePass.xml」を作成
                                            //ProcDetectOrder をみて作成する
                                            ProcDetectOrder_Reserve(ref orderData, orderData.orderData.evNPDetOrder, false);

                                            // For a reserve order, completion and order error are
                                            // treated alike: the one-pass data is rebuilt from the
                                            // stored evNPDetOrder, and the one-pass processor is
                                            // then told the reorder scan is complete.
                                            EventReaserveOrder evt = new EventReaserveOrder();
                                            evt.MessageID = EvtMsg.ONEPASS_REORDERED_SCAN;              //ワンパスXMLを更新
                                            evt.Order_ID = orderData.orderData.Order_ID;
                                            evt.iScanStatus = (int)eReserveScan.reorderCompletion;
                                            m_OnePassProc.EnqueueEvent(evt, false);
                                        }
                                        else
                                        {
                                            // For an order that is not a reserve order, completion
                                            // or error queues a PRC_CANCEL_ORDER and sets the
                                            // whole-data state to WK_START.
                                            EventMessageOrderID eventChange = new EventMessageOrderID();
                                            eventChange.MessageID = EvtMsg.PRC_CANCEL_ORDER;
                                            eventChange.Order_ID = orderData.evtData.Order_ID;
                                            m_Queue.EnqueueEvent(eventChange);

                                            //遠隔処理機能を毒用リストから削除するなどのオーダー処理完了時の最終的な後始末を行ってねというイベント
                                            changeWholeState(EvtMsg.CONTROL_BASE, orderData.evtData.Order_ID, orderData.orderData.Order_No_Disp, eWholeDataState.WK_START);
                                        }
                                    }
                                    else if (messageID == EvtMsg.PRC_CANCEL_ORDER || messageID == EvtMsg.NKCIMGIFCS_CANCEL_COMPLETION)
                                    {
                                        //中止XMLを作成する
                                        setCancelXml(orderData);

                                        // The top-of-method abort has already been requested for
                                        // these same messages. Here the cancel XML is written, and
                                        // Order_Memory is set to 1 only when the end mark is 0.
                                        if (orderData.acquireTblEndMark == 0)
                                        {
                                            //中止回数の更新
                                            orderData.orderData.Order_Memory = 1;
                                        }

                                        // The order moves to ACQUIRE_IMAGE_COMPLETION and waits
                                        // there for the cancel-completion result, which that case
                                        // handles.
                                        changeState(2, 0, eOrderState.ACQUIRE_IMAGE_COMPLETION, ref orderData);
                                    }

                                    else if (messageID == EvtMsg.NKCIMGIFCS_CORRECTIMG_CANCEL_COMPLATE_OK)
                                    {
                                        // 中断
                                        stateACQUIRE_IMAGE_EVENT_IN_PROCESS_ORDER_DELETE_COMPLETION(ref orderData, ref screenEvent);
                                    }
                                    else if (messageID == EvtMsg.PRC_COMM_ERROR)
                                    {
                                        // judgeTbl.Count decides the outcome of a communication
                                        // error. With no judgement results the order is cancelled
                                        // and set to WK_START. With at least one result,
                                        // PRC_COMPLETION_ORDER is queued instead.
                                        if (orderData.judgeTbl.Count == 0)
                                        {
                                            //計算が一つも終わっていないのにコントローラ側が終了してしまった
                                            //常に計算が成功しているかを確認する
                                            EventMessageOrderID eventChange = new EventMessageOrderID();
                                            eventChange.MessageID = EvtMsg.PRC_CANCEL_ORDER;
                                            eventChange.Order_ID = orderData.evtData.Order_ID;
                                            m_Queue.EnqueueEvent(eventChange);

                                            //遠隔処理機能を毒用リストから削除するなどのオーダー処理完了時の最終的な後始末を行ってねというイベント
                                            changeWholeState(EvtMsg.CONTROL_BASE, orderData.evtData.Order_ID, orderData.orderData.Order_No_Disp, eWholeDataState.WK_START);

                                        }
                                        else
                                        {
                                            // The completion message goes through m_Queue like the
                                            // cancel message does, so it is handled later rather
                                            // than inside this call.
                                            EventMessageOrderID eventChange = new EventMessageOrderID();
                                            eventChange.MessageID = EvtMsg.PRC_COMPLETION_ORDER;
                                            eventChange.Order_ID = orderData.evtData.Order_ID;
                                            m_Queue.EnqueueEvent(eventChange);
                                        }
                                    }
                                    else
                                    {
                                        // Every message not matched above in this state goes to
                                        // the media handler. Note that wholeData comes before
                                        // opeScrnVal in that call's argument order.
                                        stateMachine_ACQUIRE_IMAGE_MEDIA(messageID, inEvent, ref orderData, ref screenEvent, wholeData, opeScrnVal);
                                    }
                                    break;

                                }


                            /****************************************
                             * ACQUIRE_IMAGE_COMPLETION    状態01【取得画像】状態02【画像受信完了】*
                             ******************************************/
                            case eOrderState.ACQUIRE_IMAGE_COMPLETION:
                                {
                                    // In the completion state, an OK cancel result first fills in
                                    // the size shown for the order, then finishes it through the
                                    // shared helper.
                                    if (messageID == EvtMsg.NKCIMGIFCS_CORRECTIMG_CANCEL_COMPLATE_OK)
                                    {
                                        if (orderData.acquireTbl.Count > 0)
                                        {
                                            // Only the first acquisition entry's IsEditImageLoad
                                            // decides which source is used for the size.
                                            if (orderData.acquireTbl[0].IsEditImageLoad == 1)
                                            {
                                                //オーダー番号に紐づく各版版の編集元画像の合計サイズを計算 
                                                orderData.dispData.Size = getEditImageFolderSize(orderData.evtData.Order_ID);
                                            }
                                            else
                                            {
                                                // The database total is read only when no size is
                                                // set yet, and it is divided by 1024 twice. For
                                                // example, 10485760 becomes 10.
                                                if (orderData.dispData.Size == 0)
                                                {
                                                    orderData.dispData.Size = m_dbFunc.getTotalFileSize(orderData.evtData.Order_ID) / 1024 / 1024;
                                                }
                                            }
                                        }

                                        // A print error is recorded as a completed route in the
                                        // result before the order is finished.
                                        if (orderData.printError == true)
                                        {
                                            orderData.dispData.resultProcessing = eOpeScreenOrderResultProcessing.OPNSCRN_ORDER_OPE_ROUTE_COMPLITE;
                                        }

                                        stateACQUIRE_IMAGE_EVENT_IN_PROCESS_ORDER_DELETE_COMPLETION(ref orderData, ref screenEvent);
                                    }

                                    else if (messageID == EvtMsg.COM_DETECT_ORDER_CORRECT_CMP)
                                    {
                                        // Correction completion maps the processing status:
                                        // UNCORRECTED becomes CORRECTED, CORRECT_AFTER_CORRECTED
                                        // is kept, and any other status becomes CORRECT_END. The
                                        // display status is set to match in each case.
                                        if (orderData.dispData.status_Proc == eOpeScreenOrderStatus.OPNSCRR_ORDER_ST_UNCORRECTED)
                                        {
                                            orderData.dispData.status_Disp = eOpeScreenOrderStatus.OPNSCRR_ORDER_ST_CORRECTED;
                                            orderData.dispData.status_Proc = eOpeScreenOrderStatus.OPNSCRR_ORDER_ST_CORRECTED;
                                        }
                                        else if (orderData.dispData.status_Proc == eOpeScreenOrderStatus.OPNSCRR_ORDER_ST_CORRECT_AFTER_CORRECTED)
                                        {
                                            orderData.dispData.status_Disp = eOpeScreenOrderStatus.OPNSCRR_ORDER_ST_CORRECT_AFTER_CORRECTED;
                                            orderData.dispData.status_Proc = eOpeScreenOrderStatus.OPNSCRR_ORDER_ST_CORRECT_AFTER_CORRECTED;
                                        }
                                        else
                                        {
                                            orderData.dispData.status_Disp = eOpeScreenOrderStatus.OPNSCRR_ORDER_ST_CORRECT_END;
                                            orderData.dispData.status_Proc = eOpeScreenOrderStatus.OPNSCRR_ORDER_ST_CORRECT_END;
                                        }


                                        // Whether the judge mode may be changed is recalculated
                                        // from the finished order before the screen is refreshed.
                                        orderData.dispData.IsEnableChangeJudgeMode = CheckEnableChangeJudgeMode(orderData);
                                        disp_0x0010(orderData, ref screenEvent, true);

                                        //大容量画像の処理が終わったら
                                        CNhfPlusImageSize evt = new CNhfPlusImageSize();
                                        // A CNhfPlusImageSize request carrying the order ID and
                                        // display number is put on the sub-thread queue, so that
                                        // work runs outside this call.
                                        evt.Order_ID = orderData.orderData.Order_ID;
                                        evt.Order_No_Disp = orderData.orderData.Order_No_Disp;
                                        m_orderSubThread.EnqueueEvent(evt, true);

                                    }

                                    else if (messageID == EvtMsg.NHF_PLUS_ORDER_RECEIVE_COMPLETION && !orderData.orderData.IsReserveOrder)
                                    {
                                        // Completion for an order that is not a reserve order
                                        // cancels it in two cases: when an inp-I cancel frame
                                        // above 0 was requested, or when the global disk-check
                                        // flag is set. Otherwise the message is ignored.
                                        if (orderData.orderData.inpIInfo.IsInpIFlg && orderData.orderData.inpIInfo.InpCancel_ReqFrameNo > 0)
                                        {
                                            EventMessageOrderID eventChange = new EventMessageOrderID();
                                            eventChange.MessageID = EvtMsg.PRC_CANCEL_ORDER;
                                            eventChange.Order_ID = orderData.evtData.Order_ID;
                                            m_Queue.EnqueueEvent(eventChange);
                                            changeWholeState(EvtMsg.CONTROL_BASE, orderData.evtData.Order_ID, orderData.orderData.Order_No_Disp, eWholeDataState.WK_START);
                                        }

                                        else if (commonGlobal.ErrAttnHDCheckSemaphoreDispFlg)
                                        {
                                            // This branch does the same as the inp-I branch: it
                                            // queues a cancel and sets the whole-data state to
                                            // WK_START.
                                            EventMessageOrderID eventChange = new EventMessageOrderID();
                                            eventChange.MessageID = EvtMsg.PRC_CANCEL_ORDER;
                                            eventChange.Order_ID = orderData.evtData.Order_ID;
                                            m_Queue.EnqueueEvent(eventChange);
                                            changeWholeState(EvtMsg.CONTROL_BASE, orderData.evtData.Order_ID, orderData.orderData.Order_No_Disp, eWholeDataState.WK_START);
                                        }
                                    }

                                    break;
                                }
                            /****************************************
                             * ACQUIRE_IMAGE_CANCEL        状態01【取得画像】状態02【取得中断】     *
                             ******************************************/
                            case eOrderState.ACQUIRE_IMAGE_CANCEL:
                                // In the cancel state every message is ignored.
                                break;
                        }
                    }
                    #endregion
                    // Ends the ACQUIRE_IMAGE case. The abort at the top of the method is the only
                    // action taken outside it.
                    break;
            }
        }

        /// <summary>
        /// Ends an order in acquisition. It writes the cancel XML first. When acquireTblEndMark is
        /// 0 it then deletes all in-memory data for the order; for any other value it shows the
        /// order through disp_0x0012 with the cancel reason. Finally it calls ChangeXMLExtension on
        /// the same order record. It is used by the OK cancel results in every level-2 state that
        /// handles them, and by the start-state communication error.
        /// </summary>
        void stateACQUIRE_IMAGE_EVENT_IN_PROCESS_ORDER_DELETE_COMPLETION(ref tOrderData orderData, ref List<object> screenEvent)
        {
            // The cancel XML is written before the data is deleted. The START case checks for this
            // Cancel.xml path when the next message arrives for the order.
            setCancelXml(orderData); //キャンセルXMLを作成する


            // --------------------- 停止データの場合、オーダー削除前に中断中の取得データを削除  -------------------->>
            if (orderData.acquireTblEndMark == 0)
            {
                //メモリ上の情報を削除
                DeleteAllData(orderData.evtData.Order_ID, orderData.orderData.Order_No_Disp, ref screenEvent, ref orderData);
            }
            else
            {
                //中断として表示して削除
                disp_0x0012(
                    ref orderData,
                    ref screenEvent,
                    true,
                    eOpeScreenOrderResultReason.OPNSCRN_ORDER_R_REASON_CANCEL);
            }
            // ------------------------------- ここまで  -------------------------------<<


            //一括アップロード用XML準備により取得済み可変XML,v.DPEKeiyakuXMLの変化した値を取得待ちXML,v.DPEKeiyakuXMLに反映する操作機能追加
            ChangeXMLExtension(ref orderData);
        }

    }
}
