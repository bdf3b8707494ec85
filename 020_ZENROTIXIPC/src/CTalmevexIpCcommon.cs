using System;


namespace ZENROTIX.IPC {
    /// <summary>
    /// Read and write positions plus wrap counters for a ring queue. The counters tell a full queue
    /// from an empty one when the two positions are equal.
    /// </summary>
    public struct TTalmevexQueueFormat {
        public Int64 readPos;
        public Int64 writePos;
        public UInt64 readLoopCnt;				// 読み込みループ回数
        public UInt64 writeLoopCnt;				// 書き込みループ回数
    }

    /// <summary>
    /// Result codes returned by the IPC calls and passed to the error handler.
    /// </summary>
    public enum eTalmevexIpcResult {
        TALMEVEX_IPC_RES_OK,				// 正常終了

        TALMEVEX_IPC_RES_CREATE_IPC_ERR,				// IPC作成が失敗 
        TALMEVEX_IPC_RES_CREATE_IPC_ERR_1,			// IPC作成が失敗 
        TALMEVEX_IPC_RES_CREATE_IPC_ERR_2,			// IPC作成が失敗 
        TALMEVEX_IPC_RES_CREATE_IPC_ERR_3,			// IPC作成が失敗 
        TALMEVEX_IPC_RES_CREATE_IPC_ERR_4,			// IPC作成が失敗 
        TALMEVEX_IPC_RES_CREATE_IPC_ERR_5,			// IPC作成が失敗 
        TALMEVEX_IPC_RES_CREATE_IPC_ERR_6,			// IPC作成が失敗 
        TALMEVEX_IPC_RES_CREATE_IPC_ERR_7,			// IPC作成が失敗 
        TALMEVEX_IPC_RES_CREATE_IPC_ERR_8,			// IPC作成が失敗 
        TALMEVEX_IPC_RES_CREATE_IPC_ERR_9,			// IPC作成が失敗 
        TALMEVEX_IPC_RES_IPCNAME_TOO_LONG,			// IPC名が名前長 
        TALMEVEX_IPC_RES_DATA_TOO_BIG,				// 送信データのサイズが大きい 
        TALMEVEX_IPC_RES_SEND_ERR,					// 通信ドライバからHostへの通信エラー 

        TALMEVEX_IPC_RES_CALLBACK_TBL_ERR,			// コールバックテーブルサイズが０ 
        TALMEVEX_IPC_RES_FUNC_MAX_ERR,				// コールバック関数がテーブルMax 


        TALMEVEX_IPC_RES_NOT_EXISTS_FUNC_ERR,		// コールバック関数テーブルに受信したID未登録


        TALMEVEX_IPC_RES_CNT_NO_REV_MESSAGE,			// ブロックメッセージ送信時に送信先プロセスからの返答なし


        // 追加NKC_IPC_CALLBACK関数がexceptionを吐いたので、シグナル解除し、スレッドを終了
        TALMEVEX_IPC_RES_EXCEPTION_ERR,

        /// <summary>
        /// Count of codes, not a result. It must stay last.
        /// </summary>
        TALMEVEX_IPC_RES_CNT,					// 関数の戻り値の＃
    };







    public struct TIpcData {
        public string computerName;
        public UInt32 threadID;
        public string ReplyName;
        public UInt32 messageID;
        /// <summary>
        /// Payload length in bytes, 0 to 65535. The stop message uses 0.
        /// </summary>
        public UInt16 dataLen;
        public byte[] data;
    }
}
