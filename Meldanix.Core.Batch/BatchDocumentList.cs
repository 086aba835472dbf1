/*
 * A list of BatchDocument objects carrying an AssociatedBatchID field; its static method loads the
 * documents for a set of IDs through BatchDocumentDataAccess.
 */
using Meldanix.Data.Legacy;
using System.Collections.Generic;

namespace Meldanix.Core.Batch
{
    public class BatchDocumentList : DataObjectList<BatchDocument>
    {
        public long AssociatedBatchID;

        public static BatchDocumentList GetBatchDocumentsForBatchByIDs(Session session, IEnumerable<long> docIDs)
        {
            Data.BatchDocumentDataAccess dataAccess = new Data.BatchDocumentDataAccess(session);
            return dataAccess.GetDocumentsForBatchByIDs(docIDs);
        }
    }
}
