/*
 * Reads, removes and inserts PageReference rows for a document, keyed by document ID and revision
 * number.
 */
using Meldanix.Core.Text;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Data {
    public interface IPageReferenceDataAccess {
        DataObjectList<PageReference> GetReferencesForDocument(long docId, long revisionNumber);

        void RemoveReferencesForDocument(long docId, long revisionNumber);

        bool Insert(PageReference dataObject);
    }
}
