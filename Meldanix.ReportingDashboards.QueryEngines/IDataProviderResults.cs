namespace Meldanix.ReportingDashboards.QueryEngines
{
    using System.Collections.Generic;
    using System.ComponentModel;

    using Meldanix.ReportingDashboards.Shared.Data;

    /// <summary>
    /// The results from executing data queries.
    /// </summary>
    public interface IDataProviderResults : IEnumerable<IRDDataRow>, ITypedList
    {
        /// <summary>
        /// Gets the ID of the data provider used to generate the results.
        /// </summary>
        long DataProviderID { get; }

        /// <summary>
        /// Gets the total number of rows in the results.  If not all rows are available locally
        /// (e.g. if the data source supports paging), this value is the total number of all
        /// results from the source.
        /// </summary>
        long Count { get; }

        /// <summary>
        /// Gets the total number of items in the results that can be determined by counting them.
        /// This value is NULL if the true value cannot be known without asking the results object
        /// to enumerate through all available rows, which may not be correct in the case of remote
        /// data sources that support paging.
        /// </summary>
        long? CountFromEnumerator { get; }

        /// <summary>
        /// Gets the data source from which the data was retrieved.
        /// </summary>
        string DataSourceName { get; }

        /// <summary>
        /// Gets the columns that were present in the results.
        /// </summary>
        IRDColumnCollection Columns { get; }

        /// <summary>
        /// Gets the row limit that was used to generate these results, if any.
        /// </summary>
        long RowLimit { get; }
    }
}
