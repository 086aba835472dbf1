using System.Collections.Generic;

using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Provides access to tables regarding currency format
    /// </summary>
    public interface ICurrencyFormatProviderContext
    {
        /// <summary>
        /// Returns every currency format with no filter applied.
        /// </summary>
        IEnumerable<currencyformat> GetCurrencyformats();
    }
}
