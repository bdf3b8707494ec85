/*
 * Converts a V1 template info file into the V2 layout. ConvertTmpV1toV2 reads every V1 section and
 * key pair and maps the few it recognises to V2 names through AnalizeV1Data, collecting them as
 * Data records. MakeV2Dictionary then writes the full V2 key set into the V2 object, and a
 * collected value replaces the default of the same section and key. AnalizeV1Data and
 * MakeV2Dictionary both index the static frame-section array that MakeFrameDataSecArray builds, so
 * it must run first; ConvertTmpV1toV2 calls it itself. The V2 file is written only through
 * WriteDataInfo at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZENROTIX.Controller.Common;


namespace ZENROTIX.Controller.OperationScreen
{
    public class ConvertIniFile
    {
        // V1ファイルのセクション
        private const string SECTION_ERR_INFO = "ERR_INFO";
        private const string SECTION_TMP_DSP_INF = "TMP_DSP_INF";
        private const string SECTION_C_TMP = "TMP_C_INF";
        private const string SECTION_P_TMP = "TMP_P_INF";
        private const string SECTION_H_TMP = "TMP_H_INF";
        private const string SECTION_TMP_B32_INF = "TMP_B32_INF";
        // V1ファイルのKEY
        private const string KEY_SET_TIME = "SetTime";
        private const string KEY_THUMNAIL_NAME = "ThumNailName";
        private const string KEY_PSD_FILE_NAME = "PsdFileName";
        private const string KEY_INPUT_STR = "InputStr";
        private const string KEY_SIZE_CHK = "SizeChk";
        private const string KEY_PSD_NAME = "PsdName";
        private const string KEY_ICON_NAME = "IconName";
        private const string KEY_STR_FRAME = "StrFrame";
        private const string KEY_INP_STR = "InpStr";
        private const string KEY_INFO_NAME = "InfoName";
        // B32ファイル名
        private const string KEY_C_TMP_B32_NAME = "C_TMPB32Name";
        private const string KEY_P_TMP_B32_NAME = "P_TMPB32Name";
        private const string KEY_H_TMP_B32_NAME = "H_TMPB32Name";
        // V2ファイルのセクション
        private const string SECTION_MASTER = "MASTER";
        /// <summary>
        /// Prefix for the frame sections. MakeFrameDataSecArray appends a two-digit frame number
        /// and a two-digit group number, for example FRAME_DATA_0100.
        /// </summary>
        private const string SECTION_FRAME_DATA_ = "FRAME_DATA_";
        // V2ファイルのKEY
        private const string KEY_USE_SIZE_FRAME = "USE_SIZE_FRAME";
        /// <summary>
        /// Prefixes for the master keys; the arrays below append A, C, P or H from eType, for
        /// example SELECT_FRAME_A.
        /// </summary>
        private const string KEY_SELECT_FRAME = "SELECT_FRAME_";
        private const string KEY_SELECT_BTN_IMG = "SELECT_BTN_IMG_";
        private const string KEY_FILE_NAME = "_FILE_NAME";
        private const string KEY_USERS_COMMENT_ = "USERS_COMMENT_";
        private const string KEY_USING_STR_FILE = "USING_STR_FILE";
        private const string KEY_FRAME_UPDATE_TIME = "FRAMEUPDATETIME";
        private const string KEY_UPDATE = "_UPDATE";

        /// <summary>
        /// For分のループのMax値
        /// </summary>
        private const int LOOP1 = 2;

        /// <summary>
        /// For分のループのMax値
        /// </summary>
        private const int LOOP2 = 5;

        /// <summary>
        /// マスター情報で使用するセクション数
        /// </summary>
        private const int MASTER_SEC_NUM = 1;

        /// <summary>
        /// V2ファイルのフレームデータのセクション
        /// </summary>
        /// 
        private static string[] m_strFrameDataSecArray;
        /// <summary>
        /// 選択テンプレートキーの配列
        /// </summary>
        private static string[] m_strSelectFrameKeyArray = new string[]
        { 
            KEY_SELECT_FRAME + eType.A.ToString(),
            KEY_SELECT_FRAME + eType.C.ToString(),
            KEY_SELECT_FRAME + eType.P.ToString(),
            KEY_SELECT_FRAME + eType.H.ToString()
        };
        /// <summary>
        /// 選択ボタンキー情報配列
        /// </summary>
        private static string[] m_strSelectBtnKeyArray = new string[]
        {
            KEY_SELECT_BTN_IMG + eType.A.ToString(),
            KEY_SELECT_BTN_IMG + eType.C.ToString(),
            KEY_SELECT_BTN_IMG + eType.P.ToString(),
            KEY_SELECT_BTN_IMG + eType.H.ToString()
        };
        /// <summary>
        /// 選択テンプレートキーのデフォ値の配列
        /// </summary>
        private static string[] m_strSelectFrameValue = new string[]
        {
            "0100",
            "0000",
            "0000",
            "0000"
        };
        /// <summary>
        /// ファイル名キー文字列の配列
        /// </summary>
        private static string[] m_strFileNameKeyArray = new string[]
        {
            eKind.B32_.ToString() + KEY_FILE_NAME,
            eKind.ICON.ToString() + KEY_FILE_NAME,
            eKind.STR_.ToString() + KEY_FILE_NAME 	
        };
        /// <summary>
        /// 更新フラグキー文字列の配列
        /// </summary>
        private static string[] m_strUpdateKeyArray = new string[]
        {
            eKind.B32_.ToString() + KEY_UPDATE,
            eKind.ICON.ToString() + KEY_UPDATE,
            eKind.STR_.ToString() + KEY_UPDATE
        };
        /// <summary>
        /// V2テンプレートダイアログの情報
        /// </summary>
        public class TemplateV2Data
        {
            /// <summary>
            /// Converted records in the order they were found. SetDataValue uses the first record
            /// whose section and key match.
            /// </summary>
            public List<Data> V2Data;

            public TemplateV2Data()
            {
                V2Data = new List<Data>();
            }
        }
        /// <summary>
        /// テンプレートV2ダイアログのデータの情報
        /// </summary>
        public class Data
        {
            public string Section;
            public string Key;
            public string Value;

            public Data()
            {
                Section = string.Empty;
                Key = string.Empty;
                Value = string.Empty;
            }
            public Data(string section, string key, string value)
            {
                Section = section;
                Key = key;
                Value = value;
            }
        }
        /// <summary>
        /// テンプレートの種類
        /// </summary>
        private enum eType
        {
            /// <summary>
            /// The order A, C, P, H sets the order of the select-frame and select-button key
            /// arrays. COUNT is not part of either array.
            /// </summary>
            A, C, P, H,
            COUNT
        }
        /// <summary>
        /// ファイルの種類
        /// </summary>
        private enum eKind
        {
            /// <summary>
            /// The order fixes index 0 of the file-name keys as "B32__FILE_NAME", which
            /// AnalizeV1Data uses for C_TMPB32Name.
            /// </summary>
            B32_, ICON, STR_,
            COUNT
        }
        public ConvertIniFile()
        {
        }

        /// <summary>
        /// V1のデータからV2のデータを解析して保存する
        /// </summary>
        /// <param name="strV1Path"></param>
        /// <param name="strV2Path"></param>
        /// <returns></returns>
        public bool ConvertTmpV1toV2(string strV1Path, string strV2Path)
        {
            // A missing V1 file is logged and reported as false before either template object is
            // created.
            if(!System.IO.File.Exists(strV1Path))
            {
                CCommonLog.opeLog.LogToMemory(eLogKind.ErrorInfo, string.Format("[CAU TYPE2           ] V1 ファイルパスが存在しません  パス : {0}", strV1Path));
                return false;
            }
            // テンプレートV1のファイルを開く
            templateInfoV1 tmpInfoV1 = new templateInfoV1(strV1Path, true);
            // テンプレートV2のファイルを開く
            templateInfoV2 tmpInfoV2 = new templateInfoV2(strV2Path);
            // フレームデータのセクション名の配列を作成
            if (!MakeFrameDataSecArray())
            {
                // If the frame section names cannot be built, nothing is converted or written.
                return false;
            }
            TemplateV2Data tmpV2Data = new TemplateV2Data();

            // テンプレートV1のセクションを取得
            ArrayList secArray = tmpInfoV1.GetSectionAll();
            // テンプレートV1のキーを取得
            ArrayList keyArray = tmpInfoV1.GetKeyAll();


            // セクションとキーの全組み合わせでループ
            for (int i = 0; i < secArray.Count; i++)
            {
                // GetKeyAll merges keys from every section, so each section is tried against every
                // key, and IsDataKey drops the pairs that section lacks.
                for (int j = 0; j < keyArray.Count; j++)
                {
                    string section = secArray[i].ToString();
                    string key = keyArray[j].ToString();

                    // セクションにキーが存在する場合のみ処理する
                    if (tmpInfoV1.IsDataKey(section, key))
                    {
                        string val = tmpInfoV1.GetDataValue(section, key);

                        string strV2SecName;
                        string strV2KeyName;
                        // A recognised pair keeps its V1 value under the mapped V2 section and
                        // key.
                        if (AnalizeV1Data(tmpInfoV1, section, key, out strV2SecName, out strV2KeyName))
                        {
                            Data data = new Data(strV2SecName, strV2KeyName, val);
                            tmpV2Data.V2Data.Add(data);
                        }
                        else
                        {
                            // PsdFileName has no mapping in AnalizeV1Data, but it becomes the
                            // first frame's user comment without folder or extension; for example,
                            // dir/sample.psd gives sample.
                            if (SECTION_TMP_DSP_INF == section && KEY_PSD_FILE_NAME == key)
                            {
                                if (0 < m_strFrameDataSecArray.Length)
                                {
                                    // ユーザーコメントはV1には無いのでPSDファイル名をそのままユーザーコメントに使う
                                    string strUserComment = System.IO.Path.GetFileNameWithoutExtension(val);
                                    Data data = new Data(m_strFrameDataSecArray[0], KEY_USERS_COMMENT_, strUserComment);
                                    tmpV2Data.V2Data.Add(data);
                                }
                            }
                        }

                    }
                    else
                    {
                        continue;
                    }

                }
                    
            }

            // Writes every V2 key, so the V2 file gets defaults for all keys, not only for the
            // converted ones.
            MakeV2Dictionary(tmpInfoV2, tmpV2Data);

            // tmpInfoV2にデータが入ってきているのでそれを保存する
            tmpInfoV2.WriteDataInfo();

            // The result of WriteDataInfo does not change this return value.
            return true;
        }
        /// <summary>
        /// V1の情報をV2に変換して取得する
        /// </summary>
        /// <param name="tmpInfo"></param>
        /// <param name="secName"></param>
        /// <param name="keyName"></param>
        /// <param name="strV2SecName"></param>
        /// <param name="strV2KeyName"></param>
        /// <returns></returns>
        public bool AnalizeV1Data(templateInfoV1 tmpInfo, string secName, string keyName, out string strV2SecName, out string strV2KeyName)
        {
            // Both outputs start empty, and an empty name means no mapping, so any path that does
            // not set both ends in false.
            strV2SecName = string.Empty;
            strV2KeyName = string.Empty;

            // Only three V1 pairs map. ERR_INFO/SetTime goes to the first frame's update time,
            // TMP_DSP_INF/ThumNailName goes to the A button image key in MASTER, and
            // TMP_B32_INF/C_TMPB32Name goes to the first frame's B32 file-name key.
            switch (secName)
            {
                case SECTION_ERR_INFO:
                    if (KEY_SET_TIME == keyName)
                    {
                        // Index 0 is FRAME_DATA_0100 once MakeFrameDataSecArray has run.
                        strV2SecName = m_strFrameDataSecArray[0];
                        strV2KeyName = KEY_FRAME_UPDATE_TIME;
                    }
                    break;
                case SECTION_TMP_DSP_INF:
                    if (KEY_THUMNAIL_NAME == keyName)
                    {
                        strV2SecName = SECTION_MASTER;
                        strV2KeyName = m_strSelectBtnKeyArray[0];
                    }
                    break;
                case SECTION_TMP_B32_INF:
                    if (KEY_C_TMP_B32_NAME == keyName)
                    {
                        strV2SecName = m_strFrameDataSecArray[0];
                        strV2KeyName = m_strFileNameKeyArray[0];
                    }
                    break;
                // These sections are known but have no mapped keys, so they return false through
                // the empty-name check rather than through the default branch.
                case SECTION_C_TMP:
                    break;
                case SECTION_P_TMP:
                    break;
                case SECTION_H_TMP:
                    break;
                default:
                        // 対象外のセクション
                        return false;
            }

            if (string.Empty == strV2SecName || string.Empty == strV2KeyName)
            {
                // 変換先が決まらなかった
                return false;
            }
            return true;
        }
        /// <summary>
        /// フレームの情報を作成
        /// </summary>
        /// <returns></returns>
        public bool MakeFrameDataSecArray()
        {
            bool boResult = true;

            try
            {
                // フレームデータセクション名文字列配列
                List<string> strFrameDataSec_B = new List<string>();
                // The outer i is the group from 00 to 02 and the inner j is the frame from 01 to
                // 05. This gives 15 names in the order FRAME_DATA_0100, FRAME_DATA_0200 up to
                // FRAME_DATA_0500, then FRAME_DATA_0101, and so on.
                for (int i = 0; i < 3; i++)
                {
                    for (int j = 1; j < 6; j++)
                    {
                        strFrameDataSec_B.Add(SECTION_FRAME_DATA_ + j.ToString("d2") + i.ToString("d2"));
                    }
                }

                // The static array is replaced on each call and is shared by every instance of the
                // class.
                m_strFrameDataSecArray = new string[strFrameDataSec_B.Count];

                for (int i = 0; i < strFrameDataSec_B.Count; i++)
                {
                    m_strFrameDataSecArray[i] = strFrameDataSec_B[i];
                }

            }
            catch (Exception ex)
            {
                CCommonLog.opeLog.LogToMemory(eLogKind.ExceptionLog, "MakeFrameDataSecArray()  EXCPTION");
                CCommonLog.opeLog.LogToMemory(eLogKind.ExceptionLog, string.Format("MESSAGE : {0}", ex.Message));
                CCommonLog.opeLog.LogToMemory(eLogKind.ExceptionLog, string.Format("TRACE : {0}", ex.StackTrace));

                // On failure the array may keep its previous contents or stay null.
                boResult = false;
            }

            return boResult;
        }
        /// <summary>
        /// V2の情報を作成する
        /// </summary>
        /// <param name="tmpInfoV2">変換後のV2情報</param>
        /// <param name="tmpV2Data">変換対象のデータ</param>
        /// <returns>常にtrue</returns>
        public bool MakeV2Dictionary(templateInfoV2 tmpInfoV2, TemplateV2Data tmpV2Data)
        {
            // 全てのフレームの選択状態とデフォルトのフレーム表示値を決める

            // マスターセクションのキーをセット
            SetDataValue(tmpInfoV2, SECTION_MASTER, KEY_USE_SIZE_FRAME, "0", tmpV2Data);
            // Master defaults mark A as selected with "0100" and C, P and H as "0000", with every
            // button image empty. A converted ThumNailName replaces the empty A button value.
            SetDataValue(tmpInfoV2, SECTION_MASTER, m_strSelectFrameKeyArray[0], "0100", tmpV2Data);
            SetDataValue(tmpInfoV2, SECTION_MASTER, m_strSelectBtnKeyArray[0], string.Empty, tmpV2Data);
            // Starts at 1 because index 0 was written above with its own default.
            for (int i = 1; i < m_strSelectFrameKeyArray.Length; i++)
            {
                SetDataValue(tmpInfoV2, SECTION_MASTER, m_strSelectFrameKeyArray[i], "0000", tmpV2Data);
                SetDataValue(tmpInfoV2, SECTION_MASTER, m_strSelectBtnKeyArray[i], string.Empty, tmpV2Data);
            }

            //各フレーム分のSectionに選択状態、セットした文字列、使用する画像のフラグを持たせる
            for (int i = 0; i < m_strFrameDataSecArray.Length; i++)
            {
                //ファイル名セット
                for (int j = 0; j < m_strFileNameKeyArray.Length; j++)
                {
                    // Each of the 15 frame sections gets ten keys: three file names, the user
                    // comment, the string-file flag, the update time and three update flags.
                    // Converted values exist only for the first frame section.
                    SetDataValue(tmpInfoV2, m_strFrameDataSecArray[i], m_strFileNameKeyArray[j], string.Empty, tmpV2Data);
                }

                SetDataValue(tmpInfoV2, m_strFrameDataSecArray[i], KEY_USERS_COMMENT_, string.Empty, tmpV2Data);
                SetDataValue(tmpInfoV2, m_strFrameDataSecArray[i], KEY_USING_STR_FILE, "0", tmpV2Data);
                SetDataValue(tmpInfoV2, m_strFrameDataSecArray[i], KEY_FRAME_UPDATE_TIME, string.Empty, tmpV2Data);

                // 画像の更新フラグ
                for (int j = 0; j < m_strUpdateKeyArray.Length; j++)
                {
                    SetDataValue(tmpInfoV2, m_strFrameDataSecArray[i], m_strUpdateKeyArray[j], "0", tmpV2Data);
                }
            }

            // Always true; the result of each write is not inspected.
            return true;
        }
        /// <summary>
        /// 変換データに値があればその値を、なければ指定値をV2情報にセットする
        /// </summary>
        /// <param name="tmpInfoV2"></param>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="tmpV2Data"></param>
        public void SetDataValue(templateInfoV2 tmpInfoV2, string section, string key, string value, TemplateV2Data tmpV2Data)
        {
            // A linear search for the first record with the same section and key. Example: if the
            // records hold FRAME_DATA_0100/USERS_COMMENT_ = "sample", that value is written
            // instead of the empty default.
            for (int i = 0; i < tmpV2Data.V2Data.Count; i++)
            {

                if (tmpV2Data.V2Data[i].Section == section && tmpV2Data.V2Data[i].Key == key)
                {
                    value = tmpV2Data.V2Data[i].Value;
                    break;
                }
            }

            // ここで設定
            tmpInfoV2.SetDataValue(section, key, value);
        }
    }
}
