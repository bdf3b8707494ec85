/*
 * Pairs one Scan_Condition with one Scan_Env. Both are created in the constructor, so a new
 * instance serializes both child elements, each with its own xml:space attribute.
 */
using System;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// Scanner_Settingサブクラス
    /// </summary>
    public class Scanner_Setting
    {
        [XmlElement("Scan_Condition")]
        public Scan_Condition m_FScan_Condition;

        [XmlElement("Scan_Env")]
        public Scan_Env m_FScan_Env;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";

        public Scanner_Setting()
        {
            m_FScan_Condition = new Scan_Condition();
            m_FScan_Env = new Scan_Env();
        }
    }
}
