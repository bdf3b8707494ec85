/*
 * Runs a background loop that passes queued events to the TalmevexReserve native library, and
 * drives a small IPC state machine that switches a notification option on or off. Producers call
 * EnqueueEvent to put an event in the fast or the normal queue and release the named semaphore.
 * The loop started by the constructor waits on that semaphore and takes fast-queue events first.
 * It either forwards TEventIPC data to the library and to IpcSequence, or turns EventReaserveOrder
 * commands into library calls. The library reports order changes through the static
 * CallbackReserveInfo, which enqueues screen-update events on the ManageQueueBuffer. IpcSequence
 * steps through Func00 to Func03, sending 3800H, 3801H and 3B0AH messages, and the ticks of a
 * one-second timer count toward timeouts.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.ManageQueue;
using System.Threading;
using System.Timers;
using ZENROTIX.IPC;
using Timer = System.Timers.Timer;
using ZENROTIX.Controller.Common.XMLACC;


namespace ZENROTIX.Controller.ManageOrder
{
    /// <summary>
    /// This class handles one pass execution
    /// </summary>
    public class OnePassProc
    {
        #region Member variable declaration
        /// <summary>
        /// An ENUM that holds the sequence state flag
        /// </summary>
        private enum eRSVSeqState
        {
            /// <summary>
            /// Sequence states used by IpcSequence. Only Func00 to Func03 have bodies. Func_Count
            /// is the bound that IpcSequence and SetIpcSeqState check against, not a real state.
            /// </summary>
            Func00 = 0,
            Func01,
            Func02,
            Func03,
            Func04,
            Func05,
            Func06,
            Func07,
            Func08,
            Func09,
            Func10,
            
            Func_Count,
        }

        /// <summary>
        /// The DelegateAsync is the custom delegate class to handle asynchronous calls, initiated to 
        /// handle the manage queue events. 
        /// </summary>
        public delegate void DelegateAsync();
        /// <summary>
        /// System-wide name of the semaphore. Because it is named, any other Semaphore created with
        /// the same name, in this process or another, refers to the same kernel object and count.
        /// </summary>
        private const string TALMEVEX_MANAGE_ORDER_ONE_PASS_SEMAPHO_NAME = "semaphore_manageOrderOnePass";

        /// <summary>
        /// The m_Semaphore holds the instance of Semaphore native C# class which is used to synchronize and protect the queue.
        /// </summary>
        private static Semaphore m_Semaphore = null;

        /// <summary>
        /// Both queues are static, so every OnePassProc instance shares them, as it also shares
        /// m_Semaphore. Events in m_FastQue are always taken before any event in m_NormalQue.
        /// </summary>
        private static Queue<Object> m_FastQue = new Queue<Object>();
        private static Queue<Object> m_NormalQue = new Queue<Object>();

        /// <summary>
        /// The m_queBuffer holds the manage queue buffer associated with this thread instance. This initialized in the 
        /// constructor.
        /// </summary>
        private ManageQueueBuffer m_queBuffer;

        /// <summary>
        /// The m_EndFlag holds the Boolean value to end the asynchronous loop which runs continuously to handle the events 
        /// sent by other processes to the manage order.
        /// </summary>
        public bool m_EndFlag = true;

        /// <summary>
        /// Object used for locking
        /// </summary>
        private readonly object m_lockObject = new object();

       
        #endregion Member variable declaration
        #region CallBack Related variables
        /// <summary>
        /// コールバックの関数プロトタイプ用型定義
        /// </summary>
        /// <param name="lpAdrObject">オブジェクトポインタ</param>
        /// <param name="ppOrderInfo">オーダー情報を格納する構造体</param>
        public delegate void CALLBACKRESERVEINFO(IntPtr plpAdrObject, ref T_NKRSV_ORDERINFO ppOrderInfo);

        /// <summary>
        /// コールバックの渡すオーダー情報を格納する構造体
        /// </summary>
        public struct T_NKRSV_ORDERINFO
        {
            /// <summary>
            /// Marshalled by value in declaration order, so field order and the ByValTStr SizeConst
            /// values must match the native structure. The library passes it by reference to
            /// CallbackReserveInfo. An empty strOrderID marks a notice that carries only the order
            /// counts.
            /// </summary>
            public int bT15Option;                                  // T15ｏｒｄｅｒフラグ
            public int nDevelopNum;                                 // 現像中本数
            public int nReserveNum;                                 // 予約オーダー本数
            public int nExhaustTime;                                // 現像排出待ち時間
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string strOrderNo;                               // オーダーナンバー
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string strOrderID;                               // オーダーID
            public int nStatus;                                     // オーダーステータス
            public int nGuideSetting;                               // ガイド画像作成設定
            public int nFilmPos;                                    // フィルム面指定
            public int nFilmLength;                                 // フィルム長さ
            public int nFilmType;                                   // フィルム種類
            public int nFilmKomaSize;                               // フィルムコマ指定
            public int nFilmKomaType;                               // フィルム切り欠き指定
            public int nInputMedia;                                 // メディア入力元ID
            public int nPrintChNo;                                  // プリント仕様no
            public int nPrintNum;                                   // プリント枚数 n
            public int nIndexNum;                                   // インデックス枚数
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string strMediaOutServiceName;                   // インデックス作成時のメディア出力名
            public int nLabelIndexNum;                              // ラベル枚数（インデックス機能）
            public int nMediaNum;                                   // メディア作成枚数
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string strIndexDate;                             // インデックス日付情報 YYYYMMDD
            public int nOutPrintSw;                                 // プリント出力する
            public int nOutIndexSw;                                 // インデックス出力する
            public int nOutMediaSw;                                 // メディア作成する
            public int nReson;                                      // リザベ通知受信理由
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string strReserve;                               // 予備
        }

        /// <summary>
        /// 予約オーダー情報取得用の構造体
        /// </summary>
        public struct T_NKRSV_ORDERLIST
        {
            /// <summary>
            /// Same leading fields as T_NKRSV_ORDERINFO, followed by sixteen-character time
            /// strings. Arrays of this type are passed by reference to
            /// talmevexReserve_GetOrderList; the shown callers read only the returned count.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string strOrderNo;                               // オーダーナンバー
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string strOrderID;                               // オーダーID
            public int nStatus;                                     // オーダーステータス
            public int nGuideSetting;                               // ガイド画像作成設定
            public int nFilmPos;                                    // フィルム面指定
            public int nFilmLength;                                 // フィルム長さ
            public int nFilmType;                                   // フィルム種類
            public int nFilmKomaSize;                               // フィルムコマ指定
            public int nFilmKomaType;                               // フィルム切り欠き指定
            public int nInputMedia;                                 // メディア入力元ID
            public int nPrintChNo;                                  // プリント仕様no
            public int nPrintNum;                                   // プリント枚数 n
            public int nIndexNum;                                   // インデックス枚数
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string strMediaOutServiceName;                   // インデックス作成時のメディア出力名
            public int nLabelIndexNum;                              // ラベル枚数（インデックス機能）
            public int nMediaNum;                                   // メディア作成枚数
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string strIndexDate;                             // インデックス日付情報 YYYYMMDD
            public int nOutPrintSw;                                 // プリント出力する
            public int nOutIndexSw;                                 // インデックス出力する
            public int nOutMediaSw;                                 // メディア作成する
            public int nReson;                                      // リザベ通知受信理由
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string strCreateTime;                            // オーダー作合成時間 year/month/day hour:minute:second
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string strInputTime;                             // フィルムヌケ時間 year/month/day hour:minute:second
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string strLoadTime;                              // ローダ部投入時間 year/month/day hour:minute:second
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string strDevelopTime;                           // 現像開始時間 year/month/day hour:minute:second
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string strInsertTime;                            // プレプロ挿入時間 year/month/day hour:minute:second
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string strExhaustTime;                           // プレプロ排出時間 year/month/day hour:minute:second
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string strScanTime;                              // スキャン完了時間 year/month/day hour:minute:second
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string strEndTime;                               // オーダー終了時間 year/month/day hour:minute:second
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string strReserve;                               // 予備
        }

        /// <summary>
        /// コールバックメンバ
        /// </summary>
        private CALLBACKRESERVEINFO CallbackRsv = new CALLBACKRESERVEINFO(CallbackReserveInfo);
        #endregion CallBack Related variables

        /// <summary>
        /// Registers the context pointer and the callback with the library. The callback is the
        /// CallbackRsv instance field. Holding the delegate in a field keeps it reachable, so the
        /// garbage collector does not collect it while native code can still call it.
        /// </summary>
        [DllImport("TalmevexReserve.dll")]
        private static extern void talmevexReserve_Initial(IntPtr lpAdrObject, CALLBACKRESERVEINFO callbackReserveInfo);

        [DllImport("TalmevexReserve.dll")]
        private static extern void talmevexReserve_Exit();

        /// <summary>
        /// The native entry points below return an int that callers cast to eNKRSVResult and
        /// compare against success.
        /// </summary>
        [DllImport("TalmevexReserve.dll")]
        public static extern int talmevexReserve_OrderEntry(string strOrderXMLFilePath, string strPieceXMLFilePath);

        [DllImport("TalmevexReserve.dll")]
        public static extern int talmevexReserve_SendMessageFile(uint nMessageID, string strCommandXMLFilePath);

        [DllImport("TalmevexReserve.dll")]
        public static extern int talmevexReserve_SendMessageData(uint nMessageID, ref byte[] pData, uint nDataSize);

        [DllImport("TalmevexReserve.dll")]
        public static extern int talmevexReserve_ManualScan(string strOrderID);

        [DllImport("TalmevexReserve.dll")]
        public static extern int talmevexReserve_ScanStatus(string strOrderID, int nStatus);

        [DllImport("TalmevexReserve.dll")]
        public static extern int talmevexReserve_Abort(string strOrderID, int nStatus);

        /// <summary>
        /// pnOrderNum receives the number of reserved orders. Every caller in this class uses only
        /// that count, for example to choose between 0 and 1 for a 3B0AH result.
        /// </summary>
        [DllImport("TalmevexReserve.dll")]
        public static extern int talmevexReserve_GetOrderList(ref uint pnOrderNum, ref T_NKRSV_ORDERLIST[] pReserveOrderList);

        [DllImport("TalmevexReserve.dll")]
        public static extern void talmevexReserve_SetOrderStatus(
				string strOrderID,               
				int nStatus                
				); 

        #region One Pass Processing

        /// <summary>
        /// These sizes repeat the SizeConst values of the marshalled string fields, for example 64
        /// for strOrderNo and 256 for strOrderID.
        /// </summary>
        const int NKRSV_ORDERNOSIZE = 64;									// オーダーナンバーバッファサイズ
        const int NKRSV_ORDERIDSIZE = 256;									// オーダーID
        const int NKRSV_SERVICESIZE = 256;									// サービスIDサイズ
        const int NKRSV_ORDERINFO_RESERVE = 260;							// オーダー情報構造体の予備バッファサイズ
        const int MAX_PATH = 260;
        const int NKRSV_DATESIZE = 16;										// 時間情報格納用バッファサイズ
        const int NKRSV_ORDERLIST_RESERVE = 260;

        /// <summary>
        /// Fires every 1000 ms with AutoReset, so each tick adds one to m_TimerCount. It runs only
        /// while Func00 to Func03 wait for replies.
        /// </summary>
        private Timer m_OnePassTimer;

        /// <summary>
        /// Ticks since the last m_OnePassTimer_CounterReset. At the one-second interval, a check
        /// for 10 means roughly ten seconds have passed since the reset.
        /// </summary>
        private uint m_TimerCount;

        /// <summary>
        /// Request value taken from the last B30AH command. Apart from 3, it is normalised to 0
        /// (option off) or 1 (option on). Func01 and Func02 read it to choose the reply fields.
        /// </summary>
        private uint m_IpcB30AH_Request;

        /// <summary>
        /// Screen data set through SetOpescrnValForOnePass. The worker loop reads its
        /// orderInProcess list when a scan status with operation status 11 arrives.
        /// </summary>
        private OprationScreenValue m_OpeScrnVal;

        /// <summary>
        /// Operation status from the previous scan-status message handled in Func00. It lets the
        /// 255 case act only when the status changes to 255, not on each repeated 255. It starts at
        /// 0.
        /// </summary>
        private uint m_PrevScannerStatus;

        /// <summary>
        /// Current state of the IPC sequence. It is changed only through SetIpcSeqState, which
        /// resets out-of-range values to Func00.
        /// </summary>
        private eRSVSeqState m_IpcSeqState = eRSVSeqState.Func00;

        #endregion One Pass Processing



        /// <summary>
        /// The default constructor which initializes the member variables and the asynchronous call back function 
        /// which will be called on completion of execution of the AsyncManageOrderOnePassProc function asynchronously
        /// </summary>
        public OnePassProc(ManageQueueBuffer QueueBuffer, AsyncCallback acb)
        {
            // Stored first because ReserveDllInit, called below, pins this buffer and hands it to
            // the native library as the callback context.
            m_queBuffer = QueueBuffer;

            DelegateAsync asyncCallFunc = new DelegateAsync(AsyncManageOrderOnePassProc);
            // Initial count 0, so the worker blocks until the first EnqueueEvent, and each Release
            // lets exactly one dequeue through. If a semaphore with this name already exists, the
            // existing object is opened and these counts are not applied.
            m_Semaphore = new Semaphore(0, 3000, TALMEVEX_MANAGE_ORDER_ONE_PASS_SEMAPHO_NAME);

            // Wraps the caller's callback. BeginInvoke runs it after AsyncManageOrderOnePassProc
            // returns, which happens only after StopThread.
            AsyncCallback callback = new AsyncCallback(acb.Invoke);

            // The library is initialised before the worker starts, so events dequeued by the loop
            // can call into it at once.
            ReserveDllInit();

            m_OnePassTimer = new Timer();

            m_OnePassTimer.Elapsed += new ElapsedEventHandler(m_OnePassTimer_Elapsed);
            m_OnePassTimer.AutoReset = true;
            m_OnePassTimer.Interval = 1000;
            // Created stopped. Func00 starts it only when a B30AH option change begins a 3800H
            // exchange.
            m_OnePassTimer.Stop();

            // Runs the event loop on a thread-pool thread via the delegate's BeginInvoke. The
            // constructor returns without waiting for it.
            asyncCallFunc.BeginInvoke(callback, null);
        }



        /// <summary>
        /// オペレーション画面データを格納
        /// </summary>
        /// <param name="In">オペレーション画面用の各種情報構造体</param>
        public void SetOpescrnValForOnePass(OprationScreenValue In)
        {
            try
            {
                // Replaces the stored screen data that the worker loop reads for the
                // operation-status-11 scan handling.
                m_OpeScrnVal = In;
            }
            catch (Exception ex)
            {
                CCommonLog.ctrCommonLog.LogToMemory(0, string.Format("Exception : {0} : {1}", ex.Message, ex.GetType().ToString()));
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, ex.StackTrace);
            }
        }

        /// <summary>
        /// リザーブDLL初期化処理
        /// </summary>
        public void ReserveDllInit()
        {
            // Allocates a GCHandle to the queue buffer and passes it as an IntPtr to the library.
            // CallbackReserveInfo turns it back into the ManageQueueBuffer. This runs at
            // construction and again at each library restart in Func00 and Func03, and every call
            // allocates a new handle.
            ManageQueueBuffer m_queueBufer = m_queBuffer;
            IntPtr p = (IntPtr)GCHandle.Alloc(m_queueBufer);

            talmevexReserve_Initial(
                p,
                CallbackRsv
            );
        }


        #region TIMER用関数

        /// <summary>
        /// Each tick counts one second and runs the state machine with message ID 0. No branch
        /// matches ID 0, so only the timeout checks in Func01 to Func03 can act on a tick.
        /// </summary>
        private void m_OnePassTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            m_TimerCount++;
            IpcSequence(0, ref sender);
        }

        /// <summary>
        /// タイマーカウント値のリセット
        /// </summary>
        private void m_OnePassTimer_CounterReset()
        {
            // Called whenever the sequence moves to a state that waits for a reply, so each wait
            // measures its timeout from its own start.
            m_TimerCount = 0;
        }

        /// <summary>
        /// タイマーカウント値がタイムアウト時間を越えているかのチェック
        /// </summary>
        /// <param name="uiTimeOutSec">タイムアウト時間(単位：秒)</param>
        /// <returns> true : cnt値はタイムアウト時間以上 false : cnt値はタイムアウト時間より小さい</returns>
        private bool m_OnePassTimer_IsTimeOut(uint uiTimeOutSec)
        {
            // Inclusive check. With a limit of 10 it returns true on the tenth tick after a reset,
            // that is when m_TimerCount reaches 10.
            if (m_TimerCount >= uiTimeOutSec)
            {
                return true;
            }
            return false;
        }

        #endregion 

        /// <summary>
        /// The EnqueueEvent function is used to enque an event into the manage queue. The events are queued in a generic queue
        /// and the same is signalled to the waiting thread by releasing the Semaphore. This function can be called by multiple 
        /// threads at any given instance, hence the entire function is locked for queue protection.
        /// </summary>
        /// <param name="evt">The type of the evt is EventMessage based object.</param>
        public bool EnqueueEvent(Object evt,bool fastFlg)
        {
            // The lock keeps the enqueue and the semaphore release together. The worker also takes
            // this lock to dequeue, so it never sees a count without the matching item.
            lock (m_lockObject)
            {
                try
                {
                    // fastFlg true puts the event in the fast queue, which the worker drains
                    // completely before it takes anything from the normal queue.
                    if (fastFlg)
                    {
                        m_FastQue.Enqueue(evt);
                    }
                    else
                    {
                        m_NormalQue.Enqueue(evt);
                    }
                    // One release per enqueued event. If Release throws, for example
                    // SemaphoreFullException when the count would pass 3000, the event stays in
                    // its queue and the method returns false.
                    m_Semaphore.Release(1);
                }
                catch (Exception ex)
                {
                    CCommonLog.opeLog.LogToMemory(0, "EnqueueEvent() : " + ex.Message + " : " + ex.GetType());
                    CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
                    CCommonLog.opeLog.FileOut();

                    return false;
                }

                return true;
            }
        }

        public void StopThread()
        {
            // Clearing the flag alone would leave the worker blocked in WaitOne. The dummy object
            // enqueued on the fast queue wakes it, matches neither event type, and the loop then
            // ends when it tests the flag again.
            m_EndFlag = false;
            object evt = new object();
            EnqueueEvent(evt,true);
        }

        /// <summary>
        /// Worker loop. Each pass blocks for one semaphore signal, dequeues one event and handles
        /// it by type. When m_EndFlag turns false, it exits the library and closes the timer.
        /// </summary>
        public void AsyncManageOrderOnePassProc()
        {
            if (System.Threading.Thread.CurrentThread.Name == null)
            {
                System.Threading.Thread.CurrentThread.Name = "ManageOrderOnePathThread";
            }
            while (m_EndFlag)
            {
                try
                {
                    // Becomes false when the dequeue throws. Queue.Dequeue throws
                    // InvalidOperationException on an empty queue, and that pass then skips
                    // handling.
                    bool delok = true;
                    // Placeholder only. It is replaced by the dequeued item, or left unhandled
                    // when delok turns false.
                    Object evt = new Object();

                    m_Semaphore.WaitOne();

                    lock (m_lockObject)
                    {
                        try
                        {
                            // FastQueを先にチェック
                            if (m_FastQue.Count > 0)
                            {
                                evt = m_FastQue.Dequeue();
                            }
                            else
                            {
                                evt = m_NormalQue.Dequeue();
                            }
                        }
                        catch (Exception ex)
                        {
                            CCommonLog.ctrCommonLog.LogToMemory(0, string.Format("Exception : {0} : {1}", ex.Message, ex.GetType().ToString()));
                            CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, ex.StackTrace);
                            delok = false;
                        }
                    }

                    if (delok)
                    {
                        // Exact type comparison, so a subclass of TEventIPC or EventReaserveOrder
                        // matches neither branch and is dropped.
                        if (evt.GetType() == typeof(TEventIPC))
                        {
                            TEventIPC IpcEvnt = (TEventIPC)evt;
                            // Maps the IPC event ID to the library's message ID. Unmapped IDs give
                            // 0, and 0 is still sent to the library and passed to IpcSequence,
                            // where it acts like a timer tick that does not advance the count.
                            uint rsvMesID = ConvertMessageID4nkcReserve(IpcEvnt.messageID);

                            // The library receives the raw IPC bytes before the state machine sees
                            // them. Its return value is not checked.
                            int reserveRtn = talmevexReserve_SendMessageData(rsvMesID, ref IpcEvnt.IpcData.data, IpcEvnt.IpcData.dataLen);

                            // The state machine runs for every IPC event, whatever state it is in.
                            // Func00 itself reacts to scan status and B30AH; the other states
                            // react only to their expected reply IDs.
                            IpcSequence(rsvMesID, ref evt);

                            if (rsvMesID == GlobalDefine.RESERVE.NKRSV_MSGID_SCANSTAUS)
                            {
                                IPC_8006 tmpMsg;
                                XmlAccess.XMLMem2Struct<IPC_8006>(ExtractIpcData(ref evt), out tmpMsg);

                                // Operation status 11 triggers a ScanStatus call with value 1 for
                                // each in-process order whose RESERVE.bWaitingFilmInsert is set.
                                // This happens whatever the current sequence state is.
                                if (tmpMsg.m_FIPC_Body_8006.m_FScannerStatus_8006.m_FOperationStatus == 11)
                                {
                                    // Walks the list from the last item to the first, using i - 1
                                    // as the index. With 3 orders, it visits indexes 2, 1 and 0.
                                    for (int i = m_OpeScrnVal.opeScrnData.orderInProcess.Count; i >= 1; --i)
                                    {
                                        {
                                            if (m_OpeScrnVal.opeScrnData.orderInProcess[i - 1].RESERVE.bWaitingFilmInsert)
                                            {
                                                eNKRSVResult rtn = 0;
                                                rtn = (eNKRSVResult)talmevexReserve_ScanStatus(m_OpeScrnVal.opeScrnData.orderInProcess[i - 1].Order_ID, 1);

                                                if (rtn != 0)
                                                {
                                                    CCommonLog.opeLog.LogToMemory(0, "TalmevexReserve失敗 Event= " + rsvMesID.ToString() + " Ans=" + rtn.ToString());
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (evt.GetType() == typeof(EventReaserveOrder))
                        {
                            EventReaserveOrder retData = (EventReaserveOrder)evt;

                            // Starts as success. The SET_STATUS case calls a void function and the
                            // default case does nothing, so neither can produce a failure below.
                            eNKRSVResult rtn = eNKRSVResult.eNKRSV_SUCCESS;



                            switch (retData.MessageID)
                            {
                                //----- キャンセル実施 -----
                                case EvtMsg.EVENT_RESERVE_ORDER_ABORT:
                                    {
                                        rtn = (eNKRSVResult)talmevexReserve_Abort(retData.Order_ID, 0);
                                    }
                                    break;

                                //----- Entry指示 -----
                                case EvtMsg.EVENT_RESERVE_ORDER_ENTRY:
                                    {
                                        rtn = (eNKRSVResult)talmevexReserve_OrderEntry(retData.szOrderXmlPath, retData.szFrameXmlPath);
                                    }
                                    break;

                                //----- 手動スキャン指示 -----
                                case EvtMsg.EVENT_RESERVE_ORDER_MANUAL_SCAN:
                                    {
                                        rtn = (eNKRSVResult)talmevexReserve_ManualScan(retData.Order_ID.ToString());
                                    }
                                    break;

                                //----- ScanStatus指示 -----
                                case EvtMsg.EVENT_RESERVE_ORDER_SCAN_STATUS:
                                    {
                                        rtn = (eNKRSVResult)talmevexReserve_ScanStatus(retData.Order_ID.ToString(), retData.iScanStatus);
                                    }
                                    break;

                                case EvtMsg.EVENT_RESERVE_ORDER_SET_STATUS:
                                    {
                                        talmevexReserve_SetOrderStatus(retData.Order_ID.ToString(), retData.iScanStatus);
                                    }
                                    break;
                                //----- 予約オーダリスト取得通知 -----
                                case EvtMsg.EVENT_RESERVE_ORDER_GET_LIST:
                                    {
                                        // The list is fetched only to obtain the return code. The
                                        // count and the array are discarded.
                                        uint iOrderNum1 = 0;
                                        T_NKRSV_ORDERLIST[] reserveOrderList1=null;

                                        rtn = (eNKRSVResult)talmevexReserve_GetOrderList(ref iOrderNum1, ref reserveOrderList1);
                                    }
                                    break;

                                default:
                                    break;
                            }

                            // On failure, an abort also enqueues a screen update that marks the
                            // order done with the error-abort reason, with counts and exhaust time
                            // of 0, so the screen drops the order. Other commands only log and
                            // flush the log.
                            if (rtn != eNKRSVResult.eNKRSV_SUCCESS)
                            {
                                if (retData.MessageID == EvtMsg.EVENT_RESERVE_ORDER_ABORT)
                                {
                                    CCommonLog.opeLog.LogToMemory(1, "TalmevexReserve失敗 Event= " + retData.MessageID.ToString() + " Ans=" + rtn.ToString());

                                    EventReaserveOrderUpdateScreen updScr = new EventReaserveOrderUpdateScreen();

                                    updScr.MessageID = EvtMsg.EVENT_RSV_ORDER_UPDATE_SCREEN;
                                    updScr.Order_ID = retData.Order_ID;
                                    updScr.iReserveStatus = (int)eNKRSVOrderStatus.NKRSV_OrderStatus_Done;    //現像終了
                                    updScr.iReason = (int)eNKRSVReason.eNKRSV_REASON_ERROR_ABORT;            //理由 エラー
                                    updScr.iGuidSetting = 1;          //ガイド作成ON
                                    updScr.iFilmType = (int)eNKRSVFilmType.NKRSV_FilmType_135;                 //TYPE
                                    updScr.iRsvOrderNum = 0;                //リザーブ本数
                                    updScr.iUnderDevNum = 0;                //現像中本数
                                    updScr.iExhaustTime = 0;                //排出待ち時間

                                    CCommonLog.opeLog.LogToMemory(1, "Event= " + retData.MessageID.ToString() + " 失敗のため 画面削除ためEVENT_RSV_ORDER_UPDATE_SCREEN送信");
                                    m_queBuffer.EnqueueEvent(updScr, false);
                                }
                                else
                                {
                                    CCommonLog.opeLog.LogToMemory(0, "TalmevexReserve失敗 Event= " + retData.MessageID.ToString() + " Ans=" + rtn.ToString());
                                    CCommonLog.opeLog.FileOut();
                                }
                            }
                        }
                        // Drops the reference before the next wait on the semaphore.
                        evt = null;
                    }
                }
                catch (Exception ex)
                {
                    CCommonLog.opeLog.LogToMemory(0, "AsyncManageOrderOnePassProc() : " + ex.Message + " : " + ex.GetType());
                    CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
                    CCommonLog.opeLog.FileOut();
                }
            }

            // Runs once, after StopThread has cleared m_EndFlag and the loop has finished its
            // current event.
            talmevexReserve_Exit();
            m_OnePassTimer.Close();
        }

        /// <summary>
        /// 予約状態通知コールバック
        /// </summary>
        /// <param name="lpAdrObject">キューバッファのハンドル</param>
        /// <param name="pOrderInfo">通知されたオーダー情報</param>
        public static void CallbackReserveInfo(IntPtr lpAdrObject, ref T_NKRSV_ORDERINFO pOrderInfo)
        {
            // Static, so it can be called from the native library with no instance. The only state
            // reaching it is the GCHandle pointer given at ReserveDllInit, and it enqueues on that
            // buffer.
            DebugLogOut(ref pOrderInfo);

            try
            {
                // GCHandle.FromIntPtr throws InvalidOperationException for a zero pointer, and
                // that exception is ignored by the catch at the end.
                GCHandle handle = GCHandle.FromIntPtr(lpAdrObject);
                ManageQueueBuffer queBuffer = (ManageQueueBuffer)handle.Target;

                //本数変更通知以外
                if (pOrderInfo.strOrderID.Length != 0)
                {
                    EventReaserveOrderUpdateScreen updScr = new EventReaserveOrderUpdateScreen();

                    updScr.MessageID = EvtMsg.EVENT_RSV_ORDER_UPDATE_SCREEN;
                    updScr.Order_ID = pOrderInfo.strOrderID;
                    updScr.iReserveStatus = pOrderInfo.nStatus;
                    updScr.iReason = pOrderInfo.nReson;
                    updScr.iGuidSetting = pOrderInfo.nGuideSetting;
                    updScr.iFilmType = pOrderInfo.nFilmType;
                    updScr.iRsvOrderNum = pOrderInfo.nReserveNum;
                    updScr.iUnderDevNum = pOrderInfo.nDevelopNum;
                    updScr.iExhaustTime = pOrderInfo.nExhaustTime;
                    updScr.OrderNo = pOrderInfo.strOrderNo;
                    updScr.iFilmKomaType = pOrderInfo.nFilmKomaType;
                    updScr.iFilmLength = pOrderInfo.nFilmLength;

                    queBuffer.EnqueueEvent(updScr, false);
                }
                else if (pOrderInfo.nReserveNum == 0)
                {
                    if (!SepIpc3227H(0, 0, 0))
                    {
                        CCommonLog.opeLog.LogToMemory(1, "!SepIpc3227H(0,0,0)失敗");
                    }
                    else
                    {
                        CCommonLog.opeLog.LogToMemory(3, "SepIpc3227H(0,0,0)送信");
                    }
                }
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// Message IDs of the sequence. Each send and reply pair shares the same value (0x3800,
        /// 0x3801), so the members are only cast to uint and never mapped back from a number.
        /// </summary>
        private enum eMsg : uint
        {
            /// <summary>
            /// 3800H ｼｽﾃﾑ情報要求
            /// </summary>
            eM_Send_SystemInformationRequest = 0x3800,

            /// <summary>
            /// 3800H ｼｽﾃﾑ情報要求の応答
            /// </summary>
            eM_Recv_SystemInformationRequestReply = 0x3800,

            /// <summary>
            /// 3801H  ｽｷｬﾅ制御開始
            /// </summary>
            eM_Send_ScannerControlBegin = 0x3801,

            /// <summary>
            /// 3801H  ｽｷｬﾅ制御開始の応答
            /// </summary>
            eM_Recv_ScannerControlBeginReply = 0x3801,

            /// <summary>
            /// 3227H  NKCｽﾃｰﾀｽ通知通知
            /// </summary>
            eM_Send_TALMEVEXStatusNotification = 0x3227,

            /// <summary>
            /// B302H  ﾘｻﾞｰﾌﾞ設定変更通知
            /// </summary>
            eM_Recv_PreferenceChange = 0xB302,

            /// <summary>
            /// B30AH  ﾘｻﾞｰﾌﾞｺﾏﾝﾄﾞ受信
            /// </summary>
            eM_Recv_ReserveCommand = 0xB30A,

            /// <summary>
            /// 3B0AH  ﾘｻﾞｰﾌﾞｺﾏﾝﾄﾞ
            /// ※ あるメッセージに対する戻り値として使用
            /// </summary>
            eM_Send_ReserveCommand = 0x3B0A
        };

        /// <summary>
        /// 現在のシーケンス状態に応じた処理を呼び出す
        /// </summary>
        /// <param name="MesID">メッセージID (タイマーからは0)</param>
        /// <param name="evObj">受信イベント</param>
        public void IpcSequence(uint MesID, ref Object evObj)
        {
            // Guards the switch against an out-of-range state value. Every handler returns right
            // away, so each call runs exactly one state function.
            if (m_IpcSeqState >= eRSVSeqState.Func_Count)
            {
                return;
            }

            switch (m_IpcSeqState)
            {
                case eRSVSeqState.Func00:
                    Func00(MesID, ref evObj);
                    return;

                case eRSVSeqState.Func01:
                    Func01(MesID, ref evObj);
                    return;

                case eRSVSeqState.Func02:
                    Func02(MesID, ref evObj);
                    return;

                case eRSVSeqState.Func03:
                    Func03(MesID, ref evObj);
                    return;

                case eRSVSeqState.Func04:
                    Func04(MesID, ref evObj);
                    return;

                case eRSVSeqState.Func05:
                    Func05(MesID, ref evObj);
                    return;

                case eRSVSeqState.Func06:
                    Func06(MesID, ref evObj);
                    return;

                case eRSVSeqState.Func07:
                    Func07(MesID, ref evObj);
                    return;

                case eRSVSeqState.Func08:
                    Func08(MesID, ref evObj);
                    return;

                case eRSVSeqState.Func09:
                    Func09(MesID, ref evObj);
                    return;

                case eRSVSeqState.Func10:
                    Func10(MesID, ref evObj);
                    return;


                default:
                    return;
            }
        }


        /// <summary>
        /// Any value at or above Func_Count becomes Func00. For example, passing Func_Count sets
        /// Func00.
        /// </summary>
        private void SetIpcSeqState(eRSVSeqState newState)
        {
            m_IpcSeqState = newState >= eRSVSeqState.Func_Count ? eRSVSeqState.Func00 : newState;
        }

        /// <summary>
        /// Idle state. A B30AH command either gets an immediate 3B0AH reply or starts the 3800H,
        /// 3801H exchange. Scan-status messages may restart the library or clear reserved orders.
        /// Any other ID, including timer ticks, does nothing here.
        /// </summary>
        public void Func00(uint MesID, ref Object evObj)
        {
            if (MesID == (uint)eMsg.eM_Recv_ReserveCommand)
            {
                IPC_B30A tmpMsg;
                XmlAccess.XMLMem2Struct<IPC_B30A>(ExtractIpcData(ref evObj), out tmpMsg);

                m_IpcB30AH_Request = tmpMsg.m_FIPC_Body_B30A.m_FRequest;

                // Request 3 replies at once from the current order count: no orders gives result 0
                // and reason 0, and two orders give result 1 and reason 4. The state stays Func00
                // and the timer is not started.
                if (m_IpcB30AH_Request == 3) //状態通知要求
                {
                    T_NKRSV_ORDERLIST[] reserveOrderList = null;
                    uint iOrderNum = 0;
                    talmevexReserve_GetOrderList(ref iOrderNum, ref reserveOrderList);

                    uint ResultValue = iOrderNum == 0 ? 0u : 1u;
                    uint Reason = (ResultValue != 0) ? 4u : 0u;
                    SepIpc3B0AH(ResultValue, Reason, m_IpcB30AH_Request);
                    SetIpcSeqState(eRSVSeqState.Func00);
                }
                else
                {
                    // Any nonzero request becomes 1. For example 5 becomes 1, while 0 stays 0.
                    m_IpcB30AH_Request = (m_IpcB30AH_Request == 0x00000000) ? 0 : (uint)1;
                    uint iOrderNum = 0; //チェック対象外

                    if (m_IpcB30AH_Request == 0) //通知オプションOFFに変更
                    {
                        T_NKRSV_ORDERLIST[] reserveOrderList = null;
                        talmevexReserve_GetOrderList(ref iOrderNum, ref reserveOrderList);

                        // Turning the option off is refused while any reserved order exists. It
                        // replies with result 1 and reason 2, and does not start the exchange.
                        if (iOrderNum != 0) //通知オプションOFFにできないい場合...通知オプションONのままのはず
                        {
                            SepIpc3B0AH(1, 2, m_IpcB30AH_Request);
                            SetIpcSeqState(eRSVSeqState.Func00);
                            return;
                        }
                    }
                    // Sends the system information request with the option value. The counter is
                    // reset before the timer starts, so Func01's 10-second limit counts from this
                    // send.
                    SepIpc3800H(m_IpcB30AH_Request);
                    m_OnePassTimer_CounterReset();

                    m_OnePassTimer.Start();
                    SetIpcSeqState(eRSVSeqState.Func01);
                }
            }
            // onePassScanner
            else if (MesID == (uint)GlobalDefine.RESERVE.NKRSV_MSGID_SCANSTAUS)
            {
                IPC_8006 tmpMsg;
                XmlAccess.XMLMem2Struct<IPC_8006>(ExtractIpcData(ref evObj), out tmpMsg);

                // Operation status 3 restarts the library by exiting it and initialising it again.
                // This allocates a fresh GCHandle for the callback context.
                if (tmpMsg.m_FIPC_Body_8006.m_FScannerStatus_8006.m_FOperationStatus == 3)
                {
                    // talmevexReserve.dllの再起動を実施する
                    CCommonLog.opeLog.LogToMemory(2, "talmevexReserve.dllの再起動実施(8006H->ScannerStatus->OperationStatus = 3)");
                    talmevexReserve_Exit();
                    ReserveDllInit();
                }
                else if ((m_PrevScannerStatus != tmpMsg.m_FIPC_Body_8006.m_FScannerStatus_8006.m_FOperationStatus) &&
                    (tmpMsg.m_FIPC_Body_8006.m_FScannerStatus_8006.m_FOperationStatus == 255))
                {
                    CCommonLog.opeLog.LogToMemory(2, "スキャナ接続が切れたため予約オーダーを削除します(8006H->ScannerStatus->OperationStatus = 255)");

                    T_NKRSV_ORDERLIST[] reserveOrderList = null;
                    uint iOrderNum = 0;
                    talmevexReserve_GetOrderList(ref iOrderNum, ref reserveOrderList);

                    if (iOrderNum != 0)
                    {
                        EventMessage tmpMsg3 = new EventMessage();

                        tmpMsg3.MessageID = EvtMsg.EVENT_RSV_ORDER_ALL_DELETE;
                        m_queBuffer.EnqueueEvent(tmpMsg3);

                        // talmevexReserve.dllの再起動を実施する
                        talmevexReserve_Exit();
                        ReserveDllInit();

                    }
                }
                // Recorded for every scan status handled here. Statuses that arrive while the
                // state is Func01 to Func03 are not recorded.
                m_PrevScannerStatus = tmpMsg.m_FIPC_Body_8006.m_FScannerStatus_8006.m_FOperationStatus;
            }
        }

        /// <summary>
        /// Waits for the 3800H reply. The first entry of m_VIsAtLdUnit decides whether the exchange
        /// goes on to 3801H. With no reply after 10 ticks, it gives up silently and returns to
        /// Func00.
        /// </summary>
        public void Func01(uint MesID, ref Object evObj)
        {
            if (MesID == (uint)eMsg.eM_Recv_SystemInformationRequestReply)
            {
                IPC_3800 tmpMsg;
                XmlAccess.XMLMem2Struct<IPC_3800>(ExtractIpcData(ref evObj), out tmpMsg);

                bool bUnit = false;
                // The Count check comes first, so an empty list counts as no unit instead of
                // throwing on index 0.
                if ((tmpMsg.m_FIPC_Body_3800.m_VIsAtLdUnit.Count > 0) && tmpMsg.m_FIPC_Body_3800.m_VIsAtLdUnit[0] != 0)
                {
                    bUnit = true;
                }

                if (bUnit) //NKC側に空きがある
                {
                    // Option on sends 3801H with develop 1, connect 0 and interval 1. Option off
                    // sends develop 0, connect 1 and interval 1.
                    if (m_IpcB30AH_Request == 1) //通知オプションONに変更
                    {
                        SepIpc3801H(1, 0, 1);
                    }
                    else //通知オプションOFFに変更
                    {
                        SepIpc3801H(0, 1, 1);
                    }

                    m_OnePassTimer_CounterReset();
                    SetIpcSeqState(eRSVSeqState.Func02);
                }
                else //NKC側に空きがない
                {
                    // Without a unit, switching on fails with result 1 and reason 1. Switching off
                    // is answered as success, with result 0 and reason 0.
                    if (m_IpcB30AH_Request == 1) //通知オプションONに変更(NG)
                    {
                        SepIpc3B0AH(1, 1, m_IpcB30AH_Request);
                    }
                    else
                    {
                        SepIpc3B0AH(0, 0, m_IpcB30AH_Request);
                    }
                    m_OnePassTimer.Stop();
                    SetIpcSeqState(eRSVSeqState.Func00);
                }
            }

            else if (m_OnePassTimer_IsTimeOut(10))
            {
                m_OnePassTimer.Stop();
                SetIpcSeqState(eRSVSeqState.Func00);
            }
        }

        /// <summary>
        /// Waits for the 3801H reply and sends the 3B0AH answer to the controller. Success moves to
        /// Func03; a nonzero first result or a 10-tick timeout ends in Func00.
        /// </summary>
        public void Func02(uint MesID, ref Object evObj)
        {
            if (MesID == (uint)eMsg.eM_Recv_ScannerControlBeginReply)
            {
                IPC_3801 tmpMsg;
                XmlAccess.XMLMem2Struct<IPC_3801>(ExtractIpcData(ref evObj), out tmpMsg);

                // Reads element 0 without a length check, so it relies on the reply holding at
                // least one result. An empty list throws, and the worker loop's catch logs it.
                if (tmpMsg.m_FIPC_Body_3801.m_VResult[0] != 0) //NKC側への通知NG
                {
                    if (m_IpcB30AH_Request != 0) //通知オプションONに変更(NG)
                    {
                        SepIpc3B0AH(1, 3, m_IpcB30AH_Request);
                    }
                    else
                    {
                        SepIpc3B0AH(0, 0, m_IpcB30AH_Request);
                    }
                    m_OnePassTimer.Stop();
                    SetIpcSeqState(eRSVSeqState.Func00);
                }
                else //NKC側への通知OK
                {
                    // Success is answered with result 0 and reason 0 whichever way the option was
                    // switched. The counter restarts for Func03's 30-tick wait.
                    SepIpc3B0AH(0, 0, m_IpcB30AH_Request);
                    m_OnePassTimer_CounterReset();
                    SetIpcSeqState(eRSVSeqState.Func03);
                }
            }

            else if (m_OnePassTimer_IsTimeOut(10))
            {
                m_OnePassTimer.Stop();
                SetIpcSeqState(eRSVSeqState.Func00);
            }
        }

        /// <summary>
        /// Waits up to 30 ticks for a preference-change notice (B302H) after the 3B0AH answer. If
        /// it arrives, the library is restarted, which ends the sequence.
        /// </summary>
        public void Func03(uint MesID, ref Object evObj)
        {
            if (MesID == (uint)eMsg.eM_Recv_PreferenceChange)
            {
                // talmevexReserve.dllの再起動を実施する
                CCommonLog.opeLog.LogToMemory(2, "talmevexReserve.dllの再起動実施(3B0AH後の設定変更通知(B302H)受信)");
                talmevexReserve_Exit();
                ReserveDllInit();

                m_OnePassTimer.Stop();
                SetIpcSeqState(eRSVSeqState.Func00);
            }

            else if (m_OnePassTimer_IsTimeOut(30))
            {
                m_OnePassTimer.Stop();
                SetIpcSeqState(eRSVSeqState.Func00);
            }
            else if (!m_OnePassTimer.Enabled)
            {
                SetIpcSeqState(eRSVSeqState.Func00);
            }
        }

        /// <summary>
        /// Func04 to Func10 are empty. A call in any of these states does nothing and leaves the
        /// state unchanged.
        /// </summary>
        public void Func04(uint MesID, ref Object evObj)
        {
          
        }

        public void Func05(uint MesID, ref Object evObj)
        {

        }

        public void Func06(uint MesID, ref Object evObj)
        {

        }

        public void Func07(uint MesID, ref Object evObj)
        {           
        }

        public void Func08(uint MesID, ref Object evObj)
        {

        }

        public void Func09(uint MesID, ref Object evObj)
        {

           
        }

        public void Func10(uint MesID, ref Object evObj)
        {

        }

        /// <summary>
        /// IPCイベントの受信データをXMLメモリに変換する
        /// </summary>
        /// <param name="evObj">TEventIPCイベント</param>
        /// <returns>XMLメモリ</returns>
        public byte[] ExtractIpcData(ref Object evObj)
        {
            // Copies exactly dataLen bytes out of the IPC buffer and decodes them with
            // Encoding.Default, reached through ASCIIEncoding, before converting the text to XML
            // memory. The cast throws if the object is not a TEventIPC.
            TEventIPC tmp = (TEventIPC)evObj;
            byte[] tmp1 = new byte[tmp.IpcData.dataLen];
            Buffer.BlockCopy(tmp.IpcData.data, 0, tmp1, 0, (int)tmp.IpcData.dataLen);
            string tempStr = ASCIIEncoding.Default.GetString(tmp1);

            return XmlAccess.XMLString2Mem(tempStr);
        }


        /// <summary>
        /// イベントメッセージIDをnkcReserve用のメッセージIDに変換する
        /// </summary>
        /// <param name="OrgID">イベントメッセージID</param>
        /// <returns>talmevexReserve用のメッセージID (対象外は0)</returns>
        public uint ConvertMessageID4nkcReserve(EvtMsg OrgID)
        {
            // Unlisted IDs return 0. The 8B7H and 8B86H events map to the values the state machine
            // checks for B302H and B30AH, and 86H maps to the scan-status ID that both Func00 and
            // the worker loop test.
            uint rtn = 0;

            switch (OrgID)
            {
                case EvtMsg.RESERVE_IPC_MSG_22H:
                    rtn = 0x2321;
                    break;

                case EvtMsg.RESERVE_IPC_MSG_20H:
                    rtn = 0x2322;
                    break;

                case EvtMsg.RESERVE_IPC_MSG_21H:
                    rtn = 0x2326;
                    break;


                case EvtMsg.RESERVE_IPC_MSG_7FH:
                    rtn = 0x3800;
                    break;

                case EvtMsg.RESERVE_IPC_MSG_7DH:
                    rtn = 0x3801;
                    break;

                case EvtMsg.RESERVE_IPC_MSG_7EH:
                    rtn = 0x3803;
                    break;

                case EvtMsg.RESERVE_IPC_MSG_80H:
                    rtn = 0x8000;
                    break;

                case EvtMsg.RESERVE_IPC_MSG_81H:
                    rtn = 0x8001;
                    break;

                case EvtMsg.RESERVE_IPC_MSG_82H:
                    rtn = 0x8002;
                    break;

                case EvtMsg.RESERVE_IPC_MSG_83H:
                    rtn = 0x8003;
                    break;

                case EvtMsg.RESERVE_IPC_MSG_84H:
                    rtn = 0x8004;
                    break;

                case EvtMsg.RESERVE_IPC_MSG_85H:
                    rtn = 0x8005;
                    break;

                case EvtMsg.RESERVE_IPC_MSG_86H:
                    rtn = (uint)GlobalDefine.RESERVE.NKRSV_MSGID_SCANSTAUS;
                    break;

                case EvtMsg.RESERVE_IPC_MSG_87H:
                    rtn = 0x8007;
                    break;

                case EvtMsg.RESERVE_IPC_MSG_8B7H:    //3B0A答え
                    rtn = (uint)eMsg.eM_Recv_PreferenceChange;
                    break;

                case EvtMsg.RESERVE_IPC_MSG_8B86H:   //3B0A 状態通知リクエスト
                    rtn = (uint)eMsg.eM_Recv_ReserveCommand;
                    break;

            }

            return rtn;
        }






        /// <summary>
        /// システム情報要求(3800H)を送信する
        /// </summary>
        /// <param name="uiOption">通知オプション</param>
        /// <returns>送信結果</returns>
        public bool SepIpc3800H(uint uiOption)
        {
            // Builds the 3800H request, serialises it to XML bytes and sends it to the IPC name
            // "ScannerCtrl".
            IPC_3800 tmpMsg = new IPC_3800();

            // Header ID as text: 0x3800 formatted with X4 becomes "0x3800".
            tmpMsg.m_FIPC_Header.m_FMessageID = "0x" + ((uint)eMsg.eM_Send_SystemInformationRequest).ToString("X4");
            tmpMsg.m_FIPC_Body_3800.m_FTalmevexXMLVersion = 1;
            tmpMsg.m_FIPC_Body_3800.m_FOptT15_S1_2 = uiOption;

            byte[] ipcData;
            XmlAccess.XMLStruct2Mem<IPC_3800>(tmpMsg, out ipcData);
            // One extra byte holds a terminating zero after the XML, and the length sent includes
            // it. A 120-byte body therefore goes out as 121 bytes.
            byte[] ipcTmp = new byte[ipcData.Length + 1];
            Buffer.BlockCopy(ipcData, 0, ipcTmp, 0, ipcData.Length);
            ipcTmp[ipcData.Length] = 0;

            return SendIpcMessage(ipcTmp, (uint)eMsg.eM_Send_SystemInformationRequest, "ScannerCtrl");
        }

        /// <summary>
        /// OnePass用の機能追加
        /// </summary>
        /// <returns></returns>
        public bool SepIpc3801H(uint uiFDev, uint uiConnect, uint uiInv)
        {
            // Builds the 3801H request with the develop and connect flags, plus one interval entry
            // added as 0 and then set to uiInv. It is sent to "ScannerCtrl".
            IPC_3801 tmpMsg = new IPC_3801();

            tmpMsg.m_FIPC_Header.m_FMessageID = "0x" + ((uint)eMsg.eM_Send_ScannerControlBegin).ToString("X4");
            tmpMsg.m_FIPC_Body_3801.m_FTalmevexXMLVersion = 1;
            tmpMsg.m_FIPC_Body_3801.m_FFilmDevelop = uiFDev;
            tmpMsg.m_FIPC_Body_3801.m_FControllerConnect = uiConnect;
            tmpMsg.m_FIPC_Body_3801.m_VInterval.Add(0);
            tmpMsg.m_FIPC_Body_3801.m_VInterval[0] = uiInv;

            byte[] ipcData;
            XmlAccess.XMLStruct2Mem<IPC_3801>(tmpMsg, out ipcData);
            byte[] ipcTmp = new byte[ipcData.Length + 1];
            Buffer.BlockCopy(ipcData, 0, ipcTmp, 0, ipcData.Length);
            ipcTmp[ipcData.Length] = 0;

            return SendIpcMessage(ipcTmp, (uint)eMsg.eM_Send_ScannerControlBegin, "ScannerCtrl");
        }

        /// <summary>
        /// OnePass用の機能追加
        /// </summary>
        /// <returns></returns>
        public bool SepIpc3B0AH(uint uiRes, uint uiRsn, uint uiReq)
        {
            // Builds the 3B0AH answer carrying result, reason and the original request. It goes to
            // the controller's IPC name read through CRegAcc.
            IPC_3B0A tmpMsg = new IPC_3B0A();

            tmpMsg.m_FIPC_Header.m_FMessageID = "0x" + ((uint)eMsg.eM_Send_ReserveCommand).ToString("X4");
            tmpMsg.m_FIPC_Body_3B0A.m_FTalmevexXMLVersion = 1;
            tmpMsg.m_FIPC_Body_3B0A.m_FReason = uiRsn;
            tmpMsg.m_FIPC_Body_3B0A.m_FRequest = uiReq;
            tmpMsg.m_FIPC_Body_3B0A.m_FResult = uiRes;

            byte[] ipcData;
            XmlAccess.XMLStruct2Mem<IPC_3B0A>(tmpMsg, out ipcData);
            byte[] ipcTmp = new byte[ipcData.Length + 1];
            Buffer.BlockCopy(ipcData, 0, ipcTmp, 0, ipcData.Length);
            ipcTmp[ipcData.Length] = 0;

            return SendIpcMessage(ipcTmp, (uint)eMsg.eM_Send_ReserveCommand, CRegAcc.getIpcName(eRegAcc_MODULE.eRegAcc_Controller));
        }

        /// <summary>
        /// OnePass用の機能追加
        /// </summary>
        /// <returns></returns>
        public static bool SepIpc3227H(int nUnderDev, int nReservedOrder, int nExhaustTime)
        {
            // Static so that CallbackReserveInfo can call it. It reports the under-development
            // count, the reserved count and one exhaust time to the operation module, with the
            // status text taken from CMessageMan.
            IPC_3227 tmpMsg = new IPC_3227();

            tmpMsg.m_FIPC_Header.m_FMessageID = "0x" + ((uint)eMsg.eM_Send_TALMEVEXStatusNotification).ToString("X4");
            tmpMsg.m_FIPC_Body_3227.m_FTalmevexXMLVersion = 1;
            tmpMsg.m_FIPC_Body_3227.m_FReserved_Order = (uint)nReservedOrder;
            tmpMsg.m_FIPC_Body_3227.m_FUnder_Development = (uint)nUnderDev;
            tmpMsg.m_FIPC_Body_3227.m_VExhaustTime.Add((uint)nExhaustTime);
            tmpMsg.m_FIPC_Body_3227.m_FStatusMessage = CMessageMan.getMessage(5691);

            byte[] ipcData;
            XmlAccess.XMLStruct2Mem<IPC_3227>(tmpMsg, out ipcData);
            // The serialised XML is converted from UTF-8 to Encoding.Default before the
            // terminating zero is appended. The zero goes after the converted bytes.
            byte[] ipcDataSJIS = Encoding.Convert(Encoding.UTF8, Encoding.Default, ipcData);

            byte[] ipcTmp = new byte[ipcDataSJIS.Length + 1];
            Buffer.BlockCopy(ipcDataSJIS, 0, ipcTmp, 0, ipcDataSJIS.Length);
            ipcTmp[ipcDataSJIS.Length] = 0;

            return SendIpcMessage_static(ipcTmp, (uint)eMsg.eM_Send_TALMEVEXStatusNotification, CRegAcc.getIpcName(eRegAcc_MODULE.eRegAcc_Operation));
        }

        /// <summary>
        /// IPCメッセージを送信する (失敗時は3回までリトライ)
        /// </summary>
        /// <param name="sendData">送信データ</param>
        /// <param name="messageID">メッセージID</param>
        /// <param name="sendIpcName">送信先IPC名</param>
        private bool SendIpcMessage(byte[] sendData, uint messageID, string sendIpcName)
        {
            // Tries up to four times: each failed begin or send adds one to retryCount and waits
            // 500 ms, and the fourth failure (retryCount 4 > 3) logs and returns false. Three
            // failures and then a success take about 1.5 s of sleeps.
            eTalmevexIpcResult Result;
            CTalmevexIpcClient IpcClient = new CTalmevexIpcClient();

            int retryCount = 0;
            while (true)
            {
                Result = IpcClient.BeginMessageSend(sendIpcName, false, 9);
                if (Result == eTalmevexIpcResult.TALMEVEX_IPC_SUCCESS)
                {
                    // The length is cast to ushort, so the data must fit in 65535 bytes. Once the
                    // send succeeds, the result of EndMessageSend is not checked and true is
                    // returned.
                    Result = IpcClient.SendMessageController(messageID, (ushort)sendData.Length, sendData, null);
                    if (Result == eTalmevexIpcResult.TALMEVEX_IPC_SUCCESS)
                    {
                        Result = IpcClient.EndMessageSend();
                        return true;
                    }
                    else
                    {
                        retryCount++;
                        if (retryCount > 3)
                        {
                            CCommonLog.opeLog.LogToMemory(0, "sendIpcMessage()_1 : res = " + Result.ToString() + " : sendData.Length=" + sendData.Length.ToString() +
                                                  " : messageID=0x" + messageID.ToString("X") + " : sendIpcName=" + sendIpcName.ToString());
                            CCommonLog.opeLog.FileOut();
                            return false;
                        }
                        Thread.Sleep(500);
                    }
                }
                else
                {
                    retryCount++;
                    if (retryCount > 3)
                    {
                        CCommonLog.opeLog.LogToMemory(0, "sendIpcMessage(" + retryCount.ToString() + ")_2 : res = " + Result.ToString() + " : sendData.Length=" + sendData.Length.ToString() +
                                                  " : messageID=0x" + messageID.ToString("X") + " : sendIpcName=" + sendIpcName.ToString());
                        CCommonLog.opeLog.FileOut();
                        return false;
                    }
                    Thread.Sleep(500);
                }
            }
        }

        /// <summary>
        /// IPCメッセージを送信する (静的版、失敗時は3回までリトライ)
        /// </summary>
        /// <param name="sendData">送信データ</param>
        /// <param name="messageID">メッセージID</param>
        /// <param name="sendIpcName">送信先IPC名</param>
        private static bool SendIpcMessage_static(byte[] sendData, uint messageID, string sendIpcName)
        {
            // Same retry rules as SendIpcMessage, four attempts with 500 ms pauses. It differs
            // only in the third BeginMessageSend argument, and it is static for use by
            // SepIpc3227H.
            eTalmevexIpcResult Result;
            CTalmevexIpcClient IpcClient = new CTalmevexIpcClient();

            int retryCount = 0;
            while (true)
            {
                Result = IpcClient.BeginMessageSend(sendIpcName, false, 10);
                if (Result == eTalmevexIpcResult.TALMEVEX_IPC_SUCCESS)
                {
                    Result = IpcClient.SendMessageController(messageID, (ushort)sendData.Length, sendData, null);
                    if (Result == eTalmevexIpcResult.TALMEVEX_IPC_SUCCESS)
                    {
                        Result = IpcClient.EndMessageSend();
                        return true;
                    }
                    else
                    {
                        retryCount++;
                        if (retryCount > 3)
                        {
                            CCommonLog.opeLog.LogToMemory(0, "sendIpcMessage()_1 : res = " + Result.ToString() + " : sendData.Length=" + sendData.Length.ToString() +
                                                  " : messageID=0x" + messageID.ToString("X") + " : sendIpcName=" + sendIpcName.ToString());
                            CCommonLog.opeLog.FileOut();
                            return false;
                        }
                        Thread.Sleep(500);
                    }
                }
                else
                {
                    retryCount++;
                    if (retryCount > 3)
                    {
                        CCommonLog.opeLog.LogToMemory(0, "sendIpcMessage(" + retryCount.ToString() + ")_2 : res = " + Result.ToString() + " : sendData.Length=" + sendData.Length.ToString() +
                                                  " : messageID=0x" + messageID.ToString("X") + " : sendIpcName=" + sendIpcName.ToString());
                        CCommonLog.opeLog.FileOut();
                        return false;
                    }
                    Thread.Sleep(500);
                }
            }
        }


        /// <summary>
        /// デバッガ用の出力します(状態のみ)
        /// </summary>
        /// <param name="pOrderInfo">状態変更措置をの通知内容</param>
        public static void DebugLogOut(ref T_NKRSV_ORDERINFO pOrderInfo)
        {
            // コールバックによる予約状態を受信処理
            CCommonLog.opeLog.LogToMemory(2, "★★★★ CallbackReserveInfo ★★★★");

            //本数変更通知以外
            if (pOrderInfo.strOrderID.Length != 0)
            {
                // Per-order notices log three lines: identity and counts, film fields, and print,
                // index and media fields. A notice with an empty order ID logs only the reserve
                // count.
                String str = String.Format("[ {0}, {1}, state={2}, Reasen={3}, Op={4}, uDev={5}, uRsv={6}, ExhTime={7}sec]",
                    pOrderInfo.strOrderNo,
                    pOrderInfo.strOrderID,
                    pOrderInfo.nStatus,
                    pOrderInfo.nReson,
                    pOrderInfo.bT15Option,
                    pOrderInfo.nDevelopNum,
                    pOrderInfo.nReserveNum,
                    pOrderInfo.nExhaustTime);

                CCommonLog.opeLog.LogToMemory(2, str);

                str = String.Format("  Film情報: Pos={0}, Length={1}mm, Type={2}, FKS={3}, FKT={4}, GuideSetting={5}",
                    pOrderInfo.nFilmPos,
                    pOrderInfo.nFilmLength,
                    pOrderInfo.nFilmType,
                    pOrderInfo.nFilmKomaSize,
                    pOrderInfo.nFilmKomaType,
                    pOrderInfo.nGuideSetting);

                CCommonLog.opeLog.LogToMemory(2, str);

                str = String.Format("   PCH情報: No={0}, SrcID={1}, Psw={2}({3}), Isw={4}({5},{6}), Msw={7}({8},{9},{10})",
                    pOrderInfo.nPrintChNo, pOrderInfo.nInputMedia,
                    pOrderInfo.nOutPrintSw, pOrderInfo.nPrintNum,
                    pOrderInfo.nOutIndexSw, pOrderInfo.nIndexNum, pOrderInfo.strIndexDate,
                    pOrderInfo.nOutMediaSw, pOrderInfo.nMediaNum, pOrderInfo.nLabelIndexNum, pOrderInfo.strMediaOutServiceName);

                CCommonLog.opeLog.LogToMemory(2, str);
            }
            else
            {
                CCommonLog.opeLog.LogToMemory(2, "本数のみ通知(" + pOrderInfo.nReserveNum.ToString() + "本)");
            }

        }
    }

}
