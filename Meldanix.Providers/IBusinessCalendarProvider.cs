/*
 * Returns the business calendars of a named data source: one by ID, all of them, or those of one
 * institution ID.
 */
namespace Meldanix.Providers
{
    public interface IBusinessCalendarProvider
    {
        IBusinessCalendar GetBusinessCalendar(string dataSourceName, long id);

        ICoreObjectList<IBusinessCalendar> GetBusinessCalendars(string dataSourceName);

        ICoreObjectList<IBusinessCalendar> GetBusinessCalendars(string dataSourceName, long institutionID);
    }
}
