/*
 * Watches a configured folder for order folders, lets a background worker process them, and
 * handles export and distribution requests for orders by GUID. Any folder event whose name starts
 * with "o" only logs and adds one count to a named semaphore; the worker started in the
 * constructor is handed that semaphore together with the shared order lists and grid.
 * ProcFileExport and ProcDistribute look up orders under OrderList.OrderListLock. The export path
 * renames the order folder and updates the grid row's status text.
 */
using BrabeNix.Common;
using BrabeNix.Common.XML;
using System;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using System.IO;

namespace BrabeNix.Main.Watch
{
    /// <summary>
    /// Owns the folder watcher and the worker it signals; the constructor must see an existing
    /// folder, or no watcher, worker or semaphore is created.
    /// </summary>
    public class OrderFolderForPrintAcceptance
    {
        private delegate string DelegateAsync(object param1);
        private SettingXML mSettingXML = null;
        private OrderList mOrderList = null;
        private OrderList mExcludedOrderList = null;
        private DataGridView mDgvOrderList = null;
        private FileSystemWatcher mWatcher = null;
        private OrderFolderForPrintAcceptanceThread mOrderFolderForPrintAcceptanceThread = null;

        [DllImport("talmevexCore280.dll")] 
        private static extern void PasswordRestore(string idHex, StringBuilder id);              

        /// <summary>
        /// When the folder is missing, only a message box is shown, so
        /// mOrderFolderForPrintAcceptanceThread stays null and the event handler is never attached.
        /// </summary>
        public OrderFolderForPrintAcceptance(SettingXML pSettingXML, OrderList pOrderList, OrderList pExcludedOrderList, DataGridView pDgvOrderList)
        {
            mSettingXML = pSettingXML;
            mOrderList = pOrderList;
            mDgvOrderList = pDgvOrderList;
            mExcludedOrderList = pExcludedOrderList;

            if (Directory.Exists(mSettingXML.OrderFolderForPrintAcceptance))
            {
                //****************************非同期処理を変えるならここから******************************//

                mWatcher = new System.IO.FileSystemWatcher();
                mWatcher.Path = mSettingXML.OrderFolderForPrintAcceptance;
                // Only directory-name changes are reported, not file writes, so the watcher reacts
                // to order folders appearing, disappearing or being renamed.
                mWatcher.NotifyFilter = NotifyFilters.DirectoryName;
                mWatcher.Filter = "o*";
                mWatcher.IncludeSubdirectories = false;
                // All four event kinds share one handler, so every kind of change produces one
                // signal to the worker.
                mWatcher.Created += new FileSystemEventHandler(infolder_watcher_Changed);
                mWatcher.Changed += new FileSystemEventHandler(infolder_watcher_Changed);
                mWatcher.Deleted += new FileSystemEventHandler(infolder_watcher_Changed);
                mWatcher.Renamed += new RenamedEventHandler(infolder_watcher_Changed);

                mWatcher.EnableRaisingEvents = true;
                CCommonLog.logger.Info(string.Format("SPL出力フォルダーの監視を開始しました : {0}", mWatcher.Path));
                // The worker gets the same list and grid instances as this class, so both sides
                // must take OrderList.OrderListLock when touching the lists.
                mOrderFolderForPrintAcceptanceThread = new OrderFolderForPrintAcceptanceThread(mSettingXML, mOrderList, mExcludedOrderList, mDgvOrderList);
                // Starts at zero, so the worker has no pending signals until the first folder
                // event; at most 3000 signals can be pending at once.
                mOrderFolderForPrintAcceptanceThread.m_aquSemaphore = new Semaphore(0, 3000, "semaphore_OrderFolderForPrintAcceptance");
                //スレッドの生成
                DelegateAsync delegateAsync = mOrderFolderForPrintAcceptanceThread.ProcThread;
                //非同期呼出開始
                AsyncCallback st_fcb = mOrderFolderForPrintAcceptanceThread.EndAsyncCallback;
                // Runs ProcThread on a thread-pool thread and calls EndAsyncCallback when it
                // returns, so the constructor returns without waiting for it.
                delegateAsync.BeginInvoke(null, st_fcb, null);

                //****************************非同期処理を変えるならここまで******************************//
            }
            else
            {
                MessageBox.Show(CMessageMan.getMessage(43473) + System.Environment.NewLine + mSettingXML.OrderFolderForPrintAcceptance);
            }
        }

        /// <summary>
        /// Runs on the watcher's thread, not the UI thread; it does no folder work itself and only
        /// logs the change kind.
        /// </summary>
        private void infolder_watcher_Changed(object source, FileSystemEventArgs e)
        {
            switch (e.ChangeType){
                case WatcherChangeTypes.Changed: CCommonLog.logger.Debug(string.Format("変更 : {0} : {1}", e.FullPath, e.Name)); break;
                case WatcherChangeTypes.Created: CCommonLog.logger.Debug(string.Format("作成 : {0} : {1}", e.FullPath, e.Name)); break;
                case WatcherChangeTypes.Deleted: CCommonLog.logger.Debug(string.Format("削除 : {0} : {1}", e.FullPath, e.Name)); break;
                case WatcherChangeTypes.Renamed: CCommonLog.logger.Debug(string.Format("名前変更 : {0} : {1}", e.FullPath, e.Name)); break;
            }


            // Each event adds exactly one count, so a burst of N folder changes lets the worker
            // pass its wait N times.
            mOrderFolderForPrintAcceptanceThread.m_aquSemaphore.Release(1);//ここで、非同期実行させる
        }
        
        //------------------------------------------------------------
        //右クリック ファイル出力
        //------------------------------------------------------------
        public string ProcFileExport(string exportFolder, string pGUID)
        {
            // If no order matches, outputFolderName stays empty, Path.Combine returns exportFolder
            // unchanged, and that folder is still created while nothing is copied.
            bool foundSrcFolder = false;
            string DpofOriginalFolder = "";
            string outputFolderName = "";
            lock(OrderList.OrderListLock)
            {
                foreach (OrderItem pOrderItem in this.mOrderList.items)
                {
                    // Takes the first order whose GUID matches and whose source folder still
                    // exists; the folder name becomes the export subfolder name.
                    if (pOrderItem.GUID == pGUID && Directory.Exists(pOrderItem.srcDpofFolder))
                    {
                        foundSrcFolder = true;
                        DpofOriginalFolder = pOrderItem.srcDpofFolder;
                        outputFolderName = Path.GetFileName(DpofOriginalFolder);
                        break;
                    }
                }
            }
            

            exportFolder = Path.Combine(exportFolder, outputFolderName);
            if (!Directory.Exists(exportFolder)) { Directory.CreateDirectory(exportFolder); }//'---フォルダ作成
            if (foundSrcFolder)
            {

                AutPrintMrkInfo autoPrintMarkInfo = new AutPrintMrkInfo();
                // Each job read from the AUTPRT.MRK file gives one source image path to copy.
                autoPrintMarkInfo.readAutPrintMrk(DpofOriginalFolder);//「AUTPRT.MRK」ファイル読み込み
                //'-----ファイルをコピーして、エクスポートファイルを作成する
                foreach (AutPrintMrkInfoJOB am in autoPrintMarkInfo.mAutPrintMrkInfoJOBList)
                {
                    // Both names start in the export folder, and the suffix is always built from
                    // this base name, so suffixes never stack.
                    string srcImageFileName = Path.Combine(exportFolder, System.IO.Path.GetFileName(am.IMG_SRC_FullPath));
                    string dstImageFileName = Path.Combine(exportFolder, System.IO.Path.GetFileName(am.IMG_SRC_FullPath));
                    int i = 1;
                    // Picks the first free name: if IMG.jpg exists, IMG_1.jpg is tried, then
                    // IMG_2.jpg, and so on, so earlier exported images are never overwritten.
                    while (File.Exists(dstImageFileName))
                    {
                        String dstImageFileNameWithoutExt = Path.GetFileNameWithoutExtension(srcImageFileName);
                        String dstImageFileNameExt = Path.GetExtension(srcImageFileName);
                        String renameDstImageFileName = String.Format("{0}_{1}{2}", dstImageFileNameWithoutExt, i, dstImageFileNameExt);
                        i = i + 1;
                        dstImageFileName = Path.Combine(exportFolder, renameDstImageFileName);
                    }
                    File.Copy(am.IMG_SRC_FullPath, dstImageFileName, true);
                }


                lock (OrderList.OrderListLock)
                {
                    foreach (OrderItem pOrderItem in this.mOrderList.items)
                    {
                        if (pOrderItem.GUID == pGUID)
                        {
                            // Swaps the first character of the folder name for "e" in the same
                            // parent folder, for example "o123" becomes "e123".
                            string outpuFolderName = "e" + Path.GetFileName(pOrderItem.srcDpofFolder).Substring(1);
                            outpuFolderName = Path.Combine(Path.GetDirectoryName(pOrderItem.srcDpofFolder), outpuFolderName);
                            // The rename happens only after all images are copied; if a copy
                            // throws, the folder keeps its name and the status is not set to Done.
                            Directory.Move(pOrderItem.srcDpofFolder, outpuFolderName);
                            pOrderItem.mOrderStatus = eOrderStatus.Done;
                            // The status is stored on the order item and shown in the grid row
                            // while the list lock is still held.
                            ChangeItemStatus(pGUID, pOrderItem.mOrderStatus);
                            break;
                        }
                    }
                }
            }
            // Returns the export subfolder when an order was found, otherwise the folder that was
            // passed in.
            return exportFolder; 
        }
        private void ChangeItemStatus(string pGUID, eOrderStatus status)
        {
            // Does not stop at the first match, so every row with this GUID gets the new status
            // text.
            for (int i = 0; i < this.mDgvOrderList.Rows.Count; i++)
            {
                if (pGUID == this.mDgvOrderList.Rows[i].Cells["colGUID"].Value.ToString())
                {
                    // Any status outside the five listed cases shows the "unknown status" text.
                    switch (status)
                    {
                        case eOrderStatus.WaitingForProcessing:
                            this.mDgvOrderList.Rows[i].Cells["colStatus"].Value = CMessageMan.getMessage(43464);//"出力処理待ちです。";
                            break;
                        case eOrderStatus.Processing:
                            this.mDgvOrderList.Rows[i].Cells["colStatus"].Value = CMessageMan.getMessage(43465);//"出力処理中です。";
                            break;
                        case eOrderStatus.Done:
                            this.mDgvOrderList.Rows[i].Cells["colStatus"].Value = CMessageMan.getMessage(43458);//"正常に出力処理されました。";
                            break;
                        case eOrderStatus.Error:
                            this.mDgvOrderList.Rows[i].Cells["colStatus"].Value = CMessageMan.getMessage(9241);//エラーが発生しました。
                            break;
                        case eOrderStatus.Delete:
                            this.mDgvOrderList.Rows[i].Cells["colStatus"].Value = CMessageMan.getMessage(20127);//"削除しました。";
                            break;
                        default:
                            this.mDgvOrderList.Rows[i].Cells["colStatus"].Value = CMessageMan.getMessage(43472);//"ステータス不明。";
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds an order's DPOF output for one target, applying that target's sort and rename
        /// options and the given PCH number.
        /// </summary>
        public void ProcDistribute(string pGUID, TargetDPOF targetDpof, int pPCHNo, string tempFolder)
        {
            CCommonLog.logger.Info( string.Format("DPOFファイル出力処理開始 : {0} : {1} : {2}", pPCHNo, targetDpof.name, targetDpof.OutputFolder));
            //'--------
            //'---正常な注文書かチェック
            //'--------
            bool foundSrcFolder = false;
            string DpofOriginalFolder = "";
            // Holds an empty item until a match is found; it is only used when foundSrcFolder is
            // true.
            OrderItem DpofOriginalFolderItem = new OrderItem();
            int pOrderItemIndex = 0;
            lock (OrderList.OrderListLock)
            {
                foreach (OrderItem pOrderItem in this.mOrderList.items)
                {
                    if (pOrderItem.GUID == pGUID)
                    {
                        // An order whose folder has been removed is passed over and the search
                        // goes on, so a call for a deleted order changes nothing.
                        if (!Directory.Exists(pOrderItem.srcDpofFolder)) { continue; }//注文書が削除されている場合は何もしない
                        foundSrcFolder = true;
                        DpofOriginalFolder = pOrderItem.srcDpofFolder;
                        DpofOriginalFolderItem = pOrderItem;
                        break;
                    }
                    pOrderItemIndex++;
                }
                // All DPOF work below runs inside the list lock, so other users of the list wait
                // until the output is written.
                if (foundSrcFolder)
                {
                    //'--------
                    //'---AUTPRT.MRKファイルの情報から最新のAUTPRT.MRKファイルを作り直す
                    //'--------
                    AutPrintMrkInfo autoPrintMarkInfo = new AutPrintMrkInfo();
                    autoPrintMarkInfo.readAutPrintMrk(DpofOriginalFolder);

                    //'-----選択機能 ソートにチェックマーク
                    if (targetDpof.IsSort == (eIsSort.Sort))
                    {
                        autoPrintMarkInfo.Sort();
                    }

                    //'-----選択機能 リネームにチェックマーク
                    if (targetDpof.IsRenama == (eIsRename.Rename))
                    {
                        // Renaming is given tempFolder as its working location.
                        autoPrintMarkInfo.Rename(tempFolder);
                    }

                    //'-----PCHNo記入
                    autoPrintMarkInfo.setPCHNo(pPCHNo);
                    //'-----DPOFファイル出力先．DPOF出力フォルダを取得する
                    this.mOrderList.items[pOrderItemIndex].outputDpofFolder = autoPrintMarkInfo.outputDPOF(targetDpof, DpofOriginalFolderItem);
                }
            }

        }
    }
}
