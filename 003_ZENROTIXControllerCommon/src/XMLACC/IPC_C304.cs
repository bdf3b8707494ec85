/*
 * Root wrapper for C304, serialized as IPC_Header then IPC_Body_C304, with xml:space="preserve" as
 * a root attribute.
 */
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// \‚ÉİÚ´Êİ’èv‹ // C304
    /// </summary>
    public class IPC_C304
    {
        /// <summary>
        /// IPCÊ’mƒwƒbƒ_[•”
        /// </summary>
        [XmlElement("IPC_Header")]
        public IPC_Header m_FIPC_Header;
        /// <summary>
        /// C304@\‚ÉİÚ´Êİ’èv‹ Ú×Œ‹‰Ê“à—e
        /// </summary>
        [XmlElement("IPC_Body_C304")]
        public IPC_Body_C304 m_FIPC_Body_C304;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Parameterless so XmlSerializer can build it when reading; the fresh parts are then
        /// filled from the XML.
        /// </summary>
        public IPC_C304()
        {
            m_FIPC_Header               = new IPC_Header();

            m_FIPC_Body_C304            = new IPC_Body_C304();
        }
    }
}
