/*
 * Builds user information from a user, finds it in a session by ID or by name, and lists a data
 * source's active users.
 */
namespace Meldanix.Providers
{
    public interface IUserInfoProvider
    {
        IUserInfo Create(IUser user);

        IUserInfo GetUserInfo(ISession session, long id);

        IUserInfo GetUserInfo(ISession session, string name);

        ICoreObjectList<IUserInfo> GetActiveUsers(string dataSourceName);
    }
}
