namespace Meldanix.Data.Oracle
{
    using System.Configuration;
    using Meldanix.Data.DataProvider;
    using Meldanix.Data.DataProvider.DatabaseManagement;
    using Meldanix.Data.DataProvider.DatabaseOperation;
    using Meldanix.Data.DataProvider.QueryBuilder;
    using Meldanix.Data.Database;
    using Meldanix.Data.Oracle.DatabaseManagement;
    using Meldanix.Data.Oracle.DatabaseOperation;
    using Meldanix.Data.Oracle.QueryBuilder;

    /// <summary>
    /// Factory for getting classes the interaction with Oracle databases.
    /// </summary>
    public sealed class OracleDatabaseProviderFactory : DatabaseProviderFactory
    {
        /// <summary>
        /// Internal, so instances come only from Initialize.
        /// </summary>
        internal OracleDatabaseProviderFactory() : base() { }

        /// <summary>
        /// Provides engine used for database operations on Oracle.
        /// </summary> 
        /// <param name="config">Configurations for database operations.</param>
        /// <returns>Oracle Database operation engine.</returns>
        public override DatabaseOperationProvider CreateDatabaseOperationProvider(DatabaseOperationProviderConfiguration config)
        {
            Guard.VerifyArgumentNotNull(config, nameof(config));

            // The reader factory takes the OnBase flag so reading follows the same database kind
            // as the configuration.
            var databaseReaderFactory = new DatabaseReaderFactory(config.IsOnBaseDatabase);
            return new OracleDatabaseOperationProvider(config, databaseReaderFactory);
        }

        /// <summary>
        /// Provides engine used to assemble queries for operations on Oracle.
        /// </summary>
        /// <param name="config">Configurations for the query builder operations.</param>
        /// <returns>Oracle query builder engine.</returns>
        public override QueryBuilderProvider CreateQueryBuilderProvider(QueryBuilderProviderConfiguration config)
        {
            Guard.VerifyArgumentNotNull(config, nameof(config));
            // The provider configuration is copied into the internal configuration before choosing
            // a converter, because the OnBase converter keeps it for its Unicode and integer-width
            // settings.
            var queryBuilderConfiguration = QueryBuilderConfiguration.Create(config);
            var dataTypeConverter = getDataTypeConverter(queryBuilderConfiguration);
            return new OracleQueryBuilderProvider(QueryNodeBuilderFactory.Instance, dataTypeConverter);
        }

        /// <summary>
        /// OnBase databases get a new converter per configuration; others share one stateless
        /// singleton.
        /// </summary>
        private static DataTypeConverter getDataTypeConverter(QueryBuilderConfiguration queryBuilderConfiguration)
        {
            if (queryBuilderConfiguration.IsOnBaseDatabase)
            {
                return new OnBaseDataTypeConverter(queryBuilderConfiguration);
            }

            return OracleDataTypeConverter.Instance;
        }
        /// <summary>
        /// Adds the Oracle provider to the list of <see cref="DatabaseProviderFactory"/>. This will be used based on the <see cref="ConnectionStringSettings.ProviderName"/> on 
        /// <see cref="ConnectionStringSettings"/> used when a Oracle connection is created. Matching the provider in the factory to the provider in the <see cref="ConnectionStringSettings"/>.
        /// Calling this will allow the API to be used with an Oracle database.
        /// </summary>
        public static void Initialize()
        {
            // Tracing is applied before the provider is registered, so it is set by the time any
            // connection is created through it. Calling Initialize again repeats both steps.
            OracleTraceSetup.ConfigureTraceInformation();
            DatabasePropertiesCache.AddDatabaseProvider(DatabaseProvider.Oracle, new OracleDatabaseProviderFactory());
        }

        /// <summary>
        /// Provides engine used to run management commands on Oracle databases.
        /// </summary>
        /// <param name="options">Configurations for the database management operations.</param>
        /// <returns>Oracle database management engine.</returns>
        public override DatabaseManagementProvider CreateDatabaseManagementProvider(DatabaseManagementConfiguration options)
        {
            Guard.VerifyArgumentNotNull(options, nameof(options));

            // The factory instance is shared rather than created per call.
            return new OracleDatabaseManagementProvider(options, QueryNodeBuilderFactory.Instance);
        }

        /// <summary>
        /// Creates a new <see cref="OracleDatabasePropertiesProvider"/>.
        /// </summary>
        /// <param name="settings">The connection string settings to use.</param>
        /// <param name="logger">The logger to use for logging.</param>
        /// <returns>New instance of <see cref="OracleDatabasePropertiesProvider"/>.</returns>
        public override DatabasePropertiesProvider CreateDatabasePropertiesProvider(ConnectionStringSettings settings, LoggingContext logger)
        {
            // No null check here, unlike the other create methods.
            return new OracleDatabasePropertiesProvider(settings, logger);
        }
    }
}
