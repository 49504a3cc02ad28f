namespace Bramero.Common.Prng
{
    /// <summary>
    /// xoshiro256** (D. Blackman and S. Vigna, public-domain reference): 256 bits of state, seeded
    /// from one 64-bit value through SplitMix64 as the reference recommends.
    /// </summary>
    public class XSR256SS
    {
        private ulong[] s = new ulong[4];

        private static ulong Rotl(ulong x, int k)
        {
            return (x << k) | (x >> (64 - k));
        }

        public XSR256SS(ulong seed)
        {
            var smix = new SplitMix64(seed);
            for (int i = 0; i < s.Length; i++)
            {
                s[i] = smix.Next();
            }
        }

        public ulong Next()
        {
            ulong result = Rotl(s[1] * 5, 7) * 9;
            ulong t = s[1] << 17;

            s[2] ^= s[0];
            s[3] ^= s[1];
            s[1] ^= s[2];
            s[0] ^= s[3];

            s[2] ^= t;
            s[3] = Rotl(s[3], 45);

            return result;
        }

        /// <summary>Advances the state by 2^128 calls of Next.</summary>
        public void Jump()
        {
            ulong[] jump = { 0x180ec6d33cfd0abaUL, 0xd5a61266f0c9392cUL, 0xa9582618e03fc9aaUL, 0x39abdc4529b1661cUL };
            var j = new ulong[4];
            for (int i = 0; i < jump.Length; i++)
            {
                for (int b = 0; b < 64; b++)
                {
                    if ((jump[i] & (1UL << b)) != 0)
                    {
                        for (int k = 0; k < 4; k++)
                        {
                            j[k] ^= s[k];
                        }
                    }
                    Next();
                }
            }
            s = j;
        }
    }
}
