using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration
{
    /// <summary>
    /// Adds the items of a sequence to a collection, as the task type services gather the item IDs
    /// and property names a configuration names, and its view models fill their lists.
    /// </summary>
    internal static class CollectionExtensions
    {
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                collection.Add(item);
            }
        }
    }
}
