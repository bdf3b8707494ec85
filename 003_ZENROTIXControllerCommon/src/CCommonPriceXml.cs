/*
 * Loads Price.xml from the backup settings folder into the static priceXml. It retries failed
 * reads and creates an empty PRICEXML when the file is missing, so callers get a non-null object
 * in that case.
 */
using System.IO;

using ZENROTIX.IPC;
using ZENROTIX.WIN32API;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.Controller.Common
{
    /// <summary>
    /// Common_Priceクラス
    /// </summary>
    public class CCommonPriceXml
    {
        #region パブリック変数

        /// <summary>
        /// Priceクラス
        /// </summary>
        static public PRICEXML priceXml;

        #endregion

        /// <summary>
        /// プライスファイル（Price.xml）取得メソッド
        /// </summary>
        static public void readPriceXml()
        {
            // At most eleven reads, 500 ms apart, and no indication if every read fails.
            int retTime = 0;

            //for SimView3
            string path = CRegAcc.getBackupPath() + "\\Settings\\Price.xml";
            if (File.Exists(path))
            {
                //PriceXml取得
                do
                {
                    if (XmlAccess.XMLFile2Struct(path, out priceXml))
                    {
                        break;
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(500);
                        retTime++;
                    }
                } while (retTime <= 10);

            }
            else
            {
                priceXml = new PRICEXML();  
            }
        }
    }
}
