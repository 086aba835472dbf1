/*
 * Looks up access objects at diskgroup, volume and platter level, with a second volume lookup
 * named for the latest platter paths.
 */
namespace Meldanix.PlatterManagement.Core.PlatterAccess
{
    internal interface IAccessProvider
    {
        IDGAccess GetDiskGroupAccess(long diskGroupNum);

        IDGVolumeAccess GetVolumeAccess(long diskGroupNum, long logicalPlatterNum);

        IDGPlatterAccess GetPlatterAccess(DGPlatterID platter);

        IDGVolumeAccess GetVolumeAccessLatestPlatterPaths(long diskGroupNum, long logicalPlatterNum);
    }
}
