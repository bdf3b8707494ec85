/*
 * Defines IPC message 3406, an envelope of the shared IPC_Header and a body holding just the XML
 * version and one uint status value. The envelope constructor creates both parts; the body needs
 * no constructor of its own because uint fields already start at 0.
 */
using System.Xml;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC {
    /// <summary>
    /// IPC_3406用データクラス
    /// </summary>
    /// <remarks><para>プレスキャンバンドル１イメージ単位設定通知（XMLSvr→OpCenter）</para></remarks>
    public class IPC_3406 {
        /// <summary>
        /// IPCヘッダ
        /// </summary>
        [XmlElement("IPC_Header")]                      public IPC_Header       m_FIPC_Header;
        /// <summary>
        /// IPCボディ
        /// </summary>
        [XmlElement("IPC_Body_3406")]                   public IPC_Body_3406    m_FIPC_Body_3406;
        [XmlAttribute (Namespace = "http://www.w3.org/XML/1998/namespace", AttributeName = "space")]  
		public string Space = "preserve";
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public IPC_3406() {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_3406 = new IPC_Body_3406();
        }
    }

    /// <summary>
    /// IPCボディ部定義クラス
    /// </summary>
    /// <remarks><para>プレスキャンバンドル１イメージ単位設定通知（XMLSvr→OpCenter）</para></remarks>
    public class IPC_Body_3406 {
        /* ------ メンバ定義 ------ */
        [XmlElement("TalmevexXMLVersion")]                           public uint             m_FTalmevexXMLVersion;               // TalmevexXMLVersion;
        /// <summary>
        /// Status is sent as a bare number with no range check here, and an unassigned field is
        /// serialized as 0.
        /// </summary>
        [XmlElement("AddScanStatus")]                           public uint             m_FAddScanStatus;
        [XmlAttribute (Namespace = "http://www.w3.org/XML/1998/namespace", AttributeName = "space")]  
		public string Space = "preserve";
    }
}
