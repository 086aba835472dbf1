/*
 * Returns an IDisposableResults that still holds a live DataObjectLoader over the reader, paired
 * with a prepared ProvidersAggregateDataObject. Unlike the other loaders, Load does not dispose
 * its loader but hands it to DisposableResults. Each Load call prepares the same aggregate
 * instance held in the field.
 */
using Meldanix.Data.DataOperation;
using Meldanix.Data.DataProvider.DatabaseOperation;
using Meldanix.Data.Utils;
using System.Collections.Generic;

namespace Meldanix.Data
{
    /// <summary>
    /// Loads internal use only loader for use with the Meldanix.Data.DataProvider reader wrapper.
    /// Although this keeps loading logic separated, there are many concessions here to support
    /// legacy code paths and APIs.
    /// </summary>
    internal class ProvidersDisposableResultsLoader : DataLoader<IDisposableResults>
    {
        private readonly ProvidersAggregateDataObject _providersAggregate;
        private readonly IEnumerable<DatabaseColumn> _projectedColumns;
        private readonly string _dataSourceName;

        internal ProvidersDisposableResultsLoader(string dataSourceName, ProvidersAggregateDataObject providersAggregate,
            IEnumerable<DatabaseColumn> projectedColumns, Utils.Logger logger) : base(logger)
        {
            // The name must be non-empty because it is passed to DataReaderFactory.Create to pick
            // the reader wrapper.
            Guard.StringIsNotNullOrEmpty(dataSourceName, "dataSourceName");
            Guard.VerifyArgumentNotNull(providersAggregate, "providersAggregate");
            Guard.VerifyArgumentNotNull(projectedColumns, "projectedColumns");

            _providersAggregate = providersAggregate;
            _projectedColumns = projectedColumns;
            _dataSourceName = dataSourceName;
        }

        internal override IDisposableResults Load(DatabaseReader reader)
        {
            // The raw reader.DataReader is wrapped by the factory for this data source, then
            // adapted for DataObjectLoader.
            var adapter = new DataReaderAdapter(DataReaderFactory.Create(_dataSourceName, reader.DataReader));

            var loader = new DataObjectLoader(adapter, null, _projectedColumns, Logger);
            // The aggregate is prepared against this loader before the results are handed out.
            _providersAggregate.PrepareForLoad(loader);

            // No using block here, because disposing the loader is left to whoever holds the
            // returned results.
            return new DisposableResults(loader, _providersAggregate);
        }
    }
}
