/*
 * Defines the data classes that XmlSerializer maps to and from XML. Gui_Info gathers per-print
 * settings, some as repeated plain values and some as nested records such as ICCS, Dsa_Info,
 * Frame_PrintSize and EditAdjInfo; ICCS in turn nests CmdHD, MdlInf and image-file records. No
 * method here reads or writes XML. The XmlElement and XmlAttribute attributes on public fields fix
 * every element and attribute name. Each class with list fields allocates them in its constructor,
 * and each class carries an xml:space attribute that defaults to preserve.
 */
using System.Xml;
using System.Xml.Serialization;
using ZENROTIX.Controller.Common;
using System.Drawing.Imaging;
using System.Collections.Generic;

namespace ZENROTIX.Controller.Common.XMLACC
{
// 20130802 XSD <-> Class自動生成分はこのファイルで実際と異なる部分の書き換えを行う

	// class側XML指定追加(FrontPrintEdgeColor)
	public class FrontPrintEdgeColor
	{
		/// <summary>
		/// Each channel is a plain uint written as its own child element, R, G and B in declaration
		/// order. Nothing limits it to a byte range, so a value of 300 is written and read back as
		/// 300. Value fields are always written, even when zero, and a missing element on reading
		/// leaves the default 0.
		/// </summary>
		[XmlElement("R")]
		public uint m_FR;

		[XmlElement("G")]
		public uint m_FG;

		[XmlElement("B")]
		public uint m_FB;

		/// <summary>
		/// Serializes as the reserved xml:space attribute, which tells XML readers to keep
		/// whitespace inside the element as it is. The initializer puts preserve on every new
		/// instance, a value read from input replaces it, and setting the field to null drops the
		/// attribute from the output. The same field plays this role in every class below.
		/// </summary>
		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
	}

	// class側XML指定追加(Gui_Info)
	public class Gui_Info
	{
		/// <summary>
		/// printsize values: 0 classic (C), 1 panorama (P), 2 high-vision (H) size.
		/// </summary>
		public enum ePrint_Size : uint
		{
			/// <summary>
			/// The uint base type matches the element type of m_Vprintsize, so a stored 1 casts to
			/// PRINT_SIZE_5x7. A value such as 5 also casts without error but matches no member, so
			/// Enum.IsDefined is needed to catch it.
			/// </summary>
			PRINT_SIZE_3R = 0,
			PRINT_SIZE_5x7 = 1,
			PRINT_SIZE_7x10 = 2,
		}

		/// <summary>
		/// XmlElement on a List writes each item as its own sibling ICCS element directly under
		/// Gui_Info, with no wrapper element: two items give two ICCS elements, and an empty list
		/// gives none. This holds for every list below, so a value that looks single, like
		/// printsize or rotate, can occur zero or several times, and readers must check Count
		/// before indexing [0].
		/// </summary>
		[XmlElement("ICCS")]
		public List<ICCS> m_VICCS;

		/// <summary>
		/// The Y, M, C and D key lists are four independent lists, and nothing here keeps their
		/// lengths equal.
		/// </summary>
		[XmlElement("Y_Key")]
		public List<int> m_VY_Key;

		[XmlElement("M_Key")]
		public List<int> m_VM_Key;

		[XmlElement("C_Key")]
		public List<int> m_VC_Key;

		[XmlElement("D_Key")]
		public List<int> m_VD_Key;

		[XmlElement("rept")]
		public List<uint> m_Vrept;

		/// <summary>
		/// Stored as raw uint rather than ePrint_Size, so the XML carries the bare number and
		/// readers cast it.
		/// </summary>
		[XmlElement("printsize")]
		public List<uint> m_Vprintsize;

		[XmlElement("rotate")]
		public List<uint> m_Vrotate;

		[XmlElement("FrontPrintRotateInfo")]
		public List<uint> m_VFrontPrintRotateInfo;

		[XmlElement("OffsetWidth")]
		public List<int> m_VOffsetWidth;

		[XmlElement("OffsetHeight")]
		public List<int> m_VOffsetHeight;

		[XmlElement("real_filename")]
		public List<string> m_Vreal_filename;

		[XmlElement("NeedCalc")]
		public List<uint> m_VNeedCalc;

		[XmlElement("DBLRept")]
		public List<uint> m_VDBLRept;

		/// <summary>
		/// Each entry is a complete Dsa_Info element with its own children. EditAdjInfo uses the
		/// same class under the same element name.
		/// </summary>
		[XmlElement("Dsa_Info")]
		public List<Dsa_Info> m_VDsa_Info;

		[XmlElement("SpecialAdjFileName")]
		public List<string> m_VSpecialAdjFileName;

		[XmlElement("TopBottomInf")]
		public List<uint> m_VTopBottomInf;

		[XmlElement("FrontPrintOrientationSW")]
		public List<uint> m_VFrontPrintOrientationSW;

		[XmlElement("FrontPrintSW")]
		public List<uint> m_VFrontPrintSW;

		[XmlElement("ScnAdjKind")]
		public List<uint> m_VScnAdjKind;

		[XmlElement("ScnAdjLevel")]
		public List<int> m_VScnAdjLevel;

		[XmlElement("OffScene")]
		public List<uint> m_VOffScene;

		/// <summary>
		/// The rotation is signed while the two sizes below are unsigned. A negative number in a
		/// uint element such as OutPJPCoordSizeX makes XmlSerializer throw while reading instead of
		/// storing it.
		/// </summary>
		[XmlElement("OutPJPCoordRot")]
		public List<int> m_VOutPJPCoordRot;

		[XmlElement("OutPJPCoordSizeX")]
		public List<uint> m_VOutPJPCoordSizeX;

		[XmlElement("OutPJPCoordSizeY")]
		public List<uint> m_VOutPJPCoordSizeY;

		[XmlElement("InfVersion")]
		public List<uint> m_VInfVersion;

		/// <summary>
		/// EnlargeCnt, EnlargeRotate and FrameTemplateNo have the same C/P/H layout but are
		/// separate types, so each list only accepts its own type.
		/// </summary>
		[XmlElement("EnlargeCnt")]
		public List<EnlargeCnt> m_VEnlargeCnt;

		[XmlElement("EnlargeRotate")]
		public List<EnlargeRotate> m_VEnlargeRotate;

		[XmlElement("ColorConversion")]
		public List<uint> m_VColorConversion;

		[XmlElement("FrameTemplateNo")]
		public List<FrameTemplateNo> m_VFrameTemplateNo;

		[XmlElement("TilingPrintNo")]
		public List<uint> m_VTilingPrintNo;

		[XmlElement("TilingPrintNum")]
		public List<uint> m_VTilingPrintNum;

		[XmlElement("AutoRedEyeSw")]
		public List<uint> m_VAutoRedEyeSw;

		[XmlElement("TimeLockFlg")]
		public List<uint> m_VTimeLockFlg;

		[XmlElement("Frame_PrintSize")]
		public List<Frame_PrintSize> m_VFrame_PrintSize;

		[XmlElement("Frame_TrimParam")]
		public List<Frame_TrimParam> m_VFrame_TrimParam;

		[XmlElement("FrontPrintString")]
		public List<string> m_VFrontPrintString;

		[XmlElement("DspFileName")]
		public List<string> m_VDspFileName;

		[XmlElement("IndexRept")]
		public List<uint> m_VIndexRept;

		[XmlElement("FrmState")]
		public List<uint> m_VFrmState;

		[XmlElement("EditAdjInfo")]
		public List<EditAdjInfo> m_VEditAdjInfo;

		[XmlElement("EditCVPSw")]
		public List<int> m_VEditCVPSw;

		[XmlElement("EditUserFile")]
		public List<string> m_VEditUserFile;

		[XmlElement("EditUserNo")]
		public List<int> m_VEditUserNo;

		[XmlElement("EditImgLoadFile")]
		public List<string> m_VEditImgLoadFile;

		[XmlElement("TestPrintInfo")]
		public List<TestPrintInfo> m_VTestPrintInfo;

		[XmlElement("TilingPrintInfo")]
		public List<TilingPrintInfo> m_VTilingPrintInfo;

		[XmlElement("Kakudairitu")]
		public List<uint> m_VKakudairitu;

		[XmlElement("Dsp_FileName")]
		public List<Dsp_FileName> m_VDsp_FileName;

		[XmlElement("PrintingMethod")]
		public List<uint> m_VPrintingMethod;

		[XmlElement("Duplex_Printing_Side")]
		public List<uint> m_VDuplex_Printing_Side;

        /// <summary>
        /// Serialized as xml:space on the Gui_Info element itself, independent of the same
        /// attribute on its nested records.
        /// </summary>
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";

        // コンストラクタ
        public Gui_Info()
        {
            // Allocating every list here lets code call Add on a new Gui_Info at once.
            // XmlSerializer runs this parameterless constructor, finds each list already non-null
            // and adds the elements it reads to it, so a list whose element is absent from the
            // input stays empty rather than null.
            m_VICCS = new List<ICCS>();
            m_VY_Key = new List<int>();
            m_VM_Key = new List<int>();
            m_VC_Key = new List<int>();
            m_VD_Key = new List<int>();
            m_Vrept = new List<uint>();
            m_Vprintsize = new List<uint>();
            m_Vrotate = new List<uint>();
            m_VFrontPrintRotateInfo = new List<uint>();
            m_VOffsetWidth = new List<int>();
            m_VOffsetHeight = new List<int>();
            m_Vreal_filename = new List<string>();
            m_VNeedCalc = new List<uint>();
            m_VDBLRept = new List<uint>();
            m_VDsa_Info = new List<Dsa_Info>();
            m_VSpecialAdjFileName = new List<string>();
            m_VTopBottomInf = new List<uint>();
            m_VFrontPrintOrientationSW = new List<uint>();
            m_VFrontPrintSW = new List<uint>();
            m_VScnAdjKind = new List<uint>();
            m_VScnAdjLevel = new List<int>();
            m_VOffScene = new List<uint>();
            m_VOutPJPCoordRot = new List<int>();
            m_VOutPJPCoordSizeX = new List<uint>();
            m_VOutPJPCoordSizeY = new List<uint>();
            m_VInfVersion = new List<uint>();
            m_VEnlargeCnt = new List<EnlargeCnt>();
            m_VEnlargeRotate = new List<EnlargeRotate>();
            m_VColorConversion = new List<uint>();
            m_VFrameTemplateNo = new List<FrameTemplateNo>();
            m_VTilingPrintNo = new List<uint>();
            m_VTilingPrintNum = new List<uint>();
            m_VAutoRedEyeSw = new List<uint>();
            m_VTimeLockFlg = new List<uint>();
            m_VFrame_PrintSize = new List<Frame_PrintSize>();
            m_VFrame_TrimParam = new List<Frame_TrimParam>();
            m_VFrontPrintString = new List<string>();
            m_VDspFileName = new List<string>();
            m_VIndexRept = new List<uint>();
            m_VFrmState = new List<uint>();
            m_VEditAdjInfo = new List<EditAdjInfo>();
            m_VEditCVPSw = new List<int>();
            m_VEditUserFile = new List<string>();
            m_VEditUserNo = new List<int>();
            m_VEditImgLoadFile = new List<string>();
            m_VTestPrintInfo = new List<TestPrintInfo>();
            m_VTilingPrintInfo = new List<TilingPrintInfo>();
            m_VKakudairitu = new List<uint>();
            m_VDsp_FileName = new List<Dsp_FileName>();
            m_VPrintingMethod = new List<uint>();
            m_VDuplex_Printing_Side = new List<uint>();
        }
	}

	// class側XML指定追加(EnlargeCnt)
	public class EnlargeCnt
	{
		/// <summary>
		/// Three unsigned values written as C, P and H children in that order. All three are always
		/// written, so a new instance writes three zeros.
		/// </summary>
		[XmlElement("C")]
		public uint m_FC;

		[XmlElement("P")]
		public uint m_FP;

		[XmlElement("H")]
		public uint m_FH;

		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
	}

	// class側XML指定追加(EnlargeRotate)
	public class EnlargeRotate
	{
		/// <summary>
		/// Same layout as EnlargeCnt, but a distinct type, so copying between them means copying
		/// the three fields one by one.
		/// </summary>
		[XmlElement("C")]
		public uint m_FC;

		[XmlElement("P")]
		public uint m_FP;

		[XmlElement("H")]
		public uint m_FH;

		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
	}

	// class側XML指定追加(FrameTemplateNo)
	public class FrameTemplateNo
	{
		/// <summary>
		/// Same C/P/H layout again, read and written as a FrameTemplateNo element.
		/// </summary>
		[XmlElement("C")]
		public uint m_FC;

		[XmlElement("P")]
		public uint m_FP;

		[XmlElement("H")]
		public uint m_FH;

		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
	}

	// class側XML指定追加(Frame_PrintSize)
	public class Frame_PrintSize
	{
		/// <summary>
		/// Scalar fields such as Feed, WbHaba, PaperFitting and SizeRate are written in every
		/// Frame_PrintSize element, even as 0. List fields such as PaperName appear only when they
		/// have entries.
		/// </summary>
		[XmlElement("PaperName")]
		public List<string> m_VPaperName;

		[XmlElement("Feed")]
		public uint m_FFeed;

		[XmlElement("WbHaba")]
		public uint m_FWbHaba;

		[XmlElement("PaperFitting")]
		public uint m_FPaperFitting;

		[XmlElement("SizeRate")]
		public uint m_FSizeRate;

		/// <summary>
		/// Top, Bottom, Left and Right are four separate signed lists. Nothing pairs entry i of Top
		/// with entry i of Bottom, so code that treats them as the sides of one region must first
		/// check that their counts agree.
		/// </summary>
		[XmlElement("Allocation_Top")]
		public List<int> m_VAllocation_Top;

		[XmlElement("Allocation_Bottom")]
		public List<int> m_VAllocation_Bottom;

		[XmlElement("Allocation_Left")]
		public List<int> m_VAllocation_Left;

		[XmlElement("Allocation_Right")]
		public List<int> m_VAllocation_Right;

		[XmlElement("Paper_Type_No")]
		public List<uint> m_VPaper_Type_No;

		[XmlElement("VirPapWidth")]
		public List<uint> m_VVirPapWidth;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";

        public Frame_PrintSize()
        {
            // The lists are created here because the four scalar fields need no allocation and
            // XmlSerializer adds read items to existing lists.
            m_VPaperName = new List<string>();
            m_VAllocation_Top = new List<int>();
            m_VAllocation_Bottom = new List<int>();
            m_VAllocation_Left = new List<int>();
            m_VAllocation_Right = new List<int>();
            m_VPaper_Type_No = new List<uint>();
            m_VVirPapWidth = new List<uint>();
        }
	}

	// class側XML指定追加(Frame_TrimParam)
	public class Frame_TrimParam
	{
		/// <summary>
		/// The start point is signed and can be negative, while the sizes are unsigned. Nothing
		/// here checks a start of -10 plus a size of 100 against any bounds.
		/// </summary>
		[XmlElement("TrimStartPointX")]
		public int m_FTrimStartPointX;

		[XmlElement("TrimStartPointY")]
		public int m_FTrimStartPointY;

		[XmlElement("TrimSizeX")]
		public uint m_FTrimSizeX;

		[XmlElement("TrimSizeY")]
		public uint m_FTrimSizeY;

		[XmlElement("TrimUnitSize")]
		public uint m_FTrimUnitSize;

		/// <summary>
		/// Signed here, while Gui_Info keeps rotate as a list of uint, so a negative rotation is
		/// only accepted in this element.
		/// </summary>
		[XmlElement("Rotate")]
		public int m_FRotate;

		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
	}

	// class側XML指定追加(Dsa_Info)
	public class Dsa_Info
	{
		/// <summary>
		/// Nine single int values that are always written. Only SlopeR and SlopeB below repeat.
		/// </summary>
		[XmlElement("ac_val")]
		public int m_Fac_val;

		[XmlElement("ac_s_val")]
		public int m_Fac_s_val;

		[XmlElement("ac_h_val")]
		public int m_Fac_h_val;

		[XmlElement("as_val")]
		public int m_Fas_val;

		[XmlElement("sat")]
		public int m_Fsat;

		[XmlElement("grain")]
		public int m_Fgrain;

		[XmlElement("moire")]
		public int m_Fmoire;

		[XmlElement("SsuType")]
		public int m_FSsuType;

		[XmlElement("Dodge")]
		public int m_FDodge;

		/// <summary>
		/// The two slope lists are independent, and nothing ties their lengths together.
		/// </summary>
		[XmlElement("SlopeR")]
		public List<int> m_VSlopeR;

		[XmlElement("SlopeB")]
		public List<int> m_VSlopeB;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";

        // コンストラクタ
        public Dsa_Info()
        {
            // Allocates only the two slope lists. The int fields start at 0 until input sets them.
            m_VSlopeR = new List<int>();
            m_VSlopeB = new List<int>();
        }
	}

	// class側XML指定追加(EditAdjInfo)
	public class EditAdjInfo
	{
		/// <summary>
		/// The four Edit key lists have the same shape as Gui_Info's Y/M/C/D key lists under
		/// Edit-prefixed names, and they are just as independent in length.
		/// </summary>
		[XmlElement("EditY_Key")]
		public List<int> m_VEditY_Key;

		[XmlElement("EditM_Key")]
		public List<int> m_VEditM_Key;

		[XmlElement("EditC_Key")]
		public List<int> m_VEditC_Key;

		[XmlElement("EditD_Key")]
		public List<int> m_VEditD_Key;

		[XmlElement("Dsa_Info")]
		public List<Dsa_Info> m_VDsa_Info;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";

        // コンストラクタ
        public EditAdjInfo()
        {
            // All five lists start empty, so an EditAdjInfo written without additions serializes
            // as an element with only its xml:space attribute.
            m_VEditY_Key = new List<int>();
            m_VEditM_Key = new List<int>();
            m_VEditC_Key = new List<int>();
            m_VEditD_Key = new List<int>();
            m_VDsa_Info = new List<Dsa_Info>();
        }
	}

	// class側XML指定追加(TestPrintInfo)
	public class TestPrintInfo
	{
		/// <summary>
		/// The time is split into five uints with no validation. A Month of 13 or a Day of 0 reads
		/// back unchanged, and a missing element reads as 0, so building a DateTime from these
		/// throws unless the ranges are checked first.
		/// </summary>
		[XmlElement("TestPrintNo")]
		public uint m_FTestPrintNo;

		[XmlElement("Year")]
		public uint m_FYear;

		[XmlElement("Month")]
		public uint m_FMonth;

		[XmlElement("Day")]
		public uint m_FDay;

		[XmlElement("Hour")]
		public uint m_FHour;

		[XmlElement("Minute")]
		public uint m_FMinute;

		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
	}

	// class側XML指定追加(TilingPrintInfo)
	public class TilingPrintInfo
	{
		/// <summary>
		/// Nothing here enforces No not exceeding Max: an X_No of 3 with an X_Max of 2 serializes
		/// without complaint.
		/// </summary>
		[XmlElement("Tiling_X_No")]
		public uint m_FTiling_X_No;

		[XmlElement("Tiling_Y_No")]
		public uint m_FTiling_Y_No;

		[XmlElement("Tiling_X_Max")]
		public uint m_FTiling_X_Max;

		[XmlElement("Tiling_Y_Max")]
		public uint m_FTiling_Y_Max;

		[XmlElement("SortNo")]
		public uint m_FSortNo;

		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
	}

	// class側XML指定追加(Dsp_FileName)
	public class Dsp_FileName
	{
		/// <summary>
		/// Holds Phrase records only. Each one becomes a Phrase child element of the Dsp_FileName
		/// element.
		/// </summary>
		[XmlElement("Phrase")]
		public List<Phrase> m_VPhrase;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";

        // コンストラクタ
        public Dsp_FileName()
        {
            m_VPhrase = new List<Phrase>();
        }
	}

	// class側XML指定追加(Phrase)
	public class Phrase
	{
		/// <summary>
		/// Phrase_String, SequentialNo and Connection_Char are three lists with no enforced link
		/// between their lengths or their order.
		/// </summary>
		[XmlElement("Phrase_String")]
		public List<string> m_VPhrase_String;

		[XmlElement("SequentialNo")]
		public List<int> m_VSequentialNo;

		[XmlElement("Connection_Char")]
		public List<string> m_VConnection_Char;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";

        // コンストラクタ
        public Phrase()
        {
            m_VPhrase_String = new List<string>();
            m_VSequentialNo = new List<int>();
            m_VConnection_Char = new List<string>();
        }
	}

	// class側XML指定追加(ICCS)
	public class ICCS
	{
		/// <summary>
		/// Each nested record list repeats as its own element under ICCS, and an empty list writes
		/// nothing. The element order in the output follows the field order declared here.
		/// </summary>
		[XmlElement("CmdHD")]
		public List<CmdHD> m_VCmdHD;

		[XmlElement("MdlInf")]
		public List<MdlInf> m_VMdlInf;

		[XmlElement("MdlPrm")]
		public List<MdlPrm> m_VMdlPrm;

		[XmlElement("TrzParam")]
		public List<TrzParam> m_VTrzParam;

		[XmlElement("FramPara")]
		public List<FramPara> m_VFramPara;

		[XmlElement("ImgFileInfReq")]
		public List<ImgFileInfReq> m_VImgFileInfReq;

		[XmlElement("ImgFileInf")]
		public List<ImgFileInf> m_VImgFileInf;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        // コンストラクタ
        public ICCS()
        {
            m_VCmdHD = new List<CmdHD>();
            m_VMdlInf = new List<MdlInf>();
            m_VMdlPrm = new List<MdlPrm>();
            m_VTrzParam = new List<TrzParam>();
            m_VFramPara = new List<FramPara>();
            m_VImgFileInfReq = new List<ImgFileInfReq>();
            m_VImgFileInf = new List<ImgFileInf>();
        }
	}

	// class側XML指定追加(CmdHD)
	public class CmdHD
	{
		[XmlElement("ModuleID")]
		public List<string> m_VModuleID;

		[XmlElement("EnvDir")]
		public List<string> m_VEnvDir;

		/// <summary>
		/// The only scalar in CmdHD, so it is always written, as 0 for a new instance. Every other
		/// child appears only when its list has entries.
		/// </summary>
		[XmlElement("CmdID")]
		public int m_FCmdID;

		[XmlElement("Info")]
		public List<string> m_VInfo;

		[XmlElement("DstCacheEnable")]
		public List<int> m_VDstCacheEnable;

		[XmlElement("DstCacheEnable2")]
		public List<int> m_VDstCacheEnable2;

		[XmlElement("NumCpuParallel")]
		public List<int> m_VNumCpuParallel;

		[XmlElement("JpgToBmpConvEngine")]
		public List<int> m_VJpgToBmpConvEngine;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";

        // コンストラクタ
        public CmdHD()
        {
            // Creates all seven lists. m_FCmdID needs no allocation and keeps its default 0.
            m_VModuleID = new List<string>();
            m_VEnvDir = new List<string>();
            m_VInfo = new List<string>();
            m_VDstCacheEnable = new List<int>();
            m_VDstCacheEnable2 = new List<int>();
            m_VNumCpuParallel = new List<int>();
            m_VJpgToBmpConvEngine = new List<int>();
        }
	}

	// class側XML指定追加(ImgFileInfReq)
	public class ImgFileInfReq
	{
		/// <summary>
		/// Three independent string lists. Matching a FileName entry to an entry in another list by
		/// index is not enforced here.
		/// </summary>
		[XmlElement("FileName")]
		public List<string> m_VFileName;

		[XmlElement("TalmevexDCRawOutFileName")]
		public List<string> m_VTalmevexDCRawOutFileName;

		[XmlElement("AdobeDNGConvDir")]
		public List<string> m_VAdobeDNGConvDir;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        // コンストラクタ
        public ImgFileInfReq()
        {
            m_VFileName = new List<string>();
            m_VTalmevexDCRawOutFileName = new List<string>();
            m_VAdobeDNGConvDir = new List<string>();
        }
	}

	// class側XML指定追加(ImgFileInf)
	public class ImgFileInf
	{
		/// <summary>
		/// Dimension and bit-count lists are signed int, so a negative Width deserializes without
		/// error, unlike the uint fields elsewhere in this file.
		/// </summary>
		[XmlElement("FileName")]
		public List<string> m_VFileName;

		[XmlElement("ImgFmt")]
		public List<string> m_VImgFmt;

		[XmlElement("cc")]
		public List<int> m_Vcc;

		[XmlElement("bpc")]
		public List<int> m_Vbpc;

		[XmlElement("bpp")]
		public List<int> m_Vbpp;

		[XmlElement("co")]
		public List<int> m_Vco;

		[XmlElement("Width")]
		public List<int> m_VWidth;

		[XmlElement("Height")]
		public List<int> m_VHeight;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";

        // コンストラクタ
        public ImgFileInf()
        {
            // Every field of ImgFileInf is a list, so a new instance serializes to an element with
            // no children.
            m_VFileName = new List<string>();
            m_VImgFmt = new List<string>();
            m_Vcc = new List<int>();
            m_Vbpc = new List<int>();
            m_Vbpp = new List<int>();
            m_Vco = new List<int>();
            m_VWidth = new List<int>();
            m_VHeight = new List<int>();
        }
	}

	// class側XML指定追加(MdlInf)
	public class MdlInf
	{
		/// <summary>
		/// Version fields are strings, so they are kept exactly as written, and nothing here parses
		/// or compares them. The image size limits are int lists.
		/// </summary>
		[XmlElement("ModuleID")]
		public List<string> m_VModuleID;

		[XmlElement("ModuleVer")]
		public List<string> m_VModuleVer;

		[XmlElement("ImgProcVer")]
		public List<string> m_VImgProcVer;

		[XmlElement("ImgQualVer")]
		public List<string> m_VImgQualVer;

		[XmlElement("MaxImgWid")]
		public List<int> m_VMaxImgWid;

		[XmlElement("MaxImgHei")]
		public List<int> m_VMaxImgHei;

		[XmlElement("MinImgWid")]
		public List<int> m_VMinImgWid;

		[XmlElement("MinImgHei")]
		public List<int> m_VMinImgHei;

		[XmlElement("ImgType")]
		public List<string> m_VImgType;

		[XmlElement("MaxImgSizeOnMem")]
		public List<int> m_VMaxImgSizeOnMem;

		[XmlElement("ImgQlInf")]
		public List<ImgQlInf> m_VImgQlInf;

		[XmlElement("ImgFncInf")]
		public List<ImgFncInf> m_VImgFncInf;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        // コンストラクタ
        public MdlInf()
        {
            // Allocates all twelve lists, including the nested ImgQlInf and ImgFncInf record
            // lists, so none of them is null after construction or deserialization.
            m_VModuleID = new List<string>();
            m_VModuleVer = new List<string>();
            m_VImgProcVer = new List<string>();
            m_VImgQualVer = new List<string>();
            m_VMaxImgWid = new List<int>();
            m_VMaxImgHei = new List<int>();
            m_VMinImgWid = new List<int>();
            m_VMinImgHei = new List<int>();
            m_VImgType = new List<string>();
            m_VMaxImgSizeOnMem = new List<int>();
            m_VImgQlInf = new List<ImgQlInf>();
            m_VImgFncInf = new List<ImgFncInf>();
        }
	}
}
