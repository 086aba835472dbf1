using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.MedicalRecords.IHE
{
    /// <summary>
    /// Sequence helpers for the IHE rule and rule set lists.
    /// </summary>
    public static class IHEEnumerableExtensions
    {
        /// <summary>
        /// The items of <paramref name="source"/>, in their order, less those equal to one of
        /// <paramref name="excluded"/>. Unlike Except, duplicates in the source stay.
        /// </summary>
        public static IEnumerable<T> ExcludeItems<T>(this IEnumerable<T> source, IEnumerable<T> excluded)
        {
            var excludedSet = new HashSet<T>(excluded);
            return source.Where(item => !excludedSet.Contains(item));
        }

        /// <summary>
        /// The items of <paramref name="source"/>, in their order, less those equal to <paramref name="excluded"/>.
        /// </summary>
        public static IEnumerable<T> ExcludeItems<T>(this IEnumerable<T> source, T excluded)
        {
            return source.ExcludeItems(new[] { excluded });
        }

        /// <summary>
        /// The items of <paramref name="source"/> followed by <paramref name="item"/>.
        /// </summary>
        public static IEnumerable<T> Concat<T>(this IEnumerable<T> source, T item)
        {
            return Enumerable.Concat(source, new[] { item });
        }
    }
}
