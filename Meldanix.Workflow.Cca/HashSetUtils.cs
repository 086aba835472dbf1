/*
 * Extension that adds each item of a sequence to a set; items already present are skipped by Add.
 */
using System.Collections.Generic;

namespace Meldanix.Workflow.Cca
{
    internal static class HashSetUtils
    {
        public static void AddRange<T>(this HashSet<T> hashset, IEnumerable<T> range)
        {
            foreach (T item in range)
            {
                hashset.Add(item);
            }
        }
    }
}
