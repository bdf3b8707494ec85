/*
 * Watches the DPOF completion folder named in application settings for .soc files. Each reported
 * file event releases one count on the semaphore of a single OutputToInputControllerDpofThread
 * worker. The constructor creates the watcher and starts that worker together, and only when the
 * folder exists; otherwise it shows a message with the path and creates neither. The event handler
 * only logs and signals, and the worker does all matching.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using BrabeNix.Common;
using BrabeNix.Common.XML;

namespace BrabeNix.Main.Watch
{
    /// <summary>
    /// Watches the Tmp folder for *.soc files and wakes one worker thread for each event; the
    /// folder is the DpofCompletionFolder setting.
    /// </summary>
    public class OutputToInputControllerDpof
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

        /// <summary>
        /// 監視用クラス
        /// </summary>
        private FileSystemWatcher mWatcher;

        /// <summary>
        /// 非同期で実行するdelegateクラス
        /// </summary>
        private OutputToInputControllerDpofThread mOutputToInputControllerDpofThread;


        public OutputToInputControllerDpof(  SettingXML pSettingXML, OrderList pOrderList, OrderList pExcludedOrderList, DataGridView pDgvOrderList )
        {
            mSettingXML = pSettingXML;
            mOrderList = pOrderList;
            mDgvOrderList = pDgvOrderList;
            mExcludedOrderList = pExcludedOrderList;

            //入力C→出力DPOF完了フォルダ監視
            if (Directory.Exists(Properties.Settings.Default.DpofCompletionFolder))
            {
                mWatcher = new FileSystemWatcher();
                mWatcher.Path = Properties.Settings.Default.DpofCompletionFolder;
                // Only file-name events for *.soc directly in the folder are reported; Created,
                // Changed and Renamed all go to the same handler.
                mWatcher.NotifyFilter = (NotifyFilters.FileName);
                mWatcher.Filter = "*.soc";
                mWatcher.IncludeSubdirectories = false;
                mWatcher.Created += new FileSystemEventHandler(tmpfolder_watcher_Changed);
                mWatcher.Changed += new FileSystemEventHandler(tmpfolder_watcher_Changed);
                mWatcher.Renamed += new RenamedEventHandler(tmpfolder_watcher_Changed);
                mWatcher.EnableRaisingEvents = true;

                CCommonLog.logger.Info(string.Format("入力CのDPOF完了フォルダーの監視を開始しました : {0}", mWatcher.Path));
                mOutputToInputControllerDpofThread = new OutputToInputControllerDpofThread(mSettingXML, mOrderList, mExcludedOrderList, mDgvOrderList);
                // The count starts at zero and must be set before BeginInvoke, because ProcThread
                // waits on it as soon as it runs. With a fixed name, a second instance opens the
                // same system semaphore.
                mOutputToInputControllerDpofThread.m_aquSemaphore = new Semaphore(0, 3000, "semaphore_mOutputToInputControllerDpofThread");
                DelegateAsync dlgt = new DelegateAsync(mOutputToInputControllerDpofThread.ProcThread);
                AsyncCallback callback = new AsyncCallback(mOutputToInputControllerDpofThread.EndAsyncCallback);
                // ProcThread runs on a thread-pool thread and returns only if an exception ends
                // it.
                dlgt.BeginInvoke(null, callback, null);
            }
            else
            {
                MessageBox.Show(CMessageMan.getMessage(43473) + System.Environment.NewLine + Properties.Settings.Default.DpofCompletionFolder);
            }
        }


        /// <summary>
        /// C:\Talnovex\BrabeNix\Tmpフォルダにあるsoc監視
        /// </summary>
        private void tmpfolder_watcher_Changed(Object source, FileSystemEventArgs e)
        {
            // Static lock: handlers from every instance run one at a time.
            lock (lockObject)
            {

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

                // One release per event, so a file that raises Created and then Changed wakes the
                // worker twice; the later pass finds the file deleted or still unmatched.
                mOutputToInputControllerDpofThread.m_aquSemaphore.Release(1);
            }
        }

    }
}
