namespace ZENROTIX.Controller.Common
{
  public enum eWGipc3C5D_ListKind
  {
    INPROCESS = 0  					//進行中
    , RESULT = 1
	, EndMark
    // Names the order manager (part 016) uses for these values.
    , INPUT_LIST = INPROCESS
    , SND = RESULT
  }
}
