/*
 * Looks up business calendars by data source name: one by ID, or all of them, optionally narrowed
 * by institution ID.
 */
namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core.BusinessCalendars
{
   internal interface ICoreAbsBusinessCalendarProvider
   {
      IBusinessCalendar FromID(string dataSourceName, long id);

      ICoreObjectList<IBusinessCalendar> GetBusinessCalendars(string dataSourceName);

      ICoreObjectList<IBusinessCalendar> GetBusinessCalendars(string dataSourceName, long institutionID);
   }
}
