/*
 * A named calendar view with a default period and a user number; its filters come either from a
 * session or from a data source name and a user.
 */
namespace Meldanix.WorkView
{
  public interface ICalendarView :
    ICoreObjectIndexed,
    ICoreObjectIndexedById,
    ICoreObjectIndexedByName
  {
    CalendarPeriod DefaultPeriod { get; }

    long ID { get; }

    string Name { get; }

    string NameLocalized { get; }

    long UserNum { get; }

    ICoreObjectList<IFilter> GetFilters(ISession session);

    ICoreObjectList<IFilter> GetFilters(
      string dataSourceName,
      IUser user);
  }
}
