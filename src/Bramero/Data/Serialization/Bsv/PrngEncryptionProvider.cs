/*
 * Turns a seeded IPrng into a byte keystream for XOR encryption. Each constructor builds the
 * generator's two 64-bit seed words in a different way, then discards 16 outputs. NextByte slices
 * each 64-bit output into 8 bytes. Because XOR is its own inverse, running the same key over the
 * data a second time restores it.
 */
using Bramero.Common.Prng;

namespace Bramero.Data.Serialization.Bsv
{
    public class PrngEncryptionProvider<T> where T : IPrng
    {
        private T prng;

        ulong currentWord;
        int offset;

        public PrngEncryptionProvider(T prng, ulong key1, ulong key2)
        {
            // The first 16 outputs are thrown away in every constructor, so encrypting and
            // decrypting must both use the same constructor for their keystreams to agree.
            prng.Initialize(key1, key2);

            for (int i = 0; i < 16; i++)
            {
                prng.Next();
            }

            this.prng = prng;
        }

        public PrngEncryptionProvider(T prng, ulong key)
        {
            // A single key is widened by taking SplitMix64's first output as the second seed word.
            var smix = new SplitMix64(key);
            var key2 = smix.Next();
            prng.Initialize(key, key2);

            for (int i = 0; i < 16; i++)
            {
                prng.Next();
            }

            this.prng = prng;
        }

        public PrngEncryptionProvider(T prng, int key)
        {
            // The int key is shifted into the two fixed constants, at bit 32 for the first word
            // and bit 16 for the second.
            prng.Initialize(16306769427172274070UL ^ ((ulong)key << 32), 6372668087440736104UL ^ ((ulong)key << 16));

            for (int i = 0; i < 16; i++)
            {
                prng.Next();
            }

            this.prng = prng;
        }

        void Continue()
        {
            currentWord = prng.Next();
            offset = 0;
        }

        /// <summary>
        /// Returns the bytes of each word low byte first. For example, the word 0x0807060504030201
        /// yields 01, 02, and so on up to 08; after the 8th byte, offset wraps to 0 and a new word
        /// is drawn.
        /// </summary>
        public byte NextByte()
        {
            if (offset == 0)
            {
                Continue();
            }
            int bitShifted = offset << 3;
            byte result = (byte)(currentWord >> bitShifted);

            offset = (offset + 1) & 7;
            return result;
        }

        /// <summary>
        /// XORs the whole array in place, continuing the keystream from wherever earlier NextByte
        /// calls left it.
        /// </summary>
        public void ProcessBytes(byte[] bytes)
        {
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] ^= NextByte();
            }
        }
    }
}
