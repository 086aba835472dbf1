using System;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.ReportingDashboards.Configuration
{
    /// <summary>
    /// Interface for installed modules in dashboards.
    /// </summary>
    public interface IDashboardModule
    {
        /// <summary>
        /// Gets the UserID of the current Dashboards user.
        /// </summary>
        long CurrentUserID { get; }

        /// <summary>
        /// Gets the privileges of the current Dashboards user.
        /// </summary>
        ProductPrivilegeFlags CurrentUserPrivileges { get; }

        /// <summary>
        /// Gets the name of an owner, given an ownerID.
        /// </summary>
        /// <param name="ownerID">The ID of the owner to look up.</param>
        /// <param name="callback">An Action to call with the owner name.</param>
        void GetOwnerName(long ownerID, Action<String> callback);
    }
}
