/*
 * Returns user groups, either for a data source name or for a session.
 */
namespace Meldanix.Providers
{
    public interface IUserGroupProvider
    {
        ICoreObjectList<IUserGroup> GetUserGroups(string dataSourceName);

        ICoreObjectList<IUserGroup> GetUserGroups(ISession session);
    }
}
