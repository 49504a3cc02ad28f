/*
 * Turns a PRNG's 64-bit outputs into a byte keystream and XORs it over buffers in place, so
 * running the same keystream over the result restores the input.
 */
using Bramero.Common.Prng;
namespace Bramero.Foundation.Security
{
    public class PrngEncryptionProviderBase<T> where T : IPrngBase
    {
        private T prng;
        private ulong currentWord;
        private int offset;

        public PrngEncryptionProviderBase(T prng)
        {
            this.prng = prng;
            for (int i = 0; i < 16; i++)
                prng.Next();
        }

        private void Continue()
        {
            currentWord = prng.Next();
            offset = 0;
        }

        public byte NextByte()
        {
            if (offset == 0)
                Continue();
            // Bytes come out low to high: at offset 3 the shift is 24 and byte 3 is returned.
            // After offset 7 the mask wraps to 0, and the next call draws a new word.
            int bit = offset << 3;
            offset = (offset + 1) & 7;
            return (byte)(currentWord >> bit);
        }

        public void ProcessBytes(byte[] bytes)
        {
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] ^= NextByte();
        }
    }
}
