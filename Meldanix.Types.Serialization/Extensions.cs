/*
 * Copies a sequence into a HashSet, dropping duplicates, using either the default equality
 * comparer or a supplied one.
 */
using System.Collections.Generic;
namespace Meldanix.Types.Serialization
{
    internal static class Extensions
    {
        public static HashSet<T> ToHashSet<T>( IEnumerable<T> source )
        {
            return ToHashSet( source, EqualityComparer<T>.Default );
        }

        public static HashSet<T> ToHashSet<T>( IEnumerable<T> source, IEqualityComparer<T> comparer )
        {
            return new HashSet<T>( source, comparer );
        }
    }
}
