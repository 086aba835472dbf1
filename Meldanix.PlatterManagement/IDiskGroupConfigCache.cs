using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement
{
    public interface IDiskGroupConfigCache
    {
        /// <summary>
        /// Retreives the data of a disk group.
        /// </summary>
        /// <param name="diskGroupNum">Disk group Number</param>
        /// <returns>The <see cref="Diskgroup"/> for the given number.</returns>
        Diskgroup GetDiskGroup(long diskGroupNum);
    }
}
