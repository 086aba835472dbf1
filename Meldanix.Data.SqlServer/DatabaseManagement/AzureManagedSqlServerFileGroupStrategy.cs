/*
 * Creates filegroups on Azure SQL Managed Instance and gives each one a file. Filegroups are
 * skipped when the shared tablespace cache already marks them as existing.
 */
using Meldanix.Data.DataProvider.DatabaseManagement;
using System.Linq;

namespace Meldanix.Data.SqlServer.DatabaseManagement
{
    internal class AzureManagedSqlServerFileGroupStrategy : SqlServerFileGroupStrategy
    {
        internal AzureManagedSqlServerFileGroupStrategy(
            SqlServerSchemaServices sqlServerSchemaServices, LoggingContext loggingContext, TablespaceCache tablespaceCache)
            : base(sqlServerSchemaServices, loggingContext, tablespaceCache)
        {
        }

        public override void TryCreateFileGroups()
        {
            // Warns once, before any filegroup is created, if any tablespace has a non-blank path.
            if (Tablespaces.Any(t => !string.IsNullOrWhiteSpace(t.Path)))
            {
                LoggingContext.LogWarning("File group file paths specified for Azure SQL Managed Instance will not be used.");
            }

            foreach (var filegroup in Tablespaces)
            {
                if (!TablespaceCache.DoesTablespaceExist(filegroup.LogicalName))
                {
                    LoggingContext.LogInformation("Creating filegroup '" + filegroup.LogicalName + "'");
                    SchemaServices.CreateFilegroup(filegroup.LogicalName);
                    // Marks the filegroup in the cache so that later checks against the same cache
                    // treat it as existing.
                    TablespaceCache.SetTablespaceExists(filegroup.LogicalName);
                }

                // This runs whether or not the filegroup existed, so a filegroup that has no file
                // still gets one.
                if (!SchemaServices.DoesFileExist(filegroup.LogicalName))
                {
                    SchemaServices.CreateFileAndAddToAzureFilegroup(filegroup.LogicalName, filegroup);
                }
            }
        }
    }
}
