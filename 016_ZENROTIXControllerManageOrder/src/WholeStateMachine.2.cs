/*
 * Handles events that reorder or move entries in the acquire-image list (wholeData.acqImage) and
 * its result list (ResultAcqImage), and runs the disk-space attention cycle. Handlers change order
 * display data loaded through OrderDataAcc, then append screen messages to the caller's
 * screenEvent list. Most reorderings also pass the new ID order to m_OD4P.ChangeOrder. Shared
 * state includes m_processingOrderAsc, wholeData.bCheckHDPause and
 * commonGlobal.ErrAttnHDCheckSemaphoreDispFlg. The disk cycle has a set order: EVENT_HD_ATTN arms
 * a 10-second timer, a HOLD answer swaps it for a 60-second timer, and that timeout either shows
 * the shortage again and re-arms 10 seconds, or requeues the held messages and unpauses image
 * creation.
 */
using System;
using System.Collections.Generic;


using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.ManageOrder;
using ZENROTIX.Controller.ManageQueue;

namespace ZENROTIX.Controller.ManageOrder
{
	public partial class WholeStateMachine
	{
		#region wholeDataメソッド


		//==========================================================================
		// 処理概要     : WholeDataのaquire画像リストのイベント処理
		// 引数         : inEvent - 受け取ったイベントメッセージ
		//              : wholeData - wholeDataのリスト画像リスト
		//              : screenEvent - 操作画面のイベントキュー
		// 戻り値       : なし
		// 補足・備考   : なし
		//==========================================================================
		private void ACQUIRE_IMAGE_MANAGEMENT_CMD_RESPONSE__EVENT_3D2B(
				System.Object inEvent
			,	tWholeData wholeData
			,	System.Collections.Generic.List<System.Object> screenEvent
			)
		{
			// キャスト
			ZENROTIX.Controller.ManageQueue.EventMessageOrderID acqEvt = (ZENROTIX.Controller.ManageQueue.EventMessageOrderID)inEvent;

			// 同じオーダーを探す
			for ( int i = 0 ; i < wholeData.acqImage.Count ; i++ ){
				// 同じだったら
				if ( wholeData.acqImage[i].Order_ID == acqEvt.Order_ID ){

					// OrderDataの取得
					tOrderData OrderData;
					// Loads the event's order. Its display HighPriorityReason flag is set only
					// when the event's reason is OPERATION; any other reason clears it.
					OrderDataAcc.LoadOrderData(acqEvt.Order_ID, out OrderData);
					if( acqEvt.highPriorityReason == eHighPriorityReason.OPERATION ){
						OrderData.dispData.HighPriorityReason = true;
					} else {
						OrderData.dispData.HighPriorityReason = false;
					}
					// The list item takes the event's reason and is reset to NORMAL priority. This
					// matters for the promotion search below, which then skips this item.
					wholeData.acqImage[i].highPriorityReason = acqEvt.highPriorityReason;
					wholeData.acqImage[i].priority = eWholeDataPriority.NORMAL;

					// このデータの上が更新されていないOrderならば
					// 1,一番有線のオーダーと入れ替え
					// 2,priorityNormal以外のものとすり替え
					if ( ( i > 0 )
						&& ( wholeData.acqImage[i-1].priority != eWholeDataPriority.NORMAL )	) {

						// Holds the ID of the order that the promoted item moves ahead of. It
						// stays empty when no move happens.
						string replce_Order_ID = "";
						// If the head item is not NORMAL, the item jumps to index 0. Example:
						// [A(non-NORMAL), B(non-NORMAL), C at i=2] becomes [C, A, B], and A is the
						// replaced order.
						if ( wholeData.acqImage[0].priority != eWholeDataPriority.NORMAL ){
							replce_Order_ID = wholeData.acqImage[0].Order_ID;

							tWholeData_ACQUIRE_IMAGE_ITEM buf = wholeData.acqImage[i];

							wholeData.acqImage.RemoveAt(i);
							wholeData.acqImage.Insert(0,buf);
						} else {
							// Otherwise the item moves to the first non-NORMAL index k. Example:
							// [A(NORMAL), B(non), C(non), D at i=3] finds k=1 and becomes [A, D,
							// B, C], with B replaced.
							for ( int k = 0 ; k < wholeData.acqImage.Count ; k++ ){
								if ( wholeData.acqImage[k].priority != eWholeDataPriority.NORMAL ){
									tWholeData_ACQUIRE_IMAGE_ITEM buf = wholeData.acqImage[i];

									// Moves only go upward. If the first non-NORMAL item is not
									// above i, the list stays as it is and no order is recorded.
									if( i<=k){
										break;
									}
									replce_Order_ID = wholeData.acqImage[k].Order_ID;
									wholeData.acqImage.RemoveAt(i);
									wholeData.acqImage.Insert(k,buf);
									break;
								}
							}
						}


						// 画像化部のオーダーの更新
						if ( replce_Order_ID == wholeData.AcquireImageOrder_ID ){

							// 画像化オーダーが変わるタイミングでキャンセルで再実行する
							ZENROTIX.Controller.Common.NhfPlusEventMessage obf_msg = new ZENROTIX.Controller.Common.NhfPlusEventMessage();
							// The displaced order is the one currently being imaged, so a
							// CANCEL_COMMAND for it is queued to m_obf. Imaging is then redone in
							// the new order.
							obf_msg.MessageID = ZENROTIX.Controller.Common.eNhfPlusMessage.CANCEL_COMMAND;
							obf_msg.Order_ID = wholeData.AcquireImageOrder_ID;
							m_obf.EnqueueEvent(obf_msg);
						}
					}
					// Stops at the first matching ID, so one event adjusts at most one item.
					break;
				}
			}
			// 画面表示側にイベントを渡す
			ZENROTIX.Controller.Common.OpeScreenOrderItemChange OpeScrnChange = new ZENROTIX.Controller.Common.OpeScreenOrderItemChange();
			// Sent even when the event's order was not found, so the screen always gets the
			// current full ID order of acqImage.
			OpeScrnChange.messageID = ZENROTIX.Controller.Common.eOpeScrnMessage.ACQUIRE_OPERATION_COUNTER_FOR_PRINT;
			List<String> orderList = new List<String>();
			for ( int i = 0 ; i < wholeData.acqImage.Count ; i++ ){
				OpeScrnChange.item.Add(wholeData.acqImage[i].Order_ID);
				orderList.Add(wholeData.acqImage[i].Order_ID);
			}
			// m_OD4P receives the same ID list plus the event's order ID.
			m_OD4P.ChangeOrder(orderList, acqEvt.Order_ID);
			screenEvent.Add(OpeScrnChange);
 

		}



		//==========================================================================
		// 処理概要     : WholeDataのaquire画像リストのイベント処理(Event_PRINT_NO_UPDATE)
		// 引数         : inEvent - 受け取ったイベントメッセージ
		//              : wholeData - wholeDataのリスト画像リスト
		//              : screenEvent - 操作画面のイベントキュー
		// 戻り値       : screenEvent
		// 補足・備考   : 
		//==========================================================================
		private List<System.Object> ACQUIRE_IMAGE_MANAGEMENT_CMD_RESPONSE__EVENT_PRINT_NO_UPDATE(
				System.Object inEvent
			,	tWholeData wholeData
			,	List<System.Object> screenEvent
			)
		{
			// キャスト
			ZENROTIX.Controller.ManageQueue.Event_PRINT_NO_UPDATE eventOrder = (ZENROTIX.Controller.ManageQueue.Event_PRINT_NO_UPDATE)inEvent;

			// Only REFLECT_DISPLAY_ORDER_LIST is ever sent through this object, carrying the
			// tracked orders left after the update.
			ZENROTIX.Controller.Common.OpeScreenOrderIDs OpeScrnChange = new ZENROTIX.Controller.Common.OpeScreenOrderIDs();

			// 初回のみのとき
			if ( eventOrder.Order_IDs.Count == 0 ){
				// An empty ID list means nothing of this kind is running any more. With no tracked
				// orders, nothing is sent and screenEvent comes back unchanged.
				if (m_processingOrderAsc.Count > 0){

					// IsPrint chooses which flag the event speaks for: print when true, media when
					// false. The other flag is not touched.
					if ( eventOrder.IsPrint == true ) {
						// true停止中か終了したオーダー
						for ( int i=0 ; i<m_processingOrderAsc.Count;i++){
							m_processingOrderAsc[i].IsPrint = false ;
						}
					} else {
						// true停止中か終了したオーダー
						for ( int i=0 ; i<m_processingOrderAsc.Count;i++){
							m_processingOrderAsc[i].IsMedia = false ;
						}
					}

					// 二つともfalseなら削除削除
					for ( int i = m_processingOrderAsc.Count-1 ; i >= 0 ; i-- ){
						if ( (m_processingOrderAsc[i].IsMedia == false)
							&& (m_processingOrderAsc[i].IsPrint == false) ){
							tOrderData OrderData;
							// The display reset happens only if the order data loads. The entry is
							// removed at the end either way.
							if ( OrderDataAcc.LoadOrderData(m_processingOrderAsc[i].Order_ID, out OrderData) == true ){
								
								// Clears REGISTERED high priority and LOCK. A display update is
								// emitted only if at least one of them actually changed.
								bool isChanged = false;
								if ( OrderData.dispData.eIsHghPrrtyEnbld == eIsHighPriorityEnabled.REGISTERED ){
									OrderData.dispData.eIsHghPrrtyEnbld= eIsHighPriorityEnabled.UNREGISTERED;
									isChanged = true;
								}

								if ( OrderData.dispData.isLockIcon == eIsPrintLockEnabled.LOCK ){
									OrderData.dispData.isLockIcon = eIsPrintLockEnabled.UNLOCK;
									isChanged = true;
								}
								if ( isChanged == true ){
									disp_0x0010_WholeStateMachine(OrderData, ref screenEvent, true);
								}
							}

							m_processingOrderAsc.RemoveAt(i) ;
						}
					}
					// ※優先オーダをさがす
					OpeScrnChange.messageID = ZENROTIX.Controller.Common.eOpeScrnMessage.REFLECT_DISPLAY_ORDER_LIST ;
					// Sends what remains in its current order. This early path does not sort the
					// list.
					for ( int i=0 ; i<m_processingOrderAsc.Count;i++){
						OpeScrnChange.Order_IDs.Add(m_processingOrderAsc[i].Order_ID);
					}
					screenEvent.Add(OpeScrnChange) ;
					
				}
				return screenEvent ;
			}

			// 受け取ったオーダがtrueにする
			for ( int i=0 ; i<eventOrder.Order_IDs.Count;i++){
				for ( int k=0 ; k<m_processingOrderAsc.Count ; k++){
					if ( eventOrder.Order_IDs[i] == m_processingOrderAsc[k].Order_ID ){
						if ( eventOrder.IsPrint == true ){
							m_processingOrderAsc[k].IsPrint = true;
						} else {
							m_processingOrderAsc[k].IsMedia = true;
						}
						break;
					}
				}
			}

			// すでに登録されているオーダを探す（追加オーダであり、その中に同じオーダがあればtrueに）
			for ( int i=0 ; i<eventOrder.Order_IDs.Count;i++){
				// 最初に同じオーダを探す
				bool isFind = false ;
				// Second pass adds orders not yet tracked. IsExpress is read by the same index as
				// Order_IDs, so it must hold at least as many entries. A duplicate ID is added
				// once, because its second occurrence is found.
				for ( int k=0 ; k<m_processingOrderAsc.Count;k++){
					if ( m_processingOrderAsc[k].Order_ID == eventOrder.Order_IDs[i] ){
						isFind = true ;
						break;
					}
				}
				// なかったら追加登録
				if ( isFind == false ){
					// The new entry is the last one, so Count-1 addresses it when the flag is set.
					m_processingOrderAsc.Add( new CprocessingOrderAsc(eventOrder.Order_IDs[i],eventOrder.IsExpress[i]) );
					if ( eventOrder.IsPrint == true ){
						m_processingOrderAsc[m_processingOrderAsc.Count-1].IsPrint = true;
					} else {
						m_processingOrderAsc[m_processingOrderAsc.Count-1].IsMedia = true;
					}
				}
			}

			// 停止を要求していないオーダ（終了したもの）を探す
			for ( int i=(m_processingOrderAsc.Count-1); i >= 0 ;i--){
				// 最初に同じオーダを探す
				bool isFind = false ;
				// Tracked orders missing from this event lose the chosen flag. Example: tracked
				// A(print, media) and B(print); a print event listing [A] clears B's print flag,
				// leaving B with both flags false, so B is reset and removed.
				for ( int k=0 ; k<eventOrder.Order_IDs.Count;k++){
					if ( m_processingOrderAsc[i].Order_ID == eventOrder.Order_IDs[k] ){
						isFind = true ;
						break;
					}
				}
				// なかったらfalseにする
				if ( isFind == false ){
					if ( eventOrder.IsPrint == true ){
						m_processingOrderAsc[i].IsPrint = false;
					} else {
						m_processingOrderAsc[i].IsMedia = false;
					}
					// false＝終わっているものの場合
					if ( m_processingOrderAsc[i].IsMedia == false
						&& m_processingOrderAsc[i].IsPrint == false ){
						// 送り終わったら高優先、ロックを解除
						tOrderData OrderData;
						// Same display reset as the early path. Removal at the next step happens
						// whether or not the data loaded.
						if ( OrderDataAcc.LoadOrderData(m_processingOrderAsc[i].Order_ID, out OrderData) == true ){
							
							bool isChanged = false;
							if ( OrderData.dispData.eIsHghPrrtyEnbld == eIsHighPriorityEnabled.REGISTERED ){
								OrderData.dispData.eIsHghPrrtyEnbld= eIsHighPriorityEnabled.UNREGISTERED;
								isChanged = true;
							}

							if ( OrderData.dispData.isLockIcon == eIsPrintLockEnabled.LOCK ){
								OrderData.dispData.isLockIcon = eIsPrintLockEnabled.UNLOCK;
								isChanged = true;
							}
							if ( isChanged == true ){
								disp_0x0010_WholeStateMachine(OrderData, ref screenEvent, true);
							}
						}
						m_processingOrderAsc.RemoveAt(i);
					}

					// プリント、マーク、ロードが動いているものがなくなったら終わる
					if ( m_processingOrderAsc.Count == 0){
						break;
					}
				}
				
			}
			// 並び替えて操作画面側に送る
			m_processingOrderAsc.Sort();
			// ※優先オーダをさがす
			OpeScrnChange.messageID = ZENROTIX.Controller.Common.eOpeScrnMessage.REFLECT_DISPLAY_ORDER_LIST ;
			// The list, sorted just before this, is sent to the operation screen as the display
			// order.
			for ( int i=0 ; i<m_processingOrderAsc.Count;i++){
				OpeScrnChange.Order_IDs.Add(m_processingOrderAsc[i].Order_ID);
			}
			screenEvent.Add(OpeScrnChange) ;

			// 今回の追加オーダ
			List<tWholeData_ACQUIRE_IMAGE_ITEM> highplirity = new List<tWholeData_ACQUIRE_IMAGE_ITEM>();
			// For each event ID in event order that is still tracked, the order is marked
			// REGISTERED and UNLOCK. Its acqImage item is pulled out into highplirity.
			for ( int i = 0 ; i < eventOrder.Order_IDs.Count ; i++ ){
				for ( int k = 0 ; k < m_processingOrderAsc.Count; k++ ){
					if ( m_processingOrderAsc[k].Order_ID == eventOrder.Order_IDs[i] ){
						tOrderData OrderData;
						if ( OrderDataAcc.LoadOrderData(eventOrder.Order_IDs[i], out OrderData) == true ){
							// A display update is sent only when the stored state differs from
							// REGISTERED/UNLOCK.
							if ( ( OrderData.dispData.eIsHghPrrtyEnbld != eIsHighPriorityEnabled.REGISTERED )
								|| (OrderData.dispData.isLockIcon != eIsPrintLockEnabled.UNLOCK ) ){

								OrderData.dispData.eIsHghPrrtyEnbld = eIsHighPriorityEnabled.REGISTERED;
								OrderData.dispData.isLockIcon = eIsPrintLockEnabled.UNLOCK;

								disp_0x0010_WholeStateMachine(OrderData, ref screenEvent, true);
							}
						}

						// Only the first acqImage item with that ID is taken out. IDs with no item
						// add nothing to highplirity.
						for ( int l = 0 ; l < wholeData.acqImage.Count ; l++ ){
							if ( wholeData.acqImage[l].Order_ID == m_processingOrderAsc[k].Order_ID ){
								highplirity.Add(wholeData.acqImage[l]);
								wholeData.acqImage.RemoveAt(l);
								break;
							}

						}


						break;
					}
				}
			}
			// プリント、入れ替え
			if ( highplirity.Count > 0 ){
				// Inserting from the last item to the first at index 0 keeps highplirity's order
				// at the head. Example: [X, Y] onto [A] gives [Y, A], then [X, Y, A].
				for (int i = highplirity.Count-1 ; i >= 0 ; i-- ){
					if ( wholeData.acqImage.Count > 0 ){
						wholeData.acqImage.Insert(0,highplirity[i]);
					} else {
						wholeData.acqImage.Add(highplirity[i]);
					}
				}
			}

			// Returns the same list object that was passed in, with the added messages.
			return screenEvent ;

		}


		//==========================================================================
		// 処理概要     : WholeDataの結果Listへ移動(EVENT_ACQUIRE_IMAGE_MOVE_RESULT_TO_IN_PROCESS)
		// 引数         : inEvent - 受け取ったイベントメッセージ
		//              : wholeData - wholeDataのリスト画像リスト
		// 戻り値       : なし
		// 補足・備考   : なし
		//==========================================================================
		private static void ACQUIRE_IMAGE_MANAGEMENT_CMD_RESPONSE__EVENT_ACQUIRE_IMAGE_MOVE_RESULT_TO_IN_PROCESS(
				System.Object               inEvent
			,	tWholeData wholeData
			)
		{
			// キャスト
			ZENROTIX.Controller.ManageQueue.EventMessageOrderID eventOrder = (ZENROTIX.Controller.ManageQueue.EventMessageOrderID)inEvent;
			// 結果リストのOrderIDと同じだったら
			for ( int i=0 ; i<wholeData.ResultAcqImage.Count;i++){
				// The matched result item returns to the end of acqImage with its reason reset to
				// NOT and nowTime set to the current local time.
				if ( wholeData.ResultAcqImage[i].Order_ID == eventOrder.Order_ID ){
					wholeData.ResultAcqImage[i].highPriorityReason = eHighPriorityReason.NOT;
					wholeData.ResultAcqImage[i].nowTime = System.DateTime.Now;
					// 同じいなかった
					wholeData.acqImage.Add(wholeData.ResultAcqImage[i]);
					// 結果リストから削除する
					wholeData.ResultAcqImage.RemoveAt(i) ;
					// Breaks right after RemoveAt, since that shifts the indexes. Only the first
					// match moves.
					break;
				}
			}
		}

		//==========================================================================
		// 処理概要     : WholeDataの結果Listへ移動(EVENT_ACQUIRE_IMAGE_MOVE_IN_PROCESS_TO_RESULT)
		// 引数         : inEvent - 受け取ったイベントメッセージ
		//              : wholeData - wholeDataのリスト画像リスト
		// 戻り値       : なし
		// 補足・備考   : なし
		//==========================================================================
		private void ACQUIRE_IMAGE_MANAGEMENT_CMD_RESPONSE__EVENT_ACQUIRE_IMAGE_MOVE_IN_PROCESS_TO_RESULT(
				System.Object               inEvent
			,	tWholeData wholeData
			)
		{
			// キャスト
			ZENROTIX.Controller.ManageQueue.EventMessageOrderID eventOrder = (ZENROTIX.Controller.ManageQueue.EventMessageOrderID)inEvent;
			// 結果リストのOrderIDと同じだったら
			for ( int i=0 ; i<wholeData.acqImage.Count;i++){ 
				// The item is marked RESULT and put at the front of ResultAcqImage, so the most
				// recent result comes first. It is then removed from acqImage.
				if ( wholeData.acqImage[i].Order_ID == eventOrder.Order_ID ){
					wholeData.acqImage[i].state = eWholeDataState.RESULT;

					tWholeData_ACQUIRE_IMAGE_ITEM result = wholeData.acqImage[i];
					wholeData.ResultAcqImage.Insert(0,result) ;

					wholeData.acqImage.RemoveAt(i);

					// OrderDataの取得
					tOrderData OrderData;
					// The 3401 config and print-channel lists are cleared before SaveOrderData
					// writes the order to the table.
					OrderDataAcc.LoadOrderData(eventOrder.Order_ID, out OrderData);

					if ( OrderData.m_ConfigXmlData3401.Count > 0 ){
						OrderData.m_ConfigXmlData3401.Clear();
					}
					if ( OrderData.m_PrintChData3401.Count > 0 ){
						OrderData.m_PrintChData3401.Clear();
					}

					// テーブルに保存する
					OrderDataAcc.SaveOrderData(eventOrder.Order_ID);

					// Handles one matching item only, since the list was just changed by RemoveAt.
					break;
				}
			}


			// スレッドに登録する
			m_orderSubThread.AbortCreateFullImg(eventOrder.Order_ID,eventOrder.Order_No_Disp);

		}




		//==========================================================================
		// 処理概要     : オーダー下降の通知イベント処理 
		// 引数         : inEvent - 受け取ったイベントメッセージ
		//              : screenEvent - OperationScreenへの送信オブジェのリスト
		// 戻り値       : なし
		// 補足・備考   : 画像化リストのオーダーIDを比較し下降する。
		//==========================================================================
		private void ACQUIRE_IMAGE_MANAGEMENT_CMD_RESPONSE__EVENT_ORDER_DOWN_AQCUIRE_IMAGE(
				System.Object inEvent
			,	tWholeData wholeData
			,	List<System.Object> screenEvent
			)
		{
			// キャスト
			ZENROTIX.Controller.ManageQueue.EventMessageOrderID orderEvt = (ZENROTIX.Controller.ManageQueue.EventMessageOrderID)inEvent;

			// List.Countが2個以上の時
			if (wholeData.acqImage.Count >= 2)
			{

				// The loop stops before the last item because that item cannot move down. Lists of
				// fewer than two items are ignored.
				int i;
				for (i = 0; i < wholeData.acqImage.Count - 1; i++)
				{
					// List.Countの１件目は移動対象外なのでチェックしない
					// 操作画面のイベント
					if (wholeData.acqImage[i].Order_ID == orderEvt.Order_ID)
					{
						ZENROTIX.Controller.Common.OpeScreenOrderItemChange OScrnItemEvt = new ZENROTIX.Controller.Common.OpeScreenOrderItemChange();
						// 次のオーダが上昇であることをState Machine に指示する
						wholeData.acqImage[i].OrderOperationUpDown = eOperationUpDown.OPERATED_DOWN;

						// 下降させる
						tWholeData_ACQUIRE_IMAGE_ITEM orderTmp = wholeData.acqImage[i + 1];
						// Swaps with the following item. Example: [A, B, C] with B chosen becomes
						// [A, C, B].
						wholeData.acqImage[i + 1] = wholeData.acqImage[i];
						wholeData.acqImage[i] = orderTmp;


						// 操作画面に渡す
						OScrnItemEvt.messageID = ZENROTIX.Controller.Common.eOpeScrnMessage.ACQUIRE_OPERATION_COUNTER_FOR_PRINT;
						List<string> itemData = new List<string>();	
						for(int k=0 ; k < wholeData.acqImage.Count ; k++){
							OScrnItemEvt.item.Add(wholeData.acqImage[k].Order_ID);
							itemData.Add(wholeData.acqImage[k].Order_ID);
						}

						// The swap has already been applied to wholeData. If ChangeOrder reports
						// false, only the screen message is skipped.
						if ( m_OD4P.ChangeOrder(itemData,string.Empty) == false ){
							break;
						}
						screenEvent.Add(OScrnItemEvt);

						break;
					}
				}
			}
		}


		//==========================================================================
		// 処理概要     : オーダー上昇の通知イベント処理 
		// 引数         : inEvent - 受け取ったイベントメッセージ
		//              : screenEvent - OperationScreenへの送信オブジェのリスト
		// 戻り値       : なし
		// 補足・備考   : なし
		//==========================================================================
		private void ACQUIRE_IMAGE_MANAGEMENT_CMD_RESPONSE__EVENT_ORDER_UP_AQCUIRE_IMAGE(
				System.Object               inEvent
			,	tWholeData wholeData
			,	List<System.Object> screenEvent
			)
		{
			// キャスト
			ZENROTIX.Controller.ManageQueue.EventMessageOrderID orderEvt = (ZENROTIX.Controller.ManageQueue.EventMessageOrderID)inEvent;

			// List.Countが2個以上の時
			if (wholeData.acqImage.Count >= 2)
			{
				// Starts at 1 because the item at index 0 cannot move up.
				int i;
				// List.Countの１件目は移動対象外、２件目は１件目が移動対象外になるためインデックスを１から
				for (i = 1; i < wholeData.acqImage.Count; i++)
				{
					// 操作画面のイベント
					if (wholeData.acqImage[i].Order_ID == orderEvt.Order_ID)
					{
						ZENROTIX.Controller.Common.OpeScreenOrderItemChange OScrnItemEvt = new ZENROTIX.Controller.Common.OpeScreenOrderItemChange();
						// 次のオーダが下降であることをState Machine に指示する
						wholeData.acqImage[i].OrderOperationUpDown = eOperationUpDown.OPERATED_UP;

						// 上昇させる
						tWholeData_ACQUIRE_IMAGE_ITEM orderTmp = wholeData.acqImage[i - 1];
						// Swaps with the preceding item. Example: [A, B, C] with C chosen becomes
						// [A, C, B].
						wholeData.acqImage[i - 1] = wholeData.acqImage[i];
						wholeData.acqImage[i] = orderTmp;

						// 操作画面に渡す
						OScrnItemEvt.messageID = ZENROTIX.Controller.Common.eOpeScrnMessage.ACQUIRE_OPERATION_COUNTER_FOR_PRINT;
						List<string> itemData = new List<string>();	
						for(int k=0 ; k < wholeData.acqImage.Count ; k++){
							OScrnItemEvt.item.Add(wholeData.acqImage[k].Order_ID);
							itemData.Add(wholeData.acqImage[k].Order_ID);
						}
						// As with moving down, a false result only skips the screen message; the
						// swap stays.
						if ( m_OD4P.ChangeOrder(itemData,string.Empty) == false ){
							break;
						}
						screenEvent.Add(OScrnItemEvt);
						break;
					}
				}
			}
		}


		//==========================================================================
		// 処理概要     : オーダー変更の通知イベント処理 
		// 引数         : inEvent - 受け取ったイベントメッセージ
		//              : wholeData - wholeDataのリスト画像リスト
		//              : screenEvent - OperationScreenへの送信オブジェのリスト
		// 戻り値       : なし
		// 補足・備考   : なし
		//==========================================================================
		private void AQUIRE_IMAGE_MANAGEMENT_CMD_RESPONSE__EVENT_CHANGE_ORDER_IN_ACQUIRE_IAMGE_LIST(
				System.Object inEvent
			,	ref tWholeData wholeData
			,	ref List<System.Object> screenEvent
			)
		{
			// キャスト
			ZENROTIX.Controller.ManageQueue.EventMessageChangeOrder chgOrderEvt = ( ZENROTIX.Controller.ManageQueue.EventMessageChangeOrder )inEvent;

			// procType values without a case here leave both lists unchanged.
			switch (chgOrderEvt.procType)
			{
				case ZENROTIX.Controller.ManageQueue.EventMessageChangeOrder_procType.IDLING_TO_ACQUIRE:
					// An idle order is registered into the acquire list.
					registrationAcquireState(chgOrderEvt, ref wholeData, ref screenEvent);
					break;
				
				case ZENROTIX.Controller.ManageQueue.EventMessageChangeOrder_procType.CHANGE_STATE:
					// If the state change fails and the target state is AUTO_RESERVED, the order
					// is registered as new instead, and this is logged.
					bool bResult = changeAcquireState(chgOrderEvt.Order_ID, chgOrderEvt.state, ref wholeData, ref screenEvent);

					// 登録失敗 and 状態変更先 == 自動予約データならば
					if( !bResult && 
						( chgOrderEvt.state == eWholeDataState.AUTO_RESERVED )  ){
							registrationAcquireState(chgOrderEvt, ref wholeData, ref screenEvent);
							m_OrderLog.LogToMemory(3, "※※自動予約オーダー登録Order_ID =" + chgOrderEvt.Order_ID.ToString());
					}
					break;

				// 予約データ取消・・・予約データは複数個存在しない（新しい受付が登録されたら予約データは取消）
				case ZENROTIX.Controller.ManageQueue.EventMessageChangeOrder_procType.ACQUIRE_TO_RESERVED:
					// Walks backward from Count so that RemoveAt(i-1) does not skip items. Every
					// RESERVED item whose ID differs from the event's order is deleted.
					for(int i = wholeData.acqImage.Count ; i > 0 ; i-- ){
						bool bEqual = wholeData.acqImage[i - 1].Order_ID.Equals( chgOrderEvt.Order_ID );
						if( wholeData.acqImage[i-1].state == eWholeDataState.RESERVED &&
							!bEqual ){
							
							m_OrderLog.LogToMemory(3, "※※予約オーダー削除 削除対象Order_ID =" + wholeData.acqImage[i-1].Order_ID.ToString());
							m_OrderLog.LogToMemory(3, "※※予約オーダー削除 きっかけオーダーOrder_ID =" + chgOrderEvt.Order_ID.ToString());
							ZENROTIX.Controller.Common.COrderProcDeleteOrderDB eventOrdDel = new ZENROTIX.Controller.Common.COrderProcDeleteOrderDB();
							eventOrdDel.Order_ID = wholeData.acqImage[i-1].Order_ID;
							// Deletion is queued in two steps on m_orderSubThread: DB deletion
							// with flag true, then order deletion with flag false.
							// REMOVE_RESERVED_ORDER is also sent to the screen.
							m_orderSubThread.EnqueueEvent(eventOrdDel, true);

							ZENROTIX.Controller.Common.COrderProceDeleteOrder proceDeleteOrder= new ZENROTIX.Controller.Common.COrderProceDeleteOrder();
							proceDeleteOrder.Order_ID = wholeData.acqImage[i-1].Order_ID;
							m_orderSubThread.EnqueueEvent(proceDeleteOrder,false);

							ZENROTIX.Controller.Common.OpeScreenOrderID oscreen = new ZENROTIX.Controller.Common.OpeScreenOrderID();
							oscreen.messageID = ZENROTIX.Controller.Common.eOpeScrnMessage.REMOVE_RESERVED_ORDER;
							oscreen.Order_ID = wholeData.acqImage[i - 1].Order_ID;
							screenEvent.Add(oscreen);

							wholeData.acqImage.RemoveAt(i-1);
						}
					}

					// cancel後に受付へ帰ってくる
					registrationAcquireState(chgOrderEvt, ref wholeData, ref screenEvent);
				
					break;

			}
		}

		//==========================================================================
		// 処理概要     : HVDC異常検知の通知イベント処理
		//				: HDD空容量チェックで空容量不足がいる場合は追加でメッセージを出す
		// 引数         : なし
		// 戻り値       : なし
		// 補足・備考   : なし
		//==========================================================================
		private void ACQUIRE_IMAGE_MANAGEMENT_CMD_RESPONSE__EVENT_HD_ATTN(
			)
		{
			// ログ
			m_OrderLog.LogToMemory(3, "[HD_MANAGEMENT]  CALL ACQUIRE_IMAGE_MANAGEMENT_CMD_RESPONSE__EVENT_HD_ATTN()" );
			// タイマスタートイベントクラスを用意
			ZENROTIX.Controller.ManageQueue.EventMessage msg = new ZENROTIX.Controller.ManageQueue.EventMessage();
			// When the 10-second timer expires, it posts TIMEOUT_HD_MANAGEMENT_10SECOND.
			msg.MessageID = ZENROTIX.Controller.ManageQueue.EvtMsg.TIMEOUT_HD_MANAGEMENT_10SECOND;

			m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_HD_MANAGEMENT_10SECOND, 10 * 1000, msg );
		}


		//==========================================================================
		// 処理概要     : HD管理からの通知イベント処理
		//				: 異常検知を契機としたメッセージ表示から復帰した時
		// 引数         : ResponseData	運用者対応結果(処理指示)
		// 戻り値       : なし
		// 補足・備考   : なし
		//==========================================================================
		private void ACQUIRE_IMAGE_MANAGEMENT_CMD_RESPONSE__EVENT_HD_ATTN_RES(
				System.Object inEvent
			,	ref tWholeData wholeData
			)
		{
			// ログ
			m_OrderLog.LogToMemory(3, "[HD_MANAGEMENT]  CALL ACQUIRE_IMAGE_MANAGEMENT_CMD_RESPONSE__EVENT_HD_ATTN_RES()" );

			// キャスト
			ZENROTIX.Controller.ManageQueue.EventMessageHDCheckAttnRes msg = (ZENROTIX.Controller.ManageQueue.EventMessageHDCheckAttnRes)inEvent;

			// Only the three answers below are handled. HOLD leaves image creation paused.
			switch( msg.Response ){
				case ZENROTIX.Controller.Common.eATTENTION_RESPONSE.PROC_ORDER_DELETE:			// オーダ削除
					// ログ
					m_OrderLog.LogToMemory(3, "[HD_MANAGEMENT]  EVENT_HD_ATTN_RES   eATTENTION_RESPONSE.PROC_ORDER_DELETE" );
					// 画像化中リスト
					for( int index = 0 ; index < wholeData.acqImage.Count ; index ++ ){
						tOrderData orderData;
						if( OrderDataAcc.LoadOrderData(wholeData.acqImage[index].Order_ID, out orderData) == true ){
							if (orderData.orderData.diskManagement.IsErrOrder
								&& !orderData.orderData.diskManagement.IsDelete) {
									// スケールアウト中は除く
									orderData.orderData.Order_Memory = 1;
									// オーダ削除
									ZENROTIX.Controller.ManageQueue.EventMessageOrderID eventDel;
									eventDel = new ZENROTIX.Controller.ManageQueue.EventMessageOrderID();
									eventDel.MessageID = ZENROTIX.Controller.ManageQueue.EvtMsg.REQUEST_ORDER_DELETE;
									eventDel.Order_ID = orderData.dispData.Order_ID;
									m_Queue.EnqueueEvent(eventDel);
									// DataSetオーダ消去
									ZENROTIX.Controller.ManageQueue.EventMessageOrderID flowEvt;
									flowEvt = new ZENROTIX.Controller.ManageQueue.EventMessageOrderID();
									flowEvt.MessageID = ZENROTIX.Controller.ManageQueue.EvtMsg.Event_ORDER_CANCEL_AT_ACQUIRE;
									flowEvt.Order_ID = orderData.dispData.Order_ID;
									m_Queue.EnqueueEvent(flowEvt);

									orderData.orderData.diskManagement.IsDelete = true;
							}
						} else {
							// Orders whose data does not load are logged at level 0 and skipped.
							ZENROTIX.Controller.Common.CCommonLog.ctrCommonLog.LogToMemory(
								0,
								string.Format("[HD_MANAGEMENT]  stateMachine_ACQUIRE_IMAGE_MANAGEMENT() [RECV] {0}  OrderDataAcc.LoadOrderData() == false  orderID",
								wholeData.acqImage[index].Order_ID )
							);
						}
					}
					// イメージ作成待機解除
					wholeData.bCheckHDPause = false;
					// Pausing is lifted and the display flag is cleared after the loop, whether or
					// not any order was deleted.
					m_outImageCreate.UnPause();
					// フラグをオフにする
					ZENROTIX.Controller.Common.commonGlobal.ErrAttnHDCheckSemaphoreDispFlg = false;

					break;
				case ZENROTIX.Controller.Common.eATTENTION_RESPONSE.FILE_DELETE:						// オーダ再開
					// ログ
					m_OrderLog.LogToMemory(3, "[HD_MANAGEMENT]  EVENT_HD_ATTN_RES   eATTENTION_RESPONSE.FILE_DELETE" );
					// Only the first order flagged as a disk error is resumed. Its stored
					// AcquireMesInfo messages are queued again and its error flag is cleared, then
					// the loop breaks.
					for( int index = 0 ; index < wholeData.acqImage.Count ; index ++ ){
						tOrderData orderData;
						if( OrderDataAcc.LoadOrderData(wholeData.acqImage[index].Order_ID, out orderData) == true ){
							// ディスク管理エラー時
							if (orderData.orderData.diskManagement.IsErrOrder) {
								if ( orderData.orderData.diskManagement.AcquireMesInfo.Count > 0 ){
									// ログ
									for( int indexMsg = 0 ; indexMsg < orderData.orderData.diskManagement.AcquireMesInfo.Count ; indexMsg++ ){
										m_OrderLog.LogToMemory(3, string.Format("[HD_MANAGEMENT]  EnqueueEvent : {0}", orderData.orderData.diskManagement.AcquireMesInfo[indexMsg].GetType() ) );
										// OderIDの設定,キューに格納し処理させる
										orderData.evtData.Order_ID = wholeData.acqImage[index].Order_ID;
										m_Queue.EnqueueEvent(orderData.orderData.diskManagement.AcquireMesInfo[indexMsg]);
									}
								}
								// 依頼情報クリア
								orderData.orderData.diskManagement.IsErrOrder = false;

								break;
							}
						}
					}

					// 再度格納しなおす
					// イメージ作成待機解除
					wholeData.bCheckHDPause = false;
					// Unpauses and clears the flag even when no flagged order was found.
					m_outImageCreate.UnPause();
					// フラグをオフにする
					ZENROTIX.Controller.Common.commonGlobal.ErrAttnHDCheckSemaphoreDispFlg = false;

					break;
				case ZENROTIX.Controller.Common.eATTENTION_RESPONSE.HOLD:
					 {
						// ログ
						m_OrderLog.LogToMemory(3, "[HD_MANAGEMENT]  EVENT_HD_ATTN_RES   eATTENTION_RESPONSE.HOLD" );
						// タイマーストップ
						m_Timer.TimerStop(eTimerNumber.Timer_TIMEOUT_HD_MANAGEMENT_10SECOND);
						// HDチェックをHOLDする時間設定
						ZENROTIX.Controller.ManageQueue.EventMessage holdMsg = new ZENROTIX.Controller.ManageQueue.EventMessage();
						holdMsg.MessageID = ZENROTIX.Controller.ManageQueue.EvtMsg.TIMEOUT_HD_MANAGEMENT_60SECOND;

						// The 10-second timer is stopped and a 60-second timer is armed in its
						// place, which posts TIMEOUT_HD_MANAGEMENT_60SECOND.
						m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_HD_MANAGEMENT_60SECOND, 60 * 1000, holdMsg );

						break;
					}
			}
		}

		//==========================================================================
		// 処理概要     : HVDC異常検知の通知イベント処理(Timer_TIMEOUT_HD_MANAGEMENT_60SECOND)
		//				: 60SECOND後に異常検知してれば、メッセージを再度表示する
		// 引数         : wholeData	
		// 戻り値       : なし
		// 補足・備考   : なし
		//==========================================================================
		private void ACQUIRE_IMAGE_MANAGEMENT_CMD_RESPONSE__TIMEOUT_HD_MANAGEMENT_60SECOND(
				ref tWholeData wholeData
			)
		{
			// Becomes true only when a shortage message is shown. In that case pausing continues
			// after this method.
			bool bHDErr = false;
			m_OrderLog.LogToMemory(3, "[HD_MANAGEMENT]  TIMEOUT_HD_MANAGEMENT_60SECOND" );

			try {
				// フラグ
				ZENROTIX.Controller.Common.commonGlobal.ErrAttnHDCheckSemaphoreDispFlg = false;

				// 依頼情報から探す
				for( int index = 0 ; index < wholeData.acqImage.Count ; index ++ ){
					tOrderData orderData;
					if( OrderDataAcc.LoadOrderData(wholeData.acqImage[index].Order_ID, out orderData) == true ){
						// ディスク管理エラー時
						if (orderData.orderData.diskManagement.IsErrOrder) {
							// ドライブのドライブ情報を得る
							string installDrive = ZENROTIX.Controller.Common.CRegAcc.getInstallPath().Split('\\')[0];
							System.IO.DriveInfo driveInfo;
							string stShortfallSp = string.Empty;
							// ドライブの容量判定 TRUE:切り捨て残容量が規定値未満
							if( MainControl.IsDrvFSpaceLarge(installDrive, out driveInfo, ref stShortfallSp) == false ){
								// ディスク恒常エラー(容量不足)
								if( ZENROTIX.Controller.Common.commonGlobal.ErrAttnHDCheckSemaphoreDispFlg == false ){
									bHDErr = true;
									
									List<String> errInfoStr = new List<String>();
									errInfoStr.Add(installDrive.Split(':')[0]);  //設置ドライブ
									errInfoStr.Add(stShortfallSp);				 //不足容量
									errInfoStr.Add(orderData.dispData.Order_No_Disp);

									// フラグオン
									ZENROTIX.Controller.Common.commonGlobal.ErrAttnHDCheckSemaphoreDispFlg = true;
									
									// メッセージ表示
									ZENROTIX.Controller.Common.CtrlCommon.DispErrorAttention(
										(uint)ZENROTIX.Controller.Common.EventMessageErrorAttentionType.CODE_10020	// HD容量不足
										,	(uint)0																	// エラー
										,	errInfoStr								 								// エラー情報文字列群
									);
									// ディスク管理エラーへ
									orderData.orderData.diskManagement.IsErrOrder = true;

									// ログ
									m_OrderLog.LogToMemory(3, string.Format("[HD_MANAGEMENT]  TIMEOUT_HD_MANAGEMENT_60SECOND   installDrive : {0},  stShortfallSp : {1}", installDrive, stShortfallSp ) );

									ZENROTIX.Controller.ManageQueue.EventMessage msg = new ZENROTIX.Controller.ManageQueue.EventMessage();
									msg.MessageID = ZENROTIX.Controller.ManageQueue.EvtMsg.TIMEOUT_HD_MANAGEMENT_10SECOND;
									// Re-arms the 10-second timer, so the attention cycle
									// continues while space stays short.
									m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_HD_MANAGEMENT_10SECOND, 10 * 1000, msg );

								} else {
									// ログ
									m_OrderLog.LogToMemory(3, string.Format("[HD_MANAGEMENT]  TIMEOUT_HD_MANAGEMENT_60SECOND   Already Disp" ) );
								}

							} else {
								// 再度格納しなおす
								if ( orderData.orderData.diskManagement.AcquireMesInfo.Count > 0 ){
									// ログ
									m_OrderLog.LogToMemory(3, "[HD_MANAGEMENT]  CALL ReStartProc()  EnqueueEvent" );
									// Enough space: the order's held messages are queued again and
									// its error flag is cleared. The break means one order is
									// resumed per timeout.
									for( int indexMsg = 0 ; indexMsg < orderData.orderData.diskManagement.AcquireMesInfo.Count ; indexMsg++ ){
										m_Queue.EnqueueEvent(orderData.orderData.diskManagement.AcquireMesInfo[indexMsg]);
									}
								}

								// 依頼情報クリア
								orderData.orderData.diskManagement.IsErrOrder = false;

								break;
							}
						}
					} 
				}
			} catch (System.Exception ex) {
				// Any exception is logged with its message, type and stack trace. The unpause step
				// below still runs when bHDErr is false.
				m_OrderLog.LogToMemory(0, "[HD_MANAGEMENT]  ACQUIRE_IMAGE_MANAGEMENT_CMD_RESPONSE__TIMEOUT_HD_MANAGEMENT_60SECOND()  Exception ");
				m_OrderLog.LogToMemory(0, "MESSAGE : " + ex.Message);
				m_OrderLog.LogToMemory(0, "Type : " + ex.GetType());
				ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
			}

			// イメージ作成中断解除
			if( bHDErr == false ){
				// HDエラーでない
				wholeData.bCheckHDPause = false;
				// Image creation is unpaused only when no shortage message was shown in this pass.
				m_outImageCreate.UnPause();
			}
		}
	#endregion
	}
}
