using System.Linq;

namespace Meldanix.PlatterManagement.Core.PlatterAccess
{
    /// <summary>
    /// Functionality for collecting disk group data from the database
    /// </summary>
    internal interface IDiskgroupMemoryCollectionStrategy
    {
        /// <summary>
        /// Collect all disk group from the database
        /// </summary>
        IDGAccessList LoadAllDiskgroupAccess(IPMSessionContext context);

        /// <summary>
        /// Returns volume data for a given diskgroup and volume num
        /// </summary>
        IDGVolumeAccess GetVolumeDataFromCollection(IPMSessionContext context, long diskgroupNum, long volumeNum);
    }
}
