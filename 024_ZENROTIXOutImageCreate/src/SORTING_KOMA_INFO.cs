/*
 * Pairs an item object with an order number so the OrderComparer subclasses can sort it; the
 * default constructor gives null and 0.
 */
namespace ZENROTIX.OutImageCreate
{
    public class SORTING_KOMA_INFO
    {
        public object oKoma;		//コマ情報
        public int i_OrderNo;		//オーダ№

        public SORTING_KOMA_INFO()
        {
            this.oKoma = null;
            this.i_OrderNo = 0;
        }

        public SORTING_KOMA_INFO(object obj, int iNo)
        {
            this.oKoma = obj;
            this.i_OrderNo = iNo;
        }
    }
}
