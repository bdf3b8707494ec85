/*
 * Loads MediaOutPrice.xml from the backup settings folder into the static MediaOutPriceXml. It
 * retries failed reads and substitutes an empty MediaOutPrice when the file is missing.
 */
using System.IO;

using ZENROTIX.IPC;
using ZENROTIX.WIN32API;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.Controller.Common
{
    /// <summary>
    /// CommonMediaPriceクラス
    /// </summary>
    public class CCommonMediaOutPriceXml
    {
        #region パブリック変数

        /// <summary>
        /// MediaOutPriceクラス
        /// </summary>
        static public MediaOutPrice MediaOutPriceXml;

        #endregion

        /// <summary>
        /// メディアプライスファイル（MediaOutPrice.xml）取得メソッド
        /// </summary>
        static public void readMediaOutPriceXml()
        {
            // At most eleven reads, 500 ms apart. Existence is checked only once, before the loop,
            // and nothing signals that every read failed.
            int retTime = 0;

            //for SimView3
            string path = CRegAcc.getBackupPath() + "\\Settings\\MediaOutPrice.xml";
            if (File.Exists(path))
            {
                //PriceXml取得
                do
                {
                    if (XmlAccess.XMLFile2Struct(path, out MediaOutPriceXml))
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
                //ファイルが無い場合は、ダミーを用意
                MediaOutPriceXml = new MediaOutPrice();
            }
        }
    }
}
