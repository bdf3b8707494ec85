/*
 * Shares one object queue, null until assigned, and one readonly lock for guarding access to it.
 */
using System.Collections.Generic;

namespace ZENROTIX.Controller.Common
{
    /// <summary>
    /// 処理したらEztaskered中の
    /// singleMovePatternCtrl.EndCheckが抜けるときのキュー
    /// </summary>
    public class EndingQueDefine
    {
        public static Queue<object> EndCheckQue = null;
        public static readonly object m_lockObject = new object();
    }
}
