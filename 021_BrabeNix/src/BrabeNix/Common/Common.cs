namespace BrabeNix.Common
{
    /// <summary>
    /// システムが動作するモードを表現する列挙型
    /// </summary>
    public enum SYSTEM_MODE
    {
        /// <summary>
        /// ノーマルモード
        /// </summary>
        SYSTEM_NORMAL = 0,
        /// <summary>
        /// カスタムモード
        /// </summary>
        SYSTEM_CUSTOM_RENVERIA
    }

    /// <summary>
    /// 使用するかどうか
    /// </summary>
    public enum eIsUse
    {
        /// <summary>
        /// する
        /// </summary>
        Use,
        /// <summary>
        /// しない
        /// </summary>
        DoNotUse,
    }

    /// <summary>
    /// リネームするか
    /// </summary>
    public enum eIsRename
    {
        /// <summary>
        /// 未設定
        /// </summary>
        NotSet,
        /// <summary>
        /// リネームする
        /// </summary>
        Rename,
        /// <summary>
        /// リネームしない
        /// </summary>
        DoNotRename
    }

    /// <summary>
    /// ソートするか
    /// </summary>
    public enum eIsSort
    {
        /// <summary>未設定</summary>
        NotSet,
        /// <summary>ソートする</summary>
        Sort,
        /// <summary>ソートしない</summary>
        DoNotSort
    }

    /// <summary>
    /// Lifecycle of an order; OrderItem starts at WaitingForProcessing.
    /// </summary>
    public enum eOrderStatus
    {
        /// <summary>
        /// 処理待ち
        /// </summary>
        WaitingForProcessing,
        /// <summary>
        /// 処理中
        /// </summary>
        Processing,
        /// <summary>
        /// 正常終了
        /// </summary>
        Done,
        /// <summary>
        /// エラー
        /// </summary>
        Error,
        /// <summary>
        /// 削除
        /// </summary>
        Delete,
        /// <summary>
        /// 出力可能: the state the output and export buttons require. Nothing moves a waiting order
        /// elsewhere before output, and completion looks for waiting orders, so it is that state.
        /// </summary>
        ProcessEnded = WaitingForProcessing
    }
    /// <summary>
    /// レジストリアクセスの際に使用するモジュール
    /// </summary>
    public enum eRegAcc_MODULE
    {
        /// <summary>
        /// Members take their values in order from 0, so inserting or reordering members changes
        /// the numbers of all later ones.
        /// </summary>
        CONTROLLER = 0,
        INP_C,
        PUBLISHER,
        SETTING,
        /// <summary>
        /// PRM管理者
        /// </summary>
        PRM,
        /// <summary>
        /// POM管理者
        /// </summary>
        POM,
        ERRATTN,
        HELPER,
        WGPOS,
        COUNT,
        PIXOLOGY
    }

    /// <summary>
    /// PCHに関する設定
    /// </summary>
    public enum eTargetDPOFType
    {
        /// <summary>すべてのPCH</summary>
        All = 0,
        /// <summary>未指定のPCHのみ</summary>
        NotExistsPCH,
    }
}
