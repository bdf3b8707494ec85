/*
 * Defines IPC message 3403, whose body only identifies an order and a piece next to the XML
 * version. The envelope constructor creates both header and body, so a caller can set
 * m_FIPC_Body_3403 fields directly. The body needs no constructor because it holds no lists or
 * nested objects.
 */
using System.Xml;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC {
    /// <summary>
    /// IPC_3403用データクラス
    /// </summary>
    /// <remarks><para>プレスキャンバンドル１イメージ単位設定通知（XMLSvr→OpCenter）</para></remarks>
    public class IPC_3403 {
        /// <summary>
        /// IPCヘッダ
        /// </summary>
        [XmlElement("IPC_Header")]                      public IPC_Header       m_FIPC_Header;
        /// <summary>
        /// IPCボディ
        /// </summary>
        [XmlElement("IPC_Body_3403")]                   public IPC_Body_3403    m_FIPC_Body_3403;
        [XmlAttribute (Namespace = "http://www.w3.org/XML/1998/namespace", AttributeName = "space")]  
		public string Space = "preserve";
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public IPC_3403() {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_3403 = new IPC_Body_3403();
        }
    }

    /// <summary>
    /// IPCボディ部定義クラス
    /// </summary>
    /// <remarks><para>プレスキャンバンドル１イメージ単位設定通知（XMLSvr→OpCenter）</para></remarks>
    public class IPC_Body_3403 {
        /* ------ メンバ定義 ------ */
        [XmlElement("TalmevexXMLVersion")]                           public uint             m_FTalmevexXMLVersion;               // TalmevexXMLVersion;
        /// <summary>
        /// A null Order_ID is left out of the XML, while Piece_ID, a uint, is always written, as 0
        /// if never set.
        /// </summary>
        [XmlElement("Order_ID")]                                public string           m_FOrder_ID;
        [XmlElement("Piece_ID")]                                public uint             m_FPiece_ID;
        [XmlAttribute (Namespace = "http://www.w3.org/XML/1998/namespace", AttributeName = "space")]
		public string Space = "preserve";
    }
}
