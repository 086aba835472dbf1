using System.Collections.Generic;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.Items;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// One repository item or item ID as a sequence, as the repository hands on a single parent,
    /// child or dependency: empty when there is none (null), else the item alone.
    /// Only these kinds, so that a collection's own AsEnumerable (System.Linq) is still the one a
    /// collection gets.
    /// </summary>
    public static class ItemEnumerableExtensions
    {
        public static IEnumerable<T> AsEnumerable<T>(this T item) where T : class, IRepositoryItem
        {
            if (item != null)
            {
                yield return item;
            }
        }

        public static IEnumerable<ItemID> AsEnumerable(this ItemID item)
        {
            if (item != null)
            {
                yield return item;
            }
        }
    }
}
