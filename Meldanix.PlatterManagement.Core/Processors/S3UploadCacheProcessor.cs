/*
 * Uploads files waiting in local S3 upload caches to their object storage buckets and completes
 * their replication jobs. ProcessQueue walks each disk group that has
 * ManualS3UploadWaitingForChecksum jobs. For each one whose lock it obtains, ProcessDiskGroupQueue
 * runs the jobs in parallel on pooled S3UploadWorker instances through WorkerProcessUpload, which
 * records the cache directories it emptied. After each disk group, RemoveEmptyCacheDirectories
 * tries to delete those directories and their parents, and the entry counters are instance fields
 * that the parallel loop reads for its messages.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.Common.Core.Scheduler;
using Meldanix.PlatterManagement.Core.Locking;
using Meldanix.PlatterManagement.Core.StorageImpl.ObjectStorage;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.PlatterManagement.Dependencies;
using Meldanix.PlatterManagement.Processors;
using Meldanix.ObjectStorage;
using Meldanix.Localization;


namespace Meldanix.PlatterManagement.Core.Processors
{
    internal class S3UploadCacheProcessor : IQueueProcessor
    {
        private S3ConfigCache _configCache;
        private MountCache _mountCache;
        private IReplicationDataAccess _jobRetrieverDataAccess;
        private IObjectStorageDataAccess _s3DataAccess;
        private IFileSystemAccess _fileSystemAccess;
        /// <summary>
        /// Holds the cache directories of uploaded files. The upload loop fills it concurrently, it
        /// is cleared after each disk group, and only the keys are read.
        /// </summary>
        private ConcurrentDictionary<string, long> _processedVolumeDirectories;
        private IJobLockManager _jobLockManager;
        /// <summary>
        /// Total is the queue size read at the start of ProcessQueue. Processed counts every
        /// attempted job, including failures, and successful counts only completed uploads, both
        /// summed over disk groups.
        /// </summary>
        private long _processorEntryCountTotal;
        private long _processorEntryCountSuccessful;
        private long _processorEntryCountProcessed;

        public S3UploadCacheProcessor( IPMSessionContext context )
        {
            Context = context;
            Logger = Context.Logger;
            _configCache = Context.Factory.GetPlatterManagementDataCache().S3ConfigCache;
            _mountCache = Context.Factory.GetPlatterManagementDataCache().MountCache;
            _jobRetrieverDataAccess = Context.Factory.GetCloudReplicationDataAccess();
            _s3DataAccess = Context.Factory.GetObjectStorageDataAccess();
            _fileSystemAccess = Context.Factory.GetFileSystemAccess();
            _processedVolumeDirectories = new ConcurrentDictionary<string, long>();
            _jobLockManager = Context.Factory.GetJobLockManager();
            _processorEntryCountTotal = 0;
            _processorEntryCountSuccessful = 0;
            _processorEntryCountProcessed = 0;
        }

        private IPMSessionContext Context { get; set; }
        private IPMLogger Logger { get; set; }

        public long ProcessQueue( IProgress<ExecuteTaskProgressInfo> progress, CancellationToken cancelToken )
        {
            _processorEntryCountTotal = _jobRetrieverDataAccess.GetReplicationJobsCountOfType( CloudFileActionType.ManualS3UploadWaitingForChecksum );
            if( _processorEntryCountTotal == 0 )
            {
                Logger.FileTab.Write( "No entries to process" );
                return 0;
            }

            Logger.FileTab.Write( $"Processing entries: {_processorEntryCountTotal} in queue" );

            var diskgroups = _jobRetrieverDataAccess.GetDiskGroupsWithJobType( CloudFileActionType.ManualS3UploadWaitingForChecksum ).ToList();

            foreach( var diskgroup in diskgroups )
            {
                if( cancelToken.IsCancellationRequested )
                {
                    break;
                }

                // A disk group whose lock is held elsewhere is skipped in this pass and its jobs
                // stay queued. Here, cancellation is checked only before each disk group.
                using( var dgLock = _jobLockManager.TryAcquireLock( Context, JobLockKey.MakeS3UploadCacheKey( diskgroup.ID ) ) )
                {
                    if( dgLock != null )
                    {
                        var entriesProcessed = ProcessDiskGroupQueue( diskgroup, progress, cancelToken );
                        _processorEntryCountProcessed += entriesProcessed.Item1;
                        _processorEntryCountSuccessful += entriesProcessed.Item2;
                    }
                }
            }

            // The return value counts attempted jobs, not successful ones.
            return _processorEntryCountProcessed;
        }

        private Tuple<long, long> ProcessDiskGroupQueue( Diskgroup diskgroup, IProgress<ExecuteTaskProgressInfo> progress, CancellationToken cancelToken )
        {
            long diskGroupEntriesProcessedSuccessfully = 0;
            long diskGroupEntriesProcessed = 0;
            int diskGroupFailureCount = 0;
            // Stops a disk group after 20 failures in a row. A success resets the count to zero,
            // so 19 failures, one success and 19 more failures never trip it.
            const int failureLimit = 20;
            int diskGroupFailed = 0;


            var jobs = _jobRetrieverDataAccess.GetJobsByTypeAndDiskGroup( CloudFileActionType.ManualS3UploadWaitingForChecksum, diskgroup.ID );

            // Workers are taken from and returned to a pool, and a new one is built from the
            // processor's context when none is free. At most 10 iterations run at once.
            var resourcePool = new ObjectPool<S3UploadWorker>( () => new S3UploadWorker( Context ) );

            ParallelWithImpersonation.ForEach( jobs
                , new ParallelOptions() { MaxDegreeOfParallelism = 10 }
                , ( job, loopState ) =>
                {
                    var worker = resourcePool.GetObject();

                    if( diskGroupFailureCount >= failureLimit )
                    {
                        // Exchange lets only the first thread that sees the limit log the message
                        // and stop the loop. The others just return.
                        if( Interlocked.Exchange( ref diskGroupFailed, 1 ) == 0 )
                        {
                            worker.Logger.FileTab.Write( $"DiskGroup: {diskgroup.Name} has had {failureLimit} successive upload failures. Skipping remaining upload jobs for it." );
                            loopState.Stop();
                        }

                        return;
                    }

                    if( cancelToken.IsCancellationRequested )
                    {
                        // The cancel message adds successes from earlier disk groups to this
                        // group's successes so far.
                        long numberOfJobsProcessed = _processorEntryCountSuccessful + diskGroupEntriesProcessedSuccessfully;
                        worker.Logger.FileTab.Write( $"Canceled while processing jobs: {numberOfJobsProcessed} processed successfully." );
                        loopState.Stop();
                        return;
                    }

                    if( progress != null )
                    {
                        // TryEnter skips the report rather than waiting when another worker is
                        // reporting, so not every entry produces a progress message.
                        if( Monitor.TryEnter( progress ) )
                        {
                            try
                            {
                                long currentEntry = _processorEntryCountProcessed + diskGroupEntriesProcessed;
                                progress.Report( new TaskProgressInfo( Strings.GetString( "STR_PM_PROCESSING_ENTRY_X_OF_Y", currentEntry, _processorEntryCountTotal ) ) );
                            }
                            finally
                            {
                                Monitor.Exit( progress );
                            }
                        }
                    }

                    // This is counted before the upload, so the processed total includes jobs that
                    // fail.
                    Interlocked.Increment( ref diskGroupEntriesProcessed );

                    if( WorkerProcessUpload( worker, job.Item1 ) )
                    {
                        Interlocked.Increment( ref diskGroupEntriesProcessedSuccessfully );
                        Interlocked.Exchange( ref diskGroupFailureCount, 0 );
                    }
                    else
                    {
                        Interlocked.Increment( ref diskGroupFailureCount );
                    }

                    resourcePool.PutObject( worker );
                } );

            RemoveEmptyCacheDirectories();

            return Tuple.Create( diskGroupEntriesProcessed, diskGroupEntriesProcessedSuccessfully );
        }

        private bool WorkerProcessUpload( S3UploadWorker worker, CloudFileActionQueue job )
        {
            try
            {
                DGPlatterID platter = new DGPlatterID( job.DiskGroupNum, job.LogicalPlatterNum, job.PhysicalPlatterNum );
                // The mounted cache path for the logical platter comes from the config cache,
                // which is handed MountUploadCache as the way to obtain it.
                string mountedUploadCachePath = _configCache.GetMountedUploadCachePath( job.DiskGroupNum, job.LogicalPlatterNum, () =>
                {
                    return MountUploadCache( worker.Context, job.DiskGroupNum, job.LogicalPlatterNum );
                } );
                S3Bucket bucket = _configCache.GetBucketForPlatter( worker.Context, platter );
                // A missing bucket or provider is thrown as a PlatterException and ends in the
                // catch below, like any other upload failure.
                if( bucket == null )
                {
                    throw new PlatterException( $"Error: No bucket for platter {platter.ToLogString()}", platter );
                }

                S3Provider provider = _configCache.GetProvider( worker.Context, bucket.ProviderNum );
                if( provider == null )
                {
                    throw new PlatterException( $"Error: No provider for bucket {bucket.Num} ({bucket.Name})", platter );
                }

                using( IObjectStore objectStore = worker.Context.Factory.S3Storage.GetObjectStore( worker.Context, provider ) )
                {
                    worker.Logger.FileTab.Write( "Accessing {0}", objectStore.Url );

                    IOStoreLogger s3Logger = worker.Context.Factory.S3Storage.GetLogging( worker.Logger );

                    string bucketName = bucket.Name;
                    worker.Logger.FileTab.Write( "Uploading file to \"{0}\" : \"{1}\"", objectStore.Url, bucketName );
                    IOStoreBucket s3Bucket = objectStore.GetBucket( bucketName );

                    // Before we upload this file, verify this is a known ID
                    if( !_mountCache.IsPlatterMounted( platter ) )
                    {
                        // The bucket's ID file is checked against the install ID, provider and
                        // bucket numbers only while the platter is not marked mounted. A passing
                        // check marks it mounted, so later jobs for that platter skip the check.
                        worker.Logger.FileTab.Write( "Verifying ID File in \"{0}\" : \"{1}\"", objectStore.Url, bucketName );
                        ISystemPropertiesPM systemInfo = worker.Context.Factory.GetSystemProperties();
                        worker.Context.Factory.S3Storage.GetIdFileManager().VerifyIdFile( s3Bucket, systemInfo.InstallId, bucket.ProviderNum, bucket.Num );
                        worker.Logger.FileTab.Write( "Verified ID File in \"{0}\" : \"{1}\"", objectStore.Url, bucketName );
                        _mountCache.SetMountedPlatter( platter, "S3", false );
                    }

                    IS3UploadCache s3UploadCache = worker.Context.Factory.S3Storage.GetS3UploadCache( mountedUploadCachePath );

                    Encryption encryption = _configCache.GetS3Encryption( worker.Context, platter.DiskGroupNum, bucket.Num );

                    // Upload to S3
                    IOStoreObject storedFile = s3UploadCache.UploadFromCache( job.FilePath, s3Bucket, encryption, s3Logger );
                    worker.Logger.FileTab.Write( "File uploaded successfully as \"{0}\"", storedFile.Key );
                    long fileSize = s3UploadCache.GetFileSizeInCache( job.FilePath );
                    // The steps run in order: upload, record the final size, remove the job, then
                    // delete the cached file. An exception at any step goes to the catch, so a
                    // cached file is deleted only after its job is removed.
                    worker.S3DataAccess.FinalizeFileObject( job.DiskGroupNum, job.LogicalPlatterNum, job.FilePath, fileSize );
                    worker.JobUpdaterDataAccess.RemoveReplicationJob( job );
                    s3UploadCache.DeleteFileFromCache( job.FilePath );

                    // The directory holding the uploaded file is kept for cleanup. TryAdd keeps
                    // the first disk group number for a path that is already present.
                    string uploadedFullPath = Path.GetDirectoryName( s3UploadCache.GetFullFilePathInCache( job.FilePath ) );
                    _processedVolumeDirectories.TryAdd( uploadedFullPath, job.DiskGroupNum );
                }
                return true;
            }
            catch( Exception e )
            {
                // Any failure is logged, stamped on the job as its last failed attempt and
                // returned as false, which feeds the successive-failure count.
                worker.Logger.LogError( e );
                worker.JobUpdaterDataAccess.UpdateJobLastFailedAttempt( job );
                return false;
            }
        }

        private void RemoveEmptyCacheDirectories()
        {
            var removedDirs = new HashSet<string>();  // only attempt removal of parent dir if we actually removed one
            // Each successful removal adds the volume directory's parent to the set, and each
            // failed one takes it out. For a parent shared by several volume directories, the last
            // result in key order decides whether the parent is tried.
            foreach( var volumePath in _processedVolumeDirectories.Keys )
            {
                var parentDir = Path.GetDirectoryName( volumePath );
                if( RemoveDirectory( volumePath ) )
                {
                    removedDirs.Add( parentDir );
                }
                else
                {
                    removedDirs.Remove( parentDir );
                }
            }

            foreach( var diskgroupPath in removedDirs )
            {
                RemoveDirectory( diskgroupPath );
            }

            // Cleared so that the next disk group cleans only the directories it uploaded from.
            _processedVolumeDirectories.Clear();
        }

        /// <summary>
        /// Returns true only when DeleteDirectory completes without throwing.
        /// </summary>
        private bool RemoveDirectory( string directoryPath )
        {
            try
            {
                _fileSystemAccess.DeleteDirectory( directoryPath );
            }
            catch( Exception )
            {
                // Ignore exceptions that could arise when trying to delete an empty directory (folder may not be empty
                // or in use by another process)
                Logger.FileTab.Write( $"Could not delete directory: {directoryPath}. The directory is not empty." );
                return false;
            }
            return true;
        }

        private string MountUploadCache( IPMSessionContext context, long diskGroupNum, long logicalPlatterNum )
        {
            // Get the install id
            var systemInfo = context.Factory.GetSystemProperties();

            // Get the uncommitted platter information
            var platterDataAccess = context.Factory.GetPhysicalPlatterDataAccess();
            // The uncommitted platter supplies LastUsedDrive, which locates the upload cache. That
            // cache is mounted with the install ID, and its CachePath is returned.
            var platter = platterDataAccess.GetUncommittedPlatter( diskGroupNum, logicalPlatterNum );

            // Get the cache to upload from
            var s3UploadCache = context.Factory.S3Storage.GetS3UploadCache( platter.LastUsedDrive );
            s3UploadCache.MountCache( systemInfo.InstallId );

            return s3UploadCache.CachePath;
        }
    }
}
