using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// IMergeKeysContext. This interface is user to abstract OpenContext's merge keys data access down to a series of static queries.
    /// </summary>
    public interface IMergeKeysContext
    {
        /// <summary>
        /// Returns every merge key row, with no filter.
        /// </summary>
        IEnumerable<mergekeys> GetAllMergeKeys();
    }
}
