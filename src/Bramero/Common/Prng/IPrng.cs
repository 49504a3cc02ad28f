/*
 * Contracts for a 64-bit pseudo-random source; IPrng adds seeding from two 64-bit values.
 */
using System;

namespace Bramero.Common.Prng
{
    public interface IPrngBase
    {
        ulong Next();
        ulong Next(ulong n);

        void Jump();
    }

    public interface IPrng : IPrngBase
    {
        void Initialize(UInt64 s0, UInt64 s1);
    }
}
