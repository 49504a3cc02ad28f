/*
 * Builds a two-chunk container in the layout BCCFile reads. The first chunk holds bsv unencrypted.
 * The second holds csv, encrypted with a keystream keyed from the MD5 of bsv. The csv bytes are
 * XORed in the caller's own array before being copied, so the caller's csv segment is changed.
 */
using System;
using System.Security.Cryptography;
using Bramero.Common.Prng;

namespace Bramero.Data.Serialization.Bsv
{
    public class BCCFileWriter
    {
        public ArraySegment<byte> Write(ArraySegment<byte> bsv, ArraySegment<byte> csv)
        {
            var stream = new BufferStream(new byte[1024], 0, 0);

            stream.WriteU32(BCCFile.kHeaderSignature);
            // The +1 counts the false flag byte written before the bsv bytes.
            stream.WriteU32(((uint)bsv.Count + 1) ^ BCCFile.kLengthObfKey);

            //bsv
            stream.WriteBool(false);
            stream.Write(bsv.Array, bsv.Offset, bsv.Count);

            var md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            var hash = md5.ComputeHash(bsv.Array, bsv.Offset, bsv.Count);
            md5.Dispose();
            var key  = BitConverter.ToUInt32(hash, 0);
            var key2 = BitConverter.ToUInt32(hash, 4);

            // Mixes the first two 32-bit words of the MD5 with a constant, so the key depends only
            // on the bsv content.
            var chunkKey = key ^ key2 ^ 2222222222u;

            var xspKey = BCCFile.kXspKey;
            xspKey ^= chunkKey;
            xspKey ^= (ulong)chunkKey << 32;
            // Uses the same key expansion as BCCChunk.Initialize, so the reader's keystream
            // matches this one byte for byte.
            PrngEncryptionProvider<XSP> provider = new PrngEncryptionProvider<XSP>(new XSP(), xspKey);

            //csv
            var bytes = csv.Array;
            // Encrypts in place, so csv.Array no longer holds plain text after this loop.
            for (int i = csv.Offset; i < csv.Offset + csv.Count; i++)
            {
                bytes[i] = (byte)(bytes[i] ^ provider.NextByte());
            }

            // The +5 covers the flag byte and the 4-byte chunkKey.
            stream.WriteU32((uint)(csv.Count + 5) ^ BCCFile.kLengthObfKey);

            //csv
            stream.WriteBool(true);
            // chunkKey is stored so that BCCChunk.Initialize can rebuild the same key.
            stream.WriteU32(chunkKey);
            stream.Write(csv.Array, csv.Offset, csv.Count);

            // Covers only the bytes written, from the stream's Offset over its Length.
            return new ArraySegment<byte>(stream.Bytes, stream.Offset, stream.Length);
        }
    }
}
