using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Meldanix.Data.Database;
using Meldanix.Data.DataProvider.DatabaseManagement;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Exceptions;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DatabaseTableFactory
{
    /// <summary>
    /// A class to create, populate, drop, etc tables at runtime.
    /// </summary>
    public static class TableFactory
    {
        /// <summary>
        /// Role objects are built lazily on first use and then shared by every call. The
        /// check-then-assign is not locked, so two first calls at the same time may each build a
        /// set; the sets they build are identical.
        /// </summary>
        private static DatabaseRole _clientGp = null;
        private static DatabaseRole _clientGpSelectOnly = null;
        private static DatabaseRole _configGp = null;
        private static DatabaseRole _viewGp = null;


        /// <summary>
        /// Method to test whether a view exists in the main schema in the database.
        /// </summary>
        /// <param name="context">Database context</param>
        /// <param name="viewName">Name of the view to check.</param>
        /// <returns></returns>
        [Obsolete("This method is used against the dranerel schema.  Use DoesViewExist(DatabaseContext, string, string).")]
        public static bool DoesViewExist(DatabaseContext context, string viewName)
        {
            // Delegates with the fixed schema name "dranerel". Callers working in any other schema must
            // use the three-argument overload.
            return DoesViewExist(context, "dranerel", viewName);
        }

        /// <summary>
        /// Method to test whether a view exists in a given schema in the database.
        /// </summary>
        /// <param name="context">Database context</param>
        /// <param name="schemaName">Name of the schema to test.</param>
        /// <param name="viewName">Name of the view to check.</param>
        /// <returns></returns>
        public static bool DoesViewExist(DatabaseContext context, string schemaName, string viewName)
        {
            Guard.VerifyArgumentNotNull(context, "context");
            Guard.StringIsNotNullOrEmpty(schemaName, "schemaName");
            Guard.StringIsNotNullOrEmpty(viewName, "viewName");

            SchemaServices schemaServices = context.CreateSchemaServices();
            return schemaServices.DoesViewExist(schemaName, viewName);
        }

        /// <summary>
        /// Method to grant appropriate access rights to client, content builder, and view gp.
        /// </summary>
        /// <param name="context">Database context</param>
        /// <param name="tableDef">TableDefinition for the target table</param>
        public static void GrantRights(DatabaseContext context, TableDefinition tableDef)
        {
            Guard.VerifyArgumentNotNull(context, "context");
            Guard.VerifyArgumentNotNull(tableDef, "tableDef");

            SchemaServices schemaServices = context.CreateSchemaServices();
            grantRightsToTable(tableDef, schemaServices);
        }

        /// <summary>
        /// Method to grant appropriate access rights to client, content builder, and view gp.
        /// </summary>
        /// <param name="tableDef">TableDefinition for the target table</param>
        /// <param name="schemaServices">SchemaServices object</param>
        private static void grantRightsToTable(TableDefinition tableDef, SchemaServices schemaServices)
        {
            // Roles must exist before any grant, because the static fields stay null until
            // initializeDatabaseRoles runs.
            initializeDatabaseRoles();
            // Every table that passes through here gets rights for the same three roles: full DML
            // for clientgp and configgp, and select only for viewgp.
            schemaServices.GrantRightsToTable(tableDef, _clientGp);
            schemaServices.GrantRightsToTable(tableDef, _configGp);
            schemaServices.GrantRightsToTable(tableDef, _viewGp);
        }

        ///<summary>
        /// Initialize database roles
        /// </summary>
        private static void initializeDatabaseRoles()
        {
            // Only _clientGp is tested, since all three roles are assigned together inside this
            // block.
            if (_clientGp == null)
            {
                ObjectPrivilegeFactory privilegeFactory = new ObjectPrivilegeFactory();

                _clientGp = new DatabaseRole("clientgp");
                _clientGp.AddPrivilege(privilegeFactory.Select);
                _clientGp.AddPrivilege(privilegeFactory.Update);
                _clientGp.AddPrivilege(privilegeFactory.Insert);
                _clientGp.AddPrivilege(privilegeFactory.Delete);

                _configGp = new DatabaseRole("configgp");
                _configGp.AddPrivilege(privilegeFactory.Select);
                _configGp.AddPrivilege(privilegeFactory.Update);
                _configGp.AddPrivilege(privilegeFactory.Insert);
                _configGp.AddPrivilege(privilegeFactory.Delete);

                _viewGp = new DatabaseRole("viewgp");
                _viewGp.AddPrivilege(privilegeFactory.Select);
            }
        }

        /// <summary>
        /// This is a separate role object that uses the same "clientgp" name with select only.
        /// Backup tables use it so that clients can read them but cannot change them.
        /// </summary>
        private static void initializeSelectOnlyClientGp()
        {
            // Built once, and independently of the full-rights clientgp object.
            if (_clientGpSelectOnly == null)
            {
                ObjectPrivilegeFactory privilegeFactory = new ObjectPrivilegeFactory();

                _clientGpSelectOnly = new DatabaseRole("clientgp");
                _clientGpSelectOnly.AddPrivilege(privilegeFactory.Select);
            }
        }

        /// <summary>
        /// Method to create a database index, including the ability to place the newly
        /// created index into a plan in which to speed index operations when there is
        /// a large volume of data.
        /// </summary>
        /// <param name="context">Database context</param>
        /// <param name="indexDef">IndexDefinition of index to create</param>
        public static void CreateIndex(DatabaseContext context, IndexDefinition indexDef)
        {
            Guard.VerifyArgumentNotNull(context, "context");
            Guard.VerifyArgumentNotNull(indexDef, "indexDef");

            // The same tablespace check is used in CreateTable and CreateBackupTable. The DbSpace
            // value is turned into a string to look up the tablespace by name.
            SchemaServices schemaServices = context.CreateSchemaServices();

            // Create index in the tablespace if tablespace exists. Else create an index without an external tablespace reference.
            if (schemaServices.DoesTablespaceExist(indexDef.DbSpace.ToString()))
            {
                // When the tablespace is missing, the index is still created, in the default
                // location, instead of the call failing.
                schemaServices.CreateIndexInTablespace(indexDef);
            }
            else
            {
                schemaServices.CreateIndex(indexDef);
            }
        }

        /// <summary>
        /// Drops an index from the database.
        /// </summary>
        /// <param name="context">Database context</param>
        /// <param name="indexDef">IndexDefinition of index to drop</param>
        public static void DropIndex(DatabaseContext context, IndexDefinition indexDef)
        {
            Guard.VerifyArgumentNotNull(context, "context");
            Guard.VerifyArgumentNotNull(indexDef, "indexDef");

            // Dropping is idempotent, so an index that is already gone is silently ignored and
            // nothing is thrown.
            SchemaServices schemaServices = context.CreateSchemaServices();

            // Drop index if it exists
            if (schemaServices.DoesIndexExist(indexDef))
            {
                schemaServices.DropIndex(indexDef);
            }
        }

        /// <summary>
        /// Does the index exist in the database.
        /// </summary>
        /// <param name="context">Database context</param>
        /// <param name="indexDef">IndexDefinition of index to test</param>
        /// <returns>True if the index exists, else false</returns>
        public static bool DoesIndexExist(DatabaseContext context, IndexDefinition indexDef)
        {
            Guard.VerifyArgumentNotNull(context, "context");
            Guard.VerifyArgumentNotNull(indexDef, "indexDef");

            SchemaServices schemaServices = context.CreateSchemaServices();
            return schemaServices.DoesIndexExist(indexDef);
        }

        /// <summary>
        /// Test the existence of a table. If the table is invalid then false is returned.
        /// </summary>
        /// <param name="context">Database context</param>
        /// <param name="tableDef">TableDefinition of the table to test</param>
        /// <returns>True if the table exists, else false</returns>
        public static bool DoesTableExist(DatabaseContext context, TableDefinition tableDef)
        {
            Guard.VerifyArgumentNotNull(context, "context");
            Guard.VerifyArgumentNotNull(tableDef, "tableDef");

            SchemaServices schemaServices = context.CreateSchemaServices();

            // Test if the table exists in the database
            return schemaServices.DoesTableExist(tableDef);
        }

        /// <summary>
        /// Method allows the adding of a column constraint to a table definition.
        /// Assumption: A table has only one primary constraint.
        /// </summary>
        /// <param name="context">Database context</param>
        /// <param name="tableDef">TableDefinition which will have its Primary Constraint updated.</param>
        /// <param name="columns">List of ColumnDefinitions that will become the new Primary Constraint of the TableDefinition</param>
        public static void AddColumnConstraint(DatabaseContext context, TableDefinition tableDef, IEnumerable<ColumnDefinition> columns)
        {
            Guard.VerifyArgumentNotNull(context, "context");
            Guard.VerifyArgumentNotNull(tableDef, "tableDef");
            Guard.VerifyArgumentNotNull(columns, "columns");

            // Rejects an empty column list here, before any schema call is made. Any() may
            // enumerate a lazy sequence once before it is passed on.
            if (!columns.Any())
            {
                throw new ArgumentException("Can't add column constraints to a table without a column list");
            }

            SchemaServices schemaServices = context.CreateSchemaServices();
            // This call replaces the table's primary constraint. It relies on the rule that a
            // table has at most one primary constraint.
            schemaServices.AddColumnPrimaryConstraint(tableDef, columns);
        }

        /// <summary>
        /// Method to create a database table including the ability to place the
        /// newly created table into a tablespace to speed table operations when
        /// there is a large volume of data.  This method will also grant access
        /// to the new table to clientgp, configgp, and viewgp.
        /// </summary>
        /// <param name="context">Database context</param>
        /// <param name="tableDef">TableDefinition of the table to create</param>
        public static void CreateTable(DatabaseContext context, TableDefinition tableDef)
        {
            Guard.VerifyArgumentNotNull(context, "context");
            Guard.VerifyArgumentNotNull(tableDef, "tableDef");

            SchemaServices schemaServices = context.CreateSchemaServices();

            // Verify this table doesn't already exist
            if (schemaServices.DoesTableExist(tableDef))
            {
                throw new ArgumentException(StringFormatter.Invariant(
                    "Table \"{0}\" already exists in the database", tableDef.TableName));
            }

            // If tablespace is specified and exists, create new storage space in database; Else, create data in default database location
            if (schemaServices.DoesTablespaceExist(tableDef.DbSpace.ToString()))
            {
                schemaServices.CreateTableInTablespace(tableDef);
            }
            else
            {
                schemaServices.CreateTable(tableDef);
            }

            // Rights are granted only after the table has been created, because a grant on a table
            // that does not exist would fail.
            grantRightsToTable(tableDef, schemaServices);
        }

        /// <summary>
        /// Method to drop a table from the database.
        /// </summary>
        /// <param name="context">Database context</param>
        /// <param name="tableDef">TableDefinition of the table to drop</param>
        public static void DropDynamicTable(DatabaseContext context, TableDefinition tableDef)
        {
            Guard.VerifyArgumentNotNull(context, "context");
            Guard.VerifyArgumentNotNull(tableDef, "tableDef");

            // Ensure this is not a static table
            if (TableDefinitionManager.DoesTableDefinitionExist(tableDef.TableName))
            {
                throw new ArgumentException("The table \"" + tableDef.TableName + "\" is a main schema table and may not be dropped");
            }

            SchemaServices schemaServices = context.CreateSchemaServices();

            // Verify this table already exists
            if (!schemaServices.DoesTableExist(tableDef))
            {
                // This uses ApplicationException, not ArgumentException, so callers that catch one
                // type will not catch the other.
                throw new ApplicationException("Table \"" + tableDef.TableName + "\" does not exist in the database");
            }

            schemaServices.DropTable(tableDef);
        }

        /// <summary>
        /// This internal variant skips the static-table guard and the existence check. Callers must
        /// make sure the drop is allowed.
        /// </summary>
        internal static void DropTable(DatabaseContext context, TableDefinition tableDef)
        {
            Guard.VerifyArgumentNotNull(context, "context");
            Guard.VerifyArgumentNotNull(tableDef, "tableDef");

            SchemaServices schemaServices = context.CreateSchemaServices();
            schemaServices.DropTable(tableDef);
        }

        /// <summary>
        /// Method to add columns to a dynamic table.
        /// </summary>
        /// <param name="context">Database context</param>
        /// <param name="table">TableDefinition of the table to which to add the column list</param>
        /// <param name="columns">List of ColumnDefinition objects to add to the table</param>
        public static void AddTableColumns(DatabaseContext context, IDynamicTable table, IEnumerable<ColumnDefinition> columns)
        {
            Guard.VerifyArgumentNotNull(context, "context");
            Guard.VerifyArgumentNotNull(table, "table");
            Guard.VerifyArgumentNotNull(columns, "columns");

            // An empty list throws instead of doing nothing. The same rule applies in
            // DropTableColumns.
            if (!columns.Any())
            {
                throw new ArgumentException(StringFormatter.Invariant(
                    "No columns were specified for the table '{0}'", table.TableDefinition.TableName));
            }

            SchemaServices schemaServices = context.CreateSchemaServices();
            schemaServices.AddTableColumns(table.TableDefinition, columns);
        }

        /// <summary>
        /// Method to drop columns from a dynamic table.
        /// </summary>
        /// <param name="context">Database context</param>
        /// <param name="table">TableDefinition of the table from which to drop the column list</param>
        /// <param name="columns">List of ColumnDefinition objects to drop from the table</param>
        public static void DropTableColumns(DatabaseContext context, IDynamicTable table, IEnumerable<ColumnDefinition> columns)
        {
            Guard.VerifyArgumentNotNull(context, "context");
            Guard.VerifyArgumentNotNull(table, "table");
            Guard.VerifyArgumentNotNull(columns, "columns");

            if (!columns.Any())
            {
                throw new ArgumentException(StringFormatter.Invariant(
                    "No columns were specified for the table '{0}'", table.TableName));
            }

            SchemaServices schemaServices = context.CreateSchemaServices();
            schemaServices.DropTableColumns(table.TableDefinition, columns);
        }

        /// <summary>
        /// Creates a temporary table that can be used to query against an SQL query that has
        /// multiple return columns that do not easily translate to an ILIKE query.  This table
        /// is available for CBINSTANCE's use until it is done with it and drops it, or until the
        /// user session ends and the temporary table is dropped, whichever comes first.
        /// </summary>
        /// <param name="context">Database context</param>
        /// <param name="query">The query that will be used to populate the temporary table</param>
        /// <returns>
        /// A TempTableQuery that describes the name of the table, as well as various features
        /// (i.e.: db links, schema synonym, grants, etc.) about the temporary table.
        /// </returns>
        [Obsolete("Use CreateTempTableQuery")]
        public static TempTableQuery CreateMultiColumnTempTableQuery(DatabaseContext context, IQuery query, params object[] parameters)
        {
            return CreateTempTableQuery(context, query, parameters);
        }

        /// <summary>
        /// Creates a temporary table that can be used to query against an SQL query that has
        /// multiple return columns.  This table is available for CBINSTANCE's use until it is
        /// done with it and drops it, or until the user session ends and the temporary table is
        /// dropped, whichever comes first.
        /// </summary>
        /// <param name="context">Database context</param>
        /// <param name="query">The query that will be used to populate the temporary table</param>
        /// <returns>
        /// A TempTableQuery that describes the name of the table, as well as various features
        /// (i.e.: db links, schema synonym, grants, etc.) about the temporary table.
        /// </returns>
        public static TempTableQuery CreateTempTableQuery(DatabaseContext context, IQuery query, params object[] parameters)
        {
            Guard.VerifyArgumentNotNull(context, "context");
            Guard.VerifyArgumentNotNull(query, "query");
            SelectAPI selectQuery;
            // Only SelectAPI queries are accepted. Any other IQuery implementation fails this type
            // check.
            Guard.VerifyType(query, "query", out selectQuery);

            TempTableService service = createTempTableService(context);

            QueryBuilderProvider provider = context.DatabaseProperties.CreateQueryBuilderProvider();
            SelectQueryBuilder builder = provider.CreateSelectQueryBuilder();

            var q = selectQuery.SelectQuery;
            // The select query writes its clauses into the provider-specific builder, so the
            // generated SQL matches the current database type.
            q.ConfigureSelectQuery(builder);

            ITempTable tempTable = service.CreateTemporaryTable(builder, parameters);
            // Temp tables get the same three role grants as permanent tables, so role-based
            // sessions can read them.
            grantRightsToTable(tempTable.TableDefinition, context.CreateSchemaServices());

            return new TempTableQuery(context.DatabaseProperties, tempTable);
        }

        /// <summary>
        /// Creates a temporary table from a list of IDs
        /// </summary>
        /// <param name="context">Database context</param>
        /// <param name="IDs">The list of IDs to use to populate the table.</param>
        /// <returns></returns>
        public static TempTableQuery CreateTempTableQuery(DatabaseContext context, IEnumerable<long> IDs)
        {
            Guard.VerifyArgumentNotNull(context, "context");
            Guard.VerifyArgumentNotNull(IDs, "IDs");

            TempTableService service = createTempTableService(context);

            // ID-list temp tables are always placed in the "dranerel" schema.
            var tempTable = service.CreateTemporaryTable(IDs, "dranerel");
            grantRightsToTable(tempTable.TableDefinition, context.CreateSchemaServices());

            return new TempTableQuery(context.DatabaseProperties, tempTable);
        }

        /// <summary>
        /// Creates a temporary table internally in the DB, and keeps the information to this table
        /// within the DatabaseContext, so that after the context is closed, the temporary table
        /// is automatically dropped.
        /// </summary>
        /// <param name="context">Database context</param>
        /// <param name="table">A table with only one column to back the table with</param>
        /// <returns></returns>
        public static TempTableQuery CreateTempTableQuery(DatabaseContext context, DataTable table)
        {
            Guard.VerifyArgumentNotNull(context, "context");
            Guard.VerifyArgumentNotNull(table, "table");
            // A DataTable with zero columns or zero rows is rejected, so an empty result never
            // creates an empty temp table.
            Guard.VerifyArgumentIsPositive(table.Columns.Count, "Columns");
            Guard.VerifyArgumentIsPositive(table.Rows.Count, "Rows");

            // This mutates the caller's DataTable: an empty Namespace is set to "dranerel", which is
            // the schema the temp table goes into.
            table.Namespace = String.IsNullOrEmpty(table.Namespace) ? "dranerel" : table.Namespace;

            TempTableService service = createTempTableService(context);
            var tempTable = service.CreateTemporaryTable(table);
            grantRightsToTable(tempTable.TableDefinition, context.CreateSchemaServices());

            return new TempTableQuery(context.DatabaseProperties, tempTable);
        }

        private static TempTableService createTempTableService(DatabaseContext context)
        {
            return context.DatabaseProperties.CreateDatabaseManagementProvider().CreateTempTableService(new ExecutionContext(context), new LoggingContext(context.Logger));
        }

        /// <summary>
        /// Creates a backup of the given table including data in the table and index in the backup table.
        /// </summary>
        /// <param name="context">Database context</param>
        /// <param name="mainTableDef">TableDefinition for desired table to backup, can NOT be dynamic.</param>
        /// <param name="suffix">Suffix for the backup table, will be appended to current table name.</param>
        /// <returns>The name of the backup table name.</returns>
        /// <exception cref="ArgumentException">If mainTableDef is not in the main schema.
        /// If the backup table name is longer than 30 characters or starts with a number.</exception>
        public static string CreateBackupTable(DatabaseContext context, TableDefinition mainTableDef, string suffix)
        {
            Guard.VerifyArgumentNotNull(context, "context");
            Guard.VerifyArgumentNotNull(mainTableDef, "mainTableDef");
            Guard.VerifyArgumentNotNull(suffix, "suffix");

            SchemaServices schemaServices = context.CreateSchemaServices();

            // Creating, populating and granting all run in one transaction, so a failed grant
            // leaves no partly created backup.
            using (DatabaseTransaction trans = context.BeginTransaction())
            {
                TableDefinition backupTableDef = getBackupTableDefinition(mainTableDef, suffix);

                if (schemaServices.DoesTablespaceExist(backupTableDef.DbSpace.ToString()))
                {
                    schemaServices.CreateAndPopulateBackupTableInTablespace(mainTableDef, backupTableDef);
                }
                else
                {
                    schemaServices.CreateAndPopulateBackupTable(mainTableDef, backupTableDef);
                }

                // The backup gets only the select-only clientgp role, not the configgp or viewgp
                // grants.
                initializeSelectOnlyClientGp();
                schemaServices.GrantRightsToTable(backupTableDef, _clientGpSelectOnly);

                trans.Commit();

                // Returned inside the using block. Commit has already run, so disposal does not
                // undo the work.
                return backupTableDef.TableName;
            }
        }

        private static TableDefinition getBackupTableDefinition(TableDefinition mainTable, string suffix)
        {
            // Only a definition equal to the registered main-schema definition of the same name
            // may be backed up. Dynamic or changed definitions fail here.
            if (!mainTable.Equals(TableDefinitionManager.GetTableDefinition(mainTable.TableName)))
            {
                throw new ArgumentException("TableDefinition \"mainTableDef\" does not match the TableDefinition in the main schema of the same table name");
            }

            // Passing true requests a copy, so renaming it below does not change the shared
            // registered definition.
            TableDefinition backupTable = TableDefinitionManager.GetTableDefinition(mainTable.TableName, true /*get a copy*/);
            // Example: table "itemdata" with suffix "bak1" becomes "itemdata_bak1" (13
            // characters). An empty suffix still gives "itemdata_".
            string backupTableName = mainTable.TableName + "_" + suffix;

            // The 30-character limit and the rule against a leading digit apply to the combined
            // name, not to the suffix alone.
            if (backupTableName.Length > 30
                || Char.IsDigit(backupTableName[0]))
            {
                throw new ArgumentException("Backup table name is invalid.  It cannot start with a number or have a length greater than 30.");
            }

            backupTable.TableName = backupTableName;
            
            return backupTable;
        }

        /// <summary>
        /// Truncates the main table of the provided DroppableDataObject and replaces its data
        /// with the data from the backup table, then commits the changes.
        /// </summary>
        /// <param name="context">Database context</param>
        /// <param name="ddo">DroppableDataObject to run the rollback on</param>
        /// <returns>True if the rollback succeeds, false otherwise</returns>
        public static bool RollbackTable(DatabaseContext context, DroppableDataObject ddo)
        {
            Guard.VerifyArgumentNotNull(context, "context");
            Guard.VerifyArgumentNotNull(ddo, "ddo");
            Guard.VerifyArgumentNotNull(ddo.MainTable, "MainTable");
            Guard.StringIsNotNullOrEmpty(ddo.BackupTable, "BackupTable");

            SchemaServices schemaServices = context.CreateSchemaServices();

            using (DatabaseTransaction trans = context.BeginTransaction())
            {
                try
                {
                    // The main table is emptied first and then refilled from the backup, all
                    // inside the same transaction, so a failure restores the original rows.
                    schemaServices.TruncateTable(ddo.MainTable);
                    schemaServices.RollbackTable(ddo.MainTable, ddo.BackupTable);
                    trans.Commit();
                    return true;
                }
                catch (DatabaseException ex)
                {
                    trans.Rollback();

                    // Log the exception without rethrowing
                    Logger.Instance.LogError(ex.Message, ex);
                }
                catch
                {
                    trans.Rollback();
                    throw;
                }
            }
            return false;
        }

        /// <summary>
        /// Drops the backup table of the given DroppableDataObject 
        /// </summary>
        /// <param name="context">Database context</param>
        /// <param name="ddo">The DroppableDataObject to drop the backup table for</param>
        /// <returns>True if the backup table is successfully dropped, false otherwise</returns>
        public static bool DropBackupTable(DatabaseContext context, DroppableDataObject ddo)
        {
            Guard.VerifyArgumentNotNull(context, "context");
            Guard.VerifyArgumentNotNull(ddo, "ddo");

            SchemaServices schemaServices = context.CreateSchemaServices();

            // This repeats the null check on ddo from above. MainTable is not checked for null,
            // but it is dereferenced below to get the schema.
            Guard.VerifyArgumentNotNull(ddo, "ddo");
            Guard.StringIsNotNullOrEmpty(ddo.BackupTable, "BackupTable");
            try
            {
                // A definition with only a name and schema is built, because the existence check
                // and the drop need only those two.
                TableDefinition backupTable = new TableDefinition(ddo.BackupTable, new ColumnDefinition[0], new IndexDefinition[0], DbSpace.None, null, ddo.MainTable.SchemaName);
                // A missing backup table is not an error; the method just returns false.
                if (schemaServices.DoesTableExist(backupTable) == true)
                {
                    schemaServices.DropTable(backupTable);
                    return true;
                }
            }
            catch (DatabaseException ex)
            {
                // Log the exception without rethrowing
                Logger.Instance.LogError(String.Empty, ex);
            }

            return false;
        }

        /// <summary>
        /// Retrieves all of the table definitions in the main schema whose name matches the pattern.
        /// </summary>
        /// <param name="context">Database context</param>
        /// <param name="pattern">The pattern to match against all table names in the main schema.</param>
        /// <returns>TableDefinition objects matching the provided pattern.</returns>
        [Obsolete("This method is used against the dranerel schema.  Use GetTablesStartWith(DatabaseContext, string, string).")]
        public static IEnumerable<TableDefinition> GetTablesStartWith(DatabaseContext context, string pattern)
        {
            return GetTablesStartWith(context, "dranerel", pattern);
        }

        /// <summary>
        /// Retrieves all of the table definitions in a given schema whose name matches the pattern.
        /// </summary>
        /// <param name="context">Database context</param>
        /// <param name="schemaName">Name of the schema to search through.</param>
        /// <param name="pattern">The pattern to match against all table names in the provided schema.</param>
        /// <returns>TableDefinition objects matching the provided pattern.</returns>
        public static IEnumerable<TableDefinition> GetTablesStartWith(DatabaseContext context, string schemaName, string pattern)
        {
            Guard.VerifyArgumentNotNull(context, "context");
            Guard.StringIsNotNullOrEmpty(schemaName, "schemaName");
            Guard.StringIsNotNullOrEmpty(pattern, "pattern");

            SchemaServices schemaServices = context.CreateSchemaServices();

            // The pattern always ends up ending in "*", so the search matches tables whose names
            // start with the pattern.
            var tableNames = schemaServices.GetTablesStartingWith(schemaName, appendWildcard(pattern));

            foreach (string tableName in tableNames)
            {
                // Resolved lazily through the registry, which does not take the schema into
                // account. The guards above run only when enumeration starts, not when the method
                // is called.
                yield return TableDefinitionManager.GetTableDefinition(tableName);
            }
        }

        private static string appendWildcard(string searchString)
        {
            const string wildcard = "*";

            // Does not double the wildcard: "doc*" stays "doc*", and "doc" becomes "doc*".
            if (searchString.EndsWith(wildcard, StringComparison.OrdinalIgnoreCase))
            {
                return searchString;
            }

            return searchString + wildcard;
        }

        /// <summary>
        /// Retrieves a list of all tables in a given schema.
        /// </summary>
        /// <param name="context">Database context</param>
        /// <param name="schemaName">Name of the schema to search through.</param>
        /// <returns>List of table definitions for tables in the given schema.</returns>
        public static IEnumerable<TableDefinition> GetAllTableDefinitionsFromSchema(DatabaseContext context, string schemaName)
        {
            Guard.VerifyArgumentNotNull(context, "context");
            Guard.StringIsNotNullOrEmpty(schemaName, "schemaName");

            var schemaServices = context.CreateSchemaServices();

            return schemaServices.GetAllTableDefinitionsFromSchema(schemaName);
        }

        /// <summary>
        /// Retrieves all of the column names in the a specified table from the main schema.
        /// </summary>
        /// <param name="context">Database context</param>
        /// <param name="tableName">Name of the table to retrieve column names for.</param>
        /// <returns>Column names in the provided table.</returns>
        [Obsolete("This method is used against the dranerel schema.  Use GetColumnNamesFromTable(DatabaseContext, string, string).")]
        public static IEnumerable<string> GetColumnNamesFromTable(DatabaseContext context, string tableName)
        {
            return GetColumnNamesFromTable(context, "dranerel", tableName);
        }

        /// <summary>
        /// Retrieves all of the column names in the a specified table in a specified schema.
        /// </summary>
        /// <param name="context">Database context</param>
        /// <param name="schemaName">Name of the schema to search for the table in.</param>
        /// <param name="tableName">Name of the table to retrieve column names for.</param>
        /// <returns>Column names in the provided table.</returns>
        public static IEnumerable<string> GetColumnNamesFromTable(DatabaseContext context, string schemaName, string tableName)
        {
            Guard.VerifyArgumentNotNull(context, "context");
            Guard.StringIsNotNullOrEmpty(schemaName, "schemaName");
            Guard.StringIsNotNullOrEmpty(tableName, "tableName");

            var schemaServices = context.CreateSchemaServices();

            return schemaServices.GetColumnNamesFromTable(schemaName, tableName);
        }
    }
}
