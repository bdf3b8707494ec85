/*
 * Routes each event that reaches an order in the judge phase to the handling for that order's
 * state02[1] value. It is split into one dispatcher for operator buttons, stop and delete requests
 * and PRM stop replies, and one for the ordinary judge flow. The button and delete paths usually
 * cancel media input, send a 3402 stop request to PRM, disable the order's buttons and park the
 * order in a waiting state. The later EVENT_PRM_INTERRUPTION_DEMAND_RESPONSE or
 * EVENT_PRM_COMPLETE_JUDGE is then handled by that waiting state, which may re-enable buttons and
 * move on; wholeData.WaitPRM marks an outstanding PRM stop, and the WaitPOM flags on the order and
 * on wholeData decide whether buttons come back. Screen updates are appended to screenEvent for
 * the caller, and a last helper fills I-reason data from the media of the newest judged piece.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZENROTIX;
using ZENROTIX.Controller;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.DB;
using ZENROTIX.COMMON.LOG;

namespace ZENROTIX.Controller.ManageOrder
{
	public partial class OrderStateMachine
	{
		//ジャッジ中における画面イベント・操作の場合分け
		//ジャッジ結果待ち、ジャッジ中、ジャッジ編集中
		#region ジャッジ中動作状態マシン操作  -judgeExceptionalProcessing
		private void judgeExceptionalProcessing(EvtMsg messageID, object inEvent, ref List<object> screenEvent, ref tOrderData orderData, OprationScreenValue opeScrnVal, tWholeData wholeData)
		{
			// Only the states listed below react, and any other state02[1] value leaves orderData
			// and screenEvent untouched. Inside the cases, a state03[1] of
			// JUDGE_PARAM_NEXT_PIECE_WAITING or JUDGE_EDIT_NEXT_PIECE_WAITING is taken to mean PRM
			// is not judging right now, so no stop request is sent and no reply is awaited.
			switch(orderData.state02[1])
			{
				case eOrderState.JUDGE_ERROR:
					if((messageID == EvtMsg.EVENT_PRM_INTERRUPTION_DEMAND_RESPONSE) ||
						(messageID == EvtMsg.EVENT_PRM_COMPLETE_JUDGE))
					{
						// A stop reply and a judge-completion message get the same handling in
						// this state; only the stop reply also re-evaluates whether the judge mode
						// may be changed.
						screenEvent = stateJUDGE_JUDGE_ERROR__PRM_INTERRUPTION_DEMAND_RESPONSE(screenEvent, orderData);
						if(messageID == EvtMsg.EVENT_PRM_INTERRUPTION_DEMAND_RESPONSE)
						{
							SetIsEnableChangeJudgeMode(ref orderData, ref screenEvent);
						}
					}
					else if(messageID == EvtMsg.EVENT_IN_PROCESS_ORDER_DELETE)
					{
						screenEvent = JUDGE_ERROR__EVENT_IN_PROCESS_ORDER_DELETE(screenEvent, orderData);
					}
					break;
				case eOrderState.JUDGE_UNPROCESSING:
					if(messageID == EvtMsg.EVENT_IN_PROCESS_ORDER_DELETE)
					{
						// Both handlers in this branch return a tOrderData that is written back
						// into the caller's orderData through the ref parameter.
						orderData = JUDGE_UNPROCESSING__EVENT_IN_PROCESS_ORDER_DELETE(orderData);
					}
					else if(messageID == EvtMsg.EVENT_MEDIA_OUT_MANEGEMENT_END_JOB_FAILURE)
					{
						orderData = JUDGE_UNPROCESSING__EVENT_MEDIA_OUT_MANEGEMENT_END_JOB_FAILURE(orderData);
					}
					else if(messageID == EvtMsg.EVENT_ACQUIRE_CORRECT_PARAMETER)
					{
						JUDGE_UNPROCESSING__EVENT_ACQUIRE_CORRECT_PARAMETER(inEvent, ref screenEvent, ref orderData);
					}
					else if(messageID == EvtMsg.EVENT_CHANGE_JUDGE_MODE)
					{
						m_OrderLog.LogToMemory(3,String.Format("[CHANGE_JUDGE_MODE][{0}] JUDGE_UNPROCESSING ステイト ジャッジ方式変更通知 ( EvtMsg.EVENT_CHANGE_JUDGE_MODE ) 受信",orderData.orderData.Order_No_Disp));
						// The cast assumes EVENT_CHANGE_JUDGE_MODE always arrives as an
						// EventMessageChangeJudgeMode; any other object type would throw
						// InvalidCastException here.
						ChangeJudgeMode(ref orderData, (EventMessageChangeJudgeMode)inEvent, ref screenEvent);
					}
					break;
				case eOrderState.JUDGE_WAIT_RESPONSE:
				case eOrderState.JUDGE_EDIT:
				case eOrderState.JUDGE_PARAM:
					// These three states share one set of handlers for the immediate-finish, stop,
					// interruption and delete events.
					if(messageID == EvtMsg.EVENT_JUDGE_IMMEDIATE_BUTTON_PRESS)
					{
						// The immediate-finish button is ignored while the state is JUDGE_EDIT;
						// only JUDGE_WAIT_RESPONSE and JUDGE_PARAM act on it.
						if(orderData.state02[1] != eOrderState.JUDGE_EDIT)//2016/09/09 +chg No.20160909
						{
							m_OrderLog.LogToMemory(3, string.Format("[{0}]即仕上げボタン押下処理(ジャッジ-ジャッジ中状態)", orderData.orderData.Order_No_Disp));
							CancelJudge(orderData);// メディア投入キャンセル要求(キャンセルがあるまでジャッジをしない)
													//ジャッジ中断後、即仕上げを行う
							if(orderData.state03[1] == eOrderState.JUDGE_PARAM_NEXT_PIECE_WAITING || orderData.state03[1] == eOrderState.JUDGE_EDIT_NEXT_PIECE_WAITING)
							{
								//PRM がジャッジ中でないとき
								m_OrderLog.LogToMemory(3, String.Format("[{0}]ジャッジ中だがPRM起動中ではない", orderData.orderData.Order_No_Disp));
								EventMessage msg = new EventMessage();
								msg.MessageID = EvtMsg.EVENT_JUDGE_RELEASE;
								// With PRM idle there is no stop reply to wait for, so a plain
								// EVENT_JUDGE_RELEASE without an order ID is queued for later
								// processing, and the order drops straight back to
								// JUDGE_UNPROCESSING.
								m_Queue.EnqueueEvent(msg);// 一応 ジャッジ中断後のステイトマシンの動作
								changeState(2, 1, eOrderState.JUDGE_UNPROCESSING, ref orderData);

								//ジャッジ受信文字列送信⇒メディアイジェクト(メディアタイムアウトへ)⇒ジャッジ未処理(受信終了⇒即仕上げ)
							}
							else // PRM がジャッジ中の時
							{
								// WaitPRM is set unconditionally here, unlike the all-stop path,
								// which only sets it and sends the request when it was false.
								wholeData.WaitPRM = true;
								m_OrderLog.LogToMemory(3, string.Format("[{0}]PRM 即仕上げ停止(WaitPRM:{1}, オーダーWaitPOM:{2})", orderData.orderData.Order_No_Disp, wholeData.WaitPRM.ToString(), orderData.WaitPOM.ToString()));
								OpeScreenOrderID msg = new OpeScreenOrderID();
								msg.Order_ID = orderData.evtData.Order_ID;
								msg.messageID = eOpeScrnMessage.PRM_WAIT_POM;
								// The screen is told this order waits on PRM; this file adds
								// PRM_NORMAL when a later stop reply is handled and the WaitPOM
								// check allows buttons again.
								screenEvent.Add(msg);
								//PRMに中断要求⇒中断応答の後に判定待ち状態で、
								//判定待ち状態でステップの中でのステイトの遷移が出来る、

								m_OrderLog.LogToMemory(3, String.Format("[{0}]オーダー操作ボタン無効化", orderData.orderData.Order_No_Disp));
								orderData.dispData.operationEnable = false;
								disp_0x0010(orderData, ref screenEvent, true);//未処理キューの画面に反映（操作不可）


								// This request is built with 1 as the last Make3402Data argument,
								// while every other stop request in this method passes 0.
								// judgeOrderFixSendFlg is cleared after each 3402 send in this
								// method.
								sendDataToPRM(m_ManageOrderData.Make3402Data(0, "0", 1, 1), IPC_ID_3402, orderData.orderData.Order_No_Disp);//PRMに中断要求を送る
								orderData.judgeOrderFixSendFlg = false;
								m_OrderLog.LogToMemory(3, string.Format("[{0}]ジャッジ中断要求(ジャッジ-ジャッジ中状態)", orderData.orderData.Order_No_Disp));
								// JUDGE_IMMEDIATE_PREPARING then waits for PRM's stop reply or
								// judge completion, handled in its own case further down.
								changeState(2, 1, eOrderState.JUDGE_IMMEDIATE_PREPARING, ref orderData);
							}
						}
					}
					else if(messageID == EvtMsg.EVENT_JUDGE_ALL_STOP_BUTTON_PRESS)
					{
						m_OrderLog.LogToMemory(3, string.Format("[{0}]STOPボタン押下処理(ジャッジ-ジャッジ中状態)", orderData.orderData.Order_No_Disp));
						// When PRM is idle the all-stop press only cancels media input and returns
						// the order to JUDGE_UNPROCESSING; nothing is sent to PRM and the order
						// does not enter JUDGE_ALL_INTERRUPTION.
						if((orderData.state03[1] == eOrderState.JUDGE_PARAM_NEXT_PIECE_WAITING) ||
							(orderData.state03[1] == eOrderState.JUDGE_EDIT_NEXT_PIECE_WAITING))
						{
							CancelJudge(orderData);// メディア投入キャンセル要求(キャンセルがあるまでジャッジをしない)
							//PRM がジャッジ中でないとき
							m_OrderLog.LogToMemory(3, String.Format("[{0}]ジャッジ中だがPRM起動中ではない", orderData.orderData.Order_No_Disp));
							changeState(2, 1, eOrderState.JUDGE_UNPROCESSING, ref orderData);
						}
						else if(orderData.state02[1] == eOrderState.JUDGE_INTERRUPTION)
						{
							//該当状態では向こうからのレスポンス、もしくはジャッジ応答メッセージを受信しなければ動作しないため処理を入れず
						}
						else
						{
							if(!IsAllCorrectionIssueState(orderData))
							{
								//即時仕上げを通った時に、他のキューの状態がPIECE補正力学完了待ちでは、コマ間のジャッジが帰ってくるまで
								//発生したイベントを取りこぼし、ジャッジ応答を受け取った時にJUDGE_PARAM_CALCULATING状態になる
								if(orderData.state03[1] == eOrderState.JUDGE_PARAM_PIECE_END_WAITING)
								{
									m_OrderLog.LogToMemory(3, String.Format("[{0}]ジャッジ中断要求を送信したので、ステイトを変更する  state03[1] : eOrderState.JUDGE_PARAM_PIECE_END_WAITING ⇒ eOrderState.JUDGE_PARAM_CALCULATING", orderData.orderData.Order_No_Disp));
									// The first changeState argument is 3 rather than 2, and the
									// log text shows this step moves state03[1], not the
									// state02[1] this method switches on.
									changeState(3, 1, eOrderState.JUDGE_PARAM_CALCULATING, ref orderData);
								}
							}
							CancelJudge(orderData);// メディア投入キャンセル要求(キャンセルがあるまでジャッジをしない)

							// WaitPRM lives in wholeData, so when several orders handle the same
							// all-stop press only the first that finds it false sends the 3402
							// request; later orders skip the send but still move to
							// JUDGE_ALL_INTERRUPTION and wait for the reply.
							if(wholeData.WaitPRM == false)
							{
								wholeData.WaitPRM = true;//全体のPRM 停止を喚起 2016/09/20 +chg No.20160920
								m_OrderLog.LogToMemory(3, string.Format("[{0}]PRM 全体停止(WaitPRM:{1}, 全体WaitPOM:{2})", orderData.orderData.Order_No_Disp, wholeData.WaitPRM.ToString(), wholeData.WaitPOM.ToString()));
								sendDataToPRM(m_ManageOrderData.Make3402Data(0, "0", 1, 0), IPC_ID_3402, orderData.orderData.Order_No_Disp);//PRMに中断要求を送る
								orderData.judgeOrderFixSendFlg = false;
								m_OrderLog.LogToMemory(3, string.Format("[{0}]ジャッジ中断要求(ジャッジ-ジャッジ中状態)", orderData.orderData.Order_No_Disp));
							}
							// Every order that reaches this point is parked in
							// JUDGE_ALL_INTERRUPTION, whether or not it sent the request itself.
							changeState(2, 1, eOrderState.JUDGE_ALL_INTERRUPTION, ref orderData);
						}
					}
					//2016/09/20 +add StairSystem状態反映 vq
					else if(messageID == EvtMsg.EVENT_PRM_INTERRUPTION_DEMAND)
					{
						m_OrderLog.LogToMemory(3, string.Format("[{0}]PRMからの中断要求(ジャッジ-ジャッジ中状態)", orderData.orderData.Order_No_Disp));
						// The PRM message body is copied out for exactly dataLen bytes and decoded
						// with Encoding.Default, so the text is read in the platform's default
						// encoding before being parsed into an IPC_4303 record.
						TEventIPC evtIPC = (TEventIPC)inEvent;
						byte[] byteData = new Byte[evtIPC.IpcData.dataLen];
						Buffer.BlockCopy(evtIPC.IpcData.data, 0, byteData, 0, (int)evtIPC.IpcData.dataLen);
						String xmlData = System.Text.Encoding.Default.GetString(byteData);
						IPC_4303 rec4303 = new IPC_4303();
						XmlAccess.XMLFile2Struct(xmlData, out rec4303);
						if(rec4303.m_FIPC_Body_4303.m_FReason == 1)//Reason == 1は中断要求停止でない時
						{
							EventMessageOrderID msg = new EventMessageOrderID();
							msg.MessageID = EvtMsg.EVENT_IN_PROCESS_ORDER_DELETE;
							msg.Order_ID = orderData.evtData.Order_ID;
							// For reason 1 the delete is not done here but queued as
							// EVENT_IN_PROCESS_ORDER_DELETE for this order, so it comes back
							// through the state machine and takes the delete branch below with its
							// stop-request logic; any other reason deletes the in-process order at
							// once.
							m_Queue.EnqueueEvent(msg);
						}
						else
						{
							inpI_InProcessOrderDelete(orderData);
						}
					}
					else if(messageID == EvtMsg.EVENT_JUDGE_INTERRUPTION_BUTTON_PRESS)
					{
						// Unlike the other buttons, media input is cancelled before the PRM-idle
						// check, so both branches cancel.
						CancelJudge(orderData);// メディア投入キャンセル要求(キャンセルがあるまでジャッジをしない)
						if((orderData.state03[1] == eOrderState.JUDGE_PARAM_NEXT_PIECE_WAITING) ||
							(orderData.state03[1] == eOrderState.JUDGE_EDIT_NEXT_PIECE_WAITING))
						{
							//PRM がジャッジ中でないとき
							m_OrderLog.LogToMemory(3, String.Format("[{0}]ジャッジ中だがPRM起動中ではない", orderData.orderData.Order_No_Disp));
							changeState(2, 1, eOrderState.JUDGE_UNPROCESSING, ref orderData);
						}
						else // PRM がジャッジ中の時
						{
							// Same sequence as the immediate-finish path, but the request passes 0
							// as the last argument and the order goes to JUDGE_INTERRUPTION
							// instead of JUDGE_IMMEDIATE_PREPARING.
							wholeData.WaitPRM = true;
							m_OrderLog.LogToMemory(3, string.Format("[{0}]PRM 一時停止(WaitPRM:{1}, オーダーWaitPOM:{2})", orderData.orderData.Order_No_Disp, wholeData.WaitPRM.ToString(), orderData.WaitPOM.ToString()));
							OpeScreenOrderID msg = new OpeScreenOrderID();
							msg.Order_ID = orderData.evtData.Order_ID;
							msg.messageID = eOpeScrnMessage.PRM_WAIT_POM;
							screenEvent.Add(msg);
							m_OrderLog.LogToMemory(3, string.Format("[{0}]ジャッジ中断要求(ジャッジ-ジャッジ中状態) : オーダー操作ボタン無効化", orderData.orderData.Order_No_Disp));
							orderData.dispData.operationEnable = false;
							disp_0x0010(orderData, ref screenEvent, true);
							sendDataToPRM(m_ManageOrderData.Make3402Data(0, "0", 1, 0), IPC_ID_3402, orderData.orderData.Order_No_Disp);//PRMに中断要求を送る
							orderData.judgeOrderFixSendFlg = false;
							changeState(2, 1, eOrderState.JUDGE_INTERRUPTION, ref orderData);
							// Here the state03 adjustment runs after the state02 change and the
							// PRM send, the reverse of the all-stop branch, and both checks are
							// combined into one condition.
							if(!IsAllCorrectionIssueState(orderData) && (orderData.state03[1] == eOrderState.JUDGE_PARAM_PIECE_END_WAITING))
							{
								m_OrderLog.LogToMemory(3, String.Format("[{0}]ジャッジ中断要求を送信したので、ステイトを変更する  state03[1] : eOrderState.JUDGE_PARAM_PIECE_END_WAITING ⇒ eOrderState.JUDGE_PARAM_CALCULATING", orderData.orderData.Order_No_Disp));
								changeState(3, 1, eOrderState.JUDGE_PARAM_CALCULATING, ref orderData);
							}
						}
					}
					else if((messageID == EvtMsg.EVENT_IN_PROCESS_ORDER_DELETE) || (messageID == EvtMsg.EVENT_MEDIA_OUT_MANEGEMENT_END_JOB_FAILURE))
					{
						// PRM is judging, so the delete must wait for PRM to answer the stop
						// request; the JUDGE_DELETE case in judgeNormalProcessing picks up that
						// answer, and waitDeletePRM records the request as sent.
						if(!((orderData.state03[1] == eOrderState.JUDGE_PARAM_NEXT_PIECE_WAITING) || (orderData.state03[1] == eOrderState.JUDGE_EDIT_NEXT_PIECE_WAITING)))
						{
							orderData.waitDeletePRM = eDeleteResult.SEND_ABORT_REQ;
							sendDataToPRM(m_ManageOrderData.Make3402Data(0, "0", 1, 0), IPC_ID_3402, orderData.orderData.Order_No_Disp);//中断を送る
							orderData.judgeOrderFixSendFlg = false;
							changeState(2, 1, eOrderState.JUDGE_DELETE, ref orderData);
							orderData.OpenJudgeWindow = false;
						}
						else
						{
							//PRMを起動中（現在ジャッジ中）でない場合
							//オーダーダイアログが開いていない場合はダミーでの応答、そうでない場合は、
							//1.応答を待って削除へ
							if(orderData.state03[1] == eOrderState.JUDGE_EDIT_NEXT_PIECE_WAITING)
							{
								// With PRM idle, a stop request is still sent in edit mode if the
								// judge window is open; otherwise there is nothing to stop, so the
								// order is marked ABORT_COMPLETION at once with no state change.
								if(orderData.OpenJudgeWindow == true)
								{
									//オーダーダイアログが開いている場合
									orderData.waitDeletePRM = eDeleteResult.SEND_ABORT_REQ;//中断要求送った
									sendDataToPRM(m_ManageOrderData.Make3402Data(0, "0", 1, 0), IPC_ID_3402, orderData.orderData.Order_No_Disp);//中断を送る
									orderData.judgeOrderFixSendFlg = false;
									changeState(2, 1, eOrderState.JUDGE_DELETE, ref orderData);
									orderData.OpenJudgeWindow = false;
								}
								else
								{
									//オーダーダイアログが開いていない場合→ダミー中断応答とする
									orderData.waitDeletePRM = eDeleteResult.ABORT_COMPLETION;//ダクルセンド
									orderData.judgeOrderFixSendFlg = false;
									orderData.OpenJudgeWindow = false;
									m_OrderLog.LogToMemory(3, String.Format("[{0}]PRMからのダミー中断応答(PRMウィンドウなし状態)", orderData.orderData.Order_No_Disp));
								}
							}
							else
							{
								// The same immediate ABORT_COMPLETION applies to
								// JUDGE_PARAM_NEXT_PIECE_WAITING, which never checks the judge
								// window.
								orderData.waitDeletePRM = eDeleteResult.ABORT_COMPLETION;//ダクルセンド
								orderData.judgeOrderFixSendFlg = false;
								orderData.OpenJudgeWindow = false;
								m_OrderLog.LogToMemory(3, String.Format("[{0}]PRMからのダミー中断応答(PRMウィンドウなし状態)", orderData.orderData.Order_No_Disp));
							}
						}
					}
					else if(messageID == EvtMsg.EVENT_IN_PROCESS_ORDER_DELETE_RESPONSE)
					{
						inpI_InProcessOrderDelete(orderData);
					}
					break;
				// JUDGE_INTERRUPTION_PRM reacts only to the reply to a PRM-side stop; every other
				// event is ignored in this state.
				case eOrderState.JUDGE_INTERRUPTION_PRM:
					if((messageID == EvtMsg.EVENT_PRM_INTERRUPTION_DEMAND_RESPONSE) ||
					   (messageID == EvtMsg.EVENT_PRM_COMPLETE_JUDGE))
					{
						//中断応答
						//自オーダーのみが一次停止状態の場合、他の部分は設定されないので、オーダーのみ一次停止状態フラグを直接設定する
						//ジャッジ指色応答or中断応答の前に中断応答が来る場合には
						//ウィンドウを閉じる
						if(messageID == EvtMsg.EVENT_PRM_COMPLETE_JUDGE)
						{
							// For a completion, the judge result is processed before the window
							// flag is cleared and WaitPRM is released.
							IsJudgeCompleted(inEvent, ref orderData, ref screenEvent);
						}
						orderData.OpenJudgeWindow = false;
						m_OrderLog.LogToMemory(3, string.Format("[{0}]PRMからの中断応答(ジャッジ-PRMからの中断要求による中断状態)", orderData.orderData.Order_No_Disp));
						wholeData.WaitPRM = false;
						m_OrderLog.LogToMemory(3, string.Format("[{0}]PRM 一時停止応答(WaitPRM:{1}, 全体WaitPOM:{2}, オーダーWaitPOM:{3})", orderData.orderData.Order_No_Disp, wholeData.WaitPRM.ToString(), wholeData.WaitPOM.ToString(), orderData.WaitPOM.ToString()));
						//状態2.5のWaitPOMのここで操作可と操作不可を決める
						if(orderData.WaitPOM == false || wholeData.WaitPOM == false)
						{
							m_OrderLog.LogToMemory(3, string.Format("[{0}]PRM 一時停止応答→操作許可(WaitPRM:{1}, 全体WaitPOM:{2}, オーダーWaitPOM:{3})", orderData.orderData.Order_No_Disp, wholeData.WaitPRM.ToString(), wholeData.WaitPOM.ToString(), orderData.WaitPOM.ToString()));
							OpeScreenOrderID msg = new OpeScreenOrderID();
							msg.Order_ID = orderData.evtData.Order_ID;
							msg.messageID = eOpeScrnMessage.PRM_NORMAL;
							screenEvent.Add(msg);
							procPrinterError(orderData);//2017/03/06 キューのプリンターエラーを準備中に見せるため
							orderData.dispData.operationEnable = true;
							disp_0x0010(orderData, ref screenEvent, true);
						}
						changeState(2, 1, eOrderState.JUDGE_INTERRUPTION, ref orderData);
					}
					break;
				// JUDGE_ALL_INTERRUPTION reacts to the start button, a correction result, the PRM
				// stop reply or completion, and the interruption button.
				case eOrderState.JUDGE_ALL_INTERRUPTION:
					if(messageID == EvtMsg.EVENT_JUDGE_ALL_START_BUTTON_PRESS)
					{
						m_OrderLog.LogToMemory(3, string.Format("[{0}]スタートボタン押下(ジャッジ-全停止状態)", orderData.orderData.Order_No_Disp));
						// Start returns the order to JUDGE_UNPROCESSING without sending anything
						// to PRM.
						changeState(2, 1, eOrderState.JUDGE_UNPROCESSING, ref orderData);
					}
					//オーダーの調整が完了した場合は、次オーダーに移行する
					else if(messageID == EvtMsg.EVENT_JUDGE_CORRECT_PARAMETER)
					{
						// A correction result arriving while stopped is still fed to the edit or
						// parameter sub-machine chosen by chekcJudgeType, so the adjustment can
						// finish and the next order can follow.
						if(chekcJudgeType(orderData) == eAcquireItemJudgeMode.EDIT)
						{
							//収集モ−ドが編集の時
							stateMachine_JUDGE_EDIT(messageID, inEvent, ref orderData, ref screenEvent);
						}
						else
						{
							stateMachine_JUDGE_PARAM(messageID, inEvent, ref orderData, ref screenEvent);
						}
					}
					else if((messageID == EvtMsg.EVENT_PRM_INTERRUPTION_DEMAND_RESPONSE) ||
						(messageID == EvtMsg.EVENT_PRM_COMPLETE_JUDGE))
					{
						// A completion is processed as a judge result only when
						// IsAllCorrectionIssueState holds; otherwise it is handled only as a stop
						// reply.
						if((messageID == EvtMsg.EVENT_PRM_COMPLETE_JUDGE) && IsAllCorrectionIssueState(orderData))
						{
							//ジャッジ指色応答で、全体が一次停止状態の時も終了
							IsJudgeCompleted(inEvent, ref orderData, ref screenEvent);
						}
						if(messageID == EvtMsg.EVENT_PRM_INTERRUPTION_DEMAND_RESPONSE)
						{
							SetIsEnableChangeJudgeMode(ref orderData, ref screenEvent);
						}
						//ウィンドウを閉じる
						orderData.OpenJudgeWindow = false;
						m_OrderLog.LogToMemory(3, string.Format("[{0}]PRMからの中断応答(ジャッジ-全停止状態)", orderData.orderData.Order_No_Disp));
						// Unlike JUDGE_INTERRUPTION_PRM, the state does not change on the reply;
						// the order stays in JUDGE_ALL_INTERRUPTION until the start or
						// interruption button.
						wholeData.WaitPRM = false;
						m_OrderLog.LogToMemory(3, string.Format("[{0}]PRM 一時停止応答 or 全体停止応答(WaitPRM:{1}, 全体WaitPOM:{2})", orderData.orderData.Order_No_Disp, wholeData.WaitPRM.ToString(), wholeData.WaitPOM.ToString()));
						//状態2.5のWaitPOMのここで操作可と操作不可を決める
						if(wholeData.WaitPOM == false)
						{
							//全体のWaitPOMがfalseになったら、どの条件でも操作許可
							if(opeScrnVal.AllStop == true)
							{
								m_OrderLog.LogToMemory(3, string.Format("[{0}]PRM 全体停止応答→操作許可(WaitPRM:{1}, 全体WaitPOM:{2})", orderData.orderData.Order_No_Disp, wholeData.WaitPRM.ToString(), wholeData.WaitPOM.ToString()));
								//全体停止オーダーに変更する
								OpeScreenMessageOnly opeScrnMsg = new OpeScreenMessageOnly();
								// During an all stop the screen gets one BUTTON_ALL_STOP message
								// without an order ID, and this order's operationEnable is left
								// unchanged.
								opeScrnMsg.messageID = eOpeScrnMessage.BUTTON_ALL_STOP;
								screenEvent.Add(opeScrnMsg);
							}
							else
							{
								//一時停止オーダーに変更する
								m_OrderLog.LogToMemory(3, string.Format("[{0}]PRM 一時停止応答→操作許可(WaitPRM:{1}, 全体WaitPOM:{2})", orderData.orderData.Order_No_Disp, wholeData.WaitPRM.ToString(), wholeData.WaitPOM.ToString()));
								OpeScreenOrderID msg = new OpeScreenOrderID();
								msg.Order_ID = orderData.evtData.Order_ID;
								msg.messageID = eOpeScrnMessage.PRM_NORMAL;
								screenEvent.Add(msg);
								procPrinterError(orderData);//2017/03/06 キューのプリンターエラーを準備中に見せるため
								orderData.dispData.operationEnable = true;
								disp_0x0010(orderData, ref screenEvent, true);
							}
						}
					}
					else if(messageID == EvtMsg.EVENT_JUDGE_INTERRUPTION_BUTTON_PRESS)
					{
						// Switches to single interruption without sending anything to PRM.
						changeState(2, 1, eOrderState.JUDGE_INTERRUPTION, ref orderData);
					}
					break;
				case eOrderState.JUDGE_INTERRUPTION:
					//中断状態
					//状態２つめのジャッジ中断要求受信を考える
					if(messageID == EvtMsg.EVENT_JUDGE_ALL_RESTART_BUTTON_PRESS)
					{
						// Restart clears the printer-error flag, sets both status fields to
						// RESERVED and re-enables buttons, pushing the display before the state
						// change.
						m_OrderLog.LogToMemory(3, string.Format("[{0}]再開ボタン押下(ジャッジ-中断状態)", orderData.orderData.Order_No_Disp));
						orderData.printError = false;
						orderData.dispData.status_Disp = eOpeScreenOrderStatus.RESERVED;//2016/09/24 +add No.20160924 プリンタエラー停止の時に予約にしておく
						orderData.dispData.status_Proc = eOpeScreenOrderStatus.RESERVED;//2016/09/24 +add No.20160924 プリンタエラー停止の時に予約にしておく
						orderData.dispData.operationEnable = true;//2016/09/24 +add アプリ中断で止まった時の再開で押下ロック仕掛かるため
						disp_0x0010(orderData, ref screenEvent, true);
						// opeScrnVal.AllStop picks the target: a restart during an all stop goes
						// back to JUDGE_ALL_INTERRUPTION rather than resuming.
						if(opeScrnVal.AllStop == false)
						{
							changeState(2, 1, eOrderState.JUDGE_UNPROCESSING, ref orderData);
						}
						else
						{
							//全体停止中の場合は全停止状態にする
							changeState(2, 1, eOrderState.JUDGE_ALL_INTERRUPTION, ref orderData);
						}
					}
					//オーダーの調整が完了した場合は、次オーダーに移行する
					else if(messageID == EvtMsg.EVENT_JUDGE_CORRECT_PARAMETER)
					{
						if(chekcJudgeType(orderData) == eAcquireItemJudgeMode.EDIT)
						{
							//収集モ−ドが編集の時
							stateMachine_JUDGE_EDIT(messageID, inEvent, ref orderData, ref screenEvent);
						}
						else
						{
							stateMachine_JUDGE_PARAM(messageID, inEvent, ref orderData, ref screenEvent);
						}
					}
					else if((messageID == EvtMsg.EVENT_PRM_INTERRUPTION_DEMAND_RESPONSE) ||
						(messageID == EvtMsg.EVENT_PRM_COMPLETE_JUDGE))
					{
						//ジャッジ指色応答or中断応答
						stateJUDGE_JUDGE_INTERRUPTION_EVENT_PRM_COMPLTE_JUDGE(messageID, inEvent, ref screenEvent, ref orderData, opeScrnVal, wholeData);
						if(messageID == EvtMsg.EVENT_PRM_INTERRUPTION_DEMAND_RESPONSE)
						{
							SetIsEnableChangeJudgeMode(ref orderData, ref screenEvent);
						}
					}
					else if(messageID == EvtMsg.EVENT_IN_PROCESS_ORDER_DELETE_RESPONSE)//2017/03/02 中断ボタンでキューの削除 vi
					{
						inpI_InProcessOrderDelete(orderData);
					}
					else if(messageID == EvtMsg.EVENT_CHANGE_JUDGE_MODE)
					{
						m_OrderLog.LogToMemory(3, String.Format("[CHANGE_JUDGE_MODE][{0}] JUDGE_INTERRUPTION ステイト ジャッジ方式変更通知 ( EvtMsg.EVENT_CHANGE_JUDGE_MODE ) 受信", orderData.orderData.Order_No_Disp));
						// This state and JUDGE_UNPROCESSING are the only two in this method that
						// accept a judge-mode change.
						ChangeJudgeMode(ref orderData, (EventMessageChangeJudgeMode)inEvent, ref screenEvent);
					}
					break;
				// Entered from the immediate-finish press while PRM was judging; the reply goes to
				// a dedicated helper, and a correction result goes to
				// stateJUDGE_EVENT_PRM_CORRECT_KOMA rather than to the edit or parameter
				// sub-machines.
				case eOrderState.JUDGE_IMMEDIATE_PREPARING:
					//状態2違いによるイベント
					if((messageID == EvtMsg.EVENT_PRM_INTERRUPTION_DEMAND_RESPONSE) ||
						(messageID == EvtMsg.EVENT_PRM_COMPLETE_JUDGE))
					{
						stateJUDGE_JUDGE_IMMEDIATE_PREPARING_EVENT_PRM_COMPLTE_JUDGE(messageID, inEvent, ref screenEvent, ref orderData, opeScrnVal, wholeData);
						if(messageID == EvtMsg.EVENT_PRM_INTERRUPTION_DEMAND_RESPONSE)
						{
							SetIsEnableChangeJudgeMode(ref orderData, ref screenEvent);
						}
					}
					else if(messageID == EvtMsg.EVENT_JUDGE_CORRECT_PARAMETER)
					{
						stateJUDGE_EVENT_PRM_CORRECT_KOMA(orderData);
					}
					break;
				default:
					break;
			}
		}
		#endregion
		#region ジャッジ中 通常状態マシン操作  -judgeNormalProcessing
		/// <summary>
		/// Handles the ordinary judge progression by state02[1]; it takes no screen values, and
		/// states without a case here ignore the event because the switch has no default.
		/// </summary>
		private void judgeNormalProcessing(EvtMsg messageID, object inEvent, ref List<object> screenEvent, ref tOrderData orderData, tWholeData wholeData)
		{
			switch(orderData.state02[1])
			{
				case eOrderState.JUDGE_UNPROCESSING:
					if(messageID == EvtMsg.EVENT_ACQUIRE_CORRECT_PARAMETER)
					{
						orderData = stateJUDGE2_JUDGE_UNPROCESSING_RESPONSE_EVENT_ACQUIRE_CORRECT_PARAMETERE(inEvent, orderData);
					}
					break;
				case eOrderState.JUDGE_WAIT_RESPONSE:
					if(messageID == EvtMsg.EVENT_PRM_START_JUDGE)
					{
						stateJUDGE2_JUDGE_WAIT_RESPONSE_EVENT_PRM_START_JUDGE(ref screenEvent, ref orderData, wholeData);
					}
					break;
				case eOrderState.JUDGE_EDIT:
					//収集モ−ドが編集の時
					stateMachine_JUDGE_EDIT(messageID, inEvent, ref orderData, ref screenEvent);
					break;
				case eOrderState.JUDGE_PARAM:
					//収集モ−ドが連続の時
					stateMachine_JUDGE_PARAM(messageID, inEvent, ref orderData, ref screenEvent);
					break;
				case eOrderState.JUDGE_DELETE:
					if(messageID == EvtMsg.EVENT_PRM_INTERRUPTION_DEMAND_RESPONSE)
					{
						//受取物イベントの、EVENT_IN_PROCESS_ORDER_DELETE_RESPONSEは渡ってくることがまずないので消去の場合にのみ発動する状態(通常動作で中断要求送信あるため)
						stateJUDGE2_JUDGE_DELETE_EVENT_PRM_INTERRUPTION_DEMAND_RESPONSE(ref screenEvent, ref orderData, wholeData);
					}
					else if(messageID == EvtMsg.EVENT_PRM_COMPLETE_JUDGE)
					{
						// A judge completion arriving while a delete waits is handled exactly like
						// the stop reply, so either message finishes the delete.
						stateJUDGE2_JUDGE_DELETE_EVENT_PRM_INTERRUPTION_DEMAND_RESPONSE(ref screenEvent, ref orderData, wholeData);
					}
					break;
				case eOrderState.JUDGE_COMPLETION:
					if(messageID == EvtMsg.EVENT_IN_PROCESS_ORDER_DELETE)
					{
						// After judging completes there is no PRM stop to wait for, so a delete or
						// media-out failure is recorded as ABORT_COMPLETION immediately.
						orderData.waitDeletePRM = eDeleteResult.ABORT_COMPLETION;
					}
					else if(messageID == EvtMsg.EVENT_MEDIA_OUT_MANEGEMENT_END_JOB_FAILURE)
					{
						orderData.waitDeletePRM = eDeleteResult.ABORT_COMPLETION;
					}
					else if(messageID == EvtMsg.EVENT_JUDGE_ORDER_COMPLETION)
					{
						stateJUDGE2_JUDGE_COMPLETION_EVENT_JUDGE_ORDER_COMPLETION(ref screenEvent, ref orderData);
					}
					// This is a separate if rather than else-if, but messageID holds one value, so
					// it only runs for EVENT_CHANGE_PRINTER; the reset uses the order ID from the
					// printer message, not from orderData.
					if(messageID == EvtMsg.EVENT_CHANGE_PRINTER)
					{
						//Queueを初期化する（ステートも初期化するが、状態にかかわらず、初めからやり直すため）
						EventMessagePrinter msg = (EventMessagePrinter)inEvent;
						m_OrderLog.LogToMemory(3,"[CHANGE_PRINTER]  RECV  EVENT_JUDGE_STATE_INITIALIZE");
						changeWholeState(EvtMsg.EVENT_JUDGE_STATE_INITIALIZE, msg.Order_ID, orderData.orderData.Order_No_Disp, eWholeDataState.JUDGE_INIT);
					}
					break;
			}
		}
		/// <summary>
		/// Fills I-reason data from the newest entry in judgeTbl; at least one entry is needed,
		/// since an empty table makes the index -1.
		/// </summary>
		private void procEVENT_NHF_PLUS_OUTPUT_I_REASON(tOrderData orderData, EventMessageInpIReason mes, ref List<object> screenEvent)
		{
			//I理由を設定する
			//最後に処理したNHFplusの理由で上書きするので、NHFの処理の完了した理由でI理由送られる
			//　     230001   230002   230003   ・・・  230010
			//配列　　　[0]　　　[1]　　　[2]               [9]
			uint cnt = orderData.judgeTbl[(orderData.judgeTbl.Count) - 1].Piece_ID;
			// Media is looked up by the last judged piece's Piece_ID, taking the first matching
			// acquireTbl entry; with no match, id stays at the enum's zero value.
			eAcquireItemMedia id = 0;
			for(int i = 0; i < orderData.acquireTbl.Count; i++)
			{
				if(orderData.acquireTbl[i].Piece_ID == cnt)
				{
					id = orderData.acquireTbl[i].media;
					break;
				}
			}
			if(id == eAcquireItemMedia.NHF)
			{
				//メディアがNHFだった場合に対する理由設定
				if(orderData.orderData.Printtype != 4)//4:仕上げ OF-1039 2014/12/14
				{
					//送られてくるメッセージは一つ
					orderData.orderData.inpIInfo.InpCancel_ReqFrameNo = 0;
					// Scans every item of the last judged piece and keeps the largest Frame_No,
					// starting from 0. Example: frames 3, 7 and 5 give 7; an empty item list
					// leaves 0.
					for(int i = 0; i < orderData.judgeTbl[(orderData.judgeTbl.Count) - 1].item.Count; i++)
					{
						if(orderData.judgeTbl[(orderData.judgeTbl.Count) - 1].item[i].Frame_No > orderData.orderData.inpIInfo.InpCancel_ReqFrameNo)
						{
							orderData.orderData.inpIInfo.InpCancel_ReqFrameNo = (int)orderData.judgeTbl[(orderData.judgeTbl.Count) - 1].item[i].Frame_No;
						}
					}
				}
				// Both branches make the same call with the same piece ID and media; the NHF
				// branch differs only in first setting InpCancel_ReqFrameNo, which it skips when
				// Printtype is 4.
				procEVENT_NHF_PLUS_OUTPUT_I_REASON_Media(orderData, mes, ref screenEvent, orderData.judgeTbl[(orderData.judgeTbl.Count) - 1].Piece_ID, id);
			}
			else
			{
				//メディアがNHFでなかった場合に対する理由設定
				procEVENT_NHF_PLUS_OUTPUT_I_REASON_Media(orderData, mes, ref screenEvent, orderData.judgeTbl[(orderData.judgeTbl.Count) - 1].Piece_ID, id);
			}
		}
		#endregion
	}
}
