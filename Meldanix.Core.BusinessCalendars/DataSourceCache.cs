/*
 * Loads every business calendar of a data source through the calendar data access service and
 * hands that loader, together with the BusinessCalendars cache key, to
 * CoreUtility.GetDatasourceCollection. BusinessCalendar.FromID and GetBusinessCalendars read
 * through this path.
 */
using Meldanix.Core.BusinessCalendars.Data;

namespace Meldanix.Core.BusinessCalendars
{
    internal class DataSourceCache
    {
        #region constructors

        /// <summary>
        /// The private constructor blocks instantiation; the type is used only through its static
        /// members.
        /// </summary>
        private DataSourceCache()
        {
        }

        #endregion

        #region private/internal static methods/field/properties

        private static BusinessCalendarList LoadAllBusinessCalendars(string dataSourceName)
        {
            return CalendarDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetAllBusinessCalendars();
        }

        /// <summary>
        /// Wraps the loader in a DatasourceLoader once, when the type is initialized.
        /// </summary>
        private static DatasourceLoader<BusinessCalendarList> _loadAllBusinessCalendars = new DatasourceLoader<BusinessCalendarList>(LoadAllBusinessCalendars);

        internal static BusinessCalendarList GetAllBusinessCalendars(string dataSourceName)
        {
            return CoreUtility.GetDatasourceCollection(dataSourceName, _loadAllBusinessCalendars, CacheKey.BusinessCalendars);
        }

        #endregion
    }
}
