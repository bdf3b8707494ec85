/*
 * Plain data classes that XmlSerializer maps to and from XML settings: judgment display options
 * with their frame colours, print options, correction switches, key change rates, and a nested
 * tree of image processing parameters. Each class is a node whose public fields become child
 * elements with the names given in their attributes. The constructors create every nested object
 * and list up front, so a freshly built tree can be filled in or serialized without null checks. A
 * field's value is kept whenever its element is absent on read.
 */
#pragma warning disable 1591 // Disable warnings about missing comment

namespace ZENROTIX.Controller.Common.XMLACC
{

    using System.Xml.Serialization;

    /// <summary>
    /// Root of the judgment settings: scalar switches, five colour nodes and a folder list. When
    /// serialized as a document root it uses the class name as its element name, since no XmlRoot
    /// is given.
    /// </summary>
    public class Judgment_Operation
    {

        /// <summary>
        /// Written as xml:space="preserve" because the reserved xml prefix is bound to this
        /// namespace URI; it marks whitespace inside the element as significant. A null value would
        /// drop the attribute, and reading replaces the default with whatever the attribute holds.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Unsigned switch with no range check here: any uint from 0 to 4294967295 round-trips. A
        /// negative or non-numeric text makes Deserialize throw InvalidOperationException.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="OdrKeyHold")]
        public uint m_FOdrKeyHold;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="JudgeDsp")]
        public uint m_FJudgeDsp;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="DspDesignSW")]
        public uint m_FDspDesignSW;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="DspItemSW")]
        public uint m_FDspItemSW;

        /// <summary>
        /// Each colour node has its own class, so the element name and the type both fix which
        /// colour is read, and one node cannot be assigned to another field.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="PJP_PassFrameColor")]
        public PJP_PassFrameColor m_FPJP_PassFrameColor;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="PJP_PrintFrameColor")]
        public PJP_PrintFrameColor m_FPJP_PrintFrameColor;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="PJP_FrameBaseColor")]
        public PJP_FrameBaseColor m_FPJP_FrameBaseColor;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="EnlargeFrameColor")]
        public EnlargeFrameColor m_FEnlargeFrameColor;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="ReEnlargeFrameColor")]
        public ReEnlargeFrameColor m_FReEnlargeFrameColor;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="PJPnoDSP")]
        public uint m_FPJPnoDSP;

        /// <summary>
        /// XmlElement on a List gives repeated sibling elements with no wrapper: folders "A" and
        /// "B" become two consecutive PJPnoDSPFolder elements, and on read each one is appended in
        /// document order.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="PJPnoDSPFolder")]
        public System.Collections.Generic.List<string> m_VPJPnoDSPFolder;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="HoldCopy_Target")]
        public uint m_FHoldCopy_Target;

        /// <summary>
        /// Creates every nested node and the list eagerly, so no reference field starts null.
        /// XmlSerializer calls this constructor before it reads any child element, so a document
        /// without a colour element still leaves an all-zero colour object in place.
        /// </summary>
        public Judgment_Operation()
        {
            this.m_FPJP_PassFrameColor = new PJP_PassFrameColor();
            this.m_FPJP_PrintFrameColor = new PJP_PrintFrameColor();
            this.m_FPJP_FrameBaseColor = new PJP_FrameBaseColor();
            this.m_FEnlargeFrameColor = new EnlargeFrameColor();
            this.m_FReEnlargeFrameColor = new ReEnlargeFrameColor();
            this.m_VPJPnoDSPFolder = new System.Collections.Generic.List<string>();
        }
    }

    /// <summary>
    /// RGB triple for one frame colour; each channel is a separate uint element, with default 0 and
    /// no clamping in this class.
    /// </summary>
    public class PJP_PassFrameColor
    {

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Held as uint, so a value such as 300 is stored and written back unchanged; limiting it
        /// to any range must happen in the code that reads it.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="Red")]
        public uint m_FRed;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Green")]
        public uint m_FGreen;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Blue")]
        public uint m_FBlue;
    }

    /// <summary>
    /// Same three-channel layout as the other colour nodes; a missing channel element keeps 0.
    /// </summary>
    public class PJP_PrintFrameColor
    {

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Red")]
        public uint m_FRed;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Green")]
        public uint m_FGreen;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Blue")]
        public uint m_FBlue;
    }

    /// <summary>
    /// RGB triple that sits next to the other frame colours in Judgment_Operation and has the same
    /// default of all zeros.
    /// </summary>
    public class PJP_FrameBaseColor
    {

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Red")]
        public uint m_FRed;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Green")]
        public uint m_FGreen;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Blue")]
        public uint m_FBlue;
    }

    /// <summary>
    /// RGB triple, written and read only through its parent's EnlargeFrameColor element.
    /// </summary>
    public class EnlargeFrameColor
    {

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Red")]
        public uint m_FRed;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Green")]
        public uint m_FGreen;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Blue")]
        public uint m_FBlue;
    }

    /// <summary>
    /// RGB triple for the ReEnlargeFrameColor element; its layout matches EnlargeFrameColor, but
    /// the types are distinct.
    /// </summary>
    public class ReEnlargeFrameColor
    {

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Red")]
        public uint m_FRed;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Green")]
        public uint m_FGreen;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Blue")]
        public uint m_FBlue;
    }

    /// <summary>
    /// Print settings: two RGB colour nodes and a single timing value.
    /// </summary>
    public class Print_Operation
    {

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        [System.Xml.Serialization.XmlElementAttribute(ElementName="SpaceColor_Pos")]
        public SpaceColor_Pos m_FSpaceColor_Pos;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="SpaceColor")]
        public SpaceColor m_FSpaceColor;

        /// <summary>
        /// Stored as an unsigned number with no unit conversion in this class; a value of 0 is
        /// written as &lt;PpiStartTime&gt;0&lt;/PpiStartTime&gt; rather than left out, because
        /// value-type fields are always emitted.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="PpiStartTime")]
        public uint m_FPpiStartTime;

        /// <summary>
        /// Both colour nodes exist from construction, so serializing a new Print_Operation yields
        /// two colour elements each holding Red, Green and Blue set to 0.
        /// </summary>
        public Print_Operation()
        {
            this.m_FSpaceColor_Pos = new SpaceColor_Pos();
            this.m_FSpaceColor = new SpaceColor();
        }
    }

    /// <summary>
    /// RGB triple nested under Print_Operation as SpaceColor_Pos.
    /// </summary>
    public class SpaceColor_Pos
    {

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Red")]
        public uint m_FRed;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Green")]
        public uint m_FGreen;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Blue")]
        public uint m_FBlue;
    }

    /// <summary>
    /// RGB triple nested under Print_Operation as SpaceColor; it keeps zero channels when its
    /// element is missing.
    /// </summary>
    public class SpaceColor
    {

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Red")]
        public uint m_FRed;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Green")]
        public uint m_FGreen;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Blue")]
        public uint m_FBlue;
    }

    /// <summary>
    /// Three independent unsigned switches with no nested nodes, so it needs no constructor.
    /// </summary>
    public class Correction
    {

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        [System.Xml.Serialization.XmlElementAttribute(ElementName="PJPSharpCorr")]
        public uint m_FPJPSharpCorr;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="MeasureMemory")]
        public uint m_FMeasureMemory;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="EmbedProfileSW")]
        public uint m_FEmbedProfileSW;
    }

    /// <summary>
    /// Key change rates split by colour versus density and by the suffix groups; most entries are
    /// single uint values, but the Poji_110 and RawMedia entries are lists and may repeat in the
    /// XML.
    /// </summary>
    public class Key_Change_Rate
    {

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Color_Key_Nega_135")]
        public uint m_FColor_Key_Nega_135;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Color_Key_Nega_240")]
        public uint m_FColor_Key_Nega_240;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Color_Key_Nega_110")]
        public uint m_FColor_Key_Nega_110;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Color_Key_Nega_120")]
        public uint m_FColor_Key_Nega_120;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Density_Key_Nega_135")]
        public uint m_FDensity_Key_Nega_135;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Density_Key_Nega_240")]
        public uint m_FDensity_Key_Nega_240;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Density_Key_Nega_110")]
        public uint m_FDensity_Key_Nega_110;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Density_Key_Nega_120")]
        public uint m_FDensity_Key_Nega_120;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Color_Key_Poji_135")]
        public uint m_FColor_Key_Poji_135;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Color_Key_Poji_240")]
        public uint m_FColor_Key_Poji_240;

        /// <summary>
        /// Unlike its sibling entries, this one is a list, so several Color_Key_Poji_110 elements
        /// are collected in order; with none present, the list stays empty.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="Color_Key_Poji_110")]
        public System.Collections.Generic.List<uint> m_VColor_Key_Poji_110;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Color_Key_Poji_120")]
        public uint m_FColor_Key_Poji_120;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Density_Key_Poji_135")]
        public uint m_FDensity_Key_Poji_135;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Density_Key_Poji_240")]
        public uint m_FDensity_Key_Poji_240;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Density_Key_Poji_110")]
        public System.Collections.Generic.List<uint> m_VDensity_Key_Poji_110;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Density_Key_Poji_120")]
        public uint m_FDensity_Key_Poji_120;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Color_Key_Media")]
        public uint m_FColor_Key_Media;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Density_Key_Media")]
        public uint m_FDensity_Key_Media;

        /// <summary>
        /// Repeated element list; the values [3, 5] are written as two Color_Key_RawMedia elements,
        /// and reading them back gives the same order.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="Color_Key_RawMedia")]
        public System.Collections.Generic.List<uint> m_VColor_Key_RawMedia;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Density_Key_RawMedia")]
        public System.Collections.Generic.List<uint> m_VDensity_Key_RawMedia;

        /// <summary>
        /// Only the four list fields need creating; the single uint entries start at 0.
        /// </summary>
        public Key_Change_Rate()
        {
            this.m_VColor_Key_Poji_110 = new System.Collections.Generic.List<uint>();
            this.m_VDensity_Key_Poji_110 = new System.Collections.Generic.List<uint>();
            this.m_VColor_Key_RawMedia = new System.Collections.Generic.List<uint>();
            this.m_VDensity_Key_RawMedia = new System.Collections.Generic.List<uint>();
        }
    }

    /// <summary>
    /// Top of the image processing parameter tree, holding the configuration node and the colour
    /// management node.
    /// </summary>
    public class ImgProcParam_Settings
    {

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        [System.Xml.Serialization.XmlElementAttribute(ElementName="ImgProcParamConfig")]
        public ImgProcParamConfig m_FImgProcParamConfig;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Color_Management")]
        public Color_Management m_FColor_Management;

        /// <summary>
        /// Both children are created here so that a partly filled document still yields a complete
        /// object graph.
        /// </summary>
        public ImgProcParam_Settings()
        {
            this.m_FImgProcParamConfig = new ImgProcParamConfig();
            this.m_FColor_Management = new Color_Management();
        }
    }

    /// <summary>
    /// Groups the function parameters, lens aberration correction, scanner slope and MasterDSA
    /// nodes under ImgProcParamConfig.
    /// </summary>
    public class ImgProcParamConfig
    {

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        [System.Xml.Serialization.XmlElementAttribute(ElementName="FunctionParam")]
        public FunctionParam m_FFunctionParam;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="LensAberrationCorr")]
        public LensAberrationCorr m_FLensAberrationCorr;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="ScannerSlope")]
        public ScannerSlope m_FScannerSlope;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="MasterDSA")]
        public MasterDSA m_FMasterDSA;

        /// <summary>
        /// Constructs all four child nodes; a document that contains only FunctionParam still
        /// leaves the other three as default instances.
        /// </summary>
        public ImgProcParamConfig()
        {
            this.m_FFunctionParam = new FunctionParam();
            this.m_FLensAberrationCorr = new LensAberrationCorr();
            this.m_FScannerSlope = new ScannerSlope();
            this.m_FMasterDSA = new MasterDSA();
        }
    }

    /// <summary>
    /// Splits function parameters into the common, Nega, Posi and Media nodes.
    /// </summary>
    public class FunctionParam
    {

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        [System.Xml.Serialization.XmlElementAttribute(ElementName="CommonParam")]
        public CommonParam m_FCommonParam;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="NegaParam")]
        public NegaParam m_FNegaParam;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="PosiParam")]
        public PosiParam m_FPosiParam;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="MediaParam")]
        public MediaParam m_FMediaParam;

        /// <summary>
        /// Each child is allocated so a caller can write into, for example, m_FNegaParam.m_VMRto
        /// without checking for null first.
        /// </summary>
        public FunctionParam()
        {
            this.m_FCommonParam = new CommonParam();
            this.m_FNegaParam = new NegaParam();
            this.m_FPosiParam = new PosiParam();
            this.m_FMediaParam = new MediaParam();
        }
    }

    /// <summary>
    /// Uses signed int fields, unlike the uint settings above, so negative values such as -5 parse
    /// and round-trip here.
    /// </summary>
    public class NegaParam
    {

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        [System.Xml.Serialization.XmlElementAttribute(ElementName="ScnColSw")]
        public int m_FScnColSw;

        /// <summary>
        /// Repeated ScnDns entries; each pairs a switch with its own film size list.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="ScnDns")]
        public System.Collections.Generic.List<ScnDns> m_VScnDns;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="StdDnsSw")]
        public int m_FStdDnsSw;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="MLimPos")]
        public int m_FMLimPos;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="PLimPos")]
        public int m_FPLimPos;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="MLimRto")]
        public int m_FMLimRto;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="PLimRto")]
        public int m_FPLimRto;

        /// <summary>
        /// List of MRto entries; each value carries its own FilmSize list, so one value can apply
        /// to several sizes.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="MRto")]
        public System.Collections.Generic.List<MRto> m_VMRto;

        /// <summary>
        /// Mirrors m_VMRto with PRto entries and the PRtoVal element name.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="PRto")]
        public System.Collections.Generic.List<PRto> m_VPRto;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Scn")]
        public int m_FScn;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="REyeRto")]
        public int m_FREyeRto;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="TngLev")]
        public int m_FTngLev;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="CF")]
        public int m_FCF;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="StdColSw")]
        public int m_FStdColSw;

        /// <summary>
        /// Only the three list fields are created; the int fields start at 0.
        /// </summary>
        public NegaParam()
        {
            this.m_VScnDns = new System.Collections.Generic.List<ScnDns>();
            this.m_VMRto = new System.Collections.Generic.List<MRto>();
            this.m_VPRto = new System.Collections.Generic.List<PRto>();
        }
    }

    /// <summary>
    /// One switch value tied to zero or more FilmSize strings.
    /// </summary>
    public class ScnDns
    {

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        [System.Xml.Serialization.XmlElementAttribute(ElementName="ScnDnsSw")]
        public int m_FScnDnsSw;

        /// <summary>
        /// Film sizes are kept as raw strings with no parsing or validation, and duplicates are
        /// kept as written.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="FilmSize")]
        public System.Collections.Generic.List<string> m_VFilmSize;

        public ScnDns()
        {
            this.m_VFilmSize = new System.Collections.Generic.List<string>();
        }
    }

    /// <summary>
    /// Pairs one signed MRtoVal with the FilmSize strings it applies to.
    /// </summary>
    public class MRto
    {

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        [System.Xml.Serialization.XmlElementAttribute(ElementName="MRtoVal")]
        public int m_FMRtoVal;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="FilmSize")]
        public System.Collections.Generic.List<string> m_VFilmSize;

        public MRto()
        {
            this.m_VFilmSize = new System.Collections.Generic.List<string>();
        }
    }

    /// <summary>
    /// Same shape as MRto but read from PRtoVal, so the two kinds stay in separate lists.
    /// </summary>
    public class PRto
    {

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        [System.Xml.Serialization.XmlElementAttribute(ElementName="PRtoVal")]
        public int m_FPRtoVal;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="FilmSize")]
        public System.Collections.Generic.List<string> m_VFilmSize;

        public PRto()
        {
            this.m_VFilmSize = new System.Collections.Generic.List<string>();
        }
    }

    /// <summary>
    /// Posi parameters held as two lists of correction entries, each keyed by film sizes.
    /// </summary>
    public class PosiParam
    {

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Each ConCor element in the document adds one entry, and document order is kept.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="ConCor")]
        public System.Collections.Generic.List<ConCor> m_VConCor;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="ColCor")]
        public System.Collections.Generic.List<ColCor> m_VColCor;

        public PosiParam()
        {
            this.m_VConCor = new System.Collections.Generic.List<ConCor>();
            this.m_VColCor = new System.Collections.Generic.List<ColCor>();
        }
    }

    /// <summary>
    /// One ConCorInt value with its FilmSize list.
    /// </summary>
    public class ConCor
    {

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        [System.Xml.Serialization.XmlElementAttribute(ElementName="ConCorInt")]
        public int m_FConCorInt;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="FilmSize")]
        public System.Collections.Generic.List<string> m_VFilmSize;

        public ConCor()
        {
            this.m_VFilmSize = new System.Collections.Generic.List<string>();
        }
    }

    /// <summary>
    /// One ColCorInt value with its FilmSize list; the same layout as ConCor under a different
    /// element name.
    /// </summary>
    public class ColCor
    {

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        [System.Xml.Serialization.XmlElementAttribute(ElementName="ColCorInt")]
        public int m_FColCorInt;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="FilmSize")]
        public System.Collections.Generic.List<string> m_VFilmSize;

        public ColCor()
        {
            this.m_VFilmSize = new System.Collections.Generic.List<string>();
        }
    }

    /// <summary>
    /// A named setting entry with type and name string lists and three revise nodes.
    /// </summary>
    public class Setting
    {

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Type and Name are lists, so a document with several Type elements keeps all of them;
        /// nothing here ties the Type at index 0 to the Name at index 0.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="Type")]
        public System.Collections.Generic.List<string> m_VType;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Name")]
        public System.Collections.Generic.List<string> m_VName;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="MrgRevise")]
        public MrgRevise m_FMrgRevise;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="AbrRevise")]
        public AbrRevise m_FAbrRevise;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="DstRevise")]
        public DstRevise m_FDstRevise;

        /// <summary>
        /// Creates both lists and all three revise nodes so that a new Setting serializes to a
        /// complete element.
        /// </summary>
        public Setting()
        {
            this.m_VType = new System.Collections.Generic.List<string>();
            this.m_VName = new System.Collections.Generic.List<string>();
            this.m_FMrgRevise = new MrgRevise();
            this.m_FAbrRevise = new AbrRevise();
            this.m_FDstRevise = new DstRevise();
        }
    }

    /// <summary>
    /// Holds the reference slope and DX slope nodes.
    /// </summary>
    public class ScannerSlope
    {

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        [System.Xml.Serialization.XmlElementAttribute(ElementName="ReferenceSlope")]
        public ReferenceSlope m_FReferenceSlope;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="DxSlope")]
        public DxSlope m_FDxSlope;

        /// <summary>
        /// Both slope nodes start as default instances.
        /// </summary>
        public ScannerSlope()
        {
            this.m_FReferenceSlope = new ReferenceSlope();
            this.m_FDxSlope = new DxSlope();
        }
    }

    /// <summary>
    /// Film types, film sizes and slope entries are three separate lists; nothing here checks that
    /// their lengths match or pairs items by index.
    /// </summary>
    public class SlopeRegistration
    {

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        [System.Xml.Serialization.XmlElementAttribute(ElementName="FilmType")]
        public System.Collections.Generic.List<string> m_VFilmType;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="FilmSize")]
        public System.Collections.Generic.List<string> m_VFilmSize;

        /// <summary>
        /// Each SlopeInfoRef element becomes one entry holding a full set of adjustment values.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="SlopeInfoRef")]
        public System.Collections.Generic.List<SlopeInfoRef> m_VSlopeInfoRef;

        public SlopeRegistration()
        {
            this.m_VFilmType = new System.Collections.Generic.List<string>();
            this.m_VFilmSize = new System.Collections.Generic.List<string>();
            this.m_VSlopeInfoRef = new System.Collections.Generic.List<SlopeInfoRef>();
        }
    }

    /// <summary>
    /// One slope adjustment record: an unsigned type, signed cyan, magenta and yellow values, con
    /// and sat values, and a double Cor.
    /// </summary>
    public class SlopeInfoRef
    {

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Unsigned while the other values are signed, so a negative Type in the document fails to
        /// deserialize.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="Type")]
        public uint m_FType;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Cyan")]
        public int m_FCyan;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Magenta")]
        public int m_FMagenta;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Yellow")]
        public int m_FYellow;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Con")]
        public int m_FCon;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Sat")]
        public int m_FSat;

        /// <summary>
        /// Double written through XmlConvert in the invariant culture, so 0.5 is always written as
        /// "0.5" and never with a comma, whatever the machine locale.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="Cor")]
        public double m_FCor;
    }

    /// <summary>
    /// One DX registration: a signed number, string lists for codes, names and dates, slope entries
    /// and a lens correction type.
    /// </summary>
    public class DxRegistration
    {

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        [System.Xml.Serialization.XmlElementAttribute(ElementName="No")]
        public int m_FNo;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="DXCode")]
        public System.Collections.Generic.List<string> m_VDXCode;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Name")]
        public System.Collections.Generic.List<string> m_VName;

        /// <summary>
        /// Dates are kept as plain strings; no date parsing or format check takes place here.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="Date")]
        public System.Collections.Generic.List<string> m_VDate;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="SlopeInfoDx")]
        public System.Collections.Generic.List<SlopeInfoDx> m_VSlopeInfoDx;

        /// <summary>
        /// A single int, so a missing element leaves it at 0.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="LensAberrationCorrType")]
        public int m_FLensAberrationCorrType;

        /// <summary>
        /// Creates the four lists; m_FNo and m_FLensAberrationCorrType keep their default of 0.
        /// </summary>
        public DxRegistration()
        {
            this.m_VDXCode = new System.Collections.Generic.List<string>();
            this.m_VName = new System.Collections.Generic.List<string>();
            this.m_VDate = new System.Collections.Generic.List<string>();
            this.m_VSlopeInfoDx = new System.Collections.Generic.List<SlopeInfoDx>();
        }
    }

    /// <summary>
    /// Same fields and element names as SlopeInfoRef, but a separate type so DX entries and
    /// reference entries cannot be mixed in one list.
    /// </summary>
    public class SlopeInfoDx
    {

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Type")]
        public uint m_FType;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Cyan")]
        public int m_FCyan;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Magenta")]
        public int m_FMagenta;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Yellow")]
        public int m_FYellow;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Con")]
        public int m_FCon;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Sat")]
        public int m_FSat;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="Cor")]
        public double m_FCor;
    }

    /// <summary>
    /// DSA information: input media and media info strings, two auto contrast nodes, four signed
    /// values and two lists of signed slope values.
    /// </summary>
    public class DSAInfo
    {

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        [System.Xml.Serialization.XmlElementAttribute(ElementName="InputMedia")]
        public System.Collections.Generic.List<string> m_VInputMedia;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="MediaInfo")]
        public System.Collections.Generic.List<string> m_VMediaInfo;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="AutoContrast1")]
        public AutoContrast1 m_FAutoContrast1;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="AutoContrast2")]
        public AutoContrast2 m_FAutoContrast2;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="AsVal")]
        public int m_FAsVal;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="SatVal")]
        public int m_FSatVal;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="GrainVal")]
        public int m_FGrainVal;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="PntMode")]
        public int m_FPntMode;

        /// <summary>
        /// The R and B slope values are separate lists, and their lengths are not checked against
        /// each other.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="SlopeRVal")]
        public System.Collections.Generic.List<int> m_VSlopeRVal;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="SlopeBVal")]
        public System.Collections.Generic.List<int> m_VSlopeBVal;

        /// <summary>
        /// All lists and both auto contrast nodes are created so that every field is non-null after
        /// construction.
        /// </summary>
        public DSAInfo()
        {
            this.m_VInputMedia = new System.Collections.Generic.List<string>();
            this.m_VMediaInfo = new System.Collections.Generic.List<string>();
            this.m_FAutoContrast1 = new AutoContrast1();
            this.m_FAutoContrast2 = new AutoContrast2();
            this.m_VSlopeRVal = new System.Collections.Generic.List<int>();
            this.m_VSlopeBVal = new System.Collections.Generic.List<int>();
        }
    }

    /// <summary>
    /// Three signed values written as AcVal, AcSVal and AcHVal; a missing element leaves that value
    /// at 0.
    /// </summary>
    public class AutoContrast1
    {

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        [System.Xml.Serialization.XmlElementAttribute(ElementName="AcVal")]
        public int m_FAcVal;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="AcSVal")]
        public int m_FAcSVal;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="AcHVal")]
        public int m_FAcHVal;
    }
}
