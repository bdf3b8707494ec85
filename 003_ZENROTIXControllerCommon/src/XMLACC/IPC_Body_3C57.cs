using System;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC {
    /// <summary>
    /// Body only, with no wrapper type shown here. Every field is a uint, so an absent element
    /// deserializes as 0.
    /// </summary>
    public class IPC_Body_3C57 {
        [XmlElement("TalmevexXMLVersion")]
        public uint m_FTalmevexXMLVersion;                                                            // 임시 XML Version
        [XmlElement("Picture_Care_Plus_Connection")]
        public uint m_FPicture_Care_Plus_Connection;                                             // Picture Care Plus Connection 여부
        [XmlElement("Surface_1")]
        public uint m_FSurface_1;                                                                // 매직시 도출면 D : 0x01 P : 0x02 DP : 0x03
        [XmlElement("Surface_2")]
        public uint m_FSurface_2;                                                                // 매직시 도출면 D : 0x01 P : 0x02 DP : 0x03
        [XmlElement("Surface_3")]
        public uint m_FSurface_3;                                                                // 매직시 도출면 D : 0x01 P : 0x02 DP : 0x03, 예비
        [XmlElement("Surface_4")]
        public uint m_FSurface_4;                                                                // 매직시 도출면 D : 0x01 P : 0x02 DP : 0x03, 예비
        /// <summary>
        /// Sets xml:space="preserve" so that leading and trailing spaces in string content survive
        /// the round trip between processes.
        /// </summary>
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string                   Space = "preserve";
    }
}
