/*
 * Event handlers for the order controller's whole-state machine: recovering from a disk-space
 * stop, running the shutdown-confirmation exchange, launching the settings module, and answering
 * monitor and film-count IPC requests. Most handlers take an incoming TEventIPC, copy its payload,
 * decode it with XmlAccess.XMLMem2Struct, then build a reply struct and encode it with
 * XMLStruct2Mem for sendIpcMessage or sendMessage. Shutdown runs as a chain: a 3BE8 request or the
 * quit dialog sends 3C04, arms the RECEIVE_C304 timer and changes state. Later, the 3D10 handler
 * prunes and temp-stops every order and queues the backend-processing event that the 3D09 handler
 * turns into 3C02 or a general end request. The handlers share state through wholeData, the
 * commonGlobal flags, m_Timer, m_Queue and the state table written by changeStateW.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.ManageOrder;
using ZENROTIX.Controller.OperationScreen;
using ZENROTIX.OutImageCreate;
using ZENROTIX.COMMON.LOG;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.VisualBasic;

namespace ZENROTIX.Controller.ManageOrder
{
    public partial class WholeStateMachine
    {
		#region イベント処理ルーチン
		// ##################################################################################################
		//  以下イベント処理ルーチン定義
		// ##################################################################################################

        #region ＨＤ管理

        /// <summary>
        ///  ＨＤ管理タイムアウト処理
        /// </summary>
        /// <param name="wholeData"></param>
        private void ACQUIRE_IMAGE_MANAGEMENT_CMD_RESPONSE__TIMEOUT_HD_MANAGEMENT_10SECOND(ref tWholeData wholeData)
        {
            // Any exception in the recovery scan is caught and only logged, so a fault here never
            // stops the event loop. It also means the monitoring timer is not re-armed on that
            // path.
            try
            {
                // The HD-check attention flag is cleared at entry and again after recovery, so the
                // next disk-full check can show its dialog again.
                commonGlobal.ErrAttnHDCheckSemaphoreDispFlg = false;

                // ＨＤチェック画像取得時の成功応答判定
                for (int i = 0; i < wholeData.acqImage.Count; i++)
                {
                    // Each acquired image's order is loaded by its Order_ID. If the load fails,
                    // that entry is skipped without logging.
                    tOrderData orderData;
                    if (OrderDataAcc.LoadOrderData(wholeData.acqImage[i].Order_ID, out orderData))
                    {
                        // Only orders marked as stopped by the disk check are considered. All
                        // other orders pass through the loop untouched.
                        if (orderData.orderData.diskManagement.IsErrOrder)
                        {
                            // 容量確認
                            string path = CRegAcc.getInstallPath();
                            // The drive is the text before the first backslash of the install
                            // path. For example, "D:\App\bin" splits into "D:", "App", "bin", and
                            // element 0 is "D:".
                            string drv = path.Split(new char[] { '\\' })[0];
                            DriveInfo driveinfo;
                            string strDriveFreeInfo = string.Empty;
                            // If free space on that drive is still not large enough, the timer is
                            // re-armed for 1000 ms, so this handler runs again about once a second
                            // until space is recovered.
                            if (!MainControl.IsDrvFSpaceLarge(drv, out driveinfo, ref strDriveFreeInfo))
                            {
                                // 容量不足 → 監視タイマ再起動
                                EventMessage eventMsg2 = new EventMessage();
                                eventMsg2.MessageID = EvtMsg.TIMEOUT_HD_MANAGEMENT_10SECOND;
                                m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_HD_MANAGEMENT_10SECOND, 1000, eventMsg2);
                            }
                            else
                            {
                                // アプリケーション継続 再取り込みユーザ通知へ								
                                IPC_1002 send1002 = new IPC_1002();
								// Builds the 0x1002 notice for the error-attention launcher. Its
								// only body item is the path of an error-attention XML file.
								send1002.m_FIPC_Header.m_FMessageID = "0x1002";
                                send1002.m_FIPC_Body_1002.m_FTalmevexXMLVersion = 1;

                                // Path.GetFullPath resolves "..\tmp" against the process's current
                                // working directory, not the install path read above.
                                send1002.m_FIPC_Body_1002.m_VXMLFilePath.Add(Path.GetFullPath("..\\tmp\\ErrAttn_10020_0.xml"));

                                byte[] commData;
                                XmlAccess.XMLStruct2Mem(send1002, out commData);
                                // The encoded XML is copied into a buffer one byte longer and
                                // ended with a zero byte. For example, a 120-byte document is sent
                                // as 121 bytes with byte 120 set to 0x00.
                                byte[] commData2 = new byte[commData.Length + 1];
                                Buffer.BlockCopy(commData, 0, commData2, 0, commData.Length);
                                commData2[commData.Length] = 0x00;

                                // Pausing is lifted before the saved requests are requeued, so
                                // image creation can take them as soon as they are dequeued.
                                wholeData.bCheckHDPause = false;
                                m_outImageCreate.UnPause();

                                // A send failure is logged at level 0 only. Unpausing and
                                // requeueing still go ahead.
                                if (!sendIpcMessage(commData2, 0x1002, CRegAcc.getIpcName(eRegAcc_MODULE.ERR_ATTN_LAUNCHER)))
                                {
                                    m_OrderLog.LogToMemory(0, "[HD_MANAGEMENT]  TIMEOUT_HD_MANAGEMENT_10SECOND  ◆◆◆ ERROR ◆◆◆  Send0x1002()  SendIpcMessage() = false  0x1002");
                                }

                                // 停止直前のＸＭＬ要求を再送する
                                if( orderData.orderData.diskManagement.AcquireMesInfo.Count > 0 )
                                {
                                    // The events saved when the order was stopped are put back on
                                    // the queue in their stored order. This re-issues the XML
                                    // requests that were in flight before the stop.
                                    m_OrderLog.LogToMemory(3, "[HD_MANAGEMENT]  CALL ReStartProc()  EnqueueEvent");
                                    for (int j = 0; j < orderData.orderData.diskManagement.AcquireMesInfo.Count; j++ )
                                    {
                                        m_Queue.EnqueueEvent(orderData.orderData.diskManagement.AcquireMesInfo[j]);
                                    }
                                }

                                // The recovered order's error mark is cleared and the attention
                                // flag reset.
                                orderData.orderData.diskManagement.IsErrOrder = false;
                                commonGlobal.ErrAttnHDCheckSemaphoreDispFlg = false;
                                // The loop ends after the first order that recovers, so one
                                // timeout restores at most one stopped order.
                                break;
                            }
                            
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                m_OrderLog.LogToMemory(0, "[HD_MANAGEMENT]  ACQUIRE_IMAGE_MANAGEMENT_CMD_RESPONSE__TIMEOUT_HD_MANAGEMENT_10SECOND()  Exception ");
                m_OrderLog.LogToMemory(0, "MESSAGE : " + exp.Message);
                m_OrderLog.LogToMemory(0, "Type : " + exp.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, exp.StackTrace);
            }
        }

        #endregion ＨＤ管理

        #region 終了処理

        /// <summary>
        /// 終了確認中　バックエンド処理完了通知イベント処理
        /// </summary>
        /// <param name="wholeData">実行中チケット情報</param>
        /// <param name="screenEvent">オペレーション画面通知要求を格納するリスト</param>
        private void CLOSE_CONFIRMATION_ORDER_PROCESS_BACKEND_PROCESSING__EVENT_3D09(
            tWholeData wholeData, List<object> screenEvent)
        {
            // closeMode is set to true by the quit-dialog handler when result 1 is chosen. In that
            // case the helper is sent 3C02 with the backup path instead of the general end
            // request.
            if (wholeData.closeMode == true)
            {
                m_OrderLog.LogToMemory(3, "Zenrotix Helper にコントローラ終了通知 ( 0x3C02 ) を送信する");
                string path = GetBackupPath();
                send3C02(wholeData, path);
            }
            else
            {
                // Without closeMode, the shared end-request routine shuts down threads and the
                // screen directly.
                CLOSE_CONFIRMATION__EVENT_END_RESUEST(screenEvent);
            }
        }

        /// <summary>
        /// 終了要求出力共通
        /// </summary>
        /// <param name="screenEvent"></param>
        private void CLOSE_CONFIRMATION__EVENT_END_RESUEST(List<object> screenEvent)
        {
            // 各スレッド、入力コントローラ、オペレーション画面に終了要求を送信する
            m_OrderLog.LogToMemory(3, "各スレッド、入力コントローラー、PRM に対して終了要求を行う");
            // The print-media thread is ended first. A 180000 ms (3 minute) watchdog is then
            // started, and its TIMEOUT_END_CONTROLLER event fires if the modules do not finish
            // ending in time.
            endPrintMediaThread();
            EventMessage eventMsg = new EventMessage();
            eventMsg.MessageID = EvtMsg.TIMEOUT_END_CONTROLLER;
            m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_END_CONTROLLER, 180000, eventMsg);		// 通常終了の待ち時間を3分に伸ばす

            // The end-system message is only added to screenEvent here. The caller is responsible
            // for delivering it to the operation screen.
            OpeScreenMessageOnly scrnmsg = new OpeScreenMessageOnly();
            scrnmsg.messageID = eOpeScrnMessage.TALMEVEX_OPESCRN_END_SYSTEM;
            screenEvent.Add(scrnmsg);

            // Two state slots change: slot (0,0) becomes CLOSE and slot (1,0) becomes
            // CLOSE_WAIT_RESPONSE, which is the state that waits for the modules' end responses.
            changeStateW(0, 0, eWholeState.CLOSE);
            changeStateW(1, 0, eWholeState.CLOSE_WAIT_RESPONSE);
        }
        /// <summary>
        /// Handles a 3BE8 request while close confirmation is active. Only Request == 1 is acted
        /// on: it sends 3C04 with end mode 1, arms the C304 watch timer and moves to
        /// CLOSE_CONFIRMATION_WAIT_C304_START. Any other value is only logged.
        /// </summary>
        private void CLOSE_CONFIRMATION__EVENT_3BE8(object inEvent, tWholeData wholeData)
        {
            // The system-stopped event is set before the request is decoded, so running work is
            // told to stop whatever Request turns out to be.
            commonGlobal.m_systemStoppedEvent.Set();		// 実行中の処理を停止

            TEventIPC event3BE8 = (TEventIPC)inEvent;
            byte[] commData;
            // Exactly dataLen bytes are copied out of the IPC buffer, so any extra capacity in
            // data is not passed to the XML decoder.
            commData = new byte[event3BE8.IpcData.dataLen];
            Buffer.BlockCopy(event3BE8.IpcData.data, 0, commData, 0, (int)event3BE8.IpcData.dataLen);
            wholeData.closeMode = false;												// 自状態変数の状態を退避(終了確認フレーム用)

            IPC_B305 recv3BE8;
            // The payload is decoded as the B305 structure, and its m_FRequest field selects the
            // action below.
            XmlAccess.XMLMem2Struct(commData, out recv3BE8);

            m_OrderLog.LogToMemory(3,
                string.Format("CLOSE_CONFIRMATION__EVENT_3BE8() : Request={0}", recv3BE8.m_FIPC_Body_B305.m_FRequest));

            if (recv3BE8.m_FIPC_Body_B305.m_FRequest == 1)
            {
                // Zenrotix Helper に終了要求を送信する
                send3C04(1);

                // タイマ開始(監視時間は config.xml）
                EventMessage eventMsg = new EventMessage();
                eventMsg.MessageID = EvtMsg.RECEIVE_C304;
                // The watch time comes from ReceiveModuleWatch in the controller config, cast to
                // int milliseconds. If no C304 arrives first, RECEIVE_C304 is raised when the
                // timer expires.
                m_Timer.TimerStart(eTimerNumber.Timer_RECEIVE_C304, (int)CCommonCtrlConfig.contConfig.TimeOut.ReceiveModuleWatch, eventMsg);

                // 終了応答待ち（終了抑止あり）へ遷移
                changeStateW(2, 10, eWholeState.CLOSE_CONFIRMATION_WAIT_C304_START);
            }
        }
        /// <summary>
        /// Prepares all orders for shutdown in three passes. It deletes orders that have not ended,
        /// deletes orders whose film acquire items are still NOTCHECKED, temp-stops whatever
        /// remains, then queues the backend-processing event.
        /// </summary>
        private tWholeData CLOSET_CONFIRMATION_ALL_STOP_PROCESSING__EVENT_3D10(tWholeData wholeData)
        {
            m_OrderLog.LogToMemory(3, "CLOSET_CONFIRMATION_ALL_STOP_PROCESSING__EVENT_3D10() 0");

            // 終了していないチケットがあるか
            bool bWhile = true;
            // After each deletion the scan restarts from index 0, so it never continues with
            // indexes from before the call changed wholeData. The loop ends only when a full scan
            // finds no entry whose state differs from _ended.
            while (bWhile)
            {
                bWhile = false;
                for (int i = 0; i < wholeData.acqImage.Count; i++)
                {
                    // 状態が終了以外で終わっているか？
                    if (wholeData.acqImage[i].state != eWholeDataState._ended)
                    {
                        bWhile = true;
                        // ＯＲＤＥＲＤＡＴＡを削除
                        string strOrder = wholeData.acqImage[i].Order_ID;
                        deleteUnaquireOrderData(ref wholeData, strOrder, false);
                        break;
                    }
                }
            }
            m_OrderLog.LogToMemory(3, "CLOSET_CONFIRMATION_ALL_STOP_PROCESSING__EVENT_3D10() 1");

            // 訂正要求はあるか
            bWhile = true;
            // The second pass reloads each remaining order. It deletes the first one that has any
            // FILM acquire item with status NOTCHECKED, then rescans from the start in the same
            // way as the first pass.
            while (bWhile)
            {
                bWhile = false;
                for (int i = 0; i < wholeData.acqImage.Count; i++)
                {
                    // ＯＲＤＥＲＤＡＴＡ訂正あり読み込み
                    tOrderData correctOrder;
                    OrderDataAcc.LoadOrderData(wholeData.acqImage[i].Order_ID, out correctOrder);
                    bool bCorrectFilmStatus = false;
                    // 訂正フィルム数分ループ
                    for (int iMedCorrect = 0; iMedCorrect < correctOrder.acquireTbl.Count; iMedCorrect++)
                    {
                        // 訂正がフィルムなら
                        if (correctOrder.acquireTbl[iMedCorrect].media == eAcquireItemMedia.FILM)
                        {
                            // フィルム取込要求明細数分ループ
                            for (int iItmCorrect = 0; iItmCorrect < correctOrder.acquireTbl[iMedCorrect].item.Count; iItmCorrect++)
                            {
                                // 「未転送」ならフラグを立てる
                                if (correctOrder.acquireTbl[iMedCorrect].item[iItmCorrect].filmImageStatus == eAcquireFilmImageStatus.NOTCHECKED)
                                {
                                    // This break leaves only the item loop, but the flag is
                                    // already set, so the order is still deleted after the media
                                    // loop finishes.
                                    bCorrectFilmStatus = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (bCorrectFilmStatus)
                    {
                        // 訂正フィルムが未検査なら注文削除
                        deleteUnaquireOrderData(ref wholeData, wholeData.acqImage[i].Order_ID, false);

                        bWhile = true;
                        break;
                    }
                }
            }
            m_OrderLog.LogToMemory(3, "CLOSET_CONFIRMATION_ALL_STOP_PROCESSING__EVENT_3D10() 2");

            // 各チケットを仮停止
            for (int i = 0; i < wholeData.acqImage.Count; i++)
            {
                // Every order left after both passes is temp-stopped, with TMPE_STOP as the status
                // shown on the operation screen.
                ProcOrderTempStop(ref wholeData, wholeData.acqImage[i].Order_ID, eOpeScreenOrderStatus.TMPE_STOP);		// 仮停止中
            }
            m_OrderLog.LogToMemory(3, "CLOSET_CONFIRMATION_ALL_STOP_PROCESSING__EVENT_3D10() 3");

            // The state changes before the event is queued, so when
            // ORDER_PROCESS_BACKEND_PROCESSING is dequeued later the machine is already in the
            // backend-processing close state.
            changeStateW(2, 10, eWholeState.CLOSE_CONFIRMATION_ORDER_PROCESS_BACKEND_PROCESSING);

            // すべてのチケットの仮停止処理が終わったとき、バックエンド処理完了通知を送信する
            EventMessageOrderID event3D09 = new EventMessageOrderID();
            event3D09.MessageID = EvtMsg.ORDER_PROCESS_BACKEND_PROCESSING;
            m_Queue.EnqueueEvent(event3D09);

            // wholeData is taken by value here and is not a ref parameter, so the updated copy is
            // returned for the caller to keep.
            return wholeData;
        }
        /// <summary>
        /// This is the waiting-state version of the 3BE8 handler. Here Request == 0 is the case
        /// acted on: it sends 3C04 with end mode 0, arms the C304 timer and moves to
        /// CLOSE_CONFIRMATION_WAIT_C304_STOP_1.
        /// </summary>
        private void CLOSE_CONFIRMATION_WAIT__EVENT_3BE8(object inEvent, tWholeData wholeData, List<object> screenEvent)
        {
            commonGlobal.m_systemStoppedEvent.Set();		// 実行中の処理を停止

            TEventIPC event3BE8 = (TEventIPC)inEvent;
            byte[] commData;
            commData = new byte[event3BE8.IpcData.dataLen];
            // closeMode is cleared before the payload is copied. The two steps do not depend on
            // each other.
            wholeData.closeMode = false;												// 自状態変数の状態を退避(終了確認フレーム用)
            Buffer.BlockCopy(event3BE8.IpcData.data, 0, commData, 0, (int)event3BE8.IpcData.dataLen);

            IPC_B305 recv3BE8;
            XmlAccess.XMLMem2Struct(commData, out recv3BE8);

            // 3B05通知コード（終了できる 3B05h = 0）
            m_OrderLog.LogToMemory(3,
                string.Format("CLOSE_CONFIRMATION_WAIT__EVENT_3BE8() : Request={0}", recv3BE8.m_FIPC_Body_B305.m_FRequest));

            if (recv3BE8.m_FIPC_Body_B305.m_FRequest == 0)
            {
                // End mode 0 is also stored in commonGlobal.State_3C04 by send3C04.
                send3C04(0);

                // タイマ開始(監視時間は config.xml）
                EventMessage eventMsg = new EventMessage();
                eventMsg.MessageID = EvtMsg.RECEIVE_C304;
                m_Timer.TimerStart(eTimerNumber.Timer_RECEIVE_C304, (int)CCommonCtrlConfig.contConfig.TimeOut.ReceiveModuleWatch, eventMsg);

                // 終了応答待ち（終了抑止なし）へ遷移
                changeStateW(2, 10, eWholeState.CLOSE_CONFIRMATION_WAIT_C304_STOP_1);
            }
        }
        /// <summary>
        /// 終了抑止中のメディアチェックキータイムアウト処理
        /// </summary>
        /// <param name="screenEvent"></param>
        private void CLOSE_CONFIRMATION__TIMEOUT_MEDIA_CHECK_HARDKEY(List<object> screenEvent)
        {
            // ハードキー使用チェック
            if ((CRegAcc.IsActivate() == false) && (talmevexCore2_CheckHeadKey(0, 500, 7) != 0))
            {
                // This branch runs when the product is not activated and the hard-key check
                // returns nonzero. The display flag keeps a second warning from opening while one
                // is already shown.
                if (commonGlobal.ErrAttn15001SemaphoreDispFlg == false)
                {
                    // ＫＥＹ検出警告表示
                    CtrlCommon.DispErrorAttention(15001u, 1u);
                    // The flag is raised, then WaitOne blocks this handler until the attention
                    // dialog's semaphore is released. The flag is dropped once the wait ends.
                    commonGlobal.ErrAttn15001SemaphoreDispFlg = true;
                    commonGlobal.ErrAttn15001Semaphore.WaitOne();
                    commonGlobal.ErrAttn15001SemaphoreDispFlg = false;

                    // ハードキー使用チェック
                    if ((CRegAcc.IsActivate() == false) && (talmevexCore2_CheckHeadKey(0, 500, 7) != 0))
                    {
                        // いいえを押したとき全体停止にしたとき
                        OpeScreenMessageStopAll scrnmsg = new OpeScreenMessageStopAll();
                        // If the key is still missing after the dialog, a stop-all message is
                        // queued. No timer is re-armed on this path, so key monitoring ends here.
                        m_OrderLog.LogToMemory(3, "USBハードキー検出不能全体停止要求通知送信");
                        screenEvent.Add(scrnmsg);
                    }
                    else
                    {
                        // はいを選択した時のリトライ
                        OpeScreenMessageOnly scrnmsg = new OpeScreenMessageOnly();
                        // When the key is found on recheck, a restart-system message is queued and
                        // the check timer is re-armed.
                        scrnmsg.messageID = eOpeScrnMessage.RRY_START_SYSTEM;
                        m_OrderLog.LogToMemory(3, "USBハードキー検出全体開始要求通知送信");
                        screenEvent.Add(scrnmsg);

                        EventMessage eventMsg = new EventMessage();
                        eventMsg.MessageID = EvtMsg.TIMEOUT_MEDIA_CHECK_HARDKEY;
                        // The recheck interval comes from IntervalOfUsbHardwareKeyUndetection in
                        // the config's Debug section.
                        m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_MEDIA_CHECK_HARDKEY, (int)CCommonCtrlConfig.contConfig.Debug.IntervalOfUsbHardwareKeyUndetection, eventMsg);
                    }
                }
            }
            else
            {
                // ハードキー監視タイマ起動
                EventMessage eventMsg = new EventMessage();
                // On a normal check, the timer is simply re-armed, so this handler keeps polling
                // for the hard key.
                eventMsg.MessageID = EvtMsg.TIMEOUT_MEDIA_CHECK_HARDKEY;
                m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_MEDIA_CHECK_HARDKEY, (int)CCommonCtrlConfig.contConfig.Debug.IntervalOfUsbHardwareKeyUndetection, eventMsg);
            }
        }
        /// <summary>
        /// 終了要求応答処理
        /// </summary>
        /// <param name="inEvent"></param>
        /// <param name="wholeData"></param>
        /// <param name="screenEvent"></param>
        private void CLOSE_CONFIRMATION__EVENT_RESULT_QUIT_DIALOG(object inEvent, tWholeData wholeData, List<object> screenEvent)
        {
            // Result 1 starts the restart/shutdown path. Every other result counts as cancel.
            EventMessageResult eventMsgResult = (EventMessageResult)inEvent;
            switch (eventMsgResult.Result)
            {
                case 1:		// 再起動などが押されたとき
                    // Zenrotix Helper に終了通知 0x3c04 を送信する
                    send3C04(0);
                    // 終了抑止モードのON，データチェックフラグのON，画像入出力３モジュールの終了モードを退避しておく
                    wholeData.closeMode = true;
                    // The end mode and defrag choice from the dialog are kept in wholeData for
                    // later shutdown steps.
                    wholeData.End_Mode = eventMsgResult.End_Mode;
                    wholeData.Defrag_Mode = eventMsgResult.Defrag;

                    // タイマ開始(監視時間は config.xml）
                    EventMessage eventMsg = new EventMessage();
                    eventMsg.MessageID = EvtMsg.RECEIVE_C304;
                    // The same C304 watch timer and config timeout are used as in the 3BE8
                    // handlers.
                    m_Timer.TimerStart(eTimerNumber.Timer_RECEIVE_C304, (int)CCommonCtrlConfig.contConfig.TimeOut.ReceiveModuleWatch, eventMsg);

                    // 終了応答待ち（終了抑止）へ遷移
                    changeStateW(2, 10, eWholeState.CLOSE_CONFIRMATION_WAIT_C304_STOP_2);

                    // 全ハードウェアスイッチを見えないようにする（全体開始中の誤操作防止）
                    SwitcherIcon.Reset();
                    break;
                default:	// 閉じるが押されたとき「いいえ押下」
                    // Cancel returns the machine to CLOSE_CONFIRMATION_WAIT without sending
                    // anything.
                    changeStateW(2, 10, eWholeState.CLOSE_CONFIRMATION_WAIT);
                    break;
            }
        }

        /// <summary>
        /// 終了通知[3C04H]送信
        /// </summary>
        /// <param name="End_Mode">終了モード</param>
        private void send3C04(uint End_Mode)
        {
            // The end mode is recorded in the shared commonGlobal.State_3C04 before the message is
            // built, so other code can read which mode was last sent.
            commonGlobal.State_3C04 = End_Mode;

            IPC_3C04 send3C04Data = new IPC_3C04();
            send3C04Data.m_FIPC_Header.m_FMessageID = "0x3c04";
            send3C04Data.m_FIPC_Body_3C04.m_FTalmevexXMLVersion = 1;
            send3C04Data.m_FIPC_Body_3C04.m_FEnd_Mode = End_Mode;

            byte[] commData;
            XmlAccess.XMLStruct2Mem(send3C04Data, out commData);
            // A trailing zero byte is appended, as in the 0x1002 send, before the message goes to
            // the helper's IPC name.
            byte[] commData2 = new byte[commData.Length + 1];
            Buffer.BlockCopy(commData, 0, commData2, 0, commData.Length);
            commData2[commData.Length] = 0x00;

            // The result of sendIpcMessage is not checked here.
            sendIpcMessage(commData2, 0x3C04, CRegAcc.getIpcName(eRegAcc_MODULE.ZENROTIX_HELPER));
        }

        /// <summary>
        /// 終了応答[3B05H]送信
        /// </summary>
        /// <param name="pResult">応答結果</param>
        private void send3B05(uint pResult)
        {
            // Builds the 3B05 end response with the given result and sends it, zero-terminated, to
            // the main setup module's IPC name.
            IPC_3B05 send3B05Data = new IPC_3B05();
            send3B05Data.m_FIPC_Header.m_FMessageID = "0x3b05";
            send3B05Data.m_FIPC_Body_3B05.m_FTalmevexXMLVersion = 1;
            send3B05Data.m_FIPC_Body_3B05.m_FResult = pResult;

            byte[] commData;
            XmlAccess.XMLStruct2Mem(send3B05Data, out commData);
            byte[] commData2 = new byte[commData.Length + 1];
            Buffer.BlockCopy(commData, 0, commData2, 0, commData.Length);
            commData2[commData.Length] = 0x00;

            sendIpcMessage(commData2, 0x3B05, CRegAcc.getIpcName(eRegAcc_MODULE.MAIN_SETUP));
        }

        /// <summary>
        /// フィルム現像集計データ取得応答
        /// </summary>
        /// <param name="inEvent">IPC通信イベントクラス</param>
        private void func_3804(object inEvent)
        {
            // Stops the 3804H response timer, the same timer func_B30Dtimeout stops before it
            // sends its error reply.
            m_Timer.TimerStop(eTimerNumber.Timer_TIMEOUT_IPC_3804H);

            TEventIPC event3804 = (TEventIPC)inEvent;
            byte[] commData;
            commData = new byte[event3804.IpcData.dataLen];
            Buffer.BlockCopy(event3804.IpcData.data, 0, commData, 0, (int)event3804.IpcData.dataLen);

            IPC_3804 recv3804;
            XmlAccess.XMLMem2Struct(commData, out recv3804);

            m_OrderLog.LogToMemory(2, "フィルム現像集計データ取得応答[3804H]受信");


            // B30DH応答値判定　この時点で応答値の正常、異常は判定されていない
            bool bSendResult = false;
            bSendResult = true;

            if (bSendResult)
            {
                // 成功応答  
                IPC_B30D send3804H = new IPC_B30D();
                // The received 3804 data is relayed to the main setup module as a B30D message.
                send3804H.m_FIPC_Header.m_FMessageID = "0xB30D";
                send3804H.m_FIPC_Body_B30D.m_FTalmevexXMLVersion = 1;
                // If the result vector is empty, 1 is sent. This is the same value
                // func_B30Dtimeout sends as its error result.
                if (0 < recv3804.m_FIPC_Body_3804.m_VResult.Count)
                    send3804H.m_FIPC_Body_B30D.m_VResult.Add(recv3804.m_FIPC_Body_3804.m_VResult[0]); // uint
                else
                    send3804H.m_FIPC_Body_B30D.m_VResult.Add(1); // 異常（このパスは使わないはず）
                // Each daily and total film count is copied only if the received vector has an
                // entry, and only its first element is taken. Empty vectors stay empty in the
                // reply.
                if (0 < recv3804.m_FIPC_Body_3804.m_VDailyFilm_135_12Koma.Count)
                    send3804H.m_FIPC_Body_B30D.m_VDailyFilm_135_12Koma.Add(recv3804.m_FIPC_Body_3804.m_VDailyFilm_135_12Koma[0]);
                if (0 < recv3804.m_FIPC_Body_3804.m_VDailyFilm_135_18Koma.Count)
                    send3804H.m_FIPC_Body_B30D.m_VDailyFilm_135_18Koma.Add(recv3804.m_FIPC_Body_3804.m_VDailyFilm_135_18Koma[0]);
                if (0 < recv3804.m_FIPC_Body_3804.m_VDailyFilm_135_24Koma.Count)
                    send3804H.m_FIPC_Body_B30D.m_VDailyFilm_135_24Koma.Add(recv3804.m_FIPC_Body_3804.m_VDailyFilm_135_24Koma[0]);
                if (0 < recv3804.m_FIPC_Body_3804.m_VDailyFilm_135_36Koma.Count)
                    send3804H.m_FIPC_Body_B30D.m_VDailyFilm_135_36Koma.Add(recv3804.m_FIPC_Body_3804.m_VDailyFilm_135_36Koma[0]);
                if (0 < recv3804.m_FIPC_Body_3804.m_VDailyFilm_240_15Koma.Count)
                    send3804H.m_FIPC_Body_B30D.m_VDailyFilm_240_15Koma.Add(recv3804.m_FIPC_Body_3804.m_VDailyFilm_240_15Koma[0]);
                if (0 < recv3804.m_FIPC_Body_3804.m_VDailyFilm_240_25Koma.Count)
                    send3804H.m_FIPC_Body_B30D.m_VDailyFilm_240_25Koma.Add(recv3804.m_FIPC_Body_3804.m_VDailyFilm_240_25Koma[0]);
                if (0 < recv3804.m_FIPC_Body_3804.m_VDailyFilm_240_40Koma.Count)
                    send3804H.m_FIPC_Body_B30D.m_VDailyFilm_240_40Koma.Add(recv3804.m_FIPC_Body_3804.m_VDailyFilm_240_40Koma[0]);
                if (0 < recv3804.m_FIPC_Body_3804.m_VDailyFilm_110_12Koma.Count)
                    send3804H.m_FIPC_Body_B30D.m_VDailyFilm_110_12Koma.Add(recv3804.m_FIPC_Body_3804.m_VDailyFilm_110_12Koma[0]);
                if (0 < recv3804.m_FIPC_Body_3804.m_VDailyFilm_110_24Koma.Count)
                    send3804H.m_FIPC_Body_B30D.m_VDailyFilm_110_24Koma.Add(recv3804.m_FIPC_Body_3804.m_VDailyFilm_110_24Koma[0]);
                if (0 < recv3804.m_FIPC_Body_3804.m_VTotalFilm_135_12Koma.Count)
                    send3804H.m_FIPC_Body_B30D.m_VTotalFilm_135_12Koma.Add(recv3804.m_FIPC_Body_3804.m_VTotalFilm_135_12Koma[0]);
                if (0 < recv3804.m_FIPC_Body_3804.m_VTotalFilm_135_18Koma.Count)
                    send3804H.m_FIPC_Body_B30D.m_VTotalFilm_135_18Koma.Add(recv3804.m_FIPC_Body_3804.m_VTotalFilm_135_18Koma[0]);
                if (0 < recv3804.m_FIPC_Body_3804.m_VTotalFilm_135_24Koma.Count)
                    send3804H.m_FIPC_Body_B30D.m_VTotalFilm_135_24Koma.Add(recv3804.m_FIPC_Body_3804.m_VTotalFilm_135_24Koma[0]);
                if (0 < recv3804.m_FIPC_Body_3804.m_VTotalFilm_135_36Koma.Count)
                    send3804H.m_FIPC_Body_B30D.m_VTotalFilm_135_36Koma.Add(recv3804.m_FIPC_Body_3804.m_VTotalFilm_135_36Koma[0]);
                if (0 < recv3804.m_FIPC_Body_3804.m_VTotalFilm_240_15Koma.Count)
                    send3804H.m_FIPC_Body_B30D.m_VTotalFilm_240_15Koma.Add(recv3804.m_FIPC_Body_3804.m_VTotalFilm_240_15Koma[0]);
                if (0 < recv3804.m_FIPC_Body_3804.m_VTotalFilm_240_25Koma.Count)
                    send3804H.m_FIPC_Body_B30D.m_VTotalFilm_240_25Koma.Add(recv3804.m_FIPC_Body_3804.m_VTotalFilm_240_25Koma[0]);
                if (0 < recv3804.m_FIPC_Body_3804.m_VTotalFilm_240_40Koma.Count)
                    send3804H.m_FIPC_Body_B30D.m_VTotalFilm_240_40Koma.Add(recv3804.m_FIPC_Body_3804.m_VTotalFilm_240_40Koma[0]);
                if (0 < recv3804.m_FIPC_Body_3804.m_VTotalFilm_110_12Koma.Count)
                    send3804H.m_FIPC_Body_B30D.m_VTotalFilm_110_12Koma.Add(recv3804.m_FIPC_Body_3804.m_VTotalFilm_110_12Koma[0]);
                if (0 < recv3804.m_FIPC_Body_3804.m_VTotalFilm_110_24Koma.Count)
                    send3804H.m_FIPC_Body_B30D.m_VTotalFilm_110_24Koma.Add(recv3804.m_FIPC_Body_3804.m_VTotalFilm_110_24Koma[0]);

                m_OrderLog.LogToMemory(2, "フィルム現像集計データ取得応答[B30DH]送信");
                byte[] commData2;
                // Unlike the sendIpcMessage paths, no trailing zero byte is added before
                // sendMessage.
                XmlAccess.XMLStruct2Mem(send3804H, out commData2);
                sendMessage(CRegAcc.getIpcName(eRegAcc_MODULE.MAIN_SETUP), (uint)EvtMsg.RECV_B30DH, commData2);
            }
        }

        #endregion 終了処理

        #region 後端管理モジュール起動処理

        /// <summary>
        /// Handles the timeout while waiting for the back-end management module. It reports Result
        /// to the main setup module in a 3B00 message and starts the 60-second end-notice timer,
        /// and Result chooses the next state.
        /// </summary>
        private void func_CONFIG_MANAGEMENT_STARTING_WAIT_APCM_RESPONSE_WAIT_TIMEOUT(uint Result)
        {
            m_OrderLog.LogToMemory(2, "PrinterInfo TimeOut" + Result.ToString());

            // 起動モジュールに異常終了を通知する
            IPC_3B00 send3B00 = new IPC_3B00();
            send3B00.m_FIPC_Header.m_FMessageID = "0x3B00";
            send3B00.m_FIPC_Body_3B00.m_FTalmevexXMLVersion = 1;
            send3B00.m_FIPC_Body_3B00.m_FResult = Result;

            // XMLデータに変更してから送信
            byte[] commData;
            XmlAccess.XMLStruct2Mem(send3B00, out commData);
            // The 3B00 message is sent through sendMessage using the CNX_MTID_TYP_SEND message
            // type.
            sendMessage(CRegAcc.getIpcName(eRegAcc_MODULE.MAIN_SETUP), (uint)EvtMsg.CNX_MTID_TYP_SEND, commData);

            // 監視モジュール、状態表示アプリケーションからの終了通知タイマを起動
            startTimer_TIMEOUT_APCM_TIMEOUT_RESPONSE();

            // ERR_NOTSTART_1 moves to WAIT_TIMEOUT2, which waits on the reception management
            // request. Every other result goes to CONFIG_MANAGEMENT_STARTING_IDLE.
            if (Result == (uint)CONFIG_MANAGEMENT_STARTING_RESULT.ERR_NOTSTART_1)
            {
                // 受付管理要求応答待ちへ
                changeStateW(4, 9, eWholeState.CONFIG_MANAGEMENT_STARTING_WAIT_APCM_RESPONSE_WAIT_TIMEOUT2);
            }
            else
            {
                // アイドルへ遷移
                changeStateW(3, 9, eWholeState.CONFIG_MANAGEMENT_STARTING_IDLE);
            }
        }

        /// <summary>
        /// 後端管理モジュール応答監視タイマ起動
        /// </summary>
        private void startTimer_TIMEOUT_APCM_TIMEOUT_RESPONSE()
        {
            EventMessage eventMsg = new EventMessage();
            eventMsg.MessageID = EvtMsg.TIMEOUT_APCM_TIMEOUT_RESPONSE;
            // The response watch lasts 60000 ms, which is 60 seconds.
            m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_APCM_TIMEOUT_RESPONSE, 60000, eventMsg);
        }
        #endregion 後端管理モジュール起動処理

        #region その他
        /// <summary>
        /// 起動モジュールからの起動要求を転送（上流から受信）
        /// </summary>
        /// <param name="inEvent"></param>
        private void startSettingModule(object inEvent)
        {
            // The launch parameter is the screen number followed by the decimal value of the
            // service level. For example, screen "A" with level 3 gives "A3".
            EventMessagePassword eventMsg = (EventMessagePassword)inEvent;

            int intDetect = (int)eventMsg.ServiceLevel;
            string strParam = eventMsg.screenNo + intDetect.ToString();
            int intEasyUser = 0;

            // 一般ユーザのEasyモード
            if (intEasyUser == (int)eAcc_bool._true)
            {
                strParam = "INIT";
            }
            // The string overload performs the actual process start.
            startSettingModule(strParam);
        }
        private void startSettingModule(string strParam)
        {
            // A new process is started only when none is held or the held one has exited. A
            // request that arrives while the module is running is ignored.
            if (m_settingModuleProc == null ||
                m_settingModuleProc.HasExited == true)
            {
                m_settingModuleProc = System.Diagnostics.Process.Start(
                    CRegAcc.getExeName(eRegAcc_MODULE.MAIN_SETUP), strParam);
                // EnableRaisingEvents must be true for Process.Exited to fire. Exited runs
                // SettingModuleExits, which reactivates the operation screen.
                m_settingModuleProc.EnableRaisingEvents = true;
                m_settingModuleProc.Exited += new EventHandler(SettingModuleExits);
                // The state moves to CONFIG_MANAGEMENT_STARTING_RESPONSE only when a process was
                // actually started.
                changeStateW(2, 9, eWholeState.CONFIG_MANAGEMENT_STARTING_RESPONSE);
            }
        }

        /// <summary>
        /// 起動モジュールからの起動要求を転送（上流から受信）
        /// </summary>
        /// <param name="inEvent"></param>
        private void restartSettingModule(object inEvent)
        {
            EventMessagePassword eventMsg = (EventMessagePassword)inEvent;

            // サービスレベルを変換
            int intDetect = (int)eventMsg.ServiceLevel;

            // HasExited decides between starting a new instance and bringing the running one to
            // the front by process id with Interaction.AppActivate. Any exception is logged and
            // not rethrown.
            try
            {
                // 設定モジュールが起動しているか
                if (m_settingModuleProc.HasExited == true)
                {
                    // 閉じていたときは再起動
                    m_settingModuleProc = System.Diagnostics.Process.Start(
                        CRegAcc.getExeName(eRegAcc_MODULE.MAIN_SETUP), eventMsg.screenNo + intDetect.ToString());
                    // Only the restart path changes state. Activating an instance that is already
                    // running leaves the state as it was.
                    changeStateW(2, 9, eWholeState.CONFIG_MANAGEMENT_STARTING_RESPONSE);
                }
                else
                {
                    // 開いていたときはアクティブ状態にする
                    Interaction.AppActivate(m_settingModuleProc.Id);
                }
            }
            catch (Exception exp)
            {
                m_OrderLog.LogToMemory(0, exp.Message);
                CCommonLog.putLogStackTrace(m_OrderLog, exp.StackTrace);
            }
        }

        /// <summary>
        /// 設定モジュール終了時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SettingModuleExits(object sender, EventArgs e)
        {
            // オペレーション画面をアクティブにする
            m_proOpeFrm.FormActivate(true);
        }
        #endregion その他

        #region IPC通信
        /// <summary>
        /// モニタコマンド要求
        /// </summary>
        private void func_B307(object inEvent)
        {
            // Decodes the monitor command request and sends the same structure back with only the
            // header ID and status overwritten.
            TEventIPC eventIPC = (TEventIPC)inEvent;
            byte[] commData;
            commData = new byte[eventIPC.IpcData.dataLen];
            Buffer.BlockCopy(eventIPC.IpcData.data, 0, commData, 0, (int)eventIPC.IpcData.dataLen);

            IPC_B307 myData;
            XmlAccess.XMLMem2Struct(commData, out myData);

            myData.m_FIPC_Header.m_FMessageID = "0xB307";

            // 処理実行中か
            if (state[3, 1] == eWholeState.JUDGE_LOOP_JUDGE ||
                state[3, 2] == eWholeState.PRINT_OUTIMAGE_LOOP_START ||
                state[3, 3] == eWholeState.PRINT_LOOP_START ||
                state[3, 4] == eWholeState.MEDIA_OUTIMAGE_LOOP_START)
            {
                // Running is reported when any one of the four state slots (3,1) to (3,4) is at
                // its loop or start state. Otherwise Suspend is reported.
                myData.m_FIPC_Body_B307.m_Fstatus = (uint)eMonitorCommand_status.Running;
            }
            else
            {
                myData.m_FIPC_Body_B307.m_Fstatus = (uint)eMonitorCommand_status.Suspend;
            }

            byte[] commData2;
            XmlAccess.XMLStruct2Mem(myData, out commData2);
            // The reply goes to the main setup module as RECV_B307H, without a trailing zero byte.
            sendMessage(CRegAcc.getIpcName(eRegAcc_MODULE.MAIN_SETUP), (uint)EvtMsg.RECV_B307H, commData2);
        }

        /// <summary>
        /// フィルム現像集計データ取得応答タイムアウト
        /// </summary>
        private void func_B30Dtimeout()
        {
            // The timeout path stops the same timer and sends a B30D with result 1 and no film
            // counts. That result marks the reply as an error.
            m_Timer.TimerStop(eTimerNumber.Timer_TIMEOUT_IPC_3804H);
            // 異常応答を送信する
            IPC_B30D send3804H = new IPC_B30D();
            send3804H.m_FIPC_Header.m_FMessageID = "0xB30D";
            send3804H.m_FIPC_Body_B30D.m_FTalmevexXMLVersion = 1;
            send3804H.m_FIPC_Body_B30D.m_VResult.Add(1);

            m_OrderLog.LogToMemory(2, "フィルム現像集計データ取得応答タイムアウト[B30DH]送信");
            byte[] commData;
            XmlAccess.XMLStruct2Mem(send3804H, out commData);
            sendMessage(CRegAcc.getIpcName(eRegAcc_MODULE.MAIN_SETUP), (uint)EvtMsg.RECV_B30DH, commData);
        }

        #endregion IPC通信

		#endregion イベント処理ルーチン
    }
}
