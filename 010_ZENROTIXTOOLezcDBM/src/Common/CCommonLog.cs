using System;
using System.IO;
using ZENROTIX.COMMON.LOG;

namespace ZENROTIX.TOOL.ezcDBM.Common
{
    /// <summary>
    /// The tool's log: the system's shared-memory logger (ZENROTIX.COMMON.LOG) set by
    /// ..\data\ezcDBM.ini beside the exe folder.
    /// </summary>
    public class CCommonLog
    {
        public const string LOG_INI_FILE_NAME = "ezcDBM.ini";

        private CTalmevexLogCommon2 m_log;

        public CCommonLog()
        {
            m_log = new CTalmevexLogCommon2(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "data", LOG_INI_FILE_NAME));
        }

        public void LOG_FATAL(string mes)
        {
            m_log.LogToMemory(CTalmevexLogCommonBase.LOG_FATAL, mes);
        }

        public void LOG_INFO(string mes)
        {
            m_log.LogToMemory(CTalmevexLogCommonBase.LOG_INFO, mes);
        }

        /// <summary>
        /// One FATAL line per call of the trace (split at ')', which each line gets back).
        /// </summary>
        public void putLogStackTrace(string stackTraceStr)
        {
            string[] list = (stackTraceStr ?? string.Empty).Trim().Split(')');
            for (int i = 0; i < list.Length; i++)
            {
                m_log.LogToMemory(CTalmevexLogCommonBase.LOG_FATAL, list[i] + ")");
            }
        }

        public void FileOut()
        {
            m_log.FileOut();
        }
    }
}
