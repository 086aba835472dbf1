/*
 * Promotes a whole disk group by number, or creates a single given physical platter.
 */
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.PlatterManagement.Dependencies;

namespace Meldanix.PlatterManagement
{
    public interface IPromote
    {
        void PromoteDiskgroup(long diskgroupId);
        void CreatePlatter(PhysicalPlatter platter);
    }
}
