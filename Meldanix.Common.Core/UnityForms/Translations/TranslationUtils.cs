using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Meldanix.Common.Core.UnityForms.Translations
{
    public static class TranslationUtils
    {
        [Flags]
        public enum GetLanguagesFlags
        {
            Default = 0,
            /// <summary>The invariant culture is listed too, as the language "none".</summary>
            FallbackToNone = 1
        }

        /// <summary>
        /// The languages forms can be translated into: every culture the system knows.
        /// </summary>
        public static IEnumerable<CultureInfo> GetLanguages(GetLanguagesFlags flags)
        {
            return CultureInfo.GetCultures(CultureTypes.AllCultures)
                .Where(c => (flags & GetLanguagesFlags.FallbackToNone) != 0 || !c.Equals(CultureInfo.InvariantCulture));
        }
    }
}
