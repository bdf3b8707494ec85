/*
 * Builds XML IPC messages and sends them to other modules. Each message struct is serialized with
 * XmlAccess and sent through sendMessage or sendIpcMessage to an IPC name looked up through
 * CRegAcc. Two state-machine handlers react to incoming events. One handles the end-of-work check,
 * the controller-end reply, password levels and stop-all screens. The other walks the nested
 * setting-module state held in this.state[2..4, 9]. Order queueing works on the tWholeData passed
 * by ref: registrationAcquireState updates or inserts acquire-image items, and checkJudgeOk picks
 * the next judge item. Handlers never drive the screen directly; they append event objects to
 * screenEvent for the caller.
 */
using System;
using System.Diagnostics;

using System.Runtime;
using System.Xml.Schema;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.ServiceProcess;

using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.OutDeviceIf;
using ZENROTIX.OutImageCreate;

using ZENROTIX.Controller.OperationScreen;
using ZENROTIX.DB;
using ZENROTIX.DB.manageOrder;
using Microsoft.VisualBasic;

namespace ZENROTIX.Controller.ManageOrder
{
    public partial class WholeStateMachine
    {
        /// <summary>
        /// メッセージ：送信
        /// 機能：3C57 NISM連携バージョン送信
        /// 
        /// </summary>
        /// <history>
        /// 2018/11/26 新規作成
        /// </historty>
        /// <param name="注文固有番号">不要</param>
        /// <param name="状態">不要</param>
        /// <returns>
        /// true  : 処理継続
        /// false : 処理中断
        /// </returns>
        public bool SendIpc3C57h()
        {
            // A new struct is built on each call, so nothing from an earlier send carries over.
            // Fields that are not set below keep whatever IPC_3C57 initializes them to.
            ZENROTIX.Controller.Common.XMLACC.IPC_3C57 ipc3C57 = new ZENROTIX.Controller.Common.XMLACC.IPC_3C57();

            //IPCヘッダー
            ipc3C57.m_FIPC_Header.m_FMessageID = "0x3C57";

            // メディア前提のIPC.NISMの前提なので、分離しても一応メディアのCarePlus存在チェックする

            ipc3C57.m_FIPC_Body_3C57.m_FPicture_Care_Plus_Connection = CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus[0].m_FPCP_SW;

            // CPlusの有無にかかわらず、0x3C57を送る
            // OEMのときはCPlusのSWで比較しない(異常処理判定で使用するため)
            for (int sfc = 0; sfc < CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus[0].m_VSurface_Correspondent_Table.Count; sfc++)
            {
                // Each row's m_FMensitu chooses which of the four surface fields receives its
                // m_FSurface. A row with any other value is skipped, and when two rows carry the
                // same value the later row wins: rows (Surface02, a) then (Surface02, b) leave
                // m_FSurface_2 = b. Index 0 of the picture list is read without a count check, so
                // the config must hold at least one entry.
                if (CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus[0].m_VSurface_Correspondent_Table[sfc].m_FMensitu == (uint)ZENROTIX.Controller.Common.CCarePlus.eMensitu.Surface01)
                {
                    ipc3C57.m_FIPC_Body_3C57.m_FSurface_1 = CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus[0].m_VSurface_Correspondent_Table[sfc].m_FSurface;
                }
                else if (CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus[0].m_VSurface_Correspondent_Table[sfc].m_FMensitu == (uint)ZENROTIX.Controller.Common.CCarePlus.eMensitu.Surface02)
                {
                    ipc3C57.m_FIPC_Body_3C57.m_FSurface_2 = CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus[0].m_VSurface_Correspondent_Table[sfc].m_FSurface;
                }
                else if (CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus[0].m_VSurface_Correspondent_Table[sfc].m_FMensitu == (uint)ZENROTIX.Controller.Common.CCarePlus.eMensitu.Surface03)
                {
                    ipc3C57.m_FIPC_Body_3C57.m_FSurface_3 = CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus[0].m_VSurface_Correspondent_Table[sfc].m_FSurface;
                }
                else if (CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus[0].m_VSurface_Correspondent_Table[sfc].m_FMensitu == (uint)ZENROTIX.Controller.Common.CCarePlus.eMensitu.Surface04)
                {
                    ipc3C57.m_FIPC_Body_3C57.m_FSurface_4 = CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus[0].m_VSurface_Correspondent_Table[sfc].m_FSurface;
                }
            }

            //構造体→文字列
            byte[] bMessage1;
            // The next steps treat these serialized bytes as UTF-8.
            XmlAccess.XMLStruct2Mem(ipc3C57, out bMessage1);

            Encoding utf8Enc = Encoding.UTF8;
            Encoding defaultEnc = Encoding.Default;

            // Re-encodes from UTF-8 to Encoding.Default before sending. Characters the target
            // encoding cannot hold are replaced by its fallback. Only this message and the 0x3C02
            // notice go through Encoding.Convert. The method returns sendMessage's result, so a
            // false from the send reaches the caller unchanged.
            byte[] bMessage2 = Encoding.Convert(utf8Enc, defaultEnc, bMessage1);

            // 送信処理
            return sendMessage(CRegAcc.getIpcName(eRegAcc_MODULE.CAREPLUS_MODULE), (uint)eIpcCmdMsgName.SERVER_STATUS_NKCPARAMETER, bMessage2);
        }
        /// <summary>
        /// アプリ終了時の処理
        /// </summary>
        /// <history>
        /// 2016/11/03 新規作成
        /// </history>
        private void endPrintMediaThread()
        {
            // The quit requests go out before any local helper is torn down. SendMessage3003
            // catches its own exceptions, so a failed send does not stop the rest of this
            // shutdown.
            SendMessage3003();
            //プロセスが正常なら
            try
            {
                // HasExited throws InvalidOperationException when no process is associated with
                // the Process object; the catch below turns that into a log line. CloseMainWindow
                // only posts a close request to the main window. Close then frees the component's
                // resources without waiting for the process to exit or forcing it to.
                if (!MainControl.m_SPCOrderConverterSoftwareProcess.HasExited)
                {
                    MainControl.m_SPCOrderConverterSoftwareProcess.CloseMainWindow();
                    MainControl.m_SPCOrderConverterSoftwareProcess.Close();
                }
            }
            catch (System.InvalidOperationException ex)
            {
                // Logged at level 0, and the helper teardown below still runs.
                m_OrderLog.LogToMemory(0, ex.Message);
            }

            //プリント用注文出力クラスの終了処理
            //2012/12/17 プリント用注文出力クラスの終了処理(RESOURCE・伝送開放)
            // 終了処理を実施
            OutDeviceIf.OutDeviceIf.E_RET_ERR stcRet;

            // The helpers are ended in this order: print-order output, image creation, the
            // publisher IPC connection, then the sorter. The result codes written to the out
            // parameters are not examined here.
            m_OD4P.End(out stcRet);

            //プリント作成クラスの終了処理
            //プリント作成クラスの終了処理(メモリ・スレッド開放)
            E_RET_ERR resultPRERR;
            // Ended only after the print-order output helper has returned from End.
            m_outImageCreate.End(out resultPRERR);

            // デジプリパブリッシャへのIPC接続をクローズ
            m_OD4Pub.EndRenveRex();

            //EZsortの終了
            OutDeviceIf.OutDeviceIf.E_RET_ERR ret1_3000;
            m_OD4EZSM.End(out ret1_3000);
        }
        /// <summary>
        /// メッセージ：送信
        /// 機能：3003(運用アプリケーション強制終了) 送信
        /// </summary>
        /// <history>
        /// 2016/11/03 新規作成
        /// </historty>
        /// <param name="注文固有番号">不要</param>
        /// <param name="状態">不要</param>
        /// <returns>
        /// true  : 処理継続
        /// false : 処理中断
        /// </returns>
        public bool SendMessage3003()
        {
            // result is never changed after this, so the method returns true even when an
            // exception was caught and logged.
            bool result = true;

            try
            {
                //xmlメッセージ編集
                xml3003 xml3003_message = new xml3003();
                xml3003_message.Version = 1;
                // The command and end request are fixed values, so every call sends the same
                // forced-end request.
                xml3003_message.Command = "03003";
                xml3003_message.EndRequest = "Compulsion";

                //構造体→メモリ
                byte[] bMessage;
                // Serialized first to bytes, then taken through a string for the text replacement
                // below, then turned back into bytes.
                XmlAccess.XMLStruct2Mem(xml3003_message, out bMessage);
                //メモリ→文字列
                String SendIpcMessage = XmlAccess.XMLMem2String(bMessage);
                // String.Replace swaps every occurrence of "NPXML_3", not only the first one.
                SendIpcMessage = SendIpcMessage.Replace("NPXML_3", "NPXML");
                //文字列→メモリ
                bMessage = XmlAccess.XMLString2Mem(SendIpcMessage);
                //終端子分＋１サイズでメモリ確保
                byte[] sendEndMessage = new byte[bMessage.Length + 1];
                // The copy leaves one extra byte at the end, set to 0 next, so the receiver gets a
                // zero-terminated buffer. For example, 120 serialized bytes become a 121-byte
                // message.
                Buffer.BlockCopy(bMessage, 0, sendEndMessage, 0, bMessage.Length);
                sendEndMessage[bMessage.Length] = 0;

                // 終了要求IPCの送信(PhotoPC)
                sendIpcMessage(sendEndMessage, (uint)ZENROTIX.Controller.Common.eIpcCmdMsgName.IPC_SYSTEM_QUIT, CRegAcc.getIpcName(eRegAcc_MODULE.MAIN_WORKFLOW_SERVICE));
                // The same terminated buffer goes to both modules with IPC_SYSTEM_QUIT. Both sends
                // sit in one try, so an exception in the first skips the second send and the
                // 0x3C52 send.
                sendIpcMessage(sendEndMessage, (uint)ZENROTIX.Controller.Common.eIpcCmdMsgName.IPC_SYSTEM_QUIT, CRegAcc.getIpcName(eRegAcc_MODULE.MESSAGE_SERVICE));

                // The 0x3C52 message is sent only when CRegAcc returns a non-empty install path.
                // With an empty path nothing more is sent.
                if (CRegAcc.getPCPInstallPath() != string.Empty)
                {
                    // Only the header ID and the XML version are set on this message.
                    ZENROTIX.Controller.Common.XMLACC.IPC_3C52 ipcMessageEnd3052 = new ZENROTIX.Controller.Common.XMLACC.IPC_3C52();

                    //IPCヘッダー
                    ipcMessageEnd3052.m_FIPC_Header.m_FMessageID = "0x3C52";
                    //IPCボディ
                    ipcMessageEnd3052.m_FIPC_Body_3C52.m_FTalmevexXMLVersion = 1;

                    //構造体→メモリ;
                    byte[] btmpEnd3052;
                    XmlAccess.XMLStruct2Mem(ipcMessageEnd3052, out btmpEnd3052);

                    //終端子分＋１サイズでメモリ確保
                    byte[] sendEndMessage3052 = new byte[btmpEnd3052.Length + 1];
                    // Zero-terminated the same way as the 0x3003 buffer, one byte longer than the
                    // serialized XML.
                    Buffer.BlockCopy(btmpEnd3052, 0, sendEndMessage3052, 0, btmpEnd3052.Length);
                    sendEndMessage3052[btmpEnd3052.Length] = 0;

                    // 終了要求IPCの送信
                    sendIpcMessage(sendEndMessage3052, (uint)ZENROTIX.Controller.Common.eIpcCmdMsgName.MANAGE_MODULE_STATUS, CRegAcc.getIpcName(eRegAcc_MODULE.CAREPLUS_MODULE));
                }
            }
            catch (System.Exception ex)
            {
                // Any exception from building or sending is logged at level 0 and not rethrown.
                m_OrderLog.LogToMemory(0, ex.Message);
            }
            return result;
        }

        /// <summary>
        /// バックアップパスの確認
        /// </summary>
        /// <returns></returns>
        /// <history>
        /// 2016/11/04 新規作成
        /// </history>
        private bool IsExistBackupPath()
        {
            // Returns true only when m_VUse_CloseDown has a first entry equal to 1 and
            // m_VWriting_Path has a non-empty first entry. The checks run in this order, so no
            // index is read on an empty list. For example, Use_CloseDown = [0] returns false
            // without looking at the path. Entries after index 0 are never consulted.
            if (CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FReading_and_Writing_Data.m_VUse_CloseDown.Count <= 0)
            {
                return false;
            }
            if (CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FReading_and_Writing_Data.m_VUse_CloseDown[0] != 1)
            {
                return false;
            }
            if (CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FReading_and_Writing_Data.m_VWriting_Path.Count <= 0)
            {
                return false;
            }
            if (CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FReading_and_Writing_Data.m_VWriting_Path[0].Length == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 終了通知( 0x3C02 ) 作成
        /// </summary>
        /// <returns></returns>
        /// <history>
        /// 2016/11/04 新規作成
        /// </history>
        private void send3C02(tWholeData wholeData, string BackupPath)
        {
            //xml作成
            ZENROTIX.Controller.Common.XMLACC.IPC_3C02 ipcMessage_3C02 = new ZENROTIX.Controller.Common.XMLACC.IPC_3C02();

            //IPCヘッダー
            ipcMessage_3C02.m_FIPC_Header.m_FMessageID = "0x3c02";

            // End_Mode and Defrag_Mode are passed through from wholeData unchanged.
            ipcMessage_3C02.m_FIPC_Body_3C02.m_FTalmevexXMLVersion = 1;

            ipcMessage_3C02.m_FIPC_Body_3C02.m_FEnd_Mode = wholeData.End_Mode;
            ipcMessage_3C02.m_FIPC_Body_3C02.m_FDefrag_Setting = wholeData.Defrag_Mode;
            // A backup path element is added only for a non-null, non-empty path; otherwise the
            // notice carries no path. The failure branch of MSG_EVENT_END_OPEFLAG passes
            // string.Empty when no path was kept, which takes this no-path route.
            if(string.Empty != BackupPath && BackupPath!=null)
            {
                ipcMessage_3C02.m_FIPC_Body_3C02.m_VEnd_BackupPath.Add(BackupPath);
            }
            //構造体→メモリ;
            byte[] bMessage;
            // The next step treats these serialized bytes as UTF-8, as in the 0x3C57 send.
            XmlAccess.XMLStruct2Mem(ipcMessage_3C02, out bMessage);

            //UTF-8からデフォルトエンコーディングへ変換
            Encoding utf8Enc = Encoding.UTF8;
            Encoding defaultEnc = Encoding.Default;

            // Converted to the default encoding, then sent to the main controller as
            // EVENT_END_OPEFLAG. Nothing is returned, so sendIpcMessage's outcome is not passed
            // back.
            byte[] sendEndMessage = Encoding.Convert(utf8Enc, defaultEnc, bMessage);

            // 終了通知( 0x3C02 ) 送信
            sendIpcMessage(
                sendEndMessage,
                (uint)ZENROTIX.Controller.Common.eIpcCmdMsgName.EVENT_END_OPEFLAG,
                CRegAcc.getIpcName(eRegAcc_MODULE.MAIN_CONTROLLER));
        }

        /// <summary>
        /// 相手先システムでエラー発生時の状態遷移
        /// </summary>
        /// <history>
        /// 2016/06/02 新規作成
        /// </history>
        private void stateMachine_ZENROTIX_HELPER_MANAGEMENT(EvtMsg messageID, object inEvent, ref tWholeData wholeData, ref List<object> screenEvent)
        {
            // Message IDs not listed here are ignored. inEvent is cast to the type each case
            // expects, so an object of another class throws InvalidCastException.
            switch (messageID)
            {
                case EvtMsg.MSG_EVENT_SYSTEM_QUIT:
                    {
                        try
                        {
                            m_OrderLog.LogToMemory(0, "終業点検終了通知処理 開始");
                            TEventIPC eveIpc = (TEventIPC)inEvent;
                            //発生したイベントのデータを取得
                            ZENROTIX.IPC.TIpcData wholeIpc = eveIpc.IpcData;
                            // Only the first dataLen bytes of wholeIpc.data are copied and parsed.
                            byte[] dataBuffer = new byte[wholeIpc.dataLen];
                            //サイズ内容の配列を取り出しバッファにコピー
                            Buffer.BlockCopy(wholeIpc.data, 0, dataBuffer, 0, dataBuffer.Length);
                            //byte配列をIPC_C301構造体に変換
                            ZENROTIX.Controller.Common.XMLACC.IPC_C301 ipc_c301;

                            // The serial number, result and type for the screen event all come
                            // from this parsed struct.
                            XmlAccess.XMLMem2Struct(dataBuffer, out ipc_c301);

                            m_OrderLog.LogToMemory(3, "終業点検終了通知処理 画面表示");
                            OpeScreenEndCheck screenEvt = new ZENROTIX.Controller.Common.OpeScreenEndCheck();
                            //m_FIPC_Body_C301のサイズは0だが構築体の値を参照して強制終了になるためtry文を追加
                            //終業点検の①データ書込中画面 時( ブック書込通知時 ) は製番が送られてこない
                            try
                            {
                                // For NOTIFY_WRIT_STATUS no serial number is read, and SerialNo
                                // keeps its default. For any other type, m_VSerialNumber[0] is
                                // read, and an empty list throws. That exception is logged here
                                // and rethrown.
                                if (ipc_c301.m_FIPC_Body_C301.m_FType != (uint)CCommonLogEvent.eSoftEndCheckType.NOTIFY_WRIT_STATUS)
                                {
                                    screenEvt.SerialNo = ipc_c301.m_FIPC_Body_C301.m_VSerialNumber[0];
                                }
                            }
                            catch (System.Exception ex)
                            {
                                m_OrderLog.LogToMemory(0, "終業点検終了通知 SerialNumberがない : " + ex.Message + " : " + ex.GetType().ToString());
                                // After the rethrow the outer catch logs the same exception again
                                // and rethrows, so no screen event is added for this message.
                                throw;
                            }
                            screenEvt.Result = ipc_c301.m_FIPC_Body_C301.m_FResult;
                            screenEvt.MachineType = ipc_c301.m_FIPC_Body_C301.m_FType;
                            // The event is only queued into screenEvent; the caller acts on it
                            // after this method returns.
                            screenEvt.messageID = eOpeScrnMessage.MANAGE_CHANGE_END_CHECK_WINDOW;

                            //
                            // データ作成中以外のとき、画面を遷移する
                            //
                            screenEvent.Add(screenEvt);
                            m_OrderLog.LogToMemory(3, "終業点検終了通知処理 終了");

                        }
                        catch (System.Exception ex)
                        {
                            m_OrderLog.LogToMemory(3, "終業点検終了通知 例外発生 : " + ex.Message + " : " + ex.GetType().ToString());
                            // The exception leaves the method, so the break below is skipped and
                            // the caller sees the failure.
                            throw;
                        }
                        break;
                    }
                case EvtMsg.MSG_EVENT_END_OPEFLAG:
                    {
                        try
                        {
                            // ブック書込中画面の表示有無
                            if (true == commonGlobal.g_IsEndCheckDataWrittingDisp)
                            {
                                // The C302 payload is parsed only while the writing dialog is
                                // flagged as shown. Otherwise the message content is never read,
                                // and end requests go out at once.
                                TEventIPC eveIpc = (TEventIPC)inEvent;
                                //発生したイベントのデータを取得
                                ZENROTIX.IPC.TIpcData wholeIpc = eveIpc.IpcData;
                                byte[] dataBuffer = new byte[wholeIpc.dataLen];
                                //サイズ内容の配列を取り出しバッファにコピー
                                Buffer.BlockCopy(wholeIpc.data, 0, dataBuffer, 0, dataBuffer.Length);
                                //byte配列をIPC_C302構造体に変換
                                ZENROTIX.Controller.Common.XMLACC.IPC_C302 ipc_c302;
                                XmlAccess.XMLMem2Struct(dataBuffer, out ipc_c302);

                                // バックアップデータ保存結果
                                eSaveResult saveResult = (eSaveResult)ipc_c302.m_FIPC_Body_C302.m_FResult;
                                m_OrderLog.LogToMemory(3
                                                     , string.Format("IPC0xC302 受信処理  バックアップデータ保存結果 : [{0}]", saveResult));

                                // 成功 or データ整理失敗
                                if ((eSaveResult.COMPLETE == saveResult) || (eSaveResult.DEFRAG_NG == saveResult))
                                {
                                    // COMPLETE and DEFRAG_NG both count as done. The dialog is
                                    // told to close through its static m_bIsClose flag. The global
                                    // flag is cleared so that a later C302 takes the not-shown
                                    // path. Only then are end requests sent to each thread.
                                    m_OrderLog.LogToMemory(3
                                                         , "IPC0xC302 受信処理  「機器データを書き込んでいます」のダイアログを閉じ、各スレッドの終了要求 ( EVENT_END_REQUEST ) を送信する");

                                    // 「機器データを書き込んでいます」のダイアログを閉じようとする
                                    OperationScreen.EndCheckDataWritting.m_bIsClose = true;
                                    // ブック書込中の Attribute
                                    commonGlobal.g_IsEndCheckDataWrittingDisp = false;

                                    // 各スレッドに終了要求を送信する
                                    SendEVENT_END_REQUEST();
                                }
                                // 失敗
                                else
                                {
                                    // For any other result BackupPath starts empty, so the resent
                                    // 0x3C02 carries no path unless the steps below fill it in.
                                    string BackupPath = string.Empty;
                                    // A zero index means no attention message is shown and 0x3C02
                                    // is resent without a path.
                                    uint ErrorMsgIndex = SaveResult2ErrorTableIndex(saveResult);
                                    if (0 != ErrorMsgIndex)
                                    {
                                        // The index is computed again for this call, and
                                        // GetBackupPath supplies the path shown in the attention.
                                        CtrlCommon.DispErrorAttention(SaveResult2ErrorTableIndex(saveResult), 0, GetBackupPath());
                                        // WaitOne blocks this thread until another thread releases
                                        // the semaphore. The display flag is read only after that
                                        // release.
                                        commonGlobal.ErrAttnBuckupDataSemaphoe.WaitOne();
                                        if (commonGlobal.ErrAttnBuckupDataSemaphoeDispFlg)
                                        {
                                            // The path is fetched again rather than reused from
                                            // the display call. It is kept only when
                                            // ErrAttnBuckupDataSemaphoeDispFlg is true.
                                            BackupPath = GetBackupPath();
                                        }
                                    }
                                    // コントローラ終了通知 ( 0x3C02 ) 再送信
                                    send3C02(wholeData, BackupPath);

                                    // The dialog flag is still set on this path, so a later
                                    // MSG_EVENT_END_OPEFLAG is handled by this same branch again.
                                    m_OrderLog.LogToMemory(3
                                                         , "IPC0xC302 受信処理  バックアップデータ保存失敗 コントローラ終了通知 ( 0x3C02 ) 再送信");

                                }
                            }
                            // 表示していない場合
                            else
                            {
                                m_OrderLog.LogToMemory(3
                                                     , "IPC0xC302 受信処理  「機器データを書き込んでいます」のダイアログを表示していないため各スレッドの終了要求 ( EVENT_END_REQUEST ) を送信する");

                                // ブック書込中ダイアログを表示していない場合のため各スレッドに終了要求を送信する
                                SendEVENT_END_REQUEST();
                            }
                        }
                        catch (System.Exception ex)
                        {
                            m_OrderLog.LogToMemory(3, "コントローラー終了通知応答 例外発生 : " + ex.Message + " : " + ex.GetType().ToString());
                            throw;
                        }
                        break;
                    }
                case EvtMsg.MSG_PASSWORD_LEVEL_SET:
                    {
                        // The two levels are copied into the shared controller config as they
                        // arrive; this method checks neither value.
                        EventMessagePassword passwordLevel = (EventMessagePassword)inEvent;
                        CCommonCtrlConfig.contConfig.Debug.PasswordLevel = passwordLevel.ServiceLevel;
                        CCommonCtrlConfig.contConfig.Debug.PasswordLevelMainte = passwordLevel.PasswordLevelMainte;
                        break;
                    }
                case EvtMsg.MSG_EVENT_IPC_SEND_3C57:
                    {
                        // This case and the next queue the same stop-all screen event built with
                        // MODE_STOP_ALL_FAIL_RES. Only the timeout case below uses the
                        // parameterless constructor.
                        ZENROTIX.Controller.Common.OpeScreenMessageStopAll screenEvt = new ZENROTIX.Controller.Common.OpeScreenMessageStopAll(ZENROTIX.Controller.Common.OpeScreenMessageStopAll.eModeStopAll.MODE_STOP_ALL_FAIL_RES);
                        screenEvent.Add(screenEvt);
                        break;
                    }
                case EvtMsg.MSG_EVENT_SERVER_STATUS_NKCPARAMETER_RECIVE:
                    {
                        ZENROTIX.Controller.Common.OpeScreenMessageStopAll screenEvt = new ZENROTIX.Controller.Common.OpeScreenMessageStopAll(ZENROTIX.Controller.Common.OpeScreenMessageStopAll.eModeStopAll.MODE_STOP_ALL_FAIL_RES);
                        screenEvent.Add(screenEvt);
                        break;
                    }
                case EvtMsg.MSG_EVENT_SERVER_STATUS_NKCPARAMETER_RES_TIMEOUT:
                    {
                        ZENROTIX.Controller.Common.OpeScreenMessageStopAll screenEvt = new ZENROTIX.Controller.Common.OpeScreenMessageStopAll();
                        screenEvent.Add(screenEvt);
                        break;
                    }
            }
        }


        /// <summary>
        /// 取得状態位置づけ変更
        /// </summary>
        /// <param name="Order_ID"></param>
        /// <param name="state"></param>
        /// <history>
        /// 2017/05/25 新規作成
        /// </history>
        private void registrationAcquireState(ZENROTIX.Controller.ManageQueue.EventMessageChangeOrder eventMessage, ref ZENROTIX.Controller.ManageOrder.tWholeData wholeData , ref List<object> screenEvent)
        {
            //
            // 以前作られた注文固有番号のみが送られてくることがあるので、最初に状態変更を行う
            // bool bIsStateReg : 状態変更を行ったので TRUE
            //
            bool bIsStateReg = changeAcquireState(eventMessage.Order_ID, eventMessage.state, ref wholeData, ref screenEvent);
            // An Order_ID that is already in acqImage only gets its state updated, and no new item
            // is built. This method therefore never adds the same ID twice.
            if (bIsStateReg)
            {
                return;
            }

            //
            // 状態変更を行っていない( 新規 ORDER の場合 ) ため、状態変更をリストに加える。
            //

            //判定クラスの使用ペーパー対応CH特別プリント設定より出力対象外の取得のために使用するインスタンス作成
            PrintCH_Settings stcPrintCH_Settings = new PrintCH_Settings();
            // When the DB lookup below returns false, ps stays a freshly constructed Paper_Setting
            // and bMediaOnly stays false. The item is still queued with those values.
            Paper_Setting ps = new Paper_Setting();
            string sPCH_Paper_Name1 = string.Empty;
            string sPCH_Paper_Name2 = string.Empty;
            bool bMediaOnly = false;

            //DBより使用ペーパー対応CH特別プリント設定を取得
            if (m_manageOrderData.selectPrintCH_SettingsToStruct(eventMessage.Order_ID, ref stcPrintCH_Settings))
            {
                //判定クラスの使用ペーパー対応CH特別プリントより、出力対象外の取得処理
                bMediaOnly = GetUsePaperList(eventMessage.Order_ID,
                        stcPrintCH_Settings,
                        out sPCH_Paper_Name1,
                        out sPCH_Paper_Name2,
                        ref ps,
                        eventMessage.regOrderType);
            }

            // The new item takes the event's ID, state, priority, both times, display number and
            // order type, plus the paper setting and media-only flag worked out above.
            tWholeData_ACQUIRE_IMAGE_ITEM wholeDate = new tWholeData_ACQUIRE_IMAGE_ITEM();
            wholeDate.Order_ID = eventMessage.Order_ID;
            wholeDate.state = eventMessage.state;
            wholeDate.priority = eventMessage.priority;
            wholeDate.scheduleTime = eventMessage.scheduleTime;
            wholeDate.nowTime = eventMessage.nowTime;
            wholeDate.OrderNoDisp = eventMessage.Order_No_Disp;
            wholeDate.PaperSetting = ps;
            wholeDate.MediaOnlyFlg = bMediaOnly;
            wholeDate.regOrderType = eventMessage.regOrderType;

            // With an empty list the item is simply appended. Otherwise
            // CCommonConfigXml.getOrderPriority chooses the placement routine.
            if (wholeData.acqImage.Count > 0)
            {
                // This stays false for any mode other than 0, 1 or 2, and whenever the chosen
                // routine returns false. In both cases the item is appended at the end of this
                // block.
                bool NextOrderPriority = false;
                switch (CCommonConfigXml.getOrderPriority())
                {
                    case 0: //  注文での優先順位でオーダー注文を実施する
                        {
                            NextOrderPriority = AquuireOrderPriority_Order(wholeData, wholeDate);
                        }
                        break;
                    case 1: // 排出口での優先順位でオーダー注文を実施する(予約登録注文割り込み対応)
                        {
                            NextOrderPriority = AquuireOrderPriority_Paper(wholeData, wholeDate);

                            // For MASTER_MAKE orders in modes 1 and 2, a screen event lists every
                            // Order_ID in acqImage, in list order. It is built after the placement
                            // call, so it shows any insertion that routine made. If the routine
                            // returned false, the new item is appended only after this listing and
                            // does not appear in it.
                            if(eventMessage.regOrderType == eRegOrderType.MASTER_MAKE)
                            {
                                OpeScreenOrderItemChange screenEvent2 = new OpeScreenOrderItemChange();
                                screenEvent2.messageID = eOpeScrnMessage.MANAGE_CHANGED_ORDER_ITEM;
                                for (int cnt = 0; cnt < wholeData.acqImage.Count; cnt++)
                                {
                                    screenEvent2.item.Add(wholeData.acqImage[cnt].Order_ID);
                                }
                                screenEvent.Add(screenEvent2);
                            }
                        }
                        break;
                    case 2: // 排出口での優先順位でオーダー注文を実施する
                        {
                            // Mode 2 runs the same steps as mode 1.
                            NextOrderPriority = AquuireOrderPriority_Paper(wholeData, wholeDate);

                            if (eventMessage.regOrderType == eRegOrderType.MASTER_MAKE)
                            {
                                OpeScreenOrderItemChange screenEvent2 = new OpeScreenOrderItemChange();
                                screenEvent2.messageID = eOpeScrnMessage.MANAGE_CHANGED_ORDER_ITEM;
                                for (int cnt = 0; cnt < wholeData.acqImage.Count; cnt++)
                                {
                                    screenEvent2.item.Add(wholeData.acqImage[cnt].Order_ID);
                                }
                                screenEvent.Add(screenEvent2);
                            }
                        }
                        break;
                }

                // Only a false result appends the item here. A true result leaves acqImage as the
                // routine left it.
                if (!NextOrderPriority)
                {
                    wholeData.acqImage.Add(wholeDate);
                }
            }
            else
            {
                wholeData.acqImage.Add(wholeDate);
            }
        }
        /// <summary>
        /// 取得状態位置づけ変更状態変更
        /// </summary>
        /// <param name="Order_ID"></param>
        /// <param name="state"></param>
        private bool changeAcquireState(string Order_ID, eWholeDataState state, ref tWholeData wholeData, ref List<object> screenEvent)
        {
            // Scans acqImage in order and updates only the first item whose Order_ID matches.
            // Returns false when none matches, including when the list is empty.
            bool bRetVal = false;
            if (wholeData.acqImage.Count > 0)
            {
                for (int i = 0; i < wholeData.acqImage.Count; i++)
                {
                    if (wholeData.acqImage[i].Order_ID == Order_ID)
                    {
                        wholeData.acqImage[i].state = state;
                        bRetVal = true;

                        // Only STATE_ACQUIRE_IMAGE_UN_MAKE calls saveWholeData right away. Every
                        // other state change made here stays in memory.
                        if (state == eWholeDataState.STATE_ACQUIRE_IMAGE_UN_MAKE)
                        {
                            saveWholeData(wholeData);
                        }
                        break;
                    }
                }
            }

            return bRetVal;
        }

        /// <summary>
        /// コントローラー起動通知 (0x3200) を送信する
        /// </summary>
        /// <history>
        /// 2017/12/8 コントローラー起動通知作成
        /// <history>
        private void send3200()
        {

            //xml作成
            ZENROTIX.Controller.Common.XMLACC.IPC_3200 ipcMessage_3200 = new ZENROTIX.Controller.Common.XMLACC.IPC_3200();
            //IPCヘッダー
            ipcMessage_3200.m_FIPC_Header.m_FMessageID = "0x3200";
            // The XML version is the only body field set.
            ipcMessage_3200.m_FIPC_Body_3200.m_FTalmevexXMLVersion = 1;

            //構造体→メモリ;
            byte[] bMessage;
            XmlAccess.XMLStruct2Mem(ipcMessage_3200, out bMessage);

            // Sent without the encoding conversion and without a zero terminator. sendMessage's
            // result is not used.
            sendMessage(CRegAcc.getIpcName(eRegAcc_MODULE.MAIN_WORKFLOW_SERVICE), (uint)eIpcCmdMsgName.SERVER_EVENT_CONTROLLER_START_NOTICE, bMessage);
        }

        /// <summary>
        /// メッセージ：送信
        /// 機能：3C00(処理変更) 送信
        /// </summary>
        /// <param name="ipcB302"></param>
        /// <returns>
        /// </returns>
        private void send3C00(ZENROTIX.Controller.Common.XMLACC.IPC_B302 ipcB302)
        {
            //XML作成 開始
            ZENROTIX.Controller.Common.XMLACC.IPC_3C00 ipc3C00 = new ZENROTIX.Controller.Common.XMLACC.IPC_3C00();

            //IPCヘッダー
            ipc3C00.m_FIPC_Header.m_FMessageID = "0x3C00";

            //IPCボディ
            ipc3C00.m_FIPC_Body_3C00.m_FTalmevexXMLVersion = 1;

            //再プリント注文から 設定変更 を行った後、最初の注文では 通知
            if(ipcB302.m_FIPC_Body_B302.m_VChange_Content.Count > 0)
            {
                // One Change_Setting_Node is added per change-content entry, in the same order, so
                // index addresses both lists. Only the first node name of each entry is copied,
                // and an entry with no names leaves its node empty. For example, entries with
                // names [a, x] and [] give nodes [a] and [].
                for(int index = 0; index < ipcB302.m_FIPC_Body_B302.m_VChange_Content.Count; index++)
                {
                    ipc3C00.m_FIPC_Body_3C00.m_VChange_Setting_Node.Add(new ZENROTIX.Controller.Common.XMLACC.Change_Setting_Node());
                    if (ipcB302.m_FIPC_Body_B302.m_VChange_Content[index].m_VNode_Name.Count > 0)
                    {
                        string strNodeName = ipcB302.m_FIPC_Body_B302.m_VChange_Content[index].m_VNode_Name[0];
                        // ノード名の追加
                        ipc3C00.m_FIPC_Body_3C00.m_VChange_Setting_Node[index].m_VNode_Name.Add(strNodeName);
                    }
                }
            }

            //構造体→メモリ;
            byte[] bMessage;
            XmlAccess.XMLStruct2Mem(ipc3C00, out bMessage);

            // 処理変更通知 送信
            sendMessage(CRegAcc.getIpcName(eRegAcc_MODULE.MAIN_CONTROLLER), (uint)eIpcCmdMsgName.SERVER_CHANGESP_STATUS, bMessage);
        }

        /// <summary>
        /// ALLPRNXML 読み込み -> IP アドレス重複チェック -> 同一の IP アドレスがあった場合は削除 -> ALLPRNXML 書込み
        /// </summary>
        public void ipadressDuplicationCheck()
        {
            // 以下の条件で IP アドレスの被りを許容
            // ・周辺機器が EZLab に設定されている
            if (RunningMode.IsEZLabMode())
            {
                // When the running-mode check returns true, the printer file is neither read nor
                // written.
                return;
            }

            ZENROTIX.Controller.Common.XMLACC.ALLPRNXML allPrnxml;
            bool ip_addr_dpls_chck_dltd = false;
            // The list is loaded from CRegAcc's path and changed in memory. It is written back
            // only if an entry was removed.
            XmlAccess.XMLFile2Struct(CRegAcc.getAllPrinterInfoPath(), out allPrnxml);
            bool delete;
            // Each pass removes at most one entry and then rescans from the start, because
            // RemoveAt shifts the later indexes. The loop ends after a full pass removes nothing.
            do
            {
                delete = false;
                for (int i = 0; i < allPrnxml.m_VPrinters_Info.Count; i++)
                {
                    // Only entries with no unit number are candidates. One is removed when its
                    // first IP address equals that of any entry that has a unit number and its own
                    // m_FIF_Kind is not 4. j may equal i, but that pair never matches, since i has
                    // no unit number. For example, A (address X, no unit) and B (address X, unit
                    // 1) remove A.
                    if (allPrnxml.m_VPrinters_Info[i].m_VUnitNo.Count == 0)
                    {
                        bool ip_break_flg = false;
                        for (int j = 0; j < allPrnxml.m_VPrinters_Info.Count; j++)
                        {
                            if ((allPrnxml.m_VPrinters_Info[i].m_VIPAddress[0] == allPrnxml.m_VPrinters_Info[j].m_VIPAddress[0])
                               && (allPrnxml.m_VPrinters_Info[j].m_VUnitNo.Count > 0) && (allPrnxml.m_VPrinters_Info[i].m_FIF_Kind != 4)/*PrintTerminalは若番重複を許容するため対象外にする*/)
                            {
                                allPrnxml.m_VPrinters_Info.RemoveAt(i);
                                ip_addr_dpls_chck_dltd = true;
                                delete = true;
                                ip_break_flg = true; // マルチロールの削除を 1 回のみにするため
                                break;
                            }
                        }
                        // Leaving the outer loop after a removal keeps i from indexing the shifted
                        // list; the do loop then rescans.
                        if (ip_break_flg)
                        {
                            break;
                        }
                    }
                }
            } while (delete);

            if (ip_addr_dpls_chck_dltd)
            {
                // Writes the trimmed struct back through ALLPRNXMLMan.
                ALLPRNXMLMan.set(allPrnxml);
            }
        }
        #region [状態遷移]
        /// <summary>
        /// 環境設定状態遷移
        /// </summary>
        /// <history>
        /// 2016/06/02 新規作成
        /// </history>
        private void stateMachine_CONFIG_MANAGEMENT(EvtMsg messageID, object inEvent, ref List<object> screenEvent, ref tWholeData wholeData)
        {
            // The top-level state is held in this.state[2, 9], its sub-state in [3, 9] and a
            // further level in [4, 9]. Only UNSTART, STARTING_RESPONSE and STARTING react here;
            // any other top-level value ignores every message.
            switch (this.state[2, 9])
            {
                case eWholeState.CONFIG_MANAGEMENT_UNSTART:
                    // In UNSTART a launch request starts the module. The launch result arrives
                    // later as MSG_SETTING_MODULE_LAUNCHER_EXECUTE, and only a true result moves
                    // to STARTING with sub-state STARTING_IDLE. A false result leaves the state at
                    // UNSTART.
                    if ((messageID == EvtMsg.MSG_EVENT_SETTING_MODULE_LAUNCHER_EXECUTE)){
                        startSettingModule(inEvent);
                    }
                    else if ((messageID == EvtMsg.MSG_SETTING_MODULE_LAUNCHER_EXECUTE)){
                        if (((EventMessageBool)inEvent).Value == true)
                        {
                            // 環境設定状態遷移-起動中
                            changeStateW(2, 9, eWholeState.CONFIG_MANAGEMENT_STARTING);
                            //環境設定状態遷移-起動中待機
                            changeStateW(3, 9, eWholeState.CONFIG_MANAGEMENT_STARTING_IDLE);
                        }
                    }
                    break;

                case eWholeState.CONFIG_MANAGEMENT_STARTING_RESPONSE: // 環境設定状態遷移-起動中-応答受領待ち
                    if (messageID == EvtMsg.MSG_EVENT_SET_MAINTENANCE_STANDBY_WINDOW_VISIBLE_ON_RES_OK)//OK応答
                    {
                        // The OK response sets the same STARTING / STARTING_IDLE pair as a
                        // successful launch.
                        changeStateW(2, 9, eWholeState.CONFIG_MANAGEMENT_STARTING);
                        changeStateW(3, 9, eWholeState.CONFIG_MANAGEMENT_STARTING_IDLE);
                        try
                        {
                            // Sleep blocks this thread for one second before the window is brought
                            // forward. AppActivate is called only if the process has not exited.
                            // Any exception, such as no window found for the ID, is logged with
                            // its stack trace instead of thrown.
                            System.Threading.Thread.Sleep(1000);
                            if (!m_settingModuleProc.HasExited)
                            {
                                Interaction.AppActivate(m_settingModuleProc.Id);
                            }
                        }
                        catch (System.Exception ex)
                        {
                            m_OrderLog.LogToMemory(0, "stateMachine_CONFIG_MANAGEMENT() Exception : " + ex.Message + " : " + ex.GetType().ToString());
                            CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                        }
                    }
                    break;

                case eWholeState.CONFIG_MANAGEMENT_STARTING:// 環境設定状態遷移-起動中
                    // In STARTING the listed messages are handled whatever the sub-state is. Only
                    // a message that matches none of them reaches the sub-state switch. A false
                    // launch result here returns to UNSTART without touching the sub-state in [3,
                    // 9].
                    if (messageID == EvtMsg.MSG_EVENT_B301_REMAININGSALEABLE_NOTICE_REQ)
                    {
                        func_B301(messageID, inEvent, ref screenEvent, ref wholeData);  // B301処理
                    }
                    else if (messageID == EvtMsg.MSG_EVENT_3BE3_REPRINT_NOTICE_REQ)
                    {
                        func_3BE3(messageID, inEvent, ref screenEvent, ref wholeData);  // 3BE3処理
                    }
                    else if (messageID == EvtMsg.MSG_PAPER_INSERT_REPLY_OK)
                    {
                        func_B306(inEvent);  //B306処理---用紙挿入で使用
                    }
                    else if (messageID == EvtMsg.MSG_PAPER_OUT_REPLY_OK)
                    {
                        func_B307(inEvent);  //B307処理---用紙排出で使用
                    }
                    else if (messageID == EvtMsg.MSG_EVENT_B320_INSERT_DATA_REQ_EVE)
                    {
                        func_B321(inEvent);  // B321処理
                    }
                    else if (messageID == EvtMsg.MSG_EVENT_MAINTENANCE_STANDBY_WINDOW_B304_REQ)
                    {
                        func_B304();  //B304処理---関数内で環境設定IPCのハンドル有効化を実施。
                    }
                    else if (messageID == EvtMsg.MSG_EVENT_SETTING_MODULE_LAUNCHER_EXECUTE)
                    {
                        // A new launch request while already STARTING goes to restartSettingModule
                        // instead of startSettingModule.
                        restartSettingModule(inEvent);
                    }
                    else if (messageID == EvtMsg.MSG_EVENT_SETTING_MODULE_ACTIVATE)
                    {
                        //環境設定モジュールを前面に表示
                        try
                        {
                            // Bringing the module forward is skipped when no process object exists
                            // or it has exited. Any exception is dropped without a log line.
                            if (m_settingModuleProc != null)
                            {
                                if (!m_settingModuleProc.HasExited)
                                {
                                    Interaction.AppActivate(m_settingModuleProc.Id);
                                }
                            }

                        }
                        catch (System.Exception)
                        {
                        }
                    }
                    else if (messageID == EvtMsg.MSG_EVENT_B308_SETTINGEND_NORIFICATION)
                    {
                        func_B308(inEvent);  // B308処理
                    }
                    else if (messageID == EvtMsg.MSG_EVENT_B309_NOTICE_RESPONSE)
                    {
                        func_B309(inEvent);  // B309処理
                    }
                    else if (messageID == EvtMsg.MSG_EVENT_B30D_DENSITY_NORIFICATION)
                    {
                        func_B30D(inEvent);  // B30D処理
                    }
                    else if (messageID == EvtMsg.TIMER_EXPERATION_B30D)
                    {
                        func_B30Dtimeout();  // B30Dtimeout処理
                    }
                    else if (messageID == EvtMsg.MSG_EVENT_SKIP_REQ)
                    {
                        func_3804(inEvent);  // 3804処理
                    }
                    else if (messageID == EvtMsg.MSG_EVENT_B30E_REQUEST_NOTICE)
                    {
                        func_B30E(inEvent);  // B30E処理
                    }
                    else if (messageID == EvtMsg.MSG_EVENT_B30F_BACKUP_NOTICE)
                    {
                        func_B30F(inEvent); // B30F処理
                    }
                    else if (messageID == EvtMsg.MSG_EVENT_B320_TIMEOUT_MODIFY_REQ)
                    {
                        func_B320(inEvent, ref wholeData); // B320処理
                    }
                    else if (messageID == EvtMsg.MSG_SETTING_MODULE_LAUNCHER_EXECUTE)
                    {
                        //起動タイムアウト処理

                        // （環境設定モジュールが立ち上がらず）起動時間が経過したときメッセージが送られてくる
                        if (((EventMessageBool)inEvent).Value == false)
                        {
                            //環境設定状態遷移-未起動
                            changeStateW(2, 9, eWholeState.CONFIG_MANAGEMENT_UNSTART);
                        }

                    }

                    #region [サブ状態遷移]
                    else
                    {
                        // In STARTING_IDLE only B300 is handled. In STARTING_WAIT_APCM_RESPONSE a
                        // 3BE6 notice is handled first. Otherwise the level in state[4, 9] decides
                        // whether the response timer calls the timeout handler with 2 (TIMEOUT1)
                        // or with 1 (TIMEOUT2).
                        switch (this.state[3, 9])
                        {
                            case eWholeState.CONFIG_MANAGEMENT_STARTING_IDLE:
                                if (messageID == EvtMsg.MSG_EVENT_B300_START_NOTICE_REQ)
                                {
                                    func_B300();  // B300処理
                                }
                                break;
                            case eWholeState.CONFIG_MANAGEMENT_STARTING_WAIT_APCM_RESPONSE:
                                if (messageID == EvtMsg.MSG_EVENT_3BE6_NOTICE_REQ)
                                {
                                    func_3BE6(inEvent);  // 3BE6処理
                                }
                                #region [サブ状態遷移：CONFIG_MANAGEMENT_STARTING_WAIT_APCM_RESPONSE_WAIT_TIMEOUT]
                                else if (this.state[4, 9] == eWholeState.CONFIG_MANAGEMENT_STARTING_WAIT_APCM_RESPONSE_WAIT_TIMEOUT1)
                                {
                                    if (messageID == EvtMsg.TIMER_EXPERATION_SET_MAINTENANCE_STANDBY_WINDOW_RES1)
                                    {
                                        func_CONFIG_MANAGEMENT_STARTING_WAIT_APCM_RESPONSE_WAIT_TIMEOUT((uint)2);//送信/ｴﾗｰ分岐はここで処理を行う
                                    }
                                }
                                else if (this.state[4, 9] == eWholeState.CONFIG_MANAGEMENT_STARTING_WAIT_APCM_RESPONSE_WAIT_TIMEOUT2)
                                {
                                    if (messageID == EvtMsg.TIMER_EXPERATION_SET_MAINTENANCE_STANDBY_WINDOW_RES1)
                                    {
                                        func_CONFIG_MANAGEMENT_STARTING_WAIT_APCM_RESPONSE_WAIT_TIMEOUT((uint)1);
                                    }
                                }
                                #endregion
                                break;
                        }
                    }
                    #endregion
                    break;


            }
        }


        /// <summary>
        /// 画像取得すべきジョブの出力開始するかチェックする
        /// 
        /// ※実行開始前に各注文のこれが取得されるとキューに入らない
        /// </summary>
        /// <returns></returns>
        private bool checkJudgeOk(ref tWholeData wholeData)
        {
            // Picks at most one judge item per call. The item is moved on through setJudgeState,
            // its ID goes to JudgeProcOrder, procAlbumStatusChange is called, and true is
            // returned. In mode 0 the first ready item in list order wins. In modes 1 and 2 a
            // ready item with SCHEDULE priority and reason START_FRAME wins first: ready X (other
            // priority) then ready Y (scheduled, START_FRAME) picks Y. With no pick, or an unknown
            // mode, JudgeProcOrder is cleared and false returned.
            if (wholeData.judge.Count > 0)
            {
                switch (CCommonConfigXml.getOrderPriority())
                {
                    case 0: // オーダー優先を実行する
                        {
                            for (int i = 0; i < wholeData.judge.Count; i++)
                            {
                                if (wholeData.judge[i].state == eWholeDataState.STATE_JUDGe_PRICESHEET_READY)
                                {
                                    // The new state is whatever setJudgeState returns, not
                                    // STATE_JUDGE_OK written directly.
                                    wholeData.judge[i].state = setJudgeState(wholeData.judge[i], eWholeDataState.STATE_JUDGE_OK);

                                    //判定NGを出力する為、取得された状態をセットする
                                    wholeData.JudgeProcOrder = wholeData.judge[i].Order_ID;
                                    //アルバム印刷先
                                    procAlbumStatusChange(wholeData.judge[i].Order_ID);
                                    return true;
                                }
                            }
                            break;
                        }
                    case 1: // 標準優先を実行する
                    case 2: // 排出口優先を実行する
                        {
                            //まずは送りコマで判定済みの注文で早い順
                            for (int i = 0; i < wholeData.judge.Count; i++)
                            {
                                if (wholeData.judge[i].priority == eWholeDataPriority.SCHEDULE &&
                                    wholeData.judge[i].highPriorityReason == eHighPriorityReason.START_FRAME &&
                                    wholeData.judge[i].state == eWholeDataState.STATE_JUDGe_PRICESHEET_READY)
                                {
                                    wholeData.judge[i].state = setJudgeState(wholeData.judge[i], eWholeDataState.STATE_JUDGE_OK);
                                    //判定NGを出力する為、取得された状態をセットする
                                    wholeData.JudgeProcOrder = wholeData.judge[i].Order_ID;
                                    //アルバム印刷先
                                    procAlbumStatusChange(wholeData.judge[i].Order_ID);
                                    return true;
                                }
                            }

                            for (int i = 0; i < wholeData.judge.Count; i++)
                            {
                                if (wholeData.judge[i].state == eWholeDataState.STATE_JUDGe_PRICESHEET_READY)
                                {
                                    wholeData.judge[i].state = setJudgeState(wholeData.judge[i], eWholeDataState.STATE_JUDGE_OK);

                                    //判定NGを出力する為、取得された状態をセットする
                                    wholeData.JudgeProcOrder = wholeData.judge[i].Order_ID;
                                    //アルバム印刷先
                                    procAlbumStatusChange(wholeData.judge[i].Order_ID);
                                    return true;
                                }
                            }
                            break;
                        }
                }
            }

            // Clearing JudgeProcOrder on every false return keeps an ID from an earlier call from
            // looking current.
            wholeData.JudgeProcOrder = string.Empty;
            return false;
        }

        #endregion
    }
}
