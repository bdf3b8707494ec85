/*
 * Kinds of registered order, with other names.
 */
namespace ZENROTIX.Controller.ManageQueue
{
	public enum eRegOrderType
	{
		NORMAL                  = 0,        ///< 通常オーダ
		PRICESHEET_REPRT_ORDER	= 1,	///< 料金表印刷オーダ
		PURAL_LABEL_INDEX_ORDER	= 2,	///< ラベルインデックスオーダー(複数枚)
		COUNT,

		PriceSheet = PRICESHEET_REPRT_ORDER,
		LABEL_INDEX = PURAL_LABEL_INDEX_ORDER,
		/// <summary>
		/// COUNT is 3, so COPY starts at 4 and SECOND_ORDER ends at 7.
		/// </summary>
		COPY = COUNT + 1,
		MASTER_MAKE,
		MediaLabel,
		SECOND_ORDER
	}
}
