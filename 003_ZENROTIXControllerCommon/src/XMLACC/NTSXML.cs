/*
 * Root of the scan-settings document, wrapping one Scan_Setting. The constructor creates it, so
 * the whole nested tree exists as soon as an NTSXML is built.
 */
using System;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// NTS.XML ルートクラス
    /// </summary>
    public class NTSXML
    {
        [XmlElement("Scan_Setting")]
        public Scan_Setting m_FScan_Setting;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";

        public NTSXML()
        {
            m_FScan_Setting = new Scan_Setting();
        }
    }
}
