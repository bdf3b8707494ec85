/*
 * Defines IPC message 3804, an envelope whose body returns a list of result codes plus eighteen
 * uint lists: nine named DailyFilm_ and nine named TotalFilm_, each with a suffix such as
 * 135_12Koma. Every list is created in the body constructor and serializes as repeated elements
 * named after its XmlElement attribute, in the order the fields are declared. The envelope
 * constructor builds the header and body, so new IPC_3804() gives a message whose lists are all
 * empty and ready for Add.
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
	public class IPC_3804 {
        /// <summary>
        /// ヘッダ
        /// </summary>
        [XmlElement("IPC_Header")]                      public IPC_Header       m_FIPC_Header;
        /// <summary>
        /// ボディ
        /// </summary>
        [XmlElement("IPC_Body_3804")]                   public IPC_Body_3804    m_FIPC_Body_3804;
		[XmlAttribute (Namespace = "http://www.w3.org/XML/1998/namespace", AttributeName = "space")]  
		public string Space = "preserve";
        /// <summary>
		/// コンストラクタ
		/// </summary>
		public IPC_3804() {
			m_FIPC_Header = new IPC_Header();
			m_FIPC_Body_3804 = new IPC_Body_3804();
		}
	}

    /// <summary>
    /// クラスの説明
    /// </summary>
    /// <remarks><para>クラスの詳細</para></remarks>
    public class IPC_Body_3804 {
        [XmlElement("TalmevexXMLVersion")]                   public uint             m_FTalmevexXMLVersion;               // XML定義バージョン
        [XmlElement("Result")]                          public List<uint>       m_VResult;                      // result
        /// <summary>
        /// Each list may hold any number of entries, and nothing here keeps the eighteen lists the
        /// same length or defines what position i means across them.
        /// </summary>
        [XmlElement("DailyFilm_135_12Koma")]            public List<uint>       m_VDailyFilm_135_12Koma;        // 135_DFの推定倉庫枚数（12駒）
        [XmlElement("DailyFilm_135_18Koma")]            public List<uint>       m_VDailyFilm_135_18Koma;        // 135_DFの推定倉庫枚数（18駒）
        [XmlElement("DailyFilm_135_24Koma")]            public List<uint>       m_VDailyFilm_135_24Koma;        // 135_DFの推定倉庫枚数（24駒）
        [XmlElement("DailyFilm_135_36Koma")]            public List<uint>       m_VDailyFilm_135_36Koma;        // 135_DFの推定倉庫枚数（36駒）
        /// <summary>
        /// Element names are fixed strings, so renaming a field leaves the XML unchanged, but
        /// editing an XmlElement name changes the element that readers must match.
        /// </summary>
        [XmlElement("DailyFilm_240_15Koma")]            public List<uint>       m_VDailyFilm_240_15Koma;        // 240_DFの推定倉庫枚数（15駒）
        [XmlElement("DailyFilm_240_25Koma")]            public List<uint>       m_VDailyFilm_240_25Koma;        // 240_DFの推定倉庫枚数（25駒）
        [XmlElement("DailyFilm_240_40Koma")]            public List<uint>       m_VDailyFilm_240_40Koma;        // 240_DFの推定倉庫枚数（40駒）
        [XmlElement("DailyFilm_110_12Koma")]            public List<uint>       m_VDailyFilm_110_12Koma;        // 110_DFの推定倉庫枚数（12駒）
        [XmlElement("DailyFilm_110_24Koma")]            public List<uint>       m_VDailyFilm_110_24Koma;        // 110_DFの推定倉庫枚数（24駒）
        /// <summary>
        /// The TotalFilm fields repeat the DailyFilm suffixes in the same order; a suffix added to
        /// one group has no counterpart in the other unless it is declared there too.
        /// </summary>
        [XmlElement("TotalFilm_135_12Koma")]            public List<uint>       m_VTotalFilm_135_12Koma;        // 135_FILMの推定倉庫枚数（12駒）
        [XmlElement("TotalFilm_135_18Koma")]            public List<uint>       m_VTotalFilm_135_18Koma;        // 135_FILMの推定倉庫枚数（18駒）
        [XmlElement("TotalFilm_135_24Koma")]            public List<uint>       m_VTotalFilm_135_24Koma;        // 135_FILMの推定倉庫枚数（24駒）
        [XmlElement("TotalFilm_135_36Koma")]            public List<uint>       m_VTotalFilm_135_36Koma;        // 135_FILMの推定倉庫枚数（36駒）
        [XmlElement("TotalFilm_240_15Koma")]            public List<uint>       m_VTotalFilm_240_15Koma;        // 240_FILMの推定倉庫枚数（15駒）
        [XmlElement("TotalFilm_240_25Koma")]            public List<uint>       m_VTotalFilm_240_25Koma;        // 240_FILMの推定倉庫枚数（25駒）
        [XmlElement("TotalFilm_240_40Koma")]            public List<uint>       m_VTotalFilm_240_40Koma;        // 240_FILMの推定倉庫枚数（40駒）
        [XmlElement("TotalFilm_110_12Koma")]            public List<uint>       m_VTotalFilm_110_12Koma;        // 110_FILMの推定倉庫枚数（12駒）
        [XmlElement("TotalFilm_110_24Koma")]            public List<uint>       m_VTotalFilm_110_24Koma;        // 110_FILMの推定倉庫枚数（24駒）
        /// <summary>
        /// xml:space="preserve" applies to this body element and everything inside it.
        /// </summary>
        [XmlAttribute (Namespace = "http://www.w3.org/XML/1998/namespace", AttributeName = "space")]  
		public string Space = "preserve";
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public IPC_Body_3804() {
			// Nineteen lists are created here, Result plus the eighteen count lists; a list field
			// left out of this constructor stays null on a new object, so calling Add on it would
			// throw NullReferenceException.
			m_VResult = new List<uint>();
			m_VDailyFilm_135_12Koma = new List<uint>();
			m_VDailyFilm_135_18Koma = new List<uint>();
			m_VDailyFilm_135_24Koma = new List<uint>();
			m_VDailyFilm_135_36Koma = new List<uint>();
			m_VDailyFilm_240_15Koma = new List<uint>();
			m_VDailyFilm_240_25Koma = new List<uint>();
			m_VDailyFilm_240_40Koma = new List<uint>();
			m_VDailyFilm_110_12Koma = new List<uint>();
			m_VDailyFilm_110_24Koma = new List<uint>();
			m_VTotalFilm_135_12Koma = new List<uint>();
			m_VTotalFilm_135_18Koma = new List<uint>();
			m_VTotalFilm_135_24Koma = new List<uint>();
			m_VTotalFilm_135_36Koma = new List<uint>();
			m_VTotalFilm_240_15Koma = new List<uint>();
			m_VTotalFilm_240_25Koma = new List<uint>();
			m_VTotalFilm_240_40Koma = new List<uint>();
			m_VTotalFilm_110_12Koma = new List<uint>();
			m_VTotalFilm_110_24Koma = new List<uint>();
		}
	}

	// 201710 add end
}
