/*
 * Defines the object tree that System.Xml.Serialization maps to and from the system data settings
 * XML. System_Data_Setting is the root, Operator_Selections nests one class per feature, and
 * colour, logo, sheet-info and custom-profile entries sit below those. Each class maps its public
 * fields to child elements through XmlElement and writes its own xml:space attribute. Fields
 * prefixed m_F hold one element, and m_V fields are lists whose items become repeated sibling
 * elements with no wrapper element. Each constructor allocates every child object and list its
 * class declares, so a tree built in code serializes in full and one read from XML keeps non-null
 * members where elements are missing.
 */
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;


namespace ZENROTIX.Controller.Common.XMLACC
{
	///「システムデータ設定」構造クラス
	public class System_Data_Setting
	{
		///「運用上の選択」クラス
		[XmlElement("Operator_Selections")]
		public Operator_Selections			m_FOperator_Selections;

		///「IXデータ設定」クラス
		[XmlElement("IX_Data_Settings")]
		public IX_Data_Settings				m_FIX_Data_Settings;

		///「リード＆ライトデータ」クラス
		[XmlElement("Reading_and_Writing_Data")]
		public Reading_and_Writing_Data		m_FReading_and_Writing_Data;

		///「データ初期化」クラス
		[XmlElement("Data_Initialization")]
		public Data_Initialization			m_FData_Initialization;

		/// <summary>
		/// Written as xml:space="preserve", which marks whitespace in this element's content as
		/// significant; there is no XmlRoot attribute, so as the serializer's root this element
		/// takes the class name System_Data_Setting.
		/// </summary>
		[XmlAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string						Space = "preserve";

		///コンストラクタ
		public System_Data_Setting()
		{
			// Creating all four sections here means a new System_Data_Setting writes every section
			// element with default values, and one read from XML lacking a section still holds an
			// empty object rather than null.
			m_FOperator_Selections = new Operator_Selections();
			m_FIX_Data_Settings = new IX_Data_Settings();
			m_FReading_and_Writing_Data = new Reading_and_Writing_Data();
			m_FData_Initialization = new Data_Initialization();
		}
	}

	///「運用上の選択」クラス
	public class Operator_Selections
	{
		///「入力操作」メンバ
		[XmlElement("Input_Operation")]
		public Input_Operation		m_FInput_Operation;

		///「表示操作」メンバ
		[XmlElement("Display_Operation")]
		public Display_Operation	m_FDisplay_Operation;

		///「付加」メンバ
		[XmlElement("Additional")]
		public List<Additional>	m_VAdditional;

		///「フロントプリント」メンバ
		[XmlElement("Front_Print")]
		public Front_Print			m_FFront_Print;

		///「インデックスプリント」メンバ
		[XmlElement("Index_Print")]
		public Index_Print			m_FIndex_Print;

		///「コンタクトプリント」メンバ
		[XmlElement("Contact_Print")]
		public List<Contact_Print>	m_VContact_Print;

		///「枚数票プリント」メンバ
		[XmlElement("Pricing_Sheet_Print")]
		public List<Pricing_Sheet_Print>	m_VPricing_Sheet_Print;

		///「T15_S1_II」メンバ
		[XmlElement("T15_S1_II")]
		public List<T15_S1_II>		m_VT15_S1_II;

		///「オーダー管理」メンバ
		[XmlElement("Order_Control")]
		public Order_Control		m_FOrder_Control;

		///「プレビュー」メンバ
		[XmlElement("Preview")]
		public Preview				m_FPreview;

		///「CVP設定」メンバ
		[XmlElement("CVP_Setting")]
		public List<CVP_Setting>	m_VCVP_Setting;

		///「Picture Car. Plus」メンバ
		[XmlElement("Picture_Care_Plus")]
		public List<Picture_Care_Plus>	m_VPicture_Care_Plus;

		///「ラベルプリンタ設定」メンバ
		[XmlElement("Label_Printer_Settings")]
		public List<Label_Printer_Settings>	m_VLabel_Printer_Settings;

		/// <summary>
		/// Every class in this tree declares its own Space field, so the xml:space attribute
		/// appears on each nested element, not once per document; setting Space to null drops the
		/// attribute for that element only.
		/// </summary>
		[XmlAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string				Space = "preserve";

		///コンストラクタ
		public Operator_Selections()
		{
			// Single sections are created so callers can reach a value such as
			// m_FInput_Operation.m_FAuto_Order without a null check.
			m_FInput_Operation = new Input_Operation();
			m_FDisplay_Operation = new Display_Operation();
			// With XmlElement on a List, each Additional element in the XML becomes one item, and
			// an empty list writes no Additional element at all.
			m_VAdditional = new List<Additional>();
			m_FFront_Print = new Front_Print();
			m_FIndex_Print = new Index_Print();
			// Contact_Print, Pricing_Sheet_Print and T15_S1_II follow the same list pattern, so
			// reading the first entry needs a Count check, because index 0 on an empty list throws
			// ArgumentOutOfRangeException.
			m_VContact_Print = new List<Contact_Print>();
			m_VPricing_Sheet_Print = new List<Pricing_Sheet_Print>();
			m_VT15_S1_II = new List<T15_S1_II>();
			m_FOrder_Control = new Order_Control();
			m_FPreview = new Preview();
			// The last three sections are lists as well; while they stay empty, their elements are
			// absent from the written XML.
			m_VCVP_Setting = new List<CVP_Setting>();
			m_VPicture_Care_Plus = new List<Picture_Care_Plus>();
			m_VLabel_Printer_Settings = new List<Label_Printer_Settings>();
		}
	}

	///「入力操作」クラス
	public class Input_Operation
	{
		///「オートオーダー」メンバ
		[XmlElement("Auto_Order")]
		public uint					m_FAuto_Order;

		///「リピート時オートオーダー」メンバ
		[XmlElement("Rep_Auto_Order")]
		public uint					m_FRep_Auto_Order;

		///「入力メディア判別」メンバ
		[XmlElement("Input_Media_Judge")]
		public uint					m_FInput_Media_Judge;

		///「ＡＮＭ・ＣＭＣインデックス印画の駒数」メンバ
		[XmlElement("AnmKomasuu")]
		public uint					m_FAnmKomasuu;

		///「PieceKoma135」メンバ
		[XmlElement("PieceKoma135")]
		public uint					m_FPieceKoma135;

		///「PieceKoma240」メンバ
		[XmlElement("PieceKoma240")]
		public uint					m_FPieceKoma240;

		///「駒数指定」メンバ
		[XmlElement("MaisuSitei")]
		public uint					m_FMaisuSitei;

		///「未現像フィルム等の読み取り方法」メンバ
		[XmlElement("RawMedia_Reading_method")]
		public List<uint>			m_VRawMedia_Reading_method;

		///「判定画面表示スイッチ」メンバ
		[XmlElement("ShowJudgeSW")]
		public List<uint>			m_VShowJudgeSW;

		///「ネットオーダーの入力操作」メンバ
		[XmlElement("NetOrder_Operation")]
		public List<uint>			m_VNetOrder_Operation;

		///「ネットフォルダの入力操作プリント枚数スイッチ」メンバ
		[XmlElement("NetFolder_Operation_PrintCountsSW")]
		public List<uint>			m_VNetFolder_Operation_PrintCountsSW;

		///「ネットフォルダの入力操作プリント枚数」メンバ
		[XmlElement("NetFolder_Operation_PrintCounts")]
		public List<uint>			m_VNetFolder_Operation_PrintCounts;

		/// <summary>
		/// Apart from the lists, this class has only uint elements; text that is negative or not a
		/// number in any of them makes XmlSerializer.Deserialize throw InvalidOperationException.
		/// </summary>
		[XmlAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string				Space = "preserve";

		///コンストラクタ
		public Input_Operation()
		{
			// The uint fields need no setup and start at 0, so only the five lists are created.
			// For example, m_VShowJudgeSW holding {1, 0} writes two ShowJudgeSW elements in that
			// order.
			m_VRawMedia_Reading_method = new List<uint>();
			m_VShowJudgeSW = new List<uint>();
			m_VNetOrder_Operation = new List<uint>();
			m_VNetFolder_Operation_PrintCountsSW = new List<uint>();
			m_VNetFolder_Operation_PrintCounts = new List<uint>();
		}
	}

	///「表示操作」クラス
	public class Display_Operation
	{
		///「ブザーボリューム」メンバ
		[XmlElement("Buzzer_Volume")]
		public uint					m_FBuzzer_Volume;

		///「キーブザー」メンバ
		[XmlElement("Key_Buzzer")]
		public uint					m_FKey_Buzzer;

		///「ブザーパターン」メンバ
		[XmlElement("Buzzer_Pattern")]
		public uint					m_FBuzzer_Pattern;

		///「DOM受信をするか」メンバ
		[XmlElement("IsReceive_DOM")]
		public uint					m_FIsReceive_DOM;

		///「検索・発注（EZ発注）をするか」メンバ
		[XmlElement("IsEZOrder")]
		public uint					m_FIsEZOrder;

		///「EZ発注モード選択」メンバ
		[XmlElement("EZOrderModeSelect")]
		public uint					m_FEZOrderModeSelect;

		///「仕上がり状態表示の選択」メンバ
		[XmlElement("ShowAdjustAttention")]
		public List<uint>			m_VShowAdjustAttention;

		/// <summary>
		/// A uint element is always written, so a new Display_Operation serializes its buzzer and
		/// order fields as 0.
		/// </summary>
		[XmlAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string				Space = "preserve";

		///コンストラクタ
		public Display_Operation()
		{
			// ShowAdjustAttention is the class's only list, so it is the only allocation needed to
			// keep every member non-null.
			m_VShowAdjustAttention = new List<uint>();
		}
	}

	///「付加」クラス
	public class Additional
	{
		///「Pu_Del」メンバ
		[XmlElement("Pu_Del")]
		public uint					m_FPu_Del;

		///「ソーター数設定」メンバ
		[XmlElement("SorterNumSetting")]
		public List<uint>			m_VSorterNumSetting;

		///「ネットオーダー各駒分割」メンバ
		[XmlElement("NetOrder_Each_Koma_Sort")]
		public List<uint>			m_VNetOrder_Each_Koma_Sort;

		/// <summary>
		/// One Additional item holds one Pu_Del value but may hold several sorter and sort values,
		/// each written as its own repeated element.
		/// </summary>
		[XmlAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string				Space = "preserve";

		///コンストラクタ
		public Additional()
		{
			// Both lists start empty, so an Additional item read without these elements reports
			// Count 0 instead of null.
			m_VSorterNumSetting = new List<uint>();
			m_VNetOrder_Each_Koma_Sort = new List<uint>();
		}
	}

	///「フロントプリント」クラス
	public class Front_Print
	{
		/// <summary>
		/// Side of the frame's FrontPrintSW (Gui_Info): 0 none, 1 right, 2 left, 3 centre.
		/// </summary>
		public enum CFRONT_INFORMATION_LEFT_RIGHT : uint
		{
			/// <summary>
			/// Only sides 1 and 2 are named here; casting a stored 0 or 3 to this enum gives a
			/// valid but unnamed value.
			/// </summary>
			RIGHT_SIDE = 1,
			LEFT_SIDE = 2,
		}

		/// <summary>
		/// InjiSitei value that prints without the APS magnetic front-print switch; it follows the
		/// date and time designations 0 to 3.
		/// </summary>
		public enum INJI_SITEI : uint
		{
			/// <summary>
			/// This is the enum's only member. m_FInjiSitei is a uint, so a test against it needs a
			/// cast, e.g. (uint)INJI_SITEI.FIT_SUBJECT_TYPE, which equals 4.
			/// </summary>
			FIT_SUBJECT_TYPE = 4,
		}

		///「内容」メンバ
		[XmlElement("FrontPrint_Item")]
		public uint					m_FFrontPrint_Item;

		///「印字指定」メンバ
		[XmlElement("InjiSitei")]
		public uint					m_FInjiSitei;

		///「DPOF情報のメディア印字に対する内容」メンバ
		[XmlElement("FrontPrint_DPOF_Item_Media")]
		public uint					m_FFrontPrint_DPOF_Item_Media;

		///「Exif情報のメディア印字に対する内容」メンバ
		[XmlElement("FrontPrint_Exif_Item_Media")]
		public uint					m_FFrontPrint_Exif_Item_Media;

		///「 字色」メンバ
		[XmlElement("FrontPrint_Color")]
		public FrontPrint_Color		m_FFrontPrint_Color;

		///「サイズ」メンバ
		[XmlElement("FrontPrint_Size")]
		public uint					m_FFrontPrint_Size;

		///「縁取り色」メンバ
		[XmlElement("FrontPrint_Edge_Color")]
		public FrontPrint_Edge_Color	m_FFrontPrint_Edge_Color;

		///「背景色」メンバ
		[XmlElement("FrontPrint_Back_Color")]
		public uint					m_FFrontPrint_Back_Color;

		///「フォント設定」メンバ
		[XmlElement("Font_Setting")]
		public List<string>			m_VFont_Setting;

		/// <summary>
		/// The background colour is one uint, while the text and edge colours are RGB objects, so
		/// the three colours are stored in two different shapes.
		/// </summary>
		[XmlAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string				Space = "preserve";

		///コンストラクタ
		public Front_Print()
		{
			// The text and edge colour classes have the same Red/Green/Blue layout. Their XML
			// names come from the XmlElement strings on these fields and not from the class names,
			// so renaming either class leaves the file format unchanged.
			m_FFrontPrint_Color = new FrontPrint_Color();
			m_FFrontPrint_Edge_Color = new FrontPrint_Edge_Color();
			// Font_Setting holds zero or more string entries, one element per entry.
			m_VFont_Setting = new List<string>();
		}
	}

	/// <summary>
	/// Holds the RGB components of the front-print text colour. Each is a uint with no range check
	/// here, so a value such as 300 is read and written unchanged.
	/// </summary>
	public class FrontPrint_Color
	{
		///「Red」メンバ
		[XmlElement("Red")]
		public uint					m_FRed;

		///「Green」メンバ
		[XmlElement("Green")]
		public uint					m_FGreen;

		///「Blue」メンバ
		[XmlElement("Blue")]
		public uint					m_FBlue;

		/// <summary>
		/// The empty constructor leaves all three components at 0.
		/// </summary>
		[XmlAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string				Space = "preserve";

		///コンストラクタ
		public FrontPrint_Color()
		{
		}
	}

	/// <summary>
	/// Has the same shape as FrontPrint_Color but is a separate type, so moving a colour between
	/// the two means copying each component.
	/// </summary>
	public class FrontPrint_Edge_Color
	{
		///「Red」メンバ
		[XmlElement("Red")]
		public uint					m_FRed;

		///「Green」メンバ
		[XmlElement("Green")]
		public uint					m_FGreen;

		///「Blue」メンバ
		[XmlElement("Blue")]
		public uint					m_FBlue;

		/// <summary>
		/// The components start at 0, as in the other colour classes.
		/// </summary>
		[XmlAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string				Space = "preserve";

		///コンストラクタ
		public FrontPrint_Edge_Color()
		{
		}
	}

	///「インデックスプリント」クラス
	public class Index_Print
	{
		///「ロゴデータの使用」メンバ
		[XmlElement("Use_LogoData")]
		public List<uint>			m_VUse_LogoData;

		///「ロゴデータ」メンバ
		[XmlElement("LogoData")]
		public List<LogoData>	m_VLogoData;

		///「IDP駒数保持」メンバ
		[XmlElement("IDP_Maisuu_Hold")]
		public uint					m_FIDP_Maisuu_Hold;

		///「オーダーID印字」メンバ
		[XmlElement("OrderID_SW")]
		public uint					m_FOrderID_SW;

		///「EzLabインデックスフォーマット選択」メンバ
		[XmlElement("Ez_Lab_Index")]
		public uint					m_FEz_Lab_Index;

		///「高品質画像使用スイッチ」メンバ
		[XmlElement("HighQualitySW")]
		public List<uint>			m_VHighQualitySW;

		///「フィッティング実施スイッチ」メンバ
		[XmlElement("FittingSW")]
		public List<uint>			m_VFittingSW;

		///「135サイズIDPの設定」メンバ
		[XmlElement("Index_Settings")]
		public Index_Settings		m_FIndex_Settings;

		///「240サイズIDPの設定」メンバ
		[XmlElement("Index_Settings_240")]
		public Index_Settings_240	m_FIndex_Settings_240;

		/// <summary>
		/// The switch lists here start empty, while the scalar uint settings start at 0; this
		/// difference shows up as absent elements against elements written as 0.
		/// </summary>
		[XmlAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string				Space = "preserve";

		///コンストラクタ
		public Index_Print()
		{
			// Both size-specific settings objects are created up front, so each serializes even
			// when no code has touched it.
			m_VUse_LogoData = new List<uint>();
			// Each LogoData item in turn carries its own set of lists.
			m_VLogoData = new List<LogoData>();
			m_VHighQualitySW = new List<uint>();
			m_VFittingSW = new List<uint>();
			m_FIndex_Settings = new Index_Settings();
			m_FIndex_Settings_240 = new Index_Settings_240();
		}
	}

	/// <summary>
	/// Holds four lists for each logo entry. Nothing here ties their lengths together, so code that
	/// pairs m_VIndex_No[i] with m_VIndex_Filename[i] must check each list's Count.
	/// </summary>
	public class LogoData
	{
		///「No」メンバ
		[XmlElement("Index_No")]
		public List<uint>			m_VIndex_No;

		///「ファイル名」メンバ
		[XmlElement("Index_Filename")]
		public List<string>		m_VIndex_Filename;

		///「セットワーク状態」メンバ
		[XmlElement("Index_SetState")]
		public List<uint>			m_VIndex_SetState;

		///「オリジナルファイル名」メンバ
		[XmlElement("Index_Originalname")]
		public List<string>		m_VIndex_Originalname;

		/// <summary>
		/// Marks whitespace in file names and other text under this element as significant.
		/// </summary>
		[XmlAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string				Space = "preserve";

		///コンストラクタ
		public LogoData()
		{
			// All four lists start empty, so a LogoData read without any Index_* elements has
			// Count 0 in each.
			m_VIndex_No = new List<uint>();
			m_VIndex_Filename = new List<string>();
			m_VIndex_SetState = new List<uint>();
			m_VIndex_Originalname = new List<string>();
		}
	}

	/// <summary>
	/// Every value is a scalar uint except the nested background colour object.
	/// </summary>
	public class Index_Settings
	{
		///「フォーマット」メンバ
		[XmlElement("Format")]
		public uint					m_FFormat;

		///「オーダーNO+日付/日付+オーダーNO」メンバ
		[XmlElement("OrderNo_Date")]
		public uint					m_FOrderNo_Date;

		///「日付指定（未コメント）」メンバ
		[XmlElement("Date_Sel")]
		public uint					m_FDate_Sel;

		///「最小コマ数」メンバ
		[XmlElement("Minimum_Koma")]
		public uint					m_FMinimum_Koma;

		///「最小コマ数の駒数」メンバ
		[XmlElement("Minimum_Koma_Count")]
		public uint					m_FMinimum_Koma_Count;

		///「コマ番号指定」メンバ
		[XmlElement("KomaNo_Sort")]
		public uint					m_FKomaNo_Sort;

		///「フィルム番号IDP印字」メンバ
		[XmlElement("Pass_Koma_Print")]
		public uint					m_FPass_Koma_Print;

		///「背景色」メンバ
		[XmlElement("Index_Background_Color")]
		public Index_Background_Color	m_FIndex_Background_Color;

		/// <summary>
		/// The same xml:space marker used throughout the tree.
		/// </summary>
		[XmlAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string				Space = "preserve";

		///コンストラクタ
		public Index_Settings()
		{
			// Allocated so an Index_Settings built in code writes an Index_Background_Color
			// element with Red, Green and Blue all 0.
			m_FIndex_Background_Color = new Index_Background_Color();
		}
	}

	/// <summary>
	/// Has the same RGB layout as the front-print colours, with its own type and its own element
	/// name.
	/// </summary>
	public class Index_Background_Color
	{
		///「Red」メンバ
		[XmlElement("Red")]
		public uint					m_FRed;

		///「Green」メンバ
		[XmlElement("Green")]
		public uint					m_FGreen;

		///「Blue」メンバ
		[XmlElement("Blue")]
		public uint					m_FBlue;

		/// <summary>
		/// As with the other colour classes, all components default to 0.
		/// </summary>
		[XmlAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string				Space = "preserve";

		///コンストラクタ
		public Index_Background_Color()
		{
		}
	}

	/// <summary>
	/// Both this class and Index_Settings declare a Format element. That causes no clash, because
	/// element names need to be unique only within one parent.
	/// </summary>
	public class Index_Settings_240
	{
		///「フォーマット」メンバ
		[XmlElement("Format")]
		public uint					m_FFormat;

		///「タイトルプリント」メンバ
		[XmlElement("Title_Print")]
		public uint					m_FTitle_Print;

		///「日付」メンバ
		[XmlElement("Date")]
		public uint					m_FDate;

		///「背景色」メンバ
		[XmlElement("Index_Background_Color_240")]
		public Index_Background_Color_240	m_FIndex_Background_Color_240;

		///「カウントの印字タイミング」メンバ
		[XmlElement("PrintType_Count")]
		public uint					m_FPrintType_Count;

		///「コマ枠の選択」メンバ
		[XmlElement("PrintType_Frame")]
		public uint					m_FPrintType_Frame;

		///「コマ位置の選択」メンバ
		[XmlElement("PrintType_Position")]
		public uint					m_FPrintType_Position;

		/// <summary>
		/// The same xml:space marker used throughout the tree.
		/// </summary>
		[XmlAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string				Space = "preserve";

		///コンストラクタ
		public Index_Settings_240()
		{
			// Allocating the nested colour keeps m_FIndex_Background_Color_240 non-null whether or
			// not the XML contains it.
			m_FIndex_Background_Color_240 = new Index_Background_Color_240();
		}
	}

	/// <summary>
	/// A separate colour type for the 240 settings; its XML name comes from the field's XmlElement.
	/// </summary>
	public class Index_Background_Color_240
	{
		///「Red」メンバ
		[XmlElement("Red")]
		public uint					m_FRed;

		///「Green」メンバ
		[XmlElement("Green")]
		public uint					m_FGreen;

		///「Blue」メンバ
		[XmlElement("Blue")]
		public uint					m_FBlue;

		/// <summary>
		/// The components start at 0.
		/// </summary>
		[XmlAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string				Space = "preserve";

		///コンストラクタ
		public Index_Background_Color_240()
		{
		}
	}

	///「コンタクトプリント」クラス
	public class Contact_Print
	{
		///「フレーム」メンバ
		[XmlElement("BetaIDP_Frame")]
		public uint					m_FBetaIDP_Frame;

		///「フリーフレーム」メンバ
		[XmlElement("BetaIDP_FreeFrame")]
		public List<string>		m_VBetaIDP_FreeFrame;

		///「背景色」メンバ
		[XmlElement("Beta_Background_Color")]
		public Beta_Background_Color	m_FBeta_Background_Color;

		///「連駒指定」メンバ
		[XmlElement("BetaIDPSunukeKoma")]
		public uint					m_FBetaIDPSunukeKoma;

		///「責分切り」メンバ
		[XmlElement("BetaIDPPieceSW")]
		public uint					m_FBetaIDPPieceSW;

		///「行間」メンバ
		[XmlElement("BetaIDPGyoukan")]
		public int					m_FBetaIDPGyoukan;

		/// <summary>
		/// m_FBetaIDPGyoukan is the only signed int in this tree, so a value such as -2 reads and
		/// writes as given, while the same text in any uint field fails deserialization.
		/// </summary>
		[XmlAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string				Space = "preserve";

		///コンストラクタ
		public Contact_Print()
		{
			// The free-frame list starts empty and the background colour starts as an RGB object
			// with all components 0.
			m_VBetaIDP_FreeFrame = new List<string>();
			m_FBeta_Background_Color = new Beta_Background_Color();
		}
	}

	/// <summary>
	/// The RGB colour used by Contact_Print; it has the same layout as the other colour types.
	/// </summary>
	public class Beta_Background_Color
	{
		///「Red」メンバ
		[XmlElement("Red")]
		public uint					m_FRed;

		///「Green」メンバ
		[XmlElement("Green")]
		public uint					m_FGreen;

		///「Blue」メンバ
		[XmlElement("Blue")]
		public uint					m_FBlue;

		/// <summary>
		/// The components start at 0.
		/// </summary>
		[XmlAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string				Space = "preserve";

		///コンストラクタ
		public Beta_Background_Color()
		{
		}
	}

	///「枚数票プリント」クラス
	public class Pricing_Sheet_Print
	{
		///「発行処理」メンバ
		[XmlElement("IssueProcessing")]
		public List<uint>	m_VIssueProcessing;

		///「背景色」メンバ
		[XmlElement("PU_Print_Background_Color")]
		public PU_Print_Background_Color	
					m_FPU_Print_Background_Color;

		///「枚数」メンバ
		[XmlElement("Counts")]
		public uint	m_FCounts;

		///「フィッティング」メンバ
		[XmlElement("Fitting")]
		public uint	m_FFitting;

		///「確認印字No.」メンバ
		[XmlElement("Sheet_Info_No")]
		public uint	m_FSheet_Info_No;

		///「枚数票情報」メンバ
		[XmlElement("Pricing_Sheet_Info")]
		public List<Pricing_Sheet_Info>	
					m_VPricing_Sheet_Info;

		///「見出し」メンバ
		[XmlElement("Caption")]
		public List<string>	m_VCaption;

		///「自由印字番号１」メンバ
		[XmlElement("FreePrintNum1")]
		public List<string>	m_VFreePrintNum1;

		///「自由印字番号２」メンバ
		[XmlElement("FreePrintNum2")]
		public List<string>	m_VFreePrintNum2;

		///「自由印字番号３」メンバ
		[XmlElement("FreePrintNum3")]
		public List<string>	m_VFreePrintNum3;

		///「使用帳票」メンバ
		[XmlElement("UseCH")]
		public List<uint>	m_VUseCH;

		/// <summary>
		/// This class mixes single uints with string and uint lists, and each list serializes as
		/// its own run of repeated elements.
		/// </summary>
		[XmlAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string		Space = "preserve";

		///コンストラクタ
		public Pricing_Sheet_Print()
		{
			// Every list in the class is created here, so code may call Add on any of them
			// straight after construction.
			m_VIssueProcessing = new List<uint>();
			m_FPU_Print_Background_Color =
					new PU_Print_Background_Color();
			// Each Pricing_Sheet_Info item holds its own shop name and telephone lists.
			m_VPricing_Sheet_Info = 
					new List<Pricing_Sheet_Info>();
			m_VCaption = new List<string>();
			// The three free-print number lists are independent; for example, two FreePrintNum1
			// elements and none of the others give Counts of 2, 0 and 0.
			m_VFreePrintNum1 = new List<string>();
			m_VFreePrintNum2 = new List<string>();
			m_VFreePrintNum3 = new List<string>();
			m_VUseCH = new List<uint>();
		}
	}

	/// <summary>
	/// The RGB background colour used by Pricing_Sheet_Print.
	/// </summary>
	public class PU_Print_Background_Color
	{
		///「Red」メンバ
		[XmlElement("Red")]
		public uint			m_FRed;

		///「Green」メンバ
		[XmlElement("Green")]
		public uint			m_FGreen;

		///「Blue」メンバ
		[XmlElement("Blue")]
		public uint			m_FBlue;

		/// <summary>
		/// The components start at 0.
		/// </summary>
		[XmlAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string		Space = "preserve";

		///コンストラクタ
		public PU_Print_Background_Color()
		{
		}
	}

	/// <summary>
	/// Both fields are string lists, so one info entry can carry several shop names or telephone
	/// numbers, each as its own element.
	/// </summary>
	public class Pricing_Sheet_Info
	{
		///「店名」メンバ
		[XmlElement("Shop_Name")]
		public List<string>	m_VShop_Name;

		///「電話番号」メンバ
		[XmlElement("TEL_No")]
		public List<string>	m_VTEL_No;

		/// <summary>
		/// The same xml:space marker, which keeps spacing inside name and number text significant.
		/// </summary>
		[XmlAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string		Space = "preserve";

		///コンストラクタ
		public Pricing_Sheet_Info()
		{
			// The lists start empty rather than null.
			m_VShop_Name = new List<string>();
			m_VTEL_No = new List<string>();
		}
	}

	///「T15_S1_II」クラス
	public class T15_S1_II
	{
		///「1ろく１回で行う」メンバ
		[XmlElement("Option_OnePass")]
		public List<uint>		m_VOption_OnePass;

		///「確認停止位置」メンバ
		[XmlElement("ConfStopPosition")]
		public uint					m_FConfStopPosition;

		///「予約発行方法」メンバ
		[XmlElement("HowToReserve")]
		public uint					m_FHowToReserve;

		///「印刷ろく用メモリの保持メニュー数」メンバ
		[XmlElement("PrintMenuNum")]
		public uint					m_FPrintMenuNum;

		///「自動挿入レンズで表示するメニュー項目」メンバ
		[XmlElement("DspAutoInsMenuOnly")]
		public List<uint>		m_VDspAutoInsMenuOnly;

		/// <summary>
		/// The two lists and three scalar uints follow the same rules as the other sections: lists
		/// start empty and scalars start at 0.
		/// </summary>
		[XmlAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string		Space = "preserve";

		///コンストラクタ
		public T15_S1_II()
		{
			// Only the two list fields need allocating.
			m_VOption_OnePass = new List<uint>();
			m_VDspAutoInsMenuOnly = new List<uint>();
		}
	}

	///「オーダー管理」クラス
	public class Order_Control
	{
		///「オーダーＮｏ入力」メンバ
		[XmlElement("OrderNo_Input")]
		public uint					m_FOrderNo_Input;

		///「オーダー処理優先」メンバ
		[XmlElement("Order_Priority")]
		public uint					m_FOrder_Priority;

		///「仕上り時間の配分単位」メンバ
		[XmlElement("Distribution_Unit")]
		public uint					m_FDistribution_Unit;

		///「超特急仕上げ」メンバ
		[XmlElement("Immediately_Finish")]
		public uint					m_FImmediately_Finish;

		///「特急仕上げ」メンバ
		[XmlElement("Special_express_Finish")]
		public uint					m_FSpecial_express_Finish;

		///「通常仕上げ」メンバ
		[XmlElement("Normal_Finish")]
		public uint					m_FNormal_Finish;

		///「ごっくり仕上げ」メンバ
		[XmlElement("Slow_Finsh")]
		public uint					m_FSlow_Finsh;

		///「予定印刷時刻の通知」メンバ
		[XmlElement("Prior_Information")]
		public uint					m_FPrior_Information;

		///「予定印刷時刻の通知時刻」メンバ
		[XmlElement("Prior_Information_Time")]
		public uint					m_FPrior_Information_Time;

		///「印刷量下限（キャビ）」メンバ
		[XmlElement("FinishTime_PrintStd")]
		public List<uint>		m_VFinishTime_PrintStd;

		///「印刷量下限（標準）」メンバ
		[XmlElement("FinishTime_PrintLrg")]
		public List<uint>		m_VFinishTime_PrintLrg;

		///「印刷量下限（観音開き）」メンバ
		[XmlElement("FinishTime_PrintEtr")]
		public List<uint>		m_VFinishTime_PrintEtr;

		///「印刷量下限（キャビ・メディア焼付）」メンバ
		[XmlElement("FinishTime_MediaOut")]
		public List<uint>		m_VFinishTime_MediaOut;

		///「印刷量下限（他メディア）」メンバ
		[XmlElement("FinishTime_Others")]
		public List<uint>		m_VFinishTime_Others;

		///「FinishTime_ONOFF」メンバ
		[XmlElement("FinishTime_ONOFF")]
		public List<uint>		m_VFinishTime_ONOFF;

		///「フォルダ分割保存時の保存先ディスク」メンバ
		[XmlElement("Img_Keeping_Drive")]
		public List<string>		m_VImg_Keeping_Drive;

		///「固定画像データの保存容量」メンバ
		[XmlElement("Img_Keeping_Capacity")]
		public uint					m_FImg_Keeping_Capacity;

		///「固定画像データ使用スイッチ」メンバ
		[XmlElement("Img_fixed_Keeping_Capacity")]
		public List<uint>		m_VImg_fixed_Keeping_Capacity;

		///「固定画像データの自動消去スイッチ」メンバ
		[XmlElement("Img_Automatic_Deletion")]
		public List<uint>		m_VImg_Automatic_Deletion;

		///「固定画像を保持する日数を指定する」メンバ
		[XmlElement("Img_Keeping_Days")]
		public List<uint>		m_VImg_Keeping_Days;

		///「片切れ画像を保持する」メンバ
		[XmlElement("Passed_Img_Keeping")]
		public List<uint>		m_VPassed_Img_Keeping;

		///「DB_PassWord」メンバ
		[XmlElement("DB_PassWord")]
		public List<string>		m_VDB_PassWord;

		/// <summary>
		/// This class mixes scalar finish settings with many list-valued ones.
		/// </summary>
		[XmlAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string		Space = "preserve";

		///コンストラクタ
		public Order_Control()
		{
			// Each FinishTime list is independent. For example, XML holding three
			// FinishTime_PrintStd elements and one FinishTime_ONOFF element yields lists with
			// Count 3 and 1.
			m_VFinishTime_PrintStd = new List<uint>();
			m_VFinishTime_PrintLrg = new List<uint>();
			m_VFinishTime_PrintEtr = new List<uint>();
			m_VFinishTime_MediaOut = new List<uint>();
			m_VFinishTime_Others = new List<uint>();
			m_VFinishTime_ONOFF = new List<uint>();
			// Img_Keeping_Drive is a string list, while m_FImg_Keeping_Capacity is a single uint,
			// so a file can name several drives against one capacity value.
			m_VImg_Keeping_Drive = new List<string>();
			m_VImg_fixed_Keeping_Capacity = new List<uint>();
			m_VImg_Automatic_Deletion = new List<uint>();
			m_VImg_Keeping_Days = new List<uint>();
			m_VPassed_Img_Keeping = new List<uint>();
			m_VDB_PassWord = new List<string>();
		}
	}

	/// <summary>
	/// Holds colour-management settings in the same layout as the other classes: scalar uint
	/// selectors, string lists of profile file paths, and lists of custom-profile entry objects.
	/// </summary>
	public class Color_Management
	{
		///「埋め込みの扱い」メンバ
		[XmlElement("EmbbededProfileSetting")]
		public uint					m_FEmbbededProfileSetting;

		///「ワークの色空間の扱い」メンバ
		[XmlElement("WorkColorSpaceSetting")]
		public uint					m_FWorkColorSpaceSetting;

		///カスタムプロファイル設定の選択メンバ
		[XmlElement("Custom2WkColor_CMSTble_Num")]
		public uint					m_FCustom2WkColor_CMSTble_Num;

		///「「EPCファイル」メンバリスト
		[XmlElement("EPC_FileNamePath")]
		public List<string>		m_VEPC_FileNamePath;

		///「ユーザ定義EPC」メンバリスト
		[XmlElement("EPCustomData_Info")]
		public List<EPCustomData_Info>	m_VEPCustomData_Info;


		///「モニタＰＦの扱い」メンバ
		[XmlElement("MoniterProfileSetting")]
		public uint					m_FMoniterProfileSetting;

		///モニタカスタムプロファイル設定の選択メンバ
		[XmlElement("Moniter_CMSTbl_Num")]
		public uint					m_FMoniter_CMSTbl_Num;

		///「MPsRGBファイル」メンバ
		[XmlElement("MP_sRGB_FileNamePath")]
		public List<string>		m_VMP_sRGB_FileNamePath;

		///「MPAdobeファイル」メンバ
		[XmlElement("MP_Adobe_FileNamePath")]
		public List<string>		m_VMP_Adobe_FileNamePath;

		///「MPAdobe_sRGBファイル」メンバ
		[XmlElement("MP_Adobe_sRGB_FileNamePath")]
		public List<string>		m_VMP_Adobe_sRGB_FileNamePath;

		///「ユーザ定義MP」メンバリスト
		[XmlElement("MPCustomData_Info")]
		public List<MPCustomData_Info>	m_VMPCustomData_Info;


		///「MPプリンタＰＦの扱い」メンバ
		[XmlElement("MPPrinterProfileSetting")]
		public uint					m_FMPPrinterProfileSetting;

		///「メディア焼付の扱い」メンバ
		[XmlElement("MediaOutColorSpaceSetting")]
		public uint					m_FMediaOutColorSpaceSetting;

		/// <summary>
		/// The same xml:space marker, which keeps spacing in the file path strings significant.
		/// </summary>
		[XmlAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string		Space = "preserve";

		///コンストラクタ
		public Color_Management()
		{
			// The three MP file-path lists are separate, one per element name, so each set of
			// paths serializes as its own run of repeated elements.
			m_VEPC_FileNamePath = new List<string>();
			// Custom-profile entries are full objects, and each new item starts with empty name
			// and description lists from its own constructor.
			m_VEPCustomData_Info = new List<EPCustomData_Info>();
			m_VMP_sRGB_FileNamePath = new List<string>();
			m_VMP_Adobe_FileNamePath = new List<string>();
			m_VMP_Adobe_sRGB_FileNamePath = new List<string>();
			m_VMPCustomData_Info = new List<MPCustomData_Info>();
		}
	}

	/// <summary>
	/// Describes one user-defined EPC entry: a number, name and description lists, and a
	/// colour-space setting that MPCustomData_Info lacks.
	/// </summary>
	public class EPCustomData_Info
	{
		///「EPC_Num」メンバ
		[XmlElement("EPC_Num")]
		public uint		m_FEPC_Num;

		///「EPC_Name」メンバ
		[XmlElement("EPC_Name")]
		public List<string>		m_VEPC_Name;

		///「EPC_Description」メンバ
		[XmlElement("EPC_Description")]
		public List<string>		m_VEPC_Description;

		///「EPC_ColorSpaceSetting」メンバ
		[XmlElement("EPC_ColorSpaceSetting")]
		public uint				m_FEPC_ColorSpaceSetting;

		/// <summary>
		/// The same xml:space marker used throughout the tree.
		/// </summary>
		[XmlAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string		Space = "preserve";

		///コンストラクタ
		public EPCustomData_Info()
		{
			// Name and description are lists, so one entry may carry several of each.
			m_VEPC_Name = new List<string>();
			m_VEPC_Description = new List<string>();
		}
	}

	/// <summary>
	/// Describes one user-defined MP entry: a number plus name and description lists.
	/// </summary>
	public class MPCustomData_Info
	{
		///「MPC_Num」メンバ
		[XmlElement("MPC_Num")]
		public uint		m_FMPC_Num;

		///「MPC_Name」メンバ
		[XmlElement("MPC_Name")]
		public List<string>		m_VMPC_Name;

		///「MPC_Description」メンバ
		[XmlElement("MPC_Description")]
		public List<string>		m_VMPC_Description;

		/// <summary>
		/// The same xml:space marker used throughout the tree.
		/// </summary>
		[XmlAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string		Space = "preserve";

		///コンストラクタ
		public MPCustomData_Info()
		{
			// Both lists start empty, so an entry read with only MPC_Num has Count 0 in each.
			m_VMPC_Name = new List<string>();
			m_VMPC_Description = new List<string>();
		}
	}

}
