/*
 * Mounts platters of a disk group volume and finds which physical copy holds a given file. File
 * lookups first try copies already recorded in the shared mount cache, in the volume's search
 * order, and only then mount copies in that order. A copy where the file is not found is removed
 * from the cache and reported unmounted, and a successful mount of a cachable platter is added to
 * the cache. Mount loops snapshot the volume data state and repeat a failed pass after a reload
 * done by another caller or by themselves, stopping when neither happens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.PlatterManagement.Core.PlatterAccess;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.PlatterManagement.Dependencies;
using Meldanix.Logging;
using Meldanix.Core;

namespace Meldanix.PlatterManagement.Core
{
    internal class Mounting : IPMMounting
    {
        private IPMSessionContext _context;

        internal Mounting(IPMSessionContext context)
        {
            _context = context;
        }

        /// <summary>Handles calls to mount platters. Platters must be specifically unmounted.
        /// Throws PlatterException if mount fails or platter information is invalid.</summary>
        /// <param name="platter">Dao object</param>
        /// <param name="fileAccess">Custom platter file access methods</param>
        /// <param name="aliases">Diskgroup name aliases to be added to file path.</param>
        /// <returns>Mounted path.</returns>
        public string MountPlatter(DataObjects.PhysicalPlatter platter, IFileAccessImpl fileAccess, DiskgroupAliasList aliases)
        {
            // An uncreated or deleted platter is rejected before any access object is fetched. It
            // is logged as critical and thrown, so no path is ever returned for it.
            if (!platter.PlatterCreated || platter.PlatterDeleted)
            {
                _context.Logger.LogDatabaseCriticalPlatter(platter.GetDGPlatterID());                
                throw new PlatterException("Attempted to mounted uncreated or deleted platter " + platter.DiskgroupId.ToString() + ":" +
                    platter.LogicalPlatterId.ToString() + ":" + platter.ID.ToString(), platter.GetDGPlatterID());
            }
            IDGPlatterAccess platterAccess = _context.Factory.GetAccessProvider().GetPlatterAccess(platter.GetDGPlatterID());
            MountInfo mountInfo = platterAccess.MountPlatter(_context);

            // A null MountInfo means the mount could not be verified, and it is turned into an
            // exception rather than returned.
            if (mountInfo == null)
            {
                _context.Logger.LogDatabaseCriticalPlatter(platter.GetDGPlatterID());
                throw new PlatterException(string.Format("Failed to verify id file for platter (2) {0}:{1}:{2} at: '{3}'",
                    platter.DiskgroupId, platter.LogicalPlatterId, platter.ID, PMLogging.ObfuscatePath(platterAccess.MountPath)), platter.GetDGPlatterID());
            }
            return mountInfo.MountPath;
        }

        public IMountedPlatterAccess MountSpecificPlatter(DGPlatterID platter, bool allowDeletedMount = false)
        {
            // The volume is found by disk group and logical platter; only the physical number then
            // selects the copy inside it.
            var valueAccess = _context.Factory.GetAccessProvider().GetVolumeAccess(platter.DiskGroupNum, platter.LogicalPlatterNum);
            // Returns null for a deleted or uncreated platter unless allowDeletedMount is set, or
            // when every retry after a reload fails.
            return TryMountPlatterWithReload(valueAccess, platter.PhysicalPlatterNum, allowDeletedMount);
        }

        public IMountedPlatterAccess MountSpecificPlatter(IDGVolumeAccess volumeAccess, DGPlatterID platter, bool allowDeletedMount = false)
        {
            return TryMountPlatterWithReload(volumeAccess, platter.PhysicalPlatterNum, allowDeletedMount);
        }

        public IMountedPlatterAccess MountAnyPlatterForFile(DGFileInfo fileInfo)
        {
            var volumeAccess = _context.Factory.GetAccessProvider().GetVolumeAccess(fileInfo.DiskGroupNum, fileInfo.LogicalPlatterNum);
            // Skips the mount-cache phase that MountFileOnVolume uses and mounts copies in search
            // order directly.
            MountResults results = FindMountablePlatterForFile(volumeAccess, fileInfo);
            if (results == null)
            {
                return null;
            }
            // Reuses the MountInfo from the successful mount, so paths are formatted against the
            // mount just made.
            return new MountedPlatterAccess(volumeAccess.GetPlatterAccess(results.PhysicalPlatterNum), results.MountInfo);
        }

        public MountResults MountFileOnVolume(DGFileInfo file)
        {
            var volumeAccess = _context.Factory.GetAccessProvider().GetVolumeAccess(file.DiskGroupNum, file.LogicalPlatterNum);

            MountResults results = null;
            try
            {
                // Errors from the cache phase are logged and swallowed, so a failing cached entry
                // never stops the full mounting search.
                results = FindCachedMountedPlatterForFile(volumeAccess, file);
            }
            catch (Exception ex)
            {
                // Zero is passed as the physical platter number because no single copy is known at
                // this point.
                _context.Logger.SetData(file.FilePath, file.DiskGroupNum, file.LogicalPlatterNum, 0);
                _context.Logger.LogError(ex.Message);
                _context.Logger.LogError("MountPlatterForFile - TryCachedMountedPlatterForFile Exception. Proceeding with full mounting algorithm.");
                _context.Logger.LogError(ex);
            }

            if (results == null)
            {
                results = FindMountablePlatterForFile(volumeAccess, file);
            }

            if (results == null)
            {
                // Reached only when neither phase found the file on any copy after all reloads.
                // Unlike MountAnyPlatterForFile, this throws instead of returning null.
                throw new PlatterManagementException(string.Format ("Document file not found on disk group volume {0}", file.FileID.ToLogString()));
            }

            return results;
        }

        public ResolvedDGFileInfo MountFileOnSpecificPlatter(DGFileInfo file, long physicalplatternum, out bool platterMounted, bool cachedAllowed = true)
        {
            platterMounted = false;
            var volumeAccess = _context.Factory.GetAccessProvider().GetVolumeAccess(file.DiskGroupNum, file.LogicalPlatterNum);
            // If no copy in the search order has this number, platterAccess is null, and null is
            // returned.
            var platterAccess = volumeAccess.PlatterAccessInSearchOrder.FirstOrDefault(x => x.PlatterNum == physicalplatternum);
            if (platterAccess == null)
            {
                // Platter numbers outside the search order are never mounted.
                return null;
            }

            MountResults results = null;
            try
            {
                var mountedPlatters = _context.Factory.GetPlatterManagementDataCache().MountCache.GetMountedPlatters(volumeAccess.GetVolumeID());
                // The out flag becomes true only if this copy is in the mount cache; cachedAllowed
                // is passed through to the existence check.
                results = TryCachedMountedPlatterForFile(platterAccess, file, mountedPlatters, out platterMounted, cachedAllowed);
            }
            catch (Exception ex)
            {
                _context.Logger.SetData(file.FilePath, file.DiskGroupNum, file.LogicalPlatterNum, 0);
                _context.Logger.LogError(ex.Message);
                _context.Logger.LogError("MountSpecificPlatterForFile - TryCachedMountedPlatterForFile Exception. Proceeding with full mounting algorithm.");
                _context.Logger.LogError(ex);
            }

            if (results == null)
            {
                // This attempt overwrites platterMounted, so the flag reflects only the last
                // attempt that ran.
                results = TryMountPlatterForFile(platterAccess, file, out platterMounted, cachedAllowed);
            }

            if (results != null)
            {
                platterMounted = true;

                // A result without a path is treated as a platter error rather than as a missing
                // file.
                if (results.MountPath == null)
                {
                    throw new PlatterException("Result MountPath is null", platterAccess.GetPlatterID());
                }

                return new ResolvedDGFileInfo(file, results.MountPath, physicalplatternum);
            }

            return null;
        }

        private MountResults FindCachedMountedPlatterForFile(IDGVolumeAccess volumeAccess, DGFileInfo file)
        {
            var mountedPlatters = _context.Factory.GetPlatterManagementDataCache().MountCache.GetMountedPlatters(volumeAccess.GetVolumeID());
            // The search order sets priority among cached copies only. Example: with order [2, 1]
            // and only copy 1 cached, copy 1 is returned without mounting copy 2.
            foreach (var platterAccess in volumeAccess.PlatterAccessInSearchOrder)
            {
                bool platterMounted;
                var results = TryCachedMountedPlatterForFile(platterAccess, file, mountedPlatters, out platterMounted);
                if (results != null)
                {
                    return results;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the platter with the file by first checking physical platters that are mounted via the Mount Cache.
        /// Then proceeds to search through the volume's physical platters in the search order for it.
        /// Returns null if not found.
        /// </summary>
        /// <param name="file">The file to find in search order. The DiskGroupNum and LogicialPlatterNum must be populated.</param>
        /// <returns>The results containing the right mount location.</returns>
        private MountResults TryCachedMountedPlatterForFile(IDGPlatterAccess access, DGFileInfo file, List<MountInfo> cached, out bool platterMounted, bool cachedAllowed = true)
        {
            // Matches on the physical number alone, because the cached list already belongs to
            // this volume.
            var mountedPlatter = cached.FirstOrDefault(x => x.PlatterID.PhysicalPlatterNum == access.PlatterNum);
            if (mountedPlatter != null)
            {
                platterMounted = true;
                var path = TryFindFile(access, ref mountedPlatter, file, cachedAllowed);
                if (path != null)
                {
                    return new MountResults(mountedPlatter, path);
                }
                else
                {
                    // A cached copy that no longer shows the file is dropped from the cache and
                    // marked unmounted, so the mounting phase or a later lookup mounts it again.
                    _context.Factory.GetPlatterManagementDataCache().MountCache.UnmountPlatter(mountedPlatter.PlatterID);
                    access.OnMountedStatusChanged(_context, false);
                }
            }
            else
            {
                platterMounted = false;
            }

            return null;
        }

        private MountResults FindMountablePlatterForFile(IDGVolumeAccess volumeAccess, DGFileInfo file)
        {

            bool reloadAndRetry;
            do
            {
                reloadAndRetry = false;

                // The snapshot is taken before the pass, so a reload by anyone during the pass is
                // detected.
                long lastReadVersion = volumeAccess.GetLastVolumeDataState();

                foreach (var platterAccess in volumeAccess.PlatterAccessInSearchOrder)
                {
                    bool nothing;
                    // TryMount returns the correct MountInfo as a file is available.
                    var results = TryMountPlatterForFile(platterAccess, file, out nothing);
                    if (results != null)
                    {
                        return results;
                    }
                    // Once the volume data changes, the rest of this pass is abandoned and the
                    // loop restarts from the first copy with the reloaded data.
                    if (volumeAccess.WasVolumeDataReloaded(lastReadVersion))
                    {
                        // break out of inner foreach
                        break;
                    }
                }

                // the volume data might have similar been reloaded to the above code
                if (volumeAccess.WasVolumeDataReloaded(lastReadVersion))
                {
                    reloadAndRetry = true;
                }
                // check to see if we haven't reloaded and we can reload
                else if (volumeAccess.ReloadVolumeData(_context, lastReadVersion, false))
                {
                    reloadAndRetry = true;
                }

                // retry if there was an external reload or this reload
            } while (reloadAndRetry);

            return null;
        }

        /// <summary>
        /// Mounts the highest priority physical platter out of the platters to search in the volume's search order that have the file.
        /// Returns null if cannot be mounted.
        /// </summary>
        /// <param name="file">The file to find in search order. The DiskGroupNum and LogicialPlatterNum must be populated.</param>
        /// <returns>The results containing the right mount location.</returns>
        private MountResults TryMountPlatterForFile(IDGPlatterAccess access, DGFileInfo file, out bool platterMounted, bool cachedAllowed = true)
        {
            platterMounted = false;
            // the first check on this platter state assume into at least which it should be searched and it can be verified to be used.
            if (!access.Platter.PlatterCreated || access.Platter.PlatterDeleted)
            {
                // Uncreated or deleted copies are skipped without logging and without touching the
                // mount cache.
                return null;
            }

            var mountInfo = TryMountPlatter(access);
            if (mountInfo == null)
            {
                // A failed mount also clears any cache entry left for this copy, so later cached
                // lookups do not trust it.
                _context.Factory.GetPlatterManagementDataCache().MountCache.UnmountPlatter(access.GetPlatterID());
                access.OnMountedStatusChanged(_context, false);
                return null;
            }
            platterMounted = true;
            // The existence check may replace mountInfo through ref; the replaced value is what
            // gets cached and returned.
            var path = TryFindFile(access, ref mountInfo, file, cachedAllowed);
            if (path == null)
            {
                _context.Factory.GetPlatterManagementDataCache().MountCache.UnmountPlatter(access.GetPlatterID());
                access.OnMountedStatusChanged(_context, false);
                return null;
            }

            // Mounts that are not cachable are still returned, but they are not recorded, so the
            // next lookup mounts them again.
            if (IsMountCachable(access.Platter, access.DiskGroup))
            {
                _context.Factory.GetPlatterManagementDataCache().MountCache.SetMountedPlatter(mountInfo);
                access.OnMountedStatusChanged(_context, true);
            }

            return new MountResults(mountInfo, path);
        }

        private MountInfo TryMountPlatter(IDGPlatterAccess access)
        {
            MountInfo mountInfo = access.MountPlatter(_context);

            if (mountInfo == null)
            {
                // Attaches the mount path and the full platter identity to the log entry for the
                // failed mount.
                _context.Logger.SetData(access.MountPath, access.DiskgroupNum, access.VolumeNum, access.PlatterNum);
                _context.Logger.LogMessage("TryMountPlatter - could not mount platter {0}", access.Platter.GetDGPlatterID().ToLogString());
            }
            return mountInfo;
        }

        private MountedPlatterAccess TryMountPlatterWithReload(IDGVolumeAccess volumeAccess, long platterNum, bool allowDeletedMount = false)
        {
            bool reloadAndRetry;
            do
            {
                reloadAndRetry = false;

                long lastReadVersion = volumeAccess.GetLastVolumeDataState();

                IDGPlatterAccess platterAccess = volumeAccess.GetPlatterAccess(platterNum);

                if (!platterAccess.Platter.PlatterCreated || platterAccess.Platter.PlatterDeleted)
                {
                    // With allowDeletedMount set, a deleted or uncreated platter still gets a
                    // mount attempt.
                    if (!allowDeletedMount)
                    {
                        return null;
                    }
                }

                // Unlike TryMountPlatterForFile, a success here does not update the mount cache.
                MountInfo mountInfo = platterAccess.MountPlatter(_context);

                if (mountInfo != null)
                {
                    return new MountedPlatterAccess(platterAccess, mountInfo);
                }

                // Same retry rule as FindMountablePlatterForFile: retry after any reload since the
                // snapshot, otherwise try one reload of our own.
                if (volumeAccess.WasVolumeDataReloaded(lastReadVersion))
                {
                    reloadAndRetry = true;
                }
                else if (volumeAccess.ReloadVolumeData(_context, lastReadVersion, false))
                {
                    reloadAndRetry = true;
                }

                // retry if there was an external reload or this reload
            } while (reloadAndRetry);

            return null;
        }

        private AccessPath TryFindFile(IDGPlatterAccess access, ref MountInfo mountedPlatter, DGFileInfo file, bool cachedAllowed)
        {
            AccessPath path;

            // A false result covers both a missing file and a failed check; either way null is
            // returned and the caller clears the cache entry.
            if (!access.Exists(_context, file, ref mountedPlatter, out path, cachedAllowed))
            {
                _context.Logger.SetData(file.FilePath, file.DiskGroupNum, file.LogicalPlatterNum, access.PlatterNum);
                _context.Logger.LogError("File not found on platter.");
                return null;
            }

            return path;
        }

        private bool IsMountCachable(PhysicalPlatter platter, Diskgroup diskgroup)
        {
            // Only created platters qualify. An S3 disk group is always cachable. Otherwise the
            // platter needs a non-empty last used drive, must be non-movable or on a foreign
            // storage device, and its disk group must not be foreign. Example: a created,
            // non-movable platter with a last used drive is cachable in a non-foreign group but
            // not in a foreign one.
            if (platter.PlatterCreated)
            {
                if (diskgroup.IsS3())
                {
                    return true;
                }

                if (!string.IsNullOrEmpty(platter.LastUsedDrive))
                {
                    if (platter.IsNonMovable || platter.IsAnyForeignStorageDevice)
                    {
                        if (!diskgroup.IsForeign())
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
    }
}
