/*
 * Keeps a backup-settings XML file and its in-memory copy ezMainCBkData in step: a read replaces
 * the copy from disk, and a write saves the copy back. Monitor.Enter and Exit around each call
 * serialize reads and writes within the process, just as a lock statement would. Reads rethrow
 * after logging, while writes only log and return normally.
 */
using System;
using ZENROTIX.Controller.Common.XMLACC;


namespace ZENROTIX.Controller.Common
{
    /// <summary>
    /// EzTalmevexCtrl.xmlの読み書き
    /// </summary>
    public class CCommonEzTalmevexCtrl
    {
        /// <summary>
        /// Relative to the current working directory; it climbs three levels before entering the
        /// common folder.
        /// </summary>
        public const string EZ_NKCCTRL_XML = @"..\..\..\common\bkdata\ez_talmevexCtrl.xml";   // 設定ファイル

        /// <summary>
        /// Starts as an empty instance, so the accessor below works before any read. A read assigns
        /// this field anew, so references taken earlier may no longer point at the live copy.
        /// </summary>
        public static MAINC_SETTING ezMainCBkData = new MAINC_SETTING();                // EzTalmevexCtrl.xmlクラス

        private static readonly object lockObject = new object();   // XML排他用

        /// <summary>
        /// EzTalmevexCtrlの読み込み
        /// </summary>
        public static void readEzTalmevexCtrl()
        {
            // Entered before the try block, so the Exit in finally runs only when the monitor is
            // actually held.
            System.Threading.Monitor.Enter(lockObject);
            try
            {
                ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLFile2Struct<ZENROTIX.Controller.Common.XMLACC.MAINC_SETTING>(EZ_NKCCTRL_XML, out ezMainCBkData);

            }
            catch (Exception e)
            {
                CCommonLog.ctrCommonLog.LogToMemory(ZENROTIX.COMMON.LOG.LogData.eLogLevel.TIS_FUNC_ERR, string.Format("Exception : {0} : {1}", e.Message, e.GetType()));
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);
                // Rethrown so the caller learns the file could not be loaded; the finally block
                // still releases the monitor while the exception propagates.
                throw;
            }
            finally
            {
                System.Threading.Monitor.Exit(lockObject);
            }
        }

        /// <summary>
        /// EzTalmevexCtrl.xmlの書き込み
        /// </summary>
        public static void writeEzTalmevexCtrl()
        {
            System.Threading.Monitor.Enter(lockObject);
            try
            {
                ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLStruct2File<ZENROTIX.Controller.Common.XMLACC.MAINC_SETTING>(ezMainCBkData, EZ_NKCCTRL_XML);
            }
            catch (Exception e)
            {
                CCommonLog.ctrCommonLog.LogToMemory(ZENROTIX.COMMON.LOG.LogData.eLogLevel.TIS_FUNC_ERR, string.Format("Exception : {0} : {1}", e.Message, e.GetType()));
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);
            }
            finally
            {
                System.Threading.Monitor.Exit(lockObject);
            }
        }

        /// <summary>
        /// EzTalmevexCtrl内のDeleteTemplateBKFolderFlgアクセサ
        /// </summary>
        public static bool DeleteTemplateBKFolderFlg
        {
            // Changes memory only. writeEzTalmevexCtrl must be called to persist it. This accessor
            // takes no lock.
            set
            {
                ezMainCBkData.MainCBkData.m_DeleteTemplateBKFolderFlg = value;
            }
            get
            {
                return ezMainCBkData.MainCBkData.m_DeleteTemplateBKFolderFlg;
            }
        }

    }
}
