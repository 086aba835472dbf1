using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// IMergeItemContext. This interface is used to abstract OpenContext's merge item data access down to a series of static queries.
    /// </summary>
    public interface IMergeItemContext
    {
        /// <summary>
        /// Returns every merge item row, with no filter.
        /// </summary>
        IEnumerable<mergeitem> GetAllMergeItems();
    }
}
