/*
 * Reads and updates a per-user list of document type IDs for one scan queue; the update takes a
 * List of those IDs together with the queue and user.
 */
using System.Collections.Generic;

namespace Meldanix.Core.Data {
    public interface IDocumentTypeOrderDataAccess {
        IEnumerable<long> GetDocTypeOrderForCurrentUserAndSpecifiedScanQueue(long scanQueueID, long userID);

        void UpdateDocTypeOrderForCurrentUserAndSpecifiedScanQueue(List<long> docTypeIDs, long scanQueueID, long userID);
    }
}
