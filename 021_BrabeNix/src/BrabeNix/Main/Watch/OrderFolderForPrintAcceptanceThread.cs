/*
 * Scans the print-acceptance intake folder for subfolders named "o..." and registers each new one,
 * either in the main order list that the grid shows or, when the setting routes folders with a PCH
 * line aside, in the excluded list. ProcThread runs one scan at start and another after each
 * release of m_aquSemaphore. Every scan holds OrderList.OrderListLock, so the two shared lists are
 * changed by one thread at a time. UpdateOrderList decides each folder, FuncIsPCHExists reads the
 * folder's MISC/AUTPRINT.MRK, and SetGridData redraws the grid on the UI thread after additions.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BrabeNix.Common;
using BrabeNix.Common.XML;

namespace BrabeNix.Main.Watch
{
    public class OrderFolderForPrintAcceptanceThread
    {
        private SettingXML mSettingXML;
        /// <summary>
        /// Shared with the other watcher workers; this class reads and appends to it only inside
        /// OrderList.OrderListLock.
        /// </summary>
        private OrderList mOrderList;
        private OrderList mExcludedOrderList;
        private DataGridView mDgvOrderList;

        private delegate void SetGridDataDelegate(OrderList mOrderList);

        /// <summary>
        /// Must be assigned before ProcThread reaches WaitOne; each Release(1) by the owner lets
        /// one rescan run.
        /// </summary>
        public Semaphore m_aquSemaphore;

        public OrderFolderForPrintAcceptanceThread(SettingXML pSettingXML, OrderList pOrderList, OrderList pExcludedOrderList, DataGridView pDgvOrderList)
        {
            mSettingXML = pSettingXML;
            mOrderList = pOrderList;
            mDgvOrderList = pDgvOrderList;
            mExcludedOrderList = pExcludedOrderList;
        }


        /// <summary>
        /// Runs for the life of the worker; param1 is ignored. "End" is returned only when an
        /// exception escapes the outer try, since the inner loop has no exit.
        /// </summary>
        public string ProcThread(object param1)
        {
            try
            {
                //DPOFをオーダーリストに追加
                lock (OrderList.OrderListLock)
                {
                    // The one-second pause happens while OrderListLock is held, so other threads
                    // wanting the lock wait through it.
                    Thread.Sleep(1000);
                    this.UpdateOrderList();
                }

                while (true)
                {
                    try
                    {
                        //イベントが発生するまで待つ。
                        m_aquSemaphore.WaitOne();
                    }
                    catch (Exception ex)
                    {

                        // A failed wait is logged after a two-second pause and the scan below
                        // still runs; if the wait keeps failing, the loop rescans every two
                        // seconds.
                        Thread.Sleep(2000);

                        CCommonLog.putLogStackTrace(ex.StackTrace);

                    }

                    //排他チェック
                    //DPOFをオーダーリストに追加
                    lock (OrderList.OrderListLock)
                    {
                        this.UpdateOrderList();
                    }

                }
            }
            catch (Exception ex)
            {
                // Any exception from a scan, for example from Directory.GetDirectories, lands here
                // and ends the worker.
                CCommonLog.logger.Debug(ex.Message);
                CCommonLog.putLogStackTrace(ex.StackTrace);
            }


            return "End";
        }


        public void EndAsyncCallback(IAsyncResult ar)
        {
        }



        /// <summary>
        /// Each call reconsiders every "o*" folder still present in the intake folder, so it must
        /// run under OrderListLock to keep appends from racing other threads.
        /// </summary>
        private void UpdateOrderList()
        {
            //オーダーフォルダ取り込みフォルダのおフォルダをサーチ
            string[] dirs = Directory.GetDirectories(mSettingXML.OrderFolderForPrintAcceptance, "o*");

            //監視対象フォルダ内のディレクトリ数だけ繰り返し
            bool IsUpdate = false;

            foreach (string srcDPOF in dirs)
            {
                //オーダーリストと 比較
                bool IsDuplicated = false;
                // A folder counts as a duplicate only when an item with the same full path is
                // still WaitingForProcessing; if o0001 is still present but its item is Done, a
                // new item for o0001 is appended.
                foreach (OrderItem orderItem in mOrderList.items)
                {
                    if(srcDPOF == orderItem.srcDpofFolder && orderItem.mOrderStatus == eOrderStatus.WaitingForProcessing)
                    {
                        IsDuplicated = true;
                        break;
                    }
                }

                if(!IsDuplicated)
                {
                    //オーダーリストに追加
                    CCommonLog.logger.Info(string.Format("oフォルダーの取り込みを開始する : {0}", srcDPOF));

                    //PCHファイルがあるDPOFを取り込むときは、MISC/AUTPRINT.MRKを確認する
                    bool IsPCHExists = false;
                    // The AUTPRINT.MRK test runs only when the setting is NotExistsPCH; for any
                    // other target type every new folder goes to the main list.
                    if (mSettingXML.mTargetDPOFType == eTargetDPOFType.NotExistsPCH)
                    {
                        IsPCHExists = FuncIsPCHExists(srcDPOF);
                    }
                    else
                    {
                        IsPCHExists = false;
                    }


                    //MISC/AUTPRINT.MRKにPRT PCH = がない場合・取り込み対象DPOFタイプがrAllDPOFの場合
                    if (!IsPCHExists)
                    {
                        CCommonLog.logger.Info(string.Format("PCHが存在しないので、オーダーリストに追加する : {0}", Path.GetFileName(srcDPOF)));
                        // The item is appended first and then filled through the last index, which
                        // relies on the caller's lock to keep other threads from appending in
                        // between.
                        mOrderList.items.Add(new OrderItem());
                        mOrderList.items[mOrderList.items.Count-1].mOrderStatus = eOrderStatus.WaitingForProcessing;
                        mOrderList.items[mOrderList.items.Count - 1].orderNumber = Path.GetFileName(srcDPOF);
                        mOrderList.items[mOrderList.items.Count - 1].RegistrationTime = DateTime.Now;
                        mOrderList.items[mOrderList.items.Count - 1].srcDpofFolder = srcDPOF;

                        IsUpdate = true;
                    }
                    
                    //MISC/AUTPRINT.MRKにPRT PCH = がある場合
                    else
                    {
                        CCommonLog.logger.Info(string.Format("PCHが存在するので、DPOF出力を行う : {0}", Path.GetFileName(srcDPOF)));

                        //入力ロジックで使用したオーダー番号に置き換えてoutputdpofを生成する
                        AutPrintMrkInfo autprintmrkinfo = new AutPrintMrkInfo();
                        // outputDPOF is given ExcludedDPOFFile and the source folder name; its
                        // return value becomes outputDpofFolder, the key the completion workers
                        // match on.
                        autprintmrkinfo.readAutPrintMrk(srcDPOF);

                        mExcludedOrderList.items.Add(new OrderItem());
                        mExcludedOrderList.items[mExcludedOrderList.items.Count - 1].outputDpofFolder = autprintmrkinfo.outputDPOF(mSettingXML.ExcludedDPOFFile, Path.GetFileName(srcDPOF));
                        mExcludedOrderList.items[mExcludedOrderList.items.Count - 1].mOrderStatus = eOrderStatus.WaitingForProcessing;
                        mExcludedOrderList.items[mExcludedOrderList.items.Count - 1].orderNumber = Path.GetFileName(srcDPOF);
                        mExcludedOrderList.items[mExcludedOrderList.items.Count - 1].RegistrationTime = DateTime.Now;
                        mExcludedOrderList.items[mExcludedOrderList.items.Count - 1].srcDpofFolder = srcDPOF;
                    }
                }
            }

            //表示を更新する
            if(IsUpdate)
            {
                // Only additions to the main list trigger a redraw; excluded additions leave
                // IsUpdate false.
                this.SetGridData(mOrderList);
            }

        }

        /// <summary>
        /// PCHがあるかどうか
        /// </summary>
        /// <param name="dpofPath"></param>
        /// <returns></returns>
        private bool FuncIsPCHExists(string dpofPath)
        {
            //AUTPRINT.MRK内にPRT PCH =があるかどうか
            string mrkPath = Path.Combine(dpofPath, "MISC", "AUTPRINT.MRK");
            // A folder without MISC/AUTPRINT.MRK counts as having no PCH and goes to the main
            // list.
            if (File.Exists(mrkPath))
            {
                Encoding enc = Encoding.GetEncoding("shift_jis");
                // The file is read as Shift_JIS, and a line qualifies only if it begins exactly
                // with "PRT PCH = ", spaces included; "PRT PCH=" would not match.
                string[] s = File.ReadAllLines(mrkPath, enc);

                bool IsPCHExists = false;

                foreach(string line in s)
                {
                    if(line.StartsWith("PRT PCH = "))
                    {
                        IsPCHExists = true;
                        break;
                    }
                }
                return IsPCHExists;
            }
            else
            {
                return false;
            }
        }

        
        private void SetGridData(OrderList pOrderList)
        {
            // This runs on the worker thread, so Invoke marshals the redraw and blocks until the
            // UI thread runs it. The caller still holds OrderListLock, so the UI thread must not
            // wait on that lock.
            if (mDgvOrderList.InvokeRequired)
            {
                mDgvOrderList.Invoke(new SetGridDataDelegate(SetGridData), new object[] { pOrderList });
            }
            else
            {
                // The grid is rebuilt from scratch, one row per item in list order, with status
                // text, order number, registration time and GUID; this order must match the grid's
                // columns.
                mDgvOrderList.Rows.Clear();
                foreach(OrderItem orderItem in pOrderList.items)
                {

                    //ステータスで状態表示を切り替える
                    string strOrderStatus = "";
                    // Any status without a case here shows the default message text.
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
