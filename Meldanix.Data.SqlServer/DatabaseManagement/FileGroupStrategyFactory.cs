/*
 * Picks the file group strategy that matches the database type given at construction. Each Create
 * call builds a new strategy. Managed instances get a strategy built from the schema services,
 * logging context and tablespace cache, while Azure SQL Database gets one that takes none of them.
 */
using Meldanix.Data.DataProvider.DatabaseManagement;

namespace Meldanix.Data.SqlServer.DatabaseManagement
{
    internal class FileGroupStrategyFactory
    {
        private SqlServerDatabaseType _databaseType;
        private SqlServerSchemaServices _schemaServices;
        private LoggingContext _loggingContext;
        private TablespaceCache _tablespaceCache;

        internal FileGroupStrategyFactory(SqlServerSchemaServices schemaServices, LoggingContext loggingContext, TablespaceCache tablespaceCache, SqlServerDatabaseType sqlServerDatabaseType)
        {
            _databaseType = sqlServerDatabaseType;
            _schemaServices = schemaServices;
            _loggingContext = loggingContext;
            _tablespaceCache = tablespaceCache;
        }

        internal IFileGroupStrategy Create()
        {
            switch(_databaseType)
            {
                case SqlServerDatabaseType.AzureSQLManagedInstance:
                    return new AzureManagedSqlServerFileGroupStrategy(_schemaServices, _loggingContext, _tablespaceCache);
                case SqlServerDatabaseType.AzureSQLDatabase:
                    return new AzureSqlServerFileGroupStrategy();
                // Any database type other than the two cases above gets this strategy, built from
                // the same three services.
                default:
                    return new SqlServerFileGroupStrategy(_schemaServices, _loggingContext, _tablespaceCache);
            }
        }
    }
}
