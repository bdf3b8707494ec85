/*
 * Maps the 3C5B message to XML through XmlSerializer: a root holding a header and a body with just
 * two uint fields, an order status code and an order number.
 */
using System;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC {
    public class IPC_3C5B {
        [XmlElement("IPC_Header")]
        public IPC_Header               m_FIPC_Header;
        [XmlElement("IPC_Body_3C5B")]
        public IPC_Body_3C5B            m_FIPC_Body_3C5B;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string                   Space = "preserve";

        public IPC_3C5B() {
            m_FIPC_Header           = new IPC_Header();
            m_FIPC_Body_3C5B        = new IPC_Body_3C5B();
        }
    }

    public class IPC_Body_3C5B {
        [XmlElement("TalmevexXMLVersion")]
        public uint m_FTalmevexXMLVersion;           // 임시 XML Version
        /// <summary>
        /// The status code is stored as uint and not range-checked. XmlSerializer writes it in
        /// decimal, so code 0x03 appears in the XML as 3.
        /// </summary>
        [XmlElement("Order_Status")]
        public uint m_FOrder_Status;            // 橙Order 상태:0x00DefaultIPC
                                                // 0x01欠品 0x02발주대기 0x03発注済 0x04UnprocessedIPC.
                                                // 通常Order時RequestReference番号필드IPC. (RelayⅡNo.1.0.3.4対応)
        [XmlElement("Order_Number")]            
        public uint m_FOrder_Number;            // UniqueMagic상Order番号
                                                // (RelayⅡNo.1.0.3.4対応"通常Order상태"IPC時Setting)
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string                   Space = "preserve";

        /// <summary>
        /// Nothing needs setting up: the body has no lists, and both uint fields default to 0,
        /// which is also status code 0x00.
        /// </summary>
        public IPC_Body_3C5B() {
            
        }
    }
}
