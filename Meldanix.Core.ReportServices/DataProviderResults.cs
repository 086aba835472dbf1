using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Meldanix.Core;
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.ReportingDashboards.QueryEngines;

namespace Meldanix.Core.ReportServices
{
    /// <summary>
    /// A holder class for the results of the Query.
    /// </summary>
    public abstract class DataProviderResults : IDataProviderResults
    {
        /// <summary>
        /// a constructor created by the core group.
        /// </summary>
        /// <param name="session">Current Session</param>
        /// <param name="engine">on what source did this query execute</param>
        /// <param name="executeParams">The parameters that were used in the query.</param>
        public DataProviderResults(ISession session,
                               Core.ReportServices.QueryEngines.QueryEngine engine,
                               ExecuteQueryParams executeParams)
        {
            this.Session = session;
            this.QueryEngine = engine;
            this.ExecuteQueryParams = executeParams;

            // The data source service is resolved through the service provider each time this
            // runs. If no service is registered, the required lookup fails and construction does
            // not complete.
            var coreAbsDataSource = Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<ICoreAbsDataSource>();
            // Worked example: session local time 10:07 and database time 08:00 give 2:07, which
            // rounds to the nearest 15 minutes as 2:00. Rounding absorbs small clock drift between
            // the two reads.
            this.UserLocalTimeOffsetFromDB = UtilityMethods.RoundToNearestMinutes(Module.GetSessionLocalTime(session) - coreAbsDataSource.GetDataSourceTime(executeParams.ReportingDataSource), 15);
        }

        /// <summary>
        /// Current Session
        /// </summary>
        public ISession Session { get; private set; }

        /// <summary>
        /// Parameters that were used in the query.
        /// </summary>
        public ExecuteQueryParams ExecuteQueryParams { get; private set; }

        /// <summary>
        /// The QueryEngine was used to execute the query.
        /// </summary>
        public Meldanix.Core.ReportServices.QueryEngines.QueryEngine QueryEngine { get; private set; }

        /// <summary>
        /// This is how many minutes the user must subtract (or add if
        /// negative) to get the local time when the users local time is taken from the DB.
        /// </summary>
        public TimeSpan UserLocalTimeOffsetFromDB { get; private set; }

        /// <summary>
        /// Column Definitions
        /// </summary>
        public IRDColumnCollection Columns
        {
            // This is not cached. The column collection is built again on every read, and that
            // includes each GetItemProperties call.
            get { return this.ExecuteQueryParams.GetRDColumnCollection(this.Session, this.QueryEngine); }
        }

        /// <summary>
        /// The ID of the Query driving the results.
        /// </summary>
        public long DataProviderID { get { return this.ExecuteQueryParams.DataProvider != null ? this.ExecuteQueryParams.DataProvider.ID : 0; } }

        /// <summary>
        /// Query driving the results.
        /// </summary>
        public IDataProvider DataProvider { get {  return this.ExecuteQueryParams.DataProvider; } }

        /// <summary>
        /// Reporting DataSource Used by this.
        /// </summary>
        public string DataSourceName { get {  return this.ExecuteQueryParams.ReportingDataSource; } }

        /// <summary>
        /// How many rows will be return from this query.
        /// </summary>
        public long Count { get { return this.QueryEngine.ExecuteQueryCount(this.Session, this.ExecuteQueryParams); } }

        /// <summary>
        /// This count is based on the enumeration of IRDDataRows.
        /// </summary>
        public Nullable<long> CountFromEnumerator { get; internal set; }

        /// <summary>
        /// Maxmium number of rows that were allowed to be returned.
        /// </summary>
        public long RowLimit { get { return this.ExecuteQueryParams.QueryRowLimit; } }

        /// <summary>
        /// Returns an enumerator to loop through all of the IRDDataRow records.
        /// </summary>
        /// <returns>Enumerator for the results.</returns>
        public IEnumerator<IRDDataRow> GetEnumerator()
        {
            // Each call asks the subclass for a new enumerator, so the rows can be enumerated more
            // than once.
            return this.NewEnumerator();
        }

        /// <summary>
        /// Returns an enumerator to loop through all of the IRDDataRow records.
        /// </summary>
        /// <returns>Enumerator for the results.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator to loop through all of the IRDDataRow records.
        /// </summary>
        /// <returns>Enumerator for the results.</returns>
        protected abstract IEnumerator<IRDDataRow> NewEnumerator();

        /// <inheritdoc/>
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            // The list accessors are ignored, and the properties always describe the top-level
            // result columns.
            return this.Columns.GetPropertyDescriptors();
        }

        /// <inheritdoc/>
        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return this.DataSourceName;
        }
    }
}
