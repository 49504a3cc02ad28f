using System.Globalization;

namespace Bramero.Data.Json
{
    /// <summary>
    /// Lenient readers for text columns: a value that cannot be read gives 0 or false instead of
    /// an exception.
    /// </summary>
    public static class StringExtensions
    {
        public static int SafeParseInt(this string value)
        {
            int result;
            if (value != null && int.TryParse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
                return result;
            return 0;
        }

        /// <summary>
        /// "true"/"false" in any case, or a number (non-zero is true).
        /// </summary>
        public static bool ParseBoolean(this string value)
        {
            if (value == null)
                return false;

            bool result;
            if (bool.TryParse(value.Trim(), out result))
                return result;

            return SafeParseInt(value) != 0;
        }
    }
}
