/*
 * Holds the shortcut definitions read from XML and launches the action behind a shortcut. The
 * settings controller clears the current screen list and then reads the file. Each screen entry
 * carries an ID, a key, a button position and one or two operation entries, and the configured
 * operation mode picks one of them. An operation entry names its module, and running it starts a
 * new thread that looks the module up in a static callback table, which must be filled before any
 * shortcut runs.
 */
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace ZENROTIX.Controller.ShortCut
{
    /// <summary>
    /// ショートカットキーコントローラ
    /// </summary>
    public class CShortCutSettingsCtrl : CXmlCtrlBase<CShortCutSettings>
    {
        static CShortCutSettingsCtrl()
        {
            CXmlCtrlBase<CShortCutSettings>.m_strPath = "..\\data\\ShortCutSettings.xml";
        }

        public override bool Read()
        {
            // Empties the list held by the current settings object before the base read, so none
            // of its old entries stay in that object.
            m_xml.ScreenList.Clear();
            return base.Read();
        }
    }

    /// <summary>
    /// ショートカットキー設定
    /// </summary>
    [XmlRoot("ShortCutSettings")]
    public class CShortCutSettings
    {
        /// <summary>
        /// ショートカット情報
        /// </summary>
        public List<CShortCutScreenInfo> ScreenList
        {
            get
            {
                return m_screenList;
            }
            set
            {
                m_screenList = value;
            }
        }
        List<CShortCutScreenInfo> m_screenList = new List<CShortCutScreenInfo>();
    }

    /// <summary>
    /// ショートカットキー情報
    /// </summary>
    [XmlRoot("CShortCutScreenInfo")]
    public class CShortCutScreenInfo
    {
        /// <summary>
        /// ユニークな１０進数
        /// </summary>
        uint m_ID;

        /// <summary>
        /// ユニークな１０進数
        /// </summary>
        public uint ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        List<CShortCutScreenOpeInfo> m_opeInfos = new List<CShortCutScreenOpeInfo>();
        /// <summary>
        /// 操作情報
        /// </summary>
        public List<CShortCutScreenOpeInfo> OpeInfos
        {
            get { return m_opeInfos; }
            set { m_opeInfos = value; }
        }


        Keys m_key;
        /// <summary>
        /// ショートカットキー
        /// </summary>
        public Keys Key
        {
            get { return m_key; }
            set { m_key = value; }
        }

        /// <summary>
        /// -1 stays as the value when the XML gives no position.
        /// </summary>
        int m_buttonPosition = -1;
        /// <summary>
        /// ボタンの位置
        /// </summary>
        public int ButtonPosition
        {
            get { return m_buttonPosition; }
            set { m_buttonPosition = value; }
        }

        /// <summary>
        /// 操作モードに応じた操作情報
        /// </summary>
        [XmlIgnore]
        public CShortCutScreenOpeInfo OpeInfo
        {
            get
            {
                // Adding here changes OpeInfos itself, so an entry read with no operation data
                // gains a default one that OpeInfos then returns as well.
                if (0 == m_opeInfos.Count)
                {
                    m_opeInfos.Add(new CShortCutScreenOpeInfo());
                }
                // Index 0 serves PRO mode (config value 0) and any entry with a single operation,
                // and every other case uses index 1. For example, mode value 1 with two entries
                // returns m_opeInfos[1].
                if (CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FDisplay_Operation.m_FIsEZOrder == (uint)eOperationMode.PRO || m_opeInfos.Count == 1)
                {
                    return m_opeInfos[0];
                }
                else
                {
                    return m_opeInfos[1];
                }
            }
        }

        [XmlIgnore]
        public string Name
        {
            // Follows the mode selection in OpeInfo, so the name can change when the operation
            // mode setting changes.
            get { return OpeInfo.Name; }
        }

        /// <summary>
        /// PRO is 0 and EZ is 1, and only PRO is compared against the config value.
        /// </summary>
        private enum eOperationMode
        {
            PRO,
            EZ
        };
    }

    /// <summary>
    /// ショートカットキー操作情報
    /// </summary>
    [XmlRoot("CShortCutScreenOpeInfo")]
    public class CShortCutScreenOpeInfo
    {
        /// <summary>
        /// Default message ID kept when the XML has no NameID element.
        /// </summary>
        int m_nameID = 7531;

        /// <summary>
        /// メッセージID
        /// </summary>
        public int NameID
        {
            get
            {
                return m_nameID;
            }
            set
            {
                m_nameID = value;
                // The cached name is refreshed whenever the ID changes, including when XML
                // deserialization assigns it through this setter.
                m_strName = CMessageMan.getMessage(m_nameID);
            }
        }

        /// <summary>
        /// オプション
        /// </summary>
        string m_strOption = string.Empty;
        public string Option
        {
            get { return m_strOption; }
            set { m_strOption = value; }
        }

        public delegate bool LPFNRunShortCut(CShortCutScreenOpeInfo screenOpeInfo, bool bRunByKey);
        /// <summary>
        /// モジュールタイプ
        /// </summary>
        public enum eModuleType
        {
            NONE,
            MAIN,
            SETTING,
            QSS,
            IJ,
        }
        eModuleType m_module;
        public eModuleType Module
        {
            get { return m_module; }
            set { m_module = value; }
        }
        public enum ePasswordLevel
        {
            NOT_SPECIFIED = 0x80,
            USER = 0x81,
            OWNER = 0x82,
            /// <summary>First level that needs a password (the owner's).</summary>
            LEVEL2 = OWNER,
            SERVICEMAN = 0x84,
            FACTORY = 0x86,
            DEVELOPER = 0x88,
            VIEWER = 0xfe,
        }
        /// <summary>
        /// Without a PasswordLevel element the entry keeps NOT_SPECIFIED.
        /// </summary>
        ePasswordLevel m_passwordLevel = ePasswordLevel.NOT_SPECIFIED;
        /// <summary>
        /// パスワードレベル（必要な権限）
        /// </summary>
        public ePasswordLevel PasswordLevel
        {
            get { return m_passwordLevel; }
            set { m_passwordLevel = value; }
        }

        /// <summary>
        /// 表示名
        /// </summary>
        string m_strName = string.Empty;

        /// <summary>
        /// 表示用
        /// </summary>
        [XmlIgnore]
        public string Name
        {
            get
            {
                // Looked up again on every read rather than relying on the value cached by the
                // NameID setter.
                m_strName = CMessageMan.getMessage(m_nameID);
                return m_strName;
            }
        }

        // 画面名とコールバック紐づけ
        static Dictionary<eModuleType, LPFNRunShortCut> m_funcDictionary = new Dictionary<eModuleType, LPFNRunShortCut>();
        /// <summary>
        /// モジュールごとの起動処理
        /// </summary>
        [XmlIgnore]
        public static Dictionary<eModuleType, LPFNRunShortCut> FuncDictionary
        {
            // Static, so one table is shared by every operation entry. Keys are module types, and
            // they must be registered before RunShortCut is called.
            get
            {
                return m_funcDictionary;
            }
        }

        #region 公開メソッド

        /// <summary>
        /// ショートカット起動
        /// </summary>
        /// <param name="bRunByKey">起動経路がKeyの場合true</param>
        /// <returns>実処理を呼び出せたか</returns>
        public bool RunShortCut(bool bRunByKey)
        {
            // Stored in an instance field because ThreadStart takes no arguments, and ThreadProc
            // reads it on the new thread.
            m_bRunByKey = bRunByKey;
            try
            {
                System.Threading.Thread drawThread = new System.Threading.Thread(new System.Threading.ThreadStart(ThreadProc));
                drawThread.Start();
                // True means only that the thread started, not that the module callback succeeded,
                // since ThreadProc discards the callback's result.
                return true;
            }
            catch (Exception e)
            {
                CCommonLog.opeLog.LogToMemory(ZENROTIX.COMMON.LOG.CTalmevexLogCommon2.eLogLevel.ERROR, string.Format("Exception : {0} : {1}", e.Message, e.GetType().ToString()));
                CCommonLog.putLogStackTrace(CCommonLog.opeLog, e.StackTrace);
            }
            return false;
        }

        bool m_bRunByKey = false;
        /// <summary>
        /// モジュールの起動処理を呼び出す
        /// </summary>
        public void ThreadProc()
        {
            // Needs a registered callback for m_module, since the Dictionary indexer throws
            // KeyNotFoundException for a missing key. The entry itself and the key flag are passed
            // on.
            m_funcDictionary[m_module](this, m_bRunByKey);
        }
        #endregion
    }
}
