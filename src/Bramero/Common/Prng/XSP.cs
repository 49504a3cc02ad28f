namespace Bramero.Common.Prng
{
    /// <summary>
    /// xorshift128+ (S. Vigna, public-domain reference): 128 bits of state, the output is the sum
    /// of the two state words.
    /// </summary>
    public class XSP : Prng128
    {
        public override ulong Next()
        {
            ulong x = s0;
            ulong y = s1;
            ulong result = x + y;
            s0 = y;
            x ^= x << 23;
            s1 = x ^ y ^ (x >> 18) ^ (y >> 5);
            return result;
        }

        /// <summary>Advances the state by 2^64 calls of Next.</summary>
        public override void Jump()
        {
            Jump(new ulong[] { 0x8a5cd789635d2dffUL, 0x121fd2155c472f96UL });
        }
    }
}
