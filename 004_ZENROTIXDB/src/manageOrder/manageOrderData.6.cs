/*
 * Turns an accepted order XML file into database rows and a summary for the caller.
 * saveCommandOrder reads the file into an NHF_Plus_Order_Info and adjusts its switches for media,
 * photobook, EZSM, EZLab and ISO cases. It then copies the file and any Ex_Printer folder under
 * the order's folders and fills commandOrderXmlData from the adjusted structure. Five sections are
 * serialized to XML bytes. DeleteExsistOrderData runs next so that a resent Order_ID replaces its
 * earlier rows and folders, and then InsertCommandOrderData runs once per table, with one extra
 * tbl_order_info_wgpos row. IsPathUnderFolder guards each folder built from Order_ID; a failed
 * guard throws, except in the ISO move and in the delete step, where it is only logged.
 */
namespace ZENROTIX.DB.manageOrder {
	using System;
	using System.IO;
	using System.Text;
	using System.Windows.Forms;
	using ZENROTIX.Controller.Common;
	using ZENROTIX.Controller.Common.XMLACC;
	using Microsoft.VisualBasic.FileIO;

	/// <summary>
	/// 注文データ管理クラス
	/// </summary>
	public partial class manageOrderData {

		#region"外部IF     public string saveCommandOrder(string pathName)"

		/// <summary>
		/// 受付された注文データを保存する
		/// </summary>
		/// <param name="pathName">XMLファイルのフルパス</param>
		/// <param name="data">CommandOrder用構造体</param>
		/// <param name="resPrintChSettings">プリントCH設定情報</param>
		/// <param name="resConfigXml">CONFIGXML情報</param>
		/// <returns>成功の場合 Order_ID, エラーの場合 string.Empty</returns>
		public string saveCommandOrder(string pathName ,out commandOrderXmlData data ,out PrintCH_Settings resPrintChSettings, out CONFIGXML resConfigXml) {
			// Each array holds one section serialized to XML bytes; a section missing from the
			// order leaves its array empty, and InsertCommandOrderData writes no row for an empty
			// array.
			byte[] insertdata1;		// 注文情報
			byte[] insertdata2;		// プリントCH設定情報
			byte[] insertdata3;		// 顧客情報
			byte[] insertdata4;		// プライスリスト情報
			byte[] insertdata5;		// コンフィグ情報
			// When the file does not exist, orderinfo and Info keep their defaults and are still
			// passed to DeleteExsistOrderData, the inserts and the return at the end.
			NHF_Plus_Order_Info orderinfo = new NHF_Plus_Order_Info();
			Order_Info Info = new Order_Info();
			
			CCommonLog.dbLog.LogToMemory(CCommonLog.LOG_LEVEL_DEBUG, string.Format("saveCommandOrder() Start : {0}", pathName));

			// data is created before the file check so the out parameter is assigned on every
			// path, including a missing file.
			data = new commandOrderXmlData();

			if(File.Exists( pathName ) == true) {
				XmlAccess.XMLFile2Struct<NHF_Plus_Order_Info>(pathName, out orderinfo);

				// An exception anywhere in this normalization block is logged and processing goes
				// on with whatever changes were already made.
				try {
					if (0 < orderinfo.m_VPrintCH_Settings.Count)
					{
						// When the first print channel lists no line counts, a single entry of 2
						// is added, so the stored settings and resPrintChSettings carry at least
						// one.
						if (0 == orderinfo.m_VPrintCH_Settings[0].m_FPrint_Setting.m_VCvpNumberOfLines.Count)
						{
							orderinfo.m_VPrintCH_Settings[0].m_FPrint_Setting.m_VCvpNumberOfLines.Add(2);
						}
					}

					{
						if(0 < orderinfo.m_VMediaOut_Info.Count)
						{
							// The checks below run only when media output is on and the requested
							// repeat count equals the done count and is above zero, e.g. requested
							// 2 and done 2.
							if(1 == orderinfo.m_VMediaOut_Info[0].m_FOutMediaSw)
							{
								uint reqReptNum	= 0;
								uint doReptNum = 0;

								if(0 < orderinfo.m_VMediaOut_Info[0].m_VOutMediaRept.Count)
								{
									reqReptNum = orderinfo.m_VMediaOut_Info[0].m_VOutMediaRept[0];
								}
								if(0 < orderinfo.m_VMediaOut_Info[0].m_VOutMediaReptDone.Count)
								{
									doReptNum = orderinfo.m_VMediaOut_Info[0].m_VOutMediaReptDone[0];
								}

								if((reqReptNum == doReptNum) && (0 < reqReptNum))
								{
									// Net effect of this and the next check: media output ends at
									// 0 only when a label entry exists with its switch at 0 and no
									// pricing sheet entry has its switch at 1; with no label entry
									// it stays 1.
									if((0 < orderinfo.m_VMediaOut_Info[0].m_VLabel_Info.Count)
									&& (0 == orderinfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_FOutLabelSw))
									{
										// フィルムラベル印刷しか指定されていないのにメディア周回数が一致してしまっている場合は、
										// このタイミングで「m_FOutMediaSw」を0にする。
										orderinfo.m_VMediaOut_Info[0].m_FOutMediaSw = 0;
									}

									// 印刷不要の場合にも当該ケースがあるので印刷/メディア出力：なしにした場合も実施しておく。
									if((0 == orderinfo.m_VMediaOut_Info[0].m_FOutMediaSw)
									&& (0 < orderinfo.m_VPrintCH_Settings[0].m_VPricingSheetPrintSetting.Count)
									&& (1 == orderinfo.m_VPrintCH_Settings[0].m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw))
									{
										orderinfo.m_VMediaOut_Info[0].m_FOutMediaSw = 1;
									}
								}
							}
						}
					}

					// The first operation value is forced to 0 before anything reads or stores it,
					// so both data.Order_Operation and the stored Order_Info carry 0 in EZSM mode.
					if(RunningMode.IsEZSMMode())
					{// EZSMでは必ず診断モードを非実施にする。
						if(0 < orderinfo.m_VOrder_Operation.Count)
						{
							orderinfo.m_VOrder_Operation[0] = 0;
						}
					}
				}
				catch (Exception e0)
				{
					CCommonLog.dbLog.LogToMemory(CCommonLog.LOG_LEVEL_ERROR, "saveCommandOrder()_1 : " + e0.Message + " : " + e0.GetType().ToString());
					CCommonLog.putLogStackTrace(CCommonLog.dbLog, e0.StackTrace);
				}

				// 注文情報をローカルフォルダに保存する。
				string tmpDir = ".." + Path.DirectorySeparatorChar
							  + "tmp" + Path.DirectorySeparatorChar + orderinfo.m_FOrder_ID
							  + Path.DirectorySeparatorChar + "NHF_Plus";
				// The copy target is ..\tmp\<Order_ID>\NHF_Plus relative to the working directory;
				// an Order_ID that resolves outside ..\tmp fails the check, and the
				// InvalidDataException leaves this method before any database delete or insert.
				if (!IsPathUnderFolder(tmpDir, ".." + Path.DirectorySeparatorChar + "tmp"))
				{
					throw new InvalidDataException(string.Format("Order_ID does not name a folder under tmp : {0}", orderinfo.m_FOrder_ID));
				}
				Directory.CreateDirectory(tmpDir);
				// An existing command_order.xml is overwritten, and data.commandOrderXmlPath
				// points at the copy, not at pathName.
				File.Copy( pathName, tmpDir + Path.DirectorySeparatorChar + "command_order.xml", true );
				data.commandOrderXmlPath = tmpDir + Path.DirectorySeparatorChar + "command_order.xml";

				// Photobook overrides run before the print channel is serialized below, so they
				// end up in insertdata2 and in resPrintChSettings.
				if( 0 < orderinfo.m_VCT_Order_Info.Count )
				{// フォトブック情報有り
					if( 0 < orderinfo.m_VCT_Order_Info[0].m_VCT_Order_Folder.Count )
					{// フォトブックのICSファイルパスの共有フォルダ
						data.CT_Order_Folder = orderinfo.m_VCT_Order_Info[0].m_VCT_Order_Folder[0];
					}
					// A CT order counts as correct only when it carries an INI path; then print,
					// index print and label index output are forced off and media output is forced
					// on, both in the print channel and in the media out info.
					if( 0 < orderinfo.m_VCT_Order_Info[0].m_VCT_Order_Info_INI_Path.Count )
					{// 正常なCTの注文
						data.IsPhotoBookCorrectOrder = true;
						data.CT_Order_Info_INI_Path  = orderinfo.m_VCT_Order_Info[0].m_VCT_Order_Info_INI_Path[0];
						if (0 < orderinfo.m_VPrintCH_Settings.Count)
						{// 印刷情報有り
							orderinfo.m_VPrintCH_Settings[0].m_FPrint_Setting.m_FOutPrintSw = 0;			// 印刷の禁止
							orderinfo.m_VPrintCH_Settings[0].m_FIndex_Print_Setting.m_FOutIndexSw = 0;		// インデックス印刷の禁止
							orderinfo.m_VPrintCH_Settings[0].m_FOutput_Media_Setting.m_FOutMediaSw = 1;
							orderinfo.m_VPrintCH_Settings[0].m_FOutput_Media_Setting.m_FLabelIndexSw = 0;	// ラベル印刷の禁止

							if (0 < orderinfo.m_VMediaOut_Info.Count)
							{// 紙取り情報有り
								orderinfo.m_VMediaOut_Info[0].m_FOutMediaSw = 1;							// 紙取り処理を行う
								// (注)現状フォトブック時は全て紙取りして段取り終了していましている為、
								//    紙取り時はフィルムラベル出力をキャンセルする必要がある。
								//    →したがって、仮にm_VLavelInfoのm_FOutLabelSwの値に1が入っていた場合は0に変更する。
								if( 0 < orderinfo.m_VMediaOut_Info[0].m_VLabel_Info.Count )
								{
									orderinfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_FOutLabelSw = 0;		// ラベル印刷の禁止
								}

								// Vp2ドライバに「0」を指定すると、使用している光学ケースの処理切り替えを
								// チェック無しにして次回以降チェックが必要なときにチェックが掛からなくなってしまう障害対応
								if( 0 < orderinfo.m_VMediaOut_Info[0].m_VOutMeidaLaunch.Count )
								{
									orderinfo.m_VMediaOut_Info[0].m_VOutMeidaLaunch[0] = 1;
								}
							}

							if(0 < orderinfo.m_VPrintCH_Settings[0].m_VPricingSheetPrintSetting.Count )
							{// フォトブックの場合、プライシングシートの印刷しない。
								orderinfo.m_VPrintCH_Settings[0].m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw = 0;	// プライシングシートの印刷の禁止
							}
						}
					}
					else
					{// 注文が正常ではない場合はすべての情報が入ってきていない。
						// When CT info is missing entirely, IsPhotoBookCorrectOrder is not
						// assigned here; it is set to false only for CT info without an INI path.
						data.IsPhotoBookCorrectOrder = false;
					}
				}

				// These values are read after the normalization and photobook overrides above, so
				// data reflects the adjusted switches.
				if (0 < orderinfo.m_VMediaOut_Info.Count)
				{// 紙取り情報有り
					data.OutMediaSW = orderinfo.m_VMediaOut_Info[0].m_FOutMediaSw;
					if (1 == orderinfo.m_VMediaOut_Info[0].m_FOutMediaSw)
					{// 紙取りする
						if( 0 < orderinfo.m_VMediaOut_Info[0].m_VOutMediaRept.Count )
						{
							data.OutMediaRept = orderinfo.m_VMediaOut_Info[0].m_VOutMediaRept[0];
						}
						if( 0 < orderinfo.m_VMediaOut_Info[0].m_VOutMediaServiceName.Count )
						{
							data.OutMediaServiceName = orderinfo.m_VMediaOut_Info[0].m_VOutMediaServiceName[0];
						}
						if( 0 < orderinfo.m_VMediaOut_Info[0].m_VOutMeidaLaunch.Count )
						{
							data.OutMediaLaunch = orderinfo.m_VMediaOut_Info[0].m_VOutMeidaLaunch[0];
						}
						else
						{// タグ内容がNULLだった時
							data.OutMediaLaunch = 1;
						}
						// There is no lower bound here: requested 0 and done 0 also set
						// OutCTMediaSW, unlike the earlier check that needs a count above zero.
						if( (0 < orderinfo.m_VMediaOut_Info[0].m_VOutMediaRept.Count) &&
							(0 < orderinfo.m_VMediaOut_Info[0].m_VOutMediaReptDone.Count) &&
							(orderinfo.m_VMediaOut_Info[0].m_VOutMediaRept[0] == orderinfo.m_VMediaOut_Info[0].m_VOutMediaReptDone[0])
						  )
						{
							data.OutCTMediaSW = true;
						}
					}
				}

				if (0 < orderinfo.m_VPrintCH_Settings.Count)
				{// 印刷情報有り
					// Only the first print channel is serialized and stored, after all overrides
					// made to it above.
					XmlAccess.XMLStruct2Mem<PrintCH_Settings>( orderinfo.m_VPrintCH_Settings[0], out insertdata2);
					data.PrintChNo	= orderinfo.m_VPrintCH_Settings[0].m_FPrintChNo;
					data.Printtype	= orderinfo.m_VPrintCH_Settings[0].m_FPrinttype;
					if (0 < orderinfo.m_VPrintCH_Settings[0].m_VPricingSheetPrintSetting.Count)
					{
						data.PriceSystem = orderinfo.m_VPrintCH_Settings[0].m_VPricingSheetPrintSetting[0].m_FPriceSystem;
					}
					data.OutPrintSW = orderinfo.m_VPrintCH_Settings[0].m_FPrint_Setting.m_FOutPrintSw;
					data.OutIndexSW = orderinfo.m_VPrintCH_Settings[0].m_FIndex_Print_Setting.m_FOutIndexSw;
					data.OcPriorityType = orderinfo.m_VPrintCH_Settings[0].m_FPrint_Setting.m_FOcPriorityType;

					if (0 < orderinfo.m_VPrintCH_Settings[0].m_VPrinterEx_Setting.Count &&
						 0 < orderinfo.m_VPrintCH_Settings[0].m_VPrinterEx_Setting[0].m_VPrinterEx_Path.Count)
					{//Ex_Printerフォルダが送られてきた場合orderIdの下にコピーする  
						// The Ex_Printer folder, named relative to the settings path, is copied
						// with overwrite into <image folder>\<Order_ID>\Ex_Printer; only the
						// destination is checked, and a failed check throws out of this method
						// before any database write.
						var	srcDir  = CRegAcc.getSettingsPath()  + System.IO.Path.DirectorySeparatorChar
									+ orderinfo.m_VPrintCH_Settings[0].m_VPrinterEx_Setting[0].m_VPrinterEx_Path[0];

						var	dstDir  =  CCommonConfigXml.getImageFolderPath() + System.IO.Path.DirectorySeparatorChar
									+ orderinfo.m_FOrder_ID + System.IO.Path.DirectorySeparatorChar
									+ "Ex_Printer";

						if (!IsPathUnderFolder(dstDir, CCommonConfigXml.getImageFolderPath()))
						{
							throw new InvalidDataException(string.Format("Order_ID does not name a folder under the image folder : {0}", orderinfo.m_FOrder_ID));
						}

						FileSystem.CopyDirectory(srcDir, dstDir , true );
					}

					if (0 < orderinfo.m_VPrintCH_Settings[0].m_VOption_Setting.Count)
					{// デュープレックス印刷情報有り
						// Only a value of exactly 1 turns duplex on; any other value, or a missing
						// option entry, leaves it false, and Sorting falls back to 0 only when the
						// entry is missing.
						if (1 == orderinfo.m_VPrintCH_Settings[0].m_VOption_Setting[0].m_FDuplex_Printing)
						{//デュープレックス印刷する。
							data.IsDuplexPrinting = true;
						}
						else
						{//デュープレックス印刷しない。
							data.IsDuplexPrinting = false;							
						}
						data.Sorting = orderinfo.m_VPrintCH_Settings[0].m_VOption_Setting[0].m_FSorting;
					}
					else
					{//デュープレックス印刷情報なし
						data.IsDuplexPrinting = false;	//デフォルト値をセット
						data.Sorting = 0;				//デフォルト値をセット
                    }
				}
				else
				{// 印刷情報なし
					insertdata2 = new byte[0];
				}

				if (0 < orderinfo.m_VCustomer_Info.Count)
				{// 顧客情報有り
					XmlAccess.XMLStruct2Mem<Customer_Info>( orderinfo.m_VCustomer_Info[0], out insertdata3);
					data.CustomerName = orderinfo.m_VCustomer_Info[0].m_FName;
				}
				else
				{// 顧客情報なし
					insertdata3 = new byte[0];
					// tbl_order_info still gets a name value here, because InsertCommandOrderData
					// always writes CustomerName for that table.
					data.CustomerName = "no name";
				}

				if (0 < orderinfo.m_VPriceList_Info.Count)
				{// プライスリスト情報有り
					XmlAccess.XMLStruct2Mem<PriceList_Info>( orderinfo.m_VPriceList_Info[0], out insertdata4);
				}
				else
				{// プライスリスト情報なし
					insertdata4 = new byte[0];
				}

				if (0 < orderinfo.m_VCONFIGXML.Count)
				{// コンフィグ情報有り
					XmlAccess.XMLStruct2Mem<CONFIGXML>( orderinfo.m_VCONFIGXML[0], out insertdata5);
					data.Distribution_Unit = orderinfo.m_VCONFIGXML[0].m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FDistribution_Unit;
				}
				else
				{// コンフィグ情報なし
					insertdata5 = new byte[0];
				}
				// 受付注文情報を次工程の為、備忘録的に取っておく。
				Info.m_FOrder_ID			= orderinfo.m_FOrder_ID;
				// Info takes a subset of the order for tbl_order_info; the print channel, price
				// list and config sections are not copied and go to their own tables instead.
				Info.m_FOrder_No_Disp		= orderinfo.m_FOrder_No_Disp;
				Info.m_VSrc_Host_Name		= orderinfo.m_VSrc_Host_Name;
				Info.m_VSrc_Host_IP			= orderinfo.m_VSrc_Host_IP;
				Info.m_VSrc_Host_Type		= orderinfo.m_VSrc_Host_Type;
				Info.m_VReOrder_Count		= orderinfo.m_VReOrder_Count;
				Info.m_VAccept_Time			= orderinfo.m_VAccept_Time;
				Info.m_VComplete_Time		= orderinfo.m_VComplete_Time;
				Info.m_VMediaOut_Info		= orderinfo.m_VMediaOut_Info;
				Info.m_VPRINTERPROFILEINFOXML = orderinfo.m_VPRINTERPROFILEINFOXML;
				Info.m_VOrder_Operation		= orderinfo.m_VOrder_Operation;
				Info.m_VOrder_Memory		= orderinfo.m_VOrder_Memory;
				Info.m_VWG_Order_Info		= orderinfo.m_VWG_Order_Info;
				Info.m_VSrc_User_Name		= orderinfo.m_VSrc_User_Name;
				Info.m_VCustomer_Info		= orderinfo.m_VCustomer_Info;
				Info.m_VFAD_Order_Info		= orderinfo.m_VFAD_Order_Info;
				Info.m_VSortPrintTray		= orderinfo.m_VSortPrintTray;
				if( 0 < orderinfo.m_VSortPrintTray.Count )
				{// COがソート出力トレーNo.に値を指示してきていた場合
					data.SortPrintTray = orderinfo.m_VSortPrintTray[0];
				}
				else
				{// COがソート出力トレーNo.に値を指示してこない場合
					data.SortPrintTray = 0;
				}

				// DPOF fields are filled only when FAD order info is present; missing entries
				// leave the matching data fields unassigned.
				if (0 < orderinfo.m_VFAD_Order_Info.Count)
				{// DPOF情報有り
					if (0 < orderinfo.m_VFAD_Order_Info[0].m_VCID.Count)
					{
						data.DPOF_CID = orderinfo.m_VFAD_Order_Info[0].m_VCID[0];
					}
					if (0 < orderinfo.m_VFAD_Order_Info[0].m_VDivNum.Count)
					{
						data.DPOF_DivNum = orderinfo.m_VFAD_Order_Info[0].m_VDivNum[0];
					}
					if (0 < orderinfo.m_VFAD_Order_Info[0].m_VDivAll.Count)
					{
						data.DPOF_DivAll = orderinfo.m_VFAD_Order_Info[0].m_VDivAll[0];
					}
					data.DPOF_OrderID = orderinfo.m_FOrder_ID;
					if (0 < orderinfo.m_VFAD_Order_Info[0].m_VTel.Count)
					{
						data.USR_TEL	  = orderinfo.m_VFAD_Order_Info[0].m_VTel[0];
					}
					if (0 < orderinfo.m_VFAD_Order_Info[0].m_VAdr.Count)
					{
						data.USR_ADR	  = orderinfo.m_VFAD_Order_Info[0].m_VAdr[0];
					}
					if (0 < orderinfo.m_VFAD_Order_Info[0].m_VAdr.Count)
					{
						data.USR_ADR = orderinfo.m_VFAD_Order_Info[0].m_VAdr[0];
					}
					if (0 < orderinfo.m_VAccept_Time.Count)
					{
						data.ODR_Accept_Time = orderinfo.m_VAccept_Time[0];
					}
					if(0 < orderinfo.m_VFAD_Order_Info[0].m_VPay.Count)
					{
						data.USR_PAY = (uint)orderinfo.m_VFAD_Order_Info[0].m_VPay[0];
					}
				}

				// Ref_ID_Disp replaces a missing CID only when the scheduler is not installed, the
				// first host type is 0 and a Ref_ID_Disp entry exists.
				if( string.IsNullOrEmpty(data.DPOF_CID) )
				{//被写像CDに書き込めなかった場合の防御
					if( !StatusFileManagement.IsSchedulerInstalled() &&
						0   < orderinfo.m_VSrc_Host_Type.Count &&
						0x0 == orderinfo.m_VSrc_Host_Type[0]    &&
						0   < orderinfo.m_VRef_ID_Disp.Count )
					{
						data.DPOF_CID	  = orderinfo.m_VRef_ID_Disp[0];
						data.DPOF_OrderID = orderinfo.m_FOrder_ID;
					}
				}
				
				// Paper info has to be assigned before Info is serialized on the next line, or it
				// would be missing from tbl_order_info.
				Info.m_VOrder_Paper_Info	= orderinfo.m_VOrder_Paper_Info;

				XmlAccess.XMLStruct2Mem<Order_Info>( Info, out insertdata1);

				// Example outside controller media mode: OutMediaSW 1, OutPrintSW 0 and OutIndexSW
				// 0 give EzLabOutMediaSW 1, OutMediaSW 0, EzLabOutPrintSW 0 and OutPrintSW 1. In
				// controller media mode, OutMediaSW is kept and EzLabOutMediaSW is 0.
				if (RunningMode.IsEZLabMode()){
					if(CCommonConfigXml.IsControllerMediaMode()){
						data.EzLabOutMediaSW = 0;
					}else{
						data.EzLabOutMediaSW = data.OutMediaSW;
						data.OutMediaSW = 0;
					}
					data.EzLabOutPrintSW = data.OutPrintSW;
					if ((data.EzLabOutMediaSW == 1)&&
						(data.OutPrintSW == 0)&&
						(data.OutIndexSW == 0)){
						data.OutPrintSW = 1;
					}
				}

				if ( 0 < orderinfo.m_VSrc_Host_Name.Count)
				{
					data.Src_Host_Name			= orderinfo.m_VSrc_Host_Name[0];
				} else
				{// 入ってくる見込みが無いが念の為「UnKnown」としておく。
					data.Src_Host_Name = "UnKnown";
				}
				data.Order_No_Disp			= orderinfo.m_FOrder_No_Disp;
				if ( 0 < orderinfo.m_VRef_ID_Disp.Count)
				{
					data.m_strRefIdDisp		= orderinfo.m_VRef_ID_Disp[0];
				}
				if (0 < orderinfo.m_VPrintMenuNo.Count)
				{
					data.PrintMenuNo.Add(orderinfo.m_VPrintMenuNo[0]);
				}
				if (0 < orderinfo.m_VOrder_Operation.Count)
				{
					data.Order_Operation = orderinfo.m_VOrder_Operation[0];
				}
				if (0 < orderinfo.m_VOrder_Memory.Count)
				{
					data.Order_Memory = orderinfo.m_VOrder_Memory[0];
				}
				if (0 < orderinfo.m_VOrder_Register_Kind.Count)
				{
					data.Order_Register_Kind = orderinfo.m_VOrder_Register_Kind[0];
				}
				if (0 < orderinfo.m_VSorterNum.Count)
				{
					data.SorterNum = orderinfo.m_VSorterNum[0];
				}
				// WG fields are read only when WG order info exists; the ISO image handling below
				// also runs only in that case.
				if (0 < orderinfo.m_VWG_Order_Info.Count)
				{
					data.WGOrderType = orderinfo.m_VWG_Order_Info[0].m_FOrder_Type;
					if (0 < orderinfo.m_VWG_Order_Info[0].m_VWG_FilmDev_Print_Order_Info.Count)
					{
						if (0 < orderinfo.m_VWG_Order_Info[0].m_VWG_FilmDev_Print_Order_Info[0].m_VFilm_Type.Count)
						{
							data.WGFilmType = orderinfo.m_VWG_Order_Info[0].m_VWG_FilmDev_Print_Order_Info[0].m_VFilm_Type[0];
						}
					}
					if (0 < orderinfo.m_VWG_Order_Info[0].m_VWG_Kiosk_Internet_Order_Info.Count)
					{
						data.WGSubOrderNumber = orderinfo.m_VWG_Order_Info[0].m_VWG_Kiosk_Internet_Order_Info[0].m_FSub_Order_Number;
						data.WGTotalSubOrderNumber = orderinfo.m_VWG_Order_Info[0].m_VWG_Kiosk_Internet_Order_Info[0].m_FTotal_Sub_Order_Number;
						data.WGOrderRefID = orderinfo.m_VWG_Order_Info[0].m_VWG_Kiosk_Internet_Order_Info[0].m_FOrder_RefID;
					}
					// The stored judge mode number is cast straight to eAcquireItemJudgeMode.
					data.WGJudgeMode = (eAcquireItemJudgeMode)orderinfo.m_VWG_Order_Info[0].m_FWG_JudgeMode;

					// Stays empty unless the move below completes; a missing ISO file or any
					// failure caught below, including a failed path check, leaves it empty.
					data.ISODVDImagePath = string.Empty;
					try
					{
						if (0 < orderinfo.m_VWG_Order_Info.Count && 0 < orderinfo.m_VWG_Order_Info[0].m_VWG_DVD_Order_Info.Count) 
						{
							if (File.Exists(orderinfo.m_VWG_Order_Info[0].m_VWG_DVD_Order_Info[0].m_FISO_File_Path))
							{
								string strImagePath = CCommonConfigXml.getImageFolderPath() + Path.DirectorySeparatorChar + Info.m_FOrder_ID;

								// Unlike the other path checks in this method, this
								// InvalidDataException is caught by the handler below and only
								// logged.
								if (!IsPathUnderFolder(strImagePath, CCommonConfigXml.getImageFolderPath()))
								{
									throw new InvalidDataException(string.Format("Order_ID does not name a folder under the image folder : {0}", Info.m_FOrder_ID));
								}

								if (!Directory.Exists(strImagePath))
								{
									Directory.CreateDirectory(strImagePath);
								}

								var	dstDir  = strImagePath + Path.DirectorySeparatorChar + "ISOImage";
								if (!Directory.Exists(dstDir))
								{
									Directory.CreateDirectory(dstDir);
								}
								var epath = dstDir + Path.DirectorySeparatorChar + Path.GetFileName(orderinfo.m_VWG_Order_Info[0].m_VWG_DVD_Order_Info[0].m_FISO_File_Path);
								// File.Move takes the file away from its source and throws if the
								// destination file already exists; that case lands in the handler
								// below with the switches unchanged.
								File.Move(orderinfo.m_VWG_Order_Info[0].m_VWG_DVD_Order_Info[0].m_FISO_File_Path, epath);


								data.ISODVDImagePath = epath;

								// A moved ISO image makes the order media output only. This runs
								// after the EZLab remapping above, so the caller sees OutMediaSW 1
								// even in EZLab mode.
								data.OutPrintSW = 0;
								data.OutIndexSW = 0;
								data.OutMediaSW = 1;
								if (0 < orderinfo.m_VMediaOut_Info.Count && 0 < orderinfo.m_VMediaOut_Info[0].m_VLabel_Info.Count)
								{
									orderinfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_FOutLabelSw = 0;
								}
							}
							else
							{
								CCommonLog.dbLog.LogToMemory(CCommonLog.LOG_LEVEL_WARNING, string.Format("saveCommandOrder()  ISO Image is not Exists   Path : {0}", orderinfo.m_VWG_Order_Info[0].m_VWG_DVD_Order_Info[0].m_FISO_File_Path));
							}
						}
					}
					catch (Exception e1)
					{
						CCommonLog.dbLog.LogToMemory(CCommonLog.LOG_LEVEL_ERROR, "saveCommandOrder() ISO Image move Exception");
						CCommonLog.dbLog.LogToMemory(CCommonLog.LOG_LEVEL_ERROR, string.Format("MESSAGE : {0}", e1.Message));
						CCommonLog.dbLog.LogToMemory(CCommonLog.LOG_LEVEL_ERROR, string.Format("TYPE : {0}", e1.GetType()));
						CCommonLog.putLogStackTrace(CCommonLog.dbLog, e1.StackTrace);
					}
				}
			}
			else
			{
				// With no file, every section is empty, so none of the inserts below writes a row.
				insertdata1 = new byte[0];
				insertdata2 = new byte[0];
				insertdata3 = new byte[0];
				insertdata4 = new byte[0];
				insertdata5 = new byte[0];
			}

			// 注文データを毎回記入情報テーブルへ入れる前に今回の情報と同じ情報がDBに入っていないかをチェックして
			// 登録済みの場合は登録済みの情報を先に削除しておく。
			DeleteExsistOrderData( orderinfo.m_FOrder_ID );

			// 注文情報
			InsertCommandOrderData("tbl_order_info",				Info.m_FOrder_ID
								  ,data.Order_No_Disp				,data.CustomerName	,insertdata1);
			// wgpos情報（プリントの1/0のチェックで中身なし空注文を省く）
			if (insertdata1.Length > 0)
			{
				// DeleteExsistOrderData has already cleared the rows for this Order_ID. The wgpos
				// row is written only when an Order_Info section was serialized, which happens
				// only when the file existed. Its four values are Order_ID, display number, source
				// host name and WG order reference, with each null replaced by an empty string.
				var sb0 = new StringBuilder();
				                                  
				sb0.Append("insert into tbl_order_info_wgpos values('" + m_DB.addYen(Info.m_FOrder_ID ?? string.Empty) + "',");
				sb0.Append("'" + m_DB.addYen(data.Order_No_Disp ?? string.Empty) + "',");
				sb0.Append("'" + m_DB.addYen(data.Src_Host_Name ?? string.Empty) + "',");
				sb0.Append("'" + m_DB.addYen(data.WGOrderRefID ?? string.Empty) + "')");
				m_DB.ExecuteNonQuery(sb0.ToString());
			}
			// プリントCH設定情報
			InsertCommandOrderData("tbl_print_ch_settings"	,Info.m_FOrder_ID
								  ,data.Order_No_Disp		,		""			,insertdata2);
			// 顧客情報
			InsertCommandOrderData("tbl_customer_Info"		,Info.m_FOrder_ID
								  ,data.Order_No_Disp		,		""			,insertdata3);
			// プライスリスト情報
			InsertCommandOrderData("tbl_pricelist_info"		,Info.m_FOrder_ID
								  ,data.Order_No_Disp		,		""			,insertdata4);
			// コンフィグ情報
			InsertCommandOrderData("tbl_configxml"			,Info.m_FOrder_ID
								  ,data.Order_No_Disp		,		""			,insertdata5);

			// resConfigXml is made by serializing the config section and reading the bytes back,
			// so the caller gets a new object built from the same XML that was stored; insertdata5
			// is only a buffer here, since all inserts have run.
			if (0 < orderinfo.m_VCONFIGXML.Count)
			{// コンフィグ情報有り
				XmlAccess.XMLStruct2Mem<CONFIGXML>( orderinfo.m_VCONFIGXML[0], out insertdata5);
				XmlAccess.XMLMem2Struct<CONFIGXML>( insertdata5, out resConfigXml);
			}
			else
			{// コンフィグ情報なし
				resConfigXml = new CONFIGXML();
			}

			if (0 < orderinfo.m_VPrintCH_Settings.Count)
			{// 印刷情報有り
				// The same round trip for the print channel; nothing changes the channel after its
				// earlier serialization, so this matches the tbl_print_ch_settings row.
				XmlAccess.XMLStruct2Mem<PrintCH_Settings>( orderinfo.m_VPrintCH_Settings[0], out insertdata2 );
				XmlAccess.XMLMem2Struct<PrintCH_Settings>( insertdata2, out resPrintChSettings );
			}
			else
			{// 印刷情報なし
				resPrintChSettings = new PrintCH_Settings();
			}

			// With a missing file, this is the Order_ID of a default Order_Info, not a value read
			// from any file.
			return Info.m_FOrder_ID;
		}

		/// <summary>
		/// 注文データを指定されたテーブルへ登録する。
		/// </summary>
		/// <param name="tableName">テーブル名</param>
		/// <param name="Order_ID">注文ID</param>
		/// <param name="Order_No_Disp">表示用注文番号</param>
		/// <param name="CustomerName">顧客名（tbl_order_info 以外では空の場合は登録しない）</param>
		/// <param name="insertData">登録データ</param>
		public void InsertCommandOrderData(string tableName	 , string  Order_ID, string	 Order_No_Disp ,
										   string CustomerName, byte[] insertData)
		{
			// An empty array writes nothing; this is how absent sections and a missing order file
			// skip their tables.
			if(0 < insertData.Length)
			{
				StringBuilder sb = new StringBuilder();
				string hostip = getIpAddress();

				// Values are positional with no column list, so their count must match the table:
				// e.g. tbl_order_info gets 7 values, while tbl_customer_Info with an empty name
				// gets 6.
				sb.Append("insert into " + tableName + " values('" + m_DB.addYen(Order_ID ?? string.Empty) + "',");
				sb.Append("'" + m_DB.addYen(Order_No_Disp ?? string.Empty) + "',");
				// The address from getIpAddress is written as an inet typed literal.
				sb.Append("inet'" + hostip + "',");
				// tbl_order_info has the Name column, so it always gets a value there
				if(CustomerName != string.Empty || string.Equals(tableName, "tbl_order_info", StringComparison.OrdinalIgnoreCase))
				{
					sb.Append("'" + m_DB.addYen(CustomerName) + "',");
				}
				// The section's XML bytes are decoded as UTF-8 and stored as text.
				sb.Append("'" + m_DB.addYen(System.Text.Encoding.UTF8.GetString(insertData)) + "',");

				sb.Append("'now','now')");
				m_DB.ExecuteNonQuery(sb.ToString());
			}
		}

		/// <summary>
		/// 複写注文実行時に重複データ保存されるをを防ぐ為に既存で登録されている同じ注文IDのデータを先に削除しておく。
		/// </summary>
		/// <param name="Order_ID">注文ID</param>
		public void DeleteExsistOrderData(string Order_ID) {
			string resOrder_ID;

			// No rows and no folders are touched unless selectOrderdata finds the Order_ID; its
			// out value is not used.
			if( true == selectOrderdata( Order_ID, out resOrder_ID ))
			{
				// Rows are removed from twelve tables, including tables this file never inserts
				// into, before any folder is touched.
				deleteTable( Order_ID , "tbl_APSFilm_Mag_Info" );
				deleteTable( Order_ID , "tbl_configxml" );
				deleteTable( Order_ID , "tbl_customer_Info" );
				deleteTable( Order_ID , "tbl_dpof_info" );
				deleteTable( Order_ID , "tbl_frame_info" );
				deleteTable( Order_ID , "tbl_ics" );
				deleteTable( Order_ID , "tbl_order_info" );
				deleteTable( Order_ID , "tbl_order_info_wgpos" );
				deleteTable( Order_ID , "tbl_piece_info" );
				deleteTable( Order_ID , "tbl_pricelist_info" );
				deleteTable( Order_ID , "tbl_print_ch_settings" );
				deleteTable( Order_ID , "tbl_scanning_info" );

				// 該当のテーブルを削除する前に、tbl_order_info 内の注文IDを基に、
				// 該当フォルダ（Image、FullScanImage、tmp）内に残っているイメージをいったん削除する。
				string tmpPath1 = CCommonConfigXml.getImageFolderPath()	 + Path.DirectorySeparatorChar + Order_ID;
				string tmpPath2 = CCommonConfigXml.getFullScanImageFolderPath() + Path.DirectorySeparatorChar + Order_ID;
				// This one is resolved against the working directory rather than a configured
				// folder.
				string tmpPath3 = Path.GetFullPath(@"..\tmp\" + Order_ID);

				// If any of the three paths leaves its base folder, the method logs a warning and
				// returns with the table rows already deleted and all folders left as they are.
				if( !IsPathUnderFolder(tmpPath1, CCommonConfigXml.getImageFolderPath()) ||
					!IsPathUnderFolder(tmpPath2, CCommonConfigXml.getFullScanImageFolderPath()) ||
					!IsPathUnderFolder(tmpPath3, @"..\tmp") )
				{
					CCommonLog.dbLog.LogToMemory(CCommonLog.LOG_LEVEL_WARNING, "DeleteExsistOrderData() : Order_ID does not name a folder under the base folders : " + Order_ID);
					return;
				}

				// Each folder is deleted in its own try, and failures are logged at debug level.
				// The finally recreates the folder, so all three exist after this method and are
				// empty when the delete worked.
				try
				{
					if( Directory.Exists(tmpPath1) )
					{
						// The disk size update runs only when the image folder exists, and before
						// it is deleted.
						CDiskManagement.UpdateTotalFileSize(Order_ID, true, 0);
						Directory.Delete(tmpPath1, true);
					}
				}
				catch (Exception ex)
				{
					CCommonLog.dbLog.LogToMemory(CCommonLog.LOG_LEVEL_DEBUG, "saveCommandOrder() : Directory.Delete(tmpPath1, true) : " + ex.Message + " : " + ex.GetType().ToString());
					CCommonLog.putLogStackTrace(CCommonLog.dbLog, ex.StackTrace);
				}
				finally { Directory.CreateDirectory(tmpPath1); }

				try
				{
					// There is no Exists check here: a missing folder throws, the exception is
					// logged, and the finally then creates the folder.
					Directory.Delete(tmpPath2, true);
				}
				catch (Exception ex)
				{
					CCommonLog.dbLog.LogToMemory(CCommonLog.LOG_LEVEL_DEBUG, "saveCommandOrder() : Directory.Delete(tmpPath2, true) : " + ex.Message + " : " + ex.GetType().ToString());
					CCommonLog.putLogStackTrace(CCommonLog.dbLog, ex.StackTrace);
				}
				finally { Directory.CreateDirectory(tmpPath2); }

				try
				{
					Directory.Delete(tmpPath3, true);
				}
				catch (Exception ex)
				{
					CCommonLog.dbLog.LogToMemory(CCommonLog.LOG_LEVEL_DEBUG, "saveCommandOrder() : Directory.Delete(tmpPath3, true) : " + ex.Message + " : " + ex.GetType().ToString());
					CCommonLog.putLogStackTrace( CCommonLog.dbLog, ex.StackTrace );
				}
				finally { Directory.CreateDirectory(tmpPath3); }
			}
		}

		/// <summary>
		/// 指定パスが基準フォルダ配下を指しているかを判定する。
		/// </summary>
		private static bool IsPathUnderFolder(string path, string baseDir)
		{
			// The separator is added before resolving so that root ends in one. A sibling such as
			// tmp2 then does not match tmp\, and the base itself is rejected because the full path
			// must be strictly longer. Example: base ..\tmp and path ..\tmp\A\NHF_Plus pass, with
			// case ignored.
			string root = Path.GetFullPath(baseDir + Path.DirectorySeparatorChar);
			string full = Path.GetFullPath(path);
			return full.Length > root.Length && full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
		}
		#endregion
	}
}
