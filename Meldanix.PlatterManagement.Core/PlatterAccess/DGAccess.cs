/*
 * Holds the loaded volumes of one disk group, keyed by volume number, and loads a volume's platter
 * list from the database on demand. Loading queries the database before taking the instance lock,
 * then keeps whichever volume object was stored first for that number. As a result, all callers
 * share one object per volume.
 */
using Meldanix.Common;
using Meldanix.PlatterManagement.DataObjects;
using System.Collections.Concurrent;

namespace Meldanix.PlatterManagement.Core.PlatterAccess
{
    internal class DGAccess : IDGAccess
    {
        public Diskgroup DiskGroup { get; }

        // volume numbers are valid for a diskgroup while the diskgroup is mounted; 
        // when a diskgroup is unmounted and remounted then the volumes may have new volume numbers 
        private ConcurrentDictionary<long, IDGVolumeAccess> _volumes =
            new ConcurrentDictionary<long, IDGVolumeAccess>();

        internal DGAccess(Diskgroup diskgroup)
        {
            Guard.VerifyArgumentNotNull(diskgroup, nameof(diskgroup));

            DiskGroup = diskgroup;
        }

        public IDGVolumeAccess GetVolume(long volumenum)
        {
            // Returns null when the volume has been neither loaded nor inserted.
            _volumes.TryGetValue(volumenum, out IDGVolumeAccess ds);
            return ds;
        }

        public IDGVolumeAccess LoadVolume(IPMSessionContext context, long volumenum)
        {
            var platters = context.Factory.GetDiskgroupDataAccess().
                GetPhysicalPlattersForLogicalPlatter(DiskGroup.ID, volumenum, true);
            // A null platter list becomes a VolumeException that carries the disk group and volume
            // numbers.
            if (platters == null)
            {
                throw new VolumeException("Error loading disk group platters " +
                    DiskGroup.ID.ToString() + ":" + volumenum.ToString(),
                    DiskGroup.ID, volumenum);
            }
            // If another caller stored the volume while the query ran, the freshly read platters
            // are discarded and the stored object is returned.
            lock (this)
            {
                if (!_volumes.TryGetValue(volumenum, out IDGVolumeAccess volumeAccess))
                {
                    volumeAccess = new DGVolumeAccess(platters, this, volumenum);
                    _volumes.TryAdd(volumenum, volumeAccess);
                }
                return volumeAccess;
            }
        }

        public void InsertDGAccess(IDGVolumeAccess volumeAccess)
        {
            // TryAdd leaves any existing entry for the same volume number in place.
            _volumes.TryAdd(volumeAccess.VolumeNum, volumeAccess);
        }
    }
}
