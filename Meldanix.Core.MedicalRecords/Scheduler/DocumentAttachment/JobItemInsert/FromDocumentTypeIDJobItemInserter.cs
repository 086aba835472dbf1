/*
 * Inserts job items for a job's document type within a given document ID range. The items are
 * filed under the processing job found through the base class. It returns the long value reported
 * by the data access call.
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
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Data;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.DocumentIDLoad;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job;
using Meldanix.Common;
using IDocumentAttachmentJob = Meldanix.Common.Core.MedicalRecords.DocumentAttachment.IDocumentAttachmentJob;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.JobItemInsert
{
    internal sealed class FromDocumentTypeIDJobItemInserter : JobItemInserterBase, IJobItemInserter
    {
        private readonly IAttachmentDataAccessRoot _dataAccessRoot;
        
        public FromDocumentTypeIDJobItemInserter(IAttachmentDataAccessRoot dataAccess, IProcessJobLoader processJobLoader) : base(processJobLoader)
        {
            Guard.VerifyArgumentNotNull(dataAccess, nameof(dataAccess));
            _dataAccessRoot = dataAccess;
        }
        
        public long InsertJobItemEntries(IDocumentAttachmentJob job, IDocumentIDRange range)
        {
            // The base class caches the first processing job it resolves. Later calls on this same
            // inserter reuse that job even when they pass a different job.
            IDocumentAttachmentJob associatedJob = GetAssociatedProcessingJob(job);
            
            return _dataAccessRoot
                .AttachmentJobItemDataAccess
                .InsertMissingPatientAttachForDocumentType(associatedJob.ID, job.DocumentTypeID, range);
        }
    }
}
