using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.OWIN.Core.Common
{
    internal static class EnumerableExtensions
    {
        public static IEnumerable<T> Safe<T>(this IEnumerable<T> collection)
        {
            return collection ?? Enumerable.Empty<T>();
        }

        public static void ForEach<T>(this IEnumerable<T> collection, Action<T> action)
        {
            // Unlike Safe, this does not tolerate a null collection, because foreach over null
            // throws NullReferenceException.
            foreach (T item in collection)
            {
                action(item);
            }
        }

        public static bool HasSingleItem<TSource>(this IEnumerable<TSource> source)
        {
            int count = 0;
            // Stops at the second item, so a long sequence is never walked to its end. An empty
            // sequence gives false, [x] gives true, and [x, y] returns false on the second step.
            foreach (var item in source)
            {
                ++count;

                if (count > 1)
                {
                    return false;
                }
            }

            return count == 1;
        }

        public static bool HasSingleItem<TSource>(this IEnumerable<TSource> source, Func<TSource, bool> predicate)
        {
            return source.Where(predicate).HasSingleItem();
        }

        public static bool None<T>(this IEnumerable<T> me)
        {
            return !me.Any();
        }

    }
}
