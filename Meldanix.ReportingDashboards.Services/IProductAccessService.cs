using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.ReportingDashboards.Services
{
    /// <summary>
    /// Provides services to determine global product access.
    /// </summary>
    public interface IProductAccessService
    {
        /// <summary>
        /// Gets the product privilege.
        /// </summary>
        /// <param name="session">The user's session.</param>
        /// <returns>
        /// ProductPrivilegeFlags.
        /// </returns>
        ProductPrivilegeFlags GetProductPrivilege(ISession session);

        /// <summary>
        /// Determines whether the specified user has administration or user product privileges.
        /// </summary>
        /// <param name="session">The user's session.</param>
        /// <returns><c>true</c> if the user has ADMIN or USER product privileges; otherwise, <c>false</c>.</returns>
        bool HasAdminPrivilegeOrProductAccess(ISession session);

        /// <summary>
        /// Gets the access level the specified user has to public dashboards.
        /// </summary>
        /// <param name="session">The user's session.</param>
        ItemAccessLevel GetAccessLevelToPublicDashboards(ISession session);

        /// <summary>
        /// Determines whether this instance is licensed.
        /// </summary>
        /// <param name="session">The user session.</param>
        /// <returns><c>true</c> if this instance is licensed; otherwise, <c>false</c>.</returns>
        bool IsLicensed(ISession session);
    }
}
