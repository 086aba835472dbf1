/*
 * Used when user creation is bypassed: it creates no logins or users and registers no privilege
 * checks. CreateUsers only verifies that every listed user already exists.
 */
using Meldanix.Data.Database;
using System;
using System.Collections.Generic;

namespace Meldanix.Data.SqlServer.DatabaseManagement
{
    internal class SkipUserCreationStrategy : IUserCreationStrategy
    {
        private SqlServerSchemaServices _schemaServices;

        public SkipUserCreationStrategy(SqlServerSchemaServices schemaServices)
        {
            _schemaServices = schemaServices;
        }

        public void AddPrivilegeChecks(SqlServerRequiredPrivileges sqlServerRequiredPrivileges) { }

        public void CreateLogins(IEnumerable<DatabaseUser> databaseUsers){}

        public void CreateUsers(IEnumerable<DatabaseUser> databaseUsers)
        {
            foreach (DatabaseUser databaseUser in databaseUsers)
            {
                // The first missing user stops the loop with an exception, and users later in the
                // sequence are not checked.
                if (!_schemaServices.DoesUserExist(databaseUser.Name))
                {
                    throw new InvalidOperationException("Database user '" + databaseUser.Name +
                    "' does not exist and user creation bypass is set to true.");
                }
            }
        }
    }
}
