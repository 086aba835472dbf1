using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Workflow.Shared
{
    /// <summary>
    /// The one-item sequence callers write on the item itself (<c>workItem.AsEnumerable()</c>).
    /// A receiver typed exactly as an IEnumerable still gets System.Linq's AsEnumerable, which
    /// is the more specific of the two.
    /// </summary>
    public static class ItemEnumerableExtensions
    {
        /// <summary>
        /// A sequence holding only item; see <see cref="EnumerableUtils.AsEnumerable{T}"/>.
        /// </summary>
        public static IEnumerable<T> AsEnumerable<T>(this T item)
        {
            return EnumerableUtils.AsEnumerable(item);
        }

        /// <summary>
        /// The items for which predicate is false (the REST call's mapped values less the nulls).
        /// </summary>
        public static IEnumerable<T> Except<T>(this IEnumerable<T> items, Func<T, bool> predicate)
        {
            return items.Where(o => !predicate(o));
        }
    }
}
