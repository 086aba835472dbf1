using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Threading;
using Meldanix.Data.DataProvider;
using Meldanix.Data.DataProvider.DatabaseManagement;
using Meldanix.Data.DataProvider.DatabaseOperation;
using Meldanix.Data.Utils;

namespace Meldanix.Data.Database
{
    /// <summary>
    /// Cache used to store information about configured data sources
    /// </summary>
    public static class DatabasePropertiesCache
    {
        /// <summary>
        /// Keys ignore case, so "Main" and "main" name the same data source. Lazy with
        /// PublicationOnly lets several threads run the factory but keeps one result, and an
        /// exception is not cached.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Lazy<DatabaseProperties>> _cachedDatabaseProperties
            = new ConcurrentDictionary<string, Lazy<DatabaseProperties>>(StringComparer.OrdinalIgnoreCase);

        private static readonly ConcurrentDictionary<string, ConnectionStringSettings> _cachedConnectionStrings
            = new ConcurrentDictionary<string, ConnectionStringSettings>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Factories are keyed by provider type, and the first one registered for a type is kept.
        /// </summary>
        private static readonly ConcurrentDictionary<DatabaseProvider, DatabaseProviderFactory> _cachedDatabaseProviders
            = new ConcurrentDictionary<DatabaseProvider, DatabaseProviderFactory>();

        internal static bool RemoveDatabaseProperties(string dataSourceName)
        {
            Guard.StringIsNotNullOrEmpty(dataSourceName, nameof(dataSourceName));

            // Both caches are cleared, but only the result of the properties removal is returned.
            _cachedConnectionStrings.TryRemove(dataSourceName, out _);

            return _cachedDatabaseProperties.TryRemove(dataSourceName, out _);
        }

        internal static ConnectionStringSettings GetConnectionStringSettings(string dataSourceName)
        {
            Guard.StringIsNotNullOrEmpty(dataSourceName, nameof(dataSourceName));

            // Reading Value runs createDatabaseProperties on first access, which calls the
            // provider and can throw.
            if (_cachedDatabaseProperties.TryGetValue(dataSourceName, out var databaseProperties))
            {
                return databaseProperties.Value.ConnectionStringSettings;
            }

            throw new InvalidOperationException(StringFormatter
                .Invariant("Missing a valid ADO.NET connection string for data source '{0}'", dataSourceName));
        }

        /// <summary>
        /// Gets the current database properties of the given data source.
        /// </summary>
        /// <param name="dataSourceName">True data source name, not the value of DataSourceName in DatabaseContext</param>
        /// <returns>Current database properties</returns>
        public static DatabaseProperties GetDatabaseProperties(string dataSourceName)
        {
            Guard.StringIsNotNullOrEmpty(dataSourceName, nameof(dataSourceName));

            if (_cachedDatabaseProperties.TryGetValue(dataSourceName, out var databaseProperties))
            {
                return databaseProperties.Value;
            }

            // A data source that was never added gets this error rather than null.
            throw new InvalidOperationException(StringFormatter.Invariant("Missing a valid ADO.NET connection string for data source '{0}'", dataSourceName));
        }

        /// <summary>
        /// Checks if the DataSourceName exists in the cache
        /// </summary>
        public static bool DoesConnectionStringExist(string dataSourceName)
        {
            Guard.StringIsNotNullOrEmpty(dataSourceName, nameof(dataSourceName));
            return _cachedDatabaseProperties.ContainsKey(dataSourceName);
        }

        /// <summary>
        /// Refreshes the stored database properties for the given <paramref name="dataSourceName"/>.
        /// </summary>
        /// <param name="dataSourceName">Name of the DataSource to refresh properties for.</param>
        public static void RefreshDatabaseProperties(string dataSourceName)
        {
            Guard.StringIsNotNullOrEmpty(dataSourceName, nameof(dataSourceName));

            if (_cachedDatabaseProperties.TryGetValue(dataSourceName, out var props))
            {
                // TryUpdate only replaces the entry that was read; if another thread changed it
                // meanwhile, this refresh is dropped. The new Lazy does not run until next read.
                _cachedDatabaseProperties.TryUpdate(dataSourceName,
                    new Lazy<DatabaseProperties>(() => createDatabaseProperties(props.Value.ConnectionStringSettings),
                        LazyThreadSafetyMode.PublicationOnly),
                    props);
            }
        }

        /// <summary>
        /// Adds the ConnectionString if it does not already exists and if the DatabaseProviderName is supported
        /// </summary>
        public static bool AddConnectionString(ConnectionStringSettings connectionString)
        {
            Guard.VerifyArgumentNotNull(connectionString, nameof(connectionString));
            Guard.StringIsNotNullOrEmpty(connectionString.Name, nameof(ConnectionStringSettings.Name));

            // An unsupported provider returns false instead of throwing, unlike
            // GetOrAddDatabaseProperties.
            if (DataProviderHandler.GetDatabaseProvider(connectionString) == DatabaseProvider.None)
            {
                return false;
            }

            // The clone is captured so later changes to the caller's settings do not affect the
            // properties built on first read.
            var clone = new ConnectionStringSettings(connectionString.Name, connectionString.ConnectionString, connectionString.ProviderName);
            _cachedConnectionStrings.TryAdd(connectionString.Name, connectionString);

            // False when the name is already cached; the existing entry is kept and not
            // overwritten.
            return _cachedDatabaseProperties.TryAdd(connectionString.Name,
                new Lazy<DatabaseProperties>(() => createDatabaseProperties(clone), LazyThreadSafetyMode.PublicationOnly));
        }

        /// <summary>
        /// Gets database properties for the ConnectionString if it exists or caches the result
        /// </summary>
        internal static DatabaseProperties GetOrAddDatabaseProperties(ConnectionStringSettings connectionString)
        {
            Guard.VerifyArgumentNotNull(connectionString, nameof(connectionString));
            Guard.StringIsNotNullOrEmpty(connectionString.Name, nameof(ConnectionStringSettings.Name));

            if (DataProviderHandler.GetDatabaseProvider(connectionString) == DatabaseProvider.None)
            {
                throw new NotSupportedException(StringFormatter.Invariant("The {0} database provider for data source {1} is unsupported.", connectionString.ProviderName, connectionString.Name));
            }

            var clone = new ConnectionStringSettings(connectionString.Name, connectionString.ConnectionString, connectionString.ProviderName);
            _cachedConnectionStrings.TryAdd(connectionString.Name, connectionString);

            // GetOrAdd can run the value factory more than once under contention, but only one
            // Lazy is stored, and its Value is what is returned.
            return _cachedDatabaseProperties.GetOrAdd(connectionString.Name,
                key => new Lazy<DatabaseProperties>(() => createDatabaseProperties(clone),
                        LazyThreadSafetyMode.PublicationOnly)).Value;
        }

        private static DatabaseProperties createDatabaseProperties(ConnectionStringSettings connectionString)
        {
            var databaseProviderFactory = GetDatabaseProviderFactory(DataProviderHandler.GetDatabaseProvider(connectionString));

            var databasePropertiesProvider = databaseProviderFactory.CreateDatabasePropertiesProvider(connectionString, new LoggingContext(Logger.Instance));
            var onBaseDbProps = databasePropertiesProvider.GetOnBaseDatabaseProperties();

            bool isOnbase = false;
            OnBaseDatabaseOptions dbOptions = OnBaseDatabaseOptions.NotSpecified;

            // Null means the database is not an OnBase database, so all options stay NotSpecified.
            if (onBaseDbProps != null)
            {
                // set flags from DB_Version where values are set
                isOnbase = true;

                if (onBaseDbProps.IsReadOnlyUser)
                {
                    dbOptions |= OnBaseDatabaseOptions.IsReadOnlyUser;
                }
                if (onBaseDbProps.Supports64BitIntegers)
                {
                    dbOptions |= OnBaseDatabaseOptions.Support_64_bit_Integers;
                }
                if (onBaseDbProps.SupportsUnicode)
                {
                    dbOptions |= OnBaseDatabaseOptions.Support_Unicode;
                }
                if (onBaseDbProps.VerifyNextAvailableItemnum)
                {
                    dbOptions |= OnBaseDatabaseOptions.VerifyNextAvailableItemnum;
                }
            }

            // Unicode and 64-bit flags come only from the database here; the key stored procedure
            // flag is never set by this path.
            return CreateProvidersDatabaseProperties(connectionString, databaseProviderFactory, databasePropertiesProvider, isOnbase, dbOptions);
        }

        internal static DatabaseProperties CreateProvidersDatabaseProperties(ConnectionStringSettings connectionString,
            DatabaseProviderFactory databaseProviderFactory,
            DatabasePropertiesProvider databasePropertiesProvider,
            bool isOnbase,
            OnBaseDatabaseOptions onBaseDatabaseOptions)
        {
            var databaseProperties = new DatabaseProperties(connectionString, onBaseDatabaseOptions)
            {
                IsOnBaseDatabase = isOnbase,
                DatabaseProviderFactory = databaseProviderFactory,
                IdentityProvider = IdentityProvider.Create(databasePropertiesProvider),
                DatabaseName = databasePropertiesProvider.GetDatabaseName()
            };

            // Each new properties object registers a fresh time entry for its data source name.
            DatabaseTimeCache.AddDatabaseTime(databaseProperties.DataSourceName, new DatabaseTimeInfo());

            return databaseProperties;
        }

        /// <summary>
        /// Gets the current user logged on to the database specified in the DatabaseContext
        /// </summary>
        /// <param name="context">Configured database and user to get the current user of.</param>
        /// <returns>Current user.</returns>
        public static string GetCurrentLoggedUser(DatabaseContext context)
        {
            Guard.VerifyArgumentNotNull(context, nameof(context));

            return context.DatabaseProperties.CreateDatabaseManagementProvider().CreateDatabaseServices(new DataProvider.DatabaseManagement.ExecutionContext(context))
                .GetCurrentLoggedUser();
        }

        /// <summary>
        /// Checks the dataSourcename exists and that a connection successfully works
        /// </summary>
        /// <param name="dataSourceName">True data source name, not the value of DataSourceName in DatabaseContext</param>
        /// <returns>Whether the provided data source is configured and connects successfully</returns>
        /// <remarks>This method will not throw an exception.  If the given dataSourceName does not exist
        /// or the DataProvider is invalid or the connection fails the method will return false.</remarks>
        /// <exception cref="ArgumentNullException">Thrown if dataSourceName is null.</exception>
        public static bool IsValidDataSource(string dataSourceName)
        {
            Guard.VerifyArgumentNotNull(dataSourceName, nameof(dataSourceName));

            // The guard only rejects null, so an empty name is caught here and logged instead of
            // thrown.
            if (!string.IsNullOrEmpty(dataSourceName) && _cachedDatabaseProperties.ContainsKey(dataSourceName))
            {
                DatabaseConnection connection = null;
                try
                {
                    DatabaseProperties props = GetDatabaseProperties(dataSourceName);
                    if (props != null && props.DatabaseProvider != DatabaseProvider.None)
                    {
                        // The connection is opened only to prove it works, and the finally block
                        // disposes it straight away.
                        connection = props.CreateDatabaseOperationProvider().CreateWithLogging(Logger.Instance, dataSourceName);
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogError($"An exception occurred validating data source {dataSourceName}", ex);
                }
                finally
                {
                    // Runs after return true as well, so a successful check never leaves the
                    // connection open.
                    connection?.Dispose();
                }
            }
            else
            {
                Logger.Instance.LogError("No ConnectionString cached for DataSource " + dataSourceName);
            }

            return false;
        }

        /// <summary>
        /// Checks the dataSourcename exists and that a connection successfully works
        /// </summary>
        /// <returns>Whether the provided data source is configured and connects successfully</returns>
        /// <remarks>This method will not throw an exception.  If the given dataSourceName does not exist
        /// or the DataProvider is invalid or the connection fails the method will return false.</remarks>
        /// <exception cref="ArgumentNullException">Thrown if connectionString is null.</exception>
        public static bool IsValidDataSource(ConnectionStringSettings connectionString)
        {
            Guard.VerifyArgumentNotNull(connectionString, nameof(connectionString));

            DatabaseConnection connection = null;
            try
            {
                // These properties are built outside the cache, so validating here never adds the
                // data source.
                var props = new DatabaseProperties(connectionString);
                if (props.DatabaseProvider != DatabaseProvider.None)
                {
                    // Must come before CreateDatabaseOperationProvider, which throws if no factory
                    // is set.
                    props.DatabaseProviderFactory = GetDatabaseProviderFactory(props.DatabaseProvider);
                    connection = props.CreateDatabaseOperationProvider().CreateWithLogging(Logger.Instance, connectionString.Name);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.LogError($"An exception occurred validating data source {connectionString.Name}", ex);
            }
            finally
            {
                connection?.Dispose();
            }

            return false;
        }

        /// <summary>
        /// Is this server collating to the correct OnBase collation
        /// </summary>
        public static bool IsValidCollation(DatabaseContext databaseContext)
        {
            Guard.VerifyArgumentNotNull(databaseContext);

            return databaseContext.DatabaseProperties.CreateDatabaseManagementProvider()
                .CreateDatabaseServices(new DataProvider.DatabaseManagement.ExecutionContext(databaseContext)).IsValidDatabaseCollation();
        }

        internal static bool AddDatabasePropertiesToCache(DatabaseProperties props)
        {
            _cachedConnectionStrings.TryAdd(props.ConnectionStringSettings.Name, props.ConnectionStringSettings);

            // The Lazy wraps an already-built object, so no provider call happens on first read.
            return _cachedDatabaseProperties.TryAdd(props.DataSourceName,
                new Lazy<DatabaseProperties>(() => props));
        }

        /// <summary>
        /// Gets a DatabaseProvider based on supported DatabaseProviders given and the data source name
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <returns>DatabaseProvider value for the given data source.</returns>
        public static DatabaseProvider GetDatabaseProvider(string dataSourceName)
        {
            Guard.StringIsNotNullOrEmpty(dataSourceName, nameof(dataSourceName));

            // A missing name leaves the settings null, and that null is passed on to
            // DataProviderHandler.
            _cachedConnectionStrings.TryGetValue(dataSourceName, out var connectionStringSettings);
            return DataProviderHandler.GetDatabaseProvider(connectionStringSettings);
        }

        /// <summary>
        /// Gets a DatabaseProvider based on the connection string given
        /// </summary>
        /// <param name="settings">Settings to check against.</param>
        /// <returns>DatabaseProvider value matching the given connection string settings.</returns>
        /// <exception cref="ArgumentNullException">Thrown if settings is null.</exception>
        public static DatabaseProvider GetDatabaseProvider(ConnectionStringSettings settings)
        {
            Guard.VerifyArgumentNotNull(settings, nameof(settings));
            return DataProviderHandler.GetDatabaseProvider(settings);
        }

        internal static DatabaseProviderFactory GetDatabaseProviderFactory(DatabaseProvider provider)
        {
            if (!_cachedDatabaseProviders.TryGetValue(provider, out var returnFactory))
            {
                 throw new InvalidOperationException(
                     $"A {typeof(DatabaseProviderFactory).Name} instance has not been configured for the provider name '{provider}'");
            }

            return returnFactory;
        }

        /// <summary>
        /// Add the database provider class that provides Database Operation, QueryBuilder and DatabaseManagement
        /// </summary>
        public static void AddDatabaseProvider(DatabaseProvider provider, DatabaseProviderFactory factory)
        {
            Guard.VerifyArgumentNotNull(factory, nameof(factory));

            // Runs on every registration, before the factory is stored.
            EncodingHandler.RegisterEncoding();

            // A second factory for the same provider is ignored without an error.
            _cachedDatabaseProviders.TryAdd(provider, factory);
        }

        internal static bool RemoveDatabaseProvider(DatabaseProvider provider)
        {
            return _cachedDatabaseProviders.TryRemove(provider, out _);
        }
    }
}
