/*
 * Drives the image-takeout queue held in wholeData.mediaOutImage through its per-order states,
 * restores and saves the whole-state data file, and tracks device close responses at shutdown.
 * stateMachine_MEDIA_OUTIMAGE first handles cancel, restore and reorder events in any state. Only
 * while state[2, 4] is MEDIA_OUTIMAGE_LOOP does it handle order edits, list moves and a
 * self-rearming timer loop whose phase sits in state[3, 4]. After each reorder it rebuilds order
 * and flip lists with MainControl.MakeMediaOutImageList and hands them to m_outImageCreate. The
 * closedown handlers share m_ResponceTable, clearing entries until checkResponceTableEnd reports
 * completion.
 */
using System;
using System.IO;
using System.Collections.Generic;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;

namespace ZENROTIX.Controller.ManageOrder
{
    public partial class WholeStateMachine
    {
        #region 画像取出し状態遷移
        // 画像取出し順序表
        private void stateMachine_MEDIA_OUTIMAGE(EvtMsg messageID, object inEvent, ref tWholeData wholeData)
        {
            // Cancels every active item. States other than Waiting, Cancel and Invalid are first
            // copied into oldState so that EVENT_3D30 can put them back. Example: an item in
            // ImageDataWriting ends with oldState ImageDataWriting and state Cancel.
            if (messageID == EvtMsg.EVENT_3D2F)
            {
                for (int i = 0; i < wholeData.mediaOutImage.Count; i++)
                {
                    if (wholeData.mediaOutImage[i].state != eWholeDataState.Waiting &&
                        wholeData.mediaOutImage[i].state != eWholeDataState.Cancel &&
                        wholeData.mediaOutImage[i].state != eWholeDataState.Invalid)
                    {
                        changeWholeStateMediaOutImageOrderOldState(wholeData, i, wholeData.mediaOutImage[i].state);
                        changeWholeStateMediaOutImageOrderState(wholeData, i, eWholeDataState.Cancel);
                    }
                }
            }
            else if (messageID == EvtMsg.EVENT_3D30)
            {
                // Restores oldState for each item that is not Waiting or Invalid. This includes
                // items that were already Cancel before EVENT_3D2F; their oldState was not
                // overwritten, so they return to whatever oldState they held earlier.
                for (int i = 0; i < wholeData.mediaOutImage.Count; i++)
                {
                    if (wholeData.mediaOutImage[i].state != eWholeDataState.Waiting &&
                        wholeData.mediaOutImage[i].state != eWholeDataState.Invalid)
                    {
                        changeWholeStateMediaOutImageOrderState(wholeData, i, wholeData.mediaOutImage[i].oldState);
                    }
                }
            }
            else if (messageID == EvtMsg.ORDER_STATE_CHANGE_COMPLETE)
            {
                // Only the first item with the event's Order_ID is touched, and an Invalid item is
                // left as it is.
                EventMessageOrderID eventMessageOrderID = (EventMessageOrderID)inEvent;
                for (int i = 0; i < wholeData.mediaOutImage.Count; i++)
                {
                     if (wholeData.mediaOutImage[i].Order_ID == eventMessageOrderID.Order_ID)
                     {
                         if (wholeData.mediaOutImage[i].state == eWholeDataState.Invalid)
                         {
                             break;
                         }
                         // Cancel is not saved into oldState, so an item cancelled by EVENT_3D2F
                         // keeps its pre-cancel state there for a later restore. Waiting is not
                         // saved either.
                         if (wholeData.mediaOutImage[i].state != eWholeDataState.Waiting &&
                             wholeData.mediaOutImage[i].state != eWholeDataState.Cancel)
                         {
                             changeWholeStateMediaOutImageOrderOldState(wholeData, i, wholeData.mediaOutImage[i].state);
                         }
                         // Every matching non-Invalid item ends in Waiting, whatever its previous
                         // state.
                         changeWholeStateMediaOutImageOrderState(wholeData, i, eWholeDataState.Waiting);
                        break;
                    }
                }
            }
            else if (messageID == EvtMsg.EVENT_3D2E)
            {
                // Restores the first item with this Order_ID to its oldState. This is skipped if
                // the item is Invalid, if AllStop is set, or if the order's dispenser reported a
                // distribution error while the item was in ImageDataWriting.
                EventMessageOrderID eventMessageOrderID = (EventMessageOrderID)inEvent;
                for (int i = 0; i < wholeData.mediaOutImage.Count; i++)
                {
                    if (wholeData.mediaOutImage[i].Order_ID == eventMessageOrderID.Order_ID)
                    {
                        if (wholeData.mediaOutImage[i].state == eWholeDataState.Invalid)
                        {
                            break;
                        }

                        // Under AllStop the item is set to Cancel without saving its current
                        // state, so oldState keeps the value from an earlier save.
                        if (wholeData.AllStop)
                        {
                            changeWholeStateMediaOutImageOrderState(wholeData, i, eWholeDataState.Cancel);
                            break;
                        }

                        if (wholeData.mediaOutImage[i].state == eWholeDataState.ImageDataWriting)
                        {
                            tOrderData orderData;
                            // The order's stored data is read only for this check. When the flag
                            // is set, the item stays in ImageDataWriting and only a debug line is
                            // written.
                            OrderDataAcc.LoadOrderData(eventMessageOrderID.Order_ID, out orderData);
                            if (orderData.orderData.DispenserInfo.DispenserDistributionError == true)
                            {
                                m_OrderLog.LogToMemory(Logger.DEBUG, string.Format("[MEDIA_OUTIMAGE]  DispenserDistributionError == true 変更したオーダー OrderID : {0}", eventMessageOrderID.Order_ID));
                                break;
                            }
                        }
                        changeWholeStateMediaOutImageOrderState(wholeData, i, wholeData.mediaOutImage[i].oldState);
                        break;
                    }
                }
            }
            else if (messageID == EvtMsg.EVENT_3D2B)
            {
                // [出力待例外発生]

                // 【受付ｷｭｰ】
                List<tWholeData_MEDIA_OUTIMAGE_ITEM> newMediaList = new List<tWholeData_MEDIA_OUTIMAGE_ITEM>();
                // Moves every item whose Order_ID appears in acqImage to the front, in acqImage
                // order, then appends the rest in their existing order. Example: acqImage [B, A]
                // with mediaOutImage [A, C, B] takes B (removed from index 2), then A (index 0),
                // then appends the leftover C, giving [B, A, C].
                for (int i = 0; i < wholeData.acqImage.Count; i++)
                {
                    for (int j = 0; j < wholeData.mediaOutImage.Count; j++)
                    {
                        if (wholeData.acqImage[i].Order_ID == wholeData.mediaOutImage[j].Order_ID)
                        {
                            newMediaList.Add(wholeData.mediaOutImage[j]);
                            // The removal is followed at once by break, so the shifted indexes are
                            // never read. An acqImage order with no matching item is simply
                            // skipped.
                            wholeData.mediaOutImage.RemoveAt(j);
                            break;
                        }
                    }
                }

                // 【待ち行列】
                if (wholeData.mediaOutImage.Count > 0)
                {
                    for (int j = 0; j < wholeData.mediaOutImage.Count; j++)
                    {
                        newMediaList.Add(wholeData.mediaOutImage[j]);
                    }
                }

                // The rebuilt list replaces the old one through the ref parameter. The output
                // creator then gets the new order and flip lists, so its queue follows the same
                // sequence.
                wholeData.mediaOutImage = newMediaList;
                List<string> tempOrderList; List<Boolean> tempFlipList; 
                MainControl.MakeMediaOutImageList(wholeData, out tempOrderList, out tempFlipList);
                m_outImageCreate.ChangeMediaQueue(tempOrderList, tempFlipList);
            }
            else if (state[2, 4] == eWholeState.MEDIA_OUTIMAGE_LOOP)
            {
                // ADD registers a new order and CHANGE updates the state of an existing one. Any
                // other procType is only logged.
                if (messageID == EvtMsg.REQ_MEDIA_OUTIMAND_CHANGE_ORDER)
                {
                    // オーダー情報の反映
                    EventMessageChangeOrder changeMsg = (EventMessageChangeOrder)inEvent;

                    m_OrderLog.LogToMemory(Logger.DEBUG, string.Format("[{0}]オーダーの登録・変更(MEDIA_OUTIMAGE) : procType={1} : state={2}", 
                        changeMsg.Order_No_Disp,
                        changeMsg.procType,
                        changeMsg.state));

                    switch (changeMsg.procType)
                    {
                        case EventMessageChangeOrder_procType.ADD:
                            registrationMediaOutImageState(changeMsg, ref wholeData);
                            break;

                        case EventMessageChangeOrder_procType.CHANGE:
                            changeMediaOutImageState(changeMsg.Order_ID, changeMsg.state, ref wholeData);
                            break;
                    }

                }
                else if (messageID == EvtMsg.REQ_SORT_UP_MEDIA_OUTIMAND)
                {
                    // 上へ
                    EventMessageOrderID eventMessageOrderID = (EventMessageOrderID)inEvent;
                    // With one item or none there is nothing to swap, and the output queue is not
                    // rebuilt.
                    if (wholeData.mediaOutImage.Count > 1)
                    {
                        // Starting at index 1 keeps the first item from moving up. The match swaps
                        // with its predecessor, e.g. [A, B, C] with C moved up becomes [A, C, B].
                        for (int i = 1; i < wholeData.mediaOutImage.Count; i++)
                        {
                            if (wholeData.mediaOutImage[i].Order_ID == eventMessageOrderID.Order_ID)
                            {
                                tWholeData_MEDIA_OUTIMAGE_ITEM temp = wholeData.mediaOutImage[i - 1];
                                wholeData.mediaOutImage[i - 1] = wholeData.mediaOutImage[i];
                                wholeData.mediaOutImage[i] = temp;
                                break;
                            }
                        }

                        // The queue lists are rebuilt even when no item matched and nothing moved.
                        List<string> tempOrderList; List<Boolean> tempFlipList; 
                        MainControl.MakeMediaOutImageList(wholeData, out tempOrderList, out tempFlipList);
                        m_outImageCreate.ChangeMediaQueue(tempOrderList, tempFlipList);
                    }
                }
                else if (messageID == EvtMsg.REQ_SORT_DOWN_MEDIA_OUTIMAND)
                {
                    // 下へ
                    EventMessageOrderID eventMessageOrderID = (EventMessageOrderID)inEvent;
                    if (wholeData.mediaOutImage.Count > 1)
                    {
                        // Stopping one short of the end keeps the last item from moving down. The
                        // match swaps with its successor, e.g. [A, B, C] with A moved down becomes
                        // [B, A, C].
                        for (int i = 0; i < wholeData.mediaOutImage.Count - 1; i++)
                        {
                            if (wholeData.mediaOutImage[i].Order_ID == eventMessageOrderID.Order_ID)
                            {
                                tWholeData_MEDIA_OUTIMAGE_ITEM temp = wholeData.mediaOutImage[i + 1];
                                wholeData.mediaOutImage[i + 1] = wholeData.mediaOutImage[i];
                                wholeData.mediaOutImage[i] = temp;
                                break;
                            }
                        }

                        List<string> tempOrderList; List<Boolean> tempFlipList; 
                        MainControl.MakeMediaOutImageList(wholeData, out tempOrderList, out tempFlipList);
                        m_outImageCreate.ChangeMediaQueue(tempOrderList, tempFlipList);
                    }
                }
                else if (messageID == EvtMsg.ORDER_TOP_MOVE_RESULT_IMAGE_ACQ)
                {
                    // 画像出力終了キューに移動要求
                    EventMessageOrderID eventMessageOrderID = (EventMessageOrderID)inEvent;
                    for (int i = 0; i < wholeData.mediaOutImage.Count; i++)
                    {
                        if (wholeData.mediaOutImage[i].Order_ID == eventMessageOrderID.Order_ID)
                        {
                            //画像出力終了キューに移動          
                            tWholeData_MEDIA_OUTIMAGE_ITEM item = wholeData.mediaOutImage[i];
                            // The item goes to the head of ResultMediaOutImage, so the most
                            // recently moved order is listed first.
                            wholeData.ResultMediaOutImage.Insert(0, item);
                            wholeData.mediaOutImage.RemoveAt(i);
                            break;
                        }
                    }
                }
                else if (messageID == EvtMsg.ORDER_TOP_MOVE_MEDIA_OUTIMAND)
                {
                    // 画像取出しキューに移動要求
                    EventMessageOrderID eventMessageOrderID = (EventMessageOrderID)inEvent;
                    for (int i = 0; i < wholeData.ResultMediaOutImage.Count; i++)
                    {
                        // A returned item is appended at the tail of mediaOutImage, not put back
                        // at its earlier position.
                        if (wholeData.ResultMediaOutImage[i].Order_ID == eventMessageOrderID.Order_ID)
                        {
                            //画像取出しキューに移動          
                            wholeData.mediaOutImage.Add(wholeData.ResultMediaOutImage[i]);
                            wholeData.ResultMediaOutImage.RemoveAt(i);
                            break;
                        }
                    }
                }
                else if (state[3, 4] == eWholeState.MEDIA_OUTIMAGE_LOOP_STOP)
                {
                    // 画像取出し停止時の処理
                    if (messageID == EvtMsg.EVENT_3B03)
                    {
                        // Reached only when the message is none of the order and list requests
                        // above. In the stopped phase, each EVENT_3B03 tick asks
                        // checkProcMediaOutImageOrder whether there is work and, if so, switches
                        // to the started phase.
                        if (checkProcMediaOutImageOrder(ref wholeData))
                        {
                            changeStateW(3, 4, eWholeState.MEDIA_OUTIMAGE_LOOP_START);
                        }

                        // Every EVENT_3B03 handler re-arms Timer_TIMEOUT_MEDIA_OUTIMAGE_ORDER with
                        // a fresh EVENT_3B03 and the value 1000. A branch that skipped this would
                        // end the polling loop, since nothing else in this method restarts it.
                        EventMessage meddia_outimage_msg = new EventMessage();
                        meddia_outimage_msg.MessageID = EvtMsg.EVENT_3B03;
                        m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_MEDIA_OUTIMAGE_ORDER, 1000, meddia_outimage_msg);
                    }
                    else if (messageID == EvtMsg.EVENT_3B82)
                    {
                        // EVENT_3B82 moves to the pause phase and keeps the timer running, so the
                        // loop survives the pause.
                        changeStateW(3, 4, eWholeState.MEDIA_OUTIMAGE_LOOP_PAUSE);
                        EventMessage meddia_outimage_msg = new EventMessage();
                        meddia_outimage_msg.MessageID = EvtMsg.EVENT_3B03;
                        m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_MEDIA_OUTIMAGE_ORDER, 1000, meddia_outimage_msg);
                    }
                }
                else if (state[3, 4] == eWholeState.MEDIA_OUTIMAGE_LOOP_START)
                {
                    // 画像取出し中の処理
                    if (messageID == EvtMsg.EVENT_3B03)
                    {
                        // ループの監視
                        if (checkProcessingMediaOutImageOrder(wholeData) == false)
                        {
                            // When checkProcessingMediaOutImageOrder reports no order in progress,
                            // the loop falls back to stopped. Otherwise procJudgeListReqMedia runs
                            // on this tick.
                            changeStateW(3, 4, eWholeState.MEDIA_OUTIMAGE_LOOP_STOP);
                        }
                        else
                        {
                            procJudgeListReqMedia(wholeData);
                        }

                        EventMessage meddia_outimage_msg = new EventMessage();
                        meddia_outimage_msg.MessageID = EvtMsg.EVENT_3B03;
                        m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_MEDIA_OUTIMAGE_ORDER, 1000, meddia_outimage_msg);
                    }
                    else if (messageID == EvtMsg.EVENT_3B82)
                    {
                        // Pausing from the started phase works as it does from the stopped phase,
                        // re-arming the same timer.
                        changeStateW(3, 4, eWholeState.MEDIA_OUTIMAGE_LOOP_PAUSE);

                        EventMessage meddia_outimage_msg = new EventMessage();
                        meddia_outimage_msg.MessageID = EvtMsg.EVENT_3B03;
                        m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_MEDIA_OUTIMAGE_ORDER, 1000, meddia_outimage_msg);
                    }
                }
                else if (state[3, 4] == eWholeState.MEDIA_OUTIMAGE_LOOP_PAUSE)
                {
                    // 画像取出し中一時停止
                    if (messageID == EvtMsg.EVENT_3B03)
                    {
                        // ループの監視

                        // 次のループ
                        EventMessage meddia_outimage_msg = new EventMessage();
                        // While paused, a tick does no checks and only re-arms the timer; the
                        // phase itself is not changed here.
                        meddia_outimage_msg.MessageID = EvtMsg.EVENT_3B03;
                        m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_MEDIA_OUTIMAGE_ORDER, 1000, meddia_outimage_msg);
                    }
                    else if (messageID == EvtMsg.EVENT_3B81)
                    {
                        // 要求応答の回答受け取り
                        EventMessageHDCheckAttnRes att = (EventMessageHDCheckAttnRes)inEvent;
                        // STOP leaves the state untouched, while RETRY and DISCARD both go to
                        // ChangeMediaOutImageState. Any other response does nothing.
                        switch (att.Response)
                        {
                            case eATTENTION_RESPONSE.STOP:
                                break;

                            case eATTENTION_RESPONSE.RETRY:
                                ChangeMediaOutImageState(ref wholeData);
                                break;

                            case eATTENTION_RESPONSE.DISCARD:
                                ChangeMediaOutImageState(ref wholeData);
                                break;
                        }
                    }else if (messageID == EvtMsg.TIMEOUT_WATING_RESPONCE_HD_ATTENTION)
                    {
                        // 待機状態復帰
                        ChangeMediaOutImageStateTimeOut(ref wholeData);
                   }
                    else if (messageID == EvtMsg.TIMEOUT_WATING_RESPONCE_HD_CHECK)
                    {
                        // 待機状態復帰
                        ChangeMediaOutImageStateTimeOut(ref wholeData);
                   }
               }
            }
        }
        #endregion

        #region オーダー状態遷移
        /// <summary>
        /// Rebuilds wholeData at start-up. It is created empty first, so a missing data file leaves
        /// an empty object with no printer entries. When the file exists, a backup copy takes its
        /// place, and the stored data is read through OrderDataValidityCheck only if the
        /// image-keeping drive is a fixed local drive. Display counters of acquired orders are then
        /// reset, and the printer queue is refilled from printerTbl.
        /// </summary>
        public void loadWholeData(out tWholeData wholeData, OprationScreenValue opeScrnVal, List<OpeScreenPrinter_Item> printerTbl,WholeStateMachine WSM)
        {
            wholeData = new tWholeData();

            string fileName = Path.GetFullPath(wholeStateDataPath);
            if (File.Exists(fileName))
            {
                try
                {
                    // 全体管理データの予備バックファイルがあったら
                    if (File.Exists(Path.GetFullPath(BackupWholeStateDataPath)))
                    {
                        // 出力先HDの最終ステータス情報をロードする為にWholeStateDataを削除し
                        // 全体管理データバックアップファイルを使用する
                        File.Delete(Path.GetFullPath(wholeStateDataPath));
                        // The backup is renamed over the deleted main file. The read below
                        // therefore uses the backup's content, and the backup no longer exists
                        // afterwards.
                        File.Move(Path.GetFullPath(BackupWholeStateDataPath), Path.GetFullPath(wholeStateDataPath));
                    }

                    // PosDataをIPC(W1740)にセットできるかどうかのフラグ
                    bool canSetPosDataToIpc = false;

                    // HDドライブ存在チェック
                    System.IO.DriveInfo[] drives = System.IO.DriveInfo.GetDrives();

                    // 出力先HDドライブ名取得
                    string imageKeepingDriveName = CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_VImg_Keeping_Drive[0] + System.IO.Path.DirectorySeparatorChar;

                     // 出力先HDドライブ存在チェックループ
                    for (int i = 0; i < drives.Length; i++)
                    {
                        // Drive names end with the separator, as in D:\, which is why the
                        // separator was appended to the configured letter. Only the drive name is
                        // upper-cased before the compare.
                        if (drives[i].Name.ToUpper() == imageKeepingDriveName)
                        {
                            // A matching drive that is not Fixed stops the search with the flag
                            // still false.
                            if (drives[i].DriveType != System.IO.DriveType.Fixed)
                            {
                                // ネットワークドライブならもちろんcanSetPosDataToIpc=false
                                break;
                            }
                            
                            // 固定ドライブならcanSetPosDataToIpc=true
                            // ドライブ存在なしならcanSetPosDataToIpc=false
                            canSetPosDataToIpc = true;
                            break;
                        }
                    }

                    // If the drive is absent or not fixed, the stored file is not read and
                    // wholeData stays the empty object created above.
                    if (canSetPosDataToIpc)
                    {
                        OrderDataValidityCheck(out wholeData, opeScrnVal, fileName,WSM);
                    }

                    // Printer entries from the file are discarded. The queue is rebuilt from
                    // printerTbl below, in its given order.
                    wholeData.printer.Clear();
                    for (int i = 0; i < wholeData.acqImage.Count; i++)
                    {
                        tOrderData orderData;
                        // Each acquired order's data is loaded so its counters and its JUDGE,
                        // PRINT and MEDIA values can be set to zero. The changed copy is not saved
                        // here; it only replaces the screen list entries.
                        OrderDataAcc.LoadOrderData(wholeData.acqImage[i].Order_ID, out orderData);
                        orderData.dispData.count = 0;
                        orderData.dispData.countAll = 0;

                        orderData.dispData.JUDGE.value = 0;
                        orderData.dispData.PRINT.value = 0;
                        orderData.dispData.MEDIA.value = 0;

                        // Every orderInProcess entry with the same Order_ID is replaced; there is
                        // no break after the first.
                        for (int j = 0; j < opeScrnVal.opeScrnData.orderInProcess.Count; j++)
                        {
                            if (wholeData.acqImage[i].Order_ID == opeScrnVal.opeScrnData.orderInProcess[j].Order_ID)
                            {
                                opeScrnVal.opeScrnData.orderInProcess[j] = orderData.dispData;
                            }
                        }
                    }

                    for (int i = 0; i < printerTbl.Count; i++)
                    {
                        // プリンターキューに格納
                        wholeData.printer.Add(printerTbl[i]);
                    }
                }
                catch (Exception async)
                {
                    // Any failure, including the file delete or rename, is logged with its stack
                    // trace and rethrown, so the caller receives the original exception.
                    m_OrderLog.LogToMemory(Logger.ERROR, async.Message);
                    CCommonLog.putLogStackTrace(m_OrderLog, async.StackTrace);
                    throw;
                }
            }
        }
        /// <summary>
        /// Writes the whole of wholeData as XML to the same path that loadWholeData reads.
        /// </summary>
        public void saveWholeData(tWholeData wholeData)
        {
            string fileName = Path.GetFullPath(wholeStateDataPath);
            try
            {
                XmlAccess.XMLStruct2File<tWholeData>(wholeData, fileName);
            }
            catch (Exception err)
            {
                // Errors are logged with type and stack trace and then swallowed, so a failed save
                // is not reported to the caller.
                m_OrderLog.LogToMemory(Logger.ERROR, "saveWholeData() : " + err.Message + " : " + err.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, err.StackTrace);
            }
        }

        #region closedown
        // closedown state
        // 終了時のウェイト処理で使用している、応答管理表の更新処理
        private void stateMachine_CLOSE_WAIT_RESPONSE(EvtMsg messageID, object inEvent, ref  List<Object> screenEvent, tWholeData wholeData)
        {
            // Each device close timeout clears that device's entry in m_ResponceTable. When
            // checkResponceTableEnd then reports the table done, one CloseDown_Finish message is
            // queued for the screen. Example: with only the printer 2 entry still true, printer
            // 1's timeout adds nothing, and printer 2's later timeout adds the message.
            if (messageID == EvtMsg.TIMEOUT_WATING_RESPONCE_CLOSEEQUIP_PRINTER1)
            {
                // プリンター１クローズ完了
                m_ResponceTable[(int)eGetResponceTable.INDEX_PRINTER1] = false;

                if (checkResponceTableEnd(wholeData.closeMode, wholeData))
                {
                    // クローズ完了
                    OpeScreenMessageOnly messageInfo = new OpeScreenMessageOnly();
                    messageInfo.messageID = eOpeScrnMessage.CloseDown_Finish;
                    screenEvent.Add(messageInfo);
                }
            }
            else if (messageID == EvtMsg.TIMEOUT_WATING_RESPONCE_CLOSEEQUIP_PRINTER2)
            {
                // プリンター２クローズ完了
                m_ResponceTable[(int)eGetResponceTable.INDEX_PRINTER2] = false;

                if (checkResponceTableEnd(wholeData.closeMode, wholeData))
                {
                    // クローズ完了
                    OpeScreenMessageOnly messageInfo = new OpeScreenMessageOnly();
                    messageInfo.messageID = eOpeScrnMessage.CloseDown_Finish;
                    screenEvent.Add(messageInfo);
                }
            }
            else if (messageID == EvtMsg.TIMEOUT_WATING_RESPONCE_CLOSEEQUIP_CDBURNER)
            {
                // ＣＤライター一体型プリンタークローズ完了
                m_ResponceTable[(int)eGetResponceTable.INDEX_CDBURNER] = false;

                if (checkResponceTableEnd(wholeData.closeMode, wholeData))
                {
                    // クローズ完了
                    OpeScreenMessageOnly messageInfo = new OpeScreenMessageOnly();
                    messageInfo.messageID = eOpeScrnMessage.CloseDown_Finish;
                    screenEvent.Add(messageInfo);
                }
            }
            else if (messageID == EvtMsg.TIMEOUT_WATING_RESPONCE_CLOSEEQUIP_DVDBURNER)
            {
                // ＤＶＤライタークローズ完了
                m_ResponceTable[(int)eGetResponceTable.INDEX_DVDBURNER] = false;

                if (checkResponceTableEnd(wholeData.closeMode, wholeData))
                {
                    // クローズ完了
                    OpeScreenMessageOnly messageInfo = new OpeScreenMessageOnly();
                    messageInfo.messageID = eOpeScrnMessage.CloseDown_Finish;
                    screenEvent.Add(messageInfo);
                }
            }
            else if (messageID == EvtMsg.TIMEOUT_WATING_RESPONCE_CLOSEEQUIP_LCM2)
            {
                // ＬＣＭ２クローズ完了
                m_ResponceTable[(int)eGetResponceTable.INDEX_LCM2] = false;

                if (checkResponceTableEnd(wholeData.closeMode, wholeData))
                {
                    // クローズ完了
                    OpeScreenMessageOnly messageInfo = new OpeScreenMessageOnly();
                    messageInfo.messageID = eOpeScrnMessage.CloseDown_Finish;
                    screenEvent.Add(messageInfo);
                }
            }
            else if (messageID == EvtMsg.TIMEOUT_WATING_RESPONCE_CLOSEEQUIP_COM)
            {
                // ＣＯＭクローズ完了
                m_ResponceTable[(int)eGetResponceTable.INDEX_BORQS2] = false;

                // The COM close timeout clears the BORQS2 entry, the only table entry this message
                // touches.
                if (checkResponceTableEnd(wholeData.closeMode, wholeData))
                {
                    // クローズ完了
                    OpeScreenMessageOnly messageInfo = new OpeScreenMessageOnly();
                    messageInfo.messageID = eOpeScrnMessage.CloseDown_Finish;
                    screenEvent.Add(messageInfo);
                }
            }
            else if (messageID == EvtMsg.EVENT_3BE8)
            {
                // 終了指示キャンセル
                TEventIPC ipcEvent = (TEventIPC)inEvent;
                // Exactly dataLen bytes of the IPC payload are copied out before being read as XML
                // into an IPC_B305 structure.
                Byte[] sendData = new Byte[ipcEvent.IpcData.dataLen];
                System.Buffer.BlockCopy(ipcEvent.IpcData.data, 0, sendData, 0, (int)ipcEvent.IpcData.dataLen);
                IPC_B305 b305_data;
                XmlAccess.XMLMem2Struct<IPC_B305>(sendData, out b305_data);
                m_OrderLog.LogToMemory(Logger.DEBUG, string.Format("EvtMsg.EVENT_3BE8 : Request={0}", b305_data.m_FIPC_Body_B305.m_FRequest));

                // closeMode is reset before the request check. A later completion through
                // checkResponceTableEnd therefore sends the 0 response instead of closing the
                // settings module.
                wholeData.closeMode = false;
                // Only a request value of 1 gets the immediate send3B05(3) answer.
                if (b305_data.m_FIPC_Body_B305.m_FRequest == 1)
                {
                    // 一旦応答
                    send3B05(3);
                }
            }
            else if (messageID == EvtMsg.TIMEOUT_WATING_RESPONCE)
            {
                // 全モジュール終了応答待ちタイムアウトタイミング

                // 応答管理テーブルをクリアしているので、各モジュールからの含めて、残りOFF通知が来る可能性がある

                // 応答管理テーブルクリア
                m_ResponceTable[(int)eGetResponceTable.INDEX_PRINTER1] = false;
                m_ResponceTable[(int)eGetResponceTable.INDEX_PRINTER2] = false;
                m_ResponceTable[(int)eGetResponceTable.INDEX_CDBURNER] = false;
                m_ResponceTable[(int)eGetResponceTable.INDEX_LCM2] = false;
                m_ResponceTable[(int)eGetResponceTable.INDEX_BORQS2] = false;

                // Completion runs without asking checkResponceTableEnd, and CloseDown_Finish is
                // queued unconditionally, so this timeout ends the wait whatever entries were
                // outstanding.
                checkResponceTableEnd_Sub1(wholeData.closeMode, wholeData);

                // クローズ完了
                OpeScreenMessageOnly messageInfo = new OpeScreenMessageOnly();
                messageInfo.messageID = eOpeScrnMessage.CloseDown_Finish;
               screenEvent.Add(messageInfo);
            }
        }

        // 終了完了処理へ
        //（応答管理表がすべてfalseであれば true）
        private Boolean checkResponceTableEnd(Boolean closeMode, tWholeData wholeData)
        {
            // Returns true only when the printer 1, printer 2, CD burner, BORQS2 and LCM2 entries
            // are all false. It runs checkResponceTableEnd_Sub1 each time it returns true, so a
            // repeat call after completion repeats that work.
            if (m_ResponceTable[(int)eGetResponceTable.INDEX_PRINTER1] == false &&
                m_ResponceTable[(int)eGetResponceTable.INDEX_PRINTER2] == false &&
                m_ResponceTable[(int)eGetResponceTable.INDEX_CDBURNER] == false &&
                m_ResponceTable[(int)eGetResponceTable.INDEX_BORQS2] == false &&
                m_ResponceTable[(int)eGetResponceTable.INDEX_LCM2] == false)
            {
                checkResponceTableEnd_Sub1(closeMode,wholeData);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Whether the settings process is closed depends on wholeData.closeMode, while whether a
        /// response is sent depends on the closeMode argument; the callers here pass
        /// wholeData.closeMode for both. With it true, the process window is asked to close and no
        /// response is sent. With it false, only send3B05(0) runs.
        /// </summary>
        private void checkResponceTableEnd_Sub1(Boolean closeMode, tWholeData wholeData)
        {
            try
            {
                // 設定モジュールプロセスが起ち上がっていたら終了させる
                // （ＰＣ強制終了のタイミングによって、プロセスが残ったりするため、念のため）
                if (wholeData.closeMode == true && m_settingModuleProc != null && !m_settingModuleProc.HasExited)
                {
                    // CloseMainWindow only asks the process to close its main window; this method
                    // does not wait for the process to exit.
                    m_settingModuleProc.CloseMainWindow();
                }
                if (closeMode == false)
                {
                    // 応答返す
                    send3B05(0);
                }
            }
            catch (Exception async)
            {
                // Exceptions are logged at DEBUG level and the log is flushed with FileOut, then
                // dropped. Callers such as checkResponceTableEnd still report the close as
                // finished.
                m_OrderLog.LogToMemory(Logger.DEBUG, "checkResponceTableEnd() Exception : " + async.Message + " : " + async.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, async.StackTrace);
                m_OrderLog.FileOut();
            }
        }
        #endregion closedown

        #endregion オーダー状態遷移
    }
}
