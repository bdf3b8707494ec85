/*
 * Turns an error, given by a major and a minor number, into an XML file that describes the error
 * screen to show. ErrAttentionDisp walks the language folders and, for each one, builds the path
 * of its MSG_ message INI and its ErrorTable.ini, then hands both to AnalysisErrTbINI. If no
 * folder yields a result, it pauses and repeats the whole scan. AnalysisErrTbINI reads the major
 * number's section of the error table and resolves message, button and sound IDs through
 * GetMessage. It fills an ErrorOccur object and serializes it to a uniquely named file in the temp
 * folder. GetMessage expands %-delimited tokens in a message, using CheckMessage to find each pair
 * of percent signs.
 */
using System;
using System.Text;

using System.IO;                                //分離子を取得する為に使用

using ZENROTIX.Controller.Common.XMLACC;         //XMLファイルのアクセスに使用
using ZENROTIX.WIN32API;                         //GetPrivateProfileStringを呼び出す為に使用

using System.Windows.Forms;                     //言語フォルダ一覧の保持に利用


namespace ZENROTIX.Controller.Common
{
    /// <summary>
    /// 単機用のエラー画面表示用クラス。
    /// </summary>
    public class ErrorAttentionDispSoft
    {
        /// <summary>
        /// エラーのメジャー番号とマイナー番号からXMLファイルのパスを返す。
        /// </summary>
        /// <param name="mainNumber">メッセージ・パス取得対象メジャー番号</param>
        /// <param name="subNumber">メッセージ・パス取得対象マイナー番号</param>
        /// <param name="path">[out]メッセージ・パス格納先</param>
        /// <returns>true:成功/false:引数不正・エラーテーブルINIファイルの読み出し失敗・XMLへの書き出し失敗</returns>
        public static bool ErrAttentionDisp(string mainNumber, string subNumber, out string path, uint ErrCode, string addMozi)
        {
            // path starts as string.Empty, so a caller sees that value when no language folder
            // exists and AnalysisErrTbINI never runs; once that method runs and fails, path is
            // left null.
            path = string.Empty;
            // The try wraps the whole retry loop, so an exception in any folder (for example
            // uint.Parse on a non-numeric major number) ends all retries at once and returns
            // false, without trying the next folder.
            try
            {
                // Counts failed passes over all language folders. With the check below, the scan
                // runs at most 11 times: passes 1 to 10 each end with a 500 ms sleep, and the 11th
                // failure raises the count to 11, which exceeds 10 and breaks. That is about 5
                // seconds of waiting in all.
                int RegistTimes = 0;        // xmlファイルへの書き込み試行回数
                while (true)
                {
                    // A new ListBox is built on every pass, so the directories are listed again on
                    // each retry; it serves only as an ordered list of directory paths.
                    System.Windows.Forms.ListBox LanguagePathList = new System.Windows.Forms.ListBox();
                    // システム設定情報から、言語番号の取得
                    string AppFileNo = CCommonConfigXml.configXml.m_FSystem_Settings.m_VMsg_Data[0];

                    // すべてのメッセージ言語ファイルを見て歩く
                    foreach (string langDir in Directory.GetDirectories(CRegAcc.getLanguagePath()))
                    {
                        // Folders are tried in the order Directory.GetDirectories returns them,
                        // and the first one that succeeds wins.
                        LanguagePathList.Items.Add(langDir);
                    }

                    // メッセージファイルを、言語分ループする。
                    for (int i = 0; i < LanguagePathList.Items.Count; i++)
                    {
                        // Selecting index i makes SelectedItem the i-th directory path, which both
                        // path builders below read.
                        LanguagePathList.SelectedIndex = i;

                        // 言語フォルダから自身の言語のファイルパスを取得
                        string ABNinifile = Path.GetFullPath(LanguagePathList.GetItemText(LanguagePathList.SelectedItem.ToString()) + "\\MSG_" + AppFileNo + ".ini");

                        // 言語フォルダからエラーテーブルのファイルパスを取得
                        string ErrTable = Path.GetFullPath(LanguagePathList.SelectedItem.ToString() + "\\ErrorTable.ini");

                        // 異常を表示すべく、パラメータの解釈。失敗するとfalseを返す
                        if (AnalysisErrTbINI(mainNumber, subNumber, ABNinifile, ErrTable, out path, ErrCode, addMozi) == true)
                        {
                            // Success in any one folder returns at once; later folders are not
                            // read, and path holds the XML file written for that folder.
                            return true;
                        }
                    }

                    ++RegistTimes;
                    if (RegistTimes > 10)
                        break;

                    // XML作成のタイミングをずらしてみる
                    CCommonLog.ctrCommonLog.LogToMemory(0, string.Format("Call ErrAttentionDisp({0},{1}) : loopCount = {2}", mainNumber, subNumber, RegistTimes));
                    // Waits half a second before rescanning every folder; the counter is the only
                    // thing carried between passes.
                    System.Threading.Thread.Sleep(500);
                }
                
                // Reached only after 11 failed passes; path then holds what the last
                // AnalysisErrTbINI call left (null), or string.Empty if no folder was found.
                return false;
            }
            catch (Exception e)
            {
                // Logs the two numbers, the exception message and its type to memory, then the
                // stack trace; the caller only sees false.
                CCommonLog.ctrCommonLog.LogToMemory(0, "Call ErrAttentionDisp(" + mainNumber.ToString() + "," + subNumber.ToString() + ") Exception : " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);
                return false;
            }
        }


        /// <summary>
        /// エラー発生未処理画面表示が必要か確認。
        /// </summary>
        /// <param name="mainNo">メジャー番号</param>
        /// <param name="subNo">マイナー番号</param>
        /// <param name="mesPath">メジャーエラー詳細INIのパス</param>
        /// <param name="errTbPath">エラーテーブルのパス</param>
        /// <param name="errXmlPath">XMLのフルパス格納先</param>
        /// <returns>true:成功/false:エラーテーブルINIファイルの読み出し失敗・XMLへの書き出し失敗</returns>
        public static bool AnalysisErrTbINI(string mainNo, string subNo, string mesPath, string errTbPath, out string errXmlPath, uint ErrCode, string addMozi)
        {
            // Collects everything the error screen needs; it reaches disk only on the success path
            // below and is otherwise discarded.
            ErrorOccur errorOccur = new ErrorOccur();
            // 0xff is the default passed to every table lookup except Action, so a key that reads
            // back as this value is treated as absent. A Level equal to it means the major number
            // has no usable entry.
            int NoErrorNo = 0xff;
            uint errorLevel;
            uint logOutput;
            uint message1;
            uint message2;
            uint message3;
            uint message4;
            uint message5;
            uint message6;
            uint buttonString1;
            uint buttonString2;
            uint buttonString3;
            uint buttonString4;
            uint buttonString5;
            uint buttonKey1;
            uint buttonKey2;
            uint buttonKey3;
            uint buttonKey4;
            uint buttonKey5;
            uint soundFile;
            uint operation;

            // Each lookup reads a key from the section named by the major number in the error
            // table; the value is a numeric ID, which GetMessage turns into text later.
            errorLevel = CTalmevexWin32API.PreGetPrivateProfileInt(mainNo, "Level", NoErrorNo, errTbPath);

            logOutput = CTalmevexWin32API.PreGetPrivateProfileInt(mainNo, "LogSave", NoErrorNo, errTbPath);

            message1 = CTalmevexWin32API.PreGetPrivateProfileInt(mainNo, "Message1", NoErrorNo, errTbPath);

            message2 = CTalmevexWin32API.PreGetPrivateProfileInt(mainNo, "message2", NoErrorNo, errTbPath);

            message3 = CTalmevexWin32API.PreGetPrivateProfileInt(mainNo, "message3", NoErrorNo, errTbPath);

            message4 = CTalmevexWin32API.PreGetPrivateProfileInt(mainNo, "Message4", NoErrorNo, errTbPath);

            message5 = CTalmevexWin32API.PreGetPrivateProfileInt(mainNo, "message5", NoErrorNo, errTbPath);

            message6 = CTalmevexWin32API.PreGetPrivateProfileInt(mainNo, "message6", NoErrorNo, errTbPath);

            buttonString1 = CTalmevexWin32API.PreGetPrivateProfileInt(mainNo, "ButtonString1", NoErrorNo, errTbPath);

            buttonString2 = CTalmevexWin32API.PreGetPrivateProfileInt(mainNo, "ButtonString2", NoErrorNo, errTbPath);

            buttonString3 = CTalmevexWin32API.PreGetPrivateProfileInt(mainNo, "ButtonString3", NoErrorNo, errTbPath);

            buttonString4 = CTalmevexWin32API.PreGetPrivateProfileInt(mainNo, "ButtonString4", NoErrorNo, errTbPath);

            buttonString5 = CTalmevexWin32API.PreGetPrivateProfileInt(mainNo, "ButtonString5", NoErrorNo, errTbPath);

            buttonKey1 = CTalmevexWin32API.PreGetPrivateProfileInt(mainNo, "ButtonKey1", NoErrorNo, errTbPath);

            buttonKey2 = CTalmevexWin32API.PreGetPrivateProfileInt(mainNo, "ButtonKey2", NoErrorNo, errTbPath);

            buttonKey3 = CTalmevexWin32API.PreGetPrivateProfileInt(mainNo, "ButtonKey3", NoErrorNo, errTbPath);

            buttonKey4 = CTalmevexWin32API.PreGetPrivateProfileInt(mainNo, "ButtonKey4", NoErrorNo, errTbPath);

            buttonKey5 = CTalmevexWin32API.PreGetPrivateProfileInt(mainNo, "ButtonKey5", NoErrorNo, errTbPath);

            // SoundPath is also stored as an ID and becomes a path string only through GetMessage.
            soundFile = CTalmevexWin32API.PreGetPrivateProfileInt(mainNo, "SoundPath", NoErrorNo, errTbPath);

            // Action uses 65536 as its default instead, so any value up to 65535 counts as set.
            operation = CTalmevexWin32API.PreGetPrivateProfileInt(mainNo, "Action", 65536, errTbPath);

            // 処理方法
            if (operation < 65536)
            {
                // The action text is looked up by ID through CMessageMan rather than the folder's
                // message file. It is read before the Level check, so it reaches the XML only when
                // Level is present.
                string action = CMessageMan.getMessage((int)operation);
                errorOccur.m_VAction.Add(action);
            }

            // Slots left null join below as empty text.
            string MessageFile1 = null;
            string MessageFile2 = null;
            string MessageFile3 = null;
            string MessageFile4 = null;
            string MessageFile5 = null;
            string MessageFile6 = null;

            // Level decides the outcome: without it no file is written and false is returned,
            // which makes ErrAttentionDisp move on to the next language folder.
            if (errorLevel != NoErrorNo)
            {
                // エラーのレベル
                errorOccur.m_FPriority = (int)errorLevel;

                // ログ出力
                if (logOutput != NoErrorNo)
                {
                    // LogSave is copied only when present; otherwise ErrorOccur keeps its own
                    // default.
                    errorOccur.m_FLogOutput = logOutput;
                }

                if (message1 != NoErrorNo)
                {
                    // Each message ID is expanded with the minor number, so tokens inside the text
                    // can choose wording by that number.
                    MessageFile1 = GetMessage(subNo, message1, mesPath, errTbPath);
                }

                if (message2 != NoErrorNo)
                {
                    MessageFile2 = GetMessage(subNo, message2, mesPath, errTbPath);
                }

                if (message3 != NoErrorNo)
                {
                    MessageFile3 = GetMessage(subNo, message3, mesPath, errTbPath);
                }

                if (message4 != NoErrorNo)
                {
                    MessageFile4 = GetMessage(subNo, message4, mesPath, errTbPath);
                }

                if (message5 != NoErrorNo)
                {
                    MessageFile5 = GetMessage(subNo, message5, mesPath, errTbPath);
                }

                if (message6 != NoErrorNo)
                {
                    MessageFile6 = GetMessage(subNo, message6, mesPath, errTbPath);
                }

                // メッセージ結合
                string fileData = MessageFile1 + "\n"
                    + MessageFile2 + "\n"
                    + MessageFile3 + "\n"
                    + MessageFile4 + "\n"
                    + MessageFile5 + "\n"
                    + MessageFile6;

                // The six slots are joined into one entry with exactly five newlines, even when
                // slots are empty. For example, with only Message1 = A and message3 = C set, the
                // entry is A, newline, newline, C, then three more newlines. Line one is always
                // Message1's text, which the addMozi step relies on.
                errorOccur.m_VMessage.Add(fileData);

                // ボタン名称1
                if (buttonString1 != NoErrorNo)
                {
                    string boundData = GetMessage(subNo, buttonString1, mesPath, errTbPath);
                    // Each button label goes into its own per-button list, which gets at most one
                    // entry here.
                    errorOccur.m_VFirstButton.Add(boundData);
                }

                // ボタン名称2
                if (buttonString2 != NoErrorNo)
                {
                    string boundData = GetMessage(subNo, buttonString2, mesPath, errTbPath);
                    errorOccur.m_VSecondButton.Add(boundData);
                }

                // ボタン名称3
                if (buttonString3 != NoErrorNo)
                {
                    string boundData = GetMessage(subNo, buttonString3, mesPath, errTbPath);
                    errorOccur.m_VThirdButton.Add(boundData);
                }

                // ボタン名称4
                if (buttonString4 != NoErrorNo)
                {
                    string boundData = GetMessage(subNo, buttonString4, mesPath, errTbPath);
                    errorOccur.m_VFourthButton.Add(boundData);
                }

                // ボタン名称5
                if (buttonString5 != NoErrorNo)
                {
                    string boundData = GetMessage(subNo, buttonString5, mesPath, errTbPath);
                    errorOccur.m_VFifthButton.Add(boundData);
                }

                // ボタンキー1
                if (buttonKey1 != NoErrorNo)
                {
                    string boundData = GetMessage(subNo, buttonKey1, mesPath, errTbPath);
                    // Button keys are stored as the raw numbers from the table, cast to int, not
                    // as resolved text.
                    errorOccur.m_VFirstKey.Add((int)buttonKey1);
                }

                // ボタンキー2
                if (buttonKey2 != NoErrorNo)
                {
                    string boundData = GetMessage(subNo, buttonKey2, mesPath, errTbPath);
                    errorOccur.m_VSecondKey.Add((int)buttonKey2);
                }

                // ボタンキー3
                if (buttonKey3 != NoErrorNo)
                {
                    string boundData = GetMessage(subNo, buttonKey3, mesPath, errTbPath);
                    errorOccur.m_VThirdKey.Add((int)buttonKey3);
                }

                // ボタンキー4
                if (buttonKey4 != NoErrorNo)
                {
                    string boundData = GetMessage(subNo, buttonKey4, mesPath, errTbPath);
                    errorOccur.m_VFourthKey.Add((int)buttonKey4);
                }

                // ボタンキー5
                if (buttonKey5 != NoErrorNo)
                {
                    string boundData = GetMessage(subNo, buttonKey5, mesPath, errTbPath);
                    errorOccur.m_VFifthKey.Add((int)buttonKey5);
                }

                // サウンドファイル
                if (soundFile != NoErrorNo)
                {
                    string soundPath = GetMessage(subNo, soundFile, mesPath, errTbPath);
                    // The sound entry holds the text GetMessage resolved for the SoundPath ID.
                    errorOccur.m_VSoundPath.Add(soundPath);
                }


                // エラー情報をXMLファイルに書く
                // メジャー番号
                errorOccur.m_FMainNumber = uint.Parse(mainNo);

                // マイナー番号
                errorOccur.m_FSubNumber = uint.Parse(subNo);

                // XML出力先
                errXmlPath = CCommonCtrlConfig.contConfig.PathReference.TempPath + Path.DirectorySeparatorChar
                    + CCommonCtrlConfig.contConfig.DisplaySoftware.ErroXMLSt + mainNo
                    + CCommonCtrlConfig.contConfig.DisplaySoftware.UnderBar + subNo
                    + "_" + Guid.NewGuid().ToString()
                    + ".xml";

                //EZフォント取得
                errorOccur.m_VFont.Add(CMessageMan.getMessage(3000));

                // HELPのフルパス取得
                string HelpDir = CRegAcc.getHelpPath();
                // The suffix is _2.chm in the SYSTEM_CUSTOM_RENVERIA mode and _1.chm in any other
                // mode. The file name is HELP_CTRL_ plus the first help-language entry plus that
                // suffix.
                string HelpFileName = (CRegAcc.System == SYSTEM_MODE.SYSTEM_CUSTOM_RENVERIA) ? "_2.chm" : "_1.chm";
                // Only the help-path step is guarded here, so a missing help-language entry does
                // not stop the XML from being written; other exceptions in this method go up to
                // ErrAttentionDisp.
                try
                {
                    errorOccur.m_VHelpPath.Add(HelpDir + "\\HELP_CTRL_" + CCommonConfigXml.configXml.m_FSystem_Settings.m_VMsg_Help_Data[0] + HelpFileName);
                }
                catch (Exception e)
                {
                    CCommonLog.ctrCommonLog.LogToMemory(0, "AnalysisErrTbINI() : " + e.Message + " : " + e.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);
                    // FileOut is called here in addition to the memory log; the outer handler in
                    // ErrAttentionDisp does not call it.
                    CCommonLog.ctrCommonLog.FileOut();
                    // Clearing drops any entry, so the XML carries no help path.
                    errorOccur.m_VHelpPath.Clear();
                }

                // ユニット名
                if (mainNo == "6831")
                {
                    // For major number 6831 with a non-zero ErrCode, the last four characters of
                    // the combined message are replaced by ErrCode in uppercase hex. For example,
                    // text ending in a newline and 0000 with ErrCode 0x1A2B ends in 1A2B instead;
                    // a longer hex value makes the text longer.
                    if (ErrCode > 0)
                    {
                        // The combined text always holds five newlines, so len is at least 5 and
                        // len - 4 cannot go negative.
                        int len = errorOccur.m_VMessage[0].Length;
                        string str = errorOccur.m_VMessage[0].Substring(0,len - 4);
                        errorOccur.m_VMessage[0] = str + ErrCode.ToString("X");
                    }
                    // The unit name is ImgDataProc for this major number and EZ Controller for
                    // every other.
                    errorOccur.m_VUnitName.Add("ImgDataProc");
                }
                else
                    errorOccur.m_VUnitName.Add("EZ Controller");

                // A non-empty addMozi keeps only the first line (Message1's text), appends addMozi
                // to it and drops Message2 to Message6. At least one newline always remains before
                // the hex code added for 6831, so that code never sits in line one and is dropped
                // here too.
                if (addMozi != string.Empty)
                {
                    string[] mesHead;
                    mesHead = errorOccur.m_VMessage[0].Split('\n');
                    errorOccur.m_VMessage[0] = mesHead[0] + addMozi;
                }

                // Writes the filled object to errXmlPath; true is returned only after this call
                // completes.
                XmlAccess.XMLStruct2File<ErrorOccur>(errorOccur, errXmlPath);

                return true;
            }
            else
            {
                // null tells ErrAttentionDisp that no file was produced for this folder.
                errXmlPath = null;
            }

            return false;
        }


        /// <summary>
        /// エラーテーブルファイルから、アプリケーション側設定ファイルの指定パラメータを返す。
        /// </summary>
        /// <param name="subNumber">確認対象ファイルID</param>
        /// <param name="mesID">文言格納IDを格納する変数</param>
        /// <param name="mesPath">アプリケーション側ファイルフルパス</param>
        /// <param name="errTbPath">エラーテーブルファイルのパス</param>
        /// <returns>取得結果を返す。成功→文言の設定値を返す。失敗→null</returns>
        public static string GetMessage(string subNumber, uint mesID, string mesPath, string errTbPath)
        {
            // DefValStr is null and is the default string for every lookup in this method.
            string DefValStr = null;
            // 65535 is the default for integer lookups in the error table; the Bit branch treats a
            // key that reads back as 65535 as the end of its list.
            int DefValInt = 65535;			// デフォルト値
            int first = 0;
            int last = 0;
            // position is where the next search for a % starts; it moves forward past each handled
            // token.
            int position = 0;               // 特殊設定の確認開始位置
            uint Key;
            // One buffer is reused for every lookup, so each read overwrites the previous text;
            // mesFile takes its own string first.
            StringBuilder bufStrBlr = new StringBuilder(2048);      // 取得した文字列格納用
            string tempMsgSt;

            tempMsgSt = mesID.ToString();
            // Reads the text stored under mesID in the configured section of the language message
            // file.
            CTalmevexWin32API.PreGetPrivateProfileString(CCommonCtrlConfig.contConfig.DisplaySoftware.SecName, tempMsgSt, DefValStr, bufStrBlr, (uint)bufStrBlr.Capacity, mesPath);


            string mesFile = bufStrBlr.ToString();

            // 特殊設定を読み込まなくなるまで文字列を読む
            for (int i = 0; i < mesFile.Length; i = position + 1)
            {

                // 特殊設定読み込みフラグ確認
                if (CheckMessage(mesFile, position, out first, out last))
                {
                    // The kind is the three characters right after the opening %, so a token needs
                    // at least three characters after it for this Substring call.
                    string kind = mesFile.Substring(first + 1, 3);

                    // Num文字列に変換
                    if (kind == CCommonCtrlConfig.contConfig.DisplaySoftware.Num)
                    {
                        string num = mesFile.Substring(first + 1, last - 1 - first);
                        // tempNum spans the whole token, both percent signs included (last + 1 -
                        // first characters). Replace swaps every occurrence of that exact token,
                        // so a%kkk7%b, where kkk is the Num kind, becomes a0b.
                        string tempNum = mesFile.Substring(first, last + 1 - first);

                        mesFile = mesFile.Replace(tempNum, "0");		// 数値は0で表示
                    }
                    // 文字列で返す ERRの場合は削除する
                    else if (kind == CCommonCtrlConfig.contConfig.DisplaySoftware.String)
                    {
                        string str = mesFile.Substring(first + 1, last - 1 - first);
                        string temp = mesFile.Substring(first, last + 1 - first);

                        // Replacing with null removes every occurrence of the token: a%kkkx%b
                        // becomes ab.
                        mesFile = mesFile.Replace(temp, null);		// ""で置き換える
                    }
                    // 文言に変換
                    else if (kind == CCommonCtrlConfig.contConfig.DisplaySoftware.STD)
                    {
                        // The section name is all the text between the percent signs, kind prefix
                        // included. In that section of the error table, the minor number is the
                        // key, and its integer value is the message ID read next.
                        string stdSec = mesFile.Substring(first + 1, last - 1 - first);
                        string stdRef = mesFile.Substring(first, last + 1 - first);
                        Key = CTalmevexWin32API.PreGetPrivateProfileInt(stdSec, subNumber, DefValInt, errTbPath);
                        string outStr;
                        outStr = Key.ToString();

                        CTalmevexWin32API.PreGetPrivateProfileString(CCommonCtrlConfig.contConfig.DisplaySoftware.SecName, outStr, DefValStr, bufStrBlr, (uint)bufStrBlr.MaxCapacity, mesPath);
                        // Every occurrence of the token becomes the text stored under that message
                        // ID in the language message file.
                        mesFile = mesFile.Replace(stdRef, bufStrBlr.ToString());
                    }
                    // ビットから文言に変換
                    else if (kind == CCommonCtrlConfig.contConfig.DisplaySoftware.Bit)
                    {
                        // Like the STD section, bitSec is the full text between the percent signs.
                        string bitSec = mesFile.Substring(first + 1, last - 1 - first);
                        string bitRef = mesFile.Substring(first, last + 1 - first);
                        string messageStr = null;

                        int bitNo;
                        int digit = 1;
                        // The minor number is read as a bit field; int.Parse throws on non-numeric
                        // text.
                        int MessageID = int.Parse(subNumber);

                        // Reads keys 0, 1, 2 and so on until the first one that returns 65535; key
                        // n maps bit n of the minor number to a message ID. For example, minor
                        // number 5 (binary 101) with keys 0 to 2 defined yields the messages for
                        // keys 0 and 2, joined by four spaces.
                        for (bitNo = 0; ; ++bitNo)
                        {
                            string Num = bitNo.ToString();

                            // 定義が無くなるまで探す
                            if (CTalmevexWin32API.PreGetPrivateProfileInt(bitSec, Num, DefValInt, errTbPath) != DefValInt)
                            {
                                // digit is 1, so mask is 1 << bitNo. C# uses only the low five
                                // bits of an int shift count, so bitNo 32 would test bit 0 again.
                                int mask = digit << bitNo;
                                if ((MessageID & mask) != 0)
                                {
                                    // 文字列解決
                                    uint MesNumber = CTalmevexWin32API.PreGetPrivateProfileInt(bitSec, Num, DefValInt, errTbPath);
                                    string MesNumberStr = MesNumber.ToString();
                                    CTalmevexWin32API.PreGetPrivateProfileString(CCommonCtrlConfig.contConfig.DisplaySoftware.SecName, MesNumberStr, DefValStr, bufStrBlr, (uint)bufStrBlr.MaxCapacity, mesPath);

                                    // The first matched bit starts the text; each later match is
                                    // appended after four spaces.
                                    if (messageStr == null)
                                    {
                                        messageStr = bufStrBlr.ToString();
                                    }
                                    else
                                    {
                                        messageStr = messageStr + "    " + bufStrBlr.ToString();
                                    }
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                        // If no bit matched, messageStr is still null and the token is removed.
                        mesFile = mesFile.Replace(bitRef, messageStr);
                    }
                    // 特殊設定以外
                    else
                    {
                        // An unknown kind stays in place, and its closing % becomes the start of
                        // the next search, so that % can open the following token.
                        position = last;
                        continue;
                    }
                    // After a replacement, the search resumes at last + 1, an index taken from the
                    // text before it was rewritten.
                    position = last + 1;
                }

                // CheckMessage sets last to -1 both when no % remains and when an opening % has no
                // partner; moving position to the end stops the loop.
                if (last == -1)
                {
                    position = mesFile.Length;				// 特殊設定を読み終わった時の対処
                }
            }

            // Text with no pair of percent signs comes back exactly as read.
            return mesFile;
        }


        /// <summary>
        /// 取得した文言内に特殊設定があるか確認し、ある場合は特殊設定開始と終了の場所を返す。
        /// </summary>
        /// <param name="mes">確認対象文言</param>
        /// <param name="position">確認対象の開始位置</param>
        /// <param name="first">[out]特殊設定開始記号の位置格納用</param>
        /// <param name="last">[out]特殊設定終了記号の位置格納用(無い場合は-1)</param>
        /// <returns>特殊文言の有無</returns>
        public static bool CheckMessage(string mes, int position, out int first, out int last)
        {
            // Finds the opening % from position, then the closing one after it, and returns true
            // only when both exist. For example, in ab%cd%e from 0, first is 2 and last is 5.
            first = mes.IndexOf("%", position);
            if (first == -1)
            {
                last = -1;
                return false;
            }

            // Searching from first + 1 keeps the opening % from matching itself.
            last = mes.IndexOf("%", first + 1);
            if (last == -1)
            {
                // first stays set here, but GetMessage acts only on the result and on last being
                // -1.
                return false;
            }

            return true;
        }
    }
}
