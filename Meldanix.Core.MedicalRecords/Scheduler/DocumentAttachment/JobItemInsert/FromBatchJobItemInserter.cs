/*
 * Inserts job items for one document ID range of a batch. The load job is mapped to its processing
 * job through JobItemInserterBase. The data access then inserts the missing attachment items for
 * that processing job and the parsed queue's batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.DocumentAttachment;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Data;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.DocumentIDLoad;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.JobItemInsert
{
    internal sealed class FromBatchJobItemInserter : JobItemInserterBase, IJobItemInserter
    {
        private readonly IParsedQueue _parsedQueue;
        private readonly IAttachmentDataAccessRoot _dataAccess;
        
        public FromBatchJobItemInserter(IAttachmentDataAccessRoot dataAccess, IProcessJobLoader processJobLoader, IParsedQueue parsedQueue)
            :base(processJobLoader)
        {
            Guard.VerifyArgumentNotNull(parsedQueue, nameof(parsedQueue));
            Guard.VerifyArgumentNotNull(dataAccess, nameof(dataAccess));

            _parsedQueue = parsedQueue;
            _dataAccess = dataAccess;
        }

        /// <summary>
        /// Items are keyed by the processing job's ID, not by job.ID. The result is the count the
        /// data access returns, which LoadJobContainer.InsertJobItems adds to ProcessedCount.
        /// </summary>
        public long InsertJobItemEntries(IDocumentAttachmentJob job, IDocumentIDRange range)
        {
            IDocumentAttachmentJob processingJob = GetAssociatedProcessingJob(job);
            
            return
                _dataAccess.AttachmentJobItemDataAccess
                    .InsertMissingDocumentAttachmentItemsForBatch(processingJob.ID, _parsedQueue.BatchID, range);
        }
    }
}
