/*
 * Handles three jobs for WholeStateMachine: resetting an order on a pause, deleting an order, and
 * reacting to a settings-change notice. ProcOrderTempStopSub2 and ProcOrderTempStopSub3 each load
 * one order record through OrderDataAcc, reset part of it to an unprocessed state, and save it by
 * the same ID. Sub2 resets the acquisition, judgement, print, media and price-sheet bookkeeping;
 * Sub3 resets the screen-display fields. ProcOrderTempStopSub4 deletes that order's print and
 * output-image database rows. deleteUnaquireOrderData removes an order from a fixed list of
 * tables, from the stored record, from the wholeData queues and, on request, from disk. func_3BE3
 * parses an IPC message naming changed settings nodes, reloads configuration, reacts per node,
 * queues screen events, and ends by copying printer profile folders through CopyPrinterProfileDir.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.ManageAPCM;
using ZENROTIX.DB.manageOrder;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.OutDeviceIf;
using Npgsql;
using System.IO;
using ZENROTIX.DB.manageEZiSClickData;
using ZENROTIX.NHFplus;
using NHF = ZENROTIX.NHFplus;
using ZENROTIX.Controller.Common.XMLACC;


namespace ZENROTIX.Controller.ManageOrder
{
    /// <summary>
    /// マネージオーダー(メイン制御)クラス
    /// </summary>
    public partial class WholeStateMachine
    {
        /// <summary>
        /// Rewinds one order so its images can go through judgement, print and media output again.
        /// The acquired items are kept but re-marked as reorders. Every derived table is emptied
        /// and its end mark set back to PROCESSING. The record is read and written as a whole by
        /// OrderDataAcc, so this method must run to the end for the reset to be stored.
        /// </summary>
        private void ProcOrderTempStopSub2(string Order_ID)
        {
            //【案件単位】7[一時停止]-02：管理オーダデータ編集要求
            tOrderData orderData;
            // Every later edit works on this loaded record. The save at the end is passed only
            // Order_ID, not orderData.
            OrderDataAcc.LoadOrderData(Order_ID, out orderData);

            //管理オーダデータの取得
            if (orderData.acquireTbl != null)
            {
                // Both null checks guard the loops: with no acquire table or no item list there is
                // nothing to re-mark, and the remaining resets still run.
                for (int i = 0; i < orderData.acquireTbl.Count; i++)
                {
                    if (orderData.acquireTbl[i].item != null)
                    {
                        //受付アイテム
                        for (int j = 0; j < orderData.acquireTbl[i].item.Count; j++)
                        {
                            // Items are set straight to CALCULATION_END, so acquisition is not
                            // repeated. Only the downstream stages are rebuilt.
                            orderData.acquireTbl[i].item[j].state = eAcquireItemState.CALCULATION_END;	//取り込み完了
                            orderData.acquireTbl[i].item[j].orderType = eOrderDataJudge_OrderType.REORDER; //リオーダ
                            // Both delete-possible flags are cleared so the images of a paused
                            // order cannot be removed from disk while it waits to be reprocessed.
                            orderData.acquireTbl[i].item[j].PrintImageDeletePossibleFlg = false;			//プリント削除不可
                            orderData.acquireTbl[i].item[j].MediaImageDeletePossibleFlg = false;			//メディア削除不可
                            // Clearing the already-deleted flag stops a later stage from assuming
                            // the expanded image data is already gone.
                            orderData.acquireTbl[i].item[j].AlredyImageDeleteFlg = false;					//全画像判定データ取得後の展開情報削除を初期化
                        }
                    }
                }
            }

            //判定ステータス情報の初期化
            orderData.judgeTbl.Clear();
            // PROCESSING here means the judgement table is not finished. It is paired with the
            // Clear above so that readers of the end mark see an empty, unfinished table instead
            // of a stale complete one.
            orderData.judgeTblEndMark = eEndMark.PROCESSING;
            // waitDeletePRM is set to ABORT_COMPLETION, which the inline comment reads as deletion
            // not allowed. No delete wait stays pending on the reset order.
            orderData.OpenJudgeWindow = false;
            orderData.waitDeletePRM = eDeleteResult.ABORT_COMPLETION;	//削除不可

            //展開情報(プリント)ステータス情報の初期化
            orderData.printOutImageTbl.Clear();
            // Each output table is cleared and its end mark reset together. A table left cleared
            // with a finished mark would look complete but empty to the stage that builds it.
            orderData.printOutImageTblEndMark = eEndMark.PROCESSING;	//（プリント）画像展開情報未作成
            // WaitPOM is the flag for waiting on print expansion-info deletion. It is dropped
            // because that table was just emptied.
            orderData.WaitPOM = false;									//展開情報削除待ちフラグ
            //プリントステータス情報の初期化
            orderData.printTbl.Clear();
            // This resets the print-control table the same way as the expansion tables above.
            orderData.printTblEndMark = eEndMark.PROCESSING;		//プリント制御情報未作成

            //展開情報(メディア)ステータス情報の初期化
            orderData.mediaOutImageTbl.Clear();
            // The media expansion and media control tables follow the same clear-and-reset pattern
            // as the print ones.
            orderData.mediaOutImageTblEndMark = eEndMark.PROCESSING;	//（メディア）画像展開情報未作成
            //メディアステータス情報の初期化
            orderData.mediaTbl.Clear();
            // This closes the media reset. From here on, only price sheet and identifier state
            // remain to be rewound.
            orderData.mediaTblEndMark = eEndMark.PROCESSING;		//メディア制御情報未作成

            // ABORT_COMPLETION here means no physical-media deletion is in progress for this
            // order.
            orderData.waitDeletePublisher = eDeleteResult.ABORT_COMPLETION;		//受信送りを行った物理メディア削除中でない

            //プライスシート発券情報
            orderData.orderData.OutPriceSheetSw = eOnOff.OFF;
            // The price sheet is switched off and its print and no-print list, state and end mark
            // are reset, so price information is rebuilt from scratch.
            orderData.PricePrint.Clear();                           //プライスの印字・非印字情報をクリア
            // NONE puts the price sheet back to its initial state before the order is processed
            // again.
            orderData.PriceSheetState = ePriceState.NONE;           //初期化
            // PROCESSING marks the price-sheet print data as not yet built.
            orderData.priceTblEndMark = eEndMark.PROCESSING;        //プライスシート印字情報未作成
            // donePsDisp4MOut is cleared along with the other price-sheet state.
            orderData.donePsDisp4MOut = false;


            //オーダID
            orderData.strOrderID = String.Empty;

            //ラベルインデックスIP
            orderData.strLabelIndexPrinterIpAdress = null;

            //アルバムプリント情報
            orderData.AlbumlastRecvFrameNo = 0;
            // The album and normal-print receive counters both restart at zero, so frame and piece
            // numbering for received prints begins again.
            orderData.AlbumLastRecvPieceID = 0;

            //通常プリント情報
            orderData.NormalRecvFrameNo = 0;
            // This is the normal-print counterpart of the album counters above.
            orderData.NormalRecvPieceID = 0;

            //オーダ分割情報の初期化
            orderData.listOrderIDs.Clear();

            //ジョブ分割情報の初期化
            orderData.listJobIDs.Clear();
            // Split-order, split-job and print-number lists are emptied so that splitting is
            // worked out again on the next pass.
            orderData.listPrintNumbers.Clear();

            orderData.orderData.inpIInfo.IsInpIFlg = false;                                 //入力Iソフト使用
            orderData.orderData.inpIInfo.IsInpRcvIFlg = false;                              //入力Iソフト使用(G-Net経由)
            // -1 is the "no piece yet" value for the start and end Piece_IDs of an ID-photo print
            // run. The piece count goes back to 0 with them.
            orderData.orderData.PieceIDStart = -1;                                          //Piece_ID(証明写真プリントの1枚目)
            orderData.orderData.PieceIDEnd = -1;                                            //Piece_ID(証明写真プリントの最終枚目)
            // The piece count returns to 0 alongside the start and end IDs above.
            orderData.orderData.PieceIDCount = 0;                                           //Piece_IDカウント
            // The retry counter for price-sheet issuing starts again from zero.
            orderData.orderData.PriceSheetTryCount = 0;
            // The order is no longer flagged as undeletable or as being deleted. The
            // acquire-message list gets a new empty instance.
            orderData.orderData.diskManagement.IsErrOrder = false;                          //削除不能オーダ
            orderData.orderData.diskManagement.IsDelete = false;                            //削除中オーダ
            // A new list replaces the old one instead of clearing it.
            orderData.orderData.diskManagement.AcquireMesInfo = new List<object>();         //IPCうけごうメッセージ情報
            // "---" is the placeholder written into both label fields while no label paper or
            // printer has been chosen.
            orderData.orderData.labelIndexPaper = "---";                                    //ラベル内容
            // The label printer uses the same "---" placeholder as the label paper.
            orderData.orderData.labelIndexPrinter = "---";                                  //ラベル指定プリンタ
            // The count of completed-job receipts restarts for the reprocessed order.
            orderData.iEventOutputCompleteJobReceiveCount = 0;                              //完了済みジョブの受信回数
            // All printer assignments are dropped: the priority group list and every
            // special-purpose printer slot. Printer selection therefore runs again.
            orderData.PrtPriorityList = new List<string>();                                 //ラベル指定プリンタグループリスト
            // The standard printer slot is emptied.
            orderData.PrtSpecialC = string.Empty;                                           //標準プリンタ
            // The ID-photo printer slot is emptied.
            orderData.PrtSpecialP = string.Empty;                                           //証明写真プリンタ
            // The high-speed printer slot is emptied.
            orderData.PrtSpecialH = string.Empty;                                           //高速プリンタ
            // The three designated-printer slots are all emptied.
            orderData.PrtSpecial1 = string.Empty;                                           //指定プリンタ
            orderData.PrtSpecial2 = string.Empty;                                           //指定プリンタ
            orderData.PrtSpecial3 = string.Empty;                                           //指定プリンタ     
            // The label-index printer and pricing-sheet printer slots are emptied as well.
            orderData.PrtSpecialLabelIndex = string.Empty;                                  //ラベルインデックス指定プリンタ
            orderData.PrtSpecialPricingSheet = string.Empty;                                //プライスシート指定プリンタ
            // A new CChangePrinterManagement discards any printer changes recorded for this order.
            orderData.orderData.changePrinterManagement = new CChangePrinterManagement();   //プリンタ変更管理
            // The test-print count and the label print count both go back to zero.
            orderData.TestPrintNum = 0;                                                     //テスト印刷で使用するプリント部数
            orderData.LabelPrintCount = 0;

            // state01 and state02 form a stage/sub-state pair at each index from 1 to 5. Index 1
            // is judgement, 2 print, 3 media, 4 print output image and 5 media output image. Each
            // pair is set to that stage's not-started value. Index 0 is not touched.
            orderData.state01[1] = eOrderState.JUDGE;
            // The judgement sub-state is set to its unprocessed value.
            orderData.state02[1] = eOrderState.JUDGE_UNPROCESSING;

            // Index 2 holds the print stage, reset to not yet printed.
            orderData.state01[2] = eOrderState.PRINT;
            // The print sub-state is set to UNPRINT.
            orderData.state02[2] = eOrderState.PRINT_UNPRINT;

            // Index 3 holds the media stage, reset to not yet written.
            orderData.state01[3] = eOrderState.MEDIA;
            // The media sub-state is set to UNWRITING.
            orderData.state02[3] = eOrderState.MEDIA_UNWRITING;

            // Index 4 holds the print output-image stage, reset to not yet made.
            orderData.state01[4] = eOrderState.PRINT_OUTIMAGE;
            // The print output-image sub-state is set to UNMAKE.
            orderData.state02[4] = eOrderState.PRINT_OUTIMAGE_UNMAKE;

            // Index 5 holds the media output-image stage, reset to not yet made.
            orderData.state01[5] = eOrderState.MEDIA_OUTIMAGE;
            // The media output-image sub-state is set to UNMAKE.
            orderData.state02[5] = eOrderState.MEDIA_OUTIMAGE_UNMAKE;

            //ラベル印字情報の初期化
            orderData.LabelIndexInfo.ReqLabenIndexNum = 0;
            // Requested and completed label-index counts are both zeroed, so the pair shows no
            // label work outstanding.
            orderData.LabelIndexInfo.CompleteLabenIndexNum = 0;

            //状態2情報の初期化
            for (int i = 1; i <= 5; i++)
            {
                // The loop runs over the same indexes 1 to 5 as state01 and state02 above. It
                // clears the secondary states state03 to state05 to NONE.
                orderData.state03[i] = eOrderState.NONE;
                // state04 is cleared in the same loop.
                orderData.state04[i] = eOrderState.NONE;
                // state05 is cleared in the same loop.
                orderData.state05[i] = eOrderState.NONE;
            }
            // ePassKomaPrint is reset to NONE.
            orderData.orderData.ePassKomaPrint = eAllPath.NONE;

            // indexState may be null on this record, so it is cleared only when it exists.
            if (orderData.indexState != null)
            {
                // Emptying indexState drops all index-print progress for the order.
                orderData.indexState.Clear();
            }

            //終了予測時刻情報の初期化
            orderData.dispData.finishTimeState = eFinishTimeState.NONE;
            // DateTime.MinValue goes with finishTimeState NONE to mean no estimated finish time.
            orderData.dispData.estimatedTime = DateTime.MinValue;

            // The order is marked as updated after all the resets above.
            orderData.orderData.IsUpdateOrder = true;

            // 出力済み消去
            orderData.orderData.FixedMediaOutNum = 0;
            // Output history is erased so the order counts as not yet output: fixed and plain
            // media-out counts are zeroed and the development and media-error flags are cleared.
            // Sort-job and dispenser info are replaced with new objects.
            orderData.orderData.IsDevelopmentComp = false;
            // The plain media-out count is zeroed.
            orderData.orderData.MediaOutNum = 0;
            // The media-error flag is cleared.
            orderData.orderData.IsMediaError = false;
            // A new list replaces the sort-job information.
            orderData.orderData.SortJobInfos = new List<CSortJobInfo>();
            // A new CDispenserInfo replaces the dispenser information.
            orderData.orderData.DispenserInfo = new CDispenserInfo();

            //インデックスプリント枚数情報の初期化
            orderData.m_IndexPrintNum.Clear();

            //判定変更モードを有効にする。
            orderData.dispData.IsEnableChangeJudgeMode = true;

            //Testprintボタン上のGUIDリストクリア
            orderData.testPrntJudge.testprintGUID.Clear();
            // The GUID list behind the Testprint button ends up as a new empty list.
            orderData.testPrntJudge.testprintGUID = new List<tTestPrintGUID>();

            // The output media count shown on screen is reset.
            orderData.dispData.OutputMediaNum = 0;

            // The media-out order ID list in EZiSClickInfo is emptied.
            orderData.orderData.EZiSClickInfo.MediaOut_OrderIDs.Clear();

            // The edits are stored by order ID. Any early exit before this line would leave the
            // stored record unchanged.
            OrderDataAcc.SaveOrderData(Order_ID);
        }

        /// <summary>
        /// Resets the screen-display part of the same order record. status_Disp sets the shown
        /// status. The processing status is always set to ORD_WAIT4PRINT_OUT, whatever status_Disp
        /// is.
        /// </summary>
        private void ProcOrderTempStopSub3(string Order_ID, eOpeScreenOrderStatus status_Disp)
        {
            //【案件単位】7[一時停止]-03：画面表示情報編集要求		
            tOrderData orderData;
            // The order record is loaded by ID before its display fields are changed.
            OrderDataAcc.LoadOrderData(Order_ID, out orderData);


            // The job counts and the judgement, media and print waiting counts all go back to 0.
            orderData.dispData.count = 0;						//該当オーダのジョブ残数を初期化
            orderData.dispData.countAll = 0;					//該当オーダのジョブ数を初期化
            orderData.dispData.JUDGE.value = 0;					//該当オーダの判定待ち件数を初期化
            orderData.dispData.MEDIA.value = 0;					//該当オーダの取出し待ち件数を初期化
            orderData.dispData.PRINT.value = 0;					//該当オーダのプリント待ち件数を初期化
            // The caller chooses the displayed status. The processing status on the next line is
            // fixed.
            orderData.dispData.status_Disp = status_Disp;			//該当オーダの処理状態を初期化
            // The processing status is always ORD_WAIT4PRINT_OUT here.
            orderData.dispData.status_Proc = eOpeScreenOrderStatus.ORD_WAIT4PRINT_OUT;	//該当オーダの状態

            // The output locations, destination IP addresses and media types shown for the order
            // are all emptied.
            orderData.dispData.Output.Clear();						//プリント場所表示情報の初期化
            orderData.dispData.ipAddress.Clear();					//送信先IPアドレス

            // The media type list shown for the order is emptied.
            orderData.dispData.paper.Clear();						//メディアタイプ

            // High-priority display, print order, price icon and the attention and error flags go
            // back to their off or zero values.
            orderData.dispData.eIsHghPrrtyEnbld = eIsHighPriorityEnabled.DISABLED;	//高速プリント表示有無情報
            orderData.dispData.printOrder = 0;						//プリント順序
            orderData.dispData.isPriceIcon = eIsPriceSheetEnabled.NONE;		//プライスアイコン表示フラグ
            orderData.dispData.attnFlag = 0;						//初期化
            orderData.dispData.errFlag = 0;						//初期化
            // operationEnable is reset to true and operationEnableLev to 0.
            orderData.dispData.operationEnable = true;				//ギャラリー表示スイッチ
            orderData.dispData.operationEnableLev = 0;				//ギャラリー表示スイッチ
            orderData.dispData.mediaGroupSelected = false;			//メディアグループ表示
            // The flag is first reset to false. An IsFAD order then sets it back to true, so this
            // line must stay before that check.
            orderData.dispData.HighPriorityDisableFlg = false;      //メディア出力アイコンフラグ


            // PROCESSING marks the print completion result as not yet known.
            orderData.printCompleteResult = eEndMark.PROCESSING;	//プリント完了結果情報

            // This override must come after the reset above. Moving it earlier would let the reset
            // clear the flag for an IsFAD order.
            if (orderData.orderData.IsFAD)
            {
                orderData.dispData.HighPriorityDisableFlg = true;
            }

            // The order is marked as no longer being processed on screen.
            orderData.dispData.OrderProcessing = false;


            // The display edits are stored by order ID.
            OrderDataAcc.SaveOrderData(Order_ID);
        }

        /// <summary>
        /// Deletes this order's rows from the print-control table, the print, label-index and
        /// save-image output-image tables, and its counter. It then closes the connection it
        /// opened. These are the same print-side tables deleteUnaquireOrderData clears, so after a
        /// pause this order's print-side rows are gone.
        /// </summary>
        private void ProcOrderTempStopSub4(string Order_ID)
        {
            //【案件単位】7[一時停止]-04：画面表示情報編集要求
            manageOrderData manageOrderData = new manageOrderData();

            // Each call deletes only the rows for Order_ID from the named table.
            manageOrderData.deleteTable(Order_ID, "tbl_print_info");								//プリント制御情報
            manageOrderData.deleteTable(Order_ID, "tbl_print_outimage_info");						//プリント展開情報
            manageOrderData.deleteTable(Order_ID, "tbl_print_outimage_labelindex_info");			//ラベル展開情報
            manageOrderData.deleteTable(Order_ID, "tbl_print_outimage_labelindex_info_disp");		//ラベル展開情報
            manageOrderData.deleteTable(Order_ID, "tbl_saveimage_outimage_info");                   //保存機展開情報
            // The order's counter is deleted along with its rows.
            manageOrderData.deleteCounter(Order_ID);
            // The manageOrderData instance is created per call, so it is closed here once the
            // deletions are done.
            manageOrderData.closeDB();
        }

        /// <summary>
        /// 読み取り前削除
        /// </summary>
        /// <param name="wholeData"></param>
        private void deleteUnaquireOrderData(ref tWholeData wholeData, string Order_ID, bool procFlg)
        {
            // DBリソース解放漏れ防止
            manageOrderData primormDB = new manageOrderData();

            // Every per-order table in this fixed list is cleared for Order_ID. The stored order
            // record is deleted partway through, between tbl_order_info_wgpos and tbl_piece_info.
            // A new table holding per-order rows must be added to this list or its rows will stay
            // behind.
            primormDB.deleteTable(Order_ID, "tbl_APSFilm_Mag_Info");
            primormDB.deleteTable(Order_ID, "tbl_configxml");
            primormDB.deleteTable(Order_ID, "tbl_customer_Info");
            primormDB.deleteTable(Order_ID, "tbl_dpof_info");
            primormDB.deleteTable(Order_ID, "tbl_frame_info");
            primormDB.deleteTable(Order_ID, "tbl_ics");
            primormDB.deleteTable(Order_ID, "tbl_order_info");
            primormDB.deleteTable(Order_ID, "tbl_order_info_wgpos");
            // The stored order record is deleted here, in the middle of the table deletions.
            OrderDataAcc.DeleteOrderData(Order_ID);
            primormDB.deleteTable(Order_ID, "tbl_piece_info");
            primormDB.deleteTable(Order_ID, "tbl_pricelist_info");
            primormDB.deleteTable(Order_ID, "tbl_print_ch_settings");
            primormDB.deleteTable(Order_ID, "tbl_print_info");
            primormDB.deleteTable(Order_ID, "tbl_print_outimage_info");
            primormDB.deleteTable(Order_ID, "tbl_print_outimage_labelindex_info");
            primormDB.deleteTable(Order_ID, "tbl_print_outimage_labelindex_info_disp");
            primormDB.deleteTable(Order_ID, "tbl_saveimage_outimage_info");
            primormDB.deleteTable(Order_ID, "tbl_scanning_info");
            // The counter is deleted last, and the connection is closed only after all the tables
            // have been cleared.
            primormDB.deleteCounter(Order_ID);
            primormDB.closeDB();

            //wholeData削除
            for (int i = 0; i < wholeData.acqImage.Count; i++)
            {
                // In each of the five queues only the first entry with this Order_ID is removed.
                // The break stops the scan right after RemoveAt, so the changed indexes after the
                // removal are never visited. An order with no entry in a queue leaves that queue
                // unchanged.
                if (wholeData.acqImage[i].Order_ID == Order_ID)
                {
                    wholeData.acqImage.RemoveAt(i);
                    break;
                }
            }

            // The judge queue is searched the same way, first match only.
            for (int i = 0; i < wholeData.judge.Count; i++)
            {
                if (wholeData.judge[i].Order_ID == Order_ID)
                {
                    wholeData.judge.RemoveAt(i);
                    break;
                }
            }

            // The printOutImage queue is searched the same way, first match only.
            for (int i = 0; i < wholeData.printOutImage.Count; i++)
            {
                if (wholeData.printOutImage[i].Order_ID == Order_ID)
                {
                    wholeData.printOutImage.RemoveAt(i);
                    break;
                }
            }

            // The print queue is searched the same way, first match only.
            for (int i = 0; i < wholeData.print.Count; i++)
            {
                if (wholeData.print[i].Order_ID == Order_ID)
                {
                    wholeData.print.RemoveAt(i);
                    break;
                }
            }

            // The mediaOutImage queue is searched the same way, first match only.
            for (int i = 0; i < wholeData.mediaOutImage.Count; i++)
            {
                if (wholeData.mediaOutImage[i].Order_ID == Order_ID)
                {
                    wholeData.mediaOutImage.RemoveAt(i);
                    break;
                }
            }

            //画像ファイルを削除する
            if (procFlg)
            {
                // With procFlg false the order's image files stay on disk and only the data above
                // is removed.
                try
                {
                    // The folder is the image root plus the order ID. Example: a root of D:\img
                    // and order 123 give D:\img\123, which is deleted with everything under it.
                    if (Directory.Exists(CCommonConfigXml.getImageFolderPath() + Path.DirectorySeparatorChar + Order_ID))
                    {
                        // The second argument true makes the delete recursive.
                        Directory.Delete(CCommonConfigXml.getImageFolderPath() + Path.DirectorySeparatorChar + Order_ID, true);
                    }

                    // 画像サイズ合計を再計算する
                    CDiskManagement.m_TotalFileSize = OrderDataAcc.SelectOrderDataImageSum();
                }
                catch (Exception e)
                {
                    // Any failure in the folder delete or the size recount is logged with its
                    // stack trace and not rethrown. The table and queue removals above are already
                    // done by then.
                    m_OrderLog.LogToMemory((int)CTalmevexLogCommon2.TLogLevel.ERROR
                                         , "ProcDelete() : folder=" + CCommonConfigXml.getImageFolderPath() + Path.DirectorySeparatorChar + Order_ID
                                           + " : " + e.Message + " : " + e.GetType().ToString());
                    // The stack trace is logged after the message line.
                    CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                }
            }

        }

        #region ３Ｂ→３Ｅ関数
        /// <summary>
        /// Handles a B302 IPC message listing changed settings nodes. It first sends 3200 and 3C00
        /// and reloads every configuration file. It then walks the changed nodes, queuing screen
        /// events in screenEvent and updating wholeData. After the loop it applies EZSM and
        /// language changes and refreshes scanner display data and printer profile folders.
        /// </summary>
        private void func_3BE3(EvtMsg messageID, object inEvent, ref List<object> screenEvent, ref tWholeData wholeData)
        {
            #region 31[他モジュールでの環境設定情報/便利メニュー設定情報/DSCA設定情報/印刷順番固定機能情報/WEBサーバシェア機能情報/ラベルインデックス位置調整情報のファイルを更新]
            // The payload is copied into an array of exactly dataLen bytes, so any unused tail of
            // the IPC data buffer is not handed to the XML parser.
            TEventIPC tEventIPC = (TEventIPC)inEvent;
            // The new buffer is sized from dataLen.
            byte[] sbbuf = new byte[tEventIPC.IpcData.dataLen];
            // The copy takes dataLen bytes from the start of the IPC data.
            Buffer.BlockCopy(tEventIPC.IpcData.data, 0, sbbuf, 0, (int)tEventIPC.IpcData.dataLen);
            // tB302 receives the parsed payload.
            IPC_B302 tB302;
            // The byte copy is parsed into the IPC_B302 structure here.
            XmlAccess.XMLMem2Struct(sbbuf, out tB302);

            // 3200送信 : 端末IPアドレス問い合わせ
            send3200();

            // 3C00送信 : APSFilm Mag.有無応答(委託フラグ)
            send3C00(tB302);

            // All configuration, price, media and printer-profile files and the message table are
            // reloaded before any node is examined, so every branch below reads the new values.
            CCommonConfigXml.readConfigXml();
            CCommonPriceXml.readPriceXml();
            CCommonMediaOutPriceXml.readMediaOutPriceXml();
            CCommonMediaOutConfigXml.readMediaOutConfigXml();
            CCommonPRINTERPROFILEINFOxml.readprinterProfileXml();
            CMessageMan.InitializeMessage();
            // IsChangeFlag is set only by the System_Settings branch. It later triggers the
            // language update and the CHANGE_LANGUAGE screen event.
            bool IsChangeFlag = false;
            // Only the first node name of each change entry decides the branch. Each name is
            // handled at most once per entry.
            for (int i = 0; i < tB302.m_FIPC_Body_B302.m_VChange_Content.Count; i++)
            {
                // The System_Settings branch checks that each printer's serial number matches the
                // system serial number after the settings change.
                if (tB302.m_FIPC_Body_B302.m_VChange_Content[i].m_VNode_Name[0] == "System_Settings")
                {
                    // 環境設定情報ファイル.機器構成－端末情報－システムシリアル番号
                    // ＳＯ３環境設定の変更で端末情報のシステムシリアル番号が変更された場合に
                    // システムシリアル番号の整合性を判定する。
                    IsChangeFlag = true;

                    // EZCクラウド対応
                    if (CENetSetting.Info4) { // EZCクラウド対応のみ有効
                        // This part runs only when CENetSetting.Info4 is true. It first updates
                        // the system info through m_manageEZiSClickData.
                        m_manageEZiSClickData.UpdateSystemInfo();

                        // strIPAddress holds the current printer's address during the check.
                        string strIPAddress = string.Empty;
                        // lstAttention collects the values shown in the attention message.
                        List<string> lstAttention = new List<string>();

                        // allPrn receives the parsed all-printer file.
                        ALLPRNXML allPrn;
                        // The all-printer file is read fresh here.
                        XmlAccess.XMLFile2Struct(CRegAcc.getAllPrinterInfoPath(), out allPrn);
                        // Each printer entry is checked in turn.
                        for (int i2 = 0; i2 < allPrn.m_VPrinters_Info.Count; i2++)
                        {
                            // Printers whose machine type is VirtualPrinter or EZ Printer are
                            // skipped. A printer with no machine type name is not skipped by this
                            // test.
                            if (allPrn.m_VPrinters_Info[i2].m_VMachineTypeName.Count > 0 &&
                                (allPrn.m_VPrinters_Info[i2].m_VMachineTypeName[0] == "VirtualPrinter" ||
                                 allPrn.m_VPrinters_Info[i2].m_VMachineTypeName[0] == "EZ Printer"))
                            {
                                // The skipped printer moves the loop on to the next entry.
                                continue;
                            }

                            // Only printers with an IP address are checked.
                            if (allPrn.m_VPrinters_Info[i2].m_VIPAddress.Count > 0)
                            {
                                // The first listed address is used.
                                strIPAddress = allPrn.m_VPrinters_Info[i2].m_VIPAddress[0];
                                // The printer's serial number is checked against the system serial
                                // number using this IP and the all-printer file. Any result other
                                // than 1 is treated as a mismatch.
                                int ret = manageAPCM.IsValidSerialNumber(strIPAddress, CRegAcc.getAllPrinterInfoPath(), CCommonConfigXml.configXml.m_FSystem_Settings.m_VSerialNumber[0]);
                                // A result of 1 passes; anything else raises the attention.
                                if (ret != 1)
                                {
                                    // The list is cleared per printer, so each attention shows
                                    // only this printer's custom name and machine type (when
                                    // present) followed by its IP.
                                    lstAttention.Clear();
                                    // The custom machine type name is added only when one is
                                    // present.
                                    if (allPrn.m_VPrinters_Info[i2].m_VCustom_MachineTypeName.Count > 0)
                                        lstAttention.Add(allPrn.m_VPrinters_Info[i2].m_VCustom_MachineTypeName[0]);
                                    // The machine type name is added only when one is present.
                                    if (allPrn.m_VPrinters_Info[i2].m_VMachineTypeName.Count > 0)
                                        lstAttention.Add(allPrn.m_VPrinters_Info[i2].m_VMachineTypeName[0]);
                                    // The IP address is always the last value in the list.
                                    lstAttention.Add(strIPAddress);

                                    // Attention code 10009 is raised with the values collected
                                    // above.
                                    CtrlCommon.DispErrorAttention(10009, 1, lstAttention);
                                    // The log line repeats the same three values. A missing name
                                    // is written as an empty string.
                                    CCommonLog.ctrCommonLog.LogToMemory((int)CInfLog.TLogLevel.ERROR, string.Format(
                                        "ErrorAttention:10009-00001  CustomMachineTypeName = {0}, MachineTypeName = {1}, IPAddress = {2}",
                                        allPrn.m_VPrinters_Info[i2].m_VCustom_MachineTypeName.Count > 0 ? allPrn.m_VPrinters_Info[i2].m_VCustom_MachineTypeName[0] : string.Empty,
                                        allPrn.m_VPrinters_Info[i2].m_VMachineTypeName.Count > 0 ? allPrn.m_VPrinters_Info[i2].m_VMachineTypeName[0] : string.Empty,
                                        strIPAddress
                                        ));
                                }
                            }
                        }
                    }

                    // This break ends the whole node loop. Change entries listed after
                    // System_Settings in the same message are not processed.
                    break;
                }
                else if (tB302.m_FIPC_Body_B302.m_VChange_Content[i].m_VNode_Name[0] == "Order_Control")
                {
                    // The configuration is read again before the Order_Control values are used.
                    CCommonConfigXml.readConfigXml();

                    // If an image keeping drive is configured, the image folder list is switched
                    // to it.
                    if (CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_VImg_Keeping_Drive.Count > 0)
                    {
                        // 保存先変更
                        string strImagePath = CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_VImg_Keeping_Drive[0].ToUpper();
                        // The install path from the registry decides the base folder.
                        string str = CRegAcc.getInstallPath();

                        // An empty install path selects a fixed base folder by system mode, one
                        // for MIVOLIX and one otherwise.
                        if (str != string.Empty)
                        {
                            // With an install path, the base is the install path plus \NHF_Plus.
                            strImagePath = KeepingDrive.PathOn(strImagePath, str + "\\NHF_Plus");
                        }
                        else
                        {
                            // Without an install path, the system mode picks the base folder.
                            if (CRegAcc.System == SYSTEM_MODE.MIVOLIX)
                            {
                                // MIVOLIX mode uses \mivolix\NHF_Plus as the base.
                                strImagePath = KeepingDrive.PathOn(strImagePath, "\\mivolix\\NHF_Plus");
                            }
                            else
                            {
                                // Any other mode uses \zenrotixKoki\NHF_Plus as the base.
                                strImagePath = KeepingDrive.PathOn(strImagePath, "\\zenrotixKoki\\NHF_Plus");
                            }
                        }
                        // m_obf.ChangeFolderList receives the combined path.
                        m_obf.ChangeFolderList(strImagePath);
                    }
                    // WholeData_PaperSort runs on every Order_Control change, whether or not the
                    // drive changed.
                    WholeData_PaperSort(wholeData, ref screenEvent);

                    // When a fixed keeping capacity is configured, the image sizes of held orders
                    // are totalled. Orders from both the result queue and the acquire queue are
                    // included.
                    if (CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_VImg_fixed_Keeping_Capacity.Count > 0)
                    {
                        // lstOrderID and lstDataSize are filled together below.
                        List<string> lstOrderID;
                        List<long> lstDataSize;
                        // sumOfFiexdImageFileSize is the running total in bytes.
                        long sumOfFiexdImageFileSize = 0;
                        // lstOrderID and lstDataSize come back as parallel lists: the size at
                        // index n belongs to the order at index n.
                        m_manageOrderData.SelectOrderdataImageSize(out lstOrderID, out lstDataSize);
                        // The first pass covers orders in the result queue.
                        for (int i1 = 0; i1 < wholeData.ResultAcqImage.Count; i1++)
                        {
                            // Each stored order ID is compared with the queue entry.
                            for (int i2 = 0; i2 < lstOrderID.Count; i2++)
                            {
                                // A match means this queue entry has a stored image size.
                                if (wholeData.ResultAcqImage[i1].Order_ID == lstOrderID[i2])
                                {
                                    // An order found in neither screen list counts as not held.
                                    eOpeScreenHoldOnSave holdOnSave = eOpeScreenHoldOnSave.WITHOUT_HOLDING;
                                    // The in-process list is searched first.
                                    for (int i3 = 0; i3 < m_opeScrnVal.opeScrnData.orderInProcess.Count; i3++)
                                    {
                                        // The first in-process entry with this ID supplies the
                                        // hold setting.
                                        if (m_opeScrnVal.opeScrnData.orderInProcess[i3].Order_ID == lstOrderID[i2])
                                        {
                                            // The hold setting is taken from the in-process entry.
                                            holdOnSave = m_opeScrnVal.opeScrnData.orderInProcess[i3].HoldOnSave;
                                            // The search stops at the first match.
                                            break;
                                        }
                                    }
                                    // The result list is searched second, so its hold setting wins
                                    // when the ID appears in both screen lists.
                                    for (int i3 = 0; i3 < m_opeScrnVal.opeScrnData.orderResult.Count; i3++)
                                    {
                                        // The first result entry with this ID supplies the hold
                                        // setting.
                                        if (m_opeScrnVal.opeScrnData.orderResult[i3].Order_ID == lstOrderID[i2])
                                        {
                                            // This replaces any value found in the in-process
                                            // list.
                                            holdOnSave = m_opeScrnVal.opeScrnData.orderResult[i3].HoldOnSave;
                                            // The search stops at the first match.
                                            break;
                                        }
                                    }
                                    // Only orders marked WITH_HOLDING are counted.
                                    if (holdOnSave == eOpeScreenHoldOnSave.WITH_HOLDING)
                                    {
                                        // The matching order's image size is added to the total.
                                        sumOfFiexdImageFileSize += lstDataSize[i2];
                                        // The break moves on to the next queue entry once a held
                                        // size has been added.
                                        break;
                                    }
                                }
                            }
                        }
                        // The second pass does the same lookup for orders in the acquire queue.
                        for (int i2 = 0; i2 < wholeData.acqImage.Count; i2++)
                        {
                            // Each stored order ID is compared with the queue entry.
                            for (int i3 = 0; i3 < lstOrderID.Count; i3++)
                            {
                                // A match means this queue entry has a stored image size.
                                if (wholeData.acqImage[i2].Order_ID == lstOrderID[i3])
                                {
                                    // An order found in neither screen list counts as not held.
                                    eOpeScreenHoldOnSave holdOnSave = eOpeScreenHoldOnSave.WITHOUT_HOLDING;
                                    // The in-process list is searched first.
                                    for (int i4 = 0; i4 < m_opeScrnVal.opeScrnData.orderInProcess.Count; i4++)
                                    {
                                        // The first in-process entry with this ID supplies the
                                        // hold setting.
                                        if (m_opeScrnVal.opeScrnData.orderInProcess[i4].Order_ID == lstOrderID[i3])
                                        {
                                            // The hold setting is taken from the in-process entry.
                                            holdOnSave = m_opeScrnVal.opeScrnData.orderInProcess[i4].HoldOnSave;
                                            // The search stops at the first match.
                                            break;
                                        }
                                    }
                                    // The result list is searched second, so its hold setting wins
                                    // when the ID appears in both screen lists.
                                    for (int i4 = 0; i4 < m_opeScrnVal.opeScrnData.orderResult.Count; i4++)
                                    {
                                        // The first result entry with this ID supplies the hold
                                        // setting.
                                        if (m_opeScrnVal.opeScrnData.orderResult[i4].Order_ID == lstOrderID[i3])
                                        {
                                            // This replaces any value found in the in-process
                                            // list.
                                            holdOnSave = m_opeScrnVal.opeScrnData.orderResult[i4].HoldOnSave;
                                            // The search stops at the first match.
                                            break;
                                        }
                                    }
                                    // Only orders marked WITH_HOLDING are counted.
                                    if (holdOnSave == eOpeScreenHoldOnSave.WITH_HOLDING)
                                    {
                                        // The matching order's image size is added to the total.
                                        sumOfFiexdImageFileSize += lstDataSize[i3];
                                        // The break moves on to the next queue entry once a held
                                        // size has been added.
                                        break;
                                    }
                                }
                            }
                        }

                        // Bytes are converted to MB and the configured capacity is multiplied by
                        // 1024 to get MB. Example: 3221225472 bytes is 3072 MB; a capacity of 2
                        // gives 2048 MB, so needInMB is 1024.
                        double sumInMB = sumOfFiexdImageFileSize / (double)(1024) / (double)(1024);
                        // The configured capacity is multiplied by 1024 to compare in MB.
                        double capacityInMB = CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_VImg_fixed_Keeping_Capacity[0] * (double)(1024);
                        // needInMB is the amount over the capacity. It is computed before the
                        // comparison but used only when the total is larger.
                        double needInMB = sumInMB - capacityInMB;
                        // Attention 10024 is shown only when the held total exceeds the capacity.
                        if (sumInMB > capacityInMB)
                        {
                            // ErrorList carries the total and the excess.
                            List<string> ErrorList = new List<string>();
                            // The "#.#" format shows one decimal at most and drops a leading zero,
                            // so 3072 prints as "3072MB" and 0.5 would print as ".5MB".
                            ErrorList.Add(sumInMB.ToString("#.#") + "MB");
                            // The excess is formatted the same way.
                            ErrorList.Add(needInMB.ToString("#.#") + "MB");

                            // Attention 10024 is raised with the total and the excess.
                            CtrlCommon.DispErrorAttention(10024, 0, ErrorList);
                        }
                    }
                }
                else if (tB302.m_FIPC_Body_B302.m_VChange_Content[i].m_VNode_Name[0] == "Printers_Info")
                {
                    // A Printers_Info change is passed to changePrinterName, which updates
                    // wholeData and queues screen events.
                    changePrinterName(ref wholeData, ref screenEvent);
                }
                else if (tB302.m_FIPC_Body_B302.m_VChange_Content[i].m_VNode_Name[0] == "Picture_Care_Plus" ||
                         tB302.m_FIPC_Body_B302.m_VChange_Content[i].m_VNode_Name[0] == "Surface_Correspondent_Table")
                {
                    // Builds a 3C57 message from the Picture_Care_Plus settings and sends it to
                    // IPCSERVER_RECV. The first Picture_Care_Plus entry must exist.
                    IPC_3C57 ipc3C57 = new IPC_3C57();
                    // The header message ID is set to 0x3C57.
                    ipc3C57.m_FIPC_Header.m_FMessageID = "0x3C57";
                    // The connection switch is copied from the first Picture_Care_Plus entry.
                    ipc3C57.m_FIPC_Body_3C57.m_FPicture_Care_Plus_Connection = CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus[0].m_FPCP_SW;
                    // Each surface table entry is mapped into the message.
                    for (int i2 = 0; i2 < CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus[0].m_VSurface_Correspondent_Table.Count; i2++)
                    {
                        // m_FMensitu picks which of the four surface fields gets the value. Values
                        // other than 1 to 4 are ignored, and a later entry with the same number
                        // overwrites an earlier one.
                        switch (CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus[0].m_VSurface_Correspondent_Table[i2].m_FMensitu)
                        {
                            // Value 1 fills m_FSurface_1.
                            case 1:
                                // The surface from this entry is copied into m_FSurface_1.
                                ipc3C57.m_FIPC_Body_3C57.m_FSurface_1 = CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus[0].m_VSurface_Correspondent_Table[i2].m_FSurface;
                                // Only one case runs per entry.
                                break;
                            // Value 2 fills m_FSurface_2.
                            case 2:
                                // The surface from this entry is copied into m_FSurface_2.
                                ipc3C57.m_FIPC_Body_3C57.m_FSurface_2 = CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus[0].m_VSurface_Correspondent_Table[i2].m_FSurface;
                                // Only one case runs per entry.
                                break;
                            // Value 3 fills m_FSurface_3.
                            case 3:
                                // The surface from this entry is copied into m_FSurface_3.
                                ipc3C57.m_FIPC_Body_3C57.m_FSurface_3 = CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus[0].m_VSurface_Correspondent_Table[i2].m_FSurface;
                                // Only one case runs per entry.
                                break;
                            // Value 4 fills m_FSurface_4.
                            case 4:
                                // The surface from this entry is copied into m_FSurface_4.
                                ipc3C57.m_FIPC_Body_3C57.m_FSurface_4 = CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus[0].m_VSurface_Correspondent_Table[i2].m_FSurface;
                                // Only one case runs per entry.
                                break;
                        }
                    }
                    // sbSendIPCBuff receives the serialized message.
                    byte[] sbSendIPCBuff;
                    // The message structure is serialized to bytes.
                    XmlAccess.XMLStruct2Mem(ipc3C57, out sbSendIPCBuff);
                    // The serialized XML is re-encoded from UTF-8 to Encoding.Default before
                    // sending.
                    byte[] sbEncIPC = Encoding.Convert(Encoding.UTF8, Encoding.Default, sbSendIPCBuff);
                    // The re-encoded bytes are sent as 0x3C57 to the IPC server receive module.
                    sendMessage(CRegAcc.getIpcName(eRegAcc_MODULE.IPCSERVER_RECV), 0x3C57, sbEncIPC);
                }
                else if (tB302.m_FIPC_Body_B302.m_VChange_Content[i].m_VNode_Name[0] == "EZLab_Settings")
                {
                    // The media destination flag is false only in EZLab mode without controller
                    // media mode. In every other case it is true.
                    OpeScreenMediaDestinationEvent ope = new OpeScreenMediaDestinationEvent(eOpeScrnMessage.MEDIA_DESTINATION_EVENT, (RunningMode.IsEZLabMode() && !CCommonConfigXml.IsControllerMediaMode()) ? false : true);
                    // The media destination event is queued for the screen.
                    screenEvent.Add(ope);
                    continue;
                }
                else // その他設定→全て
                {
                    // Any other node name queues a settings notice for the screen, then compares
                    // the all-printer file with the cached copy.
                    OpeScreenOrderItemChange ope = new OpeScreenOrderItemChange();
                    // The event tells the screen that order settings changed.
                    ope.messageID = eOpeScrnMessage.REPLY_ORDER_SETTING_NOTICE;
                    // The notice is added to the queued screen events.
                    screenEvent.Add(ope);

                    // 共有プリンタ一覧が変更しているかどうか調べる
                    ALLPRNXML allPrinterData;
                    // If the file cannot be read, this return leaves func_3BE3 entirely. The EZSM
                    // settings, language change, scanner display refresh and profile copy below
                    // are all skipped.
                    if (!XmlAccess.XMLFile2Struct(CRegAcc.getAllPrinterInfoPath(), out allPrinterData))
                    {
                        // The read failure is logged as a warning with the file path.
                        CCommonLog.ctrCommonLog.LogToMemory((int)CInfLog.TLogLevel.WARNING, string.Format(
                            "func_3BE3()  AllPrinterInfo Read ERR :  AllPrinterInfoPath = {0}",
                            CRegAcc.getAllPrinterInfoPath()));
                        // The return ends func_3BE3 at this point.
                        return;
                    }
                    // buf receives the file contents serialized back to bytes.
                    byte[] buf;
                    // The file contents are serialized so they can be compared as text.
                    XmlAccess.XMLStruct2Mem(allPrinterData, out buf);
                    // sar is the XML text of the file contents.
                    string sar = XmlAccess.XMLMem2String(buf);
                    // The cached data from ALLPRNXMLMan is serialized the same way.
                    ALLPRNXML tAllPrinterData = (ALLPRNXML)ALLPRNXMLMan.get();
                    // tbuf receives the cached data serialized to bytes.
                    byte[] tbuf;
                    // The cached data is turned into bytes.
                    XmlAccess.XMLStruct2Mem(tAllPrinterData, out tbuf);
                    // tsar is the XML text of the cached data.
                    string tsar = XmlAccess.XMLMem2String(tbuf);
                    // Both sides are compared as serialized XML text, and the cache is replaced
                    // only when the text differs.
                    if (String.Compare(sar, tsar) != 0)
                    {
                        // The cache is replaced with the data read from the file.
                        ALLPRNXMLMan.set(allPrinterData);
                    }
                }
            }

            #region  MNT 4C手差し(Copy元:M416)

            // In EZSM mode the server URL and shared folder are passed to m_OD4EZSM. Either one
            // falls back to an empty string when not configured.
            if (RunningMode.IsEZSMMode())
            {
                // url defaults to an empty string.
                String url = "";
                // path defaults to an empty string.
                String path = "";
                // In remote PJP mode the server URI replaces any configured EZSM URL.
                if (RemotePJP.IsRemotePJPMode())
                {
                    // RemotePJP.ServerUri is used as the URL.
                    url = RemotePJP.ServerUri;
                }
                else if (CCommonConfigXml.configXml.m_VEZSM_Settings.Count > 0)
                {
                    // Otherwise the first configured EZSM URL is used, if any.
                    if (CCommonConfigXml.configXml.m_VEZSM_Settings[0].m_VEZSM_URL.Count > 0)
                        url = CCommonConfigXml.configXml.m_VEZSM_Settings[0].m_VEZSM_URL[0];
                }

                // The folder path always comes from the configuration, whatever the remote mode.
                if (CCommonConfigXml.configXml.m_VEZSM_Settings.Count > 0)
                {
                    // The first configured EZSM folder path is used, if any.
                    if (CCommonConfigXml.configXml.m_VEZSM_Settings[0].m_VEZSM_FolderPath.Count > 0)
                        path = CCommonConfigXml.configXml.m_VEZSM_Settings[0].m_VEZSM_FolderPath[0];
                }

                // The chosen URL and folder are passed on together.
                m_OD4EZSM.SetURLAndSharedFolder(url, path);
            }

            #endregion

            // Only a System_Settings change applies the message language.
            if (IsChangeFlag)
            {
                // m_OD4Pub gets the language only when language data is present.
                if (0 < CCommonConfigXml.configXml.m_FSystem_Settings.m_VMsg_Data.Count)
                {
                    // The first message language entry is used.
                    m_OD4Pub.SetLanguage(CCommonConfigXml.configXml.m_FSystem_Settings.m_VMsg_Data[0]);
                }
            }
            // The language is also passed to m_OD4EZSM in EZSM mode or to m_OD4P otherwise, but
            // not in EZLab mode.
            if (!RunningMode.IsEZLabMode())
            {
                // This applies only when System_Settings changed.
                if (IsChangeFlag)
                {
                    // EZSM mode sends the language to m_OD4EZSM.
                    if (RunningMode.IsEZSMMode())
                    {
                        // The first message language entry is used.
                        m_OD4EZSM.ChangeLanguage(CCommonConfigXml.configXml.m_FSystem_Settings.m_VMsg_Data[0]);
                    }
                    else
                    {
                        // The non-EZSM case sends the language to m_OD4P.
                        m_OD4P.ChangeLanguage(CCommonConfigXml.configXml.m_FSystem_Settings.m_VMsg_Data[0]);
                    }
                }
            }
            // The screen is told to change language only after a System_Settings change.
            if (IsChangeFlag)
            {
                // 環境設定の変更を画面へ通知
                OpeScreenMessageOnly opeMsg = new OpeScreenMessageOnly();
                // The event carries only the CHANGE_LANGUAGE message ID.
                opeMsg.messageID = eOpeScrnMessage.CHANGE_LANGUAGE;
                // The event is added to the queued screen events.
                screenEvent.Add(opeMsg);
            }
            #endregion

            #region IPC通知→表示用画面情報を通知
            // 環境設定のインジケータ等環境設定ファイルに依存する表示情報を通知する
            sendScannerDataToScreen(ref screenEvent);
            #endregion

            // The profile folder copy runs at the end of every call that is not cut short by the
            // return above.
            CopyPrinterProfileDir();
        }
        #endregion
        /// <summary>
        /// For each printer listed in the all-printer file, looks in the backup folder
        /// PF\GENERAL\&lt;machine type&gt;. If the profile subfolder named after the printer's full
        /// serial number is missing, it copies an existing source folder there. Which source folder
        /// is used depends on whether the serial length equals m_ciMacAddrLen or
        /// m_ciEZCSerialPlusIPAddrLen. Serials of other lengths are skipped.
        /// </summary>
        private void CopyPrinterProfileDir()
        {
            // ap receives the parsed all-printer file.
            ALLPRNXML ap;
            // The all-printer file is read fresh here.
            XmlAccess.XMLFile2Struct(CRegAcc.getAllPrinterInfoPath(), out ap);
            // pi holds the printer currently being checked.
            Printers_Info pi = null;
            // Each printer entry is checked in turn.
            for (int i = 0; i < ap.m_VPrinters_Info.Count; i++)
            {
                // Printers without a machine type name are skipped.
                if (ap.m_VPrinters_Info[i].m_VMachineTypeName.Count <= 0)
                    continue;
                // The current entry is kept in pi.
                pi = ap.m_VPrinters_Info[i];
                // Printers without a serial number are skipped.
                if (pi.m_VSerialNumber.Count == 0)
                    continue;
                //シリアル番号無しの装置は対象外
                string strSN = pi.m_VSerialNumber[0];
                // The serial length selects the branch below.
                int nSN = strSN.Length;
                // The source path starts at the backup path plus \PF\GENERAL.
                string strFromPath = CRegAcc.getBackupPath() + "\\PF\\GENERAL";
                if (pi.m_VMachineTypeName.Count == 0)
                    continue;
                // The machine type name is added as a subfolder.
                strFromPath += "\\" + pi.m_VMachineTypeName[0];
                //機種名フォルダ
                if (nSN == ZENROTIX.Controller.ManageOrder.WholeStateMachine.m_ciMacAddrLen)
                {
                    // The target is the folder named after the full serial number. An existing
                    // target is never overwritten.
                    string strToPath = strFromPath + "\\" + pi.m_VSerialNumber[0];
                    //MACアドレス付シリアル番号フォルダ
                    if (Directory.Exists(strToPath))
                        continue;

                    // strSABI receives the value read back by IP.
                    string strSABI;
                    // GetSerialNumber is given the printer's first IP address.
                    GetSerialNumber(pi.m_VIPAddress[0], out strSABI);
                    // The source is the folder named after the value returned by GetSerialNumber.
                    // Nothing is copied if it does not exist.
                    string strFromPath2 = strFromPath + "\\" + strSABI;
                    //シリアル数字部分フォルダ
                    if (!Directory.Exists(strFromPath2))
                        continue;
                    // The source folder is copied to the target.
                    CopyDirectory(strFromPath2, strToPath);
                }
                else if (nSN == ZENROTIX.Controller.ManageOrder.WholeStateMachine.m_ciEZCSerialPlusIPAddrLen)
                {
                    // strFirst4 receives the value read back by IP.
                    String strFirst4;
                    // The system serial number is used when configured; otherwise an empty string
                    // takes its place.
                    String strSystemFirst4 = "";
                    if (CCommonConfigXml.configXml.m_FSystem_Settings.m_VSerialNumber.Count > 0)
                    {
                        // The first system serial number is used.
                        strSystemFirst4 = CCommonConfigXml.configXml.m_FSystem_Settings.m_VSerialNumber[0];
                    }
                    // GetSerialNumber is given the printer's first IP address.
                    GetSerialNumber(pi.m_VIPAddress[0], out strFirst4);
                    //EZC_Plus_IPフォルダ
                    string s1 = strFromPath + "\\" + strSystemFirst4 + strFirst4;
                    // s2 is the source folder.
                    string s2 = strFromPath + "\\" + strFirst4;
                    // An existing target folder is left untouched.
                    if (Directory.Exists(s1))
                        continue;
                    // Nothing is copied if the source folder does not exist.
                    if (!Directory.Exists(s2))
                        continue;
                    // The source folder is copied to the target.
                    CopyDirectory(s2, s1);
                }
            }
        }
    }
}
