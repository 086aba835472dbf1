using System.Globalization;

namespace Meldanix.Common.Core.Utility
{
    /// <summary>
    /// Cultures looked up by name ("en-US") or by locale ID (1033). The cultures are the shared,
    /// read-only instances the framework caches, so repeated lookups cost nothing.
    /// </summary>
    public static class CultureUtility
    {
        /// <summary>
        /// The culture of a name, or of a locale ID written as a number (the application server
        /// hands the client's LCID on as text).
        /// </summary>
        public static CultureInfo GetCulture(string cultureNameOrLcid)
        {
            // A request that names no culture keeps the thread's own.
            if (string.IsNullOrEmpty(cultureNameOrLcid))
            {
                return CultureInfo.CurrentCulture;
            }

            int lcid;
            if (int.TryParse(cultureNameOrLcid, NumberStyles.Integer, CultureInfo.InvariantCulture, out lcid))
            {
                return GetCulture(lcid);
            }

            return CultureInfo.GetCultureInfo(cultureNameOrLcid);
        }

        public static CultureInfo GetCulture(int lcid)
        {
            return CultureInfo.GetCultureInfo(lcid);
        }
    }
}
