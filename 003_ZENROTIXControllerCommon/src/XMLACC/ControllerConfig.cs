/*
 * Maps the controller's XML configuration file onto a tree of public-field classes that
 * XmlSerializer reads and writes, with ControllerConfig as the root and one member object per
 * section. Defaults live in field initializers and constructors. XmlSerializer first builds each
 * object through its parameterless constructor and then overwrites only the members present in the
 * XML, so a missing element keeps its default, or null for a string field with no default.
 * GetXmlFilePath supplies the file location, and the generic XmlAccess helpers in the same
 * namespace can load or save the tree as a whole. The section classes are plain data with no
 * behaviour of their own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// This root element name governs serialization only when ControllerConfig is the top-level
    /// type; a file whose root element is named differently makes XmlSerializer throw instead of
    /// loading.
    /// </summary>
    [System.Xml.Serialization.XmlRoot("CONTROLLER_CONFIG")]
    public class ControllerConfig
    {
        /// <summary>
        /// No default is set, so a file without this element leaves it at 0.
        /// </summary>
        public int TalmevexXMLVersion;

        /// <summary>
        /// Every section is created up front, so code reading ControllerConfig can dereference any
        /// section even when the XML omits it, and a freshly built instance serializes with all
        /// sections present.
        /// </summary>
        public NHFplus NHF_plus = new NHFplus();
        public POutput PrintOutput = new POutput();
        public MOutput MediaOutput = new MOutput();
        public Path_Reference PathReference = new Path_Reference();
        public Display_Software DisplaySoftware = new Display_Software();
        /// <summary>
        /// As a member, the element name comes from the field name, so this section is read and
        /// written as idxKey; the XmlRoot name on IDX_KEY applies only when that class is
        /// serialized on its own.
        /// </summary>
        public IDX_KEY idxKey = new IDX_KEY();
        public CVPSetting CVP = new CVPSetting();
        public Maintenance_Appli MaintenanceAppli = new Maintenance_Appli();
        public CONTROLLER_MULTICPU MultiCPU = new CONTROLLER_MULTICPU();
        public CONTROLLER_DEBUG Debug = new CONTROLLER_DEBUG();
        public TimeOutSettings TimeOut = new TimeOutSettings();

        public ControllerConfig() { }

        public static string GetXmlFilePath(
        )
        {
            // GetFullPath resolves the relative path against the process's current directory, not
            // the executable's folder; with a current directory of C:\App\bin the result is
            // C:\App\data\ControllerConfig.xml. The file's existence is not checked here.
            return Path.GetFullPath(@"..\data\ControllerConfig.xml");
        }
    }

    public class NHFplus
    {
        public int MonitorInterval;
        public uint ThreNum;

        /// <summary>
        /// ThreNum and MonitorInterval keep these values whenever the NHF_plus section or either of
        /// its elements is absent from the file.
        /// </summary>
        public NHFplus()
        {
            ThreNum = 2;
            MonitorInterval = 3000;
        }
    }
    [System.Xml.Serialization.XmlRoot]
    public class Screen
    {
    }

    [System.Xml.Serialization.XmlRoot]
    public class OrderManagement
    {
    }

    [System.Xml.Serialization.XmlRoot]
    public class PRMReference
    {
    }

    /// <summary>
    /// This and the following string sections have no constructors, so each string stays null
    /// unless its element appears in the file, and XmlSerializer writes no element for a null
    /// string. As a member of ControllerConfig the element is named after the field, PrintOutput,
    /// which here matches the XmlRoot name.
    /// </summary>
    [System.Xml.Serialization.XmlRoot("PrintOutput")]
    public class POutput
    {
        public string XmlFileName;
        public string NHFPath;
    }

    [System.Xml.Serialization.XmlRoot("MediaOutput")]
    public class MOutput
    {
        public string MSourceName;
    }

    /// <summary>
    /// All paths are kept as raw strings; nothing in this class resolves, joins or checks them.
    /// </summary>
    [System.Xml.Serialization.XmlRoot("PathReference")]
    public class Path_Reference
    {
        public string TempPath;
        public string ConfigXmlPath;
        public string FixIDX;
        public string CustomIDX;
        public string PuFormatDataDir;
        public string PuFormatDataFile;
        public string PuFormatExDataFile;
        public string ImgDataDir;
        public string PictureCDLogoPath;
    }

    [System.Xml.Serialization.XmlRoot("DisplaySoftware")]
    public class Display_Software
    {
        /// <summary>
        /// Every member is text, Num included, so any numeric meaning is given by the code that
        /// reads it.
        /// </summary>
        public string SectionName;
        public string Num;
        public string String;
        public string STD;
        public string Bit;
        public string ErroXMLSt;
        public string Return;
        public string UnderBar;
        public string SecName;
        public string EZCtrlErrTblPath;
        public string PRMErrTblPath;
        public string DmyImgName;
    }

    [System.Xml.Serialization.XmlRoot("idxkey")]
    public class IDX_KEY
    {
        /// <summary>
        /// Holds only key names as strings, many ending in _PREFIX; none is validated, and an
        /// element missing from the file leaves its field null.
        /// </summary>
        public string IDX_SECTION_PREFIX;
        public string IDX_NAME;
        public string IDX_DPI;
        public string IDX_SX;
        public string IDX_SY;
        public string IDX_COUNT;
        public string IDX_WIDTH;
        public string IDX_HEIGHT;
        public string IDX_PAPERSIZE;
        public string IDX_SPILLOVER;
        public string IDX_FORMAT;
        public string IDX_RECT_PREFIX;
        public string IDX_LOGO_ENABLE;
        public string IDX_LOGO_DEGREE;
        public string IDX_LOGO_FILE;
        public string IDX_LOGO_FITTING;
        public string IDX_LOGO_AREA;
        public string IDX_COMP_ENABLE_PREFIX;
        public string IDX_FONT_VER_PREFIX;
        public string IDX_TEXT_AREA_PREFIX;
        public string IDX_FONT_PREFIX;
        public string IDX_FONT_SIZE_PREFIX;
        public string IDX_TEXT_DEGREE_PREFIX;
        public string IDX_TEXT_POSITION_PREFIX;
        public string IDX_TEXT_DPI_PREFIX;
        public string IDX_TEXT_COLOR_PREFIX;
        public string IDX_BACK_COLOR_PREFIX;
        public string IDX_BACK_TRANSPARENT_PREFIX;
        public string IDX_TEXT_DIRECTION_PREFIX;
        public string IDX_TEXT_STR_PREFIX;
        public string IDX_KOMA_H_PREFIX;
        public string IDX_KOMA_W_PREFIX;
        public string IDX_KOMA_POS_PREFIX;
        public string IDX_KOMA_BORDER_COLOR;
        public string IDX_KOMA_BORDER_P;
        public string IDX_KOMA_BORDER_C;
        public string IDX_KOMA_BORDER_THICK;
        public string IDX_BACKCOLOR;
        public string IDX_PAINT_ENABLE_PREFIX;
        public string IDX_PAINT_BACKCOLOR_PREFIX;
        public string IDX_PAINT_FRAMECOLOR_PREFIX;
        public string IDX_PAINT_FRAMETHCKNESS_PREFIX;
        public string IDX_PAINT_SOLID_PREFIX;
        public string IDX_PAINT_RECT_PREFIX;
        public string IDX_FILE_ENABLE_PREFIX;
        public string IDX_FILE_H_PREFIX;
        public string IDX_FILE_W_PREFIX;
        public string IDX_FILE_POS_PREFIX;
        public string IDX_FILE_TEXT_COLOR_PREFIX;
        public string IDX_FILE_BACK_COLOR_PREFIX;
        public string IDX_FILE_BACK_TRANSPARENT_PREFIX;
        public string IDX_FILE_NAME_ARRANGEMENT;
        public string IDX_BACK_FILE_NAME;
        public string IDX_BARCODE_ENABLE_PREFIX;
        public string IDX_BARCODE_RECT_PREFIX;
        public string IDX_HEAD_BLANK;
        public string IDX_CHANGE_LINE_PIECE;
        public string IDX_FILEEXTENSION;
        public string IDX_DATETIME_ENABLE;
        public string IDX_DATETIME_HEIGHT_RATIO;
        public string IDX_DATETIMEHEIGHT;
        public string IDX_DATETIMEWIDTH;
        public string IDX_DATETIMEPOS;
        public string IDX_DATETIMEBACKNODO;
        public string IDX_DATETIMEARRANGEMENT;
        public string IDX_PAPERFITTING;
    }

    [System.Xml.Serialization.XmlRoot("CVP")]
    public class CVPSetting
    {
        /// <summary>
        /// Like the other string sections, the class keeps no defaults: each member is null unless
        /// the CVP element supplies it.
        /// </summary>
        public string BinaryFileDirectory;
        public string BinaryFileName;
        public string SICode;
        public string SOCode;
        public string SICodeDoubleSize;
        public string SOCodeDoubleSize;
        public string RightParenthesis;
        public string LeftParenthesis;
        public string IniFilePathFirst;
        public string IniFilePathLast;
        public string SecName;
        public string ColorNaga;
        public string MonoNaga;
        public string ColorPosi;
        public string MonoPosi;
        public string Photo;
        public string FD;
        public string DVDRAM;
        public string CD;
        public string SmartMedia;
        public string CompactFlash;
        public string PCCard;
        public string HD;
        public string Sepia;
        public string OrangeBase;
        public string CT;
        public string SDCard;
        public string MemoryStick;
        public string USB;
        public string DPEgg;
        public string xDPictureCard;
        public string miniSDCard;
        public string MemoryStickDuo;
        public string DVDROM;
        public string TWAIN;
        public string RSMMC;
        public string sJPEG;
        public string lJPEG;
        public string sTIFF;
        public string lTIFF;
        public string sJPG;
        public string lJPG;
        public string sTIF;
        public string lTIF;
    }

    [System.Xml.Serialization.XmlRoot("MaintenanceAppli")]
    public class Maintenance_Appli
    {
        public string Registry;
        public string RegistryKeyName;
    }

    // Radish Change 001 Start

    [System.Xml.Serialization.XmlRoot("MultiCPU")]
    public class CONTROLLER_MULTICPU
    {
        /// <summary>
        /// Both CPU profiles are always instantiated, so each is present in a freshly built
        /// configuration and also after loading a file that omits one of them.
        /// </summary>
        public CONTROLLER_DoNotUseMultipleCPUs DoNotUseMultipleCPUs = new CONTROLLER_DoNotUseMultipleCPUs();
        public CONTROLLER_UseMultipleCPUs UseMultipleCPUs = new CONTROLLER_UseMultipleCPUs();

        public CONTROLLER_MULTICPU()
        {
            this.DoNotUseMultipleCPUs = new CONTROLLER_DoNotUseMultipleCPUs();
            this.UseMultipleCPUs = new CONTROLLER_UseMultipleCPUs();
        }

    }

    [System.Xml.Serialization.XmlRoot("DoNotUseMultipleCPUs")]
    public class CONTROLLER_DoNotUseMultipleCPUs
    {
        public int ImageThreadNum;
        public int ImageThreadThreshold;

        public CONTROLLER_DoNotUseMultipleCPUs()
        {
            // Defaults for this profile, two threads and a threshold of 700, kept when the file
            // omits these elements.
            ImageThreadNum = 2;
            ImageThreadThreshold = 700;
        }
    }

    [System.Xml.Serialization.XmlRoot("UseMultipleCPUs")]
    public class CONTROLLER_UseMultipleCPUs
    {
        /// <summary>
        /// Four thresholds sit alongside five _Thread and five _Core values, one more of each than
        /// there are thresholds.
        /// </summary>
        public int ImageThreadNum;
        //出荷仕事落ち対策　Paeth追加時に閾値に当たるサイズを追加
        public int ImageThreadThreshold1;
        public int ImageThreadThreshold2;
        public int ImageThreadThreshold3;
        public int ImageThreadThreshold4;
        public int ImageThreadThreshold1_Thread;
        public int ImageThreadThreshold2_Thread;
        public int ImageThreadThreshold3_Thread;
        public int ImageThreadThreshold4_Thread;
        public int ImageThreadThreshold5_Thread;
        public int ImageThreadThreshold1_Core;
        public int ImageThreadThreshold2_Core;
        public int ImageThreadThreshold3_Core;
        public int ImageThreadThreshold4_Core;
        public int ImageThreadThreshold5_Core;

        public CONTROLLER_UseMultipleCPUs()
        {
            // Defaults: ImageThreadNum 8, thresholds rising 1000, 1300, 1600, 14000, thread counts
            // falling 6, 4, 3, 2, 1, and 6 for every core count.
            ImageThreadNum = 8;
            ImageThreadThreshold1 = 1000;
            ImageThreadThreshold2 = 1300;
            ImageThreadThreshold3 = 1600;
            ImageThreadThreshold4 = 14000;
            ImageThreadThreshold1_Thread = 6;
            ImageThreadThreshold2_Thread = 4;
            ImageThreadThreshold3_Thread = 3;
            ImageThreadThreshold4_Thread = 2;
            ImageThreadThreshold5_Thread = 1;
            ImageThreadThreshold1_Core = 6;
            ImageThreadThreshold2_Core = 6;
            ImageThreadThreshold3_Core = 6;
            ImageThreadThreshold4_Core = 6;
            ImageThreadThreshold5_Core = 6;
        }
    }
    // Radish Change 001 End


    [System.Xml.Serialization.XmlRoot("Debug")]
    public class CONTROLLER_DEBUG
    {
        /// <summary>
        /// Switches like these are stored as text such as Yes, On or Off and are not parsed in this
        /// class.
        /// </summary>
        public string DispStartingCheck;
        public string EnableNTO;
        public string NHF_Plus_Folder_Delete_SW;
        /// <summary>
        /// XmlIgnore keeps both password levels out of the file in both directions, so after
        /// loading they always hold the constructor values 0 and 129, and saving never writes them.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public int PasswordLevel;
        [System.Xml.Serialization.XmlIgnore]
        public int PasswordLevelMainte;
        public string HDCheck;
        /// <summary>
        /// Unsigned, so a negative number in the XML makes deserialization throw rather than load;
        /// the same holds for the other uint settings.
        /// </summary>
        public uint HDCheckSize;
        public int DBTimeOut;
        public int MutexQueueThreshold;
        public string NHF_Folder_Delete_SW;
        public int IntervalOfUsbHardwareKeyUndetection;
        public string Temp_Folder_Delete_SW;

        public int POM_IPC_CLIENT_LOG_SW;
        public string IPC_CLIENT_LOG_SW;

        public uint ONE_PASS_TEST_DLG_SW;

        public int AtRedEyeMedia;

        /// <summary>
        /// XmlElement on the list makes each entry a separate DB_SERVICE_NAME element directly
        /// under Debug, with no wrapping element; the constructor starts it as an empty list rather
        /// than null.
        /// </summary>
        [System.Xml.Serialization.XmlElement("DB_SERVICE_NAME")]
        public System.Collections.Generic.List<string> DB_SERVICE_NAME;
        public string CMS_Data_File_Delete_SW;

        // Radish Change 001 Start
        public int TalmevexICorrType_Cmd2;
        public int TalmevexICorrType_Cmd6_7_106;
        public int TalmevexICorrType;
        public int Cmd2_NumCpuParallel;
        // Radish Change 001 End

        public int ChangePrinterInterval;

        public CONTROLLER_DEBUG()
        {
            // Defaults kept for any Debug element the file omits; EnableNTO gets none here and
            // stays null unless the file has it.
            DispStartingCheck = "Yes";
            PasswordLevel = 0;
            PasswordLevelMainte = 129;
            NHF_Plus_Folder_Delete_SW = "On";
            NHF_Folder_Delete_SW = "On";
            Temp_Folder_Delete_SW = "On";
            CMS_Data_File_Delete_SW = "On";
            HDCheck = "On";
            HDCheckSize = 10;
            DBTimeOut = -1;
            MutexQueueThreshold = 6;
            IntervalOfUsbHardwareKeyUndetection = 3600000;

            POM_IPC_CLIENT_LOG_SW = 0;
            IPC_CLIENT_LOG_SW = "Off";
            ONE_PASS_TEST_DLG_SW = 0;
            DB_SERVICE_NAME = new System.Collections.Generic.List<string>();
            // Radish Change 001 Start
            TalmevexICorrType_Cmd2 = 1;
            TalmevexICorrType_Cmd6_7_106 = 1;
            TalmevexICorrType = 1;
            Cmd2_NumCpuParallel = 1;
            // Radish Change 001 End
            ChangePrinterInterval = 5;
            AtRedEyeMedia = 2;
        }
    }

    [System.Xml.Serialization.XmlRoot("TimeOut")]
    public class TimeOutSettings
    {
        public uint ReceiveModuleWatch;

        public TimeOutSettings()
        {
            // Kept at 60000 when the TimeOut section or its ReceiveModuleWatch element is missing.
            ReceiveModuleWatch = 60000; // Stop on errorが発生する時間
        }
    }
}
