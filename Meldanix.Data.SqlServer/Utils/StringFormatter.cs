/*
 * Formats with the invariant culture, so 1.5 stays "1.5" in messages whatever the machine's
 * culture is.
 */
namespace Meldanix.Data.SqlServer.Utils
{
    using System.Globalization;

    internal static class StringFormatter
    {
        internal static string Invariant(string format, params object[] args)
        {
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }
    }
}
