/*
 * Names six chart message states, numbered 0 (Replied) to 5 in declared order.
 */
namespace Meldanix.Common.MedicalRecords
{
    public enum ChartMessageStatus
    {
        Replied,
        Read,
        Unread,
        Deleted,
        HasNotBeenRead,
        HasBeenReadAndSubmittedToChart
    }
}
