using ZENROTIX.COMMON.LOG;

namespace ZENROTIX.Controller.Common
{
    // Level names that the files of this part pass to LogToMemory. Each is one of the four levels of
    // CTalmevexLogCommonBase (LOG_FATAL 0, LOG_WARN 1, LOG_INFO 2, LOG_DEBUG 3), chosen by meaning.

    public static class eLogKind
    {
        public const int ERR_LOG = CTalmevexLogCommonBase.LOG_FATAL;
        public const int INFO_LOG = CTalmevexLogCommonBase.LOG_INFO;
        public const int REPORT_LOG = CTalmevexLogCommonBase.LOG_INFO;
    }

    public static class CommonLog
    {
        public static class LOGLV
        {
            public const int LOG_ERROR = CTalmevexLogCommonBase.LOG_FATAL;
            public const int LOG_WARNING = CTalmevexLogCommonBase.LOG_WARN;
        }
    }

    public static class CProLog
    {
        public static class EVERBOSE_LEVEL
        {
            public const int ERR = CTalmevexLogCommonBase.LOG_FATAL;
            public const int DEBUG = CTalmevexLogCommonBase.LOG_DEBUG;
        }
    }
}
