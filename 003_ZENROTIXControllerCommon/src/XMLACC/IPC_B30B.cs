/*
 * Defines the B30B message: a root wrapper holding a header and a body, a body made of scalar
 * counts and settings, and two element types that repeat inside that body. XmlSerializer writes
 * IPC_Body_B30B's fields in declaration order. Each List field is emitted as a run of sibling
 * elements with no wrapping element. The constructors create every nested object and list ahead of
 * time, so callers can add items at once and serialization meets no null there.
 */
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// B30B—\–ñó’èv‹
    /// </summary>
    public class IPC_B30B
    {
        /// <summary>
        /// IPCÊ’mƒwƒbƒ_[•”
        /// </summary>
        [XmlElement("IPC_Header")]
        public IPC_Header m_FIPC_Header;
        /// <summary>
        /// B30B —\–ñó’èv‹ Bodyî•ñ
        /// </summary>
        [XmlElement("IPC_Body_B30B")]
        public IPC_Body_B30B m_FIPC_Body_B30B;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_B30B()
        {
            m_FIPC_Header               = new IPC_Header();

            m_FIPC_Body_B30B            = new IPC_Body_B30B();
        }
    }

    /// <summary>
    /// B30B—\–ñó’èv‹ Bodyî•ñ
    /// </summary>
    public class IPC_Body_B30B
    {
        /// <summary>
        /// "1" : TalmevexXMLVersion
        /// </summary>
        [XmlElement("TalmevexXMLVersion")]
        public uint m_FTalmevexXMLVersion;
        /// <summary>
        /// "3" : Result
        /// </summary>
        [XmlElement("Result")]
        public uint m_FResult;
        /// <summary>
        /// "4" : PriceSheetCount
        /// </summary>
        [XmlElement("PriceSheetCount")]
        public uint m_FPriceSheetCount;
        /// <summary>
        /// Declared between element fields, but as an attribute it goes on the IPC_Body_B30B start
        /// tag and does not change the order of the child elements.
        /// </summary>
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        /// <summary>
        /// Created in the constructor, so a PrintCH_Settings element is written even if the caller
        /// never assigns one.
        /// </summary>
        [XmlElement("PrintCH_Settings")]
        public PrintCH_Settings m_FPrintCH_Settings;
        /// <summary>
        /// "6" : OrderNo
        /// </summary>
        [XmlElement("OrderNo")]
        public uint m_FOrderNo;
        /// <summary>
        /// "7" : OrderPriority
        /// </summary>
        [XmlElement("OrderPriority")]
        public uint m_FOrderPriority;
        /// <summary>
        /// "8" : Input_Media_CHSID
        /// </summary>
        [XmlElement("Input_Media_CHSID")]
        public uint m_FInput_Media_CHSID;
        /// <summary>
        /// "10" : FilmType
        /// </summary>
        [XmlElement("FilmType")]
        public uint m_FFilmType;
        /// <summary>
        /// "11" : FIDNo
        /// </summary>
        [XmlElement("FIDNo")]
        public System.Collections.Generic.List<FIDNo> m_VFIDNo;
        /// <summary>
        /// Each entry becomes one CPH_PrintCount element placed between the FIDNo elements and
        /// PriceSystem; an empty list writes none.
        /// </summary>
        [XmlElement("CPH_PrintCount")]
        public System.Collections.Generic.List<CPH_PrintCount> m_VCPH_PrintCount;
        /// <summary>
        /// "26" : PriceSystem
        /// </summary>
        [XmlElement("PriceSystem")]
        public uint m_FPriceSystem;
        /// <summary>
        /// "101" : OutIndexCount
        /// </summary>
        [XmlElement("OutIndexCount")]
        public uint m_FOutIndexCount;
        /// <summary>
        /// Each OutMedia item becomes its own OutMedia element, and these are the last elements
        /// written in the body.
        /// </summary>
        [XmlElement("OutMedia")]
        public System.Collections.Generic.List<OutMedia> m_VOutMedia;
        /// <summary>
        /// The uint fields stay 0 and are still written, since value types are always serialized;
        /// only the object and list fields need creating here.
        /// </summary>
        public IPC_Body_B30B()
        {
            m_FPrintCH_Settings             = new PrintCH_Settings();

            m_VFIDNo                        = new System.Collections.Generic.List<FIDNo>();
            m_VCPH_PrintCount       = new System.Collections.Generic.List<CPH_PrintCount>();

            m_VOutMedia                         = new System.Collections.Generic.List<OutMedia>();
        }
    }

    /// <summary>
    /// 36 : CPH_PrintCount
    /// </summary>
    public class CPH_PrintCount
    {
        /// <summary>
        /// "36-4" : C_PrintCount
        /// I³”‚ğs‚í‚È‚¢ê‡‚Í0
        /// </summary>
        [XmlElement("C_PrintCount")]
        public uint m_FC_PrintCount;
        /// <summary>
        /// "36-5" : P_PrintCount
        /// I³”‚ğs‚í‚È‚¢ê‡‚Í0
        /// </summary>
        [XmlElement("P_PrintCount")]
        public uint m_FP_PrintCount;
        /// <summary>
        /// "36-6" : H_PrintCount
        /// I³”‚ğs‚í‚È‚¢ê‡‚Í0
        /// </summary>
        [XmlElement("H_PrintCount")]
        public uint m_FH_PrintCount;
        /// <summary>
        /// Appears as xml:space="preserve" on every CPH_PrintCount element written from the list.
        /// </summary>
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Empty constructor that XmlSerializer needs; the three counts default to 0 and all three
        /// elements are always written.
        /// </summary>
        public CPH_PrintCount()
        {
        }
    }

    /// <summary>
    /// 110 : OutMedia
    /// </summary>
    public class OutMedia
    {
        /// <summary>
        /// "110-1" : OutMediaCount
        /// 0z³”s‚í‚È‚¢‚Æ‚«‚ÍDefaultÝ’è‚É‚µ‚½‚ª‚Á‚Ä0ŒÅ’è
        /// 1` :o—Í”ŞˆÊ’u
        /// </summary>
        [XmlElement("OutMediaCount")]
        public uint m_FOutMediaCount;
        /// <summary>
        /// "110-5" : OutMediaServiceName
        /// As Stringi‚ ‚Æ“Ç‚Ş‚Ì‚I‚Å“®‚©‚·‚Æ‚«‚Í“¯‚¶‚à‚Ì‚ğI‚ñ‚Å‚¢‚é‰Â”Rj
        /// </summary>
        [XmlElement("OutMediaServiceName")]
        public string m_FOutMediaServiceName;
        /// <summary>
        /// "110-8" : OutImageCount
        /// s‚í‚È‚¢‚Æ‚«‚Í0
        /// </summary>
        [XmlElement("OutImageCount")]
        public uint m_FOutImageCount;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Parameterless constructor for XmlSerializer. m_FOutMediaServiceName stays null and is
        /// then left out of the XML, while both counts are written as 0.
        /// </summary>
        public OutMedia()
        {
        }
    }

}
