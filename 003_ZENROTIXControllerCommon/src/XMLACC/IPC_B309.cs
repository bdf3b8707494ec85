/*
 * Message wrapper that XmlSerializer writes as an IPC_Header element followed by an IPC_Body_B309
 * element, because it follows field declaration order.
 */
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// B309 Š®—¹•ñ’m
    /// </summary>
    public class IPC_B309
    {
        /// <summary>
        /// IPCÊ’mƒwƒbƒ_[•”
        /// </summary>
        [XmlElement("IPC_Header")]
        public IPC_Header m_FIPC_Header;
        /// <summary>
        /// B309 Š®—¹•ñ’m Bodyî•ñ
        /// </summary>
        [XmlElement("IPC_Body_B309")]
        public IPC_Body_B309 m_FIPC_Body_B309;
        /// <summary>
        /// Written as xml:space="preserve" on the root element, which asks XML readers to keep
        /// whitespace inside text content.
        /// </summary>
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public IPC_B309()
        {
            m_FIPC_Header               = new IPC_Header();

            m_FIPC_Body_B309            = new IPC_Body_B309();
        }
    }

}
