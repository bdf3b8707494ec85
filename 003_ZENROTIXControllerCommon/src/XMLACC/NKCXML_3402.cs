/*
 * Defines IPC message 3402, an envelope of the shared IPC_Header plus IPC_Body_3402, which carries
 * a signed kind code, an order and piece identifier and a list of uint request switches. The
 * envelope constructor builds header and body, and the body constructor builds the list, so a new
 * message has no null members.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC {
    /// <summary>
    /// IPC_3402用データクラス
    /// </summary>
    /// <remarks><para>プレスキャンバンドル１イメージ単位設定通知（XMLSvr→OpCenter）</para></remarks>
    public class IPC_3402 {
        /// <summary>
        /// IPCヘッダ
        /// </summary>
        [XmlElement("IPC_Header")]                      public IPC_Header       m_FIPC_Header;
        /// <summary>
        /// IPCボディ
        /// </summary>
        [XmlElement("IPC_Body_3402")]                   public IPC_Body_3402    m_FIPC_Body_3402;
        [XmlAttribute (Namespace = "http://www.w3.org/XML/1998/namespace", AttributeName = "space")]  
		public string Space = "preserve";
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public IPC_3402() {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_3402 = new IPC_Body_3402();
        }
    }

    /// <summary>
    /// IPCボディ部定義クラス
    /// </summary>
    /// <remarks><para>プレスキャンバンドル１イメージ単位設定通知（XMLSvr→OpCenter）</para></remarks>
    public class IPC_Body_3402 {
        /* ------ メンバ定義 ------ */
        [XmlElement("TalmevexXMLVersion")]                           public uint             m_FTalmevexXMLVersion;               // TalmevexXMLVersion;
        /// <summary>
        /// Signed int, unlike Piece_ID; which values are valid is not checked here, and an unset
        /// kind goes out as 0.
        /// </summary>
        [XmlElement("Kind")]                                    public int              m_FKind;
        [XmlElement("Order_ID")]                                public string           m_FOrder_ID;
        [XmlElement("Piece_ID")]                                public uint             m_FPiece_ID;
        /// <summary>
        /// Serialized as one Judge_Restart_Info_ReqSW element per entry, with no count field
        /// alongside, so readers take the length from the number of elements.
        /// </summary>
        [XmlElement("Judge_Restart_Info_ReqSW")]                public List<uint>       m_VJudge_Restart_Info_ReqSW;
        [XmlAttribute (Namespace = "http://www.w3.org/XML/1998/namespace", AttributeName = "space")]  
		public string Space = "preserve";
		/* ------ メソッド ------ */
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public IPC_Body_3402() {
			m_VJudge_Restart_Info_ReqSW = new List<uint>();
		}
    }
}
