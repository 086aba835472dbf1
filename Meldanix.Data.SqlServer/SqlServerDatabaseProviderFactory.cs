/*
 * Builds the SQL Server query builder, operation, management and properties providers from their
 * configurations. Initialize registers an instance with the properties cache under the SqlServer
 * key; because the constructor is internal, that is how outside code obtains one. Each Create
 * method rejects a null configuration with ArgumentNullException before building anything.
 */
namespace Meldanix.Data.SqlServer
{
    using System.Configuration;
    using DataProvider;
    using DataProvider.DatabaseManagement;
    using DataProvider.DatabaseOperation;
    using Database;

    public sealed class SqlServerDatabaseProviderFactory : DatabaseProviderFactory
    {
        internal SqlServerDatabaseProviderFactory()
        {
        }

        public override DataProvider.QueryBuilder.QueryBuilderProvider CreateQueryBuilderProvider(
            DataProvider.QueryBuilder.QueryBuilderProviderConfiguration config)
        {
            Guard.VerifyArgumentNotNull(config, nameof(config));
            return new QueryBuilder.SqlServerQueryBuilderProvider(QueryBuilderConfiguration.Create(config),
                QueryBuilder.QueryNodeBuilderFactory.Instance);
        }

        public override DatabaseOperationProvider CreateDatabaseOperationProvider(
            DatabaseOperationProviderConfiguration config)
        {
            Guard.VerifyArgumentNotNull(config, nameof(config));
            // DataOperationConfiguration.Create runs twice, so the reader factory and the provider
            // each get their own configuration object holding equal values.
            var readerFactory = new DatabaseOperation.DatabaseReaderFactory(DataOperationConfiguration.Create(config));
            return new DatabaseOperation.SqlServerDatabaseOperationProvider(DataOperationConfiguration.Create(config), readerFactory);
        }

        public static void Initialize()
        {
            DatabasePropertiesCache.AddDatabaseProvider(DatabaseProvider.SqlServer,
                new SqlServerDatabaseProviderFactory());
        }

        public override DatabaseManagementProvider CreateDatabaseManagementProvider(
            DatabaseManagementConfiguration options)
        {
            Guard.VerifyArgumentNotNull(options, nameof(options));
            // The management provider receives the raw options, not a QueryBuilderConfiguration
            // made from them.
            return new DatabaseManagement.SqlServerDatabaseManagementProvider(options, QueryBuilder.QueryNodeBuilderFactory.Instance);
        }

        public override DatabasePropertiesProvider CreateDatabasePropertiesProvider(
            ConnectionStringSettings settings, LoggingContext logger)
        {
            // Only settings is checked; logger is passed on as given, even when it is null.
            Guard.VerifyArgumentNotNull(settings, nameof(settings));
            return new DatabaseManagement.SqlServerDatabasePropertiesProvider(settings, logger);
        }
    }
}
