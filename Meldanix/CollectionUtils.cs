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

        /// <summary>
        /// Removes each item of items from collection; items it does not hold are skipped.
        /// </summary>
        public static void RemoveRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (T item in items)
                collection.Remove(item);
        }
    }
}
