/*
 * Watches one or more order roots for "*.i" order folders, registers each new Command_order.XML as
 * a waiting order, and starts AcquireImage workers for those orders while handling cancel files
 * and workgroup sub-order events. The constructor resolves and watches the root, then runs
 * AsyncObserveFolder on a pool thread. FileSystemWatcher events, stopThread and EnqueueEvent each
 * release a semaphore of the same name to wake that loop. Each pass scans the roots, starts at
 * most one normal worker and handles at most one queued workgroup event. Workers report back
 * through EndAsyncCallback, which frees their slot; results and errors leave as events through the
 * ManageQueueBuffer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Runtime.Remoting.Messaging;

using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.DB.manageOrder;

using ZENROTIX.IPC;


namespace ZENROTIX.NHFplus
{
    public class ObserveFolder
    {
        /// <summary>
        /// Both semaphore fields open this one name, so where the system shares named semaphores
        /// they are one object. A Release from EnqueueEvent then also wakes the WaitOne in
        /// AsyncObserveFolder, and only the maximum of the first creation counts.
        /// </summary>
        private const string TALMEVEX_OBSERVE_FOLDER_SEMAPHORE_NAME = "semaphore_ObserveFolder";

        /// <summary>
        /// Guards m_ObserveFolderQue together with the Release that signals it, and is held for the
        /// whole of StartAcquireImageThread_WG.
        /// </summary>
        private readonly object m_QueueLockObject = new object();
        /// <summary>
        /// Sink for every event this class reports; it is also handed to each AcquireImage.
        /// </summary>
        private readonly ManageQueueBuffer m_queBuffer;

        /// <summary>
        /// Running normal AcquireImage workers. StartAcquireImageThread adds one only while the
        /// count is below NHF_plus.ThreNum, and EndAsyncCallback removes it by folder path.
        /// </summary>
        private readonly ArrayList m_acquireImageTH = new ArrayList();
        /// <summary>
        /// Running workgroup worker. It gets an entry only when empty, so it holds at most one, and
        /// its count tells the workgroup events whether a sub-order is in progress.
        /// </summary>
        private readonly ArrayList m_acquireImageTH_WG = new ArrayList();
        /// <summary>
        /// Orders registered from Command_order.XML and not yet handed to a worker; while it is
        /// non-empty the loop wakes at least every 3 seconds.
        /// </summary>
        private List<NHFPlusOrderList> m_waitOrderList = new List<NHFPlusOrderList>();
        /// <summary>
        /// Workgroup orders once started. Entries are removed only in the TmpCancel.xml branch, so
        /// IsWGThreadFolder puts a finished one back on the wait list.
        /// </summary>
        private List<NHFPlusOrderList> m_WGThreadList = new List<NHFPlusOrderList>();

        /// <summary>
        /// Order roots scanned on each pass; copied under m_lockObject and grown by
        /// ChangeFolderList.
        /// </summary>
        private readonly ArrayList m_FolderList = new ArrayList();
        /// <summary>
        /// Set by stopThread and checked once per pass of the observe loop.
        /// </summary>
        public bool m_EndFlag;

        /// <summary>
        /// Two watchers per root, added by addFileSystemWatcher and disposed when the loop ends.
        /// </summary>
        private readonly List<FileSystemWatcher> m_watcher = new List<FileSystemWatcher>();
        private readonly object m_lockObject = new object();
        /// <summary>
        /// Static, so a second instance's constructor replaces it for every instance.
        /// </summary>
        private static Semaphore m_observeSemaphore;
        /// <summary>
        /// Signature used to run AsyncObserveFolder through BeginInvoke.
        /// </summary>
        public delegate void DelegateAsync(object param1);
        /// <summary>
        /// Kept for FAD and CT orders at registration and passed by reference to every AcquireImage
        /// started afterwards.
        /// </summary>
        public List<NHFPlusFADOrderInfoList> m_FAD_Order_Info = new List<NHFPlusFADOrderInfoList>();

        /// <summary>
        /// Resolves the order root, checks that its drive exists and creates the root on a fixed
        /// drive. It then starts watching and launches the observe loop, handing acb to BeginInvoke
        /// as the completion callback.
        /// </summary>
        public ObserveFolder(ManageQueueBuffer QueueBuffer, AsyncCallback acb)
        {
            // Example: a keeping drive of "d:" with install path "C:\App" gives "D:\App\NHF_Plus".
            // Only the drive letter comes from config, and the rest of the path comes from the
            // install path. With no install path, a fixed sub-path chosen by system mode is
            // appended. KeepingDrive tells where the drive lies under Mono.
            string drive = CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_VImg_Keeping_Drive[0].ToUpper();
            // The bare configured drive is kept for the existence check, since drive is turned
            // into the full root path below.
            string driveType = drive;
            string strRootPath = CRegAcc.getInstallPath();
            if (strRootPath != String.Empty)
            {
                drive = KeepingDrive.PathOn(drive, strRootPath + "\\NHF_Plus");
            }
            else if (CRegAcc.System == SYSTEM_MODE.EPSON)
            {
                drive = KeepingDrive.PathOn(drive, "\\epson\\NHF_Plus");
            }
            else
            {
                drive = KeepingDrive.PathOn(drive, "\\talnoVex\\NHF_Plus");
            }

            // ﾄﾞﾗｲﾌﾞの存在ﾁｪｯｸ
            // driveType is the configured drive such as "D:". It must appear among the logical
            // drives as "D:\".
            bool boFindDriveType = KeepingDrive.Exists(driveType);
            if (boFindDriveType == false)
            {
                CCommonLog.aqulog.LogToMemory(0, "[ObserveFolde]ObserveFolder() : " + driveType + "ドライブが存在しない");
                CCommonLog.aqulog.FileOut();
                // Returning here leaves m_queBuffer null, adds no watcher or root and starts no
                // observe thread, so acb is never called.
                return;
            }

            // ｵﾌﾞｻﾞｰﾊﾞﾌｫﾙﾀﾞが置かれるﾄﾞﾗｲﾌﾞがﾛﾜ対応されているかﾁｪｯｸ
            // The order folder is created only on a fixed drive. On other drive types,
            // addFileSystemWatcher still runs but watches nothing unless the folder already exists.
            string driveSelection = CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_VImg_Keeping_Drive[0] + Path.DirectorySeparatorChar;
            bool boKeepingDrive = KeepingDrive.IsFixed(driveSelection);

            // ofﾌｫﾙﾀﾞ作成
            if (boKeepingDrive == true)
            {
                try
                {
                    // An existing folder is left as is. A creation failure is only logged and
                    // setup goes on; addFileSystemWatcher then skips the still-missing folder.
                    if (!Directory.Exists(drive))
                    {
                        Directory.CreateDirectory(drive);
                    }
                }
                catch (Exception ex)
                {
                    CCommonLog.aqulog.LogToMemory(
                        0,
                        "ObserveFolder()" + ex.Message + " : " + ex.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.aqulog, ex.StackTrace);
                }
            }

            m_queBuffer = QueueBuffer;

            // Starts at zero, so the loop blocks until a watcher event, stopThread or a Release on
            // this name.
            m_observeSemaphore = new Semaphore(0, 500, TALMEVEX_OBSERVE_FOLDER_SEMAPHORE_NAME);

            // The root is watched only if it exists now; it joins the scan list either way.
            addFileSystemWatcher(drive);
            m_FolderList.Add(drive);

            // BeginInvoke runs the observe loop on a pool thread. acb is called when
            // AsyncObserveFolder returns, after shutdown has drained the workers.
            DelegateAsync a = new DelegateAsync(AsyncObserveFolder);
            AsyncCallback b = acb;
            a.BeginInvoke(null, b, null);
        }

        /// <summary>
        /// Workgroup events fed by EnqueueEvent and consumed one per pass by
        /// StartAcquireImageThread_WG; static, so shared by all instances.
        /// </summary>
        private static Queue<object> m_ObserveFolderQue = new Queue<object>();
        private static Semaphore m_ObserveFolderSemaphore = new Semaphore(0, 3000, TALMEVEX_OBSERVE_FOLDER_SEMAPHORE_NAME);

        /// <summary>
        /// Picks one waiting order and starts a worker for it. With procFlg true it takes the first
        /// order that is not WORKGROUP_REfER and has no Cancel.xml. It starts that order only once
        /// a "*.r" subfolder exists and a slot under ThreNum is free; otherwise the order stays for
        /// a later pass. With procFlg false it takes the order with Order_ID, waits for its "*.r"
        /// subfolder and starts it as the single workgroup worker. A vanished folder is reported
        /// and dropped.
        /// </summary>
        private void StartAcquireImageThread(bool procFlg, string Order_ID)
        {
            int idx = -1;

            // 作動チェック
            if (procFlg == true)
            {
                for (int i = 0; i < m_waitOrderList.Count; i++)
                {
                    if (m_waitOrderList[i].Order_Register_Kind != (uint)NHF_Plus_Enum.Order_Register_Kind.WORKGROUP_REfER &&
                        !File.Exists(m_waitOrderList[i].CurFolder + Path.DirectorySeparatorChar + "Cancel.xml"))
                    {
                        idx = i;
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < m_waitOrderList.Count; i++)
                {
                    if (m_waitOrderList[i].Order_ID == Order_ID &&
                        !File.Exists(m_waitOrderList[i].CurFolder + Path.DirectorySeparatorChar + "Cancel.xml"))
                    {
                        idx = i;
                        break;
                    }
                }
            }

            // 起動開始
            if (idx >= 0)
            {
                if (Directory.Exists(m_waitOrderList[idx].CurFolder))
                {
                    if (procFlg == true)
                    {
                        // No "*.r" subfolder yet means the image data is not there; the order
                        // stays in the list and is tried again on the next pass.
                        if (Directory.GetDirectories(m_waitOrderList[idx].CurFolder, "*.r").Length > 0)
                        {
                            lock (m_acquireImageTH)
                            {
                                if (m_acquireImageTH.Count < CCommonCtrlConfig.contConfig.NHF_plus.ThreNum)
                                {
                                    m_acquireImageTH.Add(new AcquireImage(m_queBuffer, m_waitOrderList[idx], new AsyncCallback(EndAsyncCallback), m_FAD_Order_Info));
                                    // The order leaves the wait list only after its worker is in
                                    // m_acquireImageTH, so IsRegistForder keeps seeing the folder
                                    // and the scan does not register it twice.
                                    m_waitOrderList.RemoveAt(idx);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Polls once a second. j passes 1000 after 1000 sleeps, so the wait gives
                        // up after about 1000 seconds, and the worker is then started even without
                        // a "*.r" subfolder.
                        uint j = 0;
                        while (true)
                        {
                            if (Directory.GetDirectories(m_waitOrderList[idx].CurFolder, "*.r").Length > 0)
                            {
                                break;
                            }

                            if (File.Exists(m_waitOrderList[idx].CurFolder + Path.DirectorySeparatorChar + "CancelReq.xml"))
                            {
                                NHF_Plus_Cancel cancel;
                                XmlAccess.XMLFile2Struct<NHF_Plus_Cancel>(m_waitOrderList[idx].CurFolder + Path.DirectorySeparatorChar + "CancelReq.xml", out cancel);

                                // A CANCEL_NOTICE ends the wait with no worker started and the
                                // order left waiting. Any other kind loops again at once, without
                                // counting or sleeping, until the "*.r" folder appears or the
                                // request file changes. A request with no kind is logged and also
                                // ends the wait.
                                if (cancel.m_VInpCancel_Kind.Count > 0)
                                {
                                    // 画像転送中断
                                    if (cancel.m_VInpCancel_Kind[0] != (uint)NHF_Plus_Enum.Inp_Cancel_Kind.CANCEL_NOTICE)
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        return;
                                    }
                                }
                                else
                                {
                                    CCommonLog.aqulog.LogToMemory(1, string.Format("[ObserveFolde]Not InpCancel_Kindタグが存在しない"));
                                    return;
                                }
                            }

                            j++;
                            if (j > 1000)
                            {
                                break;
                            }
                            Thread.Sleep(1000);
                        }

                        // While a workgroup worker is already running, the order stays on the wait
                        // list untouched.
                        lock (m_acquireImageTH_WG)
                        {
                            if (m_acquireImageTH_WG.Count == 0)
                            {
                                m_acquireImageTH_WG.Add(new AcquireImage(m_queBuffer, m_waitOrderList[idx], new AsyncCallback(EndAsyncCallback), m_FAD_Order_Info));
                                // Recorded in m_WGThreadList so IsWGThreadFolder keeps treating
                                // the folder as known after its worker ends.
                                m_WGThreadList.Add(m_waitOrderList[idx]);
                                m_waitOrderList.RemoveAt(idx);
                            }
                        }
                    }
                }
                else
                {
                    // The folder is gone: an ObserveNotExists event carries the order and path,
                    // and the order is dropped so it is not retried.
                    CCommonLog.aqulog.LogToMemory(1, string.Format("[ObserveFolde]Not Exists:{0}", m_waitOrderList[idx].CurFolder));
                    EventMessagePathOrderID mesEvent2 = new EventMessagePathOrderID();
                    mesEvent2.MessageID = EvtMsg.MsgPrinting_ObserveNotExists;
                    mesEvent2.Order_ID = m_waitOrderList[idx].Order_ID;
                    mesEvent2.Path = m_waitOrderList[idx].CurFolder;
                    m_queBuffer.EnqueueEvent(mesEvent2);

                    m_waitOrderList.RemoveAt(idx);
                }
            }
        }

        /// <summary>
        /// Queues a workgroup event for the observe thread and releases the semaphore once per
        /// event. Returns false when either step throws; if only the Release fails, the event is
        /// already queued and is still handled on a later pass.
        /// </summary>
        public bool EnqueueEvent(object evt)
        {
            bool result = true;
            lock (m_QueueLockObject)
            {
                try
                {
                    m_ObserveFolderQue.Enqueue(evt);
                    m_ObserveFolderSemaphore.Release(1);
                }
                catch (Exception ex)
                {
                    CCommonLog.opeLog.LogToMemory(
                        0,
                        "[ObserveFolde]EnqueueEvent() Exception : " + ex.Message + " : " + ex.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Scans every "*.i" folder under each root once per pass. Folders with Cancel.xml or
        /// Cancel_I.xml are skipped. A cancel request is answered with Cancel.xml only once the
        /// folder has no subfolders left, and a TmpCancel.xml on a waiting workgroup order is
        /// renamed to Cancel.xml. Any other unregistered folder holding Command_order.XML is saved
        /// through mod, added to the wait list and announced with new-order and heat-up events.
        /// </summary>
        private void CheckCommandOrderXml(manageOrderData mod)
        {
            List<string> Folderlist = new List<string>();

            // Copying under the lock lets ChangeFolderList add roots while the slower scan below
            // runs.
            lock (m_lockObject)
            {
                try
                {
                    for (int i = 0; i < m_FolderList.Count; i++)
                    {
                        Folderlist.Add((string)m_FolderList[i]);
                    }
                }
                catch (Exception ex)
                {
                    CCommonLog.aqulog.LogToMemory(0, string.Format("Exception : {0} : {1}", ex.Message, ex.GetType().ToString()));
                    CCommonLog.putLogStackTrace(CCommonLog.aqulog, ex.StackTrace);
                }
            }

            for (int j = 0; j < Folderlist.Count; j++)
            {
                ArrayList secondLayerFolders = GetSubFoldersList(Folderlist[j]);

                foreach (string curFolder in secondLayerFolders)
                {
                    string strCode = string.Copy(curFolder);

                    // 処理中
                    if (File.Exists(strCode + Path.DirectorySeparatorChar + "Cancel.xml") ||
                        File.Exists(strCode + Path.DirectorySeparatorChar + "Cancel_I.xml"))
                    {
                        continue;
                    }
                    // 中断要求（cancleReq.xmlがあり、下層のフォルダが無くなった時）
                    else if (File.Exists(strCode + Path.DirectorySeparatorChar + "CancelReq.xml") ||
                             File.Exists(strCode + Path.DirectorySeparatorChar + "CancelReq_I.xml"))
                    {
                        // While subfolders remain, nothing is written and the branch falls through
                        // to the registration test below.
                        DirectoryInfo dInfo = new DirectoryInfo(strCode);
                        DirectoryInfo[] subDirectoryTopList = dInfo.GetDirectories();

                        // キャンセル(強制中断)対象ファイルが置かれている時は移動させない
                        string cancelFile = strCode + Path.DirectorySeparatorChar + "Cancel.xml";
                        {
                            if (File.Exists(cancelFile))
                            {
                                continue;
                            }
                            else if (subDirectoryTopList.Length == 0)
                            {
                                // ===== input -> controller MessageCode:0x0010 =====
                                if (File.Exists(strCode + Path.DirectorySeparatorChar + "CancelReq.xml") &&
                                    File.Exists(strCode + Path.DirectorySeparatorChar + ConstNHFPlus.DemTrigFileName))
                                {
                                    // ====== CancelReq.xml Acc ======
                                    NHF_Plus_Cancel cReq;
                                    XmlAccess.XMLFile2Struct<NHF_Plus_Cancel>(
                                        strCode + Path.DirectorySeparatorChar + "CancelReq.xml", out cReq);

                                    // ====== command_order.xml Acc ======
                                    NHF_Plus_Order_Info cOrderOrg;
                                    XmlAccess.XMLFile2Struct<NHF_Plus_Order_Info>(
                                        strCode + Path.DirectorySeparatorChar + ConstNHFPlus.DemTrigFileName, out cOrderOrg);

                                    if (cReq.m_VInpCancel_Kind.Count > 0)
                                    {
                                        if (cReq.m_VInpCancel_Kind[0] == (uint)NHF_Plus_Enum.Inp_Cancel_Kind.CANCEL_NOTICE)
                                        {
                                            // ==== キャンセルイベント(INPUTCON) ====
                                            MessageOrderCancelReq_I(cOrderOrg.m_FOrder_ID, strCode, CancelType.BY_APPLICATION);
                                        }
                                    }
                                    else
                                    {
                                        CCommonLog.aqulog.LogToMemory(1, string.Format("[ObserveFolde]Not InpCancel_Kindタグが存在しない"));
                                        MessageOrderCancelReq_I(cOrderOrg.m_FOrder_ID, strCode, CancelType.BY_APPLICATION);
                                    }
                                }

                                // Cancel.xml 作成
                                NHF_Plus_Cancel cancel = new NHF_Plus_Cancel();
                                cancel.m_FCancel_Kind = (int)NHF_Plus_Enum.Cancel_Kind.FORCIBLY_INTERRUPT_FOLDERDELETE;
                                cancel.m_FDelete_Folder = (uint)NHF_Plus_Enum.Folder_Delete_Flag.ON;
                                cancel.m_FVersion = (uint)NHF_Plus_Enum.Cancel_Version_Flag.V_1_0;

                                CCommonLog.aqulog.LogToMemory(3, "AsyncObserveFolder() : " + cancelFile + "を置いた");

                                // ===== Cancel.xml Acc ======
                                XmlAccess.XMLStruct2File<NHF_Plus_Cancel>(cancel, cancelFile);
                                continue;
                            }
                        }
                    }
                    // set TmpCancel.xml to Cancel.xml
                    else if (File.Exists(strCode + Path.DirectorySeparatorChar + "TmpCancel.xml"))
                    {
                        // Only a waiting WORKGROUP_REfER order in this folder matches; without
                        // one, the folder goes on to the registration test.
                        bool IsMachedCurFolder = false;

                        for (int i = 0; i < m_waitOrderList.Count; i++)
                        {
                            if (m_waitOrderList[i].CurFolder == strCode &&
                                m_waitOrderList[i].Order_Register_Kind == (uint)NHF_Plus_Enum.Order_Register_Kind.WORKGROUP_REfER)
                            {
                                // May block the observe thread: the rename is retried for about 5
                                // seconds, and the folder's deletion is then awaited for about 11
                                // more.
                                setCancelXml(strCode, m_waitOrderList[i].Order_No_Disp);

                                // Dropping the started entry means IsWGThreadFolder no longer
                                // brings this order back after the cancel.
                                for (int j2 = 0; j2 < m_WGThreadList.Count; j2++)
                                {
                                    if (m_WGThreadList[j2].CurFolder == strCode)
                                    {
                                        m_WGThreadList.RemoveAt(j2);
                                        break;
                                    }
                                }

                                m_waitOrderList.RemoveAt(i);
                                IsMachedCurFolder = true;

                                break;
                            }
                        }

                        if (IsMachedCurFolder == true)
                        {
                            continue;
                        }
                    }

                    // ===== exist subfolder pxxxx test =====
                    if (!IsRegistForder(curFolder) &&
                        !IsWGThreadFolder(curFolder))
                    {
                        try
                        {
                            // command_order.xml が置かれ、CGControler受付プロセスが終了した順番に処理
                            if (File.Exists(curFolder + Path.DirectorySeparatorChar + "Command_order.XML"))
                            {
                                commandOrderXmlData orderXmlData;
                                PrintCH_Settings printChData;

                                // ==== command_order.xml Acc ====
                                CONFIGXML configOut = null;
                                string OrderID = mod.saveCommandOrder(curFolder + Path.DirectorySeparatorChar + "Command_order.XML", out orderXmlData, out printChData, out configOut);

                                // A non-simulator printer throws a plain Exception after
                                // saveCommandOrder has already run. The catch below logs it and
                                // rethrows, which ends the observe loop with an error display.
                                if (DisplaySoft.CheckSimPrinterNG(printChData))
                                {
                                    CCommonLog.aqulog.LogToMemory(3, string.Format("non Simulater printer"));
                                    throw new Exception();
                                }

                                // 待機リストに登録
                                m_waitOrderList.Add(new NHFPlusOrderList(curFolder, OrderID, orderXmlData.Order_No_Disp, printChData, configOut,
                                                    orderXmlData.Order_Register_Kind, orderXmlData.Order_Operation));

                                CCommonLog.aqulog.LogToMemory(3, string.Format("[ObserveFolde][{0}]画像取得スレッド起動待ちリストに追加 : フォルダ = {1} : OrderID = {2} : 待ち数 = {3}",
                                                                              orderXmlData.Order_No_Disp, curFolder, OrderID, m_waitOrderList.Count));

                                sendCommandOrderXmlData(OrderID,
                                                        curFolder,
                                                        orderXmlData,
                                                        printChData);

                                //【FAD/CTオーダ情報保持指示】
                                if ((printChData.m_FInput_Media_Type.m_FInput_Media_CHSID == (uint)NHF_Plus_Enum.CHSID.FAD) ||
                                    (printChData.m_FInput_Media_Type.m_FInput_Media_CHSID == (uint)NHF_Plus_Enum.CHSID.CT))
                                {
                                    // Shared with every AcquireImage started after this point
                                    // through m_FAD_Order_Info.
                                    m_FAD_Order_Info.Add(new NHFPlusFADOrderInfoList(orderXmlData));
                                }

                                // 注文情報受取り通知送信
                                SendWholeStateMessage(EvtMsg.MsgNHF_Plus_Heatup_Printer_Query, OrderID);
                            }
                        }
                        catch (DirectoryNotFoundException ex)
                        {
                            CCommonLog.aqulog.LogToMemory(0, string.Format("[ObserveFolde]サブフォルダーが入力コントローラ等で削除されました : {0} : {1}", curFolder, ex.Message));
                            CCommonLog.putLogStackTrace(CCommonLog.aqulog, ex.StackTrace);
                        }
                        catch (Exception ex)
                        {
                            CCommonLog.aqulog.LogToMemory(0, string.Format("[ObserveFolde]サブサブフォルダ(*.i/*.r)を取得 exception : {0}", ex.Message));
                            CCommonLog.putLogStackTrace(CCommonLog.aqulog, ex.StackTrace);
                            // Leaves CheckCommandOrderXml. AsyncObserveFolder carries on only for
                            // IOException or UnauthorizedAccessException and ends its loop for any
                            // other type.
                            throw;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Reason carries the CancelType as a number: BY_APPLICATION is 0.
        /// </summary>
        private void MessageOrderCancelReq_I(string Order_ID, string folder, CancelType ct)
        {
            // The event's path points at CancelReq.xml in the order folder, not at the folder
            // itself.
            string cancelReq = folder + Path.DirectorySeparatorChar + "CancelReq.xml";

            EventMessagePathReason m;
            m = new EventMessagePathReason();
            m.MessageID = EvtMsg.MsgNHF_Plus_InputCon_Cancel_Notice;
            m.Order_ID = Order_ID;
            m.Path = string.Copy(cancelReq);
            m.Reason = (uint)ct;

            m_queBuffer.EnqueueEvent(m);
        }

        /// <summary>
        /// True when the folder belongs to a started workgroup order. As a side effect it re-adds
        /// that order to the wait list if missing, so a workgroup order whose worker has ended
        /// waits again for the next workgroup event. StartAcquireImageThread(true) skips such
        /// entries.
        /// </summary>
        private bool IsWGThreadFolder(string curFolder)
        {
            for (int i = 0; i < m_WGThreadList.Count; i++)
            {
                if (m_WGThreadList[i].CurFolder == curFolder)
                {
                    bool ExistsFolder = false;
                    for (int j = 0; j < m_waitOrderList.Count; j++)
                    {
                        if (m_WGThreadList[i].CurFolder == m_waitOrderList[j].CurFolder)
                        {
                            ExistsFolder = true;
                            break;
                        }
                    }

                    if (ExistsFolder == false)
                    {
                        m_waitOrderList.Add(m_WGThreadList[i]);
                    }

                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Sends one message over IPC with retries. A failed BeginMessageSend or
        /// SendMessageController counts as one try, with 500 ms between tries. The fourth failure
        /// returns false, so there are at most four attempts and about 1.5 seconds of sleep.
        /// Success returns true whatever EndMessageSend reports.
        /// </summary>
        private bool sendIpcMessage(byte[] sendData, uint messageID, string sendIpcName)
        {
            CTalmevexIpcClient talmevexClient = new CTalmevexIpcClient();
            eTalmevexIpcResult res;

            int tryCount = 0;

            while (true)
            {
                // IPCメッセージ送信開始
                res = talmevexClient.BeginMessageSend(sendIpcName, false, 6);

                if (res == eTalmevexIpcResult.ER_IPC_OK)
                {
                    // メッセージ送信
                    res = talmevexClient.SendMessageController(messageID, (ushort)sendData.Length, sendData, null);

                    if (res == eTalmevexIpcResult.ER_IPC_OK)
                    {
                        // IPCメッセージ送信終了
                        res = talmevexClient.EndMessageSend();

                        // エラー等はイベントメッセージが上がってくる
                        CCommonLog.aqulog.LogToMemory(2, "[ObserveFolde]sendIpcMessage() : res = " + res.ToString() +
                                                         " : sendData.Length=" + sendData.Length.ToString() +
                                                         " : messageID=0x" + messageID.ToString("X") +
                                                         " : sendIpcName=" + sendIpcName.ToString());

                        return true;
                    }
                    else
                    {
                        tryCount++;

                        if (tryCount > 3)
                        {
                            CCommonLog.aqulog.LogToMemory(0, "[ObserveFolde]sendIpcMessage()_1 : res = " + res.ToString() +
                                                             " : sendData.Length=" + sendData.Length.ToString() +
                                                             " : messageID=0x" + messageID.ToString("X") +
                                                             " : sendIpcName=" + sendIpcName.ToString());

                            return false;
                        }

                        Thread.Sleep(500);
                    }
                }
                else
                {
                    tryCount++;

                    if (tryCount > 3)
                    {
                        CCommonLog.aqulog.LogToMemory(0, "[ObserveFolde]sendIpcMessage(" + tryCount.ToString() +
                                                         ")_2 : res = " + res.ToString() +
                                                         " : sendData.Length=" + sendData.Length.ToString() +
                                                         " : messageID=0x" + messageID.ToString("X") +
                                                         " : sendIpcName=" + sendIpcName.ToString());

                        return false;
                    }

                    Thread.Sleep(500);
                }
            }
        }


        /// <summary>
        /// Handles at most one queued workgroup event per call, choosing by whether a workgroup
        /// worker runs. ApplyNextSubOrder and ReferCardExchangeEnd either go to the image side as a
        /// 0x3230 request (EXEC with no worker, WAIT with one) or are passed back as events. A busy
        /// response starts the waiting workgroup order, and a cancel aborts the running worker.
        /// Other message IDs are dequeued and dropped.
        /// </summary>
        private void StartAcquireImageThread_WG()
        {
            // The lock is held through the whole handling, including a busy response's wait for
            // "*.r" in StartAcquireImageThread, so EnqueueEvent callers block until it ends.
            lock (m_QueueLockObject)
            {
                try
                {
                    if (m_ObserveFolderQue.Count > 0)
                    {
                        object evt = m_ObserveFolderQue.Dequeue();
                        // A queued object of another type throws here; the catch logs it and the
                        // event is lost.
                        NhfPlusEventMessage mes = (NhfPlusEventMessage)evt;

                        CCommonLog.aqulog.LogToMemory(2,
                                                      string.Format("[ObserveFolde]フォーマット変換処理 MessageID={0} : Order_ID={1}", mes.MessageID, mes.Order_ID));

                        // ===== WG連携からMessageWGApplyNextSubOrder通知を受信 =====
                        if (mes.MessageID == eNhfPlusMessage.WGApplyNextSubOrder)
                        {
                            // AcquireImageにReferCardExchangeEnd待ちがない場合
                            if (m_acquireImageTH_WG.Count == 0)
                            {
                                // ==== Send_Message_AcquireImage_3230_000(0) ==== Execution
                                mes = send3230(mes, (uint)NHF_Plus_Enum.Request.EXEC);
                            }
                            else
                            {
                                // ==== Send_Message_ApplyNextSubOrder_Req(15147) ====
                                EventMessageOrderID m;
                                m = new EventMessageOrderID();
                                m.MessageID = EvtMsg.MsgNHF_Plus_WG_ApplyNextSubOrder_Req;
                                m.Order_ID = mes.Order_ID;

                                m_queBuffer.EnqueueEvent(m);
                            }
                        }
                        else if (mes.MessageID == eNhfPlusMessage.WGReferCardExchangeEnd)
                        {
                            // AcquireImageにReferCardExchangeEnd待ちがある場合
                            if (m_acquireImageTH_WG.Count > 0)
                            {
                                // ==== Send_Message_AcquireImage_3230_000(1) ==== Waiting for Because SubOrder reading
                                mes = send3230(mes, (uint)NHF_Plus_Enum.Request.WAIT);
                            }
                            else
                            {
                                // ==== Send_Message_ApplyNextSubOrder_Req(15148) ====
                                EventMessageOrderID m;
                                m = new EventMessageOrderID();
                                m.MessageID = EvtMsg.MsgNHF_Plus_WG_WG_ReferCardExchange_End;
                                m.Order_ID = mes.Order_ID;

                                m_queBuffer.EnqueueEvent(m);
                            }
                        }
                        else if (mes.MessageID == eNhfPlusMessage.ApplyNextSubOrderBusyResponse)
                        {
                            if (m_acquireImageTH_WG.Count == 0)
                            {
                                // ==== AcquireImageにReferCardExchangeEnd待ちがない場合 ==== Send_Message_AcquireImage_3230_000(0) Execution
                                StartAcquireImageThread(false, mes.Order_ID);
                            }
                        }
                        else if (mes.MessageID == eNhfPlusMessage.WGCancelOrder)
                        {
                            // There is at most one workgroup worker, so aborting the first stops
                            // the sub-order in progress.
                            if (m_acquireImageTH_WG.Count > 0)
                            {
                                // SubOrder読み取り中断(に相当するもの)
                                AcquireImage acImage = (AcquireImage)m_acquireImageTH_WG[0];
                                acImage.Abort();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    CCommonLog.opeLog.LogToMemory(0, string.Format("StartAcquireImageThread_WG() Exception : {0} : {1}", ex.Message, ex.GetType().ToString()));
                    CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Builds an IPC_3230 request for the event's Order_ID and Request, serialises it to XML
        /// bytes, appends one zero byte and sends it to the CH1 module. The send result is not
        /// checked, and mes comes back unchanged.
        /// </summary>
        private NhfPlusEventMessage send3230(NhfPlusEventMessage mes, uint Request)
        {
            IPC_3230 IPCData = new IPC_3230();

            // ===== header =====
            IPCData.m_FIPC_Header.m_FMessageID = "0x3230";

            // ===== body =====
            IPCData.m_FIPC_Body_3230.m_FTalmevexXMLVersion = (uint)NHF_Plus_Enum.Talmevex_Xml_Version.V_2_6;
            IPCData.m_FIPC_Body_3230.m_FOrder_ID = mes.Order_ID;
            IPCData.m_FIPC_Body_3230.m_FRequest = Request;

            // Structureの内容をbyte配列に格納する。
            byte[] bufData;
            XmlAccess.XMLStruct2Mem<IPC_3230>(IPCData, out bufData);

            // IPCヘッダは最後にNULLがないとだめ？
            byte[] memDataNull = new byte[bufData.Length + 1];
            Buffer.BlockCopy(bufData, 0, memDataNull, 0, bufData.Length);
            memDataNull[bufData.Length] = 0;

            // 画像取得スレッド起動メッセージ(0x3230)送信
            sendIpcMessage(memDataNull,
                           (uint)ZENROTIX.Controller.Common.IPC.CommonMessageInfo.MessageId.ACQUIRE_IMAGE_INFO,
                           CRegAcc.getIpcName(eRegAcc_MODULE.CH1));

            return mes;
        }

        /// <summary>
        /// Renames TmpCancel.xml to Cancel.xml, retrying on IOException every 500 ms, and logs and
        /// rethrows the eleventh failure. FileNotFoundException is an IOException, so a missing
        /// source file is retried too. After the rename it waits for the folder to be deleted.
        /// </summary>
        private void setCancelXml(string CurFolder, string Order_No_Disp)
        {
            int err_counter = 0;

            while (true)
            {
                try
                {
                    File.Move(CurFolder + Path.DirectorySeparatorChar + "TmpCancel.xml",
                              CurFolder + Path.DirectorySeparatorChar + "Cancel.xml");
                }
                catch (IOException ex)
                {
                    err_counter++;

                    if (err_counter > 10)
                    {
                        CCommonLog.aqulog.LogToMemory(2,
                            "setCancelXml() Exception : " + ex.Message + " : " + ex.GetType().ToString() + " : " + CurFolder + Path.DirectorySeparatorChar + "Cancel.xml");
                        CCommonLog.putLogStackTrace(CCommonLog.aqulog, ex.StackTrace);

                        // Propagates out of CheckCommandOrderXml as an IOException; the observe
                        // loop logs it and goes on, leaving both wait lists as they were.
                        throw;
                    }

                    Thread.Sleep(500);
                    continue;
                }
                break;
            }
            
            CCommonLog.aqulog.LogToMemory(3, 
                string.Format("[ObserveFolde][{1}]コントローラメインによるキャンセル(強制中断)(Cancel.xml):{0}", CurFolder + Path.DirectorySeparatorChar + "Cancel.xml", Order_No_Disp));

            checkDeleteNHFPlsuFolder(CurFolder, Order_No_Disp);
        }

        /// <summary>
        /// Waits for path to disappear, checking once a second. Checks run with count 0 to 11, so
        /// it gives up after 11 sleeps, about 11 seconds. It only logs the outcome, and the caller
        /// goes on either way.
        /// </summary>
        private void checkDeleteNHFPlsuFolder(string path, string Order_No_Disp)
        {
            int count = 0;

            while (true)
            {
                if (!(Directory.Exists(path)))
                {
                    CCommonLog.aqulog.LogToMemory(2, string.Format("[ObserveFolde][{1}]checkDeleteNHFPlsuFolder({0}) : フォルダーが削除された", path, Order_No_Disp));
                    break;
                }

                if (count > 10)
                {
                    CCommonLog.aqulog.LogToMemory(2, string.Format("[ObserveFolde][{1}]checkDeleteNHFPlsuFolder({0}) : フォルダーが削除されなかった(タイムアウト)", path, Order_No_Disp));
                    break;
                }

                count++;
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Only the heat-up printer query produces an event; any other message is ignored.
        /// </summary>
        private void SendWholeStateMessage(EvtMsg EventMessage, string OrderID)
        {
            switch (EventMessage)
            {
                case EvtMsg.MsgNHF_Plus_Heatup_Printer_Query:
                    EventMessageFASHeatupPrinter mesEvent = new EventMessageFASHeatupPrinter(OrderID);
                    m_queBuffer.EnqueueEvent(mesEvent);

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Copies the registered order's data into a NewOrderReceived event whose Path is the
        /// Command_order.XML file.
        /// </summary>
        private void sendCommandOrderXmlData(string OrderID, string curFolder, commandOrderXmlData orderXmlData, PrintCH_Settings printChData)
        {
            EventMessagePathOrderID mesEvent;
            mesEvent = new EventMessagePathOrderID();
            mesEvent.MessageID = EvtMsg.MsgNHF_Plus_NewOrderReceived;
            mesEvent.Path = curFolder + Path.DirectorySeparatorChar + "Command_order.XML";
            mesEvent.Order_ID = string.Copy(OrderID);

            mesEvent.Order_No_Disp = orderXmlData.Order_No_Disp;
            mesEvent.Src_Host_Name = orderXmlData.Src_Host_Name;
            mesEvent.Name = orderXmlData.CustomerName;
            mesEvent.PrintChNo = orderXmlData.PrintChNo;

            mesEvent.Printtype = orderXmlData.Printtype;
            mesEvent.PriceSystem = orderXmlData.PriceSystem;
            mesEvent.OutMediaSW = orderXmlData.OutMediaSW;
            mesEvent.OutPrintSW = orderXmlData.OutPrintSW;
            mesEvent.OutIndexSW = orderXmlData.OutIndexSW;
            mesEvent.OutMediaServiceName = orderXmlData.OutMediaServiceName;
            mesEvent.OcPriorityType = orderXmlData.OcPriorityType;

            mesEvent.OutMediaRept = orderXmlData.OutMediaRept;
            mesEvent.OutMediaLaunch = orderXmlData.OutMediaLaunch;
            mesEvent.NHF_Plus_Folder = curFolder;
            mesEvent.Order_Operation = orderXmlData.Order_Operation;
            mesEvent.Order_Memory = orderXmlData.Order_Memory;

            mesEvent.EzLabOutMediaSW = orderXmlData.EzLabOutMediaSW;
            mesEvent.EzLabOutPrintSW = orderXmlData.EzLabOutPrintSW;

            mesEvent.commandOrderXmlPath = orderXmlData.commandOrderXmlPath;

            mesEvent.WGOrderType = orderXmlData.WGOrderType;
            mesEvent.WGFilmType = orderXmlData.WGFilmType;
            mesEvent.WGSubOrderNumber = orderXmlData.WGSubOrderNumber;
            mesEvent.WGTotalSubOrderNumber = orderXmlData.WGTotalSubOrderNumber;
            mesEvent.WGOrderRefID = orderXmlData.WGOrderRefID;

            // Overwrites the PrintChNo taken from orderXmlData above, so the print-channel
            // settings decide the value.
            mesEvent.PrintChNo = printChData.m_FPrintChNo;
            mesEvent.PrintMenuNo = new List<int>();
            // Only the first print menu number is carried; with none, the list goes out empty.
            if (orderXmlData.PrintMenuNo.Count > 0)
            {
                mesEvent.PrintMenuNo.Add(orderXmlData.PrintMenuNo[0]);
            }
            mesEvent.Order_Register_Kind = orderXmlData.Order_Register_Kind;
            mesEvent.OutCTMediaSW = orderXmlData.OutCTMediaSW;
            mesEvent.IsDuplexPrinting = orderXmlData.IsDuplexPrinting;
            mesEvent.Sorting = orderXmlData.Sorting;
            mesEvent.Distribution_Unit = orderXmlData.Distribution_Unit;
            mesEvent.m_strRefIdDisp = orderXmlData.m_strRefIdDisp;
            mesEvent.WGISOImagePath = orderXmlData.ISODVDImagePath;
            mesEvent.WGJudgeMode = orderXmlData.WGJudgeMode;
            mesEvent.IsPhotoBookCorrectOrder = orderXmlData.IsPhotoBookCorrectOrder;//フォトブック補正要求
            mesEvent.CT_Order_Folder = orderXmlData.CT_Order_Folder;
            mesEvent.CT_Order_Info_INI_Path = orderXmlData.CT_Order_Info_INI_Path;
            mesEvent.SorterNum = orderXmlData.SorterNum;
            mesEvent.SortPrintTray = orderXmlData.SortPrintTray;

            m_queBuffer.EnqueueEvent(mesEvent);
        }

        /// <summary>
        /// Observe loop run on the thread started by the constructor. Each pass waits on the
        /// semaphore, scans the roots, starts a normal worker and handles one workgroup event. The
        /// loop ends on m_EndFlag or an unexpected exception. Either way it then aborts all
        /// workers, waits for EndAsyncCallback to empty both lists, disposes the watchers and
        /// closes the database.
        /// </summary>
        public void AsyncObserveFolder(object param1)
        {

            if (Thread.CurrentThread.Name == null)
            {
                Thread.CurrentThread.Name = "ObserveFolder";
            }

            // One manageOrderData serves every registration for this thread's whole life and is
            // closed at the end.
            manageOrderData MOD = new manageOrderData();
            CCommonLog.aqulog.LogToMemory(3, "[ObserveFolde]========== フォルダー監視スレッド開始 ==========");

            try
            {
                while (!m_EndFlag)
                {
                    try
                    {
                        try
                        {
                            // ==== 新規オーダフォルダ待ちリストあり ====
                            if (m_waitOrderList.Count > 0)
                            {
                                // With orders waiting, the 3-second timeout retries them even
                                // without file events, since a worker's end releases nothing.
                                m_observeSemaphore.WaitOne(3 * 1000, false);
                            }
                            // ==== 新規オーダフォルダ待ちなし ====
                            else
                            {
                                // Nothing waits, so the thread sleeps until a watcher event,
                                // stopThread or a Release on the same name.
                                m_observeSemaphore.WaitOne();
                            }
                        }
                        catch (Exception ex)
                        {
                            CCommonLog.aqulog.LogToMemory(0, string.Format("Exception : {0} : {1}", ex.Message, ex.GetType().ToString()));
                            CCommonLog.putLogStackTrace(CCommonLog.aqulog, ex.StackTrace);
                            // Pauses after a failed wait so a repeating error does not spin.
                            Thread.Sleep(1500);
                        }

                        CheckCommandOrderXml(MOD);

                        // ==== 画像取得・転送スレッド起動 ====
                        if (m_waitOrderList.Count > 0)
                        {
                            StartAcquireImageThread(true, string.Empty);
                        }

                        // Runs on every pass, so each wake dequeues at most one workgroup event.
                        StartAcquireImageThread_WG();
                    }
                    catch (IOException ex)
                    {
                        CCommonLog.aqulog.LogToMemory(
                            0,
                            "AsyncObserveFolder()_1 Exception : " + ex.Message + " : " + ex.GetType().ToString());
                        CCommonLog.putLogStackTrace(CCommonLog.aqulog, ex.StackTrace);

                        CCommonLog.aqulog.FileOut();
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        CCommonLog.aqulog.LogToMemory(
                            0,
                            "AsyncObserveFolder()_2 Exception : " + ex.Message + " : " + ex.GetType().ToString());
                        CCommonLog.putLogStackTrace(CCommonLog.aqulog, ex.StackTrace);

                        CCommonLog.aqulog.FileOut();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception other than the two handled inside ends the loop here, after
                // logging and flushing.
                CCommonLog.aqulog.LogToMemory(0,
                                              string.Format("AsyncObserveFolder() Exception : {0} : {1}", ex.Message, ex.GetType().ToString()));
                CCommonLog.putLogStackTrace(CCommonLog.aqulog, ex.StackTrace);
                CCommonLog.aqulog.FileOut();

                // A fresh named semaphore is stored and waited on, so the thread blocks until
                // something releases that name. It then goes on to shut down the workers.
                commonGlobal.ErrAttn15010Semaphore[4] = new Semaphore(0, 10, "ErrAttn15010Semaphore_4");
                CtrlCommon.DispErrorAttention(15010, 4);
                commonGlobal.ErrAttn15010Semaphore[4].WaitOne();
            }

            // Acquire Image Thread 監視
            int wait;
            lock (m_acquireImageTH)
            {
                // The count is taken before aborting; the entries leave the lists through
                // EndAsyncCallback, not through Abort.
                wait = m_acquireImageTH.Count;
                for (int i = 0; i < m_acquireImageTH.Count; i++)
                {
                    AcquireImage acImage = (AcquireImage)m_acquireImageTH[i];
                    acImage.Abort();
                }
            }

            lock (m_acquireImageTH_WG)
            {
                wait += m_acquireImageTH_WG.Count;
                for (int i = 0; i < m_acquireImageTH_WG.Count; i++)
                {
                    AcquireImage acImage = (AcquireImage)m_acquireImageTH_WG[i];
                    acImage.Abort();
                }
            }

            // Example: two normal workers and one workgroup worker give wait 3. The loop sleeps
            // MonitorInterval and recounts until all three callbacks have run; if a worker never
            // completes, this never ends.
            while (wait > 0)
            {
                // 監視間隔
                Thread.Sleep(CCommonCtrlConfig.contConfig.NHF_plus.MonitorInterval);

                lock (m_acquireImageTH)
                {
                    wait = m_acquireImageTH.Count;
                }

                lock (m_acquireImageTH_WG)
                {
                    wait += m_acquireImageTH_WG.Count;
                }
            }

            CCommonLog.aqulog.LogToMemory(3, "[ObserveFolde]================== フォルダー監視スレッド終了 ==================");

            for (int i = 0; i < m_watcher.Count; i++)
            {
                m_watcher[i].EnableRaisingEvents = false;
                m_watcher[i].Dispose();
            }

            if (MOD != null)
            {
                MOD.closeDB();
            }
        }

        /// <summary>
        /// Completion callback of every AcquireImage, whose async delegate the cast expects.
        /// EndInvoke returns the worker's folder path, and the first entry with that path is
        /// removed from whichever list holds it, freeing a slot. It signals nothing, so the next
        /// worker starts on the loop's next wake.
        /// </summary>
        public void EndAsyncCallback(IAsyncResult ar)
        {
            AcquireImage.DelegateAsync method = (AcquireImage.DelegateAsync)((AsyncResult)ar).AsyncDelegate;
            String FPath = method.EndInvoke(ar);

            lock (m_acquireImageTH)
            {
                foreach (AcquireImage item in m_acquireImageTH)
                {
                    if (item.m_FolderPath.Equals(FPath))
                    {
                        m_acquireImageTH.Remove(item);
                        break;
                    }
                }
            }
            lock (m_acquireImageTH_WG)
            {
                foreach (AcquireImage item in m_acquireImageTH_WG)
                {
                    if (item.m_FolderPath.Equals(FPath))
                    {
                        m_acquireImageTH_WG.Remove(item);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Any watched create or rename adds one count; several events before a wait only cause
        /// extra passes.
        /// </summary>
        private void watcher_Changed(object source, FileSystemEventArgs e)
        {

            try
            {
                m_observeSemaphore.Release(1);
            }
            catch (SemaphoreFullException ex)
            {
                // A full semaphore already means the loop will wake, so the lost count is only
                // logged.
                CCommonLog.aqulog.LogToMemory(0, "m_observeSemaphore.Release(1) - watcher_Changed(): SemaphoreFullException ");
                CCommonLog.putLogStackTrace(CCommonLog.aqulog, ex.StackTrace);
            }
        }

        /// <summary>
        /// Adds two recursive watchers for an existing folder, both waking the loop. One reacts to
        /// file and folder names; the other reacts to "*.r" folders being made or renamed, which is
        /// when StartAcquireImageThread can start a worker. A missing folder gets no watcher.
        /// </summary>
        private void addFileSystemWatcher(string addPath)
        {
            if (Directory.Exists(addPath))
            {
                CCommonLog.aqulog.LogToMemory(3, "[ObserveFolde]addFileSystemWatcher() : " + addPath + "を監視フォルダーに設定した");

                m_watcher.Add(new FileSystemWatcher());
                m_watcher[m_watcher.Count - 1].Path = addPath;
                // Mono (inotify) watches a new order folder only once it has seen the folder made, so a
                // Command_order.XML written into it at once raises no event: there the folder's making
                // wakes the loop too (under Windows no folder name matches "*.xml").
                m_watcher[m_watcher.Count - 1].NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName;
                // Windows matches "*.xml" whatever the case, so Command_order.XML wakes the loop too;
                // Mono matches the case, so there every file name wakes it.
                m_watcher[m_watcher.Count - 1].Filter = Path.DirectorySeparatorChar == '\\' ? "*.xml" : "*";

                m_watcher[m_watcher.Count - 1].IncludeSubdirectories = true;

                m_watcher[m_watcher.Count - 1].Created += new FileSystemEventHandler(watcher_Changed);
                m_watcher[m_watcher.Count - 1].Renamed += new RenamedEventHandler(watcher_Changed);
                m_watcher[m_watcher.Count - 1].EnableRaisingEvents = true;

                m_watcher.Add(new FileSystemWatcher());
                m_watcher[m_watcher.Count - 1].Path = addPath;
                m_watcher[m_watcher.Count - 1].NotifyFilter = NotifyFilters.DirectoryName;
                m_watcher[m_watcher.Count - 1].Filter = "*.r";

                m_watcher[m_watcher.Count - 1].IncludeSubdirectories = true;

                m_watcher[m_watcher.Count - 1].Created += new FileSystemEventHandler(watcher_Changed);
                m_watcher[m_watcher.Count - 1].Renamed += new RenamedEventHandler(watcher_Changed);
                m_watcher[m_watcher.Count - 1].EnableRaisingEvents = true;
            }
        }

        /// <summary>
        /// Adds addDrive as another root unless a root on the same drive is already listed,
        /// comparing KeepingDrive.GetRoot results in upper case. Example: with "D:\App\NHF_Plus"
        /// listed, "d:\Other" is ignored and "E:\Other" is added. Nothing is added when the list is
        /// empty, as after the constructor's early return.
        /// </summary>
        public void ChangeFolderList(string addDrive)
        {
            string addDriveType = KeepingDrive.GetRoot(addDrive).ToUpper();

            bool isAddd = false;
            if (m_FolderList.Count > 0)
            {
                for (int i = 0; i < m_FolderList.Count; i++)
                {
                    string tmpFolder = (string)m_FolderList[i];
                    string tmpPath = KeepingDrive.GetRoot(tmpFolder).ToUpper();

                    if (tmpPath == addDriveType)
                    {
                        isAddd = true;
                        break;
                    }
                }

                if (isAddd == false)
                {
                    lock (m_lockObject)
                    {
                        try
                        {
                            m_FolderList.Add(addDrive);
                        }
                        catch (Exception ex)
                        {
                            CCommonLog.aqulog.LogToMemory(0,
                                            string.Format("Exception : {0} : {1}", ex.Message, ex.GetType().ToString()));
                            CCommonLog.putLogStackTrace(CCommonLog.aqulog, ex.StackTrace);
                        }
                    }

                    // Checks up to 11 times, 500 ms apart (about 5.5 seconds), for the new folder
                    // before watching it. If it never appears, it stays in the scan list without a
                    // watcher and a plain Exception is thrown.
                    int i = 0;
                    do
                    {
                        if (Directory.Exists(addDrive))
                        {
                            addFileSystemWatcher(addDrive);
                            break;
                        }

                        Thread.Sleep(500);
                        i++;

                    } while (i <= 10);

                    if (i > 10)
                    {
                        throw new Exception();
                    }
                }
            }
        }

        /// <summary>
        /// Returns only the direct "*.i" subfolders of regForder. A missing root or a failed
        /// listing gives an empty list; a failure is also logged and flushed.
        /// </summary>
        private ArrayList GetSubFoldersList(string regForder)
        {
            ArrayList arrlist = new ArrayList();

            try
            {
                if (Directory.Exists(regForder))
                {
                    // chose Double Layer Folders
                    string[] subDirectory = Directory.GetDirectories(regForder, "*.i");

                    foreach (string dir in subDirectory)
                    {
                        arrlist.Add(dir);
                    }
                }
            }
            catch (Exception ex)
            {
                CCommonLog.aqulog.LogToMemory(0, "GetSubFoldersList() error : " + ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.aqulog, ex.StackTrace);
                CCommonLog.aqulog.FileOut();
            }

            return arrlist;
        }

        /// <summary>
        /// True when curFolder waits in m_waitOrderList or belongs to a running worker of either
        /// kind, compared as exact strings.
        /// </summary>
        private bool IsRegistForder(string curFolder)
        {
            lock (m_waitOrderList)
            {
                for (int j = 0; j < m_waitOrderList.Count; j++)
                {
                    if (m_waitOrderList[j].CurFolder == curFolder)
                    {
                        return true;
                    }
                }
            }

            lock (m_acquireImageTH)
            {
                foreach (AcquireImage item in m_acquireImageTH)
                {
                    if (item.m_FolderPath.Equals(curFolder))
                    {
                        return true;
                    }
                }
            }

            lock (m_acquireImageTH_WG)
            {
                foreach (AcquireImage item in m_acquireImageTH_WG)
                {
                    if (item.m_FolderPath.Equals(curFolder))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Sets the flag before releasing, so the woken loop sees it and leaves; the loop itself
        /// then stops the workers.
        /// </summary>
        public void stopThread()
        {
            m_EndFlag = true;
            try
            {
                m_observeSemaphore.Release(1);
            }
            catch (SemaphoreFullException ex)
            {
                // A full semaphore means the loop wakes anyway and will still see the flag.
                CCommonLog.aqulog.LogToMemory(0, "m_observeSemaphore.Release(1)- stopThread(): SemaphoreFullException ");
                CCommonLog.putLogStackTrace(CCommonLog.aqulog, ex.StackTrace);
            }
        }
    }

}
