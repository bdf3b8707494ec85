using System;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// エラー検索結果（IPC 0x7004 で渡されるファイル）：発生中のエラーの一覧
    /// </summary>
    public class ErrorSearch
    {
        [XmlElement("TalmevexXMLVersion")]
        public UInt32 m_FTalmevexXMLVersion;
        [XmlElement("ThisErrorOccured")]
        public ThisErrorOccured m_FThisErrorOccured;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public ErrorSearch()
        {
            m_FThisErrorOccured = new ThisErrorOccured();
        }
    }
}
