/*
 * Exposes the remote photobook settings to the rest of the program through static properties
 * backed by one shared RemotePJPSetting instance. That instance stays null until UpdateMode runs,
 * either directly or through the first IsRemotePJPMode call, and until then each getter returns a
 * built-in fallback instead of reading the settings file. The credential and proxy getters build
 * new NetworkCredential or WebProxy objects on each read from the stored strings, choosing between
 * the forms with and without a domain by whether a domain was given. The HTTP version slot is the
 * only value written back through this class, and UpdateMode discards it along with everything
 * else when it replaces the instance.
 */
using System;
using System.Net;

namespace ZENROTIX.Controller.Common
{
    /// <summary>
    /// リモートフォトブック設定
    /// </summary>
    public class RemotePJP
    {
        /// <summary>リモートフォトブック設定</summary>
        private static RemotePJPSetting m_Settings;

        /// <summary>稼動フラグ</summary>
        private static bool Valid { get { return m_Settings != null && m_Settings.Valid; } }

        /// <summary>Webサーバクライアント固有のID</summary>
        public static string ClientID
        {
            get
            {
                // With no settings loaded, a new GUID is made on every read, so two reads before
                // UpdateMode return different IDs; once loaded, the ID comes from the file and
                // stays the same.
                if (m_Settings != null)
                    return m_Settings.ClientID;
                return Guid.NewGuid().ToString();
            }
        }
        /// <summary>ビットマップデータ を Jpeg画像に変換して送信</summary>
        public static bool BmpToJpeg { get { return m_Settings == null || m_Settings.BmpToJpeg; } }
        /// <summary>Jpegの圧縮率</summary>
        public static int JpegQuality
        {
            get
            {
                if (m_Settings != null)
                    return m_Settings.JpegQuality;
                // The fallback of 100 applies only while nothing is loaded; once loaded, the value
                // comes from the file, whose own default for a missing key is also 100.
                return 100;
            }
        }

        /// <summary>
        /// 画像データ取得時にフォトブックのレイアウト情報も取得する。
        /// falseにする場合はサーバ側プロジェクトコードの変更も必要となる。
        /// </summary>
        public static bool GetProfileData { get { return m_Settings == null || m_Settings.GetProfileData; } }

        /// <summary>WebサーバのURL</summary>
        public static string ServerUri
        {
            get
            {
                if (m_Settings != null)
                    return m_Settings.ServerUri;
                // An empty URI is the fallback; RemotePJPSequre does not go through this getter
                // and returns false on its own when nothing is loaded.
                return String.Empty;
            }
        }
        /// <summary>受発注サーバの資格情報</summary>
        public static RemotePJPSetting.t_Credential SeverCredential
        {
            get
            {
                if (m_Settings != null)
                    return m_Settings.SeverCredential;
                // The struct fallback fills each field with empty text rather than leaving it
                // null.
                RemotePJPSetting.t_Credential tNoSetData;
                tNoSetData.strUserName = String.Empty;
                tNoSetData.strPassword = String.Empty;
                tNoSetData.strDomain = String.Empty;
                return tNoSetData;
            }
        }
        /// <summary>受発注サーバの資格情報の登録有無</summary>
        public static bool UseServerCredential
        {
            get
            {
                // An empty user name switches server credentials off entirely, whatever the
                // password and domain hold.
                return !String.IsNullOrEmpty(SeverCredential.strUserName);
            }
        }
        /// <summary>受発注サーバの資格情報</summary>
        public static NetworkCredential SeverNetCredential
        {
            get
            {
                if (UseServerCredential)
                {
                    // A non-empty domain gives the three-argument credential; otherwise only the
                    // user name and password are passed.
                    if (!String.IsNullOrEmpty(SeverCredential.strDomain))
                        return new NetworkCredential(SeverCredential.strUserName, SeverCredential.strPassword, SeverCredential.strDomain);
                    else
                        return new NetworkCredential(SeverCredential.strUserName, SeverCredential.strPassword);
                }
                // null tells callers that no credentials are configured.
                return null;
            }
        }
        /// <summary>受発注サーバの資格情報(Basic情報生成)</summary>
        public static NetworkCredential SeverBasicCredential
        {
            get
            {
                if (UseServerCredential)
                {
                    // Built without the domain even when one is set, so this differs from
                    // SeverNetCredential only when a domain exists.
                    return new NetworkCredential(SeverCredential.strUserName, SeverCredential.strPassword);
                }
                return null;
            }
        }
        /// <summary>受発注サーバの資格情報(NTLM情報生成)</summary>
        public static NetworkCredential SeverNTLMCredential
        {
            get
            {
                // Unlike SeverNetCredential, this returns null when no domain is set, even if a
                // user name exists.
                if (SeverCredentialIsNTLM)
                {
                    return new NetworkCredential(SeverCredential.strUserName, SeverCredential.strPassword, SeverCredential.strDomain);
                }
                return null;
            }
        }
        /// <summary>受発注サーバの資格情報のBasic情報取得</summary>
        public static bool SeverCredentialIsBasic
        {
            get
            {
                // Basic and NTLM are split on the domain alone: with a user name set, exactly one
                // of SeverCredentialIsBasic and SeverCredentialIsNTLM is true, and with no user
                // name both are false.
                return UseServerCredential && String.IsNullOrEmpty(SeverCredential.strDomain);
            }
        }
        /// <summary>受発注サーバの資格情報のNTLM情報取得</summary>
        public static bool SeverCredentialIsNTLM
        {
            get
            {
                return UseServerCredential && !String.IsNullOrEmpty(SeverCredential.strDomain);
            }
        }
        /// <summary>接続に失敗したときのリトライ回数</summary>
        public static int ServerRetryCount
        {
            get
            {
                if (m_Settings != null)
                    return m_Settings.ServerRetryCount;
                // With nothing loaded no retries are reported, whereas a loaded file that lacks
                // the key gives 5.
                return 0;
            }
        }
        /// <summary>接続に失敗したときのリトライ回数毎の待ち時間</summary>
        public static int ServerRetryWait
        {
            get
            {
                if (m_Settings != null)
                    return m_Settings.ServerRetryWait;
                return 0;
            }
        }
        /// <summary>Proxyサーバ経由での通信利用</summary>
        public static bool UseProxy
        {
            get
            {
                if (m_Settings != null)
                {
                    // The OS proxy setting wins over a configured URI, in the same order Proxy
                    // uses below; with neither, or with nothing loaded, no proxy is used.
                    if (UseDefaultWebProxy) return true;
                    if (!String.IsNullOrEmpty(m_Settings.ProxyUri))
                        return true;
                }
                return false;
            }
        }
        /// <summary>Proxyサーバのアドレス</summary>
        public static string ProxyUri
        {
            get
            {
                if (m_Settings != null)
                    return m_Settings.ProxyUri;
                return String.Empty;
            }
        }
        /// <summary>Proxyサーバの資格情報</summary>
        public static RemotePJPSetting.t_Credential ProxyCredential
        {
            get
            {
                if (m_Settings != null)
                    return m_Settings.ProxyCredential;
                RemotePJPSetting.t_Credential tNoSetData;
                tNoSetData.strUserName = String.Empty;
                tNoSetData.strPassword = String.Empty;
                tNoSetData.strDomain = String.Empty;
                return tNoSetData;
            }
        }
        /// <summary>Proxyの通信情報</summary>
        public static IWebProxy Proxy
        {
            get
            {
                if (m_Settings != null)
                {
                    if (UseDefaultWebProxy)
                    {
                        // Returns the process-wide default proxy from WebRequest instead of
                        // building one, so ProxyUri and the proxy credential fields are ignored in
                        // this case.
                        return WebRequest.DefaultWebProxy;
                    }
                    if (!String.IsNullOrEmpty(m_Settings.ProxyUri))
                    {
                        // A new WebProxy is built on each read; its Credentials is null when no
                        // proxy user name is set.
                        WebProxy WebProxyData = new WebProxy(m_Settings.ProxyUri);
                        WebProxyData.Credentials = ProxyNetCredential;
                        return WebProxyData;
                    }
                }
                return null;
            }
        }
        /// <summary>Proxyの資格情報の登録有無</summary>
        public static bool UseProxyCredential
        {
            get
            {
                return !String.IsNullOrEmpty(ProxyCredential.strUserName);
            }
        }
        /// <summary>Proxyサーバの資格情報(NetworkCredential生成)</summary>
        public static NetworkCredential ProxyNetCredential
        {
            get
            {
                // Same domain rule as SeverNetCredential, applied to the ProxyServer values.
                if (UseProxyCredential)
                {
                    if (!String.IsNullOrEmpty(ProxyCredential.strDomain))
                        return new NetworkCredential(ProxyCredential.strUserName, ProxyCredential.strPassword, ProxyCredential.strDomain);
                    else
                        return new NetworkCredential(ProxyCredential.strUserName, ProxyCredential.strPassword);
                }
                return null;
            }
        }
        /// <summary>Proxyサーバの資格情報(Basic情報生成)</summary>
        public static NetworkCredential ProxyBasicCredential
        {
            get
            {
                if (UseProxyCredential)
                {
                    return new NetworkCredential(ProxyCredential.strUserName, ProxyCredential.strPassword);
                }
                return null;
            }
        }
        /// <summary>Proxyサーバの資格情報(NTLM情報生成)</summary>
        public static NetworkCredential ProxyNTLMCredential
        {
            get
            {
                // Returns null when the proxy has no domain, even if a user name exists.
                if (ProxyCredentialIsNTLM)
                {
                    return new NetworkCredential(ProxyCredential.strUserName, ProxyCredential.strPassword, ProxyCredential.strDomain);
                }
                return null;
            }
        }
        /// <summary>Proxyサーバの資格情報のBasic情報取得</summary>
        public static bool ProxyCredentialIsBasic
        {
            get
            {
                // Same split as for the order server: a domain means NTLM, no domain means Basic,
                // and both are false without a user name.
                return UseProxyCredential && String.IsNullOrEmpty(ProxyCredential.strDomain);
            }
        }
        /// <summary>Proxyサーバの資格情報のNTLM情報取得</summary>
        public static bool ProxyCredentialIsNTLM
        {
            get
            {
                return UseProxyCredential && !String.IsNullOrEmpty(ProxyCredential.strDomain);
            }
        }
        /// <summary>Proxyサーバの設定情報でIE情報を利用するか否か</summary>
        public static bool UseDefaultWebProxy
        {
            get
            {
                // False while nothing is loaded, so UseProxy and Proxy then report no proxy.
                return m_Settings != null && m_Settings.ProxyUseOSInfo;
            }
        }
        /// <summary>HTTPバージョン設定済みか否か</summary>
        public static bool IsAllreadySetHttpVersion
        {
            get
            {
                // True only if a caller has stored a version through SetHttpVersion since the
                // settings were last loaded, because a new RemotePJPSetting starts with none.
                if ( m_Settings != null && null != m_Settings.HttpVersion )
                    return true;
                return false;
            }
        }
        /// <summary>確保したHTTP通信使用版情報</summary>
        public static Version SetHttpVersion
        {
            set
            {
                // The value is dropped when nothing is loaded, so IsAllreadySetHttpVersion stays
                // false until UpdateMode has run and the value is set again.
                if (m_Settings != null)
                    m_Settings.HttpVersion = value;
            }
        }
        /// <summary>確保したHTTPバージョン情報がVersion1.0か否か</summary>
        public static bool IsHttpVersion_1_0
        {
            get
            {
                // Here HttpVersion is the System.Net class, not the settings property, and Version
                // equality compares the numbers, so any Version of 1.0 matches.
                if (m_Settings != null && m_Settings.HttpVersion == HttpVersion.Version10)
                    return true;
                return false;
            }
        }
        /// <summary>PJPサーバに対して、暗号化通信するかどうか</summary>
        public static bool RemotePJPSequre
        {
            get
            {
                if (m_Settings != null)
                {
                    String strURI = m_Settings.ServerUri;
                    int iNo = strURI.IndexOf("https://");
                    if ( 0 <= iNo )
                        return true;
                }
                return false;
            }
        }
        /// <summary>画像ストレージサーバに対して、暗号化通信するかどうか</summary>
        public static bool StrageSequre { get { return m_Settings != null && m_Settings.StrageSequre; } }
        /// <summary>画像ストレージサーバの通信タイムアウト値</summary>
        public static int StrageRequestTimeout { get {
            // The file stores seconds and callers get milliseconds: Timeout=30 yields 30000, and
            // the fallback 1200000 equals the file default of 1200 seconds.
            if (m_Settings != null)
                return m_Settings.StrageRequestTimeout * 1000;
            return 1200000;
        }
        }
        /// <summary>画像ストレージサーバのリトライ回数</summary>
        public static int StrageRetryCount
        {
            get
            {
                if (m_Settings != null)
                    return m_Settings.StrageRetryCount;
                return 0;
            }
        }
        /// <summary>画像ストレージサーバのリトライ回数毎の待ち時間</summary>
        public static int StrageRetryWait
        {
            get
            {
                if (m_Settings != null)
                    return m_Settings.StrageRetryWait;
                return 0;
            }
        }
        /// <summary>
        /// リモートフォトブックの Web モードかどうか
        /// </summary>
        /// <returns>リモートフォトブック Web モード</returns>
        public static bool IsRemotePJPMode()
        {
            // Loads the settings file on first use only; later calls reuse that instance until
            // UpdateMode is called again.
            if (null == m_Settings)
            {
                UpdateMode();
            }
            // Both must hold: RunningMode.IsEZSMMode must return true and the file must set Valid
            // to 1.
            if (RunningMode.IsEZSMMode() && Valid)
                return true;
            return false;
        }
        /// <summary>
        /// リモートフォトブック Web モードを更新する
        /// </summary>
        public static void UpdateMode()
        {
            // Creating the instance reads the whole file again, so edits to the file take effect
            // here, and any HTTP version stored earlier is lost.
            m_Settings = new RemotePJPSetting();
        }
    }
}
