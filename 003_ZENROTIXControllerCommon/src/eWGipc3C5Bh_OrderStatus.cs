namespace ZENROTIX.Controller.Common
{
  /// <summary>
  /// Values are exchanged between processes, so existing numbers must stay fixed.
  /// </summary>
  public enum eWGipc3C5Bh_OrderStatus
  {
    Developping = 0   				//作成中
    , WaitScan = 1
    , Scaninng = 2					//スキャン中
	, WaitJudge = 3					//判定待ち
	, EndMark = 255
  }
}
