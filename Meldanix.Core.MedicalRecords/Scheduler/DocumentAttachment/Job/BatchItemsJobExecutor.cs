/*
 * Drives the scheduler loop for document attachment batches. It repeatedly asks data access for
 * the next load and processing job pair, builds that pair's batch components, takes a lease lock
 * on the batch and hands the components to the batch job core. Two kinds of lease lock are in
 * play. One is a process lock for the job: the caller passes it in, it is released while waiting
 * for work and before a batch runs, and it is acquired again after each pass. The other is a
 * per-batch lock taken just before the batch runs. Every loop checks the shared cancel status, so
 * cancellation ends both waiting and retrying.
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
using Meldanix.Logging.Audit;
using FenteLor;
using BRARENEX.Interop.LeaseLocks.LeaseLock;
using BRARENEX.Interop.Utilities;
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.DocumentAttachment;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Data;
using Meldanix.Logging;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    /// <summary>
    /// Collaborators are injected and checked for null; the fields hold no per-batch state, so all
    /// batch data moves through method arguments.
    /// </summary>
    internal sealed class BatchItemsJobExecutor : IBatchItemsJobExecutor
    {
        private readonly IThreadDelay _delay;
        /// <summary>
        /// Runs the load phase and then the processing phase for one batch; RunJob is its only
        /// caller here.
        /// </summary>
        private readonly IBatchJobCore _dipFormatJobCore;
        private readonly IBatchJobProperties _batchJobProperties;
        private readonly IAttachmentDataAccessRoot _dataAccess;

        /// <summary>
        /// Issues the per-batch lease locks; it is also passed to data access when a process lock
        /// is requested.
        /// </summary>
        private readonly ILeaseLockProvider _leaseLockProvider;

        public BatchItemsJobExecutor(
            IThreadDelay delay,
            IBatchJobCore dipFormatJobCore,
            IBatchJobProperties batchJobProperties,
            IAttachmentDataAccessRoot dataAccess,
            ILeaseLockProvider leaseLockProvider )
        {
            Guard.VerifyArgumentNotNull( delay, nameof( delay ) );
            Guard.VerifyArgumentNotNull( dipFormatJobCore, nameof( dipFormatJobCore ) );
            Guard.VerifyArgumentNotNull( batchJobProperties, nameof( batchJobProperties ) );
            Guard.VerifyArgumentNotNull( dataAccess, nameof( dataAccess ) );
            Guard.VerifyArgumentNotNull( leaseLockProvider, nameof( leaseLockProvider ) );
			
            _delay = delay;
            _dipFormatJobCore = dipFormatJobCore;
            _batchJobProperties = batchJobProperties;
            _dataAccess = dataAccess;
            _leaseLockProvider = leaseLockProvider;
        }

        /// <summary>
        /// Loops until cancellation. Each pass fetches the next job pair and loads its components;
        /// if components are found, the batch is locked and run, and the process lock is released
        /// along the way. If none are found, the process lock is released and the code sleeps long
        /// between retries for the same pair. Each pass ends by obtaining a fresh process lock, and
        /// the last lock is released on exit, so ownership of processlock passes to this method.
        /// </summary>
        public void LoadAndProcessBatchItems( IDocumentAttachmentJob batchJob, ILeaseLock processlock )
        {
            while( !_batchJobProperties.CancelStatus.WasCancelled )
            {
                var pair = GetNextBatchJobPair( batchJob );
                var components = GetBatchComponents( batchJob, pair );

                if( !_batchJobProperties.CancelStatus.WasCancelled && (components != null) )
                {
                    LockandProcessBatch( components, batchJob, pair, processlock );
                }

                // Waits for components to appear for the same pair, releasing the process lock
                // before each long sleep so it is not held while idle.
                while( (components == null) && !_batchJobProperties.CancelStatus.WasCancelled )
                {
                    TraceLogWriter.Write( $"Did not find a batch for document attachment job [{pair.LoadJob.ID}]. Will try again later." );
                    DisposeProcessLock( processlock );
                    _delay.LongSleep();

                    components = GetBatchComponents( batchJob, pair );

                }

                // Blocks with short sleeps until a lock is obtained; it returns null if
                // cancellation comes first, and that null then reaches DisposeProcessLock, whose
                // catch absorbs the resulting exception.
                processlock = GetNewProcessLock( batchJob );
            }

            DisposeProcessLock( processlock );
        }

        /// <summary>
        /// Logs both job IDs, the task and the batch, builds a processing-status container for the
        /// processing job, and passes both to the batch job core, which loads items and then queues
        /// processing.
        /// </summary>
        internal void RunJob( IBatchLoadJobComponents components )
        {
            var pair = components.BatchJobPair;
            TraceLogWriter.Write( $"Running jobs [{pair.LoadJob.ID}] and [{pair.ProcessingJob.ID}] under Task [{pair.LoadJob.TaskID}] with batch [{pair.BatchID}]." );
            var processingStatus = _batchJobProperties.StatusContainerProvider.CreateProcessingStatus( pair.ProcessingJob );
            _dipFormatJobCore.LoadAndProcessItems( components, processingStatus );
        }

        /// <summary>
        /// Tries to acquire the batch lease lock, keyed by batch ID and the session user. After
        /// each failure it logs, sleeps long and reloads the components, and it stops on success,
        /// on cancellation, or when reloaded components come back null. The process lock is
        /// released on every outcome; on success the batch runs and its lock is released
        /// afterwards.
        /// </summary>
        private void LockandProcessBatch( IBatchLoadJobComponents components, IDocumentAttachmentJob batchJob, IBatchJobPair pair, ILeaseLock processLock )
        {
            ILeaseLock batchLeaseLock = null;
            do
            {
                if( components == null )
                {
                    break;
                }
                //attempt lock and if  fails then wait some amount of time and try again!
                batchLeaseLock = _leaseLockProvider.AcquireLock(
                    LeaseLock.LockType.AttachmentProcessingBatch,
                    components.Batch.BatchID,
                    new Actor( new InternalID<IActor>( _dataAccess.Session.User.ID ) ) );

                if( batchLeaseLock == null )
                {
                    ErrorViewerWriter.WriteMessage( $"Unable to acquire Lease Lock for User: {_dataAccess.Session.User}" );
                    _delay.LongSleep();
                    components = GetBatchComponents( batchJob, pair );
                }

            } while( batchLeaseLock == null && !_batchJobProperties.CancelStatus.WasCancelled );

            if( batchLeaseLock != null )
            {
                DisposeProcessLock( processLock );
                RunJob( components );
                DisposeBatchLock( batchLeaseLock );
            }
            else
            {
                DisposeProcessLock( processLock );
            }
        }

        /// <summary>
        /// Polls data access for this job's process lock, logging and sleeping briefly after each
        /// miss.
        /// </summary>
        private ILeaseLock GetNewProcessLock( IDocumentAttachmentJob batchJob )
        {
            ILeaseLock leaseLock = null;

            while( (leaseLock == null) && !_batchJobProperties.CancelStatus.WasCancelled )
            {
                leaseLock = _dataAccess.AttachmentJobDataAccess.GetProcessLock(
                    _leaseLockProvider, _dataAccess.Session, batchJob );

                if( leaseLock == null )
                {
                    ErrorViewerWriter.WriteMessage(
                        $"Unable to acquire Lease Lock for User: {_dataAccess.Session.User}" );
                    _delay.ShortSleep();
                }
            }

            return leaseLock;
        }

        /// <summary>
        /// Releases the lock and swallows any exception, including one raised for a null lock.
        /// </summary>
        private void DisposeProcessLock( ILeaseLock processlock )
        {
            try
            {
                processlock.Dispose();
            }
            catch
            {
                // Ignore any exception caused when trying to release a lock for an object that was already deleted
            }
        }

        /// <summary>
        /// Same swallow-all release as DisposeProcessLock, used for the per-batch lock after the
        /// batch has run.
        /// </summary>
        private void DisposeBatchLock( ILeaseLock leaseLock )
        {
            try
            {
                leaseLock.Dispose();
            }
            catch
            {
                // Ignore any exception caused when trying to release a lock for an object that was already deleted
            }
        }

        private IBatchJobPair GetNextBatchJobPair( IDocumentAttachmentJob batchJob )
        {
            return _dataAccess.AttachmentJobDataAccess.GetNextBatchJobPair( batchJob );
        }

        /// <summary>
        /// A null result means no batch is ready for this pair; callers treat null as "wait and
        /// retry".
        /// </summary>
        private IBatchLoadJobComponents GetBatchComponents( IDocumentAttachmentJob batchJob, IBatchJobPair pair )
        {
            return _batchJobProperties.ComponentLoader.CreateRequiredBatchJobComponents( batchJob, pair );
        }


    }
}
