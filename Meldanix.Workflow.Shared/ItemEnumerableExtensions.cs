using System.Collections.Generic;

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
    }
}
