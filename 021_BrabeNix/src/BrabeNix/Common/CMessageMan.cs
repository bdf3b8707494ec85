/*
 * Looks up message strings by number in a per-language file and caches each one after its first
 * read. InitializeMessage must run first: it picks the file from the configured language and the
 * registry language path and empties the cache. getMessage then answers from the cache or scans
 * the file.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace BrabeNix.Common
{
    public class CMessageMan
    {
        #region メンバ変数
        private static Dictionary<int, string> MsgDic = new Dictionary<int, string>();
        private static string FilePath = string.Empty;
        #endregion

        #region メソッド
        public static void InitializeMessage()
        {
            ZENROTIX.Controller.Common.XMLACC.CONFIGXML mConfigxml;
            
            // 言語取得
            if (File.Exists(Properties.Settings.Default.ConfigXmlFile))
            {
                XmlAccess.XMLFile2Struct(Properties.Settings.Default.ConfigXmlFile, out mConfigxml);
            }
            else
            {
                mConfigxml = new ZENROTIX.Controller.Common.XMLACC.CONFIGXML();
            }

            // The first language entry names the file, so an entry X gives MSG_X.ini in a
            // subfolder of the language path; with no entry the English file is used.
            if (mConfigxml.m_FSystem_Settings.m_VMsg_Data.Count > 0)
                FilePath = CRegAcc.getLanguagePath() + String.Format("\\Ez_Controller\\MSG_{0}.ini", mConfigxml.m_FSystem_Settings.m_VMsg_Data[0]);
            else
                FilePath = CRegAcc.getLanguagePath()+"\\Ez_Controller\\MSG_ENGLISH.ini";

            MsgDic.Clear();
        }

        /// <summary>
        /// A cached id comes back as first stored, so the IsNewLine choice of the first call for an
        /// id holds for every later call.
        /// </summary>
        public static string getMessage(int MsgId, bool IsNewLine = false)
        {
            string MsgStr = string.Empty;
            if (MsgDic.ContainsKey(MsgId))
            {
                MsgStr = MsgDic[MsgId];
                return MsgStr;
            }
            
            try
            {
                string[] lines_Msg = File.ReadAllLines(Path.GetFullPath(FilePath), Encoding.Default);
                // The first line of the file is skipped. A line before the match without a number
                // and '=' makes Parse throw, and the empty string is returned.
                for (int i = 1; i < lines_Msg.Length; i++)
                {
                    int p_Msgnum = lines_Msg[i].IndexOf('=');
                    int n = int.Parse(lines_Msg[i].Substring(0, p_Msgnum));

                    if (n == MsgId)
                    {
                        // Drops the '="' and the closing quote: for 12="Hello" the '=' is at 2, so
                        // the text starts at 4 and runs 10-5=5 chars, giving Hello.
                        MsgStr = lines_Msg[i].Substring(p_Msgnum + 2, lines_Msg[i].Length - (p_Msgnum + 3));
                        MsgStr = MsgStr.Replace("\"\"", "\"");
                        if (IsNewLine)
                        {
                            string[] results = MsgStr.Split(new string[] { "\\n" }, StringSplitOptions.None);
                            MsgStr = "";
                            foreach (string Str in results)
                            {
                                MsgStr = MsgStr + Str + Environment.NewLine;
                            }
                            MsgDic.Add(n, MsgStr);
                        }
                        else
                        {
                            MsgDic.Add(n, MsgStr);
                        }
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
            // Empty if the id is absent, the file cannot be read or FilePath was never set.
            return MsgStr;
        }
        #endregion
    } // End of clas Commessage
} // End of namespace
