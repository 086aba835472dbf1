/*
 * Has a single member, BothContexts, which is 0 and therefore also the default value.
 */
namespace Meldanix.ReportingDashboards.Shared.Enumerations {
    public enum ClientPrivilegeMembership {
        BothContexts = 0,
    }
}
