/*
 * Names four chart access outcomes, numbered 0 to 3 in declared order.
 */
namespace Meldanix.Common.MedicalRecords
{
    public enum ChartAccessType
    {
        AccessGranted,
        AccessEmergency,
        AccessRequested,
        AccessNotGranted
    }
}
