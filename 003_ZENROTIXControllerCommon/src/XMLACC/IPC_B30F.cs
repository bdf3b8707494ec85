/*
 * Defines the B30F message as a wrapper around a header and a body. The body holds a version
 * number, a Request code and a Printers_Info object, written in that order.
 */
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// B30F –ß‚³‚ê‚éó’èî•ñv‹
    /// </summary>
    public class IPC_B30F
    {
        /// <summary>
        /// IPCÊ’mƒwƒbƒ_[•”
        /// </summary>
        [XmlElement("IPC_Header")]
        public IPC_Header m_FIPC_Header;
        /// <summary>
        /// B30F –ß‚³‚ê‚éó’èî•ñv‹ Bodyî•ñ
        /// </summary>
        [XmlElement("IPC_Body_B30F")]
        public IPC_Body_B30F m_FIPC_Body_B30F;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_B30F()
        {
            m_FIPC_Header               = new IPC_Header();

            m_FIPC_Body_B30F            = new IPC_Body_B30F();
        }
    }

    /// <summary>
    /// B30F –ß‚³‚ê‚éó’èî•ñv‹ Bodyî•ñ
    /// </summary>
    public class IPC_Body_B30F
    {
        /// <summary>
        /// "1" : TalmevexXMLVersion
        /// </summary>
        [XmlElement("TalmevexXMLVersion")]
        public uint m_FTalmevexXMLVersion;
        /// <summary>
        /// "3" : Request
        /// 1 : P_o~›
        /// 2 : P_o~fl“]
        /// </summary>
        [XmlElement("Request")]
        public uint m_FRequest;
        /// <summary>
        /// Lands on the IPC_Body_B30F start tag as xml:space, whatever its position among the
        /// element fields.
        /// </summary>
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        /// <summary>
        /// "5" : v‹Œô‚ÌPrinters_Infoî•ñ
        /// </summary>
        [XmlElement("Printers_Info")]
        public Printers_Info m_FPrinters_Info;
        /// <summary>
        /// Creates Printers_Info so it is written even if never set. m_FRequest defaults to 0,
        /// which is neither of the two values listed in its comment.
        /// </summary>
        public IPC_Body_B30F()
        {
            m_FPrinters_Info                = new Printers_Info();
        }
    }

}
