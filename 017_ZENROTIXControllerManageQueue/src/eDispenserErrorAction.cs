namespace ZENROTIX.Controller.ManageQueue
{
	/// <summary>
	/// メディア枚数異常種別
	/// </summary>
	public enum eDispenserErrorAction
	{
		/// <summary>
		/// A zeroed value reads as ERROR_RELEASE.
		/// </summary>
		ERROR_RELEASE,		/// ジャム解除
		ERROR_OCCOR,			/// ジャム発生
		CONTINUE_ORDER
	}
}
