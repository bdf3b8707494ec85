/*
 * Part of an order state machine that handles switching the judge mode, finishing the judge step,
 * building album judge data, reporting per-size print counts, and media write and delete events
 * for one order. The three judge-mode entry points all end in UpdateJudgeInfo or disp_0x0010,
 * which keep the Piece_Info rows in the database, the acquireTbl entries and the JUDGE display
 * flag in step. The judge-completion handler decides whether anything is left to output and fixes
 * the pass-print mode. It then reports counts through CountCPH, picks pricing-sheet transitions
 * and finally drives label printing. The delete handlers record abort progress in waitDeletePRM,
 * waitDeletePOM and waitDeletePublisher and, once the required parties are done, re-enable the
 * screen and queue EVENT_ReCreateOrderID. Every handler works on the caller's tOrderData by ref
 * and appends its screen messages to the shared screenEvent list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.DB;
using ZENROTIX.OutImageCreate;
using ZENROTIX.OutDeviceIf;
using ZENROTIX.Controller.ManageAPCM;

namespace ZENROTIX.Controller.ManageOrder
{
	public partial class OrderStateMachine
	{
		///-----------------------------------------------------------------------------------
		/// <summary>
		/// ジャッジモード変更
		/// </summary>
		/// <param name="orderData">orderData</param>
		/// <param name="eventMessage">EventMessageChangeJudgeMode</param>
		/// <remarks>
		///	INI.[0011]00,0100=全部子焼「ジャッジ確認ボタン 押下要求」
		///	INI.[0001]00,aaaa=1:(手動ジャッジ=1, 自動ジャッジ=0)
		/// </remarks>
		///-----------------------------------------------------------------------------------
		public void ChangeJudgeMode(ref tOrderData orderData, EventMessageChangeJudgeMode eventMessage, ref List<object> screenEvent)
		{
			// The whole change is guarded by CheckEnableChangeJudgeMode; when it returns false the
			// order keeps its mode, nothing is logged and no screen event is added.
			if (this.CheckEnableChangeJudgeMode(orderData) == true)
			{
				m_OrderLog.LogToMemory(
					ZENROTIX.COMMON.LOG.COMMON_DEFINE.LM_INFORM,
					string.Format("[CHANGE_JUDGE_MODE][{0}] ChangeJudgeMode()  ジャッジモードを {1} に変更",
					orderData.orderData.Order_No_Disp, eventMessage.JudgeMode));

				List<Piece_Info> pieceInfo;
				// The list read here is not used later in this method; UpdateJudgeInfo reads the
				// Piece_Info rows again itself.
				m_ManageOrderData.selectPiece_InfosToStruct(eventMessage.Order_ID, out pieceInfo, false);

				// 新規受付 ～ ジャッジ前
				orderData.dispData.JudgeMode = eventMessage.JudgeMode;

				// The new mode is set on dispData first, then UpdateJudgeInfo writes it to every
				// Piece_Info row and acquireTbl entry and redraws the order.
				this.UpdateJudgeInfo(ref orderData, eventMessage.Order_ID, eventMessage.JudgeMode, ref screenEvent);
			}

			return;
		}

		///-----------------------------------------------------------------------------------
		/// <summary>
		/// ジャッジを実施していない or PRM_Piece_Infoを参照して、
		/// ジャッジモードを変更可能か判断しIsEnableChangeJudgeMode更新
		/// </summary>
		/// <param name="inEvent">無し</param>
		/// <param name="orderData">orderData</param>
		/// <param name="eventMessage">無し, tOrderData.dispData.IsEnableChangeJudgeMode</param>
		/// <remarks>
		///	INI.[0011]00,0100=全部子焼「ジャッジ確認ボタン 押下要求」
		///	INI.[0001]00,aaaa=1:(手動ジャッジ=1, 自動ジャッジ=0)
		/// </remarks>
		///-----------------------------------------------------------------------------------
		public void SetIsEnableChangeJudgeMode(ref tOrderData orderData, ref List<object> screenEvent)
		{
			// Starts as true, so an order whose judge table is empty, or whose first entry has no
			// items, is treated as not yet judged.
			bool isJudgeOff = true;

			// ジャッジしていたらジャッジボタンを更新
			// :オーダー毎に判定するのでPRM_Piece_Info参照は不要：
			if (0 < orderData.judgeTbl.Count && 0 < orderData.judgeTbl[0].item.Count)
			{
				// Only judgeTbl[0] is inspected: one item in the first entry is enough to lock the
				// mode switch for the whole order.
				orderData.dispData.IsEnableChangeJudgeMode = false;
				isJudgeOff = false;
			}

			// ジャッジしていなかったらジャッジボタンを更新
			if (isJudgeOff == true)
			{
				m_OrderLog.LogToMemory(
					ZENROTIX.COMMON.LOG.COMMON_DEFINE.LM_INFORM,
					string.Format("[CHANGE_JUDGE_MODE][{0}] RECV EVENT_IN_PROCESS_ORDER_PAUSE ジャッジ前なのでジャッジ方法が変更可能かチェックする",
					orderData.orderData.Order_No_Disp));

				// Before judging, the button state comes entirely from CheckEnableChangeJudgeMode.
				orderData.dispData.IsEnableChangeJudgeMode = this.CheckEnableChangeJudgeMode(orderData);
			}

			// 取込処理中も含めて、指定オーダーIDが存在したら何かしら表示なりDELETE無効なりする。
			disp_0x0010(orderData, ref screenEvent, false);

			return;
		}

		///-----------------------------------------------------------------------------------
		/// <summary>
		/// オーダー開始時にジャッジモード切り替えボタンの表示設定、ジャッジモードを更新する。
		/// </summary>
		/// <param name="inEvent">無し</param>
		/// <param name="orderData">orderData</param>
		/// <param name="eventMessage">無し, tOrderData.dispData.IsEnableChangeJudgeMode</param>
		/// <remarks>
		///	なぜ変更不可に制御しているのかは 012475-001 xx10 to x210 2020 UI改修 設計仕様書.xlsm の「■共通機能 #60 ジャッジモード切替」
		///	を参照すること。
		/// </remarks>
		///-----------------------------------------------------------------------------------
		public void SetJudgeModeFlagForOrderStart(ref tOrderData orderData, ref List<object> screenEvent)
		{
			// 変更不可で初期化しておく。
			orderData.dispData.IsEnableChangeJudgeMode = false;

			// 引数のorderDataにはAcquireTable,JudgeTableの状態が入っている。
			// AcquireTableが1個以上の場合にはジャッジモードを更新する。
			if (0 < orderData.acquireTbl.Count)
			{
				// Only the first acquire entry supplies the mode; with no entries the mode already
				// in dispData is kept and still pushed out below.
				orderData.dispData.JudgeMode = orderData.acquireTbl[0].JudgeMode;
			}
			// Called even when acquireTbl is empty, so the database rows and the JUDGE display
			// flag always end up matching dispData.JudgeMode.
			this.UpdateJudgeInfo(ref orderData, orderData.evtData.Order_ID, orderData.dispData.JudgeMode, ref screenEvent);

			return;
		}

		///-----------------------------------------------------------------------------------
		/// <summary>
		/// DBのjudgeモード情報を変更して、orderDataのjudgeModeを更新する。
		/// また、表示制御も更新する。
		/// </summary>
		/// <param name="orderData">orderData</param>
		/// <param name="orderID">orderID</param>
		/// <param name="judgeMode">iAcquireItemJudgeMode</param>
		/// <remarks>
		///	DBとorderDataの情報を合致させるために、または表示状態をDBもしくはorderDataから再設定するために使用する状態遷移処理。
		/// </remarks>
		///-----------------------------------------------------------------------------------
		public void UpdateJudgeInfo(ref tOrderData orderData, string orderID, eAcquireItemJudgeMode judgeMode, ref List<object> screenEvent)
		{
			List<Piece_Info> pieceInfos;
			// Every Piece_Info row of the order is rewritten, one UpdatePiece_Info call per row;
			// with no rows only the in-memory data and display change.
			m_ManageOrderData.selectPiece_InfosToStruct(orderID, out pieceInfos, false);

			// DBのjudgeモード情報を変更する。
			for (int index = 0; index < pieceInfos.Count; ++index)
			{
				// The enum is stored as its unsigned integer value in the row.
				pieceInfos[index].m_FJudgeMode = ((uint)judgeMode);
				m_ManageOrderData.UpdatePiece_Info(
					orderID, orderData.orderData.Order_No_Disp, pieceInfos[index].m_FPiece_ID, pieceInfos[index]);
			}

			// OrderData.JudgeModeを更新
			for (int index = 0; index < orderData.acquireTbl.Count; ++index)
			{
				// Every acquire entry gets the same mode, so later reads of
				// acquireTbl[0].JudgeMode see the value written here.
				orderData.acquireTbl[index].JudgeMode = judgeMode;
			}

			// 表示制御
			if (eAcquireItemJudgeMode.AutoJudge == judgeMode)
			{
				// AutoJudge hides the JUDGE display item; every other mode shows it.
				orderData.dispData.JUDGE.dispFlag = false;
			}
			else
			{
				orderData.dispData.JUDGE.dispFlag = true;
			}


			// Redrawn after both the database and the in-memory table are updated, so the screen
			// reflects the final state.
			this.disp_0x0010(orderData, ref screenEvent, true);

			return;
		}

		/// <summary>
		/// PRM状態確認送信<->受信応答期間中、オーダー削除ボタン受付
		/// 1::PRMから中断応答：オーダー削除要求。
		/// </summary>
		private void stateJUDGE2_JUDGE_DELETE_EVENT_PRM_INTERRUPTION_DEMAND_RESPONSE(ref List<object> screenEvent, ref tOrderData orderData, tWholeData wholeData)
		{
			// The judge window flag is cleared first, because the order is leaving judging through
			// deletion.
			orderData.OpenJudgeWindow = false;

			// 応答
			m_OrderLog.LogToMemory(
				ZENROTIX.COMMON.LOG.COMMON_DEFINE.LM_INFORM,
				string.Format("[{0}]PRMからの中断応答(ジャッジ-削除中)", orderData.orderData.Order_No_Disp));

			// 削除後応答処理へ
			orderData.waitDeletePRM = eDeleteResult.ABORT_COMPLETION;

			// Unlike the media delete handler, this path responds at once without checking
			// waitDeletePOM or waitDeletePublisher.
			m_OrderLog.LogToMemory(
				ZENROTIX.COMMON.LOG.COMMON_DEFINE.LM_INFORM,
				string.Format("[{0}]PRM 中断応答→操作許可(WaitPRM:{1}, オーダーWaitPOM:{2})",
										orderData.orderData.Order_No_Disp, wholeData.WaitPRM.ToString(),
										orderData.WaitPOM.ToString())
			);

			// 削除後応答処理へ
			OpeScreenOrderID screenOrderID = new OpeScreenOrderID();
			// MESSAGE_0x0011 is added to screenEvent before the events from disp_0x0010, so the
			// screen receives it first.
			screenOrderID.Order_ID = orderData.evtData.Order_ID;
			screenOrderID.messageID = eOpeScrnMessage.MESSAGE_0x0011;
			screenEvent.Add(screenOrderID);
			// Operations are re-enabled before the redraw so disp_0x0010 sends the enabled state.
			orderData.dispData.operationEnable = true;
			disp_0x0010(orderData, ref screenEvent, true);


			// 最終オーダー再生成
			EventMessageOrderID eventMessage_Re_CreateOrderID = new EventMessageOrderID();
			// Re-creating the order ID is queued as a separate event and runs after this handler
			// returns.
			eventMessage_Re_CreateOrderID.MessageID = EvtMsg.EVENT_ReCreateOrderID;
			eventMessage_Re_CreateOrderID.Order_ID = orderData.evtData.Order_ID;
			m_Queue.EnqueueEvent(eventMessage_Re_CreateOrderID);
		}

		/// <summary>
		/// イベント：EVENT_0x0106(JUDGE_PRM_ORDER_COMPLETION)
		/// from manageOrder CRemoteManageOrderIF
		/// <param name="orderData"></param>
		/// <param name="screenEvent"></param>
		/// </summary>
		private void
		stateJUDGE2_JUDGE_COMPLETION_EVENT_JUDGE_ORDER_COMPLETION(ref List<object> screenEvent, ref tOrderData orderData)
		{
			// Loaded lazily and only where a branch needs it, so it can still be null when
			// ProcMakePrintSizeSortList or ProcMakeOrderEZSM_Data receive it further down.
			PrintCH_Settings printChSet = null;

			// BottonOpen=1になるためにここで必要。
			this.disp_0x0010(orderData, ref screenEvent, true);

			// ジャッジ完了通知
			EventMessageOrderID eventMessageJudgeCompletion = new EventMessageOrderID();
			// The notice is queued with only its message ID set.
			eventMessageJudgeCompletion.MessageID = EvtMsg.EVENT_JudgeOrderCompletionNotice;
			m_Queue.EnqueueEvent(eventMessageJudgeCompletion);

			/* ここから事前判定 ver5.9 */
			{
				// 事前判定
				int judgeItemCnt = 0;		// ジャッジ部数をカウント
				{
					// In this pre-check, every disp_0x0012 call except the Printtype 2 one lets
					// execution go on into the pass-print, pricing-sheet and label steps below.
					if (orderData.orderData.OutPrintSw == eOnOff.OFF &&
						orderData.orderData.OutIndexSw == eOnOff.OFF &&
						orderData.orderData.OutMediaSw == eOnOff.OFF)
					{
						// 全子焼も、USB/ｲﾝﾃﾞｯｸｽ/ﾒﾃﾞｨｱも使用することが無いなら次ステータス送信
						this.disp_0x0012(ref orderData, ref screenEvent, true, eOpeScreenOrderResultReason.ORDER_COMPLETE_NONE);
					}
					else if (orderData.judgeTbl.Count == 0)
					{
						// ジャッジ部数無かったら次ステータス送信
						this.disp_0x0012(ref orderData, ref screenEvent, true, eOpeScreenOrderResultReason.ORDER_COMPLETE_NONE);
					}
					else
					{
						// ジャッジ部数計算
						for (int index = 0; index < orderData.judgeTbl.Count; index++)
						{
							// Counts item entries, not copies: two items with PrintRept 3 each
							// give 2 here.
							judgeItemCnt += orderData.judgeTbl[index].item.Count;
						}

						if (judgeItemCnt <= 0)
						{
							// With no judge items, only Printtype 4 and 2 go on to consult the
							// pricing-sheet setting.
							if (orderData.orderData.Printtype != 4 &&
								orderData.orderData.Printtype != 2)
							{
								// MiBOXでないオーダならそのまま次ステータスに遷移
								this.disp_0x0012(ref orderData, ref screenEvent, true, eOpeScreenOrderResultReason.ORDER_COMPLETE_NONE);
							}
							else
							{
								if (printChSet == null)
								{
									printChSet = new PrintCH_Settings();
									m_ManageOrderData.selectPrintCH_SettingsToStruct(orderData.orderData.Order_ID, ref printChSet);
								}
								// ジャッジ部数0で「ジャッジ完了後プライスシート」設定が
								// 印刷無しならそのまま次ステータスに遷移する。
								if (printChSet.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw == 0)
								{
									// The first pricing-sheet entry decides; 0 means no sheet
									// after judging.
									this.disp_0x0012(ref orderData, ref screenEvent, true, eOpeScreenOrderResultReason.ORDER_COMPLETE_NONE);
								}
								else
								{
									if (orderData.orderData.Printtype == 2)
									{
										// 次ステータスに遷移させて終了する。
										this.disp_0x0012(ref orderData, ref screenEvent, true, eOpeScreenOrderResultReason.ORDER_COMPLETE_NONE);
										// The only early exit of the pre-check: Printtype 2 with
										// zero judge items and a pricing sheet enabled stops here,
										// while Printtype 4 continues.
										return;
									}
								}
							}
						}
					}
				}
			}
			/* ここまで事前判定 ver5.9 */

			/* ver.rev.142 ステップ１ 20070703 */
			Order_Info orderInf = null;
			bool allPassFlg;//ALLPASSであるかどうかを判断

			// オーダ置き換えを行うため、コンフィグXML情報を記憶しておく。
			CONFIGXML ConfigXmlData;
			// The configuration read here decides the pass-print rule, the plan data step and the
			// EZLab media-out flag below.
			m_ManageOrderData.selectConfigXmlToStruct(orderData.orderData.Order_ID, out ConfigXmlData);

			// 出力ジョブビルド中の「通過分出力取り止め」対応。
			orderData.orderData.ePassKomaPrint = eAllPath.TO_JUDGE;

			// ジャッジ部数を取得。
			uint judgeCount = 0;
			// ePassKomaPrint was just reset to TO_JUDGE; the code below promotes it to ALL_PATH
			// only when nothing remains to judge. Here judgeCount sums PrintRept over all items:
			// items with PrintRept 2 and 3 give 5.
			for (int jotIndex = 0; jotIndex < orderData.judgeTbl.Count; ++jotIndex)
			{
				for (int jotKind = 0; jotKind < orderData.judgeTbl[jotIndex].item.Count; ++jotKind)
				{
					judgeCount += orderData.judgeTbl[jotIndex].item[jotKind].PrintRept;
				}
			}
			// Receives judgeCount before the none-image step below can reset it to zero.
			cpimAllPassDeleteOrder(orderData, judgeCount);

			// 通過分出力の設定とジャッジ部数から通過分出力を判定する
			if (ConfigXmlData.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_FIndex_Settings.m_FPass_Koma_Print == 0)
			{
				// With the pass-frame print setting 0, zero judged copies alone gives ALL_PATH;
				// with any other setting, index output must also be OFF.
				if (judgeCount == 0)
				{
					orderData.orderData.ePassKomaPrint = eAllPath.ALL_PATH;
				}
			}
			else
			{
				// 1
				{
					// USB出力ONのときは更新しない
					if ((eOnOff.OFF == orderData.orderData.OutIndexSw) && (judgeCount == 0))
					{
						orderData.orderData.ePassKomaPrint = eAllPath.ALL_PATH;
					}
				}
			}

			// orderInf is loaded here because the none-image step may rewrite its label switch and
			// the FAD and plan steps need it.
			m_ManageOrderData.selectOrder_InfoToStruct(orderData.evtData.Order_ID, out orderInf);

			// ver6.90 bug_fix_start 2010/08/27
			{
				if (orderData.dispData.IsNoneImageOrder)
				{
					// ver6.90 bug_fix_start 2010/09/10
					int itemWithNoneImageCount = 0;
					// Compares the count of acquire items flagged IsNoneImage with the count of
					// judge items, which are not the same lists. Example: 3 none-image acquire
					// items and 3 judge items give equal counts and force ALL_PATH.
					int allItemCount = 0;
					for (int indexItemCount = 0; indexItemCount < orderData.acquireTbl.Count; indexItemCount++)
					{
						for (int indexItem = 0; indexItem < orderData.acquireTbl[indexItemCount].item.Count; indexItem++)
						{
							if (orderData.acquireTbl[indexItemCount].item[indexItem].IsNoneImage)
							{
								itemWithNoneImageCount++;
							}
						}
					}

					// 全ての部子がNoneImageか全部子なしのオーダで通過対象がない
					for (int indexJudge = 0; indexJudge < orderData.judgeTbl.Count; indexJudge++)
					{
						allItemCount += orderData.judgeTbl[indexJudge].item.Count;
					}

					// The second alternative also holds when pass frames are not saved and the
					// order is already ALL_PATH.
					if ((itemWithNoneImageCount == allItemCount) ||
						((orderData.orderData.SavePassFrame == 0) &&
						(orderData.orderData.ePassKomaPrint == eAllPath.ALL_PATH)))
					{
						// bug_fix_end 2010/09/10

						orderData.orderData.ePassKomaPrint = eAllPath.ALL_PATH;

						// Resetting judgeCount makes the label step below treat the order as all
						// pass when SavePassFrame is 0.
						judgeCount = 0;
						// Each list is checked for entries before indexing; only the first
						// media-out and first label entry are looked at and switched off in the
						// database.
						if (orderInf.m_VMediaOut_Info.Count > 0 &&
							orderInf.m_VMediaOut_Info[0].m_VLabel_Info.Count > 0 &&
							orderInf.m_VMediaOut_Info[0].m_VLabel_Info[0].m_FOutLabelSw == 1)
						{
							orderInf.m_VMediaOut_Info[0].m_VLabel_Info[0].m_FOutLabelSw = 0;
							m_ManageOrderData.UpdateOrder_Info(orderData.orderData.Order_ID, orderInf);
						}
					}
				}
			}
			// ver6.90 bug_fix_end 2010/08/27

			// CPHカウント
			if (!this.CountCPH(ref orderData))
			{
				// A CountCPH failure is only logged; judge completion continues.
				m_OrderLog.LogToMemory(
					ZENROTIX.COMMON.LOG.COMMON_DEFINE.LM_ERR,
					string.Format("[{0}]  ◆◆◆ ERROR ◆◆◆  CountCPH() = false", orderData.dispData.Order_No_Disp));
			}

			// 面付けユーザ名更新処理
			if (orderData.orderData.IsFAD == true)
			{
				// printChSet is null here unless the pre-check loaded it.
				this.ProcMakePrintSizeSortList(ref orderData, orderInf, printChSet);
			}

			// プラン情報.xmlのEZ用営業データ情報を作成する処理を呼び出し
			if ((1 == ConfigXmlData.m_FSystem_Settings.m_FPlan_Setting) &&
				(ConfigXmlData.m_FSystem_Settings.m_VPlanB_Setting.Count > 0) && (1 == ConfigXmlData.m_FSystem_Settings.m_VPlanB_Setting[0]))
			{
				// Runs only when the plan setting is 1 and the first PlanB entry exists and is 1.
				this.ProcMakeOrderEZSM_Data(orderData, orderInf, printChSet);
			}


			// オールパス出力をする場合
			if ((eOnOff.OFF == orderData.orderData.OutMediaSw) ||
				// メディア出力がONでMedia出力Gr=Image Color
				((eOnOff.ON == orderData.orderData.OutMediaSw) &&
				 (eOpeScreenOrderMediaGroup.ImageColor == orderData.dispData.mediaGroup) &&
				 // (USB)ﾃﾞﾊﾞｲｽ出力,ｲﾝﾃﾞｸｽ印刷がOFF
				 (eOnOff.OFF == orderData.orderData.OutPrintSw) && (eOnOff.OFF == orderData.orderData.OutIndexSw)) ||
				// メディア出力がONでMedia出力Gr=Image Color
				((eOnOff.ON == orderData.orderData.OutMediaSw) &&
				 (eOpeScreenOrderMediaGroup.ImageColor == orderData.dispData.mediaGroup) &&
				 // ﾃﾞﾊﾞｲｽ出力
				 ((eOnOff.ON == orderData.orderData.OutPrintSw) || (eOnOff.ON == orderData.orderData.OutIndexSw) ||
				  ((eOnOff.ON == orderData.orderData.OutIndexSw) && (eOnOff.ON == orderData.orderData.OutPrintSw)))))
			{
				// Taken together, the last two alternatives of the condition cover every
				// print/index combination, so this block runs when media output is OFF or the
				// media group is ImageColor.
				try
				{
					// allPassFlg becomes true only under ALL_PATH, and then when pass frames are
					// not saved or the relevant media switch is off.
					allPassFlg = false;

					if (orderData.orderData.ePassKomaPrint == eAllPath.ALL_PATH)
					{
						if ((0 == orderData.orderData.SavePassFrame))
						{
							allPassFlg = true;
						}
						else
						{
							// EZLab mode checks its own media switch (EzLabOutMediaSW) instead of
							// OutMediaSw.
							if (RunningMode.IsEZLabMode())
							{
								// Ez＋での外部ﾒﾃﾞｨｱ出力Off（チェックボックスОFF)
								if (0 == orderData.orderData.EzLabOutMediaSW)
								{
									allPassFlg = true;
								}
							}
							else
							{
								if (orderData.orderData.OutMediaSw == eOnOff.OFF)
								{
									allPassFlg = true;
								}
							}
						}
					}

					// The all-pass media flag is raised only in EZLab mode with the first
					// make-media-out type set to 1; otherwise eOON_MediaOutIsAllPass is left as it
					// was.
					if ((RunningMode.IsEZLabMode()) && (ConfigXmlData.m_VEZLab_Settings.Count > 0) && (ConfigXmlData.m_VEZLab_Settings[0].m_FEZLab_Output_Setting.m_VsMakeMediaOutType.Count > 0) &&
						(ConfigXmlData.m_VEZLab_Settings[0].m_FEZLab_Output_Setting.m_VsMakeMediaOutType[0] == 1))
					{
						if (allPassFlg == true)
						{
							orderData.eOON_MediaOutIsAllPass = eOnOffNone.ON_ST;
						}
					}


					// Loaded here if the pre-check did not, because the first pricing-sheet entry
					// is read right below.
					if (printChSet == null)
					{
						printChSet = new PrintCH_Settings();
						m_ManageOrderData.selectPrintCH_SettingsToStruct(orderData.orderData.Order_ID, ref printChSet);
					}

					if ((allPassFlg == true) && (printChSet.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw == 1))
					{
						// For print types other than 4 and 2, an all-pass order with a pricing
						// sheet goes straight to waiting for the sheet.
						if (orderData.orderData.Printtype != 4 &&
							orderData.orderData.Printtype != 2)
						{
							// プライスシート出力OK環境
							this.changeState(2, 2, eOrderState.PRINT_PRINTING, ref orderData);
							this.changeState(3, 2, eOrderState.PRINT_WAIT_PRICESHEET, ref orderData);
							m_OrderLog.LogToMemory(
								ZENROTIX.COMMON.LOG.COMMON_DEFINE.LM_INFORM,
								string.Format("[PRICESHEET][{0}] <ALLPASS_2>  eOrderState.PRINT_WAIT_PRICESHEET",
									orderData.dispData.Order_No_Disp));
						}
						else
						{
							// プライスシート出力OK環境
							if ((orderData.judgeTbl.Count == 0) ||
								(orderData.judgeTbl[0].item.Count == 0))
							{
								// Printtype 4 and 2 wait for the sheet only when the first judge
								// entry is empty, and additionally set the whole-system state to
								// PRICESHEET_BOX_Standby.
								this.changeState(2, 2, eOrderState.PRINT_PRINTING, ref orderData);
								this.changeState(3, 2, eOrderState.PRINT_WAIT_PRICESHEET, ref orderData);
								this.changeWholeState(
									ManageQueue.EvtMsg.EVENT_StatusPriceSheetRequestBOX,
									orderData.orderData.Order_ID,
									orderData.orderData.Order_No_Disp,
									eWholeDataState.PRICESHEET_BOX_Standby);
								m_OrderLog.LogToMemory(
									ZENROTIX.COMMON.LOG.COMMON_DEFINE.LM_INFORM,
									string.Format("[PRICESHEET][{0}] <ALLPASS_2>  eOrderState.PRINT_WAIT_PRICESHEET",
											orderData.dispData.Order_No_Disp));
							}
						}
					}
					else
					{
						// An all-pass order without a pricing sheet and with ImageColor media
						// output either completes at once or marks its media table complete.
						if ((allPassFlg == true) &&
							(printChSet.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw == 0) &&
							(orderData.orderData.OutMediaSw == eOnOff.ON) &&
							(orderData.dispData.mediaGroup == eOpeScreenOrderMediaGroup.ImageColor))
						{
							// プライスシート出力NG環境
							if ((orderData.orderData.OutPrintSw == eOnOff.OFF) &&
								(orderData.orderData.OutIndexSw == eOnOff.OFF))
							{
								// Returning here skips the pricing-sheet event and all label
								// output below.
								this.disp_0x0012(ref orderData, ref screenEvent, true, eOpeScreenOrderResultReason.ORDER_COMPLETE_NONE);
								return;
							}

							orderData.mediaTblEndMark = eEndMark.COMPLETION;
						}
					}
				}
				catch (Exception ex)
				{
					// Exceptions in this block are written to the out-image-create log and flushed
					// with FileOut; processing goes on to the pricing-sheet step.
					CCommonLog.outimageCreateLog.LogToMemory(
						COMMON_DEFINE.LM_ERR, "[PRICESHEET]    Exception : ALLPASS JUDGE");
					CCommonLog.outimageCreateLog.LogToMemory(
						COMMON_DEFINE.LM_ERR, ex.Message + " : " + ex.GetType());
					CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, ex.StackTrace);
					CCommonLog.outimageCreateLog.FileOut();
				}


				// Reloaded because an exception above may have occurred before printChSet was
				// loaded.
				if (printChSet == null)
				{
					printChSet = new PrintCH_Settings();
					m_ManageOrderData.selectPrintCH_SettingsToStruct(orderData.orderData.Order_ID, ref printChSet);
				}
				// No pricing-sheet entries means neither a pricing-sheet event nor a PricePrint
				// record is made.
				if (printChSet.m_VPricingSheetPrintSetting.Count > 0)
				{
					// プライスシートを印刷する場合
					if (printChSet.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw == 1)
					{
						EventMessageConfirmationDisp eventMessageConfirmationDisp = new EventMessageConfirmationDisp();
						eventMessageConfirmationDisp.Order_ID = orderData.orderData.Order_ID;
						eventMessageConfirmationDisp.MessageID = EvtMsg.EVENT_PricingSheet;
						eventMessageConfirmationDisp.IsMedia = false;
						eventMessageConfirmationDisp.IsMediaCopy = false;
						eventMessageConfirmationDisp.IsSingleLabel = false;
						// Any duplex printing info sets BothOrderIDDelete on the pricing-sheet
						// event.
						if (orderData.orderData.DuplexPrintingInfo.Count > 0)
						{
							eventMessageConfirmationDisp.BothOrderIDDelete = true;
						}
						m_Queue.EnqueueEvent(eventMessageConfirmationDisp);
					}
					else
					{
						// Without a sheet, the order keeps exactly one PricePrint entry for
						// itself, created if missing, holding the configured price system.
						if (orderData.PricePrint == null)
						{
							orderData.PricePrint = new List<tOrderDataPricePrint>();
						}
						if (orderData.PricePrint.Count == 0)
						{
							orderData.PricePrint.Add(new tOrderDataPricePrint());
							orderData.PricePrint[0].OrderID = orderData.orderData.Order_ID;
						}
						if (printChSet.m_VPricingSheetPrintSetting.Count > 0)
						{
							orderData.PricePrint[0].PriceSetting = (ePriceSetting)(int)printChSet.m_VPricingSheetPrintSetting[0].m_FPriceSystem;
						}

					}
				}
			}

			/* ここから */
			/* ラベル出力 */
			/* ここから */
			CLabelPrinterOutput labelPrinterOutput = new CLabelPrinterOutput(m_ManageOrderData, m_OrderLog);
			// Label info is always added; whether it is printed depends on the media switch,
			// OutMediaLaunch and the CT media flag below.
			labelPrinterOutput.AddLabelPrintInfo(ref orderData);

			// Labels print unless media output is ON with OutMediaLaunch 1; the CT media switch
			// brings back printing in that case.
			if ((eOnOff.ON != orderData.orderData.OutMediaSw) || (1 != orderData.orderData.OutMediaLaunch))
			{
				// ラベルの印刷
				labelPrinterOutput.ExecuteLabelPrint(ref orderData);

			}
			else if ((eOnOff.ON == orderData.orderData.OutMediaSw) && (true == orderData.orderData.OutCTMediaSW))
			{
				// ラベルの印刷
				labelPrinterOutput.ExecuteLabelPrint(ref orderData);

			}
			else
			{
				//判定完了前にメディア出力する設定の場合の対応
				// ジャッジ数０部かつ通過分保存なしの場合は全通分としてラベルを出力する
				if (((judgeCount == 0) && (orderData.orderData.SavePassFrame == 0)) &&
					 ((eOnOff.ON == orderData.orderData.OutMediaSw) && (1 == orderData.orderData.OutMediaLaunch)))
				{
					// ラベルの印刷
					labelPrinterOutput.SetAllPassFlg(true);
					// With media output launched before judging, labels print only for zero judged
					// copies and no saved pass frames, and are marked as all pass.
					labelPrinterOutput.ExecuteLabelPrint(ref orderData);
				}
			}
			/* ここまで */
			/* ラベル出力 */
			/* ここまで */
		}

		///-----------------------------------------------------------------------------------
		/// <summary>
		/// アルバムデータがある場合、アルバム用の判定データを作成する。
		/// </summary>
		/// <param name="orderData">orderData</param>
		/// <returns>判定時のフレーム番号</returns>
		///-----------------------------------------------------------------------------------
		uint makeAlbumPrintInfoEnd2(ref tOrderData orderData)
		{
			// Stays 0 when the order has no album print info or its first image list is empty.
			uint ret = 0;
			Print_Info printAlbumInfo = new Print_Info();

			// Only the first template file of the first created image in m_data4302 is used.
			string templateFile = m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Info_File[0];
			// judgeBasePrintRep is the area count GetAreaNum returns for that template, compared
			// below with how many images the album already has.
			int judgeBasePrintRep = OutImageCreate.Collect.GetAreaNum(templateFile, 0);

			// DBからアルバム用印刷情報を読み取り
			int albumMaxPrintNo = m_ManageOrderData.SelectPrint_Info_MaxPrintNo(orderData.evtData.Order_ID, (uint)eCreatePJobHeaderMessage.FOR_ALBUM_PRINT);
			// A negative result means no album print record exists, so nothing is added and 0 is
			// returned.
			if (albumMaxPrintNo >= 0)
			{
				m_ManageOrderData.selectPrintInfoToStruct(
					orderData.evtData.Order_ID,
					(uint)eCreatePJobHeaderMessage.FOR_ALBUM_PRINT,
					(int)albumMaxPrintNo,
					(uint)eCreatePJobHeaderMessage.FOR_ALBUM_PRINT,
					(uint)eCreatePJobHeaderMessage.FOR_ALBUM_PRINT,
					ref printAlbumInfo);

				// アルバムでジャッジおわっちゃうと、アルバムの「なし」もろとも削除されるので事前監視
				if (printAlbumInfo.m_VCreated_Image[0].m_VCreated_Image.Count < judgeBasePrintRep)
				{
					// 部子情報を作って、ジャッジ全完了であと1部増やす
					if (orderData.judgeTbl.Count > 0)
					{
						// An album item is appended only when the album has fewer images than
						// template areas and the judge table has at least one entry; it always
						// goes into judgeTbl[0].
						tOrderDataJudge_Item item = new tOrderDataJudge_Item();
						item.Judge_No = albumMaxPrintNo;
						item.ReplyNum = (uint)eCreatePJobHeaderMessage.FOR_ALBUM_PRINT;
						item.ReplyAllNum = (uint)eCreatePJobHeaderMessage.FOR_ALBUM_PRINT;
						// The album's own repeat count is kept apart from PrintRept, which is
						// fixed at 1.
						item.albumPrintRep = printAlbumInfo.m_FPrintRept; // addItemState()の判定に使用
						item.PrintRept = 1; // 新判定システムでは1部でよい
						if ((orderData.orderData.OutPrintSw == eOnOff.ON) || (orderData.orderData.OutIndexSw == eOnOff.ON))
						{
							item.statePrint = eJudgeItemState.JUDGE_COMPLETION;
						}
						else
						{
							item.statePrint = eJudgeItemState.JUDGE_COMPLETION;
						}

						if (orderData.orderData.OutMediaSw == eOnOff.ON)
						{
							item.stateMedia = eJudgeItemState.JUDGE_COMPLETION;
						}
						else
						{
							item.stateMedia = eJudgeItemState.JUDGE_COMPLETION;
						}
						// Both print and media states are JUDGE_COMPLETION whichever switches are
						// on, so the added item counts as already judged.
						item.printType = eOrderDataJudge_PrintType.ALBUM_PRINT;

						orderData.judgeTbl[0].item.Add(item);
						// Marking the judge table complete closes it after the album item is
						// added.
						orderData.judgeTblEndMark = eEndMark.COMPLETION;
					}
				}

				// 戻り値に判定する目標のフレーム番号を入れる
				for (int cnt = 0; cnt < printAlbumInfo.m_VCreated_Image[0].m_VCreated_Image.Count; cnt++)
				{
					// Returns the largest first-frame number over all created images. Example:
					// frames 3, 7 and 5 give 7.
					if (printAlbumInfo.m_VCreated_Image[0].m_VCreated_Image[cnt].m_VFrame_Info[0].m_FFrame_No > ret)
					{
						ret = printAlbumInfo.m_VCreated_Image[0].m_VCreated_Image[cnt].m_VFrame_Info[0].m_FFrame_No;
					}
				}

			}

			return (ret);
		}

		///-----------------------------------------------------------------------------------
		/// <summary>
		/// 判定完了時のCPHカウント
		/// ジャッジ用印刷情報からサイズ別の印刷部数を集計し、0x3253で通知する。
		/// </summary>
		/// <param name="orderData">orderData</param>
		/// <returns>true:成功 false:失敗</returns>
		///-----------------------------------------------------------------------------------
		public bool CountCPH(ref tOrderData orderData)
		{
			try
			{
				// Every print info of the order is read as an XML string and parsed one at a time.
				List<string> printInfos = new List<string>();
				if (m_ManageOrderData.selectPrintInfoAll(orderData.evtData.Order_ID, ref printInfos) == false)
				{
					m_OrderLog.LogToMemory(
						ZENROTIX.COMMON.LOG.COMMON_DEFINE.LM_ERR,
						string.Format("[{0}]  ◆◆◆ ERROR ◆◆◆  CountCPH()  selectPrintInfoAll() = false  Order_ID = {1}",
						orderData.dispData.Order_No_Disp, orderData.evtData.Order_ID));
					// A failed read returns false without sending the 0x3253 message.
					return false;
				}

				// Three size totals: P and H sizes get their own, and every other size value is
				// counted as C.
				UInt32 totalCSizeNum = 0;
				UInt32 totalPSizeNum = 0;
				UInt32 totalHSizeNum = 0;

				byte[] buffer;
				Print_Info tmpPrint_Info;
				Frame_Info tmpFrame_Info;
				for (int indexPrintInfos = 0; indexPrintInfos < printInfos.Count; indexPrintInfos++)
				{
					if (RunningMode.IsEZLabMode() && orderData.orderData.EzLabOutPrintSW == 0)
					{
						// In EZLab mode with print output off the loop stops before the first
						// record, so all totals stay 0 and a message of zeros is still sent.
						break;
					}

					buffer = XmlAccess.XMLString2Mem(printInfos[indexPrintInfos]);
					XmlAccess.XMLMem2Struct<Print_Info>(buffer, out tmpPrint_Info);

					// Only judge print records, with or without border, are counted.
					if ((tmpPrint_Info.m_FPrint_Kind == (uint)eCreatePJobHeaderMessage.FOR_JUDGE_PRINT) ||
						(tmpPrint_Info.m_FPrint_Kind == (uint)eCreatePJobHeaderMessage.FOR_JUDGE_PRINT_BORDER))
					{
						// With template info and created images, the first frame of the first
						// created image is used; otherwise the frame list of the created image
						// itself.
						if (tmpPrint_Info.m_VCreated_Image[0].m_VTemplete_Info.Count > 0)
						{
							if (tmpPrint_Info.m_VCreated_Image[0].m_VCreated_Image.Count > 0)
							{
								tmpFrame_Info = tmpPrint_Info.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0];
							}
							else
							{
								tmpFrame_Info = tmpPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0];
							}
						}
						else
						{
							tmpFrame_Info = tmpPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0];
						}

						// Records with PrintRept 0 add nothing. Example: P-size records with
						// PrintRept 2 and 1 plus one other size with 3 give C=3, P=3, H=0.
						if (tmpPrint_Info.m_FPrintRept > 0)
						{
							// Only the first print size of the first GUI info decides the bucket.
							switch (tmpFrame_Info.m_VGui_Info[0].m_Vprintsize[0])
							{
								case (uint)ePrintSize.P_SIZE:
									totalPSizeNum += tmpPrint_Info.m_FPrintRept;
									break;
								case (uint)ePrintSize.H_SIZE:
									totalHSizeNum += tmpPrint_Info.m_FPrintRept;
									break;
								default:
									totalCSizeNum += tmpPrint_Info.m_FPrintRept;
									break;
							}
						}
					}
				}

				m_OrderLog.LogToMemory(
					ZENROTIX.COMMON.LOG.COMMON_DEFINE.LM_INFORM,
					string.Format("[{0}]CountCPH() : Total CSize Num = {1} : Total PSize Num = {2} : Total HSize Num = {3}",
						orderData.dispData.Order_No_Disp, totalCSizeNum, totalPSizeNum, totalHSizeNum));

				// 通知電文作成
				IPC_3253 ipc_3253 = new IPC_3253();
				ipc_3253.m_FIPC_Header.m_FMessageID = "0x3253";
				ipc_3253.m_FIPC_Body_3253.m_FOrder_Number = orderData.dispData.Order_No_Disp;

				// 注文番号が無い場合は空文字にする
				if (ipc_3253.m_FIPC_Body_3253.m_FOrder_Number == null)
				{
					// A null order number is sent as an empty string so the XML conversion has a
					// value.
					ipc_3253.m_FIPC_Body_3253.m_FOrder_Number = "";
				}

				ipc_3253.m_FIPC_Body_3253.m_FTalmevexXMLVersion = (UInt32)1;
				ipc_3253.m_FIPC_Body_3253.m_FC_Size_Num = totalCSizeNum;
				ipc_3253.m_FIPC_Body_3253.m_FP_Size_Num = totalPSizeNum;
				ipc_3253.m_FIPC_Body_3253.m_FH_Size_Num = totalHSizeNum;

				Byte[] messageArray;
				XmlAccess.XMLStruct2Mem<IPC_3253>(ipc_3253, out messageArray);

				// ナル文字追加
				Byte[] sendBuffer = new Byte[messageArray.Length + 1];
				// The serialized XML is copied into a buffer one byte longer so a trailing NUL
				// byte can be added.
				System.Buffer.BlockCopy(messageArray, 0, sendBuffer, 0, messageArray.Length);
				sendBuffer[messageArray.Length] = 0x00;

				// 送信
				if (SendIpcMessage(sendBuffer, (uint)0x3253, CRegAcc.getIpcName(eRegAcc_MODULE.manageOrder)) == false)
				{
					// A failed send returns false; the caller only logs it.
					m_OrderLog.LogToMemory(
						ZENROTIX.COMMON.LOG.COMMON_DEFINE.LM_ERR,
						string.Format("[{0}]  ◆◆◆ ERROR ◆◆◆  CountCPH()  SendIpcMessage() = false  0x3253",
							orderData.dispData.Order_No_Disp));
					return false;
				}

				return true;
			}
			catch (Exception ex)
			{
				// Any exception while parsing or sending is logged with its stack trace and
				// reported as false instead of being rethrown.
				m_OrderLog.LogToMemory(
					ZENROTIX.COMMON.LOG.COMMON_DEFINE.LM_ERR,
					" Exception : CountCPH()");
				m_OrderLog.LogToMemory(
					ZENROTIX.COMMON.LOG.COMMON_DEFINE.LM_ERR,
					ex.Message + " : " + ex.GetType());
				CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
				return false;
			}
		}

		/// <summary>
		/// メディア出力の中断完了受信
		/// PRM,POMも中断完了していれば削除後応答処理を行う。
		/// </summary>
		private void
		stateMEDIA_EVENT_IN_PROCESS_ORDER_DELETE2(ref tOrderData orderData, ref List<object> screenEvent)
		{
			// The publisher is recorded as aborted first; if PRM or POM has not finished, that
			// flag is the only change this call makes.
			orderData.waitDeletePublisher = eDeleteResult.ABORT_COMPLETION;
			if (orderData.waitDeletePRM == eDeleteResult.ABORT_COMPLETION && orderData.waitDeletePOM == eDeleteResult.ABORT_COMPLETION)
			{
				// 削除後応答処理へ
				OpeScreenOrderID screenOrderID = new OpeScreenOrderID();
				// The delete response goes out only when all three parties have reported
				// ABORT_COMPLETION.
				screenOrderID.Order_ID = orderData.evtData.Order_ID;
				screenOrderID.messageID = eOpeScrnMessage.MESSAGE_0x0011;
				screenEvent.Add(screenOrderID);
				orderData.dispData.operationEnable = true;
				// Operations are re-enabled before the redraw, as in the judge-delete handler.
				disp_0x0010(orderData, ref screenEvent, true);

				m_OrderLog.LogToMemory(
					2,
					string.Format("[{0}] stateMEDIA_EVENT_IN_PROCESS_ORDER_DELETE2()   < SEND > MESSAGE_0x0010",
						orderData.orderData.Order_No_Disp));

				// 中断応答を応答後に削除後応答処理実施する
				EventMessageOrderID eventMessage_Re_CreateOrderID = new EventMessageOrderID();
				eventMessage_Re_CreateOrderID.MessageID = EvtMsg.EVENT_ReCreateOrderID;
				eventMessage_Re_CreateOrderID.Order_ID = orderData.evtData.Order_ID;
				// Re-creating the order ID is queued last, after the screen events are prepared.
				m_Queue.EnqueueEvent(eventMessage_Re_CreateOrderID);
			}
		}

		/// <summary>
		/// メディア書き込み要求受信
		/// メディア情報を追加してメディア書き込み中へ遷移する。
		/// </summary>
		private void
		stateMEDIA_EVENT_MEDIA_WRITE_REQUEST(object inEvent, ref tOrderData orderData, ref List<object> screenEvent)
		{
			// The finished flag is cleared before a new write starts.
			orderData.dispData.m_bMediaFinished = false;

			// inEvent must be an EventMessageOrderID; any other type makes the cast throw.
			EventMessageOrderID eventMessage = (EventMessageOrderID)inEvent;
			// The media request is started with the order's OutMediaRept repeat count, then media
			// info is added with writing enabled, then the media conditions are evaluated.
			this.StartMeidaReq(eventMessage.Order_ID, (int)orderData.orderData.OutMediaRept, orderData);

			// メディア情報追加要求
			bool bWithWrite = true;
			this.OutImageMediaReq(ref orderData, bWithWrite);

			// メディア条件判定
			this.EndMediaReq(orderData, false);

			// The MEDIA display value is counted up once per write request before the redraw.
			orderData.dispData.MEDIA.value++;
			this.disp_0x0010(orderData, ref screenEvent, true);

			// Both changeState calls are made; the delete handler later compares state03[3] with
			// MEDIA_WRITING_WAIT_JOB_RESPONSE.
			this.changeState(2, 3, eOrderState.MEDIA_WRITING, ref orderData);
			this.changeState(3, 3, eOrderState.MEDIA_WRITING_WAIT_JOB_RESPONSE, ref orderData);
		}

		///-----------------------------------------------------------------------------------
		/// <summary>
		/// メディア有りのオーダーデータの削除要求受信
		/// </summary>
		///-----------------------------------------------------------------------------------
		private void
		stateMEDIA_EVENT_IN_PROCESS_ORDER_DELETE(ref tOrderData orderData, ref List<object> screenEvent)
		{
			m_OrderLog.LogToMemory(
					ZENROTIX.COMMON.LOG.COMMON_DEFINE.LM_INFORM,
					string.Format("①EvtMsg.EVENT_30C4 received."));
			m_OrderLog.LogToMemory(
					ZENROTIX.COMMON.LOG.COMMON_DEFINE.LM_INFORM,
					string.Format("[{0}]削除ボタン押下処理(メディア)", orderData.orderData.Order_No_Disp));

			// OFJobQ以下Jobの取得を中断する
			ZENROTIX.OutDeviceIf.OutDeviceRenveRex.AbortRetrieving(orderData.orderData.Order_ID);

			// オーダー操作可能ボタン(ジャッジ確認も含む)
			// =DELETEをObscureにして無効化する。
			OpeScreenOrderID screenOrderID = new OpeScreenOrderID();
			// MESSAGE_0x0010 is added directly and disp_0x0010 is called again below after
			// operations are disabled, so the screen greys out the order buttons including DELETE.
			screenOrderID.Order_ID = orderData.evtData.Order_ID;
			screenOrderID.messageID = eOpeScrnMessage.MESSAGE_0x0010;
			screenEvent.Add(screenOrderID);
			m_OrderLog.LogToMemory(
				ZENROTIX.COMMON.LOG.COMMON_DEFINE.LM_INFORM,
				string.Format("[{0}]オーダー操作ボタン無効化", orderData.orderData.Order_No_Disp));

			orderData.dispData.operationEnable = false;
			this.disp_0x0010(orderData, ref screenEvent, true);

			m_OrderLog.LogToMemory(
				2,
				" stateMEDIA_EVENT_IN_PROCESS_ORDER_DELETE()   < SEND > MESSAGE_0x0010" +
				"  Order_ID = " + orderData.evtData.Order_ID);

			// The abort path depends on state03[3]; in any state not listed below only retrieval
			// is aborted and the buttons disabled.
			if (orderData.state03[3] == eOrderState.PRINT_PRINTING_WAIT_JOB_RESPONSE)
			{
				m_OrderLog.LogToMemory(
					ZENROTIX.COMMON.LOG.COMMON_DEFINE.LM_INFORM,
					string.Format("[{0}]メディア出力中断要求(メディア)", orderData.orderData.Order_No_Disp));
				// Only this branch sets waitDeletePublisher to SEND_ABORT_REQ before requesting
				// the media abort.
				orderData.waitDeletePublisher = eDeleteResult.SEND_ABORT_REQ;

				// メディア情報中断要求
				this.AbortMediaReq(orderData.evtData.Order_ID);
			}
			else if (orderData.state03[3] == eOrderState.WAIT_PRICESHEET_MES)
			{
				// プライスシート待ちの中断要求
				EventMessageOrderID eventMessageAbort = new EventMessageOrderID();
				// While waiting for a pricing sheet, the abort is queued as an event instead of a
				// media abort request.
				eventMessageAbort.MessageID = EvtMsg.EVENT_AbortPriceSheet;
				eventMessageAbort.Order_ID = orderData.evtData.Order_ID;
				m_Queue.EnqueueEvent(eventMessageAbort);
				m_OrderLog.LogToMemory(
					ZENROTIX.COMMON.LOG.COMMON_DEFINE.LM_INFORM,
					string.Format("[{0}]メディア出力中断要求(メディア)", orderData.orderData.Order_No_Disp));
			}
			else if (orderData.state03[3] == eOrderState.MEDIA_WRITING_WAIT_JOB_RESPONSE &&
				orderData.orderData.MediaOutDevice == (uint)eMediaOutDevice.MiBOX)
			{
				// A media write waiting for its job response is aborted only for the device named
				// in the condition, and without changing waitDeletePublisher.
				m_OrderLog.LogToMemory(
					ZENROTIX.COMMON.LOG.COMMON_DEFINE.LM_INFORM,
					string.Format("[{0}]メディア出力中断要求(UPLOADオーダー)", orderData.orderData.Order_No_Disp));

				// メディア情報中断要求
				this.AbortMediaReq(orderData.evtData.Order_ID);
			}
		}
	}
}
