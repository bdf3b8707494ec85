using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

// ログ用
using ZENROTIX.COMMON.LOG;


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

        // The callers' other spellings of success.
        IPC_OK = TALMEVEX_IPC_RES_OK,
        TALMEVEX_IPC_OK = TALMEVEX_IPC_RES_OK,
        TALMEVEX_IPC_SUCCESS = TALMEVEX_IPC_RES_OK,
        TALMEVEX_IPC_ERR_NONE = TALMEVEX_IPC_RES_OK,
        S_OK = TALMEVEX_IPC_RES_OK,
        OK = TALMEVEX_IPC_RES_OK,
        Success = TALMEVEX_IPC_RES_OK,
        TalmevexIpcResultSucceed = TALMEVEX_IPC_RES_OK,
        eTalmevexIpcResult_Success = TALMEVEX_IPC_RES_OK,
        ER_IPC_OK = TALMEVEX_IPC_RES_OK,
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


    /// <summary>
    /// Base of the IPC server and client: one named endpoint per receiving object. A receiver's
    /// queue is an in-process FIFO that a loopback TCP listener fills; the listener's port is
    /// published in a file named after the IPC name in a directory that every process of the
    /// system shares (the temp directory's TalmevexIpc), so that any process on this machine
    /// finds the receiver by name. Each message is one connection, acknowledged once the message
    /// is queued, and each queued message releases the receiver's semaphore once.
    /// </summary>
    public class CTalmevexIpcCommon {

        /// <summary>Longest path of an endpoint file (MAX_PATH); a longer IPC name is refused.</summary>
        const int MAX_PATH = 260;

        /// <summary>Socket timeout of one exchange, in milliseconds.</summary>
        const int IPC_TIMEOUT = 5000;

        const byte FRAME_PROBE = 0;
        const byte FRAME_MESSAGE = 1;

        /// <summary>Wakes the receive thread of each thread number once per queued message.</summary>
        protected static Semaphore[] m_hSemaphore = new Semaphore[0];

        /// <summary>Sender identification written into every message.</summary>
        protected static string m_ComputerName = Environment.MachineName;
        protected static UInt32 m_ThreadID = (UInt32)Process.GetCurrentProcess().Id;

        /// <summary>Receive thread number: the index into m_hSemaphore.</summary>
        protected UInt32 threadNumber;

        public bool traceMode;
        public bool debugMode;

        /// <summary>Trace log of the receiver, opened from m_logNameServer when traceMode is set.</summary>
        protected CTalmevexLogCommon m_log;
        protected int m_logOpenCount;
        protected string m_logNameServer = @"..\data\IpcServer.ini";

        /// <summary>The IPC name given to MakeName: the own endpoint of a server, the peer of a client.</summary>
        protected string m_ipcName;

        private Queue<TIpcData> m_rxQueue;
        private TcpListener m_listener;
        private Semaphore m_rxSemaphore;

        public CTalmevexIpcCommon() {
        }

        /// <summary>The file that holds the port of the endpoint with this IPC name.</summary>
        static string EndpointFile(string ipcName) {
            StringBuilder name = new StringBuilder(ipcName);
            foreach (char c in Path.GetInvalidFileNameChars()) {
                name.Replace(c, '_');
            }
            name.Replace('\\', '_');
            return Path.Combine(Path.Combine(Path.GetTempPath(), "TalmevexIpc"), name.ToString());
        }

        /// <summary>Takes the IPC name of the endpoint; false when it is empty or too long.</summary>
        protected bool MakeName(string ipcName) {
            if (string.IsNullOrEmpty(ipcName) || EndpointFile(ipcName).Length > MAX_PATH) {
                return false;
            }
            m_ipcName = ipcName;
            return true;
        }

        /// <summary>
        /// isServer: creates the own endpoint (fails while another receiver serves the name).
        /// Otherwise: succeeds only while a receiver serves the peer's name.
        /// </summary>
        protected eTalmevexIpcResult CreateQue(bool isServer) {
            if (m_ipcName == null) {
                return eTalmevexIpcResult.TALMEVEX_IPC_RES_CREATE_IPC_ERR;
            }
            if (!isServer) {
                return Exchange(FRAME_PROBE, new TIpcData())
                    ? eTalmevexIpcResult.TALMEVEX_IPC_RES_OK : eTalmevexIpcResult.TALMEVEX_IPC_RES_CREATE_IPC_ERR;
            }
            if (Exchange(FRAME_PROBE, new TIpcData())) {
                return eTalmevexIpcResult.TALMEVEX_IPC_RES_CREATE_IPC_ERR_1;
            }
            try {
                m_rxQueue = new Queue<TIpcData>();
                m_rxSemaphore = new Semaphore(0, int.MaxValue);
                lock (typeof(CTalmevexIpcCommon)) {
                    if (m_hSemaphore.Length <= threadNumber) {
                        Array.Resize(ref m_hSemaphore, (int)threadNumber + 1);
                    }
                    m_hSemaphore[threadNumber] = m_rxSemaphore;
                }
                m_listener = new TcpListener(IPAddress.Loopback, 0);
                m_listener.Start();

                string file = EndpointFile(m_ipcName);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                string tmp = file + "." + m_ThreadID + ".tmp";
                File.WriteAllText(tmp, ((IPEndPoint)m_listener.LocalEndpoint).Port.ToString());
                if (File.Exists(file)) {
                    File.Delete(file);
                }
                File.Move(tmp, file);

                Thread acceptThread = new Thread(AcceptLoop);
                acceptThread.IsBackground = true;
                acceptThread.Start(m_listener);
            } catch (Exception) {
                CloseQue(true);
                return eTalmevexIpcResult.TALMEVEX_IPC_RES_CREATE_IPC_ERR_2;
            }
            return eTalmevexIpcResult.TALMEVEX_IPC_RES_OK;
        }

        /// <summary>isServer: stops the own endpoint and withdraws its file. A client holds nothing open.</summary>
        protected eTalmevexIpcResult CloseQue(bool isServer) {
            if (isServer && m_listener != null) {
                try {
                    string file = EndpointFile(m_ipcName);
                    if (File.Exists(file) && File.ReadAllText(file).Trim() == ((IPEndPoint)m_listener.LocalEndpoint).Port.ToString()) {
                        File.Delete(file);
                    }
                } catch (Exception) {
                }
                m_listener.Stop();
                m_listener = null;
            }
            return eTalmevexIpcResult.TALMEVEX_IPC_RES_OK;
        }

        /// <summary>Takes the oldest message of the own queue.</summary>
        protected eTalmevexIpcResult ReadMessage(out TIpcData message) {
            lock (m_rxQueue) {
                if (m_rxQueue.Count == 0) {
                    message = new TIpcData();
                    return eTalmevexIpcResult.TALMEVEX_IPC_RES_CNT_NO_REV_MESSAGE;
                }
                message = m_rxQueue.Dequeue();
            }
            return eTalmevexIpcResult.TALMEVEX_IPC_RES_OK;
        }

        /// <summary>Delivers one message into the queue of the endpoint named by MakeName.</summary>
        protected eTalmevexIpcResult WriteMessage(TIpcData message) {
            if (message.dataLen > 0 && (message.data == null || message.data.Length < message.dataLen)) {
                return eTalmevexIpcResult.TALMEVEX_IPC_RES_SEND_ERR;
            }
            return Exchange(FRAME_MESSAGE, message) ? eTalmevexIpcResult.TALMEVEX_IPC_RES_OK : eTalmevexIpcResult.TALMEVEX_IPC_RES_SEND_ERR;
        }

        /// <summary>
        /// One connection to the endpoint of m_ipcName: the name, the frame kind, the message of a
        /// message frame; true when the receiver answers that it serves the name (and queued the message).
        /// </summary>
        bool Exchange(byte kind, TIpcData message) {
            try {
                int port;
                if (!int.TryParse(File.ReadAllText(EndpointFile(m_ipcName)).Trim(), out port)) {
                    return false;
                }
                using (TcpClient client = new TcpClient()) {
                    client.Connect(IPAddress.Loopback, port);
                    client.ReceiveTimeout = IPC_TIMEOUT;
                    client.SendTimeout = IPC_TIMEOUT;
                    NetworkStream stream = client.GetStream();
                    BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8);
                    writer.Write(m_ipcName);
                    writer.Write(kind);
                    if (kind == FRAME_MESSAGE) {
                        writer.Write(message.computerName ?? string.Empty);
                        writer.Write(message.threadID);
                        writer.Write(message.ReplyName != null);
                        writer.Write(message.ReplyName ?? string.Empty);
                        writer.Write(message.messageID);
                        writer.Write(message.dataLen);
                        if (message.dataLen > 0) {
                            writer.Write(message.data, 0, message.dataLen);
                        }
                    }
                    writer.Flush();
                    return stream.ReadByte() == 1;
                }
            } catch (Exception) {
                return false;
            }
        }

        /// <summary>Receives the frames of the own endpoint, one connection at a time, in arrival order.</summary>
        void AcceptLoop(object listenerObject) {
            TcpListener listener = (TcpListener)listenerObject;
            while (true) {
                TcpClient client;
                try {
                    client = listener.AcceptTcpClient();
                } catch (Exception) {
                    return;                     // CloseQue stopped the listener
                }
                try {
                    using (client) {
                        client.ReceiveTimeout = IPC_TIMEOUT;
                        client.SendTimeout = IPC_TIMEOUT;
                        NetworkStream stream = client.GetStream();
                        BinaryReader reader = new BinaryReader(stream, Encoding.UTF8);
                        bool served = (reader.ReadString() == m_ipcName);
                        if (served && reader.ReadByte() == FRAME_MESSAGE) {
                            TIpcData message = new TIpcData();
                            message.computerName = reader.ReadString();
                            message.threadID = reader.ReadUInt32();
                            bool hasReply = reader.ReadBoolean();
                            message.ReplyName = reader.ReadString();
                            if (!hasReply) {
                                message.ReplyName = null;
                            }
                            message.messageID = reader.ReadUInt32();
                            message.dataLen = reader.ReadUInt16();
                            message.data = reader.ReadBytes(message.dataLen);
                            if (message.data.Length != message.dataLen) {
                                continue;
                            }
                            lock (m_rxQueue) {
                                m_rxQueue.Enqueue(message);
                            }
                            m_rxSemaphore.Release();
                        }
                        stream.WriteByte(served ? (byte)1 : (byte)0);
                    }
                } catch (Exception) {
                    // a broken connection loses only its own frame; the sender sees no answer
                }
            }
        }
    }
}
