using System.Collections.Generic;

namespace ZENROTIX.OutImageCreate
{
    /// <summary>
    /// 入力中断通知(生産PC向け) 1件分: オーダーIDと、ピース毎の入力済みコマ数
    /// </summary>
    public class InputAbortData
    {
        public string m_sOrderID = string.Empty;
        public List<uint> m_lstuiFrameAmount = new List<uint>();
    }
}
