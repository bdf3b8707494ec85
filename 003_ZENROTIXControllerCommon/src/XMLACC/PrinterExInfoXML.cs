/*
 * Defines the classes that XmlSerializer maps to and from two XML settings files: one lists
 * PrinterEx path strings, and the other holds printer profile data. PRINTERPROFILEINFOXML is the
 * profile root. It holds one Def_PrinterProfileSetting_Info, which itself holds
 * Def_QSSPaperTypeCMSSetting_Info entries, and it also holds repeated PrinterProfileSetting_Info
 * and PPCustomData_Info elements. Each PrinterProfileSetting_Info holds repeated
 * QSSPaperTypeCMSSetting_Info elements. Every class that declares lists creates them in its
 * constructor. No class sets XmlRoot, so a class serialized directly as the root is named after
 * the class.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// ~/PrinterEx/PrinterEx.xmlのタグ定義
    /// </summary>
    public class PrinterEx_Setting
    {

        /// <summary>
        /// Serialized as the standard xml:space attribute; "preserve" tells XML readers to keep
        /// whitespace inside this element, such as leading or trailing spaces in path text.
        /// </summary>
        [XmlAttribute(AttributeName = "space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// XmlElement on a list writes each item as its own sibling with this tag and no wrapper
        /// element, so two paths give two PrinterEx_Path elements and an empty list writes none;
        /// every list below follows the same rule.
        /// </summary>
        [XmlElement("PrinterEx_Path")]
        public List<string> m_VPrinterEx_Path;

        [XmlElement("PrinterEx_Order_Path")]
        public List<string> m_VPrinterEx_Order_Path;

        [XmlElement("PrinterEx_Frame_SizeC_Path")]
        public List<string> m_VPrinterEx_Frame_SizeC_Path;

        [XmlElement("PrinterEx_Frame_SizeP_Path")]
        public List<string> m_VPrinterEx_Frame_SizeP_Path;

        [XmlElement("PrinterEx_Frame_SizeH_Path")]
        public List<string> m_VPrinterEx_Frame_SizeH_Path;

        [XmlElement("PrinterEx_Frame_Idx135_Path")]
        public List<string> m_VPrinterEx_Frame_Idx135_Path;

        [XmlElement("PrinterEx_Frame_Idx240_Path")]
        public List<string> m_VPrinterEx_Frame_Idx240_Path;

        [XmlElement("PrinterEx_Frame_IdxMedia_Path")]
        public List<string> m_VPrinterEx_Frame_IdxMedia_Path;

        [XmlElement("PrinterEx_Frame_Label_Path")]
        public List<string> m_VPrinterEx_Frame_Label_Path;

        [XmlElement("PrinterEx_Frame_Price_Path")]
        public List<string> m_VPrinterEx_Frame_Price_Path;

        /// <summary>
        /// Creating every list up front means a new instance serializes with no path elements and
        /// callers can Add without a null check.
        /// </summary>
        public PrinterEx_Setting()
        {
            m_VPrinterEx_Path = new List<string>();
            m_VPrinterEx_Order_Path = new List<string>();
            m_VPrinterEx_Frame_SizeC_Path = new List<string>();
            m_VPrinterEx_Frame_SizeP_Path = new List<string>();
            m_VPrinterEx_Frame_SizeH_Path = new List<string>();
            m_VPrinterEx_Frame_Idx135_Path = new List<string>();
            m_VPrinterEx_Frame_Idx240_Path = new List<string>();
            m_VPrinterEx_Frame_IdxMedia_Path = new List<string>();
            m_VPrinterEx_Frame_Label_Path = new List<string>();
            m_VPrinterEx_Frame_Price_Path = new List<string>();
        }
    }

    /// <summary>
    /// ~/PrinterEx/PrinterProfileSetting/PrinterProfileInfo.xmlのタグ定義
    /// </summary>
    public class PRINTERPROFILEINFOXML
    {

        [XmlAttribute(AttributeName = "space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Unlike the two lists below, this is a single element, holding one block of default
        /// values.
        /// </summary>
        [XmlElement("Def_PrinterProfileSetting_Info")]
        public Def_PrinterProfileSetting_Info m_FDef_PrinterProfileSetting_Info;

        /// <summary>
        /// Each PrinterProfileSetting_Info element in the file becomes one list item, in document
        /// order.
        /// </summary>
        [XmlElement("PrinterProfileSetting_Info")]
        public List<PrinterProfileSetting_Info> m_VPrinterProfileSetting_Info;

        [XmlElement("PPCustomData_Info")]
        public List<PPCustomData_Info> m_VPPCustomData_Info;

        public PRINTERPROFILEINFOXML()
        {
            // The defaults object exists on every new instance, so reading its fields before any
            // load gives zeros and nulls rather than a NullReferenceException.
            m_FDef_PrinterProfileSetting_Info = new Def_PrinterProfileSetting_Info();
            m_VPrinterProfileSetting_Info = new List<PrinterProfileSetting_Info>();
            m_VPPCustomData_Info = new List<PPCustomData_Info>();
        }
    }


    /// <summary>
    /// PPプリンタの初期値（デフォルト値）の格納
    /// </summary>
    public class Def_PrinterProfileSetting_Info
    {

        [XmlAttribute(AttributeName = "space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Value-type fields such as this int are always written, as 0 when never set, while the
        /// string fields below are left out of the output while they are null.
        /// </summary>
        [XmlElement("Def_UnitNo")]
        public int m_FDef_UnitNo;

        [XmlElement("Def_IPAddress")]
        public string m_FDef_IPAddress;

        [XmlElement("Def_MachineTypeName")]
        public string m_FDef_MachineTypeName;

        [XmlElement("Def_Custom_MachineTypeName")]
        public string m_FDef_Custom_MachineTypeName;

        [XmlElement("Def_SerialNumber")]
        public string m_FDef_SerialNumber;

        [XmlElement("Def_IF_Kind")]
        public int m_FDef_IF_Kind;

        /// <summary>
        /// Repeated as Def_QSSPaperTypeCMSSetting_Info siblings inside the defaults element.
        /// </summary>
        [XmlElement("Def_QSSPaperTypeCMSSetting_Info")]
        public List<Def_QSSPaperTypeCMSSetting_Info> m_VDef_QSSPaperTypeCMSSetting_Info;

        public Def_PrinterProfileSetting_Info()
        {
            m_VDef_QSSPaperTypeCMSSetting_Info = new List<Def_QSSPaperTypeCMSSetting_Info>();
        }
    }

    /// <summary>
    /// QSS用紙タイプ/カラマネ対応情報の初期値（デフォルト値）の格納
    /// </summary>
    public class Def_QSSPaperTypeCMSSetting_Info
    {
        [XmlAttribute(AttributeName = "space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Every field in this class is a single value, unlike QSSPaperTypeCMSSetting_Info, where
        /// the matching tags are lists.
        /// </summary>
        [XmlElement("Def_QSSPaperType_Num")]
        public uint m_FDef_QSSPaperType_Num;

        [XmlElement("Def_PaperName")]
        public string m_FDef_PaperName;

        [XmlElement("Def_QSSPaperTypeCMSSetting")]
        public uint m_FDef_QSSPaperTypeCMSSetting;

        [XmlElement("Def_QSSPaperTypeCMS_Num")]
        public uint m_FDef_QSSPaperTypeCMS_Num;
    }

    /// <summary>
    /// ~/PrinterEx/PrinterProfileSetting/PrinterProfileInfo.xmlのタグ定義
    /// </summary>
    public class PrinterProfileSetting_Info
    {

        [XmlAttribute(AttributeName = "space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        
        /// <summary>
        /// Every field is a list, so one PrinterProfileSetting_Info element may carry several
        /// UnitNo, IPAddress and other values; nothing in this class keeps the lists the same
        /// length or ties their indexes together.
        /// </summary>
        [XmlElement("UnitNo")]
        public List<int> m_VUnitNo;
        
        [XmlElement("IPAddress")]
        public List<string> m_VIPAddress;

        [XmlElement("MachineTypeName")]
        public List<string> m_VMachineTypeName;

        [XmlElement("Custom_MachineTypeName")]
        public List<string> m_VCustom_MachineTypeName;

        [XmlElement("SerialNumber")]
        public List<string> m_VSerialNumber;

        [XmlElement("IF_Kind")]
        public List<int> m_VIF_Kind;

        [XmlElement("NPS_Kind")]
        public List<int> m_VNPS_Kind;

        /// <summary>
        /// Nested repeated elements, so each profile entry carries its own set of paper type
        /// records.
        /// </summary>
        [XmlElement("QSSPaperTypeCMSSetting_Info")]
        public List<QSSPaperTypeCMSSetting_Info> m_VQSSPaperTypeCMSSetting_Info;

        public PrinterProfileSetting_Info()
        {
            m_VUnitNo = new List<int>();
            m_VIPAddress = new List<string>();
            m_VMachineTypeName = new List<string>();
            m_VCustom_MachineTypeName = new List<string>();
            m_VSerialNumber = new List<string>();
            m_VIF_Kind = new List<int>();
            m_VNPS_Kind = new List<int>();
            m_VQSSPaperTypeCMSSetting_Info = new List<QSSPaperTypeCMSSetting_Info>();
        }
    }

    /// <summary>
    /// ~/PrinterEx/PrinterProfileSetting/PrinterProfileInfo.xmlのタグ定義
    /// </summary>
    public class QSSPaperTypeCMSSetting_Info
    {

        [XmlAttribute(AttributeName = "space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// The uint lists are parsed as unsigned numbers, so a negative or non-numeric
        /// QSSPaperType_Num in the file makes XmlSerializer fail the whole load.
        /// </summary>
        [XmlElement("QSSPaperType_Num")]
        public List<uint> m_VQSSPaperType_Num;

        [XmlElement("PaperName")]
        public List<string> m_VPaperName;

        [XmlElement("QSSPaperTypeCMSSetting")]
        public List<uint> m_VQSSPaperTypeCMSSetting;

        [XmlElement("QSSPaperTypeCMS_Num")]
        public List<uint> m_VQSSPaperTypeCMS_Num;

        [XmlElement("PP_sRGB_FileNamePath")]
        public List<string> m_VPP_sRGB_FileNamePath;

        [XmlElement("PP_AdobeRGB_FileNamePath")]
        public List<string> m_VPP_AdobeRGB_FileNamePath;

        public QSSPaperTypeCMSSetting_Info()
        {
            m_VQSSPaperType_Num = new List<uint>();
            m_VPaperName = new List<string>();
            m_VQSSPaperTypeCMSSetting = new List<uint>();
            m_VQSSPaperTypeCMS_Num = new List<uint>();
            m_VPP_sRGB_FileNamePath = new List<string>();
            m_VPP_AdobeRGB_FileNamePath = new List<string>();
        }
    }

    /// <summary>
    /// ~/PrinterEx/PrinterProfileSetting/PrinterProfileInfo.xmlのタグ定義
    /// </summary>
    public class PPCustomData_Info
    {

        [XmlAttribute(AttributeName = "space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Uses the same one-list-per-tag layout as QSSPaperTypeCMSSetting_Info: each tag may
        /// repeat within one PPCustomData_Info element.
        /// </summary>
        [XmlElement("PPC_Num")]
        public List<uint> m_VPPC_Num;

        [XmlElement("PPC_Name")]
        public List<string> m_VPPC_Name;

        [XmlElement("PPC_Description")]
        public List<string> m_VPPC_Description;

        [XmlElement("PPC_sRGB_FileNamePath")]
        public List<string> m_VPPC_sRGB_FileNamePath;

        [XmlElement("PPC_AdobeRGB_FileNamePath")]
        public List<string> m_VPPC_AdobeRGB_FileNamePath;

        /// <summary>
        /// All five lists start empty, so an entry built in code and never filled serializes as an
        /// element carrying only its xml:space attribute.
        /// </summary>
        public PPCustomData_Info()
        {
            m_VPPC_Num = new List<uint>();
            m_VPPC_Name = new List<string>();
            m_VPPC_Description = new List<string>();
            m_VPPC_sRGB_FileNamePath = new List<string>();
            m_VPPC_AdobeRGB_FileNamePath = new List<string>();
        }
    }


}
