/*
 * Keeps the judge, media output and print order tables in the whole-machine data in step with
 * state-change events, and decides which orders move forward. A registration method first lets its
 * change method update an existing entry; an unknown order is appended, and then the table is
 * rebuilt in acqImage order. Check methods scan a table and promote waiting entries, and request
 * methods enqueue one event on m_Queue per in-progress entry. The media output error paths reload
 * acquired orders, mark matching entries, stop the media output loop and start a timeout timer. A
 * separate routine resets correction-issue acquisition items of normal print orders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Drawing.Imaging;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.ManageAPCM;
using System.ServiceProcess;

namespace ZENROTIX.Controller.ManageOrder
{
    /// <summary>
    /// WholeMachine
    /// </summary>
    public partial class WholeStateMachine
    {
        #region --- Proc
        #region Albumの状態変化時処理
        /// <summary>
        /// Loads the order by ID and, for normal print orders, returns correction-issue acquisition
        /// items to CALCULATION_END when they lie beyond the album's last received frame. Positions
        /// are compared as one packed number, piece ID × 10000 + frame number, so the piece
        /// outranks the frame. For example, last received piece 2 frame 15 gives 20015. An item at
        /// piece 2 frame 16 gives 20016 and is reset, while one at piece 2 frame 3 (20003) keeps
        /// its state. This ordering holds only while frame numbers stay below 10000.
        /// </summary>
        private void procAlbumStatusChange(string Order_ID)
        {
            //自身をコピー
            tOrderData orderData;
            // The load sits outside the try block, so an exception thrown while loading reaches
            // the caller; only failures in the scan below are logged here. When the load returns
            // false, the && stops before orderData is read and nothing is scanned.
            bool BoolSts = OrderDataAcc.LoadOrderData(Order_ID, out orderData);

            try
            {
                //プリントオーダであれば
                if ((BoolSts == true) && (orderData.orderData.Printtype == (uint)ePrintCategory.NORMAL))
                {
                    //----------------------------------
                    //物理コマ番号化
                    //----------------------------------
                    uint lastRecvFrameNo;                       // 連係フレーム番号（物理コマ化済み）

                    //ALBUMでの最後の連係コマ番号を求める :物理コマ化
                    lastRecvFrameNo = (orderData.AlbumLastRecvPieceID * 10000) + orderData.AlbumlastRecvFrameNo;

                    //物理コマの更新確認
                    if (orderData.AlbumLastRecvPieceID > 0)
                    {
                        //----------------------------------
                        //物理コマ番号での比較
                        //----------------------------------
                        for (int dpOrderCnt = 0; dpOrderCnt < orderData.acquireTbl.Count; dpOrderCnt++)
                        {
                            //Order item毎
                            for (int dpOrderItemCnt = 0; dpOrderItemCnt < orderData.acquireTbl[dpOrderCnt].item.Count; dpOrderItemCnt++)
                            {
                                //取得デバイスが修正用Prtで作成した"修正データ"であれば..
                                if (orderData.acquireTbl[dpOrderCnt].item[dpOrderItemCnt].state == eAcquireItemState.CORRECTION_ISSUE)
                                {
                                    uint currentFrameNo;

                                    //物理コマ番号
                                    currentFrameNo = (orderData.acquireTbl[dpOrderCnt].Piece_ID * 10000) + orderData.acquireTbl[dpOrderCnt].item[dpOrderItemCnt].Frame_No;


                                    //修正データが連係以降であれば、通常印刷へ戻す
                                    if (lastRecvFrameNo < currentFrameNo)
                                    {
                                        //----------------------------------
                                        //取得管理テーブルステータス変更
                                        //----------------------------------
                                        orderData.acquireTbl[dpOrderCnt].item[dpOrderItemCnt].state = eAcquireItemState.CALCULATION_END;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // With no album piece received yet (piece ID 0) there is no frame to
                        // compare against, so every correction-issue item of the first acquisition
                        // entry only is reset; later entries keep their state. The count check
                        // avoids indexing acquireTbl[0] on an empty table.
                        if (orderData.acquireTbl.Count > 0)
                        {
                            //＜通常印画終了後＞
                            for (int i = 0; i < orderData.acquireTbl[0].item.Count; i++)
                            {
                                //取得デバイスが修正用Prtで作成した"修正データ"であれば..
                                if (orderData.acquireTbl[0].item[i].state == eAcquireItemState.CORRECTION_ISSUE)
                                {
                                    //通常印刷へ戻す
                                    orderData.acquireTbl[0].item[i].state = eAcquireItemState.CALCULATION_END;
                                }
                            }
                        }
                    }

                }
            }
            catch (Exception e)
            {
                // The message and exception type go to the in-memory order log, followed by the
                // stack trace; the method then returns normally, so the caller sees no failure.
                m_OrderLog.LogToMemory((int)LogMsg.LogId.ERROR, "procAlbumStatusChange() : " + e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
            }

        }

        #endregion

        #region ジャッジ状態処理
        /// <summary>
        /// Returns false only when the judge entry whose Order_ID equals wholeData.JudgeProcOrder
        /// is still in the JUDGE state. An empty table, no matching entry, or a match in any other
        /// state all give true. Only the first matching entry is looked at, because the loop breaks
        /// on it whatever its state.
        /// </summary>
        private bool checkJudgeEnd(ref tWholeData wholeData)
        {
            bool ret = true;
            if (wholeData.judge.Count > 0)
            {
                for (int i = 0; i < wholeData.judge.Count; i++)
                {
                    if (wholeData.JudgeProcOrder == wholeData.judge[i].Order_ID)
                    {
                        if (wholeData.judge[i].state == eWholeDataState.JUDGE)
                        {
                            ret = false;
                        }
                        break;
                    }
                }
            }
            return ret;
        }
        //============================================================================
        //処理概要:オーダの状態遷移を行うのみです。プリント指示などは、ジャッジ状態を常態チェック
        //｢checkProcPrintOrder｣で行うことにしました。
        //
        //処理説明1:ジャッジ状態済みに移行するオーダを管理テーブルに登録する
        //
        //処理説明2:管理テーブルを作成順に並び替える
        //
        //特記事項        :
        //============================================================================        
        void registrationJudgeState(EventMessageChangeOrder eventMessage, ref tWholeData wholeData)
        {
            // changeJudgeState returns true when the order is already listed, having updated it in
            // place; only a false result leads to creating a new entry.
            bool ret = changeJudgeState(eventMessage.Order_ID,
                                        eventMessage.state,
                                        ref wholeData);
            //============================================================================
            //登録されていないID、かつ終了状態以外の状態へ変更
            //============================================================================
            if (ret == false)
            {
                tWholeData_JUDGE_ITEM tmpJudgeItem = new tWholeData_JUDGE_ITEM();
                tmpJudgeItem.Order_ID = eventMessage.Order_ID;
                switch (eventMessage.state)
                {
                    // A new entry that arrives already in one of the two judge-end states gets END
                    // as its previous state. Any other incoming state is stored as both the old
                    // and the current state.
                    case eWholeDataState.JUDGE_END_OLD_PRINT_END:
                    case eWholeDataState.JUDGE_END_OLD_PRINT_OUT_END:
                        tmpJudgeItem.oldState = setJudgeOldState(tmpJudgeItem, eWholeDataState.END);
                        break;
                    default:
                        tmpJudgeItem.oldState = setJudgeOldState(tmpJudgeItem, eventMessage.state);
                        break;
                }
                tmpJudgeItem.state = setJudgeState(tmpJudgeItem, eventMessage.state);
                tmpJudgeItem.priority = eventMessage.priority;

                tmpJudgeItem.Order_No_Disp = eventMessage.Order_No_Disp;

                List<tWholeData_JUDGE_ITEM> tmpJudge = new List<tWholeData_JUDGE_ITEM>();
                // The new entry is appended first so that the rebuild below can place it at its
                // position in acqImage order.
                wholeData.judge.Add(tmpJudgeItem);
                //組付け画像状態だけをチェック
                for (int acqCnt = 0; acqCnt < wholeData.acqImage.Count; acqCnt++)
                {
                    // The table is rebuilt by walking acqImage and, for each acquired order,
                    // taking the first judge entry with the same Order_ID. The result follows
                    // acqImage order, keeps one entry per order, and drops entries whose order is
                    // not in acqImage, including the new one if its order is absent there.
                    // Example: acqImage B, A with judge A, C, B gives judge B, A.
                    for (int jdgCnt = 0; jdgCnt < wholeData.judge.Count; jdgCnt++)
                    {
                        if (wholeData.acqImage[acqCnt].Order_ID == wholeData.judge[jdgCnt].Order_ID)
                        {
                            //登録
                            tmpJudge.Add(wholeData.judge[jdgCnt]);
                            break;
                        }
                    }
                }
                // The rebuilt list replaces the table, and because wholeData is passed by ref, the
                // caller's data holds the new list.
                wholeData.judge = tmpJudge;
            }
            // Every entry is traced, whether an existing entry was changed or a new one was added.
            for (int i = 0; i < wholeData.judge.Count; i++)
            {
                m_OrderLog.LogToMemory((int)LogMsg.LogId.TRACE, "[" + wholeData.judge[i].Order_No_Disp + "]" + "wholeData.judge[" + i.ToString() + "] : status=" + wholeData.judge[i].state.ToString());
            }
        }
        /// <summary>
        /// Updates the first judge entry with the given Order_ID and returns true, or returns false
        /// when none matches, including for an empty table. There are three cases. CANCEL always
        /// overwrites the current state and leaves oldState as it was. An entry already in a
        /// judge-end state keeps that state and only records a non-end incoming state as oldState.
        /// Otherwise the current state moves to oldState and the incoming state becomes current.
        /// </summary>
        private bool changeJudgeState(string Order_ID, eWholeDataState state, ref tWholeData wholeData)
        {
            bool ret = false;
            if (wholeData.judge.Count > 0)
            {
                for (int i = 0; i < wholeData.judge.Count; i++)
                {
                    if (wholeData.judge[i].Order_ID == Order_ID)
                    {
                        m_OrderLog.LogToMemory((int)LogMsg.LogId.TRACE, "[" + wholeData.judge[i].Order_No_Disp + "]" + "ジャッジデータステイト変更 : 新候補=[" + state.ToString() + "] : 旧=[" + wholeData.judge[i].state.ToString() + "]");

                        // CANCEL is checked first so that it can replace even a judge-end state.
                        if (state == eWholeDataState.CANCEL)
                        {
                            //キャンセル処理
                            wholeData.judge[i].state = setJudgeState(wholeData.judge[i], state);
                        }
                        else if (wholeData.judge[i].state == eWholeDataState.JUDGE_END_OLD_PRINT_END ||
                                 wholeData.judge[i].state == eWholeDataState.JUDGE_END_OLD_PRINT_OUT_END)
                        {
                            // A second judge-end state arriving for an entry that is already in
                            // one changes neither field, but the order still counts as found.
                            if (state != eWholeDataState.JUDGE_END_OLD_PRINT_END &&
                                state != eWholeDataState.JUDGE_END_OLD_PRINT_OUT_END)
                            {
                                //プリント処理完了
                                wholeData.judge[i].oldState = setJudgeOldState(wholeData.judge[i], state);
                            }
                        }
                        else
                        {
                            //プリント処理完了
                            wholeData.judge[i].oldState = setJudgeOldState(wholeData.judge[i], wholeData.judge[i].state);
                            // Example: an entry in JUDGE receiving JUDGE_END_OLD_PRINT_END ends
                            // with oldState JUDGE and state JUDGE_END_OLD_PRINT_END. A later
                            // non-end state then only updates oldState.
                            wholeData.judge[i].state = setJudgeState(wholeData.judge[i], state);
                        }

                        ret = true;
                        // This trace shows the requested state, which in the judge-end branch is
                        // not the state that was stored.
                        m_OrderLog.LogToMemory((int)LogMsg.LogId.TRACE, "[" + wholeData.judge[i].Order_No_Disp + "]" + "ジャッジデータステイト変更 : 新=[" + state.ToString() + "]");
                        break;
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Only logs the transition from the item's current oldState and returns the given state
        /// unchanged. The caller must assign the result, because the item is not modified here.
        /// </summary>
        private eWholeDataState setJudgeOldState(tWholeData_JUDGE_ITEM item, eWholeDataState state)
        {
            m_OrderLog.LogToMemory((int)LogMsg.LogId.DEBUG,
                                   string.Format("[{0}]WholeData.Judge.OldState変更 : OldState {1} => {2}",
                                                 item.Order_No_Disp,
                                                 item.oldState,
                                                 state));
            return state;
        }
        /// <summary>
        /// Same pattern for the current state: the log shows the item's state before the caller
        /// assigns the returned value.
        /// </summary>
        private eWholeDataState setJudgeState(tWholeData_JUDGE_ITEM item, eWholeDataState state)
        {
            m_OrderLog.LogToMemory((int)LogMsg.LogId.DEBUG,
                                   string.Format("[{0}]WholeData.Judge.state変更 : state {1} => {2}",
                                                 item.Order_No_Disp,
                                                 item.state,
                                                 state));
            return state;
        }
        #endregion ジャッジ状態処理
        #region 媒体出力状態処理
        /// <summary>
        /// Enqueues one MEDIA_OUTIMAGE_IMAGE_REQ event carrying the Order_ID for every media output
        /// entry in MEDIA_OUTPUT_IMAGE_REQ. The table is only read, so taking wholeData by value is
        /// enough. Calling it again while entries stay in that state enqueues them again.
        /// </summary>
        private void procJudgeListReqMedia(tWholeData wholeData)
        {
            if (wholeData.mediaOutImage.Count > 0)
            {
                for (int i = 0; i < wholeData.mediaOutImage.Count; i++)
                {
                    if (wholeData.mediaOutImage[i].state == eWholeDataState.MEDIA_OUTPUT_IMAGE_REQ)
                    {
                        EventMessageOrderID tmpMsg = new EventMessageOrderID();
                        tmpMsg.MessageID = EvtMsg.MEDIA_OUTIMAGE_IMAGE_REQ;
                        tmpMsg.Order_ID = wholeData.mediaOutImage[i].Order_ID;
                        m_Queue.EnqueueEvent(tmpMsg);
                    }
                }
            }
        }
        /// <summary>
        /// Moves the first media output entry that is waiting or already requested into
        /// MEDIA_OUTPUT_IMAGE_REQ and returns true; false means none was in either state. At most
        /// one entry changes per call. An entry already in REQ is assigned the same state again,
        /// which still logs and ends the scan, so a later waiting entry is not promoted while an
        /// earlier one is in REQ.
        /// </summary>
        private bool checkProcMediaOutImageOrder(ref tWholeData wholeData)
        {
            bool ret = false;
            if (wholeData.mediaOutImage.Count > 0)
            {
                for (int i = 0; i < wholeData.mediaOutImage.Count; i++)
                {
                    if (wholeData.mediaOutImage[i].state == eWholeDataState.MEDIA_OUTPUT_IMAGE_WAIT ||
                        wholeData.mediaOutImage[i].state == eWholeDataState.MEDIA_OUTPUT_IMAGE_REQ)
                    {
                        changeWholeStateMediaOutImageOrderState(wholeData, i, eWholeDataState.MEDIA_OUTPUT_IMAGE_REQ);//実行中
                        ret = true;
                        break;
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Returns true when any media output entry is in MEDIA_OUTPUT_IMAGE_REQ, and false for an
        /// empty table or when none is; nothing is changed.
        /// </summary>
        private bool checkProcessingMediaOutImageOrder(tWholeData wholeData)
        {
            bool ret = false;
            if (wholeData.mediaOutImage.Count > 0)
            {
                for (int i = 0; i < wholeData.mediaOutImage.Count; i++)
                {
                    if (wholeData.mediaOutImage[i].state == eWholeDataState.MEDIA_OUTPUT_IMAGE_REQ)
                    {
                        ret = true;
                        break;
                    }
                }
            }
            return ret;
        }

        //============================================================================
        //処理概要:媒体出力状態化を行う
        //          対象オーダーIDが存在しない場合は、オーダーを管理テーブルに登録する。
        //          対象オーダーIDが存在する場合は、状態を変更する
        //
        //処理説明1:存在チェック：createOrderDataIDの登録有無チェック
        //
        //処理説明2:有：状態変更処理
        //          無：オーダー状態を登録し、作成順に並び変える  
        //
        //特記事項        :
        //============================================================================        
        void registrationMediaOutImageState(EventMessageChangeOrder eventMessage, ref tWholeData wholeData)
        {
            // As with the judge table, an existing entry is updated in place and only an unknown
            // order is added. A new entry starts with the incoming state and priority, and its
            // oldState is not set here.
            bool ret = changeMediaOutImageState(eventMessage.Order_ID,
                                        eventMessage.state,
                                        ref wholeData);
            //============================================================================
            //登録されていないID、かつ終了状態以外の状態へ変更
            //============================================================================
            if (ret == false)
            {
                tWholeData_MEDIA_OUTIMAGE_ITEM tmpMediaOutImageItem = new tWholeData_MEDIA_OUTIMAGE_ITEM();
                tmpMediaOutImageItem.Order_ID = eventMessage.Order_ID;
                tmpMediaOutImageItem.state = eventMessage.state;
                tmpMediaOutImageItem.priority = eventMessage.priority;

                tmpMediaOutImageItem.Order_No_Disp = eventMessage.Order_No_Disp;

                List<tWholeData_MEDIA_OUTIMAGE_ITEM> tmpMediaOutImage = new List<tWholeData_MEDIA_OUTIMAGE_ITEM>();
                wholeData.mediaOutImage.Add(tmpMediaOutImageItem);
                //==========================================================
                //テーブルの並び替えはofflineON-LINEのオーダーだけをチェック
                //==========================================================
                for (int acqCnt = 0; acqCnt < wholeData.acqImage.Count; acqCnt++)
                {
                    // The rebuild follows acqImage order and keeps the first entry per acquired
                    // order; entries for orders not in acqImage are left out of the new table.
                    for (int mediaCnt = 0; mediaCnt < wholeData.mediaOutImage.Count; mediaCnt++)
                    {
                        if (wholeData.acqImage[acqCnt].Order_ID == wholeData.mediaOutImage[mediaCnt].Order_ID)
                        {
                            //登録
                            tmpMediaOutImage.Add(wholeData.mediaOutImage[mediaCnt]);
                            break;
                        }
                    }
                }
                // The debug trace lists the table before the rebuild and then the rebuilt list, so
                // dropped entries show up by comparing the two.
                m_OrderLog.LogToMemory((int)LogMsg.LogId.DEBUG, string.Format("[MEDIA_OUTIMAGE]  registrationMediaOutImageState() 変更したオーダー OrderID : {0}", eventMessage.Order_ID));
                for (int mediaCnt = 0; mediaCnt < wholeData.mediaOutImage.Count; mediaCnt++)
                {
                    m_OrderLog.LogToMemory((int)LogMsg.LogId.DEBUG, string.Format("[MEDIA_OUTIMAGE]  registrationMediaOutImageState() OrderID : {0},  state : {1},  oldState : {2}",
                        wholeData.mediaOutImage[mediaCnt].Order_ID,
                        wholeData.mediaOutImage[mediaCnt].state,
                        wholeData.mediaOutImage[mediaCnt].oldState));
                }
                for (int mediaCnt = 0; mediaCnt < tmpMediaOutImage.Count; mediaCnt++)
                {
                    m_OrderLog.LogToMemory((int)LogMsg.LogId.DEBUG, string.Format("[MEDIA_OUTIMAGE]  registrationMediaOutImageState() tmpMediaOutImageItem OrderID : {0},  state : {1},  oldState : {2}",
                        tmpMediaOutImage[mediaCnt].Order_ID,
                        tmpMediaOutImage[mediaCnt].state,
                        tmpMediaOutImage[mediaCnt].oldState));
                }
                wholeData.mediaOutImage = tmpMediaOutImage;
            }
        }
        /// <summary>
        /// Follows the print table's pattern with MEDIA_OUTPUT_IMAGE_RECV_OK and
        /// MEDIA_OUTPUT_IMAGE_RECV_NG as the states kept once reached. An entry in either of them
        /// keeps it and only stores a non-RECV incoming state as oldState. Any other entry saves
        /// its current state as oldState and takes the incoming one. Returns whether the order was
        /// found.
        /// </summary>
        private bool changeMediaOutImageState(string Order_ID, eWholeDataState state, ref tWholeData wholeData)
        {
            bool ret = false;
            if (wholeData.mediaOutImage.Count > 0)
            {
                for (int i = 0; i < wholeData.mediaOutImage.Count; i++)
                {
                    if (wholeData.mediaOutImage[i].Order_ID == Order_ID)
                    {
                        if (wholeData.mediaOutImage[i].state == eWholeDataState.MEDIA_OUTPUT_IMAGE_RECV_OK ||
                            wholeData.mediaOutImage[i].state == eWholeDataState.MEDIA_OUTPUT_IMAGE_RECV_NG)
                        {
                            // Receiving RECV_OK after RECV_NG, or the reverse, changes neither
                            // field.
                            if (state != eWholeDataState.MEDIA_OUTPUT_IMAGE_RECV_OK &&
                                state != eWholeDataState.MEDIA_OUTPUT_IMAGE_RECV_NG)
                            {
                                //プリント処理完了
                                changeWholeStateMediaOutImageOrderOldState(wholeData, i, state);
                            }
                        }
                        else
                        {
                            //プリント処理完了
                            changeWholeStateMediaOutImageOrderOldState(wholeData, i, wholeData.mediaOutImage[i].state);
                            changeWholeStateMediaOutImageOrderState(wholeData, i, state);
                        }
                        ret = true;
                        break;
                    }
                }
                // The table dump runs whenever the table is not empty, even when no entry matched
                // the given order.
                m_OrderLog.LogToMemory((int)LogMsg.LogId.DEBUG, string.Format("[MEDIA_OUTIMAGE]  changeMediaOutImageState() 変更したオーダー OrderID : {0}", Order_ID));
                for (int i = 0; i < wholeData.mediaOutImage.Count; i++)
                {
                    m_OrderLog.LogToMemory((int)LogMsg.LogId.DEBUG, string.Format("[MEDIA_OUTIMAGE]  changeMediaOutImageState() OrderID : {0},  state : {1},  oldState : {2}",
                        wholeData.mediaOutImage[i].Order_ID,
                        wholeData.mediaOutImage[i].state,
                        wholeData.mediaOutImage[i].oldState));
                }
            }
            return ret;
        }
        #endregion 媒体出力状態処理


        ///<summary>
        ///媒体出力状態
        ///</summary>
        ///<param name="wholeData">全体管理データ</param>
        private void ChangeMediaOutImageState(ref tWholeData wholeData)
        {
            // For each acquired order, reloads its order data and checks the disk-management error
            // flag. A flagged order has every media output entry with the same Order_ID set back
            // to MEDIA_OUTPUT_IMAGE_WAIT; then the media output loop is stopped and the
            // TIMEOUT_MEDIA_OUTIMAGE_ORDER timer is started. An order whose data cannot be loaded
            // takes the same stop-and-timer path without touching the table. Each such order
            // repeats the stop and the timer start, so two error orders lead to two calls of each.
            m_OrderLog.LogToMemory((int)LogMsg.LogId.DEBUG, "[HD_MANAGEMENT]  CALL ChangeMediaOutImageState()");
            for (int i = 0; i < wholeData.acqImage.Count; i++)
            {
                tOrderData orderData;
                //オーダデータ読込
                if (OrderDataAcc.LoadOrderData(wholeData.acqImage[i].Order_ID, out orderData))
                {
                    if (orderData.orderData.diskManagement.IsErrOrder)
                    {
                        //媒体ファイル作成エラーオーダ
                        int MediaOutImagePos;
                        // The loop does not break, so duplicate entries for the same order are all
                        // reset. Matching uses the Order_ID from the loaded data's event part.
                        for (MediaOutImagePos = 0; MediaOutImagePos < wholeData.mediaOutImage.Count; MediaOutImagePos++)
                        {
                            if (orderData.evtData.Order_ID == wholeData.mediaOutImage[MediaOutImagePos].Order_ID)
                            {
                                //ディスクの付け替わりを検出させるために状態を変更する
                                changeWholeStateMediaOutImageOrderState(wholeData, MediaOutImagePos, eWholeDataState.MEDIA_OUTPUT_IMAGE_WAIT);//実行中
                            }
                        }
                        //媒体ファイル作成処理をここで中断する
                        changeStateW(3, 4, eWholeState.MEDIA_OUTIMAGE_LOOP_STOP);
                        //オーダを除去する
                        EventMessage evnt = new EventMessage();
                        // The timeout event carries only its message ID, with no Order_ID.
                        evnt.MessageID = EvtMsg.TIMEOUT_MEDIA_OUTIMAGE_ORDER;
                        //ここからはタイマー処理に移行する
                        //(MachineStateのMEDIA_OUT_IMAGE_ERR_ORDERに遷移させるために、一旦WAITに遷移させる)
                        m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_MEDIA_OUTIMAGE_ORDER, 1000, evnt);
                        m_OrderLog.LogToMemory((int)LogMsg.LogId.DEBUG, "[HD_MANAGEMENT]  CALL ChangeMediaOutImageState() change state");
                    }
                    else
                    {
                        // Orders without the error flag are only logged and left unchanged.
                        m_OrderLog.LogToMemory((int)LogMsg.LogId.DEBUG, "[HD_MANAGEMENT]  CALL ChangeMediaOutImageState()  not disp error/attention order");
                    }
                }
                else
                {
                    // A failed load is handled like an error order, minus the table reset, because
                    // there is no loaded Order_ID to match.
                    changeStateW(3, 4, eWholeState.MEDIA_OUTIMAGE_LOOP_STOP);
                    //オーダを除去する
                    EventMessage evnt = new EventMessage();
                    evnt.MessageID = EvtMsg.TIMEOUT_MEDIA_OUTIMAGE_ORDER;
                    //ここからはタイマー処理に移行する
                    //(MachineStateのMEDIA_OUT_IMAGE_ERR_ORDERに遷移させるために、一旦WAITに遷移させる)
                    m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_MEDIA_OUTIMAGE_ORDER, 1000, evnt);
                    m_OrderLog.LogToMemory((int)LogMsg.LogId.DEBUG, "[HD_MANAGEMENT]  CALL ChangeMediaOutImageState()  load order data error");
                }
            }
        }

        ///<summary>
        ///媒体出力状態タイムアウト
        ///</summary>
        ///<param name="wholeData">全体管理データ</param>
        private void ChangeMediaOutImageStateTimeOut(ref tWholeData wholeData)
        {
            // Runs when the media output timeout fires. It asks MainControl.IsDrvFSpaceLarge about
            // the drive holding the install path and does nothing when that returns false. When it
            // returns true, each print output entry belonging to an acquired order flagged with a
            // disk-management error moves to TIMOUT_DISKMNG. Unlike ChangeMediaOutImageState, this
            // updates the printOutImage table, and orders whose data fails to load are skipped
            // without stopping anything.
            m_OrderLog.LogToMemory((int)LogMsg.LogId.DEBUG, "[HD_MANAGEMENT]  CALL ChangeMediaOutImageStateTimeOut()");

            string path = CRegAcc.getInstallPath();

            // The drive is the text before the first backslash; for example, an install path of
            // C:\App\Bin gives C:. A path with no backslash yields the whole path.
            string drive = path.Split('\\')[0];

            DriveInfo di;
            string m_OrderName = string.Empty;
            if (MainControl.IsDrvFSpaceLarge(drive, out di, ref m_OrderName))
            {
                for (int i = 0; i < wholeData.acqImage.Count; i++)
                {
                    tOrderData orderData;
                    //オーダデータ読込
                    if (OrderDataAcc.LoadOrderData(wholeData.acqImage[i].Order_ID, out orderData))
                    {
                        if (orderData.orderData.diskManagement.IsErrOrder)
                        {
                            //媒体ファイル作成エラーオーダ
                            int PrintOutImagePos;
                            // There is no break, so every print output entry with a matching
                            // Order_ID is changed.
                            for (PrintOutImagePos = 0; PrintOutImagePos < wholeData.printOutImage.Count; PrintOutImagePos++)
                            {
                                if (orderData.evtData.Order_ID == wholeData.printOutImage[PrintOutImagePos].Order_ID)
                                {
                                    //ディスクの付け替わりを検出させるために状態を変更する
                                    changeWholeStatePrintOutImageOrderState(wholeData, PrintOutImagePos, eWholeDataState.TIMOUT_DISKMNG);//実行中
                                }
                            }
                        }
                        else
                        {
                            m_OrderLog.LogToMemory((int)LogMsg.LogId.DEBUG, "[HD_MANAGEMENT]  CALL ChangeMediaOutImageStateTimeOut()  not disp error/attention order");
                        }
                    }
                }

                //媒体ファイル作成処理をここで中断する
                changeStateW(3, 4, eWholeState.MEDIA_OUTIMAGE_LOOP_STOP);
                //オーダを除去する
                EventMessage evnt = new EventMessage();
                // Once the space check has passed, the stop and the timer start happen once after
                // the scan, whether or not any error order was found.
                evnt.MessageID = EvtMsg.TIMEOUT_MEDIA_OUTIMAGE_ORDER;
                //ここからはタイマー処理に移行する
                //(MachineStateのMEDIA_OUT_IMAGE_ERR_ORDERに遷移させるために、一旦WAITに遷移させる)
                m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_MEDIA_OUTIMAGE_ORDER, 1000, evnt);
                m_OrderLog.LogToMemory((int)LogMsg.LogId.DEBUG, "[HD_MANAGEMENT]  CALL ChangeMediaOutImageStateTimeOut() change state");
            }

        }

        /// <summary>
        /// 媒体出力オーダー状態チェンジ
        /// </summary>
        /// <param name="wholeData"></param>
        /// <param name="pos"></param>
        /// <param name="state"></param>
        private void changeWholeStateMediaOutImageOrderState(tWholeData wholeData, int pos, eWholeDataState state)
        {
            // Logs the change, then sets the state of the entry at pos. The list elements are
            // reference objects, since their fields are assigned through the indexer, so the
            // change reaches the caller's table even though wholeData is passed by value. pos must
            // be a valid index into mediaOutImage.
            m_OrderLog.LogToMemory((int)LogMsg.LogId.DEBUG,
                                   String.Format("[{0}]wholeData.mediaOutImage.state変更 : {1} => {2}",
                                                 wholeData.mediaOutImage[pos].Order_No_Disp,
                                                 wholeData.mediaOutImage[pos].state,
                                                 state));

            wholeData.mediaOutImage[pos].state = state;

        }
        /// <summary>
        /// 媒体出力オーダー前状態チェンジ
        /// </summary>
        /// <param name="wholeData"></param>
        /// <param name="pos"></param>
        /// <param name="oldState"></param>
        private void changeWholeStateMediaOutImageOrderOldState(tWholeData wholeData, int pos, eWholeDataState oldState)
        {
            // Same as the state setter above but for oldState, which holds the state an entry had
            // before its last accepted change.
            m_OrderLog.LogToMemory((int)LogMsg.LogId.DEBUG,
                                   String.Format("[{0}]wholeData.mediaOutImage.oldState変更 : {1} => {2}",
                                                 wholeData.mediaOutImage[pos].Order_No_Disp,
                                                 wholeData.mediaOutImage[pos].oldState,
                                                 oldState));
            wholeData.mediaOutImage[pos].oldState = oldState;

        }

    #region プリント状態処理
        ////============================================================================
        ////処理概要:プリント指示
        ////
        ////処理説明1:画像イメージ転送終了オーダ検出
        ////
        ////処理説明2:処理対象オーダへプリント指示
        ////          ハイスピードモード対応
        ////
        ////特記事項        :
        ////============================================================================        
        private void procOutImageListReq(tWholeData wholeData)
        {
            //--------------------------------------
            //ジョブを指示
            //--------------------------------------
            if (wholeData.print.Count > 0)
            {
                // Enqueues a PRT_PRINT_OUTIMAGE_REQ event for every print entry in PARTIAL_END,
                // the state checkProcPrintOrder gives to orders it lets run. Each call sends
                // requests for all such entries again.
                for (int i = 0; i < wholeData.print.Count; i++)
                {
                    if (wholeData.print[i].state == eWholeDataState.PARTIAL_END)
                    {
                        EventMessageOrderID tmpMsg = new EventMessageOrderID();
                        tmpMsg.MessageID = EvtMsg.PRT_PRINT_OUTIMAGE_REQ;
                        tmpMsg.Order_ID = wholeData.print[i].Order_ID;
                        m_Queue.EnqueueEvent(tmpMsg);
                    }


                }
            }
        }
        //============================================================================
        //処理概要:プリント実行前オーダ
        //
        //処理説明1:プリント対象オーダを検出
        //
        //処理説明2:
        //
        //特記事項        :
        //============================================================================
        private bool checkProcPrintOrderComplete(tWholeData wholeData)
        {
            // Returns true as soon as any print entry is in PARTIAL_END, and false for an empty
            // table.
            bool ret = false;
            if (wholeData.print.Count > 0)
            {
                for (int i = 0; i < wholeData.print.Count; i++)
                {
                    if (wholeData.print[i].state == eWholeDataState.PARTIAL_END)
                    {
                        ret = true;
                        break;
                    }
                }
            }
            return ret;
        }
        //============================================================================
        //処理概要:プリント中オーダが存在するか
        //
        //側処理概要  :プリント対象オーダを検出
        //
        //処理説明2:
        //
        //特記事項        :
        //============================================================================
        private bool IsPrintProcessing(ref tWholeData wholeData)
        {
            // Gives the same answer as checkProcPrintOrderComplete, returning from inside the loop
            // instead of through a flag; the ref parameter is only read.
            if (wholeData.print.Count > 0)
            {
                for (int i = 0; i < wholeData.print.Count; i++)
                {
                    if (wholeData.print[i].state == eWholeDataState.PARTIAL_END)
                        return true;
                }
            }
            return false;
        }
        //============================================================================
        //処理概要:プリント指示
        //
        //処理説明1:PRT状態化で、ジョブ実行前オーダを検出
        //
        //処理説明2:検出したオーダがハイスピード化かfalseであれば、PRT状態化で、ジョブ実行前オーダを検出
        //          の繰り返し
        //
        //処理説明3:ハイスピード化かつMAX_PRINT_COUNT以上の実行中プリントがあれば終了。
        //
        //特記事項        :
        //============================================================================        
        //パフォーマンス対策検討
        //======================================================================================
        //並列数制御は仕組みではなく、そんなことをしなくても、
        //全く同じ並列数制約の処理をしているというのが現状だ。
        //
        //jobは、定値バッファ、スキャニングバッファ、プリントバッファに入る
        //最大数がIDにより違う（Pro:800, nico:200, minilab:400,,・・）
        //
        //窓からギロチン１，２台前提のソフトなので
        //実機データで見ると、４まで入る可能性は非常に少なく、２以下と推測できる。
        //（確率的に、同じロールのものが大量にあることが、まずない。）
        //同時にジョブ開始する機種に関しては、スピードモード機能で対処しています。
        //
        //テスト内容
        //２個出力して、１ｍｍだと怪しくなる・・・・2.5ｍｍはなさそう・・・
        //======================================================================================

        private bool checkProcPrintOrder(ref tWholeData wholeData)
        {
            // Promotes print entries from PARTIAL_START to PARTIAL_END, the state counted against
            // MaxPrintCount. HIGH priority entries go first and are promoted regardless of how
            // many are already in PARTIAL_END, until this pass has itself promoted MaxPrintCount
            // of them; then the method returns true at once. Otherwise, if the number in
            // PARTIAL_END, newly promoted ones included, is below MaxPrintCount, the first
            // remaining PARTIAL_START entry of any priority is promoted. Returns true when
            // anything was promoted.
            int Count = 0;
            bool ret = false;
            if (wholeData.print.Count > 0)
            {
                int DuplexPrintingCnt = 0;
                int i;
                for (i = 0; i < wholeData.print.Count; i++)
                {
                    tOrderData orderData;
                    // The && chain loads order data only for entries already in PARTIAL_END and
                    // counts those with duplex printing info; entries that fail to load are not
                    // counted.
                    if ((wholeData.print[i].state == eWholeDataState.PARTIAL_END) &&
                        OrderDataAcc.LoadOrderData(wholeData.print[i].Order_ID, out orderData) &&
                        orderData.orderData.DuplexPrintingInfo.Count > 0)
                    {
                        DuplexPrintingCnt++;
                    }
                }
                for (i = 0; i < wholeData.print.Count; i++)
                {
                    //--------------------------------------
                    //実行前でハイスピード処理中ではないオーダーを検出
                    //--------------------------------------
                    if (wholeData.print[i].state == eWholeDataState.PARTIAL_START &&
                        wholeData.print[i].priority == eWholeDataPriority.HIGH)
                    {
                        //PRT出力中 =PRT状態化
                        changeWholeStatePrintOrderState(wholeData, i, eWholeDataState.PARTIAL_END);
                        ret = true;
                        Count++;
                        // Example with MaxPrintCount 2: with three HIGH entries waiting, two are
                        // promoted and the method returns at once, leaving the third for a later
                        // call. A single HIGH entry waiting while two others are already running
                        // is still promoted.
                        if (Count >= MaxPrintCount)
                        {
                            return true;
                        }
                    }
                }
                //２IDとMINILABのみジョブ開始に制約事項があるが、それより複雑にして置く必要はない。
                Count = 0;
                // Running entries are recounted after the HIGH pass, so HIGH promotions use up the
                // limit for ordinary entries.
                for (i = 0; i < wholeData.print.Count; i++)
                {
                    if (wholeData.print[i].state == eWholeDataState.PARTIAL_END)
                    {
                        Count++;
                    }
                }
                // Example with MaxPrintCount 2 and one entry running: the count is 1, so one more
                // entry is started; on the next call the count is 2 and nothing more starts. At
                // most one ordinary entry moves per call, even when several slots are free.
                if (Count < MaxPrintCount)
                {
                    Count = 0;
                    for (i = 0; i < wholeData.print.Count; i++)
                    {
                        //--------------------------------------
                        //実行前オーダを実行中へ移行
                        //--------------------------------------
                        if (wholeData.print[i].state == eWholeDataState.PARTIAL_START)
                        {
                            changeWholeStatePrintOrderState(wholeData, i, eWholeDataState.PARTIAL_END);
                            ret = true;
                            break;
                        }
                    }
                }
            }
            return ret;
        }
        //============================================================================
        //処理概要:プリント状態化を行う
        //          対象オーダーIDが存在しない場合は、オーダーを管理テーブルに登録する。
        //          対象オーダーIDが存在する場合は、状態を変更する
        //
        //処理説明1:存在チェック：createOrderDataIDの登録有無チェック
        //
        //処理説明2:有：状態変更処理
        //          無：オーダー状態を登録し、作成順に並び変える  
        //
        //特記事項        :
        //============================================================================        
        void registrationPrintState(EventMessageChangeOrder eventMessage, ref tWholeData wholeData)
        {
            // Updates an existing print entry in place. An unknown order gets a new entry with the
            // incoming state and priority, and its oldState is left unset.
            bool ret = changePrintState(eventMessage.Order_ID,
                                        eventMessage.state,
                                        ref wholeData);
            if (ret == false)
            {
                tWholeData_PRINT_ITEM tmpPrintItem = new tWholeData_PRINT_ITEM();
                tmpPrintItem.Order_ID = eventMessage.Order_ID;
                tmpPrintItem.Order_No_Disp = eventMessage.Order_No_Disp;
                tmpPrintItem.state = eventMessage.state;
                tmpPrintItem.priority = eventMessage.priority;

                List<tWholeData_PRINT_ITEM> tmpPrint = new List<tWholeData_PRINT_ITEM>();
                wholeData.print.Add(tmpPrintItem);
                //==========================================================
                //テーブルの並び替えはofflineON-LINEのオーダーだけをチェック
                //==========================================================
                for (int acqCnt = 0; acqCnt < wholeData.acqImage.Count; acqCnt++)
                {
                    // The rebuild keeps the table in acqImage order with one entry per acquired
                    // order; any entry whose order is not in acqImage, new or old, is dropped.
                    // Example: acqImage A, B with print B, X, A gives A, B.
                    for (int prtCnt = 0; prtCnt < wholeData.print.Count; prtCnt++)
                    {
                        if (wholeData.acqImage[acqCnt].Order_ID == wholeData.print[prtCnt].Order_ID)
                        {
                            //登録
                            tmpPrint.Add(wholeData.print[prtCnt]);
                            break;
                        }
                    }
                }
                wholeData.print = tmpPrint;
            }
        }
        //============================================================================
        //処理概要:プリント状態処理
        //
        //処理説明1:対象オーダーIDが存在するか検出
        //
        //処理説明2:有：状態変更処理
        //          
        //特記事項        :
        //============================================================================        
        private bool changePrintState(string Order_ID, eWholeDataState state, ref tWholeData wholeData)
        {
            // Finds the first print entry with the given Order_ID and returns whether one exists.
            // An entry already in PRINT_END or PRINT_OUT_END keeps that state: a later non-end
            // state is only stored as oldState, and another end state changes nothing. Any other
            // entry saves its current state to oldState and takes the incoming one. Example:
            // PARTIAL_END followed by PRINT_END gives oldState PARTIAL_END and state PRINT_END; a
            // following PARTIAL_START only sets oldState.
            bool ret = false;
            if (wholeData.print.Count > 0)
            {
                for (int i = 0; i < wholeData.print.Count; i++)
                {
                    if (wholeData.print[i].Order_ID == Order_ID)
                    {
                        if (wholeData.print[i].state == eWholeDataState.PRINT_END ||
                            wholeData.print[i].state == eWholeDataState.PRINT_OUT_END)
                        {
                            if (state != eWholeDataState.PRINT_END &&
                                state != eWholeDataState.PRINT_OUT_END)
                            {
                                //プリント処理完了
                                changeWholeStatePrintOrderOldState(wholeData, i, state);
                            }
                        }
                        else
                        {
                            //プリント処理完了
                            changeWholeStatePrintOrderOldState(wholeData, i, wholeData.print[i].state);
                            changeWholeStatePrintOrderState(wholeData, i, state);
                        }
                        ret = true;
                        break;
                    }
                }
            }
            return ret;
        }

    #endregion プリント状態処理
#endregion
    }
}
