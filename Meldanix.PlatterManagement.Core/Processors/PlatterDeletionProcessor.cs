/*
 * Runs one pass of automatic platter deletion as a queue processor. While holding the
 * auto-deletion rule lock, it first turns configured rules into deletion jobs and moves the manual
 * delete queue into auto-deletion jobs. If the lock is held elsewhere, that step is skipped but
 * job processing still goes ahead. It then releases held jobs whose release time has passed,
 * processes each runnable job one at a time through PlatterDeletionImplementation, and returns how
 * many succeeded.
 */
using System;
using System.Threading;
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.Core.Scheduler.PlatterManagement;
using Meldanix.PlatterManagement.Core.Locking;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.PlatterManagement.Processors;
using Meldanix.Localization;

namespace Meldanix.PlatterManagement.Core.Processors
{
    internal class PlatterDeletionProcessor : IQueueProcessor
    {
        private IPMSessionContext _context;
        private AutoDeletionTaskConfiguration _taskConfiguration;

        internal PlatterDeletionProcessor( IPMSessionContext context, AutoDeletionTaskConfiguration taskConfiguration )
        {
            _context = context;
            _taskConfiguration = taskConfiguration;
        }

        public long ProcessQueue( IProgress<ExecuteTaskProgressInfo> progress, CancellationToken cancelToken )
        {
            long successfulJobCount = 0;

            // A configured value of zero or less is logged and replaced by 1, so the deletion
            // implementation always gets at least one degree of parallelism.
            int parallelism = (int)_taskConfiguration.Parallelism;
            if( parallelism <= 0 )
            {
                _context.Logger.FileTab.Write( $"Invalid parallelism value: {parallelism}. Defaulting to 1." );
                parallelism = 1;
            }

            // TryAcquireLock yields null when the lock is not obtained, and the using block
            // accepts a null resource. An acquired lock is released as soon as rule processing
            // ends.
            using( var autoDeleteLock = _context.Factory.GetJobLockManager().TryAcquireLock( _context, JobLockKey.MakeAutoDeletionRuleKey() ) )
            {
                if( autoDeleteLock != null )
                {
                    // Rule processing uses a cloned context that carries its own label, and it
                    // runs before the runnable jobs are read below.
                    var ruleManager = new PlatterDeletionRuleManager( _context.Clone( $"Platter Deletion Rule Processing - " ) );
                    ruleManager.GenerateJobsFromRules();
                    ruleManager.MigrateDeleteQueueToAutoDeletion();
                }
                else
                {
                    _context.Logger.FileTab.Write( $"Skipped rule processing: failed to acquire rule-processing lock" );
                }
            }

            var platterDeletionImplementation = new PlatterDeletionImplementation( _context, parallelism, cancelToken, (IProgress<PlatterManagementFileProgress>)null );

            long releasedHoldCount = platterDeletionImplementation.ReleaseJobsInHoldStateIfReleaseTimeMet();
            if( releasedHoldCount > 0 )
            {
                _context.Logger.FileTab.Write( $"{releasedHoldCount} holds released" );
            }

            long queueCount = platterDeletionImplementation.GetRunnableJobCount();
            if( queueCount == 0 )
            {
                _context.Logger.FileTab.Write( "No jobs to process" );
                return 0;
            }

            _context.Logger.FileTab.Write( $"Processing jobs: {queueCount} in queue" );

            // Cancellation is checked only between jobs, so a job that has started runs to
            // completion. The progress message shows the success count so far: for example, 3
            // before the fifth job if one of the first four failed.
            foreach( var job in platterDeletionImplementation.GetRunnableJobs() )
            {
                if( cancelToken.IsCancellationRequested )
                {
                    break;
                }

                if( progress != null )
                {
                    string progressMessage = Strings.GetString( "STR_PM_AUTO_DEL_PROGRESS", successfulJobCount );
                    progress.Report( new TaskProgressInfo( progressMessage ) );
                }

                if( platterDeletionImplementation.ProcessJob( job ) )
                {
                    ++successfulJobCount;
                }
            }

            // The queue is counted again so the final log line shows what is still runnable after
            // this pass.
            queueCount = platterDeletionImplementation.GetRunnableJobCount();

            if( cancelToken.IsCancellationRequested )
            {
                _context.Logger.FileTab.Write( $"Canceled while processing jobs: {successfulJobCount} processed successfully, {queueCount} remaining in queue" );
            }
            else
            {
                _context.Logger.FileTab.Write( $"Finished processing jobs: {successfulJobCount} processed successfully, {queueCount} remaining in queue" );
            }

            return successfulJobCount;
        }
    }
}
