/*
 * Handles the promotion print setup for an order, the judge and acquire requests sent to the PRM
 * process over IPC, and the decoding of incoming IPC XML messages. WGPromoPrintCheck reads the
 * order and print-channel settings from the database and looks up a promo row and an ini format.
 * When every check passes, it rewrites the first pricing-sheet setting, saves it, and marks the
 * row status "1". judgeStartSend, judgeCorrSendData and judgeEndSendData build XML through
 * m_ManageOrderData and hand it to sendDataToPRM, which creates the shared m_sendClientPRM on
 * first use. CancelJudge and IsJudgeCompleted reconcile acquireTbl and judgeTbl state, and
 * IsJudgeCompleted reads m_data4302, which Anaraiz4302_Preprocessing loads.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;
using System.Diagnostics;
using ZENROTIX.COMMON.LOG;
using System.Data;
using Npgsql;
using System.IO;

namespace ZENROTIX.Controller.ManageOrder
{
	public partial class OrderStateMachine
	{
		/// <summary>
		/// Decides whether this order gets a promotion print. If so, it switches the first
		/// pricing-sheet setting to the promo format and copies the promo details into
		/// orderData.orderData.WGPromoPrint. Every failed check returns early. Only a GetData
		/// failure sets bNeedCheckRestart.
		/// </summary>
		public static void WGPromoPrintCheck(ref tOrderData orderData, CTalmevexLogCommon2 orderLog, DB.manageOrder.manageOrderData manageOrderData)
		{
			// Only the first m_VPicture_Care_Plus entry's switch is checked; a null or empty list
			// leaves the feature off.
			bool bDo = false;
			// WG拡張機能 Care + 企画 プロモーションプリント
			if (CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus != null &&
				CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus.Count > 0 &&
				CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus[0].m_FPCP_SW == (uint)eOnOff.ON)
			{
				bDo = true;
			}
			if (!bDo)
			{
				return;
			}
			// 外出しプリントありか？(１ページ目プリント出しは有効、ＥＺ性は対象外。ヨガ＆その他に関してはＥＺ性も対象だが）
			if (orderData.orderData.OutPrintSw == eOnOff.OFF)
			{
				return;
			}
			Order_Info orderInfo = new Order_Info();
			manageOrderData.selectOrder_InfoToStruct(orderData.orderData.Order_ID, out orderInfo);

			PrintCH_Settings printCh = new PrintCH_Settings();
			// printCh is edited further down and written back with UpdatePrintCH_Settings, so it
			// must hold the stored settings for this Order_ID.
			manageOrderData.selectPrintCH_SettingsToStruct(orderData.orderData.Order_ID, ref printCh);

			// 用紙LFPの場合対象外
			bool noLFP = false;
			// A paper type counts as LFP when the first of its custom machine type names starts
			// with "LFP", compared ignoring case (the true argument). Paper types with no names
			// are skipped.
			foreach (var f in printCh.m_FPaper_Setting.m_VPaper_Type)
			{
				if (f.m_VCustom_MachineTypeName.Count > 0)
				{
					string s = f.m_VCustom_MachineTypeName[0];
					if (s.StartsWith("LFP", true, null))
					{
						noLFP= true;
						break;
					}
				}
			}
			if (noLFP)
			{
				orderLog.LogToMemory(2, string.Format("<<<WGプロモーションプリント>>> NG LFP"));
				return;
			}

			// 注文元イニシャル
			string strOrderOrigin = "KIOSK"; // 現像機
			// A WAGTower host type takes precedence over the user name. The user name is
			// uppercased, so "internet" also matches; anything else stays KIOSK.
			if (orderInfo.m_VSrc_Host_Type.Count > 0 && orderInfo.m_VSrc_Host_Type[0] == (uint)eFSrc_Host_Type.WAGTower)
			{
				strOrderOrigin = "WAG";
			}
			else if (orderInfo.m_VSrc_User_Name.Count > 0 && orderInfo.m_VSrc_User_Name[0].ToUpper() == "INTERNET")
			{
				strOrderOrigin = "INTERNET";
			}

			// 注文番号
			string strOrderNumber = int.Parse(orderData.orderData.Order_No_Disp).ToString();
			// 注文番号(IDフィールド用, 数字6桁で０詰め)
			string strIDOrderNumber = int.Parse(orderData.orderData.Order_No_Disp).ToString("000000");

			// The two order numbers differ only in padding, e.g. Order_No_Disp "0042" gives "42"
			// and "000042". int.Parse throws if Order_No_Disp is not numeric.
			PromoPrintTable promoPrintTable = new PromoPrintTable();
			PROMO_PRINT_DATA promoPrintData = new PROMO_PRINT_DATA();
			var retcode = promoPrintTable.GetData(strOrderOrigin, strOrderNumber, strIDOrderNumber, ref promoPrintData);
			if (retcode != PromoPrintTable.RETCODE.OK)
			{
				orderLog.LogToMemory(2, string.Format("<<<WGプロモーションプリント>>> NG GetData({0})", retcode.ToString()));
				// This is the only failure that sets bNeedCheckRestart; the later checks just
				// return.
				orderData.orderData.WGPromoPrint.bNeedCheckRestart = true;

				return;
			}
			else
			{
				orderLog.LogToMemory(2, string.Format("<<<WGプロモーションプリント>>> {0} / {1} / {2} / {3} / {4}", promoPrintData.OrderOrigin.Text, promoPrintData.OriginOrderNumber.Text, promoPrintData.EnvelopeNumber.Text, promoPrintData.PromoPrintFile.Text, promoPrintData.Status.Text));
			}

			// Only status "0" continues; the last step of this method writes "1" to this row's
			// status.
			if (promoPrintData.Status.Text != "0")
			{
				orderLog.LogToMemory(2, string.Format("<<<WGプロモーションプリント>>> NG Status({0})", promoPrintData.Status.Text));
				return;
			}

			// プロモーションプリントHTMLファイル
			string promoPrintHtmlPath = CRegAcc.GetCommonDataPath() + @"\Package\" + promoPrintData.PromoPrintFile.Text;
			if (!File.Exists(promoPrintHtmlPath))
			{
				orderLog.LogToMemory(2, string.Format("<<<WGプロモーションプリント>>> NG ファイルが見つからない({0})", promoPrintHtmlPath));
				return;
			}
			// The type number becomes the ini section name padded to three digits, e.g. 7 gives
			// "007".
			int promoPrintTypeNo = CWGPromoPrint.GetPromoPrintTypeNo(promoPrintData.PromoPrintFile.Text);

			// PromoTemplate.iniからプリントフォーマット名取得
			System.Text.StringBuilder strRet = new System.Text.StringBuilder(1024);
			// 最初に指定した用紙のプリントフォーマットファイル＆フォーマット番号を適用するように(決めうち)
			string sectionName = promoPrintTypeNo.ToString("000");
			// paperType comes from the first pricing-sheet setting and haba from the paper type
			// with that number. If several match, the last one wins; if none match, haba stays 0
			// and the keys become "FormatNo_0mm" and "FormatFile_0mm".
			uint paperType = 0;
			uint haba = 0;
			if (printCh.m_VPricingSheetPrintSetting.Count > 0)
			{
				paperType = printCh.m_VPricingSheetPrintSetting[0].m_FPaper_Type_No;
			}
			else
			{
				orderLog.LogToMemory(2, string.Format("<<<WGプロモーションプリント>>> NG m_VPricingSheetPrintSettingノードがない"));
				return;
			}
			for (int j = 0; j < printCh.m_FPaper_Setting.m_VPaper_Type.Count; j++)
			{
				if (paperType == printCh.m_FPaper_Setting.m_VPaper_Type[j].m_FPaper_Type_No)
				{
					haba = printCh.m_FPaper_Setting.m_VPaper_Type[j].m_FHaba;
				}
			}
			// Integer division by 10 picks the key, e.g. haba 1520 gives "FormatNo_152mm".
			string formatNoKeyName = string.Format("FormatNo_{0:0}mm", haba / 10);
			// The same StringBuilder is reused for both reads, so ToString is taken after each
			// call to keep its value. A missing key reads as the empty default.
			WIN32API.CTalmevexWin32API.PreGetPrivateProfileString(sectionName, formatNoKeyName, "", strRet, (uint)strRet.Capacity, CRegAcc.GetCommonDataPath() + @"\Package\PromoTemplate.ini");
			string formatNoString = strRet.ToString();
			string formatFileKeyName = string.Format("FormatFile_{0:0}mm", haba / 10);
			WIN32API.CTalmevexWin32API.PreGetPrivateProfileString(sectionName, formatFileKeyName, "", strRet, (uint)strRet.Capacity, CRegAcc.GetCommonDataPath() + @"\Package\PromoTemplate.ini");
			string formatFileString = strRet.ToString();
			// Every missing key is named in the log line, e.g.
			// "[007]-FormatNo_152mm-FormatFile_152mm".
			if (formatNoString == "" || formatFileString == "")
			{
				string s = string.Format("[{0}]", sectionName);
				if (formatNoString == "")
				{
					s += string.Format("-{0}", formatNoKeyName);
				}
				if (formatFileString == "")
				{
					s += string.Format("-{0}", formatFileKeyName);
				}

				orderLog.LogToMemory(2, string.Format("<<<WGプロモーションプリント>>> NG PromoTemplate.ini({0})", s));
				return;
			}

			string formatFilePath = CRegAcc.GetCommonDataPath() + @"\Package\" + formatFileString;
			if (!File.Exists(formatFilePath))
			{
				orderLog.LogToMemory(2, string.Format("<<<WGプロモーションプリント>>> NG フォーマットファイルが見つからない({0})", formatFilePath));
				return;
			}

			// The original pricing-sheet switch and format are saved once, guarded by _ORG, so a
			// later call does not overwrite them with promo values.
			if (!orderData.orderData.WGPromoPrint._ORG && printCh.m_VPricingSheetPrintSetting.Count > 0)
			{
				orderData.orderData.WGPromoPrint._ORG_FOutPricingSheetSw = printCh.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw;
				orderData.orderData.WGPromoPrint._ORG_FPricingSheet = printCh.m_VPricingSheetPrintSetting[0].m_FPricingSheet;
				orderData.orderData.WGPromoPrint._ORG = true;
			}

			if (printCh.m_VPricingSheetPrintSetting.Count > 0)
			{
				printCh.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw = 1; // ON
				// uint.Parse throws unless the ini value is a non-negative integer; FormatNo below
				// uses int.Parse on the same string.
				printCh.m_VPricingSheetPrintSetting[0].m_FPricingSheet = uint.Parse(formatNoString);
			}
			else
			{
				orderLog.LogToMemory(2, string.Format("<<<WGプロモーションプリント>>> NG m_VPricingSheetPrintSettingノードがない"));
				return;
			}

			// The edited settings are stored before the in-memory WGPromoPrint fields are filled
			// and before the promo row status changes.
			manageOrderData.UpdatePrintCH_Settings(orderData.orderData.Order_ID, printCh);

			orderData.orderData.WGPromoPrint.bEnable = true;
			orderData.orderData.WGPromoPrint.OrderOrigin = promoPrintData.OrderOrigin.Text;
			orderData.orderData.WGPromoPrint.OriginOrderNumber = promoPrintData.OriginOrderNumber.Text;
			orderData.orderData.WGPromoPrint.EnvelopeNumber = promoPrintData.EnvelopeNumber.Text;
			orderData.orderData.WGPromoPrint.PromoPrintFile = promoPrintData.PromoPrintFile.Text;
			orderData.orderData.WGPromoPrint.FormatNo = int.Parse(formatNoString);
			orderData.orderData.WGPromoPrint.FormatFile = formatFileString;

			// The promo row is keyed by origin, origin order number and envelope number, and its
			// status is set to "1".
			promoPrintTable.UpdateStatus(promoPrintData.OrderOrigin.Text, promoPrintData.OriginOrderNumber.Text, promoPrintData.EnvelopeNumber.Text, "1");
		}


		/// <summary>
		/// 判定要求データを作成し送信する
		/// </summary>
		/// <param name="Order_ID"></param>
		/// <param name="Piece_ID"></param>
		/// <remarks></remarks>
		bool judgeStartSend(string Order_ID, uint Piece_ID, uint Output_IntertuptNum, ref tOrderData orderData)
		{
			// The media type comes from the acquireTbl entry for this piece, with PAPER as the
			// fallback.
			eAcquireItemMedia media = GetMediaType(orderData, Piece_ID);

			// If EZ lab mode is on but m_VsMakeMediaOutType is empty, xmlp stays empty, so nothing
			// is sent and false is returned.
			string xmlp = string.Empty;

			//ＥＺラボ通常ＥＺＳＭ判断
			if (RunningMode.IsEZLabMode() == true)
			{
				//画像ＤＢ作成出力タイプ
				if (CCommonConfigXml.configXml.m_VEZLab_Settings[0].m_FEZLab_Output_Setting.m_VsMakeMediaOutType.Count > 0)
				{
					//画像ＤＢ作成出力タイプ０＝コンソール出力　１＝ＥＺラボIN
					if (CCommonConfigXml.configXml.m_VEZLab_Settings[0].m_FEZLab_Output_Setting.m_VsMakeMediaOutType[0] == (uint)1)
					{//ＥＺラボからＩＮする場合は自機ＥＺラボ印刷スイッチで抑止判断する。

						// Output type 1 passes EzLabOutMediaSW as the suppression switch.
						xmlp = m_ManageOrderData.Make3400Data(Order_ID, Piece_ID, Output_IntertuptNum, (uint)media, orderData.orderData.OutMediaServiceName, (int)orderData.orderData.EzLabOutMediaSW);
					}
					else
					{//コンソールからＩＮする場合は、自機出力スイッチで抑止判断する。

						// Any other output type passes OutMediaSw instead.
						xmlp = m_ManageOrderData.Make3400Data(Order_ID, Piece_ID, Output_IntertuptNum, (uint)media, orderData.orderData.OutMediaServiceName, (int)orderData.orderData.OutMediaSw);

					}
				}
			}
			else
			{
				//通常ＥＺＳＭ

				//通常ＥＺＳＭから割り込みを考えない

				xmlp = m_ManageOrderData.Make3400Data(Order_ID, Piece_ID, Output_IntertuptNum, (uint)media, orderData.orderData.OutMediaServiceName, (int)orderData.orderData.OutMediaSw);

			}


			// An empty result from Make3400Data means nothing is sent. Otherwise true is returned
			// once the send is attempted, whatever sendDataToPRM reports.
			if (xmlp.Length > 0)
			{
				//判定要求中ダイアログ表示
				orderData.OpenJudgeWindow = true;
				// OpenJudgeWindow is set before sending. CancelJudge treats it as a reason to
				// cancel, and IsJudgeCompleted clears it.
				sendDataToPRM(xmlp, (uint)eSendMessageID.AcquireItemReq, orderData.orderData.Order_No_Disp);
				//判定オーダー情報更新
				JudgeOrderFixSend(ref orderData);

				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// 出力メディアを判定するメソッド
		/// </summary>
		/// <param name="orderData"></param>
		/// <param name="Piece_ID"></param>
		/// <returns></returns>
		eAcquireItemMedia GetMediaType(tOrderData orderData, uint Piece_ID)
		{
			// Returns the media of the first acquireTbl entry with this Piece_ID, or PAPER when
			// none matches.
			for (int i = 0, loopTo = orderData.acquireTbl.Count - 1; i <= loopTo; i++)
			{
				if (orderData.acquireTbl[i].Piece_ID == Piece_ID)
				{
					return orderData.acquireTbl[i].media;
				}
			}
			return eAcquireItemMedia.PAPER;
		}

		/// <summary>
		/// ジャッジ画像情報作成に必要な情報を取得する
		/// </summary>
		/// <param name="orderData"></param>
		/// <param name="Order_ID"></param>
		/// <param name="Piece_ID"></param>
		/// <param name="Frame_No"></param>
		void judgeCorrSendData(tOrderData orderData, string Order_ID, uint Piece_ID, uint Frame_No)
		{
			// ジャッジ画像か画像補正の判定
			eOrderDataJudge_OrderType orderType = eOrderDataJudge_OrderType.REORDER;
			// orderType defaults to REORDER, so an unmatched piece or frame takes the branch that
			// builds fresh 3401 data. The break only leaves the inner loop, so with repeated
			// Piece_IDs the last match wins.
			string judgeReqCommandXmlPath = string.Empty;
			for (int i = 0, loopTo = orderData.acquireTbl.Count - 1; i <= loopTo; i++)
			{
				if (orderData.acquireTbl[i].Piece_ID == Piece_ID)
				{
					for (int j = 0, loopTo1 = orderData.acquireTbl[i].item.Count - 1; j <= loopTo1; j++)
					{
						if (orderData.acquireTbl[i].item[j].Frame_No == Frame_No)
						{
							orderType = orderData.acquireTbl[i].item[j].orderType;
							judgeReqCommandXmlPath = orderData.acquireTbl[i].item[j].judgeReqCommandPath;
							break;
						}
					}
				}
			}
			if (orderType == eOrderDataJudge_OrderType.REORDER)
			{
				// 補正データ作成
				int pieceIndex = 0;
				// pieceIndex stays 0 when no entry has this Piece_ID.
				for (int i = 0, loopTo2 = orderData.acquireTbl.Count - 1; i <= loopTo2; i++)
				{
					if (orderData.acquireTbl[i].Piece_ID == Piece_ID)
					{
						pieceIndex = i;
						break;
					}
				}
				// The config XML and print-channel settings are loaded only while their lists are
				// empty. After that, element 0 is reused for every 3401 message.
				if (orderData.m_ConfigXmlData3401.Count == 0)
				{
					CONFIGXML configXmlData;
					m_ManageOrderData.selectConfigXmlToStruct(orderData.orderData.Order_ID, out configXmlData);
					orderData.m_ConfigXmlData3401.Add(configXmlData);
				}
				if (orderData.m_PrintChData3401.Count == 0)
				{
					PrintCH_Settings printChData = new PrintCH_Settings();
					// In EZSM mode the overload with the extra true argument is used to read the
					// settings.
					if (!RunningMode.IsEZSMMode())
					{
						//通常をのぞく全てＥＺＳＭのはず。
						m_ManageOrderData.selectPrintCH_SettingsToStruct(orderData.orderData.Order_ID, ref printChData);
					}
					else
					{
						//特殊値での引き直し
						m_ManageOrderData.selectPrintCH_SettingsToStruct(orderData.orderData.Order_ID, ref printChData, true);
					}
					orderData.m_PrintChData3401.Add(printChData);
				}
				sendDataToPRM(m_ManageOrderData.Make3401Data(Order_ID, Piece_ID, Frame_No, orderData.acquireTbl[pieceIndex].IsEZLabIn, orderData.acquireTbl[pieceIndex].media, orderData.m_ConfigXmlData3401[0], orderData.m_PrintChData3401[0], orderData.ReOrder_Count), (uint) eSendMessageID.AcquireItemFixReq, orderData.orderData.Order_No_Disp);
			}
			else
			{
				// For non-REORDER items, the stored judgeReqCommandPath string is sent as-is
				// instead of newly built data.
				sendDataToPRM(judgeReqCommandXmlPath, (int)eSendMessageID.AcquireItemFixReq, orderData.orderData.Order_No_Disp);
			}
		}
		/// <summary>
		/// 割り込みジャッジトリガデータ作成・送信
		/// </summary>
		/// <remarks></remarks>
		void judgeEndSendData(string Order_ID, uint Piece_ID, string Order_No_Disp)
		{			
			// Sends the piece's 3403 data as an ExtraInterruptTrigger, then traces that interrupts
			// are now allowed.
			sendDataToPRM(m_ManageOrderData.Make3403Data(Order_ID, Piece_ID), (uint)eSendMessageID.ExtraInterruptTrigger, Order_No_Disp);
			Trace.WriteLine("☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆ 超特急オーダー割り込み可 ☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆");
		}

		/// <summary>
		/// PRMプロセスに情報送信する。
		/// </summary>
		/// <param name="xmlPath"></param>
		/// <remarks></remarks>
		bool sendDataToPRM(string xmlPath, uint messageID, string Order_No_Disp)
		{
			//処理未実施の場合初期化、送信先はすべてPRMプロセス
			if ((m_sendClientPRM is null))
			{
				// The client is created on the first send and reused afterwards; BeginMessageSend
				// opens it toward the PRM module's IPC name.
				m_sendClientPRM = new IPC.CTalmevexIpcClient();
				m_sendClientPRM.BeginMessageSend(CRegAcc.getIpcName(eRegAcc_MODULE.MODULE_PRM_NO), false, 8);
			}

			// The payload is the string encoded with Encoding.Default plus one trailing zero byte,
			// so "abc" becomes 4 bytes.
			byte[] data = Encoding.Default.GetBytes(xmlPath);
			byte[] sendData = new byte[data.Length + 1];
			Buffer.BlockCopy(data, 0, sendData, 0, data.Length);
			sendData[data.Length] = 0; // 文字列の終端に終端文字をセット

			IPC.eTalmevexIpcResult result = m_sendClientPRM.SendMessageController(messageID, (ushort)sendData.Length, sendData);
			data = null; sendData = null;

			//エラーのとき
			if (!(result == IPC.eTalmevexIpcResult.S_OK))
			{
				// Failures are logged at level 0 and written to file at once with FileOut.
				// Successes are logged at level 3 in memory only, with the message ID in hex.
				m_OrderLog.LogToMemory(0,String.Concat("[",Order_No_Disp,"]sendDataToPRM(0x",messageID.ToString("X"),") Error SendMessageController ",result.ToString()));
				m_OrderLog.FileOut();
				return false;
			}
			else
			{
				m_OrderLog.LogToMemory(3, String.Concat("[", Order_No_Disp, "]sendDataToPRM(0x", messageID.ToString("X"), ") ", xmlPath.ToString()));
				return true;
			}

		}

		/// <summary>
		/// 判定キャンセル判断
		/// </summary>
		/// <returns>True判定求めも抑止(3401,3403以下属の送信抑止に対応), False判定求・出力のみ抑止</returns>
		/// <remarks></remarks>
		private bool CancelJudge(tOrderData orderData)
		{
			// For non-movie orders, each piece with items whose judgeTbl entry is missing or not
			// COMPLETION is checked. Its items still in CORRECTION_ISSUE without a finished judge
			// entry are reset to CALCULATION_END, and any reset makes the result true.
			bool bRet = false;

			// 動画データの場合は判定しない
			if (orderData.orderData.Printtype != (uint)ePrinterType.MOVIE)
			{
				// 計算終了とジャッジ要求中のオーダーアイテムの状態が矛盾した状態を
				// 以下で強制的に計算終了に統一
				// (計算終了⇒ジャッジ要求中⇒割り込み禁止⇒オーダー割込み⇒計算終了
				for (int i = 0; i < orderData.acquireTbl.Count; i++)
				{
					if (orderData.acquireTbl[i].item.Count > 0)
					{
						if (orderData.judgeTbl.Count <= i || orderData.judgeTbl[i].judgeEndMark != eEndMark.COMPLETION)
						{
							for (int j = 0; j < orderData.acquireTbl[i].item.Count; j++)
							{
								if ((orderData.acquireTbl[i].item[j].state == eAcquireItemState.CORRECTION_ISSUE) && !IsJudgeEnd(orderData, i, j))
								{
									orderData.acquireTbl[i].item[j].state = eAcquireItemState.CALCULATION_END;
									bRet = true;
								}
							}
						}

					}
				}
			}

			// オーダー取消の場合は判定ダイアログを閉じる
			if (orderData.OpenJudgeWindow)
			{
				// An open judge dialog also makes the result true, even when no item was reset.
				bRet = true;
			}

			return bRet;
		}

		// Ipc_4302の2pプリント情報を見てeAcquireItemJudgeMode.NON_JUDGEになるのかを判断する
		private bool IsJudgeCompleted(object inEvent, ref tOrderData orderData, ref System.Collections.Generic.List<object> screenEvent)
		{
			StringBuilder Order_ID = new StringBuilder();
			uint Piece_ID = 0;
			uint nextPiece_ID = 0;
			uint nextFrame_No = 0;

			// Anaraiz4305 fills Order_ID and Piece_ID from the event; Order_ID starts empty
			// because that parse appends to it.
			Anaraiz4305((TEventIPC)inEvent, ref Order_ID, ref Piece_ID);
			// ジャッジ完了したことでオーダーの判定が出来ない場合でも判定ダイアログが表示されているので閉じる
			orderData.OpenJudgeWindow = false;
			// 2ページ目画像処理中かは非処理中さへ出来ればよい
			if (m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_FPrint_Kind == (uint)eJudgeRequestType.NORMAL)
			{
				// A NORMAL print kind returns false right after clearing the dialog flag, without
				// setting any end marks.
				return false;
			}

			// The piece end mark is always set here, and the order end mark only in ORDER judge
			// mode. Completion requires no further piece to judge and the order end mark set.
			setJudgePieceEndMark(ref orderData, Piece_ID);
			if (chekcJudgeType(orderData) == eAcquireItemJudgeMode.ORDER)
			{
				setJudgeOrderEndMark(ref orderData);
			}
			if (!chekcNextJudgePiece(orderData, ref nextPiece_ID, ref nextFrame_No) && checkJudgeOrderEndMark(ref orderData) == true)
			{                
				m_OrderLog.LogToMemory(3, "[" + orderData.orderData.Order_No_Disp + "]ジャッジ完了");
				// On completion, the whole-data state goes to CALCULATION_END, the order state to
				// JUDGE_COMPLETION, and the JUDGE progress to its maximum before the screen
				// update.
				changeWholeState((EvtMsg)(eOrderState.JUDGE_COMPLETION + 1), Order_ID.ToString(), orderData.orderData.Order_No_Disp, eWholeDataState.CALCULATION_END);
				changeState(2, 1, eOrderState.JUDGE_COMPLETION, ref orderData);
				orderData.dispData.JUDGE.value = orderData.dispData.JUDGE.maxValue;
				disp_0x0010(orderData, ref screenEvent, true);
				// 判定終了したオーダーが判定待ちオーダーの先頭の場合があるのでIpc_2002を送る
				EventMessageOrderID desp_event = new EventMessageOrderID();
				desp_event.MessageID = EvtMsg.EVT_TM_DESP;
				desp_event.Order_ID = orderData.evtData.Order_ID;
				m_Queue.EnqueueEvent(desp_event);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Pieces are matched by index, not by Piece_ID. The result is true when any judge item
		/// with the same Frame_No has MultiPrint false.
		/// </summary>
		private bool IsJudgeEnd(tOrderData orderData, int PieceIndex, int KomaIndex)
		{
			for (int i = 0; i < orderData.judgeTbl[PieceIndex].item.Count; i++)
			{
				if (orderData.judgeTbl[PieceIndex].item[i].Frame_No == orderData.acquireTbl[PieceIndex].item[KomaIndex].Frame_No)
				{
					if (orderData.judgeTbl[PieceIndex].item[i].MultiPrint == false)
					{
						return true;
					}
				}
			}
			return false;
		}
		public uint Anaraiz4300(TEventIPC ipcData, ref StringBuilder Order_ID, ref uint Piece_ID)
		{
			string xmlData;
			//データ変換
			xmlData = System.Text.Encoding.Default.GetString(ipcData.IpcData.data);

			//xmlデータをパース
			XmlAccess.XMLFile2Struct(xmlData, out m_data4300);
			Order_ID.Append(m_data4300.m_FIPC_Body_4300.m_FOrder_ID);
			Piece_ID = m_data4300.m_FIPC_Body_4300.m_FPiece_ID;
			return m_data4300.m_FIPC_Body_4300.m_FResult;
		}

		public void Anaraiz4301(TEventIPC ipcData, out string Order_ID)
		{
			IPC_4301 xmlstruct;

			// Exactly dataLen bytes are copied before decoding. Only the first cancel order's ID
			// is returned, and an empty m_VCancel_Order list makes the index throw.
			byte[] data = new byte[(int)ipcData.IpcData.dataLen];
			//IPCデータ取得
			Buffer.BlockCopy(ipcData.IpcData.data, 0, data, 0, (int)ipcData.IpcData.dataLen);
			//データ変換
			string xmlData = System.Text.Encoding.Default.GetString(data);
			XmlAccess.XMLFile2Struct(xmlData, out xmlstruct);
			Order_ID = xmlstruct.m_FIPC_Body_4301.m_VCancel_Order[0].m_FOrder_ID;
		}

		public void Anaraiz4301Recovery(string Order_ID, TEventIPC ipcData)
		{
			IPC_4301 xmlstruct;

			byte[] data = new byte[(int)ipcData.IpcData.dataLen];
			//IPCデータ取得
			Buffer.BlockCopy(ipcData.IpcData.data, 0, data, 0, (int)ipcData.IpcData.dataLen);
			//データ変換
			string xmlData = System.Text.Encoding.Default.GetString(data);
			XmlAccess.XMLFile2Struct(xmlData, out xmlstruct);

			//変換したオーダーIDをセット
			xmlstruct.m_FIPC_Body_4301.m_VCancel_Order[0].m_FOrder_ID = Order_ID;

			//struct　→　string
			XmlAccess.XMLStruct2File(xmlstruct, xmlData);

		}

		public void Anaraiz4302_Preprocessing(TEventIPC ipcData)
		{
			byte[] data = new byte[(int)ipcData.IpcData.dataLen];

			//ファイル名フルパス取得
			Buffer.BlockCopy(ipcData.IpcData.data, 0, data, 0, (int)ipcData.IpcData.dataLen);

			// The payload is a file path. Path.GetFullPath resolves it against the current
			// directory before it is parsed into m_data4302, which IsJudgeCompleted reads.
			string fileName = Path.GetFullPath(Encoding.Default.GetString(data));

			XmlAccess.XMLFile2Struct(fileName, out m_data4302);

		}
	}
}
