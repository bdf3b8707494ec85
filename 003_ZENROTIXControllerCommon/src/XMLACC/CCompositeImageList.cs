using System.Collections.Generic;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// 合成印刷の印刷結果一覧 (CompositeImageList_&lt;Order_ID&gt;.xml in the temp folder, read by
    /// the media output when an order ends).
    /// </summary>
    public class CCompositeImageList
    {
        public List<CCompositeImageListItem> list;

        public CCompositeImageList()
        {
            list = new List<CCompositeImageListItem>();
        }
    }
}
