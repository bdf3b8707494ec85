/*
 * Two-string value type; assigning it copies both fields, so copies change independently.
 */
namespace ZENROTIX.Controller.Common
{
    /// <summary>
    /// ERR_ATTN_10037の詳細表示変数(IP,WorderID)を格納
    /// </summary>
    public struct ERRATTN10037RESULT
    {
        public string strIP;
        public string strOrderID;
    }
}
