/*
 * Defines the B320 message: a wrapper around a header and a body, where the body holds a version
 * number and a list of Tmpl_PrintChInfo items. Each list item is written as its own
 * Tmpl_PrintChInfo element directly inside the body.
 */
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// B320 _CŠÇ—î•ñv‹
    /// </summary>
    public class IPC_B320
    {
        /// <summary>
        /// IPCÊ’mƒwƒbƒ_[•”
        /// </summary>
        [XmlElement("IPC_Header")]
        public IPC_Header m_FIPC_Header;
        /// <summary>
        /// B320 _CŠÇ—î•ñv‹ Bodyî•ñ
        /// </summary>
        [XmlElement("IPC_Body_B320")]
        public IPC_Body_B320 m_FIPC_Body_B320;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Creates an empty header and body; their fields keep their defaults until a caller fills
        /// them.
        /// </summary>
        public IPC_B320()
        {
            m_FIPC_Header               = new IPC_Header();

            m_FIPC_Body_B320            = new IPC_Body_B320();
        }
    }

    /// <summary>
    /// B320 _CŠÇ—î•ñv‹ Bodyî•ñ
    /// </summary>
    public class IPC_Body_B320
    {
        /// <summary>
        /// "1" : TalmevexXMLVersion
        /// </summary>
        [XmlElement("TalmevexXMLVersion")]
        public uint m_FTalmevexXMLVersion;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        /// <summary>
        /// "B325 Template_PrintChInfo
        /// </summary>
        [XmlElement("Tmpl_PrintChInfo")]
        public System.Collections.Generic.List<Tmpl_PrintChInfo> m_VTmpl_PrintChInfo;
        /// <summary>
        /// Starts the list empty, so a new body serializes with no Tmpl_PrintChInfo elements until
        /// items are added.
        /// </summary>
        public IPC_Body_B320()
        {
            m_VTmpl_PrintChInfo             = new System.Collections.Generic.List<Tmpl_PrintChInfo>();
        }
    }

}
