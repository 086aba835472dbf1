/*
 * Review queue chart statuses; Completed, the only member, is zero.
 */
namespace Meldanix.Common.MedicalRecords
{
    public enum ReviewQueueChartStatus
    {
        Completed
    }
}
