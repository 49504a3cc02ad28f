/*
 * Sends server replies to handler methods found by reflection. Initialize builds a table indexed
 * by protocol number, binding each slot to a non-public instance method whose name matches the
 * protocol's entry in the name table. ResponseCallback and ErrorCallback match UnityWebContext's
 * callback signatures. They look up the WebRequestContext by key, parse the body into a
 * dictionary, run the protocol handler and scene callback or the error handlers, and remove the
 * request from webRequestManager. Subclasses supply CleanupLoading, OnDefaultError and
 * ProcessDefaultError.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Reflection;
using Pathfinding.Serialization.JsonFx;
using Bramero.Foundation.Web.Protocol;

namespace Bramero.Foundation.Web
{
	public class WebResponseProcessorBase
	{
		public WebRequestManager webRequestManager;

		private class ProtocolElement
		{
			public bool Encrypted;
			public string ProtocolName;
			public Callback RecvCallback;
		}

		private delegate void Callback(RequestBase request, object result);
		private ProtocolElement[] protocolList;
		private IEncryptor encryptor;
		private bool useEncryption;

		public void SetEncryptor(IEncryptor encryptor)
		{
			this.encryptor = encryptor;
		}

		public bool IsProtocolEncrypted(int protocol)
		{
			// Indexes the table directly, so a protocol outside 0..maxProtocolCount-1 throws.
			return protocolList[protocol].Encrypted;
		}

		protected virtual void CleanupLoading() { }
		protected virtual void OnDefaultError(WebRequestContext retryContext) { }
		protected virtual void ProcessDefaultError(long requestKey, string code, string message) { }

		/// <summary>
		/// protocolNameTable needs at least maxProtocolCount entries. Slots with no matching method
		/// keep a null RecvCallback and are skipped on replies.
		/// </summary>
		protected void Initialize(int maxProtocolCount, string[] protocolNameTable)
		{
			protocolList = new ProtocolElement[maxProtocolCount];
			for (int i = 0; i < protocolList.Length; ++i)
			{
				protocolList[i] = new ProtocolElement();
			}

			// 응답 처리기가 있는지 처리하기
			var methodList = GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Instance);
			for (int protocol = 0; protocol < protocolList.Length; ++protocol)
			{
				var protocolName = protocolNameTable[protocol];
				// With overloads sharing a name, FirstOrDefault takes whichever GetMethods lists
				// first. CreateDelegate throws if that method lacks the (RequestBase, object)
				// signature.
				var handler = methodList.Where(p => p.Name == protocolName).FirstOrDefault();
				if (handler != null)
				{
					protocolList[protocol].ProtocolName = protocolName;
					protocolList[protocol].RecvCallback =
						(Callback)Delegate.CreateDelegate(typeof(Callback), this, handler);
				}
			}
		}

		private void CleanupRequest(long requestKey)
		{
			webRequestManager.RemoveCompletedRequest(requestKey);
		}

		private string DecryptString(Dictionary<string, string> responseHeaders, string responseBody)
		{
			return responseBody;
		}

		// 응답 처리는 하지만 Error에 대한 처리는 하지 않는 함수
		private Dictionary<string, object> DeserializeResponse(WebRequestContext requestCtx,
												Dictionary<string, string> headers, string responseBody)
		{
			if (responseBody == null)
			{
				// Every failure path here removes the request and calls OnDefaultError, so callers
				// only need to return on null.
				if (requestCtx != null) CleanupRequest(requestCtx.RequestKey);
				OnDefaultError(null);
				return null;
			}

			Dictionary<string, object> responseDic = null;
			try
			{
				responseDic = JsonReader.Deserialize<Dictionary<string, object>>(responseBody);
			}
			catch (JsonDeserializationException)
			{
				responseDic = null;

				// 에러 이유는 파악하지 못했으나,
				// 잘못된 값이 들어왔으니 대응조치는 해야한다. 이전 기록을 지운다.
				if (responseBody.StartsWith("<") && requestCtx != null && requestCtx.IsRequestDataAvailable)
				{
					CleanupRequest(requestCtx.RequestKey);
					OnDefaultError(requestCtx);

					return null;
				}
			}

			// Reached when parsing failed or the body was the JSON literal null; the context is
			// passed so the subclass may retry it.
			if (responseDic == null)
			{
				if (requestCtx != null) CleanupRequest(requestCtx.RequestKey);
				OnDefaultError(requestCtx);
				return null;
			}

			return responseDic;
		}

		public void ResponseCallback(long requestKey, Dictionary<string, string> responseHeaders, string responseBody)
		{
			// Runs first on every reply, including ones whose key is no longer registered.
			CleanupLoading();

			WebRequestContext requestCtx = webRequestManager.FindRequest(requestKey);
			var responseData = DeserializeResponse(requestCtx, responseHeaders, responseBody);
			// A reply for a key no longer registered has no request to answer.
			if (responseData == null || requestCtx == null) return;

			int protocol = requestCtx.Protocol;
			RequestBase reqBase = requestCtx.GetRequest();

			var protocolObj = protocolList[protocol];
			bool exceptionOccured = false;
			try
			{
				if(protocolObj.RecvCallback != null)
				{
					protocolObj.RecvCallback(reqBase, responseData);
				}
			}
			catch (InvalidCastException)
			{
				exceptionOccured = true;
				CleanupRequest(requestKey);
				OnDefaultError(null);
				return;
			}

			if (!exceptionOccured)
			{
				try
				{
					requestCtx.ProcessSceneCallback(responseData);
				}
				catch (InvalidCastException)
				{
					CleanupRequest(requestKey);
					OnDefaultError(null);
					return;
				}
			}

			CleanupRequest(requestKey);
		}

		public void ErrorCallback(long requestKey, WebErrorReason reason, Dictionary<string, string> headers, string responseBody)
		{
			CleanupLoading();

			WebRequestContext requestCtx = webRequestManager.FindRequest(requestKey);
			// These reasons skip parsing and go straight to the default error with the context.
			if (reason == WebErrorReason.BadRequest || reason == WebErrorReason.NotAuthorized)
			{
				CleanupRequest(requestKey);
				OnDefaultError(requestCtx);
				return;
			}

			// An HTTP 5xx arrives with a null body, so this calls OnDefaultError(null). A network
			// error passes its error text, which ends in OnDefaultError with the context unless it
			// parses as a JSON object.
			Dictionary<string, object> responseData = DeserializeResponse(requestCtx, headers, responseBody);
			if (responseData == null)
			{
				// DeserializeResponse already removed the request. Removing again is harmless
				// because Dictionary.Remove ignores missing keys.
				CleanupRequest(requestKey);
				return;
			}

			// Fills ErrorCode and ErrorMessage from the dictionary entries of the same names;
			// absent entries leave them null.
			var errorRes = JsonReader.CoerceType<JsonErrorResponse>(responseData);
			// The default handler runs when no context exists or the context's own handler returns
			// false.
			if (requestCtx == null || !requestCtx.ProcessError(errorRes.ErrorCode, errorRes.ErrorMessage))
			{
				ProcessDefaultError(requestKey, errorRes.ErrorCode, errorRes.ErrorMessage);
			}

			CleanupRequest(requestKey);
		}
	}
}
