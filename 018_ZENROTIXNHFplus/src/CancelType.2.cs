using System.Windows.Forms;

namespace ZENROTIX.NHFplus
{
	/// <summary>
	/// Tells which side cancelled an order; zero is the default, BY_APPLICATION.
	/// </summary>
	public enum CancelType
	{
		BY_APPLICATION				= 0,
		BY_CONTROLLER				= 1,
	}
}
