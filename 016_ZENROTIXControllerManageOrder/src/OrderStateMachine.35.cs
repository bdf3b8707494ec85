/*
 * Drives an order through its print phase: stateMachine_PRINT takes one event message at a time
 * and updates the order's tOrderData, the screen event list and the shared tWholeData. How it
 * reacts depends on the print-level states held at index 2 of state02 and state03. Stop and
 * printer-change requests send AbortJob through an output device object chosen by RunningMode.
 * Follow-up work is queued back through m_Queue as new events rather than done inline, so those
 * later steps see the state already changed here. Three helpers check printer IP lists against
 * wholeData.printer by FAD attachment number or FAS state.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using System.Threading;

using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.ManageOrder;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.OutDeviceIf;
using ZENROTIX.DB.manageEZiSClickData;

namespace ZENROTIX.Controller.ManageOrder
{
	public partial class OrderStateMachine
	{
		//機能：指定プリンタのうちFAD接続されているプリンタを抽出する
		//戻り：FAD接続されているプリンタのIPアドレス一覧
		private List<string> SearchFadAttachPrinters(List<string> prtList, tWholeData wholeData)
		{
			// The result keeps prtList order. An IP listed twice is added twice, and an IP with no
			// matching entry in wholeData.printer is dropped without any log line.
			List<string> fadPrinters = new List<string>();
			for (int p = 0; p < prtList.Count; p++)
			{
				string ipAddress = string.Copy(prtList[p]);
				for (int i = 0; i < wholeData.printer.Count; i++)
				{
					if (ipAddress == wholeData.printer[i].IPAddress)
					{
						// Both 0 and uint.MaxValue count as not attached. Example: prtList {A, B}
						// where A has FadAttachNo 2 and B has 0 returns {A}, and both numbers are
						// logged.
						if (wholeData.printer[i].FadAttachNo != 0 && wholeData.printer[i].FadAttachNo != uint.MaxValue)
						{
							fadPrinters.Add(ipAddress);
						}
						m_OrderLog.LogToMemory((int)eLogLevel.INFO, string.Format("          FAD接続番号: {0} : {1}", ipAddress, wholeData.printer[i].FadAttachNo));
						// Only the first printer entry with this IP is consulted.
						break;
					}
				}
			}
			return fadPrinters;
		}

		//機能：指定プリンタのうちFASがアイドル中のプリンタを抽出する
		//戻り：FASアイドル中のプリンタのIPアドレス一覧
		private List<string> SearchFasIdolPrinters(List<string> prtList, tWholeData wholeData)
		{
			// Matching works as in SearchFadAttachPrinters: only the first printer entry per IP is
			// used, unknown IPs are dropped silently and prtList order is kept.
			List<string> idlePrinters = new List<string>();
			for (int p = 0; p < prtList.Count; p++)
			{
				string ipAddress = string.Copy(prtList[p]);
				for (int i = 0; i < wholeData.printer.Count; i++)
				{
					if (ipAddress == wholeData.printer[i].IPAddress)
					{
						// FAS状態 4 : アイドル中
						if (wholeData.printer[i].FasState == 4)
						{
							idlePrinters.Add(ipAddress);
							m_OrderLog.LogToMemory((int)eLogLevel.INFO, string.Format("          FASアイドル中: {0}", ipAddress));
							break;
						}
						// A printer that is not idle is logged with its raw FasState and left out
						// of the result.
						m_OrderLog.LogToMemory((int)eLogLevel.INFO, string.Format("          FAS状態: {0} : {1}", ipAddress, wholeData.printer[i].FasState));
						break;
					}
				}
			}
			return idlePrinters;
		}

		//機能：指定プリンタのFASがアイドル中か判定する
		//戻り：true アイドル中 / false それ以外
		private bool IsFasIdoling(string ipAddress, tWholeData wholeData)
		{
			// Stays false when no printer entry has this IP, so an unknown printer counts as not
			// idle.
			bool isIdling = false;
			for (int i = 0; i < wholeData.printer.Count; i++)
			{
				if (ipAddress == wholeData.printer[i].IPAddress)
				{
					// FAS状態 4 : アイドル中
					isIdling = (wholeData.printer[i].FasState == 4);
					break;
				}
			}
			return isIdling;
		}

		//機能：印刷状態遷移処理のイベントメッセージによって次の状態と処理を決定する
		//戻り：なし
		private void stateMachine_PRINT(
				EvtMsg messageID,
				object inEvent,
				ref tOrderData orderData,
				OprationScreenValue opeScrnVal,
				ref tWholeData wholeData,
				ref List<object> screenEvent)
		{
			// 常駐処理
			if ((int)messageID == (int)EvtMsg.EVENT_PRINT_ORDER_STOP)
			{
				// SUSPEND is set before either branch below, so the screen data shows the
				// suspension even when the order is already in PRINT_ERROR.
				orderData.dispData.resultProcessing = eOpeScreenOrderResultProcessing.SUSPEND;

				// When the order is already stopped, no abort is resent. A COMPLETE_JOB with
				// Job_ID 0 is queued, and the PRINT_ERROR branch below treats Job_ID 0 as all jobs
				// deleted, so the POM deletion wait is marked complete.
				if (orderData.state02[2] == eOrderState.PRINT_ERROR)
				{
					EventMessageCompleteJob eventData = new EventMessageCompleteJob();
					eventData.MessageID = EvtMsg.EVENT_PRINT_COMPLETE_JOB;
					eventData.Job_ID = 0;
					eventData.Order_ID = orderData.evtData.Order_ID;
					m_Queue.EnqueueEvent(eventData);
					return;
				}

				if (0 < orderData.printTbl.Count)
				{
					// One T_ABORT_JOB object is reused and refilled for each printTbl entry. Each
					// entry's job is aborted on its own printer IP through the device object for
					// the current running mode, with EZLab checked before EZSM.
					OutDeviceIf.OutDeviceIf.T_ABORT_JOB data = new OutDeviceIf.OutDeviceIf.T_ABORT_JOB();
					for (int i = 0; i < orderData.printTbl.Count; i++)
					{
						orderData.waitDeletePOM = eDeleteResult.SEND_ABORT_REQ;
						data.Order_ID = orderData.evtData.Order_ID;
						data.Job_ID = orderData.printTbl[i].Job_ID;
						data.Order_No_Disp = orderData.orderData.Order_No_Disp;
						data.ipAdress = orderData.printTbl[i].ipAddress;
						OutDeviceIf.OutDeviceIf.E_RET_ERR ret;
						if (RunningMode.IsEZLabMode())
						{
							((OutDeviceIf.OutDeviceIf)m_OD4EZLab).AbortJob(data, out ret);
						}
						else if (RunningMode.IsEZSMMode())
						{
							((OutDeviceIf.OutDeviceIf)m_OD4EZSM).AbortJob(data, out ret);
						}
						else
						{
							((OutDeviceIf.OutDeviceIf)m_OD4P).AbortJob(data, out ret);
						}
					}
				}
				// This is set after the loop, so the value ends as ABORT_COMPLETION even when
				// abort requests were sent. With an empty printTbl, nothing is sent and the value
				// is set directly.
				orderData.waitDeletePOM = eDeleteResult.ABORT_COMPLETION;

				// The completion event is queued, not handled inline. The state changes to
				// PRINT_ERROR before this method returns, so the queued COMPLETE_JOB with Job_ID 0
				// is later taken by the PRINT_ERROR branch.
				EventMessageCompleteJob event1 = new EventMessageCompleteJob();
				event1.MessageID = EvtMsg.EVENT_PRINT_COMPLETE_JOB;
				event1.Job_ID = 0;
				event1.Order_ID = orderData.evtData.Order_ID;
				m_Queue.EnqueueEvent(event1);

				EventMessageOrderID event2 = new EventMessageOrderID();
				event2.MessageID = EvtMsg.EVENT_COMPLETE_AWAVECONTROL;
				event2.Order_ID = orderData.orderData.Order_ID;
				event2.Order_No_Disp = orderData.orderData.Order_No_Disp;
				m_Queue.EnqueueEvent(event2);

				changeState(
						2,
						2,
						eOrderState.PRINT_ERROR,
						ref orderData
					);
				return;
			}
			// 状態によらず受付可能イベント
			else if ((int)messageID == (int)EvtMsg.EVENT_ALL_NF_COPY_PASS)
			{
				// パラレル半切支払い済み対応
				orderData.eOON_MediaOutIsAllPass = eOnOffNone.ON;
			}
			else if ((int)messageID == (int)EvtMsg.EVENT_CREATE_COMPLETION)
			{
				PRINT__EVENT_3081(inEvent, orderData);
			}
			else if ((int)messageID == (int)EvtMsg.EVENT_ORDER_CANCEL)
			{
				disp_0x0012(ref orderData, ref screenEvent, true, eOpeScreenOrderResultReason.NONE);
			}
			else if ((int)messageID == (int)EvtMsg.EVENT_PRICESHEET_PRINT_CANCEL)
			{
				// 単価シート出力中止
				EventMessagePriceCancel v = (EventMessagePriceCancel)inEvent;
				// The cancel flag is stored whether it is true or false. Only true marks the first
				// price print entry DISP_CANCEL, creating that entry when PricePrint is empty.
				// This chain does not return, so the same event also reaches the
				// PRINT_WAIT_PRICESHEET case further down.
				orderData.IsCancel = v.IsCancel;
				if (v.IsCancel)
				{
					if (orderData.PricePrint.Count == 0)
					{
						orderData.PricePrint.Add(new tOrderDataPricePrint());
					}
					orderData.PricePrint[0].state = ePriceState.DISP_CANCEL;
				}
				m_OrderLog.LogToMemory((int)eLogLevel.INFO, string.Format("[{0}]30E6 = {1}",orderData.orderData.Order_No_Disp, v.IsCancel));
			}

			// 印刷一時停止・再開処理も常に受付可能なのでここに残す。
			//以下の受付可否は検討の余地あり。
			//Iconにて操作した場合、良いかもしれないが、
			//CE画面その他PM-TC等の外部から受けた場合、よくないかも
			if (orderData.state02[2] == eOrderState.PRINT_ERROR)
			{
				// In PRINT_ERROR, only job completion and in-process deletion are acted on; every
				// other event stops at the return below.
				if ((int)messageID == (int)EvtMsg.EVENT_PRINT_COMPLETE_JOB)
				{
					// Starts true, so an empty printTbl or a Job_ID of 0 counts as all jobs
					// deleted. Example: with jobs 5 and 6, an event for 5 marks 5 deleted but 6
					// keeps the flag false; a later event for 6 marks it too, and the flag stays
					// true.
					bool flagDeleteAll = true;
					if (0 < orderData.printTbl.Count)
					{
						EventMessageCompleteJob event0 = (EventMessageCompleteJob)inEvent;
						if (event0.Job_ID != 0)
						{
							for (int i = 0; i < orderData.printTbl.Count; i++)
							{
								if (orderData.printTbl[i].Job_ID == event0.Job_ID)
								{
									orderData.printTbl[i].delete = true;
								}
								if (!orderData.printTbl[i].delete)
								{
									flagDeleteAll = false;
								}
							}
						}
					}
					if (flagDeleteAll)
					{
						orderData.waitDeletePOM = eDeleteResult.ABORT_COMPLETION;
						// The finish notice and ERROR_STOP display are produced only when the PRM
						// and Publisher deletion waits are also at ABORT_COMPLETION. Otherwise
						// only the POM wait is updated here.
						if (orderData.waitDeletePRM == eDeleteResult.ABORT_COMPLETION
							&& orderData.waitDeletePublisher == eDeleteResult.ABORT_COMPLETION
							)
						{
							OpeScreenOrderID eventOrderID = new OpeScreenOrderID();
							eventOrderID.Order_ID = orderData.evtData.Order_ID;
							eventOrderID.messageID = eOpeScrnMessage.INFO_DELETE_FINISH;
							screenEvent.Add(eventOrderID);

							orderData.dispData.status_Disp = eOpeScreenOrderStatus.ERROR_STOP;
							orderData.dispData.status_Proc = eOpeScreenOrderStatus.ERROR_STOP;
							orderData.dispData.operationEnable = true;
							disp_0x0010(orderData, ref screenEvent, true);
						}
					}
				}
				else if ((int)messageID == (int)EvtMsg.EVENT_DELETE_IN_PROCESS_ORDER)
				{
					PRINT__IN_PROCESS_ORDER_DELETE(messageID, ref orderData, ref screenEvent);
				}
				return;
			}
			//ひとまずこの位置にあるべき
			//ディスプレイ電源ON中にディスプレイ電源OFF完了を受信したらPRINTING中に変更する
			if ((int)messageID == (int)EvtMsg.EVENT_CHANGE_DISPLAY_POWER_COMP
				&& orderData.dispData.m_printState != OpeScreenOrder_Item.ePrintState.COMPLETION)
			{
				// COMPLETION is kept as it is, so a finished order is not shown as printing again.
				orderData.dispData.m_printState = OpeScreenOrder_Item.ePrintState.PRINTING;
			}
			if ((int)messageID == (int)EvtMsg.EVENT_PRINT_STOP_REQ)
			{
				//STOPボタン押下イベント(印刷)
				m_OrderLog.LogToMemory((int)eLogLevel.INFO, string.Format("[{0}]STOPボタン押下処理(印刷)", orderData.orderData.Order_No_Disp));
				// When state02[2] is PRINT_INTERRUPTION, the stop request is logged but the state
				// is left unchanged.
				if (orderData.state02[2] != eOrderState.PRINT_INTERRUPTION)
				{
					changeState(
							2,
							2,
							eOrderState.PRINT_ALL_INTERRUPTION,
							ref orderData
						);
				}
			}
			else if ((int)messageID == (int)EvtMsg.EVENT_PAUSE_IN_PROCESS_ORDER)
			{
				//Iconからの受注一時停止の反映
				PRINT__EVENT_IN_PROCESS_ORDER_PAUSE(ref orderData, wholeData, ref screenEvent);
				SetIsEnableChangeJudgeMode(ref orderData, ref screenEvent);
			}
			else if ((int)messageID == (int)EvtMsg.EVENT_PRINT_PAUSE_REQ)
			{
				//一時停止ボタン押下
				screenEvent = PRINT__EVENT_OUTPUT_PAUSE(inEvent, orderData, wholeData, screenEvent);
			}
			else if ((int)messageID == (int)EvtMsg.EVENT_CONTINUE_IN_PROCESS_ORDER)
			{
				//Iconからの受注再開の反映
				orderData = PRINT__EVENT_ORDER_START_FOR_PRINT(orderData, wholeData);
			}
			else if ((int)messageID == (int)EvtMsg.EVENT_START_IN_PROCESS_ORDER)
			{
				//Iconからの受注開始の反映
				PRINT__EVENT_IN_PROCESS_ORDER_START(ref orderData, ref screenEvent, wholeData);
				SetJudgeModeFlagForOrderStart(ref orderData, ref screenEvent);
			}
			else if ((int)messageID == (int)EvtMsg.EVENT_DELETE_IN_PROCESS_ORDER ||
				(int)messageID == (int)EvtMsg.EVENT_DELETE_END)
			{
				PRINT__IN_PROCESS_ORDER_DELETE(messageID, ref orderData, ref screenEvent);
				// SetEzcEndFlg is called only for EVENT_DELETE_IN_PROCESS_ORDER, not for
				// EVENT_DELETE_END, and only when CENetSetting.Info4 is set.
				if (CENetSetting.Info4 && (int)messageID == (int)EvtMsg.EVENT_DELETE_IN_PROCESS_ORDER)
				{
					m_manageEZiSClickData.SetEzcEndFlg(orderData.orderData.Order_ID);
				}
			}
			else if ((int)messageID == (int)EvtMsg.EVENT_PRINT_COMPLETE_JOB)
			{
				//印刷強制終了
				screenEvent = PRINT__EVENT_OUTPUT_ABORT_TMP(inEvent, orderData, wholeData, screenEvent);
			}
			else if ((int)messageID == (int)EvtMsg.EVENT_COMPLETE_PRINT)
			{
				//正常印刷完了
				EventMessageCompletePrint eventData = (EventMessageCompletePrint)inEvent;
				updatePrintNum(eventData, orderData, ref wholeData);
				completePrintDisplay(ref orderData, ref screenEvent, eventData);
			}
			else if ((int)messageID == (int)EvtMsg.EVENT_COMPLETE_NF_COPY)
			{
				EventMessageCompletePrint eventData = (EventMessageCompletePrint)inEvent;
				updatePrintListItemState(eventData, ref orderData, ePrintItemState.PRINTING);
				completeNfCopyDisplay(ref orderData, ref screenEvent);
			}
			// パラレル半切支払い済み対応
			else if ((int)messageID == (int)EvtMsg.EVENT_PAID_SHREAD_PRINTED)
			{
				orderData.dispData.HighPriorityDisableFlg = true;
				disp_0x0010(orderData, ref screenEvent, true);
			}
			else if ((int)messageID == (int)EvtMsg.EVENT_PRINT_FOR_CLICK)
			{
				// 原調即時出力対応
				if (CENetSetting.Info4)
				{
					// Without CENetSetting.Info4, this event is ignored.
					PRINT__EVENT_OUTPUT_PRINT_FOR_CLICK(inEvent, orderData, wholeData);
				}
			}
			else
			{
				// Events not taken by the chain above are dispatched on state02[2]. Any state02[2]
				// value without a case below leaves the event unhandled.
				switch (orderData.state02[2])
				{
					case eOrderState.PRINT_UNPRINT:
						if ((int)messageID == (int)EvtMsg.EVENT_ORDER_START)
						{
							// While a printer change is in progress, the start is dropped here
							// without a print request or any state change.
							if(orderData.orderData.changePrinterManagement.isChangePrinterProcessing)
							{
								// 切替操作のため、後で開始処理を行う。
								return;
							}

							//印刷指示
							ProcPrintReq(ref orderData, wholeData);
							// The print request is issued first. Then the order moves into
							// PRINT_PRINTING with the PRINT_PRINTING_PRINT sub-state, which the
							// nested state03 switch uses for later sheet and start events.
							changeState(
									2,
									2,
									eOrderState.PRINT_PRINTING,
									ref orderData
								);
							changeState(
									3,
									2,
									eOrderState.PRINT_PRINTING_PRINT,
									ref orderData
								);
						}
						//受注を中止した際プリントから上がってきた、INITIALIZEイベントを受け取るために追加　20130528
						else if ((int)messageID == (int)EvtMsg.EVENT_PRINT_STATE_INITIALIZE)
						{
							// In UNPRINT nothing is reset locally. A reset of this order is queued
							// with bIsCompletePrint false, and m_OD4P.AbortClear is called with
							// the event's order ID.
							EventMessageOrderID eventData = (EventMessageOrderID)inEvent;

							EventMessageOrderID event1 = new EventMessageOrderID();
							event1.MessageID = EvtMsg.EVENT_RESET_ONE_ORDER;
							event1.Order_ID = eventData.Order_ID;
							event1.bIsCompletePrint = false;
							m_Queue.EnqueueEvent(event1);

							m_OD4P.AbortClear(eventData.Order_ID);

							m_OrderLog.LogToMemory((int)eLogLevel.INFO, string.Format("[CHANGE_PRINTER]  RECV  EVENT_PRINT_STATE_INITIALIZE  State : eOrderState.PRINT_UNPRINT, OrderID : {0}  ( statePRINT )", eventData.Order_ID));
						}
						else if ((int)messageID == (int)EvtMsg.EVENT_CHANGE_PRINTER)
						{
							// プリンタ切替対応
							orderData.orderData.changePrinterManagement.isChangePrinterProcessing = true;
							// プリンタ切替は現在設定にないため、どのプリンタIPでもOK。
							EventMessagePrinter eventData = (EventMessagePrinter)inEvent;
							// All three change target addresses get the same IP from the event.
							// Setting isChangePrinterProcessing makes a following
							// EVENT_ORDER_START in this state return without starting.
							orderData.orderData.changePrinterManagement.changedNormalIPAddress = eventData.m_strPrinterIP;
							orderData.orderData.changePrinterManagement.changedLabelIPAddress = eventData.m_strPrinterIP;
							orderData.orderData.changePrinterManagement.changedPriceIPAddress = eventData.m_strPrinterIP;
						}
						break;
					case eOrderState.PRINT_PRINTING:
					case eOrderState.PRINT_INTERRUPTION:
					case eOrderState.PRINT_ALL_INTERRUPTION:

						// These checks run before the state03 switch, and a handled event breaks
						// out of the outer case so the sub-state switch is skipped. Sheet
						// completions are counted here only in the two interruption states; in
						// PRINT_PRINTING they go to the state03 switch.
						if ((int)messageID == (int)EvtMsg.EVENT_OUT_COMPLETE_JOB)
						{
							orderData = PRINT_PRINTING__EVENT_OUTPUT_COMPLETE_PRINT(inEvent, orderData);
							break;
						}
						else if ((int)messageID == (int)EvtMsg.EVENT_COMPLETE_NF_COPY)
						{
							EventMessageCompletePrint eventData = (EventMessageCompletePrint)inEvent;
							updatePrintListItemState(eventData, ref orderData, ePrintItemState.PRINTING);
							completeNfCopyDisplay(ref orderData, ref screenEvent);
							break;
						}
						else if (orderData.state02[2] != eOrderState.PRINT_PRINTING
								&& (int)messageID == (int)EvtMsg.EVENT_OUT_COMPLETE_SHEET)
						{

							//完了枚数カウント
							orderData = notPRINT_PRINTING__EVENT_OUTPUT_COMPLETE_JOB(inEvent, orderData);
							break;
						}
						else if ((int)messageID == (int)EvtMsg.EVENT_SLEEP_IN_PROCESS_ORDER_FROM_STOP_ICON)
						{
							PrintComplete((EventMessageOrderResult)inEvent,ref orderData,ref screenEvent);
							break;
						}
						else if ((int)messageID == (int)EvtMsg.EVENT_TEST_DELETE_IN_PROCESS_ORDER)
						{
							inpI_InProcessOrderDelete(orderData);
							break;
						}
						else if ((int)messageID == (int)EvtMsg.EVENT_DISPENSER_FULL || (int)messageID == (int)EvtMsg.EVENT_CHANGE_PRINTER)
						{
							// ディスペンサ満杯対応
							if ((typeof(EventMessagePrinter)) == (inEvent.GetType()))
							{
								// プリンタ切替対応
								orderData.orderData.changePrinterManagement.isChangePrinterProcessing = true;
								// プリンタ切替は現在設定にないため、どのプリンタIPでもOK。
								EventMessagePrinter eventData = (EventMessagePrinter)inEvent;
								orderData.orderData.changePrinterManagement.changedNormalIPAddress = eventData.m_strPrinterIP;
								orderData.orderData.changePrinterManagement.changedLabelIPAddress = eventData.m_strPrinterIP;
								orderData.orderData.changePrinterManagement.changedPriceIPAddress = eventData.m_strPrinterIP;
							}
							else if ((typeof(EventMessageDispenser)) == (inEvent.GetType()))
							{
								// ディスペンサ満杯対応
								orderData.orderData.DispenserInfo.IsReDistributing = true;
								m_OrderLog.LogToMemory((int)eLogLevel.INFO, string.Format("[FAD]  RECV  EVENT_DISPENSER_FULL  ( statePRINT )"));
							}

							// The event's runtime class, not the message ID, chooses between the
							// printer-change and dispenser-full setup above. Both paths then reach
							// the job aborts below.
							if (0 < orderData.printTbl.Count)
							{
								OutDeviceIf.OutDeviceIf.T_ABORT_JOB data = new OutDeviceIf.OutDeviceIf.T_ABORT_JOB();
								for (int i = 0; i < orderData.printTbl.Count; i++)
								{
									// For each printTbl entry, m_OD4P.JobInfList is scanned under
									// its lock for a matching Job_ID. On a match one abort is sent
									// and the retry loop ends. Otherwise it retries up to 10
									// times, sleeping 100 ms outside the lock between tries, which
									// is about 900 ms per entry before it gives up with a log
									// line.
									int retryCnt = 0;
									bool bIsJobProcessing = false;
									while(true)
									{
										lock (m_OD4P.JobInfList)
										{
											// プリンタ切替対応
											retryCnt++;
											try
											{
												if (m_OD4P.JobInfList.Count == 0)
												{
													// printTbl の Job_ID が 0だった場合、AbortJob は送信されないため、原因特定のためにログ出力する。
													m_OrderLog.LogToMemory((int)eLogLevel.INFO, string.Format("[CHANGE_PRINTER][{0}]  RECV  EVENT_CHANGE_PRINTER  m_OD4P.JobInfList.Count : 0  ( statePRINT )", orderData.dispData.Order_No_Disp));
												}

												for (int l = 0; l < m_OD4P.JobInfList.Count; l++)
												{
													// printTbl の Job_ID が 0だった場合、AbortJob は送信されないため、原因特定のためにログ出力する。
													m_OrderLog.LogToMemory((int)eLogLevel.INFO, string.Format("[CHANGE_PRINTER][{0}]  RECV  EVENT_CHANGE_PRINTER  printTbl.Job_ID : {1},  m_OD4P.JobInfList[lc].Job_ID : {2}  ( statePRINT )", orderData.dispData.Order_No_Disp, orderData.printTbl[i].Job_ID, m_OD4P.JobInfList[l].Job_ID));
													// Only the first JobInfList entry with this Job_ID
													// is aborted.
													if (orderData.printTbl[i].Job_ID == m_OD4P.JobInfList[l].Job_ID)
													{
														orderData.waitDeletePOM = eDeleteResult.SEND_ABORT_REQ;
														data.Order_ID = orderData.evtData.Order_ID;
														data.Job_ID = orderData.printTbl[i].Job_ID;
														data.ipAdress = orderData.printTbl[i].ipAddress;
														data.Order_No_Disp = orderData.orderData.Order_No_Disp;

														OutDeviceIf.OutDeviceIf.E_RET_ERR ret;
														// On this path every mode other than EZLab, EZSM
														// included, aborts through m_OD4P.
														if (RunningMode.IsEZLabMode())
														{
															((OutDeviceIf.OutDeviceIf)m_OD4EZLab).AbortJob(data, out ret);
															m_OrderLog.LogToMemory((int)eLogLevel.INFO, "[CHANGE_PRINTER]  RECV  EVENT_CHANGE_PRINTER  m_OD4EZLab.AbortJob CALLED  ( statePRINT )  JobID : " + m_OD4P.JobInfList[l].Job_ID);
														}
														else
														{
															((OutDeviceIf.OutDeviceIf)m_OD4P).AbortJob(data, out ret);
															m_OrderLog.LogToMemory((int)eLogLevel.INFO, "[CHANGE_PRINTER]  RECV  EVENT_CHANGE_PRINTER  m_OD4P.AbortJob CALLED  ( statePRINT )  JobID : " + m_OD4P.JobInfList[l].Job_ID);
														}
														bIsJobProcessing = true;
														break;
													}
												}
												if (bIsJobProcessing)
												{
													break;
												}
											}
											catch (Exception ex)
											{
												// The exception is logged with its stack trace and
												// counts as a failed try, so the loop sleeps and
												// retries until the retry limit.
												m_OrderLog.LogToMemory((int)eLogLevel.ERROR, "RECV EVENT_CHANGE_PRINTER : " + ex.Message + " : " + ex.GetType().ToString());
												CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
											}
										}	// lock

										if(10 == retryCnt)
										{
											// printTbl の Job_ID が 0だった場合、AbortJob は送信されないため、原因特定のためにログ出力する。
											m_OrderLog.LogToMemory((int)eLogLevel.INFO, string.Format("[CHANGE_PRINTER][{0}]  RECV  EVENT_CHANGE_PRINTER  リトライしたけど、 JobInfo リストが作成されていない  ( statePRINT )", orderData.dispData.Order_No_Disp));
											break;
										}
										System.Threading.Thread.Sleep(100);
									}	// while
								}	// for
							}	// if

							m_OrderLog.LogToMemory((int)eLogLevel.INFO, string.Format("[CHANGE_PRINTER]  RECV  EVENT_CHANGE_PRINTER  ( statePRINT )"));

							// Returns instead of breaking, so the state03 switch is not reached
							// and no state change is made by this event.
							return;
						}
						//受注を中止した際プリントから上がってきた、INITIALIZEイベントを受け取るために追加　20130528
						else if ((int)messageID == (int)EvtMsg.EVENT_PRINT_STATE_INITIALIZE)
						{
							// An initialize event returns the order to PRINT_UNPRINT at index 2 of
							// every state level and empties the job table and counters. A later
							// EVENT_ORDER_START in PRINT_UNPRINT then issues a new print request.
							orderData.state01[2] = eOrderState.PRINT;
							orderData.state02[2] = eOrderState.PRINT_UNPRINT;
							orderData.state03[2] = eOrderState.NONE;
							orderData.state04[2] = eOrderState.NONE;
							orderData.state05[2] = eOrderState.NONE;
							orderData.printTbl.Clear();
							orderData.printTblEndMark = eEndMark.PROCESSING;
							orderData.iEventOutputCompleteJobReceiveCount = 0;

							EventMessageOrderID eventData = (EventMessageOrderID)inEvent;

							EventMessageOrderID event1 = new EventMessageOrderID();
							event1.MessageID = EvtMsg.EVENT_RESET_ONE_ORDER;
							event1.Order_ID = eventData.Order_ID;
							event1.bIsCompletePrint = false;
							m_Queue.EnqueueEvent(event1);

							m_OD4P.AbortClear(eventData.Order_ID);

							m_OrderLog.LogToMemory((int)eLogLevel.INFO, string.Format("[CHANGE_PRINTER]  RECV  EVENT_PRINT_STATE_INITIALIZE  State : eOrderState.PRINT_UNPRINT, OrderID : {0}  ( statePRINT )", eventData.Order_ID));
							break;
						}

						// Sub-state dispatch for events not taken above. Depending on state03[2],
						// only EVENT_OUT_COMPLETE_SHEET, EVENT_ORDER_START and
						// EVENT_PRICESHEET_PRINT_CANCEL are acted on.
						switch (orderData.state03[2])
						{
							//印刷中のメッセージ処理は以下に記載
							case eOrderState.PRINT_PRINTING_PRINT:
								if ((int)messageID == (int)EvtMsg.EVENT_OUT_COMPLETE_SHEET)
								{
									//完了枚数カウント
									procPRINT_PRINTING_PRINT__EVENT_OUTPUT_COMPLETE_JOB(inEvent, ref orderData);
								}
								else if ((int)messageID == (int)EvtMsg.EVENT_ORDER_START)
								{
									//入力フォーム情報を印刷出力に合わせるために取得
									procPRINT_PRINTING_PRINT__EVENT_ACQUIRE_PRINT_OUTIMAGE_LIST(ref orderData, wholeData);
								}
								break;
							case eOrderState.PRINT_WAIT_LABELINDEX:
								if ((int)messageID == (int)EvtMsg.EVENT_ORDER_START)
								{
									//入力フォーム情報を印刷出力に合わせるために取得
									procPRINT_WAIT_LABELINDEX__EVENT_ACQUIRE_PRINT_OUTIMAGE_LIST(ref orderData, wholeData);
								}
								break;
							case eOrderState.PRINT_WAIT_PRICESHEET:
								if ((int)messageID == (int)EvtMsg.EVENT_ORDER_START)
								{
									//入力フォーム情報を印刷出力に合わせるために取得
									procPRINT_WAIT_PRICESHEET__EVENT_ACQUIRE_PRINT_OUTIMAGE_LIST_PRICE(ref orderData, ref wholeData, ref screenEvent);
								}
								else if ((int)messageID == (int)EvtMsg.EVENT_PRICESHEET_PRINT_CANCEL)
								{
									//印刷中止の場合EVENT_PRICESHEET_PRINT_CANCELは単価シート出力待ちで受信する。
									//単価シート出力完了後に、EVENT_OUTPUT_COMPLETE_JOBイベントをプリマネに送信する。
									EventMessagePriceCancel v = (EventMessagePriceCancel)inEvent;
									// EndJobCommand marks entries that are already ended, so a
									// repeated cancel sends each job's end command only once. The
									// device call is chosen by RunningMode in the same order as
									// the stop path: EZLab, then EZSM, then the default.
									if (v.IsCancel)
									{
										for (int i = 0; i < orderData.printTbl.Count; i++)
										{
											if (!orderData.printTbl[i].EndJobCommand)
											{
												OutDeviceIf.OutDeviceIf.T_END_JOB data = new OutDeviceIf.OutDeviceIf.T_END_JOB();
												data.Job_ID = orderData.printTbl[i].Job_ID;
												data.Order_ID = orderData.dispData.Order_ID;
												data.Order_No_Disp = orderData.orderData.Order_No_Disp;

												//プリマネに送信
												if (RunningMode.IsEZLabMode())
												{
													OD4EZLab_EndOutJob(data);
												}
												else if (RunningMode.IsEZSMMode())
												{
													OD4EZSM_EndOutJob(data);
												}
												else
												{
													OD4P_EndOutJob(data);
												}
												orderData.printTbl[i].EndJobCommand = true;
											}
										}
									}
								}
								else if ((int)messageID == (int)EvtMsg.EVENT_OUT_COMPLETE_SHEET)
								{
									// 印刷一時停止ON→印刷開始or印刷停止の場合、一時停止ON時に表示した単価シートの JOB IDを引き継ぐ。
									if (procPRINT_PRINTING_WAIT_JOB_RESPONSE__EVENT_OUTPUT_COMPLETE_JOB(inEvent, ref orderData))
									{
										break;
									}
								}
								break;
							case eOrderState.PRINT_PRINTING_WAIT_JOB_RESPONSE:
								if ((int)messageID == (int)EvtMsg.EVENT_OUT_COMPLETE_SHEET)
								{
									// 通常印刷出力後に、単価シートの出力が来た時の処理
									if (procPRINT_PRINTING_WAIT_JOB_RESPONSE__EVENT_OUTPUT_COMPLETE_JOB(inEvent, ref orderData))
									{
										break;
									}
								}
								break;
						}//switch (orderData.state03[2])
						break;
					case eOrderState.PRINT_COMPLETION:
						if ((int)messageID == (int)EvtMsg.EVENT_SLEEP_IN_PROCESS_ORDER_FROM_STOP_ICON)
						{
							PrintComplete((EventMessageOrderResult)inEvent, ref orderData, ref screenEvent);
						}
						//受注を中止した際プリントから上がってきた、INITIALIZEイベントを受け取るために追加　20130528
						else if ((int)messageID == (int)EvtMsg.EVENT_PRINT_STATE_INITIALIZE)
						{
							// In PRINT_COMPLETION the queued reset carries bIsCompletePrint true.
							// Unlike the other two states, neither the local state nor AbortClear
							// is touched.
							EventMessageOrderID eventData = (EventMessageOrderID)inEvent;

							EventMessageOrderID event1 = new EventMessageOrderID();
							event1.MessageID = EvtMsg.EVENT_RESET_ONE_ORDER;
							event1.Order_ID = eventData.Order_ID;
							event1.bIsCompletePrint = true;
							m_Queue.EnqueueEvent(event1);

							m_OrderLog.LogToMemory((int)eLogLevel.INFO, string.Format("[CHANGE_PRINTER]  RECV  EVENT_PRINT_STATE_INITIALIZE  OrderID : {0}  ( statePRINT )", eventData.Order_ID));
						}
						break;
				}//switch (orderData.state02[2])
			}
		}

	}
}
