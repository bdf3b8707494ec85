/*
 * Bridges the order-management controller and an external POS connector process over IPC. Internal
 * events become XML messages: order start, device status, order completion, reserve and
 * print-order state changes, and totals. Request and response pairs are also relayed between the
 * POS side and the input controller. The entry point fep_WGPOS runs four dispatchers for every
 * event; each handler ignores message IDs it does not own, and three of them are small state
 * machines whose INIT/COMMU states and error-wait counters live in the caller's tWholeData.wgPos.
 * Every outgoing message is serialized by XmlAccess, terminated with a zero byte in sendMessage
 * and delivered by sendIpcMessage, which retries and holds back POS traffic until the connector
 * reports init complete. A device-information XML file is also built from registry values, ini
 * files and system calls once controller and film-device readiness have both been seen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Win32;
using ZENROTIX.IPC;
using ZENROTIX.WIN32API;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common;
using ZENROTIX.DB.manageOrder;
using ZENROTIX.DB.manageTotalData;
using ZENROTIX.OutDeviceIf;
using ZENROTIX.OutImageCreate.Price.PriceSheet;
using ZENROTIX.OutImageCreate;

using ZENROTIX.Controller.ManageOrder;


namespace ZENROTIX.Controller.ManageOrder
{
	/// <summary>
	/// FrontEndProcessing窓口管理クラス
	/// </summary>
	public class FrontEndProcessing
	{
		#region 独自構造体

		/// <summary>
		/// メモリ状態アクセス用構造体
		/// </summary>
		public struct MEMORY_STATUS
		{
			/// <summary>
			/// Field order and the int width of each field must follow the buffer layout that
			/// GlobalMemoryStatus fills, because the struct is passed to it by ref. MemLength must
			/// be set to the struct size before the call. onMemSize sits in the third slot, which
			/// receives total physical memory and is the only field GetMemorySize reads.
			/// </summary>
			public int MemLength;
			public int nowMemoryLoad;
			public int onMemSize;
			public int nowActiMem;
			public int TotalPageFile;
			public int nowActiPageFile;
			public int TotalVirtual;
			public int nowActiVirtual;
		}

		/// <summary>
		/// 機器情報ファイル用：システム情報用構造体
		/// </summary>
		[XmlRoot("device")]
		public struct SYSTEM_INFO{
			/// <summary>
			/// Root of the device-information file that CreateSystemInfoFile writes with
			/// XmlSerializer under the element name "device". Members without an XmlElement
			/// attribute, such as vendor, serialize under their field names. The XmlElement on the
			/// list emits each DEVICE_INFO as a repeated device_details element with no wrapper, so
			/// a null devInfo simply leaves the element out.
			/// </summary>
			[XmlElement("created_date_time")]
			public string date;				// システム日時
			public VENDOR_INFO vendor;			// ベンダー情報用構造体
			[XmlElement("device_details")]
			public List<DEVICE_INFO> devInfo;	// 機器情報用構造体
			[XmlElement("software_details")]
			public SOFTWARE_DETAILS softDetails;	// ソフトウェア詳細用構造体
			[XmlElement("hardware_details")]
			public HARDWARE_DETAILS hardDetails;	// ハードウェア詳細用構造体
		}

		/// <summary>
		/// 機器情報ファイル用：ベンダー情報用構造体
		/// </summary>
		public struct VENDOR_INFO
		{
			[XmlElement("vendor_name")]
			public string name;
		}

		/// <summary>
		/// 機器情報ファイル用：機器情報用構造体
		/// </summary>
		public struct DEVICE_INFO
		{
			[XmlElement("device_type")]
			public string type;
			[XmlElement("device_model")]
			public string model;
			[XmlElement("operating_sytem")]
			public string osName;
			[XmlElement("service_pack")]
			public string spName;
		}

		/// <summary>
		/// 機器情報ファイル用：ソフトウェア詳細用構造体
		/// </summary>
		public struct SOFTWARE_DETAILS{
			/// <summary>
			/// Each SOFTWARE_INFO becomes a repeated "software" element in the order
			/// GetSoftwareDetails added it; its name and version fields have no attributes and
			/// serialize under those field names.
			/// </summary>
			[XmlElement("software")]
			public SOFTWARE_INFO[] softInfoArray;
		}

		/// <summary>
		/// 機器情報ファイル用：ソフトウェア情報用構造体
		/// </summary>
		public struct SOFTWARE_INFO
		{
			public string name;
			public string version;
		}

		/// <summary>
		/// 機器情報ファイル用：ハードウェア詳細用構造体
		/// </summary>
		public struct HARDWARE_DETAILS
		{
			/// <summary>
			/// memSize holds whole megabytes as text and hddInfoArray holds one entry per ready
			/// drive; both are null for the bNexLab case, which drops them from the output file.
			/// </summary>
			[XmlElement("device_ram_in_mb")]
			public string memSize;			// メモリ容量
			[XmlElement("device_free_hdd_space")]
			public HDD_INFO[] hddInfoArray;		// ハードディスク情報構造体
			[XmlElement("peripheral_details")]
			public PERIPHERAL_DETAILS perDetails;	// 周辺機器詳細用構造体
		}

		/// <summary>
		/// 機器情報ファイル用：ハードディスク情報用構造体
		/// </summary>
		public struct HDD_INFO
		{
			/// <summary>
			/// Drive letter only, without a colon ("C" or "D"), as listed in GetHddInfoArray; space
			/// is free gigabytes with one decimal.
			/// </summary>
			public string drive;
			[XmlElement("space_in_gb")]
			public string space;
		}

		/// <summary>
		/// 機器情報ファイル用：周辺機器詳細用構造体
		/// </summary>
		public struct PERIPHERAL_DETAILS
		{
			/// <summary>
			/// One entry per peripheral that GetHardwareDetails detected; the same printer model
			/// can appear twice, once as printer and once as paper processor.
			/// </summary>
			[XmlElement("peripheral")]
			public PERIPHERAL_INFO[] perInfoArray;
		}

		/// <summary>
		/// 機器情報ファイル用：周辺機器情報用構造体
		/// </summary>
		public struct PERIPHERAL_INFO
		{
			/// <summary>
			/// type is one of the fixed category strings chosen in GetHardwareDetails; model is a
			/// name or a single space when the name could not be found.
			/// </summary>
			[XmlElement("peripheral_type")]
			public string type;
			[XmlElement("peripheral_model")]
			public string model;
		}

		#endregion

		#region メモリ状態取得 API

			/// <summary>
			/// Win32 call that fills MEMORY_STATUS in place; GetMemorySize is its only caller in
			/// this class.
			/// </summary>
			[DllImport("kernel32.dll")]
			private static extern void GlobalMemoryStatus(ref MEMORY_STATUS lpBuffer);

		#endregion

		#region メンバ

		/// <summary>
		/// Event queue back into the controller; this class posts screen-refresh, start-order and
		/// flag-update events to it rather than acting on them directly.
		/// </summary>
		private ManageQueueBuffer m_Queue;							//< 処理済オーダーのDB更新指示用IES
		/// <summary>
		/// Shared debug log; levels 0 and 1 mark failures, 2 and 3 trace normal message flow, and
		/// FileOut is forced only after an IPC send finally fails.
		/// </summary>
		private CTalmevexLogCommon2 m_OrderLog;							//< デバックログ書き込み用
		/// <summary>
		/// Order database access used to read order info, pieces and print-channel settings, and to
		/// look up order IDs by reference number.
		/// </summary>
		private manageOrderData m_manageOrderData;					//< オーダーDBの情報取得・更新用
		/// <summary>
		/// Shared timer service. Four timer numbers are armed through it: the 10-second
		/// status-confirm timer for 3C56H and the 30-second reply timeouts for 3C54H, 2352H and
		/// 3804H.
		/// </summary>
		private ManageTimer m_Timer;								//< タイムアウト監視用ﾀｲﾏｲﾍﾞﾝﾄ生成ｸﾗｽ
		/// <summary>
		/// Totals database object, used only to export film-device totals to a fixed XML path
		/// before each totals reply.
		/// </summary>
		private manageTotalData m_manageTotalData;					//< 機器カウンタDB更新
        /// <summary>
        /// Publisher interface used by GetCDTotalCounts to dump media-output totals to a file
        /// before parsing them.
        /// </summary>
        private OutDeviceRenveRex m_OD4Pub;						//< E.Ｚパブリッシャー

        //< poscon通信開始後FLAG
		private bool m_bPosConnectInitComplete;

		#endregion

		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		public FrontEndProcessing() { }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="pQueue"></param>
		/// <param name="pOrderLog"></param>
		/// <param name="pManageOrderData"></param>
		/// <param name="MTimer"></param>
		public FrontEndProcessing(ManageQueueBuffer pQueue, CTalmevexLogCommon2 pOrderLog, manageOrderData pManageOrderData,
							ManageTimer MTimer, ref manageTotalData manageTotalData, ref OutDeviceRenveRex OD4Pub)
		{
			// Only stores references. The default constructor leaves every field null, and
			// m_bPosConnectInitComplete starts false until fep_WGPOS copies the current value from
			// wholeData.
			m_Queue = pQueue;
			m_OrderLog = pOrderLog;
			m_manageOrderData = pManageOrderData;
			m_Timer = MTimer;
			m_manageTotalData = manageTotalData;
			m_OD4Pub = OD4Pub;
		}

		#region オーダー開始処理要求

        /// <summary>
        /// 固有PへIPC送信：オーダー開始要求(3C55H)
        /// </summary>
        public void sendMessage_0x3c55(string Order_ID, bool bDevOnly)
        {
			// Builds and sends the order-start message for one order. It loads the order record,
			// its pieces, the print-channel settings and the order info. It then fills identity
			// fields (reference number, host, user, source), print quantities and paper codes
			// (zeroed when bDevOnly is true), and promo-print data. Called with bDevOnly false at
			// order end and true when a reserve order reaches the CODE state.
			string WgLog = string.Empty;

			// These strings exist only for the log line below; each mirrors what was just added to
			// the message.
			string DEBUG_strHost       = string.Empty;
			string DEBUG_strUser       = string.Empty;
			string DEBUG_strRefID      = string.Empty;
			string DEBUG_strTmpltName  = string.Empty;

			// Header ID string and XML version are set on every outgoing message built in this
			// class; the numeric IPC message number is passed separately when sending.
			IPC_3C55 xmlData = new IPC_3C55();

			xmlData.m_FIPC_Header.m_FMessageID = "0x3C55";							//メッセージID
			xmlData.m_FIPC_Body_3C55.m_FTalmevexXMLVersion = 1;							//XMLﾊﾞｰｼﾞｮﾝ

			//オーダーデータの取得
			tOrderData orderData;

			OrderDataAcc.LoadOrderData(Order_ID, out orderData);
	
			//入力メディアの取得
			List<Piece_Info> Piece_InfoList = new List<Piece_Info>();
			m_manageOrderData.selectPiece_InfosToStruct(Order_ID, out Piece_InfoList, false);

			//印画紙プリントチャネルの設定情報取得
			PrintCH_Settings printCHData = new PrintCH_Settings();
			m_manageOrderData.selectPrintCH_SettingsToStruct(Order_ID, ref printCHData);

			//オーダー情報の取得
			Order_Info OrderInfo;
			m_manageOrderData.selectOrder_InfoToStruct(Order_ID, out OrderInfo);

			//注文番号
			string NoOderNo = string.Empty;
			// KIOSK orders are identified to the POS side by their external reference ID and also
			// get a template file; every other order type uses the display order number. Example:
			// source host "H1" with reference "000000012345" gives the template file name
			// "H1000000012345.csv", which is also what the log shows as the template name.
			if ((UInt32)eNKWGORDER_TYPE.KIOSK == orderData.orderData.WGOrderInfo.OrderType)
			{
				xmlData.m_FIPC_Body_3C55.m_VReference_Number.Add(orderData.orderData.WGOrderInfo.OrderRefID);
				DEBUG_strRefID = orderData.orderData.WGOrderInfo.OrderRefID;

				// The file name is added to the message before the file is written, so the message
				// names it even if writing fails.
				string templeteFileName = orderData.orderData.Src_Host_Name + orderData.orderData.WGOrderInfo.OrderRefID + ".csv";
				xmlData.m_FIPC_Body_3C55.m_VTemplete_Info_File_Name.Add(templeteFileName);
				NoOderNo = templeteFileName;

				// Writing the template file is best effort: WGPOS_WriteTemplateCSVFile already
				// catches its own write errors, so this catch mainly sees path-resolution
				// failures, which are logged while the message is still sent.
				try
				{
					// Resolved against the process's current directory, three levels up, so the
					// file lands elsewhere if the working directory changes.
					string pathTempName = Path.GetFullPath("..\\..\\..\\common\\PosConnector\\Tmp\\" + templeteFileName);
					WGPOS_WriteTemplateCSVFile(ref orderData, pathTempName);
				}
				catch(Exception e)
				{
					m_OrderLog.LogToMemory(0, "Exception BadtempleteFileName :" + e.Message);
				}
			}
			else
			{
				xmlData.m_FIPC_Body_3C55.m_VReference_Number.Add(orderData.orderData.Order_No_Disp);
				DEBUG_strRefID = orderData.orderData.Order_No_Disp;
			}
			

			// Source ID is taken from the first input piece; an order with no pieces sends 0.
			xmlData.m_FIPC_Body_3C55.m_FSource_Id = 0;
			if (0 < Piece_InfoList.Count)
			{
				xmlData.m_FIPC_Body_3C55.m_FSource_Id = Piece_InfoList[0].m_FInput_Src_ID;
			}

			//ホスト、ユーザー名
			if (0 < OrderInfo.m_VSrc_Host_Name.Count)
			{
				// Only the first host and the first user name are forwarded; with an empty list
				// the element is left absent and the log shows an empty string.
				xmlData.m_FIPC_Body_3C55.m_VHost.Add(OrderInfo.m_VSrc_Host_Name[0]);
				DEBUG_strHost = OrderInfo.m_VSrc_Host_Name[0];
			}

			if (0 < OrderInfo.m_VSrc_User_Name.Count)
			{
				xmlData.m_FIPC_Body_3C55.m_VUser.Add(OrderInfo.m_VSrc_User_Name[0]);
				DEBUG_strUser = OrderInfo.m_VSrc_User_Name[0];
			}

			// Film frame type is copied in both branches below, including dev-only requests.
			xmlData.m_FIPC_Body_3C55.m_FFilm_Frame_Type = orderData.orderData.WGOrderInfo.FilmType;

			// Dev-only request: channel NO_PRINT and every count, feed, width, viewer and media
			// field zeroed, so the receiver sees an order with no print or media output. The promo
			// block after this branch still runs for such orders.
			if (bDevOnly)
			{
				//専用ボタンから開始依頼で来た場合は最低限の処理要求をだしておく
				xmlData.m_FIPC_Body_3C55.m_FOrder_Type = (uint)eNKWGOrderInfoOrderType.DEVONLY;
				xmlData.m_FIPC_Body_3C55.m_FPrint_Channel_Number = (uint)CT15ChannelID.NO_PRINT;
				xmlData.m_FIPC_Body_3C55.m_FPrint_Counts_1 = 0;
				xmlData.m_FIPC_Body_3C55.m_FPrint_Counts_2 = 0;
				xmlData.m_FIPC_Body_3C55.m_FPrint_Counts_3 = 0;
				xmlData.m_FIPC_Body_3C55.m_FIndex_Counts = 0;
				xmlData.m_FIPC_Body_3C55.m_FRequested_Index_Counts = 0;
				xmlData.m_FIPC_Body_3C55.m_FPaper_Advance_1 = 0;
				xmlData.m_FIPC_Body_3C55.m_FPaper_Advance_2 = 0;
				xmlData.m_FIPC_Body_3C55.m_FPaper_Advance_3 = 0;
				xmlData.m_FIPC_Body_3C55.m_FPaper_Width_1 = 0;
				xmlData.m_FIPC_Body_3C55.m_FPaper_Width_2 = 0;
				xmlData.m_FIPC_Body_3C55.m_FPaper_Width_3 = 0;
				xmlData.m_FIPC_Body_3C55.m_FViewer_Type = 0;
				xmlData.m_FIPC_Body_3C55.m_FMedia_Output_Counts = 0;
			}
			else
			{
				// Reserve orders are also sent as DEVONLY here, but unlike the bDevOnly path their
				// counts, widths, viewer type and media count are still filled in.
				xmlData.m_FIPC_Body_3C55.m_FOrder_Type = (uint)eNKWGOrderInfoOrderType.NORMAL;

				if (orderData.orderData.IsReserveOrder)
				{
					xmlData.m_FIPC_Body_3C55.m_FOrder_Type = (uint)eNKWGOrderInfoOrderType.DEVONLY;
				}

				//プリントチャネル
				xmlData.m_FIPC_Body_3C55.m_FPrint_Channel_Number = orderData.orderData.PrintChNo;

				//プリント枚数を取得
				uint iPrintedNumC = 0;
				uint iPrintedNumP = 0;
				uint iPrintedNumH = 0;
				uint iPrintedNumIndex = 0;		
				xmlData.m_FIPC_Body_3C55.m_FPrint_Counts_1 = 0;
				xmlData.m_FIPC_Body_3C55.m_FPrint_Counts_2 = 0;
				xmlData.m_FIPC_Body_3C55.m_FPrint_Counts_3 = 0;
				xmlData.m_FIPC_Body_3C55.m_FIndex_Counts = 0;

				// Counts come from the order's print tables through WGPOS_GetPrintedNum, which
				// always returns true, so the four fields always take the computed sums.
				if(WGPOS_GetPrintedNum(ref orderData, ref iPrintedNumC, ref iPrintedNumP, ref iPrintedNumH, ref iPrintedNumIndex))
				{
					xmlData.m_FIPC_Body_3C55.m_FPrint_Counts_1 = iPrintedNumC;
					xmlData.m_FIPC_Body_3C55.m_FPrint_Counts_2 = iPrintedNumP;
					xmlData.m_FIPC_Body_3C55.m_FPrint_Counts_3 = iPrintedNumH;
					xmlData.m_FIPC_Body_3C55.m_FIndex_Counts = iPrintedNumIndex;
				}

				//Viewer Type
				xmlData.m_FIPC_Body_3C55.m_FViewer_Type = (uint)eNKWGOrderInfoViewerType.NONE;
				// Viewer type precedence: a picture CD first, then a media service whose name
				// starts with "Export", then a DVD media type. A WG DVD order overrides whichever
				// was chosen because its check comes after the chain; with none of these it stays
				// NONE.
				if (orderData.orderData.IsPictureCD)
				{
					xmlData.m_FIPC_Body_3C55.m_FViewer_Type = (uint)eNKWGOrderInfoViewerType.PICTURE_CD;

				}
				else if (orderData.orderData.OutMediaServiceName.StartsWith("Export")) //エクスポートの場合
				{
					xmlData.m_FIPC_Body_3C55.m_FViewer_Type = (uint)eNKWGOrderInfoViewerType.EXPORT;
				}
				else if(WGPOS_IsDVD(orderData))
				{
					xmlData.m_FIPC_Body_3C55.m_FViewer_Type = (uint)eNKWGOrderInfoViewerType.DVD;
				}

				if (orderData.dispData.IsWGDVDOrder)
				{
					xmlData.m_FIPC_Body_3C55.m_FViewer_Type = (uint)eNKWGOrderInfoViewerType.WG_DVD;
				}
				
				//Index枚数
				xmlData.m_FIPC_Body_3C55.m_FRequested_Index_Counts = 0;
				// The requested index count is sent only when the channel's index switch is on;
				// otherwise it stays 0 regardless of the configured count.
				if(0 < printCHData.m_FIndex_Print_Setting.m_FOutIndexSw)
				{
					//インデックスプリントあり
				    // PosConnectの方針によりカウント値で設定する
					xmlData.m_FIPC_Body_3C55.m_FRequested_Index_Counts = printCHData.m_FIndex_Print_Setting.m_FOutIndexCount;
				}

                // Feeds are copied unchanged per size slot C, P and H; only widths pass through
                // the code table below.
                xmlData.m_FIPC_Body_3C55.m_FPaper_Advance_1 = printCHData.m_FPrint_Setting.m_FPrint_C_Size.m_FFeed;
                xmlData.m_FIPC_Body_3C55.m_FPaper_Advance_2 = printCHData.m_FPrint_Setting.m_FPrint_P_Size.m_FFeed;
                xmlData.m_FIPC_Body_3C55.m_FPaper_Advance_3 = printCHData.m_FPrint_Setting.m_FPrint_H_Size.m_FFeed;
                // Width per slot starts at 0. For each configured paper type whose number equals
                // the slot's paper type, the dialog width m_FHaba is taken and
                // WGPOS_GetCommercialPaperWidth may replace it for sheet printers. If several
                // paper types match, the last one wins; if none matches, the width stays 0 and
                // maps to code 0.
                UInt32 paperWidthC = 0;
				UInt32 paperWidthP = 0;
				UInt32 paperWidthH = 0;
				for (int iPaperCnt = 0; iPaperCnt < printCHData.m_FPaper_Setting.m_VPaper_Type.Count; iPaperCnt++)
				{
					if (printCHData.m_FPrint_Setting.m_FPrint_C_Size.m_FPaper_Type_No == printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt].m_FPaper_Type_No)
					{
						paperWidthC = printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt].m_FHaba;
						WGPOS_GetCommercialPaperWidth(printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt], ref paperWidthC);
					}
					if (printCHData.m_FPrint_Setting.m_FPrint_P_Size.m_FPaper_Type_No == printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt].m_FPaper_Type_No)
					{
						paperWidthP = printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt].m_FHaba;
						WGPOS_GetCommercialPaperWidth(printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt], ref paperWidthP);
					}
					if (printCHData.m_FPrint_Setting.m_FPrint_H_Size.m_FPaper_Type_No == printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt].m_FPaper_Type_No)
					{
						paperWidthH = printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt].m_FHaba;
						WGPOS_GetCommercialPaperWidth(printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt], ref paperWidthH);
					}			
				}
				
				// WGPOS_PaperWidthValue zeroes the target field and then writes the table code, so
				// a width that is not in the table sends 0.
				WGPOS_PaperWidthValue(ref xmlData.m_FIPC_Body_3C55.m_FPaper_Width_1, paperWidthC);
				WGPOS_PaperWidthValue(ref xmlData.m_FIPC_Body_3C55.m_FPaper_Width_2, paperWidthP);
				WGPOS_PaperWidthValue(ref xmlData.m_FIPC_Body_3C55.m_FPaper_Width_3, paperWidthH);
				
				//メディア出力が"する"の場合
				if (0 < printCHData.m_FOutput_Media_Setting.m_FOutMediaSw)
				{
					// With media output enabled in the channel, the count is the order's repeat
					// count, but an Export service is always reported as one output. With the
					// switch off this field is not set here.
					xmlData.m_FIPC_Body_3C55.m_FMedia_Output_Counts = orderData.orderData.OutMediaRept;

					//メディア出力がビューワ－（Export）の場合
					if (orderData.orderData.OutMediaServiceName.StartsWith("Export")) 
					{
						xmlData.m_FIPC_Body_3C55.m_FMedia_Output_Counts = 1;
					}
				}
			}

			//プロモプリントがあるなら
			if(orderData.orderData.WGPromoPrint.bEnable)
			{
				// Promo data is added whenever the order has promo printing enabled, including
				// dev-only requests. The count is the printed number from the first price-print
				// record, or 1 when there is no record.
				xmlData.m_FIPC_Body_3C55.m_VPromoPrint_File.Add(orderData.orderData.WGPromoPrint.PromoPrintFile);
				if(0 < orderData.PricePrint.Count)
				{
					xmlData.m_FIPC_Body_3C55.m_VPromoPrint_Counts.Add(orderData.PricePrint[0].PricingSheetPrintedNum);
				}
				else
				{
					//プロモプリント枚数は無印で必ず1
					xmlData.m_FIPC_Body_3C55.m_VPromoPrint_Counts.Add(1);
				}
			
				//プロモ印刷のステータスを2:SND処理中に設定しておく
				PromoPrintTable promoPrintTable = new PromoPrintTable();
				// Sets the promo record to status "2" before the message is sent, so the status
				// changes even if the IPC send later fails or is held back.
				promoPrintTable.UpdateStatus(orderData.orderData.WGPromoPrint.OrderOrigin,
					orderData.orderData.WGPromoPrint.OriginOrderNumber, 
					orderData.orderData.WGPromoPrint.EnvelopeNumber, "2");
			}
			
			//アカウ→固有P
			string logStr = string.Empty;
			// Twenty-one numbered placeholders matched by position to the arguments below; adding
			// a field means keeping both lists aligned.
			const String STR_LOG = "SendIpc3C55h(RefNo={0}, Host={1}, User={2}, SourecID={3}, FilmFrameType={4}, "+
					"TempleteFileName={5}, OrderType={6}, PrintCH={7}, Paper1(幅:{8} 送り:{9} 枚数:{10}), "+
					"Paper2(幅:{11} 送り:{12} 枚数:{13}), Paper3(幅:{14} 送り:{15} 枚数:{16}), "+
					"ReqIndexCnt={17}, IndexCnt={18}, MediaOutCnt={19}, ViewerType={20})";
			logStr = string.Format(STR_LOG,  DEBUG_strRefID, DEBUG_strHost, DEBUG_strUser,
					xmlData.m_FIPC_Body_3C55.m_FSource_Id, xmlData.m_FIPC_Body_3C55.m_FFilm_Frame_Type, 
					NoOderNo, xmlData.m_FIPC_Body_3C55.m_FOrder_Type, 
					xmlData.m_FIPC_Body_3C55.m_FPrint_Channel_Number,
                    xmlData.m_FIPC_Body_3C55.m_FPaper_Width_1, xmlData.m_FIPC_Body_3C55.m_FPaper_Advance_1, xmlData.m_FIPC_Body_3C55.m_FPrint_Counts_1,
                    xmlData.m_FIPC_Body_3C55.m_FPaper_Width_2, xmlData.m_FIPC_Body_3C55.m_FPaper_Advance_2, xmlData.m_FIPC_Body_3C55.m_FPrint_Counts_2, xmlData.m_FIPC_Body_3C55.m_FPaper_Width_3, xmlData.m_FIPC_Body_3C55.m_FPaper_Advance_3, xmlData.m_FIPC_Body_3C55.m_FPrint_Counts_3,
					xmlData.m_FIPC_Body_3C55.m_FRequested_Index_Counts, xmlData.m_FIPC_Body_3C55.m_FIndex_Counts, 
					xmlData.m_FIPC_Body_3C55.m_FMedia_Output_Counts, xmlData.m_FIPC_Body_3C55.m_FViewer_Type); 
			m_OrderLog.LogToMemory(3, logStr);

			byte[] sendData;
			// Serialized XML bytes; sendMessage appends the terminating zero byte.
			XmlAccess.XMLStruct2Mem<IPC_3C55>(xmlData, out sendData);
			// The numeric message number is given here independently of the header string set
			// above, so changing one does not change the other.
			sendMessage(CRegAcc.getIpcName(eRegAcc_MODULE.TALMEVEX_POS), 15445,  sendData);
        }
		
		#endregion

		#region 印刷状態通知処理

        ///<summary>
        /// [WGPOS]固有P←印刷状態通知(3C56H)送信 (印刷状態イベント受信時)
        ///</summary>
        public void Wg_UpdateMiniLabInfo(EvtMsg MessageID, object inEvent, ref tWholeData wholeData)
        {
            // Handles device-status events and decides when to send the status message. Video-send
            // and startup events send the stored statuses unconditionally. Film-processor, printer
            // and paper-processor events convert device codes into message statuses: a change to a
            // non-error status is stored and sent at once, while a change to error only arms a
            // countdown, so an error that clears within the wait never reaches the POS side. Timer
            // ticks advance that countdown.
            if ((eMESSAGE_EX_CTRL)MessageID == eMESSAGE_EX_CTRL.MSG_ON_VIDEOSEND)
			{
				//メディア出力通知
				sendMessage_0x3c56(ref wholeData);
			}

			if ((eMESSAGE_EX_CTRL)MessageID == eMESSAGE_EX_CTRL.MSG_ON_00001)
			{
				//起動完了通知
				sendMessage_0x3c56(ref wholeData);
			}

			// Film-processor status arrives as an 8006H IPC payload; the bytes are copied out up
			// to the declared length and deserialized before reading the operation status.
			if ((eMESSAGE_EX_CTRL)MessageID == eMESSAGE_EX_CTRL.MSG_SEND_STATES_NTF)
			{
				//スキャナ状態変化通知 vs.MiniLab
				m_OrderLog.LogToMemory(2, "スキャナ,T-15状態通知[8006H]受信");

				// The cast assumes this message ID always carries a TEventIPC; any other event
				// type would throw here.
				TEventIPC ipcEvent = (TEventIPC)inEvent;
				byte[] xmlData = new byte[(int)ipcEvent.IpcData.dataLen];
				Buffer.BlockCopy(ipcEvent.IpcData.data, 0, xmlData, 0, (int)ipcEvent.IpcData.dataLen);
				IPC_8006 xml;
				XmlAccess.XMLMem2Struct<IPC_8006>(xmlData, out xml);

				//T15状態変換
				eWGipc3C56_FDevStatus nWgStatus_F = Get3C56H_FilmPrcStatus(xml.m_FIPC_Body_8006.m_FT15Status_8006.m_FOperationStatus);
				// Any non-abnormal reading cancels a pending film countdown, even when the stored
				// status does not change.
				if (eWGipc3C56_FDevStatus.ABNORMAL != nWgStatus_F)
				{
					//異常以外のときは異常待ちカウントを初期化
					wholeData.wgPos.iFP_Ng_Cnt = 0;
				}

				//T15状態が変化したら通知
				if (wholeData.wgPos.Film_Processer_Status != (uint)nWgStatus_F)
				{
					// Order matters: IsWaiting3C56HTimer is checked before the counter is set to
					// 6, so the timer starts only when no device countdown is already running.
					// Setting the counter first would make the check true and the timer would
					// never start. A repeated abnormal reading during the wait resets the count to
					// 6 and extends it.
					if (eWGipc3C56_FDevStatus.ABNORMAL != nWgStatus_F)
					{
						//異常以外への遷移は即通知
						wholeData.wgPos.Film_Processer_Status = (uint)nWgStatus_F;
						sendMessage_0x3c56(ref wholeData);
					}
					else
					{
						//異常への遷移は、10秒×回数の間様子をみるためにTimerを使う
						if (false == IsWaiting3C56HTimer(ref wholeData))
						{
							TimerStart_For3c56H();
						}

						// Six ticks of the 10-second timer commit an abnormal film status after
						// about 60 seconds without a normal reading in between.
						wholeData.wgPos.iFP_Ng_Cnt = 6;
					}
				}
			}
			// Printer events carry both printer state and paper-processor state; both are
			// converted and compared before at most one status message is sent.
			if ((eMESSAGE_EX_CTRL)MessageID == eMESSAGE_EX_CTRL.MSG_ON_A002)
			{
				//プリンタ状態変化通知 vs.MiniLab
				m_OrderLog.LogToMemory(2, "プリンタ状態変化通知[A002H]受信");

				EventMessageChangePrinterStatus eventData = (EventMessageChangePrinterStatus)inEvent;
				wholeData.wgPos.RunningTimeCheck();

				// プリンタ状態変換
				eWGipc3C56_PrnStatus nWgStatus_P = Get3C56H_PrinterStatus(eventData.PrnState);
				// A non-error printer reading clears any pending printer countdown, whether or not
				// the stored status changes.
				if (eWGipc3C56_PrnStatus.ERR != nWgStatus_P)
				{
					//異常以外のときは異常待ちカウントを初期化
					wholeData.wgPos.iPR_Ng_Cnt = 0;
				}

				// ペーパープロセッサ状態変換
				eWGipc3C56_PrcStatus nWgStatus_R = Get3C56H_PaparPrcStatus(eventData.PrcState);
				// The paper-processor reading is used only when the first printer's
				// MachineTypeName starts with the prefix tested here. All other printers are
				// forced to EXIST, and in that case the paper-processor wait counter is left as it
				// was rather than cleared. With an empty printer list the converted status is
				// used.
				if (0 < wholeData.printer.Count && wholeData.printer[0].MachineTypeName.StartsWith("QSS") == false)
				{	// QSSシリーズ以外は存在扱い
					nWgStatus_R = eWGipc3C56_PrcStatus.EXIST;
				}else if (eWGipc3C56_PrcStatus.ERR != nWgStatus_R)
				{
					//異常以外のときは異常待ちカウントを初期化
					wholeData.wgPos.iPP_Ng_Cnt = 0;
				}

				//プリンタ・ペーパープロセッサの状態が変化したら状態通知

				bool bSendStatusNtf = false;
				// Printer and paper processor share one send flag, so a change to both produces a
				// single message carrying both new values. Error transitions follow the same
				// arm-then-count pattern as the film processor, with the same 6-tick wait.
				if (wholeData.wgPos.Printer_Status != (uint)nWgStatus_P)
				{
					if (eWGipc3C56_PrnStatus.ERR != nWgStatus_P)
					{
						//異常以外への遷移は即通知
						wholeData.wgPos.Printer_Status = (uint)nWgStatus_P;
						bSendStatusNtf = true;
					}
					else
					{
						//異常への遷移は、10秒×回数の間様子をみるためにTimerを使う
						if (false == IsWaiting3C56HTimer(ref wholeData))
						{
							TimerStart_For3c56H();
						}

						wholeData.wgPos.iPR_Ng_Cnt = 6;
					}
				}

				// Because EXIST is forced above for other printer types, this branch can only
				// store EXIST or start an error wait for printers with the tested prefix.
				if (wholeData.wgPos.Paper_Processor_Status != (uint)nWgStatus_R)
				{
					if (eWGipc3C56_PrcStatus.ERR != nWgStatus_R)
					{
						//異常以外への遷移は即通知
						wholeData.wgPos.Paper_Processor_Status = (uint)nWgStatus_R;
						bSendStatusNtf = true;
					}
					else
					{
						//異常への遷移は、10秒×回数の間様子をみるためにTimerを使う
						if (false == IsWaiting3C56HTimer(ref wholeData))
						{
							TimerStart_For3c56H();
						}

						wholeData.wgPos.iPP_Ng_Cnt = 6;
					}
				}

				// Sent once after both comparisons, so the message always reflects both updates
				// made in this event.
				if (bSendStatusNtf == true)
				{
					sendMessage_0x3c56(ref wholeData);
				}
			}
            // Tick of the status-confirm timer; TimerRecv_For3c56H decrements the counters,
            // commits statuses that reach zero and re-arms the timer while any counter remains.
            if ((eMESSAGE_EX_CTRL)MessageID == eMESSAGE_EX_CTRL.MSG_ON_3C56_TIMEOUT)
            {
                //[3C56H]プリンタ状態チェック確定Timer
                TimerRecv_For3c56H(ref wholeData);
            }
        }

        /// <summary>
        /// 固有PへIPC送信：印刷状態通知(3C56H)
        /// </summary>
        public void sendMessage_0x3c56(ref tWholeData wholeData)
		{
			// Sends the three stored device statuses together with store number, machine type and
			// serial. As a side effect it refreshes wgPos.Store_Number, Machine_Type and
			// Serial_Number, so values found once stay in wholeData and are reused when the config
			// or printer list later lacks them.
			IPC_3C56 xmlData = new IPC_3C56();

			xmlData.m_FIPC_Header.m_FMessageID = "0x3C56";							//メッセージID
			xmlData.m_FIPC_Body_3C56.m_FTalmevexXMLVersion = 1;							//XMLﾊﾞｰｼﾞｮﾝ

			xmlData.m_FIPC_Body_3C56.m_FPrinter_Status = wholeData.wgPos.Printer_Status;
			xmlData.m_FIPC_Body_3C56.m_FPaper_Processor_Status = wholeData.wgPos.Paper_Processor_Status;
			xmlData.m_FIPC_Body_3C56.m_FFilm_Processer_Status = wholeData.wgPos.Film_Processer_Status;

			//ST代表コード取得
			if( 0 < CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus.Count
					&& 0 < CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus[0].m_FPCP_SW)
			{
				// Store number comes from config only while the first picture-care entry exists
				// and its switch is positive; otherwise the value already in wgPos is sent
				// unchanged.
				wholeData.wgPos.Store_Number = Convert.ToUInt32(CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus[0].m_FStoreNumber);
			}

			xmlData.m_FIPC_Body_3C56.m_VStore_Number.Add(wholeData.wgPos.Store_Number);

			// Identity comes from the first printer whose custom machine type equals "MINILAB",
			// ignoring case. When none matches, the earlier machine type and serial stay in wgPos
			// and are sent again.
			for (int iLoopNum = 0; iLoopNum < wholeData.printer.Count; iLoopNum++)
			{
				if (0 == String.Compare(wholeData.printer[iLoopNum].Custom_MachineTypeName, "MINILAB", true))
				{
					wholeData.wgPos.Machine_Type = wholeData.printer[iLoopNum].MachineTypeName;
					// Parsed as a decimal number; Convert.ToUInt32 throws on non-digit characters
					// or values above UInt32.MaxValue, which ends this method before anything is
					// sent.
					wholeData.wgPos.Serial_Number = Convert.ToUInt32(wholeData.printer[iLoopNum].SerialNumber, 10);
					break;
				}
			}

			// Machine type and store number are always added as single list entries, which is why
			// the log can read index 0 of both lists.
			xmlData.m_FIPC_Body_3C56.m_VMachine_Type.Add(wholeData.wgPos.Machine_Type);
			xmlData.m_FIPC_Body_3C56.m_FSerial_Number = wholeData.wgPos.Serial_Number;

			//アカウ→固有P
			string logStr = string.Empty;
			const String STR_LOG = "SendIpc3C56h(Staus(Prn={0}, Prc={1}, T15={2}), MType={3}, Serial={4}, Store={5})";
			logStr = String.Format(STR_LOG, xmlData.m_FIPC_Body_3C56.m_FPrinter_Status, xmlData.m_FIPC_Body_3C56.m_FPaper_Processor_Status, 
							xmlData.m_FIPC_Body_3C56.m_FFilm_Processer_Status, xmlData.m_FIPC_Body_3C56.m_VMachine_Type[0], 
							xmlData.m_FIPC_Body_3C56.m_FSerial_Number, xmlData.m_FIPC_Body_3C56.m_VStore_Number[0]); 

			m_OrderLog.LogToMemory(3, logStr);

			byte[] sendData;
			XmlAccess.XMLStruct2Mem<IPC_3C56>(xmlData, out sendData);
			// Sent to the POS IPC name; sendIpcMessage holds it back until the connector init flag
			// is set.
			sendMessage(CRegAcc.getIpcName(eRegAcc_MODULE.TALMEVEX_POS), 15446, sendData);
		}

		#endregion

		#region ｵｰﾀﾞｰ実行開始確認処理

		/// <summary>
		/// 固有PへIPC送信：オーダー開始確認(3C59H)
		/// </summary>
		/// <param name="Order_ID"></param>
		public void sendMessage_0x3c59(string Order_ID)
		{
			// Sends the order-completion report: identity, viewer type, width codes and surfaces
			// for three paper slots, paper used per slot, promo usage merged into those slots,
			// media count, index paper data and print channel. At order end it follows a full
			// 3C55H and recomputes everything from the stored order rather than from that message.
			IPC_3C59 xmlData = new IPC_3C59();

			string DEBUG_strHost       = string.Empty;
			string DEBUG_strUser       = string.Empty;
			string DEBUG_strRefID      = string.Empty;

			xmlData.m_FIPC_Header.m_FMessageID = "0x3C59";							//メッセージID
			xmlData.m_FIPC_Body_3C59.m_FTalmevexXMLVersion = 1;							//XMLﾊﾞｰｼﾞｮﾝ

			//オーダーデータの取得
			tOrderData orderData;
			OrderDataAcc.LoadOrderData(Order_ID, out orderData);

			// Same reference-number rule as 3C55H: the external reference for KIOSK orders, the
			// display order number otherwise.
			if ((UInt32)eNKWGORDER_TYPE.KIOSK == orderData.orderData.WGOrderInfo.OrderType)
			{
				xmlData.m_FIPC_Body_3C59.m_VReference_Number.Add(orderData.orderData.WGOrderInfo.OrderRefID);
				DEBUG_strRefID = orderData.orderData.WGOrderInfo.OrderRefID;
			}
			else
			{
				xmlData.m_FIPC_Body_3C59.m_VReference_Number.Add(orderData.orderData.Order_No_Disp);
				DEBUG_strRefID = orderData.orderData.Order_No_Disp;
			}
			//Viewer Type
			xmlData.m_FIPC_Body_3C59.m_FViewer_Type = (uint)eNKWGOrderInfoViewerType.NONE;
			// Same viewer-type precedence as in 3C55H, with a WG DVD order overriding the rest.
			if (orderData.orderData.IsPictureCD)
			{
				xmlData.m_FIPC_Body_3C59.m_FViewer_Type = (uint)eNKWGOrderInfoViewerType.PICTURE_CD;

			}
			else if (orderData.orderData.OutMediaServiceName.StartsWith("Export")) //エクスポートの場合
			{
				xmlData.m_FIPC_Body_3C59.m_FViewer_Type = (uint)eNKWGOrderInfoViewerType.EXPORT;
			}
			else if (WGPOS_IsDVD(orderData))
			{
				xmlData.m_FIPC_Body_3C59.m_FViewer_Type = (uint)eNKWGOrderInfoViewerType.DVD;
			}
			// Checked after the chain so it wins over picture CD, Export and DVD.
			if (orderData.dispData.IsWGDVDOrder)
			{
				xmlData.m_FIPC_Body_3C59.m_FViewer_Type = (uint)eNKWGOrderInfoViewerType.WG_DVD;
			}

			//オーダー情報の取得
			Order_Info OrderInfo;
			// Host and user come from order info here and are read after the viewer type; only the
			// first entry of each list is used.
			m_manageOrderData.selectOrder_InfoToStruct(Order_ID, out OrderInfo);

			//ホスト、ユーザー名
			if (0 < OrderInfo.m_VSrc_Host_Name.Count)
			{
				xmlData.m_FIPC_Body_3C59.m_VHost.Add(OrderInfo.m_VSrc_Host_Name[0]);
				DEBUG_strHost = OrderInfo.m_VSrc_Host_Name[0];
			}

			if (0 < OrderInfo.m_VSrc_User_Name.Count)
			{
				xmlData.m_FIPC_Body_3C59.m_VUser.Add(OrderInfo.m_VSrc_User_Name[0]);
				DEBUG_strUser = OrderInfo.m_VSrc_User_Name[0];
			}
			
			//印画紙プリントチャネルの設定情報取得/////////////////////////

			PrintCH_Settings printCHData = new PrintCH_Settings();
			m_manageOrderData.selectPrintCH_SettingsToStruct(Order_ID, ref printCHData);
			
			// Widths start at 0 so a slot with no matching paper type reports code 0; surface is
			// set only when a paper type matches.
			xmlData.m_FIPC_Body_3C59.m_FPaper_Width_1 = 0;
			xmlData.m_FIPC_Body_3C59.m_FPaper_Width_2 = 0;
			xmlData.m_FIPC_Body_3C59.m_FPaper_Width_3 = 0;
			// For each slot: dialog width, then the sheet width override for sheet printers, then
			// the table code. The surface is that paper type's m_FMensitu, and a later matching
			// paper type overwrites an earlier one.
			for (int iPaperCnt = 0; iPaperCnt < printCHData.m_FPaper_Setting.m_VPaper_Type.Count; iPaperCnt++)
			{
				if (printCHData.m_FPrint_Setting.m_FPrint_C_Size.m_FPaper_Type_No == printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt].m_FPaper_Type_No)
				{
					UInt32 width = printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt].m_FHaba;
					WGPOS_GetCommercialPaperWidth(printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt], ref width);
					WGPOS_PaperWidthValue(ref xmlData.m_FIPC_Body_3C59.m_FPaper_Width_1, width);
					xmlData.m_FIPC_Body_3C59.m_FSurface_1 = printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt].m_FMensitu;
				}
				if (printCHData.m_FPrint_Setting.m_FPrint_P_Size.m_FPaper_Type_No == printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt].m_FPaper_Type_No)
				{
					UInt32 width = printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt].m_FHaba;
					WGPOS_GetCommercialPaperWidth(printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt], ref width);
					WGPOS_PaperWidthValue(ref xmlData.m_FIPC_Body_3C59.m_FPaper_Width_2, width);
					xmlData.m_FIPC_Body_3C59.m_FSurface_2 = printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt].m_FMensitu;					
				}
				if (printCHData.m_FPrint_Setting.m_FPrint_H_Size.m_FPaper_Type_No == printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt].m_FPaper_Type_No)
				{
					UInt32 width = printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt].m_FHaba;
					WGPOS_GetCommercialPaperWidth(printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt], ref width);
					WGPOS_PaperWidthValue(ref xmlData.m_FIPC_Body_3C59.m_FPaper_Width_3, width);
					xmlData.m_FIPC_Body_3C59.m_FSurface_3 = printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt].m_FMensitu;
				}

			}
			
			//プリント枚数を取得
			UInt32 iPrintedNumC = 0;
			UInt32 iPrintedNumP = 0;
			UInt32 iPrintedNumH = 0;
			UInt32 iPrintedNumIndex = 0;
			// Usage stays 0 unless printed counts are computed; WGPOS_GetPrintedNum always reports
			// success, so the block below always runs.
			xmlData.m_FIPC_Body_3C59.m_FPaper_usage_1 = 0;
			xmlData.m_FIPC_Body_3C59.m_FPaper_Usage_2 = 0;
			xmlData.m_FIPC_Body_3C59.m_FPaper_Usage_3 = 0;
			if(WGPOS_GetPrintedNum(ref orderData, ref iPrintedNumC, ref iPrintedNumP, ref iPrintedNumH, ref iPrintedNumIndex))
			{
				// Length per slot defaults to the channel feed and is replaced by the original
				// sheet length when the paper belongs to a sheet printer.
				UInt32 paperLengthC = printCHData.m_FPrint_Setting.m_FPrint_C_Size.m_FFeed;
				UInt32 paperLengthP = printCHData.m_FPrint_Setting.m_FPrint_P_Size.m_FFeed;
				UInt32 paperLengthH = printCHData.m_FPrint_Setting.m_FPrint_H_Size.m_FFeed;
				for (int iPaperCnt = 0; iPaperCnt < printCHData.m_FPaper_Setting.m_VPaper_Type.Count; iPaperCnt++)
				{
					if (printCHData.m_FPrint_Setting.m_FPrint_C_Size.m_FPaper_Type_No == printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt].m_FPaper_Type_No)
					{
						WGPOS_GetCommercialPaperLength(printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt], ref paperLengthC);
					}
					if (printCHData.m_FPrint_Setting.m_FPrint_P_Size.m_FPaper_Type_No == printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt].m_FPaper_Type_No)
					{
						WGPOS_GetCommercialPaperLength(printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt], ref paperLengthP);
					}
					if (printCHData.m_FPrint_Setting.m_FPrint_H_Size.m_FPaper_Type_No == printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt].m_FPaper_Type_No)
					{
						WGPOS_GetCommercialPaperLength(printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt], ref paperLengthH);
					}
				}
				// Usage is prints times length per slot. Example: 10 C-size prints with a length
				// of 1270 give 12700, which the log labels in 0.1 mm units.
				xmlData.m_FIPC_Body_3C59.m_FPaper_usage_1 = iPrintedNumC * paperLengthC;
				xmlData.m_FIPC_Body_3C59.m_FPaper_Usage_2 = iPrintedNumP * paperLengthP;
				xmlData.m_FIPC_Body_3C59.m_FPaper_Usage_3 = iPrintedNumH * paperLengthH;
			}

			//プロモ印画紙使用枚数
			if(0 < orderData.PricePrint.Count && 0 < orderData.PricePrint[0].PricingSheetPrintedNum)
			{
				// Runs only when there is a price-print record with a positive printed count.
				// Promo usage is that count times the price-sheet paper length for the first
				// pricing-sheet setting and the promo format file. Width code and surface come
				// from the paper type chosen by that setting.
				UInt32 iPaperWidth = 0;
				UInt32 iPaperSurface = 0;
				UInt32 iPaperLength = orderData.PricePrint[0].PricingSheetPrintedNum * PriceSheetIf.GetPaperLength(printCHData.m_VPricingSheetPrintSetting[0].m_FPricingSheet, orderData.orderData.WGPromoPrint.FormatFile);
				//プロモプリントのSF印画紙は必ず印画紙プリントチャネル１
				for (int iPaperCnt = 0; iPaperCnt < printCHData.m_FPaper_Setting.m_VPaper_Type.Count; iPaperCnt++)
				{
					if (printCHData.m_VPricingSheetPrintSetting[0].m_FPaper_Type_No == printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt].m_FPaper_Type_No)
					{
						UInt32 width = printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt].m_FHaba;
						WGPOS_GetCommercialPaperWidth(printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt], ref width);
						WGPOS_PaperWidthValue(ref iPaperWidth, width);
						iPaperSurface = printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt].m_FMensitu;
					}
				}
				// Working copies of the three slots let them be matched and rebuilt before
				// anything is written back to the message.
				UInt32[] WidthArray = { 0, 0, 0 };
				UInt32[] SurfaceArray = { 0, 0, 0 };
				UInt32[] UsageArray = { 0, 0, 0 };
				WidthArray[0] = xmlData.m_FIPC_Body_3C59.m_FPaper_Width_1;
				WidthArray[1] = xmlData.m_FIPC_Body_3C59.m_FPaper_Width_2;
				WidthArray[2] = xmlData.m_FIPC_Body_3C59.m_FPaper_Width_3;
				SurfaceArray[0] = xmlData.m_FIPC_Body_3C59.m_FSurface_1;
				SurfaceArray[1] = xmlData.m_FIPC_Body_3C59.m_FSurface_2;
				SurfaceArray[2] = xmlData.m_FIPC_Body_3C59.m_FSurface_3;
				UsageArray[0] = xmlData.m_FIPC_Body_3C59.m_FPaper_usage_1;
				UsageArray[1] = xmlData.m_FIPC_Body_3C59.m_FPaper_Usage_2;
				UsageArray[2] = xmlData.m_FIPC_Body_3C59.m_FPaper_Usage_3;
				// If a slot already holds the same width code and surface, the promo length is
				// simply added to that slot.
				bool bMatch = false;
				for (Int32 iaperIndex = 0; iaperIndex < 3; iaperIndex++)
				{
					if (WidthArray[iaperIndex] == iPaperWidth && SurfaceArray[iaperIndex] == iPaperSurface)
					{
						UsageArray[iaperIndex] += iPaperLength;
						bMatch = true;
						break;
					}
				}
				// No slot matched, so the slots are compacted to free one. Each old slot moves
				// into the first new slot that is empty (width 0) or already holds its width and
				// surface, which merges duplicates. Example: (10, s1, 5000), (10, s1, 3000), (0,
				// 0, 0) compact to (10, s1, 8000), (0, 0, 0), (0, 0, 0).
				if (false == bMatch)
				{
					UInt32[] prevWidthArray = { 0, 0, 0 };
					UInt32[] prevSurfaceArray = { 0, 0, 0 };
					UInt32[] prevUsageArray = { 0, 0, 0 };
					for (int i = 0; i < 3; i++)
					{
						prevWidthArray[i] = WidthArray[i];
						WidthArray[i] = 0;

						prevSurfaceArray[i] = SurfaceArray[i];
						SurfaceArray[i] = 0;

						prevUsageArray[i] = UsageArray[i];
						UsageArray[i] = 0;
					}
					for (int i = 0; i < 3; i++)
					{
						for (int j = 0; j < 3; j++)
						{
							if (WidthArray[j] == 0 || (WidthArray[j] == prevWidthArray[i] && SurfaceArray[j] == prevSurfaceArray[i]))
							{
								WidthArray[j] = prevWidthArray[i];
								SurfaceArray[j] = prevSurfaceArray[i];
								UsageArray[j] += prevUsageArray[i];
								break;
							}
						}
					}
					// The promo paper takes the first empty slot; in the example it becomes the
					// second slot. If all three slots hold distinct papers, none is free and the
					// promo usage is left out of the message.
					for (int j = 0; j < 3; j++)
					{
						if (WidthArray[j] == 0)
						{
							WidthArray[j] = iPaperWidth;
							SurfaceArray[j] = iPaperSurface;
							UsageArray[j] = iPaperLength;
							break;
						}
					}
				}
				// The rebuilt slots replace the width, surface and usage fields written above.
				xmlData.m_FIPC_Body_3C59.m_FPaper_Width_1 = WidthArray[0];
				xmlData.m_FIPC_Body_3C59.m_FPaper_Width_2 = WidthArray[1];
				xmlData.m_FIPC_Body_3C59.m_FPaper_Width_3 = WidthArray[2];
				xmlData.m_FIPC_Body_3C59.m_FSurface_1 = SurfaceArray[0];
				xmlData.m_FIPC_Body_3C59.m_FSurface_2 = SurfaceArray[1];
				xmlData.m_FIPC_Body_3C59.m_FSurface_3 = SurfaceArray[2];
				xmlData.m_FIPC_Body_3C59.m_FPaper_usage_1 = UsageArray[0];
				xmlData.m_FIPC_Body_3C59.m_FPaper_Usage_2 = UsageArray[1];
				xmlData.m_FIPC_Body_3C59.m_FPaper_Usage_3 = UsageArray[2];
			}
			//メディア出力
			if(eOnOff.ON == orderData.orderData.OutMediaSw)
			{
				// Media count is the fixed output count when the order's media switch is on; an
				// Export service reports 0 here, while 3C55H reports 1 for it. With the switch off
				// the field is not set.
				xmlData.m_FIPC_Body_3C59.m_FMedia_Counts = orderData.orderData.FixedMediaOutNum;

				//エクスポート時は0設定
				if (orderData.orderData.OutMediaServiceName.StartsWith("Export")) 
				{
					xmlData.m_FIPC_Body_3C59.m_FMedia_Counts = 0 ;
				}
			}

			//インデックスプリント印画紙幅
			UInt32 Format = 0;
			//印画紙プリントチャネルの設定取得
			for (int iPaperCnt = 0; iPaperCnt < printCHData.m_FPaper_Setting.m_VPaper_Type.Count; iPaperCnt++)
			{
				// Index width and surface are optional list elements for the 135, 240 and media
				// index types. An entry is added for every matching paper type, so a paper type
				// number matched twice adds two entries. Format is shared across branches but
				// WGPOS_PaperWidthValue zeroes it before each use.
				if (printCHData.m_FIndex_Print_Setting.m_FIndex_135.m_FPaper_Type_No == printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt].m_FPaper_Type_No)
				{
					UInt32 width = printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt].m_FHaba;
					WGPOS_GetCommercialPaperWidth(printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt], ref width);
					WGPOS_PaperWidthValue(ref Format, width);
					xmlData.m_FIPC_Body_3C59.m_VIdx_Paper_Width_1.Add(Format);
					xmlData.m_FIPC_Body_3C59.m_VIdx_Surface_1.Add(printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt].m_FMensitu);
				}
				if (printCHData.m_FIndex_Print_Setting.m_FIndex_240.m_FPaper_Type_No == printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt].m_FPaper_Type_No)
				{
					UInt32 width = printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt].m_FHaba;
					WGPOS_GetCommercialPaperWidth(printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt], ref width);
					WGPOS_PaperWidthValue(ref Format, width);
					xmlData.m_FIPC_Body_3C59.m_VIdx_Paper_Width_2.Add(Format);	
					xmlData.m_FIPC_Body_3C59.m_VIdx_Surface_2.Add(printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt].m_FMensitu);
				}
				if (printCHData.m_FIndex_Print_Setting.m_FIndex_Media.m_FPaper_Type_No == printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt].m_FPaper_Type_No)
				{
					UInt32 width = printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt].m_FHaba;
					WGPOS_GetCommercialPaperWidth(printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt], ref width);
					WGPOS_PaperWidthValue(ref Format, width);
					xmlData.m_FIPC_Body_3C59.m_VIdx_Paper_Width_3.Add(Format);
					xmlData.m_FIPC_Body_3C59.m_VIdx_Surface_3.Add(printCHData.m_FPaper_Setting.m_VPaper_Type[iPaperCnt].m_FMensitu);	
				}
			}

			//入力メディアの取得
			List<Piece_Info> Piece_InfoList = new List<Piece_Info>();
			// Input pieces are loaded only here, and the code below reads the first piece and its
			// first scanning record directly.
			m_manageOrderData.selectPiece_InfosToStruct(Order_ID, out Piece_InfoList, false);

			// Index feed stays 0, and no index usage entry is added, when the first piece has no
			// input media type.
			UInt32 indexFeed = 0;

			//入力メディアチェック
			if (0 < Piece_InfoList[0].m_VInput_Media_Type.Count)
			{
				// Index usage goes to list 2 for scanned 240 film, list 1 for any other film and
				// list 3 for non-film media, each as index prints times index feed. The film type
				// comes from the first scanning record's film code rather than from the order.
				if (0 < Piece_InfoList[0].m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count)
				{
					//入力メディアがフィルムの場合
					//インデックス処理で使用するフィルムコードはスキャンしたコードを使う

					if (CheckFilmCode.FilmCodeAnalysis(Piece_InfoList[0].m_VScanning_Info[0].m_FFilm_Code) == FilmeType.film_240)
					{
						//240インデックス使用サイズ取得
						GetIndexLength(Piece_InfoList[0], printCHData, ref indexFeed);
						xmlData.m_FIPC_Body_3C59.m_VIdx_Paper_Usage_2.Add(iPrintedNumIndex * indexFeed);
					}
					else
					{
						//135インデックス使用サイズ取得
						GetIndexLength(Piece_InfoList[0], printCHData, ref indexFeed);
						xmlData.m_FIPC_Body_3C59.m_VIdx_Paper_Usage_1.Add(iPrintedNumIndex * indexFeed);
					}

				}
				else
				{
					//メディアインデックス使用サイズ取得
					GetIndexLength(Piece_InfoList[0], printCHData, ref indexFeed);
					xmlData.m_FIPC_Body_3C59.m_VIdx_Paper_Usage_3.Add(iPrintedNumIndex * indexFeed);
				}
			}

			// Print channel is always added once, so the log's conditional for it never falls back
			// to 0.
			xmlData.m_FIPC_Body_3C59.m_VPrint_Channel_Number.Add(printCHData.m_FPrintChNo);



			//アカウ→固有P
			string logStr = string.Empty;
			// The log prints the first element of each optional list, or 0 when the list is empty.
			const String STR_LOG = "SendIpc3C59h(RefNo={0}, Host={1}, User={2}, "+
			                       "Paper1({3}({4}), {5}[0.1mm]), Paper2({6}({7}), {8}[0.1mm]), Paper3({9}({10}), {11}[0.1mm]), "+
			                       "Media(Cnt={12}, Type={13}), "+
			                       "Index1({14}({15}), {16}[0.1mm]), Index2({17}({18}), {19}[0.1mm]), Index3({20}({21}), {22}[0.1mm]), PNo={23})";

			logStr = String.Format(STR_LOG, DEBUG_strRefID, DEBUG_strHost, DEBUG_strUser,
					xmlData.m_FIPC_Body_3C59.m_FPaper_Width_1, xmlData.m_FIPC_Body_3C59.m_FSurface_1, xmlData.m_FIPC_Body_3C59.m_FPaper_usage_1,
					xmlData.m_FIPC_Body_3C59.m_FPaper_Width_2, xmlData.m_FIPC_Body_3C59.m_FSurface_2, xmlData.m_FIPC_Body_3C59.m_FPaper_Usage_2,
					xmlData.m_FIPC_Body_3C59.m_FPaper_Width_3, xmlData.m_FIPC_Body_3C59.m_FSurface_3, xmlData.m_FIPC_Body_3C59.m_FPaper_Usage_3,
					xmlData.m_FIPC_Body_3C59.m_FMedia_Counts, xmlData.m_FIPC_Body_3C59.m_FViewer_Type,
					(0 < xmlData.m_FIPC_Body_3C59.m_VIdx_Paper_Width_1.Count)  ? xmlData.m_FIPC_Body_3C59.m_VIdx_Paper_Width_1[0]  : 0,
					(0 < xmlData.m_FIPC_Body_3C59.m_VIdx_Surface_1.Count)      ? xmlData.m_FIPC_Body_3C59.m_VIdx_Surface_1[0]      : 0,
					(0 < xmlData.m_FIPC_Body_3C59.m_VIdx_Paper_Usage_1.Count)  ? xmlData.m_FIPC_Body_3C59.m_VIdx_Paper_Usage_1[0]  : 0,
					(0 < xmlData.m_FIPC_Body_3C59.m_VIdx_Paper_Width_2.Count)  ? xmlData.m_FIPC_Body_3C59.m_VIdx_Paper_Width_2[0]  : 0,
					(0 < xmlData.m_FIPC_Body_3C59.m_VIdx_Surface_2.Count)      ? xmlData.m_FIPC_Body_3C59.m_VIdx_Surface_2[0]      : 0,
					(0 < xmlData.m_FIPC_Body_3C59.m_VIdx_Paper_Usage_2.Count)  ? xmlData.m_FIPC_Body_3C59.m_VIdx_Paper_Usage_2[0]  : 0,
					(0 < xmlData.m_FIPC_Body_3C59.m_VIdx_Paper_Width_3.Count)  ? xmlData.m_FIPC_Body_3C59.m_VIdx_Paper_Width_3[0]  : 0,
					(0 < xmlData.m_FIPC_Body_3C59.m_VIdx_Surface_3.Count)      ? xmlData.m_FIPC_Body_3C59.m_VIdx_Surface_3[0]      : 0,
					(0 < xmlData.m_FIPC_Body_3C59.m_VIdx_Paper_Usage_3.Count)  ? xmlData.m_FIPC_Body_3C59.m_VIdx_Paper_Usage_3[0]  : 0,
					(0 < xmlData.m_FIPC_Body_3C59.m_VPrint_Channel_Number.Count) ? xmlData.m_FIPC_Body_3C59.m_VPrint_Channel_Number[0] : 0
					);
			m_OrderLog.LogToMemory(3, logStr);

			byte[] sendData;
			XmlAccess.XMLStruct2Mem<IPC_3C59>(xmlData, out sendData);
			// Sent to the POS IPC name with its own numeric message number.
			sendMessage(CRegAcc.getIpcName(eRegAcc_MODULE.TALMEVEX_POS), 15449, sendData);
		}

		/// <summary>
		/// テンプレート情報CSVファイル出力処理
		/// </summary>
		/// <param name="orderData"></param>
		/// <param name="strFilePath"></param>
		/// <returns></returns>
		private bool WGPOS_WriteTemplateCSVFile(ref tOrderData orderData, string strFilePath)
		{
			// Writes one line per template print item (Print_No below 20000): template name,
			// printed count and print size, separated by tabs and ended with CRLF. An existing
			// file is overwritten in the system default encoding, and an order with no template
			// items still produces an empty file. Returns false only when writing throws; the
			// single caller ignores the result.
			bool bRet = true;
			
			string CSV = "";
			string templateName = "";
			
			UInt32 printedNum = 0;
			UInt32 printedSize = 0;
			for (int i = 0; i < orderData.printTbl.Count; i++)
			{
				for (int j = 0; j < orderData.printTbl[i].item.Count; j++)
				{
					printedNum = orderData.printTbl[i].item[j].PrintedNum;
					// The 20000 threshold separates template prints from index prints;
					// WGPOS_GetPrintedNum uses the same test.
					if (20000 > orderData.printTbl[i].item[j].Print_No)
					{
						//テンプレートプリントの場合
						templateName = orderData.printTbl[i].item[j].TemplateName;
						printedSize = orderData.printTbl[i].item[j].PrintSize;

						// テンプレート名, プリント枚数, プリントサイズ
						CSV += templateName + "\t" + printedNum + "\t" + printedSize + "\r\n";
					}
				}
			}
					
			// Any exception while opening or writing is logged at level 0 and turned into a false
			// result.
			try
			{
				// テキストファイルに書き出す
				StreamWriter sw = new StreamWriter(strFilePath, false, System.Text.Encoding.Default);
				sw.Write(CSV);
				sw.Flush();
				sw.Close();
			}
			catch(Exception e)
			{
				m_OrderLog.LogToMemory(0, "Exception WGPOS_WriteTemplateCSVFile() :" + e.Message);
				bRet = false;
			}

			return bRet;
		}
		
		/// <summary>
		/// プリント枚数格納処理
		/// </summary>
		/// <param name="orderData"></param>
		/// <param name="CountsC"></param>
		/// <param name="CountsP"></param>
		/// <param name="CountsH"></param>
		/// <param name="CountsIndex"></param>
		/// <returns></returns>
		private bool WGPOS_GetPrintedNum(ref tOrderData orderData, ref UInt32 CountsC, ref UInt32 CountsP, ref UInt32 CountsH, ref UInt32 CountsIndex)
		{
			// Sums printed counts over all print tables. Items with Print_No below 20000 are
			// template prints added to the C, P or H total by PrintSize, and other sizes are
			// dropped; every other item adds to the index total. Example: (No 1, C, 3), (No 2, P,
			// 2), (No 20001, 1) give C=3, P=2, H=0, index=1. Always returns true; callers pass
			// counters already set to zero.
			bool bRet = true;
			
			UInt32 printedNum = 0;
			UInt32 printedSize = 0;
			CountsC = 0;
			CountsP = 0;
			CountsP = 0;
			CountsIndex = 0;
			for (int i = 0; i < orderData.printTbl.Count; i++)
			{
				for (int j = 0; j < orderData.printTbl[i].item.Count; j++)
				{
					printedNum = orderData.printTbl[i].item[j].PrintedNum;
					if (20000 > orderData.printTbl[i].item[j].Print_No)
					{
						//テンプレートプリントの場合
						printedSize = orderData.printTbl[i].item[j].PrintSize;

						// Only the three size values are counted; a template item with any other
						// PrintSize contributes to no total.
						switch (printedSize)
						{
							case (uint)ePrintSize.C_SIZE:
								CountsC += printedNum;
								break;
							case (uint)ePrintSize.P_SIZE:
								CountsP += printedNum;
								break;
							case (uint)ePrintSize.H_SIZE:
								CountsH += printedNum;
								break;
							default:
								break;
						}
					}
					else
					{
						// インデックスプリントの場合
						CountsIndex += printedNum;
					}

				}
			}

			return bRet;
		}

		/// <summary>
		/// 異なる可能性がある値の変換処理
		/// </summary>
		/// <param name="Paper_Width"></param>
		/// <param name="haba"></param>
		/// <returns></returns>
		private bool WGPOS_PaperWidthValue(ref UInt32 Paper_Width, UInt32 haba)
		{
			// Converts a width into the code in column 0 of the table below. Widths up to 3050
			// need an exact match: 1270 gives 8 and 1271 gives 0. Wider widths take the first row
			// above 3050 whose value plus 20 is not exceeded: 3100 gives 21, and 3600 passes 3560
			// (limit 3580) and gives 22. Widths beyond 6240 match no row and give 0. Always
			// returns true.
			bool bRet = true;

			// Rows pair a code with a width and are scanned in order; the tolerant rule above
			// depends on the widths rising from row to row.
			UInt32[,] TALMEVEX2WG = new UInt32[,]{
                    { 00,    0  },
                    { 01,  825  },//0825
                    { 02,  890  },//890
                    { 03,  950  },//950
                    { 04, 1020  },//1020
                    { 05, 1140  },//1140
                    { 06, 1170  },//1170Landscape
                    { 07, 1200  },//1200
                    { 08, 1270  },//1270
                    { 09, 1300  },//1300
                    { 10, 1520  },//1520
                    { 11, 1650  },//1650
                    { 12, 1780  },//1780
                    { 13, 2030  },//2030
                    { 14, 2100  },//2100
                    { 15, 2160  },//2160
                    { 16, 2400  },//2400
                    { 17, 2540  },//2540
                    { 18, 2790  },//2790
                    { 19, 2970  },//2970
                    { 20, 3050  },//3050
                    { 21, 3560  },//3560
                    { 22, 3680  },//3680
                    { 23, 3810  },//3810
                    { 24, 4060  },//4060
                    { 25, 4320  },//4320
                    { 26, 4570  },//4570
                    { 27, 5080  },//5080
                    { 28, 5590  },//5590
                    { 29, 6100  },//6100
                    { 30, 6220  },//6220Landscape
                };

			// Zeroed first so that any width that is not matched yields code 0 rather than a stale
			// value.
			Paper_Width = 0;
			for (int iWGIndex = 0; iWGIndex < TALMEVEX2WG.GetLength(0); iWGIndex++)
			{
				// The tolerant branch applies only when both the row width and the input exceed
				// 3050; smaller rows fall through to the exact test, which cannot match such an
				// input.
				if (TALMEVEX2WG[iWGIndex, 1] > 3050 && haba > 3050)
				{
					if (haba > (TALMEVEX2WG[iWGIndex, 1] + 20))
					{
						continue;
					}
					else
					{
						Paper_Width = TALMEVEX2WG[iWGIndex, 0];
						break;
					}
				}
				else
				{
					// No break here, but table widths are distinct, so at most one row matches.
					if (haba == TALMEVEX2WG[iWGIndex, 1])
					{
						Paper_Width = TALMEVEX2WG[iWGIndex, 0];
					}
				}
			}
			return bRet;
		}

        /// <summary>
        /// 注文番号が一致するオーダーがキュー上のオーダーであるか判定
        /// </summary>
        /// <param name="strOrderNo"></param>
        /// <param name="wholeData"></param>
        /// <returns></returns>
        private bool WGPOS_IsExistOrderNo(string strOrderNo, ref tWholeData wholeData)
        {
            // True when a queued image has the given display number and its order loads with a
            // reserve state other than WaitInsert or Inserting. Callers pass the numeric order
            // number padded to eight digits, so 1234 becomes "00001234" and display numbers must
            // use that same form to match. An order that fails to load counts as absent.
            bool isExist = false;
            for (int i = 0; i < wholeData.acqImage.Count; i++)
            {
				if ((wholeData.acqImage[i].OrderNoDisp == strOrderNo))
				{
					tOrderData orderData;
					if(OrderDataAcc.LoadOrderData(wholeData.acqImage[i].Order_ID , out orderData))
					{
						// Reserve orders still being registered or inserted do not block a new
						// request with the same number.
						if((UInt32)eNKRSVOrderStatus.NKRSV_OrderStatus_WaitInsert != orderData.dispData.RESERVE.State
						&& (UInt32)eNKRSVOrderStatus.NKRSV_OrderStatus_Inserting != orderData.dispData.RESERVE.State)
						{
							isExist = true;
							break;
						}
					}
				}
            }

            return isExist;
        }
 
        //プリント長さ取得(イメージレングスから取得)
        private bool WGPOS_GetLfpPaperLength(Paper_Type paperType, ref UInt32 length)
        {
            // For paper types whose first custom printer name starts with "LFP" in any case, reads
            // the printer-info file, finds that printer and then the paper by name, and sets
            // length to the first original sheet length. In every other case length is left as
            // passed in. Always returns true.
            bool bRet = true;

            if (0 < paperType.m_VPaperName.Count 
            && 0 < paperType.m_VCustom_MachineTypeName.Count)
            {
                //紙種名
                string paperName = paperType.m_VPaperName[0];
                //プリンタ名
                string printerName = paperType.m_VCustom_MachineTypeName[0];

                //専用printerであった場合
                if (printerName.StartsWith("LFP", true, null))
                {
                    //Talnovex\Printer\AllPrinterInfo.xmlからLFP情報を取得する
                    ALLPRNXML allPrinterInfo;
                    // Reads and parses the whole printer-info XML on every call; the path comes
                    // from CRegAcc.
                    XmlAccess.XMLFile2Struct<ALLPRNXML>(CRegAcc.getAllPrinterInfoPath(), out allPrinterInfo);
                    Printers_Info LfpPrinterInfo = null;
                    for (int i = 0; i < allPrinterInfo.m_VPrinters_Info.Count; i++)
                    {
                        if (0 < allPrinterInfo.m_VPrinters_Info[i].m_VCustom_MachineTypeName.Count
                        && printerName == allPrinterInfo.m_VPrinters_Info[i].m_VCustom_MachineTypeName[0])
                        {
                            LfpPrinterInfo = allPrinterInfo.m_VPrinters_Info[i];
                            break;
                        }
                    }

                    if (null != LfpPrinterInfo)
                    {
                        Paper_Info LfpPaperInfo = null;
                        for (int i = 0; i < LfpPrinterInfo.m_VPaper_Info.Count; i++)
                        {
                            if (paperName == LfpPrinterInfo.m_VPaper_Info[i].m_FPaperName)
                            {
                                LfpPaperInfo = LfpPrinterInfo.m_VPaper_Info[i];
                                break;
                            }
                        }

                        // A printer or paper missing from the file, or a paper without a sheet
                        // length, leaves length unchanged.
                        if (null != LfpPaperInfo && 0 < LfpPaperInfo.m_VOriginalSheetLength.Count)
                        {
                            length = (UInt32)LfpPaperInfo.m_VOriginalSheetLength[0];
                        }

                    }
                }

            }
            return bRet;
        }

        /// <summary>
        /// プリント長さ取得(シートレングスから取得)
        /// </summary>
        /// <param name="paperType"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        private bool WGPOS_GetCommercialPaperLength(Paper_Type paperType, ref UInt32 length)
        {
            // Replaces length with the original sheet length from the printer-info file, but only
            // when the paper's printer is found and is a sheet printer per
            // WGPOS_IsCommercialPrinter. Otherwise length is untouched, so the caller's feed value
            // stands. Always returns true.
            bool bRet = true;

            if (0 < paperType.m_VPaperName.Count && 0 < paperType.m_VCustom_MachineTypeName.Count)
            {
                //紙種名
                string paperName = paperType.m_VPaperName[0];
                //プリンタ名
                string printerName = paperType.m_VCustom_MachineTypeName[0];

                //Talnovex\Printer\AllPrinterInfo.xmlから一致するプリンター情報を取得する
                ALLPRNXML allPrinterInfo;
                XmlAccess.XMLFile2Struct<ALLPRNXML>(CRegAcc.getAllPrinterInfoPath(), out allPrinterInfo);
                Printers_Info printerInfo = null;
                for (int i = 0; i < allPrinterInfo.m_VPrinters_Info.Count; i++)
                {
                    if (0 < allPrinterInfo.m_VPrinters_Info[i].m_VCustom_MachineTypeName.Count
                    && printerName == allPrinterInfo.m_VPrinters_Info[i].m_VCustom_MachineTypeName[0])
                    {
                        printerInfo = allPrinterInfo.m_VPrinters_Info[i];
                        break;
                    }
                }

                //シートプリンタに限定
                if (null != printerInfo && WGPOS_IsCommercialPrinter(printerInfo))
                {
                    // Paper is matched by exact name within that printer's entries; the first
                    // match is used.
                    Paper_Info paperinfo = null;
                    for (int i = 0; i < printerInfo.m_VPaper_Info.Count; i++)
                    {
                        if (paperName == printerInfo.m_VPaper_Info[i].m_FPaperName)
                        {
                            paperinfo = printerInfo.m_VPaper_Info[i];
                            break;
                        }
                    }

                    // Only the first sheet-length entry is read, and it is cast to UInt32.
                    if (null != paperinfo && 0 < paperinfo.m_VOriginalSheetLength.Count)
                    {
                        length = (UInt32)paperinfo.m_VOriginalSheetLength[0];
                    }
                }
            }
            return bRet;
        }

        /// <summary>
        /// プリント幅取得
        /// </summary>
        /// <param name="paperType"></param>
        /// <param name="width"></param>
        /// <returns></returns>
        private bool WGPOS_GetCommercialPaperWidth(Paper_Type paperType, ref UInt32 width)
        {
            // Width counterpart of WGPOS_GetCommercialPaperLength, with the same printer lookup
            // and sheet-printer limit. Sheet printers named with the "LFP" prefix keep the dialog
            // width m_FHaba; others take the first original sheet width of the named paper.
            // Without a match width is unchanged. Always returns true.
            bool bRet = true;

            if (0 < paperType.m_VPaperName.Count && 0 < paperType.m_VCustom_MachineTypeName.Count)
            {
                //紙種名
                string paperName = paperType.m_VPaperName[0];
                //プリンタ名
                string printerName = paperType.m_VCustom_MachineTypeName[0];

                //Talnovex\Printer\AllPrinterInfo.xmlから一致するプリンター情報を取得する
                ALLPRNXML allPrinterInfo;
                XmlAccess.XMLFile2Struct<ALLPRNXML>(CRegAcc.getAllPrinterInfoPath(), out allPrinterInfo);
                Printers_Info printerInfo = null;
                for (int i = 0; i < allPrinterInfo.m_VPrinters_Info.Count; i++)
                {
                    if (0 < allPrinterInfo.m_VPrinters_Info[i].m_VCustom_MachineTypeName.Count
                    && printerName == allPrinterInfo.m_VPrinters_Info[i].m_VCustom_MachineTypeName[0])
                    {
                        printerInfo = allPrinterInfo.m_VPrinters_Info[i];
                        break;
                    }
                }

                //シートプリンタに限定
                if (null != printerInfo && WGPOS_IsCommercialPrinter(printerInfo))
                {
                    // For this printer kind the dialog width overrides any value the caller passed
                    // in.
                    if (printerName.StartsWith("LFP", true, null))
                    {
                        //専用printerであった場合、紙幅に印画紙選択ダイアログの値を設定する
                        width = paperType.m_FHaba;
                    }
                    else
                    {
                        Paper_Info paperinfo = null;
                        for (int i = 0; i < printerInfo.m_VPaper_Info.Count; i++)
                        {

                            if (paperName == printerInfo.m_VPaper_Info[i].m_FPaperName)
                            {
                                paperinfo = printerInfo.m_VPaper_Info[i];
                                break;
                            }
                        }

                        // When the paper name is missing from the printer's list, width keeps the
                        // caller's dialog value.
                        if (null != paperinfo && 0 < paperinfo.m_VOriginalSheetWidth.Count)
                        {
                            width = (UInt32)paperinfo.m_VOriginalSheetWidth[0];
                        }
                    }
                }
            }

            return bRet;
        }

        /// <summary>
        /// 対象のプリンタがシートプリンタかどうかを判定する
        /// </summary>
        /// <param name="prnInfo"></param>
        /// <returns></returns>
        private bool WGPOS_IsCommercialPrinter(Printers_Info prnInfo)
        {
            // A sheet printer needs m_FIF_Kind equal to 1 and a first m_VNPS_Kind entry equal to
            // 1; an empty kind list gives false.
            bool bRet = false;
            //ロールorシート
            if (1 == prnInfo.m_FIF_Kind && 0 < prnInfo.m_VNPS_Kind.Count && 1 == prnInfo.m_VNPS_Kind[0])
            {
                bRet = true;
            }
            return bRet;
        }
        
        /// <summary>
        /// DVD媒体かどうかチェック
        /// </summary>
        /// <param name="orderdata"></param>
        /// <returns></returns>
        public bool WGPOS_IsDVD(tOrderData orderdata)
        {
            // True only when the order's media-out type equals one of the six DVD enum members
            // listed below; CD types and all other values give false.
            bool bRet = false;
            
            // DVDメディア
            //   9 : DVD_VMAE_VideoDVD
            //  10 : DVD_VR_VideoDVD
            //  11 : DVD_VMAE_Picture_Music_PC
            //  12 : DVD_VR_Picture_Music_PC
            //  13 : DVD_VMAE_MP4
            //  14 : DVD_VR_MP4
            OutDeviceRenveRex.eNKPBMediaType[] DVDArray = { OutDeviceRenveRex.eNKPBMediaType.DVD_VMAE_VideoDVD,		  // (9)
                                          OutDeviceRenveRex.eNKPBMediaType.DVD_VR_VideoDVD,	      // (10)
                                          OutDeviceRenveRex.eNKPBMediaType.DVD_VMAE_Picture_Music_PC,   // (11)
                                          OutDeviceRenveRex.eNKPBMediaType.DVD_VR_Picture_Music_PC,	// (12)
                                          OutDeviceRenveRex.eNKPBMediaType.DVD_VMAE_MP4,		      // (13)
                                          OutDeviceRenveRex.eNKPBMediaType.DVD_VR_MP4				  // (14)
                                        };
            
            // The media type is stored as Int32 on the order, so each enum member is cast for the
            // comparison.
            foreach( OutDeviceRenveRex.eNKPBMediaType type in DVDArray)
            {
                if(orderdata.orderData.MediaOutMediaType == (Int32)type)
                {
                    bRet = true;
                    break;
                }
            }
            
            return bRet;
        }

        /// <summary>
        /// Works out the index-print feed for one piece and writes it to indexFeed. It chooses the
        /// index ID and paper type by input kind: scanned 240 film uses the 240 settings, other
        /// film the 135 settings, and non-film media the media settings. Returns true in every case
        /// and leaves indexFeed unchanged when the piece has no input media type.
        /// </summary>
        private bool GetIndexLength(Piece_Info pieceInfoData, PrintCH_Settings printCHData, ref UInt32 indexFeed)
        {
            // The paper width passed on is the dialog width m_FHaba, without the sheet-printer
            // override used for message widths.
            bool bRet = true;

            //入力メディアチェック
            if (0 < pieceInfoData.m_VInput_Media_Type.Count)
            {
                UInt32 IndexID = 0;
                UInt32 nPaperW = 0;
                string sPapername = string.Empty;

                //フィルム
                if (0 < pieceInfoData.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count)
                {

                    //240のフィルムだったら240インデックスを採用
                    //インデックス処理で使用するフィルムコードはスキャンしたコードを使う
                    if (CheckFilmCode.FilmCodeAnalysis(pieceInfoData.m_VScanning_Info[0].m_FFilm_Code) == FilmeType.film_240)
                    {
                        //240インデックス使用サイズ取得
                        IndexID = printCHData.m_FIndex_Print_Setting.m_FIndex_240.m_FIndex_ID;
                        // The last matching paper type wins; with no match the width stays 0 and
                        // the paper name stays empty.
                        for (int i = 0; i < printCHData.m_FPaper_Setting.m_VPaper_Type.Count; i++)
                        {
                            if (printCHData.m_FIndex_Print_Setting.m_FIndex_240.m_FPaper_Type_No == printCHData.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No)
                            {
                                nPaperW = printCHData.m_FPaper_Setting.m_VPaper_Type[i].m_FHaba;
                                sPapername = printCHData.m_FPaper_Setting.m_VPaper_Type[i].m_VPaperName[0];
                            }
                        }
                    }
                    else
                    {
                        //135インデックス使用サイズ取得
                        IndexID = printCHData.m_FIndex_Print_Setting.m_FIndex_135.m_FIndex_ID;
                        for (int i = 0; i < printCHData.m_FPaper_Setting.m_VPaper_Type.Count; i++)
                        {
                            if (printCHData.m_FIndex_Print_Setting.m_FIndex_135.m_FPaper_Type_No == printCHData.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No)
                            {
                                nPaperW = printCHData.m_FPaper_Setting.m_VPaper_Type[i].m_FHaba;
                                sPapername = printCHData.m_FPaper_Setting.m_VPaper_Type[i].m_VPaperName[0];
                            }
                        }
                    }
                }
                else
                {
                    //メディアインデックス使用サイズ取得
                    IndexID = printCHData.m_FIndex_Print_Setting.m_FIndex_Media.m_FIndex_ID;
                    // Same lookup for non-film input, keyed on the media index settings.
                    for (int i = 0; i < printCHData.m_FPaper_Setting.m_VPaper_Type.Count; i++)
                    {
                        if (printCHData.m_FIndex_Print_Setting.m_FIndex_Media.m_FPaper_Type_No == printCHData.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No)
                        {
                            nPaperW = printCHData.m_FPaper_Setting.m_VPaper_Type[i].m_FHaba;
                            sPapername = printCHData.m_FPaper_Setting.m_VPaper_Type[i].m_VPaperName[0];
                        }
                    }
                }

                //印画紙情報取得
                ALLPRNXML AllPrnXML;
                // Printer info is read again here to find the minimum length of the chosen paper.
                XmlAccess.XMLFile2Struct<ALLPRNXML>(CRegAcc.getAllPrinterInfoPath(), out AllPrnXML);
                // 825 is the fallback when the file lists no printer or the paper name is absent.
                // Only the first printer's papers are searched and only their first resolution
                // entry is read.
                int LengthMin = 825;
                if (0 < AllPrnXML.m_VPrinters_Info.Count)
                {
                    for (int ipaperCnt = 0; ipaperCnt < AllPrnXML.m_VPrinters_Info[0].m_VPaper_Info.Count; ipaperCnt++)
                    {
                        if (sPapername == AllPrnXML.m_VPrinters_Info[0].m_VPaper_Info[ipaperCnt].m_FPaperName)
                        {
                            // The first matching paper ends the search; LengthMin then feeds the
                            // portrait rule in GetIndexPrintFeed.
                            LengthMin = AllPrnXML.m_VPrinters_Info[0].m_VPaper_Info[ipaperCnt].m_VResol_Info[0].m_FLengthMin;
                            break;
                        }
                    }
                }

                //インデックス情報ファイルからサイズ取得
                indexFeed = (UInt32)GetIndexPrintFeed(IndexID, (UInt32)LengthMin, nPaperW);
            }

            return bRet;
        }

        /// <summary>
        /// Reads an index layout's two dimensions from an ini file and returns the one that runs
        /// along the paper feed. The section is the configured prefix plus the index ID; a
        /// PAPERSIZE key holds the size pair, while WIDTH and HEIGHT keys tell which way round the
        /// pair is written. Custom and fixed layouts come from different files. Static, so it uses
        /// the shared log rather than m_OrderLog.
        /// </summary>
        public static int GetIndexPrintFeed(UInt32 indexID, UInt32 LengthMin, UInt32 paperW)
        {
            //IDXファイルを直接読む
            string inifile;
            string section = string.Copy(CCommonCtrlConfig.contConfig.idxKey.IDX_SECTION_PREFIX);
            section += indexID;
            string key = CCommonCtrlConfig.contConfig.idxKey.IDX_PAPERSIZE;
            string skeyWidth = CCommonCtrlConfig.contConfig.idxKey.IDX_WIDTH;
            string skeyHeight = CCommonCtrlConfig.contConfig.idxKey.IDX_HEIGHT;

            // The index ID alone decides which ini file is read.
            if(OutImageCreate.IndexPrint.IsCustom((int)indexID))
            {
                inifile = CCommonCtrlConfig.contConfig.PathReference.CustomIDX ;
            }
            else
            {
                inifile = CCommonCtrlConfig.contConfig.PathReference.FixIDX ;
            }

            // Buffer of 64 characters; a longer ini value is cut to fit by the profile API.
            StringBuilder strb = new StringBuilder(64);

            //見つからないときは"0,0"が返る
            CTalmevexWin32API.PreGetPrivateProfileString(section, key, "0,0", strb, 64, inifile);

            // A missing section or key yields the default "0,0".
            string s = strb.ToString();
            // Split on commas and spaces; only the first two pieces are parsed below.
            string[] sArray = s.Split(',',' ');

            CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("*****paperW={0}", paperW));
            CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("*****LengthMin={0}", LengthMin));

            //横方向
            int result1 = (int)CTalmevexWin32API.GetPrivateProfileInt(section, skeyWidth, 0, inifile);
            //縦方向
            int result2 = (int)CTalmevexWin32API.GetPrivateProfileInt(section, skeyHeight, 0, inifile);

            // Zero WIDTH or HEIGHT values are only logged. Processing continues, and when both are
            // zero the swap test below never fires.
            if(result1 == 0){
                CCommonLog.outimageCreateLog.LogToMemory(0, "IndexInfoFileReadErr:");
                CCommonLog.outimageCreateLog.LogToMemory(0, "FileName:" + inifile + " Section:" + section + " key:" + skeyWidth);
            }
            if(result2 == 0){
                CCommonLog.outimageCreateLog.LogToMemory(0, "IndexInfoFileReadErr:");
                CCommonLog.outimageCreateLog.LogToMemory(0, "FileName:" + inifile + " Section:" + section + " key:" + skeyHeight);
            }
            
            // The paper width is compared with 10 added, so an index side up to paperW + 10 counts
            // as fitting across the paper.
            paperW = paperW + 10;
            // Int32.Parse throws on an empty or non-numeric piece; no fallback value is used.
            int val1 = System.Int32.Parse(sArray[0]);
            int val2 = System.Int32.Parse(sArray[1]);
            
            //縦横が逆様な入力値の時は入替える。
            if ((val1 > val2 && result1 > result2) || (val1 < val2 && result1 < result2))
            {
                // Swapped when the pair orders its values the same way as WIDTH and HEIGHT, so
                // afterwards the pair runs opposite to them. Example: pair "1800,1200" with WIDTH
                // 1800 and HEIGHT 1200 becomes val1 = 1200 and val2 = 1800.
                int work = val1;
                val1 = val2;
                val2 = work;
            }     
                   
            CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("*****Index width={0}", val1));
            CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("*****Index height={0}", val2));
            
            // val1 is raised to at least 890 before orientation is judged, so a small or missing
            // first value still gives a usable length.
            if(val1 < 890)
            {
                val1 = 890;//インデックスの最小値
            }
            
            //横長の場合
            if (val1 > val2)
            {
                // Landscape: val1 is returned when it exceeds the widened paper width and val2
                // fits; otherwise val2. With paperW 1520 (1530 widened), 1800 by 1200 returns 1800
                // and 1400 by 1200 returns 1200. A missing entry ("0,0") becomes 890 by 0 and
                // returns 0 whenever paperW is at least 880.
                if (val1 > paperW && val2 <= paperW)
                {
                    CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("*****result={0}", val1));
                    return val1;
                }
                else
                {
                    CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("*****result={0}", val2));
                    return val2;
                }
            }
            //縦長の場合
            else
            {
                // Portrait, including equal sides: val1 is returned when val2 fits and val1
                // reaches LengthMin; otherwise val2. With 1530 widened and LengthMin 825, 1000 by
                // 1500 returns 1000 and 1000 by 1600 returns 1600.
                if (val2 <= paperW && val1 >= LengthMin)
                {
                    CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("*****result={0}", val1));
                    return val1;
                }
                else
                {
                    CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("*****result={0}", val2));
                    return val2;
                }
            }
        }

        /// <summary>
        /// READY maps to OK and WAIT to WAIT; every other printer code, including unknown ones,
        /// maps to ERR and so starts the error countdown.
        /// </summary>
        public eWGipc3C56_PrnStatus Get3C56H_PrinterStatus(int PrnStatus)
        {
            eWGipc3C56_PrnStatus ret_status = eWGipc3C56_PrnStatus.OK;
            
            switch ( (eNKPrinter)PrnStatus )
            {
                case eNKPrinter.READY:          //!<Ready to start next order
                    ret_status = eWGipc3C56_PrnStatus.OK;
                    break;
                case eNKPrinter.WAIT:           //!<Printer wait status
                    ret_status = eWGipc3C56_PrnStatus.WAIT;
                    break;
                default:
                    ret_status = eWGipc3C56_PrnStatus.ERR;
                    break;
            }
            
            return ret_status;
        }
        
        /// <summary>
        /// Only ST_STANDBY_PRNSTOP maps to EXIST; every other paper-processor code maps to ERR.
        /// </summary>
        public eWGipc3C56_PrcStatus Get3C56H_PaparPrcStatus(int PrcStatus)
        {
            eWGipc3C56_PrcStatus ret_status = eWGipc3C56_PrcStatus.EXIST;
            
            switch ( (eNKPrc)PrcStatus )
            {
                case eNKPrc.ST_STANDBY_PRNSTOP: // プリント終了後リーダ待機
                    ret_status = eWGipc3C56_PrcStatus.EXIST;
                    break;
                default:
                    ret_status = eWGipc3C56_PrcStatus.ERR;
                    break;
            }
            
            return ret_status;
        }
        
		/// <summary>
		/// With the one-pass option configured, codes 0 and 3 map to ABNORMAL and all others to
		/// NORMAL. Without it the result is always NOT_SUPORT, which never equals ABNORMAL and so
		/// never starts a film countdown.
		/// </summary>
		public eWGipc3C56_FDevStatus Get3C56H_FilmPrcStatus(UInt32 FlimStatus)
		{
			eWGipc3C56_FDevStatus ret_status = eWGipc3C56_FDevStatus.NORMAL;

			//ワンパスT15_S1-IIオプション搭載の場合
			if (0 < CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VT15_S1_II.Count
					&& 0 < CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VT15_S1_II[0].m_VOption_OnePass.Count
					&& 0 < CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VT15_S1_II[0].m_VOption_OnePass[0])
			{
				//高機能T15をサポート
				switch (FlimStatus)
				{
					// The option test requires the first T15 entry and its first one-pass entry to
					// exist and be positive; the same test gates the scanner totals request in
					// WgSeq03_Func000.
					case (uint)0:	//スタンバイ状態
					case (uint)3:	//ドレインモード

						ret_status = eWGipc3C56_FDevStatus.ABNORMAL;
						break;
					default:
						ret_status = eWGipc3C56_FDevStatus.NORMAL;
						break;
				}
			}
			else
			{
				//高機能T15に非対応
				ret_status = eWGipc3C56_FDevStatus.NOT_SUPORT;
			}
			return ret_status;
		}
        #endregion

        #region 印刷状態を確定する為のTimerの起動/停止処理

        /// <summary>
        /// Arms the status-confirm timer for 10000 ms with a timeout event that comes back through
        /// Wg_UpdateMiniLabInfo. Callers check IsWaiting3C56HTimer first so a countdown already in
        /// progress is not restarted.
        /// </summary>
        public void TimerStart_For3c56H()
        {
            //3c56h印刷状態送信タイマ処理
            EventMessage timeOutEvent = new EventMessage();
            timeOutEvent.MessageID = (EvtMsg)eMESSAGE_EX_CTRL.MSG_ON_3C56_TIMEOUT;

            // The timer number is the same for all three devices; one timer serves every running
            // countdown.
            m_Timer.TimerStart(eTimerNumber.Timer_TIMER_WGPOS_SEND_3C56H_CHECK, 10000, timeOutEvent);
        }
        
        /// <summary>
        /// Stops the shared status-confirm timer by its number; counters in wgPos are not touched
        /// here.
        /// </summary>
        public void TimerStop_For3C56H()
        {
            m_Timer.TimerStop(eTimerNumber.Timer_TIMER_WGPOS_SEND_3C56H_CHECK);
        }

        /// <summary>
        /// True while any of the three device error counters is nonzero, meaning a countdown is in
        /// progress and the timer is or should be running.
        /// </summary>
        public bool IsWaiting3C56HTimer(ref tWholeData wholeData)
        {
            bool bRet = true;
            if( 0 == wholeData.wgPos.iPR_Ng_Cnt
             && 0 == wholeData.wgPos.iPP_Ng_Cnt
             && 0 == wholeData.wgPos.iFP_Ng_Cnt )
            {
                bRet = false;
            }
            
            return bRet;
        }
        
        /// <summary>
        /// Each tick decrements the positive counters. A printer or paper-processor counter
        /// reaching zero commits ERR and sends a status message at once, so two counters ending on
        /// the same tick send two messages. A film counter reaching zero only stores ABNORMAL,
        /// which goes out with the next status message.
        /// </summary>
        public void TimerRecv_For3c56H(ref tWholeData wholeData)
        {
            if ( wholeData.wgPos.iPR_Ng_Cnt > 0 )
            {
                wholeData.wgPos.iPR_Ng_Cnt--;
                if(0 == wholeData.wgPos.iPR_Ng_Cnt)
                {
                    wholeData.wgPos.Printer_Status = (UInt32)eWGipc3C56_PrnStatus.ERR;
                    sendMessage_0x3c56(ref wholeData);
                }
            }
            
            if ( wholeData.wgPos.iPP_Ng_Cnt > 0 )
            {
                wholeData.wgPos.iPP_Ng_Cnt--;
                if(0 == wholeData.wgPos.iPP_Ng_Cnt)
                {
                    wholeData.wgPos.Paper_Processor_Status = (UInt32)eWGipc3C56_PrcStatus.ERR;
                    sendMessage_0x3c56(ref wholeData);
                }
            }
            
            // Counters already at zero are skipped, so a device whose error cleared during the
            // wait is left alone.
            if ( wholeData.wgPos.iFP_Ng_Cnt > 0 )
            {
                wholeData.wgPos.iFP_Ng_Cnt--;
                if(0 == wholeData.wgPos.iFP_Ng_Cnt)
                {
                    wholeData.wgPos.Film_Processer_Status = (UInt32)eWGipc3C56_FDevStatus.ABNORMAL;
                }
            }
            
            // Re-armed while any counter remains; once all reach zero the timer is left stopped.
            if( IsWaiting3C56HTimer(ref wholeData) )
            {
                TimerStart_For3c56H();
            }
        }
        #endregion

        #region 機器情報ファイル出力

		/// <summary>
		/// 機器情報ファイル出力処理
		/// </summary>
		public void Wg_CreateSystemInfo(EvtMsg messageID, object inEvent, ref tWholeData wholeData)
		{
			// Writes the device-information file once two readiness signals have both arrived, in
			// either order: controller init (00001H) and film-device ready (3801H). The first
			// signal sets its flag; the second clears both flags and writes the file. Because the
			// flags are cleared, a later pair of signals writes the file again.
			if ((eMESSAGE_EX_CTRL)messageID == eMESSAGE_EX_CTRL.MSG_ON_00001) 
			{		/**< MiniLabイベント        		00001H */
				//T-15の準備が完了しているか
				if (wholeData.wgPos.bRecvFilmDevReady) 
				{
					//フラグクリア
					wholeData.wgPos.bControllerInitComplete = false;
					wholeData.wgPos.bRecvFilmDevReady = false;

					m_OrderLog.LogToMemory(2, "システム情報出力");
					CreateSystemInfoFile(ref wholeData);
				} 
				else 
				{
					//コントローラからのINIT_COMPLETEイベントを受けたので
					//T-15の準備待ち
					wholeData.wgPos.bControllerInitComplete = true;
				}
			}

			// Stores the film device's version and process name from the 3801H payload; each is
			// empty when absent. GetSoftwareDetails and GetHardwareDetails use an empty value to
			// leave the film entries out.
			if ((eMESSAGE_EX_CTRL)messageID == eMESSAGE_EX_CTRL.MSG_ON_3801_FDEV_READY) 
			{		/**< フィルム状態イベント   	3801H */
				TEventIPC eventData = (TEventIPC)inEvent;
				byte[] xmlData = new byte[(int)eventData.IpcData.dataLen];
			    System.Buffer.BlockCopy(eventData.IpcData.data, 0, xmlData, 0, (int)eventData.IpcData.dataLen);
					
                // 受信した T15 データを取得
				IPC_3801 xml;
				XmlAccess.XMLMem2Struct<IPC_3801>(xmlData, out xml);
			
				// Only the first version and process name entries are kept.
				if (0 != xml.m_FIPC_Body_3801.m_VVersionName.Count) 
				{
					wholeData.wgPos.filmProcVer = xml.m_FIPC_Body_3801.m_VVersionName[0];
				} else {
					wholeData.wgPos.filmProcVer = string.Empty;
				}

				if (0 != xml.m_FIPC_Body_3801.m_VProcessName.Count) 
				{
					wholeData.wgPos.filmProcChemical = xml.m_FIPC_Body_3801.m_VProcessName[0];
				} else {
					wholeData.wgPos.filmProcChemical = string.Empty;
				}

				//コントローラからのINIT_COMPLETEイベントを受けていたら
				if (wholeData.wgPos.bControllerInitComplete) 
				{
					//フラグクリア
					wholeData.wgPos.bControllerInitComplete = false;
					wholeData.wgPos.bRecvFilmDevReady = false;

					m_OrderLog.LogToMemory(2, "システム情報出力");
					CreateSystemInfoFile(ref wholeData);
				} 
				else 
				{
					//T-15の準備を待つ
					wholeData.wgPos.bRecvFilmDevReady = true;
				}
			}

			// Timer fallback: when controller init has arrived but the film-device signal has not,
			// the file is written anyway without film data. If the film signal has already been
			// seen without controller init, this event does nothing.
			if ((eMESSAGE_EX_CTRL)messageID == eMESSAGE_EX_CTRL.MSG_2003H_TIMER_PROC_NOT_RER) 
			{
				if (wholeData.wgPos.bControllerInitComplete)	//コントローラの起動完了通知を受けていたら
				{		
					if (false == wholeData.wgPos.bRecvFilmDevReady)//T-15の状態受信をすでに受けていたら何もしない。
					{	
						//フラグクリア
						wholeData.wgPos.bControllerInitComplete = false;
						wholeData.wgPos.bRecvFilmDevReady = false;

						m_OrderLog.LogToMemory(2, "システム情報出力");
						CreateSystemInfoFile(ref wholeData);
					}
				}
			}
		}

		//機器情報ファイル作成の本体処理。
		private void CreateSystemInfoFile(ref tWholeData wholeData)
		{
			// Assembles the file contents and writes them with XmlSerializer. Date, vendor, device
			// entry, software list and hardware list are gathered first; any failure while
			// creating the directory or writing is logged at level 1 and not rethrown.
			SYSTEM_INFO systemInfo;
			systemInfo = new SYSTEM_INFO();

			// システム日時
			string date = GetSystemDate();
			systemInfo.date = date;
			
			// ベンダー情報
			VENDOR_INFO vendor;
			vendor = new VENDOR_INFO();
			vendor.name = "Zenrotix";
			systemInfo.vendor = vendor;



			// The device entry, with model, OS and service pack, is built only when bNexLab is
			// false; otherwise devInfo stays null and is left out of the file.
			if(wholeData.wgPos.bNexLab == false)
			{
				// 機器情報 ---Nexlabの場合は不要
				DEVICE_INFO device;
				device = new DEVICE_INFO();
				device.type = "Photolab";			// 機器タイプ
				device.model = GetPrinterModel(wholeData);	// 本体機種名
				device.osName = GetOperatingSystemName();	// OS名
				device.spName = GetServicePackName();		// サービスパック名

				systemInfo.devInfo = new List<DEVICE_INFO>();
				systemInfo.devInfo.Add(device);
			}

			// ソフトウェア詳細
			systemInfo.softDetails = GetSoftwareDetails(wholeData);

			// ハードウェア詳細
			systemInfo.hardDetails = GetHardwareDetails(wholeData);


			
			// Fixed output directory, created if missing.
			const  String INFODIRPATH 	= "D:\\DeviceDetails";
			string fileName;
			XmlSerializer serializers;
			FileStream fileStream = null;
			
			try
			{	// 保存用ディレクトリのチェック～作成
				if (Directory.Exists(INFODIRPATH) == false) 
				{	// 保存場所がない
					// 保存場所の作成
					Directory.CreateDirectory(INFODIRPATH);
				}

				// File name depends only on bNexLab; FileMode.Create replaces any earlier file of
				// the same name.
				if (wholeData.wgPos.bNexLab) 
				{	//Nexlabの場合
					fileName = INFODIRPATH + "\\Zenrotix_Nexlab_Details.xml";
				} 
				else 
				{
					//qsseriesの場合
					fileName = INFODIRPATH + "\\Zenrotix_QSS_Details.xml";
				}

				// Serializes the whole SYSTEM_INFO in one call; a failure part way can leave a
				// truncated file, since the stream was already created.
				serializers = new XmlSerializer(typeof(SYSTEM_INFO));
				fileStream = new FileStream(fileName, FileMode.Create);
				serializers.Serialize(fileStream, systemInfo);
			}catch(UnauthorizedAccessException e){
				//ファイル出力失敗
				m_OrderLog.LogToMemory(1, "システム情報ファイル出力失敗 " + e.ToString());
			}catch(Exception e){
				//ファイル出力失敗
				m_OrderLog.LogToMemory(1, "システム情報ファイル出力失敗 " + e.ToString());
			}finally{
				// The stream is closed in every case, including after a serialization exception.
				if (null != fileStream)
				{
					fileStream.Close();
				}
			}
		}

		//ソフトウェア詳細用構造体に各項目の情報を格納。
		private SOFTWARE_DETAILS GetSoftwareDetails(tWholeData wholeData)
		{
			// Builds the software list in a fixed order. The controller entry and the
			// connection-software entry are always present, with " " as their version when none is
			// found. The other entries appear only when a version is found: a maintenance app,
			// each listed printer model, the scanner, profile data, the film device and the
			// converter.
			SOFTWARE_DETAILS softwareDetails;
			softwareDetails = new SOFTWARE_DETAILS();

			ArrayList tmpArray = new ArrayList();
			SOFTWARE_INFO info;
			info = new SOFTWARE_INFO();
			string ver = "";


			// The first assignment above is replaced straight away; each entry is a fresh struct
			// added to the list by value.
			info = new SOFTWARE_INFO();
			info.name = "EZ_Controller";			// アプリケーション名
			ver = GetEzControllerVer();		// バージョン番号
			info.version = ver;
			tmpArray.Add(info);
			
			// Added when the registry lookup returns non-null. A lookup that throws returns " ",
			// which is non-null, so that entry still appears with a blank version.
			ver = GetPrinterMaintenanceAppVer("QSS-Printer");
			if (null != ver)
			{
				info = new SOFTWARE_INFO();
				info.name = "QSS-Printer";		// アプリケーション名
				info.version = ver;		// バージョン番号
				tmpArray.Add(info);
			}

			// One entry per model named in the ini list that has a version in the registry.
			List<string> printerModelList = GetDefinedPrinterModelList();
			foreach (string printerModel in printerModelList)
			{
				ver = GetPrinterMaintenanceAppVer(printerModel);
				if (null != ver)
				{
					info = new SOFTWARE_INFO();
					info.name = printerModel;		// アプリケーション名
					info.version = ver;		// バージョン番号
					tmpArray.Add(info);
				}
			}
			
			// The scanner product ID is mapped to a model name; only the three IDs below are
			// known, and any other ID adds no entry. GetScannerProductId runs twice, here and
			// inside GetScannerMaintenanceAppVer.
			string scannerModel = "";
			string productId = GetScannerProductId();
			ver = GetScannerMaintenanceAppVer();
			switch(productId)
			{
				case "NkScan00013":
					scannerModel = "LS-600";
					break;
				case "NkScan00014":
					scannerModel = "HS-1800";
					break;
				case "NkScan00015":
					scannerModel = "LS-1100";
					break;
				default:
					scannerModel = "";	// 該当機種なし
					break;
			}
			// Needs both a known model and a non-null version.
			if ("" != scannerModel && null != ver)
			{
				info = new SOFTWARE_INFO();
				info.name = scannerModel;		// アプリケーション名
				info.version = ver;		// バージョン番号
				tmpArray.Add(info);
			}

			// Always added; GetPcpConnectionSoftwareVer returns " " when it finds nothing.
			info = new SOFTWARE_INFO();
			info.name = "PC+ Connection Software";	// アプリケーション名
			ver = GetPcpConnectionSoftwareVer();		// バージョン番号
			info.version = ver;
			tmpArray.Add(info);

			// Profile data version "0" and a missing value are both left out.
			ver = GetProfileDataVer();
			if (("0" != ver) && null != ver)
			{
				info = new SOFTWARE_INFO();
				info.name = "Profile Data";			// アプリケーション名
				info.version = ver;		// バージョン番号
				tmpArray.Add(info);
			}

			// Film-device version comes from the last 3801H event; empty means none was received
			// or it carried no version.
			ver = wholeData.wgPos.filmProcVer;
			if ("" != ver)
			{
				info = new SOFTWARE_INFO();
				info.name = "QSF-T15";			// アプリケーション名
				info.version = ver;			// バージョン番号
				tmpArray.Add(info);
			}

			// Converter entry only when its registry value exists.
			ver = GetNnConverterVer();
			if (null != ver)
			{
				info = new SOFTWARE_INFO();
				info.name = "Connection Software for NexLab";		// アプリケーション名
				info.version = ver;		// バージョン番号
				tmpArray.Add(info);
			}

			// The untyped ArrayList is converted to the typed array the serializer expects.
			softwareDetails.softInfoArray = (SOFTWARE_INFO[])tmpArray.ToArray(typeof(SOFTWARE_INFO));

			return softwareDetails;
		}

		//システム日時を取得。
	    private string GetSystemDate()
	    {
			// Uses the "MM/dd/yyyy HH:mm:ss" pattern; in .NET custom formats "/" and ":" are the
			// current culture's separators, so output can differ by culture. On failure a single
			// space is returned.
			string systemDate = "";

			try
			{
				// Format: MM/dd/yyyy HH:mm:ss
				systemDate = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
			}
			catch(Exception e)
			{
				m_OrderLog.LogToMemory(1, "システム日時取得失敗 " + e.ToString());
				systemDate = " ";
				return systemDate;
			}

			return systemDate;
	    }

		//OS名の取得処理。
		private string GetOperatingSystemName()
		{
			// Maps the platform and version to a name. Win32Windows 4.0, 4.10 and 4.90 are
			// recognized, and under NT majors 3, 4 and 5 are recognized along with any major 6,
			// all of which report Vista. Other versions, for example major 10, end as " " with an
			// "unknown" log.
			string osName = "";

			try
			{
				OperatingSystem os = System.Environment.OSVersion;

				switch (os.Platform)
				{
					case PlatformID.Win32Windows:
						if (os.Version.Major == 4)
						{
							switch(os.Version.Minor)
							{
							case 0:
								osName = "Windows 95";
								break;
							case 10:
								osName = "Windows 98";
								break;
							case 90:
								osName = "Windows Me";
								break;
							}
						}
						break;
					case PlatformID.Win32NT:
						switch (os.Version.Major)
						{
							case 3:
								switch (os.Version.Minor)
								{
									case 0:
										osName = "Windows NT 3";
										break;
									case 1:
										osName = "Windows NT 3.1";
										break;
									case 5:
										osName = "Windows NT 3.5";
										break;
									case 51:
										osName = "Windows NT 3.51";
										break;
								}
								break;
							case 4:
								osName = "Windows NT 4.0";
								break;
							case 5:
								switch (os.Version.Minor)
								{
									case 0:
										osName = "Windows 2000";
										break;
									case 1:
										osName = "Windows XP";
										break;
									case 2:
										osName = "Windows Server 2003";
										break;
								}
								break;
							case 6:
								osName = "Windows Vista";
								break;
						}
						break;
				}
			}
			catch(Exception e)
			{
				m_OrderLog.LogToMemory(1, "OS名取得失敗 " + e.ToString());
				osName = " ";
				return osName;
			}

			// A single space marks unknown values throughout the file so that the XML element is
			// present but blank.
			if (osName == "")
			{
				m_OrderLog.LogToMemory(2, "OS名不明");
				osName = " ";
			}

			return osName;
		}

		//サービスパック名の取得処理。
		private string GetServicePackName()
		{
			// An empty service-pack string, meaning none is installed, becomes " ".
			string spName = "";

			try
			{
				spName = System.Environment.OSVersion.ServicePack;
			}
			catch(Exception e)
			{
				m_OrderLog.LogToMemory(1, "サービスパック名取得失敗 " + e.ToString());
				spName = " ";
				return spName;
			}
			if (spName == "")
			{
				m_OrderLog.LogToMemory(2, "サービスパック未インストール");
				spName = " ";
			}

			return spName;
		}

		//コントローラバージョン情報の取得処理。		
		private string GetEzControllerVer()
		{
			// Reads the controller version from the registry and keeps only the text before the
			// first space: "1.2.3 build" becomes "1.2.3". A missing value or a failing lookup
			// becomes " ".
			string ezCtlVer = "";

			try
			{
				ezCtlVer = (string)GetRegValue("SOFTWARE\\Talnovex\\EZ Controller\\InstallInfo", "SystemVer");
			}
			catch(Exception e)
			{
				m_OrderLog.LogToMemory(1, "EZ Controllerバージョン名取得失敗 " + e.ToString());
				ezCtlVer = " ";
				return ezCtlVer;
			}
			if (ezCtlVer == null)
			{
				m_OrderLog.LogToMemory(2, "EZ Controller未インストール");
				ezCtlVer = " ";
			}
			else
			{
				// Without a space the whole value is kept.
				int index = ezCtlVer.IndexOf(' ');
				if (0 <= index)
				{
					ezCtlVer = ezCtlVer.Remove(index);
				}
			}

			return ezCtlVer;
		}

		//プリンタメンテナンスアプリ情報の取得処理。		
		private string GetPrinterMaintenanceAppVer(string model)
		{
			// Returns null when the value is absent, which callers use to leave the entry out, but
			// " " when the lookup throws.
			string ver = "";

			try
			{
				ver = (string)GetRegValue("SOFTWARE\\Talnovex\\Printer\\" + model, "SoftwareVer");
			}
			catch(Exception e)
			{
				m_OrderLog.LogToMemory(1, model + "メンテナンスアプリバージョン名取得失敗 " + e.ToString());
				ver = " ";
				return ver;
			}
			if(ver == null)
			{
				m_OrderLog.LogToMemory(2, model + "メンテナンスアプリ未インストール");
			}

			
			return ver;
		}

		//スキャナメンテナンスアプリ情報の取得処理。		
		private string GetScannerMaintenanceAppVer()
		{
			// Returns null when no scanner product ID is found; the key text built just before
			// that check is simply unused in that case.
			string ver = "";
			

			string productId = GetScannerProductId();
			string key = "SOFTWARE\\Talnovex\\Scanner\\" + productId + "\\InstallInfo";
			if (productId.Equals(""))
			{
				return null;
			}

			try
			{
				ver = (string)GetRegValue(key, "SoftwareVer");
			}
			catch(Exception e)
			{
				m_OrderLog.LogToMemory(1, "スキャナーメンテナンスアプリバージョン名取得失敗 " + e.ToString());
				ver = " ";
				return ver;
			}

			if (ver == null)
			{
				m_OrderLog.LogToMemory(2, "スキャナーメンテナンスアプリ未インストール");
			}

			return ver;
		}

		//PC+接続ソフトウェア情報の取得処理。	
		private string GetPcpConnectionSoftwareVer()
		{
			// Takes the first subkey whose name has exactly three dot-separated parts: "1.2.3"
			// qualifies, "1.2" does not. When the key is missing, OpenSubKey returns null and
			// GetSubKeyNames throws; that is caught and " " is returned.
			string ver = "";

			RegistryKey rkey = null;
			try
			{
				rkey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Talnovex\\PCP");
				string[] subKeys = rkey.GetSubKeyNames();
				foreach (string s in subKeys)
				{
					// Only the number of parts is checked, not whether they are digits.
					string[] sArray = s.Split(new Char[] {'.'});
					if (sArray.Length == 3)
					{
						ver = s;
						break;
					}
				}
				if (ver == "")
				{
					m_OrderLog.LogToMemory(2, "PC+接続ソフト未インストール");
					ver = " ";
				}
			}
			catch(Exception e)
			{
				m_OrderLog.LogToMemory(1, "PC+接続ソフトバージョン名取得失敗 " + e.ToString());
				ver = " ";
				return ver;
			}
			finally
			{
				if (rkey != null)
				{
					rkey.Close();
				}
			}

			return ver;
		}

		//プロファイルデータ情報の取得処理。	
		private string GetProfileDataVer()
		{
			// Returns null on exception or when the value is absent, "0" unchanged, and otherwise
			// the value without its first two characters: "ab12" becomes "12".
			string ver = "";

			try
			{
				ver = (string)GetRegValue("SOFTWARE\\Talnovex\\Profile Data\\CurrentVersion\\InstallInfo", "Version");
			}
			catch(Exception e)
			{
				m_OrderLog.LogToMemory(1, "プロファイルデータバージョン名取得失敗 " + e.ToString());
				return null;
			}
			if (ver == null)
			{
				m_OrderLog.LogToMemory(2, "プロファイルデータ未インストール");
			}
			// 先頭2文字を削除
			else if (ver != "0")
			{
				// A value shorter than two characters would make Substring throw outside the try
				// block.
				ver = ver.Substring(2, ver.Length - 2);
			}

			return ver;
		}

		//NNコンバータ情報の取得処理。		
		private string GetNnConverterVer()
		{
			// Same pattern as the printer lookup: null when absent, " " when the lookup throws.
			string ver = "";

			try
			{
				ver = (string)GetRegValue("SOFTWARE\\Talnovex\\Printer\\NNConverter", "SoftwareVer");
			}
			catch(Exception e)
			{
				m_OrderLog.LogToMemory(1, "NNコンバーターバージョン名取得失敗 " + e.ToString());
				ver = " ";
				return ver;
			}
			if (ver == null)
			{
				m_OrderLog.LogToMemory(2, "NNコンバーター未インストール");
			}

			return ver;
		}



		//ハードウェア詳細用構造体に各項目の情報を格納。
		public HARDWARE_DETAILS GetHardwareDetails(tWholeData wholeData)
		{
			// Builds memory, disk and peripheral details. Memory and disks are left null for
			// bNexLab. Peripherals are added in a fixed order: printer, film processor, film
			// scanner, flatbed scanner, paper processor and large-format printer, each under its
			// own rule.
			HARDWARE_DETAILS hardwareDetails;
			hardwareDetails = new HARDWARE_DETAILS();

			ArrayList tmpArray = new ArrayList();
			PERIPHERAL_INFO perInfo;
			perInfo = new PERIPHERAL_INFO();

			string model = "";


			// Memory and disk entries are skipped for bNexLab by leaving them null, which drops
			// the elements from the XML.
			if (wholeData.wgPos.bNexLab) { 
				//Nexlabの場合
				hardwareDetails.memSize = null;
			} else {
				//qsseriesの場合
				hardwareDetails.memSize = GetMemorySize();		// メモリ容量
			}

			if (wholeData.wgPos.bNexLab) { 
				//Nexlabの場合
				hardwareDetails.hddInfoArray = null;
			} else {
				//qsseriesの場合
				hardwareDetails.hddInfoArray = GetHddInfoArray();	// ハードディスク情報
			}



			// The printer entry is added when the model is unknown (" ") or has the tested prefix;
			// any other model is added only when it appears in the ini model list.
			model = GetPrinterModel(wholeData);				// プリンター機種名取得
			if (model == " ")
			{
				perInfo = new PERIPHERAL_INFO();
				perInfo.type = "TypeOfPrinter";
				perInfo.model = model;
				tmpArray.Add(perInfo);
			}
			else if(model.StartsWith("QSS"))
			{
				perInfo = new PERIPHERAL_INFO();
				perInfo.type = "TypeOfPrinter";
				perInfo.model = model;
				tmpArray.Add(perInfo);
			}
			else
			{
				List<string> printerModelList = GetDefinedPrinterModelList();		// 対象機種リスト取得
				if (printerModelList.Contains(model))
				{
					perInfo = new PERIPHERAL_INFO();
					perInfo.type = "TypeOfPrinter";
					perInfo.model = model;
					tmpArray.Add(perInfo);
				}
			}

			// Film processor entry only when the last 3801H event carried a process name.
			if (wholeData.wgPos.filmProcChemical != "")
			{
				perInfo = new PERIPHERAL_INFO();
				perInfo.type = "FilmProcessorType";
				perInfo.model = "QSF-T15";
				tmpArray.Add(perInfo);
			}

			// Film scanner entry only when a product name was found in the registry; null means
			// none.
			model = GetFilmScannerModel();					// フィルムスキャナー機種名取得
			
			if (model != null)
			{
				perInfo = new PERIPHERAL_INFO();
				perInfo.type = "FilmScannerType";
				perInfo.model = model;
				tmpArray.Add(perInfo);
			}

			// Flatbed entry when the second input-media setting is NORMAL_CONNECT; the config list
			// must have at least two entries for this indexing.
			uint nInput_Media_Connect = CCommonConfigXml.configXml.m_VInput_Media_Settings[1].m_FInput_Media_Connect;
			if (nInput_Media_Connect == (uint)eInput_Media_Connect.NORMAL_CONNECT)
			{
				perInfo = new PERIPHERAL_INFO();
				perInfo.type = "FlatbedScannerType";
				perInfo.model = GetFlatbedScannerModel();			// フラットベッドスキャナー機種名取得
				tmpArray.Add(perInfo);
			}


			// Paper processor entry only for an unknown model or one with the tested prefix; other
			// printers produce no paper-processor entry.
			model = GetPrinterModel(wholeData);				// プリンター機種名取得

			if (model == " ")
			{
				perInfo = new PERIPHERAL_INFO();
				perInfo.type = "PaperProcessorType";
				perInfo.model = model;
				tmpArray.Add(perInfo);
			}
			else if(model.StartsWith("QSS"))
			{
				perInfo = new PERIPHERAL_INFO();
				perInfo.type = "PaperProcessorType";
				perInfo.model = model;
				tmpArray.Add(perInfo);
			}

			// Null only when the option key is missing; otherwise a model name or " ", so an
			// installed option always yields an entry.
			model = GetLargeFormatPrinterModel(wholeData);			// 大型プリンター機種名取得
			
			if (model != null)
			{
				perInfo = new PERIPHERAL_INFO();
				perInfo.type = "LargeFormatPrinter";
				perInfo.model = model;
				tmpArray.Add(perInfo);
			}

			// perDetails is a struct field of hardwareDetails, so the array is stored directly
			// inside the returned value.
			hardwareDetails.perDetails.perInfoArray = (PERIPHERAL_INFO[])tmpArray.ToArray(typeof(PERIPHERAL_INFO));

			return hardwareDetails;
		}

		// メモリ容量を取得
		private string GetMemorySize()
		{
			// Reports total physical memory in whole megabytes: bytes divided by 1024 squared and
			// floored, so 1610612736 bytes gives "1536". An exception gives " ".
			string memSize = "";

			try
			{
				MEMORY_STATUS mem;
				mem = new MEMORY_STATUS();
				// Size must be set before the call so the API accepts the buffer.
				mem.MemLength = Marshal.SizeOf(mem);
				GlobalMemoryStatus(ref mem);
				double dMem;
				dMem = mem.onMemSize;
				dMem /= Math.Pow(1024, 2);
				dMem = Math.Floor(dMem);
				memSize = dMem.ToString() ;
			}
			catch(Exception e)
			{
				m_OrderLog.LogToMemory(1, "メモリ容量取得失敗 " + e.ToString());
				memSize = " ";
			}

			return memSize;
		}

		// ハードディスク情報を取得
		public HDD_INFO[] GetHddInfoArray()
		{
			// Only drives C and D are checked; a drive that is not ready or fails is left out, so
			// the array can have zero, one or two entries.
			ArrayList tmpArray = new ArrayList();
			HDD_INFO hdd;
			hdd = new HDD_INFO();

			string[] hddArray = new string[]{"C", "D"};		// 取得対象ドライブ
			string space;
			
			foreach (string drive in hddArray)
			{
				space = GetFreeHddSpace(drive);
				if (space != null)
				{
					hdd = new HDD_INFO();
					hdd.drive = drive;
					hdd.space = space;
					tmpArray.Add(hdd);
				}
			}

			return (HDD_INFO[])tmpArray.ToArray(typeof(HDD_INFO));
		}

		// 空きハードディスク容量を取得
		private string GetFreeHddSpace(string drive)
		{
			// Free space in gigabytes truncated to one decimal: 1.27 × 1024³ bytes gives "1.2".
			// Returns null when the drive is not ready or the lookup throws, and callers skip
			// null.
			string freeSpace = "";
			
			try
			{
				DriveInfo dinfo = new DriveInfo(drive);
				if (dinfo.IsReady == true)
				{	//CD-ROM等の準備ができていないドライブは空き容量を取得できないので省く
					double dSpace;
					// Uses TotalFreeSpace, which counts all free bytes on the volume, not only
					// those available to the current user.
					dSpace = dinfo.TotalFreeSpace / Math.Pow(1024, 3);
					dSpace = Math.Floor( dSpace * 10) / 10;
					freeSpace = dSpace.ToString("F1");
				}
				else
				{
					return null;
				}
			}
			catch(Exception e)
			{
				m_OrderLog.LogToMemory(1, drive + "ドライブ空き容量取得失敗 " + e.ToString());
				return null;
			}

			return freeSpace;
		}

		// プリンター機種名を取得
		private string GetPrinterModel(tWholeData wholeData)
		{
			// Uses the machine type last stored by sendMessage_0x3c56; empty becomes " " and is
			// logged.
			string model = wholeData.wgPos.Machine_Type;
			
			if(model == "") 
			{
				m_OrderLog.LogToMemory(2, "プリンター機種登録名取得失敗");
				model = " ";
				return model;
			}

			return model;
		}

		// フィルムスキャナー機種名を取得
		private string GetFilmScannerModel()
		{
			// Looks up the scanner's product name under its product-ID key. Returns null when no
			// product ID exists, the lookup throws, the value is absent or it is empty.
			string model = "";

			// プロダクトIDを使用して機種名を取得する。
			string productId = GetScannerProductId();					// スキャナーのプロダクトIDを取得する。
			if (productId == "")
			{
				return null;
			}
			string key = "SOFTWARE\\Talnovex\\Scanner\\" + productId + "\\InstallInfo";
			
			try
			{
				model = (string)GetRegValue(key, "ProductName");
			}
			catch(Exception e)
			{
				m_OrderLog.LogToMemory(1, "フィルムスキャナー機種名取得失敗 " + e.ToString());
				return null;
			}
		
			// An empty name is also treated as no scanner.
			if (model == "")
			{
				model = null;
			}

			return model;
		}


		// フラットベッドスキャナー機種名を取得
		private string GetFlatbedScannerModel()
		{
			// Flatbed model from the registry; a missing value or a failed lookup becomes " ", so
			// the entry is still written when the flatbed is configured.
			string model = "";
			
			try
			{
				model = (string)GetRegValue("SOFTWARE\\Talnovex\\Profile Data\\CurrentVersion\\QSSInfo", "Use_scn_name");
			}
			catch(Exception e)
			{
				m_OrderLog.LogToMemory(1, "フラットベッドスキャナー機種名取得失敗 " + e.ToString());
				model = " ";
				return model;
			}

			if (model == null)
			{
				model = " ";
			}

			return model;
		}

		// 大型プリンター機種名を取得
		private string GetLargeFormatPrinterModel(tWholeData wholeData)
		{
			// Returns null only when the option key is missing. Otherwise it takes the first
			// printer whose custom name starts with "LFP" in any case, prefers its
			// OriginalMachineTypeName when that is non-null, and falls back to " " when no printer
			// matches. An exception while opening the key is logged and processing continues.
			string keyName = "SOFTWARE\\Talnovex\\QSS-32_33\\Optioninfo\\EX_Printer";
			RegistryKey LFPkey = null;
			try
			{
				LFPkey = Registry.LocalMachine.OpenSubKey(keyName);
				if (LFPkey == null) 
				{
					m_OrderLog.LogToMemory(2, "LFP接続オプションソフト未インストール");
					return null;
				}
			}
			catch(Exception e)
			{
				m_OrderLog.LogToMemory(1, "LFP接続オプションソフトインストール情報取得失敗 " + e.ToString());
			}
			finally
			{
				if (LFPkey != null)
				{
					LFPkey.Close();
				}
			}

			string model = "";
			// Only the first matching printer is used.
			for(int ilop = 0; ilop < wholeData.printer.Count; ilop++)
			{
				string Custom_MachineTypeName = wholeData.printer[ilop].Custom_MachineTypeName;
				if(Custom_MachineTypeName.StartsWith("LFP", true, null))
				{
					model = wholeData.printer[ilop].MachineTypeName;
					if(null == wholeData.printer[ilop].OriginalMachineTypeName)
					{
						break;
					}
					model = wholeData.printer[ilop].OriginalMachineTypeName;
					break;
				}
			}
			// Installed option but no matching printer: the entry is still reported, with " " as
			// its model.
			if (model == "")
			{
				m_OrderLog.LogToMemory(2, "LFP機種登録名取得失敗");
				model = " ";
			}

			return model;
		}


		// プリンター対象機種リストを取得
		private List<string> GetDefinedPrinterModelList()
		{
			// Reads model names from an ini file resolved against the current directory, using
			// keys Model_001 through Model_255 in section "Model". Empty or missing keys are
			// skipped, so gaps in the numbering are allowed. A missing file gives an empty list.
			List<string> list = new List<string>();

			// 対象機種リストファイル読み込み=WgMinilabModel.ini
			string iniFileName = Path.GetFullPath(@"..\Data\WgMinilabModel.ini");
			// Every key is probed even after gaps, so a file can list up to 255 models.
			if (File.Exists(iniFileName))
			{
				StringBuilder model;

				// キー=Model_001
				const int MAX_MODEL = 255;		/**< 機種名最大数 */
				for (int i = 1; i <= MAX_MODEL; i++)
				{
					string key = "Model_" + i.ToString("D3");
					// 32-character buffer; longer names are cut by the profile API and then will
					// not equal full model names.
					model = new StringBuilder(32);
					uint modelLength = CTalmevexWin32API.PreGetPrivateProfileString("Model", key, "", model, 32, iniFileName );

					if (modelLength > 0)
					{
						list.Add(model.ToString());
					}
				}
			}

			return list;
		}

		// スキャナのProduct IDを取得する。
		private string GetScannerProductId()
		{
			// Returns the first subkey under the scanner key whose name starts with the tested
			// prefix, or "" when none matches or the key is missing, since a null key makes
			// GetSubKeyNames throw.
			string productId = "";

			RegistryKey rkey = null;
			try
			{
				rkey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Talnovex\\Scanner");
				string[] subKeys = rkey.GetSubKeyNames();
				foreach (string s in subKeys)
				{
					// Subkey order decides which product wins when several are installed.
					if (s.StartsWith("NkScan"))
					{
						productId = s;
						break;
					}
				}
			}
			catch(Exception e)
			{
				m_OrderLog.LogToMemory(1, "フィルムスキャナープロダクトID取得失敗 " + e.ToString());
				productId = "";
				return productId;
			}
			finally
			{
				if (rkey != null)
				{
					rkey.Close();
				}
			}

			return productId;
		}

		// レジストリの値を読み出す
		private object GetRegValue(string regKeyName, string regValueName)
		{
			// Reads one value under HKLM. A missing key makes OpenSubKey return null and GetValue
			// throw NullReferenceException, which becomes a null result; a missing value also
			// returns null. Other exceptions are rethrown for callers to log. Callers cast the
			// result to string, so a non-string value throws in the caller.
			object regValue = null;
			
			RegistryKey rkey = null;
			try
			{
				rkey = Registry.LocalMachine.OpenSubKey(regKeyName);
				regValue = rkey.GetValue(regValueName);
			}
			catch (NullReferenceException)
			{	// キー/値がみつからない
				// Catching NullReferenceException is how a missing key is told apart from other
				// failures here.
				return null;
			}
			catch
			{
				throw;
			}
			finally
			{
				if (rkey != null)
				{	// key がなかったら close() しない
					rkey.Close();
				}
			}
			
			return regValue;
		}

		#endregion


		#region 注文可能状態/オーダー受付不可状態送信

        /// <summary>
        /// 固有PへIPC送信：3C5BH予約注文状態変更通知
        /// </summary>
        public void Wg_UpdateReserveOrderInfo(EvtMsg MessageID, object inEvent, ref tWholeData wholeData)
        {
			// On a reserve-status change from the operation side, sends 3C5BH for three statuses:
			// CASH as cancel, CANCELLED as restart and CREDIT_PAY as payment complete. It is sent
			// only when the event's status differs from the order's stored reserve state. CODE
			// instead sends a dev-only 3C55H; other statuses do nothing. An order number that does
			// not parse as UInt32 is only logged.
			if (eMESSAGE_EX_CTRL.MSG_ON_RSVORDER_UPDATE_SCREEN == (eMESSAGE_EX_CTRL)MessageID)
			{
				//予約注文ステータス状態変更 - OpeMngからの連絡
				EventReaserveOrderUpdateScreen evtData = (EventReaserveOrderUpdateScreen)inEvent;

				UInt32 orderNo = 0;
				bool hasAccSendState = false;
				eWGipc3C5Bh_OrderStatus ordCanStatus = eWGipc3C5Bh_OrderStatus.INVALID;

				// The order number must be a plain decimal UInt32; the parsed value is what the
				// message carries.
				if(UInt32.TryParse(evtData.OrderNo, out orderNo))
				{
					switch ((eNKRSVOrderStatus)evtData.iReserveStatus)
					{
						case eNKRSVOrderStatus.CASH:
							ordCanStatus = eWGipc3C5Bh_OrderStatus.ORDER_CANCEL;
							break;
						case eNKRSVOrderStatus.CANCELLED:
							ordCanStatus = eWGipc3C5Bh_OrderStatus.ORDER_RESTART;
							break;
						case eNKRSVOrderStatus.CREDIT_PAY:
							ordCanStatus = eWGipc3C5Bh_OrderStatus.ORDER_PAYMENT_COMP;
							break;
						case eNKRSVOrderStatus.CODE:
							// CODE produces no 3C5BH; it triggers the dev-only order-start request
							// below.
							hasAccSendState = true;
							break;
						default:
							break;
					}

					// INVALID means the status needs no 3C5BH.
					if (eWGipc3C5Bh_OrderStatus.INVALID != ordCanStatus)
					{
						//注文状態が変わった場合送信
						try
						{
							tOrderData orderTmpData;
							OrderDataAcc.LoadOrderData(evtData.Order_ID, out orderTmpData);

							// Suppresses the message when the stored state already equals the
							// event's status, so repeated events send nothing.
							if (evtData.iReserveStatus != (Int64)orderTmpData.dispData.RESERVE.State)
							{
								//--------------
								// 送信メッセージ作成
								IPC_3C5B xmlData = new IPC_3C5B();
								xmlData.m_FIPC_Header.m_FMessageID = "0x3C5B";
								xmlData.m_FIPC_Body_3C5B.m_FTalmevexXMLVersion = 1;

								//オーダー番号
								xmlData.m_FIPC_Body_3C5B.m_FOrder_Number = orderNo;
								xmlData.m_FIPC_Body_3C5B.m_FOrder_Status = (UInt32)ordCanStatus;

								m_OrderLog.LogToMemory(3, String.Format("IpcSend3C5Bh(OrderNo={0}, Status={1})送信", orderNo, ordCanStatus));

								byte[] sendData;
								XmlAccess.XMLStruct2Mem<IPC_3C5B>(xmlData, out sendData);
								sendMessage(CRegAcc.getIpcName(eRegAcc_MODULE.TALMEVEX_POS), 15451, sendData);
							}
						}
						catch
						{
							// Any exception from loading, serializing or sending is logged and
							// swallowed.
							m_OrderLog.LogToMemory(1, String.Format("[WGPOS] IpcSend3C5Bh(OrderNo={0}, Status={1})送信で例外発生!", orderNo, ordCanStatus));
						}
					}
					else if ( hasAccSendState )
					{
						//オーダー開始要求(現像のみ)を送信する
						sendMessage_0x3c55(evtData.Order_ID, true);
						return;
					}
				}
				else
				{
					m_OrderLog.LogToMemory(3, String.Format("[WGPOS] Uint32.TryParse({0})失敗", evtData.OrderNo));
				}
			}
        }

		#endregion

		#region オーダー情報更新受付不可状態送信

        /// <summary>
        /// 固有PへIPC送信：3C5Dオーダー情報更新受付不可状態送信
        /// </summary>
		public void Wg_UpdatePrintOrderInfo(EvtMsg MessageID, object inEvent, ref tWholeData wholeData)
		{
			IPC_3C5D xmlData = new IPC_3C5D();
            
			// Order-registration complete is handled only for KIOSK orders, while the
			// reception-end branch below is handled only for non-KIOSK orders. Each registration
			// therefore triggers one acceptance message.
			if((EvtMsg)eMESSAGE_EX.MSG_ON_OPEN_ORDERINFO == MessageID)
			{
				//オーダー情報登録完了
				EventMessagePathOrderID evtData = (EventMessagePathOrderID)inEvent;

				//注文流からのみ受け付ける
				if((UInt32)eNKWGORDER_TYPE.KIOSK == evtData.Order_Register_Kind)
				{
					UpdatePrintOrderInfoByReceiveComplete(inEvent, ref wholeData);
				}
			}
			
			// Non-KIOSK orders report acceptance when reception ends; an order that fails to load
			// is skipped.
			if((EvtMsg)eMESSAGE_RECEPT.MSG_ON_RECEPT_END == MessageID)
			{
				//プリント依頼登録処理終了

				EventMessagePathOrderID evtData = (EventMessagePathOrderID)inEvent;

				//オーダーデータの取得
				tOrderData orderTmpData;

				//注文流でないならば処理を行う
				if( OrderDataAcc.LoadOrderData(evtData.Order_ID, out orderTmpData)
				 && !((UInt32)eNKWGORDER_TYPE.KIOSK == orderTmpData.orderData.Order_Register_Kind) )
				{
					UpdatePrintOrderInfoByReceiveComplete(inEvent, ref wholeData);
				}
			}

			// A reorder from the operation screen reports the order as re-registered on the SND
			// list.
			if((EvtMsg)eMESSAGE_GUI_CTRL.MSG_ON_OPESCP == MessageID)
			{
				//プリントオーダーの再注文動作完了
				UpdatePrintOrderInfoByReorder(inEvent, ref wholeData);
			}
			
			// Deleting from the operation screen reports a delete with the list found in
			// UpdatePrintOrderInfoByDelete.
			if((EvtMsg)eMESSAGE_GUI_CTRL.MSG_ON_OPESCP_BUTTON_DELETE == MessageID)
			{
				//オーダー削除処理
				UpdatePrintOrderInfoByDelete(inEvent, ref wholeData);
			}
		}

		/// <summary>
		/// On a CASH reserve update with a nonzero film length, compares the film type stored in
		/// the order with the one in the event. When the stored type is nonzero and differs, an
		/// error message is shown. For 110 film on a forwarded order, a flag-update request is also
		/// queued. Exceptions are logged.
		/// </summary>
		public void Wg_CheckFilmKindOfReserveOrder(EvtMsg MessageID, object inEvent, ref tWholeData wholeData)
		{
			if (eMESSAGE_EX_CTRL.MSG_ON_RSVORDER_UPDATE_SCREEN == (eMESSAGE_EX_CTRL)MessageID)
			{
				//予約注文ステータス状態変更 - OpeMngからの連絡
				EventReaserveOrderUpdateScreen evtData = (EventReaserveOrderUpdateScreen)inEvent;

				// The film-length test skips updates that carry no film information.
				if((int)eNKRSVOrderStatus.CASH == evtData.iReserveStatus && 0 != evtData.iFilmLength)
				{
					//--------------
					//予約受付済み(現金払い)かつフィルム情報あり
					try
					{
						Order_Info orderInfo = new Order_Info();
						m_manageOrderData.selectOrder_InfoToStruct(evtData.Order_ID, out orderInfo);

						// The chain of existence checks guards every index 0 read below against
						// missing XML nodes.
						if(IsExistsXmlNode<WG_Order_Info>(ref orderInfo.m_VWG_Order_Info))
						{
							WG_Order_Info wgOrderInfo = orderInfo.m_VWG_Order_Info[0];

							//フィルム種別が異なる場合
							if(IsExistsXmlNode<WG_FilmDev_Print_Order_Info>(ref wgOrderInfo.m_VWG_FilmDev_Print_Order_Info)
							&& IsExistsXmlNode<UInt32>(ref wgOrderInfo.m_VWG_FilmDev_Print_Order_Info[0].m_VFilm_Type)
							&& 0 != wgOrderInfo.m_VWG_FilmDev_Print_Order_Info[0].m_VFilm_Type[0]
							&& wgOrderInfo.m_VWG_FilmDev_Print_Order_Info[0].m_VFilm_Type[0] != evtData.iFilmType )
							{
								//メッセージ出力
								CtrlCommon.DispErrorAttention((uint)eERR_ATTENTION.E6407_ORD_FORWARD, 0);
		
								// Only 110 film with reason FORWARD_ORDER queues the flag update;
								// other mismatches only show the message.
								if ((int)eFilmType.FILM_TYPE_110 == evtData.iFilmType 
									&& (int)eRSVReason.FORWARD_ORDER == evtData.iReason)
								{
									//フラグ更新受付依頼
									EventMessageOrderID sendMsg = new EventMessageOrderID();
									sendMsg.MessageID = (EvtMsg)eMESSAGE_RECEPT.MSG_ON_RESNAP_FLAG;
									sendMsg.Order_ID = evtData.Order_ID;
									m_Queue.EnqueueEvent(sendMsg);
								}
							}
						}
					}
					catch
					{
						m_OrderLog.LogToMemory(1, String.Format("Wg_CheckFilmKindOfReserveOrder({0})で例外発生!", evtData.Order_ID));
					}
				}
			}
		}

		/// <summary>
		/// Sends acceptance (ORDER_ACCEPT on the input list) unless the order is a displayed
		/// reserve order still waiting for insert or inserting. An order that fails to load is
		/// still reported.
		/// </summary>
		public void UpdatePrintOrderInfoByReceiveComplete(object inEvent, ref tWholeData wholeData)
		{
			//オーダー情報登録完了またはプリント依頼登録処理終了
			EventMessagePathOrderID evtData = (EventMessagePathOrderID)inEvent;

			//予約オーダーで登録中/開始中の場合は送信しない
			bool bChangeAccSendState = true;

			tOrderData orderData;
			if (OrderDataAcc.LoadOrderData(evtData.Order_ID, out orderData))
			{
				// Only displayed reserve orders can suppress the send.
				if (orderData.dispData.RESERVE.dispFlag)
				{
					if ((UInt32)eNKRSVOrderStatus.NKRSV_OrderStatus_WaitInsert == orderData.dispData.RESERVE.State 
					 || (UInt32)eNKRSVOrderStatus.NKRSV_OrderStatus_Inserting == orderData.dispData.RESERVE.State)
					{
						bChangeAccSendState = false;
					}
				}
			}

			if (bChangeAccSendState)
			{
				//プリントオーダー受付
				SendIpc3C5Dh(evtData.Order_ID, eWGipc3C5D_OrderStatus.ORDER_ACCEPT, eWGipc3C5D_ListKind.INPUT_LIST);
			}
		}

		/// <summary>
		/// Reorder completion maps to ORDER_POINT_SET_LIST on the SND list with no further checks.
		/// </summary>
		public void UpdatePrintOrderInfoByReorder(object inEvent, ref tWholeData wholeData)
		{
			//プリントオーダーの再注文動作完了
			EventMessageOrderID evtData = (EventMessageOrderID)inEvent;

			//プリントオーダー受付チェック
			SendIpc3C5Dh(evtData.Order_ID, eWGipc3C5D_OrderStatus.ORDER_POINT_SET_LIST, eWGipc3C5D_ListKind.SND);
		}

		/// <summary>
		/// Reports deletion of an order. Without a queue entry for it, the delete is reported on
		/// the SND list. With an entry it is reported on the input list, unless that entry is
		/// waiting for print end, in which case nothing is sent.
		/// </summary>
		public void UpdatePrintOrderInfoByDelete(object inEvent, ref tWholeData wholeData)
		{
			//オーダー削除処理
			EventMessageOrderID evtData = (EventMessageOrderID)inEvent;

			int iQueueNo = wholeData.acqImage.Count;
			eWGipc3C5D_ListKind evtList = eWGipc3C5D_ListKind.SND;
			bool bSendIpc = true;

			// Scans from the last queue entry backwards, so the newest entry for the order
			// decides.
			while(0 < iQueueNo)
			{
				iQueueNo--;

				// Order IDs are compared exactly, case-sensitive.
				if (wholeData.acqImage[iQueueNo].Order_ID.Equals(evtData.Order_ID) == true)
				{
					evtList = eWGipc3C5D_ListKind.INPUT_LIST;

					//印刷終了待ちのオーダーの場合送信しない
					if (wholeData.acqImage[iQueueNo].state != eWholeDataState.WAIT_END)
					{	
						break;
					}
					else
					{
						// Orders waiting for print end are not reported as deleted.
						bSendIpc = false;
						break;
					}
				}
			}
			
			//プリントオーダー削除
			if(bSendIpc)
			{
				SendIpc3C5Dh(evtData.Order_ID, eWGipc3C5D_OrderStatus.ORDER_DELETE, evtList);
			}
		}
		
        /// <summary>
        /// オーダー情報移動
		/// オーダー管理からのリストの移動
		///</summary>
		public void UpdatePrintOrderInfoByMoveList(object inEvent, ref tWholeData wholeData)
		{
			// Moving an order from order management is reported to the POS side as a delete from
			// the input list.
			EventMessageOrderID evtData = (EventMessageOrderID)inEvent;

			SendIpc3C5Dh(evtData.Order_ID, eWGipc3C5D_OrderStatus.ORDER_DELETE, eWGipc3C5D_ListKind.INPUT_LIST);
		}

		/// <summary>
		/// Deleting an order that is being printed is also reported as a delete from the input
		/// list, with no queue check.
		/// </summary>
		public void UpDatePrintOrderInfoByInprocessDelete(object inEvent, ref tWholeData wholeData)
		{
			//印刷オーダー実行中のオーダー削除の場合
			EventMessageOrderID evtData = (EventMessageOrderID)inEvent;

			SendIpc3C5Dh(evtData.Order_ID, eWGipc3C5D_OrderStatus.ORDER_DELETE, eWGipc3C5D_ListKind.INPUT_LIST);
		}
		
		/// <summary>
		/// オーダー情報更新受付不可状態送信用IPC送信
		/// </summary>
		public void SendIpc3C5Dh(string Order_ID, eWGipc3C5D_OrderStatus Status, eWGipc3C5D_ListKind List)
		{	
			// 送信メッセージ作成
			IPC_3C5D xmlData = new IPC_3C5D();

			// Builds 3C5DH from the order info: input source (internet or network), reference
			// number, host, user and kiosk sub-order numbers. Each value has a default used when
			// its XML node is missing. Any exception, from lookup through sending, is logged at
			// level 3 and nothing is sent.
			UInt32 MediaInputSource = (UInt32)eWGipc3C5D_OrderStatus.SRC_INTERNET;	//ソース種別の初期値
			string RefNo = string.Empty;
			string Host = string.Empty;
			string User = string.Empty;
			UInt32 TotalSubOrderNum = 0;		//Kiosk受注枚数の初期値
			UInt32 SubOrderNum = 0;			//Kiosk受注回数の初期値
			
			//--------------
			try
			{
				m_OrderLog.LogToMemory(3,  string.Format("IpcSend3C5Dh オーダー情報検索 Order ID={0}", Order_ID));

				Order_Info orderInfo = new Order_Info();
				m_manageOrderData.selectOrder_InfoToStruct(Order_ID, out orderInfo);
				
				// Only the first source-host type is checked; any value other than INTERNET
				// reports NETWORK.
				if(IsExistsXmlNode<UInt32>(ref orderInfo.m_VSrc_Host_Type))
				{
					MediaInputSource = (orderInfo.m_VSrc_Host_Type[0] == (UInt32)eSrcHost.INTERNET
										? (UInt32)eWGipc3C5D_OrderStatus.SRC_INTERNET : (UInt32)eWGipc3C5D_OrderStatus.SRC_NETWORK);
				}

				if(IsExistsXmlNode<string>(ref orderInfo.m_VSrc_Host_Name))
				{
					Host = orderInfo.m_VSrc_Host_Name[0];
				}

				if(IsExistsXmlNode<string>(ref orderInfo.m_VSrc_User_Name))
				{
					User = orderInfo.m_VSrc_User_Name[0];
				}	
			
				//注文番号
				if(IsExistsXmlNode<WG_Order_Info>(ref orderInfo.m_VWG_Order_Info))
				{
					// Kiosk info supplies the reference ID and both sub-order numbers; otherwise
					// the display number is used and the sub-order numbers stay 0. Without any WG
					// order info the reference number stays empty.
					WG_Order_Info wgOrderInfo = orderInfo.m_VWG_Order_Info[0];
						
					if(IsExistsXmlNode<WG_Kiosk_Internet_Order_Info>(ref wgOrderInfo.m_VWG_Kiosk_Internet_Order_Info))
					{
						WG_Kiosk_Internet_Order_Info kioskInfo = wgOrderInfo.m_VWG_Kiosk_Internet_Order_Info[0];

						RefNo			= kioskInfo.m_FOrder_RefID;
						SubOrderNum		= kioskInfo.m_FSub_Order_Number;
						TotalSubOrderNum= kioskInfo.m_FTotal_Sub_Order_Number;
					}
					else
					{
						RefNo =  orderInfo.m_FOrder_No_Disp;
					}
				}

				xmlData.m_FIPC_Body_3C5D.m_FOrder_Status			= (UInt32)Status;
				xmlData.m_FIPC_Body_3C5D.m_FUpdated_List			= (UInt32)List;
				xmlData.m_FIPC_Body_3C5D.m_FInput_Source			= MediaInputSource;
				xmlData.m_FIPC_Body_3C5D.m_VReference_Number.Add(RefNo);
				xmlData.m_FIPC_Body_3C5D.m_VHost.Add(Host);
				xmlData.m_FIPC_Body_3C5D.m_VUser.Add(User);
				xmlData.m_FIPC_Body_3C5D.m_FTotal_Sub_Order_Number	= TotalSubOrderNum;
				xmlData.m_FIPC_Body_3C5D.m_FSub_Order_Number		= SubOrderNum;

				// Header fields are set after the body here; only the order relative to
				// serialization matters.
				xmlData.m_FIPC_Header.m_FMessageID = "0x3C5D";							//メッセージID
				xmlData.m_FIPC_Body_3C5D.m_FTalmevexXMLVersion = 1;							//XMLﾊﾞｰｼﾞｮﾝ
				

				m_OrderLog.LogToMemory(3, 
						String.Format("IpcSend3C5Dh(Status={0}, List={1}, InSource={2}, " +
						"refNo={3}, Host={4}, User={5},OrderNum={6}/{7})送信", 
						Status, List, MediaInputSource, RefNo, Host, User, SubOrderNum, TotalSubOrderNum));



				byte[] sendData;
				XmlAccess.XMLStruct2Mem<IPC_3C5D>(xmlData, out sendData);
				sendMessage(CRegAcc.getIpcName(eRegAcc_MODULE.TALMEVEX_POS), 15453, sendData);
			}
			catch
			{
				// Logged at level 3, the same level as normal tracing, so a failed send can be
				// missed when filtering by level.
				m_OrderLog.LogToMemory(3, String.Format("IpcSend3C5Dh(Order_ID={0})送信で例外発生!", Order_ID));
			}
		}

		/// <summary>
		/// XMLノード(リスト)に要素が存在するか判定
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="tList"></param>
		/// <returns></returns>
		public bool IsExistsXmlNode<T>(ref List<T> tList)
		{
			// True only for a non-null list with at least one element; used before every index 0
			// read on optional XML nodes.
			bool bRet = false;
			try
			{
				if (null != tList && 0 < tList.Count)
				{
					bRet = true;
				}
			}
			catch
			{
				bRet = false;
			}
			return bRet;
		}

		/// <summary>
		/// PC+オプション有効判定
		/// </summary>
		/// <returns></returns>
		public bool IsPCPOption()
		{
			// True when the first picture-care entry exists and its switch is nonzero.
			bool bRet = false;
			if (0 < CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus.Count
				&& 0 != CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus[0].m_FPCP_SW)
			{
				bRet = true;
			}
			return bRet;
		}

		/// <summary>
		/// POSCONNECT通信可能判定
		/// </summary>
		/// <param name="wholeData"></param>
		/// <returns></returns>
		public bool IsReadyForWgPos(ref tWholeData wholeData)
		{
			// True only when the picture-care option is on and wgPos reports that the POS
			// connector has finished init.
			bool bRet = false;
			if (IsPCPOption() && wholeData.wgPos.bPosConnectInitComplete)
			{
				bRet = true;
			}
			return bRet;
		}
		#endregion
		#region POSCONNECT共通

		/// <summary>
		/// dataを送信
		/// [送信]メッセージ番号：設定したメッセージ番号
		/// [送信]データ：任意のデータ
		/// [送信]末尾文字列：0x00
		/// </summary>
		/// <param name="ipcName"></param>
		/// <param name="MessageID"></param>
		/// <param name="xmlData"></param>
		/// <returns></returns>
		private bool sendMessage(string ipcName, uint MessageID, byte[] xmlData)
		{
			// 送信データ作成
			byte[] sendData = new byte[xmlData.Length + 1];		// 最終バイトはnull文字
			// Copies the XML into a buffer one byte longer and sets that last byte to 0x00 as the
			// terminator the receiver reads.
			System.Buffer.BlockCopy(xmlData, 0, sendData, 0, xmlData.Length);
			sendData[xmlData.Length] = (byte)0x00;

             // Returns true also when the send is held back before POS init, so callers cannot
             // tell a held-back message from a delivered one.
             return sendIpcMessage(sendData, MessageID, ipcName);
		}
		#endregion
		#region IPC 送信処理

		private bool sendIpcMessage(byte[] sendData, uint messageID, string sendIpcName)
		{
			// Sends one message, retrying on failure. Before the POS connector is ready
			// (m_bPosConnectInitComplete false), messages to the POS IPC name are dropped with a
			// log and reported as success, except 15452 (the totals reply). The check compares
			// with the registry-derived IPC name, so calls made with a literal name are held back
			// only when the two names are equal.
			eTalmevexIpcResult lRes;
			CTalmevexIpcClient IpcClient = new CTalmevexIpcClient();
			int count = 0;
			
			// 固有P起動前は送信対象以外のIPCを送信しない
			if( sendIpcName.Equals(CRegAcc.getIpcName(eRegAcc_MODULE.TALMEVEX_POS))
			    && false == m_bPosConnectInitComplete )
			{
				// 固有P起動前でも送信するIPC
				uint[] SEND_IPC_MSG_ID = { 15452 };		//集計情報取得応答(3C5CH)

				// 15452 is the only message number allowed through before init.
				bool bSend = false;
				foreach(uint msgId in SEND_IPC_MSG_ID)
				{
					if(msgId == messageID)
					{
						bSend = true;
						break;
					}
				}
				
				// ログを出力してsendIpcMessageを抜ける
				if(false == bSend)
				{
					String outLog = String.Format(("sendIpcMessage(ID:0x{0,4:X4})キャンセル (固有P起動前)"), messageID);
					m_OrderLog.LogToMemory(1, outLog);
					// A held-back message is reported as sent.
					return true;
				}
			}

			// Up to four attempts in total: each failure increments count and sleeps 500 ms, and
			// the fourth failure (count 4 > 3) logs, flushes the log and returns false. That adds
			// up to about 1.5 s of sleep before giving up.
			do
			{	// IPC 送信処理
				lRes = IpcClient.BeginMessageSend(sendIpcName, false, 2);

				if (eTalmevexIpcResult.IPC_OK == lRes)
				{
					lRes = IpcClient.SendMessageController(messageID, (UInt16)sendData.Length, sendData, null);

					if (eTalmevexIpcResult.IPC_OK == lRes)
					{
						IpcClient.EndMessageSend();
						return true;
					}
					else
					{
						// A failed send after a successful begin counts toward the same limit as a
						// failed begin; EndMessageSend is called only after a successful send.
						count++;

						if(3 < count)
						{
							m_OrderLog.LogToMemory(0, "sendIpcMessage()_1 : res = " + lRes + " : sendData.Length=" + sendData.Length + " : messageID=0x" + messageID.ToString("X") + " : sendIpcName=" + sendIpcName);
							m_OrderLog.FileOut();
							return false;
						}
						Thread.Sleep(500);	// wait 500[ms]
					}
				}
				else
				{
					// Failure to begin the send, for example when the receiver is not reachable,
					// is retried the same way.
					count++;

					if(3 < count)
					{
						m_OrderLog.LogToMemory(0, "sendIpcMessage(" + count + ")_2 : res = " + lRes + " : sendData.Length=" + sendData.Length + " : messageID=0x" + messageID.ToString("X") + " : sendIpcName=" + sendIpcName);
						m_OrderLog.FileOut();
						return false;
					}
					Thread.Sleep(500);	// wait 500[ms]
				}
			} while(true);

		}
		#endregion

		#region FEP WGPOS

		/// <summary>
		/// オーダーの処理状態を判定
		/// </summary>
		/// <param name="Order_ID"></param>
		/// <param name="wholeData"></param>
		/// <returns>1:キュー上のオーダー 2:処理済オーダー 0:該当なし</returns>
		private int CheckProcessType(string Order_ID, ref tWholeData wholeData)
		{
			// Returns 1 when the order is in the acquisition queue, 2 when it is only among
			// processed results, and 0 otherwise; the queue is checked first.
			for (int i = 0; i < wholeData.acqImage.Count; i++)
			{
				if (wholeData.acqImage[i].Order_ID == Order_ID)
				{
					return 1;
				}
			}

			for (int i = 0; i < wholeData.ResultAcqImage.Count; i++)
			{
				if (wholeData.ResultAcqImage[i].Order_ID == Order_ID)
				{
					return 2;
				}
			}

			return 0;
		}

		/// <summary>
		/// メディア出力集計からCD/DVDの出力数を取得
		/// </summary>
		/// <returns></returns>
		private bool GetCDTotalCounts(ref UInt32 StandardCDCounts, ref UInt32 PictureCDCounts, ref UInt32 DVDVideoCounts, ref UInt32 DVDCounts)
		{
			// Totals CD and DVD copies from the publisher's media-output summary. The summary is
			// written to a file, parsed, and the two copied counts of each matching service are
			// added to the category of its first media type. Returns false when writing or parsing
			// fails; callers ignore the result and send the counters as they are.
			StandardCDCounts = 0;
			PictureCDCounts = 0;

			// Resolved against the current directory, so the working directory decides where the
			// summary lands.
			string totalFile = Path.GetFullPath(@"..\Tmp\MediaOutTotal.xml");
			if (false == m_OD4Pub.GetTotal(totalFile))
			{
				m_OrderLog.LogToMemory(2, "GetCDTotalCounts() - ZenrotixPublisher GetTotal() fault");
				return false;
			}

			MediaOutTotal mediaOutTotal;
			if (false == XmlAccess.XMLFile2Struct<MediaOutTotal>(totalFile, out mediaOutTotal))
			{
				m_OrderLog.LogToMemory(2, "GetCDTotalCounts() - XmlAccess XMLFile2Struct() fault");
				return false;
			}

			// Only services whose first media has one of these name numbers are counted; the type
			// lists that follow are disjoint, so each type counts in at most one category.
			UInt32[] mediaNameNos = { 2, 32, 33, 5 };						// 集計対象メディア
			UInt32[] standardCDTypes = { 0, 1, 2, 3, 5, 6, 7, 8 };			// 通常CD
			UInt32[] pictureCDTypes = { 4 };								// ピクチャーCD
			UInt32[] dvdVideoTypes = { 19 };								// DVDビデオ
			UInt32[] dvdTypes = { 9, 10, 11, 12, 13, 14 };					// DVD

			if (0 < mediaOutTotal.m_VTotalCount2.Count)
			{
				// Only the first total block is read.
				for (int iService = 0; iService < mediaOutTotal.m_VTotalCount2[0].m_VServiceTotalInfo.Count; iService++)
				{
					if (0 == mediaOutTotal.m_VTotalCount2[0].m_VServiceTotalInfo[iService].m_VMediaTotalInfo.Count)
					{
						continue;
					}
					// Only the first media entry of each service is inspected.
					var mediaInfo = mediaOutTotal.m_VTotalCount2[0].m_VServiceTotalInfo[iService].m_VMediaTotalInfo[0];

					bool bMediaMatch = false;
					foreach (UInt32 nameNo in mediaNameNos)
					{
						if (nameNo == mediaInfo.m_FMediaNameNo)
						{
							bMediaMatch = true;
							break;
						}
					}
					if (false == bMediaMatch || 0 == mediaInfo.m_VMediaTypeTotalInfo.Count)
					{
						continue;
					}
					// Only the first media type of that media is used to pick the category.
					var typeInfo = mediaInfo.m_VMediaTypeTotalInfo[0];

					bool bStandardCD = false;
					bool bPictureCD = false;
					bool bDVDVideo = false;
					bool bDVD = false;
					foreach (UInt32 typeNo in standardCDTypes)
					{
						if (typeNo == typeInfo.m_FMediaTypeNameNo) { bStandardCD = true; break; }
					}
					foreach (UInt32 typeNo in pictureCDTypes)
					{
						if (typeNo == typeInfo.m_FMediaTypeNameNo) { bPictureCD = true; break; }
					}
					foreach (UInt32 typeNo in dvdVideoTypes)
					{
						if (typeNo == typeInfo.m_FMediaTypeNameNo) { bDVDVideo = true; break; }
					}
					foreach (UInt32 typeNo in dvdTypes)
					{
						if (typeNo == typeInfo.m_FMediaTypeNameNo) { bDVD = true; break; }
					}

					// A type without price or copied totals contributes nothing, even when it
					// matched a category.
					if (0 == typeInfo.m_VTotalMediaPrice.Count || 0 == typeInfo.m_VTotalMediaPrice[0].m_VTotalCopied.Count)
					{
						continue;
					}
					var copied = typeInfo.m_VTotalMediaPrice[0].m_VTotalCopied[0];

					// Both copied counts of a matching type are added to its category; a type in
					// no list is ignored.
					if (bStandardCD)
					{
						StandardCDCounts += copied.m_FTotalPrice1;
						StandardCDCounts += copied.m_FTotalPrice2;
					}
					else if (bPictureCD)
					{
						PictureCDCounts += copied.m_FTotalPrice1;
						PictureCDCounts += copied.m_FTotalPrice2;
					}
					else if (bDVDVideo)
					{
						DVDVideoCounts += copied.m_FTotalPrice1;
						DVDVideoCounts += copied.m_FTotalPrice2;
					}
					else if (bDVD)
					{
						DVDCounts += copied.m_FTotalPrice1;
						DVDCounts += copied.m_FTotalPrice2;
					}
				}
			}

			// Returns true even when no service matched and every count stayed 0.
			return true;
		}

		/// <summary>
		/// fepWGPOSのイベント分岐処理
		/// </summary>
		/// <param name="messageID"></param>
		/// <param name="inEvent"></param>
		/// <param name="wholeData"></param>
		/// <param name="screenEvent"></param>
		public void fep_WGPOS(
							EvtMsg messageID,
							object inEvent,
							ref tWholeData wholeData,
							ref List<object> screenEvent)
		{
			// A display request from the POS side is handled on its own and returns early, before
			// the init flag is copied and before the four dispatchers run.
			if ((eMESSAGE_FEP_CTRL)messageID == eMESSAGE_FEP_CTRL.MSG_ON_POSCON_DISPERR_3C5EH)
			{
				//エラー/アテンション表示要求(3C5EH)
				TEventIPC ipcEvent = (TEventIPC)inEvent;
				byte[] xmlData = new byte[(int)ipcEvent.IpcData.dataLen];
				System.Buffer.BlockCopy(ipcEvent.IpcData.data, 0, xmlData, 0, (int)ipcEvent.IpcData.dataLen);
				IPC_3C5E xml;
				XmlAccess.XMLMem2Struct<IPC_3C5E>(xmlData, out xml);

				// The four optional strings are added in order, but a missing one is skipped
				// rather than left as a blank, so later strings shift forward.
				List<string> addStrings = new List<string>();
				if (0 < xml.m_FIPC_Body_3C5E.m_VAdd_String1.Count)
				{
					addStrings.Add(xml.m_FIPC_Body_3C5E.m_VAdd_String1[0]);
				}
				if (0 < xml.m_FIPC_Body_3C5E.m_VAdd_String2.Count)
				{
					addStrings.Add(xml.m_FIPC_Body_3C5E.m_VAdd_String2[0]);
				}
				if (0 < xml.m_FIPC_Body_3C5E.m_VAdd_String3.Count)
				{
					addStrings.Add(xml.m_FIPC_Body_3C5E.m_VAdd_String3[0]);
				}
				if (0 < xml.m_FIPC_Body_3C5E.m_VAdd_String4.Count)
				{
					addStrings.Add(xml.m_FIPC_Body_3C5E.m_VAdd_String4[0]);
				}

				// Main and sub numbers come straight from the POS message.
				CtrlCommon.DispErrorAttention(xml.m_FIPC_Body_3C5E.m_FMain_No, xml.m_FIPC_Body_3C5E.m_FSub_No, addStrings);
				return;
			}

			// Copied on every event before dispatch, so sendIpcMessage's init check uses the value
			// current at this event. Sends made outside fep_WGPOS use whatever was copied last.
			m_bPosConnectInitComplete = wholeData.wgPos.bPosConnectInitComplete;

			// All four dispatchers see every event; each acts only on its own message IDs or
			// sequence state, so one event can trigger several handlers.
			fep_WGPOS00(messageID, inEvent, ref wholeData, ref screenEvent);
			fep_WGPOS01(messageID, inEvent, ref wholeData, ref screenEvent);
			fep_WGPOS02(messageID, inEvent, ref wholeData, ref screenEvent);
			fep_WGPOS03(messageID, inEvent, ref wholeData, ref screenEvent);

		}

		/// <summary>
		/// fepWGPOSのイベント分岐処理
		/// </summary>
		/// <param name="messageID"></param>
		/// <param name="inEvent"></param>
		/// <param name="wholeData"></param>
		/// <param name="screenEvent"></param>
		public void fep_WGPOS00(EvtMsg messageID,object inEvent,ref tWholeData wholeData,ref List<object> screenEvent)
		{
			// Runs every general handler in order for each event; for example, a reserve update
			// reaches both the 3C5BH handler and the film-type check, and startup reaches both the
			// status send and the system-info handshake.
			Wg_StartKioskOrder(messageID, inEvent, ref wholeData);
			Wg_UpdateReserveOrderInfo(messageID, inEvent, ref wholeData);
			Wg_UpdateMiniLabInfo(messageID, inEvent, ref wholeData);
			// Order end sends the full order-start request first and the completion report second,
			// both built from the stored order.
			if ((EvtMsg)eMESSAGE_FEP_CTRL.MSG_ON_POSCON_ORDER_END == messageID)
			{	//オーダー完了通知
				m_OrderLog.LogToMemory(2, "オーダー完了通知受信");

				EventMessageOrderID evtData = (EventMessageOrderID)inEvent;
				sendMessage_0x3c55(evtData.Order_ID, false);

				sendMessage_0x3c59(evtData.Order_ID);
			}

			Wg_UpdatePrintOrderInfo(messageID, inEvent, ref wholeData);
			Wg_CheckFilmKindOfReserveOrder(messageID, inEvent, ref wholeData);
			Wg_CreateSystemInfo(messageID, inEvent, ref wholeData);
			return;
		}

		/// <summary>
		/// Handles an order-start request (3C58H) from the POS side. It finds the queued order
		/// matching host and reference number and checks that acquisition and notification are
		/// finished. A pre-payment order gets its judge mode updated from the request and is then
		/// started through queued events. The received message is always answered with ACC_OK or
		/// ACC_ERROR as its result.
		/// </summary>
		public void Wg_StartKioskOrder(EvtMsg messageID, object inEvent, ref tWholeData wholeData)
		{

			// Events carrying other message IDs do nothing here.
			if ((eMESSAGE_FEP_CTRL)messageID == eMESSAGE_FEP_CTRL.MSG_ON_POSCON_PRINT_3C58H)
			{
				TEventIPC ipcEvent = (TEventIPC)inEvent;
				byte[] xmlData = new byte[(int)ipcEvent.IpcData.dataLen];
				System.Buffer.BlockCopy(ipcEvent.IpcData.data, 0, xmlData, 0, (int)ipcEvent.IpcData.dataLen);
				IPC_3C58 xml;
				XmlAccess.XMLMem2Struct<IPC_3C58>(xmlData, out xml);

				string inputRefNumStr = "";
				UInt64 inputRefNum = 0;
				if (0 < xml.m_FIPC_Body_3C58.m_VReference_Number.Count)
				{
					inputRefNumStr = xml.m_FIPC_Body_3C58.m_VReference_Number[0];
					// The reference is parsed as UInt64 and padded to 12 digits to match stored
					// references: "12345" becomes "000000012345". UInt64.Parse throws on empty or
					// non-numeric text.
					inputRefNum = UInt64.Parse(inputRefNumStr);
					inputRefNumStr = inputRefNum.ToString("000000000000");//0を12桁まで付加
				}

				string HostStr = "";
				if (0 < xml.m_FIPC_Body_3C58.m_VHost.Count)
				{
					HostStr = xml.m_FIPC_Body_3C58.m_VHost[0];
				}

				m_OrderLog.LogToMemory(2, "[WGPOS]固有P→オーダー処理開始要求(3C58H)受信 "
										+ "ReferenceNumber(" + inputRefNumStr + ") "
										+ "Host(" + HostStr + ") ");
				bool bExistOrder = false;
				List<string> orderIdList = new List<string>();
				string targetOrderId = "";
				string strLog = "";
				

				//アカウに渡ったオーダーか判定
				xml.m_FIPC_Body_3C58.m_FResult = (UInt32)(eWGipc3C58_Result.ACC_ERROR);
				
				// The result starts as ACC_ERROR and stays so unless a queued order is found and
				// ready.
				if(m_manageOrderData.GetOrderIDByReferenceNo(HostStr, inputRefNumStr, ref orderIdList))
				{
					foreach (string orderId in orderIdList)
					{
						// Only orders in the acquisition queue qualify; processed or unknown
						// orders are passed over, and the first queued one wins.
						int CheckProcOrderNg = CheckProcessType(orderId, ref wholeData);

						switch (CheckProcOrderNg)
						{
							case 1: //アカウ側に渡ったオーダー
								bExistOrder = true;
								targetOrderId = orderId;
								break;

							default:
								break;
						}

						if (bExistOrder == true)
						{
							break;		// 対象オーダー発見
						}
					}
				}

				tOrderData orderData;
				// A queued order that fails to load is answered with ACC_ERROR.
				if (true == bExistOrder
						&& true == OrderDataAcc.LoadOrderData(targetOrderId, out orderData))
				{
					strLog = strLog + " acquireTblEndMark:" + orderData.acquireTblEndMark.ToString();
					strLog = strLog + " WaitPOM:" + orderData.WaitPOM.ToString();

					// The promo check runs before the readiness test, on the loaded order.
					OrderStateMachine.WGPromoPrintCheck(ref orderData, m_OrderLog, m_manageOrderData);

					orderData.orderData.WGPromoPrint.bNeedCheckRestart = false;//リスタートの際の印刷済プロモ印刷の再確認動作要求

					// KIOSK orders are ready once the order notice has been sent (WaitPOM false);
					// other orders also need acquisition marked COMPLETION.
					bool bAccCanStart = false;

					//オーダー取込終了を判定
					if (orderData.orderData.Order_Register_Kind == (UInt32)eNKWGORDER_TYPE.KIOSK)
					{
						//オーダー通知送信済みだと終了とする
						if (orderData.WaitPOM == false) bAccCanStart = true;
					}
					else if ((eEndMark.COMPLETION == orderData.acquireTblEndMark) && (orderData.WaitPOM == false))
					{
						//取込完了かつオーダー通知送信済みだと終了とする
						bAccCanStart = true;
					}


					m_OrderLog.LogToMemory(3, String.Format("[{0}]Wg_StartKioskOrder : orderData.acquireTblEndMark={1} : orderData.WaitPOM={2}", orderData.orderData.Order_No_Disp, orderData.acquireTblEndMark.ToString(), orderData.WaitPOM.ToString()));


					if (true == bAccCanStart)
					{
						m_OrderLog.LogToMemory(3, String.Format("[{0}]Wg_StartKioskOrder : orderData.dispData.status_Proc={1}", orderData.orderData.Order_No_Disp, orderData.dispData.status_Proc.ToString()));

						// Ready orders are answered ACC_OK even when they are not in pre-payment
						// and so are not started here.
						xml.m_FIPC_Body_3C58.m_FResult = (UInt32)(eWGipc3C58_Result.ACC_OK);

						// Only orders in pre-payment get the judge update and the start events.
						if (eOpeScreenOrderStatus.PRE_PAYMENT == orderData.dispData.status_Proc)
						{
							// IPCから受け取ったパラメータより適したJudgeModeを設定する
							eAcquireItemJudgeMode newJudgeMode = eAcquireItemJudgeMode.ANY;
							// Defaults used when the judge method is not recognized: ANY in
							// memory, 0 in the database, and the judge display on.
							uint  newJudgeModeInDb = 0;
                            bool newJudgeDispFlag = true;
                            
							//配列初期化
							if(0 < orderData.orderData.IPC3C58_Judge_Method.Count)
							{
								// Holds only the latest request's judge method, so a repeated
								// request replaces the old value.
								orderData.orderData.IPC3C58_Judge_Method.Clear();
							}
							
							//ジャッジ方法保存
							orderData.orderData.IPC3C58_Judge_Method.Add(xml.m_FIPC_Body_3C58.m_FJudge_Method);
						
							// WG DVD orders always use ANY with no judge display, whatever method
							// was requested.
							if( orderData.dispData.IsWGDVDOrder )
							{
								newJudgeMode = eAcquireItemJudgeMode.ANY;
								newJudgeModeInDb = (uint)eAcquireItemJudgeMode.ANY;
                                newJudgeDispFlag = false;
							}
							else
							{
								// Request NORMAL maps to ANY without display, INPUT to MANUAL and
								// VISUAL to VISUAL, both with display on.
								switch((eWGipc3C58_Method)xml.m_FIPC_Body_3C58.m_FJudge_Method)
								{
									case eWGipc3C58_Method.NORMAL :
										newJudgeMode = eAcquireItemJudgeMode.ANY;
										newJudgeModeInDb = (uint)eAcquireItemJudgeMode.ANY;
                                        newJudgeDispFlag = false;
										break;
									case eWGipc3C58_Method.INPUT :
										newJudgeMode = eAcquireItemJudgeMode.MANUAL;
										newJudgeModeInDb = (uint)eAcquireItemJudgeMode.MANUAL;
                                        newJudgeDispFlag = true;
										break;
									case eWGipc3C58_Method.VISUAL :
										newJudgeMode = eAcquireItemJudgeMode.VISUAL;
										newJudgeModeInDb = (uint)eAcquireItemJudgeMode.VISUAL;
                                        newJudgeDispFlag = true;
										break;
									default:
										break;
								}
							}
							// orderData に新しいJudgeModeを設定
							orderData.dispData.JudgeMode = newJudgeMode;
							
							//DBにそのまま反映。
							manageOrderData dbOrerData = new manageOrderData();
							
							// Every acquired piece gets the new mode in memory and in its database
							// record, read and rewritten piece by piece through a separate
							// database object.
							for (int iAcquire= 0; iAcquire < orderData.acquireTbl.Count; iAcquire++)
							{
								orderData.acquireTbl[iAcquire].JudgeMode = newJudgeMode;
								
								Piece_Info pieceInfoData = new Piece_Info();
								string oId;
								dbOrerData.selectPiece_InfoToStruct(targetOrderId, orderData.acquireTbl[iAcquire].Piece_ID, out oId, ref pieceInfoData);
								pieceInfoData.m_FJudgeMode = newJudgeModeInDb;
								dbOrerData.UpdatePiece_Info(targetOrderId, oId, orderData.acquireTbl[iAcquire].Piece_ID, pieceInfoData);
							}
							orderData.dispData.JUDGE.dispFlag = newJudgeDispFlag;

							// The separate database object is closed after the loop.
							dbOrerData.closeDB();

							// ジャッジ方法を修正したら画面更新を要求

							EventMessageOrderID sendPrintEvnet = new EventMessageOrderID();
							// The refresh event is queued before the start event, so the screen
							// shows the new judge mode before the order starts.
							sendPrintEvnet.MessageID = (EvtMsg)eMESSAGE_RECEPT.MSG_ON_OPEN_ORDERINFO;
							sendPrintEvnet.Order_ID = targetOrderId;
							m_Queue.EnqueueEvent(sendPrintEvnet);

							// オーダー実行STARTさせるイベントを発行

							EventMessageOrderID sendStartEnvent = new EventMessageOrderID();
							sendStartEnvent.MessageID = (EvtMsg)eMESSAGE_SCREEN_CTRL.MSG_ON_OPESCP_STARTORDER;
							sendStartEnvent.Order_ID = targetOrderId;
							m_Queue.EnqueueEvent(sendStartEnvent);
						}
					}
				}

				// The reply reuses the received structure with only the result changed, so every
				// other field is echoed back unchanged.
				XmlAccess.XMLStruct2Mem<IPC_3C58>(xml, out xmlData);
				// Sent to the literal IPC name rather than the registry-derived one used
				// elsewhere.
				sendMessage("talmevexPos", 15448, xmlData);

				m_OrderLog.LogToMemory(	2, "[WGPOS]固有P←オーダー処理開始要求応答(3C58H)送信 "
										+ "ReferenceNumber(" + inputRefNumStr + ") "
										+ "Host(" + HostStr + ") "
										+ "Result(" + xml.m_FIPC_Body_3C58.m_FResult + ") -" 
										+ strLog);
				return;
			}
		}

		/// <summary>
		/// 入力CへIPC送信：オーダー情報取得要求応答(3251H)
		/// </summary>
		/// <param name="messageID"></param>
		/// <param name="inEvent"></param>
		/// <param name="wholeData"></param>
		/// <param name="screenEvent"></param>
		public void fep_WGPOS01(EvtMsg messageID, object inEvent, ref tWholeData wholeData, ref List<object> screenEvent)
		{
			// Sequence 1 relays an order-information request from the input controller to the POS
			// side. In INIT a request is answered directly or forwarded with a 30-second timeout;
			// in COMMU only the POS reply or that timeout is handled. Requests arriving during
			// COMMU are ignored.
			switch( (eWGSeqState)wholeData.wgPos.State01 )
			{
				case eWGSeqState.INIT:		// 入力C→固有P（オーダー情報取得要求）待ち
					WgSeq01_Func000(messageID, inEvent, ref wholeData);
					break;
										
				case eWGSeqState.COMMU: 	// 固有P→（オーダー情報取得要求応答）受信待ち
					WgSeq01_Func001(messageID, inEvent, ref wholeData);
					break;
				default:
					break;
			}
		}
		
		/// <summary>
		/// Any state at or above MAX resets to INIT, so an out-of-range value cannot stick.
		/// </summary>
		public void WgSeq01_SetState(eWGSeqState newState, ref tWholeData wholeData)
		{
			if(newState < eWGSeqState.MAX)
			{
				wholeData.wgPos.State01 = (UInt32)newState;
			}
			else
			{
				wholeData.wgPos.State01 = (UInt32)eWGSeqState.INIT;
			}
		}
		
		/// <summary>
		/// Handles the input controller's order-information request. It answers at once when the
		/// picture-care option is off, when the request is only a photo check, or when the order is
		/// already queued. Otherwise it forwards 3C54H to the POS side, starts the reply timer and
		/// moves to COMMU.
		/// </summary>
		public void WgSeq01_Func000(EvtMsg messageID, object inEvent, ref tWholeData wholeData)
		{
			if ((eMESSAGE_FEP_CTRL)messageID == eMESSAGE_FEP_CTRL.MSG_ON_POSCON_ORDERINFO_3251H)
			{
				TEventIPC ipcEvent = (TEventIPC)inEvent;
				byte[] xmlData = new byte[(int)ipcEvent.IpcData.dataLen];
				System.Buffer.BlockCopy(ipcEvent.IpcData.data, 0, xmlData, 0, (int)ipcEvent.IpcData.dataLen);
				IPC_2351 xml;
				XmlAccess.XMLMem2Struct<IPC_2351>(xmlData, out xml);
				
				m_OrderLog.LogToMemory(2, 		"[WGPOS]入力C→オーダー情報取得要求(2351H)受信 "
											+	"OrderNumber("+ xml.m_FIPC_Body_2351.m_FOrder_Number.ToString() +") "
											+	"Request("+ xml.m_FIPC_Body_2351.m_FRequest.ToString() +") ");
				
				// オーダー情報取得要求受信
				// オーダー取得機能OFFの場合またはRequest=1(受付可能確認)の場合は即応答
				UInt32 pcp_sw = 0;
				// The switch is 0 when the picture-care entry is missing.
				if(0 < CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus.Count)
				{
					pcp_sw = CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus[0].m_FPCP_SW;
				}
				
				// The order number is padded to eight digits, e.g. 1234 becomes "00001234", to
				// match queued display numbers.
				bool isExist = WGPOS_IsExistOrderNo(xml.m_FIPC_Body_2351.m_FOrder_Number.ToString("00000000"), ref wholeData);
				if(pcp_sw == 0 || (UInt32)(eWGipc2351_Request.PHOTOCHECK) == xml.m_FIPC_Body_2351.m_FRequest || true == isExist)
				{
					// 指定オーダーの受付可能確認
					IPC_3251 sendDataTmp = new IPC_3251();
					sendDataTmp.m_FIPC_Header.m_FMessageID = "0x3251";								//メッセージID
					sendDataTmp.m_FIPC_Body_3251.m_FTalmevexXMLVersion = 1;								//XMLﾊﾞｰｼﾞｮﾝ
					sendDataTmp.m_FIPC_Body_3251.m_FOrder_Number = xml.m_FIPC_Body_2351.m_FOrder_Number;

					// Result priority: OPTION_ERROR when the option is off, then ORDER_ERROR when
					// the order is already queued, else OK for a photo check.
					if(pcp_sw == 0)
					{
						sendDataTmp.m_FIPC_Body_3251.m_FResult = (UInt32)eWGipc3251_Result.OPTION_ERROR;
					}
					else if(true == isExist)
					{
						sendDataTmp.m_FIPC_Body_3251.m_FResult = (UInt32)eWGipc3251_Result.ORDER_ERROR;
					}
					else
					{
						sendDataTmp.m_FIPC_Body_3251.m_FResult = (UInt32)eWGipc3251_Result.OK;
					}

					// Direct answers always report the SND print channel.
					sendDataTmp.m_FIPC_Body_3251.m_FPrint_Channel_Number = (UInt32)CT15ChannelID.SND_PRINT;
				
					byte[] sendData;
					XmlAccess.XMLStruct2Mem<IPC_3251>(sendDataTmp, out sendData);
					sendMessage(CRegAcc.getIpcName(eRegAcc_MODULE.INPUT_CONTROLLER), 12881, sendData);
					
					m_OrderLog.LogToMemory(2, 		"[WGPOS]入力C←オーダー情報取得要求応答(3251H)送信 "
												+	"OrderNumber("+ sendDataTmp.m_FIPC_Body_3251.m_FOrder_Number.ToString() +") "
												+	"Result("+ sendDataTmp.m_FIPC_Body_3251.m_FResult.ToString() +") ");
				}
				else
				{
					// オーダー取得要求
					IPC_3C54 sendDataTmp = new IPC_3C54();
					sendDataTmp.m_FIPC_Header.m_FMessageID = "0x3C54";								//メッセージID
					sendDataTmp.m_FIPC_Body_3C54.m_FTalmevexXMLVersion = 1;								//XMLﾊﾞｰｼﾞｮﾝ
					sendDataTmp.m_FIPC_Body_3C54.m_FOrder_Number = xml.m_FIPC_Body_2351.m_FOrder_Number;
					sendDataTmp.m_FIPC_Body_3C54.m_FPrint_Channel_Number = (UInt32)CT15ChannelID.SND_PRINT;
					
					// 応答待ちタイマをスタートさせる。
					EventMessageOrderNumber eventData = new EventMessageOrderNumber();
					eventData.MessageID = (EvtMsg)eMESSAGE_FEP_CTRL.MSG_ON_POSCON_ORDERINFO_TIMEOUT;
					eventData.OrderNumber = xml.m_FIPC_Body_2351.m_FOrder_Number;
					// Reply timeout of 30000 ms carrying the order number; its event returns to
					// WgSeq01_Func001 while in COMMU.
					m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_IPC_3C54H, 30000/*30秒*/, eventData);

					byte[] sendData;
					XmlAccess.XMLStruct2Mem<IPC_3C54>(sendDataTmp, out sendData);
					// The timer starts before the send, so a held-back or failed send still ends
					// in a timeout answer.
					sendMessage("talmevexPos", 15444, sendData);

					m_OrderLog.LogToMemory(2, "[WGPOS]固有P←オーダー情報取得要求(3C54H)送信 "
						+ "OrderNumber(" + sendDataTmp.m_FIPC_Body_3C54.m_FOrder_Number.ToString() + ") ");

					// Only the forwarding path changes state; direct answers stay in INIT.
					WgSeq01_SetState(eWGSeqState.COMMU, ref wholeData);
				}
			}
		}
		
		/// <summary>
		/// Finishes sequence 1 in COMMU: a timeout answers the input controller with COLLECT_ERROR,
		/// while the POS reply is copied field by field into the answer. Both stop the timer and
		/// return to INIT; other events are ignored.
		/// </summary>
		public void WgSeq01_Func001(EvtMsg messageID, object inEvent, ref tWholeData wholeData)
		{
			if ((eMESSAGE_FEP_CTRL)messageID == eMESSAGE_FEP_CTRL.MSG_ON_POSCON_ORDERINFO_TIMEOUT)
			{
				// 3C54H応答タイムアウト
				m_Timer.TimerStop(eTimerNumber.Timer_TIMEOUT_IPC_3C54H);

				EventMessageOrderNumber eventData = (EventMessageOrderNumber)inEvent;
				m_OrderLog.LogToMemory(2, "[WGPOS]固有P→オーダー情報取得要求応答(3C54H)タイムアウト "
										+ "OrderNumber(" + eventData.OrderNumber.ToString() + ") ");

				IPC_3251 sendDataTmp = new IPC_3251();
				sendDataTmp.m_FIPC_Header.m_FMessageID = "0x3251";							//メッセージID
				sendDataTmp.m_FIPC_Body_3251.m_FTalmevexXMLVersion = 1;							//XMLﾊﾞｰｼﾞｮﾝ

				sendDataTmp.m_FIPC_Body_3251.m_FOrder_Number = eventData.OrderNumber;
				// The order number comes from the timer event, since no POS reply was received.
				sendDataTmp.m_FIPC_Body_3251.m_FResult = (UInt32)eWGipc3251_Result.COLLECT_ERROR;
				sendDataTmp.m_FIPC_Body_3251.m_FPrint_Channel_Number = (UInt32)CT15ChannelID.SND_PRINT;

				byte[] sendData;
				XmlAccess.XMLStruct2Mem<IPC_3251>(sendDataTmp, out sendData);
				sendMessage(CRegAcc.getIpcName(eRegAcc_MODULE.INPUT_CONTROLLER), 12881, sendData);
				m_OrderLog.LogToMemory(2, 		"[WGPOS]入力C←オーダー情報取得要求応答(3251H)送信 "
											+	"OrderNumber("+ sendDataTmp.m_FIPC_Body_3251.m_FOrder_Number.ToString() +") "
											+	"Result("+ sendDataTmp.m_FIPC_Body_3251.m_FResult.ToString() +") ");

				WgSeq01_SetState(eWGSeqState.INIT, ref wholeData);
			}
			else if ((eMESSAGE_FEP_CTRL)messageID == eMESSAGE_FEP_CTRL.MSG_ON_POSCON_ORDERINFO_RESP)
			{
				//オーダー情報取得要求応答（3C54H受信
				m_Timer.TimerStop(eTimerNumber.Timer_TIMEOUT_IPC_3C54H);

				// The POS reply carries the full order fields and the result that are passed on.
				TEventIPC ipcEvent = (TEventIPC)inEvent;
				byte[] xmlData = new byte[(int)ipcEvent.IpcData.dataLen];
				System.Buffer.BlockCopy(ipcEvent.IpcData.data, 0, xmlData, 0, (int)ipcEvent.IpcData.dataLen);
				IPC_3C54 xml;
				XmlAccess.XMLMem2Struct<IPC_3C54>(xmlData, out xml);

				m_OrderLog.LogToMemory(2, 		"[WGPOS]固有P→オーダー情報取得要求応答(3C54H)受信 "
											+	"OrderNumber("+ xml.m_FIPC_Body_3C54.m_FOrder_Number.ToString() +") "
											+	"Result("+ xml.m_FIPC_Body_3C54.m_FResult.ToString() +") ");

				IPC_3251 sendDataTmp = new IPC_3251();
				sendDataTmp.m_FIPC_Header.m_FMessageID = "0x3251";							//メッセージID
				sendDataTmp.m_FIPC_Body_3251.m_FTalmevexXMLVersion = 1;							//XMLﾊﾞｰｼﾞｮﾝ

				sendDataTmp.m_FIPC_Body_3251.m_FOrder_Number = xml.m_FIPC_Body_3C54.m_FOrder_Number;
				// Copied one to one from the POS reply; customer names and instructions are list
				// fields passed as they arrived.
				sendDataTmp.m_FIPC_Body_3251.m_FOrder_Type = xml.m_FIPC_Body_3C54.m_FOrder_Type;
				sendDataTmp.m_FIPC_Body_3251.m_FFilm_Type = xml.m_FIPC_Body_3C54.m_FFilm_Type;
				sendDataTmp.m_FIPC_Body_3251.m_FFilm_Size = xml.m_FIPC_Body_3C54.m_FFilm_Size;
				sendDataTmp.m_FIPC_Body_3251.m_FInput_Media_Type = xml.m_FIPC_Body_3C54.m_FInput_Media_Type;
				sendDataTmp.m_FIPC_Body_3251.m_FPrint_Channel_Number = xml.m_FIPC_Body_3C54.m_FPrint_Channel_Number;
				sendDataTmp.m_FIPC_Body_3251.m_FPrint_Counts = xml.m_FIPC_Body_3C54.m_FPrint_Counts;
				sendDataTmp.m_FIPC_Body_3251.m_FRequested_Index_Counts = xml.m_FIPC_Body_3C54.m_FRequested_Index_Counts;
				sendDataTmp.m_FIPC_Body_3251.m_FOutput_Media_Type = xml.m_FIPC_Body_3C54.m_FOutput_Media_Type;
				sendDataTmp.m_FIPC_Body_3251.m_FMedia_Output_Counts = xml.m_FIPC_Body_3C54.m_FMedia_Output_Counts;
				sendDataTmp.m_FIPC_Body_3251.m_VIndex_Print_YMD = xml.m_FIPC_Body_3C54.m_VIndex_Print_YMD;
				sendDataTmp.m_FIPC_Body_3251.m_FOutput_Print = xml.m_FIPC_Body_3C54.m_FOutput_Print;
				sendDataTmp.m_FIPC_Body_3251.m_FOutput_Index_Print = xml.m_FIPC_Body_3C54.m_FOutput_Index_Print;
				sendDataTmp.m_FIPC_Body_3251.m_FOutput_Media = xml.m_FIPC_Body_3C54.m_FOutput_Media;
				sendDataTmp.m_FIPC_Body_3251.m_VCustomer_Last_Name = xml.m_FIPC_Body_3C54.m_VCustomer_Last_Name;
				sendDataTmp.m_FIPC_Body_3251.m_VCustomer_First_Name = xml.m_FIPC_Body_3C54.m_VCustomer_First_Name;
				sendDataTmp.m_FIPC_Body_3251.m_VSpecial_Instruction = xml.m_FIPC_Body_3C54.m_VSpecial_Instruction;
				sendDataTmp.m_FIPC_Body_3251.m_FResult = xml.m_FIPC_Body_3C54.m_FResult;
				
				byte[] sendData;
				XmlAccess.XMLStruct2Mem<IPC_3251>(sendDataTmp, out sendData);
				sendMessage(CRegAcc.getIpcName(eRegAcc_MODULE.INPUT_CONTROLLER), 12881, sendData);
				
				m_OrderLog.LogToMemory(2, 		"[WGPOS]入力C←オーダー情報取得要求応答(3251H)送信 "
											+	"OrderNumber("+ sendDataTmp.m_FIPC_Body_3251.m_FOrder_Number.ToString() +") "
											+	"Result("+ sendDataTmp.m_FIPC_Body_3251.m_FResult.ToString() +") ");

				// Back to INIT only after the answer has been sent.
				WgSeq01_SetState(eWGSeqState.INIT, ref wholeData);// 応答送信完了したら
			}
		}

		/// <summary>
		/// 入力CへIPC送信：オーダー情報設定要求(3252H)
		/// </summary>
		/// <param name="messageID"></param>
		/// <param name="inEvent"></param>
		/// <param name="wholeData"></param>
		/// <param name="screenEvent"></param>
		public void fep_WGPOS02(EvtMsg messageID, object inEvent, ref tWholeData wholeData, ref List<object> screenEvent)
		{
			// Sequence 2 relays an order-information set request from the POS side to the input
			// controller. In INIT a request is rejected or forwarded with a 30-second timeout; in
			// COMMU only the input controller's reply or the timeout is handled.
			switch( (eWGSeqState)wholeData.wgPos.State02 )
			{
				case eWGSeqState.INIT:		// 固有P→（オーダー情報設定要求）待ち
					WgSeq02_Func000(messageID, inEvent, ref wholeData);
					break;
										
				case eWGSeqState.COMMU:		// 入力C→（オーダー情報設定要求応答）受信待ち
					WgSeq02_Func001(messageID, inEvent, ref wholeData);
					break;
				default:
					break;
			}
		}
		
		/// <summary>
		/// Same clamp as sequence 1: states at or above MAX become INIT.
		/// </summary>
		public void WgSeq02_SetState(eWGSeqState newState, ref tWholeData wholeData)
		{
			if(newState < eWGSeqState.MAX)
			{
				wholeData.wgPos.State02 = (UInt32)newState;
			}
			else
			{
				wholeData.wgPos.State02 = (UInt32)eWGSeqState.INIT;
			}
		}
		
		/// <summary>
		/// When the order is already queued, the received message is answered with ERROR at once.
		/// Otherwise it is forwarded to the input controller as 3252H with every field copied, the
		/// 30-second timer is started and the state moves to COMMU.
		/// </summary>
		public void WgSeq02_Func000(EvtMsg messageID, object inEvent, ref tWholeData wholeData)
		{
			if ((eMESSAGE_FEP_CTRL)messageID == eMESSAGE_FEP_CTRL.MSG_ON_POSCON_ORDERINFO_3252H)
			{
				TEventIPC ipcEvent = (TEventIPC)inEvent;
				byte[] xmlData = new byte[(int)ipcEvent.IpcData.dataLen];
				System.Buffer.BlockCopy(ipcEvent.IpcData.data, 0, xmlData, 0, (int)ipcEvent.IpcData.dataLen);
				IPC_3C5A xml;
				XmlAccess.XMLMem2Struct<IPC_3C5A>(xmlData, out xml);

				m_OrderLog.LogToMemory(2, 		"[WGPOS]固有P→オーダー情報設定要求(3C5AH)受信 "
											+	"OrderNumber("+ xml.m_FIPC_Body_3C5A.m_FOrder_Number.ToString() +") "
											+	"Request("+ xml.m_FIPC_Body_3C5A.m_FRequest.ToString() +") ");
				
				// Same eight-digit padding and queued-order test as sequence 1.
				bool isExist = WGPOS_IsExistOrderNo(xml.m_FIPC_Body_3C5A.m_FOrder_Number.ToString("00000000"), ref wholeData);
				
				if (true == isExist)
				{
					xml.m_FIPC_Header.m_FMessageID = "0x3C5A";												//メッセージID
					xml.m_FIPC_Body_3C5A.m_FTalmevexXMLVersion = 1;												//XMLﾊﾞｰｼﾞｮﾝ
					// The rejection reuses the received structure with result and channel
					// overwritten.
					xml.m_FIPC_Body_3C5A.m_FResult	= (UInt32)(eWGipc3C5A_Result.ERROR);
					xml.m_FIPC_Body_3C5A.m_FPrint_Channel_Number = (UInt32)CT15ChannelID.SND_PRINT;

					byte[] sendData;
					XmlAccess.XMLStruct2Mem<IPC_3C5A>(xml, out sendData);
					sendMessage("talmevexPos", 15450, sendData);
					
					m_OrderLog.LogToMemory(2, 		"[WGPOS]固有P←オーダー情報設定応答(3C5AH)送信 "
												+	"OrderNumber("+ xml.m_FIPC_Body_3C5A.m_FOrder_Number.ToString() +") "
												+	"Result("+ xml.m_FIPC_Body_3C5A.m_FResult.ToString() +") ");
				}
				else
				{
					// オーダー情報の書き込みを伝える
					IPC_3252 sendDataTmp = new IPC_3252();
					// Every field of the request, including the judge method and request type, is
					// passed on unchanged.
					sendDataTmp.m_FIPC_Header.m_FMessageID = "0x3252";										//メッセージID
					sendDataTmp.m_FIPC_Body_3252.m_FTalmevexXMLVersion = 1;										//XMLﾊﾞｰｼﾞｮﾝ
					sendDataTmp.m_FIPC_Body_3252.m_FOrder_Number = xml.m_FIPC_Body_3C5A.m_FOrder_Number;
					sendDataTmp.m_FIPC_Body_3252.m_FOrder_Type = xml.m_FIPC_Body_3C5A.m_FOrder_Type;
					sendDataTmp.m_FIPC_Body_3252.m_FFilm_Type = xml.m_FIPC_Body_3C5A.m_FFilm_Type;
					sendDataTmp.m_FIPC_Body_3252.m_FFilm_Size = xml.m_FIPC_Body_3C5A.m_FFilm_Size;
					sendDataTmp.m_FIPC_Body_3252.m_FInput_Media_Type = xml.m_FIPC_Body_3C5A.m_FInput_Media_Type;
					sendDataTmp.m_FIPC_Body_3252.m_FPrint_Channel_Number = xml.m_FIPC_Body_3C5A.m_FPrint_Channel_Number;
					sendDataTmp.m_FIPC_Body_3252.m_FPrint_Counts = xml.m_FIPC_Body_3C5A.m_FPrint_Counts;
					sendDataTmp.m_FIPC_Body_3252.m_FRequested_Index_Counts = xml.m_FIPC_Body_3C5A.m_FRequested_Index_Counts;
					sendDataTmp.m_FIPC_Body_3252.m_FOutput_Media_Type = xml.m_FIPC_Body_3C5A.m_FOutput_Media_Type;
					sendDataTmp.m_FIPC_Body_3252.m_FMedia_Output_Counts = xml.m_FIPC_Body_3C5A.m_FMedia_Output_Counts;
					sendDataTmp.m_FIPC_Body_3252.m_VIndex_Print_YMD = xml.m_FIPC_Body_3C5A.m_VIndex_Print_YMD;
					sendDataTmp.m_FIPC_Body_3252.m_FOutput_Print = xml.m_FIPC_Body_3C5A.m_FOutput_Print;
					sendDataTmp.m_FIPC_Body_3252.m_FOutput_Index_Print = xml.m_FIPC_Body_3C5A.m_FOutput_Index_Print;
					sendDataTmp.m_FIPC_Body_3252.m_FOutput_Media = xml.m_FIPC_Body_3C5A.m_FOutput_Media;
					sendDataTmp.m_FIPC_Body_3252.m_VCustomer_Last_Name = xml.m_FIPC_Body_3C5A.m_VCustomer_Last_Name;
					sendDataTmp.m_FIPC_Body_3252.m_VCustomer_First_Name = xml.m_FIPC_Body_3C5A.m_VCustomer_First_Name;
					sendDataTmp.m_FIPC_Body_3252.m_VSpecial_Instruction = xml.m_FIPC_Body_3C5A.m_VSpecial_Instruction;
					sendDataTmp.m_FIPC_Body_3252.m_FJudge_Method = xml.m_FIPC_Body_3C5A.m_FJudge_Method;
					sendDataTmp.m_FIPC_Body_3252.m_FRequest = xml.m_FIPC_Body_3C5A.m_FRequest;
							
					// 応答待ちタイマをスタートさせる。
					EventMessageOrderNumber eventData = new EventMessageOrderNumber();
					eventData.MessageID = (EvtMsg)eMESSAGE_FEP_CTRL.MSG_ON_POSCON_ORDERSET_TIMEOUT;
					eventData.OrderNumber = xml.m_FIPC_Body_3C5A.m_FOrder_Number;
					// The timer is armed before sending, so a failed send still ends in a timeout
					// answer to the POS side.
					m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_IPC_2352H, 30000/*30秒*/, eventData);

					byte[] sendData;
					XmlAccess.XMLStruct2Mem<IPC_3252>(sendDataTmp, out sendData);
					sendMessage(CRegAcc.getIpcName(eRegAcc_MODULE.INPUT_CONTROLLER), 12882, sendData);
					m_OrderLog.LogToMemory(2, 		"[WGPOS]入力C←オーダー情報設定応答(3252H)送信 "
												+	"OrderNumber("+ sendDataTmp.m_FIPC_Body_3252.m_FOrder_Number.ToString() +") "
												+	"Request("+ sendDataTmp.m_FIPC_Body_3252.m_FRequest.ToString() +") ");

					WgSeq02_SetState(eWGSeqState.COMMU, ref wholeData);
				}
			}
		}
		
		/// <summary>
		/// Finishes sequence 2 in COMMU: a timeout answers the POS side with UPDATE_ERROR, while
		/// the input controller's reply has its result passed on. Both stop the timer and return to
		/// INIT.
		/// </summary>
		public void WgSeq02_Func001(EvtMsg messageID, object inEvent, ref tWholeData wholeData)
		{
			if ((eMESSAGE_FEP_CTRL)messageID == eMESSAGE_FEP_CTRL.MSG_ON_POSCON_ORDERSET_TIMEOUT)
			{
				// 2352H応答タイムアウト
				m_Timer.TimerStop(eTimerNumber.Timer_TIMEOUT_IPC_2352H);

				EventMessageOrderNumber eventData = (EventMessageOrderNumber)inEvent;
				m_OrderLog.LogToMemory(2, "[WGPOS]入力C→オーダー情報設定要求応答(2352H)受信タイムアウト "
										+ "OrderNumber(" + eventData.OrderNumber.ToString() + ") ");

				IPC_3C5A sendDataTmp = new IPC_3C5A();
				sendDataTmp.m_FIPC_Header.m_FMessageID = "0x3C5A";							//メッセージID
				sendDataTmp.m_FIPC_Body_3C5A.m_FTalmevexXMLVersion = 1;							//XMLﾊﾞｰｼﾞｮﾝ

				sendDataTmp.m_FIPC_Body_3C5A.m_FOrder_Number = eventData.OrderNumber;
				// The timeout answer has no fields from the input controller, only the order
				// number from the timer event.
				sendDataTmp.m_FIPC_Body_3C5A.m_FResult = (UInt32)eWGipc3C5A_Result.UPDATE_ERROR;
				sendDataTmp.m_FIPC_Body_3C5A.m_FPrint_Channel_Number = (UInt32)CT15ChannelID.SND_PRINT;

				byte[] sendData;
				XmlAccess.XMLStruct2Mem<IPC_3C5A>(sendDataTmp, out sendData);
				sendMessage("talmevexPos", 15450, sendData);
				m_OrderLog.LogToMemory(2, 		"[WGPOS]固有P←オーダー情報設定応答(3C5AH)送信 "
											+	"OrderNumber("+ sendDataTmp.m_FIPC_Body_3C5A.m_FOrder_Number.ToString() +") "
											+	"Result("+ sendDataTmp.m_FIPC_Body_3C5A.m_FResult.ToString() +") ");
				
				WgSeq02_SetState(eWGSeqState.INIT, ref wholeData);
			} 
			else if ((eMESSAGE_FEP_CTRL)messageID == eMESSAGE_FEP_CTRL.MSG_ON_POSCON_ORDERSET_RESP)
			{
				//オーダー情報設定要求応答（2352H受信
				m_Timer.TimerStop(eTimerNumber.Timer_TIMEOUT_IPC_2352H);

				TEventIPC ipcEvent = (TEventIPC)inEvent;
				byte[] xmlData = new byte[(int)ipcEvent.IpcData.dataLen];
				System.Buffer.BlockCopy(ipcEvent.IpcData.data, 0, xmlData, 0, (int)ipcEvent.IpcData.dataLen);
				IPC_2352 xml;
				XmlAccess.XMLMem2Struct<IPC_2352>(xmlData, out xml);

				m_OrderLog.LogToMemory(2, 		"[WGPOS]入力C→オーダー情報設定要求応答(2352H)受信 "
											+	"OrderNumber("+ xml.m_FIPC_Body_2352.m_FOrder_Number.ToString() +") "
											+	"Result("+ xml.m_FIPC_Body_2352.m_FResult.ToString() +") ");


				IPC_3C5A sendDataTmp = new IPC_3C5A();
				sendDataTmp.m_FIPC_Header.m_FMessageID = "0x3C5A";							//メッセージID
				sendDataTmp.m_FIPC_Body_3C5A.m_FTalmevexXMLVersion = 1;							//XMLﾊﾞｰｼﾞｮﾝ

				sendDataTmp.m_FIPC_Body_3C5A.m_FOrder_Number = xml.m_FIPC_Body_2352.m_FOrder_Number;
				// Only order number and result are passed on, with the SND channel.
				sendDataTmp.m_FIPC_Body_3C5A.m_FResult = xml.m_FIPC_Body_2352.m_FResult;
				sendDataTmp.m_FIPC_Body_3C5A.m_FPrint_Channel_Number = (UInt32)CT15ChannelID.SND_PRINT;
					
				byte[] sendData;
				XmlAccess.XMLStruct2Mem<IPC_3C5A>(sendDataTmp, out sendData);
				sendMessage("talmevexPos", 15450, sendData);
				m_OrderLog.LogToMemory(2, 		"[WGPOS]固有P←オーダー情報設定応答(3C5AH)送信 "
											+	"OrderNumber("+ sendDataTmp.m_FIPC_Body_3C5A.m_FOrder_Number.ToString() +") "
											+	"Result("+ sendDataTmp.m_FIPC_Body_3C5A.m_FResult.ToString() +") ");

				WgSeq02_SetState(eWGSeqState.INIT, ref wholeData);// 応答送信完了したら
			}
		}

		///[シーケンス3] 
		public void fep_WGPOS03(EvtMsg messageID, object inEvent, ref tWholeData wholeData, ref List<object> screenEvent)
		{
			// Sequence 3 answers the POS totals request (3C5CH). With the one-pass option it first
			// asks the scanner for film-device totals and waits in COMMU; without it, it answers
			// at once.
			switch( (eWGSeqState)wholeData.wgPos.State03 )
			{
				case eWGSeqState.INIT:		//固有P→[3C5C]受信待ち
					WgSeq03_Func000(messageID, inEvent, ref wholeData);
					break;
				case eWGSeqState.COMMU:		//スキャナ→[3804]応答受信待ち
					WgSeq03_Func001(messageID, inEvent, ref wholeData);
					break;
				default:
					break;
			}
		}
		
		/// <summary>
		/// Same clamp as the other sequences.
		/// </summary>
		public void WgSeq03_SetState(eWGSeqState newState, ref tWholeData wholeData)
		{
			if(newState < eWGSeqState.MAX)
			{
				wholeData.wgPos.State03 = (UInt32)newState;
			}
			else
			{
				wholeData.wgPos.State03 = (UInt32)eWGSeqState.INIT;
			}
		}
		
		/// <summary>
		/// Handles the totals request. The one-pass option decides whether a scanner query (3804H)
		/// with a 30-second timeout is needed. Otherwise the film-device totals are exported to XML
		/// and the 3C5CH answer is built immediately with NO_TOTAL_T15.
		/// </summary>
		public void WgSeq03_Func000(EvtMsg messageID, object inEvent, ref tWholeData wholeData)
		{
			if ((eMESSAGE_FEP_CTRL)messageID == eMESSAGE_FEP_CTRL.MSG_ON_POSCON_TOTAL_3C5CH)
			{
				m_OrderLog.LogToMemory(2, "[WGPOS]固有P→集計情報取得要求(3C5CH)受信");

				// T15付きかどうか判定
				TEventIPC ipcEvent = (TEventIPC)inEvent;
				// The request payload is copied but not parsed; the answer depends only on
				// configuration and counters.
				byte[] xmlData = new byte[(int)ipcEvent.IpcData.dataLen];
				System.Buffer.BlockCopy(ipcEvent.IpcData.data, 0, xmlData, 0, (int)ipcEvent.IpcData.dataLen);

				bool bFDevOn = false;
				// Same one-pass option test as Get3C56H_FilmPrcStatus.
				if (0 < CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VT15_S1_II.Count
						&& 0 < CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VT15_S1_II[0].m_VOption_OnePass.Count
						&& 0 < CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VT15_S1_II[0].m_VOption_OnePass[0])
				{
					bFDevOn = true;
				}


				// スキャナから高機能T15の集計情報を取得
				if ( bFDevOn )
				{
					IPC_3804 dataTmp = new IPC_3804();
					dataTmp.m_FIPC_Header.m_FMessageID = "0x3804";							//メッセージID
					dataTmp.m_FIPC_Body_3804.m_FTalmevexXMLVersion = 1;							//XMLﾊﾞｰｼﾞｮﾝ

					// 応答待ちタイマをスタートさせる。
					EventMessage eventData = new EventMessage();
					eventData.MessageID = (EvtMsg)eMESSAGE_FEP_CTRL.MSG_ON_QFT_FILM_TOTAL_TIMEOUT;

					// The timeout event returns to WgSeq03_Func001 while in COMMU.
					m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_IPC_3804H, 30000/*30秒*/, eventData);

					byte[] sendData;
					XmlAccess.XMLStruct2Mem<IPC_3804>(dataTmp, out sendData);
					// Sent to the scanner control process by its literal IPC name, so the POS init
					// check does not apply.
					sendMessage("ScannerCtrl", 14340, sendData);

					m_OrderLog.LogToMemory(2, "[WGPOS]スキャナ←フィルム現像集計データ取得要求(3804H)送信");

					WgSeq03_SetState(eWGSeqState.COMMU, ref wholeData);
				}
				else
				{
					// T15の集計データをXML化
					m_manageTotalData.MakeXMLFile(manageTotalData.eTalmevexDbTotalType.ME_ND_DB_TOTALTYPE_FDEV, "C:\\Talnovex\\Common\\POSConnector\\Tmp\\Total_Counter2.XML");


					// The film-device totals were exported to the fixed path just above before
					// building this answer; all three answer paths do the same export.
					IPC_3C5C dataTmp = new IPC_3C5C();
					dataTmp.m_FIPC_Header.m_FMessageID = "0x3C5C";														//メッセージID
					dataTmp.m_FIPC_Body_3C5C.m_FTalmevexXMLVersion = 1;														//XMLﾊﾞｰｼﾞｮﾝ

					UInt32 StandardCDCounts = 0;
					UInt32 PictureCDCounts = 0;
					UInt32 DVDVideoCounts = 0;
					UInt32 DVDCounts = 0;
					// The return value is ignored, so a failed summary read sends zero counts with
					// ACC_OK.
					GetCDTotalCounts(ref StandardCDCounts, ref PictureCDCounts, ref DVDVideoCounts, ref DVDCounts);

					dataTmp.m_FIPC_Body_3C5C.m_FDVD_Video_Counts = DVDVideoCounts;
					dataTmp.m_FIPC_Body_3C5C.m_FDVD_Counts = DVDCounts;
					dataTmp.m_FIPC_Body_3C5C.m_FStandard_CD_Counts = StandardCDCounts;
					dataTmp.m_FIPC_Body_3C5C.m_FPicture_CD_Counts = PictureCDCounts;
					dataTmp.m_FIPC_Body_3C5C.m_FResult = (UInt32)eWGipc3C5C_Result.ACC_OK;
					// NO_TOTAL_T15 tells the POS side that no film-device totals exist without the
					// option.
					dataTmp.m_FIPC_Body_3C5C.m_FResult_T15 = (UInt32)eWGipc3C5C_ResultT15.NO_TOTAL_T15;

					// The reporting window runs from the stored start time to now; both dates and
					// times use fixed patterns.
					dataTmp.m_FIPC_Body_3C5C.m_VStart_Count_Date.Add(wholeData.wgPos.StartCountDateTime.ToString("yyyy/MM/dd"));
					dataTmp.m_FIPC_Body_3C5C.m_VStart_Count_Time.Add(wholeData.wgPos.StartCountDateTime.ToString("HH:mm:ss"));
					dataTmp.m_FIPC_Body_3C5C.m_VEnd_Count_Date.Add(DateTime.Now.ToString("yyyy/MM/dd"));
					dataTmp.m_FIPC_Body_3C5C.m_VEnd_Count_Time.Add(DateTime.Now.ToString("HH:mm:ss"));
					dataTmp.m_FIPC_Body_3C5C.m_FRunning_Time = wholeData.wgPos.GetRunningTime();

					// Resetting start time and running time after each answer makes the next
					// report cover only the time since this one.
					wholeData.wgPos.StartCountDateTime = DateTime.Now;
					wholeData.wgPos.RunningTime = 0;


					byte[] sendData;
					XmlAccess.XMLStruct2Mem<IPC_3C5C>(dataTmp, out sendData);
					// 15452 is the one message sendIpcMessage lets through before POS init.
					sendMessage("talmevexPos", 15452, sendData);
					m_OrderLog.LogToMemory(2, "[WGPOS]3C5CH " 
												+	"Standard_CD_Counts("+ dataTmp.m_FIPC_Body_3C5C.m_FStandard_CD_Counts + ") "
												+	"Picture_CD_Counts("+ dataTmp.m_FIPC_Body_3C5C.m_FPicture_CD_Counts + ") "
												+	"DVD_Video_Counts("+ dataTmp.m_FIPC_Body_3C5C.m_FDVD_Video_Counts + ") "
												+	"DVD_Counts("+ dataTmp.m_FIPC_Body_3C5C.m_FDVD_Counts + ")");

					m_OrderLog.LogToMemory(2, "[WGPOS]固有P←集計情報取得応答(3C5CH)送信 "
						+ "Start(" + dataTmp.m_FIPC_Body_3C5C.m_VStart_Count_Date[0] + " " + dataTmp.m_FIPC_Body_3C5C.m_VStart_Count_Time[0] + ") "
						+ "End(" + dataTmp.m_FIPC_Body_3C5C.m_VEnd_Count_Date[0] + " " + dataTmp.m_FIPC_Body_3C5C.m_VEnd_Count_Time[0] + ") ");

				} 
			}
		}

		/// <summary>
		/// Finishes sequence 3 in COMMU. Both a timeout and the scanner's reply export film-device
		/// totals, gather CD and DVD counts and answer the POS side, then reset the counting window
		/// and return to INIT. They differ only in the T15 result and film counts.
		/// </summary>
		public void WgSeq03_Func001(EvtMsg messageID, object inEvent, ref tWholeData wholeData)
		{
			if ((eMESSAGE_FEP_CTRL)messageID == eMESSAGE_FEP_CTRL.MSG_ON_QFT_FILM_TOTAL_TIMEOUT)
			{
				// 集計取得タイムアウト
				m_Timer.TimerStop(eTimerNumber.Timer_TIMEOUT_IPC_3804H);
				// On timeout the answer carries TIME_OUT as the T15 result and no film counts.
				m_OrderLog.LogToMemory(2, "[WGPOS]スキャナ→フィルム現像集計データ取得応答(3804H)タイムアウト");

				// T15の集計データをXML化
				m_manageTotalData.MakeXMLFile(manageTotalData.eTalmevexDbTotalType.ME_ND_DB_TOTALTYPE_FDEV, 
										"C:\\Talnovex\\Common\\POSConnector\\Tmp\\Total_Counter2.XML");


				IPC_3C5C dataTmp = new IPC_3C5C();
				dataTmp.m_FIPC_Header.m_FMessageID = "0x3C5C";										//メッセージID
				dataTmp.m_FIPC_Body_3C5C.m_FTalmevexXMLVersion = 1;										//XMLﾊﾞｰｼﾞｮﾝ

				UInt32 StandardCDCounts = 0;
				UInt32 PictureCDCounts = 0;
				UInt32 DVDVideoCounts = 0;
				UInt32 DVDCounts = 0;
				GetCDTotalCounts(ref StandardCDCounts, ref PictureCDCounts, ref DVDVideoCounts, ref DVDCounts);

				dataTmp.m_FIPC_Body_3C5C.m_FDVD_Video_Counts = DVDVideoCounts;
				dataTmp.m_FIPC_Body_3C5C.m_FDVD_Counts = DVDCounts;
				dataTmp.m_FIPC_Body_3C5C.m_FStandard_CD_Counts = StandardCDCounts;
				dataTmp.m_FIPC_Body_3C5C.m_FPicture_CD_Counts = PictureCDCounts;
				dataTmp.m_FIPC_Body_3C5C.m_FResult = (UInt32)eWGipc3C5C_Result.ACC_OK;
				// TIME_OUT marks that the scanner did not answer within 30 seconds.
				dataTmp.m_FIPC_Body_3C5C.m_FResult_T15 = (UInt32)eWGipc3C5C_ResultT15.TIME_OUT;

				dataTmp.m_FIPC_Body_3C5C.m_VStart_Count_Date.Add(wholeData.wgPos.StartCountDateTime.ToString("yyyy/MM/dd"));
				dataTmp.m_FIPC_Body_3C5C.m_VStart_Count_Time.Add(wholeData.wgPos.StartCountDateTime.ToString("HH:mm:ss"));
				dataTmp.m_FIPC_Body_3C5C.m_VEnd_Count_Date.Add(DateTime.Now.ToString("yyyy/MM/dd"));
				dataTmp.m_FIPC_Body_3C5C.m_VEnd_Count_Time.Add(DateTime.Now.ToString("HH:mm:ss"));
				dataTmp.m_FIPC_Body_3C5C.m_FRunning_Time = wholeData.wgPos.GetRunningTime();

				wholeData.wgPos.StartCountDateTime = DateTime.Now;
				wholeData.wgPos.RunningTime = 0;


				byte[] sendData;
				XmlAccess.XMLStruct2Mem<IPC_3C5C>(dataTmp, out sendData);
				sendMessage("talmevexPos", 15452, sendData);
				m_OrderLog.LogToMemory(2, "[WGPOS]3C5CH " 
											+	"Standard_CD_Counts("+ dataTmp.m_FIPC_Body_3C5C.m_FStandard_CD_Counts + ") "
											+	"Picture_CD_Counts("+ dataTmp.m_FIPC_Body_3C5C.m_FPicture_CD_Counts + ") "
											+	"DVD_Video_Counts("+ dataTmp.m_FIPC_Body_3C5C.m_FDVD_Video_Counts + ") "
											+	"DVD_Counts("+ dataTmp.m_FIPC_Body_3C5C.m_FDVD_Counts + ")");

				m_OrderLog.LogToMemory(2, "[WGPOS]固有P←集計情報取得応答(3C5CH)送信 "
					+ "Start(" + dataTmp.m_FIPC_Body_3C5C.m_VStart_Count_Date[0] + " " + dataTmp.m_FIPC_Body_3C5C.m_VStart_Count_Time[0] + ") "
					+ "End(" + dataTmp.m_FIPC_Body_3C5C.m_VEnd_Count_Date[0] + " " + dataTmp.m_FIPC_Body_3C5C.m_VEnd_Count_Time[0] + ") ");

				// Back to INIT only after the answer has gone out.
				WgSeq03_SetState(eWGSeqState.INIT, ref wholeData);// 応答送信完了したら
			}
			else if ((eMESSAGE_FEP_CTRL)messageID == eMESSAGE_FEP_CTRL.MSG_ON_QFT_FILM_TOTAL_RESP)
			{
				//スキャナより、フィルム現像集計データ取得応答（3804H受信
				m_Timer.TimerStop(eTimerNumber.Timer_TIMEOUT_IPC_3804H);

				// The scanner reply carries the film-device result and optional per-film counts.
				TEventIPC ipcEvent = (TEventIPC)inEvent;
				byte[] xmlData = new byte[(int)ipcEvent.IpcData.dataLen];
				System.Buffer.BlockCopy(ipcEvent.IpcData.data, 0, xmlData, 0, (int)ipcEvent.IpcData.dataLen);
				IPC_3804 xml;
				XmlAccess.XMLMem2Struct<IPC_3804>(xmlData, out xml);

				m_OrderLog.LogToMemory(2, "[WGPOS]スキャナ→フィルム現像集計データ取得応答(3804H)受信");
				
				//T15の集計データをXML化
				m_manageTotalData.MakeXMLFile(manageTotalData.eTalmevexDbTotalType.ME_ND_DB_TOTALTYPE_FDEV, 
										"C:\\Talnovex\\Common\\POSConnector\\Tmp\\Total_Counter2.XML");


				IPC_3C5C dataTmp = new IPC_3C5C();
				dataTmp.m_FIPC_Header.m_FMessageID = "0x3C5C";										//メッセージID
				dataTmp.m_FIPC_Body_3C5C.m_FTalmevexXMLVersion = 1;										//XMLﾊﾞｰｼﾞｮﾝ

				UInt32 StandardCDCounts = 0;
				UInt32 PictureCDCounts = 0;
				UInt32 DVDVideoCounts = 0;
				UInt32 DVDCounts = 0;
				GetCDTotalCounts(ref StandardCDCounts, ref PictureCDCounts, ref DVDVideoCounts, ref DVDCounts);

				dataTmp.m_FIPC_Body_3C5C.m_FDVD_Video_Counts = DVDVideoCounts;
				dataTmp.m_FIPC_Body_3C5C.m_FDVD_Counts = DVDCounts;
				dataTmp.m_FIPC_Body_3C5C.m_FStandard_CD_Counts = StandardCDCounts;
				dataTmp.m_FIPC_Body_3C5C.m_FPicture_CD_Counts = PictureCDCounts;
				dataTmp.m_FIPC_Body_3C5C.m_FResult = (UInt32)eWGipc3C5C_Result.ACC_OK;
				// The scanner's own result is passed on; a reply with no result entry is reported
				// as TIME_OUT.
				if (0 < xml.m_FIPC_Body_3804.m_VResult.Count)
				{
					dataTmp.m_FIPC_Body_3C5C.m_FResult_T15 = xml.m_FIPC_Body_3804.m_VResult[0];
				}
				else
				{
					dataTmp.m_FIPC_Body_3C5C.m_FResult_T15 = (UInt32)eWGipc3C5C_ResultT15.TIME_OUT;
				}

				dataTmp.m_FIPC_Body_3C5C.m_VStart_Count_Date.Add(wholeData.wgPos.StartCountDateTime.ToString("yyyy/MM/dd"));
				dataTmp.m_FIPC_Body_3C5C.m_VStart_Count_Time.Add(wholeData.wgPos.StartCountDateTime.ToString("HH:mm:ss"));
				dataTmp.m_FIPC_Body_3C5C.m_VEnd_Count_Date.Add(DateTime.Now.ToString("yyyy/MM/dd"));
				dataTmp.m_FIPC_Body_3C5C.m_VEnd_Count_Time.Add(DateTime.Now.ToString("HH:mm:ss"));
				dataTmp.m_FIPC_Body_3C5C.m_FRunning_Time = wholeData.wgPos.GetRunningTime();

				// Each film count is copied only when present; missing counts keep the answer
				// structure's defaults.
				if (0 < xml.m_FIPC_Body_3804.m_VTotalFilm_135_12Koma.Count)
				{
					dataTmp.m_FIPC_Body_3C5C.m_FTotalFilm_135_12Koma = xml.m_FIPC_Body_3804.m_VTotalFilm_135_12Koma[0];
				}
				if (0 < xml.m_FIPC_Body_3804.m_VTotalFilm_135_18Koma.Count)
				{
					dataTmp.m_FIPC_Body_3C5C.m_FTotalFilm_135_18Koma = xml.m_FIPC_Body_3804.m_VTotalFilm_135_18Koma[0];
				}
				if (0 < xml.m_FIPC_Body_3804.m_VTotalFilm_135_24Koma.Count)
				{
					dataTmp.m_FIPC_Body_3C5C.m_FTotalFilm_135_24Koma = xml.m_FIPC_Body_3804.m_VTotalFilm_135_24Koma[0];
				}
				if (0 < xml.m_FIPC_Body_3804.m_VTotalFilm_135_36Koma.Count)
				{
					dataTmp.m_FIPC_Body_3C5C.m_FTotalFilm_135_36Koma = xml.m_FIPC_Body_3804.m_VTotalFilm_135_36Koma[0];
				}
				if (0 < xml.m_FIPC_Body_3804.m_VTotalFilm_240_15Koma.Count)
				{
					dataTmp.m_FIPC_Body_3C5C.m_FTotalFilm_240_15Koma = xml.m_FIPC_Body_3804.m_VTotalFilm_240_15Koma[0];
				}
				if (0 < xml.m_FIPC_Body_3804.m_VTotalFilm_240_25Koma.Count)
				{
					dataTmp.m_FIPC_Body_3C5C.m_FTotalFilm_240_25Koma = xml.m_FIPC_Body_3804.m_VTotalFilm_240_25Koma[0];
				}
				if (0 < xml.m_FIPC_Body_3804.m_VTotalFilm_240_40Koma.Count)
				{
					dataTmp.m_FIPC_Body_3C5C.m_FTotalFilm_240_40Koma = xml.m_FIPC_Body_3804.m_VTotalFilm_240_40Koma[0];
				}
				if (0 < xml.m_FIPC_Body_3804.m_VTotalFilm_110_12Koma.Count)
				{
					dataTmp.m_FIPC_Body_3C5C.m_FTotalFilm_110_12Koma = xml.m_FIPC_Body_3804.m_VTotalFilm_110_12Koma[0];
				}
				if (0 < xml.m_FIPC_Body_3804.m_VTotalFilm_110_24Koma.Count)
				{
					dataTmp.m_FIPC_Body_3C5C.m_FTotalFilm_110_24Koma = xml.m_FIPC_Body_3804.m_VTotalFilm_110_24Koma[0];
				}

				// Same window reset as the other answer paths.
				wholeData.wgPos.StartCountDateTime = DateTime.Now;
				wholeData.wgPos.RunningTime = 0;


				byte[] sendData;
				XmlAccess.XMLStruct2Mem<IPC_3C5C>(dataTmp, out sendData);
				sendMessage("talmevexPos", 15452, sendData);
				m_OrderLog.LogToMemory(2, "[WGPOS]3C5CH " 
											+	"Standard_CD_Counts("+ dataTmp.m_FIPC_Body_3C5C.m_FStandard_CD_Counts + ") "
											+	"Picture_CD_Counts("+ dataTmp.m_FIPC_Body_3C5C.m_FPicture_CD_Counts + ") "
											+	"DVD_Video_Counts("+ dataTmp.m_FIPC_Body_3C5C.m_FDVD_Video_Counts + ") "
											+	"DVD_Counts("+ dataTmp.m_FIPC_Body_3C5C.m_FDVD_Counts + ")");

				m_OrderLog.LogToMemory(2, "[WGPOS]固有P←集計情報取得応答(3C5CH)送信 "
					+ "Start(" + dataTmp.m_FIPC_Body_3C5C.m_VStart_Count_Date[0] + " " + dataTmp.m_FIPC_Body_3C5C.m_VStart_Count_Time[0] + ") "
					+ "End(" + dataTmp.m_FIPC_Body_3C5C.m_VEnd_Count_Date[0] + " " + dataTmp.m_FIPC_Body_3C5C.m_VEnd_Count_Time[0] + ") ");

				// Returns to INIT so the next totals request starts a fresh sequence.
				WgSeq03_SetState(eWGSeqState.INIT, ref wholeData);// 応答送信完了したら
			}
		}
		#endregion
	}
}
