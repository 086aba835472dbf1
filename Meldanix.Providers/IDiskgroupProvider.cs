/*
 * Returns a data source's disk groups, either all of them or one by ID.
 */
namespace Meldanix.Providers
{
    public interface IDiskgroupProvider
    {
        ICoreObjectList<IDiskgroup> GetDiskgroups(string dataSourceName);

        IDiskgroup GetDiskgroup(string dataSourceName, long id);
    }
}
