namespace ZENROTIX.Controller.Common
{
  public enum eWGipc3C5D_ListKind
  {
    INPROCESS = 0  					//進行中
    , RESULT = 1
	, EndMark
  }
}
