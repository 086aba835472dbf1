using System.Collections.Generic;
using Meldanix.Common.Core.Configuration;

namespace Meldanix.Core.Workflow.Tasks.Configuration
{
    /// <summary>
    /// Helpers of the task type services: a single task type ID, suspended task type, content type
    /// or item ID as a one-item sequence. Value types and <see cref="ItemID"/> only, so that a
    /// collection's own AsEnumerable (System.Linq) is still the one a collection gets.
    /// </summary>
    public static class Utility
    {
        public static IEnumerable<T> AsEnumerable<T>(this T item) where T : struct
        {
            yield return item;
        }

        public static IEnumerable<ItemID> AsEnumerable(this ItemID item)
        {
            yield return item;
        }
    }
}
