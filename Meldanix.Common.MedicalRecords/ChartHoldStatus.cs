/*
 * Names six chart hold states, numbered 0 (Hold) to 5 (ChartOnHold).
 */
namespace Meldanix.Common.MedicalRecords
{
    public enum ChartHoldStatus
    {
        Hold,
        Added,
        Pending,
        Completed,
        HeldStatus,
        ChartOnHold
    }
}
