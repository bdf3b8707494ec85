/*
 * Defines the C301 message: a wrapper around a header and a body, where the body has Result and
 * Type codes and a list of serial number strings. Each string in the list becomes its own
 * SerialNumber element, written after Type.
 */
using System;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// @•íİ’èÊí // C301
    /// </summary>
    public class IPC_C301
    {
        /// <summary>
        /// IPCÊ’mƒwƒbƒ_[•”
        /// </summary>
        [XmlElement("IPC_Header")]
        public IPC_Header m_FIPC_Header;
        /// <summary>
        /// @íİ’èŒ‹‰Ê ŒvZŒ‹‰Ê“à—e
        /// </summary>
        [XmlElement("IPC_Body_C301")]
        public IPC_Body_C301 m_FIPC_Body_C301;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Creates the header and body so that neither is left out of the XML.
        /// </summary>
        public IPC_C301()
        {
            m_FIPC_Header               = new IPC_Header();

            m_FIPC_Body_C301            = new IPC_Body_C301();
        }
    }

    /// <summary>
    /// C301 @í@Ú×Ï—Ê   @íİ’约Ê
    /// </summary>
    public class IPC_Body_C301
    {
        /// <summary>
        /// "1" : TalmevexXMLVersion
        /// </summary>
        [XmlElement("TalmevexXMLVersion")]
        public uint m_FTalmevexXMLVersion;
        /// <summary>
        /// "2" : Result
        /// </summary>
        [XmlElement("Result")]
        public uint m_FResult;
        /// <summary>
        /// "3" : Type
        /// </summary>
        [XmlElement("Type")]
        public uint m_FType;
        /// <summary>
        /// "4" : SerialNumber   @•
        /// </summary>
        [XmlElement("SerialNumber")]
        public System.Collections.Generic.List<string> m_VSerialNumber;
        /// <summary>
        /// Declared after the list but still written on the body's start tag, since it is an
        /// attribute.
        /// </summary>
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Only the list needs creating here; Result and Type start at 0 and are written as 0.
        /// </summary>
        public IPC_Body_C301()
        {
            m_VSerialNumber                 = new System.Collections.Generic.List<string>();
        }
    }

}
