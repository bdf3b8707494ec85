/*
 * Two entry points prepare one judge item of an order for output-image creation and hand it to a
 * printer-distribution routine. Each one loads the print info for the piece and judge item,
 * returns quietly if the needed source image files are not on disk, marks the item
 * OUTIMAGE_DEMAND, loads channel settings and the order's config, and rebuilds
 * orderData.PrtPriorityList through UpdatePriorityList, failing if that list is empty.
 * ProcCreateOutImage then picks a special printer string from the print type and size and
 * dispatches to Distribution_Unit_0, _1 or _2. ProcCreateOutImage4EZLab instead chooses one
 * printer itself, reorders the order list and the shared m_OD4P.MasterPrtPriorityList, and calls
 * DistributePrinter with the channel indexes of the m_FIF_Kind 4 printer. Both log failures and
 * rethrow most of them as talmevexOrderStateMachineException.
 */
namespace ZENROTIX.Controller.ManageOrder
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Threading;
	using ZENROTIX.COMMON.LOG;
	using ZENROTIX.Controller.Common;
	using ZENROTIX.Controller.Common.TalmevexException;
	using ZENROTIX.Controller.Common.XMLACC;
	using ZENROTIX.DB.manageOrder;
	using ZENROTIX.OutDeviceIf;
	using ZENROTIX.OutImageCreate;

	public partial class OrderStateMachine
	{
		/// <summary>
		/// piecePos and JudgePos must index an existing piece in orderData.judgeTbl and an item
		/// within it. orderData is changed in place: the judge item state, the priority list and
		/// the dispenser flag. A missing source image ends the call with no exception, before the
		/// judge item is marked.
		/// </summary>
		public void ProcCreateOutImage(ref tOrderData orderData, int piecePos, int JudgePos, eOrderDataJudge_PrintType printType, bool forcePrint, ref List<object> screenEvent, tWholeData wholeData )
		{
			try
			{
				// Zero means no job number has been chosen yet. It is passed by ref so that the
				// distribution routine picked below can set it.
				uint localJobNo = 0;
				Print_Info printInfo = new Print_Info();
				
				string orderid = orderData.evtData.Order_ID;
				uint pieceid = orderData.judgeTbl[piecePos].Piece_ID;
				int judgeno = orderData.judgeTbl[piecePos].item[JudgePos].Judge_No;
				uint replyNum = orderData.judgeTbl[piecePos].item[JudgePos].ReplyNum;
				uint replyAllNum = orderData.judgeTbl[piecePos].item[JudgePos].ReplyAllNum;

				// Fills printInfo through m_ManageOrderData for this order, piece, judge number
				// and reply counters. The image-path checks and the size-based printer choice
				// below both read from it.
				m_ManageOrderData.selectPrintInfoToStruct(orderid, pieceid, judgeno, replyNum, replyAllNum, ref printInfo);

				//オリジナル画像データを出力時に参照するので、
				//印刷不要でもここでは本スキャン画像の有無をチェックする
				//+++更にスキャン画像パスがちゃんと取れているかもチェック
				if (orderData.judgeTbl[piecePos].item[JudgePos].IsBlankImage != null && orderData.judgeTbl[piecePos].item[JudgePos].IsBlankImage.Count > 0 && orderData.judgeTbl[piecePos].item[JudgePos].IsBlankImage[0] == 1)
				{
					// 空白用紙を判定する際空白の画像データの存在を確認しない
					m_OrderLog.LogToMemory((int)eLOG_LEVEL.LOG_DEBUG, string.Format("[{0}]空白ページなので本スキャン画像のチェックは行わない PieceID : {1}, JudgeNo : {2}", orderData.orderData.Order_No_Disp, pieceid, judgeno));
				}
				else
				{
					// For album prints, every created image's first frame must have its original
					// file on disk. For other types only the first full-scan path of the first
					// frame is checked, and only when m_FPrintRept is above zero, so a value of 0
					// skips the file check entirely.
					if (printType == eOrderDataJudge_PrintType.ALBUM_PRINT)
					{
						// Index 0 of m_VCreated_Image and of m_VFrame_Info is read without a count
						// check. An empty list raises an exception, which the outer catch wraps as
						// talmevexOrderStateMachineException.
						for (int loop = 0; loop < printInfo.m_VCreated_Image[0].m_VCreated_Image.Count; loop++)
						{
							if (System.IO.File.Exists(printInfo.m_VCreated_Image[0].m_VCreated_Image[loop].m_VFrame_Info[0].m_FOriginal_Image_Source.m_FFile_Path) == false)
							{
								// Returning here skips the OUTIMAGE_DEMAND update below, so the
								// judge item keeps its earlier statePrint and the caller sees no
								// exception.
								return;
							}
						}
					}
					else if (printInfo.m_FPrintRept > 0)
					{
						if (System.IO.File.Exists(printInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VFullScan_Image_Path[0]) == false)
						{
							return;
						}
					}
				}
				
				// 出力用印刷情報を作る
				Print_Info printInfoOutImage = new Print_Info();
				// プリンタチャンネル設定に値を代入する用
				PrintCH_Settings printCH_Settings = new PrintCH_Settings();
				ALLPRNXML allprnXml = ALLPRNXMLMan.get();
				CONFIGXML configXml;
				if (RunningMode.IsEZSMMode() == false)
				{
					m_ManageOrderData.selectPrintCH_SettingsToStruct(orderid, ref printCH_Settings);
				}
				else
				{
					m_ManageOrderData.selectPrintCH_SettingsToStruct(orderid, ref printCH_Settings, true);
				}

				disp_0x0010(orderData, ref screenEvent, true);
				//この時点ではプリントステータスの次へは進めない。
				//なぜならば、この時点では、イメージ生成が完了していないのだから。 

				tOrderDataJudge_Item judgeItem = orderData.judgeTbl[piecePos].item[JudgePos];
				// judgeItem is changed locally and then stored back into judgeTbl. The same local
				// is reused on the dispenser error path and is later passed by ref to
				// Distribution_Unit_1.
				judgeItem.statePrint = eJudgeItemState.OUTIMAGE_DEMAND;
				orderData.judgeTbl[piecePos].item[JudgePos] = judgeItem;

				
				m_ManageOrderData.selectConfigXmlToStruct(orderData.evtData.Order_ID, out configXml);
				// WebOrder時ディストリビュータ未接続検出処理
				orderData.orderData.DispenserInfo.DispenserDistributionError = false;
				if(orderData.orderData.IsFAD == true)
				{
					// This check reads the shared CCommonConfigXml settings, not the per-order
					// configXml loaded above. For an FAD order with a nonzero distribution unit,
					// the order moves to PRINT_OUTIMAGE_ERROR, the judge item goes back to
					// JUDGE_COMPLETION and the flag is set. The thrown exception leaves through
					// the outer handler as the same type.
					if(CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FDistribution_Unit != 0)
					{
					    //  ディストリビューター単位で振り分けを実施し、出力中に登録ボタン（OrderCommand.m_FWork_Cmd_Control=1)
					    //  またはオーダー取消ボタン（OrderCommand.m_FWork_Cmd_Control=2）を押した場合の出力中エラー表示処理
					    changeState(2, 4, eOrderState.PRINT_OUTIMAGE_ERROR, ref orderData);
						judgeItem.statePrint = eJudgeItemState.JUDGE_COMPLETION;
						orderData.judgeTbl[piecePos].item[JudgePos] = judgeItem;
						orderData.orderData.DispenserInfo.DispenserDistributionError = true;
						throw new talmevexOrderDispenserDistributionException("NOT_Distribution_Dispenser");
					}
				}
				// 優先度が高い順に優先プリンタリストを作る
				try
				{
					// UpdatePriorityList rebuilds orderData.PrtPriorityList as a list of printer
					// IP addresses, which are logged one per line only when there are two or more.
					UpdatePriorityList(ref orderData, allprnXml, printCH_Settings, configXml, wholeData);

					if (orderData.PrtPriorityList.Count > 1)
					{
						foreach (string prtIPAdress in orderData.PrtPriorityList)
						{
							m_OrderLog.LogToMemory((int)eLOG_LEVEL.LOG_DEBUG, string.Format("[{0}]振り分け－プリンタ優先リスト更新: IP Adress = {1}", orderData.orderData.Order_No_Disp, prtIPAdress));
						}
					}
				}
				catch (Exception chex)
				{
					// Any failure of UpdatePriorityList is logged together with every entry of
					// m_OD4P.MasterPrtPriorityList and raised as talmevexCreateImageException "No
					// Printer_1". The outer catch then wraps it again as
					// talmevexOrderStateMachineException.
					if (m_OD4P.MasterPrtPriorityList.Count > 0)
					{
						for (int loop = 0; loop < m_OD4P.MasterPrtPriorityList.Count; loop++)
						{
							m_OrderLog.LogToMemory((int)eLOG_LEVEL.LOG_DEBUG, "[" + orderData.orderData.Order_No_Disp + "]ProcCreateOutImage() : UpdatePriorityList() exception : m_OD4P.MasterPrtPriorityList[" + loop.ToString() + "] = " + m_OD4P.MasterPrtPriorityList[loop]);
						}
					}
					else
					{
						m_OrderLog.LogToMemory((int)eLOG_LEVEL.LOG_DEBUG, "[" + orderData.orderData.Order_No_Disp + "]ProcCreateOutImage() : UpdatePriorityList() exception : m_OD4P.MasterPrtPriorityList.Count = 0");
					}
					m_OrderLog.LogToMemory((int)eLOG_LEVEL.LOG_ERROR, "[" + orderData.orderData.Order_No_Disp + "]ProcCreateOutImage() : UpdatePriorityList() exception : " + chex.Message + " : " + chex.GetType());
					ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(m_OrderLog, chex.StackTrace);
					m_OrderLog.FileOut();
					throw new talmevexCreateImageException("No Printer_1");
				}

				// 空リストは行なわない
				if (orderData.PrtPriorityList.Count == 0)
				{
					// 一応ログに
					if (m_OD4P.MasterPrtPriorityList.Count > 0)
					{
						for (int loop = 0; loop < m_OD4P.MasterPrtPriorityList.Count; loop++)
						{
							m_OrderLog.LogToMemory((int)eLOG_LEVEL.LOG_DEBUG, "[" + orderData.orderData.Order_No_Disp + "]ProcCreateOutImage() : UpdatePriorityList() exception : m_OD4P.MasterPrtPriorityList[" + loop.ToString() + "] = " + m_OD4P.MasterPrtPriorityList[loop]);
						}
					}
					else
					{
						m_OrderLog.LogToMemory((int)eLOG_LEVEL.LOG_DEBUG, "[" + orderData.orderData.Order_No_Disp + "]ProcCreateOutImage() : UpdatePriorityList() exception : m_OD4P.MasterPrtPriorityList.Count = 0");
					}				
					// This is reached when UpdatePriorityList succeeded but left the list empty.
					// Like "No Printer_1", it reaches the caller wrapped by the outer catch.
					throw new talmevexCreateImageException("No Printer_2");
				}


				// PrtSpecialString starts empty and ends up as one of the order's PrtSpecialP,
				// PrtSpecialH or PrtSpecialC strings. It is handed to every distribution routine
				// below.
				string PrtSpecialString = "";
				// FTP経由の場合はPrintCHSettings.xmlに特定プリンタ名称（ローカル、サーバ）が登録されないので手動で登録する
				switch (printType)
				{
					// For normal and frame prints, the first size value of the first frame's first
					// GUI info picks the string: 1 gives PrtSpecialP, 2 gives PrtSpecialH, and 0
					// or any other value gives PrtSpecialC.
					case eOrderDataJudge_PrintType.NORMAL_PRINT: case eOrderDataJudge_PrintType.FRAME_PRINT:
						// この時点では必ずprintInfoにはデータが入っている
						try
						{
							// サイズ
							switch (printInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_Vprintsize[0])
							{
								case 1:
									PrtSpecialString = orderData.PrtSpecialP;
									break;
								case 2:
									PrtSpecialString = orderData.PrtSpecialH;
									break;
								case 0:
								default:
									PrtSpecialString = orderData.PrtSpecialC;
									break;
							}
						}
						catch (Exception ex)
						{
							// If any of the nested lists is empty, the indexing throws and the
							// error is only logged. PrtSpecialString then stays empty instead of
							// falling back to PrtSpecialC.
							m_OrderLog.LogToMemory((int)eLOG_LEVEL.LOG_ERROR, "Exception : " + ex.Message + " : " + ex.GetType().ToString());
							ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
						}
						break;
					// 編集及びﾌﾟﾘﾝﾄ機能のﾌﾟﾘﾝﾄは必ずコマンドﾌﾟﾘﾝﾀ(≠特定ﾌﾟﾘﾝﾀ)のみを対象とするためｺﾏﾝﾄﾞﾌﾟﾘﾝﾀを指定する
					case eOrderDataJudge_PrintType.EDIT_PRINT: case eOrderDataJudge_PrintType.ALBUM_PRINT: case eOrderDataJudge_PrintType.PACKAGE_PRINT:
						PrtSpecialString = orderData.PrtSpecialC;
						break;

					default:	// 入稿ｱﾌﾟﾘ編集処理へも対応していく
						PrtSpecialString = orderData.PrtSpecialC;
						break;
				}

				// These values are passed by ref to the chosen distribution routine, which can
				// replace them; localOutString starts as ".jpg".
				int paperChanel = 0;
				int prtInfoPaperChannel = 0;
				string updatePrinter = string.Empty;
				string localOutString = ".jpg";

				// ディストリビューター使用なら＆プリント単位なら、エンド処理としてＣｏｍｐｌｅｔｅ処理を行う前に、
				// diapose対象のディストリビュータが存在しているかどうかのチェックを行う
				if (configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FDistribution_Unit == 2)
				{
					// Distribution unit 2 is kept only for an order whose judgeTblEndMark is
					// COMPLETION and that has exactly one piece with exactly one judge item;
					// otherwise it drops to 1. Example: one piece with two items turns 2 into 1,
					// so the dispatch below goes to Distribution_Unit_1.
					if (orderData.judgeTblEndMark != eEndMark.COMPLETION || orderData.judgeTbl.Count > 1 || (orderData.judgeTbl.Count == 1 && orderData.judgeTbl[0].item.Count > 1))				
					{
						// 見つからなかったら、コマ単位に変更
						configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FDistribution_Unit = 1;
						m_OrderLog.LogToMemory((int)eLOG_LEVEL.LOG_DEBUG, string.Format("[{0}]振り分け－プリント単位振り分けをコマ単位に変更", orderData.orderData.Order_No_Disp));
					}
				}

				bool orderedPrinterNotFound = false;
				bool isReadPDF = false;
				// isReadPDF is true only when the first m_PrintChData3401 entry has a first
				// m_VIsReadPDF value of 1; empty lists leave it false.
				if (orderData.m_PrintChData3401.Count > 0 && orderData.m_PrintChData3401[0].m_VIsReadPDF.Count > 0 && orderData.m_PrintChData3401[0].m_VIsReadPDF[0] == 1)
				{
					isReadPDF = true;
				}
				// Duplex information or a PDF read sends the call to Distribution_Unit_0 whatever
				// the configured unit is. Otherwise 0 goes to Distribution_Unit_0, 2 to
				// Distribution_Unit_2, and any other value, including a 2 lowered to 1 above, to
				// Distribution_Unit_1.
				if (orderData.orderData.DuplexPrintingInfo.Count > 0 || isReadPDF)
				{
					Distribution_Unit_0(ref orderData, printType, wholeData, ref localJobNo, printInfo, orderid, pieceid, judgeno, printCH_Settings, allprnXml, PrtSpecialString, ref paperChanel, ref prtInfoPaperChannel, ref updatePrinter, ref localOutString, configXml, ref orderedPrinterNotFound, piecePos, JudgePos);
				}
				else if (configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FDistribution_Unit == 0)//コマ単位の処理
				{
					Distribution_Unit_0(ref orderData, printType, wholeData, ref localJobNo, printInfo, orderid, pieceid, judgeno, printCH_Settings, allprnXml, PrtSpecialString, ref paperChanel, ref prtInfoPaperChannel, ref updatePrinter, ref localOutString, configXml, ref orderedPrinterNotFound, piecePos, JudgePos);
				}
				else if (configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FDistribution_Unit == 2)//印刷単位の処理
				{
					// Only Distribution_Unit_2 takes printInfo by ref and receives
					// printInfoOutImage; the other routines get printInfo without ref.
					Distribution_Unit_2(ref orderData, printType, wholeData, ref localJobNo, ref printInfo, orderid, pieceid, judgeno, ref printInfoOutImage, printCH_Settings, allprnXml, PrtSpecialString, ref paperChanel, ref prtInfoPaperChannel, ref updatePrinter, ref localOutString, configXml, piecePos, JudgePos);
				}
				else//ｼｮｯﾄ単位の処理
				{
	                // Distribution_Unit_1 is the only routine that also receives forcePrint and
	                // the local judgeItem by ref.
	                Distribution_Unit_1(ref orderData, piecePos, JudgePos, printType, forcePrint, wholeData, ref localJobNo, printInfo, orderid, pieceid, judgeno, printCH_Settings, allprnXml, ref judgeItem, PrtSpecialString, ref paperChanel, ref prtInfoPaperChannel, ref updatePrinter, ref localOutString, configXml, ref orderedPrinterNotFound);
				}
			}
			catch (talmevexOrderDispenserDistributionException)
			{
				// The dispenser exception is rethrown as a new instance with the fixed message. It
				// is therefore not wrapped in talmevexOrderStateMachineException, and callers can
				// still catch it by type.
				throw new talmevexOrderDispenserDistributionException("NOT_Distribution_Dispenser");
			}
			catch (talmevexOrderNotExistsDistributionDispenserException distributionDispenserException)
			{
				// The missing-dispenser exception passes through the same way, keeping the message
				// of the caught exception.
				throw new talmevexOrderNotExistsDistributionDispenserException(distributionDispenserException.Message);
			}
			catch (Exception exception)
			{
				// Every other exception, including the talmevexCreateImageException raised above,
				// is logged with its stack trace and rethrown as
				// talmevexOrderStateMachineException carrying only the message.
				m_OrderLog.LogToMemory((int)eLOG_LEVEL.LOG_ERROR, "ProcCreateOutImage() : talmevexOrderStateMachineException : " + exception.Message + " : " + exception.GetType());
				ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(m_OrderLog, exception.StackTrace);
				throw new talmevexOrderStateMachineException(exception.Message);
			}
		}
		// ProcCreateOutImageのルート分け
		public void ProcCreateOutImage4EZLab(ref tOrderData orderData, int piecePos, int JudgePos, eOrderDataJudge_PrintType printType, bool forcePrint, ref List<object> screenEvent, tWholeData wholeData )
		{
			// Works like ProcCreateOutImage up to the priority list, but without the blank-page
			// skip, the EZSM settings variant, the FAD dispenser check or the distribution-unit
			// dispatch. It picks one printer itself and calls DistributePrinter. Every exception
			// comes out as talmevexOrderStateMachineException.
			try
			{
				// localJobNo starts as the next job number, but orderData.JobID is not advanced
				// here. It is incremented further down only when localJobNo has become zero.
				uint localJobNo = orderData.JobID + 1;
				Print_Info printInfo = new Print_Info();
				
				string orderid = orderData.evtData.Order_ID;
				uint pieceid = orderData.judgeTbl[piecePos].Piece_ID;
				int judgeno = orderData.judgeTbl[piecePos].item[JudgePos].Judge_No;
				uint replyNum = orderData.judgeTbl[piecePos].item[JudgePos].ReplyNum;
				uint replyAllNum = orderData.judgeTbl[piecePos].item[JudgePos].ReplyAllNum;

				m_ManageOrderData.selectPrintInfoToStruct(orderid, pieceid, judgeno, replyNum, replyAllNum, ref printInfo);

				//オリジナル画像データを出力時に参照するので、
                //印刷不要でもここでは本スキャン画像の有無をチェックする
				//+++更にスキャン画像パスがちゃんと取れているかもチェック
				if (printType == eOrderDataJudge_PrintType.ALBUM_PRINT)
				{
					// Same source-file checks as the main path, with no blank-page exception, and
					// a missing file returns before the judge item is marked. For album prints,
					// once all files are found, the thread blocks for one second before
					// continuing.
					for (int loop = 0; loop < printInfo.m_VCreated_Image[0].m_VCreated_Image.Count; loop++)
					{
						if (System.IO.File.Exists(printInfo.m_VCreated_Image[0].m_VCreated_Image[loop].m_VFrame_Info[0].m_FOriginal_Image_Source.m_FFile_Path) == false)
						{
							return ;
						}
					}
					//ここでウェイト
					System.Threading.Thread.Sleep(1000);
				}
				else if (printInfo.m_FPrintRept > 0)
				{
					if (System.IO.File.Exists(printInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VFullScan_Image_Path[0]) == false)
					{
						return ;
					}
				}

				
				// プリンタチャンネル設定に値を代入する用
				PrintCH_Settings printCH_Settings = new PrintCH_Settings();
				ALLPRNXML allprnXml = ALLPRNXMLMan.get();
				// Unlike the main path, this always uses the two-argument settings query, whatever
				// the EZSM mode.
				m_ManageOrderData.selectPrintCH_SettingsToStruct(orderid, ref printCH_Settings);

				CONFIGXML configXml;

				// m_print_queue_status = CreateImage
				disp_0x0010(orderData, ref screenEvent, true);

				tOrderDataJudge_Item judgeItem = orderData.judgeTbl[piecePos].item[JudgePos];
				judgeItem.statePrint = eJudgeItemState.OUTIMAGE_DEMAND;
				orderData.judgeTbl[piecePos].item[JudgePos] = judgeItem;

				m_ManageOrderData.selectConfigXmlToStruct(orderData.evtData.Order_ID, out configXml);
				
				// 優先度が高い順に優先プリンタリストを作る
				try
				{
					UpdatePriorityList(ref orderData, allprnXml, printCH_Settings, configXml, wholeData);
					// Every entry is logged here, even when the list holds a single printer.
					foreach (string prtIPAdress in orderData.PrtPriorityList)
					{
						m_OrderLog.LogToMemory((int)eLOG_LEVEL.LOG_DEBUG, string.Format("[{0}][EZLab]プリンタ優先リスト更新: IP Adress = {1}", orderData.orderData.Order_No_Disp, prtIPAdress));
					}
				}
				catch (Exception chex)
				{
					if (m_OD4P.MasterPrtPriorityList.Count > 0)
					{
						for (int loop = 0; loop < m_OD4P.MasterPrtPriorityList.Count; loop++)
						{
							m_OrderLog.LogToMemory((int)eLOG_LEVEL.LOG_DEBUG, string.Format("[{0}][EZLab]ProcCreateOutImage() : UpdatePriorityList() exception : m_OD4P.MasterPrtPriorityList[{1}] = {2}", orderData.dispData.Order_No_Disp, loop.ToString(), m_OD4P.MasterPrtPriorityList[loop]));
						}
					}
					else
					{
						m_OrderLog.LogToMemory((int)eLOG_LEVEL.LOG_DEBUG, string.Format("[{0}][EZLab]ProcCreateOutImage() : UpdatePriorityList() exception : m_OD4P.MasterPrtPriorityList.Count = 0", orderData.dispData.Order_No_Disp));
					}
					m_OrderLog.LogToMemory((int)eLOG_LEVEL.LOG_ERROR, string.Format("[{0}][EZLab]ProcCreateOutImage() : UpdatePriorityList() exception : {1}", orderData.dispData.Order_No_Disp,  chex.Message));
					ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(m_OrderLog, chex.StackTrace);
					m_OrderLog.FileOut();
					throw new talmevexCreateImageException("          [EZLab]No Printer_1");
				}

				// 空リストは行なわない
				if (orderData.PrtPriorityList.Count == 0)
				{
					// 一応ログに
					if (m_OD4P.MasterPrtPriorityList.Count > 0)
					{
						for (int loop = 0; loop < m_OD4P.MasterPrtPriorityList.Count; loop++)
						{
							m_OrderLog.LogToMemory((int)eLOG_LEVEL.LOG_DEBUG, string.Format("[{0}][EZLab]ProcCreateOutImage() : UpdatePriorityList() exception : m_OD4P.MasterPrtPriorityList[{1}] = {2}", orderData.dispData.Order_No_Disp, loop.ToString(), m_OD4P.MasterPrtPriorityList[loop]));
						}
					}
					else
					{
						m_OrderLog.LogToMemory((int)eLOG_LEVEL.LOG_DEBUG, string.Format("[{0}][EZLab]ProcCreateOutImage() : UpdatePriorityList() exception : m_OD4P.MasterPrtPriorityList.Count = 0", orderData.dispData.Order_No_Disp));
					}				
					throw new talmevexCreateImageException("          [EZLab]No Printer_2");
				}

				// Same size-based choice of the special printer string as in the main path,
				// including an empty result when the nested size lists cannot be read.
				string PrtSpecialString = "";
				// FTP経由の場合はPrintCHSettings.xmlに特定プリンタ名称（ローカル、サーバ）が登録されないので手動で登録する
				switch (printType)
				{
					case eOrderDataJudge_PrintType.NORMAL_PRINT:
					case eOrderDataJudge_PrintType.FRAME_PRINT:
						// この時点では必ずprintInfoにはデータが入っている
						try
						{
							// サイズ
							switch (printInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_Vprintsize[0])
							{
								case 1:
									PrtSpecialString = orderData.PrtSpecialP;
									break;
								case 2:
									PrtSpecialString = orderData.PrtSpecialH;
									break;
								case 0:
								default:
									PrtSpecialString = orderData.PrtSpecialC;
									break;
							}
						}
						catch (Exception ex)
						{
							m_OrderLog.LogToMemory((int)eLOG_LEVEL.LOG_ERROR, "Exception : " + ex.Message + " : " + ex.GetType().ToString());
							ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
						}
						break;
					//編集及びプリントは必ずコマンドプリンタのみを対象とするためｺﾏﾝﾄﾞﾌﾟﾘﾝﾀを指定する
					case eOrderDataJudge_PrintType.EDIT_PRINT: case eOrderDataJudge_PrintType.ALBUM_PRINT: case eOrderDataJudge_PrintType.PACKAGE_PRINT:
						PrtSpecialString = orderData.PrtSpecialC;
						break;
					
					default:	// 入稿ｱﾌﾟﾘ編集処理へも対応していく
						PrtSpecialString = orderData.PrtSpecialC;
						break;
				}

				m_OrderLog.LogToMemory((int)eLOG_LEVEL.LOG_DEBUG, string.Format("[{0}][EZLab]バーチャルプリンター IPAddress : {1}", orderData.orderData.Order_No_Disp, PrtSpecialString));

				int chennelForAllPrn = 0;
				int chennelForAllPrnPaper = 0;
				string updatePrinter = string.Empty;
				string localOutString = ".jpg";
				bool orderedPrinterNotFound = false;

				//特定のﾌﾟﾘﾝﾀが存在する場合はそのﾌﾟﾘﾝﾀに、存在しない場合はコマンドﾌﾟﾘﾝﾀに振る
				if (orderData.printOutImageTbl.Count > 0 && PrtSpecialString == string.Empty)
				{
					localJobNo = orderData.printOutImageTbl[0].Job_ID;
					updatePrinter = orderData.printOutImageTbl[0].ipAddress;
					GetPrintAndPaperInf(updatePrinter, allprnXml, printInfo.m_VPaperName[0], printCH_Settings, out chennelForAllPrn, out chennelForAllPrnPaper, out localOutString, null, eOrderDataJudge_PrintType.ETC_PRINT);

					// LOG
					m_OrderLog.LogToMemory((int)eLOG_LEVEL.LOG_DEBUG, string.Format("[{0}][EZLab]IPAddress : {1}", orderData.orderData.Order_No_Disp, updatePrinter));
				}

				string defaultPrinterIPAdress = string.Empty;
				if (updatePrinter == string.Empty)
				{
					if (PrtSpecialString != string.Empty)
					{
						updatePrinter = PrtSpecialString;
						GetPrintAndPaperInf(updatePrinter, allprnXml, printInfo.m_VPaperName[0], printCH_Settings, out chennelForAllPrn, out chennelForAllPrnPaper, out localOutString, null, eOrderDataJudge_PrintType.ETC_PRINT);

						m_OrderLog.LogToMemory((int)eLOG_LEVEL.LOG_DEBUG, string.Format("[{0}][EZLab]特定プリンタ : {1}", orderData.orderData.Order_No_Disp, updatePrinter));
					}
					else
					{
						// 優先度が高い順にプリンタを検索する
						foreach (string prtIPAdress in orderData.PrtPriorityList)
						{
							// Example: for the list [A, B, C] where only B returns true,
							// updatePrinter and defaultPrinterIPAdress become B,
							// orderedPrinterNotFound becomes true and the loop stops. If no
							// address returns true, updatePrinter is set to the still empty
							// defaultPrinterIPAdress and the check below throws.
							if (GetPrintAndPaperInf(prtIPAdress, allprnXml, printInfo.m_VPaperName[0], printCH_Settings, out chennelForAllPrn, out chennelForAllPrnPaper, out localOutString, null, eOrderDataJudge_PrintType.ETC_PRINT) == true)
							{
								updatePrinter = prtIPAdress;
								if (defaultPrinterIPAdress == string.Empty)
								{
									defaultPrinterIPAdress = prtIPAdress;
									orderedPrinterNotFound = true;
									break;
								}
							}
						}
						if (orderedPrinterNotFound == false)
						{
							updatePrinter = defaultPrinterIPAdress;
							m_OrderLog.LogToMemory((int)eLOG_LEVEL.LOG_DEBUG, string.Format("[{0}][EZLab]出力プリンタ 強制 : {1}", orderData.orderData.Order_No_Disp, updatePrinter));
						}
					}
				}

				// An empty updatePrinter here means none of the three ways found a printer. The
				// plain Exception is wrapped by the catch below.
				if(updatePrinter == string.Empty)
				{
					throw new Exception("          [EZLab]ProcCreateOutImage : No match Printer");
				}
				// The chosen printer moves to the front of this order's list and to the end of the
				// shared master list. Example: with B chosen, order list [A, B, C] and master list
				// [A, B, C] become [B, A, C] and [A, C, B]. Remove does nothing for an absent
				// address, so a special printer missing from a list is simply added.
				orderData.PrtPriorityList.Remove(updatePrinter);
				orderData.PrtPriorityList.Insert(0, updatePrinter);
				m_OD4P.MasterPrtPriorityList.Remove(updatePrinter);
				m_OD4P.MasterPrtPriorityList.Add(updatePrinter);

				// localJobNo can be zero here after being taken from a printOutImageTbl entry
				// whose Job_ID is zero; a new number is then drawn. Example: JobID 5 gives
				// localJobNo 6, and JobID becomes 6.
				if (localJobNo == 0)
				{
					localJobNo = orderData.JobID + 1;
					orderData.JobID++;
				}

				// 『分割フリー』前に初期化しないと、印刷済みのバーチャルプリンタの情報が印刷しているピースに使われてしまうため
				chennelForAllPrn = 0;
				chennelForAllPrnPaper = 0;

				// Takes the first printer entry whose m_FIF_Kind is 4, keeping index 0 if none
				// matches. It then takes the first paper of that printer whose name equals
				// printInfo.m_VPaperName[0], keeping 0 if none matches. These indexes replace the
				// channel values from GetPrintAndPaperInf, while its localOutString is kept.
				for (int loop = 0; loop < allprnXml.m_VPrinters_Info.Count; loop++)
				{
					if (allprnXml.m_VPrinters_Info[loop].m_FIF_Kind == 4/*バーチャルプリンタ*/)
					{
						chennelForAllPrn = loop;
						break;
					}
				}

				for (int loop = 0; loop < allprnXml.m_VPrinters_Info[chennelForAllPrn].m_VPaper_Info.Count; loop++)
				{
					if (allprnXml.m_VPrinters_Info[chennelForAllPrn].m_VPaper_Info[loop].m_FPaperName == printInfo.m_VPaperName[0])
					{
						chennelForAllPrnPaper = loop;
						break;
					}
				}

				DistributePrinter(ref orderData, orderid, pieceid, localJobNo, printType, printInfo, printCH_Settings, updatePrinter, chennelForAllPrn, chennelForAllPrnPaper, allprnXml, localOutString, judgeno, configXml, wholeData, piecePos, JudgePos);
			}
			catch (Exception ex)
			{
				// Every failure, including both "No Printer" exceptions and the no-match
				// exception, is logged and rethrown as talmevexOrderStateMachineException carrying
				// only its message.
				m_OrderLog.LogToMemory((int)eLOG_LEVEL.LOG_ERROR, string.Format("[{0}][EZLab]ProcCreateOutImage() : talmevexOrderStateMachineException : {1}",orderData.dispData.Order_No_Disp, ex.Message));
				ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
				throw new talmevexOrderStateMachineException(ex.Message);
			}
		}
	}
}
