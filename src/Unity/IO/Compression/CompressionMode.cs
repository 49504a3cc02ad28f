/*
 * Stream direction flag; Decompress is 0 and so the default.
 */
namespace Unity.IO.Compression
{
    public enum CompressionMode
    {
        Decompress = 0,
        Compress = 1,
    }
}
