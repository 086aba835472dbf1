
/*
 * Cached user-group lookups per data source: a single group by ID, or a list through
 * get_AllUserGroups.
 */
namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
    internal interface ICoreAbsCachedUserGroupInfoProvider
    {
        ICoreObjectList<ICoreAbsUserGroupInfo> get_AllUserGroups(string dataSourceName, long id);
        ICoreAbsUserGroupInfo Find(string dataSourceName, long id);
    }
}
