/*
 * Names five coding states. The default 0 is UNCODED, and New is 4.
 */
namespace Meldanix.Common.MedicalRecords
{
    public enum ChartXItemDataCodingStatus
    {
        UNCODED,
        Incomplete,
        Unnecessary,
        Completed,
        New
    }
}
