/*
 * Computes MD5 digests and formats them as lowercase hex.
 */
using System.Text;
using System.Security.Cryptography;

namespace Bramero.Foundation.Web.Helper
{
	public static class MD5
	{
		public static string ToHexString(byte[] bytes)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			for (int i = 0; i < bytes.Length; i++)
			{
				// Two digits per byte, e.g. {0x0A, 0xFF} gives "0aff".
				sb.Append(bytes[i].ToString("x2"));
			}
			return sb.ToString();
		}


		public static byte[] GenHash(string str)
		{
			// ASCII encoding turns each non-ASCII character into '?' before hashing.
			var encoding = Encoding.ASCII;
			return GenHash(encoding.GetBytes(str));
		}

		public static byte[] GenHash(byte[] bytes)
		{
			using (var md5 = new MD5CryptoServiceProvider())
				return md5.ComputeHash(bytes);
		}
	}
}
