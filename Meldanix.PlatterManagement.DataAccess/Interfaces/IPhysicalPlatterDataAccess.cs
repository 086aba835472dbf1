/*
 * Reads the physical platters of a disk group's logical platter, reloads or updates one platter,
 * adds to its used space, and fetches the logical platter's uncommitted platter.
 */
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.DataAccess.Interfaces
{
    public interface IPhysicalPlatterDataAccess
    {
        PhysicalPlatterList GetPlattersForDiskgroup(long diskgroupId, long logicalPlatterId);
        PhysicalPlatter GetPlatter(long diskgroupId, long logicalPlatterId, long physicalplatterId);
        PhysicalPlatter Refresh(PhysicalPlatter platter);
        void UpdatePhysicalPlatter(PhysicalPlatter physicalPlatter);
        /// <summary>
        /// sizeKB is in kilobytes and is added to the platter's current usage rather than replacing
        /// it. The bool reports the outcome.
        /// </summary>
        bool IncrementalAddSpaceUsed(PhysicalPlatter physicalPlatter, long sizeKB);
        PhysicalPlatter GetUncommittedPlatter(long diskgroupId, long logicalPlatterId);
    }
}
