using System;
using System.Configuration;
using Meldanix.Data.DataProvider;
using Meldanix.Data.DataProvider.DatabaseManagement;
using Meldanix.Data.DataProvider.DatabaseOperation;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Utils;

namespace Meldanix.Data.Database
{
    /// <summary>
    /// Immutable class that stores properties of a data source
    /// </summary>
    public class DatabaseProperties : IEquatable<DatabaseProperties>
    {
        private ConnectionStringSettings _connectionStringSettings;
        private DatabaseManagementProvider _databaseManagement;
        private StoredProcedureCache _storeProcedureCache;
        private DatabaseOperationProvider _databaseOperationProvider;
        private QueryBuilderProvider _queryBuilderProvider;
        private DatabaseProviderFactory _databaseProviderFactory;

        protected DatabaseProperties()
        {
        }

        /// <summary>
        /// Name, connection string and provider name must all be non-empty, because Equals and
        /// GetHashCode read all three without null checks.
        /// </summary>
        internal DatabaseProperties(ConnectionStringSettings settings, OnBaseDatabaseOptions options = OnBaseDatabaseOptions.NotSpecified)
        {
            Guard.VerifyArgumentNotNull(settings, nameof(settings));
            Guard.StringIsNotNullOrEmpty(settings.ConnectionString, nameof(settings.ConnectionString));
            Guard.StringIsNotNullOrEmpty(settings.ProviderName, nameof(settings.ProviderName));
            Guard.StringIsNotNullOrEmpty(settings.Name, nameof(settings.Name));

            DatabaseProvider = DataProviderHandler.GetDatabaseProvider(settings);
            _connectionStringSettings = settings;
            OnBaseDatabaseOptions = options;
            // Matched case-insensitively against the ADO.NET ODBC invariant name.
            IsODBC = string.Equals(_connectionStringSettings.ProviderName, "System.Data.Odbc", StringComparison.OrdinalIgnoreCase);
        }

        internal StoredProcedureCache StoreProcedureCache
        {
            get
            {
                // Lazy creation is not locked, so two threads can each build a cache and one of
                // them is lost.
                if (_storeProcedureCache == null)
                {
                    _storeProcedureCache = new StoredProcedureCache();
                }

                return _storeProcedureCache;
            }
        }

        internal DatabaseProviderFactory DatabaseProviderFactory
        {
            get
            {
                if (_databaseProviderFactory == null)
                {
                    // Throws rather than returning null, so callers must set the factory first, as
                    // CreateProvidersDatabaseProperties and IsValidDataSource do.
                    throw new InvalidOperationException($"A {nameof(DatabaseProviderFactory)} instance has not been configured for data source [{DataSourceName}]");
                }

                return _databaseProviderFactory;
            }
            set => _databaseProviderFactory = value;
        }

        internal virtual DatabaseOperationProvider CreateDatabaseOperationProvider()
        {
            // Created once per properties object and reused; flag values are fixed at the first
            // call.
            if (_databaseOperationProvider == null)
            {
                // ConnectionStringSettings returns a fresh copy, so the provider cannot change
                // this object's stored settings.
                var configuration = new DatabaseOperationProviderConfiguration(ConnectionStringSettings)
                {
                    Use64BitIntegers = Supports64BitNumbers,
                    UseUnicode = SupportsUnicode,
                    IsOnBaseDatabase = IsOnBaseDatabase,
                    Logger = Utils.Logger.Instance,
                };

                _databaseOperationProvider = DatabaseProviderFactory.CreateDatabaseOperationProvider(configuration);
                
            }

            return _databaseOperationProvider;
        }

        internal virtual DatabaseManagementProvider CreateDatabaseManagementProvider()
        {
            if (_databaseManagement == null)
            {
                // IdentityCache and DatabaseName must be set before the first call, because the
                // provider is cached with these values.
                var configuration = new DatabaseManagementConfiguration
                {
                    Use64BitIntegers = Supports64BitNumbers,
                    UseUnicode = SupportsUnicode,
                    IsOnBaseDatabase = IsOnBaseDatabase,
                    IdentityCache = IdentityProvider,
                    DatabaseName = DatabaseName,
                };

                _databaseManagement = DatabaseProviderFactory.CreateDatabaseManagementProvider(configuration);
            }

            return _databaseManagement;
        }

        internal virtual QueryBuilderProvider CreateQueryBuilderProvider()
        {
            if (_queryBuilderProvider == null)
            {
                var configuration = new QueryBuilderProviderConfiguration
                {
                    Use64BitIntegers = Supports64BitNumbers,
                    UseUnicode = SupportsUnicode,
                    IsOnBaseDatabase = IsOnBaseDatabase,
                };

                _queryBuilderProvider = DatabaseProviderFactory.CreateQueryBuilderProvider(configuration);
            }

            return _queryBuilderProvider;
        }

        internal IdentityProvider IdentityProvider { get; set; }

        internal OnBaseDatabaseOptions OnBaseDatabaseOptions { get; }

        /// <summary>
        /// Gets the friendly name of the data source
        /// </summary>
        public string DataSourceName => ConnectionStringSettings.Name;

        /// <summary>
        /// Gets or sets the full name of the OnBase database
        /// </summary>
        internal string DatabaseName { get; set; }

        /// <summary>
        /// True if this database represents an OnBase database (i.e., DB Version table exists in database); false otherwise
        /// </summary>
        internal bool IsOnBaseDatabase { get; set; }

        /// <summary>
        /// Gets a value indicating whether if the database supports unicode
        /// </summary>
        public virtual bool SupportsUnicode =>
            (OnBaseDatabaseOptions & OnBaseDatabaseOptions.Support_Unicode) == OnBaseDatabaseOptions.Support_Unicode;

        /// <summary>
        /// Use the stored procedure to generate a key
        /// </summary>
        public virtual bool UseGenerateKeyStoredProcedure =>
            (OnBaseDatabaseOptions & OnBaseDatabaseOptions.UseKeyStoredProcedure) ==
            OnBaseDatabaseOptions.UseKeyStoredProcedure;

        /// <summary>
        /// Indicates if the Database Connection Properties indicate that the user is a read only user.
        /// </summary>
        public bool IsReadOnlyUser =>
            (OnBaseDatabaseOptions & OnBaseDatabaseOptions.IsReadOnlyUser) ==
            OnBaseDatabaseOptions.IsReadOnlyUser;

        /// <summary>
        /// Gets a value indicating whether if the database supports 64-bit data types
        /// </summary>
        public virtual bool Supports64BitNumbers =>
            (OnBaseDatabaseOptions & OnBaseDatabaseOptions.Support_64_bit_Integers) ==
            OnBaseDatabaseOptions.Support_64_bit_Integers;

        /// <summary>
        /// Enables and disables checks for the item number used in ItemTable when generating keys.  
        /// This is only used internally to verify that the next data object id is not already used in
        /// this itemtable and that the given DO_ID does not clash with the specified next_av
        /// If this is enabled this can cause exceptions to be thrown at runtime when consuming databases.
        /// </summary>
        public bool VerifyNextAvailableItemnum =>
            (OnBaseDatabaseOptions & OnBaseDatabaseOptions.VerifyNextAvailableItemnum) ==
            OnBaseDatabaseOptions.VerifyNextAvailableItemnum;

        /// <summary>
        /// If true, then the connection must be an ODBC connection
        /// </summary>
        [Obsolete("Use of ODBC is deprecated in Meldanix.Data")]
        public bool IsODBC { get; }

        /// <summary>
        /// Gets the DatabaseProvider type this database is running against.
        /// </summary>
        public virtual DatabaseProvider DatabaseProvider { get; internal set; }

        /// <inheritdoc />
        public bool Equals(DatabaseProperties other)
        {
            // Name, connection string and provider name compare ignoring case, and GetHashCode
            // hashes them the same way.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return string.Equals(ConnectionStringSettings.Name, other.ConnectionStringSettings.Name, StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(ConnectionStringSettings.ConnectionString, other.ConnectionStringSettings.ConnectionString, StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(ConnectionStringSettings.ProviderName, other.ConnectionStringSettings.ProviderName, StringComparison.OrdinalIgnoreCase) &&
                   OnBaseDatabaseOptions == other.OnBaseDatabaseOptions;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            var other = obj as DatabaseProperties;
            return other != null && Equals(other);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked
            {
                // FNV-1a style constants: 2166136261 as the offset basis, 16777619 as the prime;
                // unchecked allows the multiply to wrap.
                int hashCode = (int)2166136261;
                hashCode = (hashCode * 16777619) ^ StringComparer.OrdinalIgnoreCase.GetHashCode(ConnectionStringSettings.Name);
                hashCode = (hashCode * 16777619) ^ StringComparer.OrdinalIgnoreCase.GetHashCode(ConnectionStringSettings.ConnectionString);
                hashCode = (hashCode * 16777619) ^ StringComparer.OrdinalIgnoreCase.GetHashCode(ConnectionStringSettings.ProviderName);
                hashCode = (hashCode * 16777619) ^ OnBaseDatabaseOptions.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// A copy of the <see cref="System.Configuration.ConnectionStringSettings"/> that were configured for this <see cref="DatabaseProperties"/>
        /// </summary>
        public ConnectionStringSettings ConnectionStringSettings
        {
            get
            {
                // A new copy each time it is read, so changing the returned settings never changes
                // this object. Every read allocates one.
                return new ConnectionStringSettings(
                    _connectionStringSettings.Name,
                    _connectionStringSettings.ConnectionString,
                    _connectionStringSettings.ProviderName);
            }
        }
    }
}
