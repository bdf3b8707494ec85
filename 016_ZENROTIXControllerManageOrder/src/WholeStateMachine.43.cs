/*
 * Handles the print phase of the whole-order state machine and the helpers that manage the queue
 * of output-image orders. stateMachine_PRINT receives each event with the shared tWholeData. It
 * changes entry states in the print, ResultPrint and printOutImage lists, and moves entries
 * between those lists. It posts follow-up events to m_Queue, arms the m_Timer timers that keep the
 * print polling loop running, and adds button enable/disable messages to screenEvent for the
 * operator screen. The state array cells [2,3] and [3,3] select which events are acted on. The
 * counters m_nPRINT_LOOP_CHANGE_PRINTER and m_nEVENT_STATE_INITIALIZE_print pair each
 * printer-change request with its later initialize event.
 */
using System;
using System.Collections.Generic;

using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.ManageQueue;

namespace ZENROTIX.Controller.ManageOrder
{
    /// <summary>
    /// オーダー管理の全体ステートマシン
    /// </summary>
    public partial class WholeStateMachine
    {
        #region stateMachine_PRINT
        //**************************************************
        // 印 刷 状 態
        //**************************************************
        private void stateMachine_PRINT(EvtMsg messageID, object inEvent, ref tWholeData wholeData, ref List<object> screenEvent)
        {
			//HIST_07-10 (Ver.2.0.0.1) ★▲(不具合项目)■①QC項目(1)_全体操作が機能しない時がある_不具合対応（１）全体停止復帰時にオーダー操作出力が許可されるタイミング
			// 印刷操作へ全体停止指示通知 処理修正 20170712
			if ( messageID == EvtMsg.EVENT_STOP_ALL_REQ_W )
			{
				// The incoming message object is reused. Its MessageID is set back to the stop-all
				// request, and it is handed to the print watch timer to be delivered again later.
				EventMessage outEvent = (EventMessage)inEvent;
				// The stop flag is pushed to the print handler before CheckStart, so that
				// CheckStart sees the current all-stop value from the operation screen.
				m_OD4P.SetAllStopFlg(m_OpeScreen.m_opeScrnVal.AllStop);
				m_OD4P.CheckStart(eCmdOrderStartReason.eNone);
				outEvent.MessageID = EvtMsg.EVENT_STOP_ALL_REQ_W;
				// This block is a separate if, not part of the else-if chain below. A stop-all
				// message therefore still runs through that chain, but it matches no branch there,
				// so it has no further effect.
				m_Timer.TimerStart(eTimerNumber.Timer_EVENT_PRINT_WATCH, 1500, outEvent);
			}
			// Pause-all first marks the print side as waiting for a reply and disables the
			// stop-all button. Only then does it send the pause request for the current running
			// mode.
			if (messageID == EvtMsg.EVENT_PAUSE_ALL_REQ_W)
			{
				// WaitPOM and WaitPRM must both be false before the stop-all button is enabled
				// again. Only WaitPOM is managed in this method.
				wholeData.WaitPOM = true;
				m_OrderLog.LogToMemory(LOGTYPE.INF, string.Format("*******POM 全体停止(WaitPRM:{0}, WaitPOM:{1})", wholeData.WaitPRM.ToString(), wholeData.WaitPOM.ToString()));

				//HIST_20 (2014/08/07) GUI_FRONT：全体停止要求送信時にオーダー操作ボタン無効化通知送信
				ZENROTIX.Controller.Common.OpeScreenMessageOnly eventMessage = new ZENROTIX.Controller.Common.OpeScreenMessageOnly();
				eventMessage.messageID = ZENROTIX.Controller.Common.eOpeScrnMessage.STOP_ALL_BTN_DISABLE;
				m_OrderLog.LogToMemory(LOGTYPE.INF, "全体停止ボタン無効化要求(全体停止ボタン押下)");
				screenEvent.Add(eventMessage);

				bool f_SendMsgSuccess;

				// In EZLab mode the PauseAll result is not checked and the request is always
				// treated as sent. The EZSM and default handlers return whether sending succeeded.
				if (RunningMode.IsEZLabMode())
				{
					m_OD4EZLab.PauseAll();
					f_SendMsgSuccess = true;
				}
				else if (RunningMode.IsEZSMMode())
				{
					f_SendMsgSuccess = m_OD4EZSM.PauseAll();
				}
				else
				{
					// Only in the default mode is inEvent cast to EventMessageStopAll. The other
					// two modes ignore the payload.
					f_SendMsgSuccess = m_OD4P.PauseAll((EventMessageStopAll)inEvent); // HIST1-50 ADD 全体停止指示通知送信
				}

				// If the request could not be sent, the button is enabled again and the method
				// returns. No entry is paused, no finish event is queued, no timeout timer starts,
				// and WaitPOM stays true.
				if (!f_SendMsgSuccess)
				{
					//HIST_20 (2014/08/07) GUI_FRONT：全体停止要求のキューイング失敗時にオーダー操作ボタン有効化通知送信
					ZENROTIX.Controller.Common.OpeScreenMessageOnly eventOutMessage = new ZENROTIX.Controller.Common.OpeScreenMessageOnly();
					eventOutMessage.messageID = ZENROTIX.Controller.Common.eOpeScrnMessage.STOP_ALL_BTN_ENABLE;
					m_OrderLog.LogToMemory(LOGTYPE.INF, "全体停止ボタン無効化解除要求(全体停止ボタン押下-通信エラー)");
					screenEvent.Add(eventOutMessage);
					return;
				}

				// Entries in PRINT_WAIT, PRINT_PAUSE or PRINT_INIT keep their state. Any other
				// entry first saves its current state as oldState and then becomes PRINT_PAUSE;
				// restart-all needs that saved value. For example, an entry in state X ends with
				// oldState X and state PRINT_PAUSE.
				for (int i = 0; i < wholeData.print.Count; i++)
				{
					if ((wholeData.print[i].state != eWholeDataState.PRINT_WAIT) &&
						(wholeData.print[i].state != eWholeDataState.PRINT_PAUSE) &&
						(wholeData.print[i].state != eWholeDataState.PRINT_INIT))
					{
						changeWholeStatePrintOrderOldState(wholeData, i, wholeData.print[i].state);
						changeWholeStatePrintOrderState(wholeData, i, eWholeDataState.PRINT_PAUSE);
					}

                    /*2012/03/12_PRO_SQ4399システム確認(6)(W-01)-00006_No1393全体停止＆バッチ印刷終了後もマスタへ報告
                     * 停止情報を生成し、QUEUEへEventを投げる
                     */
                    EventMessageOrderID finishEvent;
                    // The finish-film event is queued for every entry in print, whatever its
                    // state, because it sits outside the state test above.
                    finishEvent = new EventMessageOrderID();

                    finishEvent.MessageID = EvtMsg.EVENT_QUEUED_FINISH_FILM;
                    finishEvent.Order_ID = wholeData.print[i].Order_ID;
                    m_Queue.EnqueueEvent(finishEvent);
				}

				// The response timeout is armed only outside EZLab mode, and only when at least
				// one printer reports Soft_Info "NNConverter". The break makes sure one timer is
				// started at most, even if several printers match.
				if (!RunningMode.IsEZLabMode())
				{
					for (int i = 0; i < wholeData.printer.Count; i++)
					{
						if (wholeData.printer[i].Soft_Info == "NNConverter")
						{
							//HIST_07-10 (Ver.2.0.0.1) ★▲(不具合項目)QC項目(1)_全体操作が機能しない時がある_不具合対応（２）POM全体停止要求-DNP応答タイムアウトを追加
							EventMessage eventMessageGUIStopReq = new EventMessage();
							eventMessageGUIStopReq.MessageID = EvtMsg.EVENT_MANAGE_PAUSE_ALL_REQ_TIMEOUT;
							m_Timer.TimerStart(eTimerNumber.Timer_TIMER_PAUSE_ALL_REQ_TIMEOUT, 60000, eventMessageGUIStopReq);
							m_OrderLog.LogToMemory(2, "★★★WG POS DNPタイムアウト対応 タイマー Start");
							break;
						}
					}
				}
			}
			else if (messageID == EvtMsg.EVENT_PAUSE_ALL_RES_W ||
                messageID == EvtMsg.EVENT_MANAGE_PAUSE_ALL_REQ_TIMEOUT //HIST_07-10 (Ver.2.0.0.1) QC項目(1)_全体操作が機能しない時がある_不具合対応（２）POM全体停止要求-DNP応答タイムアウトを追加
                )
			{
				// A real pause-all response and the timeout are handled the same way. The only
				// difference is the extra log line when the timeout fired.
				if (messageID == EvtMsg.EVENT_MANAGE_PAUSE_ALL_REQ_TIMEOUT) {
					m_OrderLog.LogToMemory(2, "★★★WG POS DNPタイムアウト対応 タイマー発火");
				}

				// Stopping the timeout here means that a response arriving first cancels the
				// pending timeout.
				m_Timer.TimerStop(eTimerNumber.Timer_TIMER_PAUSE_ALL_REQ_TIMEOUT);

				wholeData.WaitPOM = false;
				m_OrderLog.LogToMemory(LOGTYPE.INF, string.Format("*******POM 全体停止応答(WaitPRM:{0}, WaitPOM:{1})", wholeData.WaitPRM.ToString(), wholeData.WaitPOM.ToString()));

				// The button is enabled only when the other side is no longer waiting either.
				// Otherwise the message that clears WaitPRM is left to enable it.
				if (!wholeData.WaitPRM)
				{
					m_OrderLog.LogToMemory(LOGTYPE.INF, string.Format("*******POM 全体停止応答→操作許可(WaitPRM:{0}, WaitPOM:{1})", wholeData.WaitPRM.ToString(), wholeData.WaitPOM.ToString()));
					ZENROTIX.Controller.Common.OpeScreenMessageOnly eventMessage = new ZENROTIX.Controller.Common.OpeScreenMessageOnly();
					eventMessage.messageID = ZENROTIX.Controller.Common.eOpeScrnMessage.STOP_ALL_BTN_ENABLE;
					m_OrderLog.LogToMemory(LOGTYPE.INF, "全体停止ボタン無効化解除要求(全体停止応答受信)");
					screenEvent.Add(eventMessage);
				}

			}
			else if (messageID == EvtMsg.EVENT_RESTART_ALL_REQ_W)
			{
				// The restart request goes to the mode-specific handler first. The entry states
				// are restored afterwards.
				if (RunningMode.IsEZLabMode())
				{
					m_OD4EZLab.RestartAll();
				}
				else if (RunningMode.IsEZSMMode())
				{
					m_OD4EZSM.RestartAll();
				}
				else
				{
					m_OD4P.RestartAll();
				}

				m_OrderLog.LogToMemory(LOGTYPE.INF, "全体再開ボタン押下");
				// Every entry except those in PRINT_WAIT or PRINT_INIT gets back its saved
				// oldState, including entries that were already PRINT_PAUSE before the pause-all.
				// A finish-glass event is queued for every entry.
				for (int i = 0; i < wholeData.print.Count; i++)
				{
					if ((wholeData.print[i].state != eWholeDataState.PRINT_WAIT) &&
						(wholeData.print[i].state != eWholeDataState.PRINT_INIT))
					{
						changeWholeStatePrintOrderState(wholeData, i, wholeData.print[i].oldState);
					}

                    //GV0224_STEP1対応（全体停止→全体再開時にでキュー保存されるバグ対応）
                    EventMessageOrderID eventMessageGUIForce;
                    eventMessageGUIForce = new EventMessageOrderID();
                    eventMessageGUIForce.MessageID = EvtMsg.EVENT_QUEUED_FINISH_GLASS;
                    eventMessageGUIForce.Order_ID = wholeData.print[i].Order_ID;

                    m_Queue.EnqueueEvent(eventMessageGUIForce);
				}
			}
			// 操作シーケンス追加対応 20190217 ここから add ★
			else if (messageID == EvtMsg.EVENT_WEIGHTING_ORDER_REQ)
			{
				// Weighting moves the matching entry to PRINT_WAIT. An entry in PRINT_INIT is left
				// alone, and only the first matching Order_ID is handled.
				EventMessageOrderID outEvent = (EventMessageOrderID)inEvent;
				for (int i = 0; i < wholeData.print.Count; i++)
				{
					if (wholeData.print[i].Order_ID == outEvent.Order_ID)
					{
						if (wholeData.print[i].state == eWholeDataState.PRINT_INIT)
						{
							break;
						}
						// oldState is saved only when the entry is not already WAIT or PAUSE. This
						// keeps an earlier saved state from being replaced by WAIT or PAUSE, so
						// unweighting can still restore the state the entry had before.
						if (wholeData.print[i].state != eWholeDataState.PRINT_WAIT &&
							wholeData.print[i].state != eWholeDataState.PRINT_PAUSE)
						{
							changeWholeStatePrintOrderOldState(wholeData, i, wholeData.print[i].state);
						}
						changeWholeStatePrintOrderState(wholeData, i, eWholeDataState.PRINT_WAIT);
						break;
					}
				}
			}
			else if (messageID == EvtMsg.EVENT_UNWEIGHTING_ORDER_REQ)
			{
				EventMessageOrderID outEvent = (EventMessageOrderID)inEvent;
				for (int i = 0; i < wholeData.print.Count; i++)
				{
					if (wholeData.print[i].Order_ID == outEvent.Order_ID)
					{
						// Unweighting goes back to PRINT_PAUSE while AllStop is set, so that a
						// globally stopped entry does not resume. Otherwise the entry returns to
						// oldState, for example to X after a weighting from X.
						if (wholeData.AllStop)
						{
							changeWholeStatePrintOrderState(wholeData, i, eWholeDataState.PRINT_PAUSE);
						}
						else
						{
							changeWholeStatePrintOrderState(wholeData, i, wholeData.print[i].oldState);
						}
						break;
					}
				}
			}
			// 操作シーケンス追加対応 終わり ★
			else if (messageID == EvtMsg.EVENT_SET_PRIORITY_ORDER_REQ_W)
			{
				EventMessageOrderID outEvent = (EventMessageOrderID)inEvent;
				for (int i = 0; i < wholeData.print.Count; i++)
				{
					if (wholeData.print[i].Order_ID == outEvent.Order_ID)
					{
						// The matched entry's priority is set to eWholeDataPriority.Normal. No
						// state change and no reordering happens here.
						wholeData.print[i].priority = eWholeDataPriority.Normal;
						break;
					}
				}
			}
			else if (state[2, 3] != eWholeState.PRINT_LOOP)
			{
				// 印刷ループ中でない場合は処理しない
				return;
			}
			else if (messageID == EvtMsg.EVENT_CHANGE_PRINT_ORDER_WHOLE)
			{
				EventMessageChangeOrder outEvent = (EventMessageChangeOrder)inEvent;
				m_OrderLog.LogToMemory(LOGTYPE.INF,
					string.Format("[{0}]オーダーの登録・変更(PRINT) : procType={1} : state={2}",
					outEvent.Order_No_Disp, outEvent.procType.ToString(), outEvent.state.ToString()));
				// A regist request and a change request both call their helpers with the state
				// from the event. Any other procType is only logged.
				switch (outEvent.procType)
				{
					case EventMessageChangeOrder_procType.regist:
						registrationPrintState(outEvent, ref wholeData);
						break;
					case EventMessageChangeOrder_procType.change:
						changePrintState(outEvent.Order_ID, outEvent.state, ref wholeData);
						break;
					default:
						break;
				}
			}
			else if (messageID == EvtMsg.EVENT_UP_PRINT_ORDER_WHOLE)
			{
				EventMessageOrderID outEvent = (EventMessageOrderID)inEvent;
				// An up request swaps the entry with the one before it. The loop starts at index
				// 1, so the first entry cannot move. For example, moving B up in [A,B,C] gives
				// [B,A,C]. Fewer than two entries, or an unknown Order_ID, leaves the list
				// unchanged.
				if (wholeData.print.Count > 1)
				{
					for (int i = 1; i < wholeData.print.Count; i++)
					{
						if (wholeData.print[i].Order_ID == outEvent.Order_ID)
						{
							tWholeData_PRINT_ITEM tmpPrint = wholeData.print[i - 1];
							wholeData.print[i - 1] = wholeData.print[i];
							wholeData.print[i] = tmpPrint;
							break;
						}
					}
				}
			}
			else if (messageID == EvtMsg.EVENT_DOWN_PRINT_ORDER_WHOLE)
			{
				EventMessageOrderID outEvent = (EventMessageOrderID)inEvent;
				if (wholeData.print.Count > 1)
				{
					// A down request swaps the entry with the next one. The loop stops one before
					// the end, so the last entry cannot move down.
					for (int i = 0; i < wholeData.print.Count - 1; i++)
					{
						if (wholeData.print[i].Order_ID == outEvent.Order_ID)
						{
							tWholeData_PRINT_ITEM tmpPrint = wholeData.print[i + 1];
							wholeData.print[i + 1] = wholeData.print[i];
							wholeData.print[i] = tmpPrint;
							break;
						}
					}
				}
			}
			else if (messageID == EvtMsg.EVENT_FINISH_PRINT_ORDER_WHOLE)
			{
				EventMessageOrderID outEvent = (EventMessageOrderID)inEvent;
				for (int i = 0; i < wholeData.print.Count; i++)
				{
					if (wholeData.print[i].Order_ID == outEvent.Order_ID)
					{
						// A finished entry moves from print to the front of ResultPrint, which
						// keeps the most recently finished entry first.
						tWholeData_PRINT_ITEM tmpPrint = wholeData.print[i];
						wholeData.ResultPrint.Insert(0, tmpPrint);
						wholeData.print.RemoveAt(i);
						break;
					}
				}
			}
			else if (messageID == EvtMsg.EVENT_RESTART_PRINT_ORDER_WHOLE)
			{
				EventMessageOrderID outEvent = (EventMessageOrderID)inEvent;
				// A restarted entry moves from ResultPrint to the end of print, not back to its
				// old position.
				for (int i = 0; i < wholeData.ResultPrint.Count; i++)
				{
					if (wholeData.ResultPrint[i].Order_ID == outEvent.Order_ID)
					{
						wholeData.print.Add(wholeData.ResultPrint[i]);
						wholeData.ResultPrint.RemoveAt(i);
						break;
					}
				}
			}
			else if ((messageID == EvtMsg.EVENT_REQUEST_CHANGE_PRINTER_WHOLE) //HIST_07-10 (Ver.2.0.0.1) ★▲QC項目(5)迅速な処理の場合に、プリンタが途中で変わったオーダを印刷しない不具合対応(2)プリンタ切替え情報を一時保管するオーダデータのメソッドをAdd
			      || (messageID == EvtMsg.EVENT_REQUEST_CHANGE_PRINTER_WHOLE_FOR_FAD))
			{
				// Entering PRINT_LOOP_CHANGE_PRINTER also counts the request. The initialize
				// handler below compares this count with its own counter before it resumes the
				// loop.
				changeStateW(3, 3, eWholeState.PRINT_LOOP_CHANGE_PRINTER);
				m_nPRINT_LOOP_CHANGE_PRINTER++;		// HIST_07-11 (Ver2.0.1.1) プリンタ切替え回数をカウントする変数

				// HIST1-43
				string orderID = string.Empty;
				bool is_change = true;

				// The payload type decides the source. Any type other than EventMessagePrinter is
				// cast to EventMessageDispenser.
				if (inEvent.GetType() == typeof(EventMessagePrinter))
				{
					EventMessagePrinter outEvent = (EventMessagePrinter)inEvent;

					orderID = outEvent.Order_ID;

					m_OrderLog.LogToMemory(LOGTYPE.INF,
						string.Format("[CHANGE_PRINTER]  RECV  EVENT_CHANGE_PRINTER_WHOLE  OrderID : {0}, IPAddress : {1}  ( statePRINT )",
						outEvent.Order_ID, outEvent.m_strPrinterIP));
					
				}
				else
				{
					EventMessageDispenser outEvent = (EventMessageDispenser)inEvent;

					orderID = outEvent.Order_ID;

					m_OrderLog.LogToMemory(LOGTYPE.INF,
						string.Format("[FAD]  RECV  EVENT_CHANGE_PRINTER_WHOLE  OrderID : {0}  ( statePRINT )",
						outEvent.Order_ID));

					// The dispenser path records the reporting address both in DispenserInfo and
					// in the order's FullPrinterIPs. It then asks IsAllOutDispenserFull whether
					// any output is left.
					wholeData.DispenserInfo.AddDispenserIPAddressList(outEvent.IPAddress, outEvent.Order_ID); // HIST33-SN-022 ADD

					// HIST1-43
					tOrderData order = new tOrderData();
					OrderDataAcc.LoadOrderData(orderID, out order);
					order.orderData.DispenserInfo.FullPrinterIPs.Add(outEvent.IPAddress);
					// When every dispenser is full, the table cleanup and recalculation events are
					// skipped and printOutImageTbl is cleared. The order-state event below is
					// still queued.
					if (IsAllOutDispenserFull(ref order))
					{
						m_OrderLog.LogToMemory(LOGTYPE.INF, string.Format("{0}[FAD]  RECV EVENT_CHANGE_PRINTER_WHOLE  全てのディスペンサがフルです",
							order.dispData.Order_No_Disp));
						is_change = false;
						order.printOutImageTbl.Clear();
					}
				}

				// HIST1-43
				if (is_change)
				{
					// オーダー切り替えテーブル削除  2012/10/28 OUTIMAGE対応
					m_manageOrderData.deleteTable(orderID, "tbl_print_outimage_info");
					// ラベルインデックス情報削除
					m_manageOrderData.deleteTable(orderID, "tbl_print_outimage_labelindex_info_disp");

					// After the stored output-image and label-index tables for the order are
					// deleted, the media output count change and the numbering-finish event are
					// queued, in that order.
					EventMessageOrderID outMsgChangeMediaOutNum = new EventMessageOrderID();
					outMsgChangeMediaOutNum.MessageID = EvtMsg.EVENT_CHANGE_MEDIA_OUTNUM;
					outMsgChangeMediaOutNum.Order_ID = orderID;
					m_Queue.EnqueueEvent(outMsgChangeMediaOutNum);

					EventMessageOrderID outMsg = new EventMessageOrderID();
					outMsg.MessageID = EvtMsg.EVENT_NUMBINGCAL_NUMBER_FINISH;
					outMsg.Order_ID = orderID;
					m_Queue.EnqueueEvent(outMsg);
				}

				// This event is queued for both payload types and whether or not the change went
				// ahead.
				EventMessageOrderID outMsgPrinterChange = new EventMessageOrderID();
				outMsgPrinterChange.MessageID = EvtMsg.EVENT_CHANGE_PRINT_ORDER_STATE_PRINT;
				outMsgPrinterChange.Order_ID = orderID;
				m_Queue.EnqueueEvent(outMsgPrinterChange);
			}
			else
			{
				// While the loop is running, the print timeout drives a polling cycle. Each
				// timeout in STOP or START re-arms Timer_TIMEOUT_PRINT_ORDER with PRINT_INTERVAL.
				// In PRINT_LOOP_CHANGE_PRINTER, a timeout matches no case, so polling pauses until
				// the initialize handler restarts the timer.
				switch (state[3, 3])
				{
					case eWholeState.PRINT_LOOP_STOP:
						if (messageID == EvtMsg.EVENT_MANAGE_PRINT_TIMEOUT)
						{
							// STOP moves to START when there is an order to print or printing is
							// still in progress. The next timeout then does the work.
							if (checkProcPrintOrder(ref wholeData) || IsPrintProcessing(ref wholeData))
							{
								// 印刷対象オーダーが存在する場合
								changeStateW(3, 3, eWholeState.PRINT_LOOP_START);
							}

							EventMessage outEvent = new EventMessage();
							outEvent.MessageID = EvtMsg.EVENT_MANAGE_PRINT_TIMEOUT;
							m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_PRINT_ORDER, PRINT_INTERVAL, outEvent);
						}
						break;
					case eWholeState.PRINT_LOOP_START:
						if (messageID == EvtMsg.EVENT_MANAGE_PRINT_TIMEOUT)
						{
							// If an order can be processed, its output-image list is requested. If
							// none can, the loop drops back to STOP only when
							// checkProcPrintOrderComplete returns false; otherwise the request is
							// still made.
							if (checkProcPrintOrder(ref wholeData))
							{
								// 印刷対象オーダーが存在する場合
								procOutImageListReq(wholeData);
							}
							else
							{
								if (!checkProcPrintOrderComplete(wholeData))
								{
									// 出力終了したら、状態を変更
									changeStateW(3, 3, eWholeState.PRINT_LOOP_STOP);
								}
								else
								{
									procOutImageListReq(wholeData);
								}
							}
							EventMessage outEvent = new EventMessage();
							outEvent.MessageID = EvtMsg.EVENT_MANAGE_PRINT_TIMEOUT;
							m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_PRINT_ORDER, PRINT_INTERVAL, outEvent);
						}
						break;
					case eWholeState.PRINT_LOOP_CHANGE_PRINTER:
						if (messageID == EvtMsg.EVENT_STATE_INITIALIZE_PRINT_WHOLE)
						{
							// Each initialize event adds one to this counter. Resuming needs it to
							// reach the number of change-printer requests counted above.
							m_nEVENT_STATE_INITIALIZE_print++;

							EventMessageOrderID outEvent = (EventMessageOrderID)inEvent;

							m_OrderLog.LogToMemory(LOGTYPE.INF,
								string.Format("[CHANGE_PRINTER]  RECV  EVENT_STATE_INITIALIZE  OrderID : {0},  bIsCompletePrint : {1}  ( statePRINT )",
								outEvent.Order_ID, outEvent.bIsCompletePrint.ToString()));

							// よくやるから、ここでオーダーをゲットしておく
							tOrderData order = new tOrderData();
							// The order is loaded once, because the counter test and the reset
							// below both read it.
							OrderDataAcc.LoadOrderData(outEvent.Order_ID, out order);

							//CHANGE_PRINTER_ID.0002 プリンタ切替処理で発生したイベントのカウント対応
							if (m_nPRINT_LOOP_CHANGE_PRINTER == m_nEVENT_STATE_INITIALIZE_print)
							{
								// ★　処理再開
								changeStateW(2, 3, eWholeState.PRINT_LOOP);
								changeStateW(3, 3, eWholeState.PRINT_LOOP_STOP);
								m_nPRINT_LOOP_CHANGE_PRINTER = m_nEVENT_STATE_INITIALIZE_print = 0;
								// Only this branch also resets the order's ChangePrinterCount. The
								// branch below resumes when ChangePrinterCount already equals the
								// initialize counter.
								order.orderData.DispenserInfo.ChangePrinterCount = 0;
							}
							// CHANGE_PRINTER_ID.0005 対応 
							else if (order.orderData.DispenserInfo.ChangePrinterCount == m_nEVENT_STATE_INITIALIZE_print)
							{
								changeStateW(2, 3, eWholeState.PRINT_LOOP);
								changeStateW(3, 3, eWholeState.PRINT_LOOP_STOP);
								m_nPRINT_LOOP_CHANGE_PRINTER = m_nEVENT_STATE_INITIALIZE_print = 0;
							}
							else
							{
								// The counters do not match yet, so the state stays in
								// PRINT_LOOP_CHANGE_PRINTER and only the counts are logged.
								m_OrderLog.LogToMemory(LOGTYPE.INF,
									string.Format(" ***** m_nPRINT_LOOP_CHANGE_PRINTER : {0},  m_nEVENT_STATE_INITIALIZE_print : {1} ***** ",
									m_nPRINT_LOOP_CHANGE_PRINTER, m_nEVENT_STATE_INITIALIZE_print));
							}

							// If printing had not completed, the order's display counts, outputs,
							// addresses and paper list are reset, the screen display is refreshed,
							// and the label-index and media output counters go back to zero.
							if (!outEvent.bIsCompletePrint)
							{
								// 軽い初期化を開始
								order.dispData.count = 0;
								order.dispData.PRINT.value = 0;
								order.dispData.countAll = 0;
								order.dispData.Output.Clear(); // HIST1-43 (帳票数を戻す)
								order.dispData.ipAddress.Clear(); // HIST1-43 (IPAddressを戻す)
								order.dispData.paper.Clear(); // HIST1-43 (用紙を戻す)
								disp_0x0010_WholeStateMachine(order, ref screenEvent, true);
								order.LabelIndexInfo.CompleteLabenIndexNum = 0;
								order.LabelIndexInfo.ReqLabenIndexNum = 0;
								order.orderData.MediaOutNum = 0;		// HIST_07-00 (Ver2.0.0.0) (QC項目）項目(P）プリンタ切り替え中の印刷状態不正対応を追加
								// Output is replayed only when a copy result was stored during the
								// printer change.
								if (0 < order.orderData.changePrinterManagement.tEventMessageCopyResult.Count)		//HIST_07-10 (Ver.2.0.0.1) ★▲QC項目(5)迅速な処理の場合に、プリンタが途中で変わったオーダを印刷しない不具合対応(1)プリンタ切替に関係するDeleteコードを修正
								{
									//最後の要素から順に削除していき取りこぼしがないようにしたい
									if (0 < wholeData.labelIndexOutImageInfo.Count)
									{
										// The list is walked from the end so that RemoveAt does
										// not shift unvisited items. Every entry for this order is
										// removed.
										int index = wholeData.labelIndexOutImageInfo.Count - 1;
										for (int i = index; i >= 0; --i)
										{
											if (wholeData.labelIndexOutImageInfo[i].Order_ID == order.orderData.Order_ID)
											{
												wholeData.labelIndexOutImageInfo.RemoveAt(i);
											}
										}
									}

									// Group items for the order are kept but marked IsExist false,
									// not removed.
									for (int i = 0; i < wholeData.labelIndexGroupInfo.Count; i++)
									{
										for (int j = 0; j < wholeData.labelIndexGroupInfo[i].item.Count; j++)
										{
											if (wholeData.labelIndexGroupInfo[i].item[j].Order_ID == order.orderData.Order_ID)
											{
												wholeData.labelIndexGroupInfo[i].item[j].IsExist = false;
											}
										}
									}

									// 状態を元に戻して FrameSort.xml 再取得 → 台紙出力からの処理を再実行
									order.state02[5] = eOrderState.MEDIA_OUTIMAGE_WAITING_FRAME_SORT_XML;

									// Order state02[5] is set back to waiting for the frame-sort
									// XML, and the first stored copy result is queued again, so
									// processing restarts from that step.
									ZENROTIX.OutDeviceIf.OutDeviceRenveRex.EventMessageCopyResult eventMessage = new ZENROTIX.OutDeviceIf.OutDeviceRenveRex.EventMessageCopyResult();
									eventMessage = order.orderData.changePrinterManagement.tEventMessageCopyResult[0];
									m_Queue.EnqueueEvent(eventMessage);

									m_OrderLog.LogToMemory(LOGTYPE.INF, string.Format("[CHANGE_PRITNER]  FrameSort.xml 取得通知 ( EventMessageCopyResult ) から再開する"));
								}
							}

							// These flags are cleared whether or not the loop resumed above.
							// Restarting the print timer starts the polling cycle again.
							order.orderData.changePrinterManagement.isChangePrinterProcessing = false;

							ZENROTIX.Controller.Common.commonGlobal.IsDispChangePrinterWaitDialog = false;

							EventMessage outMsg = new EventMessage();
							outMsg.MessageID = EvtMsg.EVENT_MANAGE_PRINT_TIMEOUT;
							m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_PRINT_ORDER, PRINT_INTERVAL, outMsg);
						}
						break;
					default:
						break;
				}
			}
        }
        /// <summary>
        /// オーダー操作出力画像の登録処理 判定待ち要求
        /// ※ この状態では、ORDER は戻るが、判定待ち要求はしていないため、
        ///    Timer_OUTIMAGE_JUDGE で定期的に判定待ち要求処理を実施する。
        /// </summary>
        /// <param name="wholeData"></param>
        private void procJudgeListReq(tWholeData wholeData)
        {
            // Queues a judge-list request for each output-image entry that is in
            // PRINT_OUTIMAGE_INSIDE. Entries in other states, and an empty list, produce no event.
            if (0 < wholeData.printOutImage.Count)
            {
                for (int i = 0; i < wholeData.printOutImage.Count; i++)
                {
                    if (wholeData.printOutImage[i].state == eWholeDataState.PRINT_OUTIMAGE_INSIDE)
                    {
                        EventMessageOrderID eventMessage;
                        eventMessage = new EventMessageOrderID();
                        eventMessage.MessageID = EvtMsg.EVENT_ADD_PRINT_OUTIMAGE_JUDGE_LIST;
                        eventMessage.Order_ID = wholeData.printOutImage[i].Order_ID;
                        m_Queue.EnqueueEvent(eventMessage);
                    }
                    else
                    {
                        // nop
                    }
                }
            }
            else
            {
                // nop
            }
        }

        /// <summary>
        /// オーダー操作出力画像の出力が完了したかどうかを調査
        /// ※ この処理では状態の変更はしない
        /// </summary>
        /// <param name="wholeData"></param>
        private bool checkProcPrintOutImageOrderComplete(tWholeData wholeData)
        {
            // Returns true as soon as any entry is still PRINT_OUTIMAGE_INSIDE, so true means
            // output is still in progress. An empty list returns false.
            bool bRet = false;
            if (0 < wholeData.printOutImage.Count)
            {
                for (int i = 0; i < wholeData.printOutImage.Count; i++)
                {
                    if (wholeData.printOutImage[i].state == eWholeDataState.PRINT_OUTIMAGE_INSIDE)
                    {
                        bRet = true;
                        break;
                    }
                    else
                    {
                        // nop
                    }
                }
            }
            else
            {
                // nop
            }
            return bRet;
        }

        /// <summary>
        /// オーダー操作出力画像出力・印刷比較リクエスト処理
        /// </summary>
        /// <param name="wholeData"></param>
        /// <returns></returns>
        private bool checkProcPrintOutImageOrder(ref tWholeData wholeData)
        {
            // The first pass counts the INSIDE entries and how many of them carry duplex printing
            // info. An order whose data cannot be loaded still counts as INSIDE but not as duplex.
            int nProcCount = 0;
            bool bRet = false;
            if (0 < wholeData.printOutImage.Count)
            {
                // 同時に MaxPrintImage 件以上は出力させない様に調整する。
                int nDuplexPrintingInfoCount = 0;
                for (int i = 0; i < wholeData.printOutImage.Count; i++)
                {
                    if (wholeData.printOutImage[i].state == eWholeDataState.PRINT_OUTIMAGE_INSIDE)
                    {
                        bRet = true;
                        nProcCount++;
                        tOrderData order = new tOrderData();
                        if ( OrderDataAcc.LoadOrderData(wholeData.printOutImage[i].Order_ID, out order) )
                        {
                            if (0 < order.orderData.DuplexPrintingInfo.Count)
                            {
                                nDuplexPrintingInfoCount++;
                            }
                        }
                    }
                    else
                    {
                        // nop
                    }
                }

                // WAIT entries are promoted to INSIDE in list order only when no INSIDE order is
                // duplex and the cap has not been reached. For example, with MaxPrintImage 3 and
                // one INSIDE entry, at most two WAIT entries are promoted. Any INSIDE duplex order
                // blocks all promotion.
                if (nDuplexPrintingInfoCount == 0 && nProcCount < MaxPrintImage)
                {
                    for (int i = 0; i < wholeData.printOutImage.Count; i++)
                    {
                        if (wholeData.printOutImage[i].state == eWholeDataState.PRINT_OUTIMAGE_WAIT)
                        {
                            changeWholeStatePrintOutImageOrderState(wholeData, i, eWholeDataState.PRINT_OUTIMAGE_INSIDE);
                            bRet = true;
                            nProcCount++;
                            if (nProcCount >= MaxPrintImage)
                            {
                                break;
                            }
                            else
                            {
                                // nop
                            }
                        }
                        else
                        {
                            // nop
                        }
                    }
                }
            }
            else
            {
                // nop
            }
            // The result is true when at least one entry was INSIDE before the call or was
            // promoted by it.
            return bRet;
        }


        private void registrationPrintOutImageState(EventMessageChangeOrder eventMessage, ref tWholeData wholeData)
        {
            // An existing entry only has its state updated. A new entry is added and the list is
            // then rebuilt.
            bool find = changePrintOutImageState(eventMessage.Order_ID, eventMessage.state, ref wholeData);
            if (false == find)
            {
                tWholeData_PRINT_OUTIMAGE_ITEM tmp = new tWholeData_PRINT_OUTIMAGE_ITEM(
                    eventMessage.Order_ID, eventMessage.Order_No_Disp, eventMessage.state, eventMessage.priority);
                // The new entry is appended, and the list is rebuilt in the order of acqImage. For
                // example, acqImage [A,B,C] with printOutImage [C,A,B] becomes [A,B,C]. Entries
                // whose Order_ID is not in acqImage are not carried into the rebuilt list.
                List<tWholeData_PRINT_OUTIMAGE_ITEM> outImage = new List<tWholeData_PRINT_OUTIMAGE_ITEM>();
                // 後に追加
                wholeData.printOutImage.Add(tmp);
                // OutImage 非対象から移動してきた場合は、同じような順番に並べ替える。
                for (int i = 0; i < wholeData.acqImage.Count; i++)
                {
                    for (int j = 0; j < wholeData.printOutImage.Count; j++)
                    {
                        if (wholeData.acqImage[i].Order_ID == wholeData.printOutImage[j].Order_ID)
                        {
                            outImage.Add(wholeData.printOutImage[j]);
                            break;
                        }
                        else
                        {
                            // nop
                        }
                    }
                }
                // 並べ替えたリストに入れ替える
                wholeData.printOutImage = outImage;
            }
            else
            {
                // nop
            }
        }

        private bool changePrintOutImageState(string Order_ID, eWholeDataState state, ref tWholeData wholeData)
        {
            // Returns true when the Order_ID was found, and updates only the first match.
            bool bRet = false;
            if (0 < wholeData.printOutImage.Count)
            {
                for (int i = 0; i < wholeData.printOutImage.Count; i++)
                {
                    if (wholeData.printOutImage[i].Order_ID == Order_ID)
                    {
                        // An entry in ERR or PAUSE keeps its current state. A requested state
                        // other than ERR or PAUSE is only stored as old state; a request for ERR
                        // or PAUSE is ignored.
                        if (wholeData.printOutImage[i].state == eWholeDataState.PRINT_OUTIMAGE_ERR ||
                            wholeData.printOutImage[i].state == eWholeDataState.PRINT_OUTIMAGE_PAUSE)
                        {
                            if ((state != eWholeDataState.PRINT_OUTIMAGE_ERR) &&
                                (state != eWholeDataState.PRINT_OUTIMAGE_PAUSE))
                            {
                                changeWholeStatePrintOutImageOrderOldState(wholeData, i, state);
                            }
                        }
                        else
                        {
                            // Otherwise the current state is saved as old state before the new
                            // state is written.
                            changeWholeStatePrintOutImageOrderOldState(wholeData, i, wholeData.printOutImage[i].state);
                            changeWholeStatePrintOutImageOrderState(wholeData, i, state);
                        }
                        bRet = true;
                        break;
                    }
                    else
                    {
                        // nop
                    }
                }
            }
            else
            {
                // nop
            }
            return bRet;
        }

        private void changePrintOutImageOrder(ref tWholeData wholeData)
        {
            // Counts the INSIDE entries. The swap below is tried only when that count has reached
            // MaxPrintImage.
            int nCountMax = 0;

            for (int i = 0; i < wholeData.printOutImage.Count; i++)
            {
                if (wholeData.printOutImage[i].state == eWholeDataState.PRINT_OUTIMAGE_INSIDE)
                {
                    nCountMax++;
                }
                else
                {
                    // nop
                }
            }
            // 先頭にある出力待ちのオーダーに対して、優先オーダーが後ろにある場合
            if (nCountMax >= MaxPrintImage)
            {
                bool isChange = false;
                // Scans from the end for an INSIDE order whose display data marks high priority
                // enabled. It then looks for the first WAIT entry in front of it and swaps their
                // states: the WAIT entry becomes INSIDE and the high-priority entry becomes WAIT.
                // For example, [A WAIT, B INSIDE, C INSIDE high] becomes [A INSIDE, B INSIDE, C
                // WAIT].
                for (int i = wholeData.printOutImage.Count - 1; i >= 0; i--)
                {
                    tOrderData order;
                    if (wholeData.printOutImage[i].state == eWholeDataState.PRINT_OUTIMAGE_INSIDE &&
                        OrderDataAcc.LoadOrderData(wholeData.printOutImage[i].Order_ID, out order) &&
                        order.dispData.eIsHghPrrtyEnbld == ZENROTIX.Controller.Common.eIsHighPriorityEnabled.eON)
                    {

                        for (int j = 0; j < i; j++)
                        {
                            if (wholeData.printOutImage[j].state == eWholeDataState.PRINT_OUTIMAGE_WAIT)
                            {
                                m_OrderLog.LogToMemory(2, "changePrintOutImageOrder() : Change " + wholeData.printOutImage[j].Order_ID + " : PRINT_OUTIMAGE_INSIDE => PRINT_OUTIMAGE_JUDGE");
                                m_OrderLog.LogToMemory(2, "changePrintOutImageOrder() : Change " + wholeData.printOutImage[i].Order_ID + " : PRINT_OUTIMAGE_JUDGE => PRINT_OUTIMAGE_INSIDE");

                                changeWholeStatePrintOutImageOrderState(wholeData, j, eWholeDataState.PRINT_OUTIMAGE_INSIDE);
                                changeWholeStatePrintOutImageOrderState(wholeData, i, eWholeDataState.PRINT_OUTIMAGE_WAIT);

                                isChange = true;
                                break;
                            }
                            else
                            {
                                // nop
                            }
                        }

                        // At most one swap is made per call, and the INSIDE count is unchanged.
                        if (isChange == true) break;
                    }
                }

            }
            else
            {
                // nop
            }
        }

        private void ChangePrintOutImageState(ref tWholeData wholeData)
        {
            m_OrderLog.LogToMemory(LOGTYPE.INF,
                "[HD_MANAGEMENT]  CALL ChangePrintOutImageState()");

            // HIST_07-00 (Ver2.0.0.0) (QC項目）項目(C)で対象オーダー毎のエラー属性削除およびハードエラー属性否否チェックのロジックは必要だが、
            // オーダー操作出力画像出力・印刷比較リクエスト処理、の共振現象が発生するため、修正を行う。
            for (int i = 0; i < wholeData.acqImage.Count; i++)
            {
                // Each acqImage order is checked. An order that cannot be loaded, or one marked
                // IsErrOrder, stops the output-image loop at state[3,2] and arms its timeout
                // again.
                tOrderData order = new tOrderData();

                if (OrderDataAcc.LoadOrderData(wholeData.acqImage[i].Order_ID, out order))
                {
                    // For an error order, every matching printOutImage entry is set back to
                    // PRINT_OUTIMAGE_WAIT before the loop is stopped.
                    if (order.orderData.diskManagement.IsErrOrder)
                    {
                        // エラーオーダーの場合、出力待ちに戻す
                        for (int j = 0; j < wholeData.printOutImage.Count; j++)
                        {
                            if (order.evtData.Order_ID == wholeData.printOutImage[j].Order_ID)
                            {
                                changeWholeStatePrintOutImageOrderState(wholeData, j, eWholeDataState.PRINT_OUTIMAGE_WAIT);
                            }
                            else
                            {
                                // nop
                            }
                        }

                        // The stop and timer restart are repeated for every error order found in
                        // the same call.
                        changeStateW(3, 2, eWholeState.PRINT_OUTIMAGE_LOOP_STOP);

                        EventMessage emsg = new EventMessage();
                        emsg.MessageID = EvtMsg.EVENT_MANAGE_PRINT_OUTIMAGE_TIMEOUT;
                        m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_PRINT_OUTIMAGE_ORDER, 1000, emsg);

                        m_OrderLog.LogToMemory(LOGTYPE.INF,
                            "[HD_MANAGEMENT]  CALL ChangePrintOutImageState() change state");
                    }
                    else
                    {
                        m_OrderLog.LogToMemory(LOGTYPE.INF,
                            "[HD_MANAGEMENT]  CALL ChangePrintOutImageState()  not disp error/attention order");
                    }
                }
                else
                {
                    // A load failure stops the loop in the same way, but no printOutImage entry is
                    // changed.
                    changeStateW(3, 2, eWholeState.PRINT_OUTIMAGE_LOOP_STOP);

                    EventMessage emsg = new EventMessage();
                    emsg.MessageID = EvtMsg.EVENT_MANAGE_PRINT_OUTIMAGE_TIMEOUT;
                    m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_PRINT_OUTIMAGE_ORDER, 1000, emsg);

                    m_OrderLog.LogToMemory(LOGTYPE.INF,
                        "[HD_MANAGEMENT]  CALL ChangePrintOutImageState() load order data error");
                }
            }
        }

        #endregion
    }
}
