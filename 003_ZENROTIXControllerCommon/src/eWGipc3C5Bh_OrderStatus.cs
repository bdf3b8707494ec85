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
    // Names the order manager (part 016) uses: INVALID marks no change to send; the payment
    // states of a reserve order follow the states above.
    , INVALID = EndMark
    , ORDER_CANCEL = 4
    , ORDER_RESTART = 5
    , ORDER_PAYMENT_COMP = 6
  }
}
