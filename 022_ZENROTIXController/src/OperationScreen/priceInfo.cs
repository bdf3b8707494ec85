/*
 * Builds the paths of two INI files in the Package folder under the common data path and passes
 * them to the base class as its default and extended data paths when constructed.
 */
using System;

namespace ZENROTIX.Controller.OperationScreen
{
    public class priceInfo : packageBaseInfo
    {
        #region 定数
        private const String PACKAGE_PATH = @"\Package\";
        private const String PRICEDATA_FILE_NAME = @"PuFormatData.ini";
        private const String PRICEXDATA_FILE_NAME = @"PuFormatExData.ini";

        #endregion
        private String m_strPriceFilePath;
        private String m_strPriceExFilePath;

        #region コンストラクタ
        public priceInfo()
        {
            // The parts are joined as plain strings with no separator handling, so a common data
            // path of C:\Data gives C:\Data\Package\PuFormatData.ini.
            m_strPriceFilePath = ZENROTIX.Controller.Common.CRegAcc.GetCommonDataPath() + PACKAGE_PATH + PRICEDATA_FILE_NAME;
            m_strPriceExFilePath = ZENROTIX.Controller.Common.CRegAcc.GetCommonDataPath() + PACKAGE_PATH + PRICEXDATA_FILE_NAME;
            SetDefDataPath(m_strPriceFilePath);
            SetExDataPath(m_strPriceExFilePath);
        }
        #endregion
    }
}
