/*
 * Declares one read returning the calendar views of a data source.
 */
namespace Meldanix.WorkView.Data
{
    internal interface ICalendarViewDataAccess
    {
        ICoreObjectList<ICalendarView> GetCalendarViews(string dataSourceName);
    }
}
