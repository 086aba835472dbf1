/*
 * Returns user information from a named data source by ID, by name or as a full list. Within a
 * session, it also returns the logged-in users or the members of one user group.
 */
namespace Meldanix.Providers
{
    public interface ICachedUserInfoProvider
    {
        IUserInfo GetUserInfo(string dataSourceName, long id);

        IUserInfo GetUserInfo(string dataSourceName, string name);

        ICoreObjectList<IUserInfo> GetUserInfos(string dataSourceName);

        ICoreObjectList<IUserInfo> GetLoggedInUsers(ISession session);

        ICoreObjectList<IUserInfo> GetUserInfoByUserGroup(ISession session, long groupId);
    }
}
