/*
 * Pairs a print number with an unsigned output count.
 */
namespace ZENROTIX.Controller.ManageQueue {
	public struct T_OUTINFO {
		public int Print_No;
		public uint uiOutCnt;
	}
}
