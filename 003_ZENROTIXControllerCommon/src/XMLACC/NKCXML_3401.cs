/*
 * Defines IPC message 3401, an envelope pairing the shared IPC_Header with a body that names an
 * order and a piece, holds a single Frame_Info object and lists CFName strings. The constructors
 * chain, so new IPC_3401() yields a header, a body, a Frame_Info and an empty CFName list, ready
 * to fill and pass to XmlSerializer.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC {
    /// <summary>
    /// IPC_3401用データクラス
    /// </summary>
    /// <remarks><para>プレスキャンバンドル１イメージ単位設定通知（XMLSvr→OpCenter）</para></remarks>
    public class IPC_3401 {
        /// <summary>
        /// IPCヘッダ
        /// </summary>
        [XmlElement("IPC_Header")]                      public IPC_Header       m_FIPC_Header;
        /// <summary>
        /// IPCボディ
        /// </summary>
        [XmlElement("IPC_Body_3401")]                   public IPC_Body_3401    m_FIPC_Body_3401;
        [XmlAttribute (Namespace = "http://www.w3.org/XML/1998/namespace", AttributeName = "space")]  
		public string Space = "preserve";
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public IPC_3401() {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_3401 = new IPC_Body_3401();
        }
    }

    /// <summary>
    /// IPCボディ部定義クラス
    /// </summary>
    /// <remarks><para>プレスキャンバンドル１イメージ単位設定通知（XMLSvr→OpCenter）</para></remarks>
    public class IPC_Body_3401 {
        /* ------ メンバ定義 ------ */
        [XmlElement("TalmevexXMLVersion")]                           public uint             m_FTalmevexXMLVersion;               // TalmevexXMLVersion;
        [XmlElement("Order_ID")]                                public string           m_FOrder_ID;
        /// <summary>
        /// Piece_ID is a uint, so it is always written and is 0 when never set, while Order_ID is
        /// omitted if null.
        /// </summary>
        [XmlElement("Piece_ID")]                                public uint             m_FPiece_ID;
        [XmlElement("Frame_Info")]                              public Frame_Info       m_FFrame_Info;
        /// <summary>
        /// Each string becomes its own CFName element in list order; reading appends to the list
        /// created in the constructor.
        /// </summary>
        [XmlElement("CFName")]                                  public List<string>     m_VCFName;
        [XmlAttribute (Namespace = "http://www.w3.org/XML/1998/namespace", AttributeName = "space")]  
		public string Space = "preserve";
		/* ------ メソッド ------ */
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public IPC_Body_3401() {
			m_FFrame_Info = new Frame_Info();
			m_VCFName = new List<string>();
		}
    }
}
