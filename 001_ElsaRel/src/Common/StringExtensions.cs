/*
 * Extension forms of int and long parsing; text that does not parse, including null, gives 0
 * instead of throwing.
 */
namespace ElsaRel.Common
{
    public static class StringExtensions
    {
        public static int ToInt(this string value)
        {
            return int.TryParse(value, out var result) ? result : 0;
        }

        public static long ToLong(this string value)
        {
            return long.TryParse(value, out var result) ? result : 0;
        }
    }
}
