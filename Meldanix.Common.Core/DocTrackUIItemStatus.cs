/*
 * Seventeen statuses numbered implicitly from Complete (0) to Missing (16), so
 * default(DocTrackUIItemStatus) is Complete, and inserting a member shifts the number of every
 * member after it.
 */
namespace Meldanix.Common.Core
{
    public enum DocTrackUIItemStatus
    {
        Complete,
        Incomplete,
        Delayed,
        Expired,
        PendingCounterSig,
        NotStarted,
        Warning,
        Rejected,
        Waived,
        Exception,
        NonConforming,
        Exempt,
        OutOfOrder,
        SoonToExpire,
        Compliant,
        NotYet,
        Missing,
    }
}
