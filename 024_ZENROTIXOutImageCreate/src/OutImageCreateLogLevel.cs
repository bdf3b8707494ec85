namespace ZENROTIX.OutImageCreate
{
    // ログ出力レベル。どれも CTalmevexLogCommon2.LogToMemory のレベル
    // (0:FATAL 1:WARN 2:INFO 3:DEBUG) に当てはめる。

    public static class LOG_LEVEL
    {
        public const int ERROR = 0;
        public const int INFO = 2;
        public const int LOG_INFO = 2;
        public const int Debug = 3;
        public const int DEBUG = 3;
        public const int DebugEx = 3;
    }

    public static class ErrLevel
    {
        public const int ERR_HIGH = 0;
        public const int ERR_LOW = 1;
        public const int ERR_DIAGNO = 3;
    }

    public static class TalmevexLogLevelCommon
    {
        public const int FB_LOG_ERROR = 0;
        public const int FB_LOG_DEBUG = 3;
    }

    public static class DebugLevel
    {
        public const int Min_Level = 0;
        public const int Middle_Level = 2;
    }

    public static class logKind
    {
        public const int Error = 0;
        public const int Warning = 1;
        public const int Info = 2;
    }

    public static class LogCategory
    {
        public const int ACTIVITY = 2;
        public const int OUTIMG = 3;
    }

    public static class LogMessageLevel
    {
        public const int ERROR = 0;
        public const int INFO = 2;
    }

    public static class LogLevel
    {
        public const int WARN = 1;
        public const int INFO = 2;
    }

    public static class EIFILE_LVL
    {
        public const int LL_FATAL = 0;
        public const int LL_ABN = 1;
        public const int LL_INFO = 2;
    }

    public static class LOGGERK
    {
        public static class Logger
        {
            public static class LOGLEVEL
            {
                public const int ERROR = 0;
                public const int INFO = 2;
            }
        }
    }

    public static class DEF_COMMON
    {
        public static class Common_Log
        {
            public static class Emg_mode
            {
                public const int EMG_FATAL = 0;
                public const int EMG_SYSTEM = 2;
            }
        }
    }
}

namespace ZENROTIX.OutImageCreate.Price.PriceSheet
{
    public static class eLogLevel
    {
        public const int Level0 = 0;
        public const int Level3 = 3;
    }

    public static class eLOGLEVEL
    {
        public const int OutImageCreate = 1;
    }
}

namespace ZENROTIX.Controller.Common
{
    public static class eLOG_Kind
    {
        public const int SYS_ERR = 0;
    }
}
