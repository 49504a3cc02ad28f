/*
 * Builds RequestData from the configured base URL and action and sends it through a fresh
 * UnityWebContext for each call, passing on the same callbacks and authorizer. The last 100
 * requests are kept so RetryRequest can resend one by key. Before any network call, reqCallback is
 * asked for a local reply. A non-empty reply goes straight to recvCallback with a "Req-Enc: false"
 * header, and nothing is sent.
 */
using System;
using System.Collections.Generic;

namespace Bramero.Foundation.Web
{
	public class WebCaller
	{
		public delegate string WebReqCallback(Int64 requestKey, string requestBody);

		private string serverUrl = "";
		private string action = "";

		// retry requests
		private List<RequestData> retryContextList = new List<RequestData>();

		private IAuthorizer authorizer;
		private UnityWebContext.ResponseCallback recvCallback;
		private UnityWebContext.ErrorCallback errorCallback;
		private WebReqCallback reqCallback;

		public bool IsActive
		{
			get { return UnityWebContext.IsActive; }
		}

		public void SetAuthorizer(IAuthorizer authorizer)
		{
			this.authorizer = authorizer;
		}

		public void SetErrorCallback(UnityWebContext.ErrorCallback errorCallback)
		{
			this.errorCallback = errorCallback;
		}

		public void SetRecvCallback(UnityWebContext.ResponseCallback callback)
		{
			recvCallback = callback;
		}

		public void SetRequestCallback(WebReqCallback callback)
		{
			reqCallback = callback;
		}

		public void SetBaseUrl(string url)
		{
			serverUrl = url;
		}

		public void SetAction(string action)
		{
			this.action = action;
		}

		public void Request(long requestKey, string data, WebRequestHeader headers)
		{
			// REST call
			var request = new RequestData
			{
				RequestKey = requestKey,
				ServerUrl = serverUrl,
				Action = action,
				Data = data,
				Headers = headers,
			};

			retryContextList.Add(request);
			// Keeps at most 100 entries: after keys 1 to 101 are requested, key 1 is evicted.
			if (retryContextList.Count > 100)
			{
				retryContextList.RemoveAt(0);
			}

			// Called without a null check, so SetRequestCallback must come before Request. The
			// request is already cached even when answered locally.
			string requestBody = reqCallback(requestKey, data);
			if (!string.IsNullOrEmpty(requestBody))
			{
				recvCallback(requestKey, new Dictionary<string, string>()
				{
					{ "Req-Enc", "false" },
				}, requestBody);
				return;
			}

			var ctx = new UnityWebContext();
			ctx.SetRecvCallback(recvCallback);
			ctx.SetErrorCallback(errorCallback);
			ctx.SetAuthorizer(authorizer);
			ctx.SendWebRequest(request, true);
		}

		public void RetryRequest(long requestKey)
		{
			// Searches newest first, so if a key was reused the latest request wins. An unknown or
			// evicted key sends nothing.
			for(int i = retryContextList.Count - 1; i >= 0; i--)
			{
				var cachedRetryContext = retryContextList[i];
				if(cachedRetryContext.RequestKey == requestKey)
				{
					var ctx = new UnityWebContext();
					ctx.SetRecvCallback(recvCallback);
					ctx.SetErrorCallback(errorCallback);
					ctx.SetAuthorizer(authorizer);
					ctx.SendWebRequest(cachedRetryContext, true);
					return;
				}
			}
		}
	}
}
