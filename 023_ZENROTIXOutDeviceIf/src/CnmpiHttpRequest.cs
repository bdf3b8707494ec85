/*
 * Sends HTTP or HTTPS requests to one configured server and wraps each result in a
 * CnmpiHttpResponse. Put, PostMultipart, Get, Post and RequestXML build headers and a
 * CnmpiTransferObject body, then all go through excuteRequest, which builds the URL, gets a
 * configured HttpWebRequest from ConfigureWebRequest, writes the body and waits for the answer.
 * excuteRequest loops to send once more with proxy credentials after a 407. When an OutDevice is
 * set it also resends after connection failures or responses CnmpiHttpComm.IsHttpRetry accepts,
 * waiting in RetryWaitWebRequest between tries. Failures are logged to outimagelog and the public
 * methods return null. The host of the last requested URL sits in a static field shared by every
 * instance.
 */
using System;
using System.Collections;
using System.Text;
using System.Net;
using System.IO;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;

namespace ZENROTIX.OutDeviceIf
{
	/// <summary>
	/// Http 通信用クラス
	/// </summary>
	public class CnmpiHttpRequest
	{
		/// <summary>
		/// HTTP 送受信時ロック用オブジェクト
		/// </summary>
		public static object m_lockHttpRequest = new object();
		/// <summary>
		/// HTTP クエリパラメータ送受信時ロック用オブジェクト
		/// </summary>
		private static object m_lockREMOTE_URI = new object();
		/// <summary>
		/// HTTPS 使用有無
		/// </summary>
		private bool m_bSecure;
		/// <summary>
		/// 接続先サーバー
		/// </summary>
		private string m_strServer;
		/// <summary>
		/// 接続先ポート番号
		/// </summary>
		private int m_iPort;
		/// <summary>
		/// HTTP用認証オブジェクト
		/// </summary>
		private NetworkCredential m_NetCredential;
		/// <summary>
		/// HTTP用プロキシオブジェクト
		/// </summary>
		private IWebProxy m_WebProxy;
		/// <summary>
		/// HTTP 要求Url
		/// </summary>
		private string m_strRequestUrl;
		/// <summary>
		/// Secure型 HTTPS ポート番号
		/// </summary>
		private int m_iSecurePort = 443;
		/// <summary>
		/// Insecure型 HTTP ポート番号
		/// </summary>
		private int m_iInsecurePort = 80;
		/// <summary>
		/// Secure型 HTTPS ポート番号設定/参照
		/// </summary>
		public int SecurePort
		{
			// Only the (bool, string) constructor reads this, and at that point it still holds
			// 443, so setting it afterward does not change the port that instance uses.
			get{ return m_iSecurePort; }
			set{ m_iSecurePort = value; }
		}
		/// <summary>
		/// Insecure型 HTTP ポート番号設定/参照
		/// </summary>
		public int InsecurePort
		{
			get{ return m_iInsecurePort; }
			set{ m_iInsecurePort = value; }
		}

		/// <summary>
		/// HTTP用認証情報ヘッダ
		/// </summary>
		private string m_authType = "Basic";
		/// <summary>
		/// HTTP用認証オブジェクト設定/参照
		/// </summary>
		public NetworkCredential NetCredential
		{
			get{ return m_NetCredential; }
			set{ m_NetCredential = value; }
		}

		/// <summary>
		/// HTTP用プロキシオブジェクト設定/参照
		/// </summary>
		public IWebProxy Proxy
		{
			get{ return m_WebProxy; }
			set{ m_WebProxy = value; }
		}

		/// <summary>
		/// HTTP用プロキシサーバー設定
		/// </summary>
		public string ProxyServer
		{
			// Replaces any earlier proxy, dropping bypass settings and credentials applied to the
			// old one, so set this before ProxyBypassOnLocal, ProxyBypassList and
			// SetProxyCredential, which do nothing while no proxy is set.
			set{ m_WebProxy = new WebProxy(value); }
		}
		/// <summary>
		/// HTTP用プロキシローカルアドレスバイパス設定
		/// </summary>
		public bool ProxyBypassOnLocal
		{
			// Casts to WebProxy, so the proxy held must be a WebProxy, as one created through
			// ProxyServer is.
			set{ if(m_WebProxy != null){ (m_WebProxy as WebProxy).BypassProxyOnLocal = value; } }
		}
		/// <summary>
		/// HTTP用プロキシ認証ユーザー設定
		/// </summary>
		/// <param name="strUser">ユーザー名</param>
		/// <param name="strPassword">パスワード</param>
		public void SetProxyCredential(string strUser, string strPassword)
		{
			if(m_WebProxy != null){
				m_WebProxy.Credentials = new NetworkCredential(strUser, strPassword);
			}
		}
		/// <summary>
		/// HTTP用プロキシバイパスアドレスリスト取得/設定
		/// </summary>
		public string[] ProxyBypassList
		{
			// Returns null when no proxy is set.
			get{ return m_WebProxy != null ? (m_WebProxy as WebProxy).BypassList : null; }
			set{ if(m_WebProxy != null){ (m_WebProxy as WebProxy).BypassList = value; } }
		}

		/// <summary>
		/// HTTP 要求Url 設定/参照
		/// </summary>
		public string RequestUrl
		{
			get{ return m_strRequestUrl; }
			set{ m_strRequestUrl = value; }
		}
		/// <summary>
		/// HTTP 送信サイズ（共有変数）
		/// </summary>
		private long m_lContentLength;

		/// <summary>
		/// HTTP 送信サイズ参照
		/// </summary>
		public long ContentLength
		{
			// Holds the body length of the most recent PUT or POST attempt that carried a body; a
			// GET leaves the previous value.
			get{ return m_lContentLength; }
		}

		/// <summary>
		/// HTTPS 証明書の検証用コールバック（接続先のホスト名取得用）
		/// </summary>
		private static Uri m_strREMOTE_URI;
		/// <summary>
		/// HTTPS 証明書の検証用コールバック（接続先のホスト名のみ設定/参照）
		/// </summary>
		public static string REMOTE_URI_HOST
		{
			// Shared by every instance under m_lockREMOTE_URI and overwritten by each
			// excuteRequest call, so it reads the host of the most recently requested URL, or
			// empty before any request.
			get{ lock(m_lockREMOTE_URI){ return m_strREMOTE_URI != null ? m_strREMOTE_URI.Host : string.Empty; } }
			set{ lock(m_lockREMOTE_URI){ m_strREMOTE_URI = new Uri(value); } }
		}

		/// <summary>
		/// HTTP アクセスクラス
		/// </summary>
		private OutDevice4EZSM m_OutDevice4EZSM;

		/// <summary>
		/// HTTP アクセスクラス設定/参照
		/// </summary>
		public OutDevice4EZSM OutDevice
		{
			// A non-null OutDevice enables resends and the abort checks in RetryWaitWebRequest;
			// with null every failure in excuteRequest is thrown at once.
			get { return m_OutDevice4EZSM; }
			set { m_OutDevice4EZSM = value; }
		}

		/// <summary>
		/// ジョブID
		/// </summary>
		private uint m_nJobID=0;
		/// <summary>
		/// ジョブID設定/参照
		/// </summary>
		public uint JobID
		{
			// Passed to OutDevice.IsAbortJob while waiting between resends.
			get {	return m_nJobID; }
			set { m_nJobID = value;	}
		}

		/// <summary>
		/// 再送回数
		/// </summary>
		private int m_nRetryCount=0;
		/// <summary>
		/// 再送回数設定/取得
		/// </summary>
		public int RetryCount
		{
			// excuteRequest treats this as the total number of attempts, not extra ones, so 0 or 1
			// means no resend.
			get { return m_nRetryCount;	}
			set { m_nRetryCount = value; }
		}

		/// <summary>
		/// 再送間隔
		/// </summary>
		private int m_nRetryWait=0;
		/// <summary>
		/// 再送間隔設定/取得
		/// </summary>
		public int RetryWait
		{
			// RetryWaitWebRequest reads this as roughly the number of seconds to wait before each
			// resend.
			get { return m_nRetryWait; }
			set { m_nRetryWait = value;	}
		}

		/// <summary>
		/// 証明書検証コールバック設定
		/// </summary>
		public static void SetRemoteCertificateValidationCallback()
		{
			// Installs the process-wide ServicePointManager callback only when none is registered,
			// so an already set callback is kept; the lock keeps two threads from both seeing null
			// and both assigning.
			lock(m_lockREMOTE_URI){
				if(ServicePointManager.ServerCertificateValidationCallback == null){
					ServicePointManager.ServerCertificateValidationCallback = RemoteCertificateValidationCallback;
				}
			}
		}
		/// <summary>
		/// インスタンスを初期化します
		/// </summary>
		public CnmpiHttpRequest(bool isSecure, string server)
		{
			m_bSecure = isSecure;
			m_strServer = server;
			// The port is fixed from the defaults at construction time, e.g. isSecure true gives
			// 443, and buildUrl appends it only when server contains no colon.
			m_iPort = isSecure ? SecurePort : InsecurePort;
		}
		
		public CnmpiHttpRequest(string uri)
		{
			m_strServer = uri;
			
			int index = uri.IndexOf("https://");
			if (0 <= index) {
				m_bSecure = true;
			} else {
				m_bSecure = false;
			}
			m_iPort = 0;
		}

		/// <summary>
		/// HTTP で添付ファイルの PUT を行う
		/// </summary>
		/// <param name="backet">対象のパス</param>
		/// <param name="headers">ヘッダフィールド情報</param>
		/// <param name="strOutImagePath"> 添付ファイルのパス</param>
		public CnmpiHttpResponse Put(string backet, SortedList headers, string strOutImagePath )
		{
			// The file must exist, otherwise the miss is logged and null returned. The open stream
			// is the whole body, written from position 0 by CnmpiTransferObject.Write, and the
			// using block closes it after the response arrives. Any exception, including the
			// WebException rethrown by excuteRequest, is logged and turned into a null result.
			try {
				if (File.Exists(strOutImagePath)) {
					using (FileStream fStream = File.OpenRead(strOutImagePath)) {
						return new CnmpiHttpResponse (
							excuteRequest ("PUT",
																backet,
																headers,
																new CnmpiHttpRequest.CnmpiTransferObject(fStream)
															)
																);
					}
				}
				ZENROTIX.Controller.Common.CCommonLog.outimagelog.LogToMemory(0, "CnmpiHttpRequest::Put() Image File Nothing !!! [" + strOutImagePath + "]");

			} catch (WebException wex){
				ZENROTIX.Controller.Common.CCommonLog.outimagelog.LogToMemory(0, "CnmpiHttpRequest::Put() WebException !!! " + wex.Message);
				ZENROTIX.Controller.Common.CCommonLog.outimagelog.FileOut();
			} catch (Exception ex){
				ZENROTIX.Controller.Common.CCommonLog.outimagelog.LogToMemory(0, "CnmpiHttpRequest::Put() Exception !!! " + ex.Message);
				ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.outimagelog, ex.StackTrace);
				ZENROTIX.Controller.Common.CCommonLog.outimagelog.FileOut();
			}

			return null;
		}

		/// <summary>
		/// HTTP で添付ファイルの POST (MultiPart) を行う
		/// </summary>
		/// <param name="backet">対象のパス</param>
		/// <param name="strOutImagePath">添付ファイルのパス</param>
		/// <param name="bBody">File 以外のデータ</param>
		/// <param name="bPostImage">添付ファイル未送信設定</param>
		public CnmpiHttpResponse PostMultipart(string backet, string strOutImagePath, byte[] bBody, bool bPostImage)
		{
			try {
				if (File.Exists(strOutImagePath)) {
					using (FileStream fStream = File.OpenRead(strOutImagePath)) {
						// 区切り文字をGUIDで作成
						Guid guid = Guid.NewGuid();
						// Format N gives 32 hex digits without hyphens, a boundary unlikely to
						// occur inside the XML or the file bytes.
						String strBoundary = guid.ToString ("N");

						//　送信データ
						// --{区切り文字} Header情報 Body \r\n
						byte[] bFileDataInfo = null;
						StringBuilder sBuild = new StringBuilder ();
						sBuild.Append ("--" + strBoundary + "\r\n");
						sBuild.Append ("Content-Disposition: Form-data; name=\"xml\"\r\n");
						sBuild.Append ("Content-Type: text/xml; charset=UTF-8\r\n");
						sBuild.Append ("Content-Transfer-Encoding: 8bit\r\n");
						sBuild.Append ("\r\n");
						// bBody is decoded to text and encoded again as UTF-8, so it passes
						// unchanged only if it is valid UTF-8; a null bBody throws here and the
						// method returns null.
						sBuild.Append (Encoding.UTF8.GetString (bBody));
						sBuild.Append ("\r\n");
						// When bPostImage is false the file part header is left out and null is
						// passed as the stream, yet the file must still exist for anything to be
						// sent.
						if (bPostImage) {
							String mimeType = CnmpiHttpUtils.ExtensionToMimeType (Path.GetExtension (fStream.Name));
							sBuild.Append ("--" + strBoundary + "\r\n");
							sBuild.Append ("Content-Disposition: Form-data; name=\"file\"; filename=\"" + Path.GetFileName (fStream.Name) + "\"\r\n");
							sBuild.Append ("Content-Type: " + mimeType + "\r\n");
							sBuild.Append ("Content-Transfer-Encoding: binary\r\n");
							sBuild.Append ("\r\n");
						}
						bFileDataInfo = Encoding.UTF8.GetBytes (sBuild.ToString ());
						// Closes the last part; its leading CRLF ends the file bytes, or follows
						// the XML part's own CRLF when no file is sent.
						byte[] bPostDataEnd = Encoding.UTF8.GetBytes ("\r\n--" + strBoundary + "--\r\n");

						// HTTPヘッダ
						SortedList headers = new SortedList();
						headers.Add (CnmpiHttpUtils.HTTP_HEADER_CONTENT_TYPE, "multipart/form-data; boundary=" + strBoundary);
						// The body goes out as start bytes, file bytes, end bytes, and its length
						// is the sum of those three pieces.
						return new CnmpiHttpResponse (
							excuteRequest ("POST",
																backet,
																headers,
																new CnmpiHttpRequest.CnmpiTransferObject(
																	bPostImage ? fStream : null,
																		bFileDataInfo,
																		bPostDataEnd
																)

															)
						);
					}
				}
				ZENROTIX.Controller.Common.CCommonLog.outimagelog.LogToMemory(0, "CnmpiHttpRequest::PostMultipart() Image File Nothing !!! [" + strOutImagePath + "]");

			} catch (WebException wex){
				ZENROTIX.Controller.Common.CCommonLog.outimagelog.LogToMemory(0, "CnmpiHttpRequest::PostMultipart() WebException !!! " + wex.Message);
				ZENROTIX.Controller.Common.CCommonLog.outimagelog.FileOut();
			} catch (Exception ex){
				ZENROTIX.Controller.Common.CCommonLog.outimagelog.LogToMemory(0, "CnmpiHttpRequest::PostMultipart() Exception !!! " + ex.Message);
				ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.outimagelog, ex.StackTrace);
				ZENROTIX.Controller.Common.CCommonLog.outimagelog.FileOut();
			}
			return null;
		}

		/// <summary>
		/// HTTP でドキュメントの GET を行う
		/// </summary>
		/// <param name="backet">対象のパス</param>
		/// <param name="contentType">ドキュメントの種類</param>
		public CnmpiHttpResponse Get(string backet, string contentType)
		{
			// Content-Type is set even though a GET carries no body; addHeaders applies it through
			// the ContentType property.
			try {
				SortedList headers = new SortedList();
				headers.Add (CnmpiHttpUtils.HTTP_HEADER_CONTENT_TYPE, contentType);
				return new CnmpiHttpResponse (excuteRequest("GET", backet, headers, null));
				
			} catch (WebException wex){
				ZENROTIX.Controller.Common.CCommonLog.outimagelog.LogToMemory(0, "CnmpiHttpRequest::Get() WebException !!! " + wex.Message);
				ZENROTIX.Controller.Common.CCommonLog.outimagelog.FileOut();
			} catch (Exception ex){
				ZENROTIX.Controller.Common.CCommonLog.outimagelog.LogToMemory(0, "CnmpiHttpRequest::Get() Exception !!! " + ex.Message);
				ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.outimagelog, ex.StackTrace);
				ZENROTIX.Controller.Common.CCommonLog.outimagelog.FileOut();
			}
			return null;
		}

		/// <summary>
		/// HTTP でドキュメントの POST を行う
		/// </summary>
		/// <param name="backet">対象のパス</param>
		/// <param name="contentType">ドキュメントの種類</param>
		/// <param name="bBody">ボディ情報</param>
		public CnmpiHttpResponse Post(string backet, string contentType, byte[] bBody)
		{
			try {
				SortedList headers = new SortedList();
				headers.Add (CnmpiHttpUtils.HTTP_HEADER_CONTENT_TYPE, contentType);
				return new CnmpiHttpResponse (excuteRequest("POST", backet, headers,
																new CnmpiHttpRequest.CnmpiTransferObject(bBody)
															)
															 );
				
			} catch (WebException wex){
				ZENROTIX.Controller.Common.CCommonLog.outimagelog.LogToMemory(0, "CnmpiHttpRequest::Post() WebException !!! " + wex.Message);
				ZENROTIX.Controller.Common.CCommonLog.outimagelog.FileOut();
			} catch (Exception ex){
				ZENROTIX.Controller.Common.CCommonLog.outimagelog.LogToMemory(0, "CnmpiHttpRequest::Post() Exception !!! " + ex.Message);
				ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.outimagelog, ex.StackTrace);
				ZENROTIX.Controller.Common.CCommonLog.outimagelog.FileOut();
			}
			return null;
		}

		/// <summary>
		/// HTTP で XML の入出力を行う
		/// </summary>
		/// <param name="backet">対象のパス</param>
		/// <param name="bBody">ボディ情報</param>
		public CnmpiHttpResponse RequestXML(string backet, byte[] bBody)
		{
			string contentType = "text/xml";

			// A null body selects GET and any other array, even an empty one, selects POST; both
			// use text/xml.
			if (bBody == null) {
				// bBodyがNullの場合GET処理（push通知用）
				return Get(backet, contentType);
			}
			return Post(backet, contentType, bBody);
		}

		/// <summary>
		/// HTTP 通信を行う
		/// </summary>
		/// <param name="method">メソッド名</param>
		/// <param name="backet">対象のパス</param>
		/// <param name="headers">ヘッダフィールド情報</param>
		/// <param name="objTransfer">送信データ</param>
		private WebResponse excuteRequest(string method, string backet, SortedList headers, CnmpiHttpRequest.CnmpiTransferObject objTransfer)
		{
			// Rebuilt on every call, so RequestUrl afterwards holds the URL this instance
			// requested last.
			RequestUrl = this.buildUrl(backet);
			
			var postUrl = string.Copy(RequestUrl);

			// Stores the full URL in the static field, replacing the value left by any other
			// instance.
			REMOTE_URI_HOST = string.Copy(RequestUrl);

			// bProxyAuth limits proxy credential handling to one round, proxyAuth starts as NONE
			// so the first try goes without proxy credentials, and retryCount counts failed
			// attempts.
			var bProxyAuth = false;
			var proxyAuth = WEBAUTH_TYPE.NONE;   // プロキシ認証
			var retryCount = 0;

			do
			{
				HttpWebRequest req = null;
				HttpWebResponse rsp = null;
				try {
					// A fresh request is built on every pass because an HttpWebRequest can be sent
					// only once.
					req = ConfigureWebRequest( postUrl, method, proxyAuth, headers );
					// ConfigureWebRequest yields null only when the request could not be created;
					// the public caller then wraps null, giving a response whose Status reads
					// NoContent.
					if (req == null) {
						return(null);
					}

					if ("PUT" == req.Method || "POST" == req.Method) {
						if (objTransfer != null) {
							// ContentLength has to be set before GetRequestStream is called; on a
							// resend the same transfer object rewrites its stream from position 0.
							m_lContentLength = objTransfer.Length;
							req.ContentLength = m_lContentLength;

							using (Stream reqStream = req.GetRequestStream()) {
								objTransfer.Write (reqStream);
							}
						}
					}

					// ログ出力：送信ヘッダ
					string msg;
					msg = CnmpiHttpUtils.GetHeadersMessage(req.Headers);
					ZENROTIX.Controller.Common.CCommonLog.outimagelog.LogToMemory(3, string.Format(" REQUEST HEADERS : [{0}]", msg));	
					
					// Error statuses make GetResponse throw WebException, handled below; the
					// returned response stays open and is closed through the CnmpiHttpResponse
					// that wraps it.
					rsp = (HttpWebResponse)req.GetResponse();

					return rsp;
				} 
				catch (WebException ex) {
					// Failures from GetRequestStream, writing the body or GetResponse land here.
					// With no ex.Response the request got no HTTP answer; it is resent only when
					// OutDevice is set and the pre-incremented retryCount stays below RetryCount,
					// e.g. RetryCount 3 resends after failures 1 and 2 and throws after failure 3,
					// three attempts in all.
					ZENROTIX.Controller.Common.CCommonLog.outimagelog.LogToMemory(0, "CnmpiHttpRequest::excuteRequest() WebException !!! " + ex.Message);
					ZENROTIX.Controller.Common.CCommonLog.outimagelog.LogToMemory(0, string.Format("  Status = {0} ({1})", ex.Status.ToString(), ((Int32)ex.Status).ToString("D")));

					// 通信確認無の場合
					if( null == ex.Response){ 
						// HTTPコマンド再送チェック
						if( null != OutDevice && RetryCount > ++retryCount){
							// A false result, meaning the job was aborted, stops resending and
							// falls through to the throw.
							if( RetryWaitWebRequest()){
								ZENROTIX.Controller.Common.CCommonLog.outimagelog.LogToMemory(3, string.Format("  HTTP コマンド再送信 {0}/{1}",retryCount.ToString(), RetryCount.ToString()));
								continue;
							}
						}
						// The new exception carries only message and status, without the original
						// as inner exception; the public callers catch it and return null.
						throw new WebException(ex.Message, ex.Status); // 送信コマンドの未実行(キャンセル指示など)
					}

					// デバック用
					OutputResponseLog( ex.Response, 0 );

					// プロキシ認証要求の場合
					if(!bProxyAuth && isProxyAuthenticationRequired(ex.Response)){
						// Reached only on the first 407 from the proxy; when RemotePJP disables
						// proxy credentials the 407 is passed up. Otherwise the scheme named in
						// the response headers is kept, the response closed to free its
						// connection, and the loop resends with ConfigureProxy adding credentials.
						// A second 407 goes to the else branch.
						if(bProxyAuth || !ZENROTIX.Controller.Common.RemotePJP.UseProxyCredential){   //プロキシ認証チェック
							throw new WebException(ex.Message, ex, ex.Status, ex.Response);
						}
						proxyAuth = CnmpiHttpComm.GetAuthType( ex.Response.Headers );
						bProxyAuth = true; // プロキシ認証済
						ex.Response.Close();
						continue;
					} else {
						// HTTPコマンド再送チェック
						if(null != OutDevice && CnmpiHttpComm.IsHttpRetry(ex.Response) ){
							// Needs an OutDevice and a status that CnmpiHttpComm.IsHttpRetry
							// accepts; the response is closed before waiting, and the same
							// retryCount budget as for connection failures applies.
							ex.Response.Close();
							if( RetryCount > ++retryCount){
								if( RetryWaitWebRequest()){
									ZENROTIX.Controller.Common.CCommonLog.outimagelog.LogToMemory(3, string.Format("  HTTP コマンド再送信 {0}/{1}",retryCount.ToString(), RetryCount.ToString()));
									continue;
								}
							}
						}
						// Everything else, including a retryable status once attempts run out, is
						// rethrown with the response attached.
						throw new WebException(ex.Message, ex, ex.Status, ex.Response);
					}
				}
			} while (true);
		}

		/// <summary>
		/// HTTPコマンド送信接続情報
		/// </summary>
		/// <param name="url">URL</param>
		/// <param name="method">メソッド名</param>
		/// <param name="authTypeProxy">プロキシ認証種別</param>
		/// <param name="headers">ヘッダ情報</param>
		private HttpWebRequest ConfigureWebRequest(string url, string method, WEBAUTH_TYPE authTypeProxy, SortedList headers)
		{
			HttpWebRequest req = null;
			// Any exception is logged and not rethrown; req is returned in whatever state it
			// reached, or null when creation failed.
			try {
				req = (HttpWebRequest)WebRequest.Create(url);
				req.Method = method;
				// 3xx answers are not followed.
				req.AllowAutoRedirect = false;  // Redirect非対応

				if ( "PUT" == method ) {
					// Only PUT gets the storage timeout from RemotePJP; other methods keep the
					// HttpWebRequest default.
					req.Timeout = ZENROTIX.Controller.Common.RemotePJP.StrageRequestTimeout;
				}

				// Must come after Create, since addAuthorization looks the credential up by the
				// request's RequestUri.
				addAuthorization(req);

				// プロキシ情報
				req.Proxy = ConfigureProxy(authTypeProxy);

				// HTTP/1.0 servers do not answer Expect: 100-continue, so it is switched off on
				// the ServicePoint; that setting is shared by later requests to the same host, and
				// through the same proxy, in this process.
				if (ZENROTIX.Controller.Common.RemotePJP.IsHttpVersion_1_0) {
					//HTTPVersion1.0の時はExpect100Continueをfalseにする
					if (null != req.Proxy) {
						ServicePointManager.FindServicePoint(new Uri(url), req.Proxy).Expect100Continue = false;
					} else {
						ServicePointManager.FindServicePoint(new Uri(url)).Expect100Continue = false;
					}
					ZENROTIX.Controller.Common.CCommonLog.outimagelog.LogToMemory(3, "CnmpiHttpRequest::ConfigureWebRequest() - 接続先HTTPVersion1.0の為Expect100Continueをfalseに設定");
				}
				// ヘッダ
				addHeaders(req, headers);
			} catch(Exception e) {
				ZENROTIX.Controller.Common.CCommonLog.outimagelog.LogToMemory(0, "CnmpiHttpRequest::ConfigureWebRequest() Exception !!!" + e.Message);
				ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.outimagelog, e.StackTrace);
				ZENROTIX.Controller.Common.CCommonLog.outimagelog.FileOut();
			}
			return req;
		}

		/// <summary>
		/// HTTP アドレスを作成する
		/// </summary>
		/// <param name="bucket">対象のパス</param>
		private string buildUrl(string bucket)
		{
			StringBuilder sb = new StringBuilder();

			int headerIndex = m_strServer.IndexOf("http");
			if (0 > headerIndex) {
				sb.Append(m_bSecure ? "https" : "http");
				sb.Append("://");
			}
			sb.Append(m_strServer);

			int portIndex = m_strServer.IndexOf(":");
			if (0 > portIndex) {
				sb.Append(":");
				sb.Append(m_iPort);
			}

			if  (!string.IsNullOrEmpty(bucket)) {
				sb.Append(bucket);
			}
			
			return sb.ToString();
		}

		/// <summary>
		/// 認証ヘッダ設定用
		/// </summary>
		/// <param name="request">送信要求情報</param>
		private void addAuthorization(WebRequest request)
		{
				if (m_NetCredential != null) {
					string Domain   = m_NetCredential.GetCredential(request.RequestUri, m_authType).Domain;
					string UserName = m_NetCredential.GetCredential(request.RequestUri, m_authType).UserName;
					string Password = m_NetCredential.GetCredential(request.RequestUri, m_authType).Password;

					byte[] authorization =  string.IsNullOrEmpty(Domain) ?
							 Encoding.Default.GetBytes( UserName + ":" + Password )
							:Encoding.Default.GetBytes( Domain + "\\" + UserName + ":" + Password )
							;
					string strAuth  = Convert.ToBase64String( authorization );

					request.Headers.Add( HttpRequestHeader.Authorization, m_authType + " " + strAuth );
				}
		}

		/// <summary>
		/// ヘッダー情報用
		/// </summary>
		/// <param name="request">送信要求情報</param>
		/// <param name="headers">ヘッダー情報</param>
		private void addHeaders(WebRequest request, SortedList headers)
		{
			// Keys come out in SortedList order. Content-Type is set through the ContentType
			// property and Date through UnsafeAddHeader because HttpWebRequest rejects these
			// restricted headers in Headers.Add; another restricted name such as Content-Length
			// makes Add throw, which ConfigureWebRequest logs.
			if(headers != null){
				foreach ( string key in headers.Keys ) {
					if ( key.Equals( CnmpiHttpUtils.HTTP_HEADER_CONTENT_TYPE ) ) {
						request.ContentType = headers[key] as string;

					} else if ( key.Equals( CnmpiHttpUtils.HTTP_HEADER_AUTHORIZATION ) ) {
						request.Headers.Add( HttpRequestHeader.Authorization, headers[key] as string );

					} else if ( key.Equals( CnmpiHttpUtils.HTTP_HEADER_DATE ) ) {
						//Changed for Any Changes in System Date for CNMPI Request
						UnsafeAddHeader(request.Headers, key, headers[key] as string);
					} else {
						request.Headers.Add( key, headers[key] as string );	
					}
				}
			}
		}

		/// <summary>
		/// リダイレクト用
		/// </summary>
		/// <param name="response">受信応答</param>
		private bool isRedirect(WebResponse response)
		{
			// True for any HTTP status from 300 through 399, false for a null or non-HTTP
			// response.
			HttpWebResponse httpPesponse = response as HttpWebResponse;
			if (httpPesponse != null) {
				int status = (int)httpPesponse.StatusCode;
				return ((300 <= status) && (status < 400));
			}
			return false;
		}

		/// <summary>
		/// Proxy認証用
		/// </summary>
		/// <param name="response">受信応答</param>
		private bool isProxyAuthenticationRequired(WebResponse response)
		{
			// Only 407 from a proxy counts; a 401 from the target server returns false.
			HttpWebResponse httpPesponse = response as HttpWebResponse;
			if (httpPesponse != null) {
				return HttpStatusCode.ProxyAuthenticationRequired == httpPesponse.StatusCode;
			}
			return false;
		}

		/// <summary>
		/// プロパティ制約解除用
		/// </summary>
		/// <param name="collection">コレクション</param>
		/// <param name="headerName">ヘッダフィールド　キー</param>
		/// <param name="headerValue">ヘッダフィールド　値</param>
		private void UnsafeAddHeader(WebHeaderCollection collection, string headerName, string headerValue) {
			// Finds the non-public WebHeaderCollection.AddWithoutValidate by reflection so that a
			// restricted header such as Date can be added; if the runtime has no such method,
			// GetMethod returns null, Invoke throws NullReferenceException, and
			// ConfigureWebRequest catches it.
			MethodInfo t = typeof(WebHeaderCollection).GetMethod("AddWithoutValidate", BindingFlags.NonPublic | BindingFlags.Instance);
			t.Invoke(collection, new Object[] { headerName, headerValue });
		}

		/// <summary>
		/// 証明書検証用
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="certificate"></param>
		/// <param name="chain"></param>
		/// <param name="sslPolicyErrors"></param>
		/// <returns></returns>
		private static bool RemoteCertificateValidationCallback(Object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
		{
			// Accepts a server certificate only when platform validation reported no policy
			// errors, so a name mismatch, an untrusted chain or a missing certificate all reject
			// the connection; once registered it applies to all HTTPS in the process.
			if (System.Net.Security.SslPolicyErrors.None == sslPolicyErrors) {
				return true; // Good certificate.
			}
			return false;
		}

		/// <summary>
		/// 応答ログの出力
		/// </summary>
		private void OutputResponseLog(WebResponse response, int level)
		{
			try {
				if (null != response) {
					// The error response is wrapped only to reuse the status, header and body
					// readers; exceptions while logging are logged and swallowed so they don't
					// replace the WebException being handled.
					CnmpiHttpResponse responseConn = new CnmpiHttpResponse(response);
					// ログ出力：HTTP ステータス
					ZENROTIX.Controller.Common.CCommonLog.outimagelog.LogToMemory(level, string.Format("  CODE : {0} ({1})", responseConn.Status.ToString(), ((Int32)responseConn.Status).ToString("d")));

					// ログ出力：受信ヘッダ
					String msg = responseConn.GetResponseHeadersMessage();
					ZENROTIX.Controller.Common.CCommonLog.outimagelog.LogToMemory(level, "  HEADERS : [" + msg + "]");

					// ログ出力：受信文字列
					String strMessage = responseConn.GetResponseMessage();
					if (!string.IsNullOrEmpty(strMessage))
					{
						ZENROTIX.Controller.Common.CCommonLog.outimagelog.LogToMemory(level, "  BODY : [" + strMessage + "]");
					}
				}
			} catch (Exception e) {
				ZENROTIX.Controller.Common.CCommonLog.outimagelog.LogToMemory(0, "CnmpiHttpRequest::OutputResponseLog() Exception !!!" + e.Message);
				ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.outimagelog, e.StackTrace);
				ZENROTIX.Controller.Common.CCommonLog.outimagelog.FileOut();
			}
		}

		/**
		 * プロキシ情報を返します
		 */
		private IWebProxy ConfigureProxy(WEBAUTH_TYPE authTypeProxy)
		{
			IWebProxy result = null;
			// Returns null, meaning no proxy, when RemotePJP.UseProxy is off. Without a scheme
			// from a 407, or when the matching credential is missing, the shared RemotePJP.Proxy
			// is returned as is.
			if (ZENROTIX.Controller.Common.RemotePJP.UseProxy) {
				string    PROXY_AUTH_TYPE = "NTLM";   // NTLM認証
				NetworkCredential dentialsProxy = null;
				switch (authTypeProxy) {
				case WEBAUTH_TYPE.BASIC:  // Basic認証
					dentialsProxy = ZENROTIX.Controller.Common.RemotePJP.ProxyBasicCredential;
					// The scheme name is the enum member name, e.g. "BASIC".
					PROXY_AUTH_TYPE = Enum.GetName(typeof(WEBAUTH_TYPE), authTypeProxy);	 // "BASIC"
					if (dentialsProxy == null) {
						return ZENROTIX.Controller.Common.RemotePJP.Proxy;
					}
					break;
				// DIGEST and NTLM both take ProxyNTLMCredential, each under its own enum name as
				// scheme.
				case WEBAUTH_TYPE.DIGEST:
				case WEBAUTH_TYPE.NTLM:   // Integrated認証
					dentialsProxy = ZENROTIX.Controller.Common.RemotePJP.ProxyNTLMCredential;
					PROXY_AUTH_TYPE = Enum.GetName(typeof(WEBAUTH_TYPE), authTypeProxy);
					if (dentialsProxy == null) {
						return ZENROTIX.Controller.Common.RemotePJP.Proxy;
					}
					break;
				default:	// プロキシ認証なし
					return ZENROTIX.Controller.Common.RemotePJP.Proxy;
				}

				// A new WebProxy is built at RemotePJP.ProxyUri on each call, with the credential
				// registered in a CredentialCache under that URI and scheme and read back from it
				// as the proxy's Credentials.
				Uri proxyUri = new Uri(ZENROTIX.Controller.Common.RemotePJP.ProxyUri);
				CredentialCache credentialCachePoxy = new CredentialCache();
				credentialCachePoxy.Add(proxyUri, PROXY_AUTH_TYPE, dentialsProxy);
				result = new WebProxy(proxyUri);
				result.Credentials = credentialCachePoxy.GetCredential(proxyUri, PROXY_AUTH_TYPE);
			}
			return result;
		}

		/**
		 * HTTPコマンドの再送間隔を待機する
		 */
		private bool RetryWaitWebRequest()
		{
			// Without an OutDevice there is no job to poll, so there is no wait and no resend.
			if( null == OutDevice){
				return false;
			}
			// Splits the wait into RetryWait × (1000 / HTTP_RETRYWAITSLEEP) sleeps of
			// HTTP_RETRYWAITSLEEP ms, about RetryWait seconds in all, checking for an abort before
			// each sleep so a cancel is noticed within one sleep; RetryWait 0 returns true at
			// once.
			for( int i = RetryWait * (1000 / CnmpiHttpComm.HTTP_RETRYWAITSLEEP), j = 0; j < i; j++){
				// ジョブキャンセルとみなす
				if( OutDevice.IsAbortJob(JobID) ) {
					ZENROTIX.Controller.Common.CCommonLog.outimagelog.LogToMemory(3, string.Format("  HTTP コマンド再送信 ジョブ {0} 中断受付", JobID.ToString()));
					return(false);
				}

				System.Threading.Thread.Sleep(CnmpiHttpComm.HTTP_RETRYWAITSLEEP );
			}
			return(true);
		}

		/// <summary>
		/// WebRequest用のファイル転送情報クラス
		/// </summary>
		private class CnmpiTransferObject : System.IDisposable
		{
			/// <summary>
			/// シリアライズデータ
			/// </summary>
			private System.IO.Stream m_DataStream;
			/// <summary>
			/// データ
			/// </summary>
			private byte[]   m_Data;
			
			/// <summary>
			/// Bytes written after the stream, such as the closing multipart boundary.
			/// </summary>
			public byte[]   m_EndData;
			/// <summary>
			/// データ量参照
			/// </summary>
			public long Length{ 
				// Sums whichever pieces are present; reading m_DataStream.Length needs a seekable
				// stream, which FileStream is. E.g. 200 part-header bytes, a 5000-byte file and 40
				// end bytes give 5240.
				get{ 
					long l_length = 0;
					if(m_DataStream != null){ l_length += m_DataStream.Length; }
					if(m_Data != null){ l_length += m_Data.Length; }
					if(m_EndData != null){ l_length += m_EndData.Length; }
					return l_length; } 
			}
			/// <summary>
			/// パラメータがないコンストラクタ
			/// </summary>
			public CnmpiTransferObject()
			{
				this.m_DataStream = null;
				this.m_Data = null;
				this.m_EndData = null;
			}
			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="dataStream">シリアライズデータ</param>
			public CnmpiTransferObject(System.IO.Stream dataStream)
				: this(dataStream, null, null)
			{
			}
			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="data">データ</param>
			public CnmpiTransferObject(byte[] data)
				: this( null, data, null)
			{
			}

			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="dataStream">添付ファイルイメージ</param>
			/// <param name="startData">添付ファイル先頭のデータ</param>
			/// <param name="endData">添付ファイル終了のデータ</param>
			public CnmpiTransferObject(System.IO.Stream dataStream, byte[] startData, byte[] endData)
			{
				this.m_DataStream = dataStream;
				this.m_Data    = startData;
				this.m_EndData = endData;
			}

			~CnmpiTransferObject() {}
			/// <summary>
			/// 廃棄
			/// </summary>
			public void Dispose()
			{
				// アドレス受け渡しなので
				if( null != m_DataStream ){
					m_DataStream.Dispose();
					m_DataStream = null;
				}
			}
			
			/**
			 * Http送信用のStreamへ書き込む
			 */
			public void Write(Stream reqStream)
			{
				// Writes start bytes, stream, end bytes, the same pieces Length counted, so the
				// bytes written match the ContentLength set beforehand.
				if( null != m_Data){
					// スタートデータの書き込み
					reqStream.Write(m_Data, 0, m_Data.Length);
				}

				if( null != m_DataStream){
					// ファイルデータの書き込み
					byte[] buffer = new byte[ 1024 ];
					int rw;
					// Rewinding lets a resend from excuteRequest write the whole file again rather
					// than nothing.
					m_DataStream.Position = 0;
					// Copies in 1 KB chunks until Read returns 0.
					while ((rw = m_DataStream.Read(buffer, 0, buffer.Length)) != 0) {
						reqStream.Write(buffer, 0, rw);
					}
				}

				if( null != m_EndData){
					// エンドーデータの書き込み
					reqStream.Write(m_EndData, 0, m_EndData.Length);
				}

				reqStream.Flush();
			}
		}
	}
}
