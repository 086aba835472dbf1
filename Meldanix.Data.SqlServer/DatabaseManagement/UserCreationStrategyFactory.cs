/*
 * Chooses how database users are handled for one schema services instance, based on the server's
 * database type and on whether the database is contained.
 */
using Meldanix.Data.DataProvider.DatabaseManagement;

namespace Meldanix.Data.SqlServer.DatabaseManagement
{
    internal class UserCreationStrategyFactory
    {
        private SqlServerDatabaseType _databaseType;
        private SqlServerSchemaServices _schemaServices;
        private LoggingContext _loggingContext;
        private bool _isContained;
        protected UserCreationStrategyFactory() { }

        internal UserCreationStrategyFactory(SqlServerSchemaServices schemaServices, LoggingContext loggingContext, SqlServerDatabaseType sqlServerDatabaseType, bool isContained)
        {
            _databaseType = sqlServerDatabaseType;
            _schemaServices = schemaServices;
            _loggingContext = loggingContext;
            _isContained = isContained;        
        }

        internal virtual IUserCreationStrategy Create(bool skipUserCreation)
        {
            // Skipping takes priority, so a contained database or Azure SQL Database with
            // skipUserCreation true still gets the skip strategy, which only checks that users
            // exist. Otherwise a contained database or Azure SQL Database gets contained users
            // without logins, and any other database gets logins plus users.
            if (skipUserCreation)
            {
                return new SkipUserCreationStrategy(_schemaServices);
            }
            else if (_isContained || SqlServerDatabaseType.AzureSQLDatabase == _databaseType)
            {
                return new ContainedUserCreationStrategy(_schemaServices, _loggingContext);
            }
            else
            {
                return new UserCreationStrategy(_schemaServices, _loggingContext);
            }
        }

    }
}
