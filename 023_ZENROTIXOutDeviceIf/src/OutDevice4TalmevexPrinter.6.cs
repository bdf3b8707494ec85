/*
 * Starts and controls a set of external printer output processes over mailslot-style IPC.
 * Initialize registers the message handlers on sC1 and waits until the Dev4Ips channel accepts a
 * send. Then, for each configured printer, it writes a numbered startup XML, recreates that
 * printer's three hot folders and launches a POM process (or, in EZSM mode, launches it only for
 * some printer types). PauseAll and RestartAll serialize one 0x3A04 or 0x3A05 message and send it
 * to each printer's Out_ipsName, recording per-printer stop state. All methods share MultiPrnInf
 * under a lock on that array, and Initialize must run first because it fills in the Out_ipsName
 * values the other two send to.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.IPC;

namespace ZENROTIX.OutDeviceIf
{
	#region FunctionHandlingClass
	public partial class OutDevice4TalmevexPrinter : OutDeviceIf
	{
		/// <summary>
		/// 初期化
		/// </summary>
		/// <returns></returns>
		public bool Initialize(T_NKCPRINTER_INI_INF DevIfIni, out E_RET_ERR ErrCode)
		{
			// Both flags are cleared on every call, so a repeated Initialize starts from the same
			// state.
			EndFlag = false;
			StartFlag = false;

			// Declared outside the try so the catch block knows how many printers the loop had
			// reached when it failed.
			int OutMstart = 0;
			try
			{
				// Arrays are reference types, so MultiPrnInf and DevIfIni.TalmevexPrnIni.multiPrn
				// are the same array; that is why later loops can take their bound from the config
				// while indexing MultiPrnInf.
				MultiPrnInf = DevIfIni.TalmevexPrnIni.multiPrn;

				lock (MultiPrnInf)
				{
					for (int i = 0; i < DevIfIni.TalmevexPrnIni.multiPrn.Length; i++)
					{
						// Every printer starts at 3 so that the catch block can later tell which
						// already-handled printers have not moved on from that value.
						MultiPrnInf[i].Out_Result = 3;	// 初期化中

						// The list is created only when missing, so a repeated Initialize keeps
						// any magazines already recorded.
						if (MultiPrnInf[i].Out_Magagine == null)
						{
							MultiPrnInf[i].Out_Magagine = new System.Collections.Generic.List<ZENROTIX.Controller.Common.XMLACC.Magazine_A003>();
						}
					}
				}
				OutlogPath = DevIfIni.DevCmnIni.szLogPath;

				TALMEVEX_IPC_CALLBACK cbA001;    // プリントデータ（プレフィックス：tNqaA001）
				TALMEVEX_IPC_CALLBACK cbA002;    // 枚数変更プリントデータ（プレフィックス：tNqaA002）
				TALMEVEX_IPC_CALLBACK cbA003;    // プリントジョブ停止（プレフィックス：tNqaA003）
				TALMEVEX_IPC_CALLBACK cbA004;    // コマンドインターバル設定（プレフィックス：tNqaA004）
				TALMEVEX_IPC_CALLBACK cbA005;    // ステータス要求（プレフィックス：tNqaA005）
				TALMEVEX_IPC_CALLBACK cbA006;    // マガジン確認（プレフィックス：tNqaA006）
				TALMEVEX_IPC_CALLBACK cbA007;    // 印画物発送（プレフィックス：tNqaA007）
				TALMEVEX_IPC_CALLBACK cbA009;    // プリンタ設定変更（プレフィックス：tNqaA009）
				TALMEVEX_IPC_CALLBACK cbA308;    // POM状態変更通知（プレフィックス：tNqaA308）
				TALMEVEX_IPC_CALLBACK cbA309;    // プリンタ状態変更通知（プレフィックス：tNqaA309）
				TALMEVEX_IPC_CALLBACK cbA30A;    // プリントジョブ完了通知（プレフィックス：tNqaA30A）
				TALMEVEX_IPC_CALLBACK cbA30B;    // プリントジョブ定義出力完了通知（プレフィックス：tNqaA30B）
				TALMEVEX_IPC_CALLBACK cbA30C;    // マガジン状態変更通知（プレフィックス：tNqaA30C）
				TALMEVEX_IPC_CALLBACK cbA30D;    // マガジン確認（出力完了）完了通知（プレフィックス：tNqaA30D）
				TALMEVEX_IPC_CALLBACK cbA30E;    // 印画物発送完了通知（プレフィックス：tNqaA30E）
				// EZSM mode swaps in its own handlers for 0xA001, 0xA002 and 0xA007 only; the
				// other four request handlers and all notification handlers are the same in both
				// modes.
				if (RunningMode.IsEZSMMode())
				{
					cbA001 = new TALMEVEX_IPC_CALLBACK(Callback0xA001_EZSM);
					cbA002 = new TALMEVEX_IPC_CALLBACK(Callback0xA002_EZSM);
					cbA003 = new TALMEVEX_IPC_CALLBACK(Callback0xA003);
					cbA004 = new TALMEVEX_IPC_CALLBACK(Callback0xA004);
					cbA005 = new TALMEVEX_IPC_CALLBACK(Callback0xA005);
					cbA006 = new TALMEVEX_IPC_CALLBACK(Callback0xA006);
					cbA007 = new TALMEVEX_IPC_CALLBACK(Callback0xA007_EZSM);
				}
				else
				{
					cbA001 = new TALMEVEX_IPC_CALLBACK(Callback0xA001);
					cbA002 = new TALMEVEX_IPC_CALLBACK(Callback0xA002);
					cbA003 = new TALMEVEX_IPC_CALLBACK(Callback0xA003);
					cbA004 = new TALMEVEX_IPC_CALLBACK(Callback0xA004);
					cbA005 = new TALMEVEX_IPC_CALLBACK(Callback0xA005);
					cbA006 = new TALMEVEX_IPC_CALLBACK(Callback0xA006);
					cbA007 = new TALMEVEX_IPC_CALLBACK(Callback0xA007);
				}
				cbA009 = new TALMEVEX_IPC_CALLBACK(Callback0xA009);
				cbA308 = new TALMEVEX_IPC_CALLBACK(Callback0xA308);
				cbA309 = new TALMEVEX_IPC_CALLBACK(Callback0xA309);
				cbA30A = new TALMEVEX_IPC_CALLBACK(Callback0xA30A);
				cbA30B = new TALMEVEX_IPC_CALLBACK(Callback0xA30B);
				cbA30C = new TALMEVEX_IPC_CALLBACK(Callback0xA30C);
				cbA30D = new TALMEVEX_IPC_CALLBACK(Callback0xA30D);
				cbA30E = new TALMEVEX_IPC_CALLBACK(Callback0xA30E);

				// The receiver is named before any handler is registered on it.
				sC1.SetIpcName(Dev4Ips);

				// Fifteen handlers are registered below, which fits within this table size of 20.
				sC1.SetCallbackTblSize(20);

				//受信器にidとfuncを登録
				sC1.SetCallbackFunc(0xA001, cbA001);     // プリントデータ
				sC1.SetCallbackFunc(0xA002, cbA002);    // 枚数変更プリントデータ
				sC1.SetCallbackFunc(0xA003, cbA003);    // プリントジョブ停止
				sC1.SetCallbackFunc(0xA004, cbA004);    // コマンドインターバル設定
				sC1.SetCallbackFunc(0xA005, cbA005);    // ステータス要求
				sC1.SetCallbackFunc(0xA006, cbA006);    // マガジン確認
				sC1.SetCallbackFunc(0xA007, cbA007);    // 印画物発送
				sC1.SetCallbackFunc(0xA009, cbA009);    // プリンタ設定変更
				sC1.SetCallbackFunc(0xA308, cbA308);    // POM状態変更通知
				sC1.SetCallbackFunc(0xA309, cbA309); // プリンタ状態変更通知
				sC1.SetCallbackFunc(0xA30A, cbA30A);    // プリントジョブ完了通知
				sC1.SetCallbackFunc(0xA30B, cbA30B); // プリントジョブ定義出力完了通知
				sC1.SetCallbackFunc(0xA30C, cbA30C);    // マガジン状態変更通知
				sC1.SetCallbackFunc(0xA30D, cbA30D);    // マガジン確認（出力完了）完了通知
				sC1.SetCallbackFunc(0xA30E, cbA30E);    // 印画物発送完了通知
				// The error callback only logs and dumps the failed message to a temp file; see
				// ErrCallbackOutDevtoPrtMod.
				sC1.SetErrCallbackFunc(new TALMEVEX_IPC_ERR_CALLBACK(ErrCallbackOutDevtoPrtMod));

				// Any nonzero switch value turns on both debug and trace output; only zero turns
				// both off.
				if (CCommonCtrlConfig.contConfig.Debug.POM_IPC_CLIENT_LOG_SW != 0)
				{
					sC1.debugMode = true;
					sC1.traceMode = true;
				}
				else
				{
					sC1.debugMode = false;
					sC1.traceMode = false;
				}

				// Reception begins only after every handler and the error callback are in place.
				sC1.BeginMessageReceive(1);

				// One template object is reused for all printers: the fields set here stay the
				// same for each, and the loop below overwrites the per-printer fields before each
				// file is written.
				ZENROTIX.Controller.Common.XMLACC.NQAXML nqaXml = new ZENROTIX.Controller.Common.XMLACC.NQAXML();
				nqaXml.Version = 1.0;

				nqaXml.StartupParam.Common.IpcInfo.SendMailslot = Dev4Ips;
				nqaXml.StartupParam.Common.IpcInfo.NotifyCheckInterval = 3000;

				nqaXml.StartupParam.ReceiptInfo.HotFolderInfo.Path = HotFoldePath;
				nqaXml.StartupParam.ReceiptInfo.HotFolderInfo.Delete = 2;
				nqaXml.StartupParam.ReceiptInfo.HotFolderInfo.Host = DevIfIni.TalmevexPrnIni.szHostName;
				nqaXml.StartupParam.ReceiptInfo.HotFolderInfo.User = DevIfIni.TalmevexPrnIni.szUserName;
				nqaXml.StartupParam.ReceiptInfo.HotFolderInfo.RetryCount = 3;
				nqaXml.StartupParam.ReceiptInfo.HotFolderInfo.RetryInterval = 30;
				nqaXml.StartupParam.ReceiptInfo.HotFolderInfo.DiskSpace = 1;
				nqaXml.StartupParam.ReceiptInfo.HotFolderInfo.Report = 1;
				nqaXml.StartupParam.ReceiptInfo.HotFolderInfo.ReportPath = DevIfIni.DevCmnIni.szLogPath;
				nqaXml.StartupParam.ReceiptInfo.HotFolderInfo.CmdIntervalTimeOut = 0;

				// sC2 only checks that the Dev4Ips channel can be opened. It retries every 500 ms
				// with no limit on tries, so Initialize blocks until the open succeeds, and then
				// closes the channel without sending anything.
				CTalmevexIpcClient sC2 = new CTalmevexIpcClient();
				eTalmevexIpcResult iRtn = sC2.BeginMessageSend(Dev4Ips, false, 22);
				while (iRtn != eTalmevexIpcResult.Success)
				{
					System.Threading.Thread.Sleep(500); // POMの処理を待つ
					iRtn = sC2.BeginMessageSend(Dev4Ips, false,
												22);
				}
				sC2.EndMessageSend();

				// Handles one printer per pass; an exception at any step jumps to the outer catch
				// with OutMstart still holding the index of the printer being handled.
				for (OutMstart = 0; OutMstart < DevIfIni.TalmevexPrnIni.multiPrn.Length; OutMstart++)
				{
					CCommonLog.outimagelog.LogToMemory(CCommonLog.DEBBUF_LOG_NOTICE, String.Format("【プリンター情報】機種名={0} : ユニット名={1} : IPAdress={2}",
							DevIfIni.TalmevexPrnIni.multiPrn[OutMstart].IN_SystemName,
							DevIfIni.TalmevexPrnIni.multiPrn[OutMstart].UnitName,
							DevIfIni.TalmevexPrnIni.multiPrn[OutMstart].IN_IpAddr));

					// Builds the per-printer IPC name by appending the index, e.g. a base name "X"
					// gives "X0", "X1", … and these names are also used for the hot folder names.
					string Ips = CRegAcc.getIpcName(eRegAcc_MODULE.POM) + (OutMstart).ToString();
					// Inserts the index before the extension, e.g. a startup path "dir/start.xml"
					// becomes "dir/start1.xml" for printer 1.
					string xmlPath = Path.GetDirectoryName(NQAStartupXmlPath)
											+ Path.DirectorySeparatorChar
											+ Path.GetFileNameWithoutExtension(NQAStartupXmlPath)
											+ (OutMstart).ToString()
											+ Path.GetExtension(NQAStartupXmlPath);

					nqaXml.StartupParam.Common.IpcInfo.ReceiveMailslot = Ips;

					// PauseAll and RestartAll send to this stored name, so it must be set before
					// either is called.
					lock (MultiPrnInf)
					{
						MultiPrnInf[OutMstart].Out_ipsName = Ips;
					}

					/* システムモードに応じたプリンタの局数を設定する。
					 * 中モデルの場合、プリンタ機種に応じて2通りの決定方法が存在する。
					 * AGX　→　POMにより管理されているプリンター局数データ
					 * IJ　　→　ドライバより取得されたプリンター局数データ
					 * 注）ただし、試作機のSystem.cmnの値を優先として書き換える。
					 */
					if (CRegAcc.System == SYSTEM_MODE.ACA002)
					{
						// Both branches set the count to the number of configured printers.
						nqaXml.StartupParam.Common.SysInfo.NumberOfPrinter = DevIfIni.TalmevexPrnIni.multiPrn.Length;
					}
					else // CN & CE //
					{
						// 試作機対応のため、変更禁止！！
						// CEで使用するのはMultiPrintserconfig．xmlの登録数が6までなため、それ以上の登録はできない。
						nqaXml.StartupParam.Common.SysInfo.NumberOfPrinter = DevIfIni.TalmevexPrnIni.multiPrn.Length;

					}
					// ASCII16bit数
					// 第二ソースではＡＳＣＩの3桁
					nqaXml.StartupParam.Common.ErrInfo.SettingNumber = (uint)DevIfIni.TalmevexPrnIni.multiPrn[OutMstart].SettingNumber; // 試作対応のためにＸＭＬから取得

					// Serial number and unit name are copied from the same printer entry as
					// SettingNumber.
					nqaXml.StartupParam.Common.ErrInfo.SerialNumber = DevIfIni.TalmevexPrnIni.multiPrn[OutMstart].SerialNumber;
					nqaXml.StartupParam.Common.ErrInfo.UnitName = DevIfIni.TalmevexPrnIni.multiPrn[OutMstart].UnitName;

					nqaXml.StartupParam.PrinterInfo.ConnectionInfo.PrinterVersion = DevIfIni.TalmevexPrnIni.multiPrn[OutMstart].IF_Version;  // InDevriceのメッセージにそって設定する
					nqaXml.StartupParam.PrinterInfo.ConnectionInfo.InterfaceKind = DevIfIni.TalmevexPrnIni.multiPrn[OutMstart].IN_InterfaceKind;
					nqaXml.StartupParam.PrinterInfo.ConnectionInfo.IPAddress = DevIfIni.TalmevexPrnIni.multiPrn[OutMstart].IN_IpAddr;
					// POMのパラメータに設定するIPアドレス順
					MasterPrtPriorityList.Add(DevIfIni.TalmevexPrnIni.multiPrn[OutMstart].IN_IpAddr);
					nqaXml.StartupParam.PrinterInfo.ConnectionInfo.MachineType = DevIfIni.TalmevexPrnIni.multiPrn[OutMstart].IN_SystemName;

					// Each printer gets three folders under HotFoldePath, e.g. for "X0": "X0",
					// "X0_Urgent" and "X0_Fastest", made absolute by GetFullPath.
					nqaXml.StartupParam.ReceiptInfo.HotFolderInfo.Path = Path.GetFullPath(HotFoldePath + Path.DirectorySeparatorChar + Ips);
					nqaXml.StartupParam.ReceiptInfo.HotFolderInfo.PathUrgent = Path.GetFullPath(HotFoldePath + Path.DirectorySeparatorChar + Ips + "_Urgent");
					nqaXml.StartupParam.ReceiptInfo.HotFolderInfo.PathFastest = Path.GetFullPath(HotFoldePath + Path.DirectorySeparatorChar + Ips + "_Fastest");
					nqaXml.StartupParam.Common.ErrInfo.SoftName = DevIfIni.TalmevexPrnIni.multiPrn[OutMstart].SoftName;
					nqaXml.StartupParam.ReceiptInfo.HotFolderInfo.PomLogPath = DevIfIni.TalmevexPrnIni.multiPrn[OutMstart].PomLogPath;
					nqaXml.StartupParam.ReceiptInfo.HotFolderInfo.NpsLogPath = DevIfIni.TalmevexPrnIni.multiPrn[OutMstart].NpsLogPath;
					nqaXml.StartupParam.PrinterInfo.ConnectionInfo.NPS_Kind = DevIfIni.TalmevexPrnIni.multiPrn[OutMstart].NPS_Kind;

					try
					{
						// If reading the first message-language entry throws, the exception is
						// logged and "ENGLISH" is written instead, so startup continues.
						nqaXml.StartupParam.Common.ConfigInfo.Language = CCommonConfigXml.configXml.m_FSystem_Settings.m_VMsg_Data[0];
					}
					catch (Exception e)
					{
						CCommonLog.outimagelog.LogToMemory(CCommonLog.DEBBUF_LOG_FATAL, String.Format("Exception : {0} : {1}", e.Message, e.GetType().ToString()));
						CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
						nqaXml.StartupParam.Common.ConfigInfo.Language = "ENGLISH";
					}

					try
					{
						// Existing folders are deleted recursively so each start begins with empty
						// folders; a failure here is only logged and flushed, and the loop
						// continues.
						if (Directory.Exists(nqaXml.StartupParam.ReceiptInfo.HotFolderInfo.Path))
						{
							Directory.Delete(nqaXml.StartupParam.ReceiptInfo.HotFolderInfo.Path, true);
							CCommonLog.outimagelog.LogToMemory(CCommonLog.DEBBUF_LOG_INFO, string.Format("[PRINTER     ]通常フォルダ削除: {0}", nqaXml.StartupParam.ReceiptInfo.HotFolderInfo.Path));
						}
						if (Directory.Exists(nqaXml.StartupParam.ReceiptInfo.HotFolderInfo.PathUrgent))
						{
							Directory.Delete(nqaXml.StartupParam.ReceiptInfo.HotFolderInfo.PathUrgent, true);
							CCommonLog.outimagelog.LogToMemory(CCommonLog.DEBBUF_LOG_INFO, string.Format("[PRINTER     ]超特急フォルダ削除: {0}", nqaXml.StartupParam.ReceiptInfo.HotFolderInfo.PathUrgent));
						}
						if (Directory.Exists(nqaXml.StartupParam.ReceiptInfo.HotFolderInfo.PathFastest))
						{
							Directory.Delete(nqaXml.StartupParam.ReceiptInfo.HotFolderInfo.PathFastest, true);
						}
					}
					catch (Exception e)
					{
						CCommonLog.outimagelog.LogToMemory(CCommonLog.DEBBUF_LOG_FATAL, e.Message + " : " + e.GetType().ToString());
						CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
						CCommonLog.outimagelog.FileOut();
					}

					// Creation is outside the inner try, so a failure here goes to the outer catch
					// and marks this printer and all later ones as 2.
					Directory.CreateDirectory(nqaXml.StartupParam.ReceiptInfo.HotFolderInfo.Path);
					CCommonLog.outimagelog.LogToMemory(CCommonLog.DEBBUF_LOG_INFO, string.Format("[PRINTER     ]通常フォルダ作成: {0}", nqaXml.StartupParam.ReceiptInfo.HotFolderInfo.Path));
					Directory.CreateDirectory(nqaXml.StartupParam.ReceiptInfo.HotFolderInfo.PathUrgent);
					CCommonLog.outimagelog.LogToMemory(CCommonLog.DEBBUF_LOG_INFO, string.Format("[PRINTER     ]超特急フォルダ作成: {0}", nqaXml.StartupParam.ReceiptInfo.HotFolderInfo.PathUrgent));
					Directory.CreateDirectory(nqaXml.StartupParam.ReceiptInfo.HotFolderInfo.PathFastest);
					CCommonLog.outimagelog.LogToMemory(CCommonLog.DEBBUF_LOG_INFO, string.Format("[PRINTER     ]最速フォルダ作成: {0}", nqaXml.StartupParam.ReceiptInfo.HotFolderInfo.PathFastest));

					// The file must exist before the process start, because the process is given
					// "/F " plus this path.
					XmlAccess.XMLStruct2File(nqaXml, xmlPath);

					// In EZSM mode the printer is looked up in the all-printers XML by its first
					// IP address. The loop does not stop at a match, so the last matching entry
					// decides. With no match the flag stays false.
					if (RunningMode.IsEZSMMode())
					{
						ZENROTIX.Controller.Common.XMLACC.ALLPRNXML AllPrnXml = ZENROTIX.Controller.Common.ALLPRNXMLMan.get();
						lock (MultiPrnInf)
						{
							bool qssIsSetUpType1Algo = false;
							// NPS設定があるのならPOMを起動する
							for (int ii = 0; ii < AllPrnXml.m_VPrinters_Info.Count; ++ii)
							{
								if (AllPrnXml.m_VPrinters_Info[ii].m_VIPAddress.Count > 0
									&& AllPrnXml.m_VPrinters_Info[ii].m_VIPAddress[0] == MultiPrnInf[OutMstart].IN_IpAddr)
								{
									qssIsSetUpType1Algo = IsQSSSetUpType1AlgoType(AllPrnXml.m_VPrinters_Info[ii]);
								}
							}

							// When the check is false, no process is started and Out_Result
							// becomes 4 without raising an error, so the loop moves on to the next
							// printer.
							if (qssIsSetUpType1Algo == true)
							{
								// QSSでは使用するプロセスが決まっているのでパスは通常のアプリから取得する
								MultiPrnInf[OutMstart].pomProcess = System.Diagnostics.Process.Start(CRegAcc.getExeName(eRegAcc_MODULE.POM), "/F " + xmlPath);
							}
							else
							{
								MultiPrnInf[OutMstart].Out_Result = 4;
								MultiPrnInf[OutMstart].pomProcess = null;
							}
						}
					}
					else
					{
						lock (MultiPrnInf)
						{
							// A failed launch sets this printer to 2 and throws, so the outer
							// catch marks it and every later printer as 2.
							if (!StartUpOutM(xmlPath, out MultiPrnInf[OutMstart].pomProcess))
							{
								MultiPrnInf[OutMstart].Out_Result = 2;
								throw new System.ApplicationException();
							}
						}
					}
				}
			}
			catch (System.Exception ex)
			{
				// Logs the error and flushes the log to file before changing any printer state.
				CCommonLog.outimagelog.LogToMemory(CCommonLog.DEBBUF_LOG_INFO, string.Format("プリント出力モジュール初期化エラー: {0}", ex.Message));
				CCommonLog.putLogStackTrace(CCommonLog.outimagelog, ex.StackTrace);
				CCommonLog.outimagelog.FileOut();

				lock (MultiPrnInf)
				{
					// Example: with three printers and a failure at index 1, printers 1 and 2 are
					// set to 2, and only printer 0 is checked by the next loop.
					for (int i = OutMstart; i < DevIfIni.TalmevexPrnIni.multiPrn.Length; i++)
					{
						MultiPrnInf[i].Out_Result = 2;  // 異常終了
					}
					for (int i = 0; i < OutMstart; i++)
					{
						// If any earlier printer is still at 3, the method returns ERR_INIT
						// without queuing the re-init event.
						if (MultiPrnInf[i].Out_Result == 3)
						{
							ErrCode = E_RET_ERR.ERR_INIT;
							return false;
						}
					}
				}
				// システム全体で状態変更を通知する
				EventMessageStartPrint EventStart = new EventMessageStartPrint();
				EventStart.MessageID = EvtMsg.OutMReInit;  // 中リトライイベント
				EventStart.MultiPrnInf = MultiPrnInf;
				m_queBuffer.EnqueueEvent(EventStart);
				ErrCode = E_RET_ERR.ERR_INIT;
				return false;
			}
			// Reached only when every printer was handled without an exception, including EZSM
			// printers left at 4.
			ErrCode = E_RET_ERR.ERR_SUCCESS;
			return true;
		}

		// 商用プリンタか判断するメソッドを追加
		private static bool IsCommercialPrinter(ZENROTIX.Controller.Common.XMLACC.Printers_Info prnInfo)
		{
			// True only when m_FIF_Kind is 1 and the first NPS kind entry exists and is 1; an
			// empty NPS kind list gives false.
			bool isCommercialPrinter = false;
			if (prnInfo.m_FIF_Kind == 1)
			{
				if (prnInfo.m_VNPS_Kind.Count > 0 && prnInfo.m_VNPS_Kind[0] == 1)
				{
					isCommercialPrinter = true;
				}
			}
			return isCommercialPrinter;
		}

		/// <summary>
		/// True only for a non-commercial printer whose first machine type ID is 0 or 2 and whose
		/// first setup algorithm value is below 200. Other IDs, empty lists and commercial printers
		/// give false.
		/// </summary>
		private static bool IsQSSSetUpType1AlgoType(ZENROTIX.Controller.Common.XMLACC.Printers_Info prnInfo)
		{
			bool isSetUpType1Algo = false;
			// 商用プリンタの場合、今後は展開機能のみ実行するため、
			// 商用プリンタは常にfalseを返します。
			if (IsCommercialPrinter(prnInfo) == true)
			{
				isSetUpType1Algo = false; // 常にfalse
			}
			else if (prnInfo.m_VMachineTypeID.Count > 0)
			{
				switch (prnInfo.m_VMachineTypeID[0])
				{
					case 0: // Tyke II A Proの場合
					case 2: // Ace III Proの場合:
						{
							if (prnInfo.m_VSetupAlgorithm.Count > 0)
							{
								// Example: machine type 2 with algorithm 150 gives true; with
								// algorithm 200 or more it gives false.
								if (prnInfo.m_VSetupAlgorithm[0] < 200)
								{
									isSetUpType1Algo = true;
								}
								else
								{
									isSetUpType1Algo = false;
								}
							}
							break;
						}
					case 1: // IJ（TypeIX/XA）の場合
						{
							isSetUpType1Algo = false;
							break;
						}
				}
			}
			return isSetUpType1Algo;
		}
		/// <summary>
		/// Scans every printer entry and keeps the last whose first IP address equals ipAdress;
		/// with no match it returns None.
		/// </summary>
		private static PrinterType getPrinterType(string ipAdress)
		{
			ZENROTIX.Controller.Common.XMLACC.ALLPRNXML AllPrnXml = ZENROTIX.Controller.Common.ALLPRNXMLMan.get();
			ZENROTIX.Controller.Common.XMLACC.Printers_Info thisXml = null;
			foreach (ZENROTIX.Controller.Common.XMLACC.Printers_Info prnInfo in AllPrnXml.m_VPrinters_Info)
			{
				if (ipAdress == prnInfo.m_VIPAddress[0])
				{
					thisXml = prnInfo;
				}
			}
			if (thisXml == null)
			{
				return PrinterType.None;
			}

			PrinterType printerType = PrinterType.None;
			if (IsCommercialPrinter(thisXml))
			{
				printerType = PrinterType.CommercialPrinter;
			}
			else if (thisXml.m_VMachineTypeID.Count > 0)
			{
				// Uses the same machine type grouping as IsQSSSetUpType1AlgoType: 0 and 2 map to
				// Agx, 1 maps to IJ, and any other ID or an empty list leaves None.
				switch (thisXml.m_VMachineTypeID[0])
				{
					// Tyke II A Proの場合
					// Ace III Proの場合:
					case 0:
					case 2:
						printerType = PrinterType.Agx;
						break;
					// IJ（TypeIX/XA）の場合
					case 1:
						printerType = PrinterType.IJ;
						break;
				}
			}
			return printerType;
		}

		#region 内部メソッド
		/// <summary>
		/// Returns false only when Process.Start throws, and pomProcess is then null; the exception
		/// is logged here and not rethrown.
		/// </summary>
		private bool StartUpOutM(String str, out Process pomProcess)
		{
			bool bret = true;
			pomProcess = null;

			try
			{
				// Only the launch is checked here; the process is kept so that End can close it
				// (its end answer is 0xA007). A POM that exits after starting is not detected here.
				pomProcess = Process.Start(CRegAcc.getExeName(eRegAcc_MODULE.POM), "/F " + str);
			}
			catch (Exception ex)
			{
				CCommonLog.outimagelog.LogToMemory(CCommonLog.DEBBUF_LOG_FATAL, String.Format("StartUpOutM() : Exception", ex.Message, ex.GetType().ToString()));
				CCommonLog.putLogStackTrace(CCommonLog.outimagelog, ex.StackTrace);
				bret = false;
			}
			return bret;
		}
		#endregion
		/// <summary>
		/// POMからのエラーコールバック
		/// </summary>
		public int ErrCallbackOutDevtoPrtMod(Object obj, eTalmevexIpcResult errNo)
		{
			// The cast assumes the IPC layer passes a TIpcData; any other type throws
			// InvalidCastException out of the callback.
			TIpcData ipcData = (TIpcData)obj;
			CCommonLog.outimagelog.LogToMemory(CCommonLog.DEBBUF_LOG_FATAL, "ErrCallbackOutDevtoPrtMod()");
			CCommonLog.outimagelog.LogToMemory(CCommonLog.DEBBUF_LOG_FATAL, "                            : ErrNo=" + errNo.ToString());
			CCommonLog.outimagelog.LogToMemory(CCommonLog.DEBBUF_LOG_FATAL, "                            : MessageID=0x" + ipcData.messageID.ToString("X"));
			CCommonLog.outimagelog.LogToMemory(CCommonLog.DEBBUF_LOG_FATAL, "                            : computerName=" + ipcData.computerName);
			CCommonLog.outimagelog.LogToMemory(CCommonLog.DEBBUF_LOG_FATAL, "                            : ReplyName=" + ipcData.ReplyName);
			CCommonLog.outimagelog.LogToMemory(CCommonLog.DEBBUF_LOG_FATAL, "                            : threadID=" + ipcData.threadID.ToString());
			CCommonLog.outimagelog.LogToMemory(CCommonLog.DEBBUF_LOG_FATAL, "                            : DataLen=" + ipcData.dataLen.ToString());
			// Each byte is widened to a char one-for-one, so the dump keeps byte values as they
			// are and does no text decoding.
			char[] szData = new char[ipcData.data.Length];
			for (int i = 0; i < ipcData.data.Length; i++)
			{
				szData[i] = (char)ipcData.data[i];
			}
			// GetTempFileName creates a new empty file on each call, so every error leaves its own
			// dump file, and its path is written to the log.
			string logPath = Path.GetTempFileName();
			StreamWriter sw = new StreamWriter(logPath);
			sw.Write(szData);
			sw.Close();
			CCommonLog.outimagelog.LogToMemory(CCommonLog.DEBBUF_LOG_FATAL, "ErrCallbackOutDevtoPrtMod() = " + logPath);
			// Always returns 1, whatever the error number was.
			return 1;
		}

		/// <summary>
		/// 全体停止
		/// </summary>
		/// <returns>
		/// false：停止できなかったプリンタがあったことを返す。
		/// true：全プリンタが停止した(印刷は終了していない）ことを返す。
		/// </returns>
		public bool PauseAll(EventMessageStopAll eventStopAll)
		{
			// 応答結果
			bool Judge = false;

			// プリンタ情報がNULLの場合
			if (MultiPrnInf == null)
			{
				// With no printer list, nothing is sent and the result is false.
				return false;
			}

			// Builds one message with a single header and single source block; the header fields
			// are fixed and the same for every printer.
			ZENROTIX.Controller.Common.XMLACC.NQA2XML_3A04 msg = new ZENROTIX.Controller.Common.XMLACC.NQA2XML_3A04();

			msg.m_VIPC_Header_NQA.Add(new IPC_Header_NQA());
			msg.m_VIPC_Header_NQA[0].m_VSource_Info_NQA.Add(new Source_Info_NQA());

			msg.m_VIPC_Header_NQA[0].m_VVersion.Add("1.00");
			msg.m_VIPC_Header_NQA[0].m_VMessageID.Add("0x3A04");
			msg.m_VIPC_Header_NQA[0].m_VSource_Info_NQA[0].m_Vhost.Add("POM");
			msg.m_VIPC_Header_NQA[0].m_VSource_Info_NQA[0].m_VThrd_ID.Add("1");
			msg.m_VIPC_Header_NQA[0].m_VSource_Info_NQA[0].m_VReply_To.Add("0000");
			msg.m_VIPC_Header_NQA[0].m_VSource_Info_NQA[0].m_VForward_To.Add("0000");

			// If reading the mode throws, Default is sent.
			EventMessageStopAll.eModeStopAll stopAllMode = EventMessageStopAll.eModeStopAll.Default;
			// A null eventStopAll also lands in the catch, because reading the property throws
			// NullReferenceException.
			try
			{
				stopAllMode = eventStopAll.StopAllMode;
			}
			catch (System.Exception ex)
			{
				CCommonLog.outimagelog.LogToMemory(CCommonLog.DEBBUF_LOG_FATAL, "全体停止イベント例外 " + ex.Message + " !!!");

			}

			msg.m_VIPC_Body_3A04.Add(new IPC_Body_3A04());
			// The enum value is sent as its unsigned number.
			msg.m_VIPC_Body_3A04[0].m_VMode.Add((uint)stopAllMode);

			byte[] data = null;
			// Serialized once; the same bytes go to every printer.
			XmlAccess.XMLStruct2Mem(msg, out data);

			lock (MultiPrnInf)
			{
				try
				{
					// Each printer's stop field follows its own send result. Judge becomes true as
					// soon as any send succeeds. If a send throws, the remaining printers are
					// skipped, the error is logged and flushed, and the Judge value reached so far
					// is returned.
					for (uint i = 0; i < MultiPrnInf.Length; i++)
					{
						// 停止処理
						if (sendIpcToPOM(MultiPrnInf[i].Out_ipsName, data, i, 0x3A04) == eTalmevexIpcResult.Success)
						{
							// 停止成功
							MultiPrnInf[i].stop = Status.STOP; // 停止
							Judge = true;
						}
						else
						{
							// 停止失敗
							MultiPrnInf[i].stop = Status.OPERATE; // 稼動
						}
					}
				}
				catch (System.Exception ex)
				{
					CCommonLog.outimagelog.LogToMemory(CCommonLog.DEBBUF_LOG_INFO, "PauseAll() : " + ex.Message + " : " + ex.GetType().ToString());
					CCommonLog.putLogStackTrace(CCommonLog.outimagelog, ex.StackTrace);
					CCommonLog.outimagelog.FileOut();
				}
			}
			return Judge;
		}

		/// <summary>
		/// 全体再開
		/// </summary>
		/// <returns>
		/// false：再開できなかったプリンタがあったことを返す。
		/// true：全プリンタが再開したことを返す。
		/// </returns>
		public bool RestartAll()
		{
			// 応答結果
			bool Judge = false;

			// プリンタ情報がNULLの場合
			if (MultiPrnInf == null)
			{
				// With no printer list, nothing is sent and the result is false.
				return false;
			}

			// Same fixed header as PauseAll, but with no body, so only the message ID differs.
			ZENROTIX.Controller.Common.XMLACC.NQA2XML_3A05 msg = new ZENROTIX.Controller.Common.XMLACC.NQA2XML_3A05();

			msg.m_VIPC_Header_NQA.Add(new IPC_Header_NQA());
			msg.m_VIPC_Header_NQA[0].m_VSource_Info_NQA.Add(new Source_Info_NQA());

			msg.m_VIPC_Header_NQA[0].m_VVersion.Add("1.00");
			msg.m_VIPC_Header_NQA[0].m_VMessageID.Add("0x3A05");
			msg.m_VIPC_Header_NQA[0].m_VSource_Info_NQA[0].m_Vhost.Add("POM");
			msg.m_VIPC_Header_NQA[0].m_VSource_Info_NQA[0].m_VThrd_ID.Add("1");
			msg.m_VIPC_Header_NQA[0].m_VSource_Info_NQA[0].m_VReply_To.Add("0000");
			msg.m_VIPC_Header_NQA[0].m_VSource_Info_NQA[0].m_VForward_To.Add("0000");

			byte[] data = null;
			// Serialized once and reused for every printer.
			XmlAccess.XMLStruct2Mem(msg, out data);

			lock (MultiPrnInf)
			{
				// Printers marked OPERATE are skipped, so only those PauseAll marked as stopped
				// are sent 0x3A05. Judge is true if at least one send succeeds, and false when
				// every printer is OPERATE.
				for (uint i = 0; i < MultiPrnInf.Length; i++)
				{
					// 全体停止はしていない場合
					if (MultiPrnInf[i].stop == Status.OPERATE)
					{

					}
					else if (sendIpcToPOM(MultiPrnInf[i].Out_ipsName, data, i, 0x3A05) == eTalmevexIpcResult.Success)
					{
						// 再開処理成功
						MultiPrnInf[i].stop = Status.STOP;
						Judge = true;
					}
					else
					{
						// 再開失敗
						MultiPrnInf[i].stop = Status.OPERATE;
					}
				}
			}
			// A printer whose resume send failed is now marked OPERATE, so a later RestartAll
			// skips it.
			return Judge;
		}

		#endregion
	}
}
