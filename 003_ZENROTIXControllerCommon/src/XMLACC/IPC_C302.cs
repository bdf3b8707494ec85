/*
 * Root wrapper for C302 that XmlSerializer writes as an IPC_Header element followed by an
 * IPC_Body_C302 element.
 */
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// AXzîşF—v‹ C302
    /// </summary>
    public class IPC_C302
    {
        /// <summary>
        /// IPCÊ’mƒwƒbƒ_[•”
        /// </summary>
        [XmlElement("IPC_Header")]
        public IPC_Header m_FIPC_Header;
        /// <summary>
        /// C302 AXzîşFŒ‹‰Ê ŒvZŒ‹‰Ê“à—e
        /// </summary>
        [XmlElement("IPC_Body_C302")]
        public IPC_Body_C302 m_FIPC_Body_C302;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Creates both parts up front; a part later set to null would simply be left out of the
        /// XML.
        /// </summary>
        public IPC_C302()
        {
            m_FIPC_Header               = new IPC_Header();

            m_FIPC_Body_C302            = new IPC_Body_C302();
        }
    }

}
