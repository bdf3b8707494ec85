/*
 * Carries an event's kind, order and job IDs, per-media numbers and results, and output and print
 * image sizes.
 */
namespace ZENROTIX.Controller.ManageQueue
{
	public struct TEvent30A8
	{
		public EvtMsg MessageID;        //メッセージ種別
		public string Order_ID;		        //オーダID
		public uint Job_ID;			//ジョブID
		public uint[] Media_No;			//メデアNo
		public uint[] result;			//メディア作成結果
		public int OutImage_H;
		public int OutImage_W;
		public int PrnImage_H;
		public int PrnImage_W;
	}
}
