/*
 * Reasons an order was given high priority, with other names.
 */
namespace ZENROTIX.Controller.ManageQueue
{
    public enum eHighPriorityReason
    {
        ORDER,				// オーダー管理画面より投入
        IN_PROCESS_BUTTON,	// 処理中ボタンより投入
        COUNT,

        OPERATION = ORDER,
        BtnPress = IN_PROCESS_BUTTON,
        /// <summary>
        /// COUNT is 2, so NONE, NOT and NO_HIGH are 3, and IsST through START_FRAME run from 4 to
        /// 12.
        /// </summary>
        NONE = COUNT + 1,
        NOT = NONE,
        NO_HIGH = NONE,
        IsST,
        IsNotST,
        Job,
        ONDEMAND_ORDER,
        PAPER_OUT,
        PRESCAN_FINISHED,
        REASON_MANUAL,
        REASON_UNIQUE_ORDER,
        START_FRAME
    }
}
