namespace ZENROTIX.Controller.ManageQueue
{
    public enum eHighPriorityReason
    {
        ORDER,				// オーダー管理画面より投入
        IN_PROCESS_BUTTON,	// 処理中ボタンより投入
        /// <summary>
        /// COUNT is 2 and is usable as an array length.
        /// </summary>
        COUNT
    }
}
