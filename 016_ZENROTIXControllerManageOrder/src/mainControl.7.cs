/*
 * Computes the paper feed lengths a print job carries for index, label, price-sheet and test
 * prints, sets PostgreSQL to a known configuration and waits for its service at start-up, and
 * builds the worker threads that share the order queue. Length lookups follow one path: the print
 * channel settings name a paper type, GetResolutionByPrintCh picks its resolution, a GetPaperInfo
 * overload finds the paper in the all-printer data by custom machine type or by group, and
 * GetLengthMinMax reads the min and max length for that resolution. The PostgreSQL methods work
 * only on the registry, the data directory and the service. ThreadStart hands the
 * End...CALLBACKfunc methods to the workers it creates, and each callback marks one slot of
 * m_threadEndCallbackCheckTbl when its worker ends.
 */
using System;
using System.IO;
using System.Text;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using System.Threading;
using System.ServiceProcess;

using ZENROTIX.COMMON.LOG;
using ZENROTIX.DB.manageOrder;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.OperationScreen;
using ZENROTIX.NHFplus;
using ZENROTIX.Controller.TALMEVEXImgIFCs;
using ZENROTIX.OutImageCreate;
using ZENROTIX.OutDeviceIf;
using System.Collections;
using ZENROTIX.Controller.Common.XMLACC;
using Npgsql;

namespace ZENROTIX.Controller.ManageOrder
{
	public partial class MainControl
	{
		/// <summary>
		/// Sets length to the price-sheet paper length, then clamps it to the paper's min/max only
		/// when that paper feeds. length keeps the caller's value when there is no pricing-sheet
		/// setting or output is switched off (m_FOutPricingSheetSw 0). Only the first pricing-sheet
		/// setting is read. Example: sheet length 500, min 600, max 1000, feed 1 gives 600; the
		/// same values with feed 0 leave 500.
		/// </summary>
		public static void GetPriceSheetLength(Common.XMLACC.PrintCH_Settings printChSettings, ref uint length, tOrderData orderData)
		{
			if (printChSettings.m_VPricingSheetPrintSetting.Count > 0)
			{
				// プライスシートを出力しない場合
				if (printChSettings.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw == 0)
					return;

				// The length comes from the sheet's own format file; the min/max step below only
				// corrects it.
				length = OutImageCreate.Price.PriceSheet.PriceSheetIf.GetPaperLength(
						printChSettings.m_VPricingSheetPrintSetting[0].m_FPricingSheet, orderData.orderData.WGPromoPrint.FormatFile);
			}
			else
				return;

			// 最小、最大送り長さ取得
			uint paperLengthMin = 0;
			uint paperLengthMax = 0;
			// paperFeed stays 0 when the lookup fails, because GetPaperLengthMinMax writes feed
			// only on success, so a failed lookup leaves length unclamped instead of clamping it
			// to 0.
			int paperFeed = 0;

			if (printChSettings.m_VPricingSheetPrintSetting.Count > 0)
			{
				// The pricing sheet's own paper type number, not the channel's main paper, decides
				// which min/max apply.
				uint paperTypeNo = printChSettings.m_VPricingSheetPrintSetting[0].m_FPaper_Type_No;
				ALLPRNXML printerInfo = ALLPRNXMLMan.get();// 全プリンター情報
				if (false == GetPaperLengthMinMax(printChSettings, ref paperLengthMin, ref paperLengthMax, paperTypeNo, printerInfo, ref paperFeed))
				{
					CCommonLog.ctrCommonLog.LogToMemory((int)COMMON.LOG.CTalmevexLogCommon.NKCLOG_LEVEL.LOG_TERSE,"GetPriceSheetLength() 最小、最大送り長さ取得失敗");
				}
			}

			// 最小・最大補正
			if (paperFeed == 1)		// フィードする場合のみ
			{
                // Min is applied before max, so if min were above max the result would end at max.
                if (length < paperLengthMin)
                {
                    length = paperLengthMin;
                }
                if (paperLengthMax < length)
                {
                    length = paperLengthMax;
                }
			}
		}

		/// <summary>
		/// Scans every test-print result and, for each whose Job_ID equals JobID, reads its print
		/// info and sets length to the test print's total feed. With several matches the last one
		/// wins; with none, length keeps the caller's value. The test-print detail returned through
		/// sTP is not used here.
		/// </summary>
		public static void GetTestPrintLength(tWholeData wholeData, uint JobID, ref uint length, manageOrderData ManageOrderData, Common.XMLACC.Paper_Info paperData)
		{
			for (int ii = 0; ii < wholeData.ResultTestPrintImage.Count; ii++)
			{
				if (wholeData.ResultTestPrintImage[ii].Job_ID == JobID)
				{
					Common.XMLACC.Print_Info PrintInfo = new Common.XMLACC.Print_Info();
					ManageOrderData.selectPrintInfoToStruct(wholeData.ResultTestPrintImage[ii].Order_ID, wholeData.ResultTestPrintImage[ii].Piece_ID, (int)wholeData.ResultTestPrintImage[ii].Judge_No, 1, 1, ref PrintInfo);

					Collect.T_TEST_PRINT_INF sTP;
					length = (uint)Collect.GetTestPrintTotalFeed(PrintInfo, paperData, out sTP);
				}
			}
		}

		/// <summary>
		/// Fills the special-print length fields of StartJob from its own print channel settings
		/// (index min/max, label length, price-sheet length) and then logs all four.
		/// PriceSheetLength keeps whatever StartJob already held when price-sheet output is off,
		/// since GetPriceSheetLength returns early without writing it.
		/// </summary>
		public static void SetSpPrintPaperLength(ref OutDeviceIf.OutDeviceIf.T_START_JOB StartJob, tOrderData orderData, tWholeData wholeData, manageOrderData ManageOrderData)
		{
			MainControl.GetIndexPaperLengthMaxMin(StartJob.printChStruct, orderData, ref StartJob.IndexLengthMin, ref StartJob.IndexLengthMax, ManageOrderData);

			MainControl.GetLabelPaperLength(StartJob.printChStruct, orderData, ref StartJob.LabelIndexLength);

			MainControl.GetPriceSheetLength(StartJob.printChStruct, ref StartJob.PriceSheetLength, orderData);

			ZENROTIX.Controller.Common.CCommonLog.outimagelog.LogToMemory((int)CTalmevexLogCommon.NKCLOG_LEVEL.LOG_TERSE, string.Format("SetSpPrintPaperLength() Index Min : {0}, Max : {1},  Label Length : {2},  Price Length : {3}",
				StartJob.IndexLengthMin,StartJob.IndexLengthMax,StartJob.LabelIndexLength,StartJob.PriceSheetLength));
		}

		/// <summary>
		/// Reads min and max length for one resolution from a paper's resolution list and returns
		/// whether any entry was used. A resolution above 0 takes the matching entry; 0 takes the
		/// first entry. On false both refs keep their incoming values. Example: entries for 300 and
		/// 600 with resolution 600 give the second entry's min/max; resolution 0 gives the first
		/// entry's.
		/// </summary>
		private static bool GetLengthMinMax(ref uint paperLengthMin, ref uint paperLengthMax, uint resolution, Common.XMLACC.Paper_Info paperInfo)
		{
			bool Judge = false;
			if (resolution > 0)
			{
				// There is no break, so a duplicate resolution later in the list overrides an
				// earlier one.
				for (int kk = 0; kk < paperInfo.m_VResol_Info.Count; kk++)
				{
					if (paperInfo.m_VResol_Info[kk].m_FResolusion == resolution)
					{
						paperLengthMin = (uint)paperInfo.m_VResol_Info[kk].m_FLengthMin;
						paperLengthMax = (uint)paperInfo.m_VResol_Info[kk].m_FLengthMax;
						Judge = true;
					}
				}
			}
			else
			{
				if (paperInfo.m_VResol_Info.Count > 0)
				{
					paperLengthMin = (uint)paperInfo.m_VResol_Info[0].m_FLengthMin;
					paperLengthMax = (uint)paperInfo.m_VResol_Info[0].m_FLengthMax;
					Judge = true;
				}
			}
			return Judge;
		}

		/// <summary>
		/// Returns the resolution set for paperTypeNo in the channel's first print-quality setting,
		/// or 0 when there is no setting or no matching paper type; a later match overrides an
		/// earlier one. A 0 result makes GetLengthMinMax fall back to the first resolution entry.
		/// </summary>
		private static uint GetResolutionByPrintCh(Common.XMLACC.PrintCH_Settings printChSettings, uint paperTypeNo)
		{
			uint resolution = 0;
			if (printChSettings.m_FImage_Quality_Setting.m_VPrint_Quality_Setting.Count > 0)
			{
				for (int ii = 0; ii < printChSettings.m_FImage_Quality_Setting.m_VPrint_Quality_Setting[0].m_VPaper_Type_PQ.Count; ii++)
				{
					if (paperTypeNo == printChSettings.m_FImage_Quality_Setting.m_VPrint_Quality_Setting[0].m_VPaper_Type_PQ[ii].m_FPaper_Type_No)
					{
						resolution = printChSettings.m_FImage_Quality_Setting.m_VPrint_Quality_Setting[0].m_VPaper_Type_PQ[ii].m_FSetResolusion;
					}
				}
			}
			return resolution;
		}

		/// <summary>
		/// Finds a paper by name on the first printer whose first custom machine type name equals
		/// customName. A printer that matches by name but lacks the paper does not end the search;
		/// the next printer with that custom name is tried. paperInfo is written only on success.
		/// </summary>
		private static bool GetPaperInfo(ALLPRNXML allPrinterInfo, string paperName, string customName, ref Paper_Info paperInfo)
		{
			bool Judge = false;
			for (int ii = 0; ii < allPrinterInfo.m_VPrinters_Info.Count; ii++)
			{
				if (allPrinterInfo.m_VPrinters_Info[ii].m_VCustom_MachineTypeName.Count > 0
					&& allPrinterInfo.m_VPrinters_Info[ii].m_VCustom_MachineTypeName[0] == customName)
				{
					for (int jj = 0; jj < allPrinterInfo.m_VPrinters_Info[ii].m_VPaper_Info.Count; jj++)
					{
						if ((allPrinterInfo.m_VPrinters_Info[ii].m_VPaper_Info[jj].m_FPaperName) == paperName)
						{
							paperInfo = allPrinterInfo.m_VPrinters_Info[ii].m_VPaper_Info[jj];
							Judge = true;
							break;
						}
					}
					// Stops the printer loop once the paper is found, so the first printer holding
					// it wins.
					if (true == Judge)
					{
						break;
					}
				}
			}
			return Judge;
		}

		/// <summary>
		/// Finds a paper by name on a printer in the channel's paper group (first group name on
		/// both sides) that lists the wanted resolution. Both the printer's and the channel's group
		/// lists must be non-empty, or that printer is skipped.
		/// </summary>
		private static bool GetPaperInfo(Common.XMLACC.PrintCH_Settings printChSettings, ALLPRNXML allPrinterInfo, string paperName, ref Paper_Info paperInfo, uint resolution)
		{
			bool Judge = false;
			for (int ii = 0; ii < allPrinterInfo.m_VPrinters_Info.Count; ii++)
			{
				if (allPrinterInfo.m_VPrinters_Info[ii].m_VGroupName.Count > 0
					&& printChSettings.m_FPaper_Setting.m_VGroup_Name.Count > 0
					&& allPrinterInfo.m_VPrinters_Info[ii].m_VGroupName[0] == printChSettings.m_FPaper_Setting.m_VGroup_Name[0])
				{
					for (int jj = 0; jj < allPrinterInfo.m_VPrinters_Info[ii].m_VPaper_Info.Count; jj++)
					{
						if ((allPrinterInfo.m_VPrinters_Info[ii].m_VPaper_Info[jj].m_FPaperName) == paperName)
						{
							for (int kk = 0; kk < allPrinterInfo.m_VPrinters_Info[ii].m_VPaper_Info[jj].m_VResol_Info.Count; kk++)
							{
								// With resolution 0, the paper's first preset resolution takes its
								// place. The parameter is a copy, so the caller's value stays 0.
								// Once replaced, the new value stays for the rest of the search,
								// including other papers and printers.
								if(resolution == 0 && allPrinterInfo.m_VPrinters_Info[ii].m_VPaper_Info[jj].m_VSetResolusion.Count > 0)
								{
									resolution = (uint)allPrinterInfo.m_VPrinters_Info[ii].m_VPaper_Info[jj].m_VSetResolusion[0];
								}

								if (resolution == allPrinterInfo.m_VPrinters_Info[ii].m_VPaper_Info[jj].m_VResol_Info[kk].m_FResolusion)
								{
									paperInfo = allPrinterInfo.m_VPrinters_Info[ii].m_VPaper_Info[jj];
									Judge = true;
									// This break leaves only the resolution loop and the paper
									// loop goes on, so a later paper of the same name on the same
									// printer can overwrite paperInfo. Only the printer loop stops
									// on Judge.
									break;
								}
							}
						}
					}
					if (true == Judge)
					{
						break;
					}
				}
			}
			return Judge;
		}

		/// <summary>
		/// Returns IndexPrint.GetMaxIndexNum for the index layout that fits the piece: film input
		/// uses the 240 (APS) or 135 layout chosen by film code, and other media use the media
		/// layout with film code 0. The maxIndexNum argument is always overwritten. The piece needs
		/// at least one input media type and, for film, one scanning info.
		/// </summary>
		private static int GetMaxIndexNum(Common.XMLACC.PrintCH_Settings printChSettings, int maxIndexNum, CONFIGXML configXml, Piece_Info pieceInfo)
		{
			// A non-empty film attribute list marks the input as film. The same split is used in
			// GetIndexPaperTypeNo, so both read the same layout.
			if (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count != 0)
			{
				if (CheckFilmCode.FilmCodeAnalysis(pieceInfo.m_VScanning_Info[0].m_FFilm_Code) == FilmeType.film_APS_SIZE_FILM) // APS
				{
					maxIndexNum = ZENROTIX.OutImageCreate.IndexPrint.GetMaxIndexNum((int)printChSettings.m_FIndex_Print_Setting.m_FIndex_240.m_FIndex_ID, configXml, pieceInfo.m_VScanning_Info[0].m_FFilm_Code);
				}
				else
				{
					maxIndexNum = ZENROTIX.OutImageCreate.IndexPrint.GetMaxIndexNum((int)printChSettings.m_FIndex_Print_Setting.m_FIndex_135.m_FIndex_ID, configXml, pieceInfo.m_VScanning_Info[0].m_FFilm_Code);
				}
			}
			else
			{
				maxIndexNum = ZENROTIX.OutImageCreate.IndexPrint.GetMaxIndexNum((int)printChSettings.m_FIndex_Print_Setting.m_FIndex_Media.m_FIndex_ID, configXml, 0);
			}

			return maxIndexNum;
		}

		/// <summary>
		/// Walks the channel's paper types for one numbered paperTypeNo that has a paper name,
		/// finds that paper in the all-printer data, and returns its min/max length and feed flag.
		/// A type with a custom machine type name is looked up by that name; otherwise it is looked
		/// up by the channel's group and resolution. The first success sets feed and returns true.
		/// On false, feed and both lengths keep their incoming values.
		/// </summary>
		private static bool GetPaperLengthMinMax(Common.XMLACC.PrintCH_Settings printChSettings, ref uint paperLengthMin, ref uint paperLengthMax, uint paperTypeNo, ALLPRNXML allPrinterInfo ,ref int feed)
		{
			bool Judge = false;
			for (int ii = 0; ii < printChSettings.m_FPaper_Setting.m_VPaper_Type.Count; ii++)
			{
				if (printChSettings.m_FPaper_Setting.m_VPaper_Type[ii].m_FPaper_Type_No == paperTypeNo
					&& printChSettings.m_FPaper_Setting.m_VPaper_Type[ii].m_VPaperName.Count > 0)
				{
					// The resolution depends only on paperTypeNo, so each matching entry gets the
					// same value.
					uint resolution = GetResolutionByPrintCh(printChSettings, paperTypeNo);

					string paperName = printChSettings.m_FPaper_Setting.m_VPaper_Type[ii].m_VPaperName[0];
					if (printChSettings.m_FPaper_Setting.m_VPaper_Type[ii].m_VCustom_MachineTypeName.Count > 0)
					{
						string customName = printChSettings.m_FPaper_Setting.m_VPaper_Type[ii].m_VCustom_MachineTypeName[0];

						Paper_Info paperInfoCustom = new Paper_Info();
						if (true == GetPaperInfo(allPrinterInfo, paperName, customName, ref paperInfoCustom))
						{
							if (false == GetLengthMinMax(ref paperLengthMin, ref paperLengthMax, resolution, paperInfoCustom))
							{
								// continue tries the next paper-type entry with the same number;
								// min/max are unchanged because GetLengthMinMax wrote nothing.
								continue;
							}
							feed = paperInfoCustom.m_FFeed;
							Judge = true;
							break;
						}
					}
					else
					{
						Paper_Info paperInfo = new Paper_Info();
						if (true == GetPaperInfo(printChSettings, allPrinterInfo, paperName, ref paperInfo, resolution))
						{
							if (false == GetLengthMinMax(ref paperLengthMin, ref paperLengthMax, resolution, paperInfo))
							{
								continue;
							}
							feed = paperInfo.m_FFeed;
							Judge = true;
							break;
						}
					}
				}
			}
			return Judge;
		}

		/// <summary>
		/// Runs the same search as GetPaperLengthMinMax and also returns the paper width from
		/// m_FWide. A change to either method's lookup needs the same change in the other.
		/// </summary>
		private static bool GetPaperWidthAndLengthMinMax(Common.XMLACC.PrintCH_Settings printChSettings, ALLPRNXML allPrinterInfo, uint paperTypeNo, ref uint paperLengthMin, ref uint paperLengthMax, ref int paperW, ref int feed)
		{
			bool Judge = false;
			for (int ii = 0; ii < printChSettings.m_FPaper_Setting.m_VPaper_Type.Count; ii++)
			{
				if (printChSettings.m_FPaper_Setting.m_VPaper_Type[ii].m_FPaper_Type_No == paperTypeNo
						&& printChSettings.m_FPaper_Setting.m_VPaper_Type[ii].m_VPaperName.Count > 0)
				{
					uint resolution = GetResolutionByPrintCh(printChSettings, paperTypeNo);

					string paperName = printChSettings.m_FPaper_Setting.m_VPaper_Type[ii].m_VPaperName[0];
					if (printChSettings.m_FPaper_Setting.m_VPaper_Type[ii].m_VCustom_MachineTypeName.Count > 0)
					{
						string customName = printChSettings.m_FPaper_Setting.m_VPaper_Type[ii].m_VCustom_MachineTypeName[0];

						Paper_Info paperInfoCustom = new Paper_Info();
						if (true == GetPaperInfo(allPrinterInfo, paperName, customName, ref paperInfoCustom))
						{
							if (false == GetLengthMinMax(ref paperLengthMin, ref paperLengthMax, resolution, paperInfoCustom))
							{
								continue;
							}
							feed = paperInfoCustom.m_FFeed;
							paperW = paperInfoCustom.m_FWide;
							Judge = true;
							break;
						}
					}
					else
					{
						Paper_Info paperInfo = new Paper_Info();
						if (true == GetPaperInfo(printChSettings, allPrinterInfo, paperName, ref paperInfo, resolution))
						{
							if (false == GetLengthMinMax(ref paperLengthMin, ref paperLengthMax, resolution, paperInfo))
							{
								continue;
							}
							feed = paperInfo.m_FFeed;
							paperW = paperInfo.m_FWide;
							Judge = true;
							break;
						}
					}
				}
			}
			return Judge;
		}

		/// <summary>
		/// Chooses the index paper type number by the same film, APS and media split as
		/// GetMaxIndexNum. The initial 1 is overwritten in every branch.
		/// </summary>
		private static uint GetIndexPaperTypeNo(Common.XMLACC.PrintCH_Settings printChSettings, Piece_Info pieceInfo)
		{
			uint paperType = 1;

			if (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count != 0)
			{
				if (CheckFilmCode.FilmCodeAnalysis(pieceInfo.m_VScanning_Info[0].m_FFilm_Code) == FilmeType.film_APS_SIZE_FILM) // APS
				{
					paperType = printChSettings.m_FIndex_Print_Setting.m_FIndex_240.m_FPaper_Type_No;
				}
				else
				{
					paperType = printChSettings.m_FIndex_Print_Setting.m_FIndex_135.m_FPaper_Type_No;
				}
			}
			else
			{
				paperType = printChSettings.m_FIndex_Print_Setting.m_FIndex_Media.m_FPaper_Type_No;
			}

			return paperType;
		}

		/// <summary>
		/// Deletes PostgreSQL log files older than seven days and forces seven settings in
		/// postgresql.conf to fixed lines, keeping a .Bak copy of the previous file. The registry
		/// key under HKLM depends on the Windows version. If the key is missing, nothing happens.
		/// Any exception is logged and ends the method.
		/// </summary>
		private void setPostgresConfig()
		{
			//レジストリに書かれているパスとサービス名
			string reg_path = @"SOFTWARE\PostgreSQL\Services\pgsql-8.1";
			string reg_key = "Data Directory";
			OperatingSystem OSInfo = System.Environment.OSVersion;
			// Version 6.2 and later within major 6, and major 7 and above, use the 8.4 service
			// key; everything else, including non-NT platforms, keeps the 8.1 key. Example: 6.1
			// stays at 8.1, while 6.2 and 10.0 move to 8.4.
			if (OSInfo.Platform == PlatformID.Win32NT)
			{
				if (OSInfo.Version.Major == 6 && OSInfo.Version.Minor >= 2)
				{
					reg_path = @"SOFTWARE\PostgreSQL\Services\postgresql-8.4";
				}
				else if (OSInfo.Version.Major >= 7)
				{
					reg_path = @"SOFTWARE\PostgreSQL\Services\postgresql-8.4";
				}
			}


			try
			{
				bool isRestart = false;

				Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(reg_path);
				if (regKey != null)
				{
					#region 古いPostgreSQLログ削除
					DateTime dt = DateTime.Now;
					// The cut-off is seven days before now, compared with each file's last write
					// time.
					dt = dt.AddDays(-7);

					string logPath = (string)regKey.GetValue(reg_key) + @"\pg_log";
					System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(logPath);
					// GetFiles throws if pg_log is absent; the outer catch then skips the whole
					// configuration step below, not just the clean-up.
					System.IO.FileInfo[] files = di.GetFiles("*.log");
					for (int ii = 0; ii < files.Length; ii++)
					{
						if (files[ii].LastWriteTime < dt)
						{
							try
							{
								// A file that can't be deleted is logged and skipped, so the
								// remaining files are still tried.
								System.IO.File.Delete(files[ii].FullName);
							}
							catch (Exception ex)
							{
								m_OrderLog.LogToMemory((int)CTalmevexLogCommon.NKCLOG_LEVEL.LOG_ERROR, string.Format("Exception : {0} : {1}", ex.Message, ex.GetType().ToString()));
								CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
							}
						}
					}
					#endregion

					// The data directory value is read again here, and a trailing backslash is
					// ensured so file names can be appended.
					string dataPath = (string)regKey.GetValue(reg_key);
					//PostgreSQLのデータフォルダを取得
					if (!dataPath.EndsWith(@"\"))
					{
						dataPath += @"\";
					}

					string pgconf = dataPath + "postgresql.conf";
					string newconf = dataPath + "postgresql.talmevex";
					string backconf = dataPath + "postgresql.Bak";

					string appended_log_connections = @"log_connections = on            # TalnoVex change";
					string appended_log_disconnections = @"log_disconnections = on         # TalnoVex change";
					string appended_client_min_messages = @"client_min_messages = 'notice'  # TalnoVex change";
					string appended_log_min_messages = @"log_min_messages = 'notice'     # TalnoVex change";
					string appended_log_error_verbosity = @"log_error_verbosity = 'verbose' # TalnoVex change";
					string appended_autovacuum_naptime = @"autovacuum_naptime = 1800       # TalnoVex change";
					string appended_log_min_error_statement = @"log_min_error_statement = 'error' # TalnoVex change";

					// A line counts when it starts with the setting name, or with the name
					// commented out by a leading '#'. Lines with leading spaces are not matched
					// and stay as they are. Every matching line is replaced, so a setting present
					// twice is written twice.
					string[] set2 = System.IO.File.ReadAllLines(pgconf, Encoding.Default);
					for (int ii = 0; ii < set2.Length; ii++)
					{
						if (set2[ii].StartsWith("log_connections") || set2[ii].StartsWith("#log_connections"))
						{
							// Only lines that differ set isRestart, so a file already in the
							// target state is not rewritten.
							if (set2[ii] != appended_log_connections)
							{
								isRestart = true;
								set2[ii] = appended_log_connections;
							}
						}
						else if (set2[ii].StartsWith("log_disconnections") || set2[ii].StartsWith("#log_disconnections"))
						{
							if (set2[ii] != appended_log_disconnections)
							{
								isRestart = true;
								set2[ii] = appended_log_disconnections;
							}
						}
						else if (set2[ii].StartsWith("client_min_messages") || set2[ii].StartsWith("#client_min_messages"))
						{
							if (set2[ii] != appended_client_min_messages)
							{
								isRestart = true;
								set2[ii] = appended_client_min_messages;
							}
						}
						else if (set2[ii].StartsWith("log_min_messages") || set2[ii].StartsWith("#log_min_messages"))
						{
							if (set2[ii] != appended_log_min_messages)
							{
								isRestart = true;
								set2[ii] = appended_log_min_messages;
							}
						}
						else if (set2[ii].StartsWith("log_error_verbosity") || set2[ii].StartsWith("#log_error_verbosity"))
						{
							if (set2[ii] != appended_log_error_verbosity)
							{
								isRestart = true;
								set2[ii] = appended_log_error_verbosity;
							}
						}
						else if (set2[ii].StartsWith("autovacuum_naptime") || set2[ii].StartsWith("#autovacuum_naptime"))
						{
							if (set2[ii] != appended_autovacuum_naptime)
							{
								isRestart = true;
								set2[ii] = appended_autovacuum_naptime;
							}
						}
						else if (set2[ii].StartsWith("log_min_error_statement") || set2[ii].StartsWith("#log_min_error_statement"))
						{
							if (set2[ii] != appended_log_min_error_statement)
							{
								isRestart = true;
								set2[ii] = appended_log_min_error_statement;
							}
						}
					}
					if (true == isRestart)
					{

						// The new text goes to a temporary file first. The original is then copied
						// to postgresql.Bak, overwriting any older backup, before the temporary
						// file replaces postgresql.conf and is deleted.
						System.IO.File.WriteAllLines(newconf, set2);

						System.IO.File.Copy(pgconf, backconf, true);
						System.IO.File.Copy(newconf, pgconf, true);
						System.IO.File.Delete(newconf);
					}
					// The key is closed only on this path; an exception above skips the close.
					regKey.Close();
				}
			}
			catch (Exception ex)
			{
				m_OrderLog.LogToMemory((int)CTalmevexLogCommon.NKCLOG_LEVEL.LOG_ERROR, "setPostgresConfig() : " + ex.Message + " : " + ex.GetType());
				CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
			}
		}

		/// <summary>
		/// Waits for the PostgreSQL service to reach Running, polling once a second, and returns
		/// false if it doesn't get there within the time-out. The service name is the first
		/// configured name whose status can be read, or the built-in default if none can. After any
		/// wait it sleeps three more seconds before returning.
		/// </summary>
		private bool waitDBService()
		{
			Microsoft.VisualBasic.Devices.ComputerInfo ci = new Microsoft.VisualBasic.Devices.ComputerInfo();
			ulong memory = ci.TotalPhysicalMemory;

			// check service : PostgreSQL Database Server 8.1
			string postgresName = "PostgreSQL Database Server 8.1";
			for (int pPgCnt = 0; pPgCnt < Common.CCommonCtrlConfig.contConfig.Debug.DB_SERVICE_NAME.Count; pPgCnt++)
			{
				try
				{
					ServiceController scTmp = new ServiceController(Common.CCommonCtrlConfig.contConfig.Debug.DB_SERVICE_NAME[pPgCnt]);
					// Reading Status throws for a service that isn't installed, so this empty
					// check is what tests the name. On failure the next configured name is tried.
					if (0 <= (int)scTmp.Status) { }
					postgresName = Common.CCommonCtrlConfig.contConfig.Debug.DB_SERVICE_NAME[pPgCnt];
					break;
				}
				catch (Exception ex)
				{
					m_OrderLog.LogToMemory((int)CTalmevexLogCommon.NKCLOG_LEVEL.LOG_ERROR, "waitDBService() Exception : " + ex.Message + " : " + ex.GetType());
					CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
				}
			}
			ServiceController sc = new ServiceController(postgresName);

			int timeOut = Common.CCommonCtrlConfig.contConfig.Debug.DBTimeOut;
			// A negative configured time-out selects a default from physical memory: 20 polls
			// above 2046 MiB, 40 otherwise.
			if (timeOut < 0)
			{
				if (memory > (2046UL * 1048576))	// 2GB ｵｰﾊﾞ
				{
					timeOut = 20;
				}
				else
				{
					timeOut = 40;
				}
			}
			int i = 0;

			bool Judge = false;
			bool status = true;

			writeBootLog((int)CTalmevexLogCommon.NKCLOG_LEVEL.LOG_ANNOUNCE, "waitDBService()_1");

			do
			{
				ServiceControllerStatus dbStatus = getDBServiceStatus(sc);
				if (dbStatus == ServiceControllerStatus.Running)
				{
					break;
				}
				else
				{
					// i counts polls that did not find the service running. With timeOut 20,
					// twenty such polls each sleep one second and the twenty-first fails, about 20
					// s in all. With timeOut 0 the first such poll fails without sleeping.
					i++;
					if (i > timeOut)
					{

						m_OrderLog.LogToMemory((int)CTalmevexLogCommon.NKCLOG_LEVEL.LOG_TERSE, "waitDBService() sc.status=" + dbStatus);
						status = false;
						break;
					}
					else
					{
						// Polls still within the time-out are logged at error level; the final
						// failure is logged at terse level.
						m_OrderLog.LogToMemory((int)CTalmevexLogCommon.NKCLOG_LEVEL.LOG_ERROR, "waitDBService() sc.status=" + dbStatus);

						System.Threading.Thread.Sleep(1000);
						// Judge records that at least one wait happened, which triggers the extra
						// settle delay below.
						Judge = true;
					}
				}
			} while (true);

			// This boot log entry is written whether or not the service came up; only the return
			// value tells the two cases apart.
			writeBootLog((int)CTalmevexLogCommon.NKCLOG_LEVEL.LOG_ANNOUNCE, "PostgreSQL サービス開始");

			if (Judge == true)
			{
				System.Threading.Thread.Sleep(3000);
			}

			return status;
		}

		/// <summary>
		/// The state of the database service. Where there is no service control manager (Mono on Linux, whose
		/// ServiceController throws NotImplementedException), the database runs once it accepts a connection.
		/// </summary>
		private static ServiceControllerStatus getDBServiceStatus(ServiceController sc)
		{
			try
			{
				// Refresh is needed because ServiceController caches Status after the first read;
				// without it every poll in waitDBService would see the same state.
				sc.Refresh();
				return sc.Status;
			}
			catch (NotImplementedException)
			{
				// The probe connects to the local database on port 5432. Open is tried only when
				// Connect succeeds, and Close runs in both cases. Any other exception from Refresh
				// or Status passes to the caller.
				ZENROTIX.DB.manageDB probe = new ZENROTIX.DB.manageDB();
				bool open = probe.Connect("localhost", "5432", "db_talmevexCtrl", "UNICODE", "postgres", "<db-password>") == ZENROTIX.DB.manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_OK
				            && probe.Open() == ZENROTIX.DB.manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_OK;
				probe.Close();
				return open ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped;
			}
		}

		#region スレッド開始・終了関連
		/// <summary>
		/// スレッドコンストラクション
		/// </summary>
		public void ThreadStart()
		{
			// スレッド起動およびスレッド終了時のコールバック設定

			// ObserverFolder
			m_obf = new ObserveFolder(m_QueueBuffer, new AsyncCallback(EndObserverCALLBACKfunc));

			// ManageTimer
			m_Timer = new ManageTimer(m_QueueBuffer, new AsyncCallback(EndManageTimerCALLBACKfunc));

			// TalmevexImgIfCs
			m_TalmevexImgIfCs = new TALMEVEXImgIFCs.TALMEVEXImgIFCs(m_QueueBuffer, new AsyncCallback(EndTalmevexImgIfCsCALLBACKfunc));

			// OperationScreen
			m_OpeScreen = new OperationScreen.OperationScreen(m_QueueBuffer, new AsyncCallback(EndOperationScreenCALLBACKfunc), m_proOpeFrm, m_opeScrnVal);

			// OutDevice(TALMEVEXPri)スレッド
			m_OD4P = new OutDevice4TalmevexPrinter(m_QueueBuffer);

			// OutImageCreate
			if (DisplaySoft.GetBootMode() == true)	// BkcｱﾌﾟﾘからのBootだったら
			{
				// In boot mode both branches build the EZ-Lab image creator and differ only in the
				// printers they pass. EZ-Lab mode takes units whose first custom machine type name
				// is "EZ Printer"; otherwise it takes every unit whose machine type is not
				// "VirtualPrinter". Only the first unit number of each printer is added, and
				// printers without one are left out.
				if (RunningMode.IsEZLabMode())	// EZ-Labﾓｰﾄﾞそしてﾌﾟﾘﾝﾀ名がEZ PrinterはOutImageCreate_EZLabへ.
				{
					m_outImageCreate = new OutImageCreate_EZLab(m_QueueBuffer);
					ALLPRNXML allPrinterInfo = null;
					bool Judge = XmlAccess.XMLFile2Struct<ALLPRNXML>(CRegAcc.getAllPrinterInfoPath(), out allPrinterInfo);
					ArrayList printerList = new ArrayList();
					for (int ii = 0; ii < allPrinterInfo.m_VPrinters_Info.Count; ii++)
					{
						if (allPrinterInfo.m_VPrinters_Info[ii].m_VCustom_MachineTypeName.Count > 0)
						{
							if ("EZ Printer" == allPrinterInfo.m_VPrinters_Info[ii].m_VCustom_MachineTypeName[0])
							{
								if (allPrinterInfo.m_VPrinters_Info[ii].m_VUnitNo.Count > 0)
								{
									printerList.Add(allPrinterInfo.m_VPrinters_Info[ii].m_VUnitNo[0]);
								}
							}
						}
					}

					m_outImageCreate.Initialize(printerList);
				}
				else
				{
					m_outImageCreate = new OutImageCreate_EZLab(m_QueueBuffer);
					ALLPRNXML AllPrinterInfo = null;
					bool Judge = XmlAccess.XMLFile2Struct<ALLPRNXML>(CRegAcc.getAllPrinterInfoPath(), out AllPrinterInfo);
					ArrayList printerList = new ArrayList();
					for (int ii = 0; ii < AllPrinterInfo.m_VPrinters_Info.Count; ii++)
					{
						if (AllPrinterInfo.m_VPrinters_Info[ii].m_VMachineTypeName.Count > 0)
						{
							if ("VirtualPrinter" != AllPrinterInfo.m_VPrinters_Info[ii].m_VMachineTypeName[0])
							{
								if (AllPrinterInfo.m_VPrinters_Info[ii].m_VUnitNo.Count > 0)
								{
									printerList.Add(AllPrinterInfo.m_VPrinters_Info[ii].m_VUnitNo[0]);
								}
							}
						}
					}

					m_outImageCreate.Initialize(printerList);
				}
			}
			else	// OutImageCreateDummy
			{
				// Outside boot mode, a dummy image creator gets the same non-virtual printer list
				// as the non-EZ-Lab boot path.
				m_outImageCreate = new OutImageCreateDummy(m_QueueBuffer);

				// pPrinterList to PrinterID
				ALLPRNXML AllPrinterInfo = null;
				bool Judge = XmlAccess.XMLFile2Struct<ALLPRNXML>(CRegAcc.getAllPrinterInfoPath(), out AllPrinterInfo);
				ArrayList pPrinterList = new ArrayList();

				for (int ii = 0; ii < AllPrinterInfo.m_VPrinters_Info.Count; ii++)
				{
					if (AllPrinterInfo.m_VPrinters_Info[ii].m_VMachineTypeName.Count > 0)
					{
						if ("VirtualPrinter" != AllPrinterInfo.m_VPrinters_Info[ii].m_VMachineTypeName[0])
						{
							if (AllPrinterInfo.m_VPrinters_Info[ii].m_VUnitNo.Count > 0)
							{
								pPrinterList.Add(AllPrinterInfo.m_VPrinters_Info[ii].m_VUnitNo[0]);
							}
						}
					}
				}

				m_outImageCreate.Initialize(pPrinterList);
			}


			// OutDevice(TALMEVEXPub)スレッド
			m_OD4Pub = new OutDeviceRenveRex(m_QueueBuffer);
			// ManageOrder->MOdataスレッド
			m_OrderSubThread = new ManageOrderProc(m_QueueBuffer, new AsyncCallback(EndOrderSubThreadCALLBACKfunc));
			// ManageOrder->OutDevice(EZLab)
			m_OD4EZLab = new OutDevice4EZLab(m_QueueBuffer, new AsyncCallback(EndEZLabCALLBACKfunc));

			// The order watcher is created only when no scheduler is installed and its settings
			// file exists; otherwise m_ezom is not set here. Its end callback,
			// EndWatchOrderCALLBACKfunc, records nothing.
			if (StatusFileManagement.IsSchedulerInstalled() == false)
				if (StatusFileManagement.IsSettingFileExists())
				{
					m_ezom = new manageEZOM(m_QueueBuffer, new AsyncCallback(EndWatchOrderCALLBACKfunc), m_OrderLog);
				}

			// マネージオーダー->ワンパス印刷処理:m_OnePassThread.
			m_OnePassThread = new OnePassProc(m_QueueBuffer, new AsyncCallback(EndOnePassCALLBACKfunc));

			// This runs after m_OD4P is created, so the operation form receives the instance built
			// above.
			m_proOpeFrm.OD4P = m_OD4P;

		}

		/// <summary>
		/// Each end callback logs its name and sets its own slot of m_threadEndCallbackCheckTbl: 0
		/// observer, 1 timer, 2 image interface, 3 operation screen, 4 order sub-thread, 5 EZ-Lab
		/// output, 6 one-pass. Workers built without a callback (the printer and publisher devices
		/// and the image creator) have no slot.
		/// </summary>
		public void EndObserverCALLBACKfunc(object obj)
		{
			m_OrderLog.LogToMemory((int)COMMON.LOG.CTalmevexLogCommon.NKCLOG_LEVEL.LOG_TERSE, "EndObserverCALLBACKfunc()");
			m_threadEndCallbackCheckTbl[0] = true;
		}
		public void EndManageTimerCALLBACKfunc(object obj)
		{
			m_OrderLog.LogToMemory((int)COMMON.LOG.CTalmevexLogCommon.NKCLOG_LEVEL.LOG_TERSE, "EndManageTimerCALLBACKfunc()");
			m_threadEndCallbackCheckTbl[1] = true;
		}
		public void EndTalmevexImgIfCsCALLBACKfunc(object obj)
		{
			m_OrderLog.LogToMemory((int)COMMON.LOG.CTalmevexLogCommon.NKCLOG_LEVEL.LOG_TERSE, "EndTalmevexImgIfCsCALLBACKfunc()");
			m_threadEndCallbackCheckTbl[2] = true;
		}
		public void EndOperationScreenCALLBACKfunc(object obj)
		{
			m_OrderLog.LogToMemory((int)COMMON.LOG.CTalmevexLogCommon.NKCLOG_LEVEL.LOG_TERSE, "EndOperationScreenCALLBACKfunc()");
			m_threadEndCallbackCheckTbl[3] = true;
		}
		public void EndOrderSubThreadCALLBACKfunc(object obj)
		{
			m_OrderLog.LogToMemory((int)COMMON.LOG.CTalmevexLogCommon.NKCLOG_LEVEL.LOG_TERSE, "EndOrderSubThreadCALLBACKfunc()");
			m_threadEndCallbackCheckTbl[4] = true;
		}
		public void EndEZLabCALLBACKfunc(object obj)
		{
			m_OrderLog.LogToMemory((int)COMMON.LOG.CTalmevexLogCommon.NKCLOG_LEVEL.LOG_TERSE, "EndEZLabCALLBACKfunc()");
			m_threadEndCallbackCheckTbl[5] = true;
		}
		/// <summary>
		/// Leaves the check table untouched, so no slot records this end.
		/// </summary>
		public void EndEZSMCALLBACKfunc(object obj)
		{
		}
		public void EndWatchOrderCALLBACKfunc(object obj)
		{
		}
		/// <summary>
		/// One-pass uses slot 6, after EZ-Lab's 5; the two empty callbacks above have no slot.
		/// </summary>
		public void EndOnePassCALLBACKfunc(object obj)
		{
			m_OrderLog.LogToMemory((int)COMMON.LOG.CTalmevexLogCommon.NKCLOG_LEVEL.LOG_TERSE, "EndOnePassCALLBACKfunc()");
			m_threadEndCallbackCheckTbl[6] = true;
		}

		#endregion
	}
}
