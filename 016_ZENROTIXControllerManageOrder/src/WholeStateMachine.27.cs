/*
 * Drives the price-sheet print step for one order. PrintOutJob loads the stored order and appends
 * a slot to wholeData.PricePrintData. It then copies the job ID, copy count, media type and
 * printer address of the price image at wholeData.PriceImageData[imgIdx] into a slot and into the
 * order's price-print record. Same-tray print types stop there; every other type goes on to a
 * start-job request. PriceSheetPrintStartJobReq turns the slot, the image entry and the
 * print-channel settings into a T_START_JOB and sends it down the output path for the current
 * running mode. After that, PrintOutJob requests the output image and starts the price-sheet
 * timeout timer, and both methods log any exception and return false.
 */
using System;
using System.ServiceProcess;
using System.Windows.Forms;
using Npgsql;
using System.Collections.Generic;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.ManageAPCM;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.DB;
using ZENROTIX.NHFplus;
using ZENROTIX.OutImageCreate;
namespace ZENROTIX.Controller.ManageOrder
{
	public partial class WholeStateMachine
	{
		/// <summary>
		/// Returns true when the price sheet is handled, either as a same-tray job or after the
		/// start-job and output-image steps, and false on an exception. idx is in-out: it takes the
		/// slot claimed below, or else keeps the caller's value, so the caller must pass a valid
		/// PricePrintData index. imgIdx picks the PriceImageData entry whose Item[0] supplies paper
		/// size, printer number and state.
		/// </summary>
		public bool PrintOutJob(string orderID, uint jobID, ref tWholeData wholeData, ref int idx, int imgIdx)
		{
			try
			{
				//データセット
				tOrderData TmpOrderData;
				OrderDataAcc.LoadOrderData(orderID, out TmpOrderData);
				
				m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET][{2}]PrintOutJob() : orderNo={0} : JobID={1}", orderID, jobID, TmpOrderData.orderData.Order_No_Disp));
                
				// A new slot is appended on every call, before the search below, so PricePrintData
				// grows by one each time this method runs.
				wholeData.PricePrintData.Add(new tWholeDataPricePrint());
                			
				// Index of the order's price-print record to fill. It stays 0 when the list was
				// empty or no record matches orderID, so then the first record is the one
				// overwritten.
				int iPriceIndex = 0;
				if (TmpOrderData.PricePrint == null)
				{
					TmpOrderData.PricePrint = new List<tOrderDataPricePrint>();
				}
				if (TmpOrderData.PricePrint.Count == 0)
				{
					TmpOrderData.PricePrint.Add(new tOrderDataPricePrint());
					TmpOrderData.PricePrint[0].state = ePriceState.PRICE_IMAGE_IS_COMPLETION;
				}
				else
				{
					// Every record whose OrderID equals orderID is marked complete; with
					// duplicates the last match becomes iPriceIndex.
					for (int j = 0; j < TmpOrderData.PricePrint.Count; j++)
					{
						if (TmpOrderData.PricePrint[j].OrderID == orderID)
						{
							TmpOrderData.PricePrint[j].state = ePriceState.PRICE_IMAGE_IS_COMPLETION;
							
							iPriceIndex = j;
						}
					}
				}

				// Claims the first slot whose JobID is 0, but only when the image's Item[0] is
				// already complete. The image test does not depend on l, so either the first
				// zero-JobID slot is taken or none is, and with none idx stays as passed in.
				for (int l = 0; l < wholeData.PricePrintData.Count; l++)
				{
					if (wholeData.PricePrintData[l].JobID == 0U && wholeData.PriceImageData[imgIdx].Item[0].State == ePriceState.PRICE_IMAGE_IS_COMPLETION)
					{
						wholeData.PricePrintData[l].JobID = wholeData.PriceImageData[imgIdx].JobID;
						wholeData.PricePrintData[l].Order_ID = orderID;
						idx = l;
						m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET][{0}] Get JobID AND OrderID  JobID : {1}  OrderID : {2}", TmpOrderData.dispData.Order_No_Disp, wholeData.PricePrintData[l].JobID, wholeData.PricePrintData[l].Order_ID));
                        break;
					}
				}
				// From here the image counts as complete whichever slot was chosen, and the JobID
				// copied from the image above is replaced by the jobID argument.
				wholeData.PriceImageData[imgIdx].Item[0].State = ePriceState.PRICE_IMAGE_IS_COMPLETION;
				wholeData.PricePrintData[idx].PriceSheetPrtNum = wholeData.PriceImageData[imgIdx].PrintNum;
				wholeData.PricePrintData[idx].InpMediaType = wholeData.PriceImageData[imgIdx].InpMediaType;
				wholeData.PricePrintData[idx].JobID = jobID;
				wholeData.PricePrintData[idx].IPAddress = wholeData.PriceImageData[imgIdx].IPAddress;
				if (wholeData.PriceImageData[imgIdx].PrintType != ePrintType.MEDIA_COPY 
					&& wholeData.PriceImageData[imgIdx].PrintType != ePrintType.PRINT_RE_PRICEPRINT)
				{
					m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET][{0}] DataCopy  JobID : {1}  Kind : {2}", TmpOrderData.dispData.Order_No_Disp, jobID, wholeData.PriceImageData[imgIdx].PrintType));
				}
				else
				{
					m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET] DataCopy  JobID : {0}  Kind : {1}, OrderID : {2}", jobID, wholeData.PriceImageData[imgIdx].PrintType, orderID));
				}

				// The image details are mirrored into the order's price-print record, and
				// TmpOrderData is later handed to PriceSheetPrintStartJobReq and
				// PriceSheetPrintOutImgReq.
				TmpOrderData.PricePrint[iPriceIndex].OrderID = orderID;
				TmpOrderData.PricePrint[iPriceIndex].JobID = wholeData.PriceImageData[imgIdx].JobID;
				TmpOrderData.PricePrint[iPriceIndex].IPAddress = wholeData.PriceImageData[imgIdx].IPAddress;
				TmpOrderData.PricePrint[iPriceIndex].PrintNo = (uint)wholeData.PriceImageData[imgIdx].Item[0].Printer_No;
				TmpOrderData.PricePrint[iPriceIndex].OutImgPath = wholeData.PriceImageData[imgIdx].OutImagePath;
				TmpOrderData.PricePrint[iPriceIndex].PrintRept = wholeData.PriceImageData[imgIdx].PrintNum;
				TmpOrderData.PricePrint[iPriceIndex].OutImageW = wholeData.PriceImageData[imgIdx].Item[0].PaperW;
				TmpOrderData.PricePrint[iPriceIndex].OutImageH = wholeData.PriceImageData[imgIdx].Item[0].PaperH;
				TmpOrderData.PricePrint[iPriceIndex].PaperName = wholeData.PriceImageData[imgIdx].PaperName;
				TmpOrderData.PricePrint[iPriceIndex].Custom_MachineTypeName = wholeData.PriceImageData[imgIdx].MachineName;
				
				//同一メディアの為、印刷開始へ進行できる。
				if( wholeData.PriceImageData[imgIdx].IsSingleLabel == false
					|| wholeData.PriceImageData[imgIdx].PrintType != ePrintType.SINGLE_LABELINDEX
				  )
				{
					// Normal, single-label-index and single-media prints share the tray with the
					// main job. For these the record is marked complete, Item[0] is set to
					// COMPLETION, and the method returns true with no start-job or output-image
					// request. For example, NORMAL_PRINT returns here, while MEDIA_COPY or a
					// single-label SINGLE_LABELINDEX image continues.
					if (wholeData.PriceImageData[imgIdx].PrintType == ePrintType.NORMAL_PRINT
                        || wholeData.PriceImageData[imgIdx].PrintType == ePrintType.PRINT_SINGLE_LABELINDEX
                        || wholeData.PriceImageData[imgIdx].PrintType == ePrintType.PRINT_SINGLE_MEDIA
					   )
					{
						TmpOrderData.PricePrint[iPriceIndex].state = ePriceState.PRICE_IMAGE_IS_COMPLETION;
						wholeData.PriceImageData[imgIdx].Item[0].State = ePriceState.COMPLETION;
						m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET][{0}] PriceSheet Same Tray \u3000orderID : {1}\tJobID : {2} IPAddress : {3}", TmpOrderData.dispData.Order_No_Disp, orderID, jobID, TmpOrderData.PricePrint[iPriceIndex].IPAddress));
	                    return true;
					}
				}

				// Print-channel settings are read from the database for ordinary orders; media
				// copies and reprints use the settings stored on their image entry.
				PrintCH_Settings printChData = new PrintCH_Settings();
				if (wholeData.PriceImageData[imgIdx].PrintType != ePrintType.MEDIA_COPY 
					&& wholeData.PriceImageData[imgIdx].PrintType != ePrintType.PRINT_RE_PRICEPRINT)
				{
					m_manageOrderData.selectPrintCH_SettingsToStruct(orderID, ref printChData);
				}
				else if (wholeData.PriceImageData[imgIdx].PrintType == ePrintType.MEDIA_COPY)
				{
					printChData = wholeData.PriceImageData[imgIdx].MediaCopyImg.PrintChStruct;
				}
				else if (wholeData.PriceImageData[imgIdx].PrintType == ePrintType.PRINT_RE_PRICEPRINT)
				{
					printChData = wholeData.PriceImageData[imgIdx].RePrintImg.PrintChStruct;
				}

				// For single-label images, a completion event with one OutInfo element is queued
				// for this order. The slot's JobID and the local jobID then revert to the image's
				// JobID, so both requests below use that ID instead of the argument.
				if (wholeData.PriceImageData[imgIdx].IsSingleLabel)
				{
					EventMessageCompletePrint evt = default(EventMessageCompletePrint);
					evt.MessageID = EvtMsg.OUT_IMG_PRICE_PRINT;
					evt.Order_ID = orderID;
					evt.Order_No_Disp = TmpOrderData.orderData.Order_No_Disp;
					evt.OutInfo = new T_OUTINFO[1];
					this.m_Queue.EnqueueEvent(evt);
					wholeData.PricePrintData[idx].JobID = wholeData.PriceImageData[imgIdx].JobID;
					jobID = wholeData.PricePrintData[idx].JobID;
					wholeData.PriceImageData[imgIdx].Item[0].State = ePriceState.PRICE_IMAGE_IS_COMPLETION;
				}
				// Builds and sends the start job for slot idx; the output-image request follows in
				// its own try block so its failures are told apart in the log.
				PriceSheetPrintStartJobReq(ref wholeData, printChData, idx, TmpOrderData, imgIdx);
				m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET] StartJob  LabelIndex == false \u3000orderNo : {0}\tJobID : {1}", orderID, jobID));

                
				try
				{
					// Order number for the output-image request: the display number for ordinary
					// orders, a fixed "00000001" for media copies, and the reprint's OrderNoDisp
					// padded to eight digits for reprints, e.g. 42 becomes "00000042".
					string outImageJobOrderNum = null;
					if (wholeData.PriceImageData[imgIdx].PrintType != ePrintType.MEDIA_COPY 
						&& wholeData.PriceImageData[imgIdx].PrintType != ePrintType.PRINT_RE_PRICEPRINT)
					{
						outImageJobOrderNum = TmpOrderData.dispData.Order_No_Disp;
					}
					else if (wholeData.PriceImageData[imgIdx].PrintType == ePrintType.MEDIA_COPY)
					{
						outImageJobOrderNum = 1.ToString("d8");
					}
					else if (wholeData.PriceImageData[imgIdx].PrintType == ePrintType.PRINT_RE_PRICEPRINT)
					{
						outImageJobOrderNum = wholeData.PriceImageData[imgIdx].RePrintImg.OrderNoDisp.ToString("d8");
					}
                    
					// Only a successful output-image request starts the price-sheet timeout timer
					// with 1000 and a TIMEOUT_PRICESHEET event. A failed request is only logged,
					// and the method still returns true.
					if (PriceSheetPrintOutImgReq(orderID, ref wholeData, printChData, jobID, TmpOrderData, outImageJobOrderNum, idx, imgIdx))
					{
						EventMessagePriceSheet evt2 = default(EventMessagePriceSheet);
						evt2.MessageID = EvtMsg.TIMEOUT_PRICESHEET;
						m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_PRICESHEET_ORDER, 1000, evt2);
						m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET] outImageJob  LabelIndex == true \u3000orderID : {0}\tJobID : {1}", orderID, jobID));
					}
					else
					{
						m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET]  PriceSheetPrintOutImgReq() == false  OrderID : {0}  JobID : {1}", orderID, jobID));
					}
				}
				catch (Exception eEX)
				{
					// Failures in the output-image stage are tagged PrintOutJob_1 and return false
					// here; earlier failures reach the outer handler tagged PrintOutJob_2.
					m_OrderLog.LogToMemory(0, string.Concat(new object[]
					{
						"[PRICESHEET]PrintOutJob_1() Exception ",
						eEX.Message,
						" : ",
						eEX.GetType()
					}));
					CCommonLog.putLogStackTrace(this.m_OrderLog, eEX.StackTrace);
					return false;
				}
                return true;
			}
			catch (Exception eEXX)
			{
				m_OrderLog.LogToMemory(0, string.Concat(new object[]
				{
					"[PRICESHEET]PrintOutJob_2() Exception ",
					eEXX.Message,
					" : ",
					eEXX.GetType()
				}));
				CCommonLog.putLogStackTrace(this.m_OrderLog, eEXX.StackTrace);
			}
			return false;
		}

		/// <summary>
		/// Builds the start-job request from slot idx, image entry imgIdx, printChData and the
		/// order, then dispatches it by running mode. Returns true once it is dispatched and false
		/// on any exception.
		/// </summary>
		public bool PriceSheetPrintStartJobReq(ref tWholeData wholeData, PrintCH_Settings printChData, int idx, tOrderData orderData, int imgIdx)
		{
			try
			{
				ZENROTIX.OutDeviceIf.OutDeviceIf.T_START_JOB reqData = new ZENROTIX.OutDeviceIf.OutDeviceIf.T_START_JOB();
				// An empty display number is replaced by idx padded to eight digits, e.g. idx 3
				// gives "00000003". A null display number is not equal to string.Empty, so it
				// passes through.
				if (orderData.dispData.Order_No_Disp == string.Empty)
				{
					reqData.Order_No_Disp = idx.ToString("d8");
				}
				else
				{
					reqData.Order_No_Disp = orderData.dispData.Order_No_Disp;
				}
				m_OrderLog.LogToMemory(3, string.Format("[{0}] 問題点 05811 調査  PriceSheetPrintStartJobReq()  orderData.orderData.priority : {1}, orderData.dispData.priority : {2}", orderData.orderData.Order_No_Disp, orderData.orderData.priority, orderData.dispData.priority));
				// Priority 2 is used when the order has no order data; otherwise the order's own
				// priority is passed through unchanged.
				if (orderData.orderData == null)
				{
					reqData.priority = 2;
				}
				else if (orderData.orderData.priority == 0 || (int)orderData.orderData.priority == 1)
				{
					reqData.priority = (int)orderData.orderData.priority;
				}
				else
				{
					reqData.priority = (int)orderData.orderData.priority;
				}

				reqData.Job_ID = wholeData.PricePrintData[idx].JobID;
				// A sub-order ID, when it is non-null and non-empty, takes precedence over the
				// slot's Order_ID.
				if (wholeData.PriceImageData[imgIdx].SubOrder_ID != string.Empty && wholeData.PriceImageData[imgIdx].SubOrder_ID != null)
				{
					reqData.Order_ID = wholeData.PriceImageData[imgIdx].SubOrder_ID;
					m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET] StartJobReq  SubOrder_ID : {0}", wholeData.PriceImageData[imgIdx].SubOrder_ID));
				}
				else
				{
					reqData.Order_ID = wholeData.PricePrintData[idx].Order_ID;
				}
				reqData.printChStruct = printChData;
				reqData.ipAddr = wholeData.PricePrintData[idx].IPAddress;

				// The job is immediate when either the image entry or the order has priority 0;
				// for example, priorities 1 and 0 give true, while 1 and 1 give false.
				if (wholeData.PriceImageData[imgIdx].priority == 0)
				{
					reqData.immediate = true;
				}
				else if (orderData.orderData.priority == 0)
				{
					reqData.immediate = true;
				}
				else
				{
					reqData.immediate = false;
				}
				reqData.CopyNum = (int)wholeData.PricePrintData[idx].PriceSheetPrtNum;
				reqData.LabelIndexFlag = false;
				reqData.IndexFlag = false;
				reqData.IsTestPrint = false;
				reqData.MediaType = wholeData.PricePrintData[idx].InpMediaType;
				if (wholeData.PriceImageData[imgIdx].IsStop)
				{
					reqData.IsPauseJobFlg = true;
				}
				else
				{
					reqData.IsPauseJobFlg = false;
				}
				Order_Info tmpOrderInfo = null;
				PRINTERPROFILEINFOXML prof = null;
				// Picks the printer profile: the order's first profile when the order info loads
				// and lists one, otherwise the common default. CmsData built from it gives the CMS
				// flag for the slot's printer address.
				if (this.m_manageOrderData.selectOrder_InfoToStruct(orderData.orderData.Order_ID, out tmpOrderInfo))
				{
					if (tmpOrderInfo.m_VPRINTERPROFILEINFOXML != null && 0 < tmpOrderInfo.m_VPRINTERPROFILEINFOXML.Count)
					{
						prof = tmpOrderInfo.m_VPRINTERPROFILEINFOXML[0];
					}
					else
					{
						prof = CCommonPRINTERPROFILEINFOxml.printerProfileXml;
					}
				}
				else
				{
					prof = CCommonPRINTERPROFILEINFOxml.printerProfileXml;
				}
				CmsData cmsDataWk = new CmsData(prof);
				reqData.PrinterCmsFlag = cmsDataWk.GetPrinterCmsFlag(wholeData.PricePrintData[idx].IPAddress);
				reqData.PrinterSettingExOrder = string.Empty;
				// Only the first path of the first extended setting is used; when either list is
				// empty the field stays empty.
				if (printChData.m_VPrinterEx_Setting.Count > 0 && printChData.m_VPrinterEx_Setting[0].m_VPrinterEx_Order_Path.Count > 0)
				{
					reqData.PrinterSettingExOrder = printChData.m_VPrinterEx_Setting[0].m_VPrinterEx_Order_Path[0];
				}
				// When the first option setting has duplex set to 1, the duplex copy count comes
				// from the output print count. Collation follows the first duplex entry's Sorting:
				// 0 means no collation, and any other value collates.
				if (printChData.m_VOption_Setting.Count > 0 && printChData.m_VOption_Setting[0].m_FDuplex_Printing == 1U)
				{
					reqData.DuplexPrintingCopyNum = printChData.m_FPrint_Setting.m_FOutPrintCount;
					reqData.IsDuplexPrinting = true;
					if (orderData.orderData.DuplexPrintingInfo[0].Sorting == 0U)
					{
						reqData.Collate = false;
					}
					else
					{
						reqData.Collate = true;
					}
				}

				reqData.IsFADJob = orderData.orderData.IsFAD;

				// EZLab mode sends the first configured host name as the device and replaces a
				// media copy's order number with "MEDIACOPY" before sending.
				if (RunningMode.IsEZLabMode())
				{

                    if (CCommonConfigXml.configXml.m_FSystem_Settings.m_VHost_Name.Count > 0)
                    {
                        reqData.ezlab.Device = CCommonConfigXml.configXml.m_FSystem_Settings.m_VHost_Name[0];
                    }

                    if (wholeData.PriceImageData[imgIdx].PrintType == ePrintType.MEDIA_COPY)
                    {
                        reqData.Order_No_Disp = "MEDIACOPY";
                    }
                    
                    OD4EZLab_StartOutJob(reqData);
				}
				else
				{
					// Same duplex rule as above, applied on the non-EZLab path.
					if ( printChData.m_VOption_Setting.Count > 0 && printChData.m_VOption_Setting[0].m_FDuplex_Printing == 1U)
					{
						reqData.DuplexPrintingCopyNum = printChData.m_FPrint_Setting.m_FOutPrintCount;
						reqData.IsDuplexPrinting = true;
						if (orderData.orderData.DuplexPrintingInfo[0].Sorting == 0U)
						{
							reqData.Collate = false;
						}
						else
						{
							reqData.Collate = true;
						}
					}
                    
					if (RunningMode.IsEZSMMode())
					{
						// The EZSM path first sets the special print paper length on reqData by
						// reference, then sends the job; any other mode uses the default output
						// path.
						MainControl.SetSpPrintPaperLength(ref reqData, orderData, wholeData, this.m_manageOrderData);
						OD4EZSM_StartOutJob(reqData, wholeData);
					}
					else
					{
						OD4P_StartOutJob(reqData, wholeData, orderData);
					}
				}
				return true;
			}
			catch (System.Exception eEX)
			{
				m_OrderLog.LogToMemory(0, string.Concat(new object[]
				{
					"[PRICESHEET]PriceSheetPrintStartJobReq Exception ",
					eEX.Message,
					" : ",
					eEX.GetType()
				}));
				CCommonLog.putLogStackTrace(this.m_OrderLog, eEX.StackTrace);
			}
			return false;
		}

	}
}
