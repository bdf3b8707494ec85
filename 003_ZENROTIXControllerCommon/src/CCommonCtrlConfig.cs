/*
 * Loads and saves the controller configuration XML through the single static contConfig object,
 * which the rest of the controller reads directly. Both directions share one lock, so within this
 * process a read never overlaps a write. A failed read is logged and rethrown to the caller. A
 * failed write is only logged, so a caller of writeCtrlConfigXml cannot tell success from failure.
 */
using System;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.Controller.Common
{
    /// <summary>
    /// ControllerConfig.xmlの読み書き
    /// </summary>
    public class CCommonCtrlConfig
    {
        /// <summary>
        /// Relative path, resolved against the process's current working directory rather than the
        /// executable's folder.
        /// </summary>
        public const string CONTROLLER_CONFIG_XML = @"..\data\ControllerConfig.xml";   // configファイル

        /// <summary>
        /// Null until readCtrlConfigXml first succeeds; writeCtrlConfigXml serializes whatever
        /// object this field holds at that moment.
        /// </summary>
        public static ControllerConfig contConfig;  // ControllerConfig.xmlクラス

        /// <summary>
        /// Input channel IDs (Config.xml Input_Media_CHSID) of the drives found at start, as in
        /// ePCH_InputMediaCHSID. SDHC and SDXC cards are read through the SD channel.
        /// </summary>
        public enum MediaCHSID : uint
        {
            CDROM = (uint)ePCH_InputMediaCHSID.PCH_CHSID_CD,
            DVD = (uint)ePCH_InputMediaCHSID.PCH_CHSID_DVD,
            Compact = (uint)ePCH_InputMediaCHSID.PCH_CHSID_CF,
            SmartMedia = (uint)ePCH_InputMediaCHSID.PCH_CHSID_SM,
            /// <summary>
            /// SD, SDHC and SDXC share one underlying value, so a channel ID cast back to
            /// MediaCHSID cannot tell which of the three card kinds it came from.
            /// </summary>
            SD = (uint)ePCH_InputMediaCHSID.PCH_CHSID_SD,
            SDHC = (uint)ePCH_InputMediaCHSID.PCH_CHSID_SD,
            SDXC = (uint)ePCH_InputMediaCHSID.PCH_CHSID_SD,
            MS = (uint)ePCH_InputMediaCHSID.PCH_CHSID_MS,
            MSDuo = (uint)ePCH_InputMediaCHSID.PCH_CHSID_MS_DUO,
            Flash_USB = (uint)ePCH_InputMediaCHSID.PCH_CHSID_USB,
            XD = (uint)ePCH_InputMediaCHSID.PCH_CHSID_XD_CARD,
        }

        private static readonly object lockObject = new object();

        /// <summary>
        /// コントローラーconfigデータ読み込み
        /// </summary>
        public static void readCtrlConfigXml()
        {
            String path;

            lock (lockObject)
            {
                try
                {
                    // GetFullPath builds the absolute path from the current directory at call
                    // time, so changing the working directory changes which file is read.
                    path = System.IO.Path.GetFullPath(CONTROLLER_CONFIG_XML);
                    ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLFile2Struct<ControllerConfig>(path, out contConfig);
                }
                catch (Exception e)
                {
                    CCommonLog.ctrCommonLog.LogToMemory(ZENROTIX.COMMON.LOG.LogData.eLogLevel.TIS_FUNC_ERR, string.Format("Exception : {0} : {1}", e.Message, e.GetType()));
                    CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);
                    // Rethrown after logging, so the caller receives the exception instead of
                    // continuing with a stale or null contConfig.
                    throw;
                }
            }
        }

        /// <summary>
        /// コントローラーconfigデータ書き込み
        /// </summary>
        public static void writeCtrlConfigXml()
        {
            lock (lockObject)
            {
                try
                {
                    // The relative path is passed as is and resolves against the same current
                    // directory as the read.
                    ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLStruct2File<ControllerConfig>(contConfig, CONTROLLER_CONFIG_XML);
                }
                catch (Exception e)
                {
                    CCommonLog.ctrCommonLog.LogToMemory(ZENROTIX.COMMON.LOG.LogData.eLogLevel.TIS_FUNC_ERR, string.Format("Exception : {0} : {1}", e.Message, e.GetType()));
                    CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);
                }
            }
        }
    }
}
