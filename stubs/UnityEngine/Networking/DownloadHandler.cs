// Stand-in for UnityEngine.Networking.DownloadHandler and DownloadHandlerBuffer (the part of
// Unity's web request that keeps the body it received), as NFLU, UnityWebContext and
// WebDownloader read it. A plain stand-in: the request hands it the body bytes.
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        /// <summary>Set by UnityWebRequest when the body is in; null while nothing was received.</summary>
        internal byte[] received;

        public byte[] data
        {
            get { return received; }
        }

        public string text
        {
            get { return received == null ? null : Encoding.UTF8.GetString(received); }
        }
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
    }
}
