/*
 * Declares the XML body of IPC message 3253 for XmlSerializer: a version number, an order number
 * string and three uint counts, each written as a child element in declaration order, with
 * xml:space="preserve" set on the body element.
 */
using System.Xml;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC {
    /// <summary>
    /// ページ表示対象注文セット通知
    /// </summary>
    public class IPC_Body_3253 {
        [XmlElement("TalmevexXMLVersion")]                   public uint             m_FTalmevexXMLVersion;               // XML定義バージョン
        /// <summary>
        /// A null order number produces no Order_Number element, whereas the uint fields below are
        /// always written, as 0 when never set.
        /// </summary>
        [XmlElement("Order_Number")]                    public string           m_FOrder_Number;                // 注文番号
        [XmlElement("C_Size_Num")]                      public uint             m_FC_Size_Num;                  // C印刷面指定枚数
        [XmlElement("P_Size_Num")]                      public uint             m_FP_Size_Num;                  // P印刷面指定枚数
        [XmlElement("H_Size_Num")]                      public uint             m_FH_Size_Num;                  // H印刷面指定枚数
        [XmlAttribute (Namespace = "http://www.w3.org/XML/1998/namespace", AttributeName = "space")]  
        public string                                   Space = "preserve";
    }
}
