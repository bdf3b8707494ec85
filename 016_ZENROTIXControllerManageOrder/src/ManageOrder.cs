/*
 * Watches an order-status folder on a background thread and turns newly seen start-notification
 * files into queued controller events. It also declares plain data holders and sort keys for
 * order, price-sheet, media and paper-magazine handling. manageEZOM's constructor creates the
 * semaphore and launches AsyncObserveOutEZOM, which blocks until StartThread releases it and then
 * rescans the NF folder about every three seconds. Each scan hands the file paths to StartOrder,
 * which skips paths already recorded in m_StartOrder, looks for a matching Accept.log beside the
 * NF folder, and enqueues three events into the shared ManageQueueBuffer for each start entry it
 * finds. EndThread sets m_EndFlag and wakes the wait so the loop leaves after its current scan.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using ZENROTIX.OutDeviceIf;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;

using System.Windows.Forms;
using Npgsql;

namespace ZENROTIX.Controller.ManageOrder
{
	/// <summary>
	/// Within this class, m_StartOrder is read and written only by the observer loop and
	/// StartOrder, which runs on that loop's thread, while m_EndFlag is written by whoever calls
	/// EndThread.
	/// </summary>
	public class manageEZOM
	{
		/// <summary>
		/// Signature used to run AsyncObserveOutEZOM through BeginInvoke; the single argument is
		/// passed as null.
		/// </summary>
		public delegate void DelegateAsync(System.Object param1);

		/// <summary>
		/// Static and system-wide named, so every instance shares this field and each constructor
		/// call replaces it. One Release opens the observer's first wait, and later Releases cut
		/// the three-second poll wait short.
		/// </summary>
		private static Semaphore m_orderstateSemaphore;

		/// <summary>
		/// Guards m_EndFlag between EndThread and the loop's exit check.
		/// </summary>
		private readonly object m_lockObject = new object();

		/// <summary>
		/// Set to true only by EndThread; the observer loop reads it after each scan and breaks
		/// out.
		/// </summary>
		public volatile bool m_EndFlag;

		/// <summary>
		/// Receives both progress entries, logged at V_Normal plus one, and error entries with
		/// stack traces.
		/// </summary>
		private COMMON.LOG.CTalmevexLogCommon2 m_OrderLog;

		/// <summary>
		/// Destination for every event StartOrder produces.
		/// </summary>
		private ManageQueueBuffer m_QueueBuffer;

		/// <summary>
		/// Full paths of NF files already handled; an entry keeps its file from being processed
		/// again until a scan finds NF empty and clears the list.
		/// </summary>
		public List<string> m_StartOrder = new List<string>();

		/// <summary>
		/// Stores the log and queue and creates the semaphore with an initial count of 0 and a
		/// maximum of 500. It then starts AsyncObserveOutEZOM asynchronously, with acb called when
		/// that method returns. Because the count starts at 0, the new thread waits until
		/// StartThread is called.
		/// </summary>
		public manageEZOM(
			ManageQueueBuffer QueueBuffer,
			AsyncCallback acb,
			COMMON.LOG.CTalmevexLogCommon2 OrderLog
		)
		{
			m_OrderLog = OrderLog;
			m_QueueBuffer = QueueBuffer;
			m_orderstateSemaphore = new Semaphore(0, 500, "semaphore_ObserveOrderStatus");
			var ARC = new DelegateAsync(AsyncObserveOutEZOM);
			var cb = acb;
			// Delegate BeginInvoke runs the method on a thread-pool thread under .NET Framework;
			// the returned IAsyncResult is not kept, so acb is the only completion signal.
			ARC.BeginInvoke(null, cb, null);
		}

		/// <summary>
		/// Observer loop. Example: with NF holding X_Start.xml, each pass hands that path to
		/// StartOrder, which ignores it after the first pass; once the file is removed, the next
		/// pass sees an empty folder and clears m_StartOrder.
		/// </summary>
		public void AsyncObserveOutEZOM(Object param1)
		{
			// Only the NF subfolder is polled; StartOrder looks for the matching Accept.log one
			// level up, in OrderStatus.
			var path = CRegAcc.getInstallPath() + "\\LogExtern\\OrderStatus" + "\\NF";
			var files = new string[0];
			m_OrderLog.LogToMemory(
				(int) COMMON.LOG.eLogLevel.V_Normal + 1,
				string.Format("オーダー開始通知ファイル監視スレッド開始")
			);
			// Names the pool thread for diagnostics only when it has no name yet, since a thread's
			// name can be set just once.
			if (System.Threading.Thread.CurrentThread.Name == null) {
				System.Threading.Thread.CurrentThread.Name = "ObserveOrderStatus";
			}

			try {
				// Initial gate: waits with no timeout until StartThread or EndThread releases the
				// semaphore.
				m_orderstateSemaphore.WaitOne();
				m_OrderLog.LogToMemory(
					(int) COMMON.LOG.eLogLevel.V_Normal + 1,
					string.Format("オーダー開始通知ファイル監視開始")
				);

				while (true) {
					// Serves as the poll delay: returns after 3000 ms, or sooner when a Release
					// arrives; the result is ignored, so both cases lead to a scan.
					m_orderstateSemaphore.WaitOne(3000, false);
					// GetFiles throws if the folder is missing or unreadable; that exception
					// reaches the outer catch and ends the thread after logging.
					files = Directory.GetFiles(path);
					if (files.Length > 0) {
						StartOrder(files);
					}
					else {
						// Emptying the list here is what lets a file whose path was seen before be
						// treated as new later.
						m_StartOrder.Clear();
					}

					// The flag is checked only after a scan, so EndThread takes effect after at
					// most one more pass.
					lock (m_lockObject) {
						try {
							if (m_EndFlag) {
								break;
							}
						}
						catch (Exception e) {
							m_OrderLog.LogToMemory(
								(int) COMMON.LOG.eLogLevel.V_Error,
								"AsyncObserveOutEZOM() : " + e.Message + " : " + e.GetType().ToString()
							);
							Controller.Common.CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
						}
					}
				}
			}
			catch (Exception e) {
				// Any exception from the wait, the scans or the first part of StartOrder is logged
				// here; the method then returns, so polling stops until a new instance is created.
				m_OrderLog.LogToMemory(
					(int) COMMON.LOG.eLogLevel.V_Error,
					String.Format("AsyncObserveOutEZOM() Exception : {0} : {1}", e.Message, e.GetType().ToString())
				);
				Controller.Common.CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
			}
		}

		/// <summary>
		/// Releases the initial gate once; further calls only shorten the current three-second
		/// wait, and releasing beyond the maximum of 500 throws SemaphoreFullException.
		/// </summary>
		public void StartThread()
		{
			m_orderstateSemaphore.Release(1);
		}

		/// <summary>
		/// Sets m_EndFlag under the lock the loop also uses and releases the semaphore so a pending
		/// wait returns at once instead of after up to three seconds. Errors such as a full
		/// semaphore are logged, not thrown.
		/// </summary>
		public void EndThread()
		{
			lock (m_lockObject) {
				try {
					m_EndFlag = true;
					m_orderstateSemaphore.Release(1);
				}
				catch (Exception e) {
					m_OrderLog.LogToMemory(
						(int) COMMON.LOG.eLogLevel.V_Error,
						"AsyncObserveOutEZOM() : " + e.Message + " : " + e.GetType().ToString()
					);
					Controller.Common.CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
				}
			}
		}

		/// <summary>
		/// Works in two phases. First, each path not yet in m_StartOrder is recorded and mapped by
		/// replacing Start.xml with Accept.log, so NF\X_Start.xml becomes X_Accept.log, kept only
		/// if a file of that name exists directly in OrderStatus. Second, each kept log is read as
		/// XML and its start entries become events. The result is true on every path.
		/// </summary>
		public bool StartOrder(string[] hOrder)
		{
			bool bRet = true;
			string file = string.Empty;
			// Listed once per call and outside the try, so a missing OrderStatus folder throws to
			// the observer loop's outer catch.
			var files = Directory.GetFiles(CRegAcc.getInstallPath() + "\\LogExtern" + "\\OrderStatus");
			var outfile = new List<string>();
			var orderStatus = new OrderStateAdvice();
			for (int i = 0; i < hOrder.Length; i++) {
				bRet = true;
				// Linear search over all handled paths, so each call costs the NF file count times
				// the list length.
				for (int j = 0; j < m_StartOrder.Count; j++) {
					if (hOrder[i] == m_StartOrder[j]) {
						bRet = false;
						break;
					}
				}

				if (bRet) {
					m_OrderLog.LogToMemory(
						(int) COMMON.LOG.eLogLevel.V_Normal + 1,
						string.Format("StartOrder() {0}を取得しました。", Path.GetFileName(hOrder[i]))
					);
					// Recorded before the Accept.log lookup, so a Start file with no matching log
					// yet is not rechecked on later scans while it stays in NF.
					m_StartOrder.Add(hOrder[i]);
					// Replace acts on the whole path, but only file names are compared below, so
					// the folder part does not matter.
					file = hOrder[i].Replace("Start.xml", "Accept.log");
					for (int j = 0; j < files.Length; j++) {
						var s1 = Path.GetFileName(files[j]);
						var s2 = Path.GetFileName(file);
						if (s1 == s2) {
							outfile.Add(s1);
							break;
						}
					}
				}
			}

			// No new file had a matching log: return without touching the queue.
			if (outfile.Count <= 0) {
				return true;
			}

			try {
				for (int i = 0; i < outfile.Count; i++) {
					string path = CRegAcc.getInstallPath() + "\\LogExtern" + "\\OrderStatus" + "\\" + outfile[i];
					// Files that fail to parse are skipped; orderStatus holds usable data only
					// when this returns true.
					if (XmlAccess.XMLFile2Struct(path, out orderStatus)) {
						for (int j = 0; j < orderStatus.m_VOrderInfo.Count; j++) {
							// Only entries whose status equals the start-order control message
							// produce events, and only the first ID in each entry's m_VOrderID is
							// used.
							if (orderStatus.m_VOrderInfo[j].m_FOrderStatus ==
							    (uint) TM_ORDER_CTRL_MSG.TM_ORDER_CTRL_MSG_START_ORDER) {
								m_OrderLog.LogToMemory(
									(int) COMMON.LOG.eLogLevel.V_Normal + 1,
									string.Format("StartOrder() {0}を開始します。",
										orderStatus.m_VOrderInfo[j].m_VOrderID[0])
								);
								// Three events per started order, enqueued in this order: the
								// start notice, the out-device lock message, then a status change
								// built from that order's loaded data.
								EventMessageOrderID evtOrder;
								evtOrder = new EventMessageOrderID();
								evtOrder.MessageID = EvtMsg.MESSAGE_STARTORDER_OUTEZOM;
								evtOrder.Order_ID = orderStatus.m_VOrderInfo[j].m_VOrderID[0];
								m_QueueBuffer.EnqueueEvent((Object) evtOrder);

								EventMessageOrderID OrIntEvtOrder;
								OrIntEvtOrder = new EventMessageOrderID();
								OrIntEvtOrder.MessageID = EvtMsg.MESSAGE_RE_ORDER_LOCK_OUT_DEVICE;
								OrIntEvtOrder.Order_ID = orderStatus.m_VOrderInfo[j].m_VOrderID[0];
								m_QueueBuffer.EnqueueEvent((Object) OrIntEvtOrder);
								var orderData = new tOrderData();
								OrderDataAcc.LoadOrderData(orderStatus.m_VOrderInfo[j].m_VOrderID[0], out orderData);
								// Carries the order's display data into the status event; OrderID
								// is assigned separately after construction.
								var evtChangeStatus =
									new EventMessageOrderChangeStatus(orderData.dispData);
								evtChangeStatus.OrderID = orderStatus.m_VOrderInfo[j].m_VOrderID[0];
								m_QueueBuffer.EnqueueEvent(evtChangeStatus);
							}
						}
					}
				}
			}
			catch (Exception e) {
				// One exception abandons the remaining logs of this call; their paths are already
				// in m_StartOrder, so they are not retried until NF becomes empty.
				m_OrderLog.LogToMemory(
					(int) COMMON.LOG.eLogLevel.V_Error,
					String.Format("StartOrder() Exception : {0} : {1}", e.Message, e.GetType().ToString())
				);
				Controller.Common.CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
			}

			return true;
		}
	}

	/// <summary>
	/// Per-order record for the reorder stage; only Order_No_Disp gets a non-null default.
	/// </summary>
	public class tWholeData_REORDER_ITEM
	{
		public string Order_ID;
		public string Order_No_Disp;
		public eWholeDataState state;
		public T_REORDER_REGIST RegistSettings;

		public tWholeData_REORDER_ITEM()
		{
			Order_No_Disp = String.Empty;
		}
	}

	public class tWholeData_ACQUIRE_IMAGE_ITEM
	{
		public string Order_ID;
		public eWholeDataState state;
		public eWholeDataPriority priority;
		public eHighPriorityReason highPriorityReason;
		public DateTime scheduleTime;
		public DateTime nowTime;
		public string OrderNoDisp;
		public Paper_Setting PaperSetting;
		public CSortResInfo paperResInfo;
		public eOperationUpDown OrderOperationUpDown;
		public bool MediaOnlyFlg;
		public uint WasteTime;
		public DateTime FinishTime;
		public eFinishTimeState FinishTimeState;

		public eFinishTimeState BeforeTimeSate;

		public bool IsUpDate;

		// 後納機能の再発行フラグを参照する為、ManageOrderに保持する
		public eRegOrderType regOrderType;

		// 現像発注書の時必要
		public string m_strCopiedTemplateDir;

		//新規オーダによる「在庫連携」発注書発行抑止フラグ
		public bool Inp_I_Continuance_Flg;
		/// <summary>
		/// Creates the nested paper objects and resets flags, counters and finish states; Order_ID,
		/// OrderNoDisp, m_strCopiedTemplateDir and the enum fields not listed keep their defaults.
		/// </summary>
		public tWholeData_ACQUIRE_IMAGE_ITEM()
		{
			highPriorityReason = eHighPriorityReason.NONE;
			PaperSetting = new Paper_Setting();
			paperResInfo = new CSortResInfo();
			OrderOperationUpDown = eOperationUpDown.NONE;
			MediaOnlyFlg = false;
			WasteTime = 0;
			FinishTime = DateTime.MinValue;
			FinishTimeState = eFinishTimeState.NONE;
			BeforeTimeSate = eFinishTimeState.NONE;

			IsUpDate = false;
			Inp_I_Continuance_Flg = false;
		}
	}

	/// <summary>
	/// Keeps the current and previous state side by side; the constructor sets only the priority
	/// reason and an empty display number.
	/// </summary>
	public class tWholeData_JUDGE_ITEM
	{
		public string Order_ID;
		public string Order_No_Disp;
		public eWholeDataState state;
		public eWholeDataState oldState;
		public eWholeDataPriority priority;
		public eHighPriorityReason highPriorityReason;

		public tWholeData_JUDGE_ITEM()
		{
			highPriorityReason = eHighPriorityReason.NONE;
			Order_No_Disp = String.Empty;
		}
	}

	public class tWholeData_PRINT_OUTIMAGE_ITEM
	{
		public string Order_ID;
		public string Order_No_Disp;
		public eWholeDataState state;
		public eWholeDataState oldState;
		public eWholeDataPriority priority;

		/// <summary>
		/// Fills the four identifying fields; oldState keeps its default.
		/// </summary>
		public tWholeData_PRINT_OUTIMAGE_ITEM(
			string pOrderID,
			string pOrder_No_Disp,
			eWholeDataState pState,
			eWholeDataPriority pPriority
		)
		{
			Order_ID = pOrderID;
			Order_No_Disp = pOrder_No_Disp;
			state = pState;
			priority = pPriority;
		}

		/// <summary>
		/// Leaves every field at its default, so Order_ID and Order_No_Disp are null.
		/// </summary>
		public tWholeData_PRINT_OUTIMAGE_ITEM()
		{
		}
	}

	public class tWholeData_PRINT_ITEM
	{
		public string Order_ID;
		public string Order_No_Disp;
		public eWholeDataState state;
		public eWholeDataState oldState;
		public eWholeDataPriority priority;
	}

	// for Media
	public class tWholeData_MEDIA_OUTIMAGE_ITEM
	{
		public string Order_ID;
		public string Order_No_Disp;
		public eWholeDataState state;
		public eWholeDataState oldState;
		public eWholeDataPriority priority;
	}

	public class tWholeData_MEDIA_ITEM
	{
		public string Order_ID;
		public eWholeDataState state;
		public eWholeDataState oldState;
		public eWholeDataPriority priority;
	}

	/// <summary>
	/// Groups several orders into one media output item; starts in the START state with empty
	/// lists.
	/// </summary>
	public class CWholeData_MEDIA_OUT_ITEM
	{
		public List<string> Order_IDs;
		public List<string> Order_No_Disps;

		public eWholeDataState state;
		public eMEDIA_OUT_ITEM_OUTPUT_TYPE outputType;
		public eWholeDataPriority priority;
		public List<bool> mediaOutOnly;

		public CWholeData_MEDIA_OUT_ITEM()
		{
			Order_IDs = new List<string>();
			Order_No_Disps = new List<string>();
			state = eWholeDataState.START;
			mediaOutOnly = new List<bool>();
		}
	}

	// for testprint
	public class tWholeData_TESTPRINT_ITEM
	{
		public string Order_ID;
		public string OrderNoDisp;

		public eWholeDataState state;
		public eWholeDataPriority priority;

		public uint Job_ID;
		public uint Piece_ID;
		public uint Judge_No;

		public string TstPrnPrinterIpAdress;
		public int ArrayIdx;
		public int PrintNo;
		public int PrintNum;
		public int TotalPrintNum;
		public int PaperInfoNo;
		public List<int> priorityHigh_JobID;

		public string SpecialPtr_C;
		public string SpecialPtr_P;
		public string SpecialPtr_H;
		public int ImgNo;

		public bool IsMakeImage;
		public bool IsPrintReq;
		public uint Resolusion;
		public Size ImageSize;

		public bool IsSend3AF5;

		/// <summary>
		/// Creates the empty job-ID list and image size and clears the request flags; the numeric
		/// fields keep zero by default.
		/// </summary>
		public tWholeData_TESTPRINT_ITEM()
		{
			priorityHigh_JobID = new List<int>();
			IsMakeImage = false;
			IsPrintReq = false;
			Resolusion = 0;
			ImageSize = new Size();
			IsSend3AF5 = false;
		}
	}

	public class tWholeData_TESTPRINT_OUTIMAGE_ITEM
	{
		public string Order_ID;
		public eWholeDataState state;
		public eWholeDataState oldState;
		public eWholeDataPriority priority;
		public DateTime scheduleTime;
		public DateTime nowTime;
	}

	// 価格表関連
	// 画像作成リスト
	public class tWholeDataPriceImage
	{
		public string Order_ID;
		public string SubOrder_ID;
		public uint JobID;
		public string IPAddress;
		public bool PriceImageEndMark;
		public bool PriceImageStartMark;
		public bool IsPricePrintFlg;
		public int MediaSplitNum;
		public List<tWholeDataPriceImage_Item> Item;
		public ePrintType PrintType;
		public string MediaSortPath;
		public ePriceSetting PriceSetting;
		public string SpecialPtr_C;
		public string SpecialPtr_P;
		public string SpecialPtr_H;
		public bool IsSingleLabel;
		public int MediaCopyNum;
		public bool IsMedia;
		public bool IsMediaCopy;
		public bool IsMediaCopyReal;
		public bool IsRePricePrint;
		public uint PrintNum;
		public uint PrintedNum;
		public MediaCopyImageInfo MediaCopyImg;
		public RePrintImageInfo RePrintImg;
		public E_MEDIA_TYPE InpMediaType;
		public uint Resolution;
		public uint LabelJobID;
		public string OutImagePath;
		public bool IsPriceSheetCancel;
		public uint C_Num;
		public uint P_Num;
		public uint H_Num;
		public bool IsStop;
		public eWholeDataPriority priority;
		public string PaperName;
		public string MachineName;
		public List<string> orderIDs;
		public bool IsPlural;
		public bool IsExecute;
		public bool IsPrintReq;
		public bool IsTaxSet;
		public bool Is38EFRcev;
		public bool IsPrintNoDisp;
		public bool IsDone;
		public bool IsOrderBarDisp;
		public eAutoOnOffSW AutoSW;
		/// <summary>
		/// Parameterless form: LOW priority, zero LabelJobID, cleared stop, tax and order-bar
		/// flags; IPAddress stays null and AutoSW keeps the enum's default value.
		/// </summary>
		public tWholeDataPriceImage()
		{
			Item = new List<tWholeDataPriceImage_Item>();
			LabelJobID = 0;
			priority = eWholeDataPriority.LOW;
			PaperName = String.Empty;
			MachineName = String.Empty;
			orderIDs = new List<string>();
			IsMediaCopyReal = false;
			IsTaxSet = false;
			IsStop = false;
			IsOrderBarDisp = false;
		}

		/// <summary>
		/// Marker form: records the end mark, sets IPAddress to empty and AutoSW to ON, and clears
		/// the request and done flags; priority is not assigned here.
		/// </summary>
		public tWholeDataPriceImage(bool pImgEndMark)
		{
			PriceImageEndMark = pImgEndMark;
			IPAddress = String.Empty;
			Item = new List<tWholeDataPriceImage_Item>();
			PaperName = String.Empty;
			MachineName = String.Empty;
			orderIDs = new List<string>();
			IsMediaCopyReal = false;
			IsExecute = false;
			IsPrintReq = false;
			Is38EFRcev = false;
			IsPrintNoDisp = false;
			IsDone = false;
			AutoSW = eAutoOnOffSW.ON;
		}
	}

	public class MediaCopyImageInfo
	{
		public EvtMsg messageID;
		public uint PriceSheetCount;
		public PrintCH_Settings PrintChStruct;
		public uint PriceSystem;
		public uint MediaNum;
		public string ServName;
	}

	public class RePrintImageInfo
	{
		public EvtMsg messageID;
		public uint PriceSheetCount;
		public PrintCH_Settings PrintChStruct;
		public uint OrderNoDisp;
		public uint InputCHSID;
		public List<FID_No> FIDNo;
		public List<CPH_PrintCount> CPHPrintCount;
		public uint PriceSystem;
		public uint OutIndexCount;
		public List<Out_Media> OutMedia;
		public uint FilmType;
		public uint Priority;

		/// <summary>
		/// Creates the three lists so callers can add to them directly.
		/// </summary>
		public RePrintImageInfo()
		{
			FIDNo = new List<FID_No>();
			CPHPrintCount = new List<CPH_PrintCount>();
			OutMedia = new List<Out_Media>();
		}
	}

	public class FID_No
	{
		public uint Upper;
		public uint Lower;
	}

	public class CPH_PrintCount
	{
		public uint C_PrintCount;
		public uint P_PrintCount;
		public uint H_PrintCount;
	}

	public class Out_Media
	{
		public uint OutMediaRept;
		public string OutMediaServiceName;
		public uint OutImageCount;
	}

	public class tWholeDataPriceImage_Item
	{
		public uint Print_No;
		public ePriceState State;
		public uint Piece_ID;

		public int Printer_No;
		public int Paper_No;
		public string OutImagePath;
		public uint PaperW;
		public uint PaperH;
		public uint VirPaperW;

		public int RokouHosei;
		public Size ImageSize;

		public tWholeDataPriceImage_Item()
		{
		}

		/// <summary>
		/// Sets print, printer, paper, path and size fields from the arguments and starts the item
		/// in the NONE price state with an empty image size.
		/// </summary>
		public tWholeDataPriceImage_Item(
			uint pPrintNo,
			uint pPieceID,
			int pPrinterNo,
			int pPaperNo,
			string pOutImagePath,
			uint pPaperW,
			uint pPaperH,
			uint pVirPaperW,
			int pRokouHosei
		)
		{
			Print_No = pPrintNo;
			Piece_ID = 0;

			Printer_No = pPrinterNo;
			Paper_No = pPaperNo;
			OutImagePath = pOutImagePath;
			PaperW = pPaperW;
			PaperH = pPaperH;
			VirPaperW = pVirPaperW;
			RokouHosei = pRokouHosei;

			State = ePriceState.NONE;
			ImageSize = new Size();
		}
	}

	// 印刷リスト
	public class tWholeDataPricePrint
	{
		public string Order_ID;
		public uint JobID;
		public bool PricePrintEndMark;
		public bool EndJobCommand; // セッション0でジョブ終了時はこちらが呼び出される
		public bool IsStop;
		public bool IsDelete;
		public string IPAddress;
		public string Custom_MachineTypeName; //対象プリンターの選別にCustom_MachineTypeNameを追加
		public List<tPricePrint_Item> Item;
		public uint PriceSheetPrtNum;
		public E_MEDIA_TYPE InpMediaType;
		public uint FinishPrintCount;

		/// <summary>
		/// Starts with an empty Item list and JobID 0; the flags keep their defaults.
		/// </summary>
		public tWholeDataPricePrint()
		{
			Item = new List<tPricePrint_Item>();
			JobID = 0;
		}
	}

	public class tPricePrint_Item
	{
		public uint Print_No;
		public ePrintItemState State;
		public string PaperName;
	}

	//Idann sheet強制排出用構造体
	public class tWholePriceDispData
	{
		public string Order_ID;
		public uint JobID;
		public bool IsDisplay;
		public bool IsMediaCopy;
		public bool IsMedia;
		public bool IsShowing;

		public tWholePriceDispData()
		{
			IsShowing = false;
		}
	}

	//メディアインデックスプリント用
	public class tWholeData_LABELINDEX_ITEM
	{
		public string strOrderID;
		public string Order_No_Disp;

		public e_STAGE eStage;
		public int iReadyToResult;
		public string strMediaOutXmlFilePath;

		public int iLabelIndexCountByOrder;
		public int iCreatedLabelIndexCountByOrder;
		public int iLabelIndexCount;
		public int iLabelIndexNhfCopyCount;
		public int iLabelIndexRecvCount;

		public bool bIsAborted;

		public tWholeData_LABELINDEX_ITEM()
		{
			Order_No_Disp = string.Empty;
		}
	}

	//プリントマガジン枚数依存印刷
	//バリット解析結果(プリント仕様ではコチラを使用します)
	public class CPaperSortMagazineInfo
	{
		public int PaperWidth;
		public int Surface;
		public ulong Remaind;
		public string PaperName;
		public int Feed;
		public uint Presence;
	}

	public class CPaperSortValidMagazineGroup
	{
		public List<CPaperSortMagazineInfo> magazine;
		public string GroupName;

		/// <summary>
		/// Creates the magazine list so a new group can be filled directly.
		/// </summary>
		public CPaperSortValidMagazineGroup()
		{
			magazine = new List<CPaperSortMagazineInfo>();
		}
	}

	public class CPaperSortValidMagazinePrinter
	{
		public List<CPaperSortMagazineInfo> magazine;
		public string Custom_MachineTypeName;
		public string IPAdress;

		/// <summary>
		/// Creates the magazine list so a new printer entry can be filled directly.
		/// </summary>
		public CPaperSortValidMagazinePrinter()
		{
			magazine = new List<CPaperSortMagazineInfo>();
		}
	}

	public class CSortResInfo
	{
		public int usePaperNum;
		public int validPaperNum;
		public int invalidPaperNum;
		public string validPaperAscStr;
		public string invalidPaperAscStr;
		public string validPaperDescStr;
		public string invalidPaperDescStr;

		/// <summary>
		/// All counts are zero and every string is empty, so a fresh instance can be compared or
		/// concatenated without null checks.
		/// </summary>
		public CSortResInfo()
		{
			usePaperNum = 0;
			validPaperNum = 0;
			invalidPaperNum = 0;
			validPaperAscStr = string.Empty;
			invalidPaperAscStr = string.Empty;
			validPaperDescStr = string.Empty;
			invalidPaperDescStr = string.Empty;
		}
	}

	/// <summary>
	/// Sort key for ascending paper order: entries with no invalid papers come before any entry
	/// that has some.
	/// </summary>
	internal class paperSortAsc : IComparable
	{
		public int invalidPaerNum;
		public int validPaperNum;
		public string Order_ID;
		public int No;
		public string validPaerAscStr;
		public string invalidPaerAscStr;

		public paperSortAsc(
			int pValidPaperNum,
			int pInvalidPaperNum,
			string pValidPaerAscStr,
			string pInvalidPaerAscStr,
			int pNo,
			string pOrder_ID
		)
		{
			validPaperNum = pValidPaperNum;
			invalidPaerNum = pInvalidPaperNum;
			Order_ID = pOrder_ID;
			No = pNo;
			validPaerAscStr = pValidPaerAscStr;
			invalidPaerAscStr = pInvalidPaerAscStr;
		}

		/// <summary>
		/// Casts the argument to paperSortAsc, so any other type throws. When both have no invalid
		/// papers, validPaerAscStr decides using culture-sensitive order; when both have invalid
		/// papers, validPaerAscStr decides if both have valid papers, else invalidPaerAscStr.
		/// Matching strings fall back to No, lower first, and the method never returns 0. Example:
		/// A (invalid 0) against B (invalid 1) returns -1, so A sorts first.
		/// </summary>
		public int CompareTo(Object x)
		{
			int ret = -1;
			if (invalidPaerNum == 0) {
				if (((paperSortAsc) x).invalidPaerNum > 0) {
					return -1;
				}

				ret = validPaerAscStr.CompareTo(((paperSortAsc) x).validPaerAscStr);
				if (ret == 0) {
					if (No > ((paperSortAsc) x).No) {
						return 1;
					}
					else {
						return -1;
					}
				}
				else {
					return ret;
				}
			}
			else {
				if (((paperSortAsc) x).invalidPaerNum == 0) {
					return 1;
				}

				// When either side lacks valid papers, the invalid-paper string decides instead.
				if (validPaperNum > 0 && ((paperSortAsc) x).validPaperNum > 0) {
					ret = validPaerAscStr.CompareTo(((paperSortAsc) x).validPaerAscStr);
					if (ret == 0) {
						if (No > ((paperSortAsc) x).No) {
							return 1;
						}
						else {
							return -1;
						}
					}
					else {
						return ret;
					}
				}
				else {
					ret = invalidPaerAscStr.CompareTo(((paperSortAsc) x).invalidPaerAscStr);
					if (ret == 0) {
						if (No > ((paperSortAsc) x).No) {
							return 1;
						}
						else {
							return -1;
						}
					}
					else {
						return ret;
					}
				}
			}
		}
	}

	/// <summary>
	/// Descending counterpart of paperSortAsc: entries without invalid papers still come first, but
	/// string order inside each group is reversed.
	/// </summary>
	internal class paperSortDesc : IComparable
	{
		public int invalidPaerNum;
		public int validPaperNum;
		public string Order_ID;
		public int No;
		public string validPaerAscStr;
		public string invalidPaerAscStr;

		public paperSortDesc(
			int pValidPaperNum,
			int pInvalidPaperNum,
			string pValidPaerAscStr,
			string pInvalidPaerAscStr,
			int pNo,
			string pOrder_ID
		)
		{
			validPaperNum = pValidPaperNum;
			invalidPaerNum = pInvalidPaperNum;
			Order_ID = pOrder_ID;
			No = pNo;
			validPaerAscStr = pValidPaerAscStr;
			invalidPaerAscStr = pInvalidPaerAscStr;
		}

		/// <summary>
		/// Same grouping as paperSortAsc, but the invalid group compares only invalidPaerAscStr,
		/// and any non-zero string result is flipped to the opposite sign. Ties still fall back to
		/// No in ascending order. Example: "A" against "B" compares negative, becomes 1, so "B"
		/// sorts first.
		/// </summary>
		public int CompareTo(Object x)
		{
			int ret = -1;
			if (invalidPaerNum == 0) {
				if (((paperSortDesc) x).invalidPaerNum > 0) {
					return -1;
				}

				ret = validPaerAscStr.CompareTo(((paperSortDesc) x).validPaerAscStr);
				if (ret == 0) {
					if (No > ((paperSortDesc) x).No) {
						return 1;
					}
					else {
						return -1;
					}
				}
				else {
					if (ret < 0) {
						ret = 1;
					}
					else {
						ret = -1;
					}

					return ret;
				}
			}
			else {
				if (((paperSortDesc) x).invalidPaerNum == 0) {
					return 1;
				}

				ret = invalidPaerAscStr.CompareTo(((paperSortDesc) x).invalidPaerAscStr);
				if (ret == 0) {
					if (No > ((paperSortDesc) x).No) {
						return 1;
					}
					else {
						return -1;
					}
				}
				else {
					if (ret < 0) {
						ret = 1;
					}
					else {
						ret = -1;
					}

					return ret;
				}
			}
		}
	}


	/// <summary>
	/// Sort key ordering entries by the UsePaper string alone, ties broken by No.
	/// </summary>
	internal class paperZeroSortAsc : IComparable
	{
		public string Order_ID;
		public int No;
		public string UsePaper;

		public paperZeroSortAsc(string pUsePaper, int pNo, string pOrder_ID)
		{
			Order_ID = pOrder_ID;
			No = pNo;
			UsePaper = pUsePaper;
		}

		/// <summary>
		/// Culture-sensitive order on UsePaper; equal strings return 1 or -1 by No, lower No first,
		/// so 0 is never returned.
		/// </summary>
		public int CompareTo(Object x)
		{
			int ret = UsePaper.CompareTo(((paperZeroSortAsc) x).UsePaper);
			if (ret == 0) {
				if (No > ((paperZeroSortAsc) x).No) {
					return 1;
				}
				else {
					return -1;
				}
			}
			else {
				return ret;
			}
		}
	}

	/// <summary>
	/// Descending form of paperZeroSortAsc.
	/// </summary>
	internal class paperZeroSortDesc : IComparable
	{
		public string Order_ID;
		public int No;
		public string UsePaper;

		public paperZeroSortDesc(string pUsePaper, int pNo, string pOrder_ID)
		{
			Order_ID = pOrder_ID;
			No = pNo;
			UsePaper = pUsePaper;
		}

		/// <summary>
		/// Reverses the UsePaper order by mapping any non-zero result to the opposite sign, but
		/// keeps No ascending on ties; for example "B" against "A" returns -1.
		/// </summary>
		public int CompareTo(Object x)
		{
			int ret = UsePaper.CompareTo(((paperZeroSortDesc) x).UsePaper);
			if (ret == 0) {
				if (No > ((paperZeroSortDesc) x).No) {
					return 1;
				}
				else {
					return -1;
				}
			}
			else {
				if (ret < 0) {
					ret = 1;
				}
				else {
					ret = -1;
				}

				return ret;
			}
		}
	}
}
