/*
 * Describes the result of a mount: the disk group, logical and physical platter numbers are copied
 * out of the MountInfo, and the resolved access path is kept beside it. Volume and platter IDs are
 * rebuilt from the copied numbers when requested.
 */
using Meldanix.PlatterManagement.Core.PlatterAccess;

namespace Meldanix.PlatterManagement.Core
{
    /// <summary>
    /// Class that represents the results of a mountfile call.
    /// If MountPath is null, the file could not be mounted.
    /// </summary>
    internal class MountResults
    {
        public MountResults(MountInfo mountInfo, AccessPath mountPath)
        {
            // mountInfo must not be null; its PlatterID is read immediately.
            this.DiskGroupNum = mountInfo.PlatterID.DiskGroupNum;
            this.LogicalPlatterNum = mountInfo.PlatterID.LogicalPlatterNum;
            this.PhysicalPlatterNum = mountInfo.PlatterID.PhysicalPlatterNum;
            this.MountPath = mountPath;
            this.MountInfo = mountInfo;
        }

        internal long DiskGroupNum { get; private set; }

        internal long LogicalPlatterNum { get; private set; }

        internal long PhysicalPlatterNum { get; private set; }

        internal AccessPath MountPath { get; private set; }

        internal MountInfo MountInfo { get; private set; }

        internal DGVolumeID GetVolumeID()
        {
            // Uses only the disk group and logical platter numbers, so every physical copy of one
            // volume yields the same volume ID.
            return new DGVolumeID(this.DiskGroupNum, this.LogicalPlatterNum);
        }

        internal DGPlatterID GetPlatterID()
        {
            return new DGPlatterID(this.DiskGroupNum, this.LogicalPlatterNum, this.PhysicalPlatterNum);
        }

    }
}
