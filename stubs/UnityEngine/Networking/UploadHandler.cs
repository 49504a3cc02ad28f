// Stand-in for UnityEngine.Networking.UploadHandler and UploadHandlerRaw (the body that
// SimpleWebRequest sends with a request). A plain stand-in: it holds the bytes UnityWebRequest sends.
namespace UnityEngine.Networking
{
    public class UploadHandler
    {
        internal byte[] data;
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }
}
