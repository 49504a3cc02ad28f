using System.Collections.Generic;
using UnityEngine.Networking;

/// <summary>
/// Shared UnityWebRequest helpers for the patch downloader, the web callers and NFLU. An "ext
/// error" is any failed request: a network error, or an answer with an HTTP error status.
/// </summary>
public static class UnityWebRequestExtension
{
    public static string GetNetworkErrorString(UnityWebRequest www)
    {
        return www.error;
    }

    public static void SetRequestHeaders(this UnityWebRequest www, Dictionary<string, string> headers)
    {
        if (headers == null)
            return;

        foreach (var header in headers)
        {
            www.SetRequestHeader(header.Key, header.Value);
        }
    }

    /// <summary>
    /// Starts the request; the returned operation is yielded by the coroutines until done.
    /// </summary>
    public static UnityWebRequestAsyncOperation SendWebRequest_Unity(this UnityWebRequest www)
    {
        return www.SendWebRequest();
    }

    public static bool IsNetworkError(this UnityWebRequest www)
    {
        return www.isNetworkError;
    }

    public static bool IsExtError(this UnityWebRequest www)
    {
        return www.isNetworkError || www.isHttpError;
    }

    public static string GetExtErrorString(this UnityWebRequest www)
    {
        if (www.isNetworkError)
            return GetNetworkErrorString(www);

        return "HTTP " + www.responseCode + ": " + www.error;
    }
}
