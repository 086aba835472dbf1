/*
 * Declares how a SQL Server component adds filegroups for tablespaces, creates them, and registers
 * the privileges that work needs.
 */
using Meldanix.Data.Database;
using Meldanix.Data.DataProvider.DatabaseOperation;
using Meldanix.Data.SqlServer.DatabaseOperation;

namespace Meldanix.Data.SqlServer.DatabaseManagement
{
    internal interface IFileGroupStrategy
    {
        void AddFileGroup(Tablespace tablespace);
        void TryCreateFileGroups();
        void AddPrivilegeChecks(SqlServerRequiredPrivileges sqlServerRequiredPrivileges);
    }
}
