/*
 * Runs the runnable migration jobs one after another and returns how many reached a final state
 * during this pass. Each job is re-read and skipped unless it still exists and is Active, then
 * handed to a single shared job processor. Afterward a per-job lock is taken to decide completion
 * from the job's remaining queued and failed file counts. Cancellation stops the loop between
 * jobs. The closing log line re-queries runnable jobs to report how many remain.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.PlatterManagement.Core.Locking;
using Meldanix.PlatterManagement.DataAccess.Interfaces;

namespace Meldanix.PlatterManagement.Core.Processors.DiskGroupMigration
{
    /// <summary>
    /// Processes all queued disk group migration jobs
    /// </summary>
    internal class DGMigrationQueueProcessor : PlatterManagement.Processors.IQueueProcessor
    {
        private IPMSessionContext               _context;
        private IDGMigrationDataAccess          _migrationDataAccess;

        internal DGMigrationQueueProcessor( IPMSessionContext context )
        {
            _context                = context;
            _migrationDataAccess    = _context.Factory.GetDGMigrationDataAccess();
        }

        /// <summary>
        /// Processes all active jobs that have been queued since the last processor run, as well as any retryable jobs
        /// </summary>
        /// <param name="progress">Progress callback</param>
        /// <param name="cancelToken">Cancellation token</param>
        /// <returns>Number of jobs completed</returns>
        public long ProcessQueue(IProgress<Common.Core.Scheduler.ExecuteTaskProgressInfo>? progress, CancellationToken cancelToken)
        {
            long    successCount    = 0;

            // The list is read once; jobs that become runnable during the pass wait for the next
            // run.
            List<PlatterManagement.DataObjects.DGMigratorJob> runnableJobs  = _migrationDataAccess.GetRunnableMigrationJobs();
            long                jobsCount       = runnableJobs.Count;
            if ( jobsCount == 0 )
            {
                _context.Logger.FileTab.Write( "No jobs to process" );
                return 0;
            }

            _context.Logger.FileTab.Write( $"Processing jobs: {jobsCount} in queue" );

            // One job processor instance serves every job in this pass.
            IDGMigrationJobProcessor        jobProcessor    = _context.Factory.DGMigration.GetJobProcessor();
            foreach ( PlatterManagement.DataObjects.DGMigratorJob job in runnableJobs )
            {
                if ( cancelToken.IsCancellationRequested )
                {
                    break;
                }

                // Assert job is still active
                PlatterManagement.DataObjects.DGMigratorJob                   lockedJob   = _migrationDataAccess.GetMigrationJob( job.JobNum );
                // The list entry may be stale, so the job's existence and Active status are
                // checked on a fresh read before any work starts.
                if ( lockedJob == null )
                {
                    _context.Logger.FileTab.Write( $"Could not process job {job.JobNum}: job no longer exists" );
                    continue;
                }
                else if ( lockedJob.Status != DGMJobStatus.Active )
                {
                    _context.Logger.FileTab.Write( $"Could not process job {lockedJob.JobNum}: job was no longer active" );
                    continue;
                }

                if ( progress != null )
                {
                    progress.Report( new TaskProgressInfo( Localization.Strings.GetString( "STR_DGMIGRATION_PROCESSINGJOB", lockedJob.JobNum ) ) );
                }
                _context.Logger.FileTab.Write( $"Processing job {lockedJob.JobNum}" );

                // The entry from the runnable list, not the re-read copy, is passed on; the job
                // processor reads its thresholds, flags and destination from that object.
                jobProcessor.ProcessJob( job, cancelToken );
                // Only jobs finalized here count toward the return value; a job with files still
                // queued is processed but not counted.
                if ( HandleProcessedJob( job ) )
                {
                    successCount++;
                }
            }
            // The runnable list is queried again, so the count reflects jobs left after this pass
            // rather than the starting total minus successes.
            long    remainingJobs   = _migrationDataAccess.GetRunnableMigrationJobs().Count;

            if ( cancelToken.IsCancellationRequested )
            {
                _context.Logger.FileTab.Write( $"Canceled while processing jobs: {successCount} processed successfully, {remainingJobs} remaining in queue" );
            }
            else
            {
                _context.Logger.FileTab.Write( $"Finished processing jobs: {successCount} processed successfully, {remainingJobs} remaining in queue" );
            }

            return successCount;
        }

        /// <summary>
        /// Checks a processed job's state. If no more files are queued, the job is marked completed or as having encountered errors.
        /// </summary>
        /// <param name="job">The processed job</param>
        /// <returns>True if the job was completed</returns>
        private bool HandleProcessedJob( PlatterManagement.DataObjects.DGMigratorJob job )
        {
            bool    jobCompleted    = false;
            // If another holder has the job lock, this pass does not finalize or count the job.
            using ( JobLock jobLock = _context.Factory.GetJobLockManager().TryAcquireLock( _context, JobLockKey.MakeDGMigrationJobProcessingKey( job.JobNum ) ) )
            {
                if ( jobLock == null ) // Job is currently being processed elsewhere
                {
                    return false;
                }

                PlatterManagement.DataObjects.DGMigratorJob                   lockedJob   = _migrationDataAccess.GetMigrationJob( job.JobNum );
                // A job already in a final state returns false, so each job is counted only by the
                // pass that finalizes it.
                if ( lockedJob == null || lockedJob.Status == DGMJobStatus.Completed || lockedJob.Status == DGMJobStatus.EncounteredErrors )
                {
                    return false;
                }

                long    numFilesQueued  = _migrationDataAccess.GetQueuedFilesCountForJob( job.JobNum );
                // Example: 0 queued and 2 failed rows gives EncounteredErrors, while 0 queued and
                // 0 failed gives Completed. Both return true. Failed rows remain only for files
                // that never later succeeded, because a success deletes the file's failed row.
                if ( numFilesQueued == 0 )
                {
                    _context.Logger.FileTab.SetData( "" );
                    _context.Logger.FileTab.Write( $"Finished processing job {job.JobNum}: job complete" );
                    jobCompleted    = true;
                    bool    hadErrors   = _migrationDataAccess.GetFailedFilesCountForJob( job.JobNum ) > 0;
                    lockedJob.Status    = hadErrors ? DGMJobStatus.EncounteredErrors : DGMJobStatus.Completed;
                }
                else
                {
                    _context.Logger.FileTab.SetData( "" );
                    _context.Logger.FileTab.Write( $"Finished processing job {job.JobNum}: {numFilesQueued} files remain to be migrated" );
                }
                // LastProcessed is stamped with the data source's UTC time, and the job is saved
                // even when files remain queued.
                lockedJob.LastProcessed    = _context.GetUTCDataSourceTime();
                _migrationDataAccess.UpdateMigrationJob( lockedJob );
            }

            return jobCompleted;
        }
    }
}
