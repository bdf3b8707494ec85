/*
 * Runs the operation screen's order lists, reprint queuing, button handlers and window sizing for
 * this form. Selection lives in each order's SelectFlag inside m_opeScrnVal.opeScrnData: 0 means
 * unselected and n >= 1 means the nth pick. The select-all, delete and selection-collecting
 * methods read and rewrite those flags, then call chekcReorderCount. Retrieve builds media-only
 * reorder settings and a file name list for one order and passes them to EnqueueResultReorder.
 * Window messages and size changes all lead to Form_Resize, which scales from a 1024x768 base
 * while redraw of the visible panel is suspended.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections.Generic;


using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;


namespace ZENROTIX.Controller.OperationScreen
{
	public partial class proOperationFrm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Appends rather than clears, so the caller supplies the lists. Index k of both lists
		/// refers to the same order. Each selected entry in orderResult also has its attention,
		/// error, finish-time, high-priority and lock-icon state reset as it is collected.
		/// </summary>
		private void GetSelectedOrderIDs(ref List<string> selectOrderIDs, ref List<string> selectOrderNoDisps)
		{
			for (int i = 0; i < m_opeScrnVal.opeScrnData.orderResult.Count; i++)
			{
				if (m_opeScrnVal.opeScrnData.orderResult[i].SelectFlag >= 1)
				{
					// 選択された
					m_opeScrnVal.opeScrnData.orderResult[i].attnFlag          = 0;
					m_opeScrnVal.opeScrnData.orderResult[i].errFlag           = 0;
					m_opeScrnVal.opeScrnData.orderResult[i].finishTime        = eOpeScreenOrderFinishTime.Collapse;
					m_opeScrnVal.opeScrnData.orderResult[i].eIsHghPrrtyEnbld  = eIsHighPriorityEnabled.Disable;
					m_opeScrnVal.opeScrnData.orderResult[i].isLockIcon        = eIsPrintLockEnabled.Disable;
					
					selectOrderIDs.Add(m_opeScrnVal.opeScrnData.orderResult[i].Order_ID);
					selectOrderNoDisps.Add(m_opeScrnVal.opeScrnData.orderResult[i].Order_No_Disp);
				}
			}
		}

		/// <summary>
		/// Only the first entry of m_VPicture_Care_Plus is checked. A null or empty list returns
		/// false, and true needs that entry's switch to equal ON.
		/// </summary>
		private bool IsWGPOSMode()
		{
			if(CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus != null &&
			   CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus.Count > 0 && 
			   CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus[0].m_FPCP_SW == (uint)OperationSetting_PicturlCarePlus_Settings.eSW.ON)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the first orderResult entry that has the given ID and is also selected. It
		/// returns null both when the ID is absent and when the matching entry is unselected.
		/// </summary>
		private OpeScreenOrder_Item GetSeletedMinItem(string selectOrderID)
		{
			for (int i = 0; i < m_opeScrnVal.opeScrnData.orderResult.Count; i++)
			{
				if (m_opeScrnVal.opeScrnData.orderResult[i].SelectFlag >= 1 &&
					m_opeScrnVal.opeScrnData.orderResult[i].Order_ID == selectOrderID)
				{
					return m_opeScrnVal.opeScrnData.orderResult[i];
				}
			}
			return null;
		}

		/// <summary>
		/// 再プリント予約開始
		/// </summary>
		/// <param name="item"></param>
		/// <param name="pickingOutSettings"></param>
		private void Retrieve(OpeScreenOrder_Item item, CPickingOutSettings pickingOutSettings)
		{
			// The item is marked as operator-locked and moved to NewPrior print order before any
			// settings are built. These changes stay on the item even if the later lookups find
			// nothing.
			item.isLockIcon = eIsPrintLockEnabled.OperatorLock;
			item.printOrder = (uint)ePrintOrder.NewPrior;	// 再プリント予約オーダ最優先表示

			// リオーダ設定
			T_REORDER_REGIST_SETTINGS orgReorderSettings = new T_REORDER_REGIST_SETTINGS();
			T_REORDER_FIRST_ORDER_SETTINGS orgFirstOrderSettings = new T_REORDER_FIRST_ORDER_SETTINGS();
			// Existing reorder settings are reused from their first entry. Otherwise they are
			// built from ManageOrderData.GetSettings. If that call returns false, both settings
			// objects keep their freshly constructed defaults.
			if(item.ReorderSettings.Count > 0)
			{
				// すでにリオーダされている
				orgReorderSettings = item.ReorderSettings[0];
			}
			else
			{
				// 今回がリオーダ
				Order_Info orderInfo;
				PrintCH_Settings printSettings;
				List<Piece_Info> pieceInfos = new List<Piece_Info>();
				
				if (ManageOrderData.GetSettings(item.Order_ID, out printSettings, out orderInfo, out pieceInfos))
				{
					CommonFunction.SetReorderSettings(ref orgReorderSettings, printSettings, orderInfo, pieceInfos, false);
					CommonFunction.SetFirstOrderSettings(ref orgFirstOrderSettings, printSettings);
				}
			}
			// The caller's picking-out object keeps the settings as m_orgReorderSettings, with the
			// nested picking-out reference cleared.
			pickingOutSettings.m_orgReorderSettings = orgReorderSettings;
			pickingOutSettings.m_orgReorderSettings.m_pickingOutSettings = null;

			// Only media output is enabled, with one repeat and launch on. Index, label and print
			// are off with zero repeats, and judging is by frame.
			orgReorderSettings.bIndex     = false;
			orgReorderSettings.bLabel     = false;
			orgReorderSettings.bMedia     = true;
			orgReorderSettings.bMediaLaunch	= true;
			orgReorderSettings.bPrint     = false;
			orgReorderSettings.bPrintRept = false;
			orgReorderSettings.JudgeMode	= eAcquireItemJudgeMode.Frame;
			orgReorderSettings.nIndexRept	= 0;
			orgReorderSettings.nLabelRept	= 0;
			orgReorderSettings.nMediaRept	= 1;
			orgReorderSettings.nPrintRept	= 0;
			// Priority is raised to High for any non-Standard item. A Standard item keeps whatever
			// priority the reused or built settings already had.
			if (item.priority != eOpeScreenOrderPriority.Standard)
			{
				orgReorderSettings.Priority = eReorderPriority.High;
			}
			if(orgReorderSettings.m_pickingOutSettings == null)
			{
				orgReorderSettings.m_pickingOutSettings = new CPickingOutSettings();
			}

			// From here, file names are appended to the caller's pickingOutSettings list, so any
			// names it already holds stay ahead of them.
			orgReorderSettings.m_pickingOutSettings = pickingOutSettings;
			// 枚数分のファイル名リストを作る
			List<Print_Info> dbPrintTable;
			// Print rows take precedence over save-image rows. Each row with m_FPrintRept > 0 adds
			// one name, so rows with repeats 2, 0 and 1 add two names.
			ManageOrderData.selectPrintInfoOutImageByOrder(item.Order_ID, out dbPrintTable);
			if(dbPrintTable.Count > 0)
			{
				foreach(Print_Info t in dbPrintTable)
				{
					if (t.m_FPrintRept > 0)
					{
						// The name is the trimmed first frame-number string of the first frame of
						// the first created image. If any of those lists is empty, an empty string
						// is added, so the count still matches the qualifying rows.
						if(t.m_VCreated_Image.Count > 0 && t.m_VCreated_Image[0].m_VFrame_Info.Count > 0 && t.m_VCreated_Image[0].m_VFrame_Info[0].m_VFrame_No_Str.Count > 0)
						{
							orgReorderSettings.m_pickingOutSettings.m_strFileNames.Add( t.m_VCreated_Image[0].m_VFrame_Info[0].m_VFrame_No_Str[0].Trim());
						}
						else
						{
							orgReorderSettings.m_pickingOutSettings.m_strFileNames.Add(string.Empty);
						}
					}
				}
			}
			else
			{
				// Used only when the order has no print rows. A save-image row counts when its
				// first save flag is anything but NotOutput, and rows with an empty flag list are
				// skipped.
				List<SaveImage_Info> dbSaveImageTable;
				ManageOrderData.selectMediaOutSaveImageInfoByOrder(item.Order_ID, out dbSaveImageTable);
				foreach(SaveImage_Info s in dbSaveImageTable)
				{
					if (s.m_VIsSavePassFrame.Count > 0 && s.m_VIsSavePassFrame[0] != (uint)eMediaOutSaveFlag.NotOutput) // デジタル出力
					{
						if(s.m_VCreated_Image.Count > 0 && s.m_VCreated_Image[0].m_VFrame_Info.Count > 0 && s.m_VCreated_Image[0].m_VFrame_Info[0].m_VFrame_No_Str.Count > 0)
						{
							orgReorderSettings.m_pickingOutSettings.m_strFileNames.Add( s.m_VCreated_Image[0].m_VFrame_Info[0].m_VFrame_No_Str[0].Trim());
						}
						else
						{
							orgReorderSettings.m_pickingOutSettings.m_strFileNames.Add(string.Empty);
						}
					}
				}
			}

			// Both settings are passed by ref, with the order ID and display number, to queue the
			// reprint.
			EnqueueResultReorder(item.Order_ID, item.Order_No_Disp, ref orgReorderSettings, ref orgFirstOrderSettings);
		}
		
		/// <summary>
		/// オーダIDよりプリント仕上がり時の紙種別を返す
		/// </summary>
		/// <param name="strOrderID"></param>
		/// <returns></returns>
		private ePrintType GetPrintType(string strOrderID)
		{
			// Returns NOT_REGISTERED when the settings lookup fails. Otherwise m_FPrinttype is
			// cast straight to the enum, so a stored number with no matching member becomes an
			// unnamed enum value.
			PrintCH_Settings dbPrintCH_Settings = new PrintCH_Settings();
			if(!ManageOrderData.selectPrintCH_SettingsToStruct(strOrderID,ref dbPrintCH_Settings)){
				return ePrintType.NOT_REGISTERED;
			}
			return (ePrintType)dbPrintCH_Settings.m_FPrinttype;
		}


		#region 「すべて選択」ボタンのイベントハンドラー

		#region 押したとき
		//******************************************************************************
		//*
		//* 	メソッド: picSelectAllR_MouseDown()
		//*
		//*  概要: 「すべて選択」ボタンが押下された時のマウスイベント
		//*
		//*  引数
		//*		object sender		： イベントのゲートキーパー
		//*		MouseEventArgs e	： マウスイベント発生時の引数
		//*
		//*  戻り 無し
		//*
		//*	備考：
		//*******************************************************************************
		private void picSelectAllR_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// 左ボタンが押された場合
			if( e.Button == MouseButtons.Left)
			{
				// The pressed image is shown only while the button is in select-all state. In
				// deselect state a press gives no visual change. Any exception from loading the
				// resource is swallowed.
				if(selectAllMode)
				{
					try
					{
						// 下向き矢印(押されていない状態)
						this.picSelectAllR.Image =global::OperationScreen.Properties.Resources.BTN_Select_All_Minus;
					}
					catch{}
				}
			}
		}
		#endregion

		#region 押されたとき
		//******************************************************************************
		//*
		//* 	メソッド: picSelectAllR_MouseUp()
		//*
		//*  概要: 「すべて選択」ボタンが押下された時のマウスイベント
		//*
		//*  引数
		//*		object sender		： イベントのゲートキーパー
		//*		MouseEventArgs e	： マウスイベント発生時の引数
		//*
		//*  戻り 無し
		//*
		//*	備考：
		//*******************************************************************************
		private void picSelectAllR_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// 左ボタンが押された場合
			if( e.Button == MouseButtons.Left)
			{
				// 処理追加 for log
				pnlResultOrderBase.FixMemo();
				CCommonLog.opeLog.LogToMemory(3, "[ProOperation        ]メインダイアログ : すべて選択ボタン押下");

				// selectAllMode true means this click selects everything, false means it clears
				// everything. chekcReorderCount runs after every left click whichever branch is
				// taken. Unselected orders are numbered from the running counter with
				// post-increment: counter 3 and flags [0,1,0,2] give [3,1,4,2] and leave the
				// counter at 5.
				if (selectAllMode)
				{
					// 結果検索
					if(m_opeScrnVal.opeScrnData.resultMode == eOpeScreenOrderResultDispMode.Result)
					{
						// With an empty result list the mode stays select-all and only the button
						// image is reset.
						if(m_opeScrnVal.opeScrnData.orderResult.Count > 0)
						{
							for (int i=0; i<m_opeScrnVal.opeScrnData.orderResult.Count; i++)
							{
								if(m_opeScrnVal.opeScrnData.orderResult[i].SelectFlag == 0)
								{
									// 未選択状態
									m_opeScrnVal.opeScrnData.orderResult[i].SelectFlag = m_opeScrnVal.opeScrnData.selectCountResult++;
								}
							}
							pnlResultOrderBase.Refresh();
							selectAllMode = false;
						}
						else
						{
							try
							{
								// 下向き矢印(押されていない状態)
								this.picSelectAllR.Image =global::OperationScreen.Properties.Resources.BTN_Select_All_Plus;
							}
							catch{}
						}
					}
					else if(m_opeScrnVal.opeScrnData.orderSearch.Count > 0)
					{
						for (int i=0; i<m_opeScrnVal.opeScrnData.orderSearch.Count; i++)
						{
							if(m_opeScrnVal.opeScrnData.orderSearch[i].SelectFlag == 0)
							{
								// 未選択状態
								m_opeScrnVal.opeScrnData.orderSearch[i].SelectFlag = m_opeScrnVal.opeScrnData.selectCountSerarch++;
							}
						}
						pnlResultOrderBase.Refresh();
						selectAllMode = false;
					}
					else
					{
						try
						{
							// 下向き矢印(押されていない状態)
							this.picSelectAllR.Image =global::OperationScreen.Properties.Resources.BTN_Select_All_Plus;
						}
						catch{}
					}
				}
				else
				{
					// 結果検索
					if(m_opeScrnVal.opeScrnData.resultMode == eOpeScreenOrderResultDispMode.Result)
					{
						if(m_opeScrnVal.opeScrnData.orderResult.Count > 0)
						{
							// Clearing resets every flag to 0 and the counter to 1, so the next
							// pick is numbered 1 again. An empty list leaves selectAllMode false.
							for (int i=0; i<m_opeScrnVal.opeScrnData.orderResult.Count; i++)
							{
								m_opeScrnVal.opeScrnData.orderResult[i].SelectFlag = 0;
							}
							m_opeScrnVal.opeScrnData.selectCountResult = 1;
							pnlResultOrderBase.Refresh();

							try
							{
								// 下向き矢印(押されていない状態)
								this.picSelectAllR.Image =global::OperationScreen.Properties.Resources.BTN_Select_All_Plus;
							}
							catch{}

							selectAllMode = true;
						}
					}
					else if(m_opeScrnVal.opeScrnData.orderSearch.Count > 0)
					{
						for (int i=0; i<m_opeScrnVal.opeScrnData.orderSearch.Count; i++)
						{
							m_opeScrnVal.opeScrnData.orderSearch[i].SelectFlag = 0;
						}
						m_opeScrnVal.opeScrnData.selectCountSerarch = 1;
						pnlResultOrderBase.Refresh();

						try
						{
							// 下向き矢印(押されていない状態)
							this.picSelectAllR.Image =global::OperationScreen.Properties.Resources.BTN_Select_All_Plus;
						}
						catch{}

						selectAllMode = true;
					}
				}

				// 再プリントボタンの選択可変更
				chekcReorderCount();

			}
		}
		#endregion

		#endregion

		#region 「削除」ボタンのイベントハンドラー

		#region 押したとき
		//******************************************************************************
		//*
		//* 	メソッド: picDeleteR_MouseDown()
		//*
		//*  概要: 「削除」ボタンが押下された時のマウスイベント
		//*
		//*  引数
		//*		object sender		： イベントのゲートキーパー
		//*		MouseEventArgs e	： マウスイベント発生時の引数
		//*
		//*  戻り 無し
		//*
		//*	備考：
		//*******************************************************************************
		private void picDeleteR_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Shows the pressed image. MouseUp restores it before doing the deletion.
			if( e.Button == MouseButtons.Left)
			{
				// 押された状態
				try
				{
					this.picDeleteR.Image = global::OperationScreen.Properties.Resources.BTN_DELETE_P;
				}
				catch
				{
					// 例外を無視する
				}
			}
		}
		#endregion

		#region 押されたとき
		//******************************************************************************
		//*
		//* 	メソッド: picDeleteR_MouseUp()
		//*
		//*  概要: 「削除」ボタンが押下された時のマウスイベント
		//*
		//*  引数
		//*		object sender		： イベントのゲートキーパー
		//*		MouseEventArgs e	： マウスイベント発生時の引数
		//*
		//*  戻り 無し
		//*
		//*	備考：
		//*******************************************************************************
		private void picDeleteR_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if( e.Button == MouseButtons.Left)
			{
				try
				{
					// 上を向いた状態
					this.picDeleteR.Image = global::OperationScreen.Properties.Resources.BTN_DELETE_N;
				}
				catch
				{
					// 例外を無視する
				}
				
				string removeOrderID;
				bool removeFlg = false;

				// Only selected orders whose HoldOnSave is Off can be deleted. The choice between
				// orderResult and orderSearch follows the current display mode.
				if(m_opeScrnVal.opeScrnData.resultMode == eOpeScreenOrderResultDispMode.Result)
				{
					if(m_opeScrnVal.opeScrnData.orderResult.Count > 0)
					{
						// At the first deletable order, attention 10001 is shown once. The delete
						// button is disabled while the thread blocks on ErrAttn10001Semaphore
						// until it is released.
						for (int i=0; i<m_opeScrnVal.opeScrnData.orderResult.Count; i++)
						{
							if(m_opeScrnVal.opeScrnData.orderResult[i].SelectFlag >= 1
								&& m_opeScrnVal.opeScrnData.orderResult[i].HoldOnSave == eOpeScreenHoldOnSave.Off)
							{
								// 注意共通(10001)
								CtrlCommon.DispErrorAttention(10001,0);
								commonGlobal.ErrAttn10001SemaphoreDispFlg = true;
								this.picDeleteR.Enabled = false;
								commonGlobal.ErrAttn10001Semaphore.WaitOne();
								this.picDeleteR.Enabled = true;
								break;
							}
						}
						// Deletion goes ahead only when ErrAttn10001SemaphoreResult is true.
						if(commonGlobal.ErrAttn10001SemaphoreResult)
						{
							// Each pass removes one matching order and rescans from index 0,
							// because RemoveAt shifts later items. The loop ends on a pass that
							// finds none. With picks at indices 1 and 3: pass 1 removes 1, pass 2
							// finds the old 3 at index 2, and pass 3 finds nothing.
							while(true)
							{
								bool chk = true;
								for (int i=0; i<m_opeScrnVal.opeScrnData.orderResult.Count; i++)
								{
									if(m_opeScrnVal.opeScrnData.orderResult[i].SelectFlag >= 1
										&& m_opeScrnVal.opeScrnData.orderResult[i].HoldOnSave == eOpeScreenHoldOnSave.Off)
									{
										removeFlg = true;
										removeOrderID = m_opeScrnVal.opeScrnData.orderResult[i].Order_ID;
										CCommonLog.opeLog.LogToMemory(3, "[ProOperation        ]メインダイアログ : 削除(Result)ボタン押下[" + m_opeScrnVal.opeScrnData.orderResult[i].Order_No_Disp + "]");
										
										// レシートイベント
										EventMessageOrderID outObj = new EventMessageOrderID();
										// Each deletion queues a REMOVE_ORDER event carrying the
										// ID and display number. The same ID is then removed from
										// the other list, first match only.
										outObj.MessageID = EvtMsg.REMOVE_ORDER;
										outObj.Order_ID = m_opeScrnVal.opeScrnData.orderResult[i].Order_ID;
										outObj.Order_No_Disp = m_opeScrnVal.opeScrnData.orderResult[i].Order_No_Disp;
										m_QueueBuffer.EnqueueEvent(outObj);

										m_opeScrnVal.opeScrnData.orderResult.RemoveAt(i);
										if(m_opeScrnVal.opeScrnData.orderSearch.Count > 0)
										{
											for (int ii=0; ii<m_opeScrnVal.opeScrnData.orderSearch.Count; ii++)
											{
												if(m_opeScrnVal.opeScrnData.orderSearch[ii].Order_ID == removeOrderID)
												{
													m_opeScrnVal.opeScrnData.orderSearch.RemoveAt(ii);
													break;
												}
											}
										}
										chk = false;
										break;
									}
								}
								if(chk)
								{
									break;
								}
							}
						}
					}
				}
				else
				{
					// Mirrors the Result branch on orderSearch. Unlike that branch, it writes no
					// per-order log line.
					if(m_opeScrnVal.opeScrnData.orderSearch.Count > 0)
					{
						for (int i=0; i<m_opeScrnVal.opeScrnData.orderSearch.Count; i++)
						{
							if(m_opeScrnVal.opeScrnData.orderSearch[i].SelectFlag >= 1
								&& m_opeScrnVal.opeScrnData.orderSearch[i].HoldOnSave == eOpeScreenHoldOnSave.Off)
							{
								// 注意共通(10001)
								CtrlCommon.DispErrorAttention(10001,0);
								commonGlobal.ErrAttn10001SemaphoreDispFlg = true;
								this.picDeleteR.Enabled = false;
								commonGlobal.ErrAttn10001Semaphore.WaitOne();
								this.picDeleteR.Enabled = true;
								break;
							}
						}
						if(commonGlobal.ErrAttn10001SemaphoreResult)
						{
							while(true)
							{
								bool chk = true;
								for (int i=0; i<m_opeScrnVal.opeScrnData.orderSearch.Count; i++)
								{
									if(m_opeScrnVal.opeScrnData.orderSearch[i].SelectFlag >= 1
										&& m_opeScrnVal.opeScrnData.orderSearch[i].HoldOnSave == eOpeScreenHoldOnSave.Off)
									{
										removeFlg = true;
										removeOrderID = m_opeScrnVal.opeScrnData.orderSearch[i].Order_ID;
										
										// レシートイベント
										EventMessageOrderID outObj = new EventMessageOrderID();
										outObj.MessageID = EvtMsg.REMOVE_ORDER;
										outObj.Order_ID = m_opeScrnVal.opeScrnData.orderSearch[i].Order_ID;
										outObj.Order_No_Disp = m_opeScrnVal.opeScrnData.orderSearch[i].Order_No_Disp;
										m_QueueBuffer.EnqueueEvent(outObj);

										m_opeScrnVal.opeScrnData.orderSearch.RemoveAt(i);
										if(m_opeScrnVal.opeScrnData.orderResult.Count > 0)
										{
											for (int ii=0; ii<m_opeScrnVal.opeScrnData.orderResult.Count; ii++)
											{
												if(m_opeScrnVal.opeScrnData.orderResult[ii].Order_ID == removeOrderID)
												{
													m_opeScrnVal.opeScrnData.orderResult.RemoveAt(ii);
													break;
												}
											}
										}
										chk = false;
										break;
									}
								}
								if(chk)
								{
									break;
								}
							}
						}
					}
				}

				// 削除が行われた
				if(removeFlg)
				{
					// After any removal the button returns to select-all with the plus image and
					// the list is repainted. Orders on hold stay in the list and stay selected.
					selectAllMode = true;
					// 上向き矢印(押されていない状態)
					try
					{
						this.picSelectAllR.Image = global::OperationScreen.Properties.Resources.BTN_Select_All_Plus;
					}
					catch
					{
						// 例外を無視する
					}
					pnlResultOrderBase.Refresh();
				}
				// 再プリントボタンの選択可変更
				chekcReorderCount();
			}
		}
		#endregion

		#endregion		

		/// <summary>
		/// When a panel becomes visible, it and its children are invalidated so they repaint.
		/// </summary>
		private void pnlInProcess_VisibleChanged(object sender, System.EventArgs e)
		{
			Panel panel = (Panel)sender;
			if (panel.Visible)
			{
				panel.Invalidate(true);
			}
		}
		
		#region ガード処理関連
		/// <summary>
		/// Sending WM_SETREDRAW with 0 stops the control from drawing. It must be paired with
		/// EndUpdate, which sends 1 and calls Refresh, or the control stays frozen.
		/// </summary>
		public static void BeginUpdate(Control control)
		{
			SendMessage(control.Handle, WM_SETREDRAW,0,0);		//WM_SETREDRAW:   関数を退避 
		}
		public static void EndUpdate(Control control)
		{
			SendMessage(control.Handle, WM_SETREDRAW,1,0); 	//WM_SETREDRAW: 関数を復帰
			control.Refresh();
		}

		/// <summary>
		/// SC_MOVE system commands are dropped, so the window cannot be moved. Title-bar
		/// double-clicks and the end of a size/move are handled here and never reach base.WndProc.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			const int WM_SYSCOMMAND = 274;
			const int WM_NCLBUTTONDBLCLK = 0x00A3;
			const int WM_EXITSIZEMOVE = 562;

			if(m.Msg == WM_SYSCOMMAND)
			{
				if(m.WParam.ToInt32()==SC_MOVE)// 0xF010))
				{
					return;
				}
			}
			else if(m.Msg == WM_NCLBUTTONDBLCLK)
			{
				// The double-click toggle is done here, with redraw suspended on whichever panel
				// is visible. Width and height are saved before maximizing, giving WM_EXITSIZEMOVE
				// a baseline.
				if(pnlInProcess.Visible)
				{
					BeginUpdate(pnlInProcess);
					if(WindowState == FormWindowState.Maximized)
					{
						WindowState = FormWindowState.Normal;
					}
					else if(WindowState == FormWindowState.Normal)
					{
						m_width = this.Width;
						m_height = this.Height;
						WindowState = FormWindowState.Maximized;
					}
					Form_Resize();
					EndUpdate(pnlInProcess);
				}
				else
				{
					BeginUpdate(pnlResult);
					if(WindowState == FormWindowState.Maximized)
					{
						WindowState = FormWindowState.Normal;
					}
					else if(WindowState == FormWindowState.Normal)
					{
						m_width = this.Width;
						m_height = this.Height;
						WindowState = FormWindowState.Maximized;
					}
					Form_Resize();
					EndUpdate(pnlResult);
				}
				return;
			}
			else if(m.Msg == WM_EXITSIZEMOVE)
			{
				// Form_Resize runs only when the drag actually changed the size, compared with the
				// last stored width and height.
				if(m_width != this.Width || m_height != this.Height)
				{
					m_width = this.Width;
					m_height = this.Height;
					if(pnlInProcess.Visible)
					{
						BeginUpdate(pnlInProcess);
						Form_Resize();
						EndUpdate(pnlInProcess);
					}
					else
					{
						BeginUpdate(pnlResult);
						Form_Resize();
						EndUpdate(pnlResult);
					}

				}
				return;
			}
		
			// ウィンドウメッセージを既定のプロシージャに渡して処理させます。
			base.WndProc(ref m);
		}

		/// <summary>
		/// Resizing is skipped until m_bFormLoaded is set. The null checks cover panels that do not
		/// exist yet.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			// 必ず先に親クラスの処理を実行してください。（重要）
			base.OnSizeChanged(e);

			if (!m_bFormLoaded)
				return;
			if (pnlInProcess != null && pnlInProcess.Visible)
			{
				BeginUpdate(pnlInProcess);
				Form_Resize();
				EndUpdate(pnlInProcess);
			}
			else if(pnlResult != null)
			{
				BeginUpdate(pnlResult);
				Form_Resize();
				EndUpdate(pnlResult);
			}
		}
		#endregion
  
		#region リサイズ処理
		#region Form_Resize
		/// <summary>
		/// this.Form_ResizeEnd
		/// </summary>
		private void Form_Resize()
		{
			// No.5212対応
			m_rate = Math.Min( (float)Width / (float)1024, (float)Height / (float)768);
			// m_rate is the smaller of width/1024 and height/768, so the layout fits both
			// dimensions: 1280x1024 gives min(1.25, 1.333) = 1.25. m_rate_def is the reciprocal of
			// the previous scale, so it must be read before RunningMode.m_drate is overwritten.
			m_rate_def = (float)1 / RunningMode.m_drate;

			// 起動処理でも使用するため倍率保持 for #362
			RunningMode.m_drate = m_rate;

			// Order matters: centering uses the panel sizes produced by Drawing_Resize.
			Drawing_Resize();
			Font_Resize();
			ScreenLocation_Center();

			// During start-up the form is shown and immediately hidden, so it stays invisible
			// until StartingComplete is set.
			if (commonGlobal.StartingComplete == false)
			{
				this.Show();
				CCommonLog.opeLog.LogToMemory(3, "◆●Form_Resize() -- 起動処理中のため画面は非表示にする。");
				this.Visible = false;
			}
		}
		#endregion

		#region Drawing_Resize
		/// <summary>
		/// 描画
		/// </summary>
		private void Drawing_Resize()
		{
			
			SizeF scale = new SizeF(m_rate, m_rate);
			SizeF scale_def = new SizeF(m_rate_def, m_rate_def);

			// Scaling by the old reciprocal and then by the new rate gives a net factor of
			// new/old. Going from 1.25 to 1.0 applies 0.8 and then 1.0.
			this.pnlInProcess.Scale(scale_def);
			this.pnlInProcess.Scale(scale);
			// The scroll bar width is set explicitly after panel scaling rather than left at the
			// scaled value.
			this.barOrderCount.Width = msf(24);

			this.pnlResult.Scale(scale_def);
			this.pnlResult.Scale(scale);
			this.barOrderCountR.Width = msf(24);

			// No.5212対応
			this.lblPrinterState.Scale(scale_def);
			this.lblPrinterState.Scale(scale);
			this.lblPrinterStateR.Scale(scale_def);
			this.lblPrinterStateR.Scale(scale);

			// The printer-state label is placed at fixed scaled coordinates, and its R twin copies
			// that position.
			this.lblPrinterState.Top = RunningMode.msf(53);
			this.lblPrinterState.Left = RunningMode.msf(3);

			this.lblPrinterStateR.Top = this.lblPrinterState.Top;
			this.lblPrinterStateR.Left = this.lblPrinterState.Left;
			
			if(m_opeScrnVal.opeScrnData != null)
			{
				int i = 0;
				// Slots that hold a printer are redrawn by dispPrinterItem. The rest of the eight
				// slots get the blank background, and all eight are blank when there is no screen
				// data. The R table entry at the same index is written whenever the non-R entry
				// exists.
				for(i = 0; i < m_opeScrnVal.opeScrnData.printer.Count;i++)
				{
					dispPrinterItem(i, m_opeScrnVal.opeScrnData.printer[i]);
				}

				for(int s = i; s < 8; s++)
				{
					if(btnPrinterTbl[s] != null)
					{
						this.btnPrinterTbl[s].Image = new Bitmap(bitmap_ILST_MachineName_Bk_N,msf(114),msf(21));
						this.btnPrinterRTbl[s].Image = new Bitmap(bitmap_ILST_MachineName_Bk_N,msf(114),msf(21));
					}
				}
			}
			else
			{
				for(int i = 0; i < 8; i++)
				{
					if(btnPrinterTbl[i] != null)
					{
						this.btnPrinterTbl[i].Image = new Bitmap(bitmap_ILST_MachineName_Bk_N,msf(114),msf(21));
						this.btnPrinterRTbl[i].Image = new Bitmap(bitmap_ILST_MachineName_Bk_N,msf(114),msf(21));
					}
				}
			}
			
			this.barStatus.Size = new Size(msf(1016),msf(22));
			
			// Both order panels are initialised with barOrderCount's width.
			pnlInProcessOrderBase.Init(this.barOrderCount.Width, this, m_opeScrnVal);
			pnlResultOrderBase.Init(this.barOrderCount.Width, this, m_opeScrnVal);
		}
		#endregion

		#region Font_Resize
		/// <summary>
		/// Fontサイズ
		/// </summary>
		private void Font_Resize()
		{
			// At scale 1 or below, fixed point sizes are used. Above 1, sizes grow with the scale.
			// The R labels share the same Font objects as their twins.
			if (m_rate <= 1)
			{
				this.Font = new Font(Font.FontFamily, 9);
				lblCustomMachineName.Font = new Font(Font.FontFamily, 12);
				lblPrinterState.Font = new Font(Font.FontFamily, 12);
				lblMachineName.Font = new Font(Font.FontFamily, 8);
				lblCustomMachineNameR.Font = lblCustomMachineName.Font;
				lblPrinterStateR.Font = lblPrinterState.Font;
				lblMachineNameR.Font = lblMachineName.Font;
			}
			else
			{
				this.Font = new Font(Font.FontFamily, 9*m_rate);
				lblCustomMachineName.Font = new Font(Font.FontFamily, RunningMode.msf(12));
				lblPrinterState.Font = new Font(Font.FontFamily, RunningMode.msf(12));
				lblMachineName.Font = new Font(Font.FontFamily, RunningMode.msf(8));
				lblCustomMachineNameR.Font = lblCustomMachineName.Font;
				lblPrinterStateR.Font = lblPrinterState.Font;
				lblMachineNameR.Font = lblMachineName.Font;
			}

			pnlInProcessOrderBase.UpdateFont(m_rate);
			pnlResultOrderBase.UpdateFont(m_rate);

			barStatus.Font = Font;

			// Only the first five paper-label slots are updated, and null slots are skipped.
			for(int i = 0; i < 5; i++)	// #282 複数プリンタ対応
			{
				if(lblPrinterPaperTbl[i] != null)
				{
					lblPrinterPaperTbl[i].Font = Font;
					lblPrinterPaperRTbl[i].Font = Font;
				}
			}


		}
		#endregion

		#region ScreenLocation_Center
		/// <summary>
		/// ImageForm Center
		/// </summary>
		private void ScreenLocation_Center()
		{

			// When the window is wider than 4:3 the panels are centred horizontally at the top,
			// otherwise vertically, allowing for the status bar plus 24 pixels. For example,
			// 1280x800 gives 1.25 > 1.04, so horizontal. The status bar sits 1 pixel below the
			// in-process panel.
			if(m_rate != 1)
			{
				if ((float)Width / 1024 > ((float)Height / 768))
				{
					pnlInProcess.Location = new System.Drawing.Point((this.Width - pnlInProcess.Width) / 2, 0);
					pnlResult.Location = new System.Drawing.Point((this.Width - pnlResult.Width) / 2, 0);
				}
				else
				{
					pnlInProcess.Location = new System.Drawing.Point(0, (this.Height - pnlInProcess.Height - barStatus.Height - 24) / 2);
					pnlResult.Location = new System.Drawing.Point(0, (this.Height - pnlResult.Height - barStatus.Height - 24) / 2);
				}
				barStatus.Location = new Point(pnlInProcess.Location.X, pnlInProcess.Location.Y + pnlInProcess.Height + 1);
			}
			else
			{
				// At scale exactly 1, the raw size is compared with 1024x768, and a window no
				// larger than that is pinned to the origin.
				if(this.Width > 1024)
				{
					pnlInProcess.Location = new System.Drawing.Point((this.Width - pnlInProcess.Width) / 2, 0);
					pnlResult.Location = new System.Drawing.Point((this.Width - pnlResult.Width) / 2, 0);
				}
				else if(this.Height > 768)
				{
					pnlInProcess.Location = new System.Drawing.Point(0, (this.Height - pnlInProcess.Height - barStatus.Height - 24) / 2);
					pnlResult.Location = new System.Drawing.Point(0, (this.Height - pnlResult.Height - barStatus.Height - 24) / 2);
				}
				else
				{
					pnlInProcess.Location = new System.Drawing.Point(0, 0);
					pnlResult.Location = new System.Drawing.Point(0, 0);
				}
				barStatus.Location = new Point(pnlInProcess.Location.X, pnlInProcess.Location.Y + pnlInProcess.Height + 1);
			}
		}
		#endregion
		#endregion
		
		#region その他のイベント処理
		private void timGC_Tick(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Both captions are centred inside picInProcess. The R caption is also measured against
		/// picInProcess.
		/// </summary>
		private void lblInProcess_Resize(object sender, System.EventArgs e)
		{
			this.lblInProcess.Top  = (picInProcess.Height - lblInProcess.Height) / 2;
			this.lblInProcess.Left = (picInProcess.Width - lblInProcess.Width) / 2;
			this.lblInProcessR.Top  = (picInProcess.Height - lblInProcessR.Height) / 2;
			this.lblInProcessR.Left = (picInProcess.Width - lblInProcessR.Width) / 2;
		}
		private void lblResult_Resize(object sender, System.EventArgs e)
		{
			this.lblResult.Top  = (picResult.Height - lblResult.Height) / 2;
			this.lblResult.Left = (picResult.Width - lblResult.Width) / 2;
			this.lblResultR.Top  = (picResult.Height - lblResultR.Height) / 2;
			this.lblResultR.Left = (picResult.Width - lblResultR.Width) / 2;
		}

		/// <summary>
		/// Forces a full collection followed by collections of generations 0, 1 and 2, then reports
		/// completion in a message box.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			System.GC.Collect();
			System.GC.Collect(0);
			System.GC.Collect(1);
			System.GC.Collect(2);
			MessageBox.Show("end");
		}
		#endregion

		/// <summary>
		/// Logs the scroll bar state and repaints the in-process list. Any exception is logged with
		/// its stack trace and the log is written to file.
		/// </summary>
		private void barOrderCount_ValueChanged(object sender, System.EventArgs e)
		{
			try
			{
				CCommonLog.opeLog.LogToMemory(3, "[ProOperation        ]ダイアログ : 処理中スクロールバー : " +
												 "min=" + barOrderCount.Minimum.ToString() +
												 " : max=" + barOrderCount.Value.ToString() +
												 " : value=" + barOrderCount.Enabled.ToString());
				pnlInProcessOrderBase.Refresh();
			}
			catch(Exception ex)
			{
				CCommonLog.opeLog.LogToMemory(0, "[ProOperation        ]barOrderCount_ValueChanged() : " + ex.Message + " : " + ex.GetType().ToString());
				CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
				CCommonLog.opeLog.FileOut();
			}
		}

		private void picSetting_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		
		}

		private void picSetting_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		
		}

		/// <summary>
		/// Only the first selected in-process order is tested, in a modal dialog that is disposed
		/// on return. A message is shown when nothing is selected.
		/// </summary>
		private void btnOnePassTest_Click(object sender, System.EventArgs e)
		{
			bool bIsSelectOrder = false;
			for(int i = 0;i < m_opeScrnVal.opeScrnData.orderInProcess.Count;i++)
			{
				if (m_opeScrnVal.opeScrnData.orderInProcess[i].SelectFlag > 0)
				{
					frmOnePassTest frmOneTest = new frmOnePassTest(m_opeScrnVal.opeScrnData.orderInProcess[i].Order_ID,m_QueueBuffer);
					frmOneTest.ShowDialog();
					frmOneTest.Dispose();
					bIsSelectOrder = true;
					break;
				}
			}

			if(!bIsSelectOrder)
			{
				MessageBox.Show("オーダーが選択されていません");
			}
		}

		private void Btn_ViewerDlg_Click(object sender, System.EventArgs e)
		{
			// The viewer opens only when GetBootMode is false. It is shown modelessly and owned by
			// this form, and a null instance is ignored.
			if(!DisplaySoft.GetBootMode())
			{
				ViewerDlgForProOperation viewerDlg = ViewerDlgForProOperation.GetInstance;
				if(viewerDlg != null)
				{
					viewerDlg.Owner = this;
					viewerDlg.Show();
				}
			}
		}

	}
}
