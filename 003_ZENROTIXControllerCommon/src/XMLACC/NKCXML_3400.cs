/*
 * Defines IPC message 3400, whose body describes one order: identifiers, several per-request
 * lists, nested piece, print-channel, customer, price-list, config and PRM data. Every list field
 * uses XmlElement without a wrapper, so each entry becomes a repeated sibling element, and the
 * declaration order of fields sets the order of elements. Constructors at each level create all
 * nested objects and lists, so a sender can fill the tree with Add calls. PRM_Info nests
 * Disable_Gui and ScannerOnly_Info lists in the same way.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC {
	//201706 add start
	/// <summary>
	/// クラスの説明
	/// </summary>
	/// <remarks><para>IPCデータ格納用</para></remarks>
	public class IPC_3400 {
		/// <summary>
		/// ヘッダ
		/// </summary>
		[XmlElement("IPC_Header")]                      public IPC_Header       m_FIPC_Header;
		/// <summary>
		/// ボディ
		/// </summary>
		[XmlElement("IPC_Body_3400")]                   public IPC_Body_3400    m_FIPC_Body_3400;
		[XmlAttribute (Namespace = "http://www.w3.org/XML/1998/namespace", AttributeName = "space")]  
		public string Space = "preserve";
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public IPC_3400() {
			m_FIPC_Header = new IPC_Header();
			m_FIPC_Body_3400 = new IPC_Body_3400();
		}
	}

	/// <summary>
	/// クラスの説明
	/// </summary>
	/// <remarks><para>クラスの詳細</para></remarks>
	public class IPC_Body_3400 {
		[XmlElement("TalmevexXMLVersion")]                   public uint             m_FTalmevexXMLVersion;               // XML定義バージョン
		[XmlElement("Order_ID")]                        public string           m_FOrder_ID;                    // オーダID
		[XmlElement("Order_No_Disp")]                   public string           m_FOrder_No_Disp;               // 注文番号
		/// <summary>
		/// Signed int, unlike most counters here, so negative values can be carried as they are;
		/// when unset it is written as 0.
		/// </summary>
		[XmlElement("Output_InterruptNum")]                   public int           m_FOutput_InterruptNum;               // 出力割込NO
		/// <summary>
		/// The five lists from here to PasLevel are independent: nothing here checks that they have
		/// equal lengths or that index i refers to the same request in each.
		/// </summary>
		[XmlElement("Src_Host_Name")]                   public List<string>     m_VSrc_Host_Name;               // 送信元のホスト名(クライアントのホスト名)

		[XmlElement("Src_Host_Type")]                   public List<uint>     m_VSrc_Host_Type;               // ホスト種別
		[XmlElement("RequestNo")]                       public List<string>     m_VRequestNo;                   // リクエスト番号
		[XmlElement("ReOrder_Count")]                   public List<uint>     m_VReOrder_Count;               // 再オーダカウント
		[XmlElement("PasLevel")]                     public List<int>       m_VPasLevel;                // パス検査レベル
		/// <summary>
		/// Single nested objects: each is written as one element, and on reading, an element
		/// present in the XML replaces the instance the constructor made.
		/// </summary>
		[XmlElement("Piece_Info")]                      public Piece_Info       m_FPiece_Info;                  // 駒数情報
		[XmlElement("PrintCH_Settings")]                public PrintCH_Settings m_FPrintCH_Settings;            // プリント設定CH数
		/// <summary>
		/// Empty lists emit nothing, so a message with no customers has no Customer_Info element
		/// rather than an empty one.
		/// </summary>
		[XmlElement("Customer_Info")]                   public List<Customer_Info> m_VCustomer_Info;            // お客様情報
//201802 価格表対応
		[XmlElement("PriceList_Info")]                  public List<PriceList_Info> m_VPriceList_Info;            // 価格表情報
		
		//[DH JOBNUM_REFUGE Modify Start]-------
		[XmlElement("CONFIGXML")]                   	public CONFIGXML		m_FCONFIGXML;						// CONFIG.XMLに設定された項目のうち,外部データから指定された値
		//[DH JOBNUM_REFUGE Modify End]

		[XmlElement("PRM_Info")]                        public List<PRM_Info>  m_VPRM_Info;                    // PRM設定情報

		[XmlAttribute (Namespace = "http://www.w3.org/XML/1998/namespace", AttributeName = "space")]  
		public string Space = "preserve";
//201802 価格表対応
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public IPC_Body_3400() {
			// Every collection and nested object is allocated here; dropping any of these lines
			// leaves that field null on a new object, so a later Add or member access on it throws
			// NullReferenceException.
			m_VSrc_Host_Name = new List<string>();
			m_VSrc_Host_Type = new List<uint>();
			m_VRequestNo = new List<string>();
			m_VReOrder_Count = new List<uint>();
			m_VPasLevel = new List<int>();
			m_FPiece_Info = new Piece_Info();
			m_FPrintCH_Settings = new PrintCH_Settings();
			m_VCustomer_Info = new List<Customer_Info>();
//201802 価格表対応
			m_VPriceList_Info = new List<PriceList_Info>();	// 価格表情報
			//[DH JOBNUM_REFUGE Modify Start]-------
			m_FCONFIGXML = new CONFIGXML();
			//[DH JOBNUM_REFUGE Modify End]

			m_VPRM_Info = new List<PRM_Info>();
		}
	}
	
	/// <summary>
	/// Groups GUI-disable and scanner-only settings; its constructor creates both lists so items
	/// can be appended at once.
	/// </summary>
	public class PRM_Info {
		/// <summary>
		/// The number of Disable_Gui entries is not checked anywhere in this class; the field's own
		/// note on how many to send is the only guide.
		/// </summary>
		[XmlElement("Disable_Gui")]                     public List<Disable_Gui> m_VDisable_Gui;                    // Disable_Gui用データ(TBIIは2件。単体は1件)
		[XmlElement("ScannerOnly_Info")]                public List<ScannerOnly_Info> m_VScannerOnly_Info;            // ScannerOnly用データ

		[XmlAttribute (Namespace = "http://www.w3.org/XML/1998/namespace", AttributeName = "space")]  
		public string Space = "preserve";

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PRM_Info() {
			m_VDisable_Gui = new List<Disable_Gui>();
			m_VScannerOnly_Info = new List<ScannerOnly_Info>();
		}
	}
	
	/// <summary>
	/// クラスの説明
	/// </summary>
	/// <remarks><para>Disable_Gui用データ</para></remarks>
	public class Disable_Gui {
		/// <summary>
		/// Eleven uint lists, each written as repeated elements under its own name, in this order;
		/// an empty list contributes no element.
		/// </summary>
		[XmlElement("Disable_YMCD")]                    public List<uint>      m_VDisable_YMCD;                    // 濃度調整無効化設定リスト
		[XmlElement("Disable_DSA")]                     public List<uint>      m_VDisable_DSA;                     // DSA無効化設定リスト
		[XmlElement("Disable_Hitokoma")]                public List<uint>      m_VDisable_Hitokoma;                // 飛ばし無効化設定リスト
		[XmlElement("Disable_SizeSel")]                 public List<uint>      m_VDisable_SizeSel;                 // サイズ選択無効化設定リスト
		[XmlElement("Disable_IndexChg")]                public List<uint>      m_VDisable_IndexChg;                // インデックス変更無効化設定リスト
		[XmlElement("Disable_Rept")]                    public List<uint>      m_VDisable_Rept;                    // リプリント無効化設定リスト
		[XmlElement("Disable_Scene")]                   public List<uint>      m_VDisable_Scene;                   // シーン変更無効化設定リスト
		[XmlElement("Disable_AutoAdjChg")]              public List<uint>      m_VDisable_AutoAdjChg;              // 自動補正無効化設定リスト
		[XmlElement("Disable_ColorChg")]                public List<uint>      m_VDisable_ColorChg;                // 色調整無効化設定リスト
		[XmlElement("Disable_Sokko")]                   public List<uint>      m_VDisable_Sokko;                   // 速光無効化設定リスト
		[XmlElement("Disable_TopBottomInfo")]           public List<uint>      m_VDisable_TopBottomInfo;           // 天地情報無効化設定リスト

		[XmlAttribute (Namespace = "http://www.w3.org/XML/1998/namespace", AttributeName = "space")]  
		public string Space = "preserve";

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Disable_Gui() {
			// All eleven lists start empty, so none is null after construction.
			m_VDisable_YMCD = new List<uint>();
			m_VDisable_DSA = new List<uint>();
			m_VDisable_Hitokoma = new List<uint>();
			m_VDisable_SizeSel = new List<uint>();
			m_VDisable_IndexChg = new List<uint>();
			m_VDisable_Rept = new List<uint>();
			m_VDisable_Scene = new List<uint>();
			m_VDisable_AutoAdjChg = new List<uint>();
			m_VDisable_ColorChg = new List<uint>();
			m_VDisable_Sokko = new List<uint>();
			m_VDisable_TopBottomInfo = new List<uint>();
		}
	}
	
	/// <summary>
	/// クラスの説明
	/// </summary>
	/// <remarks><para>ScannerOnly用データ</para></remarks>
	public class ScannerOnly_Info {
		/// <summary>
		/// A lone uint mode value, which is why no constructor is needed; an unset mode serializes
		/// as 0.
		/// </summary>
		[XmlElement("Scan_Mode")]                       public uint            m_FScan_Mode;                       // ScannerOnly指定モード

		[XmlAttribute (Namespace = "http://www.w3.org/XML/1998/namespace", AttributeName = "space")]  
		public string Space = "preserve";
	}
	//201706 add end
}
