/*
 * Defines the header types used by every NQA2XML root above. IPC_Header_NQA holds a version, a
 * message ID and a list of Source_Info_NQA entries, each listing host, Thrd_ID, reply and forward
 * targets. Every field is a list created in its constructor, so any element may be absent or
 * repeated.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace ZENROTIX.Controller.Common.XMLACC {
    /// <summary>
    /// Its four fields are independent lists, so one entry may hold several hosts or reply targets,
    /// or none.
    /// </summary>
    public class Source_Info_NQA {
        [XmlElement("host")]
        public List<string>         m_Vhost;
        [XmlElement("Thrd_ID")]
        public List<string>         m_VThrd_ID;
        [XmlElement("Reply_To")]
        public List<string>         m_VReply_To;
        [XmlElement("Forward_To")]
        public List<string>         m_VForward_To;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string               Space = "preserve";

        public Source_Info_NQA() {
            m_Vhost                 = new List<string>();
            m_VThrd_ID              = new List<string>();
            m_VReply_To             = new List<string>();
            m_VForward_To           = new List<string>();
        }
    }

    /// <summary>
    /// Used inside each NQA2XML root through its m_VIPC_Header_NQA list. A header built here starts
    /// with no version, message ID or source elements.
    /// </summary>
    public class IPC_Header_NQA {
        [XmlElement("Version")]
        public List<string>             m_VVersion;
        [XmlElement("MessageID")]
        public List<string>             m_VMessageID;
        [XmlElement("Source_Info_NQA")]
        public List<Source_Info_NQA>    m_VSource_Info_NQA;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string                   Space = "preserve";

        public IPC_Header_NQA() {
            m_VVersion              = new List<string>();
            m_VMessageID            = new List<string>();
            m_VSource_Info_NQA      = new List<Source_Info_NQA>();
        }
    }
}
