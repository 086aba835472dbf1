/*
 * Default access to one physical platter of a volume, used for platters reached through an
 * ordinary file path; virtual members let subclasses change mount path, path building, existence
 * checks, commits and deletes. Paths are built by joining MountPath with a file's relative path.
 * Existence checks, copies and removals go to the file-access implementation from the session
 * factory. Disk group, volume and platter numbers all come from the PhysicalPlatter object, which
 * DGVolumeAccess updates in place when it reloads volume data.
 */
using Meldanix.ObjectStorage.Data;
using Meldanix.PlatterManagement.Core.StorageImpl.DDS;
using Meldanix.PlatterManagement.Core.StorageImpl.UNC;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.PlatterManagement.Dependencies;
using Meldanix.PlatterManagement.Core.StorageImpl.ObjectStorage;
using System;
using Meldanix.PlatterManagement.Core.Utility;

namespace Meldanix.PlatterManagement.Core.PlatterAccess
{
    internal class DGPlatterAccess : IDGPlatterAccess
    {
        protected PhysicalPlatter _platter;
        protected IDGVolumeAccess _volume;
        /// <summary>
        /// Cached on the first lookup; later calls return it even if MountPath has changed since.
        /// </summary>
        private string _serverName;

        internal DGPlatterAccess(PhysicalPlatter platter, IDGVolumeAccess volume)
        {
            _platter = platter;
            _volume = volume;
        }

        public long DiskgroupNum { get { return _platter.DiskgroupId; } }
        public long VolumeNum { get { return _platter.LogicalPlatterId; } }
        public long PlatterNum { get { return _platter.ID; } }

        public PhysicalPlatter Platter { get { return _platter; } }

        public bool IsEncrypted()
        {
            return _volume.DiskGroup.IsEncrypted();
        }

        public virtual bool CanUseDDS { get { return false; } }

        public Diskgroup DiskGroup { get { return _volume.DiskGroup; } }

        public virtual String MountPath { get { return _platter.LastUsedDrive; } }

        public DGVolumeID GetVolumeID()
        {
            return new DGVolumeID(DiskgroupNum, VolumeNum);
        }

        public DGPlatterID GetPlatterID()
        {
            return new DGPlatterID(DiskgroupNum, VolumeNum, PlatterNum);
        }

        public virtual void OnMountedStatusChanged(IPMSessionContext context, bool mounted) { }

        public virtual string GetFileServerName()
        {
            // Only platters that are created and not deleted have a server name. Others get an
            // empty string, which is not cached. Double-checked locking keeps the path parse to
            // one thread.
            if (_platter.PlatterCreated && !_platter.PlatterDeleted)
            {
                if (_serverName == null)
                {
                    lock (this)
                    {
                        if (_serverName == null)
                        {
                            _serverName = Paths.GetFileServerNameFromPath(MountPath);
                        }
                    }
                }

                return _serverName;
            }

            return "";
        }

        public virtual MountInfo MountPlatter(IPMSessionContext pmContext)
        {
            // The platter counts as mounted when the ID file at MountPath lists it; otherwise null
            // is returned.
            if (pmContext.Factory.GetIDFileAccess().FindInIdFile(Platter, MountPath))
            {
                return new MountInfo(_platter.GetDGPlatterID(), MountPath);
            }
            
            return null;
        }

        public virtual AccessPath FormatPath(IPMSessionContext pmContext, MountInfo mountInfo,
            DGFileInfo fileInfo)
        {
            // mountInfo is not used here; the result is MountPath joined with the file's relative
            // path.
            return new UNCAccessPath(this, Paths.Combine(MountPath, fileInfo.FilePath), fileInfo);
        }

        public virtual bool Exists(IPMSessionContext context, AccessPath filePath, bool cachedAllowed = true)
        {
            return context.Factory.GetFileAccessImpl().Exists(context.Logger, (string)filePath, null, true);
        }

        public virtual bool Exists(IPMSessionContext context, DGFileInfo fileInfo,
            ref MountInfo mountInfo, out AccessPath filePath,
            bool cachedAllowed = true)
        {
            // A DgPathAliasException from FormatPath counts as not found and leaves filePath null;
            // any other exception propagates. When the file is simply absent, filePath still holds
            // the formatted path.
            try
            {
                filePath = FormatPath(context, mountInfo, fileInfo);
                if ((filePath != null) && Exists(context, filePath, cachedAllowed))
                {
                    return true;
                }
            }
            catch (DgPathAliasException)
            {
                filePath = null;
            }

            return false;
        }

        public virtual bool CommitFile(IPMSessionContext context, PageCommitInfo pageInfo,
            string sourceFilepath, string destFilepath,
            bool bForceOverwrite, out bool bWritten)
        {
            bWritten = false;
            IFileAccessImpl fileAccess = context.Factory.GetFileAccessImpl();
            // An existing destination is not an error: without bForceOverwrite the call returns
            // true with bWritten false, so callers can tell a skipped copy from a written one.
            if (fileAccess.Exists(context.Logger, destFilepath, null, false))
            {
                if (!bForceOverwrite)
                {
                    // just return, the existing file is the one we want
                    context.Logger.SetData(destFilepath, _platter.DiskgroupId, _platter.LogicalPlatterId, 0);
                    context.Logger.LogMessage("CommitFile warning: File already exists, skipping.");
                    bWritten = false;
                    return true;
                }
                else
                {
                    context.Logger.SetData(destFilepath, _platter.DiskgroupId, _platter.LogicalPlatterId, 0);
                    context.Logger.LogMessage("CommitFile warning: File already exists, overwriting.");
                }
            }

            bool bret = fileAccess.CopyFile(context, sourceFilepath, destFilepath, bForceOverwrite);
            if (bret)
            {
                bWritten = true;
                // After a successful copy, the file mode is changed only on non-WORM platters in
                // disk groups whose UncommittedPlatterSpace is nonzero.
                if (!_platter.IsWorm && (DiskGroup.UncommittedPlatterSpace != 0))
                {
                    fileAccess.ChangeFileMode(context.Logger, destFilepath, true, false);
                }
            }

            return bret;
        }

        public virtual bool DeleteDocFile(IPMSessionContext context,
            ResolvedDGFileInfo resolvedFileInfo, bool bSecure)
        {
            bool bret;
            // Files on replication destinations are not removed here. A purge action is queued,
            // preceded by a scrub action when bSecure is set, and the delete counts as successful.
            if (_platter.IsReplicationDest)
            {
                var crdb = context.Factory.GetCloudReplicationDataAccess();
                if (bSecure)
                {
                    crdb.InsertScrubAction(resolvedFileInfo.GetPhysicalFileID(), 0, -1, 1);
                }

                crdb.InsertPurgeAction(resolvedFileInfo.GetPhysicalFileID(), 1);

                bret = true;
            }
            else
            {
                // bSecure is passed for both of RemoveFile's flags.
                bret = context.Factory.GetFileAccessImpl().RemoveFile(context, resolvedFileInfo.UniquePath, bSecure, bSecure);
            }

            // A deletion is recorded only when removal succeeded, the file is DDS or UNC, it is a
            // full file and delete logging is on. A failure to record is logged and does not
            // change the result.
            if (bret && (resolvedFileInfo.IsDDS || (!resolvedFileInfo.IsNonUNC)))
            {
                if (resolvedFileInfo.IsFullFile &&
                    context.Factory.GetSystemProperties().PlatMgmtLogDeletes)
                {
                    try
                    {
                        context.Factory.GetDiskgroupDataAccess().RecordDeletedFile(resolvedFileInfo.UniquePath,
                            _platter, context.User.ID, context.GetDataSourceTime());
                    }
                    catch (Exception e)
                    {
                        context.Logger.LogError(e);
                    }
                }
            }

            return bret;
        }

        /// <summary>
        /// The base class keeps no auxiliary records, so there is nothing to delete.
        /// </summary>
        public virtual void DeleteAuxRecords(IPMSessionContext context, DGFileInfo dgFileInfo) { }

        public virtual ObjectData GetFileInfo(IPMSessionContext context, Meldanix.PlatterManagement.DataObjects.FileObject2 file)
        {
            // The base class has no file info to return and always throws.
            throw new NotImplementedException(GetType().Name + " does not implement GetFileInfo");
        }          

    }
}
