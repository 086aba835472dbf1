using System.Collections.Generic;

namespace Meldanix
{
    /// <summary>
    /// Collection helpers shared by every part.
    /// </summary>
    public static class CollectionUtils
    {
        /// <summary>
        /// Adds each item of items to collection, in order, as Meldanix.ServiceModel's
        /// CollectionExtensions does; this puts it in reach of every Meldanix namespace.
        /// </summary>
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            ServiceModel.CollectionExtensions.AddRange(collection, items);
        }
    }
}
