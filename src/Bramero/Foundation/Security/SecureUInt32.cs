/*
 * Keeps a uint in memory only in scrambled form: it is stored as (real ^ xor) - key and decoded as
 * (stored + key) ^ xor, with uint wraparound. Each instance copies the static DefaultKey and
 * DefaultXor when it is made. The operators decode, compute on plain uints and re-encode with
 * whatever defaults are current at that moment. MakeRandomDefaultKey replaces the defaults using a
 * generator seeded from the clock; existing values keep their own keys.
 */
using System;

namespace Bramero.Foundation.Security
{
    public struct SecureUInt32
    {
        #region For consistency of same int
        private const ulong prngKey = 5550052814287734488UL;

        public static void MakeRandomDefaultKey()
        {
            // This constant is below long.MaxValue, so the plain cast compiles without unchecked;
            // the seed is the tick count XOR that constant.
            var prng = new Common.Prng.XSR256SS((ulong)(DateTime.Now.Ticks ^ (long)prngKey));
            prng.Jump();
            var val = prng.Next();
            // The low 32 bits of the single draw become DefaultKey and the high 32 bits
            // DefaultXor.
            DefaultKey = (uint)(val & 0xFFFFFFFF);
            DefaultXor = (uint)(val >> 32);
        }
        #endregion

        #region Default keys

        public static uint DefaultKey { get; set; }
        public static uint DefaultXor { get; set; }
        #endregion

        #region Real <-> Secure

        /// <summary>
        /// Wraps mod 2^32: with xor 3 and key 10, real 4 stores (4 ^ 3) - 10 = 4294967293, and
        /// (4294967293 + 10) wraps to 7, and 7 ^ 3 gives 4 again.
        /// </summary>
        private static uint FromRealInt(uint val, uint xor, uint key)
        {
            return (val ^ xor) - key;
        }
        private static uint ToRealInt(uint val, uint xor, uint key)
        {
            return (val + key) ^ xor;
        }
        private void FromRealInt(uint val)
        {
            value = FromRealInt(val, this.xor, this.key);
        }
        private uint ToRealInt()
        {
            return ToRealInt(value, xor, key);
        }
        #endregion

        private uint xor;
        private uint key;
        private uint value;

        public SecureUInt32(uint val = 0)
        {
            // Fixes the keys for this instance here, so later changes to the defaults leave stored
            // values decodable.
            this.key = DefaultKey;
            this.xor = DefaultXor;
            value = 0;
            FromRealInt(val);
        }

        public static implicit operator SecureUInt32(uint val)
        {
            return new SecureUInt32(val);
        }
        public static implicit operator int(SecureUInt32 val)
        {
            // In an unchecked context, values above int.MaxValue turn negative: 4294967295 becomes
            // -1.
            return (int)val.ToRealInt();
        }
        public static implicit operator uint(SecureUInt32 val)
        {
            return val.ToRealInt();
        }
        public static implicit operator float(SecureUInt32 val)
        {
            return val.ToRealInt();
        }
        public static implicit operator double(SecureUInt32 val)
        {
            return val.ToRealInt();
        }

        public static SecureUInt32 operator +(SecureUInt32 l, SecureUInt32 r)
        {
            return (SecureUInt32)(l.ToRealInt() + r.ToRealInt());
        }
        public static SecureUInt32 operator +(SecureUInt32 l, uint r)
        {
            return (SecureUInt32)(l.ToRealInt() + r);
        }
        public static SecureUInt32 operator -(SecureUInt32 l, SecureUInt32 r)
        {
            // Subtraction wraps: real 0 minus 1 gives 4294967295 rather than an exception, unless
            // the code is compiled checked.
            return (SecureUInt32)(l.ToRealInt() - r.ToRealInt());
        }
        public static SecureUInt32 operator -(SecureUInt32 l, uint r)
        {
            return (SecureUInt32)(l.ToRealInt() - r);
        }
        public static SecureUInt32 operator *(SecureUInt32 l, SecureUInt32 r)
        {
            return (SecureUInt32)(l.ToRealInt() * r.ToRealInt());
        }
        public static SecureUInt32 operator *(SecureUInt32 l, uint r)
        {
            return (SecureUInt32)(l.ToRealInt() * r);
        }
        public static SecureUInt32 operator /(SecureUInt32 l, SecureUInt32 r)
        {
            // Both operands are decoded first; a zero divisor then throws DivideByZeroException.
            return (SecureUInt32)(l.ToRealInt() / r.ToRealInt());
        }
        public static SecureUInt32 operator /(SecureUInt32 l, uint r)
        {
            return (SecureUInt32)(l.ToRealInt() / r);
        }
        public static SecureUInt32 operator ++(SecureUInt32 l)
        {
            // Changes the copy passed in and re-encodes it with that copy's keys rather than the
            // defaults.
            l.FromRealInt(l.ToRealInt() + 1u);
            return l;
        }
        public static SecureUInt32 operator --(SecureUInt32 l)
        {
            l.FromRealInt(l.ToRealInt() - 1u);
            return l;
        }

        public static bool operator ==(SecureUInt32 l, SecureUInt32 r)
        {
            return l.ToRealInt() == r.ToRealInt();
        }
        public static bool operator !=(SecureUInt32 l, SecureUInt32 r)
        {
            return l.ToRealInt() != r.ToRealInt();
        }
        public override bool Equals(object obj)
        {
            return obj is SecureUInt32 other && ToRealInt() == other.ToRealInt();
        }
        public override int GetHashCode()
        {
            // The cast keeps all 32 bits, so values above int.MaxValue give negative hash codes;
            // equal values still get equal codes.
            return (int)ToRealInt();
        }

        public static bool operator >(SecureUInt32 l, SecureUInt32 r)
        {
            return l.ToRealInt() > r.ToRealInt();
        }
        public static bool operator <(SecureUInt32 l, SecureUInt32 r)
        {
            return l.ToRealInt() < r.ToRealInt();
        }
        public static bool operator >=(SecureUInt32 l, SecureUInt32 r)
        {
            return l.ToRealInt() >= r.ToRealInt();
        }
        public static bool operator <=(SecureUInt32 l, SecureUInt32 r)
        {
            return l.ToRealInt() <= r.ToRealInt();
        }

        public static bool operator >(SecureUInt32 l, uint r)
        {
            return l.ToRealInt() > r;
        }
        public static bool operator <(SecureUInt32 l, uint r)
        {
            return l.ToRealInt() < r;
        }
        public static bool operator >=(SecureUInt32 l, uint r)
        {
            return l.ToRealInt() >= r;
        }
        public static bool operator <=(SecureUInt32 l, uint r)
        {
            return l.ToRealInt() <= r;
        }

        /// <summary>
        /// Remainder and shifts hand back a plain uint, not a SecureUInt32.
        /// </summary>
        public static uint operator %(SecureUInt32 l, SecureUInt32 r)
        {
            return l.ToRealInt() % r.ToRealInt();
        }
        public static uint operator %(SecureUInt32 l, uint r)
        {
            return l.ToRealInt() % r;
        }

        /// <summary>
        /// C# masks a uint shift count to its low five bits, so a shift of 33 acts as a shift of 1.
        /// </summary>
        public static uint operator <<(SecureUInt32 l, int r)
        {
            return l.ToRealInt() << r;
        }
        public static uint operator >>(SecureUInt32 l, int r)
        {
            return l.ToRealInt() >> r;
        }
    }
}
