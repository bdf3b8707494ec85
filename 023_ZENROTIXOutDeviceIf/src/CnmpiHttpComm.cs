/*
 * Sends an HTTP request with an optional XML body and keeps the response in an instance field so
 * that a later call can read it. SendHttpRequest builds a fresh request on each attempt. After a
 * 407 proxy challenge it resends once, with credentials chosen from the Proxy-Authenticate header.
 * In remote mode with an output device set, it also retries other failures after a wait that polls
 * the device for a job abort. GetHttpResponse reads the stored response as UTF-8 text and then
 * closes it, while GetHttpResponseForProfile hands out the raw response stream and leaves the
 * response stored. Callers must call SendHttpRequest before either reader, and logged headers have
 * their credential values masked.
 */
using System;
using System.Net;
using System.IO;
using System.Text;
using System.Net.Security;

using System.Xml.Serialization;
using ZENROTIX.Controller.Common;

namespace ZENROTIX.OutDeviceIf
{
    /// <summary>
    /// HTTP通信を行います。
    /// </summary>
    public class CnmpiHttpComm : OutDeviceIf
    {
        // ContentType
        private const string CONTENT_TYPE = "text/xml";

        // 接続グループ名,.NET FrameworkのみConnectionGroup名を設定
        public const string CONNECTION_GROUP_NAME = "RemotePJP Connection";

        // リトライ回数
        private static uint HTTP_RETRYCOUNT = 1;
        // リトライ監視Sleep値[ms]
        public static int HTTP_RETRYWAITSLEEP = 200;

        // WebResponseオブジェクト
        private System.Net.HttpWebResponse m_HttpResponse = null;

        /// <summary>
        /// The lock is static, so every instance guards its own device field through one shared
        /// object; RetryWaitWebRequest takes the same lock while it polls for an abort.
        /// </summary>
        private static object m_lockOutDevice = new object();
        /// 出力デバイスオブジェクト（XLスキャン入力待ち文句用）
        public OutDevice4EZSM OutDevice
        {
            get
            {
                OutDevice4EZSM pDevice;
                // The reference is copied under the lock, so callers get the value as it was at
                // one moment even while another thread replaces it.
                lock (m_lockOutDevice)
                {
                    pDevice = m_OutDevice4EZSM;
                }
                return pDevice;
            }
            set
            {
                lock (m_lockOutDevice)
                {
                    m_OutDevice4EZSM = value;
                }
            }
        }
        /// <summary>
        /// Null means no device, which turns off the non-proxy retries in SendHttpRequest and makes
        /// RetryWaitWebRequest return false at once.
        /// </summary>
        private OutDevice4EZSM m_OutDevice4EZSM = null;
        /// ジョブ番号
        public uint JobID
        {
            get { return m_nJobID; }
            set { m_nJobID = value; }
        }
        /// <summary>
        /// Passed to IsAbortJob during retry waits so that an abort of this job can end the wait.
        /// </summary>
        private uint m_nJobID = 0;

        /// <summary>
        /// POST送信を行います。
        /// </summary>
        /// <param name="strUrl">送信先</param>
        /// <param name="Buffer">送信電文ストリーム</param>
        /// <returns>送信成否</returns>
        public bool SendHttpRequest(string strUrl, byte[] Buffer, string strMethod)
        {
            string strLog = String.Empty;
            string strDispMessage = String.Empty;
            // Drives the do-while loop; each catch block resets it to false before deciding
            // whether this attempt earns another one.
            bool bRetry = false;
            // Counts only proxy-authentication resends and is compared with HTTP_RETRYCOUNT (1),
            // so a 407 gets one resend with credentials; it also appears in the per-attempt log
            // line.
            long nRetryCurentCount = 0;
            System.Net.HttpStatusCode nowHttpCode = System.Net.HttpStatusCode.OK;

            // 認証
            WEBAUTH_TYPE authType = (WEBAUTH_TYPE)(-1);
            // Counts the general (non-407) retries against RemotePJP.ServerRetryCount; authType,
            // declared above, uses -1 to mean that no proxy scheme has been learned yet.
            int nRetryCurentCountProxyAuth = 0;

            // 送信成否
            bool sendrequestOK = false;

            do
            {
                System.Net.HttpWebRequest request = null;
                // Cleared on every pass so that a failed attempt never leaves a response from an
                // earlier attempt for the readers to pick up.
                m_HttpResponse = null;
                try
                {
                    if (string.IsNullOrEmpty(strUrl))
                    {
                        CCommonLog.outimagelog.LogToMemory(CCommonLog.LOGTYPE_ERROR,
                            "CnmpiHttpComm: SendHttpRequest() - URL is Empty");
                        // Returns without any retry; the finally block still runs, but request is
                        // null, so it skips the connection-group close.
                        return false;
                    }

                    //--------------------
                    // HTTP_Request Create
                    //--------------------
                    strDispMessage = String.Format("---HttpRequest() - [{0}][{1}]  NowRetry:{2}---", strMethod, strUrl, nRetryCurentCount);
                    CCommonLog.outimagelog.LogToMemory(CCommonLog.LOGTYPE_FULL, strDispMessage);

                    // body情報
                    if (Buffer != null)
                    {
                        string strBody = ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLMem2String(Buffer);
                        CCommonLog.outimagelog.LogToMemory(CCommonLog.LOGTYPE_FULL, "  BODY : [" + strBody + "]");
                    }

                    // 通信先URI、メソッド設定
                    request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(strUrl);
                    request.Method = strMethod;
                    // ContentType設定
                    request.ContentType = CONTENT_TYPE;
                    // KeepAraveはfalse
                    request.KeepAlive = false;
                    // In remote mode the configured proxy is used, and proxy credentials are
                    // attached only from the second attempt onward, once a 407 or a learned scheme
                    // calls for them.
                    if (RemotePJP.IsRemotePJPMode())
                    {
                        request.Proxy = RemotePJP.Proxy;
                        // 認証タイプ設定
                        if (nRetryCurentCount > 0)
                        {
                            // Example: the first attempt gets 407 with "Proxy-Authenticate: NTLM",
                            // so authType becomes NTLM and the count becomes 1, and this pass
                            // attaches the NTLM credential. Because authType is never reset, later
                            // general retries keep sending it.
                            if (nowHttpCode == HttpStatusCode.ProxyAuthenticationRequired ||
                                (WEBAUTH_TYPE)(-1) != authType) // 認証タイプ設定済みか確認
                            {
                                if (request.Proxy != null)
                                {
                                    request.Proxy.Credentials = ConfigureAuthenticationProxy(authType, RemotePJP.ProxyUri);
                                }
                            }
                        }

                        if (RemotePJP.UseServerCredential)
                        {
                            string authInfo = String.Format("{0}:{1}", RemotePJP.SeverNetCredential.UserName,
                                RemotePJP.SeverNetCredential.Password);
                            // The server credential is sent up front on every attempt as a Basic
                            // header, encoded with the system default code page rather than UTF-8.
                            authInfo = "Basic " + Convert.ToBase64String(Encoding.Default.GetBytes(authInfo));
                            request.Headers["Authorization"] = authInfo;
                        }
                    }
                    // POSTの場合、本文を書き込む
                    if (strMethod.Equals("POST"))
                    {
                        // Expect100Continue is turned off on the ServicePoint for this endpoint,
                        // and that object is shared by later requests to it. When a proxy is used,
                        // the lookup goes through the proxy so that the ServicePoint actually in
                        // use is the one changed.
                        if (RemotePJP.IsHttpVersion_1_0)
                        {
                            // Proxy接続とは限らない
                            if (RemotePJP.UseProxy)
                            {
                                System.Net.ServicePointManager.FindServicePoint(new Uri(strUrl), request.Proxy).Expect100Continue = false;
                            }
                            else
                            {
                                System.Net.ServicePointManager.FindServicePoint(new Uri(strUrl)).Expect100Continue = false;
                            }
                            CCommonLog.outimagelog.LogToMemory(CCommonLog.LOGTYPE_FULL, "HttpRequest() - 接続先HTTPVersion1.0の為Expect100Continueをfalseに設定");
                        }
                        // For POST the buffer is required, because its length is read here;
                        // ContentLength has to be set before GetRequestStream opens the body
                        // stream.
                        request.ContentLength = Buffer.Length;
                        using (Stream _stream = request.GetRequestStream())
                        {
                            _stream.Write(Buffer, 0, Buffer.Length);
                            _stream.Flush();
                            _stream.Close();
                        }
                    }

                    // 接続グループ名設定
                    request.ConnectionGroupName = CONNECTION_GROUP_NAME;

                    //--------------------
                    // HTTP_Request Send
                    //--------------------
                    CCommonLog.outimagelog.LogToMemory(CCommonLog.LOGTYPE_FULL, "Send Data...");
                    // Request headers are dumped with authorization values masked by
                    // GetDumpHeaders.
                    strLog = GetDumpHeaders(request.Headers);
                    CCommonLog.outimagelog.LogToMemory(CCommonLog.LOGTYPE_FULL, strLog);

                    //----------------------
                    // HTTP_Request Response
                    //----------------------
                    m_HttpResponse = (System.Net.HttpWebResponse)request.GetResponse();
                    bRetry = false;
                    CCommonLog.outimagelog.LogToMemory(CCommonLog.LOGTYPE_FULL, "Recive Data...");
                    strLog = GetDumpHeaders(m_HttpResponse.Headers);
                    CCommonLog.outimagelog.LogToMemory(CCommonLog.LOGTYPE_FULL, strLog);
                    sendrequestOK = true;
                }
                catch (System.Net.WebException e)
                {
                    // Any failure starts as final; only the branches below can turn it into a
                    // retry.
                    bRetry = false;

                    CCommonLog.outimagelog.LogToMemory(CCommonLog.LOGTYPE_ERROR, "***WebException (Request)***");
                    CCommonLog.outimagelog.LogToMemory(CCommonLog.LOGTYPE_ERROR, e.Message);

                    if (e.Response != null)
                    {
                        System.Net.HttpWebResponse wRes = e.Response as System.Net.HttpWebResponse;
                        if (wRes != null)
                        {

                            CCommonLog.outimagelog.LogToMemory(CCommonLog.LOGTYPE_FULL, String.Format("StatusCode:{0}", wRes.StatusCode));

                            strLog = GetDumpHeaders(wRes.Headers);
                            CCommonLog.outimagelog.LogToMemory(CCommonLog.LOGTYPE_FULL, strLog);

                            // A 407 is handled before the general rule, so IsHttpRetry never sees
                            // it here.
                            if (wRes.StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
                            {
                                if (nRetryCurentCount < HTTP_RETRYCOUNT)
                                {
                                    // 認証リトライ
                                    nowHttpCode = wRes.StatusCode;
                                    // The challenge header decides whether the NTLM or the Basic
                                    // credential goes with the resend.
                                    authType = GetAuthType(wRes.Headers);
                                    bRetry = true;
                                    nRetryCurentCount += 1;

                                    // GetHashCode on the status enum yields its numeric value, for
                                    // example 407.
                                    strLog = String.Format("Requestをリトライします。[StatusCode={0}][リトライ数{1}]", wRes.StatusCode.GetHashCode(), nRetryCurentCount);
                                    CCommonLog.outimagelog.LogToMemory(CCommonLog.LOGTYPE_FULL, strLog);
                                    sendrequestOK = false;
                                    // Inside a do-while, continue jumps to the loop condition, so
                                    // the resend happens at once and skips the timed wait and the
                                    // general retry counter.
                                    continue;   // リトライ処理
                                }
                                else
                                {
                                    // Once the single proxy resend is used up, a second 407 ends
                                    // the loop and the call reports failure.
                                    bRetry = false;
                                    strLog = String.Format("Requestのリトライ回数上限に達しました。リトライを中止します");
                                    CCommonLog.outimagelog.LogToMemory(CCommonLog.LOGTYPE_FULL, strLog);
                                }
                            }
                            else if (RemotePJP.IsRemotePJPMode() && OutDevice != null && IsHttpRetry(wRes))
                            {
                                // HTTPリトライ
                                bRetry = true;
                                // Statuses from 400 to 505 are retried only in remote mode with a
                                // device present. The code is reset to OK so that the
                                // wait-and-count block after the try applies, and the proxy
                                // counter stays where it was.
                                nowHttpCode = System.Net.HttpStatusCode.OK;
                                // プロキシ認証以外なら nRetryCurentCount は、 0 のまま
                            }
                            wRes.Close();
                        }
                        else
                        {
                            // A WebException that carries a non-HTTP response is retried under the
                            // same remote-mode and device conditions.
                            if (RemotePJP.IsRemotePJPMode() && OutDevice != null)
                            {
                                bRetry = true;
                                nowHttpCode = System.Net.HttpStatusCode.OK;
                            }
                        }
                    }
                    else
                    {
                        // No response at all, as with a connection failure or a timeout, is also
                        // retried under those conditions.
                        if (RemotePJP.IsRemotePJPMode() && OutDevice != null)
                        {
                            bRetry = true;
                            nowHttpCode = System.Net.HttpStatusCode.OK;
                        }
                    }

                    // Leaves no response behind after a failure, so the readers see null and
                    // return nothing.
                    if (m_HttpResponse != null)
                    {
                        m_HttpResponse.Close();
                        m_HttpResponse = null;
                    }

                    sendrequestOK = false;
                }
                catch (Exception e)
                {
                    // Any other exception ends the loop without a retry and flushes the memory log
                    // to file.
                    bRetry = false;
                    CCommonLog.outimagelog.LogToMemory(CCommonLog.LOGTYPE_ERROR, "CnmpiHttpComm:SendHttpRequest() - URL : " + strUrl);
                    CCommonLog.outimagelog.LogToMemory(CCommonLog.LOGTYPE_ERROR, e.Message);
                    CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                    CCommonLog.outimagelog.FileOut();
                    sendrequestOK = false;
                }
                finally
                {
                    // With KeepAlive off, this closes the attempt's connections before the next
                    // pass; in the log line, ConnectionGroup shows the close result and Ret shows
                    // whether the send succeeded.
                    bool bRet = request != null && request.ServicePoint.CloseConnectionGroup(CONNECTION_GROUP_NAME);
                    CCommonLog.outimagelog.LogToMemory(CCommonLog.LOGTYPE_FULL,
                        String.Format("--->HttpRequest() End... [ConnectionGroup:{0}, Ret:{1}]", bRet, sendrequestOK));
                }
                // リトライ発生時

                if (bRetry && HttpStatusCode.ProxyAuthenticationRequired != nowHttpCode)
                {
                    // HTTP通信によるリトライ処理                                
                    if (++nRetryCurentCountProxyAuth < RemotePJP.ServerRetryCount)
                    {
                        // Reached while the pre-incremented counter is still below
                        // ServerRetryCount. With a count of 3, failures on attempts one and two
                        // wait and resend, and the third failure makes 3 < 3 false, so there are
                        // three attempts in all; a count of 0 or 1 allows only one.
                        if (!RetryWaitWebRequest())
                        {
                            // An abort or a missing device during the wait ends the loop, and the
                            // call returns the failed result.
                            CCommonLog.outimagelog.LogToMemory(CCommonLog.LOGTYPE_FULL, String.Format("  HTTP コマンド再送信 ジョブ {0} 中断受付", this.JobID.ToString()));
                            bRetry = false;
                        }
                        else
                        {
                            CCommonLog.outimagelog.LogToMemory(CCommonLog.LOGTYPE_FULL, String.Format("  HTTP コマンド再送信 {0}/{1}", nRetryCurentCountProxyAuth.ToString(), RemotePJP.ServerRetryCount.ToString()));
                        }
                    }
                    else
                    {
                        bRetry = false;
                    }
                }
            } while (bRetry);
            // True only when the last attempt received a success response.
            return sendrequestOK;
        }

        /// <summary>
        /// Http通信結果を取得します。
        /// </summary>
        /// <returns>Http通信結果本文</returns>
        public string GetHttpResponse()
        {
            string strLog = String.Empty;
            string strResult = String.Empty;
            Stream _stream = null;
            System.IO.StreamReader sr = null;
            try
            {
                CCommonLog.outimagelog.LogToMemory(CCommonLog.LOGTYPE_FULL, "---GetHttpResponse()...---");
                // A null response, from a failed send or an earlier read, yields an empty string.
                if (m_HttpResponse != null)
                {
                    _stream = m_HttpResponse.GetResponseStream();
                    sr = new System.IO.StreamReader(_stream, System.Text.Encoding.UTF8);
                    // The whole body is read as UTF-8 whatever charset the response declares.
                    strResult = sr.ReadToEnd();
                    CCommonLog.outimagelog.LogToMemory(CCommonLog.LOGTYPE_FULL, "  BODY : [" + strResult + "]");
                }
                else
                {
                    CCommonLog.outimagelog.LogToMemory(CCommonLog.LOGTYPE_ERROR, "CnmpiHttpComm:GetHttpResponse() - null http response returned");
                    // 取得するレスポンスがない
                    return strResult;
                }
            }
            catch (System.Net.WebException e)
            {
                CCommonLog.outimagelog.LogToMemory(CCommonLog.LOGTYPE_ERROR, "***WebException (Response)***");
                CCommonLog.outimagelog.LogToMemory(CCommonLog.LOGTYPE_ERROR, e.Message);
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                CCommonLog.outimagelog.FileOut();
            }
            catch (Exception e)
            {
                CCommonLog.outimagelog.LogToMemory(CCommonLog.LOGTYPE_ERROR, e.Message);
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                CCommonLog.outimagelog.FileOut();
            }
            finally
            {
                // The reader is closed before the stream it wraps, and only when the stream was
                // actually obtained.
                if (_stream != null)
                {
                    if (sr != null)
                    {
                        sr.Close();
                        sr.Dispose();
                        sr = null;
                    }
                    _stream.Flush();
                    _stream.Close();
                    _stream.Dispose();
                    _stream = null;
                }
                // The response is closed and cleared even when the read succeeded, so a second
                // call finds nothing and logs an error.
                if (m_HttpResponse != null)
                {
                    m_HttpResponse.Close();
                    m_HttpResponse = null;
                }
                CCommonLog.outimagelog.LogToMemory(CCommonLog.LOGTYPE_FULL, "--->HttpResponse() End...");
            }
            // Empty when an exception occurred during the read.
            return strResult;
        }

        /// <summary>
        /// Returns the live response stream without reading or closing it and leaves m_HttpResponse
        /// stored, so closing the stream is left to the caller.
        /// </summary>
        public System.IO.Stream GetHttpResponseForProfile()
        {
            string strLog = String.Empty;
            System.IO.Stream _stream = null;
            try
            {
                if (m_HttpResponse != null)
                {
                    _stream = m_HttpResponse.GetResponseStream();
                }
                else
                {
                    CCommonLog.outimagelog.LogToMemory(CCommonLog.LOGTYPE_ERROR, "CnmpiHttpComm:GetHttpResponseForProfile - Null http response returned");
                    // 取得するレスポンスがない
                    return null;
                }
            }
            catch (System.Net.WebException e)
            {
                CCommonLog.outimagelog.LogToMemory(CCommonLog.LOGTYPE_ERROR, "***WebException (Response)***");
                CCommonLog.outimagelog.LogToMemory(CCommonLog.LOGTYPE_ERROR, e.Message);
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                CCommonLog.outimagelog.FileOut();
            }
            catch (Exception e)
            {
                CCommonLog.outimagelog.LogToMemory(CCommonLog.LOGTYPE_ERROR, e.Message);
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                CCommonLog.outimagelog.FileOut();
            }

            // Null when no response was stored or when obtaining the stream threw.
            return _stream;
        }

        /// <summary>
        /// プロキシ認証情報
        /// </summary>
        /// <param name="_authType">認証要求方式</param>
        /// <param name="_url">プロキシURL</param>
        /// <returns></returns>
        private ICredentials ConfigureAuthenticationProxy(WEBAUTH_TYPE _authType, string _url)
        {

            // An empty proxy URI gives null, so the request's proxy credentials are set to null.
            if (_url == "")
            {
                return null;
            }
            Uri uri = new Uri(_url);
            NetworkCredential credential = null;
            string strBasicType;


            // DIGEST and NTLM both use the NTLM credential and keep the detected scheme name; any
            // other value uses the Basic credential under the name of the enum member whose value
            // is 0.
            switch (_authType)
            {
                case WEBAUTH_TYPE.DIGEST:
                case WEBAUTH_TYPE.NTLM:
                    credential = RemotePJP.ProxyNTLMCredential;
                    // 認証タイプ保存
                    strBasicType = Enum.GetName(typeof(WEBAUTH_TYPE), _authType);
                    break;
                default:
                    credential = RemotePJP.ProxyBasicCredential;
                    strBasicType = Enum.GetName(typeof(WEBAUTH_TYPE), 0);
                    break;
            }

            // The cache is filled and queried with the same URI and scheme name, so the result is
            // the credential just chosen, looked up through that pairing.
            CredentialCache cred = new CredentialCache();
            cred.Add(uri, strBasicType, credential);
            NetworkCredential ret = cred.GetCredential(uri, strBasicType);

            CCommonLog.outimagelog.LogToMemory(CCommonLog.LOGTYPE_FULL, "->ReSet ConfigureAuthenticationProxy: " + strBasicType);
            return ret;
        }

        /// <summary>
        /// HeaderからProxyAuthenticateをみて認証UserNamePasswordの種類を判断する。
        /// 見つからなかった場合はBasic。 
        /// </summary>
        /// <param name="_headerCollection"></param>
        /// <returns></returns>
        /// 
        public static WEBAUTH_TYPE GetAuthType(WebHeaderCollection _headerCollection)
        {
            // Basic認証
            WEBAUTH_TYPE retAuthType = WEBAUTH_TYPE.BASIC;
            // 認証タイプ取得リスト
            string[] authKeys = {
		            "Proxy-Authenticate"
	            };


            // A null collection returns BASIC without writing the log line.
            if (_headerCollection == null)
            {
                return retAuthType;
            }
            if (_headerCollection.Count > 0)
            {
                foreach (string tgrKeys in authKeys)
                {

                    // Only Proxy-Authenticate is consulted; a missing header leaves the BASIC
                    // default.
                    string strAuth = _headerCollection[tgrKeys];

                    if (strAuth != null)
                    {
                        // The header is uppercased and searched for each enum name in declaration
                        // order. The earliest-declared name found anywhere in the header wins,
                        // whatever its position in the header; for example, "Negotiate, NTLM"
                        // matches NTLM by substring.
                        foreach (string strChkAuth in Enum.GetNames(typeof(WEBAUTH_TYPE)))
                        {
                            // 対象のプロキシ認証タイプリストの中にあったら(大文字・小文字関係なく)
                            if (strAuth.ToUpper().Contains(strChkAuth))
                            {
                                retAuthType = (WEBAUTH_TYPE)Enum.Parse(typeof(WEBAUTH_TYPE), strChkAuth);
                                break;
                            }
                        }
                    }
                }
            }

            CCommonLog.outimagelog.LogToMemory(CCommonLog.LOGTYPE_FULL, "--> check AuthType:" + retAuthType.ToString());
            return retAuthType;
        }

        /// <summary>
        /// 規定のHTTPステータスかの判断
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        public static bool IsHttpRetry(WebResponse response)
        {
            HttpWebResponse httpResponse = response as HttpWebResponse;
            // The inclusive 400–505 range covers 404, 500 and 503, but not 3xx or 506 and above; a
            // response that isn't an HttpWebResponse gives false.
            if (httpResponse != null && 400 <= (int)httpResponse.StatusCode && (int)httpResponse.StatusCode <= 505)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 途中で処理を止め、Requestのリトライを行う。
        /// </summary>
        /// <returns></returns>
        /// 
        private bool RetryWaitWebRequest()
        {
            // Without a device nothing can report an abort, so the retry is refused at once.
            if (OutDevice == null)
            {
                return false;
            }
            // The wait count is ServerRetryWait multiplied by polls per second (1000 / 200 = 5);
            // for example, 3 gives 15 polls of 200 ms, about 3 s. A sleep value above 1000 makes
            // the integer factor 0, so no wait happens.
            int nWaitCount = RemotePJP.ServerRetryWait * (1000 / HTTP_RETRYWAITSLEEP);
            for (int iLoop = 0; iLoop < nWaitCount; iLoop++)
            {
                // The device is checked before every sleep under the shared lock, so clearing
                // OutDevice or aborting the job stops the wait within about one sleep period.
                lock (m_lockOutDevice)
                {
                    if (m_OutDevice4EZSM == null)
                    {
                        return false;
                    }
                    if (m_OutDevice4EZSM.IsAbortJob(JobID))
                    {
                        return false;
                    }
                }
                System.Threading.Thread.Sleep(HTTP_RETRYWAITSLEEP);
            }

            // The full wait passed without an abort, so the caller resends.
            return true;
        }

        /// <summary>
        /// リクエストヘッダのダンプ
        /// </summary>
        /// <param name="_headerCollection"></param>
        /// <returns></returns>
        private string GetDumpHeaders(WebHeaderCollection _headerCollection)
        {
            string ret = "";

            StringBuilder buffer = new StringBuilder(1024);

            foreach (string str in _headerCollection)
            {
                string strValue = _headerCollection[str];
                // Both authorization headers are masked case-insensitively, so the Basic
                // credential built in SendHttpRequest never reaches the log.
                if (string.Equals(str, "Authorization", StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(str, "Proxy-Authorization", StringComparison.OrdinalIgnoreCase))
                {
                    strValue = "***";
                }
                buffer.Append(String.Format(" {0}:{1}", str, strValue));
            }

            // Produces, for example, " Headers [ Content-Type:text/xml Authorization:***]".
            ret = String.Format(" Headers [{0}]", buffer.ToString());
            return ret;

        }

    }
}
