/*
 * Defines the B30C message as a wrapper around a header and a body. The body mixes scalar uint
 * fields, a PrintCH_Settings object, a list of order ID strings and an OutMediaCopy object. The
 * constructor creates every reference member, so none is null when a new instance is serialized.
 */
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// B30C ³‘Ì—\–ñó’èv‹
    /// </summary>
    public class IPC_B30C
    {
        /// <summary>
        /// IPCÊ’mƒwƒbƒ_[•”
        /// </summary>
        [XmlElement("IPC_Header")]
        public IPC_Header m_FIPC_Header;
        /// <summary>
        /// B30C ³‘Ì—\–ñó’èv‹ Bodyî•ñ
        /// </summary>
        [XmlElement("IPC_Body_B30C")]
        public IPC_Body_B30C m_FIPC_Body_B30C;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Builds an empty header and body for the caller to fill.
        /// </summary>
        public IPC_B30C()
        {
            m_FIPC_Header               = new IPC_Header();

            m_FIPC_Body_B30C            = new IPC_Body_B30C();
        }
    }

    /// <summary>
    /// B30C ³‘Ì—\–ñó’èv‹ Bodyî•ñ
    /// </summary>
    public class IPC_Body_B30C
    {
        /// <summary>
        /// "1" : TalmevexXMLVersion
        /// </summary>
        [XmlElement("TalmevexXMLVersion")]
        public uint m_FTalmevexXMLVersion;
        /// <summary>
        /// "3" : Result
        /// </summary>
        [XmlElement("Result")]
        public uint m_FResult;
        /// <summary>
        /// "4" : Request
        /// </summary>
        [XmlElement("Request")]
        public uint m_FRequest;
        /// <summary>
        /// "4" : PriceSheetCount
        /// </summary>
        [XmlElement("PriceSheetCount")]
        public uint m_FPriceSheetCount;
        /// <summary>
        /// Becomes an xml:space attribute on the body element, not a child element, so it does not
        /// affect element order.
        /// </summary>
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        [XmlElement("PrintCH_Settings")]
        public PrintCH_Settings m_FPrintCH_Settings;
        /// <summary>
        /// Each string becomes a separate OrderID element between PrintCH_Settings and PriceSystem;
        /// an empty list writes none.
        /// </summary>
        [XmlElement("OrderID")]
        public System.Collections.Generic.List<string> m_VOrderID;
        /// <summary>
        /// "26" : PriceSystem
        /// </summary>
        [XmlElement("PriceSystem")]
        public uint m_FPriceSystem;
        /// <summary>
        /// Written last in the body. It is created in the constructor, so an OutMediaCopy element
        /// always appears unless a caller sets the field to null.
        /// </summary>
        [XmlElement("OutMediaCopy")]
        public OutMediaCopy m_FOutMediaCopy;
        public IPC_Body_B30C()
        {
            m_FPrintCH_Settings             = new PrintCH_Settings();

            m_VOrderID                      = new System.Collections.Generic.List<string>();

            m_FOutMediaCopy                 = new OutMediaCopy();
        }
    }

}
