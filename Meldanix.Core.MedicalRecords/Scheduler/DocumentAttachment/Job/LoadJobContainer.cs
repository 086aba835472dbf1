/*
 * Adds item insertion and cleanup to JobStatusContainer for load jobs, and keeps CurrentJob's
 * processed count in step with the items inserted.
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
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.JobItemInsert;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    internal class LoadJobContainer : JobStatusContainer, IJobContainer
    {
        public LoadJobContainer(IDocumentAttachmentJob attachment, 
            IJobStatusProvider statusProvider, IAttachmentDataAccessRoot dataAccess,
            IJobItemInserter jobItemInserter)
            : base(attachment, statusProvider, dataAccess)
        {
            Guard.VerifyArgumentNotNull(jobItemInserter, nameof(jobItemInserter));
            JobItemInserter = jobItemInserter;
        }

        private IJobItemInserter JobItemInserter { get; }
        
        /// <summary>
        /// Adds the count returned by the inserter to ProcessedCount and replaces CurrentJob with
        /// the new model; for example, 300 processed plus 50 inserted gives 350. Nothing in this
        /// method writes the count to storage, so it is saved only by a later save of CurrentJob.
        /// </summary>
        public void InsertJobItems(IDocumentIDRange range)
        {
            DocumentAttachmentModel updatedJobModel = new DocumentAttachmentModel(CurrentJob);
            updatedJobModel.ProcessedCount =
                updatedJobModel.ProcessedCount + JobItemInserter.InsertJobItemEntries(CurrentJob, range);
            CurrentJob = updatedJobModel;
        }

        /// <summary>
        /// Deletes by CurrentJob.ID through the job item data access; CurrentJob itself, including
        /// ProcessedCount, is not changed.
        /// </summary>
        public void DeleteScheduledItemsForJob()
        {
            DataAccess.AttachmentJobItemDataAccess.DeleteScheduledJobItems(CurrentJob.ID);
        }
    }
}
