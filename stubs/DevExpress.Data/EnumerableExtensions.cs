// Stand-in for DevExpress.Data.Extensions (DevExpress is not served): FindIndex over any sequence.
using System;
using System.Collections.Generic;

namespace DevExpress.Data.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// The zero-based position of the first item that matches, or -1 when none does.
        /// </summary>
        public static int FindIndex<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (predicate == null) throw new ArgumentNullException(nameof(predicate));

            int index = 0;
            foreach (T item in source)
            {
                if (predicate(item))
                {
                    return index;
                }
                index++;
            }
            return -1;
        }
    }
}
