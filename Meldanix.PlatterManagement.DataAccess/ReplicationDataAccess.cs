/*
 * Keeps the database tables behind cloud replication: a queue of upload, re-upload, scrub and
 * purge actions per file, a queue of file download requests, and the local cloud caches with their
 * per-file records. Every query is built once into a static field, and each public method fills
 * the query's Value placeholders in order and runs it on a fresh operation from NewDataOperation.
 * Jobs are stamped with database time when inserted, and pollers read them highest priority first,
 * then oldest first. A worker then either stamps a failure time on a job or deletes it by matching
 * every identifying column, TimeQueued included. The cache methods keep a cache's CURRENTSIZE in
 * step with the filecachestatus rows that are inserted or removed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Data.StaticQuery;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using FenteLor;
using Schema = FenteLor;

namespace Meldanix.PlatterManagement.DataAccess
{
    /// <summary>
    /// Gives database access for the replication services; its only instance state is what the base
    /// class keeps for the data source.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ReplicationDataAccess : DataAccessBase, IReplicationDataAccess
    {
        #region Constructor

        /// <summary>
        /// The data source name is passed unchanged to the base class, and NewDataOperation and
        /// GetDatabaseTime there use it.
        /// </summary>
        public ReplicationDataAccess(string dataSourceName) : base(dataSourceName)
        {
        }

        #endregion

        #region Insert Jobs

        /// <summary>
        /// Queues an upload of the whole file: offset 0 and the given size. TimeQueued comes from
        /// the database clock, so ordering doesn't depend on the caller's machine time. Pollers
        /// sort by descending priority, so a priority 5 job queued later is still read before a
        /// priority 1 job.
        /// </summary>
        public void InsertUploadAction(DGPhysicalFileID fileID, long fileSize, long priority = 1)
        {
            var action = new CloudFileActionQueue
            {
                DiskGroupNum = fileID.DiskGroupNum,
                LogicalPlatterNum = fileID.LogicalPlatterNum,
                PhysicalPlatterNum = fileID.PhysicalPlatterNum,
                FilePath = fileID.FilePath,
                Action = CloudFileActionType.Upload,
                Offset = 0,
                FileSize = fileSize,
                Priority = priority,
                TimeQueued = GetDatabaseTime()
            };
            NewDataOperation().Insert(action);
        }

        /// <summary>
        /// Unlike the other inserts, a scrub keeps the caller's byte range (offset and length), so
        /// a scrub can cover part of a file.
        /// </summary>
        public void InsertScrubAction(DGPhysicalFileID fileID, long offset, long filesize, long priority = 1)
        {
            var action = new CloudFileActionQueue
            {
                DiskGroupNum = fileID.DiskGroupNum,
                LogicalPlatterNum = fileID.LogicalPlatterNum,
                PhysicalPlatterNum = fileID.PhysicalPlatterNum,
                FilePath = fileID.FilePath,
                Action = CloudFileActionType.Scrub,
                Offset = offset,
                FileSize = filesize,
                Priority = priority,
                TimeQueued = GetDatabaseTime()
            };
            NewDataOperation().Insert(action);
        }

        /// <summary>
        /// Purge rows have FileSize 0, so the large-job poll always returns them (it accepts
        /// FILESIZE &lt;= 0) and the small-upload poll never does.
        /// </summary>
        public void InsertPurgeAction(DGPhysicalFileID fileID, long priority = 1)
        {
            var action = new CloudFileActionQueue
            {
                DiskGroupNum = fileID.DiskGroupNum,
                LogicalPlatterNum = fileID.LogicalPlatterNum,
                PhysicalPlatterNum = fileID.PhysicalPlatterNum,
                FilePath = fileID.FilePath,
                Action = CloudFileActionType.Purge,
                Offset = 0,
                FileSize = 0,
                Priority = priority,
                TimeQueued = GetDatabaseTime()
            };
            NewDataOperation().Insert(action);
        }

        /// <summary>
        /// Offset and FileSize are always 0 here. An Upload queued this way therefore goes to the
        /// large-job poll, not the small one, because that poll needs FILESIZE &gt; 0.
        /// </summary>
        public void InsertAction(CloudFileActionType action, DGPhysicalFileID fileID, long priority = 1)
        {
            var cloudFileAction = new CloudFileActionQueue
            {
                DiskGroupNum = fileID.DiskGroupNum,
                LogicalPlatterNum = fileID.LogicalPlatterNum,
                PhysicalPlatterNum = fileID.PhysicalPlatterNum,
                FilePath = fileID.FilePath,
                Action = action,
                Offset = 0,
                FileSize = 0,
                Priority = priority,
                TimeQueued = GetDatabaseTime()
            };
            NewDataOperation().Insert(cloudFileAction);
        }

        #endregion

        #region Poll and Remove from Queues

        /// <summary>
        /// Physical platter is not a condition, so one call deletes the pending Upload rows for
        /// that file on every physical platter of the logical platter. ReUpload rows and other
        /// action types stay.
        /// </summary>
        private static readonly IModifierQuery<cloudfileactionqueue> _removePendingUploadActions =
            Meldanix.Data.Delete<cloudfileactionqueue>.Where
                .Column(cloudfileactionqueue.Columns.DISKGROUPNUM).Equals.Value.And
                .Column(cloudfileactionqueue.Columns.LOGICALPLATTERNUM).Equals.Value.And
                .Column(cloudfileactionqueue.Columns.FILEPATH).Equals.Value.And
                .Column(cloudfileactionqueue.Columns.ACTION).Equals.ConstantValue(CloudFileActionType.Upload)
                .EndQuery;

        /// <summary>
        /// The arguments follow the placeholder order of the delete: disk group, logical platter,
        /// file path.
        /// </summary>
        public void RemovePendingUploadActions(DGFileID fileID)
        {
            _removePendingUploadActions.Execute(NewDataOperation(), fileID.DiskGroupNum, fileID.LogicalPlatterNum, fileID.FilePath);
        }

        /// <summary>
        /// Has no filter: every download request is returned, highest PRIORITY first, and ties go
        /// to the earliest TIMEQUEUED.
        /// </summary>
        private static readonly IQuery _pollDownloadRequests =
           Select.From<filedownloadrequest>()
           .OrderDescendingBy.Column(filedownloadrequest.Columns.PRIORITY)
           .OrderAscendingBy.Column(filedownloadrequest.Columns.TIMEQUEUED)
           .EndQuery;
        /// <summary>
        /// Returns all queued rows whose action value lies numerically between Upload and Purge
        /// inclusive, in the same priority-then-age order.
        /// </summary>
        public CloudFileActionQueueList GetReplicationJobs()
        {
            return _pollCloudFileActionQueue.ExecuteListAs<CloudFileActionQueueList>(NewDataOperation());
        }

        /// <summary>
        /// This field is declared after GetReplicationJobs, which uses it. That is harmless, since
        /// static initializers have run by the time any of these fields is read.
        /// </summary>
        private static readonly IQuery _pollCloudFileActionQueue =
            Select.From<cloudfileactionqueue>()
            .Where.Column(cloudfileactionqueue.Columns.ACTION).GreaterThanEquals.ConstantValue(CloudFileActionType.Upload)
            .And.Column(cloudfileactionqueue.Columns.ACTION).LessThanEquals.ConstantValue(CloudFileActionType.Purge)
            .OrderDescendingBy.Column(cloudfileactionqueue.Columns.PRIORITY)
            .OrderAscendingBy.Column(cloudfileactionqueue.Columns.TIMEQUEUED)
            .EndQuery;

        /// <summary>
        /// Same ordering as the full poll, but restricted to one exact action value.
        /// </summary>
        public CloudFileActionQueueList GetReplicationJobsOfType(CloudFileActionType actionType)
        {
            return
                _pollCloudFileActionQueueByType
                    .ExecuteListAs<CloudFileActionQueueList>(NewDataOperation(), actionType);
        }

        /// <summary>
        /// COUNT over DISKGROUPNUM for one action value; GetReplicationJobsCountOfType reads the
        /// result back by that same column.
        /// </summary>
        private static IQuery _countCloudFileActionQueueByType =
            Select.Columns(cloudfileactionqueue.Columns.DISKGROUPNUM.SQLCountOf())
                .From<cloudfileactionqueue>()
                .Where.Column(cloudfileactionqueue.Columns.ACTION).Equals.Value
                .EndQuery;

        public long GetReplicationJobsCountOfType(CloudFileActionType actionType)
        {
            var dataTable = _countCloudFileActionQueueByType.Execute(NewDataOperation(), actionType);
            // As in every count method here, the column passed to GetSqlCount is the one wrapped
            // in SQLCountOf in the query, so the count cell can be found.
            return dataTable.GetSqlCount(cloudfileactionqueue.Columns.DISKGROUPNUM).Value;
        }

        private static readonly IQuery _pollCloudFileActionQueueByType =
            Select.From<cloudfileactionqueue>()
            .Where.Column(cloudfileactionqueue.Columns.ACTION).Equals.Value
            .OrderDescendingBy.Column(cloudfileactionqueue.Columns.PRIORITY)
            .OrderAscendingBy.Column(cloudfileactionqueue.Columns.TIMEQUEUED)
            .EndQuery;

        /// <summary>
        /// Keeps a row when its size is above the threshold or is zero or negative, and its action
        /// is in the Upload..Purge range. With minSize 100, sizes 500 and 0 are returned and size
        /// 50 is not. Rows of unknown or zero size, such as purges, always land here.
        /// </summary>
        private static readonly IQuery _pollCloudFileActionQueueLarge =
            Select.From<cloudfileactionqueue>()
            .Where
                .BeginScope
                .Column(cloudfileactionqueue.Columns.FILESIZE).GreaterThan.Value
                .Or.Column(cloudfileactionqueue.Columns.FILESIZE).LessThanEquals.ConstantValue(0)
                .EndScope
            .And.Column(cloudfileactionqueue.Columns.ACTION).GreaterThanEquals.ConstantValue(CloudFileActionType.Upload)
            .And.Column(cloudfileactionqueue.Columns.ACTION).LessThanEquals.ConstantValue(CloudFileActionType.Purge)
            .OrderDescendingBy.Column(cloudfileactionqueue.Columns.PRIORITY)
            .OrderAscendingBy.Column(cloudfileactionqueue.Columns.TIMEQUEUED)
            .EndQuery;

        /// <summary>
        /// minSize fills the single Value placeholder, the threshold inside the scoped OR.
        /// </summary>
        public CloudFileActionQueueList GetLargeReplicationJobs(long minSize)
        {
            return _pollCloudFileActionQueueLarge.ExecuteListAs<CloudFileActionQueueList>(NewDataOperation(), minSize);
        }

        /// <summary>
        /// Only Upload and ReUpload rows with 0 &lt; FILESIZE &lt;= maxSize. With maxSize 100,
        /// sizes 1 and 100 match, 101 and 0 do not. Given the same threshold as the large poll,
        /// each Upload row matches exactly one of the two queries.
        /// </summary>
        private static readonly IQuery _pollCloudFileActionQueueSmall =
            Select.From<cloudfileactionqueue>()
            .Where
                .BeginScope
                .Column(cloudfileactionqueue.Columns.ACTION).Equals.ConstantValue(CloudFileActionType.Upload)
                .Or.Column(cloudfileactionqueue.Columns.ACTION).Equals.ConstantValue(CloudFileActionType.ReUpload)
                .EndScope
            .And.Column(cloudfileactionqueue.Columns.FILESIZE).LessThanEquals.Value
            .And.Column(cloudfileactionqueue.Columns.FILESIZE).GreaterThan.ConstantValue(0)
            .OrderDescendingBy.Column(cloudfileactionqueue.Columns.PRIORITY)
            .OrderAscendingBy.Column(cloudfileactionqueue.Columns.TIMEQUEUED)
            .EndQuery;
        /// <summary>
        /// maxSize is the inclusive upper bound. Sizes of 0 or less are never treated as small.
        /// </summary>
        public CloudFileActionQueueList GetSmallUploadReplicationJobs(long maxSize)
        {
            return _pollCloudFileActionQueueSmall.ExecuteListAs<CloudFileActionQueueList>(NewDataOperation(), maxSize);
        }

        /// <summary>
        /// Counts every row in the action queue, whatever its action type or server.
        /// </summary>
        private static readonly IQuery _countQueuedActions =
            Select.Columns(cloudfileactionqueue.Columns.ACTION.SQLCountOf()).From<cloudfileactionqueue>().EndQuery;

        public long GetCloudFileActionQueueCount()
        {
            var dataTable = _countQueuedActions.Execute(NewDataOperation());
            return dataTable.GetSqlCount(cloudfileactionqueue.Columns.ACTION).Value;
        }

        /// <summary>
        /// The database time fills the SET placeholder and the server number the WHERE placeholder,
        /// in that order. The query itself is declared further down.
        /// </summary>
        public void UpdateCloudServerHeartbeat(CloudServer server)
        {
            _updateCloudServerHeartbeat.Execute(NewDataOperation(), GetDatabaseTime(), server.CloudServerNum);
        }

        #endregion

        #region Get Replication Jobs

        //UPLOAD: LocalDisk -->[CloudCache]--> CloudServer
        //DOWNLOAD: CloudServer -->[CloudCache]--> LocalDisk
        //PURGE: destroy local file
        //SCRUB: rewrite entire local file to ensure all sectors on drive have been written to

        private static readonly IQuery _countQueuedActionsByServer =
            Select.Columns(cloudfileactionqueue.Columns.ACTION.SQLCountOf())
            .From<cloudfileactionqueue>()
            .InnerJoin<dgcopyxcloudserver>()
            .On
                .Column(cloudfileactionqueue.Columns.DISKGROUPNUM).Equals.Column(dgcopyxcloudserver.Columns.DISKGROUPNUM).And
                .Column(cloudfileactionqueue.Columns.PHYSICALPLATTERNUM).Equals.Column(dgcopyxcloudserver.Columns.PHYSICALPLATTERNUM)
            .Where.Column(dgcopyxcloudserver.Columns.CLOUDSERVERNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Links a request to a server in two joins: through physicalplatter on disk group and
        /// logical platter, then dgcopyxcloudserver on disk group and physical platter. The count
        /// is over joined rows. A request whose logical platter has two physical platters both
        /// linked to the server is counted twice.
        /// </summary>
        private static readonly IQuery _countQueuedDownloadsByServer =
            Select.Columns(filedownloadrequest.Columns.DISKGROUPNUM.SQLCountOf())
            .From<filedownloadrequest>()
            .InnerJoin<physicalplatter>()
            .On
                .Column(filedownloadrequest.Columns.DISKGROUPNUM).Equals.Column(physicalplatter.Columns.DISKGROUPNUM).And
                .Column(filedownloadrequest.Columns.LOGICALPLATTERNUM).Equals.Column(physicalplatter.Columns.LOGICALPLATTERNUM)
            .InnerJoin<dgcopyxcloudserver>()
            .On
                .Column(physicalplatter.Columns.DISKGROUPNUM).Equals.Column(dgcopyxcloudserver.Columns.DISKGROUPNUM).And
                .Column(physicalplatter.Columns.PHYSICALPLATTERNUM).Equals.Column(dgcopyxcloudserver.Columns.PHYSICALPLATTERNUM)
            .Where.Column(dgcopyxcloudserver.Columns.CLOUDSERVERNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Counts queued actions of any type whose disk group and physical platter are mapped to
        /// the given cloud server in dgcopyxcloudserver.
        /// </summary>
        public long GetCloudFileActionQueueCountByServer(long cloudServerNum)
        {
            var dataTable = _countQueuedActionsByServer.Execute(NewDataOperation(), cloudServerNum);
            return dataTable.GetSqlCount(cloudfileactionqueue.Columns.ACTION).Value;
        }

        /// <summary>
        /// The second placeholder takes an InClauseList, so one prepared query serves any set of
        /// action types.
        /// </summary>
        private static readonly IQuery _countQueuedActionsByServerAndActionTypes =
            Select.Columns(cloudfileactionqueue.Columns.ACTION.SQLCountOf())
            .From<cloudfileactionqueue>()
            .InnerJoin<dgcopyxcloudserver>()
            .On
                .Column(cloudfileactionqueue.Columns.DISKGROUPNUM).Equals.Column(dgcopyxcloudserver.Columns.DISKGROUPNUM).And
                .Column(cloudfileactionqueue.Columns.PHYSICALPLATTERNUM).Equals.Column(dgcopyxcloudserver.Columns.PHYSICALPLATTERNUM)
            .Where
                .Column(dgcopyxcloudserver.Columns.CLOUDSERVERNUM).Equals.Value.And
                .Column(cloudfileactionqueue.Columns.ACTION).In.Values
            .EndQuery;

        public long GetCloudFileActionQueueUploadCountByServer(long cloudServerNum)
        {
            // Uploads and re-uploads are counted together as the server's upload load.
            var dataTable = _countQueuedActionsByServerAndActionTypes.Execute(NewDataOperation(), cloudServerNum, new InClauseList(new[] { CloudFileActionType.Upload, CloudFileActionType.ReUpload }));
            return dataTable.GetSqlCount(cloudfileactionqueue.Columns.ACTION).Value;
        }

        public long GetCloudFileActionQueuePurgeCountByServer(long cloudServerNum)
        {
            // Purge and scrub rows are counted together under the purge figure.
            var dataTable = _countQueuedActionsByServerAndActionTypes.Execute(NewDataOperation(), cloudServerNum, new InClauseList(new[] { CloudFileActionType.Purge, CloudFileActionType.Scrub }));
            return dataTable.GetSqlCount(cloudfileactionqueue.Columns.ACTION).Value;
        }

        public long GetFileDownloadRequestCountByServer(long cloudServerNum)
        {
            // Reads the count by DISKGROUPNUM because that is the column counted in
            // _countQueuedDownloadsByServer.
            var dataTable = _countQueuedDownloadsByServer.Execute(NewDataOperation(), cloudServerNum);
            return dataTable.GetSqlCount(filedownloadrequest.Columns.DISKGROUPNUM).Value;
        }

        private static readonly IQuery _getPlatter =
            Select.From<physicalplatter>()
                .Where.Column(physicalplatter.Columns.DISKGROUPNUM).Equals.Value
                .And.Column(physicalplatter.Columns.LOGICALPLATTERNUM).Equals.Value
                .And.Column(physicalplatter.Columns.PHYSICALPLATTERNUM).Equals.Value
                .EndQuery;
        /// <summary>
        /// Looks up the physical platter by its full three-part key and returns its lastuseddrive
        /// column as the source path.
        /// </summary>
        public string GetReplicationSourcePlatterPath(long diskGroupNum, long logicalPlatterNum, long physicalPlatterNum)
        {
            return _getPlatter.Execute<physicalplatter>(NewDataOperation(), diskGroupNum, logicalPlatterNum, physicalPlatterNum).lastuseddrive;
        }

        /// <summary>
        /// DOWNLOAD:
        /// Get a list of files that should be downloaded from the cloud server.
        /// </summary>
        public FileDownloadRequestList GetReplicatedFileDownloadJobs()
        {
            // Returns every download request at once, in priority-then-age order. There is no
            // paging or per-server filter.
            return _pollDownloadRequests.ExecuteListAs<FileDownloadRequestList>(NewDataOperation());
        }

        #endregion

        #region Remove Jobs

        /// <summary>
        /// Matches on action, disk group, logical platter, path, physical platter, size and offset,
        /// but not on TimeQueued. Queued copies that differ only in time are all stamped together.
        /// The new time fills the first placeholder.
        /// </summary>
        private static readonly IModifierQuery<cloudfileactionqueue> _updateJobLastFailedAttempt =
            Meldanix.Data.Update<cloudfileactionqueue>.Set.Column(cloudfileactionqueue.Columns.LASTFAILEDATTEMPT).Equals.Value
                .Where.Column(cloudfileactionqueue.Columns.ACTION).Equals.Value
                .And.Column(cloudfileactionqueue.Columns.DISKGROUPNUM).Equals.Value
                .And.Column(cloudfileactionqueue.Columns.LOGICALPLATTERNUM).Equals.Value
                .And.Column(cloudfileactionqueue.Columns.FILEPATH).Equals.Value
                .And.Column(cloudfileactionqueue.Columns.PHYSICALPLATTERNUM).Equals.Value
                .And.Column(cloudfileactionqueue.Columns.FILESIZE).Equals.Value
                .And.Column(cloudfileactionqueue.Columns.OFFSET).Equals.Value
                .EndQuery;

        /// <summary>
        /// Physical platter is not a condition, so any copy of the file on the logical platter with
        /// that action can match. ExecuteAs maps the result to a single object.
        /// </summary>
        private static readonly IQuery _getJobByFileAndActionType =
            Select.From<cloudfileactionqueue>()
                .Where.Column(cloudfileactionqueue.Columns.DISKGROUPNUM).Equals.Value
                .And.Column(cloudfileactionqueue.Columns.LOGICALPLATTERNUM).Equals.Value
                .And.Column(cloudfileactionqueue.Columns.FILEPATH).Equals.Value
                .And.Column(cloudfileactionqueue.Columns.ACTION).Equals.Value
                .EndQuery;

        /// <summary>
        /// Uses the same columns, in the same order, as the delete below. ReplicationJobExists and
        /// RemoveReplicationJob therefore pass identical argument lists.
        /// </summary>
        private static readonly IQuery _fileActionQueueItemExists =
            Select.Columns(cloudfileactionqueue.Columns.ACTION.SQLCountOf())
                .From<cloudfileactionqueue>()
                .Where.Column(cloudfileactionqueue.Columns.ACTION).Equals.Value
                .And.Column(cloudfileactionqueue.Columns.DISKGROUPNUM).Equals.Value
                .And.Column(cloudfileactionqueue.Columns.FILEPATH).Equals.Value
                .And.Column(cloudfileactionqueue.Columns.FILESIZE).Equals.Value
                .And.Column(cloudfileactionqueue.Columns.LOGICALPLATTERNUM).Equals.Value
                .And.Column(cloudfileactionqueue.Columns.OFFSET).Equals.Value
                .And.Column(cloudfileactionqueue.Columns.PHYSICALPLATTERNUM).Equals.Value
                .And.Column(cloudfileactionqueue.Columns.TIMEQUEUED).Equals.Value
                .EndQuery;

        /// <summary>
        /// TimeQueued is part of the key, so this deletes only the exact row that was polled. A
        /// newer row for the same file and action stays queued.
        /// </summary>
        private static readonly IModifierQuery<cloudfileactionqueue> _removeCloudFileActionQueueItem =
            Meldanix.Data.Delete<cloudfileactionqueue>.Where.Column(cloudfileactionqueue.Columns.ACTION).Equals.Value
                .And.Column(cloudfileactionqueue.Columns.DISKGROUPNUM).Equals.Value
                .And.Column(cloudfileactionqueue.Columns.FILEPATH).Equals.Value
                .And.Column(cloudfileactionqueue.Columns.FILESIZE).Equals.Value
                .And.Column(cloudfileactionqueue.Columns.LOGICALPLATTERNUM).Equals.Value
                .And.Column(cloudfileactionqueue.Columns.OFFSET).Equals.Value
                .And.Column(cloudfileactionqueue.Columns.PHYSICALPLATTERNUM).Equals.Value
                .And.Column(cloudfileactionqueue.Columns.TIMEQUEUED).Equals.Value
                .EndQuery;

        /// <summary>
        /// Identifies one download request by disk group, path, logical platter and time queued.
        /// Priority and job id are not checked.
        /// </summary>
        private static readonly IModifierQuery<filedownloadrequest> _removeCloudFileDownloadRequest =
            Meldanix.Data.Delete<filedownloadrequest>.Where.Column(filedownloadrequest.Columns.DISKGROUPNUM).Equals.Value
                .And.Column(filedownloadrequest.Columns.FILEPATH).Equals.Value
                .And.Column(filedownloadrequest.Columns.LOGICALPLATTERNUM).Equals.Value
                .And.Column(filedownloadrequest.Columns.TIMEQUEUED).Equals.Value
                .EndQuery;
        /// <summary>
        /// Counts the requests still present for one download job. IsFileDownloadLastInJob treats
        /// zero as "job finished".
        /// </summary>
        private static readonly IQuery _countFilesRemainingInJob =
            Select
                .Columns(filedownloadrequest.Columns.DOWNLOADJOBID.SQLCountOf())
                .From<filedownloadrequest>()
                .Where.Column(filedownloadrequest.Columns.DOWNLOADJOBID).Equals.Value
                .EndQuery;

        /// <summary>
        /// The database time goes first, then the job's fields in the WHERE order: action, disk
        /// group, logical platter, path, physical platter, size, offset.
        /// </summary>
        public void UpdateJobLastFailedAttempt(CloudFileActionQueue cfaq)
        {
            _updateJobLastFailedAttempt.Execute(NewDataOperation(), GetDatabaseTime(), cfaq.Action,
                cfaq.DiskGroupNum, cfaq.LogicalPlatterNum, 
                cfaq.FilePath, cfaq.PhysicalPlatterNum, cfaq.FileSize, cfaq.Offset);
        }
        /// <summary>
        /// The arguments follow the placeholder order: disk group, logical platter, file path,
        /// action.
        /// </summary>
        public CloudFileActionQueue GetJobByFileAndActionType(long diskGroupNum, long logicalPlatterNum, string filePath,
            CloudFileActionType actionType)
        {
            return
                _getJobByFileAndActionType
                    .ExecuteAs<CloudFileActionQueue>(NewDataOperation(), diskGroupNum, logicalPlatterNum,
                        filePath, actionType);
        }

        /// <summary>
        /// The row must match exactly, TimeQueued included. A job re-queued for the same file under
        /// a new time does not make this true for the old object.
        /// </summary>
        public bool ReplicationJobExists(CloudFileActionQueue cfaq)
        {
            var dataTable = _fileActionQueueItemExists.Execute(NewDataOperation(), cfaq.Action,
                cfaq.DiskGroupNum, cfaq.FilePath, cfaq.FileSize, cfaq.LogicalPlatterNum, cfaq.Offset,
                cfaq.PhysicalPlatterNum, cfaq.TimeQueued);
            return dataTable.GetSqlCount(cloudfileactionqueue.Columns.ACTION).Value > 0;
        }

        /// <summary>
        /// The argument order is alphabetical by column, matching the WHERE clause of
        /// _removeCloudFileActionQueueItem, not the order used by the failure update.
        /// </summary>
        public void RemoveReplicationJob(CloudFileActionQueue cfaq)
        {
            _removeCloudFileActionQueueItem
                .Execute(NewDataOperation(), cfaq.Action, cfaq.DiskGroupNum,
                    cfaq.FilePath, cfaq.FileSize, cfaq.LogicalPlatterNum, cfaq.Offset, cfaq.PhysicalPlatterNum,
                    cfaq.TimeQueued);
        }

        /// <summary>
        /// Deletes the request row matching the given request's disk group, path, logical platter
        /// and time queued.
        /// </summary>
        public void RemoveReplicatedFileDownloadJob(FileDownloadRequest fdr)
        {
            _removeCloudFileDownloadRequest
                .Execute(NewDataOperation(), fdr.DiskGroupNum,
                    fdr.FilePath, fdr.LogicalPlatterNum, fdr.TimeQueued);
        }

        /// <summary>
        /// True only when no row for the job remains, so call it after
        /// RemoveReplicatedFileDownloadJob. With one request left, checking before removal gives
        /// count 1 (false); checking after gives 0 (true).
        /// </summary>
        public bool IsFileDownloadLastInJob(FileDownloadRequest fdr)
        {
            var dataTable = _countFilesRemainingInJob.Execute(NewDataOperation(), fdr.DownloadJobID);
            return dataTable.GetSqlCount(filedownloadrequest.Columns.DOWNLOADJOBID).Value == 0;
        }

        #endregion

        #region Cache Cloud Files

        /// <summary>
        /// Selects a cache row by its number.
        /// </summary>
        private static readonly IQuery _getLocalCache =
            Select.From<localcloudcache>()
                .Where.Column(localcloudcache.Columns.LCLCLOUDCACHENUM).Equals.Value
                .EndQuery;
        public LocalCloudCache GetLocalCache(long lclCloudCacheNum)
        {
            return _getLocalCache.ExecuteAs<LocalCloudCache>(NewDataOperation(), lclCloudCacheNum);
        }

        private static readonly IQuery _getDiskGroupXCloudCaches =
           Select.From<diskgroupxcloudcache>()
               .EndQuery;
        /// <summary>
        /// Returns every disk group to cache mapping row, with no filter or ordering.
        /// </summary>
        public DiskGroupXCloudCacheList GetAllDiskGroupXCloudCaches()
        {
            return _getDiskGroupXCloudCaches.ExecuteListAs<DiskGroupXCloudCacheList>(NewDataOperation());
        }

        /// <summary>
        /// Finds the cache through the diskgroupxcloudcache mapping table, using only the disk
        /// group number.
        /// </summary>
        private static readonly IQuery _getLocalCacheForDG =
            Select.From<localcloudcache>()
                .InnerJoin<diskgroupxcloudcache>()
                .On.Column(diskgroupxcloudcache.Columns.LCLCLOUDCACHENUM).Equals.Column(localcloudcache.Columns.LCLCLOUDCACHENUM)
                .Where.Column(diskgroupxcloudcache.Columns.DISKGROUPNUM).Equals.Value
                .EndQuery;
        /// <summary>
        /// ExecuteAs maps the joined result to one LocalCloudCache object.
        /// </summary>
        public LocalCloudCache GetLocalCacheForDiskGroup(long diskGroupNum)
        {
            return _getLocalCacheForDG.ExecuteAs<LocalCloudCache>(NewDataOperation(), diskGroupNum);
        }

        /// <summary>
        /// Adds to the stored size in the database (CURRENTSIZE = CURRENTSIZE + value) instead of
        /// writing a value read earlier. Two concurrent increments therefore both take effect.
        /// </summary>
        private static readonly IModifierQuery<localcloudcache> _incrementalAddCacheSize =
            Meldanix.Data.Update<localcloudcache>.Set.Column(localcloudcache.Columns.CURRENTSIZE).Equals.ThisColumn.Plus.Value
                .Where.Column(localcloudcache.Columns.LCLCLOUDCACHENUM).Equals.Value
                .EndQuery;
        /// <summary>
        /// Looks up a cache record without naming the cache, using disk group, logical platter and
        /// path only.
        /// </summary>
        private static readonly IQuery _queryFileCacheStatus =
            Select.From<filecachestatus>()
                .Where.Column(filecachestatus.Columns.DISKGROUPNUM).Equals.Value
                .And.Column(filecachestatus.Columns.LOGICALPLATTERNUM).Equals.Value
                .And.Column(filecachestatus.Columns.FILEPATH).Equals.Value
                .EndQuery;
        /// <summary>
        /// Targets one record by cache, disk group, logical platter and path, and sets its
        /// LASTACCESSED to the value given first.
        /// </summary>
        private static readonly IModifierQuery<filecachestatus> _updateFileCacheLastAccessed =
            Meldanix.Data.Update<filecachestatus>.Set.Column(filecachestatus.Columns.LASTACCESSED).Equals.Value
                .Where.Column(filecachestatus.Columns.LCLCLOUDCACHENUM).Equals.Value
                .And.Column(filecachestatus.Columns.DISKGROUPNUM).Equals.Value
                .And.Column(filecachestatus.Columns.LOGICALPLATTERNUM).Equals.Value
                .And.Column(filecachestatus.Columns.FILEPATH).Equals.Value
                .EndQuery;
        /// <summary>
        /// Subtracts in the database (CURRENTSIZE = CURRENTSIZE - value) for the same reason the
        /// increment adds there.
        /// </summary>
        private static readonly IModifierQuery<localcloudcache> _decreaseAddCacheSize =
            Meldanix.Data.Update<localcloudcache>.Set.Column(localcloudcache.Columns.CURRENTSIZE).Equals.ThisColumn.Minus.Value
                .Where.Column(localcloudcache.Columns.LCLCLOUDCACHENUM).Equals.Value
                .EndQuery;
        /// <summary>
        /// Every cache, highest cache number first.
        /// </summary>
        private static readonly IQuery _getLocalCache2 =
            Select.From<localcloudcache>()
            .OrderDescendingBy.Column(localcloudcache.Columns.LCLCLOUDCACHENUM)
            .EndQuery;

        private static readonly IQuery _getFileCacheStatus =
            Select.From<filecachestatus>()
                .Where.Column(filecachestatus.Columns.LCLCLOUDCACHENUM).Equals.Value
                .EndQuery;
        /// <summary>
        /// Earliest TIMECACHED first, with LASTACCESSED breaking ties. A caller walking the list
        /// sees the longest-cached files first.
        /// </summary>
        private static readonly IQuery _getFileCacheStatus2 =
            Select.From<filecachestatus>()
                .Where.Column(filecachestatus.Columns.LCLCLOUDCACHENUM).Equals.Value
                .OrderAscendingBy.Column(filecachestatus.Columns.TIMECACHED)
                .OrderAscendingBy.Column(filecachestatus.Columns.LASTACCESSED)
                .EndQuery;

        /// <summary>
        /// Deletes one record by its full key: cache, disk group, logical platter, path. It does
        /// not change the cache's CURRENTSIZE.
        /// </summary>
        private static readonly IModifierQuery<filecachestatus> _removeFileCacheStatus =
            Meldanix.Data.Delete<filecachestatus>.Where
            .Column(filecachestatus.Columns.LCLCLOUDCACHENUM).Equals.Value
            .And.Column(filecachestatus.Columns.DISKGROUPNUM).Equals.Value
            .And.Column(filecachestatus.Columns.LOGICALPLATTERNUM).Equals.Value
            .And.Column(filecachestatus.Columns.FILEPATH).Equals.Value
            .EndQuery;


        /// <summary>
        /// Records for one cache, in no guaranteed order. Use GetFileCacheStatusOrdered when order
        /// matters.
        /// </summary>
        public FileCacheStatusList GetFileCacheStatus(long lclcloudcachenum)
        {
            return _getFileCacheStatus.ExecuteListAs<FileCacheStatusList>(NewDataOperation(), lclcloudcachenum);
        }

        public FileCacheStatusList GetFileCacheStatusOrdered(long lclcloudcachenum)
        {
            return _getFileCacheStatus2.ExecuteListAs<FileCacheStatusList>(NewDataOperation(), lclcloudcachenum);
        }

        /// <summary>
        /// reduceSize is subtracted as given, so it must be in the units InsertFileCacheRecord
        /// added. A 1,500 byte file added 1 (1500 / 1024), so its removal should subtract 1, not
        /// 1,500.
        /// </summary>
        public void DecreaseLocalCloudCacheSpaceUsed(long reduceSize, long lclCloudCacheNum)
        {
            _decreaseAddCacheSize.Execute(NewDataOperation(), reduceSize, lclCloudCacheNum);
        }

        /// <summary>
        /// Returns the value Execute yields for the delete. The cache's size counter must be
        /// lowered separately with DecreaseLocalCloudCacheSpaceUsed.
        /// </summary>
        public long RemoveFileCacheCloudStatus(FileCacheStatus item)
        {
            return _removeFileCacheStatus.Execute(NewDataOperation(), item.LocalCloudCacheNum, item.DiskGroupNum, item.LogicalPlatterNum, item.FilePath);
        }

        /// <summary>
        /// Writes the record, then grows the cache's CURRENTSIZE by the full file size in whole
        /// KiB. TimeCached and LastAccessed come from two separate database time reads.
        /// </summary>
        public void InsertFileCacheRecord(long lclCloudCacheNum, long diskGroupNum, long logicalPlatterNum, string filePath, long fileSizeBytes, long offsetBytes)
        {
            var cachefile = new FileCacheStatus
            {
                LocalCloudCacheNum = lclCloudCacheNum,
                DiskGroupNum = diskGroupNum,
                LogicalPlatterNum = logicalPlatterNum,
                FilePath = filePath,
                TimeCached = GetDatabaseTime(),
                LastAccessed = GetDatabaseTime(),
                FileSize = fileSizeBytes,
                Offset = offsetBytes
            };
            // The size is added only when the insert reports success, so a failed insert leaves
            // the counter alone. The two steps use separate data operations.
            if (NewDataOperation().Insert(cachefile))
            {
                // Integer division drops the remainder: 5,000 bytes adds 4, and 1,023 bytes adds
                // 0. The offset does not reduce the amount added.
                _incrementalAddCacheSize.Execute(NewDataOperation(), fileSizeBytes / 1024, lclCloudCacheNum);
            }
        }

        /// <summary>
        /// The cache number is not part of the lookup. A file cached in more than one cache can
        /// match more than one row.
        /// </summary>
        public FileCacheStatus GetFileCacheRecord(long diskGroupNum, long logicalPlatterNum, string filePath)
        {
            return _queryFileCacheStatus.ExecuteAs<FileCacheStatus>(NewDataOperation(), diskGroupNum, logicalPlatterNum, filePath);
        }

        /// <summary>
        /// Stamps the current database time on the one record identified by all four key parts.
        /// </summary>
        public void UpdateFileCacheLastAccessed(long localCloudCacheNum, long diskGroupNum, long logicalPlatterNum, string filePath)
        {
            _updateFileCacheLastAccessed.Execute(NewDataOperation(), GetDatabaseTime(), localCloudCacheNum, diskGroupNum, logicalPlatterNum, filePath);
        }

        /// <summary>
        /// Convenience overload that takes the key parts from an existing record.
        /// </summary>
        public void UpdateFileCacheLastAccessed(FileCacheStatus cacheRecord)
        {
            UpdateFileCacheLastAccessed(cacheRecord.LocalCloudCacheNum, cacheRecord.DiskGroupNum, cacheRecord.LogicalPlatterNum, cacheRecord.FilePath);
        }

        /// <summary>
        /// Unlike GetLocalCache, returns every cache, ordered by _getLocalCache2.
        /// </summary>
        public LocalCloudCacheList GetAllLocalCloudCaches()
        {
            return _getLocalCache2.ExecuteListAs<LocalCloudCacheList>(NewDataOperation());
        }

        private static readonly IModifierQuery<cloudserver> _updateCloudServerHeartbeat =
            Meldanix.Data.Update<cloudserver>.Set
                .Column(cloudserver.Columns.LASTHEARTBEAT).Equals.Value
                .Where
                .Column(cloudserver.Columns.CLOUDSERVERNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Resets the size to 0 only if it still equals the value the caller read. If another
        /// writer changed it in between, no row matches and the size stays as it is.
        /// </summary>
        private static readonly IModifierQuery<localcloudcache> _zeroLocalCloudCacheSpaceUsed =
            Meldanix.Data.Update<localcloudcache>.Set
                .Column(localcloudcache.Columns.CURRENTSIZE).Equals.ConstantValue(0)
                .Where
                .Column(localcloudcache.Columns.LCLCLOUDCACHENUM).Equals.Value
                .And.Column(localcloudcache.Columns.CURRENTSIZE).Equals.Value
                .EndQuery;

        /// <summary>
        /// Counts the file records held by one cache.
        /// </summary>
        private static readonly IQuery _getFileCacheStatusCount =
            Select.Columns(filecachestatus.Columns.LCLCLOUDCACHENUM.SQLCountOf())
                .From<filecachestatus>()
                .Where.Column(filecachestatus.Columns.LCLCLOUDCACHENUM).Equals.Value
                .EndQuery;

        public long GetFileCacheStatusCount(long localCloudCacheNum)
        {
            var dataTable = _getFileCacheStatusCount.Execute(NewDataOperation(), localCloudCacheNum);
            return dataTable.GetSqlCount(filecachestatus.Columns.LCLCLOUDCACHENUM).Value;
        }

        /// <summary>
        /// Pass the CURRENTSIZE value the caller last observed. That value is the guard for the
        /// reset.
        /// </summary>
        public void ZeroLocalCloudCacheSpaceUsed(long localCloudCacheNum, long currentSize)
        {
            _zeroLocalCloudCacheSpaceUsed.Execute(NewDataOperation(), localCloudCacheNum, currentSize);
        }

        /// <summary>
        /// Adds the disk group's name through an inner join, so jobs whose disk group has no
        /// diskgroup row are left out. Both time bounds are inclusive, and results are newest
        /// first.
        /// </summary>
        private static readonly IQuery _getJobsByTypeDiskGroupAndTimeQueued =
            Select
            .Columns(cloudfileactionqueue.Columns.All, Schema.diskgroup.Columns.DISKGROUPNAME)
            .From<cloudfileactionqueue>()
            .InnerJoin<Schema.diskgroup>().On.Column(Schema.diskgroup.Columns.DISKGROUPNUM).Equals.Column(cloudfileactionqueue.Columns.DISKGROUPNUM)
            .Where.Column(cloudfileactionqueue.Columns.ACTION).Equals.Value
            .And.Column(cloudfileactionqueue.Columns.DISKGROUPNUM).Equals.Value
            .And.Column(cloudfileactionqueue.Columns.TIMEQUEUED).GreaterThanEquals.Value
            .And.Column(cloudfileactionqueue.Columns.TIMEQUEUED).LessThanEquals.Value
            .OrderDescendingBy.Column(cloudfileactionqueue.Columns.TIMEQUEUED)
            .EndQuery;

        /// <summary>
        /// Same as the query above, but with no disk group condition. The placeholders are action,
        /// range start, range end.
        /// </summary>
        private static readonly IQuery _getJobsByTypeAndTimeQueued =
            Select
            .Columns(cloudfileactionqueue.Columns.All, Schema.diskgroup.Columns.DISKGROUPNAME)
            .From<cloudfileactionqueue>()
            .InnerJoin<Schema.diskgroup>().On.Column(Schema.diskgroup.Columns.DISKGROUPNUM).Equals.Column(cloudfileactionqueue.Columns.DISKGROUPNUM)
            .Where.Column(cloudfileactionqueue.Columns.ACTION).Equals.Value
            .And.Column(cloudfileactionqueue.Columns.TIMEQUEUED).GreaterThanEquals.Value
            .And.Column(cloudfileactionqueue.Columns.TIMEQUEUED).LessThanEquals.Value
            .OrderDescendingBy.Column(cloudfileactionqueue.Columns.TIMEQUEUED)
            .EndQuery;

        /// <summary>
        /// Filters by action and disk group only, with no time range, newest first.
        /// </summary>
        private static readonly IQuery _getJobsByTypeAndDiskGroup =
            Select
            .Columns(cloudfileactionqueue.Columns.All, Schema.diskgroup.Columns.DISKGROUPNAME)
            .From<cloudfileactionqueue>()
            .InnerJoin<Schema.diskgroup>().On.Column(Schema.diskgroup.Columns.DISKGROUPNUM).Equals.Column(cloudfileactionqueue.Columns.DISKGROUPNUM)
            .Where.Column(cloudfileactionqueue.Columns.ACTION).Equals.Value
            .And.Column(cloudfileactionqueue.Columns.DISKGROUPNUM).Equals.Value
            .OrderDescendingBy.Column(cloudfileactionqueue.Columns.TIMEQUEUED)
            .EndQuery;

        /// <summary>
        /// Every job of one action across all disk groups, each with its disk group name, newest
        /// first.
        /// </summary>
        private static readonly IQuery _getJobsByType =
            Select
            .Columns(cloudfileactionqueue.Columns.All, Schema.diskgroup.Columns.DISKGROUPNAME)
            .From<cloudfileactionqueue>()
            .InnerJoin<Schema.diskgroup>().On.Column(Schema.diskgroup.Columns.DISKGROUPNUM).Equals.Column(cloudfileactionqueue.Columns.DISKGROUPNUM)
            .Where.Column(cloudfileactionqueue.Columns.ACTION).Equals.Value
            .OrderDescendingBy.Column(cloudfileactionqueue.Columns.TIMEQUEUED)
            .EndQuery;

        /// <summary>
        /// DISTINCT means each disk group appears once, however many jobs of that type it has
        /// queued.
        /// </summary>
        private static readonly IQuery _getDiskGroupsWithJobType =
            Select.Distinct.From<Schema.diskgroup>()
            .InnerJoin<cloudfileactionqueue>().On.Column(Schema.diskgroup.Columns.DISKGROUPNUM).Equals.Column(cloudfileactionqueue.Columns.DISKGROUPNUM)
            .Where.Column(cloudfileactionqueue.Columns.ACTION).Equals.Value
            .EndQuery;

        /// <summary>
        /// The arguments follow the placeholder order: action, disk group, range start, range end.
        /// The mapping to tuples is deferred until the result is enumerated, as LINQ Select is.
        /// </summary>
        public IEnumerable<Tuple<CloudFileActionQueue, string>> GetJobsByTypeDiskGroupAndTimeQueued(CloudFileActionType type, long diskGroupNum, DateTime timeQueuedRangeStart, DateTime timeQueuedRangeEnd)
        {
            return
                _getJobsByTypeDiskGroupAndTimeQueued.ExecuteList(NewDataOperation(), type, diskGroupNum,
                    timeQueuedRangeStart, timeQueuedRangeEnd).Select(ExtractCFAQAndDiskGroupName);
        }

        /// <summary>
        /// Same as the overload above, without the disk group condition.
        /// </summary>
        public IEnumerable<Tuple<CloudFileActionQueue, string>> GetJobsByTypeAndTimeQueued(CloudFileActionType type, DateTime timeQueuedRangeStart, DateTime timeQueuedRangeEnd)
        {
            return
                _getJobsByTypeAndTimeQueued.ExecuteList(NewDataOperation(), type,
                    timeQueuedRangeStart, timeQueuedRangeEnd).Select(ExtractCFAQAndDiskGroupName);
        }

        /// <summary>
        /// Jobs of one type for one disk group, newest first, each paired with its disk group name.
        /// </summary>
        public IEnumerable<Tuple<CloudFileActionQueue, string>> GetJobsByTypeAndDiskGroup(CloudFileActionType type, long diskGroupNum)
        {
            return _getJobsByTypeAndDiskGroup.ExecuteList(NewDataOperation(), type, diskGroupNum).Select(ExtractCFAQAndDiskGroupName);
        }

        /// <summary>
        /// All jobs of one type, newest first, each paired with its disk group name.
        /// </summary>
        public IEnumerable<Tuple<CloudFileActionQueue, string>> GetJobsByType(CloudFileActionType type)
        {
            return _getJobsByType.ExecuteList(NewDataOperation(), type).Select(ExtractCFAQAndDiskGroupName);
        }

        public IEnumerable<Diskgroup> GetDiskGroupsWithJobType(CloudFileActionType type)
        {
            // Each joined row is narrowed to its diskgroup part and converted to the Diskgroup
            // data object.
            return _getDiskGroupsWithJobType.ExecuteList(NewDataOperation(), type).Select(ado => ado.GetDataObject<diskgroup>().As<diskgroup, Diskgroup>());
        }

        /// <summary>
        /// Splits one joined row into the queue entry, converted to CloudFileActionQueue, and the
        /// name from its diskgroup part.
        /// </summary>
        private Tuple<CloudFileActionQueue, string> ExtractCFAQAndDiskGroupName(AggregateDataObject result)
        {
            var cfaq = result.GetDataObject<cloudfileactionqueue>().As<cloudfileactionqueue, CloudFileActionQueue>();
            diskgroup dg = result.GetDataObject<diskgroup>();
            return Tuple.Create(cfaq, dg.diskgroupname);
        }
        #endregion

        /// <summary>
        /// An explicit interface implementation, so this forwarding method is callable only through
        /// an IReplicationDataAccess reference. Inside the class, calls go straight to the base
        /// method.
        /// </summary>
        DateTime IReplicationDataAccess.GetDatabaseTime()
        {
            return base.GetDatabaseTime();
        }
    }
}
