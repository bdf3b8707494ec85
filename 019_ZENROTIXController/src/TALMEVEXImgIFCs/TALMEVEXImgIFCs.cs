/*
 * Drives a native image-correction and compositing library through P/Invoke, sending it XML
 * command documents built and edited through the XMLACC structures. An instance made with the
 * queue-buffer constructor starts AsyncDequeue as a background worker: EnqueueEvent puts requests
 * on a normal or an express queue and releases a named semaphore, and the worker takes express
 * requests first, edits the XML, calls the native execute function and posts an OK or NG result to
 * the ManageQueueBuffer. AbortCorrectImg and AbortCorrectImgClear maintain a list of order IDs
 * whose requests the worker discards, and synchronise with it through an EventEndMath message and
 * an AutoResetEvent. CorrectImg and CompositeImg run single requests on the caller's thread, and
 * the static mdlInf, filled by the first successful GetInitializeInfo, supplies the module ID each
 * correction request carries. Static helpers report pixel-size limits chosen by output file
 * extension and bits per channel.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using ZENROTIX.Controller.Common;
using XMLACC = ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.VelleBex;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.COMMON.LOG;
using System.Threading;
using System.IO;
using System.Windows.Forms;
using ZENROTIX.WIN32API;
using System.Diagnostics;

namespace ZENROTIX.Controller.TALMEVEXImgIFCs
{

    /// <summary>
    /// Instances carry the request queues and the worker, while mdlInf, the limit tables, the
    /// ezcPcSpec cache and the shared native handles in TALMEVEXImgCommon are static and shared by
    /// all instances.
    /// </summary>
    public class TALMEVEXImgIFCs
    {

        /////////////////////////////////////////////////////////////////////////////
        // 定義
        /////////////////////////////////////////////////////////////////////////////

        #region//定義

        //データのBPC
        private const int m_BPC_8 = 8;

        //拡張子
        private const string m_EXT_BMP = ".BMP";
        /// <summary>
        /// The extension constants are upper case with the leading dot, the form GetExtUpperInfo
        /// produces, so matching is case-insensitive for callers.
        /// </summary>
        private const string m_EXT_FPX = ".FPX";
        private const string m_EXT_JPG = ".JPG";
        private const string m_EXT_JPE = ".JPE";
        private const string m_EXT_JPEG = ".JPEG";
        private const string m_EXT_JFIF = ".JFIF";
        private const string m_EXT_PSD = ".PSD";
        private const string m_EXT_TIF = ".TIF";
        private const string m_EXT_TIFF = ".TIFF";
        private const string m_EXT_HDP = ".HDP";
        private const string m_EXT_WDP = ".WDP";
        private const string m_EXT_RAW = ".RAW";

        /// <summary>
        /// Name of the Windows semaphore created by the queued constructor; a named semaphore is
        /// shared by every object in the session that opens the same name.
        /// </summary>
        public static string TALMEVEX_IMG_SEMAPHO_NAME = "semaphore_ctrlMainTALMEVEXImgIFCs";

        //TALMEVEXImgIFInitializeで取得したXML データ
        //(変換のみの時はNull)
        public static XMLACC.MdlInf mdlInf = null;

        //////////////////////////////////////////////////////////////////////
        // 画像の最大最小
        //////////////////////////////////////////////////////////////////////
        //pix数
        //最大幅
        private static readonly int m_MAXWIDTH = 13000;  //   長尺対応（2014/07）
        //最大高さ
        private static readonly int m_MAXHEIGHT = 5120;
        //最小幅
        private static readonly int m_MINWIDTH = 32;
        //最小高さ
        private static readonly int m_MINHEIGHT = 32;

        //画像補正/合成呼ぶ前にezcPcSpecを実行するか情報
        private static bool IsEzcPcSpecExecuted = false;
        /// <summary>
        /// Exit code cached from the last ezcPcSpec run; IsUseMultiCPUCore returns it until a
        /// change of the cores setting or image drive forces a rerun.
        /// </summary>
        private static int ezcPcSpecResult = 0;

        //ini設定値（CPU使用コア数）
        private static int enableCPUCores = 0;
        //ini設定値(ドライブ）
        private static string szImgDrive = "";

        /// <summary>
        /// Holds one format's pixel-size limits; the limit methods copy its four fields into a
        /// T_NKCIMG_LIMITSIZE_INFO rather than returning the object itself.
        /// </summary>
        public class TalmevexImgLimitInfo
        {
            public int MaxWidth;  //最大幅
            public int MaxHeight;  //最大高さ
            public int MinWidth;  //最小幅
            public int MinHeight;  //最小高さ

            //コンストラクタ
            public TalmevexImgLimitInfo(int minW, int minH, int maxW, int maxH)
            {
                // The parameter order is min width, min height, max width, max height, and the
                // tables below follow it: (32, 32, 25000, 10000) means 32 to 25000 pixels wide and
                // 32 to 10000 high.
                MinWidth = minW;
                MinHeight = minH;
                MaxWidth = maxW;
                MaxHeight = maxH;
            }

            //コンストラクタ
            public TalmevexImgLimitInfo()
            {
                //なにもしない
            }
        }

        //出力情報
        private static readonly TalmevexImgLimitInfo m_Lmt4Bmp24bpp = new TalmevexImgLimitInfo(32, 32, 25000, 10000);   //   長尺対応（2014/07）
        /// <summary>
        /// GetLimitImgSizeInfo picks the 24bpp entries when the data has 8 bits per channel or less
        /// and the 32bpp or 48bpp entries above that; both BMP entries hold the same numbers.
        /// </summary>
        private static readonly TalmevexImgLimitInfo m_Lmt4Bmp32bpp = new TalmevexImgLimitInfo(32, 32, 25000, 10000);   //   長尺対応（2014/07）
        private static readonly TalmevexImgLimitInfo m_Lmt4Fpx24bpp = new TalmevexImgLimitInfo(32, 32, 13000, 5120);
        private static readonly TalmevexImgLimitInfo m_Lmt4Jpg24bpp = new TalmevexImgLimitInfo(32, 32, 13000, 5120); //大判対応
        private static readonly TalmevexImgLimitInfo m_Lmt4Psd32bpp = new TalmevexImgLimitInfo(32, 32, 13000, 5120);
        private static readonly TalmevexImgLimitInfo m_Lmt4Tif24bpp = new TalmevexImgLimitInfo(32, 32, 13000, 5120);
        private static readonly TalmevexImgLimitInfo m_Lmt4Tif48bpp = new TalmevexImgLimitInfo(32, 32, 10920, 10920);
        private static readonly TalmevexImgLimitInfo m_Lmt4Hdp24bpp = new TalmevexImgLimitInfo(32, 32, 10920, 10920);
        private static readonly TalmevexImgLimitInfo m_Lmt4Hdp48bpp = new TalmevexImgLimitInfo(32, 32, 10920, 10920);
        private static readonly TalmevexImgLimitInfo m_Lmt4Raw48bpp = new TalmevexImgLimitInfo(32, 32, 25000, 10000);  //   長尺対応（2014/07）

        // ローカル表示割り込み変更処理 2011/09/05 ---------->>>>>>
        private static readonly TalmevexImgLimitInfo m_LmtMO4Tif48bpp = new TalmevexImgLimitInfo(32, 32, 10920, 5120);
        /// <summary>
        /// These display-path limits are read only by GetLimitImgSizeInfoMO, together with the
        /// 48bpp TIFF entry above and the fallback entry below.
        /// </summary>
        private static readonly TalmevexImgLimitInfo m_LmtMO4Bmp24bpp = new TalmevexImgLimitInfo(32, 32, 25000, 10000);

        private static readonly TalmevexImgLimitInfo m_LmtMO4OTHER = new TalmevexImgLimitInfo(32, 32, 13000, 5120);
        // <<<<<<<<<<---------------------------------------------------
        #endregion

        /////////////////////////////////////////////////////////////////////////////
        // ネイティブDLL
        /////////////////////////////////////////////////////////////////////////////
        #region//ネイティブDLL
        //インクリメント系-----------------------------------------------------
        [DllImport("TALMEVEXImgIF.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern void TALMEVEXImgIFBegin();

        /// <summary>
        /// Returns a native handle. It must be passed to TALMEVEXImgIFRelease, and each BeginTALMEVEXImgCom
        /// must be paired with an EndTALMEVEXImgCom.
        /// </summary>
        [DllImport("TALMEVEXImgIF.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr TALMEVEXImgIFInitialize(bool Correct, int ICorrType);

        //////////////////////////////////////////////////////////////////////
        //@機能   画像補正、 画像合成
        //@引数   Correct:true(画像補正)、false(画像合成) 

        //@引数   TALMEVEXImgIF 実行インスタンス
        //@引数   ICSXMLData XML文字列
        //@引数   byteSize　XML文字列のバイトサイズ
        //@備考　 引　数 ICS XMLの仕様は別紙参照
        //////////////////////////////////////////////////////////////////////
        [DllImport("TALMEVEXImgIF.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool TALMEVEXImgIFExecute(bool Correct, IntPtr TALMEVEXImgIF, string str, int byteSize, int ICorrType);

        /// <summary>
        /// Like TALMEVEXImgIFExecute with an extra output XML path; CorrectImg calls it with a null
        /// path for command 0x11.
        /// </summary>
        [DllImport("TALMEVEXImgIF.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool TALMEVEXImgIFExecuteEx(
			    bool Correct,
			    IntPtr hTALMEVEXImgIF,
			    string lpwString,
			    int iByteSize,
			    string lpwOutXmlPath,
			    int ICorrType);


        /// <summary>
        /// Writes a reply into lpwOutBuf and reports a size through iBufByteSize; GetInitializeInfo
        /// calls it first with a null buffer to learn the size, then again with a buffer of that
        /// capacity.
        /// </summary>
        [DllImport("TALMEVEXImgIF.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool TALMEVEXImgIFExecuteExMem(
			    bool Correct,
			    IntPtr hTALMEVEXImgIF,
			    string lpwString,
			    int iByteSize,
                System.Text.StringBuilder lpwOutBuf,
			    ref int iBufByteSize,
			    int ICorrType);


        /// <summary>
        /// Ends the library session opened by TALMEVEXImgIFBegin; this file calls it only through
        /// EndTALMEVEXImgCom.
        /// </summary>
        [DllImport("TALMEVEXImgIF.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern void TALMEVEXImgIFEnd();


		/// <summary>
		/// Handles are released here by the worker for its own handle, by CorrectImg for its
		/// per-call handle and by EndTALMEVEXImgIFCs or the finalizer for the shared ones.
		/// </summary>
		[DllImport("TALMEVEXImgIF.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void TALMEVEXImgIFRelease(IntPtr hTALMEVEXImgIF);


        /// <summary>
        /// Priority variant used by CorrectImg for index prints, with priority 1 in each call.
        /// </summary>
        [DllImport("TALMEVEXImgIF.dll", CharSet=CharSet.Unicode, SetLastError=true)]
        public static extern bool TALMEVEXImgIFExecuteP(bool Correct, IntPtr TALMEVEXImgIF, string str, int byteSize, int Priority, int ICorrType);

        /// <summary>
        /// Same parameters as TALMEVEXImgIFExecuteEx with a Priority argument inserted before
        /// ICorrType.
        /// </summary>
        [DllImport("TALMEVEXImgIF.dll", CharSet=CharSet.Unicode, SetLastError=true)]
        public static extern bool TALMEVEXImgIFExecuteExP(
				bool Correct,
			    IntPtr hTALMEVEXImgIF,
			    string lpwString,
			    int iByteSize,
			    string lpwOutXmlPath,
			    int Priority,
			    int ICorrType);


        /// <summary>
        /// Same parameters as TALMEVEXImgIFExecuteExMem with a Priority argument inserted before
        /// ICorrType.
        /// </summary>
        [DllImport("TALMEVEXImgIF.dll", CharSet=CharSet.Unicode, SetLastError=true)]
        public static extern bool TALMEVEXImgIFExecuteExMemP(
				bool Correct,
			    IntPtr hTALMEVEXImgIF,
			    string lpwString,
			    int iByteSize,
                System.Text.StringBuilder lpwOutBuf,
			    ref int iBufByteSize,
			    int Priority,
			    int ICorrType);

        #endregion

        /////////////////////////////////////////////////////////////////////////////
        // メンバ変数
        /////////////////////////////////////////////////////////////////////////////
        #region//メンバ変数
        private Stopwatch m_sw = new Stopwatch();
        /// <summary>
        /// Half of the first frame's correction time in milliseconds, the threshold for
        /// system-check warnings on later film frames; it keeps its value across orders until
        /// another frame 1 resets it.
        /// </summary>
        private long m_firstKomaTimeHalf;

        /// <summary>
        /// The normal queue object is replaced by EnqueueEvent and AbortCorrectImg, so code must
        /// read the field under m_lockObject each time rather than keep a reference to the queue.
        /// </summary>
        private Queue<Object> m_ImgQue = new Queue<object>();
        /// <summary>
        /// Requests here are served before any request in m_ImgQue; this queue object is also
        /// replaced by AbortCorrectImg.
        /// </summary>
        private Queue<Object> m_ExpressImgQue = new Queue<object>();
        /// <summary>
        /// Counts queued messages: one Release per enqueue and one WaitOne per worker iteration.
        /// </summary>
        private Semaphore m_semaphore;

        /// <summary>
        /// Receives the OK or NG result of each correction request the worker processes, unless the
        /// request was discarded by order ID.
        /// </summary>
        ManageQueueBuffer m_queBuffer;

        /// <summary>
        /// Guards both queues and deleteOrderIDs; EnqueueEvent, the abort methods and the worker's
        /// dequeue step all take it.
        /// </summary>
        private readonly Object m_lockObject = new Object();
        /// <summary>
        /// Guards CompositeImg only, so compositing never waits for the queue lock.
        /// </summary>
        private readonly Object m_lockObject2 = new Object();

        /// <summary>
        /// Stops the worker loop, but it is read only after each semaphore wake-up, so setting it
        /// alone does not end a worker blocked in WaitOne.
        /// </summary>
        public bool m_EndFlag;

        /// <summary>
        /// Last error kept for GetLastError: a native last error, or 87 when request XML could not
        /// be parsed or serialised.
        /// </summary>
        public int ErrCode;
        /// <summary>
        /// Auto-reset, so one EventEndMath releases one waiting AbortCorrectImg; a Set with no
        /// waiter stays signalled and lets the next abort's wait return at once.
        /// </summary>
        public AutoResetEvent m_autoResetEvent = new AutoResetEvent(false);

        /// <summary>
        /// Order IDs whose correction requests the worker drops until AbortCorrectImgClear removes
        /// them; guarded by m_lockObject.
        /// </summary>
        private List<string> deleteOrderIDs = new List<string>();

        /// <summary>
        /// Memory and disk counters for the free-memory log; a creation failure leaves
        /// m_pcAvaliableMByte null, which turns the logging off.
        /// </summary>
        private PerformanceCounter m_pcAvaliableMByte;
        private PerformanceCounter m_pcPagesParSec;
        private PerformanceCounter m_pcDiskQueueLength;
        #endregion

        /////////////////////////////////////////////////////////////////////////////
        // メソッド
        /////////////////////////////////////////////////////////////////////////////
        #region//メソッド

        //メッセージ入力
        public bool EnqueueEvent(object evt, bool express, string Order_ID)
        {
            // Returns false only when an exception is caught and logged; a successful call
            // releases the semaphore once, letting the worker run one more iteration.
            bool bret = true;

            // The same lock is taken by AsyncDequeue and the abort methods, so the queue rebuild
            // below cannot interleave with a dequeue.
            lock (m_lockObject)
            {
                try
                {
                    // An express request with an order ID first moves every queued
                    // EventMessageOutputImage of that order from the normal queue to the tail of
                    // the express queue, keeping their order, and the new event follows them.
                    // Example: normal A1, B1, A2 with Order_ID A leaves normal B1 and appends A1,
                    // A2, then evt, to the express queue.
                    if (express)
                    {
                        if (Order_ID != string.Empty)
                        {
                            Queue<Object> nextQueue = new Queue<object>();
                            // The count is captured first because the loop dequeues each item
                            // exactly once; each goes either to the express queue or to nextQueue,
                            // so the original queue ends empty.
                            int count = m_ImgQue.Count;
                            for (int i = 0; i < count; i++)
                            {
                                Object tmp = m_ImgQue.Dequeue();
                                // The exact type comparison keeps subclasses and other message
                                // types, such as EventEndMath, in the normal queue.
                                if (tmp.GetType() == typeof(EventMessageOutputImage))
                                {

                                    EventMessageOutputImage mo = (EventMessageOutputImage)tmp;
                                    string strOrder_id = mo.Order_ID;

                                    //自動補正要求の場合、オーダーIDが一致していたらエクスプレスキューに複写
                                    if (Order_ID == strOrder_id)
                                    {
                                        m_ExpressImgQue.Enqueue(tmp);
                                    }
                                    else
                                    {
                                        nextQueue.Enqueue(tmp);
                                    }
                                }
                                else
                                {
                                    nextQueue.Enqueue(tmp);
                                }
                            }

                            // When nothing is left for the normal queue, the old object is kept;
                            // it is already empty after the loop, so the outcome matches a swap.
                            if (nextQueue.Count > 0)
                            {
                                m_ImgQue = nextQueue;
                            }
                        }

                        //自動補正要求を入れる
                        m_ExpressImgQue.Enqueue(evt);
                    }
                    else
                    {
                        // Normal requests go to the tail of m_ImgQue and are served only while the
                        // express queue is empty.
                        m_ImgQue.Enqueue(evt);
                    }

                    // The constructor caps the semaphore at 5000; a Release beyond that, or on a
                    // null or closed semaphore, throws, is caught below and makes the method
                    // return false.
                    m_semaphore.Release(1);
                }
                catch (Exception ex)
                {
                    CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_ERROR, "[TALMEVEXImgIFCs ]EnqueueEvent : " + ex.Message + " : " + ex.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, ex.StackTrace);
                    CCommonLog.outimageCreateLog.FileOut();

                    bret = false;
                }
            }
            return bret;
        }

        public void AbortCorrectImg(string Order_ID, string Order_No_Disp)
        {
            // Runs on the caller's thread and can block for up to 20 seconds. The order matters:
            // the ID goes on deleteOrderIDs first so the worker also drops any request of this
            // order it takes later, then both queues are purged, then an EventEndMath is queued
            // and its handling awaited.
            CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_INFO, "[TALMEVEXImgIFCs ][" + Order_No_Disp + "]自動計算中止要求受信");

            Queue<Object> savQue = new Queue<object>();
            Queue<Object> saveQue = new Queue<object>();

            lock (m_lockObject)
            {
                try
                {
                    // Duplicate IDs can accumulate here; AbortCorrectImgClear removes each copy.
                    deleteOrderIDs.Add(Order_ID);
                }
                catch (Exception ex)
                {
                    CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_ERROR, "[TALMEVEXImgIFCs ]AbortCorrectImg()_1 : " + ex.Message + " : " + ex.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, ex.StackTrace);
                    CCommonLog.outimageCreateLog.FileOut();
                }
            }

            // The three lock sections are separate, so the worker may dequeue between them, but
            // the delete list filled above already filters what it takes.
            lock (m_lockObject)
            {
                
                // Rebuilds the express queue: items of other orders are kept in order, while items
                // of this order and any item that is not an EventMessageOutputImage, including a
                // pending EventEndMath, are not carried over.
                int count = m_ExpressImgQue.Count;
                try
                {
                    for (int i = 0; i < count; i++)
                    {
                        Object tmp = m_ExpressImgQue.Dequeue();
                        if (tmp.GetType() == typeof(EventMessageOutputImage))
                        {
                            EventMessageOutputImage mo = (EventMessageOutputImage)tmp;
                            //オーダーIDが違うなら、初めの空のQueueに入れる
                            if (mo.Order_ID != Order_ID)
                            {
                                saveQue.Enqueue(tmp);
                            }    
                        } 
                        
                    }
                }
                catch (Exception ex)
                {
                    CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_ERROR, "[TALMEVEXImgIFCs ]AbortCorrectImg()_2 : " + ex.Message + " : " + ex.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, ex.StackTrace);
                    CCommonLog.outimageCreateLog.FileOut();
                }       
                // The old queue object is cleared and replaced by saveQue, also when the loop
                // stopped on an exception.
                m_ExpressImgQue.Clear();
                m_ExpressImgQue = saveQue;
            }

            lock (m_lockObject)
            {

                // Same rebuild for the normal queue, keeping only EventMessageOutputImage items of
                // other orders.
                int count = m_ImgQue.Count;
                try
                {
                    for (int i = 0; i < count; i++)
                    {
                        Object tmp = m_ImgQue.Dequeue();
                        if (tmp.GetType() == typeof(EventMessageOutputImage))
                        {
                            EventMessageOutputImage mo = (EventMessageOutputImage)tmp;
                            //オーダーIDが違うなら、消えないように初めの空のQueueに入れる
                            if (mo.Order_ID != Order_ID)
                            {
                                savQue.Enqueue(tmp);
                            }
                        }

                    }
                }
                catch (Exception ex)
                {
                    CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_ERROR, "[TALMEVEXImgIFCs ]AbortCorrectImg()_3 : " + ex.Message + " : " + ex.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, ex.StackTrace);
                    CCommonLog.outimageCreateLog.FileOut();
                }
                m_ImgQue.Clear();
                m_ImgQue = savQue;
            }

            // ENDをエンキュー
            EventEndMath ev = new EventEndMath();
            ev.Order_ID = Order_ID;
            // An empty Order_ID skips the regrouping, so the EventEndMath goes straight onto the
            // express queue and is served before any normal request. The following wait allows
            // 20000 ms and its result is not checked, so the method returns either when the worker
            // signals or when the time runs out.
            EnqueueEvent(ev, true, string.Empty);

            //終了待ち
            m_autoResetEvent.WaitOne(20000, false);
       
            return;
        }

        public void AbortCorrectImgClear(string Order_ID, string Order_No_Disp)
        {
            // Undoes AbortCorrectImg for one order, so requests for it that reach the worker
            // afterwards are processed again.
            CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_INFO, "[TALMEVEXImgIFCs ][" + Order_No_Disp + "]自動計算 削除リスト削除受信");

            lock (m_lockObject)
            {
                try
                {
                    //アボート指定したオーダーID削除
                    for (int i = deleteOrderIDs.Count - 1; i >= 0; i--)
                    {
                        // The loop runs from the end so RemoveAt does not shift entries not yet
                        // visited; each copy of Order_ID is removed and each removal is logged.
                        if (deleteOrderIDs[i] == Order_ID)
                        {
                            deleteOrderIDs.RemoveAt(i);
                            CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_INFO, "[TALMEVEXImgIFCs ][" + Order_No_Disp + "]自動計算 削除リストからオーダーIDを削除 : OrderID=" + Order_ID);
                        }
                    }
                }
                catch (Exception ex)
                {
                    CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_ERROR, "[TALMEVEXImgIFCs ]AbortCorrectImgClear() : " + ex.Message + " : " + ex.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, ex.StackTrace);
                    CCommonLog.outimageCreateLog.FileOut();
                }
            }
            return;
        }


        //非同期のデリゲート
        public delegate void DelegateAsync(object param1);
        public void AsyncDequeue(object param1)
        {
            // A thread name can be assigned only once, so it is set only when the thread has none;
            // the thread comes from the delegate's BeginInvoke in the constructor.
            if (System.Threading.Thread.CurrentThread.Name == null)
            {
                System.Threading.Thread.CurrentThread.Name = "TALMEVEXImageIFCsThread";
            }
            CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_INFO, "[TALMEVEXImgIFCs ]初期化処理(画像補正スレッド)");
            // The worker owns its native handle, created here with the command-2 correction type
            // and released only after the loop ends, between the Begin and End calls of the
            // library session.
            BeginTALMEVEXImgCom();
            IntPtr tmp_objTALMEVEXCorrImg = TALMEVEXImgIFInitialize(true, CCommonCtrlConfig.contConfig.Debug.TalmevexICorrType_Cmd2);
            CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_INFO, "[TALMEVEXImgIFCs ]画像補正スレッド開始");

            try
            {
                // ev_bk holds the previous request's IDs for IsOrderTopImage; starting with an
                // empty object makes the first request compare against default IDs.
                EventMessageOutputImage ev_bk = new EventMessageOutputImage();

                while (!m_EndFlag)
                {
                    // Blocks until EnqueueEvent releases a count; AbortCorrectImg removes items
                    // without lowering the count.
                    m_semaphore.WaitOne();
                    Object evt;
                    lock (m_lockObject)
                    {

                        // Express requests are taken first. If both queues are empty when a count
                        // arrives, Dequeue throws InvalidOperationException, which the catch below
                        // turns into evt = null, so that wake-up passes without work.
                        try
                        {
                            //エクスプレスキューに入っているなら優先
                            if (m_ExpressImgQue.Count != 0)
                            {
                                evt = m_ExpressImgQue.Dequeue();
                            }
                            else
                            {
                                evt = m_ImgQue.Dequeue();
                            }

                            EventMessageOutputImage mo;
                            if (evt.GetType() == typeof(EventMessageOutputImage))
                            {
                                mo = (EventMessageOutputImage)evt;
                                // 削除リストチェック
                                for (int i = 0; i < deleteOrderIDs.Count; i++)
                                {
                                    // A match discards the request without posting any result to
                                    // m_queBuffer; EventEndMath and other message types are not
                                    // checked against the list.
                                    if (mo.Order_ID == deleteOrderIDs[i])
                                    {
                                        CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_INFO, "[TALMEVEXImgIFCs ][" + mo.Order_No_Disp + "]画像補正スレッド : 削除リストに該当するオーダーIDがあるので削除する : OrderID=" + deleteOrderIDs[i]);
                                        // ここでデキューした画像補正要求を破棄する
                                        evt = null;
                                        break;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_ERROR, "[TALMEVEXImgIFCs ]AsyncDequeue()_1 : " + ex.Message + " : " + ex.GetType().ToString());
                            CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, ex.StackTrace);
                            CCommonLog.outimageCreateLog.FileOut();
                            evt = null;
                        }
                    }


                    // The native work runs outside m_lockObject, so EnqueueEvent and the abort
                    // methods are not held up during a correction.
                    if (evt != null)
                    {
                        //Convert保存終了待ち
                        if (evt.GetType() == typeof(EventEndMath))
                        {
                            // Wakes the thread waiting in AbortCorrectImg; express items queued
                            // before the EventEndMath have been served by the time it is reached.
                            m_autoResetEvent.Set();
                        }
                        //変換+保存
                        else if (evt.GetType() == typeof(EventMessageOutputImage))
                        {
                            EventMessageOutputImage ev = (EventMessageOutputImage)evt;

                            //リザルト
                            EventMessageOutputImage ev_res = new EventMessageOutputImage();

                            // MessageID
                            ev_res.MessageID = EvtMsg.NKCIMGIF_CORRENDOK;
                            // The result echoes the order, piece and frame IDs with the completion
                            // message ID; Result is filled on each path before the result is
                            // posted.
                            ev_res.Order_ID = ev.Order_ID;
                            ev_res.Piece_ID = ev.Piece_ID;
                            ev_res.Frame_No = ev.Frame_No;

                            CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_INFO, string.Format("[TALMEVEXImgIFCs ][{0}]自動補正要求受付 OrderID={1} : PieceID={2} : FrameNo={3}", ev.Order_No_Disp, ev_res.Order_ID, ev_res.Piece_ID, ev_res.Frame_No));

                            // With procFlg false the native library is not called and the result
                            // is reported OK, as the dummy log line shows.
                            if (ev.procFlg)
                            {
                                //	mdlInf==nullのとき初期状態処理
                                if (mdlInf == null)
                                {
                                    //初期化
                                    if (!GetInitializeInfo(tmp_objTALMEVEXCorrImg))
                                    {
                                        // An initialisation failure ends the worker: the exception
                                        // leaves the loop for the outer catch, which raises error
                                        // attention 15010 and blocks.
                                        ErrCode = Marshal.GetLastWin32Error();
                                        CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_ERROR, string.Format("[TALMEVEXImgIFCs ]TALMEVEXImgIFExecuteExMem Error:{0}", ErrCode));
                                        CCommonLog.outimageCreateLog.FileOut();
                                        throw new Exception("GetInitializeInfo() Error");
                                    }
                                }

                                //オーダーホルダ読み込み
                                byte[] res = XMLACC.XmlAccess.XMLString2Mem(ev.IPSXML.ToString());

                                // The request XML is parsed into ICCS, edited and serialised
                                // again; a parse failure sets ErrCode to 87 and also reaches the
                                // outer catch.
                                XMLACC.ICCS iccs;
                                if (XMLACC.XmlAccess.XMLMem2Struct<XMLACC.ICCS>(res, out iccs) == false)
                                {
                                    //感光エラー
                                    ErrCode = 87;
                                    CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_ERROR, "[TALMEVEXImgIFCs ]Access XML Error");
                                    throw new Exception("TALMEVEXImgIFCs : XMLMem2Struct() error");
                                }

                                // Ensures a command header at index 0, because the following lines
                                // write to m_VCmdHD[0] unconditionally.
                                if (iccs.m_VCmdHD.Count == 0)
                                {
                                    iccs.m_VCmdHD.Add(new XMLACC.CmdHD());
                                }

                                if (iccs.m_VCmdHD[0].m_VModuleID.Count > 0)
                                {
                                    iccs.m_VCmdHD[0].m_VModuleID.Clear();
                                }
                                // Replaces any module IDs with the first one in mdlInf, which the
                                // branch above has filled or thrown on.
                                iccs.m_VCmdHD[0].m_VModuleID.Add(String.Copy(TALMEVEXImgIFCs.mdlInf.m_VModuleID[0]));

                                if (iccs.m_VCmdHD[0].m_VInfo.Count > 0)
                                {
                                    iccs.m_VCmdHD[0].m_VInfo.Clear();
                                }
                                // Info is reduced to the single entry "Main", the same value
                                // GetInitializeInfo sends.
                                iccs.m_VCmdHD[0].m_VInfo.Add("Main");

                                // The command ID is forced to 0x02 whatever the request carried,
                                // matching the command-2 correction type of the worker's handle
                                // and of the execute call below.
                                iccs.m_VCmdHD[0].m_FCmdID = 0x02;

                                // 赤目データコピー
                                SetAtRedEye(iccs);

                                // 画質パラメータ取得
                                SetImageQuality(iccs, IsOrderTopImage(ref ev_bk, ref ev_res));
                                // IsOrderTopImage runs before ev_bk is overwritten, so it compares
                                // this request with the previous one; when it returns true,
                                // SetImageQuality rereads the quality configuration. Example:
                                // previous order X piece 2 frame 5, current order X piece 2 frame
                                // 3 gives true because the frame number went back.
                                ev_bk = ev_res;

                                //送るXML作成
                                if (XMLACC.XmlAccess.XMLStruct2MemUTF16NoBOM<XMLACC.ICCS>(iccs, out res) == false)
                                {
                                    ErrCode = 87;
                                    CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_ERROR, "[TALMEVEXImgIFCs ]Access XML Error");
                                    CCommonLog.outimageCreateLog.FileOut();
                                    throw new Exception("TALMEVEXImgIFCs : XMLStruct2MemUTF16NoBOM() error");
                                }

                                // The string is passed together with res.Length, the byte count of
                                // the UTF-16 buffer, not the character count.
                                string talmevex = Encoding.Unicode.GetString(res);

                                bool bL_Exist_Order_h = false;
                                try
                                {
                                    // Only an existing order folder under the image folder leads
                                    // to the native call; an exception during the check leaves the
                                    // flag false, so the request is reported NG by the else branch
                                    // below.
                                    bL_Exist_Order_h = System.IO.Directory.Exists(CCommonConfigXml.getImageFolderPath() + System.IO.Path.DirectorySeparatorChar + ev.Order_ID);
                                }
                                catch (Exception ex)
                                {
                                    CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_ERROR, string.Format("Exception : {0} : {1}", ex.Message, ex.GetType().ToString()));
                                    CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, ex.StackTrace);
                                }

                                if (bL_Exist_Order_h == true)
                                {

                                    //ハガキ再印刷の場合でかつ最初のコマの時はfirstCFNameは取得できていないので、自分で絶対パスを作って消す
                                    if (ev.ReOrder_Count > 0)
                                    {
                                        //フィルム
                                        if (ev.media == eAcquireItemMedia.FILM)
                                        {
                                            // 再注文されて最初のコマの場合
                                            if (ev.Frame_No == 1)
                                            {
                                                // もしも prm(変換指定が0で angou_000X.prmとなっている場合は、以前作成したprmファイルが影響すると考えられるので、該当フォルダ全ての prm を削除してしまいます
                                                string strPathFolder = Path.GetDirectoryName(iccs.m_VFramPara[0].m_VCFName[0]);
                                                // For the first frame of a reordered film, every
                                                // .PRM file in the folder of the first CFName is
                                                // deleted; a failed delete is logged and the
                                                // remaining files are still tried.
                                                string[] fileList = System.IO.Directory.GetFiles(strPathFolder, "*.PRM");

                                                for (int i = 0; i < fileList.Length; i++)
                                                {
                                                    try
                                                    {
                                                        File.Delete(fileList[i]);
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_ERROR, string.Format("[TALMEVEXImgIFCs ]AsyncDequeue() Exception1: {0} : {1}", ex.Message, ex.GetType().ToString()));
                                                        CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, ex.StackTrace);
                                                    }
                                                }
                                            }
                                        }
                                        //ハガキの場合
                                        else
                                        {
                                            try
                                            {
                                                // For other media on a reorder, only the first
                                                // CFName file is deleted, and only if it exists.
                                                if (File.Exists(iccs.m_VFramPara[0].m_VCFName[0]))
                                                {
                                                    File.Delete(iccs.m_VFramPara[0].m_VCFName[0]);
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_ERROR, string.Format("[TALMEVEXImgIFCs ]AsyncDequeue() Exception2: {0} : {1}", ex.Message, ex.GetType().ToString()));
                                                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, ex.StackTrace);
                                            }
                                        }
                                    }


                                    //★★★【Mainの画像補正】★★★

                                    bool bret = false;
                                    // 同期オブジェクト
                                    lock (TALMEVEXImgCommon.syncObject)
                                    {
                                        // TALMEVEXImgCommon.syncObject serialises this native
                                        // correction with any other code locking the same object;
                                        // in system-check mode, film corrections are timed with
                                        // m_sw.
                                        if (CRegAcc.GetSystemCheckMode && ev.media == eAcquireItemMedia.FILM)
                                        {
                                            m_sw.Reset();
                                            m_sw.Start();
                                        }

                                        // Logs free memory, paging rate and disk queue length just
                                        // before each correction, when the counters were created.
                                        FreeMemoryLogOutout();
                                        // In EZLab mode the same call is made while also holding
                                        // the EZLab lock.
                                        if (RunningMode.IsEZLabMode())
                                        {
                                            lock (commonGlobal.EZLabLockObject)
                                            {
                                                //EZLabではNKCImgIF再生成しない（本体の場合削除時に再生成した。）
                                                bret = TALMEVEXImgIFExecute(true, tmp_objTALMEVEXCorrImg, String.Copy(talmevex), res.Length, CCommonCtrlConfig.contConfig.Debug.TalmevexICorrType_Cmd2);
                                            }
                                        }
                                        else
                                        {
                                            //フラット化、自動補正
                                            bret = TALMEVEXImgIFExecute(true, tmp_objTALMEVEXCorrImg, String.Copy(talmevex), res.Length, CCommonCtrlConfig.contConfig.Debug.TalmevexICorrType_Cmd2);
                                        }
                                            
                                        if (CRegAcc.GetSystemCheckMode && ev.media == eAcquireItemMedia.FILM)
                                        {
                                            m_sw.Stop();

                                            long cost = m_sw.ElapsedMilliseconds;

                                            // 1コマ目だったら検査用に記憶(注文内)
                                            if (ev.Frame_No == 1)
                                            {
                                                // Frame 1 of an order sets the threshold to half its
                                                // own time, and a later frame slower than that shows
                                                // a warning. Example: frame 1 takes 800 ms, the
                                                // threshold becomes 400 ms, and a 450 ms frame 2
                                                // triggers the box.
                                                m_firstKomaTimeHalf = cost / 2;
                                            }
                                            else if (cost > m_firstKomaTimeHalf)
                                            {
                                                // MessageBox.Show is modal and holds the worker, and
                                                // with it the sync lock, until the box is dismissed.
                                                MessageBox.Show("フィルムの自動補正時間が長いです", "システムチェックモード[メインC-001]", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                            }
                                        }
                                    }

                                    if (bret == false)
                                    {
                                        //エラー
                                        ErrCode = Marshal.GetLastWin32Error();
                                        // ErrCode comes from Marshal.GetLastWin32Error, which
                                        // reads the value saved for the import because it declares
                                        // SetLastError.
                                        CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_ERROR, "[TALMEVEXImgIFCs ][" + ev.Order_No_Disp + "]自動補正NG PieceID = " + ev_res.Piece_ID.ToString() + " : FrameNo = " + ev_res.Frame_No.ToString() + " : ErrCode = 0x" + ErrCode.ToString("X"));
                                        CCommonLog.outimageCreateLog.FileOut();
                                        ev_res.Result = RESULT.NG;
                                        // The NG result is posted before the error attention is
                                        // shown.
                                        m_queBuffer.EnqueueEvent(ev_res);

                                        // GetLastError returns ErrCode, the value just stored, not
                                        // a new system error.
                                        int err1 = GetLastError();

                                        //感光エラー
                                        CtrlCommon.DispErrorAttention(6831u, 0, (uint)err1);

                                        //ここで止める
                                        commonGlobal.ErrAttn6831Semaphore.WaitOne();

                                        // The worker has waited on ErrAttn6831Semaphore until it
                                        // was released elsewhere; the NG result is already posted,
                                        // so continue skips the common post below and takes the
                                        // next message.
                                        continue;
                                    }

                                    CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_INFO, "[TALMEVEXImgIFCs ][" + ev.Order_No_Disp + "]自動補正OK" + " OrderID=" + ev_res.Order_ID + " : PieceID=" + ev_res.Piece_ID.ToString() + " : FrameNo=" + ev_res.Frame_No.ToString());

                                    ev_res.Result = RESULT.OK;  //結果OK
                                }
                                //注文を保存するフォルダが存在しない
                                else
                                {
                                    // With no order folder, NG is posted without a native call and
                                    // without an error attention.
                                    ev_res.Result = RESULT.NG;
                                }
                            }
                            else
                            {
                                CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_INFO, "[TALMEVEXImgIFCs ][" + ev.Order_No_Disp + "]自動補正(ダミー)OK PieceID = " + ev_res.Piece_ID.ToString() + " : FrameNo = " + ev_res.Frame_No.ToString());
                                ev_res.Result = RESULT.OK;  //結果OK
                            }
                            // Single post point for OK results, the folder-missing NG and the
                            // dummy OK.
                            m_queBuffer.EnqueueEvent(ev_res);
                        }
                    }
                    // Drops the reference before the worker blocks on the semaphore again.
                    evt = null;
                }
            }
            catch (Exception ex)
            {
                // ログエンキュー
                CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_ERROR, "[TALMEVEXImgIFCs ]TALMEVEXImgIFCs AsyncDequeue() : " + ex.Message + " : " + ex.GetType().ToString());
                // Any exception that escapes a message ends the loop: a new named semaphore is put
                // in slot 5, attention 15010 is shown, and the thread blocks until that semaphore
                // is released; only then are the handle and session released.
                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, ex.StackTrace);
                CCommonLog.outimageCreateLog.FileOut();


				// 画像作成系のスレッドを落とす！！
                commonGlobal.ErrAttn15010Semaphore[5] = new Semaphore(0, 10, "ErrAttn15010Semaphore_5");
                CtrlCommon.DispErrorAttention(15010u, 5);
                commonGlobal.ErrAttn15010Semaphore[5].WaitOne();

            }
            // Reached after m_EndFlag ends the loop or after the outer catch's wait; releases the
            // worker's handle and ends the session opened at the start.
            TALMEVEXImgIFRelease(tmp_objTALMEVEXCorrImg);
            EndTALMEVEXImgCom();
            CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_INFO, "[TALMEVEXImgIFCs ]画像補正スレッド終了");

            if (m_semaphore != null)
            {
                // After this, EnqueueEvent on the instance fails at Release, logs the exception
                // and returns false.
                m_semaphore.Close();
            }
        }



        // 注文最上位を取得する
        private bool IsOrderTopImage(ref EventMessageOutputImage prevImage, ref EventMessageOutputImage image)
        {
            // 異なる注文(IDで判断)なら先頭
            if (image.Order_ID != prevImage.Order_ID)
            {
                // A different order ID counts as the top image, which includes the worker's first
                // request, whose predecessor is an empty EventMessageOutputImage.
                return true;
            }

            // 番号が１なら先頭
            if (image.Piece_ID == 1 && image.Frame_No == 1)
            {
                // Piece 1 frame 1 counts as top even within the same order, so restarting an order
                // rereads the settings.
                return true;
            }

            // 先に記録したPieceNoより小さければ先頭
            if (image.Piece_ID < prevImage.Piece_ID)
            {
                // A lower piece ID than the previous request also counts as the start of a new
                // run.
                return true;
            }

            // PieceNoが同じ時はFrameNoを調べて、先に記録したもの以下なら先頭
            if (image.Piece_ID == prevImage.Piece_ID && image.Frame_No <= prevImage.Frame_No)
            {
                // The same piece with an equal or lower frame number counts as top, so frame 3
                // after frame 3 rereads the settings.
                return true;
            }

            // Otherwise the request continues the run, for example piece 2 frame 4 after piece 2
            // frame 3, and the configuration is not reread. Neither ref argument is modified.
            return false;
        }


        //画質パラメータ取得
        private void SetImageQuality(XMLACC.ICCS iccs, bool bReadXML)
        {
            // A request with no frame parameters, media info or media kind is left untouched, and
            // the configuration is not read either.
            if (iccs.m_VFramPara.Count == 0
                || iccs.m_VFramPara[0].m_VMediaInf.Count == 0
                || iccs.m_VFramPara[0].m_VMediaInf[0].m_VMedKind.Count == 0)
            {
                return;
            }

            if (bReadXML)
            {
                // Rereads the quality configuration only for the top image of a run; for other
                // requests GetActiveType uses the values last read.
                CCommonImageQualityConfig.Read();
            }

            if (iccs.m_VMdlPrm.Count == 0)
            {
                iccs.m_VMdlPrm.Add(new XMLACC.MdlPrm());
            }

            // Appends the data folder, resolved against the current directory, to any EnvDir
            // entries already present instead of replacing them.
            iccs.m_VMdlPrm[0].m_VEnvDir.Add(System.IO.Path.GetFullPath("..\\data"));

            if (CCommonImageQualityConfig.Xml.m_VGroup_Settings.Count > 0)
            {
                if (iccs.m_VMdlPrm[0].m_VGNo.Count == 0)
                {
                    iccs.m_VMdlPrm[0].m_VGNo.Add(0);
                }
                // The group number comes from the first group setting; without group settings the
                // request's own GNo is kept.
                iccs.m_VMdlPrm[0].m_VGNo[0] = CCommonImageQualityConfig.Xml.m_VGroup_Settings[0].m_FGNo;
            }
            
            CCommonImageQualityConfig.eSrcType m_srcType;
            // Media kinds 0 and 2 map to film, 1 to digital, 4 to postcard and any other value to
            // other, choosing the active quality type whose numbers are copied below.
            switch (iccs.m_VFramPara[0].m_VMediaInf[0].m_VMedKind[0])
            {
                case 0:
                case 2:
                    m_srcType = CCommonImageQualityConfig.eSrcType.Film;
                    break;
                case 1:
                    m_srcType = CCommonImageQualityConfig.eSrcType.Digital;
                    break;
                case 4:
                    m_srcType = CCommonImageQualityConfig.eSrcType.Postcard;
                    break;
                default:
                    m_srcType = CCommonImageQualityConfig.eSrcType.Other;
                    break;
            }
            CCommonImageQualityConfig.CQltInf qltInf = CCommonImageQualityConfig.GetActiveType(m_srcType);

            if (iccs.m_VMdlPrm[0].m_VMNo.Count == 0)
            {
                iccs.m_VMdlPrm[0].m_VMNo.Add(0);
            }
            // MNo at index 0 is overwritten on each call that gets this far.
            iccs.m_VMdlPrm[0].m_VMNo[0] = qltInf.m_FMNo;


            // SNo and Key mirror the quality info: the first configured value is copied when one
            // exists, otherwise the request's list is cleared, so a request value never survives
            // when the configuration has none.
            if (qltInf.m_VSNo.Count > 0)
            {
                if (iccs.m_VMdlPrm[0].m_VSNo.Count == 0)
                {
                    iccs.m_VMdlPrm[0].m_VSNo.Add(0);
                }
                iccs.m_VMdlPrm[0].m_VSNo[0] = qltInf.m_VSNo[0];
            }
            else
            {
                iccs.m_VMdlPrm[0].m_VSNo.Clear();
            }

            if (qltInf.m_VKey.Count > 0)
            {
                if (iccs.m_VMdlPrm[0].m_VKey.Count == 0)
                {
                    iccs.m_VMdlPrm[0].m_VKey.Add(string.Empty);
                }
                iccs.m_VMdlPrm[0].m_VKey[0] = qltInf.m_VKey[0];
            }
            else
            {
                iccs.m_VMdlPrm[0].m_VKey.Clear();
            }
        }

        //コンストラクタ(async付きのコンストラクタ)
        public TALMEVEXImgIFCs(ManageQueueBuffer mqb, AsyncCallback acb)
        {
            // Each instance built this way starts its own worker. The semaphore starts at 0 with a
            // maximum of 5000, and because it is named, instances built in the same session use
            // the same underlying semaphore.
            m_queBuffer = mqb;

            //キューサイズは暫定。。。
            m_semaphore = new Semaphore(0, 5000, TALMEVEX_IMG_SEMAPHO_NAME);

            //TEST
            FreeMemoryLogOutputInit();

            // AsyncDequeue runs on a pool thread through the delegate's BeginInvoke; acb is
            // invoked once AsyncDequeue returns, after the loop has ended and the handle is
            // released.
            DelegateAsync dA = new DelegateAsync(AsyncDequeue);
            AsyncCallback tmp_acb = new AsyncCallback(acb.Invoke);
            dA.BeginInvoke(null, tmp_acb, null);
        }

        /// <summary>
        /// Builds an instance with no queue buffer, semaphore or worker, for use of CorrectImg,
        /// CompositeImg and the static helpers; EnqueueEvent on it fails at the null semaphore and
        /// returns false.
        /// </summary>
        public TALMEVEXImgIFCs()
        {
            //何もしない
        }


        /// <summary>
        /// Releases only the shared correction handle in TALMEVEXImgCommon. The worker's own handle is
        /// released by the worker.
        /// </summary>
        ~TALMEVEXImgIFCs()
        {
            // Checking for IntPtr.Zero and resetting the field afterwards lets this and
            // EndTALMEVEXImgIFCs run in either order without releasing the shared handle twice.
            if (TALMEVEXImgCommon.objTALMEVEXCorrImg != IntPtr.Zero)
            {
                TALMEVEXImgIFRelease(TALMEVEXImgCommon.objTALMEVEXCorrImg);
                EndTALMEVEXImgCom();
                TALMEVEXImgCommon.objTALMEVEXCorrImg = IntPtr.Zero;
            }

        }


        //TALMEVEXImgエラーコード
        public int GetLastError()
        {
            // Only as current as the last operation that stored a value.
            return ErrCode;
        }

        //TALMEVEXImgIF初期化処理
        public bool GetInitializeInfo(IntPtr objTALMEVEXImg)
        {
            // Sends a command 0x00 request carrying the data folder and the "Main" info, reads the
            // reply XML and stores its first MdlInf in the static mdlInf, from which later
            // corrections copy their module ID.
            XMLACC.ICCS iccs = new XMLACC.ICCS();
            iccs.m_VCmdHD.Add(new XMLACC.CmdHD());

            //初期化
            iccs.m_VCmdHD[0].m_FCmdID = 0x00;
            string path = System.IO.Path.GetFullPath("..\\data");
            iccs.m_VCmdHD[0].m_VEnvDir.Add(path);
            iccs.m_VCmdHD[0].m_VInfo.Add("Main");
            byte[] res;
            XMLACC.XmlAccess.XMLStruct2MemUTF16NoBOM<XMLACC.ICCS>(iccs, out res);
            // The UTF-16 bytes become the string for the native call, and res.Length, the byte
            // count, goes with it.
            string nk = Encoding.Unicode.GetString(res);

            //1st
            int iBufByteSize = 0;
            bool bRes = true;
            // The command ID picks the configured correction type that accompanies the call, with
            // the same three-way choice as InitCorrImg and CorrectImg.
            if (iccs.m_VCmdHD[0].m_FCmdID == 0x02)
            {
                bRes = TALMEVEXImgIFCs.TALMEVEXImgIFExecuteExMem(true, objTALMEVEXImg, String.Copy(nk), res.Length, null, ref iBufByteSize, CCommonCtrlConfig.contConfig.Debug.TalmevexICorrType_Cmd2);
            }
            else if (iccs.m_VCmdHD[0].m_FCmdID == 0x06 || iccs.m_VCmdHD[0].m_FCmdID == 0x07 || iccs.m_VCmdHD[0].m_FCmdID == 0x6A)
            {
                bRes = TALMEVEXImgIFCs.TALMEVEXImgIFExecuteExMem(true, objTALMEVEXImg, String.Copy(nk), res.Length, null, ref iBufByteSize, CCommonCtrlConfig.contConfig.Debug.TalmevexICorrType_Cmd6_7_106);
            }
            else
            {
                bRes = TALMEVEXImgIFCs.TALMEVEXImgIFExecuteExMem(true, objTALMEVEXImg, String.Copy(nk), res.Length, null, ref iBufByteSize, CCommonCtrlConfig.contConfig.Debug.TalmevexICorrType);
            }

            // The first call's last error is logged whatever bRes is; its result is then
            // overwritten by the second call.
            ErrCode = Marshal.GetLastWin32Error();
            CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_INFO, "[TALMEVEXImgIFCs ]GetInitializeInfo() TALMEVEXImgIFExecuteExMem_1 res=" + bRes.ToString() + " ErrCode=0x" + ErrCode.ToString("X"));

            //2nd
            StringBuilder str = new StringBuilder(iBufByteSize);
            // The StringBuilder's capacity is the size the first call returned through the ref
            // parameter, and the second call fills it with the reply.
            if (iccs.m_VCmdHD[0].m_FCmdID == 0x02)
            {
                bRes = TALMEVEXImgIFCs.TALMEVEXImgIFExecuteExMem(true, objTALMEVEXImg, String.Copy(nk), res.Length, str, ref iBufByteSize, CCommonCtrlConfig.contConfig.Debug.TalmevexICorrType_Cmd2);
            }
            else if (iccs.m_VCmdHD[0].m_FCmdID == 0x06 || iccs.m_VCmdHD[0].m_FCmdID == 0x07 || iccs.m_VCmdHD[0].m_FCmdID == 0x6A)
            {
                bRes = TALMEVEXImgIFCs.TALMEVEXImgIFExecuteExMem(true, objTALMEVEXImg, String.Copy(nk), res.Length, str, ref iBufByteSize, CCommonCtrlConfig.contConfig.Debug.TalmevexICorrType_Cmd6_7_106);
            }
            else
            {
                bRes = TALMEVEXImgIFCs.TALMEVEXImgIFExecuteExMem(true, objTALMEVEXImg, String.Copy(nk), res.Length, str, ref iBufByteSize, CCommonCtrlConfig.contConfig.Debug.TalmevexICorrType);
            }

            ErrCode = Marshal.GetLastWin32Error();
            CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_INFO, "[TALMEVEXImgIFCs ]GetInitializeInfo() TALMEVEXImgIFExecuteExMem_2 res=" + bRes.ToString() + " ErrCode=0x" + ErrCode.ToString("X"));
            // Only the second call's result decides success.
            if (bRes == false)
            {
                ErrCode = Marshal.GetLastWin32Error();
                return false;
            }

            byte[] stringArray = System.Text.Encoding.Unicode.GetBytes(str.ToString());
            XMLACC.ICCS rtn;
            XMLACC.XmlAccess.XMLMem2Struct<XMLACC.ICCS>(stringArray, out rtn);
            // mdlInf is static, so the first successful initialisation on any instance or thread
            // serves all of them; GetIccsInfo returns it.
            mdlInf = rtn.m_VMdlInf[0];

            return true;
        }



        // 画像関連

        //画像補正要求
        public bool CorrectImg(string ics)
        {
            // Non-index variant; it delegates with indexPrint false.
            return CorrectImg(ics, false);
        }

        //画像補正要求
        public bool CorrectImg(string ics, bool indexPrint)
        {
            // Runs one request synchronously on the caller's thread with a native handle of its
            // own, separate from the queued worker's.
            byte[] res = XMLACC.XmlAccess.XMLString2Mem(ics);

            XMLACC.ICCS iccs;
            if (XMLACC.XmlAccess.XMLMem2Struct<XMLACC.ICCS>(res, out iccs) == false)
            {
                //感光エラー
                ErrCode = 87;
                CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_ERROR, "[TALMEVEXImgIFCs ]Access XML Error");
                CCommonLog.outimageCreateLog.FileOut();
                return false;
            }


            // The handle starts at IntPtr.Zero, so InitCorrImg always creates one here, with the
            // correction type chosen from the request's command ID, and fills mdlInf if it is
            // still null.
            IntPtr TalmevexImgIf = IntPtr.Zero;
            //TALMEVEXImgIF リソース初期化
            if (InitCorrImg(ref TalmevexImgIf,iccs.m_VCmdHD[0].m_FCmdID) == false)
            {
                return false;
            }

            // The loop repeats only on OutOfMemoryException, up to ten attempts; every other path
            // leaves it with break or return.
            int retryLoopCount = 0;
            string talmevex = String.Empty; 

            Mutex m = null;

            while (true)
            {
                try
                {
                    // Restores the red-eye value from its backup copy; this is repeated on each
                    // retry.
                    SetAtRedEye(iccs);

                    // Command 0x06 with media kind 4, which SetImageQuality treats as postcard,
                    // becomes 0x6A; later branches treat 0x6A like 0x06 for the CPU setting, and
                    // like 0x06 and 0x07 for caching and correction type.
                    if ( iccs.m_VCmdHD[0].m_FCmdID == 0x06 )
                    {
                        // ハガキフュージョンモード
                        if (iccs.m_VFramPara.Count > 0 &&
                            iccs.m_VFramPara[0].m_VMediaInf.Count >0 &&
                            iccs.m_VFramPara[0].m_VMediaInf[0].m_VMedKind.Count > 0 &&
                            iccs.m_VFramPara[0].m_VMediaInf[0].m_VMedKind[0] == 4 )
                        {
                            iccs.m_VCmdHD[0].m_FCmdID = 0x6A;
                        }
                    }

                    // The mutex name comes from the first CFName path, else the first source image
                    // path, else a fixed fallback, split on the directory separator and joined
                    // with "_" after each part. Example: dir\img.jpg gives "dir_img.jpg_".
                    string[] strSplit = null;

                    // CFNameでは、印刷用のxmlだと次のコマのCFNameを取ってしまうので、変換後のスルーパスソースファイル名を使用する。
                    if (iccs.m_VFramPara.Count > 0)
                    {
                        // 先にCFNAMEで取得（カレントで取得できなければソース画像から取得する）
                        if (iccs.m_VFramPara[0].m_VCFName.Count > 0)
                        {
                            strSplit = iccs.m_VFramPara[0].m_VCFName[0].Split(Path.DirectorySeparatorChar);
                        }
                        else if (iccs.m_VFramPara[0].m_VImgInf.Count > 0 &&
                                 iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcImg.Count > 0)
                        {
                            strSplit = iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcImg[0].Split(Path.DirectorySeparatorChar);
                        }
                    }
                    //念のため
                    if (strSplit == null)
                    {
                        strSplit = new string[1];
                        strSplit[0] = "Mutex_Iccs";
                    }


                    string mutexStr = String.Empty;
                    //Mutex名は入（出）力画像の絶対パスを接続したものとします
                    for (int i = 0; i < strSplit.Length; i++)
                    {
                        mutexStr += strSplit[i] + "_";
                    }

                    // On a retry the previous Mutex object is closed before a new one with the
                    // same name is created.
                    if (m != null)
                    {
                        m.Close();
                    }
                    m = new Mutex(false, mutexStr);
                    // Blocks until no other thread or process holds a mutex of this name, so
                    // requests on the same image path run one at a time; it is released after the
                    // native call near the end.
                    m.WaitOne();

                    if (iccs.m_VCmdHD[0].m_VModuleID.Count > 0)
                    {
                        iccs.m_VCmdHD[0].m_VModuleID.Clear();
                    }
                    // mdlInf is set at this point because InitCorrImg either filled it or made the
                    // method return false.
                    iccs.m_VCmdHD[0].m_VModuleID.Add(String.Copy(mdlInf.m_VModuleID[0]));

                    if (iccs.m_VCmdHD[0].m_VInfo.Count > 0)
                    {
                        iccs.m_VCmdHD[0].m_VInfo.Clear();
                    }
                    iccs.m_VCmdHD[0].m_VInfo.Add("Main");

                    //ホットフォルダ再印刷時はＤＳＣキャッシングを止める
                    if (iccs.m_VCmdHD[0].m_FCmdID == 0x06 || iccs.m_VCmdHD[0].m_FCmdID == 0x07 || iccs.m_VCmdHD[0].m_FCmdID == 0x6A)
                    {
                        // For commands 0x06, 0x07 and 0x6A the destination cache setting is
                        // replaced by a single 0.
                        iccs.m_VCmdHD[0].m_VDstCacheEnable2.Clear();
                        iccs.m_VCmdHD[0].m_VDstCacheEnable2.Add(0);
                    }
					
					if (iccs.m_VCmdHD[0].m_FCmdID == 0x06 || iccs.m_VCmdHD[0].m_FCmdID == 0x6A)
					{
						//２０１４／７　ｖｅｒ１．３弾　ｃｏｒｒｅｃｔＩｍａｇｅパフォーマンス向上対応
						int nCPUCoreLogicalValue = IsUseMultiCPUCore();
						// IsUseMultiCPUCore returns the ezcPcSpec exit code, or 0 when disabled; a
						// value of 1 or more turns on the CPU setting. The value is split as cores
						// times 100 plus logical processors, so 812 gives 8 and 12, which are only
						// logged.
						if (nCPUCoreLogicalValue >= 1)
						{
		
							Int32 iNumberOfCPUCores = nCPUCoreLogicalValue / 100;
							Int32 iNumberOfLogicalCPUProcessors = nCPUCoreLogicalValue - (nCPUCoreLogicalValue / 100 * 100);
		
							//２０１４／７　ｖｅｒ１．３弾　ｃｏｒｒｅｃｔＩｍａｇｅパフォーマンス向上対応
							//プロパティのいつものCPUコア数と論理プロセッサ数を取得する処理に変更
							string szFilePath = Path.GetFullPath(@"..\data\ezcPcSpec.ini");
		
							// The parallel count actually sent comes from key cmd1 in section CMD
							// of ezcPcSpec.ini in the data folder, with 6 passed as the default
							// argument, not from the exit code.
							UInt32 numCmpCore = CTalmevexWin32API.PreGetPrivateProfileInt("CMD", "cmd1", 6, szFilePath);
							CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("画像処理Mで使用するCPUコア数 コア数 = {0} : iNumberOfCPUCores = {1} : iNumberOfLogicalCPUProcessors = {2}", numCmpCore, iNumberOfCPUCores, iNumberOfLogicalCPUProcessors));
		
							// Replaces any NumCpuParallel entries with that single value.
							if (iccs.m_VCmdHD.Count > 0)
							{
								iccs.m_VCmdHD[0].m_VNumCpuParallel.Clear();
								iccs.m_VCmdHD[0].m_VNumCpuParallel.Add((int)numCmpCore);
							}
						}
					}					
					
                    // A serialisation failure closes the mutex and returns false with ErrCode 87.
                    if (XMLACC.XmlAccess.XMLStruct2MemUTF16NoBOM<XMLACC.ICCS>(iccs, out res) == false)
                    {
                        ErrCode = 87;
                        CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_ERROR, "[TALMEVEXImgIFCs ]Access XML Error");
                        CCommonLog.outimageCreateLog.FileOut();
                        if (m != null)
                        {
                            m.Close();
                        }
                        return false;
                    }

                    // Leaves the loop with talmevex and res ready for the execute call below.
                    talmevex = Encoding.Unicode.GetString(res);

                    //画像補正実施 ---------->>>>>>
                    break;
                }
                catch (OutOfMemoryException e)
                {
                    // Out of memory while preparing the request: the count rises, the thread
                    // sleeps 500 ms and memory is collected before the whole preparation is
                    // retried. Example: failures 1 to 9 retry, and the tenth returns false after
                    // its sleep.
                    retryLoopCount++;
                    CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_ERROR, string.Format("[TALMEVEXImgIFCs ]CorrectImg() OutOfMemoryException リトライ処理開始 loopCount : {0}", retryLoopCount));


                    // 500ms待ち
                    Thread.Sleep(500);
                    if (10 == retryLoopCount)
                    {
                        CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_ERROR, "[TALMEVEXImgIFCs ]CorrectImg() OutOfMemoryException リトライ失敗");
                        CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, e.StackTrace);
                        if (m != null)
                        {
                            m.Close();
                        }
                        return false;
                    }
                    else
                    {
                        CCommonLog.ctrCommonLog.LogToMemory(CTalmevexLogCommon.LEVEL_INFO, string.Format("[TALMEVEXImgIFCs ]CorrectImg() before check start Conunt : {0}", retryLoopCount));
                        // CheckMemorySize runs before and after the forced collection, with a log
                        // line around each so the two readings can be compared.
                        MemoryManagement checkMemory = new MemoryManagement();
                        checkMemory.CheckMemorySize(1, 10);

                        //メモリを回収する
                        GC.Collect();
                        // Collect, wait for finalizers, then collect again so objects freed by
                        // finalizers are reclaimed in the second pass.
                        GC.WaitForPendingFinalizers();
                        GC.Collect();
                        CCommonLog.ctrCommonLog.LogToMemory(CTalmevexLogCommon.LEVEL_INFO, string.Format("[TALMEVEXImgIFCs ]CorrectImg() after check start Conunt : {0}", retryLoopCount));
                        checkMemory.CheckMemorySize(1, 10);

                        // Cleared so a retry starts from an empty request string.
                        talmevex = String.Empty;
                        continue;
                    }
                }
                catch (Exception e)
                {
                    // Any other exception is logged at info level only.
                    CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_INFO, string.Format("[TALMEVEXImgIFCs ]CorrectImg() MESSAGE : {0}, TYPE : {1}", e.Message, e.GetType().ToString()));
                    CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, e.StackTrace);
                }
                // Any other exception also leaves the loop and goes on to execute with talmevex as it
                // stands, possibly empty.
                break;
            }

            // スルーコマの場合
            try
            {
                // Logging only: a missing destination image path throws inside, and the catch logs
                // it without stopping the correction.
                if (iccs.m_VCmdHD[0].m_FCmdID == 0x06 || iccs.m_VCmdHD[0].m_FCmdID == 0x07 || iccs.m_VCmdHD[0].m_FCmdID == 0x6A)
                {
                    CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_INFO, string.Format("[TALMEVEXImgIFCs ]画像補正(スレッドなし)開始 : " + System.IO.Path.GetFullPath(iccs.m_VFramPara[0].m_VImgInf[0].m_VDstImg[0])));
                }
                else
                {
                    CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_INFO, string.Format("[TALMEVEXImgIFCs ]画像補正(スレッドなし)開始 : "));
                }
            }
            catch (Exception e)
            {
                CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_INFO, string.Format("[TALMEVEXImgIFCs ]画像補正(スレッドなし)開始 : ") + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, e.StackTrace);
            }

            bool bret;
            // Without indexPrint, command 0x11 uses ExecuteEx with a null output XML path and the
            // rest use TALMEVEXImgIFExecute; with indexPrint, ExecuteP is used with priority 1.
            // Commands 0x06, 0x07 and 0x6A share one correction type, 0x02 has its own, and all
            // others use the default.
            if (indexPrint == false)
            {
                if (iccs.m_VCmdHD[0].m_FCmdID == 0x11)
                {
                    bret = TALMEVEXImgIFExecuteEx(true, TalmevexImgIf, String.Copy(talmevex), res.Length, null, CCommonCtrlConfig.contConfig.Debug.TalmevexICorrType);
                }
                else if (iccs.m_VCmdHD[0].m_FCmdID == 0x02)
                {
                    bret = TALMEVEXImgIFExecute(true, TalmevexImgIf, String.Copy(talmevex), res.Length, CCommonCtrlConfig.contConfig.Debug.TalmevexICorrType_Cmd2);
                }
                else if (iccs.m_VCmdHD[0].m_FCmdID == 0x06 || iccs.m_VCmdHD[0].m_FCmdID == 0x6A)
                {
                    bret = TALMEVEXImgIFExecute(true, TalmevexImgIf, String.Copy(talmevex), res.Length, CCommonCtrlConfig.contConfig.Debug.TalmevexICorrType_Cmd6_7_106);
                }
                else if (iccs.m_VCmdHD[0].m_FCmdID == 0x07)
                {
                    bret = TALMEVEXImgIFExecute(true, TalmevexImgIf, String.Copy(talmevex), res.Length, CCommonCtrlConfig.contConfig.Debug.TalmevexICorrType_Cmd6_7_106);
                }
                else
                {
                    bret = TALMEVEXImgIFExecute(true, TalmevexImgIf, String.Copy(talmevex), res.Length, CCommonCtrlConfig.contConfig.Debug.TalmevexICorrType);
                }
            }
            else
            {

                if (iccs.m_VCmdHD[0].m_FCmdID == 0x02)
                {
                    bret = TALMEVEXImgIFExecuteP(true, TalmevexImgIf, String.Copy(talmevex), res.Length, 1, CCommonCtrlConfig.contConfig.Debug.TalmevexICorrType_Cmd2);
                }
                else if (iccs.m_VCmdHD[0].m_FCmdID == 0x06 || iccs.m_VCmdHD[0].m_FCmdID == 0x07 || iccs.m_VCmdHD[0].m_FCmdID == 0x6A)
                {
                    bret = TALMEVEXImgIFExecuteP(true, TalmevexImgIf, String.Copy(talmevex), res.Length, 1, CCommonCtrlConfig.contConfig.Debug.TalmevexICorrType_Cmd6_7_106);
                }
                else
                {
                    bret = TALMEVEXImgIFExecuteP(true, TalmevexImgIf, String.Copy(talmevex), res.Length, 1, CCommonCtrlConfig.contConfig.Debug.TalmevexICorrType);
                }
            }
            // On failure the mutex is closed, ErrCode holds the native last error, and false is
            // returned.
            if (bret == false)
            {
                ErrCode = Marshal.GetLastWin32Error();
                CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_ERROR, "[TALMEVEXImgIFCs ]CorrectImg Error lastErr = " + ErrCode.ToString("X"));
                CCommonLog.outimageCreateLog.FileOut();
                if (m != null)
                {
                    m.Close();
                }
                return false;
            }

            // スルーコマの場合
            try
            {
                if (iccs.m_VCmdHD[0].m_FCmdID == 0x06 || iccs.m_VCmdHD[0].m_FCmdID == 0x07 || iccs.m_VCmdHD[0].m_FCmdID == 0x6A)
                {
                    CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_INFO, string.Format("[TALMEVEXImgIFCs ]画像補正(スレッドなし)終了 : " + System.IO.Path.GetFullPath(iccs.m_VFramPara[0].m_VImgInf[0].m_VDstImg[0])));
                }
                else
                {
                    CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_INFO, string.Format("[TALMEVEXImgIFCs ]画像補正(スレッドなし)終了 : "));
                }
            }
            catch (Exception e)
            {
                CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_INFO, string.Format("[TALMEVEXImgIFCs ]画像補正(スレッドなし)終了 : ") + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, e.StackTrace);
            }

            // 解放
            if (m != null)
            {
                // ReleaseMutex must run on the thread that acquired the mutex; the whole method
                // runs on one thread, so this holds.
                m.ReleaseMutex();
            }

            // Releases the per-call handle and ends the library session begun in InitCorrImg.
            if (TalmevexImgIf != IntPtr.Zero)
            {
                TALMEVEXImgIFRelease(TalmevexImgIf);
                EndTALMEVEXImgCom();
                TalmevexImgIf = IntPtr.Zero;
            }
            return true;
        }

        //TALMEVEXImgIF初期化リソース等
        public bool InitCorrImg(ref IntPtr qobjTALMEVEXCorrImg,int qiCmdID)
        {
            // A non-zero handle is reused as it is; only a zero handle leads to Begin and a new
            // Initialize, with the correction type chosen from the command ID like the execute
            // calls.
            if (qobjTALMEVEXCorrImg == IntPtr.Zero)
            {
                CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_INFO, "[TALMEVEXImgIFCs ]初期化処理(画像補正-画像作成)");
                BeginTALMEVEXImgCom();
                if (qiCmdID == 0x02)
                {
                    qobjTALMEVEXCorrImg = TALMEVEXImgIFInitialize(true, CCommonCtrlConfig.contConfig.Debug.TalmevexICorrType_Cmd2);
                }
                else if (qiCmdID == 0x06 || qiCmdID == 0x07 || qiCmdID == 0x6A)
                {
                    qobjTALMEVEXCorrImg = TALMEVEXImgIFInitialize(true, CCommonCtrlConfig.contConfig.Debug.TalmevexICorrType_Cmd6_7_106);
                }
                else
                {
                    qobjTALMEVEXCorrImg = TALMEVEXImgIFInitialize(true, CCommonCtrlConfig.contConfig.Debug.TalmevexICorrType);
                }
            }

            //	mdlInf==nullのとき初期状態処理
            if (mdlInf == null)
            {
                //初期化
                if (GetInitializeInfo(qobjTALMEVEXCorrImg) == false)
                {
                    // mdlInf is filled once per process, through whichever handle first gets here
                    // while it is null.
                    ErrCode = Marshal.GetLastWin32Error();
                    CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_INFO, string.Format("[TALMEVEXImgIFCs ]初期化処理失敗{0:X}", ErrCode));
                    return false;
                }
            }

            return true;
        }

        //画像合成要求
        //for CompositAX3XX
        public bool CompositeImg(string icsXML)
        {
            // 同期オブジェクト
            lock (m_lockObject2)
            {
                // The lock is per instance, while the compositing handle it protects is static.
                CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_INFO, "[TALMEVEXImgIFCs ]初期化処理(画像合成-画像作成)");

                if (TALMEVEXImgCommon.objTALMEVEXCompImg == IntPtr.Zero)
                {
                    // The compositing handle is created once and shared statically. It lives until
                    // EndTALMEVEXImgIFCs.
                    TALMEVEXImgCommon.objTALMEVEXCompImg = TALMEVEXImgIFInitialize(false, CCommonCtrlConfig.contConfig.Debug.TalmevexICorrType);
                }

                //オーダーホルダ読み込み
                byte[] res = XMLACC.XmlAccess.XMLString2Mem(icsXML);

                XMLACC.ICS iccs;
                // Compositing parses into the ICS type, not ICCS, and sends it back unchanged
                // apart from re-serialising it to UTF-16 without a BOM.
                if (XMLACC.XmlAccess.XMLMem2Struct<XMLACC.ICS>(res, out iccs) == false)
                {
                    //感光エラー
                    ErrCode = 87;
                    CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_ERROR, "[TALMEVEXImgIFCs ]Access XML Error");
                    CCommonLog.outimageCreateLog.FileOut();
                    return false;
                }

                //送るXML作成
                if (XMLACC.XmlAccess.XMLStruct2MemUTF16NoBOM<XMLACC.ICS>(iccs, out res) == false)
                {
                    ErrCode = 87;
                    CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_ERROR, "[TALMEVEXImgIFCs ]Access XML Error");
                    CCommonLog.outimageCreateLog.FileOut();
                    return false;
                }

                string talmevex = Encoding.Unicode.GetString(res);

                CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_INFO, "[TALMEVEXImgIFCs ]画像合成要求 : " + iccs.m_FTarget.m_FBaseFilePath);

                //画像合成
                bool b = TALMEVEXImgIFExecute(false, TALMEVEXImgCommon.objTALMEVEXCompImg, String.Copy(talmevex), res.Length, CCommonCtrlConfig.contConfig.Debug.TalmevexICorrType);
                // Up to 10 retries 200 ms apart after the first failure, so at most 11 calls in
                // all, each failure logged with its last error. Example: success on the third call
                // stops after two retries.
                for (int i = 0; b == false && i < 10; i++)
                {
                    ErrCode = Marshal.GetLastWin32Error();
                    CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_INFO, string.Format("[TALMEVEXImgIFCs ]画像合成失敗-{0}リトライ:{1:X}", i, ErrCode));
                    CCommonLog.outimageCreateLog.FileOut();

                    Thread.Sleep(200);

                    b = TALMEVEXImgIFExecute(false, TALMEVEXImgCommon.objTALMEVEXCompImg, String.Copy(talmevex), res.Length, CCommonCtrlConfig.contConfig.Debug.TalmevexICorrType);
                }

                if (b == false)
                {
                    // Returns false with ErrCode read after the last failed attempt.
                    ErrCode = Marshal.GetLastWin32Error();
                    CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_INFO, string.Format("[TALMEVEXImgIFCs ]画像合成失敗:{0:X}", ErrCode));
                    CCommonLog.outimageCreateLog.FileOut();
                    return false;
                }

                CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_INFO, "[TALMEVEXImgIFCs ]画像合成成功 : " + iccs.m_FTarget.m_FBaseFilePath);

                return true;
            }
        }


        //使用終了処理
        public static void EndTALMEVEXImgIFCs()
        {
            // Static shutdown of the shared handles: the correction handle's release is paired
            // with an End call, and the compositing handle is released without one. Resetting each
            // to IntPtr.Zero makes a repeated call, or the finalizer, skip it.
            if (TALMEVEXImgCommon.objTALMEVEXCorrImg != IntPtr.Zero)
            {
                TALMEVEXImgIFRelease(TALMEVEXImgCommon.objTALMEVEXCorrImg);
                EndTALMEVEXImgCom();
                TALMEVEXImgCommon.objTALMEVEXCorrImg = IntPtr.Zero;
            }

            if (TALMEVEXImgCommon.objTALMEVEXCompImg != IntPtr.Zero)
            {
                TALMEVEXImgIFRelease(TALMEVEXImgCommon.objTALMEVEXCompImg);
                TALMEVEXImgCommon.objTALMEVEXCompImg = IntPtr.Zero;
            }
        }

        //使用終了処理
        public static void EndTALMEVEXImgCom()
        {
            // Wrapper for TALMEVEXImgIFEnd, called after each correction handle this file
            // releases.
            TALMEVEXImgIFEnd();
        }


        //初期化開始
        public static void BeginTALMEVEXImgCom()
        {
            // Called before each TALMEVEXImgIFInitialize of a correction handle in AsyncDequeue
            // and InitCorrImg.
            TALMEVEXImgIFBegin();
        }


        //各パラメータ(MdlInf情報の取得(CCommCtrlのCorrXMLで使用))
        public static XMLACC.MdlInf GetIccsInfo()
        {

            // Null until GetInitializeInfo has succeeded once.
            return mdlInf;
        }

        // 画像の大きさの上限と下限を取得する。
        // ピクセル数のみ対応とする。
        // 戻り値 : 取得した大きさの上限と下限
        //         MinWidth : 幅下限
        //		   MinHeight: 高さ下限
        //         MaxWidth : 幅上限
        //         MaxHeight: 高さ上限
        //         上下限とも無しの場合、0を返す

        //画像の大きさの情報を返すよ
        //いざ呼ぶ時はinでprintSpecのYkindなどをつかって
        //正しく切り替えて呼ぶこと
        public static T_NKCIMG_LIMITSIZE_INFO GetLimitImgSizeInfo()
        {
            T_NKCIMG_LIMITSIZE_INFO rtn;

            // Fixed limits, independent of format: 32 to 13000 pixels wide and 32 to 5120 high.
            rtn.MaxHeight = m_MAXHEIGHT;
            rtn.MaxWidth = m_MAXWIDTH;
            rtn.MinHeight = m_MINHEIGHT;
            rtn.MinWidth = m_MINWIDTH;
			
            return rtn;
        }

        public static T_NKCIMG_LIMITSIZE_INFO GetLimitImgSizeInfo(string OutPath, UInt32 DatBpc)
        {
            T_NKCIMG_LIMITSIZE_INFO rtn;
            // All four fields stay 0 for an extension no case handles, because tmp then stays
            // null.
            rtn.MaxHeight = rtn.MaxWidth = rtn.MinHeight = rtn.MinWidth = 0;

            EKindExt extKind = GetImgExtKind(OutPath);
            TalmevexImgLimitInfo tmp = null;
            switch (extKind)
            {
                case EKindExt.BMP:
                    // Above 8 bits per channel the 32bpp entry is chosen; both BMP entries allow
                    // 32 to 25000 by 32 to 10000.
                    if (DatBpc > m_BPC_8)
                    {
                        tmp = m_Lmt4Bmp32bpp;
                    }
                    else
                    {
                        tmp = m_Lmt4Bmp24bpp;
                    }
                    break;
                case EKindExt.FPX:
                    tmp = m_Lmt4Fpx24bpp;
                    break;
                // JPG also covers .JPE, .JPEG and .JFIF through GetImgExtKind.
                case EKindExt.JPG:
                    tmp = m_Lmt4Jpg24bpp;
                    break;
                case EKindExt.PSD:
                    tmp = m_Lmt4Psd32bpp;
                    break;
                case EKindExt.TIFF:
                    // TIFF at up to 8 bits per channel allows 13000 by 5120, above 8 bits 10920 by
                    // 10920; a 12000-pixel-wide 16-bit TIFF exceeds the width limit while an 8-bit
                    // one does not.
                    if (DatBpc > m_BPC_8)
                    {
                        tmp = m_Lmt4Tif48bpp;
                    }
                    else
                    {
                        tmp = m_Lmt4Tif24bpp;
                    }
                    break;
                case EKindExt.HDP:
                    // HDP, which includes .WDP, allows 10920 by 10920 at either depth.
                    if (DatBpc > m_BPC_8)
                    {
                        tmp = m_Lmt4Hdp48bpp;
                    }
                    else
                    {
                        tmp = m_Lmt4Hdp24bpp;
                    }
                    break;
                case EKindExt.RAW:
                    // RAW ignores DatBpc.
                    tmp = m_Lmt4Raw48bpp;
                    break;
            }

            if (tmp != null)
            {
                rtn.MaxHeight = tmp.MaxHeight;
                rtn.MaxWidth = tmp.MaxWidth;
                rtn.MinHeight = tmp.MinHeight;
                rtn.MinWidth = tmp.MinWidth;
            }


            return rtn;
        }

        // ローカル表示割り込み変更処理 2011/09/05 ---------->>>>>>
        public static T_NKCIMG_LIMITSIZE_INFO GetLimitImgSizeInfoMO(string OutPath, UInt32 DatBpc)
        {
            // Display-path variant with three cases whose last branch catches every other input,
            // so tmp is never null and the result is never all zeros.
            T_NKCIMG_LIMITSIZE_INFO rtn;
            rtn.MaxHeight = rtn.MaxWidth = rtn.MinHeight = rtn.MinWidth = 0;

            EKindExt extKind = GetImgExtKind(OutPath);
            TalmevexImgLimitInfo tmp = null;

            // 条件はTIFFと８ビット以上なのは48ビットしかないから
            if ((extKind == EKindExt.TIFF) && (DatBpc > m_BPC_8))
            {
                // TIFF above 8 bits: 10920 wide but only 5120 high, lower than the 10920 height
                // GetLimitImgSizeInfo gives.
                tmp = m_LmtMO4Tif48bpp;
            }
            else if (extKind == EKindExt.BMP)
            {
                // BMP at any depth: 25000 by 10000.
                tmp = m_LmtMO4Bmp24bpp;
            }
            else
            {
                // Every other extension, including unrecognised ones, gets 13000 by 5120.
                tmp = m_LmtMO4OTHER;
            }

            rtn.MaxHeight = tmp.MaxHeight;
            rtn.MaxWidth = tmp.MaxWidth;
            rtn.MinHeight = tmp.MinHeight;
            rtn.MinWidth = tmp.MinWidth;

            return rtn;
        }
        // <<<<<<<<<<---------------------------------------------------

        //画像の大きさの情報を返すよ
        //いざ呼ぶ時はinでprintSpecのYkindなどをつかって
        //正しく切り替えて呼ぶこと
        public static T_NKCIMG_LIMITSIZE_INFO GetLimitImgSizeInfoEZLab()
        {
            // Returns the same fixed limits as the parameterless GetLimitImgSizeInfo.
            return GetLimitImgSizeInfo();
        }

        // 出力指定をもとに拡張子種を取得する
        public static EKindExt GetImgExtKind(string ImgPath)
        {
            // The upper-cased extension, dot included, is matched against the constants; a null or
            // empty extension falls to NONE.
            EKindExt rtn = EKindExt.NONE;

            //拡張子を大文字にして取得する
            string extStr = GetExtUpperInfo(ImgPath);

            //拡張子ディスパッチ   // 長尺対応（2014/07）
            switch (extStr)
            {
                case m_EXT_BMP: rtn = EKindExt.BMP; break;
                case m_EXT_FPX: rtn = EKindExt.FPX; break;
                case m_EXT_JPG: rtn = EKindExt.JPG; break;
                case m_EXT_JPE: rtn = EKindExt.JPG; break;
                case m_EXT_JPEG: rtn = EKindExt.JPG; break;
                case m_EXT_JFIF: rtn = EKindExt.JPG; break;
                case m_EXT_PSD: rtn = EKindExt.PSD; break;
                case m_EXT_TIF: rtn = EKindExt.TIFF; break;
                case m_EXT_TIFF: rtn = EKindExt.TIFF; break;
                case m_EXT_HDP: rtn = EKindExt.HDP; break;
                case m_EXT_WDP: rtn = EKindExt.HDP; break;
                case m_EXT_RAW: rtn = EKindExt.RAW; break;
                default: rtn = EKindExt.NONE; break;
            }
            return rtn;
        }

        //拡張子を大文字で返す
        private static string GetExtUpperInfo(string FullPath)
        {
            string rtn = null;
            //パスから拡張子を取得
            try
            {
                // Path.GetExtension returns an empty string when there is no extension and null
                // for a null path, where ToUpper then throws; that and any exception for a
                // malformed path are caught and logged, giving null.
                rtn = Path.GetExtension(FullPath).ToUpper();
            }
            catch (Exception e)
            {
                rtn = null;
                CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_ERROR, string.Format("[TALMEVEXImgIFCs ]拡張子取得失敗 FullPath ={0}", FullPath));
                CCommonLog.outimageCreateLog.LogToMemory(CTalmevexLogCommon.LEVEL_ERROR, "[TALMEVEXImgIFCs ]ErrorMsg:" + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, e.StackTrace);
                CCommonLog.outimageCreateLog.FileOut();
            }

            return rtn;
        }

        //メモリ関係
        //TEST
        #region//TEST

        //起動時にメモリカウンターを初期化
        private void FreeMemoryLogOutputInit()
        {
            // If creating any counter throws, only m_pcAvaliableMByte is set to null, and that is
            // the field FreeMemoryLogOutout checks before reading.
            try
            {
                m_pcAvaliableMByte = new PerformanceCounter("Memory", "Available Bytes");
                m_pcPagesParSec = new PerformanceCounter("Memory", "Pages/sec");
                m_pcDiskQueueLength = new PerformanceCounter("PhysicalDisk", "Avg. Disk Queue Length", "_Total");
            }
            catch (Exception e)
            {
                CCommonLog.timerLog.LogToMemory(CTalmevexLogCommon.LEVEL_ERROR, string.Format("FreeMemoryLogOutputInit() Exception : {0} : {1}", e.Message, e.GetType().ToString()));
                m_pcAvaliableMByte = null;
            }
        }

        //利用可能物理メモリのログを出力する
        private void FreeMemoryLogOutout()
        {
            try
            {
                // The first NextValue of a rate counter reads 0 because it needs two samples; any
                // exception while reading is swallowed so logging never disturbs the correction.
                if (m_pcAvaliableMByte != null)
                {
                    CCommonLog.timerLog.LogToMemory(2, string.Format("利用可能物理メモリ = {0} : {1} : {2}", m_pcAvaliableMByte.NextValue().ToString("000000000000"), m_pcPagesParSec.NextValue().ToString("000000000000.00"), m_pcDiskQueueLength.NextValue().ToString("00000.00")));
                }
            }
            catch
            {
            }
        }
        #endregion

        //赤目補正設定をバックアップ値から設定
        private void SetAtRedEye(XMLACC.ICCS iccs)
        {
            // Copies the first backup red-eye value into the first AtRedEye entry, adding the
            // entry when the list is empty; nothing changes without frame parameters, correction
            // info and a backup value, and only index 0 is touched.
            if ((iccs.m_VFramPara.Count > 0)&&
                (iccs.m_VFramPara[0].m_VCorInf.Count > 0)&&
                (iccs.m_VFramPara[0].m_VCorInf[0].m_VAtRedEyeBK.Count > 0))
            {
                // 配列あるときはセット
                if (iccs.m_VFramPara[0].m_VCorInf[0].m_VAtRedEye.Count > 0)
                {
                    iccs.m_VFramPara[0].m_VCorInf[0].m_VAtRedEye[0] = iccs.m_VFramPara[0].m_VCorInf[0].m_VAtRedEyeBK[0];
                }
                else
                {
                    iccs.m_VFramPara[0].m_VCorInf[0].m_VAtRedEye.Add(iccs.m_VFramPara[0].m_VCorInf[0].m_VAtRedEyeBK[0]);
                }
            }
        }

        //ezcPcSpec実行前チェック
        public static int IsUseMultiCPUCore()
        {
            // Returns 0 when the EnableCPUCores setting is 0 or absent; otherwise runs
            // ezcPcSpec.exe once and returns its cached exit code until that setting or the image
            // drive changes.
            int bIsEnableCPUcores = 0;
            if (CCommonConfigXml.configXml.m_FSystem_Settings.m_VEnableCPUCores.Count > 0)
            {
                bIsEnableCPUcores = (int)CCommonConfigXml.configXml.m_FSystem_Settings.m_VEnableCPUCores[0];
            }

            // The drive defaults to C: when none is configured; only its first character is passed
            // to the tool.
            string strImgDrive = "C:";
            if (CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_VImg_Keeping_Drive.Count > 0)
            {
                strImgDrive = CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_VImg_Keeping_Drive[0];
            }

            //iniファイル変更で実行していなくても再設定を行う　(ini変更後一度実行させる)
            if (bIsEnableCPUcores != enableCPUCores)
            {
                // A changed setting clears the executed flag so the tool runs again with the new
                // values. Example: a drive change from C: to D: causes a rerun on the next call
                // though the cores setting is the same.
                IsEzcPcSpecExecuted = false;
                enableCPUCores = bIsEnableCPUcores;
            }

            if (strImgDrive != szImgDrive)
            {
                IsEzcPcSpecExecuted = false;
                szImgDrive = strImgDrive;
            }

            //0以外なら実行
            if (enableCPUCores != 0)
            {
                if (IsEzcPcSpecExecuted == false)
                {
                    // The flag is set before the process starts, so a failed start still counts as
                    // executed and its exception goes to the caller.
                    IsEzcPcSpecExecuted = true;

                    ProcessStartInfo startInfo = new ProcessStartInfo();
                    startInfo.FileName = "C:\\TalnoVex\\Common\\ezcPcSpec\\Bin\\ezcPcSpec.exe";
                    // Arguments are a fixed mode word, the letter C, the image drive letter and
                    // the Tmp folder beside the application's startup folder, resolved to a full
                    // path.
                    startInfo.Arguments = string.Format("USE_MULTICPUCORE2 C {0} {1}", szImgDrive.Substring(0, 1), System.IO.Path.GetFullPath(System.Windows.Forms.Application.StartupPath + @"\..\Tmp\"));
                    startInfo.CreateNoWindow = true;
                    startInfo.UseShellExecute = false;
                    startInfo.ErrorDialog = true;
                    startInfo.Verb = "Open";
                    startInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                    System.Diagnostics.Process proc = System.Diagnostics.Process.Start(startInfo);
                    // Waits with no timeout, so the calling CorrectImg blocks until the tool
                    // exits; the exit code is cached in ezcPcSpecResult.
                    proc.WaitForExit();
                    int d = proc.ExitCode;
                    ezcPcSpecResult = d;
                    return d;
                }
                else return ezcPcSpecResult;
            }
            return 0;
        }

        #endregion


        /// <summary>
        /// Extension kinds used to choose size limits; GetImgExtKind returns NONE for any extension
        /// it does not list.
        /// </summary>
        public enum EKindExt
        {
            BMP,
            FPX,
            JPG,
            PSD,
            TIFF,
            HDP,
            RAW,    // 長尺対応（2014/07）
            NONE,
            // Names the output code (024) reads: BMP, and an extension the engine does not know,
            // which a plug-in writes from a temporary BMP.
            EK_BMP = BMP,
            USER = NONE
        }

        //とりあえずリアルサイズ分扱える構造体を作ってみる
        public struct T_NKCIMG_LIMITSIZE_INFO
        {
            /// <summary>
            /// Returned by value from the limit methods; an unrecognised extension in
            /// GetLimitImgSizeInfo leaves all four fields at 0.
            /// </summary>
            public int MaxWidth;  //最大幅
            public int MaxHeight;  //最大高さ
            public int MinWidth;  //最小幅
            public int MinHeight;  //最小高さ
        }
    }
}
