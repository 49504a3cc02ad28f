// Stand-in for UnityEngine.Networking.UnityWebRequest (Unity's web request), the members that
// NFLU, SimpleWebRequest, UnityWebContext, WebDownloader and the framework's UnityWebRequestExtension
// call. A plain stand-in: http(s) URLs go out through one shared System.Net.Http.HttpClient, and
// file:// URLs and plain paths are read from disk. SendWebRequest starts the work as a Task; the
// request and its UnityWebRequestAsyncOperation report isDone once the answer is in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        readonly string url;
        readonly List<KeyValuePair<string, string>> requestHeaders = new List<KeyValuePair<string, string>>();
        CancellationTokenSource cancel;
        Dictionary<string, string> responseHeaders;
        volatile bool done;
        volatile bool aborted;

        public UnityWebRequest(string url)
        {
            this.url = url;
            method = "GET";
        }

        public static UnityWebRequest Get(string uri)
        {
            var request = new UnityWebRequest(uri);
            request.downloadHandler = new DownloadHandlerBuffer();
            return request;
        }

        public string method { get; set; }

        /// <summary>Seconds; 0 waits without limit.</summary>
        public int timeout { get; set; }

        public DownloadHandler downloadHandler { get; set; }

        public UploadHandler uploadHandler { get; set; }

        public long responseCode { get; private set; }

        public string error { get; private set; }

        public bool isNetworkError { get; private set; }

        public bool isHttpError
        {
            get { return responseCode >= 400; }
        }

        public bool isDone
        {
            get { return done; }
        }

        /// <summary>
        /// No check is made on the name here, unlike Unity, which rejects a null or empty header
        /// name. Repeats stay in the list, and when the request goes out each one replaces the
        /// earlier value, so the last call wins as in Unity.
        /// </summary>
        public void SetRequestHeader(string name, string value)
        {
            requestHeaders.Add(new KeyValuePair<string, string>(name, value));
        }

        public Dictionary<string, string> GetResponseHeaders()
        {
            return responseHeaders;
        }

        /// <summary>
        /// The work runs on a thread-pool task, so responseCode, error, the headers and the body
        /// are filled in from another thread, with done set last; read them only after isDone.
        /// Unity throws if a request is sent a second time, but a second call here starts another
        /// task on the same request.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            cancel = new CancellationTokenSource();
            if (timeout > 0)
            {
                cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
            }
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase)
                || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                var token = cancel.Token;
                Task.Run(() => SendHttp(token));
            }
            else
            {
                Task.Run(ReadFile);
            }
            return new UnityWebRequestAsyncOperation(this);
        }

        public void Dispose()
        {
            if (cancel != null && !done)
            {
                aborted = true;
                cancel.Cancel();
            }
        }

        async Task SendHttp(CancellationToken token)
        {
            try
            {
                var message = new HttpRequestMessage(new HttpMethod(method), url);
                if (uploadHandler != null)
                {
                    message.Content = new ByteArrayContent(uploadHandler.data ?? new byte[0]);
                    message.Content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                }
                foreach (var header in requestHeaders)
                {
                    if (header.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                    {
                        if (message.Content != null)
                        {
                            message.Content.Headers.Remove(header.Key);
                            message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                        }
                    }
                    else
                    {
                        message.Headers.Remove(header.Key);
                        message.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                }

                using (var response = await client.SendAsync(message, token))
                {
                    byte[] body = await response.Content.ReadAsByteArrayAsync(token);
                    var headers = new Dictionary<string, string>();
                    foreach (var header in response.Headers.Concat(response.Content.Headers))
                    {
                        headers[header.Key] = string.Join(", ", header.Value);
                    }
                    responseHeaders = headers;
                    responseCode = (long)response.StatusCode;
                    if (downloadHandler != null)
                    {
                        downloadHandler.received = body;
                    }
                    if (responseCode >= 400)
                    {
                        error = string.Format("HTTP/{0} {1} {2}", response.Version, responseCode, response.ReasonPhrase);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                Fail(aborted ? "Request aborted" : "Request timeout");
            }
            catch (HttpRequestException e)
            {
                Fail(e.HttpRequestError == HttpRequestError.NameResolutionError
                    ? "Cannot resolve destination host" : "Cannot connect to destination host");
            }
            catch (Exception e)
            {
                Fail(e.Message);
            }
            done = true;
        }

        /// <summary>
        /// A file:// URL or a plain path. A missing file answers 404, as a server would.
        /// </summary>
        void ReadFile()
        {
            string path = url;
            if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                path = Uri.UnescapeDataString(path.Substring("file://".Length));
                while (path.StartsWith("//"))
                {
                    path = path.Substring(1);
                }
                // file:///C:/... on Windows
                if (path.Length > 2 && path[0] == '/' && path[2] == ':')
                {
                    path = path.Substring(1);
                }
            }
            try
            {
                byte[] body = File.ReadAllBytes(path);
                responseCode = 200;
                if (downloadHandler != null)
                {
                    downloadHandler.received = body;
                }
            }
            catch (Exception e) when (e is FileNotFoundException || e is DirectoryNotFoundException)
            {
                responseCode = 404;
                error = "HTTP/1.1 404 Not Found";
            }
            catch (Exception e)
            {
                Fail(e.Message);
            }
            done = true;
        }

        void Fail(string message)
        {
            responseCode = 0;
            isNetworkError = true;
            error = message;
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        readonly UnityWebRequest request;

        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            this.request = request;
        }

        public override bool isDone
        {
            get { return request.isDone; }
        }
    }
}
