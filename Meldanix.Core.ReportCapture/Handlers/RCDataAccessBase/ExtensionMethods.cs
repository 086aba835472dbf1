using System;  
using System.Collections.Generic;  
using System.Linq;  
using Meldanix.Data;  
  
namespace Meldanix.Core.ReportCapture.Handlers.RCDataAccessBase  
{  
    /// <summary>  
    /// Extension Method container.  
    /// </summary>  
    public static class ExtensionMethods  
    {  
        /// <summary>  
        /// The where in clauses are limited to 65000 parameters - however we are inputting a  
        /// GUID which converts to an 8000 byte param, limiting us to about 7 - 8 per sql exec.  
        /// Smaller lists were being generated in processing, and DHs weren't that hard to come  
        /// by, so we're breaking the lists up for better speed and more reliability.  
        /// Break a sequence into chunks of 63 elements using yield return to iterate.  
        /// </summary>  
        /// <typeparam name="T">Type of element in sequence.</typeparam>  
        /// <param name="items">The items to slice up.</param>  
        /// <returns>List of list.</returns>  
        public static IEnumerable<IEnumerable<T>> Slice<T>(this IEnumerable<T> items)  
        {  
            // A null sequence yields no chunks instead of throwing.
            if (items == null)  
            {  
                yield break;  
            }  
  
            // 63 items per chunk keeps each IN clause small; for example, 130 IDs become chunks of
            // 63, 63 and 4.
            foreach (var batch in EnumerableUtils.Slice(items, 63))  
            {  
                yield return batch;  
            }  
        }  
  
        /// <summary>  
        /// Converts the specified list of lists to a collection of InClauseList items.  
        /// </summary>  
        /// <typeparam name="T">Type of element in sequence.</typeparam>  
        /// <param name="list">The lists to convert.</param>  
        /// <returns>  
        /// Collection of InClauseList items.  
        /// </returns>  
        public static IEnumerable<InClauseList> AsInClauseList<T>(this IEnumerable<IEnumerable<T>> list)  
        {  
            // A null input becomes an empty result, so callers can enumerate without a null check.
            if (list == null)  
            {  
                return Enumerable.Empty<InClauseList>();  
            }  
  
            // Each chunk becomes one InClauseList, one IN clause per query.
            return list.Convert(l => new InClauseList(l));  
        }  
    }  
}  
