using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.PlatterManagement.Core
{
    /// <summary>
    /// Internal in-memory data structure that stores which physical platters are mounted on which volumes
    /// </summary>
    internal class MountCache
    {
        /// <summary>
        /// Entries are kept per volume; each entry locks its own list, so different volumes never
        /// contend.
        /// </summary>
        private ConcurrentDictionary<DGVolumeID, VolumeMountInfo> _mountedPlatters = new ConcurrentDictionary<DGVolumeID, VolumeMountInfo>();

        /// <summary>
        /// Determines whether a particular platter is currently mounted
        /// </summary>
        /// <param name="platterID"></param>
        /// <returns></returns>
        internal bool IsPlatterMounted(DGPlatterID platterID)
        {
            // A platter counts as mounted when the copy list for its volume holds an entry with an
            // equal platter ID.
            return GetMountedPlatters(platterID.GetVolumeID()).FirstOrDefault(x => x.PlatterID.Equals(platterID)) != null;
        }

        /// <summary>
        /// Gets all the platters mounted on a particular volume
        /// </summary>
        /// <param name="volumeID"></param>
        /// <returns></returns>
        internal List<MountInfo> GetMountedPlatters(DGVolumeID volumeID)
        {
            VolumeMountInfo info = null;
            if (_mountedPlatters.TryGetValue(volumeID, out info))
            {
                // The list is a snapshot copy, so callers can enumerate it while other threads
                // mount or unmount.
                return info.GetMountedPlatters();
            }

            return new List<MountInfo>();
        }

        /// <summary>
        /// Sets the particular platter to mounted
        /// </summary>
        /// <param name="platterID"></param>
        /// <param name="mountPath">If mountPath is non-null, that path will overwrite the platter's mounted locaiton.</param>
        internal void SetMountedPlatter(DGPlatterID platterID, string mountPath, bool isUsingDDS = false)
        {
            SetMountedPlatter(new MountInfo(platterID, mountPath, isUsingDDS));
        }

        internal void SetMountedPlatter(MountInfo mountInfo)
        {
            DGVolumeID volumeID = mountInfo.PlatterID.GetVolumeID();
            VolumeMountInfo info = null;
            // If TryAdd loses a race, the entry another thread added is read back, so both threads
            // add to the same list.
            if (!_mountedPlatters.TryGetValue(volumeID, out info))
            {
                info = new VolumeMountInfo();
                if (!_mountedPlatters.TryAdd(volumeID, info))
                {
                    _mountedPlatters.TryGetValue(volumeID, out info);
                }
            }

            // Add ignores a copy number that is already present, so the first mount path and time
            // stay in place.
            info.Add(mountInfo);
        }

        /// <summary>
        /// Unsets the particular platter to mounted
        /// </summary>
        /// <param name="platterID"></param>
        internal void UnmountPlatter(DGPlatterID platterID)
        {
            UnmountPlatter(platterID.GetVolumeID(), platterID.PhysicalPlatterNum);
        }

        /// <summary>
        /// Removes every entry for this copy number; an unknown volume or copy is ignored.
        /// </summary>
        internal void UnmountPlatter(DGVolumeID volumeID, long copyNum)
        {
            VolumeMountInfo info = null;
            if (_mountedPlatters.TryGetValue(volumeID, out info))
            {
                info.Remove(copyNum);
            }
        }

        private class VolumeMountInfo
        {
            private List<MountInfo> _platters = new List<MountInfo>();

            internal List<MountInfo> GetMountedPlatters()
            {
                List<MountInfo> results;
                lock(_platters)
                {
                    results = new List<MountInfo>(_platters);
                }

                return results;
            }
            internal void Add(MountInfo mountInfo)
            {
                lock (_platters)
                {
                    if (!_platters.Any(x => x.PlatterID.PhysicalPlatterNum == mountInfo.PlatterID.PhysicalPlatterNum))
                    {
                        _platters.Add(mountInfo);
                    }
                }
            }

            internal void Remove(long copyNum)
            {
                lock (_platters)
                {
                    _platters.RemoveAll(x => x.PlatterID.PhysicalPlatterNum == copyNum);
                }
            }
        }
    }
}
