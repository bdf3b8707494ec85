namespace ZENROTIX.Controller.ManageOrder
{
    // 管理オーダーのログ出力レベル（LogToMemory のレベル：0 致命・エラー，1 警告，2 情報，3 詳細）

    public static class eLOG_LEVEL { public const int ERR = 0, LOG_ERROR = 0, REGULAR = 2, DEBUG = 3, LOG_DEBUG = 3; }
    public static class LogIndex { public const int ERROR_SHORT = 0, NOTICE_SHORT = 2, OUT_IMG_SHORT = 3; }
    public static class TalmevexLogCommon2 { public const int NONE = 0, WARN = 1; }
    public static class eLogType { public const int Error = 0, Info = 2; }
    public static class eCommonLog_Type { public const int LOG_WARNING = 1, LOG_MESSAGE = 2, LOG_NORMAL = 3; }
    public static class LogLevelEnum { public const int EXCEPTION = 0, NOTICE = 2, OPERATION = 3; }
    public static class eLOG { public const int ERROR = 0, NORMAL = 2, DETAIL = 3, VERBOSE = 3; }
    public static class TalmevexLog2CSDef { public static class LogLv { public const int ERROR = 0, ALWAYS = 2; } }
    public static class eTalmevexLogLevel { public const int ERR = 0, INF = 2, DEBUG = 3; }
    public static class eTALMEVEX_LOG_TYPE { public const int FATALERR = 0, URGENCY = 1, NORMALLOG = 3; }
    public static class TALMEVEX_COMMON_LOG_KIND { public const int LOG_ERROR = 0, LOG_NORMAL = 3; }
    public static class LOGTYPE { public const int INF = 2; }
    public static class OrderLog { public const int ERR = 0, NORMAL = 3; }
    public static class COrderLogKind { public const int ORDER_ERRORLOG = 0, ORDER_KEYLOG = 2; }
    public static class CH_COMBINE_LOG_MESSAGE { public const int ORDERSTATE = 3; }
    public static class eDiagPriority { public const int LOW = 3; }
    public static class LOGOUTTYPE { public const int Error = 0, Information = 2; }
    public static class talmevexLogCommonCs { public static class talmevexLog { public static class eTargetLogLevel { public const int ERROR_LOG = 0, INFORMATION_LOG = 2; } } }
    public static class LOGMESSAGETYPE { public const int ERROR = 0, INFO = 2, EDEBUG = 3; }
    public static class eLogLev_L { public const int Error = 0, Information = 2; }
    public static class LogManager { public const int cTYPE_ERROR = 0, cTYPE_FUNCTION_TRACE = 3; }
    public static class LOG_INFO { public const int ORDER = 2; }
    public static class DebugLog { public const int LOG_LV0 = 0, LOG_LV3 = 3; }
    public static class LOGLV { public const int ERROR = 0, INFO = 2, MESSAGE = 2; }
    public static class LOGLEVEL { public const int LOG_INFO_LEVEL_1 = 1, LOG_INFO_LEVEL_3 = 3; }
    public static class Logger { public const int ERROR = 0, DEBUG = 3; }
    public static class CInfLog { public static class TLogLevel { public const int ERROR = 0, WARNING = 1; } }
}
