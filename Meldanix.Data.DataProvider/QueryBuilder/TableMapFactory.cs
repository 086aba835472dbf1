/*
 * Creates table maps that share one logger: Create() gives a top-level OuterTableMap, and
 * Create(outerMap) gives an InnerTableMap built over the given outer map.
 */
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    internal class TableMapFactory
    {
        private readonly Logger _logger;

        internal TableMapFactory(Logger logger)
        {
            _logger = logger;
        }

        internal OuterTableMap Create()
        {
            return new OuterTableMap(_logger);
        }

        internal InnerTableMap Create(TableMap outerMap)
        {
            return new InnerTableMap(outerMap, _logger);
        }
    }
}
