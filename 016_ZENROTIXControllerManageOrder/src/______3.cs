/*
 * Plain data holders: OrderDataItem carries one order's IDs, its tOrderData, an image size and
 * creation and update timestamps, and OrderDataTbl wraps a list of such items.
 */
using System;
using System.Collections.Generic;

namespace ZENROTIX.Controller.ManageOrder
{
    public class OrderDataItem
    {
        public string Order_ID;	                //<!-- オーダーID

        public string deleteOrder_ID;          // <!-- 削除リストID

        public tOrderData orderData;

        public long ImageSize;


        public DateTime CreateDateTime;             // <!-- 作成日時
        public DateTime UpdateDateTime;             // <!-- 更新日時

        public OrderDataItem()
        {
            Order_ID = String.Empty;
            deleteOrder_ID = String.Empty;
            // orderData stays null until a caller assigns it.
            orderData = null;
            ImageSize = 0;

            // The two timestamps come from separate reads of local DateTime.Now, so they can
            // differ by a few ticks.
            CreateDateTime = System.DateTime.Now;
            UpdateDateTime = System.DateTime.Now;
        }
    }


    public class OrderDataTbl 
    {
        public List<OrderDataItem> item;

        public OrderDataTbl()
        {
            // Starts as an empty list, not null, so items can be added right away.
            item = new List<OrderDataItem>();
        }

    }
}
