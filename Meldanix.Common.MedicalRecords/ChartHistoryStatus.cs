/*
 * Names four chart history states, with Active as 0, the default value.
 */
namespace Meldanix.Common.MedicalRecords
{
    public enum ChartHistoryStatus
    {
        Active,
        Processed,
        Open,
        Complete
    }
}
