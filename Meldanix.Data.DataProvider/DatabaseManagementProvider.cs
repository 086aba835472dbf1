/*
 * Declares the abstract factory a data provider implements to supply its database model, database
 * services, schema services and temp table service. Each is built from an execution context, and
 * all except database services also take a logging context.
 */
using Meldanix.Data.DataProvider.DatabaseManagement;

namespace Meldanix.Data.DataProvider
{
    public abstract class DatabaseManagementProvider
    {
        public abstract DatabaseModel CreateDatabaseModel(ExecutionContext executionContext, LoggingContext loggingContext);
        public abstract DatabaseServices CreateDatabaseServices(ExecutionContext executionContext);
        public abstract SchemaServices CreateSchemaServices(ExecutionContext executionContext, LoggingContext loggingContext);
        public abstract TempTableService CreateTempTableService(ExecutionContext executionContext, LoggingContext loggingContext);
    }
}
