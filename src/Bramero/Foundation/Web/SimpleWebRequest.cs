/*
 * Sends a request whose body is the UTF-8 bytes of a string, with the given headers, as a
 * coroutine run by WebTaskManager. The finished UnityWebRequest goes to the callback whatever the
 * outcome, so callers inspect its error flags and response code themselves.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Profiling;
using System.Text;
using System.Collections;
using System.Collections.Generic;

namespace Bramero.Foundation.Web
{
	public static class SimpleWebRequest
	{
		private const int kTimeoutSeconds = 10;

		public static void Get(string url, string data, Dictionary<string, string> headers, Action<UnityWebRequest> resCallback)
		{
			WebTaskManager.StartTask(SendRequestCo(url, "GET", data, headers, resCallback));
		}

		public static void Post(string url, string data, Dictionary<string, string> headers, Action<UnityWebRequest> resCallback)
		{
			WebTaskManager.StartTask(SendRequestCo(url, "POST", data, headers, resCallback));
		}

		static IEnumerator SendRequestCo(string url, string method, string data, Dictionary<string, string> headers, Action<UnityWebRequest> resCallback)
		{
			// A null data throws here.
			byte[] post_bytes = Encoding.UTF8.GetBytes(data);

			var www = new UnityWebRequest(url);
			// Unity counts this in seconds, so a request that gets no reply within 10 s ends as a
			// failed request.
			www.timeout = kTimeoutSeconds;
			www.method = method;
			www.downloadHandler = new DownloadHandlerBuffer();
			www.uploadHandler = new UploadHandlerRaw(post_bytes);

			www.SetRequestHeaders(headers);

			// Suspends the coroutine until the request completes or times out.
			yield return www.SendWebRequest();

			resCallback(www);
		}
	}
}
