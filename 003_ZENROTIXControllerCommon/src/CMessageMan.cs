using System;
using System.IO;
using System.Collections.Generic;

namespace ZENROTIX.Controller.Common
{
    #region メッセージファイル管理 共有クラス
    public class CMessageMan
    {
        /// <summary>
        /// The cache is shared by all callers and keeps each found message; InitializeMessage
        /// empties it when the language file changes.
        /// </summary>
        static private Dictionary<int, string> MsgDic = new Dictionary<int, string>();
        static private string FilePath = string.Empty;

        public static void InitializeMessage()
        {
            // The file name comes from the first message-language entry, e.g. "JAPANESE" gives
            // MSG_JAPANESE.ini.
            FilePath = CRegAcc.getLanguagePath() + "\\Ez_Controller\\MSG_" + CCommonConfigXml.configXml.m_FSystem_Settings.m_VMsg_Data[0] + ".ini";
            MsgDic.Clear();
        }
        /// <summary>
        /// Msg_LL.iniよりIDに対応した文言を取得する
        /// </summary>
        /// <param name="MsgId">対象ID</param>
        /// <returns>対象文言</returns>
        public static string getMessage(int MsgId)
        {
            string retMsg = string.Empty;

            if (MsgDic.ContainsKey(MsgId))
            {
                retMsg = MsgDic[MsgId];
            }
            else
            {
                try
                {
                    String[] lines = File.ReadAllLines(Path.GetFullPath(FilePath), System.Text.Encoding.Default);
                    // Line 0 is skipped, taken as the section header.
                    for (int i = 1; i < lines.Length; i++)
                    {
                        int pos = lines[i].IndexOf('=');
                        int Id = Int32.Parse(lines[i].Substring(0, pos));
                        if (Id == MsgId)
                        {
                            // Takes the value after "=" minus its first and last characters, e.g.
                            // 12="Ready" gives Ready.
                            retMsg = lines[i].Substring(pos + 2, lines[i].Length - (pos + 3));
                            MsgDic.Add(Id, retMsg);
                            break;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            return retMsg;
        }
    }
    #endregion
}
