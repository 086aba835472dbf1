/*
 * Hands out disk group, volume and platter access objects, loading each from the database through
 * the context's factory on first request and caching it. Disk groups are cached in the shared
 * access cache, and volumes are cached inside their disk group object. A platter request goes
 * through the volume lookup, which itself goes through the disk group lookup. The latest-paths
 * variant instead rebuilds a volume from fresh data when the cached one is outdated, and it does
 * not cache the rebuilt volume.
 */
namespace Meldanix.PlatterManagement.Core.PlatterAccess
{
    using Meldanix.PlatterManagement.DataObjects;
    using System;
    using System.Collections.Concurrent;

    internal class AccessProvider : IAccessProvider
    {
        // CONSTRUCTORS

        internal AccessProvider(IPMSessionContext context)
        {
            _context = context;
        }

        // PUBLIC METHODS

        public IDGAccess GetDiskGroupAccess(Int64 diskGroupNum)
        {
            // check for existing object in cache
            AccessCache cache = _context.Factory.GetPlatterManagementDataCache().AccessCache;

            var dgAccess = cache.GetDGAccess(diskGroupNum);

            // On a miss, two threads may both build an object; the cache keeps the first one
            // inserted, but each caller returns the object it built.
            if (dgAccess == null)
            {
                //Create a new DGAccess object and store in cache.
                var diskGroup = _context.Factory.GetDiskgroupDataAccess().GetDiskgroup(diskGroupNum);
                if (diskGroup == null)
                {
                    // Failing here means nothing is cached for a disk group number the database
                    // does not know.
                    throw new DiskgroupException($"Unable to load disk group {diskGroupNum} from database.", diskGroupNum);
                }
                dgAccess = new DGAccess(diskGroup);
                cache.InsertDGAccess(dgAccess);
            }

            return dgAccess;
        }

        public IDGVolumeAccess GetVolumeAccess(Int64 diskGroupNum, Int64 logicalPlatterNum)
        {
            return LoadVolumeAccess(diskGroupNum, logicalPlatterNum);
        }

        public IDGPlatterAccess GetPlatterAccess(DGPlatterID platter)
        {
            var volumeAccess = GetVolumeAccess(platter.DiskGroupNum, platter.LogicalPlatterNum);
            if (volumeAccess == null)
            {
                throw new VolumeException($"Error: Cannot get VolumeAccess for {platter.DiskGroupNum}:{platter.LogicalPlatterNum}", platter.DiskGroupNum, platter.LogicalPlatterNum);
            }
            // The volume resolves the physical copy, using the copy number carried in the platter
            // ID.
            return volumeAccess.GetPlatterAccess(platter.PhysicalPlatterNum);
        }

        public IDGVolumeAccess GetVolumeAccessLatestPlatterPaths(Int64 diskGroupNum, Int64 logicalPlatterNum)
        {
            // if the list of platters for the volume is outdated, reload the list only and return that volume
            IDGVolumeAccess volume = LoadVolumeAccess(diskGroupNum, logicalPlatterNum);
            // When the cached volume's platter paths are still current, it is reused as it is.
            if(volume.HasLatestPlatterPaths(_context))
            {
                return volume;
            }

            // This DGAccess is built locally and is never inserted into the access cache.
            DGAccess access = new DGAccess(_context.Factory.GetDiskgroupDataAccess().GetDiskgroup(diskGroupNum));

            volume = access.LoadVolume(_context, logicalPlatterNum);
            // Passes false as the second argument, unlike LoadVolumeAccess, which passes true
            // unless the group is S3.
            volume.CreateAccessObjects(_context, false);
            return volume;
        }

        // PRIVATE

        private IDGVolumeAccess LoadVolumeAccess(Int64 diskGroupNum, Int64 logicalPlatterNum)
        {
            // first we get the DGAccess object, then we get the volume
            IDGAccess dgAccess = GetDiskGroupAccess(diskGroupNum);
            // Null here means this volume has not yet been loaded into this disk group object.
            IDGVolumeAccess volumeAccess = dgAccess.GetVolume(logicalPlatterNum);
            if (volumeAccess == null)
            {
                PhysicalPlatterList platters = _context.Factory.GetDiskgroupDataAccess().GetPhysicalPlattersForLogicalPlatter(diskGroupNum, logicalPlatterNum, true);
                if (platters == null)
                {
                    throw new VolumeException($"Unable to load platter {diskGroupNum}:{logicalPlatterNum} from database.", diskGroupNum, logicalPlatterNum);
                }
                volumeAccess = new DGVolumeAccess(platters, dgAccess, logicalPlatterNum);
                // Access objects are built before the volume is inserted, so a volume later found
                // through GetVolume already has them.
                volumeAccess.CreateAccessObjects(_context, !volumeAccess.DiskGroup.IsS3());
                dgAccess.InsertDGAccess(volumeAccess);
            }
            return volumeAccess;
        }

        private IPMSessionContext _context;
    }
}
