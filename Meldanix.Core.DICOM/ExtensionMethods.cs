using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;

namespace Meldanix.Core.DICOM
{
    /// <summary>
    /// A class that defines extension methods within Meldanix.Core.dll but for Meldanix.Core.DICOM classes.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Convert an enumeration of enumerables to an enumeration of InClauseList objects
        /// </summary>
        /// <typeparam name="T">Generic type T to convert</typeparam>
        /// <param name="list"><c>IEnumerable[IEnumerable[T]]</c> object to convert</param>
        /// <returns><c>IEnumerable[InClauseList]</c></returns>
        public static IEnumerable<InClauseList> AsInClauseList<T>(this IEnumerable<IEnumerable<T>> list)
        {
            if (list == null)
            {
                return Enumerable.Empty<InClauseList>();
            }

            return list.Convert(l => new InClauseList(l));
        }
    }
}
