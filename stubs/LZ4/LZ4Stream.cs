// Stand-in for lz4net's LZ4 stream (LZ4.LZ4Stream, LZ4StreamMode, LZ4StreamFlags; PatchSystem
// decompresses the patch list and the patch files with it). A plain stand-in: it hands the work
// on to K4os.Compression.LZ4.Streams and reads and writes the LZ4 frame format, so it decompresses
// what it compresses itself and what K4os's LZ4Stream.Encode writes. Compress mode is not called
// by the project; it is here so that patch files can be made for it.
using System;
using System.IO;
using K4os.Compression.LZ4;
using K4os.Compression.LZ4.Streams;

namespace LZ4
{
    public enum LZ4StreamMode
    {
        Compress,
        Decompress,
    }

    [Flags]
    public enum LZ4StreamFlags
    {
        /// <summary>Compress mode compresses harder (LZ4 HC) at the cost of speed.</summary>
        HighCompression = 1,
    }

    /// <summary>
    /// Reads (Decompress) or writes (Compress) LZ4 data through the inner stream, which it closes
    /// when it is closed. blockSize is the size of the blocks Compress mode writes.
    /// </summary>
    public class LZ4Stream : Stream
    {
        readonly Stream inner;

        public LZ4Stream(Stream innerStream, LZ4StreamMode compressionMode, LZ4StreamFlags compressionFlags = 0, int blockSize = 1024 * 1024)
        {
            if (compressionMode == LZ4StreamMode.Compress)
            {
                LZ4EncoderSettings settings = new LZ4EncoderSettings
                {
                    CompressionLevel = (compressionFlags & LZ4StreamFlags.HighCompression) != 0 ? LZ4Level.L09_HC : LZ4Level.L00_FAST,
                    BlockSize = blockSize,
                };
                inner = K4os.Compression.LZ4.Streams.LZ4Stream.Encode(innerStream, settings, false);
            }
            else
            {
                inner = K4os.Compression.LZ4.Streams.LZ4Stream.Decode(innerStream, 0, false);
            }
        }

        // The members below are those that Stream leaves abstract; each hands on to the K4os stream.
        public override bool CanRead { get { return inner.CanRead; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return inner.CanWrite; } }
        public override long Length { get { throw new NotSupportedException(); } }

        public override long Position
        {
            get { return inner.Position; }
            set { throw new NotSupportedException(); }
        }

        public override void Flush()
        {
            inner.Flush();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            return inner.Read(buffer, offset, count);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            inner.Write(buffer, offset, count);
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
