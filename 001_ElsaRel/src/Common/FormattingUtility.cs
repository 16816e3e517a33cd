/*
 * Small string helpers for display and parsing; each one accepts null without throwing.
 */
using System.Linq;

namespace ElsaRel.Common
{
    public static class FormattingUtility
    {
        /// <summary>
        /// Ten digits become 404-555-0101; anything else is returned as given.
        /// </summary>
        public static string FormatPhoneNumber(string phoneNumber)
        {
            // Only digits are kept, so "(404) 555 0101" gives ten digits and comes back as
            // 404-555-0101; eleven digits, such as a leading 1, fall through and return the input
            // unchanged.
            var digits = new string((phoneNumber ?? string.Empty).Where(char.IsDigit).ToArray());
            return digits.Length == 10
                ? $"{digits.Substring(0, 3)}-{digits.Substring(3, 3)}-{digits.Substring(6)}"
                : phoneNumber;
        }

        public static string StripDashes(string value)
        {
            return (value ?? string.Empty).Replace("-", string.Empty);
        }

        public static int ToInt(string value)
        {
            // Null, empty, non-numeric or out-of-range text all give 0, so a real 0 cannot be told
            // apart from a failed parse.
            return int.TryParse(value, out var result) ? result : 0;
        }

        public static string ToYesNo(bool value)
        {
            return value ? "Yes" : "No";
        }
    }
}
