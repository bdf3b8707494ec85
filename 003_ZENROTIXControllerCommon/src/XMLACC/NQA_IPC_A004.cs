/*
 * Maps the NQA A004 message to XML through XmlSerializer: a root with a header list and a body
 * holding only a job ID.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace ZENROTIX.Controller.Common.XMLACC {
    public class NQA2XML_A004 {
        [XmlElement("IPC_Header_NQA")]
        public List<IPC_Header_NQA> m_VIPC_Header_NQA;
        [XmlElement("IPC_Body_A004")]
        public IPC_Body_A004        m_FIPC_Body_A004;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string               Space = "preserve";

        public NQA2XML_A004() {
            m_VIPC_Header_NQA       = new List<IPC_Header_NQA>();
            m_FIPC_Body_A004        = new IPC_Body_A004();
        }
    }

    // Command FORM "cmd01.004"
    public class IPC_Body_A004 {
        /// <summary>
        /// Unlike the other text fields, JobID is a plain string. Left null, no JobID element is
        /// written, while an empty string writes an empty element.
        /// </summary>
        [XmlElement("JobID")]
        public string               m_FJobID;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string               Space = "preserve";
    }
}
