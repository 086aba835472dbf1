using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.Common.Core.ReportServices {
    /// <summary>
    /// The role a user's item assignment row (dashboardxuser.roletype) gives: 0 is read only (a
    /// report or dashboard its holder may not edit), the administrator's role is ItemAccessLevel's.
    /// </summary>
    public enum RoleType : long {
        Read = 0,
        ADMIN = (long)ItemAccessLevel.Administrator,
    }
}
