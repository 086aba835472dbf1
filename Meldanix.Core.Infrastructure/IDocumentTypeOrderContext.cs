/*
 * Declares per-user ordering of item types within a scan queue. The read and the delete take the
 * same scan queue and user pair, and the save takes one itemtypeorderxuserxsq record.
 */
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IDocumentTypeOrderContext
    {
        IEnumerable<itemtypeorderxuserxsq> GetDocTypeOrderForCurrentUserAndSpecifiedScanQueue(long scanQueueID, long userID);
        long DeleteItemtypeOrderByUserAndScanQuery(long scanQueueID, long userID);
        bool SaveItemTypeOrderxUserxsq(itemtypeorderxuserxsq itoxuserxsq);
    }
}
