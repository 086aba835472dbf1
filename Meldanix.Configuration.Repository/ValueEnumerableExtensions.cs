using System;
using System.Collections.Generic;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// One number, enumeration value or name (a heading number, a content type) as a one-item sequence.
    /// </summary>
    public static class ValueEnumerableExtensions
    {
        public static IEnumerable<T> AsEnumerable<T>(this T item) where T : struct, IConvertible
        {
            yield return item;
        }

        /// <summary>
        /// One name (an element name of a path) as a one-item sequence, not as its characters.
        /// </summary>
        public static IEnumerable<string> AsEnumerable(this string item)
        {
            yield return item;
        }
    }
}
