/*
 * Builds calendar data access from either a data source name or a session.
 */
namespace Meldanix.Core.BusinessCalendars.Data
{
    public interface ICalendarDataAccessFactory
    {
        ICalendarDataAccess Create(string dataSourceName);

        ICalendarDataAccess Create(Session session);
    }
}
