using System.Xml.Schema;
using Meldanix.Providers;
using Meldanix.Core;
using Meldanix.Common;
using Meldanix.Common.Core;

namespace Meldanix.Core.Providers
{
    /// <summary>
    /// Provides access to CoreBusinessCalendar services.
    /// </summary>
    internal class BusinessCalendarProvider
        : IBusinessCalendarProvider
    {
        /// <summary>
        /// Gets the business calendar with the associated id from the database.
        /// </summary>
        /// <param name="dataSourceName">The name of the database to pull the business calendar from.</param>
        /// <param name="id">The business calendar id.</param>
        /// <returns>The business calendar with the given id from the database.</returns>
        public IBusinessCalendar GetBusinessCalendar(string dataSourceName, long id)
        {
            // The ID must be zero or greater; zero is allowed to pass through.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanEqualZero(id, nameof(id));
            return Core.BusinessCalendars.BusinessCalendar.FromID(dataSourceName, id);
        }

        /// <summary>
        /// Gets all business calendars from a database.
        /// </summary>
        /// <param name="dataSourceName">The database to pull the business calendars from.</param>
        /// <returns>All business calendars from the associated database.</returns>
        public ICoreObjectList<IBusinessCalendar> GetBusinessCalendars(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Core.BusinessCalendars.BusinessCalendarList calendars = Core.BusinessCalendars.BusinessCalendar.GetBusinessCalendars(dataSourceName);
            // An identity conversion exposes the concrete calendars through the interface without
            // copying them.
            return new CoreObjectListConverter<IBusinessCalendar, Core.BusinessCalendars.BusinessCalendar>(o => o, calendars);
        }

        /// <summary>
        /// Gets all business calendars from a database with the associated institution.
        /// </summary>
        /// <param name="dataSourceName">The database to pull the business calendars from.</param>
        /// <param name="institutionID">The institution used when pulling business calendars.</param>
        /// <returns>All business calendars from the associated database.</returns>
        public ICoreObjectList<IBusinessCalendar> GetBusinessCalendars(string dataSourceName, long institutionID)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            // Institution zero is accepted, unlike the folder lookup elsewhere, which only filters
            // on a positive institution.
            Guard.VerifyArgumentGreaterThanEqualZero(institutionID, nameof(institutionID));
            Core.BusinessCalendars.BusinessCalendarList calendars = Core.BusinessCalendars.BusinessCalendar.GetBusinessCalendars(dataSourceName, institutionID);
            return new CoreObjectListConverter<IBusinessCalendar, Core.BusinessCalendars.BusinessCalendar>(o => o, calendars);
        }
    }
}
