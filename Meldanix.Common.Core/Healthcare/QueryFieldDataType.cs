/*
 * Five query field data kinds, numbered 0 to 4 in declaration order, with Currency as the default.
 */
namespace Meldanix.Common.Core.Healthcare
{
    public enum QueryFieldDataType
    {
        Currency,
        Alphanumeric,
        ChartNumber,
        DateRange,
        MedicalRecordNumber
    }
}
