/*
 * Groups the scanner-side and controller-side settings under one element. The constructor creates
 * both children, so neither is null on a new instance and both are written when it is serialized.
 */
using System;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// Scan_SettingSubClass
    /// </summary>
    public class Scan_Setting
    {
        [XmlElement("Scanner_Setting")]
        public Scanner_Setting m_FScanner_Setting;

        [XmlElement("Controller_Setting")]
        public Controller_Setting m_FController_Setting;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";

        public Scan_Setting()
        {
            m_FScanner_Setting = new Scanner_Setting();
            m_FController_Setting = new Controller_Setting();
        }
    }
}
