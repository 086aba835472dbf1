/*
 * Carries out approved auto-deletion jobs, each of which removes one physical platter from a
 * volume. ProcessJob takes the volume's auto-deletion lock and reloads the job, checking that it
 * still exists, is enabled and is approved. ProcessJobInternal then runs a fixed sequence: a
 * cancel check, platter lookup, mounting, an encryption-migration check, last-copy protection
 * through AutoDeletionLogic, and volume analysis under a second lock. It finishes by marking the
 * platter deleted in the database, deleting its files in parallel and removing it from the ID
 * file. A failing step records an abort reason with UpdateFailedJob and stops, and a job whose
 * previous abort was the ID-file step retries only that step.
 */
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.PlatterManagement.Core.Locking;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using FenteLor;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Scheduler;

namespace Meldanix.PlatterManagement.Core.Processors
{
    /// <summary>
    /// The public query methods pass straight through to the auto-deletion data access. ID-file
    /// removal and volume analysis go through the dependencies object, which the second constructor
    /// lets a caller replace.
    /// </summary>
    internal class PlatterDeletionImplementation
    {
        private IPMSessionContext _context;
        private IAutoDeletionDataAccess _adda;
        private CancellationToken _cancelToken;
        private int _fileDeletionParallelism;
        private IProgress<PlatterManagementFileProgress> _progress;
        private IJobLockManager _jobLockManager;
        private PlatterDeletionDependencies _dependencies;

        /// <summary>
        /// Uses CoreDependencyImplementation for ID-file removal and volume analysis.
        /// </summary>
        public PlatterDeletionImplementation( IPMSessionContext context, int fileDeletionParallelism, CancellationToken cancelToken, IProgress<PlatterManagementFileProgress> progress )
            : this( context, fileDeletionParallelism, cancelToken, progress, new CoreDependencyImplementation() )
        {
        }

        public PlatterDeletionImplementation( IPMSessionContext context, int fileDeletionParallelism, CancellationToken cancelToken, IProgress<PlatterManagementFileProgress> progress, PlatterDeletionDependencies dependencies )
        {
            _context = context;
            _adda = _context.Factory.GetAutoDeletionDataAccess();

            // Zero or negative parallelism becomes 1 (for example, 0 runs the file loop on one
            // worker), so the parallel loop always gets a positive degree.
            if ( fileDeletionParallelism <= 0 )
            {
                fileDeletionParallelism = 1;
            }

            _fileDeletionParallelism = fileDeletionParallelism;
            _cancelToken = cancelToken;
            _progress = progress;
            _jobLockManager = _context.Factory.GetJobLockManager();
            _dependencies = dependencies;
        }

        /// <summary>
        /// Updates job in DB with abort reason etc., if allowed to by various factors.
        /// </summary>
        internal bool UpdateFailedJob( AutoDeletionJob failedJob )
        {
            return _adda.UpdateFailedJob( failedJob );
        }

        internal bool LogSuccessfulJob( AutoDeletionJob successfulJob )
        {
            return _adda.UpdateAutoDeletionJobAndHistory( successfulJob );
        }

        public IEnumerable<Meldanix.PlatterManagement.DataObjects.AutoDeletionJob> GetRunnableJobs()
        {
            return _adda.GetRunnableAutoDeletionJobs();
        }

        public AutoDeletionJob GetJob( AutoDeletionJob job )
        {
            return _adda.GetJob( job );
        }

        public long ReleaseJobsInHoldStateIfReleaseTimeMet()
        {
            // Passes the local current time; the return value is whatever count the data access
            // reports.
            return _adda.ReleaseJobHoldsIfReleaseTimeMet( DateTime.Now );
        }

        public long GetRunnableJobCount()
        {
            return _adda.GetRunnablePlatterDeletionJobCount();
        }

        /// <summary>
        /// Process a single job
        /// </summary>
        /// <returns>Whether the job succeeded</returns>
        public bool ProcessJob( AutoDeletionJob job )
        {
            // Tags the job's log lines with its disk group, logical platter and physical platter.
            _context.Logger.FileTab.SetData( "", job.DiskGroup, job.LogicalPlatter, job.PhysicalPlatter );

            // The lock key covers only disk group and logical platter, so two jobs for different
            // physical platters on the same volume cannot run at once. When the lock is busy, the
            // job is logged and false is returned without updating the stored job.
            using ( JobLock jobLock = _jobLockManager.TryAcquireLock( _context, JobLockKey.MakeAutoDeletionKey( job.DiskGroup, job.LogicalPlatter ) ) )
            {
                if ( jobLock != null )
                {
                    // get a fresh copy of this job
                    AutoDeletionJob freshJob = GetJob( job );

                    // make sure the state is still valid
                    if ( freshJob == null )
                    {
                        _context.Logger.FileTab.Write( string.Format( "Could not process job {0}: job no longer exists", job.JobNumber ) );
                        return false;
                    }

                    if ( freshJob.Disabled )
                    {
                        _context.Logger.FileTab.Write( string.Format( "Could not process job {0}: job was disabled", job.JobNumber ) );
                        return false;
                    }

                    if ( freshJob.JobState != AutoDeletionJobState.Approved )
                    {
                        _context.Logger.FileTab.Write( string.Format( "Could not process job {0}: job was not approved", job.JobNumber ) );
                        return false;
                    }

                    // Only the reloaded copy goes on. The three rejections above return false
                    // without calling UpdateFailedJob, so the stored job is left as it was.
                    return ProcessJobInternal( freshJob );
                }
                else
                {
                    _context.Logger.FileTab.Write( string.Format( "Could not process job {0}: failed to acquire platter deletion lock for volume [{1}:{2}]", job.JobNumber, job.DiskGroup, job.LogicalPlatter ) );
                    return false;
                }
            }
        }

        /// <summary>
        /// Every abort path except the ID-file retry failure sets a new LastAbortReason before
        /// calling UpdateFailedJob. Success is recorded only through LogSuccessfulJob, and the
        /// return value says which of the two happened.
        /// </summary>
        private bool ProcessJobInternal( AutoDeletionJob job )
        {
            _context.Logger.FileTab.Write( string.Format( "Processing job {0}", job.JobNumber ) );

            // Stamped before any check, so every UpdateFailedJob below records when this attempt
            // started. The same field is also present on the job passed to LogSuccessfulJob.
            job.LastAbortTime = DateTime.Now;

            if ( _cancelToken.IsCancellationRequested )
            {
                _context.Logger.FileTab.Write( string.Format( "Canceled job {0}", job.JobNumber ) );
                job.LastAbortReason = AutoDeletionJobAbortReason.Canceled;
                UpdateFailedJob( job );
                return false;
            }

            // Get type checks out of the way
            PhysicalPlatter deletetingPlatter = _context.Factory.GetDiskgroupDataAccess().GetSpecificPhysicalPlatter( job.DiskGroup, job.LogicalPlatter, job.PhysicalPlatter );
            // The platter row is read once here and reused by the later checks and by ID-file
            // removal; a missing row aborts the job.
            if ( deletetingPlatter == null )
            {
                _context.Logger.LogError( string.Format( "Aborted job {0}: platter [{1}:{2}:{3}] does not exist", job.JobNumber, job.DiskGroup, job.LogicalPlatter, job.PhysicalPlatter ) );
                job.LastAbortReason = AutoDeletionJobAbortReason.FailedToGetPlatterInfroFormDB;
                UpdateFailedJob( job );
                return false;
            }

            // A null return means the mount failed. The mounted access is used only later, by the
            // parallel file deletion step.
            IMountedPlatterAccess platterAccess = _context.Factory.GetMounting().MountSpecificPlatter( deletetingPlatter.GetDGPlatterID(), true );
            if ( platterAccess == null )
            {
                _context.Logger.LogError( string.Format( "Aborted job {0}: failed to mount platter [{1}:{2}:{3}]", job.JobNumber, job.DiskGroup, job.LogicalPlatter, job.PhysicalPlatter ) );
                job.LastAbortReason = AutoDeletionJobAbortReason.FailedToMount;
                UpdateFailedJob( job );
                return false;
            }

            // This abort leaves the job enabled, unlike the last-copy abort just below.
            if ( _adda.VolumeHasPendingEncryptionMigrationJob( job.DiskGroup, job.LogicalPlatter ) )
            {
                _context.Logger.FileTab.Write( string.Format( "Aborted job {0}: pending encryption migration job exists for volume [{1}:{2}]", job.JobNumber, job.DiskGroup, job.LogicalPlatter ) );
                job.LastAbortReason = AutoDeletionJobAbortReason.PlatterIsLastRemainingCopy;
                UpdateFailedJob( job );
                return false;
            }


            // Logic for protecting active volumes and last remaining backups happens here.  Protecting last JBT relevant
            // is done in VolumeAnalyzer, but need access to the additional logic that DeletionProtection class provides.
            if ( !OkToDeletePlatter( deletetingPlatter ) )
            {
                _context.Logger.FileTab.Write( string.Format( "Aborted job {0}: platter [{1}:{2}:{3}] is the last remaining copy of data on the volume", job.JobNumber, job.DiskGroup, job.LogicalPlatter, job.PhysicalPlatter ) );
                job.LastAbortReason = AutoDeletionJobAbortReason.PlatterIsLastRemainingCopy;
                // Only this abort disables the job. Because ProcessJob rejects disabled jobs, it
                // is not retried until something re-enables it.
                job.Disabled = true;
                UpdateFailedJob( job );
                return false;
            }


            // Logic for cleaning up a deleted platter, but where we failed at the last step.
            if ( job.LastAbortReason == AutoDeletionJobAbortReason.FailedToRemoveFromIDFile )
            {
                // An earlier attempt already got through analysis, marking and file deletion, so
                // only the ID-file removal is repeated. On another failure the abort reason is
                // left as FailedToRemoveFromIDFile, so the next attempt comes back to this branch.
                if ( _dependencies.DeletePlatterInIDFile( _context, deletetingPlatter ) )
                {
                    _context.Logger.FileTab.Write( string.Format( "Completed job {0}: successfully removed ID file for platter [{1}:{2}:{3}] after previous failure", job.JobNumber, job.DiskGroup, job.LogicalPlatter, job.PhysicalPlatter ) );
                    LogSuccessfulJob( job );
                    return true;
                }
                else
                {
                    _context.Logger.LogError( string.Format( "Aborted job {0}: failed to remove platter [{1}:{2}:{3}] from ID file", job.JobNumber, job.DiskGroup, job.LogicalPlatter, job.PhysicalPlatter ) );
                    UpdateFailedJob( job );
                    return false;
                }
            }


            // Analysis runs only while the platter is not yet marked deleted. An attempt that got
            // past MarkPlatterAsDeleted but was canceled during file deletion therefore resumes
            // without reanalysing.
            bool bAnalysisSucceeded = false;

            // assume if we have at least one deleted platter then the analysis succeeded when we performed it the first time
            if ( !deletetingPlatter.PlatterDeleted )
            {
                // A second per-volume lock, nested inside the auto-deletion lock taken in
                // ProcessJob and held only while the analysis runs; a busy lock aborts the job
                // with CoreAnalysisLockBusy.
                using ( JobLock jobLock = _jobLockManager.TryAcquireLock( _context, JobLockKey.MakeCoreAnalysisKey( job.DiskGroup, job.LogicalPlatter ) ) )
                {
                    if ( jobLock != null )
                    {
                        bAnalysisSucceeded = _dependencies.VolumeAnalyzerAnalysis( _context, job, _cancelToken );
                    }
                    else
                    {
                        _context.Logger.FileTab.Write( string.Format( "Aborted job {0}: failed to acquire analysis lock for volume [{1}:{2}]", job.JobNumber, job.DiskGroup, job.LogicalPlatter ) );
                        job.LastAbortReason = AutoDeletionJobAbortReason.CoreAnalysisLockBusy;
                        UpdateFailedJob( job );
                        return false;
                    }
                }
            }
            else
            {
                bAnalysisSucceeded = true;
            }

            // Checked again because the analysis above receives the token and may have stopped
            // early on cancellation.
            if ( _cancelToken.IsCancellationRequested )
            {
                _context.Logger.FileTab.Write( string.Format( "Canceled job {0}", job.JobNumber ) );
                job.LastAbortReason = AutoDeletionJobAbortReason.Canceled;
                UpdateFailedJob( job );
                return false;
            }

            if ( !bAnalysisSucceeded )
            {
                _context.Logger.LogError( string.Format( "Aborted job {0}: analysis failed for platter [{1}:{2}:{3}]", job.JobNumber, job.DiskGroup, job.LogicalPlatter, job.PhysicalPlatter ) );
                job.LastAbortReason = AutoDeletionJobAbortReason.FailedToAnalyze;
                UpdateFailedJob( job );
                return false;
            }

            // Mark the platter as deleted in the database
            if ( !_adda.MarkPlatterAsDeleted( job.DiskGroup, job.LogicalPlatter, job.PhysicalPlatter ) )
            {
                _context.Logger.LogError( string.Format( "Aborted job {0}: failed to mark platter [{1}:{2}:{3}] as deleted", job.JobNumber, job.DiskGroup, job.LogicalPlatter, job.PhysicalPlatter ) );
                job.LastAbortReason = AutoDeletionJobAbortReason.PlatterIsLastRemainingCopy;
                UpdateFailedJob( job );
                return false;
            }

            // From this point the platter is already marked deleted. If the job is canceled here,
            // the next attempt sees PlatterDeleted set, passes OkToDeletePlatter, skips analysis
            // and runs file deletion again.
            PlatterDeletionResult processResult = ProcessAutoDeletionJob( job, platterAccess );
            if ( processResult.Canceled )
            {
                _context.Logger.FileTab.Write( string.Format( "Canceled job {0}", job.JobNumber ) );
                job.LastAbortReason = AutoDeletionJobAbortReason.Canceled;
                UpdateFailedJob( job );
                return false;
            }

            // Remove the platter from the ID file
            if ( !_dependencies.DeletePlatterInIDFile( _context, deletetingPlatter ) )
            {
                _context.Logger.LogError( string.Format( "Aborted job {0}: failed to remove platter [{1}:{2}:{3}] from ID file", job.JobNumber, job.DiskGroup, job.LogicalPlatter, job.PhysicalPlatter ) );
                job.LastAbortReason = AutoDeletionJobAbortReason.FailedToRemoveFromIDFile;
                UpdateFailedJob( job );
                return false;
            }

            // Individual file failures do not fail the job; they appear only in this count. For
            // example, 1000 attempted with 4 failed still completes and is logged as successful.
            _context.Logger.FileTab.Write( string.Format( "Completed job {0}: attempted to delete {1} files, failed to delete {2}", job.JobNumber, processResult.AttemptedItems, processResult.FailedItems ) );
            LogSuccessfulJob( job );

            return true;
        }

        /// <summary>
        /// A platter that is already marked deleted passes immediately, so a resumed job is not
        /// blocked by the mark left by its own earlier attempt.
        /// </summary>
        private bool OkToDeletePlatter( PhysicalPlatter platter )
        {
            if ( platter.PlatterDeleted )
            {
                return true;
            }

            return AutoDeletionLogic.CanDeletePlatter( _context, platter );
        }

        /// <summary>
        /// Deletes every unique document file the data access lists for the volume, using the
        /// mounted platter. Canceled is true only when a worker saw the token before starting an
        /// item.
        /// </summary>
        private PlatterDeletionResult ProcessAutoDeletionJob( AutoDeletionJob job, IMountedPlatterAccess platterAccess )
        {
            long attemptedItems = 0;
            long failedItems = 0;
            bool jobCanceledWhileDeletingFiles = false;
            PlatterManagementFileProgress fileProgress = new PlatterManagementFileProgress();
            // FilesTotal is set from a separate count query, so progress percentages depend on it
            // matching the enumerated rows.
            fileProgress.FilesTotal = _adda.FileCountOnPlatter( job.DiskGroup, job.LogicalPlatter );

            using ( IDisposableResults<itemdatapage> results = _adda.GetAllUniqueDocumentFilesOnPlatter( job.DiskGroup, job.LogicalPlatter ) )
            {
                // The pool is built per job because every AutoDeletionPerThreadResources is bound
                // to this job's mounted platter; secure deletion is off.
                var pool = new ObjectPool<AutoDeletionPerThreadResources>( 
                    () => new AutoDeletionPerThreadResources( _context, platterAccess, false )
                );

                ParallelWithImpersonation.ForEach( results.Results,
                                                    new ParallelOptions() { MaxDegreeOfParallelism = _fileDeletionParallelism },
                                                    ( file, loopState ) =>
                                                    {
                                                        if ( _cancelToken.IsCancellationRequested )
                                                        {
                                                            loopState.Stop();
                                                            // Worker threads only ever set this flag to true,
                                                            // and it is read after ForEach returns.
                                                            jobCanceledWhileDeletingFiles = true;
                                                            return;
                                                        }

                                                        Interlocked.Increment( ref attemptedItems );

                                                        AutoDeletionPerThreadResources threadResources = pool.GetObject();
                                                        // The DGFileInfo is built from the page row's disk
                                                        // group, logical platter, path, offset, size and
                                                        // item number.
                                                        if ( threadResources.PerThreadWork( new DGFileInfo( new DGFileID( file.diskgroupnum, file.logicalplatternum, file.filepath ), file.offset, file.filesize, file.itemnum, 0 ) ) )
                                                        {
                                                            fileProgress.AtomicIncrementFilesSuccessful();
                                                        }
                                                        else
                                                        {
                                                            Interlocked.Increment( ref failedItems );
                                                            fileProgress.AtomicIncrementFilesError();
                                                        }
                                                        // TryEnter lets a worker skip reporting when another
                                                        // worker is already reporting, instead of waiting.
                                                        // Reports therefore never overlap, but some
                                                        // intermediate counts are never reported.
                                                        if ( _progress != null && Monitor.TryEnter( _progress ) )
                                                        {
                                                            try
                                                            {
                                                                _progress.Report( fileProgress );
                                                            }
                                                            finally
                                                            {
                                                                Monitor.Exit( _progress );
                                                            }
                                                        }
                                                        pool.PutObject( threadResources );
                                                    }
                                                );
            }

            if ( jobCanceledWhileDeletingFiles )
            {
                // Also records the abort reason on the job; the caller sets Canceled again before
                // UpdateFailedJob.
                job.LastAbortReason = AutoDeletionJobAbortReason.Canceled;
                return new PlatterDeletionResult( true, attemptedItems, failedItems );
            }

            return new PlatterDeletionResult( false, attemptedItems, failedItems );
        }
    }

    /// <summary>
    /// Outcome of one file-deletion pass; FailedItems is a subset of AttemptedItems, and Canceled
    /// marks a pass cut short.
    /// </summary>
    internal class PlatterDeletionResult
    {
        public bool Canceled { get; set; }
        public long AttemptedItems { get; set; }
        public long FailedItems { get; set; }

        public PlatterDeletionResult( bool canceled, long attemptedItems, long failedItems )
        {
            Canceled = canceled;
            AttemptedItems = attemptedItems;
            FailedItems = failedItems;
        }
    }

    /// <summary>
    /// Holds stuff we want to reuse between iterations
    /// </summary>
    internal class AutoDeletionPerThreadResources
    {
        private IPMSessionContext _context;
        private IMountedPlatterAccess _platterAccess;
        private bool _bSecure;

        /// <summary>
        /// Clones the context so each worker logs through its own logger, while sharing the one
        /// mounted platter access.
        /// </summary>
        internal AutoDeletionPerThreadResources( IPMSessionContext context, IMountedPlatterAccess platterAccess, bool bSecure = false )
        {
            _context = context.Clone( "Platter Deletion - " );

            _platterAccess = platterAccess;
            _bSecure = bSecure;
        }
        internal bool PerThreadWork( DGFileInfo dgFileInfo )
        {
            // Deletes from the already-mounted platter, passing true then _bSecure and a false
            // value labelled bWritesToDB. On failure it tags the log with the platter's full ID.
            bool bResult = _context.Factory.GetDelete().DeleteDGFileFromPlatterNoMount( dgFileInfo, _platterAccess, true, _bSecure, false/*bWritesToDB*/ );
            if ( !bResult )
            {
                _context.Logger.FileTab.SetData( dgFileInfo.FilePath, _platterAccess.Platter.DiskgroupId, _platterAccess.Platter.LogicalPlatterId, _platterAccess.Platter.ID );
                _context.Logger.FileTab.Write( "Failed to delete file " + dgFileInfo.FilePath );
            }

            return bResult;
        }
    }

    internal class AutoDeletionLogic
    {
        /// <summary>
        /// Convenience overload that takes the IDs from the platter object; the lookup is repeated
        /// by ID in the other overload.
        /// </summary>
        public static bool CanDeletePlatter( IPMSessionContext context, PhysicalPlatter platter )
        {
            return CanDeletePlatter( context, platter.DiskgroupId, platter.LogicalPlatterId, platter.ID );
        }

        /// <summary>
        /// Returns true only when every check below passes; a missing platter or disk group row
        /// returns false.
        /// </summary>
        public static bool CanDeletePlatter( IPMSessionContext context, long diskgroupnum, long logicalplatternum, long physicalplatternum )
        {
            IAutoDeletionDataAccess adda = context.Factory.GetAutoDeletionDataAccess();

            // In theory, IDFile verification checks this again when we eventually delete the platter
            // via executedeletion.  But do it here for safety.
            IDiskgroupDataAccess dda = context.Factory.GetDiskgroupDataAccess();
            PhysicalPlatter platter = dda.GetSpecificPhysicalPlatter( diskgroupnum, logicalplatternum, physicalplatternum );
            Diskgroup diskgroup = dda.GetDiskgroup( diskgroupnum );
            if ( platter == null || diskgroup == null )
            {
                return false;
            }

            // Logic is to never delete the last active platter, so check here for safety's sake.
            if ( logicalplatternum >= diskgroup.LastLogicalPlatter )
            {
                // For example, with LastLogicalPlatter 12, volumes 12 and above are refused and 11
                // may go on.
                return false;
            }

            // Only allow deletion of mass storage, backup and removable platters on normal diskgroups
            if ( !diskgroup.IsNormal() || ( !platter.IsMassStorage && !platter.IsBackup && !platter.IsRemovable ) )
            {
                // Both conditions are required: the disk group must be normal, and the platter
                // must be mass storage, backup or removable.
                return false;
            }

            // Don't allow deleting platters on a volume that has a pending encryption migration job
            if ( adda.VolumeHasPendingEncryptionMigrationJob( diskgroupnum, logicalplatternum ) )
            {
                return false;
            }

            // Get all auto-deletion jobs so we can see if this platter is already deleted.
            List<AutoDeletionJob> jobList = adda.GetAutoDeletionJobsForLogicalPlatter( diskgroupnum, logicalplatternum );
            // Collects the physical platters that have any auto-deletion job on this volume, then
            // drops the candidate's own ID, so its own job does not count against it.
            HashSet<long> physicalPlatterJobSet = new HashSet<long>();
            physicalPlatterJobSet.AddRange( jobList.Select( job => job.PhysicalPlatter ) );

            // Now find the not-yet-deleted platters.
            physicalPlatterJobSet.RemoveWhere( id => ( id == physicalplatternum ) );

            // We know this platter is still around, so this check is somewhat moot.  BUT it also gives the option
            // for considering inactivated platters as a source of protection.  Unlikely we go down that path though.
            List<PhysicalPlatter> platterList = adda.GetActivePhysicalPlatters( diskgroupnum, logicalplatternum );
            // Starts from the volume's active platters and subtracts those with jobs, which leaves
            // the copies that are expected to remain.
            HashSet<long> physicalPlatterSet = new HashSet<long>();
            physicalPlatterSet.AddRange( platterList.Select( p => p.ID ) );

            // See what's still there
            physicalPlatterSet.RemoveRange( physicalPlatterJobSet );

            // Never allow deleting an active platter on a volume with only one remaining real copy
            if ( physicalPlatterSet.Contains( physicalplatternum ) &&
                physicalPlatterSet.Count >= 2 )
            {
                // Example: active {1,2,3} with jobs for {2,3}, and the candidate is 3. The job set
                // becomes {2} and the remaining set is {1,3}, which holds 3 and has two members,
                // so the result is true. If jobs existed for {1,2,3}, the remaining set would be
                // {3} with one member, so the result is false.
                return true;
            }

            return false;
        }
    }
}
