/*
 * Defines IPC message 3260, an envelope around a body that names a client user and host and lists
 * one OrderStateInfo entry per reported order. Each list item serializes as its own OrderStateInfo
 * element directly inside IPC_Body_3260, with no wrapper element. On reading, the serializer
 * appends items to the list the constructor created.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC {
    /// <summary>
	/// IPCデータ格納用
	/// </summary>
	/// <remarks><para>IPCデータ格納用</para></remarks>
    public class IPC_3260 {
        /// <summary>
        /// ヘッダ
        /// </summary>
        [XmlElement("IPC_Header")]                      public IPC_Header       m_FIPC_Header;
        /// <summary>
        /// ボディ
        /// </summary>
        [XmlElement("IPC_Body_3260")]                   public IPC_Body_3260    m_FIPC_Body_3260;
        [XmlAttribute (Namespace = "http://www.w3.org/XML/1998/namespace", AttributeName = "space")]  
		public string Space = "preserve";
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public IPC_3260() {
			m_FIPC_Header = new IPC_Header();
			m_FIPC_Body_3260 = new IPC_Body_3260();
		}
    }

    /// <summary>
    /// クラスの説明
    /// </summary>
    /// <remarks><para>クラスの詳細</para></remarks>
    public class IPC_Body_3260 {
        [XmlElement("TalmevexXMLVersion")]                   public uint             m_FTalmevexXMLVersion;               // XML定義バージョン
        [XmlElement("Client_User_Name")]                public string           m_FClient_User_Name;            // クライアントユーザ名
        [XmlElement("Client_Host_Name")]                public string           m_FClient_Host_Name;            // クライアントホスト名
        /// <summary>
        /// Count sent beside the list; nothing here keeps it equal to m_VOrderStateInfo.Count, so
        /// whoever fills the list sets this value too.
        /// </summary>
        [XmlElement("OrderNum")]                        public uint             m_FOrderNum;                    // OrderState配列数
        [XmlElement("OrderStateInfo")]                  public List<OrderStateInfo>    m_VOrderStateInfo;              // OrderState
        [XmlAttribute (Namespace = "http://www.w3.org/XML/1998/namespace", AttributeName = "space")]  
		public string Space = "preserve";
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public IPC_Body_3260() {
			// Created up front so senders can call Add without a null check; an empty list writes
			// no OrderStateInfo elements at all.
			m_VOrderStateInfo = new List<OrderStateInfo>();
		}
    }

    /// <summary>
    /// クラスの説明
    /// </summary>
    /// <remarks><para>クラスの詳細</para></remarks>
    public class OrderStateInfo {
        /// <summary>
        /// One order's state: the uint fields are always emitted, while RequestNo and FinishTime
        /// are strings passed through as given, with no time format parsed or checked, and each is
        /// omitted when null.
        /// </summary>
        [XmlElement("InfoNo")]                          public uint             m_FInfoNo;                      // 情報番号
        [XmlElement("RequestNoKind")]                   public uint             m_FRequestNoKind;               // REQUEST_NUM種別
        [XmlElement("RequestNo")]                       public string           m_FRequestNo;                   // 情報番号ごとのRequestNo
        [XmlElement("OrderState")]                      public uint             m_FOrderState;                  // 情報番号ごとのORDER_STATE
        [XmlElement("FinishTime")]                      public string           m_FFinishTime;                  // インポーズ終了時間
        [XmlAttribute (Namespace = "http://www.w3.org/XML/1998/namespace", AttributeName = "space")]  
		public string Space = "preserve";
	}
}
