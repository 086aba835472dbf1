using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Scanning
{
    /// <summary>
    /// DocumentList extension methods for Document and Scanning class Extensions
    /// </summary>
    public static class DocumentListExtensions
    {
        /// <summary>
        /// Gets an Enumerable of all IDs for the Documents in the list
        /// </summary>
        /// <param name="docList"></param>
        /// <returns>IEnumerable of Document IDs</returns>
        public static IEnumerable<long> GetIDs(this DocumentList docList)
        {
            // Deferred LINQ query: the list is read when the result is enumerated, not now, so
            // later changes to the list show up in the IDs.
            return docList.Select(d => d.ID);
        }
    }
}
