/*
 * Watches one order folder on a background worker and turns each finished frame subfolder into
 * events on a shared queue, until the order completes, is cancelled, its folder disappears, Abort
 * is called or file errors keep recurring. The constructor copies the order data, starts
 * AsyncAcquireImage through a delegate's BeginInvoke, and then creates a named semaphore and a
 * FileSystemWatcher whose XML events release it. The worker waits on that semaphore with a
 * timeout, so it rescans the folder on every change and also on a fixed poll interval. Each pass
 * renames ready ".r" frame folders to ".q", parses them through manageOrderData and queues frame
 * and piece-end events. Control files in the folder (CancelReq, TmpCancel, Complete) steer it
 * toward cancel or completion, and the FAD order list passed in is shared with the caller and
 * shrunk on completion.
 */
namespace ZENROTIX.NHFplus
{
    using ZENROTIX.Controller.Common;
    using ZENROTIX.Controller.Common.XMLACC;
    using ZENROTIX.Controller.ManageQueue;
    using ZENROTIX.COMMON.LOG;
    using ZENROTIX.DB.manageOrder;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;

    public class AcquireImage
    {
        /// <summary>
        /// Stamped as Order_ID on every cancel, frame and completion event, and matched against
        /// DPOF_OrderID when the FAD entries are looked up on completion.
        /// </summary>
        private readonly string m_Order_ID;
        private readonly string m_Order_No_Disp;
        /// <summary>
        /// Passed unchanged to manageOrderData.saveCommandFrame for paper-thumbnail and media
        /// frames.
        /// </summary>
        private PrintCH_Settings m_PrintChData;
        private CONFIGXML m_ConfigData;
        /// <summary>
        /// Read only at the top of each worker pass, so after Abort sets it the worker still
        /// finishes its current scan and its semaphore wait of up to 3000 ms.
        /// </summary>
        public bool m_EndFlag;
        /// <summary>
        /// Root of every scan and control-file check. It stays null when the order has no current
        /// folder, and it is the worker's return value.
        /// </summary>
        public string m_FolderPath;
        private readonly ManageQueueBuffer m_queBuffer;
        private readonly FileSystemWatcher m_watcher;
        /// <summary>
        /// Named from the folder's last path segment, so any other handle created with the same
        /// name in the system shares this count.
        /// </summary>
        private readonly Semaphore m_aquSemaphore;
        /// <summary>
        /// Once it is non-zero, CancelReq_I.xml is no longer checked, so the CANCELREQ_I event is
        /// queued at most once per instance.
        /// </summary>
        private int m_CancelReqIReceiveCount;
        /// <summary>
        /// Shared with the caller. IsComplete removes entries for this order from it.
        /// </summary>
        private readonly List<NHFPlusFADOrderInfoList> m_FADOrderInfo;
        private readonly uint m_Order_Operation;

        /// <summary>
        /// Stores the order data, starts the worker, then sets up the watcher and its wake-up
        /// semaphore. acb is called when AsyncAcquireImage returns.
        /// </summary>
        public AcquireImage(ManageQueueBuffer QueueBuffer, NHFPlusOrderList pWaitOrderList, AsyncCallback acb, List<NHFPlusFADOrderInfoList> FADOrderInfo)
        {
            // Any failure is only logged and not rethrown, so the caller still gets an instance
            // holding whichever fields were set before the exception.
            try
            {
                this.m_queBuffer = QueueBuffer;
                this.m_FADOrderInfo = FADOrderInfo;
                this.m_Order_Operation = pWaitOrderList.Order_Operation;
                if (pWaitOrderList.CurFolder != null)
                {
                    this.m_FolderPath = string.Copy(pWaitOrderList.CurFolder);
                }
                this.m_Order_ID = pWaitOrderList.Order_ID;
                this.m_Order_No_Disp = pWaitOrderList.Order_No_Disp;
                this.m_PrintChData = pWaitOrderList.PrintChSettings;
                this.m_ConfigData = pWaitOrderList.ConfigXml;
                // BeginInvoke runs AsyncAcquireImage on a thread-pool thread. The callback can
                // retrieve the returned folder path with EndInvoke.
                DelegateAsync asyncd = new DelegateAsync(this.AsyncAcquireImage);
                AsyncCallback callback = acb;
                asyncd.BeginInvoke(null, callback, null);
                // For a folder such as "D:\\Orders\\0001" this gives "0001", so the semaphore is
                // named "semaphore_0001".
                string path = Path.GetFileNameWithoutExtension(pWaitOrderList.CurFolder);
                // The count starts at 0 and can reach at most 3000. A Release beyond that throws,
                // and watcher_Changed catches that exception.
                this.m_aquSemaphore = new Semaphore(0, 0xbb8, "semaphore_" + path);
                this.m_watcher = new FileSystemWatcher();
                this.m_watcher.Path = pWaitOrderList.CurFolder;
                // Covers XML files in the folder and in all its subfolders. Created, Changed and
                // Renamed all go to the same handler, and deletions are not subscribed.
                this.m_watcher.NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.FileName | NotifyFilters.DirectoryName;
                this.m_watcher.Filter = "*.xml";
                this.m_watcher.IncludeSubdirectories = true;
                this.m_watcher.Created += new FileSystemEventHandler(this.watcher_Changed);
                this.m_watcher.Changed += new FileSystemEventHandler(this.watcher_Changed);
                this.m_watcher.Renamed += new RenamedEventHandler(this.watcher_Changed);
                this.m_watcher.EnableRaisingEvents = true;
                // Writing and deleting a randomly named XML file raises watcher events, which
                // release the semaphore so the worker scans at once instead of waiting out its
                // first timeout.
                string str2 = pWaitOrderList.CurFolder + Path.DirectorySeparatorChar + Path.GetRandomFileName();
                File.AppendAllText(Path.ChangeExtension(str2, ".xml"), "dummy");
                File.Delete(Path.ChangeExtension(str2, ".xml"));
            }
            catch (Exception exception)
            {
                CCommonLog.aqulog.LogToMemory(0, string.Format("AcquireImageコンストラクタ Exception : {0} : {1}", exception.Message, exception.GetType().ToString()));
                CCommonLog.putLogStackTrace(CCommonLog.aqulog, exception.StackTrace);
            }
        }

        /// <summary>
        /// Adds one to the semaphore count for each file event. The worker rescans the whole folder
        /// on every wake-up, so which file changed is never used.
        /// </summary>
        private void watcher_Changed(object source, FileSystemEventArgs e)
        {
            try
            {
                this.m_aquSemaphore.Release(1);
            }
            catch (Exception exception)
            {
                CCommonLog.aqulog.LogToMemory(0, string.Format("watcher_Changed({0}) : {1} : {2}", e.ChangeType.ToString(), exception.Message, exception.GetType().ToString()));
                CCommonLog.putLogStackTrace(CCommonLog.aqulog, exception.StackTrace);
            }
        }

        /// <summary>
        /// Worker loop. The parameter is ignored, and the folder path is returned on every exit
        /// path, including the cancelled one.
        /// </summary>
        public string AsyncAcquireImage(object param1)
        {
            // A pool thread keeps its name once set, and setting it a second time throws, so the
            // name is assigned only when it is missing.
            if (Thread.CurrentThread.Name == null)
            {
                Thread.CurrentThread.Name = "AcuireImage";
            }
            // Reused across passes and cleared only before the ".r" rescan further down.
            ArrayList list = new ArrayList();
            // Holds the database access used to parse frame files. closeDB is called on each exit
            // path that reaches the end of this method or the cancel return.
            manageOrderData data = new manageOrderData();
            CCommonLog.aqulog.LogToMemory(3, "[AcquireImage][" + this.m_Order_No_Disp + "]画像取得スレッド開始");
            // Shared by both retry handlers and never reset. The eleventh IO or access failure
            // over the worker's whole life is rethrown to the outer handlers.
            int num = 0;
            try
            {
                // True after a piece has ended or a full-image frame was saved, false after any
                // other frame. Completion is checked only while it is true, and it carries over
                // between passes.
                bool flag = false;
                while (!this.m_EndFlag)
                {
                    try
                    {
                        // Returns after a watcher release or after 3000 ms. The result is ignored,
                        // because both cases lead to a full scan. A failure here is logged and
                        // followed by a 2000 ms pause.
                        this.m_aquSemaphore.WaitOne(0xbb8, false);
                    }
                    catch (Exception exception)
                    {
                        CCommonLog.aqulog.LogToMemory(0, string.Format("Exception : {0} : {1}", exception.Message, exception.GetType().ToString()));
                        CCommonLog.putLogStackTrace(CCommonLog.aqulog, exception.StackTrace);
                        Thread.Sleep(0x7d0);
                    }
                    try
                    {
                        // A vanished folder ends the loop quietly and goes through the normal
                        // cleanup below.
                        if (!Directory.Exists(this.m_FolderPath))
                        {
                            CCommonLog.aqulog.LogToMemory(3, string.Format("[AcquireImage][{1}]検索フォルダ削除によるキャンセル:{0}", this.m_FolderPath, this.m_Order_No_Disp));
                            break;
                        }
                        // The list still holds the ".r" folders found by the previous pass.
                        // IsComplete therefore sees an empty list only when the previous pass
                        // found no ".r" folders and no ".r" or ".n" folders exist now.
                        foreach (string str in Directory.GetDirectories(this.m_FolderPath, "*.r"))
                        {
                            list.Add(str);
                        }
                        foreach (string str2 in Directory.GetDirectories(this.m_FolderPath, "*.n"))
                        {
                            list.Add(str2);
                        }
                        // IsComplete renames the folder and queues the completion events when it
                        // returns true. Ending the loop then stops all further scanning.
                        if (flag && this.IsComplete(list))
                        {
                            break;
                        }
                        else if (this.IsCancelByAPP())
                        {
                            break;
                        }
                        // The return value is not used. The counter set inside IsCancelReqIByAPP
                        // is what stops later checks.
                        if (this.m_CancelReqIReceiveCount == 0)
                        {
                            this.IsCancelReqIByAPP();
                        }
                        // Renames TmpCancel.xml to Cancel.xml and waits up to about 11 s for the
                        // folder to be removed before the worker stops.
                        if (File.Exists(this.m_FolderPath + Path.DirectorySeparatorChar + "TmpCancel.xml"))
                        {
                            this.setCancelXml();
                            break;
                        }
                        // An input-stop request renames its file to Cancel_I.xml, and acquisition
                        // carries on.
                        if (File.Exists(this.m_FolderPath + Path.DirectorySeparatorChar + "TmpCancel_I.xml"))
                        {
                            this.setCancel_I_Xml();
                        }
                        // Only ".r" folders are taken as frames. ".n" folders matter only to the
                        // completion check above.
                        list.Clear();
                        foreach (string str3 in Directory.GetDirectories(this.m_FolderPath, "*.r"))
                        {
                            list.Add(str3);
                        }
                        if (list.Count == 0)
                        {
                            continue;
                        }
                        // Frames are processed in ascending path order, so a pass queues "0001.r"
                        // before "0002.r".
                        list.Sort();
                        foreach (string str4 in list)
                        {
                            // A frame folder whose Command_Frame.xml has not appeared yet stays
                            // ".r" and is picked up on a later pass.
                            string path = str4 + Path.DirectorySeparatorChar + "Command_Frame.xml";
                            if (File.Exists(path))
                            {
                                // Set only when full-image parsing throws. It suppresses the frame
                                // event and the piece-end logic for that folder.
                                bool flag2 = false;
                                // Renaming, for example "...\\0001.r" to "...\\0001.q", claims the
                                // folder. It no longer matches "*.r", so it is neither processed
                                // again nor counted by the completion check.
                                string newFolderPath = Path.ChangeExtension(str4, ".q");
                                Directory.Move(str4, newFolderPath);
                                string newCommandFramePath = newFolderPath + Path.DirectorySeparatorChar + "Command_Frame.xml";
                                EventMessageNhfPlusFrameInfo info = new EventMessageNhfPlusFrameInfo();
                                EventMessageNhfPlusPieceInfo info2 = new EventMessageNhfPlusPieceInfo();
                                commandFrameXmlData data2 = new commandFrameXmlData();
                                data2.newFolderPath = newFolderPath;
                                string ezQA_orderBlkPath = string.Empty;
                                string ezQA_orderGUID = string.Empty;
                                // Removes the order-folder prefix, so "D:\\O\\P01.r" becomes
                                // "P01.r". The first letter of the result picks the branch: "P",
                                // "R" or anything else.
                                string fromFrameFolderPath = str4.Replace(this.m_FolderPath + Path.DirectorySeparatorChar, null);
                                if (fromFrameFolderPath.StartsWith("P"))
                                {
                                    info.MessageID = EvtMsg.INF_NHFPLUSFRAME_PAPER_THUMBNAIL_SAVE;
                                    info2.MessageID = EvtMsg.INF_NHFPLUSPIECE_PAPER_THUMBNAIL_SAVE_END;
                                    data2.mediaType = eAcquireItemMedia.MEDIA_CD_PAPER_THUMBNAIL;
                                    // Fills data2 from the frame file and also returns the two
                                    // values that are copied onto the frame event.
                                    data.saveCommandFrame(newCommandFramePath, eAcquireItemMedia.MEDIA_CD_PAPER_THUMBNAIL, ref data2, this.m_PrintChData, this.m_ConfigData, ref ezQA_orderGUID, ref ezQA_orderBlkPath);
                                    CCommonLog.aqulog.LogToMemory(3, string.Format("[AcquireImage][{0}]画像データ取得(FILM THUMBNAIL) : Piece_ID={1} : FrameNo={2}", new object[] { this.m_Order_No_Disp, data2.Piece_ID, data2.Frame_No }));
                                }
                                else if (fromFrameFolderPath.StartsWith("R"))
                                {
                                    info.MessageID = EvtMsg.INF_NHFPLUSFRAME_FULLIMAGE_SAVE;
                                    info2.MessageID = EvtMsg.INF_NHFPLUSPIECE_FULLIMAGE_SAVE_END;
                                    data2.mediaType = eAcquireItemMedia.MEDIA_CD_PAPER_THUMBNAIL;
                                    try
                                    {
                                        // A false result queues an order-level dir-cancel event
                                        // but leaves flag2 false, so the frame event below is
                                        // still queued.
                                        if (data.saveCommandFrame2(newCommandFramePath, ref data2))
                                        {
                                            CCommonLog.aqulog.LogToMemory(3, string.Format("[AcquireImage][{0}]画像データ取得(FILM FULLIMAGE) : PieceID={1} : FrameNo={2}", new object[] { this.m_Order_No_Disp, data2.Piece_ID, data2.Frame_No }));
                                        }
                                        else
                                        {
                                            EventMessageOrderID info4 = new EventMessageOrderID();
                                            info4.MessageID = EvtMsg.EV_NHFPLUSORDER_ACQUIRE_DIR_CANCEL;
                                            info4.Order_ID = this.m_Order_ID;
                                            this.m_queBuffer.EnqueueEvent(info4);
                                            CCommonLog.aqulog.LogToMemory(0, string.Format("[AcquireImage][{0}]画像データ取得(FILM FULLIMAGE) 失敗 : PieceID={1} : FrameNo={2}", new object[] { this.m_Order_No_Disp, data2.Piece_ID, data2.Frame_No }));
                                        }
                                    }
                                    catch (Exception exception2)
                                    {
                                        CCommonLog.aqulog.LogToMemory(0, string.Format("[AcquireImage]画像データ取得(FILM FULLIMAGE) 失敗"));
                                        CCommonLog.putLogStackTrace(CCommonLog.aqulog, exception2.StackTrace);
                                        // Only an exception from saveCommandFrame2 skips the frame
                                        // event for this folder.
                                        flag2 = true;
                                    }
                                }
                                else
                                {
                                    data2.mediaType = eAcquireItemMedia.MEDIA_CD;
                                    // This call can change data2.mediaType. When it comes back as
                                    // paper-only, the paper save messages are used instead of the
                                    // media ones.
                                    data.saveCommandFrame(newCommandFramePath, eAcquireItemMedia.MEDIA_CD, ref data2, this.m_PrintChData, this.m_ConfigData, ref ezQA_orderGUID, ref ezQA_orderBlkPath);
                                    if (data2.mediaType == eAcquireItemMedia.MEDIA_CD_PAPPER_ONLY)
                                    {
                                        info.MessageID = EvtMsg.INF_NHFPLUSFRAME_PAPER_SAVE;
                                        info2.MessageID = EvtMsg.INF_NHFPLUSPIECE_PAPER_SAVE_END;
                                        data2.mediaType = eAcquireItemMedia.MEDIA_CD_PAPPER_ONLY;
                                    }
                                    else
                                    {
                                        info.MessageID = EvtMsg.INF_NHFPLUSFRAME_MEDIA_SAVE;
                                        info2.MessageID = EvtMsg.INF_NHFPLUSPIECE_MEDIA_SAVE_END;
                                    }
                                    CCommonLog.aqulog.LogToMemory(3, string.Format("[AcquireImage][{0}]画像データ取得(MEDIA) : Piece_ID={1} : Frame_No={2} : MediaType={3}", new object[] { this.m_Order_No_Disp, data2.Piece_ID, data2.Frame_No, data2.mediaType }));
                                }
                                // Copies the parsed frame data, including the renamed ".q" path,
                                // onto the frame event before it is queued.
                                if (!flag2)
                                {
                                    info.Path = string.Copy(data2.newFolderPath);
                                    info.Order_ID = string.Copy(data2.Order_ID);
                                    info.Order_No_Disp = data2.Order_No_Disp;
                                    info.Piece_ID = data2.Piece_ID;
                                    info.Frame_No = data2.Frame_No;
                                    info.Frame_Amount = data2.Frame_Amount;
                                    info.JudgeMode = data2.JudgeMode;
                                    info.Media = data2.mediaType;
                                    info.FilmKind = data2.Film134240;
                                    info.IsEditImageLoad = data2.IsEditImageLoad;
                                    info.CHSID = data2.CHSID;
                                    info.IsEZLabIn = data2.IsEZLabIn;
                                    info.IsEZLabOut = data2.IsEZLabOut;
                                    info.ImageFormat = data2.ImageFormat;
                                    info.ImageQuality = data2.ImageQuality;
                                    info.EZLabInXMLFilePath = data2.EZLabInXMLFilePath;
                                    info.commandFrameXmlPath = data2.commandFrameXmlPath;
                                    info.ImageFileSize = data2.FileSize;
                                    info.IsNoneImage = data2.IsNoneImage;
                                    info.EZQA_orderGUID = ezQA_orderGUID;
                                    info.EZQA_orderBlkPath = ezQA_orderBlkPath;
                                    this.m_queBuffer.EnqueueEvent(info);
                                    // The last frame of a piece also queues a piece-end event.
                                    // With Frame_Amount 24, Frame_No 24 ends the piece, while
                                    // Frame_No 23 only queues the frame.
                                    if (data2.Frame_No == data2.Frame_Amount)
                                    {
                                        info2.Order_ID = string.Copy(this.m_Order_ID);
                                        info2.Piece_ID = data2.Piece_ID;
                                        this.m_queBuffer.EnqueueEvent(info2);
                                        flag = true;
                                        CCommonLog.aqulog.LogToMemory(3, string.Format("[AcquireImage][{0}]ピース完了 : PieceID={1}", this.m_Order_No_Disp, data2.Piece_ID));
                                    }
                                    else if (data2.Frame_Amount == 0)
                                    {
                                        info2.Order_ID = string.Copy(this.m_Order_ID);
                                        info2.Piece_ID = data2.Piece_ID;
                                        this.m_queBuffer.EnqueueEvent(info2);
                                        flag = true;
                                        CCommonLog.aqulog.LogToMemory(3, string.Format("[AcquireImage][{0}]ピース完了(予約) : PieceID={1}", this.m_Order_No_Disp, data2.Piece_ID));
                                    }
                                    else if (info.MessageID == EvtMsg.INF_NHFPLUSFRAME_FULLIMAGE_SAVE)
                                    {
                                        flag = true;
                                    }
                                    else
                                    {
                                        flag = false;
                                    }
                                }
                            }
                            // A cancel file that appears between frames stops the rest of this
                            // pass. The next pass renames it and ends the worker.
                            if (File.Exists(this.m_FolderPath + Path.DirectorySeparatorChar + "TmpCancel.xml"))
                            {
                                break;
                            }
                        }
                    }
                    catch (IOException)
                    {
                        num++;
                        if (num > 10)
                        {
                            throw;
                        }
                        Thread.Sleep(500);
                    }
                    catch (UnauthorizedAccessException)
                    {
                        num++;
                        if (num > 10)
                        {
                            throw;
                        }
                        Thread.Sleep(500);
                    }
                }
                // The semaphore is closed only when the loop ends without an escaping exception.
                this.m_aquSemaphore.Close();
            }
            catch (IOException exception3)
            {
                // If the folder is gone and a sibling with extension ".x" exists, the failure is
                // treated as a cancel by the controller. The worker then cleans up and returns
                // without the error handling. For "D:\\Orders\\0001" the sibling checked is
                // "D:\\Orders\\0001.x".
                if (!Directory.Exists(this.m_FolderPath))
                {
                    string str5 = Path.ChangeExtension(this.m_FolderPath, ".x");
                    if (Directory.Exists(str5))
                    {
                        CCommonLog.aqulog.LogToMemory(3, string.Format("[AcquireImage][{1}]コントローラメインによるキャンセル:{0}", this.m_FolderPath, this.m_Order_No_Disp));
                        data.closeDB();
                        this.m_watcher.EnableRaisingEvents = false;
                        this.m_watcher.Dispose();
                        return this.m_FolderPath;
                    }
                }
                this.loopExceptionProc(exception3);
            }
            catch (Exception exception5)
            {
                // loopExceptionProc queues a dir-cancel, then blocks until its named semaphore is
                // released. After that, execution continues to the cleanup below.
                this.loopExceptionProc(exception5);
            }
            this.m_watcher.EnableRaisingEvents = false;
            this.m_watcher.Dispose();
            data.closeDB();
            CCommonLog.aqulog.LogToMemory(3, "[AcquireImage][" + this.m_Order_No_Disp + "]画像取得スレッド完了");
            return this.m_FolderPath;
        }

        /// <summary>
        /// Runs only when Complete.xml exists and the folder list is empty. It renames the order
        /// folder to ".c", queues the completion event and then handles the FAD status files. It
        /// returns true whenever those two conditions hold, even if the rename did not happen.
        /// </summary>
        private bool IsComplete(ICollection subFoldersList)
        {
            string path = this.m_FolderPath + Path.DirectorySeparatorChar + "Complete.xml";
            if (File.Exists(path) && (subFoldersList.Count == 0))
            {
                string newFolderPath = Path.ChangeExtension(this.m_FolderPath, ".c");
                int num = 0;
                while (true)
                {
                    try
                    {
                        // Events are turned off before the watched folder is moved, so the move
                        // does not wake the worker.
                        this.m_watcher.EnableRaisingEvents = false;
                        string str3 = Path.ChangeExtension(this.m_FolderPath, ".x");
                        // No rename is attempted when a ".c" or ".x" folder already exists, or
                        // when the order folder is gone. Each of these cases is only logged.
                        if (Directory.Exists(newFolderPath))
                        {
                            CCommonLog.aqulog.LogToMemory(2, "IsComplete() : Directory Exists(c) ; " + newFolderPath);
                        }
                        else if (Directory.Exists(str3))
                        {
                            CCommonLog.aqulog.LogToMemory(2, "IsComplete() : Directory Exists(x) ; " + str3);
                        }
                        else if (Directory.Exists(this.m_FolderPath))
                        {
                            Thread.Sleep(100);
                            Directory.Move(this.m_FolderPath, newFolderPath);
                        }
                        else
                        {
                            CCommonLog.aqulog.LogToMemory(2, "IsComplete() : Directory Not Exists(else) ; " + this.m_FolderPath);
                        }
                    }
                    catch (IOException exception)
                    {
                        CCommonLog.aqulog.LogToMemory(0, exception.Message + " => " + string.Format("IOException:{0} => {1}", this.m_FolderPath, newFolderPath));
                        CCommonLog.putLogStackTrace(CCommonLog.aqulog, exception.StackTrace);
                        Thread.Sleep(500);
                        num++;
                        if (num > 10)
                        {
                            break;
                        }
                        continue;
                    }
                    catch (Exception exception2)
                    {
                        CCommonLog.aqulog.LogToMemory(0, exception2.Message + " : " + exception2.GetType().ToString());
                        CCommonLog.putLogStackTrace(CCommonLog.aqulog, exception2.StackTrace);
                    }
                    break;
                }
                // The event always points to Complete.xml under the ".c" name, whether or not the
                // rename succeeded.
                string str4 = newFolderPath + Path.DirectorySeparatorChar + "Complete.xml";
                EventMessagePathOrderID info = new EventMessagePathOrderID();
                info.MessageID = EvtMsg.INF_NHFPLUSORDER_COMPLETE;
                info.Path = string.Copy(str4);
                info.Order_ID = string.Copy(this.m_Order_ID);
                this.m_queBuffer.EnqueueEvent(info);
                // Status files are produced here only when no scheduler is installed and the
                // setting file exists.
                if (!StatusFileManagement.IsSchedulerInstalled() && StatusFileManagement.IsSettingFileExists())
                {
                    string sharedFolderPath = CRegAcc.getInstallPath() + "\\LogExtern\\OrderStatus";
                    // Stays a blank entry when no FAD entry matches this order. Otherwise it takes
                    // the first match, which is removed from the shared list.
                    NHFPlusFADOrderInfoList _FADOrderInfo = new NHFPlusFADOrderInfoList();
                    if (this.m_FADOrderInfo.Count > 0)
                    {
                        for (int i = 0; i < this.m_FADOrderInfo.Count; i++)
                        {
                            if (this.m_FADOrderInfo[i].DPOF_OrderID == this.m_Order_ID)
                            {
                                _FADOrderInfo = this.m_FADOrderInfo[i];
                                this.m_FADOrderInfo.RemoveAt(i);
                                break;
                            }
                        }
                    }
                    if (this.IsMakeStatusFile(sharedFolderPath))
                    {
                        this.CreateOrderStatusXMLFiles(_FADOrderInfo, this.m_Order_ID, sharedFolderPath);
                    }
                }
                // The Accept.log file is written only when an executable is registered for the
                // status module.
                string exeName = CRegAcc.getExeName(eRegAcc_MODULE.eREG_MODCODE_NHF_STATUS);
                if ((exeName != string.Empty) && (exeName != null))
                {
                    string str7 = CRegAcc.getInstallPath() + "\\LogExtern\\OrderStatus";
                    // Looks for an entry of this order whose DPOF_DivAll equals DPOF_DivNum. For
                    // example, 3 of 3 qualifies and 2 of 3 does not. The status-file block above
                    // may already have removed such an entry.
                    for (int j = 0; j < this.m_FADOrderInfo.Count; j++)
                    {
                        if ((this.m_FADOrderInfo[j].DPOF_OrderID == info.Order_ID) && (this.m_FADOrderInfo[j].DPOF_DivAll == this.m_FADOrderInfo[j].DPOF_DivNum))
                        {
                            try
                            {
                                // Creates an empty "<DPOF_CID>_Accept.log" in the shared
                                // OrderStatus folder, removes the entry and stops the search. A
                                // missing folder only shows the attention and also stops the
                                // search.
                                if (Directory.Exists(str7))
                                {
                                    string logPath = string.Format("\\{0}_Accept.log", this.m_FADOrderInfo[j].DPOF_CID);
                                    FileStream stream = File.Create(str7 + logPath);
                                    stream.Close();
                                    this.m_FADOrderInfo.RemoveAt(j);
                                }
                                else
                                {
                                    CtrlCommon.DispErrorAttention(0x2774, 0);
                                }
                            }
                            catch (Exception exception3)
                            {
                                CCommonLog.aqulog.LogToMemory(0, str7 + string.Format("\\{0}_Accept.log", this.m_FADOrderInfo[j].DPOF_CID) + " Make file failure :" + exception3.Message + " : " + exception3.GetType().ToString());
                                CCommonLog.putLogStackTrace(CCommonLog.aqulog, exception3.StackTrace);
                                CtrlCommon.DispErrorAttention(0x2774, 0);
                                continue;
                            }
                            break;
                        }
                    }
                }
                CCommonLog.aqulog.LogToMemory(3, string.Format("[AcquireImage][{0}]オーダー完了(Complete.xml作成)", this.m_Order_No_Disp));
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when the shared folder exists. Otherwise it shows an error attention, logs that no
        /// status file will be written and returns false.
        /// </summary>
        public bool IsMakeStatusFile(string sharedFolderPath)
        {
            bool flag = false;
            if (Directory.Exists(sharedFolderPath))
            {
                flag = true;
            }
            else
            {
                CtrlCommon.DispErrorAttention(0x2774, 0);
                CCommonLog.aqulog.LogToMemory(3, string.Format("[AcquireImage]IsMakeStatusFile()  共有フォルダが存在しないため状態通知ファイルは作成しません  Path : {0}", sharedFolderPath));
            }
            return flag;
        }

        /// <summary>
        /// Queues an order-cancel event with the path of CancelReq.xml and the numeric value of the
        /// cancel type.
        /// </summary>
        private void MessageOrderCancel(string folder, CancelType ct)
        {
            string path = folder + Path.DirectorySeparatorChar + "CancelReq.xml";
            EventMessagePathReason info = new EventMessagePathReason();
            info.MessageID = EvtMsg.INF_NHFPLUSORDER_CANCEL;
            info.Order_ID = this.m_Order_ID;
            info.Path = string.Copy(path);
            info.Reason = (uint) ct;
            this.m_queBuffer.EnqueueEvent(info);
        }

        /// <summary>
        /// Same as MessageOrderCancel, but queues the input-stop event for CancelReq_I.xml.
        /// </summary>
        private void MessageOrderCancelReq_I(string folder, CancelType ct)
        {
            string path = folder + Path.DirectorySeparatorChar + "CancelReq_I.xml";
            EventMessagePathReason info = new EventMessagePathReason();
            info.MessageID = EvtMsg.INF_NHFPLUSORDER_CANCELREQ_I;
            info.Order_ID = this.m_Order_ID;
            info.Path = string.Copy(path);
            info.Reason = (uint) ct;
            this.m_queBuffer.EnqueueEvent(info);
        }

        /// <summary>
        /// Reads CancelReq.xml. When the first kind is 0, it only reports the cancel and lets
        /// acquisition continue. Any other kind, or an empty kind list, writes Cancel.xml (kind 1,
        /// delete folder 1, version 1), waits for the folder to be removed and returns true.
        /// </summary>
        private bool IsCancelByAPP()
        {
            if (File.Exists(this.m_FolderPath + Path.DirectorySeparatorChar + "CancelReq.xml"))
            {
                NHF_Plus_Cancel cancel;
                XmlAccess.XMLFile2Struct<NHF_Plus_Cancel>(this.m_FolderPath + Path.DirectorySeparatorChar + "CancelReq.xml", out cancel);
                if (cancel.m_VInpCancel_Kind.Count > 0)
                {
                    CCommonLog.aqulog.LogToMemory(3, string.Format("[AcquireImage][{1}]入力コントローラによるキャンセル(CancelReq.XML認識) : InpCancel_Kind={2} : {0}", this.m_FolderPath + Path.DirectorySeparatorChar + "CancelReq.xml", this.m_Order_No_Disp, cancel.m_VInpCancel_Kind[0]));
                }
                else
                {
                    CCommonLog.aqulog.LogToMemory(3, string.Format("[AcquireImage][{1}]入力コントローラによるキャンセル(CancelReq.XML認識) : InpCancel_Kind=0(default) : {0}", this.m_FolderPath + Path.DirectorySeparatorChar + "CancelReq.xml", this.m_Order_No_Disp));
                }
                if ((cancel.m_VInpCancel_Kind.Count > 0) && (cancel.m_VInpCancel_Kind[0] == 0))
                {
                    this.MessageOrderCancel(this.m_FolderPath, CancelType.BY_APPLICATION);
                    return false;
                }
                NHF_Plus_Cancel cancel2 = new NHF_Plus_Cancel();
                cancel2.m_FCancel_Kind = 1;
                cancel2.m_FDelete_Folder = 1;
                cancel2.m_FVersion = 1;
                XmlAccess.XMLStruct2File<NHF_Plus_Cancel>(cancel2, this.m_FolderPath + Path.DirectorySeparatorChar + "Cancel.xml");
                CCommonLog.aqulog.LogToMemory(3, string.Format("[AcquireImage][{1}]コントローラメインによるキャンセル(強制中断)(Cancel.xml) : {0}", this.m_FolderPath + Path.DirectorySeparatorChar + "Cancel.xml", this.m_Order_No_Disp));
                this.checkDeleteNHFPlsuFolder(this.m_FolderPath, this.m_Order_No_Disp);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Queues the input-stop event when CancelReq_I.xml is present and bumps the counter that
        /// prevents a second check.
        /// </summary>
        private bool IsCancelReqIByAPP()
        {
            if (File.Exists(this.m_FolderPath + Path.DirectorySeparatorChar + "CancelReq_I.xml"))
            {
                this.m_CancelReqIReceiveCount++;
                this.MessageOrderCancelReq_I(this.m_FolderPath, CancelType.BY_APPLICATION);
                CCommonLog.aqulog.LogToMemory(3, string.Format("[AcquireImage][{1}]入力コントローラによるキャンセル(CancelReq_I.XML認識):{0}", this.m_FolderPath, this.m_Order_No_Disp));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Retries the rename every 500 ms. After the eleventh IOException it logs and rethrows,
        /// and the worker loop's IO handler counts that failure. File.Move fails when Cancel.xml
        /// already exists.
        /// </summary>
        private void setCancelXml()
        {
            int num = 0;
            while (true)
            {
                try
                {
                    File.Move(this.m_FolderPath + Path.DirectorySeparatorChar + "TmpCancel.xml", this.m_FolderPath + Path.DirectorySeparatorChar + "Cancel.xml");
                }
                catch (IOException exception)
                {
                    num++;
                    if (num > 10)
                    {
                        CCommonLog.aqulog.LogToMemory(2, "setCancelXml() Exception : " + exception.Message + " : " + exception.GetType().ToString() + " : " + this.m_FolderPath + Path.DirectorySeparatorChar + "Cancel.xml");
                        CCommonLog.putLogStackTrace(CCommonLog.aqulog, exception.StackTrace);
                        throw;
                    }
                    Thread.Sleep(500);
                    continue;
                }
                break;
            }
            CCommonLog.aqulog.LogToMemory(3, string.Format("[AcquireImage][{1}]コントローラメインによるキャンセル(強制中断)(Cancel.xml):{0}", this.m_FolderPath + Path.DirectorySeparatorChar + "Cancel.xml", this.m_Order_No_Disp));
            // Waits up to about 11 s for the order folder to be removed before the worker stops.
            this.checkDeleteNHFPlsuFolder(this.m_FolderPath, this.m_Order_No_Disp);
        }

        /// <summary>
        /// Like setCancelXml, but after eleven failures it gives up without throwing. The success
        /// message is logged in either case, and a TmpCancel_I.xml that is still present is retried
        /// on the next pass.
        /// </summary>
        private void setCancel_I_Xml()
        {
            int num = 0;
            while (true)
            {
                try
                {
                    File.Move(this.m_FolderPath + Path.DirectorySeparatorChar + "TmpCancel_I.xml", this.m_FolderPath + Path.DirectorySeparatorChar + "Cancel_I.xml");
                }
                catch (IOException exception)
                {
                    num++;
                    if (num > 10)
                    {
                        CCommonLog.aqulog.LogToMemory(2, "setCancel_I_Xml() Exception : " + exception.Message + " : " + exception.GetType().ToString() + " : " + this.m_FolderPath + Path.DirectorySeparatorChar + "Cancel_I.xml");
                        CCommonLog.putLogStackTrace(CCommonLog.aqulog, exception.StackTrace);
                        break;
                    }
                    Thread.Sleep(500);
                    continue;
                }
                break;
            }
            CCommonLog.aqulog.LogToMemory(3, string.Format("[AcquireImage][{1}]コントローラメインによる中断要求(入力中断)(Cancel_I.xml):{0}", this.m_FolderPath + Path.DirectorySeparatorChar + "Cancel_I.xml", this.m_Order_No_Disp));
        }

        /// <summary>
        /// Only sets the flag. The worker stops at its next loop check, and the watcher is disposed
        /// there, not here.
        /// </summary>
        public void Abort()
        {
            this.m_EndFlag = true;
        }

        /// <summary>
        /// Logs the error and writes the log to file, then queues a dir-cancel when Order_ID is not
        /// the empty string. A null Order_ID also passes this check. It then shows an error
        /// attention and blocks the worker until the named semaphore in slot 4 is released.
        /// </summary>
        private void loopExceptionProc(Exception er)
        {
            CCommonLog.aqulog.LogToMemory(0, string.Format("AsyncAcquireImage Exception : {1} : {2} : {0}", this.m_FolderPath, er.Message, er.GetType().ToString()));
            CCommonLog.putLogStackTrace(CCommonLog.aqulog, er.StackTrace);
            CCommonLog.aqulog.FileOut();
            if (this.m_Order_ID != string.Empty)
            {
                EventMessageOrderID info = new EventMessageOrderID();
                info.MessageID = EvtMsg.EV_NHFPLUSORDER_ACQUIRE_DIR_CANCEL;
                info.Order_ID = this.m_Order_ID;
                this.m_queBuffer.EnqueueEvent(info);
            }
            commonGlobal.ErrAttn15010Semaphore[4] = new Semaphore(0, 10, "ErrAttn15010Semaphore_4");
            CtrlCommon.DispErrorAttention(0x3aa2, 4);
            commonGlobal.ErrAttn15010Semaphore[4].WaitOne();
        }

        /// <summary>
        /// Only polls and never deletes. It checks once per second, and after 11 one-second sleeps
        /// (about 11 s) it logs a timeout and returns.
        /// </summary>
        private void checkDeleteNHFPlsuFolder(string path, string Order_No_Disp)
        {
            int num = 0;
            while (true)
            {
                if (!Directory.Exists(path))
                {
                    CCommonLog.aqulog.LogToMemory(2, string.Format("[AcquireImage][{1}]checkDeleteNHFPlsuFolder({0}) : フォルダーが削除された", path, Order_No_Disp));
                    break;
                }
                if (num <= 10)
                {
                    num++;
                    Thread.Sleep(0x3e8);
                    continue;
                }
                CCommonLog.aqulog.LogToMemory(2, string.Format("[AcquireImage][{1}]checkDeleteNHFPlsuFolder({0}) : フォルダーが削除されなかった(タイムアウト)", path, Order_No_Disp));
                break;
            }
        }

        /// <summary>
        /// For a split order (CID set and DPOF_DivAll above 1) it queues an add-order event. Only
        /// the last division (DPOF_DivNum equal to DPOF_DivAll) goes on to queue the status change.
        /// For example, division 2 of 3 queues only the add-order event, and 3 of 3 queues both.
        /// Unsplit orders queue only the status change. It always returns true.
        /// </summary>
        public bool CreateOrderStatusXMLFiles(NHFPlusFADOrderInfoList CTOrderInfo, string Order_ID, string XMLPath)
        {
            if ((string.Empty != CTOrderInfo.DPOF_CID) && (1 < CTOrderInfo.DPOF_DivAll))
            {
                EventMessageAddOrder info = new EventMessageAddOrder();
                info.OrderCID = CTOrderInfo.DPOF_CID;
                info.OrderID = CTOrderInfo.DPOF_OrderID;
                info.Division = CTOrderInfo.DPOF_DivAll;
                this.m_queBuffer.EnqueueEvent(info);
                if (CTOrderInfo.DPOF_DivNum != CTOrderInfo.DPOF_DivAll)
                {
                    return true;
                }
            }
            EventMessageOrderChangeStatus info2 = new EventMessageOrderChangeStatus();
            info2.OrderID = Order_ID;
            this.m_queBuffer.EnqueueEvent(info2);
            return true;
        }

        /// <summary>
        /// Matches AsyncAcquireImage so that the constructor can start it with BeginInvoke.
        /// </summary>
        public delegate string DelegateAsync(object param1);
    }
}
