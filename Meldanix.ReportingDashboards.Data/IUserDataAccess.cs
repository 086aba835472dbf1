namespace Meldanix.ReportingDashboards.Data
{
    using Meldanix.ReportingDashboards.Shared.Enumerations;
    using FenteLor;

    /// <summary>
    /// Used to communicate with the user, group, userxusergroup, and usergroupxgroup tables.
    /// </summary>
    public interface IUserDataAccess
    {
        /// <summary>
        /// The session alone identifies the user. The permissions come back as a long.
        /// </summary>
        long GetDashboardPermissions(ISession session);

        /// <summary>
        /// memberType and accessLevel decide what kind of link is written. flags defaults to 0 when
        /// omitted.
        /// </summary>
        void AddUserToDashboard(string dataSourceName, long dashboardNum, long userNum, MemberTypes memberType, ItemAccessLevel accessLevel, long flags = 0);
    }
}
