/*
 * Fronts the conversion document queue. It offers an Initialize step, reads queued tpcfdocqueue
 * rows as a sequence of batches, removes one row, and requeues old failed documents under a
 * cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using FenteLor;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal interface IF3ProcessingQueue
    {
        void Initialize();
        IEnumerable<IEnumerable<tpcfdocqueue>> GetQueuedDocuments();
        void RemoveDocumentFromQueue(tpcfdocqueue queuedDocument);
        long RequeueOldFailedDocuments(CancellationToken cancelToken);
    }
}
