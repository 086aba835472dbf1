using System;
using System.Globalization;

// Even though we're just getting the current culture and saving it, CA1303 still complains we're dealing with literals.
#pragma warning disable CA1303

namespace Meldanix.Scanning
{
    /// <summary>
    /// A helper for setting the current <see cref="CultureInfo"/> context and restoring the previous one later (in an exception-safe way).
    /// </summary>
    public static class CultureContext
    {
        /// <summary>
        /// Set the culture and uiculture scope and restore the previous one later at the end of the <see langword="using"/> block.
        /// </summary>
        /// <param name="culture">The new context.</param>
        /// <param name="uiCulture">The new UI context.</param>
        /// <returns>An object that when disposed restores the previous context for the current thread.</returns>
        public static IDisposable Enter(CultureInfo culture, CultureInfo uiCulture)
        {
            var previousCulture = CultureInfo.CurrentCulture;
            var previousUICulture = CultureInfo.CurrentUICulture;

            // Both cultures are per-thread here, so dispose on the same thread to restore the
            // saved pair.
            CultureInfo.CurrentCulture = culture;
            CultureInfo.CurrentUICulture = uiCulture;
            return new ActiveDisposal(() =>
            {
                CultureInfo.CurrentCulture = previousCulture;
                CultureInfo.CurrentUICulture = previousUICulture;
            });
        }
    }
}
