/*
 * Maps the 3C5E message to XML through XmlSerializer: a root with a header, and a body that
 * identifies a message by main and sub type numbers and carries up to four additional texts. Each
 * additional text is a string list, so empty ones are left out of the output.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC {
    public class IPC_3C5E {
        [XmlElement("IPC_Header")]
        public IPC_Header               m_FIPC_Header;
        [XmlElement("IPC_Body_3C5E")]
        public IPC_Body_3C5E            m_FIPC_Body_3C5E;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string                   Space = "preserve";

        public IPC_3C5E() {
            m_FIPC_Header           = new IPC_Header();
            m_FIPC_Body_3C5E        = new IPC_Body_3C5E();
        }
    }

    // Message FORM "DATA01"
    public class IPC_Body_3C5E {
        [XmlElement("TalmevexXMLVersion")]
        public uint                     m_FTalmevexXMLVersion;
        /// <summary>
        /// Main_No and Sub_No together select the kind of message. Both are uint and always
        /// written, as 0 when unset.
        /// </summary>
        [XmlElement("Main_No")]
        public uint                     m_FMain_No;                                     // Message種別
        [XmlElement("Sub_No")]
        public uint                     m_FSub_No;                                      // Message種別Sub-type

        /// <summary>
        /// Four separate lists keep a distinct element name for each additional text. A list
        /// holding two strings writes two Add_String1 elements.
        /// </summary>
        [XmlElement("Add_String1")]                                                     
        public List<string>             m_VAdd_String1;                                 // Additional Information 1
        [XmlElement("Add_String2")]                                                     
        public List<string>             m_VAdd_String2;                                 // Additional Information 2
        [XmlElement("Add_String3")]                                                     
        public List<string>             m_VAdd_String3;                                 // Additional Information 3
        [XmlElement("Add_String4")]                                                     
        public List<string>             m_VAdd_String4;                                 // Additional Information 4
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string                   Space = "preserve";

        /// <summary>
        /// Creates all four lists so that callers can Add to them with no null check.
        /// </summary>
        public IPC_Body_3C5E() {
            m_VAdd_String1             = new List<string>();
            m_VAdd_String2             = new List<string>();
            m_VAdd_String3             = new List<string>();
            m_VAdd_String4             = new List<string>();
        }
    }
}
