/*
 * Item states numbered 0 to 2, so InProgress is the default and Pending is 2.
 */
namespace Meldanix.Common.Core.HealthcareFormManager
{
    public enum PrfPendingSetXItemStatus
    {
        InProgress,
        Done,
        Pending
    }
}
