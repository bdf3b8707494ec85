namespace ZENROTIX.Controller.Common
{
    /// <summary>
    /// NHF Plus
    /// </summary>
    public class ConstNHFPlus
    {
        /// <summary>
        /// キャンセルリクエスト
        /// </summary>
        public const string CancelReq = "CancelReq.xml";

        /// <summary>
        /// キャンセルリクエスト
        /// </summary>
        public const string CancelReq_I = "CancelReq_I.xml";

        /// <summary>
        /// キャンセルファイル
        /// </summary>
        public const string Cancel = "Cancel.xml";

        /// <summary>
        /// キャンセルファイル
        /// </summary>
        public const string TmpCancel = "TmpCancel.xml";

        /// <summary>
        /// キャンセルファイル
        /// </summary>
        public const string Cancel_I = "Cancel_I.xml";

        /// <summary>
        /// キャンセルファイル
        /// </summary>
        public const string TmpCancel_I = "TmpCancel_I.xml";

        /// <summary>
        /// キャンセルファイル
        /// </summary>
        public const string CancelChangeExt = ".x";

        //以下、NHF-NetWork版

        /// <summary>
        /// エンドトリガーファイル名
        /// </summary>
        public const string EndTrigFilName = "Complete.xml";

        /// <summary>
        /// トリガーファイル名
        /// </summary>
        public const string GetTrigFilName = "Command_Frame.xml";

        /// <summary>
        /// トリガーファイル拡張子
        /// </summary>
        public const string GetChangeExt = ".q";

        /// <summary>
        /// オーダー(1) 拡張子(.i)
        /// </summary>
        public const string FstExt = "*.i";

        /// <summary>
        /// オーダー(2) 拡張子(.r)
        /// </summary>
        public const string ScndExt = "*.r";

        /// <summary>
        /// デモトリガーファイル名
        /// </summary>
        public const string DemTrigFileName = "Command_order.XML";

        /// <summary>
        /// ISOイメージフォルダー
        /// </summary>
        public const string ISOImageFoler = "\\ISOImage";

        /// <summary>
        /// NHF注文状態共有フォルダ名
        /// </summary>
        public const string SharedFolderName = "\\LogExtern\\OrderStatus";

        /// <summary>
        /// NHF注文状態ログファイル名
        /// </summary>
        public const string StatusFileName = "\\{0}_Accept.log";

        /// <summary>
        /// NHF注文受付設定ファイルパス
        /// </summary>
        public const string SettingFilePath = "\\OrderConfirm.txt";
    }
}
