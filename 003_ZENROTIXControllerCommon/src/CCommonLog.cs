using System;
using ZENROTIX.COMMON.LOG;

namespace ZENROTIX.Controller.Common
{
    /// <summary>
    /// ログ関連・ユーティリティ
    /// </summary>
    public class CCommonLog
    {
        public static CTalmevexLogCommon2 ctrCommonLog;
        public static CTalmevexLogCommon2 dbLog;
        public static CTalmevexLogCommon2 opeLog;
        public static CTalmevexLogCommon2 outimagelog;
        public static CTalmevexLogCommon2 aqulog;
        public static CTalmevexLogCommon2 outimageCreateLog;
        public static CTalmevexLogCommon2 timerLog;

        /// <summary>
        /// Logs one line per piece, splitting the trace at ')'. Each piece gets ')' back, the last
        /// one included. stackTraceStr must not be null, because Trim is called on it.
        /// </summary>
        public static void putLogStackTrace(CTalmevexLogCommon2 log, string stackTraceStr)
        {
            string bufleft = stackTraceStr.Trim();

            char[] splitChar = { ')' };  // "...)"の))を区切り文字に(消える)
            string[] list = bufleft.Split(splitChar);
            for (int ii = 0; ii < list.Length; ii++)
            {
                log.LogToMemory(LogData.eLogLevel.TIS_FUNC_ERR, list[ii] + ")"); // 消えている数だけ復元
            }
        }

    }
}
