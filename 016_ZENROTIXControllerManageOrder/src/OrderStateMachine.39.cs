/*
 * Drives the image-acquisition and judge phases of a per-order state machine. Each method takes
 * one event, the order's data by reference, and a list that collects screen updates. The
 * acquisition handler switches on the first sub-state element. It records each incoming frame,
 * keeps piece judge modes in line with the current mode, runs the correction calculation, totals
 * frame counts and refreshes the order display. On the image-count event it branches between
 * reserve and normal orders, then moves to completion or to waiting for a response. The two judge
 * handlers switch on the second sub-state element and route their events to helper methods, moving
 * between calculating and waiting sub-states.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.ServiceProcess;
using Npgsql;
using ZENROTIX.COMMON;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.DB.manageOrder;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.Controller.ManageOrder
{
    public partial class OrderStateMachine
    {
        #region private method

		/// <summary>
		/// Dispatches acquisition events by the sub-state held in orderData.state03[0]. Follow-up
		/// work is not done inline but handed off as event messages to m_Queue, m_OnePassProc or
		/// m_orderSubThread.
		/// </summary>
		private void stateMachine_ACQUIRE_IMAGE_MEDIA(EvtMsg messageID, object inEvent, ref tOrderData orderData, ref List<object> screenEvent, tWholeData wholeData, OprationScreenValue opeScrnVal)
		{
            // Only two sub-states react here; in any other value of state03[0] every event is
            // ignored.
            switch (orderData.state03[0])
			{
			// While frames are still arriving, this sub-state accepts the frame-info event, the
			// NHF+ frame-info event, the image-processing completion event and the image-count
			// event.
			case eOrderState.ACQUIRE_IMAGE_NORMAL_PROCESSING:
				if (messageID == EvtMsg.EVENT_INPUT_ACQUIRE_ITEM_TBL_INFO)
				{
					// The cast assumes this message ID always carries an
					// EventMessageNhfPlusFrameInfo payload; any other type would throw
					// InvalidCastException here.
					EventMessageNhfPlusFrameInfo recvEvent = (EventMessageNhfPlusFrameInfo)inEvent;
					// Nothing for this frame is registered unless the free-space check returns
					// true.
					if (chekcHDFreeSpace(wholeData, opeScrnVal, ref orderData, recvEvent, ref screenEvent))
					{
                        // This break leaves the whole switch, so while the flag is set the frame
                        // is dropped without registration, correction or display refresh.
                        if (commonGlobal.ErrAttnHDCheckSemaphoreDispFlg)
                        {
                            break;
                        }
                        // The stored frame number is read before registAcquireItemTbl runs. A full
                        // collect-finalize-collect cycle happens when it is 0, 1000, 2000 and so
                        // on.
                        if( orderData.evtData.Frame_No % 1000 == 0 ) {
                            GC.Collect();
                            GC.WaitForPendingFinalizers();
                            GC.Collect(); 
                        }
                        registAcquireItemTbl(ref orderData, recvEvent);
                        // Frame 1 of piece 1 sets the judge-mode change flag. Frame 1 of any later
                        // piece instead overwrites that piece's stored judge mode. Frames after 1
                        // take neither branch.
                        if (recvEvent.Frame_No == 1 &&
                            recvEvent.Piece_ID == 1 )
                        {
                            // １コマ目の情報を受け取った直後にジャッジ方式変更要求が来ても変更しない。
                            SetChangeJudgeModeFlag(ref orderData, recvEvent, ref screenEvent);
                        }
                        else if (recvEvent.Frame_No == 1 &&
                            1 < recvEvent.Piece_ID )
                        {
                            // ２ピース目以降の１コマ目、画像補正パラメータの取得を行う前に
                            // 現在のジャッジ方式を取得し、ジャッジ方式を１ピース目に合わせておく
                            Piece_Info pieceInfo = new Piece_Info();
                            // Filled by selectPiece_InfoToStruct and then reused as the key for
                            // UpdatePiece_Info, so the select must run first.
                            string DateTimeFolder;
                            this.m_ManageOrderData.selectPiece_InfoToStruct(
                                recvEvent.Order_ID, recvEvent.Piece_ID, out DateTimeFolder, ref pieceInfo);
                            // The log records the old stored mode and the new display mode before
                            // the assignment below replaces the old value.
                            m_OrderLog.LogToMemory(2, 
                                "[CHANGE_JUDGE_MODE]" + string.Format("[{0}]  {1} ピース目のジャッジ方式を 1 ピース目のジャッジ方式に合わせる  JudgeMode : {2} ⇒ {3}",
                                    DateTimeFolder, recvEvent.Piece_ID, 
                                    (eAcquireItemJudgeMode)pieceInfo.m_FJudgeMode, orderData.dispData.JudgeMode ));
                                                       
                            // For example, if piece 2 was stored with a different mode than the
                            // one now on display, its Piece_Info row is rewritten with the display
                            // value.
                            pieceInfo.m_FJudgeMode = (uint)orderData.dispData.JudgeMode;
                            this.m_ManageOrderData.UpdatePiece_Info(recvEvent.Order_ID, DateTimeFolder, recvEvent.Piece_ID, pieceInfo);
                        }
						//画像補正計算開始
                        m_OrderLog.LogToMemory(2, "[" + orderData.orderData.Order_No_Disp + "]"
                            + " 自動補正計算開始 : PieceID = " + orderData.evtData.Piece_ID + " : FrameNo = " + orderData.evtData.Frame_No);
						// A failed calculation only enqueues an error event. The frame still goes
						// on to the frame totals, the index-icon check and the display refresh
						// below.
						if (mathCorrParam(orderData.evtData.Order_ID, orderData.orderData.Order_No_Disp, orderData.evtData.Piece_ID, orderData.evtData.Frame_No, orderData) == false)
						{
							//画像補正計算エラー
							EventMessageOrderID stMegOrderID = new EventMessageOrderID();
							stMegOrderID.MessageID = EvtMsg.EVENT_INPUT_CORRECT_PARAM_ERR;
							stMegOrderID.Order_ID  = orderData.evtData.Order_ID;
							m_Queue.EnqueueEvent(stMegOrderID);
						}

                        // Each piece's first frame adds that piece's Frame_Amount. For example,
                        // pieces of 36 and 24 frames give a total of 60, which becomes the judge
                        // progress maximum.
                        if (orderData.evtData.Frame_No == 1)
                        {
                            //全体注文トータルコマ数を1コマ目より算出する
                            orderData.orderData.TotalFrameCount += orderData.evtData.Frame_Amount;
                            orderData.dispData.JUDGE.maxValue = (int)orderData.orderData.TotalFrameCount;
                            m_OrderLog.LogToMemory(2, "＊＊＊＊＊開始時間：" + TraceTime.Now);
                        }

						// 編集されたか判定元データを取る為
						Order_Info orderInfo;
						// The order record is reread from the database on every frame so that the
						// label switch reflects any edits.
						m_ManageOrderData.selectOrder_InfoToStruct(orderData.evtData.Order_ID, out orderInfo);

						uint labelSw = 0;
						// The short-circuit order checks each list's Count before indexing [0].
						// labelSw stays 0 unless output media is on and the first launch flag is
						// 1.
						if (orderInfo.m_VMediaOut_Info.Count > 0 &&
							orderInfo.m_VMediaOut_Info[0].m_FOutMediaSw == 1 &&
							orderInfo.m_VMediaOut_Info[0].m_VLabel_Info.Count > 0 &&
							orderInfo.m_VMediaOut_Info[0].m_VOutMeidaLaunch.Count > 0 &&
							orderInfo.m_VMediaOut_Info[0].m_VOutMeidaLaunch[0] == 1)
						{
							// 表１レーンのみ対応
							labelSw = orderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_FOutLabelSw;
						}

						// The icon is only ever raised to WANT here and is never cleared by this
						// code.
						if( (orderData.orderData.OutIndexSw == eOnOff.ON) || (labelSw == 1) ) {
							orderData.dispData.isIndexIcon = eIsIndexPrintEnabled.WANT;
						}


						// Pushes the refreshed order row into screenEvent.
						disp_0x0010( orderData, ref screenEvent, true );
					}
				}
				else if (messageID == EvtMsg.EVENT_INPUT_NHFPLUS_ACQUIRE_ITEM_TBL_INFO)
				{
					// This branch repeats the frame path without the periodic collection and
					// without the correction calculation.
					EventMessageNhfPlusFrameInfo recvEvent = (EventMessageNhfPlusFrameInfo)inEvent;
					if (chekcHDFreeSpace(wholeData, opeScrnVal, ref orderData, recvEvent, ref screenEvent))
					{
                        if (commonGlobal.ErrAttnHDCheckSemaphoreDispFlg)
                        {
                            break;
                        }

                        // Registration and the piece judge-mode handling run the same way as in
                        // the branch above.
                        registAcquireItemTbl(ref orderData, recvEvent);

                        if (recvEvent.Frame_No == 1 && 
                            recvEvent.Piece_ID == 1)
                        {
                            // １コマ目の情報を受け取った直後にジャッジ方式変更要求が来ても変更しない。
                            SetChangeJudgeModeFlag(ref orderData, recvEvent, ref screenEvent);
                        }
                        else if (recvEvent.Frame_No == 1 &&
                            1 < recvEvent.Piece_ID )
                        {
                            // ２ピース目以降の１コマ目、画像補正パラメータの取得を行う前に
                            // 現在のジャッジ方式を取得し、ジャッジ方式を１ピース目に合わせておく
                            Piece_Info pieceInfo = new Piece_Info();
                            string DateTimeFolder;
                            this.m_ManageOrderData.selectPiece_InfoToStruct(
                                recvEvent.Order_ID, recvEvent.Piece_ID, out DateTimeFolder, ref pieceInfo);
                            m_OrderLog.LogToMemory(2, 
                                "[CHANGE_JUDGE_MODE]" + string.Format("[{0}]  {1} ピース目のジャッジ方式を 1 ピース目のジャッジ方式に合わせる  JudgeMode : {2} ⇒ {3}",
                                    DateTimeFolder, recvEvent.Piece_ID, 
                                    (eAcquireItemJudgeMode)pieceInfo.m_FJudgeMode, orderData.dispData.JudgeMode ));
                                                       
                            pieceInfo.m_FJudgeMode = (uint)orderData.dispData.JudgeMode;
                            this.m_ManageOrderData.UpdatePiece_Info(recvEvent.Order_ID, DateTimeFolder, recvEvent.Piece_ID, pieceInfo);
                        }

                        if (orderData.evtData.Frame_No == 1)
                        {
                            //全体注文トータルコマ数を1コマ目より算出する
                            orderData.orderData.TotalFrameCount += orderData.evtData.Frame_Amount;
                            orderData.dispData.JUDGE.maxValue = (int)orderData.orderData.TotalFrameCount;
                            m_OrderLog.LogToMemory(2, "＊＊＊＊＊開始時間：" + TraceTime.Now);
                        }

                        // For reserve orders the label lookup, the icon update and the display
                        // refresh are all skipped.
                        if (orderData.orderData.IsReserveOrder == false)
                        {
                            // 編集されてない場合のみ。
						    // 編集されたか判定元データを取る為
						    Order_Info orderInfo;
						    m_ManageOrderData.selectOrder_InfoToStruct(orderData.evtData.Order_ID, out orderInfo);

                            uint labelSw = 0;
						    // The same guarded lookup of the first media-out lane and its first
						    // label as in the non-NHF+ branch.
						    if (orderInfo.m_VMediaOut_Info.Count > 0 && 
                                1 == orderInfo.m_VMediaOut_Info[0].m_FOutMediaSw &&
                                orderInfo.m_VMediaOut_Info[0].m_VLabel_Info.Count > 0 &&
                                orderInfo.m_VMediaOut_Info[0].m_VOutMeidaLaunch.Count > 0 && 
                                orderInfo.m_VMediaOut_Info[0].m_VOutMeidaLaunch[0] == 1)
						    {
							    // 表１レーンのみ対応
							    labelSw = orderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_FOutLabelSw;
						    }

                            if( (orderData.orderData.OutIndexSw == eOnOff.ON) || (labelSw == 1) ) {
						        orderData.dispData.isIndexIcon = eIsIndexPrintEnabled.WANT;
						    }

                            disp_0x0010( orderData, ref screenEvent, true );
                        }
					}
				}
				else if (messageID == EvtMsg.EVENT_OUTPUT_COMPLETE_ACQ_IMG_MEDIA_EX)   
				{
					// Passes false, whereas the WAIT_RESPONSE sub-state passes true to the same
					// handler.
					this.RecvEVENT_OUTPUT_COMPLETE_IMAGE_PROCESSING(inEvent, ref orderData, ref screenEvent, false);
				}
                else if (messageID == EvtMsg.EVENT_OUTPUT_NHF_PLUS_IMAGE_COUNT_INFO)
                {
					// The try covers only the optional folder deletion, so a bad file or cast is
					// logged and the state logic below still runs.
					try
					{
						// The comparison is ordinal and case-sensitive, so any value other than
						// exactly "Off" enables deletion.
						if(CCommonCtrlConfig.contConfig.Debug.NHF_Plus_Folder_Delete_SW != "Off")
						{
							EventMessagePathOrderID recvEvent = (EventMessagePathOrderID)inEvent;
							NHF_Plus_Complete NHF_Plus_Complete_Struct;
							// The completion XML at the event's path decides whether its folder is
							// removed. The removal is queued to the sub-thread, not done here.
							XmlAccess.XMLFile2Struct<NHF_Plus_Complete>(recvEvent.Path, out NHF_Plus_Complete_Struct);
							if(NHF_Plus_Complete_Struct.m_FDelete_Folder == 1)
							{
								CDeleteNhfPlusFolder eventMessageDeleteNhfPlusFolder = new CDeleteNhfPlusFolder();
								eventMessageDeleteNhfPlusFolder.NhfPlusFolderPath = recvEvent.Path;
                                m_orderSubThread.EnqueueEvent(eventMessageDeleteNhfPlusFolder, true);
							}
						}
					}
					catch(Exception ex)
					{
						m_OrderLog.LogToMemory(0, ex.Message + " : " + ex.GetType());
						CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
					}

                    // For a reserve order, the reserve marker is hidden, the display priority is
                    // restored and the attention flag is cleared before the display refresh. Three
                    // notifications then go out in a fixed order.
                    if (orderData.orderData.IsReserveOrder == true)
                    {
                        // 予備注文

						orderData.dispData.RESERVE.dispFlag = false;

						// 電送注文前回の背景色で表示する
						switch (orderData.orderData.priority)
						{
						case eWholeDataPriority.NORMAL:
							orderData.dispData.priority = eOpeScreenOrderPriority.NORMAL;
							break;
						case eWholeDataPriority.HIGH_PRIORITY:
							orderData.dispData.priority = eOpeScreenOrderPriority.HIGH_PRIORITY;
							break;
						case eWholeDataPriority.HIGHT1:
							orderData.dispData.priority = eOpeScreenOrderPriority.HIGHT1;
							break;
						case eWholeDataPriority.HIGHT2:
							orderData.dispData.priority = eOpeScreenOrderPriority.HIGHT2;
							break;
						case eWholeDataPriority.HIGHT3:
							orderData.dispData.priority = eOpeScreenOrderPriority.HIGHT3;
							break;
						default:
							break;
						}

                        orderData.dispData.attnFlag = 0;
						disp_0x0010( orderData, ref screenEvent, true );

                        // 電送予備注文のジャッジメッセージを出さないように通知
						EventReaserveOrder eventReaserveOrder = new EventReaserveOrder();
						eventReaserveOrder.MessageID = EvtMsg.EVENT_PAIR_RESERVE_ORDER_DATA_INTO_ACQUIRE_ITEM_TBL;
						eventReaserveOrder.Order_ID = orderData.orderData.Order_ID;
						eventReaserveOrder.iScanStatus = 3;
						// Sent to the one-pass processor, while the two registration notices below
						// go to m_Queue.
						m_OnePassProc.EnqueueEvent(eventReaserveOrder, false);

                        // 予備注文登録通知
						EventMessageOrderID stMsgOrderID = new EventMessageOrderID();
						stMsgOrderID.MessageID = EvtMsg.EVENT_CREATE_NEW_ORDER_ID;
						stMsgOrderID.Order_ID = orderData.orderData.Order_ID;
						m_Queue.EnqueueEvent(stMsgOrderID);

						// 通常注文登録通知
						EventMessageOrderID stMsgRegisterNormalOrder = new EventMessageOrderID();
						stMsgRegisterNormalOrder.MessageID = EvtMsg.EVENT_NBR_NEW_EXPOSURE_ORDER_INFO;
						stMsgRegisterNormalOrder.Order_ID = orderData.orderData.Order_ID;
						m_Queue.EnqueueEvent(stMsgRegisterNormalOrder);
                    }
                    else
                    {
                        // 通常注文
                        orderData.IsNhfPlusCompleteOrder = true;
						// Only register kind 4 triggers the stocked notice; every normal order
						// still gets the display refresh.
						if(orderData.orderData.Order_Register_Kind == 4)
						{
							// 電送平行/NHF+は　NORMALオーダーとして置けた通知
							EventMessageOrderID stNhfPlusStocked = new EventMessageOrderID();
							stNhfPlusStocked.MessageID = EvtMsg.EVENT_NHF_PLUS_STOCKED;
							stNhfPlusStocked.Order_ID = orderData.orderData.Order_ID;
							m_Queue.EnqueueEvent(stNhfPlusStocked);
						}
                        disp_0x0010(orderData, ref screenEvent, true);
                    }

					// 撮影完了か？
					if( checkAcquireTblEndMark(ref orderData) == eEndMark.COMPLETION ){
						// 撮影完了
						changeWholeState(EvtMsg.EVENT_INPUT_ACQUIRE_ITEM_TBL_COMPLETION, orderData.evtData.Order_ID, orderData.orderData.Order_No_Disp, eWholeDataState.STANDBY_CORR_PARAM);
						changeState(2, 0, eOrderState.ACQUIRE_IMAGE_COMPLETION, ref orderData );

						// キューには一度積む
						EventMessageOrderID stMsg0xC005 = new EventMessageOrderID();
						stMsg0xC005.MessageID = EvtMsg.EVENT_ACQUIRE_ITEM_TBL_COMPLETION;
						stMsg0xC005.Order_ID = orderData.evtData.Order_ID;
						m_Queue.EnqueueEvent(stMsg0xC005);

						OpeScreenMessageOnly wk = new OpeScreenMessageOnly();
						wk.messageID = eOpeScrnMessage.SET_MSGID_MANAGE_ORDER;
						screenEvent.Add(wk);
					}
					else {
						// Otherwise the order waits in WAIT_RESPONSE, where only the completion
						// event is handled.
						changeState(3 , 0 , eOrderState.ACQUIRE_IMAGE_NORMAL_WAIT_RESPONSE, ref orderData );
					}
				}
                break;
            // In this sub-state every message except the completion event is ignored.
            case eOrderState.ACQUIRE_IMAGE_NORMAL_WAIT_RESPONSE:
                if (messageID == EvtMsg.EVENT_OUTPUT_COMPLETE_ACQ_IMG_MEDIA_EX)
                {
                    this.RecvEVENT_OUTPUT_COMPLETE_IMAGE_PROCESSING(inEvent, ref orderData, ref screenEvent, true);
                }
                break;
			}
		}

        /// <summary>
        /// 修正中
        /// </summary>
        private void stateMachine_JUDGE_EDIT(EvtMsg messageID, object inEvent, ref tOrderData orderData, ref List<object> screenEvent )
        {
			// The common-data event is served before the sub-state switch, so it is answered in
			// every edit sub-state, and the method then returns.
			if (messageID == EvtMsg.EVENT_INPUT_COMMON_DATA)
			{
				this.send3405Proc(ref orderData);
                return;
			}

			// The judge handlers key on state03[1], unlike the acquisition handler, which keys on
			// state03[0].
			switch (orderData.state03[1])
			{
			// While calculating, the correction-parameter, frame-correction, piece-end and
			// combined-completion events are each routed to one helper.
			case eOrderState.JUDGE_EDIT_CALCULATING:
				if (messageID == EvtMsg.EVENT_OUTPUT_ACQUIRE_CORRECT_PARAMETER)
				{
					//補正要求情報取得成功
					orderData = JUDGE_EDIT_CALCULATING__EVENT_ACQUIRE_CORRECT_PARAMETER(orderData);
				}
                else if (messageID == EvtMsg.EVENT_INPUT_CORRECT_PARAM_OR_CORRECT_KOMA_NO)
                {
                    //補正終了受信
                    this.stateJUDGE_EVENT_PRM_CORRECT_KOMA(inEvent, ref orderData, ref screenEvent, false);
                }
                else if (messageID == EvtMsg.EVENT_PIECE_END_JUDGE)
                {
                    // The helper returns the updated order data, which replaces the caller's copy
                    // through the ref parameter.
                    orderData = JUDGE_EDIT_CALCULATING__EVENT_PIECE_END_JUDGE(orderData);
                }
                else if (messageID == EvtMsg.EVENT_INPUT_CORRECT_PARAM_OR_PIECE_END)
                {
                    // Both edit sub-states share this completion handler.
                    JUDGE_EDIT__EVENT_PRM_COMPLETE_JUDGE(inEvent, ref orderData, ref screenEvent);
                }
				break;
			// Only the correction-parameter handler differs from the calculating sub-state; it
			// takes the event payload and the screen list.
			case eOrderState.JUDGE_EDIT_NEXT_PIECE_WAITING:
				if (messageID == EvtMsg.EVENT_OUTPUT_ACQUIRE_CORRECT_PARAMETER)
				{
					//補正要求情報取得成功
					this.JUDGE_EDIT_NEXT_PIECE_WAITING__EVENT_ACQUIRE_CORRECT_PARAMETER(inEvent, ref orderData, ref screenEvent);
				}
                else if (messageID == EvtMsg.EVENT_INPUT_CORRECT_PARAM_OR_CORRECT_KOMA_NO)
                {
                    //補正終了受信
                    this.stateJUDGE_EVENT_PRM_CORRECT_KOMA(inEvent, ref orderData, ref screenEvent, false);
                }
                else if (messageID == EvtMsg.EVENT_PIECE_END_JUDGE)
                {
                    // Same return-and-replace pattern as in the calculating sub-state, with this
                    // sub-state's helper.
                    orderData = JUDGE_EDIT_NEXT_PIECE_WAITING__EVENT_PIECE_END_JUDGE(orderData);
                }
                else if (messageID == EvtMsg.EVENT_INPUT_CORRECT_PARAM_OR_PIECE_END)
                {
                    JUDGE_EDIT__EVENT_PRM_COMPLETE_JUDGE(inEvent, ref orderData, ref screenEvent);
                }
				break;
			}
			return;
		}

		/// <summary>
		/// ジャッジ・パラメータ補正依頼
		/// </summary>
		private void stateMachine_JUDGE_PARAM(EvtMsg messageID, object inEvent, ref tOrderData orderData, ref List<object> screenEvent )
		{
			// As in the edit handler, common data is served first for every judge-parameter
			// sub-state.
			if (messageID == EvtMsg.EVENT_INPUT_COMMON_DATA)
			{
				this.send3405Proc(ref orderData);
                return;
			}

			switch (orderData.state03[1])
			{
			// The correction demand is processed before the film-image session request is sent.
			// The frame-correction handler gets true here, where the edit handler passes false.
			case eOrderState.JUDGE_PARAM_CALCULATING:
				if (messageID == EvtMsg.EVENT_OUTPUT_ACQUIRE_CORRECT_PARAMETER)
				{
					//補正要求情報取得成功
					this.processCorrDemand(ref orderData);
					//フィルム画セッション取得要求
					this.sendWaitFilmImage(ref orderData);
				}
                else if (messageID == EvtMsg.EVENT_INPUT_CORRECT_PARAM_OR_CORRECT_KOMA_NO)
                {
                    //補正終了受信
                    this.stateJUDGE_EVENT_PRM_CORRECT_KOMA(inEvent, ref orderData, ref screenEvent, true);
                }
                else if (messageID == EvtMsg.EVENT_PIECE_END_JUDGE)
                {
                    //ジャッジコマ進行完了通知送信
                    this.judgeEndSendData(orderData.evtData.Order_ID, orderData.judgeProcessingPieceID, orderData.orderData.Order_No_Disp);
                    // The piece-end notice is sent first, then the state moves to
                    // PIECE_END_WAITING, where piece-end events are no longer accepted.
                    this.changeState(3, 1, eOrderState.JUDGE_PARAM_PIECE_END_WAITING, ref orderData);
                }
				break;
			// Here the correction-parameter event only re-requests the film image, without
			// processing the demand again.
			case eOrderState.JUDGE_PARAM_PIECE_END_WAITING:
				if (messageID == EvtMsg.EVENT_OUTPUT_ACQUIRE_CORRECT_PARAMETER)
				{
					//フィルム画セッション取得要求
					this.sendWaitFilmImage(ref orderData);
				}
                else if (messageID == EvtMsg.EVENT_INPUT_CORRECT_PARAM_OR_CORRECT_KOMA_NO)
                {
                    //補正終了受信
                    this.stateJUDGE_EVENT_PRM_CORRECT_KOMA(inEvent, ref orderData, ref screenEvent, true);
                }
                else if (messageID == EvtMsg.EVENT_INPUT_CORRECT_PARAM_OR_PIECE_END)
                {
                    // This completion event is accepted only in this judge-parameter sub-state.
                    this.JUDGE_PARAM_PIECE_END_WAITING__EVENT_PRM_COMPLETE_JUDGE(inEvent, ref orderData, ref screenEvent);
                }
				break;
			// In this sub-state only the correction-parameter event is handled.
			case eOrderState.JUDGE_PARAM_NEXT_PIECE_WAITING:
				if (messageID == EvtMsg.EVENT_OUTPUT_ACQUIRE_CORRECT_PARAMETER)
				{
					//補正要求情報取得成功
					this.JUDGE_PARAM_NEXT_PIECE_WAITING__EVENT_ACQUIRE_CORRECT_PARAMETER(inEvent, ref orderData, ref screenEvent);
				}
				break;
			// Once the order end is reached, every event except common data is ignored.
			case eOrderState.JUDGE_PARAM_ORDER_END_WAITING:
				//終了
				break;
			}
		}

		#endregion

	}
}
