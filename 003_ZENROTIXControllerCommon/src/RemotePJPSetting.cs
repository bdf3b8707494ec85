/*
 * Loads the remote photobook configuration from an INI file in the settings folder and holds it as
 * read-only values, apart from the HTTP version slot. The constructor first assigns defaults, then
 * calls ReadSetting, which reads the RemotePJP, PJPServer, ProxyServer and StrageServer sections
 * key by key. Each of those reads supplies its own default for a missing key. ReadSetting also
 * creates a client ID and writes it back when the file has none, and it records the effective
 * proxy choice in the image log. RemotePJP wraps one instance of this class and adds fallbacks for
 * when none has been created.
 */
using System.Net;
using System;
using ZENROTIX.WIN32API;
using System.Text;

namespace ZENROTIX.Controller.Common
{
    /// <summary>
    /// リモートフォトブック設定ファイルのクラス
    /// </summary>
    public class RemotePJPSetting
    {
        #region 固定値定義

        /// <summary>
        /// リモートフォトブックセクション名
        /// </summary>
        private static readonly string SEC_REMOTEPJP = "RemotePJP";
        /// <summary>
        /// リモートフォトブックの稼動確認
        /// </summary>
        private static readonly string KEY_VALID = "Valid";
        /// <summary>
        /// リモートフォトブックCIDソフト固有IDKEY名
        /// </summary>
        private static readonly string KEY_CLIENTID = "ClientID";
        /// <summary>
        /// ビットマップデータをしてJPEG画像に変換して送信KEY名
        /// </summary>
        private static readonly string KEY_BMPTOJPEG = "BmpToJpeg";
        /// <summary>
        /// JPEG画像の圧縮率 (0 を最大圧縮 100 を非圧縮)
        /// </summary>
        private static readonly string KEY_JPEGQUALIRY = "JPEGQuality";
        /// <summary>
        /// プロファイル情報取得のKEY情報
        /// </summary>
        private static readonly string KEY_GETPROFILEDATA = "GetProfileData";
        /// <summary>
        /// PJP受発注状態取得サーバのセクション名
        /// </summary>
        private static readonly string SEC_PJPSERVER = "PJPServer";
        /// <summary>
        /// Proxyサーバセクション名
        /// </summary>
        private static readonly string SEC_PROXYSERVER = "ProxyServer";
        /// <summary>
        /// サーバのアドレスKEY名
        /// </summary>
        private static readonly string KEY_URI = "URI";
        /// <summary>
        /// ログインユーザ名KEY名
        /// </summary>
        private static readonly string KEY_USERNAME = "UserName";
        /// <summary>
        /// ログインパスワードKEY名
        /// </summary>
        private static readonly string KEY_PASSWORD = "Password";
        /// <summary>
        /// ログインドメインKEY名
        /// </summary>
        private static readonly string KEY_DOMAIN = "Domain";
        /// <summary>
        /// Proxyサーバの設定情報でIE情報を利用するかを表すKEY名
        /// </summary>
        private static readonly string KEY_USEOSINFO = "UseOSInfo";
        /// <summary>
        /// 画像ストレージサーバのセクション名
        /// </summary>
        private static readonly string SEC_STRAGESERVER = "StrageServer";
        /// <summary>
        /// SSLを使うか否かのKEY名
        /// </summary>
        private static readonly string KEY_SECURE = "Secure";
        /// <summary>
        /// タイムアウト秒数KEY名
        /// </summary>
        private static readonly string KEY_TIMEOUT = "Timeout";
        /// <summary>
        /// リトライ回数KEY名
        /// </summary>
        private static readonly string KEY_RETRYCOUNT = "RetryCount";
        /// <summary>
        /// リトライ待ち時間KEY名
        /// </summary>
        private static readonly string KEY_RETRYWAIT = "RetryWait";

        #endregion

        #region 変数

        /// <summary>
        /// パス名の最大=260の定義を使用するための定義
        /// </summary>
        private const int MAX_PATH = 260;
        /// <summary>稼動フラグ</summary>
        private bool m_bValid;
        /// <summary>サーバ固有ID</summary>
        private string m_strCliendID;
        /// <summary>ビットマップデータをしてJPEG画像変換フラグ</summary>
        private bool m_bBmpToJpeg;
        /// <summary>JPEG画像の圧縮率</summary>
        private int m_iJPegQuality;
        /// <summary>プロファイル情報取得フラグ</summary>
        private bool m_bGetProfileData;
        /// <summary>サーバのアドレス</summary>
        private string m_strServerUri;
        /// <summary>受発注サーバの資格情報</summary>
        private t_Credential m_tSeverCredential;
        /// <summary>接続に失敗したときのリトライ回数</summary>
        private int m_nServerRetryCount;
        /// <summary>接続に失敗したときのリトライ回数毎の待ち時間</summary>
        private int m_nServerRetryWait;
        /// <summary>Proxyサーバのアドレス</summary>
        private string m_strProxyUri;
        /// <summary>Proxyサーバの資格情報</summary>
        private t_Credential m_tProxyCredential;
        /// <summary>Proxyサーバの設定情報でIE情報を利用するか</summary>
        private bool m_bProxyUseOSInfo;
        /// <summary>通信に使用するHTTPのバージョン情報</summary>
        private Version m_verHttpVersion;
        /// <summary>画像ストレージサーバに対して、暗号化通信するかどうか</summary>
        private bool m_bStrageSequre;
        /// <summary>画像ストレージサーバの通信タイムアウト値</summary>
        private int m_iStrageRequestTimeout;
        /// <summary>画像ストレージサーバのリトライ回数</summary>
        private int m_nStrageRetryCount;
        /// <summary>画像ストレージサーバのリトライ回数毎の待ち時間</summary>
        private int m_nStrageRetryWait;

        #endregion

        #region アクセサ
        /// <summary>稼動フラグ</summary>
        public bool Valid { get { return m_bValid; } }
        /// <summary>サーバ固有ID</summary>
        public string ClientID { get { return m_strCliendID; } }
        /// <summary>ビットマップデータをしてJPEG画像変換フラグ</summary>
        public bool BmpToJpeg { get { return m_bBmpToJpeg; } }
        /// <summary>JPEG画像の圧縮率</summary>
        public int JpegQuality { get { return m_iJPegQuality; } }
        /// <summary>プロファイル情報取得フラグ</summary>
        public bool GetProfileData { get { return m_bGetProfileData; } }
        /// <summary>サーバのアドレス</summary>
        public string ServerUri { get { return m_strServerUri; } }
        /// <summary>受発注サーバの資格情報</summary>
        public t_Credential SeverCredential { get { return m_tSeverCredential; } }
        /// <summary>接続に失敗したときのリトライ回数</summary>
        public int ServerRetryCount { get { return m_nServerRetryCount; } }
        /// <summary>接続に失敗したときのリトライ回数毎の待ち時間</summary>
        public int ServerRetryWait { get { return m_nServerRetryWait; } }
        /// <summary>Proxyサーバのアドレス</summary>
        public string ProxyUri { get { return m_strProxyUri; } }
        /// <summary>Proxyサーバの資格情報</summary>
        public t_Credential ProxyCredential { get { return m_tProxyCredential; } }
        /// <summary>Proxyサーバの設定情報でIE情報を利用するか</summary>
        public bool ProxyUseOSInfo { get { return m_bProxyUseOSInfo; } }
        /// <summary>データ送信時に使用するHTTP通信バージョン</summary>
        public Version HttpVersion { get { return m_verHttpVersion; } set { m_verHttpVersion = value; } }
        /// <summary>画像ストレージサーバに対して、暗号化通信するかどうか</summary>
        public bool StrageSequre { get { return m_bStrageSequre; } }
        /// <summary>画像ストレージサーバの通信タイムアウト値</summary>
        public int StrageRequestTimeout { get { return m_iStrageRequestTimeout; } }
        /// <summary>画像ストレージサーバのリトライ回数</summary>
        public int StrageRetryCount { get { return m_nStrageRetryCount; } }
        /// <summary>画像ストレージサーバのリトライ回数毎の待ち時間</summary>
        public int StrageRetryWait { get { return m_nStrageRetryWait; } }
        #endregion

        /// <summary>
        /// 初期化
        /// </summary>
        public RemotePJPSetting()
        {
            // Every field set here is assigned again by ReadSetting, so after construction the
            // file value or ReadSetting's own default applies; for example, the quality of 80 here
            // becomes 100 when the key is missing.
            m_bValid            = false;
            m_strCliendID       = String.Empty;
            m_iJPegQuality      = 80;
            m_strServerUri      = String.Empty;
            m_tSeverCredential.strUserName  = String.Empty;
            m_tSeverCredential.strPassword  = String.Empty;
            m_tSeverCredential.strDomain    = String.Empty;
            m_strProxyUri = String.Empty;
            m_tProxyCredential.strUserName  = String.Empty;
            m_tProxyCredential.strPassword  = String.Empty;
            m_tProxyCredential.strDomain    = String.Empty;
            m_bProxyUseOSInfo   = false;
            m_bStrageSequre     = false;
            m_iStrageRequestTimeout = 1200;
            m_nServerRetryCount = 5;
            m_nServerRetryWait  = 5;
            m_nStrageRetryCount = 5;
            m_nStrageRetryWait  = 5;
            // ReadSetting runs last so that file values replace the defaults above; it may also
            // write a client ID into the file.
            ReadSetting();
        }

        /// <summary>
        /// 設定情報を読み出す
        /// </summary>
        public void ReadSetting()
        {
            // Both branches at the end overwrite this before it is logged. Flags in this method
            // are true only when their key reads exactly 1, so Valid=2 counts as off, while
            // BmpToJpeg and GetProfileData count as on when their key is missing, since their
            // default is 1.
            string strBufferLog = String.Empty;     //ログ確認用

            //設定情報格納用
            String strFilePath = CRegAcc.getSettingsPath() + @"\EZ_RemotePJP.ini";
            //稼動フラグ
            m_bValid = ((1 == CTalmevexWin32API.GetPrivateProfileInt(SEC_REMOTEPJP, KEY_VALID, 0, strFilePath)) ? true : false);
            //サーバ固有ID
            StringBuilder sbClientID = new StringBuilder(MAX_PATH);
            // The buffer holds MAX_PATH characters, which bounds how long a value can be read;
            // every string key below uses the same size.
            CTalmevexWin32API.GetPrivateProfileString(SEC_REMOTEPJP, KEY_CLIENTID, String.Empty, sbClientID, (uint)sbClientID.Capacity, strFilePath);
            m_strCliendID = sbClientID.ToString();
            // An empty result means the key is missing or blank, and either case leads to a new
            // ID.
            if(String.IsNullOrEmpty(m_strCliendID))
            {//未読込の場合は作成して書き込み
                System.Guid guid = System.Guid.NewGuid();
                // The upper-case D format gives 36 characters of hex digits and hyphens in the
                // pattern XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX.
                m_strCliendID = guid.ToString("D").ToUpper();
                // Writing the ID back keeps it stable, because the next ReadSetting, in this run
                // or a later one, finds it and skips this branch.
                CTalmevexWin32API.WritePrivateProfileString(SEC_REMOTEPJP, KEY_CLIENTID, m_strCliendID, strFilePath);
            }
            //JPEG画像変換フラグ
            m_bBmpToJpeg = ((1 == CTalmevexWin32API.GetPrivateProfileInt(SEC_REMOTEPJP, KEY_BMPTOJPEG, 1, strFilePath)) ? true : false);
            //JPEG画像圧縮率
            m_iJPegQuality = (int)CTalmevexWin32API.GetPrivateProfileInt(SEC_REMOTEPJP, KEY_JPEGQUALIRY, 100, strFilePath);
            //プロファイル情報取得フラグ
            m_bGetProfileData = ((1 == CTalmevexWin32API.GetPrivateProfileInt(SEC_REMOTEPJP, KEY_GETPROFILEDATA, 1, strFilePath)) ? true : false);

            //PJPサーバアドレス
            StringBuilder sbServerURI = new StringBuilder(MAX_PATH);
            // The PJPServer section supplies the server address, credentials and retry settings;
            // retry count and wait default to 5 when missing.
            CTalmevexWin32API.GetPrivateProfileString(SEC_PJPSERVER, KEY_URI, String.Empty, sbServerURI, (uint)sbServerURI.Capacity, strFilePath);
            m_strServerUri = sbServerURI.ToString();
            //PJP資格情報（ユーザ名）
            StringBuilder sbSeverUserName = new StringBuilder(MAX_PATH);
            // RemotePJP treats an empty user name as meaning no credentials at all, whatever the
            // password and domain hold.
            CTalmevexWin32API.GetPrivateProfileString(SEC_PJPSERVER, KEY_USERNAME, String.Empty, sbSeverUserName, (uint)sbSeverUserName.Capacity, strFilePath);
            m_tSeverCredential.strUserName = sbSeverUserName.ToString();
            //PJP資格情報（パスワード）
            StringBuilder sbSeverPassword = new StringBuilder(MAX_PATH);
            CTalmevexWin32API.GetPrivateProfileString(SEC_PJPSERVER, KEY_PASSWORD, String.Empty, sbSeverPassword, (uint)sbSeverPassword.Capacity, strFilePath);
            m_tSeverCredential.strPassword = sbSeverPassword.ToString();
            //PJP資格情報（ドメイン）
            StringBuilder sbSeverDomain = new StringBuilder(MAX_PATH);
            CTalmevexWin32API.GetPrivateProfileString(SEC_PJPSERVER, KEY_DOMAIN, String.Empty, sbSeverDomain, (uint)sbSeverDomain.Capacity, strFilePath);
            // An empty domain here makes RemotePJP choose Basic credentials, a non-empty one NTLM.
            m_tSeverCredential.strDomain = sbSeverDomain.ToString();
            //リトライ回数
            m_nServerRetryCount = (int)CTalmevexWin32API.GetPrivateProfileInt(SEC_PJPSERVER, KEY_RETRYCOUNT, 5, strFilePath);
            //リトライ待ち時間
            m_nServerRetryWait = (int)CTalmevexWin32API.GetPrivateProfileInt(SEC_PJPSERVER, KEY_RETRYWAIT, 5, strFilePath);

            //Proxyサーバアドレス
            StringBuilder sbProxyURI = new StringBuilder(MAX_PATH);
            // The ProxyServer section uses the same key names as PJPServer, so URI, UserName,
            // Password and Domain are told apart only by section.
            CTalmevexWin32API.GetPrivateProfileString(SEC_PROXYSERVER, KEY_URI, String.Empty, sbProxyURI, (uint)sbProxyURI.Capacity, strFilePath);
            // An empty URI with UseOSInfo off means no proxy at all, since RemotePJP.UseProxy and
            // Proxy test just these two values.
            m_strProxyUri = sbProxyURI.ToString();
            //Proxy資格情報（ユーザ名）
            StringBuilder sbProxyUserName = new StringBuilder(MAX_PATH);
            CTalmevexWin32API.GetPrivateProfileString(SEC_PROXYSERVER, KEY_USERNAME, String.Empty, sbProxyUserName, (uint)sbProxyUserName.Capacity, strFilePath);
            m_tProxyCredential.strUserName = sbProxyUserName.ToString();
            //Proxy資格情報（パスワード）
            StringBuilder sbProxyPassword = new StringBuilder(MAX_PATH);
            CTalmevexWin32API.GetPrivateProfileString(SEC_PROXYSERVER, KEY_PASSWORD, String.Empty, sbProxyPassword, (uint)sbProxyPassword.Capacity, strFilePath);
            m_tProxyCredential.strPassword = sbProxyPassword.ToString();
            //Proxy資格情報（ドメイン）
            StringBuilder sbProxyDomain = new StringBuilder(MAX_PATH);
            CTalmevexWin32API.GetPrivateProfileString(SEC_PROXYSERVER, KEY_DOMAIN, String.Empty, sbProxyDomain, (uint)sbProxyDomain.Capacity, strFilePath);
            // After the proxy domain come the StrageServer keys: Secure defaults to off, Timeout
            // is in seconds with a default of 1200, and retry count and wait default to 5.
            m_tProxyCredential.strDomain = sbProxyDomain.ToString();
            //IE情報利用フラグ
            m_bProxyUseOSInfo = ((1 == CTalmevexWin32API.GetPrivateProfileInt(SEC_PROXYSERVER, KEY_USEOSINFO, 0, strFilePath)) ? true : false);

            //暗号化通信フラグ
            m_bStrageSequre = ((1 == CTalmevexWin32API.GetPrivateProfileInt(SEC_STRAGESERVER, KEY_SECURE, 0, strFilePath)) ? true : false);
            //タイムアウト間隔（秒）
            m_iStrageRequestTimeout = (int)CTalmevexWin32API.GetPrivateProfileInt(SEC_STRAGESERVER, KEY_TIMEOUT, 1200, strFilePath);
            //リトライ回数
            m_nStrageRetryCount = (int)CTalmevexWin32API.GetPrivateProfileInt(SEC_STRAGESERVER, KEY_RETRYCOUNT, 5, strFilePath);
            //リトライ待ち時間
            m_nStrageRetryWait = (int)CTalmevexWin32API.GetPrivateProfileInt(SEC_STRAGESERVER, KEY_RETRYWAIT, 5, strFilePath);

            //ログ用にProxyの状態を設定
            if (m_bProxyUseOSInfo)
            {//IE情報を利用
                // With the OS setting on, the proxy URI is not looked at, just as RemotePJP.Proxy
                // then returns the system default proxy.
                strBufferLog = String.Format("ブラウザに設定された情報の利用");
            }
            else
            {//IE情報を利用しない場合は、ファイルに指定されたURIの存在のみ確認
                // Only whether a URI is present decides the text; its format is not checked here.
                strBufferLog = (!String.IsNullOrEmpty(m_strProxyUri)) ? String.Format("設定ファイル利用") : String.Format("利用しない");
            }
            // The logged text records the same choice RemotePJP.UseProxy makes; no credential
            // values are included.
            CCommonLog.outimagelog.LogToMemory(3, "■Proxy利用設定：" + strBufferLog);
        }

        /// <summary>
        /// 資格情報構造体
        /// </summary>
        public struct t_Credential
        {
            /// <summary>資格情報：ユーザ名</summary>
            public string strUserName;
            /// <summary>資格情報：パスワード</summary>
            public string strPassword;
            /// <summary>資格情報：ドメイン</summary>
            public string strDomain;
        }
    }
}
