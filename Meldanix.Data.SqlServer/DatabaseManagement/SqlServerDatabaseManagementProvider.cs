/*
 * Builds the SQL Server objects for database management from one configuration and one query-node
 * builder factory. Each public Create method that needs schema services builds its own
 * SqlServerSchemaServices for the given execution context, so nothing is shared between calls.
 * IsOnBaseDatabase in the configuration selects the OnBase type converters instead of the shared
 * SQL Server instances. CreateDatabaseModel wires the schema services, privilege checks,
 * tablespace cache and strategy factories into a SqlServerDatabase.
 */
using Meldanix.Data.DataProvider;
using Meldanix.Data.DataProvider.DatabaseManagement;
using Meldanix.Data.SqlServer.QueryBuilder;

namespace Meldanix.Data.SqlServer.DatabaseManagement
{
    internal class SqlServerDatabaseManagementProvider : DatabaseManagementProvider
    {
        private readonly DatabaseManagementConfiguration _databaseManagementConfiguration;
        private readonly QueryNodeBuilderFactory _queryNodeBuilderFactory;

        public SqlServerDatabaseManagementProvider(DatabaseManagementConfiguration databaseManagementConfiguration, QueryNodeBuilderFactory queryNodeBuilderFactory)
        {
            _databaseManagementConfiguration = databaseManagementConfiguration;
            _queryNodeBuilderFactory = queryNodeBuilderFactory;

        }

        public override DatabaseModel CreateDatabaseModel(
            ExecutionContext executionContext,
            LoggingContext loggingContext)
        {
            // This one schema services instance is handed to every object built below, so they all
            // query through the same execution context.
            SqlServerSchemaServices schemaServices = createSchemaService(executionContext);
            // Created per database model from this request's schema services, so each model
            // collects its own checks.
            SqlServerRequiredPrivileges requiredPrivileges = new SqlServerRequiredPrivileges(SqlServerPrivilegeFactory.Instance, schemaServices);
            // The database type is read once and passed to both strategy factories, so user
            // handling and file-group handling work from the same value.
            SqlServerDatabaseType SqlServerDatabaseType = schemaServices.GetDatabaseType();
            // One cache is given to both the file-group factory and the database, so a tablespace
            // marked as existing by one is seen by the other.
            TablespaceCache tablespaceCache = new TablespaceCache(schemaServices);
            UserCreationStrategyFactory userCreationStrategyFactory = new UserCreationStrategyFactory(schemaServices, loggingContext,
                SqlServerDatabaseType, schemaServices.IsContainedDatabase());
            FileGroupStrategyFactory fileGroupStrategyFactory = new FileGroupStrategyFactory(schemaServices, loggingContext, tablespaceCache, SqlServerDatabaseType);
            // The file-group strategy is chosen now, but the user creation factory is passed
            // unbuilt, because its Create takes the skip flag as an argument.
            return new SqlServerDatabase(schemaServices, loggingContext, executionContext, requiredPrivileges, tablespaceCache, 
                fileGroupStrategyFactory.Create(), userCreationStrategyFactory);
        }

        public override DatabaseServices CreateDatabaseServices(ExecutionContext executionContext)
        {
            Guard.VerifyArgumentNotNull(executionContext, "executionContext");
            return new SqlServerDatabaseServices(executionContext, _queryNodeBuilderFactory);
        }

        public override SchemaServices CreateSchemaServices(
            ExecutionContext executionContext,
            LoggingContext loggingContext)
        {
            return createSchemaService(executionContext);
        }

        public override TempTableService CreateTempTableService(ExecutionContext executionContext, LoggingContext loggingContext)
        {
            return new SqlServerTempTableService(createSchemaService(executionContext), _queryNodeBuilderFactory, getDataTypeStringConverter(), getDataTypeConverter(), loggingContext, executionContext);
        }

        private SqlServerSchemaServices createSchemaService(ExecutionContext executionContext)
        {
            getDataTypeStringConverter();
            // The database services and query builders inside the schema services use
            // QueryNodeBuilderFactory.Instance, not the factory passed to the constructor. For
            // OnBase configurations a new converter is built on each call.
            return new SqlServerSchemaServices(executionContext, getDataTypeStringConverter(), _databaseManagementConfiguration.IdentityCache, 
                _databaseManagementConfiguration.DatabaseName, 
                new SqlServerDatabaseServices(executionContext, QueryNodeBuilderFactory.Instance), QueryNodeBuilderFactory.Instance);
        }

        private DataTypeStringConverter getDataTypeStringConverter()
        {
            if (_databaseManagementConfiguration.IsOnBaseDatabase)
            {
                return new OnBaseDataTypeStringConverter(_databaseManagementConfiguration);
            }
            else
            {
                return SqlServerDataTypeStringConverter.Instance;
            }
        }

        private DataTypeConverter getDataTypeConverter()
        {
            if(_databaseManagementConfiguration.IsOnBaseDatabase)
            {
                return new OnBaseDataTypeConverter(QueryBuilderConfiguration.Create(_databaseManagementConfiguration));
            }
            else
            {
                return SqlServerDataTypeConverter.Instance;
            }
        }
    }
}
