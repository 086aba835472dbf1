/*
 * Creates contained database users, which have no server login, and grants each user its listed
 * privileges through the shared schema services. CreateLogins and AddPrivilegeChecks do nothing
 * here, so this strategy adds no login check of its own, and CreateUsers does all the work.
 */
using Meldanix.Data.Database;
using Meldanix.Data.DataProvider.DatabaseManagement;
using System;
using System.Collections.Generic;

namespace Meldanix.Data.SqlServer.DatabaseManagement
{
    internal class ContainedUserCreationStrategy : IUserCreationStrategy
    {
        private SqlServerSchemaServices _schemaServices;
        private LoggingContext _loggingContext;

        public ContainedUserCreationStrategy(SqlServerSchemaServices schemaServices, LoggingContext loggingContext)
        {
            _schemaServices = schemaServices;
            _loggingContext = loggingContext;
        }

        /// <summary>
        /// Adds no check, so the ALTER ANY LOGIN test is not requested on this strategy's account.
        /// </summary>
        public void AddPrivilegeChecks(SqlServerRequiredPrivileges sqlServerRequiredPrivileges)
        {
        }

        public void CreateLogins(IEnumerable<DatabaseUser> databaseUsers)
        {
            // Logins do not exist when using contained database users
        }

        public void CreateUsers(IEnumerable<DatabaseUser> databaseUsers)
        {
            foreach (DatabaseUser databaseUser in databaseUsers)
            {
                // A user that already exists is not recreated, but the loop below still grants it
                // every privilege in its list.
                if (!_schemaServices.DoesUserExist(databaseUser.Name))
                {
                    _loggingContext.LogInformation("Creating contained database user");
                    _schemaServices.CreateContainedDatabaseUser(databaseUser);
                }
                foreach (Privilege privilege in databaseUser.Privileges)
                {
                    SqlServerPrivilege sqlServerPrivilege = privilege as SqlServerPrivilege;
                    // Any privilege that is not a SqlServerPrivilege aborts with an exception;
                    // grants already made for earlier users and privileges in this call stay in
                    // place.
                    if (sqlServerPrivilege == null)
                    {
                        throw new ArgumentException("Privilege added to user must be of type " + typeof(SqlServerPrivilege).Name);
                    }
                    _schemaServices.GrantPrivilege(databaseUser.Name, sqlServerPrivilege.SqlText);
                }
            }
        }
    }
}
