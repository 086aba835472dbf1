/*
 * Gives platters that are replication destinations a file access path whose existence checks and
 * URLs go through the replicated storage device. Mounting yields mount info only for destination
 * platters. FormatPath joins the mount path with the file's relative path and keeps the relative
 * path as well. That relative path later becomes the physical file ID used by Exists and by URLs
 * built from the path.
 */
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.Core.PlatterAccess;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.PlatterManagement.Core.Utility;

namespace Meldanix.PlatterManagement.Core.StorageImpl.ReplicatedStorage
{
    class DGReplicatedPlatterAccess : DGPlatterAccess
    {
        internal DGReplicatedPlatterAccess(PhysicalPlatter platter, IDGVolumeAccess volume) : base(platter, volume)
        {
        }

        /// <summary>
        /// Carries the platter-relative file path next to the combined full path, because
        /// replication lookups key on the relative path.
        /// </summary>
        internal class ReplicatedAccessPath : AccessPath
        {
            string _idpFilePath;

            internal ReplicatedAccessPath(IDGPlatterAccess platterAccess, string idpFilePath, string fullFilePath, DGFileInfo fileInfo) : base(platterAccess, fullFilePath, fileInfo)
            {
                _idpFilePath = idpFilePath;
            }

            internal override bool IsDDS() { return false; }
            internal override bool IsNonUNC() { return false; }
            internal override bool IsFullFile() { return true; }

            public override PMUrl CreateUrl(IPMSessionContext context, DGPageInfo page, long offset, long length, long physicalplatternum)
            {
                return new ReplicatedStorageUrl(context, page, _platterAccess, (string)this, offset, length, physicalplatternum);
            }

            public DGPhysicalFileID GetPhysicalFileID()
            {
                return new DGPhysicalFileID(_platterAccess.DiskgroupNum, _platterAccess.VolumeNum, _platterAccess.PlatterNum, _idpFilePath);
            }
        }

        public override MountInfo MountPlatter(IPMSessionContext context)
        {
            // Non-destination platters get null, so no mount info exists for them.
            if (_platter.IsReplicationDest)
            {
                return new MountInfo(_platter.GetDGPlatterID(), MountPath);
            }
            return null;
        }

        public override AccessPath FormatPath(IPMSessionContext context, MountInfo mountInfo, DGFileInfo fileInfo)
        {
            return new ReplicatedAccessPath(this, fileInfo.FilePath, Paths.Combine(MountPath, fileInfo.FilePath), fileInfo);
        }

        public override bool Exists(IPMSessionContext context, AccessPath filePath, bool cachedAllowed = true)
        {
            IPMReplicatedStorageDevice replicatedDevice = context.Factory.GetReplicatedStorageDevice();
            // The cast assumes the path was built by FormatPath here; any other AccessPath type
            // throws InvalidCastException.
            ReplicatedAccessPath accessPath = (ReplicatedAccessPath)filePath;
            return replicatedDevice.Exists(context, context.Factory.GetFileAccessImpl(), accessPath.GetPhysicalFileID());
        }
    }
}
