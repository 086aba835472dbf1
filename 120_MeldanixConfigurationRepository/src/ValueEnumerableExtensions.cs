using System;
using System.Collections.Generic;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// One number or enumeration value (a heading number, a content type) as a one-item sequence.
    /// </summary>
    public static class ValueEnumerableExtensions
    {
        public static IEnumerable<T> AsEnumerable<T>(this T item) where T : struct, IConvertible
        {
            yield return item;
        }
    }
}
