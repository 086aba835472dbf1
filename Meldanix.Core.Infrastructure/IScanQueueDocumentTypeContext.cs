/*
 * Declares read-only lookups of scan queue document type links: every scanqueuexit row, the rows
 * for one user, or AggregateDataObject rows for one queue.
 */
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IScanQueueDocumentTypeContext
    {
        IEnumerable<scanqueuexit> GetScanQueueDocumentTypes();

        IEnumerable<scanqueuexit> GetUserScanQueueDocumentTypeByIDs(long userId);

        IEnumerable<AggregateDataObject> GetScanQueueDocumentTypeListByQueue(long queueNum);
    }
}
