/*
 * Holds a data source name and hands out a new database context for it on every request, after
 * registering the provider factory that matches the data source's database kind during
 * construction.
 */
using BRARENEX.Interop.Utilities;
using Meldanix.Data;
using Meldanix.Data.Oracle;
using Meldanix.Data.SqlServer;
using Guard = BRARENEX.Interop.Utilities.Guard;

namespace BRARENEX.Interop.OnBaseLeaseLocks.DatabaseContextProvider
{
    /// <inheritdoc />
    public sealed class DatabaseContextProvider : IDatabaseContextProvider
    {
        private readonly string _dataSource;

        /// <summary>
        /// Constructs an instance of a <see cref="DatabaseContextProvider"/>
        /// </summary>
        /// <param name="dataSource">The database source name.</param>
        public DatabaseContextProvider(string dataSource)
        {
            // Validation runs before the provider lookup, so a blank name never reaches the
            // properties cache.
            Guard.StringIsNotNullOrWhitespace(dataSource, nameof(dataSource));
            _dataSource = dataSource;
            var databaseProvider = Meldanix.Data.Database.DatabasePropertiesCache.GetDatabaseProvider(dataSource);
            // Only SqlServer and Oracle initialize a factory; NoDatabase, and any other provider
            // value, registers nothing and the constructor still succeeds.
            switch (databaseProvider)
            {
                case DatabaseProvider.NoDatabase:
                    break;
                case DatabaseProvider.SqlServer:
                    SqlServerDatabaseProviderFactory.Initialize();
                    break;
                case DatabaseProvider.Oracle:
                    OracleDatabaseProviderFactory.Initialize();
                    break;
            }
        }

        /// <inheritdoc />
        public DatabaseContext CreateDatabaseContext() => new DatabaseContext(_dataSource); //DatabaseContext implements IDisposable this is intentional.
    }
}
