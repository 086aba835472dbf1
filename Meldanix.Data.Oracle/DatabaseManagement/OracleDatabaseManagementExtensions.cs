/*
 * Lets callers configure Oracle privileges on a database model. The action receives the shared
 * privilege factory only when the model is an OracleDatabase, and it is silently skipped
 * otherwise.
 */
using Meldanix.Data.DataProvider.DatabaseManagement;
using System;

namespace Meldanix.Data.Oracle.DatabaseManagement
{
    public static class OracleDatabaseManagementExtensions
    {
        public static void SetOraclePrivileges(this DatabaseModel databaseModel, Action<OraclePrivilegeFactory> action)
        {
            Guard.VerifyArgumentNotNull(action, nameof(action));

            if (databaseModel is OracleDatabase)
            {
                action(OraclePrivilegeFactory.Instance);
            }
        }
    }
}
