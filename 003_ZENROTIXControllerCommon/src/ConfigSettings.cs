/*
 * Reads the high-quality switch from a parsed configuration structure. The switch counts as on
 * only when its value list is non-empty and its first element equals 1.
 */
namespace ZENROTIX.Controller.Common
{
    using System;
    using System.Windows.Forms;
    using ZENROTIX.Controller.Common.XMLACC;

    /// <summary>
    /// CONFIG.XML操作用クラス
    /// </summary>
    public class ConfigSettings
    {
        #region パブリックメソッド

        /// <summary>
        /// 上質モード設定されているかどうか判定
        /// </summary>
        /// <param name="Config">CONFIG.XMLの構造体パラメータ</param>
        /// <returns>設定されていればTrue</returns>
        public static bool IsHighQuality(CONFIGXML Config)
        {
            bool bFlg = false;

            // nullの場合がある_00_131119_
            if (0 != Config.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_VHighQualitySW.Count)
            {
                // Any other first value, such as 0 or 2, gives false, and an empty list skips this
                // line and also gives false.
                bFlg = (1 == Config.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_VHighQualitySW[0]) ? true : false;
            }
            return bFlg;
        }
        #endregion
    }
}
