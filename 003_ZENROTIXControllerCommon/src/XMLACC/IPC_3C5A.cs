/*
 * Describes the 3C5A order message for XmlSerializer: a root with a header, and a body of order
 * details, output results and customer text. Numeric values such as the order number, counts and
 * result codes are single uint elements that are always written. Text such as customer names, the
 * special instruction and the index-print date is held in string lists, so it is left out when
 * empty and may be absent on read. The constructors create every nested object and list, so a new
 * message can be filled in and serialized directly.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC {
    public class IPC_3C5A {
        [XmlElement("IPC_Header")]
        public IPC_Header                   m_FIPC_Header;
        [XmlElement("IPC_Body_3C5A")]
        public IPC_Body_3C5A                m_FIPC_Body_3C5A;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string                       Space = "preserve";

        public IPC_3C5A() {
            m_FIPC_Header           = new IPC_Header();
            m_FIPC_Body_3C5A        = new IPC_Body_3C5A();
        }
    }
    
    public class IPC_Body_3C5A {
        [XmlElement("TalmevexXMLVersion")]
        public uint m_FTalmevexXMLVersion;
        [XmlElement("Order_Number")]
        public uint m_FOrder_Number;                                // Unique number of an order in Magic
        [XmlElement("Order_Type")]
        public uint m_FOrder_Type;                                  // Order Type 0:PointNPrint8,9
                                                                    //            1:Nomal, 2R,3R Receipt,Recommends
        [XmlElement("Film_Type")]                                   
        public uint m_FFilm_Type;
        [XmlElement("Film_Size")]
        public uint m_FFilm_Size;
        [XmlElement("Input_Media_Type")]      
        public uint m_FInput_Media_Type;                            // 空間決:Magic下Material種別 1:135,36EXP,120, 2:110, etcOthers
        [XmlElement("Print_Channel_Number")]                        // Print用Material位置番号
        public uint m_FPrint_Channel_Number;
        [XmlElement("Print_Counts")]      
        public uint m_FPrint_Counts;                                // Material単位Print枚数0:Print禁止Print実施Order数
        [XmlElement("Requested_Index_Counts")]
        public uint m_FRequested_Index_Counts;                      // KeyPrint枚数0:Not Index Print Required
        [XmlElement("Output_Media_Type")]
        public uint m_FOutput_Media_Type;                           // Output:0:Not specified, 1:Paper*, 2:CD*, 3:SmartMedia*, 4:CompactFlash*, 5:Memory Stick*
        [XmlElement("Media_Output_Counts")]
        public uint m_FMedia_Output_Counts;                         // Media No Print
        /// <summary>
        /// The date text is held as strings and is neither parsed nor checked here, so any text in
        /// the list is written as it is. An empty list writes no element.
        /// </summary>
        [XmlElement("Index_Print_YMD")]
        public List<string> m_VIndex_Print_YMD;                     // Index Print YYYYMMDD(8Bytes)
        /// <summary>
        /// Output_Print, Output_Index_Print and Output_Media each hold a 1 or 0 result flag. Being
        /// uint, any value passes through unchanged.
        /// </summary>
        [XmlElement("Output_Print")]
        public uint m_FOutput_Print;                                // Output結果:Print結果 1:終了, 0:払出中
        [XmlElement("Output_Index_Print")]
        public uint m_FOutput_Index_Print;                          // Output結果:KeyPrint結果 1:終了, 0:払出中
        [XmlElement("Output_Media")]
        public uint m_FOutput_Media;                                // Output結果:Image Data記録結果 1:終了, 0:払出中
        [XmlElement("Customer_Last_Name")]
        public List<string> m_VCustomer_Last_Name;
        [XmlElement("Customer_First_Name")]
        public List<string> m_VCustomer_First_Name;
        [XmlElement("Special_Instruction")]
        public List<string> m_VSpecial_Instruction;
        [XmlElement("Judge_Method")]
        public uint m_FJudge_Method;
        /// <summary>
        /// Request is a bit set, so requests combine by OR. For example, bits 0 and 1 together give
        /// 1 | 2 = 3, asking for order information and print progress in one message.
        /// </summary>
        [XmlElement("Request")]
        public uint m_FRequest;                                     // Status要求情報ビット Bit0:オーダー情報要求 Bit1:Print進捗情報要求 Bit2:ObjectDimension要求
        [XmlElement("Result")]
        public uint m_FResult;                                      // Reply Value
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string                   Space = "preserve";

        /// <summary>
        /// Only the list fields need creating here, since the uint fields start at 0.
        /// </summary>
        public IPC_Body_3C5A() {
            m_VIndex_Print_YMD      = new List<string>();
            m_VCustomer_Last_Name   = new List<string>();
            m_VCustomer_First_Name  = new List<string>();
            m_VSpecial_Instruction  = new List<string>();
        }
    }
}
