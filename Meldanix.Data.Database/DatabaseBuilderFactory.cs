using Meldanix.Data.DataProvider.DatabaseManagement;
using Meldanix.Data.Utils;

namespace Meldanix.Data.Database
{
    /// <summary>
    /// Builds a DatabaseBuilder that will modify the schema of an existing database.
    /// </summary>
    public sealed class DatabaseBuilderFactory
    {
        /// <summary>
        /// Used to create a DatabaseBuilder that is used to modify the schema of an existing database
        /// </summary>
        public static DatabaseBuilder Create(DatabaseContext context)
        {
            Guard.VerifyArgumentNotNull(context, nameof(context));

            // Management provider, execution context and logging context are all built from the
            // given context, so a builder is tied to one data source.
            return new DatabaseBuilder(context.DatabaseProperties.CreateDatabaseManagementProvider().CreateDatabaseModel(new ExecutionContext(context), new LoggingContext(Logger.Instance)));
        }
    }
}
