/*
 * Manages image-creation work for a set of printers. The constructor starts one main processing
 * routine and a configurable number of picture worker routines, each with its own message slot,
 * semaphore and completion event. Initialize must run before any queue work, because it creates
 * m_cPrinterQueueAdmin, which holds the media queue and each printer's common and express queues.
 * The abort paths drain those queues, rebuild them without the target order, and then wait on the
 * per-worker AutoResetEvents for workers that were busy. m_lockObject guards the shared order-ID
 * lists, the ThreadMsg slots and most of the queue rebuilds.
 */
using System;
using System.Collections;
using System.Threading;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.TALMEVEXImgIFCs;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Drawing;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Windows.Forms;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.OutImageCreate
{
	public partial class OutImageCreate
	{
        private TALMEVEXImgIFCs talmevexImgIF = new TALMEVEXImgIFCs();									// <summary>TALMEVEXImgIFCsのインスタンス</summary>

        public List<string> strOrgFileName      = new List<string>();           			// <summary> 出力元オリジナルファイル名</summary>
        // 削除対象Order_IDリスト
        private List<string> deleteOrderIDs     = new List<string>();                            // <summary> 削除対象Order_IDリスト </summary>
        // 削除対象Order_IDのメディアリスト
        private List<string> deleteMediaOrderIDs = new List<string>();                            // <summary> 削除対象Order_IDのメディアリスト </summary>

        //コンソール画像作成用スレッド数
        private int m_ImageThreadNum = 2;

        //中止要求「しない」設定(kcp10034)追加にともないクラス変数に変更
        private List<string> m_No0List = new List<string>();
        /// <summary>
        /// Guards deleteOrderIDs, m_No0List and the reads of ThreadMsg. It also guards the media
        /// and common queue rebuilds in AbortMediaSub and AbortComSub, and ThreadMsg slots are
        /// tested against null under it to decide whether a worker is idle.
        /// </summary>
        private readonly object m_lockObject = new object();

        /// <summary>
        /// Index 0 is set by Abort and index 1 by AbortMedia. Each holds true when WaitBusyThreads
        /// returned false for that request.
        /// </summary>
        private bool[] m_bAbortTimeouted = new bool[3];
        // 入力系キャンセルリストを保持する配列
        private ArrayList m_AryInputAbortInf = new ArrayList();


		/// <summary>
		///	メディア用プリントキュー補正処理
		/// </summary>
		/// <param name="List<string> Order_IDs">変更後のオーダID一覧</param>
		/// <param name="List<bool> state">変更後の状態一覧</param>
		/// <remarks></remarks>
		private void ChangeMediaQueue_sub(List<string> Order_IDs, List<bool> state)
        {
            // Each dequeued media item is sorted into one of four holding areas: kitu holds frames
            // of listed orders whose state is true (these get sorted), createJob holds frames of
            // listed orders whose state is false, iniJob holds frames of orders not in Order_IDs,
            // and othereJob holds every non-frame item.
            ArrayList kitu = new ArrayList();
            Queue<object> createJob = new Queue<object>();
            Queue<object> othereJob = new Queue<object>();
            Queue<object> iniJob = new Queue<object>();
            SORTING_KOMA_INFO oSortingKomaInfo;
            object o;
            string orderId;
            int j;

            //コマの切り出し
            while (m_cPrinterQueueAdmin.GetMediaQueCnt() > 0)
            {
                oSortingKomaInfo = new SORTING_KOMA_INFO();
                // The loop condition rereads the count on each pass, so the media queue is emptied
                // completely. Every item is pushed back below, so nothing is lost, only reordered.
                o = m_cPrinterQueueAdmin.DequeMedia();
                if (o.GetType() == typeof(M_CREATEIMAGE_INFO) || o.GetType() == typeof(M_CREATE_PRINTIMAGE_INFO))
                {
                    j = 0;
                    if (o.GetType() == typeof(M_CREATEIMAGE_INFO))
                    {
                        orderId = ((M_CREATEIMAGE_INFO)o).Order_ID;
                        var iPrinterNo = ((M_CREATEIMAGE_INFO)o).Media_No[0];
                    }
                    else
                    {
                        orderId = ((M_CREATE_PRINTIMAGE_INFO)o).Order_ID;
                        var iPrinterNo = ((M_CREATE_PRINTIMAGE_INFO)o).Media_No[0];
                    }
                    // The search breaks on the first match, leaving j below Order_IDs.Count. If
                    // nothing matches, j ends equal to Count. Example: Order_IDs=[A,B],
                    // state=[true,false]: a frame of A goes to kitu with i_OrderNo 0, a frame of B
                    // goes to createJob, and a frame of C leaves j=2 and goes to iniJob.
                    for (j = 0; j < Order_IDs.Count; j++)
                    {
                        if (orderId == Order_IDs[j])
                        {
                            if (state[j])
                            {
                                // Stores the frame's position in Order_IDs together with the
                                // frame, so each kitu entry carries both for the comparer.
                                oSortingKomaInfo.i_OrderNo = j;
                                oSortingKomaInfo.oKoma = o;
                                kitu.Add(oSortingKomaInfo);
                            }
                            else
                            {
                                createJob.Enqueue(o);
                            }
                            break;
                        }
                    }
                    if (j >= Order_IDs.Count)
                    {
                        iniJob.Enqueue(o);
                    }
                }
                else
                {
                    othereJob.Enqueue(o);
                }
            }

            //フレーム以外の取り出し
            while (othereJob.Count > 0)
            {
                // The rebuilt queue order is: non-frame items first in their original order, then
                // the sorted frames, then frames of orders with state false, then frames of
                // unlisted orders.
                m_cPrinterQueueAdmin.EnqueMedia(othereJob.Dequeue());
            }
            //残ったフレームをコスト順にソート
            MediaOrderComparer oSortComparer = new MediaOrderComparer();
            // ArrayList.Sort is not a stable sort, so frames that compare equal may not keep their
            // dequeue order.
            kitu.Sort(oSortComparer);
            for (int i = 0; i < kitu.Count; i++)	//迂回用キューに積んだ要素を取り出し
            {
                m_cPrinterQueueAdmin.EnqueMedia(((SORTING_KOMA_INFO)kitu[i]).oKoma);
            }
            //ここまできたら、迂回用キューをキューに積みなおし。
            while (createJob.Count > 0)
            {
                m_cPrinterQueueAdmin.EnqueMedia(createJob.Dequeue());
            }
            while (iniJob.Count > 0)
            {
                m_cPrinterQueueAdmin.EnqueMedia(iniJob.Dequeue());
            }
        }

        /// <summary>
        /// 自ホストのIPアドレス取得（IPv4優先）
        /// </summary>
        public static string getIpAddress()
        {
            // Returns the first IPv4 address of the host. If there is none, it falls back to the
            // last address in the list whatever its family, which assumes the list is not empty.
            IPHostEntry hostEntry = Dns.GetHostEntry(Dns.GetHostName());
            string address = string.Empty;
            for (int i = 0; i < hostEntry.AddressList.Length; i++)
            {
                if (hostEntry.AddressList[i].AddressFamily == AddressFamily.InterNetwork)
                {
                    address = hostEntry.AddressList[i].ToString();
                    break;
                }
            }
            if (address == string.Empty)
            {
                address = hostEntry.AddressList[hostEntry.AddressList.Length - 1].ToString();
            }
            return address;
        }

        /// <summary>
        /// 要求先プリンタのIPアドレス取得
        /// </summary>
        private string getIpAdress(object Request)
        {
            // Returns an empty string when the request is not a T_CREATEIMAGE_INFO, when the
            // selected printer has no IP entry, or when any exception occurs (the exception is
            // logged). The printer is chosen by using dec_PrinterInf[0] as an index into
            // m_VPrinters_Info of the first structAllPrnInf entry.
            string address = string.Empty;
            try
            {
                if (Request.GetType() == typeof(T_CREATEIMAGE_INFO))
                {
                    T_CREATEIMAGE_INFO createInfo = (T_CREATEIMAGE_INFO)Request;
                    ALLPRNXML allPrnInf = (ALLPRNXML)createInfo.structAllPrnInf[0];
                    if (allPrnInf.m_VPrinters_Info[createInfo.dec_PrinterInf[0]].m_VIPAddress.Count > 0)
                    {
                        address = allPrnInf.m_VPrinters_Info[createInfo.dec_PrinterInf[0]].m_VIPAddress[0];
                    }
                }
            }
            catch (Exception ex)
            {
                CCommonLog.outimageCreateLog.LogToMemory(0, string.Format("getIpAdress() Exception : {0} : {1}", ex.Message, ex.GetType().ToString()));
                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, ex.StackTrace);
            }
            return address;
        }

        /// <summary>
        /// 要求先プリンタの機種ID取得
        /// </summary>
        private int getMachineTypeID(object Request)
        {
            // Uses the same lookup as getIpAdress, but returns 0 for a non-T_CREATEIMAGE_INFO
            // request, for an empty machine-type list, or after a logged exception.
            int machineTypeID = 0;
            try
            {
                if (Request.GetType() == typeof(T_CREATEIMAGE_INFO))
                {
                    T_CREATEIMAGE_INFO createInfo = (T_CREATEIMAGE_INFO)Request;
                    ALLPRNXML allPrnInf = (ALLPRNXML)createInfo.structAllPrnInf[0];
                    if (allPrnInf.m_VPrinters_Info[createInfo.dec_PrinterInf[0]].m_VMachineTypeID.Count > 0)
                    {
                        machineTypeID = allPrnInf.m_VPrinters_Info[createInfo.dec_PrinterInf[0]].m_VMachineTypeID[0];
                    }
                }
            }
            catch (Exception ex)
            {
                CCommonLog.outimageCreateLog.LogToMemory(0, string.Format("getMachineTypeID Exception : {0} : {1}", ex.Message, ex.GetType().ToString()));
                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, ex.StackTrace);
            }
            return machineTypeID;
        }

        /// <summary>
        /// eventPause is a manual-reset event, so after Reset any code waiting on it stays blocked
        /// until UnPause calls Set again.
        /// </summary>
        public void Pause()
        {
            eventPause.Reset();
        }

        public void UnPause()
        {
            eventPause.Set();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public OutImageCreate(ZENROTIX.Controller.ManageQueue.ManageQueueBuffer QueueBuffer)
        {
            // Created in the signaled state, so processing starts unpaused.
            eventPause = new EventWaitHandle(true, EventResetMode.ManualReset);

            // The return value packs two core counts as physical*100 + logical. For example, 408
            // gives 408/100 = 4 physical cores and 408 - 400 = 8 logical cores. Any value of 1 or
            // more selects the multi-CPU thread count from the config; otherwise the single-CPU
            // count is used.
            int coreInfo = TALMEVEXImgIFCs.IsUseMultiCPUCore();
            if (coreInfo >= 1)
            {
                int physicalCores = coreInfo / 100;
                int logicalCores = coreInfo - coreInfo / 100 * 100;
                CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("CPUコア数 : 物理コア数={0} : 論理コア数={1}", physicalCores, logicalCores));
                m_ImageThreadNum = CCommonCtrlConfig.contConfig.MultiCPU.UseMultipleCPUs.ImageThreadNum;
                m_UseMuitiCPU = true;
            }
            else
            {
                m_ImageThreadNum = CCommonCtrlConfig.contConfig.MultiCPU.DoNotUseMultipleCPUs.ImageThreadNum;
                m_UseMuitiCPU = false;
            }

            var singleCpu = CCommonCtrlConfig.contConfig.MultiCPU.DoNotUseMultipleCPUs;
            var multiCpu = CCommonCtrlConfig.contConfig.MultiCPU.UseMultipleCPUs;
            CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("single :     スレッド数={0} : ピクセル数閾値= {1}", singleCpu.ImageThreadNum, singleCpu.ImageThreadThreshold));
            CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("multi  :     スレッド数={0}", multiCpu.ImageThreadNum));
            CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("multi  : 1 : スレッド数={0} : ピクセル数閾値= {1}", multiCpu.ImageThreadThreshold1_Thread, multiCpu.ImageThreadThreshold1));
            CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("multi  : 2 : スレッド数={0} : ピクセル数閾値= {1}", multiCpu.ImageThreadThreshold2_Thread, multiCpu.ImageThreadThreshold2));
            CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("multi  : 3 : スレッド数={0} : ピクセル数閾値= {1}", multiCpu.ImageThreadThreshold3_Thread, multiCpu.ImageThreadThreshold3));
            CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("multi  : 4 : スレッド数={0} : ピクセル数閾値= {1}", multiCpu.ImageThreadThreshold4_Thread, multiCpu.ImageThreadThreshold4));
            CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("multi  : 5 : スレッド数={0}", multiCpu.ImageThreadThreshold5_Thread));

            // These are named system semaphores created with an initial count of 0, so waiters
            // block until something releases them. Any code that opens the same name shares them.
            commonGlobal.ErrAttn15010Semaphore[7] = new Semaphore(0, 7, "ErrAttn15010Semaphore_7");
            semaphore = new Semaphore(0, 10000, COM_QUE_SEMAPHO_NAME);
            queBuffer = QueueBuffer;
            semaphoreThread = new Semaphore(0, 10000, "THREAD_SEMAPHO_NAME");

            FreeMemoryLogOutputInit();

            // StartProcess runs asynchronously through delegate BeginInvoke, and ThreadJudg is
            // called when it ends. Construction does not wait for it.
            ProcessingThread mainThread = new ProcessingThread(StartProcess);
            AsyncCallback mainCallback = new AsyncCallback(ThreadJudg);
            mainThread.BeginInvoke(mainCallback, null);

            // An invalid plug-in handle (-1) is only logged; construction carries on with that
            // handle.
            plgInHdl = OutImagePlugIn.StartPlugInIf();
            if (plgInHdl.ToInt32() == -1)
            {
                CCommonLog.outimageCreateLog.LogToMemory(0, "PlugIn2のインターフェースハンドル値が無効");
            }

            // Every per-worker array is sized by m_ImageThreadNum, which is fixed above and must
            // not change later. The finalizer and the wait loops index these arrays with the same
            // bound.
            semaphoreMsg = new Semaphore[m_ImageThreadNum];
            ThreadMsg = new object[m_ImageThreadNum];
            m_NumCpuParallelFlg = new bool[m_ImageThreadNum];
            EndThreadFlag = new bool[m_ImageThreadNum];
            AutoResetEvents = new AutoResetEvent[m_ImageThreadNum];
            // Each worker's event, end flag, semaphore and message slot are set before that worker
            // is started with its threadNo. The semaphore names get the thread number appended, so
            // each worker has its own named semaphore.
            for (int threadNo = 0; threadNo < m_ImageThreadNum; threadNo++)
            {
                AutoResetEvents[threadNo] = new AutoResetEvent(false);
                EndThreadFlag[threadNo] = false;
                semaphoreMsg[threadNo] = new Semaphore(0, 5000, "MSG_SEMAPHO_NAME" + threadNo.ToString());
                ThreadMsg[threadNo] = null;
                // ProcessPicture2 receives threadNo, which is the index it uses into ThreadMsg,
                // AutoResetEvents and semaphoreMsg.
                ProcessingThread2 pictureThread = new ProcessingThread2(ProcessPicture2);
                pictureThread.BeginInvoke(threadNo, new AsyncCallback(ThreadJudg2), null);
            }

            m_cPFDPrint = new PDFPrint();
            m_timer = null;
            m_timerCallback = null;
            m_sPreInpAbortOrderID = "";
            m_uiPreInpAbortAmountNum = uint.MaxValue;
            // The host address is resolved once here with the static getIpAddress.
            m_IPAdress = getIpAddress();
        }

        /// <summary>
        /// Runs on the finalizer thread at a time the garbage collector picks. It closes the pause
        /// event and every semaphore it created, then ends the plug-in interface.
        /// </summary>
        ~OutImageCreate()
        {
            eventPause.Close();
            semaphore.Close();
            semaphoreThread.Close();
            for (int threadNo = 0; threadNo < m_ImageThreadNum; threadNo++)
            {
                semaphoreMsg[threadNo].Close();
            }
            OutImagePlugIn.EndPlugInIf(plgInHdl);
        }

        /// <summary>
        /// パフォーマンスカウンター初期化
        /// </summary>
        private void FreeMemoryLogOutputInit()
        {
            try
            {
                // These are Windows performance counters for free memory in bytes, paging rate and
                // the average disk queue length over all disks.
                m_pcAvaliableMByte = new PerformanceCounter("Memory", "Available Bytes");
                m_pcPagesParSec = new PerformanceCounter("Memory", "Pages/sec");
                m_pcDiskQueueLength = new PerformanceCounter("PhysicalDisk", "Avg. Disk Queue Length", "_Total");
            }
            catch (Exception ex)
            {
                CCommonLog.outimageCreateLog.LogToMemory(0, string.Format("Exception : {0} : {1}", ex.Message, ex.GetType().ToString()));
                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, ex.StackTrace);
                // Only this counter is set to null on failure. FreeMemoryLogOutout checks only
                // this field, so a null here turns memory logging off.
                m_pcAvaliableMByte = null;
            }
        }

        /// <summary>
        /// 利用可能物理メモリ等のログ出力
        /// </summary>
        private void FreeMemoryLogOutout()
        {
            try
            {
                if (m_pcAvaliableMByte != null)
                {
                    // The three values are written with zero-padded fixed widths so the log
                    // columns line up. For rate counters such as Pages/sec, the first NextValue
                    // call returns 0. Any exception in this method is swallowed with no log entry.
                    CCommonLog.timerLog.LogToMemory(2, string.Format("利用可能物理メモリ = {0} : {1} : {2}",
                        m_pcAvaliableMByte.NextValue().ToString("000000000000"),
                        m_pcPagesParSec.NextValue().ToString("000000000000.00"),
                        m_pcDiskQueueLength.NextValue().ToString("00000.00")));
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        public bool Initialize(ArrayList qPrinterList)
        {
            // Resets both flags and replaces m_cPrinterQueueAdmin with a new admin for the given
            // number of printers. Every queue and abort method dereferences that field, so this
            // must run first.
            EndFlag = false;
            AbortFlag = false;
            CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("Initialize ：登録プリンタ台数 = {0}", qPrinterList.Count.ToString()));
            m_iPrinterLen = qPrinterList.Count;
            m_cPrinterQueueAdmin = new PrinterQueueAdmin(m_iPrinterLen, qPrinterList);
            return true;
        }

        /// <summary>
        /// 中止対象Order_IDの登録解除
        /// </summary>
        public void AbortClear(string Order_ID)
        {
            lock (m_lockObject)
            {
                try
                {
                    if (deleteOrderIDs.Count > 0)
                    {
                        // Iterates backwards so RemoveAt does not shift entries still to be
                        // checked, which removes every copy of the ID. Example: [A,B,A] without A:
                        // i=2 removes, i=1 keeps B, i=0 removes, leaving [B].
                        for (int i = deleteOrderIDs.Count - 1; i >= 0; i--)
                        {
                            if (Order_ID == deleteOrderIDs[i])
                            {
                                deleteOrderIDs.RemoveAt(i);
                            }
                        }
                    }
                    if (deleteMediaOrderIDs.Count > 0)
                    {
                        for (int i = deleteMediaOrderIDs.Count - 1; i >= 0; i--)
                        {
                            if (Order_ID == deleteMediaOrderIDs[i])
                            {
                                deleteMediaOrderIDs.RemoveAt(i);
                            }
                        }
                    }
                    if (m_No0List.Count > 0)
                    {
                        for (int i = m_No0List.Count - 1; i >= 0; i--)
                        {
                            if (Order_ID == m_No0List[i])
                            {
                                m_No0List.RemoveAt(i);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    CCommonLog.outimageCreateLog.LogToMemory(0, string.Format("Exception : {0} : {1}", ex.Message, ex.GetType().ToString()));
                    CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// メディアキューから対象オーダを削除
        /// </summary>
        private void AbortMediaSub(string Order_ID, string Order_No_Disp, bool qbDelOrder)
        {
            // Abort passes qbDelOrder true, which registers the order in deleteOrderIDs.
            // AbortMedia passes false and only removes the order's queued media jobs.
            Queue<object> remainJob = new Queue<object>();
            lock (m_lockObject)
            {
                if (qbDelOrder)
                {
                    deleteOrderIDs.Add(Order_ID);
                }
                // The count is taken once, so exactly that many items are dequeued. Items of the
                // three job types whose Order_ID matches are dropped, and every other item is kept
                // in its original order.
                int queCount = m_cPrinterQueueAdmin.GetMediaQueCnt();
                try
                {
                    for (int i = 0; i < queCount; i++)
                    {
                        object job = m_cPrinterQueueAdmin.DequeMedia();
                        if (job.GetType() == typeof(M_CREATEIMAGE_INFO))
                        {
                            if (((M_CREATEIMAGE_INFO)job).Order_ID != Order_ID)
                            {
                                remainJob.Enqueue(job);
                            }
                        }
                        else if (job.GetType() == typeof(M_CREATE_PRINTIMAGE_INFO))
                        {
                            if (((M_CREATE_PRINTIMAGE_INFO)job).Order_ID != Order_ID)
                            {
                                remainJob.Enqueue(job);
                            }
                        }
                        else if (job.GetType() == typeof(T_CREATEIMAGE_INFO))
                        {
                            if (((T_CREATEIMAGE_INFO)job).Order_ID != Order_ID)
                            {
                                remainJob.Enqueue(job);
                            }
                        }
                        else
                        {
                            remainJob.Enqueue(job);
                        }
                    }
                }
                catch (Exception ex)
                {
                    CCommonLog.outimageCreateLog.LogToMemory(0, string.Format("OutImageCreate.Abort(MediaQue) : {0} : {1}", ex.Message, ex.GetType().ToString()));
                    CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, ex.StackTrace);
                }
                // The media queue is emptied and refilled from remainJob, inside the same lock as
                // the drain.
                m_cPrinterQueueAdmin.MediaQueClear();
                m_cPrinterQueueAdmin.MediaQueCopy(remainJob);
            }
        }

        /// <summary>
        /// メディア補正画像の中止対象登録
        /// </summary>
        public void AbortCorrectMediaImg(string Order_ID)
        {
            // Adds the ID without taking m_lockObject and without a duplicate check. AbortClear
            // removes every copy of it.
            deleteMediaOrderIDs.Add(Order_ID);
        }

        /// <summary>
        /// 各プリンタの通常キューから対象オーダを削除
        /// </summary>
        private void AbortComSub(string Order_ID, string Order_No_Disp)
        {
            // Each printer's common queue is drained using its count at that moment, then cleared
            // and refilled with the kept jobs. Matching jobs of the three job types are dropped.
            Queue<object> remainJob = new Queue<object>();
            lock (m_lockObject)
            {
                try
                {
                    for (int printerNo = 0; printerNo < m_iPrinterLen; printerNo++)
                    {
                        PrinterQueue printerQueue = m_cPrinterQueueAdmin.GetPrinterQueue(printerNo);
                        int queCount = printerQueue.GetComQueCnt();
                        for (int i = 0; i < queCount; i++)
                        {
                            object job = printerQueue.DequeCom();
                            if (job.GetType() == typeof(M_CREATEIMAGE_INFO))
                            {
                                if (((M_CREATEIMAGE_INFO)job).Order_ID != Order_ID)
                                {
                                    remainJob.Enqueue(job);
                                }
                            }
                            else if (job.GetType() == typeof(M_CREATE_PRINTIMAGE_INFO))
                            {
                                if (((M_CREATE_PRINTIMAGE_INFO)job).Order_ID != Order_ID)
                                {
                                    remainJob.Enqueue(job);
                                }
                            }
                            else if (job.GetType() == typeof(T_CREATEIMAGE_INFO))
                            {
                                T_CREATEIMAGE_INFO createInfo = (T_CREATEIMAGE_INFO)job;
                                if (createInfo.Order_ID != Order_ID)
                                {
                                    remainJob.Enqueue(job);
                                }
                                else
                                {
                                    var iPrinterNo = createInfo.Print_No[0];
                                    // A removed label/index job is not dropped silently. An
                                    // EVENT_30B3 result is queued to queBuffer with result 1 for
                                    // each print entry, and with resolution, image size and tax
                                    // set to zero.
                                    if (createInfo.bIsLblIdx)
                                    {
                                        // ラベル・インデックスは作成結果を通知する
                                        TEvent305A evt = default(TEvent305A);
                                        evt.MessageID = EvtMsg.EVENT_30B3;
                                        evt.Order_ID = createInfo.Order_ID;
                                        evt.Job_ID = createInfo.Job_ID;
                                        evt.Order_No_Disp = createInfo.Order_No_Disp;
                                        evt.Print_No = new uint[createInfo.Print_No.Length];
                                        evt.result = new uint[createInfo.Print_No.Length];
                                        evt.Resolusion = new uint[createInfo.Print_No.Length];
                                        evt.ImageSize = new Size[createInfo.Print_No.Length];
                                        evt.tax = 0u;
                                        // The event arrays are sized by Print_No.Length but filled
                                        // up to structPrintInf.Length, so this assumes
                                        // structPrintInf is no longer than Print_No.
                                        for (int t = 0; t < createInfo.structPrintInf.Length; t++)
                                        {
                                            evt.Print_No[t] = (uint)createInfo.Print_No[t];
                                            evt.result[t] = 1u;
                                            evt.Resolusion[t] = 0u;
                                            evt.ImageSize[t].Width = evt.ImageSize[t].Height = 0;
                                        }
                                        queBuffer.EnqueueEvent(evt);
                                    }
                                }
                            }
                            else
                            {
                                remainJob.Enqueue(job);
                            }
                        }
                        printerQueue.ComQueClear();
                        printerQueue.ComQueCopy(remainJob);
                    }
                }
                catch (Exception ex)
                {
                    CCommonLog.outimageCreateLog.LogToMemory(0, string.Format("ComQue.Abort() : {0} : {1}", ex.Message, ex.GetType().ToString()));
                    CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// 各プリンタの特急キューから対象オーダを削除
        /// </summary>
        private void AbortExpSub(string Order_ID, string Order_No_Disp)
        {
            // Filters each printer's express queue the same way as AbortComSub, but without taking
            // m_lockObject, and it sends no label/index event.
            Queue<object> remainJob = new Queue<object>();
            try
            {
                for (int printerNo = 0; printerNo < m_iPrinterLen; printerNo++)
                {
                    PrinterQueue printerQueue = m_cPrinterQueueAdmin.GetPrinterQueue(printerNo);
                    int queCount = printerQueue.GetExpQueCnt();
                    for (int i = 0; i < queCount; i++)
                    {
                        object job = printerQueue.DequeExp();
                        if (job.GetType() == typeof(M_CREATEIMAGE_INFO))
                        {
                            if (((M_CREATEIMAGE_INFO)job).Order_ID != Order_ID)
                            {
                                remainJob.Enqueue(job);
                            }
                        }
                        else if (job.GetType() == typeof(M_CREATE_PRINTIMAGE_INFO))
                        {
                            if (((M_CREATE_PRINTIMAGE_INFO)job).Order_ID != Order_ID)
                            {
                                remainJob.Enqueue(job);
                            }
                        }
                        else if (job.GetType() == typeof(T_CREATEIMAGE_INFO))
                        {
                            if (((T_CREATEIMAGE_INFO)job).Order_ID != Order_ID)
                            {
                                remainJob.Enqueue(job);
                            }
                        }
                        else
                        {
                            remainJob.Enqueue(job);
                        }
                    }
                    printerQueue.ExpQueClear();
                    printerQueue.ExpQueCopy(remainJob);
                }
            }
            catch (Exception ex)
            {
                CCommonLog.outimageCreateLog.LogToMemory(0, string.Format("OutImageCreate.Abort(ExpressComQue) : {0} : {1}", ex.Message, ex.GetType().ToString()));
                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, ex.StackTrace);
            }
        }

        /// <summary>
        /// 待機中（処理メッセージなし）のスレッドを判定
        /// </summary>
        private bool[] GetIdleThreadFlags()
        {
            // Takes a snapshot under the lock: a worker whose ThreadMsg slot is null counts as
            // idle. A worker that becomes busy after this snapshot is not waited on.
            bool[] idleFlags = new bool[ThreadMsg.Length];
            for (int i = 0; i < idleFlags.Length; i++)
            {
                idleFlags[i] = false;
            }
            lock (m_lockObject)
            {
                for (int i = 0; i < ThreadMsg.Length; i++)
                {
                    if (ThreadMsg[i] == null)
                    {
                        idleFlags[i] = true;
                    }
                }
            }
            return idleFlags;
        }

        /// <summary>
        /// 処理中スレッドの描画終了待ち
        /// </summary>
        /// <returns>最後に待機したイベントの受信結果</returns>
        private bool WaitBusyThreads(bool[] idleFlags, string Order_No_Disp, string methodName)
        {
            // For each worker that was busy in the snapshot, waits on its AutoResetEvent in
            // 10-second steps. After each timeout, if its ThreadMsg slot is now null, retry is set
            // to 54 and the increment ends the loop. Otherwise the loop runs for retry 0 to 54,
            // which is 55 waits, or up to 550 seconds per worker.
            bool signaled = false;
            for (int threadNo = 0; threadNo < ThreadMsg.Length; threadNo++)
            {
                if (!idleFlags[threadNo])
                {
                    CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("[Abort      ][{0}]OutImageCreate.{2}() : WaitOne Start : {1}", Order_No_Disp, threadNo, methodName));
                    int retry = 0;
                    do
                    {
                        signaled = AutoResetEvents[threadNo].WaitOne(10000, false);
                        if (signaled)
                        {
                            break;
                        }
                        lock (m_lockObject)
                        {
                            try
                            {
                                if (ThreadMsg[threadNo] == null)
                                {
                                    retry = 54;
                                }
                            }
                            catch (Exception ex)
                            {
                                CCommonLog.outimageCreateLog.LogToMemory(0, string.Format("Exception : {0} : {1}", ex.Message, ex.GetType().ToString()));
                                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, ex.StackTrace);
                            }
                        }
                        retry++;
                    } while (retry <= 54);
                    CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("[Abort      ][{0}]OutImageCreate.{1}() : WaitOne End", Order_No_Disp, methodName));
                }
                else
                {
                    CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("[Abort      ][{0}]OutImageCreate.{2}() : WaitOne : ResetEventsFlg = true : {1}", Order_No_Disp, threadNo, methodName));
                }
            }
            // Only the result of the last wait is returned. It is false when no worker was busy,
            // when the last busy worker timed out, or when the ThreadMsg check ended its wait.
            return signaled;
        }

        /// <summary>
        /// 画像作成中止要求
        /// </summary>
        public void Abort(string Order_ID, string Order_No_Disp)
        {
            CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("[Order Abort][{0}]画像作成中止要求受信", Order_No_Disp));
            // If the PDF printer reports that it aborted this order, the admin's PDF-converting
            // flag is turned off before the queues are filtered.
            if (m_cPFDPrint.Abort(Order_ID))
            {
                m_cPrinterQueueAdmin.SetPDFConvertingFlgOFF();
            }
            // The media queue, common queues and express queues are purged in that order. Only the
            // media purge registers the order in deleteOrderIDs.
            AbortMediaSub(Order_ID, Order_No_Disp, true);
            AbortComSub(Order_ID, Order_No_Disp);
            AbortExpSub(Order_ID, Order_No_Disp);

            // The busy-worker snapshot is taken after the purge, so only jobs that were already
            // handed to workers are waited for.
            bool[] idleFlags = GetIdleThreadFlags();
            m_bAbortTimeouted[0] = false;
            CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("[Abort      ][{0}]OutImageCreate.Abort() : WaitAll Start", Order_No_Disp));
            bool signaled = WaitBusyThreads(idleFlags, Order_No_Disp, "Abort");
            CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("[Abort      ][{0}]OutImageCreate.Abort() : WaitAll End", Order_No_Disp));
            if (!signaled)
            {
                m_bAbortTimeouted[0] = true;
            }
            // AbortFlag is cleared here only after the wait, whatever its outcome.
            AbortFlag = false;
        }

        /// <summary>
        /// メディア画像作成中止要求
        /// </summary>
        public void AbortMedia(string Order_ID, string Order_No_Disp)
        {
            CCommonLog.outimageCreateLog.LogToMemory(3, "[Order Abort ]メディア画像作成中止要求受信 : Order_ID = " + Order_No_Disp);
            // Affects only the media queue. The order goes into deleteMediaOrderIDs instead of
            // deleteOrderIDs, and the timeout result is kept in slot 1.
            AbortMediaSub(Order_ID, Order_No_Disp, false);
            AbortCorrectMediaImg(Order_ID);

            bool[] idleFlags = GetIdleThreadFlags();
            m_bAbortTimeouted[1] = false;
            CCommonLog.outimageCreateLog.LogToMemory(3, "OutImageCreate.AbortMedia() : WaitAll Start");
            bool signaled = WaitBusyThreads(idleFlags, Order_No_Disp, "AbortMedia");
            CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("[Abort      ][{0}]OutImageCreate.AbortMedia() : WaitAll End", Order_No_Disp));
            if (!signaled)
            {
                m_bAbortTimeouted[1] = true;
            }
            AbortFlag = false;
        }

	}
}
