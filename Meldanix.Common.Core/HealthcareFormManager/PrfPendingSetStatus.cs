/*
 * Five pending-set states, numbered 0 to 4 in declaration order, with Active as the default.
 */
namespace Meldanix.Common.Core.HealthcareFormManager
{
    public enum PrfPendingSetStatus
    {
        Active,
        SomeDocumentsPurged,
        Pending,
        InProgress,
        Complete
    }
}
