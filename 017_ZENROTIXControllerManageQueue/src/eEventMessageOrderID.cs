namespace ZENROTIX.Controller.ManageQueue
{
	/// <summary>
	/// イベントメッセージ・オーダーＩＤ継承知
	/// </summary>
	public enum eEventMessageOrderID{
		/// <summary>
		/// NORMAL is 0 and is the default.
		/// </summary>
		NORMAL,				//	通常
		DELETE_PROCESS_ORDER,//	削除処理中オーダを削除する時
		NOT_ORDER_WIN,
		PAGE_SUCCESS4PRINTIND,
		TOTALCNTUP

	}
}
