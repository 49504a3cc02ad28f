namespace Bramero.Common.Prng
{
    /// <summary>
    /// xoroshiro128+ (D. Blackman and S. Vigna, public-domain reference, rotations 24/16/37): 128
    /// bits of state, the output is the sum of the two state words.
    /// </summary>
    public class XRSR : Prng128
    {
        private static ulong Rotl(ulong x, int k)
        {
            return (x << k) | (x >> (64 - k));
        }

        public override ulong Next()
        {
            ulong x = s0;
            ulong y = s1;
            ulong result = x + y;
            y ^= x;
            s0 = Rotl(x, 24) ^ y ^ (y << 16);
            s1 = Rotl(y, 37);
            return result;
        }

        /// <summary>Advances the state by 2^64 calls of Next.</summary>
        public override void Jump()
        {
            Jump(new ulong[] { 0xdf900294d8f554a5UL, 0x170865df4b3201fcUL });
        }
    }
}
