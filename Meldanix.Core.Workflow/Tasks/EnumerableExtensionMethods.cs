using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks
{
    /// <summary>
    /// Sequence helpers the workflow task types use in their messages.
    /// </summary>
    internal static class EnumerableExtensionMethods
    {
        /// <summary>
        /// The items' text joined by the delimiter, in order; an empty or null sequence gives an
        /// empty string.
        /// </summary>
        public static string ToDelimitedString<T>(this IEnumerable<T> items, string delimiter)
        {
            return items == null ? string.Empty : string.Join(delimiter, items);
        }
    }
}
