/*
 * Declares lookups of which document types belong to which scan queues: all pairs, the pairs for a
 * session's user, and one queue's document types as aggregate rows. The factory takes a session or
 * a data source name.
 */
using System.Collections.Generic;

namespace Meldanix.Core.Data
{
    public interface IScanQueueDocumentTypeDataAccess
    {
        Meldanix.Core.Batch.ScanQueueDocumentTypeList GetScanQueueDocumentTypes();
        Meldanix.Core.Batch.ScanQueueDocumentTypeList GetScanQueueDocumentTypesForUser(Session session);
        IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> GetScanQueueDocumentTypeListByQueue(long queuenum);
    }

    public interface IScanQueueDocumentTypeDataAccessFactory
    {
        IScanQueueDocumentTypeDataAccess Create(Session session);
        IScanQueueDocumentTypeDataAccess Create(string datasourceName);
    }
}
