using System;

namespace Bramero.Common.Prng
{
    /// <summary>
    /// What the two 128-bit generators (XSP, XRSR) share: two words of state, seeding, a value
    /// in [0, n) and the jump, which differs only in its polynomial.
    /// </summary>
    public abstract class Prng128 : IPrng
    {
        protected ulong s0;
        protected ulong s1;

        public void Initialize(UInt64 s0, UInt64 s1)
        {
            this.s0 = s0;
            this.s1 = s1;
        }

        public abstract ulong Next();

        /// <summary>A value in [0, n).</summary>
        public ulong Next(ulong n)
        {
            return Next() % n;
        }

        public abstract void Jump();

        /// <summary>Advances the state by 2^64 calls of Next, by the generator's jump polynomial.</summary>
        protected void Jump(ulong[] jump)
        {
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
