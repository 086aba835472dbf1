/*
 * Declares calendar view lookups by ID in three scopes: data source name, ISession, or data source
 * name plus IUser. It also declares one data-source-wide list.
 */
namespace Meldanix.WorkView.Providers
{
    public interface ICalendarViewProvider : IProviderBase
    {
        ICalendarView FromID(string dataSourceName, long calendarViewId);
        ICalendarView FromID(ISession session, long calendarViewId);
        ICalendarView FromID(string dataSourceName, IUser user, long calendarViewId);
        ICoreObjectList<ICalendarView> GetCalendarViews(string dataSourceName);
    }
}
