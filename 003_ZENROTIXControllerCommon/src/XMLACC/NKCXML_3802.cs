/*
 * Defines IPC message 3802, an envelope of the shared IPC_Header and a body carrying a list of
 * result codes and one uint FilmScan state. The envelope constructor builds the header and body,
 * and the body constructor builds the Result list.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC {
    // 201710 add start
    /// <summary>
	/// IPCデータ格納用
	/// </summary>
	/// <remarks><para>更新処理実行許可問い合わせ結果通知 (NPM→MHP)</para></remarks>
	public class IPC_3802 {
        /// <summary>
        /// ヘッダ
        /// </summary>
        [XmlElement("IPC_Header")]                      public IPC_Header       m_FIPC_Header;
        /// <summary>
        /// ボディ
        /// </summary>
        [XmlElement("IPC_Body_3802")]                   public IPC_Body_3802    m_FIPC_Body_3802;
		[XmlAttribute (Namespace = "http://www.w3.org/XML/1998/namespace", AttributeName = "space")]  
		public string Space = "preserve";
        /// <summary>
		/// コンストラクタ
		/// </summary>
		public IPC_3802() {
			m_FIPC_Header = new IPC_Header();
			m_FIPC_Body_3802 = new IPC_Body_3802();
		}
	}

    /// <summary>
    /// クラスの説明
    /// </summary>
    /// <remarks><para>クラスの詳細</para></remarks>
    public class IPC_Body_3802 {
        [XmlElement("TalmevexXMLVersion")]                   public uint             m_FTalmevexXMLVersion;               // XML定義バージョン
        /// <summary>
        /// Each entry is written as a separate Result element; an empty list emits none, so readers
        /// must allow for zero results.
        /// </summary>
        [XmlElement("Result")]                          public List<uint>       m_VResult;                      // result
        /// <summary>
        /// A uint that is always serialized, so an unset state reads back as 0.
        /// </summary>
        [XmlElement("FilmScan")]                        public uint             m_FFilmScan;                    // ネガイメージセンサの接続状態
        [XmlAttribute (Namespace = "http://www.w3.org/XML/1998/namespace", AttributeName = "space")]  
		public string Space = "preserve";
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public IPC_Body_3802() {
			m_VResult = new List<uint>();
		}
    }
	// 201710 add end
}
