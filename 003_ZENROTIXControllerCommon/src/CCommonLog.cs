/*
 * Holds the shared log channels and many level-name constants that all resolve to the four levels
 * of CTalmevexLogCommonBase. This lets code written against different level names call the same
 * logger. The seven log fields start null and must be assigned before use; otherwise any
 * LogToMemory call through them throws NullReferenceException. putLogStackTrace spreads an
 * exception stack trace over several log entries.
 */
using System;
using ZENROTIX.COMMON.LOG;

namespace ZENROTIX.Controller.Common
{
    /// <summary>
    /// ログ関連・ユーティリティ
    /// </summary>
    public class CCommonLog
    {
        /// <summary>
        /// Used for errors and flow events by most classes here; MemoryManagement, CENetSetting and
        /// both XML accessors log through it.
        /// </summary>
        public static CTalmevexLogCommon2 ctrCommonLog;
        public static CTalmevexLogCommon2 dbLog;
        public static CTalmevexLogCommon2 opeLog;
        /// <summary>
        /// GetUsePrinterProfile writes its decision and the IP address here.
        /// </summary>
        public static CTalmevexLogCommon2 outimagelog;
        public static CTalmevexLogCommon2 aqulog;
        public static CTalmevexLogCommon2 outimageCreateLog;
        public static CTalmevexLogCommon2 timerLog;

        // Level names that other parts pass to LogToMemory, each one of the four levels of
        // CTalmevexLogCommonBase (LOG_FATAL 0, LOG_WARN 1, LOG_INFO 2, LOG_DEBUG 3) by meaning.
        public const int ID_ERROR = CTalmevexLogCommonBase.LOG_FATAL;
        public const int ID_OPERATION = CTalmevexLogCommonBase.LOG_INFO;
        public const int ID_DEBUG = CTalmevexLogCommonBase.LOG_DEBUG;
        public const int LOG_NONE = CTalmevexLogCommonBase.LOG_FATAL;
        public const int LOG_LEVEL_ERROR = CTalmevexLogCommonBase.LOG_FATAL;
        public const int LOG_LEVEL_WARNING = CTalmevexLogCommonBase.LOG_WARN;
        public const int LOG_LEVEL_DEBUG = CTalmevexLogCommonBase.LOG_DEBUG;
        public const int LOGTYPE_ERROR = CTalmevexLogCommonBase.LOG_FATAL;
        public const int LOGTYPE_FULL = CTalmevexLogCommonBase.LOG_DEBUG;
        public const int CMN_LVL_ERR = CTalmevexLogCommonBase.LOG_FATAL;
        public const int CMN_LVL_MODIFY = CTalmevexLogCommonBase.LOG_INFO;
        public const int DEBBUF_LOG_FATAL = CTalmevexLogCommonBase.LOG_FATAL;
        public const int DEBBUF_LOG_NOTICE = CTalmevexLogCommonBase.LOG_INFO;
        public const int DEBBUF_LOG_INFO = CTalmevexLogCommonBase.LOG_INFO;

        /// <summary>
        /// Each nested class below only regroups existing levels under other names. For example,
        /// LOGLEVEL.WARNING and enumLogLevel.LogLevel_Warning are the same value, LOG_WARN.
        /// </summary>
        public static class INT_LOG_LEVEL
        {
            public const int FORCE = CTalmevexLogCommonBase.LOG_FATAL;
            public const int DEBUG_1 = CTalmevexLogCommonBase.LOG_DEBUG;
        }

        public static class eLOG_KIND
        {
            public const int LOG_ERR = CTalmevexLogCommonBase.LOG_FATAL;
            public const int LOG_DEBUG = CTalmevexLogCommonBase.LOG_DEBUG;
        }

        public static class LOGLEVEL
        {
            public const int ERROR = CTalmevexLogCommonBase.LOG_FATAL;
            public const int WARNING = CTalmevexLogCommonBase.LOG_WARN;
            public const int TRACE = CTalmevexLogCommonBase.LOG_DEBUG;
        }

        public static class LOG_PRIORITY
        {
            public const int CLOG_NORMAL = CTalmevexLogCommonBase.LOG_INFO;
            public const int CLOG_LOW = CTalmevexLogCommonBase.LOG_DEBUG;
            public const int CLOG_DEBUG = CTalmevexLogCommonBase.LOG_DEBUG;
        }

        public static class ELogLevel
        {
            public const int LEVEL_TRACE = CTalmevexLogCommonBase.LOG_DEBUG;
        }

        public static class enumLogLevel
        {
            public const int LogLevel_Severe = CTalmevexLogCommonBase.LOG_FATAL;
            public const int LogLevel_Warning = CTalmevexLogCommonBase.LOG_WARN;
            public const int LogLevel_TraceMessage = CTalmevexLogCommonBase.LOG_DEBUG;
        }

        public static class cCommonLogLevel
        {
            public const int INFOR = CTalmevexLogCommonBase.LOG_INFO;
        }

        public static class TraceLevel
        {
            public const int Controller = CTalmevexLogCommonBase.LOG_INFO;
        }

        public static class ELogKind
        {
            public const int KND_SYSERR = CTalmevexLogCommonBase.LOG_FATAL;
        }

        /// <summary>
        /// Splits at every ')' and appends ')' back to each piece, because Split drops the
        /// separator; each segment of the trace up to a closing parenthesis becomes its own log
        /// entry.
        /// </summary>
        public static void putLogStackTrace(CTalmevexLogCommon2 log, string stackTraceStr)
        {
            // A null stackTraceStr throws NullReferenceException here; Trim also removes the
            // leading spaces before the first frame.
            string bufleft = stackTraceStr.Trim();

            char[] splitChar = { ')' };  // "...)"の))を区切り文字に(消える)
            string[] list = bufleft.Split(splitChar);
            for (int ii = 0; ii < list.Length; ii++)
            {
                // Every piece is written at TIS_FUNC_ERR whatever logger is passed. For example,
                // "at A.F() at B.G()" yields "at A.F()" as its first entry.
                log.LogToMemory(LogData.eLogLevel.TIS_FUNC_ERR, list[ii] + ")"); // 消えている数だけ復元
            }
        }

    }
}
