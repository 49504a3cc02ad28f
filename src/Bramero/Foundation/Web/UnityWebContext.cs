/*
 * Posts one RequestData to ServerUrl + Action and routes the result. A success goes to
 * recvCallback; network and HTTP errors go to errorCallback with a WebErrorReason. A static list
 * of in-flight contexts backs IsActive: each send adds this context and each completion branch
 * removes one entry. A 401 runs the authorizer once and resends with allowRecursiveCall false, so
 * a second 401 reports NotAuthorized instead of looping.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Profiling;
using System.Collections.Generic;

namespace Bramero.Foundation.Web
{
	public class RequestData
	{
		public long RequestKey;
		public string ServerUrl = string.Empty;
		public string Action = string.Empty;
		public string Data = string.Empty;

		public WebRequestHeader Headers = new WebRequestHeader();
	}

	public class UnityWebContext
	{
		public delegate void ResponseCallback(long requestKey, Dictionary<string, string> responseHeaders, string responseBody);
		public delegate void ErrorCallback(long requestKey, WebErrorReason reason, Dictionary<string, string> headers, string body);

		/// <summary>
		/// Remove drops one occurrence, so a context sent twice must finish twice before it leaves
		/// the list.
		/// </summary>
		private static List<UnityWebContext> ctxList = new List<UnityWebContext>();

		private ResponseCallback recvCallback = null;
		private ErrorCallback errorCallback = null;
		private IAuthorizer authorizer = null;

		public static bool IsActive
		{
			get
			{
				return ctxList.Count > 0;
			}
		}

		public void SetErrorCallback(ErrorCallback errorCallback)
		{
			this.errorCallback = errorCallback;
		}

		public void SetRecvCallback(ResponseCallback callback)
		{
			recvCallback = callback;
		}

		public void SetAuthorizer(IAuthorizer authorizer)
		{
			this.authorizer = authorizer;
		}

		public void SendWebRequest(RequestData request, bool allowRecursiveCall = true)
		{
			ctxList.Add(this);

			string serverUrl = request.ServerUrl;
			string action = request.Action;
			string data = request.Data;
			// Headers are rebuilt on every send, including the resend after a 401, so the current
			// static AccessToken is used each time.
			Dictionary<string, string> headers = request.Headers.MakeHeader(data);
			long requestKey = request.RequestKey;

			SimpleWebRequest.Post(serverUrl + action, data, headers, (www) =>
			{
				// network error happened
				if (www.isNetworkError)
				{
					// Network errors report null headers and pass the error text in the body
					// argument.
					errorCallback(requestKey, WebErrorReason.NetworkError, null,
									UnityWebRequestExtension.GetNetworkErrorString(www));
					ctxList.Remove(this);
					return;
				}

				// http error
				if (www.isHttpError)
				{
					var responseHeaders = www.GetResponseHeaders();
					switch (www.responseCode)
					{
						case 400:	// Bad Request
							// A 400 passes the response text so the handler can read the server's
							// error body.
							if (errorCallback != null) errorCallback(requestKey, WebErrorReason.BadRequest, responseHeaders, www.downloadHandler.text);
							ctxList.Remove(this);
							return;

						// http 인증 관련 에러처리
						case 401:	// Unauthorized
							// Removed before authorising; the resend adds the context again,
							// keeping the list balanced.
							ctxList.Remove(this);

							if (!allowRecursiveCall)
							{
								errorCallback(requestKey, WebErrorReason.NotAuthorized, responseHeaders, null);
							}
							else
							{
								authorizer.DoAuthRequest(request.ServerUrl, () =>
								{
									SendWebRequest(request, false);
								}, () =>
								{
									errorCallback(requestKey, WebErrorReason.NotAuthorized, responseHeaders, null);
								});
							}
							return;

						// 서버가 가용상태가 아닌 경우
						case 500:   // Internal Server Error
						case 502:   // Bad Gateway or Proxy Error
						case 503:   // Service Unavailable
						case 504:   // Gateway Time-out
						case 599:   // Network Connect TimeOut Error
						// Every other HTTP error status, the listed ones included, is reported as
						// NetworkError with a null body.
						default:
							{
								SendGAError(www);

								// 웹 요청 오류처리
								if (errorCallback != null)
								{
									errorCallback(requestKey, WebErrorReason.NetworkError, responseHeaders, null);
								}

								ctxList.Remove(this);

								// 사용자에게 중요한 fatal popup에 대해서는 없음
								return;
							}
					}
				}
				else
				{
					var responseHeaders = www.GetResponseHeaders();
					var responseBody = www.downloadHandler.text;

					// Invoked before the removal, so IsActive is still true inside the callback.
					recvCallback?.Invoke(requestKey, responseHeaders, responseBody);
					ctxList.Remove(this);
				}
			});
		}

		private static void SendGAError(UnityWebRequest www)
		{
		}
		private static void SendGADataError(UnityWebRequest www, string recvData)
		{
		}
	}
}
