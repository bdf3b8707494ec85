/*
 * Runs the reorder part of the whole-order state machine. A reorder request adds the order to
 * wholeData.reorder. A 1000 ms timer then starts waiting entries once the order shows up in
 * acqImage, with at most five in progress per tick, and keeps re-arming until the list is empty.
 * Before an order is queued, a 0x3255 IPC goes to the FEP module and a placeholder may be put into
 * ResultMediaOutImage. A later finalize message removes that placeholder and restores the order's
 * original output settings. Messages that arrive in any other state are ignored, and delete
 * requests are passed to ProcDelete.
 */
using System;
using System.Collections.Generic;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.ManageQueue;

namespace ZENROTIX.Controller.ManageOrder
{
	public partial class WholeStateMachine
	{

		/// <summary>
		/// リオーダー処理
		/// </summary>
		/// <param name="messageID">ｲﾍﾞﾝﾄ</param>
		/// <param name="inEvent">外部からのｲﾍﾞﾝﾄ情報</param>
		/// <param name="wholeData">全注状態情報</param>
		/// <param name="screenEvent">操作画面転送メッセージ格納エリア</param>
		private void stateMachine_REORDER_MANAGEMENT(EvtMsg messageID, object inEvent, ref tWholeData wholeData, ref List<object> screenEvent)
		{
			// Only cell [2, 14] of the state table is read here, and every message is dropped
			// unless that cell holds REORDER_MANAGEMENT_LOOP.
			eWholeState nowState = this.state[2, 14];

			if (nowState != eWholeState.REORDER_MANAGEMENT_LOOP)
			{
				return;
			}

			if (messageID == EvtMsg.sWholeMessage_REQ_REORDER)
			{
				// The cast assumes sWholeMessage_REQ_REORDER always comes with an
				// EventMessageReorderRegist; any other payload throws InvalidCastException. The
				// IPC, the placeholder and ProcReorderFEP all run before the duplicate check
				// below, so a repeated request for an order already in the reorder list still goes
				// through these three steps.
				EventMessageReorderRegist mes = (EventMessageReorderRegist)inEvent;

				//画質復旧のIPCを送る
				SendIpc3255H(0);

                // Mod2.0対応対応 start
                //仕上り0画像を画質復旧前に挿入
                //未出力の仕上がり画像がない場合は、出力リストに空データを入れる
                AddDummyResultMediaOutImage(ref mes, ref wholeData);
				//リオーダー処理を開始する前に、現在のオーダー状態を@出力しておく
                ProcReorderFEP(mes.Order_ID, mes.Order_No_Disp, ref screenEvent); // [DC_conversion_preload_free_SDS_Performance_improvement]
                // Mod2.0対応対応 end
				//リオーダー予約にendoOrderIDが含まれている場合は無視する
				for (int i = 0; i < wholeData.reorder.Count; i++)
				{
					// Matching is by Order_ID only, whatever state the existing entry is in. A
					// second request for the same order is therefore ignored until the timer
					// branch removes the first entry as complete.
					if (wholeData.reorder[i].Order_ID == mes.Order_ID)
					{
						//今回のオーダーリオーダーは動作中のため、無視する
						return;
					}
				}

				// A finished order is taken back from the result list first (WholeStateMachine.2): the reorder starts
				// only for an order in acqImage (Timer_EVENT_RESULT_REORDER_PROC below).
				EventMessageOrderID backEvent = new EventMessageOrderID();
				// This event is queued through m_Queue rather than handled inline, so the reorder
				// entry below is added in this call whenever the move-back is actually processed.
				backEvent.MessageID = EvtMsg.EVENT_ACQUIRE_IMAGE_MOVE_RESULT_TO_IN_PROCESS;
				backEvent.Order_ID = mes.Order_ID;
				m_Queue.EnqueueEvent(backEvent);

				//含まれていない場合は、予約リストに加える
				tWholeData_REORDER_ITEM newData = new tWholeData_REORDER_ITEM();
				// The new entry starts in REQ_IMG_ACQ, which the timer branch treats as waiting to
				// be started. Its RegistSettings carries the placeholder flag set by
				// AddDummyResultMediaOutImage.
				newData.Order_ID = mes.Order_ID;
				newData.Order_No_Disp = mes.Order_No_Disp;
				newData.state = eWholeDataState.REQ_IMG_ACQ;	//今回、リオーダーメッセージを受け取ったオーダーはイメージ入力させる
                newData.RegistSettings = mes.RegistSettings;	//リオーダー時の各種設定
				wholeData.reorder.Add(newData);

                m_OrderLog.LogToMemory(TALMEVEX_COMMON_LOG_KIND.LOG_NORMAL, String.Format("[{0}]リオーダー受付", mes.Order_No_Disp));

				// リオーダーの催促開始
				EventMessageOrderID sendEvent = new EventMessageOrderID();
				sendEvent.MessageID = EvtMsg.Timer_EVENT_RESULT_REORDER_PROC;
				sendEvent.Order_ID = mes.Order_ID;
				// The timer event carries this Order_ID, but the timer branch scans the whole
				// reorder list, so the ID does not pick which entry is handled.
				this.m_Timer.TimerStart(eTimerNumber.Timer_EVENT_RESULT_REORDER_PROC, 1000, sendEvent);
			}
			else if (messageID == EvtMsg.Timer_EVENT_RESULT_REORDER_PROC)
			{
				// reOrderInsideCount counts entries visited so far in list order that are either
				// still in progress or started on this tick. A REQ_IMG_ACQ entry is started only
				// while the count is below 5. Example: with four in-progress entries ahead of
				// three waiting ones, only the first waiting entry starts and the other two wait
				// for a later tick.
				int reOrderInsideCount = 0;
				//予約状態のオーダーを確認し、該当する全注状態が始まっていなければリオーダー開始する
				for (int i = 0; i < wholeData.reorder.Count; i++)
				{
					// An entry whose Order_ID is not in acqImage yet matches nothing and stays
					// unchanged until a later tick.
					for (int j = 0; j < wholeData.acqImage.Count; j++)
					{
						if (wholeData.reorder[i].Order_ID == wholeData.acqImage[j].Order_ID)
						{
							//仕上がり（リオーダーへ出力）まで終了しているオーダーがあれば完了状態に変更する
							if (wholeData.reorder[i].state == eWholeDataState.REORDER_EXPLOSION && wholeData.acqImage[j].state == eWholeDataState.AFTER_IMG_ACQ)
							{
								// The order counts as finished only when it was already started
								// and its acquisition entry has reached AFTER_IMG_ACQ.
								wholeData.reorder[i].state = eWholeDataState.STATE_COMPLETE;
								break;
							}
							else if (wholeData.reorder[i].state == eWholeDataState.REORDER_EXPLOSION)	//一回で２件入ることもあるので５件までにしておく
							{
								reOrderInsideCount++;
								break;
							}
							else if (wholeData.reorder[i].state == eWholeDataState.REQ_IMG_ACQ && reOrderInsideCount < 5)
							{
								reOrderInsideCount++;

								//リオーダー処理が未実行かつ、受付フローを過ぎているものに対しては、リオーダー処理1000msごとにを送る

								//リオーダー処理への変更
								tWholeData_REORDER_ITEM temp = new tWholeData_REORDER_ITEM();
								temp.Order_ID = wholeData.reorder[i].Order_ID;
								temp.Order_No_Disp = wholeData.reorder[i].Order_No_Disp;
                                temp.RegistSettings = wholeData.reorder[i].RegistSettings;
								temp.state = eWholeDataState.REORDER_EXPLOSION;
								// The entry is replaced by a copy that has the same ID, display
								// number and settings but state REORDER_EXPLOSION. Later ticks
								// count it as in progress and do not start it again; ProcReorder
								// is then run with the stored settings.
								wholeData.reorder[i] = temp;

								//ReorderChangeWholeStateに@@渡してリオーダー処理内容を正常に更新する
								ProcReorder(wholeData.reorder[i].Order_ID, ref wholeData, ref screenEvent, wholeData.reorder[i].RegistSettings);
                                m_OrderLog.LogToMemory(TALMEVEX_COMMON_LOG_KIND.LOG_NORMAL, String.Format("[{0}]リオーダー要求投下 : ReorderInsideNum = [{1}]", wholeData.reorder[i].Order_No_Disp, reOrderInsideCount));
								break;
							}
						}
					}
				}

				//完了状態になっているデータを削除
				for (int i = 0; i < wholeData.reorder.Count; i++)
				{
					// Completed entries are dropped here so they stop holding the duplicate check
					// and the five-entry limit.
					if (wholeData.reorder[i].state == eWholeDataState.STATE_COMPLETE)
					{
						wholeData.reorder.RemoveAt(i);
					}
				}

				// The timer re-arms while any entry remains, and the re-armed event carries no
				// Order_ID. Once the list is empty no timer is set, so only a new REQ_REORDER
				// starts ticking again.
				if (wholeData.reorder.Count != 0)
				{
					EventMessageOrderID sendEvent = new EventMessageOrderID();
					sendEvent.MessageID = EvtMsg.Timer_EVENT_RESULT_REORDER_PROC;
					//一回分のリオーダーをすべて投げた状態でも、他のリオーダーで残ったものがあればリオーダー処理催促を継続する。
					this.m_Timer.TimerStart(eTimerNumber.Timer_EVENT_RESULT_REORDER_PROC, 1000, sendEvent);
				}
			}
			else if (messageID == EvtMsg.sWholeMessage_REQ_DELETE)
			{
				EventMessageOrderID mes = (EventMessageOrderID)inEvent;
                m_OrderLog.LogToMemory(TALMEVEX_COMMON_LOG_KIND.LOG_NORMAL, "[" + mes.Order_No_Disp + "]" + "state=" + this.state[2, 14].ToString() + " - messageID=" + messageID);

				// Deletion is handed to ProcDelete with the shared wholeData and screenEvent
				// passed by ref.
				ProcDelete(mes.Order_ID, mes.Order_No_Disp, ref wholeData, ref screenEvent);
			}
			else if (messageID == EvtMsg.sWholeMessage_REQ_FINALIZE_RESULT_MEDINFO)
			{
				EventMessageOrderID mes = (EventMessageOrderID)inEvent;
                // The placeholder cleanup runs only when this state is REORDER_MANAGEMENT_LOOP,
                // because the method returns earlier otherwise.
                RemoveDummyResultMediaOutImage(ref mes, ref wholeData);
			}

		}

        /// <summary>
        /// resultMediaOutImageに、ダミーのメディア情報を作成する
        /// </summary>
        /// <param name="mes"></param>
        /// <param name="wholeData"></param>
        private void AddDummyResultMediaOutImage(ref EventMessageReorderRegist mes, ref tWholeData wholeData)
        {
            // Without picking-out settings, no placeholder is added and there is no flag to set.
            if( mes.RegistSettings.ReorderSettings.m_pickingOutSettings == null )
            {
                return;
            }

            //resultMediaOutImageに、この注文のメディア作成指示が無いか確認する
            foreach( tWholeData_MEDIA_OUTIMAGE_ITEM item in wholeData.ResultMediaOutImage )
            {
                if ( item.Order_ID == mes.Order_ID )
                {
                    // An entry already exists for this order, so the flag is cleared. This tells
                    // RemoveDummyResultMediaOutImage to keep that entry later.
                    mes.RegistSettings.ReorderSettings.m_pickingOutSettings.m_bDummyResultMediaOutImage = false;
                    return;
                }
            }

            tWholeData_MEDIA_OUTIMAGE_ITEM dummyMediaOutItem = new tWholeData_MEDIA_OUTIMAGE_ITEM();
            // The placeholder has state and oldState WAIT_56xx, NORMAL priority and only Order_ID
            // filled in.
            dummyMediaOutItem.oldState = eWholeDataState.WAIT_56xx;
            dummyMediaOutItem.state = eWholeDataState.WAIT_56xx;
            dummyMediaOutItem.priority = eWholeDataPriority.NORMAL;
            dummyMediaOutItem.Order_ID = mes.Order_ID;
            
            wholeData.ResultMediaOutImage.Add(dummyMediaOutItem);
            // The flag marks the entry as added by the reorder. It travels inside
            // mes.RegistSettings, which the REQ_REORDER branch stores in the new reorder entry.
            mes.RegistSettings.ReorderSettings.m_pickingOutSettings.m_bDummyResultMediaOutImage = true;
        }

        /// <summary>
        /// resultMediaOutImageに、ダミーのメディア情報を削除する
        /// </summary>
        /// <param name="mes"></param>
        /// <param name="wholeData"></param>
        private void RemoveDummyResultMediaOutImage(ref EventMessageOrderID mes, ref tWholeData wholeData)
        {

            //resultMediaOutImageに今回のリオーダーで勝手に追加したメディア作成指示が残っていれば削除する
            foreach (tWholeData_MEDIA_OUTIMAGE_ITEM item in wholeData.ResultMediaOutImage)
            {
                // Only the first entry for the order is handled. The return right after Remove
                // ends the foreach before its enumerator moves on over the changed list. If no
                // entry matches, no order data is loaded and nothing is restored.
                if (item.Order_ID == mes.Order_ID)
                {
                    //Openしたくないので新規でコーディング。
                    tOrderData order_data;

                    //-------------------------------       
                    //オーダ情報をDBアクセスする
                    OrderDataAcc.LoadOrderData(mes.Order_ID, out order_data); // [DC_conversion_preload_free_SDS_Performance_improvement]
                    //-------------------------------
                    List<T_REORDER_REGIST_SETTINGS> ReorderSettings = order_data.dispData.ReorderSettings;
                    // If the loaded order has no reorder settings, or the first one has no
                    // picking-out settings, nothing is removed or restored.
                    if (ReorderSettings.Count > 0)
                    {
                        if (ReorderSettings[0].m_pickingOutSettings != null)
                        {
                            // The entry is removed only when the stored flag says the reorder
                            // added it; an entry that existed before stays.
                            if (ReorderSettings[0].m_pickingOutSettings.m_bDummyResultMediaOutImage)
                            {
                                //強制削除
                                wholeData.ResultMediaOutImage.Remove(item);
                            }

                            //よくない修正
                            order_data.orderData.OutImageForm = ReorderSettings[0].m_pickingOutSettings.m_orgOutImageForm;
                            // The saved m_org values are copied back into the loaded order_data.
                            // The first reorder setting is then replaced by m_orgReorderSettings,
                            // which also drops the picking-out settings it held.
                            order_data.orderData.Size_W = ReorderSettings[0].m_pickingOutSettings.m_orgSize_W;
                            order_data.orderData.Size_H = ReorderSettings[0].m_pickingOutSettings.m_orgSize_H;
                            order_data.orderData.MediaOutFormat = ReorderSettings[0].m_pickingOutSettings.m_orgMediaOutFormat;
                            order_data.orderData.MediaOutThumbnail = ReorderSettings[0].m_pickingOutSettings.m_orgMediaOutThumbnail;
                            order_data.orderData.MediaOutimageQuality = ReorderSettings[0].m_pickingOutSettings.m_orgMediaOutimageQuality;
                            order_data.orderData.IsPictureCD = ReorderSettings[0].m_pickingOutSettings.m_orgIsPictureCD;
                            order_data.orderData.SavePassFrame = ReorderSettings[0].m_pickingOutSettings.m_orgSavePassFrame;
                            ReorderSettings[0] = ReorderSettings[0].m_pickingOutSettings.m_orgReorderSettings;
                        }
                    }
                    return;
                }
            }
        }

        //IPCを送る(画質復旧を通知する)
        public bool SendIpc3255H(int iTrigger)
        {
            ZENROTIX.Controller.Common.XMLACC.IPC_3255 xmlIpc_3255 = new ZENROTIX.Controller.Common.XMLACC.IPC_3255();
            // The header carries the message ID as text, the body carries XML version 1 and the
            // trigger cast to uint.
            xmlIpc_3255.m_FIPC_Header.m_FMessageID = "0x3255";
            xmlIpc_3255.m_FIPC_Body_3255.m_FTalmevexXMLVersion = 1;
            xmlIpc_3255.m_FIPC_Body_3255.m_FTrigger = (uint)iTrigger;
            byte[] ipcBuf;
            ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLStruct2Mem(xmlIpc_3255, out ipcBuf);

            // ヘッダ含むデータ長に
            byte[] senddata = new byte[ipcBuf.Length + 1];
            // The buffer is one byte longer than the serialized data so that a terminating zero
            // fits. Example: 120 serialized bytes give a 121-byte buffer whose last byte, index
            // 120, is 0x00.
            System.Buffer.BlockCopy(ipcBuf, 0, senddata, 0, ipcBuf.Length); // ヘッダ以降の xml データをコピー
            senddata[ipcBuf.Length] = 0x00; //mem の場合、終端コードが必要

            // FEPでネットワーク障害が発生しても、NPCを止めない
            return sendIpcMessage(senddata, (uint)eIpc_MesID.Ipc_Mes_PrinterControlOff_3255, CRegAcc.getIpcName(eRegAcc_MODULE.MODULE_FEP));
        }

	}
}
