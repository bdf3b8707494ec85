/*
 * Builds and sends the start-output job for one print-out entry of an order, keeps the print
 * progress bar's value and maximum, and applies print-completion events to the order's tables and
 * the stored counters. ProcPrintReq_Sub1 adds a job to printTbl before sending.
 * updatePrintListItemState and updatePrintNum later find that job by Job_ID and each item by
 * Print_No. updatePrintNum also fills changePrinterManagement: per-CHSID normal print totals
 * through GetChangePrinterNormalPrintCountIndex, and a per-job record of index items. All of these
 * methods read and change the shared tOrderData: printTbl, printOutImageTbl, indexState,
 * dispData.PRINT and changePrinterManagement.
 */
namespace ZENROTIX.Controller.ManageOrder
{
	using System;
	using System.Linq;
	using ZENROTIX.Controller.ManageQueue;
	using ZENROTIX.COMMON.LOG;
	using ZENROTIX.DB.manageOrder;
	using ZENROTIX.Controller.Common;
	using ZENROTIX.Controller.Common.XMLACC;
	using ZENROTIX.OutDeviceIf;
	using ZENROTIX.OutImageCreate;
	using Microsoft.VisualBasic;

	public partial class OrderStateMachine
	{

		#region　プリント依頼処理
		/// <summary>
		/// Fills a T_START_JOB from the order row, its XML settings and the i-th print-out entry,
		/// then sends it through one of three senders chosen by running mode: EzLab, EZSM or the
		/// normal one. It returns the orderData it was given, after adding one entry to printTbl.
		/// </summary>
		private tOrderData ProcPrintReq_Sub1(tOrderData orderData, int i, uint JobID, tWholeData wholeData)
		{
			// Adding the entry first is what lets later completion events match this job by
			// Job_ID. The table entry uses the JobID argument, while StartJob.Job_ID below is read
			// from printOutImageTbl[i].
			orderData.printTbl.Add(new tOrderDataPrint(JobID, orderData.printOutImageTbl[i].ipAddress));
			OutDeviceIf.T_START_JOB StartJob = new OutDeviceIf.T_START_JOB();
			StartJob.Job_ID = orderData.printOutImageTbl[i].Job_ID;
			StartJob.Order_ID = String.Copy(orderData.evtData.Order_ID);
			StartJob.Order_No_Disp = String.Copy(orderData.orderData.Order_No_Disp);

			Common.XMLACC.PrintCH_Settings XMLPrint_CH_Settings = new Common.XMLACC.PrintCH_Settings();
			// These channel print settings are reused further down for the duplex copy count, the
			// source-150 collate rule, the EzLab index sheet count and the printer extension path.
			m_ManageOrderData.selectPrintCH_SettingsToStruct(orderData.evtData.Order_ID, ref XMLPrint_CH_Settings);
			StartJob.printChStruct = XMLPrint_CH_Settings;

			StartJob.ipAddr = orderData.printOutImageTbl[i].ipAddress;

			m_OrderLog.LogToMemory(3, String.Format("[{0}] 問題点 05811 調査  ProcPrintReq_Sub1()  orderData.orderData.priority : {1}, orderData.dispData.priority : {2}",
			orderData.orderData.Order_No_Disp, orderData.orderData.priority, orderData.dispData.priority));
			// Only orderData.priority decides immediate output; the dispData priority is written
			// to the log line above but not used.
			StartJob.immediate = (orderData.orderData.priority == eWholeDataPriority.URGENT);
			//インデックスラベルジョブ判定（初期化）
			StartJob.LabelIndexFlag = false;
			Order_Info XMLOrder_Info;
			// LabelIndexFlag becomes true only when the first media-out entry's first label entry
			// has OutLabelSw set to 1. If any of these lists is empty, or the lookup returns
			// false, the flag stays false. The order info read here is used again for LabelCnt
			// below.
			if (m_ManageOrderData.selectOrder_InfoToStruct(orderData.orderData.Order_ID, out XMLOrder_Info))
			{
				//この記述時点では、XMLOrderInfo⊃XMLMediaOutInfo⊃MLLabelInfo⊃XMLOutLavel固定である
				//よって、複数枚オーダで1枚目のみ使用できないデータは無いので判定せず。
				if (XMLOrder_Info.m_VMediaOut_Info.Count > 0)
				{
					if (XMLOrder_Info.m_VMediaOut_Info[0].m_VLabel_Info.Count > 0)
					{
						if (XMLOrder_Info.m_VMediaOut_Info[0].m_VLabel_Info[0].m_FOutLabelSw == 1)
						{//ラベル印刷あり
							StartJob.LabelIndexFlag = true;
						}
					}
				}
			}

			StartJob.IndexFlag = (orderData.orderData.OutIndexSw == eOnOff.ON);//インデックスSW 

			string MSGrpSrvName;
			Common.XMLACC.Piece_Info XMLPiece = new Common.XMLACC.Piece_Info();
			// Piece info comes from the first item of the first print-out entry, whatever i is, so
			// every job of the order gets the same media type and source ID.
			m_ManageOrderData.selectPiece_InfoToStruct(orderData.evtData.Order_ID, orderData.printOutImageTbl[0].item[0].Piece_ID, out MSGrpSrvName, ref XMLPiece);
			// Media type rule: when the first input media type has film attributes, the listed
			// source IDs give FILM and any other ID gives NA; with no film attributes it is
			// INPUT_QUALITY. For example, source 14 with attributes gives FILM, and source 5 with
			// attributes gives NA.
			if (XMLPiece.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count != 0)
			{
				switch (XMLPiece.m_FInput_Src_ID)
				{
					case 0:
					case 1:
					case 2:
					case 3:
					case 14:
					case 19:
					case 36:
					case 100:
						StartJob.MediaType = E_MEDIA_TYPE.MEDIATYPE_FILM;
						break;
					default:
						StartJob.MediaType = E_MEDIA_TYPE.MEDIATYPE_NA;
						break;
				}
			}
			else
			{
				StartJob.MediaType = E_MEDIA_TYPE.MEDIATYPE_INPUT_QUALITY;
			}

			StartJob.priority = (int)orderData.orderData.priority;
			StartJob.IsTestPrint = false;
			StartJob.ezlab.MediaSrv = orderData.orderData.OutMediaServiceName;
			StartJob.ezlab.MediaCnt = orderData.orderData.OutMediaRept.ToString();
			StartJob.ezlab.MediaGrp = (orderData.dispData.mediaGroup == eOpeScreenOrderMediaGroup.ON) ? "1" : "0";
			// LabelCnt is the first label repeat count as text, but only when the media group is
			// ON and every nested list is non-empty; otherwise it is "0". For example, group ON
			// with OutLabelRept [3] gives "3", and group OFF gives "0" whatever the label data.
			StartJob.ezlab.LabelCnt = ((orderData.dispData.mediaGroup == eOpeScreenOrderMediaGroup.ON) &&
				(XMLOrder_Info.m_VMediaOut_Info.Count > 0) &&
				(XMLOrder_Info.m_VMediaOut_Info[0].m_VLabel_Info.Count > 0) &&
				(XMLOrder_Info.m_VMediaOut_Info[0].m_VLabel_Info[0].m_VOutLabelRept.Count > 0))
				? XMLOrder_Info.m_VMediaOut_Info[0].m_VLabel_Info[0].m_VOutLabelRept[0].ToString()
				: "0";

			XMLOrder_Info = null;
			// The printer profile defaults to the shared one from the common XML. It is replaced
			// by the order's first profile when the order has one, and CmsData then gives the CMS
			// flag for this entry's printer address.
			PRINTERPROFILEINFOXML printProfileXml = CCommonPRINTERPROFILEINFOxml.printerProfileXml;
			if (m_ManageOrderData.selectOrder_InfoToStruct(orderData.orderData.Order_ID, out XMLOrder_Info))
			{
				if (XMLOrder_Info.m_VPRINTERPROFILEINFOXML != null && 0 < XMLOrder_Info.m_VPRINTERPROFILEINFOXML.Count)
				{
					printProfileXml = XMLOrder_Info.m_VPRINTERPROFILEINFOXML[0];
				}
			}
			ZENROTIX.OutImageCreate.CmsData cmsData = new ZENROTIX.OutImageCreate.CmsData(printProfileXml);
			StartJob.PrinterCmsFlag = cmsData.GetPrinterCmsFlag(orderData.printOutImageTbl[i].ipAddress);

			//両面印刷オーダかつ両面印刷データがあるとき
			if (orderData.orderData.DuplexPrintingInfo.Count > 0)
			{
				//両面印刷データを取得する
				StartJob.IsDuplexPrinting = true;
				StartJob.Collate = (orderData.orderData.DuplexPrintingInfo[0].Sorting == CommonDefinitions.Sorting_0) ?
					CommonDefinitions.Collate_Off : CommonDefinitions.Collate_On;
				StartJob.DuplexPrintingCopyNum = XMLPrint_CH_Settings.m_FPrint_Setting.m_FOutPrintCount;
			}

			// Source ID 150 overrides the collate choice made above. With option settings, Collate
			// is set true when sorting is not Sorting_0 and otherwise keeps its earlier value;
			// with no option settings it is false. The copy count is set here even when the order
			// is not duplex.
			if (XMLPiece.m_FInput_Src_ID == 150)
			{
				if (0 < XMLPrint_CH_Settings.m_VOption_Setting.Count)
				{
					//[CSP0BCH-179]ソータが有効であれば、Trueで設定する
					if (XMLPrint_CH_Settings.m_VOption_Setting[0].m_FSorting != CommonDefinitions.Sorting_0)
					{
						StartJob.Collate = true;
					}
				}
				else
				{
					StartJob.Collate = false;
				}
				//[CSP0BSP-327]MlogにSP出力のコピー数を設定する
				StartJob.DuplexPrintingCopyNum = XMLPrint_CH_Settings.m_FPrint_Setting.m_FOutPrintCount;
			}
			//[CSP0BSP-351]添付書類出力ジョブ作成フラグ
			StartJob.IsFADJob = orderData.orderData.IsFAD;
			//[CSP0BSP-433]ラベル＋インデックスオーダーの印刷ジョブ作成フラグ
			if (orderData.orderData.IsLabelIndexOrder)
			{
				StartJob.LabelIndexFlag = true;
			}

			//▼EzLab向け処理
			if (Common.RunningMode.IsEZLabMode())
			{
				//▼デバイス情報取得設定
				StartJob.ezlab.IsEZLabIn = orderData.acquireTbl[0].IsEZLabIn;//EzLab情報取込み
				StartJob.ezlab.EZLabInXMLFilePath = orderData.acquireTbl[0].EZLabInXMLFilePath;//EZLab向け対応_[EX0H3Z]EZLab固有の情報取込み
				StartJob.ezlab.Device = orderData.orderData.Src_Host_Name;
				if (orderData.orderData.OutIndexSw == eOnOff.ON && CCommonConfigXml.configXml.m_VEZLab_Settings[0].m_FEZLab_Output_Setting.m_FsMakeIndexType == 1)
				{
					StartJob.ezlab.IndexSheet = XMLPrint_CH_Settings.m_FIndex_Print_Setting.m_FOutIndexCount;
				}
				else
				{
					StartJob.ezlab.IndexSheet = 0;
				}

				//03-15追加 [CH0H9Z]
				if (orderData.orderData.EzLabOutMediaSW == 1)
				{
					Order_Info XMLOrderInfo;
					m_ManageOrderData.selectOrder_InfoToStruct(orderData.evtData.Order_ID, out XMLOrderInfo);
					StartJob.ezlab.CDOutput = orderData.orderData.OutMediaRept;
					StartJob.ezlab.CDAuthoringDevice = orderData.orderData.OutMediaServiceName;
					if (XMLOrderInfo.m_VMediaOut_Info.Count > 0)
					{
						if (XMLOrderInfo.m_VMediaOut_Info[0].m_VLabel_Info.Count > 0)
						{
							if (XMLOrderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_FOutLabelSw == 1)
							{//ラベル印刷あり
								if (XMLOrderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_VOutLabelRept.Count > 0)
								{//ラベル枚数データ有り
									StartJob.ezlab.CDIndexSheet = XMLOrderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_VOutLabelRept[0];
								}
							}
						}
					}
				}
				else
				{//06-01 客先稼働から追加.MediaをEzLabで出力しないのにMedia枚数が入っていたため対応
					StartJob.ezlab.CDOutput = 0;
					StartJob.ezlab.CDIndexSheet = 0;
					if (!Common.CCommonConfigXml.IsControllerMediaMode())
					{
						StartJob.ezlab.CDAuthoringDevice = orderData.orderData.OutMediaServiceName;
					}
				}

				//**** 通信処理③：一枚ごとの出力に必要に出力情報 ****
				m_OrderLog.LogToMemory(3, String.Format("[{0}]StartOutJob送信(EZLab)", orderData.orderData.Order_No_Disp));
				OD4EZLab_StartOutJob(StartJob);
				//**** 通信処理③：一枚ごとの出力に必要に出力情報 ****
			}
			//▲EzLab向け処理
			else
			{
				//▼通常のStartOutjob送信処理
				StartJob.IsPauseJobFlg = orderData.dispData.status_Proc == eOpeScreenOrderStatus.PAUSE;
				StartJob.PrinterSettingExOrder = string.Empty;
				if (0 < XMLPrint_CH_Settings.m_VPrinterEx_Setting.Count)
				{
					if (0 < XMLPrint_CH_Settings.m_VPrinterEx_Setting[0].m_VPrinterEx_Order_Path.Count)
					{
						StartJob.PrinterSettingExOrder = XMLPrint_CH_Settings.m_VPrinterEx_Setting[0].m_VPrinterEx_Order_Path[0];
					}
				}

				if (RunningMode.IsEZSMMode())
				{
					// The paper length has to be on StartJob before the EZSM send, because the
					// sender receives the job as it stands at that point.
					MainControl.SetSpPrintPaperLength(ref StartJob, orderData, wholeData, m_ManageOrderData);

					//**** 通信処理③：StartOutJob送信 ****
					OD4EZSM_StartOutJob(StartJob, wholeData);
					//**** 通信処理③：StartOutJob送信 ****
				}
				else
				{
					//**** 通信処理③：StartOutJob送信 ****
					OD4P_StartOutJob(StartJob, wholeData, orderData);
					//**** 通信処理③：StartOutJob送信 ****
				}
				//▲通常のStartOutjob送信処理
			}

			StartJob.SorterNum = orderData.orderData.SorterNum;

			return orderData;
		}
		#endregion


		#region プログレスバー制御
		/// <summary>
		/// プリントプログレスバーの値加算
		/// </summary>
		/// <param name="orderData">オーダー情報</param>
		private void setPrintProgressBarValue(ref tOrderData orderData)
		{
			//値設定
			orderData.dispData.PRINT.value++;
			//値の異常チェック
			if (orderData.dispData.PRINT.value >= orderData.dispData.PRINT.maxValue)
			{
				//最大値以上の場合は、最大値の一つ手前の値を設定
				orderData.dispData.PRINT.value = orderData.dispData.PRINT.maxValue - 1;
			}
		}

		/// <summary>
		/// プリントプログレスバーの最大値加算
		/// </summary>
		/// <param name="orderData">オーダー情報</param>
		private void setPrintProgressBarMaxValue(ref tOrderData orderData)
		{
			//オーダー情報のコマ数
			Int32 ordCnt = (Int32)orderData.orderData.TotalFrameCount;
			//プリント数
			Int32 printCnt = 0;
			// The print count is the total number of items across all print-out entries. It is
			// compared with the order's frame count, which can be lower or higher, for example
			// after a change from two films to one or when index output is added.
			for (int i = 0; i < orderData.printOutImageTbl.Count; i++)
			{
				printCnt += orderData.printOutImageTbl[i].item.Count;
			}
			// The maximum is twice the larger of the two counts. For example, 5 frames and 7 print
			// items give 14; 9 frames and 7 items give 18.
			if (ordCnt > printCnt)
			{//通常オーダー
				orderData.dispData.PRINT.maxValue = ordCnt * 2;
			}
			else
			{//フィルム２枚から１枚に変更する時と、インデックス出力がある場合
				orderData.dispData.PRINT.maxValue = printCnt * 2;
			}
		}
		#endregion

		#region
		/// <summary>
		/// 管理テーブルの印刷中状態アイテムのステータスをcomplete状態に更新、DB上では印刷完了状態に更新
		/// </summary>
		private void updatePrintListItemState(EventMessageCompletePrint event305D, ref tOrderData orderData, ePrintItemState state)
		{
			// For each OutInfo entry, every printTbl item with the event's Job_ID and that
			// Print_No gets the given state. The loop sets every match, not only the first.
			for (int i = 0; i < event305D.OutInfo.Length; i++)
			{
				uint print_No = (uint)event305D.OutInfo[i].Print_No;
				uint jodID = event305D.Job_ID;
				uint printedNum = event305D.OutInfo[i].uiOutCnt;
				//プリントデータ
				if (orderData.printTbl.Count > 0)
				{
					for (int k = 0; k < orderData.printTbl.Count; k++)
					{
						if (orderData.printTbl[k].Job_ID == jodID && orderData.printTbl[k].item.Count > 0)
						{
							for (int m = 0; m < orderData.printTbl[k].item.Count; m++)
							{
								if (orderData.printTbl[k].item[m].Print_No == print_No)
								{
									// EZLabで2週目は2枚目アイテム。
									// EZLab以外で2週目(50000番台)は、どこでITEM更新しているか不明。(50000番台アイテムは未作成)
									orderData.printTbl[k].item[m].state = state;
								}
							}
						}
					}

					//インデックスアイテムの更新
					if (20000 <= print_No)
					{
						// Index entries are marked COMPLETION whatever state was passed in. This
						// step is reached only when printTbl is non-empty and Print_No is 20000 or
						// more, and it matches Index_ID against Print_No.
						if (orderData.indexState.Count > 0)
						{
							for (int j = 0; j < orderData.indexState.Count; j++)
							{
								if (orderData.indexState[j].Index_ID == print_No)
								{
									orderData.indexState[j].state = eIndexState.COMPLETION;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// プリントコマ数を更新
		/// </summary>
		private void updatePrintNum(EventMessageCompletePrint event305D, tOrderData orderData, ref tWholeData wholeData)
		{
			// ret records whether this OutInfo entry was counted against a matched printTbl item.
			// Entries left unmatched are handled by the range checks further down.
			for (int i = 0; i < event305D.OutInfo.Length; i++)
			{
				Boolean ret = false;
				uint print_No = (uint)event305D.OutInfo[i].Print_No;
				uint jobID = event305D.Job_ID;
				uint printedNum = event305D.OutInfo[i].uiOutCnt;

				//プリントデータ
				if (orderData.printTbl.Count > 0)
				{
					for (int k = 0; k < orderData.printTbl.Count; k++)
					{
						if (orderData.printTbl[k].Job_ID == jobID && orderData.printTbl[k].item.Count > 0)
						{
							for (int m = 0; m < orderData.printTbl[k].item.Count; m++)
							{
								if (orderData.printTbl[k].item[m].Print_No == print_No)
								{//Print_Noで一致
									// Print_No 32000 to 35000 inclusive is never counted here, so
									// it falls to the fallback below. For example, 33000 is
									// counted there as a label index, while 31000 matched here
									// sets ret and is not counted twice.
									if (!((32000 <= print_No) && (print_No <= 35000)))
									{//[CH0BEZ-016] 修正
										// A zero count leaves ret false, and the fallback also
										// skips zero counts, so nothing is added.
										if (printedNum > 0)
										{
											ret = true;
											//[CSP0BFV-187] 修正
											if (Common.RunningMode.IsEZLabMode())
											{
												bool orderCounterCorrespondValid = false;
												// In EzLab mode the counters are skipped in two
												// cases: print off, index off and media on; or print
												// off, index on, media on with Print_No below 20000.
												// ret is still true then, so the fallback does not
												// count these entries either.
												if (orderData.orderData.EzLabOutPrintSW == 0 && orderData.orderData.OutIndexSw == eOnOff.OFF && orderData.orderData.EzLabOutMediaSW == 1)
												{//Print 出力なし, インデックス出力なし, Media出力あり
													//2拠点目が未作成、仕様的には困るものではない。
												}
												else if (orderData.orderData.EzLabOutPrintSW == 0 && orderData.orderData.OutIndexSw == eOnOff.ON && orderData.orderData.EzLabOutMediaSW == 1 && print_No < 20000)
												{//Print 出力なし, インデックス出力あり, Media出力あり
													//2週目の通常紙カウンタの更新は行わない
												}
												else
												{
													orderCounterCorrespondValid = true;
												}

												if (orderCounterCorrespondValid)
												{
													m_ManageOrderData.UpdateDailyCounter((int)printedNum);
													m_ManageOrderData.UpdatePaperCounter(orderData.evtData.Order_ID, orderData.printTbl[k].item[m].PaperName, (int)printedNum);
													m_ManageOrderData.UpdatePrinterCounter(orderData.evtData.Order_ID, orderData.printTbl[k].Custom_MachineTypeName, (int)printedNum);
													orderData.printTbl[k].item[m].PrintedNum += printedNum;
												}
											}
											else
											{
												m_ManageOrderData.UpdateDailyCounter((int)printedNum);
												m_ManageOrderData.UpdatePaperCounter(orderData.evtData.Order_ID, orderData.printTbl[k].item[m].PaperName, (int)printedNum);
												m_ManageOrderData.UpdatePrinterCounter(orderData.evtData.Order_ID, orderData.printTbl[k].Custom_MachineTypeName, (int)printedNum);
												orderData.printTbl[k].item[m].PrintedNum += printedNum;
											}
											//[CPWMLS-193] 客先稼働後のモデルチェンが行われていない問題を修正
											if (orderData.printTbl[k].item[m].Print_No < 20000)
											{//通常、予備
												uint chs_No = orderData.printTbl[k].item[m].CHSID;
												int ChangePrinterNormalPrintCountIndex = GetChangePrinterNormalPrintCountIndex(ref orderData, chs_No);
												switch (orderData.printTbl[k].item[m].PrintSize)
												{
													case (uint)ePrintSize.C_SIZE:
														orderData.orderData.changePrinterManagement.ChangePrinterNormalPrintCount[ChangePrinterNormalPrintCountIndex].totalNormalPrintedNum_C += printedNum;
														break;
													case (uint)ePrintSize.P_SIZE:
														orderData.orderData.changePrinterManagement.ChangePrinterNormalPrintCount[ChangePrinterNormalPrintCountIndex].totalNormalPrintedNum_P += printedNum;
														break;
													default:
														orderData.orderData.changePrinterManagement.ChangePrinterNormalPrintCount[ChangePrinterNormalPrintCountIndex].totalNormalPrintedNum_H += printedNum;
														break;
												}
											}

											// indexPrintTblOld keeps one record per job for index
											// items 20000 to 24999. The first completion adds the
											// whole printTbl entry. Later, an item in the same
											// job's record with the same Print_No is replaced. If
											// the job is found but no item matches, nothing is
											// added; if no record has the job, the entry is
											// appended.
											if ((20000 <= orderData.printTbl[k].item[m].Print_No) && (orderData.printTbl[k].item[m].Print_No < 25000))
											{//Index
												if (orderData.orderData.changePrinterManagement.indexPrintTblOld.Count == 0)
												{
													orderData.orderData.changePrinterManagement.indexPrintTblOld.Add(orderData.printTbl[k]);
												}
												else
												{
													bool find = false;
													bool print_NoLookup = false;
													for (int jj = 0; jj < orderData.orderData.changePrinterManagement.indexPrintTblOld.Count; jj++)
													{
														if (orderData.orderData.changePrinterManagement.indexPrintTblOld[jj].Job_ID == orderData.printTbl[k].Job_ID)
														{
															find = true;
															for (int iii = 0; iii < orderData.orderData.changePrinterManagement.indexPrintTblOld[jj].item.Count; iii++)
															{
																if (orderData.orderData.changePrinterManagement.indexPrintTblOld[jj].item[iii].Print_No == orderData.printTbl[k].item[m].Print_No)
																{//Print_Noで一致
																	orderData.orderData.changePrinterManagement.indexPrintTblOld[jj].item[iii] = orderData.printTbl[k].item[m];
																	print_NoLookup = true;
																	break;
																}
															}
															if (print_NoLookup)
															{
																break;
															}
														}
													}
													if (!find)
													{
														orderData.orderData.changePrinterManagement.indexPrintTblOld.Add(orderData.printTbl[k]);
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
				if (!ret)
				{
					if (printedNum > 0)
					{
						// Label index counts go to the order's label index paper and printer
						// names, and to both label index totals.
						if (30000 <= print_No && print_No <= 34999)
						{//[CH0LBZ-178]ラベルインデックスコマ数を加算する
							m_ManageOrderData.UpdateDailyCounter((int)printedNum);
							m_ManageOrderData.UpdatePaperCounter(orderData.evtData.Order_ID, orderData.orderData.labelIndexPaper, (int)printedNum);
							m_ManageOrderData.UpdatePrinterCounter(orderData.evtData.Order_ID, orderData.orderData.labelIndexPrinter, (int)printedNum);
							orderData.orderData.LabelIndexPrintedNum += printedNum;
							orderData.orderData.changePrinterManagement.totalLabelIndexPrintedNum += printedNum;
						}
						//*** Price Image ***//
						else if (35000 <= print_No && print_No <= 39999)
						{
							// Price image counts use the paper and machine of the first
							// PriceImageData entry with the same Order_ID. With no such entry, no
							// counter changes.
							for (int loop = 0; loop < wholeData.PriceImageData.Count; loop++)
							{
								if (orderData.evtData.Order_ID == wholeData.PriceImageData[loop].Order_ID)
								{
									m_ManageOrderData.UpdateDailyCounter((int)printedNum);
									m_ManageOrderData.UpdatePaperCounter(orderData.evtData.Order_ID, wholeData.PriceImageData[loop].PaperName, (int)printedNum);
									m_ManageOrderData.UpdatePrinterCounter(orderData.evtData.Order_ID, wholeData.PriceImageData[loop].MachineName, (int)printedNum);
									break;
								}
							}
						}
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// Returns the position of the normal print count entry for a CHSID, adding a new entry
		/// when none exists, so the caller's index is always in range. If several entries share the
		/// CHSID, the last one wins. With an empty list the method adds an entry and returns 0.
		/// </summary>
		private static int GetChangePrinterNormalPrintCountIndex(ref tOrderData orderData, UInt32 iCHSID)
		{
			int index = 0;
			bool findIndexData = false;

			// 既存データ更新
			for (int count = 0; count < orderData.orderData.changePrinterManagement.ChangePrinterNormalPrintCount.Count; count++)
			{
				if (iCHSID == orderData.orderData.changePrinterManagement.ChangePrinterNormalPrintCount[count].CHSID)
				{
					index = count;
					findIndexData = true;
				}
			}

			// 見つからないなら新規追加
			if (!findIndexData)
			{
				orderData.orderData.changePrinterManagement.ChangePrinterNormalPrintCount.Add(new CChangePrinterNormalPrintCount(iCHSID));
				index = orderData.orderData.changePrinterManagement.ChangePrinterNormalPrintCount.Count - 1;
			}

			return index;
		}
	}
}
