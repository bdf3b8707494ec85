using ZENROTIX.COMMON.LOG;

namespace ZENROTIX.Controller.OperationScreen
{
    // Constants the operation screen's files use under their own names. The log levels are the
    // four levels of the shared logger (CTalmevexLogCommonBase: 0 FATAL, 1 WARN, 2 INFO, 3 DEBUG);
    // the message numbers are ids of the MSG_<language>.ini texts read by CMessageMan.getMessage.

    /// <summary>Log levels of the screen-event consumer (OperationScreen).</summary>
    public static class LogDefine
    {
        public const int LOG_ERROR = CTalmevexLogCommonBase.LOG_FATAL;
        public const int LOG_WARNING = CTalmevexLogCommonBase.LOG_WARN;
        public const int LOG_INFO = CTalmevexLogCommonBase.LOG_INFO;
        public const int LOG_FUNCTION = CTalmevexLogCommonBase.LOG_DEBUG;
    }

    /// <summary>Log levels of proOperationFrm.</summary>
    public static class eLogLevel
    {
        public const int ERROR = CTalmevexLogCommonBase.LOG_FATAL;
        public const int DEBUG = CTalmevexLogCommonBase.LOG_DEBUG;
    }

    /// <summary>Log levels of the screen's helpers (CommonFunction, ConvertIniFile, pchListFrm).</summary>
    public static class eLogKind
    {
        public const int ErrorInfo = CTalmevexLogCommonBase.LOG_FATAL;
        public const int ExceptionLog = CTalmevexLogCommonBase.LOG_FATAL;
        public const int LVL_VALID = CTalmevexLogCommonBase.LOG_INFO;
        public const int LVL_DEBUG = CTalmevexLogCommonBase.LOG_DEBUG;
    }

    /// <summary>Log levels of the result and in-process lists.</summary>
    public static class eLog_Level
    {
        public const int ERROR = CTalmevexLogCommonBase.LOG_FATAL;
        public const int INFO = CTalmevexLogCommonBase.LOG_INFO;
    }

    /// <summary>Log level of operator actions.</summary>
    public static class EVENT_LOG_LEVEL
    {
        public const int Ope = CTalmevexLogCommonBase.LOG_INFO;
    }

    /// <summary>
    /// Message numbers of the main screen's texts. Each name stands for the number the screen
    /// reads for the same text elsewhere: the font face (3000), the caption (40553), the
    /// in-process and result labels (3829, 40655).
    /// </summary>
    public enum ManageKeyId
    {
        general_msgId_0290 = 3000,
        general_msgId_0754 = 3829,
        general_msgId_1003 = 40553,
        general_msgId_1040 = 40655,
        general_msgId_2325 = 2325,
    }

    /// <summary>Message number of the in-process label.</summary>
    public enum ResCommonID
    {
        COMMON_ID_3829 = 3829,
    }

    /// <summary>Message number of the result label.</summary>
    public enum ResOpeID
    {
        OPE_ID_40655 = 40655,
    }

    /// <summary>Message numbers of the price-sheet confirmation screens.</summary>
    public static class OPSC_MessageID
    {
        public const int PRICINGM_TITLE = 90501;
        public const int PRICINGM_FONT = 90502;
        public const int PRICINGM_MEDIACOPYSET = 90503;
        public const int PRICING_COPYNUM = 90504;
        public const int PRICING_SHEET_COUNT = 90505;
        public const int BUTTON_PRINT_EXE = 90506;
        public const int BUTTON_PRINT_ABORT = 90507;
    }

    /// <summary>Message numbers (CMessageMan.getMessage) of the order-information screen's texts.</summary>
    public enum UINoMessageID
    {
        CSVFileReception = 90001,
        Cancel = 90002,
        ChangePCH = 90003,
        ChangePrinter = 90004,
        DuplexNumber = 90005,
        Emergency = 90006,
        Error = 90007,
        Error_20067 = 90008,
        FileType = 90009,
        FinishDateTime = 90010,
        GoBack = 90011,
        HostInformation = 90012,
        ImageInformation = 90013,
        IndexesNum = 90014,
        MediaName = 90015,
        MediaNum = 90016,
        MediaOutputStatus = 90017,
        MediaTypeIndicate = 90018,
        Memo = 90019,
        NoIO = 90020,
        Nomal = 90021,
        Normal = 90022,
        NotCompatibleThisVersion = 90023,
        NotSureReason = 90024,
        OpeScnPrintInfoTabTitle = 90025,
        OpnScn_FirstArrange = 90026,
        OpnScn_Interruption = 90027,
        OpnScn_Normal = 90028,
        OrderInformation = 90029,
        OrderTypePrearrange = 90030,
        OutputInformation = 90031,
        OutputManageNo = 90032,
        OutputOrder = 90033,
        PCHListInformation = 90034,
        PC_OTFReception = 90035,
        PDFReception = 90036,
        PL15ClassPrintPreferenceType = 90037,
        Paper = 90038,
        PaperName = 90039,
        PrintFail = 90040,
        PrintListHeaderFileName = 90041,
        PrintListHeaderID = 90042,
        PrintListHeaderSize = 90043,
        PrintOrderNumberHeader = 90044,
        PrintThumbnail = 90045,
        PrintTumbnail = 90046,
        Printer = 90047,
        PrintlistHeaderReceipt = 90048,
        PriorityIndicate = 90049,
        RePrintJudgMode = 90050,
        Reorder = 90051,
        ReorderIndex = 90052,
        ReorderLabel = 90053,
        ReorderMedia = 90054,
        ReorderMediaLaunch = 90055,
        ReorderPrint = 90056,
        ReorderPrintChLabel = 90057,
        ReorderPrintRept = 90058,
        ReorderPrintTypeLabel = 90059,
        Repreint = 90060,
        Reprint = 90061,
        ReserveInfo = 90062,
        ReserveReasonDetailIndicate = 90063,
        ReserveReasonIndicate = 90064,
        ReserveStateIndicate = 90065,
        ServiceName = 90066,
        Simple = 90067,
        State = 90068,
        Subtotal = 90069,
        TotalFilesSize = 90070,
        TotalNumberOfPrintsIndicate = 90071,
        Unit = 90072,
        UnknownPrintType = 90073,
        WaitToTransfer = 90074
    }

    /// <summary>Message numbers of the print-channel list's filter and column texts.</summary>
    public enum eMsgSetId
    {
        MSG_ID_ALL = 90201,
        MSG_ID_CART_DIRECT = 90202,
        MSG_ID_CART_MIX = 90203,
        MSG_ID_CART_MIX_SIZE = 90204,
        MSG_ID_CART_SORT = 90205,
        MSG_ID_CHANNEL_NUM = 90206,
        MSG_ID_CHN_OUT_METHOD_NORMAL = 90207,
        MSG_ID_CHN_OUT_METHOD_NORMAL_SELFDUPLEX = 90208,
        MSG_ID_COL_SETTING = 90209,
        MSG_ID_FONT = 90210,
        MSG_ID_INPUT = 90211,
        MSG_ID_MARGIN_DIR_NONE = 90212,
        MSG_ID_MARGIN_DIR_ORDER = 90213,
        MSG_ID_MARGIN_DIR_TUME = 90214,
        MSG_ID_MARGIN_DIR_YOKO = 90215,
        MSG_ID_OFFSEL = 90216,
        MSG_ID_ONSEL = 90217,
        MSG_ID_OVERALL = 90218,
        MSG_ID_PAPEROUTSIZE = 90219,
        MSG_ID_PCH_LIST = 90220,
        MSG_ID_PRIORITY_FIRST = 90221,
        MSG_ID_PRIORITY_LAST = 90222,
        MSG_ID_PRIORITY_NORMAL = 90223,
        MSG_ID_PRIORITY_ONLY = 90224,
        MSG_ID_P_LEFTBORDER = 90225,
        MSG_ID_P_NMC_CHAN = 90226,
        MSG_ID_P_RIGHTBORDER = 90227,
        MSG_ID_SIZE_RATE = 90228,
        MSG_ID_SIZE_ROKOU = 90229,
        MSG_ID_SRT_PRI_COLOR = 90230,
        MSG_ID_TONE_AUTO_ADJUST_SYSTEM = 90231,
        MSG_ID_TONE_FIXED_AUTOGAMMA = 90232,
        MSG_ID_TONE_FIXED_CLIP = 90233,
        MSG_NOT_SPECIFIED = 90234
    }

    /// <summary>Message numbers of the print-channel list's displayed values.</summary>
    public enum eMsgDspId
    {
        MSG_ID_DOUBLE_STOP = 90301,
        MSG_ID_NOCANCEL = 90302,
        MSG_ID_NUMLIST000 = 90303,
        MSG_ID_NUMLIST150 = 90304,
        MSG_ID_NUMLIST151 = 90305,
        MSG_ID_NUMLIST152 = 90306,
        MSG_ID_NUMLIST153 = 90307,
        MSG_ID_NUMLIST154 = 90308,
        MSG_ID_NUMLIST155 = 90309,
        MSG_ID_NUMLIST156 = 90310,
        MSG_ID_NUMLIST157 = 90311,
        MSG_ID_NUMLIST158 = 90312,
        MSG_ID_ONOFF_OFF = 90313,
        MSG_ID_ONOFF_ON = 90314,
        MSG_ID_YESOK = 90315
    }

    /// <summary>Message numbers of the print-channel list's memory texts.</summary>
    public enum eMsgMemId
    {
        MSG_ID_SCAN_RESO = 90401
    }

    /// <summary>Error-attention numbers (main numbers) raised by the operation screen.</summary>
    public static class ErrCode
    {
        public const uint ERR_CODE_10001 = 10001;
        public const uint ERR_CODE_10004 = 10004;
    }

    /// <summary>Error-attention number shown when no media-out service is set up.</summary>
    public enum ErrorNo
    {
        Err10012 = 10012,
    }

    /// <summary>Result of a shutdown request; 1 is the answer the whole-state machine acts on.</summary>
    public enum EvtRes
    {
        RESULT_Result_Normal_Completion = 1,
    }

    /// <summary>End mode of a shutdown request (2 is the ordinary quit).</summary>
    public enum EvtEndMode
    {
        Endmode_Remote_VerUp = 3,
    }

    /// <summary>Indexes of frmFunction.m_funcBtnTbl.</summary>
    public enum enumFUNC_BTN_ORDER
    {
        START_CHECK = 0,
        DAIRY_SETUP = 1,
        MAIL = 5,
    }

    /// <summary>Print-output priority of a print channel (Print_Setting.OcPriorityType).</summary>
    public enum POCPrintType
    {
        ePOC_NA = 0,
        ePOC_CODE = 1,
        ePOC_SPEED = 2,
        ePOC_SPEED_SPECIAL = 3,
        ePOC_QUALITY_SPECIAL = 4,
    }

    /// <summary>Switch values of the setting files.</summary>
    public enum ON_OFF
    {
        OFF = 0,
        ON = 1,
    }

    /// <summary>Output order of a reorder (T_REORDER_REGIST_SETTINGS).</summary>
    public enum ePrintOrder
    {
        Normal = 0,
        NewPrior = 1,
    }

    /// <summary>Save flag of a media-out frame.</summary>
    public enum eMediaOutSaveFlag
    {
        NotOutput = 0,
        Output = 1,
    }

    /// <summary>Print-channel switches (PrintCH_Settings values).</summary>
    public enum ePCH_CVP_SW { ePCH_CVP_OFF = 0, ePCH_CVP_ON = 1 }

    public enum ePCH_DUPLEX_SW { ePCH_DUPLEX_OFF = 0, ePCH_DUPLEX_ON = 1 }

    public enum ePCH_FrontPrintSw { ePCH_FP_Invalid = 0, ePCH_FP_Code = 1, ePCH_FP_Speed = 2, ePCH_FP_PriorityDefault = 3 }

    public enum ePCH_PrintingMethod { ePCH_PRT_MTD_DISABLE = 0, ePCH_PRT_MTD_ZOOM = 1, ePCH_PRT_MTD_COPY = 2 }

    /// <summary>Template filter values of the print-channel list; they are message numbers of the filter texts.</summary>
    public enum ePCH_TemplatePattern { eTemplatePattern_All = 90601, eTemplatePattern_Normal = 90602 }

    /// <summary>Paper-fitting switch; 0 (and any other value) shows as off.</summary>
    public enum ePCH_main { PAPER_FITTING_SW_M_CUT = 1, PAPER_FITTING_SW_NOMAL_BIG = 2, PAPER_FITTING_SW_LONG_BIG = 3, PAPER_FITTING_SW_PAPER_WIDTH_CUT = 4 }

    /// <summary>Print-disable detail (IsPrintDisable); 0 means printing is allowed.</summary>
    public enum ePCH_Disable { DISABLE = 1 }

    /// <summary>Picture Care Plus switch of Config.xml (Picture_Care_Plus.PCP_SW).</summary>
    public static class OperationSetting_PicturlCarePlus_Settings
    {
        public enum eSW { OFF = 0, ON = 1 }
    }

    /// <summary>Queue of order changes for an open order-information screen (null while none is open).</summary>
    public static class OpeOrderInfoQueueDefine
    {
        public static System.Collections.Generic.Queue<object> OpeOrderInfoQueue = null;
    }
}
