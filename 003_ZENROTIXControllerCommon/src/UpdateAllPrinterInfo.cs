/*
 * Reads and writes the all-printer XML file under one static lock. Calls made through these two
 * methods from threads of this process therefore never overlap. The lock has no effect across
 * processes.
 */
using ZENROTIX.Controller.Common.XMLACC;
using System.Threading;              /* 排他用 */
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common
{
    /// <summary>
    /// PCNが保持するプリンタ状態保持ファイルを更新する（全プリンタ用）
    /// </summary>
	public class UpdateAllPrinterInfo
	{
        /// <summary>
        /// 排他制御用オブジェクト
        /// </summary>
        static readonly object m_LockObject = new object();

        /// <summary>
        /// PCNが持つプリンタ状態保持ファイル(全プリンタ用）の読込み
        /// </summary>
        /// <param name="strPathToRead"></param>
        /// <param name="clsOldAllPrinterInfo"></param>
        /// <returns>戻り値</returns>
        public static bool ReadAllPrinterInfo(string strPathToRead, out ALLPRNXML clsOldAllPrinterInfo)
        {
            // The out parameter starts as null, so the caller gets a defined value even if the
            // read fails. The bool result comes straight from the XML helper.
            clsOldAllPrinterInfo = null;
            bool ret = false;
            /* 開始：XMLファイル読み込み時に排他を行う */
            lock (m_LockObject)
            {
                ret = XmlAccess.XMLFile2Struct<ALLPRNXML>(strPathToRead, out clsOldAllPrinterInfo);
            }
            /* 終了：XMLファイル読み込み時に排他を行う */
            return ret;
        }

        /// <summary>
        /// PCNが持つプリンタ状態保持ファイル(全プリンタ用）の書込み
        /// </summary>
        /// <param name="clsOldAllPrinterInfo"></param>
        /// <param name="strPath"></param>
        /// <returns></returns>
        public static bool WriteAllPrinterInfo(ALLPRNXML clsOldAllPrinterInfo, string strPath)
        {
            bool ret = false;
            /* 開始：XMLファイル書き込み時に排他を行う */
            lock (m_LockObject)
            {
                ret = XmlAccess.XMLStruct2File<ALLPRNXML>(clsOldAllPrinterInfo, strPath);
            }
            /* 終了：XMLファイル書き込み時に排他を行う */
            return ret;
        }
	}
}
