/*
 * Maps the NQA A005 message to XML through XmlSerializer: a root with a header list and a body
 * holding a job ID plus lists of FrameNo, PrintCnt, FrameNum and CmdFilePath values. The
 * constructor creates all the lists, while JobID stays null, and so unwritten, until set.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace ZENROTIX.Controller.Common.XMLACC {
    public class NQA2XML_A005 {
        [XmlElement("IPC_Header_NQA")]
        public List<IPC_Header_NQA> m_VIPC_Header_NQA;
        [XmlElement("IPC_Body_A005")]
        public IPC_Body_A005        m_FIPC_Body_A005;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string               Space = "preserve";

        public NQA2XML_A005() {
            m_VIPC_Header_NQA       = new List<IPC_Header_NQA>();
            m_FIPC_Body_A005        = new IPC_Body_A005();
        }
    }

    // Command FORM "cmd01.005"
    public class IPC_Body_A005 {
        [XmlElement("JobID")]
        public string               m_FJobID;
        /// <summary>
        /// These four lists have no enforced link between them. If read by position, frames 1 and 2
        /// printed 3 times each would appear as FrameNo 1, 2 and PrintCnt 3, 3, so their counts
        /// must match.
        /// </summary>
        [XmlElement("FrameNo")]
        public List<uint>           m_VFrameNo;
        [XmlElement("PrintCnt")]
        public List<uint>           m_VPrintCnt;
        [XmlElement("FrameNum")]
        public List<string>         m_VFrameNum;
        [XmlElement("CmdFilePath")]
        public List<string>         m_VCmdFilePath;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string               Space = "preserve";

        public IPC_Body_A005() {
            m_VFrameNo              = new List<uint>();
            m_VPrintCnt             = new List<uint>();
            m_VFrameNum             = new List<string>();
            m_VCmdFilePath          = new List<string>();
        }
    }
}
