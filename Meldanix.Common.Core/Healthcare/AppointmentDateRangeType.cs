/*
 * Three appointment date-range choices, numbered 0 to 2 in declaration order, with Today as the
 * default.
 */
namespace Meldanix.Common.Core.Healthcare
{
    public enum AppointmentDateRangeType
    {
        Today,
        NextSevenDays,
        NextThirtyDays
    }
}
