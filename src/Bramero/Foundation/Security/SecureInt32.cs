/*
 * Keeps an int in memory only in scrambled form and decodes it on each use. A value is stored as
 * (real ^ xor) - key and read back as (stored + key) ^ xor, with both keys copied from the static
 * defaults when the instance is made. Arithmetic decodes its operands, computes on plain ints and
 * re-encodes the result with the defaults current at that moment. MakeRandomDefaultKey draws new
 * defaults from a clock-seeded generator; values made before it keep the keys they were built
 * with.
 */
using System;
using Bramero.Common.Prng;

namespace Bramero.Foundation.Security
{
    public struct SecureInt32
    {
        #region For consistency of same int
        private const ulong prngKey = 10040979632942738548UL;

        public static void MakeRandomDefaultKey()
        {
            // The constant is above long.MaxValue, so its cast needs unchecked; the seed is the
            // current tick count XOR that constant, reinterpreted as ulong.
            var prng = new XSR256SS((ulong)(DateTime.Now.Ticks ^ unchecked((long)prngKey)));
            prng.Jump();
            var val = prng.Next();
            // One 64-bit draw gives both keys: the low 32 bits become DefaultKey and the high 32
            // bits DefaultXor.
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
        /// Subtraction and the key casts wrap in an unchecked context, and ToRealInt undoes them
        /// exactly: with xor 6 and key 5, real 10 stores (10 ^ 6) - 5 = 7, and (7 + 5) ^ 6 gives 10
        /// again.
        /// </summary>
        private static int FromRealInt(int val, uint xor, uint key)
        {
            return (val ^ (int)xor) - (int)key;
        }
        private static int ToRealInt(int val, uint xor, uint key)
        {
            return (val + (int)key) ^ (int)xor;
        }
        private void FromRealInt(int val)
        {
            value = FromRealInt(val, this.xor, this.key);
        }
        private int ToRealInt()
        {
            return ToRealInt(value, xor, key);
        }
        #endregion

        private uint xor;
        private uint key;
        private int value;

        public SecureInt32(int val = 0)
        {
            // Captures the current defaults in this instance, so changing DefaultKey later still
            // lets values already stored decode correctly.
            this.key = DefaultKey;
            this.xor = DefaultXor;
            value = 0;
            FromRealInt(val);
        }

        public static implicit operator SecureInt32(int val)
        {
            return new SecureInt32(val);
        }
        public static implicit operator int(SecureInt32 val)
        {
            return val.ToRealInt();
        }
        /// <summary>
        /// In an unchecked context a negative real value becomes a large uint: -1 becomes
        /// 4294967295.
        /// </summary>
        public static implicit operator uint(SecureInt32 val)
        {
            return (uint)val.ToRealInt();
        }
        /// <summary>
        /// A float holds integers exactly only up to 2^24, so larger magnitudes may round.
        /// </summary>
        public static implicit operator float(SecureInt32 val)
        {
            return val.ToRealInt();
        }
        public static implicit operator double(SecureInt32 val)
        {
            return val.ToRealInt();
        }

        public static SecureInt32 operator +(SecureInt32 l, SecureInt32 r)
        {
            // The sum is encoded with the current default keys, not those of l or r; int overflow
            // wraps unless the code is compiled checked.
            return (SecureInt32)(l.ToRealInt() + r.ToRealInt());
        }
        public static SecureInt32 operator +(SecureInt32 l, int r)
        {
            return (SecureInt32)(l.ToRealInt() + r);
        }
        public static SecureInt32 operator -(SecureInt32 l, SecureInt32 r)
        {
            return (SecureInt32)(l.ToRealInt() - r.ToRealInt());
        }
        public static SecureInt32 operator -(SecureInt32 l, int r)
        {
            return (SecureInt32)(l.ToRealInt() - r);
        }
        public static SecureInt32 operator *(SecureInt32 l, SecureInt32 r)
        {
            return (SecureInt32)(l.ToRealInt() * r.ToRealInt());
        }
        public static SecureInt32 operator *(SecureInt32 l, int r)
        {
            return (SecureInt32)(l.ToRealInt() * r);
        }
        public static SecureInt32 operator /(SecureInt32 l, SecureInt32 r)
        {
            // Both operands are decoded first; a zero divisor then throws DivideByZeroException.
            return (SecureInt32)(l.ToRealInt() / r.ToRealInt());
        }
        public static SecureInt32 operator /(SecureInt32 l, int r)
        {
            return (SecureInt32)(l.ToRealInt() / r);
        }
        public static SecureInt32 operator ++(SecureInt32 l)
        {
            // Changes the copy passed in and re-encodes it with that copy's own keys, unlike the
            // binary operators.
            l.FromRealInt(l.ToRealInt() + 1);
            return l;
        }
        public static SecureInt32 operator --(SecureInt32 l)
        {
            l.FromRealInt(l.ToRealInt() - 1);
            return l;
        }

        /// <summary>
        /// Equality and ordering compare decoded values, so instances built under different keys
        /// still compare by their real values.
        /// </summary>
        public static bool operator ==(SecureInt32 l, SecureInt32 r)
        {
            return l.ToRealInt() == r.ToRealInt();
        }
        public static bool operator !=(SecureInt32 l, SecureInt32 r)
        {
            return l.ToRealInt() != r.ToRealInt();
        }
        public override bool Equals(object obj)
        {
            return obj is SecureInt32 other && ToRealInt() == other.ToRealInt();
        }
        public override int GetHashCode()
        {
            return ToRealInt();
        }

        public static bool operator >(SecureInt32 l, SecureInt32 r)
        {
            return l.ToRealInt() > r.ToRealInt();
        }
        public static bool operator <(SecureInt32 l, SecureInt32 r)
        {
            return l.ToRealInt() < r.ToRealInt();
        }
        public static bool operator >=(SecureInt32 l, SecureInt32 r)
        {
            return l.ToRealInt() >= r.ToRealInt();
        }
        public static bool operator <=(SecureInt32 l, SecureInt32 r)
        {
            return l.ToRealInt() <= r.ToRealInt();
        }

        public static bool operator >(SecureInt32 l, int r)
        {
            return l.ToRealInt() > r;
        }
        public static bool operator <(SecureInt32 l, int r)
        {
            return l.ToRealInt() < r;
        }
        public static bool operator >=(SecureInt32 l, int r)
        {
            return l.ToRealInt() >= r;
        }
        public static bool operator <=(SecureInt32 l, int r)
        {
            return l.ToRealInt() <= r;
        }

        /// <summary>
        /// Remainder and shifts return a plain int, not a SecureInt32.
        /// </summary>
        public static int operator %(SecureInt32 l, SecureInt32 r)
        {
            return l.ToRealInt() % r.ToRealInt();
        }
        public static int operator %(SecureInt32 l, int r)
        {
            return l.ToRealInt() % r;
        }

        public static int operator <<(SecureInt32 l, int r)
        {
            return l.ToRealInt() << r;
        }
        public static int operator >>(SecureInt32 l, int r)
        {
            return l.ToRealInt() >> r;
        }
    }
}
