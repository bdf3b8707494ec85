/*
 * Runs the label index printing step of the order state machine and then decides how that step
 * ends. ProcLabelIndexPrint is the entry point: a cancel marker in listOrderIDs sends it to
 * ProcLabelIndexPrint_Cancel; otherwise it moves the order to waiting for a job response, reuses
 * or starts a print job on the label index printer, and has ProcPrintReqLabelIndex send one output
 * image request per matching entry. The print channel price sheet setting then picks the next
 * step: send END_JOB through the two End helpers, wait for the price sheet, or check for print
 * end. printTbl is the shared state, holding job IDs, printer IPs and the EndJobCommand flags that
 * the End helpers read and set. Device calls go to EZLab, EZSM or the default interface depending
 * on the running mode.
 */
using System;
using System.Collections.Generic;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.DB.manageOrder;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.Common;
using ZENROTIX.OutImageCreate;
using ZENROTIX.OutDeviceIf;

namespace ZENROTIX.Controller.ManageOrder
{
	public partial class OrderStateMachine
	{
		/// <summary>
		/// LabelIndex 的打印
		/// </summary>
		/// <param name="orderData"></param>
		/// <param name="wholeData"></param>
		/// <returns></returns>
		private tOrderData ProcLabelIndexPrint( tOrderData orderData, tWholeData wholeData )
		{
			//****************LOG*****************
			m_OrderLog.LogToMemory( 3, String.Format( "[{0}]ProcLabelIndexPrint() Start", orderData.orderData.Order_No_Disp) );
			// The cancel marker is read from the first list entry, so listOrderIDs must hold at
			// least one element when this method is called.
			if ( orderData.listOrderIDs[0] == "LABELINDEX_CANCEL")
			{
				// The cancel path sets the completion marker and the next state itself, so the
				// method returns at once and none of the job start or print request steps below
				// run.
				orderData = ProcLabelIndexPrint_Cancel( orderData );
				return orderData;
			}

			m_OrderLog.LogToMemory( 3, "[ORDER_STATE_PRINT]orderData.listOrderIDs[0]==[" + orderData.listOrderIDs[0] + "] : strLabelIndexPrinterIpAdress=" + orderData.strLabelIndexPrinterIpAdress );

			//x状态改变

			changeState( 3, 2, eOrderState.PRINT_PRINTING_WAIT_JOB_RESPONSE, ref orderData );

			// ============================================================
			//    Printer_CH_SETTING 参照
			// ============================================================
			PrintCH_Settings printCHData =new PrintCH_Settings();
			// The same print channel settings are used twice below: the first printer extension
			// path feeds the start job, and the price sheet setting chooses how this step ends.
			m_ManageOrderData.selectPrintCH_SettingsToStruct( orderData.orderData.Order_ID, ref printCHData );

			// ============================================================
			//    Start_Job_ID 控制(采番)
			//	orderData.printOutImageTbl[0].Job_ID は、中飛ばし分
			// ============================================================
            uint currentJobID = orderData.printTbl[0].Job_ID + 11;
			// currentJobID starts at the first printTbl Job_ID plus 11. The loop may replace it
			// with an existing job. For example, if printTbl[0].Job_ID is 100 and no job is found,
			// the value becomes 112 after the increment before the start job.
			bool bJobIDChk = false;
			// Looks for an output image entry on the label index printer whose Job_ID also appears
			// in printTbl. The break only leaves the inner loop, so if several entries match, the
			// last one found sets currentJobID.
			for(int nidx=0; nidx<orderData.printOutImageTbl.Count; nidx++)
			{
				if( orderData.printOutImageTbl[nidx].ipAddress == orderData.strLabelIndexPrinterIpAdress )
				{
					for(int nidx2=0; nidx2<orderData.printTbl.Count; nidx2++)
					{
						if( orderData.printOutImageTbl[nidx].Job_ID == orderData.printTbl[nidx2].Job_ID )
						{
							currentJobID = orderData.printOutImageTbl[nidx].Job_ID;
							bJobIDChk = true;
							break;
						}
					}
				}
			}
			// A new job is started only when no existing job on the label index printer was found.
			// Otherwise the print request below reuses that job ID.
			if( bJobIDChk == false )
			{
				//2010/06/02 for(DRコンポ対応) Here.
				try
				{
					// The ID is incremented even if a later step fails, and that incremented value
					// is still passed to ProcPrintReqLabelIndex.
					currentJobID++;
					//印刷开始
					OutDeviceIf.OutDeviceIf.T_START_JOB startJobData = new OutDeviceIf.OutDeviceIf.T_START_JOB();
					startJobData.Order_No_Disp = orderData.dispData.Order_No_Disp;
					startJobData.priority = ((int)(orderData.orderData.priority));
					m_OrderLog.LogToMemory(3, string.Format("[{0}] 問題点 05811 調査  " +
						"ProcLabelIndexPrint()  orderData.orderData.priority : {1}, " +
						"orderData.dispData.priority : {2}", orderData.orderData.Order_No_Disp,
						orderData.orderData.priority, orderData.dispData.priority));
					startJobData.Job_ID = currentJobID;
					startJobData.Order_ID = orderData.orderData.Order_ID;
					startJobData.printChStruct = printCHData;
					startJobData.ipAddr = orderData.strLabelIndexPrinterIpAdress;

					//直ちに(先送り)なら true
					if (orderData.dispData.priority == eOpeScreenOrderPriority.Normal)
					{
						// Only the Normal screen priority sends the job as immediate. Every other
						// priority value gives false.
						startJobData.immediate = true;
					}
					else
					{
						startJobData.immediate = false;
					}

					//FV1232375：SPの機種設定ファイル対応
					Order_Info printOrderData;
					PRINTERPROFILEINFOXML printerProfileXmlData;
					// Takes the printer profile from the order's own list when that list has at
					// least one entry. Otherwise it uses the common profile. The profile is used
					// only to work out the CMS flag for the label index printer's IP.
					if (m_ManageOrderData.selectOrder_InfoToStruct(orderData.orderData.Order_ID, out printOrderData))
					{
						if ((printOrderData.m_VPRINTERPROFILEINFOXML != null) &&
							(0 < printOrderData.m_VPRINTERPROFILEINFOXML.Count))
						{
							printerProfileXmlData = printOrderData.m_VPRINTERPROFILEINFOXML[0];
						}
						else
						{
							printerProfileXmlData = CCommonPRINTERPROFILEINFOxml.printerProfileXml;
						}
					}
					else
					{
						printerProfileXmlData = CCommonPRINTERPROFILEINFOxml.printerProfileXml;
					}
					//次世代CMS対応（印刷のOutDeviceIF引数にフィルム厚/仮想光源ID追加）
					CmsData cmsDataClass = new CmsData(printerProfileXmlData);
					startJobData.PrinterCmsFlag = cmsDataClass.GetPrinterCmsFlag(orderData.strLabelIndexPrinterIpAdress);

					// ============================================================
					//    印刷シート処理
					// ============================================================
					Order_Info order_Info;
					// Everything else for the start job depends on this lookup. If it fails, no
					// start job is sent and printTbl gets no new entry.
					if (m_ManageOrderData.selectOrder_InfoToStruct(orderData.orderData.Order_ID, out order_Info))
					{
						// These first-element reads assume each list is non-empty. An empty list
						// throws, and the catch below logs the exception and lets processing
						// continue.
						startJobData.CopyNum = (int)(order_Info.m_VMediaOut_Info[0].m_VLabel_Info[0].m_VOutLabelRept[0]);
						startJobData.LabelIndexFlag = true;//作成物印刷
						startJobData.IndexFlag = false;//コンタクトシート
						startJobData.IsTestPrint = false;//テスト印刷

						//	プリント枚数を求める
						Piece_Info piece_Info = new Piece_Info();
						string	sDummy;
						// The piece information comes from the first item of the first output
						// image entry and is used only to choose the media type.
						m_ManageOrderData.selectPiece_InfoToStruct(orderData.evtData.Order_ID, orderData.printOutImageTbl[0].item[0].Piece_ID, out sDummy, ref piece_Info);

						//FV1232375：SPの機種設定ファイル対応
						if (0 != piece_Info.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count)
						{
							switch(piece_Info.m_FInput_Src_ID)
							{
								case (uint)eINPUT_SRC_ID._12G_135:
								case (uint)eINPUT_SRC_ID.SUPER135:
								case (uint)eINPUT_SRC_ID._16_135:
								case (uint)eINPUT_SRC_ID._16_135_ALL:
								case (uint)eINPUT_SRC_ID.RECORD_LESS:
								case (uint)eINPUT_SRC_ID.HOSIDEGREE35_65:
								case (uint)eINPUT_SRC_ID.HOSIDEGREE62_115:
								case (uint)eINPUT_SRC_ID.LINK_READER_124_240:
									{
										startJobData.MediaType = E_MEDIA_TYPE.TYPE135;
										break;
									}
								default:
									{
										startJobData.MediaType = E_MEDIA_TYPE.TYPE120;
										break;
									}
							}
						}
						else
						{
							startJobData.MediaType = E_MEDIA_TYPE.TYPE_OTHER;
						}

						//DP印刷指示用
						startJobData.IsPauseJobFlg = false;//高速連続指定なしに設定

						//	排紙先
						startJobData.PrinterSettingExOrder = string.Empty;
						// The exit tray path is the first order path of the first printer
						// extension setting. It stays empty when either list is empty.
						if (printCHData.m_VPrinterEx_Setting.Count > 0 &&
							printCHData.m_VPrinterEx_Setting[0].m_VPrinterEx_Order_Path.Count > 0)
						{
							startJobData.PrinterSettingExOrder =
								printCHData.m_VPrinterEx_Setting[0].m_VPrinterEx_Order_Path[0];
						}

						//********両面指示
						if (orderData.orderData.DuplexPrintingInfo.Count > 0)
						{
							// Duplex is turned on whenever duplex info exists. A Sorting value of
							// 0 turns collation off and any other value turns it on. The copy
							// count is fixed at 1.
							startJobData.IsDuplexPrinting = true;
							if (orderData.orderData.DuplexPrintingInfo[0].Sorting == 0)
							{
								startJobData.Collate = false;
							}
							else
							{
								startJobData.Collate = true;
							}

							startJobData.DuplexPrintingCopyNum = 1;	//ページ数なので、イメージはできていない
						}
						//FAD：画面フィルム速デジータルサービス対応
						startJobData.IsFADJob = orderData.orderData.IsFAD;
						// EZLab is checked before EZSM, so if both modes report true the EZLab
						// route wins. The default route takes the order data as well.
						if (RunningMode.IsEZLabMode())	//EZLab時
						{
							//EZLab受注時情報
							startJobData.ezlab.IsEZLabIn = orderData.acquireTbl[0].IsEZLabIn;
							startJobData.ezlab.EZLabInXMLFilePath = orderData.acquireTbl[0].EZLabInXMLFilePath;
							startJobData.ezlab.Device = orderData.orderData.Src_Host_Name;

							//EZLab CD-R 出力時情報
							startJobData.ezlab.IndexSheet = (uint)0;
							// Only the memory output flag fills the CD fields. The CD index sheet
							// count is copied only when the first label entry is switched ON and
							// has a repeat value.
							if (orderData.orderData.EzLabOutMediaSW == (uint)eEzlabMemoryFlag.Memory)
							{
								// Reloads Order_Info into the same variable, so the checks that
								// follow read this fresh copy.
								m_ManageOrderData.selectOrder_InfoToStruct(orderData.evtData.Order_ID, out order_Info);
								startJobData.ezlab.CDOutput = orderData.orderData.OutMediaRept;
								startJobData.ezlab.CDAuthoringDevice = orderData.orderData.OutMediaServiceName;
								if (order_Info.m_VMediaOut_Info.Count > 0 &&
									order_Info.m_VMediaOut_Info[0].m_VLabel_Info.Count > 0 &&
									order_Info.m_VMediaOut_Info[0].m_VLabel_Info[0].m_FOutLabelSw == (uint)eOnOff.ON &&
									order_Info.m_VMediaOut_Info[0].m_VLabel_Info[0].m_VOutLabelRept.Count > 0)
								{
									startJobData.ezlab.CDIndexSheet = order_Info.m_VMediaOut_Info[0].m_VLabel_Info[0].m_VOutLabelRept[0];
								}
							}
							else
							{
								// Outside memory output, both CD counts are zero. The authoring
								// device is still passed unless controller media mode is active.
								startJobData.ezlab.CDOutput = 0;
								startJobData.ezlab.CDIndexSheet = 0;
								if (CCommonConfigXml.IsControllerMediaMode() == false)
								{
									startJobData.ezlab.CDAuthoringDevice = orderData.orderData.OutMediaServiceName;
								}
							}

							m_OrderLog.LogToMemory(3, string.Format("[{0}]StartOutJob送信(EZLab)", orderData.orderData.Order_No_Disp));

							//印刷開始
							OD4EZLab_StartOutJob(startJobData);
						}
						else if (RunningMode.IsEZSMMode())	//EZSM時
						{
							//paper_Info.m_FPaper_Size_LFlag が判定できない（=0）
							//（従来と異なる紙サイズ定義の為）ので、上流処理で出力用紙長を設定している
							MainControl.SetSpPrintPaperLength( ref startJobData, orderData, wholeData, m_ManageOrderData );

							// 印刷開始(EZSM)
							OD4EZSM_StartOutJob( startJobData, wholeData );
						}
						else
						{
							// 印刷開始
							OD4P_StartOutJob( startJobData, wholeData, orderData );
						}

						//イメージが出力できなかった等で印刷指示に失敗した時のことを考えて
						//どうやって印刷データが出力されたかの確認が必要
						bool chk = false;
						// Adds the job to printTbl with its printer IP if the device call did not
						// already record it. This lets the END_JOB helpers find the job later.
						for ( int i = 0; i < orderData.printTbl.Count; i++ )
						{
							if (orderData.printTbl[i].Job_ID == startJobData.Job_ID)
							{
								chk = true;
							}
						}
						if ( chk == false )
						{
							orderData.printTbl.Add( new tOrderDataPrint( startJobData.Job_ID, startJobData.ipAddr ) );
						}
					}
				} 
				catch (Exception errEx)
				{
					// The exception is logged with its stack trace and not rethrown. Control goes
					// on to the print request with the current currentJobID.
					m_OrderLog.LogToMemory(0, "Exception : LabelIndex in OrderStateMachine StartJob");
					m_OrderLog.LogToMemory(0, errEx.Message + " : " + errEx.GetType());
					CCommonLog.putLogStackTrace( m_OrderLog, errEx.StackTrace );
				}
			}// Here.

			// ============================================================
			//	印刷依頼(LABEL_INDEX)
			// ============================================================
			ProcPrintReqLabelIndex( ref orderData, orderData.listOrderIDs, orderData.listJobIDs,
											orderData.listPrintNumbers, currentJobID );

			// This point is reached whether the start job ran, was skipped, or failed inside the
			// try block.
			m_OrderLog.LogToMemory( 3, "[ORDER_STATE_PRINT]ProcPrintReqLabelIndex() passed." );


			// ============================================================
			//    プライスシート
			// ============================================================
			if ( printCHData.m_VPricingSheetPrintSetting.Count > 0 )
			{
				// With a price sheet setting, a switch value of 0 ends the jobs now. A nonzero
				// switch ends them only if the first price entry is DISP_CANCEL, and otherwise
				// waits in PRINT_WAIT_PRICESHEET. With no price entries at all, it also waits.
				m_OrderLog.LogToMemory( 3, "[ORDER_STATE_PRINT]printCHData.m_VPricingSheetPrintSetting.Count > 0.");
				if ( printCHData.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw == 0 )
				{
					m_OrderLog.LogToMemory( 3, "[ORDER_STATE_PRINT]printCHData.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw==0." );
					// SetEndNhf runs first and marks the label index printer's jobs as ended.
					// SetAllEndNhf then sends END_JOB only to the printTbl entries still unmarked,
					// so each job gets one END_JOB from this pair.
					ProcLabelIndexPrint_SetEndNhf( orderData );
					ProcLabelIndexPrint_SetAllEndNhf( orderData );
				}
				else if ( orderData.PricePrint.Count > 0 )
				{
					if ( orderData.PricePrint[0].state == ePriceState.DISP_CANCEL )
					{
						m_OrderLog.LogToMemory( 3, "[ORDER_STATE_PRINT]printCHData.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw==0." );

						//x End_Job 送信
						ProcLabelIndexPrint_SetEndNhf( orderData );
						// Ending the jobs here, and not moving to the price sheet state, keeps a
						// display-cancelled price sheet from changing the order state.
						ProcLabelIndexPrint_SetAllEndNhf( orderData );
						//DisplayCancelしている場合は、プライスの状態をDISP_CANCELにすると、線Endに入ってしまうので処理を飛ばす
					}
					else
					{
						m_OrderLog.LogToMemory( 3, "[ORDER_STATE_PRINT]printCHData.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw!=0(1)." );
						//x状态改变
						changeState( 3, 2, eOrderState.PRINT_WAIT_PRICESHEET, ref orderData );
					}
				}
				else
				{
					m_OrderLog.LogToMemory( 3, "[ORDER_STATE_PRINT]printCHData.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw!=0(2)." );
					//x状态改变
					changeState( 3, 2, eOrderState.PRINT_WAIT_PRICESHEET, ref orderData );
				}
			}
			else
			{
				// With no price sheet setting, the print end check is run directly.
				m_OrderLog.LogToMemory( 3, "[ORDER_STATE_PRINT]printCHData.m_VPricingSheetPrintSetting.Count !> 0." );
				//全コマ印刷なので印刷終了チェック
				chekcPrintEndMark( orderData );
			}

			// Every non-cancel path sets this marker, including the one where the start job threw.
			orderData.strOrderID = "LABELINDEX_COMPLETED";

			return orderData;
		}

		/// <summary>
		/// 对用户的操作的处理
		/// </summary>
		/// <param name="orderData"></param>
		/// <returns></returns>
		private tOrderData ProcLabelIndexPrint_Cancel(tOrderData orderData)
		{
			// The cancel path makes no start job and no print request. It only decides how to end
			// the current jobs.
			m_OrderLog.LogToMemory(3, string.Format("[{0}]ProcLabelIndexPrint_Cancel start : orderData.listOrderIDs[0]={1}",
								orderData.orderData.Order_No_Disp, orderData.listOrderIDs[0]));

			// ============================================================
			//    Printer_CH_SETTING 参照
			// ============================================================
			PrintCH_Settings printCHData = new PrintCH_Settings();
			string strOrderID = orderData.orderData.Order_ID;
			// The settings are read again here because the cancel path returns before the main
			// method reads them.
			m_ManageOrderData.selectPrintCH_SettingsToStruct( strOrderID, ref printCHData );
		
				// The completion marker is set before any END_JOB request, so it stays set even if
				// that request fails.
				orderData.strOrderID = "LABELINDEX_COMPLETED";

			// ============================================================
			//    プライスシート
			// ============================================================
			if ( printCHData.m_VPricingSheetPrintSetting.Count > 0 )
			{
				// A switch value of 0 requests END_JOB. The state moves to waiting for the job
				// response only when the request returns SUCCESS. On any other result, the state
				// is left as it was.
				if ( printCHData.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw == 0 )
				{
					if ( eRV_RequestEndJob( ref orderData ) == eReturnValue.SUCCESS )
					{
						changeState( 3, 2, eOrderState.PRINT_PRINTING_WAIT_JOB_RESPONSE, ref orderData );
					}
				}
				else
				{
					// A nonzero price sheet switch sends no END_JOB and waits for the price sheet.
					changeState( 3, 2, eOrderState.PRINT_WAIT_PRICESHEET, ref orderData );
				}
			}
			else
			{
				// With no price sheet setting, this behaves like switch value 0: END_JOB is
				// requested and the state changes only on SUCCESS.
				if ( eRV_RequestEndJob( ref orderData ) == eReturnValue.SUCCESS )
				{
					changeState( 3, 2, eOrderState.PRINT_PRINTING_WAIT_JOB_RESPONSE, ref orderData );
				}
			}

			return orderData;
		}

		/// <summary>
		/// Print_Info 参照し印刷
		/// </summary>
		/// <param name="orderData"></param>
		/// <param name="listOrderId"></param>
		/// <param name="listJobId"></param>
		/// <param name="listPrintNo"></param>
		/// <param name="jobID"></param>
		private void ProcPrintReqLabelIndex(ref tOrderData orderData, List<string> listOrderId, List<int> listJobId,
															List<int> listPrintNo, uint jobID)
		{
			// Both structures are reused across loop iterations. info is refilled by reference
			// each time, and piece_Info is refilled from piece 1 of each order.
			Print_Info info = new Print_Info();
			Piece_Info piece_Info = new Piece_Info();
			// listOrderId and listPrintNo are read with the same index as listJobId, so both must
			// be at least as long as listJobId.
			for (int i = 0; i < listJobId.Count; i++)
			{
				// Entries for other orders are skipped. When the media output device is NONE, the
				// method returns at the first such entry, so later entries are never processed.
				if (listOrderId[i] != orderData.evtData.Order_ID)
				{
					if (orderData.orderData.MediaOutDevice == (uint)eMediaOutDevice.NONE)
					{
						return;
					}
					continue;
				}

				// ============================================================
				//    Print.xml 参照
				// ============================================================
				m_ManageOrderData.selectPrintInfoOutImageLabelIndex(listOrderId[i], (uint)listJobId[i], (uint)listPrintNo[i], ref info);
				// A repeat count of 0 means there is nothing to print for this entry. The same
				// rule applies: return when the media output device is NONE, otherwise move to the
				// next entry.
				if (info.m_FPrintRept == 0)
				{
					if (orderData.orderData.MediaOutDevice == (uint)eMediaOutDevice.NONE)
					{
						return;
					}
					 continue;
				} 

				// ============================================================
				//    印刷データセット
				// ============================================================
				OutDeviceIf.OutDeviceIf.T_OUT_IMAGE Data = new OutDeviceIf.OutDeviceIf.T_OUT_IMAGE();

				// ============================================================
				//    Config.xml 参照
				// ============================================================
				CONFIGXML configData = null;
				m_ManageOrderData.selectConfigXmlToStruct( listOrderId[i], out configData );

				// ============================================================
				//    Piece_Info 参照
				// ============================================================
				string sDummy;
				// Piece 1 is used as the reference piece for the order.
				m_ManageOrderData.selectPiece_InfoToStruct(listOrderId[i], 1, out sDummy, ref piece_Info );

				// ============================================================
				//    APSFilmMag_Info 参照
				// ============================================================
				APSFilm_Mag_Info apsFilmMagData;
				// The fetched APS magazine information replaces the piece's list. The list ends up
				// empty when the lookup gives null.
				m_ManageOrderData.selectAPSFilmMagInfo(listOrderId[i], 1, out apsFilmMagData );

				// ============================================================
				//    Order_Info 参照
				// ============================================================
				Order_Info order_Info;
				m_ManageOrderData.selectOrder_InfoToStruct( listOrderId[i], out order_Info );

					//dummyAPSinfo作成
					piece_Info.m_VAPSFilm_Mag_Info.Clear();
					if (apsFilmMagData != null)
					{
						piece_Info.m_VAPSFilm_Mag_Info.Add(apsFilmMagData);
					}


				//DP 追加対応 :紙設定情報を取得
				PrintCH_Settings printCHData = new PrintCH_Settings();
				// Each order's own paper and print settings are read, separate from the settings
				// used by the caller.
				m_ManageOrderData.selectPrintCH_SettingsToStruct(listOrderId[i], ref printCHData);

				// ============================================================
				//    Out_Image 指示に必要な情報セット
				// ============================================================
				Data.Order_No_Disp = orderData.orderData.Order_No_Disp;
				// The printer IP comes from the label index printer when that value is non-empty.
				// Otherwise it is the IP of the printTbl entry whose Job_ID equals jobID, with the
				// last match winning. The IP stays empty if nothing matches.
				string curPrinterIPAddress = string.Empty;
				if ( orderData.strLabelIndexPrinterIpAdress != null )
				{
					if ( orderData.strLabelIndexPrinterIpAdress != string.Empty )
					{
						curPrinterIPAddress = orderData.strLabelIndexPrinterIpAdress;
					}
					else
					{
						for(int tblCnt=0; tblCnt<orderData.printTbl.Count; tblCnt++)
						{
							if( orderData.printTbl[tblCnt].Job_ID == jobID )
							{
								curPrinterIPAddress = orderData.printTbl[tblCnt].ipAddress;
							}
						}
					}
				}
				else
				{
					for(int tblCnt=0; tblCnt<orderData.printTbl.Count; tblCnt++)
					{
						if( orderData.printTbl[tblCnt].Job_ID == jobID )
						{
							curPrinterIPAddress = orderData.printTbl[tblCnt].ipAddress;
						}
					}
				}

				//printCHData
				//　＊ポップアップ排紙の対象を探す
				string	targetStr;
				Paper_Info	info_Paper = new Paper_Info();
				// Finds the paper type that matches the output media paper type number and takes
				// its first name. It then looks in ALLPRN for a printer whose first IP equals the
				// chosen IP and copies the paper entry with that name. If nothing matches, the
				// empty Paper_Info is kept.
				for ( int i10 = 0; i10 < printCHData.m_FPaper_Setting.m_VPaper_Type.Count; i10++ )
				{
					if ( printCHData.m_FPaper_Setting.m_VPaper_Type[i10].m_FPaper_Type_No == printCHData.m_FOutput_Media_Setting.m_FPaper_Type_No )
					{
						targetStr = printCHData.m_FPaper_Setting.m_VPaper_Type[i10].m_VPaperName[0];

						// ALlPRN から印刷機IP情報を取得
						ALLPRNXML allPrn	= ALLPRNXMLMan.get();

						for ( int i11 = 0; i11 < allPrn.m_VPrinters_Info.Count; i11++ )
						{
							if ( allPrn.m_VPrinters_Info[i11].m_VIPAddress[0] == curPrinterIPAddress )
							{
								for ( int i12 = 0; i12 < allPrn.m_VPrinters_Info[i11].m_VPaper_Info.Count; i12++ )
								{
									if ( allPrn.m_VPrinters_Info[i11].m_VPaper_Info[i12].m_FPaperName == targetStr )
									{
										info_Paper = allPrn.m_VPrinters_Info[i11].m_VPaper_Info[i12];
										break;
									}
								}
							}
						}
					}
				}

				// PrintOrder holds exactly one element. Its starting 0 is overwritten by the
				// numbering rules below.
				Data.PrintOrder.Add(0);	//中飛ばし
				Data.Order_ID = listOrderId[i];
				Data.Job_ID = jobID;
				// Only one print info entry is built, and everything below writes to index 0.
				Data.PrtInf.Add( new OutDeviceIf.OutDeviceIf.T_PRINT_INFO() );

				//dummy
				Data.PrtInf[0].CvpDataLine1Path = null;
				Data.PrtInf[0].CvpDataLine2Path = null;
				Data.PrtInf[0].CvpSize = 0;

				//脱色ラボ対応
				#region :PrtInf[0].ESPCorrection 編集
				try
				{
					//FAD 2014.09.25 Frame_Info 取得引数変更
					Frame_Info Frame_InfoClass = Collect.GetFrameInfo(info);
                    // The ESP correction comes from the C, P or H size settings matched to the
                    // first print size of the frame. Other sizes get 0. If an exception occurs, it
                    // is logged to the output image log and the correction is not set.
                    switch (Frame_InfoClass.m_VGui_Info[0].m_Vprintsize[0])
					{
						case (int)ePrintSize.C_SIZE:
							Data.PrtInf[0].ESPCorrection = printCHData.m_FPrint_Setting.m_FPrint_C_Size.m_FRokouichHosei;
							break;
						case (int)ePrintSize.P_SIZE:
							Data.PrtInf[0].ESPCorrection = printCHData.m_FPrint_Setting.m_FPrint_P_Size.m_FRokouichHosei;
							break;
						case (int)ePrintSize.H_SIZE:
							Data.PrtInf[0].ESPCorrection = printCHData.m_FPrint_Setting.m_FPrint_H_Size.m_FRokouichHosei;
							break;
						default:
							Data.PrtInf[0].ESPCorrection = 0;
							break;
					}
				}
				catch (Exception ex)
				{
					CCommonLog.outimagelog.LogToMemory(0, "OutImageData(ESPCorrection) : " + ex.Message + " : " + ex.GetType());
					CCommonLog.outimagelog.LogToMemory(0, "OutImageData(ESPCorrection) : " + ex.StackTrace);
					CCommonLog.outimagelog.FileOut();
				}
				#endregion

				//コンポーネント：指定プリントNoの変更対応
				if (orderData.orderData.DuplexPrintingInfo.Count > 0)
				{
					// For duplex, the stride is 2 so the back side can use Print_No plus 1. For
					// example, i=1 gives base+2 for the front and base+3 for the back.
					Data.PrtInf[0].Print_No = LABEL_INDEX_PRINT_NO + i * 2;
				}
				else
				{
					Data.PrtInf[0].Print_No = LABEL_INDEX_PRINT_NO + i;
				}
				
				// The first created image path is the image that gets printed. In duplex, this
				// path is cleared only on the back-side copy.
				Data.PrtInf[0].OutImagePath = info.m_VCreated_Image[0].m_FCreated_Image_Path;
				Data.PrtInf[0].Paper_H = info.m_FPaper_Size_H;
				Data.PrtInf[0].Paper_W = info.m_FPaper_Size_W;
				Data.PrtInf[0].paperInfo = info_Paper;
				Data.PrtInf[0].PrintRept = info.m_FPrintRept;
				// The virtual paper width falls back to the real paper width when no virtual width
				// is listed.
				if (info.m_VVirtual_Paper_Size_W.Count > 0)
				{
					Data.PrtInf[0].VirPaper_W = info.m_VVirtual_Paper_Size_W[0];
				}
				else
				{
					Data.PrtInf[0].VirPaper_W = info.m_FPaper_Size_W;
				}

                // printOrderNoMax becomes the highest PrintOrderNo among the output image items on
                // the chosen printer IP, or 0 if there are none.
                if (!orderData.orderData.IsFAD)
				{
					int printOrderNoMax = 0;

					//第一コマの印刷ステータスをチェック
					for (int j = 0; j < orderData.printOutImageTbl.Count; j++)
					{
						if (orderData.printOutImageTbl[j].ipAddress == curPrinterIPAddress)
						{
							for (int i9 = 0; i9 < orderData.printOutImageTbl[j].item.Count; i9++)
							{
								//中飛ばし時の作成済み印刷
								if (printOrderNoMax < orderData.printOutImageTbl[j].item[i9].PrintOrderNo)
								{
									printOrderNoMax = orderData.printOutImageTbl[j].item[i9].PrintOrderNo;
								}
							}
						}
					}

					// IDLE leaves the order number at 0.
					if (orderData.orderData.ePassKomaPrint == eAllPath.IDLE)
					{
						//指示順序番号(編集しない)
						Data.PrintOrder[0] = 0;
					}
					else if (orderData.orderData.OutPrintSw == eOnOff.OFF && orderData.orderData.OutIndexSw == eOnOff.OFF)
					{
						// With print and index output both OFF, the order number is max plus the
						// print number. For example, max 5 and print number 3 give 8. In duplex,
						// i*2 is added. Without duplex, values of 32000 or more have 32000
						// subtracted.
						if (orderData.orderData.DuplexPrintingInfo.Count > 0)
						{
							Data.PrintOrder[0] = printOrderNoMax + listPrintNo[i] + (i * 2);
						}
						else
						{
							Data.PrintOrder[0] = printOrderNoMax + listPrintNo[i];
							if (Data.PrintOrder[0] >= 32000)
							{
								Data.PrintOrder[0] -= 32000;
							}
						}
					}
					else
					{
						// Otherwise the value is max plus the print number plus 1, minus 32000,
						// with i added in duplex. A negative result is recomputed without the
						// subtraction. For example, max 5 gives 9 for print number 32003, and also
						// 9 for print number 3.
						if (orderData.orderData.DuplexPrintingInfo.Count > 0)
						{
							Data.PrintOrder[0] = printOrderNoMax + listPrintNo[i] + 1 - 32000 + i;
							if (Data.PrintOrder[0] < 0)
							{
								Data.PrintOrder[0] = printOrderNoMax + listPrintNo[i] + 1 + (i * 2);
							}
						}
						else
						{
							Data.PrintOrder[0] = printOrderNoMax + listPrintNo[i] + 1 - 32000;
							if (Data.PrintOrder[0] < 0)
							{
								Data.PrintOrder[0] = printOrderNoMax + listPrintNo[i] + 1;
							}
						}
					}
				}
				else
				{
					//FADには複数こまはない
					uint pieceID = 0;
					// The piece ID comes from the first item of the first output image entry with
					// this job ID. It stays 0 if no entry has that ID.
					for (int j = 0; j < orderData.printOutImageTbl.Count; j++)
					{
						if (orderData.printOutImageTbl[j].Job_ID == jobID)
						{
							pieceID = orderData.printOutImageTbl[j].item[0].Piece_ID;
							break;
						}
					}
					// Uses the same rule without the max term. For example, 32002 gives 3, and 4
					// gives -31995, which is then replaced by 5.
					int jobNoValue = listPrintNo[i] - 32000 + 1;
					if (0 > jobNoValue)
					{
						jobNoValue = listPrintNo[i] + 1;
					}
					uint jobNo = (uint)jobNoValue;
					Data.PrintOrder[0] = GetPrintOrderNoFAD(orderData, jobNo, pieceID,
						ePrintStyle.LABELINDEX_PRINT);

					//両面印刷対応
					if (orderData.orderData.DuplexPrintingInfo.Count > 0)
					{
						// Doubling the FAD order number leaves the next number free for the back
						// side, which adds 1.
						Data.PrintOrder[0] = Data.PrintOrder[0] * 2;
					}
				}

				// The frame path is the first frame label path of the first printer extension
				// setting. It is left unset when either list is empty.
				if ( printCHData.m_VPrinterEx_Setting.Count > 0 &&
					 printCHData.m_VPrinterEx_Setting[0].m_VPrinterEx_Frame_Label_Path.Count > 0 )
				{
					Data.PrtInf[0].PrinterSettingExFrame =
										printCHData.m_VPrinterEx_Setting[0].m_VPrinterEx_Frame_Label_Path[0];
				}

				//EZLab 時情報変数生成
				if (CCommonConfigXml.IsControllerMediaMode())
				{
					// This branch is chosen by the controller media mode setting, not by the
					// running mode checks used when the job is started.
					Data.PrtInf[0].EzLabPrtInf = new OutDeviceIf.OutDeviceIf.T_EZLAB_PRINT_INFO();

					Frame_Info Frame_InfoClass = Collect.GetFrameInfo(info);
					Data.PrtInf[0].EzLabPrtInf.GuiInfo = Frame_InfoClass.m_VGui_Info[0];
					Data.PrtInf[0].EzLabPrtInf.ImgType = "LABELINDEX";
					Data.PrtInf[0].EzLabPrtInf.PID = 1;
					Data.PrtInf[0].EzLabPrtInf.FID = (uint)orderData.listPrintNumbers[i];
					Data.PrtInf[0].EzLabPrtInf.SrcType = "MEDIA";
					Data.PrtInf[0].EzLabPrtInf.PrtType = "NORMAL";
					Data.PrtInf[0].EzLabPrtInf.dac = "DAC_OFF";
					Data.PrtInf[0].EzLabPrtInf.BorderWidth = 0;
					Data.PrtInf[0].EzLabPrtInf.ColorSpace = Frame_InfoClass.m_VWorkColorSpac[0];
					Data.PrtInf[0].EzLabPrtInf.EZLabPrintSW = (uint)eOnOff.ON;
					Data.PrtInf[0].EzLabPrtInf.EZLabMediaSW = (uint)eOnOff.OFF;
					//レポートページでの縮小用フラグ
					Data.PrtInf[0].EzLabPrtInf.IsIndex = (uint)eEzLabImagePrint.IndexOrder;
					
					if (Data.PrtInf[0].EzLabPrtInf.CropInfo == null)
					{
						Data.PrtInf[0].EzLabPrtInf.CropInfo = new OutDeviceIf.OutDeviceIf.T_CROP_INFO();
					}
					OutImageCreate.OutImageCreate.BitmapInfoStruct bitmapImageInfo;
					// The crop rectangle covers the whole bitmap at the image path: the first two
					// values are 0, then the height, then the width.
					OutImageCreate.OutImageCreate.GetBitmapImgSize(Data.PrtInf[0].OutImagePath, out bitmapImageInfo);
					Data.PrtInf[0].EzLabPrtInf.CropInfo.CropRect[0] = 0;
					Data.PrtInf[0].EzLabPrtInf.CropInfo.CropRect[1] = 0;
					Data.PrtInf[0].EzLabPrtInf.CropInfo.CropRect[2] = bitmapImageInfo.bmpHeight;
					Data.PrtInf[0].EzLabPrtInf.CropInfo.CropRect[3] = bitmapImageInfo.bmpWidth;

					// The media kind is copied only when the paper information found above lists
					// at least one kind.
					if (Data.PrtInf[0].paperInfo.m_VKind.Count > 0)
					{
						Data.PrtInf[0].EzLabPrtInf.Media = Data.PrtInf[0].paperInfo.m_VKind[0];
					}

					//印刷指示
					OD4EZLab_OutImage(Data);
				}
				else
				{
					// The default route passes resolution and normal print size, and sends duplex
					// pages as two separate requests.
					Data.PrtInf[0].Resolution = info.m_FOutput_Resolution;
					// シートポーズ対応(印刷サイズ)
					Data.PrtInf[0].printType = OutDeviceIf.OutDeviceIf.ePrintSizeSetting.Normal;

					// The front is sent first. The back is a deep copy made by an XML serialize
					// and deserialize round trip, so changing it leaves Data unchanged. The back
					// gets order number plus 1, Print_No plus 1 and no image path.
					if (orderData.orderData.DuplexPrintingInfo.Count > 0)
					{
						//表
						Data.PrtInf[0].CollateFrame = false;
						OD4P_OutImageAll(Data, info, curPrinterIPAddress);

						//裏
						OutDeviceIf.OutDeviceIf.T_OUT_IMAGE clone_Data;
						clone_Data = new OutDeviceIf.OutDeviceIf.T_OUT_IMAGE();
						byte[] tData;
						XmlAccess.XMLStruct2Mem(Data, out tData);
						XmlAccess.XMLMem2Struct(tData, out clone_Data);
						clone_Data.PrintOrder[0]++;
						clone_Data.PrtInf[0].CollateFrame = false;
						clone_Data.PrtInf[0].OutImagePath = string.Empty;
						clone_Data.PrtInf[0].Print_No++;	//指定プリントNo対応
						OD4P_OutImageAll(clone_Data, info, curPrinterIPAddress);
					}
					else
					{
						OD4P_OutImageAll(Data, info, curPrinterIPAddress);
					}
				}

				// With print and index output both OFF, the first item of each output image entry
				// that has this job ID is marked PRINTING.
				if (orderData.orderData.OutPrintSw == eOnOff.OFF && orderData.orderData.OutIndexSw == eOnOff.OFF)
				{
					//printOutImageTblの作成済み印刷ステータスを変更
					for (int j = 0; j < orderData.printOutImageTbl.Count; j++)
					{
						if (orderData.printOutImageTbl[j].Job_ID == jobID)
						{
							orderData.printOutImageTbl[j].item[0].state = ePrintOutImageItemState.PRINTING;
						}
					}
				}

				// When the media output device is NONE, the method returns after the first entry
				// that was actually sent.
				if (orderData.orderData.MediaOutDevice == (uint)eMediaOutDevice.NONE)
				{
					//メディア出力デバイスが「無し」場合
					return;
				}
			}
		}

		/// <summary>
		/// 「jobID」のデバイスにEND_JOB を送信する。orderData.printOutImageTbl の状態は変更しない。
		/// </summary>
		/// <param name="orderData"></param>
		private void ProcLabelIndexPrint_SetEndNhf(tOrderData orderData)
		{
			// Sends END_JOB for every printTbl entry on the label index printer, using the same
			// mode order as the start job, and marks each one. The flag is not checked first, so
			// calling this again sends the same END_JOB again.
			for (int j = 0; j < orderData.printTbl.Count; j++)
			{
				if (orderData.printTbl[j].ipAddress == orderData.strLabelIndexPrinterIpAdress)
				{
					//endJobData
					OutDeviceIf.OutDeviceIf.T_END_JOB endJobData = new OutDeviceIf.OutDeviceIf.T_END_JOB();

					endJobData.Job_ID = orderData.printTbl[j].Job_ID;
					endJobData.Order_ID = orderData.dispData.Order_ID;
					endJobData.Order_No_Disp = orderData.orderData.Order_No_Disp;

					if (RunningMode.IsEZLabMode())	//EZLab時
					{
						OD4EZLab_EndOutJob(endJobData);
					}
					else if (RunningMode.IsEZSMMode())	//EZSM時
					{
						OD4EZSM_EndOutJob(endJobData);
					}
					else
					{
						OD4P_EndOutJob(endJobData);
					}
					orderData.printTbl[j].EndJobCommand = true;
				}
			}
		}

		/// <summary>
		/// 「jobID」のデバイスにEND_JOB を送信する。orderData.printOutImageTbl の状態は変更しない。
		/// </summary>
		/// <param name="orderData"></param>
		private void ProcLabelIndexPrint_SetAllEndNhf(tOrderData orderData)
		{
			// Sends END_JOB only to printTbl entries not yet marked, whatever their IP, and then
			// marks them. This makes a second call send nothing.
			for (int j = 0; j < orderData.printTbl.Count; j++)
			{
				if (orderData.printTbl[j].EndJobCommand == false)
				{
					//endJobData
					OutDeviceIf.OutDeviceIf.T_END_JOB endJobData = new OutDeviceIf.OutDeviceIf.T_END_JOB();

					endJobData.Job_ID = orderData.printTbl[j].Job_ID;
					endJobData.Order_ID = orderData.dispData.Order_ID;
					endJobData.Order_No_Disp = orderData.orderData.Order_No_Disp;

					if (RunningMode.IsEZLabMode())	//EZLab時
					{
						OD4EZLab_EndOutJob(endJobData);
					}
					else if (RunningMode.IsEZSMMode())	//EZSM時
					{
						OD4EZSM_EndOutJob(endJobData);
					}
					else
					{
						OD4P_EndOutJob(endJobData);
					}
					orderData.printTbl[j].EndJobCommand = true;
				}
			}
		}
	}
}
