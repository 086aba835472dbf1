/*
 * Formats with the invariant culture, so numbers in messages look the same under any current
 * culture.
 */
namespace Meldanix.Data.Oracle.Utils
{
    using System.Globalization;

    internal static class StringFormatter
    {
        internal static string Invariant(
        this string format,
        params object[] args)
        {
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }
    }
}
