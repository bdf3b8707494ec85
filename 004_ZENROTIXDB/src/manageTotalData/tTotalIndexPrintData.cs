/*
 * Holds one index print total: index number, price type, printed quantity, sales amount and total
 * printed count, all stored as unsigned integers.
 */
using ZENROTIX.DB.manageOrder;
using ZENROTIX.WIN32API;

namespace ZENROTIX.DB.manageTotalData
{
	//
	// 注文棚卸集計経由でインデックスプリントの集計を取得する
	//
	public struct tTotalIndexPrintData
	{
		public uint		   IndexID;        // インデックス番号
		public uint		   IndexPrintPriceType;        // 料金タイプ
		public uint		   Printed;        // プリント数量
		public uint		   Sales;          // 売上料金
		public uint		   TotalPrintedNum;
	}

}
