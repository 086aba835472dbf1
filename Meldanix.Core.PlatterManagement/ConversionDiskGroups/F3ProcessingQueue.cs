/*
 * Wraps the queue of documents awaiting conversion and passes reads and removals on to the
 * queued-document provider and the data access object. Initialize is meant to run before documents
 * are read, so that a queue status older than the configured reset time is cleared under the queue
 * status lock. RequeueOldFailedDocuments puts failed documents back on the queue once their last
 * attempt is older than the day count set at construction.
 */
using FenteLor;
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.QueueProcessing;
using Meldanix.PlatterManagement;
using System.Collections.Generic;
using System.Threading;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class F3ProcessingQueue : IF3ProcessingQueue
    {
        private readonly IQueuedDocumentProvider _queuedDocumentProvider;
        private readonly IF3ProcessingQueueDataAccess _dataAccess;
        private readonly QueueStatusLockProvider _queueStatusLockProvider;
        private readonly long _daysUntilReprocess;
        private readonly IPMLogger _logger;

        public F3ProcessingQueue(
            IQueuedDocumentProvider queuedDocumentProvider,
            IF3ProcessingQueueDataAccess dataAccess,
            QueueStatusLockProvider queueStatusLockProvider,
            long daysUntilReprocess,
            IPMLogger logger)
        {
            _queuedDocumentProvider = queuedDocumentProvider;
            _dataAccess = dataAccess;
            _queueStatusLockProvider = queueStatusLockProvider;
            _daysUntilReprocess = daysUntilReprocess;
            _logger = logger;
        }

        public void Initialize()
        {
            // Falls back to default settings when none are stored, so the QueueResetTime passed
            // below is never read from a null object.
            TPCFSettings settings 
                = _dataAccess.GetSettings() 
                ?? new TPCFSettings();
            // This check runs without the lock, so the lock is never taken when there is no stale
            // status.
            if (_dataAccess.GetStaleQueueStatus(settings.QueueResetTime) == null)
            {
                return;
            }

            using (QueueStatusLock queueStatusLock = _queueStatusLockProvider.AcquireQueueStatusLock())
            {
                // A null lock means it was not acquired, and the reset is skipped for this run.
                if (queueStatusLock != null)
                {
                    // Checked again under the lock because the status may have been reset between
                    // the first check and acquiring the lock; returning here disposes the lock
                    // without calling Commit.
                    if (_dataAccess.GetStaleQueueStatus(settings.QueueResetTime) == null)
                    {
                        return;
                    }
                    _dataAccess.ResetQueueStatus();
                    queueStatusLock.Commit();
                }
            }
        }

        public IEnumerable<IEnumerable<tpcfdocqueue>> GetQueuedDocuments()
        {
            return _queuedDocumentProvider.GetQueuedDocuments();
        }

        public void RemoveDocumentFromQueue(tpcfdocqueue queuedDocument)
        {
            _dataAccess.RemoveDocumentFromQueue(queuedDocument);
        }

        public long RequeueOldFailedDocuments(CancellationToken cancelToken)
        {
            long requeued = _dataAccess.RequeueOldFailedDocuments(_daysUntilReprocess, cancelToken, _logger);
            // Logs only when at least one document was re-queued; the count is returned either
            // way.
            if (requeued > 0)
            {
                _logger.LogMessage($"Re-queued {requeued} documents which were last attempted over {_daysUntilReprocess} days ago.");
            }
            return requeued;
        }
    }
}
