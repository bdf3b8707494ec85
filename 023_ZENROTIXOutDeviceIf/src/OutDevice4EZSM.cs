/*
 * Sends print orders to a server through HTTP calls under /ezsmapi/. StartOutJob, OutImage,
 * EndOutJob and AbortJob only queue command objects. A single background worker takes them off the
 * queue, registers the order with startorder when the job's first image arrives, sends each image
 * with addframe and finishes with endorder or cancelorder. Results go to the dispatcher as events
 * on the shared ManageQueueBuffer. Per-job state lives in m_ListEZSMStartJob, which the worker and
 * the public stop and abort methods share. A named semaphore counts queued commands, and a
 * one-slot named semaphore lets PauseAll hold the worker.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using System.Threading;

using System.Runtime.InteropServices;
using System.Net;
using System.Security.Principal;
using System.Security.AccessControl;

using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.COMMON.LOG;
using ICSharpCode.SharpZipLib.Zip;

namespace ZENROTIX.OutDeviceIf
{
    /// <summary>
    /// Implements OutDeviceIf by turning job, image and end commands into HTTP requests. Its public
    /// entry points return at once, and the real work happens on the worker thread that the
    /// constructor starts. SetURLAndSharedFolder must run before any request, because every request
    /// URL is built from m_ServerURL.
    /// </summary>
    public class OutDevice4EZSM : OutDeviceIf
    {
        /// <summary>
        /// HTTP method names passed to CnmpiHttpComm.SendHttpRequest and the proxy probe. GET is
        /// used for getsysteminfo and for CheckProxyServer; every other request in this class is
        /// sent with POST.
        /// </summary>
        private const string HTTP_POST_STR = "POST";
        private const string HTTP_GET_STR = "GET";
        /// <summary>
        /// Path segment that nmpiRequest inserts between m_ServerURL and the command name. The
        /// other request methods write the same prefix inline in their URLs, so changing this
        /// constant does not affect them.
        /// </summary>
        private const string EZSM_STR = "/ezsmapi/";
        private const string STR_ZIP_FILE_PATH = "\\PF.ZIP";

        /// <summary>
        /// Win32 call that connects to a network share with explicit credentials.
        /// AuthenticateFolderAccess passes it a NETRESOURCE whose field order must stay as declared
        /// at the end of this class. A return value of 0 (eReturnValue.NO_ERROR) means the
        /// connection succeeded.
        /// </summary>
        [DllImport("mpr.DLL", EntryPoint = "WNetAddConnection2")]
        public static extern uint WNetAddConnection2(NETRESOURCE NetResource, string Password, string UserName, uint Flags);

        /// <summary>
        /// Native routine that takes a stored string and writes its restored form into a buffer
        /// allocated by the caller. AuthenticateFolderAccess allocates 1025 unmanaged bytes for
        /// each call, copies them back and frees the buffer itself.
        /// </summary>
        [DllImport("talmevexCore280.dll")]
        private static extern void talmevexCore2_PasswordRestore(string stHex, IntPtr decPassWord);

        /// <summary>
        /// Name of the semaphore that counts queued commands. Because the semaphore is named, any
        /// other Semaphore created with the same name opens the same kernel object and shares its
        /// count.
        /// </summary>
        public static string COMMAND_QUE_SEMAPHO_NAME = "EZSM_semaphore_CommandQue";

        /// <summary>
        /// Base server URL; request paths such as /ezsmapi/startorder are appended to it. It is
        /// empty until SetURLAndSharedFolder runs, and in remote mode it comes from
        /// RemotePJP.ServerUri.
        /// </summary>
        private string m_ServerURL = String.Empty;
        /// <summary>
        /// Network folder that receives image copies, one subfolder per server order ID. It is set
        /// to empty in remote mode, where images are uploaded instead of copied.
        /// </summary>
        private string m_strSharedFolderPath = String.Empty;
        /// <summary>
        /// Commands waiting for the worker. Each Enqueue is paired with one release of
        /// semaphore_commandque. Both enqueueing and dequeueing happen under m_lockObject.
        /// </summary>
        private Queue<object> m_CommandQueue = new Queue<object>();
        /// <summary>
        /// Guards m_CommandQueue and the m_AbortCalled flags that the worker, AbortJob and
        /// IsAbortJob read and write. It is a different object from m_LockObject further down,
        /// which only GetPaperNo uses.
        /// </summary>
        private readonly object m_lockObject = new object();
        /// <summary>
        /// One entry per started job, always looked up by Job_ID. An entry holds the server order
        /// ID, frame counters, images buffered out of order and one-shot error flags. The worker
        /// adds entries on T_START_JOB; CreateEndJobInfo, CreateAbortJobInfo and StopThread remove
        /// them.
        /// </summary>
        private List<EZSMStartJob> m_ListEZSMStartJob = new List<EZSMStartJob>();

        /// <summary>
        /// 用紙No.一時管理用
        /// </summary>
        private List<PaperNoManagement> m_PaperNoManagement = new List<PaperNoManagement>();

        /// <summary>
        /// Printer poller. It receives this instance at construction and its URL from
        /// SetURLAndSharedFolder. StartEZSMPolling starts it and StopThread stops it.
        /// </summary>
        private PrinterInfoPolling m_PrinterPolling;
        /// <summary>
        /// Shared HTTP helper used for most requests. Most callers set OutDevice and JobID just
        /// before a request, so those properties carry over from whichever call set them last.
        /// </summary>
        private CnmpiHttpComm m_CnmpiHttpComm;
        /// <summary>
        /// Dispatcher queue. Every status, completion and error event this class produces is pushed
        /// through EnqueueEvent on it.
        /// </summary>
        private ManageQueueBuffer m_QueueBuffer;
        /// <summary>
        /// Counts the commands in m_CommandQueue. The worker waits on it once for each command it
        /// processes.
        /// </summary>
        private Semaphore semaphore_commandque;
        /// <summary>
        /// Set by StopThread. The worker checks it only after finishing a command, which is why
        /// StopThread enqueues a dummy object to wake the worker.
        /// </summary>
        private bool m_EndFlag;
        /// <summary>
        /// Per-printer state array sent to the dispatcher. Initialize assigns it and
        /// UpdateMultiPrnInfoObject rebuilds it. It is null until one of them runs, which the
        /// notification methods check before using it.
        /// </summary>
        private MultiPrinterInf[] m_MultiPrnInf;
        /// <summary>
        /// Serialises GetPaperNo only. It is separate from m_lockObject, so it does not order
        /// anything against the command queue.
        /// </summary>
        private object m_LockObject = new object();
        /// <summary>
        /// One-slot gate between PauseAll/RestartAll and the worker. The worker takes it before
        /// each dequeue and gives it back right after. While PauseAll holds it, the worker stops
        /// before its next command.
        /// </summary>
        private Semaphore semaphore_stopAll;
        /// <summary>
        /// Print number list shown on screen. SendA30B changes it under a lock on the list;
        /// sendPrintNo changes it while its caller, CreateEndJobInfo, holds the same lock.
        /// </summary>
        private OutDevice4TalmevexPrinter.PrintNoList m_PrintNoList = new OutDevice4TalmevexPrinter.PrintNoList();


        /// <summary>
        /// Sets up the collaborators, creates both semaphores and starts the worker. Any exception
        /// is logged and swallowed. A constructor that fails part-way therefore leaves an object
        /// whose worker may never have started.
        /// </summary>
        public OutDevice4EZSM(ManageQueueBuffer manageQueue, AsyncCallback acb)
        {
            try
            {
                ZENROTIX.Controller.Common.CCommonLog.outimagelog.LogToMemory(3, "----------ENTERING OutDevice4EZSM constructor----------");

                m_QueueBuffer = manageQueue;
                m_EndFlag = false;

                // In remote mode, a certificate validation callback is installed through
                // CnmpiHttpRequest when either the server connection or the storage connection is
                // flagged secure. This happens before any request is sent.
                if (RemotePJP.IsRemotePJPMode())
                {
                    if (RemotePJP.RemotePJPSequre || RemotePJP.StrageSequre)
                    {
                        CnmpiHttpRequest.SetRemoteCertificateValidationCallback();
                    }
                }
                m_CnmpiHttpComm = new CnmpiHttpComm();
                m_PrinterPolling = new PrinterInfoPolling(manageQueue, this);

                // Initial count 0 and maximum 5000. The worker blocks until the first
                // RequestEnqueue, and having more than 5000 unconsumed commands makes Release
                // throw.
                semaphore_commandque = new Semaphore(0, 5000, COMMAND_QUE_SEMAPHO_NAME);

                // Created with count 0 and released once, so the gate starts open. Its maximum is
                // 1, so any Release while the gate is already open throws SemaphoreFullException.
                semaphore_stopAll = new Semaphore(0, 1, "COMMAND_STOPALL");
                semaphore_stopAll.Release(1);

                // The worker starts once both semaphores it waits on exist.
                CreateOrderThread threadProc = new CreateOrderThread(StartEZSMDeviceProcess);
                // BeginInvoke runs StartEZSMDeviceProcess on a thread-pool thread. The returned
                // IAsyncResult is not kept, so nothing waits for the worker to finish.
                threadProc.BeginInvoke(null, null);
            }
            catch (System.Exception ex)
            {
                ZENROTIX.Controller.Common.CCommonLog.outimagelog.LogToMemory(0, "OutDevice4EZSM() - Constructor " + ex.Message + " : " + ex.GetType().ToString());
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.outimagelog, ex.StackTrace);
                ZENROTIX.Controller.Common.CCommonLog.outimagelog.FileOut();
            }
        }

        /// <summary>
        /// Adopts the printer array from the ini structure and immediately reports start completion
        /// and every printer's status. ErrCode is always ERR_SUCCESS.
        /// </summary>
        public void Initialize(OutDevice4TalmevexPrinter.T_NKCPRINTER_INI_INF DevIfIni, out E_RET_ERR ErrCode)
        {
            // The array reference is kept as it is. SendEventPrintStartCompletion then writes stop
            // and Out_Result into its elements, and later notifications update prnState through
            // this same array.
            m_MultiPrnInf = DevIfIni.TalmevexPrnIni.multiPrn;
            SendEventPrintStartCompletion(m_MultiPrnInf);
            SendEventChangePrinterStatus(m_MultiPrnInf);
            ErrCode = E_RET_ERR.ERR_SUCCESS;// スレッド起動成功
        }

        /// <summary>
        /// プリンタ初期化完了をDispatcherに通知する
        /// </summary>
        /// <param name="MultiPrnInf">プリンタ情報</param>
        private void SendEventPrintStartCompletion(MultiPrinterInf[] MultiPrnInf)
        {
            // Each printer is marked OPERATE with result 0 before the array is sent, so the
            // dispatcher sees every printer as running.
            for (int i = 0; i < MultiPrnInf.Length; i++)
            {
                MultiPrnInf[i].stop = Status.OPERATE;
                MultiPrnInf[i].Out_Result = 0;
            }

            // The whole array travels in a single EVENT_PRINT_START_COMPLETION event, not one
            // event per printer.
            EventMessageStartPrint evStartPrint = new EventMessageStartPrint();
            evStartPrint.MessageID = EvtMsg.EVENT_PRINT_START_COMPLETION;
            evStartPrint.MultiPrnInf = MultiPrnInf;
            m_QueueBuffer.EnqueueEvent(evStartPrint);
        }

        /// <summary>
        /// 各プリンタのステータスをDispatcherに通知する
        /// </summary>
        /// <param name="MultiPrnInf">プリンタ情報</param>
        private void SendEventChangePrinterStatus(MultiPrinterInf[] MultiPrnInf)
        {
            // Sends one EVENT_PRINTER_STATUS per printer, carrying the stored prnState with the
            // printer's IP address as the key.
            for (int i = 0; i < MultiPrnInf.Length; i++)
            {
                EventMessageChangePrinterStatus eventMessageChangePrinterStatus = new EventMessageChangePrinterStatus();
                eventMessageChangePrinterStatus.MessageID = EvtMsg.EVENT_PRINTER_STATUS;
                eventMessageChangePrinterStatus.IPAddress = MultiPrnInf[i].IN_IpAddr;
                eventMessageChangePrinterStatus.PrnState = MultiPrnInf[i].prnState;
                // RcvState, ControlStrip, DailySetup, RefillWater and PrcState are fixed values
                // here, not read from the printer. UpdateMultiPrnInfoObject sends the same
                // constants.
                eventMessageChangePrinterStatus.RcvState = 1;
                eventMessageChangePrinterStatus.ControlStrip = 2;
                eventMessageChangePrinterStatus.DailySetup = 2;
                eventMessageChangePrinterStatus.RefillWater = 2;
                eventMessageChangePrinterStatus.PrcState = 3;
                // MachineTypeName and IsProPrinter are one-element lists holding the printer's
                // system name and a fixed 0.
                eventMessageChangePrinterStatus.MachineTypeName = new List<string>();
                eventMessageChangePrinterStatus.MachineTypeName.Add(MultiPrnInf[i].IN_SystemName);
                eventMessageChangePrinterStatus.IsProPrinter = new List<uint>();
                eventMessageChangePrinterStatus.IsProPrinter.Add(0);
                m_QueueBuffer.EnqueueEvent(eventMessageChangePrinterStatus);
            }
        }

        /// <summary>
        /// プリンタステータスが変更されている場合はDispatcherにEvent_PRINTERSTATUS_UPDATE(15102)を通知する
        /// </summary>
        public void SendPrinterStatusNotification(string strIPAddress, int iStatus)
        {
            // Calls are ignored until Initialize or UpdateMultiPrnInfoObject has set the array.
            if (m_MultiPrnInf == null)
            {
                return;
            }

            // Only the first element whose IP matches is considered, and only when its state
            // differs. For example, a printer stored as 2 and reported as 2 sends nothing.
            // Reported as 0, it updates the array and then resends the status of every printer,
            // not just this one.
            for (int i = 0; i < m_MultiPrnInf.Length; i++)
            {
                if (m_MultiPrnInf[i].IN_IpAddr.Equals(strIPAddress)
                    && m_MultiPrnInf[i].prnState != iStatus)
                {
                    // ステータスが異なる場合はステータス情報を更新する
                    lock (m_MultiPrnInf)
                    {
                        m_MultiPrnInf[i].prnState = iStatus;
                    }

                    // ステータスの通知を行う
                    SendEventChangePrinterStatus(m_MultiPrnInf);
                    // Stops at the first IP match, so a later element with the same address is
                    // never updated.
                    break;
                }
            }
        }

        /// <summary>
        /// マガジンステータスが変更されている場合はDispatcherにEvent_MAGAZINE_UPDATE(15101)を通知する
        /// </summary>
        public void SendMagazineStatusNotification(string strIPAddress, List<Magazine_A003> listMagzineA003)
        {
            // Reset for each element. Only the element whose IP matches decides whether an event
            // is sent.
            bool bIsMagazineChanged = false;

            if (m_MultiPrnInf == null)
            {
                return;
            }

            for (int i = 0; i < m_MultiPrnInf.Length; i++)
            {
                bIsMagazineChanged = false;
                if (m_MultiPrnInf[i].IN_IpAddr.Equals(strIPAddress))
                {
                    // When no magazine list is stored yet, the first report always counts as a
                    // change and is stored.
                    if (m_MultiPrnInf[i].Out_Magagine == null)
                    {
                        bIsMagazineChanged = true;
                    }
                    else
                    {
                        // Otherwise the stored list and the new list are compared entry by entry
                        // through IsMagazineChanged.
                        bIsMagazineChanged = IsMagazineChanged(m_MultiPrnInf[i].Out_Magagine, listMagzineA003);
                    }

                    if (bIsMagazineChanged)
                    {
                        // ステータスが異なる場合はステータス情報を更新する
                        lock (m_MultiPrnInf)
                        {
                            // The reported list object replaces the stored one, so the next
                            // comparison is made against exactly what was last sent.
                            m_MultiPrnInf[i].Out_Magagine = listMagzineA003;
                        }

                        // The event carries only the reporting printer's IP and its new magazine
                        // list. The printer status path, by contrast, resends every printer.
                        ZENROTIX.Controller.ManageQueue.EventMessageChangeMagazine evMsg = new ZENROTIX.Controller.ManageQueue.EventMessageChangeMagazine();
                        evMsg.MessageID = ZENROTIX.Controller.ManageQueue.EvtMsg.EVENT_MAGAZIZE_STATUS;
                        evMsg.IPAddress = strIPAddress;
                        evMsg.Out_Magagine = listMagzineA003;
                       
                        // コマンド発行処理とは別にEventをDispatcherに通知する
                        m_QueueBuffer.EnqueueEvent(evMsg);
                    }
                    // Breaks at the first IP match whether or not anything changed.
                    break;
                }
            }
        }

        /// <summary>
        /// SendMagazineStatusNotification() と対になる処理
        /// マガジンに設定されている用紙に変化がないかどうかをチェックします
        /// </summary>
        /// <param name="clsOldMagazine"></param>
        /// <param name="clsNewMagzine"></param>
        /// <returns></returns>
        private bool IsMagazineChanged(List<Magazine_A003> clsOldMagazine, List<Magazine_A003> clsNewMagzine)
        {
            // Lists of different length count as changed at once. Otherwise entries are compared
            // pairwise at the same index.
            bool bIsMagChanged = false;
            string strNewPaperName = String.Empty;
            string strOldPaperName = String.Empty;

            // 前回と数が異なる場合は変更あり
            if (clsOldMagazine.Count != clsNewMagzine.Count)
            {
                bIsMagChanged = true;
                return bIsMagChanged;
            }

            // 各マガジンの用紙情報に変更がないか精査して判断する
            for (int i = 0; i < clsNewMagzine.Count; i++)
            {
                // Only the first paper name of each magazine is compared, together with feed,
                // width, presence, remaining amount and surface. The comparison is by position, so
                // the same magazines reported in a different order count as a change.
                strNewPaperName = clsNewMagzine[i].m_VPaperName[0];
                strOldPaperName = clsOldMagazine[i].m_VPaperName[0];
                if (clsOldMagazine[i].m_FFeed != clsNewMagzine[i].m_FFeed ||
                    clsOldMagazine[i].m_FPaperWidth != clsNewMagzine[i].m_FPaperWidth ||
                    clsOldMagazine[i].m_FPresence != clsNewMagzine[i].m_FPresence ||
                    clsOldMagazine[i].m_FRemaind != clsNewMagzine[i].m_FRemaind ||
                    clsOldMagazine[i].m_FSurface != clsNewMagzine[i].m_FSurface ||
                    strNewPaperName != strOldPaperName
                    )
                {
                    bIsMagChanged = true;
                    break;
                }
            }

            return bIsMagChanged;
        }

        /// <summary>
        /// Only acts in EZSM running mode. It reads the printer file and enqueues one
        /// Event_CHANNEL_RESULTS with result 0 for each qualifying printer. It returns false with
        /// ERR_INIT when the mode does not match or the file cannot be read.
        /// </summary>
        public override bool End(out E_RET_ERR ErrCode)
        {
            ErrCode = E_RET_ERR.ERR_INIT;

            if (!RunningMode.IsEZSMMode())
            {
                return false;
            }

            bool bRetVal = false;
            ALLPRNXML clsAllPrinterInfo = null;

            UpdateAllPrinterInfo.ReadAllPrinterInfo(CRegAcc.getAllPrinterInfoPath(), out clsAllPrinterInfo);
            if (null == clsAllPrinterInfo)
            {
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "End()- Reading AllPrinterInfo.XML failed");
                return bRetVal;
            }

            try
            {
                // Sends event that printer powered off, so that printers are moved to a no-communication state on the screen.
                int iPrinterCount = 0; // Nr. of new printers
                // A printer qualifies when m_FIF_Kind is below 3 and its first custom machine type
                // name exists and is non-empty; UpdateMultiPrnInfoObject uses the same rule. For
                // example, three named entries of kinds 0, 1 and 3 give a count of 2.
                for (int i = 0; i < clsAllPrinterInfo.m_VPrinters_Info.Count; i++)
                {
                    if (clsAllPrinterInfo.m_VPrinters_Info[i].m_FIF_Kind < 3 &&
                        clsAllPrinterInfo.m_VPrinters_Info[i].m_VCustom_MachineTypeName.Count > 0 &&
                        clsAllPrinterInfo.m_VPrinters_Info[i].m_VCustom_MachineTypeName[0] != String.Empty)
                    {
                        iPrinterCount++;
                    }
                }
                for (int i = 0; i < iPrinterCount; i++)
                {
                    // The events carry no printer identity. Only how many are sent matters.
                    EventMessageResult evMsg = new EventMessageResult();
                    evMsg.MessageID = EvtMsg.Event_CHANNEL_RESULTS;
                    evMsg.Result = 0;
                    // Event is queued to capture end message
                    m_QueueBuffer.EnqueueEvent(evMsg);
                }

                bRetVal = true;
                ErrCode = E_RET_ERR.ERR_SUCCESS;// スレッド起動成功
            }
            catch (System.Exception ex)
            {
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "SetURLAndSharedFolder" + ex.Message + " : " + ex.GetType().ToString());
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.outimagelog, ex.StackTrace);
                ZENROTIX.Controller.Common.CCommonLog.outimagelog.FileOut();
                bRetVal = false;
                ErrCode = E_RET_ERR.ERR_INIT;
            }

            return bRetVal;
        }

        /// <summary>
        /// Sets the end flag, cancels every tracked order on the server, clears the job list, stops
        /// polling and wakes the worker. It always returns true; a failed cancel is not reported to
        /// the caller.
        /// </summary>
        public bool StopThread()
        {
            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "----------ENTERING OutDevice4EZSM:StopThread()----------");

            m_EndFlag = true;

            for (int i = 0; i < m_ListEZSMStartJob.Count; i++)
            {
                uint  uiJobID = m_ListEZSMStartJob[i].m_StartJob.Job_ID;
                string strOrderID = m_ListEZSMStartJob[i].m_StartJob.Order_ID;
                string strOrderNoDisp = m_ListEZSMStartJob[i].m_StartJob.Order_No_Disp;
                string strIpAddr = m_ListEZSMStartJob[i].m_StartJob.ipAddr;

                if (RemotePJP.IsRemotePJPMode())
                {
                    // In remote mode, each job is flagged aborted, the shared helper's OutDevice
                    // is cleared and the thread sleeps CnmpiHttpComm.HTTP_RETRYWAITSLEEP plus 100
                    // ms. The sleep repeats for every job, so three jobs wait three times as long.
                    m_ListEZSMStartJob[i].m_AbortCalled = true;
                    m_CnmpiHttpComm.OutDevice = null;
                    Thread.Sleep(CnmpiHttpComm.HTTP_RETRYWAITSLEEP + 100);
                }

                ZenrotixCancelOrder NorCancelOrder = new ZenrotixCancelOrder();
                // The cancel uses the server order ID returned by startorder, not the local
                // Order_ID.
                NorCancelOrder.m_OrderID = m_ListEZSMStartJob[i].m_strEZSM_OrderID;
                byte[] inBuf;
                bool bRetVal;
                XmlAccess.XMLStruct2Mem(NorCancelOrder, out inBuf);
                string strServerURL = m_ServerURL + "/ezsmapi/cancelorder";
                // Jobs whose order never received a server order ID are only logged, and no
                // request is sent for them.
                if (string.IsNullOrEmpty(m_ListEZSMStartJob[i].m_strEZSM_OrderID) == true)
                {
                    CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "cancelorder can not be sent, as EZSM Order ID = 0");
                }
                else if (RemotePJP.IsRemotePJPMode())
                {
                    // Remote mode sends the cancel through a new CnmpiHttpComm with no OutDevice
                    // and job 0, and reads the response. The other branch sends through the shared
                    // m_CnmpiHttpComm and does not read a response.
                    CnmpiHttpComm cnmpiHttpComm = new CnmpiHttpComm();
                    cnmpiHttpComm.OutDevice = null;
                    cnmpiHttpComm.JobID = 0;

                    // Sends cancelorder function
                    cnmpiHttpComm.SendHttpRequest(strServerURL, inBuf, HTTP_POST_STR);
                    cnmpiHttpComm.GetHttpResponse();
                }
                else
                {
                    // Sends cancelorder function
                    bRetVal = m_CnmpiHttpComm.SendHttpRequest(strServerURL, inBuf, HTTP_POST_STR);
                }
            }

            // Clears List
            m_ListEZSMStartJob.Clear();

            // Polling stops only after all cancels have been sent.
            m_PrinterPolling.StopPolling();

            object obj = new object();
            // A plain object wakes the worker from WaitOne. It matches none of the command types,
            // so the worker loops back, sees m_EndFlag, exits and clears whatever is left in the
            // queue.
            RequestEnqueue(obj);

            return true;
        }

        /// <summary>
        /// Stores the server URL and shared folder, then passes the URL to the poller. Errors are
        /// logged and swallowed.
        /// </summary>
        public void SetURLAndSharedFolder(string strURL, string strSharedFolder)
        {
            try
            {
                // Trim on a null URL throws here, before any field changes. The catch then logs
                // the error and the previous values stay in place.
                m_ServerURL = strURL.Trim();
                if (RemotePJP.IsRemotePJPMode())
                {
                    // Remote mode ignores both arguments. The URL comes from RemotePJP.ServerUri,
                    // and the shared folder is cleared because remote mode uploads images instead
                    // of copying them.
                    m_ServerURL = RemotePJP.ServerUri;
                    m_strSharedFolderPath = string.Empty;
                }
                else
                {
                    m_ServerURL = strURL.Trim();
                    m_strSharedFolderPath = strSharedFolder.Trim();
                }
                // The poller always gets the same base URL as the requests.
                m_PrinterPolling.SetURL(m_ServerURL);
            }
            catch (System.Exception ex)
            {
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "SetURLAndSharedFolder" + ex.Message + " : " + ex.GetType().ToString());
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.outimagelog, ex.StackTrace);
                ZENROTIX.Controller.Common.CCommonLog.outimagelog.FileOut();
            }
        }

        /// <summary>
        /// Rebuilds m_MultiPrnInf from the printer file in two passes and writes a POM and an NPS
        /// log ini file for each printer. It returns the array and reports start completion plus
        /// each printer's status. Exceptions are logged, and nMultiPrnInf then keeps whatever was
        /// assigned before the failure.
        /// </summary>
        public void UpdateMultiPrnInfoObject(out MultiPrinterInf[] nMultiPrnInf)
        {
            ALLPRNXML clsAllPrinterInfo = null;
            nMultiPrnInf = null;

            UpdateAllPrinterInfo.ReadAllPrinterInfo(CRegAcc.getAllPrinterInfoPath(), out clsAllPrinterInfo);
            if (null == clsAllPrinterInfo)
            {
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "UpdateMultiPrnInfoObject()- Reading AllPrinterInfo.XML failed");
                return;
            }

            // プリンター情報から対象通信対象数を取得する
            int iPrinterCount = 0; // Nr. of new printers
            // The first pass counts qualifying printers so the array can be sized exactly. The
            // filling pass must use the same condition, or index would run past the end of the
            // array.
            for (int i = 0; i < clsAllPrinterInfo.m_VPrinters_Info.Count; i++)
            {
                if (clsAllPrinterInfo.m_VPrinters_Info[i].m_FIF_Kind < 3 &&
                    clsAllPrinterInfo.m_VPrinters_Info[i].m_VCustom_MachineTypeName.Count > 0 &&
                    clsAllPrinterInfo.m_VPrinters_Info[i].m_VCustom_MachineTypeName[0] != String.Empty)
                {
                    iPrinterCount++;
                }
            }

            try
            {
                int index = 0;
                // When no printer qualifies, the previous array is kept and reported again.
                if (iPrinterCount > 0)
                {
                    lock (m_MultiPrnInf)
                    {
                        m_MultiPrnInf = new MultiPrinterInf[iPrinterCount];
                        for (int i = 0; i < clsAllPrinterInfo.m_VPrinters_Info.Count; i++)
                        {
                            if (clsAllPrinterInfo.m_VPrinters_Info[i].m_FIF_Kind < 3 &&
                                clsAllPrinterInfo.m_VPrinters_Info[i].m_VCustom_MachineTypeName.Count > 0 &&
                                clsAllPrinterInfo.m_VPrinters_Info[i].m_VCustom_MachineTypeName[0] != String.Empty)
                            {
                                m_MultiPrnInf[index].IN_InterfaceKind = (uint)clsAllPrinterInfo.m_VPrinters_Info[i].m_FIF_Kind;
                                // Only the first IP address, machine type name and interface
                                // version of each printer entry are used.
                                m_MultiPrnInf[index].IN_IpAddr = String.Copy(clsAllPrinterInfo.m_VPrinters_Info[i].m_VIPAddress[0]);
                                m_MultiPrnInf[index].IN_SystemName = (clsAllPrinterInfo.m_VPrinters_Info[i].m_VMachineTypeName[0]);
                                m_MultiPrnInf[index].IF_Version = (clsAllPrinterInfo.m_VPrinters_Info[i].m_VIF_Version[0]);
                                // m_FIsExist 1 maps to prnState 2, and anything else maps to 0.
                                // The status event below applies the same mapping when it reports
                                // the state.
                                if (clsAllPrinterInfo.m_VPrinters_Info[i].m_FIsExist == 1) //Printer online(1)
                                {
                                    m_MultiPrnInf[index].prnState = 2;
                                }
                                else //Printer offline(2)
                                {
                                    m_MultiPrnInf[index].prnState = 0;
                                }

                                // A missing NPS kind defaults to 0.
                                if (clsAllPrinterInfo.m_VPrinters_Info[i].m_VNPS_Kind.Count > 0)
                                {
                                    m_MultiPrnInf[index].NPS_Kind = clsAllPrinterInfo.m_VPrinters_Info[i].m_VNPS_Kind[0];
                                }
                                else
                                {
                                    m_MultiPrnInf[index].NPS_Kind = 0;
                                }

                                // プリンタの初期化処理で指定されたNKC向けプリンタ情報を設定します。
                                if (m_MultiPrnInf[index].IN_InterfaceKind == 0)
                                {
                                    // Interface kind 0 gets placeholder values: setting number 0
                                    // and single-space strings for serial, unit and software name.
                                    m_MultiPrnInf[index].SettingNumber = 0;
                                    m_MultiPrnInf[index].SerialNumber = " ";
                                    m_MultiPrnInf[index].UnitName = " ";
                                    m_MultiPrnInf[index].SoftName = " ";

                                }
                                else
                                {
                                    // Other kinds take unit number, serial number and software
                                    // name from the file. When a list is empty they fall back to
                                    // 1, "1" and a fixed software name literal. The unit name is
                                    // always the custom machine type name.
                                    if (clsAllPrinterInfo.m_VPrinters_Info[i].m_VUnitNo.Count > 0)
                                    {
                                        m_MultiPrnInf[index].SettingNumber = clsAllPrinterInfo.m_VPrinters_Info[i].m_VUnitNo[0];
                                    }
                                    else
                                    {
                                        m_MultiPrnInf[index].SettingNumber = 1;
                                    }


                                    if (clsAllPrinterInfo.m_VPrinters_Info[i].m_VSerialNumber.Count > 0)
                                    {
                                        m_MultiPrnInf[index].SerialNumber = (clsAllPrinterInfo.m_VPrinters_Info[i].m_VSerialNumber[0]);
                                    }
                                    else
                                    {
                                        m_MultiPrnInf[index].SerialNumber = "1";
                                    }

                                    m_MultiPrnInf[index].UnitName = (clsAllPrinterInfo.m_VPrinters_Info[i].m_VCustom_MachineTypeName[0]);
                                    if (clsAllPrinterInfo.m_VPrinters_Info[i].m_VSoft_Info.Count > 0)
                                    {
                                        m_MultiPrnInf[index].SoftName = (clsAllPrinterInfo.m_VPrinters_Info[i].m_VSoft_Info[0]);
                                    }
                                    else
                                    {
                                        m_MultiPrnInf[index].SoftName = "QSS-3601_02";
                                    }
                                }

                                // POM&NPSのログ取得先を一時フォルダに変更
                                string pomIniPath = string.Empty;
                                string npsIniPath = string.Empty;
                                // Writes two ini files per printer into the temp folder and stores
                                // their paths. The file names embed both system name and IP, so
                                // two printers with the same name still get separate files.
                                getPomIni(out pomIniPath, out npsIniPath, m_MultiPrnInf[index].IN_SystemName, m_MultiPrnInf[index].IN_IpAddr);
                                m_MultiPrnInf[index].PomLogPath = pomIniPath;
                                m_MultiPrnInf[index].NpsLogPath = npsIniPath;

                                // プリンタが本体のダブルサイド対応有無
                                if (clsAllPrinterInfo.m_VPrinters_Info[i].m_VIsDuplexPrinter.Count > 0)
                                {
                                    m_MultiPrnInf[index].IsDuplexPrinter = clsAllPrinterInfo.m_VPrinters_Info[i].m_VIsDuplexPrinter[0];
                                }
                                else
                                {
                                    m_MultiPrnInf[index].IsDuplexPrinter = 0;
                                }

                                // 接続情報を設定
                                m_MultiPrnInf[index].Out_ipsName = CRegAcc.getIpcName(eRegAcc_MODULE.POM) + index;
                                // The IPC name set just before is the POM module's name followed
                                // by the array position, for example ending in 2 for the third
                                // qualifying printer, so it depends on file order. The printer
                                // then starts as OPERATE with result 0.
                                m_MultiPrnInf[index].stop = Status.OPERATE;
                                m_MultiPrnInf[index].Out_Result = 0;
                                // index advances only for qualifying entries, which keeps the
                                // array dense.
                                index++;
                            }
                        }
                    }
                }

                // The caller receives the same array object that the class keeps, not a copy.
                nMultiPrnInf = m_MultiPrnInf;

                // Sends printer initialization complete to control panel
                EventMessageStartPrint evStartPrint = new EventMessageStartPrint();
                evStartPrint.MessageID = EvtMsg.EVENT_PRINT_START_COMPLETION;
                evStartPrint.MultiPrnInf = m_MultiPrnInf;
                m_QueueBuffer.EnqueueEvent(evStartPrint);

                // Send initial printer status to Control Panel
                for (int i = 0; i < m_MultiPrnInf.Length; i++)
                {
                    EventMessageChangePrinterStatus eventMessageChangePrinterStatus = new EventMessageChangePrinterStatus();
                    eventMessageChangePrinterStatus.MessageID = EvtMsg.EVENT_PRINTER_STATUS;
                    eventMessageChangePrinterStatus.IPAddress = m_MultiPrnInf[i].IN_IpAddr;

                    // Only state 2 is passed through as it is; every other stored state is
                    // reported as 0.
                    if (m_MultiPrnInf[i].prnState == 2)
                    {
                        eventMessageChangePrinterStatus.PrnState = 2;
                    }
                    else
                    {
                        eventMessageChangePrinterStatus.PrnState = 0;
                    }

                    eventMessageChangePrinterStatus.RcvState = 1;
                    eventMessageChangePrinterStatus.ControlStrip = 2;
                    eventMessageChangePrinterStatus.DailySetup = 2;
                    eventMessageChangePrinterStatus.RefillWater = 2;
                    eventMessageChangePrinterStatus.PrcState = 3;
                    eventMessageChangePrinterStatus.MachineTypeName = new List<string>();
                    eventMessageChangePrinterStatus.MachineTypeName.Add(m_MultiPrnInf[i].IN_SystemName);
                    eventMessageChangePrinterStatus.IsProPrinter = new List<uint>();
                    eventMessageChangePrinterStatus.IsProPrinter.Add(0);
                    m_QueueBuffer.EnqueueEvent(eventMessageChangePrinterStatus);
                }
            }
            catch (System.Exception ex)
            {
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "UpdateMultiPrnInfoObject()" + ex.Message + " : " + ex.GetType().ToString());
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.outimagelog, ex.StackTrace);
                ZENROTIX.Controller.Common.CCommonLog.outimagelog.FileOut();
            }
        }

        /// <summary>
        /// 指定した設置場所情報とIPアドレスからログ設定情報ファイル(pomLog_XXXXXXXXX.ini, npsLog_XXXXXXXXX.ini)を作成
        /// </summary>
        /// <param name="systemName">設置場所情報</param>
        /// <param name="ipName">IPアドレス</param>
        private void getPomIni(out string pomLogPath, out string npsLogPath, string systemName, string ipName)
        {
            // 設置場所情報に使用禁止文字が含まれていた場合、使用可能文字に入れ替える
            char[] invalidChars = System.IO.Path.GetInvalidPathChars();
            // Replaces each character that Path.GetInvalidPathChars reports, and then a fixed list
            // including backslash, slash, colon, quote and wildcard-like characters, with '_'. For
            // example, "Shop A/B:1" becomes "Shop A_B_1"; spaces and dots are kept.
            foreach (char invalid in invalidChars)
            {
                systemName = systemName.Replace(invalid, '_');
            }
            systemName = systemName.Replace('\\', '_');
            systemName = systemName.Replace('!', '_');
            systemName = systemName.Replace('"', '_');
            systemName = systemName.Replace('#', '_');
            systemName = systemName.Replace('$', '_');
            systemName = systemName.Replace('%', '_');
            systemName = systemName.Replace('&', '_');
            systemName = systemName.Replace('\'', '_');
            systemName = systemName.Replace('*', '_');
            systemName = systemName.Replace('?', '_');
            systemName = systemName.Replace('/', '_');
            systemName = systemName.Replace(':', '_');
            systemName = systemName.Replace(';', '_');
            systemName = systemName.Replace(',', '_');

            // Both ini files have the same eight lines; only the logger name and the log file name
            // differ. All four level keys are written as 0.
            string[] pomIni = new string[8];
            pomIni[0] = "[log]";
            pomIni[1] = "logger=POM_" + systemName;
            pomIni[2] = "memorysize=0";
            // The log path is resolved now by GetFullPath against the current directory: three
            // levels up, then common\logData. It therefore depends on the process's working
            // directory at the time of this call.
            pomIni[3] = "filename=" + System.IO.Path.GetFullPath(@"..\..\..\common\logData\POM_" + systemName + @"_" + ipName + ".log");
            pomIni[4] = "levelfatal=0";
            pomIni[5] = "levelwarn=0";
            pomIni[6] = "levelinfo=0";
            pomIni[7] = "leveldebug=0";

            string[] npsIni = new string[8];
            npsIni[0] = "[log]";
            npsIni[1] = "logger=NPS_" + systemName;
            npsIni[2] = "memorysize=0";
            npsIni[3] = "filename=" + System.IO.Path.GetFullPath(@"..\..\..\common\logData\NPS_" + systemName + @"_" + ipName + ".log");
            npsIni[4] = "levelfatal=0";
            npsIni[5] = "levelwarn=0";
            npsIni[6] = "levelinfo=0";
            npsIni[7] = "leveldebug=0";

            // The ini files go into the configured temp folder. File.WriteAllLines overwrites any
            // existing file, using Encoding.Default.
            pomLogPath = System.IO.Path.GetFullPath(CCommonCtrlConfig.contConfig.PathReference.TempPath + @"\pomLog_" + systemName + "_" + ipName + ".ini");
            npsLogPath = System.IO.Path.GetFullPath(CCommonCtrlConfig.contConfig.PathReference.TempPath + @"\npsLog_" + systemName + "_" + ipName + ".ini");
            System.IO.File.WriteAllLines(pomLogPath, pomIni, Encoding.Default);
            System.IO.File.WriteAllLines(npsLogPath, npsIni, Encoding.Default);
        }
        /// <summary>
        /// AllPrinterInfo.xmlから削除されたプリンタを取得する
        /// </summary>
        /// <param name="clsOldAlPrnXML">Old AllPrinterInfo.xmlから読み込まれたALLPRNXMLデータ</param>
        /// <param name="printerTbl">削除されたプリンタリスト</param>
        public void GetDeletedPrinter(ALLPRNXML clsOldAlPrnXML, out List<OpeScreenPrinter_Item> printerTbl)
        {
            // Always hands back a list, which stays empty when the old data is null.
            printerTbl = new List<OpeScreenPrinter_Item>();
            if (null == clsOldAlPrnXML)
            {
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "GetDeletedPrinter()- Invalid object");
                return;
            }

            ALLPRNXML clsNewAllPrinterInfo = null;
            // The current printer file is read again here. If that read yields nothing, the first
            // comparison throws, and the catch leaves whatever had been collected up to then.
            UpdateAllPrinterInfo.ReadAllPrinterInfo(CRegAcc.getAllPrinterInfoPath(), out clsNewAllPrinterInfo);
            string strOldIPAddr;
            bool bAddrExist=false;
            try
            {
                for (int i = 0; i < clsOldAlPrnXML.m_VPrinters_Info.Count; i++)
                {
                    // Only old entries with m_FIF_Kind below 3 are checked, but each is compared
                    // against every current entry of any kind. A printer counts as deleted when
                    // its first IP appears nowhere in the current file: with old addresses A and B
                    // and current address A only, B is reported.
                    if (clsOldAlPrnXML.m_VPrinters_Info[i].m_FIF_Kind < 3)
                    {
                        strOldIPAddr = clsOldAlPrnXML.m_VPrinters_Info[i].m_VIPAddress[0];
                        bAddrExist = false;
                        for (int j = 0; j < clsNewAllPrinterInfo.m_VPrinters_Info.Count; j++)
                        {
                            if (strOldIPAddr == clsNewAllPrinterInfo.m_VPrinters_Info[j].m_VIPAddress[0])
                            {
                                bAddrExist = true;
                                break;
                            }
                        }
                        if (false == bAddrExist)
                        {
                            // Deleted Printer is added to the list
                            OpeScreenPrinter_Item item = new OpeScreenPrinter_Item();
                            if (clsOldAlPrnXML.m_VPrinters_Info[i].m_VUnitNo.Count > 0)
                            {
                                item.UnitNo = clsOldAlPrnXML.m_VPrinters_Info[i].m_VUnitNo[0];
                            }

                            if (clsOldAlPrnXML.m_VPrinters_Info[i].m_VCustom_MachineTypeName.Count > 0)
                            {
                                item.Custom_MachineTypeName = clsOldAlPrnXML.m_VPrinters_Info[i].m_VCustom_MachineTypeName[0];
                            }

                            if (clsOldAlPrnXML.m_VPrinters_Info[i].m_VMachineTypeName.Count > 0)
                            {
                                item.MachineTypeName = clsOldAlPrnXML.m_VPrinters_Info[i].m_VMachineTypeName[0];
                            }

                            if (clsOldAlPrnXML.m_VPrinters_Info[i].m_VSerialNumber.Count > 0)
                            {
                                item.SerialNumber = clsOldAlPrnXML.m_VPrinters_Info[i].m_VSerialNumber[0];
                            }

                            if (clsOldAlPrnXML.m_VPrinters_Info[i].m_VIPAddress.Count > 0)
                            {
                                item.IPAddress = clsOldAlPrnXML.m_VPrinters_Info[i].m_VIPAddress[0];
                            }

                            if (clsOldAlPrnXML.m_VPrinters_Info[i].m_VSoft_Info.Count > 0)
                            {
                                item.Soft_Info = clsOldAlPrnXML.m_VPrinters_Info[i].m_VSoft_Info[0];
                            }

                            if (clsOldAlPrnXML.m_VPrinters_Info[i].m_VMacAddress.Count > 0)
                            {
                                item.MacAddress = clsOldAlPrnXML.m_VPrinters_Info[i].m_VMacAddress[0];
                            }

                            // A printer is marked commercial when its interface kind is 1 and its
                            // first NPS kind is 1.
                            if (clsOldAlPrnXML.m_VPrinters_Info[i].m_FIF_Kind == 1
                                && clsOldAlPrnXML.m_VPrinters_Info[i].m_VNPS_Kind.Count > 0
                                && clsOldAlPrnXML.m_VPrinters_Info[i].m_VNPS_Kind[0] == 1)
                            {
                                item.IsCommercialPrinter = true;
                            }
                            else
                            {
                                item.IsCommercialPrinter = false;
                            }
                            // Deleted printers are always reported as not pro and not online.
                            item.IsProPrinter = 0;
                            item.PrinterOnLineFlg = false;
                            printerTbl.Add(item);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "GetDeletedPrinter()" + ex.Message + " : " + ex.GetType().ToString());
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.outimagelog, ex.StackTrace);
                ZENROTIX.Controller.Common.CCommonLog.outimagelog.FileOut();
            }
        }
        /// <summary>
        /// AllPrinterInfo.xmlから追加されたプリンタを取得する
        /// </summary>
        /// <param name="clsOldAlPrnXML">Old AllPrinterInfo.xmlから読み込まれたALLPRNXMLデータ</param>
        /// <param name="printerTbl">追加されたプリンタリスト</param>
        public void GetAddedPrinter(ALLPRNXML clsOldAlPrnXML, out List<OpeScreenPrinter_Item> printerTbl)
        {
            // Mirror of GetDeletedPrinter with old and new swapped. It reports current entries of
            // kind below 3 whose first IP is missing from the old data.
            printerTbl = new List<OpeScreenPrinter_Item>();
            if (null == clsOldAlPrnXML)
            {
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "GetNewlyAddedPrinter()- Invalid object");
                return;
            }

            ALLPRNXML clsNewAllPrinterInfo = null;
            UpdateAllPrinterInfo.ReadAllPrinterInfo(CRegAcc.getAllPrinterInfoPath(), out clsNewAllPrinterInfo);
            string strNewIPAddr;
            bool bAddrExist = false;
            try
            {
                for (int i = 0; i < clsNewAllPrinterInfo.m_VPrinters_Info.Count; i++)
                {
                    if (clsNewAllPrinterInfo.m_VPrinters_Info[i].m_FIF_Kind < 3)
                    {
                        strNewIPAddr = clsNewAllPrinterInfo.m_VPrinters_Info[i].m_VIPAddress[0];
                        bAddrExist = false;
                        for (int j = 0; j < clsOldAlPrnXML.m_VPrinters_Info.Count; j++)
                        {
                            if (strNewIPAddr == clsOldAlPrnXML.m_VPrinters_Info[j].m_VIPAddress[0])
                            {
                                bAddrExist = true;
                                break;
                            }
                        }
                        if (false == bAddrExist)
                        {
                            // New Printer is added to the list
                            OpeScreenPrinter_Item item = new OpeScreenPrinter_Item();
                            if (clsNewAllPrinterInfo.m_VPrinters_Info[i].m_VUnitNo.Count > 0)
                            {
                                item.UnitNo = clsNewAllPrinterInfo.m_VPrinters_Info[i].m_VUnitNo[0];
                            }

                            if (clsNewAllPrinterInfo.m_VPrinters_Info[i].m_VCustom_MachineTypeName.Count > 0)
                            {
                                item.Custom_MachineTypeName = clsNewAllPrinterInfo.m_VPrinters_Info[i].m_VCustom_MachineTypeName[0];
                            }

                            if (clsNewAllPrinterInfo.m_VPrinters_Info[i].m_VMachineTypeName.Count > 0)
                            {
                                item.MachineTypeName = clsNewAllPrinterInfo.m_VPrinters_Info[i].m_VMachineTypeName[0];
                            }

                            if (clsNewAllPrinterInfo.m_VPrinters_Info[i].m_VSerialNumber.Count > 0)
                            {
                                item.SerialNumber = clsNewAllPrinterInfo.m_VPrinters_Info[i].m_VSerialNumber[0];
                            }

                            if (clsNewAllPrinterInfo.m_VPrinters_Info[i].m_VIPAddress.Count > 0)
                            {
                                item.IPAddress = clsNewAllPrinterInfo.m_VPrinters_Info[i].m_VIPAddress[0];
                            }

                            if (clsNewAllPrinterInfo.m_VPrinters_Info[i].m_VSoft_Info.Count > 0)
                            {
                                item.Soft_Info = clsNewAllPrinterInfo.m_VPrinters_Info[i].m_VSoft_Info[0];
                            }

                            if (clsNewAllPrinterInfo.m_VPrinters_Info[i].m_VMacAddress.Count > 0)
                            {
                                item.MacAddress = clsNewAllPrinterInfo.m_VPrinters_Info[i].m_VMacAddress[0];
                            }

                            if (clsNewAllPrinterInfo.m_VPrinters_Info[i].m_FIF_Kind == 1
                                && clsNewAllPrinterInfo.m_VPrinters_Info[i].m_VNPS_Kind.Count > 0
                                && clsNewAllPrinterInfo.m_VPrinters_Info[i].m_VNPS_Kind[0] == 1)
                            {
                                item.IsCommercialPrinter = true;
                            }
                            else
                            {
                                item.IsCommercialPrinter = false;
                            }
                            item.IsProPrinter = 0;
                            item.PrinterOnLineFlg = false;
                            // Unlike deleted items, added ones carry a status: IDLING when
                            // m_FIsExist is 1, OFF_LINE otherwise.
                            if (clsNewAllPrinterInfo.m_VPrinters_Info[i].m_FIsExist == 1)  //Printer online(1)
                            {
                                item.PrnStatus = eOpeScreenPrinterStatus.IDLING;
                            }
                            else  //Printer offline(2)
                            {
                                item.PrnStatus = eOpeScreenPrinterStatus.OFF_LINE;
                            }
                            printerTbl.Add(item);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "GetDeletedPrinter()" + ex.Message + " : " + ex.GetType().ToString());
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.outimagelog, ex.StackTrace);
                ZENROTIX.Controller.Common.CCommonLog.outimagelog.FileOut();
            }
        }
        /// <summary>
        /// Probes the server at the stored base URL through CheckForEZSMServer.
        /// </summary>
        public bool GetSystemInfo(out ZenrotixSystemInfo systemAcqData)
        {
            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "----------ENTERING OutDevice4EZSM:GetSystemInfo()----------");
            systemAcqData = null;

            return CheckForEZSMServer(out systemAcqData, m_ServerURL);
        }

        /// <summary>
        /// Same probe, but against a URL supplied by the caller instead of m_ServerURL, so a URL
        /// can be checked before SetURLAndSharedFolder stores it.
        /// </summary>
        public bool GetSystemInfo(out ZenrotixSystemInfo systemAcqData, string strTestingURL)
        {
            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "----------ENTERING OutDevice4EZSM:GetSystemInfo() with Testing URL----------");
            systemAcqData = null;
            return CheckForEZSMServer(out systemAcqData, strTestingURL);
        }

        /// <summary>
        /// Sends GET getsysteminfo and returns true only when the parsed m_iResult equals
        /// OUT_NORMAL. An empty body or any exception gives false, and systemAcqData then keeps
        /// whatever was parsed or constructed.
        /// </summary>
        private bool CheckForEZSMServer(out ZenrotixSystemInfo systemAcqData, string strURL)
        {
            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "----------ENTERING OutDevice4EZSM:CheckForEZSMServer()----------");
            systemAcqData = new ZenrotixSystemInfo();
            bool bRetVal = false;
            string strBody = string.Empty;
            string serverURL = string.Empty;
            int iControllerVersion;

            try
            {
                UTF8Encoding utfEncode = new UTF8Encoding();
                serverURL = strURL.Trim() + "/ezsmapi/getsysteminfo";
                // A 100-byte zero buffer is passed as the body of the GET request.
                byte[] inBuf = new byte[100];
                // OutDevice is set to this instance for the request and stays set on the shared
                // helper afterwards.
                m_CnmpiHttpComm.OutDevice = this;
                m_CnmpiHttpComm.JobID = 0;

                // Sends getsystemInfo HTTP request
                m_CnmpiHttpComm.SendHttpRequest(serverURL, inBuf, HTTP_GET_STR);
                strBody = m_CnmpiHttpComm.GetHttpResponse();
                if (!string.IsNullOrEmpty(strBody))
                {
                    byte[] g_XMLReadBuf = XmlAccess.XMLString2Mem(strBody);
                    XmlAccess.XMLMem2Struct(g_XMLReadBuf, out systemAcqData);

                    iControllerVersion = (int)(systemAcqData.m_iResult);
                    if (iControllerVersion == (int)(ZenrotixResult.OUT_NORMAL))
                    {
                        bRetVal = true;
                    }
                }
                else
                {
                    CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "OutDevice4EZSM:GetSystemInfo() Failed");
                }
            }
            catch (System.Exception ex)
            {
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "GetSystemInfo()" + ex.Message + " : " + ex.GetType().ToString());
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.outimagelog, ex.StackTrace);
                ZENROTIX.Controller.Common.CCommonLog.outimagelog.FileOut();
                bRetVal = false;
            }

            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "----------EXITING OutDevice4EZSM:GetSystemInfo():CheckForEZSMServer()----------");
            return bRetVal;
        }

        /// <summary>
        /// Only queues the job. ERR_SUCCESS means the job was accepted, and no server call happens
        /// until the worker reaches the first image of this job.
        /// </summary>
        public override bool StartOutJob(T_START_JOB StartJobInf, out E_RET_ERR ErrCode)
        {
            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO,String.Format("[OD4EZSM ][{1}][{0}]ENTERING OutDevice4EZSM:StartOutJob()", StartJobInf.Order_No_Disp, StartJobInf.Job_ID));
            RequestEnqueue(StartJobInf);
            ErrCode = E_RET_ERR.ERR_SUCCESS;
            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, String.Format("[OD4EZSM ][{1}][{0}]EXITING OutDevice4EZSM:StartOutJob()", StartJobInf.Order_No_Disp, StartJobInf.Job_ID));
            return true;
        }

        /// <summary>
        /// Queues the image for the worker and, on the caller's thread, sends the copy notice at
        /// once. The dispatcher therefore hears about the copy before the image has reached the
        /// server.
        /// </summary>
        public override bool OutImage(T_OUT_IMAGE OutImgInf, out E_RET_ERR ErrCode)
        {
            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, String.Format("[OD4EZSM ][{1}][{0}][{2}]ENTERING OutDevice4EZSM:OutImage()", OutImgInf.Order_No_Disp, OutImgInf.Job_ID, OutImgInf.PrtInf[0].Print_No));
            RequestEnqueue(OutImgInf);
            // 画像情報通知プリント
            SendNHFCopy(OutImgInf);
            ErrCode = E_RET_ERR.ERR_SUCCESS;
            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, String.Format("[OD4EZSM ][{1}][{0}][{2}]EXITING OutDevice4EZSM:OutImage()", OutImgInf.Order_No_Disp, OutImgInf.Job_ID, OutImgInf.PrtInf[0].Print_No));
            return true;
        }

        /// <summary>
        /// Queues the end. In non-remote mode, the worker first sends any images of this job still
        /// waiting in the buffer.
        /// </summary>
        public override bool EndOutJob(T_END_JOB EndJobInf, out E_RET_ERR ErrCode)
        {
            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, String.Format("[OD4EZSM ][{1}][{0}]ENTERING OutDevice4EZSM:EndOutJob()", EndJobInf.Order_No_Disp, EndJobInf.Job_ID));
            RequestEnqueue(EndJobInf);
            ErrCode = E_RET_ERR.ERR_SUCCESS;
            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, String.Format("[OD4EZSM ][{1}][{0}]EXITING OutDevice4EZSM:EndOutJob()", EndJobInf.Order_No_Disp, EndJobInf.Job_ID));
            return true;
        }

        /// <summary>
        /// プロキシサーバーへの接続を確認し、使用するHTTPバージョンを設定する
        /// </summary>
        /// <returns>プロキシサーバーから応答があった場合はtrue、それ以外はfalse</returns>
        public bool CheckProxyServer()
        {
            // Any HTTP answer from the proxy counts as reachable, even an error status carried
            // inside a WebException, and its protocol version is stored through
            // RemotePJP.SetHttpVersion. With no answer the default HTTP/1.0 is stored. For
            // example, a 407 reply returns true with that reply's version.
            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "---> Check Proxy Server start... ");

            bool bRetVal = false;
            string strLog = string.Empty;
            HttpWebRequest request = null;
            HttpWebResponse response = null;
            string strProxyUri = RemotePJP.ProxyUri;
            Version protocolVersion = HttpVersion.Version10;

            // With no proxy URI configured, the method returns before the try block, so the
            // finally never runs and the stored HTTP version stays unchanged.
            if (strProxyUri == string.Empty)
            {
                strLog = string.Format("---> Check Proxy Server error...  Server:{0}, Ret:{1}, ProtocolVer:{2}", strProxyUri, bRetVal, protocolVersion.ToString());
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, strLog);
                return bRetVal;
            }

            try
            {
                request = (HttpWebRequest)WebRequest.Create(strProxyUri);
                request.Method = HTTP_GET_STR;
                // KeepAlive is false so the probe connection is not kept open for reuse.
                request.KeepAlive = false;
                response = (HttpWebResponse)request.GetResponse();
                if (response != null)
                {
                    protocolVersion = response.ProtocolVersion;
                    bRetVal = true;
                }
            }
            catch (WebException ex)
            {
                // Exceptions other than WebException are not caught and leave the method, but the
                // finally block still stores the version.
                HttpWebResponse errResponse = ex.Response as HttpWebResponse;
                if (errResponse != null)
                {
                    protocolVersion = errResponse.ProtocolVersion;
                    bRetVal = true;
                }
            }
            finally
            {
                RemotePJP.SetHttpVersion = protocolVersion;
                if (response != null)
                {
                    response.Close();
                }
            }

            strLog = string.Format("---> Check Proxy Server end...  Server:{0}, Ret:{1}, ProtocolVer:{2}", strProxyUri, bRetVal, protocolVersion.ToString());
            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, strLog);
            return bRetVal;
        }

        /// <summary>
        /// Posts a fixed getprinterinfo request with RequestType 1001 and returns the raw XML body.
        /// A true result only means the body is non-empty; its content is not checked.
        /// </summary>
        public bool ExecutePrintJob(out string strXMLResponse)
        {
            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "----------ENTERING OutDevice4EZSM:ExecutePrintJob() ----------");

            bool bRetVal = false;
            UTF8Encoding utfEncode = new UTF8Encoding();
            strXMLResponse = string.Empty;

            try
            {
                string serverURL = m_ServerURL + "/ezsmapi/getprinterinfo";
                string strOutBuf = "<ZenrotixPrinterInfo><RequestType>1001</RequestType></ZenrotixPrinterInfo>";
                byte[] inBuf = utfEncode.GetBytes(strOutBuf);
                m_CnmpiHttpComm.OutDevice = this;
                m_CnmpiHttpComm.JobID = 0;
                m_CnmpiHttpComm.SendHttpRequest(serverURL, inBuf, HTTP_POST_STR);
                strXMLResponse = m_CnmpiHttpComm.GetHttpResponse();

                if (!string.IsNullOrEmpty(strXMLResponse))
                {
                    bRetVal = true;
                }
                else
                {
                    CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "AllPrinterInfo.XML acqusition failed");
                }
            }
            catch (System.Exception ex)
            {
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "OutDevice4EZSM:ExecutePrintJob()" + ex.Message + " : " + ex.GetType().ToString());
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.outimagelog, ex.StackTrace);
                ZENROTIX.Controller.Common.CCommonLog.outimagelog.FileOut();
                bRetVal = false;
            }

            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "----------EXITING OutDevice4EZSM:ExecutePrintJob()----------");
            return bRetVal;
        }

        /// <summary>
        /// Downloads the profile archive to Tmp\PF.ZIP under the install path and swaps it in for
        /// the profile folder, keeping the previous folder as tmpPF until extraction succeeds. In
        /// remote mode with RemotePJP.GetProfileData false, it returns true at once without
        /// contacting the server.
        /// </summary>
        public Boolean GetProfileData()
        {
            if (RemotePJP.IsRemotePJPMode() &&
                !RemotePJP.GetProfileData)
            {
                return true;
            }

            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "----------ENTERING OutDevice4EZSM:GetProfileData() ----------");

            bool bRetVal = false;
            UTF8Encoding utfEncode = new UTF8Encoding();

            Stream strResp = null;

            string fileSavePath = CRegAcc.getInstallPath() + "\\EZ_Controller\\Controller\\Tmp\\PF.ZIP";
            
            try
            {
                string serverURL = m_ServerURL + "/ezsmapi/getprofiledata";
                string strOutBuf = "<ZenrotixProfileData><RequestType>1001</RequestType></ZenrotixProfileData>";

                // The 1000-byte array is replaced by the encoded XML on the next statement, so its
                // size has no effect.
                byte[] inBuf = new byte[1000];
                inBuf = utfEncode.GetBytes(strOutBuf);

                m_CnmpiHttpComm.OutDevice = this;
                m_CnmpiHttpComm.JobID = 0;
                m_CnmpiHttpComm.SendHttpRequest(serverURL, inBuf, HTTP_POST_STR);
                // The response is taken as a raw stream rather than text, because it is written
                // byte for byte to the archive file.
                strResp = m_CnmpiHttpComm.GetHttpResponseForProfile();

                if (strResp != null)
                {
                    // FileMode.Create overwrites any PF.ZIP left by an earlier call.
                    FileStream objfilestream = new FileStream(fileSavePath, FileMode.Create, FileAccess.Write);

                    if (objfilestream != null)
                    {
                        int NoofbytesRead = 0;

                        CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.DATA, "OutDevice4EZSM:EZSMからプロファイル取得開始");

                        byte[] buffer = new byte[4096];
                        // Copies the response stream in 4096-byte chunks until Read returns 0.
                        while ((NoofbytesRead = strResp.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            objfilestream.Write(buffer, 0, NoofbytesRead);
                        }

                        CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.DATA, "OutDevice4EZSM:EZSMからプロファイル取得終了");
                    }
                    else
                    {
                        CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "OutDevice4EZSM:GetProfileData() - Null FileStream object");
                        return bRetVal;
                    }
                    objfilestream.Close();
                    strResp.Close();

                    // When the profile install path is empty, the method returns false after the
                    // download, leaving PF.ZIP on disk and the profile folder untouched.
                    string profiledataPath = CRegAcc.GetProfileDataInstallPath();

                    if (string.IsNullOrEmpty(profiledataPath))
                    {
                        return false;
                    }

                    // A separator is appended so that the following "..\" refers to the parent of
                    // the profile folder.
                    profiledataPath += System.IO.Path.DirectorySeparatorChar;

                    // The backup is a sibling folder named tmpPF. For example, profile path
                    // C:\A\B\ gives backup C:\A\tmpPF, and extraction targets C:\A\, so the
                    // archive's entries must recreate the profile folder itself.
                    string profiledataPath_bak = System.IO.Path.Combine(Path.GetFullPath(profiledataPath + @"..\"), @"tmpPF");

                    CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.DATA, string.Format("OutDevice4EZSM:GetProfileData() - ファイル解凍開始 [{0}],[{1}]", profiledataPath, profiledataPath_bak));

                    // A stale backup from an earlier run is removed first, because Directory.Move
                    // fails when the destination already exists.
                    if (System.IO.Directory.Exists(profiledataPath_bak))
                    {
                        System.IO.Directory.Delete(profiledataPath_bak, true);
                    }

                    if (System.IO.Directory.Exists(profiledataPath))
                    {
                        System.IO.Directory.Move(profiledataPath, profiledataPath_bak);
                    }

                    // On successful extraction the backup is discarded.
                    if (UnzipFile(fileSavePath, Path.GetFullPath(profiledataPath + @"..\")))
                    { 
                        System.IO.Directory.Delete(profiledataPath_bak, true);
                    }
                    else
                    {
                        // On failure, any partly extracted folder is deleted and the backup moved
                        // back. The move is tried up to four times with 5-second pauses, at about
                        // 0, 5, 10 and 15 seconds, after which the method gives up without
                        // logging.
                        if (System.IO.Directory.Exists(profiledataPath))
                        {
                            System.IO.Directory.Delete(profiledataPath, true);
                        }

                        int retryCnt = 0;
                        while (true)
                        {
                            try
                            {
                                System.IO.Directory.Move(profiledataPath_bak, profiledataPath);
                                break;
                            }
                            catch (System.Exception)
                            {
                                retryCnt++;
                                if (retryCnt > 3)
                                {
                                    break;
                                }
                                Thread.Sleep(5000);
                            }
                        }
                    }
    
                    CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.DATA, "OutDevice4EZSM:GetProfileData() - ファイル解凍終了");
                    bRetVal = true;
                }
                else
                {
                    CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "OutDevice4EZSM:GetProfileData() - Null Response Received from http response");
                    return bRetVal;
                }
            }
            catch (System.Exception ex)
            {
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "GetProfileData()" + ex.Message + " : " + ex.GetType().ToString());
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.outimagelog, ex.StackTrace);
                ZENROTIX.Controller.Common.CCommonLog.outimagelog.FileOut();
                bRetVal = false;
            }

            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "----------EXITING OutDevice4EZSM:GetProfileData() ----------");
            return bRetVal;
        }

        /// <summary>
        /// Deserializes a file that must hold a serialized byte array and returns that array as
        /// Base64. A null or empty name, or any failure, gives an empty string.
        /// GetCVPFormattedXMLString puts the result into a backprint element.
        /// </summary>
        private string ReadBinaryFile(string fileName)
        {
            string strData = string.Empty;

            try
            {
                if (string.IsNullOrEmpty(fileName))
                {
                    CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "ReadBinaryFile() - filename parameter is null");
                    return strData;
                }

                System.IO.FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                if (fs != null)
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    // バイト配列以外の型は復元しない
                    formatter.Binder = new RejectAllTypesBinder();
                    // With RejectAllTypesBinder set, any type the formatter tries to resolve
                    // through the binder throws. A payload needing such a type therefore fails,
                    // and the catch returns an empty string.
                    object data = formatter.Deserialize(fs);
                    // The cast throws InvalidCastException when the deserialized root is not a
                    // byte[], which also ends in the catch.
                    byte[] datafield = (byte[])data;
                    strData = Convert.ToBase64String(datafield);
                    fs.Close();
                }
                else
                {
                    CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "OutDevice4EZSM:ReadBinaryFile() - Null FileStream object");
                    CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "----------EXITING OutDevice4EZSM:ReadBinaryFile() ----------");
                    return null;
                }
            }
            catch (System.Exception ex)
            {
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "OutDevice4EZSM:ReadBinaryFile() Exception : " + ex.Message + " : " + ex.GetType().ToString());
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.outimagelog, ex.StackTrace);
                ZENROTIX.Controller.Common.CCommonLog.outimagelog.FileOut();
                return strData;
            }
            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "----------EXITING OutDevice4EZSM:ReadBinaryFile() ----------");
            return strData;
        }

        /// <summary>
        /// バイナリファイル復元時にクラス型の復元を拒否する
        /// </summary>
        private sealed class RejectAllTypesBinder : SerializationBinder
        {
            /// <summary>
            /// Throws for every name it is given, so deserialization can only succeed for content
            /// the formatter reads without asking this binder.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                throw new SerializationException("Unexpected type in binary file : " + typeName);
            }
        }

        /// <summary>
        /// Extracts each entry of the archive under the folder part of strDstPath, refusing any
        /// entry whose resolved path falls outside it. It returns false at the first refused entry
        /// or on any exception, and files already written stay in place.
        /// </summary>
        private bool UnzipFile(string strZipFilePath, string strDstPath)
        {
            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "----------ENTERING OutDevice4EZSM:ReadBinaryFile() ----------");

            // File.OpenRead runs before the try, so a missing archive throws out of this method
            // and is handled by GetProfileData's catch.
            ZipInputStream objZipInput = new ZipInputStream(File.OpenRead(strZipFilePath));

            try
            {
                if (objZipInput != null)
                {
                    ZipEntry theEntry;

                    // Extraction folder path refinition 
                    int last = strDstPath.LastIndexOf('\\');
                    // Keeps everything up to and including the last backslash. "C:\A\" stays
                    // "C:\A\", while "C:\A\out" becomes "C:\A\".
                    string target_path = strDstPath.Substring( 0 , last+1);

                    while ((theEntry = objZipInput.GetNextEntry()) != null)
                    {
                        // Entry paths are split into folder and file name and re-joined under the
                        // target. For example, entry "B/x.icc" with target C:\A\ becomes
                        // C:\A\B\x.icc.
                        string directoryName = Path.GetDirectoryName(theEntry.Name);
                        directoryName = target_path + directoryName;
                        string fileName = Path.GetFileName(theEntry.Name);
                        string destFilePath = directoryName + "\\" + fileName;

                        // directoryName always begins with target_path, so it is empty only when
                        // both parts are empty. In that case the containment check is skipped and
                        // the next branch refuses the entry.
                        if (directoryName.Length > 0 && !IsPathInsideFolder(target_path, destFilePath))
                        {
                            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "OutDevice4EZSM:UnzipFile() - Entry path is outside the extraction folder : " + theEntry.Name);
                            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "----------EXITING OutDevice4EZSM:UnzipFile() ----------");
                            return false;
                        }

                        if (directoryName.Length > 0)
                        {
                            Directory.CreateDirectory(directoryName);
                        }
                        else
                        {
                            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "OutDevice4EZSM:UnzipFile() - CreateDirectory length found null");
                            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "----------EXITING OutDevice4EZSM:UnzipFile() ----------");
                            return false;
                        }

                        // Folder-only entries have an empty file name and just create their
                        // folder. File entries are written in 4096-byte chunks, overwriting any
                        // existing file.
                        if (fileName != String.Empty)
                        {
                            using (FileStream streamLocal = File.Create(destFilePath))
                            {
                                byte[] data = new byte[4096];
                                int size;
                                while ((size = objZipInput.Read(data, 0, data.Length)) > 0)
                                {
                                    streamLocal.Write(data, 0, size);
                                }
                            }
                        }
                    }
                }
                else
                {
                    CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "OutDevice4EZSM:UnzipFile() - Null ZipInputStream object");
                    CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "----------EXITING OutDevice4EZSM:UnzipFile() ----------");
                    return false;
                }
            }
            catch (System.Exception ex)
            {
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "OutDevice4EZSM:UnzipFile() Exception : " + ex.Message + " : " + ex.GetType().ToString());
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.outimagelog, ex.StackTrace);
                ZENROTIX.Controller.Common.CCommonLog.outimagelog.FileOut();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Compares fully resolved paths, so ".." segments are collapsed first. A trailing
        /// separator is added to the base so that C:\A does not accept C:\AB\x. For example,
        /// C:\A\..\B\f resolves to C:\B\f and is rejected. Case is ignored, and an empty base means
        /// the current directory.
        /// </summary>
        private static bool IsPathInsideFolder(string strBasePath, string strPath)
        {
            string strBase = Path.GetFullPath(string.IsNullOrEmpty(strBasePath) ? "." : strBasePath);
            if (!strBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                strBase += Path.DirectorySeparatorChar;
            }
            string strFull = Path.GetFullPath(strPath);
            return strFull.StartsWith(strBase, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Adds a command and signals the worker, both under m_lockObject, so the worker never sees
        /// a signal without a queued item. If Release throws, for instance at the semaphore's
        /// maximum of 5000, the object stays queued without a signal and false is returned. The
        /// callers in this class ignore that result.
        /// </summary>
        private bool RequestEnqueue(object obj)
        {
            bool bRet;
            lock (m_lockObject)
            {
                try
                {
                    m_CommandQueue.Enqueue(obj);
                    semaphore_commandque.Release(1);
                }
                catch (System.Exception ex)
                {
                    CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "RequestEnqueue() : Exception" + ex.Message + " : " + ex.GetType().ToString());
                    ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.outimagelog, ex.StackTrace);
                    ZENROTIX.Controller.Common.CCommonLog.outimagelog.FileOut();
                    bRet = false;
                    return bRet;
                }
            }
            return true;
        }

        /// <summary>
        /// Worker loop that handles one command per semaphore signal, dispatched by runtime type. A
        /// start only records the job; the first image later triggers startorder inside
        /// CreateOutImageInfo. Non-remote images go to the server in PrintOrder sequence, with
        /// early arrivals buffered; remote images go out as they arrive.
        /// </summary>
        private void StartEZSMDeviceProcess()
        {
            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "----------ENTERING OutDevice4EZSM:StartEZSMDeviceProcess() ----------");

            string strOrderID = string.Empty;
            // Thread.Name can be set only once, hence the null check before naming the thread.
            if (null == Thread.CurrentThread.Name)
            {
                Thread.CurrentThread.Name = "OutDevice4EZSM";
            }

            // m_EndFlag is checked only between commands, never while one is being processed.
            while (!m_EndFlag)
            {
                object obj = null;
                String message;
                // Cleared on each pass so the catch only reports an order that the current command
                // carried.
                strOrderID = string.Empty;
                try
                {
                    // API from Different DLL as a part of DevIf thread.
                    semaphore_commandque.WaitOne();
                    bool execFlg = true;

                    string strCheckOrderID = string.Empty;
                    uint iJobID = 0;
                    Type objType;

                    // Taken before the dequeue and released inside the lock right after it. While
                    // PauseAll holds the gate, the worker waits here with a command already
                    // counted.
                    semaphore_stopAll.WaitOne(-1, false);

                    // Retrieve command object from queue
                    lock (m_lockObject)
                    {
                        obj = m_CommandQueue.Dequeue();
                        semaphore_stopAll.Release(1);

                        objType = obj.GetType();
                        message = objType.ToString();
                        message = "          OutDevice4EZSM:StartEZSMDeviceProcess()- Order Request Dequeued- " + message;
                        CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, message);

                        // Do not process this command if Job ID is specified and CancelJob ID has been set
                        if (objType == typeof(T_OUT_IMAGE))
                        {
                            // An image of a job whose m_AbortCalled is set is dropped here, under
                            // the same lock AbortJob uses to set the flag. Images with an empty
                            // Order_ID are never dropped by this check.
                            strCheckOrderID = ((T_OUT_IMAGE)obj).Order_ID;
                            iJobID = ((T_OUT_IMAGE)obj).Job_ID;
                            if (strCheckOrderID != String.Empty)
                            {
                                for (int i = 0; i < m_ListEZSMStartJob.Count; i++)
                                {
                                    if (iJobID == m_ListEZSMStartJob[i].m_StartJob.Job_ID)
                                    {
                                        if (m_ListEZSMStartJob[i].m_AbortCalled == true)
                                        {
                                            execFlg = false;
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    if (execFlg == true)
                    {
                        CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, String.Format("          Inside the execFlg(If condition)"));

                        // T_START_JOB only creates the job entry with expected print number 0 and
                        // the start flag set. Nothing is sent to the server at this point.
                        if (objType == typeof(T_START_JOB))
                        {
                            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, String.Format("[OD4EZSM ][{1}][{0}]Start_Job", ((T_START_JOB)obj).Order_No_Disp, ((T_START_JOB)obj).Job_ID));

                            strOrderID = ((T_START_JOB)obj).Order_ID;
                            EZSMStartJob tEZSMStartJob = new EZSMStartJob();
                            tEZSMStartJob.m_StartJob = (T_START_JOB)obj;
                            tEZSMStartJob.m_StartJobCalled = true;
                            tEZSMStartJob.m_iExpectedPrintNo = 0;
                            m_ListEZSMStartJob.Add(tEZSMStartJob);
                        }
                        else if (objType == typeof(T_OUT_IMAGE))
                        {
                            // Remote mode sends each image immediately, in arrival order, with no
                            // buffering.
                            if (RemotePJP.IsRemotePJPMode())
                            {
                                strOrderID = ((T_OUT_IMAGE)obj).Order_ID;
                                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, string.Format("[PRINTER     ][{0}]OUT_IMAGE : Order_No={2} : Print_No={1} : PrintRept={3} : PaperName={4} : Paper_H={5} : Feed={6}[0:Roll,1:Sheet]"
                                                                                                                 , ((T_OUT_IMAGE)obj).Job_ID
                                                                                                                 , ((T_OUT_IMAGE)obj).PrtInf[0].Print_No
                                                                                                                 , ((T_OUT_IMAGE)obj).Order_No_Disp
                                                                                                                 , ((T_OUT_IMAGE)obj).PrtInf[0].PrintRept
                                                                                                                 , ((T_OUT_IMAGE)obj).PrtInf[0].paperInfo.m_FPaperName
                                                                                                                 , ((T_OUT_IMAGE)obj).PrtInf[0].Paper_H / 10.0
                                                                                                                 , ((T_OUT_IMAGE)obj).PrtInf[0].paperInfo.m_FFeed
                                                                                                                 ));
                                CreateOutImageInfo((T_OUT_IMAGE)obj);
                            }
                            else
                            {
                                strOrderID = ((T_OUT_IMAGE)obj).Order_ID;
                                int inEntry = -1;
                                // Non-remote mode finds the job by Job_ID. An image for an unknown
                                // job is only logged and then discarded.
                                for (int i = 0; i < m_ListEZSMStartJob.Count; i++)
                                {
                                    if (m_ListEZSMStartJob[i].m_StartJob.Job_ID == ((T_OUT_IMAGE)obj).Job_ID)
                                    {
                                        inEntry = i;
                                        break;
                                    }
                                }
                                if (inEntry > -1)
                                {
                                    // The image goes out only if its PrintOrder[0] equals the
                                    // expected number. With expected 2, an image with order 2 is
                                    // sent and any buffered 3 and 4 follow it; an image with order
                                    // 5 is buffered instead.
                                    if (m_ListEZSMStartJob[inEntry].m_iExpectedPrintNo == ((T_OUT_IMAGE)obj).PrintOrder[0])
                                    {
                                        CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, String.Format("[OD4EZSM ][{1}][{0}][{2}]OUT_IMAGE", ((T_OUT_IMAGE)obj).Order_No_Disp, ((T_OUT_IMAGE)obj).Job_ID, ((T_OUT_IMAGE)obj).PrtInf[0].Print_No));

                                        bool bIsImageExist = false;
                                        // If the file is missing or CreateOutImageInfo returns
                                        // false, the expected number does not advance and this
                                        // image is not buffered. Images after it are then buffered
                                        // until EndJob flushes them.
                                        if (IsImageExist((T_OUT_IMAGE)(obj)))
                                        {
                                            bIsImageExist = CreateOutImageInfo((T_OUT_IMAGE)obj);
                                        }


                                        if (bIsImageExist)
                                        {
                                            m_ListEZSMStartJob[inEntry].m_iExpectedPrintNo = m_ListEZSMStartJob[inEntry].m_iExpectedPrintNo + 1;
                                            // Sends buffered images that are now in sequence,
                                            // starting from the new expected number.
                                            CreateOutImageFromList(inEntry);
                                        }
                                    }
                                    else
                                    {
                                        EZSMJobInfo tJobInf = new EZSMJobInfo();
                                        tJobInf.m_OutImage = (T_OUT_IMAGE)obj;
                                        m_ListEZSMStartJob[inEntry].m_EZSMJobInfoList.Add(tJobInf);

                                        CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, String.Format("Expected Print No:{0} Print Order: {1} ", m_ListEZSMStartJob[inEntry].m_iExpectedPrintNo, ((T_OUT_IMAGE)obj).PrintOrder[0]));
                                    }
                                }
                                else
                                {
                                    CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, String.Format("OutImage data not found in m_ListEZSMStartJob"));
                                }
                            }
                        }
                        else if (objType == typeof(T_END_JOB))
                        {
                            // Remote mode has nothing buffered, so it ends the order directly.
                            if (RemotePJP.IsRemotePJPMode())
                            {
                                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, String.Format("[OD4EZSM ][{1}][{0}]End_Job", ((T_END_JOB)obj).Order_No_Disp, ((T_END_JOB)obj).Job_ID));

                                strOrderID = ((T_END_JOB)obj).Order_ID;
                                CreateEndJobInfo((T_END_JOB)obj);
                            }
                            else
                            {
                                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, String.Format("[OD4EZSM ][{1}][{0}]End_Job", ((T_END_JOB)obj).Order_No_Disp, ((T_END_JOB)obj).Job_ID));

                                strOrderID = ((T_END_JOB)obj).Order_ID;
                                int inEntry = -1;
                                for (int i = 0; i < m_ListEZSMStartJob.Count; i++)
                                {
                                    if (m_ListEZSMStartJob[i].m_StartJob.Job_ID == ((T_END_JOB)obj).Job_ID)
                                    {
                                        inEntry = i;
                                        break;
                                    }
                                }

                                if (inEntry > -1)
                                {
                                    // Before ending, every image still buffered is sent in
                                    // ascending Print_No order (not PrintOrder), skipping missing
                                    // files. For example, buffered Print_No values 7, 3 and 5 go
                                    // out as 3, 5, 7.
                                    int iMinPrintIndex = GetMinimumPrintNoIndex(inEntry);
                                    while (iMinPrintIndex != -1)
                                    {
                                        if (m_ListEZSMStartJob[inEntry].m_EZSMJobInfoList.Count == 0)
                                        {
                                            break;
                                        }
                                        if (IsImageExist(m_ListEZSMStartJob[inEntry].m_EZSMJobInfoList[iMinPrintIndex].m_OutImage))
                                        {
                                            CreateOutImageInfo(m_ListEZSMStartJob[inEntry].m_EZSMJobInfoList[iMinPrintIndex].m_OutImage);
                                        }
                                        if (m_ListEZSMStartJob[inEntry].m_EZSMJobInfoList.Count >= iMinPrintIndex)
                                        {
                                            m_ListEZSMStartJob[inEntry].m_EZSMJobInfoList.RemoveAt(iMinPrintIndex);
                                        }

                                        iMinPrintIndex = GetMinimumPrintNoIndex(inEntry);
                                    }
                                }

                                // The end is sent whether or not the buffered images succeeded.
                                CreateEndJobInfo((T_END_JOB)obj);
                            }
                        }
                        else if (objType == typeof(T_ABORT_JOB))
                        {
                            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, String.Format("Abort_Job : Order_No_Disp = {0} Job_Id = {1} ", ((T_ABORT_JOB)obj).Order_No_Disp, ((T_ABORT_JOB)obj).Job_ID));

                            strOrderID = ((T_ABORT_JOB)obj).Order_ID;
                            // An abort arrives here after AbortJob has already flagged the job, so
                            // any of its images still queued were dropped by the check above.
                            CreateAbortJobInfo((T_ABORT_JOB)obj);
                        }
                        else if (objType == typeof(T_STOP_JOB))
                        {
                            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, String.Format("Stop Job called"));
                            // A queued stop only posts the pause response. It does not touch the
                            // gate.
                            CreateStopJobInfo(obj);
                        }
                    }
                    else
                    {
                        CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, String.Format("execFlg(else condition)"));
                    }
                    obj = null;
                }
                catch (System.Exception ex)
                {
                    CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, ex.Message + " : " + ex.GetType().ToString());
                    ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.outimagelog, ex.StackTrace);
                    ZENROTIX.Controller.Common.CCommonLog.outimagelog.FileOut();

                    // The catch releases the gate, shows error attention 15010 and then blocks
                    // this worker on ErrAttn15010Semaphore. No further command is processed until
                    // that semaphore is released elsewhere.
                    semaphore_stopAll.Release(1);
                    ZENROTIX.Controller.Common.CtrlCommon.DispErrorAttention(15010, (int)eEZC_ERR_INDEX.OFFSET_8);
                    ZENROTIX.Controller.Common.commonGlobal.ErrAttn15010Semaphore[(int)eEZC_ERR_INDEX.OFFSET_8].WaitOne();

                    // If the failing command carried an order ID, the dispatcher also gets
                    // EVENT_ORDER_EXCEPTION for that order.
                    if (strOrderID != string.Empty)
                    {
                        EventMessageOrderID evOrder = new EventMessageOrderID();
                        evOrder.MessageID = EvtMsg.EVENT_ORDER_EXCEPTION;
                        evOrder.Order_ID = strOrderID;
                        // イベント通知専用の処理になるので、イベント用プロセススレッドへ渡すように変更
                        m_QueueBuffer.EnqueueEvent(evOrder);
                        CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "OutDevice4EZSM:StartEZSMDeviceProcess()- Event Order Exception thrown");
                    }
                }

            }

            // Commands still queued at shutdown are discarded without being processed.
            m_CommandQueue.Clear();

            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "----------EXITING OutDevice4EZSM:StartEZSMDeviceProcess()----------");
        }

        /// <summary>
        /// Returns true for an empty path, which marks a blank page, and otherwise only when the
        /// file exists on disk. Only the first print entry is checked.
        /// </summary>
        private bool IsImageExist(T_OUT_IMAGE tOutImage)
        {
            bool bIsExist = true;
            if (!string.IsNullOrEmpty(tOutImage.PrtInf[0].OutImagePath))
            {
                bIsExist = System.IO.File.Exists(tOutImage.PrtInf[0].OutImagePath);
            }
            return bIsExist;
        }
        /// <summary>
        /// Repeatedly looks for the buffered image whose PrintOrder[0] equals the expected number,
        /// sends it if its file exists, advances the counter and removes it, stopping when none
        /// matches. For example, expected 2 with buffered orders 4, 2, 3 sends 2, 3 and 4 and
        /// leaves expected at 5.
        /// </summary>
        private void CreateOutImageFromList(int iIndex)
        {
            bool bImageExist = true;
            int iMatchingIndex = 0;
            while (bImageExist)
            {
                bImageExist = false;
                for (int i = 0; i < m_ListEZSMStartJob[iIndex].m_EZSMJobInfoList.Count; i++)
                {
                    if (m_ListEZSMStartJob[iIndex].m_iExpectedPrintNo == m_ListEZSMStartJob[iIndex].m_EZSMJobInfoList[i].m_OutImage.PrintOrder[0])
                    {
                        bImageExist = true;
                        iMatchingIndex = i;
                        break;
                    }
                }
                if (bImageExist)
                {
                    // A missing file still advances the counter and drops the entry, so one absent
                    // file does not hold back the images after it.
                    if (IsImageExist(m_ListEZSMStartJob[iIndex].m_EZSMJobInfoList[iMatchingIndex].m_OutImage))
                    {
                        CreateOutImageInfo(m_ListEZSMStartJob[iIndex].m_EZSMJobInfoList[iMatchingIndex].m_OutImage);
                        bImageExist = true;
                    }

                    m_ListEZSMStartJob[iIndex].m_iExpectedPrintNo = m_ListEZSMStartJob[iIndex].m_iExpectedPrintNo + 1;
                    m_ListEZSMStartJob[iIndex].m_EZSMJobInfoList.RemoveAt(iMatchingIndex);
                }
            }
        }
        /// <summary>
        /// Returns the index of the smallest Print_No, taken from the first print entry of each
        /// buffered image, or -1 when the buffer is empty. On ties the earliest index wins.
        /// </summary>
        private int GetMinimumPrintNoIndex(int iPos)
        {
            int iMinIndex = -1;
            int iMinValue = -1;
            if (m_ListEZSMStartJob[iPos].m_EZSMJobInfoList.Count > 0)
            {
                iMinValue = m_ListEZSMStartJob[iPos].m_EZSMJobInfoList[0].m_OutImage.PrtInf[0].Print_No;
                iMinIndex = 0;
            }

            for (int i = 0; i < m_ListEZSMStartJob[iPos].m_EZSMJobInfoList.Count; i++)
            {
                if (m_ListEZSMStartJob[iPos].m_EZSMJobInfoList[i].m_OutImage.PrtInf[0].Print_No < iMinValue)
                {
                    iMinValue = m_ListEZSMStartJob[iPos].m_EZSMJobInfoList[i].m_OutImage.PrtInf[0].Print_No;
                    iMinIndex = i;
                }
            }

            return iMinIndex;
        }
       
        /// <summary>
        /// Builds and posts startorder for one job; CreateOutImageInfo calls it once per job.
        /// Order-level settings come from the job and its print channel. One paper entry is added
        /// per paper type, filtered to the job's printer when the paper names one. On success the
        /// server order ID is stored and the print number list updated; on failure
        /// EVENT_ORDER_EXCEPTION is posted.
        /// </summary>
        private bool CreateOutJobInfo(T_START_JOB StartJobInf, uint iResolution, int iImageTone, int iEZSMListIndex, ref ALLPRNXML allPrinterInfo, uint iOpeMode)
        {
            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, String.Format("[OD4EZSM ][{0}][{1}]ENTERING OutDevice4EZSM:CreateOutJobInfo()", StartJobInf.Job_ID, StartJobInf.Order_No_Disp));

            bool bRetVal = false;

            try
            {
                // Assigning the order information
                ZenrotixStartOrder NorStartOrder = new ZenrotixStartOrder();
                string strResponse = string.Empty;

                if (RemotePJP.IsRemotePJPMode())
                {
                    // Remote mode takes the client name from nmpiGetClientName, the same name the
                    // upload requests send. Other modes use the DNS host name.
                    NorStartOrder.m_FClientName = nmpiGetClientName();
                }
                else
                {
                    NorStartOrder.m_FClientName = System.Net.Dns.GetHostName();
                }

                NorStartOrder.m_UserName = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
                NorStartOrder.m_FExternalOrderID = StartJobInf.Order_No_Disp;

                // Only the first group name is used. An empty group list throws, and the catch
                // then fails the order.
                NorStartOrder.m_FPrinterGroup = StartJobInf.printChStruct.m_FPaper_Setting.m_VGroup_Name[0];

                if (StartJobInf.immediate == true)
                {
                    NorStartOrder.m_FPriority = (int)EZSMPriority.EXPRESS;
                }
                else
                {
                    NorStartOrder.m_FPriority = (int)EZSMPriority.NORMAL;
                }

                // Duplex requires both the job flag and a printer duplex flag of 1, which
                // UpdateStartJobInfo set just before this call. The copy count below applies the
                // same test.
                if (StartJobInf.IsDuplexPrinting == true && 1 == m_ListEZSMStartJob[iEZSMListIndex].m_iIsDuplexPrinter)
                {
                    NorStartOrder.m_FBothSidePrint = System.Convert.ToInt32(EZSMBothSidePrint.Duplex);
                }
                else
                {
                    NorStartOrder.m_FBothSidePrint = System.Convert.ToInt32(EZSMBothSidePrint.Normal);
                }

                if (StartJobInf.Collate == true)
                {
                    NorStartOrder.m_FCollate = System.Convert.ToInt32(EZSMOutdevCollate.Collate);
                }
                else
                {
                    NorStartOrder.m_FCollate = System.Convert.ToInt32(EZSMOutdevCollate.NotCollate);
                }

                if (StartJobInf.IsDuplexPrinting == true && 1 == m_ListEZSMStartJob[iEZSMListIndex].m_iIsDuplexPrinter)
                {
                    NorStartOrder.m_FCopies = (int)StartJobInf.DuplexPrintingCopyNum;
                }
                else
                {
                    NorStartOrder.m_FCopies = (int)StartJobInf.printChStruct.m_FPrint_Setting.m_FOutPrintCount;
                }

                // Distribution is Auto when the first paper type names no printer, and Printer
                // otherwise.
                if (StartJobInf.printChStruct.m_FPaper_Setting.m_VPaper_Type[0].m_VCustom_MachineTypeName.Count == 0)
                {
                    NorStartOrder.m_FDistributionType = (int)EZSMDistributionType.Auto;
                }
                else
                {
                    NorStartOrder.m_FDistributionType = (int)EZSMDistributionType.Printer;
                }

                if (StartJobInf.printChStruct.m_FPrint_Setting.m_FEach_Koma_Sort == 1)
                {
                    NorStartOrder.m_FFrameSortType = (int)EZSMFrameSortType.EachFrameSort;
                }
                else
                {
                    NorStartOrder.m_FFrameSortType = (int)EZSMFrameSortType.NotEachFrameSort;
                }

                OrderPaperInfo paperInfo = null;

                // Loops through the number of paper types
                for (int i = 0; i < StartJobInf.printChStruct.m_FPaper_Setting.m_VPaper_Type.Count; i++)
                {
                    if (StartJobInf.printChStruct.m_FPrint_Setting.m_FPrint_C_Size.m_FPaper_Type_No == StartJobInf.printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No ||
                        StartJobInf.printChStruct.m_FPrint_Setting.m_FPrint_P_Size.m_FPaper_Type_No == StartJobInf.printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No ||
                        StartJobInf.printChStruct.m_FPrint_Setting.m_FPrint_H_Size.m_FPaper_Type_No == StartJobInf.printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No)
                    {
                        // Opetype 0 is for J, K, L (C size, P Size, H size prints)
                    }

                    if (StartJobInf.IndexLengthMin != 0 && StartJobInf.IndexLengthMax != 0 && StartJobInf.printChStruct.m_FIndex_Print_Setting.m_FIndex_Media.m_FPaper_Type_No == StartJobInf.printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No ||
                        StartJobInf.IndexLengthMin != 0 && StartJobInf.IndexLengthMax != 0 && StartJobInf.printChStruct.m_FIndex_Print_Setting.m_FIndex_135.m_FPaper_Type_No == StartJobInf.printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No ||
                        StartJobInf.IndexLengthMin != 0 && StartJobInf.IndexLengthMax != 0 && StartJobInf.printChStruct.m_FIndex_Print_Setting.m_FIndex_240.m_FPaper_Type_No == StartJobInf.printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No)
                    {
                        //  Opetype 2 is for D,E,F (Index Media, Index 135, Index 240 Prints)
                    }

                    if (StartJobInf.LabelIndexLength != 0 && StartJobInf.printChStruct.m_FOutput_Media_Setting.m_FPaper_Type_No == StartJobInf.printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No)
                    {
                        // Opetype 3 is for Order Leader 
                    }

                    if (StartJobInf.PriceSheetLength != 0 && StartJobInf.printChStruct.m_VPricingSheetPrintSetting[0].m_FPaper_Type_No == StartJobInf.printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No)
                    {
                        // Opetype 4 is for Mount Price
                    }

                    // Each paper type gets its own entry, with number, first paper name, width and
                    // surface taken from the channel settings and feed from GetPaperFeed.
                    paperInfo = new OrderPaperInfo();
                    paperInfo.m_FPaperNo = StartJobInf.printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No;
                    paperInfo.m_FPaperName = StartJobInf.printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_VPaperName[0];
                    paperInfo.m_FPaperWidth = StartJobInf.printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_FHaba;

                    paperInfo.m_FPaperSurface = StartJobInf.printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_FMensitu;

                    // Get paper feed info from AllPrinterInfo
                    paperInfo.m_FPaperFeed = GetPaperFeed(paperInfo.m_FPaperName, ref allPrinterInfo);

                    // Update paperInfo to be sent to NMPI
                    if (StartJobInf.printChStruct.m_FPrint_Setting.m_FPaperFitting == System.Convert.ToUInt32(EZSMPaperFittingType.VarietySizePrint)
                        || StartJobInf.printChStruct.m_FPrint_Setting.m_FPaperFitting == System.Convert.ToUInt32(EZSMPaperFittingType.VarietySizePrintWithCut))
                    {
                        // バリエーションサイズ用の処理に変更したGetPaperMinMax()を使用
                        // EZSMの長さ指定をOrder情報に追加
                        GetPaperMinMaxForVarietyFit(ref paperInfo, StartJobInf.printChStruct);
                    }
                    else
                    {
                        // EZSMの長さ指定をOrder情報に追加
                        GetPaperMinMax(ref paperInfo, ref StartJobInf);
                    }

                    // m_FPaperNo is assigned again after the length lookups, which read it to pick
                    // the matching length candidates.
                    paperInfo.m_FPaperNo = StartJobInf.printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No;
                
                    // Only taken during order.xml creation
                    if (StartJobInf.printChStruct.m_FImage_Quality_Setting.m_VPrint_Quality_Setting.Count > 0)
                    {
                        // Tone and resolution come from the quality entry at the same index i,
                        // where a stored 0 means use the job-wide values passed in (bit depth, and
                        // resolution × 10). If quality settings exist but have no entry at i, both
                        // stay at their defaults.
                        if (StartJobInf.printChStruct.m_FImage_Quality_Setting.m_VPrint_Quality_Setting[0].m_VPaper_Type_PQ.Count > i)
                        {
                            if (StartJobInf.printChStruct.m_FImage_Quality_Setting.m_VPrint_Quality_Setting[0].m_VPaper_Type_PQ[i].m_FSetTone == 0)
                            {
                                paperInfo.m_FImageTone = iImageTone;
                            }
                            else
                            {
                                paperInfo.m_FImageTone = (int)StartJobInf.printChStruct.m_FImage_Quality_Setting.m_VPrint_Quality_Setting[0].m_VPaper_Type_PQ[i].m_FSetTone;
                            }

                            if (StartJobInf.printChStruct.m_FImage_Quality_Setting.m_VPrint_Quality_Setting[0].m_VPaper_Type_PQ[i].m_FSetResolusion == 0)
                            {
                                paperInfo.m_FResolution = (int)iResolution;
                            }
                            else
                            {
                                paperInfo.m_FResolution = (int)StartJobInf.printChStruct.m_FImage_Quality_Setting.m_VPrint_Quality_Setting[0].m_VPaper_Type_PQ[i].m_FSetResolusion;
                            }
                        }
                    }
                    else
                    {
                        paperInfo.m_FImageTone = iImageTone;
                        paperInfo.m_FResolution = (int)iResolution;
                    }

                    // In EZSM mode, the length range is replaced by the printer's table for this
                    // paper at the chosen resolution. This must happen before operation mode 0
                    // clears resolution and tone to 0, because the lookup matches on resolution.
                    if (RunningMode.IsEZSMMode())
                    {
                        GetPaperMinMax(ref paperInfo, ref StartJobInf, allPrinterInfo, StartJobInf.printChStruct.m_FPaper_Setting.m_VPaper_Type[i]);
                        if (iOpeMode == 0)
                        {
                            //EZPRを無視する初期値なので、動作パターンが0の場合は以下の初期値を設定
                            paperInfo.m_FResolution = 0;
                            paperInfo.m_FImageTone = 0;
                        }
                    }

                    // A paper that names a printer is added only when a printer entry matches both
                    // the job's IP and that name. Papers that name no printer are always added.
                    string strMachineTypeName = string.Empty;
                    if (StartJobInf.printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_VCustom_MachineTypeName.Count > 0)
                    {
                        strMachineTypeName = StartJobInf.printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_VCustom_MachineTypeName[0];
                    }
                    if (strMachineTypeName != string.Empty)
                    {
                        for (int j = 0; j < allPrinterInfo.m_VPrinters_Info.Count; j++)
                        {
                            if (allPrinterInfo.m_VPrinters_Info[j].m_VIPAddress.Count > 0 &&
                                allPrinterInfo.m_VPrinters_Info[j].m_VIPAddress[0] == StartJobInf.ipAddr &&
                                allPrinterInfo.m_VPrinters_Info[j].m_VCustom_MachineTypeName.Count > 0 &&
                                allPrinterInfo.m_VPrinters_Info[j].m_VCustom_MachineTypeName[0] == strMachineTypeName)
                            {
                                NorStartOrder.m_VOrderPaperInfo.Add(paperInfo);
                            }
                        }
                    }
                    else
                    {
                        NorStartOrder.m_VOrderPaperInfo.Add(paperInfo);
                    }
                }

                // With a proxy, a getsysteminfo request goes out first. A failure is only logged;
                // startorder is sent afterwards regardless.
                if (RemotePJP.UseProxy)
                {
                    ZenrotixSystemInfo systemAcqData = new ZenrotixSystemInfo();
                    string strBody = String.Empty;

                    string serverURL = string.Empty;
                    try
                    {
                        UTF8Encoding utfEncode = new UTF8Encoding();
                        serverURL = m_ServerURL + "/ezsmapi/getsysteminfo";
                        byte[] inBuf = new byte[100];
                        m_CnmpiHttpComm.OutDevice = null;
                        m_CnmpiHttpComm.JobID = 0;

                        // Sends getsystemInfo HTTP request
                        m_CnmpiHttpComm.SendHttpRequest(serverURL, inBuf, HTTP_GET_STR);
                        strBody = m_CnmpiHttpComm.GetHttpResponse();

                        if (!string.IsNullOrEmpty(strBody))
                        {
                            byte[] g_XMLReadBuf = XmlAccess.XMLString2Mem(strBody);
                            XmlAccess.XMLMem2Struct(g_XMLReadBuf, out systemAcqData);

                            bRetVal = (systemAcqData.m_iResult == (int)ZenrotixResult.OUT_NORMAL);
                        }
                        else
                        {
                            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "OutDevice4EZSM:GetSystemInfo() Failed");
                        }
                    }
                    catch (System.Exception ex)
                    {
                        CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "GetSystemInfo()" + ex.Message + " : " + ex.GetType().ToString());
                        ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.outimagelog, ex.StackTrace);
                        ZENROTIX.Controller.Common.CCommonLog.outimagelog.FileOut();
                        bRetVal = false;
                    }
                }

                // OutDevice and JobID are set for the startorder request and stay on the shared
                // helper afterwards.
                m_CnmpiHttpComm.OutDevice = this;
                m_CnmpiHttpComm.JobID = StartJobInf.Job_ID;

                byte[] outBuf;
                XmlAccess.XMLStruct2Mem(NorStartOrder, out outBuf);

                string serverURL_startorder = m_ServerURL + "/ezsmapi/startorder";
                bRetVal = m_CnmpiHttpComm.SendHttpRequest(serverURL_startorder, outBuf, HTTP_POST_STR);

                // Check for EZSM API function response
                if (bRetVal)
                {
                    strResponse = m_CnmpiHttpComm.GetHttpResponse();

                    if (!string.IsNullOrEmpty(strResponse))
                    {
                        ZenrotixStartOrder g_NorStartOrder = new ZenrotixStartOrder();
                        byte[] g_XMLReadBuf = XmlAccess.XMLString2Mem(strResponse);
                        XmlAccess.XMLMem2Struct(g_XMLReadBuf, out g_NorStartOrder);
                        if (g_NorStartOrder.m_iResult == (int)ZenrotixResult.OUT_NORMAL)
                        {
                            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, String.Format("[OD4EZSM ][{0}][{1}]OutDevice4EZSM:CreateOutJobInfo() - Order Registration SUCCESS", StartJobInf.Job_ID, StartJobInf.Order_No_Disp));
                            // addframe, endorder and cancelorder all use this server-assigned
                            // order ID later. While it is empty, none of them is sent.
                            m_ListEZSMStartJob[iEZSMListIndex].m_strEZSM_OrderID = g_NorStartOrder.m_strOrderID;
                            // The job joins the on-screen print number list only after the server
                            // has accepted the order.
                            SendA30B(StartJobInf);
                            bRetVal = true;
                        }
                        else
                        {
                            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "Order Registration Failed ResultLog :  " + g_NorStartOrder.m_strResultLog);
                            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, String.Format("Order Registration Failed Result: " + g_NorStartOrder.m_iResult));
                            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, String.Format("Order Registration Failed Sub: " + g_NorStartOrder.m_iSub));
                            bRetVal = false;
                        }
                        // Attention messages: result 9999 with sub 1000 shows client-not-found,
                        // and any other non-normal result shows the generic server error. Each
                        // message appears at most once per job, controlled by its flag.
                        if (g_NorStartOrder.m_iResult == 9999)
                        {
                            if (g_NorStartOrder.m_iSub == 1000)
                            {
                                DisplayMessage((uint)EZCMessageID.RESULT_CLIENT_NOT_FOUND, ref m_ListEZSMStartJob[iEZSMListIndex].m_bErrorDisplayed10044);
                            }
                            else
                            {
                                DisplayMessage((uint)EZCMessageID.RESULT_EZSM_OTHER_ERROR, ref m_ListEZSMStartJob[iEZSMListIndex].m_bErrorDisplayed10045);
                            }
                        }
                        else if (g_NorStartOrder.m_iResult != (int)ZenrotixResult.OUT_NORMAL)
                        {
                            DisplayMessage((uint)EZCMessageID.RESULT_EZSM_OTHER_ERROR, ref m_ListEZSMStartJob[iEZSMListIndex].m_bErrorDisplayed10045);
                        }
                    }
                    else
                    {
                        // An empty response or a failed send shows the connection error once per
                        // job. After that flag is set, CreateOutImageInfo refuses further frames
                        // for the job.
                        bRetVal = false;
                        DisplayMessage((uint)EZCMessageID.RESULT_CONNECT_ERR, ref m_ListEZSMStartJob[iEZSMListIndex].m_bErrorDisplayed10033);
                    }
                }
                else
                {
                    bRetVal = false;
                    DisplayMessage((uint)EZCMessageID.RESULT_CONNECT_ERR, ref m_ListEZSMStartJob[iEZSMListIndex].m_bErrorDisplayed10033);
                }
            }
            catch (System.Exception ex)
            {
                // Exceptions are written to a different log from the rest of this method, and only
                // turn the result false.
                CCommonLog.ctrCommonLog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, string.Format("StartOutJob()" + ex.Message + ex.GetType().ToString()));
                bRetVal = false;
            }

            if (!bRetVal)
            {
                EventMessageOrderID evOrder = new EventMessageOrderID();
                evOrder.MessageID = EvtMsg.EVENT_ORDER_EXCEPTION;
                evOrder.Order_ID = StartJobInf.Order_ID;
                // イベント通知専用の処理になるので、イベント用プロセススレッドへ渡すように変更
                m_QueueBuffer.EnqueueEvent(evOrder);
            }

            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, String.Format("[OD4EZSM ][{0}][{1}]EXITING OutDevice4EZSM:CreateOutJobInfo()", StartJobInf.Job_ID, StartJobInf.Order_No_Disp));

            return bRetVal;
        }

        /// <summary>
        /// Picks a 1-based paper number by width. Each paper type whose width equals the image's
        /// Paper_W becomes the result. It returns at once if the image has no paper name, if roll
        /// paper's surface matches the printer's paper, or if sheet paper's name matches. Otherwise
        /// the last width match wins, or 1 when none matches. Widths 89, 127, 127 with an unnamed
        /// 127 image give 2.
        /// </summary>
        private int GetPaperNo_NTO(T_OUT_IMAGE tOutImage, T_START_JOB tStartJob)
        {
            int iRetVal = 1;

            try
            {
                for (int i = 0; i < tStartJob.printChStruct.m_FPaper_Setting.m_VPaper_Type.Count; i++)
                {
                    if (tOutImage.PrtInf[0].Paper_W == tStartJob.printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_FHaba)
                    {
                        iRetVal = i + 1;

                        if (tOutImage.PrtInf[0].paperInfo.m_FPaperName == null || tOutImage.PrtInf[0].paperInfo.m_FPaperName == String.Empty)
                        {
                            return i + 1;
                        }
                        else if (tOutImage.PrtInf[0].paperInfo.m_FFeed == (int)ePaperFeedType.ROLL)
                        {
                            // For roll paper, the printer with the job's IP is looked up, and its
                            // paper with the same name must have the same first surface. A
                            // different surface ends the search within that printer.
                            ALLPRNXML apcmData = ALLPRNXMLMan.get();

                            for (int j = 0; j < apcmData.m_VPrinters_Info.Count; j++)
                            {
                                if (apcmData.m_VPrinters_Info[j].m_VIPAddress.Count > 0 && tStartJob.ipAddr == apcmData.m_VPrinters_Info[j].m_VIPAddress[0])
                                {
                                    for (int k = 0; k < apcmData.m_VPrinters_Info[j].m_VPaper_Info.Count; k++)
                                    {
                                        if (tStartJob.printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_VPaperName.Count > 0 &&
                                            apcmData.m_VPrinters_Info[j].m_VPaper_Info[k].m_FPaperName == tStartJob.printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_VPaperName[0])
                                        {
                                            if (apcmData.m_VPrinters_Info[j].m_VPaper_Info[k].m_VSurface.Count > 0 && tOutImage.PrtInf[0].paperInfo.m_VSurface.Count > 0)
                                            {
                                                if (apcmData.m_VPrinters_Info[j].m_VPaper_Info[k].m_VSurface[0] == tOutImage.PrtInf[0].paperInfo.m_VSurface[0])
                                                {
                                                    return i + 1;
                                                }
                                                else
                                                {
                                                    // Paper with same width exists but not same surface
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (tStartJob.printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_VPaperName.Count > 0 &&
                            tOutImage.PrtInf[0].paperInfo.m_FPaperName == tStartJob.printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_VPaperName[0])
                        {
                            return i + 1;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, string.Format("SetPaperAndSurface() Exception : {0} : {1}", ex.Message, ex.GetType().ToString()));
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.outimagelog, ex.StackTrace);
            }

            return iRetVal;
        }

        /// <summary>
        /// プリンター情報から給紙種別を取得する
        /// </summary>
        /// <param name="inPaperName"></param>
        /// <param name="clsAllPrinterInfo"></param>
        /// <returns></returns>
        private int GetPaperFeed(string inPaperName, ref ALLPRNXML clsAllPrinterInfo)
        {
            // Returns the feed of the named paper, scanning printers with interface kind below 3.
            // The break only ends the scan of one printer, so a later printer with the same paper
            // name overrides an earlier one. The result is 0 when no printer has the paper.
            string strPaperName = String.Empty;
            int iFeed = 0;

            //プリンター情報数分ループする
            for (int i = 0; i < clsAllPrinterInfo.m_VPrinters_Info.Count; i++)
            {
                if (clsAllPrinterInfo.m_VPrinters_Info[i].m_FIF_Kind < 3)
                {
                    //プリンターごとの用紙情報数分ループする
                    for (int j = 0; j < clsAllPrinterInfo.m_VPrinters_Info[i].m_VPaper_Info.Count; j++)
                    {
                        if (clsAllPrinterInfo.m_VPrinters_Info[i].m_VPaper_Info.Count > 0)
                        {
                            strPaperName = clsAllPrinterInfo.m_VPrinters_Info[i].m_VPaper_Info[j].m_FPaperName;
                            if (inPaperName.Equals(strPaperName))
                            {
                                iFeed = clsAllPrinterInfo.m_VPrinters_Info[i].m_VPaper_Info[j].m_FFeed;
                                break;
                            }
                        }
                    }
                }
            }

            return iFeed;
        }

        /// <summary>
        /// 印刷メディアのサイズ情報を取得する
        /// </summary>
        /// <param name="clsOrderPaperInfo">設定する印刷メディア情報</param>
        /// <param name="StartJobInf">Job情報</param>
        private void GetPaperMinMax(ref OrderPaperInfo clsOrderPaperInfo, ref T_START_JOB StartJobInf)
        {
            // Collects candidate lengths per paper type from the job: the C, P and H print feeds,
            // both index bounds for each index type, and the label, price sheet and test print
            // lengths. Each candidate whose paper type equals this paper's number widens the
            // range. For example, candidates 890 and 1270 for the same paper give min 890 and max
            // 1270.
            try
            {
                List<PaperSettingInfo> paperSettings = new List<PaperSettingInfo>();

                // LPSへの通信用に用紙長を仮設定
                paperSettings.Add(new PaperSettingInfo(StartJobInf.printChStruct.m_FPrint_Setting.m_FPrint_C_Size.m_FPaper_Type_No,
                                                       StartJobInf.printChStruct.m_FPrint_Setting.m_FPrint_C_Size.m_FFeed));
                paperSettings.Add(new PaperSettingInfo(StartJobInf.printChStruct.m_FPrint_Setting.m_FPrint_P_Size.m_FPaper_Type_No,
                                                       StartJobInf.printChStruct.m_FPrint_Setting.m_FPrint_P_Size.m_FFeed));
                paperSettings.Add(new PaperSettingInfo(StartJobInf.printChStruct.m_FPrint_Setting.m_FPrint_H_Size.m_FPaper_Type_No,
                                                       StartJobInf.printChStruct.m_FPrint_Setting.m_FPrint_H_Size.m_FFeed));

                // Index lengths count only when the index flag is set and both bounds are
                // non-zero.
                if (StartJobInf.IndexFlag == true && 0U != StartJobInf.IndexLengthMax && 0U != StartJobInf.IndexLengthMin)
                {
                    paperSettings.Add(new PaperSettingInfo(StartJobInf.printChStruct.m_FIndex_Print_Setting.m_FIndex_135.m_FPaper_Type_No, StartJobInf.IndexLengthMax));
                    paperSettings.Add(new PaperSettingInfo(StartJobInf.printChStruct.m_FIndex_Print_Setting.m_FIndex_240.m_FPaper_Type_No, StartJobInf.IndexLengthMax));
                    paperSettings.Add(new PaperSettingInfo(StartJobInf.printChStruct.m_FIndex_Print_Setting.m_FIndex_Media.m_FPaper_Type_No, StartJobInf.IndexLengthMax));

                    paperSettings.Add(new PaperSettingInfo(StartJobInf.printChStruct.m_FIndex_Print_Setting.m_FIndex_135.m_FPaper_Type_No, StartJobInf.IndexLengthMin));
                    paperSettings.Add(new PaperSettingInfo(StartJobInf.printChStruct.m_FIndex_Print_Setting.m_FIndex_240.m_FPaper_Type_No, StartJobInf.IndexLengthMin));
                    paperSettings.Add(new PaperSettingInfo(StartJobInf.printChStruct.m_FIndex_Print_Setting.m_FIndex_Media.m_FPaper_Type_No, StartJobInf.IndexLengthMin));
                }

                if (StartJobInf.LabelIndexFlag == true && 0U != StartJobInf.LabelIndexLength)
                {
                    paperSettings.Add(new PaperSettingInfo(StartJobInf.printChStruct.m_FOutput_Media_Setting.m_FPaper_Type_No, StartJobInf.LabelIndexLength));
                }

                if (0U != StartJobInf.PriceSheetLength
                    && 0 < StartJobInf.printChStruct.m_VPricingSheetPrintSetting.Count)
                {
                    paperSettings.Add(new PaperSettingInfo(StartJobInf.printChStruct.m_VPricingSheetPrintSetting[0].m_FPaper_Type_No, StartJobInf.PriceSheetLength));
                }

                if (0U != StartJobInf.TestPrintLength)
                {
                    paperSettings.Add(new PaperSettingInfo(StartJobInf.printChStruct.m_FPrint_Setting.m_FPrint_C_Size.m_FPaper_Type_No, StartJobInf.TestPrintLength));
                }

                for (int i = 0; i < paperSettings.Count; i++)
                {
                    if (clsOrderPaperInfo.m_FPaperNo == paperSettings[i].PaperTypeNo)
                    {
                        // 設定を上書き
                        if (clsOrderPaperInfo.m_FPaperLengthMin == 0 && clsOrderPaperInfo.m_FPaperLengthMax == 0)
                        {
                            // A 0/0 pair marks an unset range, so the first match sets both bounds
                            // to its length. Later matches only widen the range.
                            clsOrderPaperInfo.m_FPaperLengthMin = (int)paperSettings[i].PaperLength;
                            clsOrderPaperInfo.m_FPaperLengthMax = (int)paperSettings[i].PaperLength;
                        }
                        else
                        {
                            if (paperSettings[i].PaperLength < clsOrderPaperInfo.m_FPaperLengthMin)
                            {
                                clsOrderPaperInfo.m_FPaperLengthMin = (int)paperSettings[i].PaperLength;
                            }

                            if (clsOrderPaperInfo.m_FPaperLengthMax < paperSettings[i].PaperLength)
                            {
                                clsOrderPaperInfo.m_FPaperLengthMax = (int)paperSettings[i].PaperLength;
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "GetPaperMinMax()" + ex.Message);
            }
        }

        /// <summary>
        /// Overwrites the range with the printer table entry for this paper name at the paper
        /// entry's current resolution, using the printer with the job's IP. The loops never stop
        /// early, so the last matching row wins; with no match the range stays unchanged.
        /// </summary>
        private void GetPaperMinMax(ref OrderPaperInfo clsOrderPaperInfo, ref T_START_JOB StartJobInf, ALLPRNXML apcmData, Paper_Type paperType)
        {
            for (int i = 0; i < apcmData.m_VPrinters_Info.Count; i++)
            {
                if (apcmData.m_VPrinters_Info[i].m_VIPAddress[0] == StartJobInf.ipAddr)
                {
                    for (int j = 0; j < apcmData.m_VPrinters_Info[i].m_VPaper_Info.Count; j++)
                    {
                        if (apcmData.m_VPrinters_Info[i].m_VPaper_Info[j].m_FPaperName == paperType.m_VPaperName[0])
                        {
                            for (int k = 0; k < apcmData.m_VPrinters_Info[i].m_VPaper_Info[j].m_VResol_Info.Count; k++)
                            {
                                if (apcmData.m_VPrinters_Info[i].m_VPaper_Info[j].m_VResol_Info[k].m_FResolusion == clsOrderPaperInfo.m_FResolution)
                                {
                                    clsOrderPaperInfo.m_FPaperLengthMin = apcmData.m_VPrinters_Info[i].m_VPaper_Info[j].m_VResol_Info[k].m_FLengthMin;
                                    clsOrderPaperInfo.m_FPaperLengthMax = apcmData.m_VPrinters_Info[i].m_VPaper_Info[j].m_VResol_Info[k].m_FLengthMax;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 印刷メディアのサイズ情報をバリエーションサイズ用に取得する
        /// </summary>
        /// <param name="clsOrderPaperInfo"></param>
        /// <param name="printCHSettings"></param>
        /// <returns></returns>
        private void GetPaperMinMaxForVarietyFit(ref OrderPaperInfo clsOrderPaperInfo, PrintCH_Settings printCHSettings)
        {
            // Runs only when the channel names a printer group. A paper whose type names no
            // printer, or is not found in the channel, is sized from the group's master printer;
            // otherwise the named printer is used. Failures are only logged and leave the range
            // unchanged.
            if (printCHSettings.m_FPaper_Setting.m_VGroup_Name.Count > 0)
            {
                // バリエーションサイズ用に用紙サイズ情報を取得
                ALLPRNXML apcmData = ALLPRNXMLMan.get();
                Printers_Info printerInfo = null;
                bool bMasterPrinter = true;

                // The first paper type with this number decides between the master printer and a
                // named printer.
                for (int i = 0; i < printCHSettings.m_FPaper_Setting.m_VPaper_Type.Count; i++)
                {
                    if (printCHSettings.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No == clsOrderPaperInfo.m_FPaperNo)
                    {
                        if (0 < printCHSettings.m_FPaper_Setting.m_VPaper_Type[i].m_VCustom_MachineTypeName.Count)
                        {
                            bMasterPrinter = false;
                        }
                        break;
                    }
                }

                if (bMasterPrinter)
                {
                    // マスタープリンター情報を取得
                    GetMasterPrinterInfo(printCHSettings, apcmData, out printerInfo);
                }
                else
                {
                    // 対象プリンター情報を取得
                    GetPrinterInfo(printCHSettings, apcmData, out printerInfo, (int)clsOrderPaperInfo.m_FPaperNo);
                }

                // The resolution is 0 when the channel has no quality entry for this paper, which
                // makes GetPaperLengthMinMax fall back to the paper's first set resolution.
                int nResolution = GetResolutionByPrintCH(clsOrderPaperInfo, printCHSettings);
                if (null != printerInfo)
                {
                    if (false == GetPaperLengthMinMax(ref clsOrderPaperInfo, printerInfo, nResolution))
                    {
                        if (0 < printerInfo.m_VCustom_MachineTypeName.Count)
                        {
                            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, string.Format("GetPaperLengthMinMax()  失敗  プリンタ名 : {0}, 解像度 : {1}", printerInfo.m_VCustom_MachineTypeName[0], nResolution));
                        }
                        else
                        {
                            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, string.Format("GetPaperLengthMinMax()  失敗  プリンタ名なし, 解像度 : {0}", nResolution));
                        }
                    }
                }
                else
                {
                    CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "GetPaperMinMaxForVarietyFit()  Printers_Info 取得失敗");
                }
            }
        }

        /// <summary>
        /// 印刷メディアの長さ情報を取得する
        /// </summary>
        /// <param name="clsOrderPaperInfo">設定する印刷メディア情報</param>
        /// <param name="printerInfo"></param>
        /// <param name="nResolution"></param>
        /// <returns></returns>
        private static bool GetPaperLengthMinMax(ref OrderPaperInfo clsOrderPaperInfo, Printers_Info printerInfo, int nResolution)
        {
            // Looks up the paper by name in the printer's list and copies the range for the given
            // resolution. Resolution 0 takes the paper's first set resolution; for example, 0 with
            // set resolutions [300] uses 300. Returns true when a resolution row matched, and
            // stops scanning once both bounds are non-zero.
            bool bRetVal = false;

            for (int j = 0; j < printerInfo.m_VPaper_Info.Count; j++)
            {
                if (clsOrderPaperInfo.m_FPaperName == printerInfo.m_VPaper_Info[j].m_FPaperName)
                {
                    if (0 == nResolution && 0 < printerInfo.m_VPaper_Info[j].m_VSetResolusion.Count)
                    {
                        nResolution = printerInfo.m_VPaper_Info[j].m_VSetResolusion[0];
                    }

                    for (int k = 0; k < printerInfo.m_VPaper_Info[j].m_VResol_Info.Count; k++)
                    {
                        if (nResolution == printerInfo.m_VPaper_Info[j].m_VResol_Info[k].m_FResolusion)
                        {
                            clsOrderPaperInfo.m_FPaperLengthMin = printerInfo.m_VPaper_Info[j].m_VResol_Info[k].m_FLengthMin;
                            clsOrderPaperInfo.m_FPaperLengthMax = printerInfo.m_VPaper_Info[j].m_VResol_Info[k].m_FLengthMax;
                            bRetVal = true;
                            break;
                        }
                    }

                    if (0 != clsOrderPaperInfo.m_FPaperLengthMin && 0 != clsOrderPaperInfo.m_FPaperLengthMax)
                    {
                        break;
                    }
                }
            }

            return bRetVal;
        }

        /// <summary>
        /// 印刷本体の設定から解像度を取得する
        /// </summary>
        /// <param name="clsOrderPaperInfo"></param>
        /// <param name="printCHSettings"></param>
        /// <returns></returns>
        private static int GetResolutionByPrintCH(OrderPaperInfo clsOrderPaperInfo, PrintCH_Settings printCHSettings)
        {
            // Returns the set resolution of the first quality entry with this paper number, or 0
            // when there is none.
            int nResolution = 0;
            uint uiPaperTypeNo = clsOrderPaperInfo.m_FPaperNo;

            if (0 < printCHSettings.m_FImage_Quality_Setting.m_VPrint_Quality_Setting.Count)
            {
                // 印刷本体の設定から解像度を取得
                for (int i = 0; i < printCHSettings.m_FImage_Quality_Setting.m_VPrint_Quality_Setting[0].m_VPaper_Type_PQ.Count; i++)
                {
                    if (printCHSettings.m_FImage_Quality_Setting.m_VPrint_Quality_Setting[0].m_VPaper_Type_PQ[i].m_FPaper_Type_No == uiPaperTypeNo)
                    {
                        nResolution = (int)printCHSettings.m_FImage_Quality_Setting.m_VPrint_Quality_Setting[0].m_VPaper_Type_PQ[i].m_FSetResolusion;
                        break;
                    }
                }
            }

            return nResolution;
        }

        /// <summary>
        /// プリンタグループ名、およびマスタープリンタフラグをキーに、マスタープリンタ情報を取得する
        /// </summary>
        /// <param name="printCHSettings"></param>
        /// <param name="apcmData"></param>
        /// <param name="printerInfo"></param>
        private static void GetMasterPrinterInfo(PrintCH_Settings printCHSettings, ALLPRNXML apcmData, out Printers_Info printerInfo)
        {
            // Returns the first printer in the channel's first group whose master flag is 1, or
            // null when there is none. The result refers to the element inside apcmData itself.
            string strGroupName = printCHSettings.m_FPaper_Setting.m_VGroup_Name[0];

            // 対象プリンター検出
            for (int i = 0; i < apcmData.m_VPrinters_Info.Count; i++)
            {
                if (0 < apcmData.m_VPrinters_Info[i].m_VGroupName.Count && apcmData.m_VPrinters_Info[i].m_VGroupName[0] == strGroupName
                    && 0 < apcmData.m_VPrinters_Info[i].m_VIsMasterPrinter.Count  && 1 == apcmData.m_VPrinters_Info[i].m_VIsMasterPrinter[0])
                {
                    // 対象プリンター情報をコピー
                    printerInfo = new Printers_Info();
                    printerInfo = apcmData.m_VPrinters_Info[i];
                    return;
                }
            }

            printerInfo = null;
        }

        /// <summary>
        /// 用紙の種類、およびプリンタグループ名をキーに、プリンタ情報を取得する
        /// </summary>
        /// <param name="printCHSettings"></param>
        /// <param name="apcmData"></param>
        /// <param name="printerInfo"></param>
        /// <param name="paperTypeNo"></param>
        private static void GetPrinterInfo(PrintCH_Settings printCHSettings, ALLPRNXML apcmData, out Printers_Info printerInfo, int paperTypeNo)
        {
            // Finds the custom machine type name that the channel gives this paper number, then
            // the first printer with that name. Returns null if either step finds nothing.
            string strMTName = String.Empty;

            // 対象の用紙のプリンタ詳細名称を取得
            for (int i = 0; i < printCHSettings.m_FPaper_Setting.m_VPaper_Type.Count; i++)
            {
                if (paperTypeNo == printCHSettings.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No
                    && 0 < printCHSettings.m_FPaper_Setting.m_VPaper_Type[i].m_VCustom_MachineTypeName.Count)
                {
                    strMTName = printCHSettings.m_FPaper_Setting.m_VPaper_Type[i].m_VCustom_MachineTypeName[0];
                    break;
                }
            }

            // プリンタ詳細名称をキーにプリンタ情報を取得
            if (String.Empty != strMTName)
            {
                for (int i = 0; i < apcmData.m_VPrinters_Info.Count; i++)
                {
                    if (0 < apcmData.m_VPrinters_Info[i].m_VCustom_MachineTypeName.Count
                        && strMTName == apcmData.m_VPrinters_Info[i].m_VCustom_MachineTypeName[0])
                    {
                        // 対象プリンター情報をコピー
                        printerInfo = new Printers_Info();
                        printerInfo = apcmData.m_VPrinters_Info[i];
                        return;
                    }
                }
            }

            printerInfo = null;
        }

        /// <summary>
        /// Message to Control Panel to add Job ID to queue
        /// </summary>
        private void SendA30B(T_START_JOB StartJobInf)
        {
            // Registers the job in the on-screen print number list. Express jobs go right after
            // the last express entry, or to the front if there is none; normal jobs go to the end.
            // For example, [E1, N1] plus express E2 gives [E1, E2, N1], and [N1] plus E2 gives
            // [E2, N1].
            lock (m_PrintNoList)
            {
                try
                {
                    // 事前に登録した印刷番号が追加しようとしている印刷番号のJOB番号に登録されている場合は削除しておく
                    int i;
                    if (m_PrintNoList.item.Count > 0)
                    {
                        // Entries with the same IP and Job_ID are removed first, so a repeated
                        // start does not duplicate the job. The loop walks backwards so RemoveAt
                        // does not shift entries not yet checked.
                        for (i = m_PrintNoList.item.Count - 1; i >= 0; i--)
                        {
                            if (StartJobInf.ipAddr == m_PrintNoList.item[i].IPAdress
                                && StartJobInf.Job_ID == m_PrintNoList.item[i].Job_ID)
                            {
                                m_PrintNoList.item.RemoveAt(i);
                            }
                        }
                    }

                    OutDevice4TalmevexPrinter.PrintNoListItem item = new OutDevice4TalmevexPrinter.PrintNoListItem();
                    item.IPAdress = StartJobInf.ipAddr; //プリンタIPアドレス
                    item.Job_ID = (int)StartJobInf.Job_ID; //jobId
                    item.Order_ID = StartJobInf.Order_ID; //orderId
                    item.Order_No_Disp = StartJobInf.Order_No_Disp; //受け付け番号
                    item.IsExpress = StartJobInf.immediate;
                    // For Job IDs 55001 to 55100, old entries are removed above but no new entry
                    // is inserted and no screen update is sent.
                    if (StartJobInf.Job_ID < 55001 || StartJobInf.Job_ID > 55100)
                    {
                        if (m_PrintNoList.item.Count > 0)
                        {
                            if (item.IsExpress)
                            {
                                // 最後尾のExpress注文ジョブの後に追加する
                                // Expressジョブが無い場合は先頭に追加する
                                bool bInserted = false;
                                for (i = m_PrintNoList.item.Count - 1; i >= 0; i--)
                                {
                                    if (m_PrintNoList.item[i].IsExpress)
                                    {
                                        if (m_PrintNoList.item.Count > (i + 1))
                                        {
                                            m_PrintNoList.item.Insert(i + 1, item);
                                        }
                                        else
                                        {
                                            m_PrintNoList.item.Add(item);
                                        }
                                        bInserted = true;
                                        break;
                                    }
                                }

                                if (!bInserted)
                                {
                                    m_PrintNoList.item.Insert(0, item);
                                }
                            }
                            else
                            {
                                // Normalジョブは末尾に追加する
                                m_PrintNoList.item.Add(item);
                            }
                        }
                        else
                        {
                            m_PrintNoList.item.Add(item);
                        }
                        sendPrintNoToScreen();
                    }
                }
                catch (System.Exception ex)
                {
                    CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "Message reception failure(SendA30B) : " + ex.Message + " : " + ex.GetType().ToString());
                    ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.outimagelog, ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// NKC互換に開始印刷通知メッセージの送信
        /// （印刷番号、Express区分、Job、受付番号）
        /// </summary>
        private void sendPrintNoToScreen()
        {
            // Builds one event listing each order once, in list order. Items with orders A, B, A
            // give A, B, and the express flag comes from the first occurrence. The event is sent
            // even when the list is empty.
            Event_PRINT_NO_UPDATE ev_PnoSet = new Event_PRINT_NO_UPDATE();
            ev_PnoSet.MessageID = EvtMsg.EVENT_PROCESSING_PRINT_NO_UPDATE;
            ev_PnoSet.Order_IDs = new List<string>();
            ev_PnoSet.Order_No_Disps = new List<string>();
            ev_PnoSet.IsExpress = new List<bool>();
            ev_PnoSet.IsPrint = true;

            //0件になったらリストに以前の値が残らないように0件でもメッセージを送信する
            if (m_PrintNoList.item.Count > 0)
            {
                for (int i = 0; i < m_PrintNoList.item.Count; i++)
                {
                    bool bAdd = false;
                    for (int j = 0; j < ev_PnoSet.Order_IDs.Count; j++)
                    {
                        if (m_PrintNoList.item[i].Order_ID == ev_PnoSet.Order_IDs[j])
                        {
                            bAdd = true;
                            break;
                        }
                    }
                    if (bAdd == false)
                    {
                        ev_PnoSet.Order_IDs.Add(m_PrintNoList.item[i].Order_ID);
                        ev_PnoSet.Order_No_Disps.Add(m_PrintNoList.item[i].Order_No_Disp);
                        ev_PnoSet.IsExpress.Add(m_PrintNoList.item[i].IsExpress);
                    }
                }
            }
            // イベント通知専用の処理になるので、イベント用プロセススレッドへ渡すように変更
            m_QueueBuffer.EnqueueEvent(ev_PnoSet);
        }

        /// <summary>
        /// Sends one image as an addframe request. The first image of a job also registers the
        /// order and checks the image subfolder. Blank duplex pages may be skipped or flagged, and
        /// the image is either copied to the shared folder or uploaded. A normal result reports
        /// completion through SendA005; failures post EVENT_ORDER_EXCEPTION.
        /// </summary>
        private bool CreateOutImageInfo(T_OUT_IMAGE OutImgInf)
        {
            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, String.Format("[OD4EZSM ][{0}][{1}][{2}]ENTERING OutDevice4EZSM:CreateOutImageInfo()", OutImgInf.Job_ID, OutImgInf.Order_No_Disp, OutImgInf.PrtInf[0].Print_No));

            bool bRetVal = false;
            string strResponse = string.Empty;
            bool bImageSaved = false;
            int iCurJobIndex = 0;
            int iBitDepth = 0;
            ALLPRNXML apcmData = null;
            T_START_JOB tStartJob = null;
            bool bSubFolderExist = false;
            // bNHF is true in remote mode and selects upload instead of a shared-folder copy.
            bool bNHF = RemotePJP.IsRemotePJPMode();

            if (OutImgInf == null)
            { 
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, String.Format("CreateOutImageInfo() OutImgInf is NULL"));
                return bRetVal;
            }

            // An image whose Job_ID has no entry returns false without posting any event.
            iCurJobIndex = GetCurrentStartJob(ref OutImgInf, out tStartJob);
            if (tStartJob == null)
            {
                return false;
            }
                    
            // Position of the last backslash in the image path. It is reused for the bit depth
            // test and for the file name sent with an upload.
            int bitCount = OutImgInf.PrtInf[0].OutImagePath.LastIndexOf(@"\");
            // m_StartJobCalled is true only until the job's first image has been handled, so this
            // block runs once per job.
            if (true == m_ListEZSMStartJob[iCurJobIndex].m_StartJobCalled)
            {
                if (bitCount > 0)
                {
                    // Bit depth is 24 when the last path segment contains "bmp" or "jpg"
                    // (case-sensitive), otherwise 48; a path with no backslash after position 0
                    // leaves it at 0. For example, ...\a.jpg gives 24 and ...\a.tif gives 48.
                    if (OutImgInf.PrtInf[0].OutImagePath.Substring(bitCount).Contains(@"bmp")
                        || OutImgInf.PrtInf[0].OutImagePath.Substring(bitCount).Contains(@"jpg")
                    )
                    {
                        iBitDepth = 24;
                    }
                    else
                    {
                        iBitDepth = 48;
                    }
                }
                
                if (false == UpdateAllPrinterInfo.ReadAllPrinterInfo(CRegAcc.getAllPrinterInfoPath(), out apcmData))
                {
                    CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, string.Format("CreateOutImageInfo()  AllPrinterInfo Read ERR :  AllPrinterInfoPath = {0}", CRegAcc.getAllPrinterInfoPath()));
                }

                // Printer type and duplex capability are stored on the job entry before the order
                // is built, because CreateOutJobInfo and the frame settings below read them.
                m_ListEZSMStartJob[iCurJobIndex].m_LPSProPrinter = CheckForLPSProPrinter(ref m_ListEZSMStartJob[iCurJobIndex].m_StartJob, ref apcmData);
                UpdateStartJobInfo(ref m_ListEZSMStartJob, iCurJobIndex, ref apcmData);
                m_ListEZSMStartJob[iCurJobIndex].m_StartJobCalled = false;

                uint iOpeMode = 0;
                // The operation mode depends on the paper type for this first image's print size.
                if (RunningMode.IsEZSMMode() && OutImgInf.PrtInf.Count > 0)
                {
                    uint uiPaperType = SeachPrintTypeNo(OutImgInf.PrtInf[0].printType, tStartJob.printChStruct);
                    iOpeMode = COrderEZSMDataAcc.GetDoImgProcOnEZSM(tStartJob.printChStruct, uiPaperType);
                }

                // Resolution is passed multiplied by 10. The order result is not checked here: a
                // failed order either leaves no server order ID or sets the connection flag, and
                // the checks below stop the frame in both cases.
                CreateOutJobInfo(tStartJob, OutImgInf.PrtInf[0].Resolution * 10, iBitDepth, iCurJobIndex, ref apcmData, iOpeMode);

                // Tries to create the order's subfolder. On failure it shows attention 10042 once
                // per job and sets the global flag, so a later successful copy clears the
                // attention.
                if (IsImageSubFolderExist(m_ListEZSMStartJob[iCurJobIndex].m_strEZSM_OrderID) == false)
                {
                    DisplayMessage((uint)EZCMessageID.ERR_SUBFOLDER_NOT_FOUND, ref m_ListEZSMStartJob[iCurJobIndex].m_bErrorDisplayed10042);
                    commonGlobal.ErrAttnSubFolderNotExistDispFlg = true;
                }
            }

            ZenrotixAddFrame NorAddFrame = new ZenrotixAddFrame();
            ZenrotixAddFrame NorAddFrameResp = new ZenrotixAddFrame();

            try
            {
                // Once a connection error has been shown for this job, further frames are refused
                // without any message.
                if (m_ListEZSMStartJob[iCurJobIndex].m_bErrorDisplayed10033)
                {
                    return false;
                }

                if (string.IsNullOrEmpty(m_ListEZSMStartJob[iCurJobIndex].m_strEZSM_OrderID))
                {
                    CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "addframe can not be sent as EZSM Order ID = 0");
                    return false;
                }

                // 両面印刷でかつ空白ページはEZSMへ送信しない
                if (m_ListEZSMStartJob[iCurJobIndex].m_iIsDuplexPrinter == 0 && tStartJob.IsDuplexPrinting && OutImgInf.PrtInf[0].OutImagePath == String.Empty)
                {
                    // A blank page in a duplex job on a printer without duplex support is not
                    // sent. The response is faked as normal so completion is still reported, and
                    // only the local frame count advances.
                    bImageSaved = false;
                    NorAddFrameResp.m_iResult = (int)ZenrotixResult.OUT_NORMAL;
                    NorAddFrameResp.m_iSub = 0;
                    m_ListEZSMStartJob[iCurJobIndex].m_iEZC_RegFrameNum++;
                }
                else
                {
                    // Create and Send addFrame
                    bImageSaved = true;
                    // Sets Order details
                    NorAddFrame.m_FOrderID = m_ListEZSMStartJob[iCurJobIndex].m_strEZSM_OrderID;
                    // Each sent frame takes the next server frame number, and the local count
                    // advances with it.
                    NorAddFrame.m_FFrameNo = ++m_ListEZSMStartJob[iCurJobIndex].m_iEZSM_RegFrameNum;
                    m_ListEZSMStartJob[iCurJobIndex].m_iEZC_RegFrameNum++;

                    // 20000以上は両面印刷の白紙ページ
                    if (20000 <= OutImgInf.PrtInf[0].Print_No)
                    {
                        // Print numbers of 20000 and up are always sent as single-sided.
                        NorAddFrame.m_FBothSidePrint = System.Convert.ToInt32(EZSMBothSidePrint.Normal);
                    }
                    else if (tStartJob.IsDuplexPrinting)
                    {
                        if (m_ListEZSMStartJob[iCurJobIndex].m_iIsDuplexPrinter == 1)
                        {
                            // 両面ページ
                            NorAddFrame.m_FBothSidePrint = System.Convert.ToInt32(EZSMBothSidePrint.Duplex);
                        }
                        else
                        {
                            // ダブルサイド対応でないプリンタ
                            NorAddFrame.m_FBothSidePrint = System.Convert.ToInt32(EZSMBothSidePrint.Normal);
                        }
                    }

                    if (!string.IsNullOrEmpty(OutImgInf.PrtInf[0].OutImagePath))
                    {
                        if (bNHF)
                        {
                            // Upload path: the frame names the file by the text after the last
                            // backslash and points at the URL returned by the upload. An upload
                            // failure shows the connection error and posts an order exception once
                            // per job.
                            NorAddFrame.m_FImageFileName = OutImgInf.PrtInf[0].OutImagePath.Substring(bitCount + 1);
                            if (UploadImage(OutImgInf.Job_ID, OutImgInf.PrtInf[0].OutImagePath, out NorAddFrame.m_FImageFilePath) == false)
                            {
                                if (!m_ListEZSMStartJob[iCurJobIndex].m_bErrorDisplayed10033)
                                {
                                    DisplayMessage((uint)EZCMessageID.RESULT_CONNECT_ERR, ref m_ListEZSMStartJob[iCurJobIndex].m_bErrorDisplayed10033);
                                    SendEventOrderException(OutImgInf.Order_ID);
                                }
                                return false;
                            }
                        }
                        else
                        {
                            string fileName = System.IO.Path.GetFileName(OutImgInf.PrtInf[0].OutImagePath);
                            NorAddFrame.m_FImageFilePath = m_strSharedFolderPath + "\\" + NorAddFrame.m_FOrderID + @"\" + fileName;

                            // The original file name is sent only for non-blank prints and only
                            // when the server reports a recent enough version, as decided by
                            // IsUseOriginalFileName.
                            if (IsUseOriginalFileName(OutImgInf.PrtInf[0], RunningMode.NMPIFVersion))
                            {
                                NorAddFrame.m_FImageFileName = OutImgInf.PrtInf[0].OriginalFileName;
                            }
                            else
                            {
                                NorAddFrame.m_FImageFileName = fileName;
                            }

                            // If the copy fails and saving of user name and password is enabled,
                            // the share is connected with those credentials and the copy retried
                            // once.
                            bSubFolderExist = FileCopy(m_strSharedFolderPath + "\\" + NorAddFrame.m_FOrderID, OutImgInf.PrtInf[0].OutImagePath, NorAddFrame.m_FImageFilePath, true);
                            if (!bSubFolderExist)
                            {
                                if (CCommonConfigXml.configXml.m_VEZSM_Settings[0].m_VEZSM_SaveUserNamePassword.Count > 0
                                    && Convert.ToBoolean(CCommonConfigXml.configXml.m_VEZSM_Settings[0].m_VEZSM_SaveUserNamePassword[0]))
                                {
                                    //It is assumed that the folder already exists. Retry adding image to the folder
                                    if (AuthenticateFolderAccess(m_strSharedFolderPath, CCommonConfigXml.configXml.m_VEZSM_Settings[0].m_VEZSM_UserName[0], CCommonConfigXml.configXml.m_VEZSM_Settings[0].m_VEZSM_Password[0]))
                                    { 
                                        bSubFolderExist = FileCopy(m_strSharedFolderPath + "\\" + NorAddFrame.m_FOrderID, OutImgInf.PrtInf[0].OutImagePath, NorAddFrame.m_FImageFilePath, true);
                                        if (bSubFolderExist && commonGlobal.ErrAttnSubFolderNotExistDispFlg)
                                        {
                                            CtrlCommon.ClearErrorAttention(System.IO.Path.GetFullPath(commonGlobal.ErrAttn10042XMLFile));
                                            commonGlobal.ErrAttnSubFolderNotExistDispFlg = false;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // A successful copy clears attention 10042 if an earlier failure
                                // showed it.
                                if (commonGlobal.ErrAttnSubFolderNotExistDispFlg)
                                {
                                    CtrlCommon.ClearErrorAttention(System.IO.Path.GetFullPath(commonGlobal.ErrAttn10042XMLFile));
                                    commonGlobal.ErrAttnSubFolderNotExistDispFlg = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        // 空白ページ
                        if (20000 <= OutImgInf.PrtInf[0].Print_No)
                        {
                            // 両面対応プリンタは、空白ページをEZSMへ送信しない
                            if (tStartJob.IsDuplexPrinting == true && 1 == m_ListEZSMStartJob[iCurJobIndex].m_iIsDuplexPrinter)
                            {
                                // プリント要求をスキップするので印刷番号を戻す
                                m_ListEZSMStartJob[iCurJobIndex].m_iEZSM_RegFrameNum--;
                                // Blank duplex pages on a duplex printer are skipped: the frame
                                // number taken above is handed back, and the method returns true
                                // without reporting completion.
                                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, string.Format("[{0}] FrameNo : {1}  CreateOutImageInfo() 両面プリントで空白ページの要求がきたため、EZSM にデータを送信しません", m_ListEZSMStartJob[iCurJobIndex].m_StartJob.Job_ID, OutImgInf.PrtInf[0].Print_No));
                                return true;
                            }
                        }
                        else
                        {
                            // ページ間空白ページは、フレーム情報に設定
                            if (NorAddFrame.m_FBothSidePrint == System.Convert.ToInt32(EZSMBothSidePrint.Duplex))
                            {
                                // A blank page between pages is kept only in a duplex frame, where
                                // m_FBlankImage marks it. Single-sided frames have the BlankImage
                                // node stripped before sending.
                                NorAddFrame.m_FBlankImage = 1;
                            }
                        }
                    }

                    // Clears the remembered attention file name. DisplayMessage sets it again
                    // whenever it shows a message.
                    commonGlobal.ErrAttn10042XMLFile = string.Empty;
                    NorAddFrame.m_FCopies = (int)OutImgInf.PrtInf[0].PrintRept;
                    // Fetching the length of the paper
                    int PTMPLen = (int)OutImgInf.PrtInf[0].Paper_H;
                    // Paper length is Paper_H clamped to the range of the first resolution row.
                    // For example, Paper_H 800 with range 890–1520 sends 890, and 2000 sends 1520.
                    int minLength = OutImgInf.PrtInf[0].paperInfo.m_VResol_Info[0].m_FLengthMin;
                    if (minLength > PTMPLen)
                    {
                        PTMPLen = minLength;
                    }

                    int maxLength = OutImgInf.PrtInf[0].paperInfo.m_VResol_Info[0].m_FLengthMax;
                    if (maxLength < PTMPLen)
                    {
                        PTMPLen = maxLength;
                    }
                    NorAddFrame.m_FPaperLength = PTMPLen;
                    // The paper number comes from GetPaperNo, which depends on the print channel
                    // and the print type.
                    NorAddFrame.m_FPaperNo = GetPaperNo(OutImgInf, tStartJob);

                    // Fetch Paper Width for Border print
                    if (ePrintSizeSetting.SizeC == OutImgInf.PrtInf[0].printType)
                    {
                        // Border width is the channel's border value for size C or H, or for size
                        // P with every other type, divided by 10 with integer division: 35 becomes
                        // 3.
                        NorAddFrame.m_FBorderWidth = (int)tStartJob.printChStruct.m_FPrint_Setting.m_FPrint_C_Size.m_FWbHaba / 10;
                    }
                    else if (ePrintSizeSetting.SizeH == OutImgInf.PrtInf[0].printType)
                    {
                        NorAddFrame.m_FBorderWidth = (int)tStartJob.printChStruct.m_FPrint_Setting.m_FPrint_H_Size.m_FWbHaba / 10;
                    }
                    else
                    {
                        NorAddFrame.m_FBorderWidth = (int)tStartJob.printChStruct.m_FPrint_Setting.m_FPrint_P_Size.m_FWbHaba / 10;
                    }
                    // The paper fitting value is sent as its decimal string.
                    NorAddFrame.m_FPaperFitting = tStartJob.printChStruct.m_FPrint_Setting.m_FPaperFitting.ToString();

                    // Starts at 1 and drops to 0 if any image entry has both width and height 0.
                    NorAddFrame.m_FNoImageProcessing = 1;

                    //CMS Settings
                    // LPS Pro はCMS設定を参照。
                    if (m_ListEZSMStartJob[iCurJobIndex].m_LPSProPrinter)
                    {
                        // The CMS flag is "1" only for an LPS Pro printer whose job has the CMS
                        // flag set. AppOperationMode may overwrite it in EZSM mode.
                        ZENROTIX.Controller.Common.CCommonLog.outimagelog.LogToMemory(ZENROTIX.COMMON.LOG.ECommonLog.LOG_LEVEL.INFO, "CreateOutImageInfo() Printer Type = LPS Pro");

                        if (m_ListEZSMStartJob[iCurJobIndex].m_StartJob.PrinterCmsFlag)
                        {
                            NorAddFrame.m_FCmsFlag = "1";
                            ZENROTIX.Controller.Common.CCommonLog.outimagelog.LogToMemory(ZENROTIX.COMMON.LOG.ECommonLog.LOG_LEVEL.INFO, "CreateOutImageInfo() CMS Setting = ON");
                        }
                        else
                        {
                            NorAddFrame.m_FCmsFlag = "0";
                            ZENROTIX.Controller.Common.CCommonLog.outimagelog.LogToMemory(ZENROTIX.COMMON.LOG.ECommonLog.LOG_LEVEL.INFO, "CreateOutImageInfo() CMS Setting = OFF");
                        }

                    }
                    else
                    {
                        NorAddFrame.m_FCmsFlag = "0";
                    }

                    // Check if cvp data is NULL. If not fill it up in the addframe
                    bool bIsCVPEnabled = false;
                    // The placeholder texts make the serializer emit Backprint1 and Backprint2
                    // elements, which GetCVPFormattedXMLString then replaces with the Base64
                    // content of the backprint files.
                    if (null != OutImgInf.PrtInf[0].CvpDataLine1Path || null != OutImgInf.PrtInf[0].CvpDataLine2Path)
                    {
                        NorAddFrame.m_FBackprint1 = "Backprint1";
                        NorAddFrame.m_FBackprint2 = "Backprint2";
                        bIsCVPEnabled = true;
                    }

                    // Setting collate frame
                    if (tStartJob.Collate == true && OutImgInf.PrtInf[0].CollateFrame)
                    {
                        // The collate frame is set only when the job collates and this print is a
                        // collate frame; otherwise the default value is kept.
                        NorAddFrame.m_FCollateFrame = System.Convert.ToInt32(EZSMCollateFrame.ON);
                    }

                    // Fetch Printer Unit number
                    if (tStartJob.printChStruct.m_FPaper_Setting.m_VPaper_Type[0].m_VCustom_MachineTypeName.Count != 0)
                    {
                        // The printer unit number is looked up only when the first paper type
                        // names a printer.
                        NorAddFrame.m_FPrinterUnitNo = GetPrinterUnitNum(OutImgInf, tStartJob);
                    }

                    // Fetch image(s) information
                    ImageInfo tImageInf = null;
                    // One ImageInfo is added per print entry, in order.
                    for (int imageCount = 0; imageCount < OutImgInf.PrtInf.Count; imageCount++)
                    {
                        tImageInf = new ImageInfo();
                        tImageInf.m_FSizeX = (int)OutImgInf.PrtInf[imageCount].ImageWidth;
                        tImageInf.m_FSizeY = (int)OutImgInf.PrtInf[imageCount].ImageHeight;
                        NorAddFrame.m_VImageInfo.Add(tImageInf);

                        if (tImageInf.m_FSizeX == 0 && tImageInf.m_FSizeY == 0) {
                            NorAddFrame.m_FNoImageProcessing = 0;
                        }
                    }

                    if (OutImgInf.PrtInf[0].VirPaper_W == OutImgInf.PrtInf[0].Paper_W)
                    {
                        // A virtual width equal to the paper width is sent as 0.
                        NorAddFrame.m_FVirtualPaperWidth = 0;
                    }
                    else
                    {
                        NorAddFrame.m_FVirtualPaperWidth = (int)OutImgInf.PrtInf[0].VirPaper_W;
                    }

                    NorAddFrame.m_FExposureCorrection = OutImgInf.PrtInf[0].ESPCorrection;

                    // Printing methods other than Normal and Quality1 are sent as None.
                    switch (OutImgInf.PrtInf[0].PrintingMethod)
                    {
                        case ePrintingMethod.Normal:
                            NorAddFrame.m_FPrintQuality = System.Convert.ToInt32(EZSMPrintingMethod.Normal);
                            break;

                        case ePrintingMethod.Quality1:
                            NorAddFrame.m_FPrintQuality = System.Convert.ToInt32(EZSMPrintingMethod.Quality1);
                            break;

                        default:
                            NorAddFrame.m_FPrintQuality = System.Convert.ToInt32(EZSMPrintingMethod.None);
                            break;
                    }

                    if (RunningMode.IsEZSMMode() && OutImgInf.PrtInf.Count > 0)
                    {
                        uint uiPaperType = SeachPrintTypeNo(OutImgInf.PrtInf[0].printType, tStartJob.printChStruct);
                        uint uiOpeMode = 0;
                        uiOpeMode = COrderEZSMDataAcc.GetDoImgProcOnEZSM(tStartJob.printChStruct, uiPaperType);
                        // In EZSM mode, the operation mode rewrites the paper fitting, border, CMS
                        // and image-processing fields set above. It must therefore run last, just
                        // before serialization.
                        AppOperationMode(uiOpeMode, ref NorAddFrame, tStartJob.PrinterCmsFlag, OutImgInf);
                    }

                    string serverURL = m_ServerURL + "/ezsmapi/addframe";

                    byte[] outBuf;
                    if (!bIsCVPEnabled)
                    {
                        XmlAccess.XMLStruct2Mem<ZenrotixAddFrame>(NorAddFrame, out outBuf);
                    }
                    else
                    {
                        // With backprint data, the XML is built as a string. If building it fails,
                        // that string is empty and the request body is made from an empty string.
                        string strXMLData = GetCVPFormattedXMLString(NorAddFrame, OutImgInf);
                        outBuf = XmlAccess.XMLString2Mem(strXMLData);
                    }

                    //Delete the BlankImage node in the frame information if the print without both side print configuration
                    if (NorAddFrame.m_FBothSidePrint == System.Convert.ToInt32(EZSMBothSidePrint.Normal))
                    {
                        // Single-sided frames drop the BlankImage element entirely.
                        outBuf = DeleteBlankImageNode(outBuf);
                    }

                    m_CnmpiHttpComm.OutDevice = this;
                    m_CnmpiHttpComm.JobID = OutImgInf.Job_ID;
                    bRetVal = m_CnmpiHttpComm.SendHttpRequest(serverURL, outBuf, HTTP_POST_STR);
                    // A failed send or an empty response shows the connection error and posts an
                    // order exception once per job. It then returns false, skipping the failure
                    // handling at the end of the method.
                    if (!bRetVal)
                    {
                        if (!m_ListEZSMStartJob[iCurJobIndex].m_bErrorDisplayed10033)
                        {
                            DisplayMessage((uint)EZCMessageID.RESULT_CONNECT_ERR, ref m_ListEZSMStartJob[iCurJobIndex].m_bErrorDisplayed10033);
                            SendEventOrderException(OutImgInf.Order_ID);
                        }
                        return bRetVal;
                    }

                    strResponse = m_CnmpiHttpComm.GetHttpResponse();

                    if (string.IsNullOrEmpty(strResponse))
                    {
                        if (!m_ListEZSMStartJob[iCurJobIndex].m_bErrorDisplayed10033)
                        {
                            DisplayMessage((uint)EZCMessageID.RESULT_CONNECT_ERR, ref m_ListEZSMStartJob[iCurJobIndex].m_bErrorDisplayed10033);
                            SendEventOrderException(OutImgInf.Order_ID);
                        }
                        return bRetVal;
                    }

                    byte[] g_XMLReadBuf2 = XmlAccess.XMLString2Mem(strResponse);
                    XmlAccess.XMLMem2Struct(g_XMLReadBuf2, out NorAddFrameResp);
                }

                // Only a normal result reports completion.
                if (NorAddFrameResp.m_iResult == (int)ZenrotixResult.OUT_NORMAL)
                {
                    CCommonLog.outimagelog.LogToMemory(ZENROTIX.COMMON.LOG.ECommonLog.LOG_LEVEL.INFO, String.Format("[OD4EZSM ][{0}][{1}][{2}]CreateOutImageInfo() - Frame Registration SUCCESS : Frame Number = {3} ", OutImgInf.Job_ID, OutImgInf.Order_No_Disp, OutImgInf.PrtInf[0].Print_No, NorAddFrame.m_FFrameNo));

                    uint uiPrintRept = 1;
                    // Copies reported: PrintRept normally. For duplex jobs on a duplex printer it
                    // is DuplexPrintingCopyNum, except for print numbers of 20000 and up. A value
                    // of 0 is reported as 1.
                    if (tStartJob.IsDuplexPrinting == true && 1 == m_ListEZSMStartJob[iCurJobIndex].m_iIsDuplexPrinter)
                    {
                        // 20000以上は両面印刷の白紙ページ
                        if (20000 <= OutImgInf.PrtInf[0].Print_No)
                        {
                            uiPrintRept = OutImgInf.PrtInf[0].PrintRept;
                        }
                        else
                        {
                            uiPrintRept = tStartJob.DuplexPrintingCopyNum;
                        }
                    }
                    else
                    {
                        uiPrintRept = OutImgInf.PrtInf[0].PrintRept;
                    }

                    if (0 == uiPrintRept)
                    {
                        uiPrintRept = 1;
                    }

                    SendA005(OutImgInf, m_ListEZSMStartJob[iCurJobIndex], uiPrintRept);
                    bRetVal = true;
                }
                else
                {
                    CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "Frame Registration Failed Result Log:  " + NorAddFrameResp.m_strResultLog);
                    CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, String.Format("Frame Registration Failed Result: " + NorAddFrameResp.m_iResult));
                    CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, String.Format("Frame Registration Failed Sub: " + NorAddFrameResp.m_iSub));
                    bRetVal = false;
                }

                // Attention messages by result: 1001 with sub 1000 shows the data error; 9999 with
                // sub 1000 shows client not found; any other 9999 shows the generic error. Any
                // other result except 1003, 1007 and normal also shows the generic error. Results
                // 1003 and 1007 fail the frame without a message.
                if (NorAddFrameResp.m_iResult == 1001)
                {
                    if (NorAddFrameResp.m_iSub == 1000)
                    {
                        DisplayMessage((uint)EZCMessageID.RESULT_EZSM_DATA_ERROR, ref m_ListEZSMStartJob[iCurJobIndex].m_bErrorDisplayed10043);
                    }
                }
                else if (NorAddFrameResp.m_iResult == 9999)
                {
                    if (NorAddFrameResp.m_iSub == 1000)
                    {
                        DisplayMessage((uint)EZCMessageID.RESULT_CLIENT_NOT_FOUND, ref m_ListEZSMStartJob[iCurJobIndex].m_bErrorDisplayed10044);
                    }
                    else
                    {
                        DisplayMessage((uint)EZCMessageID.RESULT_EZSM_OTHER_ERROR, ref m_ListEZSMStartJob[iCurJobIndex].m_bErrorDisplayed10045);
                    }
                }
                else if (NorAddFrameResp.m_iResult != 1003
                    && NorAddFrameResp.m_iResult != 1007
                    && NorAddFrameResp.m_iResult != (int)ZenrotixResult.OUT_NORMAL)
                {
                    DisplayMessage((uint)EZCMessageID.RESULT_EZSM_OTHER_ERROR, ref m_ListEZSMStartJob[iCurJobIndex].m_bErrorDisplayed10045);
                }

                // The shared-folder copy is deleted after the request, whether or not the server
                // accepted the frame.
                if (!bNHF && !string.IsNullOrEmpty(OutImgInf.PrtInf[0].OutImagePath))
                {
                    File.Delete(NorAddFrame.m_FImageFilePath);
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, string.Format("CreateOutImageInfo()_1 Exception : {0} : {1}", ex.Message, ex.GetType().ToString()));
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.outimagelog, ex.StackTrace);
                bRetVal = false;
            }
            catch (System.Exception ex)
            {
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, string.Format("CreateOutImageInfo()_2 Exception : {0} : {1}", ex.Message, ex.GetType().ToString()));
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.outimagelog, ex.StackTrace);
                bRetVal = false;
            }

            // Failures that reach this point post an order exception. In shared-folder mode, a
            // copy that did not succeed also shows attention 10042 once per job.
            if (!bRetVal)
            {
                SendEventOrderException(OutImgInf.Order_ID);
                if (!bNHF)
                {
                    if (false == bSubFolderExist)
                    {
                        DisplayMessage((uint)EZCMessageID.ERR_SUBFOLDER_NOT_FOUND, ref m_ListEZSMStartJob[iCurJobIndex].m_bErrorDisplayed10042);
                    }
                }
            }

            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, String.Format("[OD4EZSM ][{0}][{1}][{2}]EXITING OutDevice4EZSM:CreateOutImageInfo()", OutImgInf.Job_ID, OutImgInf.Order_No_Disp, OutImgInf.PrtInf[0].Print_No));

            return bRetVal;
        }

        private bool IsUseOriginalFileName(T_PRINT_INFO PrintInfo, string version)
        {
            bool bRet = false;

            string strLog = string.Format("[OD4EZSM ]IsUseOriginalFileName Version : {0},  Print_No : {1}, OriginalFileName : {2}" , version, PrintInfo.Print_No, PrintInfo.OriginalFileName);
            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, strLog);

            if (PrintInfo.Print_No < 20000 && PrintInfo.OriginalFileName != string.Empty && version != string.Empty)
            {
                try
                {
                    // "1.0.5.00" is version so verify from this version
                    string verCheck = "1.0.5.00";
                    string[] bigVer = version.Split('.');
                    string[] smallVer = verCheck.Split('.');
                    int retry = 0;

                    if (bigVer.Length < smallVer.Length)
                    {
                        retry = bigVer.Length;
                    }
                    else
                    {
                        retry = smallVer.Length;
                    }
                    for (int loop = 0; loop < retry; loop++)
                    {

                        if (int.Parse(bigVer[loop]) > int.Parse(smallVer[loop]))
                        {
                            bRet = true;
                            break;
                        }
                        else if (int.Parse(bigVer[loop]) < int.Parse(smallVer[loop]))
                        {
                            bRet = false;
                            break;
                        }

                        bRet = true;
                    }
                }
                catch (System.Exception e)
                {
                    CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, string.Format("[OD4EZSM ]IsUseOriginalFileName() Exception : {0} : {1}", e.Message, e.GetType().ToString()));
                    ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.outimagelog, e.StackTrace);
                    bRet = false;
                }
            }

            return bRet;
        }


        /// <summary>
        /// Print channel 9999 uses the width-based GetPaperNo_NTO lookup. Other channels map the
        /// print type to the channel's paper number, with Package and Album using the C size.
        /// Unknown types search m_PaperNoManagement for this order with Paper_H inside the stored
        /// range. The fallback is 1.
        /// </summary>
        private int GetPaperNo(T_OUT_IMAGE tOutImage, T_START_JOB tStartJob)
        {
            int iRetVal = 1;
            int i;

            lock (m_LockObject)
            {
                if (tStartJob.printChStruct.m_FPrintChNo == 9999)
                {
                    iRetVal = GetPaperNo_NTO(tOutImage, tStartJob);
                }
                else
                {
                    switch (tOutImage.PrtInf[0].printType)
                    {
                        case OutDeviceIf.ePrintSizeSetting.SizeC:
                            iRetVal = (int)tStartJob.printChStruct.m_FPrint_Setting.m_FPrint_C_Size.m_FPaper_Type_No;
                            break;
                        case OutDeviceIf.ePrintSizeSetting.SizeP:
                            iRetVal = (int)tStartJob.printChStruct.m_FPrint_Setting.m_FPrint_P_Size.m_FPaper_Type_No;
                            break;
                        case OutDeviceIf.ePrintSizeSetting.SizeH:
                            iRetVal = (int)tStartJob.printChStruct.m_FPrint_Setting.m_FPrint_H_Size.m_FPaper_Type_No;
                            break;
                        case OutDeviceIf.ePrintSizeSetting.Idx135:
                            iRetVal = (int)tStartJob.printChStruct.m_FIndex_Print_Setting.m_FIndex_135.m_FPaper_Type_No;
                            break;
                        case OutDeviceIf.ePrintSizeSetting.Idx240:
                            iRetVal = (int)tStartJob.printChStruct.m_FIndex_Print_Setting.m_FIndex_240.m_FPaper_Type_No;
                            break;
                        case OutDeviceIf.ePrintSizeSetting.IdxMedia:
                            iRetVal = (int)tStartJob.printChStruct.m_FIndex_Print_Setting.m_FIndex_Media.m_FPaper_Type_No;
                            break;
                        case OutDeviceIf.ePrintSizeSetting.Label:
                            iRetVal = (int)tStartJob.printChStruct.m_FOutput_Media_Setting.m_FPaper_Type_No;
                            break;
                        case OutDeviceIf.ePrintSizeSetting.Price:
                            iRetVal = (int)tStartJob.printChStruct.m_VPricingSheetPrintSetting[0].m_FPaper_Type_No;
                            break;
                        case OutDeviceIf.ePrintSizeSetting.Package:   // Add Package
                            iRetVal = (int)tStartJob.printChStruct.m_FPrint_Setting.m_FPrint_C_Size.m_FPaper_Type_No;       // Package And Album Is C Size
                            break;
                        case OutDeviceIf.ePrintSizeSetting.Album:     // Add Album
                            iRetVal = (int)tStartJob.printChStruct.m_FPrint_Setting.m_FPrint_C_Size.m_FPaper_Type_No;       // Package And Album Is C Size
                            break;
                        default:
                            for (i = 0; i < m_PaperNoManagement.Count; i++)
                            {
                                if (m_PaperNoManagement[i].OrderID == tOutImage.Order_ID
                                    && m_PaperNoManagement[i].LengthMin <= tOutImage.PrtInf[0].Paper_H
                                    && m_PaperNoManagement[i].LengthMax >= tOutImage.PrtInf[0].Paper_H)
                                {
                                    iRetVal = (int)m_PaperNoManagement[i].PaperNo;
                                    break;
                                }
                            }
                            break;
                    }
                }
            }

            return iRetVal;
        }

        /// <summary>
        /// Rereads the printer file and returns the first unit number of the printer whose first IP
        /// equals the job's. Returns 1 when no printer matches or when anything throws.
        /// </summary>
        private int GetPrinterUnitNum(OutDeviceIf.T_OUT_IMAGE outImage, OutDeviceIf.T_START_JOB tStartJob)
        {
            ALLPRNXML apcmData;
            int iRetVal = 1; //default to be 1

            try
            {
                if (false == XmlAccess.XMLFile2Struct<ALLPRNXML>(CRegAcc.getAllPrinterInfoPath(), out apcmData))
                {
                    CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.WARN, string.Format("GetPrinterUnitNum()  AllPrinterInfo Read ERR :  AllPrinterInfoPath = {0}", CRegAcc.getAllPrinterInfoPath()));
                }

                for (int j = 0; j < apcmData.m_VPrinters_Info.Count; j++)
                {
                    if (apcmData.m_VPrinters_Info[j].m_VIPAddress.Count > 0 && tStartJob.ipAddr == apcmData.m_VPrinters_Info[j].m_VIPAddress[0])
                    {
                        iRetVal = apcmData.m_VPrinters_Info[j].m_VUnitNo[0];
                        break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, string.Format("GetPrinterUnitNum()" + ex.Message + ex.GetType().ToString()));
            }

            return iRetVal;
        }

        /// <summary>
        /// Serializes the frame, then replaces the first Backprint1 and Backprint2 elements under
        /// the root with new ones carrying Creator="Client", Encode="Base64" and the Base64 text
        /// from ReadBinaryFile. Any failure is logged and an empty string returned.
        /// </summary>
        private string GetCVPFormattedXMLString(ZenrotixAddFrame objAddFrame, T_OUT_IMAGE OutImgInf)
        {
            string strFormattedXML = string.Empty;

            //Change the Line 1 Backprint and Line 2 Backprint XMLs into cvp format
            try
            {
                // Converting objAddFrame into XML Data
                byte[] BuffCvpFormat;
                XmlAccess.XMLStruct2Mem(objAddFrame, out BuffCvpFormat);
                string strCvpFormattedXML = XmlAccess.XMLMem2String(BuffCvpFormat);
                XmlDocument cvpXMLDocument = new XmlDocument();
                // With XmlResolver set to null, the document does not resolve external entities or
                // DTDs while parsing.
                cvpXMLDocument.XmlResolver = null;
                cvpXMLDocument.LoadXml(strCvpFormattedXML);

                XmlNodeList cvpNodeList = cvpXMLDocument.GetElementsByTagName("Backprint1");

                XmlNode cvpNode1 = cvpNodeList.Item(0);
                cvpNodeList = cvpXMLDocument.GetElementsByTagName("Backprint2");
                XmlNode cvpNode2 = cvpNodeList.Item(0);

                XmlElement cvpElement1 = cvpXMLDocument.CreateElement("Backprint1");
                cvpElement1.SetAttribute("Creator", "Client");
                cvpElement1.SetAttribute("Encode", "Base64");
                cvpElement1.InnerText = ReadBinaryFile(OutImgInf.PrtInf[0].CvpDataLine1Path);
                XmlElement cvpElement2 = cvpXMLDocument.CreateElement("Backprint2");
                cvpElement2.SetAttribute("Creator", "Client");
                cvpElement2.SetAttribute("Encode", "Base64");
                cvpElement2.InnerText = ReadBinaryFile(OutImgInf.PrtInf[0].CvpDataLine2Path);

                XmlNode cvpRootNode = cvpXMLDocument.SelectSingleNode("ZenrotixAddFrame");
                // ReplaceChild requires the old nodes to be direct children of the root; otherwise
                // it throws and the method returns an empty string.
                cvpRootNode.ReplaceChild(cvpElement1, cvpNode1);
                cvpRootNode.ReplaceChild(cvpElement2, cvpNode2);

                strFormattedXML = cvpXMLDocument.InnerXml;
            }
            catch (System.Exception exp)
            {
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, string.Format("GetCVPFormattedXMLString()" + exp.Message + exp.GetType().ToString()));
            }

            return strFormattedXML;
        }

        /// <summary>
        /// Removes the first BlankImage element directly under the root. On failure, for example
        /// when there is no such element, the error is logged and the unchanged XML is encoded and
        /// returned.
        /// </summary>
        private byte[] DeleteBlankImageNode(byte[] bOutImageBuf)
        {
            byte[] g_RetBuf;
            //Convert Byte Array to XML
            string strOutImageXML = XmlAccess.XMLMem2String(bOutImageBuf);

            try
            {
                XmlDocument bOutImageBufDocument = new XmlDocument();
                bOutImageBufDocument.XmlResolver = null;
                bOutImageBufDocument.LoadXml(strOutImageXML);

                XmlNodeList bOutImage_node = bOutImageBufDocument.GetElementsByTagName("BlankImage");

                XmlNode bOutImage_Node = bOutImage_node.Item(0);

                XmlNode bOutImage_RootNode = bOutImageBufDocument.SelectSingleNode("ZenrotixAddFrame");
                bOutImage_RootNode.RemoveChild(bOutImage_Node);

                strOutImageXML = bOutImageBufDocument.InnerXml;
            }
            catch (System.Exception exp)
            {
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, string.Format("DeleteBlankImageNode()" + exp.Message + exp.GetType().ToString()));
            }

            g_RetBuf = XmlAccess.XMLString2Mem(strOutImageXML);
            return g_RetBuf;
        }

        /// <summary>
        /// Reports the copy of one image with a count of 1. Jobs 55001–55100 with print number
        /// 40000 or more give EVENT_MANUAL_TEST_PRINT, jobs 55101–60000 give EVENT_3AF2, and
        /// everything else gives EVENT_COMPLETE_NF_COPY. For example, job 55050 with print 100
        /// falls to the last case.
        /// </summary>
        private void SendNHFCopy(T_OUT_IMAGE tOutImage)
        {
            EventMessageCompletePrint evCompPrint = new EventMessageCompletePrint();
            evCompPrint.Order_ID = tOutImage.Order_ID;
            evCompPrint.Order_No_Disp = tOutImage.Order_No_Disp;
            evCompPrint.Job_ID = tOutImage.Job_ID;
            evCompPrint.OutInfo = new T_OUTINFO[1];

            evCompPrint.OutInfo[0].Print_No = tOutImage.PrtInf[0].Print_No;
            evCompPrint.OutInfo[0].uiOutCnt = 1;

            if ((tOutImage.Job_ID >= 55001 && tOutImage.Job_ID <= 55100) && (tOutImage.PrtInf[0].Print_No >= 40000))
            {
                evCompPrint.MessageID = EvtMsg.EVENT_MANUAL_TEST_PRINT;
            }
            else if (tOutImage.Job_ID >= 55101 && tOutImage.Job_ID <= 60000)
            {
                evCompPrint.MessageID = EvtMsg.EVENT_3AF2;
                if (evCompPrint.Order_ID == null)
                {
                    CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "OrderID == null");
                }
            }
            else
            {
                evCompPrint.MessageID = EvtMsg.EVENT_COMPLETE_NF_COPY;
            }
            // Queue to dispatcher
            m_QueueBuffer.EnqueueEvent(evCompPrint);
        }
        
        /// <summary>
        /// Reports completion of one frame with the given copy count. The message ID, and whether a
        /// separate complete print event goes out through Send305E, depend on the job ID range and
        /// the duplex state.
        /// </summary>
        private void SendA005(T_OUT_IMAGE OutImgInf, EZSMStartJob tEZSMStartJob, uint printRept)
        {
            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "[OD4EZSM ]ENTERING OutDevice4EZSM:SendA005()");

            T_START_JOB tStartJob = tEZSMStartJob.m_StartJob;

            EventMessageCompletePrint evCompPrint = new EventMessageCompletePrint();
            evCompPrint.Order_ID = OutImgInf.Order_ID;
            evCompPrint.Order_No_Disp = OutImgInf.Order_No_Disp;
            evCompPrint.Job_ID = OutImgInf.Job_ID;
            evCompPrint.OutInfo = new T_OUTINFO[1];
            evCompPrint.OutInfo[0].Print_No = OutImgInf.PrtInf[0].Print_No;

            evCompPrint.OutInfo[0].uiOutCnt = printRept;

            // Even print numbers are marked as front: 12 is front and 13 is not. In duplex jobs,
            // any print number from 35000 up is marked not front.
            evCompPrint.m_bFront = (0 == (OutImgInf.PrtInf[0].Print_No % 2)) ? true : false;
            if (35000 <= OutImgInf.PrtInf[0].Print_No && true == tStartJob.IsDuplexPrinting)
            {
                evCompPrint.m_bFront = false;
            }

            // Jobs 55001–55100, or any print number of 40000 or more, give EVENT_BTN_SELECT_PRINT,
            // posted once.
            if ((OutImgInf.Job_ID >= 55001 && OutImgInf.Job_ID <= 55100) || (OutImgInf.PrtInf[0].Print_No >= 40000))
            {
                evCompPrint.MessageID = EvtMsg.EVENT_BTN_SELECT_PRINT;
                // Queue to dispatcher
                m_QueueBuffer.EnqueueEvent(evCompPrint);
            }
            else if (OutImgInf.Job_ID >= 55101 && OutImgInf.Job_ID <= 60000)
            {
                evCompPrint.MessageID = EvtMsg.EVENT_3AF3;
                if (tStartJob.IsDuplexPrinting == true)
                {
                    // 偶数枚目の出力直後に放出完了を通知
                    ushort count = (ushort)(tEZSMStartJob.m_iEZC_RegFrameNum % 2);
                    // The remainder of the local frame count decides the duplex case: after the
                    // third frame it is 1, after the fourth 0. Print numbers of 20000 and up force
                    // it to 1.
                    if (20000 <= OutImgInf.PrtInf[0].Print_No)
                    {
                        count = 1; // 20000番台を処理した時点で放出完了を通知
                    }
                    if (1 == count)
                    {
                        // Queue to dispatcher
                        m_QueueBuffer.EnqueueEvent(evCompPrint);
                    }
                }
                else
                {
                    // Queue to dispatcher
                    m_QueueBuffer.EnqueueEvent(evCompPrint);
                }

                // Queue to dispatcher
                m_QueueBuffer.EnqueueEvent(evCompPrint);
            }
            else
            {
                // All other jobs use EVENT_OUT_COMPLETE_JOB, which is always posted. For duplex
                // jobs, Send305E follows the odd-count rule; otherwise it is always sent.
                evCompPrint.MessageID = EvtMsg.EVENT_OUT_COMPLETE_JOB;
                if (tStartJob.IsDuplexPrinting == true)
                {
                    // 偶数枚目の出力直後に放出完了を通知
                    ushort count = 0;

                    if (tStartJob.IsDuplexPrinting)
                    {
                        count = (ushort)(tEZSMStartJob.m_iEZC_RegFrameNum % 2);
                        if (20000 <= OutImgInf.PrtInf[0].Print_No)
                        {
                            count = 1; // 20000番台を処理した時点で放出完了を通知
                        }
                    }
                    else
                    {
                        count = 1;
                    }

                    if (1 == count)
                    {
                        Send305E(OutImgInf, printRept);
                    }
                }
                else
                {
                    Send305E(OutImgInf, printRept);
                }

                // Queue to dispatcher
                m_QueueBuffer.EnqueueEvent(evCompPrint);
            }

            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "[OD4EZSM ]EXITING OutDevice4EZSM:SendA005()");
        }

        /// <summary>
        /// Posts EVENT_COMPLETE_PRINT with order, job, print number and count. Unlike the other
        /// completion events, it carries no display order number.
        /// </summary>
        private void Send305E(T_OUT_IMAGE OutImgInf, uint printRept)
        {
            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "[OD4EZSM ]ENTERING OutDevice4EZSM:Send305E()");

            EventMessageCompletePrint evCompPrint = new EventMessageCompletePrint();
            evCompPrint.OutInfo = new T_OUTINFO[1];
            evCompPrint.MessageID = EvtMsg.EVENT_COMPLETE_PRINT;
            evCompPrint.Order_ID = OutImgInf.Order_ID;
            evCompPrint.Job_ID = OutImgInf.Job_ID;
            evCompPrint.OutInfo[0].uiOutCnt = printRept;
            evCompPrint.OutInfo[0].Print_No = OutImgInf.PrtInf[0].Print_No;

            // Queue to dispatcher
            m_QueueBuffer.EnqueueEvent(evCompPrint);
            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "[OD4EZSM ]EXITING OutDevice4EZSM:Send305E()");
        }

        /// <summary>
        /// Sends endorder for a job and reports the job end. Status is 0 on a normal result and 4
        /// on any failure once an order ID exists. With no order ID, nothing is sent and Status
        /// keeps its initial value. Print numbers and paper number entries of the order are always
        /// cleaned up.
        /// </summary>
        private bool CreateEndJobInfo(T_END_JOB EndJobInf)
        {
            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, String.Format("[OD4EZSM ][{0}][{1}]ENTERING OutDevice4EZSM:CreateEndJobInfo()", EndJobInf.Job_ID, EndJobInf.Order_No_Disp));

            bool bRetVal = false;

            string strOrderIDCom = string.Empty;

            string strEZSMOrderId = string.Empty;
            int j = 0;
            bool bIsEZSMServerError = true;
            byte[] outBuf;

            string sResponse = string.Empty;
            ZenrotixEndOrder endorder = new ZenrotixEndOrder();

            try
            {
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.DATA, String.Format("検索するJob_ID = {0} : 検索されるJobListの数 = {1}", EndJobInf.Job_ID, m_ListEZSMStartJob.Count));
                // Looks up the local and server order IDs of the job by Job_ID.
                for (int i = 0; i < m_ListEZSMStartJob.Count; i++)
                {
                    if (EndJobInf.Job_ID == m_ListEZSMStartJob[i].m_StartJob.Job_ID)
                    {
                        strOrderIDCom = m_ListEZSMStartJob[i].m_StartJob.Order_ID;
                        strEZSMOrderId = m_ListEZSMStartJob[i].m_strEZSM_OrderID;

                        CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.DATA, string.Format("検索結果 m_strEZSM_OrderID = {0} : strOrderID = {1}", strEZSMOrderId, strOrderIDCom));

                        j = i;
                        break;
                    }
                }

                EventMessageCompleteJob evOutComJob = new EventMessageCompleteJob();
                evOutComJob.Order_ID = strOrderIDCom;
                evOutComJob.Job_ID = EndJobInf.Job_ID;
                evOutComJob.Order_No_Disp = EndJobInf.Order_No_Disp;

                // Event ID by job range: 55001–55100 gives EVENT_AUTO_TEST_PRINT, 55101–60000
                // gives EVENT_3AF1, and anything else gives EVENT_OUT_COMPLETE_SHEET.
                if (EndJobInf.Job_ID >= 55001 && EndJobInf.Job_ID <= 55100)
                {
                    evOutComJob.MessageID = EvtMsg.EVENT_AUTO_TEST_PRINT;
                }
                else if (EndJobInf.Job_ID >= 55101 && EndJobInf.Job_ID <= 60000)
                {
                    evOutComJob.MessageID = EvtMsg.EVENT_3AF1;
                }
                else
                {
                    evOutComJob.MessageID = EvtMsg.EVENT_OUT_COMPLETE_SHEET;
                }

                endorder.m_VOrderID = strEZSMOrderId;
                XmlAccess.XMLStruct2Mem<ZenrotixEndOrder>(endorder, out outBuf);

                //Sends End Order Request
                string serverURL = m_ServerURL + "/ezsmapi/endorder";
                bool bIsOrderIDExists = false;
                // bIsOrderIDExists becomes true exactly when the server order ID is missing, and
                // in that case it prevents Status 4 below.
                if (string.IsNullOrEmpty(strEZSMOrderId))
                {
                    bIsOrderIDExists = true;
                    CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "endorder can not be sent as EZSM Order ID = 0");
                }
                else
                {
                    m_CnmpiHttpComm.OutDevice = this;
                    m_CnmpiHttpComm.JobID = EndJobInf.Job_ID;
                    bRetVal = m_CnmpiHttpComm.SendHttpRequest(serverURL, outBuf, HTTP_POST_STR);
                }
                if (bRetVal)
                {
                    sResponse = m_CnmpiHttpComm.GetHttpResponse();

                    if (!string.IsNullOrEmpty(sResponse))
                    {
                        endorder = new ZenrotixEndOrder();

                        byte[] g_XMLReadBuf = XmlAccess.XMLString2Mem(sResponse);

                        XmlAccess.XMLMem2Struct(g_XMLReadBuf, out endorder);

                        if (endorder.m_iResult == (int)ZenrotixResult.OUT_NORMAL)
                        {
                            evOutComJob.Status = 0;
                            bRetVal = true;
                        }
                        else
                        {
                            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "EndOutJob() Failed ResultLog:  " + endorder.m_strResultLog);
                            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, String.Format("EndOutJob() Failed Result: " + endorder.m_iResult));
                            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, String.Format("EndOutJob() Failed Sub: " + endorder.m_iSub));
                            bRetVal = false;
                        }

                        if (endorder.m_iResult == 1001)
                        {
                            if (endorder.m_iSub == 1000)
                            {
                                DisplayMessage((uint)EZCMessageID.RESULT_EZSM_DATA_ERROR, ref m_ListEZSMStartJob[j].m_bErrorDisplayed10043);
                            }
                        }
                        else if (endorder.m_iResult == 9999)
                        {
                            if (endorder.m_iSub == 1000)
                            {
                                DisplayMessage((uint)EZCMessageID.RESULT_CLIENT_NOT_FOUND, ref m_ListEZSMStartJob[j].m_bErrorDisplayed10044);
                            }
                            else
                            {
                                DisplayMessage((uint)EZCMessageID.RESULT_EZSM_OTHER_ERROR, ref m_ListEZSMStartJob[j].m_bErrorDisplayed10045);
                            }
                        }
                        else if (endorder.m_iResult != (int)ZenrotixResult.OUT_NORMAL)
                        {
                            DisplayMessage((uint)EZCMessageID.RESULT_EZSM_OTHER_ERROR, ref m_ListEZSMStartJob[j].m_bErrorDisplayed10045);
                        }


                    }
                    else
                    {
                        CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "EndOutJob() failed- Connection Failure while receiving the response");
                        bIsEZSMServerError = false;
                    }

                }
                else
                {
                    CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "EndOutJob() failed- Connection Failure while sending the request");
                    bIsEZSMServerError = false;
                    evOutComJob.Status = 0;
                }

                // A send or receive failure shows the connection error once per job, but only when
                // an order was registered.
                if (!bIsEZSMServerError && !string.IsNullOrEmpty(strEZSMOrderId))
                {
                    bRetVal = false;
                    DisplayMessage((uint)EZCMessageID.RESULT_CONNECT_ERR, ref m_ListEZSMStartJob[j].m_bErrorDisplayed10033);
                }

                if (!bRetVal && !bIsOrderIDExists)
                {
                    CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.DATA, "evOutCompleteJob.Status = 4");
                    evOutComJob.Status = 4;
                }

                // The job end is posted before the local cleanup.
                m_QueueBuffer.EnqueueEvent(evOutComJob);

                // Removing the job's print numbers and refreshing the screen happen under the same
                // lock that SendA30B uses.
                lock (m_PrintNoList)
                {
                    sendPrintNo(EndJobInf);
                }

                // The image folder and job entry are removed only on status 0 for a job that was
                // not aborted; an aborted job keeps its entry here.
                if (evOutComJob.Status == 0 && m_ListEZSMStartJob[j].m_AbortCalled == false)
                {
                    DeleteImageFolder(m_ListEZSMStartJob[j].m_strEZSM_OrderID, true);

                    CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.DATA, String.Format("m_ListEZSMStartJob.RemoveAt JpbID = {0}", m_ListEZSMStartJob[j].m_StartJob.Job_ID));
                    m_ListEZSMStartJob.RemoveAt(j);
                }

                lock (m_PaperNoManagement)
                {
                    for (int i = 0; i < m_PaperNoManagement.Count; i++)
                    {
                        // The i-- after RemoveAt stops the scan from skipping the element that
                        // shifts into the removed slot.
                        if (m_PaperNoManagement[i].OrderID == EndJobInf.Order_ID)
                        {
                            m_PaperNoManagement.RemoveAt(i);
                            i--;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, string.Format("EndOutJob()" + ex.Message + ex.GetType().ToString()));

                // Any exception posts EVENT_ORDER_EXCEPTION with the local order ID found so far,
                // which may still be empty.
                EventMessageOrderID evOrder = new EventMessageOrderID();
                evOrder.MessageID = EvtMsg.EVENT_ORDER_EXCEPTION;
                evOrder.Order_ID = strOrderIDCom;
                // イベント通知専用の処理になるので、イベント用プロセススレッドへ渡すように変更
                m_QueueBuffer.EnqueueEvent(evOrder);

                bRetVal = false;
            }

            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, String.Format("[OD4EZSM ][{0}][{1}]EXITING OutDevice4EZSM:CreateEndJobInfo()", EndJobInf.Job_ID, EndJobInf.Order_No_Disp));

            return bRetVal;
        }
        
        /// <summary>
        /// Removes every print number item of the ending job, scanning backwards, then refreshes
        /// the screen even if the removal failed. The caller holds the list lock.
        /// </summary>
        private void sendPrintNo(T_END_JOB EndJobInfo)
        {
            try
            {
                if (m_PrintNoList.item.Count > 0)
                {
                    int count = m_PrintNoList.item.Count;
                    for (int i = count - 1; i >= 0; i--)
                    {
                        if (EndJobInfo.Job_ID == m_PrintNoList.item[i].Job_ID)
                        {
                            m_PrintNoList.item.RemoveAt(i);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "EZSM sendPrintNo()" + ex.Message + " : " + ex.GetType().ToString());
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.outimagelog, ex.Message);
                ZENROTIX.Controller.Common.CCommonLog.outimagelog.FileOut();
            }

            sendPrintNoToScreen();
        }

        /// <summary>
        /// Forgets the job locally first (image folder, job entry, paper number entries), then
        /// sends cancelorder with its server order ID. A failed send or an empty response shows the
        /// connection error unless one was already shown for the job. Returns true only on a normal
        /// cancel result.
        /// </summary>
        private bool CreateAbortJobInfo(T_ABORT_JOB AbortJobInf)
        {
            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "----------EXITING OutDevice4EZSM:CreateAbortJobInfo() ----------");

            bool bRetVal = false;
            bool bInformEZSM = true;

            string sOrderID = string.Empty;
            string sResponse = string.Empty;
            string strEZSMOrderId = string.Empty;

            bool ErrorDisplayed = false;

            try
            {
                for (int i = 0; i < m_ListEZSMStartJob.Count; i++)
                {
                    if (AbortJobInf.Job_ID == m_ListEZSMStartJob[i].m_StartJob.Job_ID)
                    {
                        strEZSMOrderId = m_ListEZSMStartJob[i].m_strEZSM_OrderID;

                        // The flag is copied into a local because the entry is removed next;
                        // DisplayMessage can then update only this copy.
                        ErrorDisplayed = m_ListEZSMStartJob[i].m_bErrorDisplayed10033;

                        DeleteImageFolder(m_ListEZSMStartJob[i].m_strEZSM_OrderID, true);
                        m_ListEZSMStartJob.RemoveAt(i);
                        break;
                    }
                }

                lock (m_PaperNoManagement)
                {
                    for (int i = 0; i < m_PaperNoManagement.Count; i++)
                    {
                        if (m_PaperNoManagement[i].OrderID == AbortJobInf.Order_ID)
                        {
                            m_PaperNoManagement.RemoveAt(i);
                            i--;
                        }
                    }
                }

                ZenrotixCancelOrder NorCancelOrder = new ZenrotixCancelOrder();
                sOrderID = strEZSMOrderId.ToString();

                NorCancelOrder.m_OrderID = sOrderID;
                byte[] outBuf;
                XmlAccess.XMLStruct2Mem<ZenrotixCancelOrder>(NorCancelOrder, out outBuf);

                string serverURL = m_ServerURL + "/ezsmapi/cancelorder";
                // Without a server order ID nothing is sent, and the final check also requires
                // that ID, so no message is shown either.
                if (string.IsNullOrEmpty(sOrderID))
                {
                    CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "cancelorder can not be sent as EZSM Order ID = 0");
                }
                else
                {
                    m_CnmpiHttpComm.OutDevice = this;
                    m_CnmpiHttpComm.JobID = 0;
                    bRetVal = m_CnmpiHttpComm.SendHttpRequest(serverURL, outBuf, HTTP_POST_STR);
                }
                if (bRetVal)
                {
                    sResponse = m_CnmpiHttpComm.GetHttpResponse();

                    if (!string.IsNullOrEmpty(sResponse))
                    {
                        ZenrotixCancelOrder ncoresp = new ZenrotixCancelOrder();

                        if (!string.IsNullOrEmpty(sResponse))
                        {
                            byte[] g_XMLReadBuf = XmlAccess.XMLString2Mem(sResponse);
                            XmlAccess.XMLMem2Struct(g_XMLReadBuf, out ncoresp);

                            // Only a normal result counts as success. A non-normal result is
                            // logged but shows no message.
                            bRetVal = (ncoresp.m_iResult == (int)ZenrotixResult.OUT_NORMAL);
                            if (!bRetVal)
                            {
                                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "CreateAbortJobInfo() Failed Result Log:  " + ncoresp.m_strResultLog);
                                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, String.Format("CreateAbortJobInfo() Failed Result: " + ncoresp.m_iResult));
                                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, String.Format("CreateAbortJobInfo() Failed Sub: " + ncoresp.m_iSub));
                            }
                        }
                    }
                    else
                    {
                        bInformEZSM = false;
                    }
                }
                else
                {
                    bInformEZSM = false;
                }
            }
            catch (System.Exception ex)
            {
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, string.Format("CreateAbortJobInfo()" + ex.Message + ex.GetType().ToString()));
            }

            if (!bInformEZSM && !string.IsNullOrEmpty(strEZSMOrderId))
            {
                bRetVal = false;

                if (!ErrorDisplayed && !string.IsNullOrEmpty(strEZSMOrderId))
                {
                    DisplayMessage((uint)EZCMessageID.RESULT_CONNECT_ERR, ref ErrorDisplayed);
                }

            }

            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "----------EXITING OutDevice4EZSM:CreateAbortJobInfo() ----------");

            return bRetVal;
        }

        /// <summary>
        /// remove null bytes from the buffer and return the rest as string 
        /// </summary>
        /// <param name="bt">byte array</param>
        /// <param name="st">result as string </param>
        /// <returns>Returns true if successful, else false</returns>
        public bool DeleteEscapeSequence(byte[] bt, out string st)
        {
            // Drops every 0x00 byte wherever it occurs, not only trailing ones, then decodes the
            // rest as Shift_JIS. For example, 41 00 42 00 00 gives "AB". Returns false only if
            // decoding throws, leaving st empty.
            st = String.Empty;
            try
            {
                List<byte> g_StsList = new List<byte>();
                for (int j = 0; j < bt.Length; j++)
                {
                    if (bt[j] != 0x00) //0x00 is not include in string
                    {
                        g_StsList.Add(bt[j]);
                    }
                }
                st = System.Text.Encoding.GetEncoding("Shift_JIS").GetString(g_StsList.ToArray());
                return true;
            }
            catch (System.Exception ex)
            {
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, String.Format("[OD4EZSM     ]DeleteEscapeSequence() Exception : {0} : {1}", ex.Message, ex.GetType().ToString()));
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, ex.StackTrace);
                return false;
            }
        }


        /// <summary>
        /// 保存用フォルダを使用する権限が与えられているかを確認する
        /// </summary>
        /// <returns>保存用フォルダを使用する権限が与えられている場合、trueを返す。それ以外はfalse</returns>
        public bool AuthenticateFolderAccess(string strFolderName, string strLoginName, string strLoginPassword)
        {
            // Connects to the share through WNetAddConnection2, after restoring each non-empty
            // stored value with the native routine. Remote mode returns true without connecting.
            // Otherwise the result is true only when the call returns NO_ERROR, and exceptions
            // give false.
            if (RemotePJP.IsRemotePJPMode())
            {
                return true;
            }

            bool bRetVal = false;
            try
            {
                string strLoginPWD = string.Empty;
                string strLoginUID = string.Empty;

                // An empty stored value is passed on as an empty string, without calling the
                // native routine.
                if (strLoginPassword != string.Empty)
                {
                    //パスワードのデコード
                    byte[] bData = new byte[1025];
                    // A 1025-byte unmanaged buffer receives the restored text. It is copied back
                    // and freed before parsing, and DeleteEscapeSequence removes the zero bytes.
                    IntPtr pData = Marshal.AllocHGlobal(bData.Length);
                    talmevexCore2_PasswordRestore(strLoginPassword, pData);
                    byte[] bData2 = new byte[bData.Length];
                    Marshal.Copy(pData, bData2, 0, bData.Length);
                    Marshal.FreeHGlobal(pData);

                    DeleteEscapeSequence(bData2, out strLoginPWD);
                    bData = null;
                }

                if (strLoginName != string.Empty)
                {
                    //UIDのデコード
                    byte[] bData = new byte[1025];
                    IntPtr pData = Marshal.AllocHGlobal(bData.Length);
                    talmevexCore2_PasswordRestore(strLoginName, pData);
                    byte[] bData2 = new byte[bData.Length];
                    Marshal.Copy(pData, bData2, 0, bData.Length);
                    Marshal.FreeHGlobal(pData);

                    DeleteEscapeSequence(bData2, out strLoginUID);
                    bData = null;
                }

                // 管理IPC接続
                NETRESOURCE nr = new NETRESOURCE();
                // The share is connected as a global disk resource without mapping a local drive
                // letter. Flags 0 means the connection is not remembered for later sessions.
                nr.dwScope = eResourceScope.RESOURCE_GLOBALNET;
                nr.dwType = eResourceType.RESOURCETYPE_DISK;
                nr.dwDisplayType = eResourceDisplayType.RESOURCEDISPLAYTYPE_GENERIC;
                nr.dwUsage = eResourceUsage.RESOURCEUSAGE_CONNECTABLE;
                nr.lpLocalName = null;
                nr.lpRemoteName = strFolderName;
                nr.lpComment = null;
                nr.lpProvider = null;

                uint iFlags = (uint)0x00000000;

                uint result = WNetAddConnection2(nr, strLoginPWD, strLoginUID, iFlags);
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, String.Format("[OD4EZSM     ]CALL WNetAddConnection2() : ret = {0} : UserName = {1}", result, strLoginUID));

                if (result == (uint)eReturnValue.NO_ERROR)
                {
                    bRetVal = true;
                }
                else
                {
                    bRetVal = false;
                }

            }
            catch (System.Exception ex)
            {
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, string.Format("AuthenticateFolderAccess() Exception : {0} : {1}", ex.Message, ex.GetType().ToString()));
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.outimagelog, ex.StackTrace);
                bRetVal = false;
            }
            return bRetVal;
        }

        /// <summary>
        /// AllPrinterInfo.xmlをチェックしてユーザーが保存フォルダにアクセスする事ができますか。
        /// Pattern 2: Unc パス
        /// </summary>
        public bool AuthenticateFolderAccess(string strFolderName, string strLoginName)
        {
            if (RemotePJP.IsRemotePJPMode())
            {
                return true;
            }

            bool bRetVal = false;
            try
            {
                // A missing path, or a path whose rules cannot be read, throws, and the catch
                // returns false.
                System.Security.AccessControl.FileSecurity security = File.GetAccessControl(strFolderName);
                AuthorizationRuleCollection acl = security.GetAccessRules(true, true, typeof(System.Security.Principal.NTAccount));

                foreach (FileSystemAccessRule ace in acl)
                {
                    string foundUser = ace.IdentityReference.Value;
                    // Every rule is compared without stopping early; one match is enough to return
                    // true.
                    if (foundUser.ToUpper() == strLoginName.ToUpper())
                    {
                        bRetVal = true;
                    }
                }
            }
            catch (Exception ex)
            {
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, string.Format("Exception : {0} : {1}", ex.Message, ex.GetType().ToString()));
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.outimagelog, ex.StackTrace);
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "Authentication Failed");
                bRetVal = false;
            }

            return bRetVal;
        }
        
        /// <summary>
        /// Check for LPSProPrinter
        /// </summary>
        /// <param name="tStartJob"></param>
        /// <returns></returns>
        private bool CheckForLPSProPrinter(ref T_START_JOB tStartJob, ref ALLPRNXML allPrinterInfo)
        {
            // True when the first paper type names a printer, and the printer with the job's IP
            // has an interface version containing the digit 1 anywhere (1.0, 2.1 and 10 all pass)
            // and NPS kind 2.
            bool bRetVal = false;

            string strIPAddress = tStartJob.ipAddr;

            int LPSProPrinterVersion = 1;
            int LPSProPrinterId = 2;

            if (tStartJob.printChStruct.m_FPaper_Setting.m_VPaper_Type[0].m_VCustom_MachineTypeName.Count != 0)
            {
                for (int i = 0; i < allPrinterInfo.m_VPrinters_Info.Count; i++)
                {
                    if ((allPrinterInfo.m_VPrinters_Info[i].m_VIPAddress[0] == strIPAddress) &&
                        (allPrinterInfo.m_VPrinters_Info[i].m_VIF_Version[0].Contains(LPSProPrinterVersion.ToString())) &&
                        (allPrinterInfo.m_VPrinters_Info[i].m_VNPS_Kind[0] == LPSProPrinterId))
                    {
                        bRetVal = true;
                        break;
                    }
                }
            }

            return bRetVal;
        }

        /// <summary>
        /// Copies the duplex flag of the printer with the job's IP. Every matching entry is
        /// applied, so the last one wins; with no match the previous value stays.
        /// </summary>
        private void UpdateStartJobInfo(ref List<EZSMStartJob> ListEZSMStartJob, int iIndex, ref ALLPRNXML allPrinterInfo)
        {
            for (int i = 0; i < allPrinterInfo.m_VPrinters_Info.Count; i++)
            {
                if (allPrinterInfo.m_VPrinters_Info[i].m_VIPAddress[0] == ListEZSMStartJob[iIndex].m_StartJob.ipAddr && allPrinterInfo.m_VPrinters_Info[i].m_VIsDuplexPrinter.Count > 0)
                {
                    ListEZSMStartJob[iIndex].m_iIsDuplexPrinter = allPrinterInfo.m_VPrinters_Info[i].m_VIsDuplexPrinter[0];
                }
            }
        }

        // 動作モードに応じてaddframeのフレーム情報を設定する
        // 0:両本体制御_印刷
        // 1:NPS実行
        private bool AppOperationMode(uint OpeMode, ref ZenrotixAddFrame AddMode, bool StartJob, T_OUT_IMAGE Outimage)
        {
            // Records the image's work colour space on the first image entry only.
            if (0 < AddMode.m_VImageInfo.Count)
            {
                AddMode.m_VImageInfo[0].m_VWorkColorSpace = new System.Collections.Generic.List<int>();
                AddMode.m_VImageInfo[0].m_VWorkColorSpace.Add((int)Outimage.WorkColorSpace);
            }

            // バリエーションサイズで、EZSMの場合は常に下記のとおりに設定する
            AddMode.m_FPaperFitting = ((int)EZSMPaperFittingType.NormalPrint).ToString();
            // Paper fitting and border width are forced here whatever the mode, overriding the
            // values CreateOutImageInfo set earlier.
            AddMode.m_FBorderWidth = (int)ePaperWBHaba.WIDTH0MM;

            if (1 == OpeMode)
            {
                // 動作パターン1：NPS実行
                AddMode.m_FNoImageProcessing = (int)EZSMNoImgProcessing.NPS;
            }
            else if (0 == OpeMode)
            {
                // 動作パターン0:両本体制御_印刷
                AddMode.m_FCmsFlag = ((int)EZSMColorManagement.COLORMGMT_ON).ToString();             //両本体で補正の動作モード時はカラーマネージメントON : 0(OFF)① :1(ON) ②
                // Mode 0 switches CMS on, or off when the image's PtnCms is true, and marks the
                // image as already processed.
                if (Outimage.PtnCms == true)  //両本体で補正の動作パターン時はCmsがOn設定のみ、OFF設定では①
                {
                    AddMode.m_FCmsFlag = ((int)EZSMColorManagement.COLORMGMT_OFF).ToString();        //0(OFF)① :1(ON) ②
                }
                AddMode.m_FNoImageProcessing = (int)EZSMNoImgProcessing.ALREADY_PROCESSED;	  // 両方実施後(補正)
            }
            else
            {
                // Any other mode leaves CMS and image processing as they were and only logs the
                // value.
                string strLog = "GetCmsPathForEZKidsMode()  動作パターンが不正です  動作パターン : " + OpeMode.ToString();
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.DATA, strLog);
            }

            // 空白ページの場合は、NoImageProcを初期化
            if ((int)EZSMBlankImage.ON == AddMode.m_FBlankImage)
            {
                // A blank page always ends with image processing 0, whatever the mode chose.
                AddMode.m_FNoImageProcessing = 0;
            }
            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.DATA, String.Format("[EZC KIDS]  AppOperationMode  動作モード : {0}, CmsFlag : {1}, NoImageProcessing : {2}, PtnCms : {3}", OpeMode, AddMode.m_FCmsFlag, AddMode.m_FNoImageProcessing, Outimage.PtnCms));

            return true;
        }

        /// <summary>
        /// EZSMの動作モード取得用　出力用紙検索
        /// </summary>
        /// <param name="PrintType"></param>
        /// <param name="PrintChSet"></param>
        /// <returns></returns>
        private uint SeachPrintTypeNo(ePrintSizeSetting PrintType, PrintCH_Settings PrintChSet)
        {
            // Maps a print size to the channel's paper type number, as GetPaperNo does. Unknown
            // types return 0, and so does a price sheet when the pricing list is empty.
            uint iMutiType = 0;

            switch (PrintType)
            {
                case ePrintSizeSetting.SizeC:
                    iMutiType = PrintChSet.m_FPrint_Setting.m_FPrint_C_Size.m_FPaper_Type_No;
                    break;
                case ePrintSizeSetting.SizeP:
                    iMutiType = PrintChSet.m_FPrint_Setting.m_FPrint_P_Size.m_FPaper_Type_No;
                    break;
                case ePrintSizeSetting.SizeH:
                    iMutiType = PrintChSet.m_FPrint_Setting.m_FPrint_H_Size.m_FPaper_Type_No;
                    break;
                case ePrintSizeSetting.IdxMedia:
                    iMutiType = PrintChSet.m_FIndex_Print_Setting.m_FIndex_Media.m_FPaper_Type_No;
                    break;
                case ePrintSizeSetting.Idx240:
                    iMutiType = PrintChSet.m_FIndex_Print_Setting.m_FIndex_240.m_FPaper_Type_No;
                    break;
                case ePrintSizeSetting.Idx135:
                    iMutiType = PrintChSet.m_FIndex_Print_Setting.m_FIndex_135.m_FPaper_Type_No;
                    break;
                case ePrintSizeSetting.Label:
                    iMutiType = PrintChSet.m_FOutput_Media_Setting.m_FPaper_Type_No;
                    break;
                case ePrintSizeSetting.Price:
                    if (PrintChSet.m_VPricingSheetPrintSetting.Count > 0)
                    {
                        iMutiType = PrintChSet.m_VPricingSheetPrintSetting[0].m_FPaper_Type_No;
                    }
                    break;
                case ePrintSizeSetting.Package:
                    iMutiType = PrintChSet.m_FPrint_Setting.m_FPrint_C_Size.m_FPaper_Type_No;     //add   Package And Album Is C Size
                    break;
                case ePrintSizeSetting.Album:
                    iMutiType = PrintChSet.m_FPrint_Setting.m_FPrint_C_Size.m_FPaper_Type_No;     //add   Package And Album Is C Size
                    break;
            }

            return iMutiType;
        }

        // 印刷を一時停止
        public bool PauseAll()
        {
            // Takes the gate and keeps it, so the worker stops before its next dequeue, then posts
            // the pause response directly. It blocks while the worker holds the gate, and must be
            // balanced by exactly one RestartAll.
            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, String.Format("PauseAll Called"));
            semaphore_stopAll.WaitOne(-1, false);

            bool bResult = true;
            CreateStopJobInfo(default(T_STOP_JOB));

            return bResult;
        }



        /// <summary>
        /// Flags the job under m_lockObject so its queued images are dropped, then queues the abort
        /// itself, which reaches the worker after the commands already queued.
        /// </summary>
        public override bool AbortJob(T_ABORT_JOB AbortJob, out E_RET_ERR ErrCode)
        {

            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, String.Format("AbortJob Called : Order_No_Disp = {0} , Job ID = {1}", AbortJob.Order_No_Disp, AbortJob.Job_ID));
            lock (m_lockObject)
            {
                for (int i = 0; i < m_ListEZSMStartJob.Count; i++)
                {
                    if (AbortJob.Job_ID == m_ListEZSMStartJob[i].m_StartJob.Job_ID)
                    {
                        m_ListEZSMStartJob[i].m_AbortCalled = true;
                        break;
                    }
                }
            }

            RequestEnqueue(AbortJob);
            ErrCode = E_RET_ERR.ERR_SUCCESS;
            return true;
        }

        /// <summary>
        /// Reopens the gate taken by PauseAll. The gate's maximum is 1, so calling this while the
        /// gate is already open makes Release throw.
        /// </summary>
        public bool RestartAll()
        {
            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, String.Format("RestartAll Called"));
            bool bResult = true;
            semaphore_stopAll.Release(1);
            return bResult;
        }

        /// <summary>
        /// Always returns false with ERR_INIT; no restart request is sent.
        /// </summary>
        public override bool RestartJob(T_RESTART_JOB RestartJob, out E_RET_ERR ErrCode)
        {
            ErrCode = E_RET_ERR.ERR_INIT;      // スレッド起動失敗
            return false;
        }

        /// <summary>
        /// Always returns false without doing anything.
        /// </summary>
        public bool Restart(uint jobID, ushort frameNo, ushort Offset)
        {
            bool result = false;
            return result;
        }

        /// <summary>
        /// Always returns false without doing anything.
        /// </summary>
        public bool PauseJob(uint jobID)
        {
            bool result = false;
            return result;
        }
        public void ChangeLanguage(String languageStr)
        {
        }

        /// <summary>
        /// Starting polling is separate from construction; StopThread stops it again.
        /// </summary>
        public bool StartEZSMPolling()
        {
            return m_PrinterPolling.StartPolling();
        }

        /// <summary>
        /// DispatcherにイベントEvent_ORDER_EXCEPTIONを通知
        /// </summary>
        private void SendEventOrderException(string strOrderID)
        {
            // Posts EVENT_ORDER_EXCEPTION for the given local order ID.
            EventMessageOrderID evOrder = new EventMessageOrderID();
            evOrder.MessageID = EvtMsg.EVENT_ORDER_EXCEPTION;
            evOrder.Order_ID = strOrderID;
            // イベント通知専用の処理になるので、イベント用プロセススレッドへ渡すように変更
            m_QueueBuffer.EnqueueEvent(evOrder);
        }

        /// <summary>
        /// Returns the index and start data of the first entry with the image's Job_ID, or -1 and
        /// null when there is none.
        /// </summary>
        private int GetCurrentStartJob(ref T_OUT_IMAGE OutImageInf, out T_START_JOB tStartJob)
        {
            tStartJob = null;
            int retVal = -1;

            for (int i = 0; i < m_ListEZSMStartJob.Count; i++)
            {
                if (OutImageInf.Job_ID == m_ListEZSMStartJob[i].m_StartJob.Job_ID)
                {
                    tStartJob = m_ListEZSMStartJob[i].m_StartJob;
                    retVal = i;
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Ignores its argument and posts EVENT_PAUSE_ALL_RES_W. Both PauseAll and a queued
        /// T_STOP_JOB use it.
        /// </summary>
        private void CreateStopJobInfo(object evtObj)
        {
            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, String.Format("CreateStopJobInfo() called"));
            EventMessage evOutMsg = new EventMessage();
            evOutMsg.MessageID = EvtMsg.EVENT_PAUSE_ALL_RES_W;
            m_QueueBuffer.EnqueueEvent(evOutMsg);
        }

        /// <summary>
        /// [OutImages/YYYYMMDD/]フォルダが作成されているかを確認する
        /// </summary>
        /// <returns>存在する場合はtrue、それ以外はfalse</returns>
        private bool IsImageSubFolderExist(string strSubFolderName)
        {
            // Creating the folder doubles as the existence test. If creation fails and saving of
            // user name and password is enabled, the share is connected with the stored
            // credentials and creation is tried once more.
            bool bRet = false;
            string strAccessPath = m_strSharedFolderPath + "\\" + strSubFolderName;

            //画像保存用フォルダの作成を試みる(フォルダの存在チェックを兼ねる)
            bRet = CreateImageSubFolder(strAccessPath);

            // 画像の管理用フォルダ作製が失敗した場合、保存されたユーザー名とパスワードを使用してリトライする
            if (bRet == false &&
                CCommonConfigXml.configXml.m_VEZSM_Settings[0].m_VEZSM_SaveUserNamePassword.Count > 0 &&
                Convert.ToBoolean(CCommonConfigXml.configXml.m_VEZSM_Settings[0].m_VEZSM_SaveUserNamePassword[0]))
            {
                bRet = AuthenticateFolderAccess(m_strSharedFolderPath, CCommonConfigXml.configXml.m_VEZSM_Settings[0].m_VEZSM_UserName[0], CCommonConfigXml.configXml.m_VEZSM_Settings[0].m_VEZSM_Password[0]);

                if (bRet)
                {
                    bRet = CreateImageSubFolder(strAccessPath);
                }
            }

            return bRet;
        }

        /// <summary>
        /// 画像格納用フォルダを作成する(既に存在する場合は何もしない)
        /// </summary>
        /// <returns>フォルダが使用可能な場合はtrue、それ以外はfalse</returns>
        private bool CreateImageSubFolder(string strSubFolderName)
        {
            // Returns true when the folder exists or was created. On failure it logs whether the
            // folder exists after all.
            bool bRet = false;

            try
            {
                if (!Directory.Exists(strSubFolderName))
                {
                    Directory.CreateDirectory(strSubFolderName);
                }

                bRet = true;
            }
            catch (Exception ex)
            {
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, string.Format("[OutDevice4EZSM]CreateImageFolder() : {0} : {1}", ex.Message, ex.GetType().ToString()));
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, ex.StackTrace);
                bRet = false;
            }

            // ERROR ログ出力用
            if (!bRet)
            {
                bool bFlg = Directory.Exists(strSubFolderName);
                string strLog = string.Format("[OD4EZSM     ]作成フォルダ有無確認[有無={0}][Path= {1}]", bFlg, strSubFolderName);
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, strLog);
            }

            return bRet;
        }

        /// <summary>
        /// [OutImages/YYYYMMDD/]フォルダにファイルをコピー
        /// </summary>
        /// <returns>成功した場合はtrue、失敗した場合はfalse</returns>
        private bool FileCopy(string strSubFolderpath, string strImagePath, string strFilepath, bool bOverWrite)
        {
            // Copies only after the target folder has been ensured. Returns false when the folder
            // step fails or the copy throws.
            bool bRet = false;
            try
            {
                if (true == CreateImageSubFolder(strSubFolderpath))
                {
                    File.Copy(strImagePath, strFilepath, bOverWrite);
                    CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.DATA, string.Format("          FileCopy() : {0} => {1} ", strImagePath,strFilepath));
                    bRet = true;
                }
            }
            catch (Exception ex)
            {
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, string.Format("[OutDevice4EZSM]FileCopy() : {0} : {1}", ex.Message, ex.GetType().ToString()));
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, ex.StackTrace);
                bRet = false;
            }

            return bRet;
        }

        
        /// <summary>
        /// 指定の[OutImages/XXXX/]フォルダとその内部のファイルを削除
        /// </summary>
        /// <param name="strFolderName">指定フォルダ名</param>
        /// <param name="bDeleteParent">指定フォルダ自体も削除する場合はtrue</param>
        public void DeleteImageFolder(string strFolderName, bool bDeleteParent)
        {
            // Deletes the subfolders and files of <share>\<name> and, when bDeleteParent is true,
            // that folder too. An empty name targets the share root, so an empty name with
            // bDeleteParent true removes the shared folder itself. Errors are logged, and deletion
            // stops where they occur.
            string strDeleteDir = string.Empty;

            // 空の場合は共有フォルダをルートディレクトリとして指定する
            try
            {
                if (String.IsNullOrEmpty(strFolderName))
                {
                    strDeleteDir = m_strSharedFolderPath;
                }
                else
                {
                    strDeleteDir = m_strSharedFolderPath + "\\" + strFolderName;
                }

                // 指定のディレクトリが存在確認
                if (Directory.Exists(strDeleteDir))
                {
                    // サブフォルダ情報を取得
                    System.String[] dir = Directory.GetDirectories(strDeleteDir);
                    // 取得した配列数分フォルダを削除
                    foreach (System.String fol in dir)
                    {
                        // フォルダ属性を読取/書込可能
                        File.SetAttributes(fol, System.IO.FileAttributes.Normal);
                        // フォルダを削除、TRUEの場合は再帰的に削除
                        Directory.Delete(fol, true);
                        CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.DATA, "          Folder Deleted :" + fol);
                    }

                    // 取得情報を基にファイルを削除
                    System.String[] files = Directory.GetFiles(strDeleteDir);
                    foreach (System.String fi in files)
                    {
                        // ファイル属性を読取/書込可能
                        File.SetAttributes(fi, System.IO.FileAttributes.Normal);
                        // ファイルを削除
                        File.Delete(fi);
                        CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.DATA, "File Deleted :" + fi);
                    }

                    //パラメータがtrueの場合、ディレクトリを削除する
                    if (bDeleteParent)
                    {
                        // ディレクトリを削除
                        Directory.Delete(strDeleteDir, true);
                        CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.DATA, "          Folder Deleted :" + strDeleteDir);
                    }
                }
            }
            catch (Exception ex)
            {
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "DeleteImageFolder() " + ex.Message);
            }
        }

        /// <summary>
        /// EZSMとの通信エラー時にエラーアテンションを表示する
        /// </summary>
        /// <param name="iMessageID">通知するメッセージID</param>
        /// <param name="bDisplayMessage">通知済みフラグ</param>
        private void DisplayMessage(uint iMessageID, ref bool bDisplayMessage)
        {
            // Shows the attention message only while the flag is false, then sets it, so each
            // message appears at most once per flag. The returned attention file name is stored
            // globally, replacing the previous one.
            if (bDisplayMessage == false)
            {
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.DATA, string.Format("DisplayMessage() Display Message = {0}", iMessageID));
                CtrlCommon.DispErrorAttention(iMessageID, 0U, out commonGlobal.ErrAttn10042XMLFile);

                bDisplayMessage = true;
            }
        }

        /// <summary>
        /// StartUpload/ImageUpload/EndUploadのHTTPリクエストを一連の処理で実行するメソッド
        /// </summary>
        private bool UploadImage(uint nJobID, string strOutImagePath, out string strUpLoadUrl)
        {
            // Runs startupload, imageupload and endupload in that order. The && operators stop at
            // the first failure, so endupload is never sent for a failed upload. The URL from
            // imageupload becomes the frame's image path.
            strUpLoadUrl = string.Empty;

            ZenrotixStartUpload startUpload;
            long contentLength;

            // EndUpload reuses the path ID from the startupload response and the byte count
            // measured during the PUT.
            return StartUpload(nJobID, strOutImagePath, out startUpload)
                && ImageUpload(nJobID, strOutImagePath, startUpload, out strUpLoadUrl, out contentLength)
                && EndUpload(nJobID, startUpload.m_Path.m_strID, contentLength);
        }

        /// <summary>
        ///  HTTPリクエスト /ezsmapi/startupload の実行を行う
        /// </summary>
        private bool StartUpload(uint nJobID, string strOutImagePath, out ZenrotixStartUpload startUpload)
        {
            // Requests an upload slot. Success needs a parsed response whose first result is
            // OUT_NORMAL; the response object is handed back even when the result is not normal.
            bool bRetVal = false;

            startUpload = null;

            try
            {
                ZenrotixStartUpload zenrotixStartUpload = new ZenrotixStartUpload();
                zenrotixStartUpload.m_strClientName = nmpiGetClientName();
                zenrotixStartUpload.m_ClientID = new ZenrotixUploadClientID();
                zenrotixStartUpload.m_ClientID.m_strVersion = CRegAcc.getSystemVer();
                zenrotixStartUpload.m_ClientID.m_strClientID = nmpiGetClientID();

                string strFileExtension = System.IO.Path.GetExtension(strOutImagePath);
                // The content type is derived from the file extension, and the extension is sent
                // without its dot: ".jpg" becomes "jpg".
                zenrotixStartUpload.m_strContentType = CnmpiHttpUtils.ExtensionToMimeType(strFileExtension);
                zenrotixStartUpload.m_strFileExtension = strFileExtension.Trim(".".ToCharArray());
                zenrotixStartUpload.m_strDataGroup = "EzcOrder";

                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, string.Format("OutDevice4EZSM::StartUpload() - ClientName {0}, ClientID {1}, Cintent-Type {2}, FileExtention {3}",
                    zenrotixStartUpload.m_strClientName,
                    zenrotixStartUpload.m_ClientID.m_strClientID,
                    zenrotixStartUpload.m_strContentType,
                    zenrotixStartUpload.m_strFileExtension
                    ));

                // When nmpiRequest returns false, the method returns false without logging any
                // result.
                if (nmpiRequest<ZenrotixStartUpload>("startupload", nJobID, zenrotixStartUpload, out startUpload))
                {
                    if (0 < startUpload.m_iResult.Count && startUpload.m_iResult[0] == (int)ZenrotixResult.OUT_NORMAL)
                    {
                        CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "OutDevice4EZSM::StartUpload() - Ok");
                        bRetVal = true;
                    }
                    else
                    {
                        CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "OutDevice4EZSM::StartUpload() - HTTP Response Failed !!! ResponseLog:\"" + startUpload.m_strResultLog + "\"");
                        bRetVal = false;
                    }
                }
            }
            catch (System.Exception ex)
            {
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "OutDevice4EZSM::StartUpload() Exception !!! " + ex.Message);
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, ex.StackTrace);
                CCommonLog.outimagelog.FileOut();
            }

            return bRetVal;
        }

        /// <summary>
        ///  HTTPリクエスト /ezsmapi/endupload の実行を行う
        /// </summary>
        private bool EndUpload(uint nJobID, string strPathID, long lContentLength)
        {
            // Tells the server that the upload with this path ID has finished, sending its content
            // length. Success needs the first result to be OUT_NORMAL.
            bool bRetVal = false;

            try
            {
                ZenrotixEndUpload zenrotixEndUpload = new ZenrotixEndUpload();
                zenrotixEndUpload.m_strClientName = nmpiGetClientName();
                zenrotixEndUpload.m_ClientID = new ZenrotixUploadClientID();
                zenrotixEndUpload.m_ClientID.m_strVersion = CRegAcc.getSystemVer();
                zenrotixEndUpload.m_ClientID.m_strClientID = nmpiGetClientID();
                zenrotixEndUpload.m_Path = new ZenrotixUploadPath();
                zenrotixEndUpload.m_Path.m_strID = strPathID;
                zenrotixEndUpload.m_lContentLength.Add(lContentLength);

                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, string.Format("OutDevice4EZSM::EndUpload() - ClientName {0}, ClientID {1}, Path ID{2}",
                    zenrotixEndUpload.m_strClientName,
                    zenrotixEndUpload.m_ClientID.m_strClientID,
                    zenrotixEndUpload.m_Path.m_strID
                    ));

                ZenrotixEndUpload endUpload;
                if (nmpiRequest<ZenrotixEndUpload>("endupload", nJobID, zenrotixEndUpload, out endUpload))
                {
                    if (0 < endUpload.m_iResult.Count && endUpload.m_iResult[0] == (int)ZenrotixResult.OUT_NORMAL)
                    {
                        CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "OutDevice4EZSM::EndUpload() - Ok");
                        bRetVal = true;
                    }
                    else
                    {
                        CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "OutDevice4EZSM::EndUpload() - HTTP Response Failed !!! ResponseLog:\"" + endUpload.m_strResultLog + "\"");
                        bRetVal = false;
                    }
                }
            }
            catch (System.Exception ex)
            {
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "OutDevice4EZSM::EndUpload() Exception !!! " + ex.Message);
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, ex.StackTrace);
                CCommonLog.outimagelog.FileOut();
            }

            return bRetVal;
        }

        /// <summary>
        /// Uses the configured host name first and the DNS host name otherwise. Returns an empty
        /// string if an exception occurs.
        /// </summary>
        private string nmpiGetClientName()
        {
            string clientName = string.Empty;
            try
            {
                if (0 < CCommonConfigXml.configXml.m_FSystem_Settings.m_VHost_Name.Count)
                {
                    clientName = CCommonConfigXml.configXml.m_FSystem_Settings.m_VHost_Name[0];
                }
                else
                {
                    clientName = System.Net.Dns.GetHostName();
                }
            }
            catch (System.Exception ex)
            {
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "OutDevice4EZSM::nmpiGetClientName() Exception !!! " + ex.Message);
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, ex.StackTrace);
                CCommonLog.outimagelog.FileOut();
            }

            return clientName;
        }

        /// <summary>
        /// Uses RemotePJP.ClientID first, then the configured serial number, then the fixed literal
        /// "1234". Returns an empty string if an exception occurs.
        /// </summary>
        private string nmpiGetClientID()
        {
            string clientID = string.Empty;
            try
            {
                clientID = RemotePJP.ClientID;
                if (string.IsNullOrEmpty(clientID))
                {
                    if (0 < CCommonConfigXml.configXml.m_FSystem_Settings.m_VSerialNumber.Count)
                    {
                        clientID = CCommonConfigXml.configXml.m_FSystem_Settings.m_VSerialNumber[0];
                    }
                    else
                    {
                        clientID = "1234";
                    }
                }
            }
            catch (System.Exception ex)
            {
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "OutDevice4EZSM::nmpiGetClientID() Exception !!! " + ex.Message);
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, ex.StackTrace);
                CCommonLog.outimagelog.FileOut();
            }

            return clientID;
        }

        /// <summary>
        /// HTTPリクエスト /ezsmapi/imageupload の実行を行う
        /// </summary>
        private bool ImageUpload(uint nJobID, string strOutImagePath, ZenrotixStartUpload startUpload, out string strRequestUrl, out long lContentLength)
        {
            // PUTs the image file to the host and path returned by startupload. Content-Type comes
            // from the extension; Date and Authorization are copied unchanged from that response.
            // Retry count, wait and proxy come from the RemotePJP storage settings. Only HTTP 200
            // succeeds, returning the request URL and the number of bytes sent.
            strRequestUrl = string.Empty;

            lContentLength = 0;

            CnmpiHttpResponse response = null;

            try
            {
                SortedList shHeader = new SortedList();
                shHeader.Add(CnmpiHttpUtils.HTTP_HEADER_CONTENT_TYPE, CnmpiHttpUtils.ExtensionToMimeType(System.IO.Path.GetExtension(strOutImagePath)));
                shHeader.Add(CnmpiHttpUtils.HTTP_HEADER_DATE, startUpload.m_strDate);
                shHeader.Add(CnmpiHttpUtils.HTTP_HEADER_AUTHORIZATION, startUpload.m_strAuthorization);

                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, string.Format("OutDevice4EZSM::ImageUpload() - Host {0}, Path {1}, Content-Type {2}, Date {3}, Authorization {4}",
                    startUpload.m_strHost,
                    (startUpload.m_Path != null) ? startUpload.m_Path.m_strPath : "null",
                    shHeader[CnmpiHttpUtils.HTTP_HEADER_CONTENT_TYPE] as string,
                    startUpload.m_strDate,
                    startUpload.m_strAuthorization
                    ));

                // A separate CnmpiHttpRequest is created for the storage host, using the storage
                // security flag rather than the server one.
                CnmpiHttpRequest httpRequest = new CnmpiHttpRequest(RemotePJP.StrageSequre, startUpload.m_strHost);
                httpRequest.OutDevice = this;
                httpRequest.JobID = nJobID;
                httpRequest.RetryCount = RemotePJP.StrageRetryCount;
                httpRequest.RetryWait = RemotePJP.StrageRetryWait;
                httpRequest.Proxy = RemotePJP.Proxy;

                // The using block disposes the response on every path, including the early return.
                using (response = httpRequest.Put(startUpload.m_Path.m_strPath, shHeader, strOutImagePath))
                {
                    if (response != null)
                    {
                        if (HttpStatusCode.OK == response.Status)
                        {
                            strRequestUrl = string.Copy(httpRequest.RequestUrl);
                            lContentLength = httpRequest.ContentLength;

                            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "OutDevice4EZSM::ImageUpload() - Ok (URL:" + strRequestUrl + ")");
                            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, string.Format("  CODE : {0} ({1})", response.Status.ToString(), response.Status.ToString("d")));
                            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "  HEADER : [" + response.GetResponseHeadersMessage() + "]");

                            return true;
                        }
                        else
                        {
                            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "OutDevice4EZSM::ImageUpload() - Fail !!! (URL:" + strRequestUrl + ")");
                            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, string.Format("  CODE : {0} ({1})", response.Status.ToString(), response.Status.ToString("d")));
                            CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "  HEADER : [" + response.GetResponseHeadersMessage() + "]");

                            string strResBody = response.GetResponseMessage();
                            if (!string.IsNullOrEmpty(strResBody))
                            {
                                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "  BODY : [" + strResBody + "]");
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "OutDevice4EZSM::ImageUpload() Exception !!! " + ex.Message);
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, ex.StackTrace);
                CCommonLog.outimagelog.FileOut();
            }

            return false;
        }

        /// <summary>
        /// Generic POST of a serialized request to &lt;server&gt;/ezsmapi/&lt;command&gt;, logging
        /// both bodies. The send result is not checked; the outcome is whatever parsing the
        /// response returns. Any exception gives false, with response left at its default.
        /// </summary>
        private bool nmpiRequest<T>(string command, uint nJobID, T request, out T response) where T : new()
        {
            response = default(T);

            try
            {
                // The command name follows EZSM_STR, so "startupload" gives
                // <server>/ezsmapi/startupload.
                string serverURL = m_ServerURL + EZSM_STR + command;

                byte[] outBuf;
                XmlAccess.XMLStruct2Mem<T>(request, out outBuf);

                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "OutDevice4EZSM::nmpiRequest() HTTP Request ----- ");
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "  URL : <" + serverURL + ">");
                string strOutBuf = XmlAccess.XMLMem2String(outBuf);
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "  BODY : [" + strOutBuf + "]");

                m_CnmpiHttpComm.OutDevice = this;
                m_CnmpiHttpComm.JobID = nJobID;

                m_CnmpiHttpComm.SendHttpRequest(serverURL, outBuf, HTTP_POST_STR);
                string strResponse = m_CnmpiHttpComm.GetHttpResponse();

                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "OutDevice4EZSM::nmpiRequest() HTTP Response ----- ");
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "  URL : <" + serverURL + ">");
                if (!string.IsNullOrEmpty(strResponse))
                {
                    CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.INFO, "  BODY : [" + strResponse + "]");
                }

                byte[] g_XMLReadBuf = XmlAccess.XMLString2Mem(strResponse);
                return XmlAccess.XMLMem2Struct(g_XMLReadBuf, out response);
            }
            catch (System.Exception ex)
            {
                CCommonLog.outimagelog.LogToMemory(ECommonLog.LOG_LEVEL.ERROR, "OutDevice4EZSM::nmpiRequest() Exception !!! " + ex.Message);
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, ex.StackTrace);
                CCommonLog.outimagelog.FileOut();
            }

            return false;
        }

        /// <summary>
        /// Reads a job's abort flag under m_lockObject. Returns false for unknown jobs.
        /// </summary>
        public bool IsAbortJob(uint nJobID)
        {
            lock (m_lockObject)
            {
                for (int i = 0; i < m_ListEZSMStartJob.Count; i++)
                {
                    if (nJobID == m_ListEZSMStartJob[i].m_StartJob.Job_ID)
                    {
                        return m_ListEZSMStartJob[i].m_AbortCalled;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Managed mirror of the Win32 NETRESOURCE structure: four integer fields followed by four
        /// strings, in native order and sequential layout. Because it is a class, it is marshalled
        /// by reference, as the pointer WNetAddConnection2 expects.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class NETRESOURCE
        {
            public eResourceScope dwScope;
            public eResourceType dwType;
            public eResourceDisplayType dwDisplayType;
            public eResourceUsage dwUsage;
            public string lpLocalName;
            public string lpRemoteName;
            public string lpComment;
            public string lpProvider;
        }

        /// <summary>
        /// Signature used to start the worker through BeginInvoke.
        /// </summary>
        private delegate void CreateOrderThread();

        /// <summary>
        /// Values mirror the Win32 RESOURCEDISPLAYTYPE constants; only GENERIC is used here.
        /// </summary>
        public enum eResourceDisplayType : int
        {
            RESOURCEDISPLAYTYPE_GENERIC = 0,
            RESOURCEDISPLAYTYPE_DOMAIN = 1,
            RESOURCEDISPLAYTYPE_SERVER = 2,
            RESOURCEDISPLAYTYPE_SHARE = 3,
            RESOURCEDISPLAYTYPE_FILE = 4,
            RESOURCEDISPLAYTYPE_GROUP = 5,
            RESOURCEDISPLAYTYPE_NETWORK = 6,
            RESOURCEDISPLAYTYPE_ROOT = 7,
            RESOURCEDISPLAYTYPE_SHAREADMIN = 8,
            RESOURCEDISPLAYTYPE_DIRECTORY = 9,
            RESOURCEDISPLAYTYPE_TREE = 10,
            RESOURCEDISPLAYTYPE_NDSCONTAINER = 11,
        }

        /// <summary>
        /// Win32 resource scopes; only GLOBALNET is used here.
        /// </summary>
        public enum eResourceScope : int
        {
            RESOURCE_CONNECTED = 1,
            RESOURCE_GLOBALNET = 2,
            RESOURCE_REMEMBERED = 3,
            RESOURCE_RECENT = 4,
            RESOURCE_CONTEXT = 5,
        }

        /// <summary>
        /// Win32 resource types; DISK is used for the share connection.
        /// </summary>
        public enum eResourceType : int
        {
            RESOURCETYPE_ANY = 0,
            RESOURCETYPE_DISK = 1,
            RESOURCETYPE_PRINT = 2,
            RESOURCETYPE_RESERVED = 3,
        }

        /// <summary>
        /// Win32 resource usage flags; only CONNECTABLE is used. ALL is 19, the sum of 1, 2 and 16.
        /// </summary>
        public enum eResourceUsage : int
        {
            RESOURCEUSAGE_CONNECTABLE = 1,
            RESOURCEUSAGE_CONTAINER = 2,
            RESOURCEUSAGE_NOLOCALDEVICE = 4,
            RESOURCEUSAGE_SIBLING = 8,
            RESOURCEUSAGE_ATTACHED = 16,
            RESOURCEUSAGE_ALL = 19,
        }

        /// <summary>
        /// Win32 error codes that WNetAddConnection2 may return. This class only compares the
        /// result against NO_ERROR and logs the raw number otherwise.
        /// </summary>
        public enum eReturnValue : int
        {
            NO_ERROR = 0,
            ERROR_ACCESS_DENIED = 5,
            ERROR_BAD_DEV_TYPE = 66,
            ERROR_BAD_NET_NAME = 67,
            ERROR_ALREADY_ASSIGNED = 85,
            ERROR_INVALID_PASSWORD = 86,
            ERROR_BUSY = 170,
            ERROR_INVALID_ADDRESS = 487,
            ERROR_BAD_DEVICE = 1200,
            ERROR_DEVICE_ALREADY_REMEMBERED = 1202,
            ERROR_NO_NET_OR_BAD_PATH = 1203,
            ERROR_BAD_PROVIDER = 1204,
            ERROR_CANNOT_OPEN_PROFILE = 1205,
            ERROR_BAD_PROFILE = 1206,
            ERROR_EXTENDED_ERROR = 1208,
            ERROR_NO_NETWORK = 1222,
            ERROR_CANCELLED = 1223,
        }
    }
}
