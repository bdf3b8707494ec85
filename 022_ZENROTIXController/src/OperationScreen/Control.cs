using System.Windows.Forms;

namespace ZENROTIX.Controller.OperationScreen
{
    /// <summary>
    /// 各画面設定列挙体
    /// </summary>
    public enum eSteupScreenType
    {
        STARTINGCHECK,
        DAILYSETUP,
        ENDINGCHECK,
    }

    /// <summary>
    /// 装置状態選択画面の選択枝の列挙体
    /// </summary>
    public enum eEquipmentSelectionType
    {
        StartingCheck,
        DairySetup,
        EndingCheck,
        /// <summary>
        /// COUNT is the number of selectable entries, 3, and is not itself a choice.
        /// </summary>
        COUNT
    }

    /// <summary>
    /// メッセージ文の列挙体
    /// </summary>
    public enum eMessageTextType
    {
        TEXT_0,
        TEXT_1,
        TEXT_2,
        TEXT_3,
        TEXT_4,
        /// <summary>
        /// COUNT is fixed at 2 and is not the number of members above.
        /// </summary>
        COUNT = 2
    }

    /// <summary>
    /// メッセージ文タイトルの列挙体
    /// </summary>
    public enum eMessageTitleType
    {
        TITLE_0,
        TITLE_1,
        /// <summary>
        /// COUNT is 2, which is the number of titles.
        /// </summary>
        COUNT = 2
    }

    /// <summary>
    /// NKCメッセージボックスのボタンの種類の列挙体
    /// </summary>
    public enum eTalmevexMessageBoxButtonType
    {
        YES_NO = 0,
        YES_ONLY,
        OK_CANCEL,
        OK_ONLY,
        /// <summary>
        /// COUNT is 4, the number of button layouts.
        /// </summary>
        COUNT,
    }

    #region "eProOperationScreenState"
    /// <summary>
    /// プロ操作画面状態
    /// </summary>
    public enum eProOperationScreenState
    {
        /// <summary>プロ作業中</summary>
        ProOpeInProcess = 0,
        /// <summary>プロ作業結果</summary>
        ProOpeResult,
        /// <summary>Ez作業中</summary>
        EzOpeInProcess,
        /// <summary>Ez作業結果</summary>
        EzOpeResult,
        /// <summary>その他</summary>
        Other,
    }
    #endregion
}
