/*
 * Worker for one watched output folder. After each semaphore release it lists every subfolder, and
 * for each one named e... or q... it derives the matching o... path. It then looks in the main
 * list and in the excluded list for an order whose outputDpofFolder equals that path. A match is
 * marked Done and ChangeFolderNameOtoE is called with the order's source folder and the leading
 * letter. Each subfolder is handled under OrderList.OrderListLock, and the grid is redrawn only
 * after a main-list match.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using BrabeNix.Common;
using BrabeNix.Common.XML;

namespace BrabeNix.Main.Watch
{
    public class OutputToEZCThread
    {
        private delegate void SetGridDataDelegate(OrderList mOrderList);

        /// <summary>
        /// Assigned by OutputToEZC before ProcThread starts; each Release(1) there produces one
        /// full rescan here.
        /// </summary>
        public Semaphore m_aquSemaphore;

        public OutputToEZCThread(SettingXML pSettingXML, OrderList pOrderList, OrderList pExcludedOrderList, DataGridView pDgvOrderList, string watchFolder)
        {
            mSettingXML = pSettingXML;
            mOrderList = pOrderList;
            mDgvOrderList = pDgvOrderList;
            mExcludedOrderList = pExcludedOrderList;
            mWatchFolder = watchFolder;

        }

        private SettingXML mSettingXML;
        private OrderList mOrderList;
        private OrderList mExcludedOrderList;
        private DataGridView mDgvOrderList;

        private string mWatchFolder;




        /// <summary>
        /// Loops until an exception escapes the outer try; only then does it return "End".
        /// </summary>
        public string ProcThread(object param1)
        {
            try
            {
                while (true)
                {
                    try
                    {
                        //イベントが発生するまで待つ。
                        m_aquSemaphore.WaitOne();
                    }
                    catch (Exception ex)
                    {

                        // A failed wait is logged after a two-second pause, and the rescan still
                        // runs.
                        Thread.Sleep(2000);

                        CCommonLog.putLogStackTrace(ex.StackTrace);

                    }


                    //eフォルダの取りうる状態は以下のみ
                    //c_eフォルダ生成途中
                    //e----eフォルダ
                    //q--_qフォルダ
                    //o-_oフォルダ(これは見に来てないはず)

                    //eフォルダ・qフォルダをマッチング対象とする
                    foreach(string subFolder in Directory.GetDirectories(mWatchFolder, "*"))
                    {
                        //出力フォルダ名(eフォルダではなく、出力フォルダをマッチング対象にする)　※ウォッチフォルダがOutputフォルダになったので
                        string testFolderName = Path.GetFileName(subFolder);


                        //取り込みDPOFとマッチングしているか？
                        if (testFolderName.StartsWith("e") || testFolderName.StartsWith("q"))
                        {
                            // The lock is taken per subfolder, so other threads can change the
                            // lists between two subfolders of the same scan.
                            lock (OrderList.OrderListLock)
                            {

                                bool isUpdate = false;


                                //ウォッチフォルダ名作成
                                string outDPOFName = "o" + testFolderName.Substring(1);//eフォルダ名は1文字目がe
                                // For e0001 this gives o0001 under the watch folder, compared as a
                                // full path, so outputDpofFolder must use the same spelling of the
                                // watch folder path.
                                string outDPOFPath = Path.Combine(mWatchFolder, outDPOFName);//ウォッチフォルダ配下のoフォルダフルパスを作成

                                //ファイル名差し替えよう(これは除外DPOFため)
                                string one;//eフォルダ名で使う１文字（eもしくはq）
                                // The leading letter is kept so ChangeFolderNameOtoE gives the
                                // source folder the same prefix: e for e folders, q for q folders.
                                if (testFolderName.StartsWith("e"))
                                {
                                    one = "e";

                                }
                                else
                                {
                                    one = "q";

                                }

                                //オーダーリスト(PCH付)操作
                                foreach (OrderItem orderItem in mOrderList.items)
                                {
                                    // Status is not checked, so an item already Done matches again
                                    // on every later scan while its e or q folder remains, and the
                                    // grid is redrawn each time.
                                    if (orderItem.outputDpofFolder == outDPOFPath)
                                    {
                                        //処理済に変更
                                        orderItem.mOrderStatus = eOrderStatus.Done;

                                        //フォルダ名をoフォルダ→eフォルダに変更
                                        ChangeFolderNameOtoE(orderItem.srcDpofFolder, one);

                                        isUpdate = true;

                                        // Only the first matching item in each list is handled.
                                        break;
                                    }
                                }

                                //オーダーリスト(PCH除外)操作
                                foreach(OrderItem excludedOrderItem in mExcludedOrderList.items)
                                {
                                    // A match here leaves isUpdate unchanged, since the grid shows
                                    // the main list only.
                                    if (excludedOrderItem.outputDpofFolder == outDPOFPath)
                                    {
                                        //処理済に変更
                                        excludedOrderItem.mOrderStatus = eOrderStatus.Done;

                                        //フォルダ名をoフォルダ→eフォルダに変更
                                        ChangeFolderNameOtoE(excludedOrderItem.srcDpofFolder, one);

                                        break;
                                    }
                                }


                                //表示を更新する
                                if (isUpdate)
                                {
                                    this.SetGridData(mOrderList);
                                }
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // An error escaping a scan, for example from Directory.GetDirectories or the
                // folder-name helper, ends this worker after logging.
                CCommonLog.logger.Debug(ex.Message);
                CCommonLog.putLogStackTrace(ex.StackTrace);
            }


            return "End";
        }

        public void ChangeFolderNameOtoE(string DpofPath, string one)
        {
            // Builds the target by replacing the first character of the last path segment: X\o0001
            // with "q" gives X\q0001. DpofPath needs a parent directory and a non-empty last
            // segment, or GetParent or Substring throws.
            string parent = Directory.GetParent(DpofPath).FullName;
            string folderName = Path.GetFileName(DpofPath);

            string newPath = Path.Combine(parent, one + folderName.Substring(1));


            if (Directory.Exists(DpofPath))
            {
                CCommonLog.logger.Info(string.Format("o[{0}] => e[{1}]", DpofPath, newPath));
            }

        }
        public void EndAsyncCallback(IAsyncResult ar)
        {
        }


        private void SetGridData(OrderList pOrderList)
        {
            // The redraw is marshalled with a blocking Invoke while the caller holds
            // OrderListLock, so the UI thread must not wait on that lock.
            if (mDgvOrderList.InvokeRequired)
            {
                mDgvOrderList.Invoke(new SetGridDataDelegate(SetGridData), new object[] { pOrderList });
            }
            else
            {
                // Rebuilt from scratch: one row per main-list item in list order, with status
                // text, order number, registration time and GUID.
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
