using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC {
    public class IPC_3C5D {
        [XmlElement("IPC_Header")]
        public IPC_Header               m_FIPC_Header;
        [XmlElement("IPC_Body_3C5D")]
        public IPC_Body_3C5D            m_FIPC_Body_3C5D;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string                   Space = "preserve";

        public IPC_3C5D() {
            m_FIPC_Header           = new IPC_Header();
            m_FIPC_Body_3C5D        = new IPC_Body_3C5D();
        }
    }

    /// <summary>
    /// A reorder update. Its bit fields must be tested per bit, not by equality.
    /// </summary>
    public class IPC_Body_3C5D {
        [XmlElement("TalmevexXMLVersion")]
        public uint                     m_FTalmevexXMLVersion;                               // 임시 XML Version

        [XmlElement("Order_Status")]
        public uint                     m_FOrder_Status;                                // Order 상태 : Reorder 정보 상태

        /// <summary>
        /// For example, a value of 3 means that both host and user were modified.
        /// </summary>
        [XmlElement("Updated_List")]
        public uint                     m_FUpdated_List;                                // Update data列挙 consists of 01 byte
                                                                                        // ① Bit0 : host IPC (ON: Modification)
                                                                                        // ② Bit1 : User IPC (ON: Modification)

        [XmlElement("Input_Source")]
        public uint                     m_FInput_Source;                                // Source where re-order data come in
                                                                                        // +-Bit6 Order source Other processing (On == Other processing)
                                                                                        // +-Bit8 Camera input (On == Camera input Order)
                                                                                        // +-Bit9 PC input (On == PC input Order)
                                                                                        // +-Bit a(0x40) remote input
                                                                                        // +-When bit 10(0x80) remote settlement
                                                                                        // When +-Bit12 caller required(0x800)

        [XmlElement("Reference_Number")]
        public List<string>             m_VReference_Number;                            // Reference No
        /// <summary>
        /// Read these together with the Updated_List bits. The lists are empty when no new value is
        /// sent.
        /// </summary>
        [XmlElement("Host")]
        public List<string>             m_VHost;                                        // Renewal Host ID
        [XmlElement("User")]
        public List<string>             m_VUser;                                        // Update User ID

        /// <summary>
        /// Sub_Order_Number and Total_Sub_Order_Number are both uint. A 0 in either reads the same
        /// as absent.
        /// </summary>
        [XmlElement("Sub_Order_Number")]
        public uint                     m_FSub_Order_Number;                            // 子番 NoROrder NumberThe max is 200
        [XmlElement("Total_Sub_Order_Number")]                                          
        public uint                     m_FTotal_Sub_Order_Number;                      // 親Order NumberIt is recorded only on the first sub
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string                   Space = "preserve";

        /// <summary>
        /// All three ID lists start empty, so an unmodified field writes nothing.
        /// </summary>
        public IPC_Body_3C5D() {
            m_VReference_Number     = new List<string>();
            m_VHost                 = new List<string>();
            m_VUser                 = new List<string>();
        }
    }
}
