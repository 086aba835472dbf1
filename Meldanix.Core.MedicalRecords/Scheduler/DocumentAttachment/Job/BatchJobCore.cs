/*
 * Runs one batch in two timed phases. The load phase inserts the batch's items and marks the batch
 * evaluated; the processing phase then creates and queues attachment tasks. One stopwatch is
 * shared across both phases. Before its phase, each job's status is saved as in progress;
 * afterwards it is saved as completed with the elapsed time, unless the shared cancel status
 * reports cancellation.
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
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Data;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    internal sealed class BatchJobCore : IBatchJobCore
    {
        private readonly ILoadInsertJobCore _loadJobCore;

        private readonly IProcessJobCore _processJobCore;
        private readonly IAttachmentDataAccessRoot _dataAccess;
        /// <summary>
        /// Checked after each phase; cancellation after loading skips the processing phase
        /// entirely.
        /// </summary>
        private readonly ICancelStatus _cancelStatus;

        public BatchJobCore( IAttachmentDataAccessRoot dataAccess,
                             ILoadInsertJobCore loadJobCore,
                             IProcessJobCore processJobCore,
                             ICancelStatus status )
        {
            Guard.VerifyArgumentNotNull( dataAccess, nameof( dataAccess ) );
            Guard.VerifyArgumentNotNull( loadJobCore, nameof( loadJobCore ) );
            Guard.VerifyArgumentNotNull( processJobCore, nameof( processJobCore ) );
            Guard.VerifyArgumentNotNull( status, nameof( status ) );

            _cancelStatus = status;
            _dataAccess = dataAccess;
            _loadJobCore = loadJobCore;
            _processJobCore = processJobCore;
        }

        public void LoadAndProcessItems( IBatchLoadJobComponents components,
                                         IJobStatusContainer jobProcessingStatus )
        {
            // Shared by both phases, so the time saved for processing is whatever the stopwatch
            // reports after its second Start and Stop.
            var stopWatch = new JobStopWatch();
            // Load and process job
            RunLoadJob( components, stopWatch );
            if( _cancelStatus.WasCancelled )
            {
                return;
            }
            RunProcessJob( jobProcessingStatus, stopWatch );
            
        }

        /// <summary>
        /// Skips loading when the batch's asynchronous loading is already complete or the load job
        /// has Failed; no load status changes in that case, and processing still runs unless
        /// cancelled.
        /// </summary>
        private void RunLoadJob( IBatchLoadJobComponents components, IStopWatch stopWatch )
        {
            // This should not proceed due to another process completing it
            // We will try to process this again.
            if( !components.Batch.IsAsyncAttachmentLoadingComplete &&
                 components.JobContainer.CurrentJob.Status != Common.MedicalRecords.DocumentAttachmentJobStatus.Failed )
            {
                components.JobContainer.SetJobInProgressAndSave();
                stopWatch.Start();
                _loadJobCore.LoadAndInsertJobItems( components, stopWatch );
                stopWatch.Stop();

                if( !_cancelStatus.WasCancelled )
                {
                    // The completed status and the batch's evaluated flag are saved only when not
                    // cancelled; a cancelled load stays saved as in progress.
                    components.JobContainer.SetJobCompletedAndSave( stopWatch.ElapsedMilliseconds );
                    _dataAccess.ParsedQueueDataAccess.SetEvaluatedAttachmentBatchCompleted( components.Batch );
                }
            }
        }

        /// <summary>
        /// Queues attachment tasks under the processing job's status container; its completion is
        /// saved only when not cancelled.
        /// </summary>
        private void RunProcessJob( IJobStatusContainer jobProcessingStatus, IStopWatch stopWatch )
        {
            jobProcessingStatus.SetJobInProgressAndSave();
            stopWatch.Start();
            _processJobCore.CreateAndQueueAttachmentTasks( jobProcessingStatus, stopWatch );
            stopWatch.Stop();

            if( !_cancelStatus.WasCancelled )
            {
                jobProcessingStatus.SetJobCompletedAndSave( stopWatch.ElapsedMilliseconds );
            }

        }
    }
}
