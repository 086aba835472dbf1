/*
 * User is 0 and UserGroup is 1 by implicit numbering, so reordering the members changes their
 * values.
 */
namespace Meldanix.ReportingDashboards.Shared.Enumerations {
    public enum MemberTypes {
        User,
        UserGroup,
    }
}
