namespace ZENROTIX.Controller.ManageQueue
{
    /// <summary>
    /// 実行/中断
    /// </summary>
    public enum eExecCancel
    {
        /// <summary>
        /// EXCECUTE is 0, so an unset value means execute.
        /// </summary>
        EXCECUTE,    /// 実行
        CANCEL,     /// 中断
        EXEC = EXCECUTE,
        EXECUTE = EXCECUTE,
    }
}
