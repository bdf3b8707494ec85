/*
 * Collects pairs of order ID and frame setting file path in insertion order, exposing a count and
 * the list itself.
 */
using System.Collections.Generic;

namespace ZENROTIX.Controller.Common
{
    /// <summary>
    /// 受付テンプレートバックアップファイルパスおよびバックアップ動作の保持クラス
    /// </summary>
    public class DeleteTmplateBKFolderInfo
    {
        private List<DeleteTmplateBKFolderInfo_Item>    m_itemList;

        public DeleteTmplateBKFolderInfo()
        {
            m_itemList = new List<DeleteTmplateBKFolderInfo_Item>();
        }

        public int  itemListCount
        {
            get
            {
                return  m_itemList.Count;
            }
        }

        /// <summary>
        /// Returns the live list, not a copy, so callers can change or clear the items directly.
        /// </summary>
        public List<DeleteTmplateBKFolderInfo_Item> itemList
        {
            get
            {
                return m_itemList;
            }
        }

        /// <summary>
        /// Itemの追加
        /// </summary>
        /// <param name="pOrder_ID">注文ID</param>
        /// <param name="pFrameSettingFilePath">フレーム設定ファイルパス</param>
        public void addItemList(string pOrder_ID, string pFrameSettingFilePath)
        {
            // No duplicate or null check is made; the same pair added twice appears twice.
            m_itemList.Add(new DeleteTmplateBKFolderInfo_Item(pOrder_ID, pFrameSettingFilePath));
        }
    }
}
