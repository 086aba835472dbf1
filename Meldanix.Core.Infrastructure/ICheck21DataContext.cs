using System.Collections.Generic;

using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Provides access to the check21data table, which stores the actual check data that is parsed and used in the system.
    /// </summary>
    public interface ICheck21DataContext
    {
        /// <summary>
        /// Returns the check data for a single item.
        /// </summary>
        check21data SelectCheck21ForItem(long itemNum);
        /// <summary>
        /// Returns the check data for every item in the given batch.
        /// </summary>
        IEnumerable<check21data> SelectCheck21ForItems(long batchNum);

        /// <summary>
        /// Updates the given check21data object.
        /// </summary>
        /// <param name="data"></param>
        void UpdateCheck21ForItem(check21data data);
    }
}
