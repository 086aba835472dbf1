/*
 * Returns user group information from a named data source, either all of it or one group by ID.
 */
namespace Meldanix.Providers
{
    public interface ICachedUserGroupInfoProvider
    {
        ICoreObjectList<IUserGroupInfo> GetUserGroupInfos(string dataSourceName);

        IUserGroupInfo GetUserGroupInfo(string dataSourceName, long id);
    }
}
