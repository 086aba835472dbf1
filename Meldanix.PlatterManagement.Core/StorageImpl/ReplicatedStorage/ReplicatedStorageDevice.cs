/*
 * Handles files whose copies live on replication servers: it queues uploads, checks whether a file
 * exists and brings a file into a local cache for reading. Each file is identified by disk group,
 * logical and physical platter and relative path. FindCloudServer maps that copy to a configured
 * cloud server. A server of type ReplicationFake switches every operation to plain file copies
 * under the server's URL, used as a directory. Otherwise uploads, scrubs and purges become rows
 * through the replication data access, and existence checks and downloads go first to local cache
 * records, then to downloader services through ServiceRequester.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.Threading;
using Meldanix;
using Meldanix.Logging;
using Meldanix.PlatterManagement;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;

using Meldanix.PlatterManagement.Core.PlatterAccess;
using Meldanix.PlatterManagement.Core.Utility;

namespace Meldanix.PlatterManagement.Core.StorageImpl.ReplicatedStorage
{
    internal class ReplicatedStorageDevice : IPMReplicatedStorageDevice
    {
        /// <summary>
        /// Read once in the constructor; all later server and copy lookups use these fields.
        /// </summary>
        private CloudServerList _serversSettings;
        private DGCopyXCloudServerList _dgCopyXReplServers;
        private DGReplicationCopyList _replCopiesSettings;

        /// <summary>
        /// One requester per device keeps its downloader ordering and failure history across calls.
        /// </summary>
        private ServiceRequester _serviceRequester = new ServiceRequester();

        internal ReplicatedStorageDevice(IPMSessionContext context)
        {
            ICloudServerDataAccess db = context.Factory.GetCloudServerDataAccess();
            _serversSettings = db.GetAllCloudServers();
            _dgCopyXReplServers = db.GetAllDGCopyXCloudServers();
            _replCopiesSettings = db.GetAllDGReplicationCopies();
        }

        public bool IsSourcePlatter(PhysicalPlatter platter)
        {
            return _replCopiesSettings.IsReplicationSource(platter.DiskgroupId, platter.ID);
        }

        public void TestAndQueueForReplication(IPMSessionContext context, IFileAccessImpl fileAccessImpl, PhysicalPlatter platter, string idpFilepath, string sourceFullPath, long fileSize)
        {
            // Each destination platter of the source platter gets its own upload; a platter with
            // no destinations queues nothing.
            var destPlatterNums = _replCopiesSettings.GetReplDestPlatterNums(platter.DiskgroupId, platter.ID);
            foreach (long destPlatter in destPlatterNums)
            {
                // The target ID keeps the source's disk group, logical platter and relative path
                // and changes only the physical platter number.
                DGPhysicalFileID targetFileID = new DGPhysicalFileID(platter.DiskgroupId, platter.LogicalPlatterId, destPlatter, idpFilepath);
                QueueForReplication(context, fileAccessImpl, targetFileID, sourceFullPath, fileSize);
            }
        }

        public bool QueueForReplication(IPMSessionContext context, IFileAccessImpl fileAccessImpl, DGPhysicalFileID fileID, string sourceFullPath, long fileSize)
        {
            if (!UseFakeReplication(fileID.GetCopyID()))
            {
                // A size of zero is taken as unknown, so the size is read from the source file
                // before the upload row is written.
                if (fileSize == 0)
                {
                    fileSize = fileAccessImpl.GetFileSize(context.Logger, sourceFullPath);
                }
                context.Factory.GetCloudReplicationDataAccess().InsertUploadAction(fileID, fileSize, 1);
                return true;
            }
            else
            {
                string fakeFullPath = GetFakeReplPathForFile(fileID);
                Directory.CreateDirectory(Path.GetDirectoryName(fakeFullPath));
                // File.Copy with overwrite fails on a read-only destination, so the flag is
                // cleared first and set again after the copy.
                if (File.Exists(fakeFullPath))
                {
                    File.SetAttributes(fakeFullPath, File.GetAttributes(fakeFullPath) & ~FileAttributes.ReadOnly);
                }
                File.Copy(sourceFullPath, fakeFullPath, true);
                File.SetAttributes(fakeFullPath, File.GetAttributes(fakeFullPath) | FileAttributes.ReadOnly);
                return true;
            }
        }

        public bool Exists(IPMSessionContext context, IFileAccessImpl fileAccessImpl, DGPhysicalFileID fileID)
        {
            TraceLogWriter.Write("ReplicatedStorageDevice.Exists for {0}", fileID.ToLogString());

            // A non-null path means both the cache record and the file were found; the file is
            // checked again before answering.
            string localCachePath = LocateFileInCache(context, fileAccessImpl, fileID);
            if (localCachePath != null)
            {
                bool flag = fileAccessImpl.Exists(context.Logger, localCachePath);
                TraceLogWriter.Write("{0} exists in cache: {1}", fileID.ToLogString(), flag);
                return flag;
            }
            else
            {
                if (!UseFakeReplication(fileID.GetCopyID()))
                {
                    // Starts false and is only overwritten when a downloader returns stat data; if
                    // no downloader answers, the method returns false.
                    StatResult statResult = new StatResult() { Exists = false };
                    if (!_serviceRequester.GetStat(context, fileID, ref statResult))
                    {
                        return false;
                    }
                    TraceLogWriter.Write("{0} exists in storage: {1}", fileID.ToLogString(), statResult.Exists);
                    return statResult.Exists;
                }
                else
                {
                    // Fake copies are checked directly at their directory path.
                    return File.Exists(GetFakeReplPathForFile(fileID));
                }
            }
        }

        public string DownloadFileToCache(IPMSessionContext context, IFileAccessImpl fileAccessImpl, Url url)
        {
            DGPhysicalFileID dgfile = url.GetPhysicalFileID();
            TraceLogWriter.Write("ReplicatedStorageDevice.DownloadFileToCache for {0}", dgfile.ToLogString());

            // Already-cached files are returned as they are, with no download and no change to
            // their last-access time.
            string localCachePath = LocateFileInCache(context, fileAccessImpl, dgfile);
            if (localCachePath == null)
            {
                if (!UseFakeReplication(dgfile.GetCopyID()))
                {
                    TraceLogWriter.Write("Requesting download of {0}", dgfile.ToLogString());
                    if (_serviceRequester.DownloadFile(context, dgfile))
                    {
                        // The downloader has reported completion, but this lookup polls for up to
                        // 12 seconds in case the cached file is not yet visible. Without a cache
                        // record it still returns null, and the method throws.
                        localCachePath = LocateFileInCache(context, fileAccessImpl, dgfile, false, true);
                        if (localCachePath == null)
                        {
                            throw new PlatterManagementException(String.Format("Unable to access file in cache: {0}", dgfile.ToLogString()));
                        }
                    }
                    else
                    {
                        throw new PlatterManagementException(String.Format("Unable to download file: {0}", dgfile.ToLogString()));
                    }
                }
                else
                {
                    string fakePath = GetFakeReplPathForFile(dgfile);
                    IReplicationDataAccess replication = context.Factory.GetCloudReplicationDataAccess();
                    // Fake copies are placed in the disk group's own local cache and recorded
                    // there, so later LocateFileInCache calls find them like downloaded files.
                    LocalCloudCache cache = replication.GetLocalCacheForDiskGroup(dgfile.DiskGroupNum);
                    if (cache == null)
                    {
                        throw new PlatterManagementException(String.Format("Cache not found for disk group {0}", dgfile.DiskGroupNum));
                    }
                    localCachePath = BuildCachedFilePath(cache.LocalCloudCachePath, dgfile.DiskGroupNum, dgfile.FilePath);
                    Directory.CreateDirectory(Path.GetDirectoryName(localCachePath));
                    if (File.Exists(localCachePath))
                    {
                        File.SetAttributes(localCachePath, File.GetAttributes(localCachePath) & ~FileAttributes.ReadOnly);
                    }
                    File.Copy(fakePath, localCachePath, true);
                    File.SetAttributes(localCachePath, File.GetAttributes(localCachePath) | FileAttributes.ReadOnly);
                    FileInfo fileInfo = new FileInfo(localCachePath);
                    // The record stores the copied file's length as read from the file system.
                    replication.InsertFileCacheRecord(cache.LocalCloudCacheNum, dgfile.DiskGroupNum, dgfile.LogicalPlatterNum, dgfile.FilePath, fileInfo.Length, 0);
                }
            }
            else
            {
                TraceLogWriter.Write("{0} available in cache.", dgfile.ToLogString());
            }
            return localCachePath;
        }

        /// <summary>
        /// Queues a scrub of a byte range of one file copy as a replication data row; always
        /// returns true.
        /// </summary>
        private bool QueueForScrubbing(IPMSessionContext context, DGPhysicalFileID fileID, long offset, long fileSize)
        {
            if (!UseFakeReplication(fileID.GetCopyID()))
            {
                IReplicationDataAccess db = context.Factory.GetCloudReplicationDataAccess();
                db.InsertScrubAction(fileID, offset, fileSize, 1);
            }
            else
            {
                string fakePath = GetFakeReplPathForFile(fileID);
                File.SetAttributes(fakePath, File.GetAttributes(fakePath) & ~FileAttributes.ReadOnly);
                File.SetAttributes(fakePath, File.GetAttributes(fakePath) | FileAttributes.ReadOnly);
            }
            return true;
        }

        /// <summary>
        /// Queues a purge of a file copy and drops pending upload actions for it; a fake copy is
        /// instead made writable and deleted. Always returns true.
        /// </summary>
        private bool QueueForRemoval(IPMSessionContext context, DGPhysicalFileID fileID)
        {
            if (!UseFakeReplication(fileID.GetCopyID()))
            {
                IReplicationDataAccess db = context.Factory.GetCloudReplicationDataAccess();
                db.InsertPurgeAction(fileID, 1);
                db.RemovePendingUploadActions(fileID);
            }
            else
            {
                string fakePath = GetFakeReplPathForFile(fileID);
                File.SetAttributes(fakePath, File.GetAttributes(fakePath) & ~FileAttributes.ReadOnly);
                File.Delete(fakePath);
            }
            return true;
        }

        /// <summary>
        /// Finds a file's local cached copy from its cache record, returning null when there is no
        /// record or the file is absent. A record that names a cache not found in the database
        /// throws. updateCachedFileUsage refreshes the record's last-access time. expectFileExists
        /// polls 24 times at 500 ms, up to about 12 seconds, before giving up.
        /// </summary>
        private string LocateFileInCache(IPMSessionContext context, IFileAccessImpl fileAccessImpl, DGFileID dgfile, bool updateCachedFileUsage = false, bool expectFileExists = false)
        {
            IReplicationDataAccess replication = context.Factory.GetCloudReplicationDataAccess();
            var cacheStatus = replication.GetFileCacheRecord(dgfile.DiskGroupNum, dgfile.LogicalPlatterNum, dgfile.FilePath);
            if (cacheStatus != null)
            {
                if (updateCachedFileUsage)
                {
                    replication.UpdateFileCacheLastAccessed(cacheStatus);
                }
                LocalCloudCache cache = replication.GetLocalCache(cacheStatus.LocalCloudCacheNum);
                if (cache != null)
                {
                    string fullPath = BuildCachedFilePath(cache.LocalCloudCachePath, dgfile.DiskGroupNum, dgfile.FilePath);
                    if (fileAccessImpl.Exists(context.Logger, fullPath))
                    {
                        return fullPath;
                    }
                    if (expectFileExists)
                    {
                        for (int retry = 0; retry < 24; retry++)    // retry for 12sec
                        {
                            Thread.Sleep(500);
                            if (fileAccessImpl.Exists(context.Logger, fullPath))
                            {
                                return fullPath;
                            }
                        }
                    }
                }
                else
                {
                    throw new PlatterManagementException(String.Format("File {0} is in unknown cache {1}", dgfile.ToLogString(), cacheStatus.LocalCloudCacheNum));
                }
            }
            return null;
        }

        /// <summary>
        /// The cached layout is the cache root, then a DG folder such as DG3 for disk group 3, then
        /// the file's relative path.
        /// </summary>
        private string BuildCachedFilePath(string cachePath, long diskGroupNum, string idpFilePath)
        {
            return Paths.Combine(cachePath, String.Format("DG{0}", diskGroupNum), idpFilePath);
        }

        /// <summary>
        /// False when no server is found for the copy, so such copies take the normal replication
        /// path.
        /// </summary>
        private bool UseFakeReplication(DGCopyID dgcopy)
        {
            CloudServer targetServer = FindCloudServer(dgcopy);
            return targetServer != null && targetServer.ServerType == StorageSystem.ReplicationFake;
        }

        private string GetFakeReplPathForFile(DGPhysicalFileID fileID)
        {
            CloudServer targetServer = FindCloudServer(fileID.GetCopyID());
            // Only a non-empty URL that does not start with http: is treated as a directory for
            // fake copies; otherwise null is returned.
            if (targetServer == null || targetServer.CloudServerUrl.IsNullOrEmpty() || targetServer.CloudServerUrl.StartsWith("http:"))
            {
                return null;
            }
            return Paths.Combine(targetServer.CloudServerUrl, String.Format("DG{0}", fileID.DiskGroupNum), fileID.FilePath);
        }

        /// <summary>
        /// Two-step lookup: the copy maps to a cross-reference, then its server number maps to
        /// server settings. Returns null when the copy has no cross-reference.
        /// </summary>
        private CloudServer FindCloudServer(DGCopyID dgcopy)
        {
            DGCopyXCloudServer xref = _dgCopyXReplServers.FindByDGCopy(dgcopy);
            if (xref != null)
            {
                return _serversSettings.FindByServerNum(xref.CloudServerNum);
            }
            return null;
        }

        /// <summary>
        /// Filled by ServiceRequester.GetStat from a downloader's stat reply.
        /// </summary>
        internal struct StatResult
        {
            internal bool Exists;
            internal long FileSize;
        }
    }
}
