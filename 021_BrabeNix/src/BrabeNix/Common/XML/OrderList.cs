using System.Collections.Generic;

namespace BrabeNix.Common.XML
{
    /// <summary>
    /// The orders the main form and its watcher threads share. Every thread that reads or changes
    /// items holds OrderListLock, one lock for all lists.
    /// </summary>
    public class OrderList
    {
        /// <summary>
        /// 全オーダーリスト共通のロック
        /// </summary>
        public static object OrderListLock = new object();

        /// <summary>
        /// オーダー
        /// </summary>
        public List<OrderItem> items = new List<OrderItem>();
    }
}
