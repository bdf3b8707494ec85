/*
 * Holds MediaOutConfig.xml from the backup settings folder in a static field, and reads the media
 * output services from it. When the file is missing, readMediaOutConfigXml uses an empty
 * MediaOutConfig. At startup, UpdateStartEZC copies the CD and DVD letters found by
 * CCommonConfigXml.UpdateStartEZC into the first CDR and DVDR services, then saves the file. It
 * must therefore run after that method, which sets both letters at least to empty.
 */
using System;
using System.IO;

using ZENROTIX.IPC;
using ZENROTIX.WIN32API;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.Controller.Common
{
    /// <summary>
    /// CommonConfigクラス
    /// </summary>
    public class CCommonMediaOutConfigXml
    {
        #region パブリック変数

        /// <summary>
        /// ConfigXmlクラス
        /// </summary>
        static public MediaOutConfig MediaOutConfigXml;

        #endregion

        /// <summary>
        /// メディア出力コンフィグファイル（MediaOutConfig.xml）取得メソッド
        /// </summary>
        static public void readMediaOutConfigXml()
        {
            // Same retry as Config.xml: at most eleven reads, 500 ms apart, with no error reported
            // if all of them fail.
            int retTime = 0;

            //for SimView3
            string path = CRegAcc.getBackupPath() + "\\Settings\\MediaOutConfig.xml";
            if (File.Exists(path))
            {
                //MediaOutConfigXml取得
                do
                {
                    if (XmlAccess.XMLFile2Struct(path, out MediaOutConfigXml))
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
                MediaOutConfigXml = new MediaOutConfig();
            }
        }

        /// <summary>
        /// メディア名指定で対象メディアサービス情報を取得する
        /// </summary>
        static public bool GetMediaOutService(string Name, ref MediaOutService Service)
        {
            bool ret = false;
            // The loop doesn't stop at a match, so with duplicate names the last matching service
            // is returned. Service is left unchanged when nothing matches.
            foreach (var ser in MediaOutConfigXml.m_VMediaOutService)
            {
                if(Name == ser.m_FName)
                {
                    Service = ser;
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// EZC起動時のデバイスチェック
        /// </summary>
        static public void UpdateStartEZC()
        {
            Boolean bModify = false;
            string strPath = @"C:\Talnovex\StartSetup.ini";
            if (File.Exists(strPath))
            {
                // Only the first service of type CDR gets the drive. An empty letter leaves every
                // service as it is.
                if (CCommonConfigXml.m_CD_drive.Length > 0)
                {
                    for (int i = 0; i < MediaOutConfigXml.m_VMediaOutService.Count; i++)
                    {
                        if (MediaOutConfigXml.m_VMediaOutService[i].m_FType == "CDR")
                        {
                            MediaOutConfigXml.m_VMediaOutService[i].m_FDrive = CCommonConfigXml.m_CD_drive;
                            bModify = true;
                            break;
                        }
                    }

                }
                if (CCommonConfigXml.m_DVD_drive.Length > 0)
                {
                    for (int i = 0; i < MediaOutConfigXml.m_VMediaOutService.Count; i++)
                    {
                        if (MediaOutConfigXml.m_VMediaOutService[i].m_FType == "DVDR")
                        {
                            MediaOutConfigXml.m_VMediaOutService[i].m_FDrive = CCommonConfigXml.m_DVD_drive;
                            bModify = true;
                            break;
                        }
                    }
                }

                // Written back to the same backup path it was read from, and only when a drive was
                // assigned.
                if (bModify)
                {
                    string MediaOutConfigPath = CRegAcc.getBackupPath() + "\\Settings\\MediaOutConfig.xml";
                    XmlAccess.XMLStruct2File(MediaOutConfigXml, MediaOutConfigPath);
                }
            }
        }

    }

}
