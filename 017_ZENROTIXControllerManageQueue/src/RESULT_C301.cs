/*
 * Success or error result code: SUCCESS is zero, ERROR is one.
 */
namespace ZENROTIX.Controller.ManageQueue
{
	public enum RESULT_C301
	{
		SUCCESS = 0,
		ERROR = 1
	}
}
