/*
 * Carries one event's message kind, order and job IDs, and per-print arrays of numbers, results,
 * resolutions and image sizes.
 */
using System.Drawing;
namespace ZENROTIX.Controller.ManageQueue
{
	public struct TEvent305A
	{
		public EvtMsg	MessageID;		//メッセージ種別
		public string	Order_ID;		//オーダID
		public string	Order_No_Disp;
		public uint		Job_ID;			//ジョブID
		public uint[]	Print_No;
		public uint[]	result;
		public uint[]   Resolusion;
		public Size[]	ImageSize;
		public uint		tax;
		public uint     taxwithoutMOut;

	}
}
