/*
 * Builds the Oracle objects used for database management from one configuration and one query
 * builder factory. Each Create method makes new instances for the given execution context.
 * CreateDatabaseModel pairs new schema services with a new OracleRequiredPrivileges and passes
 * both to OracleDatabase. A configuration flag selects which data type converters are used.
 */
using Meldanix.Data.DataProvider;
using Meldanix.Data.DataProvider.DatabaseManagement;
using Meldanix.Data.Oracle.QueryBuilder;

namespace Meldanix.Data.Oracle.DatabaseManagement
{
    internal class OracleDatabaseManagementProvider : DatabaseManagementProvider
    {
        public OracleDatabaseManagementProvider( DatabaseManagementConfiguration databaseManagementConfiguration,
            QueryNodeBuilderFactory queryNodeBuilderFactory ) :
            base()
        {
            _databaseManagementConfiguration = databaseManagementConfiguration;
            _queryNodeBuilderFactory = queryNodeBuilderFactory;
        }

        public override DatabaseModel CreateDatabaseModel( ExecutionContext executionContext,
            LoggingContext loggingContext )
        {
            var schemaServices = createSchemServices( executionContext );

            // Created per database model from this request's schema services, so each model
            // collects its own checks.
            var requiredPrivileges = new OracleRequiredPrivileges( OraclePrivilegeFactory.Instance, schemaServices );

            return new OracleDatabase( schemaServices, loggingContext, executionContext, requiredPrivileges );
        }

        public override DatabaseServices CreateDatabaseServices( ExecutionContext executionContext )
        {
            return new OracleDatabaseServices( executionContext, _queryNodeBuilderFactory );
        }

        public override SchemaServices CreateSchemaServices( ExecutionContext executionContext, LoggingContext loggingContext )
        {
            return createSchemServices( executionContext );
        }

        public override TempTableService CreateTempTableService( ExecutionContext executionContext, LoggingContext loggingContext )
        {
            // Builds its own schema services for this execution context instead of reusing ones
            // from another call.
            return new OracleTempTableService( _queryNodeBuilderFactory, getDataTypeConverter(),
                loggingContext, executionContext, createSchemServices( executionContext ) );
        }

        private OracleSchemaServices createSchemServices( ExecutionContext executionContext )
        {
            // Unlike CreateDatabaseServices, these schema services and their inner database
            // services use the shared QueryNodeBuilderFactory.Instance rather than the factory
            // passed to the constructor. They take their identity cache from the configuration.
            return new OracleSchemaServices( executionContext, getDataTypeStringConverter(),
                _databaseManagementConfiguration.IdentityCache, new OracleDatabaseServices( executionContext,
                    QueryNodeBuilderFactory.Instance ), QueryNodeBuilderFactory.Instance );
        }

        private DataTypeConverter getDataTypeConverter()
        {
            // When the configuration flag is set, a converter is built from a query builder
            // configuration derived from the same settings. Otherwise the shared Oracle instance
            // is returned.
            if( _databaseManagementConfiguration.IsOnBaseDatabase )
            {
                return new OnBaseDataTypeConverter( QueryBuilderConfiguration.Create( _databaseManagementConfiguration ) );
            }

            return OracleDataTypeConverter.Instance;
        }

        private DataTypeStringConverter getDataTypeStringConverter()
        {
            // Tests the same flag as getDataTypeConverter, so both converters follow one choice.
            if( _databaseManagementConfiguration.IsOnBaseDatabase )
            {
                return new OnBaseDataTypeStringConverter( _databaseManagementConfiguration );
            }

            return OracleDataTypeStringConverter.Instance;
        }

        private readonly DatabaseManagementConfiguration _databaseManagementConfiguration;
        private readonly QueryNodeBuilderFactory _queryNodeBuilderFactory;
    }
}
