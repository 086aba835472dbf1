/*
 * Shared base for job item inserters. It resolves the processing job tied to a given job through
 * IProcessJobLoader and keeps the result.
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
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job;
using Meldanix.Common;
using IDocumentAttachmentJob = Meldanix.Common.Core.MedicalRecords.DocumentAttachment.IDocumentAttachmentJob;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.JobItemInsert
{
    internal abstract class JobItemInserterBase
    {
        private readonly IProcessJobLoader _jobLoader;
        /// <summary>
        /// This cache is private and starts out null. It is set at most once with a non-null job.
        /// </summary>
        private IDocumentAttachmentJob AssociatedJob { get; set; }
        
        protected JobItemInserterBase(IProcessJobLoader jobLoader)
        {
            Guard.VerifyArgumentNotNull(jobLoader, nameof(jobLoader));
            _jobLoader = jobLoader;
        }
        
        protected IDocumentAttachmentJob GetAssociatedProcessingJob(IDocumentAttachmentJob job)
        {
            // The first call loads FromLoadJob(job).CurrentJob and stores it, and later calls
            // return the stored job whatever job they pass. If CurrentJob is null, nothing is
            // cached, so the loader runs again on the next call.
            return AssociatedJob ?? (AssociatedJob = _jobLoader.FromLoadJob(job).CurrentJob);
        }
    }
}
