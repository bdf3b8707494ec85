/*
 * Defines IPC message 3805, an envelope of the shared IPC_Header and a body with two uint settings
 * after the XML version. The envelope constructor creates the header and body; the body has no
 * lists or nested objects, so it needs no constructor.
 */
using System.Xml;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC {
    //201710 add start
    /// <summary>
	/// IPCデータ格納用
	/// </summary>
	/// <remarks><para>更新処理実行許可問い合わせ結果通知 (NPM→MHP)</para></remarks>
	public class IPC_3805 {
        /// <summary>
        /// ヘッダ
        /// </summary>
        [XmlElement("IPC_Header")]                      public IPC_Header       m_FIPC_Header;
        /// <summary>
        /// ボディ
        /// </summary>
        [XmlElement("IPC_Body_3805")]                   public IPC_Body_3805    m_FIPC_Body_3805;
		/// <summary>
		/// Marks the root element with xml:space="preserve", which XML applies to all its
		/// descendants.
		/// </summary>
		[XmlAttribute (Namespace = "http://www.w3.org/XML/1998/namespace", AttributeName = "space")]  
		public string Space = "preserve";
        /// <summary>
		/// コンストラクタ
		/// </summary>
		public IPC_3805() {
			m_FIPC_Header = new IPC_Header();
			m_FIPC_Body_3805 = new IPC_Body_3805();
		}
	}

    /// <summary>
    /// クラスの説明
    /// </summary>
    /// <remarks><para>クラスの詳細</para></remarks>
    public class IPC_Body_3805 {
        [XmlElement("TalmevexXMLVersion")]                   public uint             m_FTalmevexXMLVersion;               // XML定義バージョン
        /// <summary>
        /// Both settings are bare uint values written even when unset, as 0; nothing here restricts
        /// them to 0 and 1.
        /// </summary>
        [XmlElement("Support_OnePassSystem")]           public uint             m_FSupport_OnePassSystem;       // ワンパススキャン対応有無
        [XmlElement("CloseDownChecks")]                 public uint             m_FCloseDownChecks;             // クロージャ検査する/しない
        [XmlAttribute (Namespace = "http://www.w3.org/XML/1998/namespace", AttributeName = "space")]  
		public string Space = "preserve";
	}
	// 201710 add end
}
