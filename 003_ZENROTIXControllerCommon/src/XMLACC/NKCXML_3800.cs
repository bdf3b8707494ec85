/*
 * Defines IPC message 3800, an envelope of the shared IPC_Header and a body with one uint option
 * value and a list of uint flags named IsAtLdUnit. Constructors create the header, the body and
 * the list, so a new message is ready to fill and serialize.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC {
    /// <summary>
    /// IPCデータ格納用
    /// </summary>
    /// <remarks><para>更新処理実行許可問い合わせ(KPS_Client→NPM)</para></remarks>
    public class IPC_3800 {
        /// <summary>
        /// ヘッダ
        /// </summary>
        [XmlElement("IPC_Header")]                      public IPC_Header       m_FIPC_Header;
        /// <summary>
        /// ボディ
        /// </summary>
        [XmlElement("IPC_Body_3800")]                   public IPC_Body_3800    m_FIPC_Body_3800;
        [XmlAttribute (Namespace = "http://www.w3.org/XML/1998/namespace", AttributeName = "space")]  
		public string Space = "preserve";
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public IPC_3800() {
			m_FIPC_Header = new IPC_Header();
			m_FIPC_Body_3800 = new IPC_Body_3800();
		}
    }

    /// <summary>
    /// クラスの説明
    /// </summary>
    /// <remarks><para>クラスの詳細</para></remarks>
    public class IPC_Body_3800 {
        [XmlElement("TalmevexXMLVersion")]                   public uint             m_FTalmevexXMLVersion;               // XML定義バージョン
        /// <summary>
        /// Single uint, written as 0 when unset.
        /// </summary>
        [XmlElement("OptT15_S1_2")]                     public uint             m_FOptT15_S1_2;                 // オプションT15システム1.2
        /// <summary>
        /// One IsAtLdUnit element per list entry; the list length is the only count, with no
        /// separate count field.
        /// </summary>
        [XmlElement("IsAtLdUnit")]                      public List<uint> 	    m_VIsAtLdUnit;                  // 各ロードユニットにフィルム残存確認要求
        [XmlAttribute (Namespace = "http://www.w3.org/XML/1998/namespace", AttributeName = "space")]  
		public string Space = "preserve";
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public IPC_Body_3800() {
			m_VIsAtLdUnit = new List<uint>();
		}
    }
}
