using Meldanix.Data.DataProvider.DatabaseManagement;
using System;

namespace Meldanix.Data.SqlServer.DatabaseManagement
{
    /// <summary>
    /// Contains extension methods for configuring SQL Server specific database privileges.
    /// </summary>
    public static class SqlServerDatabaseManagementExtensions
    {
        /// <summary>
        /// Executes the given action to set privileges on the database user or role. The <see cref="Meldanix.Data.SqlServer.DatabaseManagement.SqlServerPrivilegeFactory"/> is provided to the action delegate for adding
        /// the desired privilege.
        /// </summary>
        /// <param name="databaseModel">The database logical model. (what's passed into the IDatabaseManager SetDatabaseModel method)</param>
        /// <param name="action">The delegate to invoke to set privileges.</param>
        public static void SetSqlServerPrivileges(this DatabaseModel databaseModel, Action<SqlServerPrivilegeFactory> action)
        {
            // For a model from another provider the action is silently not run.
            Guard.VerifyArgumentNotNull(action, nameof(action));
            if (databaseModel is SqlServerDatabase)
            {
                action(SqlServerPrivilegeFactory.Instance);
            }
        }
    }
}
