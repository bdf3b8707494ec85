/*
 * Builds the short text strings a print order carries, and writes a byte array to disk.
 * GetStringSpWord4F_FL reads the piece, print and frame info. It chooses between a frame number
 * (from SetKomaNo) and a cleaned image file name (from SetFileName or GetLongString); for
 * edit-mode prints it goes through GetFileNameOrKomaNo4Edit. SetYMCDData and GetDsaInfo turn
 * signed integers into sign-prefixed parameter text. Failures are logged to m_OrderLog or
 * CCommonLog.outimagelog and turned into false, null or string.Empty rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common;

namespace ZENROTIX.Controller.ManageOrder
{
    public partial class OrderStateMachine
    {
        #region バイナリファイル作成
        /// <summary>
        /// バイナリファイル作成
        /// 引数で指定されたパスにバイナリファイルを作成
        /// </summary>
        /// <param name="filePath">バイナリファイルを作成するディレクトリパス</param>
        /// <param name="fileData">作成対象となるデータ</param>
        /// <returns>目的のディレクトリが存在していたらbool：true／無かったらfalse</returns>
        public bool MakeBainaryFile(string filePath, byte[] fileData)
        {
            try
            {
                byte[] bary = fileData;
                // FileMode.Create overwrites any existing file at filePath.
                FileStream fs = new FileStream(filePath, FileMode.Create,
                    FileAccess.Write);
                BinaryFormatter bf = new BinaryFormatter();
                // BinaryFormatter writes the byte[] as a serialized object, so the file holds the
                // formatter's framing around the array, not only the raw bytes.
                bf.Serialize(fs, bary);
                fs.Close();
                return true;
            }
            catch (Exception e)
            {
                // Any exception, such as a missing directory or denied access, is logged with its
                // stack trace. The log is flushed with FileOut, and the caller gets false.
                m_OrderLog.LogToMemory(CTalmevexLogCommon2.LogKind.ERR, "CVP  MakeBainaryFile()");
                m_OrderLog.LogToMemory(CTalmevexLogCommon2.LogKind.SUM, e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                m_OrderLog.FileOut();
                return false;
            }
        }
        #endregion

        /// <summary>
        /// 7.38 UNION 連番有無のチェック
        /// </summary>
        /// <param name="frameInfo"></param>
        /// <param name="pieceInfo"></param>
        /// <returns></returns>
        public string SetKomaNo(Frame_Info frameInfo, Piece_Info pieceInfo, bool isLong)
        {
            //--- コマナンバーの取得
            string stPrintDataParameter = null;
            // Only the first entry of m_VFrame_No_Str is used; an empty list yields null.
            if (frameInfo.m_VFrame_No_Str.Count != 0)
            {
                // In EZLab mode the number is wrapped in "<" and ">" after XML-style character
                // references, and the short form adds one more reference in front. Outside EZLab
                // mode isLong is ignored and a literal backslash escape text is written instead.
                if (RunningMode.IsEZLabMode())
                {
                    if (isLong)
                    {
                        stPrintDataParameter = "&#x0d;<" + frameInfo.m_VFrame_No_Str[0] + ">";
                    }
                    else
                    {
                        stPrintDataParameter = "&#x0f;" + "&#x0d;<" + frameInfo.m_VFrame_No_Str[0] + ">";
                    }
                }
                else
                {
                    stPrintDataParameter = "\\x0d<" + frameInfo.m_VFrame_No_Str[0] + ">";
                }
                return stPrintDataParameter;
            }
            return null;
        }

        public string SetFileName(string stFilePath)
        {
            try
            {
                string stExtend = null;
                // A null path returns null without touching Path.
                if (stFilePath != null)
                {
                    //--- 拡張子の取得
                    string stOldExtend = Path.GetExtension(stFilePath);
                    stExtend = ChangeExtension(stOldExtend);
                    // When ChangeExtension gives no replacement, the original extension is kept as
                    // it is.
                    if (stExtend == null)
                    {
                        stExtend = stOldExtend;
                    }
                    else
                    {
                        Path.ChangeExtension(stFilePath, stExtend);
                    }

                    //--- ファイル名取得
                    string stFileName = Path.GetFileNameWithoutExtension(stFilePath);

                    //--- ファイル名から２バイト文字削除
                    string stConvertedFileName = WithoutDoubleByteCharacter(stFileName);
                    if (stConvertedFileName != null)
                    {
                        int iFileNameLength = stConvertedFileName.Length;
                        // The name part is capped at 11 characters: if the cleaned name has 14,
                        // Remove(11, 3) keeps the first 11, and the extension is then appended.
                        if (iFileNameLength > 11)
                        {
                            stConvertedFileName = stConvertedFileName.Remove(11, (iFileNameLength - 11));
                        }
                        return stConvertedFileName + stExtend; ;
                    }
                    return null;
                }
                return null;
            }
            //--- 例外処理
            catch (Exception e)
            {
                // Errors go to the image output log rather than m_OrderLog, and null is returned.
                CCommonLog.outimagelog.LogToMemory(CTalmevexLogCommon2.LogKind.SUM, "SetFileName() : " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Unlike SetFileName, this keeps the full cleaned name with no 11-character cap. It is
        /// used when the long form is requested.
        /// </summary>
        public string GetLongString(Frame_Info frameInfo)
        {
            string stFilePath = frameInfo.m_FOriginal_Image_Source.m_FFile_Name;
            //--- 拡張子の取得
            string stOldExtend = Path.GetExtension(stFilePath);
            string stExtend = stOldExtend;
            string stNewExtend = ChangeExtension(stOldExtend);

            // The path's extension is replaced only when ChangeExtension returns a value;
            // otherwise the original extension is reused.
            if (stNewExtend != null)
            {
                stExtend = stNewExtend;
                stFilePath = Path.ChangeExtension(stFilePath, stExtend);
            }
            //--- ファイル名取得
            string stFileName = Path.GetFileNameWithoutExtension(stFilePath);

            //--- ファイル名から２バイト文字削除
            if (WithoutDoubleByteCharacter(stFileName) != null)
            {
                // WithoutDoubleByteCharacter is called again here, so its result is computed
                // twice. If it returns null, the whole method returns null.
                return WithoutDoubleByteCharacter(stFileName) + stExtend;
            }
            return null;
        }

        /// <summary>
        /// YMCDDATA 設定
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string SetYMCDData(int key)
        {
            string stKeyCodeData;
            // Working from the decimal text lets a negative key be split into a literal "-" plus
            // the hex digits of its magnitude.
            string s_check = key.ToString();        //Add 2007/10/26 gAdjust設定をしたときに先頭の「-」が欠落してたのを防止する為に必要

            //--- keyの値が0の時
            if (key == 0)
            {
                // Zero maps to a space followed by N rather than a signed value.
                stKeyCodeData = " N";
            }
            else if (s_check.StartsWith("-"))
            {
                //--- keyの値がマイナスの値の時
                int iAutoGain = int.Parse(s_check.TrimStart('-'));
                // The magnitude is written as upper-case hex, e.g. key -26 gives "26", then 26,
                // then "1A", so the result is "-1A". For int.MinValue the magnitude does not fit
                // in int, and int.Parse throws OverflowException, which this method does not
                // catch.
                string s_gain_value = Convert.ToString(iAutoGain, 16).ToUpper();
                stKeyCodeData = "-" + s_gain_value;
            }
            //--- keyの値がプラスの値の時
            else
            {
                // Positive keys are written as "+" and upper-case hex, e.g. 255 gives "+FF".
                stKeyCodeData = "+" + Convert.ToString(key, 16).ToUpper();
            }
            //--- パラメータを返す
            if (stKeyCodeData != null)
            {
                return stKeyCodeData;
            }
            return null;
        }


        /// <summary>
        /// DSA情報取得
        /// </summary>
        /// <param name="val"></param>
        /// <param name="stInputWord"></param>
        /// <returns></returns>
        public string GetDsaInfo(int val, string stInputWord)
        {
            try
            {
                string stDsaInfo = null;
                // Zero means no DSA entry, and the caller gets null.
                if (val == 0)
                {
                    stDsaInfo = null;
                }
                else
                {
                    // "d2" pads to at least two digits and keeps the minus sign, e.g. 5 gives "05"
                    // and -3 gives "-03"; 123 stays "123".
                    string stVal = val.ToString("d2");
                    if (stVal.StartsWith("-"))
                    {
                        stDsaInfo = stInputWord + stVal;
                    }
                    else
                    {
                        // Positive values get an explicit "+", e.g. stInputWord followed by "+05".
                        stDsaInfo = stInputWord + "+" + stVal;
                    }

                }
                return stDsaInfo;
            }
            //--- 例外処理
            catch (Exception e)
            {
                m_OrderLog.LogToMemory(CTalmevexLogCommon2.LogKind.ERR, "CVP  GetDsaInfo()");
                m_OrderLog.LogToMemory(CTalmevexLogCommon2.LogKind.SUM, e.Message + " : " + e.GetType().ToString());
                // The input word is logged too, so the failing parameter can be identified.
                m_OrderLog.LogToMemory(CTalmevexLogCommon2.LogKind.ERR, string.Format("CVP  {0}", stInputWord));
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                m_OrderLog.FileOut();
                return null;
            }
        }

        /// <summary>
        /// Returns frame-number text, file-name text, null when there is nothing to print, or
        /// string.Empty in the paths that never assign a value.
        /// </summary>
        public string GetStringSpWord4F_FL(Piece_Info pieceXml, Print_Info printInfo, Frame_Info frameInfo, bool bLong)
        {
            string PrintContents = string.Empty;
            try
            {
                //--- ファイル名取得
                if (pieceXml.m_VInput_Media_Type.Count != 0)
                {
                    // Print kind 3 takes the edit path. It is used only when the first GUI entry
                    // has an edit switch list whose first value is 1; any other switch value
                    // leaves the result as string.Empty.
                    if (printInfo.m_FPrint_Kind == 3u)
                    {
                        // m_VGui_Info[0] throws if the GUI list is empty. The catch below then
                        // logs it and the method returns string.Empty.
                        if (frameInfo.m_VGui_Info[0].m_VEditCVPSw.Count != 0)
                        {
                            if (frameInfo.m_VGui_Info[0].m_VEditCVPSw[0] == 1)
                            {
                                if (pieceXml.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count != 0)
                                {
                                    // Both film-attribute branches delegate to the same helper,
                                    // which decides by frame codes instead.
                                    PrintContents = GetFileNameOrKomaNo4Edit(pieceXml, frameInfo, bLong, PrintContents);
                                }
                                else
                                {
                                    PrintContents = GetFileNameOrKomaNo4Edit(pieceXml, frameInfo, bLong, PrintContents);
                                }
                            }
                        }
                        else
                        {
                            PrintContents = null;
                        }
                    }
                    else
                    {
                        // For other print kinds, a film attribute on the first input media selects
                        // the frame number. Otherwise the original image file name is used, in
                        // long or 11-character form.
                        if (pieceXml.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count != 0)
                        {
                            PrintContents = SetKomaNo(frameInfo, pieceXml, bLong);
                        }
                        else
                        {
                            if (frameInfo.m_FOriginal_Image_Source.m_FFile_Name != null)
                            {
                                if (bLong)
                                {
                                    PrintContents = GetLongString(frameInfo);
                                }
                                else
                                {
                                    PrintContents = SetFileName(frameInfo.m_FOriginal_Image_Source.m_FFile_Name);
                                }
                            }
                            else
                            {
                                PrintContents = null;
                            }
                        }
                    }

                }
                else
                {
                    // With no input media type at all, nothing is printed.
                    PrintContents = null;
                }

            }
            //--- 例外処理
            catch (Exception e)
            {
                // After logging, execution falls through to return PrintContents as it was before
                // the failing call.
                m_OrderLog.LogToMemory(CTalmevexLogCommon2.LogKind.ERR, "CVP  GetStringSpWord4F_FL()");
                m_OrderLog.LogToMemory(CTalmevexLogCommon2.LogKind.SUM, e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                m_OrderLog.FileOut();
            }
            return PrintContents;
        }

        /// <summary>
        /// GetStringSpWord4F_FL 用のサブルーチン
        /// ファイル名またはコマ番号の取得
        /// </summary>
        /// <param name="pieceXml"></param>
        /// <param name="frameInfo"></param>
        /// <param name="bLong"></param>
        /// <param name="PrintContents"></param>
        /// <returns></returns>
        private string GetFileNameOrKomaNo4Edit(Piece_Info pieceXml, Frame_Info frameInfo, bool bLong, string PrintContents)
        {
            // Any frame code on the original image source selects the frame number text. Otherwise
            // the file name is used, and null is returned when there is no file name.
            if (frameInfo.m_FOriginal_Image_Source.m_VFrame_Code.Count > 0)
            {
                PrintContents = SetKomaNo(frameInfo, pieceXml, bLong);
            }
            else
            {
                if (frameInfo.m_FOriginal_Image_Source.m_FFile_Name != null)
                {
                    if (bLong)
                    {
                        PrintContents = GetLongString(frameInfo);
                    }
                    else
                    {
                        PrintContents = SetFileName(frameInfo.m_FOriginal_Image_Source.m_FFile_Name);
                    }
                }
                else
                {
                    PrintContents = null;
                }
            }
            // The incoming PrintContents is overwritten on every branch, so its passed-in value
            // never reaches the caller.
            return PrintContents;
        }
    }
}
