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
		COUNT,

		// The other parts' names for these levels. Names one switch tells apart keep apart:
		// immediately, express, normal, slow, hold (the order's priority) and highest, high,
		// normal, reserve (the screen's priority) map onto the levels in their order.
		HIGHEST = HIGH,
		Highest = HIGH,
		HIGH_PRIORITY = HIGH,
		HighPriority = HIGH,
		eHigh = HIGH,
		PRIORITY = HIGH,
		ePriority_Priority = HIGH,
		URGENT = HIGH,
		EMERGENCY = HIGH,
		PRIORITY_PANIC = HIGH,
		IMMEDIATE = HIGH,
		ASAP = HIGH,
		DATA_PRIORITY_URGENT = HIGH,
		High = MIDDLE_HIGH,
		SPECIALEX = MIDDLE_HIGH,
		DATA_PRIORITY_EXPRESS = MIDDLE_HIGH,
		ePriority_Interruption = MIDDLE_HIGH,
		Normal = NORMAL,
		MIDDLE = NORMAL,
		ePriority_Normal = NORMAL,
		eWholeDataPriority_NORMAL = NORMAL,
		DATA_PRIORITY_NORMAL = NORMAL,
		SLOWSTART = MIDDLE_LOW,
		DATA_PRIORITY_SLOW = MIDDLE_LOW,
		LOWEST = LOW,
		DATA_PRIORITY_LOW = LOW,
		ePriority_Postpone = LOW,
		HOLD = RESERVE,
		Reserve = RESERVE,
		SCHEDULE = RESERVE,

		// Priorities with no level of their own
		NONE = COUNT + 1,
		HIGHT1,
		HIGHT2,
		HIGHT3,
		FAD,
		REMOTE_AND_ALT,
		ePriority_ReCollecting
	}
}
