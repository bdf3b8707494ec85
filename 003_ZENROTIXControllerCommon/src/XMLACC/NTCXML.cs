/*
 * Describes scanner capabilities for XmlSerializer. Every member is a list, so each capability
 * element may be absent or listed several times. Film sizes are grouped into
 * Support_Film_Size_Kind entries, each carrying its own film codes.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// NTC.XML ルートクラス
    /// </summary>
    public class NTCXML
    {
        [XmlElement("Scanner_AFC_Configuration")]
        public List<UInt32> m_VScanner_AFC_Configuration;

        [XmlElement("Support_AFC_Kind")]
        public List<UInt32> m_VSupport_AFC_Kind;

        [XmlElement("Support_Film_Color_Kind")]
        public List<UInt32> m_VSupport_Film_Color_Kind;

        [XmlElement("Support_OnePassSystem")]
        public List<UInt32> m_VSupport_OnePassSystem;

        [XmlElement("Support_Film_Size_Kind")]
        public List<Support_Film_Size_Kind> m_VSupport_Film_Size_Kind;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";

        /// <summary>
        /// With all lists empty, a new instance serializes to an element that carries only
        /// xml:space="preserve".
        /// </summary>
        public NTCXML()
        {
            m_VScanner_AFC_Configuration = new List<UInt32>();
            m_VSupport_AFC_Kind = new List<UInt32>();
            m_VSupport_Film_Color_Kind = new List<UInt32>();
            m_VSupport_OnePassSystem = new List<UInt32>();
            m_VSupport_Film_Size_Kind = new List<Support_Film_Size_Kind>();
        }
    }
}
