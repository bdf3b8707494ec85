/*
 * Maps the NQA A003 message to XML through XmlSerializer. The body holds a list of Magazine_A003
 * entries, each with a paper width, surface, Remaind, feed, presence flag, paper name and extra
 * paper ids.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace ZENROTIX.Controller.Common.XMLACC {
    public class NQA2XML_A003 {
        [XmlElement("IPC_Header_NQA")]
        public List<IPC_Header_NQA> m_VIPC_Header_NQA;
        [XmlElement("IPC_Body_A003")]
        public IPC_Body_A003        m_FIPC_Body_A003;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string               Space = "preserve";

        public NQA2XML_A003() {
            m_VIPC_Header_NQA       = new List<IPC_Header_NQA>();
            m_FIPC_Body_A003        = new IPC_Body_A003();
        }
    }

    // Command FORM "cmd01.003"
    public class IPC_Body_A003 {
        /// <summary>
        /// Each magazine is written as its own Magazine_A003 element directly under the body, in
        /// list order. An empty list writes none.
        /// </summary>
        [XmlElement("Magazine_A003")]
        public List<Magazine_A003>  m_VMagazine_A003;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string               Space = "preserve";

        public IPC_Body_A003() {
            m_VMagazine_A003        = new List<Magazine_A003>();
        }
    }

    /// <summary>
    /// Each Magazine_A003 element also gets its own xml:space attribute, since Space is declared on
    /// every mapped class.
    /// </summary>
    public class Magazine_A003 {
        [XmlElement("PaperWidth")]
        public uint                 m_FPaperWidth;
        [XmlElement("Surface")]
        public uint                 m_FSurface;
        [XmlElement("Remaind")]
        public uint                 m_FRemaind;
        [XmlElement("Feed")]
        public uint                 m_FFeed;
        [XmlElement("PaperName")]
        public List<string>         m_VPaperName;
        [XmlElement("Presence")]
        public uint                 m_FPresence;
        /// <summary>
        /// ExpansionPaperId is a list, so one magazine may carry zero or several ids.
        /// </summary>
        [XmlElement("ExpansionPaperId")]
        public List<uint>           m_VExpansionPaperId;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string               Space = "preserve";

        public Magazine_A003() {
            m_VPaperName            = new List<string>();
            m_VExpansionPaperId     = new List<uint>();
        }
    }
}
