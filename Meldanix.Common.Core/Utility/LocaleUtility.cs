using System;
using System.Globalization;

namespace Meldanix.Common.Core.Utility
{
    /// <summary>
    /// Names of cultures as the language lists show them.
    /// </summary>
    public static class LocaleUtility
    {
        /// <summary>
        /// The culture's display name, followed by its sort order's name when the culture sorts by
        /// other than its default order (such as a phone book order). The invariant culture, which
        /// has no language of its own, is shown as <paramref name="invariantCultureName"/>.
        /// </summary>
        public static string GetDisplayAndSortNameForCultureInfo(this CultureInfo culture, string invariantCultureName)
        {
            if (culture == null)
            {
                throw new ArgumentNullException(nameof(culture));
            }

            if (culture.Equals(CultureInfo.InvariantCulture))
            {
                return invariantCultureName;
            }

            string sortName = culture.CompareInfo.Name;
            return string.Equals(sortName, culture.Name, StringComparison.OrdinalIgnoreCase)
                ? culture.DisplayName
                : culture.DisplayName + " (" + sortName + ")";
        }
    }
}
