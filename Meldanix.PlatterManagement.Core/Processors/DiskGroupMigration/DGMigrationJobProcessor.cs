/*
 * Walks the queued files of one migrator job in order and, for each, takes a per-file job lock,
 * re-reads the queue row, purges orphaned document locks and hands the file to the file processor.
 * A success deletes the file's page from all platters and removes its queue and failed-file rows.
 * A failure inserts or updates a failed-file row, then either increments the queue row's failure
 * count or removes the row once the file abort threshold is reached. A skip counter paces the loop
 * after lock misses, and a consecutive-failure counter can end the job early. Cancellation is
 * checked before each file.
 */
using System.Threading;
using System.Linq;
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.PlatterManagement.Core.Locking;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Schema = FenteLor;

namespace Meldanix.PlatterManagement.Core.Processors.DiskGroupMigration
{
    /// <summary>
    /// Processes a <see cref="PlatterManagement.DataObjects.DGMigratorJob"/>, performing each file's migration in succession
    /// </summary>
    internal class DGMigrationJobProcessor : IDGMigrationJobProcessor
    {
        private IPMSessionContext           _context;
        private IDGMigrationDataAccess      _migrationDataAccess;
        private IPMDelete                   _delete;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="context">Session context</param>
        public DGMigrationJobProcessor( IPMSessionContext context )
        {
            // The processor works on a clone of the passed context made with this prefix; the data
            // access, delete service and key provider below all come from the clone's factory, not
            // the caller's.
            _context = context.Clone( "Disk Group Migration - " );
            _migrationDataAccess        = _context.Factory.GetDGMigrationDataAccess();
            _delete = _context.Factory.GetDelete();
            // Key buffering is turned on here in the constructor, so it is already set before
            // ProcessJob migrates any file.
            _context.Factory.GetFileNameNumProvider().BufferKeys = true;
        }

        /// <summary>
        /// Processes a migrator job by migrating every file in the queue for the job
        /// </summary>
        /// <param name="job">The job to process</param>
        /// <param name="cancelToken">Cancellation token</param>
        public void ProcessJob( PlatterManagement.DataObjects.DGMigratorJob job, CancellationToken cancelToken )
        {
            IDGMigrationFileProcessor   fileProcessor   = _context.Factory.DGMigration.GetFileProcessor();
            IJobLockManager             jobLockManager  = _context.Factory.GetJobLockManager();

            // currentDelayMS is counted in queued files, not time: while it is above zero, each
            // file the loop reaches is skipped and the counter drops by one. fails counts
            // consecutive failed files; a success resets it to 0, and a canceled result leaves it
            // unchanged.
            const long  MAX_DELAY_MS    = 1000L;
            long currentDelayMS = 0;
            long fails          = 0;

            // The enumerated rows can go stale while other processors work, so each one only
            // supplies a key; the file itself is re-read under its lock below.
            foreach ( Schema.dgmqueuedfile queuedFile in _migrationDataAccess.GetQueuedFilesForJob( job.JobNum ) )
            {
                if ( cancelToken.IsCancellationRequested )
                {
                    return;
                }

                // Example: a lock miss on file k sets the counter to 1000, so files k+1 through
                // k+1000 are passed over without locking (1000 down to 0), and file k+1001 is
                // processed normally.
                if ( currentDelayMS > 0 )
                {
                    currentDelayMS--;
                    continue;
                }

                // A threshold of 0 disables the check. The comparison uses equality, so with a
                // threshold of 3 the job stops when it reaches the next file after the third
                // consecutive failure. If that failure was the last file, the loop simply ends.
                if ( job.ProcessAbortThreshold != 0 && fails == job.ProcessAbortThreshold )
                {
                    _context.Logger.FileTab.Write( $"Process abort threshold reached: {fails} consecutive failed files. Aborting execution." );
                    return;
                }

                // The lock is keyed by the queued file number and is released when this using
                // block exits, including on each continue, after the result has been recorded.
                using ( JobLock jobLock = jobLockManager.TryAcquireLock( _context, JobLockKey.MakeDGMigrationFileProcessingKey( queuedFile.dgmqueuedfilenum ) ) )
                {
                    // A null lock means another holder has this file, so the skip window starts.
                    if ( jobLock == null ) // File is currently being processed elsewhere
                    {
                        currentDelayMS = MAX_DELAY_MS;
                        continue;
                    }

                    // This copy, read under the lock, is the one migrated, and its FailureCount
                    // drives the file abort threshold.
                    PlatterManagement.DataObjects.DGMQueuedFile  lockedFile = _migrationDataAccess.GetQueuedFile( queuedFile.dgmqueuedfilenum );
                    // Another processor finished or removed the file between enumeration and
                    // locking; the loop skips ahead just as it does on a lock miss.
                    if ( lockedFile == null )  // File is no longer in the queue
                    {
                        currentDelayMS = MAX_DELAY_MS;
                        continue;
                    }

                    _context.Logger.FileTab.SetData( lockedFile.FilePath, lockedFile.DiskGroupNum, lockedFile.LogicalPlatterNum );
                    _context.Logger.FileTab.Write( $"Migrating file [DG{lockedFile.DiskGroupNum}]{lockedFile.FilePath} to DG{job.DestinationDGNum}" );

                    // Purge any orphaned document locks for the file. This can happen if the mount service crashed or was 
                    // otherwise shut down at some point since it doesn't provide the session IDs that it used to lock the
                    // document locks when writing the item data
                    if ( jobLock.OrphanedLock != null )
                    {
                        // The purge is limited to locks held by the user and session recorded in
                        // the orphaned job lock.
                        long    numLocksPurged  = _migrationDataAccess.PurgeOrphanedDocumentLocksForFile( 
                                                                                    lockedFile.DiskGroupNum, 
                                                                                    lockedFile.LogicalPlatterNum, 
                                                                                    lockedFile.FilePath, 
                                                                                    jobLock.OrphanedLock.UserNum, 
                                                                                    jobLock.OrphanedLock.SessionID );
                        // Only a nonzero purge is logged.
                        if ( numLocksPurged > 0 )
                        {
                            _context.Logger.FileTab.SetData( lockedFile.FilePath, lockedFile.DiskGroupNum, lockedFile.LogicalPlatterNum );
                            _context.Logger.FileTab.Write( $"Purged {numLocksPurged} orphaned Document locks for file [DG{lockedFile.DiskGroupNum}]{lockedFile.FilePath}" );
                        }
                    }

                    // Perform the actual migration
                    FileMigrationResult result = fileProcessor.MigrateFile( job, lockedFile, job.DestinationDGNum, cancelToken );
                    // Cleanup runs before the consecutive-failure counter resets.
                    if ( result.Disposition == FileMigrationDisposition.Success )
                    {
                        _context.Logger.FileTab.SetData( lockedFile.FilePath, lockedFile.DiskGroupNum, lockedFile.LogicalPlatterNum );
                        _context.Logger.FileTab.Write( "Successfully migrated file" );
                        HandleSuccessfulFileMigration( job, lockedFile );
                        fails = 0;
                    }
                    else if ( result.Disposition == FileMigrationDisposition.Canceled )
                    {
                        _context.Logger.FileTab.SetData( lockedFile.FilePath, lockedFile.DiskGroupNum, lockedFile.LogicalPlatterNum );
                        _context.Logger.FileTab.Write( "Canceled while migrating file" );
                        continue;
                    }
                    else
                    {
                        // Every other disposition lands here. In practice this is Failure, because
                        // MigrateFile re-runs RequiresReprocessing results itself.
                        _context.Logger.FileTab.SetData( lockedFile.FilePath, lockedFile.DiskGroupNum, lockedFile.LogicalPlatterNum );
                        _context.Logger.FileTab.Write( $"Failed to migrate file ({result.FailureType})" );
                        HandleFailedFileMigration( job, lockedFile, result );
                        fails++;
                    }
                }
            }
        }

        /// <summary>
        /// Removes a file from the queue when it is successfully migrated.
        /// </summary>
        /// <param name="job">The job being processed</param>
        /// <param name="lockedFile">The file being migrated</param>
        private void HandleSuccessfulFileMigration( PlatterManagement.DataObjects.DGMigratorJob job, PlatterManagement.DataObjects.DGMQueuedFile lockedFile )
        {
            // The descriptor names the whole file by the locked row's disk group, logical platter
            // and path, and it is what DeletePageFromAllPlatters removes.
            DGPageInfo pageInfo = new DGPageInfo( new DGFileID( lockedFile.DiskGroupNum, lockedFile.LogicalPlatterNum, lockedFile.FilePath ),
                                                    0, -1, 0, 0, DisplayType.NULL, 0, true, true, 0 );
            _delete.DeletePageFromAllPlatters( pageInfo, false );

            // Both rows are removed, so a file that failed earlier and now succeeds leaves no
            // failed-file record. The job's failed-file count then no longer includes it.
            _migrationDataAccess.DeleteQueuedFile( lockedFile );
            _migrationDataAccess.DeleteFailedFile( lockedFile );
        }

        /// <summary>
        /// Updates failure information for a failed file migration.  
        /// </summary>
        /// <param name="job">The job being processed</param>
        /// <param name="lockedFile">The file that was attempted to be migrated</param>
        /// <param name="result">Result of the attempted file migration</param>
        private void HandleFailedFileMigration( PlatterManagement.DataObjects.DGMigratorJob job, PlatterManagement.DataObjects.DGMQueuedFile lockedFile, FileMigrationResult result )
        {
            // If we've reached the file abort threshold, the file is dead in the water.  Mark it as such and delete the queued file
            bool                                abortFile   = job.FileAbortThreshold != 0 && (lockedFile.FailureCount + 1) >= job.FileAbortThreshold;
            // abortFile adds this failure to the queue row's count. With a threshold of 3 and
            // FailureCount 2, 2 + 1 >= 3, so the file is marked Failed. With a threshold of 0 it
            // is never aborted.
            PlatterManagement.DataObjects.DGMFailedFile   failedFile  = _migrationDataAccess.GetFailedFile( lockedFile );
            if ( failedFile != null )
            {
                // An existing row gets the latest error, type and status; its own FailureCount is
                // not changed here.
                failedFile.ErrorDescription = result.FailureDescription;
                failedFile.FailureType      = result.FailureType;
                failedFile.Status           = abortFile ? DGMFailedFileStatus.Failed : DGMFailedFileStatus.RetryPending;
                _migrationDataAccess.UpdateFailedFile( failedFile );
            }
            else
            {
                // On the first recorded failure of this file for the job, a new row starts at
                // FailureCount 1.
                failedFile  = new PlatterManagement.DataObjects.DGMFailedFile
                {
                    DGMJobNum           = job.JobNum,
                    DiskGroupNum        = lockedFile.DiskGroupNum,
                    LogicalPlatterNum   = lockedFile.LogicalPlatterNum,
                    FilePath            = lockedFile.FilePath,
                    FailureCount        = 1,
                    ErrorDescription    = result.FailureDescription,
                    FailureType         = result.FailureType,
                    Status              = abortFile ? DGMFailedFileStatus.Failed : DGMFailedFileStatus.RetryPending
                };
                _migrationDataAccess.InsertFailedFile( failedFile );
            }

            // An aborted file leaves the queue, so its job can still finish; its Failed row makes
            // the queue processor mark the job EncounteredErrors.
            if ( abortFile )
            {
                _context.Logger.FileTab.SetData( lockedFile.FilePath, lockedFile.DiskGroupNum, lockedFile.LogicalPlatterNum );
                _context.Logger.FileTab.Write( $"File abort threshold reached: file [DG{lockedFile.DiskGroupNum}]{lockedFile.FilePath} has failed {job.FileAbortThreshold} times and will be removed from the queue" );
                _migrationDataAccess.DeleteQueuedFile( lockedFile );
            }
            else
            {
                // The file stays queued for a later run, and the incremented count is what the
                // next abortFile check reads.
                _migrationDataAccess.IncrementFailureCount( lockedFile );
            }
        }

    }
}
