/*
 * Thirteen values numbered 0 to 12 in order, so names differing only in case are distinct:
 * Compliant is 0 and COMPLIANT is 9.
 */
namespace Meldanix.Common.Core
{
    public enum DocTrackStatus
    {
        Compliant,
        NonCompliant,
        Expired,
        Delinquent,
        Started,
        WARNING,
        PENDING,
        NONCOMPLIANT,
        COMPLIANT_GRACE,
        COMPLIANT,
        NONE,
        DocTrackRejected,
        DocTrackNoncompliant,
    }
}
