/*
 * Handles the "waiting to print the price sheet" event that delivers the list of output images. It
 * finds this order's price-sheet image and requests its output. It then ends the matching print
 * jobs on the output device, marks the price sheet complete and moves the order to waiting for a
 * job response. For a cancelled order it ends jobs and either notifies the screen, queues an
 * all-pass end event or leaves the order to later events. All state is read and changed through
 * the ref orderData and wholeData arguments. endOutJob chooses the EZLab, EZSM or OD4P end-job
 * call by running mode and is shared by several branches.
 */
using System;
using System.Collections.Generic;

namespace ZENROTIX.Controller.ManageOrder
{
	/// <summary>
	/// 注文状態遷移クラス
	/// </summary>
	public partial class OrderStateMachine
	{
		/// <summary>
		/// 値段表印刷待ち：出力画像リスト取得イベント処理
		/// </summary>
		private void procPRINT_WAIT_PRICESHEET__EVENT_ACQUIRE_PRINT_OUTIMAGE_LIST_PRICE(ref tOrderData orderData, ref tWholeData wholeData, ref List<object> screenEvent)
		{
			// 出力先ディスペンサーが満杯
			if (orderData.orderData.DispenserInfo.IsOutputDispenserFull)
			{
				return;
			}

			// Only PricePrint entries whose OrderID equals the event's order are processed, and
			// each such entry repeats the whole sequence; inside the body the code reads and
			// writes entry 0 or the last entry, not entry priceIndex.
			for (int priceIndex = 0; priceIndex < orderData.PricePrint.Count; priceIndex++)
			{
				if (orderData.PricePrint[priceIndex].OrderID != orderData.evtData.Order_ID)
				{
					continue;
				}

				// An exception in one pass is logged to memory and the loop moves on to the next
				// entry, so a failure never escapes this handler.
				try
				{
					string orderId = orderData.evtData.Order_ID;
					// A fresh image has a null IPAddress, so a null IPAddress after the search
					// below means no usable image was found for this order.
					tWholeDataPriceImage priceImage = new tWholeDataPriceImage();

					// Guarantees PricePrintData is non-null and holds at least one element before
					// later steps use it.
					if (wholeData.PricePrintData == null)
					{
						wholeData.PricePrintData = new List<tWholeDataPricePrint>();
					}
					if (wholeData.PricePrintData.Count == 0)
					{
						wholeData.PricePrintData.Add(new tWholeDataPricePrint());
					}

					// 対象の値段表画像を検索
					for (int imageIndex = 0; imageIndex < wholeData.PriceImageData.Count; imageIndex++)
					{
						if (orderId != wholeData.PriceImageData[imageIndex].Order_ID)
						{
							continue;
						}
						ePrintType printType = wholeData.PriceImageData[imageIndex].PrintType;
						// Only these four print types are accepted, and the break makes the first
						// accepted image for the order the one used.
						if (printType == ePrintType.NORMAL_PRINT || printType == ePrintType.PRINT_SINGLE_LABELINDEX || printType == ePrintType.SINGLE_MEDIA || printType == ePrintType.PRINT_SINGLE_MEDIA)
						{
							priceImage = wholeData.PriceImageData[imageIndex];
							// A matching image without an IP address returns from the whole
							// method, skipping the cancel handling after the loop.
							if (priceImage.IPAddress == null)
							{
								return;
							}
							// The IP is stored on PricePrint[0] because the non-pass end-job
							// branch below finds its job by comparing this value with each print
							// table row's ipAddress.
							orderData.PricePrint[0].IPAddress = priceImage.IPAddress;
							m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET][{0}] DataCopy ( With Print )  OrderID : {1}  JobID : {2}  IPAddress : {3}  j : {4}", orderData.dispData.Order_No_Disp, priceImage.Order_ID, priceImage.JobID, priceImage.IPAddress, imageIndex));
							break;
						}
					}

					if (priceImage.IPAddress == null)
					{
						// In pass-all-frames mode a cancelled order with no image leaves the loop
						// so that the cancel handling after it runs instead.
						if (orderData.orderData.ePassKomaPrint == ZENROTIX.Controller.Common.eAllPath.ON && orderData.IsCancel)
						{
							break;
						}
						orderData.PriceSheetState = ePriceState.COMPLETION;
						m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET][{0}] ePriceState.COMPLETION", orderData.dispData.Order_No_Disp));
						eRV_RequestEndJob(ref orderData);

						// 未終了の空ジョブを終了させる
						for (int tblIndex = 0; tblIndex < orderData.printTbl.Count; tblIndex++)
						{
							if (!orderData.printTbl[tblIndex].EndJobCommand && orderData.printTbl[tblIndex].item.Count == 0)
							{
								ZENROTIX.OutDeviceIf.OutDeviceIf.T_END_JOB endJob = new ZENROTIX.OutDeviceIf.OutDeviceIf.T_END_JOB();
								endJob.Job_ID = orderData.printTbl[tblIndex].Job_ID;
								endJob.Order_ID = orderData.dispData.Order_ID;
								endJob.Order_No_Disp = orderData.orderData.Order_No_Disp;
								endOutJob(endJob);
								orderData.printTbl[tblIndex].EndJobCommand = true;
							}
						}
						changeState(3, 2, eOrderState.PRINT_PRINTING_WAIT_JOB_RESPONSE, ref orderData);
						m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET][{0}] eOrderState.PRINT_PRINTING_WAIT_JOB_RESPONSE", orderData.dispData.Order_No_Disp));
						return;
					}

					// 再注文時
					if (wholeData.PriceImageData.Count == 0)
					{
						int lastIndex = orderData.PricePrint.Count - 1;
						wholeData.PriceImageData.Add(new tWholeDataPriceImage());
						wholeData.PriceImageData[0].PrintNum = orderData.PricePrint[lastIndex].PrintRept;
						wholeData.PriceImageData[0].JobID = orderData.PricePrint[lastIndex].JobID;
						wholeData.PriceImageData[0].IPAddress = orderData.PricePrint[lastIndex].IPAddress;
						wholeData.PriceImageData[0].OutImagePath = orderData.PricePrint[lastIndex].OutImgPath;
						if (wholeData.PriceImageData[0].Item.Count == 0)
						{
							wholeData.PriceImageData[0].Item.Add(new tWholeDataPriceImage_Item(0u, 0u, 0, 0, wholeData.PriceImageData[0].OutImagePath, orderData.PricePrint[lastIndex].OutImageW, orderData.PricePrint[lastIndex].OutImageH, orderData.PricePrint[lastIndex].OutImageW, 0));
						}
						else
						{
							wholeData.PriceImageData[0].Item[0].PaperW = orderData.PricePrint[lastIndex].OutImageW;
							wholeData.PriceImageData[0].Item[0].PaperH = orderData.PricePrint[lastIndex].OutImageH;
						}
						orderData.PricePrint[lastIndex].PriceSetting = wholeData.PriceImageData[0].PriceSetting;
						priceImage = wholeData.PriceImageData[0];
						m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET][{0}] DataCopy ( ReOrder )  OrderID : {1}  JobID : {2}", orderData.dispData.Order_No_Disp, wholeData.PriceImageData[0].Order_ID, wholeData.PriceImageData[0].JobID));
					}
					if (priceImage == null)
					{
						priceImage = wholeData.PriceImageData[0];
						m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET][{0}] priceImage == null ( ReOrder ) OrderID : {1}  JobID : {2}", orderData.dispData.Order_No_Disp, wholeData.PriceImageData[0].Order_ID, wholeData.PriceImageData[0].JobID));
					}

					// The order's print channel settings are loaded here and passed to the output
					// request.
					ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings printChSettings = new ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings();
					m_ManageOrderData.selectPrintCH_SettingsToStruct(orderId, ref printChSettings);

					// 値段表画像作成エラー
					if (priceImage.Item[0].State == ePriceState.PRICE_IMAGE_IS_ERROR)
					{
						if (orderData.orderData.ePassKomaPrint == ZENROTIX.Controller.Common.eAllPath.ON)
						{
							ZENROTIX.OutDeviceIf.OutDeviceIf.T_END_JOB errorEndJob = new ZENROTIX.OutDeviceIf.OutDeviceIf.T_END_JOB();
							errorEndJob.Job_ID = orderData.PricePrint[0].JobID;
							errorEndJob.Order_ID = orderData.dispData.Order_ID;
							endOutJob(errorEndJob);
						}
						else
						{
							eRV_RequestEndJob(ref orderData);
						}
					}
					// Any image state other than COMPLETION returns, so output is requested only
					// once the image is finished.
					if (priceImage.Item[0].State != ePriceState.COMPLETION)
					{
						return;
					}

					// 値段表出力要求
					PriceSheetPrintOutputReq(orderId, ref wholeData, printChSettings, ref orderData, priceImage);

					// Pass mode ends the job recorded on PricePrint[0]; outside EZLab mode it also
					// flags every print table row with that job ID as ended.
					if (orderData.orderData.ePassKomaPrint == ZENROTIX.Controller.Common.eAllPath.ON)
					{
						ZENROTIX.OutDeviceIf.OutDeviceIf.T_END_JOB passEndJob = new ZENROTIX.OutDeviceIf.OutDeviceIf.T_END_JOB();
						passEndJob.Job_ID = orderData.PricePrint[0].JobID;
						passEndJob.Order_ID = orderData.dispData.Order_ID;
						if (ZENROTIX.Controller.Common.RunningMode.IsEZLabMode())
						{
							OD4EZLab_EndOutJob(passEndJob);
						}
						else
						{
							if (ZENROTIX.Controller.Common.RunningMode.IsEZSMMode())
							{
								OD4EZSM_EndOutJob(passEndJob);
							}
							else
							{
								OD4P_EndOutJob(passEndJob);
							}
							for (int tblIndex = 0; tblIndex < orderData.printTbl.Count; tblIndex++)
							{
								if (orderData.PricePrint[0].JobID == orderData.printTbl[tblIndex].Job_ID)
								{
									orderData.printTbl[tblIndex].EndJobCommand = true;
								}
							}
						}
					}
					else
					{
						ZENROTIX.OutDeviceIf.OutDeviceIf.T_END_JOB endJob = new ZENROTIX.OutDeviceIf.OutDeviceIf.T_END_JOB();
						uint jobId = 0u;
						// Takes the first print table row whose ipAddress equals the price
						// sheet's; if none matches, jobId stays 0 and an end request for job 0 is
						// still sent.
						for (int tblIndex = 0; tblIndex < orderData.printTbl.Count; tblIndex++)
						{
							if (orderData.PricePrint[0].IPAddress == orderData.printTbl[tblIndex].ipAddress)
							{
								jobId = orderData.printTbl[tblIndex].Job_ID;
								orderData.printTbl[tblIndex].EndJobCommand = true;
								break;
							}
						}
						endJob.Job_ID = jobId;
						endJob.Order_ID = orderData.dispData.Order_ID;
						endJob.Order_No_Disp = orderData.orderData.Order_No_Disp;
						if (ZENROTIX.Controller.Common.RunningMode.IsEZLabMode())
						{
							// In EZLab mode every row sharing that job ID is flagged, not only the
							// first one matched by IP.
							for (int tblIndex = 0; tblIndex < orderData.printTbl.Count; tblIndex++)
							{
								if (jobId == orderData.printTbl[tblIndex].Job_ID)
								{
									orderData.printTbl[tblIndex].EndJobCommand = true;
								}
							}
							OD4EZLab_EndOutJob(endJob);
						}
						else if (ZENROTIX.Controller.Common.RunningMode.IsEZSMMode())
						{
							OD4EZSM_EndOutJob(endJob);
						}
						else
						{
							OD4P_EndOutJob(endJob);
						}
						ProcLabelIndexPrint_SetAllEndNhf(orderData);
					}

					// After a successful output the sheet is complete and the order waits for the
					// job response; the loop still goes on to any further matching entries.
					orderData.PriceSheetState = ePriceState.COMPLETION;
					m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET][{0}] ePriceState.COMPLETION", orderData.dispData.Order_No_Disp));
					changeState(3, 2, eOrderState.PRINT_PRINTING_WAIT_JOB_RESPONSE, ref orderData);
					m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET][{0}] eOrderState.PRINT_PRINTING_WAIT_JOB_RESPONSE", orderData.dispData.Order_No_Disp));
				}
				catch (Exception ex)
				{
					m_OrderLog.LogToMemory(0, "Exception : [PRICEHSEET] RECV messageID == EvtMsg.EVENT_ACQUIRE_PRINT_OUTIMAGE_LIST");
					m_OrderLog.LogToMemory(0, ex.Message + " : " + ex.GetType());
					ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
				}
			}

			// キャンセル時
			if (!orderData.IsCancel)
			{
				return;
			}
			if (orderData.orderData.ePassKomaPrint != ZENROTIX.Controller.Common.eAllPath.ON)
			{
				// Outside pass mode a cancel ends the job, completes the sheet and moves to the
				// job-response wait without notifying the screen.
				eRV_RequestEndJob(ref orderData);
				orderData.PriceSheetState = ePriceState.COMPLETION;
				changeState(3, 2, eOrderState.PRINT_PRINTING_WAIT_JOB_RESPONSE, ref orderData);
				m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET][{0}] ePriceState.COMPLETION  orderData.IsCancel == true", orderData.dispData.Order_No_Disp));
				return;
			}

			// isAllPass starts true, so in pass mode the screen is notified of the cancel unless
			// saving pass frames with media output on leads to a branch that clears it.
			bool isAllPass = true;
			if (orderData.orderData.SavePassFrame == 1 && orderData.orderData.OutMediaSw == ZENROTIX.Controller.Common.eOnOff.ON)
			{
				ZENROTIX.Controller.Common.XMLACC.Order_Info orderInfo;
				m_ManageOrderData.selectOrder_InfoToStruct(orderData.evtData.Order_ID, out orderInfo);
				uint outLabelSw = 0u;
				// The label switch comes from the first label of the first media output and stays
				// 0 when either list is empty.
				if (orderInfo.m_VMediaOut_Info.Count > 0 && orderInfo.m_VMediaOut_Info[0].m_VLabel_Info.Count > 0)
				{
					outLabelSw = orderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_FOutLabelSw;
				}

				// With label index output on, the order's JobID is ended; then either Send_mes3084
				// is called (all pass, print or index on, media output on, media group) or the
				// order moves to the job-response wait, and the screen is not notified here.
				if (outLabelSw == 1u)
				{
					// ラベルインデックスあり
					ZENROTIX.OutDeviceIf.OutDeviceIf.T_END_JOB labelEndJob = new ZENROTIX.OutDeviceIf.OutDeviceIf.T_END_JOB();
					labelEndJob.Job_ID = orderData.JobID;
					labelEndJob.Order_ID = orderData.dispData.Order_ID;
					endOutJob(labelEndJob);

					if (chekcAllPass(orderData))
					{
						if ((orderData.orderData.OutPrintSw == ZENROTIX.Controller.Common.eOnOff.ON || orderData.orderData.OutIndexSw == ZENROTIX.Controller.Common.eOnOff.ON)
							&& orderData.orderData.OutMediaSw == ZENROTIX.Controller.Common.eOnOff.ON
							&& orderData.dispData.mediaGroup == ZENROTIX.Controller.Common.eOpeScreenOrderMediaGroup.MEDIA)
						{
							Send_mes3084(orderData.evtData.Order_ID, true);
						}
						else
						{
							changeState(3, 2, eOrderState.PRINT_PRINTING_WAIT_JOB_RESPONSE, ref orderData);
						}
					}
					else
					{
						changeState(3, 2, eOrderState.PRINT_PRINTING_WAIT_JOB_RESPONSE, ref orderData);
					}
					m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET][{0}] ePriceState.COMPLETION  orderData.IsCancel == true  LabelIndex ON", orderData.dispData.Order_No_Disp));
					isAllPass = false;
				}
				else if (orderData.mediaTblEndMark == eEndMark.COMPLETION && orderData.mediaCompleteResult == eEndMark.COMPLETION)
				{
					isAllPass = true;
				}
				else
				{
					// Otherwise an all-pass end event for this order is queued and the print table
					// marks are set to COMPLETION, so the queued event continues the work instead
					// of the screen notification.
					ManageQueue.EventMessageOrderID evtMsg = new ManageQueue.EventMessageOrderID();
					evtMsg.MessageID = ManageQueue.EvtMsg.EVENT_PRICESHEET_ALLPASS_END;
					evtMsg.Order_ID = orderData.evtData.Order_ID;
					m_Queue.EnqueueEvent(evtMsg);
					isAllPass = false;
					orderData.PriceSheetState = ePriceState.COMPLETION;
					orderData.printTblEndMark = eEndMark.COMPLETION;
					orderData.printCompleteResult = eEndMark.COMPLETION;
				}
			}

			if (isAllPass)
			{
				// Reports the cancelled order to the screen with the CANCEL reason and completes
				// the sheet; the order state itself is not changed here.
				disp_0x0012(ref orderData, ref screenEvent, true, ZENROTIX.Controller.Common.eOpeScreenOrderResultReason.CANCEL);
				orderData.PriceSheetState = ePriceState.COMPLETION;
				m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET][{0}] << AllPass >>  ePriceState.COMPLETION  orderData.IsCancel == true", orderData.dispData.Order_No_Disp));
			}
		}

		/// <summary>
		/// 動作モードに応じた出力ジョブ終了要求
		/// </summary>
		private void endOutJob(ZENROTIX.OutDeviceIf.OutDeviceIf.T_END_JOB endJob)
		{
			// EZLab mode is tested first, so it wins if both mode checks were true; OD4P is the
			// default when neither mode applies.
			if (ZENROTIX.Controller.Common.RunningMode.IsEZLabMode())
			{
				OD4EZLab_EndOutJob(endJob);
			}
			else if (ZENROTIX.Controller.Common.RunningMode.IsEZSMMode())
			{
				OD4EZSM_EndOutJob(endJob);
			}
			else
			{
				OD4P_EndOutJob(endJob);
			}
		}
	}
};
