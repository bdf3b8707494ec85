namespace ZENROTIX.Controller.Common
{
  public enum eWGipc3C5D_OrderStatus
  {
    REGISTER = 0   				//登録
    , MOVE = 1
    , DELETE = 2
	, EndMark
  }
}
