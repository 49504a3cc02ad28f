/*
 * Reads and writes a container that holds exactly two length-prefixed chunks, each of which may
 * have its payload XOR-encrypted with a PRNG keystream. BCCFile checks the signature and slices
 * the buffer into chunks. Each BCCChunk must have Initialize called before its Stream is used;
 * Initialize reads the encryption flag, decrypts in place when needed, and exposes the remaining
 * payload. Wipe overwrites a chunk's whole byte range with time-seeded pseudo-random bytes.
 */
using System;
using System.Collections.Generic;
using Bramero.Common.Prng;

namespace Bramero.Data.Serialization.Bsv
{
    public class BCCChunk
    {
        /// <summary>
        /// Covers the whole chunk, including the flag byte and the optional 4-byte key.
        /// </summary>
        BufferStream stream;
        public bool Encrypted; 
        BufferStream decryptedStream;
        /// <summary>
        /// Null until Initialize has run.
        /// </summary>
        public BufferStream Stream
        {
            get { return decryptedStream; }
        }

        public BCCChunk(byte[] buffer, int offset, int length)
        {
            stream = new BufferStream(buffer, offset, length);
        }

        public void Initialize()
        {
            Encrypted = stream.ReadBool();
            if (Encrypted)
            {
                // The stored key is folded into both halves of the 64-bit base key. For example,
                // chunkKey 0x12345678 XORs kXspKey with 0x1234567812345678, which matches how
                // BCCFileWriter derives its key.
                var chunkKey = stream.ReadU32();
                var key = BCCFile.kXspKey;
                key ^= chunkKey;
                key ^= (ulong)chunkKey << 32;

                var provider = new PrngEncryptionProvider<XSP>(new XSP(), key);
                var bytes = stream.Bytes;
                // Decrypts in place from just after the key to the end of the chunk, one keystream
                // byte per payload byte.
                for (int i = stream.Pointer; i < stream.Offset + stream.Length; i++)
                {
                    bytes[i] = (byte)(bytes[i] ^ provider.NextByte());
                }
            }

            // Skips the bytes already consumed. With Offset 8 and Length 105, an encrypted chunk
            // leaves Pointer at 13 and a 100-byte payload. An unencrypted chunk leaves Pointer at
            // 9 and 104 bytes.
            decryptedStream = new BufferStream(stream.Bytes, stream.Pointer, stream.Length - (stream.Pointer - stream.Offset));
        }

        public void Wipe()
        {
            // The timestamp only seeds filler bytes, so the overwritten content is not
            // reproducible from any file key.
            ulong key = (ulong)System.Diagnostics.Stopwatch.GetTimestamp();
            var provider = new PrngEncryptionProvider<Bramero.Common.Prng.XSP>(new Bramero.Common.Prng.XSP(), key);
            for (int i = stream.Offset; i < stream.Offset + stream.Length; i++)
            {
                stream.Bytes[i] = provider.NextByte();
            }
        }
    }

    public class BCCFile
    {
        internal const uint kHeaderSignature = 1111111111u;
        internal const uint kLengthObfKey = 174398u;
        internal const ulong kXspKey = 7037951259039272997UL;

        /// <summary>
        /// Returns false when the path does not exist. Otherwise it compares the first four bytes
        /// against kHeaderSignature, without parsing any chunks.
        /// </summary>
        public static bool CheckValidFile(string path)
        {
            System.IO.Stream fs = null;

            if (System.IO.File.Exists(path))
            {
                fs = System.IO.File.OpenRead(path);
            }

            if (fs == null)
                return false;

            bool keyMatched = false;

            using (fs)
            {
                uint result = 0;
                uint compare = kHeaderSignature;

                int byte0 = fs.ReadByte();
                int byte1 = fs.ReadByte();
                int byte2 = fs.ReadByte();
                // The four bytes are assembled with the first byte read as the least significant.
                result = (uint)fs.ReadByte() << (3 * 8);
                result |= ((uint)byte2 << (2 * 8));
                result |= ((uint)byte1 << 8);
                result |= ((uint)byte0 << 0);
                if (compare == result)
                {
                    keyMatched = true;
                }
            }
            return keyMatched;
        }

        List<BCCChunk> chunks = new List<BCCChunk>();

        /// <summary>
        /// Throws when the signature differs. It does not check that either chunk length fits
        /// inside the buffer.
        /// </summary>
        public BCCFile(byte[] buffer, int offset, int length)
        {
            var stream = new BufferStream(buffer, offset, length);

            var signature = stream.ReadU32();

            if (signature != BCCFile.kHeaderSignature)
            {
                throw new Exception("Invalid BCC");
            }

            const byte chunkCount = 2;

            for (int i = 0; i < chunkCount; ++i)
            {
                var encodedLength = stream.ReadU32();
                // Each stored length is XORed with kLengthObfKey, so applying the same XOR again
                // restores the chunk size in bytes.
                var chunkSize = (encodedLength ^ kLengthObfKey);
                var offs = stream.Pointer;

                // Chunk offsets are absolute positions in buffer, taken from the stream's current
                // Pointer.
                var chunk = new BCCChunk(buffer, stream.Pointer, (int)chunkSize);
                chunks.Add(chunk);

                // Moves past the chunk body so the next read gets the following length field.
                stream.Pointer = offs + (int)chunkSize;
            }
        }

        public BCCChunk GetChunk(int idx)
        {
            return chunks[idx];
        }
    }
}
