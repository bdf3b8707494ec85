using System;


namespace ZENROTIX.IPC {

    /// <summary>標準機能クライアントクラス: sends messages to the receiver of an IPC name.</summary>
    public class CTalmevexIpcClient : CTalmevexIpcCommon {

        private UInt32 m_channel;           // 呼出し元のチャンネル番号 (nothing reads it back)

        /// <summary>
        /// Addresses the receiver of ipcName; OK only while that receiver runs. The client keeps
        /// the name, so later sends also reach a receiver that started after this call.
        /// </summary>
        public eTalmevexIpcResult BeginMessageSend(string ipcName, bool block, UInt32 channel) {
            m_channel = channel;
            if (!MakeName(ipcName)) {
                return eTalmevexIpcResult.TALMEVEX_IPC_RES_IPCNAME_TOO_LONG;
            }
            return CreateQue(false);
        }

        /// <summary>Sends one message; replyName tells the receiver where to answer.</summary>
        public eTalmevexIpcResult SendMessageController(UInt32 messageID, UInt16 dataLen, byte[] data, string replyName) {
            if (m_ipcName == null) {
                return eTalmevexIpcResult.TALMEVEX_IPC_RES_SEND_ERR;
            }
            TIpcData txMessage = new TIpcData();
            txMessage.computerName = m_ComputerName;
            txMessage.threadID = m_ThreadID;
            txMessage.ReplyName = replyName;
            txMessage.messageID = messageID;
            txMessage.dataLen = dataLen;
            txMessage.data = data;
            return WriteMessage(txMessage);
        }

        public eTalmevexIpcResult SendMessageController(UInt32 messageID, UInt16 dataLen, byte[] data) {
            return SendMessageController(messageID, dataLen, data, null);
        }

        public eTalmevexIpcResult EndMessageSend() {
            return CloseQue(false);
        }
    }
}
