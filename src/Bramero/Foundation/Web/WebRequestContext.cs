/*
 * Holds the state of one request: its WebRequestData payload, key, route, header, and callbacks
 * for server error codes and for the parsed response. Protocol, GetRequest and
 * IsRequestDataAvailable all read through requestData, so SetRequestData must be called before
 * them or they throw NullReferenceException.
 */
using System;
using UnityEngine.Networking;
using Bramero.Foundation.Web.Protocol;
using Pathfinding.Serialization.JsonFx;

namespace Bramero.Foundation.Web
{
	public class WebRequestContext
	{
		public delegate bool ErrorCallback(string errorCode, string errorMessage);
		public delegate void SceneCallback(object responseBody);

		private WebRequestData requestData;
		private ErrorCallback errorCallback = null;
		private SceneCallback sceneCallback = null;
		private WebRequestHeader requestHeader = new WebRequestHeader();
		public Int64 RequestKey { get; set; }
		public string ActionRoute { get; set; }

		public void SetRequestData(WebRequestData data)
		{
			requestData = data;
		}

		public void SetErrorCallback(ErrorCallback callback)
		{
			errorCallback = callback;
		}

		public void SetSceneCallback(SceneCallback callback)
		{
			sceneCallback = callback;
		}

		/// <summary>
		/// Returns the handler's verdict; false sends WebResponseProcessorBase to its default error
		/// path. The callback is not null-checked, so it must be set on any registered context.
		/// </summary>
		public bool ProcessError(string errorCode, string errorMessage)
		{
			return errorCallback(errorCode, errorMessage);
		}

		public void ProcessSceneCallback(object responseBody)
		{
			// With no scene callback set, the parsed response is simply dropped here.
			sceneCallback?.Invoke(responseBody);
		}

		public bool IsRequestDataAvailable
		{
			get { return requestData.Request != null; }
		}

		public int Protocol
		{
			get { return requestData.Protocol; }
		}

		public WebRequestHeader Header
		{
			get { return requestHeader; }
		}

		public RequestBase GetRequest()
		{
			return requestData.Request;
		}

		public string MakeSerializedString()
		{
			string serialized = JsonWriter.Serialize(requestData.Request);
			// A null serialization becomes an empty string, so callers always get a non-null body.
			if (serialized != null)
				return serialized;

			return String.Empty;
		}
	}
}
