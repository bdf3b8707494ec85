/*
 * Two-valued result code; NG, OK and NORMAL alias FALSE and TRUE.
 */
namespace ZENROTIX.Controller.ManageQueue {
	public enum RESULT : int {
		RSLT_FALSE = 0,	///< FALSE
		RSLT_TRUE = 1,	///< TRUE
		NG = RSLT_FALSE,
		OK = RSLT_TRUE,
		NORMAL = RSLT_TRUE
	}
}
