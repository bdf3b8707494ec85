/*
 * Sets up one directory watcher and one worker for each output folder: the excluded DPOF folder,
 * the PCH output folder when enabled, and each enabled target DPOF output folder. setWatchFolder
 * appends to mWatchFolderList, mWatcherList and mOutputToEZCThreadList in step, so one index
 * identifies a folder, its watcher and its worker. When a watcher reports a subdirectory event,
 * outfolder_watcher_Changed finds that index from the event's parent folder and releases that
 * worker's semaphore once, and the worker then rescans its folder.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.Windows.Forms;
using BrabeNix.Common;
using BrabeNix.Common.XML;

namespace BrabeNix.Main.Watch
{
    public class OutputToEZC
    {
        private delegate string DelegateAsync(object param1);

        /// <summary>
        /// ロック用
        /// </summary>
        private static object lockObject = new object();

        private SettingXML mSettingXML;
        private OrderList mOrderList;
        private OrderList mExcludedOrderList;
        private DataGridView mDgvOrderList;

        private List<FileSystemWatcher> mWatcherList = new List<FileSystemWatcher>();
        private List<OutputToEZCThread> mOutputToEZCThreadList = new List<OutputToEZCThread>();

        /// <summary>
        /// Parallel to mWatcherList and mOutputToEZCThreadList; entries are only appended, so
        /// positions stay aligned.
        /// </summary>
        List<String> mWatchFolderList = new List<string>();

        /// <summary>
        /// A missing folder is reported in a message box with its path and gets no watcher or
        /// worker; the constructor goes on with the remaining folders.
        /// </summary>
        public OutputToEZC(SettingXML pSettingXML, OrderList pOrderList, OrderList pExcludedOrderList, DataGridView pDgvOrderList)
        {
            mSettingXML = pSettingXML;
            mOrderList = pOrderList;
            mExcludedOrderList = pExcludedOrderList;
            mDgvOrderList = pDgvOrderList;

            //除外DPOFフォルダ
            if (Directory.Exists(mSettingXML.ExcludedDPOFFile))
            {
                this.setWatchFolder(mSettingXML.ExcludedDPOFFile);

            }
            else
            {
                MessageBox.Show(CMessageMan.getMessage(43473) + System.Environment.NewLine + mSettingXML.ExcludedDPOFFile);
            }

            //個人情報PCHのDPOF出力フォルダ(これだけ個別設定がない)
            if (mSettingXML.mTargetDPOFSelectPCH.IsUse == eIsUse.Use)
            {
                if (Directory.Exists(mSettingXML.mTargetDPOFSelectPCH.OutputFolder))
                {
                    this.setWatchFolder(mSettingXML.mTargetDPOFSelectPCH.OutputFolder);

                }
                else
                {
                    MessageBox.Show(CMessageMan.getMessage(43473) + System.Environment.NewLine + mSettingXML.mTargetDPOFSelectPCH.OutputFolder);
                }
            }


            //取り込みデータX
            foreach (TargetDPOF item in mSettingXML.mTargetDPOF)
            {
                if (item.IsUse == eIsUse.Use)
                {
                    if (Directory.Exists(item.OutputFolder))
                    {
                        this.setWatchFolder(item.OutputFolder);

                    }
                    else
                    {
                        MessageBox.Show(CMessageMan.getMessage(43473) + System.Environment.NewLine + item.OutputFolder);
                    }
                }
            }

        }

        private void setWatchFolder(string pWatchFolder)
        {
            if (Directory.Exists(pWatchFolder))
            {
                mWatchFolderList.Add(pWatchFolder);

                mWatcherList.Add(new FileSystemWatcher());

                int listIndex = mWatcherList.Count - 1;

                mWatcherList[listIndex] = new FileSystemWatcher();
                mWatcherList[listIndex].Path = pWatchFolder;
                // Only directory-name changes directly inside the folder are reported, and only
                // Changed and Renamed are wired, so renaming a subfolder, for example to an e or q
                // name, wakes the worker.
                mWatcherList[listIndex].NotifyFilter = (NotifyFilters.DirectoryName);
                mWatcherList[listIndex].Filter = "*";
                mWatcherList[listIndex].IncludeSubdirectories = false;
                mWatcherList[listIndex].Changed += new FileSystemEventHandler(outfolder_watcher_Changed);
                mWatcherList[listIndex].Renamed += new RenamedEventHandler(outfolder_watcher_Changed);
                mWatcherList[listIndex].EnableRaisingEvents = true;

                // The worker lands at the same index as the watcher just added, which the lookup
                // in outfolder_watcher_Changed depends on.
                mOutputToEZCThreadList.Add(new OutputToEZCThread(mSettingXML, mOrderList, mExcludedOrderList, mDgvOrderList, pWatchFolder));

                // The count starts at zero, so the worker blocks until the first event. It is set
                // before BeginInvoke because ProcThread waits on it at once. The name includes the
                // index, so each folder gets its own named semaphore, and a Release past 3000
                // unconsumed counts throws.
                mOutputToEZCThreadList[listIndex].m_aquSemaphore = new Semaphore(0, 3000, string.Format("semaphore_aaaaa{0}", listIndex));
                DelegateAsync dlgt = new DelegateAsync(mOutputToEZCThreadList[listIndex].ProcThread);
                AsyncCallback callback = new AsyncCallback(mOutputToEZCThreadList[listIndex].EndAsyncCallback);
                // Runs ProcThread on a thread-pool thread; the callback fires only if ProcThread
                // ever returns.
                dlgt.BeginInvoke(null, callback, null);
            }
            else
            {
                MessageBox.Show(CMessageMan.getMessage(43473) + System.Environment.NewLine + mSettingXML.OrderFolderForPrintAcceptance);
            }
        }


        /// <summary>
        /// c:\\eフォルダ監視
        /// </summary>
        private void outfolder_watcher_Changed(Object source, FileSystemEventArgs e)
        {
            // The lock is static, so handlers from every watcher of every instance run one at a
            // time.
            lock (lockObject)
            {

                // Subdirectories are excluded, so the parent of the changed entry is the watched
                // folder itself; X\e0001 gives X.
                string watchFolder = Directory.GetParent(e.FullPath).FullName;
               

                //処理中のスレッドを見つける… ロックがあるので、スレッドは見つかると思うけど、見つからなかったら恐ろしいことが起きるのでは…
                int foundIndex = 0;
                // An exact, case-sensitive string match against the paths stored by
                // setWatchFolder; foundIndex stops at the matching position.
                foreach(string x in mWatchFolderList)
                {
                    if(x == watchFolder)
                    {
                        break;
                    }
                    foundIndex++;
                }


                switch (e.ChangeType)
                {
                    //変更
                    case WatcherChangeTypes.Changed:
                        CCommonLog.logger.Debug(string.Format("変更 : {0} : {1}", e.FullPath,e.Name));
                        break;
                    //作成
                    case WatcherChangeTypes.Created:
                        CCommonLog.logger.Debug(string.Format("作成 : {0} : {1}", e.FullPath,e.Name));
                        break;
                    //削除
                    case WatcherChangeTypes.Deleted:
                        CCommonLog.logger.Debug(string.Format("削除 : {0} : {1}", e.FullPath,e.Name));
                        break;
                    //「名前」の変更
                    case WatcherChangeTypes.Renamed:
                        CCommonLog.logger.Debug(string.Format("名前変更 : {0} : {1}", e.FullPath,e.Name));
                        break;
                }

                // One release per event, so a burst of events queues the same number of rescans in
                // the worker.
                mOutputToEZCThreadList[foundIndex].m_aquSemaphore.Release(1);
            }
        }

    }
}
