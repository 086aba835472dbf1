/*
 * Version enumeration: the 18 member is 0 and the 19_1 member is 1.
 */
namespace Meldanix.Common.Core.ReportServices.Enumerations {
    public enum OnBaseVersion {
        OnBase18 = 0,
        OnBase19_1 = 1,
    }
}
