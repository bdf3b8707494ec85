namespace ZENROTIX.Controller.ManageQueue
{
    /// <summary>
    /// 各プリントの結果状態コード通知コード(0x0002)に入れる結果状態コードのパラメタ
    /// </summary>
    public enum eA006_Sts
    {
        /// <summary>
        /// PRN_OK is 0. The failure kinds follow in declared order, so reordering them changes the
        /// codes.
        /// </summary>
        PRN_OK,            /// 正常
        PRN_NG_RETRYOK,    /// 異常(リトライ正常終了)
        PRN_CANCEL,        /// 異常(プリント中断)
        PRN_STOP,          /// 異常(プリント停止)
        PRN_NG_RETRYNG,    /// 異常(リトライ異常終了)
    }
}
