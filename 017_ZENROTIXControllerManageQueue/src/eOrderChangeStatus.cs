namespace ZENROTIX.Controller.ManageQueue
{
	/// <summary>
	/// オーダーステータス
	/// </summary>
	public enum eOrderChangeStatus
	{
		/// <summary>
		/// A zero or default value reads as ORDER_STANDING_POSE.
		/// </summary>
		ORDER_STANDING_POSE = 0,			// オーダ停止
		ORDER_STANDING_STOP,				// オーダ一時停止
		ORDER_PRINT_WAIT,					// プリント待ち
		ORDER_PRINT_PRINTING,				// プリント中
		ORDER_PRINT_CONPLITE,				// プリント終了
		ORDER_ERROR_STOP,					// オーダ停止スキャナエラー
		ORDER_ERROR_POSE,					// オーダ一時停止スキャナエラー

		// The operation screen's names
		Waiting = ORDER_PRINT_WAIT,
		Printing = ORDER_PRINT_PRINTING,
		Complete = ORDER_PRINT_CONPLITE,
		Error = ORDER_ERROR_STOP,
		Deleted
	}
}
