namespace ZENROTIX.COMMON.LOG
{
    // Level names the callers pass to LogToMemory. Each is one of the four levels of
    // CTalmevexLogCommonBase (LOG_FATAL 0, LOG_WARN 1, LOG_INFO 2, LOG_DEBUG 3), chosen by the
    // meaning of the name; several are passed without a cast, so they are int constants.

    public static class LogLevel
    {
        public const int ERROR = CTalmevexLogCommonBase.LOG_FATAL;
        public const int WORNING = CTalmevexLogCommonBase.LOG_WARN;
        public const int CONFIG = CTalmevexLogCommonBase.LOG_INFO;
        public const int e_ERR = CTalmevexLogCommonBase.LOG_FATAL;
        public const int e_WARN = CTalmevexLogCommonBase.LOG_WARN;
        public const int e_INFO = CTalmevexLogCommonBase.LOG_INFO;
        public const int ERR_LOG = CTalmevexLogCommonBase.LOG_FATAL;
        public const int EVT_MSG = CTalmevexLogCommonBase.LOG_INFO;
    }

    public static class eLogLevel
    {
        public const int ERROR = CTalmevexLogCommonBase.LOG_FATAL;
        public const int error = CTalmevexLogCommonBase.LOG_FATAL;
        public const int V_Error = CTalmevexLogCommonBase.LOG_FATAL;
        public const int INFO = CTalmevexLogCommonBase.LOG_INFO;
        public const int INFO_LEVEL = CTalmevexLogCommonBase.LOG_INFO;
        public const int V_Normal = CTalmevexLogCommonBase.LOG_INFO;
        public const int DEBUG = CTalmevexLogCommonBase.LOG_DEBUG;
        public const int DEBUG_LEVEL = CTalmevexLogCommonBase.LOG_DEBUG;
        public const int verbose = CTalmevexLogCommonBase.LOG_DEBUG;
    }

    public static class LOG_FILTER_LEVEL
    {
        public const int LOG_FILTER_LEVEL_0 = CTalmevexLogCommonBase.LOG_FATAL;
        public const int LOG_FILTER_LEVEL_3 = CTalmevexLogCommonBase.LOG_DEBUG;
    }

    public static class COMMON_DEFINE
    {
        public const int LM_ERR = CTalmevexLogCommonBase.LOG_FATAL;
        public const int LM_INFORM = CTalmevexLogCommonBase.LOG_INFO;
    }

    public static class LogData
    {
        public static class eLogLevel
        {
            public const int TIS_FUNC_ERR = CTalmevexLogCommonBase.LOG_FATAL;
            public const int TIS_FUNC_FLOW = CTalmevexLogCommonBase.LOG_INFO;
            public const int TIS_FUNC_DETAIL = CTalmevexLogCommonBase.LOG_DEBUG;
        }
    }

    public static class LOG_KIND
    {
        public const int FAT = CTalmevexLogCommonBase.LOG_FATAL;
        public const int DBG = CTalmevexLogCommonBase.LOG_DEBUG;
    }

    public static class TalmevexCommonLogMemory
    {
        public const int LOG_LEVEL_ERR = CTalmevexLogCommonBase.LOG_FATAL;
        public const int LOG_LEVEL_WRN = CTalmevexLogCommonBase.LOG_WARN;
        public const int LOG_LEVEL_TRC = CTalmevexLogCommonBase.LOG_DEBUG;
    }

    public static class eDebugLv
    {
        public const int LV0 = CTalmevexLogCommonBase.LOG_FATAL;
        public const int LV2 = CTalmevexLogCommonBase.LOG_INFO;
    }

    public static class ECommonLog
    {
        public static class LOG_LEVEL
        {
            public const int ERROR = CTalmevexLogCommonBase.LOG_FATAL;
            public const int WARN = CTalmevexLogCommonBase.LOG_WARN;
            public const int INFO = CTalmevexLogCommonBase.LOG_INFO;
            public const int DATA = CTalmevexLogCommonBase.LOG_DEBUG;
        }
    }
}
