/*
 * Streams queued documents in batches, using the queue status row as a cursor. Each batch is read
 * under a QueueStatusLock: the last item number and priority stored there select the next
 * documents, the last document returned becomes the new cursor, and the lock commits before the
 * batch is yielded. Iteration is lazy, so a batch is claimed only when the caller asks for it.
 */
using Meldanix.Data;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.QueueProcessing
{
    internal class QueuedDocumentProvider : IQueuedDocumentProvider
    {
        private readonly IQueuedDocumentProviderDataAccess _dataAccess;
        private readonly QueueStatusLockProvider _lockProvider;

        private readonly int _workload;

        public QueuedDocumentProvider(IQueuedDocumentProviderDataAccess dataAccess, QueueStatusLockProvider lockProvider, int workload)
        {
            _dataAccess = dataAccess;
            _lockProvider = lockProvider;
            _workload = workload;
        }

        public IEnumerable<IEnumerable<tpcfdocqueue>> GetQueuedDocuments()
        {
            while (true)
            {
                List<tpcfdocqueue> docs;
                using (QueueStatusLock queueStatus = _lockProvider.AcquireQueueStatusLock())
                {
                    // the queue status lock could not be acquired, try again
                    if (queueStatus == null)
                    {
                        continue;
                    }

                    tpcfqueuestatus queueStatusInfo = _dataAccess.GetQueueStatus();
                    docs = _dataAccess.GetNextQueuedDocuments(queueStatusInfo.lastitemnum, queueStatusInfo.lastpriority, _workload);

                    // Leaving here disposes the uncommitted lock, which rolls back its transaction
                    // and leaves the cursor unchanged.
                    if (!docs.Any())
                    {
                        // there aren't any queued documents so there's nothing more to do
                        yield break;

                    }

                    var lastDoc = docs.Last();
                    _dataAccess.UpdateQueueStatus(lastDoc.itemnum, lastDoc.priority);
                    queueStatus.Commit();
                }
                yield return docs;

            }
        }
    }
}
