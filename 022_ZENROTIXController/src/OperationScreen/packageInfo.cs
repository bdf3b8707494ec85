/*
 * Points the base-class lookups at two fixed files, PackData.ini for the default range and
 * PackExData.ini for the extended range. Both files sit in a Package folder under the path
 * returned by CRegAcc.GetCommonDataPath.
 */
using System;
using ZENROTIX.WIN32API;
using ZENROTIX.Controller.Common;

namespace ZENROTIX.Controller.OperationScreen
{
    /// <summary>
    /// 包装共通情報を保持、管理する共通クラスです。
    /// </summary>
    public class packageInfo : packageBaseInfo
    {
        private const String PACKAGE_PATH = @"\Package\";
        //デフォルトの包装情報ファイル
        private const String PACKDATA_FILE_NAME = "PackData.ini";
        //拡張の包装情報ファイル
        private const String PACKEXDATA_FILE_NAME = "PackExData.ini";

        private String m_strPackFilePath;
        private String m_strPackExFilePath;

        /// <summary>
        /// 包装では、特定の情報のみ保持するため、
        /// パラメータ無しのコンストラクタのみ使用可能とします。
        /// マルチホッパーを使用する場合、
        /// その専用のクラスを使用または作成してください。
        /// </summary>
        public packageInfo()
        {
            // The common path is joined directly to \Package\, so C:\Data gives
            // C:\Data\Package\PackData.ini.
            m_strPackFilePath = CRegAcc.GetCommonDataPath() + PACKAGE_PATH + PACKDATA_FILE_NAME;
            m_strPackExFilePath = CRegAcc.GetCommonDataPath() + PACKAGE_PATH + PACKEXDATA_FILE_NAME;
            // Lookups read the copies handed to the base class here, not these fields.
            this.SetDefDataPath(m_strPackFilePath);
            this.SetExDataPath(m_strPackExFilePath);
        }
    }

}
