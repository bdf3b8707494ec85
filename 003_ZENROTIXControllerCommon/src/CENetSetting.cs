/*
 * Reads one bit flag from a client settings INI file, whose folder comes from CRegAcc, and
 * publishes it through the static Info4 property. Creating an instance performs the read, so each
 * construction rereads the file and overwrites the one flag shared by all users of the class. If
 * the folder path is empty or the file is missing, only a log line is written and Info4 keeps its
 * previous value, which is false at start.
 */
using System;


using System.IO;

using ZENROTIX.COMMON.LOG;
using ZENROTIX.WIN32API ;
using ZENROTIX.Controller.Common;

namespace ZENROTIX.Controller.Common
{
    public class CENetSetting
    {
        /* 一般設定ファイル名	*/
        private static readonly string ClientSetting = @"\ClientSetting.inf";

        /* 一般設定ファイルのInformation出力設定用セクション名						*/
        private static readonly string SEC_OUTPUT       = "Output";

        /* セクション SEC_OUTPUT の中のキー名記載設定値								*/
        private static readonly string KEY_VALUE        = "Value";

        private static Boolean      m_Info4             = false;
        public  static Boolean Info4
        {
            set { m_Info4 = value; }
            get { return m_Info4; }
        }


        public CENetSetting()
        {
            // EZiSのInfomation4ファイルの出力を取得
            GetOutputInfoSetting();
        }


        /// <summary>
        /// EZiSのInfomation4ファイルの出力を取得
        /// </summary>
        private void GetOutputInfoSetting()
        {
            String strPath = CRegAcc.getENetSettingDir();
            if (strPath == String.Empty)
            {
                CCommonLog.ctrCommonLog.LogToMemory(LogData.eLogLevel.TIS_FUNC_FLOW, @"[EZiS_Click] Info4判定用フォルダパス取得できず");
            }
            else
            {
                // ClientSetting begins with a backslash, so the folder from CRegAcc is joined
                // correctly only when it has no trailing one.
                strPath = strPath + ClientSetting;

                if (File.Exists(strPath))
                {
                    // A missing section or key returns the default 0, which leaves the flag off.
                    uint uiValue = CTalmevexWin32API.GetPrivateProfileInt(SEC_OUTPUT, KEY_VALUE, 0, strPath);
                    getSettingInfo4(uiValue);

                    if (m_Info4)
                    {
                        CCommonLog.ctrCommonLog.LogToMemory(LogData.eLogLevel.TIS_FUNC_FLOW, @"[EZiS_Click]EZiS Click対応動作ON(Infomation4ファイルの出力あり)");
                    }
                }
                else
                {
                    string strMsg = string.Format("[EZiS_Click] Info4判定用ファイル存在せず({0})", strPath);
                    CCommonLog.ctrCommonLog.LogToMemory(LogData.eLogLevel.TIS_FUNC_FLOW, strMsg); 
                }
            }
        }


        /// <summary>
        /// Infomation4設定値の確認
        /// </summary>
        private void getSettingInfo4(uint _value)
        {
            // Tests bit value 8 of the setting. For example, Value=12 sets Info4 true because 12 &
            // 8 = 8, while Value=7 clears it because 7 & 8 = 0.
            uint uiValue = 8;
            if ((_value & uiValue) == uiValue) 
            {
                m_Info4 = true;
            }
            else
            {
                m_Info4 = false;
            }
        }


    }
}
