/*
 * Maps the NQA A001 reply to XML through XmlSerializer: an NQA2XML_A001 root with a list of
 * IPC_Header_NQA headers and an IPC_Body_A001 body that holds result codes and reason texts as
 * lists.
 */
using System.Xml.Serialization;
using System.Collections.Generic; 

namespace ZENROTIX.Controller.Common.XMLACC {
    public class NQA2XML_A001 {
        /// <summary>
        /// The header is a list, so the root may carry zero, one or several IPC_Header_NQA
        /// elements. A new instance has none, so a caller must add one for a header to be written.
        /// </summary>
        [XmlElement("IPC_Header_NQA")]
        public List<IPC_Header_NQA> m_VIPC_Header_NQA;
        [XmlElement("IPC_Body_A001")]
        public IPC_Body_A001        m_FIPC_Body_A001;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string               Space = "preserve";

        public NQA2XML_A001() {
            m_VIPC_Header_NQA       = new List<IPC_Header_NQA>();
            m_FIPC_Body_A001        = new IPC_Body_A001();
        }
    }

    // Command FORM "cmd01.001"
    public class IPC_Body_A001 {
        /// <summary>
        /// Result is a list of uint, so a missing Result element reads back as an empty list, not
        /// as 0.
        /// </summary>
        [XmlElement("Result")]
        public List<uint>           m_VResult;
        [XmlElement("Reason")]
        public List<string>         m_VReason;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string               Space = "preserve";

        public IPC_Body_A001() {
            m_VResult               = new List<uint>();
            m_VReason               = new List<string>();
        }
    }
}
