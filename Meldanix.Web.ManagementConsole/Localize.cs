using Meldanix.Localization;

namespace Meldanix.Web.ManagementConsole
{
    /// <summary>
    /// The management console's localized texts: its STR_RC_ keys are the product's string keys,
    /// looked up through Meldanix.Localization.Strings.
    /// </summary>
    internal static class Localize
    {
        /// <summary>
        /// The localized string for the key, with any format values put in its {0}, {1}, ... places.
        /// </summary>
        public static string GetString(string key, params object[] formatValues)
        {
            return Strings.GetString(key, formatValues);
        }
    }
}
