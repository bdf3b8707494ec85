/*
 * Defines the object tree that XmlSerializer maps to and from XML for image, tone and retouch
 * settings. Each class is one element, and each public List field collects every repeated child
 * element named in its XmlElement attribute. The ScnSlp, SpotInf, SoftInf, CrsInf and REyeInf
 * lists nest whole objects, which gives the tree its depth. Every constructor creates every list
 * empty, so a child element missing from the input leaves an empty list rather than null, and
 * readers can safely test Count. Each class also carries an xml:space attribute that starts as
 * "preserve" and changes only if the input supplies its own. No class holds logic or checks
 * values.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// XML用構造体定義
/// VFD0446200-003   TM=proc_rcmd XGP3020/XM3520追加・仕様変更 ・処理指示画像作成部仕様追加 ・処理指示情報受信部 ・原画ファイル作成部 ・CNV画像ファイル作成部、宛先指定部、画像放射部
///                  2015.6.22 XMLに一部の値が無い場合でもXMLが正しく読め、処理が問題なく進むように修正
///                                  元々の対象XMLは無いが、FrameやTone等があっても処理が対処できないと意味がないので対応。
/// VFD0446200-029   TM=proc_rcmd Super Front End GUI/Student Controller対応
/// </summary>
namespace ZENROTIX.Controller.Common.XMLACC
{
    #region Image

    // 20180209 #3803 ImageInfが配列でない形のFrameInfのXMLが念のためのフォロー
    public class ScnSlp
    {
        /// <summary>
        /// Because XmlElement is on a List, there is no wrapper element: each &lt;Cor&gt; child is
        /// parsed as a double and appended in document order. For example,
        /// &lt;Cor&gt;1.5&lt;/Cor&gt;&lt;Cor&gt;2&lt;/Cor&gt; gives m_VCor = [1.5, 2.0]. The XML
        /// name comes from the attribute, so renaming the field keeps the format, but editing the
        /// attribute string changes it.
        /// </summary>
        [XmlElement("Cor")]
        public List<double> m_VCor;
        /// <summary>
        /// The Bal, Sat and Con lists parse with XML integer rules. A value such as 1.5 in
        /// &lt;Bal&gt; makes Deserialize throw rather than round, while the same text in
        /// &lt;Cor&gt; above is accepted.
        /// </summary>
        [XmlElement("Bal")]
        public List<int> m_VBal;
        [XmlElement("Sat")]
        public List<int> m_VSat;
        [XmlElement("Con")]
        public List<int> m_VCon;
        // 属性
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        #region コンストラクタ
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create the object before
        /// filling it. Creating the four lists here means an input with no &lt;Sat&gt;, for
        /// example, still leaves m_VSat as an empty list instead of null.
        /// </summary>
        public ScnSlp()
        {
            m_VCor = new List<double>();
            m_VBal = new List<int>();
            m_VSat = new List<int>();
            m_VCon = new List<int>();
        }
        #endregion
    }

    /// <summary>
    /// Holds one list per child element name plus a nested list of ScnSlp objects. Each
    /// &lt;ScnSlp&gt; child becomes a complete ScnSlp instance, so two such blocks in a frame give
    /// m_VScnSlp.Count == 2, each with its own four lists.
    /// </summary>
    public class FrameInf
    {
        /// <summary>
        /// This is the only string list in the class. An empty &lt;PMCFName/&gt; still adds an
        /// entry, an empty string, rather than being skipped, so its Count follows the number of
        /// elements and not the number of non-empty values.
        /// </summary>
        [XmlElement("PMCFName")]
        public List<string> m_VPMCFName;
        [XmlElement("AcVal")]
        public List<int> m_VAcVal;
        [XmlElement("AcSVal")]
        public List<int> m_VAcSVal;
        [XmlElement("AcHVal")]
        public List<int> m_VAcHVal;
        [XmlElement("AsVal")]
        public List<int> m_VAsVal;
        [XmlElement("SatVal")]
        public List<int> m_VSatVal;
        [XmlElement("GrainVal")]
        public List<int> m_VGrainVal;
        [XmlElement("MoireVal")]
        public List<int> m_VMoireVal;
        /// <summary>
        /// Every list from here to TotalBal is a plain int list. The element text must be a whole
        /// number or deserialization fails, and no range is imposed by this class.
        /// </summary>
        [XmlElement("DodVal")]
        public List<int> m_VDodVal;
        [XmlElement("PntMode")]
        public List<int> m_VPntMode;
        [XmlElement("RedEyeSW")]
        public List<int> m_VRedEyeSW;
        [XmlElement("SftFilSW")]
        public List<int> m_VSftFilSW;
        [XmlElement("CrsFilSW")]
        public List<int> m_VCrsFilSW;
        [XmlElement("SptFilSW")]
        public List<int> m_VSptFilSW;
        [XmlElement("MrgSW")]
        public List<int> m_VMrgSW;
        [XmlElement("AbrSW")]
        public List<int> m_VAbrSW;
        [XmlElement("DstSW")]
        public List<int> m_VDstSW;
        [XmlElement("TpzSW")]
        public List<int> m_VTpzSW;
        [XmlElement("AlgoType")]
        public List<int> m_VAlgoType;
        [XmlElement("SgsSW")]
        public List<int> m_VSgsSW;
        [XmlElement("AsMode")]
        public List<int> m_VAsMode;
        [XmlElement("CcdHVal")]
        public List<int> m_VCcdHVal;
        [XmlElement("JpgHLV")]
        public List<int> m_VJpgHLV;
        /// <summary>
        /// On serialization, members are written in the order they are declared. Inserting a field
        /// between existing ones therefore moves where its elements appear in the output.
        /// </summary>
        [XmlElement("TotalBal")]
        public List<int> m_VTotalBal;
        //リバーサル用
        [XmlElement("ScnSlp")]         // 20180209
        public List<ScnSlp> m_VScnSlp;
        /// <summary>
        /// The two Slope lists are independent of the ScnSlp objects declared just above. Values
        /// here sit directly under the frame element, not inside an &lt;ScnSlp&gt; block.
        /// </summary>
        [XmlElement("SlopeRVal")]
        public List<int> m_VSlopeRVal;
        [XmlElement("SlopeBVal")]
        public List<int> m_VSlopeBVal;
        // 属性
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        #region コンストラクタ
        /// <summary>
        /// All 27 list fields are created here, matching the 27 declared above. A field added to
        /// the class but not to this constructor would stay null whenever its element is absent,
        /// and any caller reading its Count would then throw.
        /// </summary>
        public FrameInf()
        {
            m_VPMCFName = new List<string>();
            m_VAcVal = new List<int>();
            m_VAcSVal = new List<int>();
            m_VAcHVal = new List<int>();
            m_VAsVal = new List<int>();
            m_VSatVal = new List<int>();
            m_VGrainVal = new List<int>();
            m_VMoireVal = new List<int>();
            m_VDodVal = new List<int>();
            m_VPntMode = new List<int>();
            m_VRedEyeSW = new List<int>();
            m_VSftFilSW = new List<int>();
            m_VCrsFilSW = new List<int>();
            m_VSptFilSW = new List<int>();
            m_VMrgSW = new List<int>();
            m_VAbrSW = new List<int>();
            m_VDstSW = new List<int>();
            m_VTpzSW = new List<int>();
            m_VAlgoType = new List<int>();
            m_VSgsSW = new List<int>();
            m_VAsMode = new List<int>();
            m_VCcdHVal = new List<int>();
            m_VJpgHLV = new List<int>();
            m_VTotalBal = new List<int>();
            // Created empty like the value lists, so a frame with no <ScnSlp> child reports Count
            // 0 instead of null.
            m_VScnSlp = new List<ScnSlp>();     // 20180209
            m_VSlopeRVal = new List<int>();
            m_VSlopeBVal = new List<int>();
        }
        #endregion
    }

    /// <summary>
    /// Holds two int lists and one string list. Nothing here pairs the CmsDatFlg entries with the
    /// CmsDat entries by index, and each list simply grows with its own elements.
    /// </summary>
    public class CmsInf
    {
        [XmlElement("CmsSW")]
        public List<int> m_VCmsSW;
        [XmlElement("CmsDatFlg")]
        public List<int> m_VCmsDatFlg;
        [XmlElement("CmsDat")]
        public List<string> m_VCmsDat;
        // 属性
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        #region コンストラクタ
        /// <summary>
        /// Keeps all three lists non-null for input that omits some or all of these elements.
        /// </summary>
        public CmsInf()
        {
            m_VCmsSW = new List<int>();
            m_VCmsDatFlg = new List<int>();
            m_VCmsDat = new List<string>();
        }
        #endregion
    }

    /// <summary>
    /// Holds three independent int lists. The same pattern applies: absent elements give empty
    /// lists, and repeated elements append in order.
    /// </summary>
    public class NxNInf
    {
        [XmlElement("EgSW")]
        public List<int> m_VEgSW;
        [XmlElement("DspEgInt")]
        public List<int> m_VDspEgInt;
        [XmlElement("EgMskSiz")]
        public List<int> m_VEgMskSiz;
        // 属性
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        #region コンストラクタ
        /// <summary>
        /// Without this initialization, an NxNInf read from XML with none of these elements would
        /// expose null lists.
        /// </summary>
        public NxNInf()
        {
            m_VEgSW = new List<int>();
            m_VDspEgInt = new List<int>();
            m_VEgMskSiz = new List<int>();
        }
        #endregion
    }

    /// <summary>
    /// メディア情報
    /// 機能2519 画像/帳票フォーマット選択機能 VFD0446200-001 2016.04.14 XMLユーティリティ
    /// </summary>
    public class MediaInf
    {
        /// <summary>
        /// Each of the three elements may repeat. A single &lt;MedKind&gt; gives a one-entry list,
        /// so callers that want one value take index 0 after checking Count.
        /// </summary>
        [XmlElement("MedKind")]
        public List<int> m_VMedKind;
        [XmlElement("MedType")]
        public List<int> m_VMedType;
        [XmlElement("PriKind")]
        public List<int> m_VPriKind;
        // 属性
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        #region コンストラクタ
        /// <summary>
        /// Creates the lists empty, so reading a MediaInf element with no children is valid and
        /// yields three empty lists.
        /// </summary>
        public MediaInf()
        {
            m_VMedKind = new List<int>();
            m_VMedType = new List<int>();
            m_VPriKind = new List<int>();
        }
        #endregion
    }

    /// <summary>
    /// Mixes string lists (SrcImg, DstImg), double lists (OptMag, DigMagV, DigMagH) and int lists.
    /// Each element name is parsed with the type of its own list.
    /// </summary>
    public class ImgInf
    {
        [XmlElement("SrcImg")]
        public List<string> m_VSrcImg;
        /// <summary>
        /// Double lists accept XML decimal forms such as 0.5 or 1E2. XmlSerializer reads and writes
        /// them culture-independently, with a dot as the decimal separator.
        /// </summary>
        [XmlElement("OptMag")]
        public List<double> m_VOptMag;
        [XmlElement("DigMagV")]
        public List<double> m_VDigMagV;
        [XmlElement("DigMagH")]
        public List<double> m_VDigMagH;
        [XmlElement("ScnCrg")]
        public List<int> m_VScnCrg;			// 20151201 車種情報
        [XmlElement("SrcOfst")]
        public List<int> m_VSrcOfst;
        [XmlElement("SrcBpc")]
        public List<int> m_VSrcBpc;
        [XmlElement("SrcWid")]
        public List<int> m_VSrcWid;
        [XmlElement("SrcHei")]
        public List<int> m_VSrcHei;
        [XmlElement("SrcColSp")]
        public List<int> m_VSrcColSp;
        /// <summary>
        /// Several values sharing one element name arrive flattened into a single list. Four
        /// &lt;RalRct&gt; elements give four ints in document order, with no grouping kept beyond
        /// that order.
        /// </summary>
        [XmlElement("RalRct")]
        public List<int> m_VRalRct;
        [XmlElement("DstImg")]
        public List<string> m_VDstImg;
        [XmlElement("DstOfst")]
        public List<int> m_VDstOfst;
        [XmlElement("DstCh")]
        public List<int> m_VDstCh;
        [XmlElement("DstBpc")]
        public List<int> m_VDstBpc;
        [XmlElement("Qlt")]
        public List<int> m_VQlt;
        [XmlElement("DstWid")]
        public List<int> m_VDstWid;
        [XmlElement("DstHei")]
        public List<int> m_VDstHei;
        [XmlElement("VerMirFlg")]
        public List<int> m_VVerMirFlg;
        [XmlElement("HorMirFlg")]
        public List<int> m_VHorMirFlg;
        // 属性
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        #region コンストラクタ
        /// <summary>
        /// All 20 lists are created here. Any element the input leaves out still reads back as an
        /// empty list.
        /// </summary>
        public ImgInf()
        {
            m_VSrcImg = new List<string>();
            m_VOptMag = new List<double>();
            m_VDigMagV = new List<double>();
            m_VDigMagH = new List<double>();
            m_VScnCrg = new List<int>();
            m_VSrcOfst = new List<int>();
            m_VSrcBpc = new List<int>();
            m_VSrcWid = new List<int>();
            m_VSrcHei = new List<int>();
            m_VSrcColSp = new List<int>();
            m_VRalRct = new List<int>();
            m_VDstImg = new List<string>();
            m_VDstOfst = new List<int>();
            m_VDstCh = new List<int>();
            m_VDstBpc = new List<int>();
            m_VQlt = new List<int>();
            m_VDstWid = new List<int>();
            m_VDstHei = new List<int>();
            m_VVerMirFlg = new List<int>();
            m_VHorMirFlg = new List<int>();
        }
        #endregion
    }

    /// <summary>
    /// TrmRct1, TrmRct2 and TrmRct3 are three separate lists, each filled only from elements of its
    /// own name. Deg is the only double list in the class.
    /// </summary>
    public class ImgFltInf
    {
        [XmlElement("TrmRct1")]
        public List<int> m_VTrmRct1;
        [XmlElement("ZmWid")]
        public List<int> m_VZmWid;
        [XmlElement("ZmHei")]
        public List<int> m_VZmHei;
        [XmlElement("Deg")]
        public List<double> m_VDeg;
        [XmlElement("TrmRct2")]
        public List<int> m_VTrmRct2;
        [XmlElement("TrmRct3")]
        public List<int> m_VTrmRct3;
        // XMLOutPut		20140522	黒背景
        [XmlElement("BlkCol")]
        public List<int> m_VBlkCol;
        // 属性
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        #region コンストラクタ
        /// <summary>
        /// Creates all seven lists, including m_VBlkCol. Input that has no &lt;BlkCol&gt; therefore
        /// still produces a usable, empty list.
        /// </summary>
        public ImgFltInf()
        {
            m_VTrmRct1 = new List<int>();
            m_VZmWid = new List<int>();
            m_VZmHei = new List<int>();
            m_VDeg = new List<double>();
            m_VTrmRct2 = new List<int>();
            m_VTrmRct3 = new List<int>();
            // XMLOutPut		20140522	黒背景
            m_VBlkCol = new List<int>();
        }
        #endregion
    }
    #endregion

    #region Tone

    /// <summary>
    /// Holds four groups of three lists, suffixed R, G, B and D. Each group has an int GamNum list
    /// and two double lists, PDat and Pgam.
    /// </summary>
    public class ToneCrv
    {
        /// <summary>
        /// The GamNum value and the number of PDat or Pgam entries are stored independently. For
        /// instance, &lt;GamNumR&gt;3&lt;/GamNumR&gt; followed by two &lt;PDatR&gt; elements
        /// deserializes without complaint into [3] and a two-entry list.
        /// </summary>
        [XmlElement("GamNumR")]
        public List<int> m_VGamNumR;
        [XmlElement("PDatR")]
        public List<double> m_VPDatR;
        [XmlElement("PgamR")]
        public List<double> m_VPgamR;
        [XmlElement("GamNumG")]
        public List<int> m_VGamNumG;
        [XmlElement("PDatG")]
        public List<double> m_VPDatG;
        [XmlElement("PgamG")]
        public List<double> m_VPgamG;
        [XmlElement("GamNumB")]
        public List<int> m_VGamNumB;
        [XmlElement("PDatB")]
        public List<double> m_VPDatB;
        [XmlElement("PgamB")]
        public List<double> m_VPgamB;
        [XmlElement("GamNumD")]
        public List<int> m_VGamNumD;
        [XmlElement("PDatD")]
        public List<double> m_VPDatD;
        [XmlElement("PgamD")]
        public List<double> m_VPgamD;
        // 属性
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        #region コンストラクタ
        /// <summary>
        /// Initializes all twelve lists, so a curve element that supplies only the R group still
        /// leaves the G, B and D lists empty rather than null.
        /// </summary>
        public ToneCrv()
        {
            m_VGamNumR = new List<int>();
            m_VPDatR = new List<double>();
            m_VPgamR = new List<double>();
            m_VGamNumG = new List<int>();
            m_VPDatG = new List<double>();
            m_VPgamG = new List<double>();
            m_VGamNumB = new List<int>();
            m_VPDatB = new List<double>();
            m_VPgamB = new List<double>();
            m_VGamNumD = new List<int>();
            m_VPDatD = new List<double>();
            m_VPgamD = new List<double>();
        }
        #endregion
    }
    #endregion

    #region Retouch

    /// <summary>
    /// Stores the SpotInfN values as an int list next to the list of SpotInf objects. Nothing here
    /// ties one to the other, so m_VSpotInf.Count follows the number of &lt;SpotInf&gt; elements
    /// actually present.
    /// </summary>
    public class SpotRev
    {
        [XmlElement("Extent")]
        public List<int> m_VExtent;
        [XmlElement("SpotInfN")]
        public List<int> m_VSpotInfN;
        [XmlElement("SpotInf")]
        public List<SpotInf> m_VSpotInf;
        // 属性
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        #region コンストラクタ
        /// <summary>
        /// Creates the nested list empty, so a SpotRev without any &lt;SpotInf&gt; child can still
        /// be iterated.
        /// </summary>
        public SpotRev()
        {
            m_VExtent = new List<int>();
            m_VSpotInfN = new List<int>();
            m_VSpotInf = new List<SpotInf>();
        }
        #endregion
    }

    /// <summary>
    /// The element names CentX, CentY, Rad, ID and ADFlg recur in SoftInf, CrsInf and REyeInf.
    /// XmlSerializer matches a name within its enclosing type only, so the shared names do not
    /// clash.
    /// </summary>
    public class SpotInf
    {
        [XmlElement("CentX")]
        public List<double> m_VCentX;
        [XmlElement("CentY")]
        public List<double> m_VCentY;
        [XmlElement("Rad")]
        public List<double> m_VRad;
        [XmlElement("Flag")]
        public List<int> m_VFlag;
        [XmlElement("ID")]
        public List<int> m_VID;
        [XmlElement("ADFlg")]
        public List<int> m_VADFlg;
        // 属性
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        #region コンストラクタ
        /// <summary>
        /// Keeps all six lists non-null for spot entries that omit some of their fields.
        /// </summary>
        public SpotInf()
        {
            m_VCentX = new List<double>();
            m_VCentY = new List<double>();
            m_VRad = new List<double>();
            m_VFlag = new List<int>();
            m_VID = new List<int>();
            m_VADFlg = new List<int>();
        }
        #endregion
    }


    /// <summary>
    /// Follows the same shape as SpotRev: an int count list, SoftInfN, alongside nested SoftInf
    /// objects. Their agreement is not checked here.
    /// </summary>
    public class SoftRev
    {
        [XmlElement("FilType")]
        public List<int> m_VFilType;
        [XmlElement("Int")]
        public List<int> m_VInt;
        [XmlElement("SoftInfN")]
        public List<int> m_VSoftInfN;
        [XmlElement("SoftInf")]
        public List<SoftInf> m_VSoftInf;
        // 属性
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        #region コンストラクタ
        /// <summary>
        /// Creates all four lists empty, the nested one included.
        /// </summary>
        public SoftRev()
        {
            m_VFilType = new List<int>();
            m_VInt = new List<int>();
            m_VSoftInfN = new List<int>();
            m_VSoftInf = new List<SoftInf>();
        }
        #endregion
    }

    /// <summary>
    /// RotAgl is a double list here but an int list in MrgRev. So &lt;RotAgl&gt;12.5&lt;/RotAgl&gt;
    /// reads here but would make Deserialize throw inside MrgRev.
    /// </summary>
    public class SoftInf
    {
        [XmlElement("CentX")]
        public List<double> m_VCentX;
        [XmlElement("CentY")]
        public List<double> m_VCentY;
        [XmlElement("Rad")]
        public List<double> m_VRad;
        [XmlElement("VHRat")]
        public List<int> m_VVHRat;
        [XmlElement("RotAgl")]
        public List<double> m_VRotAgl;
        [XmlElement("ID")]
        public List<int> m_VID;
        [XmlElement("ADFlg")]
        public List<int> m_VADFlg;
        // 属性
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        #region コンストラクタ
        /// <summary>
        /// Initializes all seven lists so absent elements read back as empty.
        /// </summary>
        public SoftInf()
        {
            m_VCentX = new List<double>();
            m_VCentY = new List<double>();
            m_VRad = new List<double>();
            m_VVHRat = new List<int>();
            m_VRotAgl = new List<double>();
            m_VID = new List<int>();
            m_VADFlg = new List<int>();

        }
        #endregion
    }

    /// <summary>
    /// Pairs four int value lists with a CrsInfN count list and nested CrsInf objects. The count
    /// and the nested list fill independently.
    /// </summary>
    public class CrsRev
    {
        [XmlElement("Ptn")]
        public List<int> m_VPtn;
        [XmlElement("Num")]
        public List<int> m_VNum;
        [XmlElement("Agl")]
        public List<int> m_VAgl;
        [XmlElement("Wid")]
        public List<int> m_VWid;
        [XmlElement("CrsInfN")]
        public List<int> m_VCrsInfN;
        [XmlElement("CrsInf")]
        public List<CrsInf> m_VCrsInf;
        // 属性
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        #region コンストラクタ
        /// <summary>
        /// Six lists, all created empty.
        /// </summary>
        public CrsRev()
        {
            m_VPtn = new List<int>();
            m_VNum = new List<int>();
            m_VAgl = new List<int>();
            m_VWid = new List<int>();
            m_VCrsInfN = new List<int>();
            m_VCrsInf = new List<CrsInf>();
        }
        #endregion
    }

    /// <summary>
    /// Dat is an int list, while Lng and the centre coordinates are double lists. A decimal value
    /// in &lt;Dat&gt; is therefore rejected.
    /// </summary>
    public class CrsInf
    {
        [XmlElement("CentX")]
        public List<double> m_VCentX;
        [XmlElement("CentY")]
        public List<double> m_VCentY;
        [XmlElement("Dat")]
        public List<int> m_VDat;
        [XmlElement("Lng")]
        public List<double> m_VLng;
        [XmlElement("ID")]
        public List<int> m_VID;
        [XmlElement("ADFlg")]
        public List<int> m_VADFlg;
        // 属性
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        #region コンストラクタ
        /// <summary>
        /// Creates each list so a CrsInf element with missing children still yields non-null
        /// fields.
        /// </summary>
        public CrsInf()
        {
            m_VCentX = new List<double>();
            m_VCentY = new List<double>();
            m_VDat = new List<int>();
            m_VLng = new List<double>();
            m_VID = new List<int>();
            m_VADFlg = new List<int>();
        }
        #endregion
    }

    /// <summary>
    /// Holds only a count list and the nested REyeInf objects, with the same independence between
    /// them as in the other count-and-list pairs.
    /// </summary>
    public class REyeRev
    {
        [XmlElement("REyeInfN")]
        public List<int> m_VREyeInfN;
        [XmlElement("REyeInf")]
        public List<REyeInf> m_VREyeInf;
        // 属性
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        #region コンストラクタ
        /// <summary>
        /// Both lists start empty.
        /// </summary>
        public REyeRev()
        {
            m_VREyeInfN = new List<int>();
            m_VREyeInf = new List<REyeInf>();
        }
        #endregion
    }

    /// <summary>
    /// CorFlg and the two image-name string lists are optional in the input. An element without
    /// them reads back with these three lists empty, so older XML without them still deserializes.
    /// </summary>
    public class REyeInf
    {        
        [XmlElement("AreaType")]
        public List<int> m_VAreaType;
        [XmlElement("CentX")]
        public List<double> m_VCentX;
        [XmlElement("CentY")]
        public List<double> m_VCentY;
        [XmlElement("Rad")]
        public List<double> m_VRad;
        [XmlElement("CorMeth")]
        public List<int> m_VCorMeth;
        [XmlElement("ID")]
        public List<int> m_VID;
        [XmlElement("ADFlg")]
        public List<int> m_VADFlg;
        [XmlElement("CorFlg")]
        public List<int> m_VCorFlg; //20201016
        [XmlElement("REyeCutSrcImg")]
        public List<string> m_VREyeCutSrcImg; //20201016
        [XmlElement("REyeCutDstImg")]
        public List<string> m_VREyeCutDstImg; //20201016
        // 属性
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        #region コンストラクタ
        /// <summary>
        /// The last three lines give the newer fields the same empty-list default as the rest.
        /// Dropping them would make their fields null for input that lacks those elements.
        /// </summary>
        public REyeInf()
        {
            m_VAreaType = new List<int>();
            m_VCentX = new List<double>();
            m_VCentY = new List<double>();
            m_VRad = new List<double>();
            m_VCorMeth = new List<int>();
            m_VID = new List<int>();
            m_VADFlg = new List<int>();
            m_VCorFlg = new List<int>(); //20201016
            m_VREyeCutSrcImg = new List<string>(); //20201016
            m_VREyeCutDstImg = new List<string>(); //20201016
        }
        #endregion
    }

    /// <summary>
    /// Holds CenSftX and CenSftY as doubles, the same pair that appears in AbrRev, DstRev and
    /// TpzRev. RotAgl, Int and VHRatio here are ints.
    /// </summary>
    public class MrgRev
    {
        [XmlElement("CenSftX")]
        public List<double> m_VCenSftX;
        [XmlElement("CenSftY")]
        public List<double> m_VCenSftY;
        [XmlElement("RotAgl")]
        public List<int> m_VRotAgl;
        [XmlElement("Int")]
        public List<int> m_VInt;
        [XmlElement("VHRatio")]
        public List<int> m_VVHRatio;
        // 属性
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        #region コンストラクタ
        /// <summary>
        /// All five lists start empty.
        /// </summary>
        public MrgRev()
        {
            m_VCenSftX = new List<double>();
            m_VCenSftY = new List<double>();
            m_VRotAgl = new List<int>();
            m_VInt = new List<int>();
            m_VVHRatio = new List<int>();
        }
        #endregion
    }

    /// <summary>
    /// Shares the double CenSftX and CenSftY lists with MrgRev, DstRev and TpzRev, but adds its own
    /// int Hdef and Vdef lists.
    /// </summary>
    public class AbrRev
    {
        [XmlElement("CenSftX")]
        public List<double> m_VCenSftX;
        [XmlElement("CenSftY")]
        public List<double> m_VCenSftY;
        [XmlElement("Hdef")]
        public List<int> m_VHdef;
        [XmlElement("Vdef")]
        public List<int> m_VVdef;
        // 属性
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        #region コンストラクタ
        /// <summary>
        /// All four lists start empty.
        /// </summary>
        public AbrRev()
        {
            m_VCenSftX = new List<double>();
            m_VCenSftY = new List<double>();
            m_VHdef = new List<int>();
            m_VVdef = new List<int>();
        }
        #endregion
    }

    /// <summary>
    /// ElpsX and ElpsY are int lists alongside the shared double CenSftX and CenSftY pair.
    /// </summary>
    public class DstRev
    {
        [XmlElement("CenSftX")]
        public List<double> m_VCenSftX;
        [XmlElement("CenSftY")]
        public List<double> m_VCenSftY;
        [XmlElement("ElpsX")]
        public List<int> m_VElpsX;
        [XmlElement("ElpsY")]
        public List<int> m_VElpsY;
        // 属性
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        #region コンストラクタ
        /// <summary>
        /// All four lists start empty, so missing elements read back as empty.
        /// </summary>
        public DstRev()
        {
            m_VCenSftX = new List<double>();
            m_VCenSftY = new List<double>();
            m_VElpsX = new List<int>();
            m_VElpsY = new List<int>();
        }
        #endregion
    }

    /// <summary>
    /// SlpX and SlpY are int lists, so decimal slope text in the input would make Deserialize
    /// throw.
    /// </summary>
    public class TpzRev
    {
        [XmlElement("CenSftX")]
        public List<double> m_VCenSftX;
        [XmlElement("CenSftY")]
        public List<double> m_VCenSftY;
        [XmlElement("SlpX")]
        public List<int> m_VSlpX;
        [XmlElement("SlpY")]
        public List<int> m_VSlpY;
        // 属性
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        #region コンストラクタ
        /// <summary>
        /// All four lists start empty.
        /// </summary>
        public TpzRev()
        {
            m_VCenSftX = new List<double>();
            m_VCenSftY = new List<double>();
            m_VSlpX = new List<int>();
            m_VSlpY = new List<int>();
        }
        #endregion
    }

    /// <summary>
    /// Holds four int lists, each filled from its own element name in document order.
    /// </summary>
    public class AutoCrs
    {
        [XmlElement("Min")]
        public List<int> m_VMin;
        [XmlElement("Permit")]
        public List<int> m_VPermit;
        [XmlElement("Length")]
        public List<int> m_VLength;
        [XmlElement("MaxNum")]
        public List<int> m_VMaxNum;
        // 属性
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        #region コンストラクタ
        /// <summary>
        /// As in every class here, the lists are non-null from construction, so an empty
        /// &lt;AutoCrs/&gt; element deserializes into four empty lists.
        /// </summary>
        public AutoCrs()
        {
            m_VMin = new List<int>();
            m_VPermit = new List<int>();
            m_VLength = new List<int>();
            m_VMaxNum = new List<int>();
        }
        #endregion
    }
    #endregion
}
