namespace ZENROTIX.Controller.Common
{
  public enum eWGipc3C5D_OrderStatus
  {
    REGISTER = 0   				//登録
    , MOVE = 1
    , DELETE = 2
	, EndMark
    // Names the order manager (part 016) uses for these values; the source kinds of the same
    // message are the host types of eSrc_Host_Type (net order, net folder).
    , ORDER_ACCEPT = REGISTER
    , ORDER_POINT_SET_LIST = MOVE
    , ORDER_DELETE = DELETE
    , SRC_INTERNET = (int)eSrc_Host_Type.NET_ORDER
    , SRC_NETWORK = (int)eSrc_Host_Type.NET_FOLDER
  }
}
