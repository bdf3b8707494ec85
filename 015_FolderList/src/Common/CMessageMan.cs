using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZENROTIX.Controller.Common.XMLACC;

namespace FolderList.Common
{
    /// <summary>
    /// The dialog's texts from &lt;LanguagePath&gt;\Ez_Controller\MSG_&lt;language&gt;.ini, the
    /// language being the first Msg_Data of Config.xml (ENGLISH when there is none). The same logic
    /// as BrabeNix's CMessageMan, which is bound to BrabeNix's settings, registry class and logger;
    /// 003's reads the controller's loaded Config.xml and has no getMessage(int, bool).
    /// </summary>
    public static class CMessageMan
    {
        private static Dictionary<int, string> MsgDic = new Dictionary<int, string>();
        private static string FilePath = string.Empty;

        /// <summary>
        /// Picks the language file and empties the cache.
        /// </summary>
        public static void InitializeMessage()
        {
            CONFIGXML configXml;
            XmlFunc.XmlAccess.XMLFile2Struct(CRegAcc.getSettingsPath() + "\\Config.xml", out configXml);

            if (configXml.m_FSystem_Settings.m_VMsg_Data.Count > 0)
                FilePath = CRegAcc.getLanguagePath() + String.Format("\\Ez_Controller\\MSG_{0}.ini", configXml.m_FSystem_Settings.m_VMsg_Data[0]);
            else
                FilePath = CRegAcc.getLanguagePath() + "\\Ez_Controller\\MSG_ENGLISH.ini";

            MsgDic.Clear();
        }

        /// <summary>
        /// The text of line id="text" (line 1 of the file is its section header); an empty string
        /// when the id or the file is missing. With IsNewLine each \n of the text ends a line.
        /// </summary>
        public static string getMessage(int MsgId, bool IsNewLine)
        {
            string MsgStr = string.Empty;
            if (MsgDic.ContainsKey(MsgId))
            {
                return MsgDic[MsgId];
            }

            try
            {
                string[] lines_Msg = File.ReadAllLines(Path.GetFullPath(FilePath), Encoding.Default);
                for (int i = 1; i < lines_Msg.Length; i++)
                {
                    int p_Msgnum = lines_Msg[i].IndexOf('=');
                    int n = int.Parse(lines_Msg[i].Substring(0, p_Msgnum));

                    if (n == MsgId)
                    {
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
                        }
                        MsgDic.Add(n, MsgStr);
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
            return MsgStr;
        }
    }
}
