namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// ジョブデータの値（注文の出力形態、登録種別、入力画像の利用）
    /// </summary>
    public class JobData
    {
        /// <summary>出力形態（OutImageForm）</summary>
        public enum eOutImageForm : uint
        {
            PRINT = 0,
            CD = 1,
            PRINT_AND_CD = 2,
            WRITE_SIGNATURE_PRINT_AND_CD = 3,
        }

        /// <summary>注文登録種別（Order_Register_Kind）</summary>
        public enum eOrderRegisterKind : uint
        {
            NORMAL = 0,
            WILD_GROOVE = 5,
        }

        /// <summary>入力画像の利用（UseInputImage）</summary>
        public enum eUseInputImage : uint
        {
            DISABLE = 0,
            ENABLE = 1,
            WG_SmartUploader_ENABLE = 2,
        }
    }
}
