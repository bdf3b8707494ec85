/*
 * Part of the printer output device class: it deletes leftover image files from an output folder,
 * handles the output module's end reply (message A007) in normal and EZSM modes, writes the paper
 * settings of one multi-output printer into a job's ini file, and counts the prints still waiting
 * for a printer. Both A007 callbacks turn the received buffer into an NQA2XML_A007 and set EndFlag
 * when the result is 0. The normal-mode callback also queues the result on m_queBuffer, while the
 * EZSM callback marks matching MultiPrnInf entries instead. SetPrinterInformation reads
 * MultiPrnInf and fills JobInf, and GetRemainingPrints reads JobInfList under a lock on that list.
 */
using System;
using System.Drawing.Printing;
using System.Windows;
using System.IO;
using System.Diagnostics;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.COMMON.LOG;
namespace ZENROTIX.OutDeviceIf
{
	////////////////////////////////////////////////////////////////////////////////
	//	概要：印刷デバイスクラス
	////////////////////////////////////////////////////////////////////////////////
	public partial class OutDevice4TalmevexPrinter:OutDeviceIf {

		#region 出力フォルダに残った印刷に使われない画像ファイルを削除する処理
		/// <summary>
		/// 出力フォルダに残った印刷に使われない画像ファイルを削除する処理
		/// </summary>
		/// <param name="path">
		/// 画像ファイルがあるパス
		/// </param>
		private void deleteImageFile(string path){
			// Each extension gets its own outer try, so a failed search for one pattern still lets
			// the jpg and raw passes run; the search also covers every subfolder.
			try{
				//----画像(bmp)ファイルの検索と削除----//
				string[] bmpFileEntry = System.IO.Directory.GetFiles(path, "*.bmp", System.IO.SearchOption.AllDirectories);
				if(bmpFileEntry.Length > 0){
					for(int count=0; count<bmpFileEntry.Length; count++) {
						// A file that cannot be deleted is logged and skipped, and the loop goes
						// on with the next file.
						try{
							System.IO.File.Delete(bmpFileEntry[count]);
						}catch(Exception ex){
							CCommonLog.outimagelog.LogToMemory(0 , "[A006 Rcv    ]deleteImageFile(bmp_1) Exception : " + ex.Message + " : " + ex.GetType().ToString());
							CCommonLog.putLogStackTrace(CCommonLog.outimagelog , ex.StackTrace);
							CCommonLog.outimagelog.FileOut();
						}
					}
				}
			}catch(Exception exb){
				// Reached when the search itself throws, for example when the path does not exist;
				// the log is flushed at once with FileOut.
				CCommonLog.outimagelog.LogToMemory(0 , "[A006 Rcv    ]deleteImageFile(bmp_2) Exception : " + exb.Message + " : " + exb.GetType().ToString());
				CCommonLog.putLogStackTrace(CCommonLog.outimagelog , exb.StackTrace);
				CCommonLog.outimagelog.FileOut();
			}

			// Same search-and-delete pass as for bmp, applied to jpg files.
			try{
				//----画像(jpg)ファイルの検索と削除----//
				string[] jpgFileEntry = System.IO.Directory.GetFiles(path, "*.jpg", System.IO.SearchOption.AllDirectories);
				if(jpgFileEntry.Length > 0){
					for(int count=0; count<jpgFileEntry.Length; count++) {
						try{
							System.IO.File.Delete(jpgFileEntry[count]);
						}catch(Exception ex){
							CCommonLog.outimagelog.LogToMemory(0 , "[A006 Rcv    ]deleteImageFile(bmp_1) Exception : " + ex.Message + " : " + ex.GetType().ToString());
							CCommonLog.putLogStackTrace(CCommonLog.outimagelog , ex.StackTrace);
							CCommonLog.outimagelog.FileOut();
						}
					}
				}
			}catch(Exception exb){
				CCommonLog.outimagelog.LogToMemory(0 , "[A006 Rcv    ]deleteImageFile(bmp_2) Exception : " + exb.Message + " : " + exb.GetType().ToString());
				CCommonLog.putLogStackTrace(CCommonLog.outimagelog , exb.StackTrace);
				CCommonLog.outimagelog.FileOut();
			}

			// Same pass again for raw files.
			try{
				//----画像(raw)ファイルの検索と削除----//
				string[] rawFileEntry = System.IO.Directory.GetFiles(path, "*.raw", System.IO.SearchOption.AllDirectories);
				if(rawFileEntry.Length > 0){
					for(int count=0; count<rawFileEntry.Length; count++) {
						try{
							System.IO.File.Delete(rawFileEntry[count]);
						}catch(Exception ex){
							CCommonLog.outimagelog.LogToMemory(0 , "[A006 Rcv    ]deleteImageFile(bmp_1) Exception : " + ex.Message + " : " + ex.GetType().ToString());
							CCommonLog.putLogStackTrace(CCommonLog.outimagelog , ex.StackTrace);
							CCommonLog.outimagelog.FileOut();
						}
					}
				}
			}catch(Exception exb){
				CCommonLog.outimagelog.LogToMemory(0 , "[A006 Rcv    ]deleteImageFile(bmp_2) Exception : " + exb.Message + " : " + exb.GetType().ToString());
				CCommonLog.putLogStackTrace(CCommonLog.outimagelog , exb.StackTrace);
				CCommonLog.outimagelog.FileOut();
			}
		}
		#endregion

		#region　プリント出力モジュール終了応答受信処理
		/// <summary>
		/// プリント出力モジュール終了応答受信処理               
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public int Callback0xA007(object obj) {	       
			try { 
				// In EZSM mode this handler does nothing and returns at once; Callback0xA007_EZSM
				// does the A007 handling for that mode.
				if(RunningMode.IsEZSMMode()) {
					return ( 1 );
				}
				NQA2XML_A007 aa007_t;				

				XmlAccess.XMLMem2Struct<NQA2XML_A007>(this.BufCopy(obj), out aa007_t);

				// Only result 0 counts as a finished module; any other code leaves EndFlag
				// unchanged but is still reported below.
				if(aa007_t.m_FIPC_Body_A007.m_FResult == 0) {
					this.EndFlag = true;
				}

				EventMessageResult result;
				result = new EventMessageResult();
				// The event carries the raw result code, so whoever reads m_queBuffer sees
				// failures as well as successes.
				result.MessageID = EvtMsg.TIMEOUT_WATING_RESPONCE_CLOSEEQUIP_PRINTER1;	
				result.Result = aa007_t.m_FIPC_Body_A007.m_FResult;	     
				m_queBuffer.EnqueueEvent(result);
				// The printer host is read from the first header and source-info entries; the
				// event is already queued if this read throws.
				CCommonLog.outimagelog.LogToMemory(3 , "[A007 Rcv    ]プリント出力モジュール終了応答受信(プリンタ:" + aa007_t.m_VIPC_Header_NQA[0].m_VSource_Info_NQA[0].m_Vhost[0] + ")");

			} catch(Exception ex) {
				// Any failure, including a buffer that does not deserialize, is logged and
				// flushed, and the caller still gets 1.
				CCommonLog.outimagelog.LogToMemory(0 , "Message reception failure(Callback0xA007)" + ex.Message + " : " + ex.GetType().ToString());
				CCommonLog.putLogStackTrace(CCommonLog.outimagelog , ex.StackTrace);
				CCommonLog.outimagelog.FileOut();
			}
			// The return value is 1 on every path.
			return ( 1 );
		}

		/// <summary>
		/// プリント出力モジュール終了応答受信処理               
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public int Callback0xA007_EZSM(object obj) {
			try {
				NQA2XML_A007 a007_t;

				XmlAccess.XMLMem2Struct<NQA2XML_A007>(this.BufCopy(obj), out a007_t);

				CCommonLog.outimagelog.LogToMemory(3 , "[A007 Rcv    ]プリント出力モジュール終了応答受信 開始(プリンタ:" + a007_t.m_VIPC_Header_NQA[0].m_VSource_Info_NQA[0].m_Vhost[0] + ")");
				// A non-zero result changes no state and is only logged.
				if(a007_t.m_FIPC_Body_A007.m_FResult == 0) {
					lock(this.MultiPrnInf) {
						if(this.MultiPrnInf != null) {
							for( int i = 0 ; i < this.MultiPrnInf.Length ; i++ ) {
								// Every entry whose IP equals the sender's host is marked with 4,
								// not just the first match.
								if(this.MultiPrnInf[i].IN_IpAddr == a007_t.m_VIPC_Header_NQA[0].m_VSource_Info_NQA[0].m_Vhost[0]) {
									this.MultiPrnInf[i].Out_Result = 4;
								}
							}
						}
					}
					this.EndFlag = true;
				}

				CCommonLog.outimagelog.LogToMemory(3 , "[A007 Rcv    ]プリント出力モジュール終了応答受信 終了(プリンタ:" + a007_t.m_VIPC_Header_NQA[0].m_VSource_Info_NQA[0].m_Vhost[0] + ")");

			} catch(Exception ex) {
				CCommonLog.outimagelog.LogToMemory(0 , "Message reception failure(Callback0xA007)" + ex.Message + " : " + ex.GetType().ToString());
				CCommonLog.putLogStackTrace(CCommonLog.outimagelog , ex.StackTrace);
				CCommonLog.outimagelog.FileOut();
			}
			return ( 1 );
		}
		#endregion

		#region プリンタ情報取得処理（マルチ出力機能によるprint.ini作成・修正処理）
		/// <summary>
		/// マルチ出力機能によるprint.ini作成・修正処理
		/// マルチ出力機能のために使用するプリンタ情報を取得し、
		/// プリンタ情報から各プリンタのprint.iniを作成・修正を行うために必要なjob情報を取得する。		
		/// </summary>
		/// <param name="index">index番号</param>
		/// <param name="startFilePath">出力先のjob（ＯＲＤＥＲ）フォルダ</param>
		/// <param name="printChStruct">印刷出力基本情報</param>
		/// <param name="IndexFlag">索引印刷有無</param>
		/// <param name="LabelIndexFlag">ラベル：角紙面印刷有無</param>
		/// <param name="MediaType">メディアタイプ</param>
		/// <param name="JobInf">ジョブ情報</param>
		private void SetPrinterInformation(int index, string startFilePath, PrintCH_Settings printChStruct, bool IndexFlag,
		                                                                            bool LabelIndexFlag, E_MEDIA_TYPE MediaType, JOB_INFO JobInf) {

			// Writes ini keys for each paper type this job uses into the Order section of the file
			// under startFilePath, and rebuilds JobInf.PCPaperList.
			ALLPRNXML all;
			Printers_Info target = null;

			XmlAccess.XMLFile2Struct<ALLPRNXML>( CRegAcc.getAllPrinterInfoPath() , out all );

			// The loop does not break, so when several printer entries share the IP, the last one
			// is used.
			for(int i = 0; i < all.m_VPrinters_Info.Count; i++) {
				if(MultiPrnInf[index].IN_IpAddr == all.m_VPrinters_Info[i].m_VIPAddress[0]) {
					target = all.m_VPrinters_Info[i];
				}
			}
			// With no matching printer, nothing is written and JobInf is left as it was.
			if(target == null) {
				return;
			}

			//機種情報を取得し、出力プリンタ情報にセットする
			if(printChStruct.m_FPrint_Setting.m_FPrint_C_Size.m_FVirHaba != 0) {
				JobInf.VirtualPaperWidthCSize.Add(printChStruct.m_FPrint_Setting.m_FPrint_C_Size.m_FVirHaba);
			}
			if(printChStruct.m_FPrint_Setting.m_FPrint_P_Size.m_FVirHaba != 0) {
				JobInf.VirtualPaperWidthPSize.Add(printChStruct.m_FPrint_Setting.m_FPrint_P_Size.m_FVirHaba);
			}
			if(printChStruct.m_FPrint_Setting.m_FPrint_H_Size.m_FVirHaba != 0) {
				JobInf.VirtualPaperWidthHSize.Add(printChStruct.m_FPrint_Setting.m_FPrint_H_Size.m_FVirHaba);
			}

			// These enum counters supply the ini key names; each used paper takes the current
			// value and then advances it.
			PAPER_WIDTH widthA = PAPER_WIDTH.PaperWidthA;
			PAPER_SURFACE surfaceA = PAPER_SURFACE.SurfaceA;
			PAPER_NAME nameA = PAPER_NAME.PaperNameA;
			PAPER_TYPE_NAME typeA = PAPER_TYPE_NAME.PaperTypeNameA;
			FEED feedA = FEED.FeedA;
			// The list is cleared so that it holds only the papers chosen in this call.
			JobInf.PCPaperList.Clear();
			for(int i = 0; i < printChStruct.m_FPaper_Setting.m_VPaper_Type.Count; i++) {
				//初期化
				string Width = widthA++.ToString();
				string Surface = surfaceA++.ToString();
				string Name = nameA++.ToString();
				string Type = typeA++.ToString();
				string Feed = feedA++.ToString();
				bool PaperUse = false;

				// A paper counts as used when its type number matches the C, P or H size setting.
				if(printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No == printChStruct.m_FPrint_Setting.m_FPrint_C_Size.m_FPaper_Type_No) {
					PaperUse = true;
				}
				if(printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No == printChStruct.m_FPrint_Setting.m_FPrint_P_Size.m_FPaper_Type_No) {
					PaperUse = true;
				}
				if(printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No == printChStruct.m_FPrint_Setting.m_FPrint_H_Size.m_FPaper_Type_No) {						
					PaperUse = true;
				}

				if(!PaperUse) {
					// When the first input media net attribute is E_Net_3_1, every paper type
					// counts as used.
					if(printChStruct.m_FInput_Media_Type.m_VInput_Media_NetAttribute.Count > 0 && printChStruct.m_FInput_Media_Type.m_VInput_Media_NetAttribute[0] == (uint)E_NET_NETIGITAL_Attribute.E_Net_3_1) {
						PaperUse = true;
					}
				}

				// Index papers (135, 240 and media) count only when index printing is on.
				if(IndexFlag){							
					if(printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No == printChStruct.m_FIndex_Print_Setting.m_FIndex_135.m_FPaper_Type_No) {
						PaperUse = true;
					} else if(printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No == printChStruct.m_FIndex_Print_Setting.m_FIndex_240.m_FPaper_Type_No) {
						PaperUse = true;
					} else if(printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No == printChStruct.m_FIndex_Print_Setting.m_FIndex_Media.m_FPaper_Type_No) {
						PaperUse = true;
					}
				}

				if(LabelIndexFlag){							
					if(printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No == printChStruct.m_FOutput_Media_Setting.m_FPaper_Type_No) {
						PaperUse = true;

					}
				}

				// The pricing sheet paper counts only when the first pricing setting has its
				// output switch set.
				if(printChStruct.m_VPricingSheetPrintSetting.Count >0) {
					if(printChStruct.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw != 0) {
						if(printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No == printChStruct.m_VPricingSheetPrintSetting[0].m_FPaper_Type_No) {
							PaperUse = true;									
						}
					}
				}

				// The counters are stepped back so unused papers leave no gaps: with papers 0, 1
				// and 2 where 1 is unused, paper 2 gets the second key names.
				if(!PaperUse) {
					widthA--;
					surfaceA--;
					nameA--;
					typeA--;
					feedA--;
					continue;
				}


				PAPER_LIST paper = new PAPER_LIST();
				// Width and surface are cast to int for the job's paper list.
				paper.width = ( int )( printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_FHaba );
				paper.surface = ( int )( printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_FMensitu );

				if(printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_VPaperName.Count>0) { 
					paper.paperName = printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_VPaperName[0];
				}

				JobInf.PCPaperList.Add(paper);

				// The width is divided by 10 and written with one decimal, so an m_FHaba of 1520
				// becomes "152.0".
				string paperWidth = string.Format("{0:0.0}", (printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_FHaba/10d));
				WriteIniFile("Order", Width, paperWidth, startFilePath);

				//----表面情報セット----//
				string paperSurface = printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_FMensitu.ToString();
				WriteIniFile("Order", Surface, paperSurface, startFilePath);

				//----GetPrimerAllInformationで取得した情報からメディア名を取得する。----//
				foreach(Paper_Info t in target.m_VPaper_Info) {
					if(printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_VPaperName.Count ==0) {
						return;
					}
					if(t.m_FPaperName == printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_VPaperName[0]) {
						// Sheet feed writes the Feed and Name keys; any other feed writes only the
						// Type key.
						if(t.m_FFeed == (uint)E_MEDIA_FEED_TYPE.E_Util_Printer_Media_Feed_Type_Sheet) {									
							WriteIniFile("Order", Feed, "Sheet", startFilePath);
							WriteIniFile("Order", Name, t.m_FPaperName, startFilePath);
							break;
						} else {
							//TFリーダーの場合（光沢・光沢.lusを判定する）
							if(CRegAcc.System == SYSTEM_MODE.DD) {
								if(t.m_VSurface.Count==0) {
									WriteIniFile("Order", Type, "Glossy" , startFilePath);
									break;
								} else if(t.m_VSurface[0] == ( uint )E_MEDIA_SURFACE_TYPE.E_Util_Printer_Media_Surface_Type_Lust) {
									WriteIniFile("Order", Type, "Luster" , startFilePath);
									break;
								} else {
									WriteIniFile("Order", Type, "Glossy" , startFilePath);
									break;
								}
							} else if(CRegAcc.System == SYSTEM_MODE.AP) {

								if(t.m_VKind.Count==0) {
									break;
								}
								WriteIniFile("Order", Type, t.m_VKind[0], startFilePath);
								break;
							}
						}
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// 未プリントコマ数から残コマ数を計算する処理
		/// </summary>
		/// <param name="ipAddress">印刷機のIPアドレス</param>
		/// <returns>未プリントコマ数から計算した残コマ数(両面印刷時は2コマで1枚)</returns>
		public uint GetRemainingPrints(string ipAddress) {

			// Totals the remaining prints over every job sent to this IP.
			uint RemainReps = 0;
			// The lock stops JobInfList from changing while the jobs are summed.
			lock(JobInfList) {
				try {
					for(int i = 0; i < JobInfList.Count; i++) {

						if(JobInfList[i].IPAddress == ipAddress) {
							uint Num = 0;

							// The job's total is the sum of the PrintRept counts over all of its
							// frames.
							for(int j = 0; j < JobInfList[i].KomaInfList.Count; j++) {
								Num += JobInfList[i].KomaInfList[j].PrtInf.PrintRept;
							}

							uint RemainNum = Num - JobInfList[i].PrintedNum;

							if(RemainNum > 0) {
								// Duplex prints two frames on one sheet and rounds up, so 5
								// remaining frames give 2 + 1 = 3.
								if(JobInfList[i].IsDuplexPrinting) {
									RemainReps += RemainNum / 2;
									if(RemainNum % 2 > 0) {
										RemainReps += 1;
									}
								} else {
									RemainReps += RemainNum;
								}
							}
							CCommonLog.outimagelog.LogToMemory(3, string.Format("[PRINT     ]  IP アドレス : {0}, JOB_ID : {4}, 未プリントコマ数 : {1}, 残コマ数 : {2}, IsDuplexPrinting : {3}", 	ipAddress,
																															RemainNum,
																															RemainReps,
																															JobInfList[i].IsDuplexPrinting,
																															JobInfList[i].Job_ID));
						}
					}

				} catch(Exception ex) {
					// On an exception the total summed so far is still returned.
					CCommonLog.outimagelog.LogToMemory(0 , "[PRINT    ]  Exception GetRemainingPrints()");
					CCommonLog.outimagelog.LogToMemory(0 , string.Format("[PRINT    ]  Message : {0}, Type : {1}",ex.Message, ex.GetType().ToString())); 
					CCommonLog.putLogStackTrace(CCommonLog.outimagelog , ex.StackTrace);
				}
			}
			return RemainReps;
		}

		private bool checkDuplexPrinting(int indexPrinter) {
			return false;
		}
	}
}
