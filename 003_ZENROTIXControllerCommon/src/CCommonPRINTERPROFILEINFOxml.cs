/*
 * Loads PrinterProfile.xml from the backup folder into the static printerProfileXml, retrying
 * failed reads every 500 ms. Unlike the price and media files, it has no existence check and no
 * empty fallback.
 */
using ZENROTIX.IPC;
using ZENROTIX.WIN32API;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.Controller.Common
{
    /// <summary>
    /// Common_PrinterProfileクラス
    /// </summary>
    public class CCommonPRINTERPROFILEINFOxml
    {
        #region パブリック変数

        /// <summary>
        /// PRINTERPROFILEINFOクラス
        /// </summary>
        static public PRINTERPROFILEINFOXML printerProfileXml;

        #endregion

        /// <summary>
        /// プリンタプロファイル（PrinterProfile.xml）取得メソッド
        /// </summary>
        static public void readprinterProfileXml()
        {
            // The loop ends after the read made with retTime 10, so there are at most eleven
            // reads, about 5.5 s of waiting in the worst case.
            int retTime = 0;

            //PrinterProfile取得（printer.serviceで一度読み込んだ後は再度読み込まない）
            //※EZC-Mの再起動ができない(CompuVision.xml更新のため)ので、リトライ回数を10回。
            do
            {
                if (XmlAccess.XMLFile2Struct(CRegAcc.getBackupPath() + "\\PrinterProfile.xml", out printerProfileXml))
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
    }
}
