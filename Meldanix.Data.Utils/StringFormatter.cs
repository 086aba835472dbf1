using System.Globalization;

namespace Meldanix.Data.Utils
{
    /// <summary>
    /// A static class for setting the standard used to set the invariant culture in string representation of objects.
    /// </summary>
    internal static class StringFormatter
    {
        /// <summary>
        /// Formats a string to always use the invariant culture
        /// </summary>
        /// <returns>Formatted string</returns>
        internal static string Invariant(string format, params object[] args)
        {
            // Formatting always uses the invariant culture, so numbers and dates look the same on
            // every machine.
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }
    }
}
