/*
 * Defines IPC message 3254 as an XmlSerializer envelope, IPC_3254, holding the shared IPC_Header
 * and an IPC_Body_3254 that carries two print counts beside the XML version. The envelope's
 * constructor builds both parts, so a caller can fill header and body fields straight away.
 * Reading a document that lacks either element still leaves that part as the default instance the
 * constructor made.
 */
using System.Xml;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC {
	//201709 add start PCプリント終了枚数表示
	/// <summary>
	/// IPCデータ格納用
	/// </summary>
	/// <remarks><para>IPCデータ格納用</para></remarks>
	public class IPC_3254 {
        /// <summary>
        /// ヘッダ
        /// </summary>
        [XmlElement("IPC_Header")]                      public IPC_Header       m_FIPC_Header;
        /// <summary>
        /// ボディ
        /// </summary>
        [XmlElement("IPC_Body_3254")]                   public IPC_Body_3254    m_FIPC_Body_3254;
		/// <summary>
		/// xml:space="preserve" goes on the root element and, by XML rules, covers the whitespace
		/// of all nested text.
		/// </summary>
		[XmlAttribute (Namespace = "http://www.w3.org/XML/1998/namespace", AttributeName = "space")]  
		public string Space = "preserve";
        /// <summary>
		/// コンストラクタ
		/// </summary>
		public IPC_3254() {
			m_FIPC_Header = new IPC_Header();
			m_FIPC_Body_3254 = new IPC_Body_3254();
		}
	}

    /// <summary>
    /// クラスの説明
    /// </summary>
    /// <remarks><para>クラスの詳細</para></remarks>
    public class IPC_Body_3254 {
        [XmlElement("TalmevexXMLVersion")]                   public uint             m_FTalmevexXMLVersion;               // XML定義バージョン
        [XmlElement("Total_Print_Num")]                 public uint             m_FTotal_Print_Num;             // 累計のプリント枚数
        [XmlElement("Printed_Num")]                     public uint             m_FPrinted_Num;                 // 印刷終了枚数
        [XmlAttribute (Namespace = "http://www.w3.org/XML/1998/namespace", AttributeName = "space")]  
		public string Space = "preserve";
	}
	//201709 add end
}
