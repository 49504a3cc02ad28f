/*
 * Appends plain ASCII text to a SecureString and copies its contents back out as one byte per
 * character.
 */
using System;
using System.Runtime.InteropServices;

namespace Bramero.Foundation.Security
{
    public static class SecureStringExtensions
    {
        public static void Append(this System.Security.SecureString ss, string str)
        {
            foreach (char c in str)
            {
                // Any character above 127 throws, and the characters already appended stay in ss.
                if (c > 127)
                    throw new Exception(); // not supported
                ss.AppendChar(c);
            }
        }

        public static byte[] ToAnsiBytes(this System.Security.SecureString ss)
        {
            IntPtr ptr = Marshal.SecureStringToGlobalAllocAnsi(ss);
            byte[] anwser = new byte[ss.Length];
            Marshal.Copy(ptr, anwser, 0, anwser.Length);
            // Zeroes and frees the unmanaged ANSI copy, so only the returned managed array still
            // holds the text.
            Marshal.ZeroFreeGlobalAllocAnsi(ptr);

            return anwser;
        }
    }
}
