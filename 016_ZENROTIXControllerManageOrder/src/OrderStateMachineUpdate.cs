/*
 * Handles image-creation requests, frees disk space by deleting developed orders, checks frames
 * for non-images, and runs several judge-phase event handlers of the order state machine. An image
 * request may force a full garbage collection, then goes to m_outImageCreate on either the print
 * path or the media path. Disk cleanup deletes one order per call. It picks the order with
 * getLastResulrOrderIdx, removes its database row and image folder, re-reads
 * CDiskManagement.m_TotalFileSize, and reports the deletion to the screen list and to m_Queue. The
 * judge handlers move an order to JUDGE_COMPLETION or JUDGE_DELETE and send a 0x3402 abort to PRM
 * in some states. The JUDGE_ERROR handler queues final removal only when the PRM, POM and
 * Publisher abort results are all ABORT_COMPLETION.
 */
using System;
using System.Collections.Generic;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.ManageOrder;
using ZENROTIX.DB.manageOrder;
using OUT_IMAGE = ZENROTIX.OutImageCreate;

namespace ZENROTIX.Controller.ManageOrder
{
    /// <summary>
    /// オーダ状態を管理します。
    /// </summary>
    public partial class OrderStateMachine
    {

        //------------------------------------------------------------
        //  ｱｸｾｽｻｰﾋﾞｽからの画像作成要求
        //------------------------------------------------------------
        public void OutImageCreateReq_Order(
            Object inf,
            out OUT_IMAGE.E_RET_ERR errCode,
            bool express,
            List<string> orderIDs,
            List<bool> status,
            bool isPrintOutImage
        )
        {

            // GCflag decides whether a full garbage collection runs before the image job. Only the
            // first entry of the print or media number list is checked.
            bool GCflag = false;

            // The types are compared exactly, so a subclass of either info type, or any other
            // type, skips the collection check. A null inf throws here because GetType is called
            // on it.
            if (inf.GetType() == typeof(OUT_IMAGE.T_CREATEIMAGE_INFO))
            {
                OUT_IMAGE.T_CREATEIMAGE_INFO infWork = (OUT_IMAGE.T_CREATEIMAGE_INFO)inf;
                // Print numbers that are whole thousands from 1000 to 19000 trigger a collection.
                // For example, 3000 passes because 3000 % 1000 == 0 and it lies in 1..19999, while
                // 3001 and 20000 do not. An empty Print_No list never triggers it.
                if (infWork.Print_No.Length > 0 && infWork.Print_No[0] % 1000 == 0 && (infWork.Print_No[0] >= 1 && infWork.Print_No[0] <= 19999))
                {
                    GCflag = true;
                }
            }
            else if (inf.GetType() == typeof(OUT_IMAGE.M_CREATEIMAGE_INFO))
            {
                OUT_IMAGE.M_CREATEIMAGE_INFO infWork = (OUT_IMAGE.M_CREATEIMAGE_INFO)inf;
                // Media numbers have no upper bound, so any positive multiple of 1000 triggers
                // collection, such as 1000 or 25000. Zero is excluded by the >= 1 test.
                if (infWork.Media_No.Length > 0 && infWork.Media_No[0] % 1000 == 0 && infWork.Media_No[0] >= 1)
                {
                    GCflag = true;
                }
            }
            if (GCflag)
            {
                m_OrderLog.LogToMemory(3, "OutImageCreateReq_Order GC");
                // The sequence collect, wait for finalizers, collect again also reclaims objects
                // freed by finalizers that just ran. All of this happens before the image job
                // starts allocating.
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
                System.GC.Collect();
            }
            // isPrintOutImage selects Execute for print or Execute_Media for media. Both receive
            // the same arguments, and the chosen call assigns errCode, as the out parameter
            // requires.
            if (isPrintOutImage)
            {
                m_outImageCreate.Execute(
                inf,
                out errCode,
                express,
                orderIDs,
                status
            );
            }
            else
            {
                m_outImageCreate.Execute_Media(
                    inf,
                    out errCode,
                    express,
                    orderIDs,
                    status
                );
            }
        }

        /// <summary>
        /// オーダ削除処理 
        /// </summary>
        /// <param name="wholeData">ワーク領域：管理データ</param>
        /// <param name="orderData">ワーク領域：管理データ</param>
        /// <param name="deleteOrderIDs">削除済みのオーダIDリスト</param>
        /// <param name="screenEvent">ワーク領域：画面更新用</param>
        /// <param name="opeScrnVal">ワーク領域：画面更新用</param>
        /// <returns>1：下位層(プロセス監視)へ通知を行わない。2：下位層(プロセス監視)へ「ディスク管理」の連絡をする。そのまま連絡してよい。 0：2以外</returns>
        public int DevelopedOrderDelete_Order(ref tWholeData wholeData, ref tOrderData orderData, ref List<string> deleteOrderIDs, ref List<object> screenEvent, OprationScreenValue opeScrnVal)
        {
            // A successful call deletes one order and returns 0. It also appends that order's ID
            // to deleteOrderIDs, so the next call's getLastResulrOrderIdx skips the order. The
            // method returns 1 when nothing deletable is left or an exception occurs, and 2 when
            // every remaining order is held on screen.
            try
            {
                // 削除対象画像を削除
                // 削除対象画像の情報（オーダIDなど）が削除されていく
                int targetOrderData = getLastResulrOrderIdx(wholeData, deleteOrderIDs, opeScrnVal);
                if (targetOrderData == -1)
                {
                    return 1;//すべて削除済み
                }
                if (targetOrderData == -2)
                {
                    return 2;//すべて削除不可
                }
                // The first lookup already returned a valid index, so ResultAcqImage is non-empty
                // here. The index is looked up again just before the deletion loop.
                if (0 < wholeData.ResultAcqImage.Count)
                {

                    targetOrderData = getLastResulrOrderIdx(wholeData, deleteOrderIDs, opeScrnVal);
                    if (targetOrderData == -1)
                    {
                        return 1;//すべて削除済み
                    }
                    if (targetOrderData == -2)
                    {
                        return 2;//すべて削除不可
                    }
                    // If deleteOrderIDs is empty, the for loop does nothing, the while test fails
                    // at once, and the block below deletes the chosen order. With a non-empty
                    // list, the target is compared against each listed ID in turn. The first ID
                    // that does not match causes the target to be deleted and the method to return
                    // 0.
                    do
                    {
                        for (int i = 0; i < deleteOrderIDs.Count; i++)
                        {
                            string strTargetOrderID = wholeData.ResultAcqImage[targetOrderData].Order_ID;
                            // A match means the target was already deleted, so the index is looked
                            // up again. The method returns 1 or 2 when nothing deletable remains,
                            // or moves on to the next listed ID otherwise.
                            if (strTargetOrderID == deleteOrderIDs[i])
                            {
                                targetOrderData = getLastResulrOrderIdx(wholeData, deleteOrderIDs, opeScrnVal);
                                if (targetOrderData == -1)
                                {
                                    m_OrderLog.LogToMemory(3, "[HD_MANAGEMENT]  DevelopedOrderDelete_Order()  ALL DELETE");
                                    return 1;//すべて削除済み
                                }
                                if (targetOrderData == -2)
                                {
                                    m_OrderLog.LogToMemory(3, "[HD_MANAGEMENT]  DevelopedOrderDelete_Order()  ALL HOLD");
                                    return 2;//すべて削除不可
                                }
                                continue;
                            }


                            OrderDataAcc.SelectOrderDataImageSize(strTargetOrderID);//オーダデータの存在チェック


                            // The database row goes first. Then the folder named by the order ID
                            // under the configured image path is removed recursively; a missing
                            // folder is skipped.
                            OrderDataAcc.DeleteOrderData(strTargetOrderID);//オーダデータを削除する

                            if (System.IO.Directory.Exists(CCommonConfigXml.getImageFolderPath() + System.IO.Path.DirectorySeparatorChar + strTargetOrderID))
                            {
                                System.IO.Directory.Delete(CCommonConfigXml.getImageFolderPath() + System.IO.Path.DirectorySeparatorChar + strTargetOrderID, true);
                            }

                            // The disk total is re-read as the database sum after each deletion
                            // rather than reduced by the removed size. It therefore matches the
                            // rows that remain.
                            CDiskManagement.m_TotalFileSize = OrderDataAcc.SelectOrderDataImageSum();//画像ファイルの容量を取得する。

                            m_OrderLog.LogToMemory(3, "[HD_MANAGEMENT]  DevelopedOrderDelete_Order()_1  DeleteOrder :  " + strTargetOrderID);
                            // The screen is told through screenEvent, the caller's list, with
                            // MESSAGE_OPE_ORDER_DELETE. Other components are told through m_Queue
                            // with EVENT_ORDER_DELETE.
                            OpeScreenOrderID OpeScreenOrderID = new OpeScreenOrderID();
                            OpeScreenOrderID.messageID = eOpeScrnMessage.MESSAGE_OPE_ORDER_DELETE;
                            OpeScreenOrderID.Order_ID = strTargetOrderID;
                            screenEvent.Add(OpeScreenOrderID);//画面更新すための入力


                            EventMessageOrderID EventMessageOrderID = new EventMessageOrderID();
                            EventMessageOrderID.MessageID = EvtMsg.EVENT_ORDER_DELETE;
                            EventMessageOrderID.Order_ID = strTargetOrderID;
                            m_Queue.EnqueueEvent(EventMessageOrderID);

                            // Recording the ID makes later calls skip this entry. It also lowers
                            // the held-count target that getLastResulrOrderIdx uses for its -2
                            // result.
                            deleteOrderIDs.Add(wholeData.ResultAcqImage[targetOrderData].Order_ID);

                            return 0;
                        }
                        // ループで先頭に戻る
                    } while (deleteOrderIDs.Count != 0);

                    // Reached when deleteOrderIDs was empty on entry. The same deletion steps run
                    // on the chosen index, except that the log line is written after the screen
                    // event.
                    if (targetOrderData >= 0)
                    {
                        string strTargetOrderID = wholeData.ResultAcqImage[targetOrderData].Order_ID;


                        OrderDataAcc.SelectOrderDataImageSize(strTargetOrderID);//オーダデータの存在チェック

                        OrderDataAcc.DeleteOrderData(strTargetOrderID);//オーダデータを削除する
                        if (System.IO.Directory.Exists(CCommonConfigXml.getImageFolderPath() + System.IO.Path.DirectorySeparatorChar + strTargetOrderID))
                        {
                            System.IO.Directory.Delete(CCommonConfigXml.getImageFolderPath() + System.IO.Path.DirectorySeparatorChar + strTargetOrderID, true);
                        }

                        CDiskManagement.m_TotalFileSize = OrderDataAcc.SelectOrderDataImageSum();//画像ファイルの容量を取得する。


                        OpeScreenOrderID OpeScreenOrderID = new OpeScreenOrderID();
                        OpeScreenOrderID.messageID = eOpeScrnMessage.MESSAGE_OPE_ORDER_DELETE;
                        OpeScreenOrderID.Order_ID = strTargetOrderID;
                        screenEvent.Add(OpeScreenOrderID);//画面更新すための入力
                        m_OrderLog.LogToMemory(3, "[HD_MANAGEMENT]  DevelopedOrderDelete_Order()_2  DeleteOrder :  " + strTargetOrderID);


                        EventMessageOrderID EventMessageOrderID = new EventMessageOrderID();
                        EventMessageOrderID.MessageID = EvtMsg.EVENT_ORDER_DELETE;
                        EventMessageOrderID.Order_ID = strTargetOrderID;
                        m_Queue.EnqueueEvent(EventMessageOrderID);

                        deleteOrderIDs.Add(strTargetOrderID);
                    }
                    return 0;
                }
            }
            //例外処理
            catch (Exception ex)
            {
                // Any exception, such as a database or file-system error, is logged with its type
                // and stack trace. Control then falls through to return 1, so the lower layer is
                // not notified.
                m_OrderLog.LogToMemory(0, "[HD_MANAGEMENT]  DevelopedOrderDelete()  Exception ");
                m_OrderLog.LogToMemory(0, "MESSAGE : " + ex.Message);
                m_OrderLog.LogToMemory(0, "Type : " + ex.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
            }
            return 1;
        }


        /// <summary>
        /// [DevelopedOrderDelete_Order]関数で削除を行うオーダIDのインデックスを取得する
        /// </summary>
        /// <param name="wholeData">ワーク領域：管理データ</param>
        /// <param name="deleteOrderIDs">削除済みのオーダIDリスト</param>
        /// <param name="opeScrnVal">ワーク領域：画面更新用</param>
        /// <returns>-1：削除できるものがない。-2：全部が保持のため、DiskMngを次回時間予約させる、 0：2以外</returns>
        private int getLastResulrOrderIdx(tWholeData wholeData, List<string> deleteOrderIDs, OprationScreenValue opeScrnVal)
        {
            //オーダ保留の数
            int HoldOnSaveCount = 0;
            // The scan runs from the last ResultAcqImage entry backward. The result is the highest
            // index whose order is shown on screen, not held, and not in deleteOrderIDs.
            if (wholeData.ResultAcqImage.Count > 0)
            {
                for (int i = wholeData.ResultAcqImage.Count - 1; i >= 0; i--)
                {
                    // Entries with no matching row in opeScrnData.orderResult are neither counted
                    // nor returned, so they are never picked for deletion.
                    for (int j = 0; j < opeScrnVal.opeScrnData.orderResult.Count; j++)
                    {
                        if (wholeData.ResultAcqImage[i].Order_ID == opeScrnVal.opeScrnData.orderResult[j].Order_ID)
                        {
                            // Held rows add to HoldOnSaveCount but are never returned as deletion
                            // targets.
                            if (opeScrnVal.opeScrnData.orderResult[j].HoldOnSave == eOpeScreenHoldOnSave.HOLDON)
                            {
                                //画面でオーダ保持されているものはカウント
                                HoldOnSaveCount++;
                            }
                            else
                            {
                                //削除対象にするので最後尾のインデックスを返却
                                //ただし、次回時間差予約して、削除済みのオーダIDなら、インデックスを1つ上げて返却

                                bool checkDeletedOrder = false;
                                // Linear search of the deleted-ID list; a single match is enough
                                // to exclude this entry.
                                for (int k = 0; k < deleteOrderIDs.Count; k++)
                                {
                                    if (wholeData.ResultAcqImage[i].Order_ID == deleteOrderIDs[k])
                                    {
                                        //見つかった場合
                                        checkDeletedOrder = true;
                                    }
                                }
                                if (!checkDeletedOrder)
                                {
                                    return i;
                                }
                            }
                        }
                    }
                }
            }

            // -2 means every entry not yet deleted is held. With 5 images, 2 deleted and 3 held, 3
            // == 5 - 2 gives -2; with only 2 held the result is -1. The Count > 0 test stops an
            // empty list from matching 0 == 0 - 0.
            if (wholeData.ResultAcqImage.Count > 0 && HoldOnSaveCount == (wholeData.ResultAcqImage.Count - deleteOrderIDs.Count))
            {
                //全部保持されている場合２を返却して、ディスク管理に通達する
                return -2;
            }

            return -1;
        }

        /// <summary>
        /// オーダの中から非静止画を探し、あればtrueを返し、なければfalseを返却 
        /// </summary>
        /// <param name="orderData">オーダに関するデータ</param>
        /// <param name="Piece_ID">ピースID</param>
        /// <param name="Frame_No">コマ番号</param>
        /// <returns>true:非静止画， false:非静止画ではない</returns>
        public bool CheckNonImage(tOrderData orderData, uint Piece_ID, uint Frame_No)
        {
            // errCheck becomes true only when a matching frame is flagged IsNoneImage. It stays
            // false when there is no match.
            bool errCheck = false;
            try
            {
                //アクワイア情報が0の場合
                if (Frame_No == 0)
                {
                    // Frame number 0 means there is no acquire information, and it is never
                    // reported as a non-image.
                    return false;
                }

                //アクワイアテーブルの数をループ
                for (int i = 0; i < orderData.acquireTbl.Count; i++)
                {
                    //アイテム数をループ
                    for (int j = 0; j < orderData.acquireTbl[i].item.Count; j++)
                    {
                        //アクワイアが合致する場合
                        if (orderData.acquireTbl[i].item[j].Frame_No == Frame_No)
                        {
                            //もし非静止画なら
                            if (orderData.acquireTbl[i].item[j].IsNoneImage)
                            {
                                errCheck = true;
                                break;
                            }
                            else
                            {
                                // Each table stops at its first item with the given Frame_No. A
                                // still image there only ends that table's search, so a later
                                // table can still report the same frame as a non-image.
                                break;
                            }
                        }
                    }
                    //非静止画だった時はループを抜ける。
                    if (errCheck) break;
                }
                

            }
            catch (Exception ex)
            {
                // On exception the method returns false. A true result leaves both loops
                // immediately, so any exception must have come before errCheck was set.
                CCommonLog.dbLog.LogToMemory(0, "非静止画判断 例外発生 : " + ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.dbLog, ex.StackTrace);
            }
            return errCheck;
        }

        /**
         * JUDGE_UNPROCESSING 画像補正パラメータ受信を処理
         */
        private void JUDGE_UNPROCESSING__EVENT_ACQUIRE_CORRECT_PARAMETER(Object inEvent, ref List<object> screenEvent, ref tOrderData orderData)
        {
            // The cast throws if inEvent is not an EventMessageJudge. The handler uses the message
            // only for its Order_ID.
            EventMessageJudge message = (EventMessageJudge)inEvent;

            // 画像補正パラメータセットした次のPieceが無ければ
            uint PieceId = 0;
            uint FrameNo = 0;
            // When a next piece exists, this handler does nothing further. PieceId and FrameNo are
            // filled through ref by chekcNextJudgePiece.
            if (chekcNextJudgePiece(orderData, ref PieceId, ref FrameNo) == false)//このif文の条件がfalseのときはトータル数が0だったとき（0/0)など画像補正しなくていいdxp(設定キー削除はfalse)オーダがきた
                                                                                    //そうするとこの関数終了一個前の関数（UNPROCESDDING中のdxp(現機)が飛んできてそれが終了したとき受信）を呼び出すので、その時点で
                                                                                    //全部の画像補正パラメータ受信完了でオーダ終了判定 
            {
                // The end mark is set first, and then checkJudgeOrderEndMark decides whether judge
                // completion can proceed for this order.
                setJudgeOrderEndMark(ref orderData);
                if (checkJudgeOrderEndMark(ref orderData))//NEXT PIECEがなく、画像補正パラメータ受信完了のフラグがたっていれば
                {
                    m_OrderLog.LogToMemory(3, "[" + orderData.orderData.Order_No_Disp + "]ジャッジ完了");
                    // The whole-data state moves to DEVELOP_COMPLETION first, then the order state
                    // to JUDGE_COMPLETION. After that, the JUDGE progress value is filled to its
                    // maximum for the display.
                    changeWholeState(EvtMsg.EVENT_SET_PARAM_COMPLETE, message.Order_ID, orderData.orderData.Order_No_Disp, eWholeDataState.DEVELOP_COMPLETION);
                    changeState(2, 1, eOrderState.JUDGE_COMPLETION, ref orderData);
                    //ABCD_ORDER_CMPは仕上待ち、仕上待ち中、仕上処理中で発生するが仕上待ち中、仕上待ち中はCで発生したときのみのため
                    //D面判定できてC面判定できてないCO_C_PIECE_WAITINGで"C_EVENT_JUDGE_OK"が発生したとき

                    orderData.dispData.JUDGE.value = orderData.dispData.JUDGE.maxValue;
                    disp_0x0010(orderData, ref screenEvent, true);

                    EventMessageOrderID sendEventMessage;

                    sendEventMessage = new EventMessageOrderID();
                    sendEventMessage.MessageID = EvtMsg.EVENT_ORDER_STOP_MALFUNCTION;
                    sendEventMessage.Order_ID = orderData.evtData.Order_ID;
                    // EVENT_ORDER_STOP_MALFUNCTION is queued with the order's ID only after the
                    // screen update has been added.
                    m_Queue.EnqueueEvent(sendEventMessage);
                }
            }
        }


        /// <summary>
        ///    JUDGE_UNPROCESSING プリントオーダ削除処理
        /// </summary>
        private tOrderData JUDGE_UNPROCESSING__EVENT_IN_PROCESS_ORDER_DELETE(tOrderData orderData)
        {
            //Mini評価中止かジャッジ中止ボタン押下後、PRMから0x8038(ジャッジ完了)が来ていない状態でPRMのモニタを消すと0x3436(ジャッジウィンド閉じる)で仕上待ちに戻るが、ジャッジ削除に遷移するようにする
            //PRMからジャッジ完了が飛んでいるか否か？　判定フラグ(JudgeOrderFixSendFlg)となくてもよくなるが、他のトラップに影響しない確認になるためよしとする
            if (CancelJudge(orderData) && orderData.state03[1] != eOrderState.JUDGE_PARAM_NEXT_PIECE_WAITING && orderData.state03[1] != eOrderState.JUDGE_EDIT_NEXT_PIECE_WAITING) 
            {//Ⅰ:Mini評価中止かジャッジ中止が押された時　　または、　　Ⅱ：0x8038(ジャッジ完了)がPRMから飛んでいる状態でmainを強制終了させるとき
                //Ⅰの場合はフラグはfalseでⅡの場合はtrueであるのでⅡのみ0x3402中断要求をPRMに送信
                // Ⅱの状態で0x3402でキャンセル要求を送信したとき通常のジャッジ画面に戻るが、画像補正パラメータ受信処理と通常のジャッジ画面に戻ったあと画像補正を行うため
                // go to next piece（通常のジャッジ画面）でeMode = 3で通常のジャッジ画面を開いているためpieceIDが書かれてない状態でカウントアップした状態で0x3400がPRMに飛び
                //応答エラーとなり、通常動作に戻れなくなるためこのタイミングではオーダ削除1回目を送らず、JUDGE_UNPROCESSINGで(々形の状況が変わっていれば)行う。

                orderData.waitDeletePRM = eDeleteResult.SEND_ABORT_REQ;

                // Cancel branch, taken when CancelJudge holds and state03[1] is neither
                // next-piece-waiting state. waitDeletePRM is set to SEND_ABORT_REQ before the
                // 0x3402 abort goes to PRM, and judgeOrderFixSendFlg is cleared afterward.
                sendDataToPRM(m_ManageOrderData.Make3402Data(0, "0", 1, 0), (uint)CtfExeKind.CTF_KIND_IF_PMC_DATA_CHECK_END, orderData.orderData.Order_No_Disp);
                orderData.judgeOrderFixSendFlg = false;
                changeState(2, 1, eOrderState.JUDGE_DELETE, ref orderData);

                orderData.OpenJudgeWindow = false;
            }
            else
            {
                //Mini評価中止かジャッジ中止ボタン押下後、PRMから0x8038(ジャッジ完了)が来てきた状況でPRMのモニタを消し0x3436(ジャッジウィンド閉じる)が飛んできたとき
                //は上記で0x3402を送信済みのため、ここに来ることはない。ここに来るのは画像補正パラメータ完了で、prmから0x8038(ジャッジ完了がとんだとき)が来ている状態でmainが落ちたとき
                if (orderData.state03[1] == eOrderState.JUDGE_EDIT_NEXT_PIECE_WAITING)
                {   // 今回は削除要求をPRMに送信
                    // In JUDGE_EDIT_NEXT_PIECE_WAITING the 0x3402 abort is also sent. Here the
                    // move to JUDGE_DELETE comes after the judge window flag is cleared below.
                    orderData.waitDeletePRM = eDeleteResult.SEND_ABORT_REQ;

                    sendDataToPRM(m_ManageOrderData.Make3402Data(0, "0", 1, 0), (uint)CtfExeKind.CTF_KIND_IF_PMC_DATA_CHECK_END, orderData.orderData.Order_No_Disp);
                    orderData.judgeOrderFixSendFlg = false;
                    m_OrderLog.LogToMemory(3, String.Format("[{0}]PRMへ0x3402を送信する", orderData.orderData.Order_No_Disp));
                }
                else
                {   // 今回は削除要求
                    // In any other state nothing is sent to PRM; only a log line records it.
                    m_OrderLog.LogToMemory(3, String.Format("[{0}]PRMからのダミー中断応答(PRMウィンドウなし状態)", orderData.orderData.Order_No_Disp));
                }
                orderData.OpenJudgeWindow = false;
                // Both branches end in JUDGE_DELETE with OpenJudgeWindow cleared, and nothing is
                // queued.
                changeState(2, 1, eOrderState.JUDGE_DELETE, ref orderData);
                // キューイングはしない
            }
            // The updated orderData is returned so the caller can store the changed state and
            // flags.
            return orderData;
        }



        /// <summary>
        ///    JUDGE_UNPROCESSING メディア出力管理終了ジョブ異常終了を処理 
        /// </summary>
        private tOrderData JUDGE_UNPROCESSING__EVENT_MEDIA_OUT_MANEGEMENT_END_JOB_FAILURE(tOrderData orderData)
        {
            //Mini評価中止かジャッジ中止ボタン押下後、PRMから0x8038(ジャッジ完了)が来ていない状態でPRMのモニタを消すと0x3436(ジャッジウィンド閉じる)で仕上待ちに戻るが、ジャッジ削除に遷移するようにする
            //PRMからジャッジ完了が飛んでいるか否か？　判定フラグ(JudgeOrderFixSendFlg)となくてもよくなるが、他のトラップに影響しない確認になるためよしとする
            if (CancelJudge(orderData) && orderData.state03[1] != eOrderState.JUDGE_PARAM_NEXT_PIECE_WAITING && orderData.state03[1] != eOrderState.JUDGE_EDIT_NEXT_PIECE_WAITING)
            {//Ⅰ:Mini評価中止かジャッジ中止が押された時　　または、　　Ⅱ：0x8038(ジャッジ完了)がPRMから飛んでいる状態でmainを強制終了させるとき
                //Ⅰの場合はフラグはfalseでⅡの場合はtrueであるのでⅡのみ0x3402中断要求をPRMに送信
                // Ⅱの状態で0x3402でキャンセル要求を送信したとき通常のジャッジ画面に戻るが、画像補正パラメータ受信処理と通常のジャッジ画面に戻ったあと画像補正を行うため
                // go to next piece（通常のジャッジ画面）でeMode = 3で通常のジャッジ画面を開いているためpieceIDが書かれてない状態でカウントアップした状態で0x3400がPRMに飛び
                //応答エラーとなり、通常動作に戻れなくなるためこのタイミングではオーダ削除1回目を送らず、JUDGE_UNPROCESSINGで(々形の状況が変わっていれば)行う。

                orderData.waitDeletePRM = eDeleteResult.SEND_ABORT_REQ;

                // This cancel branch is the same as in the print-order delete handler:
                // SEND_ABORT_REQ, then the 0x3402 abort, then the flag is cleared and the state
                // moves to JUDGE_DELETE.
                sendDataToPRM(m_ManageOrderData.Make3402Data(0, "0", 1, 0), (uint)CtfExeKind.CTF_KIND_IF_PMC_DATA_CHECK_END, orderData.orderData.Order_No_Disp);
                orderData.judgeOrderFixSendFlg = false;
                changeState(2, 1, eOrderState.JUDGE_DELETE, ref orderData);

                orderData.OpenJudgeWindow = false;
            }
            else
            {
                // Unlike the print-order delete handler, this path sends no 0x3402 even in
                // JUDGE_EDIT_NEXT_PIECE_WAITING. It only clears the window flag, moves to
                // JUDGE_DELETE and logs.
                orderData.OpenJudgeWindow = false;
                // JUDGE_DELETEキューイング
                changeState(2, 1, eOrderState.JUDGE_DELETE, ref orderData);
                m_OrderLog.LogToMemory(3, String.Format("[{0}]PRMからのダミー中断応答(PRMウィンドウなし状態)", orderData.orderData.Order_No_Disp));
            }
            return orderData;
        }


        //JUDGE_DELETE
        private List<object> JUDGE_ERROR__EVENT_IN_PROCESS_ORDER_DELETE(List<object> screenEvent, tOrderData orderData)
        {
            orderData.OpenJudgeWindow = false;

            // Records that the PRM side has finished its abort, whatever the other two results
            // are.
            orderData.waitDeletePRM = eDeleteResult.ABORT_COMPLETION;

            // Final removal waits until POM and Publisher also report ABORT_COMPLETION. For
            // example, if POM is done but Publisher is still SEND_ABORT_REQ, only the PRM result
            // is stored and screenEvent comes back without additions.
            if (orderData.waitDeletePOM == eDeleteResult.ABORT_COMPLETION && orderData.waitDeletePublisher == eDeleteResult.ABORT_COMPLETION)
            {
                // The 0x0011 message with the order ID is added first. The 0x0010 display update
                // follows, after both statuses are set to DELETE and operations are re-enabled.
                OpeScreenOrderID OpeScreenOrderID = new OpeScreenOrderID();
                OpeScreenOrderID.Order_ID = orderData.evtData.Order_ID;
                OpeScreenOrderID.messageID = eOpeScrnMessage.MESSAGE_0x0011;
                screenEvent.Add(OpeScreenOrderID);//印刷数変更オーダ情報通知

                orderData.dispData.status_Disp = eOpeScreenOrderStatus.OPEORDERSTATE_DELETE;
                orderData.dispData.status_Proc = eOpeScreenOrderStatus.OPEORDERSTATE_DELETE;
                orderData.dispData.operationEnable = true;

                disp_0x0010(orderData, ref screenEvent, true);

                m_OrderLog.LogToMemory(2, " < RECV > EvtMsg.EVENT_IN_PROCESS_ORDER_DELETE" +
                                                                   "   < SEND > MESSAGE_0x0011" +
                                                                   "  Order_ID = " + orderData.evtData.Order_ID);
                EventMessageOrderID sndmsg;
                sndmsg = new EventMessageOrderID();
                sndmsg.MessageID = EvtMsg.EVENT_ORDER_DATA_REMOVE;
                sndmsg.Order_ID = orderData.evtData.Order_ID;
                // EVENT_ORDER_DATA_REMOVE is queued last, after the screen events and the log
                // line.
                m_Queue.EnqueueEvent(sndmsg);
            }
            // Returns the same list that was passed in, with any additions appended.
            return screenEvent;
        }

    }
}
