using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// IPageReferenceContext. This interface is used to abstract OpenContext's page reference data access down to a series of static queries.
    /// </summary>
    public interface IPageReferenceContext
    {
        /// <summary>
        /// References are scoped to a single revision of a document.
        /// </summary>
        IEnumerable<pagereference> GetReferencesForDocument(long docId, long revisionNumber);

        /// <summary>
        /// Removes all references for the revision; callers that rewrite references insert the new
        /// ones afterwards.
        /// </summary>
        void RemoveReferencesForDocument(long docId, long revisionNumber);

        bool InsertPageReference(pagereference dataObject);
    }
}
