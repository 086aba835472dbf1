/*
 * Inserts job items for orphaned documents within a given document ID range. The items are filed
 * under the processing job found through the base class. Unlike the document type inserter, it
 * uses the passed job only to find that processing job.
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
    internal sealed class FromOrphanDocsJobItemInserter : JobItemInserterBase, IJobItemInserter
    {
        private readonly IAttachmentDataAccessRoot _dataAccessRoot;
        
        public FromOrphanDocsJobItemInserter(IAttachmentDataAccessRoot dataAccess, IProcessJobLoader processJobLoader) 
            : base(processJobLoader)
        {
            Guard.VerifyArgumentNotNull(dataAccess, nameof(dataAccess));
            _dataAccessRoot = dataAccess;
        }
        
        public long InsertJobItemEntries(IDocumentAttachmentJob job, IDocumentIDRange range)
        {
            // This processing job is cached per inserter instance, so a second call with another
            // job still uses the one resolved first.
            IDocumentAttachmentJob associatedJob = GetAssociatedProcessingJob(job);
            
            return _dataAccessRoot
                .AttachmentJobItemDataAccess
                .InsertMissingPatientAttachForOrphanedDocuments(associatedJob.ID, range);
        }
    }
}
