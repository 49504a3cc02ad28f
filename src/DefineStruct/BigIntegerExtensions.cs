/*
 * BigInteger helpers that express large game numbers in steps of a thousand, each step labelled by
 * a letter. The methods A through Z each multiply a value by 1000 raised to that letter's
 * position, so 5.B() gives 5,000,000. ToUIString goes the other way, printing a value as a
 * three-decimal number plus a letter suffix, such as "5.000B". Past Z the suffix grows into letter
 * pairs. ToUIString builds its text in one static StringBuilder that each call clears first.
 */
using System;
using System.Numerics;
using System.Text;

namespace DefineStruct
{
    public static class BigIntegerExtensions
    {
        /// <summary>
        /// Index n-1 holds the suffix for 1000^n, so postfix[0] "A" marks thousands and postfix[25]
        /// "Z" marks 1000^26.
        /// </summary>
        private static string[] postfix = new[]
        {
            "A",
            "B",
            "C",
            "D",
            "E",
            "F",
            "G",
            "H",
            "I",
            "J",
            "K",
            "L",
            "M",
            "N",
            "O",
            "P",
            "Q",
            "R",
            "S",
            "T",
            "U",
            "V",
            "W",
            "X",
            "Y",
            "Z"
        };

        /// <summary>
        /// Shared by every ToUIString call; it is emptied at the start of each call and read out
        /// with ToString at the end.
        /// </summary>
        private static StringBuilder sb = new StringBuilder();

        public static string ToUIString(this BigInteger v)
        {
            sb.Length = 0;
            string toString = v.ToString();
            // depth is the digit count minus one, so 999 gives 2 and 1000 gives 3; every three
            // more steps of depth add one thousand-step.
            int depth = toString.Length - 1;
            if (depth < 3)
            {
                sb.Append(toString);
            }
            else if (depth < 6)
            {
                // Four to six digits fit in an int; 12345 becomes 12.345 and prints as "12.345A".
                double temp = (int)v * 0.001;
                sb.AppendFormat("{0:#.000}{1}", temp, postfix[0]);
            }
            else
            {
                // For 1,234,567, depth is 6 and depthCount is 2: dividing by 10^3 leaves 1234,
                // temp is 1.234, and the suffix is postfix[1], giving "1.234B".
                int depthCount = depth / 3;
                // For a positive value, dividing by 10^((depthCount-1)*3) leaves 4 to 6 digits, so
                // the quotient fits the int cast.
                double temp = (int)BigInteger.Divide(
                    v,
                    BigInteger.Pow(10, (depthCount - 1) * 3)
                    ) * 0.001;

                int remainder = 0;

                // Beyond 26 steps the suffix is written in bijective base 26, with each new letter
                // inserted at the front: 27 yields remainder 0 ("A") then quotient 1 ("A"), giving
                // "AA"; 53 yields "A" then quotient 2 ("B"), giving "BA".
                while (depthCount > 26)
                {
                    depthCount = Math.DivRem(depthCount - 1, 26, out remainder);
                    sb.Insert(0, postfix[remainder]);
                }

                if (depthCount >= 0)
                {
                    // The remaining depthCount is 1 to 26 here, and the minus one maps it to "A"
                    // through "Z".
                    sb.Insert(0, postfix[depthCount - 1]);
                }

                // The number is inserted last, at the front, so the text reads as digits followed
                // by letters.
                sb.Insert(0, temp.ToString("0.000"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Each letter method scales by 1000 to that letter's alphabet position, matching the
        /// suffix ToUIString prints; A multiplies by 1000 and Z by 1000^26.
        /// </summary>
        public static BigInteger A(this BigInteger v)
        {
            return BigInteger.Multiply(v, BigInteger.Pow(1000, 1));
        }

        public static BigInteger B(this BigInteger v)
        {
            return BigInteger.Multiply(v, BigInteger.Pow(1000, 2));
        }

        public static BigInteger C(this BigInteger v)
        {
            return BigInteger.Multiply(v, BigInteger.Pow(1000, 3));
        }

        public static BigInteger D(this BigInteger v)
        {
            return BigInteger.Multiply(v, BigInteger.Pow(1000, 4));
        }

        public static BigInteger E(this BigInteger v)
        {
            return BigInteger.Multiply(v, BigInteger.Pow(1000, 5));
        }

        public static BigInteger F(this BigInteger v)
        {
            return BigInteger.Multiply(v, BigInteger.Pow(1000, 6));
        }

        public static BigInteger G(this BigInteger v)
        {
            return BigInteger.Multiply(v, BigInteger.Pow(1000, 7));
        }

        public static BigInteger H(this BigInteger v)
        {
            return BigInteger.Multiply(v, BigInteger.Pow(1000, 8));
        }

        public static BigInteger I(this BigInteger v)
        {
            return BigInteger.Multiply(v, BigInteger.Pow(1000, 9));
        }

        public static BigInteger J(this BigInteger v)
        {
            return BigInteger.Multiply(v, BigInteger.Pow(1000, 10));
        }

        public static BigInteger K(this BigInteger v)
        {
            return BigInteger.Multiply(v, BigInteger.Pow(1000, 11));
        }

        public static BigInteger L(this BigInteger v)
        {
            return BigInteger.Multiply(v, BigInteger.Pow(1000, 12));
        }

        public static BigInteger M(this BigInteger v)
        {
            return BigInteger.Multiply(v, BigInteger.Pow(1000, 13));
        }

        public static BigInteger N(this BigInteger v)
        {
            return BigInteger.Multiply(v, BigInteger.Pow(1000, 14));
        }

        public static BigInteger O(this BigInteger v)
        {
            return BigInteger.Multiply(v, BigInteger.Pow(1000, 15));
        }

        public static BigInteger P(this BigInteger v)
        {
            return BigInteger.Multiply(v, BigInteger.Pow(1000, 16));
        }

        public static BigInteger Q(this BigInteger v)
        {
            return BigInteger.Multiply(v, BigInteger.Pow(1000, 17));
        }

        public static BigInteger R(this BigInteger v)
        {
            return BigInteger.Multiply(v, BigInteger.Pow(1000, 18));
        }

        public static BigInteger S(this BigInteger v)
        {
            return BigInteger.Multiply(v, BigInteger.Pow(1000, 19));
        }

        public static BigInteger T(this BigInteger v)
        {
            return BigInteger.Multiply(v, BigInteger.Pow(1000, 20));
        }

        public static BigInteger U(this BigInteger v)
        {
            return BigInteger.Multiply(v, BigInteger.Pow(1000, 21));
        }

        public static BigInteger V(this BigInteger v)
        {
            return BigInteger.Multiply(v, BigInteger.Pow(1000, 22));
        }

        public static BigInteger W(this BigInteger v)
        {
            return BigInteger.Multiply(v, BigInteger.Pow(1000, 23));
        }

        public static BigInteger X(this BigInteger v)
        {
            return BigInteger.Multiply(v, BigInteger.Pow(1000, 24));
        }

        public static BigInteger Y(this BigInteger v)
        {
            return BigInteger.Multiply(v, BigInteger.Pow(1000, 25));
        }

        public static BigInteger Z(this BigInteger v)
        {
            return BigInteger.Multiply(v, BigInteger.Pow(1000, 26));
        }
    }
}
