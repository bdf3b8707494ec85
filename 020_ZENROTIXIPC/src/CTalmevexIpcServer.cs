/*
 * Runs the message receiver of one IPC name and sends each received message to the handler
 * registered for its message ID. SetIpcName must come first, since CreateQue fails while no name
 * is set, and SetCallbackTblSize must come before SetCallbackFunc. BeginMessageReceive starts rx1
 * asynchronously. rx1 opens the endpoint, then waits on the semaphore of its thread number once
 * per queued message and looks up the handler for that message. EndMessageReceive sends the stop
 * ID 0x12345678 to the same name, which makes rx1 close the endpoint and return.
 */
using System;

// ログ用
using ZENROTIX.COMMON.LOG;


namespace ZENROTIX.IPC {
    // コールバック関数プロトタイプ宣言
    public delegate int TALMEVEX_IPC_CALLBACK(object obj);
    /// <summary>
    /// Receives the message that was being handled (boxed TIpcData, empty when none) and the error
    /// code.
    /// </summary>
    public delegate int TALMEVEX_IPC_ERR_CALLBACK(object obj,eTalmevexIpcResult errNo);

    /// <summary>標準機能サーバクラス</summary>
    public class CTalmevexIpcServer: CTalmevexIpcCommon {

        #region 変数

        private UInt32 m_callbackTblSize;			// コールバック関数の＃
        /// <summary>
        /// Parallel to m_callbackFunc: slot i handles the message ID stored at index i, and
        /// 0xFFFFFFFF marks a free slot.
        /// </summary>
        private UInt32[] m_callbackMessageID;		// コールバック関数の自分宛メッセージテーブル
        private TALMEVEX_IPC_CALLBACK[] m_callbackFunc;			// コールバック関数テーブル
        private TALMEVEX_IPC_ERR_CALLBACK m_ErrCallbackFunc;			// エラーコールバック関数

        #endregion


        /// <summary>
        /// Receive loop; sc is the server that BeginMessageReceive passed in, so all state is read
        /// through it.
        /// </summary>
        public void rx1(CTalmevexIpcServer sc) {

            if (sc.traceMode) {
                sc.m_log.LogToMemory(2, "受信スレッド開始");
            }
            eTalmevexIpcResult res;
            TIpcData rxData = new TIpcData();
            int retVal;

            // Must match the index at which CreateQue stored this endpoint's semaphore in
            // m_hSemaphore.
            uint threadNumber = sc.threadNumber;		// 自スレッド番号
            res = sc.CreateQue(true);
            if (res != eTalmevexIpcResult.TALMEVEX_IPC_RES_OK) {
                // Every CreateQue failure is reported as the generic CREATE_IPC_ERR, for example
                // ERR_1 when another receiver already answers this name.
                sc.CallErrCallback(rxData, eTalmevexIpcResult.TALMEVEX_IPC_RES_CREATE_IPC_ERR, sc.debugMode);
                res = sc.CloseQue(true);
                return;
            }

            while (true) {
                try {
                    // Blocks until AcceptLoop has queued a message and released the semaphore once
                    // for it.
                    CTalmevexIpcCommon.m_hSemaphore[threadNumber].WaitOne();
                    if (sc.traceMode) sc.m_log.LogToMemory(0, string.Format("RxThread() : メッセージ読み込み処理開始"));
                    // On an empty queue this returns CNT_NO_REV_MESSAGE; the loop only logs it and
                    // waits again.
                    res = sc.ReadMessage(out rxData);
                    if (sc.traceMode) sc.m_log.LogToMemory(0, string.Format("RxThread() : メッセージ読み込み完了(0x" + rxData.messageID.ToString("X") + ") : res=" + res.ToString()));

                    if (res == eTalmevexIpcResult.TALMEVEX_IPC_RES_OK) {						// メッセージ処理

                        if (sc.traceMode) sc.m_log.LogToMemory(0, string.Format("RxThread() : res == eTalmevexIpcResult.TALMEVEX_IPC_RES_OK"));
                        // Stop message from EndMessageReceive. CloseQue stops the listener, which
                        // ends AcceptLoop. Messages queued behind the stop message are not
                        // dispatched.
                        if (rxData.messageID == 0x12345678) {					// 終了メッセージ
                            if (sc.traceMode) sc.m_log.LogToMemory(0, string.Format("RxThread() : essage.messageID == 0x12345678"));
                            sc.CloseQue(true);
                            break;
                        } else {
                            if (sc.traceMode) sc.m_log.LogToMemory(0, string.Format("RxThread() : essage.messageID != 0x12345678"));
                            // Returns -1 when no slot holds this ID; the error callback then gets
                            // NOT_EXISTS_FUNC_ERR.
                            int funcNo = sc.getCallbackFuncNo(rxData.messageID);
                            if (sc.traceMode) sc.m_log.LogToMemory(0, string.Format("RxThread() : funcNo={0}", funcNo.ToString()));
                            if (funcNo == -1) {
                                if (sc.traceMode) sc.m_log.LogToMemory(0, string.Format("RxThread() : funcNo == -1"));
                                sc.CallErrCallback(rxData, eTalmevexIpcResult.TALMEVEX_IPC_RES_NOT_EXISTS_FUNC_ERR, sc.debugMode);
                            } else {
                                if (sc.traceMode) sc.m_log.LogToMemory(0, string.Format("RxThread() : funcNo != -1"));
                                // コールバック関数を実行
                                TALMEVEX_IPC_CALLBACK callback = sc.m_callbackFunc[funcNo];
                                // The handler gets the TIpcData boxed as object, and its return
                                // value is not used.
                                retVal = callback(rxData);
                            }
                        }
                    } else {
                        if (sc.traceMode) sc.m_log.LogToMemory(0, string.Format("RxThread() : res != eTalmevexIpcResult.TALMEVEX_IPC_RES_OK"));
                    }
                }
                catch (Exception ex) {
                    // Any exception thrown by a handler or by logging ends the receiver for good:
                    // the error callback gets EXCEPTION_ERR and the endpoint is closed.
                    sc.CallErrCallback(rxData, eTalmevexIpcResult.TALMEVEX_IPC_RES_EXCEPTION_ERR, sc.debugMode);
                    sc.CloseQue(true);
                    if (sc.traceMode) {
                        sc.m_log.LogToMemory(0, "RxThread() Exception : " + ex.Message);
                        sc.m_log.LogToMemory(0, ex.StackTrace);
                        sc.m_log.FileOut();
                    }
                    break;
                }
            }
            if (sc.traceMode) {
                sc.m_log.LogToMemory(2, "受信スレッド終了");
                sc.m_log.FileOut();
            }
        }



        /// <summary>
        /// Lets BeginInvoke run rx1 asynchronously, so BeginMessageReceive does not block.
        /// </summary>
        private delegate void IpcRxDelegate(CTalmevexIpcServer c);

        public delegate void ipcRx(Object param);




        /********** 関数郡 **********/
        /// <summary>サーバクラスのコンストラクタ</summary>
        public CTalmevexIpcServer() {

            // With size 0, SetCallbackFunc returns CALLBACK_TBL_ERR until SetCallbackTblSize is
            // called.
            m_callbackTblSize = 0;					// コールバック関数テーブルの＃
            m_ErrCallbackFunc = null;				// エラー関数でコールバック関数なし
        }



        /// <summary>このサーバのプロセス間名を指定する</summary>
        /// <param name="ipcName">このサーバのIPC名</param>
        public eTalmevexIpcResult SetIpcName(string ipcName) {

            // MakeName also refuses a null or empty name, which is reported as IPCNAME_TOO_LONG as
            // well.
            if (MakeName(ipcName)) {
                return eTalmevexIpcResult.TALMEVEX_IPC_RES_OK;
            } else {
                return eTalmevexIpcResult.TALMEVEX_IPC_RES_IPCNAME_TOO_LONG;
            }
        }

        /// <summary>
        /// Replaces both arrays, so every handler registered earlier is lost, and all tblNum slots
        /// are marked free.
        /// </summary>
        public eTalmevexIpcResult SetCallbackTblSize(UInt32 tblNum) {
            m_callbackTblSize = tblNum;

            m_callbackMessageID = new UInt32[tblNum];
            m_callbackFunc = new TALMEVEX_IPC_CALLBACK[tblNum];

            for (int i = 0; i < tblNum; i++) {
                m_callbackMessageID[i] = 0xFFFFFFFF;
            }
            return eTalmevexIpcResult.TALMEVEX_IPC_RES_OK;
        }


        /// <summary>
        /// Replaces the handler if messageID is already in the table, or else takes the first free
        /// slot. With a table of 2 slots, a third distinct ID returns
        /// TALMEVEX_IPC_RES_FUNC_MAX_ERR.
        /// </summary>
        public eTalmevexIpcResult SetCallbackFunc(UInt32 messageID, TALMEVEX_IPC_CALLBACK pCallbackFunc) {

            bool isSet = false;

            // Returns before the arrays are touched, because they are still null before
            // SetCallbackTblSize.
            if (m_callbackTblSize == 0) {
                return eTalmevexIpcResult.TALMEVEX_IPC_RES_CALLBACK_TBL_ERR;
            }

            for (int i = 0; i < m_callbackTblSize; i++) {
                if (m_callbackMessageID[i] == messageID) {
                    m_callbackFunc[i] = pCallbackFunc;
                    isSet = true;
                    break;
                }
            }

            if (isSet == false) {
                for (int i = 0; i < m_callbackTblSize; i++) {
                    if (m_callbackMessageID[i] == 0xFFFFFFFF) {
                        m_callbackMessageID[i] = messageID;
                        m_callbackFunc[i] = pCallbackFunc;
                        isSet = true;
                        break;
                    }
                }
            }

            if (isSet) {
                return eTalmevexIpcResult.TALMEVEX_IPC_RES_OK;
            } else {
                return eTalmevexIpcResult.TALMEVEX_IPC_RES_FUNC_MAX_ERR;
            }
        }

        /// <summary>
        /// Passing null turns off error reporting, because CallErrCallback skips a null callback.
        /// </summary>
        public eTalmevexIpcResult SetErrCallbackFunc(TALMEVEX_IPC_ERR_CALLBACK pCallbackFunc) {

            m_ErrCallbackFunc = pCallbackFunc;
            return eTalmevexIpcResult.TALMEVEX_IPC_RES_OK;
        }



        //
        // 受信スレッド起動
        public eTalmevexIpcResult BeginMessageReceive(UInt32 threadNo) {
            String s;

            //----------------------------------
            // 様々な情報を収集するログ出力の設定
            if (traceMode && m_logOpenCount == 0) {
                // The relative log path is resolved against the current directory. m_logOpenCount
                // keeps the log from being opened again when receiving is restarted.
                s = System.IO.Path.GetFullPath(m_logNameServer);
                m_log = new CTalmevexLogCommon(s);
                m_logOpenCount++;
            }
            //----------------------------------

            threadNumber = threadNo;

            // Returns OK right away. A later CreateQue failure in rx1 reaches the caller only
            // through the error callback.
            IpcRxDelegate rxDelegate = new IpcRxDelegate(rx1);
            AsyncCallback callbackfunc = new AsyncCallback(EndObserverCALLBACKfunc);
            rxDelegate.BeginInvoke(this, callbackfunc, null);

            return eTalmevexIpcResult.TALMEVEX_IPC_RES_OK;
        }


        // 受信スレッド終了
        public eTalmevexIpcResult EndMessageReceive() {

            // Sends the stop ID to m_ipcName, the name of this same server. WriteMessage's result
            // is dropped, so OK is returned even when no receiver is running.
            TIpcData txMessage = new TIpcData();

            txMessage.computerName = CTalmevexIpcCommon.m_ComputerName;
            txMessage.threadID = CTalmevexIpcCommon.m_ThreadID;
            txMessage.messageID = 0x12345678;
            // An empty string rather than null, so the frame marks a reply name as present.
            txMessage.ReplyName = string.Empty;
            txMessage.dataLen = 0;

            WriteMessage(txMessage);

            return eTalmevexIpcResult.TALMEVEX_IPC_RES_OK;
        }



        //コールバック内のエラー処理 ///////////////////////////////////////////////////////////////////////////////////////////////
        public void CallErrCallback(TIpcData rxIpcData, eTalmevexIpcResult errCode, Boolean debugMode) {

            // debugMode is not used here. Without an error callback, errors are dropped silently.
            if (m_ErrCallbackFunc != null) {
                m_ErrCallbackFunc(rxIpcData, errCode);
            }
        }



        /// <summary> 関数番号からコールバックテーブル番号を求める</summary>
        public int getCallbackFuncNo(UInt32 funcNo) {

            // Linear search that returns the first slot whose ID matches.
            for (int i = 0; i < m_callbackTblSize; i++) {
                if (m_callbackMessageID[i] == funcNo) {
                    return i;
                }
            }
            return -1; ;
        }


        /// <summary>
        /// Completion callback given to BeginInvoke; it takes no action.
        /// </summary>
        public void EndObserverCALLBACKfunc(Object obj) {
        }
    }
}
