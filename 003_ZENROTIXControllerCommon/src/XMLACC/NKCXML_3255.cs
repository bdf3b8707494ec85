/*
 * Defines IPC message 3255, an envelope of the shared IPC_Header plus IPC_Body_3255, whose only
 * payload beyond the XML version is one uint trigger kind. Both parts are created in the envelope
 * constructor, so neither is null before fields are set or a document is read into them.
 */
using System.Xml;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC {
	//201710 add start IO取得トリガー、IO処理結果通知
	/// <summary>
	/// IPCデータ格納用
	/// </summary>
	/// <remarks><para>IPCデータ格納用</para></remarks>
	public class IPC_3255 {
        /// <summary>
        /// ヘッダ
        /// </summary>
        [XmlElement("IPC_Header")]                      public IPC_Header       m_FIPC_Header;
        /// <summary>
        /// ボディ
        /// </summary>
        [XmlElement("IPC_Body_3255")]                   public IPC_Body_3255    m_FIPC_Body_3255;
		[XmlAttribute (Namespace = "http://www.w3.org/XML/1998/namespace", AttributeName = "space")]  
		public string Space = "preserve";
        /// <summary>
		/// コンストラクタ
		/// </summary>
		public IPC_3255() {
			m_FIPC_Header = new IPC_Header();
			m_FIPC_Body_3255 = new IPC_Body_3255();
		}
	}

    /// <summary>
    /// クラスの説明
    /// </summary>
    /// <remarks><para>クラスの詳細</para></remarks>
    public class IPC_Body_3255 {
        [XmlElement("TalmevexXMLVersion")]                   public uint             m_FTalmevexXMLVersion;               // XML定義バージョン
        /// <summary>
        /// Written as a plain number; nothing here limits which trigger values are allowed, and an
        /// unset field goes out as 0.
        /// </summary>
        [XmlElement("Trigger")]                         public uint             m_FTrigger;                     // IO取得トリガー種別
        [XmlAttribute (Namespace = "http://www.w3.org/XML/1998/namespace", AttributeName = "space")]  
		public string Space = "preserve";
	}
	//201710 add end
}
