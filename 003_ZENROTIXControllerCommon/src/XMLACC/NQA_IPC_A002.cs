/*
 * Maps the NQA A002 status reply to XML through XmlSerializer. The body mixes plain uint state and
 * setup fields, which are always written, with list fields for error numbers and messages, machine
 * type name and printer flags, which are written once per entry.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace ZENROTIX.Controller.Common.XMLACC {
    public class NQA2XML_A002 {
        [XmlElement("IPC_Header_NQA")]
        public List<IPC_Header_NQA> m_VIPC_Header_NQA;
        [XmlElement("IPC_Body_A002")]
        public IPC_Body_A002        m_FIPC_Body_A002;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string               Space = "preserve";

        public NQA2XML_A002() {
            m_VIPC_Header_NQA       = new List<IPC_Header_NQA>();
            m_FIPC_Body_A002        = new IPC_Body_A002();
        }
    }

    // Command FORM "cmd01.002"
    public class IPC_Body_A002 {
        /// <summary>
        /// The four state codes are uint with no mapping of their values here, so any number passes
        /// through unchanged.
        /// </summary>
        [XmlElement("PrnState")]
        public uint                 m_FPrnState;
        [XmlElement("RcvState")]
        public uint                 m_FRcvState;
        [XmlElement("LsrState")]
        public uint                 m_FLsrState;
        [XmlElement("PrcState")]
        public uint                 m_FPrcState;
        /// <summary>
        /// ErrorNo and ErrorMsg are separate lists, and nothing here keeps them the same length, so
        /// pairing them by index needs a length check.
        /// </summary>
        [XmlElement("ErrorNo")]
        public List<string>         m_VErrorNo;
        [XmlElement("ErrorMsg")]
        public List<string>         m_VErrorMsg;
        [XmlElement("StartUp")]
        public uint                 m_FStartUp;
        [XmlElement("RefillWater")]
        public uint                 m_FRefillWater;
        [XmlElement("DailySetup")]
        public uint                 m_FDailySetup;
        [XmlElement("ControlStrip")]
        public uint                 m_FControlStrip;
        [XmlElement("MachineTypeName")]
        public List<string>         m_VMachineTypeName;
        /// <summary>
        /// IsProPrinter, FasState and FadAttachNo are uint lists, so a missing element gives an
        /// empty list rather than 0, which lets a reader tell a value that was not sent from a sent
        /// 0.
        /// </summary>
        [XmlElement("IsProPrinter")]
        public List<uint>           m_VIsProPrinter;
        [XmlElement("FasState")]
        public List<uint>           m_VFasState;
        [XmlElement("FadAttachNo")]
        public List<uint>           m_VFadAttachNo;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string               Space = "preserve";

        /// <summary>
        /// Creates the six list fields. The uint state fields start at 0.
        /// </summary>
        public IPC_Body_A002() {
            m_VErrorNo              = new List<string>();
            m_VErrorMsg             = new List<string>();
            m_VMachineTypeName      = new List<string>();
            m_VIsProPrinter         = new List<uint>();
            m_VFasState             = new List<uint>();
            m_VFadAttachNo          = new List<uint>();
        }
    }
}
