/*
 * Holds a completion document's version and delete-folder flag. Both are always written as
 * elements and read back as 0 when missing.
 */
using System;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// NHF_Plus_Complete.xml ルートクラス
    /// </summary>
    public class NHF_Plus_Complete
    {
        [XmlElement("Version")]
        public UInt32 m_FVersion;

        [XmlElement("Delete_Folder")]
        public UInt32 m_FDelete_Folder;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";
    }
}
