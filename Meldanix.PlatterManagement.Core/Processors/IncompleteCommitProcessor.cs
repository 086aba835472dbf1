/*
 * Commits the files waiting in an incomplete-commit queue, one volume at a time, and removes each
 * file's queue entries once its commit succeeds. ProcessQueue lists the queued volumes and takes a
 * job lock for each one. It then hands each locked volume to ProcessVolume, which runs ProcessFile
 * over that volume's entries on up to 10 parallel workers. Each worker borrows a
 * PerThreadResources from an ObjectPool that all volumes share, so every worker uses a cloned
 * session context for commits and logging. Entries that fail to commit stay in the queue for a
 * later run, and the return value counts the successful commits.
 */
using Meldanix.Common.Core.Scheduler;
using Meldanix.Localization;
using Meldanix.PlatterManagement.Core.Locking;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.PlatterManagement.DataObjects;
using FenteLor;
using System.Threading;
using Meldanix.PlatterManagement.Processors;

namespace Meldanix.PlatterManagement.Core.Processors
{
    /// <summary>
    /// Keeps only the session context between calls, so each ProcessQueue call gets its own lock
    /// manager, data access and resource pool from the factory.
    /// </summary>
    internal class IncompleteCommitProcessor : IQueueProcessor
    {
        IPMSessionContext _context;

        public IncompleteCommitProcessor( IPMSessionContext context )
        {
            _context = context;
        }


        /// <summary>
        /// Returns the number of entries committed in this run, not the number left. Cancellation
        /// is checked before each volume. A volume already in progress stops when its parallel loop
        /// sees the token, and its partial counts are still added.
        /// </summary>
        public long ProcessQueue( IProgress<ExecuteTaskProgressInfo> progress, CancellationToken cancelToken)
        {
            IJobLockManager jobLockManager = _context.Factory.GetJobLockManager();
            IIncompleteCommitDataAccess da = _context.Factory.GetIncompleteCommitDataAccess();

            long totalEntries = da.GetIncompleteCommitEntryCount();
            // An empty queue only adds a log line; execution still goes through the normal volume
            // loop and summary below.
            if ( totalEntries == 0 )
            {
                _context.Logger.FileTab.Write( "No entries to process" );
            }
            _context.Logger.FileTab.Write( String.Format( "Processing entries: {0} in queue", totalEntries ) );

            long successfulEntriesProcessed = 0;

            List<DGVolumeID> volumesInQueue = da.GetVolumesInQueue();

            // The pool is built once per queue run and shared by all volumes, so a
            // PerThreadResources cloned for one volume can be reused on the next.
            var pool = new ObjectPool<PerThreadResources>( () => new PerThreadResources( _context ) );

            int processedVolumes = 0;
            foreach( DGVolumeID volume in volumesInQueue )
            {
                if ( cancelToken.IsCancellationRequested )
                {
                    break;
                }
                // Incremented before the lock attempt, so volumes skipped for a busy lock still
                // advance the "n of total" progress figure.
                processedVolumes++;
                // A null lock means the volume key could not be acquired. That volume is skipped
                // with no log line, and its entries stay queued for another run. Disposing the
                // lock after the volume releases it before the next one is tried.
                using ( JobLock jobLock = jobLockManager.TryAcquireLock( _context, JobLockKey.MakeIncompleteCommitQueueKey( volume.DiskGroupNum, volume.LogicalPlatterNum ) ) )
                {
                    if ( jobLock != null )
                    {
                        if ( progress != null )
                        {
                            var info = new TaskProgressInfo( Strings.GetString( "STR_PM_PROCESSING_FILES_ON_VOLUME",
                                volume.DiskGroupNum, volume.LogicalPlatterNum, processedVolumes, volumesInQueue.Count ) );
                            progress.Report( info );
                        }

                        _context.Logger.FileTab.SetData( "",  volume.DiskGroupNum, volume.LogicalPlatterNum );
                        _context.Logger.FileTab.Write( string.Format( "Processing volume [{0}:{1}]", volume.DiskGroupNum, volume.LogicalPlatterNum ) );
                        ProcessVolumeResult result = ProcessVolume( _context, volume, pool, cancelToken);

                        // Attempted counts only entries a worker actually started. For example, 50
                        // attempted with 3 failed adds 47, and this holds even for a volume cut
                        // short by cancellation.
                        successfulEntriesProcessed += result.AttemptedItems - result.FailedItems;

                        if ( cancelToken.IsCancellationRequested )
                        {
                            _context.Logger.FileTab.Write(string.Format("Canceled while processing volume [{0}:{1}]: attempted to commit {2} files, failed to commit {3}",
                                volume.DiskGroupNum, volume.LogicalPlatterNum, result.AttemptedItems, result.FailedItems));
                        }
                        else
                        {
                            _context.Logger.FileTab.Write(string.Format("Finished processing volume [{0}:{1}]: attempted to commit {2} files, failed to commit {3}",
                                volume.DiskGroupNum, volume.LogicalPlatterNum, result.AttemptedItems, result.FailedItems));
                        }
                    }
                }
            }

            // Re-read after the loop so the summary reports what remains, including entries from
            // skipped volumes and failed commits.
            totalEntries = da.GetIncompleteCommitEntryCount();

            // Clears the volume tag set per volume, so the summary line is not attributed to the
            // last volume processed.
            _context.Logger.FileTab.SetData("");
            if( cancelToken.IsCancellationRequested )
            {
                _context.Logger.FileTab.Write( String.Format( "Canceled while processing entries: {0} processed successfully, {1} remaining in queue", successfulEntriesProcessed, totalEntries ) );
            }
            else
            {
                _context.Logger.FileTab.Write( String.Format( "Finished processing entries: {0} processed successfully, {1} remaining in queue", successfulEntriesProcessed, totalEntries ) );
            }
            return successfulEntriesProcessed;
        }



        /// <summary>
        /// Counts from one ProcessVolume call; FailedItems is always a subset of AttemptedItems.
        /// </summary>
        internal class ProcessVolumeResult
        {
            public long AttemptedItems { get; set; }
            public long FailedItems { get; set; }

            public ProcessVolumeResult( long attemptedItems, long failedItems )
            {
                AttemptedItems = attemptedItems;
                FailedItems = failedItems;
            }
        }

        /// <summary>
        /// The disk group and platter list are loaded once per volume and passed to every worker.
        /// The counters are updated with Interlocked because the lambda runs concurrently. They are
        /// read plainly only after ForEach has returned.
        /// </summary>
        public ProcessVolumeResult ProcessVolume( IPMSessionContext context, DGVolumeID volume, ObjectPool<PerThreadResources> resourcePool, CancellationToken cancelToken )
        {
            Diskgroup dg = context.Factory.GetDiskgroupDataAccess().GetDiskgroup( volume.DiskGroupNum );
            PhysicalPlatterList platters = context.Factory.GetPhysicalPlatterDataAccess().GetPlattersForDiskgroup( volume.DiskGroupNum, volume.LogicalPlatterNum );

            IIncompleteCommitDataAccess da = context.Factory.GetIncompleteCommitDataAccess();

            long attemptedItems = 0;
            long failedItems = 0;

            // The result set is disposed only after the parallel loop completes, because the
            // workers enumerate it directly.
            using ( IDisposableResults<incompletecommit> results = da.GetEntriesInQueue( volume ) )
            { 
                ParallelWithImpersonation.ForEach( results.Results,
                                                    new ParallelOptions() { MaxDegreeOfParallelism = 10 },
                                                    ( incompleteCommit, loopState ) =>
                                                    {
                                                        // Stop keeps new iterations from starting, but items
                                                        // already running still finish and are counted. An
                                                        // item that sees the token here is not counted as
                                                        // attempted.
                                                        if ( cancelToken.IsCancellationRequested )
                                                        {
                                                            loopState.Stop();
                                                            return;
                                                        }

                                                        Interlocked.Increment( ref attemptedItems );

                                                        // Borrowed for one item and returned afterwards, so
                                                        // a pooled object is used by only one worker at a
                                                        // time.
                                                        PerThreadResources threadResources = resourcePool.GetObject();
                                                        if ( !ProcessFile( new IncompleteCommit( incompleteCommit ), threadResources, dg, platters ) )
                                                        {
                                                            Interlocked.Increment( ref failedItems );
                                                        }

                                                        resourcePool.PutObject( threadResources );
                                                    }
                                                );
            }

            return new ProcessVolumeResult( attemptedItems, failedItems );
        }


        /// <summary>
        /// Returns true only when CommitIncomplete succeeds and the queue rows are deleted. A false
        /// commit result and any exception are both logged and return false, which leaves the entry
        /// queued. That includes an exception thrown by the delete after a successful commit.
        /// </summary>
        internal bool ProcessFile( IncompleteCommit entry, PerThreadResources threadResources, Diskgroup diskgroup, PhysicalPlatterList platters )
        {
            try
            {
                if ( threadResources.GetCommit().CommitIncomplete( entry, diskgroup, platters ) )
                {
                    // Deletes by disk group, logical platter and file path rather than by the
                    // entry object itself.
                    threadResources.GetDataAccess().DeleteIncompleteCommitEntries( entry.DiskGroupNum, entry.LogicalPlatterNum, entry.FilePath );
                    return true;
                }
                else
                {
                    // Tags the following log write with the file and volume on this worker's
                    // cloned logger, so parallel workers do not overwrite each other's tags.
                    threadResources.Logger.FileTab.SetData( entry.FilePath, entry.DiskGroupNum, entry.LogicalPlatterNum );
                    threadResources.Logger.FileTab.Write( "Failed to commit file " + entry.FilePath );
                }
            }
            catch ( Exception e )
            {
                threadResources.Logger.FileTab.SetData( entry.FilePath, entry.DiskGroupNum, entry.LogicalPlatterNum );
                threadResources.Logger.LogError( "Failed to commit file " + entry.FilePath + ": " + e.Message );
            }
            return false;
        }

        /// <summary>
        /// Holds stuff we want to reuse between iterations
        /// </summary>
        internal class PerThreadResources
        {
            private IPMSessionContext _context;
            private IIncompleteCommitDataAccess _incompleteCommitDataAccess;

            internal PerThreadResources( IPMSessionContext context )
            {
                // Each pooled object gets its own cloned context with a name prefix. The data
                // access object is cached here, while GetCommit asks the factory again on every
                // call.
                _context = context.Clone( "Incomplete Commit - " );
                _incompleteCommitDataAccess = _context.Factory.GetIncompleteCommitDataAccess();
            }

            internal IPMCommit GetCommit()
            {
                return _context.Factory.GetCommit();
            }

            internal IIncompleteCommitDataAccess GetDataAccess()
            {
                return _incompleteCommitDataAccess;
            }

            internal IPMLogger Logger 
            { 
                get { return _context.Logger; } 
            }

        } // end PerThreadResources
    }
}
