namespace Meldanix.Controls.Web.Printing
{
    /// <summary>
    /// Reads the print page's query string values; a missing or unparsable value gives the type's
    /// default instead of throwing.
    /// </summary>
    internal static class Utilities
    {
        public static long GetLongValueOrDefault(string value)
        {
            long result;
            return long.TryParse(value, out result) ? result : default(long);
        }

        public static bool GetBoolValueOrDefault(string value)
        {
            bool result;
            return bool.TryParse(value, out result) ? result : default(bool);
        }
    }
}
