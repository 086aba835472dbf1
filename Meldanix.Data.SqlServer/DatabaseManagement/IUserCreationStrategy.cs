/*
 * Declares how a SQL Server component creates logins and users for a set of database users, and
 * registers the privileges this requires.
 */
using Meldanix.Data.Database;
using Meldanix.Data.DataProvider.DatabaseOperation;
using System.Collections.Generic;

namespace Meldanix.Data.SqlServer.DatabaseManagement
{
    internal interface IUserCreationStrategy
    {
        void CreateLogins(IEnumerable<DatabaseUser> databaseUsers);
        void CreateUsers(IEnumerable<DatabaseUser> databaseUsers);
        void AddPrivilegeChecks(SqlServerRequiredPrivileges sqlServerRequiredPrivileges);
    }
}
