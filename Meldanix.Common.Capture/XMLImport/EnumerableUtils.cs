/*
 * Adds a predicate overload of Except that lazily yields only the source items for which the
 * predicate is false.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Common.Capture.XMLImport
{
    public static class EnumerableUtils
    {
        public static IEnumerable<TSource> Except<TSource>(this IEnumerable<TSource> source,
            Func<TSource, bool> predicate)
        {
            return source.Where(x => !predicate(x));
        }
    }
}
