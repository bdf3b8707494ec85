/*
 * Holds one entry that waits for a template backup folder to be deleted: an order ID and the full
 * path of its frame template. Both values are set only through a constructor and exposed through
 * read-only properties.
 */
namespace ZENROTIX.Controller.Common
{
    /// <summary>
    /// テンプレートバックアップフォルダ削除待ち合わせ情報のXMLと同一フォーマットのクラス
    /// </summary>
    public class DeleteTmplateBKFolderInfo_Item
    {
        private string m_Order_ID;                  // 注文番号
        private string m_FrameSettingFilePath;      // 該当物理枠テンプレートフルパス

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DeleteTmplateBKFolderInfo_Item()
        {
            // The parameterless form gives empty strings rather than null, so readers can call
            // string methods on both properties without checking.
            m_Order_ID = string.Empty;
            m_FrameSettingFilePath = string.Empty;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="pOrder_ID"></param>
        /// <param name="pFrameSettingFilePath"></param>
        public DeleteTmplateBKFolderInfo_Item(string pOrder_ID, string pFrameSettingFilePath)
        {
            this.m_Order_ID = pOrder_ID;
            this.m_FrameSettingFilePath = pFrameSettingFilePath;
        }

        /// <summary>
        /// 注文番号
        /// </summary>
        public string Order_ID
        {
            get { return this.m_Order_ID; }
        }

        /// <summary>
        /// 該当物理枠テンプレートフルパス
        /// </summary>
        public string FrameSettingFilePath
        {
            get { return this.m_FrameSettingFilePath; }
        }

    }
}
