/*
 * Looks up display names and storage counts for numbered data entries kept in two INI files: a
 * default file and an extended file. Both paths must be set, through the constructor or the
 * setters, before any lookup. Data numbers 1 to 100 are read from the default file, and every
 * other number, including 0, is read from the extended file. A name lookup reads an ID and a
 * literal string from that number's section and uses the string first, falling back to
 * message-table text for the ID. Counts come from a fixed section in each file.
 */
using System;
using System.Text;
using ZENROTIX.WIN32API;
using ZENROTIX.Controller.Common;
namespace ZENROTIX.Controller.OperationScreen
{
    /// <summary>
    /// 包装共通情報を保持、管理する共通クラスです。
    /// 共通情報には、各仕様の種別を含みます。
    /// </summary>
    public class packageBaseInfo
    {
        /// <summary>
        /// Path of the INI file read for data numbers 1 through 100.
        /// </summary>
        private String m_strDefFilePath;
        /// <summary>
        /// Path of the INI file read for every data number outside 1 through 100.
        /// </summary>
        private String m_strExFilePath;
        /// <summary>
        /// Leaves both paths empty, so SetDefDataPath and SetExDataPath must be called before
        /// lookups can reach a real file.
        /// </summary>
        public packageBaseInfo()
        {
            m_strDefFilePath = "";
            m_strExFilePath = "";
        }
        public packageBaseInfo(String _defPath, String _exPath)
        {
            SetDefDataPath(_defPath);
            SetExDataPath(_exPath);
        }
        /// <summary>
        /// データ設定ファイル（デフォルト）へのフルパスを設定します。
        /// </summary>
        /// <param name="_path">フルパス</param>
        public void SetDefDataPath(String _path)
        {
            m_strDefFilePath = _path;
        }
        /// <summary>
        /// 拡張データ設定ファイルへのフルパスを設定します。
        /// </summary>
        /// <param name="_path">フルパス</param>
        public void SetExDataPath(String _path)
        {
            m_strExFilePath = _path;
        }
        /// <summary>
        /// 指定されたデータ番号の表示名称を返します。
        /// 第1範囲（1～100）の場合は、SetDefDataPath()で指定されたファイルが対象となります。
        /// それ以外の場合は、SetExDataPath()で指定されたファイルが対象となります。
        /// </summary>
        /// <param name="_dataNo">データ番号</param>
        /// <returns>表示名称（見つからなかった場合は空文字を返します。）</returns>
        public String GetDataAreaName(UInt32 _dataNo)
        {
            String strDisplayName = "";
            String strFilePath;

            // For example, 100 goes to the default file, while 101 and 0 go to the extended file.
            if ((0 < _dataNo) && (_dataNo <= 100))
            {
                strFilePath = m_strDefFilePath;
            }
            else
            {
                strFilePath = m_strExFilePath;
            }

            // The number is not shifted for the extended file, so entry 101 is looked up as
            // section FORMAT_INFO101 there, not renumbered from 1.
            strDisplayName = GetDataAreaNameFile(_dataNo, strFilePath);
            return strDisplayName;
        }
        /// <summary>
        /// 全保存可能数を返します。
        /// </summary>
        /// <returns>全保存可能数</returns>
        public UInt32 GetAllDataCnt()
        {
            UInt32 uDataCnt = 0;
            UInt32 uDefAreaDataCnt = GetDataCount(m_strDefFilePath);
            UInt32 uExAreaDataCnt = GetDataCount(m_strExFilePath);
            // Sum of the FORMAT_NUM values in both files; a file without that key adds 0 because
            // the lookup's default is 0.
            uDataCnt = uDefAreaDataCnt + uExAreaDataCnt;

            return uDataCnt;
        }
        /// <summary>
        /// デフォルトの包装情報の保存可能数を返します。
        /// </summary>
        /// <returns>保存可能数</returns>
        public UInt32 GetDefDataCnt()
        {
            UInt32 uDataCnt = 0;
            uDataCnt = GetDataCount(m_strDefFilePath);
            return uDataCnt;
        }
        /// <summary>
        /// 拡張の包装情報の保存可能数を返します。
        /// </summary>
        /// <returns>保存可能数</returns>
        public UInt32 GetExDataCnt()
        {
            UInt32 uDataCnt = 0;
            uDataCnt = GetDataCount(m_strExFilePath);
            return uDataCnt;
        }

        /// <summary>
        /// 指定された包装情報ファイルから指定されたデータ番号の表示名称を返します。
        /// </summary>
        /// <param name="_dataNo">データ番号</param>
        /// <param name="_iniPath">包装情報ファイルのフルパス</param>
        private String GetDataAreaNameFile(UInt32 _dataNo, String _iniPath)
        {
            String strDisplayName = "";

            if (_iniPath.Length < 0)
            {
                return strDisplayName;
            }
            
            // Both keys are read on every call, even though the ID is only used when the name
            // string is empty.
            int strType = GetNameID(_dataNo, _iniPath);
            string strName = GetNameStr(_dataNo, _iniPath);

            // A nonempty NAME_STR always wins over NAME_STR_ID; when neither key is present the ID
            // is 0 and the empty string is returned.
            if (strType > 0 && strName == string.Empty)
            {
                //表示用文字列がIDの場合
                strDisplayName = CMessageMan.getMessage(strType);
            }
            else
            {
                //表示用文字列が文字列の場合
                strDisplayName = strName;
            }

            return strDisplayName;
        }

        /// <summary>
        /// 指定された包装情報ファイルから指定されたデータ番号の名称ID文字列を返します。
        /// </summary>
        /// <param name="_dataNo">データ番号</param>
        /// <param name="_iniPath">包装情報ファイルのフルパス</param>
        private int GetNameID(UInt32 _dataNo, String _iniPath)
        {
            int iStrVal = 0;
            String strSectionName = "";
            String strKeyName = "NAME_STR_ID";

            // The section name is FORMAT_INFO followed by the decimal data number, e.g.
            // FORMAT_INFO7 for data number 7.
            strSectionName = String.Format("FORMAT_INFO{0}", _dataNo);

            // GetPrivateProfileInt returns the given default 0 when the section or key is absent,
            // so 0 means no message ID.
            iStrVal = (int)CTalmevexWin32API.GetPrivateProfileInt(strSectionName, strKeyName, 0, _iniPath);
           
            return iStrVal;
        }

        /// <summary>
        /// 指定された包装情報ファイルから指定されたデータ番号の名称日本語文字列を返します。
        /// </summary>
        /// <param name="_dataNo">データ番号</param>
        /// <param name="_iniPath">包装情報ファイルのフルパス</param>
        private String GetNameStr(UInt32 _dataNo, String _iniPath)
        {
            String strJPStr = "";
            String strSectionName = "";
            String strKeyName = "NAME_STR";

            strSectionName = String.Format("FORMAT_INFO{0}", _dataNo);

            // A buffer of 1024 characters; GetPrivateProfileString cuts off any longer value to
            // fit the capacity passed with it.
            System.Text.StringBuilder sb = new System.Text.StringBuilder(1024);

            CTalmevexWin32API.GetPrivateProfileString(strSectionName, strKeyName, "", sb, (uint)sb.Capacity, _iniPath);

            // An empty buffer means the key was missing or blank, since an empty default is passed
            // to the lookup.
            if (sb.Length > 0)
            {
                strJPStr = sb.ToString();
            }
            return strJPStr;
        }

        private UInt32 GetDataCount(String _iniPath)
        {
            const String SEC_NAME = "PACKAGE_INFO";
            const String KEY_NAME = "FORMAT_NUM";
            UInt32 dataCnt = 0;

            if (_iniPath.Length < 0)
            {
                return dataCnt;
            }

            // The count is FORMAT_NUM under PACKAGE_INFO, or 0 if the file lacks that key.
            dataCnt = CTalmevexWin32API.GetPrivateProfileInt(SEC_NAME, KEY_NAME, 0, _iniPath);

            return dataCnt;
        }
    }
}
