/*
 * Builds the back-print caption (CVP) data for a print and stores it as files. GetBinaryData
 * chooses the text for up to two caption lines. It takes that text from the frame's DPOF info and
 * from the operator CVP settings, using the 240 variants when Is240 is set, and passes each line
 * to ChangeData. ChangeData walks the text and turns plain characters and marker-delimited tokens
 * into bytes: GetPrnType, IsPrint and JudgementWord decide whether each token is kept, substituted
 * or dropped, and StringToByteArray does the encoding. In EZLab mode, breaks are written as the
 * CRLF/LF entity strings and text is encoded as UTF-8; otherwise breaks are single code bytes and
 * text goes through SjisEnc. SetBinaryFilePath hands each array to MakeBainaryFile under a
 * time-stamped name and records the paths in Back_Print_Info entries 0 and 1.
 */
using System;
using System.ServiceProcess;
using System.Security.Cryptography;
using System.Text; //NO814 Upd 2015/01/19
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Collections.Generic; //NO814 Add
using System.Windows.Forms;
using System.Xml.Serialization;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;



using ZENROTIX.COMMON.LOG;
using System.Xml.Schema;
using System.Drawing.Drawing2D;

namespace ZENROTIX.Controller.ManageOrder
{
    public partial class OrderStateMachine
    {
        // 以下OrderStatusMachine.csに属する予定であったが、
        // 見栄えと修正用にここに記述する。
        #region [--- Process Sub Routine ---]
        public bool GetBinaryData(CONFIGXML configXml, Print_Info printInfo, PrintCH_Settings printChSettings, Piece_Info pieceXml,
            int cvpNo, string Order_No_Disp, out byte[] binaryDataFirst, out byte[] binaryDataSecond, bool Is240, CVPOtherData strCVPData,
            int printOutImageTblPos, int itemPos)
        {
            // Returns true when some caption source exists, and false when none is configured or
            // anything throws. Both out arrays start null, so a line with no text stays null, and
            // a line converted before an exception keeps its array.
            binaryDataFirst = null;
            binaryDataSecond = null;

            try
            {
                // This only logs the single-setting case. cvpNo is still used as an index into
                // m_VCVP_Setting below, so an out-of-range cvpNo throws and ends in the catch,
                // which returns false.
                if(configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VCVP_Setting.Count == 1)
                {
                    m_OrderLog.LogToMemory(1, "CVP" +
                        "  ◇◇◇◇◇  CVP_SettingCount = 1" +
                        "  ◇◇◇◇◇");
                }

                Frame_Info frameInfo = new Frame_Info();
                // The frame comes from the nested created image when the first created image has
                // template info, and otherwise from the first created image itself. Both paths
                // index element 0 of each list, and ChangeData repeats the same choice.
                if(printInfo.m_VCreated_Image[0].m_VTemplete_Info.Count != 0)
                {
                    frameInfo = printInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0];
                }
                else
                {
                    frameInfo = printInfo.m_VCreated_Image[0].m_VFrame_Info[0];
                }

                // The two strings receive DPOF caption text when it exists. The flags record that
                // the text came from DPOF, so the configured word can be merged into it later.
                string strOrderCvpFirstLine = null;
                string strOrderCvpSecondLine = null;
                bool IsFirstLinFrameDpof = false;
                bool IsSecLinFrameDpof = false;

                //// ピースの出力形態がネットプリントの介しだった場合キャプションは2行表示とするために
                //// 設定をネットプリント用に強制変更しておく
                if(printChSettings.m_FInput_Media_Type.m_VInput_Media_NetAttribute.Count > 0 && printChSettings.m_FInput_Media_Type.m_VInput_Media_NetAttribute[0] == 1)
                {
                    // For a piece whose first net attribute is 1, the print settings are forced to
                    // two caption lines with font size 0 on both, creating each entry if it is
                    // missing. These lists are edited in place on the same object that ChangeData
                    // later reads, so both lines then use the 15/14 codes.
                    if(printChSettings.m_FPrint_Setting.m_VCvpNumberOfLines.Count > 0)
                    {
                        printChSettings.m_FPrint_Setting.m_VCvpNumberOfLines[0] = 2;
                    }
                    else
                    {
                        printChSettings.m_FPrint_Setting.m_VCvpNumberOfLines.Add(2);
                    }
                    if(printChSettings.m_FPrint_Setting.m_VCvpFontSize1stLine.Count > 0)
                    {
                        printChSettings.m_FPrint_Setting.m_VCvpFontSize1stLine[0] = 0;
                    }
                    else
                    {
                        printChSettings.m_FPrint_Setting.m_VCvpFontSize1stLine.Add(0);
                    }
                    if(printChSettings.m_FPrint_Setting.m_VCvpFontSize2ndLine.Count > 0)
                    {
                        printChSettings.m_FPrint_Setting.m_VCvpFontSize2ndLine[0] = 0;
                    }
                    else
                    {
                        printChSettings.m_FPrint_Setting.m_VCvpFontSize2ndLine.Add(0);
                    }
                }

                // DPOF解析結果がある場合のみ優先する
                if(frameInfo.m_FOriginal_Image_Source.m_VFrame_DPOF_Info.Count != 0)
                {
                    // Only the first CVP1 and CVP2 entries of the first DPOF record are used. Each
                    // becomes its line's text and sets that line's flag.
                    if(frameInfo.m_FOriginal_Image_Source.m_VFrame_DPOF_Info[0].m_VCVP1.Count != 0)
                    {
                        strOrderCvpFirstLine = frameInfo.m_FOriginal_Image_Source.m_VFrame_DPOF_Info[0].m_VCVP1[0];
                        m_OrderLog.LogToMemory(3, string.Format("CVP" + "  DPOF 1Line : {0}", strOrderCvpFirstLine));
                        IsFirstLinFrameDpof = true;
                    }
                    if(frameInfo.m_FOriginal_Image_Source.m_VFrame_DPOF_Info[0].m_VCVP2.Count != 0)
                    {
                        strOrderCvpSecondLine = frameInfo.m_FOriginal_Image_Source.m_VFrame_DPOF_Info[0].m_VCVP2[0];
                        m_OrderLog.LogToMemory(3, string.Format("CVP" + "  DPOF 2Line : {0}", strOrderCvpSecondLine));
                        IsSecLinFrameDpof = true;
                    }
                }
                //// FEED-194に対応
                //// 240出力であれば、240の場合のデータ一列～で作りなおすための処理を行う。
                if(Is240)
                {
                    // In 240 mode the configured 240 lines replace any DPOF text, and DPOF text is
                    // never converted on this path. If DPOF gave a second line but no 240 second
                    // line is configured, binaryDataSecond stays null.
                    if(configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VCVP_Setting[cvpNo].m_VCVP_FirstLine_240.Count != 0)
                    {
                        strOrderCvpFirstLine = configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VCVP_Setting[cvpNo].m_VCVP_FirstLine_240[0];
                        m_OrderLog.LogToMemory(3, string.Format("CVP" + "  1行目(240) : {0}", strOrderCvpFirstLine));
                        binaryDataFirst = ChangeData(strOrderCvpFirstLine, Order_No_Disp, printInfo, printChSettings,
                            configXml, pieceXml, strCVPData, 1, printOutImageTblPos, itemPos);
                    }
                    // A second line is produced only when the line-count setting exists and is
                    // above 1. A count of 1, or no count at all, drops the second line even when
                    // text is configured for it.
                    if((printChSettings.m_FPrint_Setting.m_VCvpNumberOfLines.Count > 0) &&
                        (printChSettings.m_FPrint_Setting.m_VCvpNumberOfLines[0] > 1) &&
                        configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VCVP_Setting[cvpNo].m_VCVP_SecondLine_240.Count != 0)
                    {
                        strOrderCvpSecondLine = configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VCVP_Setting[cvpNo].m_VCVP_SecondLine_240[0];
                        m_OrderLog.LogToMemory(3, string.Format("CVP" + "  2行目(240) : {0}", strOrderCvpSecondLine));
                        binaryDataSecond = ChangeData(strOrderCvpSecondLine, Order_No_Disp, printInfo, printChSettings,
                            configXml, pieceXml, strCVPData, 2, printOutImageTblPos, itemPos);
                    }

                    // Both 240 lists being empty means no caption at all in 240 mode, so false is
                    // returned even if DPOF text was found.
                    if(configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VCVP_Setting[cvpNo].m_VCVP_FirstLine_240.Count == 0 &&
                        configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VCVP_Setting[cvpNo].m_VCVP_SecondLine_240.Count == 0)
                    {

                        m_OrderLog.LogToMemory(3, "CVP (240)  1 行目、 2 行目共に設定データ無し" +
                            "  CVP_FirstLine_240.Count == 0 && CVP_SecondLine_240.Count == 0");
                        return false;
                    }
                }
                else
                {
                    // Without DPOF text, the first line comes from the configured first line, or
                    // from an empty string when none is set.
                    if(strOrderCvpFirstLine == null)
                    {
                        string cmp = string.Empty;
                        if(configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VCVP_Setting[cvpNo].m_VCVP_FirstLine.Count != 0)
                        {
                            cmp = configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VCVP_Setting[cvpNo].m_VCVP_FirstLine[0];

                        }
                        // The factory prefix is inserted before the emptiness test, so it counts
                        // as text there. With the flag set, a missing first line still yields the
                        // prefix alone, provided the prefix is non-empty.
                        if(m_isFactoryCVPWrite)
                        {
                            cmp = cmp.Insert(0, m_FACTORYCVP_STR);
                        }
                        if(cmp != string.Empty)
                        {
                            m_OrderLog.LogToMemory(3, string.Format("CVP" + "  1行目(240以外) : {0}", cmp));
                            binaryDataFirst = ChangeData(cmp, Order_No_Disp, printInfo, printChSettings,
                                configXml, pieceXml, strCVPData, 1, printOutImageTblPos, itemPos);
                        }
                    }
                    else
                    {
                        //*** が存在した場合DPOF情報の先頭に挿入
                        if(m_isFactoryCVPWrite)
                        {
                            // For DPOF text the prefix goes at the very start, before the
                            // configured word is merged in below.
                            strOrderCvpFirstLine = strOrderCvpFirstLine.Insert(0, m_FACTORYCVP_STR);
                        }

                        //// 1行目の\x0Eの前に設定の文言を挿入する
                        if(IsFirstLinFrameDpof && (pieceXml.m_FInput_Src_ID != 150) &&
                            configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VCVP_Setting[cvpNo].m_VCVP_FirstLine.Count != 0 &&
                            configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VCVP_Setting[cvpNo].m_VCVP_FirstLine.Count > 0)
                        {
                            // The search is for the four-character text backslash, x, 0, E, not a
                            // control character, because the C# literal escapes the backslash. The
                            // configured word, led by a space, goes just before the first such
                            // sequence, or at the end when none is found. Pieces whose input
                            // source ID is 150 are left unchanged. Example: DPOF text ABC\x0E12
                            // with word Z becomes ABC Z\x0E12.
                            int chInx = strOrderCvpFirstLine.IndexOf("\\x0E");
                            string strChangeWord = " " + configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VCVP_Setting[cvpNo].m_VCVP_FirstLine[0];
                            if(chInx >= 0)
                            {
                                strOrderCvpFirstLine = strOrderCvpFirstLine.Insert(chInx, strChangeWord);
                            }
                            else
                            {
                                strOrderCvpFirstLine += strChangeWord;
                            }
                        }
                        binaryDataFirst = ChangeData(strOrderCvpFirstLine, Order_No_Disp, printInfo, printChSettings,
                            configXml, pieceXml, strCVPData, 1, printOutImageTblPos, itemPos);
                    }

                    // The second line follows the same rules as the first but never takes the
                    // factory prefix.
                    if(strOrderCvpSecondLine == null)
                    {
                        // Configured second-line text is used only when the line count is above 1.
                        // DPOF second-line text in the else branch is converted regardless of that
                        // count.
                        if((printChSettings.m_FPrint_Setting.m_VCvpNumberOfLines.Count > 0) &&
                            (printChSettings.m_FPrint_Setting.m_VCvpNumberOfLines[0] > 1) && // FEED-194
                            configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VCVP_Setting[cvpNo].m_VCVP_SecondLine.Count != 0)
                        {
                            strOrderCvpSecondLine = configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VCVP_Setting[cvpNo].m_VCVP_SecondLine[0];
                            m_OrderLog.LogToMemory(3, string.Format("CVP" + "  2行目(240以外) : {0}", strOrderCvpSecondLine));
                            binaryDataSecond = ChangeData(strOrderCvpSecondLine, Order_No_Disp, printInfo, printChSettings,
                                configXml, pieceXml, strCVPData, 2, printOutImageTblPos, itemPos);
                        }
                    }
                    else
                    {
                        //// 2行目の\x0Eの前に設定の文言を挿入する
                        if(IsSecLinFrameDpof && (pieceXml.m_FInput_Src_ID != 150) &&
                            configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VCVP_Setting[cvpNo].m_VCVP_SecondLine.Count != 0 &&
                            configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VCVP_Setting[cvpNo].m_VCVP_SecondLine.Count > 0)
                        {
                            // As for the first line, the configured second-line word, led by a
                            // space, goes before the first literal \x0E sequence or is appended at
                            // the end.
                            int chInx = strOrderCvpSecondLine.IndexOf("\\x0E");
                            string strChangeWord = " " + configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VCVP_Setting[cvpNo].m_VCVP_SecondLine[0];
                            if(chInx >= 0)
                            {
                                strOrderCvpSecondLine = strOrderCvpSecondLine.Insert(chInx, strChangeWord);
                            }
                            else
                            {
                                strOrderCvpSecondLine += strChangeWord;
                            }
                        }
                        binaryDataSecond = ChangeData(strOrderCvpSecondLine, Order_No_Disp, printInfo, printChSettings,
                            configXml, pieceXml, strCVPData, 2, printOutImageTblPos, itemPos);
                    }

                    // strOrderCvpFirstLine stays null on the config path, so this fires only when
                    // both configured lists are empty and neither DPOF line existed. An empty
                    // conversion result does not by itself make the method return false.
                    if(configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VCVP_Setting[cvpNo].m_VCVP_FirstLine.Count == 0 &&
                        configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VCVP_Setting[cvpNo].m_VCVP_SecondLine.Count == 0
                         && strOrderCvpFirstLine == null && strOrderCvpSecondLine == null)
                    {
                        m_OrderLog.LogToMemory(3, "CVP" + "   1 行目、 2 行目データ無し");//NO755-2
                        return false;
                    }
                }

                return true;
            }
            catch(Exception ex)
            {
                // Any exception is logged with its stack trace, flushed with FileOut and reported
                // as false. This includes exceptions that ChangeData lets through and out-of-range
                // indexes.
                m_OrderLog.LogToMemory(0, ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                m_OrderLog.FileOut();
                return false;
            }
        }

        //// バイナリデータを生成する
        //// 特殊記号を含まない場合は、文字を整数(1byte文字)に
        //// 特殊記号用に開始文字、終了文字のByte配列も合わせて返す
        public byte[] ChangeData(string cvpString, string Order_No_Disp, Print_Info printInfo, PrintCH_Settings printChSettings,
            CONFIGXML configXml, Piece_Info pieceXml, CVPOtherData strCVPOtherData, int lineNumber, int printOutImageTblPos, int itemPos)
        {
            // Produces the bytes for one caption line: lineNumber 1 selects the first-line font
            // setting, and any other value selects the second-line setting. end is -1 until a
            // token is found. After a token, end holds the index of its closing marker, so the
            // loop resumes just after the token.
            int start = -1;
            int end = -1;
            int len = cvpString.Length;
            byte cvpFongSize;
            byte cvpLfCode;
            // In EZLab mode a line break is written as the encoded bytes of these entity strings
            // rather than as a single code byte.
            string CRLF = "&#x0f;";
            string LF = "&#x0e;";
            // isNewLine false or isCrlfSpace true means a break is owed, and it is written at the
            // top of the next iteration. The pair starts as true/false, so nothing is owed before
            // the first character.
            bool isNewLine = true;
            bool isCrlfSpace = false;
            List<byte> bFileData = new List<byte>();

            // CVPシミュレータ機能
            // iniファイルがあったらCVPデータを上書きする
            if(File.Exists(@"c:\cvptest.ini"))
            {
                // When c:\cvptest.ini exists, a non-empty CvpString1 or CvpString2 value replaces
                // the whole line text, and len is recomputed to match. The value is read from the
                // section named by itemPos padded to four digits (7 gives 0007), into a
                // 200-character buffer.
                StringBuilder strBuilder = new StringBuilder(200);
                if(lineNumber == 1)
                {

                    ZENROTIX.WIN32API.CTalmevexWin32API.GetPrivateProfileString(itemPos.ToString("0000"), "CvpString1"
                        , "", strBuilder, (UInt32)(strBuilder.Capacity), @"c:\cvptest.ini");
                }
                else
                {

                    ZENROTIX.WIN32API.CTalmevexWin32API.GetPrivateProfileString(itemPos.ToString("0000"), "CvpString2"
                        , "", strBuilder, (UInt32)(strBuilder.Capacity), @"c:\cvptest.ini");
                }

                if(strBuilder.ToString() != "")
                {
                    cvpString = strBuilder.ToString();
                    len = cvpString.Length;
                }
            }

            //// 行数とフォントサイズをチェック
            //// フォントサイズによって、使用するブロック指定文字を選択
            if(lineNumber == 1)
            {
                // Font size 0, or no setting at all, selects break byte 15 and line-feed byte 14;
                // any other value selects 13 and 12. Example: m_VCvpFontSize2ndLine holding 1 with
                // lineNumber 2 gives 13 and 12.
                if(printChSettings.m_FPrint_Setting.m_VCvpFontSize1stLine.Count > 0)
                {
                    if(printChSettings.m_FPrint_Setting.m_VCvpFontSize1stLine[0] == 0)
                    {
                        cvpFongSize = 15;
                        cvpLfCode = 14;
                    }
                    else
                    {
                        cvpFongSize = 13;
                        cvpLfCode = 12;
                    }
                }
                else
                {
                    cvpFongSize = 15;
                    cvpLfCode = 14;
                }
            }
            else
            {
                if(printChSettings.m_FPrint_Setting.m_VCvpFontSize2ndLine.Count > 0)
                {
                    if(printChSettings.m_FPrint_Setting.m_VCvpFontSize2ndLine[0] == 0)
                    {
                        cvpFongSize = 15;
                        cvpLfCode = 14;
                    }
                    else
                    {
                        cvpFongSize = 13;
                        cvpLfCode = 12;
                    }
                }
                else
                {
                    cvpFongSize = 15;
                    cvpLfCode = 14;
                }
            }

            // The same ini file can override the font size for each line. The default -1, like any
            // negative value, keeps the settings-based choice; 0 selects 15/14 and any positive
            // value selects 13/12.
            if(File.Exists(@"c:\cvptest.ini"))
            {
                StringBuilder strBuilder = new StringBuilder(200);
                if(lineNumber == 1)
                {
                    ZENROTIX.WIN32API.CTalmevexWin32API.GetPrivateProfileString(itemPos.ToString("0000"), "CvpFontSize1stLine"
                        , "-1", strBuilder, (UInt32)(strBuilder.Capacity), @"c:\cvptest.ini");
                }
                else
                {
                    ZENROTIX.WIN32API.CTalmevexWin32API.GetPrivateProfileString(itemPos.ToString("0000"), "CvpFontSize2ndLine"
                        , "-1", strBuilder, (UInt32)(strBuilder.Capacity), @"c:\cvptest.ini");
                }

                // Int32.Parse throws FormatException on non-numeric text. ChangeData has no
                // handler, so that exception reaches the caller.
                int iniFontSize = Int32.Parse(strBuilder.ToString());
                if(iniFontSize > -1)
                {
                    if(iniFontSize == 0)
                    {
                        cvpFongSize = 15;
                        cvpLfCode = 14;
                    }
                    else
                    {
                        cvpFongSize = 13;
                        cvpLfCode = 12;
                    }
                }
            }

            // This is the same frame choice as in GetBinaryData. Whether the frame has DPOF info
            // changes how the leading break and a lone backslash are handled.
            Frame_Info frameInfo = new Frame_Info();
            if(printInfo.m_VCreated_Image[0].m_VTemplete_Info.Count != 0)
            {
                frameInfo = printInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0];
            }
            else
            {
                frameInfo = printInfo.m_VCreated_Image[0].m_VFrame_Info[0];
            }

            //// バイナリデータ取得部
            for(int i = 0; i < len; i++)
            {
                string strResultWord = null;
                string strChangeWord = null;
                start = end + 1;
                // Writes any break owed by the previous character or token, then clears the debt.
                // After this block isNewLine is always true.
                if(isCrlfSpace || !isNewLine) // 直前に改行が入っていたら
                {
                    if(RunningMode.IsEZLabMode())
                    {
                        StringToByteList(CRLF, ref bFileData);
                    }
                    else
                    {
                        bFileData.Add(cvpFongSize); //改行
                    }
                    isNewLine = true;
                    isCrlfSpace = false;
                }

                // StringAnalyze matches only an opening marker located exactly at i, so ordinary
                // characters take the first branch one at a time.
                if(!StringAnalyze(cvpString, i, out strResultWord, out start, out end)) // 特殊記号がなかったら文字データを1バイトに変換していく。
                {
                    string cap = cvpString.Substring(i, 1);
                    // Because isNewLine is always true here, only the first character of the line
                    // gets a leading break. In EZLab mode that break is written only when the
                    // frame has no DPOF info. Example outside EZLab with font size 0: text AB
                    // gives 15, then the encoded A, then the encoded B.
                    if(i == 0 || !isNewLine)  // 1文字目だったら
                    {
                        if(RunningMode.IsEZLabMode())
                        {
                            if(frameInfo.m_FOriginal_Image_Source.m_VFrame_DPOF_Info.Count == 0)
                            {
                                StringToByteList(CRLF, ref bFileData);
                            }
                        }
                        else
                        {
                            bFileData.Add(cvpFongSize); //改行
                        }
                        isNewLine = true;
                        isCrlfSpace = false;
                    }
                    if(!StringToByteArray(cap, ref bFileData, frameInfo)) //NO033 ChargeDataからStringToByteArrayに
                    {
                        m_OrderLog.LogToMemory(0, "CVP" + "  1 文字目以降のデータ変換失敗");
                        bFileData = null;
                    }
                }
                else // 特殊記号だったら早速変換
                {
                    // The print type is recomputed for every token, but from the same printInfo
                    // and pieceXml, so it is the same for the whole line.
                    int printType = GetPrnType(printInfo, pieceXml);

                    // ret 1 lets the token through to substitution. ret 3 echoes an unknown token
                    // back as text. ret 2, a known but disabled token, writes nothing at all.
                    int ret = IsPrint(strResultWord, printType);


                    if(ret == 1) // 取得した文字が出力対象となっていたら
                    {
                        // JudgementWord supplies the replacement text in strChangeWord. Its return
                        // value picks between the substitution branch and the literal-echo branch
                        // below.
                        if(JudgementWord(strResultWord, out strChangeWord, Order_No_Disp, printInfo, printChSettings, configXml, pieceXml, strCVPOtherData))
                        // 取得した文字が出力対象の中で更に置き換えが発生するものだったら
                        {
                            // At i 0 a token gets a leading break, except token C. Token F gets it
                            // only when the piece's first input media type has no film attribute.
                            if(i == 0) //おそらくここに引っかかることはない。
                            {
                                if(strResultWord == "F")
                                {
                                    if(pieceXml.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count == 0)
                                    {
                                        if(RunningMode.IsEZLabMode())
                                        {
                                            StringToByteList(CRLF, ref bFileData);
                                        }
                                        else
                                        {
                                            bFileData.Add(cvpFongSize);   //改行
                                        }
                                        isNewLine = true;
                                        isCrlfSpace = false;
                                    }
                                }
                                else if((strResultWord != "C") && (strResultWord != "F"))
                                {
                                    if(RunningMode.IsEZLabMode())
                                    {
                                        StringToByteList(CRLF, ref bFileData);
                                    }
                                    else
                                    {
                                        bFileData.Add(cvpFongSize);   //改行
                                    }
                                    isNewLine = true;
                                    isCrlfSpace = false;
                                }
                            }
                            // Token C writes a line feed (the LF string, or cvpLfCode) and marks a
                            // break as owed, so whatever follows starts after a further break
                            // code. Example outside EZLab with font size 0: a C between two
                            // characters yields 14, then 15, before the second character.
                            if((strResultWord == "C") && (!isCrlfSpace))
                            {
                                if(RunningMode.IsEZLabMode())
                                {
                                    StringToByteList(LF, ref bFileData);
                                }
                                else
                                {
                                    bFileData.Add(cvpLfCode); //改行
                                }
                                isCrlfSpace = true;
                                isNewLine = false;
                            }
                            //// CVP(NHF+)から転送されたDPOFから変換した場合はEコマンドと文言の間にスペースを入れません。
                            if((strResultWord == "F") && frameInfo.m_FOriginal_Image_Source.m_VFrame_Code.Count > 0)
                            {
                                //// これがないとスペースが挿入されちゃいます。
                                isNewLine = false;
                                // For F and FL tokens on a frame that has frame codes, both flags
                                // are cleared here. That owes a break before whatever follows the
                                // substituted text.
                                isCrlfSpace = false;
                            }
                            if((strResultWord == "FL") && frameInfo.m_FOriginal_Image_Source.m_VFrame_Code.Count > 0)
                            {
                                //// これがないとスペースが挿入されちゃいます。
                                isNewLine = false;
                                isCrlfSpace = false;
                            }

                            // The substitution is appended after any break bytes written above. A
                            // null replacement writes nothing for the token.
                            if((strChangeWord != null) && (!StringToByteArray(strChangeWord, ref bFileData, frameInfo)))
                            {
                                m_OrderLog.LogToMemory(0, "CVP" + "  データ変換失敗");
                            }
                        }
                        else // 取得した文字が出力対象で変換等必要ない場合
                        {
                            // On this path the replacement from JudgementWord is discarded. A
                            // non-null result only triggers re-emitting the token unchanged,
                            // wrapped in its two markers.
                            if(strChangeWord != null)
                            {
                                strChangeWord = CCommonCtrlConfig.contConfig.CVP.RightParenthesis + strResultWord + CCommonCtrlConfig.contConfig.CVP.LeftParenthesis;

                                if(!isNewLine) //send
                                {
                                    if(RunningMode.IsEZLabMode())
                                    {
                                        StringToByteList(CRLF, ref bFileData);
                                    }
                                    else
                                    {
                                        bFileData.Add(cvpFongSize);   //改行
                                    }
                                    isNewLine = true;
                                }

                                if(!StringToByteArray(strChangeWord, ref bFileData, frameInfo))
                                {
                                    m_OrderLog.LogToMemory(0, "CVP" + "  データ変換失敗(特殊記号)");
                                }
                            }
                        }
                    }
                    else if(ret == 3)
                    {
                        // An unknown token is written back literally with its markers, in the same
                        // order StringAnalyze uses: RightParenthesis as the opener and
                        // LeftParenthesis as the closer.
                        strChangeWord = CCommonCtrlConfig.contConfig.CVP.RightParenthesis + strResultWord + CCommonCtrlConfig.contConfig.CVP.LeftParenthesis;

                        if(!isNewLine) //send
                        {
                            if(RunningMode.IsEZLabMode())
                            {
                                StringToByteList(CRLF, ref bFileData);
                            }
                            else
                            {
                                bFileData.Add(cvpFongSize);   //改行
                            }
                            isNewLine = true;
                        }

                        if(!StringToByteArray(strChangeWord, ref bFileData, frameInfo))
                        {
                            m_OrderLog.LogToMemory(0, "CVP" + "  データ変換失敗(特殊記号ではない)");
                        }
                    }
                    // Jumping to the closing marker's index lets the loop's i++ resume just after
                    // it. Every token path, including ret 2, skips the whole token this way.
                    i = end;    // 一番最後にしていた特殊記号の位置を保存する
                }
            }

            if(bFileData == null)
            {
                m_OrderLog.LogToMemory(0, "CVP" + "  ◇◇◇◇◇  bFileData == null" +
                    "  ◇◇◇◇◇");//NO755-2
            }
            return bFileData.ToArray();
        }

        //// 出力条件の設定値と受け取ったデータより、出力条件を判別C
        //// パーティならパーティのドキュメントが0とか、Cの7で一面指定だったらピースから判別との見極めが重要C
        //// frame_filmでCreatedImageの存在を確認し、中にあるframe_infoのlatticeとcopiesは省略されているため注意
        public int GetPrnType(Print_Info printInfo, Piece_Info pieceInfo)
        {
            // Maps the print to a type from 1 to 6 for IsPrint, with 6 for print kind 3.
            // Otherwise, template kind 1 gives 1 or 2 (only with print kind 0), kind 2 gives 3,
            // and kind 3 gives 4 or 5. Within each pair, the first value applies when the piece's
            // first input media type has a film attribute, and the second when it does not.
            try
            {
                if(printInfo.m_FPrint_Kind == 3)
                {
                    return 6;
                }
                else if((printInfo.m_VCreated_Image.Count != 0) && (pieceInfo.m_VInput_Media_Type.Count != 0))
                {
                    // The first created image's own template is tried first. If it has no kind or
                    // matches no rule, the nested created image's template is tried with the same
                    // rules.
                    if(printInfo.m_VCreated_Image[0].m_VTemplete_Info.Count > 0 && printInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind.Count != 0)
                    {
                        //通常プリント
                        if(printInfo.m_FPrint_Kind == 0 && (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count != 0) &&
                            (printInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind[0] == 1))
                        {
                            return 1;
                        }
                        else if(printInfo.m_FPrint_Kind == 0 && (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count == 0) &&
                            (printInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind[0] == 1))
                        {
                            return 2;
                        }
                        else if(printInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind[0] == 2)
                        {
                            return 3;
                        }
                        else if((printInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind[0] == 3) &&
                            (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count != 0))
                        {
                            return 4;
                        }
                        else if((printInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind[0] == 3) &&
                            (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count == 0))
                        {
                            return 5;
                        }
                    }
                    if(printInfo.m_VCreated_Image[0].m_VCreated_Image.Count != 0)
                    {
                        if(printInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VTemplete_Info.Count > 0 && printInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind.Count != 0)
                        {
                            if(printInfo.m_FPrint_Kind == 0 &&
                                (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count != 0) &&
                                (printInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind[0] == 1))
                            {
                                return 1;
                            }
                            else if((printInfo.m_FPrint_Kind == 0) && (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count == 0) &&
                                (printInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind[0] == 1))
                            {
                                return 2;
                            }
                            else if(printInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind[0] == 2)
                            {
                                return 3;
                            }
                            else if((printInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind[0] == 3) &&
                                (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count != 0))
                            {
                                return 4;
                            }
                            else if((printInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind[0] == 3) &&
                                (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count == 0))
                            {
                                return 5;
                            }
                        }
                    }
                    else
                    {
                        // Without a nested created image, print kind 0 falls back to 1 or 2 by
                        // film attribute. Example: print kind 0, a film attribute present, no
                        // templates and no nested image gives 1.
                        if((printInfo.m_FPrint_Kind == 0) && (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count != 0))
                        {
                            return 1;
                        }
                        else if((printInfo.m_FPrint_Kind == 0) && (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count == 0))
                        {
                            return 2;
                        }
                    }
                }
                // 0 means no rule matched. IsPrint treats that as outside 1 to 6, so a known token
                // then yields 2.
                return 0;
            }
            catch(Exception ex)
            {
                // Errors are logged and also give 0. Unlike the other handlers in this class, this
                // one does not call FileOut.
                m_OrderLog.LogToMemory(0, "CVP" + "  GetPrnType()");
                m_OrderLog.LogToMemory(0, ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                return 0;
            }
        }

        //// CVP印字できる文字かどうか判別、印字できる場合どのような印字なのかを判別をするのかを判別する
        //// checkWord : 現在のところ検査できるのは特殊記号のみ
        //// printType : そのオーダーの出力条件
        //// 戻り値
        //// 1 : 合致していたので変換等する必要がある
        //// 2 : 全く部位設定と合致していないので必要ないが、CVPへの印字はする必要がある
        //// 3 : 定義された出力名でない
        public int IsPrint(string checkWord, int printType)
        {
            // Only the first table entry whose SPName equals checkWord is considered. Its flag for
            // the print type gives 1; a cleared flag, or a print type outside 1 to 6 such as 0,
            // gives 2. Example: printType 3 with AlbumPrint false returns 2.
            for(int i = 0; i < strCVPTbl.Length; i++)
            {
                if(strCVPTbl[i].SPName == checkWord)
                {
                    if(printType == 1)
                    {
                        if(strCVPTbl[i].NormalFilm)
                        {
                            return 1;
                        }
                    }
                    else if(printType == 2)
                    {
                        if(strCVPTbl[i].NormalMedia)
                        {
                            return 1;
                        }
                    }
                    else if(printType == 3)
                    {
                        if(strCVPTbl[i].AlbumPrint)
                        {
                            return 1;
                        }
                    }
                    else if(printType == 4)
                    {
                        if(strCVPTbl[i].PackageFilm)
                        {
                            return 1;
                        }
                    }
                    else if(printType == 5)
                    {
                        if(strCVPTbl[i].PackageMedia)
                        {
                            return 1;
                        }
                    }
                    else if(printType == 6)
                    {
                        if(strCVPTbl[i].EditPrint)
                        {
                            return 1;
                        }
                    }
                    else
                    {
                        return 2;
                    }
                    return 2;
                }
            }
            // No entry matched, so ChangeData echoes the token back as text.
            return 3;
        }

        //// パラメーターの文字列を現在の文字コードのままbyteに変換
        public bool StringToByteArray(string stChageData, ref List<byte> byteData, Frame_Info frameInfo) //NO033 Add frameInfo
        {
            // Encodes with UTF-8 in EZLab mode and with SjisEnc otherwise, then appends the bytes
            // in order. The whole string is encoded before any byte is added, so a failing encode
            // leaves byteData unchanged.
            try
            {
                byte[] changeByte;
                //// NO1046-2, NO1110対応のため、文字列の変換処理を追加
                if(frameInfo.m_FOriginal_Image_Source.m_VFrame_DPOF_Info.Count == 0)
                {
                    // Only when the frame has no DPOF info and EZLab mode is off, a lone backslash
                    // is doubled before encoding, so one backslash becomes two. DPOF text and
                    // longer strings are encoded as given.
                    if(stChageData == "\\")
                    {
                        if(!RunningMode.IsEZLabMode())
                        {
                            stChageData += stChageData;
                            changeByte = SjisEnc.GetBytes(stChageData);
                        }
                        else
                        {
                            changeByte = Encoding.GetEncoding("utf-8").GetBytes(stChageData);
                        }
                    }
                    else
                    {
                        if(RunningMode.IsEZLabMode())
                        {
                            changeByte = Encoding.GetEncoding("utf-8").GetBytes(stChageData);
                        }
                        else
                        {
                            changeByte = SjisEnc.GetBytes(stChageData);
                        }
                    }
                }
                else
                {
                    if(RunningMode.IsEZLabMode())
                    {
                        changeByte = Encoding.GetEncoding("utf-8").GetBytes(stChageData);
                    }
                    else
                    {
                        changeByte = SjisEnc.GetBytes(stChageData);
                    }
                }
                for(int i = 0; i < changeByte.Length; i++)
                {
                    byteData.Add(changeByte[i]);
                }
            }
            catch(Exception ex)
            {
                // Failures are logged and flushed, and the caller decides what to do with the
                // false result.
                m_OrderLog.LogToMemory(0, "CVP" + "  StringToByteArray()");
                m_OrderLog.LogToMemory(0, ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                m_OrderLog.FileOut();
                return false;
            }
            return true;
        }

        //// 引数の文字列に特殊記号があるか探し、あったらその部位の前後の位置と記号を返す。
        private bool StringAnalyze(string printWord, int checkChar, out string spclCharacter, out int first, out int last)
        {
            // Finds a token whose opening marker (the RightParenthesis setting) sits at checkChar
            // and whose closing marker (LeftParenthesis) follows later. It returns the token's
            // inner text in spclCharacter and the two marker positions in first and last.
            try
            {
                // The count of 1 limits the search to the character at checkChar, so an opener
                // later in the string is not found from here. When there is no opener, last is set
                // to -1.
                first = printWord.IndexOf(CCommonCtrlConfig.contConfig.CVP.RightParenthesis, checkChar, 1);
                if(first == -1)
                {
                    spclCharacter = null;
                    last = -1;
                    return false;
                }
                // The closer is searched from just after the opener. Without one, the method
                // returns false with first still set, and ChangeData treats the opener as ordinary
                // text.
                last = printWord.IndexOf(CCommonCtrlConfig.contConfig.CVP.LeftParenthesis, first + 1);
                if(last == -1)
                {
                    spclCharacter = null;
                    return false;
                }
                // The name is the text strictly between the markers. For example, with < and > as
                // the two settings, AB<F>C at checkChar 2 gives F, first 2 and last 4.
                spclCharacter = printWord.Substring(first + 1, last - (first + 1));
                return true;
            }
            catch(Exception ex)
            {
                m_OrderLog.LogToMemory(3, "CVP" + "  StringAnalyze()");
                m_OrderLog.LogToMemory(0, ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                m_OrderLog.FileOut();
                // Any exception returns false, with both positions set to 0.
                spclCharacter = null;
                first = 0;
                last = 0;
                return false;
            }
        }

        // バイナリファイルを生成し、ファイルのパスを格納する
        public bool SetBinaryFilePath(string DirectryPath, byte[] firstBinaryData, byte[] secondBinaryData, ref Print_Info printInfo)
        {
            // Writes each non-null array to its own file under DirectryPath. The first line's path
            // goes to Back_Print_Info[0].m_VString[0] and the second's to
            // Back_Print_Info[1].m_VString[0]; null is stored where a line has no data or its file
            // failed. DirectryPath is joined by plain concatenation, which adds no separator.
            if(firstBinaryData != null)
            {
                string path = DirectryPath + MakeFilePath();
                int i = 0;
                // A name collision is retried by waiting 10 ms and generating a new time-based
                // name. After the 101st new name the loop gives up, and the last name is used even
                // if that file exists.
                while(File.Exists(path))
                {
                    System.Threading.Thread.Sleep(10);
                    path = DirectryPath + MakeFilePath();
                    i++;
                    if(i > 100)
                    {
                        m_OrderLog.LogToMemory(3, "CVP" + "1 100回リトライしても重複を回避できず Path=" + path);//NO755-2
                        break;
                    }
                }
                // On success the path replaces entry 0's first string, or creates it. On failure a
                // null is stored there and false is returned before the second line is processed.
                if(MakeBainaryFile(path, firstBinaryData))
                {
                    if(printInfo.m_VBack_Print_Info.Count == 0)
                    {
                        printInfo.m_VBack_Print_Info.Add(new Back_Print_Info());
                    }
                    if(printInfo.m_VBack_Print_Info[0].m_VString.Count == 0)
                    {
                        printInfo.m_VBack_Print_Info[0].m_VString.Add(path);
                    }
                    else
                    {
                        printInfo.m_VBack_Print_Info[0].m_VString[0] = path;
                    }
                }
                else
                {
                    if(printInfo.m_VBack_Print_Info.Count == 0)
                    {
                        printInfo.m_VBack_Print_Info.Add(new Back_Print_Info());
                    }
                    if(printInfo.m_VBack_Print_Info[0].m_VString.Count == 0)
                    {
                        printInfo.m_VBack_Print_Info[0].m_VString.Add(null);
                    }
                    else
                    {
                        printInfo.m_VBack_Print_Info[0].m_VString[0] = null;
                    }
                    m_OrderLog.LogToMemory(3, "CVP" + "  1 行目バイナリファイルパス格納失敗");//NO755-2
                    return false;
                }
            }
            else
            {
                // With no first-line data, a new entry is appended and a null is added to entry
                // 0's string list.
                printInfo.m_VBack_Print_Info.Add(new Back_Print_Info());
                printInfo.m_VBack_Print_Info[0].m_VString.Add(null);
            }

            if(secondBinaryData != null)
            {
                string path = DirectryPath + MakeFilePath();
                int i = 0;
                while(File.Exists(path))
                {
                    System.Threading.Thread.Sleep(10);
                    path = DirectryPath + MakeFilePath();
                    i++;
                    if(i > 100)
                    {
                        m_OrderLog.LogToMemory(3, "CVP" + "2 100回リトライしても重複を回避できず Path=" + path);//NO755-2
                        break;
                    }
                }
                // Entry 1 is created as needed (two entries are added when the list is empty), and
                // it receives the second path in its first string.
                if(MakeBainaryFile(path, secondBinaryData))
                {
                    if(printInfo.m_VBack_Print_Info.Count == 0)
                    {
                        printInfo.m_VBack_Print_Info.Add(new Back_Print_Info());
                        printInfo.m_VBack_Print_Info.Add(new Back_Print_Info());
                    }
                    else if(printInfo.m_VBack_Print_Info.Count == 1)
                    {
                        printInfo.m_VBack_Print_Info.Add(new Back_Print_Info());
                    }
                    if(printInfo.m_VBack_Print_Info[1].m_VString.Count == 0)
                    {
                        printInfo.m_VBack_Print_Info[1].m_VString.Add(path);
                    }
                    else
                    {
                        printInfo.m_VBack_Print_Info[1].m_VString[0] = path;
                    }
                }
                else
                {
                    // On failure, entry 1's first string is set to null and false is returned. Any
                    // first-line file already written is left in place.
                    if(printInfo.m_VBack_Print_Info.Count == 0)
                    {
                        printInfo.m_VBack_Print_Info.Add(new Back_Print_Info());
                        printInfo.m_VBack_Print_Info[0].m_VString.Add(null);
                    }
                    if(printInfo.m_VBack_Print_Info.Count == 1)
                    {
                        printInfo.m_VBack_Print_Info.Add(new Back_Print_Info());
                    }
                    if(printInfo.m_VBack_Print_Info[1].m_VString.Count == 0)
                    {
                        printInfo.m_VBack_Print_Info[1].m_VString.Add(null);
                    }
                    else
                    {
                        printInfo.m_VBack_Print_Info[1].m_VString[0] = null;
                    }
                    m_OrderLog.LogToMemory(3, "CVP" + "  1 行目バイナリファイルパス格納失敗");//NO755-2
                    return false;
                }
            }
            else
            {
                // Without second-line data, a new entry is appended and a null is added to entry
                // 1's string list; earlier steps guarantee entry 0 exists, so index 1 exists here.
                printInfo.m_VBack_Print_Info.Add(new Back_Print_Info());
                printInfo.m_VBack_Print_Info[1].m_VString.Add(null);
            }

            // When both lines are empty, the null slots above are still recorded; the method then
            // logs, flushes and returns false.
            if((firstBinaryData == null) && (secondBinaryData == null))
            {
                m_OrderLog.LogToMemory(3, "CVP" + "  1 行目、 2 行目データ無し");//NO755-2
                m_OrderLog.FileOut();
                return false;
            }
            return true;
        }

        //// ファイル名を生成
        private string MakeFilePath()
        {
            // The name is the current local time formatted with the configured BinaryFileName
            // pattern. Two calls within that pattern's finest time unit give the same name, which
            // is why SetBinaryFilePath retries. An invalid pattern is logged and yields null.
            string path = null;
            try
            {
                path = DateTime.Now.ToString(CCommonCtrlConfig.contConfig.CVP.BinaryFileName);
                return path;
            }
            catch(Exception ex)
            {
                m_OrderLog.LogToMemory(3, "CVP" + "  MakeFilePath()");
                m_OrderLog.LogToMemory(0, ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                m_OrderLog.FileOut();
                return null;
            }
        }
        #endregion
    }
}
