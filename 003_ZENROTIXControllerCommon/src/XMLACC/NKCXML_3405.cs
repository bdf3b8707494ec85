/*
 * Defines IPC message 3405, an envelope whose body points at one frame of one piece of an order
 * and carries an Original_Image_Source object. Construction cascades: the envelope makes the
 * header and body, and the body makes the Original_Image_Source. Every level therefore exists
 * before fields are assigned or XML is read.
 */
using System.Xml;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC {
    /// <summary>
    /// IPC_3405用データクラス
    /// </summary>
    /// <remarks><para>プレスキャンバンドル１イメージ単位設定通知（XMLSvr→OpCenter）</para></remarks>
    public class IPC_3405 {
        /// <summary>
        /// IPCヘッダ
        /// </summary>
        [XmlElement("IPC_Header")]                      public IPC_Header       	m_FIPC_Header;
        /// <summary>
        /// IPCボディ
        /// </summary>
        [XmlElement("IPC_Body_3405")]                   public IPC_Body_3405    	m_FIPC_Body_3405;
        [XmlAttribute (Namespace = "http://www.w3.org/XML/1998/namespace", AttributeName = "space")]
		public string Space = "preserve";
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public IPC_3405() {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_3405 = new IPC_Body_3405();
        }
    }

    /// <summary>
    /// IPCボディ部定義クラス
    /// </summary>
    /// <remarks><para>プレスキャンバンドル１イメージ単位設定通知（XMLSvr→OpCenter）</para></remarks>
    public class IPC_Body_3405 {
        /* ------ メンバ定義 ------ */
        [XmlElement("TalmevexXMLVersion")]                           public uint                     m_FTalmevexXMLVersion;               // TalmevexXMLVersion;
        [XmlElement("Order_ID")]                                public string                   m_FOrder_ID;
        [XmlElement("Piece_ID")]                                public uint                     m_FPiece_ID;
        /// <summary>
        /// Frame_No, like Piece_ID, is a uint that is written even when unset, so a sender that
        /// never assigns it sends frame 0.
        /// </summary>
        [XmlElement("Frame_No")]                                public uint                     m_FFrame_No;
        [XmlElement("Original_Image_Source")]                   public Original_Image_Source    m_FOriginal_Image_Source;
        [XmlAttribute (Namespace = "http://www.w3.org/XML/1998/namespace", AttributeName = "space")]  
		public string Space = "preserve";
		/* ------ メソッド ------ */
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public IPC_Body_3405() {
			// Without this line the nested field would start null, and XmlSerializer would simply
			// leave its element out of the output.
			m_FOriginal_Image_Source = new Original_Image_Source();
		}
    }
}
