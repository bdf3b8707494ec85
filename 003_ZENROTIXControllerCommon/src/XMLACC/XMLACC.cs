/*
 * Declares plain data classes that System.Xml.Serialization maps to and from XML messages: a
 * dispenser order with its frames, a test-print notice, an image-quality settings document, NQA
 * envelopes, and IPC envelopes for the 3C50 to 3C57 messages. Each envelope pairs header data with
 * a typed body, and its constructor creates those members (objects or empty lists) so callers can
 * fill fields straight after new. Every class carries an xml:space="preserve" attribute, marking
 * whitespace in text values as significant to XML consumers. There is no logic here; the
 * serializer reads the attribute strings, so those strings fix the element names, and renaming a
 * field leaves the XML unchanged.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    //lab weaver IPC 3023_Dispenser_Interface 情報定義 TestPrint
    public class DispenserNtcTestPrint
    {
        /// <summary>
        /// The timestamp is carried as a raw string and no format is checked here, so producer and
        /// consumer must agree on its layout.
        /// </summary>
        [XmlElement("TimeStamp")]
        public string m_FTimeStamp;
        /// <summary>
        /// Paper sizes are unsigned, so a negative number in incoming XML makes deserialization
        /// throw rather than yield a value, and an absent element leaves 0.
        /// </summary>
        [XmlElement("PaperWidth")]
        public uint m_FPaperWidth;
        [XmlElement("PaperLength")]
        public uint m_FPaperLength;

        /// <summary>
        /// Because the Namespace argument is the reserved XML namespace, the serializer writes this
        /// as xml:space rather than a plain space attribute; if the attribute is missing on read,
        /// the initializer value "preserve" stays in place.
        /// </summary>
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }
    //lab weaver IPC 3023_Dispenser_Interface 情報定義 Order
    public class DispenserOrderInfo
    {
        /// <summary>
        /// String fields left null are omitted from the output, while the int and uint fields below
        /// are always written, even when they hold 0.
        /// </summary>
        [XmlElement("USR_CID")]
        public string m_FUSR_CID;
        /// <summary>
        /// DIV_NUM and DIV_ALL are signed, unlike the other counters in this class, so negative
        /// values round-trip here instead of failing to parse.
        /// </summary>
        [XmlElement("DIV_NUM")]
        public int m_FDIV_NUM;
        [XmlElement("DIV_ALL")]
        public int m_FDIV_ALL;
        [XmlElement("USR_NAM")]
        public string m_FUSR_NAM;
        [XmlElement("USR_TEL")]
        public string m_FUSR_TEL;
        [XmlElement("USR_ADR")]
        public string m_FUSR_ADR;
        [XmlElement("ODR_GUID")]
        public string m_FODR_GUID;
        [XmlElement("ODR_PRI")]
        public uint m_FODR_PRI;
        [XmlElement("ODR_HOST")]
        public string m_FODR_HOST;
        [XmlElement("ODR_ACCEPT")]
        public string m_FODR_ACCEPT;
        [XmlElement("ODR_TOTAL")]
        public uint m_FODR_TOTAL;
        [XmlElement("PRC_TOTAL")]
        public uint m_FPRC_TOTAL;
        /// <summary>
        /// The explicit 0 equals the uint default, so RE_ORDER is written as 0 unless a caller sets
        /// it.
        /// </summary>
        [XmlElement("RE_ORDER")]
        public uint m_FRE_ORDER = 0;

        /// <summary>
        /// XmlElement on a List puts each frame directly inside the order as a repeated
        /// DispenserFrameInfo element, with no wrapping list element; an empty list writes nothing.
        /// </summary>
        [XmlElement("DispenserFrameInfo")]
        public List<DispenserFrameInfo> m_VDispenserFrameInfo;

        /// <summary>
        /// The serializer needs this public parameterless constructor, and creating the list here
        /// lets callers Add frames without a null check.
        /// </summary>
        public DispenserOrderInfo()
        {
            m_VDispenserFrameInfo = new List<DispenserFrameInfo>();
        }

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }
    //lab weaver IPC 3023_Dispenser_Interface 情報定義 Frame
    public class DispenserFrameInfo
    {
        /// <summary>
        /// Width, height and repeat count of one frame; how many frames a message holds is set only
        /// by the list in DispenserOrderInfo.
        /// </summary>
        [XmlElement("FRM_SIZE_W")]
        public uint m_FFRM_SIZE_W;
        [XmlElement("FRM_SIZE_H")]
        public uint m_FFRM_SIZE_H;
        [XmlElement("FRM_REPEAT")]
        public uint m_FFRM_REPEAT;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    /// <summary>
    /// Root of the image-quality document: one version number followed by any number of
    /// ImageQuality and Group_Settings elements, each list flattened into repeated siblings.
    /// </summary>
    public class IMAGE_QUALITY_XML
    {
        [XmlElement("TalmevexXMLVersion")] public uint m_FTalmevexXMLVersion;             //  TalmevexXMLバージョン 
        [XmlElement("ImageQuality")] public List<ImageQuality> m_VImageQuality;
        /// <summary>
        /// The global:: path names the Group_Settings type in this same namespace; it resolves to
        /// that type even if another visible name would shadow it.
        /// </summary>
        [XmlElement("Group_Settings")] public List<global::ZENROTIX.Controller.Common.XMLACC.Group_Settings> m_VGroup_Settings;

        /// <summary>
        /// Both lists start empty, so a freshly built document serializes to just the version
        /// element until entries are added.
        /// </summary>
        public IMAGE_QUALITY_XML()
        {
            m_VImageQuality = new List<ImageQuality>();
            m_VGroup_Settings = new List<global::ZENROTIX.Controller.Common.XMLACC.Group_Settings>();
        }

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }
    public class ImageQuality
    {
        /// <summary>
        /// The three snapshots are single elements, not lists, so each ImageQuality entry holds
        /// exactly one of each.
        /// </summary>
        [XmlElement("Latest_Type")] public Latest_Type m_FLatest_Type;
        [XmlElement("Active_Type")] public Active_Type m_FActive_Type;
        [XmlElement("Previous_Type")] public Previous_Type m_FPrevious_Type;

        /// <summary>
        /// Filling all three snapshots means each is always written, as an element holding at least
        /// MNo, even before any list is populated.
        /// </summary>
        public ImageQuality()
        {
            m_FLatest_Type = new Latest_Type();
            m_FActive_Type = new Active_Type();
            m_FPrevious_Type = new Previous_Type();
        }

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }
    /// <summary>
    /// Latest_Type, Active_Type and Previous_Type declare the same elements but are separate types,
    /// so a member added to one is not added to the others and each must be edited on its own.
    /// </summary>
    public class Latest_Type
    {
        /// <summary>
        /// MNo is one value, while SNo, TNo, Key and FncFlg each repeat as sibling elements; the
        /// serializer keeps no link between their lengths or positions.
        /// </summary>
        [XmlElement("MNo")] public uint m_FMNo;
        [XmlElement("SNo")] public List<uint> m_VSNo;
        [XmlElement("TNo")] public List<uint> m_VTNo;
        [XmlElement("Key")] public List<string> m_VKey;
        [XmlElement("FncFlg")] public List<FncFlg> m_VFncFlg;

        public Latest_Type()
        {
            m_VSNo = new List<uint>();
            m_VTNo = new List<uint>();
            m_VKey = new List<string>();
            m_VFncFlg = new List<FncFlg>();
        }

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }
    public class Active_Type
    {
        [XmlElement("MNo")] public uint m_FMNo;
        [XmlElement("SNo")] public List<uint> m_VSNo;
        [XmlElement("TNo")] public List<uint> m_VTNo;
        [XmlElement("Key")] public List<string> m_VKey;
        /// <summary>
        /// The fully qualified FncFlg here names the same type as the short name used in
        /// Latest_Type.
        /// </summary>
        [XmlElement("FncFlg")] public List<global::ZENROTIX.Controller.Common.XMLACC.FncFlg> m_VFncFlg;

        public Active_Type()
        {
            m_VSNo = new List<uint>();
            m_VTNo = new List<uint>();
            m_VKey = new List<string>();
            m_VFncFlg = new List<global::ZENROTIX.Controller.Common.XMLACC.FncFlg>();
        }

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class Previous_Type
    {
        [XmlElement("MNo")] public uint m_FMNo;
        [XmlElement("SNo")] public List<uint> m_VSNo;
        [XmlElement("TNo")] public List<uint> m_VTNo;
        [XmlElement("Key")] public List<string> m_VKey;
        [XmlElement("FncFlg")] public List<global::ZENROTIX.Controller.Common.XMLACC.FncFlg> m_VFncFlg;

        public Previous_Type()
        {
            m_VSNo = new List<uint>();
            m_VTNo = new List<uint>();
            m_VKey = new List<string>();
            m_VFncFlg = new List<FncFlg>();
        }

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    //ICチップからデータ読出(GetInkInfoRes 3001)
    public class NQA2XML_3001
    {
        /// <summary>
        /// The header is a list, so zero or more IPC_Header_NQA elements precede the single body
        /// element; an empty list writes no header at all.
        /// </summary>
        [XmlElement("IPC_Header_NQA")] public List<IPC_Header_NQA> m_VIPC_Header_NQA;
        [XmlElement("IPC_Body_3001")] public IPC_Body_3001 m_FIPC_Body_3001;

        /// <summary>
        /// Starting with an empty header list and a new body, so a caller must add at least one
        /// header itself if the message needs one.
        /// </summary>
        public NQA2XML_3001()
        {
            m_VIPC_Header_NQA = new List<IPC_Header_NQA>();
            m_FIPC_Body_3001 = new IPC_Body_3001();
        }

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }
    //インク情報通知(GetInkInfoRes 3A02)
    public class NQA2XML_3A02
    {
        [XmlElement("IPC_Header_NQA")] public List<IPC_Header_NQA> m_VIPC_Header_NQA;
        [XmlElement("IPC_Body_3A02")] public IPC_Body_3A02 m_FIPC_Body_3A02;

        public NQA2XML_3A02()
        {
            m_VIPC_Header_NQA = new List<IPC_Header_NQA>();
            m_FIPC_Body_3A02 = new IPC_Body_3A02();
        }
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }
    //インク残量確認依頼(GetInkInfoRes 3A03)
    public class NQA2XML_3A03
    {
        [XmlElement("IPC_Header_NQA")] public List<IPC_Header_NQA> m_VIPC_Header_NQA;
        [XmlElement("IPC_Body_3A03")] public IPC_Body_3A03 m_FIPC_Body_3A03;

        public NQA2XML_3A03()
        {
            m_VIPC_Header_NQA = new List<IPC_Header_NQA>();
            m_FIPC_Body_3A03 = new IPC_Body_3A03();
        }
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }
    /// <summary>
    /// Both uint fields are always written, so a frame number or offset of 0 cannot be told apart
    /// from one that was never set.
    /// </summary>
    public class IPC_Body_3A03
    {
        [XmlElement("JobID")] public string m_FJobID;
        [XmlElement("FrameNo")] public uint m_FFrameNo;
        [XmlElement("Offset")] public uint m_FOffset;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    //インク残量情報報知確認依頼(GetInkInfoRes 3A04)
    public class NQA2XML_3A04
    {
        [XmlElement("IPC_Header_NQA")] public List<IPC_Header_NQA> m_VIPC_Header_NQA;
        /// <summary>
        /// Unlike the other NQA envelopes, the body here is a list, so one message can carry
        /// several IPC_Body_3A04 elements, or none if the list stays empty.
        /// </summary>
        [XmlElement(ElementName = "IPC_Body_3A04")]
        public List<IPC_Body_3A04> m_VIPC_Body_3A04;

        public NQA2XML_3A04()
        {
            m_VIPC_Header_NQA = new List<IPC_Header_NQA>();
            m_VIPC_Body_3A04 = new List<IPC_Body_3A04>();
        }

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    //3A06 印画紙の残枚数通知
    public class NQA2XML_3A06
    {
        [XmlElement("IPC_Header_NQA")] public List<IPC_Header_NQA> m_VIPC_Header_NQA;
        [XmlElement("IPC_Body_3A06")] public IPC_Body_3A06 m_FIPC_Body_3A06;

        public NQA2XML_3A06()
        {
            m_VIPC_Header_NQA = new List<IPC_Header_NQA>();
            m_FIPC_Body_3A06 = new IPC_Body_3A06();
        }
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }
    //3A07 印画紙の残枚数確認依頼
    public class NQA2XML_3A07
    {
        [XmlElement("IPC_Header_NQA")] public List<IPC_Header_NQA> m_VIPC_Header_NQA;
        [XmlElement("IPC_Body_3A07")] public IPC_Body_3A07 m_FIPC_Body_3A07;

        public NQA2XML_3A07()
        {
            m_VIPC_Header_NQA = new List<IPC_Header_NQA>();
            // The partly qualified Common.XMLACC path resolves from the enclosing namespace to the
            // same IPC_Body_3A07 type the short name would.
            m_FIPC_Body_3A07 = new Common.XMLACC.IPC_Body_3A07();
        }
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    //ジョブファイルアウト開始通知
    public class IPC_3C50
    {
        /// <summary>
        /// IPC envelopes differ from the NQA ones: the header is one IPC_Header element, not a
        /// list, and since the constructor creates it, it is always written.
        /// </summary>
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_3C50")] public IPC_Body_3C50 m_FIPC_Body_3C50;

        public IPC_3C50()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_3C50 = new IPC_Body_3C50();
        }
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    //ジョブファイルアウト要求
    public class IPC_3C51
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_3C51")] public IPC_Body_3C51 m_FIPC_Body_3C51;

        public IPC_3C51()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_3C51 = new IPC_Body_3C51();
        }
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    //ジョブファイルアウト終了通知
    public class IPC_3C52
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_3C52")] public IPC_Body_3C52 m_FIPC_Body_3C52;

        public IPC_3C52()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_3C52 = new IPC_Body_3C52();
        }
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    //ジョブファイルインタロック解除要求
    public class IPC_3C53
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_3C53")] public IPC_Body_3C53 m_FIPC_Body_3C53;

        public IPC_3C53()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_3C53 = new IPC_Body_3C53();
        }
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    //レイアウトファイルアウト要求
    public class IPC_3C54
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_3C54")] public IPC_Body_3C54 m_FIPC_Body_3C54;

        public IPC_3C54()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_3C54 = new IPC_Body_3C54();
        }
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    /// <summary>
    /// Scalar types and counts are uints written on every serialization, while the date, name and
    /// instruction fields are string lists, so each entry becomes its own repeated element.
    /// </summary>
    public class IPC_Body_3C54
    {
        [XmlElement("TalmevexXMLVersion")] public uint m_FTalmevexXMLVersion;
        [XmlElement("Order_Number")] public uint m_FOrder_Number; //ジョブ番号割当対応
        [XmlElement("Order_Type")] public uint m_FOrder_Type;
        [XmlElement("Film_Type")] public uint m_FFilm_Type;
        [XmlElement("Film_Size")] public uint m_FFilm_Size;
        [XmlElement("Input_Media_Type")] public uint m_FInput_Media_Type;
        [XmlElement("Print_Channel_Number")] public uint m_FPrint_Channel_Number;
        [XmlElement("Print_Counts")] public uint m_FPrint_Counts;
        [XmlElement("Requested_Index_Counts")] public uint m_FRequested_Index_Counts;
        [XmlElement("Output_Media_Type")] public uint m_FOutput_Media_Type;
        [XmlElement("Media_Output_Counts")] public uint m_FMedia_Output_Counts;

        /// <summary>
        /// A list rather than a single string, so several Index_Print_YMD elements are accepted on
        /// read and an empty list writes none.
        /// </summary>
        [XmlElement("Index_Print_YMD")] public List<string> m_VIndex_Print_YMD;

        [XmlElement("Output_Print")] public uint m_FOutput_Print;
        [XmlElement("Output_Index_Print")] public uint m_FOutput_Index_Print;
        [XmlElement("Output_Media")] public uint m_FOutput_Media;
        [XmlElement("Customer_Last_Name")] public List<string> m_VCustomer_Last_Name;
        [XmlElement("Customer_First_Name")] public List<string> m_VCustomer_First_Name;
        [XmlElement("Special_Instruction")] public List<string> m_VSpecial_Instruction;
        /// <summary>
        /// Result is written as 0 whenever the caller leaves it unset, so a reader cannot tell a
        /// zero result from an absent one.
        /// </summary>
        [XmlElement("Result")] public uint m_FResult;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Only the list fields are created; the uint fields keep their default of 0 until
        /// assigned.
        /// </summary>
        public IPC_Body_3C54()
        {
            m_VIndex_Print_YMD = new List<string>();
            m_VCustomer_Last_Name = new List<string>();
            m_VCustomer_First_Name = new List<string>();
            m_VSpecial_Instruction = new List<string>();
        }
    }
    //ジョブ要求
    public class IPC_3C55
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_3C55")] public IPC_Body_3C55 m_FIPC_Body_3C55;

        public IPC_3C55()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_3C55 = new IPC_Body_3C55();
        }

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }
    //ジョブ要求
    public class IPC_Body_3C55
    {
        [XmlElement("TalmevexXMLVersion")]
        public uint m_FTalmevexXMLVersion;
        /// <summary>
        /// Reference number, host and user are string lists, so each may be absent (empty list) or
        /// repeated in one message.
        /// </summary>
        [XmlElement("Reference_Number")]
        public List<string> m_VReference_Number;
        [XmlElement("Host")]
        public List<string> m_VHost;
        [XmlElement("User")]
        public List<string> m_VUser;
        [XmlElement("Source_Id")]
        public uint m_FSource_Id;
        [XmlElement("Film_Frame_Type")]
        public uint m_FFilm_Frame_Type;
        /// <summary>
        /// The element name keeps the spelling Templete; the attribute string, not the field name,
        /// must match incoming XML, so correcting it would change the wire format.
        /// </summary>
        [XmlElement("Templete_Info_File_Name")]
        public List<string> m_VTemplete_Info_File_Name;
        [XmlElement("Order_Type")]
        public uint m_FOrder_Type;
        [XmlElement("Print_Channel_Number")]
        public uint m_FPrint_Channel_Number;
        /// <summary>
        /// The three paper slots are separate numbered fields rather than a list, so all three
        /// width, advance and count elements are always written, with 0 in any slot the caller
        /// leaves unset.
        /// </summary>
        [XmlElement("Paper_Width_1")]
        public uint m_FPaper_Width_1;
        [XmlElement("Paper_Width_2")]
        public uint m_FPaper_Width_2;
        [XmlElement("Paper_Width_3")]
        public uint m_FPaper_Width_3;
        [XmlElement("Paper_Advance_1")]
        public uint m_FPaper_Advance_1;
        [XmlElement("Paper_Advance_2")]
        public uint m_FPaper_Advance_2;
        [XmlElement("Paper_Advance_3")]
        public uint m_FPaper_Advance_3;
        [XmlElement("Print_Counts_1")]
        public uint m_FPrint_Counts_1;
        [XmlElement("Print_Counts_2")]
        public uint m_FPrint_Counts_2;
        [XmlElement("Print_Counts_3")]
        public uint m_FPrint_Counts_3;
        [XmlElement("Requested_Index_Counts")]
        public uint m_FRequested_Index_Counts;
        [XmlElement("Index_Counts")]
        public uint m_FIndex_Counts;
        [XmlElement("Media_Output_Counts")]
        public uint m_FMedia_Output_Counts;
        [XmlElement("Viewer_Type")]
        public uint m_FViewer_Type;
        /// <summary>
        /// PromoPrint_File and PromoPrint_Counts are independent lists; nothing here keeps their
        /// lengths equal, so any pairing by index depends on the code that fills them.
        /// </summary>
        [XmlElement("PromoPrint_File")]
        public List<string> m_VPromoPrint_File;
        [XmlElement("PromoPrint_Counts")]
        public List<uint> m_VPromoPrint_Counts;

        /// <summary>
        /// Only the list members are created here; scalar fields stay 0 and are still emitted.
        /// </summary>
        public IPC_Body_3C55()
        {
            m_VReference_Number = new List<string>();
            m_VHost = new List<string>();
            m_VUser = new List<string>();
            m_VTemplete_Info_File_Name = new List<string>();
            m_VPromoPrint_File = new List<string>();
            m_VPromoPrint_Counts = new List<uint>();
        }

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    //ステータス要求3C56
    public class IPC_3C56
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_3C56")] public IPC_Body_3C56 m_FIPC_Body_3C56;

        public IPC_3C56()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_3C56 = new IPC_Body_3C56();
        }
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    /// <summary>
    /// The three status codes and the serial number are always written as uints; store number and
    /// machine type are lists and may be empty.
    /// </summary>
    public class IPC_Body_3C56
    {
        [XmlElement("TalmevexXMLVersion")]
        public uint m_FTalmevexXMLVersion;
        [XmlElement("Printer_Status")]
        public uint m_FPrinter_Status;
        [XmlElement("Paper_Processor_Status")]
        public uint m_FPaper_Processor_Status;
        /// <summary>
        /// The element name is spelled Processer; changing the attribute string would stop it
        /// matching XML that uses this name.
        /// </summary>
        [XmlElement("Film_Processer_Status")]
        public uint m_FFilm_Processer_Status;
        /// <summary>
        /// Store numbers are parsed as uints, so a non-numeric or negative value in incoming XML
        /// makes deserialization fail.
        /// </summary>
        [XmlElement("Store_Number")]
        public List<uint> m_VStore_Number;
        [XmlElement("Machine_Type")]
        public List<string> m_VMachine_Type;
        [XmlElement("Serial_Number")]
        public uint m_FSerial_Number;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Both lists start empty, so a status built without them writes no Store_Number or
        /// Machine_Type elements.
        /// </summary>
        public IPC_Body_3C56()
        {
            m_VStore_Number = new List<uint>();
            m_VMachine_Type = new List<string>();
        }
    }

    //ステータス通知3C57
    public class IPC_3C57
    {
        [XmlElement("IPC_Header")] public IPC_Header m_FIPC_Header;
        [XmlElement("IPC_Body_3C57")] public IPC_Body_3C57 m_FIPC_Body_3C57;

        /// <summary>
        /// Header and body are created together, matching the other IPC envelopes, so both elements
        /// appear in the output even if no field is set.
        /// </summary>
        public IPC_3C57()
        {
            m_FIPC_Header = new IPC_Header();
            m_FIPC_Body_3C57 = new IPC_Body_3C57();
        }
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }
}
