/*
 * Drives one processing run of a job. The stopwatch starts before anything else and serves as the
 * timer that ProcessJobCore reads while it queues attachment tasks; its final reading is saved
 * along with the Complete status. Completion is saved only when neither the running task nor the
 * stored job reports cancellation.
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
using Meldanix.Common.MedicalRecords;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    /// <summary>
    /// Runs the processing job: marks it in progress, queues attachment tasks, then marks it
    /// complete unless it was cancelled.
    /// </summary>
    internal sealed class ProcessItemsJobAction
    {
        private readonly IJobStatusContainer _processingStatus;
        private readonly ICancelStatus _cancelTask;
        private readonly IProcessJobCore _processJobCore;
        
        public ProcessItemsJobAction(IJobStatusContainer processingStatus,
            IProcessJobCore processJobCore,
            ICancelStatus cancelTask)
        {
            Guard.VerifyArgumentNotNull(processingStatus, nameof(processingStatus));
            Guard.VerifyArgumentNotNull(cancelTask, nameof(cancelTask));
            Guard.VerifyArgumentNotNull(processJobCore, nameof(processJobCore));
            
            _processingStatus = processingStatus;
            _cancelTask = cancelTask;
            _processJobCore = processJobCore;
        }

        public void ProcessDocuments(IStopWatch stopWatch)
        {
            stopWatch.Start();
            _processingStatus.SetJobInProgressAndSave();

            // ProcessJobCore returns at once if the task is already cancelled, which leaves the
            // job saved as in progress.
            _processJobCore.CreateAndQueueAttachmentTasks(_processingStatus, stopWatch);

            // Checks both the in-memory cancel flag and the job's stored cancelled state; either
            // one skips the completion save.
            if (_cancelTask.WasCancelled == false && _processingStatus.IsJobCancelled() == false)
            {
                _processingStatus.SetJobCompletedAndSave(stopWatch.ElapsedMilliseconds);
            }
            // Stopped only after the completion save, so the elapsed time that was saved was read
            // from a running stopwatch.
            stopWatch.Stop();
        }

    }
}
