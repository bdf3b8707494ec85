/*
 * Represents one queued order: a status that begins as waiting, its registration time, an order
 * number, the source and output DPOF folders, and an identifier.
 */
using System;

namespace BrabeNix.Common.XML
{
    public class OrderItem
    {
        /// <summary>
        /// 注文ステータス
        /// </summary>
        public eOrderStatus mOrderStatus;
        /// <summary>
        /// 注文登録日時
        /// </summary>
        public DateTime RegistrationTime;
        /// <summary>
        /// 注文番号(プリントアクセプタンスより払い出される)
        /// </summary>
        public string orderNumber;
        /// <summary>
        /// 登録DPOFファイル元フォルダ
        /// </summary>
        public string srcDpofFolder;
        /// <summary>
        /// 各注文GUID
        /// </summary>
        public string GUID;
        /// <summary>
        /// 出力DPOF格納フォルダ
        /// </summary>
        public string outputDpofFolder;

        public OrderItem()
        {
            mOrderStatus = eOrderStatus.WaitingForProcessing;
            // The registration time is the local clock at construction.
            RegistrationTime = DateTime.Now;
            orderNumber = "";
            this.srcDpofFolder = "";
            this.outputDpofFolder = "";
            // Each instance gets a fresh GUID string, so separately created items can be told
            // apart even when their order numbers match.
            GUID = Guid.NewGuid().ToString();
        }
    }
}
