using System;

namespace Bramero.Common.Prng
{
    /// <summary>
    /// xorshift128+ (S. Vigna, public-domain reference): 128 bits of state, the output is the sum
    /// of the two state words.
    /// </summary>
    public class XSP : IPrng
    {
        private ulong s0;
        private ulong s1;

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
            s0 = y;
            x ^= x << 23;
            s1 = x ^ y ^ (x >> 18) ^ (y >> 5);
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
            ulong[] jump = { 0x8a5cd789635d2dffUL, 0x121fd2155c472f96UL };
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
