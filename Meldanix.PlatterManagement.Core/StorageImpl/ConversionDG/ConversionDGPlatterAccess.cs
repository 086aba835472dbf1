/*
 * Serves platters whose files are held in the system temp cache instead of on a mount.
 * MountPlatter returns MountPath without probing it, and FormatPath wraps the stored relative path
 * in a ConversionDGAccessPath. Exists then looks up that path's cache entry number in the cache.
 * Commit and delete always throw NotImplementedException.
 */
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.PlatterManagement.Core.PlatterAccess;
using IO = System.IO;
using System;

namespace Meldanix.PlatterManagement.Core.StorageImpl.ConversionDG
{
    class ConversionDGPlatterAccess: DGPlatterAccess
    {
        internal ConversionDGPlatterAccess(PhysicalPlatter platter, IDGVolumeAccess volume) :
            base(platter, volume)
        {
        }

        public override MountInfo MountPlatter(IPMSessionContext pmContext)
        {
            return new MountInfo(_platter.GetDGPlatterID(), MountPath);
        }

        public override AccessPath FormatPath(IPMSessionContext pmContext, MountInfo mountInfo, DGFileInfo fileInfo)
        {
            return new ConversionDGAccessPath(this, fileInfo.FilePath, fileInfo);
        }

        public override bool Exists(IPMSessionContext context, AccessPath filePath, bool cachedAllowed = true)
        {
            // A direct cast: an AccessPath of any other type throws InvalidCastException here
            // instead of returning false.
            var path = (ConversionDGAccessPath)filePath;
            return context.Factory.GetSystemTempCache().FileExists(path.CacheEntryNum);
        }

        // We can't copy/delete/commit in conversion mode.
        public override bool CommitFile(IPMSessionContext context, PageCommitInfo pageInfo, string sourceFilepath, string destFilepath, bool bForceOverwrite, out bool bWritten)
        {
            throw new NotImplementedException(String.Format("Cannot commit to Conversion Disk Group ({0})", _platter.DiskgroupId));
        }

        public override bool DeleteDocFile(IPMSessionContext context, ResolvedDGFileInfo resolvedFileInfo, bool bSecure)
        {
            throw new NotImplementedException(String.Format("Cannot delete from Conversion Disk Group ({0})", _platter.DiskgroupId));
        }
    }
}
