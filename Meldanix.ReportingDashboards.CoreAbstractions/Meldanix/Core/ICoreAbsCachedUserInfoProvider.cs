
/*
 * Cached user lookups, either by data source name and ID or by session. The session overloads
 * return logged-in users or the members of a group given its ID.
 */
namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
    internal interface ICoreAbsCachedUserInfoProvider
    {
        ICoreAbsUserInfo Find(string dataSourceName, long id);
        ICoreObjectList<ICoreAbsUserInfo> get_AllUsers(string dataSourceName, long id);
        ICoreObjectList<ICoreAbsUserInfo> GetLoggedInUsers(ISession session);
        ICoreObjectList<ICoreAbsUserInfo> GetUserInfoByUserGroup(ISession session, long groupId);
    }
}
