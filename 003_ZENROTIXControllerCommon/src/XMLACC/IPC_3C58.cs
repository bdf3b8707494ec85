/*
 * Defines the XML shape of the 3C58 message for XmlSerializer: an IPC_3C58 root holds a header and
 * an IPC_Body_3C58 body, and each carries xml:space="preserve" so that readers keep whitespace in
 * text content. Building the root also builds both parts, so a caller can fill in fields and
 * serialize with no null checks.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC {
    public class IPC_3C58 {
        [XmlElement("IPC_Header")]
        public IPC_Header               m_FIPC_Header;
        [XmlElement("IPC_Body_3C58")]
        public IPC_Body_3C58            m_FIPC_Body_3C58;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string                   Space = "preserve";

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor. Creating both parts here
        /// means a new message is written with both elements present, because null class fields
        /// would simply be left out.
        /// </summary>
        public IPC_3C58() {
            m_FIPC_Header           = new IPC_Header();
            m_FIPC_Body_3C58        = new IPC_Body_3C58();
        }
    }

    public class IPC_Body_3C58 {
        [XmlElement("TalmevexXMLVersion")]
        public uint                     m_FTalmevexXMLVersion;                                       // 임시 XML Version
        [XmlElement("Is_Reorder")]
        public uint                     m_FIs_Reorder;                                          // Reorder  0: Mew Check
        [XmlElement("Judge_Method")]
        public uint                     m_FJudge_Method;                                        // Order 판단 기준
        /// <summary>
        /// Each string becomes its own Reference_Number element with no wrapper around it. An empty
        /// list writes nothing, and reading adds one entry for each element found.
        /// </summary>
        [XmlElement("Reference_Number")]
        public List<string>             m_VReference_Number;                                    // Reference No
        [XmlElement("Host")]
        public List<string>             m_VHost;                                                // HostID 
        [XmlElement("Result")]
        public uint                     m_FResult;                                              // 3C53 수신처리 결과
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string                   Space = "preserve";

        public IPC_Body_3C58() {
            m_VReference_Number     = new List<string>();
            m_VHost                 = new List<string>();
        }
    }
}
