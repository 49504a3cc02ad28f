/*
 * Wraps a 16-byte digest as a value whose equality is by content. It can be built from raw bytes
 * or from a 32-character hex string, and ToString gives the hex form back in lowercase, so a Hash
 * survives a round trip through text. Both constructors reject any other length with a plain
 * Exception.
 */
using System;
using System.Text;

namespace Bramero.Foundation.Patch
{
    public class Hash
    {
        private byte[] hex;

        public byte[] Hex
        {
            get { return hex; }
        }

        public Hash(byte[] hex)
        {
            if (hex == null || hex.Length != 16)
                throw new Exception("Invalid hash");
            // The caller's array is stored as is, so later changes to it change this hash's value
            // and its equality.
            this.hex = hex;
        }

        public Hash(string hex)
        {
            if (hex == null || hex.Length != 32)
                throw new Exception("Invalid hash");

            this.hex = StringToByteArray(hex);
        }

        private static byte[] StringToByteArray(string hex)
        {
            int length = hex.Length;
            byte[] bytes = new byte[length / 2];
            for (int i = 0; i < length; i += 2)
            {
                // Each pair of hex digits becomes one byte in either case: "0a" and "0A" both give
                // 10. A non-hex digit makes Convert.ToByte throw FormatException.
                bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
            }
            return bytes;
        }

        private static bool ByteArrayCompare(byte[] a1, byte[] a2)
        {
            if (a1.Length != a2.Length)
                return false;
            for (int i = 0; i < a1.Length; ++i)
                if (a1[i] != a2[i])
                    return false;
            return true;
        }

        public bool Equals(Hash obj)
        {
            if (obj == null || obj.hex == null || hex == null)
                return false;
            return Hash.ByteArrayCompare(hex, obj.hex);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            Hash hashObj = obj as Hash;
            if (ReferenceEquals(hashObj, null))
                return false;
            return Equals(hashObj);
        }

        public override int GetHashCode()
        {
            // Mixes four fixed bytes, so the code lies in 0-255; hashes equal by content always
            // share it, as Equals requires.
            return hex[2] ^ hex[5] ^ hex[9] ^ hex[12];
        }

        public static bool operator ==(Hash a, Hash b)
        {
            // Handles two nulls or the same instance before the null checks below.
            if (ReferenceEquals(a, b))
            {
                return true;
            }

            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            {
                return false;
            }

            return a.Equals(b);
        }

        public static bool operator !=(Hash a, Hash b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            var hexString = new StringBuilder();
            foreach (byte b in hex)
                hexString.AppendFormat("{0:x02}", b);
            return hexString.ToString();
        }
    }
}
