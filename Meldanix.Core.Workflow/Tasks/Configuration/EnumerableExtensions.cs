using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Workflow.Tasks.Configuration
{
    /// <summary>
    /// Sequence helpers of the task configurations.
    /// </summary>
    internal static class EnumerableExtensions
    {
        /// <summary>
        /// Copies a sequence into a list that can be indexed and counted; a null sequence gives an
        /// empty list.
        /// </summary>
        public static IList<T> ToArrayEx<T>(this IEnumerable<T> source)
        {
            return source == null ? new T[0] : source.ToArray();
        }
    }
}
