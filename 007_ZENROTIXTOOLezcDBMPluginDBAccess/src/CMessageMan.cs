/*
 * Resolves numeric message IDs to text from a per-language ini file, caching each text it finds in
 * a static dictionary. InitializeMessage must run first: it builds the file path from CRegAcc's
 * language path and clears the cache. On a cache miss, getMessage rereads the whole file. Any
 * failure yields an empty string.
 */
using System.IO;
using System.Collections.Generic;

namespace ZENROTIX.TOOL.ezcDBM.Plugin.DBAccess
{
    public class CMessageMan
    {
        #region メンバ変数
        /// <summary>
        /// Holds only IDs that were found, so a missing ID rereads the file on every call.
        /// </summary>
        private static Dictionary<int, string> MsgDic = new Dictionary<int, string>();
        private static string FilePath = string.Empty;

        #endregion

        #region メンバ関数
        /// <summary>
        /// 機能メッセージの初期化
        /// </summary>
        public static void InitializeMessage(string pLang)
        {
            // If the registry lookup failed, only the fixed suffix remains, and the later file
            // read fails into the empty-string result.
            FilePath = CRegAcc.getLanguagePath() + "\\Ez_Controller\\MSG_" + pLang + ".ini";
            MsgDic.Clear();
        }

        /// <summary>
        /// メッセージ取得
        /// </summary>
        /// <param name="MsgId">メッセージID</param>
        /// <returns>メッセージ文字列</returns>
        public static string getMessage(int MsgId)
        {
            string MsgTxt = string.Empty;
            if (MsgDic.ContainsKey(MsgId))
            {
                MsgTxt = MsgDic[MsgId];
            }
            else
            {
                try
                {
                    string[] Msg = File.ReadAllLines
                        (Path.GetFullPath(FilePath), System.Text.Encoding.Default);


                    // Starts at index 1, so the first line is never read as an entry.
                    for (int i = 1; i < Msg.Length; i++)
                    {
                        int pos = Msg[i].IndexOf('=');
                        if (pos < 0)
                        {
                            continue;
                        }

                        // A non-numeric key throws, which stops the scan, and the caller gets an
                        // empty string.
                        int id = int.Parse(Msg[i].Substring(0, pos));


                        if (id == MsgId)
                        {
                            
                            // Drops the first character after '=' and the last character. For
                            // example, 12="Hello" gives pos 2 and Substring(4, 5), which is Hello.
                            MsgTxt = Msg[i].Substring(pos + 2, Msg[i].Length - (pos + 3));

                            MsgDic.Add(id, MsgTxt);
                            break;
                        }

                    }
                }
                catch(System.Exception )
                {
                }

            }
            return MsgTxt;
        }

        #endregion 
    }

}
