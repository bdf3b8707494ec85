/*
// v.2.16.1   '09/03/26     Mod.
//            ・テンプレートV2形式非対応の場合は新規作成追加に拡張子（.B32）を追加
// v.3.12.4   '09/07/28     Mod.
//            ・32ビット対応用エフェクト定義ファイルをトレースログ出力追加
//            ・テンプレートV2形式非対応処理見直し
// v.13.1-v.WSAA[017]  '11/09/07
//                          ・テンプレート情報ファイル(Key, Value)の区切り文字変更
//                          ・テンプレートSWの外字①
// v.13.2-v.WSAA[008]  '11/09/29
//                          ・Template Error (Data.2013-17)
*/


using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;

using ZENROTIX.WIN32API;
using ZENROTIX.Controller.Common;


namespace ZENROTIX.Controller.OperationScreen
{
    /// <summary>
    /// data.iniのデータクラス
    /// </summary>
    /// 
    public class dataIniInfo
    {
        /// <summary>
        /// The file path passed to every profile read and write. It is set only through InitInfo.
        /// </summary>
        private string m_iniFilePath;
        /// <summary>
        /// Counts sections created by AddKeyValue. DataClear empties m_iniData but does not reset
        /// this count.
        /// </summary>
        private uint m_nSectionAllCnt;

        // 読み込み対象のセクション・キーの配列
        private string[] m_strMasterSectionArray;
        /// <summary>
        /// LoadDataInfoFile reads only the combinations of these section and key names, so other
        /// entries in the file are never loaded.
        /// </summary>
        private string[] m_strMasterKeyArray;

        /// <summary>
        /// The in-memory copy, from section name to key to value. It is created only in InitInfo,
        /// so InitInfo must run before any method that reads or writes it.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> m_iniData;



        public dataIniInfo()
        {

        }



        ////// Public メソッド //////



        /// <summary>
        /// public ファイル情報を配列に格納する
        /// </summary>
        /// <returns>ini情報を配列に格納できたか</returns>
        public bool LoadDataInfo()
        {
            bool bResult = false;                       //戻り値
            // An empty path returns false without reading the file.
            if (m_iniFilePath == "") return bResult;

            bResult = LoadDataInfoFile();

            return bResult;                             //戻り値
        }

        /// <summary>
        /// 指定したセクション・キーの値を取得
        /// </summary>
        /// <returns>Keyに一致するもの</returns>
        public string GetDataValue(string _section, string _key)
        {
            string valStr = "";
            // A missing section or key yields an empty string, so the caller cannot tell an absent
            // key from an empty value.
            if (IsDataKey(_section, _key))
            {
                valStr = this.m_iniData[_section][_key];
            }
            return valStr;
        }


        public bool IsDataKey(string _section, string _key)
        {
            bool bChkResult = false;
            if (this.m_iniData.ContainsKey(_section) &&
                this.m_iniData[_section].ContainsKey(_key))
            {
                bChkResult = true;
            }
            return bChkResult;
        }

        public uint GetSectionCntAll()
        {
            uint sectionNum = this.m_nSectionAllCnt;
            return sectionNum;
        }


        public int GetKeyCnt(string _section)
        {
            int sectionNum = 0;
            if (m_iniData.ContainsKey(_section))
            {
                sectionNum = this.m_iniData[_section].Count;
            }
            return sectionNum;
        }


        public System.Collections.ArrayList GetSectionAll()
        {
            System.Collections.ArrayList retList = new System.Collections.ArrayList();
            foreach (string _section in m_iniData.Keys)
            {
                retList.Add(_section);
            }
            return retList;
        }


        public System.Collections.ArrayList GetKeyAll()
        {
            System.Collections.ArrayList retList = new System.Collections.ArrayList();
            // Merges keys across all sections and lists each name once, even when several sections
            // share it. IsChkData makes this a linear scan for every key.
            foreach (string _section in m_iniData.Keys)
            {
                foreach (KeyValuePair<string, string> keyValuePair in m_iniData[_section])
                {
                    if (!IsChkData((System.Collections.ArrayList)retList, keyValuePair.Key))
                    {
                        retList.Add(keyValuePair.Key);
                    }
                }
            }
            return retList;
        }


        public System.Collections.ArrayList GetKeyAll(string _section)
        {
            System.Collections.ArrayList retList = new System.Collections.ArrayList();
            // Keys within one section are already unique, so the IsChkData check here never drops
            // a key.
            if (m_iniData.ContainsKey(_section))
            {
                foreach (KeyValuePair<string, string> keyValuePair in m_iniData[_section])
                {
                    if (!IsChkData(retList, keyValuePair.Key))
                    {
                        retList.Add(keyValuePair.Key);
                    }
                }
            }
            return retList;

        }


        public void DataClear()
        {
            // Clears only the memory copy; the file on disk is not changed.
            this.m_iniData.Clear();
        }


        public void SetDataValue(string _section, string _key, string _valStr)
        {
            // Goes through AddKeyValue, so setting a key that already exists in the section throws
            // ArgumentException from Dictionary.Add instead of overwriting.
            AddKeyValue(_section, _key, _valStr);
        }


        /// <summary>
        /// file 情報をファイルに書く
        /// </summary>
        /// <returns>書く</returns>
        public bool WriteDataInfo()
        {
            bool bResult = true;
            // An empty store writes nothing and returns false. Otherwise every value is written
            // with WritePrivateProfileString and true is returned.
            if (this.m_iniData.Count <= 0) return false;

            //全てのセクション
            foreach (string _section in m_iniData.Keys)
            {
                foreach (KeyValuePair<string, string> keyValuePair in m_iniData[_section])
                {

                    SetValueToIniString(_section, keyValuePair.Key, keyValuePair.Value);

                }
            }
            return bResult;
        }



        ////// Public メソッド //////



        ////// Protected メソッド //////


        /// <summary>
        /// 情報を初期化する
        /// </summary>
        protected void InitInfo(string _path, string[] _sectionData, string[] _keyData)
        {
            //init
            this.m_iniFilePath = _path;
            // A new dictionary is created here, so any data loaded or set earlier is discarded.
            m_iniData = new Dictionary<string, Dictionary<string, string>>();
            m_nSectionAllCnt = 0;
            InitInfoArray(_sectionData, _keyData);
        }

        protected virtual void InitInfoArray(string[] _sectionData, string[] _keyData)
        {
            // Null arrays become empty ones, so the load loops run zero times. The method is
            // virtual, so a subclass can replace how the lists are stored.
            if (_sectionData == null) m_strMasterSectionArray = new string[]{};
            else m_strMasterSectionArray = _sectionData;
            if (_keyData == null) m_strMasterKeyArray = new string[] { };
            else m_strMasterKeyArray = _keyData;
        }

        /// <summary>
        /// ini情報を配列に格納する
        /// </summary>
        /// <returns>ini情報を配列に格納できたか</returns>
        protected bool LoadDataInfoFile()
        {
            bool bResult = true;
            string valStr;


            // Every master section is tried with every master key, and pairs absent from the file
            // are skipped.
            foreach (string _string in m_strMasterSectionArray)
            {
                foreach (string _keyString in m_strMasterKeyArray)
                {
                    if (GetValueFromIniString(_string, _keyString, out valStr))
                    {

		                   AddKeyValue(_string, _keyString, valStr);
                    }
                }
            }

            // Loading counts as failed when no pair was found, even if the file exists.
            if (m_iniData.Count <= 0)
            {
                bResult = false;
            }


            return bResult;
        }


        private bool IsChkData(System.Collections.ArrayList _data, string _keyword)
        {
            bool rStr = false;
            foreach (string _value in _data)
            {
                if (_value == _keyword)
                {
                    rStr = true;
                    break;
                }
            }

            return rStr;
        }



        protected void AddKeyValue(string _section, string _key, string _value)
        { 

            // Empty keys are dropped. A section is created and counted only when its first key
            // arrives.
            if (_key == "") return;

            if (!m_iniData.ContainsKey(_section))
            {
                m_iniData.Add(_section, new Dictionary<string, string>());
                m_nSectionAllCnt += 1;
            }

            m_iniData[_section].Add(_key, _value);

        }




        /// <summary>
        /// iniから指定したセクション・キーの文字列を取得する
        /// </summary>
        /// <returns>取得できたか</returns>
        protected bool GetValueFromIniString(string _section, string _key, out string _val)
        {
            bool bResult = false;
            // The marker string is passed as the default value, so getting it back means the
            // section or key is absent. A stored empty value comes back as an empty string and
            // still counts as found.
            string checkStr = "none*Value*Check";

            _val = "";

            // GetPrivateProfileString truncates values longer than 1023 characters to fit this
            // 1024-char buffer.
            StringBuilder retVal = new StringBuilder(1024);
            CTalmevexWin32API.GetPrivateProfileString(_section, _key, checkStr, retVal, (uint)retVal.Capacity, m_iniFilePath);

            if (retVal.ToString() == checkStr)
            {
                // 取得できなかった場合
                _val = "";
                bResult = false;
            }
            else
            {
                // 取得成功
                if (retVal.Length > 0)
                {
                    _val = retVal.ToString() ;
                }
                bResult = true;
            }
            return bResult;
        }


        protected void GetValueFromIniInt(string _section, string _key, out int _val)
        {
            _val = 0;
            // A missing key returns the default 0, so it looks the same as a stored 0.
            _val = (int)CTalmevexWin32API.GetPrivateProfileInt(_section, _key, 0, m_iniFilePath);
        }


        protected void SetValueToIniString(string _section, string _key, string _val)
        {
            // Writes one key straight to the file; WriteDataInfo calls this for every value it
            // holds.
            CTalmevexWin32API.WritePrivateProfileString(_section, _key, _val, m_iniFilePath);
        }


        /////// Protected Method //////
    }

}
