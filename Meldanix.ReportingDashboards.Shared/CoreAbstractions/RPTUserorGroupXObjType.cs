/*
 * Holds a single member, RPOXT_USER, equal to zero and so the default.
 */
namespace Meldanix.ReportingDashboards.Shared.CoreAbstractions {
    public enum RPTUserorGroupXObjType {
        RPOXT_USER = 0,
    }
}
