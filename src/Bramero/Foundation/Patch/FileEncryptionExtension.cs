/*
 * Turns a key source string into a two-word key and builds a PRNG-based encryption provider from
 * it. MakeEncryptionProvider calls MakeEncryptionKey, which wraps the string in a fixed prefix and
 * suffix inside a SecureString, hashes its ASCII bytes with MD5 and splits the 16-byte digest into
 * two 64-bit words. Those words seed a new XRSR generator for each provider.
 */
using Bramero.Common.Prng;
using Bramero.Data.Serialization.Bsv;
using System;
using System.Collections.Generic;
using System.Security;
using System.Security.Cryptography;
using static Bramero.Foundation.Security.SecureStringExtensions;

namespace Bramero.Foundation.Patch
{
    public class FileEncryptionExtension
    {
        /// <summary>
        /// Holds both words with every bit flipped, so the raw fields never equal the digest words;
        /// A and B flip them back on each read.
        /// </summary>
        class EncryptionKey
        {
            ulong k0, k1;
            public ulong A { get { return k0 ^ ulong.MaxValue; } }
            public ulong B { get { return k1 ^ ulong.MaxValue; } }
            public EncryptionKey(ulong a, ulong b)
            {
                k0 = a ^ ulong.MaxValue;
                k1 = b ^ ulong.MaxValue;
            }
        }
        Dictionary<string, EncryptionKey> encKeyCache = new Dictionary<string, EncryptionKey>();

        public PrngEncryptionProvider<XRSR> MakeEncryptionProvider(string keySrc)
        {
            var key = MakeEncryptionKey(keySrc);
            return new PrngEncryptionProvider<XRSR>(new XRSR(), key.A, key.B);
        }

        EncryptionKey MakeEncryptionKey(string keySrc)
        {
            EncryptionKey ret;
            if (encKeyCache.TryGetValue(keySrc, out ret))
                return ret;

            SecureString ss = new SecureString();
            ss.Append("sea_salt_");
            // A key source containing any character above 127 makes Append throw here, before
            // anything is hashed.
            ss.Append(keySrc);
            ss.Append(":-)");

            ss.MakeReadOnly();

            var ansi = ss.ToAnsiBytes();

            var MD5 = new MD5CryptoServiceProvider();
            byte[] keyHash = MD5.ComputeHash(ansi);

            // BitConverter reads in the machine's byte order: digest bytes 0-7 become the first
            // word and bytes 8-15 the second.
            ulong a0 = BitConverter.ToUInt64(keyHash, 0);
            ulong a1 = BitConverter.ToUInt64(keyHash, 8);
            ret = new EncryptionKey(a0, a1);

            // clear everything
            a1 = 0;
            for (int i = 0; i < ansi.Length; ++i)
                ansi[i] = 0;
            for (int i = 0; i < keyHash.Length; ++i)
                keyHash[i] = 0;

            return ret;
        }
    }
}
