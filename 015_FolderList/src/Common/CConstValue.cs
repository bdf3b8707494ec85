using ZENROTIX.COMMON.LOG;

namespace FolderList.Common
{
    public static class CConstValue
    {
        /// <summary>
        /// Log level of the dialog's operation lines: level 2 of the logger, INFO.
        /// </summary>
        public const int LOG_LEVEL2 = CTalmevexLogCommonBase.LOG_INFO;
    }
}
