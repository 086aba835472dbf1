/*
 * Reads every row of a reader into a list, reusing one ProvidersAggregateDataObject as a row
 * buffer. That object is prepared once against the DataObjectLoader, filled on each row, and
 * copied into the list.
 */
using Meldanix.Data.DataProvider.DatabaseOperation;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Utils;
using System.Collections.Generic;

namespace Meldanix.Data
{
    /// <summary>
    /// Generic <see cref="AggregateDataObject"/>  class for performance enhancements.
    /// </summary>
    internal class ProvidersAggregateDataObjectLoader
    {
        private ProvidersAggregateDataObject _aggregateDataObject;
        private Logger _logger;
        private IEnumerable<DatabaseColumn> _projectedColumns;

        internal ProvidersAggregateDataObjectLoader(ProvidersAggregateDataObject aggregateDataObject, IEnumerable<DatabaseColumn> projectedColumns, Logger logger)
        {
            _logger = logger;
            _aggregateDataObject = aggregateDataObject;
            _projectedColumns = projectedColumns;
        }

        internal IEnumerable<AggregateDataObject> Load(DatabaseReader reader)
        {
            // The capacity of 256 only presizes the list, which grows past it as needed.
            var list = new List<AggregateDataObject>(256);

            using (var loader = new DataObjectLoader(reader, null, _projectedColumns, _logger))
            {
                var providersAggregateData = _aggregateDataObject;

                providersAggregateData.PrepareForLoad(loader);

                while (loader.Read())
                {
                    loader.Load(providersAggregateData);

                    // The stored item is what CopyAfterLoading returns, because the same
                    // providersAggregateData instance is reloaded on the next row.
                    list.Add(providersAggregateData.CopyAfterLoading());
                }
            }

            // The list is fully built and the loader disposed before returning; a reader with no
            // rows gives an empty list.
            return list;
        }
    }
}
