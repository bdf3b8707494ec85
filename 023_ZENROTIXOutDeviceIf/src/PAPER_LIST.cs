using System.Windows.Forms;


namespace ZENROTIX.OutDeviceIf
{
    /// <summary>
    /// 印刷用紙情報
    /// </summary>
    public struct PAPER_LIST
    {
        /// <summary>
        /// 印刷用紙の幅
        /// </summary>
        public int width;
        /// <summary>
        /// 印刷用紙の面数
        /// </summary>
        public int surface;
        /// <summary>
        /// 印刷用紙名
        /// </summary>
        public string paperName;
    };
}
