/*
 * Holds one shared log4net logger and writes stack traces to it at Fatal level, one log entry per
 * frame.
 */
using System;
using System.Reflection;
using log4net;

namespace BrabeNix.Common
{
    public class CCommonLog
    {
        #region メンバ変数
        public static ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion

        public static void putLogStackTrace(string stackTraceStr)
        {
            // Splitting on ')' breaks the trace after each frame's parameter list, and the ')' is
            // put back on every piece, the last one included.
            string[] strArry = stackTraceStr.Trim().Split(')');
            for(int i=0; i < strArry.Length; i++)
                logger.Fatal(strArry[i]+")");
        }

        public static void putLogStackTrace(System.Exception ex)
        {
            logger.Fatal(ex.GetType().ToString());
            string[] strArry = ex.StackTrace.Trim().Split(')');
            for (int i = 0; i < strArry.Length; i++)
                logger.Fatal(strArry[i] + ")");
        }
    }
}
