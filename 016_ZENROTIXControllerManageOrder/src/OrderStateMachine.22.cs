/*
 * Drives the media-output-image phase of an order, acting only while the order's service state in
 * state01[5] is MEDIA_OUTIMAGE and switching on the sub-state held in state02[5]. The sub-state
 * moves from UNMAKE through MAKING, the frame-sort XML wait and the label-index wait to
 * COMPLETION, or to ERROR on a service-state change. In the making phase procCreateOutImageMedia
 * requests one output image per judged item. changeMediaOutImageItemState records the finished
 * media numbers, and checkMediaOutImageEnd decides when every item is done. When label indexes
 * finish they are counted against the required number, and follow-up events (order state change,
 * print job, FAD dispenser notices, index state) are posted on the shared m_Queue. OutMediaImage
 * and RegistrationMediaOutImageListItem build the per-image request and the mediaOutImageTbl
 * entries that the end check later reads.
 */
using System;
using System.Collections.Generic;
using Npgsql;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.DB.manageOrder;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.OutImageCreate;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.Controller.ManageOrder
{
	public partial class OrderStateMachine
	{
		#region メディア出力画像ステート処理
		/// <summary>
		/// Handles one queued event for the media output image phase. All state changes go into
		/// orderData, wholeData and screenEvent, which the caller owns. Follow-up work is posted to
		/// m_Queue rather than run here, so the order of the enqueue calls is the order other
		/// handlers see the events.
		/// </summary>
		private void stateMachine_MEDIA_OUTIMAGE(EvtMsg messageID, object inEvent, ref tOrderData orderData, ref tWholeData wholeData, ref List<object> screenEvent, OprationScreenValue opeScrnVal)
		{
			// Element 5 of state01 holds this order's service state; events for orders in any
			// other service state are ignored.
			eOrderState stateServiceState = orderData.state01[5];
			if (stateServiceState != eOrderState.MEDIA_OUTIMAGE)
			{
				return;
			}
			
			// A service-state change notice is handled before the switch, so it applies from any
			// sub-state: the whole order goes to ATTENTION_ERROR and the media sub-state to
			// MEDIA_OUTIMAGE_ERROR.
			if (messageID == EvtMsg.chgServiceState_nk)
			{
				changeWholeState(EvtMsg.changeOrderStateWhole, orderData.orderData.Order_ID, orderData.orderData.Order_No_Disp, eWholeDataState.ATTENTION_ERROR);
				changeState(2, 5, eOrderState.MEDIA_OUTIMAGE_ERROR, ref orderData);
				return;
			}

			// The switch has no default, and each case tests the message ID, so any event not
			// listed for the current sub-state passes through with no effect.
			eOrderState orderWholeState = orderData.state02[5];
			switch (orderWholeState)
			{
			case eOrderState.MEDIA_OUTIMAGE_UNMAKE:
				if (messageID == EvtMsg.NK_3072_EndMakeImage)
				{
					// The first image-made event sets the progress maximum to 4 and requests
					// images for the items already judged. Items judged later are picked up in
					// MAKING, where procCreateOutImageMedia is called again.
					orderData.dispData.MEDIA.maxValue = 4;
					disp_0x0010(orderData, ref screenEvent, true);									//ORDER LIST
					procCreateOutImageMedia(ref orderData, wholeData, ref screenEvent, opeScrnVal);
					changeState(2, 5, eOrderState.MEDIA_OUTIMAGE_MAKING, ref orderData);
				}
				break;
			case eOrderState.MEDIA_OUTIMAGE_MAKING:
				if (messageID == EvtMsg.NK_3072_EndMakeImage)
				{
					// Each further image-made event may bring newly judged items, so requests are
					// issued again before the end check runs.
					procCreateOutImageMedia(ref orderData, wholeData, ref screenEvent, opeScrnVal);
					if (checkMediaOutImageEnd(orderData) == true)
					{
						// The order ID used for the DB lookup comes from the event, not from
						// orderData, and the cast is only reached once the end check has passed.
						EventMessageOrderID event3054 = (EventMessageOrderID)inEvent;
						Order_Info orderInfo = new Order_Info();
						m_ManageOrderData.selectOrder_InfoToStruct(event3054.Order_ID, out orderInfo);
						// When the first media output's first label has its output-label switch at
						// 0, the phase completes at once. An order with no media-out rows or no
						// label rows takes the else path.
						if (orderInfo.m_VMediaOut_Info.Count > 0 && orderInfo.m_VMediaOut_Info[0].m_VLabel_Info.Count > 0 && orderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_FOutLabelSw == 0)
						{
							mediaOutImageCompletion(ref orderData, ref screenEvent);
						}
						else
						{
							if (IsAllPass(orderData) == true)
							{
								// The && short-circuits: when the HD check fails, the semaphore
								// flag is not read and nothing inside runs, so no state is changed
								// here and a later event can try again.
								if( OutImageCreateCheckHD(ref wholeData, ref orderData,	// #3643
																	ref screenEvent, opeScrnVal)	// #3643
										&& !commonGlobal.ErrAttnHDCheckSemaphoreDispFlg )	// #3643
								{
									mediaOutImageWaitingFrameSortXML(ref orderData);
									// Advances the order-list progress value by one step toward
									// the maximum of 4 set in UNMAKE.
									orderData.dispData.MEDIA.value += 1;
									disp_0x0010(orderData, ref screenEvent, true);									//ORDER LIST
									// An OutMediaLaunch value of 1 asks for the 3307
									// all-orders-end notice, which carries this order's ID,
									// display number and priority.
									if (orderData.orderData.OutMediaLaunch == 1)
									{
										EventMessageOrderID event3307 = new EventMessageOrderID();
										event3307.MessageID = EvtMsg.NK_3307_DispAllOrdersEndOrder;
										event3307.Order_ID = orderData.evtData.Order_ID;
										event3307.Order_No_Disp = orderData.orderData.Order_No_Disp;
										event3307.priority = orderData.orderData.priority;
										m_Queue.EnqueueEvent(event3307);
									}
								}
							}
							else
							{
								// When not every item passed, EBW-group orders have their stored
								// index event re-sent as NK_3094 with the printer address cleared,
								// and then the phase completes.
								if (orderData.dispData.mediaGroup == eOpeScreenOrderMediaGroup.MEDIAGROUP_EBW)
								{
									orderData.LabelIndexInfo.event3081.MessageID = EvtMsg.NK_3094_ChangeStateIndex;
									orderData.LabelIndexInfo.event3081.Order_ID = orderData.orderData.Order_ID;
									orderData.LabelIndexInfo.event3081.Order_No_Disp = orderData.orderData.Order_No_Disp;
									orderData.LabelIndexInfo.event3081.strLabelIndexPrinterIpAdress = null;
									m_Queue.EnqueueEvent(orderData.LabelIndexInfo.event3081);
								}
								mediaOutImageCompletion(ref orderData, ref screenEvent);
							}
						}
					}
				}
				else if (messageID == EvtMsg.NK_309A_EndCreateOutImage)
				{
					// The return value is ignored here; the call is made only for its effects on
					// wholeData, orderData and screenEvent.
					OutImageCreateCheckHD(ref wholeData, ref orderData, ref screenEvent, opeScrnVal);	//#3643

					// The 309A event lists the media numbers whose images are finished, together
					// with the output and print image sizes.
					TEvent30A8 event30A8 = (TEvent30A8)inEvent;
					Order_Info orderInfo = new Order_Info();
					m_ManageOrderData.selectOrder_InfoToStruct(event30A8.Order_ID, out orderInfo);

					if (orderInfo.m_VMediaOut_Info.Count > 0 && orderInfo.m_VMediaOut_Info[0].m_VLabel_Info.Count > 0 && orderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_FOutLabelSw == 0)
					{
						// When the CT media switch is on and the first pricing-sheet setting asks
						// for output, the frame-sort XML step starts before the finished items are
						// recorded.
						if (orderData.orderData.OutCTMediaSW == true)
						{
							PrintCH_Settings printCH_Settings = new PrintCH_Settings();
							m_ManageOrderData.selectPrintCH_SettingsToStruct(event30A8.Order_ID, ref printCH_Settings);
							if (printCH_Settings.m_VPricingSheetPrintSetting.Count > 0 && printCH_Settings.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw == 1)
							{
								mediaOutImageWaitingFrameSortXML(ref orderData);
							}
						}

						// Marks the event's media numbers as finished and stores their sizes.
						// checkMediaOutImageEnd returns true only after every item has been marked
						// this way.
						changeMediaOutImageItemState(ref orderData, event30A8);
						if (true == checkMediaOutImageEnd(orderData))
						{
							mediaOutImageCompletion(ref orderData, ref screenEvent);
						}
					}
					else
					{
						// Same completion logic as for the image-made event above, except that
						// item states are first updated from this event.
						changeMediaOutImageItemState(ref orderData, event30A8);
						if (checkMediaOutImageEnd(orderData) == true)
						{
							if (IsAllPass(orderData))
							{
								if( OutImageCreateCheckHD(ref wholeData, ref orderData, // #3643
																			ref screenEvent, opeScrnVal)	// #3643
										&& !commonGlobal.ErrAttnHDCheckSemaphoreDispFlg )				// #3643
								{
									mediaOutImageWaitingFrameSortXML(ref orderData);
									orderData.dispData.MEDIA.value += 1;
									disp_0x0010(orderData, ref screenEvent, true);									//ORDER LIST
									if (orderData.orderData.OutMediaLaunch == 1)
									{
										EventMessageOrderID event3307 = new EventMessageOrderID();
										event3307.MessageID = EvtMsg.NK_3307_DispAllOrdersEndOrder;
										event3307.Order_ID = orderData.evtData.Order_ID;
										event3307.Order_No_Disp = orderData.orderData.Order_No_Disp;
										event3307.priority = orderData.orderData.priority;
										m_Queue.EnqueueEvent(event3307);
									}
								}
							}
							else
							{
								if (orderData.dispData.mediaGroup == eOpeScreenOrderMediaGroup.MEDIAGROUP_EBW)
								{
									orderData.LabelIndexInfo.event3081.MessageID = EvtMsg.NK_3094_ChangeStateIndex;
									orderData.LabelIndexInfo.event3081.Order_ID = orderData.orderData.Order_ID;
									orderData.LabelIndexInfo.event3081.Order_No_Disp = orderData.orderData.Order_No_Disp;
									orderData.LabelIndexInfo.event3081.strLabelIndexPrinterIpAdress = null;
									m_Queue.EnqueueEvent(orderData.LabelIndexInfo.event3081);
								}
								mediaOutImageCompletion(ref orderData, ref screenEvent);
							}
						}
					}
					// Temporary input files for this media job and for the index are removed after
					// every 309A event, whether or not the phase finished.
					DeleteInpTmp_Media(orderData, event30A8);
					DeleteInpTmp_Index(orderData);
				}
				break;
			case eOrderState.MEDIA_OUTIMAGE_WAITING_FRAME_SORT_XML:
				// CreateFrameSortIndex moves on to the label-index wait; a late image-made event
				// only re-checks the media state.
				if (messageID == EvtMsg.CreateFrameSortIndex)
				{
					mediaOutImageWaitingLabelIndex(ref orderData, ref wholeData, 
						ref screenEvent, inEvent);
				}
				else if (messageID == EvtMsg.NK_3072_EndMakeImage)
				{
					CheckMediaState( ref orderData , ref screenEvent,
					                 eOrderState.MEDIA_OUTIMAGE_WAITING_FRAME_SORT_XML );
				}
				break;
			case eOrderState.MEDIA_OUTIMAGE_WAITING_LABEL_INDEX:
				if (messageID == EvtMsg.NK_30A5_Finish_LabelIndexAll)
				{
					// The 30A5 event can report several label-index results, but only element 0 of
					// Resolusion, Print_No and ImageSize feeds the DB update below.
					TEvent305A event305A = (TEvent305A)inEvent;
					///ラベルインデックス作成完了したのでInternalResolusionが入っていると仮定する。
					if (event305A.Resolusion != null && event305A.Resolusion[0] > 0)
					{
						///ラベルインデックスのInternalResolusionを更新する
						Print_Info printInfo = new Print_Info();
						if (m_ManageOrderData.selectPrintInfoOutImageLabelIndex(orderData.orderData.Order_ID, 0, event305A.Print_No[0], ref printInfo) == true)
						{
							/// COMモジュールの出力値を1/10し、DBに記録されているInternalResolusionと単位をそろえる
							printInfo.m_FOutput_Resolution = event305A.Resolusion[0] / 10;
							// The image size is copied only in EZSM mode, and only when both the
							// DB record and the event have at least one entry, so index 0 exists
							// on both sides.
							if (RunningMode.IsEZSMMode() && 0 < printInfo.m_VCreated_Image.Count && 0 < event305A.ImageSize.Length)
							{
								printInfo.m_VCreated_Image[0].m_FTarget_Size_H = (uint)event305A.ImageSize[0].Height;
								printInfo.m_VCreated_Image[0].m_FTarget_Size_W = (uint)event305A.ImageSize[0].Width;
							}
							m_ManageOrderData.UpdatePrintOutImageLabelIndexInfo(orderData.orderData.Order_ID, 0, event305A.Print_No[0], printInfo);
						}
					}

					///Result判定
					MAKE_RESULT make_result = MAKE_RESULT.Success;
					// A single Failure anywhere in result decides the outcome; an empty result
					// array counts as Success.
					for (int i = 0; i < event305A.result.Length; i++)
					{
						if (event305A.result[i] == (uint)MAKE_RESULT.Failure)
						{
							make_result = MAKE_RESULT.Failure;
							break;
						}
					}

					///もし、Resultが１件でも失敗(Failure)の場合、該当ラベルINDEX（複数）すべてを完了状態(MEDIA_OUTIMAGE_COMPLETION)に変更し
					///呼出し元（いままでのラベルINDEXの成功（全件））と同じ流れに
					if (MAKE_RESULT.Failure == make_result)
					{
						///ラベルINDEXエンドマーク完了状態へ
						orderData.mediaOutImageTblEndMark = eEndMark.COMPLETION;

						///注文完了に変更
						changeWholeState(EvtMsg.changeOrderStateWhole, orderData.evtData.Order_ID, orderData.orderData.Order_No_Disp, eWholeDataState.COMPLETION);
						changeState(2, 5, eOrderState.MEDIA_OUTIMAGE_COMPLETION, ref orderData);
						m_OrderLog.LogToMemory(3, string.Format("[{0}] Label Index  MAKE_RESULT.Failure  JobID : {1}", orderData.dispData.status_Disp, event305A.Job_ID));
						return;
					}
					
					// Each successful 30A5 event counts as one finished label index. Example: with
					// ReqLabenIndexNum at 3, the first two events only count and the third
					// completes the phase.
					++orderData.LabelIndexInfo.CompleteLabenIndexNum;
					///今のラベルINDEX作成完了数が必要ラベルINDEX作成数と一致する場合完了とする
					if (orderData.LabelIndexInfo.CompleteLabenIndexNum == orderData.LabelIndexInfo.ReqLabenIndexNum)
					{
						orderData.mediaOutImageTblEndMark = eEndMark.COMPLETION;
						changeWholeState(EvtMsg.changeOrderStateWhole, orderData.evtData.Order_ID, orderData.orderData.Order_No_Disp, eWholeDataState.COMPLETION);
						changeState(2, 5, eOrderState.MEDIA_OUTIMAGE_COMPLETION, ref orderData);

						// Orders in the normal media group continue toward printing; every other
						// group takes the FAD/index branch below.
						if (orderData.dispData.mediaGroup == eOpeScreenOrderMediaGroup.MEDIAGROUP_NORMAL)
						{
							// When neither print nor index output is requested, the order is
							// restarted as MEDIA_OUTPUT_COMPLETION and a print job is built so
							// that the print side produces the media print image.
							if (orderData.orderData.OutPrintSw == eOnOff.OFF && orderData.orderData.OutIndexSw == eOnOff.OFF)
							{
								EventMessageChangeOrder event3082 = new EventMessageChangeOrder();
								event3082.MessageID = EvtMsg.changeOrderState;
								event3082.procType = EventMessageChangeOrder_procType.START_ORDER;
								event3082.state = eWholeDataState.MEDIA_OUTPUT_COMPLETION;
								event3082.Order_ID = orderData.evtData.Order_ID;
								event3082.Order_No_Disp = orderData.orderData.Order_No_Disp;
								event3082.priority = orderData.orderData.priority;
								event3082.scheduleTime = orderData.orderData.scheduleTime;
								event3082.nowTime = orderData.orderData.nowTime;
								m_Queue.EnqueueEvent(event3082);
								changeWholeState(EvtMsg.changeOrderState, orderData.evtData.Order_ID, orderData.orderData.Order_No_Disp, eWholeDataState.MEDIA_OUTPUT_COMPLETION);

								changeState(2, 2, eOrderState.PRINT_PRINTING, ref orderData);		// メディア出力作成時にプリントの状態推移を作る
								changeState(3, 2, eOrderState.PRINT_WAIT_LABELINDEX, ref orderData);		// メディア出力作成時にプリントの状態推移を作る

								//印刷Taskでメディア印刷画像作成自体を行ってもらうため、擬するJobIDを作成、リストに加える
								orderData.printTbl.Add(new tOrderDataPrint());
								// The new print entry takes its job ID from wholeData before
								// AddJobID_Print is called, and it starts with an empty item list.
								orderData.printTbl[orderData.printTbl.Count - 1].Job_ID = wholeData.GetJobID_Print();
								orderData.printTbl[orderData.printTbl.Count - 1].item = new List<tOrderDataPrint_Item>();
								wholeData.AddJobID_Print();

								//印刷タスク(メディア出力画像作成)を作ってもらうために、printOutImageTblにItemを追加
								//エンドマークを完了にして印刷Taskに印刷の依頼を行ってもらう
								orderData.printOutImageTbl.Clear();
								orderData.printOutImageTbl.Add(new tOrderDataPrintOutImage());
								// This job ID is derived from the first print-table entry, not
								// from the one just added; the two match when the table holds only
								// one entry. Example: a print job ID of 100 gives 112.
								orderData.printOutImageTbl[0].Job_ID = orderData.printTbl[0].Job_ID + 12;
								orderData.printOutImageTbl[0].ipAddress = string.Empty;
								orderData.printOutImageTbl[0].item = new List<tOrderDataPrintOutImage_Item>();
								orderData.printOutImageTbl[0].item.Add(new tOrderDataPrintOutImage_Item());
								orderData.printOutImageTbl[0].item[0].Piece_ID = (uint)1;
								orderData.printOutImageTblEndMark = eEndMark.COMPLETION;
								m_OrderLog.LogToMemory(3, string.Format("[{0}]orderData.printOutImageTbl.Add1 Count = {1} : JobID = {2}", orderData.orderData.Order_No_Disp, orderData.printOutImageTbl.Count, orderData.printOutImageTbl[orderData.printOutImageTbl.Count - 1].Job_ID));
							}
							// The stored index event is enqueued for every normal-group order,
							// whether or not the print job above was built.
							m_Queue.EnqueueEvent(orderData.LabelIndexInfo.event3081);
						}
						else
						{
							// For an FAD copy order whose media table is finished, the parent
							// order that created the copy is located and told that media output is
							// done.
							if (orderData.orderData.IsFAD && orderData.mediaTblEndMark == eEndMark.COMPLETION)
							{
								tOrderData orderDataPare = null;
								bool foundFlag = false;
								// Loads each acquired-image order in turn and stops at the first
								// one whose copy-result list contains this order's ID. When no
								// match is found, orderDataPare holds the last order loaded.
								for (int i = 0; i < wholeData.acqImage.Count; i++)
								{
									OrderDataAcc.LoadOrderData(wholeData.acqImage[i].Order_ID, out orderDataPare);
									for (int j = 0; j < orderDataPare.orderData.DispenserInfo.tEventMessageCopyResult.Count; j++)
									{
										if (orderDataPare.orderData.DispenserInfo.tEventMessageCopyResult[j].OrderID == orderData.evtData.Order_ID)
										{
											foundFlag = true;
											break;
										}
									}
									if (foundFlag)
									{
										break;
									}
								}

								// The 3082 event carries the parent order's ID, display number,
								// priority and times, not those of this copy order.
								EventMessageChangeOrder event3082 = new EventMessageChangeOrder();
								event3082.MessageID = EvtMsg.changeOrderState;
								event3082.procType = EventMessageChangeOrder_procType.START_ORDER;
								event3082.state = eWholeDataState.MEDIA_OUTPUT_COMPLETION;
								event3082.Order_ID = orderDataPare.evtData.Order_ID;
								event3082.Order_No_Disp = orderDataPare.orderData.Order_No_Disp;
								event3082.priority = orderDataPare.orderData.priority;
								event3082.scheduleTime = orderDataPare.orderData.scheduleTime;
								event3082.nowTime = orderDataPare.orderData.nowTime;
								m_Queue.EnqueueEvent(event3082);

								// FADコピー元が作成したコピー先注文を送信する
								EventMessageOrderIDs event3671 = new EventMessageOrderIDs();
								event3671.MessageID = EvtMsg.NK_3671_FADDispensMakeImgEnd;
								event3671.Order_IDs = new List<string>();
								event3671.Order_No_Disps = new List<string>();
								// Loads each copy-destination order listed in this order's copy
								// results. An ID and a display number are added to the 3671 event
								// unless that copy-result ID is already in the list.
								for (int i = 0; i < orderData.orderData.DispenserInfo.tEventMessageCopyResult.Count; i++)
								{
									tOrderData copyOrderData = new tOrderData();
									OrderDataAcc.LoadOrderData(orderData.orderData.DispenserInfo.tEventMessageCopyResult[i].OrderID, out copyOrderData);
									if( !event3671.Order_IDs.Contains( orderData.orderData.DispenserInfo.tEventMessageCopyResult[i].OrderID ) )
									{
										event3671.Order_IDs.Add(copyOrderData.orderData.DispenserInfo.tEventMessageCopyResult[i].OrderID);
										event3671.Order_No_Disps.Add(copyOrderData.dispData.Order_No_Disp);
									}
								}
								m_Queue.EnqueueEvent(event3671);
							}

							// The index event reports the number of completed label indexes as its
							// print count.
							orderData.LabelIndexInfo.event3081.MessageID = EvtMsg.NK_3094_ChangeStateIndex;
							orderData.LabelIndexInfo.event3081.Order_No_Disp = orderData.orderData.Order_No_Disp;
							orderData.LabelIndexInfo.event3081.LabelPrintCount = (uint)orderData.LabelIndexInfo.CompleteLabenIndexNum;
							m_Queue.EnqueueEvent(orderData.LabelIndexInfo.event3081);
						}
						// Temporary media files are cleared only after all required label indexes
						// are done.
						DeleteInpTmp_Media_Complete(orderData);
					}
				}
				else if (messageID == EvtMsg.NK_3072_EndMakeImage)
				{
					CheckMediaState( ref orderData , ref screenEvent , 
					                 eOrderState.MEDIA_OUTIMAGE_WAITING_LABEL_INDEX );
				}
				break;
			// The terminal sub-states ignore every event.
			case eOrderState.MEDIA_OUTIMAGE_COMPLETION:
				break;
			case eOrderState.MEDIA_OUTIMAGE_ERROR:
				break;
			}
		}

		//---------------------------------------------------------------------
		///	<summary>
		///	チェック
		///	</summary>
		///	<param name="orderData">オーダーデータ</param>
		///	<returns>エンドマーク完了判定結果（真偽値）</returns>
		//---------------------------------------------------------------------
		private bool checkMediaOutImageEnd(tOrderData orderData)
		{
			// Returns true only when all four conditions hold: judging has finished, no judged
			// item is still NONE, no media output item is UNMAKE, and the composite list file
			// exists whenever it is required. A true result also sets every mediaOutImageTbl end
			// mark to COMPLETION, and this change persists in the caller's orderData. Example:
			// judging is complete and there are two media items, one still UNMAKE; the result is
			// false and the end marks stay unchanged.
			bool ret = false;
			if (orderData.judgeTblEndMark == eEndMark.COMPLETION)
			{
				bool check = true;
				{
					// Empty judge or media tables pass these loops. An order with no items
					// therefore counts as finished once judging is complete, unless a required
					// composite file is missing.
					if (orderData.judgeTbl.Count > 0)
					{
						for (int iJudge = 0; iJudge < orderData.judgeTbl.Count; iJudge++)
						{
							if (orderData.judgeTbl[iJudge].item.Count > 0)
							{
								for (int iItem = 0; iItem < orderData.judgeTbl[iJudge].item.Count; iItem++)
								{
									if (orderData.judgeTbl[iJudge].item[iItem].stateMedia == eJudgeItemState.NONE)
									{
										check = false;
										break;
									}
								}
							}
							if (check == false)
							{
								break;
							}
						}
					}
				}
				if (check == true)
				{
					if (orderData.mediaOutImageTbl.Count > 0)
					{
						for (int no = 0; no < orderData.mediaOutImageTbl.Count; no++)
						{
							if (orderData.mediaOutImageTbl[no].item.Count > 0)
							{
								for (int item = 0; item < orderData.mediaOutImageTbl[no].item.Count; item++)
								{
									//未作成のITEMの有無を判定する
									if (orderData.mediaOutImageTbl[no].item[item].state == eMediaOutImageItemState.OUTPUT_IMAGE_IS_UNMAKE)
									{
										check = false;
										break;
									}
								}
							}
							if (check == false)
							{
								break;
							}
						}
					}
					ret = check;
				}

				if (check == true)
				{
					// SaveCompositeImage is compared with the string "true"; any other value skips
					// the file check.
					if (orderData.orderData.SaveCompositeImage == "true")
					{
						string compositeImageListFileName = "CompositeImageList_" + orderData.orderData.Order_ID + ".xml";
						// The list file name includes the order ID, and the file is looked for
						// under the configured temp path.
						string compositeImageListFilePath = System.IO.Path.Combine(System.IO.Path.GetFullPath(CCommonCtrlConfig.contConfig.PathReference.TempPath), compositeImageListFileName);
						// With SavePassFrame at 1 the file is always required; otherwise it is
						// required only when every item passed.
						if (orderData.orderData.SavePassFrame == 1)
						{
							if (System.IO.File.Exists(compositeImageListFilePath) == false)
							{
								check = false;
								ret = false;
							}
						}
						else
						{
							//全部パスしているかの確認
							if (IsAllPass(orderData) == true)
							{
								if (System.IO.File.Exists(compositeImageListFilePath) == false)
								{
									check = false;
									ret = false;
								}
							}
							else
							{
								ret = true;
							}
						}
					}
				}

				// End marks are set only after every check has passed, so a missing composite file
				// leaves them unchanged until a later call succeeds.
				if (check == true)
				{
					if (orderData.mediaOutImageTbl.Count > 0)
					{
						for (int no = 0; no < orderData.mediaOutImageTbl.Count; no++)
						{
							//エンドマークの状態（完了）へ
							orderData.mediaOutImageTbl[no].mediaOutImageEndMark = eEndMark.COMPLETION;
						}
					}
				}
			}
			return ret;
		}
		
		//---------------------------------------------------------------------
		///	<summary>
		///	変更
		///	</summary>
		///	<param name="orderData">オーダーデータ</param>
		///	<param name="event30A8">メディア出力画像作成終了</param>
		//---------------------------------------------------------------------
		private void changeMediaOutImageItemState(ref tOrderData orderData, TEvent30A8 event30A8)
		{
			// Only the first job table, mediaOutImageTbl[0], is searched. A media number with no
			// matching item is ignored, and each number marks at most the first item that matches.
			for (int i = 0; i < event30A8.Media_No.Length; i++)
			{
				uint mediaNoDB = event30A8.Media_No[i];
				for (int iItem = 0; iItem < orderData.mediaOutImageTbl[0].item.Count; iItem++)
				{
					if (mediaNoDB == orderData.mediaOutImageTbl[0].item[iItem].Media_No)
					{
						SaveImage_Info saveImageInfo = new SaveImage_Info();
						// A save-image kind of 0 takes the output image size from the event; any
						// other kind takes the print image size.
						m_ManageOrderData.selectSaveImageInfoOutImage(orderData.evtData.Order_ID, 0, mediaNoDB, ref saveImageInfo);
						if (saveImageInfo.m_VCreated_Image.Count > 0)
						{
							// 保存画像種別に応じて対象サイズを更新
							if (saveImageInfo.m_FSaveImage_Kind == 0)
							{
								saveImageInfo.m_VCreated_Image[0].m_FTarget_Size_H = (uint)event30A8.OutImage_H;
								saveImageInfo.m_VCreated_Image[0].m_FTarget_Size_W = (uint)event30A8.OutImage_W;
							}
							else
							{
								saveImageInfo.m_VCreated_Image[0].m_FTarget_Size_H = (uint)event30A8.PrnImage_H;
								saveImageInfo.m_VCreated_Image[0].m_FTarget_Size_W = (uint)event30A8.PrnImage_W;
							}
							m_ManageOrderData.UpdateSaveImage_Info_OutImage(orderData.evtData.Order_ID, 0, (int)mediaNoDB, saveImageInfo);
						}
						// The item is marked finished even when the DB has no created-image
						// record, so a missing record does not hold up checkMediaOutImageEnd.
						orderData.mediaOutImageTbl[0].item[iItem].state = eMediaOutImageItemState.OUTPUT_IMAGE_IS_COMPLETION;
						break;
					}
				}
			}
		}
		#endregion
		#region メディア出力画像作成処理クラス

		//---------------------------------------------------------------------
		///	<summary>
		///	メディア出力画像作成処理
		///	</summary>
		///	<param name="orderData">オーダーデータ</param>
		///	<param name="wholeData">注文情報</param>
		///	<param name="screenEvent">追加イベント</param>
		///	<param name="opeScrnVal">ハッチ空き状況</param>
		//---------------------------------------------------------------------
		private void procCreateOutImageMedia(ref tOrderData orderData, 
			tWholeData wholeData, ref List<object> screenEvent, OprationScreenValue opeScrnVal)
		{
			// Requests an output image for each judged item whose media state is still NONE. The
			// HD check runs again before every such item, so a failure partway through leaves the
			// remaining items for a later event. Items with any printType other than the four
			// listed are skipped.
			if (orderData.judgeTbl.Count > 0)
			{
				for (int no = 0; no < orderData.judgeTbl.Count; no++)
				{
					if (orderData.judgeTbl[no].item.Count > 0)
					{
						for (int item = 0; item < orderData.judgeTbl[no].item.Count; item++)
						{
							if (orderData.judgeTbl[no].item[item].stateMedia == eJudgeItemState.NONE)
							{
								if( OutImageCreateCheckHD(ref wholeData, ref orderData,	// #3643
																	ref screenEvent, opeScrnVal)	// #3643
										&& !commonGlobal.ErrAttnHDCheckSemaphoreDispFlg )	// #3643
								{
									switch (orderData.judgeTbl[no].item[item].printType)
									{
									case eOrderDataJudge_PrintType.NORMAL_PRINT:
										ProcCreateMediaOutImage(ref orderData, no, item,
											 eOrderDataJudge_PrintType.NORMAL_PRINT, wholeData);
										break;

									case eOrderDataJudge_PrintType.EDIT_PRINT:
										ProcCreateMediaOutImage(ref orderData, no, item,
											eOrderDataJudge_PrintType.EDIT_PRINT, wholeData);
										break;

									case eOrderDataJudge_PrintType.PACKAGE_PRINT:
										ProcCreateMediaOutImage(ref orderData, no, item,
											eOrderDataJudge_PrintType.PACKAGE_PRINT, wholeData);
										break;

									case eOrderDataJudge_PrintType.FRAME_PRINT:
										ProcCreateMediaOutImage(ref orderData, no, item,
											eOrderDataJudge_PrintType.FRAME_PRINT, wholeData);
										break;
									}
								}
							}
						}
					}
				}
			}
		}

		//---------------------------------------------------------------------
		///	<summary>
		///	メディア出力画像登録
		///	</summary>
		///	<param name="orderData">オーダーデータ</param>
		///	<param name="Job_ID">ジョブID</param>
		///	<param name="Piece_ID">ピースID</param>
		///	<param name="PrintRept">Print指定数</param>
		///	<param name="Judge_No">判定配列番号</param>
		///	<param name="isOutImageFormCheckFlag">フォーム判定の有無</param>
		///	<param name="OutImageForm">フォーム出力フラグ</param>
		///	<returns>追加したアイテム番号</returns>
		//---------------------------------------------------------------------
		private int RegistrationMediaOutImageListItem(ref tOrderData orderData, 
							uint Job_ID, uint Piece_ID, uint PrintRept, int Judge_No,
							bool isOutImageFormCheckFlag, int OutImageForm)
		{
			// フォーム判定
			if (isOutImageFormCheckFlag)
			{
				// When form checking is requested, forms 2 and 3 register nothing and return 0.
				switch (OutImageForm)
				{
				case 2:
				case 3:
					return 0;
				}
			}

			int mediaOutImageTblItem = 0;
			// Keeps one table per Job_ID: a new table is appended only when no existing table has
			// this job ID, so the search below always finds one.
			if (orderData.mediaOutImageTbl.Count > 0)
			{
				bool flag = false;
				for (int ijudge = 0; ijudge < orderData.mediaOutImageTbl.Count; ijudge++)
				{
					if (orderData.mediaOutImageTbl[ijudge].Job_ID == Job_ID)
					{
						flag = true;
						break;
					}
				}
				if (flag == false)
				{
					orderData.mediaOutImageTbl.Add(new tOrderDataMediaOutImage(Job_ID));
				}
			}
			else
			{
				orderData.mediaOutImageTbl.Add(new tOrderDataMediaOutImage(Job_ID));
			}
			///対象のItem情報を一件追加する
			if (orderData.mediaOutImageTbl.Count > 0)
			{
				for (int ijudge = 0; ijudge < orderData.mediaOutImageTbl.Count; ijudge++)
				{
					if (orderData.mediaOutImageTbl[ijudge].Job_ID == Job_ID)
					{
						// The new item's index is the table's item count before the add. Example:
						// a job table holding 2 items gets item 2, and 2 is returned.
						mediaOutImageTblItem = orderData.mediaOutImageTbl[ijudge].item.Count;
						// A PrintRept of 0 passes true as the item's third constructor argument;
						// any positive count passes false.
						if (PrintRept > 0)
						{
							orderData.mediaOutImageTbl[ijudge].item.Add(new tOrderDataMediaOutImage_Item(mediaOutImageTblItem, Piece_ID, false, Judge_No));
						}
						else
						{
							orderData.mediaOutImageTbl[ijudge].item.Add(new tOrderDataMediaOutImage_Item(mediaOutImageTblItem, Piece_ID, true, Judge_No));
						}
						break;
					}
				}
			}
			return mediaOutImageTblItem;
		}

		//---------------------------------------------------------------------
		///	<summary>
		///	メディア出力メイン
		///	</summary>
		///	<param name="Order_ID">オーダーID</param>
		///	<param name="Job_ID">ジョブID</param>
		///	<param name="Media_No">DBメディアナンバー</param>
		///	<param name="saveImageInfo">メディア出力</param>
		///	<param name="orderData">オーダーデータ</param>
		///	<param name="Piece_ID">ピースID</param>
		///	<param name="printKind">プリント種別</param>
		///	<param name="PrintRept">Print指定数</param>
		///	<param name="wholeData">注文情報</param>
		//---------------------------------------------------------------------
		private void OutMediaImage(string Order_ID, uint Job_ID, int Media_No,
				ref SaveImage_Info saveImageInfo,
				tOrderData orderData, uint Piece_ID, uint printKind, int PrintRept, tWholeData wholeData)
		{
			// メディア出力画像作成要求時の引数作成
			M_CREATEIMAGE_INFO mCreateImgInf = new M_CREATEIMAGE_INFO();
			E_RET_ERR e_RET_ERR;
			
			// The config XML is read from the DB once per order and cached in m_ConfigXmlData3401;
			// later calls reuse element 0.
			if (orderData.m_ConfigXmlData3401.Count == 0)
			{
				CONFIGXML m_structConfig;
				m_ManageOrderData.selectConfigXmlToStruct(orderData.orderData.Order_ID, out m_structConfig);
				orderData.m_ConfigXmlData3401.Add(m_structConfig);
			}

			CONFIGXML structConfig = orderData.m_ConfigXmlData3401[0];
			Piece_Info pieceInfo = new Piece_Info();
			string work;
			m_ManageOrderData.selectPiece_InfoToStruct(Order_ID, Piece_ID, out work, ref pieceInfo);
			mCreateImgInf.Order_ID = Order_ID;
			mCreateImgInf.Job_ID = Job_ID;
			// Only Size_H is tested; a non-zero height means both of the order's sizes are used as
			// given.
			if (orderData.orderData.Size_H != 0)
			{
				//出力画像サイズが指定されている場合。
				mCreateImgInf.Size_H = orderData.orderData.Size_H;
				mCreateImgInf.Size_W = orderData.orderData.Size_W;
			}
			else
			{
				// 出力画像サイズが指定なしの場合。
				if (saveImageInfo.m_VCreated_Image[0].m_VFrame_Info.Count > 0)
				{
					// Without an order size, the valid full-scan size of the first frame is used.
					// It is taken from the nested created image when the top-level one has no
					// frame info.
					mCreateImgInf.Size_H = (int)saveImageInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VFullScan_Image_Valid_Size_H[0];
					mCreateImgInf.Size_W = (int)saveImageInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VFullScan_Image_Valid_Size_W[0];
				}
				else
				{
					mCreateImgInf.Size_H = (int)saveImageInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VFullScan_Image_Valid_Size_H[0];
					mCreateImgInf.Size_W = (int)saveImageInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VFullScan_Image_Valid_Size_W[0];
				}
			}
			// The chosen size and the order's quality are written back into saveImageInfo, which
			// the caller passed by ref.
			saveImageInfo.m_FOutTargetSize_H = (uint)mCreateImgInf.Size_H;
			saveImageInfo.m_FOutTargetSize_W = (uint)mCreateImgInf.Size_W;
			saveImageInfo.m_FQuality = (uint)orderData.orderData.MediaOutimageQuality;

			// For photo-book correction orders, the request drops the thumbnail paths and resets
			// the first work color space and the first rotation to 0.
			if (orderData.orderData.IsPhotoBookCorrectOrder == true)
			{
				if (0 < saveImageInfo.m_VCreated_Image.Count)
				{
					if (0 < saveImageInfo.m_VCreated_Image[0].m_VCreated_Thumbnail_Path.Count)
					{
						saveImageInfo.m_VCreated_Image[0].m_VCreated_Thumbnail_Path.Clear();
					}

					if (0 < saveImageInfo.m_VCreated_Image[0].m_VFrame_Info.Count)
					{
						if (0 < saveImageInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_VWorkColorSpac.Count)
						{
							saveImageInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_VWorkColorSpac[0] = 0;
						}

						if (0 < saveImageInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info.Count &&
							0 < saveImageInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_Vrotate.Count)
						{
							saveImageInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_Vrotate[0] = 0;
						}
					}
				}
			}

			// Each request carries exactly one image, so every per-image array has length 1 and
			// index 0 is filled.
			mCreateImgInf.stSaveImgInf = new object[1];
			mCreateImgInf.Media_No = new int[1];
			mCreateImgInf.pieceInfo = new Piece_Info[1];
			mCreateImgInf.PrintRept = new int[1];
			((object[])mCreateImgInf.stSaveImgInf)[0] = saveImageInfo;
			mCreateImgInf.Media_No[0] = Media_No;
			mCreateImgInf.structConfig = structConfig;
			mCreateImgInf.pieceInfo[0] = pieceInfo;
			mCreateImgInf.IsPictureCD = orderData.orderData.IsPictureCD;					// 出力出力先がPictureCD出力か否か
			mCreateImgInf.PictureCDVolume = orderData.orderData.PictureCDVolume;			// PictureCD枚数情報
			mCreateImgInf.PrintKind = printKind;
			mCreateImgInf.PrintRept[0] = PrintRept;  //Print指定数
			mCreateImgInf.Order_No_Disp = orderData.orderData.Order_No_Disp;
			mCreateImgInf.bFilmCorrect = orderData.orderData.bFilmCorrect;					// フィルム補正の情報
			mCreateImgInf.IsPhotoBookCorrectOrder = orderData.orderData.IsPhotoBookCorrectOrder;

			///Param情報に保存画像情報を追加しなおす
			CreateInpTmpImage_OutImageCreate_Media(orderData, (SaveImage_Info)((object[])mCreateImgInf.stSaveImgInf)[0]);
			// HIGH priority passes true as the third argument. Both branches build the
			// destination-order and cancel lists from wholeData in the same way.
			if (orderData.dispData.priority == eOpeScreenOrderPriority.HIGH)
			{
				List<string> straDstOrderStat;
				List<bool> ablAttnCancelStat;
				MainControl.MakeMediaOutImageList(wholeData, out straDstOrderStat, out ablAttnCancelStat);
				OutImageCreateReq_Order(mCreateImgInf, out e_RET_ERR, true, straDstOrderStat, ablAttnCancelStat, false);
			}
			else
			{
				List<string> straDstOrderStat;
				List<bool> ablAttnCancelStat;
				MainControl.MakeMediaOutImageList(wholeData, out straDstOrderStat, out ablAttnCancelStat);
				OutImageCreateReq_Order(mCreateImgInf, out e_RET_ERR, false, straDstOrderStat, ablAttnCancelStat, false);
			}
		}
		#endregion
	}
}
