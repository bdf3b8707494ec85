/*
 * Resolves printers and paper for an order's output and sends test prints through the
 * output-device interface. TestPrintImageOut runs in two phases: setup either starts a new output
 * job (ProcStartNHF4TestPrint) or, when a start file already exists, only repeats the paper lookup
 * (GetPaperName4TestPrint). Both setup routes reload the all-printer XML and fill the paper
 * record, printer index and paper index. ProcOutImage4TestPrint then uses those values to build
 * and send one output image per test print. Starting a job goes through OD4EZSM_StartOutJob or
 * OD4P_StartOutJob depending on the running mode, and OD4P_StartOutJob may change the job's
 * express flag based on the queue in wholeData.acqImage. GetIPAdrsAndPrnInfoNo,
 * GetUserNameSetPrinter and GetOutPrinterIP resolve printer addresses from group names, custom
 * machine-type names and photo size.
 */
using System;
using ZENROTIX;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.OutDeviceIf;
using ZENROTIX.OutImageCreate;
using ZENROTIX.DB.manageOrder;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;

namespace ZENROTIX.Controller.ManageOrder
{
	/// <summary>
	/// ステートマシンクラス
	/// </summary>
	public partial class WholeStateMachine
	{
		#region メンバ関数定義
		// GetIPAdrsAndPrnInfoNo
		/// <summary>グループ名に対応するマスタープリンタのIPアドレスとプリンタ情報番号を取得する</summary>
		/// <param name="printChStruct">出力CHセット情報</param>
		/// <param name="apcmXmlStruct">APCM情報</param>
		/// <param name="ipAddress">プリンタのIPアドレス</param>
		/// <param name="printInfoNo">プリンタ情報の番号</param>
		/// <returns>プリンタが見つかった場合はtrue</returns>
		public bool GetIPAdrsAndPrnInfoNo(PrintCH_Settings printChStruct, ALLPRNXML apcmXmlStruct, out String ipAddress, out int printInfoNo)
		{
			// Both outputs are reset first, so a failed search leaves null and 0. The null address
			// is what later produces the false result.
			ipAddress = null;
			printInfoNo = 0;

			// 指定したグループ名のマスタープリンタの情報のIPを取得する
			int i;
			// When the channel settings have no group name, the search loop is skipped entirely,
			// so ipAddress stays null and the method logs the printers and returns false.
			if (printChStruct.m_FPaper_Setting.m_VGroup_Name.Count > 0)
				for (i = 0; i < apcmXmlStruct.m_VPrinters_Info.Count; ++i)
				{
					// グループ名取得
					if (apcmXmlStruct.m_VPrinters_Info[i].m_VGroupName.Count > 0)
					{
						// Only the first group name on each side is compared, and printers in
						// other groups are skipped.
						if (printChStruct.m_FPaper_Setting.m_VGroup_Name[0] != apcmXmlStruct.m_VPrinters_Info[i].m_VGroupName[0])
							continue;

						// マスタープリンタ?
						if (apcmXmlStruct.m_VPrinters_Info[i].m_VIsMasterPrinter[0] == 1)
						{
							// The first master printer of the matching group wins. printInfoNo is
							// its position in m_VPrinters_Info, so it can index that same list
							// later.
							ipAddress = apcmXmlStruct.m_VPrinters_Info[i].m_VIPAddress[0];
							printInfoNo = i;
							break;
						}
					}
					else
					{
						// ALLPRN.XMLにグループ名の記述が無い場合
						// グループ名を利用していないと判断して対象リストの１番目のプリンタを対象にする
						ipAddress = apcmXmlStruct.m_VPrinters_Info[i].m_VIPAddress[0];
						// A printer entry without any group name ends the search at once. Order
						// therefore matters: if such an entry comes before the matching group's
						// master, it is chosen instead.
						printInfoNo = i;
						m_OrderLog.LogToMemory((int)eLOG_LEVEL.REGULAR, "************* GetIPAdrsAndPrnInfoNo() apcmXmlStruct.m_VPrinters_Info[i].m_VGroupName.Count == 0 *************");
						break;
					}
				}

			// When nothing was found, the channel's group name and every printer's group, master
			// flag and address are written to the memory log so the mismatch can be traced.
			if (ipAddress == null)
			{
				m_OrderLog.LogToMemory((int)eLOG_LEVEL.REGULAR, "************* MakeBainaryFile() ipAddress = null *************");

				// グループ名ログ
				string logApcmPaperGrName;
				string paperGrName4PrintChSetting = "";
				// The channel's group name is read only when present, so an empty list logs as an
				// empty string instead of throwing.
				if (printChStruct.m_FPaper_Setting.m_VGroup_Name.Count > 0)
					paperGrName4PrintChSetting = printChStruct.m_FPaper_Setting.m_VGroup_Name[0];
				logApcmPaperGrName = string.Format("************* [PrintCH_Settings] No:({0}), PaperGroupName:({1})",
								printChStruct.m_FPrintChNo, paperGrName4PrintChSetting);
				m_OrderLog.LogToMemory((int)eLOG_LEVEL.REGULAR, logApcmPaperGrName);

				for (i = 0; i < apcmXmlStruct.m_VPrinters_Info.Count; ++i)
				{
					// グループ名取得
					string grName = "";
					// Each printer field is read only when its list has an entry, so this
					// diagnostic loop does not throw on incomplete entries. Missing fields log as
					// an empty string or 0.
					if (apcmXmlStruct.m_VPrinters_Info[i].m_VGroupName.Count > 0)
					{
						grName = apcmXmlStruct.m_VPrinters_Info[i].m_VGroupName[0];
					}

					// マスタープリンタ?
					int isMPrinter = 0;
					if (apcmXmlStruct.m_VPrinters_Info[i].m_VIsMasterPrinter.Count > 0)
					{
						isMPrinter = apcmXmlStruct.m_VPrinters_Info[i].m_VIsMasterPrinter[0];
					}

					// IPアドレス取得
					string ipAdrs = "";
					if (apcmXmlStruct.m_VPrinters_Info[i].m_VIPAddress.Count > 0)
					{
						ipAdrs = apcmXmlStruct.m_VPrinters_Info[i].m_VIPAddress[0];
					}

					logApcmPaperGrName = string.Format("************* [ALLPRNXML] GroupName:({0}), IsMasterPrinter:({1}), IPAddress:({2})", grName, isMPrinter, ipAdrs);
					m_OrderLog.LogToMemory((int)eLOG_LEVEL.REGULAR, logApcmPaperGrName);
				}
			}

			// プリンタが見つからない場合は、ipAddress == nullのままになり、返値はfalseになる
			if (ipAddress != null)
			{
				// True whenever an address was set, including the fallback for a printer without a
				// group name.
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>ユーザ名とプリンタを紐づけしたものから特定のプリンタを設定する</summary>
		/// <param name="printCHSettings">出力CHセット情報情報</param>
		/// <param name="apcmXML">APCM情報</param>
		/// <param name="wholeData">リザルトテストプリント情報</param>
		/// <param name="arryIdx">ジョブ情報の配列番号</param>
		/// <returns>成功可否</returns>
		private bool GetUserNameSetPrinter(PrintCH_Settings printCHSettings, ALLPRNXML apcmXML, ref tWholeData wholeData, int arryIdx)
		{
			// Works in two passes. First, each paper type of the channel is mapped to the address
			// of the first printer whose custom machine-type name equals the paper type's. Then
			// each found address is stored as the C, P or H express printer of the test-print
			// entry at arrayIdx, depending on which print size uses that paper type number. Any
			// exception is logged and ends in false.
			try
			{
				// 返却値
				bool ret = false;

				// ユーザ名から検索するIPの格納配列を作成する
				string[] retIP = new string[printCHSettings.m_FPaper_Setting.m_VPaper_Type.Count];

				// 設定されていいるユーザ名から使用するプリンタを検索
				for (int lp = 0; lp < printCHSettings.m_FPaper_Setting.m_VPaper_Type.Count; lp++)
				{
					// IP格納配列を初期化
					retIP[lp] = string.Empty;

					// ユーザ名が設定されている場合
					if (printCHSettings.m_FPaper_Setting.m_VPaper_Type[lp].m_VCustom_MachineTypeName.Count > 0)
					{
						// ユーザ名を元にプリンタ情報からIPを検索する
						foreach (Printers_Info printInfo in apcmXML.m_VPrinters_Info)
						{
							// ユーザ名が設定されている場合
							if (0 < printInfo.m_VCustom_MachineTypeName.Count)
							{
								// ユーザ名が合致する場合
								if (printInfo.m_VCustom_MachineTypeName[0] == printCHSettings.m_FPaper_Setting.m_VPaper_Type[lp].m_VCustom_MachineTypeName[0])
								{
									// IPをバッファに記憶
									retIP[lp] = string.Copy(printInfo.m_VIPAddress[0]);
									// Only the first printer with a matching name is used. A paper
									// type with no match keeps an empty string and is skipped in
									// the second pass.
									break;
								}
							}
						}
					}
				}

				// 小物の特急で資源を利用する
				for (int lp = 0; lp < printCHSettings.m_FPaper_Setting.m_VPaper_Type.Count; lp++)
				{
					// 現像機名に設定されている場合対象とする
					if (retIP[lp] != string.Empty)
					{
						// The branches are tried in the order C, P, H, so a paper type number
						// shared by several sizes fills only the C slot. If several paper types
						// map to the same size, the later one overwrites the earlier address.
						if (printCHSettings.m_FPaper_Setting.m_VPaper_Type[lp].m_FPaper_Type_No == printCHSettings.m_FPrint_Setting.m_FPrint_C_Size.m_FPaper_Type_No)
						{
							// C用プリンタを取得
							wholeData.ResultTestPrintImage[arryIdx].SpecialPtr_C = string.Copy(retIP[lp]);
							// ret becomes true as soon as one size gets an address. Sizes without
							// a match keep whatever value the entry already had.
							ret = true;
						}
						else if (printCHSettings.m_FPaper_Setting.m_VPaper_Type[lp].m_FPaper_Type_No == printCHSettings.m_FPrint_Setting.m_FPrint_P_Size.m_FPaper_Type_No)
						{
							// P用プリンタを取得
							wholeData.ResultTestPrintImage[arryIdx].SpecialPtr_P = string.Copy(retIP[lp]);
							ret = true;
						}
						else if (printCHSettings.m_FPaper_Setting.m_VPaper_Type[lp].m_FPaper_Type_No == printCHSettings.m_FPrint_Setting.m_FPrint_H_Size.m_FPaper_Type_No)
						{
							// H用プリンタを取得
							wholeData.ResultTestPrintImage[arryIdx].SpecialPtr_H = string.Copy(retIP[lp]);
							ret = true;
						}
					}
				}

				// False when no paper type matched a printer, or when none of the matched paper
				// types is used by the C, P or H size.
				return ret;
			}
			catch (Exception ex)
			{
				//アプリログへ記録
				m_OrderLog.LogToMemory((int)eLOG_LEVEL.ERR, "Exception : GetUserNameSetPrinter()");
				m_OrderLog.LogToMemory((int)eLOG_LEVEL.ERR, ex.Message + " : " + ex.GetType());
				CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
			}

			// Reached only after an exception has been caught and logged.
			return false;
		}

		/// <summary>
		/// 出力に使用するプリンタのIPアドレスを返す
		/// </summary>
		/// <param name="wholeData">在庫データ</param>
		/// <param name="arryIdx">ハイプライオリティ管理用バッファーの番号</param>
		/// <param name="printInfo">出力印刷情報</param>
		/// <returns>nullの場合は、現像のIPを返す</returns>
		private String GetOutPrinterIP(tWholeData wholeData, int arryIdx, Print_Info printInfo)
		{
			// Picks the express printer address stored by GetUserNameSetPrinter, using the print
			// size of the first frame of the first created image. Small and unknown sizes use the
			// C address, panorama uses P and postcard uses H. Any exception, such as a missing
			// list element, yields null.
			try
			{
				String ret;

				// 出力写真の種類判定
				switch (printInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_Vprintsize[0])
				{
					case (int)eParts_Photo_Size.PHOTO_SIZE_SMALL:

						ret = wholeData.ResultTestPrintImage[arryIdx].SpecialPtr_C;
						break;

					case (int)eParts_Photo_Size.PHOTO_SIZE_PANA:

						ret = wholeData.ResultTestPrintImage[arryIdx].SpecialPtr_P;
						break;

					case (int)eParts_Photo_Size.PHOTO_SIZE_HAGAKI:

						ret = wholeData.ResultTestPrintImage[arryIdx].SpecialPtr_H;
						break;

					default:

						ret = wholeData.ResultTestPrintImage[arryIdx].SpecialPtr_C;
						break;
				}

				// The stored value itself may be null or empty when no printer was matched for
				// that size.
				return ret;
				
			}
			catch
			{
				// プロパティから特急専用IPが見つからない場合は、現像のIPを返却する
				return null;
			}
		}
		
		/// <summary>
		/// テストプリント出力
		/// </summary>
		/// <param name="strOrderID">オーダーID</param>
		/// <param name="wholeData">作業中のデータ</param>
		/// <param name="printInfoData">出力指示に使用されている出力画像情報</param>
		/// <param name="printChStruct">出力CHセット情報情報</param>
		/// <param name="pieceData">ある一つのの貼り付け情報</param>
		/// <param name="arrayIdx">ジョブ情報の配列番号</param>
		/// <param name="orderData">オーダー作業データ</param>
		/// <param name="isStartNhfExist">StartNHFファイルの存在フラグ</param>
		/// <returns>出力処理成功可否</returns>
		public bool TestPrintImageOut(string strOrderID, ref tWholeData wholeData, Print_Info printInfoData, 
									PrintCH_Settings printChStruct, Piece_Info pieceData, int arrayIdx, ref tOrderData orderData, bool isStartNhfExist)
		{
			// jobデータ
			OutDeviceIf.OutDeviceIf.T_START_JOB StartJobInf = new OutDeviceIf.OutDeviceIf.T_START_JOB();
			// プリント元紙情報
			Paper_Info paperData = new Paper_Info();
			// XMLデータ
			ALLPRNXML apcmData = new ALLPRNXML();

			// Printer and paper indexes into the all-printer list. Both start at 0, are filled by
			// whichever setup path runs below, and are then passed to ProcOutImage4TestPrint.
			int PrinterNo = 0;
			int PaperNo = 0;

			// Setup phase. Without an existing start file a new job is started. With one, the
			// running job is reused and only the paper and printer lookup is repeated.
			try
			{
				// テストプリントは単一トランザクションのみで管理する [NHF存在している状態で出力を特急に割り込ませた場合はNHF情報の取得を行わない]
				if (!isStartNhfExist)
				{
					string paperName;
					// The paper name comes from the first entry of the print info, or is empty
					// when there is none. An empty name matches no paper in the lookup.
					if (0 < printInfoData.m_VPaperName.Count)
					{
						paperName = printInfoData.m_VPaperName[0];
					}
					else
					{
						paperName = string.Empty;
					}

					// If starting the job fails, no image is sent and the method returns false.
					if (!ProcStartNHF4TestPrint(wholeData, printChStruct, arrayIdx, ref orderData, ref StartJobInf, ref paperData, ref apcmData, ref PaperNo, ref PrinterNo, paperName))
					{
						return false;
					}
				}
				else
				{
					// 他トランザクションとの絡みで仕上がり得られた情報を活用する
					try
					{
						// Only the ref outputs are taken from this call: paper record, printer
						// data and the two indexes.
						GetPaperName4TestPrint(wholeData, printChStruct, arrayIdx, ref paperData, ref apcmData, ref PaperNo, ref PrinterNo);
					}
					catch (Exception ex)
					{
						//アプリログへ記録
						m_OrderLog.LogToMemory((int)eLOG_LEVEL.ERR, "Exception : TestPrintImageOut() StartJob");
						m_OrderLog.LogToMemory((int)eLOG_LEVEL.ERR, ex.Message + " : " + ex.GetType());
						CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				//アプリログへ記録
				m_OrderLog.LogToMemory((int)eLOG_LEVEL.ERR, "Exception : TestPrintImageOut() StartJob");
				m_OrderLog.LogToMemory((int)eLOG_LEVEL.ERR, ex.Message + " : " + ex.GetType());
				CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
				return false;
			}

			// TALMEVEX-3320
			// TALMEVEX-3515
			// プリンタ１セット毎に印刷枚数分のデータを作成する
			try
			{
				// The output phase has its own try, so a failure while building images is logged
				// under ProcOutImage4TestPrint's name. A false result from it is passed straight
				// through.
				if (!ProcOutImage4TestPrint(wholeData, printInfoData, pieceData, arrayIdx, ref orderData, isStartNhfExist, paperData, apcmData, PaperNo, PrinterNo)) return false;

				return true;
			}
			catch (Exception ex)
			{
				//アプリログへ記録
				m_OrderLog.LogToMemory((int)eLOG_LEVEL.ERR, "Exception : ProcOutImage4TestPrint()");
				m_OrderLog.LogToMemory((int)eLOG_LEVEL.ERR, ex.Message + " : " + ex.GetType());
				CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
				return false;
			}
		}

		/// <summary>
		/// テストプリント時のNHF処理と印刷指示処理
		/// </summary>
		/// <param name="wholeData">作業中のデータ</param>
		/// <param name="printChStruct">出力CHセット情報</param>
		/// <param name="arrayIdx">テストプリント情報バッファのインデックス</param>
		/// <param name="orderData">オーダー作業データ</param>
		/// <param name="StartJobInf">ジョブ開始情報</param>
		/// <param name="paperData">紙情報</param>
		/// <param name="apcmData">APCM情報</param>
		/// <param name="PaperNo">紙No</param>
		/// <param name="PrinterNo">プリンタNo</param>
		/// <param name="outPaperName">出力紙名</param>
		/// <returns>True：NHFの出力に成功、False：NHFの出力に失敗</returns>
		private bool ProcStartNHF4TestPrint(tWholeData wholeData, PrintCH_Settings printChStruct, int arrayIdx,
													ref tOrderData orderData, ref OutDeviceIf.OutDeviceIf.T_START_JOB StartJobInf, 
													ref Paper_Info paperData, ref ALLPRNXML apcmData, ref int PaperNo, ref int PrinterNo, String outPaperName)
		{
			CCommonLog.outimagelog.LogToMemory((int)eLOG_LEVEL.DEBUG, string.Format("[{0}]\t[TestPrint] CALL ProcStartNHF4TestPrint()  Job_ID = {1}", orderData.dispData.Order_No_Disp, wholeData.ResultTestPrintImage[arrayIdx].Job_ID));

			// The job record is filled from the test-print entry at arrayIdx. It always targets
			// the test-print printer address with one copy, a label index and no index print, and
			// it is marked as a test print with that entry's job ID.
			StartJobInf.Order_ID = wholeData.ResultTestPrintImage[arrayIdx].Order_ID;		// 小物Eシリーズ対応
			StartJobInf.Order_No_Disp = orderData.dispData.Order_No_Disp;
			StartJobInf.printChStruct = printChStruct;
			StartJobInf.ipAddr = wholeData.ResultTestPrintImage[arrayIdx].TstPrnPrinterIpAdress;
			StartJobInf.immediate = true;		// テストプリントは常に特急出力とする
			StartJobInf.CopyNum = 1;
			StartJobInf.LabelIndexFlag = true;	// インデックス印刷修正 テストプリントは必ずインデックスを印刷する
			StartJobInf.IndexFlag = false;
			// This priority of 1 is replaced by 0 before the job is sent.
			StartJobInf.priority = 1;

			StartJobInf.IsTestPrint = true;
			StartJobInf.Job_ID = wholeData.ResultTestPrintImage[arrayIdx].Job_ID;

			// CMSデータを取得する
			Order_Info ordInfo = null;
			PRINTERPROFILEINFOXML printerProfileXml = null;
			// The printer profile comes from the order's stored information when the order can be
			// read and carries one. Otherwise it comes from the common default profile; both
			// fallback branches lead to the same default.
			if (m_manageOrderData.selectOrder_InfoToStruct(orderData.orderData.Order_ID, out ordInfo))
			{
				// オーダー情報にプリンタプロファイルが存在する場合はJOBへ設定
				if (ordInfo.m_VPRINTERPROFILEINFOXML != null && 0 < ordInfo.m_VPRINTERPROFILEINFOXML.Count)
				{
					printerProfileXml = ordInfo.m_VPRINTERPROFILEINFOXML[0];
				}
				else
				{
					printerProfileXml = CCommonPRINTERPROFILEINFOxml.printerProfileXml;
				}
			}
			else
			{
				printerProfileXml = CCommonPRINTERPROFILEINFOxml.printerProfileXml;
			}
			// The CMS flag is looked up in that profile for the test-print printer address.
			CmsData cmsData = new CmsData(printerProfileXml);
			
			// 自動カラー調整フラグを取得する
			StartJobInf.PrinterCmsFlag = cmsData.GetPrinterCmsFlag(wholeData.ResultTestPrintImage[arrayIdx].TstPrnPrinterIpAdress);
			
			// Any failure from here on, including loading the XML or starting the job, is logged
			// and returns false.
			try
			{
				// メンバ変数にAPCM情報を格納
				XmlAccess.XMLFile2Struct(CRegAcc.getAllPrinterInfoPath(), out apcmData);

				// プリンターセット情報から依頼すべきプリンタを決定する
				for (int i = 0; i < apcmData.m_VPrinters_Info.Count; ++i)
				{
					// A printer is matched by its first IP address against the job's address.
					// Within it, the first paper whose name equals outPaperName is chosen, and the
					// paper record and both indexes go back through the ref parameters.
					if (apcmData.m_VPrinters_Info[i].m_VIPAddress[0] == StartJobInf.ipAddr)
					{
						for (int j = 0; j < apcmData.m_VPrinters_Info[i].m_VPaper_Info.Count; ++j)
						{
							if (apcmData.m_VPrinters_Info[i].m_VPaper_Info[j].m_FPaperName == outPaperName)
							{
								paperData = apcmData.m_VPrinters_Info[i].m_VPaper_Info[j];
								PrinterNo = i;
								PaperNo = j;
								break;
							}
						}
					}

					// Leaves the printer loop once a paper record with a name has been set. If
					// nothing matches, paperData, PrinterNo and PaperNo keep the values passed in.
					if (paperData.m_FPaperName != null) break;
				}

				StartJobInf.priority = 0;

				//	一次停止フラグ追加
				StartJobInf.IsPauseJobFlg = false;

				// TALMEVEX-3709 対策
				StartJobInf.PrinterSettingExOrder = string.Empty;
				// The extended printer order path is taken only from the first extended setting
				// and its first path; otherwise it stays empty.
				if (0 < printChStruct.m_VPrinterEx_Setting.Count)
				{
					if (0 < printChStruct.m_VPrinterEx_Setting[0].m_VPrinterEx_Order_Path.Count)
					{
						StartJobInf.PrinterSettingExOrder = printChStruct.m_VPrinterEx_Setting[0].m_VPrinterEx_Order_Path[0];
					}
				}

				// In EZSM mode the test print length is read before the job starts. Other modes go
				// through OD4P_StartOutJob, which may still change the express flag.
				if (RunningMode.IsEZSMMode())
				{
					// テスト印刷長を取得する
					MainControl.GetTestPrintLength(wholeData, StartJobInf.Job_ID, ref StartJobInf.TestPrintLength,
							m_manageOrderData, paperData);

					// 4.3ez+合併対応
					OD4EZSM_StartOutJob(StartJobInf, wholeData);
				}
				else
				{
					OD4P_StartOutJob(StartJobInf, wholeData, orderData);
				}

				// True means setup and the start call completed without throwing.
				return true;
			}
			catch (Exception ex)
			{
				//アプリログへ記録
				m_OrderLog.LogToMemory((int)eLOG_LEVEL.ERR, "Exception : TestPrintImageOut() StartJob");
				m_OrderLog.LogToMemory((int)eLOG_LEVEL.ERR, ex.Message + " : " + ex.GetType());
				CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
				return false;
			}
		}

		/// <summary>
		/// テストプリント出力データをプリンタへ送信する
		/// </summary>
		/// <param name="wholeData">作業中のデータ</param>
		/// <param name="printInfoData">指示出力データ</param>
		/// <param name="pieceData">貼込情報</param>
		/// <param name="arrayIdx">テストプリント情報バッファのインデックス</param>
		/// <param name="orderData">オーダー作業データ</param>
		/// <param name="isStartNhfExist">StartNHFファイルの存在フラグ</param>
		/// <param name="paperData">紙情報</param>
		/// <param name="apcmData">APCM情報</param>
		/// <param name="PaperNo">紙No</param>
		/// <param name="PrinterNo">プリンタNo</param>
		/// <returns>True：出力処理が行われた、False：出力処理が行われなかった</returns>
		private bool ProcOutImage4TestPrint(tWholeData wholeData, Print_Info printInfoData, Piece_Info pieceData, int arrayIdx,
								ref tOrderData orderData, bool isStartNhfExist, Paper_Info paperData, ALLPRNXML apcmData, int PaperNo, int PrinterNo)
		{
			// TALMEVEX-3320
			// TALMEVEX-3515
			// プリンタ１セット毎に印刷枚数分のデータを作成する
			for (int lp = 0; lp < wholeData.ResultTestPrintImage[arrayIdx].TotalPrintNum; lp++)	// テストプリント巣の印刷
			{
				// One output image is built and sent per iteration, TotalPrintNum times. With a
				// total of 0 nothing is sent and the method still returns true.
				CCommonLog.outimagelog.LogToMemory((int)eLOG_LEVEL.DEBUG, string.Format("[{0}]\t[TestPrint] CALL ProcOutImage4TestPrint()  Job_ID = {1}", orderData.dispData.Order_No_Disp, wholeData.ResultTestPrintImage[arrayIdx].Job_ID));

				// テスト出力データ
				OutDeviceIf.OutDeviceIf.T_OUT_IMAGE outData = new OutDeviceIf.OutDeviceIf.T_OUT_IMAGE();

				// テストプリントは指示データがないので、APCM情報からしか取得することはできない。
				PrintCH_Settings printCHSettings = new PrintCH_Settings();

				// 小物Eの場合はtxmlを再読込し直す必要があるのでDBより最新のデータを取得して再設定する
				m_manageOrderData.selectPrintCH_SettingsToStruct(wholeData.ResultTestPrintImage[arrayIdx].Order_ID, ref printCHSettings);
				
				// WidthとHeightの値を取得
				int paperMin = apcmData.m_VPrinters_Info[PrinterNo].m_VPaper_Info[PaperNo].m_VResol_Info[0].m_FLengthMin;
				// The first resolution entry gives default length limits. These are replaced by
				// the limits of the entry whose resolution equals the paper's set resolution, if
				// one exists.
				int paperMax = apcmData.m_VPrinters_Info[PrinterNo].m_VPaper_Info[PaperNo].m_VResol_Info[0].m_FLengthMax;

				int setResolusion = apcmData.m_VPrinters_Info[PrinterNo].m_VPaper_Info[PaperNo].m_VSetResolusion[0];

				foreach (Resol_Info resolInfo in apcmData.m_VPrinters_Info[PrinterNo].m_VPaper_Info[PaperNo].m_VResol_Info)
				{
					if (resolInfo.m_FResolusion == setResolusion)
					{
						paperMin = resolInfo.m_FLengthMin;
						paperMax = resolInfo.m_FLengthMax;
						// TALMEVEX-3320
						break;
					}
				}

				// テスト印刷のフィード値W・H設定
				Collect.T_TEST_PRINT_INF testPrintInf;
				// The total feed length becomes the paper height, clamped to the paper's limits
				// and written back into printInfoData, which later supplies Paper_H. For example,
				// a total of 1200 with limits 890 to 1000 gives 1000, and 700 gives 890.
				int testPrintTotalLength = Collect.GetTestPrintTotalFeed(printInfoData, paperData, out testPrintInf);
				
				// 最大と最小の値で伸縮
				printInfoData.m_FPaper_Size_H = (UInt32)testPrintTotalLength;
				if (printInfoData.m_FPaper_Size_H > paperMax)
				{
					printInfoData.m_FPaper_Size_H = (UInt32)paperMax;
				}

				if (printInfoData.m_FPaper_Size_H < paperMin)
				{
					printInfoData.m_FPaper_Size_H = (UInt32)paperMin;
				}

				// テストプリント生成設定情報構築 TALMEVEX-3227対応
				// 組みをOrに、枚数を１に
				outData.Order_ID = orderData.orderData.Order_ID;

				// With an existing start file the image joins the running job, whose ID comes from
				// orderData. Otherwise it joins the test-print job started by
				// ProcStartNHF4TestPrint.
				if (isStartNhfExist)
				{
					outData.Job_ID = orderData.JobID;
				}
				else
				{
					outData.Job_ID = wholeData.ResultTestPrintImage[arrayIdx].Job_ID;
				}

				// Pieceは１つ
				outData.PieceID = pieceData.m_FPiece_ID;

				// PrintInfoも１つ
				outData.PrtInf.Add(new OutDeviceIf.OutDeviceIf.T_PRINT_INFO());

				// CVP関連
				outData.PrtInf[0].CvpDataLine1Path = null;
				// The first back-print line comes from the first string of the first back-print
				// entry, and is null when either is absent.
				if (printInfoData.m_VBack_Print_Info.Count > 0) {
					if (printInfoData.m_VBack_Print_Info[0].m_VString.Count != 0) {
						outData.PrtInf[0].CvpDataLine1Path = printInfoData.m_VBack_Print_Info[0].m_VString[0];
					}
				}

				// 2番目
				outData.PrtInf[0].CvpDataLine2Path = null;
				// The second line is set only when there are exactly two back-print entries, so
				// with three or more it stays null.
				if (printInfoData.m_VBack_Print_Info.Count == 2) {
					if (printInfoData.m_VBack_Print_Info[1].m_VString.Count != 0) {
						outData.PrtInf[0].CvpDataLine2Path = printInfoData.m_VBack_Print_Info[1].m_VString[0];
					}
				}

				// ベースペーパーサイズ
				outData.PrtInf[0].CvpSize = (int)eBASE_PAPER_SIZE.NORMAL_PAPER_SIZE;			
				// The base paper size becomes the CVP size only when the piece has an input media
				// film attribute and scanning info whose film code analyses as CP32PV32. All other
				// cases keep the normal size.
				if (pieceData.m_VInput_Media_Type.Count != 0 &&
					pieceData.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count > 0 &&
					pieceData.m_VScanning_Info.Count > 0 &&
					CheckFilmCode.FilmCodeAnalysis(pieceData.m_VScanning_Info[0].m_FFilm_Code) == FilmeType.CP32PV32) {
					outData.PrtInf[0].CvpSize = (int)eBASE_PAPER_SIZE.CVP_PAPER_SIZE;
				}
		
				// 印刷コントラスト補正値
				try
				{
					// The exposure correction is chosen by the frame's print size from the channel
					// settings reloaded from the database above, and unknown sizes use 0. A
					// failure here flushes the image log and stops with false, even if earlier
					// copies were already sent.
					Frame_Info frameInfo = Collect.GetFrameInfo(printInfoData);

					switch (frameInfo.m_VGui_Info[0].m_Vprintsize[0])
					{
						case (int)eParts_Photo_Size.PHOTO_SIZE_SMALL:
							outData.PrtInf[0].ESPCorrection = printCHSettings.m_FPrint_Setting.m_FPrint_C_Size.m_FRokouichHosei;
							break;

						case (int)eParts_Photo_Size.PHOTO_SIZE_PANA:
							outData.PrtInf[0].ESPCorrection = printCHSettings.m_FPrint_Setting.m_FPrint_P_Size.m_FRokouichHosei;
							break;

						case (int)eParts_Photo_Size.PHOTO_SIZE_HAGAKI:													
							outData.PrtInf[0].ESPCorrection = printCHSettings.m_FPrint_Setting.m_FPrint_H_Size.m_FRokouichHosei;
							break;

						default:
							outData.PrtInf[0].ESPCorrection = 0;
							break;
					}
				}
				catch (Exception ex)
				{
					CCommonLog.outimagelog.LogToMemory((int)eLOG_LEVEL.ERR, "OutImageData(ESPCorrection) : " + ex.Message + " : " + ex.GetType());
					CCommonLog.outimagelog.LogToMemory((int)eLOG_LEVEL.ERR, "OutImageData(ESPCorrection) : " + ex.StackTrace);
					CCommonLog.outimagelog.FileOut();
					return false;
				}

				// 印刷株数
				outData.PrtInf[0].Print_No = TEST_PRINT_NO + lp;

				// 画像ファイルパス
				outData.PrtInf[0].OutImagePath = printInfoData.m_VCreated_Image[0].m_FCreated_Image_Path;

				// Each copy gets its own print number, TEST_PRINT_NO plus the loop index, while
				// all copies share the same created image path.
				CCommonLog.outimagelog.LogToMemory((int)eLOG_LEVEL.DEBUG, string.Format( "[TESTPRINT] TestPrintImageOut() CreateImagePath : [{0}]", outData.PrtInf[0].OutImagePath));

				// テスト印刷生成JOBID
				outData.Testprint_Job_ID = wholeData.ResultTestPrintImage[arrayIdx].Job_ID;

				// 印刷BOX長
				outData.PrtInf[0].Paper_H = printInfoData.m_FPaper_Size_H;

				// 印刷BOX幅
				outData.PrtInf[0].Paper_W = printInfoData.m_FPaper_Size_W;

				// 使用するプリンター情報
				outData.PrtInf[0].paperInfo = apcmData.m_VPrinters_Info[PrinterNo].m_VPaper_Info[PaperNo];
				
				// 印刷優先順
				outData.PrtInf[0].PrintRept = printInfoData.m_FPrintRept;
				{
					// 印刷順序
					outData.PrintOrder.Add(0);

					// With an existing start file, the test print is placed after the highest
					// print order already queued for the same printer address, plus the label
					// count plus one. For example, a maximum of 5 with 2 labels gives 8. If no
					// item exists for that address, the order is 0. Without a start file, the loop
					// index is used, so copies get 0, 1, 2 and so on.
					if (isStartNhfExist)
					{
						// 途中よりNHFが存在している場合は最大値は１コととして通常の処理を行う
						int PrintOrderMax = 0;
						// The <= comparison lets exist become true even when the highest queued
						// order number is 0.
						bool exist = false;

						for (int lp1 = 0; lp1 < orderData.printOutImageTbl.Count; lp1++)
						{
							if (orderData.printOutImageTbl[lp1].ipAddress == wholeData.ResultTestPrintImage[arrayIdx].TstPrnPrinterIpAdress)
							{
								for (int lp2 = 0; lp2 < orderData.printOutImageTbl[lp1].item.Count; lp2++)
								{
									if (PrintOrderMax <= orderData.printOutImageTbl[lp1].item[lp2].PrintOrderNo)
									{
										PrintOrderMax = orderData.printOutImageTbl[lp1].item[lp2].PrintOrderNo;
										exist = true;
									}
								}
							}
						}

						// TestPrintNum is set from the print info's repeat count only on this
						// path.
						orderData.TestPrintNum = printInfoData.m_FPrintRept;
						if (exist)
						{
							// 小物Eシリーズ対応 テストプリント順序
							// 同一プリンタの最大出力順にラベル印刷数と１を加えた値とする
							outData.PrintOrder[0] = PrintOrderMax + (int)orderData.LabelPrintCount + (1); 
						}
						else
						{
							// IPが存在しない場合は、0印刷とする
							outData.PrintOrder[0] = 0;
						}

						CCommonLog.outimagelog.LogToMemory((int)eLOG_LEVEL.DEBUG, string.Format("[{0}] Get TestPrint PrintOrder : {1}", orderData.evtData.Order_ID, outData.PrintOrder[0]));
					}
					else
					{
						// TALMEVEX-3227 対応
						// テストプリントの順番が０しかとれなかったので数値を変更
						outData.PrintOrder[0] = lp;
					}
				}
				
				// When no virtual width is given, the real paper width is used, which means no
				// width correction.
				if (printInfoData.m_VVirtual_Paper_Size_W.Count > 0)
				{
					outData.PrtInf[0].VirPaper_W = printInfoData.m_VVirtual_Paper_Size_W[0];
				}
				else
				{
					// 仮想紙幅補正値が取れなかった場合は、紙幅補正を行わない
					outData.PrtInf[0].VirPaper_W = printInfoData.m_FPaper_Size_W;
				}

				// The printing method is copied only in professional system mode; in other modes
				// it keeps its default.
				if (CRegAcc.System == SYSTEM_MODE.PROFESSIONAL)
				{
					// 印刷方式
					outData.PrtInf[0].PrintingMethod = (ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintingMethod)printInfoData.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VPrintingMethod[0]; // プロキオン2
				}
				// 外付部プリンタ設定
				if (printCHSettings.m_VPrinterEx_Setting.Count > 0 && printCHSettings.m_VPrinterEx_Setting[0].m_VPrinterEx_Frame_SizeC_Path.Count > 0) // デフォルト値の対応
				{
					// The extended frame setting is set only when the first extended setting has a
					// size-C frame path.
					outData.PrtInf[0].PrinterSettingExFrame = printCHSettings.m_VPrinterEx_Setting[0].m_VPrinterEx_Frame_SizeC_Path[0];
				}

				// 解像度
				outData.PrtInf[0].Resolution = printInfoData.m_FOutput_Resolution; // プロキオン2

				// 写真サイズ
				try
				{
					// Maps the frame's print size to the device's size setting. Unlike the
					// exposure correction step, a failure here is logged and falls back to normal
					// printing instead of aborting.
					switch (printInfoData.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_Vprintsize[0])
					{
						case (int)eParts_Photo_Size.PHOTO_SIZE_SMALL:

							outData.PrtInf[0].printType = ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintSizeSetting.eNORMAL;
							break;

						case (int)eParts_Photo_Size.PHOTO_SIZE_PANA:

							outData.PrtInf[0].printType = ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintSizeSetting.ePANO;
							break;

						case (int)eParts_Photo_Size.PHOTO_SIZE_HAGAKI:

							outData.PrtInf[0].printType = ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintSizeSetting.eHAGAKI;
							break;

						default:

							outData.PrtInf[0].printType = ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintSizeSetting.eNORMAL;
							break;
					}
				}
				catch (Exception ex)
				{
					//アプリログへ記録
					m_OrderLog.LogToMemory((int)eLOG_LEVEL.ERR, string.Format("Exception : {0} : {1}", ex.Message, ex.GetType().ToString()));
					CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);

					// 例外発生時はNORMAL印刷
					outData.PrtInf[0].printType = ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintSizeSetting.eNORMAL;
				}

				// 4.3ez+合併対応
				if (RunningMode.IsEZSMMode())
				{
					// In EZSM mode the printer profile is chosen from the test-print address and
					// paper. The work color space is taken from the frame when present, and the
					// image size from the test-print entry, before OD4EZSM_OutImage sends it.
					// Other modes send through OD4P_OutImage.
					outData.PtnCms = COrderEZSMDataAcc.GetUsePrinterProfile(wholeData.ResultTestPrintImage[arrayIdx].TstPrnPrinterIpAdress,
							outData.PrtInf[0].paperInfo);

					Frame_Info frameInfo = Collect.GetFrameInfo(printInfoData);
					if (0 < frameInfo.m_VWorkColorSpac.Count)
					{
						outData.WorkColorSpace = frameInfo.m_VWorkColorSpac[0];
					}

					// テストプリントサイズを設定
					outData.PrtInf[0].ImageHeight = (UInt32)wholeData.ResultTestPrintImage[arrayIdx].ImageSize.Height;
					outData.PrtInf[0].ImageWidth = (UInt32)wholeData.ResultTestPrintImage[arrayIdx].ImageSize.Width;

					OD4EZSM_OutImage(outData);
				}
				else
				{
					OD4P_OutImage(outData);
				}

			}
			
			// Reached after every copy has been passed to the device interface.
			return true;
		}

		/// <summary>
		/// テストプリントに使用する紙名を取得し、対応するプリンタと紙の情報を設定する
		/// </summary>
		/// <param name="wholeData">作業中のデータ</param>
		/// <param name="printChStruct">出力CHセット情報</param>
		/// <param name="arrayIdx">テストプリント情報バッファのインデックス</param>
		/// <param name="paperData">紙情報</param>
		/// <param name="apcmData">APCM情報</param>
		/// <param name="PaperNo">紙No</param>
		/// <param name="PrinterNo">プリンタNo</param>
		/// <returns>紙名</returns>
		private static String GetPaperName4TestPrint(tWholeData wholeData, PrintCH_Settings printChStruct, int arrayIdx,
														ref Paper_Info paperData, ref ALLPRNXML apcmData, ref int PaperNo, ref int PrinterNo)
		{
			// Only a paper type whose number equals the C print size's paper type is considered.
			// Its first paper name is returned and used to find the matching printer, by
			// test-print address, and the matching paper in the reloaded all-printer XML. If no
			// paper type matches, an empty string comes back and the ref outputs are left as
			// passed in.
			string ret = string.Empty;

			// P指示もC指示もない場合にNHF出力を行わないため、P出力もC出力も存在することはない
			// P指示が発生している場合
			for (int lp = 0; lp < printChStruct.m_FPaper_Setting.m_VPaper_Type.Count; lp++)
			{
				if (printChStruct.m_FPaper_Setting.m_VPaper_Type[lp].m_FPaper_Type_No == printChStruct.m_FPrint_Setting.m_FPrint_C_Size.m_FPaper_Type_No)
				{
					ret = printChStruct.m_FPaper_Setting.m_VPaper_Type[lp].m_VPaperName[0];

					// メンバ変数にAPCM情報を格納
					XmlAccess.XMLFile2Struct(CRegAcc.getAllPrinterInfoPath(), out apcmData);

					// プリンターセット情報から依頼すべきプリンタを決定する
					for (int i = 0; i < apcmData.m_VPrinters_Info.Count; ++i)
					{
						if (apcmData.m_VPrinters_Info[i].m_VIPAddress[0] == wholeData.ResultTestPrintImage[arrayIdx].TstPrnPrinterIpAdress)
						{
							for (int j = 0; j < apcmData.m_VPrinters_Info[i].m_VPaper_Info.Count; ++j)
							{
								if (apcmData.m_VPrinters_Info[i].m_VPaper_Info[j].m_FPaperName == ret)
								{
									paperData = apcmData.m_VPrinters_Info[i].m_VPaper_Info[j];
									PrinterNo = i;
									PaperNo = j;
									break;
								}
							}
						}

						// Both loops stop once paperData holds a named paper record.
						if (paperData.m_FPaperName != null) break;
					}

				}

				if (paperData.m_FPaperName != null) break;
			}

			return ret;
		}

		/// <summary>
		/// Adjusts the job's express flag from the configured order priority and the queue in
		/// wholeData.acqImage. It then adds dispenser order info for FAD orders and starts the job
		/// on m_OD4P.
		/// </summary>
		private void OD4P_StartOutJob(OutDeviceIf.OutDeviceIf.T_START_JOB StartJobInf, tWholeData wholeData, tOrderData OrderData)
		{
			m_OrderLog.LogToMemory((int)eLOG_LEVEL.DEBUG, string.Format("[{0}]OD4P.StartOutJob送信(WholeStateMachine) : JobID = {1}", StartJobInf.Order_No_Disp, StartJobInf.Job_ID));

			// 特急A-1 A-2出力用流れ図
			switch (CCommonConfigXml.getOrderPriority())
			{
				// With IGNORE_PANIC, a normal job becomes express when any entry after this
				// order's first position in acqImage has panic priority. For example, with entries
				// A and B (panic), order A is found at 0, 0 < 1 so index 1 is checked, and B makes
				// the job express. If the order is last or absent, nothing changes. Any priority
				// setting not handled here leaves the flag as the caller set it.
				case CCommonConfigXml.OrderPriority.IGNORE_PANIC:
					// 特急情報を無視する設定
					if (!StartJobInf.immediate)
					{
						// 通常出力の場合

						// オーダーIDに紐づいた位置より後列に特急情報が残っている場合は特急出力とする
						int panicResetNo = -1;
						for (int lp = 0; lp < wholeData.acqImage.Count; lp++)
						{
							// オーダーIDに紐づいた特急情報を特定する
							if (wholeData.acqImage[lp].Order_ID == StartJobInf.Order_ID)
							{
								panicResetNo = lp;
								break;
							}
						}

						if (panicResetNo >= 0 && panicResetNo < wholeData.acqImage.Count - 1)
						{
							for (int lp = panicResetNo + 1; lp < wholeData.acqImage.Count; lp++)
							{
								// 後列に特急情報が残っている場合は、特急出力とする
								if (wholeData.acqImage[lp].priority == eWholeDataPriority.PRIORITY_PANIC)
								{
									StartJobInf.immediate = true;
									break;
								}
							}
						}
					}
					break;

				// With A1 or A2, an express job is turned back to normal if any queue entry of the
				// same order has the manual reason. A normal job becomes express only when a later
				// entry has panic priority with the unique-order reason.
				case CCommonConfigXml.OrderPriority.UNIQUE_ORDER_PANIC_A1:
				case CCommonConfigXml.OrderPriority.UNIQUE_ORDER_PANIC_A2:
					// 通常出力は特急情報を無視するが、その分優先出力用フラグを確認する
					// 優先出力用の場合
					if (StartJobInf.immediate)
					{
						// 特急出力設定の場合

						// 優先理由がマニュアル優先用の場合は、特急出力を行わない
						for (int lp = 0; lp < wholeData.acqImage.Count; lp++)
						{
							if (wholeData.acqImage[lp].Order_ID == StartJobInf.Order_ID &&
								wholeData.acqImage[lp].highPriorityReason == eHighPriorityReason.REASON_MANUAL)
							{
								StartJobInf.immediate = false;
								break;
							}
						}
					}
					else
					{
						// 通常出力であるが、優先出力フラグが立っているかを確認し、
						// 優先出力フラグが立っている場合は、TYPE「Daisya」の場合は特急出力、TYPE「OS」の場合は通常出力で出力する
						int panicResetNo = -1;
						for (int lp = 0; lp < wholeData.acqImage.Count; lp++)
						{
							// オーダーIDに紐づいた特急情報を特定する
							if (wholeData.acqImage[lp].Order_ID == StartJobInf.Order_ID)
							{
								panicResetNo = lp;
								break;
							}
						}

						if (panicResetNo >= 0 && panicResetNo < wholeData.acqImage.Count - 1)
						{
							for (int lp = panicResetNo + 1; lp < wholeData.acqImage.Count; lp++)
							{
								// 後列に優先出力用の特急情報が残っている場合は、特急出力とする
								if (wholeData.acqImage[lp].priority == eWholeDataPriority.PRIORITY_PANIC &&
									wholeData.acqImage[lp].highPriorityReason == eHighPriorityReason.REASON_UNIQUE_ORDER)
								{
									StartJobInf.immediate = true;
									break;
								}
							}
						}
					}
					break;
			}


			// オーダー操作画面統一版(プロ版)
			if (OrderData.orderData.IsFAD)
			{
				// TALMEVEX-3587, プリントNHFのOrder_IDのMAX桁数修正
				StartJobInf.FADOrderData.Add(MainControl.GetDispenserOrderInfo(m_manageOrderData, StartJobInf, OrderData));
			}

			// The job is started with the express flag as adjusted above; rslt receives the device
			// interface's result code.
			OutDeviceIf.OutDeviceIf.E_RET_ERR rslt;
			m_OD4P.StartOutJob(StartJobInf, out rslt);
		}
		#endregion

	}
}
