/*
 * Creates server logins and database users for a non-contained database, and grants each user its
 * listed privileges. CreateLogins and CreateUsers each walk the whole user sequence and skip
 * anything that already exists. AddPrivilegeChecks requests only the ALTER ANY LOGIN check on the
 * required-privileges object; checks for creating the users themselves come from elsewhere.
 */
using Meldanix.Data.Database;
using Meldanix.Data.DataProvider.DatabaseManagement;
using System;
using System.Collections.Generic;

namespace Meldanix.Data.SqlServer.DatabaseManagement
{
    internal class UserCreationStrategy : IUserCreationStrategy
    {
        private SqlServerSchemaServices _schemaServices;
        private LoggingContext _loggingContext;

        public UserCreationStrategy(SqlServerSchemaServices schemaServices, LoggingContext loggingContext)
        {
            _schemaServices = schemaServices;
            _loggingContext = loggingContext;
        }

        public void CreateLogins(IEnumerable<DatabaseUser> databaseUsers)
        {
            foreach (DatabaseUser databaseUser in databaseUsers)
            {
                // A password is required only when the login has to be created. An existing login
                // is kept as it is, and a supplied password is not applied to it; a warning is
                // logged instead.
                if (!_schemaServices.DoesLoginExist(databaseUser.Name))
                {
                    checkIfPasswordSet(databaseUser);
                    _loggingContext.LogInformation("Creating user login");
                    _schemaServices.CreateUserLogin(databaseUser.Name, databaseUser.Password);
                }
                else
                {
                    if (!String.IsNullOrWhiteSpace(databaseUser.Password))
                    {
                        _loggingContext.LogWarning("Database user '" + databaseUser.Name + "' already existed in the connected database. " +
                        "The password for '" + databaseUser.Name + "' may differ from what was set.");
                    }
                }
            }
        }

        private static void checkIfPasswordSet(DatabaseUser user)
        {
            // Null, empty and whitespace-only passwords all count as not set.
            if (String.IsNullOrWhiteSpace(user.Password))
            {
                throw new InvalidOperationException("Database user '" + user.Name + "' password is not set.");
            }
        }

        public void CreateUsers(IEnumerable<DatabaseUser> databaseUsers)
        {
            foreach (DatabaseUser databaseUser in databaseUsers)
            {
                // Existing users are not recreated, but the loop below still grants them their
                // privileges.
                if (!_schemaServices.DoesUserExist(databaseUser.Name))
                {
                    _schemaServices.CreateDatabaseUser(databaseUser);
                }
                foreach (Privilege privilege in databaseUser.Privileges)
                {
                    SqlServerPrivilege sqlServerPrivilege = privilege as SqlServerPrivilege;
                    // A privilege that is not a SqlServerPrivilege aborts the whole call, and
                    // users and grants already processed are kept.
                    if (sqlServerPrivilege == null)
                    {
                        throw new ArgumentException("Privilege added to user must be of type " + typeof(SqlServerPrivilege).Name);
                    }
                    _schemaServices.GrantPrivilege(databaseUser.Name, sqlServerPrivilege.SqlText);
                }
            }
        }

        public void AddPrivilegeChecks(SqlServerRequiredPrivileges sqlServerRequiredPrivileges)
        {
            sqlServerRequiredPrivileges.AddCheckUserAndLoginCreationPrivileges();
        }
    }
}
