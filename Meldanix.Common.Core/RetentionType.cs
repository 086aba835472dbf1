/*
 * Retention kinds numbered by position from None as zero; inserting a member renumbers every later
 * one.
 */
namespace Meldanix.Common.Core
{
    public enum RetentionType
    {
        None,
        Invalid,
        Static,
        Dynamic,
        Permanent,
        Date,
        RT_NONE,
        Standard,
        ScheduledDynamic,
        CalendarDate,
    }
}
