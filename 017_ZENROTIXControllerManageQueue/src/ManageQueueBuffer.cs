/*
 * Defines the payloads that controller modules pass to each other as queued events, and the queue
 * that carries them. Class payloads derive from EventMessage and share its MessageID field; some
 * of them set it in their constructors. EventMessageConfirmationDisp, EventMessagePluralPrint and
 * every struct except EventEndMath declare their own MessageID instead. ManageQueueBuffer holds an
 * express queue and a normal queue, both of object and guarded by one lock, plus a named counting
 * semaphore. EnqueueEvent adds an item and releases one semaphore unit. DequeuEvent waits on the
 * semaphore only when both queues look empty, then takes from the express queue before the normal
 * one. Struct payloads are boxed on enqueue, so each queue holds a copy.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.Controller.ManageQueue
{
    /// <summary>
    /// イベントメッセージ情報
    /// </summary>
    /// <remarks>上書きしやすいように最上位階層とする。</remarks>
    public class EventMessage
    {
        /// <summary>
        /// Identifies the event kind. EventMessageStopAll, EventMessageFASHeatupPrinter,
        /// EventMessageOrderChangeStatus, EventMessageAddOrder and EventMessageChangeJudgeMode
        /// assign it in their constructors. In the other subclasses it stays at the enum's zero
        /// value until the sender sets it.
        /// </summary>
        public EvtMsg MessageID;
    }

    /// <summary>
    /// bool型イベントメッセージ情報
    /// </summary>
    public class EventMessageBool : EventMessage
    {
        /// <summary>
        /// Backing field for Value. It starts false, so an event whose Value is never set carries
        /// false.
        /// </summary>
        private bool m_bValue;
        /// <summary>
        /// bool値
        /// </summary>
        public bool Value
        {
            get { return m_bValue; }
            set { m_bValue = value; }
        }
    }
    /// <summary>
    /// プリンターイベントメッセージ情報
    /// </summary>
    public class EventMessagePrinter : EventMessage
    {
        /// <summary>オーダーID</summary>
        public string Order_ID;

        /// <summary>プリンターIP</summary>
        public string m_strPrinterIP;
    }
    /// <summary>
    /// 補充印刷(reason:5)または引取限定(reason:0) v6.00
    /// </summary>
    public class EventMessageInpIReason : EventMessage
    {
        /// <summary>オーダーID</summary>
        public string Order_ID;

        /// <summary>補充印刷かどうか</summary>
        public bool IsProc; 
    }
    /// <summary>
    /// 注意の回答 v6.00
    /// </summary>
    public class EventMessageHDCheckAttnRes : EventMessage
    {
        /// <summary>回答</summary>
        public eATTENTION_RESPONSE Response;
    }
    /// <summary>
    /// 印画紙等アジャスティング v6.00
    /// </summary>
    public class EventMessagePrinterCheckAdjusting : EventMessage
    {
        /// <summary>回答</summary>
        public eATTENTION_RESPONSE Response;
    }
    /// <summary>
    /// N-HF+画像サイズ
    /// </summary>
    public class EventMessageNhfPlusImageSize : EventMessage
    {
        /// <summary>オーダーID</summary>
        public string Order_ID;

        /// <summary>画像サイズ</summary>
        public Int64 imageSize;
    }

    /// <summary>
    /// 操作画面の一時休止保存指示
    /// </summary>
    public class EventMessageHoldOnSave : EventMessage
    {
        /// <summary>オーダーID</summary>
        public string Order_ID;

        /// <summary>オーダー番号表示用</summary>
        public string Order_No_Disp;

        /// <summary>一時休止保存指示情報</summary>
        public eOpeScreenHoldOnSave HoldOnSave;
    }

    /// <summary>
    /// 機器全体イベント:全停止情報
    /// </summary>
    public class EventMessageStopAll : EventMessage
    {
        /// <summary>動作モード選択</summary>
        public enum eModeStopAll
        {
            /// <summary>
            /// Default is declared before Normal yet refers to it, which C# allows within an enum.
            /// Default, Normal and PRG_STOP therefore all hold 0 and cannot be told apart at run
            /// time, and a switch cannot list two of them as separate cases.
            /// </summary>
            Default = Normal,

            /// <summary>
            /// EndOrder takes the next implicit value, 1, after Normal. It is the only member whose
            /// value is not 0.
            /// </summary>
            Normal = 0  // 全停止
                        // - 全モジュール停止シーケンス（通常)       TEL
                        // - オーダー終了状態にすること無し。       TEL
            , EndOrder  // 全停止ためオーダー終了状態にする
                        // - 機器全停止の為、オーダー終了状態にする TEL
            , PRG_STOP = Normal  // 運転画面の停止ボタン
        };

        /// <summary>動作モード選択</summary>
        private eModeStopAll m_nStopAllMode;

        /// <summary>コンストラクタ</summary>
        public EventMessageStopAll()
        {
            // Both constructors fix MessageID to the whole-machine stop event, so instances differ
            // only in mode. The parameterless form equals passing Normal.
            MessageID = EvtMsg.EVENT_ALL_STOP_WHOLE;
            m_nStopAllMode = eModeStopAll.Normal;
        }
        /// <summary>コンストラクタ</summary>
        public EventMessageStopAll(eModeStopAll nStopAllMode)
        {
            // The mode is copied as given; any eModeStopAll value is accepted, including the
            // aliases that equal Normal.
            MessageID = EvtMsg.EVENT_ALL_STOP_WHOLE;
            m_nStopAllMode = nStopAllMode;
        }
        /// <summary>動作モード</summary>
        public eModeStopAll StopAllMode
        {
            get { return m_nStopAllMode; }
            set { m_nStopAllMode = value; }
        }
    }

    /// <summary>
    /// 印刷確認
    /// </summary>
    public class EventMessageConfirmationDisp
    {
        /// <summary>
        /// This class does not derive from EventMessage, so it declares its own MessageID, and a
        /// cast of it to EventMessage fails. None of its constructors set MessageID.
        /// </summary>
        public EvtMsg MessageID;

        public string Order_ID;

        public bool IsMedia;

        public bool IsMediaCopy;

        public bool IsSingleLabel;

        public string SortXmlPath;

        /// <summary>
        /// Holds several order IDs alongside the single Order_ID. It is created in the constructor,
        /// so it is empty rather than null until reassigned.
        /// </summary>
        public List<string> orderIDs;

        public bool BothOrderIDDelete;

        public EventMessageConfirmationDisp()
        {
			// Creating the list here lets senders call Add at once. BothOrderIDDelete starts
			// false, and the bool and string fields keep their language defaults of false and
			// null.
			orderIDs = new List<string>();
            BothOrderIDDelete = false;
        }
    }

    /// <summary>
    /// 注文IDを複数持つ印刷確認
    /// </summary>
    public class EventMessagePluralPrint
    {
        /// <summary>
        /// Like EventMessageConfirmationDisp, this class stands outside the EventMessage hierarchy
        /// and carries its own MessageID, which the constructor leaves unset.
        /// </summary>
        public EvtMsg MessageID;

        public List<string> Order_IDs;

        public EventMessagePluralPrint()
        {
            // Order_IDs starts empty, never null, so a sender can add IDs straight away.
            Order_IDs = new List<string>();
        }

    }

    /// <summary>
    /// 焼付機のイベント情報
    /// </summary>
    public class EventMessageDispenser : EventMessage
    {
        /// <summary>注文ID</summary>
        public string Order_ID;

        /// <summary>ジョブID</summary>
        public uint JobID;

        /// <summary>IPアドレス</summary>
        public string IPAddress;
    }
    /// <summary>
    /// 焼付機全自動
    /// </summary>
    public class EventMessageFullAutoDispenser : EventMessage
    {
        /// <summary>
        /// Action and IPAddress keep their defaults, the enum's zero value and null, until the
        /// sender fills them. MessageID is likewise not set by this class.
        /// </summary>
        public eDispenserErrorAction Action;
        public string IPAddress;
    }

    /// <summary>
    /// FAS暖機運転要求
    /// </summary>
    public class EventMessageFASHeatupPrinter : EventMessage
    {
        /// <summary> 注文ID</summary>
        public string OrderID;

        /// <summary>コンストラクタ</summary>
        public EventMessageFASHeatupPrinter(string Order_ID)
        {
            // Fixes the event kind at construction, so the only input is the order ID, which is
            // copied into OrderID.
            MessageID = EvtMsg.EVENT_FAS_HEATUP_PRINTER;
            OrderID = Order_ID;
        }
    }

    /// <summary>
    /// 注文状態変更情報
    /// </summary>
    public class EventMessageOrderChangeStatus : EventMessage
    {
        /// <summary>オーダーID</summary>
        public string OrderID;

        /// <summary>状態</summary>
        public eOrderChangeStatus OrderStatus;

        /// <summary>印刷枚数</summary>
        public uint PrintCount;

        /// <summary>予約時刻</summary>
        public string FinishTime;

        /// <summary>優先印刷または前詰め印刷フラグ</summary>
        public uint priority;

        /// <summary>支払い完了フラグ</summary>
        public ePaymentComplite PaymentComplite;

        /// <summary> constructor</summary>
        public EventMessageOrderChangeStatus(string iOrderID, eOrderChangeStatus iOrderStatus, OpeScreenOrder_Item Item)
        {
            // Copies countDiff, TimeState_old and priority_old from the screen item, so Item must
            // not be null or this constructor throws NullReferenceException. The order ID and
            // state come from the arguments, and the payment flag is fixed to PAY_CHANGE.
            MessageID = EvtMsg.EVENT_CHANGE_ORDER_STATE;
            OrderID = iOrderID;
            OrderStatus = iOrderStatus;
            PrintCount = Item.countDiff;
            FinishTime = Item.TimeState_old;
            priority = Item.priority_old;
            PaymentComplite = ePaymentComplite.PAY_CHANGE;
        }
        /// <summary> constructor</summary>
        public EventMessageOrderChangeStatus()
        {
            // The parameterless form builds a neutral status change: empty ID, print-wait state,
            // zero count and zero priority, with the payment flag still set to PAY_CHANGE.
            MessageID = EvtMsg.EVENT_CHANGE_ORDER_STATE;
            OrderID = string.Empty;
            OrderStatus = eOrderChangeStatus.ORDER_PRINT_WAIT;
            PrintCount = 0;
            // FinishTime is a string. This all-zero value keeps the slash-and-colon layout of a
            // real time instead of leaving the field null or empty.
            FinishTime = "0000/00/00 00:00";
            priority = 0;
            PaymentComplite = ePaymentComplite.PAY_CHANGE;
        }

        /// <summary>コンストラクタ</summary>
        public EventMessageOrderChangeStatus(OpeScreenOrder_Item Item)
        {
            // Reads the same three item fields as the three-argument form, so Item must again be
            // non-null. The state is fixed to printing, the payment flag is NON_PAY_CHANGE, and
            // OrderID is left empty for the caller to fill.
            MessageID = EvtMsg.EVENT_CHANGE_ORDER_STATE;
            OrderID = string.Empty;
            OrderStatus = eOrderChangeStatus.ORDER_PRINT_PRINTING;
            PrintCount = Item.countDiff;
            FinishTime = Item.TimeState_old;
            priority = Item.priority_old;
            PaymentComplite = ePaymentComplite.NON_PAY_CHANGE;
        }
    }

    /// <summary>
    /// 注文情報追加情報
    /// </summary>
    public class EventMessageAddOrder : EventMessage
    {
        /// <summary>original ID</summary>
        public string OrderCID;

        /// <summary>枝番</summary>
        public int Division;

        /// <summary>オーダーID</summary>
        public string OrderID;

        /// <summary>OrderID加算フラグ</summary>
        public bool AddID;

        /// <summary> コンストラクタ</summary>
        public EventMessageAddOrder()
        {
            // The default add-order event starts with an empty CID and order ID, branch number 0
            // and AddID true, so ID addition is on unless a sender turns it off.
            MessageID = EvtMsg.EVENT_ADD_ORDER_CID;
            OrderCID = string.Empty;
            Division = 0;
            OrderID = string.Empty;
            AddID = true;
        }

        /// <summary> コンストラクタ</summary>
        public EventMessageAddOrder(string CID, string orderID)
        {
            // Differs from the parameterless form only in taking the CID and order ID. Both
            // strings are stored as given, including null.
            MessageID = EvtMsg.EVENT_ADD_ORDER_CID;
            OrderCID = CID;
            Division = 0;
            OrderID = orderID;
            AddID = true;
        }
    }

    /// <summary>
    /// 状態ファイル削除情報
    /// </summary>
    public class EventMessageDeleteStatusFile : EventMessage
    {
        /// <summary>削除対象ディレクトリパス</summary>
        public string DeletePath;

        /// <summary>削除リトライ回数</summary>
        public int TryCount;

        /// <summary> コンストラクタ</summary>
        public EventMessageDeleteStatusFile()
        {
            // MessageID is not assigned here, so it stays at the enum's zero value unless the
            // sender sets it. DeletePath starts as an empty string and TryCount starts at 0.
            DeletePath = string.Empty;
            TryCount = 0;
        }
    }

    /// <summary>
    /// 合否判定方法変更要求情報
    /// </summary>
    public class EventMessageChangeJudgeMode : EventMessage
    {
        /// <summary>注文ID</summary>
        public string Order_ID;

        /// <summary>合否判定方法</summary>
        public eAcquireItemJudgeMode JudgeMode;

        /// <summary> constructor</summary>
        public EventMessageChangeJudgeMode(string orderID, eAcquireItemJudgeMode judgeMode)
        {
            // Sets the event kind and stores both arguments unchanged. No other field exists
            // beyond the inherited MessageID.
            MessageID = EvtMsg.EVENT_CHANGE_JUDGE_MODE;
            Order_ID = orderID;
            JudgeMode = judgeMode;
        }
    }

    /// <summary>
    /// 注文出力情報(EventMessage用)
    /// </summary>
    public class EventMessageOutputInfo : EventMessage
    {
        /// <summary>オーダーID</summary>
        public string Order_ID;

        /// <summary>注文番号</summary>
        public string Order_No_Disp;

        /// <summary>ジョブID</summary>
        public uint Job_ID;

        /// <summary>印刷完了SW</summary>
        public bool IsPrintComplete;

        /// <summary>印刷日時</summary>
        public string PrintDatetime;

        /// <summary>棚番号</summary>
        public uint PieceID;

        /// <summary>ｴｸｽﾌﾟﾚｽの印刷情報</summary>
        public PrintOutInfoEZiSClick printOutInfo;

        /// <summary>ｴｸｽﾌﾟﾚｽのメディア情報</summary>
        public MediaOutInfoEZiSClick mediaOutInfo;

        /// <summary> コンストラクタ</summary>
        public EventMessageOutputInfo()
        {
            // Every field gets a value, so receivers read empty strings, zeros and non-null nested
            // info objects rather than nulls. MessageID is not set here.
            Order_ID = String.Empty;
            Order_No_Disp = String.Empty;
            Job_ID = 0;
            // PieceID starts at 1, not 0, unlike the other numeric fields of this class.
            PieceID = 1;
            IsPrintComplete = false;
            // Captures the local clock when the object is built, not when it is dequeued or
            // printed. The format is a four-digit year, month and day joined by hyphens, then time
            // with seconds; capital HH gives 24-hour hours, so an afternoon hour shows as 13 to
            // 23.
            PrintDatetime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // Both nested objects are created fresh for each event, so two EventMessageOutputInfo
            // instances never share them unless a sender reassigns one.
            printOutInfo = new PrintOutInfoEZiSClick();
            mediaOutInfo = new MediaOutInfoEZiSClick();
        }
    }
    /// <summary>
    /// ｴｸｽﾌﾟﾚｽの印刷出力情報
    /// </summary>
    public class PrintOutInfoEZiSClick
    {
        /// <summary>
        /// The constructor zeroes these numeric fields and sets the strings to empty, so none of
        /// them starts null.
        /// </summary>
        public int PrintNo;         // v5.10 add
        public uint PrintedNum;     // v5.10 add
        public int Feed;            // v5.10 add
        public int PaperW;          // v5.10 add
        public int PaperH;          // v5.10 add
        public string PaperName;    // v5.10 add
        /// <summary>
        /// IsDuplexPrinter and IsDuplexPrintCh are separate flags and both start false; the
        /// constructor sets neither from the other.
        /// </summary>
        public bool IsDuplexPrinter; // duplex printer判定
        public bool IsDuplexPrintCh; // ダブルプリントかどうか判定
        public string IpAddress;

        public PrintOutInfoEZiSClick()
        {
            PrintNo = 0;
            PrintedNum = 0;
            Feed = 0;
            PaperW = 0;
            PaperH = 0;
            PaperName = string.Empty;
            IsDuplexPrinter = false;
            IsDuplexPrintCh = false;
            IpAddress = string.Empty;
        }
    }
    /// <summary>
    /// ｴｸｽﾌﾟﾚｽのメディア出力情報
    /// </summary>
    public class MediaOutInfoEZiSClick
    {
        /// <summary>
        /// Both values start at 0 and are only set by whoever fills the event.
        /// </summary>
        public int MediaKind;
        public uint MediaOutNum;

        public MediaOutInfoEZiSClick()
        {
            MediaKind = 0;
            MediaOutNum = 0;
        }
    }

    /// <summary>
    /// ﾏﾈｰｼﾞｬｷｭｰﾊﾞｯﾌｧ
    /// </summary>
    public class ManageQueueBuffer
    {
        /// <summary>セマフォハンドル</summary>
        private static System.Threading.Semaphore m_semaphore;

        // <summary>通常キュー</summary>
        private readonly Queue<object> m_eventQue = new Queue<object>();

        /// <summary>一次キュー</summary>
        private readonly Queue<object> m_expressQue = new Queue<object>();

        /// <summary>スレッド間競合予防用ロックオブジェクト</summary>
        private readonly object m_lockObject = new object();

        /// <summary>キューセマフォ文字列</summary>
        public static string QUE_BUF_SEMAPHO_NAME = "semaphore_ctrlMainQueueBuffer";

        /// <summary>constructor</summary>
        public ManageQueueBuffer()
        {
            //-------------------
            // セマフォ生成
            //-------------------
            m_semaphore = new Semaphore(0, 30000, QUE_BUF_SEMAPHO_NAME);
        }

        /// <summary>
        /// イベントキューイング
        /// </summary>
        /// <param name="evt">格納データ</param>
        /// <returns>結果</returns>
        public bool EnqueueEvent(object evt)
        {
            // Stays true unless the try block throws. Each constructor call assigns the static
            // m_semaphore, so every instance uses the handle from the latest construction. Because
            // the name is fixed, the system returns an already existing semaphore of that name and
            // ignores the initial and maximum counts passed.
            var result = true;

            // One lock guards both queues in every enqueue and in the dequeue step, so a producer
            // and the consumer never change a Queue<object> at the same time. The semaphore
            // release also happens inside it.
            lock (m_lockObject)
            {
                try
                {
                    // A struct payload is boxed here, so later changes to the sender's variable do
                    // not reach the queued copy. The release that follows comes after the enqueue
                    // so a woken consumer finds the item. It throws SemaphoreFullException when
                    // the count would exceed the maximum; the item is then already queued, yet the
                    // method returns false.
                    m_eventQue.Enqueue(evt);

                    //　セマフォ資源提供(スレッドは待ち状態から出ます)
                    m_semaphore.Release(1);
                }
                catch (Exception ex)
                {
                    // Failures are only logged, with type and stack trace. Nothing is rethrown, so
                    // the caller learns of the failure only through the false return.
                    CCommonLog.ctrCommonLog.LogToMemory(0, "ManageQueueBuffer.EnqueueEvent() : " + ex.Message + " : " + ex.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, ex.StackTrace);
                    result = false;
                }
            }

            // True means the item is in the normal queue and one semaphore unit was released.
            return result;
        }

        /// <summary>
        /// イベントキューイング
        /// </summary>
        /// <param name="evt">格納データ</param>
        /// <param name="express">キュー振り分け情報</param>
        /// <returns>結果</returns>
        public bool EnqueueEvent(object evt, bool express)
        {
            // Same contract as the one-argument form, except that express chooses which queue
            // receives the item.
            var result = true;

            lock (m_lockObject)
            {
                try
                {
                    // Express items go to the queue DequeuEvent drains first. Both queues share
                    // the single semaphore, so its count reflects releases from both.
                    if (express)
                    {
                        m_expressQue.Enqueue(evt);
                    }
                    else
                    {
                        // With express false this matches the one-argument overload exactly.
                        m_eventQue.Enqueue(evt);
                    }

                    //　セマフォ資源提供(スレッドは待ち状態から出ます)
                    m_semaphore.Release(1);
                }
                catch (Exception ex)
                {
                    // The log text names the same method as the other overload, so a log line does
                    // not show which overload failed.
                    CCommonLog.ctrCommonLog.LogToMemory(0, "ManageQueueBuffer.EnqueueEvent() : " + ex.Message + " : " + ex.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, ex.StackTrace);
                    result = false;
                }
            }

            // False is returned only after an exception, in which case the item may already be
            // queued.
            return result;
        }

        /// <summary>
        /// イベントデキュー
        /// </summary>
        /// <param name="evt">デキュー取得データ</param>
        /// <returns>結果</returns>
        public bool DequeuEvent(out object evt)
        {
            // Called by the consuming thread. It returns true with an item, or false with evt null
            // when the wait fails, when both queues are empty after the wait, or when dequeuing
            // throws.
            var result = true;

            try
            {
                // The counts are read before the lock is taken. The thread waits only when both
                // queues look empty. If an item is present it dequeues without taking a semaphore
                // unit, so the semaphore count need not match the number of queued items. A later
                // wait can then return with both queues empty, which the final else branch below
                // handles.
                if (m_expressQue.Count == 0 && m_eventQue.Count == 0)
                {
                    // WaitOne is called without a timeout, so the consumer blocks until some
                    // EnqueueEvent call releases a unit.
                    m_semaphore.WaitOne();
                }
            }
            catch (Exception ex)
            {
                // A failed wait is logged, the memory log is written out with FileOut, and the
                // method returns false with evt null without touching either queue.
                evt = null;
                CCommonLog.ctrCommonLog.LogToMemory(0, "ManageQueueBuffer.DequeuEvent()_1 : " + ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, ex.StackTrace);
                CCommonLog.ctrCommonLog.FileOut();				
                return false;
            }

            // From here on the queues are read and changed only under the lock shared with both
            // EnqueueEvent overloads.
            lock (m_lockObject)
            {
                try
                {
                    // Express items always come first. Example: enqueue A normal, then B express,
                    // then C normal; three calls return B, then A, then C. Within each queue the
                    // order is first in, first out.
                    if (m_expressQue.Count > 0)
                    {
                        evt = m_expressQue.Dequeue();
                    }
                    else if (m_eventQue.Count > 0)
                    {
                        evt = m_eventQue.Dequeue();
                    }
                    else
                    {
                        // Reached when the wait returned but both queues are empty. The caller
                        // receives null and false and can simply call again.
                        evt = null;
                        result = false;
                    }
                }
                catch (Exception ex)
                {
                    evt = null;
                    // Logs the failure, sets evt to null and returns false; the queues keep
                    // whatever state the failed Dequeue left.
                    CCommonLog.ctrCommonLog.LogToMemory(0, "ManageQueueBuffer.DequeuEvent()_2 :  : " + ex.GetType().ToString() + ex.Message + " : " + ex.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, ex.StackTrace);
                    result = false;
                }
            }

            // True only when an item was taken from one of the two queues.
            return result;
        }

    }


    /// <summary>
    /// デフラグ種別
    /// </summary>
    /// <remarks>処理回数を指示する。</remarks>
    public enum DEFRAG
    {
        /// <summary>
        /// DEFRAG_ON is 0 and DEFRAG_OFF is 1. EventMessageResult.Defrag holds these values as a
        /// uint, so comparing it with this enum needs a cast.
        /// </summary>
        DEFRAG_ON = 0,
        DEFRAG_OFF = 1,
    }

    /// <summary>
    /// 出力モジュール終了処理戻り値
    /// </summary>
    public enum E_END_OUT_MOD_RESULT
    {
        /// <summary>問題なし</summary>
        NORMAL_END = 0,
        /// <summary>終了処理中にエラー発生</summary>
        END_FAILURE = 1,
        /// <summary>終了処理が未完了</summary>
        UNFINISHED,
    }

    /// <summary>
    /// 出力モジュール開始処理戻り値
    /// </summary>
    public enum E_START_OUT_MOD_RESULT
    {
        // 0 .. 問題なし
        NORMAL_START = 0,

        // 1 .. NORMAL以外
        /// <summary>開始処理中にエラー発生</summary>
        START_FAILURE,
        /// <summary>開始処理中にエラー発生(InitXYZモジュール)</summary>
        INITIALIZATION_FAILURE,
        /// <summary>開始処理が未完了</summary>
        UNFINISHED,
        /// <summary>開始処理を中断</summary>
        UNSTART,
    }


    /// <summary>イベントメッセージ注文終了情報構造体</summary>
    public struct EventEndMath
    {
        /// <summary>注文ID</summary>
        public string Order_ID;
    }

    /// <summary>
    /// アジャスティング情報構造体
    /// </summary>
    public struct EventMessageAPCM
    {
        /// <summary>メッセージ</summary>
        public EvtMsg MessageID;
        /// <summary>処理結果</summary>
        /// <remarks>１．正常終了
        /// －1．異常終了</remarks>
        public int result;
    }

    /// <summary>
    /// 作業モード変更情報構造体
    /// </summary>
    public struct EventMessageAutoOrManual
    {
        /// <summary>メッセージ</summary>
        public EvtMsg MessageID;
        /// <summary>注文ID</summary>
        public string Order_ID;
        /// <summary>自動/マニュアル取得判断 0初期値　＝　1自動　＝　2マニュアル</summary>
        public eAutoOnOffSW AutoSW;

    }

    /// <summary>
    /// Carries a printer IP and a list of Magazine_A003 entries. As a struct, a default value has
    /// Out_Magagine null, and copies of the struct share the same list object.
    /// </summary>
    public struct EventMessageChangeMagazine
    {
        /// <summary>
        /// The only event identifier in this struct; nothing here sets it.
        /// </summary>
        public EvtMsg MessageID;
        public string IPAddress;                            // FAS(マガジン単位)での取扱いがあるため
        /// <summary>
        /// Any List assigned here is shared by reference with every copy of the struct, so adding
        /// through one copy is visible in all of them.
        /// </summary>
        public List<Magazine_A003> Out_Magagine;        // フレーム出力警告リスト
    }

    /// <summary>
    /// ﾏﾈｰｼﾞｬｰへの注文変更情報構造体
    /// </summary>
    public struct EventMessageChangeOrder
    {
        /// <summary>メッセージ</summary>
        public EvtMsg MessageID;
        /// <summary>注文ID</summary>
        public string Order_ID;
        /// <summary>注文番号表示用</summary>
        public string Order_No_Disp;

        /// <summary>
        /// Selects registration, change or reservation change for the order. The enum below gives
        /// several names for each of these three values.
        /// </summary>
        public EventMessageChangeOrder_procType procType;

        /// <summary>
        /// state and oldState both use eWholeDataState. Nothing here sets them, so a default struct
        /// has both at the enum's zero value.
        /// </summary>
        public eWholeDataState state;

        public eWholeDataState oldState;

        /// <summary>印刷状態</summary>
        /// <remarks>優先／通常／印刷済み</remarks>
        public eWholeDataPriority priority;
        /// <summary>予約時間(基準オーダー基準)</summary>
        /// <remarks>予約取扱いの有無</remarks>
        public DateTime scheduleTime;
        /// <summary>現在時間(仕上がり最速オーダー基準)</summary>
        /// <remarks>予約取扱いの有無</remarks>
        public DateTime nowTime;
        /// <summary>reserveOrderType</summary>
        public eRegOrderType regOrderType;
    }
    /// <summary>
    /// Only REGISTRATION, CHANGE and RESERVE_CHANGE are distinct, with values 0, 1 and 2, and COUNT
    /// is 3. Every later member is an alias of one of these three values.
    /// </summary>
    public enum EventMessageChangeOrder_procType
    {
        /// <summary>
        /// Explicitly 0; CHANGE, RESERVE_CHANGE and COUNT follow as 1, 2 and 3.
        /// </summary>
        REGISTRATION = 0,
        CHANGE,
        RESERVE_CHANGE,
        /// <summary>
        /// COUNT equals the number of distinct types declared before it. Inserting a new type ahead
        /// of it raises COUNT and would also shift any implicitly numbered member.
        /// </summary>
        COUNT,

        // The other parts' names for the same process types
        Registration = REGISTRATION,
        /// <summary>
        /// An alias shares its target's value, so a switch cannot list both as separate cases, and
        /// Enum.ToString on a shared value may return any of the names that hold it.
        /// </summary>
        regist = REGISTRATION,
        J_REGIST = REGISTRATION,
        ADD = REGISTRATION,
        INSERT = REGISTRATION,
        IDLING_TO_ACQUIRE = REGISTRATION,
        EVENTMESSAGECHANGEORDER = REGISTRATION,
        CONVERSION_TYPE_EVENT = REGISTRATION,
        // The order side's state notices (changeWholeState): each list registers the order or changes it in place.
        CHANGE_ORDER = REGISTRATION,
        /// <summary>
        /// These aliases, including START_ORDER and RESETTIME, all equal CHANGE, 1.
        /// </summary>
        Change = CHANGE,
        change = CHANGE,
        J_KEY_CHANGE = CHANGE,
        CHANGE_STATE = CHANGE,
        RESETTIME = CHANGE,
        START_ORDER = CHANGE,
        /// <summary>
        /// ACQUIRE_TO_RESERVED is the only alias of RESERVE_CHANGE, 2.
        /// </summary>
        ACQUIRE_TO_RESERVED = RESERVE_CHANGE,
    }

    /// <summary>
    /// プリンター状態変更通知情報
    /// </summary>
    public struct EventMessageChangePrinterStatus
    {
        /// <summary>メッセージ</summary>
        public EvtMsg MessageID;

        /// <summary>プリンターIPアドレス</summary>
        public string IPAddress;

        /// <summary>印刷系  動作状態通知データリスト</summary>
        public int PrnState;

        /// <summary>受信系  動作状態通知データリスト</summary>
        public int RcvState;

        /// <summary>始業点検の有無</summary>
        public UInt32 StartUp;

        /// <summary>リフィルウォーターの表示</summary>
        public UInt32 RefillWater;

        /// <summary>日次点検必要の表示</summary>
        public UInt32 DailySetup;

        /// <summary>コントロールストリップ要求の表示</summary>
        public UInt32 ControlStrip;

        /// <summary>
        /// An int state field alongside PrnState and RcvState; it is 0 in a default struct.
        /// </summary>
        public int PrcState;


        /// <summary>プリンター機種名リスト：印画紙交換用(DP通知)ﾒｯｾｰｼ作成時は未設定とする</summary>
        public List<string> MachineTypeName;    //v4.90 ラボプラ

        /// <summary>
        /// These three lists, like MachineTypeName, are null in a default struct. They are shared
        /// by reference when the struct is copied or boxed onto the queue.
        /// </summary>
        public List<uint> IsProPrinter;

        public List<uint> FadAttachNo;

        public List<uint> FASstate;
    }
    /// <summary>
    ///終了メッセージのような用途で用いている。
    /// </summary>
    public struct EventMessageCloseDisp
    {
        /// <summary>
        /// Carries the close request together with price setting, print finish and output type;
        /// outPutType takes 0, 1 or 2 as noted on its line.
        /// </summary>
        public EvtMsg MessageID;                    // メッセージ
        public string Order_ID;                     // 注文ID
        public eExecCancel execOrCancel;            // 作業内容
        public ZENROTIX.Controller.Common.ePriceSetting priceSetting;
        public uint PrintRept;                      // 仕上指定 
        public uint outPutType;                     // 0:両方出力 1:フレーム出力 2:メディア出力
    }
    /// <summary>
    ///終了メッセージ(MediaCopy選択時)
    /// </summary>
    public struct EventMessageCloseDispMCopy
    {
        /// <summary>
        /// Same content as EventMessageCloseDisp except that it has no outPutType field.
        /// </summary>
        public EvtMsg MessageID;                    // メッセージ
        public string Order_ID;                     // 注文ID
        public eExecCancel execOrCancel;            // 作業内容
        public uint PrintRept;                      // 仕上指定 
        public ZENROTIX.Controller.Common.ePriceSetting priceSetting;

    }

    /// <summary>
    /// ジョブ完了情報構造体
    /// </summary>
    public struct EventMessageCompleteJob
    {
        /// <summary> メッセージ</summary>
        public EvtMsg MessageID;
        /// <summary>注文ID</summary>
        public string Order_ID;
        /// <summary>注文番号表示用</summary>
        public string Order_No_Disp;
        /// <summary>ジョブID</summary>
        public uint Job_ID;
        /// <summary>処理結果</summary>
        /// <remarks>１．印刷完了
        /// ２．印刷キャンセル
        /// ３．プリンター故障
        /// ４．フレーム情報異常
        /// ５．その他エラー
        /// ７．カット位置リトライオーバー</remarks>
        public uint Status;
    }

    /// <summary>
    /// 印刷完了情報構造体
    /// </summary>
    public struct EventMessageCompletePrint
    {
 
        /// <summary>メッセージ</summary>
        public EvtMsg MessageID;
        /// <summary>注文ID</summary>
        public string Order_ID;
        /// <summary>注文番号表示用</summary>
        public string Order_No_Disp;
        /// <summary>ジョブID</summary>
        public uint Job_ID;
        /// <summary>プリントした物理面数</summary>
        public T_OUTINFO[] OutInfo;
        /// <summary>裏印刷かどうか</summary>
        public bool m_bFront;
    }

    /// <summary>
    /// エラー発生情報構造体
    /// </summary>
    public struct EventMessageErrorAttention
    {
        /// <summary>メッセージ</summary>
        public EvtMsg MessageID;
        /// <summary>注文ID</summary>
        public string Order_ID;
        /// <summary>エラー番号</summary>
        public string ErrorNo;
        /// <summary>エラー内容</summary>
        public string ErrorMsg;
    }

    /// <summary>
    /// ソートXML取得指示情報構造体
    /// </summary>
    public struct EventMessageGetSortXML
    {
        /// <summary>メッセージ</summary>
        public EvtMsg MessageID;
        /// <summary>注文ID</summary>
        public string Order_ID;
        /// <summary>フレームソート指示XMLパス</summary>
        public string FrameSortXMLPath;
        /// <summary>ラベルインデックスの有無</summary>
        public bool IsLabelIndex;
    }

    /// <summary>
    /// 合否判定情報構造体
    /// </summary>
    public struct EventMessageJudge
    {
        /// <summary>メッセージ</summary>
        public EvtMsg MessageID;
        /// <summary>注文ID</summary>
        public string Order_ID;
        /// <summary>棚番号</summary>
        public uint Piece_ID;
        /// <summary>コマ番号</summary>
        public uint Frame_No;
        /// <summary>合否判定区分</summary>
        public JudgeType judgeType;
    }

    /// <summary>
    /// N-HF+ﾌﾚｰﾑ情報構造体
    /// </summary>
    public struct EventMessageNhfPlusFrameInfo
    {
        /// <summary>メッセージ</summary>
        public EvtMsg MessageID;
        /// <summary>ﾊﾟｽ</summary>        
        public string Path;
        /// <summary>注文ID</summary>
        public string Order_ID;
        /// <summary>注文番号表示用</summary>
        public string Order_No_Disp;
        /// <summary>棚番号</summary>
        public uint Piece_ID;
        /// <summary>コマ番号</summary>
        public uint Frame_No;
        /// <summary>ｺﾏ数</summary>
        public uint Frame_Amount;
        /// <summary>合否判定方法</summary>
        public eAcquireItemJudgeMode JudgeMode;
        /// <summary>メディア種別</summary>
        public eAcquireItemMedia Media;
        /// <summary>フィルム種別</summary>
        public eAcquireItemFilmKind FilmKind;
        /// <summary>画像編集の有無</summary>
        public uint IsEditImageLoad;
        /// <summary>chs_id</summary>
        public uint CHSID;
        /// <summary>EZ-LabAI入力有無</summary>
        public uint IsEZLabIn;
        /// <summary>EZ-LabAI出力有無</summary>
        public uint IsEZLabOut;
        /// <summary>画像形式</summary>
        public String ImageFormat;
        /// <summary>画質</summary>
        public uint ImageQuality;
        /// <summary>EZ-LabAI入力XMLファイルのﾊﾟｽ情報</summary>
        public string EZLabInXMLFilePath;
        /// <summary>コマ指示XMLﾌｧｲﾙﾊﾟｽ</summary>
        public string commandFrameXmlPath;      // C#-SPEC V2.00
        /// <summary>画像ファイルサイズ</summary>
        public long ImageFileSize;
        /// <summary>印刷ﾁｬﾝﾈﾙ</summary>
        public uint PrintChNo;                  // CT連携
        /// <summary>原稿が「画像なし」</summary>
        public bool IsNoneImage;    // CT連携
        /// <summary>EZQA orderGUID</summary>
        public string EZQA_orderGUID;
        /// <summary>EZQA 一括アップロード情報</summary>
        public string EZQA_orderBlkPath;
    }

    /// <summary>
    /// N-HF+棚情報構造体
    /// </summary>
    public struct EventMessageNhfPlusPieceInfo
    {
        /// <summary>メッセージ</summary>
        public EvtMsg MessageID;
        /// <summary>注文ID</summary>
        public string Order_ID;
        /// <summary>棚番号</summary>
        public uint Piece_ID;
    }

    /// <summary>
    /// 注文ID情報構造体
    /// </summary>
    public struct EventMessageOrderID
    {
        /// <summary>メッセージ</summary>
        public EvtMsg MessageID;
        /// <summary>注文ID</summary>
        /// <remarks>注文情報識別データ</remarks>
        public string Order_ID;
        /// <summary>印刷状態</summary>
        /// <remarks>優先／通常／印刷済み／印刷中</remarks>
        public eWholeDataPriority priority;
        /// <summary>ジョブID</summary>
        /// <remarks>焼付け指示区分</remarks>
        public int Job_ID;
        /// <summary>注文番号表示用</summary>
        public string Order_No_Disp;
        /// <summary>高優先度注文印刷理由</summary>
        public eHighPriorityReason highPriorityReason;
        /// <summary>A006-Result</summary>
        public int A006Result;
        /// <summary>イベントメッセージ注文ID拡張情報</summary>
        public eEventMessageOrderID ExInfo;
        /// <summary>物理面印刷完了したかどうか</summary>
        public bool bIsCompletePrint;
        /// <summary>メディア書込み結果</summary>
        public eMediaWriteResult MediaWriteResult;
    }
    /// <summary>
    /// 注文ID情報構造体
    /// </summary>
    public struct EventMessageOrderIDs
    {
        /// <summary>メッセージ</summary>
        public EvtMsg MessageID;
        /// <summary>注文ID List</summary>
        public List<string> Order_IDs;
        /// <summary>注文番号表示用</summary>
        public List<string> Order_No_Disps;
        /// <summary>印刷状態</summary>
        /// <remarks>優先／通常／印刷済み／印刷中</remarks>
        public eWholeDataPriority priority;
    }

    /// <summary>
    /// 注文№情報構造体
    /// </summary>
    public struct EventMessageOrderNumber
    {
        /// <summary>メッセージ</summary>
        public EvtMsg MessageID;
        /// <summary>注文番号</summary>
        public uint OrderNumber;
    }

    /// <summary>
    /// 注文情報入力パス情報構造体
    /// </summary>
    public struct EventMessageOrderPath
    {
        /// <summary>メッセージ</summary>
        public EvtMsg MessageID;
        /// <summary>注文ID</summary>
        public string Order_ID;
        /// <summary>注文番号表示用</summary>
        public string Order_No_Disp;
        /// <summary>パス名</summary>
        public string Path;
    }

    /// <summary>
    /// 注文印刷開始情報構造体
    /// </summary>
    public struct EventMessageOrderPrintStart
    {
        /// <summary>メッセージ</summary>
        public EvtMsg MessageID;
        /// <summary>注文ID</summary>
        public string Order_ID;
        /// <summary>ジョブID</summary>
        public uint Job_ID;
    }

    /// <summary>
    /// 印刷開始情報構造体
    /// </summary>
    public struct EventMessageOrderResult   //V2.90
    {
        /// <summary>メッセージ</summary>
        public EvtMsg MessageID;
        /// <summary>注文ID</summary>
        public string Order_ID;
        /// <summary>処理結果</summary>
        public bool result;
    }

    /// <summary>
    /// 画像最適化要求情報構造体
    /// </summary>
    public struct EventMessageOutputImage
    {
        /// <summary>メッセージ</summary>
        public EvtMsg MessageID;
        /// <summary>注文ID</summary>
        public string Order_ID;
        /// <summary>注文番号表示用</summary>
        public string Order_No_Disp;
        /// <summary>棚番号</summary>
        public uint Piece_ID;
        /// <summary>コマ番号</summary>
        public uint Frame_No;
        /// <summary>OutputImageModule用データ</summary>
        public RESULT Result;
        /// <summary>ImageProcessingScript.xml</summary>
        public string IPSXML;

        /// <summary>処理実施(使われていない。でも外さないように)</summary>
        public bool procFlg;

        /// <summary>DPorACP(使われていない)</summary>
        public eAcquireItemMedia media;

        /// <summary>再注文機能による画質調整</summary>
        public uint ReOrder_Count;
    }

    /// <summary>
    /// 画像最適化終了情報構造体
    /// </summary>
    public struct EventMessageOutputImageEndThreadKick
    {
        /// <summary>メッセージ</summary>
        public EvtMsg MessageID;
    }

    /// <summary>
    /// パスワード性質変更通知情報
    /// </summary>
    public struct EventMessagePassword
    {
        /// <summary>メッセージ</summary>
        public EvtMsg MessageID;

        /// <summary>サービスレベル</summary>
        public int ServiceLevel;

        /// <summary>メンテナンスレベル</summary>
        public int PasswordLevelMainte;

        /// <summary>screenNo</summary>
        public string screenNo;
    }

    /// <summary>
    /// パスオーダーID情報構造体
    /// </summary>
    public struct EventMessagePathOrderID
    {
        /// <summary>メッセージ</summary>
        public EvtMsg MessageID;
        /// <summary>ﾊﾟｽ</summary>
        public string Path;
        /// <summary>注文ID</summary>
        public string Order_ID;
        /// <summary>注文番号表示用</summary>
        public string Order_No_Disp;
        /// <summary>納品時の注文名称</summary>
        public string Name;
        /// <summary>送信元情報<27> v5.80 add</summary>
        public string Src_Host_Name;
        /// <summary>印刷情報取得範囲<10> v5.80 add</summary>
        public uint OcPriorityType;
        /// <summary>印刷ﾁｬﾝﾈﾙ<14>.printch v5.80 add</summary>
        public uint PrintChNo;
        /// <summary>共印刷 <15>.Printtype v5.80 add</summary>
        public uint Printtype;
        /// <summary>価格体系 <16>.Priceway v5.80 add</summary>
        public uint PriceSystem;

        /// <summary>ｵｰﾀﾞを納品する時の処理(AC連携専用のメンバ変数群) v6.00          v6.50</summary>
        public uint OutMediaSW;
        /// <summary>納品サービス名称</summary>
        public string OutMediaServiceName;
        /// <summary>プリントの納品可/不可</summary>
        public uint OutPrintSW;
        /// <summary>インデックスの納品可/不可</summary>
        public uint OutIndexSW;
        /// <summary>必要納品枚数 v6.50</summary>
        public uint OutMediaRept;
        /// <summary>メディア出力を完了するタイミング v6.50</summary>
        public uint OutMediaLaunch;                                           //v6.50
        /// <summary>N-HF+フォルダ</summary>
        public string NHF_Plus_Folder;
        /// <summary>印刷メニュー番号(Ver4.91)</summary>
        public List<Int32> PrintMenuNo;
        /// <summary>注文ID発番方式(Ver4.91)</summary>
        public uint Order_Operation;
        /// <summary>注文ID入力元(Ver4.91)</summary>
        public uint Order_Memory;
        /// <summary>注文登録方式(Ver4.91)</summary>
        public uint Order_Register_Kind;
        /// <summary>注文種別>EZiS>出力メディア(v5.80 add)</summary>
        public uint EzLabOutMediaSW;
        /// <summary>注文種別>EZiS>出力プリント(Ver5.80 add)</summary>
        public uint EzLabOutPrintSW;
        /// <summary>
        /// The WG fields are four counters and a reference string, all zero or null in a default
        /// struct.
        /// </summary>
        public uint WGOrderType;
        public uint WGFilmType;
        public uint WGSubOrderNumber;
        public uint WGTotalSubOrderNumber;
        public string WGOrderRefID;

        //（C#-SPEC V2.00）
        /// <summary>コマ指示XML格納先ﾊﾟｽ</summary>
        public string commandOrderXmlPath;
        /// <summary>仕分けプリントトレイ (コマ指示XML)</summary>
        public uint SortPrintTray;

        /// <summary> CT Edit Printをサポートメディアプリント網羅判定</summary>
        public bool OutCTMediaSW;

        // 配分単位
        public uint Distribution_Unit;
        // duplex printing
        public bool IsDuplexPrinting;
        // 仕分け情報
        public uint Sorting;
        /// <summary>HotFolderdexchange_ooで作る予約指示表示用のreferenceID</summary>
        public string m_strRefIdDisp;
        /// <summary> ドラッグ用データ格納先</summary>
        public string WGISOImagePath;
        /// <summary> IsoIMageまとめ印刷入力用の、judgemode情報</summary>
        public eAcquireItemJudgeMode WGJudgeMode;

        // CT Select
        /// <summary>フォトブックの合成済み原稿の場合</summary>
        public bool IsPhotoBookCorrectOrder;
        /// <summary>CT Editオーダーフォルダ</summary>
        public string CT_Order_Folder;
        /// <summary>CT Editオーダー情報iniパス</summary>
        public string CT_Order_Info_INI_Path;
        /// <summary>ソート機台数</summary>
        public uint SorterNum;
    }

    /// <summary>
    /// パス理由情報構造体
    /// </summary>
    public struct EventMessagePathReason
    {
        /// <summary>メッセージ</summary>
        public EvtMsg MessageID;
        /// <summary>注文ID</summary>
        public string Order_ID;
        /// <summary>パス名</summary>
        public string Path;
        /// <summary>理由あり</summary>
        public uint Reason;
    }

    /// <summary>
    /// 金額指定操作構造体
    /// </summary>
    public struct EventMessagePriceCancel
    {
        /// <summary>メッセージ</summary>
        public EvtMsg MessageID;
        /// <summary>注文ID</summary>
        public string OrderID;
        /// <summary>取消し指示</summary>
        public bool IsCancel;
    }

    /// <summary>
    /// 価格情報構造体
    /// </summary>
    public struct EventMessagePriceSheet
    {
        /// <summary>メッセージ</summary>
        public EvtMsg MessageID;
        /// <summary>注文ID</summary>
        public string Order_ID;
        /// <summary>棚番号</summary>
        public uint Piece_ID;
        /// <summary>Judgeｺﾏ番号</summary>
        public uint Judge_No;
        /// <summary>印刷状態</summary>
        /// <remarks>優先／通常／印刷済み／印刷中</remarks>
        public eWholeDataPriority priority;
        /// <summary>注文番号表示用</summary>
        public string Order_No_Disp;
        /// <summary>注文状態</summary>
        public eWholeDataState status;
        /// <summary>総印刷済みｺﾏ数</summary>
        public uint TotalPrintNum;
        /// <summary>ジョブID</summary>
        /// <remarks>焼付け指示区分</remarks>
        public uint Job_ID;
        /// <summary>自動/手動実施取得判断</summary>
        /// <remarks>0.初期値=1.自動=2.手動</remarks>
        public eAutoOnOffSW AutoSW;
        /// <summary>仕上指定情報</summary>
        public uint PrintRept;
        /// <summary>価格指定情報</summary>
        public ePriceSetting priceSetting;
        /// <summary>オーダーコマ合計数</summary>
        public uint C_Num;
        /// <summary>プリントコマ合計数</summary>
        public uint P_Num;
        /// <summary>インデックスコマ合計数</summary>
        public uint H_Num;
        /// <summary>インデックス1コマ目</summary>
        public uint IndexNum;
        /// <summary>メディア1コマ目</summary>
        public uint MediaNum;
        /// <summary>
        /// Defaults to false like every bool field in this struct.
        /// </summary>
        public bool IsInpMeidaPrice;     // v5.00.20
    }

    /// <summary>
    /// 注文ID指定インデックス印刷情報構造体
    /// </summary>
    public struct EventMessagePrintLabelindexByOrder
    {
        /// <summary>メッセージ</summary>
        public EvtMsg MessageID;

        /// <summary>注文ID</summary>
        public string Order_ID;

        /// <summary> 注文番号表示用</summary>
        public string Order_No_Disp;

        /// <summary>インデックスプリンター IPアドレス</summary>
        public string strLabelIndexPrinterIpAdress;

        /// <summary>注文ID</summary>
        public List<string> Order_IDs;

        /// <summary>ジョブID</summary>
        public List<int> Job_IDs;

        /// <summary> インデックスプリンタのプリント番号</summary>
        public List<int> Print_Nos;

        /// <summary>プリンター名</summary>
        public string PrinterName;

        /// <summary>プリンター用紙名(オーダーXML情報＋プリンター機種から取得)</summary>
        public string PaperName;

        /// <summary>インデックス印刷枚数</summary>
        public uint LabelPrintCount;

        /// <summary>インデックス用紙番号</summary>
        public int Paper_No;

        /// <summary>インデックスのプリンター番号</summary>
        public int Printer_No;
    }

    /// <summary>
    /// コマ指定予約情報構造体
    /// </summary>
    public struct EventMessageReorder
    {
        /// <summary>メッセージ</summary>
        public EvtMsg MessageID;
        /// <summary>注文ID</summary>
        public string Order_ID;
        /// <summary>棚番号</summary>
        public uint Piece_ID;
        /// <summary>Judgeｺﾏ番号</summary>
        public uint Frame_No;
    }

    /// <summary>
    /// コマ指定予約登録情報構造体
    /// </summary>
    public struct EventMessageReorderRegist
    {
        /// <summary>メッセージ</summary>
        public EvtMsg MessageID;
        /// <summary>注文ID</summary>
        public string Order_ID;
        /// <summary>印刷状態</summary>
        /// <remarks>優先／通常／印刷済み／印刷中</remarks>
        public eWholeDataPriority priority;
        /// <summary>ジョブID</summary>
        /// <remarks>焼付け指示区分</remarks>
        public int Job_ID;
        /// <summary>注文番号表示用</summary>
        public string Order_No_Disp;
        /// <summary>高優先度注文印刷理由</summary>
        public eHighPriorityReason highPriorityReason;
        /// <summary>コマ指定予約登録用設定情報</summary>
        public T_REORDER_REGIST RegistSettings;
    }

    /// <summary>
    /// 印刷モジュール結果情報構造体
    /// </summary>
    public struct EventMessageResult
    {
        /// <summary>メッセージ</summary>
        public EvtMsg MessageID;
        /// <summary>処理結果</summary>
        /// <remarks>０．正常終了
        /// １．NKC暴走異常
        /// ２．ソケット通信不能</remarks>
        public uint Result;
        /// <summary>デフラグ指示</summary>
        /// <remarks>
        /// - DEFRAG.DEFRAG_ON - 処理進行させない。
        /// - DEFRAG.DEFRAG_OFF - 処理進行させる。
        /// </remarks>
        public uint Defrag;

        /// <summary>終了モード(v6.00)</summary>
        /// <remarks> 終了モードによる機器動作の違い
        /// 1:    HOスタートアップ後キャンセル処理
        /// 0,2:  SHA終了シーケンスなしで複数台等の連続スタートアップを行う。
        ///       起動引数 /END で否制御(ASCII文字位置は暫定)。     </remarks>
        public uint End_Mode;
    }

    /// <summary>
    /// 印刷開始情報構造体
    /// </summary>
    public struct EventMessageStartPrint
    {
        /// <summary>メッセージ</summary>
        public EvtMsg MessageID;
        /// <summary>複数台情報</summary>
        public MultiPrinterInf[] MultiPrnInf;
    }

    /// <summary>
    /// テスト印刷情報構造体
    /// </summary>
    public struct EventMessageTestPrint
    {
        /// <summary>メッセージ</summary>
        public EvtMsg MessageID;
        /// <summary>注文ID</summary>
        public string Order_ID;
        /// <summary>棚番号</summary>
        public uint Piece_ID;
        /// <summary>Judgeｺﾏ番号</summary>
        public uint Judge_No;
        /// <summary>注文状態</summary>        
        public eWholeDataPriority priority;
        /// <summary>注文番号表示用</summary>
        public string Order_No_Disp;
        /// <summary>注文状態</summary>
        public eWholeDataState status;
        /// <summary>総印刷済みｺﾏ数</summary>
        public uint TotalPrintNum;
        /// <summary>ジョブID</summary>
        /// <remarks>焼付け指示区分</remarks>
        public uint Job_ID;
    }

    /// <summary>
    /// カット位置マニュアル判定
    /// </summary>
    public struct EventReaserveOrder
    {
        /// <summary>メッセージ</summary>
        public EvtMsg MessageID;
        /// <summary>注文ID</summary>
        public string Order_ID;
        /// <summary>現像専用オーダーかどうか</summary>
        public bool isDevelopOnly;
        /// <summary>order.xmlのパス</summary>
        public string szOrderXmlPath;
        /// <summary>frame.xmlのパス</summary>
        public string szFrameXmlPath;

        /// <summary>ｻｰﾉ読みｽｷｬﾝ済フレーム数</summary>
        public int iScanStatus; //V2.30 
    }


    /// <summary>
    /// カット位置マニュアル判定(UT用)
    /// </summary>
    public struct EventReaserveOrderUpdateScreen
    {
        /// <summary>メッセージ</summary>
        public EvtMsg MessageID;
        /// <summary>注文ID</summary>
        public string Order_ID;
        /// <summary>予約状態</summary>
        public int iReserveStatus;
        /// <summary>予約理由</summary>
        public int iReason;
        /// <summary>ガイドシール</summary>
        public int iGuidSetting;
        /// <summary>フィルム種別</summary>
        public int iFilmType;
        /// <summary>予約排気時間</summary>
        public int iExhaustTime;
        /// <summary>現像中注文数</summary>
        public int iUnderDevNum;
        /// <summary>予約注文数</summary>
        public int iRsvOrderNum;
        /// <summary>注文番号表示用</summary>
        public string OrderNo;//v5.10
        /// <summary>
        /// フィルム駒数
        /// </summary>
        public int iFilmKomaType;
        /// <summary>
        ///　フィルム長  
        /// </summary>
        public int iFilmLength;
    }
    /// <summary>
    /// 印刷No通知(MQ→OL)
    /// </summary>
    public struct Event_PRINT_NO_UPDATE
    {
        /// <summary>ﾒｯｾｰｼﾞ</summary>
        public EvtMsg MessageID;
        /// <summary>注文ID</summary>
        public List<string> Order_IDs;

        /// <summary>注文番号表示用</summary>
        public List<string> Order_No_Disps;

        /// <summary>一次</summary>
        public List<bool> IsExpress;

        /// <summary>印刷判定結果</summary>
        public bool IsPrint;
    }



}
