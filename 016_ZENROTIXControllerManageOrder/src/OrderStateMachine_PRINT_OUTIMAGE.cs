/*
 * Drives one order through its output-image print phase and builds the initial per-order record
 * that later phases read. stateMachine_PRINT_OUTIMAGE only acts when the order's top-level state
 * is PRINT_OUTIMAGE. Buffer errors and the FAD start event are handled the same way in every
 * sub-state. All other events are dispatched by the sub-state held in state02[4], which steps
 * through UNMAKE, REQUEST, MAKING or INDEX_MAKING, and then COMPLETION or ERROR. Cross-order
 * effects are never applied directly: changeWholeState queues EventMessageChangeOrder messages on
 * m_Queue. createOrderData fills a tOrderData from the path/order message plus media-service,
 * Picture CD and dispenser settings, then stores it in memory and on file.
 */
using System;
using System.Collections.Generic;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.DB.manageOrder;
using ZENROTIX.OutDeviceIf;
using ZENROTIX.OutImageCreate;


namespace ZENROTIX.Controller.ManageOrder
{
	public partial class OrderStateMachine
	{

		/// <summary>
		/// PRINT_OUTIMAGE
		/// </summary>
		private void stateMachine_PRINT_OUTIMAGE(
			EvtMsg messageID,
			object inEvent,
			ref tOrderData orderData,
			ref tWholeData wholeData,
			ref List<object> screenEvent,
			OprationScreenValue opeScrnVal)
		{
			// Slot 4 of state01 is the guard for this whole handler: any other top-level state
			// makes every event a no-op here.
			eOrderState orderStateChk = orderData.state01[4];
			if (orderStateChk != eOrderState.PRINT_OUTIMAGE)
			{
				return;
			}

			switch (messageID)
			{
				#region

				// Buffer-full is handled before the sub-state switch, so it aborts image creation
				// and forces PRINT_OUTIMAGE_ERROR whichever sub-state the order is in.
				case EvtMsg.EVENT_OUTPUT_BUFFER_FULL:
					m_outImageCreate.Abort(orderData.dispData.Order_ID, orderData.orderData.Order_No_Disp);
					changeState(2, 4, eOrderState.PRINT_OUTIMAGE_ERROR, ref orderData);
					break;
				#endregion

				#region
				case EvtMsg.EVENT_OUTPUT_BUFFER_BUSY_TIMEOUT:

					m_outImageCreate.Abort(orderData.dispData.Order_ID, orderData.orderData.Order_No_Disp);

					// Unlike buffer-full, a busy timeout also queues an IPC_BUSY_ERROR change for
					// the whole-data side before the order itself moves to the error state.
					changeWholeState(EvtMsg.EVENT_PROC_ERROR_CONTROL, orderData.orderData.Order_ID, orderData.orderData.Order_No_Disp, eWholeDataState.IPC_BUSY_ERROR);


					changeState(2, 4, eOrderState.PRINT_OUTIMAGE_ERROR, ref orderData);
					break;
				#endregion

				// Only dispenser (FAD) orders react to this event, and only while no output-image
				// entries exist; an order that already queued images keeps its current sub-state.
				case EvtMsg.EVENT_IN_PROCESS_ORDER_START:
					if (orderData.orderData.IsFAD == true)
					{
						m_OrderLog.LogToMemory((int)eLOG.DETAIL, String.Format("RECV EVENT_IN_PROCESS_ORDER_START  FAS"));
						if (orderData.printOutImageTbl.Count == 0)
						{
							changeState(2, 4, eOrderState.PRINT_OUTIMAGE_UNMAKE, ref orderData);
						}
					}
					break;

				default:
					// Every remaining event is routed by the sub-state in state02[4]; events a
					// sub-state does not list fall through without effect.
					eOrderState orderState = orderData.state02[4];
					switch (orderState)
					{
						case eOrderState.PRINT_OUTIMAGE_UNMAKE:
							switch (messageID)
							{
								#region
								case EvtMsg.EVENT_PROC_FULL_WORK:
									// GetJobID_Print is read before AddJobID_Print is called, so
									// this order keeps the value taken before the call; the call
									// is skipped when the table still holds entries from an
									// earlier pass, which are only logged here.
									orderData.JobID = wholeData.GetJobID_Print();
									if (orderData.printOutImageTbl.Count > 0)
									{
										m_OrderLog.LogToMemory((int)eLOG.DETAIL, String.Format("[{0}]printOutImageTbl.Count => {1}なのでクリアーした", orderData.orderData.Order_No_Disp, orderData.printOutImageTbl.Count));
										for (int i = 0; i < orderData.printOutImageTbl.Count; i++)
										{
											m_OrderLog.LogToMemory((int)eLOG.DETAIL, String.Format("[{0}]printOutImageTbl[{1}] : ipAdress = {2} : JobID = {3} : EndMark = {4}",
												orderData.orderData.Order_No_Disp, i,
												orderData.printOutImageTbl[i].ipAddress,
												orderData.printOutImageTbl[i].Job_ID,
												orderData.printOutImageTbl[i].printOutImageEndMark));
										}
									}
									if (orderData.printOutImageTbl.Count == 0)
									{
										wholeData.AddJobID_Print();
									}
									// Image creation is requested first and the sub-state moves to
									// REQUEST afterwards, so the next FULL_WORK or PRINT_END is
									// handled by the REQUEST branch.
									procCreateOutImage(ref orderData, ref screenEvent, wholeData, opeScrnVal);
									changeState(2, 4, eOrderState.PRINT_OUTIMAGE_REQUEST, ref orderData);
									break;


								// A restart only reinitialises the output-image data through
								// PrintOutImageInitialize; it does not call changeState itself.
								case EvtMsg.EVENT_PROC_OUTIMAGE_RESTART:
									PrintOutImageInitialize(ref orderData);
									break;
								#endregion
							}
							break;

						case eOrderState.PRINT_OUTIMAGE_REQUEST:
							switch (messageID)
							{
								#region
								case EvtMsg.EVENT_PROC_FULL_WORK:
									// Each FULL_WORK in REQUEST asks for more images before
									// checking completion, so images can keep being requested
									// across several work ticks.
									procCreateOutImage(ref orderData, ref screenEvent, wholeData, opeScrnVal);
									bool totalOrder;
									//  指示完全終了チェック
									if (checkPrintOutImageEnd(orderData, ref screenEvent, wholeData, out totalOrder))
									{
										//  インデックス有
										if (makeIndexPrint(ref orderData, true, ref screenEvent, wholeData))
										{
											changeState(2, 4, eOrderState.PRINT_OUTIMAGE_INDEX_MAKING, ref orderData);
										}
										//  インデックス無
										else
										{
											changeState(2, 4, eOrderState.PRINT_OUTIMAGE_MAKING, ref orderData);
										}
									}
									else
									{
										// For an order that is not fully finished but is a
										// through-order (totalOrder set by the check above), a
										// passing final-request check leads to INDEX_MAKING only
										// when an index print is made; if no index is made the
										// sub-state stays REQUEST. A failing check moves to
										// MAKING.
										if (totalOrder)
										{
											//  通しオーダの最終チェック
											if (checkPrintOutImageReqEnd(orderData))
											{
												//  インデックス有
												if (makeIndexPrint(ref orderData, true, ref screenEvent, wholeData))
												{
													changeState(2, 4, eOrderState.PRINT_OUTIMAGE_INDEX_MAKING, ref orderData);
												}
											}
											else
											{
												changeState(2, 4, eOrderState.PRINT_OUTIMAGE_MAKING, ref orderData);
											}
										}
									}
									break;

								#endregion
								case EvtMsg.EVENT_PRINT_END:
									// TEvent305A is the payload expected with EVENT_PRINT_END;
									// Print_No must hold at least one element, because element 0
									// is read next.
									OutImageCreateCheckHD(ref wholeData, ref orderData, ref screenEvent, opeScrnVal);
									TEvent305A p305A_4Print = (TEvent305A)inEvent;
									// A first print number of 0 triggers a FADCALL_CHECK request
									// for the whole-data side, keyed by the order ID carried in
									// the event.
									if (p305A_4Print.Print_No[0] == 0)
									{
										changeWholeState(EvtMsg.EVENT_PROC_FAD_CONTROL, p305A_4Print.Order_ID, orderData.orderData.Order_No_Disp, eWholeDataState.FADCALL_CHECK);
									}

									//  印刷出力枚数分、一時テーブルに格納していた情報から画像生成情報を完了 or エラーの状態に変更する
									changePrintOutImageItemState(ref orderData, p305A_4Print);

									//  注)存在していたら作成する
									foreach (uint iPrintNo in p305A_4Print.Print_No)
									{
										// Print numbers from 20000 to 25000 inclusive are treated
										// as index-print entries. For example, Print_No {5, 20003}
										// calls makeIndexPrintSub6 only for 20003, while 19999 or
										// 25001 would be skipped.
										if (iPrintNo >= 20000 && iPrintNo <= 25000)
										{
											makeIndexPrintSub6(ref orderData, iPrintNo);
										}
									}

									//  指示完全終了チェック
									if (checkPrintOutImageEnd(orderData, ref screenEvent, wholeData, out totalOrder))
									{
										//  インデックス有
										if (makeIndexPrint(ref orderData, true, ref screenEvent, wholeData))
										{
											changeState(2, 4, eOrderState.PRINT_OUTIMAGE_INDEX_MAKING, ref orderData);
										}
										//  インデックス無
										else
										{
											// With everything printed and no index print needed,
											// the order finishes directly from REQUEST instead of
											// passing through MAKING.
											ProcPrintCompletion(ref orderData);
										}
									}
									else
									{
										if (totalOrder)
										{
											//  通しオーダの最終チェック
											if (checkPrintOutImageReqEnd(orderData))
											{
												//  インデックス有
												if (makeIndexPrint(ref orderData, true, ref screenEvent, wholeData))
												{
													changeState(2, 4, eOrderState.PRINT_OUTIMAGE_INDEX_MAKING, ref orderData);
												}
											}
										}
									}
									// The temporary print and index entries are deleted after
									// every PRINT_END, whichever completion branch ran above.
									DeleteInpTmp_Print(orderData, p305A_4Print);
									DeleteInpTmp_Index(orderData);

									break;

								case EvtMsg.EVENT_GET_OUTDEVICE_STATUS:
								case EvtMsg.EVENT_DISPENSER_NEEDPAPER:  // ディスペンサ用紙無しの場合

									// Device-status and dispenser-paper events first abort the
									// running print. The event's exact runtime type then decides
									// what else happens, so a subclass of either message type
									// matches neither branch.
									m_outImageCreate.AbortPrint(orderData.dispData.Order_ID, orderData.orderData.Order_No_Disp);
									if (inEvent.GetType() == typeof(EventMessagePrinter))
									{
										EventMessagePrinter eMessage = (EventMessagePrinter)inEvent;
										// All three changed-printer addresses (normal, label,
										// price) take the same IP from the printer event.
										orderData.orderData.changePrinterManagement.changedNormalIPAddress = eMessage.m_strPrinterIP;
										orderData.orderData.changePrinterManagement.changedLabelIPAddress = eMessage.m_strPrinterIP;
										orderData.orderData.changePrinterManagement.changedPriceIPAddress = eMessage.m_strPrinterIP;

										m_OrderLog.LogToMemory((int)eLOG.DETAIL, String.Format("[CHANGE_PRINTER]  RECV  EVENT_CHANGE_PRINTER  OrderID : {0}, IPAddress : {1}  ( statePRINT_OUTIMAGE )",
											 eMessage.Order_ID, eMessage.m_strPrinterIP));

									}
									else if (inEvent.GetType() == typeof(EventMessageDispenser))
									{
										m_OrderLog.LogToMemory((int)eLOG.DETAIL, String.Format("[FAD]  RECV  EVENT_DISPENSER_FULL  ( statePRINT_OUTIMAGE )  OrderState : PRINT_OUTIMAGE_REQUEST"));
									}
									break;


								case EvtMsg.EVENT_PROC_OUTIMAGE_RESTART:
									PrintOutImageInitialize(ref orderData);
									break;
							}
							break;

						case eOrderState.PRINT_OUTIMAGE_MAKING:
							switch (messageID)
							{
								#region
								case EvtMsg.EVENT_PRINT_END:
									OutImageCreateCheckHD(ref wholeData, ref orderData, ref screenEvent, opeScrnVal);
									// In MAKING every image has already been requested, so
									// PRINT_END only updates item states, checks completion and
									// may start the index print. It does not create more images or
									// scan for 20000-range numbers.
									TEvent305A p305A_5 = (TEvent305A)inEvent;
									if (p305A_5.Print_No[0] == 0)
									{
										changeWholeState(EvtMsg.EVENT_PROC_FAD_CONTROL, p305A_5.Order_ID, orderData.orderData.Order_No_Disp, eWholeDataState.FADCALL_CHECK);
									}

									//  印刷出力枚数分、一時テーブルに格納していた情報から画像生成情報を完了 or エラーの状態に変更する
									changePrintOutImageItemState(ref orderData, p305A_5);

									//  指示完全終了チェック
									bool totalOrder;
									if (checkPrintOutImageEnd(orderData, ref screenEvent, wholeData, out totalOrder))
									{
										ProcPrintCompletion(ref orderData);
									}
									else
									{
										if (totalOrder)
										{
											//  通しオーダの最終チェック
											if (checkPrintOutImageReqEnd(orderData))
											{
												//  インデックス有
												if (makeIndexPrint(ref orderData, true, ref screenEvent, wholeData))
												{
													changeState(2, 4, eOrderState.PRINT_OUTIMAGE_INDEX_MAKING, ref orderData);
												}
											}
										}
									}
									DeleteInpTmp_Print(orderData, p305A_5);
									DeleteInpTmp_Index(orderData);

									break;

								// 用紙類確認後 画像生成ボタン押下時にEVENT_PROC_FULL_WORKが確実に来る訳でないため
								case EvtMsg.EVENT_PROC_FULL_WORK:
									// No procCreateOutImage here: this tick only re-runs the
									// completion check, finishing the order or starting the index
									// print when the through-order check passes.
									if (checkPrintOutImageEnd(orderData, ref screenEvent, wholeData, out totalOrder))
									{
										ProcPrintCompletion(ref orderData);
									}
									else
									{
										if (totalOrder)
										{
											//  通しオーダの最終チェック
											if (checkPrintOutImageReqEnd(orderData))
											{
												//  インデックス有
												if (makeIndexPrint(ref orderData, true, ref screenEvent, wholeData))
												{
													changeState(2, 4, eOrderState.PRINT_OUTIMAGE_INDEX_MAKING, ref orderData);
												}
											}
										}
									}
									break;

								case EvtMsg.EVENT_GET_OUTDEVICE_STATUS:
								case EvtMsg.EVENT_DISPENSER_NEEDPAPER:  // ディスペンサ用紙無しの場合

									m_outImageCreate.AbortPrint(orderData.dispData.Order_ID, orderData.orderData.Order_No_Disp);

									if (inEvent.GetType() == typeof(EventMessagePrinter))
									{
										EventMessagePrinter eMessage = (EventMessagePrinter)inEvent;
										orderData.orderData.changePrinterManagement.changedNormalIPAddress = eMessage.m_strPrinterIP;
										orderData.orderData.changePrinterManagement.changedLabelIPAddress = eMessage.m_strPrinterIP;
										orderData.orderData.changePrinterManagement.changedPriceIPAddress = eMessage.m_strPrinterIP;

										m_OrderLog.LogToMemory((int)eLOG.DETAIL, String.Format("[CHANGE_PRINTER]  RECV  EVENT_CHANGE_PRINTER  OrderID : {0}, IPAddress : {1}  ( statePRINT_OUTIMAGE )",
											 eMessage.Order_ID, eMessage.m_strPrinterIP));

									}
									else if (inEvent.GetType() == typeof(EventMessageDispenser))
									{
										m_OrderLog.LogToMemory((int)eLOG.DETAIL, String.Format("[FAD]  RECV  EVENT_DISPENSER_FULL  ( statePRINT_OUTIMAGE )  OrderState : PRINT_OUTIMAGE_MAKING"));
									}

									break;

								case EvtMsg.EVENT_PROC_OUTIMAGE_RESTART:
									PrintOutImageInitialize(ref orderData);
									break;
								#endregion
							}
							break;

						case eOrderState.PRINT_OUTIMAGE_INDEX_MAKING:
							switch (messageID)
							{
								#region
								case EvtMsg.EVENT_PRINT_END:
									OutImageCreateCheckHD(ref wholeData, ref orderData, ref screenEvent, opeScrnVal);
									TEvent305A p305A_6 = (TEvent305A)inEvent;
									if (p305A_6.Print_No[0] == 0)
									{
										changeWholeState(EvtMsg.EVENT_PROC_FAD_CONTROL, p305A_6.Order_ID, orderData.orderData.Order_No_Disp, eWholeDataState.FADCALL_CHECK);
									}

									//  仕上プリント印刷とインデックスプリント作成開始の条件を合わせる
									if (orderData.orderData.IsFAD == true &&
										orderData.orderData.OutPrintSw == eOnOff.OFF &&
										orderData.orderData.OutIndexSw == eOnOff.ON &&
										p305A_6.Print_No[0] == 20000)
									{
										// For a FAD order that prints no finished prints but does
										// print an index, an index print end numbered 20000 also
										// queues FADCALL_CHECK. This aligns the dispenser call
										// with the case of a finished print starting at 0.
										changeWholeState(EvtMsg.EVENT_PROC_FAD_CONTROL, p305A_6.Order_ID, orderData.orderData.Order_No_Disp, eWholeDataState.FADCALL_CHECK);
									}

									//  印刷出力枚数分、一時テーブルに格納していた情報から画像生成情報を完了 or エラーの状態に変更する
									changePrintOutImageItemState(ref orderData, p305A_6);

									// In INDEX_MAKING completion depends on the index item states:
									// the order completes only when changeIndexOutImageItemState
									// reports true; otherwise it waits for further PRINT_END
									// events.
									if (changeIndexOutImageItemState(ref orderData, p305A_6))
									{
										ProcPrintCompletion(ref orderData);
									}
									DeleteInpTmp_Print(orderData, p305A_6);
									DeleteInpTmp_Index(orderData);
									break;

								case EvtMsg.EVENT_GET_OUTDEVICE_STATUS:
								case EvtMsg.EVENT_DISPENSER_NEEDPAPER:  // ディスペンサ用紙無しの場合

									m_outImageCreate.AbortPrint(orderData.dispData.Order_ID, orderData.orderData.Order_No_Disp);

									if (inEvent.GetType() == typeof(EventMessagePrinter))
									{
										EventMessagePrinter eMessage = (EventMessagePrinter)inEvent;
										orderData.orderData.changePrinterManagement.changedNormalIPAddress = eMessage.m_strPrinterIP;
										orderData.orderData.changePrinterManagement.changedLabelIPAddress = eMessage.m_strPrinterIP;
										orderData.orderData.changePrinterManagement.changedPriceIPAddress = eMessage.m_strPrinterIP;

										m_OrderLog.LogToMemory((int)eLOG.DETAIL, String.Format("[CHANGE_PRINTER]  RECV  EVENT_CHANGE_PRINTER  OrderID : {0}, IPAddress : {1}  ( statePRINT_OUTIMAGE )",
											 eMessage.Order_ID, eMessage.m_strPrinterIP));

									}
									else if (inEvent.GetType() == typeof(EventMessageDispenser))
									{
										m_OrderLog.LogToMemory((int)eLOG.DETAIL, String.Format("[FAD]  RECV  EVENT_DISPENSER_FULL  ( statePRINT_OUTIMAGE )  OrderState : PRINT_OUTIMAGE_INDEX_MAKING"));
									}
									break;

								case EvtMsg.EVENT_PROC_OUTIMAGE_RESTART:
									PrintOutImageInitialize(ref orderData);
									break;
								#endregion
							}
							break;

						case eOrderState.PRINT_OUTIMAGE_COMPLETION:
							switch (messageID)
							{
								#region

								case EvtMsg.EVENT_GET_OUTDEVICE_STATUS:
									// Unlike the earlier sub-states, this cast has no type test
									// and no print abort, so GET_OUTDEVICE_STATUS must carry an
									// EventMessagePrinter while the order is in COMPLETION.
									EventMessagePrinter eMessage = (EventMessagePrinter)inEvent;
									orderData.orderData.changePrinterManagement.changedNormalIPAddress = eMessage.m_strPrinterIP;
									orderData.orderData.changePrinterManagement.changedLabelIPAddress = eMessage.m_strPrinterIP;
									orderData.orderData.changePrinterManagement.changedPriceIPAddress = eMessage.m_strPrinterIP;

									m_OrderLog.LogToMemory((int)eLOG.DETAIL, String.Format("[CHANGE_PRINTER]  RECV  EVENT_CHANGE_PRINTER  OrderID : {0}, IPAddress : {1}  ( statePRINT_OUTIMAGE )",
										 eMessage.Order_ID, eMessage.m_strPrinterIP));
									break;
								// After completion a dispenser paper event is only logged; nothing
								// is aborted and the state does not change.
								case EvtMsg.EVENT_DISPENSER_NEEDPAPER:
									m_OrderLog.LogToMemory((int)eLOG.DETAIL, String.Format("[FAD]  RECV  EVENT_DISPENSER_FULL  ( statePRINT_OUTIMAGE )  OrderState : PRINT_OUTIMAGE_COMPLETION"));
									break;
								case EvtMsg.EVENT_PROC_OUTIMAGE_RESTART:
									PrintOutImageInitialize(ref orderData);
									break;
							}
							#endregion
							break;

						case eOrderState.PRINT_OUTIMAGE_ERROR:
							switch (messageID)
							{
								#region
								// In ERROR, print-end results are still written into the item
								// table so the per-image states stay current, but no transition or
								// cleanup follows.
								case EvtMsg.EVENT_PRINT_END:
									//  プリント終了イベント取得
									TEvent305A p305A_7 = (TEvent305A)inEvent;
									//  印刷出力枚数分、一時テーブルに格納していた情報から画像生成情報を完了 or エラーの状態に変更する
									changePrintOutImageItemState(ref orderData, p305A_7);
									break;
									#endregion
							}
							break;
					}
					break;
			}
		}


		#region CreateSubFunction

		/// <summary>
		/// オーダー基本情報登録処理
		/// </summary>
		public void createOrderData(out tOrderData orderData, string Order_ID,
			EventMessagePathOrderID mes)
		{
			// orderData is assigned before the try block, so the out parameter is always set. If
			// an exception is caught, the caller receives a record holding only the fields written
			// up to that point.
			orderData = new tOrderData();
			try
			{
				m_OrderLog.LogToMemory((int)eLOG.DETAIL, "[" + mes.Order_No_Disp + "]createOrderData() 処理開始");
				//  中間ディレクトリの作成
				string imageFolderPath = CCommonConfigXml.getImageFolderPath() + System.IO.Path.DirectorySeparatorChar + Order_ID;
				//  フルパスが存在しない場合
				if (!System.IO.Directory.Exists(imageFolderPath))
				{
					//  フォルダ作成
					System.IO.Directory.CreateDirectory(imageFolderPath);
				}
				// The order ID is written to both evtData and orderData; the evtData copy is the
				// key used for the memory table and file save at the end.
				orderData.evtData.Order_ID = Order_ID;

				orderData.orderData.PrintChNo = mes.PrintChNo;
				orderData.orderData.Printtype = mes.Printtype;
				orderData.orderData.OcPriorityType = mes.OcPriorityType;

				// The message's switch values are cast straight to eOnOff, so their numeric values
				// must line up with that enum.
				orderData.orderData.OutPrintSw = (eOnOff)mes.OutPrintSW;
				orderData.orderData.OutIndexSw = (eOnOff)mes.OutIndexSW;
				orderData.orderData.OutMediaSw = (eOnOff)mes.OutMediaSW;

				// The price-sheet switch is not taken from the message; it always starts as NONE.
				orderData.orderData.OutPriceSheetSw = eOnOff.NONE;

				// メディア出力サービス名
				orderData.orderData.OutMediaServiceName = mes.OutMediaServiceName;
				orderData.orderData.Order_No_Disp = mes.Order_No_Disp;
				orderData.orderData.OutMediaRept = mes.OutMediaRept;
				orderData.orderData.OutMediaLaunch = mes.OutMediaLaunch;
				orderData.orderData.Src_Host_Name = mes.Src_Host_Name;
				orderData.orderData.NHF_Plus_Folder = mes.NHF_Plus_Folder;
				orderData.orderData.Order_Operation = mes.Order_Operation;
				orderData.orderData.Order_Memory = mes.Order_Memory;
				orderData.orderData.Order_ID = Order_ID;
				orderData.orderData.EzLabOutMediaSW = mes.EzLabOutMediaSW;
				orderData.orderData.EzLabOutPrintSW = mes.EzLabOutPrintSW;


				orderData.orderData.SortPrintTray = mes.SortPrintTray;

				//--------
				// ＷＧオーダー情報
				//--------
				orderData.orderData.WGOrderInfo.OrderType = mes.WGOrderType;
				orderData.orderData.WGOrderInfo.FilmType = mes.WGFilmType;
				orderData.orderData.WGOrderInfo.SubOrderNumber = mes.WGSubOrderNumber;
				orderData.orderData.WGOrderInfo.TotalSubOrderNumber = mes.WGTotalSubOrderNumber;
				orderData.orderData.WGOrderInfo.OrderRefID = mes.WGOrderRefID;
				// Only a non-empty WG ISO image path is added, so a non-WG order leaves
				// ISOImagePath without entries from this message.
				if (String.Empty != mes.WGISOImagePath)
				{
					orderData.orderData.WGOrderInfo.ISOImagePath.Add(mes.WGISOImagePath);
				}

                //--------
                // プリントメニュー番号
				//--------
                if (mes.PrintMenuNo.Count > 0)
                {
                    // Only the first print menu number from the message is kept; an empty list
                    // leaves PrintMenuNo without an added entry.
                    orderData.orderData.PrintMenuNo.Add(mes.PrintMenuNo[0]);
                }

                //--------

                orderData.orderData.Distribution_Unit = mes.Distribution_Unit;

				// IsFAD is decided from the order's print-channel settings, not from the message,
				// and later selects the dispenser-specific branches of the state machine.
				orderData.orderData.IsFAD = IsUseDispenserOrder(Order_ID);

				if (orderData.orderData.OutMediaSw == eOnOff.ON)
				{
					// メディア出力サービス名の取得
					OutDeviceRenveRex.EventMessageMediaOutInfo eventMessageMediaOutInfo;
					int nSizeH;
					int nSizeW;
					int nPrnSizeH;
					int nPrnSizeW;
					// Media-output details are fetched only when media output is ON; a
					// service-lookup failure leaves the media fields unset except for the zeroed
					// sizes below.
					if (m_OD4Pub.GetMediaOutInfo(mes.OutMediaServiceName, out eventMessageMediaOutInfo, out nSizeH, out nSizeW, out nPrnSizeH, out nPrnSizeW))
					{
						// The log call has its own try, so a failed enum cast or format while
						// logging is logged and does not stop the rest of the setup.
						try
						{
							m_OrderLog.LogToMemory((int)eLOG.VERBOSE, string.Format("[{5}][メディア出力情報]サービス名={0} : 出力画像サイズ=({1},{2}) : 出力画像フォーマット={3} : 出力デバイス={4} : メディア出力形式={6}", mes.OutMediaServiceName, nSizeH, nSizeW, (OutDeviceRenveRex.eNKPBOutImageFormat)eventMessageMediaOutInfo.pMediaOutInfo.usOutFormat, (OutDeviceRenveRex.MediaOutDevice)eventMessageMediaOutInfo.pMediaOutInfo.nDevice, mes.Order_No_Disp, eventMessageMediaOutInfo.pMediaOutInfo.usOutImageForm));
						}
						catch (Exception e)
						{
							m_OrderLog.LogToMemory((int)eLOG.ERROR, "Exception : " + e.Message + " : " + e.GetType().ToString());
							CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
						}
						// Duplex printing forces output image form 0 and ignores the service's
						// form.
						if (mes.IsDuplexPrinting)
						{
							orderData.orderData.OutImageForm = 0;
						}
						else
						{
							orderData.orderData.OutImageForm = eventMessageMediaOutInfo.pMediaOutInfo.usOutImageForm;
						}
						orderData.orderData.PrnImageInfo.PrnSize_H = nPrnSizeH;
						orderData.orderData.PrnImageInfo.PrnSize_W = nPrnSizeW;
						orderData.orderData.Size_H = nSizeH;
						orderData.orderData.Size_W = nSizeW;


						orderData.orderData.MediaOutFormat = eventMessageMediaOutInfo.pMediaOutInfo.usOutFormat;
						orderData.orderData.MediaOutThumbnail = eventMessageMediaOutInfo.pMediaOutInfo.bMakeThumbnail;
						orderData.orderData.MediaOutimageQuality = eventMessageMediaOutInfo.pMediaOutInfo.usQuality;
						orderData.orderData.LabelTemplateName = eventMessageMediaOutInfo.pMediaOutInfo.szLabelTemplateName;
						orderData.orderData.LabelSection = eventMessageMediaOutInfo.pMediaOutInfo.szLabelSection;

						string pictureCDVolume;
						// IsPictureCD and PictureCDVolume come from the media-out configuration
						// file, not from the service info returned above.
						orderData.orderData.IsPictureCD = getPictureCDInfo(mes.OutMediaServiceName, out pictureCDVolume);
						orderData.orderData.PictureCDVolume = pictureCDVolume;
						orderData.orderData.MediaOutDevice = eventMessageMediaOutInfo.pMediaOutInfo.nDevice;
						orderData.orderData.MediaOutMediaType = eventMessageMediaOutInfo.pMediaOutInfo.usMediaType;

						//  WGオーダーの場合、SavePassFlg=1;にする
						if (String.Empty != mes.WGISOImagePath)
						{
							// A non-empty WG ISO image path forces SavePassFrame to 1 instead of
							// the service's own setting.
							orderData.orderData.SavePassFrame = 1;
						}
						else
						{
							orderData.orderData.SavePassFrame = eventMessageMediaOutInfo.pMediaOutInfo.bSavePassFrame;
						}
						orderData.orderData.logoFilePath = eventMessageMediaOutInfo.pMediaOutInfo.szLogoFilePath;
						if (!System.IO.File.Exists(orderData.orderData.logoFilePath))
						{
							m_OrderLog.LogToMemory((int)eLOG.NORMAL, string.Format(""));
						}
						orderData.orderData.bPrintLabel = eventMessageMediaOutInfo.pMediaOutInfo.bPrintLabel;
						orderData.orderData.bFilmCorrect = eventMessageMediaOutInfo.pMediaOutInfo.bFilmCorrect;
						orderData.orderData.SaveCompositeImage = "false";
						orderData.orderData.AlreadySaveCompositeImageAllPassDialog = false;
					}
					else
					{
						// On lookup failure both sizes are zeroed. A photobook-correction order
						// also queues EVENT_ERR_SERVICE_NOT_FOUND for this order ID; other orders
						// carry on without an error event.
						orderData.orderData.Size_H = 0;
						orderData.orderData.Size_W = 0;
						if (mes.IsPhotoBookCorrectOrder)
						{
							m_OrderLog.LogToMemory((int)eLOG.ERROR, "VER500C_PHOTOBOOK_CORRECT メディア出力 サービス取得失敗");
							EventMessageOrderID message = new EventMessageOrderID();
							message.MessageID = EvtMsg.EVENT_ERR_SERVICE_NOT_FOUND;
							message.Order_ID = orderData.orderData.Order_ID;
							m_Queue.EnqueueEvent(message);
						}
					}
				}
				else
				{
					// With media output OFF, bFilmCorrect is set to 1 and no media-service data is
					// read.
					orderData.orderData.bFilmCorrect = 1;
				}

				//  フォトブック画像補正オーダーフラグ
				orderData.orderData.IsPhotoBookCorrectOrder	= mes.IsPhotoBookCorrectOrder;
				orderData.orderData.CT_Order_Folder			= mes.CT_Order_Folder;
				orderData.orderData.CT_Order_Info_INI_Path	= mes.CT_Order_Info_INI_Path;

				// フォトブック補正出力の場合に書きこみ
				if (orderData.orderData.IsPhotoBookCorrectOrder)
				{
					// These photobook overrides run after the media block, so they win over any
					// form, pass-frame or size values set from the service.
					orderData.orderData.OutImageForm = 0;
					orderData.orderData.SavePassFrame = 1;
					orderData.orderData.Size_W = 0;
					orderData.orderData.Size_H = 0;
					m_OrderLog.LogToMemory((int)eLOG.VERBOSE, "[" + mes.Order_No_Disp + "] ●フォトブック画像補正オーダー");
				}

				// #8384 REFAD中出荷フラグ対応
				if (mes.Order_Register_Kind != (int)eNKRSVOrderRegKind.API_REORDERING && mes.Order_Register_Kind != (int)eNKRSVOrderRegKind.ZONE_REORDERING)
				{
					// プロモーションプリント関連情報
					WGPromoPrintCheck(ref orderData, m_OrderLog, m_ManageOrderData);
					//オペレーションNG再印刷オーダーでない場合は
					//プロモーションプリントの処理中フラグをfalseにする
					if (orderData.orderData.Order_Operation == 0)
					{
						// The promotion-print check runs only for orders that are not API or zone
						// reorders. bNeedCheckRestart is cleared only when Order_Operation is 0.
						orderData.orderData.WGPromoPrint.bNeedCheckRestart = false;
					}
				}
				else
				{
					m_OrderLog.LogToMemory((int)eLOG.VERBOSE, string.Format("[{0}] ワンパスオーダーであるため、プロモーションプリントのチェックをしない  {1}", mes.Order_No_Disp, (eNKRSVOrderRegKind)mes.Order_Register_Kind));
				}

				// ソータ振り分け用印刷枚数
				orderData.orderData.SorterNum = mes.SorterNum;

				//	オーダー情報設定：メモリーテーブル
				OrderDataAcc.UpdateOrderData(orderData.evtData.Order_ID, orderData);
				//	オーダー情報設定：ファイル
				OrderDataAcc.SaveOrderData(orderData.evtData.Order_ID);
			}
			catch (Exception e)
			{
				m_OrderLog.LogToMemory((int)eLOG.ERROR, "createOrderData() : " + e.Message + " : " + e.GetType());
				CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
			}
		}

		/// <summary>
		/// ピクチャーCDの情報を取得する
		/// </summary>
		/// <param name="OutMediaServiceName"></param>
		/// <returns>true:成功 false:失敗</returns>		
		private bool getPictureCDInfo(string OutMediaServiceName, out string Volume)
		{
			// Stays false with an empty Volume unless a match is found.
			bool bRet = false;
			Volume = string.Empty;
			MediaOutConfig xMediaOutConfig;
			// The configuration is read from settings\mediaoutconfig.xml under the backup path on
			// every call.
			XmlAccess.XMLFile2Struct<MediaOutConfig>(CRegAcc.getBackupPath() + @"\settings\mediaoutconfig.xml", out xMediaOutConfig);
			for (int iCount = 0; iCount < xMediaOutConfig.m_VMediaOutService.Count; iCount++)
			{
				// A service matches only when both its name and the media type "Picture CD" are
				// equal. A match without any Picture CD info does not end the search, so a later
				// entry with the same name can still supply the volume.
				if (xMediaOutConfig.m_VMediaOutService[iCount].m_FName == OutMediaServiceName
					&& xMediaOutConfig.m_VMediaOutService[iCount].m_FMediaType == "Picture CD")
				{
					if (xMediaOutConfig.m_VMediaOutService[iCount].m_VPictureCDInfo.Count > 0)
					{
						// Only the first Picture CD info entry of the first usable match is used;
						// the loop then stops.
						Volume = xMediaOutConfig.m_VMediaOutService[iCount].m_VPictureCDInfo[0].m_FVolume;
						bRet = true;
						break;
					}
				}
			}
			return bRet;
		}

		/// <summary>
		/// 全体状態を変更する(Eventメッセージのみ)
		/// </summary>
		/// <param name="MessageID"></param>
		/// <param name="Order_ID"></param>
		/// <param name="Order_No_Disp"></param>
		/// <param name="orderState"></param>
		private void changeWholeState(EvtMsg MessageID, string Order_ID, string Order_No_Disp, eWholeDataState orderState)
		{
			// The change is queued on m_Queue rather than applied, so it takes effect when that
			// event is processed, after the current handler returns.
			EventMessageChangeOrder mes = new EventMessageChangeOrder();
			mes.MessageID = MessageID;
			mes.Order_ID = Order_ID;
			mes.Order_No_Disp = Order_No_Disp;
			mes.procType = EventMessageChangeOrder_procType.CHANGE_ORDER;
			mes.state = orderState;
			// This overload always reports the old state as eWDSt_UNKNOWN.
			mes.oldState = eWholeDataState.eWDSt_UNKNOWN;
			m_Queue.EnqueueEvent(mes);
			return;
		}

		private void changeWholeState(EvtMsg MessageID, string Order_ID, eWholeDataState orderState, eWholeDataState oldOrderState)
		{
			// This overload takes an explicit old state but sets no Order_No_Disp on the message.
			EventMessageChangeOrder mes = new EventMessageChangeOrder();
			mes.MessageID = MessageID;
			mes.Order_ID = Order_ID;
			mes.procType = EventMessageChangeOrder_procType.CHANGE_ORDER;
			mes.state = orderState;
			mes.oldState = oldOrderState;
			m_Queue.EnqueueEvent(mes);
			return;
		}

		/// <summary>
		/// ディスペンサを使用するオーダーかどうかを判定する
		/// </summary>
		/// <param name="orderID"></param>
		/// <returns>true:使用する false:使用しない</returns>
		public bool IsUseDispenserOrder(string orderID)
		{
			// A failed settings lookup is logged and treated as a non-dispenser order.
			PrintCH_Settings printCHSettings = new PrintCH_Settings();
			if (!m_ManageOrderData.selectPrintCH_SettingsToStruct(orderID, ref printCHSettings))
			{
				CCommonLog.ctrCommonLog.LogToMemory((int)eLOG.ERROR, string.Format("[FAD]  IsDispencer() PrintCH_Settings 取得失敗 OrderID : {0}", orderID));
				return false;
			}
			// Only the first entry of m_VIsUseDispenser counts: [1, 0] gives true, while [0, 1],
			// an empty list or a null list gives false.
			if (printCHSettings.m_FPaper_Setting.m_VIsUseDispenser != null
				&& 0 < printCHSettings.m_FPaper_Setting.m_VIsUseDispenser.Count
				&& 1 == printCHSettings.m_FPaper_Setting.m_VIsUseDispenser[0])
			{
				return true;
			}
			return false;
		}


		#endregion
	}
}
