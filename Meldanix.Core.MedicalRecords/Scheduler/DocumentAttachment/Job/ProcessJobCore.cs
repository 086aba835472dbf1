/*
 * Queues attachment tasks for a job in rounds through IJobQueuer, starting from the job's minimum
 * document ID and passing each round's returned state into the next. Between rounds it pauses
 * while the queue is full or earlier work is still running, saves the elapsed time and reports the
 * queuer's total processed count. The loop ends when queuing is finished and nothing is
 * processing, or when the scheduler or the stored job is cancelled.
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
    internal sealed class ProcessJobCore : IProcessJobCore
    {
        private readonly IUpdateProgress _progress;
        private readonly IJobQueuer _jobQueuer;
        private readonly ICancelStatus _cancelStatus;
        private readonly IThreadDelay _delay;
        
        public ProcessJobCore(
            IUpdateProgress progress, 
            IJobQueuer jobQueuer,
            ICancelStatus cancelStatus,
            IThreadDelay delay)
        {
            Guard.VerifyArgumentNotNull(progress, nameof(progress));
            Guard.VerifyArgumentNotNull(jobQueuer, nameof(jobQueuer));
            Guard.VerifyArgumentNotNull(cancelStatus, nameof(cancelStatus));
            Guard.VerifyArgumentNotNull(delay, nameof(delay));

            _progress = progress;
            _jobQueuer = jobQueuer;
            _cancelStatus = cancelStatus;
            _delay = delay;
        }

        public void CreateAndQueueAttachmentTasks(IJobStatusContainer processingStatus, ITimer jobTimer)
        {
            // An early cancel returns without reading the minimum document ID or reporting
            // progress.
            if (_cancelStatus.WasCancelled)
            {
                return;
            }

            IJobQueuingState currentState = new JobQueuingState { CurrentMinDocumentID = processingStatus.GetMinDocumentIDForJob() };

            while (_cancelStatus.WasCancelled == false && processingStatus.IsJobCancelled() == false)
            {
                // Once IsFinished is set, the state is kept and QueueJobs is not called again; the
                // loop only waits for processing to finish.
                if (currentState.IsFinished == false)
                {
                    currentState = _jobQueuer
                        .QueueJobs(processingStatus.CurrentJob, currentState.CurrentMinDocumentID);
                }

                // This is the normal way out: the elapsed time is saved once more before the
                // break, and the total is reported after the loop.
                if (currentState.IsFinished && _jobQueuer.IsCurrentlyProcessing == false)
                {
                    UpdateAndSaveJob(processingStatus, jobTimer);
                    break;
                }

                // Sleeping keeps the loop from spinning while the queuer is busy; when the queue
                // is not full and more remains, the next round starts at once.
                if ((currentState.IsFinished && _jobQueuer.IsCurrentlyProcessing) ||
                    currentState.IsQueueFull)
                {
                    _delay.ShortSleep();
                }
                UpdateAndSaveJob(processingStatus, jobTimer);
                UpdateTotalProcessed(_jobQueuer.TotalProcessed);
            }
            // Runs after both the finished break and a cancellation, so the last count is reported
            // on every exit except the early return.
            UpdateTotalProcessed(_jobQueuer.TotalProcessed);
        }

        private void UpdateAndSaveJob(IJobStatusContainer processingStatus, ITimer jobTimer)
        {
            processingStatus.UpdateElapsedTime(jobTimer.ElapsedMilliseconds);
        }

        private void UpdateTotalProcessed(long total)
        {
            _progress.UpdateProgressInformation($"Processed {total} documents.");
        }
    }
}
