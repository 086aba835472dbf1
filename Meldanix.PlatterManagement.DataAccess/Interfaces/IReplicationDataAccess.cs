/*
 * Declares the replication and cloud-cache contract. It queues upload, scrub, purge and other
 * cloud file actions per physical file and queries or removes those jobs. It handles replicated
 * download requests, tracks local cloud caches with their per-file status and space used, and
 * provides queue counts per server.
 */
using System;
using System.Collections.Generic;
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.DataAccess.Interfaces
{
    public interface IReplicationDataAccess
    {
        /// <summary>
        /// When priority is omitted, the action is queued with priority 1. Scrub additionally
        /// records an offset and file size, and upload a file size.
        /// </summary>
        void InsertUploadAction(DGPhysicalFileID fileID, long fileSize, long priority = 1);
        void InsertScrubAction(DGPhysicalFileID fileID, long offset, long filesize, long priority = 1);
        void InsertPurgeAction(DGPhysicalFileID fileID, long priority = 1);
        void InsertAction(CloudFileActionType action, DGPhysicalFileID fileID, long priority = 1);
        /// <summary>
        /// Takes a DGFileID rather than a DGPhysicalFileID, so it is not limited to one physical
        /// copy.
        /// </summary>
        void RemovePendingUploadActions(DGFileID fileID);
        CloudFileActionQueueList GetReplicationJobs();
        CloudFileActionQueueList GetReplicationJobsOfType(CloudFileActionType actionType);
        long GetReplicationJobsCountOfType(CloudFileActionType actionType);
        /// <summary>
        /// These filters work by size: jobs at or above a minimum size, and upload jobs up to a
        /// maximum size.
        /// </summary>
        CloudFileActionQueueList GetLargeReplicationJobs(long minSize);
        CloudFileActionQueueList GetSmallUploadReplicationJobs(long maxSize);
        string GetReplicationSourcePlatterPath(long diskGroupNum, long logicalPlatterNum, long physicalPlatterNum);
        FileDownloadRequestList GetReplicatedFileDownloadJobs();
        bool ReplicationJobExists(CloudFileActionQueue cfaq);
        void RemoveReplicationJob(CloudFileActionQueue cfaq);
        void UpdateJobLastFailedAttempt(CloudFileActionQueue cfaq);
        /// <summary>
        /// Finds one queued job for a file path on a logical platter and an action type.
        /// </summary>
        CloudFileActionQueue GetJobByFileAndActionType(long diskGroupNum, long logicalPlatterNum, string filePath, CloudFileActionType actionType);
        void RemoveReplicatedFileDownloadJob(FileDownloadRequest fdr);
        /// <summary>
        /// Lets a caller check whether a download request is the last one in its job before
        /// removing it with RemoveReplicatedFileDownloadJob.
        /// </summary>
        bool IsFileDownloadLastInJob(FileDownloadRequest fdr);
        LocalCloudCache GetLocalCache(long lclCloudCacheNum);
        LocalCloudCache GetLocalCacheForDiskGroup(long diskGroupNum);
        DiskGroupXCloudCacheList GetAllDiskGroupXCloudCaches();
        LocalCloudCacheList GetAllLocalCloudCaches();
        FileCacheStatusList GetFileCacheStatus(long lclcloudcachenum);
        /// <summary>
        /// Same cache as GetFileCacheStatus, but the list comes back ordered.
        /// </summary>
        FileCacheStatusList GetFileCacheStatusOrdered(long lclcloudcachenum);
        /// <summary>
        /// reduceSize is subtracted from the cache's recorded space used, while
        /// ZeroLocalCloudCacheSpaceUsed below also takes the current size.
        /// </summary>
        void DecreaseLocalCloudCacheSpaceUsed(long reduceSize, long lclCloudCacheNum);
        long RemoveFileCacheCloudStatus(FileCacheStatus item);
        /// <summary>
        /// offsetBytes and fileSizeBytes are stored in bytes, and each record is tied to one local
        /// cache, disk group, logical platter and path.
        /// </summary>
        void InsertFileCacheRecord(long lclCloudCacheNum, long diskGroupNum, long logicalPlatterNum, string filePath, long fileSizeBytes, long offsetBytes);
        FileCacheStatus GetFileCacheRecord(long diskGroupNum, long logicalPlatterNum, string filePath);
        /// <summary>
        /// The two overloads update the last-accessed time either from the explicit key fields or
        /// from a loaded cache record.
        /// </summary>
        void UpdateFileCacheLastAccessed(long localCloudCacheNum, long diskGroupNum, long logicalPlatterNum, string filePath);
        void UpdateFileCacheLastAccessed(FileCacheStatus cacheRecord);
        long GetCloudFileActionQueueCount();
        void UpdateCloudServerHeartbeat(CloudServer server);
        long GetCloudFileActionQueueCountByServer(long cloudServerNum);
        long GetCloudFileActionQueueUploadCountByServer(long cloudServerNum);
        long GetCloudFileActionQueuePurgeCountByServer(long cloudServerNum);
        long GetFileDownloadRequestCountByServer(long cloudServerNum);
        long GetFileCacheStatusCount(long localCloudCacheNum);
        void ZeroLocalCloudCacheSpaceUsed(long localCloudCacheNum, long currentSize);
        /// <summary>
        /// These four job queries pair each job with a string. They filter by action type and,
        /// optionally, by disk group and a time-queued start and end.
        /// </summary>
        IEnumerable<Tuple<CloudFileActionQueue, string>> GetJobsByTypeDiskGroupAndTimeQueued(CloudFileActionType type, long diskGroupNum, DateTime timeQueuedRangeStart, DateTime timeQueuedRangeEnd);
        IEnumerable<Tuple<CloudFileActionQueue, string>> GetJobsByTypeAndTimeQueued(CloudFileActionType type, DateTime timeQueuedRangeStart, DateTime timeQueuedRangeEnd);
        IEnumerable<Tuple<CloudFileActionQueue, string>> GetJobsByTypeAndDiskGroup(CloudFileActionType type, long diskGroupNum);
        IEnumerable<Tuple<CloudFileActionQueue, string>> GetJobsByType(CloudFileActionType type);
        IEnumerable<Diskgroup> GetDiskGroupsWithJobType(CloudFileActionType type);
        /// <summary>
        /// Returns the database's clock, so it can be compared with timestamps stored in the
        /// database without relying on the local machine's time.
        /// </summary>
        System.DateTime GetDatabaseTime();
    }
}
