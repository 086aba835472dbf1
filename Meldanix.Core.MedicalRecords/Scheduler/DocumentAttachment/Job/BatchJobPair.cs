/*
 * Immutable pairing of the load job and the processing job for one attachment batch, together with
 * the batch ID and a check of whether the pair has already run.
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
using Meldanix.Common.MedicalRecords;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    internal sealed class BatchJobPair : IBatchJobPair
    {
        /// <summary>
        /// Stores the jobs as given and takes the batch ID from the load job's DocumentTypeID.
        /// </summary>
        public BatchJobPair( IDocumentAttachmentJob processingJob, IDocumentAttachmentJob loadJob )
        {
            Guard.VerifyArgumentNotNull( processingJob, nameof( processingJob ) );
            Guard.VerifyArgumentNotNull( loadJob, nameof( loadJob ) );
            ProcessingJob = processingJob;
            LoadJob = loadJob;
            BatchID = LoadJob.DocumentTypeID;
        }

        /// <summary>
        /// Copies both jobs into new DocumentAttachmentJob instances and stamps batchID as their
        /// DocumentTypeID, so BatchID matches each job's DocumentTypeID; batchID must be above
        /// zero.
        /// </summary>
        public BatchJobPair( long batchID, IDocumentAttachmentJob processingJob, IDocumentAttachmentJob loadJob )
        {
            Guard.VerifyArgumentGreaterThanZero( batchID, nameof( batchID ) );
            Guard.VerifyArgumentNotNull( processingJob, nameof( processingJob ) );
            Guard.VerifyArgumentNotNull( loadJob, nameof( loadJob ) );
            var attachJob = new DocumentAttachmentJob( processingJob );
            attachJob.DocumentTypeID = batchID;
            ProcessingJob = attachJob;

            var loadAttachmentJob = new DocumentAttachmentJob( loadJob );
            loadAttachmentJob.DocumentTypeID = batchID;
            LoadJob = loadAttachmentJob;
            BatchID = batchID;
        }

        public IDocumentAttachmentJob ProcessingJob { get; }

        public IDocumentAttachmentJob LoadJob { get; }

        /// <summary>
        /// False whenever BatchID is 0. Otherwise it is true if processing completed, or loading
        /// completed or failed. Example: BatchID 7 with a Completed load and unfinished processing
        /// gives true.
        /// </summary>
        public bool HasExecutedBefore =>
                    (BatchID != 0) &&
                    ((ProcessingJob.Status == DocumentAttachmentJobStatus.Completed) ||
                    (LoadJob.Status == DocumentAttachmentJobStatus.Failed) ||
                    (LoadJob.Status == DocumentAttachmentJobStatus.Completed));


        public long BatchID { get; }
    }
}
