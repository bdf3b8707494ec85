/*
 * Looks up message text by number in a language ini and keeps the results found in a cache.
 * InitializeMessage has to run first. It builds the file path from the first Msg_Data entry of the
 * loaded Config.xml and clears the cache. getMessage then answers from the cache, or scans the
 * file and caches the hit.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace ZENROTIX.Controller.Common
{
    #region メッセージファイル管理 共有クラス
    public class CMessageMan
    {
        /// <summary>
        /// Message numbers of the print-channel list's values (part 022, PCHViewDataList).
        /// </summary>
        public enum MessageNo
        {
            MSG_INIT_PC_COPY = 90701,
            MSG_INIT_PC_CVP_OFF = 90702,
            MSG_INIT_PC_CVP_ON = 90703,
            MSG_INIT_PC_EDIT_CLOSEUP = 90704,
            MSG_INIT_PC_EDIT_MANUAL = 90705,
            MSG_INIT_PC_EDIT_MASK = 90706,
            MSG_INIT_PC_EDIT_OFF = 90707,
            MSG_INIT_PC_EDIT_PBP = 90708,
            MSG_INIT_PC_EDIT_SLBMASK = 90709,
            MSG_INIT_PC_FITTING_LONG_BIG = 90710,
            MSG_INIT_PC_FITTING_M_CUT = 90711,
            MSG_INIT_PC_FITTING_NORMAL_BIG = 90712,
            MSG_INIT_PC_FITTING_OFF = 90713,
            MSG_INIT_PC_FITTING_WIDTH_CUT = 90714,
            MSG_INIT_PC_FORNT_PRINT_CODE = 90715,
            MSG_INIT_PC_FORNT_PRINT_PRI_DEFAULT = 90716,
            MSG_INIT_PC_FORNT_PRINT_SPEED = 90717,
            MSG_INIT_PC_IMG = 90718,
            MSG_INIT_PC_IMG_EP = 90719,
            MSG_INIT_PC_IMG_SLH = 90720,
            MSG_INIT_PC_IMG_SRG = 90721,
            MSG_INIT_PC_MACHINE_SPEC_TONE = 90722,
            MSG_INIT_PC_POC_PRIORITY_CODE = 90723,
            MSG_INIT_PC_POC_PRIORITY_OFF = 90724,
            MSG_INIT_PC_POC_PRIORITY_QUALITY = 90725,
            MSG_INIT_PC_POC_PRIORITY_QUALITY_SP = 90726,
            MSG_INIT_PC_POC_PRIORITY_SPEED_SP = 90727,
            MSG_INIT_PC_ZOOM = 90728,
            MSG_PC_VIR_PAPER_HABA_OFF = 90729,
            MSG_PRINT_BINDING_EU = 90730,
            MSG_PRINT_BINDING_JP = 90731,
            MSG_PRINT_BINDING_LEFT = 90732,
            MSG_PRINT_BINDING_LOWER = 90733,
            MSG_PRINT_BINDING_RIGHT = 90734,
            MSG_PRINT_BINDING_UPPER = 90735,
        }

        /// <summary>
        /// Caches only messages that were found. A number that is missing or unreadable causes a
        /// fresh scan of the file on every call.
        /// </summary>
        static private Dictionary<int, string> MsgDic = new Dictionary<int, string>();
        static private string FilePath = string.Empty;

        public static void InitializeMessage()
        {
            // The name comes from the current language, for example JAPANESE gives
            // MSG_JAPANESE.ini. Clearing the cache makes text from a previous language
            // unreachable.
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
                // The first line of the file is skipped, and every later line must begin with a
                // number followed by '='. A line that fails this, or a missing file, ends the
                // search through the empty catch, and an empty string is returned.
                try
                {
                    String[] lines = File.ReadAllLines(Path.GetFullPath(FilePath), System.Text.Encoding.Default);
                    for (int i = 1; i < lines.Length; i++)
                    {
                        int pos = lines[i].IndexOf('=');
                        int Id = Int32.Parse(lines[i].Substring(0, pos));
                        if (Id == MsgId)
                        {
                            // Drops the character after '=' and the last character of the line.
                            // For 90701="Copy" (12 chars, '=' at 5), it takes 4 chars from index
                            // 7, giving Copy.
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
