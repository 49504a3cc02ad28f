namespace Bramero.Common.Prng
{
    /// <summary>
    /// SplitMix64 (Steele, Lea and Flood; public-domain reference by S. Vigna): a 64-bit counter
    /// stepped by the golden-ratio constant and mixed. Used to derive seed words from one key.
    /// </summary>
    public class SplitMix64
    {
        private ulong x;

        public SplitMix64(ulong seed)
        {
            x = seed;
        }

        public ulong Next()
        {
            ulong z = (x += 0x9e3779b97f4a7c15UL);
            z = (z ^ (z >> 30)) * 0xbf58476d1ce4e5b9UL;
            z = (z ^ (z >> 27)) * 0x94d049bb133111ebUL;
            return z ^ (z >> 31);
        }
    }
}
