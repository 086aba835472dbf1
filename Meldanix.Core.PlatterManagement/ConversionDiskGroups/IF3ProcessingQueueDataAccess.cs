/*
 * Declares the queue storage operations: removing a queued row, requeuing failed documents past a
 * day count, reading settings, and reading a stale queue status or resetting it.
 */
using System.Threading;
using Meldanix.PlatterManagement;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;
using FenteLor;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal interface IF3ProcessingQueueDataAccess
    {
        void RemoveDocumentFromQueue(tpcfdocqueue queuedDocument);

        long RequeueOldFailedDocuments(
            long daysUntilReprocess,
            CancellationToken cancelToken,
            IPMLogger logger);

        TPCFSettings GetSettings();

        /// <summary>
        /// The staleness threshold is given in minutes.
        /// </summary>
        tpcfqueuestatus GetStaleQueueStatus(long queueResetThresholdMinutes);

        void ResetQueueStatus();
    }
}
