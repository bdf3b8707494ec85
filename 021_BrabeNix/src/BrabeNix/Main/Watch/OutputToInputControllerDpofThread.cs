/*
 * Settles orders when completion marker files appear. On each semaphore release it lists the *.soc
 * files in the completion folder. For each file it looks, in the main list and in the excluded
 * list, for a waiting order whose output folder name is "o" plus the file's base name. A match is
 * marked Done, its source folder is renamed from the o prefix to e, and the marker file is
 * deleted. Each file is handled under OrderList.OrderListLock, and the grid is redrawn after a
 * main-list match.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using BrabeNix.Common;
using BrabeNix.Common.XML;

namespace BrabeNix.Main.Watch
{
    public class OutputToInputControllerDpofThread
    {
        private SettingXML mSettingXML;
        private OrderList mOrderList;
        private OrderList mExcludedOrderList;
        private DataGridView mDgvOrderList;

        private delegate void SetGridDataDelegate(OrderList mOrderList);

        /// <summary>
        /// Set by OutputToInputControllerDpof before ProcThread starts.
        /// </summary>
        public Semaphore m_aquSemaphore;

        public OutputToInputControllerDpofThread(SettingXML pSettingXML, OrderList pOrderList, OrderList pExcludedOrderList, DataGridView pDgvOrderList)
        {
            mSettingXML = pSettingXML;
            mOrderList = pOrderList;
            mDgvOrderList = pDgvOrderList;
            mExcludedOrderList = pExcludedOrderList;
        }

        /// <summary>
        /// Returns "End" only after an exception escapes the outer try; the inner loop never exits
        /// on its own.
        /// </summary>
        public string ProcThread(object param1)
        {
            try
            {
                CCommonLog.logger.Info("入力C DPOF監視スレッド開始");
                while (true)
                {
                    try
                    {
                        //イベントが発生するまで待つ。
                        m_aquSemaphore.WaitOne();
                    }
                    catch (Exception ex)
                    {

                        // A failed wait is logged after two seconds, and the file check below
                        // still runs.
                        Thread.Sleep(2000);

                        CCommonLog.putLogStackTrace(ex.StackTrace);

                    }
                    CCommonLog.logger.Info("入力C DPOF監視スレッド WaitOneを抜けた");

                    //まず、C:\Talnovex\BrabeNix\Tmpフォルダにある*.socを確認
                    string[] files = Directory.GetFiles(Properties.Settings.Default.DpofCompletionFolder, "*.soc", System.IO.SearchOption.TopDirectoryOnly);
                    //ファイル数だけループ
                    foreach (string temporaryDPOFPath in files)
                    {
                        CCommonLog.logger.Info(string.Format("入力C DPOF監視スレッド soc処理候補 : {0}" , temporaryDPOFPath));
                        // Locked per file, so the lists may change between two files of the same
                        // pass.
                        lock (OrderList.OrderListLock)
                        {

                            bool isUpdate = false;

                            //TMPフォルダにソックファイルのファイル名
                            string strWatchFileName = string.Format("o{0}", Path.GetFileNameWithoutExtension(temporaryDPOFPath));

                            //オーダーリストと 比較
                            foreach (OrderItem orderItem in mOrderList.items)
                            {
                                // Only the last segment of outputDpofFolder is compared: 0001.soc
                                // gives o0001, which matches an output folder named o0001 under
                                // any parent. Only WaitingForProcessing items match, so a marker
                                // cannot settle an order twice.
                                if (Path.GetFileName(orderItem.outputDpofFolder) == strWatchFileName && orderItem.mOrderStatus == eOrderStatus.WaitingForProcessing)
                                {
                                    CCommonLog.logger.Info(string.Format("入力C DPOF監視スレッド soc処理(マッチングした) : {0}", temporaryDPOFPath));
                                    //ステータスを Done（処理済み）に変更
                                    orderItem.mOrderStatus = eOrderStatus.Done;

                                    //フォルダ名をoフォルダ→eフォルダに変更
                                    ChangeFolderNameOtoE(orderItem.srcDpofFolder, "e");

                                    isUpdate = true;

                                    //socファイルは削除
                                    File.Delete(temporaryDPOFPath);
                                    // One marker settles at most one main-list item.
                                    break;
                                }
                            }



                            //除外オーダーリストと 比較
                            foreach (OrderItem excludedOrderItem in mExcludedOrderList.items)
                            {
                                // The same file is checked against the excluded list even after a
                                // main-list match deleted it; File.Delete does not throw for a
                                // missing file, so that second delete does nothing. A marker with
                                // no match in either list stays in the folder and is tried again
                                // on every later wake.
                                if (Path.GetFileName(excludedOrderItem.outputDpofFolder) == strWatchFileName && excludedOrderItem.mOrderStatus == eOrderStatus.WaitingForProcessing)
                                {
                                    //ステータスを Done（処理済み）に変更
                                    excludedOrderItem.mOrderStatus = eOrderStatus.Done;

                                    //フォルダ名をoフォルダ→eフォルダに変更
                                    ChangeFolderNameOtoE(excludedOrderItem.srcDpofFolder, "e");

                            
                                    //socファイルは削除
                                    File.Delete(temporaryDPOFPath);
                                    break;
                                }
                            }


                            //表示を更新する
                            if(isUpdate)
                            {
                                this.SetGridData(mOrderList);
                            }
                        }
                    }
                    
                }
            }
            catch (Exception ex)
            {
                // An error such as a failed folder rename ends this worker after logging.
                CCommonLog.logger.Debug(ex.Message);
                CCommonLog.putLogStackTrace(ex.StackTrace);
            }


            return "End";
        }

        public void ChangeFolderNameOtoE(string DpofPath, string one)
        {
            // Replaces the first letter of the source folder's name: X\o0001 with "e" becomes
            // X\e0001, which also drops it from the "o*" search the intake scan uses.
            string parent = Directory.GetParent(DpofPath).FullName;
            string folderName = Path.GetFileName(DpofPath);

            string newPath = Path.Combine(parent, one + folderName.Substring(1));
          

            if (Directory.Exists(DpofPath))
            {
                CCommonLog.logger.Info(string.Format("o[{0}] => e[{1}]", DpofPath, newPath));
                // Directory.Move throws IOException if the target already exists; that leaves
                // ProcThread through the outer catch and ends the worker. A source folder that is
                // already gone is skipped with no log entry.
                Directory.Move(DpofPath, newPath);
            }

        }
        public void EndAsyncCallback(IAsyncResult ar)
        {
        }


        private void SetGridData(OrderList pOrderList)
        {
            // The redraw is marshalled with a blocking Invoke while OrderListLock is held, so the
            // UI thread must not wait on that lock.
            if (mDgvOrderList.InvokeRequired)
            {
                mDgvOrderList.Invoke(new SetGridDataDelegate(SetGridData), new object[] { pOrderList });
            }
            else
            {
                // Rebuilt from scratch, one row per main-list item, with status text, order
                // number, registration time and GUID.
                mDgvOrderList.Rows.Clear();
                foreach (OrderItem orderItem in pOrderList.items)
                {

                    //ステータスで状態表示を切り替える
                    string strOrderStatus = "";
                    switch (orderItem.mOrderStatus)
                    {
                        case eOrderStatus.WaitingForProcessing: strOrderStatus = CMessageMan.getMessage(43464); break;
                        case eOrderStatus.Processing: strOrderStatus = CMessageMan.getMessage(43465); break;
                        case eOrderStatus.Done: strOrderStatus = CMessageMan.getMessage(43458); break;
                        case eOrderStatus.Error: strOrderStatus = CMessageMan.getMessage(9241); break;
                        case eOrderStatus.Delete: strOrderStatus = CMessageMan.getMessage(20127); break;
                        default: strOrderStatus = CMessageMan.getMessage(43472); break;
                    }

                    //登録時刻は yyyy/MM/dd HH:mm:ss
                    string strRegDate = orderItem.RegistrationTime.ToString("yyyy/MM/dd HH:mm:ss");

                    //値を設定する
                    mDgvOrderList.Rows.Add(
                        new object[]{
                            strOrderStatus,
                            orderItem.orderNumber,
                            strRegDate,
                            orderItem.GUID});
                }
            }
        }



    }
}
