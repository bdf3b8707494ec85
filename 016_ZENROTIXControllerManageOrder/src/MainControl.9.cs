/*
 * Turns one incoming order-management event into a tOrderData record for the order state machine.
 * fepOrderData reads the order number from the message, plus any piece, frame, judge-mode and
 * media values it carries, then loads the stored order and stamps those values into its evtData.
 * Path-order messages take their own route: they either load a reserve order and recheck its
 * promotion print, or build a new record through OSM.createOrderData. Several Anarai messages set
 * or clear the m_IsJudgeOrder field, and a later piece-info message reads it to decide whether to
 * open the judge screen. When no order number is found, the order cannot be loaded, or anything
 * throws, the caller gets a fresh tOrderData whose evtData.Order_ID is empty, so the out parameter
 * is assigned on every path.
 */
using ZENROTIX.Controller.ManageQueue;
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;

using ZENROTIX.COMMON.LOG;                   //ログ管理
using ZENROTIX.DB;
using ZENROTIX.DB.manageOrder;
using ZENROTIX.Controller.Common;
using ZENROTIX.OutDeviceIf;                  //出力デバイス管理
using ZENROTIX.COMMON;

namespace ZENROTIX.Controller.ManageOrder
{
    #region オーダー管理主クラス
    public partial class MainControl
    {
        #region オーダーデータの読み出し
        /// <summary>
        /// オーダーのデータ読み出し
        /// </summary>
        private void fepOrderData(EvtMsg messageID,     //受取メッセージID
                                  Object inEvent,       //受取メッセージイベント
                                  out tOrderData orderData,
                                  manageOrderData      m_ManageOrderData,
                                  OrderStateMachine OSM )
        {
            // Collects the order number from whichever message arrives. Each branch appends at
            // most once to this empty builder, so its final text is the order number alone, and an
            // empty text later selects the empty result.
            StringBuilder s_oderNo = new StringBuilder();
            // Defaults for the values copied into evtData. A message that carries no judge mode,
            // piece, frame or frame count leaves these at UNDEFINED and 0.
            eAcquireItemJudgeMode judgeMode = eAcquireItemJudgeMode.cAJ_MODE_UNDEFINED;
            uint readPieceID = 0;
            uint readFrameNo = 0;
            uint readFrameAmount = 0;
            // Only the three frame-info branches change the media. EvtOrderNhfPlusFrameInfoOPPO,
            // for example, sets cAIM_CARD, while a piece-info message leaves cAIM_OTHERS in
            // evtData.Media.
            eAcquireItemMedia media = eAcquireItemMedia.cAIM_OTHERS;
            // Everything below runs inside one try. A cast of inEvent to the wrong message type, a
            // null message, a [0] read on an empty array, or a failing load all end in the catch
            // at the bottom, which logs the error and returns the empty record.
            try
            {
                // Path-order messages are handled on their own. The record is loaded or created
                // right here rather than through the shared lookup at the end, so none of the read
                // values are stamped into evtData and the judge screen is not considered.
                if (messageID == EvtMsg.EvtOrderPathOrderID)
                {
                    #region Order Switch
                    // This is the only branch that reads Order_Register_Kind. The ID goes into the
                    // builder so the same empty-text test applies as in the other branches.
                    EventMessagePathOrderID s_OrderPath = (EventMessagePathOrderID)inEvent;
                    s_oderNo.Append(s_OrderPath.Order_ID);

                    // An empty Order_ID skips both intake routes and produces the empty record
                    // built in the else below.
                    if (s_oderNo.ToString().Length > 0)
                    {
                        // For the reserve-second kind, the record is read with LoadOrderData
                        // instead of being built from the message. Its bool result is not
                        // examined, so the lines after it work on whatever it put into orderData.
                        if (s_OrderPath.Order_Register_Kind == (UInt32)eNKRSVOrderRegKind.NKRSV_OrderKind_ReserveSecond)
                        {
                            // ワンパスオーダーの受付処理(RP1100工程)
                            OrderDataAcc.LoadOrderData(s_oderNo.ToString(), out orderData);
                            // The reserve flag is set before the promotion check, which receives
                            // the whole record by ref.
                            orderData.orderData.IsReserveOrder = true;
                            // 受付日時からプロモーションプリント要否を再チェック
                            m_OrderLog.LogToMemory(3, "ワンパスオーダーのプロモーションプリントチェックを行う");
                            // Runs the promotion print check on the loaded record by ref, passing
                            // the log and m_ManageOrderData. The restart flag it leaves behind can
                            // still be overridden just below.
                            OrderStateMachine.WGPromoPrintCheck(ref orderData,m_OrderLog, m_ManageOrderData);
                            // 未受付の場合はチェック不要
                            if(orderData.orderData.Order_Operation == (uint)Common.eReserveInfoOrderOperation.UNDEFINED)
                            {
                                // While Order_Operation is still UNDEFINED the order has not been
                                // accepted, so the restart check is switched off whatever the
                                // promotion check decided.
                                orderData.orderData.WGPromoPrint.bNeedCheckRestart = false;
                            }
                        }
                        else
                        {
                            // 通常オーダーの受付処理(RP1200工程)
                            OSM.createOrderData(out orderData, s_oderNo.ToString(), s_OrderPath);
                            // Records built by createOrderData are marked as not reserve orders.
                            // IsReserveDevelopOnly is set only for the DevOnly kind; for every
                            // other kind it keeps whatever createOrderData gave it.
                            orderData.orderData.IsReserveOrder = false;
                            // 展開のみ予約オーダーの受付のため、双方向に再送する
                            if (s_OrderPath.Order_Register_Kind == (UInt32)eNKRSVOrderRegKind.NKRSV_OrderKind_DevOnly)
                            {
                                orderData.orderData.IsReserveDevelopOnly = true;
                            }
                        }
                    }
                    else
                    {
                        // The empty-result shape used throughout the method: a new tOrderData
                        // holding a new evtData whose Order_ID is string.Empty, with every other
                        // field left at its default.
                        orderData = new tOrderData();
                        orderData.evtData = new tOrderData_EventData();
                        orderData.evtData.Order_ID = string.Empty;
                    }

                    #endregion
                    //ログ
                    m_OrderLog.LogToMemory(3, "[MesOrder] OrderState MesID(" + messageID + ") Priority=" + s_OrderPath.OcPriorityType.ToString());

                }
                else
                {
                    #region Order Switch

                    //PRMからの通知イベントなのか確認する
                    string s_RecieveHeader = string.Empty;

                    // Each case casts inEvent to the type that belongs to the ID and copies out
                    // the order number, plus piece, frame and judge values where the message has
                    // them. s_RecieveHeader receives a short text that goes into the state log
                    // line once the order has been loaded.
                    switch (messageID)
                    {
                        // The frame-info IDs are the only ones that fill all five evtData inputs.
                        // The variants differ only in media: film print here, others for PR, and
                        // card for both OPPO IDs.
                        case EvtMsg.EvtOrderNhfPlusFrameInfo:
                            #region コマ情報
                            {
                                EventMessageNhfPlusFrameInfo s_Order = (EventMessageNhfPlusFrameInfo)inEvent;
                                s_oderNo.Append(s_Order.Order_ID);
                                readPieceID = s_Order.Piece_ID;
                                readFrameNo = s_Order.Frame_No;
                                readFrameAmount = s_Order.Frame_Amount;
                                judgeMode = s_Order.JudgeMode;
                                media = eAcquireItemMedia.cAIM_FILM_PRINT;
                                // For piece 5, frame 12 the header reads "Piece_ID = 5 : Frame_No
                                // = 12".
                                s_RecieveHeader = "Piece_ID = " + readPieceID.ToString() + " : Frame_No = " + readFrameNo.ToString();                                
                            }
                            #endregion
                            break;
                        case EvtMsg.EvtOrderNhfPlusFrameInfoPR:
                            #region コマ情報(PR)
							{
								// Same fields as the plain frame-info case. Only the media
								// differs: cAIM_OTHERS for the PR variant.
								EventMessageNhfPlusFrameInfo s_Order = (EventMessageNhfPlusFrameInfo)inEvent;
								s_oderNo.Append(s_Order.Order_ID);
								readPieceID = s_Order.Piece_ID;
								readFrameNo = s_Order.Frame_No;
								readFrameAmount = s_Order.Frame_Amount;
								judgeMode = s_Order.JudgeMode;
								media = eAcquireItemMedia.cAIM_OTHERS;
								s_RecieveHeader = "Piece_ID = " + readPieceID.ToString() + " : Frame_No = " + readFrameNo.ToString();
							}
                            #endregion
                            break;
                        case EvtMsg.EvtOrderNhfPlusFrameInfoOPPO:
                        case EvtMsg.EvtOrderNhfPlusFrameInfoOPPOAdd:
                            #region コマ情報(OPPO)
							{
								// Both OPPO IDs share this branch and record cAIM_CARD as the
								// media.
								EventMessageNhfPlusFrameInfo s_Order = (EventMessageNhfPlusFrameInfo)inEvent;
								s_oderNo.Append(s_Order.Order_ID);
								readPieceID = s_Order.Piece_ID;
								readFrameNo = s_Order.Frame_No;
								readFrameAmount = s_Order.Frame_Amount;
								judgeMode = s_Order.JudgeMode;
								media = eAcquireItemMedia.cAIM_CARD;
								s_RecieveHeader = "Piece_ID = " + readPieceID.ToString() + " : Frame_No = " + readFrameNo.ToString();
							}
                            #endregion
                            break;
                        // All four piece-info IDs share one message type and supply only the
                        // piece, so frame, frame count and judge mode stay at their defaults. Only
                        // the Normal and plain PieceInfo IDs can open the judge screen further
                        // down.
                        case EvtMsg.EvtOrderNhfPlusPieceInfoStart:
                        case EvtMsg.EvtOrderNhfPlusPieceInfoEnd:
                        case EvtMsg.EvtOrderNhfPlusPieceInfo:
                        case EvtMsg.EvtOrderNhfPlusPieceInfoNormal:
                            #region ピース情報
                            {
                                EventMessageNhfPlusPieceInfo s_Order = (EventMessageNhfPlusPieceInfo)inEvent;
                                s_oderNo.Append(s_Order.Order_ID);
                                readPieceID = s_Order.Piece_ID;
                                s_RecieveHeader = "Piece_ID = " + readPieceID.ToString();
                            }
                            #endregion
                            break;
                        // Reorder messages supply only the order number to evtData. Their piece
                        // and frame appear in the log header, but readPieceID and readFrameNo stay
                        // 0.
                        case EvtMsg.EvtOrderReorder:
                            #region コマちょこ転送
                            {
                                EventMessageReorder s_Order = (EventMessageReorder)inEvent;
                                s_oderNo.Append(s_Order.Order_ID);
                                s_RecieveHeader = "Piece_ID = " + s_Order.Piece_ID.ToString() + " : Frame_No = " + s_Order.Frame_No.ToString();
                            }
                            #endregion
                            break;
                        // These three IDs use the path-order message type, but unlike
                        // EvtOrderPathOrderID they go through the shared lookup, which only loads
                        // an existing record and never creates one.
                        case EvtMsg.EvtOrderOpenOrder:
                        case EvtMsg.EvtOrderOpenReserveOrder:
                        case EvtMsg.EVENT_OUTPUT_NHF_PLUS_IMAGE_COUNT_INFO:
                            #region openOrder
                            {
                                EventMessagePathOrderID s_Order = (EventMessagePathOrderID)inEvent;
                                s_oderNo.Append(s_Order.Order_ID);
                            }
                            #endregion
                            break;
                        // Input-reason, path-reason, judge and NORID messages each supply only the
                        // order number. EvtOrderJudge is one of the IDs later left out of the
                        // state log line.
                        case EvtMsg.EvtOrderInputIReason:
                            #region inpIReasonOrder
                            {
                                EventMessageInpIReason s_Order = (EventMessageInpIReason)inEvent;
                                s_oderNo.Append(s_Order.Order_ID);
                            }
                            #endregion
                            break;
                        case EvtMsg.EvtOrderPathReason:
                        case EvtMsg.EvtOrderPathReasonRetry:
                            #region pathReasonOrder
                            {
                                EventMessagePathReason s_Order = (EventMessagePathReason)inEvent;
                                s_oderNo.Append(s_Order.Order_ID);
                            }
                            #endregion
                            break;
                        case EvtMsg.EvtOrderJudge:
                        case EvtMsg.EvtOrderJudgeSkip:
                        case EvtMsg.EVENT_PIECE_END_JUDGE:
                            #region judgeOrder
                            {
                                EventMessageJudge s_Order = (EventMessageJudge)inEvent;
                                s_oderNo.Append(s_Order.Order_ID);
                            }
                            #endregion
                            break;
                        case EvtMsg.EvtOrderNORID:
                            #region orderNORID
                            {
                                EventMessageOrderID s_Order = (EventMessageOrderID)inEvent;
                                s_oderNo.Append(s_Order.Order_ID);
                            }
                            #endregion
                            break;
                        case EvtMsg.EvtAnarai4300:
                            #region Anarai4300処理

                            {
                                // PRショートムービーの情報を取得
                                TEventIPC s_Event = (TEventIPC)inEvent;
                				// The builder is still empty here, so whatever Anaraiz4300 appends
                				// through the ref becomes the order number; it also sets
                				// readPieceID.
                				OSM.Anaraiz4300(s_Event, ref s_oderNo, ref readPieceID);

                                //オーダを受けるモードが「リダクション有り/リダクションなし選択モード」のときはジャッジ処理待ち中断連携はしない(正しく動作しないため)
                                if (eAcquireItemJudgeMode.cAJ_MODE_REDUCTION_DEFAULT != GetJudgeMode(s_oderNo, readPieceID))
                                {
                                    // The judge mode is looked up from the order number and piece
                                    // just read, and the flag is raised unless the mode is
                                    // cAJ_MODE_REDUCTION_DEFAULT. m_IsJudgeOrder is not keyed by
                                    // order, so the latest of the 4300, 4301, 4303 and 4305
                                    // branches decides it for whichever piece-info message comes
                                    // next.
                                    m_IsJudgeOrder = true;
                                }

                                s_RecieveHeader = "PRMからのジャッジ開始応答(0x4300) : Piece_ID=" + readPieceID.ToString();
                            }
                            #endregion
                            break;
                        case EvtMsg.EvtAnarai4301:
                            #region Anarai4301処理
                            {
                                string retStr;	// オーダー番号 or "RETNG_NOORD" / "RETNG_ABORTING"

                                TEventIPC s_Event = (TEventIPC)inEvent;
                                // Anaraiz4301 returns either an order number or one of the two
                                // sentinel strings tested next.
                                OSM.Anaraiz4301(s_Event, out retStr);

                                // 該当オーダーなし、または中断中の場合は処理しない
                                if (retStr == "RETNG_NOORD" || retStr == "RETNG_ABORTING")
                                {
                                    // Returning from inside the try works only because orderData
                                    // is assigned first; the out parameter must be set on every
                                    // exit.
                                    orderData = new tOrderData();
                                    orderData.evtData = new tOrderData_EventData();
                                    orderData.evtData.Order_ID = string.Empty;
                                    return;
                                }

                                s_oderNo.Append(retStr);

                                s_RecieveHeader = "PRMからの中断応答(0x4301) : " + retStr;

                                //オーダを受けるモードが「リダクション有り/リダクションなし選択モード」のときはジャッジ処理待ち中断連携はしない(正しく動作しないため)
                                if (eAcquireItemJudgeMode.cAJ_MODE_REDUCTION_DEFAULT != GetJudgeMode(s_oderNo, readPieceID))
                                {
                                    // Clears the judge flag. readPieceID was never set in this
                                    // branch, so GetJudgeMode above received piece 0 together with
                                    // the new order number.
                                    m_IsJudgeOrder = false;
                                }
                            }
                            #endregion
                            break;
                        case EvtMsg.EvtAnarai4302:
                            #region Anarai4302処理
                            {
                                // PRショートムービー作成の応答情報を取得
                                TEventIPC s_Event = (TEventIPC)inEvent;

                                // Anaraiz4302_Preprocessing must run first. It fills
                                // OSM.m_data4302, and the order number, piece and frame read below
                                // come from that state on OSM, not from the event object.
                                OSM.Anaraiz4302_Preprocessing(s_Event);

                                // オーダー番号
                                s_oderNo.Append(OSM.m_data4302.m_FIPC_Body_4302.m_FOrder_ID);

                                // This branch leaves readFrameNo at 0. The frame number only goes
                                // into the log header.
                                readPieceID = OSM.m_data4302.m_FIPC_Body_4302.m_FPiece_ID;

                                s_RecieveHeader = "PRMからのコマ補正応答(0x4302) : Piece_ID=" + readPieceID.ToString();
                                // The frame lookup takes element 0 of two nested arrays. If either
                                // is empty or missing, the exception is logged here, the header
                                // simply lacks the frame part, and intake continues.
                                try
                                {
                                    s_RecieveHeader = s_RecieveHeader + " : Frame_No=" +
                                                        OSM.m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No.ToString();
                                }
                                catch (Exception ex)
                                {
                                    m_OrderLog.LogToMemory(LogManager.cTYPE_ERROR, string.Format("Exception : {0} : {1}", ex.Message, ex.GetType().ToString()));
                                    CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                                }
                            }
                            #endregion
                            break;
                        case EvtMsg.EvtAnarai4303:
                            #region Anarai4303処理
                            {
                                // 中断要求の情報を取得
                                TEventIPC s_Event = (TEventIPC)inEvent;
                                string outOrderStr;
                                // Anaraiz4303 supplies only the order number. No sentinel test
                                // follows, so whatever it returns is used as-is for the lookup.
                                OSM.Anaraiz4303(s_Event, out outOrderStr);

                                s_oderNo.Append(outOrderStr);

                                //オーダを受けるモードが「リダクション有り/リダクションなし選択モード」のときはジャッジ処理待ち中断連携はしない(正しく動作しないため)
                                if (eAcquireItemJudgeMode.cAJ_MODE_REDUCTION_DEFAULT != GetJudgeMode(s_oderNo, readPieceID))
                                {
                                    // Clears the judge flag. readPieceID is still 0 here, so
                                    // GetJudgeMode receives piece 0.
                                    m_IsJudgeOrder = false;
                                }

                                s_RecieveHeader = "PRMからの中断要求(0x4303)";
                            }
                            #endregion
                            break;
                        case EvtMsg.EvtAnarai4305:
                            #region Anarai4305処理
                            {
                                // ショート終了通知を取得
                                TEventIPC s_Event = (TEventIPC)inEvent;
                                // Anaraiz4305 fills both the order number and the piece by ref.
                                // Unlike the 4301 and 4303 branches, the judge-mode lookup here
                                // therefore uses the real piece.
                                OSM.Anaraiz4305(s_Event, ref s_oderNo, ref readPieceID);

                                //オーダを受けるモードが「リダクション有り/リダクションなし選択モード」のときはジャッジ処理待ち中断連携はしない(正しく動作しないため)
                                if (eAcquireItemJudgeMode.cAJ_MODE_REDUCTION_DEFAULT != GetJudgeMode(s_oderNo, readPieceID))
                                {
                                    // Clears the flag raised by the EvtAnarai4300 branch, unless
                                    // the order is in the reduction-default mode.
                                    m_IsJudgeOrder = false;
                                }

                                s_RecieveHeader = "PRMからのジャッジ終了通知(0x4305) : Piece_ID=" + readPieceID.ToString();
                            }
                            #endregion
                            break;
                        case EvtMsg.EvtAnarai4307:
                            #region Anarai4307処理
                            {
                                // 焼付終了通知を取得
                                string outFromTarget;      //メッセージの送信先
                                TEventIPC s_Event = (TEventIPC)inEvent;
                                // Anaraiz4307 returns piece and frame through out parameters,
                                // replacing the zero defaults that later go into evtData.
                                OSM.Anaraiz4307(s_Event, out outFromTarget, out readPieceID, out readFrameNo);

                                // The string returned in outFromTarget is used as the order number
                                // for the load below.
                                s_oderNo.Append(outFromTarget);
                            
                                s_RecieveHeader = "PRMから本スキャン画像取得要求(0x4307) : " + outFromTarget + " : Piece_ID=" + readPieceID.ToString() + " : Frame_No=" + readFrameNo.ToString();
                            }
                            #endregion
                            break;
                        // Completion messages from the output device. OutInfo[0] is read for the
                        // header, so an empty OutInfo throws and the call ends with the empty
                        // record from the outer catch.
                        case EvtMsg.EvtOutCompletePrint:
                        case EvtMsg.EvtOutCompleteIndexPrint:
                        case EvtMsg.EvtOutCompleteLabelPrint:
                        case EvtMsg.EVENT_COMPLETE_NF_COPY:
                        case EvtMsg.EVENT_OUT_COMPLETE_JOB:
                            #region 0x21001

                            {
                                // 出力デバイスからの終了情報を取得
                                EventMessageCompletePrint wEventMessageCompletePrint = (EventMessageCompletePrint)inEvent;
                                s_oderNo.Append(wEventMessageCompletePrint.Order_ID);
                                s_RecieveHeader = "Job_ID = " + wEventMessageCompletePrint.Job_ID.ToString()
                                    + " : Print_No = " + wEventMessageCompletePrint.OutInfo[0].Print_No.ToString() + "]";
                            }
                            #endregion
                            break;
                        // Output-start messages supply the order number, and only Job_ID goes into
                        // the header.
                        case EvtMsg.EvtOutOuputInfo:
                        case EvtMsg.EVENT_PRINT_FOR_CLICK:
                            #region 0x21002

                            {
                                // 出力デバイス出力開始情報を取得
                                EventMessageOutputInfo wEventMessageCompletePrint = (EventMessageOutputInfo)inEvent;
                                s_oderNo.Append(wEventMessageCompletePrint.Order_ID);
                                s_RecieveHeader = "Job_ID = " + wEventMessageCompletePrint.Job_ID.ToString() + "]";
                            }
                            #endregion
                            break;
                        // Maintenance messages supply only the order number and set no header.
                        case EvtMsg.EvtOutErrorAttention:
                            #region 0x21003

                            {
                                // 出力デバイスからのメンテナンス情報を取得
                                EventMessageErrorAttention wEventMessageCompletePrint = (EventMessageErrorAttention)inEvent;

                                s_oderNo.Append(wEventMessageCompletePrint.Order_ID);
                            }
                            #endregion
                            break;
                        // Job_ID is stored in readPieceID, so for these IDs evtData.Piece_ID
                        // carries the job number. Print_No[0] and result[0] must exist, otherwise
                        // the outer catch returns the empty record.
                        case EvtMsg.EvtIpcPrintStatus305A:
                        case EvtMsg.EvtIpcPrintStatus305APV:
                        case EvtMsg.CREATEIMG_INDEX_END:
                            #region 0x305A
                            {
                                // ペーパー排出終了
                                TEvent305A wEventMeg = (TEvent305A)inEvent;
                                s_oderNo.Append(wEventMeg.Order_ID);
                                readPieceID = wEventMeg.Job_ID;
                                s_RecieveHeader = "Job_ID = " + wEventMeg.Job_ID.ToString() + " : Print_No = " + wEventMeg.Print_No[0].ToString() + " : Result = " + wEventMeg.result[0].ToString();
                            }
                            #endregion
                            break;
                        // One of the few non-frame-info branches that sets both piece and frame.
                        // Both then reach evtData, with judge mode still UNDEFINED and media
                        // OTHERS.
                        case EvtMsg.EvtOutOutputImage:
                            #region 0x3010

                            {
                                // 本スキャン情報を取得
                                EventMessageOutputImage wEventMessageOutputImage = (EventMessageOutputImage)inEvent;
                                s_oderNo.Append(wEventMessageOutputImage.Order_ID);
                                readPieceID = wEventMessageOutputImage.Piece_ID;
                                readFrameNo = wEventMessageOutputImage.Frame_No;
                                s_RecieveHeader = "Piece_ID = " + readPieceID.ToString() + " : Frame_No = " + readFrameNo.ToString() + " : Result = " + wEventMessageOutputImage.Result.ToString();
                            }
                            #endregion
                            break;
                        // Same pattern as the print-status branch above: Job_ID goes into
                        // readPieceID, and Media_No[0] and result[0] are read for the header.
                        case EvtMsg.EvtIpcIjFltChgCountRes:
                            #region 30A8 PV以外はこれを使う
                            {
                                // フィルム交換枚数に関する応答情報を受信
                                TEvent30A8 wEventMeg = (TEvent30A8)inEvent;
                                s_oderNo.Append(wEventMeg.Order_ID);
                                readPieceID = wEventMeg.Job_ID;

                                s_RecieveHeader = "Job_ID = " + wEventMeg.Job_ID.ToString() + " : Media_No = " + wEventMeg.Media_No[0].ToString() + " : Result = " + wEventMeg.result[0].ToString();
                            }
                            #endregion
                            break;

                        // Copy-result messages supply only the order number, read from a field
                        // named OrderID rather than Order_ID.
                        case EvtMsg.EvtOutCopyResult:
                        case EvtMsg.EvtOutCopyResultPV:
                        case EvtMsg.EVENT_30B2:                              // the publisher's frame-sort XML path (023 OutDeviceRenveRex)
                            #region 0x2300

                            {
                                // 初回コピー可否情報返信を取得
                                OutDeviceRenveRex.EventMessageCopyResult wEventMessageOutputImage = (OutDeviceRenveRex.EventMessageCopyResult)inEvent;
                                s_oderNo.Append(wEventMessageOutputImage.OrderID);
                            }
                            #endregion
                            break;

                        case EvtMsg.EvtOutErrorInfo:
                            #region 0x2401

                            {
                                // 出力デバイスからのエラー情報を取得
                                OutDeviceRenveRex.EventMessageErrorInfo wEventMessageOutputImage = (OutDeviceRenveRex.EventMessageErrorInfo)inEvent;
                                s_oderNo.Append(wEventMessageOutputImage.Order_ID);
                            }
                            #endregion
                            break;

                        // Device-connect and order-list messages are only cast and no order number
                        // is appended. The builder stays empty, so the method returns the empty
                        // record; a wrong type gives the same result through the catch.
                        case EvtMsg.EvtOutDeviceConnect:
                        case EvtMsg.EvtOutOrderList:
                            #region 0x2502

                            {
                                // 出力デバイスからの管理中情報を取得
                                OutDeviceRenveRex.EventMessageOrderList wEventMessageOutputImage = (OutDeviceRenveRex.EventMessageOrderList)inEvent;
                            }
                            #endregion
                            break;

                        // Like the branch above, only the cast is made and the result is the empty
                        // record.
                        case EvtMsg.EvtOutVerInfo:
                            #region 0x2400

                            {
                                // 出力デバイスからのバージョン情報を取得
                                OutDeviceRenveRex.EventMessageVerInfo wEventMessageOutputImage = (OutDeviceRenveRex.EventMessageVerInfo)inEvent;
                            }
                            #endregion
                            break;

                        // Only the cast is made and no order number is taken, so the result is the
                        // empty record.
                        case EvtMsg.EvtOutCopyInfo:
                            #region 0x21004

                            {
                                // 可否判断応答情報を取得
                                OutDeviceRenveRex.EventMessageCopyInfo wEventMessageOutputImage = (OutDeviceRenveRex.EventMessageCopyInfo)inEvent;
                            }
                            #endregion
                            break;

                        // Only the cast is made; the empty builder leads to the empty record.
                        case EvtMsg.EvtOutMediaOutInfo:
                            #region 0x1A06

                            {
                                // ペーパー出力情報を取得
                                OutDeviceRenveRex.EventMessageMediaOutInfo wEventMessageOutputImage = (OutDeviceRenveRex.EventMessageMediaOutInfo)inEvent;
                            }
                            #endregion
                            break;

                        // Order-result messages supply only the order number.
                        case EvtMsg.EvtOrderResult:
                            #region OrderResult
                            {
                                EventMessageOrderResult s_Order = (EventMessageOrderResult)inEvent;
                                s_oderNo.Append(s_Order.Order_ID);
                            }
                            #endregion
                            break;
                        // A long list of operation IDs that all use EventMessageOrderID and supply
                        // only the order number. The loaded record therefore gets evtData with
                        // piece, frame and frame count 0, judge mode UNDEFINED and media OTHERS.
                        case EvtMsg.EvtChangeFilmStock:
                        case EvtMsg.EvtOrderCancel:
                        case EvtMsg.EvtOutCancelJob:
                        case EvtMsg.EvtOrderHold:
                        case EvtMsg.EvtOrderHoldRelease:
                        case EvtMsg.EvtOrderDelete:
                        case EvtMsg.EvtOrderReprint:
                        case EvtMsg.EvtOrderPriorityChange:
                        case EvtMsg.EvtOrderPaperChange:
                        case EvtMsg.EvtOrderSuspend:
                        case EvtMsg.EvtOrderResume:
                        case EvtMsg.EvtOrderComplete:
                        case EvtMsg.EvtOrderRestart:
                        case EvtMsg.EvtOrderAbort:
                        case EvtMsg.EvtOrderCheckOut:
                        case EvtMsg.EvtOrderPayment:
                        case EvtMsg.EvtOrderReceipt:
                        case EvtMsg.EvtOrderDelivery:
                        case EvtMsg.EvtOrderBackup:
                        case EvtMsg.EvtOrderWriteMedia:
                        case EvtMsg.EvtOrderWriteMediaEnd:
                        case EvtMsg.MANAGEORDER_DISP_WRITE_QT:        // the media-out management's write request (WholeStateMachine.34 IsMediaOutOrder)
                        case EvtMsg.MANAGEORDER_MEDIA_EXTENT_IS_NONE: // a media order's price sheet printed (WholeStateMachine.16, 0x30E5)
                        case EvtMsg.EVENT_MEDIA_OUT_MANEGEMENT_END_JOB_SUCCESS1: // its follow-up (OrderStateMachine.13 stateMEDI_EVENT_30E5)
                        case EvtMsg.EvtOrderIndexPrint:
                        case EvtMsg.EvtOrderIndexPrintEnd:
                        case EvtMsg.EvtOrderPriceChange:
                        case EvtMsg.EvtReserveOrderAccept:
                        case EvtMsg.EvtReserveOrderCancel:
                        case EvtMsg.EvtReserveOrderComplete:
                        case EvtMsg.EvtReserveOrderDelete:
                            #region ChangeFilmStock
                            {
                                EventMessageOrderID s_Order = (EventMessageOrderID)inEvent;
                                s_oderNo.Append(s_Order.Order_ID);
                            }
                            #endregion
                            break;
                        // Handled with exactly the same steps as the operation list above.
                        case EvtMsg.EvtChangeProgramNO:
                            #region ChangeProgramNO
                            {
                                EventMessageOrderID s_Order = (EventMessageOrderID)inEvent;
                                s_oderNo.Append(s_Order.Order_ID);
                            }
                            #endregion
                            break;
                        // Order notifications of the same message type. Four of these IDs (start
                        // print, judge NOK and the 4308 and 4309 data) are later left out of the
                        // state log line.
                        case EvtMsg.EvtOrderStartPrint:
                        case EvtMsg.EvtOrderJudgeNOK:
                        case EvtMsg.EvtOrderEndPrint:
                        case EvtMsg.EvtOrderJudgeOK:
                        case EvtMsg.EvtAnarai4308timePrintData:
                        case EvtMsg.EvtAnarai4309remarksData:
                        case EvtMsg.EVENT_PROC_FULL_WORK:
                        case EvtMsg.EVENT_ORDER_START:
                        case EvtMsg.EVENT_PRINT_OUTIMAGE_STATE_INITIALIZE:   // printer change (WholeStateMachine.43)
                        case EvtMsg.EVENT_PRINT_STATE_INITIALIZE:
                            #region オーダー通知
                            {
                                EventMessageOrderID s_Order = (EventMessageOrderID)inEvent;
                                s_oderNo.Append(s_Order.Order_ID);
                            }
                            #endregion
                            break;

                        // Counter-reply messages from the output device supply only the order
                        // number.
                        case EvtMsg.EvtOutCompleteJob:
                        case EvtMsg.EvtOutCompleteJobIndex:
                        case EvtMsg.EvtOutCompleteJobLabel:
                        case EvtMsg.EvtOutCompleteJobCD:
                        case EvtMsg.EVENT_OUT_COMPLETE_SHEET:
                            #region カウンタ可否情報返信
                            {
                                // 出力デバイスからのカウンタ可否情報返信を取得
                                EventMessageCompleteJob wEventMessageOutputImage = (EventMessageCompleteJob)inEvent;
                                s_oderNo.Append(wEventMessageOutputImage.Order_ID);
                            }
                            #endregion
                            break;

                        // Label-index start and end notices supply only the order number.
                        case EvtMsg.EvtOutPrintLabelindex:
                            #region ラベルインデックス印刷開始・終了通知
                            {
                                //ラベルインデックス印刷開始・終了通知の情報を取得
                                EventMessagePrintLabelindexByOrder wEventMessageOutputImage = (EventMessagePrintLabelindexByOrder)inEvent;
                                s_oderNo.Append(wEventMessageOutputImage.Order_ID);

                            }
                            #endregion
                            break;

                        // The price-cancel message carries its order number in OrderID.
                        case EvtMsg.EvtOrderPriceCancel:
                            #region 価格取消
                            {
                                EventMessagePriceCancel wEventMeg = (EventMessagePriceCancel)inEvent;
                                s_oderNo.Append(wEventMeg.OrderID);
                            }
                            #endregion
                            break;

                        // Reserve-order screen updates supply only the order number, like the
                        // reserve-order branch that follows.
                        case EvtMsg.EvtReserveOrderUpdateScreen:
                            #region 予約オーダー画面更新
                            {
                                EventReaserveOrderUpdateScreen wEventMeg = (EventReaserveOrderUpdateScreen)inEvent;
                                s_oderNo.Append(wEventMeg.Order_ID);
                            }
                            #endregion
                            break;

                        case EvtMsg.EvtReserveOrder:
                            #region 予約オーダー
                            {
                                EventReaserveOrder wEventMeg = (EventReaserveOrder)inEvent;
                                s_oderNo.Append(wEventMeg.Order_ID);
                            }
                            #endregion
                            break;

                        // Hold-save completion supplies only the order number.
                        case EvtMsg.EvtHoldOnSaveComplete:
                            #region 保留保存完了
                            {
                                //保留保存完了の情報を取得
                                EventMessageHoldOnSave wEventMeg = (EventMessageHoldOnSave)inEvent;
                                s_oderNo.Append(wEventMeg.Order_ID);
                            }
                            #endregion
                            break;

                        // Both printer IDs use EventMessagePrinter and supply only the order
                        // number.
                        case EvtMsg.EvtOutPrinter:
                        case EvtMsg.EVENT_CHANGE_PRINTER:                    // the operation screen's printer change (022 CChangePrinterCtrl)
                            #region プリンタ印刷通知
                            {
                                //プリンタ印刷通知の情報を取得
                                EventMessagePrinter wEventMeg = (EventMessagePrinter)inEvent;
                                s_oderNo.Append(wEventMeg.Order_ID);

                            }
                            #endregion
                            break;
                        case EvtMsg.EvtOutOrderResult:
                            #region 出力結果通知
                            {
                                EventMessageOrderResult s_Order = (EventMessageOrderResult)inEvent;
                                s_oderNo.Append(s_Order.Order_ID);
                            }
                            #endregion
                            break;
                        case EvtMsg.EVENT_JUDGE_STATE_INITIALIZE:            // the judge side of a printer change (OrderStateMachine.9, changeWholeState)
                            // Cast and field read happen in one expression. A different message
                            // type throws here and ends in the empty record.
                            s_oderNo.Append(((EventMessageChangeOrder)inEvent).Order_ID);
                            break;
                        // Dispenser notices supply only the order number.
                        case EvtMsg.EvtOutDispenser:
                            #region ディスペンサ通知
                            {
                                EventMessageDispenser s_Order = (EventMessageDispenser)inEvent;
                                s_oderNo.Append(s_Order.Order_ID);
                            }
                            #endregion
                            break;
                        // Judge-mode change notices supply only the order number; their judge mode
                        // is not copied into judgeMode.
                        case EvtMsg.EvtOutChangeJudgeMode:
                            #region ジャッジモード変更完了通知
                            {
                                // ジャッジモード変更完了通知の情報を取得
                                EventMessageChangeJudgeMode wEventMessageOutputImage = (EventMessageChangeJudgeMode)inEvent;
                                s_oderNo.Append(wEventMessageOutputImage.Order_ID);
                            }
                            #endregion
                            break;

                        default:
                            // Any ID not listed shows a modal message box naming the ID, and
                            // MessageBox.Show blocks this thread until it is closed. The builder
                            // stays empty, so the method then returns the empty record.
                            System.Windows.Forms.MessageBox.Show("定義されていないメッセージ : [" + messageID.ToString() + "]");
                            break;
                    }
                    #endregion

                    //伝票情報の作成
                    if (s_oderNo.ToString().Length > 0)
                    {
                        // Only a successful load continues; a false return leads to the empty
                        // record in the else below. Both branches that follow replace the loaded
                        // evtData with a new object.
                        if (OrderDataAcc.LoadOrderData(s_oderNo.ToString(), out orderData))
                        {
                            #region Order Switch
                            // When the loaded record already has evtData, a fresh one receives the
                            // order number and every value read from the message. Example: a
                            // frame-info message for order A123, piece 2, frame 7 yields Order_ID
                            // A123, Piece_ID 2 and Frame_No 7, plus its judge mode, frame count
                            // and media.
                            if (orderData.evtData != null)
                            {
                                orderData.evtData = new tOrderData_EventData();
                                orderData.evtData.Order_ID = s_oderNo.ToString();
                                orderData.evtData.Piece_ID = readPieceID;
                                orderData.evtData.Frame_No = readFrameNo;
                                orderData.evtData.JudgeMode = judgeMode;
                                orderData.evtData.Frame_Amount = readFrameAmount;
                                orderData.evtData.Media = media;
                            }
                            else
                            {
                                // With no stored evtData the read values are still copied, but
                                // Order_ID is set empty. The caller then sees the same empty-ID
                                // marker as for a missing order, even though orderData holds the
                                // loaded record.
                                orderData.evtData = new tOrderData_EventData();
                                orderData.evtData.Order_ID = string.Empty;

                                orderData.evtData.Piece_ID = readPieceID;
                                orderData.evtData.Frame_No = readFrameNo;
                                orderData.evtData.JudgeMode = judgeMode;
                                orderData.evtData.Frame_Amount = readFrameAmount;
                                orderData.evtData.Media = media;

                                // Only the four frame-info IDs reach the folder removal below;
                                // every other ID falls through with no action.
                                switch (messageID)
                                {
                                    case EvtMsg.EvtOrderNhfPlusFrameInfo:
                                    case EvtMsg.EvtOrderNhfPlusFrameInfoOPPO:
                                    case EvtMsg.EvtOrderNhfPlusFrameInfoOPPOAdd:
                                    case EvtMsg.EvtOrderNhfPlusFrameInfoPR:
                                        #region ジャッジ処理で取得できなかった場合、ジャッジ用の画像フォルダを全削除する
                                        // The path is the configured image folder, the platform
                                        // separator and the order number, for example the image
                                        // root followed by A123. Disk-size bookkeeping is updated
                                        // first, then Directory.Delete removes the folder and
                                        // everything in it. Any failure is logged, FileOut is
                                        // called on the log, and the method carries on.
                                        try
                                        {
                                            if (Directory.Exists(CCommonConfigXml.getImageFolderPath() + Path.DirectorySeparatorChar + s_oderNo.ToString()))
                                            {
                                                CDiskManagement.UpdateTotalFileSize(s_oderNo.ToString(), true, 0);
                                                Directory.Delete(CCommonConfigXml.getImageFolderPath() + Path.DirectorySeparatorChar + s_oderNo.ToString(), true);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            m_OrderLog.LogToMemory(LogManager.cTYPE_ERROR, "fepOrderData() : folder=" + CCommonConfigXml.getImageFolderPath() + Path.DirectorySeparatorChar + s_oderNo.ToString() + " : " + ex.Message + " : " + ex.GetType());
                                            CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                                            m_OrderLog.FileOut();
                                        }
                                        #endregion
                                        break;
                                }
                            }
                            //ジャッジ画面を表示する
                            if (CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FInput_Operation.m_VShowJudgeSW.Count == 0)
                            {
                                // 表示スイッチが取得できていない場合は表示しない
                                if ((messageID == EvtMsg.EvtOrderNhfPlusPieceInfoNormal    // NormalCheck() CheckBookError() CheckPretestSequence() CheckComplete ( FEventCheck() CheckPretestHold() CheckHold() ) → OrderAcceptableCheck() → AcceptOrder() → ジャッジ → 処理停止なし
                                    || messageID == EvtMsg.EvtOrderNhfPlusPieceInfo)// CheckPretestHold() CheckHold() → OrderAcceptableCheck() → AcceptOrder() → ジャッジ → 処理停止あり
                                    )
                                {
                                    // The judge screen is considered only for the two piece-info
                                    // IDs. An empty ShowJudgeSW list runs the same test as a first
                                    // entry equal to VALID, so only a present first entry other
                                    // than VALID keeps the screen closed.
                                    m_OrderLog.LogToMemory(LogManager.cTYPE_FUNCTION_TRACE, "fepOrderData() : ピース受付完了");
                                    // m_IsJudgeOrder holds whatever the Anarai branches of earlier
                                    // calls left; nothing here resets it.
                                    if (m_IsJudgeOrder)
                                    {
                                        // ジャッジを要するオーダを受け付けた場合にジャッジ画面を表示する
                                        bool isSuccess = OpeWindow.ShowProcess(eRegAcc_MODULE.cMDL_JOG);
                                        // A false result is only traced in the log, and intake
                                        // continues.
                                        if (!isSuccess)
                                        {
                                            // OpeWindowのprocessChangeを使うため必ず成功する
                                            m_OrderLog.LogToMemory(LogManager.cTYPE_FUNCTION_TRACE, "ShowProcess() : 失敗");
                                        }
                                    }
                                }
                            }
                            else if (CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FInput_Operation.m_VShowJudgeSW[0] == (UInt32)InitSettingXml.InitSettingData.VALID)
                            {
                                // 表示スイッチが取得できている場合はスイッチの状況によって表示する
                                if ((messageID == EvtMsg.EvtOrderNhfPlusPieceInfoNormal    // NormalCheck() CheckBookError() CheckPretestSequence() CheckComplete ( FEventCheck() CheckPretestHold() CheckHold() ) → OrderAcceptableCheck() → AcceptOrder() → ジャッジ → 処理停止なし
                                    || messageID == EvtMsg.EvtOrderNhfPlusPieceInfo)// CheckPretestHold() CheckHold() → OrderAcceptableCheck() → AcceptOrder() → ジャッジ → 処理停止あり
                                    )
                                {
                                    // オーダーを受け付けた
                                    m_OrderLog.LogToMemory(LogManager.cTYPE_FUNCTION_TRACE, "fepOrderData() : ピース受付完了");
                                    // Same flag test as in the empty-switch branch above.
                                    if (m_IsJudgeOrder)
                                    {
                                        // ジャッジを要するオーダを受け付けた場合にジャッジ画面を表示する
                                        bool isSuccess = OpeWindow.ShowProcess(eRegAcc_MODULE.cMDL_JOG);
                                        if (!isSuccess)
                                        {
                                            // OpeWindowのprocessChangeを使うため必ず成功する
                                            m_OrderLog.LogToMemory(LogManager.cTYPE_FUNCTION_TRACE, "ShowProcess() : 失敗");
                                        }
                                    }
                                }
                            }
                            #endregion
                            // After a successful load, every ID except these five writes a state
                            // log line with Order_No_Disp and s_RecieveHeader. For IDs whose
                            // branch set no header, the line ends right after the message ID.
                            switch (messageID)
                            {
                                case EvtMsg.EvtOrderJudge:
                                case EvtMsg.EvtOrderStartPrint:
                                case EvtMsg.EvtOrderJudgeNOK:
                                case EvtMsg.EvtAnarai4308timePrintData:
                                case EvtMsg.EvtAnarai4309remarksData:
                                    break;
                                default:
                                    m_OrderLog.LogToMemory(3, "[MesOrder]["+ orderData.orderData.Order_No_Disp
                                        + "]オーダーステイト MessageID(" + messageID.ToString() + ")" + s_RecieveHeader);
                                    break;

                            }
                        }
                        else
                        {
                            // An order number was found, but LoadOrderData returned false.
                            orderData = new tOrderData();
                            orderData.evtData = new tOrderData_EventData();
                            orderData.evtData.Order_ID = string.Empty;
                        }
                    }
                    else
                    {
                        // No order number came out of the switch, as with the device-information
                        // IDs or an unknown ID.
                        orderData = new tOrderData();
                        orderData.evtData = new tOrderData_EventData();
                        orderData.evtData.Order_ID = string.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                // The catch covers every step above, including the path-order route. It logs the
                // stack trace and replaces any partly filled orderData with the empty record.
                m_OrderLog.LogToMemory(LogManager.cTYPE_ERROR, "fepOrderData() : " + ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                orderData = new tOrderData();
                orderData.evtData = new tOrderData_EventData();
                orderData.evtData.Order_ID = string.Empty;
            }
        }
        #endregion
    }
    #endregion
}
