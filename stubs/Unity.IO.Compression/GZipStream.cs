// Stand-in for Unity.IO.Compression.GZipStream (the GZip stream UserBinary saves and loads the
// user file with). A plain stand-in: it is the BCL System.IO.Compression.GZipStream, opened with
// the mode that matches Unity.IO.Compression.CompressionMode (src/Unity/IO/Compression).
using System.IO;

namespace Unity.IO.Compression
{
    public class GZipStream : System.IO.Compression.GZipStream
    {
        public GZipStream(Stream stream, CompressionMode mode)
            : base(stream, mode == CompressionMode.Compress
                ? System.IO.Compression.CompressionMode.Compress
                : System.IO.Compression.CompressionMode.Decompress)
        {
        }
    }
}
