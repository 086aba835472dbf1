using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
    /// <summary>
    /// Dashboards permissions of the session's user.
    /// </summary>
    public interface ICoreAbsUserService
    {
        /// <summary>
        /// Gets the user rights on the Dashboards product from the OnBase system.
        /// </summary>
        ProductPrivilegeFlags LoadAndGetUserDashboardPermissions(ISession session);
    }
}
