/*
 * Declares no members, so a variable of this type holds 0 unless a number is cast into it.
 */
namespace Meldanix.Common.Core.ReportServices.Enumerations {
    public enum DashboardEventTypes {
    }
}
