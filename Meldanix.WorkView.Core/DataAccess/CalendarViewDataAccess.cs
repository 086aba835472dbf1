/*
 * Reads every calendar view row from a data source in calendar name order and wraps each in a
 * CalendarView that carries the data source name and the shared data object helper.
 */
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.WorkView.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Common;
using Meldanix.Common.Core;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.DataAccess
{
    /// <summary>
    /// Calendar view data access.
    /// </summary>
    internal class CalendarViewDataAccess : DataAccessBase, ICalendarViewDataAccess
    {
        private readonly IDataObjectHelper _dataObjectHelper;

        /// <summary>
        /// Selects all rmcalendarview columns sorted by CALENDARNAME; GetCalendarViews is its only
        /// user.
        /// </summary>
        private IQuery _getAllAttributeMasks = Select.Columns(rmcalendarview.Columns.All).From<rmcalendarview>().OrderAscendingBy.Column(rmcalendarview.Columns.CALENDARNAME).EndQuery;

        #region Constructor/Destructor/Dispose

        /// <summary>
        /// Constructs a <see cref="CalendarViewDataAccess" /> instance.
        /// </summary>
        public CalendarViewDataAccess(IDataObjectHelper dataObjectHelper)
        {
            // Stored for every CalendarView that GetCalendarViews creates.
            Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));
            _dataObjectHelper = dataObjectHelper;
        }

        #endregion

        /// <summary>
        /// Gets every Calendar View defined in the <see cref="rmcalendarview" /> table.
        /// </summary>
        /// <param name="dataSourceName">The datasource name.</param>
        /// <returns>Every Calendar View defined in the <see cref="rmcalendarview" /> table.</returns>
        public ICoreObjectList<ICalendarView> GetCalendarViews(string dataSourceName)
        {
            // Checked before a context is opened; an empty table returns an empty list rather than
            // null.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
        
            CoreObjectList<ICalendarView> calViews = new CoreObjectList<ICalendarView>();

            DatabaseContext databaseContext = GetNewDatabaseContext(dataSourceName);
            IEnumerable<AggregateDataObject> queryResult = databaseContext.Execute(_getAllAttributeMasks);
            foreach (AggregateDataObject aggregateDataObject in queryResult)
            {
                // Each view keeps the data source name it was read from.
                CalendarView mask = new CalendarView(dataSourceName, aggregateDataObject.GetDataObject<rmcalendarview>(), _dataObjectHelper);
                calViews.Add(mask);
            }

            return calViews;
        }

    }
}
