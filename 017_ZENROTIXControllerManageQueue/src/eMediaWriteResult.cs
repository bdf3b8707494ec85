/*
 * Media write result: SUCCESS is zero, ERROR one, each with one other name.
 */
namespace ZENROTIX.Controller.ManageQueue {
    /// <summary>
    /// メディア状態通知継受信のメディア書き込み結果
    /// </summary>
    public enum eMediaWriteResult {
        SUCCESS,    /// 正常
        ERROR,       /// 異常
        eWRITING_INTERFACE_SUCCESS = SUCCESS,
        eSEND_SCRIPT_FAIL = ERROR
    }
}
