/*
 * Maps a whole configuration document onto nested classes for XmlSerializer. CONFIGXML is the top
 * level, and its fields lead down into system, input media, output media, printer, network,
 * service and PRM sections. Fields prefixed m_V are lists written as repeated sibling elements;
 * fields prefixed m_F are single values or single nested objects. Each constructor builds the
 * lists and nested objects it owns, so a freshly created or partly read configuration can be
 * walked without null checks. Every class carries an xml:space attribute defaulting to "preserve".
 */
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC {

    /// <summary>
    /// When used as the root with no XmlRoot override, XmlSerializer names the element CONFIGXML
    /// after the class. The single nested sections start as empty objects from the constructor. If
    /// an element is present in the input, the serializer assigns a new object read from it; if
    /// absent, the default empty object stays.
    /// </summary>
    public class CONFIGXML {

        /// <summary>
        /// A uint, so it is always written, as 0 when never set, and an absent element reads back
        /// as 0. Text such as "-1" cannot parse as uint and fails the read.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("TalmevexXMLVersion")]
        public uint m_FTalmevexXMLVersion;

        [System.Xml.Serialization.XmlElementAttribute("System_Settings")]
        public System_Settings m_FSystem_Settings;

        /// <summary>
        /// Input_Media_Settings, Printers_Settings, Network_Settings, Service_Settings,
        /// EZLab_Settings and EZSM_Settings are lists and may repeat. System_Settings,
        /// Output_Media_Settings, PRM_Settings, ImgProcParam_Settings, System_Data_Setting and
        /// Price_Settings are single objects.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Input_Media_Settings")]
        public System.Collections.Generic.List<Input_Media_Settings> m_VInput_Media_Settings;

        [System.Xml.Serialization.XmlElementAttribute("Output_Media_Settings")]
        public Output_Media_Settings m_FOutput_Media_Settings;

        [System.Xml.Serialization.XmlElementAttribute("Printers_Settings")]
        public System.Collections.Generic.List<Printers_Settings> m_VPrinters_Settings;

        [System.Xml.Serialization.XmlElementAttribute("Network_Settings")]
        public System.Collections.Generic.List<Network_Settings> m_VNetwork_Settings;

        [System.Xml.Serialization.XmlElementAttribute("Service_Settings")]
        public System.Collections.Generic.List<Service_Settings> m_VService_Settings;

        [System.Xml.Serialization.XmlElementAttribute("PRM_Settings")]
        public PRM_Settings m_FPRM_Settings;

        [System.Xml.Serialization.XmlElementAttribute("ImgProcParam_Settings")]
        public ImgProcParam_Settings m_FImgProcParam_Settings;

        [System.Xml.Serialization.XmlElementAttribute("System_Data_Setting")]
        public System_Data_Setting m_FSystem_Data_Setting;

        [System.Xml.Serialization.XmlElementAttribute("Price_Settings")]
        public Price_Settings m_FPrice_Settings;

        [System.Xml.Serialization.XmlElementAttribute("EZLab_Settings")]
        public System.Collections.Generic.List<EZLab_Settings> m_VEZLab_Settings;

        [System.Xml.Serialization.XmlElementAttribute("EZSM_Settings")]
        public System.Collections.Generic.List<EZSM_Settings> m_VEZSM_Settings;

        /// <summary>
        /// Serialized as xml:space under the reserved XML namespace URI. Every class here repeats
        /// this field, so each section element carries the attribute when written.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        /// <summary>
        /// Because the single sections are created here, a new CONFIGXML serializes with each of
        /// those section elements present, even if empty. Empty lists, by contrast, produce no
        /// elements at all.
        /// </summary>
        public CONFIGXML() {
            this.m_FSystem_Settings = new System_Settings();
            this.m_VInput_Media_Settings = new System.Collections.Generic.List<Input_Media_Settings>();
            this.m_FOutput_Media_Settings = new Output_Media_Settings();
            this.m_VPrinters_Settings = new System.Collections.Generic.List<Printers_Settings>();
            this.m_VNetwork_Settings = new System.Collections.Generic.List<Network_Settings>();
            this.m_VService_Settings = new System.Collections.Generic.List<Service_Settings>();
            this.m_FPRM_Settings = new PRM_Settings();
            this.m_FImgProcParam_Settings = new ImgProcParam_Settings();
            this.m_FSystem_Data_Setting = new System_Data_Setting();
            this.m_FPrice_Settings = new Price_Settings();
            this.m_VEZLab_Settings = new System.Collections.Generic.List<EZLab_Settings>();
            this.m_VEZSM_Settings = new System.Collections.Generic.List<EZSM_Settings>();
        }
    }

    /// <summary>
    /// Mixes two uint fields, which are always written, with lists, which are written only when
    /// they hold items. As a result, Cal_Dsp_Style and Plan_Setting appear in every saved file.
    /// </summary>
    public class System_Settings {

        [System.Xml.Serialization.XmlElementAttribute("SerialNumber")]
        public System.Collections.Generic.List<string> m_VSerialNumber;

        [System.Xml.Serialization.XmlElementAttribute("Msg_Data")]
        public System.Collections.Generic.List<string> m_VMsg_Data;

        [System.Xml.Serialization.XmlElementAttribute("Msg_Help_Data")]
        public System.Collections.Generic.List<string> m_VMsg_Help_Data;

        [System.Xml.Serialization.XmlElementAttribute("Cal_Dsp_Style")]
        public uint m_FCal_Dsp_Style;

        [System.Xml.Serialization.XmlElementAttribute("Host_Name")]
        public System.Collections.Generic.List<string> m_VHost_Name;

        /// <summary>
        /// Plan_Setting is one uint, while PlanB_Setting is a list of uint. The two are read and
        /// written independently.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Plan_Setting")]
        public uint m_FPlan_Setting;

        [System.Xml.Serialization.XmlElementAttribute("PlanB_Setting")]
        public System.Collections.Generic.List<uint> m_VPlanB_Setting;

        [System.Xml.Serialization.XmlElementAttribute("Monitor_Type")]
        public System.Collections.Generic.List<uint> m_VMonitor_Type;

        /// <summary>
        /// Widths and heights are separate lists, and nothing here pairs the nth width with the nth
        /// height or with the nth Monitor_Type.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Monitor_Pixel_Width")]
        public System.Collections.Generic.List<uint> m_VMonitor_Pixel_Width;

        [System.Xml.Serialization.XmlElementAttribute("Monitor_Pixel_Height")]
        public System.Collections.Generic.List<uint> m_VMonitor_Pixel_Height;

        /// <summary>
        /// Doubles go through XmlConvert, so 0.75 is written and read as "0.75" regardless of
        /// culture. NaN and the infinities are written as NaN, INF and -INF.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Monitor_Width_Rate")]
        public System.Collections.Generic.List<double> m_VMonitor_Width_Rate;

        [System.Xml.Serialization.XmlElementAttribute("Monitor_Height_Rate")]
        public System.Collections.Generic.List<double> m_VMonitor_Height_Rate;


        /// <summary>
        /// A list of uint, so a negative number in the file cannot be parsed and makes the read
        /// fail.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("EnableCPUCores")]
        public System.Collections.Generic.List<uint> m_VEnableCPUCores;

        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        /// <summary>
        /// The two uint fields need no setup; only the eleven lists are built here.
        /// </summary>
        public System_Settings() {
            this.m_VSerialNumber = new System.Collections.Generic.List<string>();
            this.m_VMsg_Data = new System.Collections.Generic.List<string>();
            this.m_VMsg_Help_Data = new System.Collections.Generic.List<string>();
            this.m_VHost_Name = new System.Collections.Generic.List<string>();
            this.m_VPlanB_Setting = new System.Collections.Generic.List<uint>();
            this.m_VMonitor_Type = new System.Collections.Generic.List<uint>();
            this.m_VMonitor_Pixel_Width = new System.Collections.Generic.List<uint>();
            this.m_VMonitor_Pixel_Height = new System.Collections.Generic.List<uint>();
            this.m_VMonitor_Width_Rate = new System.Collections.Generic.List<double>();
            this.m_VMonitor_Height_Rate = new System.Collections.Generic.List<double>();
            this.m_VEnableCPUCores = new System.Collections.Generic.List<uint>();
        }
    }

    /// <summary>
    /// Each entry holds one connect value plus lists of sub-info and CHSID info. This gives one
    /// chain from CONFIGXML through Input_Media_Settings and Input_Media_Sub_Info down to
    /// Input_Media_Btn, and a second branch through Input_Media_CHSID_Info down to
    /// Input_Media_EZ_Ico.
    /// </summary>
    public class Input_Media_Settings {

        [System.Xml.Serialization.XmlElementAttribute("Input_Media_Connect")]
        public uint m_FInput_Media_Connect;

        /// <summary>
        /// Input_Media_Name is a list of uint, not text, so each element's content must be a
        /// non-negative number.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Input_Media_Name")]
        public System.Collections.Generic.List<uint> m_VInput_Media_Name;

        [System.Xml.Serialization.XmlElementAttribute("Input_Media_Sub_Info")]
        public System.Collections.Generic.List<Input_Media_Sub_Info> m_VInput_Media_Sub_Info;

        [System.Xml.Serialization.XmlElementAttribute("Input_Media_CHSID_Info")]
        public System.Collections.Generic.List<Input_Media_CHSID_Info> m_VInput_Media_CHSID_Info;

        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        /// <summary>
        /// m_FInput_Media_Connect is a value type and needs no creation, so only the three lists
        /// are built here.
        /// </summary>
        public Input_Media_Settings() {
            this.m_VInput_Media_Name = new System.Collections.Generic.List<uint>();
            this.m_VInput_Media_Sub_Info = new System.Collections.Generic.List<Input_Media_Sub_Info>();
            this.m_VInput_Media_CHSID_Info = new System.Collections.Generic.List<Input_Media_CHSID_Info>();
        }
    }

    /// <summary>
    /// Sub-names are plain strings, while buttons are nested Input_Media_Btn objects, so one
    /// sub-info can list several buttons.
    /// </summary>
    public class Input_Media_Sub_Info {

        [System.Xml.Serialization.XmlElementAttribute("Input_Media_SubName")]
        public System.Collections.Generic.List<string> m_VInput_Media_SubName;

        [System.Xml.Serialization.XmlElementAttribute("Input_Media_Btn")]
        public System.Collections.Generic.List<Input_Media_Btn> m_VInput_Media_Btn;

        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        public Input_Media_Sub_Info() {
            this.m_VInput_Media_SubName = new System.Collections.Generic.List<string>();
            this.m_VInput_Media_Btn = new System.Collections.Generic.List<Input_Media_Btn>();
        }
    }

    /// <summary>
    /// Button names are uint values and paths are strings, kept in separate lists whose counts this
    /// class does not tie together.
    /// </summary>
    public class Input_Media_Btn {

        [System.Xml.Serialization.XmlElementAttribute("Input_Media_Btn_Name")]
        public System.Collections.Generic.List<uint> m_VInput_Media_Btn_Name;

        [System.Xml.Serialization.XmlElementAttribute("Input_Media_Btn_Path")]
        public System.Collections.Generic.List<string> m_VInput_Media_Btn_Path;

        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        public Input_Media_Btn() {
            this.m_VInput_Media_Btn_Name = new System.Collections.Generic.List<uint>();
            this.m_VInput_Media_Btn_Path = new System.Collections.Generic.List<string>();
        }
    }

    /// <summary>
    /// The CHSID value is a single uint, while every other field here is a list; the constructor
    /// creates all thirteen lists.
    /// </summary>
    public class Input_Media_CHSID_Info {

        [System.Xml.Serialization.XmlElementAttribute("Input_Media_CHSID")]
        public uint m_FInput_Media_CHSID;

        [System.Xml.Serialization.XmlElementAttribute("Input_Media_CHSID_Name")]
        public System.Collections.Generic.List<uint> m_VInput_Media_CHSID_Name;

        [System.Xml.Serialization.XmlElementAttribute("Input_Media_Small_Ico_Path")]
        public System.Collections.Generic.List<string> m_VInput_Media_Small_Ico_Path;

        [System.Xml.Serialization.XmlElementAttribute("Input_Media_Large_Ico_Path")]
        public System.Collections.Generic.List<string> m_VInput_Media_Large_Ico_Path;

        [System.Xml.Serialization.XmlElementAttribute("Input_Media_Name_CVP")]
        public System.Collections.Generic.List<string> m_VInput_Media_Name_CVP;

        [System.Xml.Serialization.XmlElementAttribute("Input_Media_Name_PU")]
        public System.Collections.Generic.List<string> m_VInput_Media_Name_PU;

        [System.Xml.Serialization.XmlElementAttribute("Input_Media_FilmAttribute")]
        public System.Collections.Generic.List<uint> m_VInput_Media_FilmAttribute;

        [System.Xml.Serialization.XmlElementAttribute("Input_Media_MediaAttribute")]
        public System.Collections.Generic.List<uint> m_VInput_Media_MediaAttribute;

        [System.Xml.Serialization.XmlElementAttribute("Input_Media_DriveAttribute")]
        public System.Collections.Generic.List<uint> m_VInput_Media_DriveAttribute;

        [System.Xml.Serialization.XmlElementAttribute("Input_Media_NetAttribute")]
        public System.Collections.Generic.List<uint> m_VInput_Media_NetAttribute;

        [System.Xml.Serialization.XmlElementAttribute("Input_Media_Drive")]
        public System.Collections.Generic.List<string> m_VInput_Media_Drive;

        [System.Xml.Serialization.XmlElementAttribute("Input_Media_FolderSelect")]
        public System.Collections.Generic.List<uint> m_VInput_Media_FolderSelect;

        [System.Xml.Serialization.XmlElementAttribute("Input_Media_FolderList")]
        public System.Collections.Generic.List<string> m_VInput_Media_FolderList;

        [System.Xml.Serialization.XmlElementAttribute("Input_Media_EZ_Ico")]
        public System.Collections.Generic.List<Input_Media_EZ_Ico> m_VInput_Media_EZ_Ico;

        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        public Input_Media_CHSID_Info() {
            this.m_VInput_Media_CHSID_Name = new System.Collections.Generic.List<uint>();
            this.m_VInput_Media_Small_Ico_Path = new System.Collections.Generic.List<string>();
            this.m_VInput_Media_Large_Ico_Path = new System.Collections.Generic.List<string>();
            this.m_VInput_Media_Name_CVP = new System.Collections.Generic.List<string>();
            this.m_VInput_Media_Name_PU = new System.Collections.Generic.List<string>();
            this.m_VInput_Media_FilmAttribute = new System.Collections.Generic.List<uint>();
            this.m_VInput_Media_MediaAttribute = new System.Collections.Generic.List<uint>();
            this.m_VInput_Media_DriveAttribute = new System.Collections.Generic.List<uint>();
            this.m_VInput_Media_NetAttribute = new System.Collections.Generic.List<uint>();
            this.m_VInput_Media_Drive = new System.Collections.Generic.List<string>();
            this.m_VInput_Media_FolderSelect = new System.Collections.Generic.List<uint>();
            this.m_VInput_Media_FolderList = new System.Collections.Generic.List<string>();
            this.m_VInput_Media_EZ_Ico = new System.Collections.Generic.List<Input_Media_EZ_Ico>();
        }
    }

    /// <summary>
    /// All nine fields are string lists, each written as repeated elements named exactly as in its
    /// attribute.
    /// </summary>
    public class Input_Media_EZ_Ico {

        [System.Xml.Serialization.XmlElementAttribute("ILST_Smpl_PMenu_MedIcon")]
        public System.Collections.Generic.List<string> m_VILST_Smpl_PMenu_MedIcon;

        [System.Xml.Serialization.XmlElementAttribute("ILST_Smpl_PMenu_MedIcon_P")]
        public System.Collections.Generic.List<string> m_VILST_Smpl_PMenu_MedIcon_P;

        [System.Xml.Serialization.XmlElementAttribute("BTN_Cstm_Setting_Media")]
        public System.Collections.Generic.List<string> m_VBTN_Cstm_Setting_Media;

        [System.Xml.Serialization.XmlElementAttribute("BTN_Cstm_Setting_Media_D")]
        public System.Collections.Generic.List<string> m_VBTN_Cstm_Setting_Media_D;

        [System.Xml.Serialization.XmlElementAttribute("BTN_Cstm_Setting_Media_P")]
        public System.Collections.Generic.List<string> m_VBTN_Cstm_Setting_Media_P;

        [System.Xml.Serialization.XmlElementAttribute("BTN_CLD_Media")]
        public System.Collections.Generic.List<string> m_VBTN_CLD_Media;

        [System.Xml.Serialization.XmlElementAttribute("BTN_CLD_Media_P")]
        public System.Collections.Generic.List<string> m_VBTN_CLD_Media_P;

        [System.Xml.Serialization.XmlElementAttribute("BTN_CLD_Media_S")]
        public System.Collections.Generic.List<string> m_VBTN_CLD_Media_S;

        [System.Xml.Serialization.XmlElementAttribute("ILST_Cstm_PreviewMedIcon")]
        public System.Collections.Generic.List<string> m_VILST_Cstm_PreviewMedIcon;

        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        public Input_Media_EZ_Ico() {
            this.m_VILST_Smpl_PMenu_MedIcon = new System.Collections.Generic.List<string>();
            this.m_VILST_Smpl_PMenu_MedIcon_P = new System.Collections.Generic.List<string>();
            this.m_VBTN_Cstm_Setting_Media = new System.Collections.Generic.List<string>();
            this.m_VBTN_Cstm_Setting_Media_D = new System.Collections.Generic.List<string>();
            this.m_VBTN_Cstm_Setting_Media_P = new System.Collections.Generic.List<string>();
            this.m_VBTN_CLD_Media = new System.Collections.Generic.List<string>();
            this.m_VBTN_CLD_Media_P = new System.Collections.Generic.List<string>();
            this.m_VBTN_CLD_Media_S = new System.Collections.Generic.List<string>();
            this.m_VILST_Cstm_PreviewMedIcon = new System.Collections.Generic.List<string>();
        }
    }

    /// <summary>
    /// Both fields are string lists, so even a single path is stored as a one-item list and read
    /// back as one.
    /// </summary>
    public class Output_Media_Settings {

        [System.Xml.Serialization.XmlElementAttribute("Zenrotix_Publisher_Util_Path")]
        public System.Collections.Generic.List<string> m_VZenrotix_Publisher_Util_Path;

        /// <summary>
        /// The element name in the file is MediaOutConfigXml_Parh, spelled as in the attribute.
        /// Changing the attribute would stop existing files from mapping to this field.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("MediaOutConfigXml_Parh")]
        public System.Collections.Generic.List<string> m_VMediaOutConfigXml_Parh;

        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        public Output_Media_Settings() {
            this.m_VZenrotix_Publisher_Util_Path = new System.Collections.Generic.List<string>();
            this.m_VMediaOutConfigXml_Parh = new System.Collections.Generic.List<string>();
        }
    }

    /// <summary>
    /// Repeated under CONFIGXML. Each entry holds its own path list and its own list of
    /// NTO_PrinterSelect_Settings.
    /// </summary>
    public class Printers_Settings {

        [System.Xml.Serialization.XmlElementAttribute("AllPrinterInfoXml_Path")]
        public System.Collections.Generic.List<string> m_VAllPrinterInfoXml_Path;

        [System.Xml.Serialization.XmlElementAttribute("NTO_PrinterSelect_Settings")]
        public System.Collections.Generic.List<NTO_PrinterSelect_Settings> m_VNTO_PrinterSelect_Settings;

        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        public Printers_Settings() {
            this.m_VAllPrinterInfoXml_Path = new System.Collections.Generic.List<string>();
            this.m_VNTO_PrinterSelect_Settings = new System.Collections.Generic.List<NTO_PrinterSelect_Settings>();
        }
    }

    /// <summary>
    /// Group names and machine type names are separate string lists, each kept in the order its
    /// elements appear in the file.
    /// </summary>
    public class NTO_PrinterSelect_Settings {

        [System.Xml.Serialization.XmlElementAttribute("Group_Name")]
        public System.Collections.Generic.List<string> m_VGroup_Name;

        [System.Xml.Serialization.XmlElementAttribute("Custom_MachineTypeName")]
        public System.Collections.Generic.List<string> m_VCustom_MachineTypeName;

        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        public NTO_PrinterSelect_Settings() {
            this.m_VGroup_Name = new System.Collections.Generic.List<string>();
            this.m_VCustom_MachineTypeName = new System.Collections.Generic.List<string>();
        }
    }

    /// <summary>
    /// The six uint fields here are always written, defaulting to 0, while the string and display
    /// lists appear only when they hold items.
    /// </summary>
    public class Network_Settings {

        /// <summary>
        /// The element name has two underscores, and XmlSerializer matches names exactly. A file
        /// spelling it with one underscore leaves this field at 0.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Network__Observation")]
        public uint m_FNetwork__Observation;

        [System.Xml.Serialization.XmlElementAttribute("Network_Host_ID")]
        public System.Collections.Generic.List<string> m_VNetwork_Host_ID;

        [System.Xml.Serialization.XmlElementAttribute("Network_Path")]
        public System.Collections.Generic.List<string> m_VNetwork_Path;

        [System.Xml.Serialization.XmlElementAttribute("Network_Kind")]
        public uint m_FNetwork_Kind;

        [System.Xml.Serialization.XmlElementAttribute("Order_Operation")]
        public uint m_FOrder_Operation;

        [System.Xml.Serialization.XmlElementAttribute("Print_Method")]
        public uint m_FPrint_Method;

        [System.Xml.Serialization.XmlElementAttribute("Order_Memory")]
        public uint m_FOrder_Memory;

        [System.Xml.Serialization.XmlElementAttribute("Name_Password_Memory")]
        public uint m_FName_Password_Memory;

        [System.Xml.Serialization.XmlElementAttribute("Network_Name")]
        public System.Collections.Generic.List<string> m_VNetwork_Name;

        [System.Xml.Serialization.XmlElementAttribute("Network_Password")]
        public System.Collections.Generic.List<string> m_VNetwork_Password;

        [System.Xml.Serialization.XmlElementAttribute("NetworkSettingDisplay")]
        public System.Collections.Generic.List<uint> m_VNetworkSettingDisplay;

        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        /// <summary>
        /// Only the five list fields are created; the uint fields start at 0.
        /// </summary>
        public Network_Settings() {
            this.m_VNetwork_Host_ID = new System.Collections.Generic.List<string>();
            this.m_VNetwork_Path = new System.Collections.Generic.List<string>();
            this.m_VNetwork_Name = new System.Collections.Generic.List<string>();
            this.m_VNetwork_Password = new System.Collections.Generic.List<string>();
            this.m_VNetworkSettingDisplay = new System.Collections.Generic.List<uint>();
        }
    }

    /// <summary>
    /// One uint state plus two string lists. Each Service_Settings element in the file becomes one
    /// item of CONFIGXML's list.
    /// </summary>
    public class Service_Settings {

        [System.Xml.Serialization.XmlElementAttribute("Service_State")]
        public uint m_FService_State;

        [System.Xml.Serialization.XmlElementAttribute("Service_Info")]
        public System.Collections.Generic.List<string> m_VService_Info;

        [System.Xml.Serialization.XmlElementAttribute("Service_Path")]
        public System.Collections.Generic.List<string> m_VService_Path;

        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        public Service_Settings() {
            this.m_VService_Info = new System.Collections.Generic.List<string>();
            this.m_VService_Path = new System.Collections.Generic.List<string>();
        }
    }

    /// <summary>
    /// Unlike most sections, every field here is a single nested object. The constructor creates
    /// all five, so each is written even when empty.
    /// </summary>
    public class PRM_Settings {

        [System.Xml.Serialization.XmlElementAttribute("Judgment_Operation")]
        public Judgment_Operation m_FJudgment_Operation;

        [System.Xml.Serialization.XmlElementAttribute("Print_Operation")]
        public Print_Operation m_FPrint_Operation;

        [System.Xml.Serialization.XmlElementAttribute("Correction")]
        public Correction m_FCorrection;

        [System.Xml.Serialization.XmlElementAttribute("Short_Cut_Key")]
        public Short_Cut_Key m_FShort_Cut_Key;

        [System.Xml.Serialization.XmlElementAttribute("Key_Change_Rate")]
        public Key_Change_Rate m_FKey_Change_Rate;

        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        /// <summary>
        /// Creates each nested object in advance. A read that finds one of these elements replaces
        /// that default with the object it parsed.
        /// </summary>
        public PRM_Settings() {
            this.m_FJudgment_Operation = new Judgment_Operation();
            this.m_FPrint_Operation = new Print_Operation();
            this.m_FCorrection = new Correction();
            this.m_FShort_Cut_Key = new Short_Cut_Key();
            this.m_FKey_Change_Rate = new Key_Change_Rate();
        }
    }
}
