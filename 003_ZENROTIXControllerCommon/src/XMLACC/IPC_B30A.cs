/*
 * Root wrapper that pairs an IPC_Header with an IPC_Body_B30A for XML serialization. The header
 * element is written first because XmlSerializer follows field order.
 */
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// B30A ó’èó‹µvÖ‘„
    /// </summary>
    /// <remarks>
    /// Å‚Ìó’è‚Ææ‚¯‚ğCTRL->CMDTRL“¦‚·
    /// CMD->NQC“¦‚·‚æ‚¤
    /// </remarks>
    public class IPC_B30A
    {
        /// <summary>
        /// IPCÊ’mƒwƒbƒ_[•”
        /// </summary>
        [XmlElement("IPC_Header")]
        public IPC_Header m_FIPC_Header;
        /// <summary>
        /// B30A ó’èó‹µvÖ‘„ Bodyî•ñ
        /// </summary>
        [XmlElement("IPC_Body_B30A")]
        public IPC_Body_B30A m_FIPC_Body_B30A;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Both parts are created here so neither is null after construction. XmlSerializer calls
        /// this parameterless constructor before it fills the fields when reading.
        /// </summary>
        public IPC_B30A()
        {
            m_FIPC_Header               = new IPC_Header();

            m_FIPC_Body_B30A            = new IPC_Body_B30A();
        }
    }

}
