using System.Windows.Forms;

namespace ZENROTIX.NHFplus
{
	/// <summary>
	/// Tells which side cancelled an order; zero is the default, BY_APPLICATION. Stored as uint in the
	/// cancel notice's Reason field. Value 1 also went by BY_TIMEOUT (the copy that stood in ObserveFolder.cs).
	/// </summary>
	public enum CancelType
	{
		BY_APPLICATION				= 0,
		BY_CONTROLLER				= 1,
		BY_TIMEOUT					= BY_CONTROLLER,
	}
}
