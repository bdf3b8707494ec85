/*
 * Handles the events that reach the whole-order state machine while price-sheet printing is
 * looping: job status changes, print start, printed-count reports, media moves to results,
 * order-bar priority resets, command enabling and resume requests. The handlers share the
 * tWholeData lists PriceImageData and PricePrintData and match their entries by Order_ID and
 * JobID. Most of them first rewrite an incoming SubOrder_ID to the entry's Order_ID, so that
 * sub-order jobs meet their parent entry. Per-order data comes from OrderDataAcc.LoadOrderData,
 * and display updates are appended to screenEvent. The three print handlers can restart the
 * price-sheet timeout timer and return the machine to the loop states.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ServiceProcess;
using Microsoft.Win32;
using ZENROTIX.COMMON.LOG;
using ZENROTIX;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.DB;
using ZENROTIX.DB.manageOrder;
using ZENROTIX.DB.manageTotalData;
using ZENROTIX.OutDeviceIf;

namespace ZENROTIX.Controller.ManageOrder
{
    public partial class WholeStateMachine {

        #region 価格シートプリントループ時のイベントの処理1 (EVENT_3AF1はシーケンスステータス変化の通知)

        /// <summary>
        /// Processes a job status change for a price-sheet job. It finds the PriceImageData entry
        /// with the same Order_ID and JobID, then acts on Status. It may re-enable a stopped job.
        /// It may close an interrupted job. Or it may close a finished job by tallying counts,
        /// removing its wholeData entries and notifying the order flow. wholeData and screenEvent
        /// are taken by ref, matching what EnableAction and the removals work on.
        /// </summary>
        void PRICESHEETPRINT_LOOP__EVENT_3AF1(object inEvent, ref tWholeData wholeData, ref List<object> screenEvent) {

            try {
	            // The cast throws for another event type. The catch below logs that, and the state
	            // change and timer restart after the catch still run.
	            EventMessageCompleteJob event_3AF1 = (EventMessageCompleteJob)inEvent;
	            
	            m_OrderLog.LogToMemory(3,string.Format("[PRICESHEET] RECV messageID == EvtMsg.EVENT_3AF1 ( 0xA006 )" + "\t" + "orderID : {0}, JobID : {1}", event_3AF1.Order_ID, event_3AF1.Job_ID ));
	            
	            
	            // Every entry is checked until a break ends the loop. The event's Order_ID may be
	            // rewritten inside the loop, and later entries are compared with the rewritten
	            // value.
	            for(int i=0;i < wholeData.PriceImageData.Count;i++) {

		            bool findBySub = false;	// SubOrder_IDで指定されているかどうかのフラグ
		            	            
		            // findBySub is set before the rewrite below so that the status-3 branch can
		            // restore the SubOrder_ID before calling EnableAction.
		            if(event_3AF1.Order_ID == wholeData.PriceImageData[i].SubOrder_ID) {
		                findBySub = true;
		            }
                
		            if (event_3AF1.Order_ID == wholeData.PriceImageData[i].SubOrder_ID) {
			            //Sub_OrderID→Order_IDで印刷しているので、そのOrder_IDで返ってきた場合はSub_OrderIDにする
			            //Sub_OrderIDは自分が印刷しているＩＤなので、突合できるようにしないとエラー扱いになり最後に進まなくなる
			            event_3AF1.Order_ID = wholeData.PriceImageData[i].Order_ID;
	                    m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET] RECV messageID == EvtMsg.EVENT_3AF1" + "  SubOrder_ID : {0}", wholeData.PriceImageData[i].SubOrder_ID));
		            }

		            tOrderData od;

		            // 出力プリンタ変更中かどうかのチェック
		            OrderDataAcc.LoadOrderData(event_3AF1.Order_ID, out od);
		            // Status 2 while the output printer is being changed returns from the whole
		            // method, not just this iteration. No state change follows and the timeout
		            // timer is not restarted.
		            if( ( 2 == event_3AF1.Status ) && ( od.orderData.changePrinterManagement.isChangePrinterProcessing ) )
		            {
	                    m_OrderLog.LogToMemory(3,
		                            string.Format( "[PRICESHEET][CHANGE_PRINTER]" +
		                            				"  出力プリンタ変更中のため、価格シートの Pause 処理を行わない : OrderID = {0}, JobID = {1}, Status = {2}", 
		                            				event_3AF1.Order_ID, event_3AF1.Job_ID, event_3AF1.Status ));
		            	return;
		            }

                    // Same early return as above, taken while the order is being redistributed.
                    // The flag is cleared on the loaded order before leaving.
                    if (2 == event_3AF1.Status && od.orderData.DispenserInfo.IsReDistributing)
                    {
                        // 処理過程で Stop, Resume となるため、 Stop, Resume のイベントから降りた時の状態をクリアする。
                        od.orderData.DispenserInfo.IsReDistributing = false;
                        m_OrderLog.LogToMemory(3, string.Format("[FAD][{0}]" +
                                        "  再振り分け処理中のため、価格シートの Pause 処理を行わない : JobID = {1}, Status = {2}",
                                        od.orderData.Order_No_Disp, event_3AF1.Job_ID, event_3AF1.Status));
                        return;          
                    }

		            //ジョブが一致しているか判断
		            if((wholeData.PriceImageData[i].Order_ID ==  event_3AF1.Order_ID) && (wholeData.PriceImageData[i].JobID == event_3AF1.Job_ID))
		            {
			            // Status 3 and 0 only matter here when the entry is flagged IsStop. Status
			            // 3 calls EnableAction with false and ends the loop. Status 0 calls it
			            // with true and then falls through to the checks below.
			            if((event_3AF1.Status == 3) || (event_3AF1.Status == 0)) {
			                // 印刷注文消化"ON"のリスタート動作が必要な場合は発行してみる たぶん 0x8521 を発行すればよい
			                if (wholeData.PriceImageData[i].IsStop) {

			                    if (event_3AF1.Status == 3) {
			                        if (findBySub) {
			                            // EnableAction gets the SubOrder_ID when the event arrived
			                            // under it, undoing the rewrite made at the top of the
			                            // loop.
			                            event_3AF1.Order_ID = wholeData.PriceImageData[i].SubOrder_ID;
			                        }
	                                m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET] Stop Clear event_3AF1.Order_ID = {0}",event_3AF1.Order_ID));
			                        EnableAction(event_3AF1.Order_ID, ref wholeData, ref screenEvent, false );
                                    // Leaves the loop without any completion processing. The state
                                    // change and timer restart after the catch still run.
                                    break;
			                    }
				                // ここに来た、ということは、Status = 0のはず。
            			        
				                EnableAction( event_3AF1.Order_ID, ref wholeData, ref screenEvent, true );
	                            m_OrderLog.LogToMemory(3,string.Format("[PRICESHEET] RECV messageID == EvtMsg.EVENT_3AF1 ReStart ( 0xA006 )" + "\t" + "orderID : {0}",event_3AF1.Order_ID ));
			                }
			            }
            			
                        // The four plural print types are closed here only when the entry is a
                        // media job. The work is done on the sub order loaded into subOd, not on
                        // od.
                        if (wholeData.PriceImageData[i].PrintType == ePrintType.PLURAL_LABELINDEX ||
                            wholeData.PriceImageData[i].PrintType == ePrintType.PLURAL_MEDIA ||
                            wholeData.PriceImageData[i].PrintType == ePrintType.PRINT_PLURAL_LABELINDEX ||
                            wholeData.PriceImageData[i].PrintType == ePrintType.PRINT_PLURAL_MEDIA) {

			                if (wholeData.PriceImageData[i].IsMedia) {

				                tOrderData subOd;
				                OrderDataAcc.LoadOrderData(wholeData.PriceImageData[i].SubOrder_ID,out subOd);

				                //メディアプリントはJobで1枚ですのでこれでよい
				                subOd.priceTblEndMark = eEndMark.COMPLETION;

		                        // メモリ完了 or 消化ON orderIDsを設定する場合は上記の加算が必要
		                        // この値がないと消化できないので入れる
		                        int prtCntMax = subOd.dispData.PRINT.maxValue + (int)wholeData.PriceImageData[i].PrintNum;

		                        // prtCntMax raises the print maximum by this job's sheets:
		                        // maxValue 4 and PrintNum 2 give 6. After the update, count is
		                        // clamped to countAll before the display event is built, so a
		                        // count of 7 with countAll 5 becomes 5.
		                        UpDateDisp(ref subOd, (int)(wholeData.PriceImageData[i].PrintNum), ref screenEvent, prtCntMax, 0, subOd.dispData.countAll, 0);

				                if (subOd.dispData.count > subOd.dispData.countAll) {
					                subOd.dispData.count = subOd.dispData.countAll;
				                }

				                disp_0x0010_WholeStateMachine( subOd, ref screenEvent, true);

				                //メディア件数加算
				                if (0 < subOd.PricePrint[0].PricingSheetPrintedNum) {
	                                // Sheet and tax totals are added only when at least one sheet
	                                // was printed. TaxWithoutMOut replaces Tax when IsMOutAbort is
	                                // set.
	                                m_manageTotalData.CountUpPricingSheet( subOd.PricePrint[0].PricingSheetPrintedNum );

				                    uint tax;
				                    if (subOd.PricePrint[0].IsMOutAbort) {
					                    tax = subOd.PricePrint[0].TaxWithoutMOut;
				                    } else {
					                    tax = subOd.PricePrint[0].Tax;
				                    }
	                                m_manageTotalData.CountUpTax( tax );
				                }
			                    // Applies in EZLab mode when m_VEZLab_Settings has entries and the
			                    // first one's m_FbSaveImgInCtl is 0. Every ID in orderIDs gets
			                    // PriceSheetOnlyEndMark set to COMPLETION. A
			                    // COrderProcDeleteOrderDB job is queued on the sub thread for each
			                    // ID, but only when od, the main order, has a media table end mark
			                    // of COMPLETION.
			                    if (RunningMode.IsEZLabMode() && CCommonConfigXml.configXml.m_VEZLab_Settings.Count > 0) {
			                        if (CCommonConfigXml.configXml.m_VEZLab_Settings[0].m_FEZLab_Output_Setting.m_FbSaveImgInCtl == 0) {
				                        for (int j=0;j<wholeData.PriceImageData[i].orderIDs.Count;j++) {
					                        string id = wholeData.PriceImageData[i].orderIDs[j];
					                        tOrderData idOd;
					                        OrderDataAcc.LoadOrderData(id, out idOd);
					                        idOd.PriceSheetOnlyEndMark = eEndMark.COMPLETION;
					                        if (od.mediaTblEndMark == eEndMark.COMPLETION) {
						                        COrderProcDeleteOrderDB optodelo = new COrderProcDeleteOrderDB();
						                        optodelo.Order_ID = id;
						                        m_orderSubThread.EnqueueEvent( optodelo, true );
					                        }
				                        }
			                        }
			                    }
				                // The order bar removed here belongs to the sub order, not to the
				                // main order.
				                OrderBarDelete( wholeData.PriceImageData[i].SubOrder_ID, ref screenEvent );
			                }
			            }
            			
			            //ステータスが中断(0x8521発行により 0xA005 が来ないケース)
			            if(event_3AF1.Status == 2)
			            {
				            //SINGLEメディアだったら印刷なしで終了させたい　メディアだけの場合があるので（EP）
				            if( wholeData.PriceImageData[i].PrintType == ePrintType.SINGLE_MEDIA )
				            {
					            // Status 2, which the comment above calls an interruption, does
					            // not remove the entry from PriceImageData, and the loop goes on
					            // to later entries. A SINGLE_MEDIA job is marked INCONPLETION.
					            od.priceTblEndMark = eEndMark.INCONPLETION;
				            }

                            m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET] messageID == EvtMsg.EVENT_3AF3 << DELETE >> " + "\t" + "orderID : {0}", event_3AF1.Order_ID));

				            //画面にOB削除のイベントを送る
							OpeScreenOrderID foidt = new OpeScreenOrderID();
                            foidt.Order_ID = event_3AF1.Order_ID;
                            foidt.messageID = eOpeScrnMessage.OPE_SCRN_EVENT_OB_DELETE;

							// The OB delete screen event is added before OrderBarDelete, which
							// receives the same screenEvent list.
							screenEvent.Add( foidt );

				            //枚数カウント (0x8521発行後に0xA005を受け取って、呼び出しがあった時)
                            if (0 < od.PricePrint.Count && 0 < od.PricePrint[0].PricingSheetPrintedNum)
                            {
                                // In this branch the printed sheets are counted, but no tax is
                                // added.
                                m_manageTotalData.CountUpPricingSheet(od.PricePrint[0].PricingSheetPrintedNum);
                            }
				            OrderBarDelete( event_3AF1.Order_ID, ref screenEvent );

                        } else {
                            // Completion runs when the first item reached COMPLETION or when
                            // Status is 0 or 4. The count handler sets COMPLETION once PrintedNum
                            // equals PrintNum. Any other status falls to the not-exist log below,
                            // and the loop moves on.
                            if (wholeData.PriceImageData[i].Item[0].State == ePriceState.COMPLETION || 
                                event_3AF1.Status == 0 || 
                                event_3AF1.Status == 4) {
			                    //枚数カウント
			                    if (wholeData.PriceImageData[i].PrintType == ePrintType.MEDIA_COPY ||
                                    wholeData.PriceImageData[i].PrintType == ePrintType.PRINT_RE_PRICEPRINT) {
				                    //枚数カウント　プリント分の加算はUpDateDispで行う（EP対応）。
				                    //メディア枚数カウントは加算と確定する必要あり（デジ係数上がってしまう can not UNDO）
					                if (od.dispData.count <= od.dispData.countAll) {

                                        // Only MEDIA_COPY and PRINT_RE_PRICEPRINT jobs count
                                        // sheets here, and only while count has not passed
                                        // countAll: 3 of 3 is counted, while 4 of 3 is only
                                        // logged. Tax is added only when IsMediaCopyReal is set.
                                        if (0 < od.PricePrint[0].PricingSheetPrintedNum)
                                        {
                                            m_manageTotalData.CountUpPricingSheet(od.PricePrint[0].PricingSheetPrintedNum);
                                            // 途中で価格シートがアボートされている時は、再印刷は失敗しているので、Taxには加算しないようにする
                                            if (wholeData.PriceImageData[i].IsMediaCopyReal)
                                            {
                                                m_manageTotalData.CountUpTax(od.PricePrint[0].Tax);
                                            }
					                    }
					                    OrderBarDelete( event_3AF1.Order_ID, ref screenEvent );
	                                    m_OrderLog.LogToMemory(3,string.Format( "[PRICESHEET] Delete Order Bar\tOrderID : {0}", event_3AF1.Order_ID ));
					                } else {
	                                    m_OrderLog.LogToMemory(3,string.Format( "[PRICESHEET][{0}] プリント枚数:{1} => 総プリント枚数{2}", od.dispData.Order_No_Disp,od.dispData.count,od.dispData.countAll ));
					                }
			                    } else {
	                                m_OrderLog.LogToMemory(3,string.Format( "[PRICESHEET][{0}] プリント種類 : {1}", od.dispData.Order_No_Disp, wholeData.PriceImageData[i].PrintType ));
			                    }
	                            // Drops the PricePrintData entries for this order and job, plus
	                            // any entry with a null Order_ID, before the image entry itself is
	                            // removed.
	                            for( int j = 0; j < wholeData.PricePrintData.Count; ++j )
	                            {
	                                if( ( ( wholeData.PricePrintData[j].Order_ID == wholeData.PriceImageData[i].Order_ID ) &&
	                                      ( wholeData.PricePrintData[j].JobID == wholeData.PriceImageData[i].JobID ) ) ||
	                                      ( wholeData.PricePrintData[j].Order_ID == null ) )
	                                {
	                                    wholeData.PricePrintData.RemoveAt( j );
	                                }
	                            }

				                // Every print type that reaches this point gets its price table
				                // end mark set to COMPLETION.
				                od.priceTblEndMark = eEndMark.COMPLETION;
				                // For the four single types the price sheet counts as output, and
				                // the order flow is told through EVENT_30E5. Outside EZLab mode
				                // the print table is also marked complete. EVENT_3088 is queued
				                // only when the media table end mark is already COMPLETION or
				                // INCONPLETION.
				                if( ( wholeData.PriceImageData[i].PrintType == ePrintType.SINGLE_MEDIA ) ||
				                    ( wholeData.PriceImageData[i].PrintType == ePrintType.SINGLE_LABELINDEX ) ||
                                    (wholeData.PriceImageData[i].PrintType == ePrintType.PRINT_SINGLE_LABELINDEX) ||
                                    (wholeData.PriceImageData[i].PrintType == ePrintType.PRINT_SINGLE_MEDIA)) {
					                //Single or SIngleメディアだったら印刷なしで終了させたい メディアだけの場合があるので（EP）
					                //印刷を一枚しか行わないので、ここでよいと思われる 
					                //一応、ここでジョブ終了ステータスは0xA005の中断以外はすべてＯＫとしている。
					                od.orderData.OutPriceSheetSw = ZENROTIX.Controller.Common.eOnOff.ON;
					
					                disp_0x0010_WholeStateMachine( od, ref screenEvent, true );
					                //価格シート印刷終了をOrdermanagementに知らせる
					
					                EventMessageOrderID em_o = new EventMessageOrderID();
					                em_o.MessageID = EvtMsg.EVENT_30E5;
					                em_o.Order_ID = od.evtData.Order_ID;
					                m_Queue.EnqueueEvent( em_o );
                                    m_OrderLog.LogToMemory(3, string.Format("[PRICESHEET][{0}] SEND EvtMsg.EVENT_30E5", od.dispData.Order_No_Disp));

                                    if (!RunningMode.IsEZLabMode()) 
				                    {
				                        od.printTblEndMark = eEndMark.COMPLETION;
                                        // 結果が終わってなかったら、終了しないようにする を終了して先に結果を終わらしに行くエラーが出ていた
                                        // プリント終了を確認してから終了の処理へ
                                        if (od.mediaTblEndMark == eEndMark.COMPLETION || od.mediaTblEndMark == eEndMark.INCONPLETION)
                                        {
                                            EventMessageOrderID em_2 = new EventMessageOrderID();
                                            em_2.MessageID = EvtMsg.EVENT_3088;
                                            em_2.Order_ID = od.orderData.Order_ID;
                                            m_Queue.EnqueueEvent(em_2);
                                        }
				                    }
				                }
                                //End StatusIs Completion
                                wholeData.PriceImageData.RemoveAt( i );
				                // The image entry is removed first, then the PricePrintData for
				                // this job ID. The break that follows matters because index i no
				                // longer refers to the same entry.
				                RemoveAtPricePrintData( ref wholeData, event_3AF1.Job_ID );
                                break;
                            }
                            // Reached when a matching entry's status did not qualify for
                            // completion. The loop then continues with the next entry.
                            m_OrderLog.LogToMemory(3, string.Format("[{0}] Not Exist Status 0xA006", od.dispData.Order_No_Disp));
                        }
		            }
	            }
            } catch (Exception ex) {
                // Exceptions are logged with their stack trace and then swallowed. Execution
                // continues to the state change and timer restart below.
                m_OrderLog.LogToMemory(0, string.Format("[PRICESHEET]PRICESHEETPRINT_LOOP__EVENT_3AF1() Exception {0}", ex.Message));
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
            }
            
            // Runs after the loop whether or not any entry matched. Only the two early returns
            // above skip it.
            changeStateW(1, 16, eWholeState.PRICESHEET_MANAGEMENT);
            changeStateW(3, 16, eWholeState.PRICESHEETPRINT_STOP);

			//Timer開始依頼	全印刷について、印刷指示をしたまま、止まってしまうケースがあるので
			//				一定時間、印刷完了のイベントが上がってこない際には、
			//				0x8521発行なりを行うため、時間を見る	
			//				原因はスナップショットイベント受け取り時の不具合のようであるが、
			//				再現しないので、対応として特別に入れる

			EventMessagePriceSheet em = new EventMessagePriceSheet();
            em.MessageID = EvtMsg.EVENT_PRICESHEET_JOB_TIMEOUT;
			m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_PRICESHEET_ORDER, 1000,em);
        }

        #endregion

        #region 価格シートプリントループ時のイベントの処理2 (EVENT_3AF2は印刷開始の通知)

        /// <summary>
        /// Handles print start for a price-sheet job. The first entry matching the event's Order_ID
        /// whose first item is in PRICE_IMAGE_IS_COMPLETION moves to PRINTING. EndOutJob is then
        /// called for the running mode, the display is refreshed, the timeout timer restarts and
        /// the machine goes back to the loop states. Returns the screenEvent list it was given.
        /// </summary>
        private List<object> PRICESHEETPRINT_LOOP__EVENT_3AF2(object inEvent, tWholeData wholeData, List<object> screenEvent)
        {
          EventMessageCompletePrint event_3AF2 = (EventMessageCompletePrint)inEvent;

          //価格シート印刷関連
          m_OrderLog.LogToMemory(3,string.Format("[PRICESHEET] RECV messageID == EvtMsg.EVENT_3AF2 ( Make NHF )" + "\t" + "orderID : {0}",event_3AF2.Order_ID ));
	
          // 価格シート印刷を開始
          ZENROTIX.OutDeviceIf.OutDeviceIf.T_END_JOB outParam2 = new ZENROTIX.OutDeviceIf.OutDeviceIf.T_END_JOB();
            // Keeps the ID as received, before any SubOrder_ID rewrite. EZLab mode passes this
            // original ID to EndOutJob, while the other modes send an empty Order_ID.
            string org_orderid = event_3AF2.Order_ID;
	        for(int i=0;i<wholeData.PriceImageData.Count;i++) {
		        if(event_3AF2.Order_ID == wholeData.PriceImageData[i].SubOrder_ID) {
				    //Sub_OrderID→Order_IDで印刷しているので、そのOrder_IDで返ってきた場合はSub_OrderIDにする
				    //Sub_OrderIDは自分が印刷しているＩＤなので、突合できるようにしないとエラー扱いになり最後に進まなくなる
			        event_3AF2.Order_ID = wholeData.PriceImageData[i].Order_ID;
	                m_OrderLog.LogToMemory(3,string.Format("[PRICESHEET] RECV messageID == EvtMsg.EVENT_3AF2" + "  SubOrder_ID : {0}", wholeData.PriceImageData[i].SubOrder_ID));
		        }
		        if(wholeData.PriceImageData[i].Order_ID == event_3AF2.Order_ID)
		        {
                    if (wholeData.PriceImageData[i].Item.Count > 0)
                    {
                        // Only an entry still in PRICE_IMAGE_IS_COMPLETION starts printing. Any
                        // other state is logged as already printing, so a repeated start event
                        // leaves the entry unchanged.
                        if (wholeData.PriceImageData[i].Item[0].State == ePriceState.PRICE_IMAGE_IS_COMPLETION)
                        {
                            // NORMAL_PRINT and the two PRINT_SINGLE types are skipped with
                            // continue instead of break, so a later entry with the same Order_ID
                            // can still be handled.
                            if (wholeData.PriceImageData[i].PrintType == ePrintType.NORMAL_PRINT ||
                                wholeData.PriceImageData[i].PrintType == ePrintType.PRINT_SINGLE_LABELINDEX ||
                                wholeData.PriceImageData[i].PrintType == ePrintType.PRINT_SINGLE_MEDIA)
                            {
                                //Make NHF: Nothing to do
		                        continue;
                            }
                            
                            if (wholeData.PriceImageData[i].Item.Count == 0) {
                                wholeData.PriceImageData[i].Item.Add(new tWholeDataPriceImage_Item());
                            }
				            wholeData.PriceImageData[i].Item[0].State = ePriceState.PRINTING;
	                        m_OrderLog.LogToMemory(3,string.Format("[PRICESHEET] State -> PRINTING" + "\t" + "orderID : {0}",event_3AF2.Order_ID ));

				            tOrderData od;
				            // od is first loaded for the main order. For plural media jobs it is
				            // reloaded for the sub order below, before the display update.
				            OrderDataAcc.LoadOrderData(event_3AF2.Order_ID,out od);

                            //JOBID, Order_No_Dispを設定する
                            outParam2.Job_ID = event_3AF2.Job_ID;
                            outParam2.Order_No_Disp = event_3AF2.Order_No_Disp;
                            outParam2.Order_ID = string.Empty;
                            if (RunningMode.IsEZLabMode()) {
                                outParam2.Order_ID = org_orderid;
                                OD4EZLab_EndOutJob(outParam2);
                            } else if (RunningMode.IsEZSMMode()) {
                                OD4EZSM_EndOutJob(outParam2);
                            } else {
                                OD4P_EndOutJob(outParam2);
                            }
	                        m_OrderLog.LogToMemory(3,string.Format("[PRICESHEET] EndOutJob()" + "\t" + "orderID : {0}",event_3AF2.Order_ID ));

					
				            if ((wholeData.PriceImageData[i].PrintType == ePrintType.PLURAL_LABELINDEX ||
                                wholeData.PriceImageData[i].PrintType == ePrintType.PLURAL_MEDIA ||
                                wholeData.PriceImageData[i].PrintType == ePrintType.PRINT_PLURAL_LABELINDEX ||
                                wholeData.PriceImageData[i].PrintType == ePrintType.PRINT_PLURAL_MEDIA) &&
                                wholeData.PriceImageData[i].IsMedia) {
					
					            // Plural media jobs refresh the sub order's display, passing
					            // PrintNum and 1 to UpDateDisp.
					            OrderDataAcc.LoadOrderData( wholeData.PriceImageData[i].SubOrder_ID, out od );

					            // スタートイベント卜画面に表示を最新に変えるため送る
					            UpDateDisp( ref od, (int)(wholeData.PriceImageData[i].PrintNum), ref screenEvent, 1, 0, 0, 0 );

					            disp_0x0010_WholeStateMachine( od, ref screenEvent, true );
				            }
                            else if (wholeData.PriceImageData[i].PrintType != ePrintType.SINGLE_LABELINDEX)
                            {
                                // SINGLE_MEDIA uses half the print maximum, so maxValue 6 gives 3.
                                // When that halves to 0 (maxValue 0 or 1), the maximum is set to 2
                                // and 1 is used. Other types pass half without that floor, and
                                // SINGLE_LABELINDEX gets no display update.
                                if (wholeData.PriceImageData[i].PrintType == ePrintType.SINGLE_MEDIA)
                                {
                                    int printNum = od.dispData.PRINT.maxValue / 2;
                                    if (printNum == 0)
                                    {
                                        od.dispData.PRINT.maxValue = 2;
                                        printNum = 1;
                                    }

                                    UpDateDisp(ref od, 0, ref screenEvent, printNum, 0, 0, 0);
                                }
                                else
                                {
                                    UpDateDisp(ref od, 0, ref screenEvent, od.dispData.PRINT.maxValue / 2, 0, 0, 0);
                                }

                                disp_0x0010_WholeStateMachine(od, ref screenEvent, true);
                            }


                            //Timer開始依頼		bizHubPress  簡易版印刷指示後、再起動を行っていると、印刷正常にスタートしないケース
                            //	印刷が終わっていない状態でタイムアウトが動いてしまうケース
                            EventMessagePriceSheet em = new EventMessagePriceSheet();
                            em.MessageID = EvtMsg.EVENT_PRICESHEET_JOB_TIMEOUT;
                            m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_PRICESHEET_ORDER, 1000, em);


				            //BUFF_OR_PRINTから戻す
				            changeStateW(1, 16, eWholeState.PRICESHEET_MANAGEMENT);
				            changeStateW(2, 16, eWholeState.PRICESHEETPRINT_LOOP);
				            changeStateW(3, 16, eWholeState.PRICESHEETPRINT_STOP);
				            

                            // Only the first entry that starts printing is handled per event.
                            break;
                        }
                        else
                        {
                            m_OrderLog.LogToMemory(3,string.Format("[PRICESHEET] Job is Already  PPRINTING" + "\u3000" + "orderID : {0}",event_3AF2.Order_ID));				
                        }//ジョブ開始がきている状態なので予備の200ms問い合わせ用にそのまま無視する
                    }//End If wholeData.PriceImageData[i].Item.Count > 0 Then
                    else
                    {
                        m_OrderLog.LogToMemory(3,string.Format("[PRICESHEET] (Make NHF)  PriceImage.item.Count == 0" + "\u3000" + "orderID : {0}",event_3AF2.Order_ID));
                    }                  
		        }
	        }
            
            // Returns the list that was passed in, with any display events appended.
            return screenEvent;
        }

        #endregion

        #region 価格シートプリントループ時のイベントの処理3 (EVENT_3AF3は印刷枚数の更新の通知)

        /// <summary>
        /// Handles a printed-count report. It adds the reported count to the matching entry's
        /// PrintedNum. Then, for the first matching entry in PRINTING, it updates the counters,
        /// display and price-print counts and returns the machine to the loop states.
        /// </summary>
        private List<object> PRICESHEETPRINT_LOOP__EVENT_3AF3(object inEvent, tWholeData wholeData, List<object> screenEvent)
        {
            // The cast sits outside the try, so a wrong event type is not caught by this method's
            // catch.
            EventMessageCompletePrint event_3AF3 = (EventMessageCompletePrint)inEvent;

          try{
          //価格シート印刷関連
          m_OrderLog.LogToMemory(3,string.Format("[PRICESHEET] RECV messageID == EvtMsg.EVENT_3AF3 ( 0xA005 )" + "\t" + "orderID : {0}",event_3AF3.Order_ID ));
          int i;
          tOrderData od;
	        // First pass: the event ID is translated from a SubOrder_ID as in the other handlers.
	        // Only the first entry with the resulting Order_ID gets OutInfo[0].uiOutCnt added.
	        for(i=0;i<wholeData.PriceImageData.Count;i++) {
		        if(event_3AF3.Order_ID == wholeData.PriceImageData[i].SubOrder_ID) {
				        //Sub_OrderID→Order_IDで印刷しているので、そのOrder_IDで返ってきた場合はSub_OrderIDにする
				        //Sub_OrderIDは自分が印刷しているＩＤなので、突合できるようにしないとエラー扱いになり最後に進まなくなる
			        event_3AF3.Order_ID = wholeData.PriceImageData[i].Order_ID;
	                m_OrderLog.LogToMemory(3,string.Format("[PRICESHEET] RECV messageID == EvtMsg.EVENT_3AF3" + "  SubOrder_ID : {0}", wholeData.PriceImageData[i].SubOrder_ID));
		        }
		        if(wholeData.PriceImageData[i].Order_ID == event_3AF3.Order_ID) {
				    wholeData.PriceImageData[i].PrintedNum += event_3AF3.OutInfo[0].uiOutCnt;

				    break;
			    }
	        }
	        // Second pass finds the entry to act on. Entries not in PRINTING, or with no items,
	        // are logged and skipped. The loop ends at the first entry in PRINTING.
	        for(i=0;i<wholeData.PriceImageData.Count;i++) {
		        if(wholeData.PriceImageData[i].Order_ID == event_3AF3.Order_ID) {
			        if(wholeData.PriceImageData[i].Item.Count > 0) {
				        if(wholeData.PriceImageData[i].Item[0].State == ePriceState.PRINTING) {
                            // COMPLETION needs PrintedNum to equal PrintNum exactly. With PrintNum
                            // 3 and reports of 1, 1 and 1, the entry completes on the third event,
                            // and the status handler then closes it.
                            if (wholeData.PriceImageData[i].PrintedNum == wholeData.PriceImageData[i].PrintNum)
                            {
					            wholeData.PriceImageData[i].Item[0].State = ePriceState.COMPLETION;
				            }
	                        m_OrderLog.LogToMemory(3,string.Format("[PRICESHEET] State -> COMPLETION" + "\t" + "orderID : {0}",event_3AF3.Order_ID ));
					        // Plural media jobs update only the daily counter and refresh the sub
					        // order's display. Every other type also updates the paper and printer
					        // counters under PaperName and MachineName, and refreshes the main
					        // order.
					        if((wholeData.PriceImageData[i].PrintType == ePrintType.PLURAL_LABELINDEX ||
                                wholeData.PriceImageData[i].PrintType == ePrintType.PLURAL_MEDIA ||
                                wholeData.PriceImageData[i].PrintType == ePrintType.PRINT_PLURAL_LABELINDEX ||
                                wholeData.PriceImageData[i].PrintType == ePrintType.PRINT_PLURAL_MEDIA) &&
                                wholeData.PriceImageData[i].IsMedia) {
							        //
							        //【24P】
							        //カウンタ加算
							        //
                                    m_manageOrderData.UpdateDailyCounter((int)event_3AF3.OutInfo[0].uiOutCnt);

							        // An in-process message goes to the screen in both branches.
							        OpeScreenMessageOnly omo = new OpeScreenMessageOnly();
							        omo.messageID = eOpeScrnMessage.OPE_SCRN_EVENT_IN_PROCESS;
							        screenEvent.Add(omo);

							        //価格シートのデジカメプリント数　INCREMENT
							        UpDatePricePrintNumWhole( wholeData.PriceImageData[i].SubOrder_ID, event_3AF3, wholeData );
                                    
                                    OrderDataAcc.LoadOrderData(wholeData.PriceImageData[i].SubOrder_ID, out od);
                                    // UpDateDisp receives this event's uiOutCnt, not the running
                                    // PrintedNum total.
                                    UpDateDisp(ref od, (int)wholeData.PriceImageData[i].PrintNum, ref screenEvent, 1, 0, (int)event_3AF3.OutInfo[0].uiOutCnt, 0);
                                    
                                    disp_0x0010_WholeStateMachine( od, ref screenEvent, true);
					        }
					        else
					        {
						        //
						        //【24P】
						        //カウンタ加算

                                m_manageOrderData.UpdateDailyCounter((int)event_3AF3.OutInfo[0].uiOutCnt);
                                m_manageOrderData.UpdatePaperCounter(wholeData.PriceImageData[i].Order_ID, wholeData.PriceImageData[i].PaperName, (int)event_3AF3.OutInfo[0].uiOutCnt);
                                m_manageOrderData.UpdatePrinterCounter(wholeData.PriceImageData[i].Order_ID, wholeData.PriceImageData[i].MachineName, (int)event_3AF3.OutInfo[0].uiOutCnt);

						        OpeScreenMessageOnly omo = new OpeScreenMessageOnly();
						        omo.messageID = eOpeScrnMessage.OPE_SCRN_EVENT_IN_PROCESS;
						        screenEvent.Add(omo);


						        //画面に表示スタートのイベントを送る
								        tOrderData od2;
						        // In this branch the display is refreshed before
						        // UpDatePricePrintNumWhole, the reverse of the plural media branch
						        // above.
						        OrderDataAcc.LoadOrderData(wholeData.PriceImageData[i].Order_ID,out od2);
						        UpDateDisp( ref od2, (int)(wholeData.PriceImageData[i].PrintNum), ref screenEvent, 1, 0, (int)event_3AF3.OutInfo[0].uiOutCnt, 0 );
						        disp_0x0010_WholeStateMachine( od2, ref screenEvent ,true);

						        //価格シートのデジカメプリント数　INCREMENT
						        UpDatePricePrintNumWhole(event_3AF3.Order_ID, event_3AF3, wholeData );
					        }

				            //BUFF_OR_PRINTから戻す
				            changeStateW(1, 16, eWholeState.PRICESHEET_MANAGEMENT);
				            changeStateW(2, 16, eWholeState.PRICESHEETPRINT_LOOP);
				            changeStateW(3, 16, eWholeState.PRICESHEETPRINT_STOP);

				            break;

			            }else{
	                        m_OrderLog.LogToMemory(3,string.Format( "[PRICESHEET] wholeData.PriceImageData[{0}].Item[0].state != " +
                                                                    "ePriceState.PRINTING  OrderID : {1}", i,event_3AF3.Order_ID));
			            }
		            }else{
	                        m_OrderLog.LogToMemory(3,string.Format( "[PRICESHEET] wholeData.PriceImageData[{0}].Item.Count : {1}  Ord" +
                                                                    "erID : {2}", i,wholeData.PriceImageData[i].Item.Count,event_3AF3.Order_ID));
		            }
	            }
	        }

			//Timer開始依頼	全印刷について、印刷指示をしたまま、止まってしまうケースがあるので
			//				一定時間、印刷完了のイベントが上がってこない際には、
			//				0x8521発行なりを行うため、時間を見る
			EventMessagePriceSheet em = new EventMessagePriceSheet();
            em.MessageID = EvtMsg.EVENT_PRICESHEET_JOB_TIMEOUT;
			// The timer restart is inside the try, so an exception earlier in this method skips
			// it. The catch also calls FileOut on the log.
			m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_PRICESHEET_ORDER, 1000,em);

          } catch (Exception e) {
              m_OrderLog.LogToMemory(0, string.Format("[PRICESHEET]PRICESHEETPRINT_LOOP__EVENT_3AF3() Exception {1} : OrderID={0}", event_3AF3.Order_ID,e.Message));
				CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                m_OrderLog.FileOut();
            }

            return screenEvent;
        }
        #endregion

        #region 価格シートプリントループ時のイベントの処理4 (0x8533)

        //価格シートプリントループ時のイベントの処理4 (0x8533)
        private void PRICESHEETPRINT_LOOP__EVENT_MEDIA_MOVE_IN_PROCESS_TO_RESULT(object inEvent, tWholeData wholeData)
        {
            // Handles a media move from in-process to result. It removes the first non-plural
            // PriceImageData entry for the order, together with the first PricePrintData entry
            // that shares its JobID, then saves wholeData.
            try
            {
                EventMessageOrderID event_8533 = (EventMessageOrderID)inEvent;

                tOrderData od;
                OrderDataAcc.LoadOrderData(event_8533.Order_ID, out od);

                // When PriceImageData is null, nothing is removed or saved. Otherwise
                // saveWholeData runs even if no entry matched.
                if (wholeData.PriceImageData != null)
                {
                    for (int i = 0; i < wholeData.PriceImageData.Count; ++i)
                    {

                        // Entries of the four plural types are left in place by this handler.
                        if (wholeData.PriceImageData[i].Order_ID == event_8533.Order_ID &&
                            wholeData.PriceImageData[i].PrintType != ePrintType.PLURAL_LABELINDEX &&
                            wholeData.PriceImageData[i].PrintType != ePrintType.PLURAL_MEDIA &&
                            wholeData.PriceImageData[i].PrintType != ePrintType.PRINT_PLURAL_LABELINDEX &&
                            wholeData.PriceImageData[i].PrintType != ePrintType.PRINT_PLURAL_MEDIA)
                        {
                           
                            if (wholeData.PricePrintData != null)
                            {
                                for (int j = 0; j < wholeData.PricePrintData.Count; ++j)
                                {
                                    // Only JobID is compared, and only the first match is removed.
                                    if (wholeData.PricePrintData[j].JobID == wholeData.PriceImageData[i].JobID)
                                    {
                                        m_OrderLog.LogToMemory(3,string.Format(
                                                        "[PRICESHEET]  << Delete >> PricePrintData[{0}]  OrderID : {1}  JobID : {2}", j, wholeData.PriceImageData[i].Order_ID, wholeData.PricePrintData[j].JobID));
                                        wholeData.PricePrintData.RemoveAt(j);
                                        break;
                                    }
                                }
                            }
                          
                            m_OrderLog.LogToMemory(3,string.Format(
                                                    "[PRICESHEET]  << Delete >> PriceImageData[{0}]  OrderID : {1}  JobID : {2}", i, wholeData.PriceImageData[i].Order_ID, wholeData.PriceImageData[i].JobID));
                            // Removed after the PricePrintData lookup, because that lookup needs
                            // this entry's JobID.
                            wholeData.PriceImageData.RemoveAt(i);

                            break;
                        }
                    }
                    saveWholeData(wholeData);
                }

            }
            catch (Exception ex)
            {
                m_OrderLog.LogToMemory(0, string.Format("[PRICESHEET]PRICESHEETPRINT_LOOP__EVENT_MEDIA_MOVE_IN_PROCESS_TO_RESULT() Exception {0}", ex.Message));
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
            }

            return;
        }

        #endregion

        #region 価格シートプリントループ時のイベントの処理5 (0x38DE OBの注文ステータスを変更する)

        //オーダバー注文ステータス更新
        private List<object> PRICESHEETPRINT_LOOP__EVENT_38DE(object inEvent, tWholeData wholeData, List<object> screenEvent)
        {
            // Resets priority to 0 on every PriceImageData entry for the order, not just the
            // first, and on the order's display data. The refreshed order bar is then sent to the
            // screen.
            EventMessageOrderID event_38DE = (EventMessageOrderID)inEvent;

            m_OrderLog.LogToMemory(3,string.Format("[PRICESHEET] EvtMsg.EVENT_38DE : orderID : {0}", event_38DE.Order_ID));

            for (int i = 0; i < wholeData.PriceImageData.Count; ++i)
            {
                if (wholeData.PriceImageData[i].Order_ID == event_38DE.Order_ID)
                {
                    wholeData.PriceImageData[i].priority = 0;
                }
            }

            tOrderData od;
            OrderDataAcc.LoadOrderData(event_38DE.Order_ID, out od);
            od.dispData.priority = 0;
            disp_0x0010_WholeStateMachine(od, ref screenEvent ,true);
            return screenEvent;
        }

        #endregion

        #region 価格シートプリントループ時のイベントの処理6 (0x38DF)

        //コマンドを許可する
        private void PRICESHEETPRINT_LOOP__EVENT_38DF(object inEvent, ref tWholeData wholeData, ref List<object> screenEvent)
        {
            // Re-enables commands for the order through EnableAction with true, the same call the
            // status handler makes when a stopped job reports status 0.
            EventMessageOrderID event_38DF = (EventMessageOrderID)inEvent;

            m_OrderLog.LogToMemory(3,string.Format("[PRICESHEET] RECV EvtMsg.EVENT_38DF : orderID : {0}", event_38DF.Order_ID));

            EnableAction(event_38DF.Order_ID, ref wholeData, ref screenEvent, true);

            return;
        }
        #endregion

        #region 価格シートプリントループ時のイベントの処理7 (0x38E0 再開要求)

        //価格シート注文印刷再開要求
        private void PRICESHEETPRINT_LOOP__EVENT_38E0(object inEvent, ref tWholeData wholeData, ref List<object> screenEvent)
        {
            // The resume request is handed to ReStartReq along with the loaded order. wholeData,
            // od and screenEvent are all passed by ref, as ReStartReq takes them.
            EventMessageOrderID event_38E0 = (EventMessageOrderID)inEvent;
            tOrderData od;
            OrderDataAcc.LoadOrderData(event_38E0.Order_ID, out od);

            m_OrderLog.LogToMemory(3,string.Format("[PRICESHEET] RECV EvtMsg.EVENT_38E0 再開要求 : orderID : {0}", event_38E0.Order_ID));


            //注文印刷停止中にリプリントの手続を踏んだ場合に再開要求が上がってくる。
            //リプリントの場合、対応するwholeDataが存在しないので、従来どおり、リプリント機能にて対応する
            ReStartReq(ref wholeData, event_38E0.Order_ID, ref od, ref screenEvent);

            return;
        }

        #endregion
    }
}
