/*
 * Default factory that creates CalendarDataAccess from a data source name or from a session; only
 * the session form can attach sessions to loaded objects.
 */
namespace Meldanix.Core.BusinessCalendars.Data
{
    internal class CalendarDataAccessFactory : ICalendarDataAccessFactory
    {
        public ICalendarDataAccess Create(string dataSourceName)
        {
            return new CalendarDataAccess(dataSourceName);
        }

        public ICalendarDataAccess Create(Session session)
        {
            return new CalendarDataAccess(session);
        }
    }
}
