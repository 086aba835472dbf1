/*
 * Collects the filegroups wanted for a SQL Server database and creates any that are missing.
 * AddFileGroup builds the list and rejects duplicates. AddPrivilegeChecks registers a tablespace
 * privilege check only when the list is non-empty. TryCreateFileGroups walks the list, creating
 * each filegroup the TablespaceCache does not record and adding a data file where the schema
 * services report none.
 */
using Meldanix.Data.Database;
using Meldanix.Data.DataProvider.DatabaseManagement;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Data.SqlServer.DatabaseManagement
{
    internal class SqlServerFileGroupStrategy : IFileGroupStrategy
    {
        protected TablespaceCache TablespaceCache { get; }
        protected SqlServerSchemaServices SchemaServices { get; }
        protected LoggingContext LoggingContext { get; }
        protected List<Tablespace> Tablespaces { get; } = new List<Tablespace>();

        public SqlServerFileGroupStrategy(SqlServerSchemaServices sqlServerSchemaServices,
            LoggingContext loggingContext, TablespaceCache tablespaceCache)
        {
            SchemaServices = sqlServerSchemaServices;
            TablespaceCache = tablespaceCache;
            LoggingContext = loggingContext;
        }

        public void AddFileGroup(Tablespace tablespace)
        {
            Guard.VerifyArgumentNotNull(tablespace, "tablespace");
            // An entry counts as a duplicate when its logical name matches, or when both its path
            // and file name match another entry, so two names cannot share one file location.
            if (Tablespaces.Any(t =>
                  t.LogicalName == tablespace.LogicalName ||
                  (t.Path == tablespace.Path && t.FileName == tablespace.FileName)))
            {
                throw new InvalidOperationException("A tablespace with the name " + tablespace.LogicalName +
                                                    " at location " + tablespace.Path + tablespace.FileName +
                                                    " was already added.");
            }
            Tablespaces.Add(tablespace);
        }

        public void AddPrivilegeChecks(SqlServerRequiredPrivileges sqlServerRequiredPrivileges)
        {
            if (Tablespaces.Any())
            {
                sqlServerRequiredPrivileges.AddCheckTableSpacePrivileges();
            }
        }

        public virtual void TryCreateFileGroups()
        {
            foreach (var tablespace in Tablespaces)
            {
                string defaultTablepath = null;
                // A null, empty or whitespace-only path sends the file to the server's default
                // data path; otherwise defaultTablepath stays null and the ?? below falls back to
                // the tablespace's own path.
                if (string.IsNullOrWhiteSpace(tablespace.Path))
                {
                    //if path is null, create in tablespace in the default data path
                    defaultTablepath = SchemaServices.GetDefaultTablespacePath();
                }
                if (!TablespaceCache.DoesTablespaceExist(tablespace.LogicalName))
                {
                    LoggingContext.LogInformation("Creating filegroup '" + tablespace.LogicalName + "'");
                    SchemaServices.CreateFilegroup(tablespace.LogicalName);
                    // Recording the filegroup in the cache makes later checks against the cache
                    // skip creating it again.
                    TablespaceCache.SetTablespaceExists(tablespace.LogicalName);
                }
                // This check also runs when the filegroup already existed, so an existing
                // filegroup with no file still gets one.
                if (!SchemaServices.DoesFileExist(tablespace.LogicalName))
                {
                    SchemaServices.CreateFileAndAddToFilegroup(tablespace.LogicalName, tablespace, defaultTablepath ?? tablespace.Path);
                }
            }
        }
    }
}
