namespace ZENROTIX.Controller.ManageQueue
{
	/// <summary>
	/// OPERATE is 0 and is the default for uninitialised fields.
	/// </summary>
	public enum Status {
		OPERATE = 0,	// 動作指示中
		STOP,			// 停止指示中
		ERROR			// エラー発生中
	}
}
