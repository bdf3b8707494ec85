namespace ZENROTIX.Controller.ManageQueue {
	/// <summary>
	/// A lower number means higher priority, so sorting ascending puts HIGH first. A zeroed field
	/// means HIGH. COUNT is 6.
	/// </summary>
	public enum eWholeDataPriority {
		HIGH            = 0,		// 優先：高
		MIDDLE_HIGH     = 1,		// 優先：中高
		NORMAL          = 2,		// 優先：中
		MIDDLE_LOW      = 3,		// 優先：中低
		LOW             = 4,		// 優先：低
		RESERVE         = 5,		// 優先：予約オーダー
		COUNT
	}
}
