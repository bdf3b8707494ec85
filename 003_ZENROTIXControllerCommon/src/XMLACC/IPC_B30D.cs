/*
 * Defines the B30D message: a wrapper around a header and a body, where the body holds a version
 * number and otherwise only uint lists. Each list is written as a run of repeated elements named
 * after it, in declaration order: the Result entries, then nine DailyFilm groups, then nine
 * TotalFilm groups. The constructor allocates all nineteen lists empty. A freshly built body
 * therefore serializes only TalmevexXMLVersion and the xml:space attribute until values are added.
 */
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// B30D Totalv‹
    /// </summary>
    public class IPC_B30D
    {
        /// <summary>
        /// IPCÊ’mƒwƒbƒ_[•”
        /// </summary>
        [XmlElement("IPC_Header")]
        public IPC_Header m_FIPC_Header;
        /// <summary>
        /// B30D Totalv‹ Bodyî•ñ
        /// </summary>
        [XmlElement("IPC_Body_B30D")]
        public IPC_Body_B30D m_FIPC_Body_B30D;
        /// <summary>
        /// Emitted as xml:space="preserve" on the root element.
        /// </summary>
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Creates the header and body so a caller can fill the body lists directly.
        /// </summary>
        public IPC_B30D()
        {
            m_FIPC_Header               = new IPC_Header();

            m_FIPC_Body_B30D            = new IPC_Body_B30D();
        }
    }

    /// <summary>
    /// B30D Totalv‹ Bodyî•ñ
    /// </summary>
    public class IPC_Body_B30D
    {
        /// <summary>
        /// "1" : TalmevexXMLVersion
        /// </summary>
        [XmlElement("TalmevexXMLVersion")]
        public uint m_FTalmevexXMLVersion;
        /// <summary>
        /// Sits among the element fields but is written on the IPC_Body_B30D start tag, so it does
        /// not split the Result and DailyFilm runs.
        /// </summary>
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        /// <summary>
        /// "4" : Result
        /// </summary>
        [XmlElement("Result")]
        public System.Collections.Generic.List<uint> m_VResult;
        /// <summary>
        /// "5" : “–“ú•ª“¯‹LER
        /// 135 12ŽŽ
        /// </summary>
        [XmlElement("DailyFilm_135_12Koma")]
        public System.Collections.Generic.List<uint> m_VDailyFilm_135_12Koma;
        /// <summary>
        /// "5" : “–“ú•ª“¯‹LER
        /// 135 18ŽŽ
        /// </summary>
        [XmlElement("DailyFilm_135_18Koma")]
        public System.Collections.Generic.List<uint> m_VDailyFilm_135_18Koma;
        /// <summary>
        /// "5" : “–“ú•ª“¯‹LER
        /// 135 24ŽŽ
        /// </summary>
        [XmlElement("DailyFilm_135_24Koma")]
        public System.Collections.Generic.List<uint> m_VDailyFilm_135_24Koma;
        /// <summary>
        /// "5" : “–“ú•ª“¯‹LER
        /// 135 36ŽŽ
        /// </summary>
        [XmlElement("DailyFilm_135_36Koma")]
        public System.Collections.Generic.List<uint> m_VDailyFilm_135_36Koma;
        /// <summary>
        /// "5" : “–“ú•ª“¯‹LER
        /// 240 15ŽŽ
        /// </summary>
        [XmlElement("DailyFilm_240_15Koma")]
        public System.Collections.Generic.List<uint> m_VDailyFilm_240_15Koma;
        /// <summary>
        /// "5" : “–“ú•ª“¯‹LER
        /// 240 25ŽŽ
        /// </summary>
        [XmlElement("DailyFilm_240_25Koma")]
        public System.Collections.Generic.List<uint> m_VDailyFilm_240_25Koma;
        /// <summary>
        /// "5" : “–“ú•ª“¯‹LER
        /// 240 40ŽŽ
        /// </summary>
        [XmlElement("DailyFilm_240_40Koma")]
        public System.Collections.Generic.List<uint> m_VDailyFilm_240_40Koma;
        /// <summary>
        /// "5" : “–“ú•ª“¯‹LER
        /// 110 12ŽŽ
        /// </summary>
        [XmlElement("DailyFilm_110_12Koma")]
        public System.Collections.Generic.List<uint> m_VDailyFilm_110_12Koma;
        /// <summary>
        /// "5" : “–“ú•ª“¯‹LER
        /// 110 24ŽŽ
        /// </summary>
        [XmlElement("DailyFilm_110_24Koma")]
        public System.Collections.Generic.List<uint> m_VDailyFilm_110_24Koma;
        /// <summary>
        /// "6" : Æ‡‚ÆÅVˆÊ’u‚ÆˆÓ–¡‚É‚Â‚¢‚Ä‚Í‘œ‰¼’è‚ÌŠK‘w
        /// 135 12ŽŽ
        /// </summary>
        [XmlElement("TotalFilm_135_12Koma")]
        public System.Collections.Generic.List<uint> m_VTotalFilm_135_12Koma;
        /// <summary>
        /// "6" : Æ‡‚ÆÅVˆÊ’u‚ÆˆÓ–¡‚É‚Â‚¢‚Ä‚Í‘œ‰¼’è‚ÌŠK‘w
        /// 135 18ŽŽ
        /// </summary>
        [XmlElement("TotalFilm_135_18Koma")]
        public System.Collections.Generic.List<uint> m_VTotalFilm_135_18Koma;
        /// <summary>
        /// "6" : Æ‡‚ÆÅVˆÊ’u‚ÆˆÓ–¡‚É‚Â‚¢‚Ä‚Í‘œ‰¼’è‚ÌŠK‘w
        /// 135 24ŽŽ
        /// </summary>
        [XmlElement("TotalFilm_135_24Koma")]
        public System.Collections.Generic.List<uint> m_VTotalFilm_135_24Koma;
        /// <summary>
        /// "6" : Æ‡‚ÆÅVˆÊ’u‚ÆˆÓ–¡‚É‚Â‚¢‚Ä‚Í‘œ‰¼’è‚ÌŠK‘w
        /// 135 36ŽŽ
        /// </summary>
        [XmlElement("TotalFilm_135_36Koma")]
        public System.Collections.Generic.List<uint> m_VTotalFilm_135_36Koma;
        /// <summary>
        /// "6" : Æ‡‚ÆÅVˆÊ’u‚ÆˆÓ–¡‚É‚Â‚¢‚Ä‚Í‘œ‰¼’è‚ÌŠK‘w
        /// 240 15ŽŽ
        /// </summary>
        [XmlElement("TotalFilm_240_15Koma")]
        public System.Collections.Generic.List<uint> m_VTotalFilm_240_15Koma;
        /// <summary>
        /// "6" : Æ‡‚ÆÅVˆÊ’u‚ÆˆÓ–¡‚É‚Â‚¢‚Ä‚Í‘œ‰¼’è‚ÌŠK‘w
        /// 240 25ŽŽ
        /// </summary>
        [XmlElement("TotalFilm_240_25Koma")]
        public System.Collections.Generic.List<uint> m_VTotalFilm_240_25Koma;
        /// <summary>
        /// "6" : Æ‡‚ÆÅVˆÊ’u‚ÆˆÓ–¡‚É‚Â‚¢‚Ä‚Í‘œ‰¼’è‚ÌŠK‘w
        /// 240 40ŽŽ
        /// </summary>
        [XmlElement("TotalFilm_240_40Koma")]
        public System.Collections.Generic.List<uint> m_VTotalFilm_240_40Koma;
        /// <summary>
        /// "6" : Æ‡‚ÆÅVˆÊ’u‚ÆˆÓ–¡‚É‚Â‚¢‚Ä‚Í‘œ‰¼’è‚ÌŠK‘w
        /// 110 12ŽŽ
        /// </summary>
        [XmlElement("TotalFilm_110_12Koma")]
        public System.Collections.Generic.List<uint> m_VTotalFilm_110_12Koma;
        /// <summary>
        /// "6" : Æ‡‚ÆÅVˆÊ’u‚ÆˆÓ–¡‚É‚Â‚¢‚Ä‚Í‘œ‰¼’è‚ÌŠK‘w
        /// 110 24ŽŽ
        /// </summary>
        [XmlElement("TotalFilm_110_24Koma")]
        public System.Collections.Generic.List<uint> m_VTotalFilm_110_24Koma;
        /// <summary>
        /// XmlSerializer calls this before reading, so every list already exists and incoming
        /// elements are appended to these empty lists. A list with no matching elements simply
        /// stays empty rather than null.
        /// </summary>
        public IPC_Body_B30D()
        {
            // Repeated Result elements map here, so this body can carry several Result values,
            // unlike the single uint Result in the other bodies.
            m_VResult                       = new System.Collections.Generic.List<uint>();

            // One list per DailyFilm element name. The allocation order matches declaration order,
            // but only the field declarations decide the XML order.
            m_VDailyFilm_135_12Koma         = new System.Collections.Generic.List<uint>();
            // For example, adding 3 and 5 to m_VDailyFilm_135_12Koma writes two
            // DailyFilm_135_12Koma elements holding 3 and 5, placed before any
            // DailyFilm_135_18Koma element.
            m_VDailyFilm_135_18Koma         = new System.Collections.Generic.List<uint>();
            m_VDailyFilm_135_24Koma         = new System.Collections.Generic.List<uint>();
            m_VDailyFilm_135_36Koma         = new System.Collections.Generic.List<uint>();
            m_VDailyFilm_240_15Koma         = new System.Collections.Generic.List<uint>();
            m_VDailyFilm_240_25Koma         = new System.Collections.Generic.List<uint>();
            m_VDailyFilm_240_40Koma         = new System.Collections.Generic.List<uint>();
            m_VDailyFilm_110_12Koma         = new System.Collections.Generic.List<uint>();
            // This is the last daily group; its elements are written just before the first
            // TotalFilm_135_12Koma element.
            m_VDailyFilm_110_24Koma         = new System.Collections.Generic.List<uint>();

            // The TotalFilm lists mirror the DailyFilm lists name for name. Keeping the two runs
            // in step means adding a field and an allocation in each block.
            m_VTotalFilm_135_12Koma         = new System.Collections.Generic.List<uint>();
            m_VTotalFilm_135_18Koma         = new System.Collections.Generic.List<uint>();
            m_VTotalFilm_135_24Koma         = new System.Collections.Generic.List<uint>();
            m_VTotalFilm_135_36Koma         = new System.Collections.Generic.List<uint>();
            m_VTotalFilm_240_15Koma         = new System.Collections.Generic.List<uint>();
            m_VTotalFilm_240_25Koma         = new System.Collections.Generic.List<uint>();
            m_VTotalFilm_240_40Koma         = new System.Collections.Generic.List<uint>();
            m_VTotalFilm_110_12Koma         = new System.Collections.Generic.List<uint>();
            // An empty TotalFilm list writes no element at all, so a reader sees a missing group
            // rather than a zero.
            m_VTotalFilm_110_24Koma         = new System.Collections.Generic.List<uint>();
        }
    }

}
