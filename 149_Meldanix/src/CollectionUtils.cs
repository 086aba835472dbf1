using System.Collections.Generic;

namespace Meldanix
{
    /// <summary>
    /// Collection helpers shared by every part.
    /// </summary>
    public static class CollectionUtils
    {
        /// <summary>
        /// Adds each item of items to collection, in order.
        /// </summary>
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                collection.Add(item);
            }
        }
    }
}
