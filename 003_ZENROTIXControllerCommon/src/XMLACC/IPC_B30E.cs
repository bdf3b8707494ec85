/*
 * Defines the B30E message: a wrapper around a header and a body, where the body carries three
 * uint fields and a Printers_Info object. The constructors create the header, the body and the
 * Printers_Info object, so serializing a new instance writes the body's elements with uint values
 * of 0.
 */
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// B30E ó‹µvÖ‘„
    /// </summary>
    public class IPC_B30E
    {
        /// <summary>
        /// IPCÊ’mƒwƒbƒ_[•”
        /// </summary>
        [XmlElement("IPC_Header")]
        public IPC_Header m_FIPC_Header;
        /// <summary>
        /// B30E ó‹µvÖ‘„ Bodyî•ñ
        /// </summary>
        [XmlElement("IPC_Body_B30E")]
        public IPC_Body_B30E m_FIPC_Body_B30E;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_B30E()
        {
            m_FIPC_Header               = new IPC_Header();

            m_FIPC_Body_B30E            = new IPC_Body_B30E();
        }
    }

    /// <summary>
    /// B30E ó‹µvÖ‘„ Bodyî•ñ
    /// </summary>
    public class IPC_Body_B30E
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
        /// "5" : Reason
        /// </summary>
        [XmlElement("Reason")]
        public uint m_FReason;
        /// <summary>
        /// Written as an attribute on IPC_Body_B30E, so its place between Reason and Printers_Info
        /// does not shift the elements.
        /// </summary>
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        /// <summary>
        /// "6" : Printers_Info
        /// </summary>
        [XmlElement("Printers_Info")]
        public Printers_Info m_FPrinters_Info;
        /// <summary>
        /// Only Printers_Info needs creating here; without it, the null field would be left out of
        /// the XML entirely.
        /// </summary>
        public IPC_Body_B30E()
        {
            m_FPrinters_Info                = new Printers_Info();
        }
    }
}
