using ZENROTIX.COMMON.LOG;

namespace ZENROTIX.DB
{
    /// <summary>
    /// ログレベル（manageEZiSClickData）: LogToMemory のレベル引数。
    /// LOG_LEVEL_0 はエラー、LOG_LEVEL_2 は情報の行に使われている。
    /// </summary>
    public static class LOG_LEVEL
    {
        public const int LOG_LEVEL_0 = CTalmevexLogCommonBase.LOG_FATAL;
        public const int LOG_LEVEL_1 = CTalmevexLogCommonBase.LOG_WARN;
        public const int LOG_LEVEL_2 = CTalmevexLogCommonBase.LOG_INFO;
    }

    /// <summary>
    /// ログレベル（manageOrderData）: LogToMemory のレベル引数。
    /// </summary>
    public static class PCB_LOG_LEVEL
    {
        public const int INF = CTalmevexLogCommonBase.LOG_INFO;
    }

    public static class CommDefine
    {
        /// <summary>
        /// エラーアテンション 15010 のサブ番号。commonGlobal.ErrAttn15010Semaphore の添字にもなる。
        /// DB の例外（manageDB.procException など）は SYSTEM_ERR を使う。ほかの部品が使う
        /// 3〜10, 12, 13 と重ならない番号。
        /// </summary>
        public enum ForceInDispType
        {
            SYSTEM_ERR = 1,
        }
    }
}
