/*
 * Typed list of UserTimeOff records, returned by the time-off query in CalendarDataAccess.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.BusinessCalendars
{
    public class UserTimeOffList : DataObjectList<UserTimeOff>
    {
    }
}
