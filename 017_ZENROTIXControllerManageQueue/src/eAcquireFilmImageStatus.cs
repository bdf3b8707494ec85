/*
 * Film-image acquisition state, with other names for its two values.
 */
namespace ZENROTIX.Controller.ManageQueue {
    /// <summary>
    /// フィルム画像取得状態
    /// </summary>
    public enum eAcquireFilmImageStatus {
        UNACQUISITION,		/// 未取得
        ACQUISITION,		/// 取得済み
        COUNT,

        NOT_ACQUIRED = UNACQUISITION,
        DEVICE_COMPLETION = ACQUISITION,
        /// <summary>
        /// COUNT is 2, so NONE, NOTCHECKED and HAS_RESPONSE are 3, 4 and 5.
        /// </summary>
        NONE = COUNT + 1,
        NOTCHECKED,
        HAS_RESPONSE
    }
}
