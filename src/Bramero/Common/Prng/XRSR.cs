using System;

namespace Bramero.Common.Prng
{
    /// <summary>
    /// xoroshiro128+ (D. Blackman and S. Vigna, public-domain reference, rotations 24/16/37): 128
    /// bits of state, the output is the sum of the two state words.
    /// </summary>
    public class XRSR : IPrng
    {
        private ulong s0;
        private ulong s1;

        private static ulong Rotl(ulong x, int k)
        {
            return (x << k) | (x >> (64 - k));
        }

        public void Initialize(UInt64 s0, UInt64 s1)
        {
            this.s0 = s0;
            this.s1 = s1;
        }

        public ulong Next()
        {
            ulong x = s0;
            ulong y = s1;
            ulong result = x + y;
            y ^= x;
            s0 = Rotl(x, 24) ^ y ^ (y << 16);
            s1 = Rotl(y, 37);
            return result;
        }

        /// <summary>A value in [0, n).</summary>
        public ulong Next(ulong n)
        {
            return Next() % n;
        }

        /// <summary>Advances the state by 2^64 calls of Next.</summary>
        public void Jump()
        {
            ulong[] jump = { 0xdf900294d8f554a5UL, 0x170865df4b3201fcUL };
            ulong j0 = 0;
            ulong j1 = 0;
            for (int i = 0; i < jump.Length; i++)
            {
                for (int b = 0; b < 64; b++)
                {
                    if ((jump[i] & (1UL << b)) != 0)
                    {
                        j0 ^= s0;
                        j1 ^= s1;
                    }
                    Next();
                }
            }
            s0 = j0;
            s1 = j1;
        }
    }
}
