namespace ZENROTIX.Controller.ManageOrder
{
    using ZENROTIX.COMMON.LOG;
    using ZENROTIX.Controller.Common;
    using ZENROTIX.Controller.Common.XMLACC;
    using ZENROTIX.Controller.ManageQueue;
    using ZENROTIX.Controller.TALMEVEXImgIFCs;
    using ZENROTIX.Controller.OperationScreen;
    using ZENROTIX.DB.manageEZiSClickData;
    using ZENROTIX.DB.manageOrder;
    using ZENROTIX.DB.manageTotalData;
    using ZENROTIX.IPC;
    using ZENROTIX.NHFplus;
    using ZENROTIX.OutDeviceIf;
    using ZENROTIX.OutImageCreate;
    using System;
    using System.Runtime.InteropServices;
    using System.IO;
    using System.ServiceProcess;
    using System.Diagnostics;

    public partial class MainControl
    {
        [DllImport("GFunction.dll")]
        public static extern bool CheckAndKillRemainProcess(string exePath);

        /// <summary>
        /// Handles operator replies to error and attention dialogs. The IPC body carries the path
        /// of an XML file, and that file's main number chooses the reply. Some replies set a result
        /// flag and release the semaphore a thread is blocked on. Others queue an event for order
        /// processing instead. Case values match the numbers in the semaphore names, for example
        /// 0x2711 is 10001 and 0x3a98 is 15000. Always returns 1, even when the handler fails.
        /// </summary>
        public int IpcRxFunc7001(object obj)
        {
            try
            {
                TIpcData data = (TIpcData) obj;
                // The copy is trimmed to dataLen because the receive buffer may be longer than the
                // message. Parsing the whole array could read trailing bytes as XML.
                byte[] buffer = new byte[data.dataLen];
                Buffer.BlockCopy(data.data, 0, buffer, 0, (int) data.dataLen);
                IPC_7001 ipc_7001;
                XmlAccess.XMLMem2Struct<IPC_7001>(buffer, out ipc_7001);
                string file = ipc_7001.m_FIPC_Body_7001.m_VXMLFilePath[0];
                ErrorOccur occur;
                XmlAccess.XMLFile2Struct<ErrorOccur>(file, out occur);
                EventMessageResult result;
                EventMessage message;
                EventMessageInpIReason reason;
                EventMessageHDCheckAttnRes res;
                EventMessageHDCheckAttnRes res2;
                EventMessagePrinterCheckAdjusting adjusting;
                switch (occur.m_FMainNumber)
                {
                    case 0x2710:
                        result = new EventMessageResult();
                        result.MessageID = EvtMsg.EVENT_RESULT_QUIT_DIALOG;
                        // Only "FirstButton" counts as a positive answer. Any other value,
                        // including an empty one, gives the negative result.
                        if (occur.m_VReleaseButton[0] == "FirstButton")
                        {
                            result.Result = 1;
                        }
                        else
                        {
                            result.Result = 0;
                        }
                        // End_Mode and Defrag are fixed for this reply. Only Result depends on the
                        // button pressed.
                        result.End_Mode = 2;
                        result.Defrag = 0;
                        this.m_QueueBuffer.EnqueueEvent(result);
                        break;

                    case 0x2711:
                        if (occur.m_VReleaseButton[0] == "FirstButton")
                        {
                            commonGlobal.ErrAttn10001SemaphoreResult = true;
                        }
                        else
                        {
                            commonGlobal.ErrAttn10001SemaphoreResult = false;
                        }
                        // The result is stored before Release so the woken thread reads this
                        // reply's answer. Releasing first could let it read the previous value.
                        commonGlobal.ErrAttn10001Semaphore.Release(1);
                        // The display flag is cleared after the release, so the next request for
                        // this dialog opens a new one.
                        commonGlobal.ErrAttn10001SemaphoreDispFlg = false;
                        break;

                    case 0x2712:
                        commonGlobal.ErrAttn10002Semaphore.Release(1);
                        break;

                    case 0x2713:
                        commonGlobal.ErrAttn10003Semaphore.Release(1);
                        break;

                    case 0x2717:
                        if (occur.m_VReleaseButton[0] == "FirstButton")
                        {
                            commonGlobal.ErrAttn10007SemaphoreResult = true;
                        }
                        else
                        {
                            commonGlobal.ErrAttn10007SemaphoreResult = false;
                        }
                        commonGlobal.ErrAttn10007Semaphore.Release(1);
                        break;

                    case 0x2744:
                        commonGlobal.ErrAttn10052Semaphore.Release(1);
                        break;

                    case 0x2718:
                        if (occur.m_VReleaseButton[0] == "FirstButton")
                        {
                            commonGlobal.ErrAttn10008SemaphoreResult = true;
                        }
                        else
                        {
                            commonGlobal.ErrAttn10008SemaphoreResult = false;
                        }
                        commonGlobal.ErrAttn10008Semaphore.Release(1);
                        break;

                    case 0x271a:
                        commonGlobal.ErrAttn10010Semaphore.Release(1);
                        break;

                    case 0x271b:
                        // This reply does not release a semaphore. A first-button reply queues the
                        // HD repair event, and any other reply only stores false.
                        if (occur.m_VReleaseButton[0] == "FirstButton")
                        {
                            commonGlobal.ErrAttn10011SemaphoreResult = true;
                            message = new EventMessage();
                            message.MessageID = EvtMsg.ManageOrder_EvtMsg_HDRepairResult;
                            this.m_QueueBuffer.EnqueueEvent(message);
                        }
                        else
                        {
                            commonGlobal.ErrAttn10011SemaphoreResult = false;
                        }
                        break;

                    case 0x271c:
                        commonGlobal.ErrAttn10012Semaphore.Release(1);
                        break;

                    case 0x271d:
                        commonGlobal.ErrAttn10013Semaphore.Release(1);
                        break;

                    case 0x2722:
                        reason = new EventMessageInpIReason();
                        reason.MessageID = EvtMsg.ManageOrder_EvtMsg_InputStopReasonResult;
                        if (occur.m_VReleaseButton[0] == "FirstButton")
                        {
                            reason.IsProc = true;
                        }
                        else
                        {
                            reason.IsProc = false;
                        }
                        this.m_QueueBuffer.EnqueueEvent(reason);
                        break;

                    case 0x2723:
                    case 0x2724:
                        res = new EventMessageHDCheckAttnRes();
                        // Three-way mapping: the first button means restart, the second means
                        // stop, and anything else, including no button, means cancel.
                        if (occur.m_VReleaseButton[0] == "FirstButton")
                        {
                            res.Response = eATTENTION_RESPONSE.eATTENTION_RESPONSE_RESTART;
                        }
                        else if (occur.m_VReleaseButton[0] == "SecondButton")
                        {
                            res.Response = eATTENTION_RESPONSE.eATTENTION_RESPONSE_STOP;
                        }
                        else
                        {
                            res.Response = eATTENTION_RESPONSE.eATTENTION_RESPONSE_CANCEL;
                        }
                        res.MessageID = EvtMsg.ManageOrder_EvtMsg_HDCheckAttnRes;
                        this.m_QueueBuffer.EnqueueEvent(res);
                        break;

                    // This reply always means stop, whichever button was pressed.
                    case 0x272a:
                        res2 = new EventMessageHDCheckAttnRes();
                        res2.Response = eATTENTION_RESPONSE.eATTENTION_RESPONSE_STOP;
                        res2.MessageID = EvtMsg.ManageOrder_EvtMsg_HDCheckAttnRes;
                        this.m_QueueBuffer.EnqueueEvent(res2);
                        break;

                    case 0x2726:
                        commonGlobal.ErrAttn10022Semaphore.Release(1);
                        break;

                    case 0x2735:
                        // The display flag is cleared and the pending count is read under the same
                        // lock the requesting side uses. A new request then either sees the dialog
                        // as closed or is counted before this check.
                        lock (commonGlobal.ErrAttn10037LockObject)
                        {
                            commonGlobal.ErrAttn10037SemaphoeDispFlg = false;
                            // The adjusting event is queued only when at least one request is
                            // still pending. With none pending, the reply only closes the dialog.
                            if (commonGlobal.ErrAttn10037SemaphoreResult.Count > 0)
                            {
                                adjusting = new EventMessagePrinterCheckAdjusting();
                                adjusting.MessageID = EvtMsg.ManageOrder_EvtMsg_PrinterCheckAdjusting;
                                this.m_QueueBuffer.EnqueueEvent(adjusting);
                            }
                        }
                        break;

                    case 0x273a:
                        commonGlobal.ErrAttnSubFolderNotExistDispFlg = false;
                        break;

                    case 0x3a98:
                        // Sub-numbers of 0x3e8 (1000) or more have no semaphore slot here and are
                        // ignored. Every smaller value except 0x321 (801) indexes
                        // ErrAttn15000Semaphore directly.
                        if (occur.m_FSubNumber >= 0x3e8)
                        {
                            break;
                        }
                        if (occur.m_FSubNumber != 0x321)
                        {
                            commonGlobal.ErrAttn15000Semaphore[occur.m_FSubNumber].Release(1);
                        }
                        else
                        {
                            commonGlobal.ErrAttn15000_0801Semaphore.Release(1);
                        }
                        break;

                    case 0x3aa2:
                        if (occur.m_FSubNumber != 7)
                        {
                            commonGlobal.ErrAttn15010Semaphore[occur.m_FSubNumber].Release(1);
                        }
                        else
                        {
                            // Sub-number 7 is the only 15010 entry that can have several threads
                            // waiting on one dialog, so it releases all of them at once.
                            lock (commonGlobal.ErrAttn15010_0007)
                            {
                                // Every waiter counted in ErrAttn15010_0007Count is released in
                                // one call, and the count is reset inside the same lock. A thread
                                // that registers after the reset waits for the next reply instead
                                // of being released twice.
                                commonGlobal.ErrAttn15010Semaphore[occur.m_FSubNumber].Release(commonGlobal.ErrAttn15010_0007Count);
                                commonGlobal.ErrAttn15010_0007Count = 0;
                            }
                        }
                        break;

                    case 0x3aa3:
                        commonGlobal.ErrAttn15011Semaphore[occur.m_FSubNumber].Release(1);
                        break;

                    case 0x3aa4:
                        commonGlobal.ErrAttn15012Semaphore[occur.m_FSubNumber].Release(1);
                        break;

                    case 0x3a99:
                        commonGlobal.ErrAttn15001Semaphore.Release(1);
                        break;

                    case 0x3a9a:
                        if (occur.m_VReleaseButton[0] == "FirstButton")
                        {
                            commonGlobal.ErrAttn15002SemaphoreResult = true;
                        }
                        else
                        {
                            commonGlobal.ErrAttn15002SemaphoreResult = false;
                        }
                        commonGlobal.ErrAttn15002Semaphore.Release(1);
                        break;

                    case 0x3a9b:
                        commonGlobal.ErrAttn15003Semaphore.Release(1);
                        break;

                    case 0x1aaf:
                        commonGlobal.ErrAttn6831Semaphore.Release(1);
                        break;

                    case 0x76f:
                        commonGlobal.ErrAttn1903Semaphore.Release(1);
                        break;

                    case 0x73a:
                        if (occur.m_VReleaseButton[0] == "FirstButton")
                        {
                            commonGlobal.ErrAttn1850SemaphoreResult = true;
                        }
                        else
                        {
                            commonGlobal.ErrAttn1850SemaphoreResult = false;
                        }
                        commonGlobal.ErrAttn1850Semaphore.Release(1);
                        break;

                    case 0x73b:
                        if (occur.m_VReleaseButton[0] == "FirstButton")
                        {
                            commonGlobal.ErrAttn1851SemaphoreResult = true;
                        }
                        else
                        {
                            commonGlobal.ErrAttn1851SemaphoreResult = false;
                        }
                        commonGlobal.ErrAttn1851Semaphore.Release(1);
                        break;

                    case 0x73c:
                        commonGlobal.ErrAttn1852Semaphore.Release(1);
                        break;

                    case 0x73d:
                        commonGlobal.ErrAttn1853Semaphore.Release(1);
                        break;

                    case 0x7b5:
                        commonGlobal.ErrAttn1973Semaphore.Release(1);
                        break;

                    case 0x7c9:
                        if (occur.m_VReleaseButton[0] == "FirstButton")
                        {
                            commonGlobal.ErrAttn1993SemaphoreDispFlg = true;
                        }
                        else
                        {
                            commonGlobal.ErrAttn1993SemaphoreDispFlg = false;
                        }
                        commonGlobal.ErrAttn1993Semaphore.Release(1);
                        break;

                    case 0x271e:
                        commonGlobal.ErrAttn10014Semaphore.Release(1);
                        break;

                    case 0x271f:
                        if (occur.m_VReleaseButton[0] == "FirstButton")
                        {
                            commonGlobal.ErrAttn10015SemaphoreResult = true;
                        }
                        else
                        {
                            commonGlobal.ErrAttn10015SemaphoreResult = false;
                        }
                        commonGlobal.ErrAttn10015Semaphore.Release(1);
                        break;

                    case 0x3a9d:
                        commonGlobal.ErrAttn15005Semaphore.Release(1);
                        break;

                    case 0x272b:
                        if (occur.m_VReleaseButton[0] == "FirstButton")
                        {
                            commonGlobal.ErrAttn10027SemaphoreResult = true;
                        }
                        else
                        {
                            commonGlobal.ErrAttn10027SemaphoreResult = false;
                        }
                        commonGlobal.ErrAttn10027Semaphore.Release(1);
                        break;

                    // Four main numbers share one dialog, one flag and one semaphore, so a reply
                    // to any of them releases the same waiter.
                    case 0x272d:
                    case 0x272e:
                    case 0x272f:
                    case 0x2730:
                        commonGlobal.ErrAttnBuckupDataSemaphoeDispFlg = occur.m_VReleaseButton[0] == "FirstButton";
                        commonGlobal.ErrAttnBuckupDataSemaphoe.Release(1);
                        break;
                }
                // Logged only after a successful dispatch. An unknown main number still reaches
                // this line without any release.
                this.m_OrderLog.LogToMemory(2, "[IPC Recv]IpcRxFunc7001 (MainNumber = " + occur.m_FMainNumber + ")");
            }
            catch (Exception exception)
            {
                this.m_OrderLog.LogToMemory(0, "IpcRxFunc7001() : " + exception.Message + " : " + exception.GetType());
                CCommonLog.putLogStackTrace(this.m_OrderLog, exception.StackTrace);
                this.m_OrderLog.FileOut();
            }
            return 1;
        }

        /// <summary>
        /// Handles the reply to an error search. It sets ErrAttn10000SemaphoreDispFlg and then
        /// releases the waiting thread. Exactly one Release happens on each successful path,
        /// whether or not any replies came back.
        /// </summary>
        public int IpcRxFunc7004(object obj)
        {
            try
            {
                TIpcData data = (TIpcData) obj;
                byte[] buffer = new byte[data.dataLen];
                Buffer.BlockCopy(data.data, 0, buffer, 0, (int) data.dataLen);
                IPC_7004 ipc_7004;
                XmlAccess.XMLMem2Struct<IPC_7004>(buffer, out ipc_7004);
                string file = ipc_7004.m_FIPC_Body_7004.m_VXMLFilePath[0];
                ErrorSearch search;
                XmlAccess.XMLFile2Struct<ErrorSearch>(file, out search);
                if (search.m_FThisErrorOccured.m_VErrorSearchReply.Count > 0)
                {
                    // Starts as false and becomes true only if some reply has main number 0x2710
                    // (10000). This means a dialog for that number is already shown.
                    commonGlobal.ErrAttn10000SemaphoreDispFlg = false;
                    for (int i = 0; i < search.m_FThisErrorOccured.m_VErrorSearchReply.Count; i++)
                    {
                        if (search.m_FThisErrorOccured.m_VErrorSearchReply[i].m_VMainNumber[0] == 0x2710)
                        {
                            commonGlobal.ErrAttn10000SemaphoreDispFlg = true;
                            break;
                        }
                    }
                    commonGlobal.ErrAttn10000Semaphore.Release(1);
                }
                else
                {
                    commonGlobal.ErrAttn10000SemaphoreDispFlg = false;
                    commonGlobal.ErrAttn10000Semaphore.Release(1);
                }
                this.m_OrderLog.LogToMemory(2, "[IPC Recv]IpcRxFunc7004");
            }
            catch (Exception exception)
            {
                this.m_OrderLog.LogToMemory(0, "IpcRxFunc7004() : " + exception.Message + " : " + exception.GetType());
                CCommonLog.putLogStackTrace(this.m_OrderLog, exception.StackTrace);
                this.m_OrderLog.FileOut();
            }
            return 1;
        }

        /// <summary>
        /// Called when an IPC message could not be handled. It logs the header fields and dumps the
        /// raw payload to a new temporary file, then logs the file name so the payload can be
        /// inspected later.
        /// </summary>
        public int ErrCallbackFunc(object obj, eTalmevexIpcResult errNo)
        {
            try
            {
                TIpcData data = (TIpcData) obj;
                this.m_OrderLog.LogToMemory(0, "ErrCallbackFunc()");
                this.m_OrderLog.LogToMemory(0, "                 : ErrNo=" + errNo);
                this.m_OrderLog.LogToMemory(0, "                 : MessageID=0x" + data.messageID.ToString("X"));
                this.m_OrderLog.LogToMemory(0, "                 : computerName=" + data.computerName);
                this.m_OrderLog.LogToMemory(0, "                 : ReplyName=" + data.ReplyName);
                this.m_OrderLog.LogToMemory(0, "                 : threadID=" + data.threadID);
                this.m_OrderLog.LogToMemory(0, "                 : DataLen=" + data.dataLen);
                // Each byte is widened to one char, not decoded, so the dump writes the payload
                // bytes one for one. The whole data array is written, not just dataLen bytes.
                char[] chArray = new char[data.data.Length];
                for (int i = 0; i < data.data.Length; i++)
                {
                    chArray[i] = (char) data.data[i];
                }
                // GetTempFileName creates a new empty file with a unique name on every call. Each
                // failure therefore leaves its own file behind.
                string tempFileName = Path.GetTempFileName();
                StreamWriter writer = new StreamWriter(tempFileName);
                writer.Write(chArray);
                writer.Close();
                this.m_OrderLog.LogToMemory(0, "ErrCallbackFunc() = " + tempFileName);
                this.m_OrderLog.FileOut();
            }
            catch (Exception exception)
            {
                this.m_OrderLog.LogToMemory(0, "ErrCallbackFunc() : " + exception.Message + " : " + exception.GetType());
                CCommonLog.putLogStackTrace(this.m_OrderLog, exception.StackTrace);
                this.m_OrderLog.FileOut();
            }
            return 1;
        }

        [DllImport("KeyConect.dll", CallingConvention=CallingConvention.Cdecl)]
        private static extern int FnKeyConect();
        [DllImport("user32.dll")]
        private static extern uint RegisterWindowMessage(string lpString);
        [DllImport("user32.dll")]
        private static extern bool PostMessage(uint hWnd, uint msg, uint wParam, uint lParam);
        [DllImport("Kernel32.dll", CharSet=CharSet.Auto)]
        private static extern bool MoveFileEx(string lpExistingFileName, string lpNewFileName, uint dwFlags);
        [DllImport("netapi32.DLL")]
        private static extern uint NetShareAdd([MarshalAs(UnmanagedType.LPWStr)] string strServer, int dwLevel, ref SHARE_INFO_502 buf, out uint prm_err);
        [DllImport("netapi32.DLL")]
        private static extern uint NetShareDel([MarshalAs(UnmanagedType.LPWStr)] string strServer, [MarshalAs(UnmanagedType.LPWStr)] string FolderName, int aaa);

        private const int MIN_FREESPACE = 3;
        private const string HD_SECTION = "HDSpace";
        private const string HD_KEY = "LowestCapacity";
        /// <summary>
        /// 60000 ms in a minute. CHANGE_MM_SEC below has the same value (0xea60).
        /// </summary>
        private const uint MSECOND_PER_MINUTE = 60000;
        private const uint RESERVE_WASTE_TIME = 0x11;
        private const uint L_SETTING_NUM = 0x18;
        private const uint SIX_SETTING_NUM = 12;
        private const uint LONG_SETTING_NUM = 8;
        private const uint ONE = 1;
        private const uint CHANGE_MM_SEC = 0xea60;
        /// <summary>
        /// 0xffff is the broadcast window handle for PostMessage, used to reach all top-level
        /// windows.
        /// </summary>
        private const uint HWND_BROADCAST = 0xffff;
        private const int m_ciMacAddrLen = 12;
        private const int m_ciEZCSerialPlusIPAddrLen = 0x10;
        /// <summary>
        /// Flag for MoveFileEx that lets the move overwrite an existing target file.
        /// </summary>
        private const uint MOVEFILE_REPLACE_EXISTING = 1;
        private ZENROTIX.Controller.OperationScreen.proOperationFrm m_proOpeFrm;
        private OprationScreenValue m_opeScrnVal;
        private ZENROTIX.Controller.OperationScreen.OperationScreen m_OpeScreen;
        private manageOrderData m_ManageOrderData;
        private manageEZiSClickData m_ManageEZiSClickData;
        private ObserveFolder m_obf;
        private ZENROTIX.Controller.ManageQueue.ManageQueueBuffer m_QueueBuffer;
        private ManageTimer m_Timer;
        private ZENROTIX.Controller.TALMEVEXImgIFCs.TALMEVEXImgIFCs m_TalmevexImgIfCs;
        private ZENROTIX.Controller.OperationScreen.frmSplashScreen m_SplashFrm;
        private ZENROTIX.OutImageCreate.OutImageCreate m_outImageCreate;
        public OutDevice4TalmevexPrinter m_OD4P;
        public OutDeviceRenveRex m_OD4Pub;
        public ManageOrderProc m_OrderSubThread;
        public OutDevice4EZLab m_OD4EZLab;
        public OutDevice4EZSM m_OD4EZSM;
        public manageEZOM m_ezom;
        public OnePassProc m_OnePassThread;
        private manageTotalData m_ManageTotalData;
        private COrderDisposer m_OrderDisposer;

        // SHARE_INFO_502 は MainControl.15.cs の定義を使う（mainControl.14.cs の NetShareAdd）
#if false
        /// <summary>
        /// Layout used by NetShareAdd at level 502. Field order and types must match the native
        /// structure.
        /// </summary>
        private struct SHARE_INFO_502  // NetShareAdd、NetShareDel用
        {
            public string shi502_netname;           // 共有名称
            public uint shi502_type;                // リソースタイプ
            public string shi502_remark;            // コメント
            public uint shi502_permissions;         // パーミッション
            public uint shi502_max_uses;            // 最大接続人数
            public uint shi502_current_uses;        // 現在の接続人数
            public string shi502_path;              // 詳しくはMSDN共有リソースの情報を取得する参照
            public string shi502_passwd;            // パスワード
            public uint shi502_reserved;            // 予約済み
            public uint shi502_security_descriptor; // 共有に対するセキュリティ記述子へのポインタ
        }
#endif
    }
}
