/*
 * Each container created here shares this provider's status provider and data access root. The
 * batch executor calls CreateProcessingStatus with a pair's processing job, while FromLoadJob
 * first asks the data layer for the processing job tied to a load job. Every call returns a new
 * container, so status updates made through one change only that container's CurrentJob.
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
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    /// <summary>
    /// Builds status containers for a processing job, either given directly or looked up from its
    /// load job.
    /// </summary>
    internal sealed class JobStatusContainerProvider : IJobStatusContainerProvider, IProcessJobLoader
    {
        private readonly IJobStatusProvider _jobStatusProvider;
        private readonly IAttachmentDataAccessRoot _dataAccess;

        public JobStatusContainerProvider( IJobStatusProvider jobStatusProvider,
                                    IAttachmentDataAccessRoot dataAccess )
        {
            Guard.VerifyArgumentNotNull( jobStatusProvider, nameof( jobStatusProvider ) );
            Guard.VerifyArgumentNotNull( dataAccess, nameof( dataAccess ) );

            _jobStatusProvider = jobStatusProvider;
            _dataAccess = dataAccess;
        }

        /// <summary>
        /// There is no null check here. A null job is rejected instead by the guard in the
        /// JobStatusContainer constructor.
        /// </summary>
        public IJobStatusContainer CreateProcessingStatus( IDocumentAttachmentJob processJob )
        {
            return new JobStatusContainer( processJob, _jobStatusProvider, _dataAccess );
        }

        /// <summary>
        /// The container wraps the associated processing job, not the load job passed in.
        /// </summary>
        public IJobStatusContainer FromLoadJob( IDocumentAttachmentJob loadJob )
        {
            // If this lookup returns null, the container constructor throws, so a load job with no
            // processing job fails here rather than later.
            var processJob = _dataAccess.AttachmentJobDataAccess.GetAssociatedProcessingJob( loadJob );
            return new JobStatusContainer( processJob, _jobStatusProvider, _dataAccess );
        }

    }
}
