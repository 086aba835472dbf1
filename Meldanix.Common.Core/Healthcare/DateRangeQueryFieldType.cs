/*
 * Five query date ranges numbered 0 to 4 in declaration order, so Last30Days is 3 and Last7Days is
 * 4.
 */
namespace Meldanix.Common.Core.Healthcare
{
    public enum DateRangeQueryFieldType
    {
        AppointmentDate,
        Last60Days,
        Last120Days,
        Last30Days,
        Last7Days
    }
}
