/*
 * Wraps one WebResponse so callers can read its HTTP status, a few named headers and its body
 * text, and close it. Every accessor first checks for a null response, which is what remains after
 * Close or what wraps a request that could not be created, and then gives NoContent, null or an
 * empty string instead of throwing. Close, Dispose and the finalizer all close the underlying
 * response and clear the field, so a second call does nothing.
 */
using System;
using System.Collections;
using System.Net;

namespace ZENROTIX.OutDeviceIf { 
	/// <summary>
	/// Http 受信応答クラス
	/// </summary>
	public class CnmpiHttpResponse : IDisposable
	{
		/// <summary>
		/// 接続情報（.NET の HttpWebResponse）
		/// </summary>
		protected WebResponse m_WebResponse;

		/// <summary>
		/// 接続情報
		/// </summary>
		public WebResponse Connection
		{
			get{ return m_WebResponse; }
		}

		/// <summary>
		/// HTTP ステータス参照
		/// </summary>
		public HttpStatusCode Status
		{
			// With a non-null response, the cast requires it to be an HttpWebResponse.
			get{ return m_WebResponse != null ? (m_WebResponse as HttpWebResponse).StatusCode : HttpStatusCode.NoContent; }
		}
		
		/// <summary>
		/// AWS用ユニークID参照
		/// </summary>
		public string XAmzId
		{
			// Headers.Get returns null when the header is absent.
			get{ return m_WebResponse != null ? m_WebResponse.Headers.Get("x-amz-id-2") : null; }
		}

		/// <summary>
		/// AWS用リクエストID参照
		/// </summary>
		public string XAmzRequestId
		{
			get{ return m_WebResponse != null ? m_WebResponse.Headers.Get("x-amz-request-id") : null; }
		}
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="response">.NET の HttpWebResponse</param>
		public CnmpiHttpResponse(WebResponse response)
		{
			m_WebResponse = response;
		}
		
		/// <summary>
		/// Closes the response if the owner never disposed it, at a time the garbage collector
		/// chooses.
		/// </summary>
		~CnmpiHttpResponse()
		{
			this.Close();
		}
		
		/// <summary>
		/// 通信クローズ
		/// </summary>
		public void Dispose()
		{
			this.Close();
		}
		
		/// <summary>
		/// 通信クローズ
		/// </summary>
		public void Close()
		{
			if (m_WebResponse != null) {
				m_WebResponse.Close();
				m_WebResponse = null;
			}
		}
		
		/// <summary>
		/// 受信文字列配列取得
		/// </summary>
		public string GetResponseMessage()
		{
			string strResult = string.Empty;
			try {
				if (m_WebResponse != null) {
					// Reads the body from the response stream; any failure is logged and leaves
					// the empty string as the result.
					strResult = CnmpiHttpUtils.ResponseStreamToMessage(m_WebResponse.GetResponseStream());
				} else {
					ZENROTIX.Controller.Common.CCommonLog.outimagelog.LogToMemory(0, "CnmpiHttpResponse::GetResponseMessage() - null http response returned");
				}
			} catch (Exception e) {
				ZENROTIX.Controller.Common.CCommonLog.outimagelog.LogToMemory(0, "CnmpiHttpResponse::GetResponseMessage() Exception !!! " + e.Message);
				ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.outimagelog, e.StackTrace);
				ZENROTIX.Controller.Common.CCommonLog.outimagelog.FileOut();
			}
			return strResult;
		}

		/// <summary>
		/// 応答ヘッダ（キー,値）取得
		/// </summary>
		public SortedList GetResponseHeaders()
		{
			System.Collections.SortedList headers = null;
			if (m_WebResponse != null) {
				headers = CnmpiHttpUtils.GetHeaders(m_WebResponse.Headers);
			}
			// Null rather than an empty list when there is no response.
			return(headers);
		}
		
		/// <summary>
		/// 応答ヘッダ（キー,値）取得
		/// </summary>
		public string GetResponseHeadersMessage()
		{
			string strResult = string.Empty;

			if (m_WebResponse != null) {
				strResult = CnmpiHttpUtils.GetHeadersMessage(m_WebResponse.Headers);
			}
			return strResult;
		}
	}
}
