/*
 * Root wrapper for B321 that serializes an IPC_Header element and then an IPC_Body_B321 element,
 * with xml:space="preserve" on the root.
 */
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// B321 @í‚ğİ’èv‹
    /// </summary>
    public class IPC_B321
    {
        /// <summary>
        /// IPCÊ’mƒwƒbƒ_[•”
        /// </summary>
        [XmlElement("IPC_Header")]
        public IPC_Header m_FIPC_Header;
        /// <summary>
        /// B321 @í‚ğİ’èv‹ Bodyî•ñ
        /// </summary>
        [XmlElement("IPC_Body_B321")]
        public IPC_Body_B321 m_FIPC_Body_B321;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Creates both parts ahead of time so callers can set body fields without a null check.
        /// </summary>
        public IPC_B321()
        {
            m_FIPC_Header               = new IPC_Header();

            m_FIPC_Body_B321            = new IPC_Body_B321();
        }
    }

}
