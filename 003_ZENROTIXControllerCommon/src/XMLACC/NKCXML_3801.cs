/*
 * Defines IPC message 3801, an envelope whose body returns a list of result codes, two uint
 * connection states, a list of intervals and two string lists of version and process names. All
 * four lists are created in the body constructor. They serialize as repeated elements without
 * wrappers, in field order.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC {
	//201710 add start
	/// <summary>
	/// IPCデータ格納用
	/// </summary>
	/// <remarks><para>更新処理実行許可問い合わせ結果通知 (NPM→MHP)</para></remarks>
	public class IPC_3801 {
        /// <summary>
        /// ヘッダ
        /// </summary>
        [XmlElement("IPC_Header")]                      public IPC_Header       m_FIPC_Header;
        /// <summary>
        /// ボディ
        /// </summary>
        [XmlElement("IPC_Body_3801")]                   public IPC_Body_3801    m_FIPC_Body_3801;
		[XmlAttribute (Namespace = "http://www.w3.org/XML/1998/namespace", AttributeName = "space")]  
		public string Space = "preserve";
        /// <summary>
		/// コンストラクタ
		/// </summary>
		public IPC_3801() {
			m_FIPC_Header = new IPC_Header();
			m_FIPC_Body_3801 = new IPC_Body_3801();
		}
	}

    /// <summary>
    /// クラスの説明
    /// </summary>
    /// <remarks><para>クラスの詳細</para></remarks>
    public class IPC_Body_3801 {
        [XmlElement("TalmevexXMLVersion")]                   public uint             m_FTalmevexXMLVersion;               // XML定義バージョン
        /// <summary>
        /// Result is a list, so a reply may carry several codes or none; an empty list writes no
        /// Result element.
        /// </summary>
        [XmlElement("Result")]                          public List<uint>       m_VResult;                      // result
        [XmlElement("FilmDevelop")]                     public uint             m_FFilmDevelop;                 // フィルム現像ユニットの接続状態
        [XmlElement("ControllerConnect")]               public uint             m_FControllerConnect;           // 各種機器状態通知用UDPポートの接続状態
        [XmlElement("Interval")]                        public List<uint>       m_VInterval;                    // ダブルバッファリング時待ち時間
        /// <summary>
        /// VersionName and ProcessName are separate lists; nothing here ties entry i of one to
        /// entry i of the other or checks that their lengths match.
        /// </summary>
        [XmlElement("VersionName")]                     public List<string>     m_VVersionName;                 // ネグマイニバージョン情報
        [XmlElement("ProcessName")]                     public List<string>     m_VProcessName;                 // ネグマイニプロセス名
        [XmlAttribute (Namespace = "http://www.w3.org/XML/1998/namespace", AttributeName = "space")]  
		public string Space = "preserve";
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public IPC_Body_3801() {
			// Lists are created here so deserialization appends into them and senders can call Add
			// without null checks.
			m_VResult = new List<uint>();
			m_VInterval = new List<uint>();
			m_VVersionName = new List<string>();
			m_VProcessName = new List<string>();
		}
    }
	//201710 add end
}
