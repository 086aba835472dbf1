/*
 * File group strategy in which adding a file group always throws InvalidOperationException, while
 * the privilege checks and file group creation do nothing.
 */
using System;
using Meldanix.Data.DataProvider.DatabaseManagement;
using Meldanix.Data.DataProvider.DatabaseOperation;
using DatabaseTablespace = Meldanix.Data.Database.Tablespace;

namespace Meldanix.Data.SqlServer.DatabaseManagement
{
    internal class AzureSqlServerFileGroupStrategy : IFileGroupStrategy
    {
        public void AddFileGroup(DatabaseTablespace tablespace)
        {
            throw new InvalidOperationException($"File groups cannot be used in Azure SQL Database.");
        }

        public void AddPrivilegeChecks(SqlServerRequiredPrivileges sqlServerRequiredPrivileges)
        {
        }

        public void TryCreateFileGroups()
        {
        }
    }
}
