/*
 * Removes documents stuck in the failure queue after result storing began. RemoveFailedDocuments
 * walks the item numbers, calling RemoveFailedDocument for each and tallying outcomes, while
 * RemoveFailedDocument checks the fail-queue entry and then deletes its failure info and queue
 * entry in one transaction.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Meldanix.PlatterManagement;
using FenteLor;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class F3FailedDocumentProcessor
    {
        private readonly IF3FailedDocumentProcessorDataAccess _dataAccess;
        private readonly IPMLogger _logger;

        public F3FailedDocumentProcessor(IF3FailedDocumentProcessorDataAccess dataAccess, IPMLogger logger)
        {
            _dataAccess = dataAccess;
            _logger = logger;
        }

        public (long Success, long Failure) RemoveFailedDocuments(IReadOnlyList<long> itemnums, CancellationToken cancellationToken)
        {
            long removedCount = 0;
            long errorCount = 0;

            foreach (var itemnum in itemnums)
            {
                // Cancellation is checked before each item; items after the break are counted in
                // neither total.
                if (cancellationToken.IsCancellationRequested)
                {
                    break;
                }

                bool itemRemoved = false;
                try
                {
                    itemRemoved = RemoveFailedDocument(itemnum);
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and counted as failures so one bad item does not stop
                    // the rest; e.g. three items where one is missing and one throws return (1,
                    // 2).
                    _logger.LogError(ex);
                }

                if (itemRemoved)
                {
                    removedCount++;
                }
                else
                {
                    errorCount++;
                }
            }

            return (removedCount, errorCount);
        }

        internal bool RemoveFailedDocument(long itemNum)
        {
            tpcffailqueue failQueue = _dataAccess.GetFailQueueForItemNum(itemNum);

            if (failQueue == null)
            {
                _logger.LogMessage($"Fail queue entry not found for itemnum: {itemNum}");
                return false;
            }
            // Only entries whose status is StoreResultsStarted are removed; any other status is
            // logged and counted as a failure.
            if (failQueue.failstatus != (long)F3FailureStatus.StoreResultsStarted)
            {
                _logger.LogMessage($"Fail queue entry is not {F3FailureStatus.StoreResultsStarted} for itemnum: {itemNum}");
                return false;
            }

            // Commit runs only after both removals succeed; an exception skips it and reaches the
            // catch in RemoveFailedDocuments.
            using (var transaction = _dataAccess.BeginDatabaseTransaction())
            {
                _dataAccess.RemoveFailureInfoForItemnum(itemNum);
                _dataAccess.RemoveDocumentFromQueue(itemNum);

                transaction.Commit();
            }

            return true;
        }
    }
}
