using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// Header of the IPC_xxxx messages: the message ID as text, e.g. "0x1001".
    /// </summary>
    public class IPC_Header
    {
        [XmlElement("MessageID")]
        public string m_FMessageID;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }
}
