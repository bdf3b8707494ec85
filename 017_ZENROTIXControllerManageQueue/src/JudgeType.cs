/*
 * Names the three judge kinds; COUNT equals their number, three.
 */
namespace ZENROTIX.Controller.ManageQueue
{
	public enum JudgeType
	{
		REGISTRATION  = 0,	// 登録判定
		CHANGE        = 1,	//  変更判定
		DELETION      = 2,	// 削除判定
		COUNT         = 3
	}
}
