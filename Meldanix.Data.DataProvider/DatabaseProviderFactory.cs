/*
 * Declares the top-level abstract factory that a concrete data provider implements. Each method
 * returns one of the provider's component factories: query building, database operations, database
 * management or database properties. The properties factory is built from System.Configuration
 * connection string settings and a logging context instead of a configuration object.
 */
using Meldanix.Data.DataProvider.DatabaseManagement;
using Meldanix.Data.DataProvider.DatabaseOperation;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Database;
using Meldanix.Data.Utils;

using System.Configuration;

namespace Meldanix.Data.DataProvider
{
    public abstract class DatabaseProviderFactory
    {
        public abstract QueryBuilderProvider CreateQueryBuilderProvider(QueryBuilderProviderConfiguration config);
        public abstract DatabaseOperationProvider CreateDatabaseOperationProvider(DatabaseOperationProviderConfiguration config);
        public abstract DatabaseManagementProvider CreateDatabaseManagementProvider(DatabaseManagementConfiguration options);
        public abstract DatabasePropertiesProvider CreateDatabasePropertiesProvider(ConnectionStringSettings settings, LoggingContext logger);
    }
}
