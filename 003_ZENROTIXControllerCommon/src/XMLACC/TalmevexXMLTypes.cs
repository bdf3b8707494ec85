/*
 * Declares plain data classes that XmlSerializer maps to and from XML settings and error-handling
 * documents. Each public field maps to one child element through XmlElement, and List fields
 * become runs of repeated sibling elements with no wrapper element. Where a constructor exists, it
 * creates the lists and nested objects up front, so that after deserialization a missing element
 * yields an empty list or a default child object instead of null. Every class also writes an
 * xml:space attribute through its Space field. The classes hold no logic, so reading and writing
 * happen wherever the serializer is called.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// Has no explicit constructor, so the serializer uses the implicit public parameterless one. A
    /// missing element leaves its UInt32 field at 0.
    /// </summary>
    public class Preview
    {
        [XmlElement("IsPreview")]
        public UInt32 m_FIsPreview;
        [XmlElement("IsAutoStart")]
        public UInt32 m_FIsAutoStart;
        [XmlElement("PrevPpiStartTime")]
        public UInt32 m_FPrevPpiStartTime;
        [XmlElement("PrevPrintMethod")]
        public UInt32 m_FPrevPrintMethod;

        /// <summary>
        /// The namespace is the reserved XML one, so XmlSerializer writes this as
        /// xml:space="preserve". The initializer runs before the serializer fills fields, so a
        /// document without the attribute still reads back as "preserve". No DefaultValue attribute
        /// is set, so the attribute is written on every serialization.
        /// </summary>
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    /// <summary>
    /// Holds several parallel lists, each read from repeated elements of one name. The code does
    /// not tie one list's count to another's, so callers that pair entries by index must check the
    /// lengths themselves.
    /// </summary>
    public class CVP_Setting
    {
        /// <summary>
        /// With XmlElement on a List, items are written as siblings directly inside this element: a
        /// list of 3 and 8 becomes &lt;CVP_No&gt;3&lt;/CVP_No&gt;&lt;CVP_No&gt;8&lt;/CVP_No&gt;
        /// with no enclosing CVP_No block. Reading the same XML back adds 3 and then 8 in document
        /// order.
        /// </summary>
        [XmlElement("CVP_No")]
        public List<UInt32> m_VCVP_No;
        [XmlElement("CVP_FirstLine")]
        public List<String> m_VCVP_FirstLine;
        [XmlElement("CVP_SecondLine")]
        public List<String> m_VCVP_SecondLine;
        [XmlElement("CVP_FirstLine_240")]
        public List<String> m_VCVP_FirstLine_240;
        [XmlElement("CVP_SecondLine_240")]
        public List<String> m_VCVP_SecondLine_240;
        /// <summary>
        /// A single UInt32, not a list, so it is written exactly once and reads as 0 when absent.
        /// Text that is not a non-negative number that fits in 32 bits makes Deserialize throw
        /// InvalidOperationException.
        /// </summary>
        [XmlElement("CVP_Size")]
        public UInt32 m_FCVP_Size;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// XmlSerializer adds items to a list that is already non-null instead of replacing it. The
        /// lists must therefore start empty here, or any prefilled items would appear before the
        /// file's items after every load.
        /// </summary>
        public CVP_Setting()
        {
            m_VCVP_No = new List<uint>();
            m_VCVP_FirstLine = new List<string>();
            m_VCVP_SecondLine = new List<string>();
            m_VCVP_FirstLine_240 = new List<string>();
            m_VCVP_SecondLine_240 = new List<string>();
        }
    }
    public class Picture_Care_Plus
    {
        [XmlElement("PCP_SW")]
        public UInt32 m_FPCP_SW;
        [XmlElement("OrderInfoAcquisition")]
        public UInt32 m_FOrderInfoAcquisition;
        [XmlElement("StoreNumber")]
        public UInt32 m_FStoreNumber;
        /// <summary>
        /// Each list item is written as its own Surface_Correspondent_Table element inside this
        /// one, using that type's own field mappings.
        /// </summary>
        [XmlElement("Surface_Correspondent_Table")]
        public List<Surface_Correspondent_Table> m_VSurface_Correspondent_Table;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Creates the list so that code reading a document without any Surface_Correspondent_Table
        /// elements gets Count 0 instead of a null reference.
        /// </summary>
        public Picture_Care_Plus()
        {
            m_VSurface_Correspondent_Table = new List<Surface_Correspondent_Table>();
        }
    }
    /// <summary>
    /// The printer, paper, barcode form and file name values are kept as lists of strings, so an
    /// absent element and a present empty element read back differently: none gives Count 0, while
    /// one empty element gives one empty string.
    /// </summary>
    public class Label_Printer_Settings
    {
        [XmlElement("IsLabelPrinter")]
        public UInt32 m_FIsLabelPrinter;
        [XmlElement("Label_PrinterName")]
        public List<String> m_VLabel_PrinterName;
        [XmlElement("Label_PaperName")]
        public List<String> m_VLabel_PaperName;
        [XmlElement("IsBarcodePrint")]
        public UInt32 m_FIsBarcodePrint;
        [XmlElement("BarcodeForm")]
        public List<String> m_VBarcodeForm;
        [XmlElement("Barcode_Settings_FileName")]
        public List<String> m_VBarcode_Settings_FileName;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public Label_Printer_Settings()
        {
            m_VLabel_PrinterName = new List<string>();
            m_VLabel_PaperName = new List<string>();
            m_VBarcodeForm = new List<string>();
            m_VBarcode_Settings_FileName = new List<string>();
        }
    }
    /// <summary>
    /// Groups two nested settings objects. Each is written as a child element holding that object's
    /// own fields, so the output is two levels deep below this element.
    /// </summary>
    public class IX_Data_Settings
    {
        [XmlElement("Imprint_Setting")]
        public Imprint_Setting m_FImprint_Setting;
        [XmlElement("Photofinishing_Data")]
        public Photofinishing_Data m_FPhotofinishing_Data;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Both children are created here. When a document omits either element, the field keeps
        /// this default instance with zeroed numbers and empty lists. When the element is present,
        /// the serializer puts in a newly read object.
        /// </summary>
        public IX_Data_Settings()
        {
            m_FImprint_Setting = new Imprint_Setting();
            m_FPhotofinishing_Data = new Photofinishing_Data();
        }
    }
    /// <summary>
    /// Four scalar UInt32 codes plus a string list. The code gives no meaning to the numeric
    /// values, so they are kept exactly as read.
    /// </summary>
    public class Imprint_Setting
    {
        [XmlElement("Bp2Typ")]
        public UInt32 m_FBp2Typ;
        [XmlElement("IxGrp1")]
        public UInt32 m_FIxGrp1;
        [XmlElement("IxGrp2")]
        public UInt32 m_FIxGrp2;
        [XmlElement("Bp2Date")]
        public UInt32 m_FBp2Date;
        [XmlElement("LabIdNo")]
        public List<string> m_VLabIdNo;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public Imprint_Setting()
        {
            m_VLabIdNo = new List<string>();
        }
    }
    /// <summary>
    /// MachineNo is a single value while IxMachineNo is a list, so a document may repeat
    /// IxMachineNo but gives only one MachineNo.
    /// </summary>
    public class Photofinishing_Data
    {
        [XmlElement("ApsWriteFlg")]
        public UInt32 m_FApsWriteFlg;
        [XmlElement("MachineNo")]
        public UInt32 m_FMachineNo;
        [XmlElement("IxMachineNo")]
        public List<UInt32> m_VIxMachineNo;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public Photofinishing_Data()
        {
            m_VIxMachineNo = new List<UInt32>();
        }
    }
    /// <summary>
    /// Reading_Kind is the only scalar here. Use_CloseDown, Writing_Path and Reading_Path may each
    /// appear any number of times, including zero.
    /// </summary>
    public class Reading_and_Writing_Data
    {
        [XmlElement("Use_CloseDown")]
        public List<UInt32> m_VUse_CloseDown;
        [XmlElement("Writing_Path")]
        public List<String> m_VWriting_Path;
        [XmlElement("Reading_Kind")]
        public UInt32 m_FReading_Kind;
        [XmlElement("Reading_Path")]
        public List<String> m_VReading_Path;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public Reading_and_Writing_Data()
        {
            m_VUse_CloseDown = new List<uint>();
            m_VWriting_Path = new List<string>();
            m_VReading_Path = new List<string>();
        }
    }
    /// <summary>
    /// Only two string lists with the element names dmy5 and dmy6. Their contents are carried
    /// through unchanged on both reading and writing.
    /// </summary>
    public class Data_Initialization
    {
        [XmlElement("dmy5")]
        public List<String> m_Vdmy5;
        [XmlElement("dmy6")]
        public List<String> m_Vdmy6;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public Data_Initialization()
        {
            m_Vdmy5 = new List<string>();
            m_Vdmy6 = new List<string>();
        }
    }
    /// <summary>
    /// Same shape as Data_Initialization but under the names dmy7 and dmy8, so the two classes
    /// cannot share XML even though their fields match in type.
    /// </summary>
    public class Price_Settings
    {
        [XmlElement("dmy7")]
        public List<String> m_Vdmy7;
        [XmlElement("dmy8")]
        public List<String> m_Vdmy8;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public Price_Settings()
        {
            m_Vdmy7 = new List<string>();
            m_Vdmy8 = new List<string>();
        }
    }
    /// <summary>
    /// Wraps three nested settings objects, each written as its own child element in field order:
    /// output, then DB, then media output.
    /// </summary>
    public class EZLab_Settings
    {
        [XmlElement("EZLab_Output_Setting")]
        public EZLab_Output_Setting m_FEZLab_Output_Setting;
        [XmlElement("EZLab_DB_Setting")]
        public EZLab_DB_Setting m_FEZLab_DB_Setting;
        [XmlElement("EZLab_MediaOut_Setting")]
        public EZLab_MediaOut_Setting m_FEZLab_MediaOut_Setting;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Pre-creating all three children means callers can reach, for example,
        /// m_FEZLab_DB_Setting.m_FDBKind after loading even when that section is missing from the
        /// file, and get 0.
        /// </summary>
        public EZLab_Settings()
        {
            m_FEZLab_Output_Setting = new EZLab_Output_Setting();
            m_FEZLab_DB_Setting = new EZLab_DB_Setting();
            m_FEZLab_MediaOut_Setting = new EZLab_MediaOut_Setting();
        }
    }
    /// <summary>
    /// Mixes flags kept as UInt32 with folder, user and password values kept as string lists.
    /// Values go into and out of the XML as plain element text, unchanged.
    /// </summary>
    public class EZLab_Output_Setting
    {
        [XmlElement("EZLabFolderPath")]
        public List<string> m_VEZLabFolderPath;
        [XmlElement("bSaveEZLab")]
        public UInt32 m_FbSaveEZLab;
        [XmlElement("EZLabUserName")]
        public List<string> m_VEZLabUserName;
        [XmlElement("EZLabPassName")]
        public List<string> m_VEZLabPassName;
        [XmlElement("sOutputImgType")]
        public List<string> m_VsOutputImgType;
        [XmlElement("sMakeIndexType")]
        public UInt32 m_FsMakeIndexType;
        [XmlElement("bSaveImgInCtl")]
        public UInt32 m_FbSaveImgInCtl;
        [XmlElement("PJPFolderPath")]
        public List<string> m_VPJPFolderPath;
        [XmlElement("bSavePJP")]
        public UInt32 m_FbSavePJP;
        [XmlElement("PJPUserName")]
        public List<string> m_VPJPUserName;
        [XmlElement("PJPPassName")]
        public List<string> m_VPJPPassName;
        [XmlElement("sApplySpPCB")]
        public UInt32 m_FsApplySpPCB;
        [XmlElement("OutputImageQuality")]
        public UInt32 m_FOutputImageQuality;
        /// <summary>
        /// Unlike the scalar sMakeIndexType above, this one is a list, so a document can carry
        /// several sMakeMediaOutType elements and all are kept in order.
        /// </summary>
        [XmlElement("sMakeMediaOutType")]
        public List<UInt32> m_VsMakeMediaOutType;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public EZLab_Output_Setting()
        {
            m_VEZLabFolderPath = new List<string>();
            m_VEZLabUserName = new List<string>();
            m_VEZLabPassName = new List<string>();
            m_VsOutputImgType = new List<string>();
            m_VPJPFolderPath = new List<string>();
            m_VPJPUserName = new List<string>();
            m_VPJPPassName = new List<string>();
            m_VsMakeMediaOutType = new List<uint>();
        }
    }
    /// <summary>
    /// DBKind, sAuthentication and the bSave flags are single UInt32 values. The folder and
    /// credential fields are string lists that read as empty when absent.
    /// </summary>
    public class EZLab_DB_Setting
    {
        [XmlElement("DBFolderPath")]
        public List<string> m_VDBFolderPath;
        [XmlElement("bSaveDBPC")]
        public UInt32 m_FbSaveDBPC;
        [XmlElement("DBPcUserName")]
        public List<string> m_VDBPcUserName;
        [XmlElement("DBPcPassName")]
        public List<string> m_VDBPcPassName;
        [XmlElement("DBKind")]
        public UInt32 m_FDBKind;
        [XmlElement("sAuthentication")]
        public UInt32 m_FsAuthentication;
        [XmlElement("bSaveDB")]
        public UInt32 m_FbSaveDB;
        [XmlElement("DBUserName")]
        public List<string> m_VDBUserName;
        [XmlElement("DBPassName")]
        public List<string> m_VDBPassName;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public EZLab_DB_Setting()
        {
            m_VDBFolderPath = new List<string>();
            m_VDBPcUserName = new List<string>();
            m_VDBPcPassName = new List<string>();
            m_VDBUserName = new List<string>();
            m_VDBPassName = new List<string>();
        }
    }
    /// <summary>
    /// All six fields are lists, including the two numeric ones, so no element here is required and
    /// an empty &lt;EZSM_Settings/&gt; element reads back as six empty lists.
    /// </summary>
    public class EZSM_Settings
    {
        [XmlElement("EZSM_URL")]
        public List<string> m_VEZSM_URL;
        [XmlElement("EZSM_FolderPath")]
        public List<string> m_VEZSM_FolderPath;
        [XmlElement("EZSM_SaveUserNamePassword")]
        public List<UInt32> m_VEZSM_SaveUserNamePassword;
        [XmlElement("EZSM_UserName")]
        public List<string> m_VEZSM_UserName;
        [XmlElement("EZSM_Password")]
        public List<string> m_VEZSM_Password;
        [XmlElement("DoImgProcOnEZSM")]
        public List<UInt32> m_VDoImgProcOnEZSM;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public EZSM_Settings()
        {
            m_VEZSM_URL = new List<string>();
            m_VEZSM_FolderPath = new List<string>();
            m_VEZSM_SaveUserNamePassword = new List<uint>();
            m_VEZSM_UserName = new List<string>();
            m_VEZSM_Password = new List<string>();
            m_VDoImgProcOnEZSM = new List<uint>();
        }
    }
    /// <summary>
    /// The widest message type in this set. It combines a version and numbering header, display
    /// texts, up to five button labels with matching key lists, and nested AutoDelete entries.
    /// Button labels and key lists are separate lists, and nothing here links the nth label to the
    /// nth key.
    /// </summary>
    public class ErrorOccur
    {
        [XmlElement("TalmevexXMLVersion")]
        public UInt32 m_FTalmevexXMLVersion;
        [XmlElement("SettingNumber")]
        public UInt32 m_FSettingNumber;
        [XmlElement("SerialNumber")]
        public List<string> m_VSerialNumber;
        [XmlElement("UnitName")]
        public List<string> m_VUnitName;
        [XmlElement("MainNumber")]
        public UInt32 m_FMainNumber;
        [XmlElement("SubNumber")]
        public UInt32 m_FSubNumber;
        [XmlElement("Message")]
        public List<string> m_VMessage;
        [XmlElement("HelpPath")]
        public List<string> m_VHelpPath;
        [XmlElement("FirstButton")]
        public List<string> m_VFirstButton;
        [XmlElement("SecondButton")]
        public List<string> m_VSecondButton;
        [XmlElement("ThirdButton")]
        public List<string> m_VThirdButton;
        [XmlElement("FourthButton")]
        public List<string> m_VFourthButton;
        [XmlElement("FifthButton")]
        public List<string> m_VFifthButton;
        [XmlElement("Font")]
        public List<string> m_VFont;
        [XmlElement("CharSet")]
        public UInt32 m_FCharSet;
        /// <summary>
        /// Priority and the five key lists are signed Int32, the only signed fields in this set, so
        /// negative values read back without error. A negative value in any UInt32 field makes
        /// Deserialize throw.
        /// </summary>
        [XmlElement("Priority")]
        public Int32 m_FPriority;
        [XmlElement("LogOutput")]
        public UInt32 m_FLogOutput;
        [XmlElement("SoundPath")]
        public List<string> m_VSoundPath;
        [XmlElement("ReleaseButton")]
        public List<string> m_VReleaseButton;
        [XmlElement("Device_Info")]
        public List<UInt32> m_VDevice_Info;
        /// <summary>
        /// AutoDelete items are written as repeated AutoDelete elements, each holding that type's
        /// own fields.
        /// </summary>
        [XmlElement("AutoDelete")]
        public List<AutoDelete> m_VAutoDelete;
        [XmlElement("FirstKey")]
        public List<Int32> m_VFirstKey;
        [XmlElement("SecondKey")]
        public List<Int32> m_VSecondKey;
        [XmlElement("ThirdKey")]
        public List<Int32> m_VThirdKey;
        [XmlElement("FourthKey")]
        public List<Int32> m_VFourthKey;
        [XmlElement("FifthKey")]
        public List<Int32> m_VFifthKey;
        [XmlElement("Action")]
        public List<string> m_VAction;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Every list is created empty for the reason given above: the serializer appends to
        /// existing lists. The scalar fields are left at 0.
        /// </summary>
        public ErrorOccur()
        {
            m_VSerialNumber = new List<string>();
            m_VUnitName = new List<string>();
            m_VMessage = new List<string>();
            m_VHelpPath = new List<string>();
            m_VFirstButton = new List<string>();
            m_VSecondButton = new List<string>();
            m_VThirdButton = new List<string>();
            m_VFourthButton = new List<string>();
            m_VFifthButton = new List<string>();
            m_VFont = new List<string>();
            m_VSoundPath = new List<string>();
            m_VReleaseButton = new List<string>();
            m_VDevice_Info = new List<uint>();
            m_VAutoDelete = new List<AutoDelete>();
            m_VFirstKey = new List<Int32>();
            m_VSecondKey = new List<Int32>();
            m_VThirdKey = new List<Int32>();
            m_VFourthKey = new List<Int32>();
            m_VFifthKey = new List<Int32>();
            m_VAction = new List<string>();
        }
    }
    /// <summary>
    /// Here SettingNumber is a list, while ErrorOccur has a single SettingNumber. So the same
    /// element name may repeat under this element but appears only once per ErrorOccur.
    /// </summary>
    public class ErrorHistoryClear
    {
        [XmlElement("TalmevexXMLVersion")]
        public UInt32 m_FTalmevexXMLVersion;
        [XmlElement("SettingNumber")]
        public List<UInt32> m_VSettingNumber;
        [XmlElement("SerialNumber")]
        public List<string> m_VSerialNumber;
        [XmlElement("UnitName")]
        public List<string> m_VUnitName;
        /// <summary>
        /// Both the HistoryFormat and HistoryAllFormat lists may appear together or alone. Each
        /// item is a nested element with its own type's mapping.
        /// </summary>
        [XmlElement("HistoryFormat")]
        public List<HistoryFormat> m_VHistoryFormat;
        [XmlElement("HistoryAllFormat")]
        public List<HistoryAllFormat> m_VHistoryAllFormat;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public ErrorHistoryClear()
        {
            m_VSettingNumber = new List<uint>();
            m_VSerialNumber = new List<string>();
            m_VUnitName = new List<string>();
            m_VHistoryFormat = new List<HistoryFormat>();
            m_VHistoryAllFormat = new List<HistoryAllFormat>();
        }
    }
    /// <summary>
    /// Holds numbers together with nested ErrorSearchReply entries. Each ErrorSearchReply carries
    /// its own MainNumber list, so MainNumber elements can appear at two depths within one
    /// document.
    /// </summary>
    public class ThisErrorOccured
    {
        [XmlElement("MainNumber")]
        public List<UInt32> m_VMainNumber;
        [XmlElement("ThousandNumber")]
        public List<UInt32> m_VThousandNumber;
        [XmlElement("ErrorSearchReply")]
        public List<ErrorSearchReply> m_VErrorSearchReply;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public ThisErrorOccured()
        {
            m_VMainNumber = new List<UInt32>();
            m_VThousandNumber = new List<UInt32>();
            m_VErrorSearchReply = new List<ErrorSearchReply>();
        }
    }
    /// <summary>
    /// Three parallel lists read from repeated elements. Pairing the MainNumber, SubNumber and
    /// UnitName values by position is left to the caller.
    /// </summary>
    public class ErrorSearchReply
    {
        [XmlElement("MainNumber")]
        public List<UInt32> m_VMainNumber;
        [XmlElement("SubNumber")]
        public List<UInt32> m_VSubNumber;
        [XmlElement("UnitName")]
        public List<string> m_VUnitName;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public ErrorSearchReply()
        {
            m_VMainNumber = new List<UInt32>();
            m_VSubNumber = new List<UInt32>();
            m_VUnitName = new List<string>();
        }
    }
    /// <summary>
    /// Pairs the version field with two lists of nested path entries, so either list may be empty
    /// while the other is filled.
    /// </summary>
    public class ErrorHistoryPath
    {
        [XmlElement("TalmevexXMLVersion")]
        public UInt32 m_FTalmevexXMLVersion;
        [XmlElement("HistoryPath")]
        public List<HistoryPath> m_VHistoryPath;
        [XmlElement("AllHistoryPath")]
        public List<AllHistoryPath> m_VAllHistoryPath;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public ErrorHistoryPath()
        {
            m_VHistoryPath = new List<HistoryPath>();
            m_VAllHistoryPath = new List<AllHistoryPath>();
        }
    }
    /// <summary>
    /// Each field is a list, so one HistoryPath element may carry several setting numbers, serial
    /// numbers, unit names and XmlPath values side by side.
    /// </summary>
    public class HistoryPath
    {
        [XmlElement("SettingNumber")]
        public List<UInt32> m_VSettingNumber;
        [XmlElement("SerialNumber")]
        public List<string> m_VSerialNumber;
        [XmlElement("UnitName")]
        public List<string> m_VUnitName;
        [XmlElement("XmlPath")]
        public List<string> m_VXmlPath;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public HistoryPath()
        {
            m_VSettingNumber = new List<uint>();
            m_VSerialNumber = new List<string>();
            m_VUnitName = new List<string>();
            m_VXmlPath = new List<string>();
        }
    }
    /// <summary>
    /// Nests any number of SettingInfo entries under one version number. An element with no
    /// SettingInfo children reads as an empty list.
    /// </summary>
    public class ErrorUnitInfo
    {
        [XmlElement("TalmevexXMLVersion")]
        public UInt32 m_FTalmevexXMLVersion;
        [XmlElement("SettingInfo")]
        public List<SettingInfo> m_VSettingInfo;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public ErrorUnitInfo()
        {
            m_VSettingInfo = new List<SettingInfo>();
        }
    }
    /// <summary>
    /// SettingNumber is a single value per entry, while UnitName, SerialNumber and Result may
    /// repeat within the same entry.
    /// </summary>
    public class SettingInfo
    {
        [XmlElement("SettingNumber")]
        public UInt32 m_FSettingNumber;
        [XmlElement("UnitName")]
        public List<string> m_VUnitName;
        [XmlElement("SerialNumber")]
        public List<string> m_VSerialNumber;
        [XmlElement("Result")]
        public List<UInt32> m_VResult;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public SettingInfo()
        {
            m_VUnitName = new List<string>();
            m_VSerialNumber = new List<string>();
            m_VResult = new List<UInt32>();
        }
    }
    /// <summary>
    /// Buzzer and Light items are nested elements, and Result is a repeated UInt32. All three start
    /// empty, so a document with only Result elements still reads cleanly.
    /// </summary>
    public class NotifyOperator
    {
        [XmlElement("Buzzer")]
        public List<Buzzer> m_VBuzzer;
        [XmlElement("Light")]
        public List<Light> m_VLight;
        [XmlElement("Result")]
        public List<UInt32> m_VResult;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public NotifyOperator()
        {
            m_VBuzzer = new List<Buzzer>();
            m_VLight = new List<Light>();
            m_VResult = new List<UInt32>();
        }
    }
    /// <summary>
    /// Four UInt32 values with no constructor. Any value not given in the XML stays 0.
    /// </summary>
    public class Buzzer
    {
        [XmlElement("WorkingNumber")]
        public UInt32 m_FWorkingNumber;
        [XmlElement("OnTime")]
        public UInt32 m_FOnTime;
        [XmlElement("OffTime")]
        public UInt32 m_FOffTime;
        [XmlElement("Volume")]
        public UInt32 m_FVolume;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }
}
