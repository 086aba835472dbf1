/*
 * Runs one batch-items job from start to end. It marks the job in progress, hands it to
 * IBatchItemsJobExecutor with the lease lock to load and process its items, then saves the elapsed
 * time and the end time. Each IJobStatusProvider call returns a job model that replaces the
 * previous one, so later saves carry the earlier changes.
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
using BRARENEX.Interop.LeaseLocks.LeaseLock;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    internal sealed class LoadBatchItemsJobTypeAction
    {
        private readonly IBatchItemsJobExecutor _batchItemsJobExecutor;
        private readonly IDocumentAttachmentJob _job;
        private readonly IJobStatusProvider _statusProvider;
        
        public LoadBatchItemsJobTypeAction(IDocumentAttachmentJob job, IJobStatusProvider provider, IBatchItemsJobExecutor executor)
        {
            Guard.VerifyArgumentNotNull(executor, nameof(executor));
            Guard.VerifyArgumentNotNull(provider, nameof(provider));
            Guard.VerifyArgumentNotNull(job, nameof(job));

            _statusProvider = provider;
            _job = job;
            _batchItemsJobExecutor = executor;
        }

        /// <summary>
        /// The stopwatch starts before the status change, so its reading covers the whole run, and
        /// its total replaces the job's elapsed time rather than adding to it. Only the end time is
        /// set here; the status is not set to Complete. If the executor throws, no elapsed or end
        /// time is saved and Stop is never reached.
        /// </summary>
        public void LoadBatchItems(
            IStopWatch stopWatch,
            ILeaseLock leaselock)
        {
            stopWatch.Start();

            IDocumentAttachmentJob inProgress =
                _statusProvider.SetJobInProgressAndSave(_job);

            _batchItemsJobExecutor.LoadAndProcessBatchItems(inProgress, leaselock);

            inProgress = _statusProvider.UpdateElapsedTime(inProgress, stopWatch.ElapsedMilliseconds);
            _statusProvider.SetAndSaveEndTime(inProgress);
            stopWatch.Stop();
        }
    }
}
