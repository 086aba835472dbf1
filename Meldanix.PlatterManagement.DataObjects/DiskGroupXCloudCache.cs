/*
 * Pairs a disk group number with a local cloud cache number over a diskgroupxcloudcache record,
 * and lets a list of such pairs be searched by disk group. Both properties read and write the
 * record's fields directly.
 */
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.PlatterManagement.DataObjects
{
    public class DiskGroupXCloudCache : DataObjectContainer<diskgroupxcloudcache>
    {
        #region Properties

        public long DiskGroupNum
        {
            get { return (dataObject.diskgroupnum); }
            set { dataObject.diskgroupnum = value; }
        }

        public long LocalCloudCacheNum
        {
            get { return (dataObject.lclcloudcachenum); }
            set { dataObject.lclcloudcachenum = value; }
        }
        #endregion Properties
    }

    public class DiskGroupXCloudCacheList : DataObjectList<DiskGroupXCloudCache>
    {
        #region Search Methods

        /// <summary>
        /// Scans in list order and returns the first pair whose DiskGroupNum matches, or null if
        /// none does. If a disk group appears more than once, the later entries are never returned.
        /// </summary>
        public DiskGroupXCloudCache FindByDiskGroup(long diskGroupNum)
        {
            foreach (DiskGroupXCloudCache diskGroupXLocalCloudCache in this)
            {
                if (diskGroupXLocalCloudCache.DiskGroupNum == diskGroupNum)
                {
                    return diskGroupXLocalCloudCache;
                }
            }

            return null;
        }
        #endregion Search Methods
    }
}
